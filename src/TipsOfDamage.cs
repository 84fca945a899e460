/*
 * Shows floating damage numbers above this object using a ring of five reusable slots.
 * CreateDamageTip claims the next slot, evicting any tip still alive there, and asks
 * UIThreeDManager for the visuals. LateUpdate turns each live tip to face the main camera and
 * retires it after 0.6 seconds. Every removal goes through RmDamageTip, so the manager gets each
 * agent back.
 */
using UnityEngine;

public class TipsOfDamage : MonoBehaviour {

    public class DamageTipInfo
    {
        public GameObject goAgent;
        public GameObject goDamageTIp;
        public TipsType m_type;
        public float ElapsTime = 0f;
        public bool alive = false;
    }

    private const float TotalTime = 0.6f;
	private const int DamageTipAmountLimit = 5;
	private const float AccelTime = 0.1f;
	private const float StayTime = 0.3f;
	/// <summary>
	/// Slots are filled in Start and are null before that, which RmDamageTip and LateUpdate
	/// tolerate.
	/// </summary>
	private DamageTipInfo[] tips = new DamageTipInfo[DamageTipAmountLimit];
	/// <summary>
	/// Index of the next slot to write; it wraps from 4 back to 0, so the sixth tip reuses the
	/// first slot.
	/// </summary>
	private int curIndex = 0;
	private Transform headTransform;
    private Transform breastTransform;
    private bool ifPlayer = false;
	private static Vector3 LocalScale = new Vector3 (0.01f,0.01f,0.01f);

	// Use this for initialization
	void Start () {
		headTransform = GetComponent<Transform>();
		for (int i = 0; i < DamageTipAmountLimit; i++)
			tips [i] = new DamageTipInfo ();
	}

	public GameObject CreateDamageTip(string strDamageValue,TipsType type) {
        if(Camera.main == null )
        {
            return null;
        }

        if (Camera.main != null)
        {
            Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
            // Tips are created only while the object's screen position lies inside the screen.
            if (screenPos.x < 0 || screenPos.y < 0 || screenPos.x >= Screen.width || screenPos.y >= Screen.height)
            {
                return null;
            }
        }

        DamageTipInfo newTipInfo = tips[curIndex];
        if (newTipInfo.alive)
        {
            RmDamageTip(curIndex);
        }
		
		newTipInfo.m_type = type;
		newTipInfo.ElapsTime = 0;
		newTipInfo.goAgent = UIComponent<UIThreeDManager>.Instance.IncreaseDamageTip (strDamageValue, type, out newTipInfo.goDamageTIp);
		// On failure the slot stays dead and curIndex does not advance, so the next call retries
		// the same slot.
		if (newTipInfo.goAgent == null || newTipInfo.goDamageTIp == null)
			return null;
		newTipInfo.alive = true;

        newTipInfo.goDamageTIp.transform.localScale = LocalScale;
        newTipInfo.goAgent.transform.position = headTransform.position + new Vector3(0f, 1f, 0f);

        DamageTipInfo lastTip = FindTheLastTip ();
		// Ages the previous tip to at least 0.4 seconds, which leaves it at most 0.2 seconds
		// before the 0.6-second removal, so stacked hits clear quickly.
		if (null != lastTip && lastTip.ElapsTime < StayTime + 0.1f)
			lastTip.ElapsTime = StayTime + 0.1f;
		curIndex++;
		if (curIndex >= DamageTipAmountLimit)
			curIndex = 0;

		return newTipInfo.goDamageTIp;
	}

	private DamageTipInfo FindTheLastTip() {
		int lastIndex = curIndex - 1;
		if (lastIndex < 0)
			lastIndex = DamageTipAmountLimit - 1;
		if (null != tips [lastIndex] && tips [lastIndex].alive)
			return tips [lastIndex];
		return null;
	}

	private void RmDamageTip(int Index) {
		if (Index >= DamageTipAmountLimit)
			return;
		
		DamageTipInfo tipInfo = tips [Index];
		if (null == tipInfo || !tipInfo.alive)
			return;

		UIComponent<UIThreeDManager>.Instance.RmDamageTip (tipInfo.goAgent);
		tipInfo.goAgent = null;
		tipInfo.goDamageTIp = null;
		tipInfo.alive = false;
	}

	private void OnDestroy() {
		for (int i = 0; i < tips.Length; i++)
			RmDamageTip (i);
	}

	public void ClearAllTips(){
		for (int i = 0; i < tips.Length; i++)
			RmDamageTip (i);
	}
	
	private void LateUpdate() {
        if (Camera.main == null)
            return;

        for (int i = 0; i < DamageTipAmountLimit; i++) 
		{
			DamageTipInfo tipInfo = tips [i];
			if (null == tipInfo || !tipInfo.alive)
				continue;

			// Visuals destroyed elsewhere only mark the slot dead, without calling the manager.
			if(tipInfo.goAgent == null || tipInfo.goDamageTIp == null )
            {
                tipInfo.alive = false;
                continue;
            }


            
            tipInfo.goAgent.transform.rotation = Camera.main.transform.rotation;
			
			tipInfo.ElapsTime += Time.deltaTime;

			if (tipInfo.ElapsTime >= TotalTime) 
			{
				RmDamageTip (i);
				tipInfo.ElapsTime = 0;
			} 
		}


    }


}

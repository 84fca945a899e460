/*
 * Moves forward at 1.5 units per second for 3 seconds with its damage trigger active. It then
 * disables the trigger and destroys itself rather than returning to a pool.
 */
using UnityEngine;

public class LongjuanfengMove : MonoBehaviour
{
    public CommonDamageTrigger m_damage;
    private GameObject Caster;
    public float LongjuanTime;
    public float curLongjuanTime;

    private bool IsShow = false; // 是否正在展示[不是生命周期]

	// Use this for initialization
	void Start () {
	
	}
	
	public void InitLongjuanfeng(GameObject kcaster, float kCurAttacktime, float kAttackDamage)
	{
        m_damage.gameObject.SetActive(true);
        m_damage.InitCommonDamageTrigger(kcaster, kCurAttacktime, kAttackDamage, null, false);
        IsShow = true;
        LongjuanTime = 3f;
	}

	// Update is called once per frame
	void Update () {
        if (IsShow)
        {
            // Translate defaults to local space, so the object travels along its own facing,
            // covering about 4.5 units over 3 seconds.
            transform.Translate(Vector3.forward * Time.deltaTime * 1.5f);
            LongjuanTime -= Time.deltaTime;
            if (LongjuanTime <= 0)
            {
                IsShow = false;
                m_damage.gameObject.SetActive(false);
                Destroy(gameObject);
            }
        }
	}
}

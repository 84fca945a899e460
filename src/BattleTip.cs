/*
 * Shows one animated battle message built from a tip type and a player name.
 */
using UnityEngine;
using EVBEZA;

public class BattleTip : MonoBehaviour {

    public TweenAlpha ta;
    public TweenPosition tpo;
    public TweenScale ts;
    public UILabel label;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void InitTip(BattleTipType tipType, string playerName)
    {      
        // Scale is reset before the text is set; a tip type outside the three cases keeps the
        // previous text.
        transform.localScale = Vector3.one;
        switch (tipType)
        {
            case BattleTipType.ENM_BATTLE_TIP_KILL:               
                label.text = "击杀了" + playerName + "+10";
                break;
            case BattleTipType.ENM_BATTLE_TIP_HELP_KILL:
                label.text = "击败了" + playerName + "+2";
                break;
            case BattleTipType.ENM_BATTLE_TIP_DIE:
                label.text =  "您被" + playerName + "击杀了";
                break;
        }
        // All three tweens are played forward together from the same call.
        ta.PlayForward();
        tpo.PlayForward();
        ts.PlayForward();
    }

    /// <summary>
    /// Removes the whole tip object, not just this component.
    /// </summary>
    public void OnDestroyTip()
    {
        Destroy(gameObject);
    }
}

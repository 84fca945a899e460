/*
 * Feeds an AI's target list from a trigger volume under its character: Player, OtherPlayer and
 * RobotPlayer objects that enter are passed to Addtarget, and on exit to Removetarget. Enter and
 * exit apply the same filters, so only objects that could have been added are removed. In
 * BattleType_Paiwei, same-camp characters are neither added nor removed.
 */
using UnityEngine;
using EVBEZA;
public class FightRange : MonoBehaviour {

	// Use this for initialization
    AIBase m_Ai;
	void Start () {
        // Resolved once; both handlers rely on an AIBase somewhere up the parent chain.
        m_Ai = GetComponentInParent<AIBase>();
	
	}

    void OnTriggerEnter(Collider _aother)
    {
        if (_aother.gameObject.transform.parent != gameObject)
        {
            if (_aother.gameObject.CompareTag("OtherPlayer") || _aother.gameObject.CompareTag("Player") || _aother.gameObject.CompareTag("RobotPlayer"))
            {
                if (_aother.gameObject != transform.parent.gameObject)
                {
                    if (JALTEVIO.Framework.GameKernel.Get<IBattlesys>().GetTheBattleType() == BattleType.BattleType_Paiwei)
                    {
                        // The other collider's own object must carry a PlayerCtrl here, not one of
                        // its parents.
                        if (transform.parent.gameObject.GetComponent<PlayerCtrl>().campId == _aother.gameObject.GetComponent<PlayerCtrl>().campId)
						{
							return;
						}
                    }
                    m_Ai.Addtarget(_aother.gameObject);
                }
            }
        }
    }

    void OnTriggerExit(Collider _aother)
    {
		if (_aother.gameObject.transform.parent != gameObject)
        {
			if (_aother.gameObject.CompareTag("OtherPlayer") || _aother.gameObject.CompareTag("Player")|| _aother.gameObject.CompareTag("RobotPlayer"))
			{
	            if (_aother.gameObject != transform.parent.gameObject)
                {
                    if (JALTEVIO.Framework.GameKernel.Get<IBattlesys>().GetTheBattleType() == BattleType.BattleType_Paiwei)
                    {
                        if (transform.parent.gameObject.GetComponent<PlayerCtrl>().campId == _aother.gameObject.GetComponent<PlayerCtrl>().campId)
						{
							return;
                        }
                    }
					//AiType Boss不能移除目标
					if (m_Ai.m_cfgInfo.AIType != (int)(EnumAIType.EATTYPE_BOSS))
					{
						m_Ai.Removetarget(_aother.gameObject);
					}
			    }
			}
        }
    }


}

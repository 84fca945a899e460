/*
 * Forwards objects tagged Tower_Mons that enter or leave this trigger volume to the parent
 * AITowerSolider, which adds or removes them as targets.
 */
using UnityEngine;

public class TowerFightRange : MonoBehaviour {

    private AITowerSolider m_Ai;
	// Use this for initialization
	void Start () {
        m_Ai = GetComponentInParent<AITowerSolider>();
	}

    private void OnTriggerEnter(Collider _aother)
    {
        if (_aother.gameObject.CompareTag("Tower_Mons"))
        {
            m_Ai.Addtarget(_aother.gameObject);
        }
    }

    private void OnTriggerExit(Collider _aother)
    {
        if (_aother.gameObject.CompareTag("Tower_Mons"))
        {
            m_Ai.Removetarget(_aother.gameObject);
        }
    }

}

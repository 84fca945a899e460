/*
 * Handles pickups on trigger: a box asks the battle system to grant an item and is then destroyed,
 * while a yiliaoxiang pack calls OnYiliaobaoEat on the picker and goes back to EffectPool.
 */
using UnityEngine;
using EVBEZA;
using JALTEVIO.Framework;

public enum PickType
{
    PickType_box = 0,
	PickType_yiliaoxiang = 1,
};

public class PickedBox : MonoBehaviour {


    public int pickId;
    public PickType m_type;


	void OnTriggerEnter(Collider _aother)
	{
		if (_aother.gameObject.CompareTag("Player") || _aother.gameObject.CompareTag("RobotPlayer") )
		{
            if (m_type == PickType.PickType_box)
            {
                GameKernel.Get<IBattlesys>().OnReqPickBattleItem(_aother.GetComponent<PlayerAttribute>().uid);
                // Sounds play only for the local Player; robots pick up silently.
                if(_aother.gameObject.CompareTag("Player"))
				AudioSystem.Instance.Play("Audio/PickItem", transform.position, 1f);
                Destroy(gameObject);
				// Each pickup reports a count change of -1, with 4 for boxes and 2 for yiliaoxiang
				// packs.
				GameKernel.Get<IBattlesys>().OnPickInfoChange(4, -1);
            }
			else if (m_type == PickType.PickType_yiliaoxiang)
			{
				GameKernel.Get<IBattlesys>().OnPickInfoChange(2, -1);
				if(_aother.gameObject.CompareTag("Player"))
				AudioSystem.Instance.Play("Audio/PickMedicine", transform.position, 0.5f);
				_aother.GetComponent<SkillManager>().OnYiliaobaoEat();
				EffectPool.instance.RecycleBullet(gameObject, ENMEFFECTTYPE.YILIAOBAO);
			}

		}
        else if (_aother.gameObject.CompareTag("OtherPlayer"))
        {
            // An OtherPlayer only removes boxes locally and requests no item; a yiliaoxiang pack
            // it touches stays where it is.
            if (m_type == PickType.PickType_box)
            {
                Destroy(gameObject);
				GameKernel.Get<IBattlesys>().OnPickInfoChange(4, -1);
            }
			
        }


	}
}

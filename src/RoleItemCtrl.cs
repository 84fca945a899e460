/*
 * Passes an animation-finished index on to the fight UI, if one exists.
 */
using UnityEngine;
using XX_cont;

public class RoleItemCtrl : MonoBehaviour {

	public void OnAnimationFinished(int index)
	{
		if (UIFight.HasInstance) {
			UIFight.Instance.OnSkillAnimStop (index);
		}
	}
}

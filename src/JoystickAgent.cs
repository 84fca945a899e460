/*
 * Forwards on-screen joystick input to the PlayerCtrl on the same object. Each handler checks
 * which kind of joystick fired and maps its axis onto the XZ plane as a move, attack or skill
 * input. Holding sends the live direction with the Move action, and MoveEnd sends a zero vector or
 * IDLE to end it.
 */
using UnityEngine;
using EVBEZA;
using JALTEVIO.Framework;
public class JoystickAgent : MonoBehaviour
{
	PlayerCtrl pc;
	void OnEnable()
	{
		pc = GetComponent<PlayerCtrl>();

		// These are static events that outlive this object; OnDisable removes both handlers, so a
		// disabled agent is not called and re-enabling does not add duplicates.
		Joystick.On_JoystickHolding += Joystick_On_JoystickHolding;
		Joystick.On_JoystickMoveEnd += Joystick_On_JoystickMoveEnd;
	}
    void Update()
    {
    }


    void OnDisable()
    {
		Joystick.On_JoystickHolding -= Joystick_On_JoystickHolding;
		Joystick.On_JoystickMoveEnd -= Joystick_On_JoystickMoveEnd;

    }


    void Joystick_On_JoystickHolding(Joystick joystick, bool isCancel = false)
    {
        if (joystick.m_JoyStickType == JoyStickType.JoyStickType_Move)
        {
            pc.SetMoveparam(new Vector3(joystick.JoystickAxis.x, 0f, joystick.JoystickAxis.y), (int)(CharaAction.Move));
        }
        if (joystick.m_JoyStickType == JoyStickType.JoyStickType_Attack)
        {
            pc.setAtkparam(new Vector3(joystick.JoystickAxis.x, 0f, joystick.JoystickAxis.y), (int)(CharaAction.Move),true);
        }

        if (joystick.m_JoyStickType == JoyStickType.JoyStickType_Skill)
        {
			pc.setSkillparam(joystick, (int)(CharaAction.Move), false);
			pc.ChangeSkillAreaColor(isCancel);
			joystick.thumb.spriteName = joystick.m_attachedBtn.icon.spriteName;
			// While a skill is being aimed, its button is hidden by zero scale and the quit button
			// is shown; MoveEnd restores both.
			joystick.m_attachedBtn.transform.localScale = Vector3.zero;
			joystick.QuitBtn.alpha = 1.0f;
            if (joystick.m_attachedBtn != null && joystick.m_attachedBtn.m_EquipInfo != null)
            {
                byte type = joystick.m_attachedBtn.m_EquipInfo.RangeType;
            }
        }
    }
    void Joystick_On_JoystickMoveEnd(Joystick joystick, bool isCancel = false)
    {
        if (joystick.m_JoyStickType == JoyStickType.JoyStickType_Move)
        {
            pc.SetMoveparam(Vector3.zero, (int)(CharaAction.IDLE));
        }
        if (joystick.m_JoyStickType == JoyStickType.JoyStickType_Attack)
        {
            pc.setAtkparam(Vector3.zero, (int)(CharaAction.IDLE),true);
        }

        if (joystick.m_JoyStickType == JoyStickType.JoyStickType_Skill)
        {
			joystick.m_attachedBtn.transform.localScale = Vector3.one;
			joystick.QuitBtn.alpha = 0.0f;
            if (joystick.m_attachedBtn != null)
            {
                SkillBtnTpe type = joystick.m_attachedBtn.skillbtnType;
            }
			// isCancel is forwarded only on release, so whether a skill was cancelled is reported
			// here rather than while holding.
			pc.setSkillparam(joystick, (int)(CharaAction.IDLE), isCancel);
        }
    }

}

// Stand-in for the game's on-screen NGUI joystick (kept outside src/): a widget that UICamera drives with OnPress and
// OnDrag. While held it raises On_JoystickHolding every frame; on release On_JoystickMoveEnd, whose isCancel is true
// when the finger is let go over QuitBtn (UICamera.hoveredObject is QuitBtn or below it). JoystickAxis is the finger's
// offset from where it went down, over `radius` pixels, clamped to length 1 (so each axis is in -1..1); the thumb
// sprite follows the clamped offset. JoystickAxis still holds the release offset while On_JoystickMoveEnd runs.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public delegate void JoystickEvent(Joystick joystick, bool isCancel);
	public static event JoystickEvent On_JoystickHolding;
	public static event JoystickEvent On_JoystickMoveEnd;

	public JoyStickType m_JoyStickType;
	public UISprite thumb;
	public UIWidget QuitBtn;
	public SkillBtn m_attachedBtn;
	/// <summary>Drag distance (pixels) of a full deflection.</summary>
	public float radius = 100f;
	public Vector2 JoystickAxis { get; private set; }
	Vector2 mFinger;
	bool mHeld;

	bool OverQuit
	{
		get
		{
			GameObject h = UICamera.hoveredObject;
			return QuitBtn != null && h != null && h.transform.IsChildOf(QuitBtn.transform);
		}
	}

	void OnPress(bool pressed)
	{
		if (pressed)
		{
			mHeld = true;
			Follow(Vector2.zero);
			return;
		}
		if (!mHeld) return;
		mHeld = false;
		if (On_JoystickMoveEnd != null) On_JoystickMoveEnd(this, OverQuit);
		Follow(Vector2.zero);
	}

	void OnDrag(Vector2 delta)
	{
		if (mHeld) Follow(mFinger + delta);
	}

	void Update()
	{
		if (mHeld && On_JoystickHolding != null) On_JoystickHolding(this, OverQuit);
	}

	void OnDisable()
	{
		mHeld = false;
		Follow(Vector2.zero);
	}

	void Follow(Vector2 finger)
	{
		mFinger = finger;
		Vector2 o = radius > 0f && finger.magnitude > radius ? finger.normalized * radius : finger;
		JoystickAxis = radius > 0f ? o / radius : Vector2.zero;
		if (thumb != null) thumb.transform.localPosition = o;
	}
}

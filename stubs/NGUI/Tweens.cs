// Stand-in for NGUI 3.x's tweens: UITweener and TweenPosition, TweenScale, TweenRotation, TweenAlpha, TweenColor,
// TweenTransform. An enabled tween waits `delay`, then each frame moves its factor by the frame's time over `duration`
// (unscaled time when ignoreTimeScale) and applies the value; a Once tween that reaches its end applies the end value,
// switches itself off and runs onFinished (with UITweener.current set); Loop starts over, PingPong turns back.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;
	public Method method;
	public Style style;
	public float delay, duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor, mDirection = 1f, mWaited;
	bool mStarted;

	/// <summary>How far along the tween is, 0..1.</summary>
	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted) { mStarted = true; mWaited = 0f; }
		if (mWaited < delay) { mWaited += dt; return; }
		mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
		if (style == Style.Loop && (mFactor > 1f || mFactor < 0f)) mFactor -= Mathf.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDirection = -mDirection;
		}
		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			UITweener prev = current;
			current = this;
			try { EventDelegate.Execute(onFinished); }
			finally { current = prev; }
		}
		else Sample(mFactor, false);
	}

	/// <summary>Applies the value at factor (0..1) through the easing method.</summary>
	public void Sample(float factor, bool isFinished)
	{
		float f = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) f = f * f;
		else if (method == Method.EaseOut) f = 1f - (1f - f) * (1f - f);
		else if (method == Method.EaseInOut) f = f < 0.5f ? 2f * f * f : 1f - 2f * (1f - f) * (1f - f);
		OnUpdate(f, isFinished);
	}

	/// <summary>Plays toward the end (forward) or back toward the start, from where the tween stands.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	/// <summary>Goes back to the start of the current direction (and waits `delay` again).</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f, bool isFinished) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f, bool isFinished) { transform.localScale = from + (to - from) * f; }
}

/// <summary>Turns through the Euler angles in between, so 0 to 360 makes a full turn.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f, bool isFinished) { transform.localRotation = Quaternion.Euler(from + (to - from) * f); }
}

/// <summary>Fades the widget (or else the panel) on its object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void OnUpdate(float f, bool isFinished)
	{
		float a = from + (to - from) * f;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = a;
		else if (GetComponent<UIPanel>() != null) GetComponent<UIPanel>().alpha = a;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	protected override void OnUpdate(float f, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, f);
	}
}

/// <summary>Moves, turns and scales the object from one transform's place to another's (world space).</summary>
public class TweenTransform : UITweener
{
	public Transform from, to;
	protected override void OnUpdate(float f, bool isFinished)
	{
		if (to == null) return;
		Transform a = from != null ? from : to;
		transform.position = Vector3.Lerp(a.position, to.position, f);
		transform.rotation = Quaternion.Slerp(a.rotation, to.rotation, f);
		transform.localScale = Vector3.Lerp(a.localScale, to.localScale, f);
	}
}

// Stand-in for NGUI 3.x's controls: UIButton, UIToggle, UIInput, UIProgressBar/UISlider/UIScrollBar, UIGrid,
// UIScrollView, UIDragScrollView and UIEventTrigger. They react to the messages UICamera sends (OnClick, OnPress) and
// run their EventDelegate lists with their static `current` set, as NGUI does; UIGrid really lays out its children.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] protected string mNormalSprite;

	/// <summary>The sprite shown in the normal state: the UISprite on the button's object takes it at once.</summary>
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite s = GetComponent<UISprite>();
			if (s != null) s.spriteName = value;
		}
	}

	/// <summary>A disabled button (script off, or its collider off) ignores clicks.</summary>
	public bool isEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			return enabled && (c == null || c.enabled);
		}
	}

	void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> s_Active = new List<UIToggle>();
	public static UIToggle current;
	/// <summary>Toggles of one group (not 0) exclude each other.</summary>
	public int group;
	/// <summary>Shown (alpha 1) while checked, hidden (alpha 0) otherwise.</summary>
	public UIWidget activeSprite;
	public bool startsActive, optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive, mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value);
		}
	}

	void OnEnable() { s_Active.Add(this); }
	void OnDisable() { s_Active.Remove(this); }

	/// <summary>Takes the starting state, which always notifies onChange once.</summary>
	void Start()
	{
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive);
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
			foreach (UIToggle t in s_Active.ToArray())
				if (t != this && t.group == group)
				{
					if (t.mStarted) t.Set(false);
					else t.startsActive = false;
				}
		mIsActive = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		UIToggle prev = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = prev; }
	}
}

public class UIInput : MonoBehaviour
{
	public static UIInput current;
	/// <summary>Shows the typed text.</summary>
	public UILabel label;
	[SerializeField] protected string mValue = "";
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = value;
			Raise(onChange);
		}
	}

	[Obsolete("Use UIInput.value instead")]
	public string text { get { return value; } set { this.value = value; } }

	/// <summary>What the Enter key does: runs onSubmit.</summary>
	public void Submit() { Raise(onSubmit); }

	void Raise(List<EventDelegate> list)
	{
		UIInput prev = current;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = prev; }
	}
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	[SerializeField] protected float mValue = 1f;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>0..1; a change runs onChange.</summary>
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			UIProgressBar prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	/// <summary>Horizontal fills rows left to right, Vertical fills columns top to bottom.</summary>
	public Arrangement arrangement;
	public Sorting sorting;
	/// <summary>Cells per row (or column); 0 puts every child on one line.</summary>
	public int maxPerLine;
	public float cellWidth = 200f, cellHeight = 200f;
	public bool hideInactive = true;

	protected virtual void Start() { Reposition(); }

	/// <summary>The children to lay out (the active ones when hideInactive), in the grid's order.</summary>
	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		foreach (Transform t in transform) if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		Sort(list);
		return list;
	}

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	/// <summary>Orders the children by `sorting`; Custom is left to subclasses.</summary>
	protected virtual void Sort(List<Transform> list)
	{
		IEnumerable<Transform> sorted;
		switch (sorting)
		{
			case Sorting.Alphabetic: sorted = list.OrderBy(t => t.name, StringComparer.Ordinal); break;
			case Sorting.Horizontal: sorted = list.OrderBy(t => t.localPosition.x); break;
			case Sorting.Vertical: sorted = list.OrderBy(t => -t.localPosition.y); break;
			default: return;
		}
		Transform[] a = sorted.ToArray();
		list.Clear();
		list.AddRange(a);
	}

	/// <summary>Puts each child in its cell: line by line, cellWidth to the right and cellHeight down.</summary>
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++)
		{
			int line = maxPerLine > 0 ? i / maxPerLine : 0, cell = maxPerLine > 0 ? i % maxPerLine : i;
			bool rows = arrangement == Arrangement.Horizontal;
			list[i].localPosition = new Vector3((rows ? cell : line) * cellWidth, -(rows ? line : cell) * cellHeight, list[i].localPosition.z);
		}
	}
}

/// <summary>Nothing scrolls here (there is no screen): the content stays where the layout put it.</summary>
public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

/// <summary>NGUI's Button Activate: a click sets the target's active state.</summary>
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick() { if (target != null) target.SetActive(state); }
}

/// <summary>Runs onPress when its object is pressed and onRelease when the touch lifts.</summary>
public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();

	void OnPress(bool pressed)
	{
		if (current != null || !enabled) return;
		current = this;
		try { EventDelegate.Execute(pressed ? onPress : onRelease); }
		finally { current = null; }
	}
}

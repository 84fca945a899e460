// Stand-in for NGUI 3.x (the UI library the game compiles with), the members the game calls, in the global namespace.
// Files: Widgets.cs (widgets, panel), Controls.cs (button, toggle, input, slider/scroll bar, grid, scroll view, event
// trigger), Tweens.cs (UITweener and the tweens), this file (EventDelegate, NGUITools, UICamera).
//
// Host-facing entry points (not NGUI API; the host program and the tests call them; each returns false when the object
// can't take the touch: destroyed, inactive, or without an enabled collider on it, as NGUI's raycast would miss it):
//   UICamera.Click(go)            press and release on go: OnPress(true), OnPress(false), OnClick
//   UICamera.Press(go)            touch down on go: OnSelect(true) when it becomes the selection, OnPress(true)
//   UICamera.Drag(delta[, over])  move the held touch by delta (pixels): OnDrag(delta) to the pressed object; `over`
//                                 is the object now under the finger (UICamera.hoveredObject), else the pressed one
//   UICamera.Release()            lift the touch: OnPress(false) to the pressed object, then OnClick if the finger is
//                                 still over it and moved less than UICamera.clickThreshold
//   UICamera.Type(go, text, submit)  select the UIInput on go, set its value (onChange), and on submit run onSubmit
//   UICamera.Reset()              forget the touch and the selection (between tests)
// Messages go out with SendMessage, so every script on the object with that method runs (UIButton, UIToggle,
// UIEventTrigger, Joystick, the game's own handlers).
//
// Wiring in a view file (EventDelegate's serialized fields: mTarget, mMethodName, mParameters; Parameter's: obj, field):
//   +UIButton onClick=[{mTarget=. mMethodName=OnClickLogin}]
//   +UIButton onClick=[{mTarget=Panel/Grid mMethodName=OnSelect mParameters=[{obj=Panel/Toggle1}]}]
//   +UIButton onClick=[{mTarget=. mMethodName=OnTweenend mParameters=[{obj=. field=ChangedTalent}]}]
// mTarget is a path; the script called is the first on that object that has the method (the loader hands over the first
// MonoBehaviour there, and Execute moves on to the one with the method). A parameter's value is `obj` itself when
// `field` is empty, else the field or property `field` of obj (or of the first component of obj that has it); it is then
// converted to the method's parameter type: a GameObject gives its component of that type, a component its GameObject,
// numbers and strings are converted, anything else for a string gives its name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class EventDelegate
{
	[Serializable]
	public class Parameter
	{
		public Object obj;
		public string field;

		public Parameter() { }
		public Parameter(Object obj, string field) { this.obj = obj; this.field = field; }

		public object value
		{
			get
			{
				if (obj == null || string.IsNullOrEmpty(field)) return obj;
				var go = obj as GameObject;
				object owner = obj;
				MemberInfo m = Find(obj.GetType(), field);
				if (m == null && go != null)
					foreach (Component c in go.GetComponents<Component>()) if ((m = Find(c.GetType(), field)) != null) { owner = c; break; }
				if (m == null) { UnityEngine.Debug.LogError("EventDelegate.Parameter: " + obj.name + " has no field " + field); return null; }
				return m is FieldInfo ? ((FieldInfo)m).GetValue(owner) : ((PropertyInfo)m).GetValue(owner, null);
			}
		}

		static MemberInfo Find(Type t, string name)
		{
			const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (; t != null; t = t.BaseType)
			{
				MemberInfo m = (MemberInfo)t.GetField(name, f | BindingFlags.DeclaredOnly) ?? t.GetProperty(name, f | BindingFlags.DeclaredOnly);
				if (m != null) return m;
			}
			return null;
		}
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	public bool oneShot;

	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mParameters = null; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mParameters = null; } }

	/// <summary>One slot per parameter of the method, made on first use.</summary>
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				MonoBehaviour t;
				MethodInfo m = Resolve(out t);
				mParameters = new Parameter[m == null ? 0 : m.GetParameters().Length];
				for (int i = 0; i < mParameters.Length; i++) mParameters[i] = new Parameter();
			}
			return mParameters;
		}
	}

	MethodInfo Resolve(out MonoBehaviour t)
	{
		t = mTarget;
		if (t == null || string.IsNullOrEmpty(mMethodName)) return null;
		MethodInfo m = Find(t.GetType());
		if (m != null) return m;
		foreach (MonoBehaviour c in t.GetComponents<MonoBehaviour>())
			if ((m = Find(c.GetType())) != null) { t = c; return m; }
		return null;
	}

	MethodInfo Find(Type type)
	{
		const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		int want = mParameters == null ? -1 : mParameters.Length;
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			MethodInfo best = null;
			foreach (MethodInfo m in t.GetMethods(f))
				if (m.Name == mMethodName && !m.IsGenericMethodDefinition && (best == null || m.GetParameters().Length == want)) best = m;
			if (best != null) return best;
		}
		return null;
	}

	/// <summary>Calls the method by name on the target; false when the target is gone or has no such method.</summary>
	public bool Execute()
	{
		MonoBehaviour t;
		MethodInfo m = Resolve(out t);
		if (m == null)
		{
			if (t != null) UnityEngine.Debug.LogError("EventDelegate: " + t.GetType().Name + " has no method " + mMethodName);
			return false;
		}
		ParameterInfo[] ps = m.GetParameters();
		var args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
			args[i] = Convert(mParameters != null && i < mParameters.Length && mParameters[i] != null ? mParameters[i].value : null, ps[i].ParameterType);
		try { m.Invoke(t, args); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		return true;
	}

	static object Convert(object v, Type type)
	{
		if (v is Object && (Object)v == null) v = null;
		if (v == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
		if (type.IsInstanceOfType(v)) return v;
		var go = v as GameObject ?? (v is Component ? ((Component)v).gameObject : null);
		if (go != null && type == typeof(GameObject)) return go;
		if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
		if (type == typeof(string)) return v is Object ? ((Object)v).name : System.Convert.ToString(v, CultureInfo.InvariantCulture);
		if (type.IsEnum) return v is string ? Enum.Parse(type, (string)v) : Enum.ToObject(type, v);
		return System.Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
	}

	/// <summary>Runs each delegate of the list in order, dropping the one-shot ones that ran; as in NGUI, a delegate that
	/// takes itself out of the list while running does not skip the next one.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate d = list[i];
			if (d == null) continue;
			d.Execute();
			if (i >= list.Count) break;
			if (list[i] != d) i--;
			else if (d.oneShot) list.RemoveAt(i--);
		}
	}
}

public static class NGUITools
{
	/// <summary>Clones prefab under parent at the parent's origin (local zero position, no rotation, unit scale) on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}

/// <summary>NGUI's input dispatcher. The touch comes from the host through the static methods listed at the top of this file.</summary>
public class UICamera : MonoBehaviour
{
	/// <summary>A drag longer than this (pixels) in total turns the release into no click.</summary>
	public static float clickThreshold = 40f;
	public static GameObject hoveredObject, selectedObject;
	static GameObject s_Pressed;
	static Vector2 s_TotalDrag;

	static bool CanTouch(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) return true;
		return false;
	}

	static void Send(GameObject go, string message, object arg)
	{
		if (go != null) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	static void Select(GameObject go)
	{
		if (selectedObject == go) return;
		GameObject old = selectedObject;
		selectedObject = go;
		Send(old, "OnSelect", false);
		Send(go, "OnSelect", true);
	}

	public static bool Press(GameObject go)
	{
		if (s_Pressed != null) Release();
		if (!CanTouch(go)) return false;
		s_Pressed = hoveredObject = go;
		s_TotalDrag = Vector2.zero;
		Select(go);
		Send(go, "OnPress", true);
		return true;
	}

	public static bool Drag(Vector2 delta, GameObject over = null)
	{
		if (s_Pressed == null) return false;
		hoveredObject = over ?? s_Pressed;
		s_TotalDrag += delta;
		Send(s_Pressed, "OnDrag", delta);
		return true;
	}

	public static bool Release()
	{
		GameObject go = s_Pressed;
		if (go == null) return false;
		s_Pressed = null;
		Send(go, "OnPress", false);
		if (hoveredObject == go && s_TotalDrag.magnitude < clickThreshold && go.activeInHierarchy) Send(go, "OnClick", null);
		return true;
	}

	public static bool Click(GameObject go)
	{
		return Press(go) && Release();
	}

	public static bool Type(GameObject go, string text, bool submit)
	{
		UIInput input = go == null ? null : go.GetComponent<UIInput>();
		if (!CanTouch(go) || input == null) return false;
		Select(go);
		input.value = text;
		if (submit) input.Submit();
		return true;
	}

	public static void Reset()
	{
		s_Pressed = hoveredObject = selectedObject = null;
		s_TotalDrag = Vector2.zero;
	}
}

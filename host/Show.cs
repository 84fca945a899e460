// The host program's view of the screen, in text: the active UI tree with label texts, sprite names, inputs and
// toggles; and the lookup of objects by path that the host's commands (and the tests) use.
using System.Linq;
using System.Text;
using UnityEngine;

public static class Show
{
	/// <summary>An active object by its path from a root, or by the last parts of its path.</summary>
	public static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go != null) return go;
		string tail = "/" + path.Trim('/');
		return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => Path(g).EndsWith(tail));
	}

	public static string Path(GameObject go)
	{
		string p = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
		return p;
	}

	/// <summary>The active tree under root (the UI root when null), one object a line.</summary>
	public static string Tree(GameObject root)
	{
		var sb = new StringBuilder();
		root = root ?? GameObject.Find("UI_Root(Clone)");
		if (root != null) Write(sb, root.transform, 0);
		return sb.ToString();
	}

	static void Write(StringBuilder sb, Transform t, int depth)
	{
		if (!t.gameObject.activeSelf) return;
		sb.Append(' ', depth * 2).Append(t.name);
		var label = t.GetComponent<UILabel>();
		if (label != null && label.enabled) sb.Append(" \"").Append(label.text).Append('"');
		var sprite = t.GetComponent<UISprite>();
		if (sprite != null && sprite.enabled) sb.Append(" [").Append(sprite.spriteName).Append(']');
		var texture = t.GetComponent<UITexture>();
		if (texture != null && texture.mainTexture != null) sb.Append(" <").Append(texture.mainTexture.name).Append('>');
		var input = t.GetComponent<UIInput>();
		if (input != null) sb.Append(" {").Append(input.value).Append('}');
		var toggle = t.GetComponent<UIToggle>();
		if (toggle != null) sb.Append(toggle.value ? " (on)" : " (off)");
		var bar = t.GetComponent<UIProgressBar>();
		if (bar != null) sb.Append(" (").Append(bar.value.ToString("0.##")).Append(')');
		sb.Append('\n');
		foreach (Transform c in t) Write(sb, c, depth + 1);
	}
}

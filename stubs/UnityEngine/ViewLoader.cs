// Part of the engine stand-in: reads a view file (Resources/<path>.prefab), the plain text form in which this
// project keeps its prefabs, into an asset object tree that Instantiate clones.
//
// One line a node or a component; two spaces of indent a level; '#' starts a comment line.
//   Name [active=0] [tag=T] [layer=N|LayerName] [pos=x,y,z] [rot=x,y,z] [scale=x,y,z]   a child object
//   +Type field=value ...                                                                a component of the node above
//   @Path/Of/View [the object attributes above]     another view file, whole, as a child (its references stay its own)
// Values, read by the field's (or settable property's) type: numbers, true/false, enum names, "quoted strings",
// vectors and colors as 1,2,3 (a color also #rrggbb), an object reference as a path from the file's root ('.' is the
// root; a component-typed field takes that object's component), res:Path for another Resources asset, null,
// lists as [a b c], and [Serializable] classes as {field=value ...}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	internal static class ViewLoader
	{
		class Pending { public object target; public MemberInfo member; public string value; public string file; public int line; }

		internal static GameObject Load(string file, string name)
		{
			bool was = Engine.s_BuildingAsset;
			Engine.s_BuildingAsset = true;
			try { return Build(file, name); }
			finally { Engine.s_BuildingAsset = was; }
		}

		static GameObject Build(string file, string name)
		{
			string[] lines = File.ReadAllLines(file, Encoding.UTF8);
			var stack = new List<KeyValuePair<int, GameObject>>();
			GameObject root = null;
			var pending = new List<Pending>();
			for (int n = 0; n < lines.Length; n++)
			{
				string raw = lines[n].TrimEnd();
				string text = raw.TrimStart();
				if (text.Length == 0 || text.StartsWith("#")) continue;
				int indent = (raw.Length - text.Length) / 2;
				List<string> tokens = Tokenize(text);
				if (text.StartsWith("+"))
				{
					GameObject owner = stack.Count == 0 ? null : stack.Last(p => p.Key < indent).Value;
					if (owner == null) throw Error(file, n, "a component needs an object above it");
					Type type = Engine.FindType(tokens[0].Substring(1));
					if (type == null || !typeof(Component).IsAssignableFrom(type)) throw Error(file, n, "no component type " + tokens[0]);
					Component c = type == typeof(Transform) ? owner.transform : owner.GetComponent(type) != null && type.IsDefined(typeof(DisallowMultipleComponent), true) ? owner.GetComponent(type) : owner.AddComponent(type);
					foreach (string t in tokens.Skip(1)) Assign(c, t, pending, file, n);
					continue;
				}
				stack.RemoveAll(p => p.Key >= indent);
				GameObject go;
				if (text.StartsWith("@"))
				{
					if (!File.Exists(Path.Combine(Engine.ResourcesRoot, tokens[0].Substring(1)) + ".prefab")) throw Error(file, n, "no view " + tokens[0]);
					var view = (GameObject)Resources.Load(tokens[0].Substring(1), typeof(GameObject));
					go = (GameObject)Engine.Clone(view, null, null);
					go.name = view.name;
				}
				else go = new GameObject(Unquote(tokens[0]));
				if (stack.Count > 0) { go.transform.m_Parent = stack.Last().Value.transform; go.transform.m_Parent.m_Children.Add(go.transform); }
				else if (root == null) root = go;
				else throw Error(file, n, "a view has one root");
				foreach (string t in tokens.Skip(1))
				{
					int eq = t.IndexOf('=');
					if (eq < 0) throw Error(file, n, "expected key=value: " + t);
					string k = t.Substring(0, eq), v = Unquote(t.Substring(eq + 1));
					switch (k)
					{
						case "active": go.m_ActiveSelf = v == "1" || v == "true"; break;
						case "tag": go.tag = v; break;
						case "layer": int l; go.layer = int.TryParse(v, out l) ? l : LayerMask.NameToLayer(v); break;
						case "pos": go.transform.localPosition = (Vector3)Parse(typeof(Vector3), v, null, null); break;
						case "rot": go.transform.localEulerAngles = (Vector3)Parse(typeof(Vector3), v, null, null); break;
						case "scale": go.transform.localScale = (Vector3)Parse(typeof(Vector3), v, null, null); break;
						default: throw Error(file, n, "unknown object attribute " + k);
					}
				}
				stack.Add(new KeyValuePair<int, GameObject>(indent, go));
			}
			if (root == null) throw new FormatException(file + ": empty view");
			root.name = name;
			foreach (Pending p in pending)
			{
				object value;
				try { value = Parse(MemberType(p.member), p.value, root, p.file); }
				catch (Exception e) { throw Error(p.file, p.line, p.member.Name + ": " + e.Message); }
				SetMember(p.target, p.member, value);
			}
			return root;
		}

		static Exception Error(string file, int line, string message) { return new FormatException(file + ":" + (line + 1) + ": " + message); }

		static void Assign(object target, string token, List<Pending> pending, string file, int line)
		{
			int eq = token.IndexOf('=');
			if (eq < 0) throw Error(file, line, "expected field=value: " + token);
			string key = token.Substring(0, eq), value = token.Substring(eq + 1);
			MemberInfo m = FindMember(target.GetType(), key);
			if (m == null) throw Error(file, line, target.GetType().Name + " has no field " + key);
			// references are resolved once the whole tree stands; plain values are set now, so a property's setter sees them
			if (NeedsTree(MemberType(m))) pending.Add(new Pending { target = target, member = m, value = value, file = file, line = line });
			else
			{
				try { SetMember(target, m, Parse(MemberType(m), value, null, file)); }
				catch (Exception e) when (!(e is FormatException && e.Message.StartsWith(file))) { throw Error(file, line, key + ": " + e.Message); }
			}
		}

		static bool NeedsTree(Type t)
		{
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return NeedsTree(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericArguments().Any(NeedsTree);
			if (!t.IsPrimitive && !t.IsEnum && t != typeof(string) && !t.IsValueType) return true;
			return false;
		}

		static MemberInfo FindMember(Type type, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, flags | BindingFlags.DeclaredOnly);
				if (f != null) return f;
				PropertyInfo p = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite) return p;
			}
			return null;
		}

		static Type MemberType(MemberInfo m) { return m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType; }

		static void SetMember(object target, MemberInfo m, object value)
		{
			if (m is FieldInfo) ((FieldInfo)m).SetValue(target, value);
			else ((PropertyInfo)m).SetValue(target, value, null);
		}

		static object Parse(Type type, string v, GameObject root, string file)
		{
			if (v == "null") return null;
			if (type == typeof(string)) return Unquote(v);
			if (type == typeof(bool)) return v == "1" || v == "true";
			if (type.IsEnum)
			{
				long num;
				return long.TryParse(v, out num) ? Enum.ToObject(type, num) : Enum.Parse(type, v.Replace('|', ','), true);
			}
			if (type.IsPrimitive) return Convert.ChangeType(double.Parse(v, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
			if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Quaternion) || type == typeof(Color) || type == typeof(Rect))
			{
				float[] f;
				if (v.StartsWith("#"))
				{
					string h = v.Substring(1);
					f = Enumerable.Range(0, h.Length / 2).Select(i => Convert.ToInt32(h.Substring(i * 2, 2), 16) / 255f).ToArray();
				}
				else f = v.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
				Func<int, float, float> at = (i, d) => i < f.Length ? f[i] : d;
				if (type == typeof(Vector2)) return new Vector2(at(0, 0), at(1, 0));
				if (type == typeof(Vector3)) return new Vector3(at(0, 0), at(1, 0), at(2, 0));
				if (type == typeof(Vector4)) return new Vector4(at(0, 0), at(1, 0), at(2, 0), at(3, 0));
				// A Quaternion is written here as three Euler angles in degrees and built with
				// Quaternion.Euler; Unity's own asset files store a rotation's four components x,
				// y, z, w.
				if (type == typeof(Quaternion)) return Quaternion.Euler(at(0, 0), at(1, 0), at(2, 0));
				if (type == typeof(Rect)) return new Rect(at(0, 0), at(1, 0), at(2, 0), at(3, 0));
				return new Color(at(0, 0), at(1, 0), at(2, 0), at(3, 1));
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				if (v.StartsWith("res:")) return Resources.Load(v.Substring(4), type == typeof(Object) ? null : type);
				Transform t = v == "." ? root.transform : root.transform.Find(Unquote(v));
				if (t == null) throw new FormatException("no object at path " + v);
				if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
				Component c = t.gameObject.GetComponent(type);
				if (c == null) throw new FormatException(v + " has no " + type.Name);
				return c;
			}
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				if (!v.StartsWith("[")) v = "[" + v + "]";
				List<string> items = Tokenize(v.Substring(1, v.Length - 2));
				if (type.IsArray)
				{
					Array a = Array.CreateInstance(elem, items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(Parse(elem, items[i], root, file), i);
					return a;
				}
				var list = (IList)Activator.CreateInstance(type);
				foreach (string item in items) list.Add(Parse(elem, item, root, file));
				return list;
			}
			if (v.StartsWith("{"))
			{
				object o = Activator.CreateInstance(type, true);
				foreach (string t in Tokenize(v.Substring(1, v.Length - 2)))
				{
					int eq = t.IndexOf('=');
					MemberInfo m = FindMember(type, t.Substring(0, eq));
					if (m == null) throw new FormatException(type.Name + " has no field " + t.Substring(0, eq));
					SetMember(o, m, Parse(MemberType(m), t.Substring(eq + 1), root, file));
				}
				return o;
			}
			throw new FormatException("can't read " + v + " as " + type.Name);
		}

		static string Unquote(string v)
		{
			if (v.Length < 2 || v[0] != '"') return v;
			var sb = new StringBuilder();
			for (int i = 1; i < v.Length - 1; i++)
			{
				if (v[i] == '\\' && i + 1 < v.Length - 1) { i++; sb.Append(v[i] == 'n' ? '\n' : v[i]); }
				else sb.Append(v[i]);
			}
			return sb.ToString();
		}

		/// <summary>Splits on spaces outside quotes, brackets and braces.</summary>
		static List<string> Tokenize(string s)
		{
			var list = new List<string>();
			var sb = new StringBuilder();
			int depth = 0;
			bool quoted = false;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (quoted)
				{
					sb.Append(c);
					if (c == '\\' && i + 1 < s.Length) sb.Append(s[++i]);
					else if (c == '"') quoted = false;
					continue;
				}
				if (c == '"') quoted = true;
				else if (c == '[' || c == '{') depth++;
				else if (c == ']' || c == '}') depth--;
				else if (char.IsWhiteSpace(c) && depth == 0)
				{
					if (sb.Length > 0) { list.Add(sb.ToString()); sb.Length = 0; }
					continue;
				}
				sb.Append(c);
			}
			if (sb.Length > 0) list.Add(sb.ToString());
			return list;
		}
	}
}

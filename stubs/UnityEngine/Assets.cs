// Stand-in for Unity 4.6's assets and waits: Resources (the project's Resources/ folder: text and bytes as TextAsset,
// view files as prefabs, blank placeholders for missing art), TextAsset, Texture, Material, AudioClip, WWW (a real
// HTTP GET), AsyncOperation (scene loads), Coroutine and the yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal System.Collections.IEnumerator m_Root;
		internal string m_MethodName;
		internal readonly Stack<System.Collections.IEnumerator> m_Stack = new Stack<System.Collections.IEnumerator>();
		internal object m_Wait;
		internal float m_ResumeAt;
		internal int m_StartFrame;
		internal bool m_Done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		readonly string m_Level;
		float m_Progress;
		bool m_Done;
		public bool allowSceneActivation = true;
		public int priority;
		internal AsyncOperation(string level) { m_Level = level; }
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Progress; } }
		/// <summary>Loads over a few frames; held at 0.9 until activation is allowed, as Unity does.</summary>
		internal void Advance()
		{
			if (m_Done) return;
			m_Progress = Mathf.Min(0.9f, m_Progress + 0.3f);
			if (m_Progress >= 0.9f && allowSceneActivation && Engine.s_PendingLevel == null)
			{
				Engine.s_Loads.Remove(this);
				Engine.s_PendingLevel = m_Level;
				m_Progress = 1f;
				m_Done = true;
			}
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() { m_Bytes = new byte[0]; }
		internal TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }
		public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		public int width = 2, height = 2;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture
	{
		public Texture2D(int w, int h) { width = w; height = h; }
		public Texture2D(int w, int h, TextureFormat format, bool mipmap) : this(w, h) { }
		/// <summary>
		/// Only checks that there are bytes and returns true; unlike Unity, which decodes PNG or
		/// JPG data and resizes the texture, the pixels and the width and height stay as they were.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		public void Apply() { }
	}
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }
	public class RenderTexture : Texture
	{
		public bool isPowerOfTwo;
		public RenderTexture(int w, int h, int depth) { width = w; height = h; }
		public RenderTexture(int w, int h, int depth, RenderTextureFormat format) : this(w, h, depth) { }
		public bool Create() { return true; }
		public void Release() { }
	}
	public class Shader : Object
	{
		/// <summary>
		/// Gives a new shader for any name; Unity returns null when no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public bool isSupported { get { return true; } }
	}
	public class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = 2000;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public Material(Shader shader) { this.shader = shader; }
		/// <summary>
		/// Copies only the shader, the color and the main texture; Unity copies every property, so
		/// renderQueue, offsets and values set through SetFloat or SetVector start over here.
		/// </summary>
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; }
		public void SetColor(string n, Color c) { m_Props[n] = c; if (n == "_Color") color = c; }
		public Color GetColor(string n) { object v; return m_Props.TryGetValue(n, out v) ? (Color)v : color; }
		public void SetFloat(string n, float f) { m_Props[n] = f; }
		public float GetFloat(string n) { object v; return m_Props.TryGetValue(n, out v) ? (float)v : 0f; }
		public void SetTexture(string n, Texture t) { m_Props[n] = t; if (n == "_MainTex") mainTexture = t; }
		public Texture GetTexture(string n) { object v; return m_Props.TryGetValue(n, out v) ? (Texture)v : mainTexture; }
		public void SetVector(string n, Vector4 v) { m_Props[n] = v; }
		/// <summary>
		/// Always true; Unity answers false for a property that the material's shader does not
		/// have.
		/// </summary>
		public bool HasProperty(string n) { return true; }
		/// <summary>
		/// The property name is ignored and the main texture's offset or scale is set; Unity sets
		/// the named texture's own values.
		/// </summary>
		public void SetTextureOffset(string n, Vector2 o) { mainTextureOffset = o; }
		public void SetTextureScale(string n, Vector2 s) { mainTextureScale = s; }
	}
	public class Mesh : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { public float length = 1f; }

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, string> s_Texts = new Dictionary<string, string>();

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + (type == null ? "" : type.Name);
			Object o;
			if (s_Cache.TryGetValue(key, out o) && !Object.IsNull(o)) return o;
			// Unlike Unity, which returns null for a path with no asset, missing art here gives a
			// blank asset of a matching kind.
			o = LoadFile(path, type) ?? Placeholder(path, type);
			s_Cache[key] = o;
			return o;
		}

		static Object LoadFile(string path, Type type)
		{
			string name = Path.GetFileName(path);
			string basePath = Path.Combine(Engine.ResourcesRoot, path);
			bool wantsText = type == null || type == typeof(TextAsset) || type == typeof(Object);
			if (wantsText && s_Texts.ContainsKey(path)) return new TextAsset(name, Encoding.UTF8.GetBytes(s_Texts[path]));
			bool wantsPrefab = type == null || type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type);
			if (wantsPrefab && File.Exists(basePath + ".prefab"))
			{
				GameObject go = ViewLoader.Load(basePath + ".prefab", name);
				return type != null && typeof(Component).IsAssignableFrom(type) ? (Object)go.GetComponent(type) : go;
			}
			if (wantsText)
				foreach (string ext in new[] { ".txt", ".bytes", ".json", ".xml", ".csv" })
					if (File.Exists(basePath + ext)) return new TextAsset(name, File.ReadAllBytes(basePath + ext));
			return null;
		}

		/// <summary>Missing art answers a blank asset of the kind its folder or type holds; missing data answers null.</summary>
		static Object Placeholder(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == typeof(TextAsset) || path.StartsWith("Bindata/") || path.StartsWith("Prefabs/UI/") || path.StartsWith("Scenes/") || name == "MainVersion") return null;
			if (type == null || type == typeof(Object))
			{
				if (path.StartsWith("Texture")) type = typeof(Texture2D);
				else if (path.StartsWith("Audio")) type = typeof(AudioClip);
				else if (path.StartsWith("Material")) type = typeof(Material);
				else type = typeof(GameObject);
			}
			if (type == typeof(GameObject))
			{
				bool was = Engine.s_BuildingAsset;
				Engine.s_BuildingAsset = true;
				try { return new GameObject(name); }
				finally { Engine.s_BuildingAsset = was; }
			}
			if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(2, 2) { name = name };
			if (type == typeof(Material)) return new Material((Shader)null) { name = name };
			if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				var o = (Object)Activator.CreateInstance(type);
				o.name = name;
				return o;
			}
			return null;
		}

		public static void UnloadAsset(Object asset) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(null) { allowSceneActivation = false }; }
		internal static void Reset() { s_Cache.Clear(); s_Texts.Clear(); }
	}

	/// <summary>A real HTTP GET on a worker thread; isDone turns true when the answer (or the error) is in.</summary>
	public class WWW : IDisposable
	{
		public readonly string url;
		volatile bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		public WWW(string url)
		{
			this.url = url;
			new Thread(Fetch) { IsBackground = true }.Start();
		}
		void Fetch()
		{
			try
			{
				if (url.StartsWith("file://")) m_Bytes = File.ReadAllBytes(url.Substring(7));
				else using (var c = new WebClient()) m_Bytes = c.DownloadData(url);
			}
			catch (Exception e) { m_Error = e.Message; }
			m_Done = true;
		}
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text { get { return m_Done && m_Error == null ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
		/// <summary>
		/// A blank 2×2 texture whatever was downloaded; Unity decodes the image from the bytes.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(2, 2); } }
		public AssetBundle assetBundle { get { return null; } }
		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		public Object mainAsset;
		public Object Load(string name) { return null; }
		public Object LoadAsset(string name) { return null; }
		public void Unload(bool all) { }
	}
}

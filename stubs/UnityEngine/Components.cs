// Stand-in for Unity 4.6's built-in components: Camera, colliders with plain trigger contact (Physics.Step),
// Rigidbody, CharacterController and NavMeshAgent that move the transform, Animator and Animation that keep their
// parameters and state (no clips play), AudioSource, renderers and particles (no drawing, no sound), LayerMask.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	[Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

	public class Camera : Behaviour
	{
		public DepthTextureMode depthTextureMode;
		[SerializeField] internal float m_FieldOfView = 60f, m_OrthographicSize = 5f, m_Depth, m_NearClipPlane = 0.3f, m_FarClipPlane = 1000f;
		[SerializeField] internal bool m_Orthographic;
		[SerializeField] internal int m_CullingMask = -1;
		public Color backgroundColor;
		public CameraClearFlags clearFlags;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0, 0, 1, 1);
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					var c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public bool isOrthoGraphic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float depth { get { return m_Depth; } set { m_Depth = value; } }
		public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
		public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		/// <summary>
		/// Uses the whole screen and ignores rect; Unity derives aspect and pixel sizes from the
		/// camera's viewport rect.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		/// <summary>A plain projection: orthographic cameras map their size to the screen, perspective ones by the field of view.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			float half = m_Orthographic ? m_OrthographicSize : Mathf.Max(0.01f, l.z) * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(Screen.width * 0.5f + l.x / half * Screen.height * 0.5f, Screen.height * 0.5f + l.y / half * Screen.height * 0.5f, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			float z = m_Orthographic ? s.z : Mathf.Max(0.01f, s.z);
			float half = m_Orthographic ? m_OrthographicSize : z * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
			return transform.TransformPoint(new Vector3((s.x - Screen.width * 0.5f) / (Screen.height * 0.5f) * half, (s.y - Screen.height * 0.5f) / (Screen.height * 0.5f) * half, z));
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Ray ScreenPointToRay(Vector3 s) { Vector3 o = ScreenToWorldPoint(new Vector3(s.x, s.y, m_NearClipPlane)); return new Ray(o, (o - transform.position).normalized); }
		/// <summary>
		/// Draws nothing, even into targetTexture.
		/// </summary>
		public void Render() { }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct LayerMask
	{
		static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		/// <summary>Unity's built-in layers, then each new name the project uses gets the next free number from 8.</summary>
		public static int NameToLayer(string name)
		{
			if (string.IsNullOrEmpty(name)) return -1;
			int i = s_Names.IndexOf(name);
			// Unity returns -1 for a name the project has not defined as a layer; this stub
			// instead adds the name, so a name never seen before gets 8, the next new one 9, and
			// so on.
			if (i >= 0) return i;
			while (s_Names.Count < 8) s_Names.Add("");
			s_Names.Add(name);
			return s_Names.Count - 1;
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < s_Names.Count ? s_Names[layer] : ""; }
		public static int GetMask(params string[] names) { int m = 0; foreach (string n in names) m |= 1 << NameToLayer(n); return m; }
	}

	public class Collider : Component
	{
		[SerializeField] internal bool m_Enabled = true, m_IsTrigger;
		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public PhysicMaterial material;
		public Bounds bounds { get { Bounds b = WorldBounds(); return b; } }
		internal bool Active { get { return !m_Destroyed && m_Enabled && m_GameObject.m_Live; } }

		/// <summary>The shape in world space, as a capsule (segment a-b with a radius) or a box.</summary>
		internal virtual void Shape(out Vector3 a, out Vector3 b, out float r, out Bounds box) { a = b = transform.position; r = 0.5f; box = default(Bounds); }
		internal Bounds WorldBounds()
		{
			Vector3 a, b; float r; Bounds box;
			Shape(out a, out b, out r, out box);
			if (r < 0) return box;
			Bounds s = new Bounds(Vector3.Min(a, b), Vector3.zero);
			Vector3 min = Vector3.Min(a, b) - Vector3.one * r, max = Vector3.Max(a, b) + Vector3.one * r;
			s.center = (min + max) * 0.5f; s.extents = (max - min) * 0.5f;
			return s;
		}
		public Vector3 ClosestPointOnBounds(Vector3 p) { return WorldBounds().ClosestPoint(p); }
		/// <summary>
		/// Always misses; Unity tests the ray against this collider's shape.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { hit = default(RaycastHit); return false; }
		internal static float MaxAbs(Vector3 s) { return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
	}
	public class PhysicMaterial : Object { }

	public class BoxCollider : Collider
	{
		[SerializeField] internal Vector3 m_Center, m_Size = Vector3.one;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		internal override void Shape(out Vector3 a, out Vector3 b, out float r, out Bounds box)
		{
			a = b = transform.TransformPoint(m_Center); r = -1;
			Vector3 s = transform.lossyScale;
			Vector3 half = new Vector3(Mathf.Abs(s.x * m_Size.x), Mathf.Abs(s.y * m_Size.y), Mathf.Abs(s.z * m_Size.z)) * 0.5f;
			Quaternion q = transform.rotation;
			Vector3 ext = Vector3.zero;
			foreach (Vector3 axis in new[] { Vector3.right * half.x, Vector3.up * half.y, Vector3.forward * half.z })
			{
				Vector3 w = q * axis;
				ext += new Vector3(Mathf.Abs(w.x), Mathf.Abs(w.y), Mathf.Abs(w.z));
			}
			box = new Bounds(a, ext * 2f);
		}
	}

	public class SphereCollider : Collider
	{
		[SerializeField] internal Vector3 m_Center;
		[SerializeField] internal float m_Radius = 0.5f;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		internal override void Shape(out Vector3 a, out Vector3 b, out float r, out Bounds box)
		{
			a = b = transform.TransformPoint(m_Center); r = m_Radius * MaxAbs(transform.lossyScale); box = default(Bounds);
		}
	}

	public class CapsuleCollider : Collider
	{
		[SerializeField] internal Vector3 m_Center;
		[SerializeField] internal float m_Radius = 0.5f, m_Height = 2f;
		[SerializeField] internal int m_Direction = 1;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public int direction { get { return m_Direction; } set { m_Direction = value; } }
		internal override void Shape(out Vector3 a, out Vector3 b, out float r, out Bounds box)
		{
			Vector3 s = transform.lossyScale;
			r = m_Radius * Mathf.Max(Mathf.Abs(m_Direction == 0 ? s.y : s.x), Mathf.Abs(m_Direction == 2 ? s.y : s.z));
			Vector3 axis = m_Direction == 0 ? Vector3.right : m_Direction == 2 ? Vector3.forward : Vector3.up;
			float half = Mathf.Max(0f, m_Height * 0.5f * Mathf.Abs(m_Direction == 0 ? s.x : m_Direction == 2 ? s.z : s.y) - r);
			Vector3 c = transform.TransformPoint(m_Center), d = transform.rotation * axis * half;
			a = c - d; b = c + d; box = default(Bounds);
		}
	}

	public class MeshCollider : Collider { public bool convex; public Mesh sharedMesh; }

	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	/// <summary>A capsule collider that moves its transform on Move; nothing blocks it.</summary>
	public class CharacterController : Collider
	{
		[SerializeField] internal Vector3 m_Center = Vector3.zero;
		[SerializeField] internal float m_Radius = 0.5f, m_Height = 2f, m_SlopeLimit = 45f, m_StepOffset = 0.3f;
		Vector3 m_Velocity;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public float slopeLimit { get { return m_SlopeLimit; } set { m_SlopeLimit = value; } }
		public float stepOffset { get { return m_StepOffset; } set { m_StepOffset = value; } }
		public Vector3 velocity { get { return m_Velocity; } }
		/// <summary>
		/// Always true; Unity reports whether the last Move touched ground.
		/// </summary>
		public bool isGrounded { get { return true; } }
		public bool detectCollisions { get; set; }
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			m_Velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
			// Below is returned even when moving through the air; Unity returns the flags for the
			// sides the capsule actually touched.
			return CollisionFlags.Below;
		}
		public bool SimpleMove(Vector3 speed) { Move(speed * Time.deltaTime); return true; }
		internal override void Shape(out Vector3 a, out Vector3 b, out float r, out Bounds box)
		{
			Vector3 s = transform.lossyScale;
			r = m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
			float half = Mathf.Max(0f, m_Height * 0.5f * Mathf.Abs(s.y) - r);
			Vector3 c = transform.TransformPoint(m_Center);
			a = c - Vector3.up * half; b = c + Vector3.up * half; box = default(Bounds);
		}
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true, detectCollisions = true;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public Vector3 velocity, angularVelocity;
		public RigidbodyConstraints constraints;
		/// <summary>
		/// Forces are ignored, and velocity, gravity and drag never move the body; Unity integrates
		/// them each physics step.
		/// </summary>
		public void AddForce(Vector3 f) { }
		public void AddForce(Vector3 f, ForceMode mode) { }
		/// <summary>
		/// The transform moves at once; Unity moves a body placed with MovePosition during the next
		/// physics step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion q) { transform.rotation = q; }
		public void Sleep() { }
		public void WakeUp() { }
	}

	/// <summary>
	/// Plain contact: each physics step finds the overlapping pairs in which one collider is a trigger and one side
	/// has a Rigidbody or CharacterController, and sends OnTriggerEnter/OnTriggerStay/OnTriggerExit to both objects.
	/// A collider switched on while already overlapping enters on the next step.
	/// </summary>
	public static class Physics
	{
		static HashSet<long> s_Pairs = new HashSet<long>();
		static readonly Dictionary<long, KeyValuePair<Collider, Collider>> s_Colliders = new Dictionary<long, KeyValuePair<Collider, Collider>>();
		static readonly HashSet<long> s_IgnoredLayers = new HashSet<long>();
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal static void Reset() { s_Pairs.Clear(); s_Colliders.Clear(); s_IgnoredLayers.Clear(); }

		public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
		{
			long k = Math.Min(a, b) * 64L + Math.Max(a, b);
			if (ignore) s_IgnoredLayers.Add(k); else s_IgnoredLayers.Remove(k);
		}
		public static bool GetIgnoreLayerCollision(int a, int b) { return s_IgnoredLayers.Contains(Math.Min(a, b) * 64L + Math.Max(a, b)); }

		static bool HasBody(Collider c)
		{
			if (c is CharacterController) return true;
			for (Transform t = c.transform; t != null; t = t.parent) if (t.m_GameObject.GetComponent<Rigidbody>() != null) return true;
			return false;
		}

		internal static void Step()
		{
			var all = Engine.AllSceneObjects().SelectMany(g => g.m_Components.OfType<Collider>()).Where(c => c.Active).ToArray();
			var shapes = all.Select(c => new Shaped(c)).ToArray();
			var now = new HashSet<long>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider x = all[i], y = all[j];
					// Pairs in which neither collider is a trigger are skipped, so no
					// OnCollisionEnter, OnCollisionStay or OnCollisionExit is ever sent, where
					// Unity sends them for solid contacts.
					if (!x.m_IsTrigger && !y.m_IsTrigger) continue;
					if (!shapes[i].bounds.Intersects(shapes[j].bounds)) continue;
					if (x.m_GameObject == y.m_GameObject || GetIgnoreLayerCollision(x.m_GameObject.layer, y.m_GameObject.layer)) continue;
					if (!shapes[i].body && !shapes[j].body) continue;
					if (!Overlap(shapes[i], shapes[j])) continue;
					long key = Key(x, y);
					now.Add(key);
					s_Colliders[key] = new KeyValuePair<Collider, Collider>(x, y);
				}
			foreach (long key in s_Pairs)
				if (!now.Contains(key))
				{
					var p = s_Colliders[key];
					s_Colliders.Remove(key);
					Send(p.Key, p.Value, "OnTriggerExit");
				}
			foreach (long key in now)
			{
				var p = s_Colliders[key];
				Send(p.Key, p.Value, s_Pairs.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter");
			}
			s_Pairs = now;
		}

		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		static void Send(Collider a, Collider b, string message)
		{
			if (!Object.IsNull(a) && !Object.IsNull(b) && a.m_GameObject.m_Live) Engine.SendMessage(a.m_GameObject, message, b);
			if (!Object.IsNull(a) && !Object.IsNull(b) && b.m_GameObject.m_Live) Engine.SendMessage(b.m_GameObject, message, a);
		}

		/// <summary>A collider's world shape and bounds, worked out once a step.</summary>
		class Shaped
		{
			public Vector3 a, b;
			public float r;
			public Bounds box, bounds;
			public bool body;
			public Shaped(Collider c)
			{
				c.Shape(out a, out b, out r, out box);
				bounds = r < 0 ? box : new Bounds((a + b) * 0.5f, new Vector3(Mathf.Abs(a.x - b.x), Mathf.Abs(a.y - b.y), Mathf.Abs(a.z - b.z)) + Vector3.one * 2f * r);
				body = HasBody(c);
			}
		}

		static bool Overlap(Shaped x, Shaped y)
		{
			Vector3 a1 = x.a, b1 = x.b, a2 = y.a, b2 = y.b; float r1 = x.r, r2 = y.r; Bounds box1 = x.box, box2 = y.box;
			if (r1 < 0 && r2 < 0) return box1.Intersects(box2);
			if (r1 < 0) return SegmentBox(a2, b2, r2, box1);
			if (r2 < 0) return SegmentBox(a1, b1, r1, box2);
			return SegmentSegment(a1, b1, a2, b2) <= r1 + r2;
		}

		static bool SegmentBox(Vector3 a, Vector3 b, float r, Bounds box)
		{
			// the distance from a segment to a box, by refining the closest point a few times
			Vector3 p = (a + b) * 0.5f;
			for (int k = 0; k < 4; k++)
			{
				Vector3 q = box.ClosestPoint(p);
				p = ClosestOnSegment(a, b, q);
			}
			return (box.ClosestPoint(p) - p).sqrMagnitude <= r * r;
		}

		static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 d = b - a;
			float l = d.sqrMagnitude;
			return l < 1e-9f ? a : a + d * Mathf.Clamp01(Vector3.Dot(p - a, d) / l);
		}

		static float SegmentSegment(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = d1.sqrMagnitude, e = d2.sqrMagnitude, f = Vector3.Dot(d2, r), s, t;
			if (a < 1e-9f && e < 1e-9f) return (p1 - p2).magnitude;
			if (a < 1e-9f) { s = 0; t = Mathf.Clamp01(f / e); }
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e < 1e-9f) { t = 0; s = Mathf.Clamp01(-c / a); }
				else
				{
					float b = Vector3.Dot(d1, d2), den = a * e - b * b;
					s = den > 1e-9f ? Mathf.Clamp01((b * f - c * e) / den) : 0f;
					t = (b * s + f) / e;
					if (t < 0) { t = 0; s = Mathf.Clamp01(-c / a); }
					else if (t > 1) { t = 1; s = Mathf.Clamp01((b - c) / a); }
				}
			}
			return ((p1 + d1 * s) - (p2 + d2 * t)).magnitude;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1)
		{
			// Hits nothing, whatever colliders lie on the ray; Unity returns the nearest collider
			// the ray meets.
			hit = default(RaycastHit);
			return false;
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1) { return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			// Each collider's bounds are tested against a cube as wide as the sphere, so a
			// collider off a corner of that cube, outside the sphere, still counts; Unity tests
			// the sphere itself.
			var probe = new Bounds(position, Vector3.one * radius * 2f);
			return Engine.AllSceneObjects().SelectMany(g => g.m_Components.OfType<Collider>())
				.Where(c => c.Active && (layerMask & (1 << c.m_GameObject.layer)) != 0 && c.WorldBounds().Intersects(probe)).ToArray();
		}
	}

	/// <summary>Walks straight toward its destination at its speed, turning to face the way it goes.</summary>
	public class NavMeshAgent : Behaviour
	{
		[SerializeField] internal float m_Speed = 3.5f, m_StoppingDistance, m_AngularSpeed = 120f, m_Acceleration = 8f, m_Radius = 0.5f, m_Height = 2f;
		Vector3 m_Destination;
		bool m_HasPath, m_Stopped;
		public bool updateRotation = true, updatePosition = true, autoBraking = true;
		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public float stoppingDistance { get { return m_StoppingDistance; } set { m_StoppingDistance = value; } }
		public float angularSpeed { get { return m_AngularSpeed; } set { m_AngularSpeed = value; } }
		public float acceleration { get { return m_Acceleration; } set { m_Acceleration = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
		public bool hasPath { get { return m_HasPath; } }
		/// <summary>
		/// pathPending is always false and isOnNavMesh always true, because no path is ever
		/// computed and there is no NavMesh.
		/// </summary>
		public bool pathPending { get { return false; } }
		public bool isOnNavMesh { get { return true; } }
		public bool isStopped { get { return m_Stopped; } set { m_Stopped = value; } }
		public Vector3 velocity { get; set; }
		public Vector3 nextPosition { get { return transform.position; } }
		public float remainingDistance { get { return m_HasPath ? Vector3.Distance(Flat(transform.position), Flat(m_Destination)) : 0f; } }
		static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }
		public bool SetDestination(Vector3 target)
		{
			if (!enabled || !m_GameObject.activeInHierarchy) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
			m_Destination = target; m_HasPath = true; m_Stopped = false;
			return true;
		}
		public void Stop() { m_Stopped = true; velocity = Vector3.zero; }
		public void Stop(bool stopUpdates) { Stop(); }
		public void Resume() { m_Stopped = false; }
		public void ResetPath() { m_HasPath = false; velocity = Vector3.zero; }
		public bool Warp(Vector3 p) { transform.position = p; m_HasPath = false; return true; }
		public void Move(Vector3 offset) { transform.position += offset; }

		internal override void Tick()
		{
			if (!m_HasPath || m_Stopped) { velocity = Vector3.zero; return; }
			Vector3 pos = transform.position, to = m_Destination - pos;
			to.y = 0;
			float dist = to.magnitude;
			if (dist <= Mathf.Max(m_StoppingDistance, 0.01f)) { velocity = Vector3.zero; m_HasPath = false; return; }
			Vector3 dir = to / dist;
			velocity = dir * m_Speed;
			if (updatePosition) transform.position = pos + dir * Mathf.Min(dist, m_Speed * Time.deltaTime);
			if (updateRotation) transform.rotation = Quaternion.LookRotation(dir);
		}
	}

	public struct AnimatorStateInfo
	{
		internal int m_Hash;
		internal string m_Name;
		public float normalizedTime;
		public float length;
		public bool loop;
		public bool IsName(string name) { return m_Name == name || (m_Name != null && m_Name.EndsWith("." + name)); }
		public int nameHash { get { return m_Hash; } }
		public int shortNameHash { get { return m_Hash; } }
		/// <summary>
		/// Always false; Unity compares the tag set on the current state.
		/// </summary>
		public bool IsTag(string tag) { return false; }
	}

	public struct AnimationInfo
	{
		public AnimationClip clip;
		public float weight;
	}

	public class AnimationClip : Object { public float length = 1f; public WrapMode wrapMode; }

	public class RuntimeAnimatorController : Object { }

	/// <summary>
	/// Not Unity API: a clip of the controller or Animation that the prefab's view file lists (the state or clip name,
	/// `when` "Param=value" to enter it when that parameter is set to the value, `length`, the state that follows
	/// (`next`), and its events as "time:Function[:intArg]"), since no clips play here: the Animator or Animation
	/// sends each event to its object with SendMessage once that time has passed in the clip, as the engine would.
	/// </summary>
	[Serializable]
	public class ClipEvents
	{
		public string state, when, next;
		public float length = 1f;
		public string[] events = new string[0];

		internal bool Enters(string param, object value)
		{
			int eq = when == null ? -1 : when.IndexOf('=');
			return eq > 0 && when.Substring(0, eq) == param && Convert.ToString(value is bool ? ((bool)value ? 1 : 0) : value, System.Globalization.CultureInfo.InvariantCulture) == when.Substring(eq + 1);
		}

		/// <summary>Sends the events due between the clip times `from` (excluded, below 0 for none yet) and `to`.</summary>
		internal void Fire(GameObject go, float from, float to)
		{
			foreach (string e in events)
			{
				string[] p = e.Split(':');
				float t = float.Parse(p[0], System.Globalization.CultureInfo.InvariantCulture);
				if (t > from && t <= to && go.activeInHierarchy) Engine.SendMessage(go, p[1], p.Length > 2 ? (object)int.Parse(p[2]) : null);
			}
		}
	}

	/// <summary>Keeps its parameters and the state last played or crossfaded; plays no clips, but sends the events of the
	/// clips its view file lists (ClipEvents) and enters a listed state when its parameter is set.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
		[SerializeField] internal string m_State = "";
		[SerializeField] internal ClipEvents[] m_Clips = new ClipEvents[0];
		float m_StateTime, m_Fired = -1f;
		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;
		public bool applyRootMotion;
		public void SetFloat(string n, float v) { Set(n, v); }
		public void SetFloat(string n, float v, float dampTime, float deltaTime) { Set(n, v); }
		public float GetFloat(string n) { object v; return m_Params.TryGetValue(n, out v) && v is float ? (float)v : 0f; }
		public void SetInteger(string n, int v) { Set(n, v); }
		public int GetInteger(string n) { object v; return m_Params.TryGetValue(n, out v) && v is int ? (int)v : 0; }
		public void SetBool(string n, bool v) { Set(n, v); }
		public bool GetBool(string n) { object v; return m_Params.TryGetValue(n, out v) && v is bool && (bool)v; }
		public void SetTrigger(string n) { Set(n, true); }
		public void ResetTrigger(string n) { m_Params[n] = false; }
		void Set(string n, object v)
		{
			object old;
			bool changed = !m_Params.TryGetValue(n, out old) || !Equals(old, v);
			m_Params[n] = v;
			foreach (ClipEvents c in m_Clips) if (changed && c.Enters(n, v) && c.state != m_State) { Play(c.state); break; }
		}
		public void Play(string state) { Play(state, -1, 0f); }
		public void Play(string state, int layer) { Play(state, layer, 0f); }
		public void Play(string state, int layer, float normalizedTime) { m_State = state; m_StateTime = Time.time; m_Fired = -1f; }
		internal override void Tick()
		{
			ClipEvents c = Array.Find(m_Clips, x => x.state == m_State);
			if (c == null) return;
			float t = (Time.time - m_StateTime) * speed;
			c.Fire(m_GameObject, m_Fired, t);
			m_Fired = t;
			if (t >= c.length && !string.IsNullOrEmpty(c.next) && c.state == m_State) Play(c.next);
		}
		public void CrossFade(string state, float duration) { Play(state); }
		public void CrossFade(string state, float duration, int layer) { Play(state); }
		public void Rebind() { m_Params.Clear(); m_State = ""; }
		/// <summary>
		/// Does nothing; in Unity Update(dt) steps the animator forward by dt.
		/// </summary>
		public void Update(float dt) { }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			// normalizedTime here is seconds since the state began, times speed, and length is
			// always 1, loop always false; in Unity normalizedTime is a fraction of the clip's
			// real length, so 1 means one full play.
			return new AnimatorStateInfo { m_Name = m_State, m_Hash = StringToHash(m_State), normalizedTime = (Time.time - m_StateTime) * speed, length = 1f };
		}
		public AnimationInfo[] GetCurrentAnimationClipState(int layer)
		{
			return string.IsNullOrEmpty(m_State) ? new AnimationInfo[0] : new[] { new AnimationInfo { clip = new AnimationClip { name = m_State }, weight = 1f } };
		}
		/// <summary>
		/// Always false, since CrossFade switches the state at once.
		/// </summary>
		public bool IsInTransition(int layer) { return false; }
		/// <summary>
		/// string.GetHashCode gives values that need not match Unity's StringToHash and can differ
		/// between .NET runtimes, so a hash written down from Unity will not match a state here.
		/// </summary>
		public static int StringToHash(string name) { return (name ?? "").GetHashCode(); }
		/// <summary>Host and test view: the state last played.</summary>
		public string currentState { get { return m_State; } }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationState
	{
		public string name;
		public float speed = 1f, time, normalizedTime, weight = 1f, length = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationClip clip;
	}

	/// <summary>The legacy Animation: remembers which clip plays; playing takes no time, but a clip its view file lists
	/// (ClipEvents) sends its events and stops at its length.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		[SerializeField] internal string m_Clip = "";
		[SerializeField] internal ClipEvents[] m_Clips = new ClipEvents[0];
		string m_Playing;
		float m_Start, m_Fired = -1f;
		internal override void Tick()
		{
			ClipEvents c = Array.Find(m_Clips, x => x.state == m_Playing);
			if (c == null) return;
			float t = Time.time - m_Start;
			c.Fire(m_GameObject, m_Fired, t);
			m_Fired = t;
			if (t >= c.length && c.state == m_Playing) m_Playing = null;
		}
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		public AnimationClip clip { get { return new AnimationClip { name = m_Clip }; } set { m_Clip = value == null ? "" : value.name; } }
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!m_States.TryGetValue(name, out s)) m_States[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
				return s;
			}
		}
		public bool isPlaying { get { return m_Playing != null; } }
		public bool IsPlaying(string name) { return m_Playing == name; }
		public bool Play() { return Play(m_Clip); }
		public bool Play(string name) { m_Playing = name; m_Start = Time.time; m_Fired = -1f; this[name].enabled = true; return true; }
		public bool Play(string name, PlayMode mode) { return Play(name); }
		public bool Play(PlayMode mode) { return Play(); }
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fade) { Play(name); }
		public void Stop() { m_Playing = null; }
		public void Stop(string name) { if (m_Playing == name) m_Playing = null; }
		public void Rewind() { }
		public void Rewind(string name) { }
		/// <summary>
		/// Rewind and Sample do nothing, since no clip moves any object here.
		/// </summary>
		public void Sample() { }
		public IEnumerator GetEnumerator() { return m_States.Values.GetEnumerator(); }
		/// <summary>
		/// Only counts states that were played or read through the indexer; Unity counts the clips
		/// added to the component.
		/// </summary>
		public int GetClipCount() { return m_States.Count; }
	}

	/// <summary>Plays nothing: keeps the clip and whether it "plays" for the length of the clip.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time, minDistance = 1f, maxDistance = 500f;
		public bool loop, mute, playOnAwake = true;
		bool m_Playing;
		public bool isPlaying { get { return m_Playing; } }
		/// <summary>
		/// isPlaying stays true until Stop or Pause, even with loop off; Unity clears it once a
		/// clip that does not loop ends.
		/// </summary>
		public void Play() { m_Playing = clip != null; }
		public void Play(ulong delay) { Play(); }
		/// <summary>
		/// One-shot and at-point plays do nothing and leave isPlaying as it was.
		/// </summary>
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { }
	}
	public class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }

	public class Renderer : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		public Material material;
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials = new Material[0];
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		/// <summary>
		/// True whenever the renderer is on and its object is active; Unity means seen by some
		/// camera.
		/// </summary>
		public bool isVisible { get { return m_Enabled && m_GameObject.activeInHierarchy; } }
		public int sortingOrder;
		public string sortingLayerName;
		public bool castShadows, receiveShadows;
		/// <summary>
		/// Always a unit cube at the transform's position; Unity gives the bounds of the drawn
		/// mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
	public class LineRenderer : Renderer
	{
		public void SetPosition(int i, Vector3 p) { }
		public void SetVertexCount(int n) { }
		public void SetWidth(float a, float b) { }
		public void SetColors(Color a, Color b) { }
	}
	public class TrailRenderer : Renderer { public float time; }
	public class ParticleSystemRenderer : Renderer { }
	public class MeshFilter : Component { public Mesh mesh, sharedMesh; }
	public class Light : Behaviour { public Color color; public float intensity = 1f, range = 10f; }

	/// <summary>Emits nothing: keeps whether it plays, and its settings.</summary>
	public class ParticleSystem : Component
	{
		bool m_Playing;
		public float startSize = 1f, startSpeed = 5f, startLifetime = 5f, playbackSpeed = 1f, duration = 5f, time, emissionRate = 10f, startRotation, startDelay;
		public Color startColor = Color.white;
		public bool loop = true, playOnAwake = true, enableEmission = true;
		public int maxParticles = 1000, particleCount;
		public bool isPlaying { get { return m_Playing; } }
		public bool isStopped { get { return !m_Playing; } }
		public bool isPaused { get { return false; } }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { m_Playing = true; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.m_Playing = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { m_Playing = false; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		public void Emit(int count) { }
		/// <summary>
		/// Matches isPlaying; Unity stays alive while particles still exist after Stop.
		/// </summary>
		public bool IsAlive() { return m_Playing; }
		public bool IsAlive(bool withChildren) { return m_Playing; }
		internal override void EngineEnable() { if (playOnAwake) m_Playing = true; }
	}

	/// <summary>The device of the Android bridge: answers this machine's OS for GetAndroid and a fixed signal strength;
	/// WeChat sign-in, share and pay are sign-in and billing services: they do nothing, so nothing is ever paid or signed in.</summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_Class;
		public AndroidJavaObject(string className, params object[] args) { m_Class = className; }
		/// <summary>Host and test view: every call the game made on the device, as "method(args)".</summary>
		public static readonly List<string> Calls = new List<string>();
		public void Call(string method, params object[] args)
		{
			lock (Calls) Calls.Add(method + "(" + string.Join(",", args.Select(a => a == null ? "null" : a.ToString()).ToArray()) + ")");
		}
		public T Call<T>(string method, params object[] args)
		{
			Call(method, args);
			object r;
			switch (method)
			{
				case "GetAndroid": r = Environment.OSVersion.Version.ToString(); break;
				case "GetSignal": r = 4; break;
				default: r = null; break;
			}
			if (r == null) return default(T);
			return (T)Convert.ChangeType(r, typeof(T));
		}
		/// <summary>
		/// Every field reads as its default, and GetStatic gives an object only for
		/// currentActivity.
		/// </summary>
		public T Get<T>(string field) { return default(T); }
		public T GetStatic<T>(string field)
		{
			if (field == "currentActivity" && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			return default(T);
		}
		public void CallStatic(string method, params object[] args) { Call(method, args); }
		public T CallStatic<T>(string method, params object[] args) { return Call<T>(method, args); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

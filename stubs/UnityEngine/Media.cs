// Stand-in for Unity's animation, audio, particles, sprites, cameras and 2D physics (engine not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
	}

	// Parameters, a state key and a state clock; clip events (StandIn.AddClipEvent) fire by SendMessage as the clock passes them.
	public class Animator : Behaviour
	{
		internal sealed class ClipEvent { public string state, method, arg; public float time; }
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();
		readonly Dictionary<int, object> prm = new Dictionary<int, object>();
		[SerializeField] internal float stateLength = 1f;
		[SerializeField] internal List<ClipEvent> events = new List<ClipEvent>();
		internal string state = "";
		internal float clock;
		int gen;

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) { h ^= c; h *= 16777619; }
			lock (names) names[(int)h] = name;
			return (int)h;
		}
		internal static string NameOf(int hash)
		{
			lock (names) return names.TryGetValue(hash, out var s) ? s : "#" + hash;
		}
		void Enter(string s) { state = s; clock = 0; gen++; }
		internal override void EngineEnable() { prm.Clear(); Enter(""); }
		internal override void EngineDisable() => prm.Clear();

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (!on) return;
			Enter(NameOf(stateNameHash));
			if (normalizedTime > 0) clock = normalizedTime * stateLength;
		}
		public void SetTrigger(string name) => SetTrigger(StringToHash(name));
		/// <summary>
		/// This stub switches the state at once to the trigger's name. In Unity a trigger only sets
		/// a parameter that the controller's transitions consume.
		/// </summary>
		public void SetTrigger(int id) { if (on) Enter(NameOf(id)); }
		public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
		public void SetBool(int id, bool value)
		{
			if (!on) return;
			bool old = GetBool(id);
			prm[id] = value;
			// A changed bool enters a state named like "name=true" here. In Unity SetBool only
			// sets the parameter.
			if (old != value) Enter(NameOf(id) + (value ? "=true" : "=false"));
		}
		public bool GetBool(string name) => GetBool(StringToHash(name));
		public bool GetBool(int id) => prm.TryGetValue(id, out var v) && v is bool b && b;
		public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
		public void SetInteger(int id, int value) { if (on) prm[id] = value; }
		public int GetInteger(string name) => prm.TryGetValue(StringToHash(name), out var v) && v is int i ? i : 0;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
			=> new AnimatorStateInfo { state = state, normalizedTime = clock / stateLength, length = stateLength };

		internal void Advance(float dt)
		{
			float prev = clock;
			clock += dt;
			int g = gen;
			foreach (var e in events.ToArray())
			{
				if (gen != g || !on || destroyed) break;
				if ((e.state == null || e.state == state) && e.time >= prev && e.time < clock) go.SendMessage(e.method, e.arg);
			}
		}
	}

	public class Animation : Behaviour
	{
		bool playing;
		[NonSerialized] public int playCount;
		public bool isPlaying => playing && on;
		public bool Play() => Play(null);
		public bool Play(string animation)
		{
			playCount++;
			// Always returns true and ignores the name, whereas Unity's Animation.Play returns
			// false when it has no such clip.
			return playing = true;
		}
		public void Stop() => playing = false;
		internal override void EngineDisable() => playing = false;
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		bool playing;
		[NonSerialized] public int playCount;
		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume = 1f;
		public bool mute;
		public bool isPlaying => playing && on;
		/// <summary>
		/// Plays with or without a clip and keeps playing until Stop or disable. In Unity isPlaying
		/// turns false when the clip ends.
		/// </summary>
		public void Play() { playing = true; playCount++; }
		public void Stop() => playing = false;
		internal override void EngineDisable() => playing = false;
	}

	public sealed class ParticleSystem : Component
	{
		bool playing;
		[NonSerialized] public int emitted, playCount;
		public bool isPlaying => playing && go.activeInHierarchy;
		IEnumerable<ParticleSystem> Set(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		public void Play() => Play(true);
		public void Play(bool withChildren) { foreach (var p in Set(withChildren)) { p.playing = true; p.playCount++; } }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { foreach (var p in Set(withChildren)) p.playing = false; }
		public void Emit(int count) => emitted += count;
	}

	public class Texture : Object
	{
		public int width, height;
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public sealed class Sprite : Object
	{
		internal Sprite() { }
		public Texture2D texture { get; internal set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}
	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
	}

	// Orthographic camera; its viewport rect is relative to Screen.
	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float aspect => rect.width * Screen.width / (rect.height * Screen.height);
		public static Camera main => All().FirstOrDefault(c => c.go.tag == "MainCamera");
		public static Camera[] allCameras => All().ToArray();
		static IEnumerable<Camera> All() => Engine.objects.ToArray().SelectMany(g => g.comps).OfType<Camera>().Where(c => c.on);
		internal override void OnAttach()
		{
			// Unity leaves the transform where it is when a Camera is added. This stub moves a
			// camera at the origin to z = -10.
			if (transform.localPosition == Vector3.zero) transform.localPosition = new Vector3(0, 0, -10);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			var c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			var c = transform.position;
			return new Vector3((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (w.y - c.y) / (2 * orthographicSize) + 0.5f, w.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
			=> ViewportToWorldPoint(new Vector3((p.x / Screen.width - rect.x) / rect.width, (p.y / Screen.height - rect.y) / rect.height, p.z));
		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		internal Vector2 Center => (Vector2)transform.position + Vector2.Scale(offset, transform.lossyScale);
		internal virtual bool Contains(Vector2 p) => false;
	}
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override bool Contains(Vector2 p)
		{
			var s = transform.lossyScale;
			var c = Center;
			return Math.Abs(p.x - c.x) <= size.x * Math.Abs(s.x) / 2 && Math.Abs(p.y - c.y) <= size.y * Math.Abs(s.y) / 2;
		}
	}
	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override bool Contains(Vector2 p)
		{
			var s = transform.lossyScale;
			return (p - Center).magnitude <= radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		/// <summary>
		/// Only picks the collider that contains origin with the lowest z, ignoring direction and
		/// distance. Unity casts along the direction.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Collider2D best = null;
			float bz = 0;
			foreach (var g in Engine.objects)
				if (g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
					foreach (var c in g.comps)
						if (c is Collider2D k && k.on && k.Contains(origin))
						{
							float z = g.tr.position.z;
							if (best == null || z <= bz) { best = k; bz = z; }
						}
			return new RaycastHit2D { collider = best };
		}
	}
}

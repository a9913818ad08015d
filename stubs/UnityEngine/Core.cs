// Stand-in for Unity's core object model: objects, game objects, components, transforms, behaviours and messages (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
		public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal string m_Name;
		internal bool destroyed;
		static int lastId;
		int id = ++lastId;

		public string name
		{
			get { return this is Component c ? c.go?.m_Name : m_Name; }
			set { if (this is Component c) c.go.m_Name = value; else m_Name = value; }
		}
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !Dead(o);
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
		public override int GetHashCode() => id;

		public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
		/// <summary>
		/// allowDestroyingAssets is ignored, so an asset object is destroyed like any other. Unity
		/// refuses to destroy assets unless that argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.go;
			if (g != null) g.keep = true;
		}
		public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, false, null, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object
			=> Engine.Clone(original, parent, worldPositionStays, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
			=> Engine.Clone(original, null, false, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
			=> Engine.Clone(original, parent, false, position, rotation);
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
			=> Engine.objects.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.comps.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
		internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.id = ++lastId; return o; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool self = true, isAsset, deferred, keep;
		public int layer;
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when a tag is set that
		/// is not defined in the tag manager.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			m_Name = name;
			tr = new Transform { go = this };
			comps.Add(tr);
			Engine.Register(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => self;
		public bool activeInHierarchy => self && !destroyed && (tr.parentT == null || tr.parentT.go.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			if (was != activeInHierarchy && Engine.Live(this))
			{
				if (value) Engine.Activate(this); else Engine.Deactivate(this);
			}
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType) => Engine.Add(this, componentType);

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => comps.Where(c => c is T).Cast<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			var r = new List<Component>();
			Collect(type, includeInactive, r, true);
			return r.FirstOrDefault();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var r = new List<Component>();
			Collect(typeof(T), includeInactive, r, false);
			return r.Cast<T>().ToArray();
		}
		internal void Collect(Type t, bool inactive, List<Component> r, bool first)
		{
			if (!inactive && !activeInHierarchy) return;
			foreach (var c in comps)
				if (t.IsInstanceOfType(c)) { r.Add(c); if (first) return; }
			foreach (var k in tr.kids)
			{
				k.go.Collect(t, inactive, r, first);
				if (first && r.Count > 0) return;
			}
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
			=> Engine.Send(this, methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, options);

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var g in Engine.objects)
					if (g.tr.parentT == null && g.m_Name == parts[0] && g.activeInHierarchy)
					{
						var t = parts.Length > 1 ? g.tr.Find(parts[1]) : g.tr;
						if (t != null && t.go.activeInHierarchy) return t.go;
					}
				return null;
			}
			return Engine.objects.FirstOrDefault(g => g.m_Name == name && g.activeInHierarchy);
		}
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		internal void SwapRect()
		{
			var o = tr;
			var r = new RectTransform { go = this, parentT = o.parentT };
			r.CopyFrom(o);
			r.kids.AddRange(o.kids);
			foreach (var k in r.kids) k.parentT = r;
			if (o.parentT != null) o.parentT.kids[Engine.IndexOf(o.parentT.kids, o)] = r;
			comps[Engine.IndexOf(comps, o)] = r;
			tr = r;
			o.destroyed = true;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.tr;
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => go.GetComponentInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
			=> go.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		internal virtual void OnAttach() { }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> kids = new List<Transform>();
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;

		internal virtual void CopyFrom(Transform s) { lp = s.lp; ls = s.ls; lr = s.lr; }

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentT)) return;
			for (var x = p; x != null; x = x.parentT)
				if (ReferenceEquals(x, this)) { Debug.LogError("SetParent would make a loop: " + name); return; }
			Vector3 wp = position, sc = lossyScale;
			Quaternion wr = rotation;
			bool was = go.activeInHierarchy;
			if (parentT != null) parentT.kids.RemoveAt(Engine.IndexOf(parentT.kids, this));
			parentT = p;
			p?.kids.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				ls = p == null ? sc : Vector3.Div(sc, p.lossyScale);
			}
			bool now = go.activeInHierarchy;
			if (was != now && Engine.Live(go))
			{
				if (now) Engine.Activate(go); else Engine.Deactivate(go);
			}
		}

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 position
		{
			// World position is the parent's position plus the parent's lossy scale times the
			// local position, leaving out the parent's rotation, unlike Unity, which also rotates
			// the local position. For example, a parent at (10,0,0) with scale 2 and local
			// position (1,0,0) gives (12,0,0), whatever the parent's rotation.
			get { return parentT == null ? lp : parentT.position + Vector3.Scale(parentT.lossyScale, lp); }
			set { lp = parentT == null ? value : Vector3.Div(value - parentT.position, parentT.lossyScale); }
		}
		/// <summary>
		/// Local scales are multiplied straight down the parent chain, without the skew Unity takes
		/// into account when parents are rotated.
		/// </summary>
		public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
		public Quaternion rotation
		{
			get { return parentT == null ? lr : parentT.rotation * lr; }
			set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var s in n.Split('/'))
			{
				t = t.kids.FirstOrDefault(k => k.go.m_Name == s);
				if (t == null) return null;
			}
			return t;
		}
		public void SetAsFirstSibling()
		{
			// A root object is left where it is here, unlike Unity, which also reorders root
			// objects within the scene.
			if (parentT == null) return;
			parentT.kids.RemoveAt(Engine.IndexOf(parentT.kids, this));
			parentT.kids.Insert(0, this);
		}
		public IEnumerator GetEnumerator() => kids.ToList().GetEnumerator();
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition, sizeDelta = new Vector2(100, 100), pivot = new Vector2(0.5f, 0.5f);

		internal override void CopyFrom(Transform s)
		{
			base.CopyFrom(s);
			if (s is RectTransform r) { anchorMin = r.anchorMin; anchorMax = r.anchorMax; anchoredPosition = r.anchoredPosition; sizeDelta = r.sizeDelta; pivot = r.pivot; }
		}
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
			set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
		}
		public Rect rect
		{
			get
			{
				Vector2 ps = parentT is RectTransform p ? p.rect.size : new Vector2(Screen.width, Screen.height);
				var size = Vector2.Scale(ps, anchorMax - anchorMin) + sizeDelta;
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		internal bool awoken, on;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (go == null || !Engine.Live(go) || !go.activeInHierarchy) return;
				if (value && !on) Engine.EnableOne(this);
				else if (!value && on) Engine.DisableOne(this, false);
			}
		}
		public bool isActiveAndEnabled => on;
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var r = Engine.CallNamed(this, methodName, value, value != null) as IEnumerator;
			if (r == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCo(this, r, methodName);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(IEnumerator routine) => Engine.StopCos(this, c => ReferenceEquals(c.root, routine));
		public void StopCoroutine(string methodName) => Engine.StopCos(this, c => c.method == methodName);
		public void StopAllCoroutines() => Engine.StopCos(this, c => true);

		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Inv { b = this, method = methodName, at = Engine.time + time });
		public void CancelInvoke() => Engine.invokes.ForEach(i => { if (ReferenceEquals(i.b, this)) i.dead = true; });
		public void CancelInvoke(string methodName) => Engine.invokes.ForEach(i => { if (ReferenceEquals(i.b, this) && i.method == methodName) i.dead = true; });
		public bool IsInvoking() => Engine.invokes.Any(i => !i.dead && ReferenceEquals(i.b, this));
		public bool IsInvoking(string methodName) => Engine.invokes.Any(i => !i.dead && ReferenceEquals(i.b, this) && i.method == methodName);
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float t;
		public WaitForSeconds(float seconds) { t = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame, serial;
		internal double until;
		internal bool done;
		internal Coroutine waiter;
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal virtual bool Done() => done;
		public bool isDone => Done();
		/// <summary>
		/// Progress jumps from 0 to 1, unlike Unity, which reports values in between while loading.
		/// </summary>
		public float progress => isDone ? 1f : 0f;
	}
}

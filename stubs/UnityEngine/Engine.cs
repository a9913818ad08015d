// Stand-in for Unity's player loop: lifecycle messages, coroutines, invokes, destruction, cloning and scene switching (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Engine
	{
		internal sealed class Inv { public MonoBehaviour b; public string method; public double at; public bool dead; }
		internal sealed class Build { public bool asset; public readonly List<GameObject> list = new List<GameObject>(); }

		internal static readonly List<GameObject> objects = new List<GameObject>(), assets = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Inv> invokes = new List<Inv>();
		static readonly List<(Object o, double at)> doomed = new List<(Object, double)>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<Object[]>> bundleBuilders = new Dictionary<string, Func<Object[]>>();
		internal static readonly Dictionary<string, Object[]> bundleAssets = new Dictionary<string, Object[]>();
		internal static readonly List<AssetBundle> bundles = new List<AssetBundle>();
		internal static readonly List<(string o, string m, string a)> messages = new List<(string, string, string)>();
		internal static Build build;
		internal static double time;
		internal static int frame;
		internal static string activeScene = "", pendingScene;
		internal static AsyncOperation pendingOp;
		static readonly Assembly engineAsm = typeof(Engine).Assembly;
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static int IndexOf<T>(List<T> l, T x) where T : class
		{
			for (int i = 0; i < l.Count; i++) if (ReferenceEquals(l[i], x)) return i;
			return -1;
		}
		static void RemoveRef<T>(List<T> l, T x) where T : class
		{
			int i = IndexOf(l, x);
			if (i >= 0) l.RemoveAt(i);
		}
		internal static bool Live(GameObject g) => !g.isAsset && !g.deferred && !g.destroyed;

		internal static void Register(GameObject g)
		{
			var b = build;
			if (b != null)
			{
				b.list.Add(g);
				if (b.asset) g.isAsset = true; else g.deferred = true;
			}
			(g.isAsset ? assets : objects).Add(g);
		}

		// ---- messages by reflection (any access level, base classes included, engine classes excluded)
		static readonly Dictionary<(Type, string), (MethodInfo m, ParameterInfo[] p)[]> mcache = new Dictionary<(Type, string), (MethodInfo, ParameterInfo[])[]>();
		static (MethodInfo m, ParameterInfo[] p)[] Methods(Type t, string name)
		{
			if (mcache.TryGetValue((t, name), out var r)) return r;
			var l = new List<(MethodInfo, ParameterInfo[])>();
			for (var x = t; x != null && x.Assembly != engineAsm; x = x.BaseType)
				foreach (var m in x.GetMethods(All))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) l.Add((m, m.GetParameters()));
			return mcache[(t, name)] = l.ToArray();
		}
		static object Run(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			catch (Exception e) { Report(e); }
			return null;
		}
		internal static void Report(Exception e)
		{
			StandIn.Errors.Add(e);
			Debug.LogException(e);
		}
		internal static void Message(Behaviour b, string name)
		{
			foreach (var (m, p) in Methods(b.GetType(), name))
				if (p.Length == 0) { After(b, Run(m, b, null)); return; }
		}
		static void After(Component c, object r)
		{
			if (r is IEnumerator e && c is MonoBehaviour mb && !mb.destroyed) mb.StartCoroutine(e);
		}
		internal static object CallNamed(Component c, string name, object arg, bool hasArg)
		{
			var ms = Methods(c.GetType(), name);
			if (ms.Length == 0) return null;
			var (m, p) = ms.FirstOrDefault(x => x.p.Length == (hasArg ? 1 : 0));
			if (m == null) (m, p) = ms[0];
			return Run(m, c, p.Length == 0 ? null : new[] { Conv(arg, p[0].ParameterType) });
		}
		static object Conv(object a, Type t)
		{
			if (a != null && t.IsInstanceOfType(a)) return a;
			try
			{
				if (a != null) return t.IsEnum ? Enum.Parse(t, a.ToString()) : Convert.ChangeType(a, t, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception) { }
			return t.IsValueType ? Activator.CreateInstance(t) : null;
		}
		internal static void Send(GameObject g, string name, object arg, SendMessageOptions o)
		{
			bool any = false;
			if (g.activeInHierarchy)
				foreach (var c in g.comps.ToArray())
					if (c is MonoBehaviour && !c.destroyed && Methods(c.GetType(), name).Length > 0)
					{
						any = true;
						After(c, CallNamed(c, name, arg, arg != null));
					}
			if (!any && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver! (object " + g.m_Name + ")");
		}

		// ---- activation
		internal static void Activate(GameObject g)
		{
			if (!Live(g) || !g.activeInHierarchy) return;
			Wake(g);
			foreach (var k in g.tr.kids.ToArray())
				if (k.go.self && g.activeInHierarchy) Activate(k.go);
		}
		static void Wake(GameObject g)
		{
			foreach (var c in g.comps.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) return;
				if (c is Behaviour b) WakeOne(b);
			}
		}
		static void WakeOne(Behaviour b)
		{
			if (b.destroyed) return;
			if (!b.awoken) { b.awoken = true; Message(b, "Awake"); }
			if (!b.destroyed && b.m_Enabled && !b.on && b.go.activeInHierarchy) EnableOne(b);
		}
		internal static void EnableOne(Behaviour b)
		{
			b.on = true;
			b.EngineEnable();
			Message(b, "OnEnable");
		}
		internal static void DisableOne(Behaviour b, bool stopCoroutines)
		{
			b.on = false;
			if (stopCoroutines && b is MonoBehaviour m) StopCos(m, c => true);
			b.EngineDisable();
			Message(b, "OnDisable");
		}
		internal static void Deactivate(GameObject g)
		{
			foreach (var c in g.comps.ToArray())
				if (c is Behaviour b && b.on) DisableOne(b, true);
			foreach (var k in g.tr.kids.ToArray())
				if (k.go.self) Deactivate(k.go);
		}

		internal static Component Add(GameObject g, Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (rt != null && g.GetComponent(rt) == null) Add(g, rt);
			if (typeof(Transform).IsAssignableFrom(t))
			{
				if (t == typeof(RectTransform) && !(g.tr is RectTransform)) g.SwapRect();
				return g.tr;
			}
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = g;
			g.comps.Add(c);
			c.OnAttach();
			if (c is Behaviour b && Live(g) && g.activeInHierarchy) WakeOne(b);
			return c;
		}

		// ---- destruction
		internal static void Destroy(Object o, float t)
		{
			if (o) doomed.Add((o, time + t));
		}
		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				if (Live(g) && g.activeInHierarchy) Deactivate(g);
				if (g.tr.parentT != null) RemoveRef(g.tr.parentT.kids, g.tr);
				Kill(g, true);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (o is Component c)
			{
				if (c is Behaviour b)
				{
					if (b.on) DisableOne(b, true);
					if (b.awoken) Message(b, "OnDestroy");
				}
				Drop(c);
				RemoveRef(c.go.comps, c);
			}
			else
			{
				o.destroyed = true;
				if (o is AssetBundle ab) RemoveRef(bundles, ab);
			}
		}
		static void Kill(GameObject g, bool callbacks)
		{
			foreach (var c in g.comps.ToArray())
			{
				if (callbacks && c is Behaviour b && b.awoken && !b.destroyed) Message(b, "OnDestroy");
				Drop(c);
			}
			g.destroyed = true;
			RemoveRef(g.isAsset ? assets : objects, g);
			foreach (var k in g.tr.kids.ToArray()) Kill(k.go, callbacks);
		}
		static void Drop(Component c)
		{
			c.destroyed = true;
			if (c is Behaviour b) b.on = false;
			if (c is MonoBehaviour m)
			{
				StopCos(m, x => true);
				foreach (var i in invokes) if (ReferenceEquals(i.b, m)) i.dead = true;
			}
		}

		// ---- coroutines
		internal static Coroutine StartCo(MonoBehaviour b, IEnumerator e, string method)
		{
			if (e == null) throw new NullReferenceException("routine is null");
			if (b.destroyed || !b.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = b, method = method, root = e };
			co.stack.Push(e);
			coroutines.Add(co);
			Step(co);
			return co;
		}
		internal static void StopCos(MonoBehaviour b, Func<Coroutine, bool> f)
		{
			foreach (var c in coroutines) if (ReferenceEquals(c.owner, b) && f(c)) c.done = true;
		}
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				var top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Report(e); Finish(co); return; }
				if (co.done) return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				var y = top.Current;
				co.serial++;
				co.waitFrame = frame;
				if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
				co.wait = y;
				if (y is WaitForSeconds w) co.until = time + w.t;
				else if (y is Coroutine c && !c.done) c.waiter = co;
				return;
			}
		}
		static void Finish(Coroutine co)
		{
			co.done = true;
			var w = co.waiter;
			if (w != null && !w.done && ReferenceEquals(w.wait, co)) { w.wait = null; Step(w); }
		}
		static bool Ready(Coroutine co)
		{
			switch (co.wait)
			{
				case null: return true;
				case WaitForSeconds _: return time + 1e-5 >= co.until;
				case WaitForEndOfFrame _: return false;
				case Coroutine c: return c.done;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var (co, s) in coroutines.Select(c => (c, c.serial)).ToArray())
			{
				if (co.done || co.serial != s) continue;
				if (endOfFrame ? co.wait is WaitForEndOfFrame : co.waitFrame < frame && Ready(co)) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (i.dead) continue;
				if (i.b.destroyed) { i.dead = true; continue; }
				if (time + 1e-5 < i.at) continue;
				i.dead = true;
				// A method with one parameter is still called here, with that parameter's default
				// value (0 or null) given by Conv. Unity's Invoke calls only methods without
				// parameters and logs this error for any other.
				if (Methods(i.b.GetType(), i.method).Length == 0) Debug.LogError("Trying to Invoke method: " + i.b.GetType().Name + "." + i.method + " couldn't be called.");
				else CallNamed(i.b, i.method, null, false);
			}
			invokes.RemoveAll(i => i.dead);
		}

		static IEnumerable<MonoBehaviour> Behaviours() => objects.ToArray().SelectMany(g => g.comps.ToArray()).OfType<MonoBehaviour>();
		static void StartPhase()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				bool any = false;
				foreach (var m in Behaviours())
					if (m.on && !m.started && !m.destroyed) { m.started = true; any = true; Message(m, "Start"); }
				if (!any) break;
			}
		}
		static void UpdatePhase(string name)
		{
			foreach (var m in Behaviours()) if (m.on && m.started && !m.destroyed) Message(m, name);
		}

		internal static void Frame()
		{
			frame++;
			// Time advances by the same StandIn.FrameTime every frame, unlike Unity, where the
			// step follows the real time that has passed.
			time += StandIn.FrameTime;
			Input.BeginFrame();
			Networking.Web.Settle();
			var msgs = messages.ToArray();
			messages.Clear();
			foreach (var (o, m, a) in msgs)
			{
				var g = GameObject.Find(o);
				if (g == null) Debug.LogWarning("UnitySendMessage: no active object named " + o);
				else g.SendMessage(m, a);
			}
			StartPhase();
			UpdatePhase("Update");
			RunCoroutines(false);
			UpdatePhase("LateUpdate");
			RunInvokes();
			// Animators advance here, after LateUpdate and invokes, unlike Unity, which evaluates
			// animation between Update and LateUpdate.
			foreach (var g in objects.ToArray())
				foreach (var c in g.comps.ToArray())
					if (c is Animator a && a.on) a.Advance(StandIn.FrameTime);
			RunCoroutines(true);
			// Objects whose destroy time has come are removed only after end-of-frame coroutines
			// have run. In Unity, destruction comes before rendering and so before
			// WaitForEndOfFrame resumes, so such a coroutine sees these objects still alive here.
			var due = doomed.Where(d => time + 1e-5 >= d.at).ToList();
			doomed.RemoveAll(d => time + 1e-5 >= d.at);
			foreach (var d in due) DestroyNow(d.o);
			SwitchScene();
			Input.EndFrame();
		}

		// ---- scenes and builds
		internal static bool LoadScene(string name, AsyncOperation op)
		{
			if (name == null || !scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return false;
			}
			pendingScene = name;
			pendingOp = op;
			return true;
		}
		static void SwitchScene()
		{
			if (pendingScene == null) return;
			string name = pendingScene;
			var op = pendingOp;
			pendingScene = null;
			pendingOp = null;
			foreach (var g in objects.ToArray())
				if (!g.destroyed && g.tr.parentT == null && !g.keep) DestroyNow(g);
			activeScene = name;
			RunBuild(false, scenes[name]);
			if (op != null) op.done = true;
		}
		internal static List<GameObject> RunBuild(bool asset, Action b)
		{
			var prev = build;
			var cur = build = new Build { asset = asset };
			try
			{
				try { b(); }
				catch (Exception e) { Report(e); }
				for (int i = 0; i < cur.list.Count; i++)
					foreach (var c in cur.list[i].comps.ToArray())
						if (c.GetType().Assembly != engineAsm) Fill(c, cur.list[i], 0);
			}
			finally { build = prev; }
			foreach (var g in cur.list) g.deferred = false;
			if (!asset)
				foreach (var g in cur.list.ToArray())
					if (!g.destroyed && g.activeInHierarchy) Wake(g);
			return cur.list;
		}

		// ---- serialized fields: filling (scene builds) and copying (Instantiate)
		static readonly Dictionary<Type, FieldInfo[]> fcache = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] SerFields(Type t)
		{
			if (fcache.TryGetValue(t, out var r)) return r;
			var l = new List<FieldInfo>();
			for (var x = t; x != null && x != typeof(Object) && x != typeof(object); x = x.BaseType)
				foreach (var f in x.GetFields(All))
					if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) l.Add(f);
			return fcache[t] = l.ToArray();
		}
		static bool IsHolder(Type t) => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
			&& !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (Exception) { return RuntimeHelpers.GetUninitializedObject(t); }
		}
		static bool EngineMade(Type t)
		{
			if (t.IsAbstract || t.IsInterface) return false;
			for (var x = t; x != null; x = x.BaseType)
				if (x.Assembly == engineAsm) return x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component);
			return false;
		}
		static GameObject Child(GameObject g, string name)
		{
			var c = new GameObject(name);
			c.tr.SetParent(g.tr, false);
			return c;
		}
		static void Fill(object target, GameObject g, int depth)
		{
			foreach (var f in SerFields(target.GetType()))
			{
				if (f.IsDefined(typeof(HideInInspector), false)) continue;
				var t = f.FieldType;
				var v = f.GetValue(target);
				if (v != null)
				{
					if (IsHolder(t) && depth < 8) Fill(v, g, depth + 1);
					continue;
				}
				object n = null;
				// An empty GameObject field gets a new child object named after the field, and an
				// empty field of an engine component type gets such a child carrying that
				// component, unlike Unity, where an unassigned reference stays null. Fields whose
				// type is one of the program's own components still stay null.
				if (t == typeof(GameObject)) n = Child(g, f.Name);
				else if (typeof(Component).IsAssignableFrom(t)) { if (EngineMade(t)) n = Child(g, f.Name).AddComponent(t); }
				else if (t.IsArray) n = Array.CreateInstance(t.GetElementType(), 0);
				else if (t == typeof(string)) n = "";
				else if (IsList(t)) n = Activator.CreateInstance(t);
				else if (IsHolder(t) && depth < 8) { n = New(t); Fill(n, g, depth + 1); }
				if (n != null) f.SetValue(target, n);
			}
		}

		internal static T Clone<T>(T original, Transform parent, bool stays, Vector3? pos, Quaternion? rot) where T : Object
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.go;
			if (src == null)
			{
				var o = original.ShallowCopy();
				o.m_Name += "(Clone)";
				return (T)o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = CopyTree(src, map);
			foreach (var kv in map.ToArray())
				if (kv.Key is Component sc && !(sc is Transform))
					foreach (var f in SerFields(sc.GetType())) f.SetValue(kv.Value, Copy(f.GetValue(sc), map, 0));
			root.m_Name = src.m_Name + "(Clone)";
			var rt = root.tr;
			if (parent != null) { rt.parentT = parent; parent.kids.Add(rt); }
			if (parent == null || stays) { rt.position = src.tr.position; rt.rotation = src.tr.rotation; }
			if (pos != null) { rt.position = pos.Value; rt.rotation = rot.Value; }
			if (Live(root) && root.activeInHierarchy) Activate(root);
			return (T)map[original];
		}
		static GameObject CopyTree(GameObject s, Dictionary<object, object> map)
		{
			var g = new GameObject(s.m_Name) { layer = s.layer, tag = s.tag };
			g.self = s.self;
			map[s] = g;
			if (s.tr is RectTransform) g.SwapRect();
			g.tr.CopyFrom(s.tr);
			map[s.tr] = g.tr;
			foreach (var c in s.comps)
				if (!(c is Transform))
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.go = g;
					g.comps.Add(n);
					map[c] = n;
				}
			foreach (var k in s.tr.kids)
			{
				var kc = CopyTree(k.go, map);
				kc.tr.parentT = g.tr;
				g.tr.kids.Add(kc.tr);
			}
			return g;
		}
		static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (v is Array a && a.Rank == 1)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth), i);
				return n;
			}
			if (IsList(t))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) l.Add(Copy(x, map, depth));
				return l;
			}
			if (IsHolder(t) && depth < 8)
			{
				var n = New(t);
				foreach (var f in SerFields(t)) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1));
				return n;
			}
			return v;
		}

		internal static void Reset()
		{
			foreach (var g in objects.Concat(assets).ToArray())
			{
				g.destroyed = true;
				foreach (var c in g.comps) c.destroyed = true;
			}
			foreach (var b in bundles) b.destroyed = true;
			objects.Clear(); assets.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); scenes.Clear();
			bundleBuilders.Clear(); bundleAssets.Clear(); bundles.Clear(); messages.Clear();
			build = null;
			time = 0;
			frame = 0;
			activeScene = "";
			pendingScene = null;
			pendingOp = null;
		}
	}
}

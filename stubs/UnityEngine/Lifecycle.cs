// Stand-in for the Unity engine: the scene registry, lifecycle messages, Invoke, coroutines and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float m_seconds; public WaitForSeconds(float seconds) { m_seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator m_it;
		internal MonoBehaviour m_owner;
		internal object m_wait;
		internal int m_frame;
		internal double m_until;
		internal bool m_done;
	}

	internal static class Scene
	{
		internal class Inv { public MonoBehaviour owner; public string name; public double at; public float rate; }
		internal static readonly List<GameObject> s_all = new List<GameObject>();
		internal static readonly List<Inv> s_invokes = new List<Inv>();
		static readonly List<Coroutine> s_routines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> s_destroys = new List<KeyValuePair<Object, double>>();
		static readonly List<GameObject> s_pending = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int s_defer;

		internal static IEnumerable<GameObject> Roots() { return s_all.Where(g => g.transform.m_parent == null).ToArray(); }

		// ---- messages ----
		static MethodInfo Method(Type t, string name)
		{
			if (s_methods.TryGetValue((t, name), out MethodInfo m)) return m;
			for (Type b = t; m == null && b != null && b != typeof(Object); b = b.BaseType)
				m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
			return s_methods[(t, name)] = m;
		}
		internal static bool Has(Component c, string name) { return Method(c.GetType(), name) != null; }
		internal static object CallMethod(Component c, string name, object arg, bool raw = false)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
				// Any message method that returns IEnumerator runs as a coroutine here, Awake and
				// Update included; Unity does this only for Start and event messages such as
				// collisions.
				if (!raw && r is IEnumerator e && c is MonoBehaviour mb) StartRoutine(mb, e);
				return r;
			}
			catch (Exception e) { Debug.LogException(e); return null; }
		}
		internal static void Call(Behaviour b, string name) { CallMethod(b, name, null); }
		internal static bool Send(GameObject g, string name, object arg)
		{
			bool any = false;
			foreach (Component c in g.m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed && Has(c, name)) { any = true; CallMethod(c, name, arg); }
			return any;
		}
		internal static void SendAll(string name, object arg)
		{
			foreach (GameObject g in s_all.ToArray()) if (!g.m_destroyed && g.activeInHierarchy) Send(g, name, arg);
		}

		// ---- activation ----
		internal static void Created(GameObject g)
		{
			if (s_defer > 0) { if (!s_pending.Contains(g)) s_pending.Add(g); }
			else Activate(g);
		}
		internal static void Added(Component c)
		{
			GameObject g = c.m_go;
			if (s_defer > 0) Created(g);
			else if (c is Behaviour b && !g.m_prefab && g.activeInHierarchy) Wake(b);
		}
		static void Wake(Behaviour b)
		{
			if (b.m_destroyed) return;
			if (!b.m_awoken) { b.m_awoken = true; Call(b, "Awake"); }
			if (b.m_enabled && !b.m_destroyed && b.m_go.activeInHierarchy) Call(b, "OnEnable");
		}
		static void Activate(GameObject g)
		{
			if (g.m_prefab || g.m_destroyed || !g.activeInHierarchy) return;
			foreach (Component c in g.m_components.ToArray()) if (c is Behaviour b) Wake(b);
		}
		internal static void Flush()
		{
			while (s_defer == 0 && s_pending.Count > 0)
			{
				GameObject g = s_pending[0];
				s_pending.RemoveAt(0);
				Activate(g);
			}
		}
		internal static void ActiveChanged(GameObject g, bool was)
		{
			if (was != g.activeInHierarchy && !g.m_prefab) Toggle(g.transform, !was, true);
		}
		static void Toggle(Transform t, bool on, bool top = false)
		{
			GameObject x = t.gameObject;
			if (!x.m_active && !top) return;
			if (on) Created(x);
			else
			{
				foreach (Component c in x.m_components.ToArray())
					if (c is Behaviour b && b.m_awoken && b.m_enabled && !b.m_destroyed) Call(b, "OnDisable");
				StopRoutines(r => r.m_owner.m_go == x);
			}
			foreach (Transform c in t.m_children.ToArray()) Toggle(c, on);
		}

		// ---- destroy ----
		internal static void QueueDestroy(Object o, float t) { s_destroys.Add(new KeyValuePair<Object, double>(o, t > 0 ? Time.s_time + t : -1)); }
		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the game object instead."); return; }
			if (o is Component c) { Gone(c); c.m_go.m_components.Remove(c); return; }
			if (!(o is GameObject g)) { o.m_destroyed = true; return; }
			var tree = GameObject.Walk(g.transform).Select(t => t.gameObject).ToList();
			foreach (GameObject x in tree)
				if (x.activeInHierarchy)
					foreach (Component k in x.m_components.ToArray())
						if (k is Behaviour b && b.m_awoken && b.m_enabled && !b.m_destroyed) Call(b, "OnDisable");
			foreach (GameObject x in tree) foreach (Component k in x.m_components.ToArray()) Gone(k, false);
			Transform p = g.transform.m_parent;
			if (p != null) p.m_children.Remove(g.transform);
			foreach (GameObject x in tree) { x.m_destroyed = true; s_all.Remove(x); }
		}
		static void Gone(Component c, bool disable = true)
		{
			if (c.m_destroyed) return;
			if (c is Behaviour b && b.m_awoken)
			{
				if (disable && b.m_enabled && c.m_go.activeInHierarchy) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			c.m_destroyed = true;
			s_invokes.RemoveAll(i => i.owner == (object)c);
			StopRoutines(r => r.m_owner == (object)c);
		}

		// ---- invoke ----
		internal static void AddInvoke(MonoBehaviour o, string name, float t, float rate)
		{
			if (Method(o.GetType(), name) == null) { Debug.LogError("Trying to Invoke method: " + o.GetType().Name + "." + name + " couldn't be called."); return; }
			s_invokes.Add(new Inv { owner = o, name = name, at = Time.s_time + t, rate = rate });
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour o, IEnumerator it)
		{
			if (it == null) return null;
			var c = new Coroutine { m_it = it, m_owner = o };
			if (Object.IsNull(o) || !o.m_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (o ? o.name : "null") + "' is inactive!");
				c.m_done = true;
				return c;
			}
			s_routines.Add(c);
			Advance(c);
			return c;
		}
		internal static void StopRoutines(Predicate<Coroutine> p)
		{
			foreach (Coroutine c in s_routines.Where(x => p(x)).ToArray()) { c.m_done = true; s_routines.Remove(c); }
		}
		static void Advance(Coroutine c)
		{
			if (c.m_done) return;
			if (Object.IsNull(c.m_owner) || !c.m_owner.m_go.activeInHierarchy) { Finish(c); return; }
			bool more;
			try { more = c.m_it.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (c.m_done) return;
			if (!more) { Finish(c); return; }
			object y = c.m_it.Current;
			c.m_frame = Time.frameCount;
			c.m_wait = y;
			if (y is WaitForSeconds w) c.m_until = Time.s_time + w.m_seconds - 1e-5;
			else if (y is IEnumerator e) c.m_wait = StartRoutine(c.m_owner, e);
		}
		static void Finish(Coroutine c)
		{
			c.m_done = true;
			s_routines.Remove(c);
			foreach (Coroutine p in s_routines.Where(x => x.m_wait == c).ToArray()) Advance(p);
		}
		static bool Ready(Coroutine c)
		{
			object w = c.m_wait;
			// Resumed instead at the end of Step, after LateUpdate and the Rigidbody moves, with
			// no rendering between; Unity resumes it after the frame is rendered.
			if (w is WaitForEndOfFrame) return false;
			if (w is Coroutine k) return k.m_done;
			if (w is AsyncOperation op) return op.isDone;
			// WaitForFixedUpdate falls through to here like any other yielded value and resumes on
			// a later frame's coroutine pass, since no fixed step runs; Unity resumes it after its
			// next physics step.
			return Time.frameCount > c.m_frame && (!(w is WaitForSeconds) || Time.s_time >= c.m_until);
		}

		// ---- frame ----
		static IEnumerable<Behaviour> Behaviours()
		{
			var r = new List<Behaviour>();
			foreach (GameObject g in s_all) if (!g.m_destroyed) foreach (Component c in g.m_components) if (c is Behaviour b) r.Add(b);
			return r;
		}
		internal static void Step()
		{
			Time.Advance();
			Input.BeginFrame();
			Application.Progress();
			foreach (Behaviour b in Behaviours())
				if (!b.m_started && b.isActiveAndEnabled) { b.m_started = true; Call(b, "Start"); }
			foreach (Behaviour b in Behaviours()) if (b.m_started && b.isActiveAndEnabled && Has(b, "Update")) Call(b, "Update");
			foreach (Inv i in s_invokes.ToArray())
			{
				if (!s_invokes.Contains(i) || i.at > Time.s_time + 1e-5) continue;
				if (i.rate > 0) i.at += i.rate; else s_invokes.Remove(i);
				if (Object.IsNull(i.owner)) s_invokes.Remove(i); else CallMethod(i.owner, i.name, null);
			}
			foreach (Coroutine c in s_routines.ToArray()) if (!c.m_done && Ready(c)) Advance(c);
			foreach (Behaviour b in Behaviours()) if (b.m_started && b.isActiveAndEnabled && Has(b, "LateUpdate")) Call(b, "LateUpdate");
			// Physics here is one Rigidbody.Move per active body per frame, using that frame's
			// deltaTime, after LateUpdate; Unity steps physics at a fixed timestep before Update
			// and sends FixedUpdate, which this loop never calls.
			foreach (GameObject g in s_all.ToArray())
				if (!g.m_destroyed && g.activeInHierarchy)
					foreach (Component c in g.m_components.ToArray()) if (c is Rigidbody rb) rb.Move(Time.deltaTime);
			foreach (Coroutine c in s_routines.Where(x => x.m_wait is WaitForEndOfFrame).ToArray()) if (!c.m_done) Advance(c);
			foreach (var d in s_destroys.ToArray())
				if (d.Value <= Time.s_time + 1e-5) { s_destroys.Remove(d); DestroyNow(d.Key); }
		}

		internal static void LoadScene(Action builder)
		{
			foreach (GameObject g in Roots()) if (!g.m_keep && !g.m_destroyed) DestroyNow(g);
			s_defer++;
			try { builder(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { s_defer--; }
			Flush();
		}

		internal static void Clear()
		{
			foreach (GameObject g in Roots()) DestroyNow(g);
			s_all.Clear(); s_invokes.Clear(); s_routines.Clear(); s_destroys.Clear(); s_pending.Clear();
			s_defer = 0;
		}
	}
}

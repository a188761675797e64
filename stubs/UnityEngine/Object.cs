// Stand-in for the Unity engine: UnityEngine.Object (null once destroyed, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_ids;
		internal int m_id = ++s_ids;
		internal bool m_destroyed;
		string m_name = "";
		public virtual string name { get { return m_name; } set { m_name = value; } }
		public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o == null ? IsNull(this) : o is Object x && this == x; }
		public override int GetHashCode() { return m_id; }
		internal static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return Clone(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, Quaternion.identity); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Scene.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Scene.DestroyNow(obj); }
		/// <summary>
		/// allowDestroyingAssets is ignored, and a registered prefab is destroyed like any scene
		/// object; Unity refuses to destroy an asset unless that argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Scene.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			// A child target marks its root as kept here; Unity applies DontDestroyOnLoad only to
			// root objects and logs a warning for a child.
			if (g != null) g.transform.root.gameObject.m_keep = true;
		}

		public static Object FindObjectOfType(Type type) { Object[] a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var r = new List<Object>();
			foreach (GameObject g in Scene.s_all.ToArray())
			{
				if (g.m_destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) r.Add(g);
				foreach (Component c in g.m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) r.Add(c);
			}
			Array a = Array.CreateInstance(type, r.Count);
			for (int i = 0; i < r.Count; i++) a.SetValue(r[i], i);
			return (Object[])a;
		}

		static Object Clone(Object orig, Vector3? pos, Quaternion rot)
		{
			if (IsNull(orig)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = orig as GameObject ?? (orig as Component)?.gameObject;
			if (src == null)
			{
				Object o = (Object)orig.MemberwiseClone();
				o.m_id = ++s_ids;
				o.name = orig.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<Object, Object>();
			var made = new List<GameObject>();
			GameObject root = CloneTree(src, null, map, made);
			root.name = src.name + "(Clone)";
			Transform t = root.transform;
			t.m_lp = pos ?? src.transform.position;
			t.m_lr = pos.HasValue ? rot : src.transform.rotation;
			foreach (var kv in map) if (kv.Key is Component c) CopyFields(c, (Component)kv.Value, map);
			foreach (GameObject g in made) Scene.Created(g);
			return orig is Component ? map[orig] : root;
		}

		static GameObject CloneTree(GameObject g, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			var c = new GameObject(g.name, false) { tag = g.tag, layer = g.layer, m_active = g.m_active };
			Transform st = g.transform, ct = c.transform;
			if (st.GetType() != typeof(Transform)) { ct = (Transform)Component.Make(st.GetType(), c); c.m_components[0] = ct; }
			ct.m_lp = st.m_lp; ct.m_lr = st.m_lr; ct.m_ls = st.m_ls;
			if (parent != null) { ct.m_parent = parent; parent.m_children.Add(ct); }
			map[g] = c; map[st] = ct;
			made.Add(c);
			for (int i = 1; i < g.m_components.Count; i++)
			{
				Component sc = g.m_components[i];
				if (sc.m_destroyed) continue;
				Component nc = Component.Make(sc.GetType(), c);
				c.m_components.Add(nc);
				map[sc] = nc;
			}
			foreach (Transform ch in st.m_children.ToArray()) CloneTree(ch.gameObject, ct, map, made);
			return c;
		}

		static readonly object Skip = new object();

		static void CopyFields(Component s, Component d, Dictionary<Object, Object> map)
		{
			for (Type t = s.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engine && (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
					object n = Copy(f.GetValue(s), map, engine, 0);
					if (n != Skip) f.SetValue(d, n);
				}
			}
			if (s is Behaviour b) ((Behaviour)d).m_enabled = b.m_enabled;
		}

		// Unity-style value copy: Objects remapped into the clone, arrays/lists/[Serializable] classes copied; Skip = not serialized.
		static object Copy(object v, Dictionary<Object, Object> map, bool shallow, int depth)
		{
			if (v == null || v is string || v is ValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out Object r) ? r : o;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = Copy(a.GetValue(i), map, shallow, depth + 1); if (e == Skip) return shallow ? v : Skip; n.SetValue(e, i); }
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) { object e = Copy(x, map, shallow, depth + 1); if (e == Skip) return shallow ? v : Skip; n.Add(e); }
				return n;
			}
			// Nested [Serializable] objects are copied only while depth is below 7, and deeper
			// ones come back shared or skipped; Unity's serializer stops at a depth of 10.
			if (t.IsSerializable && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t) && depth < 7)
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(n, Copy(f.GetValue(v), map, true, depth + 1));
				return n;
			}
			return shallow ? v : Skip;
		}
	}
}

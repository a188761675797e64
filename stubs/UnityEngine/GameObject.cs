// Stand-in for the Unity engine: GameObject (components, activation, tags, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_active = true, m_keep, m_prefab;
		/// <summary>
		/// Any string is accepted here, while Unity throws for a tag not defined in the tag
		/// manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept here, while Unity rejects a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { Scene.Created(this); }
		public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }
		internal GameObject(string name, bool unused)
		{
			this.name = name;
			m_components.Add(Component.Make(typeof(Transform), this));
			Scene.s_all.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)m_components[0]; } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { return m_active && !m_destroyed && (transform.m_parent == null || transform.m_parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (m_active == value) return;
			bool was = activeInHierarchy;
			m_active = value;
			Scene.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type q in new[] { r.m_Type0, r.m_Type1, r.m_Type2 }) if (q != null && !Comps(q, false, false, false).Any()) AddComponent(q);
			Component c = Component.Make(type, this);
			if (c is Transform nt)
			{
				Transform ot = transform;
				nt.m_lp = ot.m_lp; nt.m_lr = ot.m_lr; nt.m_ls = ot.m_ls; nt.m_parent = ot.m_parent;
				nt.m_children = ot.m_children;
				foreach (Transform ch in nt.m_children) ch.m_parent = nt;
				if (ot.m_parent != null) ot.m_parent.m_children[ot.m_parent.m_children.IndexOf(ot)] = nt;
				m_components[0] = nt;
				ot.m_destroyed = true;
				return nt;
			}
			m_components.Add(c);
			Scene.Added(c);
			return c;
		}

		public T GetComponent<T>() { return Comps(typeof(T), false, false, false).Cast<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return Comps(typeof(T), false, false, false).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return Comps(typeof(T), true, false, includeInactive).Cast<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Comps(typeof(T), true, false, includeInactive).Cast<T>().ToArray(); }
		public T GetComponentInParent<T>() { return Comps(typeof(T), false, true, false).Cast<T>().FirstOrDefault(); }

		internal IEnumerable<Component> Comps(Type type, bool down, bool up, bool inactive)
		{
			if (inactive || !(down || up) || activeInHierarchy)
				foreach (Component c in m_components.ToArray()) if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
			if (down) foreach (Transform ch in transform.m_children.ToArray()) foreach (Component c in ch.gameObject.Comps(type, true, false, inactive)) yield return c;
			if (up && transform.m_parent != null) foreach (Component c in transform.m_parent.gameObject.Comps(type, false, true, inactive)) yield return c;
		}

		internal static IEnumerable<Transform> Walk(Transform t)
		{
			yield return t;
			foreach (Transform c in t.m_children.ToArray()) foreach (Transform x in Walk(c)) yield return x;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split('/');
				foreach (GameObject g in Scene.Roots())
				{
					if (g.name != parts[0] || !g.activeInHierarchy) continue;
					if (parts.Length == 1) return g;
					Transform t = g.transform.Find(string.Join("/", parts.Skip(1)));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Scene.s_all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}
}

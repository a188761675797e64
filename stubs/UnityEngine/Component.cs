// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (Invoke, coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_go;
		internal static Component Make(Type t, GameObject go)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.m_go = go;
			return c;
		}
		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go.transform; } }
		public override string name { get { return m_go.name; } set { m_go.name = value; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
		public Rigidbody rigidbody { get { return m_go.rigidbody; } }
		public Collider collider { get { return m_go.collider; } }
		public Renderer renderer { get { return m_go.renderer; } }
		public Camera camera { get { return m_go.camera; } }

		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true, m_awoken, m_started;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_awoken && !m_destroyed && m_go.activeInHierarchy) Scene.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return m_enabled && m_awoken && !m_destroyed && m_go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Scene.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Scene.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Scene.s_invokes.RemoveAll(i => i.owner == (object)this); }
		public void CancelInvoke(string methodName) { Scene.s_invokes.RemoveAll(i => i.owner == (object)this && i.name == methodName); }
		public bool IsInvoking(string methodName) { return Scene.s_invokes.Exists(i => i.owner == (object)this && i.name == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Scene.StartRoutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var r = Scene.CallMethod(this, methodName, value, true) as IEnumerator;
			if (r == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Scene.StartRoutine(this, r);
		}
		public void StopAllCoroutines() { Scene.StopRoutines(c => c.m_owner == (object)this); }
	}
}

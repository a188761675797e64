// Stand-in for the Unity engine: Animator records what scripts set (parameters, triggers, the state played); nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// Replaced on write, never changed in place: Instantiate copies these fields shallowly.
		Dictionary<string, object> m_P = new Dictionary<string, object>();
		string[] m_T = new string[0];
		string m_State;
		public float speed = 1f;
		// Stand-in read-back: every trigger set, in order.
		public IList<string> Triggers { get { return m_T; } }
		public string State { get { return m_State; } }
		// Stand-in read-back: the bools set true (triggers aside).
		public IEnumerable<string> Bools { get { foreach (var p in m_P) if (p.Value is bool b && b && System.Array.IndexOf(m_T, p.Key) < 0) yield return p.Key; } }
		void Set(string n, object v) { m_P = new Dictionary<string, object>(m_P) { [n] = v }; }
		public void SetTrigger(string name) { Set(name, true); m_T = new List<string>(m_T) { name }.ToArray(); }
		public void SetBool(string name, bool value) { Set(name, value); }
		public void SetFloat(string name, float value) { Set(name, value); }
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { m_State = stateName; }
		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) { m_State = stateName; }
	}
}

// Stand-in for the Unity engine: particle systems keep their play state only; nothing is simulated.
namespace UnityEngine
{
	public class ParticleSystemRenderer : Renderer { }

	public class ParticleSystem : Behaviour
	{
		public float duration = 1f;
		public bool loop, playOnAwake = true;
		bool m_Playing;
		float m_Start;
		public new Renderer renderer
		{
			get { Renderer r = GetComponent<Renderer>(); return r != null ? r : gameObject.AddComponent<ParticleSystemRenderer>(); }
		}
		public bool isPlaying { get { return m_Playing && (loop || Time.time < m_Start + duration); } }
		public bool IsAlive() { return isPlaying; }
		public void Play() { m_Playing = true; m_Start = Time.time; }
		public void Stop() { m_Playing = false; }
		// A Behaviour here (a Component in Unity) so that activation plays it, as playOnAwake does.
		void OnEnable() { if (playOnAwake) Play(); }
	}
}

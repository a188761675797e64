// Stand-in for the Unity engine: audio clips and sources; nothing is heard, each play is written to the log.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1f, pitch = 1f;
		bool m_Playing;
		float m_Start;
		public bool isPlaying { get { return m_Playing && clip != null && (loop || Time.time < m_Start + clip.length); } }
		public void Play()
		{
			if (clip == null) return;
			m_Playing = true; m_Start = Time.time;
			Debug.Log("Sound: play " + clip.name);
		}
		public void Stop() { m_Playing = false; }
	}
}

/*
 * Plays one-shot sounds on a fixed pool of eight AudioSources, music on a single looping source,
 * and any number of named loops that each get their own AudioSource. Clips given by path are
 * loaded from Resources and passed on to the AudioClip overloads. When every pool channel is busy,
 * Play takes over the oldest channel whose stored priority is at least the new sound's, and drops
 * the sound if no channel qualifies. Mute state can be set directly or through the "MuteSound"
 * broadcast registered in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class NUSoundManager : NUSingletonMonoBehaviour<NUSoundManager>
{
	#region Public Members
	public AudioSource music;
	public bool sfxMute;
	public bool musicMute;
	#endregion

	#region Private Members
	/// <summary>
	/// This is the size of the one-shot pool, so channel numbers given to PlayOnChannel must stay
	/// below it.
	/// </summary>
	const int NUM_CHANNELS = 8;
	const int DEFAULT_PRIORITY = 50;
	const float DEFAULT_PITCH = 1f;
	List<soundInfo> m_channels;
	
	List<loopInfo> m_loopChannels;
	#endregion

	#region Public Methods
	public void MuteSound( string type, bool muted )
	{
		Debug.LogWarning("SOUND MUTED:" + type );
		if( type == "music" )
		{
			music.mute = muted;
			musicMute = muted;
		}
		else if( type == "sfx")
		{
			// Muting sfx changes only the pooled channels; the loop sources keep their own mute
			// setting.
			foreach( soundInfo cur in m_channels )
			{
				cur.source.mute = muted;
			}
			sfxMute = muted;
		}
	}
	
	public void PlayBackgroundTrack( string track)
	{	
		music.Stop ();
		Debug.LogWarning ("Playing Music :" + track);
		music.clip = Resources.Load( track ) as AudioClip;
		music.Play();
	}
	
	override public void Awake()
	{
		m_channels = new List<soundInfo>();
		m_loopChannels = new List<loopInfo>();
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
		// The pool and the music source are created before base.Awake and before the listener is
		// registered, so MuteSound can reach them as soon as it is called.
		for( int i=0; i<NUM_CHANNELS; i++ )
		{
			soundInfo info;
			info.source = gameObject.AddComponent<AudioSource>();
			info.startTime = 0;
			info.priority = DEFAULT_PRIORITY;
			m_channels.Add( info );
		}
		
		base.Awake();
		
		NUBroadcastMessenger<string,bool>.AddListener( "MuteSound", MuteSound );
	}
	
	public void StartLoop( string soundPath )
	{
		StartLoop( Resources.Load( soundPath ) as AudioClip );
	}
	
	public void StartLoop( AudioClip audioclip )
	{
		// Loops are keyed by clip name, so starting a clip that is already looping is ignored.
		foreach( loopInfo cur in m_loopChannels )
		{
			if( cur.path == audioclip.name )
			{
				// already have it
				return;
			}
		}
				
		loopInfo info;
		info.source = gameObject.AddComponent<AudioSource>();
		info.path = audioclip.name;
		
		info.source.loop = true;
		info.source.clip = audioclip;
		info.source.Play();
		
		m_loopChannels.Add( info );
	}
	
	public void SetLoopPitch( string soundPath, float pitch )
	{
		SetLoopPitch( Resources.Load( soundPath ) as AudioClip, pitch);	
	}
	
	public void SetLoopPitch( AudioClip audioclip, float pitch)
	{
		foreach( loopInfo cur in m_loopChannels )
		{
			if( cur.path == audioclip.name )
			{
				cur.source.pitch = pitch;
				break;
			}
		}
	}
	
	public void StopLoop( string soundPath )
	{
		StopLoop( Resources.Load( soundPath ) as AudioClip );	
	}
	
	public void StopLoop( AudioClip audioclip )
	{
		foreach( loopInfo cur in m_loopChannels )
		{
			// The break right after Remove stops the enumerator from advancing over the changed
			// list.
			if( cur.path == audioclip.name )
			{
				cur.source.Stop();
				Destroy( cur.source );
				m_loopChannels.Remove( cur );
				break;
			}
		}
	}
	
	public void Play( string soundPath )
	{
		Play( soundPath, DEFAULT_PITCH, DEFAULT_PRIORITY );
	}
	
	public void Play( string soundPath, float pitch )
	{
		Play( soundPath, pitch, DEFAULT_PRIORITY );
	}
	
	public void Play( string soundpath, float pitch, int priority)
	{
		AudioClip audioclip = Resources.Load( soundpath ) as AudioClip;
		
		Play( audioclip, pitch, priority );
	}
	
	public void Play( string soundPath, int channel )
	{
		Play( soundPath, DEFAULT_PITCH, DEFAULT_PRIORITY, channel );
	}
	
	public void Play( string soundpath, float pitch, int priority, int channel)
	{
		AudioClip audioclip = Resources.Load( soundpath ) as AudioClip;
		
		PlayOnChannel( audioclip, pitch, priority, channel );
	}
	
	public void Play( AudioClip audioclip )
	{
		Play( audioclip, DEFAULT_PITCH, DEFAULT_PRIORITY );
	}
	
	public void Play( AudioClip audioclip, float pitch )
	{
		Play( audioclip, pitch, DEFAULT_PRIORITY );
	}

	public void Play( AudioClip audioclip, float pitch, int priority )
	{
		// iterate through our channels, 
		// looking for something that is not playing, or something that is playing at a lower priority
		int idx = -1;
		int oldest = -1;
		float oldestTime = -1.0f;
		int i=0;
		// Example: with all eight channels playing at priority 50, a request at 50 takes the
		// channel that started earliest, while a request at 60 finds no channel and is dropped.
		foreach( soundInfo cur in m_channels )
		{
			// look for a sound that is not playing
			if( !cur.source.isPlaying )
			{
				idx = i; 
				break;
			}
			// otherwise, keep track of the oldest sound of a lower priority than this sound
			if( cur.startTime < oldestTime || oldestTime == -1.0f )
			{
				// An oldestTime of -1 means no candidate has been found yet; the start-time test
				// runs before the priority test.
				if( cur.priority >= priority )
				{
					oldest = i;
					oldestTime = cur.startTime;
				}
			}
			i++;
		}
		// if we didn't find a sound that wasn't playing, 
		// use the oldest sound with lower priority
		if( idx == -1 && oldest >= 0 )
		{
			idx = oldest;
		}
		
		// did we find a sound?
		if( idx >= 0 )
		{
			m_channels[idx].source.Stop();
			
			// soundInfo is a struct, so the list returns a copy, and writing it back is what keeps
			// the new priority and start time.
			soundInfo info = m_channels[idx];

			info.source.clip = audioclip;
			info.source.pitch = pitch;
			info.priority = priority;
			info.startTime = Time.time;
			m_channels[idx] = info;
			
			m_channels[idx].source.Play();
		}
	}
	
	public void PlayOnChannel( AudioClip audioclip, float pitch, int priority, int channel )
	{
		// Replaces whatever the given channel is playing, whatever its priority; the channel must
		// be from 0 to 7.
		m_channels[channel].source.Stop();
			
		soundInfo info = m_channels[channel];

		info.source.clip = audioclip;
		info.source.pitch = pitch;
		info.priority = priority;
		info.startTime = Time.time;
		m_channels[channel] = info;
		
		m_channels[channel].source.Play();
	}
	#endregion

	#region Private Structs
	private struct loopInfo
	{
		public AudioSource source;
		public string path;
	}
	
	private struct soundInfo
	{
		public AudioSource source;
		public float startTime;
		public int priority;
	}
	#endregion
}

/*
 * Plays a particle system when the body collides or a collider enters the trigger, each enabled by
 * its own flag. Collisions play only once m_initialFreezeTimer passes 2 seconds, counted only
 * outside editor mode. A "ResetPhysicsObjects" broadcast stops the particles and restarts that
 * wait.
 */
using UnityEngine;

[System.Serializable ()]
public class ParticleFXTriggers : MonoBehaviour {

	public ParticleSystem m_particleSystem;

	public bool m_playOnBodyCollision = true;
	public bool m_playOnTrigger = false;

	private float m_initialFreezeTimer = 0f;
	// Use this for initialization
	void Awake () {
		NUBroadcastMessenger.AddListener("ResetPhysicsObjects",DeactiveParticles);

		m_initialFreezeTimer = 0;

	}

	void OnCollisionEnter()
	{
		if(m_playOnBodyCollision && m_initialFreezeTimer > 2)
		{
			m_particleSystem.Play();
		}
	}

	void DeactiveParticles()
	{
		m_initialFreezeTimer = 0f;
		m_particleSystem.Stop();
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Trigger entry has no waiting period, unlike collisions.
		if(m_playOnTrigger)
		{
			m_particleSystem.Play();
		}
		
	}
	// Update is called once per frame
	void Update () {

		if(!GlobalDataStore.Instance.m_EditorMode)
		{
			m_initialFreezeTimer += Time.deltaTime;
		}
	}

	void OnDestroy()
	{
		NUBroadcastMessenger.RemoveListener("ResetPhysicsObjects",DeactiveParticles);
	}
}

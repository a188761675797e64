/*
 * Plays a random hint sound every m_minTimeBetween to m_maxTimeBetween seconds, pausing the
 * countdown while a tutorial is active.
 */
using UnityEngine;

public class Cheerleader : MonoBehaviour {
	
	public float m_maxTimeBetween=120f;
	public float m_minTimeBetween=30f;
	public float m_timeTillNextCheer=0f;
	public int m_lastCheerIndex=0;
	public HTManager m_tutMan;
	public string[] m_soundBytes;
	
	// Use this for initialization
	void Start () {
		m_timeTillNextCheer = Random.Range(m_minTimeBetween,m_maxTimeBetween);
	}
	
	// Update is called once per frame
	void Update() {
		if (m_tutMan==null || !m_tutMan.m_isTutorialActive) {
			m_timeTillNextCheer-=Time.deltaTime;
			if (m_timeTillNextCheer<0) {
				int pickCheer = Random.Range(0,m_soundBytes.Length);
				
				// Redraws until the pick differs from the last one, unless there is only one
				// sound; since m_lastCheerIndex starts at 0, the first cheer never picks index 0
				// when there are several.
				while (m_soundBytes.Length > 1 && pickCheer == m_lastCheerIndex) {
					pickCheer = Random.Range(0,m_soundBytes.Length);
				}

				m_lastCheerIndex = pickCheer;

				NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Hints/"+m_soundBytes[pickCheer]);

				m_timeTillNextCheer=Random.Range(m_minTimeBetween,m_maxTimeBetween); //30 secs and 2min
			}
		}
	}
}

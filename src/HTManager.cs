/*
 * Runs a first-run tutorial as a chain of string states: TapHazel, TappedHazel, TapCouch,
 * TapMusic, TapStar, SelectLevel and DONE. One second after Start it asks EditorLevelInventory
 * whether a persistent file exists, and only if none does it shows the particles and subscribes to
 * the "TutorialEvent" and "PropItemAction" broadcasts. Each matching event plays a hint clip and
 * schedules, by Invoke with a delay, a method that enables or moves a particle object onto the
 * next thing to touch. When the expected event comes first, the pending Invoke is cancelled. The
 * single m_tutorialParticles object is moved from step to step.
 */
using UnityEngine;

public class HTManager : MonoBehaviour {

	/// <summary>
	/// Stays null when the persistent file exists; no handler branch matches null, and the handlers
	/// are not subscribed in that case anyway.
	/// </summary>
	string m_currentHTState;
	public GameObject m_tutorialParticles = null;
	public GameObject m_currentFocusedGameObject = null;

	public GameObject m_pullStar = null;
	public GameObject m_levelChanger = null;
	public GameObject m_camera = null;
	public GameObject m_catCouchParticles = null;
	public GameObject m_musicParticles = null;

	public bool m_isTutorialActive = false;

	/// <summary>
	/// Added to every target position the particles are moved to; for example, a target at (1,0,5)
	/// puts them at (1,0,3).
	/// </summary>
	public Vector3 m_particleOffest = new Vector3(0,0,-2);
	// Use this for initialization
	void Start () {
		// The persistent-file check runs one second after Start, through Invoke by method name.
		Invoke("DelayedStart",1f);
	}

	public void DelayedStart()
	{
		// With a persistent file present nothing is subscribed, so m_isTutorialActive stays false.
		if(!NUSingleton<EditorLevelInventory>.Instance.DoesPersistantFileExist())
		{
			m_tutorialParticles.SetActive(true);
			m_currentHTState = "TapHazel";
			NUBroadcastMessenger<string,GameObject>.AddListener("TutorialEvent",TutorialHDLR);
			NUBroadcastMessenger<string,string,GameObject>.AddListener("PropItemAction",PropActionHDLR);
			Invoke("BeginTutorial",0.5f);
			m_isTutorialActive = true;
		}
	}

	void OnDestroy()
	{
		NUBroadcastMessenger<string,GameObject>.RemoveListener("TutorialEvent",TutorialHDLR);
		NUBroadcastMessenger<string,string,GameObject>.RemoveListener("PropItemAction",PropActionHDLR);
	}

	/// <summary>
	/// The two checks need different actions ("Placing", then "Placed"), so one call advances at
	/// most one step. For example, in TapHazel a "Placing" event moves to TappedHazel, and the
	/// second check fails because the action is not "Placed".
	/// </summary>
	public void PropActionHDLR(string action, string category, GameObject charmGO)
	{
		Debug.Log("Tutorial Action"+action);
		if(action == "Placing" && m_currentHTState == "TapHazel")
		{
			m_tutorialParticles.SetActive(false);
			NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Hints/003 VO LCH");
			m_currentHTState = "TappedHazel";
		}
		if(action == "Placed" && m_currentHTState == "TappedHazel")
		{
			NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Hints/008 VO LCH");
			m_currentHTState = "TapCouch";
			// The couch hint comes two seconds later, unless a "CastMagic" event in TapCouch
			// cancels it first.
			Invoke("TouchCouchState",2f);
		}

	}

	public void TouchCouchState()
	{
		m_catCouchParticles.SetActive(true);
		NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Hints/005 VO LCH");
	}

	public void TouchStarState()
	{
		// The particles are moved before they are activated, so they appear at the star, shifted
		// by m_particleOffest.
		m_tutorialParticles.transform.position = m_pullStar.transform.position+m_particleOffest; 
		m_tutorialParticles.SetActive(true);
		NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Hints/012 VO LCH");
	}

	public void TouchMusicState()
	{

		m_musicParticles.SetActive(true);
		NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Hints/007 VO LCH");
	}
	
	public void SelectStageState()
	{
		m_tutorialParticles.transform.position = m_levelChanger.transform.position+m_particleOffest;
		m_tutorialParticles.SetActive(true);
		NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Hints/009 VO LCH");
	}


	/// <summary>
	/// Scans every InteractiveCharmObject in the scene. If several have the id "hazel", the last
	/// one found decides the focus and the particle position. If none is found, the particles stay
	/// where they were when DelayedStart enabled them, and no hint plays.
	/// </summary>
	public void BeginTutorial()
	{
		if(m_currentHTState == "TapHazel")
		{
			InteractiveCharmObject[] charms = GameObject.FindObjectsOfType<InteractiveCharmObject> ();
			foreach(InteractiveCharmObject o in charms)
			{
				if(o.m_inventoryItemId  =="hazel")
				{
					m_currentFocusedGameObject = o.gameObject;
					m_tutorialParticles.transform.position = m_currentFocusedGameObject.transform.position + m_particleOffest; 
				}
			}
			if(m_currentFocusedGameObject !=null)
			{
				NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Hints/002 VO LCH");
			}
		}

	}

	/// <summary>
	/// Each branch needs both a state and a message, so one message advances one step. For example,
	/// TapCouch with "CastMagic" moves to TapMusic, and the next check then fails because it needs
	/// "TouchedMusic".
	/// </summary>
	public void TutorialHDLR(string msg, GameObject go)
	{
		Debug.Log("Cast MSG:"+msg);
		if(m_currentHTState == "TapCouch" && msg == "CastMagic")
		{
			m_catCouchParticles.SetActive(false);
			// Cancels the couch hint if it has not played yet; if it already played, the particles
			// it enabled are turned off just above.
			CancelInvoke("TouchCouchState");
			NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Hints/013 VO LCH");
			m_currentHTState = "TapMusic";
			Invoke("TouchMusicState",5f);
		}

		if(m_currentHTState == "TapMusic" && msg == "TouchedMusic")
		{
			NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Hints/020 VO LCH TK3");
			m_musicParticles.SetActive(false);
			CancelInvoke("TouchMusicState");
			 
			m_currentHTState = "TapStar";
			Invoke("TouchStarState",3f);

		} else if(m_currentHTState == "TapStar" && msg == "TouchedStar")
		{
			CancelInvoke("TouchStarState");
			// After "TouchedStar" the particles appear at the camera after 0.5 s and hide at 3 s.
			// SelectStageState then points them at the level changer after 25 s, unless
			// "TouchedLevel" arrives first.
			Invoke("HideParticles",3f);
			Invoke("ShowParticlesCamera",0.5f);
			m_currentHTState = "SelectLevel";
			Invoke("SelectStageState",25f);
		} else if(m_currentHTState == "SelectLevel" && msg == "TouchedLevel")
		{
			m_tutorialParticles.SetActive(false);
			// No particles or hint still due from an earlier step comes back once the tutorial is done.
			CancelInvoke();
			m_currentHTState = "DONE";
			m_isTutorialActive = false;
		}


	}

	/// <summary>
	/// Moves the shared particles to the camera position plus the offset; HideParticles turns them
	/// off again.
	/// </summary>
	void ShowParticlesCamera()
	{
		m_tutorialParticles.SetActive(true);
		m_tutorialParticles.transform.position = m_camera.transform.position + m_particleOffest; 
	}

	void HideParticles()
	{
		m_tutorialParticles.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
	
	}
}

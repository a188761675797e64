/*
 * Drives one scene of the memory game as a state machine in Update. The states run TITLE, START,
 * TUTORIAL, COUNTDOWN, WAITING, then PLAY once OnCountdownComplete is called, then ENDBEGIN (set
 * by the manager when all objects are complete), then ENDLOOP. Start first asks the manager to set
 * up the level, then caches camera, cauldron, spell and room objects. Only level 0 shows the title
 * intro and the scripted tutorial coroutine. Later levels jump straight to START and treat the
 * tutorial as done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class HazelMemoryGameController : MonoBehaviour 
{
    public MemoryGameStates mgs;
    Camera mCamera;
    GameObject cauldronExplode;
    GameObject cauldronExplodeEnd;
    GameObject badSpell;
    GameObject[] mmObjects;
    GameObject spellBounds;

    public GameObject WandUI;

    public float spawnTimer = 1.5f;
    public float titleDuration = 5f;

    float spawnCounter;

    Vector3 camOrigin;
    Quaternion camRotation;

    public Animator uiAnim;

    float titleDCounter;

    public float countdownDuration = 2.5f;

    float countdownDTimer;

    public GameObject hazel;
    WandUI wi;
    public GameObject uiSparkles;
    public GameObject uiSparkleCamera;

    void Start()
    {
        NUSingletonMonoBehaviour<HazelMemoryGameManager>.Instance.InitializeLevel();

        wi = WandUI.GetComponent<WandUI>();
        hazel = GameObject.Find("HazelMagicalMayhem");

        spellBounds = GameObject.Find("SpellBounds");
        mCamera = Camera.main;

        camOrigin = mCamera.transform.position;
        camRotation = mCamera.transform.rotation;

        cauldronExplode = GameObject.Find("CauldronPropExplode").transform.FindChild("Explode").gameObject;
        cauldronExplodeEnd = GameObject.Find("CauldronPropExplode").transform.FindChild("ExplodeEnd").gameObject;
        badSpell = Resources.Load("Particles/SpellTrailBad") as GameObject;

        // Populate copies the first Size - 1 entries of the room objects' array, in order, into
        // this array.
        mmObjects = new GameObject[spellBounds.GetComponent<RoomObjects>().Size - 1];

        uiSparkles.SetActive(false);
        uiSparkleCamera.SetActive(false);

        // The countdown fields are reloaded from the inspector durations, so each scene starts its
        // timings fresh.
        titleDCounter = titleDuration;
        countdownDTimer = countdownDuration;
        spawnCounter = spawnTimer;

        Populate();

        // Level 0 plays the title animation and leaves mgs at its current value. Other levels play
        // the delay animation and enter START directly, skipping TITLE.
        if(NUSingletonMonoBehaviour<HazelMemoryGameManager>.Instance.GetCurrentLevel() == 0)
        {
            uiAnim.Play("Title In",0, 0.0f);
        }
        else 
        {
            uiAnim.Play("UI MessyMagic Delay", 0, 0.0f);
            mgs = MemoryGameStates.START;
        } 
    }

    public void Populate() 
    {
        for (int i = 0; i < mmObjects.Length; ++i)
        {
            mmObjects[i] = spellBounds.GetComponent<RoomObjects>().roomObjects[i];
        }
    }

    public void SetGameState(MemoryGameStates state) 
    {
        mgs = state;
    }

    bool play_intro = true;
	// Update is called once per frame
	void Update () 
    {
        switch (mgs)
        {
            case MemoryGameStates.TITLE:
                mCamera.GetComponent<CameraTracking>().enabled = false;

                if (play_intro)
                {
                    // The intro voice line fires once, when the title timer drops below 3 seconds.
                    // With the default 5-second title that is about 2 seconds in, and play_intro
                    // keeps it from repeating.
                    if (titleDCounter < 3f)
                    {
                        if (NUSingletonMonoBehaviour<HazelMemoryGameManager>.Instance.GetCurrentLevel() == 0)
                        {
                            NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/VO/MM - 07 - Final");
                        }
                        play_intro = false;
                    }
                }

                titleDCounter -= Time.deltaTime;
                // When the title timer runs out, the state moves to START.
                if(titleDCounter < 0.0f)
                {
                    mgs = MemoryGameStates.START;
                }

                break;

            case MemoryGameStates.START:
                // The cauldron explosion is switched on once, on entering START.
                if(!cauldronExplode.activeSelf){
                    cauldronExplode.SetActive(true);
                }

                spawnCounter -= Time.deltaTime;
                // After spawnTimer (1.5 s by default) the camera starts tracking and Hazel reacts.
                // One bad spell trail leaves the cauldron toward each non-null room object, with a
                // 2-second timer.
                if(spawnCounter < 0f)
                {
                    mCamera.GetComponent<CameraTracking>().enabled = true;
                    
                    hazel.GetComponent<HazelMovement>().has = HazelAnimationStates.SURPRISE;
                    for (int i = 0; i < mmObjects.Length; ++i)
                    {
                        if(mmObjects[i] != null)
                        {
                            GameObject ds = Instantiate(badSpell, cauldronExplode.transform.position, Quaternion.identity) as GameObject;
                            ds.GetComponent<SpellTrailBehavior>().DefineObj = mmObjects[i];
                            ds.GetComponent<SpellTrailBehavior>().timer = 2f;
                        }
                    }

                    uiSparkles.SetActive(false);
                    uiSparkleCamera.SetActive(false);

                    // START sends the scene to TUTORIAL in the same frame the spell trails are
                    // launched, so this block runs once.
                    mgs = MemoryGameStates.TUTORIAL;
                }

                break;
            case MemoryGameStates.TUTORIAL:

                // Start tutorial co-routine
                if(!tutorialStarted && NUSingletonMonoBehaviour<HazelMemoryGameManager>.Instance.GetCurrentLevel() == 0) 
                {
                    StartCoroutine(Tutorial());
                    tutorialStarted = true;
                }
                else if(NUSingletonMonoBehaviour<HazelMemoryGameManager>.Instance.GetCurrentLevel() != 0)
                {
                    tutorialComplete = true;
                }

                if(tutorialComplete)
                {
                    mgs = MemoryGameStates.COUNTDOWN;
                }

                break;
                
            case MemoryGameStates.COUNTDOWN:

                countdownDTimer -= Time.deltaTime;
                // After countdownDuration (2.5 s by default) the wand is dropped and the UI
                // countdown starts. WAITING then does nothing until OnCountdownComplete switches
                // to PLAY.
                if(countdownDTimer < 0f)
                {
                    wi.DropWand();
                    uiAnim.SetTrigger("StartCountdown");
                    mgs = MemoryGameStates.WAITING;
                }
                break;

            case MemoryGameStates.WAITING:
                break;
                
            // Hacky walk animation thing
            case MemoryGameStates.PLAY:
                // PLAY sets Hazel's walk animation again on every frame.
                hazel.GetComponent<HazelMovement>().has = HazelAnimationStates.WALK;
                break;
            
            case MemoryGameStates.ENDBEGIN:
                // ENDBEGIN runs for one frame only, since it switches to ENDLOOP below. It swaps
                // the cauldron effects, shows the congratulations UI and sparkles, and plays the
                // closing voice line.
                mCamera.GetComponent<CameraTracking>().enabled = false;
                GameObject.Find("CauldronPropExplode").transform.FindChild("Cauldron Bubbles").gameObject.SetActive(false);
                cauldronExplode.SetActive(false);
                cauldronExplodeEnd.SetActive(true);
                uiAnim.SetTrigger("Congratulations");

                MessyMagic2DUI mmUI = uiAnim.gameObject.GetComponent<MessyMagic2DUI>();
                // Stars are drawn as the zero-based level plus one, so level 0 shows 1.
                mmUI.DrawStars(NUSingletonMonoBehaviour<HazelMemoryGameManager>.Instance.GetCurrentLevel() + 1);

                uiSparkles.SetActive(true);
                uiSparkleCamera.SetActive(true);
                
                mgs = MemoryGameStates.ENDLOOP;
                NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/VO/MM - 26 - Final");
                break;
            case MemoryGameStates.ENDLOOP:
                // Each frame moves the camera a deltaTime fraction of the remaining distance back
                // to the pose saved in Start. At 60 fps that is about 1/60 of the gap per frame,
                // so it eases in without snapping.
                mCamera.transform.position = Vector3.Lerp(mCamera.transform.position, camOrigin, 1f * Time.deltaTime);
                mCamera.transform.rotation = Quaternion.Slerp(mCamera.transform.rotation, camRotation, 1f * Time.deltaTime);
                hazel.GetComponent<HazelMovement>().has = HazelAnimationStates.SPIN;
                break;
        }
	}

    /// <summary>
    /// Plays the "GO" voice line and starts PLAY. Until this is called, the state machine stays in
    /// WAITING.
    /// </summary>
    public void OnCountdownComplete()
    {
        NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/VO/MM - 02 - Final - GO", 1f, 0);
        mgs = MemoryGameStates.PLAY;
    }

    // CO-ROUTINE TUTORIAL
    bool tutorialStarted = false;
	bool tutorialComplete = false;

	IEnumerator Tutorial()
    {
		Camera.main.GetComponent<AudioSource>().volume = 0.15f;

        NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/VO/MM - 03 - Final", 1f, 0);

		yield return new WaitForSeconds(8.4f);
		NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/VO/MM - 04 - Final", 1f, 0);
		yield return new WaitForSeconds(3f);

        List<MagicMessyMe> messyObjects = new List<MagicMessyMe>(GameObject.FindObjectsOfType<MagicMessyMe>());
        // Uses the third object in FindObjectsOfType order, so the scene needs at least three
        // MagicMessyMe objects.
        messyObjects[2].CastPositive(1);

		yield return new WaitForSeconds(1f);
		NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/VO/MM - 05 - Final", 1f, 0);
		yield return new WaitForSeconds(3.9f);
		NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/VO/MM - 06 - Final", 1f, 0);
		yield return new WaitForSeconds(0.5f);
		// Setting this lets Update move on to COUNTDOWN while the coroutine keeps running to
		// restore the volume.
		tutorialComplete = true;

		yield return new WaitForSeconds(2f);
		Camera.main.GetComponent<AudioSource>().volume = 1f;

		yield return null;
	}
}

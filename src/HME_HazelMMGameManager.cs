/*
 * Runs the memory game across scenes as a singleton. It holds a fixed list of twelve level
 * settings and listens for "GPEvent" gameplay events. InitializeLevel, which the scene controller
 * calls at its start, gathers the scene's MagicMessyMe objects, wand and room objects, gives each
 * object a random tap count, and starts a repeating bad spell. Each gameplay event then recounts
 * completed objects and feeds that ratio to the wand. When every object is done, it switches the
 * controller to its ending state and schedules GotoNextLevel. GotoNextLevel advances the level
 * index and loads the next scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Settings for one level; the cast frequencies and difficulty are not read anywhere.
/// </summary>
public class LevelState
{
    public string m_sLevelId;

    public int m_iDifficulty;

    public int m_iNumberOfProps;

    public float m_fPositiveCastFequency;

    public float m_fNegativeCastFrequency;

    /// <summary>
    /// Min and max form an inclusive range for how many casts each object needs, used by
    /// SetMagicMessyMeStats.
    /// </summary>
    public int m_iMinNumberOfObjectTaps;
    public int m_iMaxNumberOfObjectTaps;
}

public class HazelMemoryGameManager : NUSingletonMonoBehaviour<HazelMemoryGameManager>
{
    public List<LevelState> m_lLevelStates = new List<LevelState>();
    
    public HazelMemoryGameController m_oLevelController;

    public WandUI m_oWand;

    public RoomObjects m_sRoomObjects;

    public List<MagicMessyMe> m_lLevelMMMObjects = new List<MagicMessyMe>();
    /// <summary>
    /// Zero-based index into m_lLevelStates, advanced only by GotoNextLevel. Past the end,
    /// GetCurrentState reuses the last entry.
    /// </summary>
    public int m_currentLevel = 0;

    /// <summary>
    /// Counts handled gameplay events. It paces the bad spells (every tenth) and the random voice
    /// lines (every sixth).
    /// </summary>
    public int m_iTotalSpellCasts = 0;

    /// <summary>
    /// Set when every object in the stage is complete, and cleared again when the next level
    /// starts.
    /// </summary>
    bool m_stageComplete;

    /// <summary>
    /// StateOrder is not read anywhere.
    /// </summary>
    public int[] StateOrder = { 5, 6, 7, 8, 9 };

    public void Initialize()
    {
        // Paired with the RemoveListener in OnDestroy.
        NUBroadcastMessenger<string, GameObject>.AddListener("GPEvent", GameplayEventHandler);
        // PopulateLevelStates appends to the existing list rather than replacing it, so every call
        // to Initialize adds another twelve entries.
        InitializeLevelState();
        m_currentLevel = 0;
    }

    /// <summary>
    /// Builds the twelve levels in play order. Negative cast frequency falls from 10 to 2.5 and
    /// positive frequency rises from 2 to 7. The tap range widens from exactly 1 to between 2 and
    /// 4. The first six levels cycle MainRoom, HazelsRoom, Outdoors.
    /// </summary>
    private void PopulateLevelStates()
    {
        LevelState level1 = new LevelState();
        level1.m_sLevelId = "MainRoom";
        level1.m_iDifficulty = 1;
        level1.m_iNumberOfProps = 6;
        level1.m_fPositiveCastFequency = 2.0f;
        level1.m_fNegativeCastFrequency = 10f;
        level1.m_iMinNumberOfObjectTaps = 1;
        level1.m_iMaxNumberOfObjectTaps = 1;

        m_lLevelStates.Add(level1);

        LevelState level2 = new LevelState();
        level2.m_sLevelId = "HazelsRoom";
        level2.m_iDifficulty = 1;
        level2.m_iNumberOfProps = 6;
        level2.m_fPositiveCastFequency = 2.0f;
        level2.m_fNegativeCastFrequency = 9f;
        level2.m_iMinNumberOfObjectTaps = 1;
        level2.m_iMaxNumberOfObjectTaps = 1;

        m_lLevelStates.Add(level2);

        LevelState level3 = new LevelState();
        level3.m_sLevelId = "Outdoors";
        level3.m_iDifficulty = 1;
        level3.m_iNumberOfProps = 6;
        level3.m_fPositiveCastFequency = 2.0f;
        level3.m_fNegativeCastFrequency = 8f;
        level3.m_iMinNumberOfObjectTaps = 1;
        level3.m_iMaxNumberOfObjectTaps = 1;

        m_lLevelStates.Add(level3);


        LevelState level4 = new LevelState();
        level4.m_sLevelId = "MainRoom";
        level4.m_iDifficulty = 1;
        level4.m_iNumberOfProps = 6;
        level4.m_fPositiveCastFequency = 2.0f;
        level4.m_fNegativeCastFrequency = 7f;
        level4.m_iMinNumberOfObjectTaps = 1;
        // From this level on, an object may need up to two casts.
        level4.m_iMaxNumberOfObjectTaps = 2;

        m_lLevelStates.Add(level4);

        LevelState level5 = new LevelState();
        level5.m_sLevelId = "HazelsRoom";
        level5.m_iDifficulty = 1;
        level5.m_iNumberOfProps = 6;
        level5.m_fPositiveCastFequency = 2.0f;
        level5.m_fNegativeCastFrequency = 6f;
        level5.m_iMinNumberOfObjectTaps = 1;
        level5.m_iMaxNumberOfObjectTaps = 2;

        m_lLevelStates.Add(level5);

        LevelState level6 = new LevelState();
        level6.m_sLevelId = "Outdoors";
        level6.m_iDifficulty = 1;
        level6.m_iNumberOfProps = 6;
        level6.m_fPositiveCastFequency = 3.0f;
        level6.m_fNegativeCastFrequency = 5.5f;
        level6.m_iMinNumberOfObjectTaps = 1;
        level6.m_iMaxNumberOfObjectTaps = 2;

        m_lLevelStates.Add(level6);

        LevelState level7 = new LevelState();
        level7.m_sLevelId = "MainRoom";
        level7.m_iDifficulty = 1;
        level7.m_iNumberOfProps = 6;
        level7.m_fPositiveCastFequency = 4.0f;
        level7.m_fNegativeCastFrequency = 5f;
        // From this level on, every object needs at least two casts.
        level7.m_iMinNumberOfObjectTaps = 2;
        level7.m_iMaxNumberOfObjectTaps = 3;

        m_lLevelStates.Add(level7);

        LevelState level8 = new LevelState();
        level8.m_sLevelId = "HazelsRoom";
        level8.m_iDifficulty = 1;
        level8.m_iNumberOfProps = 6;
        level8.m_fPositiveCastFequency = 4.0f;
        level8.m_fNegativeCastFrequency = 4.5f;
        level8.m_iMinNumberOfObjectTaps = 2;
        level8.m_iMaxNumberOfObjectTaps = 3;

        m_lLevelStates.Add(level8);

        LevelState level9 = new LevelState();
        level9.m_sLevelId = "MainRoom";
        level9.m_iDifficulty = 1;
        level9.m_iNumberOfProps = 6;
        level9.m_fPositiveCastFequency = 4.0f;
        level9.m_fNegativeCastFrequency = 4f;
        level9.m_iMinNumberOfObjectTaps = 2;
        level9.m_iMaxNumberOfObjectTaps = 3;

        m_lLevelStates.Add(level9);

        LevelState level10 = new LevelState();
        level10.m_sLevelId = "MainRoom";
        level10.m_iDifficulty = 1;
        level10.m_iNumberOfProps = 6;
        level10.m_fPositiveCastFequency = 5.0f;
        level10.m_fNegativeCastFrequency = 3.5f;
        level10.m_iMinNumberOfObjectTaps = 2;
        // From this level on, an object may need up to four casts.
        level10.m_iMaxNumberOfObjectTaps = 4;

        m_lLevelStates.Add(level10);

        LevelState level11 = new LevelState();
        level11.m_sLevelId = "HazelsRoom";
        level11.m_iDifficulty = 1;
        level11.m_iNumberOfProps = 6;
        level11.m_fPositiveCastFequency = 6.0f;
        level11.m_fNegativeCastFrequency = 3.0f;
        level11.m_iMinNumberOfObjectTaps = 2;
        level11.m_iMaxNumberOfObjectTaps = 4;

        m_lLevelStates.Add(level11);

        LevelState level12 = new LevelState();
        level12.m_sLevelId = "MainRoom";
        level12.m_iDifficulty = 1;
        level12.m_iNumberOfProps = 6;
        level12.m_fPositiveCastFequency = 7.0f;
        level12.m_fNegativeCastFrequency = 2.5f;
        level12.m_iMinNumberOfObjectTaps = 2;
        level12.m_iMaxNumberOfObjectTaps = 4;

        m_lLevelStates.Add(level12);
        
    }

    private void Awake()
    {
        base.Awake();
        gameObject.name = "HazelMemoryGameManagerSingleton";
        // The level list is filled here in Awake, ahead of InitializeLevel, which reads it through
        // GetCurrentState.
        Initialize();
    }

    private void OnDestroy()
    {
        NUBroadcastMessenger<string, GameObject>.RemoveListener("GPEvent", GameplayEventHandler);
    }

    private void InitializeLevelState()
    {
        PopulateLevelStates();
    }

    public int GetCurrentLevel() { return m_currentLevel; }

    private LevelState GetCurrentState()
    {
        // fall back to last state if we're out of bound
        if (m_lLevelStates.Count <= m_currentLevel)
        {
            // With twelve states and m_currentLevel at 15, Count (12) <= 15, so index 11, the last
            // level, is used.
            return m_lLevelStates[m_lLevelStates.Count-1];
        }

        return m_lLevelStates[m_currentLevel];
    }

    public bool IsStageComplete()
    {
        return m_stageComplete;
    }

    public void GotoNextLevel()
    {
        // The scene index wraps every nine levels: level 1 loads scene 6, level 8 loads 13 and
        // level 9 loads 5 again. GetCurrentState, meanwhile, stays on the last settings once the
        // level passes 11.
        m_currentLevel++;
        m_stageComplete = false;
        LoadingScreen.LoadScene(5 + m_currentLevel % 9, 1);
    }

    private void PlayRandomSound()
    {
        // The integer max is exclusive, so the clip number runs from 14 through 24.
        int rand = UnityEngine.Random.Range(14, 25);

        string soundstring = "Sound/VO/MM - " + rand + " - Final";

        NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play(soundstring, 1f, 0);
    }

    void GameplayEventHandler(string evnt, GameObject go)
    {
        // The check runs before the counter is incremented, so the 1st, 11th, 21st and later
        // events each set off a bad spell (counts 0, 10, 20 before the increment).
        if (m_iTotalSpellCasts % 10 == 0)
        {
            CastBadSpell();
        }

        int completedCount = 0;
        m_iTotalSpellCasts++;

        foreach(MagicMessyMe magicMessyMe in m_lLevelMMMObjects) 
        {
            if (IsMessyMeComplete(magicMessyMe)) 
            {
                completedCount++;
            }
        }

        // Three of six objects complete gives 0.5. With no objects the division yields NaN, but
        // the test below is then 0 == 0, so the stage counts as complete.
        float progress = (float)completedCount / (float)m_lLevelMMMObjects.Count;
        
        Debug.Log("+++++++++++++++++OBJ Complete:++++++++++++++++++++++" + completedCount);
        Debug.Log("+++++++++++++++++Progress:++++++++++++++++++++++" + progress);

        if (completedCount == m_lLevelMMMObjects.Count)
        {
            UpdateWandProgressState(1f);
            
            // Moves the scene controller into its ending sequence, which it plays out over the
            // following frames.
            m_oLevelController.SetGameState(MemoryGameStates.ENDBEGIN);

            NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/sfxGameWin");

            m_stageComplete = true;

            // timeout's it get's called a few times in scene, normally cast positive are called one by one. This force directly the ending event. 
            foreach (MagicMessyMe ins in GameObject.FindObjectsOfType<MagicMessyMe>())
            {
                
                ins.CastPositive(ins.requiredMagicCasts);
            }
            // CancelInvoke stops every pending Invoke on this component. That includes the
            // repeating CastBadSpell from InitializeLevel and any earlier GotoNextLevel, so only
            // one level change stays queued.
            CancelInvoke();
            // The five-second delay gives the ending sequence time to play before the next scene
            // loads.
            Invoke("GotoNextLevel", 5f);
        }
        else
        {
            UpdateWandProgressState(progress);

            // Voice lines play on the 6th, 12th, 18th and later casts, and only while the stage is
            // still unfinished.
            if (m_iTotalSpellCasts % 6 == 0)
			{
             	PlayRandomSound();
			}        
        }
    }

    private void UpdateWandProgressState(float progress)
    {
        m_oWand.progress = progress;
    }

    public void InitializeLevel()
    {
        InitializeLevelMagicMessyMeObjects();
       
        // The controller, wand and room objects are looked up anew in each loaded scene.
        // GameplayEventHandler and CastBadSpell rely on them, so this method must run before
        // those.
        m_oLevelController = GameObject.FindObjectOfType<HazelMemoryGameController>();
        m_oWand = GameObject.FindObjectOfType<WandUI>();
        UpdateWandProgressState(0f);

        m_sRoomObjects = GameObject.FindObjectOfType<RoomObjects>();

        foreach(MagicMessyMe mmmObj in m_lLevelMMMObjects) 
        {
            // Each object draws its own required cast count from the current level's tap range.
            SetMagicMessyMeStats(mmmObj, GetCurrentState());
        }
        // The first bad spell comes after 5 seconds and then one every 5 seconds, until
        // CancelInvoke runs on stage completion.
        InvokeRepeating("CastBadSpell", 5f, 5f);
    }

    private void CastBadSpell()
    {
        // Always uses the last entry of the room object array. Its child named "Explode" is
        // activated, and its Deactivate and CreateParticle components are enabled.
        GameObject go = m_sRoomObjects.roomObjects[m_sRoomObjects.roomObjects.Length -1];
        go.transform.FindChild("Explode").gameObject.SetActive(true);
        go.transform.FindChild("Explode").GetComponent<Deactivate>().enabled = true;
        go.transform.FindChild("Explode").GetComponent<CreateParticle>().enabled = true;
    }
    private void InitializeLevelMagicMessyMeObjects()
    {
        m_lLevelMMMObjects.Clear();
        // The list is rebuilt from every active MagicMessyMe in the scene, so objects from a
        // previous scene are not carried over.
        m_lLevelMMMObjects = new List<MagicMessyMe>(GameObject.FindObjectsOfType<MagicMessyMe>());
    }
        
    private void SetMagicMessyMeStats(MagicMessyMe mmmobj, LevelState state)
    {
        // The integer max is exclusive, so one is added to let taps range from min to max.
        mmmobj.requiredMagicCasts = UnityEngine.Random.Range(state.m_iMinNumberOfObjectTaps, state.m_iMaxNumberOfObjectTaps + 1);
    }

    private bool IsMessyMeComplete(MagicMessyMe mmmobj)
    {
        return mmmobj.ProgressStateComplete();
    }

    private void ResetLevelState()
    {
    }
}

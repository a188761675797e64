/*
 * Switches the scene between play and edit modes when a GameMode message arrives. Each switch
 * toggles the gameplay HUD, the level editor object and the editor flags in GlobalDataStore. When
 * LoadAndSaveLevelData is set, the saved level's objects are spawned in Awake, and the level is
 * saved each time play resumes from editing. Start always puts the scene in play mode first.
 */
using UnityEngine;

public class EditorSceneController : MonoBehaviour {
    public GameObject character;
    public GameObject gamePlayHUD;
    public GameObject levelEditor;
    public bool LoadAndSaveLevelData;

	void Awake()
	{
		NUBroadcastMessenger<string>.AddListener("GameMode", GameModeChanged);
		LoadLevelObjects();
	}

    void Initialize()
    {
        NUSingleton<GlobalDataStore>.Instance.m_EditorMode = false;
        gamePlayHUD.SetActive(true);
        levelEditor.SetActive(false);
    }

	// Use this for initialization
	void Start () 
	{
		Initialize();
	}
   /// <summary>
   /// An unrecognised character ID falls back to Dan; the chosen name becomes the resource path
   /// under Characters/.
   /// </summary>
   void SpawnPlayerAtCamera()
    {
        string selectedPlayer = "Dan";
        switch (NUSingleton<GlobalDataStore>.Instance.m_currentPlayerCharacterID)
        {
            case "Jack":
                selectedPlayer = "Jack";
                break;
            case "Dan":
                selectedPlayer = "Dan";
                break;
            case "Max":
                selectedPlayer = "Max";
                break;
            default:
                
                break;
        }

        // The spawn point takes the camera's x and z and uses the near clip distance as the
        // height.
        Vector3 positionSpawn = new Vector3(Camera.main.transform.position.x, Camera.main.nearClipPlane, Camera.main.transform.position.z);
        character = (GameObject)Instantiate(Resources.Load("Characters/" + selectedPlayer, typeof(GameObject)));
        character.transform.position = positionSpawn;
        
    }
    public void GameModeChanged(string mode)
    {
        // Each branch only runs on a real mode change, so a repeated PlayLevel does not save again
        // and a repeated EditLevel does not reset the physics objects.
        if (mode == "PlayLevel" && NUSingleton<GlobalDataStore>.Instance.m_EditorMode)
        {

            if (LoadAndSaveLevelData)
            {

                NUSingleton<NULevelBuilder>.Instance.SaveSavableGameObjects();
                NUSingleton<NULevelBuilder>.Instance.SaveLevels();
            }
            NUBroadcastMessenger<bool>.Broadcast("VehicleEnabled", true);
            NUSingleton<GlobalDataStore>.Instance.m_EditorMode = false;
            gamePlayHUD.SetActive(true);
            levelEditor.SetActive(false);
        }
        else if (mode == "EditLevel" && !NUSingleton<GlobalDataStore>.Instance.m_EditorMode)
        {       
            NUBroadcastMessenger.Broadcast("ResetPhysicsObjects");
            // Entering the editor always starts with delete mode turned off.
            NUSingleton<GlobalDataStore>.Instance.m_EditorDeleteMode = false;
            NUBroadcastMessenger<bool>.Broadcast("VehicleEnabled", false);
            NUSingleton<GlobalDataStore>.Instance.m_EditorMode = true;
            gamePlayHUD.SetActive(false);
            levelEditor.SetActive(true);
        }
       
    }
    public void RemovePlayer()
    {
        Destroy(character);
        character = null;
    }
    /// <summary>
    /// Only the first loaded level is spawned; if no level is loaded, nothing happens.
    /// </summary>
    public void LoadLevelObjects()
    {
        if (!LoadAndSaveLevelData)
            return;
        NUSingleton<NULevelBuilder>.Instance.LoadLevels();
        if (NUSingleton<NULevelBuilder>.Instance.levels.Count == 0)
            return;
        NULevel level = NUSingleton<NULevelBuilder>.Instance.levels[0];
        foreach (NULevelAsset levelAsset in level.levelAssets)
        {
            NUItem item = NUSingleton<NUItemDatabase>.Instance.GetItemById(levelAsset.id);
            // An asset with an unknown ID is skipped; the later assets still load.
            if (item == null)
                continue;
            foreach (NUAssetContainer container in item.assets)
            {
                if (container.id == NUAssetContainer.Identifier.Prefab)
                {

                    GameObject itemInstance = (GameObject)Instantiate(Resources.Load(container.assetRef, typeof(GameObject)));
                    // The object is marked with its item ID and as savable. GlobalDataStore uses
                    // that mark to count it when the Added broadcast below arrives.
                    PStoreObject store = itemInstance.AddComponent<PStoreObject>();
                    store.prefabID = levelAsset.id;
                    store.CanSave = true;
                    float additionalYSpawn = 0;
                    // Objects with a rigidbody spawn 2 units above their saved position, so a
                    // saved height of 1 becomes 3.
                    if (itemInstance.rigidbody != null)
                        additionalYSpawn = 2;
                    itemInstance.transform.position = new Vector3(levelAsset.position.x, levelAsset.position.y+additionalYSpawn, levelAsset.position.z);
                    itemInstance.transform.rotation = Quaternion.Euler(levelAsset.rotation);
                    NUBroadcastMessenger<string, GameObject>.Broadcast("PhysicsObjectAction", "Added", itemInstance);
                }
            }
        }
    }

    void OnDestroy()
    {
        NUBroadcastMessenger<string>.RemoveListener("GameMode", GameModeChanged);
    }
}

/*
 * Spawns the player character prefab from Resources by the stored character ID, puts it and every
 * descendant on layer 2, and gives it to the editor scene controller when one is set.
 */
using UnityEngine;
public class CharacterSpawnPoint : MonoBehaviour {

	public EditorSceneController	esController;

	void Awake() 
	{
		// Any ID other than Jack, Dan or Max falls back to Dan.
		string chracterName = "Dan";
		switch (NUSingleton<GlobalDataStore>.Instance.m_currentPlayerCharacterID) {
			case "Jack":
				chracterName = "Jack";
				break;
			case "Dan":
				chracterName = "Dan";
				break;
			case "Max":
				chracterName = "Max";
				break;
		}

		GameObject player = (GameObject)Instantiate(Resources.Load("Characters/"+chracterName, typeof(GameObject)));
	
		int playerLayer = 2;
		SetLayersRecursively(player, playerLayer);
		if (esController != null) esController.character = player;
	}

	public static void SetLayersRecursively(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			SetLayersRecursively(child.gameObject, layer);
		}
	}

	void Start () {
	}
	
}

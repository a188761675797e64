/*
 * Holds game-wide flags used by the editor and menu controllers, plus a count of editor objects
 * per prefab ID. The constructor subscribes to character, editor button and physics object
 * messages, so the flags and counts change as those broadcasts arrive.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A singleton containing important data for the game which can be called at any time.
/// </summary>
[System.Serializable]
public class GlobalDataStore : NUSingleton<GlobalDataStore> 
{
	public string m_currentPlayerCharacterID;
	public bool m_WorldItemInteration;
    public bool m_EditorMode;
	public bool m_EditorDeleteMode;
    public bool m_isSelectingLevels;
	public Dictionary<string,int> m_EditorObjectList =  new Dictionary<string, int>();
	
	public GlobalDataStore()
	{
		NUBroadcastMessenger<string>.AddListener("CharacterClicked", SetCurrentCharacter);
		NUBroadcastMessenger<string>.AddListener("EditorClicked", EditorButtonHDLR);
		NUBroadcastMessenger<string, GameObject>.AddListener("PhysicsObjectAction", PhysicsObjectAction);
	}
	public void ResetEditorObjectList()
	{
		m_EditorObjectList.Clear();
	}
	
	/// <summary>
	/// Only objects that carry a PStoreObject are counted, keyed by their prefab ID. Added twice
	/// and then Removed once for the same ID leaves a count of 1.
	/// </summary>
	private void PhysicsObjectAction(string action, GameObject go)
	{
		if(go == null)
			return;

		PStoreObject store = go.GetComponent<PStoreObject>();
		if(store == null)
			return;
		if(action == "Added")
		{
			AddObjectToEditorList(store.prefabID,1);
		}
		else if(action == "Removed")
		{
			RemoveObjectFromEditorList(store.prefabID,1);
		}
	}
	public void AddObjectToEditorList(string id, int amount)
	{

		if(m_EditorObjectList.ContainsKey(id))
		{
			Debug.Log("Object that is added:" + amount);
			m_EditorObjectList[id] +=amount;
		}
		else
		{
			Debug.Log("Object that is added:" + amount);
			m_EditorObjectList.Add(id,amount);
		}

	}
	/// <summary>
	/// Unknown IDs are ignored, and a count never goes below zero.
	/// </summary>
	public void RemoveObjectFromEditorList(string id ,int amount)
	{
		if(m_EditorObjectList.ContainsKey(id))
		{
			if(m_EditorObjectList[id] > 0)
				m_EditorObjectList[id]--;
		}
	}

	/// <summary>
	/// Returns 0 for an ID that was never added.
	/// </summary>
	public int GetNumberOfEditorObjectsforID(string id)
	{
		Debug.LogWarning("LOOKING FOR KEY:" + id);
		if(m_EditorObjectList.ContainsKey(id))
		{
			return m_EditorObjectList[id];
		}
		return 0;
	}
	public void Initialize()
	{
	}
	
	
	public void EditorButtonHDLR(string btn)
	{
		if(btn == "DeleteButton")
		{
			// Each DeleteButton press turns delete mode on or off.
			m_EditorDeleteMode = !m_EditorDeleteMode;
		}
	}
	
	public void SetCurrentCharacter(string character)
	{
		m_currentPlayerCharacterID = character;
		Debug.LogWarning("Character Selected:" + m_currentPlayerCharacterID);
	}
	
	~GlobalDataStore()
	{
		NUBroadcastMessenger<string>.RemoveListener("CharacterClicked", SetCurrentCharacter);
		NUBroadcastMessenger<string>.RemoveListener("EditorClicked", EditorButtonHDLR);
		NUBroadcastMessenger<string, GameObject>.RemoveListener("PhysicsObjectAction", PhysicsObjectAction);
	}
}

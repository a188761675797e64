/*
 * Captures the scene's PStoreObject instances as one level, writes the level list to Levels.json
 * in persistent storage, and reads that file back. SaveSavableGameObjects gathers the objects and
 * passes them to SaveLevelGameObjectList. That method replaces levels with a single new level
 * holding one NULevelAsset per object. Saving wraps each level's JSON string in a levels array,
 * the same string-in-array format NULevel uses for its assets.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using MiniJSON;


public class NULevelBuilder : NUSingleton<NULevelBuilder> 
{ 
	public List<NULevel> levels;

	
	public NULevelBuilder()
	{
		levels = new List<NULevel>();
	
	}
	
	
	public void SaveSavableGameObjects()
	{
		List<GameObject> gameObjectList = new List<GameObject>();
		PStoreObject[] objectArray;
		// FindObjectsOfType returns only active objects, so inactive ones are not saved.
		objectArray = UnityEngine.Object.FindObjectsOfType(typeof(PStoreObject)) as PStoreObject[];
		foreach(PStoreObject pstoreObject in objectArray)
		{
			gameObjectList.Add(pstoreObject.gameObject);
		}
		
		SaveLevelGameObjectList(gameObjectList);
	}
	
	public void SaveLevelGameObjectList(List<GameObject> gameObjectList)
	{
		// Any loaded or added levels are discarded; the new level has a null id, name, description
		// and fName.
		levels.Clear();
		
		NULevel level =  new NULevel();
		
		levels.Add(level);
		
		foreach (GameObject gameObject in gameObjectList)
		{
			PStoreObject pStoreObject = gameObject.GetComponent<PStoreObject>();
			
			if (pStoreObject != null)
			{
				NULevelAsset asset = new NULevelAsset(pStoreObject.prefabID, gameObject.transform);
				level.AddLevelAsset(asset);
			}
			
			// The file is rewritten after each object, so the last write holds every asset; with
			// an empty list nothing is written.
			SaveLevels();
		}
	}
	
	
	public NULevel GetLevelById(string id)
	{
		foreach (NULevel level in levels)
		{
			if (level.id == id)
			{
				return level;
			}
		}
		
		return null;
	}
	
	public void AddItemToDB(NULevel level)
	{
		levels.Add(level);
	}
	
	public void RemoveLevelById(string id)
	{
		NULevel level = GetLevelById(id); 
		levels.Remove(level);
	}
	
	public void SaveLevelsToPStore(string fileName)
	{
		Dictionary<string,object> dictionary = new Dictionary<string, object>();
		
		List<object> levelList = new List<object>();
		
		
		string file = Application.persistentDataPath + "/" + fileName;
		StreamWriter sr = File.CreateText(file);
		
		Debug.Log("Levels File Saved:" + fileName);
		Debug.Log("Level File Content:" + file);
		
		foreach (NULevel level in levels)
		{
			string serializedItemJson = level.SerializeToJSON();
			levelList.Add(serializedItemJson);
		}
		
		dictionary["levels"] = levelList;
		
		
		String jsonString = Json.Serialize(dictionary); 
		sr.WriteLine(jsonString);
		Debug.Log(jsonString);
		
		
		sr.Close();
		
	}
	
	
	public void SaveLevels()
	{
		Debug.Log("SavingLevelFile");
		SaveLevelsToPStore("Levels.json");
	}
	
	public void LoadLevels()
	{
		Debug.Log("LoadingLevelFile");
		LoadLevelsFromPStore("Levels.json");
	}
	
	public void LoadLevelsFromPStore(string fileName)
	{
		Debug.Log("File Reading file");
		
		string file = Application.persistentDataPath + "/" + fileName;
		
		string contents = null;
		if (File.Exists(file)) 
		{
			contents = File.ReadAllText(file);
		}
		
		// A missing file leaves levels unchanged; levels that are found are appended without
		// clearing the list.
		if (contents == null)
		{
			return;
		}
		
		Dictionary<string,object> dictionary = Json.Deserialize(contents) as Dictionary<string,object>;
		
		
		List<object> itemList = (List<object>)dictionary["levels"];
		
		foreach (object itemStr in itemList)
		{
			NULevel level = NULevel.DeserializeFromJSON((string)itemStr);
			levels.Add(level);
		}
		
		
		
	}
}

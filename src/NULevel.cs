/*
 * Holds one level's descriptive fields and its placed assets, and converts them to and from JSON.
 * Each asset is serialized to its own JSON string and stored as a string element of the assets
 * array. DeserializeFromJSON therefore reads those strings back and parses each one again with
 * NULevelAsset.DeserializeFromJSON.
 */
using UnityEngine;
using System.Collections.Generic;

using MiniJSON;

public class NULevel
{
	public string id;
	public string name;
	public string description;
	public string fName;  //filename
	public List<NULevelAsset> levelAssets;
	
	
	public NULevel()
	{
		levelAssets = new List<NULevelAsset>();
	}
	
	public void AddLevelAsset(NULevelAsset asset)
	{
		levelAssets.Add(asset);
	}
	
	
	public string SerializeToJSON()
	{
		Dictionary<string,object> dictionaryEntry = new Dictionary<string,object>();
		
		dictionaryEntry["id"] = id; 
		dictionaryEntry["name"] = name; 
		dictionaryEntry["description"] = description; 
		dictionaryEntry["fName"] = fName; 
		
		List<object> assetList = new List<object>();
		
		foreach (NULevelAsset asset in levelAssets)
		{
			assetList.Add(asset.SerializeToJSON());
		}
		
		dictionaryEntry["assets"] = assetList; 
		
		string jsonDictionaryEntry = Json.Serialize(dictionaryEntry); 
		
		return jsonDictionaryEntry;
	}
	
	
	public static NULevel DeserializeFromJSON(string jsonString)
	{
		Dictionary<string,object> dictionary = Json.Deserialize(jsonString) as Dictionary<string,object>;
		
		NULevel level = new NULevel();
		
		level.id = (string)dictionary["id"];
		level.name = (string)dictionary["name"];
		level.description = (string)dictionary["description"];
		level.fName = (string)dictionary["fName"];
		
		
		// The assets array must exist and hold strings, as SerializeToJSON writes them; assets are
		// appended in file order.
		List<object> assetList = (List<object>)dictionary["assets"];
		
		foreach (object itemStr in assetList)
		{
			NULevelAsset asset = NULevelAsset.DeserializeFromJSON((string)itemStr);
			level.levelAssets.Add(asset);
		}
		
		return level;
	}
}

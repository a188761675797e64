/*
 * Records where one prefab instance sits in a scene, and converts that record to and from a flat
 * JSON object of nine numbers plus id and meta. The Transform constructor captures the state;
 * DeserializeFromJSON uses the parameterless one and fills every field from the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using MiniJSON;

public class NULevelAsset
{
	public string id;  // id is same as prefab id
	/// <summary>
	/// Neither constructor sets this; it stays null unless assigned and is saved as it is.
	/// </summary>
	public string meta;
	public Vector3 rotation;
	public Vector3 position;
	public Vector3 scale;
	
	
	public NULevelAsset(string itemId, Transform transform)
	{
		id = itemId;
		// Position is in world space while scale is local, and rotation is kept as Euler angles in
		// degrees.
		position = transform.position;
		rotation = transform.rotation.eulerAngles;
		scale = transform.localScale;
	}
	
	public NULevelAsset()
	{}
	
	
	public string SerializeToJSON()
	{
		Dictionary<string,object> dictionaryEntry = new Dictionary<string,object>();
		
		dictionaryEntry["id"] = id; 
		dictionaryEntry["meta"] = meta; 
		dictionaryEntry["positionX"] = position.x; 
		dictionaryEntry["positionY"] = position.y; 
		dictionaryEntry["positionZ"] = position.z; 
		
		dictionaryEntry["rotationX"] = rotation.x; 
		dictionaryEntry["rotationY"] = rotation.y; 
		dictionaryEntry["rotationZ"] = rotation.z; 
		
		dictionaryEntry["scaleX"] = scale.x; 
		dictionaryEntry["scaleY"] = scale.y; 
		dictionaryEntry["scaleZ"] = scale.z; 
		
		string jsonDictionaryEntry = Json.Serialize(dictionaryEntry); 
		
		return jsonDictionaryEntry;
	}
	
	
	public static NULevelAsset DeserializeFromJSON(string jsonString)
	{
		Dictionary<string,object> dictionary = Json.Deserialize(jsonString) as Dictionary<string,object>;
		
		NULevelAsset asset = new NULevelAsset();
		asset.id = (string)dictionary["id"];
		asset.meta = (string)dictionary["meta"];
		Vector3 position;
		position = new Vector3();
		Vector3 scale;
		scale = new Vector3();
		Vector3 rotation;
		rotation = new Vector3();
		
		// Convert.ToSingle accepts whichever numeric type MiniJSON produced, whether the number
		// was written as a whole or a fractional value.
		position.x = Convert.ToSingle(dictionary["positionX"]); 
		position.y = Convert.ToSingle(dictionary["positionY"]); 
		position.z = Convert.ToSingle(dictionary["positionZ"]); 
		
		asset.position = position;
		
		rotation.x = Convert.ToSingle(dictionary["rotationX"]); 
		rotation.y = Convert.ToSingle(dictionary["rotationY"]); 
		rotation.z = Convert.ToSingle(dictionary["rotationZ"]); 
		
		asset.rotation = rotation;
		
		
		scale.x = Convert.ToSingle(dictionary["scaleX"]); 
		scale.y = Convert.ToSingle(dictionary["scaleY"]); 
		scale.z = Convert.ToSingle(dictionary["scaleZ"]); 
		
		asset.scale = scale;
		
		
		return asset;
	}
}

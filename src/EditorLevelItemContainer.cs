/*
 * One placed-item record, written to and read from a flat JSON object with keys ItemID,
 * MountPointID and MagicStateIndex.
 */
using System;
using MiniJSON;
using System.Collections.Generic;

	public class EditorLevelItemContainer
	{
	    public string itemId;
	    public string mountPointId;
		public int magicMeStateIndex;
	    public EditorLevelItemContainer()
	    {
	
	    }
	    public string SerializeToJSON()
	    {
	        Dictionary<string, object> holder = new Dictionary<string, object>();
	        holder["ItemID"] = itemId;
	        holder["MountPointID"] = mountPointId;
	        holder["MagicStateIndex"] = magicMeStateIndex;
	        return Json.Serialize(holder);
	    }
	    
	    public static EditorLevelItemContainer DeserializeFromJSON(string jsonString)
	    {
	        EditorLevelItemContainer container=new EditorLevelItemContainer();
	        // All three keys must be present, since a missing key makes the dictionary indexer
	        // throw.
	        Dictionary<string, object> dictionary = Json.Deserialize(jsonString) as Dictionary<string, object>;
	        container.itemId= (string)dictionary["ItemID"];
	        container.mountPointId = (string)dictionary["MountPointID"];
	        // Convert.ToInt32 accepts whichever numeric type the parser returns for the number.
	        container.magicMeStateIndex = Convert.ToInt32(dictionary["MagicStateIndex"]);
	        return container;
	    }
	}

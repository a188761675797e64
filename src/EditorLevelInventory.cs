/*
 * Singleton holding a catalogue of NUItem entries, searchable by id, category or tag, and
 * per-level lists of placed-item records pairing an item id with a mount point id and state index.
 * Placing an item updates that level's record for the item or appends one. Saving writes all
 * levels as one JSON object under Application.persistentDataPath; loading rebuilds the lists from
 * it, but does nothing while any records are held, so LoadPersistentItems clears them first. A
 * missing file marks the first launch instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using MiniJSON;

public class EditorLevelInventory : NUSingleton<EditorLevelInventory>{


    public List<NUItem> items;
	/// <summary>
	/// Level key to its placed records; GetLevelItemList and GetItemsByLevel return these stored
	/// lists, so changes made by callers change this state.
	/// </summary>
	Dictionary<string, List<EditorLevelItemContainer>> placedItems;
    /// <summary>
    /// Set to true only by LoadInventoryFromPersistentStore when the save file is absent; this
    /// class never sets it back to false.
    /// </summary>
    public bool m_bIsFistLaunch;

    public EditorLevelInventory()
    {
        items = new List<NUItem>();
        placedItems = new Dictionary<string, List<EditorLevelItemContainer>>();
    }

    /// <summary>
    /// Linear scan returning the first catalogue item whose id matches, or null when none does.
    /// </summary>
    public NUItem    GetItemById(string id)
    {
        foreach (NUItem item in items)
        {
            if (item.id == id)
                return item;

        }
        return null;
    }

	/// <summary>
	/// Example: placing chair on mp2 with state 1, then on mp5 with state 0, in one level leaves a
	/// single chair record holding mp5 and 0.
	/// </summary>
	public void PlaceItem(string level,string objectId, string mountPointId,int magicStateIndex)
	{
		if(placedItems.ContainsKey(level)==false)
		{
			placedItems[level]=new List<EditorLevelItemContainer>();
		}
		
		EditorLevelItemContainer levelItemContainerFound=null;
		foreach(EditorLevelItemContainer levelItemContainer in placedItems[level])
		{
			if(levelItemContainer.itemId==objectId)
			{
				levelItemContainerFound=levelItemContainer;
			}
		}
		if(levelItemContainerFound==null)
		{
			levelItemContainerFound=new EditorLevelItemContainer();
			levelItemContainerFound.itemId=objectId;
			placedItems[level].Add(levelItemContainerFound);
		}
		
		levelItemContainerFound.mountPointId=mountPointId;
		levelItemContainerFound.magicMeStateIndex=magicStateIndex;
	}
	
    /// <summary>
    /// An unknown level is ignored; otherwise the last record matching objectId is removed, and
    /// when none matches, the call removes nothing.
    /// </summary>
    public void    RemoveItem(string level, string objectId)
    {
        if (placedItems.ContainsKey(level) == false)
        {
            return;
        }
		EditorLevelItemContainer levelItemContainerFound=null;
		foreach(EditorLevelItemContainer levelItemContainer in placedItems[level])
		{
            if (objectId == levelItemContainer.itemId)
			{
				levelItemContainerFound=levelItemContainer;
			}
		}
		
		placedItems[level].Remove(levelItemContainerFound);
    }
	public List<EditorLevelItemContainer> GetLevelItemList(string level)
	{
		if(placedItems.ContainsKey(level))
		{
			return placedItems[level];
		}
		return null;
	}
	
	/// <summary>
	/// Unlike RemoveItem this reads placedItems[level] directly, so the level must already have a
	/// list or the dictionary indexer throws KeyNotFoundException.
	/// </summary>
	public void RemovedPlacedItem(string level, string objectId)
	{
		EditorLevelItemContainer levelItemContainerFound=null;
		foreach(EditorLevelItemContainer levelItemContainer in placedItems[level])
		{
			if(levelItemContainer.itemId==objectId)
			{
				levelItemContainerFound=levelItemContainer;
			}
		}
		if(levelItemContainerFound!=null)
		{
			placedItems[level].Remove(levelItemContainerFound);
		}
	}
	
	public void MovePlacedItem(Transform tranform, string id)
	{
		
	}
    public List <EditorLevelItemContainer>  GetItemsByLevel(string level)
    {
		
		if(placedItems.ContainsKey(level))
		{
			return placedItems[level];
		}
		return null;
    }
    /// <summary>
    /// An item is added once for each of its categories with this id, so duplicates appear when an
    /// item lists the same category twice.
    /// </summary>
    public List<NUItem> GetItemsByCategory(string category)
    {
        List<NUItem> found = new List<NUItem>();
        foreach (NUItem item in items)
        {
            foreach (NUInventoryCategory item_cat in item.categories)
            {
                if (category == item_cat.id)
                {
                    found.Add(item);
                }
            }
        }
        return found;
    }
    public List<NUItem> GetItemsByTag(string tag)
    {
        List<NUItem> found = new List<NUItem>();
        foreach (NUItem item in items)
        {
            foreach (string itemTag in item.tags)
            {
                if (itemTag == tag)
                {
                    found.Add(item);
                }
            }
        }
        return found;
    }
    /// <summary>
    /// An item is added once per pair of matching category and matching tag; one matching category
    /// and two tag entries equal to tag add it twice.
    /// </summary>
    public List<NUItem> GetItemsByCategoryAndTag(string category, string tag)
    {
        List<NUItem> found = new List<NUItem>();
        foreach (NUItem item in items)
        {
            foreach (NUInventoryCategory item_cat in item.categories)
            {
                if (category == item_cat.id)
                {
                    foreach (string itemTag in item.tags)
                    {
                        if (tag == itemTag)
                        {
                            found.Add(item);
                        }
                    }
                }
            }
        }
        return found;
    }
    
    public  int GetNumberOfItemsByItemId(string id)
    {
        int count = 0;
        foreach (NUItem item in items)
        {
            if (item.id == id)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Counts matching category entries across all items rather than items, so one item listing the
    /// category twice counts as 2.
    /// </summary>
    public int GetNumberOfItemsByCategoryId(string id)
    {
        int count = 0;
        foreach (NUItem item in items)
        {
            foreach (NUInventoryCategory item_Cat in item.categories)
            {
                if ( id== item_Cat.id)
                {
                    count++;
                }
            }
        }
        return count;
    }
    bool ItemExist(string itemId)
    {
        foreach (NUItem item in items)
        {
            if (item.id == itemId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each record becomes a JSON object string, each level's list of those becomes one JSON array
    /// string, and that string is the level's value in the outer object, so the loader must parse
    /// twice.
    /// </summary>
    public void SaveInventoryToPersistentStore(string fileName)
    {
		Dictionary<string, object> holderDictionary = new Dictionary<string, object>();
	    List<object> myList = new List<object>();
	    List<object> uniqueList = new List<object>();
	
	
        string path = Application.persistentDataPath + "/" + fileName;
        // CreateText creates the file or overwrites an existing one, so each save replaces the
        // whole previous contents.
        StreamWriter sw = File.CreateText(path);
        
        Dictionary<string, string> holder = new Dictionary<string, string>() ;
        
        
        foreach(KeyValuePair<string,List<EditorLevelItemContainer> > levelKeyvalue in placedItems)
        {
            List<string> itemsList=new List<string>();
			foreach(EditorLevelItemContainer containerItem in levelKeyvalue.Value)
			{
				itemsList.Add(containerItem.SerializeToJSON());
			}
			
            holderDictionary[levelKeyvalue.Key] = Json.Serialize(itemsList);
        }
        string returnString = Json.Serialize(holderDictionary);
       
        sw.WriteLine(returnString);
		Debug.Log(returnString);
        sw.Close();
    }
    public void SavePersistentItems()
    {
        SaveInventoryToPersistentStore("PersistantLevelData.json");
    }
    public void  LoadPersistentItems()
    {
        // Clearing is required: the loader returns at once while any level is held, so without it
        // a reload would keep the in-memory records.
        placedItems.Clear();
        LoadInventoryFromPersistentStore("PersistantLevelData.json");
    }
    public bool DoesPersistantFileExist()
    {
        return File.Exists(Application.persistentDataPath + "/PersistantLevelData.json");
    }
    /// <summary>
    /// Loading is skipped when placed records are already held, so a second call cannot load them
    /// twice. A missing file sets m_bIsFistLaunch and leaves placedItems unchanged.
    /// </summary>
    public void LoadInventoryFromPersistentStore(string fileName)
    {
		
        if (placedItems.Count > 0)
        {
            return;
        }
        Debug.Log("File Reading file");
        string path = Application.persistentDataPath + "/" + fileName;
        string returnString = null;
        if (File.Exists(path) == true)
        {
            returnString = File.ReadAllText(path);
        }
        else
        {
            m_bIsFistLaunch = true;
            return;
        }
        Debug.Log("File Read"+returnString);
		
		// The file must hold a JSON object whose values are strings; each value is cast to string
		// and parsed again as an array.
		Dictionary<string, object> holderDictionary=Json.Deserialize(returnString) as Dictionary<string, object> ;
		foreach(KeyValuePair<string, object> keyPair in holderDictionary)
	    {
	       Debug.Log("Reading Key: "+keyPair.Key);
	       Debug.Log("Reading Value: "+keyPair.Value);
	    
	       
	       string levelRecordsJson= (string)keyPair.Value;
	       
	        List<object> myList=Json.Deserialize (levelRecordsJson) as List<object>;
	        
	        
	        Debug.Log("Reading Array: "+ myList);
	        
	        List<EditorLevelItemContainer> levelItemContainerList=new List<EditorLevelItemContainer>();
	        
	        // Every element of the array is itself a JSON string for one record, rebuilt by
	        // EditorLevelItemContainer.DeserializeFromJSON.
	        foreach(object item in myList)
	        {
	            levelItemContainerList.Add(EditorLevelItemContainer.DeserializeFromJSON((string)item));
				Debug.Log("Deserialized Item: "+item);
	        }
			// Sets each level key found in the file; loading starts from no records, so levels
			// absent from the file hold none.
			placedItems[keyPair.Key] = levelItemContainerList;
			
			
	    }
    }

}

/*
 * Holds the item catalogue in memory. The constructor loads it from ItemDatabase.json in
 * persistent storage, or from the bundled ItemDatabase resource when no saved file exists. It then
 * sorts the items, sets up the categories and runs a logged self-test, in that order, so every
 * query sees sorted data. Queries scan the items list from start to end and return new lists.
 * Saving writes the whole list back as a JSON object whose db array holds one JSON string per
 * item.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using MiniJSON;


public class NUItemDatabase : NUSingleton<NUItemDatabase> 
{
	/// <summary>
	/// Kept sorted by orderID and then by descending cost after construction; AddItemToDB appends
	/// without sorting again.
	/// </summary>
	public List<NUItem>				items;
	/// <summary>
	/// Filled only by the constructor, with six fixed ids; the item queries match against each
	/// item's own categories, not against this list.
	/// </summary>
	public List<NUInventoryCategory> categories;
	public List<NUItemStat>			stats;
	
	public NUItemDatabase()
	{
		items = new List<NUItem>();
		categories = new List<NUInventoryCategory>();
		stats = new List<NUItemStat>();
		PopulateTestDataSet();
		// Sorting after the load means the file's order is not kept, and items with equal orderID
		// end with the costlier one first.
		SortItemDBBy(true,true);
		//populate categories
		{
		
			NUInventoryCategory category;
			
			category = new NUInventoryCategory();
			category.id = "Large Prop";
			categories.Add(category);
			
			category = new NUInventoryCategory();
			category.id = "Medium Prop";
			categories.Add(category);
			
			category = new NUInventoryCategory();
			category.id = "Small Prop";
			categories.Add(category);
			
			category = new NUInventoryCategory();
			category.id = "Outfit";
			categories.Add(category);

			category = new NUInventoryCategory();
			category.id = "Character";
			categories.Add(category);
				
			category = new NUInventoryCategory();
			category.id = "Pet";
			categories.Add(category);
		}
		
		RunUnitTest();
	}

	public void RunUnitTest()
	{
		Debug.Log("---------------------------");
		Debug.Log("--- ITEMDB UNIT TEST    ---");
		Debug.Log("---------------------------");
		Debug.Log("--- CATEGORY:FOOD       ---");
		Debug.Log("---------------------------");
		
		foreach (NUItem item in GetItemsByCategory("food"))
		{
			Debug.Log("-- Item Name " + item.name);
		}
		Debug.Log("---------------------------");
		Debug.Log("--- CATEGORY:ACCESSORIES---");
		Debug.Log("---------------------------");
		
		foreach (NUItem item in GetItemsByCategory("Accessories"))
		{
			Debug.Log("-- Item Name " + item.name);
		}
	}
	
	public void PopulateTestDataSet()
	{
		LoadDatabaseFromPersistanStore("ItemDatabase.json");
	}
	
	public void SortItemDBBy( bool ordinal, bool cost)
	{
		// With both flags, orderID ascending decides and descending cost breaks ties, e.g.
		// orderIDs 1,1,2 with costs 5,9,3 sort to (1,9),(1,5),(2,3). Cost alone sorts by cost
		// descending; ordinal alone, or neither flag, compares only orderID.
		items.Sort(delegate(NUItem p1, NUItem p2) 	//sort by orderID (ascending), if same orderID, sort by cost (descending)
		                    {
								if (ordinal && cost)
								{
									int result = p1.orderID.CompareTo(p2.orderID); 
									if (result == 0 )
									{
										
										return p2.cost.CompareTo(p1.cost); 
										
									}
									
								}
								else if (cost)
								{
									return p2.cost.CompareTo(p1.cost); 
								}
								

								return p1.orderID.CompareTo(p2.orderID); 	

																  
							   }
		          );
	}

	public NUItem GetRandomItem(int maxLevel,string tag)
	{
		// The tag matches are copied into a new list and one is picked with Random.Range, whose
		// int upper bound is exclusive, so the index runs 0..Count-1; with no match the index 0 is
		// out of range and indexing throws.
		List<NUItem> itemsSansLevels = new List<NUItem>();

		
		List<NUItem>	itemsByTag =  GetItemsByTag(tag);
		
		foreach (NUItem item in itemsByTag)
		{	
			itemsSansLevels.Add(item);
		}
		
	
		return itemsSansLevels[UnityEngine.Random.Range(0, itemsSansLevels.Count)];
	}
	

	public NUItem GetRandomItem(int maxLevel)
	{
		// Picks uniformly from the whole catalogue; an empty catalogue makes indexing throw.
		return items[UnityEngine.Random.Range(0, items.Count)];
	}
	
	public List<NUItem> GetItemsByCategory(string category)
	{
		List<NUItem> result = new List<NUItem>();
		foreach (NUItem item in items)
		{
			// An item is added once per matching category entry, so an item that lists the same id
			// twice appears twice.
			foreach (NUInventoryCategory byCategory in item.categories)
			{
				if (category == byCategory.id)
				{
					result.Add(item);
				}
			}
		}
		
		return result;
	}
	
	public List<NUItem> GetItemsByTag(string tag)
	{
		List<NUItem> result = new List<NUItem>();
		foreach (NUItem item in items)
		{
			foreach (string byTag in item.tags)
			{
				if (byTag == tag)
				{
					result.Add(item);
				}
			}
		}
		
		return result;
	}
	
	public List<NUItem> GetItemsByCategoryAndTag(string category, string tag)
	{
		List<NUItem> result = new List<NUItem>();
		foreach (NUItem item in items)
		{
			foreach (NUInventoryCategory byCategory in item.categories)
			{
				if (category == byCategory.id)
				{
					foreach (string byTag in item.tags)
					{
						if (byTag == tag)
						{
							result.Add(item);
						}
					}
				}
			}
		}
		
		return result;
	}
	
	public NUItem GetItemById(string id)
	{
		foreach (NUItem item in items)
		{
			if (item.id == id)
			{
				return item;
			}
		}
		
		// Returns the first match in sorted order, or null when no item has the id.
		return null;
	}
	
	public void AddItemToDB(NUItem item)
	{
		items.Add(item);
	}
	
	public void RemoveItemById(string id)
	{
		NUItem item = GetItemById(id); 
		// An unknown id yields null, and removing null leaves the list unchanged.
		items.Remove(item);
	}

	public void SaveDatabaseToPersistantStore(string fileName)
	{
		Dictionary<string,object> dictionary = new Dictionary<string, object>();
		
		List<object> itemList = new List<object>();
		
		
		string file = Application.persistentDataPath + "/" + fileName;
		StreamWriter sr = File.CreateText(file);
		
		Debug.Log("File Saved:" + fileName);
		Debug.Log("File Content:" + file);
		
		foreach (NUItem item in items)
		{
			// Each item becomes its own JSON string, so the file stores strings inside the db
			// array and loading has to parse twice.
			string serializedItemJson = item.SerializeToJSON();
			itemList.Add(serializedItemJson);
		}
		
		dictionary["db"] = itemList;
		
		
		String jsonString = Json.Serialize(dictionary); 
		sr.WriteLine(jsonString);
		Debug.Log(jsonString);
		
		
		sr.Close();
		
	}
	
	
	public void SaveDatabase()
	{
		Debug.Log("SavingFiles");
		SaveDatabaseToPersistantStore("ItemDatabase.json");
	}
	
	public void LoadDatabaseFromPersistanStore(string fileName)
	{
		Debug.Log("File Reading file");
		
		
		
		string file = Application.persistentDataPath + "/" + fileName;
		
		string contents = null;
		if (File.Exists(file)) 
		{
			contents = File.ReadAllText(file);
		}
		
		if (contents == null)
		{
			// Falls back to the bundled template when no saved copy exists; loaded items are
			// appended to the list, which is not cleared first.
			TextAsset templateFile = Resources.Load("ItemDatabase") as TextAsset;
			contents = templateFile.text;
		}
		
		
		Debug.Log("File Read:" + file);
		
		Debug.Log("File Content:" + contents);
		
		Dictionary<string,object> dictionary = Json.Deserialize(contents) as Dictionary<string,object>;
		
		
		List<object> itemList = (List<object>)dictionary["db"];
		
		foreach (object itemStr in itemList)
		{
			// Each element must be a string produced by NUItem.SerializeToJSON, as the save format
			// writes it.
			NUItem item = NUItem.DeserializeFromJSON((string)itemStr);
			items.Add(item);
		}
		
		
		
	}
}

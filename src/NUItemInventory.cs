/*
 * Tracks the player's owned items, their quantities, the items equipped in each slot, and credit
 * and purchase counters. Items come in through AddItem or through LoadInventoryFromPersistanStore,
 * which looks up saved ids in the NUItemDatabase singleton. Each owned item sits once in items,
 * and its quantity lives in itemCounts under the same item. Equipment maps NUInventorySlot entries
 * to items, is looked up by category or socket, and is not written to disk. Most changes to items,
 * counts or credits end with SaveInventory, which rewrites PlayerInventory.json with the current
 * state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;


public class NUItemInventory : NUSingleton<NUItemInventory> 
{
	/// <summary>
	/// Holds each owned item once; AddItem adds a list entry only when the item is not yet a key in
	/// itemCounts.
	/// </summary>
	public List<NUItem>						items;
	/// <summary>
	/// A slot must be added here before items can be equipped to it; lookups return the first slot
	/// that matches a category or socket.
	/// </summary>
	public List<NUInventorySlot>	equipmentSlots;
	
	/// <summary>
	/// Keyed by slot object; the same item can be held in several slots at once.
	/// </summary>
	private Dictionary<NUInventorySlot, NUItem>	equipedItems;

	/// <summary>
	/// Quantity per owned item; every entry in items has a key here, which
	/// SaveInventoryToPersistantStore relies on when it reads counts.
	/// </summary>
	private Dictionary<NUItem,int> itemCounts;
	public Dictionary<string,string> equipedSlotsSimple;
	/// <summary>
	/// Maps an item id to the amount from the latest ConsumeItem call for it; each call overwrites
	/// the value, so consuming 2 and then 3 of one id stores 3.
	/// </summary>
	Dictionary<string, int>	consumedItems;
	int _credits;
	int _totalCreditsEarned;
	int _totalCreditsSpent;
	int _totalNumberOfIAP;
	int _totalNumberOfItemsPurchased;
	/// <summary>
	/// Kept in memory only: it is neither saved nor loaded.
	/// </summary>
	int _bonusCredits;
	
	public NUItemInventory ()
	{
		items = new List<NUItem>();
		equipmentSlots = new List<NUInventorySlot>();
		equipedItems = new  Dictionary<NUInventorySlot, NUItem>();	//slot<->item
		itemCounts = new Dictionary<NUItem, int>();
		consumedItems = new Dictionary<string, int>();
		equipedSlotsSimple = new Dictionary<string, string>();
		// Each RealProductStatus broadcast whose status is Success raises the in-app purchase
		// counter.
		NUBroadcastMessenger<string,string>.AddListener("RealProductStatus", PurchaseStatusNotificationHDLR);

	}
	
/*
 * 		Inventory Queries
 * */
	public void RunUnitTest()
	{
		Debug.Log("---------------------------");
		Debug.Log("--- INVENTORY UNIT TEST ---");
		Debug.Log("---------------------------");
		Debug.Log("---------------------------");
		Debug.Log("--- CATEGORY:ACCESSORIES---");
		Debug.Log("---------------------------");
		
		foreach (NUItem item in GetItemsByCategory("Accessories"))
		{
			Debug.Log("-- Item Name " + item.name);
		}
		
		Debug.Log("---------------------------");
		Debug.Log("--- FOOD TEST           ---");
		Debug.Log("---------------------------");
		// Needs food01 to be owned and the r_arm slot to be filled, for example by
		// PopulateTestDataSet; otherwise food or gun is null and the log lines throw.
		NUItem food = GetItemById("food01");
		Debug.Log("Number of "+food.name + ":" + GetItemAmount(food));
		// ConsumeItem changes the count only when at least 2 are held.
		ConsumeItem(food,2);	
		Debug.Log("Number of "+food.name + " - 2:" + GetItemAmount(food));
		Debug.Log("---------------------------");
		Debug.Log("--- EQUIP TEST          ---");
		Debug.Log("---------------------------");
		
		foreach (NUItem item in GetEquippedItemsByCagetory("Accessories"))
		{
			Debug.Log("-- Item Name " + item.name);
		}
		
		Debug.Log("---------------------------");
		Debug.Log("--- EQUIP TEST LEFT ARM ---");
		Debug.Log("---------------------------");
		NUItem gun = GetEquippedItemBySocket("r_arm");
		
		Debug.Log("-- Item Name " + gun.name);
	}
	
	public void PopulateTestDataSet()
	{
		
		NUItemDatabase DB = NUSingleton<NUItemDatabase>.Instance;
		
		
		NUItem food1 = DB.GetItemById("food01");
		NUItem food02 = DB.GetItemById("food02");
		NUItem food03 = DB.GetItemById("food03");
		NUItem food04 = DB.GetItemById("food04");
		NUItem food05 = DB.GetItemById("food05");
		NUItem food06 = DB.GetItemById("food06");
		
		// The database items are changed in place: each gains a tag and has its name and id
		// overwritten.
		food1.tags.Add("restaurant");
		food1.name = "food01";
		food1.id = "food01";
		
		food02.tags.Add("restaurant");
		food02.name = "food02";
		food02.id = "food02";
		
		food03.tags.Add("restaurant");
		food03.name = "food03";
		food03.id = "food03";
		
		food04.tags.Add("restaurant");
		food04.name = "food04";
		food04.id = "food04";
		
		food05.tags.Add("restaurant");
		food05.name = "food05";
		food05.id = "food05";
		
		food06.tags.Add("restaurant");
		food06.name = "food06";
		food06.id = "food06";
		
		// Each AddItem counts as a purchase, broadcasts an analytics event and rewrites the
		// inventory file.
		AddItem(food1);
		AddItem(food02);
		AddItem(food03);
		AddItem(food04);
		AddItem(food05);
		AddItem(food06);
		
		NUItem blaster1 = DB.GetItemById("accessories01");
		NUItem blaster2 = DB.GetItemById("accessories02");
		NUItem blaster3 = DB.GetItemById("accessories03");
		NUItem blaster4 = DB.GetItemById("accessories04");
		NUItem blaster5 = DB.GetItemById("accessories05");
		NUItem blaster6 = DB.GetItemById("accessories06");
		NUItem blaster7 = DB.GetItemById("accessories07");
		NUItem blaster8 = DB.GetItemById("accessories08");
		NUItem blaster9 = DB.GetItemById("accessories09");
		NUItem blaster10 = DB.GetItemById("accessories10");
		
		blaster1.tags.Add("fun");
		blaster1.name = "blaster01";
		blaster1.id = "accessories01";
		
		blaster2.tags.Add("fun");
		blaster2.name = "blaster02";
		blaster2.id = "accessories02";
		
		blaster3.tags.Add("fun");
		blaster3.name = "blaster03";
		blaster3.id = "accessories03";
		
		blaster4.tags.Add("fun");
		blaster4.name = "blaster04";
		blaster4.id = "accessories04";
		
		blaster5.tags.Add("fun");
		blaster5.name = "blaster05";
		blaster5.id = "accessories05";
		
		blaster6.tags.Add("fun");
		blaster6.name = "blaster06";
		blaster6.id = "accessories06";
		
		blaster7.tags.Add("fun");
		blaster7.name = "blaster07";
		blaster7.id = "accessories07";
		
		blaster8.tags.Add("fun");
		blaster8.name = "blaster08";
		blaster8.id = "accessories08";
		
		blaster9.tags.Add("fun");
		blaster9.name = "blaster09";
		blaster9.id = "accessories09";
		
		blaster10.tags.Add("fun");
		blaster10.name = "blaster10";
		blaster10.id = "accessories10";
		
		AddItem(blaster1);
		AddItem(blaster2);
		AddItem(blaster3);
		AddItem(blaster4);
		AddItem(blaster5);
		AddItem(blaster6);
		AddItem(blaster7);
		AddItem(blaster8);
		AddItem(blaster9);
		AddItem(blaster10);
		
		NUInventorySlot accessorySlot1 = new NUInventorySlot();
		accessorySlot1.category = "Accessories";
		accessorySlot1.id = "LeftArm";
		accessorySlot1.socket = "l_arm";
		equipmentSlots.Add(accessorySlot1);
		
		// EquipItemBySocket succeeds only for a socket already in equipmentSlots, so each slot is
		// added just before its equip call.
		EquipItemBySocket(blaster1,"l_arm");
		
		// This fetches the same database entry again, so adding it a second time raises its count
		// in itemCounts to 2 instead of adding a list entry.
		blaster1 =  DB.GetItemById("accessories01");
		
		AddItem(blaster1);
		
		NUInventorySlot accessorySlot2 = new NUInventorySlot();
		accessorySlot2.category = "Accessories";
		accessorySlot2.id = "RightArm";
		accessorySlot2.socket = "r_arm";
		equipmentSlots.Add(accessorySlot2);
		
		// The same item ends up in both the l_arm and r_arm slots.
		EquipItemBySocket(blaster1,"r_arm");

		
		return;
		
	}
	
	public void PurchaseStatusNotificationHDLR(string itemId, string status)
	{
		// Only the exact status string Success counts.
		if (status == "Success")
		{
			_totalNumberOfIAP ++;
		}
	}
	
	public int GetTotalNumberOfIAP()
	{
		return _totalNumberOfIAP;
	}
	
	public int GetTotalNumberOfItemsPurchased()
	{
		return _totalNumberOfItemsPurchased;
	}
	
	
	public int GetTotalNumberOfCreditsEarned()
	{
		return _totalCreditsEarned;
	}
	
	public int GetTotalNumberOfCreditsSpent()
	{
		return _totalCreditsSpent;
	}
	
	
	public int GetNumberOfCredits()
	{
		return _credits;
	}
	
	public void AddBonusCredits(int credits)
	{
		_bonusCredits += credits;
	}
	
	public void ResetBonusCredits()
	{
		_bonusCredits = 0;
	}
	
	public int GetBonusCreditAmount()
	{
		return _bonusCredits;
	}
	
	public void AddCredits(int credits)
	{
		Debug.LogWarning("ADDED Credits: " + credits);
		// Raises both the balance and the lifetime earned total, reports the amount to the
		// achievement database as coins_collected, then saves.
		_totalCreditsEarned += credits;
		_credits += credits;
		NUSingleton<NUAchievementDatabase>.Instance.LogAchivementEvent("coins_collected", credits);
		SaveInventory();
	}
	
	public void SubractCredits(int credits)
	{
		// The balance is lowered without any check against it, so _credits can go below zero; the
		// spent total grows either way.
		_totalCreditsSpent += credits;
		_credits -= credits;
		SaveInventory();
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
		
		return null;
	}
	
	public List<NUItem> GetItemsByCategory(string category)
	{
		List<NUItem> result = new List<NUItem>();
		foreach (NUItem item in items)
		{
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
	
	/// <summary>
	/// Counts list entries, not quantity: items holds each added item once, so this is usually 0 or
	/// 1, and GetItemAmount gives how many are held.
	/// </summary>
	public int GetNumberOfItemsByItemId(string id)
	{
		int number = 0;
		foreach ( NUItem item in items)
		{
			if (item.id == id)
			{
				number++;
			}
		}
		
		return number;
	}
	
	/// <summary>
	/// Counts one for each matching category entry across owned items, not one per unit held.
	/// </summary>
	public int GetNumberOfItemsByCategoryId(string id)
	{
		int number = 0;
		foreach ( NUItem item in items)
		{
			foreach (NUInventoryCategory byCategory in item.categories)
			{
				if (id == byCategory.id)
				{
					number++;
				}
			}
		}
		
		return number;
	}
	
	
/*
 * 		Equipment
 * */
	
	public NUInventorySlot GetItemSlot(string category)
	{
		// Returns the first slot with the category, so when two slots share a category only the
		// first is ever found.
		foreach (NUInventorySlot slot in equipmentSlots)
		{
			if (slot.category == category)
			{
				return slot;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Only owned items can be equipped. The item's categories are tried in order, and the item
	/// goes into the first slot found, replacing whatever was there. Returns false when the id is
	/// not owned or none of its categories has a slot.
	/// </summary>
	public bool  EquipeItemWithId(string id)
	{
		NUItem item = GetItemById(id);
		
		if (item != null)
		{
			foreach (NUInventoryCategory category in item.categories)
			{
				NUInventorySlot slot = GetItemSlot(category.id);
				
				if (slot != null)
				{
					equipedItems[slot] = item;
					return true;
				}
			}
		}
		
		return false;
	}
	
	public List<NUItem> GetEquippedItems()
	{
		List<NUItem> items =  new List<NUItem>();
		
		foreach (NUInventorySlot slot in equipmentSlots)
		{
			// A slot that has never been equipped has no key. Clearing a slot stores null instead of
			// removing the key.
			NUItem item =  equipedItems.ContainsKey(slot) ? equipedItems[slot] : null;
			
			if (item != null)
			{
				items.Add(item);
			}
		}
		
		return items;
	}
	
	/// <summary>
	/// Collects the items in every slot of the category, in equipmentSlots order, skipping empty
	/// slots.
	/// </summary>
	public List<NUItem> GetEquippedItemsByCagetory(string id)
	{
		List<NUItem> items =  new List<NUItem>();
		
		foreach (NUInventorySlot slot in equipmentSlots)
		{
			if (slot.category ==  id)
			{
				NUItem item =  equipedItems.ContainsKey(slot) ? equipedItems[slot] : null;
				
				
				if (item != null)
				{
					items.Add(item);
				}
			
			}
		}
		
		return items;
	}
	
	public void RemoveEquippedItemBySocket(string id)
	{
		
		// Clears every slot with the socket, while EquipItemBySocket fills only the first.
		foreach (NUInventorySlot slot in equipmentSlots)
		{
			if (slot.socket == id)
			{
				equipedItems[slot] =  null;
			}
			
		}
		
		return;
	}
	
	public NUItem GetEquippedItemBySocket(string id)
	{
		foreach (NUInventorySlot slot in equipmentSlots)
		{
			// An empty first matching slot does not end the search; a later slot with the same
			// socket can still supply the item.
			if (slot.socket == id)
			{
				NUItem item =  equipedItems.ContainsKey(slot) ? equipedItems[slot] : null;
				
				if (item != null)
				{
					return item;
				}
			}
			
		}
		
		
		
		return null;
	}
	/// <summary>
	/// Replaces any item already in the first slot with the socket; returns false when no slot has
	/// that socket.
	/// </summary>
	public bool EquipItemBySocket(NUItem item, string socketId)
	{
		foreach(NUInventorySlot slot in equipmentSlots)
		{
			
			if (slot.socket == socketId)
			{
				equipedItems[slot]  = item;
			
				return true;
			}
			
		}
		return false;
		
	}
	
	
	private static bool SlotCompareIdPredicate(NUInventorySlot slot, string socketId)
	{
		if (slot.socket == socketId)
		{
			return true;
		}
		else
			return false;
	}
/*
 * 		INVENTORY
 * */

	bool ItemExist (string itemId)
	{
		// Matches by id, not by item object.
		foreach(NUItem item in items)
		{
			if (item.id == itemId)
				return true;
		}
		
		return false;
	}
	
	public void AddItem(NUItem item)
	{
		// A repeat add only raises the count, e.g. adding one item three times leaves one entry in
		// items and a count of 3.
		if (itemCounts.ContainsKey(item))
		{
			itemCounts[item] = itemCounts[item] + 1;

		}
		else
		{
			items.Add(item);
			itemCounts.Add(item,1);
			
		}
		// Every add is reported and counted as a purchase, including adds made when filling test data.
		_totalNumberOfItemsPurchased ++;
		NUBroadcastMessenger<string,string>.Broadcast("AnalyticsEvent","Item Purchased", item.name, MessengerMode.DONT_REQUIRE_LISTENER);
		SaveInventory();
	}
	
	public void RemoveItem(NUItem item)
	{
		
		// Drops the item and its whole count at once, whatever the quantity, and leaves any slot
		// that holds it equipped.
		if (ItemExist(item.id) == true)
		{
			items.Remove(item);
		}
		
		if (itemCounts.ContainsKey(item))
		{
			itemCounts.Remove(item);
		}
		SaveInventory();
	}

	
	public void AddToConsumptionList(string id, int amount)
	{
		consumedItems[id] = amount;
		
	}
	
	
	public bool ConsumeItem(NUItem item, int amount)
	{
		// On success the amount is recorded for the id, subtracted from the count and saved. The
		// item stays in items even at a count of 0, e.g. holding 2 and consuming 2 leaves a count
		// of 0.
		if (CanConsumeItem(item,amount) == true)
		{
			AddToConsumptionList(item.id,amount);
			
			itemCounts[item] = itemCounts[item] - amount;
			SaveInventory();
			return true;
		}
		
		return false;
		
	}
	public bool CanConsumeItem(NUItem item, int amount)
	{
		// True when the item is held and its count covers the amount, e.g. a count of 3 allows
		// amounts up to 3; items never added give false.
		if (itemCounts.ContainsKey(item) && itemCounts[item] >= amount)
		{
				SaveInventory();
				return true;
		}
			
		return false;
		
	}
	
	public int GetItemAmount(NUItem item)
	{
		if (itemCounts.ContainsKey(item))
		{
			return itemCounts[item];
		}
		
		return 0;
	}
	
	/// <summary>
	/// Writes credits, totals, and item counts and consumed items as nested JSON strings (id to count).
	/// </summary>
	public void SaveInventoryToPersistantStore(string fileName)
	{
		Dictionary<string,object> dictionary = new Dictionary<string,object>();
		
		List<object> itemList = new List<object>();
		List<object> itemCount = new List<object>();
		
		
		string file = Application.persistentDataPath + "/" + fileName;
		Dictionary<string,object> counts = new Dictionary<string,object>();
		foreach (NUItem item in items)
		{
			// Two owned items sharing an id write a single key, and the later count wins.
			counts[item.id] = itemCounts[item];
		}
		dictionary["InventoryCredits"] = _credits;
		dictionary["TotalInventoryCreditsEarned"] = _totalCreditsEarned;
		dictionary["TotalInventoryCreditsSpent"] = _totalCreditsSpent;
		dictionary["TotalNumberOfIAP"] = _totalNumberOfIAP;
		dictionary["TotalNumberOfItemsPurchased"] = _totalNumberOfItemsPurchased;
		dictionary["InventoryItems"] = Json.Serialize(counts);
		dictionary["ConsumedItems"] = Json.Serialize(consumedItems);
		File.WriteAllText(file, Json.Serialize(dictionary));
	}
	
	public void SaveInventory()
	{
		SaveInventoryToPersistantStore("PlayerInventory.json");
	}
	
	public void LoadInventoryFromPersistanStore(string fileName)
	{
		
		// Loading only fills an empty inventory: once any item is present the call does nothing,
		// so a load after AddItem or after an earlier load is skipped.
		if (items.Count > 0 )
		{
			return;
		}
		
		Debug.Log("File Reading file");
		
		
		
		string file = Application.persistentDataPath + "/" + fileName;
		
		string contents = null;
		if (File.Exists(file)) 
		{
			contents = File.ReadAllText(file);
		}
		else
		{
			// With no saved file, all counters and lists keep their current values.
			return;
		}
		
		Debug.Log("File Read" + contents);
		
		
		Dictionary<string,object> dictionary = Json.Deserialize(contents) as Dictionary<string,object>;
		
		// Each counter is read only if its key exists, so a file lacking a key leaves that counter
		// at its current value.
		if (dictionary.ContainsKey("InventoryCredits"))
		{
			_credits = Convert.ToInt32(dictionary["InventoryCredits"]);	
		}
		
		if (dictionary.ContainsKey("TotalInventoryCreditsEarned"))
		{
			_totalCreditsEarned = Convert.ToInt32(dictionary["TotalInventoryCreditsEarned"]);	
		}
		
		if (dictionary.ContainsKey("TotalInventoryCreditsSpent"))
		{
			_totalCreditsSpent = Convert.ToInt32(dictionary["TotalInventoryCreditsSpent"]);
		}
		
		if (dictionary.ContainsKey("TotalNumberOfIAP"))
		{
			_totalNumberOfIAP = Convert.ToInt32(dictionary["TotalNumberOfIAP"]);
		}
		
		
		if (dictionary.ContainsKey("TotalNumberOfItemsPurchased"))
		{
			_totalNumberOfItemsPurchased = Convert.ToInt32(dictionary["TotalNumberOfItemsPurchased"]);
		}

		// InventoryItems holds a nested JSON string mapping id to count, which needs a second
		// Deserialize.
		string numberOfItems = (string)dictionary["InventoryItems"];
		
		Debug.Log("VVVEEEnumberOfItems" + numberOfItems);
 		Dictionary<string,object> mydic = Json.Deserialize(numberOfItems) as Dictionary<string,object>;
		
		
		foreach(KeyValuePair<string, object> kvp in mydic)
		{
				// An id missing from the database gives a null item, which is skipped.
				NUItem myItem = NUSingleton<NUItemDatabase>.Instance.GetItemById(kvp.Key);
				if (myItem != null)
				{
					// Each saved id resolves to the shared database item, so inventory entries are
					// the same objects as database entries.
					items.Add(myItem);
					itemCounts.Add(myItem,Convert.ToInt32(kvp.Value));
				}
		}
		
		if (dictionary.ContainsKey("ConsumedItems"))
		{
			string consumedItemsJ = (string)dictionary["ConsumedItems"];
	
				
			// MiniJSON objects deserialize as Dictionary<string,object> with long values.
			foreach (KeyValuePair<string, object> kvp in Json.Deserialize(consumedItemsJ) as Dictionary<string,object>)
			{
				// Entries are merged into consumedItems, overwriting the amounts of ids already
				// present.
				consumedItems[kvp.Key] = Convert.ToInt32(kvp.Value);
			}
			if (consumedItems == null)
			{
				consumedItems = new Dictionary<string, int>();
				
			}
		}

	}
}

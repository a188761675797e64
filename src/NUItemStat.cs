/*
 * Describes one numeric modifier on an item stat and converts it to and from a flat JSON object,
 * storing both enums as their integer values.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using MiniJSON;


public class NUItemStat
{
	
	public enum Identifier
	{
		MaxAmount,
	};
	
	public enum Modifier
	{
		Added,
		Percent,
		Level
	};
	
	
	public NUItemStat.Identifier id;
	public NUItemStat.Modifier  modifier;
	public int amount;
	
	
	public NUItemStat()
	{
		
	}
	
	
	public string SerializeToJSON()
	{
		Dictionary<string,object> dictionaryEntry = new Dictionary<string,object>();
		
		dictionaryEntry["id"] = (int)id; 
		dictionaryEntry["modifier"] = (int)modifier;
		dictionaryEntry["amount"] = amount;
		
		string jsonDictionaryEntry = Json.Serialize(dictionaryEntry); 
		
		return jsonDictionaryEntry;
	}
	
	
	public static NUItemStat DeserializeFromJSON(string jsonString)
	{
		Dictionary<string,object> dictionary = Json.Deserialize(jsonString) as Dictionary<string,object>;
		
		NUItemStat itemStat = new NUItemStat();
		// MiniJSON returns integers as long, hence the long casts. An id other than 0 leaves the
		// field at its default, which is also MaxAmount, and an amount outside int range makes
		// Convert.ToInt32 throw.
		long storedId = (long)dictionary["id"];
		
		// Only MaxAmount (0) exists.
		if (storedId == 0)
		{
			itemStat.id = NUItemStat.Identifier.MaxAmount;
		}
		
		itemStat.modifier = (NUItemStat.Modifier)(long)dictionary["modifier"];
		itemStat.amount = Convert.ToInt32((long)dictionary["amount"]); 
		
		return itemStat;
	}
}

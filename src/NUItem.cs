/*
 * Converts a catalogue item to and from a MiniJSON string. SerializeToJSON flattens the item into
 * dictionaries and lists of plain values. DeserializeFromJSON builds new category and asset
 * objects from those values, so a round trip gives an equal item made of new objects.
 */
using System;
using System.Collections.Generic;

using MiniJSON;

/// <summary>
/// A catalogue item. Tags and categories are stored as lists of strings, assets as objects with
/// the Identifier by name; the database stores the whole item as one JSON string.
/// </summary>
public class NUItem
{
	public string id;
	public string name;
	public int orderID;
	public int cost;
	public List<string> tags;
	public List<NUInventoryCategory> categories;
	public List<NUAssetContainer> assets;

	public NUItem()
	{
		tags = new List<string>();
		categories = new List<NUInventoryCategory>();
		assets = new List<NUAssetContainer>();
	}

	public string SerializeToJSON()
	{
		Dictionary<string,object> dictionaryEntry = new Dictionary<string,object>();

		dictionaryEntry["id"] = id;
		dictionaryEntry["name"] = name;
		dictionaryEntry["orderID"] = orderID;
		dictionaryEntry["cost"] = cost;
		dictionaryEntry["tags"] = new List<object>(tags);

		List<object> categoryList = new List<object>();
		foreach (NUInventoryCategory category in categories)
		{
			// Only the category's id is written, which is all a category holds.
			categoryList.Add(category.id);
		}
		dictionaryEntry["categories"] = categoryList;

		List<object> assetList = new List<object>();
		foreach (NUAssetContainer asset in assets)
		{
			Dictionary<string,object> assetEntry = new Dictionary<string,object>();
			// The enum is stored by its name, so Identifier.Textr becomes "Textr", which
			// Enum.Parse reads back. A null tag leaves the key out entirely and comes back as
			// null.
			assetEntry["id"] = asset.id.ToString();
			assetEntry["assetRef"] = asset.assetRef;
			if (asset.tag != null)
			{
				assetEntry["tag"] = asset.tag;
			}
			assetList.Add(assetEntry);
		}
		dictionaryEntry["assets"] = assetList;

		return Json.Serialize(dictionaryEntry);
	}

	/// <summary>
	/// Every key but an asset's "tag" has to be present, or the casts throw.
	/// </summary>
	public static NUItem DeserializeFromJSON(string jsonString)
	{
		// If the JSON text is not an object, the as-cast yields null and the first key lookup then
		// throws.
		Dictionary<string,object> dictionary = Json.Deserialize(jsonString) as Dictionary<string,object>;

		NUItem item = new NUItem();
		item.id = (string)dictionary["id"];
		item.name = (string)dictionary["name"];
		// MiniJSON returns whole numbers as boxed long, so Convert.ToInt32 is needed here; a
		// direct int cast would throw.
		item.orderID = Convert.ToInt32(dictionary["orderID"]);
		item.cost = Convert.ToInt32(dictionary["cost"]);

		foreach (object tag in (List<object>)dictionary["tags"])
		{
			item.tags.Add((string)tag);
		}

		foreach (object categoryId in (List<object>)dictionary["categories"])
		{
			NUInventoryCategory category = new NUInventoryCategory();
			category.id = (string)categoryId;
			item.categories.Add(category);
		}

		foreach (object assetObj in (List<object>)dictionary["assets"])
		{
			Dictionary<string,object> assetEntry = (Dictionary<string,object>)assetObj;
			NUAssetContainer asset = new NUAssetContainer();
			// Enum.Parse is case-sensitive here and throws on any name other than Prefab or Textr.
			asset.id = (NUAssetContainer.Identifier)Enum.Parse(typeof(NUAssetContainer.Identifier), (string)assetEntry["id"]);
			asset.assetRef = (string)assetEntry["assetRef"];
			if (assetEntry.ContainsKey("tag"))
			{
				asset.tag = (string)assetEntry["tag"];
			}
			item.assets.Add(asset);
		}

		return item;
	}
}

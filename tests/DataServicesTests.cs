// Item catalogue, player inventory and sound, called in-process as the game's scripts call these singletons.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiniJSON;
using UnityEngine;
using Xunit;

public class DataServicesTests
{
	/// <summary>
	/// Resets the world, then points Host.PersistentDataPath at a new folder from PlayerRun.NewData
	/// and returns it, so saves from earlier tests are not read back.
	/// </summary>
	static string Fresh()
	{
		Host.ResetWorld();
		return Host.PersistentDataPath = PlayerRun.NewData();
	}

	/// <summary>
	/// Keeps list order, so the assertions below check order as well as membership.
	/// </summary>
	static string[] Ids(IEnumerable<NUItem> items) { return items.Select(i => i.id).ToArray(); }

	[Fact]
	public void CatalogueLoadsBundledThenTheSavedFile()
	{
		string dir = Fresh();
		NUItemDatabase db = new NUItemDatabase();
		// The catalogue holds 29 items, and loading wrote an item-name line for food06.
		Assert.Equal(29, db.items.Count);
		Assert.Contains("-- Item Name food06", Host.Log);
		// One item is added and one removed, so the count after reloading is still 29.
		db.AddItemToDB(new NUItem { id = "rug", name = "Rug", orderID = 5, cost = 3 });
		db.RemoveItemById("teapot");
		db.SaveDatabase();
		Assert.True(File.Exists(Path.Combine(dir, "ItemDatabase.json")));

		// A second database reads the saved file: the added rug appears fourth and teapot is gone.
		NUItemDatabase again = new NUItemDatabase();
		Assert.Equal(new[] { "hazel", "posie", "lavender", "rug", "seven" }, Ids(again.items.Take(5)));
		Assert.Null(again.GetItemById("teapot"));
		Assert.Equal(29, again.items.Count);
	}

	[Fact]
	public void ItemStatKeepsItsModifierThroughJSON()
	{
		NUItemStat stat = NUItemStat.DeserializeFromJSON(new NUItemStat { modifier = NUItemStat.Modifier.Percent, amount = 20 }.SerializeToJSON());
		Assert.Equal(NUItemStat.Modifier.Percent, stat.modifier);
		Assert.Equal(20, stat.amount);
	}

	[Fact]
	public void SortAndLookups()
	{
		Fresh();
		NUItemDatabase db = new NUItemDatabase();
		string[] sorted = Ids(db.items);
		Assert.Equal(new[] { "food06", "food05", "food04", "food03", "food02", "food01" }, Ids(db.GetItemsByCategory("food")));
		// Reversing and then sorting with both flags set must give back the load order, so the
		// loaded list is already in that sort order.
		db.items.Reverse();
		db.SortItemDBBy(true, true);
		Assert.Equal(sorted, Ids(db.items));
		Assert.Equal(new[] { "armchair", "bookcase" }, Ids(db.GetItemsByCategory("Large Prop")));
		// One tag gathers items of several categories; the combined category-and-tag lookup below
		// narrows this to the outfit.
		Assert.Equal(new[] { "armchair", "bookcase", "lamp", "plant", "teapot", "cupcake", "hazelOutfit01" }, Ids(db.GetItemsByTag("MainRoom")));
		Assert.Equal(new[] { "hazelOutfit01" }, Ids(db.GetItemsByCategoryAndTag("Outfit", "MainRoom")));
		Assert.Equal("Lamp", db.GetItemById("lamp").name);
		Assert.Null(db.GetItemById("sofa"));
		// Random picks are only sampled ten times, so this checks that each pick is a hazel
		// outfit, not that all three can come up.
		for (int i = 0; i < 10; i++)
			Assert.Contains(db.GetRandomItem(0, "hazel").id, new[] { "hazelOutfitDefault", "hazelOutfit01", "hazelOutfit02" });
	}

	[Fact]
	public void InventoryCreditsSaveAndLoad()
	{
		string dir = Fresh();
		NUItemDatabase db = NUItemDatabase.Instance;
		NUItem lamp = db.GetItemById("lamp"), cup = db.GetItemById("cupcake");
		NUItemInventory inv = new NUItemInventory();
		List<string> events = new List<string>();
		Callback<string, string> seen = (e, name) => events.Add(e + ": " + name);
		// The listener is added only around the purchases and removed at once, so later broadcasts
		// miss this list; each repeated AddItem reports again.
		NUBroadcastMessenger<string, string>.AddListener("AnalyticsEvent", seen);
		inv.AddItem(lamp); inv.AddItem(lamp); inv.AddItem(lamp); inv.AddItem(cup);
		NUBroadcastMessenger<string, string>.RemoveListener("AnalyticsEvent", seen);
		Assert.Equal(new[] { "Item Purchased: Lamp", "Item Purchased: Lamp", "Item Purchased: Lamp", "Item Purchased: Cupcake" }, events);
		Assert.Equal(3, inv.GetItemAmount(lamp));
		// Three lamps less two consumed leaves one, which the reload below must also show.
		Assert.True(inv.ConsumeItem(lamp, 2));
		inv.RemoveItem(cup);
		Assert.Equal(0, inv.GetItemAmount(cup));
		// Credits end at 30 + 12 - 5 = 37, with 42 earned and 5 spent, as checked after the
		// reload.
		inv.AddCredits(30); inv.AddCredits(12); inv.SubractCredits(5);
		// 35 is the length of the "Achievement event coins_collected: " prefix; the reported
		// figure grows by each amount added, so the second report minus the first is 12.
		int[] coins = Host.Log.Where(l => l.StartsWith("Achievement event coins_collected: ")).Select(l => int.Parse(l.Substring(35))).ToArray();
		Assert.Equal(12, coins[1] - coins[0]);
		// Only the Success status counts: after one Success and one Failed the total is 1.
		NUBroadcastMessenger<string, string>.Broadcast("RealProductStatus", "pack", "Success");
		NUBroadcastMessenger<string, string>.Broadcast("RealProductStatus", "pack", "Failed");
		Assert.Equal(1, inv.GetTotalNumberOfIAP());
		inv.SaveInventory();

		NUItemInventory back = new NUItemInventory();
		back.LoadInventoryFromPersistanStore("PlayerInventory.json");
		Assert.Equal(new[] { 37, 42, 5, 1 }, new[] { back.GetNumberOfCredits(), back.GetTotalNumberOfCreditsEarned(), back.GetTotalNumberOfCreditsSpent(), back.GetTotalNumberOfIAP() });
		Assert.Equal(1, back.GetItemAmount(lamp));
		Assert.Null(back.GetItemById("cupcake"));
		// With the file gone, saving the reloaded inventory shows the consumed count came back
		// from the file too; ConsumedItems is a JSON string nested inside the outer object.
		File.Delete(Path.Combine(dir, "PlayerInventory.json"));
		back.SaveInventory();
		Dictionary<string, object> saved = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Path.Combine(dir, "PlayerInventory.json")));
		Assert.Equal("{\"lamp\":2}", saved["ConsumedItems"]);
	}

	[Fact]
	public void LoadSkipsASavedItemTheCatalogueNoLongerHas()
	{
		string dir = Fresh();
		// The saved file names sofa, which the catalogue lacks, beside two lamps, with one lamp
		// listed as consumed.
		File.WriteAllText(Path.Combine(dir, "PlayerInventory.json"), Json.Serialize(new Dictionary<string, object> {
			{ "InventoryCredits", 7 }, { "InventoryItems", "{\"sofa\":1,\"lamp\":2}" }, { "ConsumedItems", "{\"lamp\":1}" } }));
		NUItemInventory inv = new NUItemInventory();
		inv.LoadInventoryFromPersistanStore("PlayerInventory.json");
		// Loading drops sofa without failing, and the consumed entry does not lower the lamp
		// amount of 2.
		Assert.Equal(new[] { "lamp" }, Ids(inv.items));
		Assert.Equal(2, inv.GetItemAmount(NUItemDatabase.Instance.GetItemById("lamp")));
		Assert.Equal(7, inv.GetNumberOfCredits());
	}

	[Fact]
	public void ConsumingEquippingAndTheTestDataSet()
	{
		Fresh();
		NUItemInventory inv = new NUItemInventory();
		// RunUnitTest writes its findings to Host.Log, ending with the blaster01 item-name line.
		inv.PopulateTestDataSet();
		inv.RunUnitTest();
		Assert.Contains("Number of food01 - 2:1", Host.Log);
		Assert.Equal("-- Item Name blaster01", Host.Log.Last());
		NUItem food = inv.GetItemById("food01");
		Assert.False(inv.CanConsumeItem(NUItemDatabase.Instance.GetItemById("lamp"), 1));
		// With food01 at one, asking for two fails and changes nothing; asking for one succeeds
		// and leaves zero, after which even one cannot be consumed.
		Assert.False(inv.ConsumeItem(food, 2));
		Assert.True(inv.ConsumeItem(food, 1));
		Assert.Equal(0, inv.GetItemAmount(food));
		Assert.False(inv.CanConsumeItem(food, 1));

		// The same accessory sits in two slots, so it is listed twice and its amount reads 2.
		Assert.Equal(new[] { "accessories01", "accessories01" }, Ids(inv.GetEquippedItemsByCagetory("Accessories")));
		Assert.Equal(2, inv.GetItemAmount(inv.GetEquippedItemBySocket("r_arm")));
		// Clearing l_arm leaves r_arm; equipping accessories02 by id then puts it ahead of
		// accessories01.
		inv.RemoveEquippedItemBySocket("l_arm");
		Assert.Null(inv.GetEquippedItemBySocket("l_arm"));
		Assert.True(inv.EquipeItemWithId("accessories02"));
		Assert.Equal(new[] { "accessories02", "accessories01" }, Ids(inv.GetEquippedItems()));
		// A food id and a food item are both refused, and an empty head slot added afterwards
		// changes neither equipped list.
		Assert.False(inv.EquipeItemWithId("food02"));
		Assert.False(inv.EquipItemBySocket(food, "head"));
		inv.equipmentSlots.Add(new NUInventorySlot { category = "Accessories", id = "Head", socket = "head" });
		Assert.Null(inv.GetEquippedItemBySocket("head"));
		Assert.Equal(new[] { "accessories02", "accessories01" }, Ids(inv.GetEquippedItemsByCagetory("Accessories")));
		Assert.Equal(new[] { "accessories02", "accessories01" }, Ids(inv.GetEquippedItems()));
	}

	[Fact]
	public void SoundChannelsLoopsMuteAndSoundList()
	{
		Fresh();
		NUSoundManager sm = NUSoundManager.Instance;
		// The first AudioSource is left out, leaving the eight effect channels in order; a loop
		// later adds a tenth component.
		AudioSource[] ch = sm.GetComponents<AudioSource>().Skip(1).ToArray();
		string[] clips = { "sfxBadMagic", "sfxBadSpell", "sfxButtonClick", "sfxCameraClick", "sfxGameWin", "sfxGoodMagic", "sfxGoodSpell", "sfxToolReplace" };
		// A Host.Step after each play makes each later channel younger; the first gets value 10,
		// the second 60, the rest 50.
		for (int i = 0; i < clips.Length; i++) { sm.Play("Sound/" + clips[i], 1f, i == 0 ? 10 : i == 1 ? 60 : 50); Host.Step(); }
		Assert.Equal(clips, ch.Select(s => s.clip.name).ToArray());
		// All channels busy: value 50 skips channel 0 (value 10) and takes channel 1, the oldest
		// whose value of 60 is not below 50.
		sm.Play("Sound/sfxToolTake", 1.2f, 50);
		Assert.Equal("sfxToolTake", ch[1].clip.name);
		Assert.Equal(1.2f, ch[1].pitch);
		// The fourth argument names channel 6, and the clip goes there.
		sm.Play("Sound/sfxCameraClick", 1f, 5, 6);
		Assert.Equal("sfxCameraClick", ch[6].clip.name);

		// Starting the same loop twice adds one source only: nine components before, ten after.
		sm.StartLoop("Sound/sfxGoodMagic"); sm.StartLoop("Sound/sfxGoodMagic");
		AudioSource loop = sm.GetComponents<AudioSource>().Last();
		Assert.Equal(10, sm.GetComponents<AudioSource>().Length);
		sm.SetLoopPitch("Sound/sfxGoodMagic", 1.5f);
		Assert.True(loop.isPlaying && loop.loop && loop.pitch == 1.5f);
		sm.StopLoop("Sound/sfxGoodMagic");
		Assert.False(loop.isPlaying);

		sm.PlayBackgroundTrack("Sound/sfxGameWin");
		Assert.True(sm.music.isPlaying && sm.music.clip.name == "sfxGameWin");
		// Muting music leaves the effect channels alone; muting sfx then mutes every channel.
		NUBroadcastMessenger<string, bool>.Broadcast("MuteSound", "music", true);
		Assert.True(sm.music.mute && sm.musicMute && !ch[0].mute);
		NUBroadcastMessenger<string, bool>.Broadcast("MuteSound", "sfx", true);
		Assert.True(ch.All(s => s.mute) && sm.sfxMute);

		SoundList couch = new GameObject("couch").AddComponent<SoundList>();
		couch.PlacedSound = new List<AudioClip> { Resources.Load<AudioClip>("Sound/sfxGoodSpell") };
		couch.TouchedSound = new List<AudioClip> { Resources.Load<AudioClip>("Sound/sfxButtonClick") };
		couch.LoopSound = Resources.Load<AudioClip>("Sound/sfxBadSpell");
		int n = Host.Log.Count;
		// TOUCHED plays the touched clip alone; PLACED plays the placed clip and then the loop
		// clip, as the log order shows.
		couch.PlaySound(SoundList.eSoundType.TOUCHED);
		couch.PlaySound(SoundList.eSoundType.PLACED);
		Assert.Equal(new[] { "Sound: play sfxButtonClick", "Sound: play sfxGoodSpell", "Sound: play sfxBadSpell" }, Host.Log.Skip(n));
	}

	[Fact]
	public void ChannelChoiceTakesAnIdleOneElseTheOldestOfEqualOrHigherValue()
	{
		Fresh();
		NUSoundManager sm = NUSoundManager.Instance;
		AudioSource[] ch = sm.GetComponents<AudioSource>().Skip(1).ToArray();
		for (int i = 0; i < 8; i++) { sm.Play("Sound/sfxBadMagic", 1f, i == 0 ? 10 : 50); Host.Step(); }
		// Channel 0 holds value 10, so both value-50 sounds pass over it and take channels 1 and
		// 2, the oldest of value 50 or more.
		sm.Play("Sound/sfxToolTake", 1f, 50);
		sm.Play("Sound/sfxGoodSpell", 1f, 50);
		// No channel is idle and none has value 90 or more, so this sound is not played at all.
		sm.Play("Sound/sfxGameWin", 1f, 90);
		Assert.Equal(new[] { "sfxBadMagic", "sfxToolTake", "sfxGoodSpell" }, ch.Take(3).Select(s => s.clip.name).ToArray());
		Assert.DoesNotContain("Sound: play sfxGameWin", Host.Log);
		// After a second the first channel is idle again and the same value-90 sound takes it.
		Host.StepSeconds(1f);
		sm.Play("Sound/sfxGameWin", 1f, 90);
		Assert.Equal("sfxGameWin", ch[0].clip.name);
	}
}

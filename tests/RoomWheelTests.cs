// The charm wheel, its scroll, placing and moving props, dress-up, the mode dial.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Most tests run the player as a separate process through Room or RoomIn, which put ToRoom first
/// so every script starts in MainRoom. The waits after taps let the wheel and prop animations
/// settle before the show lines print positions.
/// </summary>
public class RoomWheelTests
{
	/// <summary>
	/// Waits for boot and the menu, opens the room, then waits for it to load.
	/// </summary>
	static readonly string[] ToRoom = { "wait 1", "send RoomButton OnClick", "wait 0.5" };
	/// <summary>
	/// {0} takes the item id, so "armchair" gives "Sound: play armchairPlaced". Counting that line
	/// counts placements.
	/// </summary>
	const string Place = "Sound: play {0}Placed";

	/// <summary>
	/// RoomIn takes the data folder so a caller can read the save file afterwards. Room passes a
	/// fresh folder.
	/// </summary>
	static string RoomIn(string data, params string[] lines)
	{
		return PlayerRun.Run(data, ToRoom.Concat(lines).ToArray());
	}

	static string Room(params string[] lines)
	{
		return RoomIn(PlayerRun.NewData(), lines);
	}

	[Fact]
	public void WheelHoldsTheRoomsCharms()
	{
		// Runs in process so the wheel's fields can be read directly.
		List<string> shown = PlayerRun.InProcess(ToRoom.Concat(new[] { "show hazelCharm", "show teapotCharm", "show Hazel(Clone)" }).ToArray());
		string o = string.Join("\n", shown);
		ChainLinkMenu wheel = GameObject.Find("PropsWheel").GetComponent<ChainLinkMenu>();
		// Ten charms sit in ring order and seven of them carry a current_CLO. The last charm's
		// next_ICO points back to the first, which closes the ring.
		Assert.Equal("seven hazel posie armchair bookcase lamp plant teapot cupcake hazelOutfit01",
			string.Join(" ", wheel.m_lCharmContainer.Select(c => c.m_inventoryItemId)));
		Assert.Equal(7, wheel.m_lCharmContainer.Count(c => c.current_CLO != null));
		Assert.Same(wheel.m_lCharmContainer[0], wheel.m_lCharmContainer[9].next_ICO);
		Assert.Equal("YellowBorder PinkBorder PinkBorder GreenBorder", string.Join(" ", wheel.m_lCharmContainer.Take(4)
			.Select(c => c.borderObject.GetComponent<MeshRenderer>().materials[0].GetTexture("_MainTex").name)));
		Assert.Contains("show hazelCharm: active=True position=(-3.5, 2.2, -6.0) parent=CharmIcon(Clone) state= triggers= material=CharmIcon (Instance) texture=64x64", o);
		Assert.Contains("show teapotCharm: active=False", o);
		Assert.Contains("show Hazel(Clone): active=False", o);
		Assert.False(wheel.m_lCharmContainer[1].m_propInstance.activeSelf);
		// LevelMainRoom has zero scale, so the level wheel is collapsed while the props wheel
		// shows.
		Assert.Equal(Vector3.zero, GameObject.Find("LevelWheel").transform.Find("LevelMainRoom").localScale);
		// Resets the world so this test's objects don't stay in the shared in-process state.
		Host.ResetWorld();
	}

	[Fact]
	public void DragOnTheWheelScrollsItOneSlot()
	{
		// A one-slot scroll moves seven into the 2.2 slot and brings hazelOutfit01 from the ring's
		// end into the 2.8 slot. It pushes plant under OffscreenCharms, and the wheel count is
		// logged once, at 10.
		string o = Room("drag @sevenCharm @posieCharm", "wait 1", "show sevenCharm", "show hazelOutfit01Charm", "show plantCharm");
		Assert.Single(Regex.Matches(o, "Objects in Wheel:10"));
		Assert.Contains("show sevenCharm: active=True position=(-3.5, 2.2, -6.0)", o);
		Assert.Contains("show hazelOutfit01Charm: active=True position=(-3.5, 2.8, -6.0)", o);
		Assert.Contains("show plantCharm: active=False position=(-3.5, -3.0, -6.0) parent=OffscreenCharms", o);
	}

	[Fact]
	public void WheelWithFewerCharmsThanSlotsWobbles()
	{
		// Placing four charms leaves six in the wheel, fewer than its slots. The drag then only
		// nudges posie to x -3.4 before it settles back at -3.5.
		string o = Room("tap @sevenCharm", "tap @PetZone", "wait 1.5", "tap @hazelCharm", "tap @CharacterZone", "wait 1.5",
			"tap @armchairCharm", "tap @LargePropZone", "wait 1.5", "tap @lampCharm", "tap @MediumPropZone", "wait 1.5",
			"drag @posieCharm @bookcaseCharm", "show posieCharm", "wait 1", "show posieCharm");
		Assert.Contains("Objects in Wheel:6", o);
		Assert.Contains("show posieCharm: active=True position=(-3.4, 2.8, -6.0)", o);
		Assert.Contains("show posieCharm: active=True position=(-3.5, 2.8, -6.0)", o);
	}

	[Fact]
	public void TapACharmThenItsDropZone()
	{
		string data = PlayerRun.NewData();
		// Tapping a charm selects it and lights its zone's glow, and tapping the zone places the
		// prop. The position regex accepts any of four x values, so the test doesn't depend on
		// which LargeProp mount was taken.
		string o = RoomIn(data, "tap @armchairCharm", "show armchairCharm", "show LargePropZoneGlow", "tap @LargePropZone", "show armchair(Clone)",
			"wait 0.5", "show armchairCharm", "wait 1", "show bookcaseCharm", "show teapotCharm",
			"tap @hazelCharm", "tap @CharacterZone", "wait 0.5", "show Hazel(Clone)");
		Assert.Matches(@"Dragger Started\n.*Sound: play sfxToolTake\nshow armchairCharm: .*bools=Selected", o);
		Assert.Contains("show LargePropZoneGlow: active=True", o);
		Assert.Contains(string.Format(Place, "armchair"), o);
		Assert.Matches(@"show armchair\(Clone\): active=True position=\(-(6.8|5.6|4.4|3.2), -1.0, 1.0\)", o);
		Assert.Contains("show armchairCharm: active=False", o);
		Assert.Contains("FlurryAgent.logEvent(Prop Placed, java.util.HashMap)", o);
		// The charms below the placed one move up one slot, to 1.0 and -0.8.
		Assert.Contains("show bookcaseCharm: active=True position=(-3.5, 1.0, -6.0)", o);
		Assert.Contains("show teapotCharm: active=True position=(-3.5, -0.8, -6.0)", o);
		Assert.Contains("show Hazel(Clone): active=True position=", o);
		Assert.Contains("state=HazelMagic", o);
		// The saved scene entry is JSON held inside a string, so its quotes appear escaped. The
		// \\+ in the pattern allows any number of backslashes.
		string saved = File.ReadAllText(Path.Combine(data, "PersistantLevelData.json"));
		Assert.Contains("MainRoom", saved);
		Assert.Matches(@"armchair\\+"",\\+""MountPointID\\+"":\\+""LargeProp", saved);
	}

	[Fact]
	public void TapWithoutADropZoneCancelsAndAnotherCharmSwitches()
	{
		// With armchair selected, the MediumPropZone tap hits Floor, which cancels with
		// sfxToolReplace and returns the charm unselected. A second charm tap switches the
		// selection, and the glows follow the newly selected charm's zone.
		string o = Room("tap @armchairCharm", "tap @MediumPropZone", "show armchairCharm", "show armchair(Clone)", "wait 1",
			"tap @lampCharm", "tap @hazelCharm", "show lampCharm", "show MediumPropZoneGlow", "show CharacterZoneGlow", "show hazelCharm",
			"tap @Character", "tap @armchairCharm", "show armchairCharm");
		Assert.Matches(@"HitTransform: Floor\n.*\n.*\n.*Sound: play sfxToolReplace\nshow armchairCharm: active=True position=\(-3.5, 1.0, -6.0\) parent=CharmIcon\(Clone\) state= triggers= material", o);
		Assert.Contains("show armchair(Clone): active=False", o);
		Assert.Contains("show lampCharm: active=True position=(-3.5, -0.2, -6.0) parent=CharmIcon(Clone) state= triggers= material", o);
		Assert.Contains("show MediumPropZoneGlow: active=False", o);
		Assert.Contains("show CharacterZoneGlow: active=True", o);
		Assert.Contains("show hazelCharm: active=True position=(-3.5, 2.2, -6.0) parent=CharmIcon(Clone) state= triggers= bools=Selected", o);
		// A character charm on the dress-up character throws in the game's code: logged, and the next tap still picks.
		Assert.Matches(@"Error: System.NullReferenceException(.*\n)*.*Dragger Started\n(.*\n)*show armchairCharm: .*bools=Selected", o);
	}

	[Fact]
	public void PickingAnotherCharmRightAfterPlacingHidesThePlacedOne()
	{
		// Picking lamp right after placing armchair must hide armchair's charm, and lamp must
		// still place afterwards.
		string o = Room("tap @armchairCharm", "tap @LargePropZone", "tap @lampCharm", "wait 1", "show armchairCharm", "show lampCharm",
			"tap @MediumPropZone", "wait 1", "show lamp(Clone)");
		Assert.Contains("show armchairCharm: active=False", o);
		Assert.Matches(@"show lampCharm: active=True .*bools=Selected", o);
		Assert.Contains(string.Format(Place, "lamp"), o);
		Assert.Contains("show lamp(Clone): active=True", o);
	}

	[Fact]
	public void AfterPlacingTheLastSlotsCharmCancelAndPlacingStillWork()
	{
		// Placing plant empties the last visible slot. Tapping Floor with posie selected cancels
		// it, and armchair must still place.
		string o = Room("tap @plantCharm", "tap @MediumPropZone", "wait 1.5", "show teapotCharm", "tap @posieCharm", "tap @Floor", "wait 1.2",
			"tap @armchairCharm", "tap @LargePropZone", "wait 1", "show armchairCharm", "show armchair(Clone)", "drag @sevenCharm @posieCharm", "wait 1");
		// The ring's next charm comes into the emptied last slot.
		Assert.Contains("show teapotCharm: active=True position=(-3.5, -0.8, -6.0)", o);
		Assert.Contains("Sound: play sfxToolReplace", o);
		Assert.DoesNotContain("NullReferenceException", o);
		Assert.Contains("show armchairCharm: active=False", o);
		Assert.Contains("show armchair(Clone): active=True", o);
	}

	[Fact]
	public void DragAPlacedPropToAnotherMountThenToNowhere()
	{
		// Taking the placed armchair removes it from the save (MainRoom becomes an empty list)
		// until MOVE PC writes it back. The second drag ends over sevenCharm, per the look-at log,
		// so the prop goes inactive, its charm returns to the top slot and teapot is pushed
		// offscreen.
		string o = Room("tap @armchairCharm", "tap @LargePropZone", "wait 1.5", "drag @armchair(Clone) @LargePropZone", "wait 0.5",
			"show armchair(Clone)", "drag @armchair(Clone) 329 140", "wait 1.5", "show armchair(Clone)", "show armchairCharm", "show teapotCharm");
		Assert.Matches(@"Dragger Started\n.*Sound: play sfxToolTake\n.*Cast Position.*\n.*\{""MainRoom"":""\[\]""\}", o);
		Assert.Equal(2, Regex.Matches(o, string.Format(Place, "armchair")).Count);
		Assert.Matches(@"MOVE PC\n.*armchair\\+"",\\+""MountPointID\\+"":\\+""LargeProp", o);
		Assert.Matches(@"show armchair\(Clone\): active=True position=\(-(6.8|5.6|4.4|3.2)", o);
		Assert.Contains("OBJECT BEING LOOKED AT:CharmIcon(Clone) sevenCharm", o);
		Assert.Contains("show armchair(Clone): active=False", o);
		Assert.Contains("show armchairCharm: active=True position=(-3.5, 2.8, -6.0)", o);
		Assert.Contains("show teapotCharm: active=False position=(-3.5, -0.8, -6.0) parent=OffscreenCharms", o);
	}

	[Fact]
	public void ADragStartedRightAfterADropIsIgnored()
	{
		string data = PlayerRun.NewData();
		// The seven drag comes right after the armchair drop with no wait. Seven must keep its
		// PetProp1 position in the scene and in the save, and armchair's charm stays hidden.
		string o = RoomIn(data, "tap @armchairCharm", "tap @LargePropZone", "wait 1.5", "tap @sevenCharm", "tap @PetZone", "wait 1.5",
			"drag @armchair(Clone) @LargePropZone", "drag @seven(Clone) 329 140", "wait 1.5", "show seven(Clone)", "show armchairCharm");
		Assert.Equal(2, Regex.Matches(o, string.Format(Place, "armchair")).Count);
		Assert.Contains("show seven(Clone): active=True position=(-5.0, -3.5, 1.0)", o);
		Assert.Contains("show armchairCharm: active=False", o);
		Assert.Matches(@"seven\\+"",\\+""MountPointID\\+"":\\+""PetProp1", File.ReadAllText(Path.Combine(data, "PersistantLevelData.json")));
	}

	[Fact]
	public void PropReturnedToTheWheelFreesItsMount()
	{
		// After the drag to 640 650, the charm can be tapped again and placed at the same
		// position, which shows the mount was freed. The two placement sounds count both
		// placements.
		string o = Room("tap @sevenCharm", "tap @PetZone", "wait 1.5", "drag @seven(Clone) 640 650", "wait 1.5",
			"tap @sevenCharm", "tap @PetZone", "wait 0.5", "show seven(Clone)");
		Assert.Equal(2, Regex.Matches(o, string.Format(Place, "seven")).Count);
		Assert.Contains("show seven(Clone): active=True position=(-5.0, -3.5, 1.0)", o);
	}

	[Fact]
	public void InDeleteModeTheDraggedPropsCharmIsDestroyed()
	{
		// In delete mode the charm is destroyed outright, the prop goes inactive, and no second
		// placement is counted.
		string o = Room("tap @armchairCharm", "tap @LargePropZone", "wait 1.5", "send DeleteButton OnClick",
			"drag @armchair(Clone) @LargePropZone", "wait 1", "show armchairCharm", "show armchair(Clone)");
		Assert.Contains("show armchairCharm: not found", o);
		Assert.Contains("show armchair(Clone): active=False", o);
		Assert.Single(Regex.Matches(o, string.Format(Place, "armchair")));
	}

	[Fact]
	public void OutfitCharmDressesTheCharacter()
	{
		// The scroll brings hazelOutfit01 into view. Later Character taps, each followed by a 1.2
		// s wait, cycle through outfits.
		string o = Room("drag @sevenCharm @posieCharm", "wait 1", "tap @hazelOutfit01Charm", "tap @Character", "wait 2",
			"show HatSocket", "show DressSocket", "show HairSocket", "show hazelOutfit01Charm",
			"tap @Character", "wait 1.2", "tap @Character", "wait 1.2", "show hazelHair02(Clone)", "show HatSocket", "show DressSocket",
			"tap @Character", "wait 1.2", "show hazelHair02(Clone)", "show DressSocket");
		// Equipping the charm's outfit puts on the hat, bakes Hips, Spine and Head, and only then
		// puts on the dress.
		Assert.Matches(@"Equiping: hat\n.*Baking Added:Hips.*\n.*Baking Added:Spine.*\n.*Baking Added:Head.*\n.*Equiping: dress", o);
		// The placing tap doesn't cycle: 2 s later the charm's outfit is still on.
		Assert.Matches(@"Sound: play sfxToolReplace\n.*\nshow HatSocket: active=False.*\nshow DressSocket: active=False.*\nshow HairSocket: active=True", o);
		Assert.Contains("show hazelOutfit01Charm: active=True position=(-3.5, 2.8, -6.0)", o);
		// Cycling equips hair, then pants, then hat, with three lines between each.
		Assert.Matches(@"Equiping: hair\n(.*\n){3}.*Equiping: pants\n(.*\n){3}.*Equiping: hat\n", o);
		// The next outfit's hair is parented under Sockets, and one cycle later it has been
		// destroyed.
		Assert.Matches(@"show hazelHair02\(Clone\): active=True .*parent=Sockets\nshow HatSocket: active=False.*\nshow DressSocket: active=True", o);
		Assert.Matches(@"show hazelHair02\(Clone\): not found\nshow DressSocket: active=True", o);
	}

	[Fact]
	public void AnOffPieceListedFirstStillEquipsTheRest()
	{
		// The catalogue in the data folder lists the second outfit's "off" hat before its hair and pants.
		string data = PlayerRun.NewData();
		// In these verbatim strings "" yields a quote, so the text reads {\"id\":...}, matching
		// entries stored JSON-escaped inside the catalogue.
		string off = @"{\""id\"":\""Prefab\"",\""assetRef\"":\""off\"",\""tag\"":\""hat\""}";
		string hair = @"{\""id\"":\""Prefab\"",\""assetRef\"":\""Outfits/hazelHair02\""";
		string db = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "ItemDatabase.json"));
		// Removes every comma-led copy of the off entry, then reinserts it right before the hair
		// entry, so it is listed first.
		File.WriteAllText(Path.Combine(data, "ItemDatabase.json"), db.Replace("," + off, "").Replace(hair, off + "," + hair));
		// Two Character taps, each followed by a wait, reach the second outfit.
		string o = RoomIn(data, "tap @Character", "wait 1.2", "tap @Character", "wait 1.2", "show hazelHair02(Clone)", "show hazelPants02(Clone)", "show HatSocket");
		Assert.Matches(@"Equiping: hat\n.*Equiping: hair\n(.*\n){3}.*Equiping: pants\n", o);
		Assert.Contains("show hazelHair02(Clone): active=True", o);
		Assert.Contains("show hazelPants02(Clone): active=True", o);
		Assert.Contains("show HatSocket: active=False", o);
	}

	[Fact]
	public void ModeDialSwapsTheWheelsAndAnyUIEventTurnsBack()
	{
		// After two dial clicks the props wheel sits lower and the level wheel shows, and
		// SwitchMaterial swaps the donut from DonutProps to DonutLevels. The Floor tap then turns
		// the dial back without starting a drag, and the click sound must be heard four times in
		// all.
		string o = Room("send ModeToggle OnClick", "send ModeToggle OnClick", "wait 0.3", "show hazelCharm", "show LevelMainRoom", "show Donut",
			"wait 1", "send Donut SwitchMaterial", "show Donut", "tap @Floor", "wait 1.2", "show hazelCharm", "show LevelMainRoom");
		Assert.Matches(@"Sound: play sfxButtonClick\n.*Sound: play sfxButtonClick\nshow hazelCharm: active=True position=\(-3.5, 1.0, -6.0\)", o);
		Assert.Contains("show LevelMainRoom: active=True position=(-3.5, 2.8, -6.0)", o);
		Assert.Matches(@"show Donut: active=True .* triggers=Collapse rotation=\(-?0.0, [1-9][0-9.]+, 0.0\) material=DonutProps", o);
		Assert.Contains("Sound: play 010 VO LCH", o);
		Assert.Contains("triggers=Collapse material=DonutLevels", o);
		Assert.Equal(4, Regex.Matches(o, "Sound: play sfxButtonClick").Count);
		Assert.DoesNotContain("Dragger Started", o);
		Assert.Contains("show hazelCharm: active=True position=(-3.5, 2.2, -6.0)", o);
		Assert.Contains("show LevelMainRoom: active=True position=(-3.5, 1.0, -6.0)", o);
	}
}

// The level editor's modes, level reload, editor panel and character spawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MiniJSON;
using UnityEngine;
using Xunit;

/// <summary>
/// Most tests run player script lines and search the printed output; the InProcess ones reach into
/// the scene and reset the world themselves.
/// </summary>
public class EditorTests
{
	/// <summary>
	/// A second's wait for the scene, then the button that opens the editor.
	/// </summary>
	static readonly string[] ToEditor = { "wait 1", "send EditorButton OnClick" };

	static string[] Lines(params string[] lines) { return ToEditor.Concat(lines).ToArray(); }

	/// <summary>
	/// Counts literal, non-overlapping occurrences of s in the output.
	/// </summary>
	static int Count(string o, string s) { return Regex.Matches(o, Regex.Escape(s)).Count; }

	/// <summary>
	/// Levels.json keeps each level as a JSON string, and each level keeps each asset as one too,
	/// so every layer is deserialized on its own; returns the first level's asset ids in saved
	/// order.
	/// </summary>
	static List<string> SavedIds(string data)
	{
		var levels = (List<object>)((Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Path.Combine(data, "Levels.json"))))["levels"];
		var assets = (List<object>)((Dictionary<string, object>)Json.Deserialize((string)levels[0]))["assets"];
		return assets.Select(a => (string)((Dictionary<string, object>)Json.Deserialize((string)a))["id"]).ToList();
	}

	[Fact]
	public void EditLevelResetsPushedBodiesDeleteModeShakesPlayLevelSaves()
	{
		string data = PlayerRun.NewData();
		string o = PlayerRun.Run(data, Lines("collide Hill Dan(Clone)", "wait 1", "show Dan(Clone)",
			"send EditLevelButton OnClick", "show Dan(Clone)", "show LevelEditorUI", "show GamePlayHUD", "show Armchair",
			"send EditLevelButton OnClick", "send DeleteButton OnClick", "show Armchair", "show Armchair", "show Armchair",
			"send DeleteButton OnClick", "send PlayLevelButton OnClick", "send PlayLevelButton OnClick", "show GamePlayHUD", "show LevelEditorUI"));
		Assert.Contains("FORCE APPLIED", o);
		// After the hill push Dan is moving; EditLevel puts him back at the spawn point with zero
		// velocity.
		Assert.Contains("show Dan(Clone): active=True position=(-7.0, 1.5, 2.1) parent=none velocity=(0.0, 0.5, 2.0)", o);
		Assert.Contains("show Dan(Clone): active=True position=(-7.0, 1.0, 0.0) parent=none velocity=(0.0, 0.0, 0.0)", o);
		Assert.Contains("show LevelEditorUI: active=True", o);
		Assert.Contains("show GamePlayHUD: active=False", o);
		// In edit mode the armchair is pinned on x and z and in rotation.
		Assert.Contains("show Armchair: active=True position=(1.0, 0.0, 2.0) parent=none velocity=(0.0, 0.0, 0.0) constraints=FreezePositionX, FreezePositionZ, FreezeRotation", o);
		// Shaken about its place on x and z only.
		MatchCollection shakes = Regex.Matches(o, @"show Armchair: active=True position=\(([\d.]+), 0\.0, ([\d.]+)\)");
		// Four shows match with y at 0.0, the first taken before delete mode; at least one later
		// position differs from it.
		Assert.Equal(4, shakes.Count);
		Assert.Contains(shakes.Cast<Match>().Skip(1), m => m.Value != shakes[0].Value);
		// Each mode once: the second EditLevel and PlayLevel do nothing.
		Assert.Equal(2, Count(o, "nobody listens to \"VehicleEnabled\""));
		Assert.Equal(5, Count(o, "SavingLevelFile"));
		// The save still lists the four scene props, the armchair included, in this order.
		Assert.Equal(new[] { "armchair", "lamp", "teapot", "cupcake" }, SavedIds(data));
		Assert.Contains("show GamePlayHUD: active=True", o);
		Assert.Contains("show LevelEditorUI: active=False", o);
	}

	[Fact]
	public void EditLevelPinsABodyThatHasPartialConstraints()
	{
		// shown goes on collecting what later Player.Run calls print, so the show below is checked
		// in it after the world is reset.
		List<string> shown = PlayerRun.InProcess(ToEditor);
		// The lamp gets a single constraint; entering edit mode must replace it with the full pin
		// on x, z and rotation.
		GameObject.Find("Lamp").GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationY;
		Player.Run("send EditLevelButton OnClick");
		Player.Run("show Lamp");
		Host.ResetWorld();
		Assert.Contains("show Lamp: active=True position=(2.5, 0.0, 2.0) parent=none velocity=(0.0, 0.0, 0.0) constraints=FreezePositionX, FreezePositionZ, FreezeRotation", string.Join("\n", shown));
	}

	[Fact]
	public void ReenteringTheEditorLeftInEditModeStartsInPlayMode()
	{
		// Back is pressed while still in edit mode; on re-entry the editor UI stays hidden until
		// EditLevel is pressed again.
		string o = PlayerRun.Run(Lines("send EditLevelButton OnClick", "send BackButton OnClick", "send EditorButton OnClick",
			"show LevelEditorUI", "send EditLevelButton OnClick", "show LevelEditorUI"));
		Assert.Matches("(?s)show LevelEditorUI: active=False.*show LevelEditorUI: active=True", o);
	}

	[Fact]
	public void LevelsJsonRebuildsTheFirstLevel()
	{
		string data = PlayerRun.NewData();
		// The first run saves the level; the second, on the same data folder, loads it.
		PlayerRun.Run(data, Lines("send EditLevelButton OnClick", "send PlayLevelButton OnClick"));
		string o = PlayerRun.Run(data, Lines("show armchair(Clone)", "show cupcake(Clone)", "show ArmchairCellAmount", "show TeapotCellAmount"));
		Assert.Contains("LoadingLevelFile", o);
		// Four assets are rebuilt as clones at their saved positions; the cell amounts then read 1
		// for the armchair and 0 for the teapot.
		Assert.Equal(4, Count(o, "Object that is added:1"));
		Assert.Contains("show armchair(Clone): active=True position=(1.0, 0.0, 2.0) parent=none", o);
		Assert.Contains("show cupcake(Clone): active=True position=(-0.5, 0.0, 2.0) parent=none", o);
		Assert.Contains("show ArmchairCellAmount: active=False position=(-3.5, -3.0, -1.2) parent=ArmchairCell text=\"1\"", o);
		Assert.Contains("show TeapotCellAmount: active=False position=(0.0, -3.0, -1.2) parent=TeapotCell text=\"0\"", o);
	}

	[Fact]
	public void RebuiltBodyWithARigidbodyStandsTwoHigherAndAnUnknownIdIsSkipped()
	{
		// A saved item database (read before the bundled one) naming a prefab with a rigidbody.
		string data = PlayerRun.NewData();
		// The bundled catalogue is copied from the Resources folder beside the test binaries, with
		// one more entry whose prefab is Characters/Max.
		var db = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "ItemDatabase.json")));
		((List<object>)db["db"]).Add("{\"id\":\"max\",\"name\":\"Max\",\"orderID\":5,\"cost\":0,\"tags\":[],\"categories\":[],\"assets\":[{\"id\":\"Prefab\",\"assetRef\":\"Characters/Max\"}]}");
		File.WriteAllText(Path.Combine(data, "ItemDatabase.json"), Json.Serialize(db));
		NULevel level = new NULevel();
		// Three assets at one place: the max body, an id the catalogue lacks, and lamp.
		foreach (string id in new[] { "max", "nothing", "lamp" })
			level.AddLevelAsset(new NULevelAsset { id = id, position = new UnityEngine.Vector3(3, 1, 2), rotation = new UnityEngine.Vector3(0, 90, 0) });
		File.WriteAllText(Path.Combine(data, "Levels.json"), Json.Serialize(new Dictionary<string, object> { { "levels", new List<object> { level.SerializeToJSON() } } }));
		string o = PlayerRun.Run(data, Lines("show Max(Clone)", "show lamp(Clone)", "send EditLevelButton OnClick", "send PlayLevelButton OnClick"));
		// Saved at y 1, Max stands at y 3.
		Assert.Contains("show Max(Clone): active=True position=(3.0, 3.0, 2.0) parent=none", o);
		// The asset after the unknown one is rebuilt, and kept by the next save beside the scene's own lamp.
		Assert.Contains("show lamp(Clone): active=True position=(3.0, 1.0, 2.0) parent=none", o);
		Assert.Equal(2, SavedIds(data).Count(id => id == "lamp"));
	}

	[Fact]
	public void CellsPlaceAndEquipUntilTheirLimitAndDeleteAllRecounts()
	{
		// The first armchair drag holds before release, so the icon and panel can be shown
		// mid-drag; later drags, including the outfit onto ClothingMount and the teapot onto the
		// panel, release at once.
		string o = PlayerRun.Run(Lines("send EditLevelButton OnClick", "show ArmchairCellAmount",
			"drag @ArmchairCell @PropMount hold", "show icon", "show EditorPanel", "release @PropMount", "show icon", "show EditorPanel",
			"show armchair(Clone)", "show ArmchairCellAmount", "show ArmchairCellBadge",
			"drag @ArmchairCell @PropMount", "show ArmchairCellAmount", "show ArmchairCellBadge", "show ArmchairCellIcon",
			"drag @ArmchairCell @PropMount", "drag @OutfitCell @ClothingMount", "show hazelHat01(Clone)", "show HatSocket",
			"drag @TeapotCell @EditorPanel", "show TeapotCellAmount", "show teapot(Clone)",
			"send DeleteAllButton OnClick", "show Armchair", "show TeaSet", "show ArmchairCellAmount", "show ArmchairCellBadge"));
		Assert.Contains("ArmchairCellAmount: active=True position=(-3.5, -3.0, -1.2) parent=ArmchairCell text=\"2\"", o);
		// While dragging the icon follows on the canvas and the panel does not scroll.
		Assert.Contains("show icon: active=True position=(3.6, 1.0, -1.0) parent=EditorCanvas", o);
		Assert.Matches("(?s)horizontal=False.*show icon: not found.*horizontal=True", o);
		Assert.Contains("show armchair(Clone): active=True position=(", o);
		// The badge colour switches between the counts of 1 and 0, and at 0 the cell icon drops to
		// half alpha.
		Assert.Matches("(?s)text=\"1\".*ArmchairCellBadge: .*color=RGBA\\(0.294, 0.890, 0.000, 1.000\\).*text=\"0\".*ArmchairCellBadge: .*color=RGBA\\(0.890, 0.098, 0.098, 1.000\\).*ArmchairCellIcon: .*color=RGBA\\(1.000, 1.000, 1.000, 0.500\\)", o);
		// At the limit the cell can't be dragged: two armchairs only.
		Assert.Equal(2, Count(o, "HitTransform: PropMount"));
		// The outfit drag hangs the hat under ClothingMount at its origin and hides HatSocket.
		Assert.Contains("show hazelHat01(Clone): active=True position=(0.0, 0.0, 0.0) parent=ClothingMount", o);
		Assert.Contains("show HatSocket: active=False", o);
		// A drop on the panel itself places nothing and leaves the count at 1.
		Assert.Contains("TeapotCellAmount: active=True position=(0.0, -3.0, -1.2) parent=TeapotCell text=\"1\"", o);
		Assert.Contains("show teapot(Clone): not found", o);
		// DeleteAll removes the scene props and recounts the armchair cell to 1, with the badge
		// colour it had at 1.
		Assert.Contains("show Armchair: not found", o);
		Assert.Contains("show TeaSet: not found", o);
		string after = o.Substring(o.IndexOf("show TeaSet: not found"));
		Assert.Contains("text=\"1\"", after);
		Assert.Contains("color=RGBA(0.294, 0.890, 0.000, 1.000)", after);
	}

	[Fact]
	public void DropOnAFullPropMountPlacesNothingAndTheNextDragIsTheCellsOwn()
	{
		// Every PropMount mount is marked taken, so the outfit drag onto it places nothing.
		List<string> shown = PlayerRun.InProcess(Lines("send EditLevelButton OnClick"));
		List<PropMountPoint> mounts = GameObject.Find("PropMount").GetComponent<PropMountPointController>().m_mountPoints;
		mounts.ForEach(mp => mp.m_isTaken = true);
		Player.Run("drag @OutfitCell @PropMount");
		// A mount is freed; the teapot cell's drag places the teapot, not the outfit.
		mounts[0].m_isTaken = false;
		foreach (string line in new[] { "drag @TeapotCell @PropMount", "show teapot(Clone)", "show hazelHat01(Clone)" })
			Player.Run(line);
		// The log is copied before the world reset.
		string log = string.Join("\n", Host.Log);
		Host.ResetWorld();
		// Neither the failed drop nor the drag after it throws a NullReferenceException.
		Assert.DoesNotContain("NullReferenceException", log);
		Assert.Contains(shown, l => l.StartsWith("show teapot(Clone): active=True position=(3.0, 0.5, 0.0)"));
		Assert.Contains("show hazelHat01(Clone): not found", shown);
	}

	[Fact]
	public void SpawnPointSpawnsTheChosenCharacterElseDan()
	{
		// Jack spawns at the spawn point on layer 2 with the lowered centre of mass, and
		// RemovePlayer takes him away; Max spawns after reselection; choosing Lily gives Dan, and
		// no Lily is found.
		string o = PlayerRun.Run(PlayerRun.NewData(), "wait 1", "send JackButton OnClick", "send EditorButton OnClick", "show Jack(Clone)",
			"send EditorSceneController RemovePlayer", "show Jack(Clone)",
			"send MaxButton OnClick", "send BackButton OnClick", "send EditorButton OnClick", "show Max(Clone)",
			"send LilyButton OnClick", "send BackButton OnClick", "send EditorButton OnClick", "show Dan(Clone)", "show Lily(Clone)");
		Assert.Contains("Character Selected:Jack", o);
		Assert.Contains("show Jack(Clone): active=True position=(-7.0, 1.0, 0.0) parent=none velocity=(0.0, 0.0, 0.0) constraints=None centerOfMass=(0.0, -0.5, 0.0) layer=2", o);
		Assert.Contains("show Jack(Clone): not found", o);
		Assert.Contains("show Max(Clone): active=True position=(-7.0, 1.0, 0.0) parent=none velocity=(0.0, 0.0, 0.0) constraints=None centerOfMass=(0.0, -0.5, 0.0) layer=2", o);
		Assert.Contains("Character Selected:Lily", o);
		Assert.Contains("show Dan(Clone): active=True position=(-7.0, 1.0, 0.0) parent=none velocity=(0.0, 0.0, 0.0) constraints=None centerOfMass=(0.0, -0.5, 0.0) layer=2", o);
		Assert.Contains("show Lily(Clone): not found", o);
	}
}

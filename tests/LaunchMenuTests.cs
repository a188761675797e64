// Launch, scene navigation, loading screen, parental gate, quit.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using MiniJSON;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test runs the player one of two ways. PlayerRun.Run starts it as a separate process and
/// checks its printed output. PlayerRun.InProcess runs it in this process, so tests can read
/// Host.Log and the returned list of shown lines directly.
/// </summary>
public class LaunchMenuTests
{
	[Fact]
	public void LaunchBootsThenLoadsMenuAndKeepsBootObjects()
	{
		// Pause followed by resume must log the foreground exit before the foreground enter. The
		// session-measure call must appear exactly twice over the whole run.
		string o = PlayerRun.Run(PlayerRun.NewData(), "wait 0.5", "show GameRoot", "show StartButton", "pause", "resume");
		Assert.Contains("File Reading file", o);
		// A fresh data folder holds no save file, so the read is announced but no JSON content is
		// printed after it.
		Assert.DoesNotContain("File Read{", o);
		Assert.Contains("AndroidJava: com.comscore.analytics.comScore.setAppContext(com.unity3d.player.UnityPlayer.currentActivity)", o);
		Assert.Contains("Player: scene GameLaunchScene", o);
		Assert.Contains("show GameRoot: active=True", o);
		Assert.Contains("show StartButton: active=True", o);
		Assert.Matches("(?s)comScore.onExitForeground.*comScore.onEnterForeground", o);
		Assert.Equal(2, Regex.Matches(o, "MATBinding.MeasureSession").Count);
	}

	[Fact]
	public void SecondLaunchReadsPersistantLevelDataBack()
	{
		string data = PlayerRun.NewData();
		// The save file maps a scene name to a JSON string that itself holds a list of serialized
		// records. So rec is nested twice: once in the list, and again as the value under key
		// MainRoom.
		string rec = new EditorLevelItemContainer { itemId = "couch", mountPointId = "mount1", magicMeStateIndex = 2 }.SerializeToJSON();
		File.WriteAllText(Path.Combine(data, "PersistantLevelData.json"),
			Json.Serialize(new Dictionary<string, object> { { "MainRoom", Json.Serialize(new List<object> { rec }) } }));
		string o = PlayerRun.Run(data, "wait 0.2");
		Assert.Contains("Reading Key: MainRoom", o);
		// The deserialized item must print exactly the record that was written, so itemId,
		// mountPointId and magicMeStateIndex survive the round trip.
		Assert.Contains("Deserialized Item: " + rec, o);
	}

	[Fact]
	public void SceneNavigation()
	{
		// Two menu clicks must start only one Menu load. The room click then loads from Menu, so
		// CUR and PREV shift by one scene with each load.
		string o = PlayerRun.Run(PlayerRun.NewData(), "wait 0.5", "send MenuButton OnClick", "send MenuButton OnClick", "send RoomButton OnClick");
		Assert.Single(Regex.Matches(o, "LOADING LEVEL TRIG:Menu"));
		Assert.Contains("LOADING LEVEL TRIG:Menu CUR:GameLaunchScene PREV: None", o);
		Assert.Contains("LOADING LEVEL TRIG:Room CUR:Menu PREV: GameLaunchScene", o);
		Assert.Contains("Player: scene MainRoom", o);

		// The character click reaches no listener. The 0.6 s wait after tapping the level button
		// lets the menu's UseCharm state play before MainRoom loads.
		o = PlayerRun.Run(PlayerRun.NewData(), "wait 0.5", "tap @StartButton", "show \"Main Camera\"", "send GameSelection Hide", "show BackgroundGlow",
			"send AnyCharacterButton OnClick", "tap @LevelButton", "wait 0.6", "show LevelButton", "wait 0.3");
		Assert.Contains("show Main Camera: active=True position=(0.0, 1.0, -10.0) parent=none state=CameraStartToGames", o);
		Assert.Contains("show BackgroundGlow: active=True position=(0.0, 0.0, 0.0) parent=GameSelection state=In triggers=Hide", o);
		Assert.Contains("nobody listens to \"CharacterClicked\"", o);
		Assert.Contains("parent=Menu state=UseCharm", o);
		Assert.Matches("(?s)state=UseCharm.*Player: scene MainRoom", o);

		// Another object clicked while UseCharm plays: the level button's scene still loads.
		o = PlayerRun.Run(PlayerRun.NewData(), "wait 0.5", "tap @LevelButton", "wait 0.3", "tap @StartButton", "wait 0.6");
		Assert.Contains("Player: scene MainRoom", o);
		Assert.DoesNotContain("couldn't be loaded", o);
	}

	[Fact]
	public void LoadingScreenOutlivesTheSceneChange()
	{
		// The screen is a spawned clone, so its name carries the (Clone) suffix. It is quoted in
		// commands because it contains spaces.
		const string name = "Loading Screen(Clone)";
		List<string> shown = PlayerRun.InProcess("wait 0.5");
		// The load is started directly rather than from a button. The sends below deliver the
		// fade-in and load-complete messages the screen reacts to.
		LoadingScreen.LoadScene(1, 0);
		Player.Run("send \"" + name + "\" LoadScreenFadedIn");
		Player.Run("wait 0.5");
		Player.Run("show \"" + name + "\"");
		Player.Run("show ProgressBar");
		Player.Run("send \"" + name + "\" LoadLevelComplete");
		Player.Run("show \"" + name + "\"");
		Assert.Equal(2, Host.Log.FindAll(l => l == "Play background glow").Count);
		Assert.Contains("show " + name + ": active=True position=(0.0, 0.0, 0.0) parent=none state= triggers=Next", shown);
		Assert.Contains("show ProgressBar: active=True position=(0.0, 0.0, 0.0) parent=" + name + " value=1", shown);
		// Once LoadLevelComplete has been handled the screen object is gone, so the last show
		// reports not found.
		Assert.Contains("show " + name + ": not found", shown);
	}

	/// <summary>
	/// Reads the last line printed for the gate's text and pulls out the word before "with 2
	/// fingers", so the tests never hard-code the direction. If nothing matches, Groups[1].Value is
	/// an empty string.
	/// </summary>
	static string Direction(List<string> shown)
	{
		Player.Run("show BabyGateText");
		return Regex.Match(shown[shown.Count - 1], "swipe (\\w+) with 2 fingers").Groups[1].Value;
	}

	[Fact]
	public void ParentalGateRightTwoFingerSwipeCallsHandler()
	{
		List<string> shown = PlayerRun.InProcess("wait 0.5");
		// ToggleActive opens the gate. A one-finger swipe in the asked direction must not fire the
		// recognizer; only the two-finger swipe does, and after 0.1 s it plays the click and loads
		// Editor.
		Player.Run("send BabyGate ToggleActive");
		string dir = Direction(shown);
		Player.Run("swipe " + dir + " 1");
		Assert.DoesNotContain("swipe recognizer fired", string.Join("\n", Host.Log));
		Player.Run("swipe " + dir + " 2");
		Player.Run("wait 0.1");
		Assert.Contains("Sound: play sfxButtonClick", Host.Log);
		Assert.Contains("LOADING LEVEL TRIG:Editor CUR:GameLaunchScene PREV: None", Host.Log);
	}

	[Fact]
	public void WrongDirectionOnlyClosesAndFadeOutHides()
	{
		List<string> shown = PlayerRun.InProcess("wait 0.5");
		Player.Run("send BabyGate ToggleActive");
		// The wrong direction is the vertical opposite of "up" and otherwise "up". For example,
		// "down" gives "up" and "left" gives "up".
		string dir = Direction(shown), wrong = dir == "up" ? "down" : "up";
		Player.Run("swipe " + wrong + " 2");
		Player.Run("show BabyGate");
		// A wrong swipe only sets the Next trigger. A correct swipe after it fires the recognizer
		// once but loads no level, and the fade-out message then leaves the gate inactive.
		Assert.Contains("triggers=Next", shown[shown.Count - 1]);
		Player.Run("swipe " + dir + " 2");
		Player.Run("wait 0.1");
		Player.Run("send BabyGate OnBabyGateFadeOut");
		Player.Run("show BabyGate");
		Assert.Single(Host.Log.FindAll(l => l.StartsWith("swipe recognizer fired")));
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("LOADING LEVEL"));
		Assert.StartsWith("show BabyGate: active=False", shown[shown.Count - 1]);
	}

	[Fact]
	public void EscapeAndQuitEndThePlayer()
	{
		// Escape ends the player, so the later show line is never answered. Sending Quit to
		// GameRoot must have the same effect.
		string o = PlayerRun.Run(PlayerRun.NewData(), "wait 0.5", "key Escape", "show GameRoot");
		Assert.Contains("Player: quit", o);
		Assert.DoesNotContain("show GameRoot", o);
		o = PlayerRun.Run(PlayerRun.NewData(), "wait 0.5", "send GameRoot Quit", "show GameRoot");
		Assert.Contains("Player: quit", o);
		Assert.DoesNotContain("show GameRoot", o);
	}
}

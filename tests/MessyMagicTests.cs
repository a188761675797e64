// The Messy Magic memory game round and the rules it rests on.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The round test drives the full game from input lines. The other tests run in process and call
/// component methods directly, so they can count casts without waiting on the round's timers.
/// </summary>
public class MessyMagicTests
{
	/// <summary>
	/// The alternation matches the voice clips numbered 14 through 19 and 20 through 24, so
	/// counting matches counts the encouragement voices over any casts.
	/// </summary>
	const string Voice = "Sound: play MM - (1[4-9]|2[0-4]) - Final";

	[Fact]
	public void RoundFromTitleToNextLevel()
	{
		// tap3 taps the same three props once each and waits. It is repeated three times so every
		// prop takes three rounds of casts.
		const string tap3 = "tap @Lamp\ntap @Armchair\ntap @Teapot\nwait 0.5\n", screen = "\"Loading Screen Messy Magic(Clone)\"";
		// The script is one string split on newlines into input lines. The 27 s wait covers the
		// intro before the countdown messages, and the loading screen is sent its fade-in and
		// completion before the next level's UI is shown.
		string o = PlayerRun.Run(("wait 0.5\nsend MessyMagicButton OnClick\nwait 27\nshow CauldronPropExplode/Explode\nshow WandUI\nshow MessyMagicUI\n" +
			"send MessyMagicUI OnCountDownNumber\nsend MessyMagicUI OnCountDownNumber\nsend MessyMagicUI OnCountDownNumber\n" +
			"send MessyMagicUI OnCountdownComplete\nwait 5.5\nshow Hazel\nsend Hazel Cast\nshow \"Main Camera\"\n" + tap3 + tap3 + tap3 +
			"show \"Lamp Star\"\nshow Hazel\nshow MessyMagicUI\nshow \"Star1(Clone)\"\nshow ExplodeEnd\nshow " + screen + "\nwait 5\n" +
			"show \"Main Camera\"\nshow " + screen + "\nsend " + screen + " LoadScreenFadedIn\nwait 0.5\nsend " + screen + " LoadLevelComplete\n" +
			"show MessyMagicUI\nwait 4.5\nshow WandUI").Split('\n'));
		// (?s) lets . cross newlines, so the whole pattern checks that these events occur in this
		// order anywhere in the output.
		Assert.Matches("(?s)MM - 07 - Final.*sfxBadSpell.*MM - 03 - Final.*flash on.*MM - 04 - Final.*OBJ Complete.*MM - 05 - Final.*MM - 06 - Final" +
			".*Explode: active=True.*WandUI: .*triggers=DropWand\n.*state=Title In triggers=StartCountdown\n.*Final - 3.*Final - 2.*Final - 1.*Final - GO" +
			".*show Hazel: .*triggers=Casting.*sfxGoodSpell.*show Main Camera: active=True position=\\(0.0, 1.0, -10.0\\).*OBJ Complete:\\+*3\n.*Progress:\\+*1\n.*sfxGameWin.*MM - 26 - Final" +
			".*Lamp Star: .*triggers=.*Halo.*show Hazel: .*Spinning.*triggers=StartCountdown,Congratulations\n" +
			"show Star1\\(Clone\\): active=True position=\\(0.0, 0.0, 0.0\\) parent=StarDrawLocation.*\nshow ExplodeEnd: active=True.*" +
			"Magic\\(Clone\\): not found\n.*show Main Camera: active=True position=\\(0.0, 1.0, -10.0\\).*Magic\\(Clone\\): active=True", o);
		// Only the output after the second MessyMagic load is checked here. There the intro voices
		// 07 and 03 must not play again.
		string next = o.Substring(o.IndexOf("Player: scene MessyMagic (build index 6)"));
		Assert.Matches("(?s)state=UI MessyMagic Delay.*sfxBadSpell.*show WandUI: .* triggers=DropWand", next);
		Assert.DoesNotContain("MM - 07", next);
		Assert.DoesNotContain("MM - 03", next);
	}

	[Fact]
	public void CastCountingStarSplitAndStarDecay()
	{
		PlayerRun.InProcess("wait 0.5", "send MessyMagicButton OnClick");
		MagicMessyMe lamp = GameObject.Find("Lamp").GetComponent<MagicMessyMe>();
		GameObject explode = GameObject.Find("Bookcase").transform.FindChild("Explode").gameObject;
		CreateParticle trail = explode.GetComponent<CreateParticle>();
		// With 20 required casts each cast is worth 1/20 of the star.
		lamp.requiredMagicCasts = 20;
		// A bad spell on the first cast and then every tenth (its trail held back here); a voice every sixth.
		lamp.CastMagic();
		Assert.True(explode.activeSelf && trail.enabled);
		trail.enabled = false;
		// The 2.1 s step lets the explosion switch itself off, which the assertion below checks.
		Host.StepSeconds(2.1f);
		Assert.False(explode.activeSelf);
		// Casts 2 through 10 leave the explosion off and give exactly one voice, at the sixth
		// cast.
		for (int i = 2; i <= 10; i++)
			lamp.CastMagic();
		Assert.False(explode.activeSelf);
		Assert.Single(Regex.Matches(string.Join("\n", Host.Log), Voice));
		// Casts 11 and 12 bring the second bad spell and, by the twelfth cast, the second voice.
		lamp.CastMagic();
		lamp.CastMagic();
		Assert.True(explode.activeSelf && trail.enabled);
		trail.enabled = false;
		Assert.Equal(2, Regex.Matches(string.Join("\n", Host.Log), Voice).Count);

		// The star follows the casts, decays while not full, and stays once full.
		StarObjectBehavior star = lamp.progressStar;
		// 12 casts of 20 give 12/20 = 0.6.
		Assert.Equal(0.6f, star.progress, 3);
		Host.StepSeconds(2.1f);
		// An unfilled star loses about 0.1 over 2.1 s. The range allows for frame-step timing.
		Assert.InRange(star.progress, 0.44f, 0.56f);
		for (int i = 13; i <= 20; i++)
			lamp.CastMagic();
		// Casts 13 through 20 fill the star, and after 2.1 s it is still at 1 because a full star
		// no longer decays.
		Host.StepSeconds(2.1f);
		Assert.True(star.filled);
		Assert.Equal(1f, star.progress);

		// 1263 is one 1000, two 100, six 10, no 5 and three 1 stars, four a row.
		GameObject.Find("MessyMagicUI").GetComponent<MessyMagic2DUI>().DrawStars(1263);
		// The stars are read back as the children of StarDrawLocation, in the order they were
		// drawn.
		Transform[] stars = GameObject.Find("StarDrawLocation").transform.Cast<Transform>().ToArray();
		Assert.Equal("Star1000 Star100 Star100 Star10 Star10 Star10 Star10 Star10 Star10 Star1 Star1 Star1",
			string.Join(" ", stars.Select(t => t.name.Replace("(Clone)", ""))));
		// With four stars to a row, index 4 is the first star of the second row.
		Assert.Equal(new Vector3(-192, -128, 0), stars[4].localPosition);
	}

	[Fact]
	public void MessyChildCastOnceAndObjectWithoutMaterialCasts()
	{
		PlayerRun.InProcess("wait 0.5", "send MessyMagicButton OnClick");
		MagicMessyMe lamp = GameObject.Find("Lamp").GetComponent<MagicMessyMe>();
		MagicMessyMe armchair = GameObject.Find("Armchair").GetComponent<MagicMessyMe>();
		MagicMessyMe teapot = GameObject.Find("Teapot").GetComponent<MagicMessyMe>();
		// One memory game cast on a parent casts once on its messy child.
		lamp.requiredMagicCasts = 4;
		lamp.m_lMessyChildren = new List<MagicMessyMe> { armchair };
		lamp.CastMagicForMemoryGame();
		Assert.Equal(1, lamp.currentMagicCasts);
		Assert.Equal(1, armchair.currentMagicCasts);

		// An object without a replacement material still runs and takes its cast.
		teapot.replaceMaterialRef = null;
		// The half-second steps before and after the cast let the object's per-frame code run with
		// no material.
		Host.StepSeconds(0.5f);
		teapot.CastMagic();
		Host.StepSeconds(0.5f);
		Assert.Equal(1, teapot.currentMagicCasts);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void GoodSpellOnTargetWithAnEmptyRoomSlot()
	{
		PlayerRun.InProcess("wait 0.5", "send MessyMagicButton OnClick");
		// Emptying slot 1 of the room's object list checks that a good spell still reaches its
		// target. The trail must be gone within 10 s and no error may be logged.
		GameObject.Find("SpellBounds").GetComponent<RoomObjects>().roomObjects[1] = null;
		GameObject.Find("Hazel").GetComponent<CastSpell>().target = GameObject.Find("Teapot");
		Player.Run("send Hazel Cast");
		Assert.NotNull(GameObject.Find("SpellTrailGood"));
		Host.StepSeconds(10f);
		Assert.Null(GameObject.Find("SpellTrailGood"));
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void OneCastCountsOnceInARoundAfterAnother()
	{
		PlayerRun.InProcess("wait 0.5", "send MessyMagicButton OnClick");
		// A fresh world in the same process: the first round's game manager is gone.
		PlayerRun.InProcess("wait 0.5", "send MessyMagicButton OnClick");
		GameObject.Find("Lamp").GetComponent<MagicMessyMe>().CastMagic();
		// A cast counted by more than one manager would log OBJ Complete more than once.
		Assert.Single(Host.Log, l => l.Contains("OBJ Complete"));
	}
}

// World taps, tutorial and cheerleader, pets, viewfinder, sharing.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RoomWorldTests
{
	// Boot, menu, then MainRoom through the menu's LoadScene button; a saved level file if asked.
	static string Room(bool saved, params string[] lines)
	{
		string data = PlayerRun.NewData();
		if (saved)
			File.WriteAllText(Path.Combine(data, "PersistantLevelData.json"), "{}");
		return PlayerRun.Run(data, new[] { "wait 0.5", "send RoomButton OnClick", "wait 0.5" }.Concat(lines).ToArray());
	}

	/// <summary>
	/// Returns the x coordinate of the i-th "show Pet" line that reports active=True, so inactive
	/// lines are never counted; "position=(3.2, -1.0, 0.0)" yields 3.2. Parsing uses the invariant
	/// culture so the decimal point reads the same in any locale, and an index past the last match
	/// throws.
	/// </summary>
	static float PetX(string o, int i)
	{
		return float.Parse(Regex.Matches(o, @"show Pet: active=True position=\((-?[\d.]+),")[i].Groups[1].Value, CultureInfo.InvariantCulture);
	}

	[Fact]
	public void TapWorldObjects()
	{
		string o = Room(false, "show LampStarOn", "tap @MagicLamp", "show LampSparkle", "show LampStarOff", "wait 0.5", "show LampSparkle",
			"wait 0.5", "show LampSparkle", "tap @MusicBox", "show MusicBox", "tap @Couch", "tap @PullStar", "tap @Character", "show Character",
			"wait 1.1", "tap @sevenCharm", "tap @PetZone");
		// With (?s) the dot also matches newlines, so the pattern checks the order of events
		// across the whole log. The sparkle is on after the first tap and off a second later. The
		// [^,]* runs keep ItemID and MountPointID inside a single field of the equip record.
		Assert.Matches("(?s)show LampStarOn: active=True.*HitTransform: MagicLamp.*show LampSparkle: active=True.*state=Sparkle" +
			".*show LampStarOff: active=True.*show LampSparkle: active=True.*show LampSparkle: active=False" +
			".*play musicBoxTune.*Cast MSG:TouchedMusic.*show MusicBox: .*state=Touched.*play couchSqueak.*ClickableObject CLICKED!" +
			".*show Character: .*triggers=Spin.*Equiping: hat.*ItemID[^,]*MagicLamp[^,]*,[^,]*MountPointID[^,]*null", o);
	}

	[Fact]
	public void CastToDefaultRecordsTheDefault()
	{
		string o = Room(true, "send MagicLamp CastMagicToDefault", "wait 1.2", "show LampStarOn", "tap @sevenCharm", "tap @PetZone", "wait 0.5");
		Assert.Contains("show LampStarOn: active=True", o);
		// The optional backslash and quote runs let this match the record whether or not its JSON
		// is escaped. The \b stops a MagicStateIndex such as 05 from passing as 0.
		Assert.Matches(@"MagicLamp[\\""]*,[\\""]*MountPointID[\\""]*:null,[\\""]*MagicStateIndex[\\""]*:0\b", o);
	}

	[Fact]
	public void FirstRunTutorialThroughEveryStep()
	{
		// Without a saved file the tutorial runs, and the waits give each voice line and particle
		// cue time to appear before the next tap.
		string o = Room(false, "wait 1.5", "tap @hazelCharm", "tap @CharacterZone", "wait 2.5", "show CouchParticles", "tap @Couch", "wait 5.5",
			"show MusicParticles", "tap @MusicBox", "wait 3.5", "show TutorialParticles", "tap @PullStar", "wait 1", "show TutorialParticles",
			"wait 28", "show TutorialParticles", "send ModeToggle OnClick", "wait 1.5", "show TutorialParticles");
		// The tutorial particles must move through three positions in this order and then switch
		// off once the level is touched.
		Assert.Matches("(?s)play 002 VO LCH.*play 003 VO LCH.*play 008 VO LCH.*play 005 VO LCH.*show CouchParticles: active=True" +
			".*play 013 VO LCH.*play 007 VO LCH.*show MusicParticles: active=True.*play 020 VO LCH TK3.*play 012 VO LCH" +
			@".*show TutorialParticles: active=True position=\(7.0, 4.0, 0.0\).*Cast MSG:TouchedStar" +
			@".*show TutorialParticles: active=True position=\(0.0, 1.0, -12.0\).*play 009 VO LCH.*show TutorialParticles: active=True position=\(-3.5, -1.2, -8.0\)" +
			".*Cast MSG:TouchedLevel.*show TutorialParticles: active=False", o);
	}

	[Fact]
	public void WithTheFileNoTutorialAndCheersNeverRepeatTheLast()
	{
		// A saved file skips the tutorial, and the long wait lets several cheers play.
		string o = Room(true, "wait 2", "show TutorialParticles", "tap @hazelCharm", "wait 250");
		Assert.Contains("show TutorialParticles: active=False", o);
		Assert.DoesNotContain("002 VO LCH", o);
		Assert.DoesNotContain("Tutorial Action", o);
		// Collects the clip names, such as "005 VO LCH", in the order they played.
		List<string> cheers = Regex.Matches(o, @"Sound: play (0\d\d VO LCH)").Select(m => m.Groups[1].Value).ToList();
		// With fewer than two cheers the loop below would check nothing.
		Assert.True(cheers.Count >= 2, o);
		// Only neighbours are compared, so a clip may come back as long as it does not play twice
		// in a row.
		for (int i = 1; i < cheers.Count; i++)
			Assert.NotEqual(cheers[i - 1], cheers[i]);
	}

	[Fact]
	public void PetWalksItsWaypointsAndWraps()
	{
		// Sixteen rounds of one second each give one pet position per second.
		string o = Room(true, new[] { "show PetMesh", "show SevenMesh" }.Concat(Enumerable.Range(0, 16).SelectMany(i => new[] { "wait 1", "show Pet" })).ToArray());
		Assert.Contains("parent=Pet state=Walk", o);
		Assert.Contains("parent=Seven state= triggers= bools=Idle", o);
		List<float> x = Enumerable.Range(0, 16).Select(i => PetX(o, i)).ToList();
		// IndexOf returns the first sample that holds the largest x.
		int far = x.IndexOf(x.Max());
		// The pet must pass x=3 and later fall below -2; for x = 0, 2, 4, 1, -3 the peak is 4 at
		// index 2 and the minimum from there is -3, so the test passes.
		Assert.True(x[far] > 3f && x.Skip(far).Min() < -2f, string.Join(" ", x));
	}

	[Fact]
	public void WaypointWithAnOccupiedMountTurnsThePetToThePropFor5s()
	{
		string o = Room(true, "tap @sevenCharm", "tap @PetZone", "wait 7", "show Pet", "wait 4", "show Pet");
		Assert.Contains("PetProp1", o);
		// After seven seconds the pet stands at the prop's waypoint.
		Assert.Matches(@"show Pet: active=True position=\(-4.9, -3.5, 1.\d\)", o);
		// Four seconds later the second sample has moved past x=-3.5, so the pet has left the
		// prop.
		Assert.True(PetX(o, 1) > -3.5f, o);
	}

	[Fact]
	public void AnotherPetEnteringTheWaypointLeavesThePetWalking()
	{
		// Running in process keeps the scene alive, so its objects can be found and moved
		// directly.
		PlayerRun.InProcess("wait 0.5", "send RoomButton OnClick", "wait 6.5", "tap @sevenCharm", "tap @PetZone");
		Transform pet = GameObject.Find("Pet").transform;
		float x = pet.position.x;
		GameObject.Find("Seven").transform.position = GameObject.Find("Waypoint1").transform.position;
		Player.Run("wait 2");
		// The pet must have moved more than one unit right in two seconds, so the other pet's
		// arrival did not stop it.
		Assert.True(pet.position.x > x + 1, x + " " + pet.position.x);
	}

	[Fact]
	public void ViewfinderAndPhoto()
	{
		string o = Room(true, "send CameraButton OnClick", "show GameUI", "show Viewfinder", "show PhotoAlbum", "gyro 30 10 0", "show \"Main Camera\"",
			"send Viewfinder TakeAPicture", "show Viewfinder", "show PictureCamera", "wait 0.6", "show PreviewImage",
			"send Viewfinder OnPictureTaken", "show PhotoAlbum", "send Viewfinder OnBackPressed", "show CameraUI", "show GameUI", "show \"Main Camera\"");
		// The picture camera must copy the main camera's gyro rotation. After going back, the main
		// camera returns to zero, and -? accepts a negative zero.
		Assert.Matches(@"(?s)show GameUI: active=False.*show Viewfinder: active=True.*show PhotoAlbum: active=False" +
			@".*show Main Camera: .* rotation=\(58.5, 343.3, 340.6\).*play sfxCameraClick.*show Viewfinder: .*triggers=Snapshot" +
			@".*show PictureCamera: .* rotation=\(58.5, 343.3, 340.6\).*show PreviewImage: .* sprite=1280x720.*show PhotoAlbum: active=True" +
			@".*play sfxButtonClick.*show CameraUI: active=False.*show GameUI: active=True.*show Main Camera: .* rotation=\(-?0.0, 0.0, 0.0\)", o);
	}

	[Fact]
	public void ANewPictureReleasesTheLastOne()
	{
		PlayerRun.InProcess("wait 0.5", "send RoomButton OnClick", "wait 0.5", "send CameraButton OnClick", "send Viewfinder TakeAPicture", "wait 0.6");
		CameraViewfinder viewfinder = GameObject.Find("Viewfinder").GetComponent<CameraViewfinder>();
		// References to the first sprite and texture are kept so they can be checked after the
		// next picture replaces them.
		Sprite first = viewfinder.PreviewImage.sprite;
		Texture2D firstTexture = first.texture;
		Player.Run("send Viewfinder TakeAPicture");
		Player.Run("wait 0.6");
		// Both of the old objects must now compare equal to null, while the preview holds a new
		// sprite with a texture.
		Assert.True(first == null && firstTexture == null);
		Assert.True(viewfinder.PreviewImage.sprite != null && viewfinder.PreviewImage.sprite.texture != null);
	}

	[Fact]
	public void ShareAPhotoLoggedOutThenIn()
	{
		// Each share is sent twice: the first logs in and the second posts.
		string o = Room(true, "send CameraButton OnClick", "send Viewfinder TakeAPicture", "wait 0.6", "send Viewfinder OnPictureTaken",
			"send Viewfinder ShareToFacebook", "send Viewfinder ShareToFacebook", "send Viewfinder ShareToTwitter", "send Viewfinder ShareToTwitter");
		Assert.Matches("(?s)FacebookAndroid.loginWithReadPermissions.*reauthorizeWithPublishPermissions.*Facebook.postImage: \"My magic room\", PNG \\d+ bytes" +
			".*reauthorizeWithPublishPermissions.*\\{\"id\":\"photo_\\d+\"\\}.*TwitterAndroid.showLoginDialog.*TwitterAndroid.postStatusUpdate: \"My magic room\", PNG" +
			".*Tweet Posted.*FlurryAgent.logEvent\\(TwitterSharedPhoto\\).*Adjust.trackEvent\\(TwitterSharedPhoto\\)", o);
		// Exactly one post each shows that the login step did not post too.
		Assert.Single(Regex.Matches(o, "Facebook.postImage"));
		Assert.Single(Regex.Matches(o, "postStatusUpdate"));
	}

	[Fact]
	public void SharersMadeAgainShareOnce()
	{
		// The boot objects made a second time, as each in-process start makes them.
		PlayerRun.InProcess();
		PlayerRun.InProcess("wait 0.5", "send RoomButton OnClick", "wait 0.5", "send CameraButton OnClick", "send Viewfinder TakeAPicture",
			"wait 0.6", "send Viewfinder OnPictureTaken", "send Viewfinder ShareToFacebook", "send Viewfinder ShareToTwitter");
		// The in-process log is read directly and the world is reset before asserting, so a failed
		// assert leaves no scene behind for later tests.
		string o = string.Join("\n", UnityEngine.Host.Log);
		UnityEngine.Host.ResetWorld();
		// One match across login and post together means only one set of sharers acted on the
		// request.
		Assert.Single(Regex.Matches(o, "loginWithReadPermissions|Facebook.postImage"));
		Assert.Single(Regex.Matches(o, "Twitter Post"));
	}
}

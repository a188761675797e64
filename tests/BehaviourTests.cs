// The camera, motion and effect scripts, each seen through the player in the scene that holds it.
using UnityEngine;
using Xunit;

public class BehaviourTests
{
	static string Run(params string[] lines)
	{
		return PlayerRun.Run(PlayerRun.NewData(), lines);
	}

	[Fact]
	public void CameraScripts()
	{
		// 4:3 letterboxes, 2:1 pillarboxes; the parents button stays at the top right frustum edge 10 units in.
		string o = Run("screen 1024 768", "wait 0.1", "show \"Main Camera\"", "show ParentsButton", "screen 1440 720",
			"send EditorButton OnClick", "wait 0.2", "send BackButton OnClick", "wait 0.2", "show \"Main Camera\"",
			"send MessyMagicButton OnClick", "wait 7", "show \"Main Camera\"", "wait 3", "show \"Main Camera\"");
		Assert.Contains("rect=(x:0.00, y:0.12, width:1.00, height:0.75)", o);
		Assert.Contains("show ParentsButton: active=True position=(10.3, 6.8, 0.0)", o);
		Assert.Contains("rect=(x:0.06, y:0.00, width:0.89, height:1.00)", o);
		// CameraTracking holds still while Hazel stands within its dead zone, easing to the zoom-out FOV.
		Assert.Matches(@"position=\(0\.0, 1\.0, -10\.0\).*fov=4[1-9]\.\d\n(.*\n)*.*position=\(0\.0, 1\.0, -10\.0\).*fov=40\.0", o);
	}

	[Fact]
	public void LockToFrustumFollowsATurnedCameraWithAFreeAxisAndADepthOffset()
	{
		PlayerRun.InProcess("wait 0.5");
		Camera cam = Camera.main;
		Transform button = GameObject.Find("ParentsButton").transform;
		LockToFrustum corner = button.GetComponent<LockToFrustum>();
		cam.transform.rotation = Quaternion.Euler(0, 30, 0);
		corner.VertSide = LockToFrustum.eVertSide.None;
		corner.Offset = new Vector3(0, 0, 2);
		float depth = cam.transform.InverseTransformPoint(button.position).z;
		Player.Run("wait 0.1");
		Vector3 placed = button.position;
		Player.Run("wait 0.5");
		// It stays put on the right edge of the turned camera's view at its depth, and 2 beyond it.
		Assert.True(Vector3.Distance(placed, button.position) < 0.001f, placed + " " + button.position);
		Assert.Equal(depth + 2, cam.transform.InverseTransformPoint(placed).z, 3);
		Assert.Equal(Screen.width, cam.WorldToScreenPoint(placed - cam.transform.forward * 2).x, 1);
	}

	[Fact]
	public void CameraTrackingPansOnceHazelLeavesItsDeadZone()
	{
		PlayerRun.InProcess("wait 0.5", "send MessyMagicButton OnClick", "wait 27", "send MessyMagicUI OnCountdownComplete", "wait 1");
		GameObject.Find("HazelMagicalMayhem").transform.position = new Vector3(-3, 0, 3);
		Player.Run("wait 2");
		// Hazel left of the camera: it eases towards camRight.
		Assert.True(Camera.main.transform.position.x > 0.9f, Camera.main.transform.position.ToString());
		Host.ResetWorld();
	}

	[Fact]
	public void MotionAndScale()
	{
		string o = Run("wait 0.5", "show MenuStar", "show StartGlow", "show Sparkles", "wait 0.5", "show MenuStar", "show StartGlow",
			"show Sparkles", "send MessyMagicButton OnClick", "send MessyMagicUI DrawStars 1", "wait 0.2", "show \"Star1(Clone)\"",
			"wait 0.5", "show \"Star1(Clone)\"");
		// 90 degrees a second; the pulse ping-pongs under size 1; _Offset scrolls -1 a second, wrapped into 0..1.
		Assert.Contains("show MenuStar: active=True position=(0.0, 3.0, 0.0) parent=none rotation=(-0.0, 0.0, 39.0)", o);
		Assert.Contains("rotation=(-0.0, 0.0, 96.0)", o);
		Assert.Matches(@"StartGlow: .*scale=\(0\.8, 0\.8, 0\.8\)\n.*_Offset=\(0\.5, 0\.0, 0\.0, 0\.0\)\n.*\n.*StartGlow: .*scale=\(0\.9, 0\.9, 0\.9\)\n.*_Offset=\(0\.9,", o);
		// The last star drawn pops up to 1.5 and settles back.
		Assert.Matches(@"Star1\(Clone\): .*scale=\(1\.5, 1\.5, 1\.5\)\nshow Star1\(Clone\): .*\)\n", o);
	}

	[Fact]
	public void ParticleScripts()
	{
		string o = Run("wait 0.1", "tap @Bracelet", "show \"ClickStarParticles(Clone)\"", "show \"SparkleTap(Clone)\"", "send MenuHazel SpawnParticle",
			"show \"HazelPoofChange(Clone)\"", "wait 1.5", "show \"ClickStarParticles(Clone)\"", "show \"SparkleTap(Clone)\"", "show \"HazelPoofChange(Clone)\"",
			"send MessyMagicButton OnClick", "send Hazel Cast", "show SpellTrailGood", "send Lamp CastMagic", "show Bookcase/Explode", "wait 0.1",
			"show \"GoodMagic(Clone)\"", "send Lamp CastNegative 1", "wait 0.1", "show \"BadMagic(Clone)\"", "wait 0.4", "show SpellTrailBad",
			"wait 1.6", "show Bookcase/Explode", "show \"GoodMagic(Clone)\"");
		// Pointer down on the bracelet: stars at the hit point; pointer up: a sparkle 1 unit before the camera; Hazel's poof
		// at PoofSpawn; all on the Particles layer and gone when their particles end.
		Assert.Contains("Click event dispatcher\nshow ClickStarParticles(Clone): active=True position=(0.0, -1.8, -0.5) parent=none playing=True sortingLayer=Particles", o);
		Assert.Contains("show SparkleTap(Clone): active=True position=(0.0, 0.7, -9.0) parent=none playing=True sortingLayer=Particles", o);
		Assert.Contains("show HazelPoofChange(Clone): active=True position=(4.0, 0.0, -1.0)", o);
		Assert.Contains("ClickStarParticles(Clone): not found\nshow SparkleTap(Clone): not found\nshow HazelPoofChange(Clone): not found", o);
		// Messy Magic: Hazel's good trail from the wand; the lamp fixed then undone; the bad spell's Explode spawns a trail and hides.
		Assert.Contains("show SpellTrailGood: active=True position=(0.4, 1.0, 3.1)", o);
		Assert.Contains("show Bookcase/Explode: active=True", o);
		Assert.Contains("show GoodMagic(Clone): active=True position=(-4.0, 0.0, 0.0)", o);
		Assert.Contains("show BadMagic(Clone): active=True position=(-4.0, 0.0, 0.0)", o);
		Assert.Contains("show SpellTrailBad: active=True", o);
		Assert.Matches(@"Hit\n(.*\n)*show Bookcase/Explode: active=False.*\nshow GoodMagic\(Clone\): not found", o);
	}

	[Fact]
	public void EditorPhysicsScripts()
	{
		// The character's centre of mass is set; the hill pushes a Player body; its sparkles play on a collision only after 2 s of play, not in edit mode.
		string o = Run("wait 0.1", "send EditorButton OnClick", "wait 0.5", "collide Hill \"Dan(Clone)\"",
			"show \"Dan(Clone)\"", "show HillSparkles", "wait 2", "collide Hill \"Dan(Clone)\"", "show HillSparkles",
			"send EditLevelButton OnClick", "wait 3", "collide Hill \"Dan(Clone)\"", "show HillSparkles");
		Assert.Matches(@"HILL ENTERED\n.*FORCE APPLIED\nshow Dan\(Clone\): .*velocity=\(0\.0, 0\.5, 2\.0\).*centerOfMass=\(0\.0, -0\.5, 0\.0\)", o);
		Assert.Matches(@"HillSparkles: .*playing=False\n(.*\n)*.*HillSparkles: .*playing=True\n(.*\n)*.*HillSparkles: .*playing=False", o);
	}

	[Fact]
	public void EventScripts()
	{
		string o = Run("wait 0.1", "send BabyGate ToggleActive", "show BabyGate", "send BabyGate ToggleActive", "show BabyGate",
			"send Title OnAnimationComplete", "send FadePanel OnFadeOutComplete", "show Title", "show FadePanel", "send RoomButton OnClick", "wait 0.5", "key Space", "wait 0.1");
		Assert.Matches(@"BabyGate: active=True.*\n(.*\n)*show BabyGate: active=False", o);
		Assert.Contains("show Title: active=False", o);
		Assert.Contains("show FadePanel: active=False", o);
		Assert.Contains("Rendering the icon.", o);
	}
}

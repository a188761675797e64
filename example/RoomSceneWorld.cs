/*
 * Builds the main room's interactive content under the given room transform in one pass. The
 * helper methods create the magic objects, pets and hidden particle holders, and BuildWorld wires
 * their components to each other. Later steps read objects made by earlier ones: the couch and
 * music box exist before the tutorial manager gets their particle children, and the waypoints
 * exist before the walking pet receives them. PetProp1 must already be in the scene and
 * Camera.main must be set before this runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// MainRoom's world (part of RoomScene): magic objects, music, couch, pull star, pets and waypoints,
// the tutorial and cheerleader, and the game and camera UI.
public static partial class RoomScene
{
	static void BuildWorld(Transform room)
	{
		// The lamp gets four magic responses. Its sparkle child starts inactive, and the star
		// indicator above it reads the lamp's MagicMe as its state.
		MagicMe lamp = Magic(room, "MagicLamp", new Vector3(-7, 4, 2), "Glow", "Dance", "Flip", "Wobble");
		GameObject sparkle = MenuScene.Obj("LampSparkle", lamp.transform, lamp.transform.position, typeof(Animator));
		sparkle.SetActive(false);
		lamp.sparkleMagic = sparkle;
		StarChangeIndicator star = MenuScene.Obj("LampStar", room, new Vector3(-7, 5.5f, 2), typeof(StarChangeIndicator)).GetComponent<StarChangeIndicator>();
		star.m_sMagicState = lamp;
		star.m_oOnSpriteIndicator = MenuScene.Obj("LampStarOn", star.transform, star.transform.position);
		star.m_oOffSpriteIndicator = MenuScene.Obj("LampStarOff", star.transform, star.transform.position);
		Magic(room, "MagicPlant", new Vector3(-5, 4, 2), "Bloom", "Wilt");

		// MusicTouch drives the box's own Animator and AudioSource, so all three components sit on
		// the same object.
		GameObject music = MenuScene.Obj("MusicBox", room, new Vector3(-3, 4, 2), typeof(BoxCollider), typeof(Animator), typeof(AudioSource), typeof(MusicTouch));
		MusicTouch mt = music.GetComponent<MusicTouch>();
		mt.musicObjectAnimator = music.GetComponent<Animator>();
		mt.touchStateAnimationName = "Touched";
		mt.soundSource = music.GetComponent<AudioSource>();
		mt.soundSource.clip = new AudioClip { name = "musicBoxTune" };

		MagicMe couch = Magic(room, "Couch", new Vector3(5, 4, 2), "Plain", "Stripes");
		// The couch's placed-sound list is empty rather than null, while touching it has exactly
		// one clip.
		SoundList sl = couch.gameObject.AddComponent<SoundList>();
		sl.PlacedSound = new List<AudioClip>();
		sl.TouchedSound = new List<AudioClip> { new AudioClip { name = "couchSqueak" } };

		GameObject pullStar = MenuScene.Obj("PullStar", room, new Vector3(7, 4, 2), typeof(BoxCollider), typeof(ClickableObject));
		pullStar.GetComponent<ClickableObject>().m_objectID = "PullStar";
		pullStar.GetComponent<ClickableObject>().m_broadcastMessage = "TouchedStar";

		// Pets and waypoints are on the Ignore Raycast layer so taps pass them by; the first waypoint
		// depends on the pet zone's mount.
		List<SphereCollider> waypoints = new List<SphereCollider>();
		for (int i = 0; i < 3; i++)
		{
			// The three waypoints are named Waypoint1 to Waypoint3 and spaced 3.5 units apart in
			// x. For i = 0, 1, 2 that gives x = -3, 0.5 and 4, and z = 3 - i % 2 gives 3, 2 and 3.
			GameObject wp = MenuScene.Obj("Waypoint" + (i + 1), room, new Vector3(-3 + i * 3.5f, -3, 3 - (i % 2)), typeof(SphereCollider), typeof(WaypointTriggers));
			wp.layer = 2;
			// Trigger colliders notice a pet passing through without blocking it.
			wp.GetComponent<SphereCollider>().isTrigger = true;
			waypoints.Add(wp.GetComponent<SphereCollider>());
		}
		// GameObject.Find returns null when PetProp1 is absent, and the GetComponent call on that
		// null then throws.
		waypoints[0].GetComponent<WaypointTriggers>().m_dependancyMountPoint = GameObject.Find("PetProp1").GetComponent<PropMountPoint>();
		// The walking pet starts out heading for Waypoint1. The second pet, Seven, gets an empty
		// waypoint list rather than null.
		PetWayPointAI pet = Pet(room, "Pet", new Vector3(-8, -3, 3), typeof(PetWayPointAI)).GetComponent<PetWayPointAI>();
		pet.m_waypointList = waypoints;
		pet.m_targetWaypoint = waypoints[0];
		pet.m_locomoationAnimationName = "Walk";
		Pet(room, "Seven", new Vector3(8, -3, 3), typeof(PetWayPointAI)).GetComponent<PetWayPointAI>().m_waypointList = new List<SphereCollider>();

		Transform camera = Camera.main.transform;
		// The tutorial manager has no parent. Its particle holders are created disabled under the
		// objects they belong to, at those objects' positions.
		HTManager ht = MenuScene.Obj("HTManager", null, Vector3.zero, typeof(HTManager)).GetComponent<HTManager>();
		ht.m_tutorialParticles = Inactive("TutorialParticles", ht.transform);
		ht.m_catCouchParticles = Inactive("CouchParticles", couch.transform);
		ht.m_musicParticles = Inactive("MusicParticles", music.transform);
		ht.m_pullStar = pullStar;
		ht.m_camera = camera.gameObject;
		// If no ModeToggle object exists, this reference is simply null; nothing fails at this
		// point.
		ht.m_levelChanger = GameObject.Find("ModeToggle");
		Cheerleader cheer = MenuScene.Obj("Cheerleader", null, Vector3.zero, typeof(Cheerleader)).GetComponent<Cheerleader>();
		cheer.m_tutMan = ht;
		cheer.m_soundBytes = new[] { "005 VO LCH", "007 VO LCH", "012 VO LCH" };

		// The game UI's camera button, and the camera UI: viewfinder, photo album, picture camera.
		SceneUIController ui = MenuScene.Obj("SceneUIController", null, Vector3.zero, typeof(SceneUIController)).GetComponent<SceneUIController>();
		ui.GameUI = MenuScene.Obj("GameUI", null, Vector3.zero, typeof(Canvas));
		// Clicking the camera button broadcasts the UIMode event with the message CameraUI.
		BroadcastNUMessageButtonEvents cb = MenuScene.Obj("CameraButton", ui.GameUI.transform, Vector3.zero, typeof(BroadcastNUMessageButtonEvents)).GetComponent<BroadcastNUMessageButtonEvents>();
		cb.OnClickEvent = "UIMode";
		cb.OnClickMessage = "CameraUI";
		ui.CameraUI = MenuScene.Obj("CameraUI", null, Vector3.zero, typeof(Canvas), typeof(CameraViewfinderMain));
		CameraViewfinder vf = MenuScene.Obj("Viewfinder", ui.CameraUI.transform, Vector3.zero, typeof(Animator), typeof(CameraViewfinder)).GetComponent<CameraViewfinder>();
		vf.PhotoAlbum = MenuScene.Obj("PhotoAlbum", ui.CameraUI.transform, Vector3.zero);
		vf.PreviewImage = MenuScene.Obj("PreviewImage", vf.PhotoAlbum.transform, Vector3.zero, typeof(Image)).GetComponent<Image>();
		// The picture camera starts at the main camera's position. It renders into a screen-sized
		// texture with a 24-bit depth buffer instead of to the screen.
		vf.PictureCamera = MenuScene.Obj("PictureCamera", ui.CameraUI.transform, camera.position, typeof(Camera)).GetComponent<Camera>();
		vf.PictureCamera.targetTexture = new RenderTexture(Screen.width, Screen.height, 24);
		CameraViewfinderMain vfm = ui.CameraUI.GetComponent<CameraViewfinderMain>();
		vfm.Viewfinder = vf.gameObject;
		vfm.Off = new[] { vf.PhotoAlbum };
		vfm.StageCamera = camera.GetComponent<Camera>();
		// The camera UI is switched off only after all its children and references are set, so it
		// starts hidden with its wiring complete.
		ui.CameraUI.SetActive(false);
	}

	/// <summary>
	/// Each response name r yields one MagicResponce: its Id and object animation are r, its
	/// particle animation is "Sparkle" + r, and its transition texture is a 4×4 texture named name
	/// + r. For MagicLamp with Glow that gives SparkleGlow and MagicLampGlow. The renderer gets one
	/// new material built from a shader looked up by name.
	/// </summary>
	static MagicMe Magic(Transform room, string name, Vector3 pos, params string[] responses)
	{
		GameObject go = MenuScene.Obj(name, room, pos, typeof(BoxCollider), typeof(MeshRenderer), typeof(Animator), typeof(MagicMe));
		go.GetComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Bramevan/Blendmode_Overlay")) };
		MagicMe mm = go.GetComponent<MagicMe>();
		mm.magicGroup = new List<MagicResponce>();
		foreach (string r in responses)
			mm.magicGroup.Add(new MagicResponce { Id = r, objectAnimation = r, particleAnimation = "Sparkle" + r, transitionTexture = new Texture2D(4, 4) { name = name + r } });
		mm.animator = go.GetComponent<Animator>();
		mm.magicMeshRenderer = go.GetComponent<MeshRenderer>();
		return mm;
	}

	/// <summary>
	/// Every pet gets a Rigidbody, a BoxCollider and SevenBehavior, plus the extra component types
	/// passed in comps. It also gets a child named name + "Mesh" that carries its Animator.
	/// </summary>
	static GameObject Pet(Transform room, string name, Vector3 pos, params Type[] comps)
	{
		GameObject pet = MenuScene.Obj(name, room, pos, typeof(Rigidbody), typeof(BoxCollider), typeof(SevenBehavior));
		foreach (Type t in comps)
			pet.AddComponent(t);
		pet.layer = 2;
		// Making the body kinematic keeps physics from moving the pet, while the Rigidbody still
		// lets its collider raise trigger events with the waypoints.
		pet.GetComponent<Rigidbody>().isKinematic = true;
		MenuScene.Obj(name + "Mesh", pet.transform, pos, typeof(Animator));
		return pet;
	}

	/// <summary>
	/// Creates a child at the parent's position and deactivates it before returning it.
	/// </summary>
	static GameObject Inactive(string name, Transform parent)
	{
		GameObject go = MenuScene.Obj(name, parent, parent.position);
		go.SetActive(false);
		return go;
	}
}

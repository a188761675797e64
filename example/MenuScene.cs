/*
 * Builds the start menu and registers the loading-screen and particle prefabs; it also supplies
 * Obj, the object factory every scene file here uses. Build lays out a camera, clickable 3D menu
 * items, a canvas of message buttons, a hidden parents' gate wired to the parents button, and
 * decorative effects. The parents button and the camera are both created before the corner lock
 * that needs them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The menu (GameLaunchScene, build index 1) and the two loading-screen prefabs.
public static class MenuScene
{
	public static void Register()
	{
		Host.RegisterScene("GameLaunchScene", 1, Build);
		Host.RegisterPrefab("UI/Loading Screen", () => LoadingScreen("Loading Screen"));
		Host.RegisterPrefab("UI/Loading Screen Messy Magic", () => LoadingScreen("Loading Screen Messy Magic"));
		// n is a fresh variable in each iteration, so each particle factory names its object after
		// its own entry.
		foreach (string n in new[] { "ClickStarParticles", "HazelPoofChange", "SparkleTap" })
			Host.RegisterPrefab("Particles/" + n, () => Obj(n, null, Vector3.zero, typeof(ParticleSystem), typeof(ParticleSortingLayer), typeof(EndParticle)));
	}

	/// <summary>
	/// The object gets all its components at once. It is parented before its position is set, so
	/// pos is always a world position whatever the parent; a null parent leaves it at the scene
	/// root.
	/// </summary>
	public static GameObject Obj(string name, Transform parent, Vector3 pos, params Type[] comps)
	{
		GameObject go = new GameObject(name, comps);
		go.transform.parent = parent;
		go.transform.position = pos;
		return go;
	}

	static GameObject LoadingScreen(string name)
	{
		// Both loading screens share this layout and differ only by name; a Slider child serves as
		// the LoadingScreenUI progress bar.
		GameObject screen = Obj(name, null, Vector3.zero, typeof(Canvas), typeof(Animator), typeof(LoadingScreenUI));
		screen.GetComponent<LoadingScreenUI>().ProgressBar = Obj("ProgressBar", screen.transform, Vector3.zero, typeof(Slider)).GetComponent<Slider>();
		return screen;
	}

	static void Build()
	{
		GameObject cam = Obj("Main Camera", null, new Vector3(0, 1, -10), typeof(Camera), typeof(CameraScale), typeof(Animator), typeof(MenuCameraController));
		cam.tag = "MainCamera";
		// MenuCameraController is given the Animator on the camera object itself.
		cam.GetComponent<MenuCameraController>().m_cameraAnimator = cam.GetComponent<Animator>();

		Transform menu = Obj("Menu", null, Vector3.zero, typeof(BraceletClickItemController), typeof(EditorClickItemController)).transform;
		// StartButton carries empty data, and LevelButton carries the scene file name MainRoom
		// rather than a LoadScene trigger name.
		Clickable(menu, "StartButton", new Vector3(-2, 1, 0), "");
		Clickable(menu, "LevelButton", new Vector3(2, 1, 0), "MainRoom");
		Obj("GameMenuController", null, Vector3.zero, typeof(GameMenuController)).GetComponent<GameMenuController>().m_gameName = "MessyMagic";
		GameObject selection = Obj("GameSelection", null, Vector3.zero, typeof(GameSelection));
		selection.GetComponent<GameSelection>().BackgroundGlow = Obj("BackgroundGlow", selection.transform, Vector3.zero, typeof(Animator)).GetComponent<Animator>();

		Transform canvas = Obj("Canvas", null, Vector3.zero, typeof(Canvas)).transform;
		Button(canvas, "MenuButton", "LoadScene", "Menu");
		Button(canvas, "RoomButton", "LoadScene", "Room");
		Button(canvas, "EditorButton", "LoadScene", "Editor");
		Button(canvas, "MessyMagicButton", "LoadScene", "MessyMagic");
		Button(canvas, "JackButton", "CharacterClicked", "Jack");
		Button(canvas, "AnyCharacterButton", "CharacterClicked", "");
		// The parents button loads the editor just as EditorButton does. Its component is kept
		// because the gate and the corner lock below both use it.
		BroadcastNUMessageButtonEvents parents = Button(canvas, "ParentsButton", "LoadScene", "Editor");

		GameObject gate = Obj("BabyGate", canvas, Vector3.zero, typeof(Animator), typeof(BabyGate), typeof(ActiveStateToggler));
		BabyGate bg = gate.GetComponent<BabyGate>();
		bg.m_txtRef = Obj("BabyGateText", gate.transform, Vector3.zero, typeof(Text)).GetComponent<Text>();
		// The gate holds the parents button and the method name OnClick to call on it. The gate
		// starts inactive.
		bg.m_hdlrCObj = parents;
		bg.m_hdlrMethodSigniture = "OnClick";
		gate.SetActive(false);

		// Menu effects: a spinning star, a pulsing glow, scrolling sparkles, a tap sparkle, a bracelet to press,
		// Hazel's poof, a title and a fade panel that hide when their animation ends, the parents button in the corner.
		Obj("MenuStar", null, new Vector3(0, 3, 0), typeof(RotateObject)).GetComponent<RotateObject>().angle = 90;
		// FindChild looks up the StartButton made by Clickable above, so this line must come after
		// that call. The glow's (-2, 1, 0) is a world position, the button's own spot.
		Obj("StartGlow", menu.FindChild("StartButton"), new Vector3(-2, 1, 0), typeof(Pulse));
		Obj("Sparkles", canvas, Vector3.zero, typeof(Image), typeof(AnimateSparkleUV));
		// Relies on the Particles/SparkleTap prefab that Register adds above.
		Obj("SparkleTap", null, Vector3.zero, typeof(SparkleTap)).GetComponent<SparkleTap>().sparkleTap = Resources.Load("Particles/SparkleTap") as GameObject;
		Obj("Bracelet", null, new Vector3(0, -2, 0), typeof(BoxCollider), typeof(BraceletClickItemController));
		GameObject hazel = Obj("MenuHazel", null, new Vector3(4, -1, 0), typeof(Animator), typeof(PoofChange));
		Obj("PoofSpawn", hazel.transform, new Vector3(4, 0, -1));
		Obj("Title", canvas, Vector3.zero, typeof(Animator), typeof(AnimationComplete));
		Obj("FadePanel", canvas, Vector3.zero, typeof(Image), typeof(OnFadeOut));
		// The lock is added to the parents button and pins it to the top-right of the menu
		// camera's view.
		LockToFrustum corner = parents.gameObject.AddComponent<LockToFrustum>();
		corner.AttachCamera = cam.GetComponent<Camera>();
		corner.HorizSide = LockToFrustum.eHorizSide.Right;
		corner.VertSide = LockToFrustum.eVertSide.Top;
	}

	/// <summary>
	/// id serves both as the object's name and as its m_objectID.
	/// </summary>
	static void Clickable(Transform parent, string id, Vector3 pos, string data)
	{
		ClickableObject co = Obj(id, parent, pos, typeof(BoxCollider), typeof(Animator), typeof(ClickableObject)).GetComponent<ClickableObject>();
		co.m_objectID = id;
		co.m_data = data;
	}

	static BroadcastNUMessageButtonEvents Button(Transform parent, string name, string evt, string msg)
	{
		BroadcastNUMessageButtonEvents b = Obj(name, parent, Vector3.zero, typeof(BroadcastNUMessageButtonEvents)).GetComponent<BroadcastNUMessageButtonEvents>();
		b.OnClickEvent = evt;
		b.OnClickMessage = msg;
		return b;
	}
}

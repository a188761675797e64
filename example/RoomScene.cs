/*
 * Registers the room's prefabs (a charm icon, ten props and four outfit pieces) and the MainRoom
 * builder. Build creates the camera with its gyro script disabled, an IconRenderer below the
 * scene, the room root with its drop zones and dress-up character, the props and level wheels
 * joined by the ModeToggle dial, and a delete button. It then calls BuildWorld with the room root.
 * The factories and helpers below wire each child back to the controller that reads it, so the
 * order inside each helper matters where a later field uses an earlier one.
 */
using System.Collections.Generic;
using UnityEngine;

// MainRoom (build index 2): camera, IconRenderer, charm wheels, dial, room root, mounts, dress-up character.
// Names for RoomSceneWorld: "Main Camera" (0,1,-10); room root "Room" at the origin (Ignore Raycast layer,
// a screen-wide collider at z=-3 that takes every pointer event; the game's own raycasts pass it and find
// the world behind); "PropsWheel" with charms named id + "Charm" (e.g. "hazelCharm"), "LevelWheel",
// "ModeToggle" (dial, child "Donut"); mounts "LargePropZone", "MediumPropZone", "SmallPropZone",
// "CharacterZone", "PetZone" with mount points "LargeProp1".."PetProp1"; dress-up character "Character";
// "DeleteButton" (EditorClicked DeleteButton).
public static partial class RoomScene
{
	public static void Register()
	{
		Host.RegisterPrefab("UI/CharmIcon", CharmIcon);
		foreach (string p in new[] { "Characters/Hazel", "Characters/Posie", "Characters/Lavender", "Pets/seven", "Props/armchair",
			"Props/bookcase", "Props/lamp", "Props/plant", "Props/teapot", "Props/cupcake" })
			Host.RegisterPrefab(p, () => Prop(p.Substring(p.IndexOf('/') + 1)));
		foreach (string p in new[] { "hazelHat01", "hazelDress01", "hazelHair02", "hazelPants02" })
			Host.RegisterPrefab("Outfits/" + p, () => Piece(p));
		Host.RegisterScene("MainRoom", 2, Build);
	}

	static void Build()
	{
		GameObject cam = MenuScene.Obj("Main Camera", null, new Vector3(0, 1, -10), typeof(Camera), typeof(AudioSource), typeof(GyroCamera));
		cam.tag = "MainCamera";
		cam.GetComponent<GyroCamera>().enabled = false;

		// The IconRenderer sits at y -100, apart from the room. Its camera renders into a 64 by 64
		// texture with a 16-bit depth buffer, the prop spot is 3 ahead along z, and the background
		// is 5 ahead.
		IconRenderer ir = MenuScene.Obj("IconRenderer", null, new Vector3(0, -100, 0), typeof(IconRenderer)).GetComponent<IconRenderer>();
		ir.camera = MenuScene.Obj("IconCamera", ir.transform, ir.transform.position, typeof(Camera)).GetComponent<Camera>();
		ir.camera.targetTexture = ir.RT = new RenderTexture(64, 64, 16);
		ir.PropLocation = MenuScene.Obj("PropLocation", ir.transform, ir.transform.position + Vector3.forward * 3);
		ir.Background = MenuScene.Obj("IconBackground", ir.transform, ir.transform.position + Vector3.forward * 5, typeof(MeshRenderer));
		ir.Backgrounds = new Material[4];
		for (int i = 0; i < 4; i++)
			ir.Backgrounds[i] = new Material((Shader)null) { name = ((CharmColorEnum)i) + "Background" };
		// An empty offsets array, not null.
		ir.Offesets = new IconOffest[0];
		MenuScene.Obj("CharmIconPreview", null, Vector3.zero, typeof(CharmIconRenderer));

		GameObject room = MenuScene.Obj("Room", null, Vector3.zero, typeof(BoxCollider), typeof(EditorClickItemController),
			typeof(EditorMoveItemController), typeof(BroadcastNUMessageUIEvents));
		room.layer = 2;
		// Centring the collider at z -3 puts the 60 by 40 surface in front of the zones at z 0 and
		// behind the wheels at z -6, with the camera at -10.
		room.GetComponent<BoxCollider>().center = new Vector3(0, 1, -3);
		room.GetComponent<BoxCollider>().size = new Vector3(60, 40, 0.01f);
		room.GetComponent<EditorMoveItemController>().m_scrollUpEverySec = 0.5f;
		// The floor is an 80 by 50 collider at z 12, behind everything else in the room.
		MenuScene.Obj("Floor", room.transform, new Vector3(0, 1, 12), typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(80, 50, 0.1f);
		// The zones take 4, 2, 2, 2 and 1 mount points; Zone sizes each collider to fit its count.
		Zone(room.transform, "LargePropZone", "Large Prop", new Vector3(-5, -1, 0), 4);
		Zone(room.transform, "MediumPropZone", "Medium Prop", new Vector3(0, -1, 0), 2);
		Zone(room.transform, "SmallPropZone", "Small Prop", new Vector3(5, -1, 0), 2);
		Zone(room.transform, "CharacterZone", "Character", new Vector3(0, -3.5f, 0), 2);
		Zone(room.transform, "PetZone", "Pet", new Vector3(-5, -3.5f, 0), 1);
		Character(room.transform);

		GameObject wheel = MenuScene.Obj("PropsWheel", null, new Vector3(-3.5f, 1, -6), typeof(ChainLinkMenu), typeof(BroadcastNUMessageUIEvents));
		ChainLinkMenu props = wheel.GetComponent<ChainLinkMenu>();
		props.m_levelName = "MainRoom";
		props.excludedItemIDs = new[] { "lavender" };
		props.m_chainObjectsContainers = new List<ChainLinkObject>();
		props.m_chainObjectsSlots = new List<Transform>();
		// Seven slots stacked down from y 2.8 in steps of 0.6, ending at 2.8 - 0.6 * 6 = -0.8; the
		// first slot becomes the anchor.
		for (int i = 0; i < 7; i++)
			props.m_chainObjectsSlots.Add(MenuScene.Obj("Slot" + (i + 1), wheel.transform, new Vector3(-3.5f, 2.8f - 0.6f * i, -6)).transform);
		props.anchorObject = props.m_chainObjectsSlots[0];
		// Charms out of view are kept under this holder at y -3, which starts inactive.
		props.offscreenCharms = MenuScene.Obj("OffscreenCharms", wheel.transform, new Vector3(-3.5f, -3, -6)).transform;
		props.offscreenCharms.gameObject.SetActive(false);

		// The level wheel shares the props wheel's position, is not dynamic, and starts collapsed.
		// Each entry's height comes from the list's count at the time it is added, so
		// LevelMainRoom is at 2.8 and LevelMessyMagic at 2.2.
		ChainLinkMenu levels = MenuScene.Obj("LevelWheel", null, wheel.transform.position, typeof(ChainLinkMenu)).GetComponent<ChainLinkMenu>();
		levels.isDynamic = false;
		levels.isCollapsedAtStart = true;
		levels.m_chainObjectsContainers = new List<ChainLinkObject>();
		foreach (string l in new[] { "LevelMainRoom", "LevelMessyMagic" })
			levels.m_chainObjectsContainers.Add(Animated(MenuScene.Obj(l, levels.transform, new Vector3(-3.5f, 2.8f - 0.6f * levels.m_chainObjectsContainers.Count, -6),
				typeof(ChainLinkObject), typeof(CharmIconAnimation))).GetComponent<ChainLinkObject>());

		// The dial sits below the wheels at y -1.2, refers to both wheels, and uses a linear spin
		// curve.
		ModeToggle dial = MenuScene.Obj("ModeToggle", null, new Vector3(-3.5f, -1.2f, -6), typeof(ModeToggle)).GetComponent<ModeToggle>();
		dial.SpinRate = Linear();
		dial.Level = levels;
		dial.Props = props;
		dial.ClickSound = Resources.Load<AudioClip>("Sound/sfxButtonClick");
		dial.Donut = MenuScene.Obj("Donut", dial.transform, dial.transform.position, typeof(MeshRenderer), typeof(Animator), typeof(DonutGlow)).GetComponent<DonutGlow>();
		dial.Donut.LevelMaterial = new Material((Shader)null) { name = "DonutLevels" };
		dial.Donut.PropMaterial = new Material((Shader)null) { name = "DonutProps" };
		// Of the two donut materials, the props one is assigned first.
		dial.Donut.renderer.sharedMaterial = dial.Donut.PropMaterial;

		BroadcastNUMessageButtonEvents del = MenuScene.Obj("DeleteButton", null, Vector3.zero, typeof(BroadcastNUMessageButtonEvents)).GetComponent<BroadcastNUMessageButtonEvents>();
		del.OnClickEvent = "EditorClicked";
		del.OnClickMessage = "DeleteButton";

		BuildWorld(room.transform);
	}

	static GameObject Animated(GameObject go)
	{
		CharmIconAnimation a = go.GetComponent<CharmIconAnimation>();
		a.CollapseHorizontal = Linear();
		a.CollapseVertical = Linear();
		return go;
	}

	static AnimationCurve Linear()
	{
		// Two keyframes with tangent 1 at both ends make a straight line from (0,0) to (1,1), so
		// the value equals the time.
		return new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
	}

	// A wheel slot's charm: the slot link, and under it the charm (collider, icon, animator) and its border.
	static GameObject CharmIcon()
	{
		// The slot's link object is the Charm child, not the icon root; Animated fills in the
		// collapse curves on the root.
		GameObject icon = Animated(MenuScene.Obj("CharmIcon", null, Vector3.zero, typeof(ChainLinkObject), typeof(CharmIconAnimation)));
		GameObject charm = MenuScene.Obj("Charm", icon.transform, Vector3.zero, typeof(BoxCollider), typeof(MeshRenderer), typeof(Animator), typeof(InteractiveCharmObject));
		charm.GetComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.2f);
		InteractiveCharmObject ico = charm.GetComponent<InteractiveCharmObject>();
		ico.charmRenderer = charm.GetComponent<MeshRenderer>();
		ico.charmRenderer.sharedMaterial = new Material((Shader)null) { name = "CharmIcon" };
		ico.borderObject = MenuScene.Obj("Border", charm.transform, Vector3.zero, typeof(MeshRenderer));
		ico.borderObject.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = "CharmBorder" };
		// One border texture per colour index 0 to 3, each a named 4 by 4 texture.
		ico.Borders = new Texture[4];
		for (int i = 0; i < 4; i++)
			ico.Borders[i] = new Texture2D(4, 4) { name = ((CharmColorEnum)i) + "Border" };
		icon.GetComponent<ChainLinkObject>().m_linkObject = charm;
		return icon;
	}

	// What a charm places: a prop with a magic response, its placed sound and a collider.
	static GameObject Prop(string name)
	{
		// Props are created at y -50, away from the room.
		GameObject p = MenuScene.Obj(name, null, new Vector3(0, -50, 0), typeof(BoxCollider), typeof(Animator), typeof(MagicMe), typeof(PropController), typeof(SoundList));
		MagicMe m = p.GetComponent<MagicMe>();
		// Each prop gets one magic response whose id and animation are both its name plus Magic,
		// for example teapotMagic.
		m.magicGroup = new List<MagicResponce> { new MagicResponce { Id = name + "Magic", objectAnimation = name + "Magic" } };
		m.animator = p.GetComponent<Animator>();
		SoundList s = p.GetComponent<SoundList>();
		// One placed sound named after the prop plus Placed, and an empty touched-sound list
		// rather than null.
		s.PlacedSound = new List<AudioClip> { new AudioClip { name = name + "Placed" } };
		s.TouchedSound = new List<AudioClip>();
		return p;
	}

	static GameObject Piece(string name)
	{
		// The piece bakes from its own SkinnedMeshRenderer and lists the bones Hips, Spine and
		// Head, the names both dress-up mounts create.
		GameObject p = MenuScene.Obj(name, null, Vector3.zero, typeof(SkinnedMeshRenderer), typeof(ReparentSkinnedMesh));
		ReparentSkinnedMesh r = p.GetComponent<ReparentSkinnedMesh>();
		r.originalSkinnedMeshToBakeFrom = p.GetComponent<SkinnedMeshRenderer>();
		r.m_boneNames = new List<string> { "Hips", "Spine", "Head" };
		return p;
	}

	// A drop zone: its collider (on only while a matching charm is placed), glow and mount points behind it.
	static void Zone(Transform room, string name, string category, Vector3 pos, int mounts)
	{
		PropMountPointController z = MenuScene.Obj(name, room, pos, typeof(BoxCollider), typeof(PropMountPointController)).GetComponent<PropMountPointController>();
		// The width is 1.2 per mount plus 0.6, so 4 mounts give 5.4 and 1 mount gives 1.8.
		z.GetComponent<BoxCollider>().size = new Vector3(1.2f * mounts + 0.6f, 1.6f, 0.2f);
		z.m_category = category;
		z.m_DropZoneIndicator = MenuScene.Obj(name + "Glow", z.transform, pos);
		z.m_DropZoneIndicator.SetActive(false);
		z.m_mountPoints = new List<PropMountPoint>();
		for (int i = 0; i < mounts; i++)
		{
			// Ids drop Zone and add Prop unless the name already ends in PropZone: LargePropZone
			// gives LargeProp1, CharacterZone gives CharacterProp1, and PetZone gives PetProp1.
			string id = name.Replace("Zone", "") + (name.EndsWith("PropZone") ? "" : "Prop") + (i + 1);
			// Mounts are centred on the zone, 1.2 apart and 1 behind it. With 4 mounts, the x
			// offsets (i - 1.5) * 1.2 are -1.8, -0.6, 0.6 and 1.8.
			PropMountPoint mp = MenuScene.Obj(id, z.transform, pos + new Vector3((i - (mounts - 1) / 2f) * 1.2f, 0, 1), typeof(PropMountPoint)).GetComponent<PropMountPoint>();
			mp.m_mountPointId = id;
			mp.m_mountPointController = z.gameObject;
			// Empty lists rather than null for supported states and dependencies.
			mp.m_supportedPropStates = new List<string>();
			mp.m_mountPointDependency = new List<GameObject>();
			z.m_mountPoints.Add(mp);
		}
	}

	// The dress-up character: sockets (skinned meshes) under "Sockets", bones under "Skeleton".
	static void Character(Transform room)
	{
		GameObject ch = MenuScene.Obj("Character", room, new Vector3(8, 1, 0), typeof(BoxCollider), typeof(Animator), typeof(ClothingMountPointController));
		ch.GetComponent<BoxCollider>().size = new Vector3(1.5f, 3, 0.5f);
		ClothingMountPointController c = ch.GetComponent<ClothingMountPointController>();
		c.m_characterId = "hazel";
		c.m_skeletonRoot = MenuScene.Obj("Skeleton", ch.transform, ch.transform.position);
		Transform bone = c.m_skeletonRoot.transform;
		foreach (string b in new[] { "Hips", "Spine", "Head" })
			bone = MenuScene.Obj(b, bone, bone.position + Vector3.up * 0.5f).transform;
		// Transform.Find looks only at direct children, and Hips is the only bone directly under
		// the skeleton root.
		Transform hips = c.m_skeletonRoot.transform.Find("Hips");
		// Sockets get their own Sockets parent, and every socket's rootBone is Hips.
		c.m_socketParent = MenuScene.Obj("Sockets", ch.transform, ch.transform.position);
		c.m_hatSocket = Socket(c, "HatSocket", hips);
		c.m_hairSocket = Socket(c, "HairSocket", hips);
		c.m_dressSocket = Socket(c, "DressSocket", hips);
		c.m_pantsSocket = Socket(c, "PantsSocket", hips);
	}

	static GameObject Socket(ClothingMountPointController c, string name, Transform rootBone)
	{
		// Each socket is placed under socketParent at its position, so m_socketParent must be set
		// before Socket is called.
		GameObject s = MenuScene.Obj(name, c.m_socketParent.transform, c.m_socketParent.transform.position, typeof(SkinnedMeshRenderer));
		s.GetComponent<SkinnedMeshRenderer>().rootBone = rootBone;
		return s;
	}
}

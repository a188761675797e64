/*
 * Registers the LevelEditor builder and three character prefabs, then builds the scene in code.
 * The scene holds a camera, a canvas of message buttons with a scrolling item panel, editable
 * physics bodies, a force hill, prop and clothing mount controllers, and an EditorSceneController.
 * Build runs top to bottom, so each field it assigns points at an object made a few lines earlier.
 * The HUD and editor UI roots exist before the controller is handed them, and the controller
 * exists before the spawn point is wired to it. Button, Cell and Body are small factories that
 * attach a component and set its fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The level editor (LevelEditor, build index 3) and the character prefabs its spawn point loads.
public static class EditorScene
{
	public static void Register()
	{
		Host.RegisterScene("LevelEditor", 3, Build);
		// In C# 5 and later, foreach gives each iteration its own n, so each prefab factory
		// captures and names its own character.
		foreach (string n in new[] { "Dan", "Jack", "Max" })
			Host.RegisterPrefab("Characters/" + n, () =>
			{
				// Each character appears at (-7, 1, 0), the same place as CharacterSpawnPoint
				// below, with a collider and rigidbody; its centre of mass is set half a unit
				// below its origin.
				GameObject c = MenuScene.Obj(n, null, new Vector3(-7, 1, 0), typeof(BoxCollider), typeof(Rigidbody), typeof(ResetPhysicsObject), typeof(RigidBodyProperties));
				c.GetComponent<RigidBodyProperties>().m_centerOfMass = new Vector3(0, -0.5f, 0);
				c.tag = "Player";
				return c;
			});
	}

	static void Build()
	{
		// The MainCamera tag makes Camera.main resolve to this camera, which Player.Point needs to
		// turn @Name targets into screen points.
		MenuScene.Obj("Main Camera", null, new Vector3(0, 1, -10), typeof(Camera)).tag = "MainCamera";

		// The editor UI, shown at load until EditorSceneController starts in play mode; the panel gives its cells their items.
		Transform canvas = MenuScene.Obj("EditorCanvas", null, Vector3.zero, typeof(Canvas)).transform;
		GameObject hud = MenuScene.Obj("GamePlayHUD", canvas, Vector3.zero);
		// Each button stores an event name and a message. GamePlayHUD holds EditLevel, and
		// LevelEditorUI holds PlayLevel and the two delete buttons; the controller at the end
		// receives both roots.
		Button(hud.transform, "EditLevelButton", "GameMode", "EditLevel");
		GameObject editor = MenuScene.Obj("LevelEditorUI", canvas, Vector3.zero);
		Button(editor.transform, "PlayLevelButton", "GameMode", "PlayLevel");
		Button(editor.transform, "DeleteButton", "EditorClicked", "DeleteButton");
		Button(editor.transform, "DeleteAllButton", "EditorClicked", "DeleteAllButton");
		Button(canvas, "JackButton", "CharacterClicked", "Jack");
		Button(canvas, "MaxButton", "CharacterClicked", "Max");
		Button(canvas, "LilyButton", "CharacterClicked", "Lily");
		Button(canvas, "BackButton", "LoadScene", "Menu");
		// The panel's hit box is 11 by 2 by 0.1, and DragViewFromScrollView is given the
		// ScrollRect on the same object.
		GameObject panel = MenuScene.Obj("EditorPanel", editor.transform, new Vector3(0, -3, -1), typeof(BoxCollider), typeof(ScrollRect), typeof(DragViewFromScrollView), typeof(EditorPanelScrollView));
		panel.GetComponent<BoxCollider>().size = new Vector3(11, 2, 0.1f);
		panel.GetComponent<DragViewFromScrollView>().m_ScrollRect = panel.GetComponent<ScrollRect>();
		EditorPanelScrollView view = panel.GetComponent<EditorPanelScrollView>();
		// cells and itemIds pair up by index: ArmchairCell with armchair (2 available), TeapotCell
		// with teapot (1), and OutfitCell with hazelOutfit01 (1). Keep both arrays the same length
		// and order.
		view.cells = new[] { Cell(panel.transform, "ArmchairCell", -3.5f, 2), Cell(panel.transform, "TeapotCell", 0, 1), Cell(panel.transform, "OutfitCell", 3.5f, 1) };
		view.itemIds = new[] { "armchair", "teapot", "hazelOutfit01" };

		// Physics objects: two loose editable bodies and a group of two.
		Body("Armchair", null, new Vector3(1, 0, 2), "armchair", false);
		Body("Lamp", null, new Vector3(2.5f, 0, 2), "lamp", false);
		// TeaSet is the group root. Because Obj sets positions in world space, Teapot at x -1.5
		// and Cupcake at x -0.5 sit 0.5 either side of the group at x -1, and both are marked
		// grouped.
		GameObject set = MenuScene.Obj("TeaSet", null, new Vector3(-1, 0, 2), typeof(EditableGroupObject));
		Body("Teapot", set.transform, new Vector3(-1.5f, 0, 2), "teapot", true);
		Body("Cupcake", set.transform, new Vector3(-0.5f, 0, 2), "cupcake", true);

		// ApplyForceOnCollision holds the force (0, 15, 60). The sparkle system is a child at the
		// hill's position, kept from playing on awake, and is handed to ParticleFXTriggers.
		GameObject hill = MenuScene.Obj("Hill", null, new Vector3(-6, 0, 0), typeof(BoxCollider), typeof(ApplyForceOnCollision), typeof(ParticleFXTriggers));
		hill.GetComponent<ApplyForceOnCollision>().m_applyForce = new Vector3(0, 15, 60);
		ParticleSystem sparkles = MenuScene.Obj("HillSparkles", hill.transform, hill.transform.position, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		sparkles.playOnAwake = false;
		hill.GetComponent<ParticleFXTriggers>().m_particleSystem = sparkles;

		PropMountPointController props = MenuScene.Obj("PropMount", null, new Vector3(4, 1, 0), typeof(BoxCollider), typeof(PropMountPointController)).GetComponent<PropMountPointController>();
		props.GetComponent<BoxCollider>().size = new Vector3(3, 2, 1);
		props.m_category = "Large Prop";
		props.m_mountPoints = new List<PropMountPoint>();
		// Three mount points at world x 3, 4 and 5, with ids EditorMount0 to EditorMount2, are
		// added to the controller's list in that order.
		for (int i = 0; i < 3; i++)
		{
			PropMountPoint mp = MenuScene.Obj("PropMountPoint" + i, props.transform, new Vector3(3 + i, 0.5f, 0), typeof(PropMountPoint)).GetComponent<PropMountPoint>();
			mp.m_mountPointId = "EditorMount" + i;
			props.m_mountPoints.Add(mp);
		}
		// The drop-zone object also supplies the controller's MountPointCollider, and it starts
		// inactive.
		props.m_DropZoneIndicator = MenuScene.Obj("DropZone", props.transform, props.transform.position, typeof(BoxCollider));
		props.MountPointCollider = props.m_DropZoneIndicator.GetComponent<BoxCollider>();
		props.m_DropZoneIndicator.SetActive(false);

		ClothingMountPointController dress = MenuScene.Obj("ClothingMount", null, new Vector3(-3, 1, 0), typeof(BoxCollider), typeof(ClothingMountPointController)).GetComponent<ClothingMountPointController>();
		dress.GetComponent<BoxCollider>().size = new Vector3(1.5f, 3, 1);
		dress.m_characterId = "hazel";
		// This mount uses its own object as socket parent, and its three bones sit side by side
		// under Skeleton at the mount's position rather than as a chain.
		dress.m_socketParent = dress.gameObject;
		dress.m_skeletonRoot = MenuScene.Obj("Skeleton", dress.transform, dress.transform.position);
		foreach (string bone in new[] { "Hips", "Spine", "Head" })
			MenuScene.Obj(bone, dress.m_skeletonRoot.transform, dress.transform.position);
		dress.m_hatSocket = MenuScene.Obj("HatSocket", dress.transform, dress.transform.position, typeof(SkinnedMeshRenderer));
		dress.m_hairSocket = MenuScene.Obj("HairSocket", dress.transform, dress.transform.position, typeof(SkinnedMeshRenderer));
		dress.m_dressSocket = MenuScene.Obj("DressSocket", dress.transform, dress.transform.position, typeof(SkinnedMeshRenderer));
		dress.m_pantsSocket = MenuScene.Obj("PantsSocket", dress.transform, dress.transform.position, typeof(SkinnedMeshRenderer));

		// Level data loading and saving is switched on, and the spawn point at (-7, 1, 0) is given
		// this controller.
		EditorSceneController esc = MenuScene.Obj("EditorSceneController", null, Vector3.zero, typeof(EditorSceneController)).GetComponent<EditorSceneController>();
		esc.LoadAndSaveLevelData = true;
		esc.gamePlayHUD = hud;
		esc.levelEditor = editor;
		MenuScene.Obj("CharacterSpawnPoint", null, new Vector3(-7, 1, 0), typeof(CharacterSpawnPoint)).GetComponent<CharacterSpawnPoint>().esController = esc;
	}

	/// <summary>
	/// Makes a child carrying BroadcastNUMessageButtonEvents with the event name and message to
	/// send; MenuScene has the same helper, but that one returns the component.
	/// </summary>
	static void Button(Transform parent, string name, string evt, string msg)
	{
		BroadcastNUMessageButtonEvents b = MenuScene.Obj(name, parent, Vector3.zero, typeof(BroadcastNUMessageButtonEvents)).GetComponent<BroadcastNUMessageButtonEvents>();
		b.OnClickEvent = evt;
		b.OnClickMessage = msg;
	}

	/// <summary>
	/// Cells sit at y -3 and z -1.2, which is 0.2 in front of the panel at z -1, spread along x by
	/// the caller. The icon, amount label and badge are children at the cell's position, and amount
	/// becomes availableAmount.
	/// </summary>
	static EditorPanelScrollViewCell Cell(Transform panel, string name, float x, int amount)
	{
		EditorPanelScrollViewCell cell = MenuScene.Obj(name, panel, new Vector3(x, -3, -1.2f), typeof(RectTransform), typeof(BoxCollider), typeof(EditorPanelScrollViewCell)).GetComponent<EditorPanelScrollViewCell>();
		cell.GetComponent<BoxCollider>().size = new Vector3(2.4f, 1.8f, 0.1f);
		cell.m_IconImage = MenuScene.Obj(name + "Icon", cell.transform, cell.transform.position, typeof(Image)).GetComponent<Image>();
		cell.m_DragIconImage = cell.GetComponent<Image>();
		cell.amountLabel = MenuScene.Obj(name + "Amount", cell.transform, cell.transform.position, typeof(Text)).GetComponent<Text>();
		cell.AmountAvailableIcon = MenuScene.Obj(name + "Badge", cell.transform, cell.transform.position, typeof(Image)).GetComponent<Image>();
		cell.availableAmount = amount;
		return cell;
	}

	/// <summary>
	/// The same itemId fills both the editor's inventory id and the PStoreObject prefab id, and
	/// CanSave is set on every body; grouped marks bodies that sit under an EditableGroupObject.
	/// </summary>
	static void Body(string name, Transform parent, Vector3 pos, string itemId, bool grouped)
	{
		GameObject go = MenuScene.Obj(name, parent, pos, typeof(Rigidbody), typeof(ResetPhysicsObject), typeof(EditablePhysicsObject), typeof(PStoreObject));
		go.GetComponent<EditablePhysicsObject>().m_grouped = grouped;
		go.GetComponent<EditablePhysicsObject>().m_inventoryItemId = itemId;
		go.GetComponent<PStoreObject>().prefabID = itemId;
		go.GetComponent<PStoreObject>().CanSave = true;
	}
}

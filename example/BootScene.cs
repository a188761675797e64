/*
 * Registers the Boot builder, which creates one GameRoot object carrying the run-wide controller,
 * scene-manager, sound, settings, application and sharing components. It then fills in the fields
 * those components read: the scene manager's load nodes, and the string fields of three of the
 * service components.
 */
using UnityEngine;

// The boot scene (build index 0): the objects that live for the whole run, on one root kept across loads.
public static class BootScene
{
	public static void Register()
	{
		Host.RegisterScene("Boot", 0, Build);
	}

	static void Build()
	{
		GameObject root = MenuScene.Obj("GameRoot", null, Vector3.zero, typeof(RootGameController), typeof(NUSceneManager),
			typeof(NUSoundManager), typeof(ComScore), typeof(MATTUNE), typeof(InputSettings), typeof(ApplicationManager),
			typeof(FacebookSharing), typeof(TwitterSharing));
		// The trigger strings here (Menu, Room, Editor, MessyMagic) are the same ones the
		// LoadScene buttons in the menu and editor scenes send as their messages.
		root.GetComponent<NUSceneManager>().nodes = new[] { Node("Menu", "GameLaunchScene"), Node("Room", "MainRoom"),
			Node("Editor", "LevelEditor"), Node("MessyMagic", "MessyMagic") };
		ComScore cs = root.GetComponent<ComScore>();
		cs.customerC2 = "customerC2";
		cs.publisherSecret = "publisherSecret";
		MATTUNE mat = root.GetComponent<MATTUNE>();
		mat.advertiserId = "advertiserId";
		mat.conversionKey = "conversionKey";
		mat.packageName = "com.example.magicroom";
		TwitterSharing tw = root.GetComponent<TwitterSharing>();
		tw.key = "key";
		tw.secret = "secret";
	}

	/// <summary>
	/// Builds one load node whose id and loadTrigger are both the trigger string and whose scene
	/// file is the given name.
	/// </summary>
	static NUSceneManager.NUSceneNode Node(string trigger, string scene)
	{
		return new NUSceneManager.NUSceneNode { id = trigger, loadTrigger = trigger, sceneFileRef = scene };
	}
}

// The Messy Magic memory game scene (build indexes 5 to 13) and its prefabs, built in code with only what the scripts read.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class MessyMagicScene
{
	/// <summary>
	/// These hold the prefab objects that Host.RegisterPrefab returns in Register, so Build can
	/// assign them to fields directly; Register therefore has to run before Build.
	/// </summary>
	static GameObject s_goodMagic, s_badMagic;
	static GameObject[] s_stars;

	public static void Register()
	{
		// The burst prefab is captured by both trail factories below, so each spell trail gets
		// SpellExplode as its spellExplode.
		GameObject burst = Host.RegisterPrefab("Particles/SpellExplode", () => Particle("SpellExplode"));
		s_goodMagic = Host.RegisterPrefab("Particles/GoodMagic", () => Particle("GoodMagic"));
		s_badMagic = Host.RegisterPrefab("Particles/BadMagic", () => Particle("BadMagic"));
		// Makes two trail prefabs, bad then good. good is per iteration, so each factory sets its
		// own name and goodSpell flag; both use speed 4.
		foreach (bool good in new[] { false, true })
			Host.RegisterPrefab(good ? "Particles/SpellTrailGood" : "Particles/SpellTrailBad", () =>
			{
				GameObject g = new GameObject(good ? "SpellTrailGood" : "SpellTrailBad");
				SpellTrailBehavior s = g.AddComponent<SpellTrailBehavior>();
				s.goodSpell = good;
				s.speed = 4f;
				s.spellExplode = burst;
				return g;
			});
		s_stars = new GameObject[5];
		// values and s_stars share an index: s_stars[0] is Star1 and s_stars[4] is Star1000,
		// matching the Star fields Build fills in order.
		int[] values = { 1, 5, 10, 100, 1000 };
		for (int i = 0; i < values.Length; i++)
		{
			string n = "Star" + values[i];
			// n is declared inside the loop body, so each factory captures its own name rather
			// than the final one.
			s_stars[i] = Host.RegisterPrefab("UI/" + n, () => new GameObject(n, typeof(Image)));
		}
		// Registers the same builder nine times, once for each build index from 5 through 13 under
		// the one name, so loading any of those indexes builds this scene.
		for (int index = 5; index <= 13; index++)
			Host.RegisterScene("MessyMagic", index, Build);
	}

	static GameObject Particle(string name)
	{
		return new GameObject(name, typeof(ParticleSystem), typeof(EndParticle));
	}

	static GameObject Box(string name, Transform parent, Vector3 pos, Vector3 scale, params Type[] comps)
	{
		GameObject g = MenuScene.Obj(name, parent, pos, comps);
		g.transform.localScale = scale;
		// Every box gets a MeshRenderer with a fresh material from the Custom/MagicSwirl shader;
		// for the room objects, that renderer becomes MagicMessyMe's magicMeshRenderer.
		g.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Custom/MagicSwirl"));
		return g;
	}

	static void Build()
	{
		// The good trail prefab registered in Register becomes CastSpell's spell, with the Wand
		// child as its source.
		GameObject good = Resources.Load("Particles/SpellTrailGood") as GameObject;

		GameObject hazel = MenuScene.Obj("HazelMagicalMayhem", null, new Vector3(0, 0, 3), typeof(HazelMovement));
		HazelMovement move = hazel.GetComponent<HazelMovement>();
		// WalkArea is a box scaled 8 by 2 by 3 at Hazel's starting point, and it is given to
		// HazelMovement.
		move.walkArea = Box("WalkArea", null, new Vector3(0, 0, 3), new Vector3(8, 2, 3));
		GameObject model = MenuScene.Obj("Hazel", hazel.transform, hazel.transform.position, typeof(Animator), typeof(CastSpell));
		CastSpell cast = model.GetComponent<CastSpell>();
		cast.spell = good;
		cast.source = MenuScene.Obj("Wand", model.transform, new Vector3(0.4f, 1, 3));

		GameObject cam = MenuScene.Obj("Main Camera", null, new Vector3(0, 1, -10), typeof(Camera), typeof(AudioSource));
		cam.tag = "MainCamera";
		// The tracker targets Hazel; camLeft and camRight are bare markers at x -1 and x 1, at the
		// camera's height and depth.
		CameraTracking track = cam.AddComponent<CameraTracking>();
		track.target = hazel;
		track.camLeft = MenuScene.Obj("CamLeft", null, new Vector3(-1, 1, -10)).transform;
		track.camRight = MenuScene.Obj("CamRight", null, new Vector3(1, 1, -10)).transform;

		GameObject cauldron = MenuScene.Obj("CauldronPropExplode", null, new Vector3(0, -1.5f, 1));
		// Explode and ExplodeEnd start inactive under the cauldron, while Cauldron Bubbles stays
		// active.
		MenuScene.Obj("Explode", cauldron.transform, new Vector3(0, -1, 1)).SetActive(false);
		MenuScene.Obj("ExplodeEnd", cauldron.transform, new Vector3(0, -1, 1)).SetActive(false);
		MenuScene.Obj("Cauldron Bubbles", cauldron.transform, new Vector3(0, -1, 1));

		// Taps reach MagicMessyMe.CastMagic through the room root's EditorClickItemController, on the press its
		// BraceletClickItemController takes.
		GameObject room = MenuScene.Obj("Room", null, Vector3.zero, typeof(BraceletClickItemController), typeof(EditorClickItemController));
		List<GameObject> objects = new List<GameObject>();
		string[] names = { "Lamp", "Armchair", "Teapot" };
		// Lamp, Armchair and Teapot sit at x = -4 + 4 * i, which is -4, 0 and 4. Each has Messy
		// and Tidy responses, good and bad particle prefabs spawning at itself, and a progress
		// star 1.5 above it.
		for (int i = 0; i < names.Length; i++)
		{
			GameObject o = Box(names[i], room.transform, new Vector3(-4 + 4 * i, 0, 0), new Vector3(1.5f, 1.5f, 1.5f), typeof(BoxCollider));
			MagicMessyMe m = o.AddComponent<MagicMessyMe>();
			m.magicGroup = new List<MagicResponce> { new MagicResponce { Id = "Messy" }, new MagicResponce { Id = "Tidy" } };
			m.magicMeshRenderer = o.GetComponent<MeshRenderer>();
			ObjectParticleBehavior p = o.AddComponent<ObjectParticleBehavior>();
			p.goodParticle = s_goodMagic;
			p.badParticle = s_badMagic;
			p.spawnPoint = o;
			GameObject star = MenuScene.Obj(names[i] + " Star", o.transform, o.transform.position + new Vector3(0, 1.5f, 0), typeof(MeshRenderer), typeof(Animator));
			m.progressStar = star.AddComponent<StarObjectBehavior>();
			m.progressStar.scale = 0.1f;
			MenuScene.Obj("StarFilled", star.transform, star.transform.position, typeof(Pulse));
			// The StarFill image sits under its own Canvas, which is a child of the star.
			MenuScene.Obj("StarFill", MenuScene.Obj("Canvas", star.transform, star.transform.position, typeof(Canvas)).transform, star.transform.position, typeof(Image));
			objects.Add(o);
		}
		// The Bookcase gets no MagicMessyMe. Its inactive Explode child carries CreateParticle set
		// to SpellTrailBad at time 0.5 and Deactivate with duration 2.
		GameObject last = Box("Bookcase", room.transform, new Vector3(6, 0, 1), new Vector3(1, 2, 1));
		GameObject explode = MenuScene.Obj("Explode", last.transform, new Vector3(6, 1, 1), typeof(Deactivate));
		explode.GetComponent<Deactivate>().duration = 2f;
		CreateParticle create = explode.AddComponent<CreateParticle>();
		create.particleName = "SpellTrailBad";
		create.time = 0.5f;
		explode.SetActive(false);
		objects.Add(last);

		// RoomObjects receives the four objects in creation order: Lamp, Armchair, Teapot,
		// Bookcase.
		GameObject bounds = Box("SpellBounds", null, new Vector3(0, 1, 0), new Vector3(14, 6, 6), typeof(RoomObjects));
		bounds.GetComponent<RoomObjects>().roomObjects = objects.ToArray();

		// The controller's UI hangs under it: MessyMagicUI, whose Animator becomes uiAnim and
		// whose MessyMagic2DUI gets the star prefabs and a draw location; a WandUI with a fill
		// image; and the sparkle objects.
		GameObject game = MenuScene.Obj("HazelMemoryGameController", null, Vector3.zero, typeof(HazelMemoryGameController));
		HazelMemoryGameController ctrl = game.GetComponent<HazelMemoryGameController>();
		GameObject ui = MenuScene.Obj("MessyMagicUI", game.transform, Vector3.zero, typeof(Animator), typeof(MessyMagic2DUI));
		ctrl.uiAnim = ui.GetComponent<Animator>();
		MessyMagic2DUI ui2D = ui.GetComponent<MessyMagic2DUI>();
		ui2D.Star1 = s_stars[0];
		ui2D.Star5 = s_stars[1];
		ui2D.Star10 = s_stars[2];
		ui2D.Star100 = s_stars[3];
		ui2D.Star1000 = s_stars[4];
		ui2D.DrawLocation = MenuScene.Obj("StarDrawLocation", ui.transform, Vector3.zero);
		ctrl.WandUI = MenuScene.Obj("WandUI", ui.transform, Vector3.zero, typeof(Animator), typeof(WandUI));
		MenuScene.Obj("WandFill", ctrl.WandUI.transform, Vector3.zero, typeof(Image));
		ctrl.uiSparkles = MenuScene.Obj("UISparkles", ui.transform, Vector3.zero);
		ctrl.uiSparkleCamera = MenuScene.Obj("UISparkleCamera", game.transform, Vector3.zero);
	}
}

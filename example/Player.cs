// The player: does the host's part for the game's scripts. It registers the scenes, runs the frame
// loop, turns input lines into touches and pointer events, and prints the log with each frame's time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Player
{
	/// <summary>
	/// Every line the player prints goes through Output, so replacing it captures the log instead
	/// of writing to the console.
	/// </summary>
	public static Action<string> Output = Console.WriteLine;

	/// <summary>
	/// The order matters: the data path is set before anything can save, and the log hook is
	/// attached before scenes are registered and Boot is loaded so their messages are printed. One
	/// Host.Step then follows the load before any input line is read.
	/// </summary>
	public static void Start(string dataPath)
	{
		Directory.CreateDirectory(dataPath);
		Host.PersistentDataPath = dataPath;
		Host.SetScreen(1280, 720);
		// Each log line is prefixed with Time.time to two decimals in invariant culture, for
		// example "[1.50] text".
		Host.LogWritten += line => Output(string.Format(CultureInfo.InvariantCulture, "[{0:0.00}] {1}", Time.time, line));
		Scenes.Register();
		Application.LoadLevel("Boot");
		Host.Step();
	}

	/// <summary>Runs one input line; false once the game has quit.</summary>
	public static bool Run(string line)
	{
		List<string> w = Words(line);
		// Empty lines and lines starting with # return at once without stepping a frame.
		if (w.Count == 0 || w[0].StartsWith("#"))
			return true;
		switch (w[0])
		{
		// A tap is a press, one frame, then a release at the same point; the frame after the
		// release runs at the end of Run.
		case "tap":
			Vector2 p = Point(w, 1);
			Host.PointerDown(p);
			Host.Step();
			Host.PointerUp(p);
			break;
		case "drag":
			// An @Name start takes one word, so the end begins at word 2; an X Y start takes two
			// words, so the end begins at word 3. For example, "drag 100 200 @Lamp" reads a from
			// words 1 and 2 and b from word 3.
			Vector2 a = Point(w, 1), b = Point(w, w[1].StartsWith("@") ? 2 : 3);
			Host.PointerDown(a);
			Host.Step();
			// The engine begins a drag a few pixels from the press.
			Host.PointerMove(a + (b - a).normalized * 6);
			Host.Step();
			// Ten moves along the line, one frame each; at i = 10 the Lerp factor is 1, so the
			// pointer ends exactly on b.
			for (int i = 1; i <= 10; i++)
			{
				Host.PointerMove(Vector2.Lerp(a, b, i / 10f));
				Host.Step();
			}
			// A trailing "hold" leaves the pointer down, so a later release line can finish the
			// drag.
			if (w[w.Count - 1] != "hold")
				Host.PointerUp(b);
			break;
		case "release":
			Host.PointerUp(Point(w, 1));
			break;
		case "swipe":
			Swipe(w[1], int.Parse(w[2]));
			break;
		case "key":
			// Key names are parsed ignoring case, so "key escape" gives KeyCode.Escape.
			Host.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
			break;
		case "gyro":
			Host.SetGyro(Quaternion.Euler(F(w[1]), F(w[2]), F(w[3])));
			break;
		case "pause":
		case "resume":
			Host.ApplicationPause(w[0] == "pause");
			break;
		case "send":
			// Only the fourth word, if present, is passed to the method as its argument.
			GameObject target = Find(w[1]);
			if (target == null)
				Output("send " + w[1] + ": not found");
			else
				Send(target, w[2], w.Count > 3 ? w[3] : null);
			break;
		case "collide":
			// Reports a collision to the first object from the second object's collider. The
			// relative velocity is the second object's rigidbody velocity, or zero when it has no
			// rigidbody.
			Collider body = Find(w[2]).GetComponent<Collider>();
			Host.CollisionEnter(Find(w[1]), new Collision { collider = body, relativeVelocity = body.attachedRigidbody != null ? body.attachedRigidbody.velocity : Vector3.zero });
			break;
		case "screen":
			Host.SetScreen(int.Parse(w[1]), int.Parse(w[2]));
			break;
		case "wait":
			// Seconds become whole frames, rounded up with at least one. The 1e-4 keeps float
			// error from adding a frame: a quotient of 5.00001 gives 5, not 6, and "wait 0" still
			// steps once. Triggers are checked after every frame.
			for (int n = Math.Max(1, (int)Math.Ceiling(F(w[1]) / Host.FrameStep - 1e-4)); n > 0; n--)
			{
				Host.Step();
				Triggers();
			}
			break;
		case "show":
			GameObject go = Find(w[1]);
			Output(go == null ? "show " + w[1] + ": not found" : string.Format(CultureInfo.InvariantCulture,
				"show {0}: active={1} position={2} parent={3}{4}", w[1], go.activeInHierarchy, go.transform.position,
				go.transform.parent == null ? "none" : go.transform.parent.name, Details(go)));
			break;
		default:
			Output("unknown input: " + line);
			break;
		}
		// Every handled line ends with one more frame and a trigger check, so even key, gyro or
		// screen lines advance time by one frame.
		Host.Step();
		Triggers();
		// A new scene name is printed once. Reloading MessyMagic under another build index keeps
		// the name but changes loadedLevel, so that gets its own line.
		if (Application.loadedLevelName != s_scene)
			Output("Player: scene " + (s_scene = Application.loadedLevelName));
		else if (Application.loadedLevel != s_level)
			Output("Player: scene " + s_scene + " (build index " + Application.loadedLevel + ")");
		s_level = Application.loadedLevel;
		// Returning false ends the read loop in Program.
		if (Host.QuitRequested)
			Output("Player: quit");
		return !Host.QuitRequested;
	}

	/// <summary>
	/// Starts as Boot, the scene Start loads, so that first load is not announced as a change.
	/// </summary>
	static string s_scene = "Boot";
	/// <summary>
	/// Holds the (trigger, body) pairs currently inside. An entry is dropped when the body leaves
	/// or the trigger is disabled, so a later entry fires again.
	/// </summary>
	static readonly HashSet<(Collider, Collider)> s_inside = new HashSet<(Collider, Collider)>();

	/// <summary>The host's part of physics triggers: OnTriggerEnter, to both, once when a body's position enters a trigger's bounds.</summary>
	static void Triggers()
	{
		// Every rigidbody that has a collider is tested against every trigger collider other than
		// its own; bodies without a collider are skipped.
		Collider[] colliders = UnityEngine.Object.FindObjectsOfType<Collider>();
		foreach (Rigidbody rb in UnityEngine.Object.FindObjectsOfType<Rigidbody>())
		{
			Collider body = rb.GetComponent<Collider>();
			foreach (Collider t in colliders)
			{
				if (body == null || !t.isTrigger || t == body)
					continue;
				if (!t.enabled || !t.bounds.Contains(rb.position))
					s_inside.Remove((t, body));
				else if (s_inside.Add((t, body)))
				{
					// Both directions are sent, trigger first, so scripts on either object receive
					// OnTriggerEnter.
					Host.TriggerEnter(t, body);
					Host.TriggerEnter(body, t);
				}
			}
		}
	}
	static int s_level;

	/// <summary>What the object shows besides its place: its animator's state and triggers, its text, its bar.</summary>
	static string Details(GameObject go)
	{
		// Each part is appended only when it applies, so a plain object adds nothing; rotation is
		// shown for any camera and for any rotated object.
		string s = "";
		Animator an = go.GetComponent<Animator>();
		if (an != null)
			s += " state=" + an.State + " triggers=" + string.Join(",", an.Triggers);
		UnityEngine.UI.Text t = go.GetComponent<UnityEngine.UI.Text>();
		if (t != null)
			s += " text=\"" + t.text + "\"";
		UnityEngine.UI.Slider sl = go.GetComponent<UnityEngine.UI.Slider>();
		if (sl != null)
			s += " value=" + sl.value.ToString(CultureInfo.InvariantCulture);
		UnityEngine.UI.Image im = go.GetComponent<UnityEngine.UI.Image>();
		if (im != null)
			s += " color=" + im.canvasRenderer.GetColor();
		Rigidbody rb = go.GetComponent<Rigidbody>();
		if (rb != null)
			s += " velocity=" + rb.velocity + " constraints=" + rb.constraints;
		if (rb != null && rb.centerOfMass != Vector3.zero)
			s += " centerOfMass=" + rb.centerOfMass;
		if (go.layer != 0)
			s += " layer=" + go.layer;
		UnityEngine.UI.ScrollRect sr = go.GetComponent<UnityEngine.UI.ScrollRect>();
		if (sr != null)
			s += " horizontal=" + sr.horizontal;
		// Bools is printed only when it has at least one entry.
		if (an != null && an.Bools.GetEnumerator().MoveNext())
			s += " bools=" + string.Join(",", an.Bools);
		if (im != null && im.sprite != null)
			s += " sprite=" + im.sprite.rect.width + "x" + im.sprite.rect.height;
		Camera cam = go.GetComponent<Camera>();
		if (cam != null || go.transform.rotation != Quaternion.identity)
			s += " rotation=" + go.transform.eulerAngles;
		if (cam != null)
			s += " rect=" + cam.rect + " fov=" + cam.fieldOfView.ToString("0.0", CultureInfo.InvariantCulture);
		if (go.transform.localScale != Vector3.one)
			s += " scale=" + go.transform.localScale;
		if (im != null && im.material.GetVector("_Offset") != Vector4.zero)
			s += " _Offset=" + im.material.GetVector("_Offset");
		Renderer rd = go.GetComponent<Renderer>();
		Texture tx = rd != null && rd.sharedMaterial != null ? rd.sharedMaterial.mainTexture : null;
		if (rd != null && rd.sharedMaterial != null)
			s += " material=" + rd.sharedMaterial.name + (tx == null ? "" : " texture=" + (string.IsNullOrEmpty(tx.name) ? tx.width + "x" + tx.height : tx.name));
		ParticleSystem ps = go.GetComponent<ParticleSystem>();
		if (ps != null)
			s += " playing=" + ps.isPlaying + (rd != null ? " sortingLayer=" + rd.sortingLayerName : "");
		return s;
	}

	static List<string> Words(string line)
	{
		List<string> w = new List<string>();
		// Splitting on quotes first makes the odd-numbered pieces quoted text, kept whole with its
		// spaces; the even pieces are split on spaces and tabs. For example, send "Main Camera"
		// Shake gives three words, and an empty pair of quotes gives one empty word.
		string[] parts = line.Trim().Split('"');
		for (int i = 0; i < parts.Length; i++)
		{
			if (i % 2 == 1)
				w.Add(parts[i]);
			else
				w.AddRange(parts[i].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
		}
		return w;
	}

	static float F(string s)
	{
		// Invariant culture makes "0.5" parse the same whatever the machine's locale.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>The screen point of "X Y" or "@Name" (its collider's centre, else its position).</summary>
	static Vector2 Point(List<string> w, int i)
	{
		if (!w[i].StartsWith("@"))
			return new Vector2(F(w[i]), F(w[i + 1]));
		GameObject go = Find(w[i].Substring(1));
		// Uses the collider's bounds centre when there is a collider, projects it through
		// Camera.main, and drops the depth.
		Collider c = go.GetComponent<Collider>();
		Vector3 s = Camera.main.WorldToScreenPoint(c != null ? c.bounds.center : go.transform.position);
		return new Vector2(s.x, s.y);
	}

	/// <summary>Any object by name or path, active or not, scene objects before prefabs.</summary>
	public static GameObject Find(string name)
	{
		// GameObject.Find sees only active objects, so inactive objects and prefabs are matched
		// next by exact name in the full object list. A path the first two steps miss is resolved
		// by finding its parent path recursively and then the child by name; for example,
		// Room/Explode finds Room and then its child Explode.
		GameObject found = GameObject.Find(name);
		if (found != null)
			return found;
		foreach (GameObject go in Resources.FindObjectsOfTypeAll<GameObject>())
			if (go.name == name)
				return go;
		int slash = name.LastIndexOf('/');
		Transform child = slash > 0 && Find(name.Substring(0, slash)) != null ? Find(name.Substring(0, slash)).transform.FindChild(name.Substring(slash + 1)) : null;
		return child != null ? child.gameObject : null;
	}

	/// <summary>What a UI button or an animation event does: call the method on the object's behaviours.</summary>
	static void Send(GameObject go, string method, string arg)
	{
		// Every behaviour on the object is searched. On each one, the first method matching the
		// name and arity runs, and the search then moves to the next behaviour, so several
		// components can each receive the call.
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				ParameterInfo[] ps = m.GetParameters();
				// With no argument, a single event-data parameter (an EventTrigger's) gets null.
				if (m.Name != method || ps.Length != (arg == null ? 0 : 1) && (arg != null || ps.Length != 1 || !typeof(UnityEngine.EventSystems.BaseEventData).IsAssignableFrom(ps[0].ParameterType)))
					continue;
				// The argument string is converted to the parameter's type: enums by name,
				// everything else through Convert.ChangeType in invariant culture. With no
				// argument, the array holds nulls, one per parameter.
				object[] args = arg == null ? new object[ps.Length] : new object[] { ps[0].ParameterType.IsEnum
					? Enum.Parse(ps[0].ParameterType, arg) : Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture) };
				try
				{
					// DoNotWrapExceptions delivers a thrown exception as itself; it is logged, not
					// rethrown. A returned IEnumerator is started as a coroutine on that
					// behaviour.
					object r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
					if (r is System.Collections.IEnumerator)
						mb.StartCoroutine((System.Collections.IEnumerator)r);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				break;
			}
		}
	}

	/// <summary>An N-finger swipe from the screen's centre, a third of its height in one direction.</summary>
	static void Swipe(string dir, int fingers)
	{
		// Any direction word other than up, down or left swipes right.
		Vector2 step = dir == "up" ? Vector2.up : dir == "down" ? -Vector2.up : dir == "left" ? -Vector2.right : Vector2.right;
		// Six moved frames each cover a sixth of a third of the height; at 720 pixels high that is
		// 40 pixels per frame, 240 in all.
		step *= Screen.height / 3f / 6f;
		Touch[] t = new Touch[fingers];
		for (int f = 0; f < fingers; f++)
		{
			t[f].fingerId = f;
			// Fingers start 80 pixels apart, going right from the centre, each with its own
			// fingerId.
			t[f].position = new Vector2(Screen.width / 2f + f * 80, Screen.height / 2f);
			t[f].phase = TouchPhase.Began;
		}
		// Eight frames: frame 0 sends Began, frames 1 to 6 send Moved, and frame 7 sends Ended
		// with a zero delta.
		for (int frame = 0; frame <= 7; frame++)
		{
			Host.SetTouches(t);
			Host.Step();
			for (int f = 0; f < fingers; f++)
			{
				t[f].deltaPosition = frame < 6 ? step : Vector2.zero;
				t[f].position += t[f].deltaPosition;
				t[f].phase = frame < 6 ? TouchPhase.Moved : TouchPhase.Ended;
			}
		}
		// Clears the touch list so later frames see no touches.
		Host.SetTouches();
	}
}

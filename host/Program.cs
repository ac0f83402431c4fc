// The host: plays Unity's part. Builds the scene, reads one command a line, runs frames and prints
// what a player sees and hears.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the game from text commands, standing in for Unity's player loop. Run resets the engine
/// loop and this class's state, reads the seed and prefs file from the arguments, loads the prefs,
/// builds the scene and steps one frame, then reads one command per line until input ends or the
/// game quits. Each command either fakes input (touches, NGUI messages, slider values, key
/// releases) followed by one frame, or runs frames, or prints a text snapshot of every active
/// object. Two static fields carry state between commands: frameLength is the step of every frame,
/// and pressed is the object a touch went down on, so that a later release can send it
/// OnPress(false). Run resets both, so it can be called more than once in one process.
/// </summary>
public static class Program
{
	/// <summary>
	/// Seconds per frame, 1/60 by default; "fps" changes it and "wait" divides by it to count
	/// frames.
	/// </summary>
	static float frameLength = 1f / 60f;
	static GameObject pressed;
	/// <summary>
	/// How many words must follow each command name; Run rejects a line that has no more words than
	/// this, so "drag slider 5" (3 words against a count of 3) prints missing arguments. Commands
	/// not listed here (release, screen, quit) take no arguments and are not checked.
	/// </summary>
	static readonly Dictionary<string, int> Args = new Dictionary<string, int> {
		{ "touch", 2 }, { "move", 2 }, { "click", 1 }, { "slide", 2 }, { "drag", 3 }, { "key", 1 }, { "wait", 1 }, { "fps", 1 } };

	public static int Main(string[] args)
	{
		// Always 0, even when commands printed errors.
		Run(args, Console.In);
		return 0;
	}

	public static void Run(string[] args, TextReader input)
	{
		// The invariant culture makes every ToString("0.0") in the output use a dot, whatever the
		// machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Resets shared state so that a second Run starts from nothing.
		EngineLoop.Reset();
		frameLength = 1f / 60f;
		pressed = null;
		string prefs = "playerprefs.txt";
		// The i + 1 bound skips a flag that has no value after it, and ++i consumes the value; any
		// other word is ignored.
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--seed") UnityEngine.Random.seed = int.Parse(args[++i]);
			else if (args[i] == "--prefs") prefs = args[++i];
		}
		// Prefs are loaded before the scene is built.
		PlayerPrefs.Load(prefs);
		SceneBuilder.Build();
		// One frame runs before the first command is read.
		Step();

		string line;
		// Stops at the end of input, or as soon as anything has made the engine quit, including a
		// script during a frame.
		while (!EngineLoop.Quitting && (line = input.ReadLine()) != null)
		{
			// Everything from '#' on is a comment, so "wait 2 # settle" becomes "wait 2".
			int hash = line.IndexOf('#');
			if (hash >= 0) line = line.Substring(0, hash);
			// A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps
			// left by runs of spaces.
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			// For example, "touch 100" has 2 words against a count of 2, so it is rejected before
			// Command can index a missing word.
			if (Args.TryGetValue(w[0], out int count) && w.Length <= count)
			{
				Console.WriteLine("missing arguments: " + line.Trim());
				continue;
			}
			try
			{
				// A false result means the game is quitting already, so returning here also skips
				// the final Quit.
				if (!Command(w)) return;
			}
			catch (FormatException)
			{
				// Thrown by F or int.Parse on text that is not a number; the line is skipped and
				// reading goes on.
				Console.WriteLine("bad number: " + line.Trim());
			}
			catch (Exception e)
			{
				// A script's exception is printed and the game goes on, as in Unity.
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}
		// Input that ends without "quit" still quits the game; the guard keeps Quit from running
		// twice.
		if (!EngineLoop.Quitting) Application.Quit();
	}

	// Runs one command; false once the game is to stop.
	static bool Command(string[] w)
	{
		switch (w[0])
		{
			// Press runs the frame itself.
			case "touch":
				Press(new Vector2(F(w[1]), F(w[2])));
				break;
			case "move":
				// Moves the finger without changing pressed, so a later release still goes to the
				// object first pressed.
				Touch(new Vector2(F(w[1]), F(w[2])), TouchPhase.Moved);
				Step();
				break;
			case "release":
				// Only the object the touch began on is told of the release; a press on empty
				// space sends nothing.
				if (pressed != null) pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				pressed = null;
				Input.ClearTouches();
				Step();
				break;
			case "click":
				Send(w[1], go => go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver));
				break;
			case "slide":
				// Sets the slider's value directly; an object without a UISlider throws, and Run
				// prints the exception.
				Send(w[1], go => go.GetComponent<UISlider>().value = F(w[2]));
				break;
			case "drag":
				Send(w[1], go => go.SendMessage("OnDrag", new Vector2(F(w[2]), F(w[3])), SendMessageOptions.DontRequireReceiver));
				break;
			case "key":
				// The key name is matched ignoring case; an unknown name makes Enum.Parse throw,
				// and Run prints it.
				Input.SetKeyUp((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				Step();
				break;
			case "wait":
				// Seconds become whole frames: "wait 0.5" at 60 fps is 30 frames, "wait 0.01"
				// rounds 0.6 up to 1, and "wait 0.005" rounds 0.3 down to 0 frames.
				int frames = Mathf.RoundToInt(F(w[1]) / frameLength);
				for (int i = 0; i < frames && !EngineLoop.Quitting; i++) Step();
				break;
			case "fps":
				// Only later frames and later "wait" conversions use the new length: "fps 30"
				// makes each frame 1/30 s.
				frameLength = 1f / F(w[1]);
				break;
			case "screen":
				PrintScreen();
				break;
			case "quit":
				Application.Quit();
				return false;
			default:
				Console.WriteLine("unknown command: " + w[0]);
				break;
		}
		// A frame run by this command may have started the quit.
		return !EngineLoop.Quitting;
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// One frame; a finger still down stays on the screen (the engine rests it after its first frame).
	static void Step()
	{
		EngineLoop.Frame(frameLength);
	}

	// The finger is on the display's 800 x 480 pixels; the game reads them at its own resolution.
	static Vector2 Touch(Vector2 pos, TouchPhase phase)
	{
		// Scales from the 800 x 480 display to the game's screen: at 1600 x 960, a touch at
		// 400,240 lands at 800,480. The mouse position follows the finger.
		pos = new Vector2(pos.x * Screen.width / 800f, pos.y * Screen.height / 480f);
		Input.SetTouch(pos, phase);
		Input.mousePosition = new Vector3(pos.x, pos.y, 0);
		return pos;
	}

	// Finger down: NGUI tells the object under it through the UI camera.
	static void Press(Vector2 pos)
	{
		pos = Touch(pos, TouchPhase.Began);
		RaycastHit hit;
		// Cleared first, so a touch that hits nothing leaves no object for a later release.
		pressed = null;
		// Casts a ray from the UI camera through the scaled point; the object of the collider hit
		// gets OnPress(true). Without a UI instance, nothing is pressed.
		if (UI.instance != null && Physics.Raycast(UI.instance.uiCamera.ScreenPointToRay(new Vector3(pos.x, pos.y, 0)), out hit))
		{
			pressed = hit.collider.gameObject;
			pressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		}
		Step();
	}

	// The first active object called name (or the shop entry showing that item), then one frame.
	static void Send(string name, Action<GameObject> action)
	{
		// The name must match exactly, and the first active match in EngineLoop.Objects order
		// wins.
		GameObject target = EngineLoop.Objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
		if (target == null)
			target = EngineLoop.Objects.FirstOrDefault(go => go.activeInHierarchy && go.GetComponent<RefContainer>() != null
				&& go.GetComponent<RefContainer>().icon.spriteName == name);
		if (target == null)
		{
			Console.WriteLine("nothing active named " + name);
			return;
		}
		// The action runs before the frame, so its effects show in that frame.
		action(target);
		Step();
	}

	static void PrintScreen()
	{
		// One snapshot of the active objects feeds every section below, so the sections agree with
		// one another.
		List<GameObject> objects = EngineLoop.Objects.Where(go => go.activeInHierarchy).ToList();
		// Panels print in the order Panel registered them, and only while active.
		foreach (GameObject panel in SceneBuilder.Panels)
			if (panel != null && panel.activeInHierarchy)
				Console.WriteLine("panel: " + panel.name);

		foreach (GameObject go in objects)
		{
			UILabel label = go.GetComponent<UILabel>();
			// Only enabled labels that have text are printed; line breaks are shown as " / " to
			// keep each label on one line.
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
				Console.WriteLine(go.name + ": " + label.text.Replace("\n", " / "));
		}

		PrintUi(objects);
		// Skier lines are printed only during a run that is live.
		if (GameController.instance != null && GameController.GameStarted && !GameController.PlayerIsDead && PointToPointMovement.instance != null)
		{
			Vector3 p = PointToPointMovement.instance.Position;
			Console.WriteLine("skier: x=" + p.x.ToString("0.0") + " y=" + p.y.ToString("0.0")
				+ (PointToPointMovement.instance.OnGroundLevel ? " on the slope" : " in the air"));
			// Brings the angle into -180..180, so 350 prints as -10 and -350 prints as 10.
			float tilt = PointToPointMovement.instance.transform.eulerAngles.z % 360;
			Console.WriteLine("skier tilt: " + (tilt > 180 ? tilt - 360 : tilt < -180 ? tilt + 360 : tilt).ToString("0") + " degrees");
			// Where the UI element that follows the skier shows, in the game's world units.
			GameToUIPosition follow = GameToUIPosition.instance;
			if (follow != null && follow.target != null && follow.gameObject.activeInHierarchy)
			{
				// The follower's position goes through the UI camera's viewport and then out
				// through the main camera, giving the game-world point it sits over.
				Vector3 w = Camera.main.ViewportToWorldPoint(UI.instance.uiCamera.WorldToViewportPoint(follow.transform.position));
				Console.WriteLine(follow.name + " at x=" + w.x.ToString("0.0") + " y=" + w.y.ToString("0.0"));
			}
		}

		Camera cam = Camera.main;
		if (cam != null)
		{
			// The world corners of the main camera's view, at viewport (0,0) and (1,1), for the
			// overlap tests below.
			Vector3 min = cam.ViewportToWorldPoint(Vector3.zero), max = cam.ViewportToWorldPoint(Vector3.one);
			// Ordinal sorting keeps the order of the counts the same on every run.
			var counts = new SortedDictionary<string, int>(StringComparer.Ordinal);
			foreach (GameObject go in objects)
			{
				// A Uni2D sprite (an outfit slot) counts by the frame it shows.
				Uni2DSprite u = go.GetComponent<Uni2DSprite>();
				Vector3 at = cam.WorldToViewportPoint(go.transform.position);
				// A Uni2D sprite counts only when its position is inside the viewport, 0 to 1 on
				// both axes.
				if (u != null && u.spriteAnimation.FrameName != null && at.x >= 0 && at.x <= 1 && at.y >= 0 && at.y <= 1)
					counts[u.spriteAnimation.FrameName] = counts.TryGetValue(u.spriteAnimation.FrameName, out int k) ? k + 1 : 1;
				SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
				if (sr == null || !sr.enabled || sr.sprite == null) continue;
				Bounds b = sr.bounds;
				// A SpriteRenderer counts if its bounds overlap the view at all, even partly.
				if (b.max.x < min.x || b.min.x > max.x || b.max.y < min.y || b.min.y > max.y) continue;
				// Clones count together with their original: "coin(Clone)" and "coin" both add to
				// "coin".
				string name = go.name.Replace("(Clone)", "");
				counts[name] = counts.TryGetValue(name, out int n) ? n + 1 : 1;
			}
			if (counts.Count > 0)
				Console.WriteLine("sprites: " + string.Join(", ", counts.Select(c => c.Key + " x" + c.Value)));

			// Each scenery layer's sprites in view, left to right, at x,y from the view's centre.
			foreach (GameObject go in objects)
			{
				if (go.GetComponent<ParalaxLayer>() == null) continue;
				List<Vector3> seen = new List<Vector3>();
				foreach (SpriteRenderer sr in go.GetComponentsInChildren<SpriteRenderer>(false))
				{
					Bounds b = sr.bounds;
					// Positions are relative to the camera, so scrolling shows as the numbers
					// changing.
					if (sr.enabled && sr.sprite != null && b.max.x >= min.x && b.min.x <= max.x && b.max.y >= min.y && b.min.y <= max.y)
						seen.Add(sr.transform.position - cam.transform.position);
				}
				if (seen.Count > 0)
					Console.WriteLine("scenery " + go.name + ": " + string.Join(" ", seen.OrderBy(v => v.x).Select(v => v.x.ToString("0.0") + "," + v.y.ToString("0.0"))));
			}
		}

		foreach (GameObject go in objects)
		{
			ParticleSystem ps = go.GetComponent<ParticleSystem>();
			// Only systems that are both playing and emitting are printed.
			if (ps != null && ps.isPlaying && ps.enableEmission)
				Console.WriteLine("particles: " + go.name + " " + ps.emissionRate.ToString("0") + "/s");
		}
		foreach (GameObject go in objects)
		{
			AudioSource src = go.GetComponent<AudioSource>();
			if (src != null && src.isPlaying)
				Console.WriteLine("sound: " + go.name + " " + (src.clip != null ? src.clip.name : "none") + " " + src.volume.ToString("0.00"));
		}
		// Printed only when the resolution differs from 800 x 480.
		if (Screen.width != 800 || Screen.height != 480)
			Console.WriteLine("resolution: " + Screen.width + "x" + Screen.height);
		if (AudioSource.lastOneShot != null)
			Console.WriteLine("one-shot: " + AudioSource.lastOneShot.name + " " + AudioSource.lastOneShotVolume.ToString("0.00"));
	}

	// The UI: shop rows (position, then each item's icon and lock), sliders, other pictures by
	// name, the outfits worn, the tweens playing and the buttons (off while disabled).
	static void PrintUi(List<GameObject> objects)
	{
		var buttons = new List<string>();
		foreach (GameObject go in objects)
		{
			// A drag list prints its local position, then each child item's icon and lock sprite
			// names in child order.
			if (go.GetComponent<DragList>() != null)
			{
				var items = new List<string>();
				foreach (Transform t in go.transform)
				{
					Item item = t.GetComponent<Item>();
					if (item != null) items.Add(item.icon.spriteName + " " + item.status.spriteName);
				}
				Vector3 p = go.transform.localPosition;
				Console.WriteLine(go.name + " at " + p.x.ToString("0") + "," + p.y.ToString("0") + ": " + string.Join(", ", items));
			}
			UISlider slider = go.GetComponent<UISlider>();
			UISprite thumb = slider != null ? go.GetComponentInChildren<UISprite>() : null;
			if (slider != null)
				Console.WriteLine("slider " + go.name + ": " + slider.value.ToString("0.00") + (thumb != null
					? " thumb r=" + thumb.color.r.ToString("0.00") + " g=" + thumb.color.g.ToString("0.00") + " b=" + thumb.color.b.ToString("0.00") : ""));
			UISprite sprite = go.GetComponent<UISprite>();
			// Skips hidden, empty, zero-fill and out-of-view sprites, buttons (which go in the
			// buttons line) and sprites under shop items (already shown in their row).
			if (sprite != null && sprite.enabled && sprite.alpha > 0 && sprite.fillAmount > 0 && !string.IsNullOrEmpty(sprite.spriteName)
				&& go.GetComponent<UIButton>() == null && go.transform.parent.GetComponent<Item>() == null && InView(go))
				Console.WriteLine("picture " + go.name + ": " + sprite.spriteName);
			ItemHandler outfit = go.GetComponent<ItemHandler>();
			if (outfit != null)
				Console.WriteLine("outfit " + go.name.Replace("(Clone)", "") + ": " + string.Join(", ", new[] { outfit.headSlot,
					outfit.neckClothSlot, outfit.jacketSlot, outfit.sleevesSlotFront, outfit.sleevesSlotBack }.Select(
					slot => slot.name + "=" + slot.spriteAnimation.FrameName)));
			UITweener tween = go.GetComponent<UITweener>();
			if (tween != null && tween.enabled)
				Console.WriteLine("tween: " + go.name + (tween is TweenColor ? " colour " : " scale ")
					+ (tween.direction == AnimationOrTween.Direction.Forward ? "to " : "back from ")
					+ (tween is TweenColor ? ColourName(((TweenColor)tween).to) : ((TweenScale)tween).to.x.ToString("0.0#")));
			UIButton button = go.GetComponent<UIButton>();
			// Shop items are left out because their rows already list them.
			if (button != null && go.GetComponent<Item>() == null)
				buttons.Add(go.name + (button.isEnabled ? "" : " (off)"));
		}
		if (buttons.Count > 0)
			Console.WriteLine("buttons: " + string.Join(", ", buttons));
	}

	static bool InView(GameObject go)
	{
		Vector3 v = UI.instance.uiCamera.WorldToViewportPoint(go.transform.position);
		// The edges are inclusive, so a sprite exactly at the border still counts as in view.
		return v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
	}

	static string ColourName(Color c)
	{
		// Green, red and white print by name; any other colour prints its channels, so (1, 0.5, 0)
		// prints "1.00,0.50,0.00".
		return c == Color.green ? "green" : c == Color.red ? "red" : c == Color.white ? "white"
			: c.r.ToString("0.00") + "," + c.g.ToString("0.00") + "," + c.b.ToString("0.00");
	}
}

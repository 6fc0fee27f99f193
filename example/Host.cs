// The engine's host part, not part of the game: it lays out each level with the scripts that its
// scene would hold, runs the frames, feeds the input read from standard input, sends the physics
// messages and prints what is on screen.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds no scene of its own: the scene, prefabs, input and PlayerPrefs live in Engine's static
/// fields, so a second Host resets whatever the first one was running.
/// </summary>
public class Host
{
	/// <summary>
	/// Receives command replies and level lines; the constructor also points Engine.log at it, so
	/// script errors caught by the frame loop appear in the same stream.
	/// </summary>
	private readonly TextWriter output;

	public static void Main()
	{
		Host host = new Host(System.Console.Out);
		string line;
		// One command per line until standard input ends; only some commands print a reply.
		while ((line = System.Console.ReadLine()) != null)
			host.Execute(line);
	}

	/// <summary>A fresh engine with the prefabs registered, at the "Splash" level.</summary>
	public Host(TextWriter output)
	{
		this.output = output;
		// Sets the invariant culture so numbers printed through ToString, such as positions and
		// colours in print and show, use a dot as the decimal mark on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Reset must come before RegisterPrefabs because Reset clears the prefab table; it also
		// empties PlayerPrefs and reseeds Random with 1, so runs repeat exactly.
		Engine.Reset();
		Engine.log = output;
		// The prefab objects are built as ordinary scene objects, and Engine.RegisterPrefab then
		// takes them and their children out of the scene, so no frame ever runs their scripts.
		RegisterPrefabs();
		Load("Splash");
	}

	public void Execute(string line)
	{
		List<string> words = Split(line);
		// Blank lines, and lines whose first word starts with #, are skipped as comments.
		if (words.Count == 0 || words[0].StartsWith("#"))
			return;
		try
		{
			Run(words);
		}
		catch (System.Exception e) when (e is System.FormatException || e is System.ArgumentException)
		{
			output.WriteLine("cannot read: " + line);
		}
	}

	private void Run(List<string> w)
	{
		// Commands that feed input also run the frame that reads it, because Engine's EndInput
		// clears touches, clicks, keys and typed text after every frame.
		switch (w[0])
		{
			case "frames":
				// A count of zero or less runs no frame.
				for (int i = int.Parse(w[1]); i > 0; i--)
					Frame();
				break;
			case "click":
				// The x and y values are GUI coordinates with the origin at the top left; touch,
				// swipe and tap use screen pixels with the origin at the bottom left.
				Engine.Click(Number(w[1]), Number(w[2]));
				Frame();
				break;
			case "hold":
				// The pointer is set again before each frame because EndInput clears it;
				// RepeatButton stays true for as long as the pointer lies inside it. For example,
				// "hold 100 200 3" holds the pointer for three frames.
				for (int i = int.Parse(w[3]); i > 0; i--)
				{
					Engine.Hold(Number(w[1]), Number(w[2]));
					Frame();
				}
				break;
			case "touch":
				Swipe(Number(w[1]), Number(w[2]), Number(w[1]), Number(w[2]));
				break;
			case "swipe":
				Swipe(Number(w[1]), Number(w[2]), Number(w[3]), Number(w[4]));
				break;
			case "tap":
				// Projects the object's position through the main camera so the touch lands on it.
				// With the level's camera at (0,0,-10) and unrotated, an object at (2,1,0) maps to
				// (1160, 640).
				Vector3 seen = Camera.main.WorldToScreenPoint(GameObject.Find(w[1]).transform.position);
				Swipe(seen.x, seen.y, seen.x, seen.y);
				break;
			case "key":
				// The name must match a KeyCode member exactly; an unknown name throws
				// ArgumentException and gives "cannot read".
				Engine.Key((KeyCode)System.Enum.Parse(typeof(KeyCode), w[1]));
				Frame();
				break;
			// Axis and tilt set values that EndInput never clears, so they run no frame and hold
			// for every later frame until they are set again.
			case "axis":
				Engine.Axis(Number(w[1]));
				break;
			case "tilt":
				Engine.Tilt(Number(w[1]));
				break;
			case "type":
				// Turns the two characters \b into a backspace, which GUI.TextField applies by
				// deleting the last character; "type ab\b" appends only "a".
				Engine.Type(w[1].Replace("\\b", "\b"));
				Frame();
				break;
			// The first object receives OnTriggerEnter, with the second object's Collider
			// component as its argument.
			case "hit":
				// The physics step comes before the frame's scripts run.
				GameObject.Find(w[1]).SendMessage("OnTriggerEnter", GameObject.Find(w[2]).GetComponent<Collider>());
				Frame();
				break;
			case "spawn":
				// An unregistered path still gives a blank prefab named after the path, through
				// Resources.Load, so an unknown name spawns an empty object instead of failing.
				output.WriteLine(Object.Instantiate(Resources.Load(w[1])).name);
				break;
			case "call":
				// Runs no frame, so the method's effects show at the next print or show, and
				// anything it leaves for Update waits for a later command that runs frames.
				GameObject.Find(w[1]).SendMessage(w[2]);
				break;
			case "pref":
				int number;
				// A value that parses as an int is saved with SetInt and anything else as a
				// string; after "pref Name 5", GetString("Name") gives "" because the stored value
				// is an int.
				if (int.TryParse(w[2], out number))
					PlayerPrefs.SetInt(w[1], number);
				else
					PlayerPrefs.SetString(w[1], w[2]);
				break;
			case "level":
				// Loads at once without a frame; this is the same Load that Frame calls after a
				// script asks for a level.
				Load(w[1]);
				break;
			case "print":
				Print();
				break;
			case "show":
				// If several objects share the name, as clones or level objects can, the one
				// latest in the scene list is shown.
				GameObject shown = Engine.objects.LastOrDefault(g => g.name == w[1]);
				if (shown == null)
					output.WriteLine(w[1] + ": not in the level");
				else
					Show(shown);
				break;
			default:
				output.WriteLine("unknown command: " + w[0]);
				break;
		}
	}

	private static float Number(string word)
	{
		// Text that is not a number throws FormatException, which Execute reports as "cannot
		// read".
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>Words split at spaces; a name in double quotes keeps its spaces.</summary>
	private static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		// Each match is either a quoted run, with its text held by group 1 without the quotes, or
		// a run of non-space characters in group 2. 'tap "Main Camera"' gives two words, and ""
		// gives an empty word. A quote that is never closed falls to the second branch and stays
		// inside its word.
		foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
			words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
		return words;
	}

	/// <summary>A touch begins at the first point, and ends at the second the next frame.</summary>
	private void Swipe(float x1, float y1, float x2, float y2)
	{
		Engine.Touch(x1, y1, TouchPhase.Began);
		Frame();
		// The two phases need separate frames, since each Engine.Touch replaces the frame's single
		// touch and EndInput empties it after the frame.
		Engine.Touch(x2, y2, TouchPhase.Ended);
		Frame();
	}

	private void Frame()
	{
		// Engine.Frame returns the level a script requested during that frame, and it is loaded
		// only after the whole frame has run.
		string level = Engine.Frame();
		if (level != null)
			Load(level);
	}

	/// <summary>Empties the scene and lays out the level, in the scripts' start order.</summary>
	public void Load(string level)
	{
		// Marks the old objects destroyed and drops their coroutines before any new object is
		// made, so the level starts in an empty scene with its name already set.
		Engine.BeginLevel(level);
		switch (level)
		{
			case "Splash":
				SplashDelay splash = new GameObject("Splash").AddComponent<SplashDelay>();
				splash.animationFPS = 10;
				splash.frames = Enumerable.Range(1, 10).Select(i => new Texture { name = "Splash " + i }).ToArray();
				break;
			case "Main Menu":
				new GameObject("Main Menu").AddComponent<MainMenuGUI>();
				GameObject music = new GameObject("Background Music");
				music.AddComponent<BackgroundMusic>();
				// Silent at first: the menu fades the music in.
				music.AddComponent<AudioSource>().volume = 0;
				AddHidden<GUIText>("Play Tutorial", "Play Tutorial Background");
				AddCamera();
				string[] buttons = { "Play", "Extra", "Menu", "Options", "HighScores", "Credits", "TutorialOn", "MusicOn", "Achievements", "Hats", "Shop", "Tick", "X", "CreditsTitle", "MusicOff" };
				for (int i = 0; i < buttons.Length; i++)
				{
					GameObject button = new GameObject(buttons[i]);
					button.AddComponent<BoxCollider>();
					// Five a row, 3 units apart; MusicOff shares MusicOn's spot.
					int spot = buttons[i] == "MusicOff" ? 7 : i;
					// Options at index 3 sits at (3, 3), Achievements at index 8 at (3, 0), and
					// MusicOff at spot 7 at (0, 0). With the level's camera, Play at (-6, 3) is on
					// screen at (360, 840).
					button.transform.position = new Vector3(spot % 5 * 3 - 6, 3 - spot / 5 * 3, 0);
				}
				break;
			case "Game":
				GameObject caterpillar = AddCaterpillar();
				caterpillar.AddComponent<Movement>();
				caterpillar.AddComponent<Collision>();
				GameObject manager = new GameObject("Game Manager");
				manager.AddComponent<GameManager>();
				manager.AddComponent<GameGUI>();
				manager.AddComponent<TouchControl>().minimumSwipeDistanceX = 100;
				new GameObject("Obstacles").AddComponent<Obstacles>();
				new GameObject("Acorn Bullet Spawn").AddComponent<Shooting>();
				AddCamera();
				AddLog();
				AddHidden<GUITexture>("Poo Overlay 1", "Poo Overlay 2", "Poo Overlay 3", "Party Filter", "Game Over Background", "Add Highscore Background");
				AddHidden<GUIText>("Paused Text", "Paused Background Text");
				break;
			case "Tutorial":
				GameObject tutorialCaterpillar = AddCaterpillar();
				tutorialCaterpillar.AddComponent<TutorialMovement>();
				tutorialCaterpillar.AddComponent<TutorialCollision>();
				GameObject tutorialManager = new GameObject("Game Manager");
				tutorialManager.AddComponent<TutorialManager>();
				TutorialGUI gui = tutorialManager.AddComponent<TutorialGUI>();
				gui.finger = new Texture { name = "finger" };
				gui.tablet = new Texture { name = "tablet" };
				gui.tabletTiltLeft = new Texture { name = "tabletTiltLeft" };
				gui.tabletTiltRight = new Texture { name = "tabletTiltRight" };
				gui.tickButtonImage = new Texture { name = "tickButtonImage" };
				tutorialManager.AddComponent<TutorialTouchControl>().minimumSwipeDistanceX = 100;
				Obstacles tutorialObstacles = new GameObject("Obstacles").AddComponent<Obstacles>();
				// Engine.Frame neither starts nor updates a disabled script, so the obstacles stay
				// still until a script enables them.
				tutorialObstacles.enabled = false;
				AddTriggers(tutorialObstacles.transform);
				new GameObject("Acorn Bullet Spawn").AddComponent<TutorialShooting>().enabled = false;
				AddCamera();
				AddLog();
				AddHidden<GUITexture>("Poo Overlay 1", "Poo Overlay 2", "Poo Overlay 3");
				AddHidden<GUIText>("Paused Text", "Paused Background Text");
				break;
			default:
				// An unknown name still leaves an empty scene under that level name, because
				// BeginLevel has already run.
				output.WriteLine("level " + level + ": no scene here");
				return;
		}
		output.WriteLine("level " + level);
	}

	private static GameObject AddCaterpillar()
	{
		GameObject caterpillar = new GameObject("Caterpillar");
		// Straight on the main log, as the scripts set it on leaving the log.
		caterpillar.transform.Rotate(Vector3.up, 90, Space.World);
		CaterpillarAnimation animation = caterpillar.AddComponent<CaterpillarAnimation>();
		animation.normalCaterpillarMat = new Material { name = "Caterpillar" };
		animation.yellowCaterpillarMat = new Material { name = "Caterpillar Yellow" };
		return caterpillar;
	}

	private static void AddCamera()
	{
		// The MainCamera tag is what Camera.main looks for first.
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
	}

	/// <summary>The two objects that the inside-log steps turn around, where the log scene has them.</summary>
	private static void AddLog()
	{
		new GameObject("Inside Log").transform.position = new Vector3(200, 0, 0);
		Transform target = new GameObject("Caterpillar Target Position").transform;
		target.position = new Vector3(199.99f, 2.65f, 0);
		target.Rotate(Vector3.up, 90, Space.World);
	}

	/// <summary>
	/// The tutorial's triggers that goToLastCheckpoint finds by name (it names no trigger 7), ahead
	/// on the log in their number order, scrolled with the level's obstacles.
	/// </summary>
	private static void AddTriggers(Transform obstacles)
	{
		// The null keeps each trigger's number equal to its array index, so index 8 becomes
		// "Tutorial Trigger 8 (Acorn)".
		string[] sections = { "Branch", "Mushroom", "Ant", "Bird Nest", "Poo", "Birds", "Wasps", null, "Acorn", "Shooting", "Green Apple", "Yellow Apple", "Red Apple", "Jump Hole", "Inside Log" };
		for (int i = 0; i < sections.Length; i++)
		{
			if (sections[i] == null)
				continue;
			GameObject trigger = new GameObject("Tutorial Trigger " + i + " (" + sections[i] + ")");
			trigger.AddComponent<BoxCollider>();
			// Trigger i sits at z = 50 * (i + 1), so trigger 0 is at 50 and trigger 14 at 750.
			trigger.transform.position = new Vector3(0, 0, 50 * (i + 1));
			trigger.transform.parent = obstacles;
		}
	}

	/// <summary>Screen overlays that the scene held switched off, until the scripts turn them on.</summary>
	private static void AddHidden<T>(params string[] names) where T : Behaviour, new()
	{
		foreach (string name in names)
			new GameObject(name).AddComponent<T>().enabled = false;
	}

	private static void RegisterPrefabs()
	{
		foreach (string name in new[] { "Acorn Bullet", "B Ball", "Acorn Bullet Tutorial", "B Ball Tutorial" })
		{
			// Both B Ball names get the Baseball tag and the others get Bullet; all four get
			// TutorialBulletCollision.
			GameObject bullet = new GameObject(name) { tag = name.StartsWith("B Ball") ? "Baseball" : "Bullet" };
			bullet.AddComponent<TutorialBulletCollision>();
			Engine.RegisterPrefab(name, bullet);
		}

		GameObject squirrel = new GameObject("Squirrel");
		squirrel.AddComponent<Squirrel>();
		Engine.RegisterPrefab("Squirrel", squirrel);

		GameObject acorn = new GameObject("Falling Acorn Texture");
		acorn.transform.position = new Vector3(0.5f, 1, 0);
		acorn.AddComponent<GUITexture>();
		acorn.AddComponent<FallingAcornTexture>();
		GameObject acornChild = new GameObject("Falling Acorn Texture Child");
		acornChild.AddComponent<GUITexture>();
		// Parenting comes before registering, so RegisterPrefab's removal takes the child out of
		// the scene together with its parent.
		acornChild.transform.parent = acorn.transform;
		Engine.RegisterPrefab("Falling Acorn Texture", acorn);

		GameObject wasps = new GameObject("Wasps");
		for (int i = 1; i <= 5; i++)
		{
			GameObject wasp = new GameObject("Wasp " + i) { tag = "Wasp" };
			wasp.AddComponent<BoxCollider>();
			wasp.AddComponent<WaspAnimation>();
			wasp.transform.parent = wasps.transform;
			// Wasp i is placed at x = 2i - 6: Wasp 1 at -4 up to Wasp 5 at 4, all at y = 3.
			wasp.transform.position = new Vector3(i * 2 - 6, 3, 0);
		}
		Engine.RegisterPrefab("Wasps", wasps);

		// The obstacles, on the log's surface, with the tags that the scripts compare.
		string[,] obstacles = {
			{ "Branch_1", "Untagged" }, { "Branch_2", "Untagged" }, { "Mushroom", "Untagged" },
			{ "Wasp Nest", "Untagged" }, { "Ant", "Ant" }, { "Acorn Pickup", "Acorn" },
			{ "Red Apple Pickup", "Apple" }, { "Green Apple Pickup", "Green Apple" },
			{ "Sycamore Seed", "Sycamore Seed" }, { "Poo 1", "Poo" }, { "Poo 2", "Poo" },
			{ "Bird 1", "Bird 1" }, { "Bird 2", "Bird 2" }, { "Bird Flying 1", "Flying Bird" },
			{ "Bird Flying 2", "Flying Bird" }, { "Bird Branch 1", "Bird Branch" },
			{ "Bird Branch 2", "Bird Branch" }, { "Wasp Trigger", "Wasp Trigger" },
			{ "Baby Bird Hole", "Baby Bird Hole" } };
		// GetLength(0) counts the name and tag pairs, 19 of them.
		for (int i = 0; i < obstacles.GetLength(0); i++)
		{
			GameObject obstacle = new GameObject(obstacles[i, 0]) { tag = obstacles[i, 1] };
			obstacle.transform.position = new Vector3(0, 2.625f, 0);
			obstacle.AddComponent<ObstacleCollision>();
			// The mushroom model stands turned, its Y along the log: Obstacles pushes it along that Y.
			if (obstacles[i, 0] == "Mushroom")
				obstacle.transform.Rotate(Vector3.right, 90);
			// A branch is hit by its parts, which break away from it.
			for (int part = 1; part <= 6 && obstacles[i, 0].StartsWith("Branch"); part++)
			{
				GameObject branchPart = new GameObject("Branch Part " + part);
				branchPart.AddComponent<MeshCollider>();
				branchPart.transform.parent = obstacle.transform;
			}
			Engine.RegisterPrefab(obstacles[i, 0], obstacle);
		}
	}

	/// <summary>The level, every enabled GUIText and GUITexture, the textures drawn, and PlayerPrefs.</summary>
	private void Print()
	{
		// The name set by BeginLevel, so an unknown level's name also shows here.
		output.WriteLine("in level " + Application.loadedLevelName);
		// Objects are listed in scene order, all texts before all textures; disabled components
		// are left out.
		foreach (GameObject g in Engine.objects)
			foreach (GUIText text in g.GetComponents<GUIText>())
				if (text.enabled)
					output.WriteLine(g.name + ": " + text.text.Replace("\n", "\\n"));
		foreach (GameObject g in Engine.objects)
			foreach (GUITexture texture in g.GetComponents<GUITexture>())
				if (texture.enabled)
					output.WriteLine("texture " + g.name + " " + texture.color);
		// Holds only the last frame's OnGUI draws, since Engine.Frame clears the list just before
		// calling OnGUI; Format prints each texture by name.
		if (Engine.drawnTextures.Count > 0)
			output.WriteLine("drawn " + string.Join(", ", Engine.drawnTextures.Select(Format)));
		// PlayerPrefs are kept in a SortedDictionary, so they print sorted by key.
		foreach (KeyValuePair<string, object> pref in Engine.prefs)
			output.WriteLine("pref " + pref.Key + " = " + pref.Value);
	}

	/// <summary>The object's pose and tag, then each component with its own public fields and properties.</summary>
	private void Show(GameObject g)
	{
		output.WriteLine(g.name + " at " + g.transform.position + " rotation " + g.transform.rotation + " tag " + g.tag);
		foreach (Component c in g.GetComponents<Component>())
		{
			// The Transform is skipped because the first line already gives its pose.
			if (c is Transform)
				continue;
			Behaviour behaviour = c as Behaviour;
			output.WriteLine("  " + c.GetType().Name + (behaviour == null || behaviour.enabled ? "" : " (disabled)"));
			// DeclaredOnly lists only members the component's own class declares; members from
			// base classes, such as Collider's for a BoxCollider, are left out.
			const BindingFlags own = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			foreach (FieldInfo f in c.GetType().GetFields(own))
				output.WriteLine("    " + f.Name + " = " + Format(f.GetValue(c)));
			foreach (PropertyInfo p in c.GetType().GetProperties(own))
				if (p.GetIndexParameters().Length == 0)
					output.WriteLine("    " + p.Name + " = " + Format(p.GetValue(c)));
		}
	}

	/// <summary>
	/// The order of the checks matters: a string is returned as text before the IEnumerable case
	/// could list its characters.
	/// </summary>
	private static string Format(object value)
	{
		if (value == null)
			return "null";
		if (value is bool truth)
			return truth ? "true" : "false";
		if (value is string text)
			return text.Replace("\n", "\\n");
		if (value is float number)
			return number.ToString("0.###");
		if (value is Object unity)
			return unity.name;
		if (value is IEnumerable items)
		{
			List<string> all = items.Cast<object>().Select(Format).ToList();
			// Items are formatted recursively and at most ten are shown; twelve items print the
			// first ten and then ", … 12 in all".
			return "[" + string.Join(", ", all.Take(10)) + (all.Count > 10 ? ", … " + all.Count + " in all" : "") + "]";
		}
		// Other values, such as ints, vectors and colours, use their own ToString under the
		// invariant culture set in the constructor.
		return value.ToString();
	}
}

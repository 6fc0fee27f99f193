// Stand-in for the Unity engine: the player loop, the scene and the prefabs, and the host's side of
// them (a host runs the frames, sets the input and lays out each level).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float frameTime = 1f / 30f;

		internal static readonly List<GameObject> scene = new List<GameObject>();
		private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		private static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<Texture> drawn = new List<Texture>();
		internal static string requestedLevel;

		/// <summary>Where the errors that the loop catches are printed.</summary>
		public static TextWriter log = System.Console.Out;

		public static IReadOnlyList<GameObject> objects { get { return scene; } }
		public static IEnumerable<KeyValuePair<string, object>> prefs { get { return PlayerPrefs.values; } }
		/// <summary>The textures drawn by the last frame's OnGUI calls.</summary>
		public static IReadOnlyList<Texture> drawnTextures { get { return drawn; } }

		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wait;
		}

		/// <summary>A new run: no scene, no prefabs, no saved values, the random numbers from the start.</summary>
		public static void Reset()
		{
			BeginLevel("");
			prefabs.Clear();
			PlayerPrefs.values.Clear();
			Random.generator = new System.Random(1);
			Input.axis = 0;
			Input.acceleration = Vector3.zero;
			GUI.color = Color.white;
			GUI.skin = null;
			EndInput();
		}

		/// <summary>Empties the scene for the named level.</summary>
		public static void BeginLevel(string name)
		{
			foreach (GameObject g in scene)
				g.destroyed = true;
			scene.Clear();
			routines.Clear();
			requestedLevel = null;
			Application.loadedLevelName = name;
		}

		/// <summary>Takes a host-built object out of the scene and serves it to Resources.Load.</summary>
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			RemoveFromScene(prefab, false);
			prefabs[path] = prefab;
		}

		internal static GameObject Load(string path)
		{
			GameObject prefab;
			if (!prefabs.TryGetValue(path, out prefab))
				prefabs[path] = prefab = new GameObject(path, false);
			return prefab;
		}

		public static void Click(float x, float y)
		{
			GUI.pointer = new Vector2(x, y);
			GUI.pointerIsClick = true;
			Input.clicked = true;
		}

		public static void Hold(float x, float y)
		{
			GUI.pointer = new Vector2(x, y);
			GUI.pointerIsClick = false;
		}

		public static void Touch(float x, float y, TouchPhase phase)
		{
			Input.frameTouches = new[] { new Touch { position = new Vector2(x, y), phase = phase } };
		}

		public static void Key(KeyCode key)
		{
			Input.keys.Add(key);
		}

		public static void Type(string text)
		{
			GUI.typed = text;
		}

		public static void Axis(float value)
		{
			Input.axis = value;
		}

		public static void Tilt(float x)
		{
			Input.acceleration = new Vector3(x, 0, 0);
		}

		/// <summary>
		/// One frame: Start for each enabled script not yet started, then every Update, the
		/// coroutines and every OnGUI. Gives the level that a script asked to load, or null.
		/// </summary>
		public static string Frame()
		{
			foreach (MonoBehaviour s in Scripts())
				if (!s.started && s.enabled)
				{
					s.started = true;
					Call(s, "Start", null);
				}
			foreach (MonoBehaviour s in Scripts())
				if (s.started && s.enabled)
					Call(s, "Update", null);
			foreach (Routine r in routines.ToArray())
			{
				r.wait -= frameTime;
				if (r.owner.destroyed || r.owner.gameObject.destroyed || (r.wait <= 1e-4f && !Step(r)))
					routines.Remove(r);
			}
			drawn.Clear();
			foreach (MonoBehaviour s in Scripts())
				if (s.started && s.enabled)
					Call(s, "OnGUI", null);
			EndInput();
			string level = requestedLevel;
			requestedLevel = null;
			return level;
		}

		private static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject g in scene.ToArray())
				foreach (Component c in g.components)
					if (c is MonoBehaviour s)
						scripts.Add(s);
			return scripts;
		}

		private static void EndInput()
		{
			Input.frameTouches = new Touch[0];
			Input.clicked = false;
			Input.keys.Clear();
			GUI.pointer = null;
			GUI.typed = "";
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			if (Step(r))
				routines.Add(r);
		}

		private static bool Step(Routine r)
		{
			try
			{
				if (!r.body.MoveNext())
					return false;
			}
			catch (System.Exception e)
			{
				Report("a coroutine", r.owner, e);
				return false;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.wait = wait == null ? 0 : wait.seconds;
			return true;
		}

		/// <summary>Calls a script's method found by name, as the engine does; errors are printed.</summary>
		private static object Call(MonoBehaviour script, string method, object[] args)
		{
			MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null || script.destroyed || script.gameObject.destroyed)
				return null;
			try
			{
				return m.Invoke(script, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Report(method, script, e.InnerException);
				return null;
			}
			catch (TargetParameterCountException e)
			{
				Report(method, script, e);
				return null;
			}
		}

		internal static void Send(MonoBehaviour script, string method, object value)
		{
			IEnumerator routine = Call(script, method, new[] { value }) as IEnumerator;
			if (routine != null)
				StartCoroutine(script, routine);
		}

		private static void Report(string where, MonoBehaviour script, System.Exception e)
		{
			log.WriteLine("error in " + where + " of " + script.GetType().Name + ": " + e.GetType().Name + ": " + e.Message.Replace('\n', ' '));
		}

		internal static GameObject Clone(GameObject original)
		{
			GameObject copy = CopyTree(original, null);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		/// <summary>Fresh components that take the original's values, but none of its references.</summary>
		private static GameObject CopyTree(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			copy.transform.SetParent(parent);
			copy.transform.CopyPose(original.transform);
			foreach (Component c in original.components)
			{
				if (c is Transform)
					continue;
				Component fresh = copy.Attach((Component)System.Activator.CreateInstance(c.GetType()));
				for (System.Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.FieldType.IsValueType || f.FieldType.IsArray || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType))
							f.SetValue(fresh, f.GetValue(c));
			}
			foreach (Transform child in original.transform.children.ToArray())
				CopyTree(child.gameObject, copy.transform);
			return copy;
		}

		internal static void Destroy(Object obj)
		{
			if (obj is GameObject g)
			{
				g.transform.SetParent(null);
				RemoveFromScene(g, true);
			}
			else if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		private static void RemoveFromScene(GameObject g, bool destroy)
		{
			g.destroyed = destroy;
			scene.Remove(g);
			foreach (Transform child in g.transform.children)
				RemoveFromScene(child.gameObject, destroy);
		}
	}
}

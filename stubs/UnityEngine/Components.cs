// Stand-in for the Unity engine: the camera, raycasts, the GUI, and components that hold what the
// scripts set (nothing is drawn or heard).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Orthographic: a screen point maps through the camera's pose at 100 pixels a world unit
	/// around the screen's centre, looking along the camera's forward.
	/// </summary>
	public class Camera : Behaviour
	{
		private const float pixelsPerUnit = 100;

		public float fieldOfView { get; set; } = 60;

		/// <summary>The camera of the object tagged MainCamera or named "Main Camera".</summary>
		public static Camera main
		{
			get
			{
				GameObject g = Engine.scene.Find(o => o.tag == "MainCamera") ?? GameObject.Find("Main Camera");
				return g.GetComponent<Camera>();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 offset = new Vector3((position.x - Screen.width / 2f) / pixelsPerUnit, (position.y - Screen.height / 2f) / pixelsPerUnit, position.z);
			return transform.position + transform.rotation * offset;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.rotation * Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x * pixelsPerUnit + Screen.width / 2f, local.y * pixelsPerUnit + Screen.height / 2f, local.z);
		}
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider whose box, world position ± scale / 2, the ray crosses.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject g in Engine.scene)
				foreach (Component c in g.components)
				{
					float distance;
					if (c is Collider collider && collider.enabled && collider.Crosses(ray, out distance) && distance < nearest)
					{
						nearest = distance;
						hitInfo.collider = collider;
					}
				}
			return hitInfo.collider != null;
		}
	}

	public class Collider : Behaviour
	{
		internal bool Crosses(Ray ray, out float distance)
		{
			Vector3 centre = transform.position;
			Vector3 half = transform.lossyScale / 2;
			float near = 0;
			float far = float.MaxValue;
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] low = { centre.x - System.Math.Abs(half.x), centre.y - System.Math.Abs(half.y), centre.z - System.Math.Abs(half.z) };
			float[] high = { centre.x + System.Math.Abs(half.x), centre.y + System.Math.Abs(half.y), centre.z + System.Math.Abs(half.z) };
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (System.Math.Abs(direction[i]) < 1e-6f)
				{
					if (origin[i] < low[i] || origin[i] > high[i])
						return false;
					continue;
				}
				float t1 = (low[i] - origin[i]) / direction[i];
				float t2 = (high[i] - origin[i]) / direction[i];
				near = System.Math.Max(near, System.Math.Min(t1, t2));
				far = System.Math.Min(far, System.Math.Max(t1, t2));
				if (near > far)
					return false;
			}
			distance = near;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
	}

	public class MeshCollider : Collider
	{
	}

	public enum AnimatorCullingMode { AlwaysAnimate }

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> boolValues = new Dictionary<string, bool>();
		private readonly HashSet<string> triggerNames = new HashSet<string>();

		public float speed { get; set; } = 1;
		public AnimatorCullingMode cullingMode { get; set; }
		/// <summary>The state last played or cross-faded.</summary>
		public string state { get; private set; }
		public IEnumerable<string> triggers { get { return triggerNames; } }

		public void SetBool(string name, bool value) { boolValues[name] = value; }
		public bool GetBool(string name) { bool v; return boolValues.TryGetValue(name, out v) && v; }
		public void SetTrigger(string name) { triggerNames.Add(name); }
		public void Play(string stateName) { state = stateName; }
		public void CrossFade(string stateName, float transitionDuration) { state = stateName; }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
	}

	public class Texture : Object
	{
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1;
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
	}

	public class Renderer : Behaviour
	{
		private Material current;

		public Material material { get { return current ?? (current = new Material()); } set { current = value; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class ParticleSystem : Behaviour
	{
		public bool enableEmission { get; set; } = true;

		public void Play() { }
		public void Pause() { }
	}

	public class GUISkin : Object
	{
	}

	public class GUIStyle
	{
	}

	public enum ScaleMode { ScaleAndCrop }

	public enum EventType { Repaint }

	/// <summary>The GUI event that OnGUI handles: here OnGUI runs once a frame, as its repaint.</summary>
	public class Event
	{
		public static Event current { get; } = new Event();
		public EventType type { get { return EventType.Repaint; } }
	}

	/// <summary>
	/// Immediate-mode GUI, origin top-left. A button takes this frame's click when it lies in its
	/// rectangle, so a later control doesn't fire too.
	/// </summary>
	public static class GUI
	{
		internal static Vector2? pointer;
		internal static bool pointerIsClick;
		internal static string typed = "";

		public static Color color { get; set; } = Color.white;
		public static GUISkin skin { get; set; }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Take(position, true);
		}

		/// <summary>True while the pointer is held in it.</summary>
		public static bool RepeatButton(Rect position, string text, GUIStyle style)
		{
			return Take(position, false);
		}

		private static bool Take(Rect position, bool needsClick)
		{
			if (pointer == null || (needsClick && !pointerIsClick) || !position.Contains(pointer.Value))
				return false;
			pointer = null;
			return true;
		}

		/// <summary>Applies the typed text (a backspace deletes the last character), cut to the maximum length.</summary>
		public static string TextField(Rect position, string text, int maxLength)
		{
			foreach (char c in typed)
				text = c != '\b' ? text + c : text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
			typed = "";
			return text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Engine.drawn.Add(image);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			Engine.drawn.Add(image);
		}
	}
}

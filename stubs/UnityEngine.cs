// A plain stand-in for the Unity engine, which is not rebuilt: only the UnityEngine and UnityScript.Lang members
// that src/ calls, and the few the example needs to build a scene. No rendering, no sound (a clip that plays is
// written as a line), no physics beyond Physics.Raycast against Collider spheres. Scene holds the scene and runs
// the frame loop for the example and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		// Copies the original's whole object (name, tag, active, children, each component field by field) into the scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var copy = Copy(source, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return original is Component component ? copy.components[source.components.IndexOf(component)] : copy;
		}

		static GameObject Copy(GameObject source, Transform parent)
		{
			var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			copy.transform.position = source.transform.position;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			copy.transform.parent = parent;
			foreach (var component in source.components.Skip(1))
			{
				var clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (var child in source.transform.children)
				Copy(child.gameObject, copy.transform);
			return copy;
		}

		/// <summary>
		/// Takes the object out at once, while Unity waits until the end of the frame. A Component
		/// argument throws here instead of removing just that component.
		/// </summary>
		public static void Destroy(Object obj) => Scene.TakeOut((GameObject)obj, true);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool active = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Scene.objects.Add(this);
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Matches the name only, while Unity's Find also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => Scene.Live().FirstOrDefault(g => g.name == name);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Scene.Live().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public AudioSource audio => GetComponent(typeof(AudioSource)) as AudioSource;
		public Animation animation => GetComponent(typeof(Animation)) as Animation;
		public GUIText guiText => GetComponent(typeof(GUIText)) as GUIText;

		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		public Component[] GetComponentsInChildren(Type type) =>
			Scene.Tree(gameObject).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
	}

	public class MonoBehaviour : Component { }

	// Positions are world positions: a parent does not carry its children.
	public class Transform : Component
	{
		public Vector3 position, eulerAngles;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Quaternion rotation { get => new Quaternion { eulerAngles = eulerAngles }; set => eulerAngles = value.eulerAngles; }

		// No rotation looks down +z, positive yaw turns toward +x, positive pitch looks down.
		public Vector3 forward
		{
			get
			{
				double pitch = eulerAngles.x * Math.PI / 180, yaw = eulerAngles.y * Math.PI / 180;
				return new Vector3((float)(Math.Sin(yaw) * Math.Cos(pitch)), (float)-Math.Sin(pitch), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
			}
		}

		public Transform parent
		{
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}

		public void Rotate(float x, float y, float z) => eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion { public Vector3 eulerAngles; }

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color red => new Color { r = 1, a = 1 };
	}

	public static class Time { public static float deltaTime; }

	public static class Screen { public static int width = 1024, height = 768; }

	public static class Random
	{
		/// <summary>
		/// Seeded with 1 so that runs repeat, whereas Unity's sequence differs from run to run.
		/// </summary>
		internal static System.Random numbers = new System.Random(1);
		public static float Range(float min, float max) => min + (float)numbers.NextDouble() * (max - min);
		public static int Range(int min, int max) => numbers.Next(min, max);
	}

	public enum KeyCode { Space, A, D, S, W }

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
		internal static Touch[] touches = new Touch[0];

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];

		// This frame's held keys and touch (screen pixels, origin bottom left) against the last frame's.
		internal static void Next(IEnumerable<KeyCode> keys, Vector2? touch)
		{
			last = held;
			held = new HashSet<KeyCode>(keys);
			Touch? was = touches.Length > 0 && touches[0].phase != TouchPhase.Ended ? touches[0] : null;
			if (touch is Vector2 at)
			{
				var phase = was is Touch w ? (w.position.x == at.x && w.position.y == at.y ? TouchPhase.Stationary : TouchPhase.Moved) : TouchPhase.Began;
				touches = new[] { new Touch { phase = phase, position = at } };
			}
			else
				touches = was is Touch w ? new[] { new Touch { phase = TouchPhase.Ended, position = w.position } } : new Touch[0];
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Transform transform;
	}

	// What is solid in the scene: a sphere of radius round its transform's position. No script names it.
	public class Collider : Component { public float radius; }

	public static class Physics
	{
		// The nearest active Collider ahead of the origin, within the distance; direction is a unit vector.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = default;
			foreach (var collider in Scene.Live().Select(g => g.GetComponent(typeof(Collider)) as Collider).Where(c => c != null))
			{
				Vector3 centre = collider.transform.position;
				float dx = centre.x - origin.x, dy = centre.y - origin.y, dz = centre.z - origin.z;
				float along = dx * direction.x + dy * direction.y + dz * direction.z;
				float across = dx * dx + dy * dy + dz * dz - along * along, squared = collider.radius * collider.radius;
				if (along <= 0 || across > squared)
					continue;
				float t = along - (float)Math.Sqrt(squared - across);
				if (t <= distance)
				{
					distance = t;
					hit = new RaycastHit { point = new Vector3(origin.x + direction.x * t, origin.y + direction.y * t, origin.z + direction.z * t), transform = collider.transform };
				}
			}
			return hit.transform != null;
		}
	}

	public static class Debug
	{
		// Draws in the editor only.
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public float pitch = 1;
		// The speaker's stand-in.
		public void PlayOneShot(AudioClip clip) => Console.WriteLine(clip.name);
	}

	public class AnimationState { public float speed = 1; }

	public class Animation : Component
	{
		public string playing;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public void Play(string name) => playing = name;
		/// <summary>
		/// An unknown name creates a new state here, while Unity returns null.
		/// </summary>
		public AnimationState this[string name] => states.TryGetValue(name, out var state) ? state : states[name] = new AnimationState();
	}

	public class ParticleEmitter : Component { public bool emit = true; }

	public class TextMesh : Component { public string text; }

	public class GUIText : Component
	{
		public string text;
		public Vector2 pixelOffset;
	}

	public class GUITexture : Component
	{
		public Rect pixelInset;

		public bool HitTest(Vector2 screenPoint) =>
			new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height).Contains(screenPoint);
	}

	public class GUISkin : Object { }

	public class GUIStyle
	{
		public string name;
		public static implicit operator GUIStyle(string name) => new GUIStyle { name = name };
	}

	public static class GUI
	{
		public static GUISkin skin;
		internal static Vector2? click;

		// True in the frame when a mouse click (GUI points, origin top left) falls inside the rect.
		public static bool Button(Rect position, string text, GUIStyle style) => click is Vector2 at && position.Contains(at);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory only and cleared by Scene.Reset, while Unity keeps the values between
		/// runs.
		/// </summary>
		internal static Dictionary<string, int> values = new Dictionary<string, int>();
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
		public static void SetInt(string key, int value) => values[key] = value;
	}

	public static class Application
	{
		// The level a script asked for, -1 while none has been.
		public static int loadedLevel = -1;
		/// <summary>
		/// Only records the index. Unlike Unity, no scene is loaded and the current one keeps
		/// running.
		/// </summary>
		public static void LoadLevel(int index) => loadedLevel = index;
	}

	// The scene and the frame loop: active scene objects are the ones that Find, Raycast and the loop see.
	public static class Scene
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		public static void Reset()
		{
			objects.Clear();
			started.Clear();
			PlayerPrefs.values.Clear();
			Application.loadedLevel = -1;
			Input.held.Clear();
			Input.last.Clear();
			Input.touches = new Touch[0];
			Random.numbers = new System.Random(1);
		}

		// Takes an object and its children out of the scene, as Unity keeps a prefab as an asset or destroys an object.
		public static void TakeOut(GameObject gameObject, bool destroy = false)
		{
			foreach (var g in Tree(gameObject).ToArray())
			{
				objects.Remove(g);
				if (destroy)
				{
					g.destroyed = true;
					g.components.ForEach(c => c.destroyed = true);
				}
			}
		}

		// Start once for each MonoBehaviour of an active scene object, those that Start puts in the scene too.
		public static void Start()
		{
			for (MonoBehaviour[] todo; (todo = Behaviours().Where(started.Add).ToArray()).Length > 0;)
				foreach (var behaviour in todo)
					Call(behaviour, "Start");
		}

		// One frame with that frame's held keys, touch and click.
		public static void Frame(IEnumerable<KeyCode> keys, Vector2? touch, Vector2? click)
		{
			Input.Next(keys, touch);
			GUI.click = click;
			Start();
			foreach (var method in new[] { "Update", "OnGUI" })
				foreach (var behaviour in Behaviours())
					if (behaviour && started.Contains(behaviour))
						Call(behaviour, method);
		}

		internal static GameObject[] Live() => objects.Where(g => g.active).ToArray();

		internal static IEnumerable<GameObject> Tree(GameObject g) => g.transform.children.SelectMany(c => Tree(c.gameObject)).Prepend(g);

		static MonoBehaviour[] Behaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

		static void Call(MonoBehaviour behaviour, string method) =>
			behaviour.GetType().GetMethod(method, Type.EmptyTypes)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
	}
}

namespace UnityScript.Lang
{
	public class Array
	{
		object[] items;
		public int length => items.Length;
		public object this[int index] => items[index];
		public static explicit operator Array(System.Array items) => new Array { items = items.Cast<object>().ToArray() };
	}
}

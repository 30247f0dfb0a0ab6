// Stand-in for the Unity engine (not rebuilt): the called members and a frame loop that runs scripts as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum KeyCode { None, Escape }

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public class Object {
		public string name { get; set; }
		internal bool destroyed;
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }
		/// <summary>
		/// Unlike Unity, destroying a GameObject here marks only that object, not its components or
		/// children.
		/// </summary>
		public static void Destroy(Object o) { Engine.destroys.Add(o); }
		/// <summary>
		/// Unlike Unity, which copies the whole hierarchy and position, the clone gets a new
		/// Transform at the origin, no children, and shallow component copies that keep their
		/// started flag.
		/// </summary>
		public static Object Instantiate(Object original) {
			GameObject from = (GameObject)original;
			GameObject copy = new GameObject(from.name + "(Clone)") { tag = from.tag };
			foreach (Component c in from.components) copy.Attach((Component)c.MemberwiseClone());
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool active = true;
		public readonly Transform transform;
		internal List<Component> components = new List<Component>();
		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public void SetActiveRecursively(bool state) {
			active = state;
			foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Attach((Component)Activator.CreateInstance(type)); }
		internal Component Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			(c as MonoBehaviour)?.Call("Awake");
			return c;
		}
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public void SendMessage(string methodName) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName);
		}
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.active && g.name == name); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.active && g.tag == tag).ToArray(); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Transform : Component {
		public Vector3 position;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Transform parent {
			get { return parentTransform; }
			// Unlike Unity, the old parent keeps this child in its list, and a null parent throws.
			set { parentTransform = value; value.children.Add(this); }
		}
		public void Translate(float x, float y, float z) { position = new Vector3(position.x + x, position.y + y, position.z + z); }
	}

	public class MonoBehaviour : Component {
		internal bool started;
		internal void Call(string methodName) {
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
		}
		public void Invoke(string methodName, float time) { Engine.invokes.Add((Engine.ms + (int)Math.Round(time * 1000), this, methodName)); }
	}

	public class GUITexture : Component {
		public Rect pixelInset;
		public bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	public class Camera : Component {
		public float fov;
		public static Camera mainCamera { get { return GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>(); } }
	}

	public static class Input {
		public static bool mouseDown;
		public static Vector3 mousePosition;
		public static KeyCode keyDown;
		/// <summary>
		/// The button is ignored, unlike Unity, where 0, 1 and 2 are separate buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return mouseDown; }
		public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
	}

	public static class Mathf {
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory, unlike Unity, which saves them to disk.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// The engine's own loop: one Frame() is one rendered frame, 100 ms long.
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		public static event Action sceneLoaded;
		internal static List<Object> destroys = new List<Object>();
		internal static List<(int due, MonoBehaviour target, string method)> invokes = new List<(int, MonoBehaviour, string)>();
		internal static int ms;

		public static void LoadScene() {
			objects.Clear();
			destroys.Clear();
			invokes.Clear();
			ms = 0;
			sceneLoaded?.Invoke();
		}

		public static void Frame() {
			List<MonoBehaviour> live = objects.Where(g => g.active).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in live.Where(s => !s.started)) {
				b.started = true;
				b.Call("Start");
			}
			foreach (MonoBehaviour b in live.Where(u => u.gameObject.active)) b.Call("Update");
			foreach (var i in invokes.Where(i => i.due <= ms).ToList()) {
				invokes.Remove(i);
				i.target.Call(i.method);
			}
			foreach (Object o in destroys) {
				o.destroyed = true;
				objects.Remove(o as GameObject);
			}
			destroys.Clear();
			Input.mouseDown = false;
			Input.keyDown = KeyCode.None;
			ms += 100;
		}
	}
}

// Stand-in for the Unity engine (namespace UnityEngine). The engine can't be had here, so this holds
// only the members the game's scripts call, and a plain player loop that the host (example/) drives:
// it builds a scene through PlayerLoop.sceneBuilder and runs frames with PlayerLoop.Frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Copies a GameObject with its children and components, named "NAME(Clone)".
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject copy = ((GameObject)original).Clone(null);
			copy.name = original.name + "(Clone)";
			PlayerLoop.Awaken(copy);
			return copy;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).keepOnLoad = true;
		}

		public static void Destroy(Object target)
		{
			if (target is Component)
			{
				((Component)target).gameObject.components.Remove((Component)target);
			}
			else
			{
				((GameObject)target).Drop();
			}
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool destroyed;

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			PlayerLoop.roots.Add(transform);
		}

		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public static GameObject Find(string name)
		{
			return PlayerLoop.Find(PlayerLoop.roots, name);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			PlayerLoop.Awaken(this);
		}

		public void SetActiveRecursively(bool value)
		{
			SetActive(value);
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.SetActiveRecursively(value);
			}
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
			{
				if (component is T)
				{
					return (T)component;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds the component whose class has this name.
		/// </summary>
		public Component AddComponent(string className)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(className);
				if (type != null)
				{
					return AddComponent(type);
				}
			}
			return null;
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour)
			{
				PlayerLoop.Awaken(this);
			}
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Calls the method of this name on every script of the object, private ones too.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour)
				{
					PlayerLoop.Send((MonoBehaviour)component, methodName);
				}
			}
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.activeSelf = activeSelf;
			copy.transform.parent = parent;
			copy.transform.position = transform.position;
			copy.transform.localScale = transform.localScale;
			foreach (Component component in components)
			{
				if (!(component is Transform))
				{
					copy.components.Add(component.CopyTo(copy));
				}
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Clone(copy.transform);
			}
			return copy;
		}

		internal void Drop()
		{
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.Drop();
			}
			foreach (Component component in components)
			{
				if (component is MonoBehaviour && ((MonoBehaviour)component).awoken)
				{
					PlayerLoop.Send((MonoBehaviour)component, "OnDestroy");
				}
			}
			destroyed = true;
			(transform.parent != null ? transform.parent.children : PlayerLoop.roots).Remove(transform);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return gameObject.collider; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal Component CopyTo(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				(parentTransform != null ? parentTransform.children : PlayerLoop.roots).Remove(this);
				parentTransform = value;
				(value != null ? value.children : PlayerLoop.roots).Add(this);
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>
		/// The child of this name, active or not.
		/// </summary>
		public Transform FindChild(string name)
		{
			return children.Find(child => child.name == name);
		}
	}

	public class MonoBehaviour : Component
	{
		public bool enabled = true;
		internal bool awoken;
		internal bool started;

		/// <summary>
		/// Calls the method of this name after the delay, in seconds.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			PlayerLoop.invokes.Add(new KeyValuePair<float, Action>(Time.time + time, () => PlayerLoop.Send(this, methodName)));
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Renderer : Component
	{
		public Material[] materials = { new Material() };
	}

	public class Material
	{
		public Color color = Color.white;
	}

	/// <summary>
	/// An orthographic camera: orthographicSize is half the screen's height in world units.
	/// </summary>
	public class Camera : Component
	{
		public static Camera mainCamera;
		public float orthographicSize = 5;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 at = transform.position;
			return new Vector3(at.x + (position.x - Screen.width / 2f) * unit, at.y + (position.y - Screen.height / 2f) * unit, at.z + position.z);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine("log: " + message);
		}
	}

	/// <summary>
	/// Saved values; they last as long as the program runs.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key)
		{
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : 0;
		}

		public static string GetString(string key)
		{
			object value;
			return values.TryGetValue(key, out value) && value is string ? (string)value : "";
		}

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static float dpi = 132;
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = 1 / 30f;
	}

	/// <summary>
	/// The mouse (one touch). The host sets where it is and whether it is pressed for the next frame.
	/// </summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool pressed;
		internal static bool pressedBefore;

		public static bool GetMouseButtonDown(int button) { return pressed && !pressedBefore; }
		public static bool GetMouseButton(int button) { return pressed; }

		public static void SetMouse(Vector3 position, bool isPressed)
		{
			mousePosition = position;
			pressed = isPressed;
		}
	}

	public static class Application
	{
		public static string loadedLevelName = "";

		/// <summary>
		/// Loads the named scene at the start of the next frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			PlayerLoop.levelToLoad = name;
		}
	}

	public static class Resources
	{
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>
		/// The host's part: takes the object out of the scene and keeps it as the prefab of its name.
		/// </summary>
		public static void Register(GameObject prefab)
		{
			PlayerLoop.roots.Remove(prefab.transform);
			prefabs[prefab.name] = prefab;
		}

		/// <summary>
		/// A registered prefab, else the text file of that name in the game's Resources folder.
		/// </summary>
		public static Object Load(string path)
		{
			GameObject prefab;
			if (prefabs.TryGetValue(path, out prefab))
			{
				return prefab;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}

	/// <summary>
	/// The engine's player loop, driven by the host.
	/// </summary>
	public static class PlayerLoop
	{
		internal static List<Transform> roots = new List<Transform>();
		internal static List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
		internal static string levelToLoad;
		static bool loading;

		/// <summary>
		/// The host's part: builds the objects of the named scene, with their fields set.
		/// </summary>
		public static Action<string> sceneBuilder;

		/// <summary>
		/// How many scenes were loaded so far.
		/// </summary>
		public static int levelsLoaded;

		/// <summary>
		/// Every object of the scene, active or not, parents before children.
		/// </summary>
		public static List<GameObject> Objects()
		{
			List<GameObject> all = new List<GameObject>();
			AddObjects(roots, all);
			return all;
		}

		/// <summary>
		/// One frame: a level asked for is loaded, then Start runs on scripts that did not start yet,
		/// Update on every active script, and the invokes that are due.
		/// </summary>
		public static void Frame()
		{
			if (levelToLoad != null)
			{
				Load(levelToLoad);
			}
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in Objects())
			{
				foreach (Component component in go.components)
				{
					if (component is MonoBehaviour)
					{
						scripts.Add((MonoBehaviour)component);
					}
				}
			}
			foreach (MonoBehaviour script in scripts)
			{
				if (IsRunning(script) && !script.started)
				{
					script.started = true;
					Send(script, "Start");
				}
			}
			foreach (MonoBehaviour script in scripts)
			{
				if (IsRunning(script) && script.started)
				{
					Send(script, "Update");
				}
			}
			Time.time += Time.deltaTime;
			List<KeyValuePair<float, Action>> due = invokes.FindAll(call => call.Key <= Time.time + 0.0001f);
			invokes.RemoveAll(call => due.Contains(call));
			foreach (KeyValuePair<float, Action> call in due)
			{
				call.Value();
			}
			Input.pressedBefore = Input.pressed;
		}

		static bool IsRunning(MonoBehaviour script)
		{
			return script.enabled && !script.gameObject.destroyed && script.gameObject.activeInHierarchy;
		}

		static void Load(string name)
		{
			levelToLoad = null;
			foreach (Transform root in roots.ToArray())
			{
				if (!root.gameObject.keepOnLoad)
				{
					root.gameObject.Drop();
				}
			}
			Application.loadedLevelName = name;
			loading = true;
			sceneBuilder(name);
			loading = false;
			levelsLoaded++;
			foreach (Transform root in roots.ToArray())
			{
				Awaken(root.gameObject);
			}
		}

		static void AddObjects(List<Transform> list, List<GameObject> all)
		{
			foreach (Transform t in list)
			{
				all.Add(t.gameObject);
				AddObjects(t.children, all);
			}
		}

		internal static GameObject Find(List<Transform> list, string name)
		{
			foreach (Transform t in list)
			{
				if (t.gameObject.activeSelf)
				{
					GameObject found = t.name == name ? t.gameObject : Find(t.children, name);
					if (found != null)
					{
						return found;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Runs Awake on the scripts of an active object of the scene and its children that did not
		/// wake yet. While a scene is being built nothing wakes, so its fields are set first.
		/// </summary>
		internal static void Awaken(GameObject go)
		{
			Transform root = go.transform;
			while (root.parent != null)
			{
				root = root.parent;
			}
			if (loading || go.destroyed || !go.activeInHierarchy || !roots.Contains(root))
			{
				return;
			}
			foreach (Component component in go.components.ToArray())
			{
				if (component is MonoBehaviour && !((MonoBehaviour)component).awoken)
				{
					((MonoBehaviour)component).awoken = true;
					Send((MonoBehaviour)component, "Awake");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Awaken(child.gameObject);
			}
		}

		/// <summary>
		/// Calls a script's method by name, private ones too; a missing argument is passed as null.
		/// An exception is logged, as the engine does, and the loop goes on.
		/// </summary>
		internal static void Send(MonoBehaviour script, string methodName)
		{
			MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null || script.gameObject.destroyed)
			{
				return;
			}
			try
			{
				method.Invoke(script, new object[method.GetParameters().Length]);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("error: " + e.InnerException);
			}
		}
	}
}

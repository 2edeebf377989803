// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): the
// members the game's scripts call, and the least a host needs to build a scene and run it frame by
// frame (Engine, GameObject's constructor, AddComponent, Transform.SetParent, Input.Press). It draws
// nothing and has no physics or scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float frameTime = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static bool loaded;
		static int frame;

		class Routine
		{
			public IEnumerator body;
			public float wait;
			public int frame;
		}

		// One frame as the engine runs it: Awake and OnEnable for what is new, Start once, Update, then coroutines.
		public static void Step(int frames = 1)
		{
			for (int n = 0; n < frames; n++)
			{
				loaded = true;
				frame++;
				Each(b => { if (!b.awake) b.Enable(); });
				Each(b => { if (!b.started) { b.started = true; b.Call("Start"); } });
				Each(b => b.Call("Update"));
				foreach (var routine in routines.ToList())
				{
					// The margin keeps float rounding from adding a frame to a wait.
					if (routine.frame == frame || (routine.wait -= Time.deltaTime) > 1e-4f)
						continue;
					Advance(routine);
				}
				Input.pressed = null;
			}
		}

		// Runs as many frames as the given seconds of unscaled time take.
		public static void Run(float seconds)
		{
			Step((int)Math.Round(seconds / frameTime));
		}

		// An empty scene, a new save and no ads loaded: the state the engine starts in.
		public static void Reset()
		{
			objects.Clear();
			routines.Clear();
			loaded = false;
			PlayerPrefs.DeleteAll();
			Time.timeScale = 1;
			Input.pressed = null;
			Application.hasQuit = false;
			SceneManagement.SceneManager.loadedScene = null;
			AdSlot.UnloadAll();
		}

		static void Each(Action<MonoBehaviour> call)
		{
			var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>());
			foreach (var behaviour in live.ToList())
				if (behaviour.gameObject.activeInHierarchy)
					call(behaviour);
		}

		internal static void Enable(GameObject o)
		{
			if (!loaded)
				return;
			foreach (var behaviour in o.components.OfType<MonoBehaviour>().ToList())
				behaviour.Enable();
			foreach (var child in o.transform.children.Where(c => c.gameObject.activeSelf).ToList())
				Enable(child.gameObject);
		}

		// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that much scaled time.
		internal static void Start(IEnumerator body)
		{
			Advance(new Routine { body = body });
		}

		static void Advance(Routine routine)
		{
			routines.Remove(routine);
			try
			{
				if (!routine.body.MoveNext())
					return;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return;
			}
			routine.frame = frame;
			routine.wait = routine.body.Current is WaitForSeconds w ? w.seconds : 0;
			routines.Add(routine);
		}

		// Calls the method on each behaviour of the objects, as SendMessage does.
		internal static void Send(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var behaviour in targets.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
				received |= behaviour.Call(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Object
	{
		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectsOfType(typeof(T)).FirstOrDefault();
		}

		// Components of active objects only, in an array of the asked type.
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
			var array = Array.CreateInstance(type, found.Length);
			Array.Copy(found, array, found.Length);
			return (Object[])array;
		}
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy)
				Engine.Enable(this);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.Send(new[] { this }, methodName, value, options);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			var chain = new List<GameObject>();
			for (var t = transform; t != null; t = t.parent)
				chain.Add(t.gameObject);
			Engine.Send(chain, methodName, null, options);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Start(routine);
		}

		internal void Enable()
		{
			if (!awake)
			{
				awake = true;
				Call("Awake");
			}
			Call("OnEnable");
		}

		// Calls the named method, private ones too, with the value when it takes one; one that returns
		// IEnumerator is started as a coroutine. What it throws is logged. False when there is no such method.
		internal bool Call(string name, object value = null)
		{
			var method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			if (method == null)
				return false;
			try
			{
				if (method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null) is IEnumerator routine)
					StartCoroutine(routine);
			}
			catch (Exception e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent { get; private set; }
		public int childCount => children.Count;

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}

		public void Rotate(Vector3 eulers)
		{
			var e = rotation.eulerAngles;
			rotation = Quaternion.Euler(e.x + eulers.x, e.y + eulers.y, e.z + eulers.z);
		}
	}

	public class Collider : Component
	{
	}

	public class AudioSource : Component
	{
		public bool isPlaying { get; private set; }
		bool paused;

		public void Play()
		{
			isPlaying = true;
			paused = false;
		}

		public void Stop()
		{
			isPlaying = paused = false;
		}

		public void Pause()
		{
			paused |= isPlaying;
			isPlaying = false;
		}

		// Resumes paused playback only: a stopped source stays stopped.
		public void UnPause()
		{
			isPlaying |= paused;
			paused = false;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString()
		{
			return $"({x:0.##}, {y:0.##}, {z:0.##})";
		}
	}

	// Kept as Euler angles in degrees, each in [0, 360): enough for the scripts' turns about one axis.
	public struct Quaternion
	{
		public Vector3 eulerAngles { get; private set; }

		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { eulerAngles = new Vector3((x % 360 + 360) % 360, (y % 360 + 360) % 360, (z % 360 + 360) % 360) };
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum KeyCode { Escape }

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime => Engine.frameTime * timeScale;
	}

	public static class Mathf
	{
		public static float Floor(float f)
		{
			return (float)Math.Floor(f);
		}
	}

	// The save, in memory.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			return ints.TryGetValue(key, out int value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}

		public static void DeleteAll()
		{
			ints.Clear();
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
		}
	}

	public static class Application
	{
		// Whether the player quit: there is no process to end.
		public static bool hasQuit { get; internal set; }

		public static void OpenURL(string url)
		{
			Debug.Log("Open URL: " + url);
		}

		public static void Quit()
		{
			hasQuit = true;
			Debug.Log("Application quit");
		}
	}

	public static class Input
	{
		internal static KeyCode? pressed;

		public static bool GetKeyDown(KeyCode key)
		{
			return pressed == key;
		}

		// The player's key press: down during the next frame only.
		public static void Press(KeyCode key)
		{
			pressed = key;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Slider : Component
	{
		public float value;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The scene last asked for: there are no scene files to load.
		public static string loadedScene { get; internal set; }

		public static void LoadScene(string sceneName)
		{
			loadedScene = sceneName;
			Debug.Log("Loading scene " + sceneName);
		}
	}
}

// Plain stand-in for the Unity engine: only the members that src/ and example/ call. Nothing is
// drawn; effects that leave no state print one line, and the host runs the frames (PlayerLoop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only a GameObject can be kept in this stub, and passing a Component throws on the cast.
		/// Unity keeps the component's GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

		public static T[] FindObjectsOfType<T>() => PlayerLoop.objects.Where(obj => obj.activeInHierarchy).SelectMany(obj => obj.components).OfType<T>().ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => PlayerLoop.Start(this, routine);
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			PlayerLoop.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool Kept => kept || transform.parent != null && transform.parent.gameObject.Kept;

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Only the flag changes here. Unity's SetActive also calls OnDisable or OnEnable on the
		/// object's scripts.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		/// <summary>
		/// The name is compared whole here. Unity treats a name containing '/' as a path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(obj => obj.activeInHierarchy && obj.name == name);

		public static GameObject FindGameObjectWithTag(string tag) => PlayerLoop.objects.FirstOrDefault(obj => obj.activeInHierarchy && obj.tag == tag);

		/// <summary>
		/// Children are left in place, and only OnDisable runs. Unity destroys the children along
		/// with the object and also calls OnDestroy.
		/// </summary>
		internal void Destroy()
		{
			PlayerLoop.objects.Remove(this);
			PlayerLoop.routines.RemoveAll(routine => routine.owner.gameObject == this);
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
				PlayerLoop.Call(behaviour, "OnDisable");
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Transform GetChild(int index) => children[index];

		public IEnumerator GetEnumerator() => children.GetEnumerator();
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public override string ToString() => $"({x}, {y})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0, 0, 0);

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public bool mute;

		public void PlayOneShot(AudioClip clip)
		{
			if (!mute)
				Console.WriteLine("sound: " + clip.name);
		}
	}

	public class ParticleSystem : Component
	{
		public void Play() => Console.WriteLine("particles: " + gameObject.name);
	}

	public class Animator : Behaviour
	{
		public string state;

		public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
	}

	public class RectOffset
	{
		public int right, top, bottom;

		public override string ToString() => $"(right {right}, top {top}, bottom {bottom})";
	}

	// The game's art is not shipped: every asset is a blank placeholder named by its path.
	public static class Resources
	{
		/// <summary>
		/// Any path yields an object here. Unity returns null when nothing exists at the path.
		/// </summary>
		public static T Load<T>(string path) where T : Object, new() => new T { name = path };

		public static ResourceRequest LoadAsync<T>(string path) where T : Object, new() => new ResourceRequest { asset = Load<T>(path) };
	}

	public class ResourceRequest
	{
		public bool isDone = true;
		public Object asset;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	// The engine's player loop, driven by the host: Boot starts a game, Frame runs one frame.
	public static class PlayerLoop
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wakeAt;
			public int frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static float time;
		static int frame;

		// Ends the game that runs, sets the build list and loads its scene 0 in the next frame.
		public static void Boot(params (string name, Action build)[] buildList)
		{
			foreach (GameObject obj in objects.ToArray())
				obj.Destroy();
			routines.Clear();
			time = 0;
			SceneManager.buildList = buildList;
			SceneManager.LoadScene(0);
		}

		public static void Frame(float seconds)
		{
			frame++;
			time += seconds;
			SceneManager.LoadPending();
			foreach (MonoBehaviour behaviour in objects.ToArray().SelectMany(obj => obj.components).OfType<MonoBehaviour>())
				if (!behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			foreach (Routine routine in routines.ToArray())
				if (routine.frame != frame && routine.wakeAt <= time)
					Step(routine);
		}

		internal static void Start(MonoBehaviour owner, IEnumerator steps)
		{
			Routine routine = new Routine { owner = owner, steps = steps };
			routines.Add(routine);
			Step(routine);
		}

		// Runs a coroutine to its next yield: null waits one frame, WaitForSeconds its game time.
		static void Step(Routine routine)
		{
			routine.frame = frame;
			bool more = false;
			Safe(() => more = routine.steps.MoveNext());
			if (!more)
				routines.Remove(routine);
			else
				routine.wakeAt = time + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
		}

		internal static void Call(MonoBehaviour behaviour, string method) =>
			Safe(() => behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null));

		// As in the engine, a script's exception is printed and the game goes on.
		internal static void Safe(Action action)
		{
			try { action(); }
			catch (Exception e) { Console.WriteLine(e); }
		}
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> calls = new List<Action>();

		public void AddListener(Action call) => calls.Add(call);

		public void Invoke()
		{
			foreach (Action call in calls.ToArray())
				PlayerLoop.Safe(call);
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public bool interactable = true;
		public readonly Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class ScrollRect : Behaviour
	{
		// Nothing scrolls in the stand-in, so there is no movement to stop.
		public void StopMovement() { }
	}

	public class GridLayoutGroup : Behaviour
	{
		public RectOffset padding = new RectOffset();
		public Vector2 cellSize, spacing;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		internal static (string name, Action build)[] buildList;
		static Scene activeScene;
		static int? pending;

		public static Scene GetActiveScene() => activeScene;

		// Takes effect at the start of the next frame, as in the engine.
		public static void LoadScene(int buildIndex) => pending = buildIndex;

		// The active scene's objects go, but those kept with DontDestroyOnLoad; the new scene is built,
		// then its scripts get Awake, OnEnable and sceneLoaded.
		internal static void LoadPending()
		{
			if (pending is not int index)
				return;
			pending = null;
			foreach (GameObject obj in PlayerLoop.objects.ToArray())
				if (!obj.Kept)
					obj.Destroy();
			int before = PlayerLoop.objects.Count;
			activeScene = new Scene { name = buildList[index].name };
			buildList[index].build();
			List<MonoBehaviour> added = PlayerLoop.objects.Skip(before).SelectMany(obj => obj.components).OfType<MonoBehaviour>().ToList();
			// Scripts on inactive objects get Awake here too. Unity holds Awake back until the
			// object is first activated.
			added.ForEach(behaviour => PlayerLoop.Call(behaviour, "Awake"));
			added.ForEach(behaviour => PlayerLoop.Call(behaviour, "OnEnable"));
			Console.WriteLine("scene loaded: " + activeScene.name);
			PlayerLoop.Safe(() => sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single));
		}
	}
}

// Stand-in of the Unity engine for running these scripts here: the scene, the frame loop and its
// plain physics, driven by the host (player/ or a test), with time, input and the application.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static int frame;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		// Builds a level; Application.LoadLevel calls it.
		public static Action<int> loader;
		// What the last OnGUI pass drew.
		public static List<Draw> draws = new List<Draw>();
		internal static List<Draw> drawing = new List<Draw>();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static GameObject[] Live() => objects.Where(g => g.activeInHierarchy).ToArray();

		// Takes a prefab out of the scene: it is then only a source for Instantiate.
		public static GameObject Prefab(GameObject go)
		{
			Remove(go);
			return go;
		}

		internal static void Remove(GameObject go)
		{
			go.inScene = false;
			objects.Remove(go);
			foreach (Transform child in go.transform)
				Remove(child.gameObject);
		}

		internal static void Load(int level)
		{
			foreach (var go in objects)
				go.inScene = false;
			objects.Clear();
			touching.Clear();
			loader(level);
		}

		// One frame: Start, Update, due coroutines and invokes, a physics step, then OnGUI.
		public static void Frame(float dt)
		{
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			Time.now += Time.deltaTime;
			foreach (var b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			Call("Update");
			foreach (var b in Behaviours())
				foreach (var routine in b.routines.ToArray())
					if (routine.Due && Live(b))
						routine.Step();
			Physics(Time.deltaTime);
			drawing = new List<Draw>();
			foreach (var b in Behaviours())
			{
				GUI.matrix = default;
				if (b.started && Live(b))
					Send(b, "OnGUI");
			}
			draws = drawing;
			Input.up = false;
		}

		// The host's app switch: OnApplicationPause(paused) to every behaviour.
		public static void Pause(bool paused)
		{
			foreach (var b in Behaviours())
				Send(b, "OnApplicationPause", paused);
		}

		// Input the host sets for the frames that follow: a tap, a held pointer, its release.
		public static void Tap(Vector2 at) { Input.pointer = at; Input.held = false; Input.up = true; }
		public static void Hold(Vector2 at) { Input.pointer = at; Input.held = true; }
		public static void Release() { Input.up = Input.held; Input.held = false; }

		static MonoBehaviour[] Behaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToArray();

		static bool Live(MonoBehaviour b) => b.gameObject.inScene && b.gameObject.activeInHierarchy && b.enabled;

		static void Call(string method)
		{
			foreach (var b in Behaviours())
				if (b.started && Live(b))
					Send(b, method);
		}

		// Calls a method of that name and those arguments, private too; false when there is none.
		internal static bool Send(object target, string method, params object[] args)
		{
			var found = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				null, args.Select(a => a.GetType()).ToArray(), null);
			if (found == null)
				return false;
			try
			{
				found.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
			return true;
		}

		// Moves the bodies, then sends OnCollisionEnter to both sides of each overlap that begins.
		static void Physics(float dt)
		{
			foreach (var go in Live())
				go.rigidbody?.Step(dt);
			var colliders = Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || (a.rigidbody == null && b.rigidbody == null) || !a.Overlaps(b, out Vector3 point))
						continue;
					now.Add((a, b));
					if (touching.Contains((a, b)))
						continue;
					foreach (var (self, other) in new[] { (a, b), (b, a) })
						foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
							Send(behaviour, "OnCollisionEnter", new Collision { collider = other, contacts = new[] { new ContactPoint { point = point } } });
				}
			touching = now;
		}
	}

	public static class Time
	{
		internal static double now;
		public static float timeScale = 1;
		public static float time => (float)now;
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public enum RuntimePlatform { LinuxEditor, Android }

	public static class Application
	{
		public static bool isEditor;
		public static RuntimePlatform platform;

		public static void LoadLevel(int index) => Engine.Load(index);
	}

	public enum KeyCode { A, B }
	public enum TouchPhase { Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
	}

	// A tap or a release is seen in one frame; a held pointer in every frame until it is released.
	// On a device the pointer is a touch, in the editor the mouse.
	public static class Input
	{
		internal static Vector2 pointer;
		internal static bool held, up;

		public static Touch[] touches => Application.isEditor || !(held || up) ? new Touch[0]
			: new[] { new Touch { phase = up ? TouchPhase.Ended : TouchPhase.Stationary } };

		public static bool GetMouseButtonUp(int button) => Application.isEditor && up;

		public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}

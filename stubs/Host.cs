// Stand-in for the Unity player (UnityEngine): the frame loop, messages, Invoke timers, scenes, input,
// prefs and the little of Application and Debug that src/ calls. Host is the stand-in's own door for the
// example, doing the editor's and the player's part: register and open scenes, run a frame, press keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<Timer> timers = new List<Timer>();
		internal static readonly HashSet<GameObject> doomed = new HashSet<GameObject>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string next;
		public static string scene { get; private set; }

		internal class Timer
		{
			public MonoBehaviour target;
			public string method;
			public float due, rate;
		}

		public static void AddScene(string name, Action build) => scenes[name] = build;

		// Scene names match without regard to case, as in Unity.
		public static void Open(string name)
		{
			if (!scenes.TryGetValue(name, out var build))
			{
				Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded");
				return;
			}
			scene = scenes.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
			next = null;
			roots.Clear();
			timers.Clear();
			doomed.Clear();
			Physics2D.touching.Clear();
			build();
		}

		public static void Press(KeyCode key)
		{
			held.Add(key);
			pressed.Add(key);
		}

		public static void Release(KeyCode key)
		{
			held.Remove(key);
			released.Add(key);
		}

		// One frame of 0.02 s.
		public static void Frame()
		{
			// Every frame lasts 0.02 s scaled by timeScale and runs FixedUpdate exactly once,
			// unlike Unity, where deltaTime follows real frame times and FixedUpdate may run
			// several times or not at all in a frame.
			Time.deltaTime = 0.02f * Time.timeScale;
			for (List<MonoBehaviour> fresh; (fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0;)
			{
				foreach (var b in fresh)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			if (Time.timeScale > 0)
			{
				SendAll("FixedUpdate");
				Physics2D.Step();
			}
			SendAll("Update");
			Time.time += Time.deltaTime;
			foreach (var t in timers.Where(t => t.due <= Time.time).OrderBy(t => t.due).ToList())
			{
				if (!timers.Contains(t))
				{
					continue;
				}
				if (t.rate > 0)
				{
					t.due += t.rate;
				}
				else
				{
					timers.Remove(t);
				}
				Send(t.target, t.method);
			}
			foreach (var go in doomed)
			{
				(go.transform.parent?.children ?? roots).Remove(go.transform);
				foreach (var g in Walk(new List<Transform> { go.transform }, false))
				{
					g.destroyed = true;
				}
			}
			timers.RemoveAll(t => t.target.gameObject.destroyed);
			doomed.Clear();
			pressed.Clear();
			released.Clear();
			if (next != null)
			{
				Open(next);
			}
		}

		public static IEnumerable<GameObject> All() => Walk(roots, false);
		internal static IEnumerable<GameObject> Active() => Walk(roots, true);

		static IEnumerable<GameObject> Walk(List<Transform> level, bool activeOnly)
		{
			foreach (var t in level.ToList())
			{
				if (activeOnly && !t.gameObject.activeSelf)
				{
					continue;
				}
				yield return t.gameObject;
				foreach (var g in Walk(t.children, activeOnly))
				{
					yield return g;
				}
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled);

		static void SendAll(string message)
		{
			foreach (var b in Behaviours().Where(b => b.started).ToList())
			{
				if (b.enabled && b.gameObject.activeInHierarchy)
				{
					Send(b, message);
				}
			}
		}

		// Messages are called by name, private methods too; an exception is logged and the frame goes on.
		internal static void Send(MonoBehaviour b, string message, params object[] args)
		{
			if (!methods.TryGetValue((b.GetType(), message), out var method))
			{
				method = methods[(b.GetType(), message)] = b.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			}
			try
			{
				method?.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
		public static float time;
	}

	/// <summary>
	/// Six keys only, unlike Unity's KeyCode, which has many more, with other numbers (Space is 32
	/// there); the keydown command lists just these six.
	/// </summary>
	public enum KeyCode { Space, UpArrow, LeftArrow, RightArrow, A, D }

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Host.held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => Host.pressed.Contains(key);
		public static bool GetKeyUp(KeyCode key) => Host.released.Contains(key);
	}

	// Ints in memory; Save writes them to the file that Load (the start's) names.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
		static string file;

		public static void Load(string path)
		{
			file = path;
			prefs.Clear();
			foreach (var line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
			{
				var pair = line.Split('=');
				prefs[pair[0]] = int.Parse(pair[1]);
			}
		}

		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static int GetInt(string key) => prefs.TryGetValue(key, out int value) ? value : 0;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void Save() => File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
	}

	public static class Application
	{
		/// <summary>
		/// Only prints the address, unlike Unity, which opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
	}

	public static class Debug
	{
		/// <summary>
		/// Draws nothing, unlike Unity, which draws the ray in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	public class WaitForEndOfFrame
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The load happens at the end of the frame.
		public static void LoadScene(string sceneName) => Host.next = sceneName;
	}
}

// Stand-in for the Unity player: runs the frame loop of the engine stand-in and, as a console player,
// reads commands from standard input (click, key, type, answer, wait, screen, look, prefs, load, quit).
// Scenes are not files here: a host registers a builder for each scene name.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
	public static partial class Player
	{
		public static TextWriter Out = Console.Out;
		public static bool Quitted;
		static bool realTime;
		static readonly Stopwatch clock = new Stopwatch();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

		public static void Register(string scene, Action build) { builders[scene] = build; }

		// Takes an object and its children out of the scene: a prefab, copied into the scene by Instantiate.
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject g in World.Tree(go))
			{
				g.inScene = false;
				World.objects.Remove(g);
				foreach (Component c in g.components) World.components.Remove(c);
			}
			return go;
		}

		public static void Reset()
		{
			World.Clear();
			SceneManager.active = "";
			SceneManager.pending = null;
			Quitted = false;
			Time.time = 0;
			World.frame = 0;
			Input.keys.Clear();
			Input.mouseDown = false;
			Input.pointerObject = null;
			Input.location = new LocationService();
			AudioListener.volume = 1f;
			PlayerPrefs.Reset();
			NativeDialogs.Instance.Reset();
			GoogleMobileAds.Api.RewardBasedVideoAd.Instance.Reset();
		}

		// Loads a scene at once: every object goes, the builder makes the new ones, then they get Awake, Main, OnEnable.
		public static void Load(string scene)
		{
			SceneManager.pending = null;
			World.Clear();
			// The objects are already cleared by this point, so a scene with no builder leaves an
			// empty world, whereas Unity keeps the current scene when a load fails.
			if (!builders.TryGetValue(scene, out Action build))
			{
				Debug.LogError("Scene '" + scene + "' couldn't be loaded: no builder is registered for it");
				return;
			}
			SceneManager.active = scene;
			World.building = true;
			try { build(); }
			finally { World.building = false; }
			foreach (Component c in World.components.ToList()) World.Awaken(c);
		}

		// One frame: Starts, input, physics, Updates, invokes, coroutines, then destroys and a pending scene load.
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !Quitted; i++) Frame(null);
		}

		public static void Wait(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end - 0.0001f && !Quitted) Frame(null);
		}

		static void Frame(Action input)
		{
			World.frame++;
			Time.time += Time.deltaTime;
			World.RunStarts();
			if (input != null) input();
			// Physics is one call per frame here, whereas Unity steps physics on its fixed
			// timestep, zero or more times a frame depending on elapsed time.
			World.RunPhysics();
			World.RunUpdates();
			World.RunInvokes();
			World.RunCoroutines();
			World.RunDestroys();
			if (SceneManager.pending != null) Load(SceneManager.pending);
			Input.keys.Clear();
			Input.mouseDown = false;
			if (realTime)
			{
				long due = (long)(World.frame * 1000 / 30.0);
				long now = clock.ElapsedMilliseconds;
				if (due > now) Thread.Sleep((int)(due - now));
			}
		}

		// An object by name or by the end of its path (a/b); among several, an active one not under a
		// hidden canvas, the newest first.
		public static GameObject Named(string name)
		{
			return World.objects.Where(g => g.inScene && (g.name == name || Path(g) == name || Path(g).EndsWith("/" + name)))
				.OrderBy(g => g.activeInHierarchy ? 0 : 1).ThenBy(g => Shown(g) ? 0 : 1)
				.ThenByDescending(g => World.objects.IndexOf(g)).FirstOrDefault();
		}

		public static void PointerDown(GameObject go)
		{
			Frame(() =>
			{
				Input.mouseDown = true;
				Input.pointerObject = go;
				// This is the object's world position, whereas Unity's Input.mousePosition is in
				// screen pixels.
				Input.mousePosition = go.transform.position;
				Mouse(go, "OnMouseDown");
			});
		}

		public static void PointerUp(GameObject go)
		{
			Frame(() =>
			{
				Mouse(go, "OnMouseUp");
				Button button = go.GetComponent<Button>();
				Toggle toggle = go.GetComponent<Toggle>();
				try
				{
					// The click fires with no raycast, so a button covered by another element
					// still gets clicked, unlike with Unity's event system.
					if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
					if (toggle != null && toggle.enabled && toggle.interactable) toggle.isOn = !toggle.isOn;
				}
				catch (Exception e) { Debug.LogError(e.GetType().Name + " in a click on " + go.name + ": " + e.Message); }
			});
		}

		/// <summary>
		/// Unity sends OnMouseDown and OnMouseUp only when a collider on the object is under the
		/// pointer; here every enabled, undestroyed MonoBehaviour on an active object gets them,
		/// with no hit test.
		/// </summary>
		static void Mouse(GameObject go, string message)
		{
			if (!go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				if (mb.enabled && !mb.destroyed) World.Call(mb, message);
		}

		// Runs one console command and returns what it printed.
		public static string Do(string command)
		{
			TextWriter previous = Out;
			StringWriter capture = new StringWriter();
			Out = capture;
			try { Execute(command); }
			finally { Out = previous; }
			previous.Write(capture.ToString());
			return capture.ToString();
		}

		static void Execute(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return;
			int space = line.IndexOf(' ');
			string verb = space < 0 ? line : line.Substring(0, space);
			string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
			GameObject go;
			switch (verb)
			{
				case "click":
					go = Named(rest);
					if (go == null || !go.activeInHierarchy) { Out.WriteLine("no active object " + rest); return; }
					PointerDown(go);
					PointerUp(go);
					break;
				case "key":
					KeyCode key;
					if (!Enum.TryParse(rest, true, out key)) { Out.WriteLine("no key " + rest); return; }
					Frame(() => Input.keys.Add(key));
					break;
				case "type":
					int cut = rest.IndexOf(' ');
					string text = cut < 0 ? "" : rest.Substring(cut + 1);
					go = Named(cut < 0 ? rest : rest.Substring(0, cut));
					if (go == null) { Out.WriteLine("no object " + rest); return; }
					if (go.GetComponent<InputField>() != null) go.GetComponent<InputField>().text = text;
					else if (go.GetComponent<Text>() != null) go.GetComponent<Text>().text = text;
					break;
				case "answer":
					if (!NativeDialogs.Instance.Answer(rest)) Out.WriteLine("no message box with " + rest);
					Frame(null);
					break;
				case "wait":
					Wait(float.Parse(rest, CultureInfo.InvariantCulture));
					break;
				case "screen":
					Screen();
					break;
				case "look":
					go = Named(rest);
					if (go == null) Out.WriteLine("no object " + rest);
					else Look(go);
					break;
				case "prefs":
					foreach (KeyValuePair<string, string> pair in PlayerPrefs.Entries()) Out.WriteLine(pair.Key + " = " + pair.Value);
					break;
				case "load":
					SceneManager.LoadScene(rest);
					Frame(null);
					break;
				case "quit":
					Quitted = true;
					break;
				default:
					Out.WriteLine("unknown command " + verb);
					break;
			}
		}

		static string Path(GameObject go)
		{
			return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
		}

		// Not under a disabled canvas nor a transparent canvas group.
		static bool Shown(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				Canvas canvas = t.GetComponent<Canvas>();
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (canvas != null && !canvas.enabled) return false;
				if (group != null && group.alpha <= 0) return false;
			}
			return true;
		}

		static string Visible(GameObject go)
		{
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled && text.text != "" && text.color.a > 0) return text.text;
			GUIText gui = go.GetComponent<GUIText>();
			if (gui != null && gui.enabled && gui.text != "" && gui.color.a > 0) return gui.text;
			return null;
		}

		static void Screen()
		{
			Out.WriteLine("scene " + SceneManager.GetActiveScene().name);
			if (NativeDialogs.Instance.Open != null) Out.WriteLine(NativeDialogs.Instance.Open);
			List<GameObject> shown = World.objects.Where(g => g.inScene && g.activeInHierarchy && Shown(g)).ToList();
			Func<GameObject, bool> inDialog = g =>
			{
				for (Transform t = g.transform; t != null; t = t.parent) if (t.gameObject.tag == "dialog") return true;
				return false;
			};
			foreach (GameObject g in shown.Where(inDialog).Concat(shown.Where(g => !inDialog(g))))
			{
				string text = Visible(g);
				if (text != null) Out.WriteLine(Path(g) + ": " + text.Replace("\n", "\\n"));
			}
		}

		static void Look(GameObject go)
		{
			Out.WriteLine(Path(go) + (go.activeInHierarchy ? " (active)" : " (inactive)") + " tag " + go.tag + " at " + go.transform.position);
			foreach (Component c in go.components)
			{
				if (c is Transform) continue;
				List<string> state = new List<string>();
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					object value = f.GetValue(c);
					if (value is string || value is bool || value is int || value is float || value is Color || value is Sprite || value == null && f.FieldType == typeof(Sprite))
						state.Add(f.Name + "=" + (value ?? "null"));
				}
				foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (p.PropertyType == typeof(bool) && p.GetIndexParameters().Length == 0) state.Add(p.Name + "=" + p.GetValue(c));
				Out.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", state));
			}
		}

		// The console player: frames in real time, about 30 a second, and one command a line from input.
		public static void Run(string startScene, TextReader input)
		{
			realTime = true;
			clock.Restart();
			World.frame = 0;
			BlockingCollection<string> lines = new BlockingCollection<string>();
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = input.ReadLine()) != null) lines.Add(line);
				lines.CompleteAdding();
			}) { IsBackground = true };
			reader.Start();
			Load(startScene);
			while (!Quitted)
			{
				if (lines.TryTake(out string line))
				{
					Execute(line);
					continue;
				}
				if (lines.IsCompleted) break;
				Frame(null);
			}
			Out.Flush();
		}
	}
}

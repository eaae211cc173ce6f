// Stand-in for the Unity engine runtime (objects, components, lifecycle messages, coroutines, invokes,
// scenes, input, physics, audio): only what the game's scripts call, each doing its real work.
// The frame loop and the console player that drive it are in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName;

		public virtual string name
		{
			get { return objName; }
			set { objName = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && IsNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Returns just the name here, whereas Unity's Object.ToString also appends the type in
		/// parentheses.
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			World.destroyQueue.Add(obj);
		}

		/// <summary>
		/// This stub casts the original to GameObject, so passing a component throws
		/// InvalidCastException, whereas Unity clones the component's game object and returns the
		/// matching component; the rotation argument is also ignored here, while Unity applies it.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject copy = World.Clone((GameObject)(Object)original);
			copy.transform.position = position;
			World.Activate(copy);
			return copy as T;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return World.components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene = true;
		internal bool active = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			World.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject gameObject { get { return this; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			List<GameObject> was = World.Tree(this).Where(g => g.activeInHierarchy).ToList();
			active = value;
			if (!inScene || World.building) return;
			if (value) World.Activate(this);
			else World.Deactivate(was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			World.components.Add(c);
			if (inScene && !World.building && activeInHierarchy) World.Awaken(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }

		public static GameObject Find(string name)
		{
			return World.objects.FirstOrDefault(g => g.name == name && g.inScene && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return World.objects.Where(g => g.tag == tag && g.inScene && g.activeInHierarchy).ToArray();
		}

		public void SendMessage(string method) { World.Send(new[] { this }, method, null); }
		public void SendMessage(string method, object value) { World.Send(new[] { this }, method, value); }
		public void BroadcastMessage(string method) { World.Send(World.Tree(this), method, null); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public void SendMessage(string method) { gameObject.SendMessage(method); }
		public void BroadcastMessage(string method) { gameObject.BroadcastMessage(method); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float resumeAt;
		internal int resumeFrame;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = this };
			co.stack.Push(routine);
			World.coroutines.Add(co);
			World.Resume(co);
			return co;
		}

		public void Invoke(string method, float time) { World.invokes.Add(new World.Invocation { owner = this, method = method, at = Time.time + time, rate = -1 }); }

		public void InvokeRepeating(string method, float time, float rate)
		{
			World.invokes.Add(new World.Invocation { owner = this, method = method, at = Time.time + time, rate = rate });
		}

		public void CancelInvoke() { World.invokes.RemoveAll(i => i.owner == this); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public void SetParent(Transform p)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
		}

		/// <summary>
		/// World position here is the parent's position plus the local offset, ignoring parent
		/// rotation and scale, which Unity's Transform.position takes into account.
		/// </summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public int childCount { get { return children.Count(c => !c.gameObject.destroyed); } }
		public Transform GetChild(int index) { return children.Where(c => !c.gameObject.destroyed).ElementAt(index); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part && !c.gameObject.destroyed);
				if (t == null) return null;
			}
			return t;
		}

		public void Rotate(float x, float y, float z) { eulerAngles = eulerAngles + new Vector3(x, y, z); }
	}

	/// <summary>
	/// In Unity, RectTransform derives from Transform; here it is a separate component whose
	/// position properties forward to the object's Transform.
	/// </summary>
	public class RectTransform : Component
	{
		public Vector3 localPosition { get { return transform.localPosition; } set { transform.localPosition = value; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(g => g.GetComponent<Camera>() != null);
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		/// <summary>
		/// Both conversions return their input unchanged in this stub, whereas Unity projects
		/// through the camera into 0..1 viewport or world coordinates.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position) { return position; }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public class Collider : Component { }
	public class BoxCollider : Collider { }
	public class Collider2D : Behaviour { public bool isTrigger; }

	public class Rigidbody : Component
	{
		internal float velocity;
		internal bool landed;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		// The pointer is on the object last clicked; the hit is its 2D collider, if it has an active one.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			// Origin and direction are ignored in this stub; unlike Unity, nothing is cast along a
			// ray.
			GameObject on = Input.pointerObject;
			return new RaycastHit2D { collider = on != null && on.activeInHierarchy ? on.GetComponent<Collider2D>() : null };
		}
	}

	public enum KeyCode { None, Escape }

	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

	public struct LocationInfo
	{
		public float latitude;
		public float longitude;
	}

	// The phone's GPS: setting LOCATION=lat,lon makes it enabled and Running after Start() with that
	// position; LOCATION=fail enabled but Failed; unset, not enabled by the user.
	public class LocationService
	{
		public LocationServiceStatus status = LocationServiceStatus.Stopped;
		public LocationInfo lastData;

		static string Setting { get { return Environment.GetEnvironmentVariable("LOCATION"); } }

		public bool isEnabledByUser { get { return !string.IsNullOrEmpty(Setting); } }

		/// <summary>
		/// The status becomes Running or Failed at once in this stub, whereas Unity reports
		/// Initializing first and finishes asynchronously.
		/// </summary>
		public void Start()
		{
			if (!isEnabledByUser) return;
			string[] parts = Setting.Split(',');
			float lat, lon;
			if (parts.Length == 2 && float.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out lat)
				&& float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out lon))
			{
				lastData = new LocationInfo { latitude = lat, longitude = lon };
				status = LocationServiceStatus.Running;
			}
			else status = LocationServiceStatus.Failed;
		}

		public void Stop() { status = LocationServiceStatus.Stopped; }
	}

	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool mouseDown;
		internal static GameObject pointerObject;
		public static Vector3 mousePosition;
		public static LocationService location = new LocationService();

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// Only button 0 can ever report a press here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
	}

	public static class Time
	{
		public static float deltaTime = 1f / 30f;
		public static float time;
	}

	public static class Application
	{
		public static void Quit() { Player.Quitted = true; }
		/// <summary>
		/// Writes the URL to the player's output instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Player.Out.WriteLine("[url] " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Writes a line to the player's output rather than playing audio, and only when the
		/// listener volume is above zero.
		/// </summary>
		public void Play()
		{
			if (AudioListener.volume > 0) Player.Out.WriteLine("[sound] " + name);
		}

		public void Stop() { }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public static class Resources
	{
		/// <summary>
		/// An empty body here, whereas Unity frees unused assets and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = new Color(1, 1, 1, 1);
		public Sprite sprite;
		public int sortingOrder;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Color color = new Color(1, 1, 1, 1);
		public int fontSize;
	}

	public class Canvas : Behaviour { }

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	// The world: every object of the loaded scene, the lifecycle, coroutines, invokes, messages and physics.
	internal static class World
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
		internal static bool building;
		internal static int frame;

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
			public float rate;
		}

		internal static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> list = new List<GameObject> { root };
			foreach (Transform child in root.transform.children.ToList()) list.AddRange(Tree(child.gameObject));
			return list;
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo Method(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				methods[key] = m;
			}
			return m;
		}

		// Calls a message by name; one that returns IEnumerator runs as a coroutine; an exception is logged.
		internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = withArg ? Method(mb.GetType(), name, 1) ?? Method(mb.GetType(), name, 0) : Method(mb.GetType(), name, 0);
			if (m == null) return false;
			withArg = m.GetParameters().Length == 1;
			try
			{
				object result = m.Invoke(mb, withArg ? new[] { arg } : null);
				if (result is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { LogException(mb, name, e.InnerException); }
			return true;
		}

		internal static void LogException(MonoBehaviour mb, string name, Exception e)
		{
			Debug.LogError(e.GetType().Name + " in " + mb.GetType().Name + "." + name + " (" + mb.name + "): " + e.Message);
		}

		internal static void Send(IEnumerable<GameObject> targets, string method, object value, bool quiet = false)
		{
			bool received = false;
			foreach (GameObject go in targets.ToList())
			{
				if (!go.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
					if (!mb.destroyed && Call(mb, method, value, value != null)) received = true;
			}
			if (!received && !quiet) Debug.Log("SendMessage " + method + " has no receiver!");
		}

		internal static void Awaken(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
				Call(mb, "Main");
				if (!mb.started) pendingStarts.Add(mb);
			}
			if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		// Sends the activation messages to every component under root that is now active, in the order they were added.
		internal static void Activate(GameObject root)
		{
			HashSet<GameObject> tree = new HashSet<GameObject>(Tree(root));
			foreach (Component c in components.ToList())
				if (tree.Contains(c.gameObject) && c.gameObject.activeInHierarchy) Awaken(c);
		}

		internal static void Deactivate(List<GameObject> was)
		{
			foreach (GameObject go in was)
			{
				if (go.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				{
					if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
					coroutines.RemoveAll(co => co.owner == mb);
				}
			}
		}

		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy = CloneTree(original, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			building = wasBuilding;
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.SetParent(parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components)
				if (!(c is Transform)) map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in original.transform.children) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// Every field is copied, private non-serialized ones included, whereas Unity's Instantiate
		/// copies only serialized fields; UnityEvents become fresh empty instances, so listeners
		/// set in the original are not carried over as Unity would carry over its persistent ones;
		/// eulerAngles is never copied in CloneTree, unlike Unity's rotation.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "gameObject" || f.Name == "awoken" || f.Name == "started") continue;
					object value = f.GetValue(from);
					if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
					else if (value is Events.UnityEventBase) value = Activator.CreateInstance(value.GetType());
					f.SetValue(to, value);
				}
		}

		internal static void Resume(Coroutine co)
		{
			MonoBehaviour mb = co.owner;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					LogException(mb, "coroutine", e);
					co.stack.Clear();
					break;
				}
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.resumeFrame = frame + 1;
				co.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0;
				return;
			}
			coroutines.Remove(co);
		}

		// The next frame, and for a WaitForSeconds once its time has come.
		static bool Ready(Coroutine co)
		{
			return frame >= co.resumeFrame && Time.time >= co.resumeAt - 0.0001f;
		}

		internal static void RunStarts()
		{
			foreach (MonoBehaviour mb in pendingStarts.ToList())
			{
				if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				pendingStarts.Remove(mb);
				mb.started = true;
				Call(mb, "Start");
			}
			pendingStarts.RemoveAll(mb => mb.destroyed);
		}

		internal static void RunUpdates()
		{
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour mb && mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && mb.gameObject.inScene)
					Call(mb, "Update");
		}

		internal static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToList())
			{
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (Time.time < inv.at - 0.0001f || !inv.owner.gameObject.activeInHierarchy || !invokes.Contains(inv)) continue;
				if (inv.rate < 0) invokes.Remove(inv);
				else inv.at += Math.Max(inv.rate, Time.deltaTime);
				Call(inv.owner, inv.method);
			}
		}

		internal static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (!coroutines.Contains(co)) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				if (Ready(co)) Resume(co);
			}
		}

		// A falling body (an active object with a Rigidbody) drops by gravity until it meets an object with a
		// collider below it; then both get OnCollisionEnter.
		internal static void RunPhysics()
		{
			foreach (Rigidbody body in components.OfType<Rigidbody>().ToList())
			{
				if (body.destroyed || body.landed || !body.gameObject.activeInHierarchy) continue;
				Vector3 before = body.transform.position;
				// Motion here is along y only, and the hit test compares transform heights with no
				// collider shapes or sizes, unlike Unity's 3D physics.
				body.velocity -= 9.81f * Time.deltaTime;
				Vector3 after = before;
				after.y = before.y + body.velocity * Time.deltaTime;
				Collider hit = components.OfType<Collider>().FirstOrDefault(c => !c.destroyed && c.gameObject != body.gameObject
					&& c.gameObject.activeInHierarchy && c.transform.position.y <= before.y && c.transform.position.y >= after.y);
				if (hit != null)
				{
					after.y = hit.transform.position.y;
					body.landed = true;
				}
				body.transform.position = after;
				if (hit == null) continue;
				Collider own = body.GetComponent<Collider>();
				Send(new[] { body.gameObject }, "OnCollisionEnter", new Collision { gameObject = hit.gameObject, collider = hit }, true);
				Send(new[] { hit.gameObject }, "OnCollisionEnter", new Collision { gameObject = body.gameObject, collider = own }, true);
			}
		}

		internal static void RunDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				List<Object> queue = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (Object o in queue)
				{
					if (o.destroyed) continue;
					if (o is GameObject go) Remove(go);
					else if (o is Component c) RemoveComponent(c);
					else o.destroyed = true;
				}
			}
		}

		static void RemoveComponent(Component c)
		{
			if (c is MonoBehaviour mb && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
			if (c is MonoBehaviour gone && gone.awoken) Call(gone, "OnDestroy");
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			components.Remove(c);
			coroutines.RemoveAll(co => co.owner == c);
			invokes.RemoveAll(i => i.owner == c);
		}

		internal static void Remove(GameObject go)
		{
			foreach (GameObject g in Tree(go))
			{
				foreach (Component c in g.components.ToList()) RemoveComponent(c);
				g.destroyed = true;
				objects.Remove(g);
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		internal static void Clear()
		{
			foreach (GameObject go in objects.ToList())
				if (go.inScene && go.transform.parent == null) Remove(go);
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingStarts.Clear();
			destroyQueue.Clear();
		}
	}
}

// Stand-in for the Unity engine, not Unity itself: objects, components and the player loop that the
// scripts rely on, run on a simulated clock with no rendering. Host is the player's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {

		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) => o != null && !o.destroyed;

		/// <summary>
		/// Copies a GameObject with its children and components; fields pointing into the original
		/// point into the copy. The copy is active: the start keeps prefabs inactive in the level.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object {
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = Clone ((GameObject)(Object)original, map);
			copy.self = true;
			foreach (Component c in map.Values.OfType<Component> ()) {
				for (Type t = c.GetType (); t != typeof (Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue (c) is Object o && map.TryGetValue (o, out Object to)) {
							f.SetValue (c, to);
						}
					}
				}
			}
			Host.wake (copy);
			return (T)map[original];
		}

		static GameObject Clone (GameObject o, Dictionary<Object, Object> map) {
			GameObject c = new GameObject (o.name) { self = o.self };
			map[o] = c;
			map[o.transform] = c.transform;
			c.transform.position = o.transform.position;
			c.transform.localScale = o.transform.localScale;
			foreach (Component k in o.components.Skip (1)) {
				Component n = (Component)k.MemberwiseClone ();
				map[k] = n;
				c.components.Add (n);
			}
			foreach (Transform t in o.transform.children) {
				Clone (t.gameObject, map).transform.SetParent (c.transform);
			}
			return c;
		}

		public static void Destroy (Object o) {
			GameObject g = (GameObject)o;
			foreach (Transform t in g.transform.children.ToList ()) {
				Destroy (t.gameObject);
			}
			g.transform.SetParent (null);
			foreach (Component c in g.components) {
				c.destroyed = true;
				Host.send (c, "OnDestroy");
			}
			g.destroyed = true;
			Host.scene.Remove (g);
		}

		public static Object[] FindObjectsOfType (Type type) {
			return Host.scene.Where (g => g.active).SelectMany (g => g.components.Prepend<Object> (g)).Where (type.IsInstanceOfType).ToArray ();
		}
	}

	public class GameObject : Object {

		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		internal bool self = true;

		public GameObject (string name) {
			this.name = name;
			components.Add (transform = new Transform { gameObject = this });
			Host.scene.Add (this);
		}

		/// <summary>
		/// Active when it and all its parents are.
		/// </summary>
		public bool active {
			get { return self && (!transform.parent || transform.parent.gameObject.active); }
			set { SetActive (value); }
		}

		public void SetActive (bool value) {
			self = value;
			Host.wake (this);
		}

		public T AddComponent<T> () where T : Component, new () {
			T c = new T { gameObject = this };
			components.Add (c);
			Host.wake (this);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public Component GetComponent (Type type) => components.FirstOrDefault (type.IsInstanceOfType);

		public T GetComponentInChildren<T> () where T : class {
			return GetComponent<T> () ?? transform.children.Where (t => t.gameObject.active).Select (t => t.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}

		public static GameObject Find (string name) => Host.scene.FirstOrDefault (g => g.name == name && g.active);
	}

	public class Component : Object {

		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Transform : Component {

		public Vector3 position, localScale = new Vector3 (1, 1, 1);
		internal readonly List<Transform> children = new List<Transform> ();

		public Transform parent { get; private set; }

		public void SetParent (Transform p) {
			parent?.children.Remove (this);
			(parent = p)?.children.Add (this);
		}

		public Transform GetChild (int index) => children[index];

		public int GetChildCount () => children.Count;
	}

	public class Behaviour : Component {

		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {

		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine) {
			Host.Routine r = new Host.Routine { owner = this, it = routine };
			if (Host.advance (r)) {
				Host.routines.Add (r);
			}
		}

		public void Invoke (string methodName, float time) => InvokeRepeating (methodName, time, 0);

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Host.invokes.Add (new Host.Call { owner = this, method = methodName, time = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke (string methodName) => Host.invokes.RemoveAll (c => c.owner == this && c.method == methodName);
	}

	/// <summary>
	/// The player's part, which no script calls: the levels in build order, loading one, running
	/// frames, and the mouse and keyboard.
	/// </summary>
	public static class Host {

		public const float step = 0.02f;
		public static List<(string name, Action build)> levels;
		/// <summary>
		/// The sounds and effects that played, by object name (and clip).
		/// </summary>
		public static readonly List<string> played = new List<string> ();
		internal static readonly List<GameObject> scene = new List<GameObject> ();
		internal static readonly List<Call> invokes = new List<Call> ();
		internal static readonly List<Routine> routines = new List<Routine> ();
		internal static readonly List<AsyncOperation> loading = new List<AsyncOperation> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static bool building;
		static int frames;

		internal class Call {
			public MonoBehaviour owner;
			public string method;
			public float time, rate;
		}

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator it;
			public AsyncOperation op;
			public float until;
			public int frame;
		}

		/// <summary>
		/// Destroys the level's objects, builds the named one, then wakes its active objects.
		/// </summary>
		public static void load (string name) {
			foreach (GameObject g in scene.ToList ()) {
				if (g && !g.transform.parent) {
					Object.Destroy (g);
				}
			}
			Application.loadedLevelName = name;
			building = true;
			levels.First (l => l.name == name).build ();
			building = false;
			foreach (GameObject g in scene.Where (g => !g.transform.parent).ToList ()) {
				wake (g);
			}
		}

		public static void run (float seconds) {
			for (int i = (int)Math.Round (seconds / step); i > 0; i--) {
				frame ();
			}
		}

		/// <summary>
		/// A key press, seen by Input.GetKeyDown for one frame.
		/// </summary>
		public static void key (KeyCode key) {
			Input.down = key;
			frame ();
		}

		/// <summary>
		/// A mouse click, sent only while the object is active and its collider, if any, enabled.
		/// </summary>
		public static void click (GameObject g) {
			Collider2D c = g.GetComponent<Collider2D> ();
			if (!g.active || c && !c.enabled) {
				return;
			}
			foreach (string message in new[] { "OnMouseDown", "OnMouseUpAsButton" }) {
				foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour> ().ToList ()) {
					if (m) {
						send (m, message);
					}
				}
			}
		}

		static void frame () {
			frames++;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += step;
			List<MonoBehaviour> live = scene.Where (g => g.active).SelectMany (g => g.components).OfType<MonoBehaviour> ().ToList ();
			foreach (MonoBehaviour m in live) {
				if (m && !m.started && m.gameObject.active) {
					m.started = true;
					send (m, "Start");
				}
			}
			foreach (string message in new[] { "FixedUpdate", "Update" }) {
				foreach (MonoBehaviour m in live) {
					if (m && m.gameObject.active) {
						send (m, message);
					}
				}
			}
			foreach (Call c in invokes.ToList ()) {
				if (!c.owner) {
					invokes.Remove (c);
				} else if (c.time <= Time.time && invokes.Contains (c)) {
					if (c.rate > 0) {
						c.time += c.rate;
					} else {
						invokes.Remove (c);
					}
					send (c.owner, c.method);
				}
			}
			foreach (Routine r in routines.ToList ()) {
				if (!r.owner || r.frame < frames && r.until <= Time.time && (r.op == null || r.op.isDone) && !advance (r)) {
					routines.Remove (r);
				}
			}
			foreach (AsyncOperation op in loading.ToList ()) {
				if ((op.progress += 0.25f) >= 1) {
					loading.Remove (op);
					load (op.level);
					op.isDone = true;
				}
			}
			Input.down = null;
		}

		/// <summary>
		/// Runs a coroutine to its next yield and notes what it waits for; false once it ends.
		/// </summary>
		internal static bool advance (Routine r) {
			if (!r.it.MoveNext ()) {
				return false;
			}
			r.until = Time.time + (r.it.Current is WaitForSeconds w ? w.seconds : 0);
			r.op = r.it.Current as AsyncOperation;
			r.frame = frames;
			return true;
		}

		/// <summary>
		/// Awake, once, for the scripts of an active object and its active children.
		/// </summary>
		internal static void wake (GameObject g) {
			if (building || !g.active) {
				return;
			}
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour> ().ToList ()) {
				if (!m.awoken) {
					m.awoken = true;
					send (m, "Awake");
				}
			}
			foreach (Transform t in g.transform.children.ToList ()) {
				wake (t.gameObject);
			}
		}

		/// <summary>
		/// Calls a parameterless method by name, private ones of base classes included, as Unity does.
		/// </summary>
		internal static void send (Component c, string name) {
			Type type = c.GetType ();
			if (!methods.TryGetValue ((type, name), out MethodInfo m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType) {
					methods[(type, name)] = m = t.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
			}
			m?.Invoke (c, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}

/* Stands in for Unity's engine API: the player loop (Host, which the example and the tests drive in place of the Unity
   player), Time, Input, Random, Debug, PlayerPrefs, Application, Resources, Social and WWW. */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public static class Host {
		internal const double DT = 0.02;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static string pendingLevel;
		internal static bool building, loading, inFixed;
		internal static double time, fixedTime, realTime, levelLoadTime;
		internal static float delta;
		internal static System.Random particleRandom = new System.Random(0);
		static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frame;

		public static int Frame { get { return frame; } }
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		public static void Reset(string prefsPath, int seed) {
			DestroyAll();
			time = fixedTime = realTime = levelLoadTime = 0;
			delta = 0;
			frame = 0;
			Time.timeScale = 1;
			Input.Clear();
			PlayerPrefs.Bind(prefsPath);
			Random.Seed(seed);
			particleRandom = new System.Random(seed);
			Application.isEditor = false;
			Application.loadedLevelName = "";
			pendingLevel = null;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Destroys every object, runs the scene's builder, then wakes what it built (Start comes with the next frame).
		public static void LoadScene(string name) {
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			loading = true;
			DestroyAll();
			building = true;
			try {
				build();
			} finally {
				building = false;
			}
			Application.loadedLevelName = name;
			levelLoadTime = time;
			foreach (GameObject go in objects.ToArray()) {
				WakeUp(go);
			}
			loading = false;
		}

		static void DestroyAll() {
			foreach (GameObject go in objects.ToArray()) {
				DestroyNow(go);
			}
			objects.Clear();
			doomed.Clear();
			coroutines.Clear();
			contacts.Clear();
		}

		// One frame of 0.02 s real time, in Unity's order.
		public static void Step() {
			frame++;
			realTime += DT;
			time += DT * Time.timeScale;
			delta = (float)(DT * Time.timeScale);
			Input.NextFrame();
			Each(null);
			while (fixedTime + DT <= time + 1e-7) {
				fixedTime += DT;
				inFixed = true;
				Each("FixedUpdate");
				Physics();
				inFixed = false;
			}
			// Only Start, FixedUpdate and Update are sent in a frame here. Unlike Unity,
			// LateUpdate and OnGUI are never called.
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!c.done && c.inner == null && c.frame != frame && time + 1e-6 >= c.until) {
					Advance(c);
				}
			}
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components) {
					if (c is Animation && go.activeInHierarchy && ((Animation)c).enabled) {
						((Animation)c).Advance(delta);
					} else if (c is AudioSource) {
						((AudioSource)c).Advance((float)DT);
					} else if (c is ParticleEmitter && go.activeInHierarchy) {
						((ParticleEmitter)c).Advance(delta);
					}
				}
			}
			Visibility();
			foreach (Object o in doomed.ToArray()) {
				DestroyNow(o);
			}
			doomed.Clear();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / DT); i > 0; i--) {
				Step();
			}
		}

		public static void SetMouse(Vector3 screenPos, bool button0) { Input.Set(screenPos, button0); }
		public static void SetTouches(Touch[] touches) { Input.SetTouches(touches); }

		public static void SendApplicationPause(bool paused) {
			foreach (MonoBehaviour mb in Behaviours(false)) {
				Invoke(mb, "OnApplicationPause", paused);
			}
		}

		public static void Click(GameObject go) { SendMessage(go, "OnClick", null); }

		#region objects

		internal static Component AddComponent(GameObject go, Type type) {
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type t in req.types) {
					if (go.GetComponent(t) == null) {
						AddComponent(go, t);
					}
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			if (!building && go.activeInHierarchy) {
				Awake(c as MonoBehaviour);
			}
			return c;
		}

		internal static void DestroyNow(Object o) {
			// A Transform is skipped silently here, while Unity logs an error when asked to
			// destroy one.
			if (o.destroyed || o is Transform) {
				return;
			}
			GameObject go = o as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToArray()) {
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.components) {
					c.destroyed = true;
				}
				if (go.transform.parentT != null) {
					go.transform.parentT.children.Remove(go.transform);
				}
				objects.Remove(go);
			} else if (o is Component) {
				((Component)o).owner.components.Remove((Component)o);
			}
			o.destroyed = true;
			StopCoroutines(c => c.owner.destroyed);
		}

		// The object and all below it, parents first.
		internal static List<GameObject> Tree(GameObject root) {
			List<GameObject> list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++) {
				foreach (Transform child in list[i].transform.children) {
					list.Add(child.gameObject);
				}
			}
			return list;
		}

		// Applies a change of active flags or parent below root: what goes inactive loses its coroutines, what first
		// becomes active is woken.
		internal static void ChangeActivation(GameObject root, Action change) {
			List<GameObject> tree = Tree(root);
			bool[] was = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++) {
				was[i] = tree[i].activeInHierarchy;
			}
			change();
			for (int i = 0; i < tree.Count; i++) {
				if (was[i] && !tree[i].activeInHierarchy) {
					StopCoroutines(c => c.owner.gameObject == tree[i]);
				}
			}
			for (int i = 0; i < tree.Count; i++) {
				if (!was[i] && !building) {
					WakeUp(tree[i]);
				}
			}
		}

		static void WakeUp(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (go.activeInHierarchy && !go.destroyed) {
					Awake(c as MonoBehaviour);
				}
			}
		}

		/// <summary>
		/// Only Awake is sent when a behaviour wakes. Unlike Unity, OnEnable and OnDisable are
		/// never called, whether an object is activated, deactivated or destroyed.
		/// </summary>
		static void Awake(MonoBehaviour mb) {
			if (mb != null && !mb.awoken) {
				mb.awoken = true;
				Invoke(mb, "Awake", null);
			}
		}

		static void Begin(MonoBehaviour mb) {
			if (!mb.started) {
				mb.started = true;
				Invoke(mb, "Start", null);
			}
		}

		// The woken behaviours of active objects (only the enabled ones if enabledOnly).
		static List<MonoBehaviour> Behaviours(bool enabledOnly) {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.awoken && (mb.enabled || !enabledOnly)) {
							list.Add(mb);
						}
					}
				}
			}
			return list;
		}

		// Start first if not yet started, then the message (none: only Start).
		static void Each(string message) {
			foreach (MonoBehaviour mb in Behaviours(true)) {
				if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) {
					Begin(mb);
					if (message != null) {
						Invoke(mb, message, null);
					}
				}
			}
		}

		#endregion

		#region Instantiate

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation) {
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null) {
				return original.CopyWithNewId();
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			GameObject copy = CopyTree(source, null, map, sources);
			foreach (Component c in sources) {
				CopyFields(c, map[c], map);
			}
			copy.name = source.name + "(Clone)";
			copy.transform.position = place ? position : source.transform.position;
			copy.transform.rotation = place ? rotation : source.transform.rotation;
			if (!building) {
				foreach (GameObject go in Tree(copy)) {
					WakeUp(go);
				}
			}
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources) {
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.activeSelf = source.activeSelf;
			go.transform.SetLocal(source.transform);
			if (parent != null) {
				go.transform.parentT = parent;
				parent.children.Add(go.transform);
			}
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
					cc.owner = go;
					go.components.Add(cc);
					map[c] = cc;
					sources.Add(c);
				}
			}
			foreach (Transform child in source.transform.children) {
				CopyTree(child.gameObject, go.transform, map, sources);
			}
			return go;
		}

		static readonly object Skip = new object();

		// Copies what Unity serializes: public fields of the game's classes, the engine's own state; references to objects
		// inside the copied hierarchy point at the copies.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Only public, writable fields of the game's classes are copied. A private
					// field marked SerializeField keeps its constructor value in the clone, unlike
					// Unity, which serializes and so instantiates it.
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || (!engine && (!f.IsPublic || f.IsInitOnly))) {
						continue;
					}
					object v = CloneValue(f.GetValue(from), map, engine);
					if (v != Skip) {
						f.SetValue(to, v);
					}
				}
			}
		}

		static object CloneValue(object v, Dictionary<Object, Object> map, bool engine) {
			if (v == null || v is string || v.GetType().IsValueType) {
				return v;
			}
			Object o = v as Object;
			if (o != null) {
				Object copy;
				return map.TryGetValue(o, out copy) ? copy : o;
			}
			Type t = v.GetType();
			if (t.IsArray) {
				Array a = (Array)v, na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) {
					object e = CloneValue(a.GetValue(i), map, engine);
					na.SetValue(e == Skip ? null : e, i);
				}
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) {
					object ce = CloneValue(e, map, engine);
					list.Add(ce == Skip ? null : ce);
				}
				return list;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"))) {
				object n = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, n, map);
				return n;
			}
			return engine ? v : Skip;
		}

		#endregion

		#region messages and coroutines

		// The method Unity would call for a message: the most derived one of that name, whatever its access.
		static MethodInfo Find(Type type, string name) {
			(Type, string) key = (type, name);
			MethodInfo found;
			if (!methods.TryGetValue(key, out found)) {
				for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == name && m.GetParameters().Length <= 1) {
							found = m;
							break;
						}
					}
				}
				methods[key] = found;
			}
			return found;
		}

		// Calls the message; a script's exception is logged and the frame goes on, as in Unity.
		static void Invoke(MonoBehaviour mb, string name, object arg) {
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) {
				return;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try {
				IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
				if (routine != null) {
					StartCoroutine(mb, routine);
				}
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			} catch (ArgumentException e) {
				Debug.LogError(e);
			}
		}

		// To every behaviour of an active object, enabled or not.
		internal static void SendMessage(GameObject go, string name, object arg) {
			if (!go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour && !c.destroyed) {
					Invoke((MonoBehaviour)c, name, arg);
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void StopCoroutines(Predicate<Coroutine> match) {
			foreach (Coroutine c in coroutines.FindAll(match)) {
				c.done = true;
				coroutines.Remove(c);
			}
		}

		// Runs the coroutine to its next yield and notes what it waits for.
		static void Advance(Coroutine c) {
			c.frame = frame;
			c.inner = null;
			bool more = false;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogError(e);
			}
			if (!more) {
				c.done = true;
				coroutines.Remove(c);
				foreach (Coroutine w in c.waiters) {
					if (!w.done && coroutines.Contains(w)) {
						Advance(w);
					}
				}
				return;
			}
			object y = c.routine.Current;
			WaitForSeconds wait = y as WaitForSeconds;
			c.until = wait != null ? time + wait.seconds : 0;
			if (y is IEnumerator) {
				y = StartCoroutine(c.owner, (IEnumerator)y);
			}
			Coroutine inner = y as Coroutine;
			if (inner != null && !inner.done) {
				c.inner = inner;
				inner.waiters.Add(c);
			}
		}

		#endregion

		#region physics and rendering

		// Moves the rigidbodies, then sends the trigger and collision messages of the overlaps that began or ended.
		static void Physics() {
			foreach (GameObject go in objects.ToArray()) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is Rigidbody) {
							((Rigidbody)c).Simulate((float)DT);
						}
					}
				}
			}
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in objects) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is Collider && ((Collider)c).enabled) {
							colliders.Add((Collider)c);
						}
					}
				}
			}
			int n = colliders.Count;
			Bounds[] bounds = new Bounds[n];
			Rigidbody[] bodies = new Rigidbody[n];
			float[] left = new float[n];
			int[] order = new int[n];
			for (int i = 0; i < n; i++) {
				bounds[i] = colliders[i].bounds;
				bodies[i] = colliders[i].attachedRigidbody;
				left[i] = bounds[i].min.x;
				order[i] = i;
			}
			Array.Sort(left, order);
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			for (int x = 0; x < n; x++) {
				int i = order[x];
				float right = bounds[i].max.x;
				for (int y = x + 1; y < n && left[y] <= right; y++) {
					int j = order[y];
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (!bounds[i].Intersects(bounds[j]) || (ra != null && ra == rb) || a.gameObject == b.gameObject) {
						continue;
					}
					long key = Key(a, b);
					now[key] = new[] { a, b };
					if (contacts.ContainsKey(key)) {
						continue;
					}
					if (a.isTrigger || b.isTrigger) {
						SendMessage(a.gameObject, "OnTriggerEnter", b);
						SendMessage(b.gameObject, "OnTriggerEnter", a);
					} else if (ra != null || rb != null) {
						SendMessage(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
						SendMessage(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
					}
				}
			}
			// As in Unity, a collider that was switched off or destroyed sends no exit.
			foreach (KeyValuePair<long, Collider[]> pair in contacts) {
				Collider a = pair.Value[0], b = pair.Value[1];
				// Only trigger pairs get an exit message here. Unity also sends OnCollisionExit,
				// OnTriggerStay and OnCollisionStay, which this host never sends.
				if (!now.ContainsKey(pair.Key) && (a.isTrigger || b.isTrigger) && Live(a) && Live(b)) {
					SendMessage(a.gameObject, "OnTriggerExit", b);
					SendMessage(b.gameObject, "OnTriggerExit", a);
				}
			}
			contacts = now;
		}

		static long Key(Collider a, Collider b) {
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return ((long)Math.Min(x, y) << 32) | (uint)Math.Max(x, y);
		}

		static bool Live(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

		// Renderers entering or leaving the main camera's view tell their object.
		static void Visibility() {
			Camera cam = Camera.main;
			foreach (GameObject go in objects.ToArray()) {
				for (int i = 0; i < go.components.Count; i++) {
					Renderer r = go.components[i] as Renderer;
					if (r == null) {
						continue;
					}
					// Only the main camera decides visibility here, while Unity sends these
					// messages when any camera starts or stops seeing the renderer.
					bool seen = cam != null && go.activeInHierarchy && r.enabled && cam.Sees(r.bounds);
					if (seen != r.visible) {
						r.visible = seen;
						SendMessage(go, seen ? "OnBecameVisible" : "OnBecameInvisible", null);
					}
				}
			}
		}

		#endregion
	}

	public static class Time {
		public static float time { get { return (float)(Host.inFixed ? Host.fixedTime : Host.time); } }
		public static float deltaTime { get { return Host.inFixed ? fixedDeltaTime : Host.delta; } }
		/// <summary>
		/// Fixed at 0.02 and read-only here. Unity's fixedDeltaTime has that default but can be
		/// set.
		/// </summary>
		public static float fixedDeltaTime { get { return (float)Host.DT; } }
		public static float timeScale { get; set; } = 1;
		/// <summary>
		/// Advances 0.02 s for each Step rather than reading the wall clock as Unity does, so it
		/// stands still between steps however long they take.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)Host.realTime; } }
		public static float timeSinceLevelLoad { get { return (float)(Host.time - Host.levelLoadTime); } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	// The host sets the mouse and the touches; a button's down and up are the changes between frames.
	public static class Input {
		static Vector3 mouse;
		static bool hostButton, button, lastButton;
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get { return mouse; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		/// <summary>
		/// Only button 0 is simulated. Buttons 1 and 2 always read false here, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && Input.button; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Input.button && !lastButton; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !Input.button && lastButton; }

		internal static void Set(Vector3 position, bool button0) {
			mouse = position;
			hostButton = button0;
		}
		internal static void SetTouches(Touch[] list) { touchList = list ?? new Touch[0]; }
		internal static void NextFrame() {
			lastButton = button;
			button = hostButton;
		}
		internal static void Clear() {
			mouse = Vector3.zero;
			hostButton = button = lastButton = false;
			touchList = new Touch[0];
		}
	}

	public static class Random {
		static System.Random random = new System.Random(0);

		internal static void Seed(int seed) { random = new System.Random(seed); }

		// min to max, both included
		public static float Range(float min, float max) { return min + (max - min) * random.Next(0x1000001) / 0x1000000; }
		// min included, max excluded
		public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	// Kept in the file the host names, one "i|s TAB key TAB value" line a key, rewritten on each change.
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string path;

		internal static void Bind(string file) {
			path = file;
			prefs.Clear();
			if (file != null && File.Exists(file)) {
				foreach (string line in File.ReadAllLines(file)) {
					string[] parts = line.Split('\t');
					if (parts.Length == 3) {
						string value = Unescape(parts[2]);
						prefs[Unescape(parts[1])] = parts[0] == "i" ? (object)int.Parse(value) : value;
					}
				}
			}
		}

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static int GetInt(string key) {
			object v;
			return prefs.TryGetValue(key, out v) && v is int ? (int)v : 0;
		}
		public static string GetString(string key) {
			object v;
			return prefs.TryGetValue(key, out v) && v is string ? (string)v : "";
		}
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		static void Set(string key, object value) {
			prefs[key] = value;
			// Unity holds changes in memory until PlayerPrefs.Save or quit. Here each Set rewrites
			// the whole file at once, and nothing is written when Reset bound no path.
			if (path != null) {
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, object> p in prefs) {
					sb.Append(p.Value is int ? "i" : "s").Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value.ToString())).Append('\n');
				}
				File.WriteAllText(path, sb.ToString());
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}

	public static class Application {
		/// <summary>
		/// Settable here, where Unity's Application.isEditor is read-only.
		/// </summary>
		public static bool isEditor { get; set; }
		public static bool isLoadingLevel { get { return Host.loading || Host.pendingLevel != null; } }
		public static string loadedLevelName { get; internal set; } = "";

		// The level is built at the end of the frame by the host's builder for that name.
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
	}

	public class AsyncOperation {
	}

	public static class Resources {
		// Nothing is loaded from assets here, so there is nothing to unload.
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public sealed class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Sign-in is not rebuilt: nobody is signed in, so every request answers false.
	public static class Social {
		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			if (callback != null) {
				callback(false);
			}
		}

		sealed class LocalUser : ILocalUser {
			public void Authenticate(Action<bool> callback) { callback(false); }
		}
	}

	// There is no network: a request is done at once, with an error and no data.
	public class WWW {
		public WWW(string url) { }

		// Without data Unity leaves the 8x8 question-mark image in the texture.
		public void LoadImageIntoTexture(Texture2D tex) {
			tex.width = 8;
			tex.height = 8;
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
	}
}

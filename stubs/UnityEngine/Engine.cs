// Stand-in for the Unity engine's run time: scenes, the frame loop and its message calls, invokes,
// Instantiate and Destroy, triggers, time, scene loading, PlayerPrefs, input and the log. Engine is
// the stand-in's own class, through which the start program and the tests drive the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.Json;

namespace UnityEngine {

	internal class Invocation {
		public MonoBehaviour target;
		public string method;
		public double due;
		public float rate;
		public bool done;
	}

	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		// Answers of outside services; a frame hands back those given before it began, and a scene
		// load keeps them.
		internal static List<Action> later = new List<Action>();
		internal static string nextScene;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool loading;
		static double fixedTime;

		// A builder per scene name; LoadScene and Application.LoadLevel run it.
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string prefsPath;
		public static bool quit { get; internal set; }

		// Takes the object and its children out of the scene: it runs nothing and is never found.
		public static GameObject MakePrefab (GameObject go) {
			go.asset = true;
			ForTree(go, g => objects.Remove(g));
			return go;
		}

		public static void HoldKey (KeyCode key) { held.Add(key); }

		public static void Run (float seconds) {
			for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Step();
		}

		public static void Step () {
			Time.unscaledDeltaTime = 1f / 60;
			Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			List<Action> answers = later;
			later = new List<Action>();
			StartScripts();
			while (fixedTime + 0.02 <= Time.time) { fixedTime += 0.02; Each("FixedUpdate"); }
			Each("Update");
			answers.ForEach(a => a());
			RunInvokes();
			Each("LateUpdate");
			Triggers();
			held.Clear();
			List<(Object obj, double due)> due = doomed.FindAll(d => d.due <= Time.time);
			doomed.RemoveAll(d => d.due <= Time.time);
			foreach ((Object obj, double t) in due) Remove(obj);
			if (nextScene != null) LoadScene(nextScene);
		}

		// Start runs before a script's first frame, and so before that frame is drawn.
		public static void StartScripts () {
			foreach (MonoBehaviour b in Live())
				if (!b.started) { b.started = true; Call(b, "Start", null); }
		}

		// Static state such as ProjectData stays; the scene's objects and their invokes go.
		public static void LoadScene (string name) {
			// The list holds children too, so each object is erased once.
			foreach (GameObject go in objects.ToArray()) Erase(go);
			objects.Clear();
			invokes.Clear();
			doomed.Clear();
			touching.Clear();
			nextScene = null;
			Time.timeSinceLevelLoad = 0;
			loading = true;
			try { scenes[name](); } finally { loading = false; }
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent is null) Wake(go);
		}

		static void ForTree (GameObject go, Action<GameObject> action) {
			action(go);
			foreach (Transform child in go.transform.children.ToArray()) ForTree(child.gameObject, action);
		}

		static void Erase (GameObject go) {
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
		}

		static void Remove (Object obj) {
			if (!obj) return;
			if (obj is GameObject go) {
				go.transform.SetParent(null);
				ForTree(go, Erase);
			} else if (obj is Component c) {
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}

		// Awake, then OnEnable, for the scripts of an object that has become active, and its children.
		internal static void Wake (GameObject go) {
			if (loading || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) {
				if (!(c is MonoBehaviour b) || b.destroyed) continue;
				if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
				if (b.enabled) Call(b, "OnEnable", null);
			}
			foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		static List<MonoBehaviour> Live () {
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour b && b.enabled && b.awoken) live.Add(b);
			return live;
		}

		static void Each (string message) {
			foreach (MonoBehaviour b in Live())
				if (b && b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, message, null);
		}

		// Finds the method by name, public or not, in the script's own classes.
		internal static bool Call (MonoBehaviour b, string name, object arg) {
			Type type = b.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m)) {
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			if (m == null) return false;
			try {
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		internal static void Schedule (MonoBehaviour b, string method, float time, float rate) {
			invokes.Add(new Invocation { target = b, method = method, due = Time.time + time, rate = rate });
		}

		// Invokes run on scaled time, even on inactive objects, and end with their script.
		static void RunInvokes () {
			foreach (Invocation c in invokes.Where(c => c.due <= Time.time).OrderBy(c => c.due).ToList()) {
				if (c.done) continue;
				if (!c.target) { c.done = true; continue; }
				if (c.rate > 0) c.due += c.rate; else c.done = true;
				if (!Call(c.target, c.method, null)) Debug.LogError("Trying to Invoke method: " + c.method + " couldn't be called.");
			}
			invokes.RemoveAll(c => c.done);
		}

		// Sends OnTriggerEnter to both objects of each pair of spheres that has begun to overlap.
		static void Triggers () {
			List<SphereCollider> spheres = Object.FindObjectsOfType<SphereCollider>().Where(s => s.enabled).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(SphereCollider, SphereCollider)> entered = new List<(SphereCollider, SphereCollider)>();
			for (int i = 0; i < spheres.Count; i++)
				for (int j = i + 1; j < spheres.Count; j++) {
					SphereCollider a = spheres[i], c = spheres[j];
					if ((a.transform.position - c.transform.position).magnitude >= a.radius + c.radius) continue;
					now.Add((a, c));
					if (!touching.Contains((a, c))) entered.Add((a, c));
				}
			touching = now;
			foreach ((SphereCollider a, SphereCollider c) in entered) {
				// A collider switched off by an earlier trigger of this frame raises no more.
				if (!a.enabled || !c.enabled) continue;
				a.gameObject.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
				c.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
			}
		}

		// Copies the object with its children; public fields are copied, and those that point into
		// the original's hierarchy point into the copy's.
		internal static GameObject Copy (GameObject original) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (Object o in map.Values) {
				if (!(o is Component c) || c is Transform) continue;
				foreach (FieldInfo f in Fields(c)) {
					object v = f.GetValue(c);
					if (v is Object r && map.TryGetValue(r, out Object mapped)) f.SetValue(c, mapped);
					if (!(v is Array array)) continue;
					array = (Array)array.Clone();
					for (int i = 0; i < array.Length; i++)
						if (array.GetValue(i) is Object e && map.TryGetValue(e, out mapped)) array.SetValue(mapped, i);
					f.SetValue(c, array);
				}
				c.Copied();
			}
			return copy;
		}

		static IEnumerable<FieldInfo> Fields (Component c) {
			return c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsInitOnly);
		}

		static GameObject Clone (GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(src.name) { tag = src.tag, activeSelf = src.activeSelf };
			go.transform.SetParent(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = go;
				foreach (FieldInfo f in Fields(c)) f.SetValue(n, f.GetValue(c));
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) Clone(child.gameObject, go.transform, map);
			return go;
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		internal static float unscaledDeltaTime;
		public static float timeSinceLevelLoad { get; internal set; }
		internal static double time;
	}

	public static class Application {
		public static int targetFrameRate = -1;
		// The last call in a frame wins; the scene changes at the frame's end.
		public static void LoadLevel (string name) { Engine.nextScene = name; }
		public static void Quit () { PlayerPrefs.Save(); Engine.quit = true; }
		public static void OpenURL (string url) { Console.WriteLine("OpenURL " + url); }
	}

	// Kept in memory, read from Engine.prefsPath at first use, written there by Save.
	public static class PlayerPrefs {
		static Dictionary<string, string> store;

		static Dictionary<string, string> Values {
			get {
				if (store == null)
					store = Engine.prefsPath != null && File.Exists(Engine.prefsPath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Engine.prefsPath))
						: new Dictionary<string, string>();
				return store;
			}
		}

		public static int GetInt (string key, int defaultValue = 0) {
			return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}
		public static void SetInt (string key, int value) { Values[key] = value.ToString(); }
		public static string GetString (string key, string defaultValue = "") {
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}
		public static void SetString (string key, string value) { Values[key] = value; }
		public static bool HasKey (string key) { return Values.ContainsKey(key); }
		public static void Save () {
			if (Engine.prefsPath != null) File.WriteAllText(Engine.prefsPath, JsonSerializer.Serialize(Values));
		}
	}

	public enum KeyCode { Escape }

	public static class Input {
		// True in the frame for which the start holds the key.
		public static bool GetKey (KeyCode key) { return Engine.held.Contains(key); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogError (object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Handheld {
		public static void Vibrate () { Console.WriteLine("Vibrate"); }
	}
}

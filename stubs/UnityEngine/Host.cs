// The host's side of the engine stand-in (not Unity API): scenes registered by name, prefabs kept
// outside the scene, the frame loop that sends Unity's messages in Unity's order, coroutines,
// invokes, destruction at the end of the frame, fed input, the last Repaint's GUI calls and a reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public class GuiCall
		{
			public string kind, content;
			public Rect rect;
			public bool enabled;
			public override string ToString() { return kind + " " + content + " " + rect + (enabled ? "" : " [disabled]"); }
		}

		class Routine { public MonoBehaviour owner; public IEnumerator it; public int frame; public float until; }
		class Pending { public MonoBehaviour owner; public string method; public float time, repeat; }

		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GuiCall> gui = new List<GuiCall>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<KeyValuePair<Object, float>> delayed = new List<KeyValuePair<Object, float>>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string pendingLoad;
		internal static bool quitRequested;
		static bool building, downNext;
		static int clickPhase;
		static Vector2 clickAt;

		/// <summary>Every printed line: scene loads, print, Debug.Log, errors, exceptions, quit.</summary>
		public static readonly List<string> Log = new List<string>();
		public static Action<string> Output;
		/// <summary>Runs each frame after Update (the tween library's step).</summary>
		public static event Action Updated;
		public static event Action Resetting;
		public static bool HasQuit { get; private set; }
		public static int FrameCount { get; private set; }
		public static IList<GuiCall> Gui { get { return gui; } }
		public static IList<GameObject> Objects { get { return objects.AsReadOnly(); } }
		public static IDictionary<string, object> Prefs { get { return PlayerPrefs.values; } }
		public static IList<Component> ComponentsOf(GameObject g) { return g.components.AsReadOnly(); }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		internal static void Print(string kind, object message)
		{
			string line = "[" + kind + "] " + message;
			Log.Add(line);
			if (Output != null) Output(line);
		}

		internal static void Register(GameObject g) { objects.Add(g); }

		/// <summary>Takes an object and its children out of the scene: no messages, not found, copied in by Instantiate.</summary>
		public static void ToPrefab(GameObject g)
		{
			g.prefab = true;
			objects.Remove(g);
			foreach (Transform child in g.transform) ToPrefab(child.gameObject);
		}

		public static void Reset()
		{
			objects.Clear(); routines.Clear(); invokes.Clear(); delayed.Clear(); doomed.Clear(); keysNext.Clear();
			gui.Clear(); Log.Clear(); Input.keysUp.Clear(); PlayerPrefs.values.Clear();
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Input.held = Input.down = downNext = false;
			Input.mousePosition = Vector3.zero;
			clickPhase = 0;
			GUI.click = null;
			Random.rng = new System.Random(0);
			RenderSettings.ambientLight = Color.gray;
			Application.loadedLevelName = null;
			pendingLoad = null;
			quitRequested = HasQuit = false;
			FrameCount = 0;
			if (Resetting != null) Resetting();
		}

		/// <summary>Destroys every scene object, builds the named scene, then sends Awake and OnEnable.</summary>
		public static void Load(string name)
		{
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null) DestroyNow(g);
			objects.Clear(); routines.Clear(); invokes.Clear(); delayed.Clear(); doomed.Clear(); gui.Clear();
			Application.loadedLevelName = name;
			Print("load", name);
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy) Awaken(g);
		}

		// ---- input, in GUI coordinates (origin top-left) ----

		/// <summary>Press on the next frame, release with a GUI click pass on the one after.</summary>
		public static void Click(float x, float y)
		{
			clickAt = new Vector2(x, y);
			Input.mousePosition = new Vector3(x, Screen.height - y, 0);
			clickPhase = 1;
		}

		public static void Hold(float x, float y)
		{
			Input.mousePosition = new Vector3(x, Screen.height - y, 0);
			if (!Input.held) downNext = true;
			Input.held = true;
		}

		public static void Release() { Input.held = false; }
		public static void KeyUp(KeyCode key) { keysNext.Add(key); }

		// ---- frames ----

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !HasQuit; i++) Frame();
		}

		static void Frame()
		{
			FrameCount++;
			Input.down = downNext;
			downNext = false;
			Input.keysUp.Clear();
			Input.keysUp.UnionWith(keysNext);
			keysNext.Clear();
			if (clickPhase == 1) { Input.held = Input.down = true; clickPhase = 2; }
			else if (clickPhase == 2) { Input.held = false; GUI.click = clickAt; clickPhase = 0; }
			// Each frame lasts exactly 1/60 s, so deltaTime is always timeScale/60. Unity instead
			// measures the real time the last frame took, so its deltaTime varies from frame to
			// frame.
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += 1 / 60f;

			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour b in all)
				if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
			Each(all, "Update");
			if (Updated != null) Updated();
			RunInvokes();
			RunRoutines();
			Each(Behaviours(), "LateUpdate");
			GuiPass(EventType.Layout);
			if (GUI.click != null) GuiPass(EventType.MouseUp);
			GUI.click = null;
			gui.Clear();
			GuiPass(EventType.Repaint);
			EndOfFrame();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		}

		static bool Runs(MonoBehaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

		static void Each(List<MonoBehaviour> all, string message)
		{
			foreach (MonoBehaviour b in all)
				if (b.started && Runs(b)) Call(b, message);
		}

		static void GuiPass(EventType type)
		{
			Event.current = new Event { type = type };
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.started || !Runs(b)) continue;
				GUI.enabled = true;
				Call(b, "OnGUI");
			}
		}

		static void RunInvokes()
		{
			foreach (Pending c in invokes.ToArray())
			{
				if (c.owner.destroyed) { invokes.Remove(c); continue; }
				if (Time.time < c.time || !c.owner.gameObject.activeInHierarchy) continue;
				if (c.repeat < 0) invokes.Remove(c); else c.time += c.repeat;
				Call(c.owner, c.method);
			}
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				if (r.frame < FrameCount && Time.time >= r.until) Step(r);
			}
		}

		static void EndOfFrame()
		{
			foreach (var d in delayed.ToArray())
				if (Time.time >= d.Value) { delayed.Remove(d); doomed.Add(d.Key); }
			foreach (Object o in doomed.ToArray()) DestroyNow(o);
			doomed.Clear();
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				Load(name);
			}
			if (quitRequested) Quit();
		}

		/// <summary>The application quits: OnApplicationQuit goes to every behaviour.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationQuit");
			Print("quit", "Application.Quit");
			HasQuit = true;
		}

		// ---- messages ----

		internal static void Send(GameObject g, string message, object arg)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				if (Runs(b)) Call(b, message, arg);
		}

		static void Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Method(b.GetType(), name, args.Length);
			if (m == null) return;
			try
			{
				object result = m.Invoke(b, args);
				if (result is IEnumerator routine) StartCoroutine(b, routine);
			}
			catch (TargetInvocationException e) { Error(b, name, e.InnerException); }
		}

		static void Error(MonoBehaviour b, string name, Exception e)
		{
			Print("exception", b.GetType().Name + "." + name + ": " + e.GetType().Name + ": " + e.Message);
		}

		static MethodInfo Method(Type type, string name, int arity)
		{
			string key = type.FullName + "." + name + "/" + arity;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arity);
			return methods[key] = found;
		}

		// ---- coroutines and invokes ----

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator it)
		{
			Routine r = new Routine { owner = owner, it = it };
			routines.Add(r);
			Step(r);
		}

		/// <summary>null waits a frame, WaitForSeconds waits scaled time.</summary>
		static void Step(Routine r)
		{
			r.frame = FrameCount;
			bool more;
			try { more = r.it.MoveNext(); }
			catch (Exception e) { Error(r.owner, "coroutine", e); more = false; }
			if (!more) { routines.Remove(r); return; }
			// Only WaitForSeconds delays by time. Any other yielded value resumes on the next
			// frame, including a Coroutine returned by StartCoroutine. Unity makes a yielded
			// Coroutine wait until that routine has finished.
			WaitForSeconds wait = r.it.Current as WaitForSeconds;
			r.until = wait == null ? float.MinValue : Time.time + wait.seconds;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Pending { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner) { invokes.RemoveAll(c => c.owner == owner); }

		// ---- objects ----

		internal static GameObject FindActive(Func<GameObject, bool> match)
		{
			return objects.FirstOrDefault(g => g.activeInHierarchy && match(g));
		}

		internal static List<Collider> Colliders()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().ToList();
		}

		static readonly Type[] assetTypes = { typeof(Texture), typeof(Texture2D), typeof(Material), typeof(GUISkin) };

		/// <summary>Missing art: a public asset field left null gets a blank placeholder named after the field.</summary>
		internal static Component AddComponent(GameObject g, Component c)
		{
			c.owner = g;
			g.components.Add(c);
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.GetValue(c) != null) continue;
				if (assetTypes.Contains(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
				else if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle());
				if (f.GetValue(c) is Object asset) asset.name = f.Name;
			}
			if (c is MonoBehaviour b && !building && !g.prefab && g.activeInHierarchy) Wake(b);
			return c;
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled) Call(b, "OnEnable");
		}

		static void Awaken(GameObject g)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Wake(b);
		}

		/// <summary>g and the descendants that are active themselves.</summary>
		static List<GameObject> Tree(GameObject g)
		{
			List<GameObject> list = new List<GameObject> { g };
			foreach (Transform child in g.transform)
				if (child.gameObject.activeSelf) list.AddRange(Tree(child.gameObject));
			return list;
		}

		internal static void SetActive(GameObject g, bool value)
		{
			bool was = g.activeInHierarchy;
			g.activeSelf_ = value;
			if (was == g.activeInHierarchy || building || g.prefab) return;
			foreach (GameObject each in Tree(g))
			{
				if (value) Awaken(each);
				else Disable(each);
			}
		}

		static void Disable(GameObject g)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				if (b.enabled && b.awoken) Call(b, "OnDisable");
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			if (t > 0) delayed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			else doomed.Add(obj);
		}

		/// <summary>
		/// No OnDestroy is sent here, either for objects destroyed during play or for those cleared
		/// by Load. Unity sends OnDestroy to each behaviour that had received Awake.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject g = obj as GameObject;
			Component c = obj as Component;
			if (g != null)
			{
				if (g.activeInHierarchy && !g.prefab) foreach (GameObject each in Tree(g)) Disable(each);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				MarkDestroyed(g);
			}
			else if (c != null)
			{
				if (c is MonoBehaviour b && Runs(b)) Call(b, "OnDisable");
				c.owner.components.Remove(c);
			}
			obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			objects.Remove(g);
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform child in g.transform.children) MarkDestroyed(child.gameObject);
		}

		/// <summary>Copies the object with its children and components; references inside the copy point into it.</summary>
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, map);
			foreach (Object o in map.Values)
			{
				if (!(o is MonoBehaviour)) continue;
				// Only public fields that hold a single Object are pointed into the copy. Unity
				// also remaps references held in [SerializeField] private fields and inside arrays
				// and lists.
				foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					if (f.GetValue(o) is Object value && map.TryGetValue(value, out Object inside)) f.SetValue(o, inside);
			}
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object o in map.Values)
				if (o is GameObject each) objects.Add(each);
			if (!building && copy.activeInHierarchy)
				foreach (GameObject each in Tree(copy)) Awaken(each);
			return map[original];
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject { name = source.name, tag = source.tag, activeSelf_ = source.activeSelf_ };
			map[source] = g;
			foreach (Component c in source.components)
			{
				Component copy = c.Copy();
				copy.owner = g;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				Transform t = Clone(child.gameObject, map).transform;
				t.parent_ = g.transform;
				g.transform.children.Add(t);
			}
			return g;
		}
	}
}

// Stand-in for the Unity engine's player loop: frames, time, input, coroutines, scenes, resources and logs.
// The start program (start/) plays the part of the engine's build settings: it registers the scenes and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class Engine
	{
		public static List<GameObject> roots = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static bool building;
		static List<GameObject> built = new List<GameObject>();
		public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static string pendingScene;
		public static string activeScene = "";
		public static bool quitRequested;
		public static Action<string> output = Console.WriteLine;
		public static List<string> log = new List<string>();
		public static List<string> errors = new List<string>();
		internal static bool inFixed;
		static float fixedTime;

		public static void Print(string line) { log.Add(line); output?.Invoke(line); }

		/// <summary>Drops every object, scene, prefab and clock: a fresh engine (tests start from here).</summary>
		public static void Reset()
		{
			foreach (GameObject root in roots.ToArray()) DestroyNow(root);
			ResetLeafState(); global::cInput.Reset();
			roots.Clear(); destroyQueue.Clear(); prefabs.Clear(); scenes.Clear(); log.Clear(); errors.Clear(); built.Clear();
			building = false; pendingScene = null; activeScene = ""; quitRequested = false; fixedTime = 0;
			Time.Reset(); Input.Reset(); Physics.Reset();
		}

		// ---- building scenes and prefabs: nothing wakes until the whole tree is built ----
		public static void BeginBuild() { building = true; }
		public static void EndBuild()
		{
			building = false;
			List<GameObject> made = built.ToList();
			built.Clear();
			foreach (GameObject go in made)
				foreach (Component c in go.comps) Serialization.FillNulls(c);
			foreach (GameObject root in roots.ToArray())
				if (made.Contains(root) && root.activeInHierarchy) Activate(root);
		}
		internal static void Register(GameObject go)
		{
			roots.Add(go);
			if (building) built.Add(go);
		}
		/// <summary>Makes a built object a prefab asset: out of the scene, never woken, kept across loads.</summary>
		public static GameObject Asset(GameObject go)
		{
			roots.Remove(go);
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.go.asset = true;
			return go;
		}
		public static void AddPrefab(string name, GameObject go) { prefabs[name] = Asset(go); }
		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject root in roots.ToArray())
				foreach (GameObject g in Walk(root)) yield return g;
		}
		static IEnumerable<GameObject> Walk(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.tr.children.ToArray())
				foreach (GameObject g in Walk(c.go)) yield return g;
		}

		// ---- lifecycle ----
		internal static void Awaken(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.enableCalled && mb.go.activeInHierarchy) Enable(mb);
		}
		internal static void Enable(MonoBehaviour mb) { mb.enableCalled = true; Call(mb, "OnEnable"); }
		internal static void Disable(MonoBehaviour mb) { if (!mb.enableCalled) return; mb.enableCalled = false; Call(mb, "OnDisable"); }
		static void Activate(GameObject go)
		{
			if (go.asset || go.destroyed) return;
			foreach (Component c in go.comps.ToArray())
			{
				if (!go.activeInHierarchy) return;
				Awaken(c);
			}
			foreach (Transform t in go.tr.children.ToArray()) if (t.go.activeInHierarchy) Activate(t.go);
		}
		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.comps.ToArray())
				if (c is MonoBehaviour mb) { Disable(mb); mb.StopAllCoroutines(); }
			foreach (Transform t in go.tr.children.ToArray()) if (t.go.activeSelf) Deactivate(t.go);
		}
		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (building || go.asset) return;
			bool now = go.activeInHierarchy;
			if (now && !was) Activate(go);
			else if (was && !now) Deactivate(go);
		}

		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		internal static MethodInfo Method(Type t, string name)
		{
			string key = t.FullName + ":" + name;
			if (methodCache.TryGetValue(key, out MethodInfo m)) return m;
			for (Type k = t; k != null && m == null; k = k.BaseType)
				m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methodCache[key] = m;
		}
		/// <summary>Calls a message on one script as Unity does: an exception is logged and the game goes on.</summary>
		internal static object Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return null;
			return Invoke(mb, m, m.GetParameters().Length == 0 ? null : args);
		}
		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		internal static bool Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (MonoBehaviour mb in go.comps.OfType<MonoBehaviour>().ToArray())
				{
					if (mb.destroyed) continue;
					MethodInfo m = null;
					for (Type k = mb.GetType(); k != null && m == null; k = k.BaseType)
					{
						var found = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
							.Where(x => x.Name == name && x.GetParameters().Length <= 1).ToList();
						m = found.FirstOrDefault(x => x.GetParameters().Length == (hasValue ? 1 : 0)) ?? found.FirstOrDefault();
					}
					if (m == null) continue;
					received = true;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) { Invoke(mb, m, null); continue; }
					if (!hasValue || (value != null && !ps[0].ParameterType.IsInstanceOfType(value)))
					{
						Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + "\nCalling function " + name + " with " + (hasValue ? "an argument of another type" : "no parameters") + " but the function requires 1.");
						continue;
					}
					Invoke(mb, m, new[] { value });
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
			return received;
		}
		internal static void SendPhysics(GameObject go, string name, object arg) { Send(go, name, arg, true, SendMessageOptions.DontRequireReceiver); }
		internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in Walk(go).ToArray())
				if (g.activeInHierarchy) received |= Send(g, name, value, hasValue, SendMessageOptions.DontRequireReceiver);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}

		// ---- destroy ----
		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			// A Transform passed here destroys its whole GameObject, whereas Unity refuses to
			// destroy a Transform and logs an error.
			if (obj is Transform tr) obj = tr.go;
			if (obj is GameObject go)
			{
				bool was = go.activeInHierarchy;
				if (was && !go.asset) Deactivate(go);
				Kill(go);
				if (go.tr.parentT != null) go.tr.parentT.children.Remove(go.tr); else roots.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb) { if (c.go.activeInHierarchy) Disable(mb); mb.StopAllCoroutines(); if (mb.awoken) Call(mb, "OnDestroy"); }
				c.go.comps.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}
		static void Kill(GameObject go)
		{
			foreach (Transform t in go.tr.children.ToArray()) Kill(t.go);
			foreach (Component c in go.comps.ToArray())
			{
				if (c is MonoBehaviour mb && mb.awoken) { mb.StopAllCoroutines(); Call(mb, "OnDestroy"); }
				c.destroyed = true;
			}
			go.destroyed = true;
		}

		// ---- scenes ----
		public static void LoadScene(string name) { pendingScene = name; }
		public static string SceneName(string path) { return path.Substring(path.LastIndexOf('/') + 1); }
		static void DoLoad(string path)
		{
			string name = SceneName(path);
			// A name with no registered scene is not rejected: the current scene is still torn
			// down below and left empty, while Unity logs an error and keeps the scene it has.
			var scene = scenes.FirstOrDefault(s => SceneName(s.Key) == name);
			foreach (GameObject root in roots.ToArray()) if (!root.dontDestroy) DestroyNow(root);
			destroyQueue.RemoveAll(d => Object.IsNull(d.Key));
			Physics.NewScene();
			activeScene = name;
			Time.timeSinceLevelLoad = 0;
			Print("[scene] loaded " + path);
			if (scene.Value == null) { Print("[scene] " + path + " has no content"); return; }
			BeginBuild();
			scene.Value();
			EndBuild();
		}
		public static void LoadFirstScene() { DoLoad(scenes[0].Key); }

		// ---- one frame ----
		public static void Frame(float dt)
		{
			Input.BeginFrame();
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.unscaledTime += dt;
			// This clock moves by the frame's dt rather than by wall time as Unity's does, so it
			// stays in step with unscaledTime.
			Time.realtimeSinceStartup += dt;
			Time.deltaTimeScaled = dt * Time.timeScale;
			Time.time += Time.deltaTimeScaled;
			Time.timeSinceLevelLoad += Time.deltaTimeScaled;

			RunStarts();
			while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f)
			{
				fixedTime += Time.fixedDeltaTime;
				inFixed = true;
				CallAll("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				inFixed = false;
			}
			RunStarts();
			CallAll("Update");
			foreach (MonoBehaviour mb in Scripts(false))
			{
				foreach (var inv in mb.invokes.Where(i => i.Value <= Time.time).ToList())
				{
					mb.invokes.Remove(inv);
					if (!mb.destroyed) Call(mb, inv.Key);
				}
				foreach (Coroutine co in mb.coroutines.ToArray()) if (!co.done && Ready(co)) Step(co);
			}
			CallAll("LateUpdate");
			Renderer.SendVisibility();
			GUI.BeginFrame();
			CallAll("OnGUI");
			EndOfFrame();
		}
		static void EndOfFrame()
		{
			foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToList())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; DoLoad(s); }
		}
		static List<MonoBehaviour> Scripts(bool enabledOnly)
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in SceneObjects())
				if (g.activeInHierarchy)
					foreach (Component c in g.comps)
						if (c is MonoBehaviour mb && mb.awoken && (!enabledOnly || mb.enabled)) list.Add(mb);
			return list;
		}
		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Scripts(true))
				if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
		}
		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in Scripts(true))
				if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, message);
		}

		// ---- coroutines ----
		static bool Ready(Coroutine co)
		{
			object w = co.waiting;
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.time >= co.waitUntil;
			if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
			if (w is Coroutine inner) return inner.done;
			// WaitForEndOfFrame, WaitForFixedUpdate and any other yielded object fall through to
			// here and resume after the next Update, whereas Unity resumes the first two at the
			// end of the current frame and after the next physics step.
			return true;
		}
		internal static void Step(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; co.stack.Clear(); }
				if (!more) { if (co.stack.Count > 0) co.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waiting = y;
				if (y is WaitForSeconds ws) co.waitUntil = Time.time + ws.seconds;
				return;
			}
			co.done = true;
			co.owner.coroutines.Remove(co);
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			// Any Object that is neither a GameObject nor a Component comes back as the same
			// instance, whereas Unity's Instantiate makes a copy.
			if (src == null) return original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			Func<Object, Object> remap = o => o != null && map.TryGetValue(o, out Object c) ? c : o;
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) Serialization.Copy((Component)pair.Key, (Component)pair.Value, remap);
			Transform t = copy.tr;
			if (position.HasValue) { t.localPosition = position.Value; t.localRotation = rotation.Value; }
			else { t.localPosition = src.tr.position; t.localRotation = src.tr.rotation; }
			if (parent != null)
			{
				roots.Remove(copy);
				if (position.HasValue || worldSpace)
				{
					Vector3 p = t.localPosition; Quaternion r = t.localRotation;
					t.parentT = parent; parent.children.Add(t);
					t.position = p; t.rotation = r;
				}
				else
				{
					t.parentT = parent; parent.children.Add(t);
					t.localPosition = src.tr.localPosition; t.localRotation = src.tr.localRotation;
				}
			}
			if (building) built.Add(copy);
			else if (copy.activeInHierarchy) Activate(copy);
			return original is GameObject ? copy : map[original];
		}
		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false) { layer = src.layer, tag = src.tag };
			go.activeSelfField = src.activeSelfField;
			roots.Add(go);
			map[src] = go;
			map[src.tr] = go.tr;
			go.tr.localPosition = src.tr.localPosition;
			go.tr.localRotation = src.tr.localRotation;
			go.tr.localScale = src.tr.localScale;
			foreach (Component c in src.comps)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go;
				go.comps.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.tr.children)
			{
				GameObject cc = CopyTree(child.go, map);
				roots.Remove(cc);
				cc.tr.parentT = go.tr;
				go.tr.children.Add(cc.tr);
			}
			return go;
		}
	}

	public sealed partial class Time
	{
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		internal static float deltaTimeScaled;
		public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : deltaTimeScaled; } }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		/// <summary>
		/// Unlike Unity, where fixedTime is the time of the latest fixed step and Time.time reads
		/// that value during FixedUpdate, both give the frame time here.
		/// </summary>
		public static float fixedTime { get { return time; } }
		public static int frameCount { get; internal set; }
		/// <summary>
		/// No smoothing is applied; Unity averages deltaTime over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		internal static void Reset() { timeScale = 1; deltaTimeScaled = 0; unscaledDeltaTime = 0; time = 0; unscaledTime = 0; timeSinceLevelLoad = 0; realtimeSinceStartup = 0; frameCount = 0; }
	}

	public sealed partial class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		/// <summary>The start program holds or releases a key; the change shows from the next frame.</summary>
		public static void SetKey(KeyCode key, bool isDown) { if (isDown) held.Add(key); else held.Remove(key); }
		internal static void BeginFrame()
		{
			down.Clear(); up.Clear();
			foreach (KeyCode k in held) if (!last.Contains(k)) down.Add(k);
			foreach (KeyCode k in last) if (!held.Contains(k)) up.Add(k);
			last.Clear(); last.UnionWith(held);
		}
		internal static void Reset() { held.Clear(); last.Clear(); down.Clear(); up.Clear(); }
		public static bool GetKey(KeyCode key) { return last.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Parse(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool anyKey { get { return last.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		/// <summary>
		/// Always 0 here, even for unknown axis names, which Unity rejects with an
		/// ArgumentException.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }
		/// <summary>
		/// Fixed at zero; Unity reports the pointer position in pixels.
		/// </summary>
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		static KeyCode Parse(string name)
		{
			// An unknown name gives KeyCode.None and so reads as not pressed, where Unity throws
			// an ArgumentException; names such as "up" that Unity maps to arrow keys match no
			// member here.
			return Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k) ? k : KeyCode.None;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
		AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
		JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13,
		JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5,
		Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9, Joystick1Button10, Joystick1Button11,
		Joystick1Button12, Joystick1Button13, Joystick1Button14, Joystick1Button15, Joystick1Button16, Joystick1Button17,
		Joystick1Button18, Joystick1Button19,
	}

	public sealed partial class Application
	{
		/// <summary>
		/// A fixed relative path; Unity reports the player's data folder.
		/// </summary>
		public static string dataPath = "Data";
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Nothing shuts down here; only the flag is set and a line logged, whereas Unity closes
		/// the player.
		/// </summary>
		public static void Quit() { Engine.quitRequested = true; Engine.Print("[quit] Application.Quit"); }
	}

	public sealed partial class Debug
	{
		public static void Log(object message) { Engine.Print("[log] " + message); }
		public static void LogWarning(object message) { Engine.Print("[warning] " + message); }
		public static void LogError(object message) { Engine.errors.Add(message + ""); Engine.Print("[error] " + message); }
		public static void LogException(Exception e) { Engine.errors.Add(e.ToString()); Engine.Print("[exception] " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		/// <summary>
		/// Draws nothing, where Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawRay(Vector3 a, Vector3 b) { }
	}

	public partial class YieldInstruction { }
	public sealed partial class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed partial class WaitForEndOfFrame : YieldInstruction { }
	public sealed partial class WaitForFixedUpdate : YieldInstruction { }
	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public partial class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}

	public sealed partial class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			// Only names registered with AddPrefab are found, and only as a GameObject or one of
			// its components; Unity loads any asset type from Resources folders by path.
			if (!Engine.prefabs.TryGetValue(path, out GameObject go)) return null;
			if (systemTypeInstance.IsInstanceOfType(go)) return go;
			return go.GetComponent(systemTypeInstance);
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
	}
}

namespace UnityEngine.SceneManagement
{
	public partial struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get { string n = name; return Engine.scenes.FindIndex(s => Engine.SceneName(s.Key) == n); } }
	}
	public partial class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
		public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(Engine.scenes[sceneBuildIndex].Key); }
	}
}

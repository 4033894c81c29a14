// Stand-in for the cInput asset (Roidz' key-mapping input manager): named actions with two key bindings, axes built from action pairs, interactive rebinding.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class cInput
{
	class Action { public string name, defPrimary, defSecondary, primary, secondary; public bool changed; }
	class Axis { public string neg, pos; public float sensitivity = 3f, gravity = 3f, value, lastTime = -1f; }

	static readonly List<Action> actions = new List<Action>();
	static readonly Dictionary<string, Axis> axes = new Dictionary<string, Axis>();
	static Action scanAction; static int scanSlot, scanStartFrame, scanEndFrame = -1;
	static cInputHook hook;

	/// <summary>Fired after any binding change or reset (also when an interactive change is cancelled with Escape).</summary>
	public static event System.Action OnKeyChanged;

	public static int length { get { return actions.Count; } }

	public static void Init(bool unused) { }
	/// <summary>Forgets every action, as a new run of the program does (the engine's Reset calls it).</summary>
	internal static void Reset() { actions.Clear(); axes.Clear(); scanAction = null; scanEndFrame = -1; hook = null; OnKeyChanged = null; }

	static Action Find(string name) { return actions.Find(a => a.name == name); }

	/// <summary>Declares an action with its default keys. A binding the player changed is kept.</summary>
	public static void SetKey(string action, string primary, string secondary)
	{
		Action a = Find(action);
		if (a == null) { a = new Action { name = action }; actions.Add(a); }
		a.defPrimary = primary; a.defSecondary = secondary;
		if (!a.changed) { a.primary = primary; a.secondary = secondary; }
	}

	public static void SetAxis(string axis, string negativeAction, string positiveAction)
	{
		Axis x; if (!axes.TryGetValue(axis, out x)) axes[axis] = x = new Axis();
		x.neg = negativeAction; x.pos = positiveAction;
	}
	public static void SetAxisSensitivity(string axis, float sensitivity) { Axis x; if (axes.TryGetValue(axis, out x)) x.sensitivity = sensitivity; else Debug.LogError("cInput: no axis " + axis); }
	public static void SetAxisGravity(string axis, float gravity) { Axis x; if (axes.TryGetValue(axis, out x)) x.gravity = gravity; else Debug.LogError("cInput: no axis " + axis); }

	/// <summary>-1..1: moves towards the pressed direction at sensitivity/s, back to 0 at gravity/s (unscaled time); snaps to 0 on reversal.</summary>
	public static float GetAxis(string axis)
	{
		Axis x; if (!axes.TryGetValue(axis, out x)) { Debug.LogError("cInput: no axis " + axis); return 0f; }
		float now = Time.unscaledTime, dt = x.lastTime < 0f || now < x.lastTime ? Time.unscaledDeltaTime : now - x.lastTime;
		x.lastTime = now;
		float target = (GetKey(x.pos) ? 1f : 0f) - (GetKey(x.neg) ? 1f : 0f);
		if (target != 0f) {
			if (x.value * target < 0f) x.value = 0f;
			x.value = Mathf.MoveTowards(x.value, target, x.sensitivity * dt);
		} else x.value = Mathf.MoveTowards(x.value, 0f, x.gravity * dt);
		return x.value;
	}

	// Key strings that are not KeyCodes ("Mouse Up", "Joy1 Axis 1-") belong to devices this machine lacks: never pressed.
	static bool Key(string key, Func<KeyCode, bool> test)
	{
		KeyCode k;
		return !string.IsNullOrEmpty(key) && char.IsLetter(key[0]) && Enum.TryParse(key, out k) && k != KeyCode.None && test(k);
	}
	// While a key is being captured (and on the frame it is captured) actions read as not pressed.
	static bool Blocked { get { return scanAction != null || scanEndFrame == Time.frameCount; } }
	static bool Check(string action, Func<KeyCode, bool> test)
	{
		Action a = Find(action);
		if (a == null) { Debug.LogError("cInput: no action " + action); return false; }
		return !Blocked && (Key(a.primary, test) || Key(a.secondary, test));
	}
	public static bool GetKey(string action) { return Check(action, Input.GetKey); }
	public static bool GetKeyDown(string action) { return Check(action, Input.GetKeyDown); }
	public static bool GetButtonDown(string action) { return Check(action, Input.GetKeyDown); }

	/// <summary>Slot 0 = action name, 1 = primary key, 2 = secondary key.</summary>
	public static string GetText(int index, int slot)
	{
		if (index < 0 || index >= actions.Count) { Debug.LogError("cInput: no action at index " + index); return ""; }
		Action a = actions[index];
		return slot == 1 ? a.primary : slot == 2 ? a.secondary : a.name;
	}
	public static string GetText(int index) { return GetText(index, 0); }
	public static string GetText(string action, int slot) { return GetText(actions.IndexOf(Find(action)), slot); }
	public static string GetText(string action) { return GetText(action, 1); }

	/// <summary>Direct rebind of both keys.</summary>
	public static void ChangeKey(string action, string primary, string secondary)
	{
		Action a = Find(action);
		if (a == null) { Debug.LogError("cInput: no action " + action); return; }
		a.primary = primary; a.secondary = secondary; a.changed = true;
		Fire();
	}

	/// <summary>Interactive rebind: the next key pressed (from the next frame on) becomes the slot's key; Escape cancels.</summary>
	public static void ChangeKey(string action, int slot)
	{
		Action a = Find(action);
		if (a == null || (slot != 1 && slot != 2)) { Debug.LogError("cInput: cannot change " + action + " slot " + slot); return; }
		scanAction = a; scanSlot = slot; scanStartFrame = Time.frameCount;
		if (hook == null || !Engine.roots.Contains(hook.gameObject)) {	// destroyed, or dropped by Engine.Reset
			GameObject go = new GameObject("cInput");
			hook = go.AddComponent<cInputHook>();
			UnityEngine.Object.DontDestroyOnLoad(go);
		}
	}

	public static void ResetInputs()
	{
		scanAction = null;
		foreach (Action a in actions) { a.primary = a.defPrimary; a.secondary = a.defSecondary; a.changed = false; }
		Fire();
	}

	static void Fire() { if (OnKeyChanged != null) OnKeyChanged(); }

	static readonly KeyCode[] allKeys = (KeyCode[])Enum.GetValues(typeof(KeyCode));
	internal static void Scan()
	{
		if (scanAction == null || Time.frameCount <= scanStartFrame) return;
		foreach (KeyCode k in allKeys) {
			if (k == KeyCode.None || !Input.GetKeyDown(k)) continue;
			if (k != KeyCode.Escape) {
				if (scanSlot == 1) scanAction.primary = k.ToString(); else scanAction.secondary = k.ToString();
				scanAction.changed = true;
			}
			scanAction = null; scanEndFrame = Time.frameCount;
			Fire();
			return;
		}
	}
}

/// <summary>Per-frame hook of cInput (on the hidden DontDestroyOnLoad object "cInput"): captures the key of an interactive rebind.</summary>
internal class cInputHook : MonoBehaviour
{
	void Update() { cInput.Scan(); }
}

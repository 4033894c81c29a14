// Stand-in for the Invoker asset: calls a delegate after a delay of real (unscaled) time, so it works while Time.timeScale is 0.
using System.Collections.Generic;
using UnityEngine;

public static class Invoker
{
	static InvokerHook hook;

	public static void InvokeDelayed(Invokable func, float delaySeconds)
	{
		if (hook == null || !Engine.roots.Contains(hook.gameObject)) {	// destroyed, or dropped by Engine.Reset
			GameObject go = new GameObject("Invoker");
			hook = go.AddComponent<InvokerHook>();
			Object.DontDestroyOnLoad(go);
		}
		hook.pending.Add(new KeyValuePair<float, Invokable>(Time.unscaledTime + delaySeconds, func));
	}
}

/// <summary>Per-frame hook of Invoker (hidden DontDestroyOnLoad object "Invoker"): fires the delegates whose real-time due has come, in order of registration.</summary>
internal class InvokerHook : MonoBehaviour
{
	[System.NonSerialized] internal readonly List<KeyValuePair<float, Invokable>> pending = new List<KeyValuePair<float, Invokable>>();

	void Update()
	{
		float now = Time.unscaledTime;
		for (int i = 0; i < pending.Count; ) {
			if (pending[i].Key > now) { i++; continue; }
			Invokable f = pending[i].Value;
			pending.RemoveAt(i);
			f();	// a null delegate throws here, as the real one does
		}
	}
}

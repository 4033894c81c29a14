// Stand-in for Unity's Animator (Mecanim): plays nothing; it remembers the state asked for on each layer and the parameter values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public partial class Animator : Behaviour
    {
        public float speed = 1f;
        public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;
        public bool applyRootMotion;

        [NonSerialized] Dictionary<int, string> states = new Dictionary<int, string>();
        [NonSerialized] Dictionary<int, float> stateTimes = new Dictionary<int, float>();
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] Dictionary<string, int> ints = new Dictionary<string, int>();
        [NonSerialized] HashSet<string> triggers = new HashSet<string>();

        // layer -1 means "whichever layer has the state"; with no state machine here it is layer 0.
        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            int l = Math.Max(0, layer);
            states[l] = stateName;
            stateTimes[l] = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }
        // The state last played on a layer (null if none), and its start normalized time.
        public string GetCurrentStateName(int layer) { string s; return states.TryGetValue(layer, out s) ? s : null; }
        public float GetCurrentStateStartTime(int layer) { float t; return stateTimes.TryGetValue(layer, out t) ? t : 0f; }
        public string currentState { get { return GetCurrentStateName(0); } }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public bool IsTriggerSet(string name) { return triggers.Contains(name); }
    }
}

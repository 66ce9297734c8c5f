// Part of the engine stand-in: Animator and Animation record what they are told; no clip ever plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        string state;

        void Set(string name, object value) => values[name] = value;
        T Get<T>(string name) => values.TryGetValue(name, out object v) && v is T t ? t : default;

        public void SetBool(string name, bool value) => Set(name, value);
        public bool GetBool(string name) => Get<bool>(name);
        public void SetFloat(string name, float value) => Set(name, value);
        public float GetFloat(string name) => Get<float>(name);
        // A trigger stays set (GetBool reads it) until reset, as no transition consumes it.
        public void SetTrigger(string name) => Set(name, true);

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() => isPlaying = true;
    }
}

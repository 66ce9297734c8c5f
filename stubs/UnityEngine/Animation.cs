// Part of the engine stand-in: Animator and Animation play the clips the host gave them (Host.Clips), one at a
// time, sending each event to the components of their object as scaled time passes it; no pose is animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    // A clip as the host gives it: a name ("" for an Animator's entry clip), a length in seconds and its events
    public sealed class Clip
    {
        internal readonly string name;
        internal readonly float length;
        internal readonly (float time, string method, object arg)[] events;

        public Clip(string name, float length, params (float time, string method, object arg)[] events)
        {
            this.name = name;
            this.length = length;
            this.events = events;
        }
    }

    // The clips of one Animator or Animation and the one playing (copied with its component by Instantiate)
    [Serializable]
    internal sealed class ClipPlayer
    {
        internal List<Clip> clips = new List<Clip>();
        internal Clip playing;
        // the bool whose clip repeats while it stays true
        internal string repeating;
        float time;
        int next, starts;

        internal Clip Find(string name) => clips.Find(c => c.name == name);

        // starting a clip drops the events its predecessor still had pending
        internal void Play(Clip clip, string repeatWhile = null)
        {
            playing = clip;
            repeating = repeatWhile;
            time = 0;
            next = 0;
            starts++;
        }

        internal void Stop()
        {
            playing = null;
            repeating = null;
            starts++;
        }

        // sends the events that the time passed reaches, like SendMessage; a repeating clip starts over at its end
        internal void Advance(float dt, GameObject go)
        {
            Clip c = playing;
            int run = starts;
            if (c == null) return;
            time += dt;
            while (true)
            {
                while (next < c.events.Length && c.events[next].time <= time)
                {
                    var e = c.events[next++];
                    go.SendMessageToComponents(e.method, e.arg);
                    if (starts != run) return;
                }
                if (time < c.length) return;
                if (repeating == null) { playing = null; return; }
                time -= c.length;
                next = 0;
            }
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        string state;
        internal ClipPlayer player = new ClipPlayer();

        void Set(string name, object value) => values[name] = value;
        T Get<T>(string name) => values.TryGetValue(name, out object v) && v is T t ? t : default;

        // a bool turned on plays its clip over and over; turned off, the clip stops
        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            Set(name, value);
            if (value && !was) Begin(name, name);
            else if (!value && player.repeating == name) player.Stop();
        }
        public bool GetBool(string name) => Get<bool>(name);
        public void SetFloat(string name, float value) => Set(name, value);
        public float GetFloat(string name) => Get<float>(name);
        // A trigger stays set (GetBool reads it) until reset, as no transition consumes it; it plays its clip.
        public void SetTrigger(string name)
        {
            Set(name, true);
            Begin(name);
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            state = stateName;
            Begin(stateName);
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };

        void Begin(string name, string repeatWhile = null)
        {
            Clip clip = player.Find(name);
            if (clip == null) return;
            state = name;
            player.Play(clip, repeatWhile);
        }

        // the entry clip starts each time the object is enabled
        void OnEnable() => Begin("");
        void OnDisable() => player.Stop();
        void Update() => player.Advance(Time.deltaTime, gameObject);
    }

    public class Animation : Behaviour
    {
        internal ClipPlayer player = new ClipPlayer();

        // plays its clip unless it is playing already
        public bool Play()
        {
            if (player.playing == null && player.clips.Count > 0) player.Play(player.clips[0]);
            return player.playing != null;
        }

        void OnDisable() => player.Stop();
        void Update() => player.Advance(Time.deltaTime, gameObject);
    }
}

// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip and AnimationEvent: clip states with time running
// on the game clock (scaled time), stopping at the clip's end as Unity's do, firing the clip's events; a clip's curves on
// a Transform's localPosition or localEulerAngles set them (a door turning on its hinge); no other pose is sampled.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        float end;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        internal readonly List<(string path, string property, AnimationCurve curve)> curves = new List<(string, string, AnimationCurve)>();
        public void AddEvent(AnimationEvent evt) => events.Add(evt);
        public WrapMode wrapMode;
        public bool legacy;
        public float length => end;

        // Keys set on a clip make its length, as in Unity; only Transform curves drive anything here.
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            foreach (Keyframe k in curve.keys) end = Math.Max(end, k.time);
            if (type == typeof(Transform)) curves.Add((relativePath, propertyName, curve));
        }
    }

    public class AnimationState
    {
        internal readonly AnimationClip clip;
        internal bool playing, ended;
        float baseTime, clock, speedValue = 1f;
        int changedFrame;

        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip.wrapMode; }

        public string name { get; }
        public WrapMode wrapMode;
        public float length => clip.length;

        void Rebase(float t) { baseTime = t; clock = Time.time; changedFrame = Time.frameCount; }

        public bool enabled
        {
            get { Settle(); return playing; }
            set { if (value != enabled) { Rebase(time); playing = value; } }
        }

        public float time
        {
            get { Settle(); return playing ? baseTime + (Time.time - clock) * speedValue : baseTime; }
            set { Rebase(value); }
        }

        public float speed { get => speedValue; set { Rebase(time); speedValue = value; } }

        // A Once/Default state that ran past an end (after the frame it was last changed in) stops and rewinds.
        void Settle()
        {
            if (!playing || Time.frameCount <= changedFrame || wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong) return;
            float t = baseTime + (Time.time - clock) * speedValue;
            if (wrapMode == WrapMode.ClampForever) return;
            if ((speedValue > 0f && t >= length) || (speedValue < 0f && t <= 0f)) { playing = false; baseTime = 0f; ended = true; }
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        [NonSerialized] List<AnimationState> states;
        // The clips added, under their state names: kept as Unity serializes them, so a copy (Instantiate) has them too.
        List<AnimationClip> clips = new List<AnimationClip>();
        List<string> clipNames = new List<string>();
        int plays;

        void OnEnable() { if (playAutomatically) Play(); }

        List<AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new List<AnimationState>();
                    if (clip != null) AddState(clip, clip.name);
                    for (int i = 0; i < clips.Count; i++) AddState(clips[i], clipNames[i]);
                }
                return states;
            }
        }

        public AnimationState this[string name] => States.Find(s => s.name == name);

        public void AddClip(AnimationClip clip, string newName)
        {
            clips.Add(clip);
            clipNames.Add(newName);
            AddState(clip, newName);
        }

        void AddState(AnimationClip clip, string name)
        {
            States.RemoveAll(s => s.name == name);
            states.Add(new AnimationState(clip, name) { wrapMode = clip.wrapMode == WrapMode.Default ? wrapMode : clip.wrapMode });
        }

        public bool isPlaying => States.Exists(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled == true;

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            foreach (AnimationState s in states) if (s != state) { s.enabled = false; s.time = 0f; }
            state.enabled = true;
            if (state.clip.curves.Count > 0 && !posed.Contains(this)) posed.Add(this);
            // Each Play schedules the clip's events only once, at its start time plus the event's
            // time, whatever the state's speed, time or wrap mode. Unity fires them as the state's
            // own time passes them, and again on every loop.
            int play = ++plays;
            // An event is sent to the object's scripts when this play reaches its time.
            foreach (AnimationEvent e in state.clip.events)
                Engine.Schedule(Time.time + e.time, () => { if (play == plays && this != null && isActiveAndEnabled) SendMessage(e.functionName); });
            return true;
        }

        // Animations whose clips move transforms; sampled after the scripts' Update, as in Unity: a playing state sets its
        // curves' values at its time, and one that ran to its end leaves its last frame's.
        internal static readonly List<Animation> posed = new List<Animation>();

        internal static void Pose()
        {
            foreach (Animation a in posed.ToArray())
            {
                if (a == null) { posed.Remove(a); continue; }
                if (!a.isActiveAndEnabled) continue;
                foreach (AnimationState s in a.States)
                {
                    if (s.enabled) a.Sample(s.clip, s.time);
                    else if (s.ended) a.Sample(s.clip, s.speed < 0f ? 0f : s.length);
                    s.ended = false;
                }
            }
        }

        void Sample(AnimationClip clip, float time)
        {
            foreach (var c in clip.curves)
            {
                Transform t = c.path == "" ? transform : transform.Find(c.path);
                string[] p = c.property.Split('.');
                if (t == null || p.Length != 2) continue;
                int axis = "xyz".IndexOf(p[1]);
                if (p[0] == "localPosition") { Vector3 v = t.localPosition; v[axis] = c.curve.Evaluate(time); t.localPosition = v; }
                else if (p[0] == "localEulerAngles") { Vector3 v = t.localEulerAngles; v[axis] = c.curve.Evaluate(time); t.localEulerAngles = v; }
            }
        }

        public void Stop() { plays++; foreach (AnimationState s in States) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (AnimationState s in States) s.time = 0f; }
    }
}

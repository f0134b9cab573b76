// Stand-in for the Unity engine: animation. Curves are evaluated for real (they are math); an Animation
// keeps its clips and states and knows what plays and for how long, but moves nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public int tangentMode { get; set; }
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; tangentMode = 0;
        }
    }

    public class AnimationCurve
    {
        Keyframe[] k;
        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public Keyframe[] keys
        {
            get => (Keyframe[])k.Clone();
            set { k = (Keyframe[])(value ?? new Keyframe[0]).Clone(); Array.Sort(k, (a, b) => a.time.CompareTo(b.time)); }
        }
        public int length => k.Length;
        public Keyframe this[int index] => k[index];
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float t = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
        }

        static float Wrap(float t, float t0, float t1, WrapMode mode)
        {
            float len = t1 - t0;
            if (len <= 0f) return t0;
            if (mode == WrapMode.Loop) return t0 + Mathf.Repeat(t - t0, len);
            if (mode == WrapMode.PingPong) return t0 + Mathf.PingPong(t - t0, len);
            return Mathf.Clamp(t, t0, t1);
        }
        // Cubic Hermite between the two keys around t, with their tangents, as the engine does.
        public float Evaluate(float time)
        {
            if (k.Length == 0) return 0f;
            if (k.Length == 1) return k[0].value;
            float t0 = k[0].time, t1 = k[k.Length - 1].time;
            if (time < t0) time = Wrap(time, t0, t1, preWrapMode);
            else if (time > t1) time = Wrap(time, t0, t1, postWrapMode);
            int i = 0;
            while (i < k.Length - 2 && time > k[i + 1].time) i++;
            Keyframe a = k[i], b = k[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * a.outTangent * dt
                 + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * b.inTangent * dt;
        }
    }

    public class AnimationClip : Object
    {
        readonly List<(string path, Type type, string prop, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();
        float len;
        public WrapMode wrapMode { get; set; }
        public float length => len;
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves.RemoveAll(c => c.path == relativePath && c.type == type && c.prop == propertyName);
            if (curve != null) curves.Add((relativePath, type, propertyName, curve));
            len = 0f;
            foreach (var c in curves) if (c.curve.length > 0) len = Mathf.Max(len, c.curve[c.curve.length - 1].time);
        }
    }

    public class AnimationState
    {
        internal Animation owner;
        internal bool playing;
        internal float startTime;
        float speedValue = 1f;
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get => playing; set { if (value && !playing) startTime = Time.time; playing = value; } }
        public WrapMode wrapMode { get; set; }
        public float length => clip != null ? clip.length : 0f;
        public float speed
        {
            get => speedValue;
            set { float t = time; speedValue = value; time = t; }
        }
        public float time
        {
            get => playing ? (Time.time - startTime) * speedValue : 0f;
            set => startTime = Time.time - (speedValue != 0f ? value / speedValue : 0f);
        }
        internal bool Running
        {
            get
            {
                if (!playing) return false;
                WrapMode w = wrapMode == WrapMode.Default ? owner.wrapMode : wrapMode;
                if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
                float t = time;
                if (t > length || t < -length) { playing = false; return false; }
                return true;
            }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        // A copy made by Instantiate shares this box at first; the copy then takes states of its own.
        sealed class Box { public Animation owner; public List<AnimationState> list = new List<AnimationState>(); }
        Box box;
        List<AnimationState> states
        {
            get
            {
                if (box == null) box = new Box { owner = this };
                else if (box.owner != (object)this)
                {
                    var own = new Box { owner = this };
                    foreach (var s in box.list) own.list.Add(new AnimationState { owner = this, clip = s.clip, name = s.name, wrapMode = s.wrapMode, speed = s.speed });
                    box = own;
                }
                return box.list;
            }
        }
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationCullingType cullingType { get; set; }

        public AnimationState this[string name] => states.Find(s => s.name == name);
        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            RemoveClip(newName);
            states.Add(new AnimationState { owner = this, clip = clip, name = newName, wrapMode = clip.wrapMode });
        }
        public void RemoveClip(string clipName) => states.RemoveAll(s => s.name == clipName);
        public AnimationClip GetClip(string name) => this[name]?.clip;

        AnimationState StateFor(string name)
        {
            var s = this[name];
            if (s == null && clip != null && clip.name == name) { AddClip(clip, name); s = this[name]; }
            return s;
        }
        public bool Play() => clip != null && Play(clip.name);
        /// <summary>
        /// There are no layers in this stub, so playing one state stops every other state. Unity's
        /// default mode stops only the states on the same layer.
        /// </summary>
        public bool Play(string animation)
        {
            var s = StateFor(animation);
            if (s == null) return false;
            foreach (var o in states) o.playing = false;
            s.enabled = true;
            return true;
        }
        /// <summary>
        /// This stub switches to the new state at once, as Play does. Unity blends the weights over
        /// a fade, which lasts 0.3 seconds by default.
        /// </summary>
        public void CrossFade(string animation) => Play(animation);
        public void Stop() { foreach (var s in states) s.playing = false; }
        public void Rewind() { foreach (var s in states) s.time = 0f; }
        public bool isPlaying => states.Exists(s => s.Running);
        public bool IsPlaying(string name) => this[name]?.Running ?? false;
    }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; set; }
        public float length { get; set; }
    }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;
        float startTime;
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { controller = value; startTime = Time.time; }
        }
        // No state machine runs: the current state starts when the controller is set and lasts one second.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = (Time.time - startTime) * speed, length = 1f };
    }
}

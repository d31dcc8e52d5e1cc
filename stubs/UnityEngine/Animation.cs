// Stand-in for Unity's engine: legacy Animation with placeholder clips (a length, and for approach clips a straight-line move).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's WrapMode also has Clamp (equal to Once) and PingPong (4). Neither exists in this
    /// stub.
    /// </summary>
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

    /// <summary>The art is missing: a clip is a length, and optionally a move of its object from one world point to another.
    /// Made by Host.CreateClip / Host.CreateMovingClip.</summary>
    public class AnimationClip : Object
    {
        public float length { get; internal set; }
        internal bool moves;
        internal Vector3 from, to;
    }

    /// <summary>
    /// Unity's AnimationState also carries weight, layer, normalizedTime and blendMode, which this
    /// stub lacks.
    /// </summary>
    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float length => clip.length;
    }

    /// <summary>Play restarts a clip and stops the others; Once ends (time back to 0), Loop wraps, ClampForever holds the end
    /// and stays playing. Advances in scaled time after the coroutines of each frame.</summary>
    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();
        WrapMode mode;

        /// <summary>The default clip for Play() (when unset, the first clip added).</summary>
        public AnimationClip clip { get; set; }

        public WrapMode wrapMode
        {
            get => mode;
            set { mode = value; foreach (var s in states) s.wrapMode = value; }
        }

        public AnimationState this[string name] => states.Find(s => s.name == name);

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = clip, name = newName });
        }

        public bool Play()
        {
            if (clip != null) { var s = states.Find(x => x.clip == clip); return Play(s != null ? s.name : clip.name); }
            return states.Count > 0 && Play(states[0].name);
        }

        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!\n" +
                                 "Please attach an animation clip with the name '" + animation + "' or call this function only for existing animations.");
                return false;
            }
            foreach (var s in states) if (s != state) { s.enabled = false; s.time = 0f; }
            state.enabled = true;
            state.time = 0f;
            Sample(state, 0f);
            return true;
        }

        public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
        public bool isPlaying => states.Exists(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled ?? false;

        internal bool DrivesPosition => states.Exists(s => s.enabled && s.clip.moves);

        WrapMode ModeOf(AnimationState s) => s.wrapMode != WrapMode.Default ? s.wrapMode : mode != WrapMode.Default ? mode : WrapMode.Once;

        internal void Advance(float dt)
        {
            foreach (var s in states.ToArray())
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                float len = s.length;
                switch (ModeOf(s))
                {
                    case WrapMode.Loop:
                        if (len > 0f) s.time = Mathf.Repeat(s.time, len);
                        Sample(s, s.time);
                        break;
                    case WrapMode.ClampForever:
                        Sample(s, Mathf.Min(s.time, len));
                        break;
                    default:
                        if (s.time >= len) { Sample(s, len); s.enabled = false; s.time = 0f; }
                        else Sample(s, s.time);
                        break;
                }
            }
        }

        void Sample(AnimationState s, float t)
        {
            if (s.clip.moves)
                transform.position = Vector3.Lerp(s.clip.from, s.clip.to, s.length > 0f ? t / s.length : 1f);
        }

        internal override void OnCloned()
        {
            var copies = new List<AnimationState>();
            foreach (var s in states)
                copies.Add(new AnimationState { clip = s.clip, name = s.name, enabled = s.enabled, time = s.time, speed = s.speed, wrapMode = s.wrapMode });
            states = copies;
        }
    }
}

// Stand-in for Unity's engine: what is drawn and heard (Renderer, Material, legacy particles, AudioSource/AudioClip, GUI) - state only; audio prints what plays.

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        /// <summary>This renderer's own material (made on first use; a copy of the original's after Instantiate).</summary>
        public Material material => mat ??= new Material { name = name };
        internal override void OnCloned() { if (mat != null) mat = new Material(mat); }
    }

    public class Material : Object
    {
        internal Material() { }
        public Material(Material source)
        {
            name = source.name; color = source.color;
            mainTextureOffset = source.mainTextureOffset;
        }
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureOffset { get; set; }
    }

    /// <summary>Legacy particles: settings only, nothing is simulated.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minSize = 0.1f, maxSize = 0.1f;
        public float maxEnergy = 3f;
        public float minEmission = 50f, maxEmission = 50f;
        public Vector3 localVelocity, rndVelocity;
    }

    public class ParticleAnimator : Component
    {
        public float sizeGrow;
    }

    /// <summary>A placeholder sound: a name and a length (made by Host.CreateAudioClip).</summary>
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    /// <summary>The device's speaker: prints what plays ("[audio] play NAME"). A clip stops playing after its length in real time unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        bool playing;
        double startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }

        public bool isPlaying =>
            playing && (loop || clip == null || Time.real - startedAt < clip.length / (pitch > 0f ? pitch : 1f));

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = true;
            startedAt = Time.real;
            Host.WriteLine("[audio] play " + (clip != null ? clip.name : "(no clip)") + (loop ? " loop" : "") + (mute ? " muted" : ""));
        }
        public void Stop()
        {
            if (isPlaying) Host.WriteLine("[audio] stop " + (clip != null ? clip.name : "(no clip)"));
            playing = false;
        }
        public void Pause()
        {
            if (isPlaying) Host.WriteLine("[audio] pause " + (clip != null ? clip.name : "(no clip)"));
            playing = false;
        }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            Host.WriteLine("[audio] play once " + (clip != null ? clip.name : "(no clip)") + (mute ? " muted" : ""));
        }
    }

    /// <summary>Immediate-mode GUI: draws nothing here.</summary>
    public static class GUI
    {
        // the labels drawn by this frame's OnGUI, for the host's screen
        internal static readonly System.Collections.Generic.List<string> labels = new System.Collections.Generic.List<string>();
        public static void Label(Rect position, string text) { labels.Add(text); }
    }
}

// Stand-in for Unity's engine: the player's side - the Host API that the start program and the tests use (not Unity's API).
//
// Host API
//   World
//     Host.Reset()                            destroys the whole world: scene objects, prefabs, registered resources, coroutines,
//                                             time, input, PlayerPrefs in memory (and the file name), quit flag, Random seed
//                                             (SEED or 0), language, device id. Old references become == null. Host.Output stays.
//     Host.LoadScene(Action build)            runs build as a scene load: no Awake while building (so inspector fields can be set
//                                             first), then Awake/OnEnable for every active object, as Unity does on load.
//     Host.MakePrefab(GameObject go)          makes go (and its children) an asset: out of the scene, never updated, not found by
//                                             Find; Instantiate of it gives a live scene copy. Returns go.
//     Host.RegisterResource(string path, Object asset)    what Resources.Load(path) returns (e.g. a prefab).
//     Host.ResourcesFolder                    folder of text resources: Resources.Load("English") reads English.txt there
//                                             (default: <program folder>/Assets/Resources).
//     Host.SceneObjects()                     the live scene GameObjects (active or not), in creation order.
//     Host.GuiLabels                          the texts GUI.Label drew in the last frame's OnGUI.
//     Host.CreateClip(name, length)           a placeholder AnimationClip; add it with animation.AddClip(clip, name).
//     Host.CreateMovingClip(name, length, from, to)   one that moves its object in a straight line (world points).
//     Host.CreateAudioClip(name, length)      a placeholder AudioClip.
//     Colliders: set collider.size (an axis-aligned box around transform.position).
//     Cameras: camera.WorldToScreenPoint(world) is the inverse of ScreenToWorldPoint (Camera.PixelsPerUnit = 20).
//   Frames
//     Host.Step()                             one frame of 1/60 s: pending HTTP (paced), input, physics steps (triggers), Start,
//                                             Update, coroutines, Invoke, animations, OnGUI, end-of-frame destroys.
//     Host.RunSeconds(float seconds)          frames for that many real seconds; stops early once Application.Quit was called.
//     Host.SetFinger(bool down)               the finger (mouse button 0) from the next frame on: down/up edges last one frame.
//     Host.SetFingerPosition(Vector3 screen)  Input.mousePosition, in screen pixels (1280 x 720, origin bottom left).
//     Host.PressKey(KeyCode key)              down (and held) in the next frame, up in the one after.
//   Run
//     Host.Output                             where Debug and the stand-ins print (default Console.Out).
//     Host.PlayerPrefsFile                    the PlayerPrefs file; setting it loads the file when it exists.
//     Host.QuitRequested                      true once the game called Application.Quit.
//     Host.Shutdown()                         OnApplicationQuit to the scripts, then saves PlayerPrefs: the end of a run.
//     Host.Language, Host.DeviceId            Application.systemLanguage (English) and SystemInfo.deviceUniqueIdentifier.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        internal static bool quitRequested;
        internal static string prefsFile;

        public static TextWriter Output { get; set; } = Console.Out;
        public static bool QuitRequested => quitRequested;
        public static SystemLanguage Language { get; set; } = SystemLanguage.English;
        public static string DeviceId { get; set; } = DefaultDeviceId();
        public static string ResourcesFolder { get; set; } = DefaultResources();

        internal static void WriteLine(string line) => Output?.WriteLine(line);

        static string DefaultDeviceId() => Environment.GetEnvironmentVariable("DEVICE_ID") is string d && d.Length > 0 ? d : "device-0001";
        static string DefaultResources() => Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
        internal static int DefaultSeed() => int.TryParse(Environment.GetEnvironmentVariable("SEED"), out var s) ? s : 0;

        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            WWW.Reset();
            PlayerPrefs.Clear();
            Resources.Clear();
            Advertisements.Advertisement.Reset();
            prefsFile = null;
            quitRequested = false;
            Random.Seed(DefaultSeed());
            Language = SystemLanguage.English;
            DeviceId = DefaultDeviceId();
            ResourcesFolder = DefaultResources();
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            Application.targetFrameRate = -1;
        }

        public static void LoadScene(Action build) => Engine.LoadScene(build);

        public static GameObject MakePrefab(GameObject go)
        {
            if ((object)go.transform.parentT != null) go.transform.SetParent(null, true);
            go.isAsset = true;
            Engine.Refresh(go);
            return go;
        }

        public static void RegisterResource(string path, Object asset) => Resources.Register(path, asset);

        public static IReadOnlyList<string> GuiLabels => GUI.labels;

        public static List<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (var g in Engine.objects)
                if (!g.destroyed && !g.Root.isAsset) list.Add(g);
            return list;
        }

        public static AnimationClip CreateClip(string name, float length) => new AnimationClip { name = name, length = length };

        public static AnimationClip CreateMovingClip(string name, float length, Vector3 from, Vector3 to) =>
            new AnimationClip { name = name, length = length, moves = true, from = from, to = to };

        public static AudioClip CreateAudioClip(string name, float length) => new AudioClip { name = name, length = length };

        public static void Step() => Engine.Step();

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < frames && !quitRequested; i++) Engine.Step();
        }

        public static void SetFinger(bool down) => Input.wantFinger = down;
        public static void SetFingerPosition(Vector3 screenPos) => Input.position = screenPos;
        public static void PressKey(KeyCode key) => Input.Press(key);

        public static string PlayerPrefsFile
        {
            get => prefsFile;
            set { prefsFile = value; PlayerPrefs.Load(value); }
        }

        public static void Shutdown()
        {
            Engine.Quit();
            PlayerPrefs.Save();
        }
    }
}

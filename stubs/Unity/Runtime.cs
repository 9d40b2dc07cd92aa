// Stand-in for the Unity engine: time, logging, preferences, the application, input, attributes,
// rendering, animation and audio. Rendering and audio keep state only; nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float _timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale { get { return _timeScale; } set { _timeScale = Math.Max(0, value); } }
        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            deltaTime = seconds * _timeScale;
            time += deltaTime;
        }
        internal static void Reset() { _timeScale = 1; deltaTime = unscaledDeltaTime = time = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store;
        static Store Data { get { return store ?? (store = JsonFile.Load<Store>("PlayerPrefs.json")); } }
        internal static void Reload() { store = null; }
        public static void Save() { JsonFile.Save("PlayerPrefs.json", Data); }
        /// <summary>
        /// Each setter writes the whole store to the file at once, whereas Unity keeps changes in
        /// memory until Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetFloat(string key, float value) { Data.floats[key] = value; Save(); }
        public static float GetFloat(string key, float defaultValue) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }
    }

    // A state kept as JSON in a file of the data folder.
    static class JsonFile
    {
        static string PathOf(string name) { return Path.Combine(Application.persistentDataPath, name); }
        internal static T Load<T>(string name) where T : new() { return File.Exists(PathOf(name)) ? JsonSerializer.Deserialize<T>(File.ReadAllText(PathOf(name))) : new T(); }
        internal static void Save<T>(string name, T value) { File.WriteAllText(PathOf(name), JsonSerializer.Serialize(value)); }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        /// <summary>The folder named by GAME_DATA_DIR, else a folder of the user's.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ParkingGame");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>
        /// Always Android, whatever system runs the host.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Prints the address instead of opening it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
        /// <summary>
        /// Only prints and sets Engine.quitRequested; the program keeps running, whereas Unity
        /// would close the player.
        /// </summary>
        public static void Quit() { Console.WriteLine("application quit"); Engine.quitRequested = true; }
    }

    public static class Handheld
    {
        public static void Vibrate() { Console.WriteLine("vibrate"); }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
    }

    public class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public RenderTexture targetTexture { get; set; }
        public static Camera main
        {
            get { return (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled && ((Camera)c).tag == "MainCamera"); }
        }
    }

    public class RenderTexture : Object { }
    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMin { get; set; }
            public float constantMax { get; set; }
        }
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public MinMaxCurve rate { get { return system.rate; } set { system.rate = value; } }
        }
        internal MinMaxCurve rate = new MinMaxCurve { constantMin = 10, constantMax = 10 };
        public bool isPlaying { get; private set; }
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public float startLifetime { get; set; } = 1;
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop(bool withChildren) { isPlaying = false; }
    }

    public class AnimationState
    {
        public float speed { get; set; } = 1;
    }
    public class Animation : Behaviour, IEnumerable
    {
        internal readonly List<AnimationState> states = new List<AnimationState>();
        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Vector2[] keys = new Vector2[0];
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve { keys = new[] { new Vector2(timeStart, valueStart), new Vector2(timeEnd, valueEnd) } };
        }
        /// <summary>
        /// Joins neighbouring keys with straight lines and holds the end values outside them, where
        /// Unity follows each key's tangents, so results agree only for curves like those Linear
        /// makes; with keys (0, 0) and (2, 10), time 0.5 gives 2.5 and time 3 gives 10.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].x) return keys[0].y;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].x) return Mathf.Lerp(keys[i - 1].y, keys[i].y, (time - keys[i - 1].x) / (keys[i].x - keys[i - 1].x));
            return keys[keys.Length - 1].y;
        }
    }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }
        public bool bypassEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public bool bypassListenerEffects { get; set; }
        public float spatialBlend { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    namespace Audio
    {
        public class AudioMixerGroup : Object { }

        public class AudioMixer : Object
        {
            readonly Dictionary<string, float> values = new Dictionary<string, float>();
            readonly AudioMixerGroup[] groups;
            public AudioMixer(params string[] groupNames)
            {
                groups = groupNames.Select(n => new AudioMixerGroup { name = n }).ToArray();
            }
            /// <summary>
            /// Accepts any name and reports success, and GetFloat finds only names set here,
            /// whereas Unity's mixer answers false for a parameter it does not expose.
            /// </summary>
            public bool SetFloat(string name, float value) { values[name] = value; return true; }
            public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
            public AudioMixerGroup[] FindMatchingGroups(string subPath) { return groups.Where(g => g.name.Contains(subPath)).ToArray(); }
        }
    }
}

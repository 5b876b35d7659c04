// Stand-in for the Unity engine's assets, settings, screen, camera, renderer, animator and speaker,
// which can't be had here. The renderer draws nothing, the animator only remembers the state played,
// and the speaker records and logs what it played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Loads the assets that ship in the Resources folder beside the program.</summary>
    public static class Resources
    {
        /// <summary>A ScriptableObject from path.json (its public fields), an AudioClip from path.wav; else null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object asset = null;
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)) && File.Exists(file + ".json"))
                asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(file + ".json"), typeof(T), new JsonSerializerOptions { IncludeFields = true });
            else if (typeof(T) == typeof(AudioClip) && File.Exists(file + ".wav"))
                asset = new AudioClip();
            if (asset != null)
                asset.name = Path.GetFileName(path);
            return (T)asset;
        }
    }

    /// <summary>Kept for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => prefs[key] = value;
    }

    /// <summary>Set by the host.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static Rect safeArea { get; set; } = new Rect(0, 0, 1080, 1920);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The first camera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject obj in GameObject.all)
                    if (obj.activeInHierarchy && obj.GetComponent<Camera>() != null)
                        return obj.GetComponent<Camera>();
                return null;
            }
        }
    }

    public class Material
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class RenderTexture
    {
    }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
        }
    }

    public class Animator : Behaviour
    {
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void Play(int stateNameHash)
        {
            state = "#" + stateNameHash;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Every clip played, with the volume it played at.</summary>
        public static readonly List<(string clip, float volume)> played = new List<(string, float)>();

        public float volume = 1;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            played.Add((clip.name, volume * volumeScale));
            Debug.Log($"sound {clip.name} at volume {volume * volumeScale:0.##}");
        }
    }
}

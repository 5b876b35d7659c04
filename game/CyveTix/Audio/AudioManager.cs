/*
 * Plays sounds and keeps the sound and music volumes. The first use of Instance creates the
 * manager's object; Awake then adds two AudioSources and gives the music source the stored volume.
 * Play reads the stored sound volume before every one-shot and loads the clip by name. Delayed
 * sounds wait in a list with their due time until Update plays them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyveTix.Audio {
    /// <summary>
    /// Plays the game's sounds, loaded by name from Resources, and keeps the sound and music volumes
    /// (0..1) in PlayerPrefs. It builds its own object on first use.
    /// </summary>
    public class AudioManager : MonoBehaviour {
        static AudioManager instance;

        AudioSource sound;
        AudioSource music;
        readonly List<(string name, float time, float volume)> delayed = new List<(string, float, float)>();

        static AudioManager Instance {
            get {
                if(instance == null) {
                    instance = new GameObject("AudioManager").AddComponent<AudioManager>();
                }
                return instance;
            }
        }

        void Awake() {
            sound = gameObject.AddComponent<AudioSource>();
            music = gameObject.AddComponent<AudioSource>();
            music.volume = GetMusicVolume();
        }

        void Update() {
            // The loop walks a copy, so entries can be removed from the list during it.
            foreach(var item in delayed.ToArray()) {
                // For example, a delay of 0.5 queued at time 2 plays at the first Update at or
                // after 2.5.
                if(item.time <= Time.time) {
                    delayed.Remove(item);
                    Play(item.name, item.volume);
                }
            }
        }

        static void Play(string name, float volume) {
            Instance.sound.volume = GetSoundVolume();
            Instance.sound.PlayOneShot(Resources.Load<AudioClip>(name), volume);
        }

        public static float GetSoundVolume() {
            return PlayerPrefs.GetFloat("soundVolume", 1);
        }

        public static void SetSoundVolume(float volume) {
            // Only the stored value changes; it takes effect at the next Play.
            PlayerPrefs.SetFloat("soundVolume", volume);
        }

        public static float GetMusicVolume() {
            return PlayerPrefs.GetFloat("musicVolume", 1);
        }

        public static void SetMusicVolume(float volume) {
            PlayerPrefs.SetFloat("musicVolume", volume);
            // Unlike the sound volume, the music volume is applied at once.
            Instance.music.volume = volume;
        }

        public static void PlaySound(string name) {
            Play(name, 1);
        }

        public static void PlaySoundAfterDelay(string name, float delay, float volume) {
            Instance.delayed.Add((name, Time.time + delay, volume));
        }
    }
}

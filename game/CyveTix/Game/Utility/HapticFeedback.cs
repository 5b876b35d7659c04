/*
 * Drives the Android vibrator through Unity's Java bridge, reached through a lazily built
 * singleton whose constructor looks up the activity, API level, vibrator service and
 * VibrationEffect class. Any lookup that fails is logged and its field is left unset, and device
 * support is true only if a vibrator was obtained. The on/off switch and the level are kept in
 * PlayerPrefs, and a list of menu options maps a selected index to a level. The vibrate overloads
 * check the enabled gate and choose a duration and amplitude by feedback type. On API 26 or later,
 * with amplitude control, they use a VibrationEffect one-shot, and otherwise they fall back to a
 * plain timed vibrate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyveTix.Game.Utility {
    public class HapticFeedback {

        /// <summary>
        /// Names of VibrationEffect static factory methods, passed to CreateVibrationEffect as the
        /// Java method to invoke.
        /// </summary>
        public const string OneShot = "createOneShot";
        public const string WaveForm = "createWaveform";
        /// <summary>
        /// Durations in milliseconds for the LIGHT, MEDIUM and HEAVY types.
        /// </summary>
        public const int TimeLight = 40;
        public const int TimeMedium = 60;
        public const int TimeHeavy = 80;

        static HapticFeedback instance = null;
        /// <summary>
        /// Cached copy of the stored level, tested by the level-filtered vibrate overload on each
        /// call instead of reading PlayerPrefs.
        /// </summary>
        static HapticFeedbackLevel hapticLevel = HapticFeedbackLevel.None;
        static bool isSupported = false;
        static int hapticOption = 0;
        /// <summary>
        /// Holds only an OFF entry until InitOptions replaces it, so NextOption and PrevOption stay
        /// at index 0 until then.
        /// </summary>
        static List<HapticOption> hapticOptions = new List<HapticOption> {
            new HapticOption { name = "OFF", value = HapticFeedbackLevel.None }
        };

        public AndroidJavaClass unityPlayer;
        public AndroidJavaObject currentActivity;
        public AndroidJavaObject vibrator;
        public AndroidJavaObject vibrationEffect;
        public AndroidJavaObject androidVersion;
        public int apiLevel;
        public int defaultAmplitude;
        /// <summary>
        /// Read once in the constructor; CreateOneShot relies on it, so later capability changes
        /// are not seen.
        /// </summary>
        bool hasAmplitude;

        public static HapticFeedback Instance {
            get {
                if(instance == null) {
                    instance = new HapticFeedback();
                }
                return instance;
            }
        }

        public static bool UseHapticFeedback {
            get {
                // Needs both the stored preference and device support; isSupported is set only in
                // the constructor, so this reads false until Instance has been built.
                return PlayerPrefs.GetInt("haptic", 1) == 1 && isSupported;
            }
            set {
                PlayerPrefs.SetInt("haptic", value ? 1 : 0);
                FeedbackEnabled = value && isSupported;
            }
        }

        public static HapticFeedbackLevel HapticLevel {
            get {
                // Defaults to 7 when nothing is stored; the setter also refreshes the static cache
                // used by the level filter.
                return (HapticFeedbackLevel)PlayerPrefs.GetInt("hapticLevel", 7);
            }
            set {
                PlayerPrefs.SetInt("hapticLevel", (int)value);
                hapticLevel = value;
            }
        }


        /// <summary>
        /// Gate checked by every vibrate path; set in the constructor and by the UseHapticFeedback
        /// setter.
        /// </summary>
        public static bool FeedbackEnabled { get; private set; }

        public bool IsSupported {
            get {
                return isSupported;
            }
            private set {
                isSupported = value;
            }
        }

        public static int HapticOptionIndex {
            get {
                return hapticOption;
            }
        }

        /// <summary>
        /// Linear search for the first option with exactly this level; returns 0 when none matches,
        /// which selects the first entry.
        /// </summary>
        static int FindHapticOption(HapticFeedbackLevel level) {
            for(int x = 0; x < hapticOptions.Count; x++) {
                if(level == hapticOptions[x].value) {
                    return x;
                }
            }

            return 0;
        }


        private HapticFeedback() {
            try {
                unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                androidVersion = new AndroidJavaClass("android.os.Build$VERSION");

                apiLevel = androidVersion.GetStatic<int>("SDK_INT");
                vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");
            }
            catch(Exception e) {
                UnityEngine.Debug.Log("HapticFeedback() - Vibrator failed for reason: " + e.Message);
            }

            try {
                vibrationEffect = new AndroidJavaClass("android.os.VibrationEffect");
                defaultAmplitude = vibrationEffect.GetStatic<int>("DEFAULT_AMPLITUDE");
            }
            catch(Exception e) {
                UnityEngine.Debug.Log("HapticFeedback() - VibrationEffect failed for reason: " + e.Message);
            }

            // Must come before the next line because UseHapticFeedback combines the stored
            // preference with isSupported.
            isSupported = vibrator != null;
            FeedbackEnabled = UseHapticFeedback;
            hapticLevel = HapticLevel;
            hasAmplitude = HasAmplitudeControl;
        }

        /// <summary>
        /// If the stored level matches no option, index 0 is chosen and the cache takes that
        /// option's value, while the value in PlayerPrefs is left unchanged.
        /// </summary>
        public static void InitOptions(HapticOption[] options) {
            hapticOptions = new List<HapticOption>(options);
            hapticOption = FindHapticOption(HapticLevel);
            hapticLevel = hapticOptions[hapticOption].value;
        }

        /// <summary>
        /// Out-of-range indices are ignored; valid ones save the level through the HapticLevel
        /// setter.
        /// </summary>
        public static void SetOption(int index) {
            if(index >= 0 && index < hapticOptions.Count) {
                hapticOption = index;
                HapticLevel = hapticOptions[hapticOption].value;
            }
        }

        public static int GetOptionIndex() {
            return hapticOption;
        }

        public static HapticOption CurrOption {
            get {
                return hapticOptions[hapticOption];
            }
        }

        public static void NextOption() {
            // Wraps forward: with three options, index 2 moves to 0.
            hapticOption = (hapticOption + 1) % hapticOptions.Count;
            HapticLevel = hapticOptions[hapticOption].value;
        }

        public static void PrevOption() {
            // Wraps backward: index 0 moves to the last option.
            hapticOption--;
            if(hapticOption < 0) {
                hapticOption = hapticOptions.Count - 1;
            }
            HapticLevel = hapticOptions[hapticOption].value;
        }

        public bool HasVibrator {
            get {
                return vibrator != null && vibrator.Call<bool>("hasVibrator");
            }
        }

        public bool HasAmplitudeControl {
            get {
                return apiLevel >= 26 && vibrator.Call<bool>("hasAmplitudeControl");
            }
        }

        public void vibrate() {
            if(FeedbackEnabled) {
                vibrator.Call("vibrate");
            }
        }

        private void CreateOneShot(long milliseconds) {
            CreateOneShot(milliseconds, defaultAmplitude);
        }

        /// <summary>
        /// Uses the one-shot effect when amplitude control is available on API 26 or later;
        /// otherwise it falls back to a plain timed vibrate, and the amplitude is dropped.
        /// </summary>
        private void CreateOneShot(long milliseconds, int amplitude) {
            if(FeedbackEnabled) {
                if(apiLevel >= 26 && hasAmplitude) {
                    CreateVibrationEffect(HapticFeedback.OneShot, milliseconds, amplitude);
                }
                else {
                    vibrate(milliseconds);
                }
            }
        }


        /// <summary>
        /// LIGHT uses the device's default amplitude, MEDIUM uses 25 and HEAVY uses 50; any other
        /// type does nothing.
        /// </summary>
        public void vibrate(HapticFeedbackType type) {
            if(FeedbackEnabled) {
                switch(type) {
                    case HapticFeedbackType.LIGHT:
                        CreateOneShot(TimeLight);
                        break;
                    case HapticFeedbackType.MEDIUM:
                        CreateOneShot(TimeMedium, 25);
                        break;
                    case HapticFeedbackType.HEAVY:
                        CreateOneShot(TimeHeavy, 50);
                        break;
                    default:
                        break;
                }
            }
        }

        public void vibrate(HapticFeedbackType type, HapticFeedbackLevel level) {
            // Vibrates only if the cached level shares a bit with level: a cached 7 and a level of
            // 2 give 2, so it vibrates, while a level of 8 gives 0 and it is skipped.
            if((HapticFeedback.hapticLevel & level) != 0) {
                if(FeedbackEnabled) {
                    switch(type) {
                        case HapticFeedbackType.LIGHT:
                            CreateOneShot(TimeLight);
                            break;
                        case HapticFeedbackType.MEDIUM:
                            CreateOneShot(TimeMedium, 25);
                            break;
                        case HapticFeedbackType.HEAVY:
                            CreateOneShot(TimeHeavy, 50);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public void vibrate(long milliseconds) {
            if(FeedbackEnabled) {
                vibrator.Call("vibrate", milliseconds);
            }
        }

        public void vibrate(long[] pattern, int repeat) {
            if(FeedbackEnabled) {
                vibrator.Call("vibrate", pattern, repeat);
            }
        }

        /// <summary>
        /// The function names a static VibrationEffect factory, and args become its parameters; the
        /// effect it builds is passed to vibrator.vibrate, and amplitude control is queried through
        /// Java on every call.
        /// </summary>
        public void CreateVibrationEffect(string function, params object[] args) {
            if(FeedbackEnabled && HasAmplitudeControl) {
                AndroidJavaObject vibe = vibrationEffect.CallStatic<AndroidJavaObject>(function, args);
                vibrator.Call("vibrate", vibe);
            }
        }

        /// <summary>
        /// Runs regardless of FeedbackEnabled, so a vibration already in progress can still be
        /// stopped after feedback is turned off.
        /// </summary>
        public void cancel() {
            if(vibrator != null) {
                vibrator.Call("cancel");
            }
        }
    }
}

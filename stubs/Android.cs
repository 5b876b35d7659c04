// Stand-in for Unity's bridge to Java and for an Android phone (API 30) with a vibrator that has
// amplitude control, which can't be had here. It answers what the game asks of the phone, records
// and logs each vibration, and throws on a class or method it does not know, as JNI would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Every vibration in order: "40 ms at amplitude -1", "pattern 0,40 repeat -1" or "cancel".</summary>
        public static readonly List<string> vibrations = new List<string>();

        readonly string type;
        readonly string effect;

        internal AndroidJavaObject(string type, string effect = null)
        {
            this.type = type;
            this.effect = effect;
        }

        public T GetStatic<T>(string fieldName) => (T)Answer(fieldName);
        public T Call<T>(string methodName, params object[] args) => (T)Answer(methodName, args);
        public void Call(string methodName, params object[] args) => Answer(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Answer(methodName, args);

        object Answer(string member, params object[] args)
        {
            switch (type + "." + member + "/" + args.Length)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity/0":
                    return new AndroidJavaObject("android.app.Activity");
                // Android returns other system services for other names, but this stub answers
                // only "vibrator" and throws NoSuchMethodError for any other name.
                case "android.app.Activity.getSystemService/1" when "vibrator".Equals(args[0]):
                    return new AndroidJavaObject("android.os.Vibrator");
                case "android.os.Build$VERSION.SDK_INT/0":
                    return 30;
                case "android.os.VibrationEffect.DEFAULT_AMPLITUDE/0":
                    return -1;
                case "android.os.VibrationEffect.createOneShot/2":
                    return new AndroidJavaObject("android.os.VibrationEffect", $"{(long)args[0]} ms at amplitude {(int)args[1]}");
                case "android.os.VibrationEffect.createWaveform/2":
                    return new AndroidJavaObject("android.os.VibrationEffect", Pattern(args));
                case "android.os.Vibrator.hasVibrator/0":
                case "android.os.Vibrator.hasAmplitudeControl/0":
                    return true;
                case "android.os.Vibrator.vibrate/1":
                    return Vibrate(args[0] is AndroidJavaObject vibe ? vibe.effect : $"{(long)args[0]} ms at amplitude -1");
                case "android.os.Vibrator.vibrate/2":
                    return Vibrate(Pattern(args));
                case "android.os.Vibrator.cancel/0":
                    return Vibrate("cancel");
            }
            // In Unity, Java errors surface as AndroidJavaException; this stub throws a plain
            // Exception carrying the Java error name in its message.
            throw new Exception($"java.lang.NoSuchMethodError: {type}.{member} with {args.Length} arguments");
        }

        static string Pattern(object[] args)
        {
            return $"pattern {string.Join(",", (long[])args[0])} repeat {(int)args[1]}";
        }

        static object Vibrate(string what)
        {
            vibrations.Add(what);
            Debug.Log("vibrator: " + what);
            return null;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly string[] classes = { "com.unity3d.player.UnityPlayer", "android.os.Build$VERSION", "android.os.VibrationEffect" };

        public AndroidJavaClass(string className) : base(className)
        {
            // Unity looks up any class name through JNI, but this stub accepts only these three.
            if (Array.IndexOf(classes, className) < 0)
                throw new Exception("java.lang.ClassNotFoundException: " + className);
        }
    }
}

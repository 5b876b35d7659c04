using System;

namespace CyveTix.Game.Utility {
    /// <summary>
    /// Bits that a pulse asks for; the stored level, 7 by default, holds them all.
    /// </summary>
    [Flags]
    public enum HapticFeedbackLevel {
        None = 0,
        Light = 1,
        HeavyClick = 2
    }

    /// <summary>
    /// The dialogs name the same three pulses Pop, Push and Impact.
    /// </summary>
    public enum HapticFeedbackType {
        LIGHT,
        MEDIUM,
        HEAVY,
        Pop = LIGHT,
        Push = MEDIUM,
        Impact = HEAVY
    }

    [Serializable]
    public class HapticOption {
        public string name;
        public HapticFeedbackLevel value;
    }
}

/*
 * Delegate types for the game clock's events: the limit reached and the current time.
 */
using System;

namespace CyveTix.Game.Utility {
    public delegate void GameTimeLimit(TimeSpan limit);

    public delegate void GameTimeChanged(TimeSpan time);
}

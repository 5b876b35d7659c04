/*
 * A singleton game clock that callers advance by passing elapsed seconds to Update after calling
 * Init to set a start time, a limit and a counting mode. Time gives elapsed time in the increasing
 * modes and start minus elapsed in the decreasing ones. In the two limit modes, once the limit is
 * reached the clock is clamped and TimeLimit fires. TimeChanged fires on Init and after every
 * update while the clock runs, and RemoveEvents detaches every subscriber from both events.
 */
using System;
using UnityEngine;

namespace CyveTix.Game.Utility {
    public class GameTimeUtility {
        /// <summary>
        /// Created lazily by Instance; every public member is static and forwards to this one
        /// object, so all callers share a single clock.
        /// </summary>
        static GameTimeUtility instance = null;

        public enum TimeState {
            Increase,
            Decrease,
            IncreaseToLimit,
            DecreaseToLimit
        }


        public static GameTimeLimit TimeLimit;

        public static GameTimeChanged TimeChanged;

        TimeState state;
        /// <summary>
        /// Becomes false only when a limit is reached while a TimeLimit handler is attached; after
        /// that, Update neither adds time nor fires TimeChanged until Init runs again.
        /// </summary>
        bool running = true;
        TimeSpan currTime; //Total time passed
        TimeSpan limit; //Increase/Decrease
        TimeSpan gameTime; //story time

        static GameTimeUtility Instance {
            get {
                if(instance == null) {
                    instance = new GameTimeUtility();
                }
                return instance;
            }
        }

        /// <summary>
        /// Removes each delegate from both events one at a time, so handlers attached earlier are
        /// no longer called.
        /// </summary>
        public static void RemoveEvents() {
            if(TimeLimit != null) {
                foreach(GameTimeLimit evnt in TimeLimit.GetInvocationList()) {
                    TimeLimit -= evnt;
                }
            }

            if(TimeChanged != null) {
                foreach(GameTimeChanged evnt in TimeChanged.GetInvocationList()) {
                    TimeChanged -= evnt;
                }
            }
        }


        public static TimeSpan Time { get { return Instance._GetTime(); } }

        public static TimeSpan TimeUsed { get { return Instance.currTime; } }

        /// <summary>
        /// Changes only gameTime, so Time reflects it only in the decreasing modes: adding 5 s to a
        /// 60 s countdown with 20 s used makes Time read 45 s.
        /// </summary>
        public static void AddTime(TimeSpan t) {
            Instance.gameTime += t;
        }

        /// <summary>
        /// Resets elapsed time to zero and restarts the clock; TimeChanged gets the raw start time,
        /// which in increasing modes differs from Time, which then reads zero.
        /// </summary>
        private void _Init(TimeSpan time, TimeSpan limit, TimeState state) {
            this.gameTime = time;
            this.currTime = TimeSpan.Zero;
            this.state = state;
            this.limit = limit;
            this.running = true;

            if(TimeChanged != null) {
                TimeChanged(time);
            }
        }


        public static void Init(TimeSpan time, TimeSpan limit, TimeState state) {
            Instance._Init(time, limit, state);
        }

        /// <summary>
        /// Adding 15 s of updates to a 60 s start gives 45 s in the decreasing modes and 15 s in
        /// the increasing ones; the plain Decrease mode has no lower clamp.
        /// </summary>
        private TimeSpan _GetTime() {
            switch(state) {
                case TimeState.Increase:
                    return currTime;
                case TimeState.IncreaseToLimit:
                    return currTime;
                case TimeState.Decrease:
                    return gameTime - currTime;
                case TimeState.DecreaseToLimit:
                    return gameTime - currTime;
                default:
                    return TimeSpan.Zero;
            }
        }

        void _Update(float t) {
            if(running) {
                // Time is added before the limit checks, so the update that crosses the limit is
                // the one that gets clamped.
                currTime += TimeSpan.FromSeconds(t);

                switch(state) {
                    case TimeState.IncreaseToLimit:
                        // Clamping stops Time from overshooting: with a 30 s limit and 29.9 s
                        // used, a 0.2 s step leaves currTime at 30 s, not 30.1 s.
                        if(currTime >= limit) {
                            currTime = limit;

                            if(TimeLimit != null) {
                                TimeLimit(limit);
                                running = false;
                            }
                        }
                        break;
                    case TimeState.DecreaseToLimit:
                        // Fires once the remaining time reaches limit. A 60 s start with a 10 s
                        // limit triggers after 50 s of updates, and Time then reads the limit.
                        if(gameTime - currTime <= limit) {
                            currTime = gameTime - limit;

                            if(TimeLimit != null) {
                                TimeLimit(limit);
                                running = false;
                            }
                        }
                        break;
                }

                // Runs after the limit handling, so listeners receive the clamped value on the
                // update that reached the limit.
                if(TimeChanged != null) {
                    TimeChanged(_GetTime());
                }
            }
        }

        public static void Update(float t) {
            Instance._Update(t);
        }
    }
}

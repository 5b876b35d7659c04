/*
 * Defines a project asset holding lists of statistic definitions and groups, loaded lazily from
 * Resources under "GameStatistics" and cached in a static field. Id lookups scan that one shared
 * instance. Two plain serializable record types sit alongside it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CyveTix.Game.Data
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "GameStatistics", menuName = "Game System/GameStatistics")]
    public class GameStatistics : ScriptableObject
    {
        [SerializeField]
        public List<StatisticsData> data = new List<StatisticsData>();

        [SerializeField]
        public List<StatisticsGroup> groups = new List<StatisticsGroup>();

        private static GameStatistics statistics;
        public static GameStatistics Statistics
        {
            get
            {
                // If no asset is found, the field stays null, so every later access tries the load
                // again.
                if (statistics == null)
                {
                    statistics = Resources.Load<GameStatistics>("GameStatistics");
                }
                return statistics;
            }
        }

        /// <summary>
        /// Does a linear scan with case-sensitive string equality and returns the first match;
        /// later duplicates are never reached, and no match gives null.
        /// </summary>
        public static StatisticsData GetStatisticsData(string Id)
        {
            foreach (StatisticsData item in Statistics.data)
            {
                if (item.Id == Id)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the shared Statistics asset rather than this instance's own list, keeping list
        /// order and duplicates.
        /// </summary>
        public string[] GetStatisticsIds()
        {
            List<string> ids = new List<string>();
            foreach (StatisticsData item in Statistics.data)
            {
                ids.Add(item.Id);
            }
            return ids.ToArray();
        }

    }

    [System.Serializable]
    public class GameStatisticsReport
    {
        public string GameId;
        public string ModeId;

    }

    [System.Serializable]
    public  class KeyValuePair
    {
        /// <summary>
        /// Both fields default to empty strings, so a new instance never holds null.
        /// </summary>
        public string Key = "";
        public string Value = "";
    }

}

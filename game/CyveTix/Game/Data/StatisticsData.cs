/*
 * Serializable data: a statistic identified by its Id, and an empty group.
 */
namespace CyveTix.Game.Data
{
    [System.Serializable]
    public class StatisticsData
    {
        public string Id;
    }

    [System.Serializable]
    public class StatisticsGroup
    {
    }
}

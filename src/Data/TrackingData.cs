using BeastBreaker.Beasts;

namespace BeastBreaker.Data
{
    /// <summary>
    /// The result of tracking, handed to the overworld scene.
    /// </summary>
    public class TrackingData
    {
        public BeastIdentity beastIdentity;
        public BeastStats beastStats;
        public object essenceData;
        public ConsumableData[] consumables;
        public bool didPlayerStartFight;
        public StatData[] stats;
    }
}

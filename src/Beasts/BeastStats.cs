using BeastBreaker.Data;

namespace BeastBreaker.Beasts
{
    /// <summary>
    /// The stats of a beast met on an expedition: its species and level.
    /// </summary>
    public class BeastStats
    {
        public BeastIdentity identity;
        public int level;

        public BeastStats(BeastIdentity identity, int level)
        {
            this.identity = identity;
            this.level = level;
        }
    }
}

using System;

namespace BeastBreaker.Data
{
    /// <summary>
    /// The beast of one expedition: its species and level.
    /// </summary>
    [Serializable]
    public class BeastData
    {
        public BeastIdentity identity;
        public int level;

        public BeastData(BeastIdentity identity, int level)
        {
            this.identity = identity;
            this.level = level;
        }
    }
}

using System;

namespace BeastBreaker.Data
{
    /// <summary>
    /// An ability as the avatar has it: the data and whether it is upgraded.
    /// </summary>
    [Serializable]
    public class AbilityDataInstance
    {
        public AbilityData data;
        public bool isUpgraded;
    }
}

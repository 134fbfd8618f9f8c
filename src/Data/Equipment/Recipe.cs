using System;
using System.Collections.Generic;
using System.Linq;

namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// What a piece of equipment costs to craft or upgrade: one spark per entry.
    /// </summary>
    [Serializable]
    public class Recipe
    {
        public Equipment equipment;
        public List<SparkData> sparks = new List<SparkData>();

        public bool CanAfford(AvatarSparkData sparkData)
        {
            return sparks.GroupBy(s => s).All(g => sparkData.GetSparkCount(g.Key) >= g.Count());
        }
    }
}

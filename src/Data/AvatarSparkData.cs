/*
 * Tracks, for each spark kind, its spark and mote counts and a discovered flag, stored as one list
 * entry per kind and found by linear search. Entries are created only by ModifySparkCount. The
 * getters answer false or zero for a null kind or a kind with no entry, and listings follow each
 * kind's sort order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeastBreaker.Data
{
    /// <summary>
    /// The player's sparks and motes of each kind, and which kinds are discovered.
    /// </summary>
    [Serializable]
    public class AvatarSparkData
    {
        [Serializable]
        public class SparkAmounts
        {
            public SparkData spark;
            public int sparks;
            public int motes;
            public bool discovered;
        }

        public List<SparkAmounts> amounts = new List<SparkAmounts>();

        public IEnumerable<(SparkData, SparkAmounts)> GetAll()
        {
            return amounts.OrderBy(a => a.spark.sortOrder).Select(a => (a.spark, a));
        }

        public IEnumerable<SparkData> GetAllDiscovered()
        {
            return amounts.Where(a => a.discovered).OrderBy(a => a.spark.sortOrder).Select(a => a.spark).ToList();
        }

        public bool HasDiscovered(SparkData spark)
        {
            return Find(spark)?.discovered == true;
        }

        public int GetSparkCount(SparkData spark)
        {
            return Find(spark)?.sparks ?? 0;
        }

        public int GetMoteCount(SparkData spark)
        {
            return Find(spark)?.motes ?? 0;
        }

        /// <summary>
        /// Marks every kind held for the first time (a spark or a mote) as discovered.
        /// </summary>
        public List<SparkData> DiscoverNewSparks()
        {
            List<SparkData> discovered = new List<SparkData>();
            foreach (SparkAmounts amount in amounts.OrderBy(a => a.spark.sortOrder))
            {
                // A kind becomes discovered once it holds at least one spark or mote. Kinds
                // already discovered are not reported again, so the returned list holds only this
                // call's new discoveries, in sort order.
                if (!amount.discovered && (amount.sparks > 0 || amount.motes > 0))
                {
                    amount.discovered = true;
                    discovered.Add(amount.spark);
                }
            }

            return discovered;
        }

        public void ModifySparkCount(SparkData spark, int delta)
        {
            SparkAmounts amount = Find(spark);
            if (amount == null)
            {
                amount = new SparkAmounts { spark = spark };
                amounts.Add(amount);
            }

            // Counts clamp at zero: with 3 sparks, a delta of -5 leaves 0 rather than -2.
            amount.sparks = Math.Max(0, amount.sparks + delta);
        }

        SparkAmounts Find(SparkData spark)
        {
            // A null kind matches no entry, so the getters fall back to false or 0 for it.
            return spark == null ? null : amounts.FirstOrDefault(a => a.spark == spark);
        }
    }
}

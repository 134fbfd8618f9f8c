/*
 * Builds the mote names an expedition drops from the biome, the beast's identity and, in new game
 * plus, an extra list, and maps a name back to its spark asset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BeastBreaker.Data
{
    /// <summary>
    /// Which mote types (spark names) an expedition drops, and their spark data.
    /// </summary>
    public class MoteDataLookup : ScriptableObject
    {
        public SparkData[] sparks = new SparkData[0];
        public string[] newGamePlusMotes = new string[0];

        public IEnumerable<string> GetDroppedMoteTypes(BiomeData biome, BeastData beast, bool isNewGamePlus)
        {
            IEnumerable<string> motes = biome.motes;
            if (beast != null && beast.identity != null)
            {
                motes = motes.Concat(beast.identity.motes);
            }

            if (isNewGamePlus)
            {
                motes = motes.Concat(newGamePlusMotes);
            }

            // Distinct keeps a name shared by several sources only once, so each mote type is
            // listed a single time.
            return motes.Distinct();
        }

        public SparkData GetMoteData(string mote)
        {
            return sparks.FirstOrDefault(s => s.name == mote);
        }
    }
}

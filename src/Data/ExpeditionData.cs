using System;
using UnityEngine;

namespace BeastBreaker.Data
{
    /// <summary>
    /// One expedition on the board: a random one (biome, beast, pin) or a quest's.
    /// </summary>
    [Serializable]
    public class ExpeditionData
    {
        public string locationName;
        public string description;
        public BiomeData biome;
        public BeastData beast;
        public QuestData quest;
        /// <summary>
        /// The map pin of the biome; -1 for quests (their pins go by quest name).
        /// </summary>
        public int pinIndex;
        public int cluesFound;

        public bool hasQuest => quest != null;
        public string displayName => hasQuest ? quest.displayName : locationName;
        public BiomeData displayBiome => hasQuest && quest.displayBiome != null ? quest.displayBiome : biome;

        public bool HasEnoughRenown(AvatarData avatarData)
        {
            return !hasQuest || avatarData.renownLevel >= quest.renownRequired;
        }

        public bool UsesClues()
        {
            return hasQuest && quest.hasClues;
        }

        public bool HasFoundEnoughClues()
        {
            return !UsesClues() || cluesFound >= quest.clues.count;
        }

        public bool CanDepartOnExpedition(AvatarData avatarData)
        {
            return HasEnoughRenown(avatarData) && HasFoundEnoughClues();
        }

        /// <summary>
        /// A completed quest's expedition stays listed nowhere.
        /// </summary>
        public bool CanBeSeenInExpeditionList()
        {
            return !hasQuest || GlobalGameData.I == null || !GlobalGameData.I.questManager.allCompletedQuests.Contains(quest);
        }

        /// <summary>
        /// By display biome, random expeditions before quests, then by pin and name.
        /// </summary>
        public static int SortByBiome(ExpeditionData a, ExpeditionData b)
        {
            int result = ((int)a.displayBiome.biome).CompareTo((int)b.displayBiome.biome);
            if (result == 0)
            {
                result = string.CompareOrdinal(a.displayBiome.name, b.displayBiome.name);
            }

            if (result == 0)
            {
                result = a.hasQuest.CompareTo(b.hasQuest);
            }

            if (result == 0)
            {
                result = a.pinIndex.CompareTo(b.pinIndex);
            }

            return result != 0 ? result : string.CompareOrdinal(a.displayName, b.displayName);
        }
    }
}

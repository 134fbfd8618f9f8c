using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BeastBreaker.Data.AvatarEquipment;
using UnityEngine;

namespace BeastBreaker.Data
{
    /// <summary>
    /// The player's state; the content asset "NewGame" holds a new game's starting values.
    /// </summary>
    public class AvatarData : ScriptableObject
    {
        static readonly System.Random random = new System.Random();

        public List<BiomeData> currentBiomes = new List<BiomeData>();
        public List<ExpeditionData> availableExpeditions = new List<ExpeditionData>();
        public List<CompanionData> unlockedCompanions = new List<CompanionData>();
        public List<CompanionData> selectedCompanions = new List<CompanionData>();
        public List<CompanionData> upgradedCompanions = new List<CompanionData>();
        public int companionSlots;
        public int maxSparksForCrafting = 1;
        public bool isNewGamePlus;
        public bool hasCompletedRandomExpedition;
        public int renownLevel = 1;
        public int renownExp;
        public bool unlockedUpgrading;
        public int dust;
        public List<string> unlockOverlaysDisplayed;
        public Dictionary<HomeBaseRoom, int> roomMusicLevels = new Dictionary<HomeBaseRoom, int>
        {
            { HomeBaseRoom.Hearth, 0 },
            { HomeBaseRoom.Kitchen, 0 },
            { HomeBaseRoom.Workshop, 0 },
            { HomeBaseRoom.Cellar, 0 },
        };
        public AvatarSparkData sparkData = new AvatarSparkData();
        public AvatarEquipmentData equipment;

        public bool IsBiomeUnlocked(string biomeName)
        {
            return currentBiomes.Any(b => b.name == biomeName);
        }

        /// <summary>
        /// Whether the companion is at the home base.
        /// </summary>
        public bool GetCompanionVisibility(CompanionData companion)
        {
            return unlockedCompanions.Contains(companion);
        }

        /// <summary>
        /// Whether the companion can join an expedition.
        /// </summary>
        public bool GetCompanionUsability(CompanionData companion)
        {
            return unlockedCompanions.Contains(companion) && !companion.disabled;
        }

        public List<CompanionData> GetFinalBossCompanions()
        {
            return upgradedCompanions.Where(GetCompanionUsability).ToList();
        }

        /// <summary>
        /// Replaces the random expeditions with one per current biome that generates them (a beast
        /// of the biome at the table's level for the renown level, on a random pin), and keeps the
        /// quest expeditions whose quest is not completed.
        /// </summary>
        public Task GenerateAvailableExpeditions(LinearTable beastLevelTable)
        {
            List<QuestData> completed = GlobalGameData.I?.questManager.allCompletedQuests;
            availableExpeditions.RemoveAll(e => !e.hasQuest || (completed != null && completed.Contains(e.quest)));

            foreach (BiomeData biome in currentBiomes)
            {
                if (!biome.generatesRandomExpeditions || biome.beasts.Length == 0)
                {
                    continue;
                }

                BeastIdentity identity = biome.beasts[random.Next(biome.beasts.Length)];
                int level = beastLevelTable.Evaluate(renownLevel);
                int pinIndex = random.Next(Mathf.Max(1, biome.locationNames.Length));
                string location = pinIndex < biome.locationNames.Length ? biome.locationNames[pinIndex] : biome.displayName;
                availableExpeditions.Add(new ExpeditionData
                {
                    biome = biome,
                    beast = new BeastData(identity, level),
                    pinIndex = pinIndex,
                    locationName = location,
                    description = $"A level {level} {identity.displayName} was seen at {location}.",
                });
                Debug.Log($"Generated expedition: {biome.name} pin {pinIndex} \"{location}\", {identity.name} level {level}");
            }

            return Task.CompletedTask;
        }
    }
}

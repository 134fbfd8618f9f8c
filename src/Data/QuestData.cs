using System;
using BeastBreaker.Data.Equipment;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.Data
{
    /// <summary>
    /// A quest asset: where it happens, what it requires and what it forces on the player.
    /// </summary>
    public class QuestData : ScriptableObject
    {
        public string displayName;
        public string description;
        public BiomeData biome;
        /// <summary>
        /// The biome the board groups it under; the quest's biome when empty.
        /// </summary>
        public BiomeData displayBiome;
        public BeastIdentity beast;
        public int beastLevel = 1;
        public int renownRequired;
        public QuestClueData clues = new QuestClueData();
        public bool enableForceWeaponType;
        public WeaponType forceWeaponType;
        public Weapon[] forceWeapons = new Weapon[0];
        public bool forceArmor;
        public CompanionData[] forceCompanions = new CompanionData[0];
        public bool forceAnyCompanion;
        public bool isFinalBoss;
        public bool skipTracking;

        public bool hasClues => clues != null && clues.count > 0;
    }

    /// <summary>
    /// The clues a quest needs before it can be taken.
    /// </summary>
    [Serializable]
    public class QuestClueData
    {
        public int count;
        public string descriptionLocked;
        public AssetReferenceSprite[] icons = new AssetReferenceSprite[0];
    }
}

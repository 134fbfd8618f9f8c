using UnityEngine;

namespace BeastBreaker.Data
{
    /// <summary>
    /// A biome asset: its beasts, map locations (one per pin index) and mote drops.
    /// </summary>
    public class BiomeData : ScriptableObject
    {
        public Biome biome;
        public string displayName;
        public bool generatesRandomExpeditions;
        public bool skipTracking;
        public bool doNotShowUnlock;
        public BeastIdentity[] beasts = new BeastIdentity[0];
        public string[] locationNames = new string[0];
        public string[] motes = new string[0];

        public string address => name;
    }
}

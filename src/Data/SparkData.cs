using UnityEngine;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.Data
{
    /// <summary>
    /// A spark kind asset (a mote type has the same name).
    /// </summary>
    public class SparkData : ScriptableObject
    {
        public string displayName;
        public int sortOrder;
        public int motesPerSpark = 10;
        public int dustToCreate;
        public int dustOnDestroy;
        public AssetReferenceSprite iconFull;
        public AssetReferenceSprite iconEmpty;
    }
}

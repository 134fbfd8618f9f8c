using System;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.AssetManagement
{
    /// <summary>
    /// An addressable reference to a ScriptableObject asset.
    /// </summary>
    [Serializable]
    public class AssetReferenceScriptableObject : AssetReferenceT<ScriptableObject>
    {
        public AssetReferenceScriptableObject(string guid) : base(guid)
        {
        }
    }
}

/*
 * Loads addressable assets by reference and records each loaded object in a list under its
 * lifetime group, all held in one shared instance. The callback overload awaits the task-returning
 * overload and hands the result on. Unload forgets a whole group's list at once, so a later load
 * into that group starts a fresh list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine.AddressableAssets;
using Object = UnityEngine.Object;

namespace BeastBreaker.AssetManagement
{
    /// <summary>
    /// Loads addressable assets and remembers them by group until the group is unloaded.
    /// </summary>
    public class BBAssetManager
    {
        public static BBAssetManager I { get; } = new BBAssetManager();

        public readonly Dictionary<BBAssetGroup, List<Object>> loadedAssets = new Dictionary<BBAssetGroup, List<Object>>();

        public async Task<T> Load<T>(AssetReference reference, BBAssetGroup assetGroup, string assetDebugName) where T : Object
        {
            T asset = await Addressables.LoadAssetAsync<T>(reference.RuntimeKey).Task;
            // A group's list is created on the first load into it, so a group with no loads has no
            // dictionary entry.
            if (!loadedAssets.TryGetValue(assetGroup, out List<Object> assets))
            {
                loadedAssets[assetGroup] = assets = new List<Object>();
            }
            assets.Add(asset);
            return asset;
        }

        public async void Load<T>(AssetReferenceT<T> reference, Action<T> onLoaded, BBAssetGroup assetGroup = default, string assetDebugName = null) where T : Object
        {
            onLoaded(await Load<T>(reference, assetGroup, assetDebugName));
        }

        public void Unload(BBAssetGroup assetGroup)
        {
            loadedAssets.Remove(assetGroup);
        }
    }
}

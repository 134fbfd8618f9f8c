/*
 * Maps each weapon type to an editor-filled entry and loads its sprites through Addressables on
 * request. Every lookup goes through Find, and every icon request ends in Load, which returns a
 * null sprite without loading when it gets no reference.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// An asset with the name, icon and slot icons of each weapon type, and the armor icon.
    /// </summary>
    public class WeaponSlotLookup : ScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public WeaponType weaponType;
            public string displayName;
            public AssetReferenceSprite icon;
            public List<AssetReferenceSprite> slotIcons = new List<AssetReferenceSprite>();
        }

        public AssetReferenceSprite armorIcon;
        public List<Entry> weapons = new List<Entry>();

        public Task<Sprite> GetArmorIcon()
        {
            return Load(armorIcon);
        }

        public Task<Sprite> GetIcon(WeaponType weaponType)
        {
            return Load(Find(weaponType)?.icon);
        }

        public Task<Sprite> GetIcon(WeaponType weaponType, int slot)
        {
            var icons = Find(weaponType)?.slotIcons;
            // A type with no entry, or a slot outside its list, resolves to null and so to a null
            // sprite; with three slot icons, slot 3 gives null.
            return Load(icons != null && slot >= 0 && slot < icons.Count ? icons[slot] : null);
        }

        public string GetWeaponName(WeaponType weaponType)
        {
            // Falls back to the enum's own name when the type has no entry or its entry's name is
            // null.
            return Find(weaponType)?.displayName ?? weaponType.ToString();
        }

        Entry Find(WeaponType weaponType)
        {
            // Entries match by value, so one listed under an alias such as LightHammer also serves
            // Hammer; with duplicates the first entry wins.
            return weapons.Find(e => e.weaponType == weaponType);
        }

        static async Task<Sprite> Load(AssetReferenceSprite icon)
        {
            return icon == null ? null : await Addressables.LoadAssetAsync<Sprite>(icon.RuntimeKey).Task;
        }
    }
}

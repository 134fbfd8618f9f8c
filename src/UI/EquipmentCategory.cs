/*
 * Names seven equipment categories, starting with All and Armor.
 */
using UnityEngine;

namespace BeastBreaker.UI
{
    public enum EquipmentCategory
    {
        All,
        Armor,
        Sword,
        Bow,
        Hammer,
        Knives,
        Spellbook
    }
}

/*
 * Finds and shows one-time unlock announcements in the home base. Each pending unlock is a string
 * of the form Prefix_data, or a bare prefix. GetPendingUnlocks gathers these from the avatar's
 * progress, keeping only strings not yet in avatarData.unlockOverlaysDisplayed. ResolveUnlock
 * splits a string at its first underscore and uses the prefix to pick either a serialized overlay
 * prefab or a conversation played through HomeBaseDialogueController. It then records the full
 * string as displayed, so that string is not offered again.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Threading.Tasks;
using Galnefen.Attributes;
using UnityEngine.AddressableAssets;
using BeastBreaker.HomeBase;
using BeastBreaker.UI;
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using System.Linq;
using BeastBreaker.Dialogue;
using BeastBreaker.AssetManagement;

namespace BeastBreaker
{
    public class UnlockController : MonoBehaviour
    {
        /// <summary>
        /// Maps an unlock prefix to the overlay prefab that displays it; the id must match the text
        /// before the underscore.
        /// </summary>
        [System.Serializable]
        class UnlockOverlay
        {
            public string id;
            public AssetReferenceGameObject unlockView;
        }

        /// <summary>
        /// Maps an unlock prefix to a conversation asset whose name identifies its dialogue script
        /// metadata.
        /// </summary>
        [System.Serializable]
        class UnlockConvo
        {
            public string id;
            public DialogueDataObj unlockConvo;
        }

        [SerializeField] List<UnlockOverlay> unlockOverlays;
        [SerializeField] List<UnlockConvo> unlockConvos;
        [SerializeField] HomeBaseDialogueController dialogueController;

        public List<string> GetPendingUnlocks()
        {
            List<string> results = new List<string>();
            // The order of these calls is the order in which the unlocks are shown.
            results.AddRange(GetBiomeUnlocks());
            results.AddRange(GetCompanionCountUnlocks());
            results.AddRange(GetSparkCountUnlocks());
            results.AddRange(GetCompanionUnlocks());
            results.AddRange(GetCompanionUpgrades());
            results.AddRange(GetWeaponTypeUnlocks());
            results.AddRange(GetEquipmentRewards());
            results.AddRange(GetFlatUnlocks());

            return results;
        }

        List<string> GetBiomeUnlocks()
        {
            List<string> results = new List<string>();

            // Current biomes and the biomes of expeditions the avatar has enough renown for both
            // count as unlocked.
            foreach(BiomeData biomeData in GlobalGameData.I.avatarData.currentBiomes)
            {
                ShowUnlock(biomeData);
            }

            foreach(ExpeditionData expeditionData in GlobalGameData.I.avatarData.availableExpeditions)
            {
                if(expeditionData.HasEnoughRenown(GlobalGameData.I.avatarData))
                {
                    ShowUnlock(expeditionData.displayBiome);
                }
            }

            return results;

            // Local helper that appends to the enclosing results list. Earth and biomes flagged
            // doNotShowUnlock never produce an entry. The Contains check keeps a biome that is
            // both current and reachable by expedition from being listed twice.
            void ShowUnlock(BiomeData biome)
            {
                if (biome.biome == Biome.Earth)
                {
                    return;
                }

                if(biome.doNotShowUnlock)
                {
                    return;
                }

                string result = $"Biome_{biome.address}";
                if (!HasShownUnlock(result) && !results.Contains(result))
                {
                    results.Add(result);
                }
            }
        }

        List<string> GetCompanionCountUnlocks()
        {
            List<string> results = new List<string>();

            // One entry per slot count from 2 up to the current number of slots; for example, 3
            // slots gives CompanionCount_2 and CompanionCount_3, and fewer than 2 slots gives
            // none.
            for(int companionCount = 2; companionCount <= GlobalGameData.I.avatarData.companionSlots; companionCount++)
            {
                string sendString = $"CompanionCount_{companionCount}";
                if (!HasShownUnlock(sendString))
                {
                    results.Add(sendString);
                }
            }

            return results;
        }

        List<string> GetSparkCountUnlocks()
        {
            List<string> results = new List<string>();

            // Same pattern for the crafting spark limit, starting at 2.
            for(int sparkCount = 2; sparkCount <= GlobalGameData.I.avatarData.maxSparksForCrafting; sparkCount++)
            {
                string sendString = $"SparkCount_{sparkCount}";
                if (!HasShownUnlock(sendString))
                {
                    results.Add(sendString);
                }
            }

            return results;
        }

        List<string> GetCompanionUnlocks()
        {
            List<string> results = new List<string>();

            foreach(CompanionData unlockedCompanion in GlobalGameData.I.avatarData.unlockedCompanions)
            {
                // Only companions the avatar can currently use are announced; the rest stay
                // pending until they become usable.
                if(GlobalGameData.I.avatarData.GetCompanionUsability(unlockedCompanion))
                {
                    string sendString = $"CompanionUnlock_{unlockedCompanion.address}";
                    if (!HasShownUnlock(sendString))
                    {
                        results.Add(sendString);
                    }
                }
            }

            return results;
        }

        List<string> GetCompanionUpgrades()
        {
            List<string> results = new List<string>();

            foreach (CompanionData companionData in GlobalGameData.I.avatarData.upgradedCompanions)
            {
                // Upgrades follow the same usability rule under their own prefix, so an unlock and
                // an upgrade of the same companion are tracked separately.
                if (GlobalGameData.I.avatarData.GetCompanionUsability(companionData))
                {
                    string sendString = $"CompanionUpgrade_{companionData.address}";

                    if (!HasShownUnlock(sendString))
                    {
                        results.Add(sendString);
                    }
                }
            }

            return results;
        }

        List<string> GetWeaponTypeUnlocks()
        {
            List<string> results = new List<string>();

            foreach (WeaponType unlockedWeapon in GlobalGameData.I.avatarData.equipment.unlockedWeapons)
            {
                // The enum name forms the data part of the string.
                string sendString = $"WeaponType_{unlockedWeapon.ToString()}";
                if (!HasShownUnlock(sendString))
                {
                    results.Add(sendString);
                }
            }

            return results;
        }

        List<string> GetEquipmentRewards()
        {
            List<string> results = new List<string>();

            foreach (Equipment rewardedEquipment in GlobalGameData.I.avatarData.equipment.GetAllRewardedEquipment())
            {
                string sendString = $"RewardEquipment_{rewardedEquipment.address}";
                if (!HasShownUnlock(sendString))
                {
                    results.Add(sendString);
                }
            }

            return results;
        }

        public List<string> GetFlatUnlocks()
        {
            List<string> results = new List<string>();

            // Flat unlocks have no underscore, so ResolveUnlock passes an empty string as their
            // data.
            if (GlobalGameData.I.avatarData.unlockedUpgrading)
            {
                string sendString = "Upgrading";
                if (!HasShownUnlock(sendString))
                {
                    results.Add(sendString);
                }
            }

            // Expeditions are announced once any current biome generates random expeditions.
            if(GlobalGameData.I.avatarData.currentBiomes.Any(b => b.generatesRandomExpeditions))
            {
                string sendString = "Expeditions";
                if(!HasShownUnlock(sendString))
                {
                    results.Add(sendString);
                }
            }

            // CompleteAllWeapons is only offered after CompleteCrafting has been shown and no
            // weapon in the inventory is still marked new; an empty inventory also satisfies All.
            if (HasShownUnlock("CompleteCrafting"))
            {
                string sendString = "CompleteAllWeapons";
                if(!HasShownUnlock(sendString))
                {
                    if(GlobalGameData.I.avatarData.equipment.GetWeaponInventory().All(w => !GlobalGameData.I.avatarData.equipment.IsWeaponNew(w)))
                    {
                        results.Add(sendString);
                    }
                }
            }

            return results;
        }

        public async Task ResolveUnlock(string unlockString)
        {
            // Strings already shown are skipped, so a second call with the same string does
            // nothing.
            if(HasShownUnlock(unlockString))
            {
                return;
            }

            Debug.Log($"Showing unlock \"{unlockString}\"");
            
            // Only the first underscore splits the string: CompanionUnlock_a_b gives view id
            // CompanionUnlock and data a_b, while a string without an underscore becomes the whole
            // id with empty data.
            int divider = unlockString.IndexOf('_');
            string viewId = divider > -1 ? unlockString.Substring(0, divider) : unlockString;
            string sendData = divider > -1 ? unlockString.Substring(divider + 1) : "";

            if (IsUnlockOverlay(viewId))
            {
                // Single throws if two overlays share this id; IsUnlockOverlay has already made
                // sure at least one exists.
                AssetReferenceGameObject unlockOverlay = unlockOverlays.Single(uo => uo.id == viewId).unlockView;
                // The prefab is loaded into the transient asset group, and the instance is
                // destroyed once the view's Resolve task finishes.
                GameObject loadedWindow = await BBAssetManager.I.Load<GameObject>(unlockOverlay, BBAssetGroup.Transient, $"unlock overlay prefab for \"{viewId}\"");
                GameObject loadedOverlay = GameObject.Instantiate(loadedWindow);
                await loadedOverlay.GetComponent<GenericUnlockView>().Resolve(sendData);
                GameObject.Destroy(loadedOverlay);
            }
            else if(IsUnlockConvo(viewId))
            {
                DialogueDataObj unlockConvo = unlockConvos.Single(uc => uc.id == viewId).unlockConvo;
                // The script is looked up by the conversation asset's name. If a dialogue overlay
                // is already open, PlayDialogue appends the script to it and this await returns
                // straight away.
                DialogueScriptMetadata script = GlobalGameData.I.dialogueManager.GetMetadata(unlockConvo.name);
                await dialogueController.PlayDialogue(script);
            }
            else
            {
                // An unknown prefix is only logged; the string is still recorded below, so it will
                // not be offered again.
                Debug.LogWarning($"Unknown unlock: {unlockString}", this);
            }

            // The list is created on first use, since HasShownUnlock treats a null list as nothing
            // shown.
            if(GlobalGameData.I.avatarData.unlockOverlaysDisplayed == null)
            {
                GlobalGameData.I.avatarData.unlockOverlaysDisplayed = new List<string>();
            }

            GlobalGameData.I.avatarData.unlockOverlaysDisplayed.Add(unlockString);
        }

        public bool HasShownUnlock(string unlockString)
        {
            return GlobalGameData.I.avatarData.unlockOverlaysDisplayed?.Contains(unlockString) == true;
        }

        bool IsUnlockOverlay(string viewId)
        {
            return unlockOverlays.Any(uo => uo.id == viewId);
        }

        bool IsUnlockConvo(string viewId)
        {
            return unlockConvos.Any(uc => uc.id == viewId);
        }
    }
}

/*
 * Debug tool that adds every equipment asset to the player's inventory, unlocks four weapon types
 * and adds every companion that is not disabled. Equipment and companions load in turn through
 * Addressables by label. The final log appears only after both loads and all the additions are
 * done.
 */
using BeastBreaker.Data;
using BeastBreaker.DebugTools;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.UI
{
	public class UnlockAllEquipment : DebugTool
	{
		public override string name => "Unlock All Equipment";
		public override bool isToggle => false;

		public UnlockAllEquipment(DebugToolViewController viewController) : base(viewController)
		{
		}

		public override void Execute()
		{
			Unlock();
		}
		private async void Unlock()
		{
			var avatarData = GlobalGameData.I.avatarData;
			var equipmentData = avatarData.equipment;

			var loadEquipmentOperation = Addressables.LoadAssetsAsync<Data.Equipment.Equipment>("Equipment", null);
			// The loaded collection is cast to a List before the loop walks it.
			var equipments = await loadEquipmentOperation.Task as List<Data.Equipment.Equipment>;
			foreach (var equipment in equipments)
			{
				equipmentData.AddToInventory(equipment, false);
			}

			equipmentData.UnlockWeapon(WeaponType.BattleAxe);
			equipmentData.UnlockWeapon(WeaponType.Claymore);
			equipmentData.UnlockWeapon(WeaponType.Rapier);
			equipmentData.UnlockWeapon(WeaponType.Shortsword);

			var loadCompanionOperation = Addressables.LoadAssetsAsync<CompanionData>("CompanionData", null);
			var companions = await loadCompanionOperation.Task as List<CompanionData>;
			foreach (var companion in companions)
			{
				// The Contains check keeps companions from being listed twice when the tool runs
				// again, and disabled companions are left out.
				if (!avatarData.unlockedCompanions.Contains(companion) && !companion.disabled)
				{
					avatarData.unlockedCompanions.Add(companion);
				}
			}

			Debug.Log("<color=green>Unlocked all equipment!</color>");
		}
	}
}

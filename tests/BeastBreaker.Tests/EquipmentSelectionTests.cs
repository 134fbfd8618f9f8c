/*
 * Drives the home-base host through the weapon and armor selection menus the way a player would,
 * then checks the screen dump and the shared equipment data. Most tests start from OpenDetails,
 * which enters the scene, opens the mail board, picks the first expedition panel and presses
 * through any dialogue. Open then presses a details panel's swap button. Text and Row search
 * HomeBaseScene.Screen(), a newline-separated dump of "path: text" lines, so every assertion
 * depends on the object paths and labels the scene prints. GlobalGameData.I's equipment is shared
 * state that some tests change before opening a menu. The last two tests build inventory panels
 * directly with Panel instead of navigating to them.
 */
using System.Linq;
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using HomeBaseHost;
using UnityEngine;
using Xunit;

namespace BeastBreaker.Tests
{
    public class EquipmentSelectionTests
    {
        /// <summary>
        /// Ends on the details screen of the first expedition panel. PressThrough follows each
        /// press because the board and the details screen can open with dialogue or unlock screens
        /// that would hide the buttons pressed next.
        /// </summary>
        static HomeBaseScene OpenDetails()
        {
            HomeBaseScene scene = Scene.Enter();
            scene.Run("press readMailButton");
            Scene.PressThrough(scene);
            scene.Run("press expeditionPanelPoolItem/button");
            Scene.PressThrough(scene);
            return scene;
        }

        /// <summary>
        /// Presses the swap button, then clears any dialogue it brings up so the selection menu's
        /// own controls can be pressed.
        /// </summary>
        static void Open(HomeBaseScene scene, string swapButton)
        {
            scene.Run("press " + swapButton);
            Scene.PressThrough(scene);
        }

        /// <summary>
        /// The text shown by the object whose path ends with path, or null when it is not on
        /// screen.
        /// </summary>
        static string Text(string path)
        {
            // Each dump line gets a leading slash and loses its "[button] " marker, so a path such
            // as "view/weaponName" matches only at a segment boundary: "/view/weaponName: " does
            // not match inside ".../preview/weaponName: ". The first matching line wins when a
            // path repeats.
            string line = HomeBaseScene.Screen().Split('\n').Select(l => "/" + l.Replace("[button] ", "")).FirstOrDefault(l => l.Contains("/" + path + ": "));
            // The text begins after "/" + path + ": ", which is path.Length + 3 characters long.
            // For "view/weaponName" (15 characters) that is 18 past the match. A missing line
            // stays null through the ?. operator.
            return line?.Substring(line.IndexOf("/" + path + ": ") + path.Length + 3);
        }

        /// <summary>
        /// The path of the list row that shows name.
        /// </summary>
        static string Row(string name)
        {
            // Only equipment-list lines whose label text is exactly the given display name match.
            // First throws when no such row is on screen.
            string line = HomeBaseScene.Screen().Split('\n').First(l => l.Contains("equipmentList/") && l.EndsWith("/nameLabel: " + name));
            // Cutting at the last "/nameLabel: " leaves the row's own path, which callers pass to
            // "press" or "hover".
            return line.Substring(0, line.LastIndexOf("/nameLabel: "));
        }

        /// <summary>
        /// Matches the asset name, which has no spaces (e.g. "FlintArrowhead"), not the display
        /// name shown on screen. First throws if no weapon asset has it.
        /// </summary>
        static Weapon Asset(string name) => HomeBaseScene.Assets<Equipment>().OfType<Weapon>().First(w => w.name == name);

        [Fact]
        public void WeaponMenuSwitchesTabsEquipsUnequipsAndInspects()
        {
            HomeBaseScene scene = OpenDetails();
            Open(scene, "weaponDetailsPanelView/swapButton");
            Assert.Equal("Sword & Shield", Text("view/weaponName"));
            Assert.Equal("Oakheart Sword & Shield", Text("equippedView/slot2a"));
            Assert.Equal("Great Hammer", Text("view/hammerTab"));
            // The hammer tab is labelled on screen, yet pressing it must report failure.
            Assert.False(scene.Press("hammerTab"));

            scene.Run("press bowTab");
            // The icon sprite is not in the text dump, so it is read from the controller held in
            // the builder's shared table.
            Assert.Equal("Icon_Bow", ((UI.WeaponSelection.WeaponSelectMenuController)scene.builder.shared[typeof(UI.WeaponSelection.WeaponSelectMenuController)]).view.weaponIcon.sprite.name);
            Assert.Equal("+50 renown", Text("view/renownBonusText"));
            // Ash Bow and Hemp String conflict (asserted in
            // WeaponRulesConflictsValidityAndUpgradedAbilities), so equipping the string empties
            // the bow's slot0.
            scene.Run("press " + Row("Ash Bow"));
            scene.Run("press " + Row("Hemp String"));
            Assert.Equal("Empty", Text("equippedView/slot0"));
            Assert.Equal("Hemp String", Text("equippedView/slot1"));
            scene.Run("press " + Row("Flint Arrowhead"));
            Assert.Equal("Flint Arrowhead", Text("equippedView/slot2b"));
            // Pressing a filled slot unequips it. With slot2a emptied, the renown bonus text gives
            // way to "No Bonus".
            scene.Run("press slot2a");
            Assert.Equal("Empty", Text("equippedView/slot2a"));
            Assert.Equal("No Bonus", Text("view/noBonusText"));

            // Inspect acts on the hovered row. Closing it takes the inspector's label off the
            // screen, so Text returns null.
            scene.Run("hover " + Row("Flint Arrowhead"));
            scene.Run("action UI/Inspect");
            Assert.Equal("Flint Arrowhead", Text("InspectEquipmentController/nameLabel"));
            scene.Run("press closeButton");
            Assert.Null(Text("InspectEquipmentController/nameLabel"));
            scene.Run("press backButton");
            // After going back, the weapon panel on the details screen names the bow kit that is
            // now selected.
            Assert.Equal("Bow & Arrow", Text("weaponDetailsPanelView"));
        }

        [Fact]
        public void QuestForcingABowOpensOnlyTheBowTab()
        {
            HomeBaseScene scene = Scene.Enter();
            // Setting the selected expedition directly and navigating through scene.menu skips the
            // board. The "screen" command is run before Text is read.
            GlobalGameData.I.selectedExpedition = GlobalGameData.I.avatarData.availableExpeditions.First(e => e.hasQuest && e.quest.name == "CinderHunt");
            scene.menu.NavigateToWeaponSelectMenu();
            scene.Run("screen");

            Assert.Equal("Bow & Arrow", Text("view/weaponName"));
            // The quest switches the selected weapon to Bow, and only the bow tab stays pressable.
            Assert.Equal(WeaponType.Bow, GlobalGameData.I.avatarData.equipment.selectedWeapon);
            Assert.False(scene.Press("swordTab"));
            Assert.True(scene.Press("bowTab"));
        }

        [Fact]
        public void ThirdSidePieceReplacesBothSidesAndEachNewPieceAddsFiftyRenown()
        {
            HomeBaseScene scene = OpenDetails();
            var equipment = GlobalGameData.I.avatarData.equipment;
            // Bone Arrowhead is only put in the inventory. Flint Arrowhead is also added to
            // newWeapons, which is what lifts the bonus to +100 once it is equipped.
            equipment.AddToInventory(Asset("BoneArrowhead"));
            equipment.newWeapons.Add(Asset("FlintArrowhead"));
            Open(scene, "weaponDetailsPanelView/swapButton");
            scene.Run("press bowTab");
            scene.Run("press " + Row("Flint Arrowhead"));
            Assert.Equal("Flint Arrowhead", Text("equippedView/slot2b"));
            Assert.Equal("+100 renown", Text("view/renownBonusText"));

            // A third side piece goes into slot2a and clears slot2b, so only Bone Arrowhead stays
            // equipped. The bonus falls back to +50 without the new Flint Arrowhead.
            scene.Run("press " + Row("Bone Arrowhead"));

            Assert.Equal("Bone Arrowhead", Text("equippedView/slot2a"));
            Assert.Equal("Empty", Text("equippedView/slot2b"));
            Assert.Equal(new[] { "BoneArrowhead" }, equipment.GetEquippedWeapons(WeaponType.Bow).Select(w => w.name));
            Assert.Equal("+50 renown", Text("view/renownBonusText"));
        }

        [Fact]
        public void WeaponRulesConflictsValidityAndUpgradedAbilities()
        {
            // Entering the scene only loads the avatar data and assets. No menu is opened.
            Scene.Enter();
            var equipment = GlobalGameData.I.avatarData.equipment;
            Weapon goose = Asset("GooseFletching"), flint = Asset("FlintArrowhead"), ash = Asset("AshBow"), hemp = Asset("HempString");
            // A piece conflicts with itself. Two different side pieces can coexist, a bow and a
            // string cannot, and a bow does not conflict with a sword piece.
            Assert.True(goose.ConflictsWith(goose));
            Assert.False(goose.ConflictsWith(flint));
            Assert.True(ash.ConflictsWith(hemp));
            Assert.False(ash.ConflictsWith(Asset("CopperSword")));
            Assert.True(Asset("OakBuckler").ConflictsWith(Asset("BrassBoss")));

            Weapon kit = Asset("OakheartKit");
            // Upgrading the kit marks only its first ability. GetEquippedAbilities reports the
            // same flags in order for the sword's equipped abilities.
            equipment.SetEquipmentUpgraded(kit);
            Assert.True(equipment.IsAbilityUpgraded(kit, kit.abilities[0]));
            Assert.False(equipment.IsAbilityUpgraded(kit, kit.abilities[1]));
            Assert.Equal(new[] { true, false, false }, equipment.GetEquippedAbilities(WeaponType.Sword).Select(a => a.isUpgraded));
            Assert.True(equipment.IsCurrentWeaponValid());
            // Without the kit the sword is no longer a valid weapon to depart with.
            equipment.UnequipWeapon(kit);
            Assert.False(equipment.IsWeaponEquipped(kit));
            Assert.False(equipment.IsCurrentWeaponValid());
        }

        [Fact]
        public void ArmorMenuEquipsUnequipsAndInspects()
        {
            HomeBaseScene scene = OpenDetails();
            var equipment = GlobalGameData.I.avatarData.equipment;
            Open(scene, "armorDetailsPanelView/swapButton");
            Assert.Equal("Hearth Quilt", Text("view/armorView/nameLabel"));

            scene.Run("press " + Row("Copper Plate"));
            // Pressing a row equips that set at once in the shared data, by asset name.
            Assert.Equal("CopperPlate", equipment.equippedArmorSet.name);
            Assert.Equal("Copper Plate", Text("view/armorView/nameLabel"));
            // The equipped marker sits under the row's last path segment, so only that segment is
            // prefixed.
            Assert.Equal("Equipped", Text(Row("Copper Plate").Split('/').Last() + "/equippedMarker"));
            // Pressing the shown armor unequips it. The name label leaves the screen and the
            // placeholder appears.
            scene.Run("press view/armorView");
            Assert.Null(equipment.equippedArmorSet);
            Assert.Null(Text("view/armorView/nameLabel"));
            Assert.Equal("No armor", Text("view/slotPlaceholder"));

            scene.Run("hover " + Row("Hearth Quilt"));
            scene.Run("action UI/Inspect");
            Assert.Equal("Padded and warm.", Text("InspectEquipmentController/descriptionLabel"));
            scene.Run("press closeButton");
            scene.Run("press view/backButton");
            // With no armor equipped, the details panel's swap button reads "Select".
            Assert.Equal("Select", Text("armorDetailsPanelView/swapButtonLabel"));
        }

        /// <summary>
        /// Builds the component through the scene builder with no parent and activates it, so it
        /// appears in the dump under the given name ("panel" by default).
        /// </summary>
        static T Panel<T>(HomeBaseScene scene, string name = "panel") where T : Component
        {
            T panel = scene.builder.Make<T>(name, null);
            panel.gameObject.SetActive(true);
            return panel;
        }

        [Fact]
        public void ArmorInventoryPanelShowsBothTabsAndTooltips()
        {
            HomeBaseScene scene = Scene.Enter();
            var equipment = GlobalGameData.I.avatarData.equipment;
            var panel = Panel<UI.ArmorSelection.InventoryListView>(scene);
            ArmorSetData clicked = null;
            panel.onArmorSetClicked += armor => clicked = armor;
            // The rows sit under the panel's button group, as the scene holds them.
            var group = panel.gameObject.GetComponentInChildren<Galnefen.ToggleButtonGroup>();
            foreach (UI.PrefabPool pool in panel.GetComponentsInChildren<UI.PrefabPool>(true))
            {
                pool.transform.SetParent(group.transform, false);
            }
            // Before Refresh the pools are empty, so no armor row shows even on its tab.
            scene.Run("press panel/armorSetTabToggle");
            Assert.Null(Text("equipmentGroup/armorSetViewPool/armorSetViewPoolItem"));

            panel.Refresh(equipment);
            scene.Run("screen");
            // The first pooled row has no suffix. "#2" marks the second, here Copper Plate.
            Assert.Equal("Hearth Quilt", Text("equipmentGroup/armorSetViewPool/armorSetViewPoolItem"));
            Assert.Equal("Copper Plate", Text("equipmentGroup/armorSetViewPool/armorSetViewPoolItem#2"));
            scene.Run("hover equipmentGroup/armorSetViewPool/armorSetViewPoolItem#2");
            Assert.Equal("Heavy, but it turns a claw.", Text("panel/tooltipView/descriptionText"));
            scene.Run("unhover equipmentGroup/armorSetViewPool/armorSetViewPoolItem#2");
            Assert.Null(Text("panel/tooltipView/descriptionText"));
            // Pressing a row's button raises onArmorSetClicked with that set.
            scene.Run("press armorSetViewPoolItem#2/button");
            Assert.Equal("CopperPlate", clicked.name);

            // Switching to the charm tab hides the armor rows while the button group still reports
            // options.
            scene.Run("press panel/snailCharmTabToggle");
            Assert.True(group.anyOptionsAvailable);
            Assert.Null(Text("equipmentGroup/armorSetViewPool/armorSetViewPoolItem"));
            Assert.Equal("Dewdrop Shell", Text("equipmentGroup/snailCharmViewPool/snailCharmViewPoolItem#2"));
            scene.Run("hover equipmentGroup/snailCharmViewPool/snailCharmViewPoolItem");
            Assert.Equal("Finds one more mote.", Text("panel/tooltipView/descriptionText"));

            var equipped = Panel<UI.ArmorSelection.EquippedArmorItemsView>(scene, "equipped");
            // Clearing armorSets before EquipArmor leaves Copper Plate as the only set equipped.
            equipment.armorSets.Clear();
            equipment.EquipArmor(HomeBaseScene.Assets<Equipment>().OfType<ArmorSetData>().First(a => a.name == "CopperPlate"));
            equipped.Refresh(equipment);
            scene.Run("screen");
            Assert.Equal("Copper Plate", Text("equipped/armorSetView/nameLabel"));
            Assert.Equal("Lucky Shell", Text("equipped/snailCharmViewPool/snailCharmViewPoolItem"));
            // The equipped view shows two charm views even when the dump names only one charm.
            Assert.Equal(2, equipped.GetComponentsInChildren<UI.ArmorSelection.EquippedSnailCharmView>().Length);
        }

        [Fact]
        public void WeaponInventoryPanelShowsRowsWithAbilityTooltips()
        {
            HomeBaseScene scene = Scene.Enter();
            var panel = Panel<UI.WeaponSelection.InventoryListView>(scene);
            Weapon clicked = null;
            panel.onEquipmentClicked += weapon => clicked = weapon;

            // Refresh lists only the inventory pieces for the given weapon type, here the bow.
            panel.Refresh(GlobalGameData.I.avatarData.equipment, WeaponType.Bow);
            scene.Run("screen");
            Assert.Equal("Goose Fletching", Text("panel/equipmentViewPool/equipmentViewPoolItem#2"));
            Assert.Equal("Volley", Text("equipmentViewPoolItem#2/abilityViews0/nameLabel"));
            // A row with one ability may leave the second label empty or absent. The ?? "" accepts
            // both.
            Assert.Equal("", Text("equipmentViewPoolItem#2/abilityViews1/nameLabel") ?? "");
            // Hovering the first row lists one tooltip per ability. Unhovering removes them all.
            scene.Run("hover equipmentViewPoolItem/button");
            Assert.Equal("Long Draw", Text("tooltipViewPool/tooltipViewPoolItem/nameLabel"));
            Assert.Equal("Feather Step", Text("tooltipViewPool/tooltipViewPoolItem#2/nameLabel"));
            scene.Run("unhover equipmentViewPoolItem/button");
            Assert.Null(Text("tooltipViewPool/tooltipViewPoolItem/nameLabel"));
            scene.Run("press equipmentViewPoolItem#2/button");
            // The click handler receives the piece itself, compared here by asset name.
            Assert.Equal("GooseFletching", clicked.name);
        }
    }
}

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
        static HomeBaseScene OpenDetails()
        {
            HomeBaseScene scene = Scene.Enter();
            scene.Run("press readMailButton");
            Scene.PressThrough(scene);
            scene.Run("press expeditionPanelPoolItem/button");
            Scene.PressThrough(scene);
            return scene;
        }

        static void Open(HomeBaseScene scene, string swapButton)
        {
            scene.Run("press " + swapButton);
            Scene.PressThrough(scene);
        }

        /// <summary>The text shown by the object whose path ends with path, or null when it is not on screen.</summary>
        static string Text(string path)
        {
            string line = HomeBaseScene.Screen().Split('\n').Select(l => "/" + l.Replace("[button] ", "")).FirstOrDefault(l => l.Contains("/" + path + ": "));
            return line?.Substring(line.IndexOf("/" + path + ": ") + path.Length + 3);
        }

        static Weapon Asset(string name) => HomeBaseScene.Assets<Equipment>().OfType<Weapon>().First(w => w.name == name);

        [Fact]
        public void WeaponMenuSwitchesTabsEquipsUnequipsAndInspects()
        {
            HomeBaseScene scene = OpenDetails();
            Open(scene, "weaponDetailsPanelView/swapButton");
            Assert.Equal("Sword & Shield", Text("view/weaponName"));
            Assert.Equal("Oakheart Sword & Shield", Text("equippedView/slot2a"));
            Assert.Equal("Great Hammer", Text("view/hammerTab"));
            Assert.False(scene.Press("hammerTab"));

            scene.Run("press bowTab");
            Assert.Equal("Icon_Bow", ((UI.WeaponSelection.WeaponSelectMenuController)scene.builder.shared[typeof(UI.WeaponSelection.WeaponSelectMenuController)]).view.weaponIcon.sprite.name);
            Assert.Equal("+50 renown", Text("view/renownBonusText"));
            scene.Run("press mediumWeaponPoolItem");
            scene.Run("press smallWeaponPoolItem");
            Assert.Equal("Empty", Text("equippedView/slot0"));
            Assert.Equal("Hemp String", Text("equippedView/slot1"));
            scene.Run("press mediumWeaponPoolItem#2");
            Assert.Equal("Flint Arrowhead", Text("equippedView/slot2b"));
            scene.Run("press slot2a");
            Assert.Equal("Empty", Text("equippedView/slot2a"));
            Assert.Equal("No Bonus", Text("view/noBonusText"));

            scene.Run("hover mediumWeaponPoolItem#2");
            scene.Run("action UI/Inspect");
            Assert.Equal("Flint Arrowhead", Text("InspectEquipmentController/nameLabel"));
            scene.Run("press closeButton");
            Assert.Null(Text("InspectEquipmentController/nameLabel"));
            scene.Run("press backButton");
            Assert.Equal("Bow & Arrow", Text("weaponDetailsPanelView"));
        }
    }
}

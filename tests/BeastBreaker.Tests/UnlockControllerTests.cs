/*
 * Checks that UnlockController records an unrecognized unlock id as shown on its first resolve and
 * adds nothing when the same id is resolved again.
 */
using System.Reflection;
using BeastBreaker.Data;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BeastBreaker.Tests
{
    public class UnlockControllerTests
    {
        [Fact]
        public void UnknownUnlockIsRecordedAsShownAndNotRetried()
        {
            // These tests share static state (PlayerLoop, GlobalGameData.I), so the assembly turns
            // off parallel runs and each test resets that state first.
            PlayerLoop.Reset();
            GlobalGameData.I = new GlobalGameData { avatarData = ScriptableObject.CreateInstance<AvatarData>() };
            var unlocks = new GameObject("unlocks").AddComponent<UnlockController>();
            // Reflection fills the private unlockOverlays and unlockConvos fields with new
            // instances of their declared types, so the controller needs no scene setup.
            foreach (string field in new[] { "unlockOverlays", "unlockConvos" })
            {
                FieldInfo info = typeof(UnlockController).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
                info.SetValue(unlocks, System.Activator.CreateInstance(info.FieldType));
            }

            unlocks.ResolveUnlock("Mystery_1").Wait();
            // A second resolve of the same id must leave unlockOverlaysDisplayed with exactly one
            // entry.
            unlocks.ResolveUnlock("Mystery_1").Wait();

            Assert.True(unlocks.HasShownUnlock("Mystery_1"));
            Assert.Single(GlobalGameData.I.avatarData.unlockOverlaysDisplayed);
        }
    }
}

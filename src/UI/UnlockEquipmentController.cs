using System.Threading.Tasks;
using UnityEngine;
using BeastBreaker.Data.Equipment;
using BeastBreaker.UI.Crafting;
using Galnefen.Attributes;

namespace BeastBreaker.UI
{
    /// <summary>
    /// Plays the finished-craft overlay (a CraftingResultOverlay on this same object) until the
    /// player closes it; closing hides this object, which ends the fanfare.
    /// </summary>
    public class UnlockEquipmentController : MonoBehaviour
    {
        [Cached, SerializeField] CraftingResultOverlay overlay;

        TaskCompletionSource<bool> closed;

        public async Task PlayFanfare(Equipment equipment)
        {
            closed = new TaskCompletionSource<bool>();
            overlay.Show(equipment);
            await closed.Task;
        }

        void OnDisable()
        {
            closed?.TrySetResult(true);
        }
    }
}

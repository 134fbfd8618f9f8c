using System;
using System.Threading.Tasks;
using Galnefen;

namespace BeastBreaker.UI
{
    /// <summary>
    /// Waits for the player to confirm one of two buttons: true for the first, false for the second.
    /// </summary>
    public static class ButtonChoice
    {
        public static async Task<bool> Wait(ToggleButton yes, ToggleButton no = null)
        {
            var choice = new TaskCompletionSource<bool>();
            Action onYes = () => choice.TrySetResult(true);
            Action onNo = () => choice.TrySetResult(false);
            yes.onConfirm += onYes;
            if (no != null)
                no.onConfirm += onNo;
            try
            {
                return await choice.Task;
            }
            finally
            {
                yes.onConfirm -= onYes;
                if (no != null)
                    no.onConfirm -= onNo;
            }
        }
    }
}

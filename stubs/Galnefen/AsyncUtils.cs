// Stand-in for the Galnefen UI framework's AsyncUtils (frame waits and fire-and-forget tasks).
using System;
using System.Threading.Tasks;
using UnityAsync;
using UnityEngine;

namespace Galnefen
{
    /// <summary>
    /// Async helpers on the engine's frame loop.
    /// </summary>
    public static class AsyncUtils
    {
        /// <summary>
        /// Completes on the next frame (the context argument is unused here).
        /// </summary>
        public static async Task WaitOneFrame(object context = null)
        {
            await Await.NextUpdate();
        }

        /// <summary>
        /// Runs the task without awaiting it; an exception is logged.
        /// </summary>
        public static async void FireAndForget(Func<Task> action)
        {
            try
            {
                await action();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
    }
}

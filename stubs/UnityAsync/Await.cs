// Stand-in for the UnityAsync library's Await: frame and time awaits completed by the engine stand-in's frame loop.
using System.Threading.Tasks;
using UnityEngine;

namespace UnityAsync
{
    /// <summary>
    /// Awaitable waits on the frame loop.
    /// </summary>
    public static class Await
    {
        /// <summary>
        /// Completes in the next frame's update.
        /// </summary>
        public static Task NextUpdate() => PlayerLoop.NextFrame();

        /// <summary>
        /// Completes once Time.time has advanced by duration.
        /// </summary>
        public static Task Seconds(float duration) => PlayerLoop.WaitSeconds(duration);
    }
}

using System.Linq;
using HomeBaseHost;
using UnityEngine;

namespace BeastBreaker.Tests
{
    /// <summary>
    /// The host's scene, entered as a player would: every conversation and unlock screen pressed
    /// through.
    /// </summary>
    static class Scene
    {
        public static HomeBaseScene Enter()
        {
            HomeBaseScene scene = HomeBaseScene.Start();
            PressThrough(scene);
            return scene;
        }

        /// <summary>
        /// Presses on through dialogue lines and unlock screens until none shows.
        /// </summary>
        public static void PressThrough(HomeBaseScene scene)
        {
            for (int i = 0; i < 100 && (Shows("nextButton") || Shows("closeButton")); i++)
            {
                scene.Run(Shows("nextButton") ? "press nextButton" : "press closeButton");
            }
        }

        public static bool Shows(string name) => HomeBaseScene.Screen().Split('\n').Any(line => line.StartsWith("[button]") && line.EndsWith("/" + name));
    }
}

using System.Threading.Tasks;
using BeastBreaker.Data;
using UnityEngine;

namespace BeastBreaker
{
    /// <summary>
    /// Moves between scenes; the other scenes are not in this project, so a load is logged and its
    /// data kept.
    /// </summary>
    public class SceneTransitioner
    {
        /// <summary>
        /// How the scene was reached.
        /// </summary>
        public class SceneTransitionMetadata
        {
            public bool justLoadedSave;
        }

        public bool sceneIsSetUp { get; private set; }
        public SceneID? lastLoadedScene;
        public SceneData lastSceneData;

        public Task MarkSceneAsSetUp(bool isSetUp)
        {
            sceneIsSetUp = isSetUp;
            return Task.CompletedTask;
        }

        public Task ShowLoadingOverlay()
        {
            Debug.Log("Loading overlay shown");
            return Task.CompletedTask;
        }

        public Task HideLoadingOverlay()
        {
            Debug.Log("Loading overlay hidden");
            return Task.CompletedTask;
        }

        public void TransitionToScene(SceneID scene, ExpeditionData expedition, TrackingData trackingData = null)
        {
            lastLoadedScene = scene;
            lastSceneData = new SceneData(new SceneTransitionMetadata(), expedition, trackingData);
            Debug.Log($"Loading scene {scene} with expedition \"{expedition?.displayName}\"");
        }
    }
}

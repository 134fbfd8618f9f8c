namespace BeastBreaker
{
    /// <summary>
    /// A scene object that receives the data handed to its scene when the scene loads.
    /// </summary>
    public interface ISceneDataReceiver
    {
        void OnReceivedData(SceneData data);
    }
}

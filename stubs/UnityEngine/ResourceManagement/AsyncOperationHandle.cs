// Stand-in for Unity Addressables' UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<T>: an already completed load.
using System.Threading.Tasks;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    /// <summary>
    /// The handle of a load; loads complete at once here.
    /// </summary>
    public struct AsyncOperationHandle<TObject>
    {
        internal AsyncOperationHandle(TObject result)
        {
            Result = result;
            Task = System.Threading.Tasks.Task.FromResult(result);
        }

        public TObject Result { get; }

        public Task<TObject> Task { get; }
    }
}

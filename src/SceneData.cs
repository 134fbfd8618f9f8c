using System.Collections.Generic;
using System.Linq;

namespace BeastBreaker
{
    /// <summary>
    /// The data objects handed to a scene when it loads.
    /// </summary>
    public class SceneData
    {
        public readonly List<object> data;

        public SceneData(params object[] data)
        {
            this.data = data.Where(d => d != null).ToList();
        }

        public T GetData<T>()
        {
            return data.OfType<T>().FirstOrDefault();
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BeastBreaker.UI
{
    /// <summary>
    /// Spawns copies of a prefab under this object and reuses the ones despawned.
    /// </summary>
    public class PrefabPool : MonoBehaviour
    {
        public GameObject prefab;

        readonly List<GameObject> instances = new List<GameObject>();
        int spawnedCount;

        public T Spawn<T>() where T : Component
        {
            if (spawnedCount == instances.Count)
            {
                // The template itself never shows; its copies start inactive and wake on spawn.
                prefab.SetActive(false);
                instances.Add(Instantiate(prefab, transform, false));
            }
            GameObject instance = instances[spawnedCount++];
            instance.SetActive(true);
            return instance.GetComponent<T>();
        }

        public void DespawnAll()
        {
            foreach (GameObject instance in instances.Take(spawnedCount))
            {
                instance.SetActive(false);
            }
            spawnedCount = 0;
        }

        public IEnumerable<T> GetAll<T>() where T : Component
        {
            return instances.Take(spawnedCount).Select(instance => instance.GetComponent<T>());
        }
    }
}

// Stand-in for Unity's built-in components UnityEngine.Animator, Canvas, CanvasGroup, ParticleSystem: they only store values.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stores animation parameters by hash; plays nothing. A set trigger is stored as true.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

        public static int StringToHash(string name) => name.GetHashCode();

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));

        public void SetTrigger(int id) => parameters[id] = true;

        public void SetInteger(int id, int value) => parameters[id] = value;

        public int GetInteger(string name) => GetInteger(StringToHash(name));

        public int GetInteger(int id) => parameters.TryGetValue(id, out var v) && v is int i ? i : 0;
    }

    /// <summary>
    /// A UI canvas; only its sorting is stored.
    /// </summary>
    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    /// <summary>
    /// Group alpha of a UI subtree.
    /// </summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    /// <summary>
    /// A particle effect; Play shows nothing.
    /// </summary>
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }
}

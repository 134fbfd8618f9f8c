// Stand-in for Unity's built-in components UnityEngine.Animator, Canvas, CanvasGroup, ParticleSystem: they only store values.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Stores animation parameters by hash; plays nothing. A set trigger reads back true with GetBool.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

        public static int StringToHash(string name) => name.GetHashCode();

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));

        public void SetTrigger(int id) => parameters[id] = true;

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);

        public void SetBool(int id, bool value) => parameters[id] = value;

        public bool GetBool(string name) => GetBool(StringToHash(name));

        public bool GetBool(int id) => parameters.TryGetValue(id, out var v) && v is bool b && b;

        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);

        public void SetInteger(int id, int value) => parameters[id] = value;

        public int GetInteger(string name) => GetInteger(StringToHash(name));

        public int GetInteger(int id) => parameters.TryGetValue(id, out var v) && v is int i ? i : 0;

        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);

        public void SetFloat(int id, float value) => parameters[id] = value;

        public float GetFloat(string name) => GetFloat(StringToHash(name));

        public float GetFloat(int id) => parameters.TryGetValue(id, out var v) && v is float f ? f : 0f;
    }

    /// <summary>A UI canvas; only its sorting is stored.</summary>
    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }

        public bool overrideSorting { get; set; }
    }

    /// <summary>Group alpha of a UI subtree.</summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    /// <summary>A particle effect; Play only records that it plays.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }
}

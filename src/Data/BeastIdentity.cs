using UnityEngine;

namespace BeastBreaker.Data
{
    /// <summary>
    /// A beast species asset and the motes it drops.
    /// </summary>
    public class BeastIdentity : ScriptableObject
    {
        public string displayName;
        public string[] motes = new string[0];
    }
}

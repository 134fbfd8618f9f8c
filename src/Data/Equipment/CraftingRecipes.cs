using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// An asset listing crafting (or upgrade) recipes.
    /// </summary>
    public class CraftingRecipes : ScriptableObject
    {
        public List<Recipe> recipes = new List<Recipe>();

        /// <summary>
        /// Drops recipes whose equipment or sparks did not load, so every caller sees whole
        /// recipes.
        /// </summary>
        public Task Init()
        {
            recipes.RemoveAll(r => r.equipment == null || r.sparks == null || r.sparks.Any(s => s == null));
            return Task.CompletedTask;
        }
    }
}

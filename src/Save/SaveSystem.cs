/*
 * Collects the avatar's public instance fields, the completed quests and the completed scripts
 * into one dictionary, serializes it as indented JSON and writes it to savePath, creating the
 * folder first. The shared options keep only fields, write engine objects as their names and write
 * enums as strings. The write runs synchronously, and the returned task is already complete. The
 * file is never read back, because the asset converter's Read throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BeastBreaker.Save
{
    /// <summary>
    /// Writes the avatar's state to the home base save file as JSON.
    /// </summary>
    public class SaveSystem
    {
        /// <summary>
        /// Shared instance; its only other state is the static options, so every caller writes to
        /// the same path.
        /// </summary>
        public static SaveSystem I { get; } = new SaveSystem();

        /// <summary>
        /// Saves/homebase.json beside the program, or in the folder that BEASTBREAKER_SAVE_DIR
        /// names.
        /// </summary>
        public string savePath => Path.Combine(Environment.GetEnvironmentVariable("BEASTBREAKER_SAVE_DIR")
                                               ?? Path.Combine(AppContext.BaseDirectory, "Saves"), "homebase.json");

        /// <summary>
        /// Built once and reused for every save. IgnoreCycles writes null where a reference would
        /// loop back to an object still being written, instead of throwing.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            WriteIndented = true,
            IncludeFields = true,
            ReferenceHandler = ReferenceHandler.IgnoreCycles,
            Converters = { new AssetNameConverter(), new JsonStringEnumConverter() },
            // Fields only, as the engine serializes them: computed properties and callbacks are left out.
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        // Walks backwards so that RemoveAt does not shift the indexes still to be
                        // visited.
                        for (int i = info.Properties.Count - 1; i >= 0; i--)
                        {
                            // Only object contracts are trimmed. A property whose attribute
                            // provider is not a FieldInfo comes from a C# property, and fields of
                            // delegate type are dropped as well.
                            if (info.Kind == JsonTypeInfoKind.Object && (info.Properties[i].AttributeProvider is not FieldInfo
                                || typeof(Delegate).IsAssignableFrom(info.Properties[i].PropertyType)))
                            {
                                info.Properties.RemoveAt(i);
                            }
                        }
                    }
                }
            }
        };

        public Task AutosaveHomeBase()
        {
            object avatarData = GlobalGameData.I.avatarData;
            // The top level reflects over the avatar's runtime type: public instance fields only,
            // keyed by field name, with delegates skipped. Values nested below them go through the
            // options' modifier.
            var save = new Dictionary<string, object>
            {
                ["avatar"] = avatarData.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                    .Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    .ToDictionary(f => f.Name, f => f.GetValue(avatarData)),
                ["completedQuests"] = GlobalGameData.I.questManager.allCompletedQuests,
                ["completedScripts"] = GlobalGameData.I.dialogueManager.completedScripts
            };
            // Does nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(savePath));
            // Replaces any earlier save in full.
            File.WriteAllText(savePath, JsonSerializer.Serialize(save, options));
            Debug.Log($"Autosaved home base to {savePath}");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes an asset (or any engine object) as its name.
        /// </summary>
        class AssetNameConverter : JsonConverter<Object>
        {
            /// <summary>
            /// Matches every engine object type, so an asset nested anywhere in the data is written
            /// as a single string rather than field by field.
            /// </summary>
            public override bool CanConvert(Type typeToConvert) => typeof(Object).IsAssignableFrom(typeToConvert);

            public override Object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
                throw new NotSupportedException("Saves are only written.");

            public override void Write(Utf8JsonWriter writer, Object value, JsonSerializerOptions options) =>
                writer.WriteStringValue(value.name);

            /// <summary>
            /// Used when an engine object is a dictionary key, so the dictionary becomes a JSON
            /// object keyed by asset names; two assets that share a name get the same key.
            /// </summary>
            public override void WriteAsPropertyName(Utf8JsonWriter writer, Object value, JsonSerializerOptions options) =>
                writer.WritePropertyName(value.name);
        }
    }
}

using UnityEngine;

namespace BeastBreaker.Dialogue
{
    /// <summary>
    /// One dialogue script: when it plays, for whom, its conversation and its place in a story
    /// phase.
    /// </summary>
    public class DialogueScriptMetadata : ScriptableObject
    {
        public DialogueScriptTrigger trigger;
        public DialogueScriptType type;
        public string character;
        public DialogueDataObj dialogueData;
        public Sprite background;
        public string storyPhase;
        public int storyPhaseStep;

        public string id => name;
    }
}

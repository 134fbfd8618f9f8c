using UnityEngine;

namespace BeastBreaker.Dialogue
{
    /// <summary>
    /// A scene object that the Test Dialogue tool shows and hides.
    /// </summary>
    public class DialogueOverlayTester : MonoBehaviour
    {
    }
}

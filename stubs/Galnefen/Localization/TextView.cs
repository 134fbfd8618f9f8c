// Stand-in for the Galnefen UI framework's Localization.TextView (a localized, formattable text label).
// There is no string table here: the localized string is shown as written. Stub-only: `text` (read) is
// the shown text; it is mirrored into a TMP_Text on the same object if there is one.
using System;
using TMPro;
using UnityEngine;

namespace Galnefen.Localization
{
    /// <summary>
    /// A text label showing string.Format(localizedString, arguments).
    /// </summary>
    public class TextView : MonoBehaviour
    {
        private string format = "";
        private object[] arguments = Array.Empty<object>();

        public string text { get; private set; } = "";

        public string localizedString
        {
            get => format;
            set
            {
                format = value ?? "";
                Refresh();
            }
        }

        public void SetString(string format, params object[] args)
        {
            arguments = args ?? Array.Empty<object>();
            localizedString = format;
        }

        public void SetArguments(params object[] args)
        {
            arguments = args ?? Array.Empty<object>();
            Refresh();
        }

        private void Refresh()
        {
            try
            {
                text = arguments.Length == 0 ? format : string.Format(format, arguments);
            }
            catch (FormatException)
            {
                text = format;
            }
            TMP_Text label = GetComponent<TMP_Text>();
            if (label != null)
            {
                label.text = text;
            }
        }
    }
}

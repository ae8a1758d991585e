using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.DiFin
{
    /// <summary>
    /// Beinhaltet die Fehler vom DiFin.
    /// </summary>
    [Serializable]
    public sealed class DiFinVersandError
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der DiFinVersandError Klasse.
        /// </summary>
        /// <param name="errorText">Der Fehlertext.</param>
        /// <param name="errorKeys">Die Fehler GCD Keys.</param>
        internal DiFinVersandError(string errorText, 
            IDictionary<string, string> errorKeys)
        {
            // Both null and an empty text are rejected.
            if (string.IsNullOrEmpty(errorText))
                throw new ArgumentException("Keinen Fehlertext angegeben.", nameof(errorText));

            if (errorKeys == null)
                throw new ArgumentNullException(nameof(errorKeys));

            ErrorText = errorText;
            ErrorKeys = new Dictionary<string, string>();

            // Copies into a new dictionary, so later changes to the caller's dictionary do not
            // affect this error.
            foreach (var key in errorKeys.Keys)
            {
                var value = errorKeys[key];
                if (!string.IsNullOrEmpty(value))
                {
                   // Values that contain "/" keep only the part from the last "/" on, including
                   // the slash: "a/b/c" becomes "/c". Null and empty values are stored unchanged.
                   value = !value.Contains("/")?value:value.Substring(value.LastIndexOf("/"));
                }
                ErrorKeys.Add(key, value);
            }
        }

        /// <summary>
        /// Holt den Fehlertext.
        /// </summary>
        public string ErrorText { get; }

        /// <summary>
        /// Holt die Fehlerschlüssel.
        /// </summary>
        public Dictionary<string, string> ErrorKeys { get; }
    }
}

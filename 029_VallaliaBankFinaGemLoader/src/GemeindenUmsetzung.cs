using System;

namespace Vallalia.BankFinaGem.Loader
{
    /// <summary>
    /// Maps an old municipality key and name to the new key and name.
    /// </summary>
    [Serializable]
    public class GemeindenUmsetzung
    {
        /// <summary>
        /// Name der Gemeinde, für die die Umsetzung betrachtet wird.
        /// </summary>
        private   string gemeinde;

        /// <summary>
        /// Alter Gemeindeschlüssel.
        /// </summary>
        private   uint agsAlt;

        /// <summary>
        /// Alte Bezeichnung.
        /// </summary>
        private   string bezeichnungAlt;

        /// <summary>
        /// Neuer gültiger Gemeindeschlüssel für den Fall, das die Körperschaft eine neue Adresse erhält (einheitlich,
        /// da die Umstellung in BankFina nur einheitlich einmal im Jahr vorgenommen wird).
        /// </summary>
        private   uint agsNeu;

        /// <summary>
        /// Neue gültige Bezeichnung (Gemeindename).
        /// </summary>
        private   string bezeichnungNeu;

        /// <summary>
        /// Name der Gemeinde, für die die Umsetzung betrachtet wird.
        /// </summary>
        public string Gemeinde
        {
            // Unlike GemeindeAdresse, the getters in this class return null when the value was
            // never set.
            get { return gemeinde; }
            set
            {
                // Null throws. Only a value with a leading or trailing space is trimmed.
                if (value.StartsWith(" ") || value.EndsWith(" "))
                {
                    value = value.Trim();
                }
                gemeinde = value;
            }
        }
        /// <summary>
        /// Alter Gemeindeschlüssel.
        /// </summary>
        public uint AgsAlt
        {
            get { return agsAlt; }
            set { agsAlt = value; }
        }

        /// <summary>
        /// Alte Bezeichnung.
        /// </summary>
        public string BezeichnungAlt
        {
            get { return bezeichnungAlt; }
            set
            {
                // Null throws, as in the Gemeinde setter.
                if (value.StartsWith(" ") || value.EndsWith(" "))
                {
                    value = value.Trim();
                }
                bezeichnungAlt = value;
            }
        }

        /// <summary>
        /// Neuer gültiger Gemeindeschlüssel für den Fall, das die Körperschaft eine neue Adresse erhält (einheitlich,
        /// da die Umstellung in BankFina nur einheitlich einmal im Jahr vorgenommen wird).
        /// </summary>
        public uint AgsNeu
        {
            get { return agsNeu; }
            // Zero is stored as given. Nothing here tells an unset new key apart from zero.
            set { agsNeu = value; }
        }

        /// <summary>
        /// Neue gültige Bezeichnung (Gemeindename).
        /// </summary>
        public string BezeichnungNeu
        {
            get { return bezeichnungNeu; }
            set
            {
                // Null throws. Only a value with a leading or trailing space is trimmed.
                if (value.StartsWith(" ") || value.EndsWith(" "))
                {
                    value = value.Trim();
                }
                bezeichnungNeu = value;
            }
        }
    }
}

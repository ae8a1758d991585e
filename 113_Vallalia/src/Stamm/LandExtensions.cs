using System;
using System.Data.Common;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Erweiterungsmethoden für das Land der Adresse.
    /// </summary>
    public static class LandExtensions
    {
        /// <summary>
        /// Filled on the first call and reused for all later calls. A null dialing code is stored
        /// as empty so the lookup is not repeated.
        /// </summary>
        private static string ownVorwahl;

        /// <summary>
        /// Gibt an, ob die Adresse auch im Ausland liegt,
        /// d. h. die Vorwahl des Landes von der eigenen Landesvorwahl abweicht.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsAusland(this Land land)
        {
            string temp = land?.Vorwahl;

            // Telefonnummer beginnt mit "00" -> "00" entfernen
            if (string.IsNullOrEmpty(temp))
            {
                // A null country or a missing dialing code counts as domestic.
                return false;
            }
            else if (temp.StartsWith("00"))
            {
                // An international prefix is stripped, so "0043" is compared as "43".
                temp = temp.Substring(2);
            }

            return !string.Equals(temp, ownVorwahl ?? (ownVorwahl = Common.Win32.GetCountryDialingCode() ?? string.Empty), StringComparison.OrdinalIgnoreCase);
        }
    }
}

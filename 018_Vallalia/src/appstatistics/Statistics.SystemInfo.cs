using System;
using Vallalia.Common.Code;

namespace vallalia.appstatistics
{
    public sealed partial class Statistics
    {
        /// <summary>
        /// Ermittelt die Adresse, die als eindeutige Adresse verwendet wird.
        /// </summary>
        /// <returns>Eine Zeichenkette mit der aktuellen Mac-Adresse-Schlüssel bzw. eine leere Zeichenkette, wenn diese nicht gefunden wird.</returns>
        [Obsolete("Bitte ThirdParty.GetMacAddress() verwenden")]
        public static string GetMacAddress()
        {
            // Forwards to ThirdParty.GetMacAddress.
            return ThirdParty.GetMacAddress();
        }

        /// <summary>
        /// Ermittelt, ob das aktuelle System eine Terminalserverumgebung ist.
        /// </summary>
        public static bool IsTerminalServer => OsInfo.IsTs;

        /// <summary>
        /// Die Betriebssystemversion
        /// </summary>
        public static Version OsVersion => OsInfo.Version;


    }
}

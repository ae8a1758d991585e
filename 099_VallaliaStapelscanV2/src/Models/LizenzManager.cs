using Vallalia.Interop;
using System;
using System.IO;

namespace Vallalia.Stapelscan.V2.Models
{
    /// <summary>Hilfsklasse zum Zugriff auf die Lizenzdatei</summary>
    internal static class LizenzManager
    {
        /// <summary>Liest die <see cref="Guid"/> der Lizenz</summary>
        /// <param name="laufwerk">Basispfad des Laufwerks, auf dem die Lizenz liegt.</param>
        /// <returns>Lizenzkennung</returns>
        internal static Guid GetLizenzKennung(String laufwerk)
        {
            // The wrapper is disposed as soon as the identifier has been read, even when the read
            // throws.
            using (var vallaliaMenueWrapper = new VallaliaMenueWrapper())
            {
                // The licence file is always expected at "winhmd\winhmd.lic" below the given drive
                // path, for example "D:\" becomes "D:\winhmd\winhmd.lic".
                var path = Path.Combine(laufwerk, "winhmd", "winhmd.lic");
                return vallaliaMenueWrapper.GetKennungFromLicFile(path);
            }
        }
    }
}

/*
 * Holds two unsigned counters, both starting at zero, shown together when debugging.
 */
using System.Diagnostics;

namespace Vallalia.Kanzlei
{
    [DebuggerDisplay("Eingänge: {Eingang} Ausgänge: {Ausgang}")]
    internal class AuftragPostbuchData
    {
        public uint Eingang = 0; public uint Ausgang = 0;
    }
}

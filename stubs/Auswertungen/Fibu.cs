// Stand-in for Vallalia.Interop.Auswertungen.Fibu, the interop binding of the older native accounting program (its entry,
// year-end and transfer windows), which is not in the tree and not served anywhere. No such program runs on this machine,
// so no accounting window is ever found. Only the members the callers use are declared.
using System;

namespace Vallalia.Interop.Auswertungen
{
    public sealed class Fibu : IDisposable
    {
        /// <summary>Die Bereiche der Finanzbuchhaltung, deren Fenster gesucht werden (Reihenfolge der Aufrufer).</summary>
        public enum Buchungsbereiche
        {
            KmF,
            FA,
            MAsch,
            Bilanz,
            BilanzSt,
            ZrtmpGzIst,
            ZrtmpPrIst
        }

        /// <summary>Das Fenster der laufenden Finanzbuchhaltung des Mandanten im Bereich; <see cref="IntPtr.Zero"/>, wenn keine läuft.</summary>
        public static IntPtr GetRunningFibu(uint mandantNr, Buchungsbereiche bereich)
        {
            return IntPtr.Zero;
        }

        public void Dispose()
        {
        }
    }
}

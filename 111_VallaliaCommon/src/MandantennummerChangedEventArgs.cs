using System;

namespace Vallalia.Common
{
    /// <summary>
    /// Data of <see cref="VallaliaLizenz.MandantennummerChanged"/>: the client number the licence
    /// was switched from and the one it now uses.
    /// </summary>
    public sealed class MandantennummerChangedEventArgs : EventArgs
    {
        [CLSCompliant(false)]
        public MandantennummerChangedEventArgs(uint oldMandantennummer, uint newMandantennummer)
        {
            OldMandantennummer = oldMandantennummer;
            NewMandantennummer = newMandantennummer;
        }

        [CLSCompliant(false)]
        public uint OldMandantennummer { get; }

        [CLSCompliant(false)]
        public uint NewMandantennummer { get; }
    }
}

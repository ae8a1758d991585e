using System;
using DrariRia;

namespace Vallalia.FakturaLib
{
    /// <summary>
    /// Der DATEVconnect-online-Export eines Mandanten für eine TORDEREL-Berater- und Mandantennummer.
    /// RuntimeEnvironment hält ihn, solange beide Nummern gleich bleiben, und verwirft ihn sonst.
    /// Aus dem Aufrufer (RuntimeEnvironment) geschrieben: nur die Mitglieder, die er aufruft; er hält noch keine
    /// Verbindung, die Dispose freigeben müsste.
    /// </summary>
    internal sealed class TorderelTransferManager : IDisposable
    {
        public TorderelTransferManager(Mandant mandant, int beraternummer, int mandantennummer)
        {
            Mandant = mandant ?? throw new ArgumentNullException(nameof(mandant));
            Beraternummer = beraternummer;
            Mandantennummer = mandantennummer;
        }

        public Mandant Mandant { get; }

        public int Beraternummer { get; }

        public int Mandantennummer { get; }

        public void Dispose()
        {
        }
    }
}

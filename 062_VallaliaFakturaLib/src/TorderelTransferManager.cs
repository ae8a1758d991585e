using System;
using DrariRia;
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models;

namespace Vallalia.FakturaLib
{
    /// <summary>
    /// Der DATEVconnect-online-Export eines Mandanten für eine TORDEREL-Berater- und Mandantennummer.
    /// RuntimeEnvironment hält ihn, solange beide Nummern gleich bleiben, und verwirft ihn sonst.
    /// Aus dem Aufrufer (RuntimeEnvironment) geschrieben: nur die Mitglieder, die er aufruft; er hält noch keine
    /// Verbindung außer der des Basismanagers, über den ExportProtokolleDialog Status und Protokoll eines DXSO-Jobs abfragt.
    /// </summary>
    internal sealed class TorderelTransferManager : TorderelBaseManager
    {
        // guess: the redirect address of the desktop sign-in, as 090's KasseTorderelManager (no caller names one)
        private const string RedirectUri = "http://localhost";

        public TorderelTransferManager(Mandant mandant, int beraternummer, int mandantennummer)
            : base(new TorderelCommunicator(RedirectUri))
        {
            Mandant = mandant ?? throw new ArgumentNullException(nameof(mandant));
            Beraternummer = beraternummer;
            Mandantennummer = mandantennummer;
        }

        public Mandant Mandant { get; }

        public int Beraternummer { get; }

        public int Mandantennummer { get; }
    }
}

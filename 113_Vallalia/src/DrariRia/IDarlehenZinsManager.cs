/*
 * A COM-visible interface with fixed DispIds 10, 20 and 30, through which late-bound clients call
 * Initialize, read PsqlAvailable and request GetZinsbetrag.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace DrariRia
{
    [ComVisible(true)]
    [Guid("CE581D89-784C-4B1D-AE44-E470B4D758CA")]
    public interface IDarlehenZinsManager
    {
        [DispId(10), Description("Initialisiert das Objekt.")]
        void Initialize(String laufwerk);

        [DispId(20), Description("Prüft ob Einstellungen in der vallalia.cfg für PSQL verfügbar ist.")]
        bool PsqlAvailable { get; }

        [Description("Ermittelt den fälligen Zinsbetrag zu einem Stichtag.")]
        [DispId(30)]
        [return: MarshalAs(UnmanagedType.Currency)]
        Decimal GetZinsbetrag(int mdnr, string darlehenskonto, DateTime stichtag);
    }
}

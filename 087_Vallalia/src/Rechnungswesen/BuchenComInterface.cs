/*
 * Declares the dual COM interface through which outside clients read balance-sheet figures and
 * client status, plus two enums. Each method takes drive, client and period as its own arguments,
 * so no call relies on an earlier one; fixed DispIds let late-bound callers find members by
 * number.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Alle combines only the first four flags (0x01|0x02|0x04|0x08 = 0x0F), so Nutzer at 0x10 is
    /// not set in Alle.
    /// </summary>
    [Flags]
    public enum MissingAutoTypes
    {
        None = 0x00,
        Bezeichnung = 0x01,
        PlanAehnlich = 0x02,
        HauptUnterkonto = 0x04,
        MehrStellen = 0x08,
        Nutzer = 0x10,
        Alle = 0x0F
    }

    /// <summary>
    /// The values run 0 to 3 in declaration order, and COM callers pass these numbers, so inserting
    /// a member shifts every later value.
    /// </summary>
    [ComVisible(true)]
    public enum KontoArten
    {
        Alle = 0,
        Sachkonten,
        Debitoren,
        Kreditoren
    }

    /// <summary>
    /// Interface für die DCOM-Komponente Rechnungswesen.
    /// </summary>
    [ComVisible(true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("BE1E420B-80A0-42F8-93AE-4CD75C50EB63")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IComRechnungswesen
    {
        [DispId(1)]
        IComBilanzKontenwert[] GetBilanzKontenWerte(string WmDrive, int Mandant, int Kontenplan, ErfassungsTypen Typ, KontoArten Art, int Zeitraum, DateTime WjBeginn, DateTime WjEnde);

        [DispId(2)]
        bool IstMandantAktivInAbschluss(string WmDrive, int Mandant, DateTime Stichtag);

        [DispId(3)]
        bool WirdMandantGeradeNachFibuGeholt(string WmDrive, int Mandant, out DateTime SeitWannLaeufts, out string WerWars, out string WelcheMaschine);

        [DispId(4)]
        void Dispose();

        [DispId(5)]
        IComBilanzErgebnis GetBilanzErgebnisWerte(string WmDrive, int Mandant, int Kontenplan, ErfassungsTypen Typ, KontoArten Art, int Zeitraum, DateTime WjBeginn, DateTime WjEnde);

        [DispId(6)]
        IComBilanzKontenwert[] GetKontenWerteFunktion(string WmDrive, int Mandant, int Kontenplan, string KontoArtKuerzel, int Zeitraum, DateTime WjBeginn, DateTime WjEnde);

        /// <summary>
        /// The result crosses as COM CURRENCY, which keeps at most four decimal places.
        /// </summary>
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Currency)]
        decimal GetWertAusBilanzGliederung(string WmDrive, int Mandant, int Kontenplan, int Position, ErfassungsTypen Typ, KontoArten Art, int Zeitraum, DateTime WjBeginn, DateTime WjEnde);

    }
}

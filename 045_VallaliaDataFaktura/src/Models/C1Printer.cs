using System;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// Die Antwort des Faktura-Dienstes auf C1PrinterCheck (Druckerprüfung für den C1-Rechnungsdruck). Kein Aufrufer
    /// liest ein Mitglied davon; aus dem Aufrufer (046 FakturaRepository) geschrieben.
    /// </summary>
    [Serializable]
    public class C1Printer
    {
    }
}

using System;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung
{
    /// <summary>
    /// Ein Abschnitt (Monat, Quartal oder Halbjahr) eines Zinsjahres von Beginn bis Ende. Aus dem
    /// Aufrufer ZinsRechner abgeleitet.
    /// </summary>
    internal sealed class ZinsMonat
    {
        public ZinsMonat(DateTime beginn, DateTime ende)
        {
            Beginn = beginn;
            Ende = ende;
        }

        public DateTime Beginn { get; }

        public DateTime Ende { get; }
    }
}

// Aus dem Aufrufer abgeleitet (Views/OSSBuchungKorrekturenWindow, das für jede gespeicherte
// OSS-Sondermeldung der Buchung eine Zeile anlegt): der erste Stand enthält die Klasse nicht. Nur die Werte, die der
// Aufrufer setzt.
using System;

namespace Vallalia.Rechnungswesen.Sondermeldungen.ViewModels
{
    /// <summary>
    /// Eine Zeile der OSS-Korrekturen einer Buchung.
    /// </summary>
    internal sealed class OSSBuchungKorrekturItemModel
    {
        public DateTime ErstelltAm { get; internal set; }

        public DateTime Datum { get; internal set; }

        public decimal UmsatzNetto { get; internal set; }

        public SonderMeldungOSSFor FuerLand { get; internal set; }

        public string Bestimmungsland { get; internal set; }

        public decimal BestimmungslandSteuersatz { get; internal set; }

        public OSSCalcLandBetraegeModel BestimmungslandBetraege { get; internal set; }

        public string Ursprungsland { get; internal set; }

        public decimal UrsprungslandSteuersatz { get; internal set; }

        public OSSCalcLandBetraegeModel UrsprungslandBetraege { get; internal set; }

        public SondermeldungOSSUmsatzArten Umsatzart { get; internal set; }

        /// <summary>Niederlassung bzw. Warenlager der Meldung.</summary>
        public string NiederlWarenl { get; internal set; }

        /// <summary>Die Überschrift zu <see cref="NiederlWarenl"/> je Umsatzart.</summary>
        public string NiederlWarenlTitle { get; internal set; }

        /// <summary>Korrektur- und Meldestatus als Text.</summary>
        public string Status { get; internal set; }

        /// <summary>Laufende Nummer der Meldung (ab 1).</summary>
        public int Zaehler { get; internal set; }
    }
}

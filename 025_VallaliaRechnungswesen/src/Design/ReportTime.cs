using System;
using System.Globalization;

namespace Vallalia.Rechnungswesen.Design
{
    /// <summary>
    /// Zeitraum einer Auswertungsspalte: Jahres-, Quartals- oder Monatswert, relativ zum Stichtag
    /// (oder zum Beginn des Wirtschaftsjahres), bzw. die Tage einer Fälligkeitsspalte.
    /// </summary>
    [Serializable]
    public class ReportTime
    {
        /// <summary>Art des Zeitraums.</summary>
        public ReportTimeTypes Type { get; set; }

        /// <summary>Jahr relativ zum aktuellen Wirtschaftsjahr (0 = aktuelles, -1 = Vorjahr).</summary>
        public int RangeYear { get; set; }

        /// <summary>Quartal relativ zum Stichtag bzw. ab Beginn des Wirtschaftsjahres.</summary>
        public int RangeQuarter { get; set; }

        /// <summary>Monat relativ zum Stichtag bzw. ab Beginn des Wirtschaftsjahres.</summary>
        public int RangeMonth { get; set; }

        /// <summary>Fester Monat, oder <see cref="ReportTimeMonths.None"/> für den relativen Monat.</summary>
        public ReportTimeMonths RangeMonthType { get; set; }

        /// <summary>Quartal/Monat ab Beginn des Wirtschaftsjahres zählen statt ab Stichtag.</summary>
        public bool StartRangeFromBeginWj { get; set; }

        /// <summary>Zeitraum endet am Stichtag.</summary>
        public bool BisStichtag { get; set; }

        /// <summary>Art der Bilanz der Spalte.</summary>
        public BuchungBilanzTypen BilanzTyp { get; set; }

        /// <summary>Tage ab Stichtag einer Fälligkeitszeitraum-Spalte.</summary>
        public int FaelligkeitszeitraumTage { get; set; }

        /// <summary>Fälligkeitszeitraum ab den Tagen (statt bis).</summary>
        public bool FaelligkeitszeitraumTageAb { get; set; }

        /// <summary>
        /// Erstellt den Einstellungs-Text (durch <see cref="ReportUtils.TinyIsolator"/> getrennte Zahlen).
        /// </summary>
        public string CreateSettingsText()
        {
            return string.Join(ReportUtils.TinyIsolator, new string[]
            {
                ((int)this.Type).ToString(CultureInfo.InvariantCulture),
                this.RangeYear.ToString(CultureInfo.InvariantCulture),
                this.RangeQuarter.ToString(CultureInfo.InvariantCulture),
                this.RangeMonth.ToString(CultureInfo.InvariantCulture),
                ((int)this.RangeMonthType).ToString(CultureInfo.InvariantCulture),
                this.StartRangeFromBeginWj ? "1" : "0",
                this.BisStichtag ? "1" : "0",
                ((int)this.BilanzTyp).ToString(CultureInfo.InvariantCulture),
                this.FaelligkeitszeitraumTage.ToString(CultureInfo.InvariantCulture),
                this.FaelligkeitszeitraumTageAb ? "1" : "0",
            });
        }

        /// <summary>
        /// Liest den Einstellungs-Text von <see cref="CreateSettingsText"/>; fehlende Werte bleiben Standard.
        /// </summary>
        public void ParseSettingsText(string text)
        {
            string[] parts = (text ?? string.Empty).Split(new string[] { ReportUtils.TinyIsolator }, StringSplitOptions.None);
            int[] values = new int[10];
            for (int i = 0; i < values.Length; i++)
            {
                if (i >= parts.Length || !int.TryParse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i]))
                {
                    values[i] = 0;
                }
            }
            this.Type = (ReportTimeTypes)values[0];
            this.RangeYear = values[1];
            this.RangeQuarter = values[2];
            this.RangeMonth = values[3];
            this.RangeMonthType = (ReportTimeMonths)values[4];
            this.StartRangeFromBeginWj = values[5] == 1;
            this.BisStichtag = values[6] == 1;
            this.BilanzTyp = (BuchungBilanzTypen)values[7];
            this.FaelligkeitszeitraumTage = values[8];
            this.FaelligkeitszeitraumTageAb = values[9] == 1;
        }
    }
}

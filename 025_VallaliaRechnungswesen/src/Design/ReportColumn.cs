using System;
using System.Collections.Generic;
using System.Globalization;

namespace Vallalia.Rechnungswesen.Design
{
    /// <summary>
    /// Eine Spalte im Design einer Auswertung (<see cref="ReportBaseEx.Columns"/>).
    /// Die Reihenfolge in der Auswertung ist <see cref="OrderNr"/>; danach sortiert die Liste.
    /// </summary>
    [Serializable]
    public class ReportColumn : IComparable<ReportColumn>
    {
        private readonly Dictionary<string, string> titleLanguages = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private ReportTime time = new ReportTime();
        private ReportColumnFormula formula = new ReportColumnFormula();
        private ReportColumnFixText fixText = new ReportColumnFixText();

        /// <summary>
        /// Kennung dieser Spalte zur Laufzeit (nicht gespeichert); Formeln können eine Spalte als {Kennung} statt
        /// {OrderNr} angeben (<see cref="ReportFormulaParser"/>).
        /// </summary>
        public Guid RuntimeGuid { get; } = Guid.NewGuid();

        /// <summary>Position der Spalte in der Auswertung (0-basiert).</summary>
        public int OrderNr { get; set; }

        /// <summary>Spaltentyp.</summary>
        public ReportColumnType Type { get; set; }

        /// <summary>Überschrift der Spalte.</summary>
        public string Title { get; set; }

        /// <summary>Überschriften in anderen Sprach-Kulturen (Kulturname, Text).</summary>
        public Dictionary<string, string> TitleLanguages
        {
            get { return this.titleLanguages; }
        }

        /// <summary>Spalte ausgeblendet.</summary>
        public bool Hidden { get; set; }

        /// <summary>Horizontale Ausrichtung.</summary>
        public ReportAlignmentHorz AlignmentHorz { get; set; }

        /// <summary>Text abschneiden, wenn er nicht in die Spalte passt.</summary>
        public bool CutText { get; set; }

        /// <summary>Breite der Spalte (0 = Standard).</summary>
        public uint Width { get; set; }

        /// <summary>Verbreiterung der Spalte.</summary>
        public ReportExpands ExpandWidth { get; set; }

        /// <summary>Zeitraum der Spalte (Zeitraum- und Fälligkeitsspalten).</summary>
        public ReportTime Time
        {
            get { return this.time; }
        }

        /// <summary>Formel der Spalte (Formelspalten).</summary>
        public ReportColumnFormula Formula
        {
            get { return this.formula; }
        }

        /// <summary>Fester Text der Spalte (Festtextspalten).</summary>
        public ReportColumnFixText FixText
        {
            get { return this.fixText; }
        }

        /// <summary>
        /// Gibt die Überschrift in der angegebenen Sprach-Kultur zurück; ohne Übersetzung die Überschrift.
        /// </summary>
        public string GetTitle(CultureInfo languageCulture)
        {
            string text;
            if (languageCulture != null && this.titleLanguages.TryGetValue(languageCulture.Name, out text) && !string.IsNullOrEmpty(text))
            {
                return text;
            }
            return this.Title;
        }

        /// <summary>
        /// Übernimmt die Einstellungen der angegebenen Spalte (alles außer <see cref="OrderNr"/>).
        /// </summary>
        public void Assign(ReportColumn source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            this.Type = source.Type;
            this.Title = source.Title;
            this.titleLanguages.Clear();
            foreach (KeyValuePair<string, string> item in source.titleLanguages)
            {
                this.titleLanguages.Add(item.Key, item.Value);
            }
            this.Hidden = source.Hidden;
            this.AlignmentHorz = source.AlignmentHorz;
            this.CutText = source.CutText;
            this.Width = source.Width;
            this.ExpandWidth = source.ExpandWidth;
            this.time.ParseSettingsText(source.time.CreateSettingsText());
            this.formula.ParseSettingsText(source.formula.CreateSettingsText());
            this.fixText.ParseSettingsText(source.fixText.CreateSettingsText());
        }

        /// <summary>Vergleicht nach <see cref="OrderNr"/>.</summary>
        public int CompareTo(ReportColumn other)
        {
            if (other == null)
            {
                return 1;
            }
            return this.OrderNr.CompareTo(other.OrderNr);
        }

        public override string ToString()
        {
            return this.OrderNr + ": " + (string.IsNullOrEmpty(this.Title) ? this.Type.ToString() : this.Title);
        }
    }
}

using System;
using System.Reflection;
using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen.Design
{
    /// <summary>
    /// Design einer Auswertung der Art AfA (Unterart <see cref="AfAType"/>).
    /// </summary>
    [Serializable]
    public class ReportAfA : ReportBaseEx
    {
        private ReportAfATypes subType;
        private bool allowInTEuro;
        private ReportAfAAllowedTypes allowedTypes = ReportAfAAllowedTypes.ESt | ReportAfAAllowedTypes.HB | ReportAfAAllowedTypes.SB;

        /// <summary>Konstruktor</summary>
        public ReportAfA()
        {
            this.Type = ReportTypes.AfA;
        }

        /// <summary>Unterart der Auswertung.</summary>
        public ReportAfATypes AfAType
        {
            get { return this.subType; }
            set
            {
                if (this.subType != value)
                {
                    this.subType = value;
                    this.OnUnderlyingTypChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Arten (Einkommensteuer, Handels-, Steuerbilanz), in denen die Auswertung angeboten wird;
        /// die Auswahlliste lässt sie sonst weg. Vorgabe: alle (geraten).
        /// </summary>
        public ReportAfAAllowedTypes AllowedTypes
        {
            get { return this.allowedTypes; }
            set { this.allowedTypes = value; }
        }

        /// <summary>
        /// Auswertung für den Investitionsabzugsbetrag: die Auswahl "IAB gebildet für" der
        /// WG-Liste wird nur dann angeboten. Vorgabe false (geraten; nichts setzt den Wert).
        /// </summary>
        public bool IabAuswertung { get; set; }

        // Written from the report calculators (ReportDataManager.AfAWgListe.Calculate, ExtendedDataManager.AfaListe), not in the first commit.

        /// <summary>Which assets the list shows (all, with or without investment deduction).</summary>
        public ReportAfAWgSources WgSource { get; set; }

        /// <summary>
        /// Month columns of the asset list show the month's stock (CheckLoadAfaBuchung's wertFuerMonat) instead of the
        /// fiscal year's value up to the month. Default false (guess: written from its caller ReportDataManager.AfAWgListe.Calculate; nothing sets it).
        /// </summary>
        public bool FuerAuswertung { get; set; }

        /// <summary>A column of the investment deduction (IAB) family.</summary>
        public bool IsIABColumn(ReportColumnType column)
        {
            return IsColumnOfFamily(column, "AfaIAB");
        }

        /// <summary>A column of the subsidy (Förderer) family.</summary>
        public bool IsFoerdererolumn(ReportColumnType column)
        {
            return IsColumnOfFamily(column, "AfaFoerderer");
        }

        // Column families are named by the prefix of the column's field name, as in ReportValidColumns.
        private static bool IsColumnOfFamily(ReportColumnType column, string prefix)
        {
            foreach (FieldInfo field in typeof(ReportColumnType).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.FieldType == typeof(ReportColumnType) && field.Name.StartsWith(prefix, StringComparison.Ordinal) && Equals(field.GetValue(null), column))
                    return true;
            }
            return false;
        }

        public override Enum UnderlyingTyp
        {
            get { return this.AfAType; }
        }

        public override bool AllowInTEuro
        {
            get { return this.allowInTEuro; }
            set { this.allowInTEuro = value; }
        }

        public override bool AllowRaster
        {
            get { return false; }
        }

        public override bool AllowKontenfremdbezeichnung
        {
            get { return false; }
        }

        public override ReadOnlyCollection<ReportColumnType> GetValidColumns()
        {
            return ReportValidColumns.Get("Afa");
        }

        public override bool IsZeitraumColumn(ReportColumnType column)
        {
            return false;
        }

        protected internal override void ParseSeparatSettings()
        {
            int sub;
            bool inTEuro;
            ReportValidColumns.Parse(this.SeparatSettings, out sub, out inTEuro);
            this.subType = (ReportAfATypes)sub;
            this.allowInTEuro = inTEuro;
        }

        protected internal override void CreateSeparatSettings()
        {
            this.SeparatSettings = ReportValidColumns.Create((int)this.subType, this.allowInTEuro);
        }
    }
}

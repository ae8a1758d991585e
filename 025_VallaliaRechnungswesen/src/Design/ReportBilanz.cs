using System;
using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen.Design
{
    /// <summary>
    /// Design einer Auswertung der Art Bilanz (Unterart <see cref="BilanzType"/>).
    /// </summary>
    [Serializable]
    public class ReportBilanz : ReportBaseEx
    {
        private ReportBilanzTypes subType;
        private bool allowInTEuro;

        /// <summary>Konstruktor</summary>
        public ReportBilanz()
        {
            this.Type = ReportTypes.Bilanz;
        }

        /// <summary>Unterart der Auswertung.</summary>
        public ReportBilanzTypes BilanzType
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

        public override Enum UnderlyingTyp
        {
            get { return this.BilanzType; }
        }

        public override bool AllowInTEuro
        {
            get { return this.allowInTEuro; }
            set { this.allowInTEuro = value; }
        }

        public override bool AllowRaster
        {
            get { return true; }
        }

        public override bool AllowKontenfremdbezeichnung
        {
            get { return true; }
        }

        public override ReadOnlyCollection<ReportColumnType> GetValidColumns()
        {
            return ReportValidColumns.Get("Afa", "Hue");
        }

        public override bool IsZeitraumColumn(ReportColumnType column)
        {
            return column == ReportColumnType.Saldo || column == ReportColumnType.JvzSoll || column == ReportColumnType.JvzHaben || column == ReportColumnType.UmbSoll || column == ReportColumnType.UmbHaben || column == ReportColumnType.UmbSaldo || column == ReportColumnType.PosWert || column == ReportColumnType.EBilanzWert;
        }

        protected internal override void ParseSeparatSettings()
        {
            int sub;
            bool inTEuro;
            ReportValidColumns.Parse(this.SeparatSettings, out sub, out inTEuro);
            this.subType = (ReportBilanzTypes)sub;
            this.allowInTEuro = inTEuro;
        }

        protected internal override void CreateSeparatSettings()
        {
            this.SeparatSettings = ReportValidColumns.Create((int)this.subType, this.allowInTEuro);
        }
    }
}

using System;
using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen.Design
{
    /// <summary>
    /// Design einer Auswertung der Art Kostenstellen (Unterart <see cref="SolmerexType"/>).
    /// </summary>
    [Serializable]
    public class ReportSolmerex : ReportBaseEx
    {
        private ReportSolmerexTypes subType;
        private bool allowInTEuro;

        /// <summary>Konstruktor</summary>
        public ReportSolmerex()
        {
            this.Type = ReportTypes.Kostenstellen;
        }

        /// <summary>Unterart der Auswertung.</summary>
        public ReportSolmerexTypes SolmerexType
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
            get { return this.SolmerexType; }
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
            get { return false; }
        }

        public override ReadOnlyCollection<ReportColumnType> GetValidColumns()
        {
            return ReportValidColumns.Get("Solmerex");
        }

        public override bool IsZeitraumColumn(ReportColumnType column)
        {
            return column == ReportColumnType.Saldo || column == ReportColumnType.JvzSoll || column == ReportColumnType.JvzHaben;
        }

        protected internal override void ParseSeparatSettings()
        {
            int sub;
            bool inTEuro;
            ReportValidColumns.Parse(this.SeparatSettings, out sub, out inTEuro);
            this.subType = (ReportSolmerexTypes)sub;
            this.allowInTEuro = inTEuro;
        }

        protected internal override void CreateSeparatSettings()
        {
            this.SeparatSettings = ReportValidColumns.Create((int)this.subType, this.allowInTEuro);
        }
    }
}

using System;
using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen.Design
{
    /// <summary>
    /// Design einer Auswertung der Art Stamm (Unterart <see cref="StammType"/>).
    /// </summary>
    [Serializable]
    public class ReportStamm : ReportBaseEx
    {
        private ReportStammTypes subType;
        private bool allowInTEuro;

        /// <summary>Konstruktor</summary>
        public ReportStamm()
        {
            this.Type = ReportTypes.Stamm;
        }

        /// <summary>Unterart der Auswertung.</summary>
        public ReportStammTypes StammType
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
            get { return this.StammType; }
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
            return ReportValidColumns.Get(new string[0]);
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
            this.subType = (ReportStammTypes)sub;
            this.allowInTEuro = inTEuro;
        }

        protected internal override void CreateSeparatSettings()
        {
            this.SeparatSettings = ReportValidColumns.Create((int)this.subType, this.allowInTEuro);
        }
    }
}

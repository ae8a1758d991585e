using System;
using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen.Design
{
    /// <summary>
    /// Design einer Auswertung der Art Fibu (Unterart <see cref="FibuType"/>).
    /// </summary>
    [Serializable]
    public class ReportFibu : ReportBaseEx
    {
        private ReportFibuTypes subType;
        private bool allowInTEuro;

        /// <summary>Konstruktor</summary>
        public ReportFibu()
        {
            this.Type = ReportTypes.Fibu;
        }

        /// <summary>Unterart der Auswertung.</summary>
        public ReportFibuTypes FibuType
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
            get { return this.FibuType; }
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
            return ReportValidColumns.Get("Opos", "Mahnzaehler", "FaelligkeitsdatumTage", "Rap");
        }

        public override bool IsZeitraumColumn(ReportColumnType column)
        {
            return column == ReportColumnType.Saldo || column == ReportColumnType.JvzSoll || column == ReportColumnType.JvzHaben;
        }

        public override bool IsFaelligkeitszeitraumColumn(ReportColumnType column)
        {
            return column == ReportColumnType.OposRestbetragFaelligkeitsdatum;
        }

        protected internal override void ParseSeparatSettings()
        {
            int sub;
            bool inTEuro;
            ReportValidColumns.Parse(this.SeparatSettings, out sub, out inTEuro);
            this.subType = (ReportFibuTypes)sub;
            this.allowInTEuro = inTEuro;
        }

        protected internal override void CreateSeparatSettings()
        {
            this.SeparatSettings = ReportValidColumns.Create((int)this.subType, this.allowInTEuro);
        }
    }
}

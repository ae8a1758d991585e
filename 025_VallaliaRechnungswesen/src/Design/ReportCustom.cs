using System;
using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen.Design
{
    /// <summary>
    /// Design of a user-defined report (ReportManager.CreateCustomList), filled by the caller through
    /// ReportDataManager.Custom. Written from its callers (not in the first commit).
    /// </summary>
    [Serializable]
    public class ReportCustom : ReportBaseEx
    {
        private bool allowInTEuro;

        public ReportCustom()
        {
            // guess: ReportTypes has no member for user-defined reports
            this.Type = ReportTypes.None;
        }

        public override Enum UnderlyingTyp
        {
            get { return ReportCustomTypes.Custom; }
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
            ReportValidColumns.Parse(this.SeparatSettings, out sub, out this.allowInTEuro);
        }

        protected internal override void CreateSeparatSettings()
        {
            this.SeparatSettings = ReportValidColumns.Create(0, this.allowInTEuro);
        }
    }
}

using System;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager
    {
        /// <summary>
        /// Calculator of a user-defined report: the caller fills the tables itself, this class lends it the
        /// layout work of ExtendedDataManager (AutoSizeColumns, DoRaster, heights). Written from its callers
        /// (ReportManager.CreateCustomManager, ReportViewEBilanzXHTMLManager), not in the first commit.
        /// </summary>
        public sealed class Custom : ExtendedDataManager
        {
            // Whether Dispose also disposes the data manager handed in (all callers create it for this use).
            private readonly bool ownsDataManager;

            public Custom(ReportDataManager dataManager, ReportTableList tableList, bool ownsDataManager)
                : base(dataManager, tableList)
            {
                this.ownsDataManager = ownsDataManager;
            }

            protected override void Dispose(bool disposing)
            {
                // The base drops its reference, so take it first.
                ReportDataManager owned = disposing && this.ownsDataManager ? this.DataManager : null;
                base.Dispose(disposing);
                if (owned != null)
                {
                    owned.Dispose();
                }
            }
        }
    }
}

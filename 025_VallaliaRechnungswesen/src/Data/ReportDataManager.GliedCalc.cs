using System;
using DrariRia;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager
    {
        /// <summary>
        /// The report structure calculator that CheckLoadGliederung caches per client and structure. It takes
        /// the client and its ledger accounts from the owning ReportDataManager's caches, so that the report and
        /// the calculator see the same data. Written from its callers (not in the first commit).
        /// </summary>
        private sealed class GliedCalc : GliederungCalculator
        {
            private ReportDataManager dataManager;

            public GliedCalc(ReportDataManager dataManager, Gliederung gliederung, Mandant mandant, bool loadAfa)
                : base(dataManager.Laufwerk, gliederung, mandant)
            {
                this.dataManager = dataManager;
                LoadAfa = loadAfa;
            }

            /// <summary>
            /// Whether depreciation (assets) takes part in the values; without it the calculator loads no assets.
            /// </summary>
            public bool LoadAfa
            {
                get { return AfaLoadingState != AfaLoadingStates.Disable; }
                set { AfaLoadingState = value ? AfaLoadingStates.Normal : AfaLoadingStates.Disable; }
            }

            protected override Mandant LoadMandant(ManagerPool managerPool, long mandantId)
            {
                return dataManager.CheckLoadMandant(mandantId);
            }

            protected override Sachkonten LoadMandantSachkonten(ManagerPool managerPool, long mandantId)
            {
                // LoadGliederung set the report's date on the structure.
                return dataManager.CheckLoadSachkonten(mandantId, Gliederung.Auswertungsdatum);
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // The ReportDataManager owns this calculator, not the other way round.
                    dataManager = null;
                }
                base.Dispose(disposing);
            }
        }
    }
}

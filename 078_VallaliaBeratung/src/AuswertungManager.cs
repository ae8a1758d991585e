/*
 * Lazily creates and caches one ReportManager and one ReportDataManager for a Baustein, building
 * each on first request from the Baustein's pools, and disposes both together; Dispose also clears
 * the Baustein reference.
 */
using System;
using Vallalia.Beratung.Wrapper.Auswertungen;

namespace Vallalia.Beratung
{
    internal sealed class AuswertungManager : IDisposable
    {
        private Baustein baustein;
        private ReportManager reportManager;
        private ReportDataManager reportDataManager;

        internal AuswertungManager(Baustein baustein)
        {
            this.baustein = baustein;
        }


        internal ReportManager GetReportManager()
        {
            // Created on the first call only; later calls return the same instance until Dispose.
            if (reportManager == null)
            {
                reportManager = new ReportManager(
                            baustein.GetManagerPool());
            }
            return reportManager;
        }

        internal ReportDataManager GetReportDataManager()
        {
            if (reportDataManager == null)
            {
                reportDataManager = new ReportDataManager(baustein.VallaliaLw, 96f,baustein.GetManagerPool(), baustein.GetConnPool());
            }
            return reportDataManager;
        }
        #region IDisposable Member

        /// <summary>
        /// Each manager is disposed only if it was created; nulling the fields makes a second
        /// Dispose skip them.
        /// </summary>
        public void Dispose()
        {
            if (reportManager != null)
            {
                reportManager.Dispose();
                reportManager = null;
            }
            if (reportDataManager != null)
            {
                reportDataManager.Dispose();
                reportDataManager = null;
            }
            baustein = null;

            GC.SuppressFinalize(this);
        }
        #endregion


    }
}

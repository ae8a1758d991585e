/*
 * Contract for creating clearing reports asynchronously from export results and the run's
 * settings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Vallalia.Fibu.Payments.Sepa.Reports
{
    public interface ISepaReportProvider
    {
        Task CreateClearingReportsAsync(List<ISepaPaymentProcessResult> exportResults, SepaPaymentSettings settings);
    }
}

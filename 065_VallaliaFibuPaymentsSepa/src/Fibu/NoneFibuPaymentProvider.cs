using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Fibu.Payments.Fibu;
using Vallalia.Fibu.Payments.Sepa.Fibu;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Vallalia.Fibu.Payments.Sepa.Fibu;

/// <summary>
/// Die Klasse stellt einen Provider dar, der keine Buchungen erstellt.
/// </summary>
/// <seealso cref="Vallalia.Fibu.Payments.Fibu.IFibuPaymentProvider" />
public sealed class NoneFibuPaymentProvider : IFibuPaymentProvider
{
    /// <inheritdoc />
    public void PreparePayment(IEnumerable<IPaymentItem> dataItems)
    {
    }

    /// <inheritdoc />
    public void ValidatePayment(IEnumerable<IPaymentItem> dataItems)
    {
    }

    /// <summary>
    /// Returns an empty model because nothing is booked or saved with this provider.
    /// </summary>
    public ISepaPaymentPersistModel CreatePersistModel()
    {
        return new SavePaymentModel();
    }

    /// <inheritdoc />
    public Task CreateBookingsAndSavePaymentsAsync(ISepaPaymentPersistModel model, List<ISepaPaymentTransactionFile> transactionFiles)
    {
        // nichts zu erstellen
        return Task.CompletedTask;
    }
}

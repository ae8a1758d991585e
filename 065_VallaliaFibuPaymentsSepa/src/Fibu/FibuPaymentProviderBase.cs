using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Fibu.Payments.Fibu;
using Vallalia.Fibu.Payments.Sepa.Fibu;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Vallalia.Fibu.Payments.Sepa.Fibu;

/// <summary>
/// Die Klasse stellt einen Basis-Provider zur Zahlungsbelegung dar.
/// </summary>
/// <seealso cref="Vallalia.Fibu.Payments.Fibu.IFibuPaymentProvider" />
public abstract class FibuPaymentProviderBase : IFibuPaymentProvider
{
    /// <inheritdoc />
    public abstract void PreparePayment(IEnumerable<IPaymentItem> dataItems);

    /// <inheritdoc />
    public abstract void ValidatePayment(IEnumerable<IPaymentItem> dataItems);

    /// <inheritdoc />
    public abstract ISepaPaymentPersistModel CreatePersistModel();

    /// <inheritdoc />
    public abstract Task CreateBookingsAndSavePaymentsAsync(ISepaPaymentPersistModel model, List<ISepaPaymentTransactionFile> transactionFiles);

    /// <summary>
    /// Konstruktor. Initialisiert ein neues Objekt.
    /// </summary>
    /// <param name="settings">Die SepaPaymentSettings.</param>
    /// <exception cref="ArgumentNullException"><paramref name="settings"/></exception>
    protected FibuPaymentProviderBase(SepaPaymentSettings settings)
    {
        Settings = settings ?? throw new ArgumentNullException(nameof(settings));
    }

    /// <summary>
    /// Die Methode ist eine Helfermethode und stellt die verwendeten SepaMandate ermitteln.
    /// </summary>
    /// <param name="sepaFiles">Die SepaPaymentFile.</param>
    protected List<DrariRia.SepaMandat> GetSepaMandats(List<ISepaPaymentTransactionFile> sepaFiles)
    {
        List<DrariRia.SepaMandat> result;

        // das verwendete Sepa-Mandat ermitteln (falls ZahlungTyp ein SEPA-Zahlungstyp ist).
        switch (Settings.PaymentType)
        {
            case SepaPaymentType.DirectDebitEbicsCore:
            case SepaPaymentType.DirectDebitEbicsB2b:
                result = sepaFiles
                        .SelectMany(x => x.TransactionItems)
                        .Select(x => x.ReferenceItem)
                        .OfType<PaymentPreviewDataItem>()
                        .Select(x => x.SelectedSepaMandat)
                        .Distinct()
                        .ToList();
                break;
            default:
                return null;
        }

        foreach (var sepaMandate in result)
        {
            // MinValue marks a mandate never used before; its first-use date is set once and kept
            // afterwards.
            if (sepaMandate.DatumErsteLastschrift == DateTime.MinValue)
            {
                sepaMandate.DatumErsteLastschrift = Settings.ClearingBookingDate;
            }

            sepaMandate.DatumLetzteLastschrift = Settings.ClearingBookingDate;
        }

        return result;
    }

    /// <summary>
    /// Liefert die Einstellungen für die Zahlungsbeleglegung.
    /// </summary>
    protected SepaPaymentSettings Settings { get; }
}

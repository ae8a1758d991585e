/*
 * Prepares, validates and persists SEPA payment bookings for the bookkeeping. PreparePayment first
 * resolves and checks the business year for the clearing booking date, which Initialize caches in
 * _wj once per instance. It then spreads each preview item's discount over the item's payment
 * split lines. ValidatePayment refuses to run until PreparePayment has set _isPrepared, and it
 * gathers every consistency error before throwing once. CreatePersistModel supplies the
 * SavePaymentModel. CreateBookingsAndSavePaymentsAsync fills that model with mandates, ledger
 * bookings, open-item bookings and clearing bookings built from the transaction files, and saves
 * it with a single repository call. The ledger bookings receive _wj, which is set only after
 * PreparePayment has run on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Vallalia.Common.OsTools.Math;
using Vallalia.Common.Sepa;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Fibu.Payments.Fibu;
using Vallalia.Fibu.Payments.Sepa.Fibu;
using Vallalia.Rechnungswesen;

namespace Vallalia.Fibu.Payments.Sepa.Fibu;

// The clearing entity of the bookkeeping, not the legacy Vallalia.Fibu.ClearingBuchung record.
using ClearingBuchung = Vallalia.Rechnungswesen.ClearingBuchung;

/// <summary>
/// Die Klasse stellt einen Buchungs-Provider zur Zahlungsbelegung dar.
/// </summary>
/// <seealso cref="Vallalia.Fibu.Payments.Fibu.FibuPaymentProviderBase" />
public sealed class BookingFibuPaymentProvider : FibuPaymentProviderBase
{
    /// <summary>
    /// Das Klassenfeld beinhaltet die Parametereinstellung.
    /// </summary>
    private readonly SepaPaymentSettings _settings;

    /// <summary>
    /// Das Klassenfeld beinhaltet das Wirtschaftsjahr.
    /// </summary>
    private DrariRia.Wirtschaftsjahr _wj;

    /// <summary>
    /// Das Klassenfeld gibt an ob die Preparemethode ausgeführt wurde.
    /// </summary>
    private bool _isPrepared;

    /// <summary>
    /// Konstruktor. Initialisiert ein neues Objekt.
    /// </summary>
    /// <param name="settings">Die SepaPaymentSettings.</param>
    /// <exception cref="ArgumentNullException"><paramref name="settings"/></exception>
    public BookingFibuPaymentProvider(SepaPaymentSettings settings)
        : base(settings)
    {
        // The base constructor has already rejected null before this line runs; this field keeps
        // its own reference for the private helpers.
        _settings = settings ?? throw new ArgumentNullException(nameof(settings));
    }

    /// <inheritdoc />
    public override void PreparePayment(IEnumerable<IPaymentItem> dataItems)
    {
        // Runs before any item is touched, so a missing, out-of-range or locked business year
        // aborts preparation with no discount changed. After the first successful call it returns
        // at once, because _wj stays cached.
        Initialize();

        // Items are changed in place; ValidatePayment later checks these same objects.
        foreach (var item in dataItems)
        {
            // If an item of another type turns up, the items before it have already been modified
            // when the exception leaves the loop.
            if (item is not PaymentPreviewDataItem model)
            {
                throw new InvalidOperationException($"{nameof(IPaymentItem)} muss zwingend durch die Klasse {nameof(PaymentPreviewDataItem)} implementiert sein.");
            }

            // Custom layouts keep the discounts as they are. Items without split lines are left
            // untouched here and reported by ValidatePayment.
            if (!model.UseCustomPaymentLayout && model.DetailedPaymentItems.Count != 0)
            {
                // A single split line takes over the header percentage and amount unchanged, so
                // the discount sum matches exactly.
                if (model.DetailedPaymentItems.Count == 1)
                {
                    model.DetailedPaymentItems[0].DiscountPercentage = model.DiscountPercentage;
                    model.DetailedPaymentItems[0].DiscountAmount = model.DiscountAmount;
                }
                else if (model.DiscountAmount == null)
                {
                    // Without a discount amount, stale per-line discounts are cleared so
                    // validation sees a sum of zero.
                    model.DetailedPaymentItems.ForEach(x => x.DiscountAmount = x.DiscountPercentage = null);
                }
                else
                {
                    // The callbacks registered with the splitter write each line's DiscountAmount;
                    // no amount is assigned before CalcAndSetValues runs.
                    var tempCalc = new ValueSplitter();
                    model.DetailedPaymentItems.ForEach(x =>
                    {
                        tempCalc.AddPartialValue(x.Betrag, y => { x.DiscountAmount = y; });
                        // Every line gets the full header percentage rather than a share of it,
                        // and a null percentage becomes 0.
                        x.DiscountPercentage = (model.DiscountPercentage ?? 0);
                    });
                    // DiscountAmount is non-null in this branch, so the fallback to 0 never
                    // applies. ValidatePayment later requires the written shares to add up exactly
                    // to this header amount.
                    tempCalc.CalcAndSetValues(model.DiscountAmount ?? 0, 2);
                }
            }
        }

        // Any exception from Initialize or from the loop skips this assignment.
        _isPrepared = true;
    }

    /// <inheritdoc />
    public override void ValidatePayment(IEnumerable<IPaymentItem> dataItems)
    {
        // Validation depends on the discounts PreparePayment distributed, so calling it first is
        // mandatory.
        if (!_isPrepared)
        {
            throw new InvalidOperationException(@"Es muss zuvor PreparePayment aufgerufen werden.");
        }

        // Errors are gathered over all items, so one exception reports every inconsistent document
        // at once.
        var errors = new List<SepaValidationMessage>();
        foreach (var item in dataItems)
        {
            if (item is not PaymentPreviewDataItem model)
            {
                throw new InvalidOperationException($"{nameof(IPaymentItem)} muss zwingend durch die Klasse {nameof(PaymentPreviewDataItem)} implementiert sein.");
            }

            // An empty split is reported here. Unless the gross amount is also zero, it fails the
            // sum check below as well.
            if (model.DetailedPaymentItems.Count == 0)
            {
                errors.Add(new SepaValidationMessage { Level = SepaValidationMessageLevel.Error, Message = item.Target.FullName + " :: " + item.BelegNumber + ": Die Zahlungsaufteilung muss mindestens einen Datensatz enthalten." });
            }

            if ((model.BruttoPaymentAmount ?? 0) - model.DetailedPaymentItems.Sum(x => x.Betrag) != 0)
            {
                errors.Add(new SepaValidationMessage { Level = SepaValidationMessageLevel.Error, Message = item.Target.FullName + " :: " + item.BelegNumber + ": Die Summe der Beträge in der Zahlungsaufteilung weichen vom Bruttozahlungsbetrag ab." });
            }

            // Only automatic layouts are checked. Example: header discount 3.00 against line
            // discounts 2.00 + 0.99 is reported; null line discounts count as 0.
            if (!model.UseCustomPaymentLayout && (model.DiscountAmount ?? 0) != model.DetailedPaymentItems.Sum(x => x.DiscountAmount ?? 0))
            {
                errors.Add(new SepaValidationMessage { Level = SepaValidationMessageLevel.Error, Message = item.Target.FullName + " :: " + item.BelegNumber + ": Der Skontobetrag in der Zahlungsaufteilung darf nicht abweichen." });
            }
        }

        if (errors.Count > 0)
        {
            // Thrown only after every item has been checked, carrying all messages collected.
            throw new SepaValidationException("Es sind Fehler bei der Prüfung auf Konsistenz der zu überweisenden Positionen aufgetreten.", errors);
        }
    }

    /// <inheritdoc />
    public override ISepaPaymentPersistModel CreatePersistModel()
    {
        // The booking-mask settings are tied to the mandant from the settings and to the fixed key
        // "SepaPaymentSettings".
        return new SavePaymentModel
        {
            Settings = new BuchungMaskeSettings(_settings.MandantId, "SepaPaymentSettings") { IgnoreKostenstelleEmpty = true }
        };
    }

    /// <inheritdoc />
    public override async Task CreateBookingsAndSavePaymentsAsync(ISepaPaymentPersistModel model, List<ISepaPaymentTransactionFile> transactionFiles)
    {
        if (model == null)
        {
            throw new ArgumentNullException(nameof(model));
        }

        if (model is not SavePaymentModel tempPaymentModel)
        {
            throw new ArgumentException(@"Der Parameter muss vom Typ SavePaymentModel sein.", nameof(model));
        }

        if (transactionFiles == null)
        {
            throw new ArgumentNullException(nameof(transactionFiles));
        }

        // With no files, nothing is built and the repository is never called.
        if (transactionFiles.Count == 0)
        {
            return;
        }

        // GetSepaMandats returns null for payment types other than the two direct debit types. For
        // those two types it also sets the first and last direct debit dates on the mandates it
        // returns.
        tempPaymentModel.SepaMandats = GetSepaMandats(transactionFiles);
        // Uses the business year cached by Initialize.
        tempPaymentModel.Buchungen = CreateFibuBookings(transactionFiles);
        // Flattens the open-item bookings of every transaction item in every file. The extension
        // method throws SepaPaymentException for an item that is not a SepaPaymentTransactionItem.
        tempPaymentModel.OposBuchungen = transactionFiles.SelectMany(x => x.TransactionItems).SelectMany(x => x.GetOposBuchungen()).ToList();
        // The clearing bookings point to the same OposBuchung objects that were collected into
        // OposBuchungen just above.
        tempPaymentModel.ClearingBuchungen = CreateClearingBookings(transactionFiles);

        using var repo = DataFactoryRegistrar.ResolveRepository<ISepaPaymentRepository>();
        // One call saves all four lists. A failure comes back as a flag plus text, and that text
        // becomes the exception message.
        var (result, message) = repo.SaveSepaBookings(tempPaymentModel);
        if (!result)
        {
            throw new SepaPaymentException(message);
        }

        // The repository save is synchronous, so this await only completes the async signature.
        await Task.CompletedTask;
    }

    /// <summary>
    /// Aktuelles Wirtschaftsjahr ermitteln bzw. wichtige Konfiguration prüfen.
    /// </summary>
    /// <exception cref="SepaPaymentException">
    /// Es existiert kein Wirtschaftsjahr für den Mandanten, dass den {_settings.ClearingBookingDate:d} beinhaltet.
    /// Das Buchungsdatum {_settings.ClearingBookingDate:d} liegt nicht im (aktuellen) Wirtschaftsjahr: {_wj.DisplayText}
    /// Es können keine Buchungen für ein gesperrtes Wirtschaftsjahr erstellt werden: " + _wj.DisplayText
    /// </exception>
    private void Initialize()
    {
        // The business year is fetched once per instance and never refreshed afterwards.
        if (_wj != null)
        {
            return;
        }

        using var repository = DataFactoryRegistrar.ResolveRepository<IFibuStammRepository>();

        // aktuelles Wirtschaftsjahr ermitteln
        _wj = repository.GetWirtschaftsjahrByDate(_settings.MandantId, _settings.ClearingBookingDate, true);

        if (_wj == null)
        {
            throw new SepaPaymentException($"Es existiert kein Wirtschaftsjahr für den Mandanten, dass den {_settings.ClearingBookingDate:d} beinhaltet.");
        }

        // The year found by date is checked again against the clearing booking date before it is
        // used.
        if (!_wj.IsDatumInWj(_settings.ClearingBookingDate))
        {
            throw new SepaPaymentException($"Das Buchungsdatum {_settings.ClearingBookingDate:d} liegt nicht im (aktuellen) Wirtschaftsjahr: {_wj.DisplayText}");
        }

        // A locked business year aborts the run before any booking is created.
        if (_wj.StatusFiBu == Vallalia.WirtschaftsjahrStatus.Gesperrt)
        {
            throw new SepaPaymentException("Es können keine Buchungen für ein gesperrtes Wirtschaftsjahr erstellt werden: " + _wj.DisplayText);
        }

        // This is the only path that returns after a fresh lookup; every other outcome throws.
        if (repository.IsActivePostgresFibu(_wj.Id))
        {
            return;
        }

        if (System.Diagnostics.Debugger.IsAttached)
        {
            // Stops an attached debugger before the exception is thrown; without a debugger it
            // only throws.
            System.Diagnostics.Debugger.Break();
        }
        throw new SepaPaymentException("Das aktuelle Wirtschaftsjahr ist nicht für die vallalia.fibu freigeschalten: " + _wj.DisplayText);
    }

    /// <summary>
    /// Erstellt die Buchungen zu den erstellten PainDateien.
    /// </summary>
    /// <param name="file">Die SepaPaymentFile.</param>
    private System.Collections.Generic.IList<BuchungBilanz> CreateFibuBookings(List<ISepaPaymentTransactionFile> file)
    {
        // A new booking service is created per call, using the current settings and the cached
        // business year.
        var buchungen = new SepaPaymentFibuBookingCreatorService(_settings, _wj);
        return buchungen.CreateBookings(file);
    }

    /// <summary>
    /// Erstellt die Clearingbuchungen zu den erstellten PainDateien.
    /// </summary>
    /// <param name="files">Die SepaPaymentFile.</param>
    private System.Collections.Generic.IList<ClearingBuchung> CreateClearingBookings(List<ISepaPaymentTransactionFile> files)
    {
        var result = new System.Collections.Generic.List<ClearingBuchung>();
        // Taken once, so every ClearingBank of this run carries the same timestamp.
        var date = DateTime.Now;

        // Builds one ClearingBank per file, one ClearingTransaction per transaction item and one
        // ClearingBuchung per open-item booking. Example: 2 files with 3 items each and 2
        // open-item bookings per item give 12 entries in the result.
        foreach (var file in files)
        {
            // die Liste der Clearing-Aufgaben
            var clearing = new ClearingBank
            {
                MandantId = _settings.MandantId,
                Datum = date,
                BankkontoId = file.BankAccount.KontoId,
                Identifier = file.Identifier,
                CreditorIdentifier = _settings.CreditorIdentifier,
                IBAN = file.BankAccount.InternationalBankAccountNumber,
                BIC = file.BankAccount.BankIdentifierCode,
                ClearingDateiAsXml = file.XmlFileContent,
                ClearingProtokoll = file.ClearingProtokoll
            };

            foreach (var transactionItem in file.TransactionItems)
            {
                var transaction = new ClearingTransaction
                {
                    ClearingBank = clearing,
                    Kontoinhaber = transactionItem.AccountOwner,
                    IBAN = transactionItem.Bankverbindung.InternationalBankAccountNumber,
                    BIC = transactionItem.Bankverbindung.BankIdentifierCode,
                    Verwendungszweck = transactionItem.NoteToPayee,
                    Ausfuehrdatum = transactionItem.CustomExecutionDate ?? _settings.ExecutionDate
                };

                // A transaction item without open-item bookings adds nothing to the result, so its
                // ClearingTransaction is not saved through this list.
                foreach (var oposBuchung in transactionItem.GetOposBuchungen())
                {
                    var clearingBuchung = new ClearingBuchung
                    {
                        ClearingTransaction = transaction,
                        OposBuchung = oposBuchung
                    };
                    result.Add(clearingBuchung);
                }
            }
        }
        return result;
    }
}

/*
 * Turns a list of payment preview items into SEPA XML files, one for each distinct paying bank
 * account, and then books the payment run in accounting. StartPaymentProcess drives the whole run.
 * PreparePayment first loads the current fiscal year into _wj and spreads discounts onto the
 * payment lines, then the validators check the year, the creditor identifier, the amounts and the
 * accounts. The Creating methods write each account's file and collect its transaction items,
 * which feed the clearing PDF reports and the fibu, OPOS and clearing bookings. These bookings,
 * plus mandate dates for direct debits, are saved in one unit-of-work transaction, while a test
 * run writes suffixed files and saves nothing.
 */
namespace Vallalia.Fibu.Payments.UI.Services
{
    using Vallalia.Applications;
    using Vallalia.Common.OsTools.Math;
    using Vallalia.Common.Reporting;
    using Vallalia.Common.Reporting.Processing;
    using Vallalia.Common.Sepa;
    using Vallalia.Common.Sepa.Specification;
    using Vallalia.Data;
    using Vallalia.Data.Rechnungswesen.Models;
    using Vallalia.Data.Rechnungswesen.Repositories;
    using Vallalia.Data.Stammdaten.Repositories;
    using Vallalia.Fibu.Payments.UI.Models;
    using Vallalia.Fibu.Payments.UI.Models.Validations;
    using Vallalia.Fibu.Payments.UI.Reportings.SepaTransactions;
    using Vallalia.Rechnungswesen;
    using DrariRia;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Documents;

    /// <summary>
    /// Keeps the settings and the fiscal year across the calls of one StartPaymentProcess run; _wj
    /// is filled only by PreparePayment, so the other private methods rely on it having run first.
    /// </summary>
    internal class SepaPaymentProcessService : ServiceBase
    {
        /// <summary>
        /// The settings object is held by reference: when PreparePayment fills in a missing
        /// creditor identifier, the caller's settings instance carries it too.
        /// </summary>
        private readonly SepaPaymentSettings _settings;

        /// <summary>
        /// When true, file names get a -TEST suffix, clearing reports are skipped, and
        /// StartPaymentProcess returns before anything is saved.
        /// </summary>
        private readonly bool _isTestRun;
        /// <summary>
        /// Current fiscal year of the mandant, set in PreparePayment and read by ValidatePayment,
        /// ValidateBankAccounts and the fibu booking creator; ValidatePayment rejects the run when
        /// it is null.
        /// </summary>
        private Wirtschaftsjahr _wj;

        public SepaPaymentProcessService(SepaPaymentSettings settings, bool isTestRun)
        {
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _isTestRun = isTestRun;

            // Both checks compare against DateTime.Today, so any time on today's date passes and
            // only earlier days are rejected.
            if (settings.ExecutionDate < DateTime.Today)
            {
                throw new ArgumentException(
                    $"Das Ausführdatum darf nicht in der Vergangenheit liegen: {settings.ExecutionDate:d}");
            }

            if (settings.ClearingBookingDate < DateTime.Today)
            {
                throw new ArgumentException(
                    $"Das Datum für die Verbuchung darf nicht in der Vergangenheit liegen: {settings.ClearingBookingDate:d}");
            }
        }

        /// <summary>
        /// Returns one export result for each distinct paying bank account. ValidatePayment and
        /// ValidateBankAccounts throw before any file is written. Results carrying validation
        /// errors stop the run before reports and bookings, but the XML files already written stay
        /// on disk.
        /// </summary>
        public IList<BankAccountSepaExportResult> StartPaymentProcess(IList<PaymentPreviewDataItem> dataItems)
        {
            // Must run before validation: it fills _wj and a missing creditor identifier, and it
            // splits the discounts onto the lines whose sums ValidatePayment then compares.
            this.PreparePayment(dataItems);

            // Distinct relies on the equality of the account objects; each remaining account
            // yields its own file and later its own ClearingBank record.
            var bankAccounts =
                dataItems.Select(x => x.PayingBankAccount)
                        .Distinct()
                        .ToList();

            var exportPath = _settings.ExportPath;

            this.ValidatePayment(dataItems);
            this.ValidateBankAccounts(bankAccounts);

            var transactionFiles = new List<SepaPaymentTransactionFile>();
            var exportResults = new List<BankAccountSepaExportResult>();

            foreach (var bankAccount in bankAccounts)
            {
                // The path is resolved in steps. Outside the SepaTransactions scenario the
                // account's own path for the payment type is tried first, then the configured
                // export path if that is empty or missing, then the temp folder only while a
                // debugger is attached. If none of these exists, the run throws.
                string path = null;
                if (ApplicationModelBase<DefaultApplicationModel>.CurrentInstance.ApplicationScenario !=
                    ApplicationScenario.SepaTransactions)
                {
                    // Die Exportpfade sind unabhängig vom Sepa-Export.
                    path = bankAccount.GetExportPath(_settings.PaymentType);
                }

                if (string.IsNullOrWhiteSpace(path) ||
                    !Directory.Exists(path))
                {
                    path = exportPath;
                }

                if (!Directory.Exists(path) &&
                    Debugger.IsAttached)
                {
                    path = Path.GetTempPath();
                }

                if (!Directory.Exists(path))
                {
                    throw new SepaPaymentException(
                        "Es konnte kein gültiger Exportpfad für das Bankkonto " + bankAccount.KontoNumber + " ermittelt werden: " + path);
                }

                var filePath = this.GenerateFilePath(path, bankAccount);

                // GenerateFilePath returns a name that did not exist when it was checked, except
                // for its timestamp fallback; an existing file at the chosen path is deleted here
                // with a trace warning.
                if (File.Exists(filePath))
                {
                    Trace.TraceWarning("SepaPaymentProcessService.StartPaymentProcess: Es wurde eine bestehende Sepa-Datei gelöscht: " + filePath);
                    File.Delete(filePath);
                }

                SepaPaymentTransactionFile transactionFile;

                // Both direct-debit types build a Lastschrift file and both transfer types an
                // Ueberweisung file, each only from the items of this account; any other payment
                // type throws.
                switch (_settings.PaymentType)
                {
                    case SepaPaymentType.Lastschrift:
                    case SepaPaymentType.BusinesLastschrift:

                        transactionFile = this.CreatingSepaLastschrift(
                            bankAccount,
                            dataItems.Where(x => x.PayingBankAccount == bankAccount).ToList(),
                            filePath);

                        break;
                    case SepaPaymentType.Ueberweisung:
                    case SepaPaymentType.Electronisch:

                        transactionFile = this.CreatingSepaUeberweisung(
                            bankAccount,
                            dataItems.Where(x => x.PayingBankAccount == bankAccount).ToList(),
                            filePath);
                        break;
                    default:
                        throw new SepaPaymentException("Die Zahlungsmethode (" + _settings.PaymentTypeName + ") wird nicht unterstützt.");
                }

                // The result ties the account to the written file path and to the transaction file
                // that reports and bookings use later.
                var exportResult = new BankAccountSepaExportResult(bankAccount)
                {
                    SepaExportPath = filePath,
                    TransactionFile = transactionFile
                };

                exportResults.Add(exportResult);
                transactionFiles.Add(transactionFile);
            }

            // Returning here skips the reports and every booking, so nothing is saved for any
            // account as soon as one result carries errors.
            if (exportResults.Any(x => x.ValidationErrors.Count > 0))
            {
                return exportResults;
            }

            // Reports have to be produced before CreateClearingBookings copies each file's
            // ClearingProtokoll; in a test run this class leaves that field unset.
            if (!_isTestRun)
            {
                // Clearing Report erzeugen
                TaskHelper.Await(this.CreateClearingReportsAsync(exportResults), true);
            }

            // The three booking sets are built even in a test run, so errors in their creation
            // surface without anything being saved.
            var fibuBookings = this.CreateFibuBookings(transactionFiles);
            // OPOS bookings are gathered from every transaction item of every file, in file order.
            var oposBookings = transactionFiles.SelectMany(x => x.TransactionItems).SelectMany(x => x.GetOposBuchungen()).ToList();
            var clearingBookings = this.CreateClearingBookings(transactionFiles);

            if (_isTestRun)
            {
                // Da TestRun
                return exportResults;
            }

            // All bookings and the mandate updates share one unit of work and one transaction, so
            // they are committed together or not at all by this code.
            using (var uow = DataFactoryRegistrar.CreateUnitOfWork())
            {
                var fibuDatenRepository = ResolveRepository<IFibuDatenRepository>(uow);
                var oposService = ResolveRepository<IOposBelegRepository>(uow);

                using (var trans = uow.BeginTransaction())
                {
                    fibuDatenRepository.Buchen(fibuBookings);
                    oposService.SaveOposBookings(oposBookings);
                    oposService.SaveClearing(clearingBookings);

                    // Only the direct-debit types change mandates; the transfer types match no
                    // case and skip this step.
                    switch (_settings.PaymentType)
                    {
                        case SepaPaymentType.Lastschrift:
                        case SepaPaymentType.BusinesLastschrift:
                            // Das SEPA-Mandat aktualisieren
                            {
                                var bankRepository = ResolveRepository<IBankRepository>(uow);
                                var clearingBookingDate = _settings.GetClearingBookingDate();

                                // Distinct collapses a mandate used by several booking items, so
                                // each one is updated and passed to SaveSepaMandat once.
                                var sepaMandate = transactionFiles.SelectMany(x => x.TransactionItems)
                                    .SelectMany(x => x.GetBookingItems())
                                    .Select(x => x.DataItem.SelectedSepaMandat)
                                    .Distinct()
                                    .ToList();

                                foreach (var sepaMandat in sepaMandate)
                                {
                                    // A mandate whose first-debit date is still MinValue gets the
                                    // clearing booking date as both its first and last date; any
                                    // other mandate keeps its first date and only its last one
                                    // moves.
                                    if (sepaMandat.DatumErsteLastschrift == DateTime.MinValue)
                                    {
                                        sepaMandat.DatumErsteLastschrift = clearingBookingDate;
                                    }

                                    sepaMandat.DatumLetzteLastschrift = clearingBookingDate;
                                }

                                bankRepository.SaveSepaMandat(sepaMandate);
                            }
                            break;
                    }

                    // Commit is reached only when every save above has returned without throwing.
                    trans?.Commit();
                }
            }

            return exportResults;
        }

        /// <summary>
        /// Loads the fiscal year, takes the creditor identifier from the mandant for direct debits
        /// when the settings have none, and then distributes each item's discount onto its payment
        /// lines.
        /// </summary>
        private void PreparePayment(IList<PaymentPreviewDataItem> dataItems)
        {
            using (var fibuRepository = ResolveRepository<IFibuStammRepository>())
            {
                _wj = fibuRepository.GetCurrentFibuWirtschaftsjahr(_settings.MandantId, false, true);

                switch (_settings.PaymentType)
                {
                    case SepaPaymentType.Lastschrift:
                    case SepaPaymentType.BusinesLastschrift:
                        if (string.IsNullOrWhiteSpace(_settings.CreditorIdentifier))
                        {
                            // The null-conditional access leaves the identifier null when no
                            // mandant is found, and ValidatePayment then rejects the direct debit.
                            var mandant = fibuRepository.ResolveRepository<IMandantRepository>().GetMandant(_settings.MandantId);
                            _settings.CreditorIdentifier = mandant?.CreditorIdentifier;
                        }
                        break;
                }
            }

            foreach (var item in dataItems)
            {
                // Items with a custom payment layout or without lines keep their line discounts
                // unchanged; ValidatePayment also skips the discount comparison for custom
                // layouts.
                if (!item.UseCustomPaymentLayout &&
                    item.DetailedPaymentItems.Count > 0)
                {
                    // With one line, that line takes over the item's discount amount and
                    // percentage directly, so the discount sums match by construction.
                    if (item.DetailedPaymentItems.Count == 1)
                    {
                        item.DetailedPaymentItems[0].DiscountPercentage = item.DiscountPercentage;
                        item.DetailedPaymentItems[0].DiscountAmount = item.DiscountAmount;
                    }
                    else
                    {
                        // Without a discount amount, the discount is cleared on every line,
                        // so no partial discount is posted.
                        if (item.DiscountAmount == null)
                        {
                            item.DetailedPaymentItems.ForEach(x =>
                            {
                                x.DiscountAmount = null;
                                x.DiscountPercentage = null;
                            });
                        }
                        else
                        {
                            // The discount amount is split across the lines in proportion to each
                            // line's Betrag, rounded to 2 decimals, with each line's share written
                            // back through the setter callback. For example, a discount of 3.00
                            // over lines of 100 and 200 gives 1.00 and 2.00. The percentage is
                            // copied to every line, a missing one as 0.
                            var calculator = new ValueSplitter();

                            item.DetailedPaymentItems.ForEach(x =>
                            {
                                calculator.AddPartialValue(x.Betrag, y => x.DiscountAmount = y);
                                x.DiscountPercentage = item.DiscountPercentage ?? 0;
                            });

                            calculator.CalcAndSetValues(item.DiscountAmount.Value, 2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Throws SepaPaymentException at the first failing precondition, while amount
        /// inconsistencies are collected across all items and thrown together as one
        /// SepaValidationException.
        /// </summary>
        private void ValidatePayment(IList<PaymentPreviewDataItem> dataItems)
        {
            if (_wj == null)
            {
                throw new SepaPaymentException("Es existiert kein aktuelles Wirtschaftsjahr für den Mandanten.");
            }

            // The date from GetClearingBookingDate() must fall within _wj; a date in another year
            // stops the run before any file is written.
            if (!_wj.IsDatumInWj(_settings.GetClearingBookingDate()))
            {
                throw new SepaPaymentException($"Das Buchungsdatum {_settings.GetClearingBookingDate():d} liegt nicht im aktuellen Wirtschaftsjahr: {_wj.DisplayText}");
            }

            using (var fibuRepository = ResolveRepository<IFibuStammRepository>())
            {
                // The year must also be enabled for Postgres; while a debugger is attached,
                // execution breaks just before the exception is thrown.
                if (!fibuRepository.IsActivePostgresFibu(_wj.Id))
                {
                    if (Debugger.IsAttached) Debugger.Break();
                    throw new SepaPaymentException("Das aktuelle Wirtschaftsjahr ist nicht für Postgres freigeschalten: " + _wj.DisplayText);
                }
            }
            
            // Direct debits need a creditor identifier, and every item must match the debit kind:
            // Core for Lastschrift, B2B for BusinesLastschrift. A single mismatching item rejects
            // the whole run, while transfers skip these checks.
            switch (_settings.PaymentType)
            {
                case SepaPaymentType.Lastschrift:

                    if (string.IsNullOrWhiteSpace(_settings.CreditorIdentifier))
                    {
                        throw new SepaPaymentException("Es muss für Lastschriften zwingend eine Gläubiger-Identifikationsnummer angegeben werden.");
                    }

                    if (dataItems.Any(x => x.Lastschriftart != LastschriftArten.CoreLastschrift))
                    {
                        throw new SepaPaymentException($"Es existiert mindestens ein Beleg mit einer falschen Lastschrift.");
                    }
                    break;
                case SepaPaymentType.BusinesLastschrift:

                    if (string.IsNullOrWhiteSpace(_settings.CreditorIdentifier))
                    {
                        throw new SepaPaymentException("Es muss für Lastschriften zwingend eine Gläubiger-Identifikationsnummer angegeben werden.");
                    }

                    if (dataItems.Any(x => x.Lastschriftart != LastschriftArten.B2bLastschrift))
                    {
                        throw new SepaPaymentException($"Es existiert mindestens ein Beleg mit einer falschen Lastschrift.");
                    }
                    break;
            }

            // Konsistenzprüfung der Beträge

            var messages = new List<SepaValidationMessage>();

            foreach (var item in dataItems)
            {
                // An item without lines also fails the sum check below unless its gross amount is
                // missing or zero, so it can add two messages.
                if (item.DetailedPaymentItems.Count == 0)
                {
                    messages.Add(new SepaValidationMessage
                    {
                        Level = SepaValidationMessageLevel.Error,
                        Message = item.OposFullName + " :: " + item.OposNumber + ": Die Zahlungsaufteilung muss mindestens einen Datensatz enthalten."
                    });
                }

                // A missing gross amount counts as 0 and the comparison is exact. Example: a gross
                // of 150.00 with lines of 100.00 and 49.99 leaves 0.01 and adds an error.
                if (item.BruttoPaymentAmount.GetValueOrDefault() - item.DetailedPaymentItems.Sum(x => x.Betrag) != decimal.Zero)
                {
                    messages.Add(new SepaValidationMessage
                    {
                        Level = SepaValidationMessageLevel.Error,
                        Message = item.OposFullName + " :: " + item.OposNumber + ": Die Summe der Beträge in der Zahlungsaufteilung weichen vom Bruttozahlungsbetrag ab."
                    });
                }

                // Verbuchter Skontoabzug in der Zahlung muss dem Skontobetrag auf Zahlungsebene entsprechen
                if (!item.UseCustomPaymentLayout)
                {
                    // Missing discounts count as 0 on both sides, so an item without a discount
                    // passes when its lines carry none either.
                    if (item.DiscountAmount.GetValueOrDefault() !=
                        item.DetailedPaymentItems.Sum(x => x.DiscountAmount.GetValueOrDefault()))
                    {
                        messages.Add(new SepaValidationMessage
                        {
                            Level = SepaValidationMessageLevel.Error,
                            Message = item.OposFullName + " :: " + item.OposNumber + ": Der Skontobetrag in der Zahlungsaufteilung darf nicht abweichen."
                        });
                    }
                }
            }

            if (messages.Count > 0)
            {
                throw new SepaValidationException("Es sind Fehler bei der Prüfung auf Konsistenz der zu überweisenden Positionen aufgetreten.", messages);
            }
        }

        /// <summary>
        /// Each account must have a valid bank connection. Then every interim account stored on the
        /// accounts must exist and be marked as Interimskonto.
        /// </summary>
        private void ValidateBankAccounts(List<BankAccountKontoModel> bankAccounts)
        {
            foreach (var bankAccount in bankAccounts)
            {
                if (!bankAccount.HasValidBankAccount())
                {
                    throw new SepaPaymentException("Das Bankkonto " + bankAccount.KontoNumber + " hat keine gültige Bankverbindung.");
                }
            }

            List<long> interimKontoIds;

            switch (_settings.PaymentType)
            {
                case SepaPaymentType.Lastschrift:
                case SepaPaymentType.BusinesLastschrift:
                case SepaPaymentType.Ueberweisung:
                    // Direct debits and Ueberweisung use the debtor-side interim account, and
                    // Electronisch uses the creditor-side one. Ids of 0 or below count as none,
                    // and duplicate ids are checked once.
                    interimKontoIds = bankAccounts.Select(x => x.GetInterimKontoIdDebitor()).Where(x => x > 0).Distinct().ToList();
                    break;
                case SepaPaymentType.Electronisch:
                    interimKontoIds = bankAccounts.Select(x => x.GetInterimKontoIdKreditor()).Where(x => x > 0).Distinct().ToList();
                    break;
                default: throw new SepaPaymentException("Ungültige Zahlungsart.");
            }

            // With no interim account configured there is nothing to check, and no repository is
            // opened.
            if (interimKontoIds.Count == 0)
            {
                return;
            }

            using (var kontoRepository = ResolveRepository<IKontoRepository>())
            {
                foreach (var id in interimKontoIds)
                {
                    var sk = kontoRepository.GetSachkonto(id);
                    if (sk == null)
                    {
                        throw new SepaPaymentException("Unbekanntes Interimskonto hinterlegt: " + id);
                    }

                    if (sk.Funktion != Kontenfunktionen.Interimskonto)
                    {
                        // The account number is formatted with the chart-of-accounts number of
                        // _wj, or with 4 when the year has no chart.
                        throw new SepaPaymentException($"Das Konto {sk.GetKontonummer(_wj.Kontenplan?.Nummer ?? 4)} ist kein Interimskonto");
                    }
                }
            }
        }

        /// <summary>
        /// Tries numbered names from 01 to 99 in the target folder and returns the first that does
        /// not exist; when all 99 are taken, it falls back to a timestamp name. Example: with _01_
        /// and _02_ already present for today and this account, the result uses _03_.
        /// </summary>
        private string GenerateFilePath(string path, BankAccountKontoModel model)
        {
            int i;
            var countMax = 1;
            var prefix = _isTestRun ? "-TEST" : string.Empty;

            do
            {
                // A custom file name, if set, goes before the account number followed by an
                // underscore; otherwise null fills the format slot, which string.Format writes as
                // empty.
                var identifier = string.IsNullOrWhiteSpace(model.CustomSepaFileName)
                    ? null
                    : model.CustomSepaFileName + "_";

                // The name joins today's date as yyyyMMdd, the two-digit counter, the optional
                // custom part, the account number and _SEPA, with -TEST appended in a test run.
                var fileName = Path.Combine(path, string.Format("{0:yyyyMMdd}_{1:D2}_{2}{3}_SEPA{4}.xml", DateTime.Today, countMax, identifier, model.KontoNumber, prefix));

                if (!File.Exists(fileName))
                {
                    return fileName;
                }

                // After the attempt with counter 99, i becomes 100 and the loop ends.
                i = countMax;
                i++;
                countMax = i;
            }
            while  (i < 100);

            // The fallback uses the current time down to the second and also appends -TEST after
            // SEPA, but it has no counter and no custom name.
            return Path.Combine(path, $"{DateTime.Now:yyyyMMddHHmmss}_{model.KontoNumber}_SEPA{prefix}.xml");
        }

        /// <summary>
        /// Groups items by their custom execution date, or by the configured date when none is set,
        /// keeping input order inside each group. Example: two items without a custom date and one
        /// with a different custom date give two groups. DateTime keys compare including the time
        /// of day.
        /// </summary>
        private IDictionary<DateTime, IList<PaymentPreviewDataItem>> GetDataItemsByExecutionDate(IList<PaymentPreviewDataItem> dataItems)
        {
            var resultList = new Dictionary<DateTime, IList<PaymentPreviewDataItem>>();

            foreach (var dataItem in dataItems)
            {
                var executionDate = dataItem.CustomExecutionDate ?? _settings.ExecutionDate;
                if (!resultList.ContainsKey(executionDate))
                {
                    resultList.Add(executionDate, new List<PaymentPreviewDataItem>());
                }

                resultList[executionDate].Add(dataItem);
            }

            return resultList;
        }

        /// <summary>
        /// Builds one credit-transfer XML for the account, with one collector for each execution
        /// date, writes it to exportPath, and returns the file record holding its items and XML
        /// text.
        /// </summary>
        private SepaPaymentTransactionFile CreatingSepaUeberweisung(BankAccountKontoModel bankAccount, IList<PaymentPreviewDataItem> dataItems, string exportPath)
        {
            // The timestamp down to milliseconds serves as the message identifier and the file
            // identifier, and later becomes the Identifier of the ClearingBank record.
            var identifier = DateTime.Now.ToString("yyyyMMddHHmmssfff");

            var sepaUeberweisung = new SepaUeberweisung(identifier)
            {
                InitiatingPartyName = bankAccount.AccountOwner
            };

            var transactionFile = new SepaPaymentTransactionFile
            {
                BankAccount = bankAccount,
                Identifier = identifier
            };

            var dataItemByExecutionDate = this.GetDataItemsByExecutionDate(dataItems);

            foreach (var executionDatePair in dataItemByExecutionDate)
            {
                // Für jedes Ausführdatum wird ein eigener Sammler erstellt

                var transactionGroup = sepaUeberweisung.GetOrCreateSammler(bankAccount.BIC, bankAccount.IBAN, bankAccount.AccountOwner, executionDatePair.Key);

                // The settings choose between the single creator and the merge creator; the second
                // argument is false here and true in CreatingSepaLastschrift.
                var transactionItems = _settings.UseSingleDocumentExecution
                    ? new SepaPaymentItemSingleCreator().Generate(executionDatePair.Value, false, _settings.NegateAmount)
                    : new SepaPaymentItemMergeCreator().Generate(executionDatePair.Value, false, _settings.NegateAmount);

                // Checking before any payment is added means a non-positive amount throws before
                // this account's XML is saved, though files of earlier accounts are already on
                // disk.
                ValidateInstructedAmount(transactionItems);

                foreach (var paymentItem in transactionItems)
                {
                    transactionGroup.CreatePayment(
                        paymentItem.Bankverbindung.BankBIC,
                        paymentItem.Bankverbindung.IBAN,
                        paymentItem.AccountOwner,
                        paymentItem.NettoPaymentAmount,
                        "EUR",
                        paymentItem.NoteToPayee);

                    transactionFile.TransactionItems.Add(paymentItem);
                }
            }

            sepaUeberweisung.SaveXmlToFile(exportPath, false);

            // The XML text is read back after saving so that CreateClearingBookings can store it
            // in ClearingDateiAsXml.
            transactionFile.XmlFileContent = sepaUeberweisung.GetXmlDocument().ToString();
            transactionFile.XmlFileExportPath = exportPath;
            return transactionFile;
        }

        /// <summary>
        /// Follows the same flow as CreatingSepaUeberweisung, except that each collector carries
        /// the creditor identifier and each payment carries the mandate reference and signature
        /// date.
        /// </summary>
        private SepaPaymentTransactionFile CreatingSepaLastschrift(BankAccountKontoModel bankAccount, IList<PaymentPreviewDataItem> dataItems, string exportPath)
        {
            var identifier = DateTime.Now.ToString("yyyyMMddHHmmssfff");

            var sepaLastschrift = new SepaLastschrift(identifier)
            {
                InitiatingPartyName = bankAccount.AccountOwner
            };

            var transactionFile = new SepaPaymentTransactionFile
            {
                BankAccount = bankAccount,
                Identifier = identifier
            };

            var dataItemByExecutionDate = this.GetDataItemsByExecutionDate(dataItems);

            foreach (var executionDatePair in dataItemByExecutionDate)
            {
                // Für jedes Ausführdatum wird ein eigener Sammler erstellt
                // --> ja, aber nur für UNTERSCHIEDLICHE Kontobindungen!!! DESHALB MUSS HIER "GetOrCreateSammler" VERWENDET WERDEN!!!!
                var transactionGroup = sepaLastschrift.GetOrCreateSammler(
                    bankAccount.BIC,
                    bankAccount.IBAN,
                    bankAccount.AccountOwner,
                    executionDatePair.Key,
                    _settings.CreditorIdentifier,
                    SepaPaymentSequenceType.Final,
                    SepaLocalInstrument.Core);

                // Whatever values GetOrCreateSammler received, the collector leaves here with
                // sequence type Recurring, and with the B2b instrument for BusinesLastschrift or
                // Core otherwise.
                transactionGroup.PaymentSequenceType = SepaPaymentSequenceType.Recurring;
                transactionGroup.LocalInstrumentCode = _settings.PaymentType == SepaPaymentType.BusinesLastschrift
                    ? SepaLocalInstrument.B2b
                    : SepaLocalInstrument.Core;

                var transactionItems = _settings.UseSingleDocumentExecution
                    ? new SepaPaymentItemSingleCreator().Generate(executionDatePair.Value, true, _settings.NegateAmount)
                    : new SepaPaymentItemMergeCreator().Generate(executionDatePair.Value, true, _settings.NegateAmount);

                ValidateInstructedAmount(transactionItems);

                foreach (var paymentItem in transactionItems)
                {
                    transactionGroup.CreatePayment(
                        paymentItem.SepaMandat.MandatsReferenz,
                        paymentItem.SepaMandat.DatumSignatur,
                        paymentItem.Bankverbindung.BankBIC,
                        paymentItem.Bankverbindung.IBAN,
                        paymentItem.AccountOwner,
                        paymentItem.NettoPaymentAmount,
                        "EUR",
                        paymentItem.NoteToPayee);

                    transactionFile.TransactionItems.Add(paymentItem);
                }
            }

            sepaLastschrift.SaveXmlToFile(exportPath, false);

            transactionFile.XmlFileContent = sepaLastschrift.GetXmlDocument().ToString();
            transactionFile.XmlFileExportPath = exportPath;
            return transactionFile;
        }

        /// <summary>
        /// Collects every item with a net amount of zero or below into one error list and throws
        /// once. Example: net amounts of 20.00 and -5.00 give one error, naming the OPOS number and
        /// Beleg numbers of the second item.
        /// </summary>
        private static void ValidateInstructedAmount(IEnumerable<SepaPaymentTransactionItem> items)
        {
            // instruierte Beträge in Sepa Datei müssen > 0 sein!
            var messages = new List<SepaValidationMessage>();

            foreach (var item in items.Where(x => x.NettoPaymentAmount <= decimal.Zero))
            {
                messages.Add(SepaValidationMessage.CreateError(
                    $"Ungültiger Betrag: {item.NettoPaymentAmount:N2} EUR, Konto: {item.ReferenceItem.OposNumber}, Beleg(e): {string.Join(", ", item.GetDataItems().Select(x => x.BelegNumber))}"));
            }

            if (messages.Count > 0)
            {
                throw new SepaValidationException(messages);
            }
        }

        /// <summary>
        /// Runs inside Task.Run and builds one report for each export result; a result with more
        /// than 1000 transaction items gets no report and therefore no ClearingProtokoll.
        /// </summary>
        private Task CreateClearingReportsAsync(List<BankAccountSepaExportResult> exportResults)
        {
            return Task.Run(() =>
            {
                foreach (var result in exportResults)
                {
                    if (result.TransactionFile.TransactionItems.Count > 1000)
                    {
                        // Zu viele Datensätze
                        continue;
                    }

                    var report = SepaTransactionReport.CreateReport(_settings.MandantName, _settings.PaymentType, new List<BankAccountSepaExportResult> { result });

                    var document = report.CreateReport(PageSize.A4, out var dispatcher, false);
                    // Pagination and PDF export run through the dispatcher returned by
                    // CreateReport, together with the document it produced.
                    report.ExecuteOnDispatcherThread(dispatcher, () =>
                    {
                        var fds = document.GetFixedDocumentSequence();
                        if (fds == null)
                        {
                            throw new ReportingException("Der Bericht konnte nicht erzeugt werden");
                        }

                        // A GUID-named temp file receives the PDF, which is read back as bytes
                        // into the transaction file and then deleted.
                        var path = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.pdf");
                        new PdfReportExporter { Author = null }.Export(fds.DocumentPaginator, path);

                        result.TransactionFile.ClearingProtokoll = File.ReadAllBytes(path);

                        if (File.Exists(path))
                        {
                            File.Delete(path);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Hands all files, the settings and the fiscal year loaded in PreparePayment to
        /// SepaPaymentFibuBookingCreatorService, which builds the balance bookings.
        /// </summary>
        private IList<BuchungBilanz> CreateFibuBookings(IList<SepaPaymentTransactionFile> files)
        {
            var creator = new SepaPaymentFibuBookingCreatorService(files, _settings, _wj);
            var bookings = creator.CreateBookings();
            return bookings;
        }

        /// <summary>
        /// Creates one ClearingBank for each file, one ClearingTransaction for each transaction
        /// item, and one ClearingBuchung for each OPOS booking of that item. Only the
        /// ClearingBuchung objects are returned, and they reach the others through references.
        /// Example: a file with two items holding 3 and 1 OPOS bookings yields 4 entries sharing
        /// one bank record.
        /// </summary>
        private IList<ClearingBuchung> CreateClearingBookings(IList<SepaPaymentTransactionFile> files)
        {
            var clearings = new List<ClearingBuchung>();

            // Taken once, so every ClearingBank of this run carries the same Datum.
            var now = DateTime.Now;

            foreach (var file in files)
            {
                var clearingBank = new ClearingBank
                {
                    MandantId = _settings.MandantId,
                    Datum = now,
                    BankkontoId = file.BankAccount.KontoId,
                    Identifier = file.Identifier,
                    CreditorIdentifier = _settings.CreditorIdentifier,
                    IBAN = file.BankAccount.IBAN,
                    BIC = file.BankAccount.BIC,
                    ClearingDateiAsXml = file.XmlFileContent,
                    ClearingProtokoll = file.ClearingProtokoll
                };

                foreach (var transactionItem in file.TransactionItems)
                {
                    // The execution date uses the same fallback to the configured date as
                    // GetDataItemsByExecutionDate.
                    var transaction = new ClearingTransaction
                    {
                        ClearingBank = clearingBank,
                        Kontoinhaber = transactionItem.AccountOwner,
                        IBAN = transactionItem.Bankverbindung.IBAN,
                        BIC = transactionItem.Bankverbindung.BankBIC,
                        Verwendungszweck = transactionItem.NoteToPayee,
                        Ausfuehrdatum = transactionItem.CustomExecutionDate ?? _settings.ExecutionDate
                    };

                    // A transaction item without OPOS bookings contributes no entry to the
                    // returned list.
                    foreach (var oposBuchung in transactionItem.GetOposBuchungen())
                    {
                        var clearingBuchung = new ClearingBuchung
                        {
                            ClearingTransaction = transaction,
                            OposBuchung = oposBuchung
                        };

                        clearings.Add(clearingBuchung);
                    }
                }
            }

            return clearings;
        }
    }
}

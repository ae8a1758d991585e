/*
 * Runs a SEPA payment batch end to end. It prepares and validates the items through the fibu
 * provider and its own checks. It then writes one XML file per distinct mandant bank account,
 * using the direct debit or credit transfer XML provider chosen by payment type. The settings
 * object is shared: PreparePayment may fill in the creditor identifier, and the same instance is
 * read by the validation and handed to the XML provider. Once all files exist, clearing reports
 * and bookings follow; both are skipped in test mode or when any result carries validation errors.
 */
using Vallalia.Applications;
using Vallalia.Common.Sepa.Specification;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Fibu.Payments.Fibu;
using Vallalia.Fibu.Payments.Sepa.Reports;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Vallalia.Fibu.Payments.Sepa
{
    /// <summary>
    /// Provides the SEPA-Payment most important function.
    /// </summary>
    /// <seealso cref="Vallalia.Fibu.Payments.IPaymentProvider" />
    public sealed class SepaPaymentProvider : IPaymentProvider
    {
        private readonly SepaPaymentSettings _settings;
        private readonly IFibuPaymentProvider _fibuProvider;
        private readonly ISepaReportProvider _reportProvider;

        /// <summary>
        /// Creates a new instance of <see cref="SepaPaymentProvider"/>.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="fibuProvider"></param>
        /// <param name="reportProvider"></param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public SepaPaymentProvider(SepaPaymentSettings settings, IFibuPaymentProvider fibuProvider, ISepaReportProvider reportProvider)
        {
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _fibuProvider = fibuProvider ?? throw new ArgumentNullException(nameof(fibuProvider));
            _reportProvider = reportProvider ?? throw new ArgumentNullException(nameof(reportProvider));

            // Both dates are compared with DateTime.Today, so any time on the current day is
            // accepted and only earlier days throw.
            if (settings.ExecutionDate < DateTime.Today)
            {
                throw new ArgumentException($"Das Ausführdatum darf nicht in der Vergangenheit liegen: {settings.ExecutionDate:d}");
            }

            if (settings.ClearingBookingDate < DateTime.Today)
            {
                throw new ArgumentException($"Das Datum für die Verbuchung darf nicht in der Vergangenheit liegen: {settings.ClearingBookingDate:d}");
            }
        }

        /// <summary>
        /// Generiert ein oder mehrere SEPA-XML-Dateien und persistiert die Daten.
        /// </summary>
        /// <param name="dataItems">Die zu zahlenden Belege</param>
        /// <returns>The <see cref="Task"/> Result.</returns>
        /// <exception cref="SepaPaymentException">Wird geworfen, wenn ein oder mehrere Zielkonten keine valideBankverbindung mit IBAN-Nummer besitzen.</exception>
        public async Task<List<ISepaPaymentProcessResult>> ProcessAsync(List<IPaymentItem> dataItems)
        {
            // The order matters: PreparePayment may look up the creditor identifier that
            // ValidatePayment then requires for direct debits.
            _fibuProvider.PreparePayment(dataItems);
            PreparePayment();

            _fibuProvider.ValidatePayment(dataItems);
            ValidatePayment(dataItems);

            /*
             * Wir holen uns die verschiedenen Mandanten Konten, welche die Zahlung auslösen.
             * Bisher sind SEPA-XML-Dateien nur auf Konto-Basis vorgesehen, deswegen müssen die Zahlungen auch auf dieser Basis gruppiert werden.
             */
            var paymentTransferAccounts = dataItems.Select(x => x.MandantTransferAccount as ISepaPaymentMandantTransferBankAccount).Distinct().ToList();
            // The settings export path is the fallback directory for every account whose own path
            // is empty or does not exist.
            var fallbackPath = _settings.ExportPath;

            // === Validate bank accounts ===
            ValidateBankAccounts(paymentTransferAccounts);

            // Determine Sepa-XML-Provider.
            ISepaXmlProvider provider = _settings.PaymentType switch
            {
                SepaPaymentType.DirectDebitEbicsCore => new LastschriftSepaXmlProvider(_settings),
                SepaPaymentType.DirectDebitEbicsB2b => new LastschriftSepaXmlProvider(_settings),
                SepaPaymentType.CreditTransferEbicsSct => new UeberweisungSepaXmlProvider(_settings),
                SepaPaymentType.CreditTransferEbicsSctInstant => new UeberweisungSepaXmlProvider(_settings),
                _ => throw new SepaPaymentException("Die Zahlungsmethode (" + _settings.PaymentTypeName + ") wird nicht unterstützt."),
            };

            // transactionFiles holds the same file objects as results, in the same order, for the
            // booking step.
            var transactionFiles = new List<ISepaPaymentTransactionFile>();
            var results = new List<ISepaPaymentProcessResult>();

            foreach (var bankAccount in paymentTransferAccounts)
            {
                var exportPath = default(string);
                // In the Testsystem scenario the account-specific path is never read, so the
                // settings path or the temp folder is used.
                if (ApplicationModelBase<DefaultApplicationModel>.CurrentInstance.ApplicationScenario != ApplicationScenario.Testsystem)
                {
                    exportPath = bankAccount.GetExportPath(_settings.PaymentType);
                }

                // 5. Ausgabepfad prüfen.
                if (string.IsNullOrWhiteSpace(exportPath) || !Directory.Exists(exportPath))
                {
                    exportPath = fallbackPath;
                }

                // 5.1. Ist der Debugger angehangen wird der Temp-Pfad verwendet.
                if (!Directory.Exists(exportPath) && Debugger.IsAttached)
                {
                    // A missing directory falls back to the system temp folder only while a
                    // debugger is attached; otherwise the check below throws.
                    exportPath = Path.GetTempPath();
                }

                // 5.2. Existiert dieser nicht, wird eine Exception geworfen.
                if (!Directory.Exists(exportPath))
                {
                    throw new SepaPaymentException("Es konnte kein gültiger Exportpfad für das Bankkonto " + bankAccount.InternationalBankAccountNumber + "/" + bankAccount.AccountNumber + " ermittelt werden: " + exportPath);
                }

                // 6. Und den Dateipfad generieren für eine mögliche XML-Datei.
                var exportFilePath = GenerateFilePath(exportPath, bankAccount);
                // GenerateFilePath returns an existing name only from its timestamp fallback,
                // after 99 numbered names are taken, so this delete is reached only in that case.
                if (File.Exists(exportFilePath))
                {
                    Trace.TraceWarning("SepaPaymentProvider.ProcessAsync: Es wurde eine bestehende Sepa-Datei gelöscht: " + exportFilePath);
                    File.Delete(exportFilePath);
                }

                // Items are matched to this account with ==, which on an interface type compares
                // references.
                var file = provider.CreateFile(bankAccount, dataItems.Where(x => x.MandantTransferAccount == bankAccount), exportFilePath);

                var processResult = new SepaPaymentProcessResult(bankAccount)
                {
                    SepaExportPath = exportFilePath,
                    TransactionFile = file
                };
                results.Add(processResult);
                transactionFiles.Add(file);
            }

            // Any validation error returns the results before reports and bookings, so nothing is
            // posted for the run; the XML files already written are not removed here.
            if (results.Any(x => x.ValidationErrors.Count > 0))
            {
                return results;
            }

            if (!_settings.UseTestMode)
            {
                await _reportProvider.CreateClearingReportsAsync(results, _settings);
            }

            // Zahlungen persistieren
            var persistModel = _fibuProvider.CreatePersistModel();
            // The persist model is created even in test mode; only the booking call below is
            // skipped.
            if (_settings.UseTestMode)
            {
                return results;
            }

            // Bookings receive every transaction file of the run together with the model from the
            // fibu provider.
            await _fibuProvider.CreateBookingsAndSavePaymentsAsync(persistModel, transactionFiles);

            return results;
        }

        /// <summary>
        /// Führt die gemeinsamen Daten für die SEPA-Payment Methoden aus.
        /// </summary>
        private void PreparePayment()
        {
            // Only the two direct debit types are touched, and only when no creditor identifier is
            // set. The mandant's identifier is then copied into the shared settings. It stays null
            // if the mandant is not found, and ValidatePayment then rejects the run.
            using (var fibuRepo = DataFactoryRegistrar.ResolveRepository<IFibuStammRepository>())
            {
                switch (_settings.PaymentType)
                {
                    case SepaPaymentType.DirectDebitEbicsB2b:
                    case SepaPaymentType.DirectDebitEbicsCore:
                        if (string.IsNullOrWhiteSpace(_settings.CreditorIdentifier))
                        {
                            var mdtKern = fibuRepo.ResolveRepository<IMandantRepository>().GetMandant(_settings.MandantId);
                            _settings.CreditorIdentifier = mdtKern?.CreditorIdentifier;
                        }
                        break;
                }
            }
        }

        private void ValidatePayment(IList<IPaymentItem> dataItems)
        {
            // Every item must carry a SEPA mandant account, since the later cast with 'as' would
            // otherwise yield null entries.
            if (dataItems.Any(x => !(x.MandantTransferAccount is ISepaPaymentMandantTransferBankAccount)))
            {
                throw new SepaPaymentException("Für den SEPA-Zahlungsverkehr muss MandantTransferAccount vom Typ ISepaPaymentMandantTransferBankAccount sein.");
            }

            switch (_settings.PaymentType)
            {
                case SepaPaymentType.DirectDebitEbicsCore:
                case SepaPaymentType.DirectDebitEbicsB2b:
                    if (string.IsNullOrWhiteSpace(_settings.CreditorIdentifier))
                    {
                        throw new SepaPaymentException("Es muss für Lastschriften zwingend eine Gläubiger-Identifikationsnummer angegeben werden.");
                    }
                    break;
            }

            // Prüfen, ob die Lastschriftart der Belege zur Zahlungsart passt.
            switch (_settings.PaymentType)
            {
                // Credit transfer types skip this check; for each debit type, every item's
                // Lastschriftart must be the one matching it.
                case SepaPaymentType.DirectDebitEbicsCore:
                    if (dataItems.Any(x => x.Lastschriftart != LastschriftArten.CORe))
                    {
                        throw new SepaPaymentException("Es existiert mindestens ein Beleg mit einer falschen Lastschrift.");
                    }
                    break;

                case SepaPaymentType.DirectDebitEbicsB2b:
                    if (dataItems.Any(x => x.Lastschriftart != LastschriftArten.B2B))
                    {
                        throw new SepaPaymentException("Es existiert mindestens ein Beleg mit einer falschen Lastschrift.");
                    }
                    break;
            }
        }

        private void ValidateBankAccounts(List<ISepaPaymentMandantTransferBankAccount> bankAccounts)
        {
            foreach (var bankAccount in bankAccounts)
            {
                // The first account failing IsValid aborts the whole run before any file is
                // written.
                if (!bankAccount.IsValid())
                {
                    throw new SepaPaymentException($"Das Bankkonto {bankAccount.KontoNumber} hat keine gültige Bankverbindung.");
                }
            }

            // Instant transfers check the creditor interim account, while the other types check
            // the debtor one. All of them are checked against the one Interimskonto function.
            List<long> interimIds;
            switch (_settings.PaymentType)
            {
                case SepaPaymentType.DirectDebitEbicsCore:
                case SepaPaymentType.DirectDebitEbicsB2b:
                case SepaPaymentType.CreditTransferEbicsSct:
                    // Ids of zero or below mean no interim account is set and are dropped;
                    // Distinct makes each shared id checked once.
                    interimIds = bankAccounts.Select(x => x.GetInterimKontoIdDebitor()).Where(x => x > 0).Distinct().ToList();
                    break;

                case SepaPaymentType.CreditTransferEbicsSctInstant:
                    interimIds = bankAccounts.Select(x => x.GetInterimKontoIdKreditor()).Where(x => x > 0).Distinct().ToList();
                    break;

                // Payment types other than these four throw here, before the XML provider is
                // chosen.
                default: throw new SepaPaymentException("Ungültige Zahlungsart.");
            }

            // When no account has an interim account, no repository is opened.
            if (interimIds.Count == 0)
            {
                return;
            }

            // Wir prüfen, ob die den Bankkonten hinterlegten Interimskonten vorhanden sind
            // bzw. eine gültige FibuFunktion (Interimskonto) haben.
            using (var repo = DataFactoryRegistrar.ResolveRepository<IKontoRepository>())
            {
                foreach (var interimId in interimIds)
                {
                    // Each id must resolve to a Sachkonto whose Funktion is Interimskonto; the
                    // first one that does not throws.
                    var interim = repo.GetSachkonto(interimId);
                    if (interim == null)
                    {
                        throw new SepaPaymentException("Unbekanntes Interimskonto hinterlegt: " + interimId);
                    }

                    if (interim.Funktion != Kontenfunktionen.Interimskonto)
                    {
                        throw new SepaPaymentException($"Das Konto {interim.GetKontonummer()} ist kein Interimskonto");
                    }
                }
            }
        }

        private string GenerateFilePath(string path, ISepaPaymentMandantTransferBankAccount model)
        {
            // Tries numbers 01 to 99 in the name and returns the first free one; with _01 and _02
            // already taken today, _03 is returned. A custom name, if set, gets a trailing
            // underscore, and test mode adds -TEST before the extension. If all 99 are taken, it
            // falls back to a timestamp name with seconds and no custom name, without checking
            // whether that file exists.
            int i = 1;
            var testpostfix = _settings.UseTestMode ? "-TEST" : string.Empty;

            do
            {
                var customPostfix = string.IsNullOrWhiteSpace(model.CustomSepaFileName)
                    ? null
                    : model.CustomSepaFileName + "_";

                var fileName = Path.Combine(path,
                    $"{DateTime.Today:yyyyMMdd}_{i:D2}_{customPostfix}{model.KontoNumber}_SEPA{testpostfix}.xml");

                if (!File.Exists(fileName))
                {
                    return fileName;
                }

                i++;
            } while (i < 100);

            // Sollte nach 100 Versuchen immer noch keine Datei gefunden worden sein wird das Datum und die Zeit ins Zentrum der Betrachtung gerückt.
            return Path.Combine(path,
                $"{DateTime.Now:yyyyMMdd-HHmmss}_{model.KontoNumber}_SEPA{testpostfix}.xml");
        }
    }
}

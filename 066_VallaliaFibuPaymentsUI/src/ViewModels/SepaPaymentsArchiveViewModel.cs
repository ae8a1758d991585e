/*
 * Loads the archived SEPA clearings of one mandant for a date range and shows the transactions of
 * the selected clearing. It can also save a clearing's stored XML file and open its stored PDF
 * protocol. The constructor checks the id, then Initialize creates the commands and starts a
 * background load that sets the window title and the default date range, and loads the clearings.
 * ApplyFiltering reloads the clearings with the current dates and restores the selection by Id. A
 * change of selection starts a separate background load of that clearing's transactions, and the
 * background loads set and reset the inherited IsBusy flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;
using Vallalia.Common.Ui.Utils;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using Microsoft.Win32;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    // ReSharper disable once InconsistentNaming
    internal class SepaPaymentsArchiveViewModel : WindowViewModelBase
    {
        #region Fields

        /// <summary>
        /// Mandant whose clearings are shown. The constructor only accepts values above zero, and
        /// it is used both for the title lookup and for every clearing query.
        /// </summary>
        private readonly long _mandantId;
        private IList<ClearingBankModel> _clearingBanks;
        private ClearingBankModel _selectedClearingBank;
        private IList<ClearingTransaction> _clearingTransactions;
        private DateTime? _datumVon;
        private DateTime? _datumBis;

        #endregion

        #region Construction

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="SepaPaymentsArchiveViewModel"/> Klasse
        /// </summary>
        /// <param name="mandantId">Id des Mandanten</param>
        public SepaPaymentsArchiveViewModel(long mandantId)
        {
            // Zero and negative ids are rejected before Initialize starts any background work.
            if(mandantId <= 0)
            {
                throw new ArgumentException("Es wurde eine ungültige Mandanten-Id übergeben", nameof(mandantId));
            }

            _mandantId = mandantId;
            Initialize();
        }

        private void Initialize()
        {
            ApplyFilteringCommand = new DelegateCommand(o => ApplyFiltering());
            ShowProtocolCommand = new DelegateCommand<ClearingBankModel>(ShowProtocol);
            ExportSepaFileCommand = new DelegateCommand<ClearingBankModel>(ExportSepaFile);

            // The whole initial load runs on a worker thread. Exceptions are traced and shown in a
            // message box instead of escaping the task, and IsBusy is reset in finally whether the
            // load succeeds or fails.
            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;

                    using(var mrep = ResolveRepository<IMandantRepository>())
                    {
                        var mandant = mrep.GetMandant(_mandantId);
                        // If the repository finds no mandant, a generic title without number and
                        // name is used.
                        Title = mandant != null
                                    ? $"Archiv SEPA-Zahlungen für {mandant.Nummer} - {mandant.Bezeichnung}"
                                    : $"Archiv für SEPA-Zahlungen";
                    }

                    // The default filter starts 90 days before today, and a null DatumBis leaves
                    // the range open at the end. Both dates are set before LoadingClearingBanks so
                    // that the first query already uses them.
                    DatumVon = DateTime.Today.AddDays(-90);
                    DatumBis = null;

                    LoadingClearingBanks();
                }
                catch(Exception exception)
                {
                    Trace.TraceError($"SepaPaymentsArchiveViewModel.Initialize: {exception.Formatted()}");
                    ShowMessageBox(exception, false);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        #endregion
        #region Properties


        public ICommand ApplyFilteringCommand { get; private set; }

        public ICommand ShowProtocolCommand { get; private set; }

        public ICommand ExportSepaFileCommand { get; private set; }

        /// <summary>
        /// Gibt das optionale Buchungsdatum zurück oder legt dieses fest
        /// </summary>
        public DateTime? DatumVon
        {
            get => _datumVon;
            set
            {
                if(_datumVon == value)
                {
                    return;
                }

                _datumVon = value;
                OnPropertyChanged(nameof(DatumVon));
            }
        }

        /// <summary>
        /// Gibt das optionale Buchungsdatum zurück oder legt dieses fest
        /// </summary>
        public DateTime? DatumBis
        {
            get => _datumBis;
            set
            {
                if(_datumBis == value)
                {
                    return;
                }

                _datumBis = value;
                OnPropertyChanged(nameof(DatumBis));
            }
        }

        /// <summary>
        /// Liste aller Clearings
        /// </summary>
        public IList<ClearingBankModel> ClearingBanks
        {
            get => _clearingBanks;
            set
            {
                if(ReferenceEquals(_clearingBanks, value))
                {
                    return;
                }

                _clearingBanks = value;
                OnPropertyChanged(nameof(ClearingBanks));
            }
        }

        /// <summary>
        /// Selektiertes Clearing-Bank-Objekt
        /// </summary>
        public ClearingBankModel SelectedClearingBank
        {
            get => _selectedClearingBank;
            set
            {
                if(ReferenceEquals(_selectedClearingBank, value))
                {
                    return;
                }

                _selectedClearingBank = value;
                OnPropertyChanged(nameof(SelectedClearingBank));
                // Each real change of selection starts a separate background load, so loads may
                // overlap; only a load whose clearing is still selected shows its transactions.
                LoadingClearingTransactions();
            }
        }

        /// <summary>
        /// Liste aller Transaktionen des gewählten Clearings
        /// </summary>
        public IList<ClearingTransaction> ClearingTransactions
        {
            get => _clearingTransactions;
            set
            {
                if(ReferenceEquals(_clearingTransactions, value))
                {
                    return;
                }

                _clearingTransactions = value;
                OnPropertyChanged(nameof(ClearingTransactions));
            }
        }

        #endregion

        #region Methods

        private void LoadingClearingBanks()
        {
            // The selection is captured before the list is replaced, because the reloaded list may
            // hold other objects and the match is made by Id. A missing Id clears the selection,
            // and SingleOrDefault throws if two clearings share an Id. Assigning a different
            // object to SelectedClearingBank starts a transaction load for it, while null stays
            // null and starts nothing.
            var selected = SelectedClearingBank;
            using(var repository = ResolveRepository<IClearingRepository>())
            {
                // The repository call gets both dates, and either may be null.
                ClearingBanks = repository.GetClearings(_mandantId, DatumVon, DatumBis);
                SelectedClearingBank = selected != null
                                                    ? ClearingBanks.SingleOrDefault(x => x.Id == selected.Id)
                                                    : null;
            }
        }

        private void LoadingClearingTransactions()
        {
            var selected = SelectedClearingBank;
            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;
                    // The clearing is taken when the load starts; its transactions are only shown
                    // if it is still selected when the load finishes.
                    if(selected != null)
                    {
                        using(var repository = ResolveRepository<IClearingRepository>())
                        {
                            var transactions = repository.GetTransactionsByClearingId(selected.Id);
                            if(ReferenceEquals(SelectedClearingBank, selected))
                            {
                                ClearingTransactions = transactions;
                            }
                        }
                    }
                    else
                    {
                        // With no clearing selected, an empty list replaces the previous
                        // transactions so that no stale rows remain visible.
                        ClearingTransactions = new List<ClearingTransaction>();
                    }
                }
                catch(Exception exception)
                {
                    Trace.TraceError($"SepaPaymentsArchiveViewModel.LoadingClearingTransactions: {exception.Formatted()}");
                    ShowMessageBox(exception, false);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        private void ApplyFiltering()
        {
            // The call is ignored while any load has IsBusy set. The check runs on the caller's
            // thread, before the task sets IsBusy itself.
            if(IsBusy)
            {
                return;
            }

            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;
                    LoadingClearingBanks();
                }
                catch(Exception exception)
                {
                    Trace.TraceError($"SepaPaymentsArchiveViewModel.ApplyFiltering: {exception.Formatted()}");
                    ShowMessageBox(exception, false);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        private void ExportSepaFile(ClearingBankModel model)
        {
            // A null model or a model without a stored clearing file does nothing.
            if(model?.HasClearingDatei != true)
            {
                return;
            }

            try
            {
                // The dialog starts in the user's Personal folder. Cancelling it returns before
                // anything is written.
                var dialog = new SaveFileDialog
                {
                    Filter = @"Sepa-Datei (*.xml)|*.xml",
                    InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                };
                if(dialog.ShowDialog() != true)
                {
                    return;
                }

                // The stored XML is parsed before it is saved, so malformed content throws before
                // a file is written and is then reported by the catch below.
                XDocument.Parse(model.ClearingDateiAsXml).Save(dialog.FileName);

                // After saving, Explorer is opened with the new file selected.
                ShowAttachment(dialog.FileName);
            }
            catch(Exception exception)
            {
                Trace.TraceError($"SepaPaymentsArchiveViewModel.ExportSepaFile: {exception.Formatted()}");
                ShowMessageBox(exception, false);
            }
        }

        private void ShowProtocol(ClearingBankModel model)
        {
            if(model?.HasClearingProtokoll != true)
            {
                return;
            }

            try
            {
                // A new GUID file name in the temp folder keeps repeated openings from overwriting
                // each other. The file is then handed to explorer.exe with its path quoted so that
                // spaces in the temp path survive.
                var filePath = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.pdf");
                File.WriteAllBytes(filePath, model.ClearingProtokoll);
                var process = new Process
                {
                    StartInfo =
                    {
                        FileName = "explorer.exe",
                        Arguments = $"\"{filePath}\"",
                        UseShellExecute = true
                    }
                };
                process.Start();
            }
            catch(Exception exception)
            {
                Trace.TraceError($"SepaPaymentsArchiveViewModel.ShowProtocol: {exception.Formatted()}");
                ShowMessageBox(exception, false);
            }
        }

        private void ShowAttachment(string path)
        {
            // A null or blank path does nothing, so Explorer is never started without a target.
            if(string.IsNullOrWhiteSpace(path))
            {
                return;
            }

            try
            {
                // The /select argument makes Explorer open the containing folder with the file
                // highlighted, instead of opening the file.
                var process = new Process
                {
                    StartInfo =
                    {
                        FileName = "explorer.exe",
                        Arguments = $"/select,\"{path}\"",
                        UseShellExecute = true
                    }
                };
                process.Start();
            }
            catch(Exception exception)
            {
                Trace.TraceError($"SepaPaymentsArchiveViewModel.ShowAttachment: {exception.Formatted()}");
                ShowMessageBox(exception, false);
            }
        }

        /// <summary>
        /// The indexer returns null for every column, so no property of this view model reports a
        /// validation error.
        /// </summary>
        public override string this[string columnName] => null;

        #endregion
    }
}

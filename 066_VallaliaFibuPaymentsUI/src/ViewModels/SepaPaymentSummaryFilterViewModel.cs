using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Vallalia.Applications;
using Vallalia.Common.Ui.Utils;
using Vallalia.Fibu.Payments.Sepa;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    internal class SepaPaymentSummaryFilterViewModel : ViewModelBase
    {
        #region Fields

        private IPaymentMandantTransferAccount _selectedBankAccount;
        private bool _canOptimizeLiquidity;
        private bool _optimizeLiquidity;

        #endregion

        #region Construction

        /// <summary>
        /// Initialisiert eine neue Instanns der <see cref="SepaPaymentSummaryFilterViewModel"/> Klasse
        /// </summary>
        /// <param name="bankAccounts">Liste der zuordnungsfähigen Bankkonten</param>
        /// <param name="settings">SEPA-Einstellungen</param>
        /// <param name="filterAction">Aktion die bei Filterung ausgeführt werden soll</param>
        public SepaPaymentSummaryFilterViewModel(IList<IPaymentMandantTransferAccount> bankAccounts, SepaPaymentSettings settings, Action<object> filterAction)
        {
            // filterAction is not checked here; BankAccounts is the only argument guarded against
            // null.
            FilterCommand = new DelegateCommand(filterAction);
            SelectFolderCommand = new DelegateCommand(_ => SelectFolder());
            // Settings is used right below without a null check, so a null settings object fails
            // in this constructor.
            Settings = settings;
            BankAccounts = bankAccounts ?? throw new ArgumentNullException(nameof(bankAccounts));
            // Assigned to the field directly, not through the property, so building the model does
            // not run the filter action. An empty list leaves the selection null.
            _selectedBankAccount = bankAccounts.FirstOrDefault();
            CanOptimizeLiquidity = false;
            // Both values are written back to the shared settings object, overwriting what the
            // caller passed in. The export path starts from the stored application setting.
            Settings.UseSingleDocumentExecution = false;
            Settings.ExportPath = Vallalia.Fibu.Payments.UI.Properties.Settings.Default.DefaultSepaExportPath;
        }

        #endregion
        #region Properties

        public ICommand FilterCommand { get; }

        public ICommand SelectFolderCommand { get; }

        /// <summary>
        /// Gibt die Liste der Mandantenkonten zurück, die für die Zuordnung zur Verfügung
        /// stehen
        /// </summary>
        public IList<IPaymentMandantTransferAccount> BankAccounts { get; }

        /// <summary>
        /// Gibt die Einstellungen für eine SEPA-Zahlung zurück
        /// </summary>
        public SepaPaymentSettings Settings { get; }

        /// <summary>
        /// Datum für die Clearing-Buchung zurück oder legt dieses fest.
        ///
        /// Inhalt wird in die SepaPaymentSettings übernommen!
        /// </summary>
        public DateTime ClearingBookingDate
        {
            // No own field: the date is kept only in Settings, so the caller reads the value the
            // user entered directly from there.
            get => Settings.ClearingBookingDate;
            set
            {
                if(Settings.ClearingBookingDate == value)
                {
                    return;
                }

                Settings.ClearingBookingDate = value;
                OnPropertyChanged(nameof(ClearingBookingDate));
            }
        }

        /// <summary>
        /// Gibt das vorgeschlagene Exportverzeicnnis zurück oder legt dieses fest
        ///
        /// Inhalt wird in die SepaPaymentSettings übernommen!
        /// </summary>
        public string DefaultExportPath
        {
            // Like the booking date, the path lives only in Settings.ExportPath; the folder dialog
            // writes it through this setter so the view is notified.
            get => Settings.ExportPath;
            set
            {
                if(Settings.ExportPath == value)
                {
                    return;
                }

                Settings.ExportPath = value;
                OnPropertyChanged(nameof(DefaultExportPath));
            }
        }

        /// <summary>
        /// Gibt das selektierte Bankkonto zurück oder legt dieses fest
        /// </summary>
        public IPaymentMandantTransferAccount SelectedBankAccount
        {
            get => _selectedBankAccount;
            set
            {
                if(ReferenceEquals(_selectedBankAccount, value))
                {
                    return;
                }

                _selectedBankAccount = value;
                OnPropertyChanged(nameof(SelectedBankAccount));
                // Each real change of account runs the filter action at once, with a null
                // parameter.
                FilterCommand.Execute(null);
            }
        }

        /// <summary>
        /// Gibt ein Wert zurück der angibt, ob eine Liquiditätsoptimierung zulässig ist
        /// oder legt diese fest
        /// </summary>
        public bool CanOptimizeLiquidity
        {
            get => _canOptimizeLiquidity;
            set
            {
                if(_canOptimizeLiquidity == value)
                {
                    return;
                }

                _canOptimizeLiquidity = value;
                OnPropertyChanged(nameof(CanOptimizeLiquidity));
            }
        }

        /// <summary>
        /// Gibt ein Wert zurück der angibt, ob versucht werden soll, zu restrukturieren
        /// </summary>
        public bool OptimizeLiquidity
        {
            get => _optimizeLiquidity;
            set
            {
                if(_optimizeLiquidity == value)
                {
                    return;
                }

                _optimizeLiquidity = value;
                OnPropertyChanged(nameof(OptimizeLiquidity));
            }
        }

        #endregion

        #region Methods

        private void SelectFolder()
        {
            // An empty or no longer existing path falls back to the desktop, so the dialog always
            // opens on a folder that exists.
            var initialPath = string.IsNullOrWhiteSpace(DefaultExportPath) ||
                              !Directory.Exists(DefaultExportPath)
                                  ? Environment.GetFolderPath(Environment.SpecialFolder.Desktop)
                                  : DefaultExportPath;


            using(var dialog = new CommonOpenFileDialog { InitialDirectory = initialPath, IsFolderPicker = true })
            if(dialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                // Kept only when the user confirms; cancelling leaves the previous path unchanged.
                DefaultExportPath = dialog.FileName;
            }
        }

        #endregion

        public override string this[string columnName]
        {
            get
            {
                switch(columnName)
                {
                    case nameof(ClearingBookingDate):
                        // Compared against today's date, so a date that was valid becomes an error
                        // on the next day without any input.
                        if(ClearingBookingDate < DateTime.Today)
                        {
                            return $"Das Buchungsdatum darf nicht in der Vergangenheit liegen";
                        }

                        break;

                    case nameof(DefaultExportPath):
                        // In the server scenario a global export folder that exists is always
                        // required; the per-account paths are not checked there.
                        if(ApplicationModelBase<DefaultApplicationModel>.CurrentInstance.ApplicationScenario == ApplicationScenario.Online)
                        {
                            if (string.IsNullOrWhiteSpace(DefaultExportPath) || !Directory.Exists(DefaultExportPath))
                            {
                                return $"Es muss zwingend ein gültiger Exportpfad für die Onlineversion hinterlegt werden";
                            }
                        }
                        else
                        {
                            // Otherwise a valid global folder is enough on its own.
                            if(!string.IsNullOrWhiteSpace(DefaultExportPath) && Directory.Exists(DefaultExportPath))
                            {
                                return null;
                            }

                            // wenn wir keinen Standard-Pfad haben, müssen die einzelnen
                            // gültige Pfade aus den Transferkonten haben.
                            if(BankAccounts
                                .Skip(1) // die 1. ist ein leerer Wert
                                .Any(x =>
                                {
                                    // Without a global folder, every account after the first needs
                                    // its own existing export folder for the current payment type;
                                    // a single missing one is an error. If there is only the first
                                    // entry, nothing is checked and the path counts as valid.
                                    var path = x.GetExportPath(Settings.PaymentType);
                                    return string.IsNullOrWhiteSpace(path) || !Directory.Exists(path);
                                }))
                            {
                                return "Es muss zwingend ein gültiger Exportpfad hinterlegt sein, da nicht alle Bankkonten einen Exportpfad definiert haben";
                            }
                        }

                        break;
                }

                return null;
            }
        }
    }
}

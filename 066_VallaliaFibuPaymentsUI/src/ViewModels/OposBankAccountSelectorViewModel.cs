using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Repositories;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    /// <summary>
    /// Auswahl einer Bankverbindung für einen OPOS-Beleg bzw. ein Personenkonto (geschrieben aus den
    /// Aufrufern OposBankAccountSelector und OposBankAccountSelectorDialog). Lädt die Bankverbindungen über
    /// <see cref="IOposRepository.GetOposBankAccounts"/>; <see cref="SelectedBankAccount"/> null heißt Standard.
    /// </summary>
    internal class OposBankAccountSelectorViewModel : WindowViewModelBase
    {
        private IList<OposBankAccountModel> _bankAccounts;
        private OposBankAccountModel _selectedBankAccount;

        public OposBankAccountSelectorViewModel(long mandantId, long persKontoId, long? oposBelegId)
        {
            Title = "Bankverbindung auswählen";

            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;
                    using (var repo = ResolveRepository<IOposRepository>())
                    {
                        BankAccounts = repo.GetOposBankAccounts(mandantId, persKontoId, oposBelegId);
                    }
                }
                catch (Exception exception)
                {
                    Trace.TraceError($"OposBankAccountSelectorViewModel: {exception.Formatted()}");
                    ShowMessageBox(exception, false);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        public IList<OposBankAccountModel> BankAccounts
        {
            get => _bankAccounts;
            private set
            {
                _bankAccounts = value;
                OnPropertyChanged(nameof(BankAccounts));
            }
        }

        public OposBankAccountModel SelectedBankAccount
        {
            get => _selectedBankAccount;
            set
            {
                if (_selectedBankAccount != value)
                {
                    _selectedBankAccount = value;
                    OnPropertyChanged(nameof(SelectedBankAccount));
                }
            }
        }

        public override string this[string columnName] => null;
    }
}

#nullable disable
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Fibu.Payments.UI.Models;
using DrariRia;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    /// <summary>
    /// Automatic OPOS offsetting of a fiscal year up to a key date: lists the combinations of open
    /// payment documents that balance each other (IOposBelegRepository.LoadPossibleBalances) and
    /// balances the selected ones as the manual offsetting does (BalanceZahlungsplaene). Written for
    /// this build from OposBelegStarter.ShowAutoVerrechnungDialog; only the members it uses.
    /// </summary>
    internal class OposAutoVerrechnungViewModel : DialogEditViewModelBase
    {
        private readonly Wirtschaftsjahr _wj;
        private readonly DateTime _stichtag;
        private IList<OposAutoVerrechnungDataItem> _items = new List<OposAutoVerrechnungDataItem>();

        public OposAutoVerrechnungViewModel(Wirtschaftsjahr wj, DateTime stichtag)
        {
            _wj = wj ?? throw new ArgumentNullException(nameof(wj));
            _stichtag = stichtag;

            Task.Run(() => LoadItems());
        }

        public IList<OposAutoVerrechnungDataItem> Items
        {
            get => _items;
            private set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        private void LoadItems()
        {
            try
            {
                IsBusy = true;

                using (var repository = ResolveRepository<IOposBelegRepository>())
                {
                    Items = repository.LoadPossibleBalances(_wj.MandantId, _wj.KontenplanId, _stichtag)
                        .Select(x => new OposAutoVerrechnungDataItem(x))
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError($"{nameof(OposAutoVerrechnungViewModel)}.{nameof(LoadItems)}: {ex.Formatted()}");
                ShowMessageBox(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Balances each selected offsetting on the key date (today at the latest, as the manual
        /// offsetting allows no document date in the future).
        /// </summary>
        protected override bool Applying()
        {
            if (HasValidationErrors) return false;

            var belegdatum = _stichtag.Date > DateTime.Today ? DateTime.Today : _stichtag.Date;

            try
            {
                using (var repository = ResolveRepository<IOposBelegRepository>())
                {
                    foreach (var item in Items.Where(x => x.IsSelected))
                    {
                        repository.BalanceZahlungsplaene(_wj.MandantId, item.ZahlungsplanIds, null, belegdatum, null);
                        HasSavedChanges = true;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceError($"{nameof(OposAutoVerrechnungViewModel)}.{nameof(Applying)}: {ex.Formatted()}");
                ShowMessageBox(ex);
                return false;
            }
        }

        public override string this[string columnName] => null;
    }
}

#nullable disable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Fibu.Payments.UI.Models;
using Vallalia.Fibu.Payments.UI.Services;
using Vallalia.Fibu.Payments.UI.Views;
using Vallalia.Fibu.Payments.UI.Views.Starters;
using Vallalia.Rechnungswesen;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    /// <summary>
    /// OPOS settlement of one booking: the open documents of the booking's open-item account, and
    /// the payment and discount assigned to each. Saving writes the assignment into the booking's
    /// OPOS list (ZusatzInfo), from which OposAusgleichService generates the settlement bookings.
    /// Written from OposAusgleichDialog and OposAusgleichStarter; only the members
    /// they use.
    /// </summary>
    internal class OposAusgleichViewModel : DialogEditViewModelBase
    {
        private readonly BuchungBilanz _buchung;
        private readonly IList<OposZahlungsplan> _unsavedPlaene;
        private readonly decimal _betrag;
        private PreviewOposKonto _konto;
        private ObservableCollection<OposAusgleichDataItem> _items = new ObservableCollection<OposAusgleichDataItem>();
        private OposAusgleichDataItem _selectedItem;

        public OposAusgleichViewModel(BuchungBilanz buchung, IList<Konto> sachkonten, IList<OposZahlungsplan> unsavedPlaene)
        {
            _buchung = buchung ?? throw new ArgumentNullException(nameof(buchung));
            _unsavedPlaene = unsavedPlaene;
            Sachkonten = sachkonten;

            // The payment from the view of the open-item account: a credit note counts negative.
            _betrag = OposAusgleichService.IsGutschrift(buchung) ? -buchung.Betrag : buchung.Betrag;

            CleanPaymentCommand = new DelegateCommand(o => Change(o as OposAusgleichDataItem, CleanPayment));
            CleanAllCommand = new DelegateCommand(o => ChangeAll(x => true, CleanPayment));
            SetSkontoPaymentCommand = new DelegateCommand(o => Change(o as OposAusgleichDataItem, SetSkontoPayment));
            PortionSkontoCommand = new DelegateCommand(o => ChangeAll(x => x.EditZahlungsbetrag != 0, SetSkontoPayment));
            RemainingAsSkontoCommand = new DelegateCommand(o => Change(o as OposAusgleichDataItem, RemainingAsSkonto));
            RemainingAllAsSkontoCommand = new DelegateCommand(o => ChangeAll(x => x.EditZahlungsbetrag != 0, RemainingAsSkonto));
            SetNetPaymentCommand = new DelegateCommand(o => Change(o as OposAusgleichDataItem, SetNetPayment));
            EditItemCommand = new DelegateCommand(o => EditItem(o as OposAusgleichDataItem));
            CreateBelegCommand = new DelegateCommand(o => CreateBeleg());
            EditBelegCommand = new DelegateCommand(o => EditBeleg());

            Task.Run(() => LoadItems());
        }

        #region Commands

        public ICommand CleanPaymentCommand { get; }
        public ICommand CleanAllCommand { get; }
        public ICommand SetSkontoPaymentCommand { get; }
        public ICommand PortionSkontoCommand { get; }
        public ICommand RemainingAsSkontoCommand { get; }
        public ICommand RemainingAllAsSkontoCommand { get; }
        public ICommand SetNetPaymentCommand { get; }
        public ICommand EditItemCommand { get; }
        public ICommand CreateBelegCommand { get; }
        public ICommand EditBelegCommand { get; }

        #endregion

        #region Properties

        public IList<Konto> Sachkonten { get; }

        public ObservableCollection<OposAusgleichDataItem> Items
        {
            get => _items;
            private set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
                OnPropertyChanged(nameof(BetragRest));
            }
        }

        public OposAusgleichDataItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (ReferenceEquals(_selectedItem, value)) return;
                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>
        /// The part of the booking's amount that is not yet assigned to a document.
        /// </summary>
        public decimal BetragRest => _betrag - Items.Sum(x => x.EditZahlungsbetrag);

        #endregion

        #region Loading

        /// <summary>
        /// Loads the open documents of the open-item account (and the plans not yet saved for it),
        /// and takes over what the booking already assigns to them.
        /// </summary>
        private void LoadItems()
        {
            try
            {
                IsBusy = true;

                var kontoId = GetOposKontoId(_buchung);
                var buchungIds = new Dictionary<long, bool>();
                if (_buchung.Id > 0) buchungIds.Add(_buchung.Id, true);

                using (var repo = ResolveRepository<IOposBelegRepository>())
                {
                    _konto = repo.GetOposByKonto(_buchung.MandantId, kontoId, buchungIds, OposPaymentState.OnlyOpen) ?? new PreviewOposKonto { Id = kontoId, MandantId = _buchung.MandantId };
                }

                var belege = _konto.Belege.ToList();
                foreach (var plan in _unsavedPlaene ?? Enumerable.Empty<OposZahlungsplan>())
                {
                    if (plan.OposBeleg?.KontoId == kontoId && belege.All(x => x.OposZahlungsplanId != plan.Id || plan.Id == 0))
                        belege.Add(new PreviewOposBeleg(plan) { MandantId = _buchung.MandantId, KontoId = kontoId });
                }

                var items = new ObservableCollection<OposAusgleichDataItem>(belege.Select(CreateItem));
                foreach (var opos in _buchung.ZusatzInfo.OposList)
                {
                    var item = items.FirstOrDefault(x => x.ZahlungsplanId == opos.ZahlungsplanId);
                    if (item == null) continue;

                    item.EditZahlungsbetrag = opos.Zahlungsbetrag;
                    item.EditSkontobetrag = opos.Skontobetrag;
                    item.EditSkontoKontoId = opos.SkontokontoId != 0 ? opos.SkontokontoId : (long?)null;
                    item.EditSteuerschluesselId = opos.SteuerschluesselId != 0 ? opos.SteuerschluesselId : (long?)null;
                    item.UseCustomPayment = opos.UseCustomPayment;
                    if (opos.UseCustomPayment)
                        item.DetailsItems.AddRange(opos.OposAufteilung.Select(PaymentPreviewDetailsItem.CreateFromOposAufteilung));
                }

                var owner = GetOwner();
                if (owner == null)
                {
                    Items = items;
                    return;
                }

                owner.Dispatcher.Invoke(new Action(() =>
                {
                    Items = items;
                    SelectedItem = items.FirstOrDefault(x => x.EditZahlungsbetrag != 0) ?? items.FirstOrDefault();
                }));
                (owner as IOposAusgleichDialog)?.ValidateDataGridFocus(items.Count);
            }
            catch (Exception ex)
            {
                Trace.TraceError($"{nameof(OposAusgleichViewModel)}.{nameof(LoadItems)}: {ex.Formatted()}");
                ShowMessageBox(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The open-item account of the booking, in the order OposAusgleichService.IsGutschrift
        /// looks for it: the counter account first.
        /// </summary>
        private static long GetOposKontoId(IBuchungBase buchung)
        {
            if (buchung.GKonto != null && (buchung.GKonto.Typ != KontenTypen.Sachkonto || buchung.GKonto.AnzeigeOpos))
                return buchung.GKonto.Id;

            return buchung.Konto?.Id ?? buchung.KontoId;
        }

        private OposAusgleichDataItem CreateItem(PreviewOposBeleg beleg)
        {
            return new OposAusgleichDataItem
            {
                MandantId = _buchung.MandantId,
                KontoId = _konto.Id,
                ZahlungsplanId = beleg.OposZahlungsplanId,
                OposBeleg = beleg,
                Belegnummer = beleg.BelegNumber,
                Rechnungsdatum = beleg.BelegDate,
                Faelligkeitsdatum = beleg.NetPaymentDate ?? beleg.BelegDate,
                Skontoziel = beleg.DiscountDate ?? DateTime.MinValue,
                Skontosatz = beleg.SkontoInProzent,
                SkontoMaxBetrag = beleg.SkontoMaxBetrag,
                RemainingAmount = beleg.RemainingAmount
            };
        }

        #endregion

        #region Assigning

        /// <summary>
        /// Assigns what is left of the booking's amount to the selected document, at most its open
        /// amount less the discount, and moves on to the next document if asked.
        /// </summary>
        public void AssignPaymentValue(bool moveNext)
        {
            var item = SelectedItem;
            if (item == null) return;

            var open = item.RemainingAmount - item.EditSkontobetrag;
            var value = BetragRest + item.EditZahlungsbetrag;
            value = open >= 0 ? Math.Min(Math.Max(0m, value), open) : Math.Max(Math.Min(0m, value), open);

            item.EditZahlungsbetrag = value;
            Refresh();

            if (moveNext) JumpToNextItem();
        }

        public void JumpToNextItem() => JumpTo(+1);

        public void JumpToPreviousItem() => JumpTo(-1);

        private void JumpTo(int step)
        {
            var index = SelectedItem != null ? Items.IndexOf(SelectedItem) + step : 0;
            if (index < 0 || index >= Items.Count) return;

            SelectedItem = Items[index];
            (Owner as IOposAusgleichDialog)?.FocusDataGridSelectedItem();
        }

        private void Change(OposAusgleichDataItem item, Action<OposAusgleichDataItem> change)
        {
            if (item == null) return;

            change(item);
            Refresh();
        }

        private void ChangeAll(Func<OposAusgleichDataItem, bool> filter, Action<OposAusgleichDataItem> change)
        {
            Items.Where(filter).ToList().ForEach(change);
            Refresh();
        }

        private static void CleanPayment(OposAusgleichDataItem item)
        {
            item.EditZahlungsbetrag = 0;
            item.EditSkontobetrag = 0;
            item.EditSkontosatz = 0;
            item.EditSkontoKontoId = null;
            item.UseCustomPayment = false;
            item.DetailsItems.Clear();
        }

        private static void SetNetPayment(OposAusgleichDataItem item)
        {
            item.EditSkontobetrag = 0;
            item.EditSkontosatz = 0;
            item.EditZahlungsbetrag = item.RemainingAmount;
        }

        /// <summary>
        /// The same discount rule as the edit dialog (OposAusgleichEditViewModel.SetSkontoPayment):
        /// the document's own rate (or maximum amount) while its discount date is not passed, else
        /// the account's discount tiers by the days since the invoice date.
        /// </summary>
        private void SetSkontoPayment(OposAusgleichDataItem item)
        {
            if (item.UseCustomPayment) return;

            var belegdatum = _buchung.Belegdatum > DateTime.MinValue ? _buchung.Belegdatum : DateTime.Today;

            decimal discount = 0;
            if (item.Skontoziel > belegdatum)
            {
                discount = item.Skontosatz;

                if (discount == 0 && item.SkontoMaxBetrag != 0)
                {
                    item.EditZahlungsbetrag = item.RemainingAmount - item.SkontoMaxBetrag;
                    item.EditSkontobetrag = item.SkontoMaxBetrag;
                    item.EditSkontosatz = GetSkontosatz(item);
                    return;
                }
            }

            if (discount == 0 && _konto?.PaymentDiscounts != null)
            {
                var tage = (int)(belegdatum - item.Rechnungsdatum).TotalDays;
                discount = _konto.PaymentDiscounts.GetDiscountPercentage(tage);

                if (discount != 0 && item.Skontosatz != 0) discount = item.Skontosatz;
            }

            item.EditZahlungsbetrag = Math.Round(item.RemainingAmount * (100 - discount) / 100, 2, MidpointRounding.AwayFromZero);
            item.EditSkontobetrag = item.RemainingAmount - item.EditZahlungsbetrag;
            item.EditSkontosatz = GetSkontosatz(item);
        }

        private static void RemainingAsSkonto(OposAusgleichDataItem item)
        {
            item.EditSkontobetrag += item.RemainingAmount - item.EditZahlungsbetrag - item.EditSkontobetrag;
            item.EditSkontosatz = GetSkontosatz(item);
        }

        /// <summary>
        /// Rate of the discount on payment plus discount, as the edit dialog computes it.
        /// </summary>
        private static decimal GetSkontosatz(OposAusgleichDataItem item)
        {
            var brutto = item.EditZahlungsbetrag + item.EditSkontobetrag;
            return brutto != 0 ? Math.Round(item.EditSkontobetrag * 100 / brutto, 2, MidpointRounding.AwayFromZero) : 0;
        }

        private void Refresh()
        {
            OnPropertyChanged(nameof(BetragRest));
            if (Owner != null) CollectionViewSource.GetDefaultView(Items)?.Refresh();
        }

        #endregion

        #region Dialogs

        private void EditItem(OposAusgleichDataItem item)
        {
            if (item == null || _konto == null) return;

            if (OposAusgleichStarter.ShowEditDialog(Owner, item, _buchung, _konto, Sachkonten) == true)
                Refresh();
        }

        private void CreateBeleg()
        {
            if (_konto == null) return;

            if (OposBelegStarter.ShowEditDialog(Owner, _buchung.MandantId, _konto.Id, null, _buchung.Belegdatum, false, out _, _unsavedPlaene))
                Task.Run(() => LoadItems());
        }

        private void EditBeleg()
        {
            if (SelectedItem?.OposBeleg == null) return;

            if (OposBelegStarter.ShowEditDialog(Owner, _buchung.MandantId, SelectedItem.OposBeleg.OposZahlungsplan, _unsavedPlaene, false))
                Task.Run(() => LoadItems());
        }

        #endregion

        #region Saving

        /// <summary>
        /// Saves and closes only when the whole amount of the booking is assigned, which is what
        /// OposAusgleichService checks first when it generates the settlement.
        /// </summary>
        public void ValidatedSaveAndClose()
        {
            if (BetragRest != 0)
            {
                ShowMessageBox("Der zugeordnete Betrag im OPOS-Ausgleich entspricht nicht dem Betrag der Erfassung.", icon: MbIcons.Warning);
                return;
            }

            SaveCommand.Execute(null);
        }

        /// <summary>
        /// Writes every document with a payment or discount into the booking's OPOS list, in place
        /// of what was there.
        /// </summary>
        protected override bool Applying()
        {
            if (HasValidationErrors) return false;

            _buchung.ZusatzInfo.OposListClear();

            foreach (var item in Items.Where(x => x.EditZahlungsbetrag != 0 || x.EditSkontobetrag != 0))
            {
                var opos = new BuchungZusatzinfoOpos
                {
                    Zahlungsplan = item.OposBeleg.OposZahlungsplan,
                    Belegnummer = item.Belegnummer,
                    Zahlungsbetrag = item.EditZahlungsbetrag,
                    Skontobetrag = item.EditSkontobetrag,
                    SkontokontoId = item.EditSkontoKontoId.GetValueOrDefault(),
                    SteuerschluesselId = item.EditSteuerschluesselId.GetValueOrDefault(),
                    UseCustomPayment = item.UseCustomPayment
                };

                foreach (var detail in item.DetailsItems)
                {
                    opos.OposAufteilung.Add(new BuchungZusatzinfoOposAufteilung
                    {
                        OposZahlungsplan = opos.Zahlungsplan,
                        SteuerschluesselId = detail.SteuerschluesselId,
                        KostenstelleId = detail.KostenstelleId != 0 ? detail.KostenstelleId : (long?)null,
                        KostentraegerId = detail.KostentraegerId != 0 ? detail.KostentraegerId : (long?)null,
                        SkontoKontoId = detail.SkontoKontoId != 0 ? detail.SkontoKontoId : (long?)null,
                        UstVa13B = detail.UstVa13B,
                        Zahlungsbetrag = detail.Betrag,
                        Skontobetrag = detail.DiscountAmount.GetValueOrDefault()
                    });
                }

                _buchung.ZusatzInfo.OposListAdd(opos);
            }

            HasSavedChanges = true;
            return true;
        }

        public override string this[string columnName] => null;

        #endregion
    }
}

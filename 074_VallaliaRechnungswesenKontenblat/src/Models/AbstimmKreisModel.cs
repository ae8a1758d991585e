/*
 * Models one numbered reconciliation group of bookings within an AbstimmModel, kept in three
 * ListCollectionViews for the current, previous and next year. Adding to or removing from the main
 * view fires its CollectionChanged handler, which stamps or clears each booking's reconciliation
 * fields and then runs CalcBuchungen. CalcBuchungen walks the view in its sorted order to write
 * running balances, debit and credit totals and Saldo, then flags every booking as even or not and
 * refreshes the attached context menu item. The previous- and next-year views have no such
 * handler, so their totals change only through explicit calls to CalcBuchungenPrevYear and
 * CalcBuchungenNextYear. Removal can pass through a confirmation dialog, and double-clicks on
 * certain grid columns remove a booking or edit its comment.
 */
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Collections;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Models;
using Vallalia.Interfaces.Lib.Rechnungswesen.BusinessObjects;
using Vallalia.Rechnungswesen.Kontenblatt.Data;
using Vallalia.Rechnungswesen.Kontenblatt.Data.SystemDaten;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Dialogs;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Extensions;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using System.Windows.Media;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    internal sealed class AbstimmKreisModel : INotifyPropertyChanged, ISortedBuchungenContainer
    {
        private Vallalia.Data.Rechnungswesen.Buchung _aktuelleBuchung;
        private int _sortCount;
        private decimal _soll;
        private decimal _haben;
        private decimal _saldo;
        private bool _isSelected;
        private bool _isSaldoUneven;
        private ContextMenuItem _contextMenuItem;

        /// <summary>
        /// Sort settings are copied from the account before the comparer is built, because the
        /// comparer gets this instance. A null list becomes an empty one. The view wraps the given
        /// list, so later adds and removes through the view change that list. The handler is
        /// attached after the view is set up, so bookings passed in are not stamped here;
        /// CalcBuchungen still gives them running balances and colours.
        /// </summary>
        public AbstimmKreisModel(AbstimmModel abstimmModel, int nummer, List<Vallalia.Data.Rechnungswesen.Buchung> buchungen = null)
        {
            AbstimmModel = abstimmModel;
            Nummer = nummer;
            SortDirection = AbstimmModel.Konto.SortDirection;
            SortColumn = AbstimmModel.Konto.SortColumn;
            Buchungen = new ListCollectionView(buchungen ?? new List<Vallalia.Data.Rechnungswesen.Buchung>());
            BuchungenPrevYear = new ListCollectionView(new List<Vallalia.Data.Rechnungswesen.Buchung>());
            BuchungenNextYear = new ListCollectionView(new List<Vallalia.Data.Rechnungswesen.Buchung>());
            ((ListCollectionView)Buchungen).CustomSort = new BuchungComparer(this);
            Buchungen.CollectionChanged += Buchungen_CollectionChanged;
            CalcBuchungen();
        }

        /// <summary>
        /// On a Reset the item lists are null and only the recalculation runs. A replaced booking
        /// goes through both branches: first cleared, then stamped.
        /// </summary>
        private void Buchungen_CollectionChanged(
            object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var oldItems = e.OldItems;
            if (oldItems != null)
            {
                // Bookings leaving the main view lose every reconciliation mark, so they no longer
                // count as belonging to any group.
                oldItems.OfType<Vallalia.Data.Rechnungswesen.Buchung>().Do(
                    b =>
                    {
                        b.AbstimmKennzeichen = null;
                        b.AbstimmDatum = null;
                        b.AbstimmKommentar = "";
                        b.AbstimmBereich = null;
                        b.AbstimmSb = null;
                        b.AbstimmBuchungsquelle = 0;
                    });
            }
            var newItems = e.NewItems;
            if (newItems != null)
            {
                // Stamps the group number, the current time, the account's display type as the
                // area, the logged-in clerk's name and the SB source. These fields are filled in
                // addition to the AbstimmKennzeichen and AbstimmArt that the Add methods set
                // before adding.
                newItems.OfType<Vallalia.Data.Rechnungswesen.Buchung>().Do(b =>
                {
                    b.AbstimmKennzeichen = Nummer;
                    b.AbstimmDatum = DateTime.Now;
                    b.AbstimmBereich = (BuchungBilanzTypen)AbstimmModel.Konto.DisplayType;
                    b.AbstimmSb = AbstimmModel.Kontenblatt.SystemModel.DataModel.LoggedInSbName;
                    b.AbstimmBuchungsquelle = Vallalia.Buchungsquellen.SB;
                });
            }
            // Runs after every change to the main view, so totals, running balances and colours
            // stay current. A batch add or remove therefore recalculates once for each booking.
            CalcBuchungen();
        }

        #region Properties

        public AbstimmModel AbstimmModel { get; set; }

        public int Nummer { get; private set; }

        /// <summary>
        /// The main view. CustomSort sets its order, and CalcBuchungen builds its running balances
        /// in that order.
        /// </summary>
        public ICollectionView Buchungen { get; private set; }

        public ICollectionView BuchungenPrevYear { get; private set; }

        public ICollectionView BuchungenNextYear { get; private set; }

        public Vallalia.Data.Rechnungswesen.Buchung AktuelleBuchung
        {
            get { return _aktuelleBuchung; }
            set
            {
                if (Equals(value, _aktuelleBuchung))
                {
                    return;
                }
                _aktuelleBuchung = value;
                OnPropertyChanged();
            }
        }

        public int SortCount
        {
            get { return _sortCount; }
            set
            {
                if (value == _sortCount)
                {
                    return;
                }
                _sortCount = value;
                OnPropertyChanged();
            }
        }

        public decimal Soll
        {
            get { return _soll; }
            set
            {
                if (value.Equals(_soll))
                {
                    return;
                }
                _soll = value;
                OnPropertyChanged();
            }
        }

        public decimal Haben
        {
            get { return _haben; }
            set
            {
                if (value.Equals(_haben))
                {
                    return;
                }
                _haben = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only a real change updates IsSaldoUneven. The two backing fields both start at zero and
        /// false, so they agree from the start.
        /// </summary>
        public decimal Saldo
        {
            get { return _saldo; }
            set
            {
                if (value.Equals(_saldo))
                {
                    return;
                }
                _saldo = value;
                OnPropertyChanged();

                IsSaldoUneven = value != 0m;
            }
        }

        public bool IsSaldoUneven
        {
            get { return _isSaldoUneven; }
            set
            {
                if (value == _isSaldoUneven)
                {
                    return;
                }
                _isSaldoUneven = value;
                OnPropertyChanged();
            }
        }

        public string SortColumn { get; set; }

        public ListSortDirection SortDirection { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value.Equals(_isSelected))
                {
                    return;
                }
                _isSelected = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Unlike the other setters this has no equality check, so every assignment, including the
        /// same item again, refreshes the title and colour.
        /// </summary>
        public ContextMenuItem ContextMenuItem
        {
            get { return _contextMenuItem; }
            set
            {
                _contextMenuItem = value;
                SetContextMenu();
            }
        }

        /// <summary>
        /// Does nothing until a menu item is attached. The count comes from enumerating the view,
        /// so it counts the items the view shows. For example, group 3 holding 2 bookings with a
        /// saldo of 0 gets the title "Zu Abstimmkreis 3  (2)" and the default foreground.
        /// </summary>
        private void SetContextMenu()
        {
            if (_contextMenuItem == null)
            {
                return;
            }

            _contextMenuItem.Foreground = IsSaldoUneven
                ? Themes.Lookup(Brushes.Red)
                : null;

            var buchungen = Buchungen.OfType<Vallalia.Data.Rechnungswesen.Buchung>().Count();

            _contextMenuItem.Title = $"Zu Abstimmkreis {Nummer}  ({buchungen})";
        }

        #endregion

        /// <summary>
        /// SortColumn and SortDirection are set before a new comparer is built, and assigning
        /// CustomSort makes the view sort again. Running balances are not recalculated here;
        /// OnSorted does that.
        /// </summary>
        public void Sorting(string columnName, ListSortDirection direction)
        {
            SortColumn = columnName;
            SortDirection = direction;
            using (new AutoStopwatch(this, LoggingFeatures.AbstimmenDetails, "Sorting({0},{1})", columnName, direction))
            {
                ((ListCollectionView)Buchungen).CustomSort = new BuchungComparer(this);
            }
        }

        /// <summary>
        /// Ignores its arguments. The order changed, so each booking's AltSaldo must be rebuilt
        /// from the new sequence.
        /// </summary>
        public void OnSorted(string columnName, ListSortDirection direction)
        {
            CalcBuchungen();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Each booking is marked and committed one at a time, and each commit fires the view's
        /// handler and a full recalculation. Unless silent, the owner's filter update and dirty
        /// flag also run once per booking, not once for the batch.
        /// </summary>
        public void AddBuchung(IEnumerable<Vallalia.Data.Rechnungswesen.Buchung> buchungs, AbstimmArt abstimmArt, bool silent = false)
        {
            var listCollectionView = Buchungen as ListCollectionView;
            if (listCollectionView == null)
            {
                return;
            }

            foreach (var buchung in buchungs)
            {
                buchung.AbstimmKennzeichen = Nummer;
                buchung.AbstimmArt = abstimmArt;
                // AddNewItem followed by CommitNew puts the booking into the underlying list and
                // raises the view's collection change, which does the stamping.
                listCollectionView.AddNewItem(buchung);
                listCollectionView.CommitNew();
                if (!silent)
                {
                    AbstimmModel.UpdateFilter(true);
                    AbstimmModel.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Single-booking form of the batch add above. With silent set, the owner's filter and
        /// dirty state are left alone.
        /// </summary>
        public void AddBuchung(Vallalia.Data.Rechnungswesen.Buchung buchung, AbstimmArt abstimmArt, bool silent = false)
        {
            var listCollectionView = Buchungen as ListCollectionView;
            if (listCollectionView == null)
            {
                return;
            }

            buchung.AbstimmKennzeichen = Nummer;
            buchung.AbstimmArt = abstimmArt;
            listCollectionView.AddNewItem(buchung);
            listCollectionView.CommitNew();
            if (silent)
            {
                return;
            }
            AbstimmModel.UpdateFilter(true);
            AbstimmModel.IsDirty = true;
        }

        /// <summary>
        /// No handler is attached to this view, so only AbstimmKennzeichen and AbstimmArt are set
        /// and nothing is recalculated. The caller must run CalcBuchungenPrevYear to refresh
        /// balances.
        /// </summary>
        public void AddBuchungPrevYear(Vallalia.Data.Rechnungswesen.Buchung buchung, AbstimmArt abstimmArt, bool silent = false)
        {
            var listCollectionView = BuchungenPrevYear as ListCollectionView;
            if (listCollectionView == null)
            {
                return;
            }

            buchung.AbstimmKennzeichen = Nummer;
            buchung.AbstimmArt = abstimmArt;
            listCollectionView.AddNewItem(buchung);
            listCollectionView.CommitNew();
            if (silent)
            {
                return;
            }
            AbstimmModel.UpdateFilter(true);
            AbstimmModel.IsDirty = true;
        }

        /// <summary>
        /// Same as AddBuchungPrevYear but for the next-year view; recalculation needs
        /// CalcBuchungenNextYear.
        /// </summary>
        public void AddBuchungNextYear(Vallalia.Data.Rechnungswesen.Buchung buchung, AbstimmArt abstimmArt, bool silent = false)
        {
            var listCollectionView = BuchungenNextYear as ListCollectionView;
            if (listCollectionView == null)
            {
                return;
            }

            buchung.AbstimmKennzeichen = Nummer;
            buchung.AbstimmArt = abstimmArt;
            listCollectionView.AddNewItem(buchung);
            listCollectionView.CommitNew();
            if (silent)
            {
                return;
            }
            AbstimmModel.UpdateFilter(true);
            AbstimmModel.IsDirty = true;
        }

        /// <summary>
        /// Removes at once when forced or when the setting turns off confirmation. Otherwise
        /// removal and postRemoveAction run only from the dialog's remove button; cancelling
        /// changes nothing and skips the callback.
        /// </summary>
        public void RemoveBuchung(IList<Vallalia.Data.Rechnungswesen.Buchung> buchungs, bool force = false, Action<IList<Vallalia.Data.Rechnungswesen.Buchung>> postRemoveAction = null)
        {
            var listCollectionView = Buchungen as ListCollectionView;
            if (listCollectionView == null)
            {
                return;
            }

            if (force || Settings.Default.AbstimmenNoRemoveConfirmation)
            {
                RemoveBuchungInner(postRemoveAction, listCollectionView, buchungs);
                return;
            }

            MessageBox.Show(
                AbstimmModel.Dialog,
                "Diese Erfassung ist bereits in diesem Abstimmkreis. Soll sie wieder entfernt werden?",
                "Doppelte Erfassung",
                MbIcons.Question,
                buttons: new[]
                {
                    new MessageBoxButton("\uF014", "Entfernen", action: m =>
                    {
                        RemoveBuchungInner(postRemoveAction, listCollectionView, buchungs);
                    },
                        tooltip: "Die Erfassung aus dem Abstimmkreis entfernen",
                        isDefault: true),
                    new MessageBoxButton("\uF00D", "Abbrechen",
                        tooltip: "Die Erfassung im Abstimmkreis belassen")
                }
                );
        }

        /// <summary>
        /// Each Remove from the view fires the handler, which clears the booking's reconciliation
        /// fields and recalculates the group. The loop then also unbolds the booking and has the
        /// owner delete its AbstimmItem before dropping the reference.
        /// </summary>
        private void RemoveBuchungInner(Action<IList<Vallalia.Data.Rechnungswesen.Buchung>> postRemoveAction, ListCollectionView listCollectionView, IList<Vallalia.Data.Rechnungswesen.Buchung> buchungs)
        {
            // create a copy to iterate on (the list is modified inside the loop)
            var toRemove = buchungs.ToList();
            foreach (var buchung in toRemove)
            {
                listCollectionView.Remove(buchung);
                buchung.AbstimmKennzeichen = null;
                buchung.AbstimmKennzeichenBold = false;
                AbstimmModel.DeleteAbstimmung(buchung.AbstimmItem);
                buchung.AbstimmItem = null;
            }
            if (postRemoveAction != null)
            {
                // Gets the list as the caller passed it, not the copy used for iteration.
                postRemoveAction(buchungs);
            }
        }

        /// <summary>
        /// Matches by Id, not by reference, so every entry in the view with that Id is removed. If
        /// none matches, the list is empty: forced, nothing is removed but postRemoveAction still
        /// runs; unforced, the confirmation dialog is still shown.
        /// </summary>
        public void RemoveBuchung(Vallalia.Data.Rechnungswesen.Buchung buchung, bool force = false, Action<IList<Vallalia.Data.Rechnungswesen.Buchung>> postRemoveAction = null)
        {
            RemoveBuchung(
                Buchungen.OfType<Vallalia.Data.Rechnungswesen.Buchung>().Where(b => b.Id == buchung.Id).ToList(),
                force,
                postRemoveAction
                );
        }

        /// <summary>
        /// First pass: sums debit and credit in view order and writes the running balance into each
        /// booking's AltSaldo. When the owner has reconciliations from other fiscal years,
        /// opening-balance bookings are skipped and keep their old AltSaldo. Example: debit 100,
        /// credit 40, credit 60 give AltSaldo values 100, 60 and 0, with Soll 100, Haben 100 and
        /// Saldo 0.
        /// </summary>
        public void CalcBuchungen()
        {
            using (new AutoStopwatch(this, LoggingFeatures.AbstimmenDetails, nameof(CalcBuchungen)))
            {
                // GetDefaultView on a view returns that same view, so this is Buchungen itself.
                var collectionView = CollectionViewSource.GetDefaultView(Buchungen) as ListCollectionView;
                if (collectionView == null)
                {
                    return;
                }

                decimal currentSaldo = 0;
                decimal soll = 0;
                decimal haben = 0;

                foreach (var buchung in collectionView.OfType<Vallalia.Data.Rechnungswesen.Buchung>())
                {
                    if (!AbstimmModel.HasKontoAbstimmungenAusAndereWirtschaftsjahre || !buchung.IsEbBuchung)
                    {
                        currentSaldo += (buchung.BetragSoll ?? 0) - (buchung.BetragHaben ?? 0);
                        buchung.AltSaldo = currentSaldo;
                        soll += (buchung.BetragSoll ?? 0);
                        haben += (buchung.BetragHaben ?? 0);
                    }
                }
                Soll = soll;
                Haben = haben;
                Saldo = currentSaldo;
                // Second pass: every booking in the group shows the same state. A saldo other than
                // zero makes all of them bold and red with a tooltip; a zero saldo restores their
                // year colour and marks them even.
                foreach (var buchung in collectionView.OfType<Vallalia.Data.Rechnungswesen.Buchung>())
                {
                    buchung.AbstimmKennzeichenBold = Saldo != 0m;
                    buchung.AbstimmKennzeichenColor = Saldo != 0m
                        ? Themes.Lookup(Colors.Red)
                        : buchung.AbstimmKennzeichenYearColor;
                    buchung.AbstimmKennzeichenTooltip = Saldo != 0m
                        ? "Saldo dieses Abstimmkreises ist nicht 0.00"
                        : null;
                    buchung.AbstimmKreisEven = Saldo == 0m;
                }
                SetContextMenu();
            }
        }

        /// <summary>
        /// Same running-balance pass for the previous-year view, but only AltSaldo and
        /// AbstimmKreisEven are written. The model's Soll, Haben, Saldo, colours and context menu
        /// still reflect only the main view.
        /// </summary>
        public void CalcBuchungenPrevYear()
        {
            using (new AutoStopwatch(this, LoggingFeatures.AbstimmenDetails, nameof(CalcBuchungen)))
            {
                var collectionView = CollectionViewSource.GetDefaultView(BuchungenPrevYear) as ListCollectionView;
                if (collectionView == null)
                {
                    return;
                }

                decimal currentSaldo = 0;
                decimal soll = 0;
                decimal haben = 0;

                foreach (var buchung in collectionView.OfType<Vallalia.Data.Rechnungswesen.Buchung>())
                {
                    if (!AbstimmModel.HasKontoAbstimmungenAusAndereWirtschaftsjahre || !buchung.IsEbBuchung)
                    {
                        currentSaldo += (buchung.BetragSoll ?? 0) - (buchung.BetragHaben ?? 0);
                        buchung.AltSaldo = currentSaldo;
                        soll += (buchung.BetragSoll ?? 0);
                        haben += (buchung.BetragHaben ?? 0);
                    }
                }
                foreach (var buchung in collectionView.OfType<Vallalia.Data.Rechnungswesen.Buchung>())
                {
                    buchung.AbstimmKreisEven = currentSaldo == 0m;
                }
            }
        }

        /// <summary>
        /// Next-year counterpart of CalcBuchungenPrevYear, with the same limited effect on the
        /// bookings only.
        /// </summary>
        public void CalcBuchungenNextYear()
        {
            using (new AutoStopwatch(this, LoggingFeatures.AbstimmenDetails, nameof(CalcBuchungen)))
            {
                var collectionView = CollectionViewSource.GetDefaultView(BuchungenNextYear) as ListCollectionView;
                if (collectionView == null)
                {
                    return;
                }

                decimal currentSaldo = 0;
                decimal soll = 0;
                decimal haben = 0;

                foreach (var buchung in collectionView.OfType<Vallalia.Data.Rechnungswesen.Buchung>())
                {
                    if (!AbstimmModel.HasKontoAbstimmungenAusAndereWirtschaftsjahre || !buchung.IsEbBuchung)
                    {
                        currentSaldo += (buchung.BetragSoll ?? 0) - (buchung.BetragHaben ?? 0);
                        buchung.AltSaldo = currentSaldo;
                        soll += (buchung.BetragSoll ?? 0);
                        haben += (buchung.BetragHaben ?? 0);
                    }
                }
                foreach (var buchung in collectionView.OfType<Vallalia.Data.Rechnungswesen.Buchung>())
                {
                    buchung.AbstimmKreisEven = currentSaldo == 0m;
                }
            }
        }

        /// <summary>
        /// Returns true when the column was handled, so the caller can skip its default action, and
        /// false for any other column.
        /// </summary>
        public bool CellDoubleClicked(Vallalia.Data.Rechnungswesen.Buchung buchung, string columnName)
        {
            var toRemove = Buchungen.OfType<Vallalia.Data.Rechnungswesen.Buchung>().Where(b => b.Id == buchung.Id).ToList();
            switch (columnName)
            {
                // Removal without confirmation, matched by Id; the callback then refreshes the
                // owner's filter and marks it dirty.
                case "Row":
                    RemoveBuchung(toRemove, true, b =>
                    {
                        AbstimmModel.UpdateFilter(true);
                        AbstimmModel.IsDirty = true;
                    });
                    return true;
                // An empty entry is stored as null. IsDirty is set whether or not the dialog was
                // confirmed.
                case "AbstimmKennzeichenKommentar":
                    var dlg = new InputDialog(AbstimmModel.Dialog, "Kommentar erfassen", "Abstimmungs-Kommentar zu dieser Erfassung",
                        buchung.AbstimmKommentar,
                        "\uF27B");
                    if (dlg.ShowDialog() == true)
                    {
                        buchung.AbstimmKommentar = !string.IsNullOrEmpty(dlg.Value) ? dlg.Value : null;
                    }
                    AbstimmModel.IsDirty = true;
                    return true;
            }
            return false;
        }
    }
}

#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    /// <summary>
    /// One line of the split of an OPOS payment (tax key, cost centre, cost unit, discount account,
    /// amount and discount), as the OPOS settlement edit dialog shows it. Written from
    /// its caller OposAusgleichEditViewModel; only the members it uses.
    /// </summary>
    internal class EditPaymentPreviewDetailsItemModel : ViewModelBase
    {
        private readonly bool _requireSteuerschluessel;
        private readonly Action _revalidate;

        private decimal _betrag;
        private decimal? _discountAmount;
        private decimal? _discountPercentage;
        private long? _selectedSteuerschluesselId;
        private long? _selectedKostenstelleId;
        private long? _selectedKostentraegerId;
        private long? _selectedSkontoKontoId;
        private UStVA13BSachverhaltType _selectedUstVa13B;

        public EditPaymentPreviewDetailsItemModel(bool requireSteuerschluessel, Action revalidate)
        {
            _requireSteuerschluessel = requireSteuerschluessel;
            _revalidate = revalidate;
        }

        /// <summary>
        /// A line restored from the split stored on the data item by an earlier apply. The ids stored
        /// as 0 ("none") come back as null.
        /// </summary>
        public static EditPaymentPreviewDetailsItemModel Create(PaymentPreviewDetailsItem item, bool requireSteuerschluessel, Action revalidate, bool revalidateNow)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            var model = new EditPaymentPreviewDetailsItemModel(requireSteuerschluessel, revalidate)
            {
                _betrag = item.Betrag,
                _discountAmount = item.DiscountAmount,
                _discountPercentage = item.DiscountPercentage,
                _selectedSteuerschluesselId = item.SteuerschluesselId,
                _selectedKostenstelleId = item.KostenstelleId != 0 ? item.KostenstelleId : (long?)null,
                _selectedKostentraegerId = item.KostentraegerId != 0 ? item.KostentraegerId : (long?)null,
                _selectedSkontoKontoId = item.SkontoKontoId != 0 ? item.SkontoKontoId : (long?)null,
                _selectedUstVa13B = (UStVA13BSachverhaltType)item.UstVa13B
            };

            if (revalidateNow) model._revalidate?.Invoke();

            return model;
        }

        /// <summary>
        /// A line made from one tax-info entry of the invoice. The discount account is the one of the
        /// tax key in the fiscal year's chart of accounts at the year's end date, if that account is
        /// among the given general ledger accounts (or no such list is given).
        /// </summary>
        public static EditPaymentPreviewDetailsItemModel Create(OposZahlungsplanSteuerInfo info, Wirtschaftsjahr wj, IList<Steuerschluessel> steuerschluessels,
            IList<Konto> sachkonten, bool requireSteuerschluessel, Action revalidate, bool revalidateNow)
        {
            if (info == null) throw new ArgumentNullException(nameof(info));

            long? skontoKontoId = null;
            var sts = info.SteuerschluesselId.HasValue ? steuerschluessels?.FirstOrDefault(x => x.Id == info.SteuerschluesselId.Value) : null;
            if (sts != null && wj != null)
            {
                var kontoSkontiId = sts.FindDatenWithPlanId(wj.Endedatum, wj.KontenplanId)?.KontoSkontiId ?? 0;
                if (kontoSkontiId > 0 && (sachkonten == null || sachkonten.Any(x => x.Id == kontoSkontiId)))
                    skontoKontoId = kontoSkontiId;
            }

            var model = new EditPaymentPreviewDetailsItemModel(requireSteuerschluessel, revalidate)
            {
                _betrag = info.Betrag,
                _selectedSteuerschluesselId = info.SteuerschluesselId,
                _selectedKostenstelleId = info.KostenstelleId,
                _selectedKostentraegerId = info.KostentraegerId,
                _selectedSkontoKontoId = skontoKontoId,
                _selectedUstVa13B = (UStVA13BSachverhaltType)info.UstVa13B
            };

            if (revalidateNow) model._revalidate?.Invoke();

            return model;
        }

        public decimal Betrag
        {
            get => _betrag;
            set
            {
                if (_betrag == value) return;
                _betrag = value;
                OnPropertyChanged(nameof(Betrag));
            }
        }

        public decimal? DiscountAmount
        {
            get => _discountAmount;
            set
            {
                if (_discountAmount == value) return;
                _discountAmount = value;
                OnPropertyChanged(nameof(DiscountAmount));
                _revalidate?.Invoke();
            }
        }

        public decimal? DiscountPercentage
        {
            get => _discountPercentage;
            set
            {
                if (_discountPercentage == value) return;
                _discountPercentage = value;
                OnPropertyChanged(nameof(DiscountPercentage));
            }
        }

        public long? SelectedSteuerschluesselId
        {
            get => _selectedSteuerschluesselId;
            set
            {
                if (_selectedSteuerschluesselId == value) return;
                _selectedSteuerschluesselId = value;
                OnPropertyChanged(nameof(SelectedSteuerschluesselId));
                _revalidate?.Invoke();
            }
        }

        public long? SelectedKostenstelleId
        {
            get => _selectedKostenstelleId;
            set
            {
                if (_selectedKostenstelleId == value) return;
                _selectedKostenstelleId = value;
                OnPropertyChanged(nameof(SelectedKostenstelleId));
            }
        }

        public long? SelectedKostentraegerId
        {
            get => _selectedKostentraegerId;
            set
            {
                if (_selectedKostentraegerId == value) return;
                _selectedKostentraegerId = value;
                OnPropertyChanged(nameof(SelectedKostentraegerId));
            }
        }

        public long? SelectedSkontoKontoId
        {
            get => _selectedSkontoKontoId;
            set
            {
                if (_selectedSkontoKontoId == value) return;
                _selectedSkontoKontoId = value;
                OnPropertyChanged(nameof(SelectedSkontoKontoId));
                _revalidate?.Invoke();
            }
        }

        public UStVA13BSachverhaltType SelectedUstVa13B
        {
            get => _selectedUstVa13B;
            set
            {
                if (_selectedUstVa13B == value) return;
                _selectedUstVa13B = value;
                OnPropertyChanged(nameof(SelectedUstVa13B));
            }
        }

        /// <summary>
        /// The lines carry no checks of their own; the edit dialog checks the sums.
        /// </summary>
        public override string this[string columnName] => null;
    }
}

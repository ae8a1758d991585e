/*
 * Wraps one preview document together with its OPOS account as an editable payment line, combining
 * read-only values from both with editable payment fields that raise PropertyChanged.
 * CreateFromOposKonto builds one item per document, and every item of an account shares the same
 * account instance. The alternative bank connection and SEPA mandate IDs live on the document
 * itself. When those IDs point outside the account's own data, the caller must assign
 * SelectedBankverbindung or SelectedSepaMandat before reading them, which
 * IsLoadingAlternativeBankverbindungRequired and IsLoadingAlternativeSepaMandatRequired signal.
 * Discount amount and percentage are kept in step against BruttoPaymentAmount, ResetPaymentDetails
 * spreads payment and discount over the detail lines, and the explicit IPaymentItem members turn
 * the selection into cached transfer-account and mandate objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.BusinessObjects.SpecificModels;
using Vallalia.Common.OsTools.Text;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Fibu.Payments;
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Data.Rechnungswesen.Models
{
    [Serializable]
    public sealed class PaymentPreviewDataItem : IEditablePaymentItem, IPaymentItem, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Shared with every other item created from the same account, so Refresh(PreviewOposKonto)
        /// and SetBankverbindungForAllBelegs affect all of them.
        /// </summary>
        private readonly PreviewOposKonto _konto;
        /// <summary>
        /// The alternative bank connection and mandate setters write through into this document, so
        /// that state is held here rather than in the item.
        /// </summary>
        private readonly PreviewOposBeleg _beleg;

        private long? _steuerschluesselId;
        private long? _skontoKontoId;
        private IPaymentMandantTransferAccount _payingBankAccount;
        private decimal? _discountAmount;
        private decimal? _discountPercentage;
        private decimal? _bruttoPaymentAmount;
        private string _customNoteToPayee;
        private DateTime? _customExecutionDate;

        /// <summary>
        /// Source for the default detail lines that ResetPaymentDetails builds;
        /// DetailedPaymentItems holds the resulting split lines.
        /// </summary>
        public List<OposBelegBuchungSummaryModel> OposBelegBuchungen { get; } = new List<OposBelegBuchungSummaryModel>();
        public List<PaymentPreviewDetailsItem> DetailedPaymentItems { get; } = new List<PaymentPreviewDetailsItem>();

        private PaymentPreviewDataItem(PreviewOposKonto konto, PreviewOposBeleg beleg)
        {
            _konto = konto ?? throw new ArgumentNullException(nameof(konto));
            _beleg = beleg ?? throw new ArgumentNullException(nameof(beleg));

            // A booking text starting with "!" becomes the note to the payee without the marker,
            // e.g. "!Rechnung 42" gives "Rechnung 42".
            if (_beleg.Buchungstext?.StartsWith("!") ?? false)
            {
                CustomNoteToPayee = _beleg.Buchungstext.Substring(1);
            }

            // Non-positive IDs on the document mean none and become null. The bank connection must
            // be assigned before the mandate, because a changed bank ID clears the mandate ID in
            // its setter.
            AlternativeBankverbindungId = beleg.AbwBankverbindungId <= 0
                ? (long?)null
                : beleg.AbwBankverbindungId;
            AlternativeSepaMandatId = beleg.AbwSepaMandatId <= 0
                ? (long?)null
                : beleg.AbwSepaMandatId;
        }

        public PreviewOposKonto OposKonto => _konto;
        public PreviewOposBeleg OposBeleg => _beleg;
        public long OposId => _konto.Id;
        public long OposBelegId => _beleg.OposBelegId;
        public long OposZahlungsplanId => _beleg.OposZahlungsplanId;
        public string OposNumber => _konto.Number;
        public string OposSortableNumber => _konto.SortableNumber;
        public string OposName => _konto.Name;
        public string OposFullName => _konto.FullName;
        public string BelegNumber => _beleg.BelegNumber;
        public DateTime BelegDate => _beleg.BelegDate;
        /// <summary>
        /// Falls back to the document date when no net payment date is set.
        /// </summary>
        public DateTime? NetPaymentDate => _beleg.NetPaymentDate ?? _beleg.BelegDate;
        public DateTime? DiscountDate => _beleg.DiscountDate;
        public DateTime? Zahlplandatum => _beleg.Zahlplandatum;
        public DateTime PayingDate => _beleg.PayingDate;
        public decimal RemainingAmount => _beleg.RemainingAmount;
        public decimal BelegAmount => _beleg.BelegAmount;
        public bool HasAttachment => _beleg.HasAttachment;
        public bool IsPreferedCreditor => _konto.IsPreferedCreditor;
        /// <summary>
        /// A direct debit type on the document other than Keine overrides the account's type.
        /// </summary>
        public LastschriftArten Lastschriftart => _beleg.AbwLastschriftart != LastschriftArten.Keine
            ? _beleg.AbwLastschriftart
            : _konto.Lastschriftart;
        public long? SteuerschluesselId
        {
            get => _steuerschluesselId;
            set
            {
                if (_steuerschluesselId != value)
                {
                    _steuerschluesselId = value;
                    RaisePropertyChanged(nameof(SteuerschluesselId));
                }
            }
        }
        public long? SkontoKontoId
        {
            get => _skontoKontoId;
            set
            {
                if (_skontoKontoId != value)
                {
                    _skontoKontoId = value;
                    RaisePropertyChanged(nameof(SkontoKontoId));
                }
            }
        }
        public IPaymentMandantTransferAccount PayingBankAccount
        {
            get => _payingBankAccount;
            set
            {
                if (!ReferenceEquals(_payingBankAccount, value))
                {
                    _payingBankAccount = value;
                    RaisePropertyChanged(nameof(PayingBankAccount));
                }
            }
        }
        public IPaymentTransferAccount TargetTransferAccount { get; set; }
        public ISepaMandat SepaMandat { get; set; }
        /// <summary>
        /// With exactly one detail line its Betrag follows this value, and null falls back to
        /// RemainingAmount. With several lines, nothing changes until ResetPaymentDetails runs. The
        /// discount is not recalculated here.
        /// </summary>
        public decimal? BruttoPaymentAmount
        {
            get => _bruttoPaymentAmount;
            set
            {
                if (_bruttoPaymentAmount != value)
                {
                    _bruttoPaymentAmount = value;
                    RaisePropertyChanged(nameof(BruttoPaymentAmount));
                    RaisePropertyChanged(nameof(NettoPaymentAmount));

                    if (DetailedPaymentItems.Count == 1)
                    {
                        DetailedPaymentItems[0].Betrag = BruttoPaymentAmount ?? RemainingAmount;
                    }
                }
            }
        }

        /// <summary>
        /// Records which discount value was entered last; the other value is derived from it.
        /// </summary>
        public SkontoEditType DiscountType { get; private set; } = SkontoEditType.None;
        public decimal? DiscountAmount
        {
            get => _discountAmount;
            set
            {
                if (_discountAmount != value)
                {
                    _discountAmount = value;
                    // The percentage is derived to three decimals, e.g. an amount of 2 on a gross
                    // amount of 150 gives 1.333. It becomes null when the gross amount is null or
                    // zero. Writing the field directly avoids re-entering the DiscountPercentage
                    // setter.
                    _discountPercentage = BruttoPaymentAmount != null && BruttoPaymentAmount != 0 && DiscountAmount != null
                        ? Math.Round(DiscountAmount.Value * 100 / BruttoPaymentAmount.Value, 3, MidpointRounding.AwayFromZero)
                        : (decimal?)null;

                    // DiscountType records which value was entered last: Amount means the
                    // amount, Percentage the percentage, and clearing either sets None.
                    DiscountType = _discountAmount != null ? SkontoEditType.Amount : SkontoEditType.None;

                    RaisePropertyChanged(nameof(DiscountAmount));
                    RaisePropertyChanged(nameof(DiscountPercentage));
                    RaisePropertyChanged(nameof(NettoPaymentAmount));
                }
            }
        }
        public decimal? DiscountPercentage
        {
            get => _discountPercentage;
            set
            {
                if (_discountPercentage != value)
                {
                    _discountPercentage = value;
                    // The amount is derived to two decimals, e.g. 2% of 150 gives 3.00 and 1.333%
                    // of 150 gives 2.00. The field is written directly so the DiscountAmount
                    // setter does not recompute the percentage.
                    _discountAmount = BruttoPaymentAmount != null && DiscountPercentage!=null
                        ? Math.Round((BruttoPaymentAmount.Value * DiscountPercentage.Value)/100, 2, MidpointRounding.AwayFromZero)
                        : (decimal?)null;

                    DiscountType = _discountPercentage != null ? SkontoEditType.Percentage : SkontoEditType.None;

                    RaisePropertyChanged(nameof(DiscountPercentage));
                    RaisePropertyChanged(nameof(DiscountAmount));
                    RaisePropertyChanged(nameof(NettoPaymentAmount));
                }
            }
        }
        
        /// <summary>
        /// Null whenever the gross amount is null; a missing discount counts as zero, e.g. 150 - 3
        /// = 147.
        /// </summary>
        public decimal? NettoPaymentAmount => BruttoPaymentAmount - (DiscountAmount ?? decimal.Zero);

        public string CustomNoteToPayee
        {
            get => _customNoteToPayee;
            set
            {
                if (_customNoteToPayee != value)
                {
                    _customNoteToPayee = value;
                    RaisePropertyChanged(nameof(CustomNoteToPayee));
                }
            }
        }

        public DateTime? CustomExecutionDate
        {
            get => _customExecutionDate;
            set
            {
                if (_customExecutionDate != value)
                {
                    _customExecutionDate = value;
                    RaisePropertyChanged(nameof(CustomExecutionDate));
                }
            }
        }

        /// <summary>
        /// True only for a positive bank ID that is absent from the account's own bank connections
        /// and not yet matched by the assigned alternative. The caller must then set
        /// SelectedBankverbindung before the getters that depend on it work.
        /// </summary>
        public bool IsLoadingAlternativeBankverbindungRequired
        {
            get
            {
                if (AlternativeBankverbindungId > 0
                    && _konto.Bankverbindungen.All(x => x.Id != AlternativeBankverbindungId))
                {
                    return _alternativeBankverbindung?.Id != AlternativeBankverbindungId;
                }

                return false;
            }
        }

        /// <summary>
        /// Unlike the bank connection check, the account's data is not consulted here: any positive
        /// mandate ID needs a matching assigned mandate.
        /// </summary>
        public bool IsLoadingAlternativeSepaMandatRequired
        {
            get
            {
                if (AlternativeSepaMandatId > 0)
                {
                    return _alternativeSepaMandat?.Id != AlternativeSepaMandatId;
                }

                return false;
            }
        }

        private Bankverbindung _alternativeBankverbindung;

        public Bankverbindung SelectedBankverbindung
        {
            get
            {
                // Throws rather than silently returning the account default for a bank ID it
                // cannot resolve.
                if (IsLoadingAlternativeBankverbindungRequired)
                {
                    throw new InvalidOperationException(
                        $"Wenn am Oposbeleg eine Bankverbindung zugeordnet ist, die nicht im Oposkonto definiert ist, muss dieses vorab gesetzt werden, bevor darauf zugegriffen werden kann. ({nameof(IsLoadingAlternativeBankverbindungRequired)})");
                }

                // Lookup order: the assigned alternative when the ID is positive, then the
                // account's bank connection with that ID, then the account default. A null ID
                // matches no entry, so it ends at the default.
                return (AlternativeBankverbindungId > 0
                           ? _alternativeBankverbindung
                           : null)
                       ?? _konto.Bankverbindungen.FirstOrDefault(
                           x => x.Id == AlternativeBankverbindungId)
                       ?? _konto.DefaultBankverbindung;
            }
            // Stores the value without checking its Id or raising notifications; the loading check
            // compares it with AlternativeBankverbindungId afterwards.
            set { _alternativeBankverbindung = value; }
        }
        
        private SepaMandat _alternativeSepaMandat;

        public SepaMandat SelectedSepaMandat
        {
            get
            {
                if (IsLoadingAlternativeSepaMandatRequired)
                {
                    throw new InvalidOperationException(
                        $"Wenn ein individuell ausgewähltes Sepamandat verwendet werden soll, muss dieses vorab gesetzt werden, bevor darauf zugegriffen werden kann. ({nameof(IsLoadingAlternativeSepaMandatRequired)})");
                }

                // After the loading check, a positive ID guarantees the assigned mandate carries
                // that ID. Otherwise the selected bank connection's standard mandate is used.
                if (AlternativeSepaMandatId > 0)
                {
                    return _alternativeSepaMandat;
                }

                return SelectedBankverbindung?.StandardSepaMandat;
            }
            set { _alternativeSepaMandat = value; }
        }

        public bool UseCustomPaymentLayout { get; set; }
        /// <summary>
        /// Reports where the bank connection comes from: the document's alternative ID when set,
        /// otherwise the account.
        /// </summary>
        public string BankverbindungSourceName => _beleg.AlternativeBankAccountId == null
            ? "OPOS-Konto"
            : "Zahlungsbeleg";

        public long? AlternativeBankverbindungId
        {
            get => _beleg.AlternativeBankAccountId;
            set
            {
                // A changed bank ID also clears the mandate ID, so SelectedSepaMandat falls back
                // to the new bank connection's standard mandate. An assigned bank connection with
                // a different Id is dropped, which can make loading required again.
                if (_beleg.AlternativeBankAccountId != value)
                {
                    _beleg.AlternativeBankAccountId = value;
                    _beleg.AlternativeSepaMandatId = null;

                    RaisePropertyChanged(nameof(AlternativeBankverbindungId));
                    RaisePropertyChanged(nameof(AlternativeSepaMandatId));
                    RaisePropertyChanged(nameof(SelectedBankverbindung));
                    RaisePropertyChanged(nameof(BankverbindungSourceName));
                    RaisePropertyChanged(nameof(HasValidBankverbindung));

                    if (_alternativeBankverbindung != null
                        && _alternativeBankverbindung.Id != value)
                    {
                        _alternativeBankverbindung = null;
                    }
                }
            }
        }

        public long? AlternativeSepaMandatId
        {
            get => _beleg.AlternativeSepaMandatId;
            set
            {
                if (_beleg.AlternativeSepaMandatId != value)
                {
                    _beleg.AlternativeSepaMandatId = value;
                    RaisePropertyChanged(nameof(AlternativeSepaMandatId));

                    // An assigned mandate that no longer matches the ID is dropped, so
                    // IsLoadingAlternativeSepaMandatRequired reports true for a new positive ID.
                    if (_alternativeSepaMandat != null
                        && _alternativeSepaMandat.Id != value)
                    {
                        _alternativeSepaMandat = null;
                    }
                }
            }
        }

        /// <summary>
        /// Requires an IBAN that passes IsIban(false), and then either a German IBAN with a blank
        /// BIC or a BIC that passes IsBic. For example, a DE IBAN without a BIC is valid, but an FR
        /// IBAN needs a valid BIC. It reads SelectedBankverbindung, so it throws while loading is
        /// required.
        /// </summary>
        public bool HasValidBankverbindung =>
            SelectedBankverbindung != null
            && SelectedBankverbindung.IBAN.IsIban(false)
            && (((SelectedBankverbindung.IBAN?.StartsWith("DE", StringComparison.OrdinalIgnoreCase) ?? false)
                 && string.IsNullOrWhiteSpace(SelectedBankverbindung.BankBIC))
                || SelectedBankverbindung.BankBIC.IsBic());

        /// <summary>
        /// Uses the OPOS account name when the bank connection has no account holder.
        /// </summary>
        public string AccountOwner => string.IsNullOrWhiteSpace(SelectedBankverbindung?.Kontoinhaber)
            ? OposName
            : SelectedBankverbindung?.Kontoinhaber;

        public decimal GetDiscountPercentage(int days)
        {
            return _konto.PaymentDiscounts.GetDiscountPercentage(days);
        }

        public decimal GetDiscountPercentage(DateTime executionDate)
        {
            // The day count is truncated by the cast, e.g. 10.5 days after the document date
            // counts as 10.
            return _konto.PaymentDiscounts.GetDiscountPercentage((int)(executionDate - BelegDate).TotalDays);
        }

        public DateTime GetDiscountDate(DateTime executionDate)
        {
            // An explicit discount date on the document wins; otherwise the document date plus the
            // discount days returned by the account's discount terms for the elapsed days.
            return DiscountDate ?? BelegDate.Date.AddDays(_konto.PaymentDiscounts.GetMaxDiscountDays((int)(executionDate - BelegDate).TotalDays));
        }

        /// <summary>
        /// Only a non-zero gross amount counts as assigned; null and 0 both mean unassigned.
        /// </summary>
        public bool IsAssigned => BruttoPaymentAmount.HasValue && BruttoPaymentAmount.Value != decimal.Zero;

        public void SetBankverbindungForAllBelegs(long? bankverbindungId)
        {
            // This item goes through its setter and raises notifications. The other documents of
            // the shared account get the ID written directly, without notifications or the mandate
            // reset.
            AlternativeBankverbindungId = bankverbindungId;
            _konto.Belege.ForEach(x => x.AlternativeBankAccountId = bankverbindungId);
        }

        public void RemovePaymentInformation()
        {
            // The amounts are cleared first so that ResetPaymentDetails falls back to
            // RemainingAmount and stops before splitting any discount. Clearing DiscountAmount
            // also nulls the percentage and sets DiscountType to None.
            PayingBankAccount = null;
            BruttoPaymentAmount = null;
            DiscountAmount = null;

            ResetPaymentDetails();
        }

        public void ResetPaymentDetails()
        {
            // Rebuilds the detail lines from the bookings each time, so manual edits to the detail
            // lines are discarded.
            DetailedPaymentItems.Clear();
            DetailedPaymentItems.AddRange(PaymentPreviewDetailsItem.CreateDefaultFromBuchungen(OposBelegBuchungen));

            // Without a gross amount, the whole remaining amount is distributed.
            var payAmount = BruttoPaymentAmount ?? RemainingAmount;

            if (DetailedPaymentItems.Count == 0)
            {
                DetailedPaymentItems.Add(new PaymentPreviewDetailsItem
                {
                    Betrag = payAmount
                });
            }
            else if (DetailedPaymentItems.Count == 1)
            {
                DetailedPaymentItems[0].Betrag = payAmount;
                // With a single line, the tax key is taken from the line into this item. The line
                // keeps its own discount account unless that is zero, in which case this item's
                // SkontoKontoId fills it when set.
                SteuerschluesselId = DetailedPaymentItems[0].SteuerschluesselId;
                DetailedPaymentItems[0].SkontoKontoId = DetailedPaymentItems[0].SkontoKontoId != default(long)
                    ? DetailedPaymentItems[0].SkontoKontoId
                    : SkontoKontoId ?? DetailedPaymentItems[0].SkontoKontoId;
            }
            else
            {
                // The splitter receives each line's current Betrag together with a setter, then
                // CalcAndSetValues writes shares of payAmount back to two decimals.
                var calculator = new Common.OsTools.Math.ValueSplitter();
                DetailedPaymentItems.ForEach(x => calculator.AddPartialValue(x.Betrag, y => x.Betrag = y));
                calculator.CalcAndSetValues(payAmount, 2);
            }

            var discountAmount = DiscountAmount ?? decimal.Zero;

            // Without a discount, the lines keep whatever DiscountAmount the defaults gave them.
            if (discountAmount == decimal.Zero)
            {
                return;
            }

            if (DetailedPaymentItems.Count == 1)
            {
                DetailedPaymentItems[0].DiscountAmount = discountAmount;
            }
            else if (DetailedPaymentItems.Count > 1)
            {
                // The discount is split over the Betrag values already rescaled above, so the pay
                // amount must be distributed before this step.
                var calculator = new Common.OsTools.Math.ValueSplitter();
                DetailedPaymentItems.ForEach(x => calculator.AddPartialValue(x.Betrag, y => x.DiscountAmount = y));
                calculator.CalcAndSetValues(discountAmount, 2);
            }
        }

        public static IEnumerable<PaymentPreviewDataItem> CreateFromOposKonto(PreviewOposKonto konto)
        {
            // The sequence is lazy, so each enumeration creates new items, all sharing the same
            // account instance.
            return konto.Belege.Select(item => new PaymentPreviewDataItem(konto, item));
        }

        public void Refresh(OposBelegErfassungsInfo info)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));

            _beleg.Refresh(info);
        }

        public void Refresh(PreviewOposKonto konto)
        {
            // Ignores a null account or one with another Id, so only data for the same account is
            // merged.
            if (konto == null || _konto.Id != konto.Id)
            {
                return;
            }

            _konto.RefreshWith(konto);
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        IPaymentMandantTransferAccount IEditablePaymentItem.PayingBankAccount
        {
            get => PayingBankAccount;
            set => PayingBankAccount = value;
        }
        IPaymentMandantTransferAccount IPaymentItem.MandantTransferAccount => PayingBankAccount;

        private IPaymentTransferAccount _targetTransferAccount;
        private long _targetTransferAccountId;
        /// <summary>
        /// Built from SelectedBankverbindung and cached by its Id. The object is rebuilt only when
        /// the selected Id differs from the cached one, and the getter returns null when no bank
        /// connection is selected.
        /// </summary>
        IPaymentTransferAccount IPaymentItem.TargetTransferAccount =>
            SelectedBankverbindung == null
                ? null
                : _targetTransferAccount != null && _targetTransferAccountId == SelectedBankverbindung.Id
                    ? _targetTransferAccount
                    : (IPaymentTransferAccount) (_targetTransferAccount = new BankPaymentTransferAccount
                    {
                        Id = (_targetTransferAccountId = SelectedBankverbindung.Id),
                        AccountNumber = SelectedBankverbindung.Kontonummer,
                        AccountOwner = AccountOwner,
                        BankIdentifierCode = SelectedBankverbindung.BankBIC,
                        BankName = SelectedBankverbindung.BankName,
                        InternationalBankAccountNumber = SelectedBankverbindung.IBAN
                    });

        private ISepaMandat _sepaMandat;
        private long _sepaMandatId;
        /// <summary>
        /// Cached by mandate Id in the same way. BankAccount comes from the target transfer account
        /// and is null unless that account implements IPaymentTransferBankAccount.
        /// </summary>
        ISepaMandat IPaymentItem.SepaMandat
        {
            get
            {
                if (SelectedSepaMandat == null)
                {
                    return null;
                }

                if (_sepaMandat != null && _sepaMandatId == SelectedSepaMandat.Id)
                {
                    return _sepaMandat;
                }

                _sepaMandatId = SelectedSepaMandat.Id;
                _sepaMandat = new SepaPaymentMandat
                {
                    BankAccount = ((IPaymentItem) this).TargetTransferAccount as IPaymentTransferBankAccount,
                    SequenceType = SelectedSepaMandat.SequenceType,
                    MandatsReferenz = SelectedSepaMandat.MandatsReferenz,
                    DateOfSignatur = SelectedSepaMandat.DatumSignatur
                };
                return _sepaMandat;
            }
        }

        IPaymentTarget IPaymentItem.Target => OposKonto;
        /// <summary>
        /// Null amounts are exposed to payment consumers as zero.
        /// </summary>
        decimal IPaymentItem.BruttoPaymentAmount => BruttoPaymentAmount ?? decimal.Zero;
        decimal IPaymentItem.NettoPaymentAmount => NettoPaymentAmount ?? decimal.Zero;
    }
}

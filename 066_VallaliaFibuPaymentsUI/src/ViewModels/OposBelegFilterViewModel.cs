/*
 * Holds the filter choices for the Opos document list: list type, payment state, a tag text, an
 * account-number range and an amount range. Every setter stores the new value and calls
 * OnPropertyChanged only when it differs from the stored one, so assigning the same value again
 * raises no notification. The class does not filter anything itself; it only exposes the command
 * handed to its constructor as ApplyFilterCommand.
 */
using System.Windows.Input;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Rechnungswesen;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    internal class OposBelegFilterViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// The nullable fields start as null, so a new filter has no tag, account range or amount
        /// range set.
        /// </summary>
        private OposListType _listType;
        private OposPaymentState _paymentState;
        private string? _tag;
        private ulong? _oposAccountFrom;
        private ulong? _oposAccountTo;
        private decimal? _amountFrom;
        private decimal? _amountTo;

        #endregion

        /// <summary>
        /// A null command leaves ApplyFilterCommand null; its setter is private and it is assigned
        /// only here. The defaults go through the property setters, so a notification is raised
        /// only if a default differs from the field's initial enum value.
        /// </summary>
        public OposBelegFilterViewModel(ICommand? applyFilterCommand)
        {
            ApplyFilterCommand = applyFilterCommand;
            ListType = OposListType.Personenkonten;
            PaymentState = OposPaymentState.OnlyOpen;
        }

        #region Commands

        public ICommand? ApplyFilterCommand { get; private set; }

        #endregion

        public OposListType ListType
        {
            get => _listType;
            set
            {
                if (_listType != value)
                {
                    _listType = value;
                    OnPropertyChanged(nameof(ListType));
                }
            }
        }

        public OposPaymentState PaymentState
        {
            get => _paymentState;
            set
            {
                if (_paymentState != value)
                {
                    _paymentState = value;
                    OnPropertyChanged(nameof(PaymentState));
                }
            }
        }

        public string? Tag
        {
            get => _tag;
            set
            {
                if (_tag != value)
                {
                    _tag = value;
                    OnPropertyChanged(nameof(Tag));
                }
            }
        }

        /// <summary>
        /// From and To are stored independently and nothing in this class compares them, so either
        /// bound can be set alone or left null.
        /// </summary>
        public ulong? OposAccountFrom
        {
            get => _oposAccountFrom;
            set
            {
                if (_oposAccountFrom != value)
                {
                    _oposAccountFrom = value;
                    OnPropertyChanged(nameof(OposAccountFrom));
                }
            }
        }

        public ulong? OposAccountTo
        {
            get => _oposAccountTo;
            set
            {
                if (_oposAccountTo != value)
                {
                    _oposAccountTo = value;
                    OnPropertyChanged(nameof(OposAccountTo));
                }
            }
        }

        public decimal? AmountFrom
        {
            get => _amountFrom;
            set
            {
                if (_amountFrom != value)
                {
                    _amountFrom = value;
                    OnPropertyChanged(nameof(AmountFrom));
                }
            }
        }

        public decimal? AmountTo
        {
            get => _amountTo;
            set
            {
                if (_amountTo != value)
                {
                    _amountTo = value;
                    OnPropertyChanged(nameof(AmountTo));
                }
            }
        }

        /// <summary>
        /// Returns null for every column name, so this view model reports no per-column message
        /// through the base indexer.
        /// </summary>
        public override string? this[string columnName] => null;
    }
}

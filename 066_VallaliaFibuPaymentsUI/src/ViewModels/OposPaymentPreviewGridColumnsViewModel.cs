/*
 * Holds one integer width for each column of a payment preview grid. Each width lives in a private
 * field with an initial value and is exposed through a property. Every setter stores the value and
 * calls the base OnPropertyChanged with its own property name, but only when the new value differs
 * from the stored one. Assigning the same width again therefore raises no notification. No setter
 * checks the range, so zero or negative widths are stored and announced like any other value.
 */
using Vallalia.Core.UI.Framework;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    internal class OposPaymentPreviewGridColumnsViewModel : ViewModelBase
    {
        /// <summary>
        /// Field initializers give every new instance the same starting widths, and a change made
        /// through a setter lasts only for that instance.
        /// </summary>
        private int _columnWidthOposName = 100;

        /// <summary>
        /// This field has no initializer, so the width starts at the int default of 0, while the
        /// other two button columns start at 30.
        /// </summary>
        private int _columnWidthBankAccountButton;
        private int _columnWidthAttachmentButton = 30;
        private int _columnWidthInformationButton = 30;


        /// <summary>
        /// Date columns start at 80, and number and amount columns at 100.
        /// </summary>
        private int _columnWidthBelegNumber = 100;
        private int _columnWidthBelegDate = 80;
        private int _columnWidthPaymentDate = 80;
        private int _columnWidthDiscountDate = 80;
        private int _columnWidthBelegAmount = 100;
        /// <summary>
        /// ColumnWidthPayingBankAccount and ColumnWidthPaymentText start widest, at 150.
        /// </summary>
        private int _columnWidthPayingBankAccount = 150;
        private int _columnWidthDiscountPercentage = 80;
        private int _columnWidthDiscountAmount = 100;
        private int _columnWidthPayingBrutto = 100;
        private int _columnWidthPayingNetto = 100;
        private int _columnWidthSteuerschluessel = 40;
        private int _columnWidthExecutionDate = 80;
        private int _columnWidthPaymentText = 150;


        public int ColumnWidthOposName
        {
            get => _columnWidthOposName;
            set
            {
                // Equality guard: on a fresh instance, setting 120 stores it and raises once,
                // while setting 120 a second time returns without raising anything.
                if (_columnWidthOposName != value)
                {
                    _columnWidthOposName = value;
                    // nameof ties the raised name to this property, so listeners that filter by
                    // name see it, and the name stays correct if the property is renamed.
                    OnPropertyChanged(nameof(ColumnWidthOposName));
                }
            }
        }

        /// <summary>
        /// Because the field starts at 0, assigning 0 raises nothing. The first nonzero value is
        /// the first assignment that notifies.
        /// </summary>
        public int ColumnWidthBankAccountButton
        {
            get => _columnWidthBankAccountButton;
            set
            {
                if (_columnWidthBankAccountButton != value)
                {
                    _columnWidthBankAccountButton = value;
                    OnPropertyChanged(nameof(ColumnWidthBankAccountButton));
                }
            }
        }

        /// <summary>
        /// Same guarded pattern as the other properties, with a starting value of 30.
        /// </summary>
        public int ColumnWidthAttachmentButton
        {
            get => _columnWidthAttachmentButton;
            set
            {
                if (_columnWidthAttachmentButton != value)
                {
                    _columnWidthAttachmentButton = value;
                    OnPropertyChanged(nameof(ColumnWidthAttachmentButton));
                }
            }
        }
        public int ColumnWidthInformationButton
        {
            get => _columnWidthInformationButton;
            set
            {
                if (_columnWidthInformationButton != value)
                {
                    _columnWidthInformationButton = value;
                    OnPropertyChanged(nameof(ColumnWidthInformationButton));
                }
            }
        }

        /// <summary>
        /// A property only notifies for its own name, so changing one width never triggers updates
        /// for sibling width properties.
        /// </summary>
        public int ColumnWidthBelegNumber
        {
            get => _columnWidthBelegNumber;
            set
            {
                if (_columnWidthBelegNumber != value)
                {
                    _columnWidthBelegNumber = value;
                    OnPropertyChanged(nameof(ColumnWidthBelegNumber));
                }
            }
        }

        public int ColumnWidthBelegDate
        {
            get => _columnWidthBelegDate;
            set
            {
                if (_columnWidthBelegDate != value)
                {
                    _columnWidthBelegDate = value;
                    OnPropertyChanged(nameof(ColumnWidthBelegDate));
                }
            }
        }

        public int ColumnWidthPaymentDate
        {
            get => _columnWidthPaymentDate;
            set
            {
                if (_columnWidthPaymentDate != value)
                {
                    _columnWidthPaymentDate = value;
                    OnPropertyChanged(nameof(ColumnWidthPaymentDate));
                }
            }
        }

        public int ColumnWidthDiscountDate
        {
            get => _columnWidthDiscountDate;
            set
            {
                if (_columnWidthDiscountDate != value)
                {
                    _columnWidthDiscountDate = value;
                    OnPropertyChanged(nameof(ColumnWidthDiscountDate));
                }
            }
        }

        public int ColumnWidthBelegAmount
        {
            get => _columnWidthBelegAmount;
            set
            {
                if (_columnWidthBelegAmount != value)
                {
                    _columnWidthBelegAmount = value;
                    OnPropertyChanged(nameof(ColumnWidthBelegAmount));
                }
            }
        }

        /// <summary>
        /// The guard compares only the stored int. A value that is far outside any usable width
        /// still passes through and is announced.
        /// </summary>
        public int ColumnWidthPayingBankAccount
        {
            get => _columnWidthPayingBankAccount;
            set
            {
                if (_columnWidthPayingBankAccount != value)
                {
                    _columnWidthPayingBankAccount = value;
                    OnPropertyChanged(nameof(ColumnWidthPayingBankAccount));
                }
            }
        }

        /// <summary>
        /// The starting value of 80 matches the date columns, although this column holds a
        /// percentage.
        /// </summary>
        public int ColumnWidthDiscountPercentage
        {
            get => _columnWidthDiscountPercentage;
            set
            {
                if (_columnWidthDiscountPercentage != value)
                {
                    _columnWidthDiscountPercentage = value;
                    OnPropertyChanged(nameof(ColumnWidthDiscountPercentage));
                }
            }
        }

        public int ColumnWidthDiscountAmount
        {
            get => _columnWidthDiscountAmount;
            set
            {
                if (_columnWidthDiscountAmount != value)
                {
                    _columnWidthDiscountAmount = value;
                    OnPropertyChanged(nameof(ColumnWidthDiscountAmount));
                }
            }
        }

        public int ColumnWidthPayingBrutto
        {
            get => _columnWidthPayingBrutto;
            set
            {
                if (_columnWidthPayingBrutto != value)
                {
                    _columnWidthPayingBrutto = value;
                    OnPropertyChanged(nameof(ColumnWidthPayingBrutto));
                }
            }
        }

        public int ColumnWidthPayingNetto
        {
            get => _columnWidthPayingNetto;
            set
            {
                if (_columnWidthPayingNetto != value)
                {
                    _columnWidthPayingNetto = value;
                    OnPropertyChanged(nameof(ColumnWidthPayingNetto));
                }
            }
        }

        /// <summary>
        /// The default of 40 is the smallest starting width outside the button columns. No lower
        /// bound exists, so setting -5 stores -5 and raises a notification.
        /// </summary>
        public int ColumnWidthSteuerschluessel
        {
            get => _columnWidthSteuerschluessel;
            set
            {
                if (_columnWidthSteuerschluessel != value)
                {
                    _columnWidthSteuerschluessel = value;
                    OnPropertyChanged(nameof(ColumnWidthSteuerschluessel));
                }
            }
        }

        public int ColumnWidthExecutionDate
        {
            get => _columnWidthExecutionDate;
            set
            {
                if (_columnWidthExecutionDate != value)
                {
                    _columnWidthExecutionDate = value;
                    OnPropertyChanged(nameof(ColumnWidthExecutionDate));
                }
            }
        }

        /// <summary>
        /// Last width property. Its setter works like all the others: compare, store, then raise
        /// once per actual change.
        /// </summary>
        public int ColumnWidthPaymentText
        {
            get => _columnWidthPaymentText;
            set
            {
                if (_columnWidthPaymentText != value)
                {
                    _columnWidthPaymentText = value;
                    OnPropertyChanged(nameof(ColumnWidthPaymentText));
                }
            }
        }

        /// <summary>
        /// Returns null for every column name, whatever the stored widths are, including widths of
        /// zero or below.
        /// </summary>
        public override string this[string columnName] => null;
    }
}

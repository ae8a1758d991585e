/*
 * Keeps the widths of six columns of the Opos document grid as bindable integers, each with a
 * fixed starting value: 100 for the document number and both amount columns, 80 for the three date
 * columns. Each setter stores a new width and calls OnPropertyChanged only when the value really
 * changes, so a view writing back an unchanged width causes no notification. The setters apply no
 * range check; any int, including zero or a negative number, is stored as given.
 */
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    internal class OposBelegGridColumnsViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// These initial values are what a new instance reports until a setter assigns another
        /// width.
        /// </summary>
        private int _columnWidthBelegNumber = 100;
        private int _columnWidthBelegDate = 80;
        private int _columnWidthPaymentDate = 80;
        private int _columnWidthDiscountDate = 80;
        private int _columnWidthBelegAmount = 100;
        private int _columnWidthRemainingAmount = 100;

        #endregion

        #region Properties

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

        public int ColumnWidthRemainingAmount
        {
            get => _columnWidthRemainingAmount;
            set
            {
                if (_columnWidthRemainingAmount != value)
                {
                    _columnWidthRemainingAmount = value;
                    OnPropertyChanged(nameof(ColumnWidthRemainingAmount));
                }
            }
        }

        #endregion

        #region Indexer

        /// <summary>
        /// Every column name yields null, so no per-column message comes from this view model.
        /// </summary>
        public override string? this[string columnName] => null;

        #endregion
    }
}

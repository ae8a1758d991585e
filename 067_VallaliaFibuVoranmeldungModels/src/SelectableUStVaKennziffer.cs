using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    /// <summary>
    /// A manually editable box of the VAT return that the user ticks per reporting period (see
    /// <see cref="UStVaZeilen.GetManualEditableKennziffern"/>); the UStVA counterpart of
    /// <see cref="SelectableZMKennziffer"/>.
    /// </summary>
    [Serializable]
    public class SelectableUStVaKennziffer : INotifyPropertyChanged
    {
        bool _isSelected;
        private bool _editable = false;
        private bool _showInfoIcon;
        private string _infoText;

        [Obsolete("Wird nur wegen dem JsonSerializer.Deserialize benötigt", true)]
        public SelectableUStVaKennziffer()
        { }

        public SelectableUStVaKennziffer(UStVaKennziffer uStVaKennziffer)
        {
            Kennziffer = uStVaKennziffer;
        }

        public UStVaKennziffer Kennziffer { get; }

        /// <summary>
        /// While set, a change of <see cref="IsSelected"/> raises no PropertyChanged, so handlers that
        /// react to a selection (moving the deduction of the extension to another period) don't run
        /// for a reset made by such a handler itself.
        /// </summary>
        public bool IgnoreSelectedChanged { get; set; }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    if (!IgnoreSelectedChanged)
                    {
                        NotifyPropertyChanged();
                    }
                }
            }
        }

        public bool Editable
        {
            get
            {
                return _editable;
            }
            set
            {
                if (_editable != value)
                {
                    _editable = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool ShowInfoIcon
        {
            get
            {
                return _showInfoIcon;
            }
            set
            {
                if (_showInfoIcon != value)
                {
                    _showInfoIcon = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string InfoText
        {
            get
            {
                return _infoText;
            }
            set
            {
                if (_infoText != value)
                {
                    _infoText = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Sets the flag without raising PropertyChanged.
        /// </summary>
        public void SetSelected(bool selected)
        {
            _isSelected = selected;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

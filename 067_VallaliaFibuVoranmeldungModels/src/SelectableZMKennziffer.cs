/*
 * Wraps one ZMKennziffer together with view state: whether it is selected, whether it may be
 * edited, and whether an info icon with its text is shown. Each property setter stores a new value
 * and raises PropertyChanged only when the value actually differs. SetSelected is the one path
 * that changes selection silently. The parameterless constructor exists only for deserialization
 * and leaves Kennziffer null.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    [Serializable]
    public class SelectableZMKennziffer : INotifyPropertyChanged
    {
        bool _isSelected;
        private bool _editable = false;
        private bool _showInfoIcon;
        private string _infoText;

        /// <summary>
        /// With error set to true, any direct call in code fails to compile, while reflection-based
        /// deserializers can still reach it.
        /// </summary>
        [Obsolete("Wird nur wegen dem JsonSerializer.Deserialize benötigt", true)]
        public SelectableZMKennziffer()
        { }

        public SelectableZMKennziffer(ZMKennziffer uStVaKennziffer)
        {
            Kennziffer = uStVaKennziffer;
        }

        /// <summary>
        /// Get-only, so it is fixed by the constructor and cannot be changed after construction.
        /// </summary>
        public ZMKennziffer Kennziffer { get; }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Skipping equal values stops redundant change events from reaching bound
                // listeners.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    NotifyPropertyChanged();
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
                // String inequality compares contents, so assigning equal text raises no event.
                if (_infoText != value)
                {
                    _infoText = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public void SetSelected(bool selected)
        {
            // Sets the field directly, bypassing IsSelected, so subscribers are not notified of
            // this change.
            _isSelected = selected;
        }

        // NotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name. With no subscribers, the
        /// null-conditional call does nothing.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

using System.ComponentModel;

namespace DrariRia.Import
{
    /// <summary>
    /// Represents the view model for the <see cref="PersonenAbgleichForm" />.
    /// </summary>
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    class PersonenAbgleichViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults to false, so the confirmation checkbox starts unchecked and the sync button
        /// starts disabled.
        /// </summary>
        bool _warnhinweisCheck;

        /// <summary>
        /// Gets or sets a value indicating whether the user has confirmed the warning.
        /// </summary>
        public bool WarnhinweisCheck
        {
            get => _warnhinweisCheck;
            set
            {
                // Returns early on an unchanged value, so a binding writing the same value back
                // raises no further PropertyChanged event.
                if (_warnhinweisCheck == value)
                {
                    return;
                }

                _warnhinweisCheck = value;
                OnPropertyChanged(nameof(WarnhinweisCheck));
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers, no event is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}

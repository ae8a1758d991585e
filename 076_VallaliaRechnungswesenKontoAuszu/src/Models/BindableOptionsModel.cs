using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    /// <summary>
    /// Base of the statement manager's options page model (OptionsModel): change notification for
    /// the bound settings and the page's visibility, which FormsControl binds as "IsVisible".
    /// </summary>
    public abstract class BindableOptionsModel : INotifyPropertyChanged
    {
        private bool _isVisible;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// True while the options page is shown over the statement view.
        /// </summary>
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (_isVisible == value) return;
                _isVisible = value;
                OnPropertyChanged();
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

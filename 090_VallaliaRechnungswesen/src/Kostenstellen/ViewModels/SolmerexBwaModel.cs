namespace Vallalia.Rechnungswesen.Kostenstellen.ViewModels
{
    using System.ComponentModel;
    using Vallalia.Data;

    /// <summary>
    /// Die Auswertung im Kostenstellen-Fenster: der ausgewählte Eintrag (Position oder Konto) und die Kostenstelle/der
    /// Kostenträger von Quelle und Ziel, für die die Werte gezeigt werden.
    /// </summary>
    internal class SolmerexBwaModel : INotifyPropertyChanged
    {
        private ISearchResult? selectedItem;
        private (long? Kostenstelle, long? Kostentraeger) quelleSettings;
        private (long? Kostenstelle, long? Kostentraeger) zielSettings;

        public ISearchResult? SelectedItem
        {
            get => selectedItem;
            set
            {
                if (selectedItem != value)
                {
                    selectedItem = value;
                    OnPropertyChanged(nameof(SelectedItem));
                }
            }
        }

        public (long? Kostenstelle, long? Kostentraeger) QuelleSettings
        {
            get => quelleSettings;
            set
            {
                if (quelleSettings != value)
                {
                    quelleSettings = value;
                    OnPropertyChanged(nameof(QuelleSettings));
                }
            }
        }

        public (long? Kostenstelle, long? Kostentraeger) ZielSettings
        {
            get => zielSettings;
            set
            {
                if (zielSettings != value)
                {
                    zielSettings = value;
                    OnPropertyChanged(nameof(ZielSettings));
                }
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// The options of the account sheet for the open client, read from and written to the client's options
    /// through the data model.
    /// </summary>
    internal sealed class OptionsModel : INotifyPropertyChanged
    {
        private readonly IDataModel _dataModel;

        public OptionsModel(IDataModel dataModel)
        {
            _dataModel = dataModel;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The sheet of the client; set by ApplicationModel once both exist.</summary>
        public KontoblattModel KontoblattModel { get; set; }

        // guess: each option is stored under its property name, with false as the default.

        /// <summary>Accounts are loaded without their opening balance and year figures (many personal accounts).</summary>
        public bool DebitorenKreditorenNichtVorladen
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>The account tree also lists accounts without a balance.</summary>
        public bool KontoTreeviewWithSaldo0
        {
            get => Get();
            set => Set(value);
        }

        public bool AbgestimmteErfassungenAusblenden
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>The reconciliation marks are loaded only once reconciling starts.</summary>
        public bool AbstimmkennzeichenNichtVorladen
        {
            get => Get();
            set => Set(value);
        }

        public bool MultilineErfassungstexte
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>The sheet starts with one empty document instead of the last account.</summary>
        public bool StartEmpty
        {
            get => Get();
            set => Set(value);
        }

        private bool Get([CallerMemberName] string key = null) => _dataModel.GetMandantOption(key, false);

        private void Set(bool value, [CallerMemberName] string key = null)
        {
            if (Get(key) == value)
                return;
            _dataModel.SetMandantOption(key, value);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(key));
        }
    }
}

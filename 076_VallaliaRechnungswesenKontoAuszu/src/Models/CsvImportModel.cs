using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Vallalia.Common.Ui.Utils;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Dialogs;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    /// <summary>
    /// Model of the CSV import dialog (ApplicationModel.ShowCsvImportCommand): the import settings
    /// (the built-in presets, all clients' and this client's), a CSV file read with the chosen
    /// settings into the account's statements (075 KamCsvImporter) and saved through the data model,
    /// and the import's log. The first commit has no such class: written from CsvImportDialog and
    /// ApplicationModel.
    /// </summary>
    internal sealed class CsvImportModel : INotifyPropertyChanged, IDigestKeyboard
    {
        private readonly ApplicationModel _applicationModel;
        private readonly BankKonto _konto;
        private KamCsvImportSettings _selectedSettings;
        private CsvImportTabPage _selectedTabPage;
        private string _fileName;
        private ICommand _importCommand;
        private ICommand _saveCommand;
        private ICommand _chooseFileCommand;

        public CsvImportModel(ApplicationModel applicationModel, BankKonto konto)
        {
            _applicationModel = applicationModel;
            _konto = konto;
            var dataModel = applicationModel.DataModel;
            Settings = new ObservableCollection<KamCsvImportSettings>(
                KamCsvImportSettings.GetVallaliaSettings()
                    .Concat(dataModel.LoadCsvImportSettings(true))
                    .Concat(dataModel.LoadCsvImportSettings(false)));
            SelectedSettings = Settings.FirstOrDefault();
            SelectedTabPage = CsvImportTabPage.Import;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The dialog showing this model (it sets itself).
        /// </summary>
        public CsvImportDialog Dialog { get; set; }

        public ObservableCollection<KamCsvImportSettings> Settings { get; }

        public KamCsvImportSettings SelectedSettings
        {
            get => _selectedSettings;
            set { if (_selectedSettings == value) return; _selectedSettings = value; OnPropertyChanged(); }
        }

        public CsvImportTabPage SelectedTabPage
        {
            get => _selectedTabPage;
            set { if (_selectedTabPage == value) return; _selectedTabPage = value; OnPropertyChanged(); }
        }

        public string FileName
        {
            get => _fileName;
            set { if (_fileName == value) return; _fileName = value; OnPropertyChanged(); }
        }

        public ObservableCollection<string> Protokoll { get; } = new ObservableCollection<string>();

        /// <summary>
        /// Settings of this client or of all clients were changed and not saved (the built-in
        /// presets are not saved).
        /// </summary>
        public bool IsChanged => Settings.Any(s => s.Herkunft != KamCsvImportSettingsHerkunft.Vallalia && s.AnyChanged);

        public ICommand ChooseFileCommand => _chooseFileCommand ?? (_chooseFileCommand = new DelegateCommand(o =>
        {
            using (var dlg = new System.Windows.Forms.OpenFileDialog { Filter = "CSV-Dateien (*.csv)|*.csv|Alle Dateien (*.*)|*.*" })
            {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    FileName = dlg.FileName;
            }
        }));

        public ICommand ImportCommand => _importCommand ?? (_importCommand = new DelegateCommand(o => Import()));

        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(o => SaveChangedSettings()));

        /// <summary>
        /// Reads the file with the chosen settings into the account's statements; new transactions
        /// are saved and the account is loaded and matched again. Returns the number imported.
        /// </summary>
        public int Import()
        {
            Protokoll.Clear();
            if (_konto == null || SelectedSettings == null || string.IsNullOrEmpty(FileName))
            {
                Protokoll.Add("Bitte Einstellungen und Datei wählen.");
                return 0;
            }

            var options = _applicationModel.OptionsModel;
            int count;
            List<string> warnings;
            try
            {
                count = KamCsvImporter.ImportCsv(FileName, _applicationModel.DataModel.Wirtschaftsjahr, options.BuchungsDatumStattValuta,
                    options.DeleteUmsaetzeBetrag0, _konto.KamClearingKonto, SelectedSettings, out warnings);
            }
            catch (Exception ex)
            {
                Protokoll.Add(ex.Message);
                SelectedTabPage = CsvImportTabPage.Protokoll;
                return 0;
            }

            foreach (var w in warnings)
                Protokoll.Add(w);
            Protokoll.Add($"{count} Umsätze importiert.");
            if (count > 0)
            {
                _applicationModel.DataModel.SaveImportedData(new[] { _konto.KamClearingKonto }, FileName);
                _applicationModel.CollectStatistics(SelectedSettings.GetStatisticId(), count);
                _applicationModel.ReloadCurrentKonto();
            }
            SelectedTabPage = CsvImportTabPage.Protokoll;
            return count;
        }

        /// <summary>
        /// Saves the changed settings; the saved instances returned replace the ones shown.
        /// </summary>
        public void SaveChangedSettings()
        {
            var changed = Settings.Where(s => s.Herkunft != KamCsvImportSettingsHerkunft.Vallalia && s.AnyChanged).ToArray();
            if (changed.Length == 0) return;
            foreach (var s in changed)
                s.UpdateWert();
            var saved = _applicationModel.DataModel.SaveCsvImportSettings(changed);
            for (var i = 0; i < changed.Length && i < saved.Length; i++)
            {
                var index = Settings.IndexOf(changed[i]);
                if (index >= 0) Settings[index] = saved[i];
                if (SelectedSettings == changed[i]) SelectedSettings = saved[i];
            }
            OnPropertyChanged(nameof(IsChanged));
        }

        public bool DigestCommand(KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.F5)
            {
                Import();
                return true;
            }
            return false;
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

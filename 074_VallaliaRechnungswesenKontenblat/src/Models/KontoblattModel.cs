using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Xps.Packaging;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Models;
using Microsoft.Win32;
using DrariRia;
using Vallalia.Data;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Dialogs;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// The account sheet of one client: the open sheets (one KontoDisplayModel per account, year
    /// and kind of posting), the account kind shown in the tree, the print choices, the favourites
    /// and the busy flag. Not in the first commit; written from its callers.
    /// </summary>
    internal sealed class KontoblattModel : INotifyPropertyChanged, IDisposable, IAmParsing, IDigestKeyboard
    {
        private bool _isBusy;
        private KontoTyp _kontoTyp = KontoTyp.Sachkonten;
        private KontoDisplayModel _currentKonto;
        private bool _printPortrait = true;
        private int _printTeilbuchungen;
        private List<KontoFavorit> _favoriten;

        public KontoblattModel(SystemModel systemModel, OptionsModel options, InfoModel infoModel, string[] args)
        {
            SystemModel = systemModel;
            Options = options;
            InfoModel = infoModel;
            Args = args ?? new string[0];
            // guess: the kind of posting starts as Fibu (1), as the first of the sheet's display types
            Buchungsart = 1;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public SystemModel SystemModel { get; }

        public OptionsModel Options { get; }

        public InfoModel InfoModel { get; }

        public string[] Args { get; }

        /// <summary>Ad banners (AdBannerConverter) are not rebuilt: this stand-in shows none.</summary>
        public bool AdsEnabled => false;

        /// <summary>The folder of the banner images; none without ads.</summary>
        public string AdsFolder => null;

        public IDataModel DataModel => SystemModel.DataModel;

        public Dispatcher Dispatcher => SystemModel.Dispatcher;

        public string MandantName => SystemModel.MandantName;

        /// <summary>The kind of posting (Fibu 1, trade balance 3, tax balance 5) a new sheet opens with.</summary>
        public long Buchungsart { get; set; }

        /// <summary>Temporary files of the print templates, deleted with the model.</summary>
        public List<string> TempFileManager { get; } = new List<string>();

        public ObservableCollection<KontoDisplayModel> TheDocuments { get; } = new ObservableCollection<KontoDisplayModel>();

        public KontoDisplayModel CurrentKonto
        {
            get => _currentKonto;
            set
            {
                if (Equals(value, _currentKonto))
                {
                    return;
                }
                if (_currentKonto != null)
                {
                    _currentKonto.IsActive = false;
                }
                _currentKonto = value;
                if (_currentKonto != null)
                {
                    _currentKonto.IsActive = true;
                }
                OnPropertyChanged(nameof(CurrentKonto));
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (value == _isBusy)
                {
                    return;
                }
                _isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        /// <summary>The kind of accounts (ledger, debtors, creditors) the tree shows.</summary>
        public KontoTyp KontoTyp
        {
            get => _kontoTyp;
            set
            {
                if (value == _kontoTyp)
                {
                    return;
                }
                _kontoTyp = value;
                OnPropertyChanged(nameof(KontoTyp));
            }
        }

        #region Druckoptionen

        public bool PrintPortrait
        {
            get => _printPortrait;
            set { _printPortrait = value; OnPropertyChanged(nameof(PrintPortrait)); OnPropertyChanged(nameof(PrintLandscape)); }
        }

        public bool PrintLandscape
        {
            get => !_printPortrait;
            set => PrintPortrait = !value;
        }

        /// <summary>Split parts in print: 0 as shown, 1 all, 2 none.</summary>
        public bool PrintVisibleTeilbuchungen
        {
            get => _printTeilbuchungen == 0;
            set { if (value) SetPrintTeilbuchungen(0); }
        }

        public bool PrintAllTeilbuchungen
        {
            get => _printTeilbuchungen == 1;
            set { if (value) SetPrintTeilbuchungen(1); }
        }

        public bool PrintNoTeilbuchungen
        {
            get => _printTeilbuchungen == 2;
            set { if (value) SetPrintTeilbuchungen(2); }
        }

        private void SetPrintTeilbuchungen(int art)
        {
            _printTeilbuchungen = art;
            OnPropertyChanged(nameof(PrintVisibleTeilbuchungen));
            OnPropertyChanged(nameof(PrintAllTeilbuchungen));
            OnPropertyChanged(nameof(PrintNoTeilbuchungen));
        }

        #endregion

        #region Konten öffnen

        /// <summary>
        /// Shows the account in a sheet: an open sheet of the same account, year and kind of
        /// posting comes to the front, else a new sheet opens and loads in the background.
        /// </summary>
        public KontoDisplayModel KontoClicked(long buchungsArt, WirtschaftsJahr jahr, KontoNode konto, string sortColumn, ListSortDirection sortDirection,
            DateTime? filterStart = null, DateTime? filterEnde = null, DateTime? anzeigeMonat = null, long? erfassungsId = null, long? erfassungsNummer = null)
        {
            if (jahr == null || konto == null)
            {
                return null;
            }
            var offen = TheDocuments.FirstOrDefault(d => d.Id == konto.Id && d.WirtschaftsJahr.Id == jahr.Id && d.BuchungsArt == buchungsArt);
            if (offen != null)
            {
                offen.ShowBuchung(buchungsArt, erfassungsId, erfassungsNummer, filterStart, filterEnde);
                CurrentKonto = offen;
                return offen;
            }
            var model = new KontoDisplayModel(this, konto, buchungsArt, sortColumn ?? nameof(Buchung.Datum), sortDirection, filterStart, filterEnde, anzeigeMonat, erfassungsId, erfassungsNummer);
            TheDocuments.Add(model);
            CurrentKonto = model;
            IsBusy = true;
            model.ShowBuchung(buchungsArt, erfassungsId, erfassungsNummer, filterStart, filterEnde);
            return model;
        }

        /// <summary>Opens the account from a search result (tree search, favourites); false when the year does not hold it.</summary>
        public bool KontoClicked(WirtschaftsJahr jahr, ISearchResult konto, string sortColumn = null, ListSortDirection sortDirection = ListSortDirection.Ascending)
        {
            if (jahr == null || konto == null || !jahr.EnsureNodeLoaded(konto))
            {
                return false;
            }
            return KontoClicked(Buchungsart, jahr, jahr.ChildNodes.OfType<KontoNode>().FirstOrDefault(k => k.Id == konto.Id), sortColumn, sortDirection) != null;
        }

        /// <summary>Opens the counter account of a posting with the given time filter and selects the posting; false when it is not found.</summary>
        public bool KontoClicked(WirtschaftsJahr jahr, KontoSearchResult konto, string sortColumn, ListSortDirection sortDirection,
            DateTime? filterStart, DateTime? filterEnde, DateTime? anzeigeMonat, long? erfassungsId, long? erfassungsNummer)
        {
            var node = konto == null ? null : jahr.LoadKontoByIdOrNummer(konto.Id, null);
            return KontoClicked(Buchungsart, jahr, node, sortColumn, sortDirection, filterStart, filterEnde, anzeigeMonat, erfassungsId, erfassungsNummer) != null;
        }

        public IList<ISearchResult> SearchKonto(Wirtschaftsjahr wirtschaftsjahr, string searchText, int maxResults, KontoTyp kontoTyp)
        {
            return DataModel.SearchKonto(wirtschaftsjahr, searchText, maxResults,
                kontoTyp == KontoTyp.Sachkonten, kontoTyp == KontoTyp.Debitoren, kontoTyp == KontoTyp.Kreditoren);
        }

        public ISearchResult SearchKontoById(Wirtschaftsjahr wirtschaftsjahr, long id) => DataModel.SearchKontoById(wirtschaftsjahr, id);

        public ISearchResult SearchKontoUnique(Wirtschaftsjahr wirtschaftsjahr, string searchText) => DataModel.SearchKontoUnique(wirtschaftsjahr, searchText);

        public KontoSearchResult LazyKonto(WirtschaftsJahr jahr, long kontoId, Action<KontoSearchResult> setter)
        {
            return DataModel.LazyKonto(jahr.Wirtschaftsjahr, kontoId, setter) as KontoSearchResult;
        }

        public void Error(string caption, Exception exception, string text)
        {
            SystemModel.MainWindow.MsgBox(exception == null ? text : text + Environment.NewLine + exception.Message, caption, MbIcons.Error);
        }

        #endregion

        /// <summary>
        /// Opens the account asked for from outside (client or journal: the url or the start
        /// arguments): by id, else by number, in the year zeitraumId (the default year when 0),
        /// selecting the posting. stichtag is not used by the sheet.
        /// </summary>
        public void ShowKonto(long zeitraumId, long buchungsArt, DateTime? stichtag, DateTime? startDatum, DateTime? endeDatum,
            long kontoId, long kontoNummer, long erfassungsId, long erfassungsNummer)
        {
            var jahr = SystemModel.Wirtschaftsjahre(this).OfType<WirtschaftsJahr>().FirstOrDefault(j => j.Id == zeitraumId) ?? VorgabeJahr;
            if (jahr == null)
            {
                return;
            }
            if (buchungsArt != 0)
            {
                Buchungsart = buchungsArt;
            }
            var konto = jahr.LoadKontoByIdOrNummer(kontoId != 0 ? kontoId : (long?)null, kontoId == 0 && kontoNummer != 0 ? kontoNummer : (long?)null);
            KontoClicked(Buchungsart, jahr, konto, nameof(Buchung.Datum), ListSortDirection.Ascending, startDatum, endeDatum, null,
                erfassungsId != 0 ? erfassungsId : (long?)null, erfassungsNummer != 0 ? erfassungsNummer : (long?)null);
        }

        /// <summary>Keeps the sheet's settings (column widths, sort) of this user.</summary>
        public void SaveSettings()
        {
            Properties.Settings.Default.Save();
        }

        public bool DigestDownCommand(System.Windows.Input.KeyEventArgs keyEventArgs)
        {
            // F3 switches the search over all bookings on and off, as in its dialog.
            if (keyEventArgs.Key == System.Windows.Input.Key.F3)
            {
                GlobaleSuche = !GlobaleSuche;
                return true;
            }
            return CurrentKonto?.DigestDownCommand(keyEventArgs) ?? false;
        }

        private bool _globaleSuche;
        // object, not the dialog's type: the model's fields must load where WPF is absent (as ZinsRechnerModel.Window)
        private object _globaleSucheDialog;

        /// <summary>
        /// Shows or hides the search over all bookings; its dialog is built once and only hidden when switched off.
        /// </summary>
        public bool GlobaleSuche
        {
            get => _globaleSuche;
            set
            {
                if (value == _globaleSuche)
                {
                    return;
                }
                _globaleSuche = value;
                if (value)
                {
                    if (_globaleSucheDialog == null)
                    {
                        _globaleSucheDialog = new GlobaleSucheDialog(SystemModel.MainWindow, new GlobaleSucheModel(this) { Dispatcher = Dispatcher });
                    }
                    ((GlobaleSucheDialog)_globaleSucheDialog).Show();
                }
                else
                {
                    ((GlobaleSucheDialog)_globaleSucheDialog)?.Hide();
                }
                OnPropertyChanged(nameof(GlobaleSuche));
            }
        }

        /// <summary>
        /// Set once the sheet is disposed: the search dialog then really closes.
        /// </summary>
        public bool GoingDown { get; private set; }

        /// <summary>The fiscal year of the given id, null when the client has none such.</summary>
        public WirtschaftsJahr GetWirtschaftsjahr(long wirtschaftsjahrId)
        {
            return SystemModel.Wirtschaftsjahre(this).OfType<WirtschaftsJahr>().FirstOrDefault(j => j.Id == wirtschaftsjahrId);
        }

        public bool DigestUpCommand(System.Windows.Input.KeyEventArgs keyEventArgs) => CurrentKonto?.DigestUpCommand(keyEventArgs) ?? false;

        /// <summary>The year a new sheet opens in: the data model's default year, else the newest.</summary>
        public WirtschaftsJahr VorgabeJahr
        {
            get
            {
                var jahre = SystemModel.Wirtschaftsjahre(this).OfType<WirtschaftsJahr>().ToList();
                var vorgabe = DataModel.GetDefaultWirtschaftsJahr();
                return jahre.FirstOrDefault(j => vorgabe != null && j.Id == vorgabe.Id) ?? jahre.FirstOrDefault();
            }
        }

        /// <summary>Opens a sheet without an account (Id 0), where an account can be chosen.</summary>
        public void OpenEmptyKonto()
        {
            var jahr = VorgabeJahr;
            if (jahr == null)
            {
                return;
            }
            var model = new KontoDisplayModel(this, new KontoNode(jahr, null), Buchungsart);
            TheDocuments.Add(model);
            CurrentKonto = model;
        }

        /// <summary>A sheet may close (null: all sheets, when the window closes).</summary>
        public bool DocumentClosing(KontoDisplayModel konto)
        {
            return konto == null ? TheDocuments.ToList().All(d => d.Closing()) : konto.Closing();
        }

        public void DocumentClosed(KontoDisplayModel konto)
        {
            TheDocuments.Remove(konto);
            if (Equals(CurrentKonto, konto))
            {
                CurrentKonto = TheDocuments.LastOrDefault();
            }
        }

        #region Favoriten

        public List<KontoFavorit> Favoriten => _favoriten ?? (_favoriten = SystemModel.LadeFavoriten());

        public void AddFavorit(KontoFavorit favorit)
        {
            if (Favoriten.Any(f => f.Id == favorit.Id && f.WirtschaftsJahrId == favorit.WirtschaftsJahrId))
            {
                return;
            }
            Favoriten.Add(favorit);
            SystemModel.SaveFavoriten(Favoriten);
            OnPropertyChanged(nameof(Favoriten));
        }

        public void RemoveFavorit(KontoFavorit favorit) => RemoveFavorit(favorit.Id, favorit.WirtschaftsJahrId);

        public void RemoveFavorit(long kontoId, long wirtschaftsJahrId)
        {
            if (Favoriten.RemoveAll(f => f.Id == kontoId && f.WirtschaftsJahrId == wirtschaftsJahrId) == 0)
            {
                return;
            }
            SystemModel.SaveFavoriten(Favoriten);
            OnPropertyChanged(nameof(Favoriten));
        }

        #endregion

        #region Drucken

        /// <summary>The sheets a print or export covers: this one (1), all open ones (-1), else the chosen ones.</summary>
        internal List<KontoDisplayModel> DruckKonten(KontoDisplayModel konto, int mode)
        {
            return mode == 1 ? new List<KontoDisplayModel> { konto } : TheDocuments.Where(d => d.Id != 0).ToList();
        }

        /// <summary>
        /// Prints the sheets page by page (KontoBlattPaginator): the printer is chosen in the print
        /// dialog, the preview (DruckVorschau) prints on OK. The reconciliation print waits for its
        /// report classes (AbstimmungDocument, out).
        /// </summary>
        public void Print(KontoDisplayModel konto, int mode, bool abstimmung)
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
            {
                var paginator = new KontoBlattPaginator(DruckKonten(konto, mode), Dispatcher, PrintPortrait);
                new DruckVorschau(SystemModel.MainWindow, dialog, paginator, "Kontenblatt " + konto.DisplayNummer, "Druckvorschau",
                    DataModel.LoggedInSbNummer, DataModel.LoggedInSbName).ShowDialog();
            }
        }

        /// <summary>Exports the printed pages of the sheets into an XPS file the user chooses. guess: the export format</summary>
        public void Export(KontoDisplayModel konto, int mode)
        {
            var dialog = new SaveFileDialog { Filter = "XPS-Dateien (*.xps)|*.xps", FileName = $"Kontenblatt {konto.DisplayNummer}.xps" };
            if (dialog.ShowDialog(SystemModel.MainWindow) != true)
            {
                return;
            }
            using (var xps = new XpsDocument(dialog.FileName, FileAccess.ReadWrite))
            {
                XpsDocument.CreateXpsDocumentWriter(xps).Write(new KontoBlattPaginator(DruckKonten(konto, mode), Dispatcher, PrintPortrait));
            }
        }

        #endregion

        /// <summary>
        /// The client and user values of a print template. guess: the template names.
        /// </summary>
        public bool Parse(string variable, string format, int rowIndex, int colIndex, out string formatted, out Type type, out bool noEscape)
        {
            noEscape = false;
            type = typeof(string);
            switch (variable.ToLower())
            {
                case "mandantname":
                    formatted = MandantName;
                    return true;
                case "mandantnummer":
                    formatted = DataModel.MandantNummer.ToString();
                    type = typeof(long);
                    return true;
                case "sachbearbeiter":
                    formatted = DataModel.LoggedInSbName;
                    return true;
                case "druckdatum":
                    formatted = DateTime.Now.ToString(string.IsNullOrEmpty(format) ? "d" : format);
                    type = typeof(DateTime);
                    return true;
            }
            formatted = null;
            type = null;
            return false;
        }

        public bool Parse(string predicate, out bool result, out Type type)
        {
            result = false;
            type = typeof(bool);
            return false;
        }

        public void Dispose()
        {
            GoingDown = true;
            ((GlobaleSucheDialog)_globaleSucheDialog)?.Close();
            _globaleSucheDialog = null;
            foreach (var datei in TempFileManager)
            {
                try
                {
                    File.Delete(datei);
                }
                catch (IOException)
                {
                    // still open in a viewer; the temp folder is cleaned by the system
                }
            }
            TempFileManager.Clear();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

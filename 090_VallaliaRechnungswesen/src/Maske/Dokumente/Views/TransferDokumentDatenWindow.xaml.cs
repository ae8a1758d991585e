/*
 * A WPF window that shows the person account of a transfer document and lets the user choose it,
 * create it, edit it and save it. The constructor needs a non-null main window and document, binds
 * the window to itself and fills the account list from the document's search results. Choosing an
 * account from the dialog or saving one sets SelectedKonto and calls KontoToMaske, which writes
 * the account to the document, loads booking suggestions and reports them to the main window. Once
 * the window closes, Dokument is null, and the guarded handlers and helpers return early then or
 * when the document is disposed.
 */
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Utils;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using DrariRia.UI.Views.Starters;
using System.Linq;
using Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels;
using System.Collections.Generic;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.Views
{
    /// <summary>
    /// Interaktionslogik für TransferDokumentDatenWindow.xaml
    /// </summary>
    internal partial class TransferDokumentDatenWindow : WindowBaseExt, INotifyPropertyChanged
    {
        public TransferDokumentDatenWindow(TransferMainWindow mainWindow, TransferDokumentModel dokument)
        {
            // The command is set before DataContext is assigned because this property raises no
            // change notification, so bindings read it only once.
            CloseWindowCommand = new DelegateCommand(x =>
            {
                Close();
            });

            this.mainWindow = mainWindow ?? throw new ArgumentNullException(nameof(mainWindow));
            this.Dokument = dokument ?? throw new ArgumentNullException(nameof(dokument));

            InitializeComponent();
            DataContext = this;

            // The list is filled before the preselection so that the bound list already holds its
            // items when SelectedKonto changes.
            RefreshKontenList();
            SelectedKonto = dokument.Daten.Konto;
        }

        public TransferDokumentModel Dokument { get; private set; }
        private ISearchResult selectedKonto;
        public ISearchResult SelectedKonto
        {
            get { return selectedKonto; }
            set
            {
                // Notifies only on a change of reference, so assigning the current instance again
                // raises no event.
                if (selectedKonto != value)
                {
                    selectedKonto = value;
                    OnPropertyChanged(nameof(SelectedKonto));
                }
            }
        }

        public ObservableCollection<ISearchResult> KontenList { get; private set; }
        private void RefreshKontenList()
        {
            if (Dokument == null || Dokument.IsDisposed) return;

            // A new collection is built from a snapshot of the search results instead of being
            // changed in place, so the notification is needed for bindings to pick up the new
            // instance.
            KontenList = new ObservableCollection<ISearchResult>(Dokument.Daten.KontenSearchResults.ToList());
            OnPropertyChanged(nameof(KontenList));
        }
        private void AddKontoToList(PersonenkontoSearchResult perRes)
        {
            if (Dokument == null || Dokument.IsDisposed) return;

            // The result is added to the document on the dispatcher thread, and then the list is
            // rebuilt so that the new entry shows.
            Dispatcher.Invoke(() =>
            {
                Dokument.Daten.AddKontoSearchResult(perRes);
            });
            RefreshKontenList();
        }

        private void KontoToMaske()
        {
            if (Dokument == null || Dokument.IsDisposed) return;

            // The document receives the selection first, so the booking suggestions are loaded for
            // that account before the main window is told with KontoChanged.
            Dokument.Daten.Konto = SelectedKonto;
            List<BuchungVorschlag> buchungsVorschlaege = Dokument.LoadBuchungvorschlaege();
            mainWindow?.OnBookingSetData(new TransferBookingSetDataEventArgs(Dokument, TransferBookingSetDataEventArgs.SetDataTypes.KontoChanged, buchungsVorschlaege));
        }
        private void CheckLoadStammPersonenkonto(bool forEdit)
        {
            if (Dokument == null || Dokument.IsDisposed) return;

            // The edit mode is set before loading: the edit button passes true, and every other
            // caller passes false to show read-only data.
            Dokument.Daten.IsEditable = forEdit;
            Dokument.Daten.LoadStammPersonenkonto(this, SelectedKonto, new Action(() =>
            {
                Dispatcher.Invoke(() =>
                {
                    if (Dokument == null || Dokument.IsDisposed) return;
                });
            }));
        }



        protected override void WindowLoaded()
        {
            base.WindowLoaded();
            // When the window loads, the master data of the current selection is shown read-only.
            CheckLoadStammPersonenkonto(false);
        }

        private TransferMainWindow mainWindow;

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Cleanup runs only while DataContext is still set, and it drops the references to the
            // main window and the document.
            if (DataContext != null)
            {

                mainWindow = null;
                Dokument = null;
                DataContext = null;
                SelectedKonto = null;
                KontenList.Clear();
            }
        }
        private void showDokumentBn_Click(object sender, RoutedEventArgs e)
        {
            if (Dokument == null || Dokument.IsDisposed) return;

            Dokument.MainModel.Management.OpenDokument(true, Dokument.TransferDokument.DokumentId, 0);
        }

        private void kontenListCb_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            CheckLoadStammPersonenkonto(false);
        }

        private void kontoAnMaskeBn_Click(object sender, RoutedEventArgs e)
        {
            if (Dokument == null || Dokument.IsDisposed) return;

            KontoToMaske();
        }

        private void kontoSelectionBn_Click(object sender, RoutedEventArgs e)
        {
            if (Dokument == null || Dokument.IsDisposed) return;

            var allowedType = Dokument.Daten.StammPersonenkontoAllowedTyp;
            PersonenkontoSimple selected = null;

            // The dialog opens only for Debitor (flag true) or Kreditor (flag false), and for any
            // other type selected stays null and the handler returns.
            if (allowedType == KontenTypen.Debitor)
                KontoDialogStarter.SelectPersonenkonto(this, Dokument.MainModel.Management.Mandant.Id, true, null, out selected, false);
            else if (allowedType == KontenTypen.Kreditor)
                KontoDialogStarter.SelectPersonenkonto(this, Dokument.MainModel.Management.Mandant.Id, false, null, out selected, false);

            if (selected == null) return;

            // An existing search result with the same Id is reused, otherwise a new one is made.
            // For example, if the dialog picks Id 42 and no result has it, a new entry is added,
            // selected and sent to the main window.
            ISearchResult result = Dokument.Daten.KontenSearchResults.FirstOrDefault(x => x.Id == selected.Id);
            if (result == null)
            {
                var newResult = new PersonenkontoSearchResult(selected.Id, selected.Nummer, selected.BezeichnungFibu, selected.Typ, 0);
                result = newResult;
                AddKontoToList(newResult);
            }
            SelectedKonto = result;
            KontoToMaske();
        }

        private void kontoNewBn_Click(object sender, RoutedEventArgs e)
        {
            if (Dokument == null || Dokument.IsDisposed) return;

            var allowedType = Dokument.Daten.StammPersonenkontoAllowedTyp;
            Personenkonto personenkonto = null;

            if (allowedType == KontenTypen.Debitor)
                personenkonto = new Debitor();
            else if (allowedType == KontenTypen.Kreditor)
                personenkonto = new Kreditor();

            // Only Debitor and Kreditor get a new blank account, and any other allowed type does
            // nothing.
            if (personenkonto == null) return;

            personenkonto.MandantId = Dokument.MainModel.Management.Mandant.Id;
            personenkonto.AddDaten(DateTime.MinValue);
            personenkonto.AnzeigeOpos = true;
            // The new account is made editable and set as the master account, but it enters the
            // list only after a successful save.
            Dokument.Daten.IsEditable = true;
            Dokument.Daten.StammPersonenkonto = personenkonto;
        }

        private void kontoEditBn_Click(object sender, RoutedEventArgs e)
        {
            CheckLoadStammPersonenkonto(true);
        }

        private void kontoSaveBn_Click(object sender, RoutedEventArgs e)
        {
            if (Dokument == null || Dokument.IsDisposed) return;

            // After the save, the list is rebuilt, the saved account is selected by Id (null if it
            // is missing), it is sent to the main window, and then it is reloaded read-only.
            Dokument.Daten.SavePersonenkonto(this, new Action<Personenkonto>(konto =>
            {
                RefreshKontenList();
                SelectedKonto = KontenList.FirstOrDefault(x => x.Id == konto.Id);
                KontoToMaske();
                CheckLoadStammPersonenkonto(false);
            }));
        }

        private void kontoEditCancelBn_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling reloads the selected account's master data in read-only mode.
            CheckLoadStammPersonenkonto(false);
        }

        public ICommand CloseWindowCommand { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

using System;
using System.Windows.Input;
using Vallalia.ComponentModel;
using Vallalia.Windows.Input;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// The action buttons of a document (ActionsControl): the commands in the order the document
    /// hands them in, and which of them the document's state offers.
    /// </summary>
    internal sealed class ActionsModel : PropertyChangedNotifierObject
    {
        private readonly WorkflowItemModel _item;
        private readonly ICommand[] _all;

        public ActionsModel(WorkflowItemModel item,
                            ICommand buchen,
                            ICommand transfer,
                            ICommand insPostbuch,
                            ICommand ueberweisen,
                            ICommand datevven,
                            ICommand zustimmen,
                            ICommand ablehnen,
                            ICommand parken,
                            ICommand entparken,
                            ICommand stornieren,
                            ICommand reload,
                            ICommand kopieren,
                            ICommand weiterberechnen,
                            ICommand zumKontenblatt,
                            ICommand speichern,
                            ICommand torderelExtfExport)
        {
            _item = item ?? throw new ArgumentNullException(nameof(item));
            BuchenCommand = buchen;
            TransferCommand = transfer;
            InsPostbuchCommand = insPostbuch;
            UeberweisenCommand = ueberweisen;
            DatevvenCommand = datevven;
            ZustimmenCommand = zustimmen;
            AblehnenCommand = ablehnen;
            ParkenCommand = parken;
            EntparkenCommand = entparken;
            StornierenCommand = stornieren;
            ReloadCommand = reload;
            KopierenCommand = kopieren;
            WeiterberechnenCommand = weiterberechnen;
            ZumKontenblattCommand = zumKontenblatt;
            SpeichernCommand = speichern;
            TorderelExtfExportCommand = torderelExtfExport;
            _all = new[] { buchen, transfer, insPostbuch, ueberweisen, datevven, zustimmen, ablehnen, parken, entparken, stornieren, reload, kopieren, weiterberechnen, zumKontenblatt, speichern, torderelExtfExport };
        }

        public ICommand BuchenCommand { get; }
        public ICommand TransferCommand { get; }
        public ICommand InsPostbuchCommand { get; }
        public ICommand UeberweisenCommand { get; }
        public ICommand DatevvenCommand { get; }
        public ICommand ZustimmenCommand { get; }
        public ICommand AblehnenCommand { get; }
        public ICommand ParkenCommand { get; }
        public ICommand EntparkenCommand { get; }
        public ICommand StornierenCommand { get; }
        public ICommand ReloadCommand { get; }
        public ICommand KopierenCommand { get; }
        public ICommand WeiterberechnenCommand { get; }
        public ICommand ZumKontenblattCommand { get; }
        public ICommand SpeichernCommand { get; }
        public ICommand TorderelExtfExportCommand { get; }

        public bool HasZustimmen { get; private set; }
        public bool HasParken { get; private set; }
        public bool HasEntparken { get; private set; }
        public bool HasStornieren { get; private set; }

        /// <summary>
        /// Works out again which actions the document offers and lets the buttons ask their
        /// commands again.
        /// </summary>
        public void UpdateButtons()
        {
            var offen = !_item.IsArchive && !_item.IsNew;
            // A reviewer decides while the document is open; parking and unparking follow the flag.
            HasZustimmen = offen && _item.Pruefungen.ContainsUser(_item.DataModel.LoggedInUser.DbKennung);
            HasParken = offen && !_item.IsGeparkt;
            HasEntparken = offen && _item.IsGeparkt;
            HasStornieren = offen;
            OnPropertyChanged(nameof(HasZustimmen));
            OnPropertyChanged(nameof(HasParken));
            OnPropertyChanged(nameof(HasEntparken));
            OnPropertyChanged(nameof(HasStornieren));
            foreach (var command in _all)
            {
                if (command is ActionCommand c)
                    c.RaiseCanExecuteChanged();
            }
        }
    }
}

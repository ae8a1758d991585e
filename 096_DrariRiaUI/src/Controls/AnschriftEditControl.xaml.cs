/*
 * Edits one address held in an AnschriftEditModel by keeping a copy of every field in a private
 * backing field, each exposed as a property that raises change notification. SetEditItemValues
 * loads those fields from the edit item's Anschrift, and ApplyingChanges writes them back to it.
 * Which fields are copied depends on whether the address is a PostfachAnschrift or a
 * StrassenAnschrift. Choosing an address kind in SelectedAnschriftart switches IsStrasse and
 * IsPostfach and calls EditItem.SetAnschriftType. The indexer reports a missing Ort, and
 * ApplyingChanges refuses to write anything while ValidationErrorsCount is above zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.Ui.Utils;
using Vallalia.Common.Ui.Utils.Notifications;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia.UI.Providers;

namespace DrariRia.UI.Controls
{
    /// <summary>
    /// Interaction logic for AnschriftEditControl.xaml
    /// </summary>
    partial class AnschriftEditControl
    {
        /// <summary>
        /// Selected address kind as a key/text pair: key 0 is the placeholder, 1 a street address
        /// and 2 a PO box, as set up in Initialize.
        /// </summary>
        private KeyValuePair<byte, string> _selectedAnschriftart;
        private string _alternativeName;
        private string _postfach;
        private string _strasse;
        private string _hausnummer;
        private string _hausnummerZusatz;
        private string _adressZusatz;
        private string _postleitzahl;
        private string _ort;
        private Land _selectedLand;
        private IList<Bundesland> _bundeslaender;
        private string _selectedBundesland;
        private ISearchResult _selectedGemeinde;
        private string _verbandsgemeinde;
        private string _landkreis;
        private string _regierungsbezirk;

        /// <summary>
        /// Used by SetEditItemValues to turn a stored municipality id back into a selectable search
        /// result.
        /// </summary>
        public GemeindeAutoCompleteProvider GemeindeAutoCompleteProvider { get; } =
            new GemeindeAutoCompleteProvider();

        public AnschriftEditControl()
        {
            // Runs before InitializeComponent so Anschriftarten, the initial selection and Laender
            // are already set when the XAML elements are created.
            Initialize();
            InitializeComponent();
        }

        private void Initialize()
        {
            // Key 0 is a placeholder entry: ChangeAnschriftart ignores it, and IsStrasse and
            // IsPostfach are both false while it is selected.
            Anschriftarten = new List<KeyValuePair<byte, string>>
            {
                new KeyValuePair<byte, string>(0, "[Anschriftart auswählen]"),
                new KeyValuePair<byte, string>(1, "Straßenanschrift"),
                new KeyValuePair<byte, string>(2, "Postfachanschrift")
            };
            // Assigns the field rather than the property, so no notifications are raised and
            // ChangeAnschriftart is not called during construction.
            _selectedAnschriftart = Anschriftarten.FirstOrDefault();

            // The repository is disposed right after the countries are read, so Laender is fetched
            // once per control instance.
            using (var repository = this.ResolveRepository<ILandRepository>())
            {
                Laender = repository.GetLaender();
            }
        }

        protected override Vallalia.BaseObject GetBaseObject(Models.AnschriftEditModel item)
        {
            return item?.Anschrift;
        }

        public bool IsStrasse => SelectedAnschriftart.Key == 1;

        public bool IsPostfach => SelectedAnschriftart.Key == 2;

        public IList<KeyValuePair<byte, string>> Anschriftarten { get; private set; }

        public IList<Land> Laender { get; private set; }

        /// <summary>
        /// Compares only the keys, so assigning an entry with the same key but different text does
        /// nothing. A real change notifies the two derived flags as well and then switches the edit
        /// item's address type.
        /// </summary>
        public KeyValuePair<byte, string> SelectedAnschriftart
        {
            get => _selectedAnschriftart;
            set
            {
                if (_selectedAnschriftart.Key != value.Key)
                {
                    _selectedAnschriftart = value;
                    OnPropertyChanged("SelectedAnschriftart");
                    OnPropertyChanged("IsStrasse");
                    OnPropertyChanged("IsPostfach");

                    ChangeAnschriftart();
                }
            }
        }

        /// <summary>
        /// This and the following field properties raise their notification only when the new value
        /// differs according to the != operator, so reassigning the same value stays silent.
        /// </summary>
        public string AlternativeName
        {
            get => _alternativeName;
            set
            {
                if (_alternativeName != value)
                {
                    _alternativeName = value;
                    OnPropertyChanged("AlternativeName");
                }
            }
        }

        public string Postfach
        {
            get => _postfach;
            set
            {
                if (_postfach != value)
                {
                    _postfach = value;
                    OnPropertyChanged("Postfach");
                }
            }
        }

        public string Strasse
        {
            get => _strasse;
            set
            {
                if (_strasse != value)
                {
                    _strasse = value;
                    OnPropertyChanged("Strasse");
                }
            }
        }

        public string Hausnummer
        {
            get => _hausnummer;
            set
            {
                if (_hausnummer != value)
                {
                    _hausnummer = value;
                    OnPropertyChanged("Hausnummer");
                }
            }
        }

        public string HausnummerZusatz
        {
            get => _hausnummerZusatz;
            set
            {
                if (_hausnummerZusatz != value)
                {
                    _hausnummerZusatz = value;
                    OnPropertyChanged("HausnummerZusatz");
                }
            }
        }

        public string AdressZusatz
        {
            get => _adressZusatz;
            set
            {
                if (_adressZusatz != value)
                {
                    _adressZusatz = value;
                    OnPropertyChanged("AdressZusatz");
                }
            }
        }

        public string Postleitzahl
        {
            get => _postleitzahl;
            set
            {
                if (_postleitzahl != value)
                {
                    _postleitzahl = value;
                    OnPropertyChanged("Postleitzahl");
                }
            }
        }

        public string Ort
        {
            get => _ort;
            set
            {
                if (_ort != value)
                {
                    _ort = value;
                    OnPropertyChanged("Ort");
                }
            }
        }

        public Land SelectedLand
        {
            get => _selectedLand;
            set
            {
                if (_selectedLand != value)
                {
                    _selectedLand = value;
                    OnPropertyChanged("SelectedLand");
                }
            }
        }

        public IList<Bundesland> Bundeslaender
        {
            get => _bundeslaender;
            set
            {
                if (_bundeslaender != value)
                {
                    _bundeslaender = value;
                    OnPropertyChanged("Bundeslaender");
                }
            }
        }

        public string SelectedBundesland
        {
            get => _selectedBundesland;
            set
            {
                if (_selectedBundesland != value)
                {
                    _selectedBundesland = value;
                    OnPropertyChanged("SelectedBundesland");
                }
            }
        }

        public ISearchResult SelectedGemeinde
        {
            get => _selectedGemeinde;
            set
            {
                if (_selectedGemeinde != value)
                {
                    _selectedGemeinde = value;
                    OnPropertyChanged("SelectedGemeinde");
                }
            }
        }

        public string Verbandsgemeinde
        {
            get => _verbandsgemeinde;
            set
            {
                if (_verbandsgemeinde != value)
                {
                    _verbandsgemeinde = value;
                    OnPropertyChanged("Verbandsgemeinde");
                }
            }
        }

        public string Landkreis
        {
            get => _landkreis;
            set
            {
                if (_landkreis != value)
                {
                    _landkreis = value;
                    OnPropertyChanged("Landkreis");
                }
            }
        }

        public string Regierungsbezirk
        {
            get => _regierungsbezirk;
            set
            {
                if (_regierungsbezirk != value)
                {
                    _regierungsbezirk = value;
                    OnPropertyChanged("Regierungsbezirk");
                }
            }
        }

        /// <summary>
        /// Key 1 calls SetAnschriftType(false) and key 2 calls SetAnschriftType(true). The
        /// placeholder key 0 leaves the edit item untouched. This is also reached from
        /// SetEditItemValues whenever a loaded address has a different kind than the current
        /// selection.
        /// </summary>
        private void ChangeAnschriftart()
        {
            switch (SelectedAnschriftart.Key)
            {
                case 1:
                    EditItem.SetAnschriftType(false);
                    break;
                case 2:
                    EditItem.SetAnschriftType(true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A null model throws. With pending validation errors the method returns false before
        /// anything is written. The type-specific fields are written first and the fields shared by
        /// both kinds afterwards.
        /// </summary>
        protected override bool ApplyingChanges(DrariRia.UI.Models.AnschriftEditModel item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (ValidationErrorsCount > 0)
            {
                return false;
            }

            var anschrift = item.Anschrift;
            // A PostfachAnschrift receives only Postfach, and a StrassenAnschrift receives only
            // the street fields. Values the control holds for the other kind are not written. Any
            // other non-null subtype skips this switch and receives only the shared fields.
            switch (anschrift)
            {
                case PostfachAnschrift postf:
                    postf.Postfach = Postfach;
                    break;
                case StrassenAnschrift str:
                    str.Strasse = Strasse;
                    str.Hausnummer = Hausnummer;
                    str.HausnummerZusatz = HausnummerZusatz;
                    str.Zusatz = AdressZusatz;
                    break;
                // A model without an address counts as successfully applied, with nothing to
                // write.
                case null:
                    return true;
            }

            anschrift.AbwName = AlternativeName;
            anschrift.PLZ = Postleitzahl;
            anschrift.Ort = Ort;

            anschrift.Land = SelectedLand;
            anschrift.Bundesland = SelectedBundesland;

            // With no municipality selected, id 0 is stored.
            anschrift.GemeindeId = SelectedGemeinde?.Id ?? 0;
            anschrift.Verbandsgemeinde = Verbandsgemeinde;
            anschrift.Landkreis = Landkreis;
            anschrift.Regierungsbezirk = Regierungsbezirk;

            return true;
        }

        /// <summary>
        /// The kind is selected first, which may trigger ChangeAnschriftart, and the fields follow.
        /// Every field of the address is reassigned, so values from a previously edited item do not
        /// remain.
        /// </summary>
        protected override void SetEditItemValues()
        {
            Anschrift anschrift = EditItem?.Anschrift;
            switch (anschrift)
            {
                case PostfachAnschrift postf:
                    // Loading a PO box address clears the street fields, so they don't show data
                    // from an earlier street address.
                    SelectedAnschriftart = Anschriftarten.FirstOrDefault(x => x.Key == 2);
                    Postfach = postf.Postfach;
                    Strasse = null;
                    Hausnummer = null;
                    HausnummerZusatz = null;
                    AdressZusatz = null;
                    break;
                case StrassenAnschrift str:
                    SelectedAnschriftart = Anschriftarten.FirstOrDefault(x => x.Key == 1);
                    Strasse = str.Strasse;
                    Hausnummer = str.Hausnummer;
                    HausnummerZusatz = str.HausnummerZusatz;
                    AdressZusatz = str.Zusatz;
                    break;
            }

            if (anschrift != null)
            {
                AlternativeName = anschrift.AbwName;
                Postleitzahl = anschrift.PLZ;
                Ort = anschrift.Ort;
                // Falls back to the first country when the stored LandId is not in Laender. The
                // result is null only if Laender is empty.
                SelectedLand = Laender.FirstOrDefault(x => x.Id == anschrift.LandId) ?? Laender.FirstOrDefault();
                SelectedBundesland = anschrift.Bundesland;
                // If the provider finds no municipality for the stored id, a placeholder result
                // built from that id with the text "[Unbekannt]" is selected instead of leaving
                // the selection empty.
                SelectedGemeinde = GemeindeAutoCompleteProvider.SearchById(anschrift.GemeindeId) ??  SearchResult.GetUnknown(anschrift.GemeindeId, "[Unbekannt]");
                Verbandsgemeinde = anschrift.Verbandsgemeinde;
                Landkreis = anschrift.Landkreis;
                Regierungsbezirk = anschrift.Regierungsbezirk;
            }
            else
            {
                // Without an address every field is reset and the country returns to the first
                // entry. SelectedAnschriftart keeps its previous value.
                Postfach = null;
                Strasse = null;
                Hausnummer = null;
                HausnummerZusatz = null;
                AdressZusatz = null;
                AlternativeName = null;
                Postleitzahl = null;
                Ort = null;
                SelectedLand = Laender.FirstOrDefault();
                SelectedBundesland = null;
                SelectedGemeinde = null;
                Verbandsgemeinde = null;
                Landkreis = null;
                Regierungsbezirk = null;
            }
        }

        /// <summary>
        /// Only Ort is validated: for column "Ort" with a null, empty or whitespace value such as "
        /// ", the message is returned. Every call passes its result to SetValidationError,
        /// including null for other columns and for a filled Ort.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                string error = null;

                if (columnName == nameof(Ort) && string.IsNullOrWhiteSpace(Ort))
                {
                    error = "Es muss zwingend ein Ort angegeben werden";
                }

                SetValidationError(columnName, error);
                return error;
            }
        }
    }
}

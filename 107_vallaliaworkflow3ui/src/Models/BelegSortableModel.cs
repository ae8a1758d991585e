using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Vallalia;
using Vallalia.Workflow;
using vallalia.workflow3.ui.Ocr;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// The voucher entry of a document: its positions and the checks of its fields (mandatory
    /// fields, the amount limit of the reviewer group), whose messages the document lists.
    /// </summary>
    internal sealed class BelegSortableModel
    {
        /// <summary>
        /// The message that the amount reaches the limit of the reviewer group.
        /// </summary>
        public static readonly Guid GrenzbetragUeberschrittenMeldungId = Guid.NewGuid();

        private static readonly Guid PflichtfeldFehltId = Guid.NewGuid();

        private readonly WorkflowItemModel _item;
        private WorkflowItem _loadedFrom;

        public BelegSortableModel(WorkflowItemModel item)
        {
            _item = item ?? throw new ArgumentNullException(nameof(item));
        }

        public WorkflowItemModel WorkflowItem => _item;

        public ObservableCollection<BelegPosition> Positions { get; } = new ObservableCollection<BelegPosition>();

        /// <summary>
        /// The entry control while one shows this voucher; OCR values go into its focused box.
        /// </summary>
        public FrameworkElement Control { get; set; }

        public void Update() => Update(false);

        /// <summary>
        /// Takes the positions of the business object again when it was reloaded or replaced, then
        /// checks the fields.
        /// </summary>
        public void Update(bool reload)
        {
            var objekt = _item.WorkflowObjekt;
            if (reload || !ReferenceEquals(_loadedFrom, objekt))
            {
                Positions.Clear();
                if (objekt.BelegPositionenVerwendung != BelegPositionenVerwendung.KeinePositionen)
                {
                    foreach (var position in objekt.Positionen.Where(p => !p.Geloescht))
                        Positions.Add(new BelegPosition(_item, position));
                }
                _loadedFrom = objekt;
            }
            Check();
        }

        /// <summary>
        /// A field of the document changed: the view hears of it and the fields are checked again.
        /// </summary>
        public void Update(string propertyName)
        {
            _item.RaisePropertyChanged(propertyName);
            Check();
        }

        /// <summary>
        /// An OCR value picked in the preview: into the entry control's focused box while one is
        /// shown, else into the header field of its kind.
        /// </summary>
        public void SetExternalValue(IOcrValue value)
        {
            if (value == null || _item.IsArchive)
                return;
            switch (value.OcrValueType)
            {
                case OcrValueTypes.Datum when value.ValueType == typeof(DateTime):
                    _item.BelegDatum = value.GetValue<DateTime>();
                    break;
                case OcrValueTypes.Betrag when value.ValueType == typeof(decimal):
                    _item.BelegBetrag = value.GetValue<decimal>();
                    break;
                case OcrValueTypes.Belegnr:
                    _item.BelegNummer1 = value.GetValue<string>();
                    break;
            }
        }

        private void Check()
        {
            _item.RemoveMessage(GrenzbetragUeberschrittenMeldungId);
            if (_item.Grenzbetrag > 0 && _item.IsGrenzBetragUeberschritten)
                _item.AddError(GrenzbetragUeberschrittenMeldungId, _item.Grenzbetrag.ToString("C"),
                               "Der Betrag erreicht die Grenze der Prüfergruppe ({0}).", false, true); // guess: a warning, it does not block saving

            _item.RemoveMessage(PflichtfeldFehltId);
            var settings = _item.MandantSettingsModel;
            if (settings == null)
                return;
            foreach (var feld in _item.GetKopfFields().Where(settings.FieldSettings.IsPflicht))
            {
                if (IsEmpty(feld))
                    _item.AddError(PflichtfeldFehltId, Describe(feld), "Das Pflichtfeld \"{0}\" ist leer.", true);
            }
        }

        private bool IsEmpty(BelegFeld feld)
        {
            switch (feld)
            {
                case BelegFeld.Betrag: return _item.BelegBetrag == 0;
                case BelegFeld.Gkonto: return _item.BelegGegenKonto == null;
                case BelegFeld.BelegNr1: return string.IsNullOrEmpty(_item.BelegNummer1);
                case BelegFeld.BelegNr2: return string.IsNullOrEmpty(_item.BelegNummer2);
                case BelegFeld.Datum: return _item.BelegDatum == default;
                case BelegFeld.Faellig: return _item.BelegFrist == default;
                case BelegFeld.Konto: return _item.Konto == null;
                case BelegFeld.Erfassungstext: return string.IsNullOrEmpty(_item.WorkflowObjekt.ErfassungsText);
                case BelegFeld.Solmerex: return _item.BelegKostenstelle == null;
                case BelegFeld.Ktr: return _item.BelegKostentraeger == null;
                case BelegFeld.Steuerschluessel: return _item.BelegSteuerschluessel == null;
                default: return false;
            }
        }

        private static string Describe(BelegFeld feld)
        {
            var member = typeof(BelegFeld).GetField(feld.ToString());
            return member?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault()?.Description ?? feld.ToString();
        }
    }

    internal static class BelegControlExtensions
    {
        /// <summary>
        /// Moves the keyboard focus on to the next field of the entry control, if one is shown.
        /// </summary>
        public static void FocusNextField(this FrameworkElement control)
        {
            control?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
    }
}

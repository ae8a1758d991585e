/*
 * Shows, for one Sachkonto field chosen by DisconnectedPropertyType, whether that field is still
 * linked to its archive value or has been changed locally. It does this with a single ImageButton
 * whose colour, glyph, enabled state and tooltip carry the state. Three nullable flag sets arrive
 * through dependency properties and feed ValidateChanges, which tests the bit that belongs to the
 * chosen field and passes the result to SetIsDisconnected. That method stores the result in
 * _isDisconnected and redraws the button. SetToolTip reads the stored result and, when the field
 * is disconnected, appends the archive value that GetToolTipValue formats from ArchivSachkonto, so
 * a later change of ArchivSachkonto only rebuilds the tooltip. Clicking a disconnected button
 * passes the field type to SetArchiveValueCommand; the control itself changes no data.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Vallalia;
using Vallalia.Common.Ui.Utils;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;

namespace DrariRia.UI.Controls
{
    internal partial class SachkontoDisconnectedPropertiesControl
    {
        /// <summary>
        /// Green marks the linked state. The constructor starts the button in this colour,
        /// SetIsDisconnected uses the same Brushes.Green for linked fields, and the click handler
        /// compares against this colour so that clicks on linked fields are ignored.
        /// </summary>
        private static readonly SolidColorBrush __archiveForeground = Brushes.Green;

        /// <summary>
        /// The three flag properties share DisconnectedPropertiesChanged, so a change to any of
        /// them re-runs ValidateChanges. The default is null, which counts as no flags set. WPF
        /// calls the callback only when the value actually changes, so a control whose flags stay
        /// null never runs ValidateChanges.
        /// </summary>
        public static readonly DependencyProperty SachkontoPropertiesProperty = DependencyProperty.Register(
            nameof(SachkontoProperties), typeof(DisconnectedSachkontoProperties?),
            typeof(SachkontoDisconnectedPropertiesControl),
            new PropertyMetadata(null, DisconnectedPropertiesChanged));

        public static readonly DependencyProperty SachkontodatenPropertiesProperty = DependencyProperty.Register(
            nameof(SachkontodatenProperties), typeof(DisconnectedSachkontodatenProperties?),
            typeof(SachkontoDisconnectedPropertiesControl),
            new PropertyMetadata(null, DisconnectedPropertiesChanged));

        public static readonly DependencyProperty SachkontodatenExPropertiesProperty = DependencyProperty.Register(
            nameof(SachkontodatenExProperties), typeof(DisconnectedSachkontodatenExProperties?),
            typeof(SachkontoDisconnectedPropertiesControl),
            new PropertyMetadata(null, DisconnectedPropertiesChanged));

        /// <summary>
        /// Selects the field this control watches, and through it the flag set and bit that
        /// ValidateChanges reads. It has no change callback, so a new value shows on the button
        /// only after one of the flag properties changes.
        /// </summary>
        public static readonly DependencyProperty DisconnectedPropertyTypeProperty = DependencyProperty.Register(
            nameof(DisconnectedPropertyType), typeof(SachkontoDisconnectedProperties),
            typeof(SachkontoDisconnectedPropertiesControl),
            new PropertyMetadata(SachkontoDisconnectedProperties.None));

        /// <summary>
        /// Receives DisconnectedPropertyType as its parameter when a disconnected button is
        /// clicked. It may stay null, and then the click does nothing because of the
        /// null-conditional call.
        /// </summary>
        public static readonly DependencyProperty SetArchiveValueCommandProperty = DependencyProperty.Register(
            nameof(SetArchiveValueCommand), typeof(ICommand),
            typeof(SachkontoDisconnectedPropertiesControl));

        /// <summary>
        /// Supplies the archive values shown in the tooltip. Its change callback only rebuilds the
        /// tooltip text and leaves the linked or disconnected state untouched.
        /// </summary>
        public static readonly DependencyProperty ArchivSachkontoProperty = DependencyProperty.Register(
            nameof(ArchivSachkonto), typeof(Sachkonto),
            typeof(SachkontoDisconnectedPropertiesControl),
            new PropertyMetadata(ArchivSachkontoChanged));

        /// <summary>
        /// Last result passed to SetIsDisconnected. It is kept so SetToolTip can rebuild the text
        /// when ArchivSachkonto changes without re-reading the flags. It stays false until a bit
        /// test reports a disconnected field.
        /// </summary>
        private bool _isDisconnected;

        public SachkontoDisconnectedPropertiesControl() {
            InitializeComponent();

            // Starts in the linked colour. Until ValidateChanges runs, the button keeps whatever
            // content and tooltip it had after InitializeComponent.
            ImageButton.Foreground = __archiveForeground;
            // The command is created once. Whether a click acts is decided on each click from the
            // current foreground, not from _isDisconnected.
            ImageButton.Command = new DelegateCommand(o => {
                // Foreground is cast to SolidColorBrush, and every assignment in this class uses a
                // Brushes member. Comparing Color rather than the brush instance means any solid
                // brush with the same green counts as linked. In the None case the button is
                // disabled, so the gray state never reaches this handler.
                if (((SolidColorBrush)ImageButton.Foreground).Color == __archiveForeground.Color) {
                    return;
                }

                // Only a non-green, enabled button gets here, which in this class means the
                // DarkOrange disconnected state. Passing the field type lets one command serve
                // every instance of the control.
                SetArchiveValueCommand?.Execute(DisconnectedPropertyType);
            });
        }

        public DisconnectedSachkontoProperties? SachkontoProperties {
            get => (DisconnectedSachkontoProperties?)GetValue(SachkontoPropertiesProperty);
            set => SetValue(SachkontoPropertiesProperty, value);
        }

        public DisconnectedSachkontodatenProperties? SachkontodatenProperties {
            get => (DisconnectedSachkontodatenProperties?)GetValue(SachkontodatenPropertiesProperty);
            set => SetValue(SachkontodatenPropertiesProperty, value);
        }

        public DisconnectedSachkontodatenExProperties? SachkontodatenExProperties {
            get => (DisconnectedSachkontodatenExProperties?)GetValue(SachkontodatenExPropertiesProperty);
            set => SetValue(SachkontodatenExPropertiesProperty, value);
        }

        public SachkontoDisconnectedProperties DisconnectedPropertyType {
            get => (SachkontoDisconnectedProperties)GetValue(DisconnectedPropertyTypeProperty);
            set => SetValue(DisconnectedPropertyTypeProperty, value);
        }

        public ICommand SetArchiveValueCommand {
            get => (ICommand)GetValue(SetArchiveValueCommandProperty);
            set => SetValue(SetArchiveValueCommandProperty, value);
        }

        public Sachkonto ArchivSachkonto {
            get => (Sachkonto)GetValue(ArchivSachkontoProperty);
            set => SetValue(ArchivSachkontoProperty, value);
        }

        /// <summary>
        /// Senders of another type are ignored through the as-cast. The old and new values are not
        /// used because ValidateChanges re-reads all three flag properties itself.
        /// </summary>
        private static void DisconnectedPropertiesChanged(DependencyObject o, DependencyPropertyChangedEventArgs args) {
            (o as SachkontoDisconnectedPropertiesControl)?.ValidateChanges();
        }

        /// <summary>
        /// Only the tooltip depends on ArchivSachkonto, so this rebuilds the tooltip from the
        /// stored _isDisconnected instead of running ValidateChanges again.
        /// </summary>
        private static void ArchivSachkontoChanged(DependencyObject o, DependencyPropertyChangedEventArgs args) {
            (o as SachkontoDisconnectedPropertiesControl)?.SetToolTip();
        }

        /// <summary>
        /// A null flag set becomes 0, so every bit test against it gives false and the field counts
        /// as linked. Example: SachkontoProperties null with type DatumVon gives 0 &amp; DatumVon =
        /// 0, which leads to SetIsDisconnected(false).
        /// </summary>
        private int SachkontoPropertiesAsInt => (int)(SachkontoProperties ?? 0);

        private int SachkontodatenPropertiesAsInt => (int)(SachkontodatenProperties ?? 0);

        private int SachkontodatenExPropertiesAsInt => (int)(SachkontodatenExProperties ?? 0);

        /// <summary>
        /// Used only for None. The button turns gray, is disabled and shows the plain chain glyph,
        /// so there is nothing to click. The next SetIsDisconnected call enables the button again.
        /// </summary>
        private void DisableMe() {
            ImageButton.Foreground = Brushes.DimGray;
            ImageButton.IsEnabled = false;
            ImageButton.Content = "\uF0C1"; // fa-chain
        }

        /// <summary>
        /// Maps the chosen field to one bit in one of the three flag sets and reports whether that
        /// bit is set. Flag set and bit names do not always match the field name: Kostenstelle
        /// reads SolmerexId, HasWorkflow reads BelegOnline and Information reads Konteninfo. This
        /// switch is therefore the reference for which bit belongs to which field. Enum values
        /// without a case leave the button as it was.
        /// </summary>
        private void ValidateChanges() {
            switch (DisconnectedPropertyType) {
                // None sets its own tooltip and skips SetIsDisconnected, so _isDisconnected keeps
                // whatever value it had before.
                case SachkontoDisconnectedProperties.None: 
                    ImageButton.ToolTip = "Keine Verknüpfung gesetzt";
                    DisableMe();
                    break;
                // Example: SachkontodatenProperties holding Fibu and Jab with type BezeichnungFibu
                // gives a nonzero AND, so the field shows as disconnected. The same flags with
                // type Selektion read the Ex flag set instead and ignore both bits.
                case SachkontoDisconnectedProperties.BezeichnungFibu:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.Fibu) > 0);
                    break;
                case SachkontoDisconnectedProperties.BezeichnungAbschluss:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.Jab) > 0);
                    break;
                case SachkontoDisconnectedProperties.BezeichnungFremdFibu:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.EuroFibu) > 0);
                    break;
                case SachkontoDisconnectedProperties.BezeichnungFremdAbschluss:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.EuroJab) > 0);
                    break;
                case SachkontoDisconnectedProperties.BezeichnungErweitert:
                    SetIsDisconnected((SachkontodatenExPropertiesAsInt & (int)DisconnectedSachkontodatenExProperties.KontobezeichnungErweitert) > 0);
                    break;
                case SachkontoDisconnectedProperties.Selektion:
                    SetIsDisconnected((SachkontodatenExPropertiesAsInt & (int)DisconnectedSachkontodatenExProperties.Selektion) > 0);
                    break;
                case SachkontoDisconnectedProperties.DatumVon:
                    SetIsDisconnected((SachkontoPropertiesAsInt & (int)DisconnectedSachkontoProperties.DatumVon) > 0);
                    break;
                case SachkontoDisconnectedProperties.DatumBis:
                    SetIsDisconnected((SachkontoPropertiesAsInt & (int)DisconnectedSachkontoProperties.DatumBis) > 0);
                    break;
                case SachkontoDisconnectedProperties.Information:
                    SetIsDisconnected((SachkontoPropertiesAsInt & (int)DisconnectedSachkontoProperties.Konteninfo) > 0);
                    break;
                case SachkontoDisconnectedProperties.IsJahreswechsel:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.Jahreswechsel) > 0);
                    break;
                case SachkontoDisconnectedProperties.IsAbstimmen:
                    SetIsDisconnected((SachkontodatenExPropertiesAsInt & (int)DisconnectedSachkontodatenExProperties.Abstimmen) > 0);
                    break;
                case SachkontoDisconnectedProperties.IsFakturaRelevant:
                    SetIsDisconnected((SachkontoPropertiesAsInt & (int)DisconnectedSachkontoProperties.Fakturarelevant) > 0);
                    break;
                case SachkontoDisconnectedProperties.IsWorkflowRelevant:
                    SetIsDisconnected((SachkontoPropertiesAsInt & (int)DisconnectedSachkontoProperties.IsWorkflowVisible) > 0);
                    break;
                case SachkontoDisconnectedProperties.HasOpos:
                    SetIsDisconnected((SachkontoPropertiesAsInt & (int)DisconnectedSachkontoProperties.HasOpos) > 0);
                    break;
                case SachkontoDisconnectedProperties.HasWorkflow:
                    SetIsDisconnected((SachkontoPropertiesAsInt & (int)DisconnectedSachkontoProperties.BelegOnline) > 0);
                    break;
                case SachkontoDisconnectedProperties.HasMenge:
                    SetIsDisconnected((SachkontoPropertiesAsInt & (int)DisconnectedSachkontoProperties.HasMenge) > 0);
                    break;
                case SachkontoDisconnectedProperties.IgnoreUstVa:
                    SetIsDisconnected((SachkontodatenExPropertiesAsInt & (int)DisconnectedSachkontodatenExProperties.KeineUstVaZuordnung) > 0);
                    break;
                case SachkontoDisconnectedProperties.Kostenstelle:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.SolmerexId) > 0);
                    break;
                case SachkontoDisconnectedProperties.Kostentraeger:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.KtrId) > 0);
                    break;
                case SachkontoDisconnectedProperties.Kontenzuordnung:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.BilanzGuv) > 0);
                    break;
                case SachkontoDisconnectedProperties.Kontenzuordnung43:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.BilanzGuv43) > 0);
                    break;
                case SachkontoDisconnectedProperties.Kontenart:
                    SetIsDisconnected((SachkontoPropertiesAsInt & (int)DisconnectedSachkontoProperties.Art) > 0);
                    break;
                case SachkontoDisconnectedProperties.Funktion:
                    SetIsDisconnected((SachkontoPropertiesAsInt & (int)DisconnectedSachkontoProperties.Funktion) > 0);
                    break;
                case SachkontoDisconnectedProperties.Waehrung:
                    SetIsDisconnected((SachkontodatenExPropertiesAsInt & (int)DisconnectedSachkontodatenExProperties.WaehrungIsoAlpha) > 0);
                    break;
                case SachkontoDisconnectedProperties.Klasse:
                    SetIsDisconnected((SachkontoPropertiesAsInt & (int)DisconnectedSachkontoProperties.Klasse) > 0);
                    break;
                case SachkontoDisconnectedProperties.GegenstandswertBilanz:
                    SetIsDisconnected((SachkontoPropertiesAsInt & (int)DisconnectedSachkontoProperties.Gegenstandswerte) > 0);
                    break;
                case SachkontoDisconnectedProperties.Gegenstandswert43:
                    SetIsDisconnected((SachkontoPropertiesAsInt & (int)DisconnectedSachkontoProperties.GegenstandswerteAG43) > 0);
                    break;
                case SachkontoDisconnectedProperties.Kapitalkontenentwicklung:
                    SetIsDisconnected((SachkontoPropertiesAsInt & (int)DisconnectedSachkontoProperties.KKEntwZuord) > 0);
                    break;
                case SachkontoDisconnectedProperties.Verdichtung:
                    SetIsDisconnected((SachkontodatenExPropertiesAsInt & (int)DisconnectedSachkontodatenExProperties.Verdichtung) > 0);
                    break;
                case SachkontoDisconnectedProperties.Textbaustein:
                    SetIsDisconnected((SachkontodatenExPropertiesAsInt & (int)DisconnectedSachkontodatenExProperties.TextbausteinId) > 0);
                    break;
                case SachkontoDisconnectedProperties.Steuerbereich:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.Steuerbereich) > 0);
                    break;
                case SachkontoDisconnectedProperties.Steuerschluessel:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.SteuerschluesselId) > 0);
                    break;
                case SachkontoDisconnectedProperties.Hauptkonto:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.HauptKontoId) > 0);
                    break;
                case SachkontoDisconnectedProperties.EbKonto:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.EbKontoId) > 0);
                    break;
                case SachkontoDisconnectedProperties.Konsokonto:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.KonsoKontoId) > 0);
                    break;
                case SachkontoDisconnectedProperties.Verdichtungskonto:
                    SetIsDisconnected((SachkontodatenExPropertiesAsInt & (int)DisconnectedSachkontodatenExProperties.VerdichtungskontoId) > 0);
                    break;
                case SachkontoDisconnectedProperties.KontoAutoUmbuchung:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.KontoAutoUmbId) > 0);
                    break;
                case SachkontoDisconnectedProperties.KontoLaufendeAfa:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.KontoLfdAfAId) > 0);
                    break;
                case SachkontoDisconnectedProperties.KontoSonderAfa:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.KontoSonderAfAId) > 0);
                    break;
                case SachkontoDisconnectedProperties.KontoFoerdermittel:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.KontoFoerdermittelId) > 0);
                    break;
                case SachkontoDisconnectedProperties.InterimsKonto:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.InterimskontoId) > 0);
                    break;
                case SachkontoDisconnectedProperties.InterimsKontoDebitor:
                    SetIsDisconnected((SachkontodatenExPropertiesAsInt & (int)DisconnectedSachkontodatenExProperties.InterimskontoDebitorId) > 0);
                    break;
                case SachkontoDisconnectedProperties.InterimsKontoKreditor:
                    SetIsDisconnected((SachkontodatenExPropertiesAsInt & (int)DisconnectedSachkontodatenExProperties.InterimskontoKreditorId) > 0);
                    break;
                case SachkontoDisconnectedProperties.UmbuchungKonto:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.UmbKontoId) > 0);
                    break;
                case SachkontoDisconnectedProperties.UmbuchungKontoProzent:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.UmbKontoProzent) > 0);
                    break;
                case SachkontoDisconnectedProperties.UmbuchungKontoTyp:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.UmbKontoTyp) > 0);
                    break;
                // These last two fields still get a bit test and a coloured, clickable button,
                // though GetToolTipValue shows no archive value for them.
                case SachkontoDisconnectedProperties.DavonPositionen:
                    SetIsDisconnected((SachkontodatenPropertiesAsInt & (int)DisconnectedSachkontodatenProperties.DavonPositionen) > 0);
                    break;
                case SachkontoDisconnectedProperties.KontenplanZuordnungen:
                    SetIsDisconnected((SachkontoPropertiesAsInt & (int)DisconnectedSachkontoProperties.KontenplanZuordnungen) > 0);
                    break;
            }
        }

        /// <summary>
        /// The single place that turns a bit test into the button's look, keeping the colour, the
        /// glyph and the click guard in the constructor in step.
        /// </summary>
        private void SetIsDisconnected(bool isDisconnected) {
            _isDisconnected = isDisconnected;

            // Turns back on a button that DisableMe disabled while the type was None.
            ImageButton.IsEnabled = true;
            // The green used here must keep the same colour as __archiveForeground, because the
            // click handler treats that colour as linked and ignores the click.
            ImageButton.Foreground = isDisconnected ? Brushes.DarkOrange : Brushes.Green;
            ImageButton.Content = isDisconnected ? "\uF127" /*fa-chain-broken*/ : "\uF0C1" /* fa-chain */;

            // The tooltip is rebuilt last so that it reads the _isDisconnected value stored just
            // above.
            SetToolTip();
        }

        /// <summary>
        /// Linked fields get fixed text. Disconnected ones get the reset hint plus the archive
        /// value. When GetToolTipValue returns null, the interpolation inserts nothing, so the hint
        /// ends after the click instruction.
        /// </summary>
        private void SetToolTip() {
            ImageButton.ToolTip = _isDisconnected
                ? $"Die Daten wurden individuell verändert und müssen manuell aktualisiert werden\n--> KLICK auf das Symbol setzt den Archivwert und die Bindung zum Archiv{GetToolTipValue()}"
                : "Die Daten werden automatisch mit dem Archiv abgeglichen";
        }

        /// <summary>
        /// Each returned string starts with a line break so the value appears on its own line below
        /// the hint. Each case chooses whether the value comes straight from ArchivSachkonto or
        /// through its CurrentDaten.
        /// </summary>
        private string GetToolTipValue() {
            var konto = ArchivSachkonto;
            // Without an archive account there is no value to show, but the disconnected hint is
            // still displayed.
            if (konto == null) {
                return null;
            }

            switch (DisconnectedPropertyType) {
                case SachkontoDisconnectedProperties.None: return null;
                case SachkontoDisconnectedProperties.BezeichnungFibu: return $"\nWert: {konto.CurrentDaten.BezeichnungFibu}";
                case SachkontoDisconnectedProperties.BezeichnungAbschluss: return $"\nWert: {konto.CurrentDaten.BezeichnungJAB}";
                case SachkontoDisconnectedProperties.BezeichnungFremdFibu: return $"\nWert: {konto.CurrentDaten.BezeichnungFremd}";
                case SachkontoDisconnectedProperties.BezeichnungFremdAbschluss: return $"\nWert: {konto.CurrentDaten.BezeichnungFremdJAB}";
                case SachkontoDisconnectedProperties.BezeichnungErweitert: return $"\nWert: {konto.CurrentDaten.KontobezeichnungErweitert}";
                case SachkontoDisconnectedProperties.Selektion: return $"\nWert: {konto.CurrentDaten.Selektion}";
                // Dates use the short date pattern of the current culture.
                case SachkontoDisconnectedProperties.DatumVon: return $"\nWert: {konto.BeginnKonto:d}";
                case SachkontoDisconnectedProperties.DatumBis: return $"\nWert: {konto.EndeKonto:d}";
                case SachkontoDisconnectedProperties.Information: return $"\nWert: {konto.Konteninfo}";
                // Boolean fields are shown as Ja or Nein.
                case SachkontoDisconnectedProperties.IsJahreswechsel: return $"\nWert: {(konto.CurrentDaten.Jahreswechsel ? "Ja" : "Nein")}";
                case SachkontoDisconnectedProperties.IsAbstimmen: return $"\nWert: {(konto.CurrentDaten.Abstimmen ? "Ja" : "Nein")}";
                case SachkontoDisconnectedProperties.IsFakturaRelevant: return $"\nWert: {(konto.Fakturarelevanz ? "Ja" : "Nein")}";
                case SachkontoDisconnectedProperties.IsWorkflowRelevant: return $"\nWert: {(konto.IsWorkflowVisible ? "Ja" : "Nein")}";
                case SachkontoDisconnectedProperties.HasOpos: return $"\nWert: {(konto.AnzeigeOpos ? "Ja" : "Nein")}";
                case SachkontoDisconnectedProperties.HasWorkflow: return $"\nWert: {(konto.BelegOnline ? "Ja" : "Nein")}";
                case SachkontoDisconnectedProperties.HasMenge: return $"\nWert: {(konto.Menge ? "Ja" : "Nein")}";
                case SachkontoDisconnectedProperties.IgnoreUstVa: return $"\nWert: {(konto.CurrentDaten.KeineUstVaZuordnung ? "Ja" : "Nein")}";
                // References prefer the related object's Bezeichnung and fall back to the id's
                // ToString when the related object is null.
                case SachkontoDisconnectedProperties.Kostenstelle: return $"\nWert: {konto.CurrentDaten.Solmerex?.Bezeichnung ?? konto.CurrentDaten.SolmerexId.ToString()}";
                case SachkontoDisconnectedProperties.Kostentraeger: return $"\nWert: {konto.CurrentDaten.Ktr?.Bezeichnung ?? konto.CurrentDaten.KtrId.ToString()}";
                case SachkontoDisconnectedProperties.Kontenzuordnung: return $"\nWert: {konto.CurrentDaten.BilanzGuv}";
                case SachkontoDisconnectedProperties.Kontenzuordnung43: return $"\nWert: {konto.CurrentDaten.BilanzGuv43}";
                case SachkontoDisconnectedProperties.Kontenart: return $"\nWert: {konto.Kontenart}";
                case SachkontoDisconnectedProperties.Funktion: return $"\nWert: {konto.Funktion}";
                case SachkontoDisconnectedProperties.Waehrung: return $"\nWert: {konto.CurrentDaten.WaehrungIsoAlpha}";
                case SachkontoDisconnectedProperties.Klasse: return $"\nWert: {konto.Kontenklasse}";
                case SachkontoDisconnectedProperties.GegenstandswertBilanz: return $"\nWert: {konto.GegenstandswerteBilanz}";
                case SachkontoDisconnectedProperties.Gegenstandswert43: return $"\nWert: {konto.Gegenstandswerte43}";
                case SachkontoDisconnectedProperties.Kapitalkontenentwicklung: return $"\nWert: {konto.KKEEntwZuord}";
                case SachkontoDisconnectedProperties.Verdichtung: return $"\nWert: {konto.CurrentDaten.Verdichtung}";
                case SachkontoDisconnectedProperties.Textbaustein: return $"\nWert: {konto.CurrentDaten.Textbaustein?.Bausteintext ?? konto.CurrentDaten.TextbausteinId.ToString()}";
                case SachkontoDisconnectedProperties.Steuerbereich: return $"\nWert: {konto.CurrentDaten.Steuerbereich}";
                case SachkontoDisconnectedProperties.Steuerschluessel: return $"\nWert: {konto.CurrentDaten.Steuerschluessel?.Nummer ?? konto.CurrentDaten.SteuerschluesselId}";
                // Account references show the number from GetKontonummer and fall back to the
                // stored id when the related account is null.
                case SachkontoDisconnectedProperties.Hauptkonto: return $"\nWert: {konto.CurrentDaten.HauptKonto?.GetKontonummer() ?? konto.CurrentDaten.HauptKontoId.ToString()}";
                case SachkontoDisconnectedProperties.EbKonto: return $"\nWert: {konto.CurrentDaten.EbKonto?.GetKontonummer() ?? konto.CurrentDaten.EbKontoId.ToString()}";
                case SachkontoDisconnectedProperties.Konsokonto: return $"\nWert: {konto.CurrentDaten.KonsoKonto?.GetKontonummer() ?? konto.CurrentDaten.KonsoKontoId.ToString()}";
                case SachkontoDisconnectedProperties.Verdichtungskonto: return $"\nWert: {konto.CurrentDaten.Verdichtungskonto?.GetKontonummer() ?? konto.CurrentDaten.VerdichtungskontoId.ToString()}";
                case SachkontoDisconnectedProperties.KontoAutoUmbuchung: return $"\nWert: {konto.CurrentDaten.KontoAutoUmb?.GetKontonummer() ?? konto.CurrentDaten.KontoAutoUmbId.ToString()}";
                case SachkontoDisconnectedProperties.KontoLaufendeAfa: return $"\nWert: {konto.CurrentDaten.KontoLfdAfA?.GetKontonummer() ?? konto.CurrentDaten.KontoLfdAfAId.ToString()}";
                case SachkontoDisconnectedProperties.KontoSonderAfa: return $"\nWert: {konto.CurrentDaten.KontoSonderAfA?.GetKontonummer() ?? konto.CurrentDaten.KontoSonderAfAId.ToString()}";
                case SachkontoDisconnectedProperties.KontoFoerdermittel: return $"\nWert: {(konto.CurrentDaten.KontoFoerdermittel?.GetKontonummer() ?? konto.CurrentDaten.KontoFoerdermittelId.ToString())}";
                case SachkontoDisconnectedProperties.InterimsKonto: return $"\nWert: {(konto.CurrentDaten.Interimskonto?.GetKontonummer() ?? konto.CurrentDaten.InterimskontoId.ToString())}";
                case SachkontoDisconnectedProperties.InterimsKontoDebitor: return $"\nWert: {(konto.CurrentDaten.InterimskontoDebitor?.GetKontonummer() ?? konto.CurrentDaten.InterimskontoDebitorId.ToString())}";
                case SachkontoDisconnectedProperties.InterimsKontoKreditor: return $"\nWert: {(konto.CurrentDaten.InterimskontoKreditor?.GetKontonummer() ?? konto.CurrentDaten.InterimskontoKreditorId.ToString())}";
                case SachkontoDisconnectedProperties.UmbuchungKonto: return $"\nWert: {konto.CurrentDaten.UmbKonto?.GetKontonummer() ?? konto.CurrentDaten.UmbKontoId.ToString()}";
                // F2 gives two decimal places in the current culture; for example, 12.5 becomes
                // 12.50, or 12,50 under a German culture.
                case SachkontoDisconnectedProperties.UmbuchungKontoProzent: return $"\nWert: {konto.CurrentDaten.UmbKontoProzent:F2}";
                case SachkontoDisconnectedProperties.UmbuchungKontoTyp: return $"\nWert: {konto.CurrentDaten.UmbKontoTyp}";
                // These fields, None and any unlisted value return null, so their tooltip shows
                // the hint without a value line.
                case SachkontoDisconnectedProperties.DavonPositionen: return null;
                case SachkontoDisconnectedProperties.KontenplanZuordnungen: return null;
                default: return null;
            }
        }
    }
}

/*
 * Connects the report-settings controls of the Fibu report panel to eight BindingSources, one per
 * report type, whose items are the nested settings classes aliased below. Every binding is added
 * between BeginInit and EndInit on all eight sources. Most bindings use OnPropertyChanged, so a
 * control change is written into the settings object at once; the date boxes use OnValidation
 * instead. Fields that need conversion get Format and Parse handlers defined elsewhere in the
 * class, shared by number ranges, dates and checkbox groups that feed a single property.
 * CreateBindings must run once, after the controls and sources exist, because adding a second
 * binding to the same control property makes DataBindings.Add throw.
 */
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using DynamicLoaderReportControl;
using Vallalia.AuswertungenLib;
using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.DBIntf;
using Vallalia.Common.Controls.FilterControl;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen;
using Vallalia.Data.Stammdaten;
using Vallalia.MVC.Patterns;
using Vallalia.MVC.Patterns.CommandInvoker;
using Vallalia.Rechnungswesen.Lib;
using Vallalia.RW.Lib.Utility;
using System.ComponentModel;
using System.Windows.Forms;
// The binding sources' item types, named as the bindings name them
using KontenlisteBO = Vallalia.Rechnungswesen.ReportSettingsFibu.KtoListe;
using ErfassungslisteBO = Vallalia.Rechnungswesen.ReportSettingsFibu.ErfListe;
using BwaBO = Vallalia.Rechnungswesen.ReportSettingsFibu.BwaListe;
using OposBO = Vallalia.Rechnungswesen.ReportSettingsFibu.OposListe;
using DauerbuchungBO = Vallalia.Rechnungswesen.ReportSettingsFibu.DauerbuchungenListe;
using RapBO = Vallalia.Rechnungswesen.ReportSettingsFibu.RapListe;
using InfobriefeBO = Vallalia.Rechnungswesen.ReportSettingsFibu.InfobriefListe;
using SaldenbilanzBO = Vallalia.Rechnungswesen.ReportSettingsFibu.SaldenbilanzListe;

namespace Vallalia.Rechnungswesen.View
{
	public partial class FibuReportControl : UserControl, IDynamicControlLoader
	{
		/// <summary>
		/// Builds every binding in one pass. All eight BeginInit calls come before the first Add
		/// and all eight EndInit calls after the last one, so each BindingSource handles the whole
		/// setup as one initialization phase. Each Add returns the new Binding, which lets a Parse
		/// handler be chained onto the call or the bindings be gathered into arrays. The fifth
		/// argument picks when the control writes back, and the fourth (formattingEnabled) decides
		/// whether the binding converts between the control's and the property's types.
		/// </summary>
		private void CreateBindings()
		{
			((System.ComponentModel.ISupportInitialize)(this.kontenlisteBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.erfassungslisteBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bwaBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.oposBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dauerbuchungBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rapBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.infobriefBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.saldenbilanzListeBindingSource)).BeginInit();

			// kontenliste
			this.ktoListeKontentypCb.DataBindings.Add("SelectedItem", this.kontenlisteBindingSource, nameof(KontenlisteBO.Kontentyp), false, DataSourceUpdateMode.OnPropertyChanged);
			// SelectedItem with formatting off writes the chosen combo item to Mit0Salden
			// unconverted, so the combo's items have to be values of the property's type.
			this.ktoListeMit0SaldenCb.DataBindings.Add("SelectedItem", this.kontenlisteBindingSource, nameof(KontenlisteBO.Mit0Salden), false, DataSourceUpdateMode.OnPropertyChanged);
			// Parse runs on the way from the text box to KontoVon, before the value is stored; the
			// same handler is reused for every number-range box in this method.
			this.ktoListeKontoVonTxt.DataBindings.Add("Text", this.kontenlisteBindingSource, nameof(KontenlisteBO.KontoVon), true, DataSourceUpdateMode.OnPropertyChanged).Parse += NummernBinding_Parse;
			// KontoBis gets its own binding with the same parse handler, so both ends of the range
			// are converted the same way.
			this.ktoListeKontoBisTxt.DataBindings.Add("Text", this.kontenlisteBindingSource, nameof(KontenlisteBO.KontoBis), true, DataSourceUpdateMode.OnPropertyChanged).Parse += NummernBinding_Parse;
			// Formatting is on here but no handler is attached, so only the binding's built-in
			// conversion applies to the selection text.
			this.ktoListeKontoSelektionTxt.DataBindings.Add("Text", this.kontenlisteBindingSource, nameof(KontenlisteBO.KontoSelektion), true, DataSourceUpdateMode.OnPropertyChanged);
			// Checked is written back as soon as the box is clicked, not when focus leaves it.
			this.ktoListeOhneUmbuchungenAusAbschlussChk.DataBindings.Add("Checked", this.kontenlisteBindingSource, nameof(KontenlisteBO.OhneUmbuchungenAusAbschluss), false, DataSourceUpdateMode.OnPropertyChanged);
			// The value is the combo item itself, as with the other SelectedItem bindings that
			// have formatting off.
			this.ktoListeWertLautCb.DataBindings.Add("SelectedItem", this.kontenlisteBindingSource, nameof(KontenlisteBO.WerteLaut), false, DataSourceUpdateMode.OnPropertyChanged);
			// The filter controls are bound through Text with formatting off, so their text
			// reaches Kostenstelle and Kostentraeger unconverted.
			this.ktoListeKostenstelleFilter.DataBindings.Add("Text", this.kontenlisteBindingSource, nameof(KontenlisteBO.Kostenstelle), false, DataSourceUpdateMode.OnPropertyChanged);
			this.ktoListeKostentraegerFilter.DataBindings.Add("Text", this.kontenlisteBindingSource, nameof(KontenlisteBO.Kostentraeger), false, DataSourceUpdateMode.OnPropertyChanged);

			// The selection boxes use formatting on, unlike the filter controls above bound to the
			// related Kostenstelle and Kostentraeger properties.
			this.ktoListeKostenstelleSelektionTxt.DataBindings.Add("Text", this.kontenlisteBindingSource, nameof(KontenlisteBO.KostenstelleSelektion), true, DataSourceUpdateMode.OnPropertyChanged);
			this.ktoListeKostentraegerSelektionTxt.DataBindings.Add("Text", this.kontenlisteBindingSource, nameof(KontenlisteBO.KostentraegerSelektion), true, DataSourceUpdateMode.OnPropertyChanged);
			// Each group-evaluation flag has its own checkbox and property; these are plain
			// boolean bindings without handlers.
			this.ktoListeKostenstelleGruppenauswertungChk.DataBindings.Add("Checked", this.kontenlisteBindingSource, nameof(KontenlisteBO.KostenstelleGruppenauswertung), true, DataSourceUpdateMode.OnPropertyChanged);
			this.ktoListeKostentraegerGruppenauswertungChk.DataBindings.Add("Checked", this.kontenlisteBindingSource, nameof(KontenlisteBO.KostentraegerGruppenauswertung), true, DataSourceUpdateMode.OnPropertyChanged);

			// Ten checkboxes, one per Kontenklasse 0 to 9, are all bound to the single
			// Kontenklassen property. The array only collects the ten Bindings returned by Add so
			// the loop can attach one Format/Parse pair to each. Without those handlers each box
			// would show and write the whole Kontenklassen value as its Checked state. The
			// handlers receive the Binding as sender, through which the owning checkbox can be
			// reached.
			foreach (var b in new System.Windows.Forms.Binding[]{
				this.ktoListeKontenklasse0Chk.DataBindings.Add("Checked", this.kontenlisteBindingSource, nameof(KontenlisteBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.ktoListeKontenklasse1Chk.DataBindings.Add("Checked", this.kontenlisteBindingSource, nameof(KontenlisteBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.ktoListeKontenklasse2Chk.DataBindings.Add("Checked", this.kontenlisteBindingSource, nameof(KontenlisteBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.ktoListeKontenklasse3Chk.DataBindings.Add("Checked", this.kontenlisteBindingSource, nameof(KontenlisteBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.ktoListeKontenklasse4Chk.DataBindings.Add("Checked", this.kontenlisteBindingSource, nameof(KontenlisteBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.ktoListeKontenklasse5Chk.DataBindings.Add("Checked", this.kontenlisteBindingSource, nameof(KontenlisteBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.ktoListeKontenklasse6Chk.DataBindings.Add("Checked", this.kontenlisteBindingSource, nameof(KontenlisteBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.ktoListeKontenklasse7Chk.DataBindings.Add("Checked", this.kontenlisteBindingSource, nameof(KontenlisteBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.ktoListeKontenklasse8Chk.DataBindings.Add("Checked", this.kontenlisteBindingSource, nameof(KontenlisteBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.ktoListeKontenklasse9Chk.DataBindings.Add("Checked", this.kontenlisteBindingSource, nameof(KontenlisteBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged)
			})
			{
				// Format runs whenever the binding pushes Kontenklassen into its checkbox, so each
				// box is redrawn from the shared value.
				b.Format += this.BindingKontenklasseKontenliste_Format;
				// Parse runs when a box's Checked changes; the value it returns replaces the whole
				// Kontenklassen property, so it has to carry the state of the other nine boxes
				// too.
				b.Parse += this.BindingKontenklasseKontenliste_Parse;
			}

			// erfassungsliste
			this.erfListeNummerVonTxt.DataBindings.Add("Text", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.NummerVon), true, DataSourceUpdateMode.OnPropertyChanged).Parse += NummernBinding_Parse;
			// Same number-range pattern as KontoVon/KontoBis, applied to the Erfassungsliste's
			// NummerVon and NummerBis.
			this.erfListeNummerBisTxt.DataBindings.Add("Text", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.NummerBis), true, DataSourceUpdateMode.OnPropertyChanged).Parse += NummernBinding_Parse;
			// With OnPropertyChanged the filter text is stored on every change of Text, not only
			// when the control loses focus.
			this.erfListeKontoFilter.DataBindings.Add("Text", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.Konto), false, DataSourceUpdateMode.OnPropertyChanged);
			this.erfListeSteuerschluesselTxt.DataBindings.Add("Text", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.Steuerschluessel), false, DataSourceUpdateMode.OnPropertyChanged);
			// Search texts are written at each keystroke, so the settings object always holds what
			// is currently typed.
			this.erfListeSearchInBelegNr1Txt.DataBindings.Add("Text", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.SearchInBelegNr1), false, DataSourceUpdateMode.OnPropertyChanged);
			this.erfListeSearchInTextTxt.DataBindings.Add("Text", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.SearchInText), false, DataSourceUpdateMode.OnPropertyChanged);
			this.erfListeKostenstelleFilter.DataBindings.Add("Text", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.Kostenstelle), false, DataSourceUpdateMode.OnPropertyChanged);
			this.erfListeKostentraegerFilter.DataBindings.Add("Text", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.Kostentraeger), false, DataSourceUpdateMode.OnPropertyChanged);
			// Formatting is on for the sort column, so the selected item may be converted to the
			// property's type.
			this.erfListeSortColumnCb.DataBindings.Add("SelectedItem", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.SortColumn), true, DataSourceUpdateMode.OnPropertyChanged);
			// SelectedValue stores the value taken from the combo's data source, not the displayed
			// item, so this combo must be filled through DataSource for SortDesc to receive
			// anything.
			this.erfListeSortDescCb.DataBindings.Add("SelectedValue", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.SortDesc), true, DataSourceUpdateMode.OnPropertyChanged);
			// Deleted-entry display choice is taken from the selected item with formatting on.
			this.erfListeAnzeigeGeloeschteCb.DataBindings.Add("SelectedItem", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.AnzeigeGeloeschte), true, DataSourceUpdateMode.OnPropertyChanged);
			// Bound through SelectedValue with formatting off, so the value member of the chosen
			// entry is written unconverted.
			this.erfListeUserDbInitialCreatedCb.DataBindings.Add("SelectedValue", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.UserDbInitialCreated), false, DataSourceUpdateMode.OnPropertyChanged);
			// Plain boolean flag, written on each click.
			this.erfListeAnzeigeProtokollGeloeschterDoksChk.DataBindings.Add("Checked", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.AnzeigeProtokollGeloeschterDoks), false, DataSourceUpdateMode.OnPropertyChanged);
			// Unlike the Kontenliste selection box, this one has formatting off.
			this.erfListeKontoSelektionTxt.DataBindings.Add("Text", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.KontoSelektion), false, DataSourceUpdateMode.OnPropertyChanged);
			this.erfListeOhneUmbuchungenAusAbschlussChk.DataBindings.Add("Checked", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.OhneUmbuchungenAusAbschluss), false, DataSourceUpdateMode.OnPropertyChanged);
			// The chosen date kind for the search is taken from the selected item.
			this.erfListeSearchDateCb.DataBindings.Add("SelectedItem", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.SearchDate), true, DataSourceUpdateMode.OnPropertyChanged);

			// Same Kostenstelle/Kostentraeger selection and group bindings as in the Kontenliste,
			// here on the Erfassungsliste source.
			this.erfListeKostenstelleSelektionTxt.DataBindings.Add("Text", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.KostenstelleSelektion), true, DataSourceUpdateMode.OnPropertyChanged);
			this.erfListeKostentraegerSelektionTxt.DataBindings.Add("Text", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.KostentraegerSelektion), true, DataSourceUpdateMode.OnPropertyChanged);
			this.erfListeKostenstelleGruppenauswertungChk.DataBindings.Add("Checked", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.KostenstelleGruppenauswertung), true, DataSourceUpdateMode.OnPropertyChanged);
			this.erfListeKostentraegerGruppenauswertungChk.DataBindings.Add("Checked", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.KostentraegerGruppenauswertung), true, DataSourceUpdateMode.OnPropertyChanged);

			// Correction display option, bound like the other SelectedItem settings with
			// formatting on.
			this.erfListeAnzeigeKorrekturenCb.DataBindings.Add("SelectedItem", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.AnzeigeKorrekturen), true, DataSourceUpdateMode.OnPropertyChanged);

			// The date boxes use OnValidation, so the text reaches DatumVon or DatumBis only when
			// the box validates, and a half-typed date is not parsed at each keystroke. The loop
			// attaches the shared DatumBinding_Format and DatumBinding_Parse pair, which turns the
			// stored value into text and back.
			foreach (var b in new System.Windows.Forms.Binding[]{
				this.erfListeDatumVonTxt.DataBindings.Add("Text", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.DatumVon), true, DataSourceUpdateMode.OnValidation),
				this.erfListeDatumBisTxt.DataBindings.Add("Text", this.erfassungslisteBindingSource, nameof(ErfassungslisteBO.DatumBis), true, DataSourceUpdateMode.OnValidation),
			})
			{ b.Format += this.DatumBinding_Format; b.Parse += this.DatumBinding_Parse; }

			// bwaliste
			bwaListeGliederungIdCb.DataBindings.Add("SelectedValue", this.bwaBindingSource, nameof(BwaBO.GliederungNr), false, DataSourceUpdateMode.OnPropertyChanged);
			// The Gliederung combo is bound by SelectedValue, so it needs a data source whose
			// value member matches GliederungNr.
			bwaListeMitKontenChk.DataBindings.Add("Checked", this.bwaBindingSource, nameof(BwaBO.MitKonten), false, DataSourceUpdateMode.OnPropertyChanged);
			bwaListeUseVerdichtungskontoChk.DataBindings.Add("Checked", this.bwaBindingSource, nameof(BwaBO.UseVerdichtungskonto), false, DataSourceUpdateMode.OnPropertyChanged);
			// The selected item itself becomes KostenstellenHandling, with formatting off.
			bwaListeKostenstellenHandlingCb.DataBindings.Add("SelectedItem", this.bwaBindingSource, nameof(BwaBO.KostenstellenHandling), false, DataSourceUpdateMode.OnPropertyChanged);
			bwaListeKostenstelleFilter.DataBindings.Add("Text", this.bwaBindingSource, nameof(BwaBO.Kostenstelle), false, DataSourceUpdateMode.OnPropertyChanged);
			bwaListeKostentraegerFilter.DataBindings.Add("Text", this.bwaBindingSource, nameof(BwaBO.Kostentraeger), false, DataSourceUpdateMode.OnPropertyChanged);
			// Previous-year accumulation of Kostenstelle/Kostentraeger values, a plain checkbox
			// binding.
			bwaListeKumuVjChk.DataBindings.Add("Checked", this.bwaBindingSource, nameof(BwaBO.KostenstelleTraegerKumulationVorjahre), false, DataSourceUpdateMode.OnPropertyChanged);
			bwaListeOhneUmbuchungenAusAbschlussChk.DataBindings.Add("Checked", this.bwaBindingSource, nameof(BwaBO.OhneUmbuchungenAusAbschluss), false, DataSourceUpdateMode.OnPropertyChanged);
			// AlternativeWertHerkunft takes the combo item unconverted.
			bwaListeAlternativeWertHerkunftCb.DataBindings.Add("SelectedItem", this.bwaBindingSource, nameof(BwaBO.AlternativeWertHerkunft), false, DataSourceUpdateMode.OnPropertyChanged);
			// This binding names its property with a string literal instead of nameof, so renaming
			// Konsolidiert is not caught by the compiler and only shows up when the binding
			// resolves the property at run time.
			bwaListeKonsolidiertChk.DataBindings.Add("Checked", this.bwaBindingSource, "Konsolidiert", false, DataSourceUpdateMode.OnPropertyChanged);

			// Selection and group-evaluation bindings follow the same pattern as the other two
			// lists.
			bwaListeKostenstelleSelektionTxt.DataBindings.Add("Text", this.bwaBindingSource, nameof(BwaBO.KostenstelleSelektion), true, DataSourceUpdateMode.OnPropertyChanged);
			bwaListeKostentraegerSelektionTxt.DataBindings.Add("Text", this.bwaBindingSource, nameof(BwaBO.KostentraegerSelektion), true, DataSourceUpdateMode.OnPropertyChanged);
			bwaListeKostenstelleGruppenauswertungChk.DataBindings.Add("Checked", this.bwaBindingSource, nameof(BwaBO.KostenstelleGruppenauswertung), true, DataSourceUpdateMode.OnPropertyChanged);
			bwaListeKostentraegerGruppenauswertungChk.DataBindings.Add("Checked", this.bwaBindingSource, nameof(BwaBO.KostentraegerGruppenauswertung), true, DataSourceUpdateMode.OnPropertyChanged);

			// Two checkboxes feed the single ExtraColumns property, so, like Kontenklassen, each
			// binding gets a Format handler to derive its Checked state and a Parse handler to
			// rebuild the full ExtraColumns value from it.
			foreach (var b in new System.Windows.Forms.Binding[]{
				this.bwaListeExtraColumnsProzentSummeChk.DataBindings.Add("Checked", this.bwaBindingSource, nameof(BwaBO.ExtraColumns), true, DataSourceUpdateMode.OnPropertyChanged),
				this.bwaListeExtraColumnsProzentGruppeChk.DataBindings.Add("Checked", this.bwaBindingSource, nameof(BwaBO.ExtraColumns), true, DataSourceUpdateMode.OnPropertyChanged)
			})
			{ b.Format += this.BindingExtraColumnsBwaListe_Format; b.Parse += this.BindingExtraColumnsBwaList_Parse; }

			// The BWA date range reuses the Erfassungsliste date handlers and OnValidation, so
			// both reports treat date text the same way.
			foreach (var b in new System.Windows.Forms.Binding[]{
				this.bwaListeDatumVonTxt.DataBindings.Add("Text", this.bwaBindingSource, nameof(BwaBO.DatumVon), true, DataSourceUpdateMode.OnValidation),
				this.bwaListeDatumBisTxt.DataBindings.Add("Text", this.bwaBindingSource, nameof(BwaBO.DatumBis), true, DataSourceUpdateMode.OnValidation),
			})
			{ b.Format += this.DatumBinding_Format; b.Parse += this.DatumBinding_Parse; }

			// opos
			this.oposListeKontentypCb.DataBindings.Add("SelectedItem", this.oposBindingSource, nameof(OposBO.Kontentyp), false, DataSourceUpdateMode.OnPropertyChanged);
			// Verdichtung, display option and both sort columns are bound through SelectedItem
			// with formatting on.
			this.oposVerdichtungCb.DataBindings.Add("SelectedItem", this.oposBindingSource, nameof(OposBO.Verdichtung), true, DataSourceUpdateMode.OnPropertyChanged);
			this.oposAnzeigeCb.DataBindings.Add("SelectedItem", this.oposBindingSource, nameof(OposBO.OposAnzeigeoption), true, DataSourceUpdateMode.OnPropertyChanged);
			this.oposSortKtoCb.DataBindings.Add("SelectedItem", this.oposBindingSource, nameof(OposBO.SortierungKonten), true, DataSourceUpdateMode.OnPropertyChanged);
			// Sort directions use SelectedValue, as in the other lists, so these combos must be
			// bound to a data source.
			this.oposSortKtoDirCb.DataBindings.Add("SelectedValue", this.oposBindingSource, nameof(OposBO.SortierungKontenDesc), true, DataSourceUpdateMode.OnPropertyChanged);
			this.oposSortBelegCb.DataBindings.Add("SelectedItem", this.oposBindingSource, nameof(OposBO.SortierungBelege), true, DataSourceUpdateMode.OnPropertyChanged);
			this.oposSortBelegDirCb.DataBindings.Add("SelectedValue", this.oposBindingSource, nameof(OposBO.SortierungBelegeDesc), true, DataSourceUpdateMode.OnPropertyChanged);
			// The account range uses the shared number parse handler, as in the Kontenliste.
			this.oposKtoVonTextBox.DataBindings.Add("Text", this.oposBindingSource, nameof(OposBO.KontoNrVon), true, DataSourceUpdateMode.OnPropertyChanged).Parse += NummernBinding_Parse;
			this.oposKtoBisTextBox.DataBindings.Add("Text", this.oposBindingSource, nameof(OposBO.KontoNrBis), true, DataSourceUpdateMode.OnPropertyChanged).Parse += NummernBinding_Parse;
			// Print options for address, sum and entry text are plain checkbox bindings.
			this.oposAdresseCheckBox.DataBindings.Add("Checked", this.oposBindingSource, nameof(OposBO.DruckAdresse), false, DataSourceUpdateMode.OnPropertyChanged);
			this.oposSummeCheckBox.DataBindings.Add("Checked", this.oposBindingSource, nameof(OposBO.DruckSumme), false, DataSourceUpdateMode.OnPropertyChanged);
			// The selection text has formatting off, so it is stored as typed.
			this.oposKtoSelektionTextBox.DataBindings.Add("Text", this.oposBindingSource, nameof(OposBO.KontoSelektion), false, DataSourceUpdateMode.OnPropertyChanged);
			this.oposErfassungstextCheckBox.DataBindings.Add("Checked", this.oposBindingSource, nameof(OposBO.DruckErfassungstext), false, DataSourceUpdateMode.OnPropertyChanged);

			// dauerbuchung
			this.dauListeSortColCb.DataBindings.Add("SelectedItem", this.dauerbuchungBindingSource, nameof(DauerbuchungBO.SortColumn), true, DataSourceUpdateMode.OnPropertyChanged);
			// Sort direction via SelectedValue, sort column and deleted-entry display via
			// SelectedItem, the same trio as in the other list reports.
			this.dauListeSortDescCb.DataBindings.Add("SelectedValue", this.dauerbuchungBindingSource, nameof(DauerbuchungBO.SortDesc), true, DataSourceUpdateMode.OnPropertyChanged);
			// Deleted-entry display for standing entries, taken from the selected item.
			this.dauListeGeloeschteCb.DataBindings.Add("SelectedItem", this.dauerbuchungBindingSource, nameof(DauerbuchungBO.AnzeigeGeloeschte), true, DataSourceUpdateMode.OnPropertyChanged);

			// ruecklaeufer
			this.rapListeSortColCb.DataBindings.Add("SelectedItem", this.rapBindingSource, nameof(RapBO.SortColumn), true, DataSourceUpdateMode.OnPropertyChanged);
			// Same sort and deleted-entry trio as the Dauerbuchung list, on the rap source.
			this.rapListeSortDescCb.DataBindings.Add("SelectedValue", this.rapBindingSource, nameof(RapBO.SortDesc), true, DataSourceUpdateMode.OnPropertyChanged);
			this.rapListeGeloeschteCb.DataBindings.Add("SelectedItem", this.rapBindingSource, nameof(RapBO.AnzeigeGeloeschte), true, DataSourceUpdateMode.OnPropertyChanged);
			// Summenzeile is a plain checkbox flag.
			this.rapListeSummeChk.DataBindings.Add("Checked", this.rapBindingSource, nameof(RapBO.Summenzeile), false, DataSourceUpdateMode.OnPropertyChanged);
			// The account range of this list reuses the shared number parse handler.
			this.rapListeKtoVonTextBox.DataBindings.Add("Text", this.rapBindingSource, nameof(RapBO.KontoVon), true, DataSourceUpdateMode.OnPropertyChanged).Parse += NummernBinding_Parse;
			this.rapListeKtoBisTextBox.DataBindings.Add("Text", this.rapBindingSource, nameof(RapBO.KontoBis), true, DataSourceUpdateMode.OnPropertyChanged).Parse += NummernBinding_Parse;

			// infobriefe
			this.infoListeSortColCb.DataBindings.Add("SelectedItem", this.infobriefBindingSource, nameof(InfobriefeBO.SortColumn), true, DataSourceUpdateMode.OnPropertyChanged);
			// Sort direction uses SelectedValue and needs a data-bound combo.
			this.infoListeSortDescCb.DataBindings.Add("SelectedValue", this.infobriefBindingSource, nameof(InfobriefeBO.SortDesc), true, DataSourceUpdateMode.OnPropertyChanged);
			// The chosen comment option becomes Kommentare through SelectedItem with formatting
			// on.
			this.infoListeAuswahlCb.DataBindings.Add("SelectedItem", this.infobriefBindingSource, nameof(InfobriefeBO.Kommentare), true, DataSourceUpdateMode.OnPropertyChanged);
			// The up-down control's Value is bound with formatting off, so Antwortzeilen must
			// accept the control's value type as is.
			this.infoListeAntwortzeilenNum.DataBindings.Add("Value", this.infobriefBindingSource, nameof(InfobriefeBO.Antwortzeilen), false, DataSourceUpdateMode.OnPropertyChanged);

			// saldenbilanz
			this.saldenbilanzListeKontoVonTxt.DataBindings.Add("Text", this.saldenbilanzListeBindingSource, nameof(SaldenbilanzBO.KontoVon), true, DataSourceUpdateMode.OnPropertyChanged).Parse += NummernBinding_Parse;
			// The Saldenbilanz account range is parsed by the same number handler as the other
			// ranges.
			this.saldenbilanzListeKontoBisTxt.DataBindings.Add("Text", this.saldenbilanzListeBindingSource, nameof(SaldenbilanzBO.KontoBis), true, DataSourceUpdateMode.OnPropertyChanged).Parse += NummernBinding_Parse;

			// The Saldenbilanz repeats the ten Kontenklasse checkboxes against its own
			// Kontenklassen property, with its own handler pair rather than the Kontenliste one.
			foreach (var b in new System.Windows.Forms.Binding[]{
				this.saldenbilanzListeKontenklasse0Chk.DataBindings.Add("Checked", this.saldenbilanzListeBindingSource, nameof(SaldenbilanzBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.saldenbilanzListeKontenklasse1Chk.DataBindings.Add("Checked", this.saldenbilanzListeBindingSource, nameof(SaldenbilanzBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.saldenbilanzListeKontenklasse2Chk.DataBindings.Add("Checked", this.saldenbilanzListeBindingSource, nameof(SaldenbilanzBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.saldenbilanzListeKontenklasse3Chk.DataBindings.Add("Checked", this.saldenbilanzListeBindingSource, nameof(SaldenbilanzBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.saldenbilanzListeKontenklasse4Chk.DataBindings.Add("Checked", this.saldenbilanzListeBindingSource, nameof(SaldenbilanzBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.saldenbilanzListeKontenklasse5Chk.DataBindings.Add("Checked", this.saldenbilanzListeBindingSource, nameof(SaldenbilanzBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.saldenbilanzListeKontenklasse6Chk.DataBindings.Add("Checked", this.saldenbilanzListeBindingSource, nameof(SaldenbilanzBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.saldenbilanzListeKontenklasse7Chk.DataBindings.Add("Checked", this.saldenbilanzListeBindingSource, nameof(SaldenbilanzBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.saldenbilanzListeKontenklasse8Chk.DataBindings.Add("Checked", this.saldenbilanzListeBindingSource, nameof(SaldenbilanzBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged),
				this.saldenbilanzListeKontenklasse9Chk.DataBindings.Add("Checked", this.saldenbilanzListeBindingSource, nameof(SaldenbilanzBO.Kontenklassen), true, DataSourceUpdateMode.OnPropertyChanged)
			})
			{
				// Format gives each of the ten boxes its Checked state from the shared
				// Kontenklassen value.
				b.Format += this.BindingKontenklasseSaldenbilanzListe_Format;
				// Parse returns the full Kontenklassen value for the Saldenbilanz settings after
				// one box changes.
				b.Parse += this.BindingKontenklasseSaldenbilanzListe_Parse;
			}
			// Added after the checkbox loop but still before EndInit, so it belongs to the same
			// initialization phase as the other Saldenbilanz bindings.
			this.saldenbilanzListeKontoSelektionTxt.DataBindings.Add("Text", this.saldenbilanzListeBindingSource, nameof(SaldenbilanzBO.KontoSelektion), true, DataSourceUpdateMode.OnPropertyChanged);

			((System.ComponentModel.ISupportInitialize)(this.kontenlisteBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.erfassungslisteBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bwaBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.oposBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dauerbuchungBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rapBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.infobriefBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.saldenbilanzListeBindingSource)).EndInit();
		}
	}
}

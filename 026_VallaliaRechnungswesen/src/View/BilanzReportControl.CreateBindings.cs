/*
 * Connects the option controls of a report-settings panel to nine BindingSource objects, one per
 * report kind: account list, postings list, another list sharing the account-class scheme,
 * statement layout, asset schedule, tax profit, overview, result appropriation and capital
 * accounts. Most controls bind one property straight to one data member and push every change at
 * once (OnPropertyChanged). Groups of checkboxes that share one data member go through named
 * Format and Parse handlers of the class. Number range fields share the nummernBinding_Parse
 * handler. The two posting date fields get inline handlers that map empty text to
 * DateTime.MinValue and back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.View
{
    public partial class BilanzReportControl : UserControl, DynamicLoaderReportControl.IDynamicControlLoader
    {
        /// <summary>
        /// Binds every option control to its report's BindingSource in one pass. Each BindingSource
        /// enters initialization with BeginInit before any binding is added and leaves it with
        /// EndInit at the end, in the same order, so they finish initializing only after all
        /// bindings exist. WinForms rejects a second binding for a control property that is already
        /// bound with an ArgumentException. So this method can run only once per control instance,
        /// and every control and binding source field must already be created when it is called.
        /// </summary>
        private void CreateBindings()
        {


            ((ISupportInitialize)this.ktoListeBindingSource).BeginInit();
            ((ISupportInitialize)this.umbListeBindingSource).BeginInit();
            ((ISupportInitialize)this.hueListeBindingSource).BeginInit();
            ((ISupportInitialize)this.gliedListeBindingSource).BeginInit();
            ((ISupportInitialize)this.anlSpiegelListeBindingSource).BeginInit();
            ((ISupportInitialize)this.stGewListeBindingSource).BeginInit();
            ((ISupportInitialize)this.ueberListeBindingSource).BeginInit();
            ((ISupportInitialize)this.ergebnisverwBindingSource).BeginInit();
            ((ISupportInitialize)this.kapitalkontenBindingSource).BeginInit();

            // ktoListeKontentypCb
            this.ktoListeKontentypCb.DataBindings.Add("SelectedItem", this.ktoListeBindingSource, "Kontentyp", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // ktoListeMit0SaldenChk
            this.ktoListeMit0SaldenChk.DataBindings.Add("Checked", this.ktoListeBindingSource, "Mit0Salden", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // ktoListeKontoVonTxt
            this.ktoListeKontoVonTxt.DataBindings.Add("Text", this.ktoListeBindingSource, "KontoVon", true, DataSourceUpdateMode.OnPropertyChanged).Parse += nummernBinding_Parse;

            // ktoListeKontoBisTxt
            this.ktoListeKontoBisTxt.DataBindings.Add("Text", this.ktoListeBindingSource, "KontoBis", true, DataSourceUpdateMode.OnPropertyChanged).Parse += nummernBinding_Parse;

            // ktoListeKontoSelektionTxt
            this.ktoListeKontoSelektionTxt.DataBindings.Add("Text", this.ktoListeBindingSource, "KontoSelektion", true, DataSourceUpdateMode.OnPropertyChanged);

            // ktoListeKontenklasse0Chk
            foreach (Binding ktoKontenklassenBinding in new List<Binding>
            {
                this.ktoListeKontenklasse0Chk.DataBindings.Add("Checked", this.ktoListeBindingSource, "Kontenklassen", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged),
                this.ktoListeKontenklasse1Chk.DataBindings.Add("Checked", this.ktoListeBindingSource, "Kontenklassen", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged),
                this.ktoListeKontenklasse2Chk.DataBindings.Add("Checked", this.ktoListeBindingSource, "Kontenklassen", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged),
                this.ktoListeKontenklasse3Chk.DataBindings.Add("Checked", this.ktoListeBindingSource, "Kontenklassen", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged),
                this.ktoListeKontenklasse4Chk.DataBindings.Add("Checked", this.ktoListeBindingSource, "Kontenklassen", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged),
                this.ktoListeKontenklasse5Chk.DataBindings.Add("Checked", this.ktoListeBindingSource, "Kontenklassen", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged),
                this.ktoListeKontenklasse6Chk.DataBindings.Add("Checked", this.ktoListeBindingSource, "Kontenklassen", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged),
                this.ktoListeKontenklasse7Chk.DataBindings.Add("Checked", this.ktoListeBindingSource, "Kontenklassen", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged),
                this.ktoListeKontenklasse8Chk.DataBindings.Add("Checked", this.ktoListeBindingSource, "Kontenklassen", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged),
                this.ktoListeKontenklasse9Chk.DataBindings.Add("Checked", this.ktoListeBindingSource, "Kontenklassen", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged),
            })
            {
                // Ten checkboxes, named 0 to 9, all bind Checked to the single Kontenklassen
                // member, so no box can map to it directly. The Format handler turns the shared
                // value into each box's Checked state when the source is read. The sender it
                // receives is the Binding, whose Control property tells which box is being filled.
                ktoKontenklassenBinding.Format += bindingKontenklasseKtoListe_Format;
                // Parse runs the other way each time one box's Checked changes, because of
                // OnPropertyChanged. Whatever it returns is written to Kontenklassen as the whole
                // new property value, built from the state of that single box.
                ktoKontenklassenBinding.Parse += bindingKontenklasseKtoListe_Parse;
            }

            // ktoListeAlleDebKredMitSaldoChk
            this.ktoListeAlleDebKredMitSaldoChk.DataBindings.Add("Checked", this.ktoListeBindingSource, "AlleDebKredMitSaldo", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // ktoListeHideSaldoNullChk
            this.ktoListeHideSaldoNullChk.DataBindings.Add("Checked", this.ktoListeBindingSource, "HideSaldoNull", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // umbListeNummerVonTxt
            this.umbListeNummerVonTxt.DataBindings.Add("Text", this.umbListeBindingSource, "NummerVon", true, DataSourceUpdateMode.OnPropertyChanged).Parse += nummernBinding_Parse;

            // umbListeNummerBisTxt
            this.umbListeNummerBisTxt.DataBindings.Add("Text", this.umbListeBindingSource, "NummerBis", true, DataSourceUpdateMode.OnPropertyChanged).Parse += nummernBinding_Parse;

            // umbListeKontoFilter
            this.umbListeKontoFilter.DataBindings.Add("Text", this.umbListeBindingSource, "Konto", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // umbListeSteuerschluesselTxt
            this.umbListeSteuerschluesselTxt.DataBindings.Add("Text", this.umbListeBindingSource, "Steuerschluessel", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // umbListeSearchInBelegNr1Txt
            this.umbListeSearchInBelegNr1Txt.DataBindings.Add("Text", this.umbListeBindingSource, "SearchInBelegNr1", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // umbListeSearchInTextTxt
            this.umbListeSearchInTextTxt.DataBindings.Add("Text", this.umbListeBindingSource, "SearchInText", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // umbListeKostenstelleFilter
            this.umbListeKostenstelleFilter.DataBindings.Add("Text", this.umbListeBindingSource, "Kostenstelle", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // umbListeKostentraegerFilter
            this.umbListeKostentraegerFilter.DataBindings.Add("Text", this.umbListeBindingSource, "Kostentraeger", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // umbListeSortColumnCb
            this.umbListeSortColumnCb.DataBindings.Add("SelectedItem", this.umbListeBindingSource, "SortColumn", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // umbListeSortDescCb
            this.umbListeSortDescCb.DataBindings.Add("SelectedValue", this.umbListeBindingSource, "SortDesc", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // umbListeBuchungsartCb
            this.umbListeBuchungsartCb.DataBindings.Add("SelectedItem", this.umbListeBindingSource, "Buchungsart", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // umbListeKontoSelektionTxt
            this.umbListeKontoSelektionTxt.DataBindings.Add("Text", this.umbListeBindingSource, "KontoSelektion", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // umbListeDatums
            List<Binding> umbListeDatumsBinding = new List<Binding>();
            // Dates are written back only on validation, not on each change as the number fields
            // are. The Parse handler below turns unreadable text into DateTime.MinValue. Pushing
            // on every keystroke would therefore parse half-typed text such as "01.0" and store
            // MinValue while the user is still typing.
            umbListeDatumsBinding.Add(this.umbListeDatumVonTxt.DataBindings.Add("Text", this.umbListeBindingSource, "DatumVon", true, DataSourceUpdateMode.OnValidation));
            // Collecting both date bindings in one list lets a single loop attach the same Format
            // and Parse rules, so start and end date always display and parse alike.
            umbListeDatumsBinding.Add(this.umbListeDatumBisTxt.DataBindings.Add("Text", this.umbListeBindingSource, "DatumBis", true, DataSourceUpdateMode.OnValidation));
            // Each pass creates new lambdas that capture no state, so the two bindings share only
            // their rules, not any data.
            foreach (Binding dtBinding in umbListeDatumsBinding)
            {
                // Format turns the DateTime held in umbListeBindingSource into the text shown in
                // the box.
                dtBinding.Format += (os, oe) =>
                {
                    // Values that are not a DateTime, null for example, are left unchanged.
                    if (oe.Value is DateTime)
                    {
                        DateTime dt = (DateTime)oe.Value;
                        // DateTime.MinValue stands for "no date". Parse below produces exactly
                        // this value for empty or unreadable text, so the two handlers round-trip
                        // an empty field.
                        if (dt == DateTime.MinValue)
                        {
                            // An empty box is shown instead of the minimum date.
                            oe.Value = String.Empty;
                        }
                        else
                        {
                            // In a custom pattern the dots are literal, so the text is always
                            // two-digit day, two-digit month and four-digit year, whatever the
                            // current culture. The same pattern is one that Parse accepts, so the
                            // displayed text parses back to the same day. Any time of day on the
                            // value is not shown, and it is lost once the text is parsed back.
                            oe.Value = dt.ToString("dd.MM.yyyy");
                        }
                    }
                };
                // Parse turns the typed text back into a DateTime before it is written to DatumVon
                // or DatumBis.
                dtBinding.Parse += (os, oe) =>
                {
                    // Only string input is converted; any other value passes through unchanged.
                    if (oe.Value is String)
                    {
                        // After the type check sDt cannot be null, so the IsNullOrEmpty test below
                        // in effect only catches the empty string.
                        string sDt = oe.Value as String;
                        DateTime dt;
                        // Four exact patterns are tried: six or eight digits with no separators,
                        // or dotted with a two- or four-digit year. With a null provider the
                        // current culture's calendar decides which century a two-digit year falls
                        // in. DateTimeStyles.None allows no leading or trailing spaces, so padded
                        // text does not match.
                        if (String.IsNullOrEmpty(sDt) || !DateTime.TryParseExact(sDt, new string[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" }, null, DateTimeStyles.None, out dt))
                        {
                            // Empty and unreadable text both become MinValue. A mistyped date is
                            // therefore stored as "no date" rather than rejected, and it shows as
                            // an empty box the next time the value is formatted.
                            oe.Value = DateTime.MinValue;
                        }
                        else
                        {
                            // A matched pattern gives the date at midnight, with
                            // DateTimeKind.Unspecified.
                            oe.Value = dt;
                        }
                    }
                };
            }

            // hueListeKontoVonTxt
            this.hueListeKontoVonTxt.DataBindings.Add("Text", this.hueListeBindingSource, "KontoVon", true, DataSourceUpdateMode.OnPropertyChanged).Parse += nummernBinding_Parse;

            // hueListeKontoBisTxt
            this.hueListeKontoBisTxt.DataBindings.Add("Text", this.hueListeBindingSource, "KontoBis", true, DataSourceUpdateMode.OnPropertyChanged).Parse += nummernBinding_Parse;

            // hueListeKontenklasse0Chk
            foreach (Binding hueKontenklassenBinding in new List<Binding>
            {
                this.hueListeKontenklasse0Chk.DataBindings.Add("Checked", this.hueListeBindingSource, "Kontenklassen", true, DataSourceUpdateMode.OnPropertyChanged),
                this.hueListeKontenklasse1Chk.DataBindings.Add("Checked", this.hueListeBindingSource, "Kontenklassen", true, DataSourceUpdateMode.OnPropertyChanged),
                this.hueListeKontenklasse2Chk.DataBindings.Add("Checked", this.hueListeBindingSource, "Kontenklassen", true, DataSourceUpdateMode.OnPropertyChanged),
                this.hueListeKontenklasse3Chk.DataBindings.Add("Checked", this.hueListeBindingSource, "Kontenklassen", true, DataSourceUpdateMode.OnPropertyChanged),
                this.hueListeKontenklasse4Chk.DataBindings.Add("Checked", this.hueListeBindingSource, "Kontenklassen", true, DataSourceUpdateMode.OnPropertyChanged),
                this.hueListeKontenklasse5Chk.DataBindings.Add("Checked", this.hueListeBindingSource, "Kontenklassen", true, DataSourceUpdateMode.OnPropertyChanged),
                this.hueListeKontenklasse6Chk.DataBindings.Add("Checked", this.hueListeBindingSource, "Kontenklassen", true, DataSourceUpdateMode.OnPropertyChanged),
                this.hueListeKontenklasse7Chk.DataBindings.Add("Checked", this.hueListeBindingSource, "Kontenklassen", true, DataSourceUpdateMode.OnPropertyChanged),
                this.hueListeKontenklasse8Chk.DataBindings.Add("Checked", this.hueListeBindingSource, "Kontenklassen", true, DataSourceUpdateMode.OnPropertyChanged),
                this.hueListeKontenklasse9Chk.DataBindings.Add("Checked", this.hueListeBindingSource, "Kontenklassen", true, DataSourceUpdateMode.OnPropertyChanged),
            })
            {
                // This uses the same ten-checkbox scheme as the account list, but through
                // hueListeBindingSource and its own handler pair. Changing the ktoListe handlers
                // does not affect these boxes.
                hueKontenklassenBinding.Format += bindingKontenklasseHueListe_Format;
                // Parse builds the value written to this binding source's Kontenklassen from the
                // box whose Checked state changed.
                hueKontenklassenBinding.Parse += bindingKontenklasseHueListe_Parse;
            }

            // hueListeMitUmbuchungenCb
            this.hueListeMitUmbuchungenCb.DataBindings.Add("SelectedItem", this.hueListeBindingSource, "MitUmbuchungen", false, DataSourceUpdateMode.OnPropertyChanged);

            // hueListeKontoSelektionTxt
            this.hueListeKontoSelektionTxt.DataBindings.Add("Text", this.hueListeBindingSource, "KontoSelektion", true, DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeBereicheAktivaChk
            List<Binding> gliedListBereichBindings = new List<Binding>();
            // The four area boxes all bind to the single Bereiche member. Like the account
            // classes, they rely on the Format and Parse handlers attached below to map that one
            // value to each box.
            gliedListBereichBindings.Add(this.gliedListeBereicheAktivaChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "Bereiche", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            gliedListBereichBindings.Add(this.gliedListeBereichePassivaChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "Bereiche", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            gliedListBereichBindings.Add(this.gliedListeBereicheAufwandChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "Bereiche", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // All four bindings go into the list before the loop runs. A box bound to Bereiche
            // after the loop would get no translating handlers.
            gliedListBereichBindings.Add(this.gliedListeBereicheErtragChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "Bereiche", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));

            // One Format/Parse pair serves all four area boxes; the sender Binding's Control tells
            // them apart.
            foreach (Binding gliedListBereichBinding in gliedListBereichBindings)
            {
                // Format sets each box from the shared Bereiche value, and Parse writes the box's
                // Checked state back into that same member.
                gliedListBereichBinding.Format += bindingBereicheGliedListe_Format; ;
                gliedListBereichBinding.Parse += bindingBereicheGliedListe_Parse; ;
            }

            // gliedListeExtraColumnsVorspalteChk
            List<Binding> gliedListExtraColumnBindings = new List<Binding>();
            // Five extra-column boxes share the ExtraColumns member in the same way the area boxes
            // share Bereiche.
            gliedListExtraColumnBindings.Add(this.gliedListeExtraColumnsVorspalteChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "ExtraColumns", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            gliedListExtraColumnBindings.Add(this.gliedListeExtraColumnsProzentSummeChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "ExtraColumns", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            gliedListExtraColumnBindings.Add(this.gliedListeExtraColumnsProzentGruppeChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "ExtraColumns", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            gliedListExtraColumnBindings.Add(this.gliedListeExtraColumnsDiffVjBetragChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "ExtraColumns", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // This is the last of the five. Any new extra-column box must be added to this list so
            // the loop below gives it the translating handlers.
            gliedListExtraColumnBindings.Add(this.gliedListeExtraColumnsDiffVjProzentChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "ExtraColumns", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));

            // Each of the five bindings gets the same handler pair, so all boxes read and write
            // ExtraColumns by one rule.
            foreach (Binding gliedListExtraColumnBinding in gliedListExtraColumnBindings)
            {
                // Format sets each box's Checked state from the shared ExtraColumns value whenever
                // the source is read.
                gliedListExtraColumnBinding.Format += bindingExtraColumnsGliedListe_Format;
                // Parse turns the changed box's Checked state into the new ExtraColumns value.
                // With OnPropertyChanged, this happens at once on each click.
                gliedListExtraColumnBinding.Parse += bindingExtraColumnsGliedList_Parse;
            }

            // gliedListeVerdichtungCb
            this.gliedListeVerdichtungCb.DataBindings.Add("SelectedItem", this.gliedListeBindingSource, "Verdichtung", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeKommentareCb
            this.gliedListeKommentareCb.DataBindings.Add("SelectedItem", this.gliedListeBindingSource, "AnzeigeKommentare", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeMitKontonummerChk
            this.gliedListeMitKontonummerChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "MitKontonummer", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeNurBewegtePositionenChk
            this.gliedListeNurBewegtePositionenChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "NurBewegtePositionen", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeAnzeigeDavonPositionenChk
            this.gliedListeAnzeigeDavonPositionenChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "AnzeigeDavonPositionen", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeAnzeigeDavonPositionenVorjahrChk
            this.gliedListeAnzeigeDavonPositionenVorjahrChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "AnzeigeDavonPositionenVorjahr", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeGliederungIdCb
            this.gliedListeGliederungIdCb.DataBindings.Add("SelectedValue", this.gliedListeBindingSource, "GliederungNr", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeTKontenChk
            this.gliedListeTKontenChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "TKonten", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeKonsolidiertChk
            this.gliedListeKonsolidiertChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "Konsolidiert", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeBezeichnungOhneUmbruchChk
            this.gliedListeBezeichnungOhneUmbruchChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "BezeichnungOhneUmbruch", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeBezeichnungOhneEinrueckungChk
            this.gliedListeBezeichnungOhneEinrueckungChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "BezeichnungOhneEinrueckung", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeBilanzHeaderIdCb
            this.gliedListeBilanzHeaderIdCb.DataBindings.Add("SelectedValue", this.gliedListeBindingSource, "HeaderBilId", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeBilanzFooterIdCb
            this.gliedListeBilanzFooterIdCb.DataBindings.Add("SelectedValue", this.gliedListeBindingSource, "FooterBilId", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeGuvHeaderIdCb
            this.gliedListeGuvHeaderIdCb.DataBindings.Add("SelectedValue", this.gliedListeBindingSource, "HeaderGuvId", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeGuvFooterIdCb
            this.gliedListeGuvFooterIdCb.DataBindings.Add("SelectedValue", this.gliedListeBindingSource, "FooterGuvId", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeSteuerlGewCb
            this.gliedListeSteuerlGewCb.DataBindings.Add("SelectedItem", this.gliedListeBindingSource, "SteuerlGew", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // SelectedItem pushes the chosen list entry itself into ErgaenzendeAng, without
            // formatting. The property must therefore accept the objects that the combo box holds
            // in its list.
            this.gliedListeErgaenzendeAngCb.DataBindings.Add("SelectedItem", this.gliedListeBindingSource, "ErgaenzendeAng", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeVorjahreBisStichtagChk
            this.gliedListeVorjahreBisStichtagChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "VorjahreBisStichtag", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeVorjahreAnzahlNum
            this.gliedListeVorjahreAnzahlNum.DataBindings.Add("Value", this.gliedListeBindingSource, "VorjahreAnzahl", false, DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeMitPersonenkontenChk
            this.gliedListeMitPersonenkontenChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "MitPersonenkonten", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeUseVerdichtungskontoChk
            this.gliedListeUseVerdichtungskontoChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "UseVerdichtungskonto", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeGruppensummenInHauptspalteChk
            this.gliedListeGruppensummenInHauptspalteChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "GruppensummenInHauptspalte", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeOhneUebertragChk
            this.gliedListeOhneUebertragChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "OhneUebertrag", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // gliedListeLeerzeileVorKontenChk
            this.gliedListeLeerzeileVorKontenChk.DataBindings.Add("Checked", this.gliedListeBindingSource, "LeerzeileVorKonten", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // anlSpiegelListeVerdichtungCb
            this.anlSpiegelListeVerdichtungCb.DataBindings.Add("SelectedItem", this.anlSpiegelListeBindingSource, "Verdichtung", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // anlSpiegelListeMitKontonummerChk
            this.anlSpiegelListeMitKontonummerChk.DataBindings.Add("Checked", this.anlSpiegelListeBindingSource, "MitKontonummer", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // anlSpiegelListeNurBewegtePositionenChk
            this.anlSpiegelListeNurBewegtePositionenChk.DataBindings.Add("Checked", this.anlSpiegelListeBindingSource, "NurBewegtePositionen", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // anlSpiegelListeGliederungIdCb
            this.anlSpiegelListeGliederungIdCb.DataBindings.Add("SelectedValue", this.anlSpiegelListeBindingSource, "GliederungNr", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // anlSpiegelListeKonsolidiertChk
            this.anlSpiegelListeKonsolidiertChk.DataBindings.Add("Checked", this.anlSpiegelListeBindingSource, "Konsolidiert", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // anlSpiegelListeMitWirtschaftsgueternChk
            this.anlSpiegelListeMitWirtschaftsgueternChk.DataBindings.Add("Checked", this.anlSpiegelListeBindingSource, "MitWirtschaftsguetern", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // anlSpiegelListeUseVerdichtungskontoChk
            this.anlSpiegelListeUseVerdichtungskontoChk.DataBindings.Add("Checked", this.anlSpiegelListeBindingSource, "UseVerdichtungskonto", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // stGewListeHideEmptyPositionsChk
            this.stGewListeHideEmptyPositionsChk.DataBindings.Add("Checked", this.stGewListeBindingSource, "HideEmptyPositions", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // ueberGliederungIdCb
            this.ueberGliederungIdCb.DataBindings.Add("SelectedValue", this.ueberListeBindingSource, "GliederungNr", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // ueberKontenChk
            this.ueberKontenChk.DataBindings.Add("Checked", this.ueberListeBindingSource, "MitKonten", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // ueberKontenAbwChk
            this.ueberKontenAbwChk.DataBindings.Add("Checked", this.ueberListeBindingSource, "NurDiffKonten", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // ueberOhneEinrueckungChk
            this.ueberOhneEinrueckungChk.DataBindings.Add("Checked", this.ueberListeBindingSource, "OhneEinrueckung", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // ueberOhneKtoNrChk
            this.ueberOhneKtoNrChk.DataBindings.Add("Checked", this.ueberListeBindingSource, "OhneKontonummer", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // ergebnisSpaltenChk
            this.ergebnisSpaltenChk.DataBindings.Add("Checked", this.ergebnisverwBindingSource, "UnbewegteSpalten", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // kapitalKontenartenChk
            this.kapitalKontenartenChk.DataBindings.Add("Checked", this.kapitalkontenBindingSource, "UnbewegteKontenarten", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // kapitalSeiteGesellChk
            this.kapitalSeiteGesellChk.DataBindings.Add("Checked", this.kapitalkontenBindingSource, "SeiteProGesellschafter", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // kapitalSummeKtoChk
            this.kapitalSummeKtoChk.DataBindings.Add("Checked", this.kapitalkontenBindingSource, "SummeUnterGesellschafter", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // eigenkapitalHeaderIdCb
            this.eigenkapitalHeaderIdCb.DataBindings.Add("SelectedValue", this.kapitalkontenBindingSource, "HeaderEigenkapitalId", true, DataSourceUpdateMode.OnPropertyChanged);

            // eigenkapitalFooterIdCb
            this.eigenkapitalFooterIdCb.DataBindings.Add("SelectedValue", this.kapitalkontenBindingSource, "FooterEigenkapitalId", true, DataSourceUpdateMode.OnPropertyChanged);

            // fremdkapitalHeaderIdCb
            this.fremdkapitalHeaderIdCb.DataBindings.Add("SelectedValue", this.kapitalkontenBindingSource, "HeaderFremdkapitalId", true, DataSourceUpdateMode.OnPropertyChanged);

            // fremdkapitalFooterIdCb
            this.fremdkapitalFooterIdCb.DataBindings.Add("SelectedValue", this.kapitalkontenBindingSource, "FooterFremdkapitalId", true, DataSourceUpdateMode.OnPropertyChanged);

            // kapitalHideEigenkapitalChk
            this.kapitalHideEigenkapitalChk.DataBindings.Add("Checked", this.kapitalkontenBindingSource, "HideEigenkapital", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // kapitalHideFremdkapitalChk
            this.kapitalHideFremdkapitalChk.DataBindings.Add("Checked", this.kapitalkontenBindingSource, "HideFremdkapital", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            ((ISupportInitialize)this.ktoListeBindingSource).EndInit();
            ((ISupportInitialize)this.umbListeBindingSource).EndInit();
            ((ISupportInitialize)this.hueListeBindingSource).EndInit();
            ((ISupportInitialize)this.gliedListeBindingSource).EndInit();
            ((ISupportInitialize)this.anlSpiegelListeBindingSource).EndInit();
            ((ISupportInitialize)this.stGewListeBindingSource).EndInit();
            ((ISupportInitialize)this.ueberListeBindingSource).EndInit();
            ((ISupportInitialize)this.ergebnisverwBindingSource).EndInit();
            ((ISupportInitialize)this.kapitalkontenBindingSource).EndInit();
        }
    }
}

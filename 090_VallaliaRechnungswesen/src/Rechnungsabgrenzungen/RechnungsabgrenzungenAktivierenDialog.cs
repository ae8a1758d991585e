/*
 * Shows a dialog that lists accrual entries (RechnungsabgrenzungBilanz) that CheckAktivierung
 * accepts for a chosen cut-off date, groups them by Gruppe in a two-level tree grid, and posts the
 * ticked ones as bookings. OnShown loads the business years, fills the year combo and the month
 * drop-down, and calls LoadAndDisplay. Changing the year, month or cut-off goes through the
 * CurrentWirtschaftsjahr and CurrentStichtag setters, which keep belegdatumVon and the toolbar in
 * step, followed by a reload. listGrid_AfterEdit checks each tick against earlier activation and
 * against the month window. activateButton_Click first offers existing bookings for gaps, then
 * saves missing origin bookings, then opening and activation bookings, and finally stores the
 * updated entries.
 */
using C1.Win.C1FlexGrid;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Common.UI;
using Vallalia.Data;
using Vallalia.Data.Stammdaten;
using Vallalia.Rechnungswesen.Maske;
using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Rechnungsabgrenzungen
{
    /// <summary>
    /// The constructor must run before OnShown, because OnShown and every grid handler rely on the
    /// column indexes and dictionaries set up there.
    /// </summary>
    public class RechnungsabgrenzungenAktivierenDialog : PositionedForm
    {
        /// <summary>
        /// Data access for the mandant and its business year. Dispose sets it to null, so no
        /// handler may use it after the form is disposed.
        /// </summary>
        private BuchungBaseManagement management;
        /// <summary>
        /// Cut-off date passed in by the caller. OnShown reads it once, as the first
        /// CurrentStichtag, if it lies inside the selected year.
        /// </summary>
        private readonly DateTime stichtag;

        /// <summary>
        /// Shows the attached documents of an entry. Dispose disposes it and sets it to null, which
        /// is why the grid handlers call it with the null-conditional operator.
        /// </summary>
        private BuchungDokumenteWindowManager dokumenteManager;

        /// <summary>
        /// Entries accepted by the last LoadAndDisplay, keyed by Gruppe, with null and empty Gruppe
        /// both under the empty-string key. listGrid_AfterEdit uses it to find the children of a
        /// group row, and error mapping in the second save searches it by RechnungsabgrenzungId.
        /// </summary>
        private readonly Dictionary<string, List<RechnungsabgrenzungBilanz>> rechnungsabgrenzungen;
        /// <summary>
        /// Month dates of each business year, filled once in OnShown from Item2 of GetMonate. Its
        /// keys are the year set passed to CheckAktivierung, CalcBetrag and GetIntervalle. The
        /// CurrentWirtschaftsjahr setter indexes it, so it must be filled before any year is
        /// selected.
        /// </summary>
        private readonly Dictionary<Wirtschaftsjahr, List<DateTime>> monate;
        /// <summary>
        /// Comments read by the hover tooltip. Every successful load replaces it, with an empty
        /// collection when no entries were loaded.
        /// </summary>
        private GliederungKontoKommentarCollection kommentare;

        private Wirtschaftsjahr currentWirtschaftsjahr;
        /// <summary>
        /// Backing field only; write through CurrentStichtag so that belegdatumVon and the toolbar
        /// texts stay consistent.
        /// </summary>
        private DateTime currentStichtag;
        /// <summary>
        /// First day of the cut-off month. Together with currentStichtag it bounds the window that
        /// CheckBelegdatum tests.
        /// </summary>
        private DateTime belegdatumVon;
        /// <summary>
        /// Set on Enter and cleared on the first Click, so only the first click after focusing the
        /// cut-off box selects all of its text.
        /// </summary>
        private bool textBoxEnterFirstClick;

        /// <summary>
        /// Grid column indexes resolved once from the column names in the constructor. The names
        /// must match the grid's column layout.
        /// </summary>
        private readonly int colHinweis;
        private readonly int colAktivierung;
        private readonly int colBetrag;
        private readonly int colHinweisBildung;
        private readonly int colBetragBildung;
        private readonly int colBelegdatum;
        private readonly int colGueltigAb;
        private readonly int colGueltigBis;
        private readonly int colNummer;
        private readonly int colSbExport;
        private readonly int colKommentar;
        private readonly int colSts;
        private readonly int colBelegNr;
        private readonly int colDokumente;
        private readonly int colText;
        /// <summary>
        /// These columns are kept as Column objects because their Visible or alignment settings
        /// change after construction; cell writes use their Index.
        /// </summary>
        private readonly Column colIntervallVon;
        private readonly Column colIntervallBis;
        private readonly Column colLBelegdatum;
        private readonly Column colKonto;
        private readonly Column colGKonto;
        private readonly Column colSolmerex;
        private readonly Column colKtr;

        /// <summary>
        /// Settings keys for the extended-view toggle and for the autotext position. OnShown reads
        /// them and OnFormClosing writes them.
        /// </summary>
        private const string ErweiterteAnsichtSettingsKey = "ErweiterteAnsicht";
        private const string AutotextVorErfassungstextSettingsKey = "AutotextVorErfassungstext";

        private IContainer components;

        public RechnungsabgrenzungenAktivierenDialog(BuchungBaseManagement management, DateTime stichtag)
        {
            // The controls must exist before the column lookups below run.
            this.InitializeComponent();
            this.Font = SystemFonts.MessageBoxFont;
            this.Icon = Images.abschlussmaske;
            // ToolStripManager.Renderer is static, so this renderer applies to every tool strip
            // that uses the manager's renderer, not only to this form.
            ToolStripManager.Renderer = new VallaliaToolStripRenderer();

            // A null management is rejected at once, because the title and the column setup below
            // dereference it.
            this.management = management ?? throw new ArgumentNullException(nameof(management));
            this.stichtag = stichtag;

            this.dokumenteManager = new BuchungDokumenteWindowManager(management);

            this.rechnungsabgrenzungen = new Dictionary<string, List<RechnungsabgrenzungBilanz>>();
            this.monate = new Dictionary<Wirtschaftsjahr, List<DateTime>>();

            this.Text = string.Format("Rechnungsabgrenzungen aktivieren - Mandant {0}, {1}", management.Mandant.Nummer, management.Mandant.Bezeichnung);

            this.colHinweis = this.listGrid.Cols["Hinweis"].Index;
            this.colAktivierung = this.listGrid.Cols["Aktivierung"].Index;
            this.colBetrag = this.listGrid.Cols["Betrag"].Index;
            this.colHinweisBildung = this.listGrid.Cols["HinweisBildung"].Index;
            this.colBetragBildung = this.listGrid.Cols["BetragBildung"].Index;
            this.colIntervallVon = this.listGrid.Cols["IntervallVon"];
            this.colIntervallBis = this.listGrid.Cols["IntervallBis"];
            this.colLBelegdatum = this.listGrid.Cols["LBelegdatum"];
            this.colBelegdatum = this.listGrid.Cols["Belegdatum"].Index;
            this.colGueltigAb = this.listGrid.Cols["GueltigAb"].Index;
            this.colGueltigBis = this.listGrid.Cols["GueltigBis"].Index;
            this.colNummer = this.listGrid.Cols["Nummer"].Index;
            this.colSbExport = this.listGrid.Cols["SbExport"].Index;
            this.colKommentar = this.listGrid.Cols["Kommentar"].Index;
            this.colSts = this.listGrid.Cols["StS"].Index;
            this.colGKonto = this.listGrid.Cols["GKonto"];
            this.colBelegNr = this.listGrid.Cols["BelegNr"].Index;
            this.colKonto = this.listGrid.Cols["Konto"];
            this.colSolmerex = this.listGrid.Cols["Solmerex"];
            this.colKtr = this.listGrid.Cols["Ktr"];
            this.colDokumente = this.listGrid.Cols["Dokumente"].Index;
            this.colText = this.listGrid.Cols["Text"].Index;

            // The header cell shows a cross. In data cells a SbExport value of false shows the
            // cross and true shows nothing, with no text beside the image.
            this.listGrid.SetCellImage(0, this.colSbExport, Images.cross);
            ((RowCol)this.listGrid.Cols[this.colSbExport]).ImageMap = new Dictionary<bool, Image>() { { true, Images.empty }, { false, Images.cross } };
            ((RowCol)this.listGrid.Cols[this.colSbExport]).ImageAndText = false;
            // The attachment icon appears for true; false shows an empty image.
            this.listGrid.SetCellImage(0, this.colDokumente, Images.AttachmentHS);
            ((RowCol)this.listGrid.Cols[this.colDokumente]).ImageMap = new Dictionary<bool, Image>() { { false, Images.empty }, { true, Images.AttachmentHS } };
            ((RowCol)this.listGrid.Cols[this.colDokumente]).ImageAndText = false;
            // These string keys must match the strings AddRow writes: "Kommentar" and "InfoBrief"
            // here, and "Aktiviert" and "Warnung" for Hinweis. HinweisBildung maps the bool
            // AnfangsbuchungId > 0 to a completion icon, and false to a checkbox image.
            this.listGrid.SetCellImage(0, this.colKommentar, Images.kommentar);
            ((RowCol)this.listGrid.Cols[this.colKommentar]).ImageMap = new Dictionary<string, Image>() { { string.Empty, Images.empty }, { "Kommentar", Images.kommentar }, { "InfoBrief", Images.infobrief } };
            ((RowCol)this.listGrid.Cols[this.colKommentar]).ImageAndText = false;
            ((RowCol)this.listGrid.Cols[this.colHinweis]).ImageMap = new Dictionary<string, Image>() { { string.Empty, Images.empty }, { "Aktiviert", Images.Complete_OK }, { "Warnung", Images.WarningHS } };
            ((RowCol)this.listGrid.Cols[this.colHinweis]).ImageAndText = false;
            ((RowCol)this.listGrid.Cols[this.colHinweisBildung]).ImageMap = new Dictionary<bool, Image>() { { false, Images.checkbox_checked }, { true, Images.Complete_OK } };
            ((RowCol)this.listGrid.Cols[this.colHinweisBildung]).ImageAndText = false;
            // Account columns are left-aligned when the year has no chart of accounts or its type
            // is Alpha. Otherwise they are right-aligned.
            this.colGKonto.TextAlign = this.colGKonto.TextAlignFixed = this.colKonto.TextAlignFixed = this.colKonto.TextAlign = management.Wirtschaftsjahr.Kontenplan == null || management.Wirtschaftsjahr.Kontenplan.Typ == KontenplanTypen.Alpha ? TextAlignEnum.LeftCenter : TextAlignEnum.RightCenter;

            // The cost centre and cost unit columns appear only when the year's Kostenstellen or
            // Kostentraeger flag is set.
            this.colSolmerex.Visible = management.Wirtschaftsjahr.Kostenstellen;
            this.colKtr.Visible = management.Wirtschaftsjahr.Kostentraeger;
        }

        /// <summary>
        /// Loading happens here, after the form is shown, so the status label can report progress.
        /// Refresh paints the form before the blocking load starts.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.Refresh();

            List<Wirtschaftsjahr> wirtschaftsjahre;

            // A failure while reading settings or loading years shows the error and closes the
            // dialog, because nothing below works without the year list.
            try
            {
                // Restoring this setting also shows or hides the extended columns, through the
                // ErweiterteAnsicht setter.
                this.ErweiterteAnsicht = this.GetSetting(ErweiterteAnsichtSettingsKey, false);
                this.autotextVorRadioButton.Checked = this.GetSetting(AutotextVorErfassungstextSettingsKey, false);

                using (var workerStatus = this.GetWorkerStatus())
                {
                    workerStatus.Text = "Wirtschaftsjahre werden geladen...";
                    wirtschaftsjahre = new List<Wirtschaftsjahr>(management.CheckLoadWirtschaftsjahre(management.Mandant));
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                this.Close();
                return;
            }

            // Builds one combo entry per year, labelled with begin and end date, and caches that
            // year's month dates in monate before any year is selected.
            var wirtschaftsjahreComboBoxItems = new List<KeyValuePair<Wirtschaftsjahr, string>>(wirtschaftsjahre.Count);

            foreach (var wj in wirtschaftsjahre)
            {
                wirtschaftsjahreComboBoxItems.Add(new KeyValuePair<Wirtschaftsjahr, string>(wj, wj.Beginndatum.ToShortDateString() + " - " + wj.Endedatum.ToShortDateString()));

                var monatItems = new List<DateTime>();
                // Dictionary.Add throws if the list yields a year equal to one that was already
                // added.
                this.monate.Add(wj, monatItems);
                foreach (var tuple in wj.GetMonate())
                {
                    monatItems.Add(tuple.Item2);
                }
            }

            // Comparing p2 to p1 sorts the list newest first, by begin date.
            wirtschaftsjahreComboBoxItems.Sort((p1, p2) =>
            {
                return p2.Key.Beginndatum.CompareTo(p1.Key.Beginndatum);
            }
            );

            // The combo displays Value, and SelectedValue returns the Wirtschaftsjahr object
            // itself, which wjComboBox_SelectedIndexChanged casts back.
            this.wjComboBox.ComboBox.DataSource = wirtschaftsjahreComboBoxItems;
            this.wjComboBox.ComboBox.DisplayMember = "Value";
            this.wjComboBox.ComboBox.ValueMember = "Key";

            // Matches the management's year by reference or by Id, so the same year loaded as a
            // separate object is still found. The setter needs a non-null result for its monate
            // lookup.
            this.CurrentWirtschaftsjahr = wirtschaftsjahre.Find(i => (object)i == (object)management.Wirtschaftsjahr || i.Id == management.Wirtschaftsjahr.Id);

            // The year setter has already moved the cut-off to the year's end date. This line
            // replaces it with the caller's date when that date lies inside the year; a date from
            // another year keeps the end date.
            this.CurrentStichtag = this.CurrentWirtschaftsjahr.IsDatumInWj(stichtag) ? stichtag : this.CurrentWirtschaftsjahr.Endedatum;

            this.LoadAndDisplay();
        }

        /// <summary>
        /// Settings are saved only when closing was not cancelled.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            if (e.Cancel == false)
            {
                this.SaveSetting(ErweiterteAnsichtSettingsKey, this.ErweiterteAnsicht);
                this.SaveSetting(AutotextVorErfassungstextSettingsKey, this.autotextVorRadioButton.Checked);
            }
        }

        /// <summary>
        /// F5 anywhere in the form reloads, through the button so that it acts like a click.
        /// Returning true marks the key as handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F5)
            {
                this.reloadStripButton.PerformClick();
                return true;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        /// <summary>
        /// Progress status that writes to statusLabel and shows the wait cursor. Every caller here
        /// wraps it in a using block.
        /// </summary>
        protected override WorkerStatus GetWorkerStatus()
        {
            return new WorkerStatus(this.statusLabel, this, null) { Cursor = Cursors.WaitCursor };
        }

        /// <summary>
        /// Changing the year rebuilds the month menu from monate and resets the cut-off to the
        /// year's end. It does not reload, so callers call LoadAndDisplay themselves.
        /// </summary>
        private Wirtschaftsjahr CurrentWirtschaftsjahr
        {
            get
            {
                return this.currentWirtschaftsjahr;
            }
            set
            {
                this.currentWirtschaftsjahr = value;
                // The field is assigned before SelectedValue on purpose. If this raises
                // SelectedIndexChanged, the handler's reference check already sees the new year
                // and does not load a second time.
                this.wjComboBox.ComboBox.SelectedValue = value;

                this.monateDropDownButton.DropDownItems.Clear();
                foreach (var item in this.monate[value])
                {
                    // Each menu item carries its month date in Tag, and monatItem_Click reads it
                    // back as the new cut-off.
                    this.monateDropDownButton.DropDownItems.Add(item.ToString("MM.yyyy"), null, this.monatItem_Click).Tag = item;
                }

                this.CurrentStichtag = value.Endedatum;
            }
        }

        /// <summary>
        /// Setting the cut-off derives belegdatumVon as the first of the same month and rewrites
        /// the text box, the range label and the month button. For example, a cut-off on the 20th
        /// gives a window from the 1st to the 20th. No reload happens here.
        /// </summary>
        private DateTime CurrentStichtag
        {
            get
            {
                return this.currentStichtag;
            }
            set
            {
                this.currentStichtag = value;
                this.belegdatumVon = new DateTime(value.Year, value.Month, 1);
                this.stichtagTextBox.Text = value.ToShortDateString();
                this.belegdatumStripLabel.Text = "(Belegdatum vom " + this.belegdatumVon.ToShortDateString() + " bis " + value.ToShortDateString() + ")";

                this.monateDropDownButton.Text = value.ToString("MM.yyyy");
            }
        }

        private bool ErweiterteAnsicht
        {
            get
            {
                return this.erweitertStripButton.Checked;
            }
            set
            {
                // The chained assignment sets the three extended columns and the button to one
                // value. Setting Checked can raise CheckedChanged, whose handler writes the same
                // value again without further change.
                this.erweitertStripButton.Checked = this.colIntervallVon.Visible = this.colIntervallBis.Visible = this.colLBelegdatum.Visible = value;
            }
        }

        /// <summary>
        /// Lazily yields the entries whose row has the Aktivierung box ticked. Group rows hold a
        /// string in UserData and are skipped. Each enumeration reads the grid again, so
        /// activateButton_Click sees the current ticks every time it iterates.
        /// </summary>
        private IEnumerable<RechnungsabgrenzungBilanz> SelectedBuchungen
        {
            get
            {
                foreach (Row row in this.listGrid.Rows)
                {
                    if (row.UserData is RechnungsabgrenzungBilanz buchung && (bool)row[this.colAktivierung] == true)
                    {
                        yield return buchung;
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the entries, keeps those CheckAktivierung accepts for the current cut-off,
        /// groups them by Gruppe, loads their comments and rebuilds the grid. The dictionary is
        /// cleared first. On a load error the message is shown and the method returns before the
        /// grid is touched, so the grid keeps its previous rows.
        /// </summary>
        private void LoadAndDisplay()
        {
            this.rechnungsabgrenzungen.Clear();

            try
            {
                using (var workerState = this.GetWorkerStatus())
                {
                    workerState.Text = "Rechnungsabgrenzungen werden geladen...";

                    // Entries are loaded for management.Wirtschaftsjahr with the flag true. The
                    // cut-off passed to CheckAktivierung decides which entries are kept.
                    foreach (var buchung in management.LoadRechnungsabgrenzungen(management.Wirtschaftsjahr, true).Values)
                    {
                        if (buchung.CheckAktivierung(this.monate.Keys, this.CurrentStichtag) == true)
                        {
                            // Null and empty Gruppe share the empty-string key, so together they
                            // form one group row with an empty label.
                            var key = string.IsNullOrEmpty(buchung.Gruppe) ? string.Empty : buchung.Gruppe;
                            if (!this.rechnungsabgrenzungen.TryGetValue(key, out List<RechnungsabgrenzungBilanz> values))
                            {
                                values = new List<RechnungsabgrenzungBilanz>();
                                this.rechnungsabgrenzungen.Add(key, values);
                            }

                            values.Add(buchung);
                        }
                    }

                    // Comments are fetched only for the loaded entry ids. With no entries, an
                    // empty collection is built instead: from KommentareWirtschaftsjahr when it is
                    // set, otherwise from the mandant id.
                    if (this.rechnungsabgrenzungen.Count > 0)
                    {
                        workerState.Text = "Kommentare werden geladen...";
                        this.kommentare = management.GetKommentare(
                            management.KommentareWirtschaftsjahr,
                            BuchungSearchDates.OnlyBelegdatum,
                            GliederungKontoKommentar.ReweKommentarZuordnung.Rechnungsabgrenzung,
                            this.rechnungsabgrenzungen.SelectMany(i => i.Value).Select(i => i.RechnungsabgrenzungId).ToArray());
                    }
                    else
                    {
                        this.kommentare = management.KommentareWirtschaftsjahr != null ? new GliederungKontoKommentarCollection(management.KommentareWirtschaftsjahr, BuchungSearchDates.OnlyBelegdatum) : new GliederungKontoKommentarCollection(management.Mandant.Id);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                return;
            }

            // Redraw stays off while rows are rebuilt. Setting Rows.Count to Rows.Fixed drops
            // every data row and keeps the header.
            this.listGrid.Redraw = false;
            this.listGrid.Rows.Count = this.listGrid.Rows.Fixed;

            foreach (var item in this.rechnungsabgrenzungen)
            {
                // Each group becomes a level-0 node whose UserData is the group key string.
                // listGrid_AfterEdit uses that string to tell group rows from entry rows.
                var row = this.listGrid.Rows.Add();
                row.UserData = item.Key;
                row.IsNode = true;
                row.Node.Level = 0;
                row[0] = item.Key;

                // The group box starts ticked only when every entry in the group is not yet
                // activated and has its Aktivierungsdatum inside the month window. This is the
                // same test AddRow uses for each child.
                row[this.colAktivierung] = item.Value.All(i => i.Aktiviert == false && this.CheckBelegdatum(i));

                foreach (var rb in item.Value)
                {
                    this.AddRow(rb, 1);
                }
            }

            this.listGrid.Redraw = true;
            this.listGrid.AutoSizeCol(0);
            // Clears the current row, so no entry is selected right after a reload.
            this.listGrid.Row = -1;
        }

        /// <summary>
        /// Appends one entry as a tree node at the given level and fills every column. The strings
        /// and bools written here are the keys the constructor's image maps expect.
        /// </summary>
        private Row AddRow(RechnungsabgrenzungBilanz rb, int level)
        {
            var row = this.listGrid.Rows.Add();
            row.UserData = rb;
            row.IsNode = true;
            row.Node.Level = level;

            // CheckKontenForRechnungsabgrenzung decides the account sides. When aktiv is set, the
            // entry's own account is shown as Konto and RAKontoId as GKonto. Otherwise RAKontoId
            // is Konto and GKontoId is GKonto. activateButton_Click uses the same mapping for the
            // bookings it creates.
            RechnungsabgrenzungBilanz.CheckKontenForRechnungsabgrenzung(rb, out bool aktiv, out bool passiv);
            var aKontoId = aktiv ? rb.KontoId : rb.RAKontoId;
            var pKontoId = aktiv ? rb.RAKontoId : rb.GKontoId;

            // The activation amount is computed by CalcBetrag for the current Aktivierungsdatum;
            // the stored Betrag is shown separately as the formation amount.
            var betrag = rb.CalcBetrag(this.monate.Keys, rb.Aktivierungsdatum);

            // An empty hint shows no icon. A hint whose last activation date equals the current
            // Aktivierungsdatum shows "Aktiviert", and any other hint shows "Warnung".
            row[this.colHinweis] = string.IsNullOrEmpty(rb.Aktivierungshinweis) ? string.Empty : rb.LetztesAktivierungsdatum.HasValue && rb.LetztesAktivierungsdatum == rb.Aktivierungsdatum ? "Aktiviert" : "Warnung";
            // The row is pre-ticked only when the entry is not yet activated and its date lies in
            // the month window.
            row[this.colAktivierung] = rb.Aktiviert == false && this.CheckBelegdatum(rb);
            // The activation amount shows the entry's own side (S for Soll, H for Haben). The
            // formation amount below shows the opposite side, which matches the reversed SollHaben
            // of the opening booking in activateButton_Click.
            row[this.colBetrag] = betrag.ToString("N2") + (rb.SollHaben == SollHabenKennzeichen.Soll ? " S" : " H");
            row[this.colHinweisBildung] = rb.AnfangsbuchungId > 0;
            row[this.colBetragBildung] = rb.Betrag.ToString("N2") + (rb.SollHaben == SollHabenKennzeichen.Soll ? " H" : " S");
            row[this.colIntervallVon.Index] = rb.AktivierungsintervallBeginn.ToShortDateString();
            row[this.colIntervallBis.Index] = rb.AktivierungsintervallEnde.ToShortDateString();
            row[this.colLBelegdatum.Index] = rb.LetztesAktivierungsdatum.HasValue ? rb.LetztesAktivierungsdatum.Value.ToShortDateString() : string.Empty;
            row[this.colBelegdatum] = rb.Aktivierungsdatum.ToShortDateString();
            // DateTime.MinValue is shown as an empty cell, here and for Faelligdatum.
            row[this.colGueltigAb] = rb.Belegdatum == DateTime.MinValue ? string.Empty : rb.Belegdatum.ToShortDateString();
            row[this.colGueltigBis] = rb.Faelligdatum == DateTime.MinValue ? string.Empty : rb.Faelligdatum.ToShortDateString();
            row[this.colNummer] = rb.Nummer.ToString();
            row[this.colSbExport] = rb.SbExport;
            row[this.colKommentar] = rb.HasInfoBriefKommentare ? "InfoBrief" : rb.HasKommentare ? "Kommentar" : string.Empty;
            // Lookups are skipped for ids of 0 or less, which leaves the cell empty. The tax key
            // is resolved for the selected year's end date and chart of accounts.
            row[this.colSts] = rb.SteuerschluesselId > 0 ? this.management.GetDisplaySteuerschluessel(rb.SteuerschluesselId, false, this.CurrentWirtschaftsjahr.Endedatum, this.CurrentWirtschaftsjahr.KontenplanId) : string.Empty;
            row[this.colGKonto.Index] = pKontoId > 0 ? this.management.GetDisplayKonto(pKontoId, false) : string.Empty;
            row[this.colBelegNr] = rb.Belegnummer;
            row[this.colKonto.Index] = aKontoId > 0 ? this.management.GetDisplayKonto(aKontoId, false) : string.Empty;
            row[this.colSolmerex.Index] = rb.KostenstelleId > 0 ? this.management.GetDisplayKostenstelleTraeger(rb.KostenstelleId, false) : string.Empty;
            row[this.colKtr.Index] = rb.KostentraegerId > 0 ? this.management.GetDisplayKostenstelleTraeger(rb.KostentraegerId, false) : string.Empty;
            row[this.colDokumente] = rb.HasDokumente;
            row[this.colText] = rb.Zusatztext;

            return row;
        }

        /// <summary>
        /// Parses the typed cut-off in one of four day-first formats, with or without dots and with
        /// a two- or four-digit year, using the current culture. An empty, unparsable or
        /// out-of-year input restores the previous cut-off. The setter always runs so the box is
        /// rewritten in short date format, but the grid reloads only when the date actually
        /// changed.
        /// </summary>
        private void CheckStichtag()
        {
            var stichtag = DateTime.MinValue;
            if (!string.IsNullOrEmpty(this.stichtagTextBox.Text))
            {
                // On failure TryParseExact leaves stichtag at DateTime.MinValue, and the check
                // below treats that as invalid.
                DateTime.TryParseExact(this.stichtagTextBox.Text, new string[] { "ddMMyy", "dd.MM.yy", "ddMMyyyy", "dd.MM.yyyy" }, null, System.Globalization.DateTimeStyles.None, out stichtag);
            }

            if (stichtag == DateTime.MinValue || !this.CurrentWirtschaftsjahr.IsDatumInWj(stichtag))
            {
                stichtag = this.CurrentStichtag;
            }

            var loadData = this.CurrentStichtag != stichtag;
            this.CurrentStichtag = stichtag;
            if (loadData)
            {
                this.LoadAndDisplay();
            }
        }

        /// <summary>
        /// True when Aktivierungsdatum lies between the first of the cut-off month and the cut-off
        /// itself, both ends included. For example, with a cut-off on the 20th, an entry on the
        /// 25th of that month or on any day of an earlier month is outside.
        /// </summary>
        private bool CheckBelegdatum(RechnungsabgrenzungBilanz rb)
        {
            return rb.Aktivierungsdatum >= this.belegdatumVon && rb.Aktivierungsdatum <= this.CurrentStichtag;
        }

        /// <summary>
        /// Yields intervals of the entry's schedule that end before its current activation interval
        /// begins and contain no recorded activation. activateButton_Click offers these as gaps.
        /// </summary>
        private IEnumerable<Tuple<DateTime, DateTime, int>> EnumerateLuecken(RechnungsabgrenzungBilanz rb)
        {
            foreach (var intervall in rb.GetIntervalle(this.monate.Keys, out Wirtschaftsjahr wjIntervall).SelectMany(i => i.Value))
            {
                // An activation falls inside an interval when its Item2 lies between the
                // interval's start and end, both ends included.
                if (intervall.Item2 < rb.AktivierungsintervallBeginn && !rb.Aktivierungen.Any(i => i.Item2 >= intervall.Item1 && i.Item2 <= intervall.Item2))
                {
                    yield return intervall;
                }
            }
        }

        /// <summary>
        /// Only a double click on the Dokumente cell of an entry row opens the document window;
        /// header and group rows yield no entry. An entry without documents is passed as null.
        /// </summary>
        private void listGrid_DoubleClick(object sender, EventArgs e)
        {
            var mouseRow = this.listGrid.MouseRow;
            var rb = mouseRow >= this.listGrid.Rows.Fixed ? this.listGrid.Rows[mouseRow].UserData as RechnungsabgrenzungBilanz : null;
            if (rb != null)
            {
                if (this.listGrid.MouseCol == this.colDokumente)
                {
                    this.dokumenteManager?.ShowDokumente(this, rb.HasDokumente ? rb : null, false);
                }
            }
        }

        private void listGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            // When the selection moves, the document window follows it. It gets null for header
            // rows, group rows and entries without documents.
            var rb = this.listGrid.Row >= this.listGrid.Rows.Fixed ? this.listGrid.Rows[this.listGrid.Row].UserData as RechnungsabgrenzungBilanz : null;
            this.dokumenteManager?.ShowDokumente(this, rb != null && rb.HasDokumente ? rb : null, true);
        }

        /// <summary>
        /// Reacts only to edits of the Aktivierung box. Ticking an entry row checks that entry
        /// alone. Ticking a group row copies the group's state to every later row whose entry
        /// belongs to that group. Unticking only copies false. When ticking, an already activated
        /// entry is refused, and one outside the month window triggers a question whether to move
        /// its Aktivierungsdatum into the cut-off month.
        /// </summary>
        private void listGrid_AfterEdit(object sender, RowColEventArgs e)
        {
            if (e.Col != this.colAktivierung)
            {
                return;
            }

            var row = e.Row >= this.listGrid.Rows.Fixed ? this.listGrid.Rows[e.Row] : null;
            if (row == null)
            {
                return;
            }

            List<Row> selectedRows;
            bool aktivieren;
            bool buchungskreis;
            if (row.UserData is RechnungsabgrenzungBilanz)
            {
                selectedRows = new List<Row>() { row, };
                aktivieren = (bool)row[this.colAktivierung];
                buchungskreis = false;
            }
            else if (row.UserData is string key && rechnungsabgrenzungen.TryGetValue(key, out List<RechnungsabgrenzungBilanz> buchungskreisRowValues))
            {
                selectedRows = new List<Row>(buchungskreisRowValues.Count);
                aktivieren = (bool)row[this.colAktivierung];
                buchungskreis = true;
                // Scans every row after the group row and keeps those whose entry is in this
                // group's list, matched by List.Contains.
                for (int i = row.Index + 1; i < this.listGrid.Rows.Count; i++)
                {
                    if (this.listGrid.Rows[i].UserData is RechnungsabgrenzungBilanz rb && buchungskreisRowValues.Contains(rb))
                    {
                        selectedRows.Add(this.listGrid.Rows[i]);
                    }
                }
            }
            else
            {
                return;
            }

            foreach (var selRow in selectedRows)
            {
                selRow[this.colAktivierung] = aktivieren;
                if (aktivieren)
                {
                    var rb = (RechnungsabgrenzungBilanz)selRow.UserData;

                    // An activated entry cannot be ticked again, so its box is reset. For a group
                    // the group box is also reset and the method returns, so rows already
                    // processed keep their ticks and any date changes, and later rows stay as they
                    // were.
                    if (rb.Aktiviert)
                    {
                        MessageBox.Show(this, string.Format("Die Rechnungsabgrenzung {0} wurde in diesem Intervall bereits aktiviert.", rb.Nummer), string.Format("Rechnungsabgrenzung {0} bereits aktiviert", rb.Nummer), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        selRow[this.colAktivierung] = false;
                        if (buchungskreis == false)
                        {
                            break;
                        }
                        else
                        {
                            row[this.colAktivierung] = false;
                            return;
                        }
                    }
                    else if (!this.CheckBelegdatum(rb))
                    {
                        DateTime belegdatum;
                        // Builds the proposed date in the cut-off month. It keeps the old day when
                        // that day is earlier than the cut-off day, and uses the cut-off itself
                        // otherwise. For example, with a cut-off on the 20th, an old date on the
                        // 5th becomes the 5th of the cut-off month, and one on the 28th becomes
                        // the 20th. Either way the result passes CheckBelegdatum.
                        if (rb.Aktivierungsdatum.Day < this.CurrentStichtag.Day)
                        {
                            belegdatum = new DateTime(this.CurrentStichtag.Year, this.CurrentStichtag.Month, rb.Aktivierungsdatum.Day);
                        }
                        else
                        {
                            belegdatum = this.CurrentStichtag;
                        }

                        // Cancel is the default button, so Enter declines. Accepting changes the
                        // entry object itself, and its new Aktivierungsdatum later sets the
                        // activation booking's Belegdatum and amount.
                        if (MessageBox.Show(this, string.Format("Das Belegdatum der Rechnungsabgrenzung {0} ({1}) ist nicht im vorgegebenem Intervall. Soll diese Rechnungsabgrenzung am {2} trotzdem aktiviert werden?", rb.Nummer, rb.Aktivierungsdatum.ToShortDateString(), belegdatum.ToShortDateString()), string.Format("Rechnungsabgrenzung {0} aktivieren", rb.Nummer), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                        {
                            rb.Aktivierungsdatum = belegdatum;
                            selRow[this.colBelegdatum] = belegdatum.ToShortDateString();
                        }
                        else
                        {
                            // Declining resets the box. In a group the remaining rows are not
                            // processed and the group box is cleared.
                            selRow[this.colAktivierung] = false;
                            if (buchungskreis == false)
                            {
                                break;
                            }
                            else
                            {
                                row[this.colAktivierung] = false;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the grid tooltip to a column description on the header row, or to entry details on
        /// entry rows. Other cells, including group rows, get an empty text, which removes the tip.
        /// </summary>
        private void listGrid_MouseHoverCell(object sender, EventArgs e)
        {
            var text = string.Empty;
            var mouseRow = this.listGrid.MouseRow;
            var mouseCol = this.listGrid.MouseCol;

            if (mouseRow == 0)
            {
                if (mouseCol == this.colHinweis)
                {
                    text = "Aktivierungshinweis";
                }
                else if (mouseCol == this.colHinweisBildung)
                {
                    text = "Bildungshinweis";
                }
                else if (mouseCol == this.colAktivierung)
                {
                    text = "Rechnungsabgrenzung aktivieren?";
                }
                else if (mouseCol == this.colLBelegdatum.Index)
                {
                    text = "Datum der letzten Aktivierung";
                }
                else if (mouseCol == this.colNummer)
                {
                    text = "Buchungsnummer";
                }
                else if (mouseCol == this.colSbExport)
                {
                    text = "Keine Übergabe an die Steuerbilanz";
                }
                else if (mouseCol == this.colKommentar)
                {
                    text = "Rechnungsabgrenzung mit Kommentaren";
                }
                else if (mouseCol == this.colDokumente)
                {
                    text = "Rechnungsabgrenzung mit Dokumenten";
                }
            }
            else
            {
                var rb = mouseRow >= this.listGrid.Rows.Fixed ? this.listGrid.Rows[mouseRow].UserData as RechnungsabgrenzungBilanz : null;
                if (rb != null)
                {
                    if (mouseCol == this.colHinweis)
                    {
                        text = rb.Aktivierungshinweis;
                    }
                    else if (mouseCol == this.colHinweisBildung)
                    {
                        // The text depends only on whether an opening booking id is already
                        // stored.
                        text = rb.AnfangsbuchungId > 0 ? "Bildung bereits aktiviert" : "Bildung muss auch aktiviert werden";
                    }
                    else if (mouseCol == this.colKommentar)
                    {
                        // Comments are filtered by the accrual assignment, the entry id and
                        // management.KommentareStichtag. Each comment is followed by a blank line.
                        if (this.kommentare != null && this.kommentare.ContainsKommentare(GliederungKontoKommentar.ReweKommentarZuordnung.Rechnungsabgrenzung, rb.RechnungsabgrenzungId, this.management.KommentareStichtag))
                        {
                            var sb = new StringBuilder();
                            foreach (var kommentar in this.kommentare.EnumerateKommentare(GliederungKontoKommentar.ReweKommentarZuordnung.Rechnungsabgrenzung, rb.RechnungsabgrenzungId, this.management.KommentareStichtag))
                            {
                                sb.AppendLine(kommentar.Kommentar);
                                sb.AppendLine();
                            }
                            text = sb.ToString();
                        }
                    }
                }
            }

            this.infoToolTip.SetToolTip(this.listGrid, text);
        }

        /// <summary>
        /// Reloads with the current year and cut-off unchanged.
        /// </summary>
        private void reloadStripButton_Click(object sender, EventArgs e)
        {
            this.LoadAndDisplay();
        }

        private void erweitertStripButton_CheckedChanged(object sender, EventArgs e)
        {
            this.ErweiterteAnsicht = this.erweitertStripButton.Checked;
        }

        /// <summary>
        /// Acts only when the year really changes, compared by reference. The setter resets the
        /// cut-off to the year's end and rebuilds the months, then the grid reloads.
        /// </summary>
        private void wjComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var newWj = this.wjComboBox.ComboBox.SelectedValue as Wirtschaftsjahr;
            if (newWj != null && (object)this.CurrentWirtschaftsjahr != newWj)
            {
                this.CurrentWirtschaftsjahr = newWj;
                this.LoadAndDisplay();
            }
        }

        private void textBox_Enter(object sender, EventArgs e)
        {
            this.textBoxEnterFirstClick = true;
        }

        private void textBox_Click(object sender, EventArgs e)
        {
            if (this.textBoxEnterFirstClick)
            {
                this.textBoxEnterFirstClick = false;
                if (sender == this.stichtagTextBox)
                {
                    this.stichtagTextBox.SelectAll();
                }
            }
        }

        /// <summary>
        /// Leaving the box commits the typed cut-off, the same as pressing Return.
        /// </summary>
        private void stichtagTextBox_Leave(object sender, EventArgs e)
        {
            this.CheckStichtag();
        }

        private void stichtagTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.CheckStichtag();
                // SuppressKeyPress keeps the Return key from being passed on to the text box.
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Month items carry their month date in Tag. Other senders or tags are ignored, and
        /// choosing the month already shown does not reload.
        /// </summary>
        private void monatItem_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripItem;
            if (item == null)
            {
                return;
            }

            DateTime stichtag;
            var value = item.Tag;
            if (value is DateTime valueDateTime)
            {
                stichtag = valueDateTime;
            }
            else
            {
                return;
            }

            if (this.CurrentStichtag != stichtag)
            {
                this.CurrentStichtag = stichtag;
                this.LoadAndDisplay();
            }
        }

        /// <summary>
        /// Works in three stages over the ticked entries. First it looks for earlier gaps that have
        /// matching existing bookings and, if the user agrees, opens AktivierungZuordnenDialog and
        /// stops. Second it saves an origin booking for each entry without Ursprungsbuchung. Third
        /// it saves opening and activation bookings and stores the new ids. Every early exit sets
        /// DialogResult to None, because the button's DialogResult OK would otherwise close the
        /// form.
        /// </summary>
        private void activateButton_Click(object sender, EventArgs e)
        {
            using (var workerStatus = this.GetWorkerStatus())
            {
                var intervalle = new StringBuilder();
                var intervalleListItems = new List<AktivierungZuordnenDialog.IntervallListItem>();
                foreach (var rb in this.SelectedBuchungen)
                {
                    workerStatus.Text = string.Format("Buchungsvorschläge für Rechnungsabgrenzung {0} werden geladen...", rb.Nummer);

                    var anzahlLuecken = 0;

                    List<long> kontoIds = null;
                    // Existing bookings are searched only on the entry's account and counter
                    // account. When neither id is set, the list stays null and is passed as null.
                    if (rb.KontoId > 0 || rb.GKontoId > 0)
                    {
                        kontoIds = new List<long>();
                        if (rb.KontoId > 0)
                        {
                            kontoIds.Add(rb.KontoId);
                        }
                        if (rb.GKontoId > 0)
                        {
                            kontoIds.Add(rb.GKontoId);
                        }
                    }

                    foreach (var intervall in this.EnumerateLuecken(rb))
                    {
                        var intervallListItem = new AktivierungZuordnenDialog.IntervallListItem(rb, intervall.Item1, intervall.Item2);
                        // Candidates are the mandant's bookings dated within the gap that
                        // IsValidAktivierungsbuchungData accepts for this entry.
                        foreach (var buchung in management.LoadBuchungen(management.Mandant.Id, intervall.Item1, intervall.Item2, null, false, kontoIds).Values)
                        {
                            if (rb.IsValidAktivierungsbuchungData(buchung))
                            {
                                intervallListItem.Buchungsvorschlaege.Add(buchung);
                            }
                        }

                        // Gaps without any candidate are neither counted nor offered.
                        if (intervallListItem.Buchungsvorschlaege.Count > 0)
                        {
                            anzahlLuecken++;
                            intervalleListItems.Add(intervallListItem);
                        }
                    }

                    if (anzahlLuecken > 0)
                    {
                        // Builds one message line per entry; one gap uses the singular "Lücke",
                        // two or more use "Lücken".
                        intervalle.AppendLine(string.Format("- Rechnungsabgrenzung {0} mit {1} {2}", rb.Nummer, anzahlLuecken, anzahlLuecken == 1 ? "Lücke" : "Lücken"));
                    }
                }

                workerStatus.Text = string.Empty;
                if (intervalle.Length > 0 && MessageBox.Show(this, string.Format("Folgende Rechnungsabgrenzungen haben Lücken in der bisherigen Aktivierung:{0}{1}{2}{3}Sollen mögliche bestehende Buchungen für diese Lücken angezeigt werden?", Environment.NewLine, Environment.NewLine, intervalle, Environment.NewLine), "Rechnungsabgrenzungen mit Lücken in der bisherigen Aktivierung", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    using (var dlg = new AktivierungZuordnenDialog(management, intervalleListItems))
                    {
                        dlg.ShowDialog(this);
                    }

                    // The form stays open after the assignment dialog, and nothing is posted in
                    // this click.
                    this.DialogResult = DialogResult.None;
                    return;
                }

                // Both dictionaries are keyed by each new booking's TemporaryGuid, so saved
                // results and errors can be traced back to their entry.
                var externBuchungenRA = new Dictionary<Guid, ExternBuchungArgs>();
                var externBuchungenRAQuellen = new Dictionary<Guid, RechnungsabgrenzungBilanz>();

                foreach (var rb in this.SelectedBuchungen)
                {
                    if (rb.Ursprungsbuchung == null)
                    {
                        RechnungsabgrenzungBilanz.CheckKontenForRechnungsabgrenzung(rb, out bool aktiv, out bool passiv);
                        var buchungstext = passiv ? string.Format("**Aktive Rechnungsabgrenzung {0} erstellt.**", rb.Nummer) : string.Format("**Passive Rechnungsabgrenzung {0} erstellt.**", rb.Nummer);

                        // The origin booking copies the entry's own accounts and side. Its text is
                        // the marker appended directly to any Zusatztext.
                        var buchung = new ExternBuchungArgs
                        {
                            Belegdatum = rb.Belegdatum,
                            Betrag = rb.Betrag,
                            GKontoId = rb.GKontoId,
                            KontoId = rb.KontoId,
                            SollHaben = rb.SollHaben,
                            Text = string.IsNullOrEmpty(rb.Zusatztext) ? buchungstext : rb.Zusatztext + buchungstext,
                            Typ = rb.Typ,
                            TypBetrag = rb.BetragTyp,
                            TextbausteinId = rb.TextbausteinId
                        };
                        buchung.BelegNr = rb.Belegnummer;
                        buchung.Enhanced.BelegNr2 = rb.Belegnummer2;
                        buchung.Enhanced.KeinSteuerbilanzWert = !rb.SbExport;
                        buchung.Enhanced.KostenstelleId = rb.KostenstelleId;
                        buchung.Enhanced.KostentraegerId = rb.KostentraegerId;
                        buchung.Enhanced.Menge = rb.Menge;
                        buchung.Enhanced.SteuerschluesselId = rb.SteuerschluesselId;

                        externBuchungenRA.Add(buchung.TemporaryGuid, buchung);
                        externBuchungenRAQuellen.Add(buchung.TemporaryGuid, rb);
                    }
                }

                if (externBuchungenRA.Count > 0)
                {
                    workerStatus.Text = "Ursprungsbuchungen werden gespeichert...";
                    // Errors come back keyed by temporary Guid. A key found in
                    // externBuchungenRAQuellen names its entry and stops the click. A key without
                    // a match only adds its message, and processing continues.
                    var externGespeichert = management.SaveExternBuchungen(externBuchungenRA.Values, out Dictionary<Guid, List<string>> fehler);

                    if (fehler.Count > 0)
                    {
                        var sb2 = new StringBuilder();
                        var warnungVorhanden = false;

                        foreach (var item in fehler)
                        {
                            var rb = externBuchungenRAQuellen.TryGetValue(item.Key, out RechnungsabgrenzungBilanz quelle) ? quelle : null;
                            foreach (var errorMessage in item.Value)
                            {
                                if (rb != null)
                                {
                                    sb2.AppendLine(string.Format("- Rechnungsabgrenzung {0}: {1}", rb.Nummer, errorMessage));
                                    warnungVorhanden = true;
                                }
                                else
                                {
                                    sb2.AppendLine("- " + errorMessage);
                                }
                            }
                        }

                        var hinweis = string.Format("Beim Aktivieren der Rechnungsabgrenzungen sind folgende Fehler aufgetreten:{0}{1}{2}", Environment.NewLine, sb2, Environment.NewLine);
                        if (warnungVorhanden)
                        {
                            hinweis += "Es wurden keine Buchungen an die Finanzbuchhaltung übergeben.";
                        }
                        else
                        {
                            hinweis += "Die Buchungen wurden trotzdem erfolgreich an die Finanzbuchhaltung übergeben.";
                        }
                        MessageBox.Show(this, hinweis, "Prüfen Buchungen", MessageBoxButtons.OK, MessageBoxIcon.Information);

                        if (warnungVorhanden)
                        {
                            this.DialogResult = DialogResult.None;
                            return;
                        }
                    }

                    // The first saved booking for each Guid becomes the entry's Ursprungsbuchung.
                    // The next stage reads it for the label, the text and IdNummerBinnenmarkt.
                    foreach (var item in externBuchungenRAQuellen)
                    {
                        item.Value.Ursprungsbuchung = externGespeichert[item.Key][0];
                    }
                }
                // The dictionary is reused for the second save, so it is emptied here. The origin
                // sources in externBuchungenRAQuellen are kept for the final store.
                externBuchungenRA.Clear();

                var externBuchungenAnf = new Dictionary<Guid, RechnungsabgrenzungBilanz>();
                // Booking numbers of all distinct main bookings are loaded in one call. No call is
                // made when there are none.
                var hauptBuchungIdListe = this.SelectedBuchungen.Where(b => b.Ursprungsbuchung.HauptBuchungId > 0).Select(b => b.Ursprungsbuchung.HauptBuchungId).Distinct();
                var buchungsnummern = hauptBuchungIdListe.Any() ? management.LoadBuchungsnummern(hauptBuchungIdListe) : null;

                foreach (var rb in this.SelectedBuchungen)
                {
                    RechnungsabgrenzungBilanz.CheckKontenForRechnungsabgrenzung(rb, out bool aktiv, out bool passiv);
                    var aKontoId = aktiv ? rb.KontoId : rb.RAKontoId;
                    var pKontoId = aktiv ? rb.RAKontoId : rb.GKontoId;

                    // For example, an origin booking number 7 under a main booking whose number is
                    // 12 is labelled "12 / 7"; without a main booking it is labelled just "7".
                    var bezeichung = rb.Ursprungsbuchung.HauptBuchungId > 0 ? string.Format("{0} / {1}", buchungsnummern[rb.Ursprungsbuchung.HauptBuchungId], rb.Ursprungsbuchung.Nummer) : rb.Ursprungsbuchung.Nummer.ToString();
                    var text = string.Format("**Automatische Rechnungsabgrenzung aus {0} zu Erfassung {1}**", rb.Ursprungsbuchung.Belegdatum.Year, bezeichung);
                    // With "nach Erfassungstext" checked, the automatic text follows Zusatztext,
                    // with a space only when Zusatztext is not empty. Otherwise the automatic text
                    // comes first, then a space and Zusatztext.
                    if (this.autotextNachRadioButton.Checked)
                    {
                        text = rb.Zusatztext + (string.IsNullOrEmpty(rb.Zusatztext) ? null : " ") + text;
                    }
                    else
                    {
                        text = text + " " + rb.Zusatztext;
                    }

                    // An opening booking is created only while no AnfangsbuchungId is stored. It
                    // posts Betrag at Belegdatum between the mapped accounts, with the side
                    // reversed.
                    if (rb.AnfangsbuchungId == 0)
                    {
                        var buchung = new ExternBuchungArgs
                        {
                            Belegdatum = rb.Belegdatum,
                            Betrag = rb.Betrag,
                            GKontoId = pKontoId,
                            KontoId = aKontoId,
                            SollHaben = rb.SollHaben == SollHabenKennzeichen.Soll ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll,
                            Text = text,
                            Typ = rb.Typ,
                            TypBetrag = rb.BetragTyp,
                            BelegNr = rb.Belegnummer,
                            TextbausteinId = rb.TextbausteinId
                        };
                        buchung.Enhanced.BelegNr2 = rb.Belegnummer2;
                        buchung.Enhanced.KeinSteuerbilanzWert = !rb.SbExport;
                        buchung.Enhanced.KostenstelleId = rb.KostenstelleId;
                        buchung.Enhanced.KostentraegerId = rb.KostentraegerId;
                        buchung.Enhanced.Menge = rb.Menge;
                        buchung.Enhanced.SteuerschluesselId = rb.SteuerschluesselId;
                        buchung.Enhanced.IDNummerZM = rb.Ursprungsbuchung.IdNummerBinnenmarkt;

                        externBuchungenRA.Add(buchung.TemporaryGuid, buchung);
                        externBuchungenAnf.Add(buchung.TemporaryGuid, rb);
                    }

                    // Every selected entry gets an activation booking dated at its
                    // Aktivierungsdatum, with the amount CalcBetrag gives for that date, on the
                    // entry's own side, and linked through GetBuchungId.
                    var aktivieren = new ExternBuchungArgs
                    {
                        Belegdatum = rb.Aktivierungsdatum,
                        Betrag = rb.CalcBetrag(this.monate.Keys, rb.Aktivierungsdatum),
                        RechnungsabgrenzungId = rb.GetBuchungId(),
                        GKontoId = pKontoId,
                        KontoId = aKontoId,
                        SollHaben = rb.SollHaben,
                        Text = text,
                        Typ = rb.Typ,
                        TypBetrag = rb.BetragTyp,
                        TextbausteinId = rb.TextbausteinId
                    };
                    aktivieren.BelegNr = rb.Belegnummer;
                    aktivieren.Enhanced.BelegNr2 = rb.Belegnummer2;
                    aktivieren.Enhanced.KeinSteuerbilanzWert = !rb.SbExport;
                    aktivieren.Enhanced.KostenstelleId = rb.KostenstelleId;
                    aktivieren.Enhanced.KostentraegerId = rb.KostentraegerId;
                    aktivieren.Enhanced.Menge = rb.Menge;
                    aktivieren.Enhanced.SteuerschluesselId = rb.SteuerschluesselId;
                    aktivieren.Enhanced.IDNummerZM = rb.Ursprungsbuchung.IdNummerBinnenmarkt;

                    externBuchungenRA.Add(aktivieren.TemporaryGuid, aktivieren);
                }

                if (externBuchungenRA.Count > 0)
                {
                    workerStatus.Text = "Rechnungsabgrenzungen werden aktiviert...";
                    var externGespeichert = management.SaveExternBuchungen(externBuchungenRA.Values, out Dictionary<Guid, List<string>> fehler);

                    if (fehler.Count > 0)
                    {
                        var sb2 = new StringBuilder();
                        var warnungVorhanden = false;

                        foreach (var item in fehler)
                        {
                            // An error key is traced first to an opening booking's entry, then to
                            // an activation booking whose RechnungsabgrenzungId is looked up among
                            // the loaded entries. A key that matches neither is listed without an
                            // entry.
                            var rb = externBuchungenAnf.TryGetValue(item.Key, out RechnungsabgrenzungBilanz anf) ? anf : externBuchungenRA.TryGetValue(item.Key, out ExternBuchungArgs buchung) ? rechnungsabgrenzungen.SelectMany(i => i.Value).First(i => i.RechnungsabgrenzungId == buchung.RechnungsabgrenzungId) : null;
                            foreach (var errorMessage in item.Value)
                            {
                                if (rb != null)
                                {
                                    sb2.AppendLine(string.Format("- Rechnungsabgrenzung {0}: {1}", rb.Nummer, errorMessage));
                                    warnungVorhanden = true;
                                }
                                else
                                {
                                    sb2.AppendLine("- " + errorMessage);
                                }
                            }
                        }

                        var hinweis = string.Format("Beim Aktivieren der Rechnungsabgrenzungen sind folgende Fehler aufgetreten:{0}{1}{2}", Environment.NewLine, sb2, Environment.NewLine);
                        if (warnungVorhanden)
                        {
                            hinweis += "Es wurden keine Buchungen an die Finanzbuchhaltung übergeben.";
                        }
                        else
                        {
                            hinweis += "Die Buchungen wurden trotzdem erfolgreich an die Finanzbuchhaltung übergeben.";
                        }
                        MessageBox.Show(this, hinweis, "Prüfen Buchungen", MessageBoxButtons.OK, MessageBoxIcon.Information);

                        if (warnungVorhanden)
                        {
                            this.DialogResult = DialogResult.None;
                            return;
                        }
                    }

                    // New opening booking ids are written back to the entries, so a later run does
                    // not create these bookings again.
                    foreach (var item in externBuchungenAnf)
                    {
                        item.Value.AnfangsbuchungId = externGespeichert[item.Key][0].Id;
                    }

                    // Only entries that received a new origin or opening booking are stored. The
                    // first of them seeds the mask management that saves them all.
                    if (externBuchungenRAQuellen.Count > 0 || externBuchungenAnf.Count > 0)
                    {
                        var buchungen = new List<RechnungsabgrenzungBilanz>(externBuchungenRAQuellen.Values.Union(externBuchungenAnf.Values).Distinct());
                        workerStatus.Text = "Rechnungsabgrenzungen werden gespeichert...";
                        using (var managementMaske = (BuchungMaskeBaseManagement)this.management.CreateMaskeManagement(this, new BuchungMaskeKeys(), buchungen[0]))
                        {
                            managementMaske.SaveBuchungen(buchungen);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the document manager and drops the management reference before the form's
        /// components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.dokumenteManager != null)
                {
                    this.dokumenteManager.Dispose();
                }
                this.dokumenteManager = null;
                this.management = null;
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RechnungsabgrenzungenAktivierenDialog));
            this.toolStripEx = new Vallalia.Common.Controls.ToolStripEx();
            this.reloadStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.erweitertStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.wjComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.monateDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.stichtagTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.belegdatumStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.listGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.gridPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.activateButton = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.infoToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.settingsPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.label1 = new System.Windows.Forms.Label();
            this.autotextNachRadioButton = new System.Windows.Forms.RadioButton();
            this.autotextVorRadioButton = new System.Windows.Forms.RadioButton();
            this.autoNummerCheckBox = new System.Windows.Forms.CheckBox();
            this.toolStripEx.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listGrid)).BeginInit();
            this.gridPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.settingsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripEx
            // 
            this.toolStripEx.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripEx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reloadStripButton,
            this.toolStripSeparator2,
            this.erweitertStripButton,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.wjComboBox,
            this.toolStripLabel3,
            this.monateDropDownButton,
            this.toolStripLabel2,
            this.stichtagTextBox,
            this.belegdatumStripLabel});
            this.toolStripEx.Location = new System.Drawing.Point(0, 0);
            this.toolStripEx.Name = "toolStripEx";
            this.toolStripEx.Size = new System.Drawing.Size(778, 25);
            this.toolStripEx.TabIndex = 0;
            this.toolStripEx.Text = "toolStripEx1";
            // 
            // reloadStripButton
            // 
            this.reloadStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.reloadStripButton.Image = global::Vallalia.Rechnungswesen.Images.Refresh;
            this.reloadStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.reloadStripButton.Name = "reloadStripButton";
            this.reloadStripButton.Size = new System.Drawing.Size(23, 22);
            this.reloadStripButton.Text = "Aktualisieren";
            this.reloadStripButton.Click += new System.EventHandler(this.reloadStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // erweitertStripButton
            // 
            this.erweitertStripButton.CheckOnClick = true;
            this.erweitertStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.erweitertStripButton.Image = global::Vallalia.Rechnungswesen.Images.Properties;
            this.erweitertStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.erweitertStripButton.Name = "erweitertStripButton";
            this.erweitertStripButton.Size = new System.Drawing.Size(23, 22);
            this.erweitertStripButton.Text = "Erweiterte Ansicht";
            this.erweitertStripButton.CheckedChanged += new System.EventHandler(this.erweitertStripButton_CheckedChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(89, 22);
            this.toolStripLabel1.Text = "Wirtschaftsjahr:";
            // 
            // wjComboBox
            // 
            this.wjComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.wjComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.wjComboBox.Name = "wjComboBox";
            this.wjComboBox.Size = new System.Drawing.Size(130, 25);
            this.wjComboBox.SelectedIndexChanged += new System.EventHandler(this.wjComboBox_SelectedIndexChanged);
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new System.Drawing.Size(45, 22);
            this.toolStripLabel3.Text = "Monat:";
            // 
            // monateDropDownButton
            // 
            this.monateDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.monateDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("monateDropDownButton.Image")));
            this.monateDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.monateDropDownButton.Name = "monateDropDownButton";
            this.monateDropDownButton.Size = new System.Drawing.Size(59, 22);
            this.monateDropDownButton.Text = "01.0001";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(53, 22);
            this.toolStripLabel2.Text = "Stichtag:";
            // 
            // stichtagTextBox
            // 
            this.stichtagTextBox.Name = "stichtagTextBox";
            this.stichtagTextBox.Size = new System.Drawing.Size(65, 25);
            this.stichtagTextBox.Enter += new System.EventHandler(this.textBox_Enter);
            this.stichtagTextBox.Leave += new System.EventHandler(this.stichtagTextBox_Leave);
            this.stichtagTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.stichtagTextBox_KeyDown);
            this.stichtagTextBox.Click += new System.EventHandler(this.textBox_Click);
            // 
            // belegdatumStripLabel
            // 
            this.belegdatumStripLabel.Name = "belegdatumStripLabel";
            this.belegdatumStripLabel.Size = new System.Drawing.Size(0, 22);
            // 
            // listGrid
            // 
            this.listGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.listGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.listGrid.AutoGenerateColumns = false;
            this.listGrid.AutoResize = false;
            this.listGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.listGrid.ColumnInfo = resources.GetString("listGrid.ColumnInfo");
            this.listGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.listGrid.ExtendLastCol = true;
            this.listGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
            this.listGrid.Location = new System.Drawing.Point(1, 1);
            this.listGrid.Name = "listGrid";
            this.listGrid.ReselectWithRightMouse = true;
            this.listGrid.Rows.Count = 1;
            this.listGrid.Rows.DefaultSize = 17;
            this.listGrid.Rows.MinSize = 18;
            this.listGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.listGrid.Size = new System.Drawing.Size(776, 333);
            this.listGrid.StyleInfo = resources.GetString("listGrid.StyleInfo");
            this.listGrid.TabIndex = 0;
            this.listGrid.Tree.Column = 0;
            this.listGrid.Tree.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.listGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.ButtonsLines;
            this.listGrid.MouseHoverCell += new System.EventHandler(this.listGrid_MouseHoverCell);
            this.listGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.listGrid_AfterSelChange);
            this.listGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.listGrid_AfterEdit);
            this.listGrid.DoubleClick += new System.EventHandler(this.listGrid_DoubleClick);
            // 
            // gridPanel
            // 
            this.gridPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gridPanel.Controls.Add(this.listGrid);
            this.gridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridPanel.Location = new System.Drawing.Point(0, 51);
            this.gridPanel.Name = "gridPanel";
            this.gridPanel.Size = new System.Drawing.Size(778, 335);
            this.gridPanel.TabIndex = 2;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.activateButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 386);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(778, 29);
            this.buttonPanel.TabIndex = 3;
            // 
            // activateButton
            // 
            this.activateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.activateButton.AutoSize = true;
            this.activateButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.activateButton.Location = new System.Drawing.Point(586, 3);
            this.activateButton.Name = "activateButton";
            this.activateButton.Size = new System.Drawing.Size(189, 23);
            this.activateButton.TabIndex = 0;
            this.activateButton.Text = "Rechnungsabgrenzungen aktivieren";
            this.activateButton.UseVisualStyleBackColor = true;
            this.activateButton.Click += new System.EventHandler(this.activateButton_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 415);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(778, 22);
            this.statusStrip.TabIndex = 4;
            this.statusStrip.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // settingsPanel
            // 
            this.settingsPanel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)(((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)
                        | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)));
            this.settingsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.settingsPanel.Controls.Add(this.label1);
            this.settingsPanel.Controls.Add(this.autotextNachRadioButton);
            this.settingsPanel.Controls.Add(this.autotextVorRadioButton);
            this.settingsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsPanel.Location = new System.Drawing.Point(0, 25);
            this.settingsPanel.Name = "settingsPanel";
            this.settingsPanel.Size = new System.Drawing.Size(778, 26);
            this.settingsPanel.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Autotext:";
            // 
            // autotextNachRadioButton
            // 
            this.autotextNachRadioButton.AutoSize = true;
            this.autotextNachRadioButton.Checked = true;
            this.autotextNachRadioButton.Location = new System.Drawing.Point(177, 4);
            this.autotextNachRadioButton.Name = "autotextNachRadioButton";
            this.autotextNachRadioButton.Size = new System.Drawing.Size(121, 17);
            this.autotextNachRadioButton.TabIndex = 2;
            this.autotextNachRadioButton.TabStop = true;
            this.autotextNachRadioButton.Text = "nach Erfassungstext";
            this.autotextNachRadioButton.UseVisualStyleBackColor = true;
            // 
            // autotextVorRadioButton
            // 
            this.autotextVorRadioButton.AutoSize = true;
            this.autotextVorRadioButton.Location = new System.Drawing.Point(59, 4);
            this.autotextVorRadioButton.Name = "autotextVorRadioButton";
            this.autotextVorRadioButton.Size = new System.Drawing.Size(112, 17);
            this.autotextVorRadioButton.TabIndex = 1;
            this.autotextVorRadioButton.Text = "vor Erfassungstext";
            this.autotextVorRadioButton.UseVisualStyleBackColor = true;
            // 
            // autoNummerCheckBox
            // 
            this.autoNummerCheckBox.AutoSize = true;
            this.autoNummerCheckBox.Enabled = false;
            this.autoNummerCheckBox.Location = new System.Drawing.Point(266, 30);
            this.autoNummerCheckBox.Name = "autoNummerCheckBox";
            this.autoNummerCheckBox.Size = new System.Drawing.Size(179, 17);
            this.autoNummerCheckBox.TabIndex = 4;
            this.autoNummerCheckBox.Text = "mit automatischer Nummerierung";
            this.autoNummerCheckBox.UseVisualStyleBackColor = true;
            // 
            // RechnungsabgrenzungenAktivierenDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(778, 437);
            this.Controls.Add(this.gridPanel);
            this.Controls.Add(this.settingsPanel);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStripEx);
            this.Name = "RechnungsabgrenzungenAktivierenDialog";
            this.SaveLocation = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dauerbuchungen aktivieren";
            this.toolStripEx.ResumeLayout(false);
            this.toolStripEx.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listGrid)).EndInit();
            this.gridPanel.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.settingsPanel.ResumeLayout(false);
            this.settingsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private ToolStripEx toolStripEx;
        /// <summary>
        /// Two-level tree: group rows at level 0 with a string UserData, and entry rows at level 1
        /// with a RechnungsabgrenzungBilanz.
        /// </summary>
        private ProfessionalFlexGrid listGrid;
        private VisualStylePanel gridPanel;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        private ToolTip infoToolTip;
        private Panel buttonPanel;
        /// <summary>
        /// Its DialogResult is OK, so the form closes after a click unless the handler resets
        /// DialogResult to None.
        /// </summary>
        private Button activateButton;
        private ToolStripButton reloadStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel toolStripLabel1;
        /// <summary>
        /// Items are pairs of year and label, bound in OnShown.
        /// </summary>
        private ToolStripComboBox wjComboBox;
        private ToolStripLabel toolStripLabel2;
        /// <summary>
        /// Input is parsed by CheckStichtag on Leave or on Return.
        /// </summary>
        private ToolStripTextBox stichtagTextBox;
        private ToolStripButton erweitertStripButton;
        private ToolStripSeparator toolStripSeparator2;
        private VisualStylePanel settingsPanel;
        /// <summary>
        /// Checked by default. activateButton_Click reads this button to place the automatic text,
        /// while OnShown restores its partner from settings.
        /// </summary>
        private RadioButton autotextNachRadioButton;
        private RadioButton autotextVorRadioButton;
        private CheckBox autoNummerCheckBox;
        private ToolStripLabel belegdatumStripLabel;
        /// <summary>
        /// The CurrentWirtschaftsjahr setter rebuilds its items, and its text shows the cut-off
        /// month.
        /// </summary>
        private ToolStripDropDownButton monateDropDownButton;
        private ToolStripLabel toolStripLabel3;
        private Label label1;
    }
}

/*
 * Shows the recurring bookings (Dauerbuchungen) that are due in a chosen fiscal year and month,
 * grouped in a tree grid. The user ticks which ones to activate and sets how document numbers are
 * built. Activating turns the ticked bookings into real bookings through
 * management.SaveExternBuchungen. OnShown loads the saved settings and the fiscal years and fills
 * the monate map. It then sets CurrentWirtschaftsjahr, which sets CurrentStichtag, and calls
 * LoadAndDisplay to fill the dauerbuchungen and dauerbuchungenBetragNull collections and rebuild
 * the grid. The grid edit handlers and activateButton_Click read and change those collections, and
 * the belegdatumVon/CurrentStichtag window, in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

using Vallalia.Common;
using Vallalia.Common.Controls;

namespace Vallalia.Rechnungswesen.Dauerbuchungen
{
    /// <summary>
    /// Modal dialog for one Mandant. The BuchungBaseManagement passed in supplies all loading and
    /// saving. activateButton's designer DialogResult is OK, so a click closes the dialog unless
    /// the click handler sets DialogResult back to None.
    /// </summary>
    public class DauerbuchungenAktivierenDialog : PositionedForm
    {
        #region Konstruktoren & Initialisierung

        /// <summary>
        /// Throws ArgumentNullException for a null management. The stichtag argument is only a
        /// proposal: OnShown uses it only when it falls inside the chosen fiscal year.
        /// </summary>
        public DauerbuchungenAktivierenDialog(BuchungBaseManagement management, DateTime stichtag)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            Icon = Images.abschlussmaske;

            // ToolStripManager.Renderer is a static WinForms setting, so this renderer applies to
            // every tool strip that uses the manager renderer, not only this dialog's.
            ToolStripManager.Renderer = new VallaliaToolStripRenderer();

            if (management == null)
                throw new ArgumentNullException("management");

            this.management = management;
            this.stichtag = stichtag;
            // Opens and updates the documents window for the selected booking. It is disposed in
            // Dispose.
            dokumenteManager = new BuchungDokumenteWindowManager(management);
            // Booking lists keyed by group name. Bookings without a group are stored under the
            // empty string, so every booking lands in exactly one list.
            dauerbuchungen = new Dictionary<string, List<DauerbuchungBilanz>>();
            // Holds the amount the user types for each booking whose stored Betrag is zero. It
            // starts at zero and is used instead of db.Betrag when activating.
            dauerbuchungenBetragNull = new Dictionary<DauerbuchungBilanz, decimal>();
            // Month-end dates per fiscal year. It is filled in OnShown and must hold a year before
            // CurrentWirtschaftsjahr is set to it.
            monate = new Dictionary<Stammdaten.Wirtschaftsjahr, List<DateTime>>();

            Text = string.Format(
                "Dauerbuchungen aktivieren - Mandant {0}, {1}",
                management.Mandant.Nummer,
                management.Mandant.Bezeichnung
                );

            // Columns come from the designer's ColumnInfo resource and are looked up by name.
            // Columns whose visibility or alignment changes later are kept as Column objects; the
            // rest are kept as indices for cell access.
            colHinweis = listGrid.Cols["Hinweis"].Index;
            colAktivierung = listGrid.Cols["Aktivierung"].Index;

            colIntervallVon = listGrid.Cols["IntervallVon"];
            colIntervallBis = listGrid.Cols["IntervallBis"];
            colLBelegdatum = listGrid.Cols["LBelegdatum"];
            colBelegdatum = listGrid.Cols["Belegdatum"].Index;
            colGueltigAb = listGrid.Cols["GueltigAb"].Index;
            colGueltigBis = listGrid.Cols["GueltigBis"].Index;
            colNummer = listGrid.Cols["Nummer"].Index;
            colSbExport = listGrid.Cols["SbExport"].Index;
            colKommentar = listGrid.Cols["Kommentar"].Index;
            colBetrag = listGrid.Cols["Betrag"].Index;
            colSts = listGrid.Cols["StS"].Index;
            colGKonto = listGrid.Cols["GKonto"];
            colBelegNr = listGrid.Cols["BelegNr"].Index;
            colKonto = listGrid.Cols["Konto"];
            colSolmerex = listGrid.Cols["Solmerex"];
            colKtr = listGrid.Cols["Ktr"];
            colDokumente = listGrid.Cols["Dokumente"].Index;
            colText = listGrid.Cols["Text"].Index;

            // The header cell shows the icon. The ImageMap turns each cell's bool into an image,
            // so bookings with SbExport false show a cross and the others stay blank.
            listGrid.SetCellImage(0, colSbExport, Images.cross);
            listGrid.Cols[colSbExport].ImageMap = new Dictionary<bool, Image> {
                { true, Images.empty },
                { false, Images.cross }
            };
            listGrid.Cols[colSbExport].ImageAndText = false;

            listGrid.SetCellImage(0, colDokumente, Images.AttachmentHS);
            // A true HasDokumente value shows the attachment icon. Double-clicking that cell opens
            // the documents window.
            listGrid.Cols[colDokumente].ImageMap = new Dictionary<bool, Image> {
                { false, Images.empty },
                { true, Images.AttachmentHS },
            };
            listGrid.Cols[colDokumente].ImageAndText = false;

            listGrid.SetCellImage(0, colKommentar, Images.kommentar);
            // The keys match the strings AddRow writes into the Kommentar column, so a typo there
            // would show no icon.
            listGrid.Cols[colKommentar].ImageMap = new Dictionary<string, Image> {
                { string.Empty, Images.empty },
                { "Kommentar", Images.kommentar },
                { "InfoBrief", Images.infobrief },
            };
            listGrid.Cols[colKommentar].ImageAndText = false;

            // The keys match the Hinweis values set in AddRow: "Aktiviert" when the last
            // activation equals the current one, "Warnung" otherwise.
            listGrid.Cols[colHinweis].ImageMap = new Dictionary<string, Image> {
                { string.Empty, Images.empty },
                { "Aktiviert", Images.Complete_OK },
                { "Warnung", Images.WarningHS }
            };
            listGrid.Cols[colHinweis].ImageAndText = false;

            // The items are the enum values themselves, so SelectedItem can be cast straight back
            // to BelegdatumFormat in activateButton_Click and saved by name in OnFormClosing.
            belegdatumFormatComboBox.DataSource = Enum.GetValues(typeof(BelegdatumFormat));

            // Left-aligns account numbers when there is no chart of accounts or it is
            // alphanumeric, and right-aligns numeric ones. The Konto column copies whatever is
            // chosen here.
            colGKonto.TextAlign = colGKonto.TextAlignFixed = (management.Wirtschaftsjahr.Kontenplan == null || management.Wirtschaftsjahr.Kontenplan.Typ == KontenplanTypen.Alpha) ? TextAlignEnum.LeftCenter : TextAlignEnum.RightCenter;

            colKonto.TextAlign = colKonto.TextAlignFixed = colGKonto.TextAlign;
            // The cost centre and cost object columns appear only when the fiscal year uses them.
            colSolmerex.Visible = management.Wirtschaftsjahr.Kostenstellen;
            colKtr.Visible = management.Wirtschaftsjahr.Kostentraeger;
        }

        #endregion

        #region Properties, Membervariablen

        /// <summary>
        /// Set to null in Dispose.
        /// </summary>
        private BuchungBaseManagement management;
        private readonly DateTime stichtag;
        private BuchungDokumenteWindowManager dokumenteManager;

        private readonly Dictionary<string, List<DauerbuchungBilanz>> dauerbuchungen;
        private readonly Dictionary<DauerbuchungBilanz, decimal> dauerbuchungenBetragNull;
        private readonly Dictionary<Stammdaten.Wirtschaftsjahr, List<DateTime>> monate;
        /// <summary>
        /// Filled by LoadAndDisplay. MouseHoverCell reads it to build comment tooltips.
        /// </summary>
        private GliederungKontoKommentarCollection kommentare;

        private DrariRia.Wirtschaftsjahr currentWirtschaftsjahr;
        private DateTime currentStichtag;
        /// <summary>
        /// First day of the current stichtag's month. Together with CurrentStichtag it forms the
        /// inclusive window that CheckBelegdatum tests.
        /// </summary>
        private DateTime belegdatumVon;
        /// <summary>
        /// Lower bound for gaps reported by EnumerateLuecken. It is set in the
        /// CurrentWirtschaftsjahr setter.
        /// </summary>
        private DateTime checkLueckenAb;
        /// <summary>
        /// Set when a text box gains focus and cleared by the first click, so only that click
        /// selects all of the text.
        /// </summary>
        private bool textBoxEnterFirstClick;

        private readonly int colHinweis;
        private readonly int colAktivierung;
        private readonly Column colIntervallVon;
        private readonly Column colIntervallBis;
        private readonly Column colLBelegdatum;
        private readonly int colBelegdatum;
        private readonly int colGueltigAb;
        private readonly int colGueltigBis;
        private readonly int colNummer;
        private readonly int colSbExport;
        private readonly int colKommentar;
        private readonly int colBetrag;
        private readonly int colSts;
        private readonly Column colGKonto;
        private readonly int colBelegNr;
        private readonly Column colKonto;
        private readonly Column colSolmerex;
        private readonly Column colKtr;
        private readonly int colDokumente;
        private readonly int colText;

        #region Erweiterte Ansicht

        private const string ErweiterteAnsichtSettingsKey = "ErweiterteAnsicht";

        /// <summary>
        /// Couples the toolbar button state with the visibility of the activation interval and last
        /// activation date columns. Setting Checked raises CheckedChanged, which calls this setter
        /// again with the same value, so the recursion stops there.
        /// </summary>
        private bool ErweiterteAnsicht
        {
            get { return erweitertStripButton.Checked; }
            set
            {
                erweitertStripButton.Checked =
                    colIntervallVon.Visible=
                    colIntervallBis.Visible =
                    colLBelegdatum.Visible = value;
            }
        }

        #endregion

        #region BelegnummerNeu, BelegnummerNeuText

        /// <summary>
        /// Settings keys read in OnShown and written in OnFormClosing. The keys belonging to the
        /// mode not in use are saved as null.
        /// </summary>
        private const string BelegnummerNeuSettingsKey = "BelegnummerNeu";
        private const string BelegnummerNeuTextSettingsKey = "BelegnummerNeuText";
        private const string BelegnummerNeuMitNummerSettingsKey = "BelegnummerNeuAutoNummer";
        /// <summary>
        /// The value stored here is a BelegdatumFormat name. OnShown also accepts a bool string for
        /// this key.
        /// </summary>
        private const string BelegnummerAltMitMonatSettingsKey = "BelegnummerAltAutoMonat";

        /// <summary>
        /// Every member except None is used as a .NET custom date format string through
        /// format.ToString(). For example, MM turns an Aktivierungsdatum in March into "03", which
        /// is appended to the kept document number.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
        private enum BelegdatumFormat
        {
            [System.ComponentModel.Description("Nein")]
            None,
            [System.ComponentModel.Description("Im Format jjmm")]
            yyMM,
            [System.ComponentModel.Description("Im Format jjmmtt")]
            yyMMdd,
            [System.ComponentModel.Description("Im Format jjjjmm")]
            yyyyMM,
            [System.ComponentModel.Description("Im Format jjjjmmtt")]
            yyyyMMdd,
            [System.ComponentModel.Description("Im Format mm")]
            MM
        }

        #endregion

        #region Wirtschaftsjahr

        /// <summary>
        /// The setter assigns the field before changing the combo box. A SelectedIndexChanged
        /// raised by that change then finds CurrentWirtschaftsjahr already equal and does not
        /// reload. The month menu is rebuilt from monate, so value must be a key there. The setter
        /// ends by moving the stichtag to the year's end; callers reload the grid themselves.
        /// </summary>
        private Stammdaten.Wirtschaftsjahr CurrentWirtschaftsjahr
        {
            get { return currentWirtschaftsjahr; }
            set
            {
                currentWirtschaftsjahr = value;
                wjComboBox.ComboBox.SelectedValue = value;
                monateDropDownButton.DropDownItems.Clear();
                foreach (DateTime item in monate[value])
                {
                    // Each menu item keeps its month-end date in Tag. monatItem_Click reads that
                    // date back.
                    monateDropDownButton.DropDownItems.Add(item.ToString("MM.yyyy"), null, monatItem_Click).Tag = item;
                }

                // Looks for a loaded year ending the day before management.Wirtschaftsjahr begins,
                // whatever year is selected. When one exists, gap detection reaches back to that
                // year's start; otherwise it starts with management.Wirtschaftsjahr.
                Stammdaten.Wirtschaftsjahr previousWj = monate.Keys.FirstOrDefault(i => i.Endedatum == management.Wirtschaftsjahr.Beginndatum.AddDays(-1));
                checkLueckenAb = previousWj != null ? previousWj.Beginndatum : management.Wirtschaftsjahr.Beginndatum;
                CurrentStichtag = value.Endedatum;
            }
        }

        #endregion

        #region Stichtag

        /// <summary>
        /// Setting the stichtag also moves belegdatumVon to the first of the same month. For
        /// example, a stichtag on the 20th gives an activation window from the 1st to the 20th of
        /// that month. The setter does not reload; callers call LoadAndDisplay when the value
        /// changed.
        /// </summary>
        private DateTime CurrentStichtag
        {
            get { return currentStichtag; }
            set
            {
                currentStichtag = value;
                belegdatumVon = new DateTime(value.Year, value.Month, 1);
                stichtagTextBox.Text = value.ToShortDateString();
                belegdatumStripLabel.Text = "(Belegdatum vom " + belegdatumVon.ToShortDateString() + " bis " + value.ToShortDateString() + ")";
                monateDropDownButton.Text = value.ToString("MM.yyyy");
            }
        }

        #endregion

        #region BelegnummerNeu

        /// <summary>
        /// Switches between a new document number (prefix plus optional counter) and keeping each
        /// booking's own number (with an optional date suffix). Only the controls of the chosen
        /// mode are enabled.
        /// </summary>
        private bool BelegnummerNeu
        {
            get { return belegNeuRadioButton.Checked; }
            set
            {
                belegNeuRadioButton.Checked = value;
                belegNeuTextBox.Enabled =
                belegNeuAutoCheckBox.Enabled = value;

                belegAltRadioButton.Checked = !value;
                belegdatumLabel.Enabled =
                belegdatumFormatComboBox.Enabled = !value;
            }
        }

        #endregion

        #region SelectedBuchungen

        /// <summary>
        /// Lazy iteration over the grid rows. Group rows carry a string in UserData and the header
        /// row carries none, so only booking rows whose Aktivierung cell is true are yielded. Each
        /// enumeration reads the grid again.
        /// </summary>
        private IEnumerable<DauerbuchungBilanz> SelectedBuchungen
        {
            get
            {
                foreach (Row row in listGrid.Rows)
                {
                    DauerbuchungBilanz db = row.UserData as DauerbuchungBilanz;
                    if (db != null && (bool)row[colAktivierung])
                        yield return db;
                }
            }
        }

        #endregion
        #endregion

        #region Userinterface-Events & Steuerung

        /// <summary>
        /// Refresh paints the form before the blocking loads begin. A failure while reading
        /// settings or loading fiscal years shows the error and closes the dialog.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            Refresh();

            List<Stammdaten.Wirtschaftsjahr> wjList;
            try
            {
                ErweiterteAnsicht = GetSetting(ErweiterteAnsichtSettingsKey, false);

                if (GetSetting(BelegnummerNeuSettingsKey, false))
                {
                    BelegnummerNeu = true;
                    belegNeuTextBox.Text = GetSetting(BelegnummerNeuTextSettingsKey, string.Empty);
                    belegNeuAutoCheckBox.Checked = GetSetting(BelegnummerNeuMitNummerSettingsKey, false);
                }
                else
                {
                    BelegnummerNeu = false;
                    // If the stored text is not an enum name but parses as a bool, true maps to MM
                    // and false to None.
                    string strBelegdatumFormat = GetSetting<string>(BelegnummerAltMitMonatSettingsKey);
                    BelegdatumFormat belegdatumFormat;
                    if (Enum.TryParse<BelegdatumFormat>(strBelegdatumFormat, out belegdatumFormat))
                    {
                        belegdatumFormatComboBox.SelectedItem = belegdatumFormat;
                    }
                    else
                    {
                        bool oldCheckBoxValue;
                        if (bool.TryParse(strBelegdatumFormat, out oldCheckBoxValue))
                        {
                            belegdatumFormatComboBox.SelectedItem = oldCheckBoxValue ? BelegdatumFormat.MM : BelegdatumFormat.None;
                        }
                    }
                }

                using (WorkerStatus ws = GetWorkerStatus())
                {
                    ws.Text = "Wirtschaftsjahre werden geladen...";
                    // The years are copied into a list because Find is used on them below.
                    wjList = new List<Stammdaten.Wirtschaftsjahr>(management.CheckLoadWirtschaftsjahre(management.Mandant));
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                Close();
                return;
            }

            var wjKeyValues = new List<KeyValuePair<Stammdaten.Wirtschaftsjahr, string>>(wjList.Count);
            foreach (Stammdaten.Wirtschaftsjahr wj in wjList)
            {
                wjKeyValues.Add(new KeyValuePair<Stammdaten.Wirtschaftsjahr, string>(wj, wj.Beginndatum.ToShortDateString() + " - " + wj.Endedatum.ToShortDateString()));

                var monateList = new List<DateTime>();
                // Dictionary.Add throws on a duplicate key, so each fiscal year may appear only
                // once in wjList.
                monate.Add(wj, monateList);
                foreach (Tuple<DateTime, DateTime> monat in wj.GetMonate())
                {
                    // Only the second date of each month tuple, the month end, is kept. It becomes
                    // a stichtag choice in the month menu.
                    monateList.Add(monat.Item2);
                }
            }
            // Sorts by start date, newest first, so the latest year is at the top of the combo
            // box.
            wjKeyValues.Sort(delegate(KeyValuePair<Stammdaten.Wirtschaftsjahr, string> p1, KeyValuePair<Stammdaten.Wirtschaftsjahr, string> p2)
            {
                return p2.Key.Beginndatum.CompareTo(p1.Key.Beginndatum);
            });

            // With ValueMember "Key", SelectedValue is the Wirtschaftsjahr object itself. Both the
            // setter and wjComboBox_SelectedIndexChanged rely on that.
            wjComboBox.ComboBox.DataSource = wjKeyValues;
            wjComboBox.ComboBox.DisplayMember = "Value";
            wjComboBox.ComboBox.ValueMember = "Key";

            // Matches the management's current year by reference or by Id. This runs after the
            // loop so that monate already holds the entry the setter needs.
            CurrentWirtschaftsjahr = wjList.Find(delegate(Stammdaten.Wirtschaftsjahr i) { return i == management.Wirtschaftsjahr || i.Id == management.Wirtschaftsjahr.Id; });
            // Replaces the year-end stichtag the setter just assigned when the constructor's
            // stichtag lies inside the year.
            CurrentStichtag = CurrentWirtschaftsjahr.IsDatumInWj(stichtag) ? stichtag : CurrentWirtschaftsjahr.Endedatum;

            LoadAndDisplay();
        }

        /// <summary>
        /// Settings are saved only when no handler cancelled the close. Values of the unused
        /// numbering mode are written as null.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            if (!e.Cancel)
            {
                SaveSetting(ErweiterteAnsichtSettingsKey, ErweiterteAnsicht);

                SaveSetting(BelegnummerNeuSettingsKey, BelegnummerNeu);
                SaveSetting(BelegnummerNeuTextSettingsKey, BelegnummerNeu ? belegNeuTextBox.Text : null);
                SaveSetting(BelegnummerNeuMitNummerSettingsKey, BelegnummerNeu ? belegNeuAutoCheckBox.Checked : (object)null);

                SaveSetting(BelegnummerAltMitMonatSettingsKey, BelegnummerNeu ? (object)null : belegdatumFormatComboBox.SelectedItem);
            }
        }

        /// <summary>
        /// F5 acts exactly like the reload button, including losing typed amounts and ticks.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F5)
            {
                reloadStripButton.PerformClick();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Each WorkerStatus shows its Text in the status bar with a wait cursor while its using
        /// block runs.
        /// </summary>
        protected override WorkerStatus GetWorkerStatus()
        {
            return new WorkerStatus(statusLabel, this, null)
            {
                Cursor = Cursors.WaitCursor
            };
        }

        /// <summary>
        /// Clearing both collections first means every reload discards amounts typed for
        /// zero-amount bookings. On a load error the method returns before the grid is rebuilt.
        /// </summary>
        private void LoadAndDisplay()
        {
            dauerbuchungen.Clear();
            dauerbuchungenBetragNull.Clear();
            try
            {
                using (WorkerStatus ws = GetWorkerStatus())
                {
                    ws.Text = "Dauerbuchungen werden geladen...";
                    var konIds = new List<long>();
                    foreach (DauerbuchungBilanz db in management.LoadDauerbuchungen(CurrentWirtschaftsjahr).Values)
                    {
                        // Keeps only bookings that CheckAktivierung accepts for the current year
                        // and stichtag. Excluded bookings are neither grouped nor shown.
                        if (!db.CheckAktivierung(CurrentWirtschaftsjahr, CurrentStichtag))
                            continue;

                        // Gathers, without duplicates, the ids of accounts not yet attached to
                        // their booking, so they can all be fetched in one CheckLoadKonten call.
                        if (db.Konto == null && db.KontoId > 0 && !konIds.Contains(db.KontoId))
                            konIds.Add(db.KontoId);
                        if (db.GKonto == null && db.GKontoId > 0 && !konIds.Contains(db.GKontoId))
                            konIds.Add(db.GKontoId);
                        // Zero-amount bookings get an editable amount that starts at 0.
                        // Dictionary.Add throws if the same booking object shows up twice.
                        if (db.Betrag == decimal.Zero)
                            dauerbuchungenBetragNull.Add(db, decimal.Zero);

                        string gruppe = string.IsNullOrEmpty(db.Gruppe) ? string.Empty : db.Gruppe;
                        List<DauerbuchungBilanz> dbList;
                        if (!dauerbuchungen.TryGetValue(gruppe, out dbList))
                        {
                            dbList = new List<DauerbuchungBilanz>();
                            dauerbuchungen.Add(gruppe, dbList);
                        }
                        dbList.Add(db);
                    }

                    if (dauerbuchungen.Count > 0)
                    {
                        ws.Text = "Kommenatre werden geladen...";
                        // Loads comments only for the listed bookings, by DauerbuchungId.
                        kommentare = management.GetKommentare(
                            management.KommentareWirtschaftsjahr,
                            BuchungSearchDates.Default,
                            GliederungKontoKommentar.ReweKommentarZuordnung.Dauerbuchung,
                            dauerbuchungen
                                .SelectMany(i => i.Value)
                                .Select(i => i.DauerbuchungId)
                                .ToArray()
                            );

                        if (konIds.Count > 0)
                        {
                            ws.Text = "Konten werden geladen...";
                            var kontoDict = management.CheckLoadKonten(konIds, false);
                            foreach (DauerbuchungBilanz db in dauerbuchungen.SelectMany(i => i.Value))
                            {
                                // Changed is saved and restored so that attaching the loaded Konto
                                // objects does not mark the booking as modified.
                                bool changed = db.Changed;

                                Konto konto;
                                if (kontoDict.TryGetValue(db.KontoId, out konto))
                                {
                                    db.Konto = konto;
                                }

                                Konto gKonto;
                                if (kontoDict.TryGetValue(db.GKontoId, out gKonto))
                                {
                                    db.GKonto = gKonto;
                                }

                                db.Changed = changed;
                            }
                        }
                    }
                    else
                    {
                        // With nothing listed, an empty comment collection is built so the tooltip
                        // code can still query it.
                        kommentare = management.KommentareWirtschaftsjahr != null
                            ? new GliederungKontoKommentarCollection(management.KommentareWirtschaftsjahr, BuchungSearchDates.Default)
                            : new GliederungKontoKommentarCollection(management.Mandant.Id);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                return;
            }

            // Redraw is off during the rebuild. Setting Rows.Count to Rows.Fixed removes every
            // data row but keeps the header row.
            listGrid.Redraw = false;
            listGrid.Rows.Count = listGrid.Rows.Fixed;
            foreach (var kv in dauerbuchungen)
            {
                Row groupRow = listGrid.Rows.Add();
                // The group row's UserData is the group name string. listGrid_AfterEdit uses it to
                // find the group's bookings, and SelectedBuchungen skips it.
                groupRow.UserData = kv.Key;
                groupRow.IsNode = true;
                groupRow.Node.Level = 0;

                groupRow[0] = kv.Key;
                // The group tick starts as true only when every booking in the group would itself
                // be pre-ticked by AddRow.
                groupRow[colAktivierung] = kv.Value.All(i => !i.Aktiviert && CheckBelegdatum(i));

                foreach (DauerbuchungBilanz db in kv.Value)
                {
                    AddRow(db, 1);
                }
            }
            listGrid.Redraw = true;
            listGrid.AutoSizeCol(0);
            // Row -1 clears the current row, so no booking is selected and the documents window is
            // not pointed at one.
            listGrid.Row = -1;
        }

        /// <summary>
        /// Adds one booking row under its group at the given tree level and fills every column from
        /// the booking.
        /// </summary>
        private Row AddRow(DauerbuchungBilanz db, int level)
        {
            Row row = listGrid.Rows.Add();

            row.UserData = db;
            row.IsNode = true;
            row.Node.Level = level;

            // LetztesAktivierungsdatum is nullable. When it is null, the comparison with
            // Aktivierungsdatum is false and the row shows "Warnung", as long as a hint text
            // exists.
            row[colHinweis] = string.IsNullOrEmpty(db.Aktivierungshinweis) ? string.Empty : db.LetztesAktivierungsdatum == db.Aktivierungsdatum ? "Aktiviert" : "Warnung";
            // Pre-ticks only bookings not yet activated whose Aktivierungsdatum falls inside the
            // belegdatumVon..CurrentStichtag window.
            row[colAktivierung] = !db.Aktiviert && CheckBelegdatum(db);

            row[colIntervallVon.Index] = db.AktivierungsintervallBeginn.ToShortDateString();
            row[colIntervallBis.Index] = db.AktivierungsintervallEnde.ToShortDateString();
            row[colLBelegdatum.Index] = db.LetztesAktivierungsdatum.HasValue ? db.LetztesAktivierungsdatum.Value.ToShortDateString() : string.Empty;
            row[colBelegdatum] = db.Aktivierungsdatum.ToShortDateString();
            // DateTime.MinValue marks an unset validity start or end, which is shown as an empty
            // cell.
            row[colGueltigAb] = db.Belegdatum != DateTime.MinValue ? db.Belegdatum.ToShortDateString() : string.Empty;
            row[colGueltigBis] = db.Faelligdatum != DateTime.MinValue ? db.Faelligdatum.ToShortDateString() : string.Empty;
            row[colNummer] = db.Nummer.ToString();
            row[colSbExport] = db.SbExport;
            row[colKommentar] = (db.HasInfoBriefKommentare ? "InfoBrief" : (db.HasKommentare ? "Kommentar" : string.Empty));
            // The amount uses two decimals with the current culture's separators and an S or H
            // suffix. For example, 1234.5 Soll shows as "1,234.50 S" under an English culture.
            row[colBetrag] =
                db.Betrag.ToString("N2")
                + (db.SollHaben == SollHabenKennzeichen.Soll ? " S" : " H")
                ;
            row[colSts] =
                db.SteuerschluesselId > 0
                    ? management.GetDisplaySteuerschluessel(db.SteuerschluesselId, false, CurrentWirtschaftsjahr.Endedatum, CurrentWirtschaftsjahr.KontenplanId)
                    : string.Empty;
            row[colGKonto.Index] =
                db.GKontoId > 0
                    ? management.GetDisplayKonto(db.GKontoId, false)
                    : string.Empty;
            row[colBelegNr] = db.Belegnummer;
            row[colKonto.Index] = db.KontoId > 0 ? management.GetDisplayKonto(db.KontoId, false) : string.Empty;
            row[colSolmerex.Index] = db.KostenstelleId > 0 ? management.GetDisplayKostenstelleTraeger(db.KostenstelleId, false) : string.Empty;
            row[colKtr.Index] = db.KostentraegerId > 0 ? management.GetDisplayKostenstelleTraeger(db.KostentraegerId, false) : string.Empty;
            row[colDokumente] = db.HasDokumente;
            row[colText] = db.Zusatztext;

            return row;
        }

        #endregion

        #region Hilfsmethoden

        /// <summary>
        /// Accepts the four date patterns with the current culture. Text that is empty, unparseable
        /// or outside the current fiscal year falls back to the current stichtag, and assigning it
        /// rewrites the text box with the valid date. The grid is reloaded only when the date
        /// really changed.
        /// </summary>
        private void CheckStichtag()
        {
            DateTime stichtag = DateTime.MinValue;
            if (!string.IsNullOrEmpty(stichtagTextBox.Text))
            {
                DateTime.TryParseExact(stichtagTextBox.Text, new string[] { "ddMMyy", "dd.MM.yy", "ddMMyyyy", "dd.MM.yyyy" }, null, System.Globalization.DateTimeStyles.None, out stichtag);
            }
            if (stichtag == DateTime.MinValue || !CurrentWirtschaftsjahr.IsDatumInWj(stichtag))
                stichtag = CurrentStichtag;

            bool isChanged = CurrentStichtag != stichtag;
            CurrentStichtag = stichtag;
            if (isChanged)
                LoadAndDisplay();
        }

        /// <summary>
        /// Both bounds are inclusive. For example, with a stichtag on the 20th, an
        /// Aktivierungsdatum from the 1st to the 20th of that month passes and one on the 21st does
        /// not.
        /// </summary>
        private bool CheckBelegdatum(DauerbuchungBilanz db)
        {
            return db.Aktivierungsdatum >= belegdatumVon && db.Aktivierungsdatum <= CurrentStichtag;
        }

        /// <summary>
        /// Yields earlier intervals of the booking that have no recorded activation. Fiscal years
        /// ending before the validity start, starting on or after the current activation interval,
        /// or starting after the validity end are skipped.
        /// </summary>
        private IEnumerable<Tuple<DateTime, DateTime, int>> EnumerateLuecken(DauerbuchungBilanz db)
        {
            // Walks the monate keys in reverse enumeration order.
            foreach (var wj in monate.Keys.Reverse())
            {
                if (db.Belegdatum != DateTime.MinValue && wj.Endedatum < db.Belegdatum)
                    continue;
                if (wj.Beginndatum >= db.AktivierungsintervallBeginn)
                    continue;
                if (db.Faelligdatum != DateTime.MinValue && wj.Beginndatum > db.Faelligdatum)
                    continue;

                // A validity limit is passed to GetIntervalle only when it falls inside that year;
                // otherwise DateTime.MinValue is passed.
                foreach (var intervall in RechnungsabgrenzungBilanz.GetIntervalle(wj, db.Intervall,
                    db.Belegdatum != DateTime.MinValue && wj.IsDatumInWj(db.Belegdatum) ? db.Belegdatum : DateTime.MinValue,
                    db.Faelligdatum != DateTime.MinValue && wj.IsDatumInWj(db.Faelligdatum) ? db.Faelligdatum : DateTime.MinValue))
                {
                    // Intervals that end inside or after the current activation interval are not
                    // gaps.
                    if (intervall.Item2 >= db.AktivierungsintervallBeginn)
                        continue;

                    // An interval counts as a gap when no existing activation's second component
                    // lies between the interval's start and end, inclusive. For example, with
                    // activations only in months 1 and 3 of a monthly booking, month 2 is yielded.
                    if (!db.Aktivierungen.Any(i => i.Item2 >= intervall.Item1 && i.Item2 <= intervall.Item2))
                    {
                        // Gaps that start before checkLueckenAb are not reported.
                        if (checkLueckenAb == DateTime.MinValue || intervall.Item1 >= checkLueckenAb)
                            yield return intervall;
                    }
                }
            }
        }

        #endregion

        #region Buttons in den Menüs Bearbeiten

        /// <summary>
        /// Works in four phases. First it collects already-activated bookings and gaps with
        /// matching existing bookings. Then it asks the user about each kind, keeping the dialog
        /// open via DialogResult None when the user backs out or reviews gaps. Next it builds one
        /// ExternBuchungArgs per ticked booking. Finally it saves them and reports any messages.
        /// </summary>
        private void activateButton_Click(object sender, EventArgs e)
        {
            using (WorkerStatus ws = GetWorkerStatus())
            {
                var aktiviert = new StringBuilder();
                var nichtAktiviert = new StringBuilder();
                var zuordnenItems = new List<AktivierungZuordnenDialog.IntervallListItem>();

                foreach (DauerbuchungBilanz db in SelectedBuchungen)
                {
                    if (db.Aktiviert)
                    {
                        aktiviert.AppendLine(string.Format("- Dauerbuchung {0} im Intervall {1}-{2}",
                            db.Nummer, db.AktivierungsintervallBeginn.ToShortDateString(), db.AktivierungsintervallEnde.ToShortDateString()
                            ));
                    }

                    ws.Text = string.Format("Buchungsvorschläge für Dauerbuchung {0} werden geladen...", db.Nummer);

                    var lueckenCount = 0;
                    // The account filter is null when the booking has neither a Konto nor a GKonto
                    // id.
                    var konIds = (db.KontoId > 0 || db.GKontoId > 0)
                        ? new List<long>()
                        : null;
                    if (db.KontoId > 0)
                        konIds.Add(db.KontoId);
                    if (db.GKontoId > 0)
                        konIds.Add(db.GKontoId);

                    // Each gap loads the bookings in its date range and keeps those that
                    // IsValidAktivierungsbuchungData accepts. Only gaps with at least one such
                    // candidate are counted and offered in AktivierungZuordnenDialog.
                    foreach (var intervall in EnumerateLuecken(db))
                    {
                        var item = new AktivierungZuordnenDialog.IntervallListItem(db, intervall.Item1, intervall.Item2);
                        var buchungen = management.LoadBuchungen(management.Mandant.Id, intervall.Item1, intervall.Item2, null, false, konIds);
                        foreach (BuchungBilanz buchung in buchungen.Values)
                        {
                            if (db.IsValidAktivierungsbuchungData(buchung))
                            {
                                item.Buchungsvorschlaege.Add(buchung);
                            }
                        }

                        if (item.Buchungsvorschlaege.Count > 0)
                        {
                            lueckenCount++;
                            zuordnenItems.Add(item);
                        }
                    }

                    if (lueckenCount > 0)
                    {
                        nichtAktiviert.AppendLine(string.Format("- Dauerbuchung {0} mit {1} {2}",
                            db.Nummer,
                            lueckenCount,
                            lueckenCount == 1 ? "Lücke" : "Lücken"
                            ));
                    }
                }

                ws.Text = string.Empty;

                if (aktiviert.Length > 0)
                {
                    if (MessageBox.Show(this,
                        string.Format("Folgende Dauerbuchungen wurden bereits aktiviert:{0}{0}{1}{0}Wollen Sie diese Dauerbuchungen trotzdem aktivieren?", Environment.NewLine, aktiviert),
                        "Dauerbuchungen bereits aktiviert",
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button2
                        ) != DialogResult.OK)
                    {

                        // Without this, activateButton's DialogResult OK would close the dialog
                        // even though the user cancelled.
                        DialogResult = DialogResult.None;
                        return;
                    }
                }

                if (nichtAktiviert.Length > 0)
                {
                    if (MessageBox.Show(this,
                        string.Format("Folgende Dauerbuchungen haben Lücken in der bisherigen Aktivierung:{0}{0}{1}{0}Sollen mögliche bestehende Buchungen für diese Lücken angezeigt werden?", Environment.NewLine, nichtAktiviert),
                        "Dauerbuchungen mit Lücken in der bisherigen Aktivierung",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1
                        ) == DialogResult.Yes)
                    {

                        // Choosing Yes shows the candidate bookings and then returns without
                        // activating anything. Choosing No goes on to activate.
                        using (AktivierungZuordnenDialog dialog = new AktivierungZuordnenDialog(management, zuordnenItems))
                        {
                            dialog.ShowDialog(this);
                        }

                        DialogResult = DialogResult.None;
                        return;
                    }
                }

                var bb = new Dictionary<System.Guid, ExternBuchungArgs>();
                // Running number for new document numbers. It starts at 1 per click and advances
                // only when automatic numbering is ticked.
                int lfnr = 1;
                foreach (var db in SelectedBuchungen)
                {
                    // Uses the Konto when it is a Personenkonto, otherwise the GKonto. Its data at
                    // the stichtag provides the payment days.
                    var p = db.Konto as Personenkonto ?? db.GKonto as Personenkonto;
                    short nettotage = 0;
                    if (p != null)
                    {
                        var pkd = p.FindDaten(CurrentStichtag);
                        if (pkd != null)
                        {
                            // Data with zero or negative Nettotage falls back to 30 days. A
                            // booking without a personal account or its data gets no due date.
                            nettotage = pkd.Nettotage > 0 ? pkd.Nettotage : (short)30;
                        }
                    }

                    decimal betrag;
                    var b = new ExternBuchungArgs
                    {
                        Belegdatum = db.Aktivierungsdatum,
                        Betrag = dauerbuchungenBetragNull.TryGetValue(db, out betrag) ? betrag : db.Betrag,
                        DauerbuchungId = db.GetBuchungId(),
                        GKontoId = db.GKontoId,
                        KontoId = db.KontoId,
                        SollHaben = db.SollHaben,
                        Text = db.Zusatztext,
                        Typ = db.Typ,
                        TypBetrag = db.BetragTyp,
                        TextbausteinId = db.TextbausteinId
                    };
                    if (nettotage > 0)
                    {
                        b.Faelligkeitsdatum = db.Aktivierungsdatum.AddDays(nettotage);
                    }

                    if (BelegnummerNeu)
                    {
                        // Appending null adds nothing. So with prefix "DB", automatic numbering
                        // and three bookings, the numbers become DB1, DB2, DB3; without automatic
                        // numbering, all three get "DB".
                        b.BelegNr = belegNeuTextBox.Text + (!belegNeuAutoCheckBox.Checked ? null : (lfnr++).ToString());
                    }
                    else
                    {
                        BelegdatumFormat format = (BelegdatumFormat)belegdatumFormatComboBox.SelectedItem;
                        // The date suffix follows the chosen format and is separated by "/" only
                        // when a number exists. For example, "R12" with MM and an activation in
                        // March gives "R12/03", and an empty number gives just "03".
                        b.BelegNr =
                            format == BelegdatumFormat.None
                                ? db.Belegnummer
                                : db.Belegnummer
                                  + (string.IsNullOrEmpty(db.Belegnummer) ? null : "/")
                                  + db.Aktivierungsdatum.ToString(format.ToString())
                            ;
                    }

                    b.Enhanced.BelegNr2 = db.Belegnummer2;
                    // Inverts SbExport: bookings not exported to the tax balance sheet are flagged
                    // KeinSteuerbilanzWert.
                    b.Enhanced.KeinSteuerbilanzWert = !db.SbExport;
                    b.Enhanced.KostenstelleId = db.KostenstelleId;
                    b.Enhanced.KostentraegerId = db.KostentraegerId;
                    b.Enhanced.Menge = db.Menge;
                    b.Enhanced.SteuerschluesselId = db.SteuerschluesselId;

                    // Keyed by TemporaryGuid so that the save messages, which are keyed the same
                    // way, can be traced back to their booking.
                    bb.Add(b.TemporaryGuid, b);
                }

                ws.Text = "Dauerbuchungen werden aktiviert...";
                Dictionary<Guid, List<string>> msgs;
                management.SaveExternBuchungen(bb.Values, out msgs);

                if (msgs.Count > 0)
                {
                    var sb = new StringBuilder();
                    var checkResult = false;
                    foreach (var msg in msgs)
                    {
                        ExternBuchungArgs eba;
                        // Finds the listed booking whose DauerbuchungId equals the one stored in
                        // the args. Messages whose key matches no args are shown without a booking
                        // number.
                        var db = bb.TryGetValue(msg.Key, out eba)
                            ? dauerbuchungen.SelectMany(i => i.Value).First(i => i.DauerbuchungId == eba.DauerbuchungId)
                            : null;
                        foreach (var m in msg.Value)
                        {
                            if (db != null)
                            {
                                sb.AppendLine(string.Format("- Dauerbuchung {0}: {1}", db.Nummer, m));
                                checkResult = true;
                            }
                            else sb.AppendLine("- " + m);
                        }
                    }

                    var message = "Beim Aktivieren der Dauerbuchungen sind folgende Fehler aufgetreten:" + Environment.NewLine + sb.ToString() + Environment.NewLine;
                    // Any message tied to a booking reports that nothing was transferred and keeps
                    // the dialog open. Only unassigned messages let it close with OK.
                    if (checkResult)
                    {
                        message += "Es wurden keine Buchungen an die Finanzbuchhaltung übergeben.";
                    }
                    else
                    {
                        message += "Die Buchungen wurden trotzdem erfolgreich an die Finanzbuchhaltung übergeben.";
                    }

                    MessageBox.Show(
                        this,
                        message,
                        "Prüfen Buchungen",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information
                        );

                    if (checkResult)
                        DialogResult = DialogResult.None;
                }
            }
        }

        #endregion

        #region User-Interface Events

        /// <summary>
        /// Acts only on a double-click in the documents column of a booking row. Group and header
        /// rows are ignored.
        /// </summary>
        private void listGrid_DoubleClick(object sender, EventArgs e)
        {
            var row = listGrid.MouseRow;
            DauerbuchungBilanz db = row >= listGrid.Rows.Fixed ? listGrid.Rows[row].UserData as DauerbuchungBilanz : null;
            if (db == null)
                return;

            if (listGrid.MouseCol == colDokumente)
            {
                // Passes null when the booking has no documents. The third argument is false here,
                // while selection changes pass true.
                dokumenteManager?.ShowDokumente(this, db.HasDokumente ? db : null, false);
            }
        }

        /// <summary>
        /// Points the documents window at the newly selected booking, or at null for group rows and
        /// bookings without documents.
        /// </summary>
        private void listGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            DauerbuchungBilanz db = listGrid.Row >= listGrid.Rows.Fixed ? listGrid.Rows[listGrid.Row].UserData as DauerbuchungBilanz : null;
            dokumenteManager?.ShowDokumente(this, db != null && db.HasDokumente ? db : null, true);
        }

        /// <summary>
        /// Allows amount editing only for bookings in dauerbuchungenBetragNull and cancels it for
        /// all others. Edits in other columns are left to the grid's settings. The S/H display text
        /// is replaced by the plain two-decimal number so the editor starts with text that parses
        /// back.
        /// </summary>
        private void listGrid_StartEdit(object sender, RowColEventArgs e)
        {
            if (e.Col != colBetrag)
                return;

            Row row = e.Row >= listGrid.Rows.Fixed ? listGrid.Rows[e.Row] : null;
            DauerbuchungBilanz db = row != null ? row.UserData as DauerbuchungBilanz : null;
            decimal betragNull;
            if (db == null || !dauerbuchungenBetragNull.TryGetValue(db, out betragNull))
            {
                e.Cancel = true;
                return;
            }

            row[colBetrag] = betragNull.ToString("N2");
        }

        /// <summary>
        /// A tick on a booking row affects that row alone. A tick on a group row is copied to every
        /// following row whose booking belongs to that group's list. The amount column stores the
        /// typed value for zero-amount bookings and puts the S/H suffix back.
        /// </summary>
        private void listGrid_AfterEdit(object sender, RowColEventArgs e)
        {
            Row row = e.Row >= listGrid.Rows.Fixed ? listGrid.Rows[e.Row] : null;
            if (row == null)
                return;

            if (e.Col == colAktivierung)
            {
                var rows = new List<Row>();
                bool isActivated;
                bool isNodeRow;
                if (row.UserData is DauerbuchungBilanz)
                {
                    rows.Add(row);
                    isActivated = (bool)row[colAktivierung];
                    isNodeRow = false;
                }
                else
                {
                    string gruppe = row.UserData as string;
                    List<DauerbuchungBilanz> dbList;
                    if (gruppe != null && dauerbuchungen.TryGetValue(gruppe, out dbList))
                    {
                        rows = new List<Row>(dbList.Count);
                        isActivated = (bool)row[colAktivierung];
                        isNodeRow = true;
                        // Scans to the end of the grid and keeps only rows whose booking is in
                        // this group's list. Rows of later groups fail the Contains test.
                        for (int i = row.Index + 1; i < listGrid.Rows.Count; i++)
                        {
                            var db1 = listGrid.Rows[i].UserData as DauerbuchungBilanz;
                            if (db1 != null && dbList.Contains(db1))
                                rows.Add(listGrid.Rows[i]);
                        }
                    }
                    else
                        return;
                }

                // Aktivieren bzw. Deaktivieren der markierten Dauerbuchungen
                foreach (var r in rows)
                {
                    r[colAktivierung] = isActivated;

                    if (isActivated)
                    {
                        var db = (DauerbuchungBilanz)r.UserData;
                        if (!CheckBelegdatum(db))
                        {
                            DateTime aktivdatum;
                            // Proposes a date in the stichtag's month. The booking's own day is
                            // kept when it lies before the stichtag's day, otherwise the stichtag
                            // itself is used. For example, with a stichtag on the 20th, day 5
                            // becomes the 5th and day 28 becomes the 20th. The new DateTime is
                            // always valid because that day is below the stichtag's day.
                            if (db.Aktivierungsdatum.Day < CurrentStichtag.Day)
                            {
                                aktivdatum = new DateTime(CurrentStichtag.Year, CurrentStichtag.Month, db.Aktivierungsdatum.Day);
                            }
                            else
                            {
                                aktivdatum = CurrentStichtag;
                            }

                            if (MessageBox.Show(this,
                                string.Format("Das Belegdatum der Dauerbuchung {0} ({1}) ist nicht im vorgegebenem Intervall. Soll diese Dauerbuchung am {2} trotzdem aktiviert werden?",
                                    db.Nummer, db.Aktivierungsdatum.ToShortDateString(), aktivdatum.ToShortDateString()
                                    ),
                                string.Format("Dauerbuchung {0} aktivieren", db.Nummer),
                                MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button2
                                ) == DialogResult.OK)
                            {
                                // Confirming changes the booking object's Aktivierungsdatum, so
                                // activation uses the new date until the next reload.
                                db.Aktivierungsdatum = aktivdatum;
                                r[colBelegdatum] = aktivdatum.ToShortDateString();
                            }
                            else
                            {
                                // A refusal unticks that row. For a group it also unticks the
                                // group row and stops, so rows already handled keep their new
                                // state and later rows keep their old one.
                                r[colAktivierung] = false;
                                if (!isNodeRow)
                                {
                                    break;
                                }

                                row[colAktivierung] = false;
                                return;
                            }
                        }
                    }
                }
            }
            else if (e.Col == colBetrag)
            {
                DauerbuchungBilanz db = row.UserData as DauerbuchungBilanz;
                if (db == null || !dauerbuchungenBetragNull.ContainsKey(db))
                {
                    return;
                }

                decimal betrag;
                // The text is parsed with the current culture. Text that fails to parse keeps the
                // previous amount, which is then shown again.
                if (decimal.TryParse(row[colBetrag] as string, out betrag))
                {
                    dauerbuchungenBetragNull[db] = betrag;
                }
                row[colBetrag] = dauerbuchungenBetragNull[db].ToString("N2") + (db.SollHaben == SollHabenKennzeichen.Soll ? " S" : " H");
            }
        }

        /// <summary>
        /// Draws the cell normally, then adds a black frame around amount cells of zero-amount
        /// bookings to mark them as editable. Handled stops the grid from drawing the cell a second
        /// time.
        /// </summary>
        private void listGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Measuring || e.Col != colBetrag)
                return;

            Row row = e.Row >= listGrid.Rows.Fixed ? listGrid.Rows[e.Row] : null;
            DauerbuchungBilanz db = row != null ? row.UserData as DauerbuchungBilanz : null;
            if (db == null || !dauerbuchungenBetragNull.ContainsKey(db))
                return;

            e.DrawCell(DrawCellFlags.All);

            using (Pen p = new Pen(Color.Black, 1))
            {
                e.Graphics.DrawLine(p, e.Bounds.X, e.Bounds.Top, e.Bounds.Right - 2, e.Bounds.Top);
                e.Graphics.DrawLine(p, e.Bounds.X, e.Bounds.Bottom - 2, e.Bounds.Right - 2, e.Bounds.Bottom - 2);
                e.Graphics.DrawLine(p, e.Bounds.X, e.Bounds.Top, e.Bounds.X, e.Bounds.Bottom - 2);
                e.Graphics.DrawLine(p, e.Bounds.Right - 2, e.Bounds.Top, e.Bounds.Right - 2, e.Bounds.Bottom - 2);
            }

            e.Handled = true;
        }

        #endregion

        #region flexGrid Tooltip

        private void listGrid_MouseHoverCell(object sender, EventArgs e)
        {
            string toolTipText = string.Empty;

            var mr = listGrid.MouseRow;
            var mc = listGrid.MouseCol;
            // Row 0 is the header, where the tooltip describes the column under the mouse.
            if (mr == 0)
            {
                if (mc == colHinweis)
                {
                    toolTipText = "Aktivierungshinweis";
                }
                else if (mc == colAktivierung)
                {
                    toolTipText = "Dauerbuchung aktivieren?";
                }
                else if (mc == colLBelegdatum.Index)
                {
                    toolTipText = "Datum der letzten Aktivierung";
                }
                else if (mc == colNummer)
                {
                    toolTipText = "Buchungsnummer";
                }
                else if (mc == colSbExport)
                {
                    toolTipText = "Keine Übergabe an die Steuerbilanz";
                }
                else if (mc == colKommentar)
                {
                    toolTipText = "Dauerbuchung mit Kommentaren";
                }
                else if (mc == colDokumente)
                {
                    toolTipText = "Dauerbuchung mit Dokumenten";
                }
            }
            else
            {
                var db = mr >= listGrid.Rows.Fixed ? listGrid.Rows[mr].UserData as DauerbuchungBilanz : null;
                if (db != null)
                {
                    if (mc == colHinweis)
                    {
                        toolTipText = db.Aktivierungshinweis;
                    }
                    else if (mc == colKommentar && kommentare != null && kommentare.ContainsKommentare(GliederungKontoKommentar.ReweKommentarZuordnung.Dauerbuchung, db.DauerbuchungId, management.KommentareStichtag))
                    {
                        var builder = new StringBuilder();
                        foreach (var k in kommentare.EnumerateKommentare(GliederungKontoKommentar.ReweKommentarZuordnung.Dauerbuchung, db.DauerbuchungId, management.KommentareStichtag))
                        {
                            builder.AppendLine(k.Kommentar);
                            builder.AppendLine();
                        }
                        toolTipText = builder.ToString();
                    }
                }
            }

            // An empty text removes the tooltip when the mouse is over a cell without information.
            infoToolTip.SetToolTip(listGrid, toolTipText);
        }
        #endregion

        #region ToolStrip-Buttons, TextBoxes

        /// <summary>
        /// Reloading also resets every tick, changed date and typed amount to what the fresh data
        /// gives.
        /// </summary>
        private void reloadStripButton_Click(object sender, EventArgs e)
        {
            LoadAndDisplay();
        }

        private void erweitertStripButton_CheckedChanged(object sender, EventArgs e)
        {
            ErweiterteAnsicht = erweitertStripButton.Checked;
        }

        private void wjComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The as cast yields null whenever SelectedValue is not a fiscal year, and then
            // nothing happens. Reloading only after a real change avoids a second reload from the
            // setter's own combo update.
            var wj = wjComboBox.ComboBox.SelectedValue as Stammdaten.Wirtschaftsjahr;
            if (wj != null && CurrentWirtschaftsjahr != wj)
            {
                CurrentWirtschaftsjahr = wj;
                LoadAndDisplay();
            }
        }

        private void textBox_Enter(object sender, EventArgs e)
        {
            textBoxEnterFirstClick = true;
        }

        /// <summary>
        /// Only the first click after entering the box selects all of the text. Later clicks place
        /// the caret normally.
        /// </summary>
        private void textBox_Click(object sender, EventArgs e)
        {
            if (textBoxEnterFirstClick)
            {
                textBoxEnterFirstClick = false;
                if (sender == stichtagTextBox)
                {
                    stichtagTextBox.SelectAll();
                }
                else if (sender == belegNeuTextBox)
                {
                    belegNeuTextBox.SelectAll();
                }
            }
        }

        private void stichtagTextBox_Leave(object sender, EventArgs e)
        {
            CheckStichtag();
        }

        private void stichtagTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                CheckStichtag();
                // Suppressing the key keeps Return from reaching the text box once the date is
                // applied.
                e.SuppressKeyPress = true;
            }
        }

        private void monatItem_Click(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item == null)
                return;

            DateTime stichtag;
            object tag = item.Tag;
            // The Tag holds the month-end date set in the CurrentWirtschaftsjahr setter. Other
            // tags are ignored.
            if (tag is DateTime) stichtag = (DateTime)tag;
            else return;

            if (CurrentStichtag != stichtag)
            {
                CurrentStichtag = stichtag;
                LoadAndDisplay();
            }
        }

        /// <summary>
        /// Only this radio button's event is wired. Because the two radios are in the same panel,
        /// checking either one changes this one, so the event fires in both directions.
        /// </summary>
        private void belegNeuRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            BelegnummerNeu = belegNeuRadioButton.Checked;
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Disposes the documents window manager and drops the management reference before the
        /// designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (dokumenteManager != null)
                    dokumenteManager.Dispose();
                dokumenteManager = null;
                management = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Vom Windows Form-Designer generierter Code

        private IContainer components;
        private ToolStripEx toolStripEx;
        private ProfessionalFlexGrid listGrid;
        private VisualStylePanel gridPanel;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        private ToolTip infoToolTip;
        private Panel buttonPanel;
        private Button activateButton;
        private ToolStripButton reloadStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel toolStripLabel1;
        private ToolStripComboBox wjComboBox;
        private ToolStripLabel toolStripLabel2;
        private ToolStripTextBox stichtagTextBox;
        private ToolStripButton erweitertStripButton;
        private ToolStripSeparator toolStripSeparator2;
        private VisualStylePanel settingsPanel;
        private CheckBox belegNeuAutoCheckBox;
        private TextBox belegNeuTextBox;
        private RadioButton belegNeuRadioButton;
        private RadioButton belegAltRadioButton;
        private CheckBox autoNummerCheckBox;
        private ToolStripLabel belegdatumStripLabel;
        private ToolStripDropDownButton monateDropDownButton;
        private ToolStripLabel toolStripLabel3;
        private ComboBox belegdatumFormatComboBox;
        private Label belegdatumLabel;

        /// <summary>
        /// The grid columns come from the ColumnInfo resource string, which is why the constructor
        /// looks them up by name. DrawMode OwnerDraw is what lets listGrid_OwnerDrawCell frame the
        /// editable amount cells.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DauerbuchungenAktivierenDialog));
            this.toolStripEx = new ToolStripEx();
            this.reloadStripButton = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.erweitertStripButton = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripLabel1 = new ToolStripLabel();
            this.wjComboBox = new ToolStripComboBox();
            this.toolStripLabel3 = new ToolStripLabel();
            this.monateDropDownButton = new ToolStripDropDownButton();
            this.toolStripLabel2 = new ToolStripLabel();
            this.stichtagTextBox = new ToolStripTextBox();
            this.belegdatumStripLabel = new ToolStripLabel();
            this.listGrid = new ProfessionalFlexGrid();
            this.gridPanel = new VisualStylePanel();
            this.buttonPanel = new Panel();
            this.activateButton = new Button();
            this.statusStrip = new StatusStrip();
            this.statusLabel = new ToolStripStatusLabel();
            this.infoToolTip = new ToolTip(this.components);
            this.settingsPanel = new VisualStylePanel();
            this.belegdatumFormatComboBox = new ComboBox();
            this.belegdatumLabel = new Label();
            this.belegNeuAutoCheckBox = new CheckBox();
            this.belegNeuTextBox = new TextBox();
            this.belegNeuRadioButton = new RadioButton();
            this.belegAltRadioButton = new RadioButton();
            this.autoNummerCheckBox = new CheckBox();
            this.toolStripEx.SuspendLayout();
            ((ISupportInitialize)(this.listGrid)).BeginInit();
            this.gridPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.settingsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripEx
            // 
            this.toolStripEx.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripEx.Items.AddRange(new ToolStripItem[] {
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
            this.toolStripEx.Location = new Point(0, 0);
            this.toolStripEx.Name = "toolStripEx";
            this.toolStripEx.Size = new Size(778, 25);
            this.toolStripEx.TabIndex = 0;
            this.toolStripEx.Text = "toolStripEx1";
            // 
            // reloadStripButton
            // 
            this.reloadStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.reloadStripButton.Image = Images.Refresh;
            this.reloadStripButton.ImageTransparentColor = Color.Magenta;
            this.reloadStripButton.Name = "reloadStripButton";
            this.reloadStripButton.Size = new Size(23, 22);
            this.reloadStripButton.Text = "Aktualisieren";
            this.reloadStripButton.Click += new EventHandler(this.reloadStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // erweitertStripButton
            // 
            this.erweitertStripButton.CheckOnClick = true;
            this.erweitertStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.erweitertStripButton.Image = Images.Properties;
            this.erweitertStripButton.ImageTransparentColor = Color.Magenta;
            this.erweitertStripButton.Name = "erweitertStripButton";
            this.erweitertStripButton.Size = new Size(23, 22);
            this.erweitertStripButton.Text = "Erweiterte Ansicht";
            this.erweitertStripButton.CheckedChanged += new EventHandler(this.erweitertStripButton_CheckedChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new Size(89, 22);
            this.toolStripLabel1.Text = "Wirtschaftsjahr:";
            // 
            // wjComboBox
            // 
            this.wjComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.wjComboBox.FlatStyle = FlatStyle.Standard;
            this.wjComboBox.Name = "wjComboBox";
            this.wjComboBox.Size = new Size(130, 25);
            this.wjComboBox.SelectedIndexChanged += new EventHandler(this.wjComboBox_SelectedIndexChanged);
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new Size(45, 22);
            this.toolStripLabel3.Text = "Monat:";
            // 
            // monateDropDownButton
            // 
            this.monateDropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.monateDropDownButton.Image = ((Image)(resources.GetObject("monateDropDownButton.Image")));
            this.monateDropDownButton.ImageTransparentColor = Color.Magenta;
            this.monateDropDownButton.Name = "monateDropDownButton";
            this.monateDropDownButton.Size = new Size(59, 22);
            this.monateDropDownButton.Text = "01.0001";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new Size(53, 22);
            this.toolStripLabel2.Text = "Stichtag:";
            // 
            // stichtagTextBox
            // 
            this.stichtagTextBox.Name = "stichtagTextBox";
            this.stichtagTextBox.Size = new Size(65, 25);
            this.stichtagTextBox.Enter += new EventHandler(this.textBox_Enter);
            this.stichtagTextBox.Leave += new EventHandler(this.stichtagTextBox_Leave);
            this.stichtagTextBox.KeyDown += new KeyEventHandler(this.stichtagTextBox_KeyDown);
            this.stichtagTextBox.Click += new EventHandler(this.textBox_Click);
            // 
            // belegdatumStripLabel
            // 
            this.belegdatumStripLabel.Name = "belegdatumStripLabel";
            this.belegdatumStripLabel.Size = new Size(0, 22);
            // 
            // listGrid
            // 
            this.listGrid.AllowDragging = AllowDraggingEnum.None;
            this.listGrid.AllowSorting = AllowSortingEnum.None;
            this.listGrid.AutoGenerateColumns = false;
            this.listGrid.AutoResize = false;
            this.listGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.listGrid.ColumnInfo = resources.GetString("listGrid.ColumnInfo");
            this.listGrid.Dock = DockStyle.Fill;
            this.listGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.listGrid.ExtendLastCol = true;
            this.listGrid.HighLight = HighLightEnum.WithFocus;
            this.listGrid.Location = new Point(1, 1);
            this.listGrid.Name = "listGrid";
            this.listGrid.ReselectWithRightMouse = true;
            this.listGrid.Rows.Count = 1;
            this.listGrid.Rows.DefaultSize = 17;
            this.listGrid.Rows.MinSize = 18;
            this.listGrid.SelectionMode = SelectionModeEnum.ListBox;
            this.listGrid.Size = new Size(776, 308);
            this.listGrid.StyleInfo = resources.GetString("listGrid.StyleInfo");
            this.listGrid.TabIndex = 0;
            this.listGrid.Tree.Column = 0;
            this.listGrid.Tree.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.listGrid.Tree.Style = TreeStyleFlags.CompleteLeaf;
            this.listGrid.MouseHoverCell += new EventHandler(this.listGrid_MouseHoverCell);
            this.listGrid.AfterSelChange += new RangeEventHandler(this.listGrid_AfterSelChange);
            this.listGrid.StartEdit += new RowColEventHandler(this.listGrid_StartEdit);
            this.listGrid.AfterEdit += new RowColEventHandler(this.listGrid_AfterEdit);
            this.listGrid.OwnerDrawCell += new OwnerDrawCellEventHandler(this.listGrid_OwnerDrawCell);
            this.listGrid.DoubleClick += new EventHandler(this.listGrid_DoubleClick);
            // 
            // gridPanel
            // 
            this.gridPanel.BorderStyle = BorderStyle.FixedSingle;
            this.gridPanel.Controls.Add(this.listGrid);
            this.gridPanel.Dock = DockStyle.Fill;
            this.gridPanel.Location = new Point(0, 76);
            this.gridPanel.Name = "gridPanel";
            this.gridPanel.Size = new Size(778, 310);
            this.gridPanel.TabIndex = 2;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.activateButton);
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Location = new Point(0, 386);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new Size(778, 29);
            this.buttonPanel.TabIndex = 3;
            // 
            // activateButton
            // 
            this.activateButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.activateButton.AutoSize = true;
            this.activateButton.DialogResult = DialogResult.OK;
            this.activateButton.Location = new Point(626, 3);
            this.activateButton.Name = "activateButton";
            this.activateButton.Size = new Size(149, 23);
            this.activateButton.TabIndex = 0;
            this.activateButton.Text = "Dauerbuchungen aktivieren";
            this.activateButton.UseVisualStyleBackColor = true;
            this.activateButton.Click += new EventHandler(this.activateButton_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] {
                this.statusLabel});
            this.statusStrip.Location = new Point(0, 415);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new Size(778, 22);
            this.statusStrip.TabIndex = 4;
            this.statusStrip.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new Size(0, 17);
            // 
            // settingsPanel
            // 
            this.settingsPanel.BorderSides = ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Right | ToolStripStatusLabelBorderSides.Top;
            this.settingsPanel.BorderStyle = BorderStyle.FixedSingle;
            this.settingsPanel.Controls.Add(this.belegdatumFormatComboBox);
            this.settingsPanel.Controls.Add(this.belegdatumLabel);
            this.settingsPanel.Controls.Add(this.belegNeuAutoCheckBox);
            this.settingsPanel.Controls.Add(this.belegNeuTextBox);
            this.settingsPanel.Controls.Add(this.belegNeuRadioButton);
            this.settingsPanel.Controls.Add(this.belegAltRadioButton);
            this.settingsPanel.Dock = DockStyle.Top;
            this.settingsPanel.Location = new Point(0, 25);
            this.settingsPanel.Name = "settingsPanel";
            this.settingsPanel.Size = new Size(778, 51);
            this.settingsPanel.TabIndex = 1;
            // 
            // belegdatumFormatComboBox
            // 
            this.belegdatumFormatComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.belegdatumFormatComboBox.FormattingEnabled = true;
            this.belegdatumFormatComboBox.Location = new Point(274, 3);
            this.belegdatumFormatComboBox.Margin = new Padding(0, 3, 3, 3);
            this.belegdatumFormatComboBox.Name = "belegdatumFormatComboBox";
            this.belegdatumFormatComboBox.Size = new Size(121, 21);
            this.belegdatumFormatComboBox.TabIndex = 2;
            // 
            // belegdatumLabel
            // 
            this.belegdatumLabel.AutoSize = true;
            this.belegdatumLabel.Location = new Point(157, 6);
            this.belegdatumLabel.Margin = new Padding(3, 0, 0, 0);
            this.belegdatumLabel.Name = "belegdatumLabel";
            this.belegdatumLabel.Size = new Size(117, 13);
            this.belegdatumLabel.TabIndex = 1;
            this.belegdatumLabel.Text = "Belegdatum anhängen:";
            // 
            // belegNeuAutoCheckBox
            // 
            this.belegNeuAutoCheckBox.AutoSize = true;
            this.belegNeuAutoCheckBox.Enabled = false;
            this.belegNeuAutoCheckBox.Location = new Point(266, 30);
            this.belegNeuAutoCheckBox.Name = "belegNeuAutoCheckBox";
            this.belegNeuAutoCheckBox.Size = new Size(179, 17);
            this.belegNeuAutoCheckBox.TabIndex = 5;
            this.belegNeuAutoCheckBox.Text = "mit automatischer Nummerierung";
            this.belegNeuAutoCheckBox.UseVisualStyleBackColor = true;
            // 
            // belegNeuTextBox
            // 
            this.belegNeuTextBox.Enabled = false;
            this.belegNeuTextBox.Location = new Point(160, 28);
            this.belegNeuTextBox.Name = "belegNeuTextBox";
            this.belegNeuTextBox.Size = new Size(100, 20);
            this.belegNeuTextBox.TabIndex = 4;
            this.belegNeuTextBox.Click += new EventHandler(this.textBox_Click);
            this.belegNeuTextBox.Enter += new EventHandler(this.textBox_Enter);
            // 
            // belegNeuRadioButton
            // 
            this.belegNeuRadioButton.AutoSize = true;
            this.belegNeuRadioButton.Location = new Point(4, 29);
            this.belegNeuRadioButton.Name = "belegNeuRadioButton";
            this.belegNeuRadioButton.Size = new Size(113, 17);
            this.belegNeuRadioButton.TabIndex = 3;
            this.belegNeuRadioButton.Text = "Belegnummer neu:";
            this.belegNeuRadioButton.UseVisualStyleBackColor = true;
            this.belegNeuRadioButton.CheckedChanged += new EventHandler(this.belegNeuRadioButton_CheckedChanged);
            // 
            // belegAltRadioButton
            // 
            this.belegAltRadioButton.AutoSize = true;
            this.belegAltRadioButton.Location = new Point(4, 4);
            this.belegAltRadioButton.Name = "belegAltRadioButton";
            this.belegAltRadioButton.Size = new Size(150, 17);
            this.belegAltRadioButton.TabIndex = 0;
            this.belegAltRadioButton.Text = "Belegnummer beibehalten:";
            this.belegAltRadioButton.UseVisualStyleBackColor = true;
            // 
            // autoNummerCheckBox
            // 
            this.autoNummerCheckBox.AutoSize = true;
            this.autoNummerCheckBox.Enabled = false;
            this.autoNummerCheckBox.Location = new Point(266, 30);
            this.autoNummerCheckBox.Name = "autoNummerCheckBox";
            this.autoNummerCheckBox.Size = new Size(179, 17);
            this.autoNummerCheckBox.TabIndex = 4;
            this.autoNummerCheckBox.Text = "mit automatischer Nummerierung";
            this.autoNummerCheckBox.UseVisualStyleBackColor = true;
            // 
            // DauerbuchungenAktivierenDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(778, 437);
            this.Controls.Add(this.gridPanel);
            this.Controls.Add(this.settingsPanel);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStripEx);
            this.Name = "DauerbuchungenAktivierenDialog";
            this.SaveLocation = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Dauerbuchungen aktivieren";
            this.toolStripEx.ResumeLayout(false);
            this.toolStripEx.PerformLayout();
            ((ISupportInitialize)(this.listGrid)).EndInit();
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
    }
}

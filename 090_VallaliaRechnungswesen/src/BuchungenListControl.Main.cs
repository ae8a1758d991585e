using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

using Vallalia.Common.Controls;
using Vallalia.Rechnungswesen.Kommentare;

namespace Vallalia.Rechnungswesen
{
    // Main half of the booking list: fields the designer assigns, columns, filter state, display
    // and the handlers the designer wires. Written from the designer half and the subclasses
    // (BuchungKorrekturenForm, BuchungAufteilungForm, Dauerbuchungen-/RechnungsabgrenzungenListControl,
    // 068 BuchungenListExControl) and BuchungForm, which hosts it.
    public partial class BuchungenListControl
    {
        #region Designer fields
        private System.ComponentModel.IContainer components;
        private ProfessionalFlexGrid listGrid;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem infoBriefeStripMenu;
        private ToolStripMenuItem infoBriefErstellenStripMenu;
        private ToolStripMenuItem infoBriefeBearbeitenStripMenu;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem infoBriefeErledigtStripMenu;
        private ToolStripMenuItem infoBriefeLoeschenStripMenu;
        private ToolStripMenuItem kommentarStripMenu;
        private ToolStripMenuItem kommentarErstellenStripMenu;
        private ToolStripMenuItem kommentareBearebitenStripMenu;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem kommentareLoeschenStripMenu;
        private ToolStripSeparator buchungCopyStripSeparator;
        private ToolStripMenuItem buchungCopyStripMenu;
        private ToolStripMenuItem editStripMenu;
        private ToolStripMenuItem ustvaMinderungStripMenu;
        private ToolStripSeparator buchungDelStripSeparator;
        private ToolStripMenuItem buchungDelStripMenu;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem dokStripMenu;
        private ToolStripMenuItem dokLocalStripMenu;
        private ToolStripMenuItem dokScanStripMenu;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem kontoblattKontoStripMenu;
        private ToolStripMenuItem kontoblattGKontoStripMenu;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem buchungsverlaufStripMenu;
        private ToolStripMenuItem korrekturverlaufStripMenu;
        private ToolStripMenuItem detailsStripMenu;
        private ToolTip toolTip;
        private ToolStripEx filterToolStrip;
        private ToolStripButton filterStripBtn;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripLabel toolStripLabel3;
        private ToolStripTextBox searchTextBox;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripComboBox monatComboBox;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox datumVonTextBox;
        private ToolStripLabel toolStripLabel2;
        private ToolStripTextBox datumBisTextBox;
        private ToolStripLabel buchungSearchDateStripLb;
        private ToolStripComboBox buchungSearchDateStripCb;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton geloeschtStripBtn;
        private ToolStripButton korrigiertStripBtn;
        private ToolStripSeparator ustvaStripSep;
        private ToolStripButton ustvaStripBn;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripLabel toolStripLabel4;
        private ToolStripTextBox kontonummerTextBox;
        private ToolStripButton kontenDirectKontoGKontoStripBn;
        private ToolStripLabel betragStripLb;
        private ToolStripSeparator betragStripSep;
        private VisualStylePanel loadingPanel;
        private Label loadingLabel;
        private VisualStylePanel gridPanel;
        private ToolStripEx filterExtendedToolStrip;
        private ToolStripLabel emptyStripLabel;
        private ToolStripLabel toolStripLabel6;
        private ToolStripTextBox nummerVonTextBox;
        private ToolStripLabel toolStripLabel7;
        private ToolStripTextBox nummerBisTextBox;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripLabel toolStripLabel10;
        private ToolStripTextBox belegTextBox;
        private ToolStripLabel toolStripLabel8;
        private ToolStripTextBox stsTextBox;
        private ToolStripLabel solmerexStripLabel;
        private ToolStripTextBox solmerexTextBox;
        private ToolStripLabel ktrStripLabel;
        private ToolStripTextBox ktrTextBox;
        private ToolStripComboBox herkunftStripComboBox;
        private ToolStripSeparator herkunftStripSep;
        private ToolStripComboBox orderByDescStripComboBox;
        private ToolStripComboBox orderByStripComboBox;
        private ToolStripLabel toolStripLabel11;
        #endregion

        #region Columns (named in the grid's ColumnInfo)
        protected Column colCheck;
        protected Column colTree;
        protected Column colNummer;
        protected Column colBelegdatum;
        protected Column colBelegNr1;
        protected Column colBelegNr2;
        protected Column colFaelligdatum;
        protected Column colLeistungsdatum;
        protected Column colRechnungseingang;
        protected Column colPeriodendatum;
        protected Column colKonto;
        protected Column colGKonto;
        protected Column colBetrag;
        protected Column colSteuerschluessel;
        protected Column colText;
        protected Column colKostenstelle;
        protected Column colKostentraeger;
        protected Column colWG;
        protected Column colUStIdNummer;
        protected Column colUStVA13B;
        protected Column colUStVAKorrektur;
        protected Column colUStVAMinderung;
        protected Column colSondermeldungOSS;
        protected Column colHasDokumente;
        protected Column colKommentar;
        protected Column colUeberleitungsart;
        protected Column colSbExport;
        protected Column colKorrekturZaehler;
        #endregion

        private IBuchungBaseManagement management;
        private BuchungenListTyp listTyp;
        private BuchungBilanzTypen buchungstyp;
        private BuchungSearchDates displaySearchDate;
        private bool enableKommentare;
        private bool onlyListView;
        private bool showBetragBuchungen;
        private decimal? betragBuchungen;
        private long kontoblattKontoId;
        private BuchungBilanzBase lastSelected;
        private BuchungDokumenteWindowManager dokumenteWindowManager;
        // Display texts per booking and column; cleared whenever the shown data changes.
        private readonly Dictionary<Tuple<BuchungBilanzBase, Column>, string> werteCache = new Dictionary<Tuple<BuchungBilanzBase, Column>, string>();
        private CellStyle styleGeloescht;
        private static readonly Color invalidInputColor = Color.MistyRose;

        // Filter values, read from the tool strips by FilterGrid.
        private string filterUStId;
        private bool? filterUStVAKorrekturen;
        private int filterUStVAKorrekturenZeitraum;
        private bool? filterUStVAKorrekturenStatusOriginal;
        private int filterUStVAMinderungKz;
        private ReadOnlyCollection<long> filterKonten = new ReadOnlyCollection<long>(new long[0]);

        public BuchungenListControl()
        {
            InitializeComponent();

            colCheck = listGrid.Cols["Check"];
            colTree = listGrid.Cols["Tree"];
            colNummer = listGrid.Cols["Nummer"];
            colBelegdatum = listGrid.Cols["Belegdatum"];
            colBelegNr1 = listGrid.Cols["BelegNr1"];
            colBelegNr2 = listGrid.Cols["BelegNr2"];
            colFaelligdatum = listGrid.Cols["Faelligdatum"];
            colLeistungsdatum = listGrid.Cols["Leistungsdatum"];
            colRechnungseingang = listGrid.Cols["Rechnungseingang"];
            colPeriodendatum = listGrid.Cols["Periodendatum"];
            colKonto = listGrid.Cols["Konto"];
            colGKonto = listGrid.Cols["GKonto"];
            colBetrag = listGrid.Cols["Betrag"];
            colSteuerschluessel = listGrid.Cols["StS"];
            colText = listGrid.Cols["Text"];
            colKostenstelle = listGrid.Cols["Kostenstelle"];
            colKostentraeger = listGrid.Cols["Kostentraeger"];
            colWG = listGrid.Cols["WG"];
            colUStIdNummer = listGrid.Cols["UStIdNummer"];
            colUStVA13B = listGrid.Cols["UStVA13B"];
            colUStVAKorrektur = listGrid.Cols["UStVAKorrektur"];
            colUStVAMinderung = listGrid.Cols["UStVAMinderung"];
            colSondermeldungOSS = listGrid.Cols["SondermeldungOSS"];
            colHasDokumente = listGrid.Cols["HasDokumente"];
            colKommentar = listGrid.Cols["Kommentar"];
            colUeberleitungsart = listGrid.Cols["Ueberleitungsart"];
            colSbExport = listGrid.Cols["SbExport"];
            colKorrekturZaehler = listGrid.Cols["KorrekturZaehler"];

            colCheck.Visible = false;
            colCheck.DataType = typeof(bool);
            listGrid.Tree.Column = colTree.Index;
            styleGeloescht = listGrid.Styles.Add("Geloescht", listGrid.Styles.Normal);
            styleGeloescht.ForeColor = SystemColors.GrayText;

            orderByStripComboBox.Items.AddRange(EnumDisplay.GetBuchungListeOrderBy(null));
            orderByStripComboBox.SelectedIndex = 0;
            orderByDescStripComboBox.Items.AddRange(EnumDisplay.GetBuchungListeOrderByDescending(out bool descending));
            orderByDescStripComboBox.SelectedIndex = descending ? 0 : 1;
            herkunftStripComboBox.Items.AddRange(EnumDisplay.GetBuchungListeQuellen());
            herkunftStripComboBox.SelectedIndex = 0;
            buchungSearchDateStripCb.Items.AddRange(EnumDisplay.GetBuchungSearchDates(null));
            buchungSearchDateStripCb.SelectedIndex = 0;

            BetragBuchungen = null;
            ShowLoadingInfo(string.Empty);
        }

        #region Events
        public event EventHandler SelectedBuchungChanged;
        public event EventHandler RemoveBuchung;
        public event EventHandler CopyBuchung;
        #endregion

        #region Properties
        protected ProfessionalFlexGrid ListGrid => listGrid;

        protected IBuchungBaseManagement Management => management;

        protected BuchungDokumenteWindowManager DokumenteWindowManager => dokumenteWindowManager;

        /// <summary>The filter strip (search, dates, flags).</summary>
        public ToolStrip ToolStrip => filterToolStrip;

        /// <summary>The second filter strip (numbers, receipt, tax key, cost objects, order).</summary>
        public ToolStrip ToolStripExtended => filterExtendedToolStrip;

        /// <summary>The list only shows bookings: no editing, copying, deleting or comment entries.</summary>
        public bool OnlyListView
        {
            get => onlyListView;
            set => onlyListView = value;
        }

        /// <summary>Several rows can be selected (the sum of their amounts is shown).</summary>
        public bool SelectionModeListBox
        {
            get => listGrid.SelectionMode == SelectionModeEnum.ListBox;
            set => listGrid.SelectionMode = value ? SelectionModeEnum.ListBox : SelectionModeEnum.Row;
        }

        public bool ShowBetragBuchungen
        {
            get => showBetragBuchungen;
            set
            {
                showBetragBuchungen = value;
                BetragBuchungen = betragBuchungen;
            }
        }

        /// <summary>Sum of the selected bookings (debit positive); null hides it.</summary>
        protected decimal? BetragBuchungen
        {
            get => betragBuchungen;
            set
            {
                betragBuchungen = value;
                bool show = showBetragBuchungen && value.HasValue;
                betragStripLb.Visible = show;
                betragStripSep.Visible = show;
                if (show)
                    betragStripLb.Text = string.Format("{0:N2} {1}", Math.Abs(value.Value), value.Value < 0 ? "H" : "S");
            }
        }

        public BuchungBilanz SelectedBuchung => listGrid.Row >= listGrid.Rows.Fixed ? GetBuchung(listGrid.Row) : null;

        public BuchungBilanzTeil SelectedTeilbuchung => listGrid.Row >= listGrid.Rows.Fixed ? GetTeilbuchung(listGrid.Row) : null;

        /// <summary>
        /// The account of the selected row that was chosen for the account sheet: the Konto or
        /// GKonto cell, or the account picked in the context menu; 0 otherwise.
        /// </summary>
        public long SelectedCurrentKontoId
        {
            get
            {
                if (kontoblattKontoId > 0)
                    return kontoblattKontoId;
                var umb = GetRowBuchung(listGrid.Row);
                if (umb == null || listGrid.Col < 0)
                    return 0;
                if (listGrid.Cols[listGrid.Col] == colKonto)
                    return umb.KontoId;
                if (listGrid.Cols[listGrid.Col] == colGKonto)
                    return umb.GKontoId;
                return 0;
            }
        }

        protected BuchungSearchDates DefaultSearchDate => BuchungSearchDates.Default;

        protected bool IsFilterActive => filterStripBtn.Checked;
        protected DateTime FilterDatumVon { get; private set; }
        protected DateTime FilterDatumBis { get; private set; }
        protected long FilterNummerVon { get; private set; }
        protected long FilterNummerBis { get; private set; }
        protected long FilterStsId { get; private set; }
        protected long FilterKostenstelleId { get; private set; }
        protected long FilterKostentraegerId { get; private set; }
        protected string FilterSearchText { get; private set; }
        protected string FilterSearchBeleg { get; private set; }
        protected ReadOnlyCollection<long> FilterKonten => filterKonten;
        protected bool FilterOnlyKorrigiert { get; private set; }
        protected bool FilterOnlyDeleted { get; private set; }
        protected bool FilterDirectKontoGKonto { get; private set; }
        protected BuchungListeOrderBy FilterOrderBy { get; private set; }
        protected bool FilterOrderByDescending { get; private set; } = true;
        protected BuchungListeQuellen FilterQuellen { get; private set; }
        protected BuchungSearchDates FilterBuchungSearchDate { get; private set; }
        /// <summary>The UStVA filter applies (booking lists only, where its button is shown).</summary>
        protected bool FilterUStIsUseable => ustvaStripBn.Visible && IsFilterActive;
        protected string FilterUStId => filterUStId;
        protected bool? FilterUStVAKorrekturen => filterUStVAKorrekturen;
        protected int FilterUStVAKorrekturenZeitraum => filterUStVAKorrekturenZeitraum;
        protected bool? FilterUStVAKorrekturenStatusOriginal => filterUStVAKorrekturenStatusOriginal;
        protected int FilterUStVAMinderungKz => filterUStVAMinderungKz;
        #endregion

        #region Init
        public virtual void Init(IBuchungBaseManagement management)
        {
            Init(management, BuchungenListTyp.Bilanzbuchungen, true);
        }

        public virtual void Init(IBuchungBaseManagement management, BuchungenListTyp typ, bool enableKommentare)
        {
            this.management = management ?? throw new ArgumentNullException(nameof(management));
            this.listTyp = typ;
            this.enableKommentare = enableKommentare;

            if (dokumenteWindowManager == null && management is BuchungDokumenteWindowManager.IBuchungDokumente doks)
                dokumenteWindowManager = new BuchungDokumenteWindowManager(doks);

            // Only the booking list knows UStVA corrections, deleted bookings and the booking
            // search dates; standing bookings and accruals have their own lists.
            bool bilanz = typ == BuchungenListTyp.Bilanzbuchungen;
            ustvaStripBn.Visible = bilanz;
            ustvaStripSep.Visible = bilanz;
            geloeschtStripBtn.Visible = bilanz;
            buchungSearchDateStripCb.Visible = bilanz;
            buchungSearchDateStripLb.Visible = bilanz;
            herkunftStripComboBox.Visible = bilanz;
            herkunftStripSep.Visible = bilanz;

            FillMonate();
            CheckDynamicColumns();
            AdjustSize();
        }

        /// <summary>The months of the business year (and the year itself) for the month filter.</summary>
        private void FillMonate()
        {
            monatComboBox.Items.Clear();
            monatComboBox.Items.Add(MonatJahr.Empty);
            var wj = management?.Wirtschaftsjahr;
            if (wj != null && wj.Beginndatum > DateTime.MinValue && wj.Endedatum >= wj.Beginndatum)
            {
                if (wj.Beginndatum.Year == wj.Endedatum.Year)
                    monatComboBox.Items.Add(new MonatJahr(wj.Beginndatum.Year, 0));
                for (var d = new DateTime(wj.Beginndatum.Year, wj.Beginndatum.Month, 1); d <= wj.Endedatum; d = d.AddMonths(1))
                    monatComboBox.Items.Add(new MonatJahr(d.Year, d.Month));
            }
            monatComboBox.SelectedIndex = 0;
        }
        #endregion

        #region Display
        /// <summary>
        /// Shows the bookings (with their partial bookings as tree children). Deleted bookings are
        /// shown as greyed placeholder rows at their number's place; the loading info is hidden.
        /// </summary>
        /// <param name="ohneZusatzinfos">
        /// guess: the bookings are not stored (suggestions, split parts), so no selection of a
        /// stored booking is kept.
        /// </param>
        protected void Display(BuchungBilanzTypen buchungstyp, BuchungSearchDates buchungSearchDate, bool append,
            IEnumerable<BuchungBilanz> buchungen, Dictionary<long, BuchungGeloeschtSimple> geloeschte, bool ohneZusatzinfos, bool orderDescending)
        {
            this.buchungstyp = buchungstyp;
            this.displaySearchDate = buchungSearchDate;
            long selectedId = ohneZusatzinfos ? 0 : (GetRowBuchung(listGrid.Row)?.Id ?? 0);

            listGrid.Redraw = false;
            try
            {
                if (!append)
                    ClearRows();
                foreach (var buchung in buchungen ?? Enumerable.Empty<BuchungBilanz>())
                    AddBuchung(buchung, -1);

                if (geloeschte != null)
                {
                    var shown = GetBuchungenRowList();
                    foreach (var del in geloeschte.Values.OrderBy(x => x.Nummer))
                    {
                        if (shown.ContainsKey(del.Nummer))
                            continue;
                        shown[del.Nummer] = AddBuchungPseudoGeloescht(del, FindInsertIndex(del.Nummer, orderDescending));
                    }
                }
            }
            finally
            {
                listGrid.Redraw = true;
            }

            CheckDynamicColumns();
            AdjustSize();
            ShowLoadingInfo(string.Empty);
            if (selectedId > 0)
                GoToBuchung(selectedId);
            CheckSelectionChanged();
        }

        /// <summary>The row index where a deleted booking's number belongs among the main rows.</summary>
        private int FindInsertIndex(long nummer, bool orderDescending)
        {
            for (int i = listGrid.Rows.Fixed; i < listGrid.Rows.Count; i++)
            {
                long rowNr = GetRowNummer(listGrid.Rows[i]);
                if (rowNr <= 0)
                    continue;
                if (orderDescending ? rowNr < nummer : rowNr > nummer)
                    return i;
            }
            return -1;
        }

        private static long GetRowNummer(Row row)
        {
            if (row.UserData is BuchungBilanz b) return b.Nummer;
            if (row.UserData is BuchungGeloeschtSimple g) return g.Nummer;
            return 0;
        }

        /// <summary>Adds a booking row and its partial bookings at the row index (-1: at the end).</summary>
        public Row AddBuchung(BuchungBilanz buchung, int index)
        {
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));
            if (index < listGrid.Rows.Fixed || index > listGrid.Rows.Count)
                index = listGrid.Rows.Count;

            var row = listGrid.Rows.InsertNode(index, 0);
            row.UserData = buchung;
            row[colCheck.Index] = false;
            if (buchung.Geloescht)
                row.Style = styleGeloescht;
            int i = index + 1;
            foreach (var teil in buchung.Teilbuchungen)
            {
                var teilRow = listGrid.Rows.InsertNode(i++, 1);
                teilRow.UserData = teil;
            }
            return row;
        }

        /// <summary>Adds a greyed placeholder row for a deleted booking at the row index (-1: at the end).</summary>
        public Row AddBuchungPseudoGeloescht(BuchungGeloeschtSimple geloescht, int index)
        {
            if (geloescht == null)
                throw new ArgumentNullException(nameof(geloescht));
            if (index < listGrid.Rows.Fixed || index > listGrid.Rows.Count)
                index = listGrid.Rows.Count;
            var row = listGrid.Rows.InsertNode(index, 0);
            row.UserData = geloescht;
            row.Style = styleGeloescht;
            return row;
        }

        /// <summary>Main rows (bookings and deleted placeholders) by booking number.</summary>
        public Dictionary<long, Row> GetBuchungenRowList()
        {
            var result = new Dictionary<long, Row>();
            foreach (Row row in listGrid.Rows)
            {
                if (row.Index < listGrid.Rows.Fixed)
                    continue;
                long nr = GetRowNummer(row);
                if (nr > 0 && !result.ContainsKey(nr))
                    result.Add(nr, row);
            }
            return result;
        }

        /// <summary>Empties the list.</summary>
        /// <param name="showLoading">guess: true while a new load starts, which shows the loading info.</param>
        public void ClearListe(bool showLoading)
        {
            ClearRows();
            BetragBuchungen = null;
            if (showLoading)
                ShowLoadingInfo("Buchungen werden geladen...");
            CheckSelectionChanged();
        }

        private void ClearRows()
        {
            werteCache.Clear();
            listGrid.Rows.Count = listGrid.Rows.Fixed;
        }

        /// <summary>
        /// Replaces the shown booking of the same id by the given one (and its partial bookings).
        /// False if the booking is not in the list.
        /// </summary>
        public virtual bool ReplaceBuchung(BuchungBilanz buchung)
        {
            if (buchung == null)
                return false;
            long id = buchung.GetBuchungId();
            for (int i = listGrid.Rows.Fixed; i < listGrid.Rows.Count; i++)
            {
                if (listGrid.Rows[i].UserData is BuchungBilanz shown && shown.GetType() == buchung.GetType() && shown.GetBuchungId() == id)
                {
                    bool selected = listGrid.Row == i;
                    int end = i + 1;
                    while (end < listGrid.Rows.Count && listGrid.Rows[end].UserData is BuchungBilanzTeil)
                        end++;
                    listGrid.Rows.RemoveRange(i, end - i);
                    werteCache.Clear();
                    AddBuchung(buchung, i);
                    if (selected)
                        listGrid.Row = i;
                    listGrid.Invalidate();
                    CheckSelectionChanged();
                    return true;
                }
            }
            return false;
        }

        protected BuchungBilanz GetBuchung(int row)
        {
            if (row < listGrid.Rows.Fixed || row >= listGrid.Rows.Count)
                return null;
            return listGrid.Rows[row].UserData as BuchungBilanz;
        }

        protected BuchungBilanzTeil GetTeilbuchung(int row)
        {
            if (row < listGrid.Rows.Fixed || row >= listGrid.Rows.Count)
                return null;
            return listGrid.Rows[row].UserData as BuchungBilanzTeil;
        }

        private BuchungBilanzBase GetRowBuchung(int row) => (BuchungBilanzBase)GetBuchung(row) ?? GetTeilbuchung(row);

        /// <summary>The booking of a row, or for a partial booking its main booking.</summary>
        private BuchungBilanz GetRowHauptbuchung(int row)
        {
            var b = GetBuchung(row);
            if (b != null)
                return b;
            var teil = GetTeilbuchung(row);
            if (teil == null)
                return null;
            for (int i = row - 1; i >= listGrid.Rows.Fixed; i--)
            {
                if (listGrid.Rows[i].UserData is BuchungBilanz hb)
                    return hb;
            }
            return null;
        }

        public virtual bool GoToBuchung(long buchungId)
        {
            for (int i = listGrid.Rows.Fixed; i < listGrid.Rows.Count; i++)
            {
                if (listGrid.Rows[i].UserData is BuchungBilanzBase b && !(b is BuchungBilanzTeil) && b.Id == buchungId)
                {
                    SelectRow(i);
                    return true;
                }
            }
            return false;
        }

        public bool GoToBuchungWithNr(long nummer)
        {
            if (GetBuchungenRowList().TryGetValue(nummer, out Row row) && row.UserData is BuchungBilanz)
            {
                SelectRow(row.Index);
                return true;
            }
            return false;
        }

        private void SelectRow(int row)
        {
            listGrid.Select(row, Math.Max(listGrid.Col, listGrid.Cols.Fixed));
            listGrid.ShowCell(row, Math.Max(listGrid.Col, listGrid.Cols.Fixed));
            CheckSelectionChanged();
        }

        /// <summary>true: the search box gets the focus; false: the list.</summary>
        public void FocusBuchungsliste(bool searchBox)
        {
            if (searchBox && filterToolStrip.Visible)
            {
                searchTextBox.Focus();
                searchTextBox.SelectAll();
            }
            else
            {
                listGrid.Focus();
                if (listGrid.Row < listGrid.Rows.Fixed && listGrid.Rows.Count > listGrid.Rows.Fixed)
                    SelectRow(listGrid.Rows.Fixed);
            }
        }

        /// <summary>Drops the cached comments of a booking so the comment column shows the stored state.</summary>
        public void RefreshBuchungKommentare(GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId)
        {
            if (management?.Wirtschaftsjahr != null)
                management.ClearKommentareCache(management.Wirtschaftsjahr.Id, zuordnung, zuordnungObjektId);
            if (zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Buchung)
            {
                foreach (Row row in listGrid.Rows)
                {
                    if (row.UserData is BuchungBilanz b && b.Id == zuordnungObjektId && management?.Wirtschaftsjahr != null)
                    {
                        var kommentare = management.GetKommentare(management.Wirtschaftsjahr, displaySearchDate, zuordnung, zuordnungObjektId);
                        SetKommentare(b, kommentare?.EnumerateKommentare(zuordnung, zuordnungObjektId, management.KommentareStichtag) ?? Enumerable.Empty<GliederungKontoKommentar>());
                    }
                }
            }
            werteCache.Clear();
            listGrid.Invalidate();
        }

        private static void SetKommentare(BuchungBilanz buchung, IEnumerable<GliederungKontoKommentar> kommentare)
        {
            var list = kommentare.Where(x => !x.Geloescht).ToList();
            buchung.ZusatzInfo.Kommentare.Clear();
            buchung.ZusatzInfo.Kommentare.AddRange(list);
            buchung.HasKommentare = list.Any(x => !x.InfoBrief);
            buchung.HasInfoBriefKommentare = list.Any(x => x.InfoBrief);
        }

        /// <summary>Shows a text over the list (empty hides it); while loading the list is disabled.</summary>
        protected void ShowLoadingInfo(string text)
        {
            ShowLoadingInfo(text, true);
        }

        protected void ShowLoadingInfo(string text, bool isLoading)
        {
            bool show = !string.IsNullOrEmpty(text);
            loadingLabel.Text = text ?? string.Empty;
            loadingPanel.Visible = show;
            if (show)
                loadingPanel.BringToFront();
            listGrid.Enabled = !(show && isLoading);
            Cursor = show && isLoading ? Cursors.WaitCursor : Cursors.Default;
        }

        /// <summary>Stretches the text column over the width the other visible columns leave.</summary>
        protected void AdjustSize()
        {
            if (colText == null) // the grid is scaled inside InitializeComponent, before the constructor reads its columns
                return;
            int used = 0;
            foreach (Column col in listGrid.Cols)
            {
                if (col != colText && col.Visible)
                    used += col.WidthDisplay;
            }
            int rest = listGrid.ClientSize.Width - used - SystemInformation.VerticalScrollBarWidth;
            colText.Width = Math.Max(rest, 200);
        }

        /// <summary>
        /// Shows the optional columns only when a shown booking has a value for them and the mask
        /// settings do not hide them.
        /// </summary>
        protected virtual void CheckDynamicColumns()
        {
            var buchungen = listGrid.Rows.Cast<Row>().Select(x => x.UserData).OfType<BuchungBilanzBase>().ToList();
            var settings = management?.MaskeSettings;
            colTree.Visible = buchungen.OfType<BuchungBilanzTeil>().Any();
            colBelegNr2.Visible = buchungen.Any(x => !string.IsNullOrEmpty(x.Belegnummer2));
            colFaelligdatum.Visible = buchungen.Any(x => x.Faelligdatum > DateTime.MinValue);
            colPeriodendatum.Visible = buchungen.Any(x => x.Periodendatum > DateTime.MinValue);
            colKostenstelle.Visible = buchungen.Any(x => x.KostenstelleId > 0);
            colKostentraeger.Visible = buchungen.Any(x => x.KostentraegerId > 0);
            colWG.Visible = buchungen.OfType<BuchungBilanz>().Any(x => x.WirtschaftsgutHbId > 0 || x.WirtschaftsgutSbId > 0);
            colUeberleitungsart.Visible = buchungen.Any(x => x.Ueberleitungsart != BuchungUeberleitungsarten.Undefiniert);
            colKorrekturZaehler.Visible = buchungen.Any(x => x.KorrekturZaehler > 0);
            colKommentar.Visible = enableKommentare;
            colSondermeldungOSS.Visible = settings?.HideSondermeldungOSSSpalte == false;
            colUStVAKorrektur.Visible = settings?.HideUStVAKorrekturspalte == false;
            colUStVAMinderung.Visible = settings?.HideUStVAMinderungspalte == false;
            colUStIdNummer.Visible = settings?.HideUStIdNummerspalte == false;
            colUStVA13B.Visible = settings?.HideUStVA13BSpalte == false;
            colLeistungsdatum.Visible = settings?.HideLeistungsdatumspalte == false;
            colRechnungseingang.Visible = settings?.HideRechnungseingangspalte == false;
        }

        /// <summary>The text of a booking's cell.</summary>
        protected virtual void GetDisplayText(BuchungBilanzBase umb, Column col, out string text)
        {
            text = null;
            if (umb == null || col == null)
                return;

            if (col == colNummer)
                text = umb is BuchungBilanzTeil ? null : umb.Nummer.ToString(CultureInfo.CurrentCulture);
            else if (col == colBelegdatum)
                text = FormatDatum(umb.Belegdatum);
            else if (col == colBelegNr1)
                text = umb.Belegnummer;
            else if (col == colBelegNr2)
                text = umb.Belegnummer2;
            else if (col == colFaelligdatum)
                text = FormatDatum(umb.Faelligdatum);
            else if (col == colLeistungsdatum)
                text = FormatDatum(umb.Leistungsdatum);
            else if (col == colRechnungseingang)
                text = FormatDatum(umb.Rechnungseingang);
            else if (col == colPeriodendatum)
                text = FormatDatum(umb.Periodendatum);
            else if (col == colKonto)
                text = umb.KontoId > 0 ? management?.GetDisplayKonto(umb.KontoId, false) : null;
            else if (col == colGKonto)
                text = umb.GKontoId > 0 ? management?.GetDisplayKonto(umb.GKontoId, false) : null;
            else if (col == colBetrag)
                text = string.Format("{0:N2} {1}", umb.Betrag, umb.SollHaben == SollHabenKennzeichen.Haben ? "H" : "S");
            else if (col == colSteuerschluessel)
                text = umb.SteuerschluesselId > 0 && management?.Wirtschaftsjahr != null
                    ? management.GetDisplaySteuerschluessel(umb.SteuerschluesselId, false, BuchungBilanz.GetDatumBuchungSteuer(umb), management.Wirtschaftsjahr.KontenplanId)
                    : null;
            else if (col == colText)
                text = umb.Zusatztext;
            else if (col == colKostenstelle)
                text = umb.KostenstelleId > 0 ? management?.GetDisplayKostenstelleTraeger(umb.KostenstelleId, false) : null;
            else if (col == colKostentraeger)
                text = umb.KostentraegerId > 0 ? management?.GetDisplayKostenstelleTraeger(umb.KostentraegerId, false) : null;
            else if (col == colWG)
            {
                long wgId = (umb as BuchungBilanz)?.WirtschaftsgutHbId ?? 0;
                text = wgId > 0 ? management?.GetDisplayWirtschaftsgut(wgId, false) : null;
            }
            else if (col == colUStIdNummer)
                text = umb.IdNummerBinnenmarkt;
            else if (col == colUStVA13B)
                text = umb.UStVA13B > 0 ? umb.UStVA13B.ToString(CultureInfo.CurrentCulture) : null;
            else if (col == colUStVAKorrektur)
                text = umb.UStVAZeitraum > 0 ? umb.UStVAZeitraum.ToString(CultureInfo.CurrentCulture) : null;
            else if (col == colUStVAMinderung)
                text = (umb as BuchungBilanz)?.UStVAMinderung is BuchungInfoUStVAMinderung m ? m.Kennziffer.ToString(CultureInfo.CurrentCulture) : null;
            else if (col == colSondermeldungOSS)
                text = (umb as BuchungBilanz)?.SondermeldungOSS != null ? "OSS" : null;
            else if (col == colUeberleitungsart)
                text = umb.Ueberleitungsart != BuchungUeberleitungsarten.Undefiniert ? umb.Ueberleitungsart.ToString() : null;
            else if (col == colKorrekturZaehler)
                text = umb.KorrekturZaehler > 0 ? umb.KorrekturZaehler.ToString(CultureInfo.CurrentCulture) : null;
        }

        private static string FormatDatum(DateTime datum) => datum > DateTime.MinValue ? datum.ToString("dd.MM.yyyy", CultureInfo.CurrentCulture) : null;

        private string GetCachedDisplayText(BuchungBilanzBase umb, Column col)
        {
            var key = Tuple.Create(umb, col);
            if (!werteCache.TryGetValue(key, out string text))
            {
                GetDisplayText(umb, col, out text);
                werteCache[key] = text;
            }
            return text;
        }

        private UmbImages GetImage(BuchungBilanzBase umb, Column col)
        {
            var b = umb as BuchungBilanz;
            if (col == colHasDokumente && b != null && b.HasDokumente) return UmbImages.Dokumente;
            if (col == colKommentar && b != null)
            {
                if (b.HasInfoBriefKommentare) return UmbImages.InfoBriefKommentar;
                if (b.HasKommentare) return UmbImages.Kommentar;
            }
            if (col == colSbExport && umb.SbExport) return UmbImages.SbExport;
            return UmbImages.None;
        }

        private static Image GetImage(UmbImages image)
        {
            switch (image)
            {
                case UmbImages.Dokumente: return Images.AttachmentHS;
                case UmbImages.Kommentar: return Images.kommentar;
                case UmbImages.InfoBriefKommentar: return Images.infobrief;
                case UmbImages.SbExport: return Images.Filter2HS;
                default: return null;
            }
        }
        #endregion

        #region Filter
        /// <summary>Performs the filter button (reads the filter strips and filters).</summary>
        protected void PerformFilterClick()
        {
            filterStripBtn.Checked = true;
            FilterGrid();
        }

        /// <summary>
        /// Reads the filter strips into the Filter* values (all empty while the filter is off).
        /// The subclasses filter and display their bookings with them.
        /// </summary>
        protected virtual void FilterGrid()
        {
            bool active = IsFilterActive;
            FilterSearchText = active ? searchTextBox.Text.Trim() : null;
            FilterSearchBeleg = active ? belegTextBox.Text.Trim() : null;
            FilterDatumVon = active ? ParseDatum(datumVonTextBox.Text) : DateTime.MinValue;
            FilterDatumBis = active ? ParseDatum(datumBisTextBox.Text) : DateTime.MinValue;
            FilterNummerVon = active ? ParseLong(nummerVonTextBox.Text) : 0;
            FilterNummerBis = active ? ParseLong(nummerBisTextBox.Text) : 0;
            FilterOnlyDeleted = active && geloeschtStripBtn.Visible && geloeschtStripBtn.Checked;
            FilterOnlyKorrigiert = active && korrigiertStripBtn.Checked;
            FilterDirectKontoGKonto = active && kontenDirectKontoGKontoStripBn.Checked;
            FilterOrderBy = (orderByStripComboBox.SelectedItem as EnumDisplay)?.EnumValue is BuchungListeOrderBy ob ? ob : BuchungListeOrderBy.Default;
            FilterOrderByDescending = !((orderByDescStripComboBox.SelectedItem as EnumDisplay)?.EnumValue is BooleanDefaultable d) || d == BooleanDefaultable.True;
            FilterQuellen = active && herkunftStripComboBox.Visible && (herkunftStripComboBox.SelectedItem as EnumDisplay)?.EnumValue is BuchungListeQuellen q ? q : BuchungListeQuellen.None;
            FilterBuchungSearchDate = active && buchungSearchDateStripCb.Visible && (buchungSearchDateStripCb.SelectedItem as EnumDisplay)?.EnumValue is BuchungSearchDates sd ? sd : DefaultSearchDate;

            long stsId = 0, kstId = 0, ktrId = 0;
            var konten = new List<long>();
            if (active && management != null)
            {
                if (int.TryParse(stsTextBox.Text.Trim(), out int stsNr))
                    stsId = management.FindIdSteuerschluessel(stsNr);
                if (long.TryParse(solmerexTextBox.Text.Trim(), out long kstNr))
                    kstId = management.FindIdKostenstelleTraeger(kstNr, false);
                if (long.TryParse(ktrTextBox.Text.Trim(), out long ktrNr))
                    ktrId = management.FindIdKostenstelleTraeger(ktrNr, true);
                foreach (var ktoNr in kontonummerTextBox.Text.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    long id = management.FindIdKonto(ktoNr, false);
                    if (id > 0)
                        konten.Add(id);
                }
            }
            FilterStsId = stsId;
            FilterKostenstelleId = kstId;
            FilterKostentraegerId = ktrId;
            filterKonten = konten.AsReadOnly();
        }

        /// <summary>
        /// Filters on the given account as Konto or GKonto only. True if the filter changed.
        /// </summary>
        protected bool SetFilterDirectKontoGKonto(long kontoId)
        {
            if (kontoId <= 0 || management == null)
                return false;
            string ktoNr = management.GetDisplayKonto(kontoId, false);
            if (string.IsNullOrEmpty(ktoNr))
                return false;
            if (IsFilterActive && kontenDirectKontoGKontoStripBn.Checked && kontonummerTextBox.Text == ktoNr)
                return false;

            kontonummerTextBox.Text = ktoNr;
            kontenDirectKontoGKontoStripBn.Checked = true;
            filterStripBtn.Checked = true;
            FilterGrid();
            return true;
        }

        private static DateTime ParseDatum(string text)
        {
            text = text?.Trim();
            if (string.IsNullOrEmpty(text))
                return DateTime.MinValue;
            return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime d) ? d.Date : DateTime.MinValue;
        }

        private static long ParseLong(string text) => long.TryParse(text?.Trim(), out long n) ? n : 0;

        private static bool IsValidInput(ToolStripTextBox box, Func<string, bool> valid)
        {
            string text = box.Text.Trim();
            bool ok = text.Length == 0 || valid(text);
            box.BackColor = ok ? SystemColors.Window : invalidInputColor;
            return ok;
        }
        #endregion

        #region Selection
        private void CheckSelectionChanged()
        {
            var current = GetRowBuchung(listGrid.Row);
            if (!ReferenceEquals(current, lastSelected))
            {
                lastSelected = current;
                kontoblattKontoId = 0;
                SelectedBuchungChanged?.Invoke(this, EventArgs.Empty);
            }
            if (SelectionModeListBox)
                OnSelectedBuchungenListBoxChanged(EventArgs.Empty);
        }

        /// <summary>The set of selected rows changed (list box selection).</summary>
        protected virtual void OnSelectedBuchungenListBoxChanged(EventArgs e)
        {
        }

        /// <summary>Stores the files as documents of the booking.</summary>
        protected void SaveFilesToBuchung(BuchungBilanz buchung, string[] files)
        {
            if (buchung == null || files == null || files.Length == 0)
                return;
            if (!(management is BuchungBaseManagement bm))
                return;
            try
            {
                foreach (var file in files)
                    bm.SaveBuchungBilanzDokument(buchung, file, DokumentHerkunft.Pc);
                buchung.HasDokumente = true;
                werteCache.Clear();
                listGrid.Invalidate();
                dokumenteWindowManager?.ShowDokumente(FindForm(), buchung, true);
            }
            catch (Exception ex)
            {
                ClientExceptionHelper.ShowError(this, ex);
            }
        }
        #endregion

        #region Grid handlers
        private void listGrid_MouseHoverCell(object sender, EventArgs e)
        {
            string text = null;
            if (listGrid.MouseRow >= listGrid.Rows.Fixed && listGrid.MouseCol >= 0)
            {
                var umb = GetRowBuchung(listGrid.MouseRow);
                if (umb != null)
                    text = GetCachedDisplayText(umb, listGrid.Cols[listGrid.MouseCol]);
                else if (listGrid.Rows[listGrid.MouseRow].UserData is BuchungGeloeschtSimple)
                    text = "Gelöschte Buchung";
            }
            toolTip.SetToolTip(listGrid, text);
        }

        private void listGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            CheckSelectionChanged();
        }

        private void listGrid_AfterCollapse(object sender, RowColEventArgs e)
        {
            // A collapsed node may hide the selected partial booking.
            CheckSelectionChanged();
        }

        private void listGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row < listGrid.Rows.Fixed || e.Col < 0 || e.Col == colCheck.Index)
                return;
            var row = listGrid.Rows[e.Row];
            var col = listGrid.Cols[e.Col];
            if (row.UserData is BuchungGeloeschtSimple del)
            {
                e.Text = col == colNummer ? del.Nummer.ToString(CultureInfo.CurrentCulture) : col == colText ? "<gelöscht>" : string.Empty;
                return;
            }
            if (row.UserData is BuchungBilanzBase umb)
            {
                e.Text = GetCachedDisplayText(umb, col) ?? string.Empty;
                var image = GetImage(GetImage(umb, col));
                if (image != null)
                    e.Image = image;
            }
        }

        private void listGrid_SizeChanged(object sender, EventArgs e)
        {
            AdjustSize();
        }

        private void listGrid_Click(object sender, EventArgs e)
        {
            kontoblattKontoId = 0;
            // A click into the check column toggles the mark of the booking row.
            if (colCheck.Visible && listGrid.MouseCol == colCheck.Index && GetBuchung(listGrid.MouseRow) != null)
            {
                var row = listGrid.Rows[listGrid.MouseRow];
                row[colCheck.Index] = !(row[colCheck.Index] is bool b && b);
            }
        }

        private void listGrid_DoubleClick(object sender, EventArgs e)
        {
            if (listGrid.MouseRow >= listGrid.Rows.Fixed)
                OnDoubleClick(e);
        }
        #endregion

        #region Context menu
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            var umb = GetRowBuchung(listGrid.Row);
            var buchung = GetBuchung(listGrid.Row);
            if (umb == null || management == null)
            {
                e.Cancel = true;
                return;
            }
            kontoblattKontoId = 0;

            bool edit = !onlyListView && buchung != null && !buchung.Geloescht;
            bool kommentare = enableKommentare && !onlyListView && buchung != null && buchung.Id > 0;
            infoBriefeStripMenu.Visible = kommentare;
            kommentarStripMenu.Visible = kommentare;
            infoBriefeBearbeitenStripMenu.Enabled = kommentare && buchung.HasInfoBriefKommentare;
            infoBriefeErledigtStripMenu.Enabled = kommentare && buchung.HasInfoBriefKommentare;
            infoBriefeLoeschenStripMenu.Enabled = kommentare && buchung.HasInfoBriefKommentare;
            kommentareBearebitenStripMenu.Enabled = kommentare && buchung.HasKommentare;
            kommentareLoeschenStripMenu.Enabled = kommentare && buchung.HasKommentare;
            buchungCopyStripSeparator.Visible = edit;
            buchungCopyStripMenu.Visible = edit && CopyBuchung != null;
            editStripMenu.Visible = edit;
            buchungDelStripSeparator.Visible = edit && RemoveBuchung != null;
            buchungDelStripMenu.Visible = edit && RemoveBuchung != null;

            bool doks = !onlyListView && buchung != null && buchung.Id > 0 && dokumenteWindowManager != null;
            dokStripMenu.Visible = doks;
            dokStripMenu.Enabled = doks && buchung.HasDokumente;
            dokLocalStripMenu.Visible = doks && management is BuchungBaseManagement;
            // Scanning runs through 092's VallaliaStapelScan, which the build leaves out.
            dokScanStripMenu.Visible = false;
            toolStripSeparator2.Visible = doks;

            kontoblattKontoStripMenu.Visible = !onlyListView && umb.KontoId > 0;
            kontoblattKontoStripMenu.Text = "Kontoblatt Konto " + (umb.KontoId > 0 ? management.GetDisplayKonto(umb.KontoId, false) : string.Empty);
            kontoblattGKontoStripMenu.Visible = !onlyListView && umb.GKontoId > 0;
            kontoblattGKontoStripMenu.Text = "Kontoblatt Gegenkonto " + (umb.GKontoId > 0 ? management.GetDisplayKonto(umb.GKontoId, false) : string.Empty);
            toolStripSeparator8.Visible = kontoblattKontoStripMenu.Visible || kontoblattGKontoStripMenu.Visible;

            bool stored = umb.GetBuchungId() > 0 && !(buchung?.Geloescht ?? false);
            buchungsverlaufStripMenu.Visible = stored && buchung != null;
            korrekturverlaufStripMenu.Visible = stored && umb.KorrekturZaehler > 0;
            detailsStripMenu.Visible = stored && buchung != null;

            // The UStVA reduction entries are filled by a background check (UStVAMinderungPruefung).
            ustvaMinderungStripMenu.DropDownItems.Clear();
            ustvaMinderungStripMenu.Visible = false;
            ustvaMinderungStripMenu.Enabled = false;
            if (!onlyListView && buchung != null && buchung.Id > 0 && listTyp == BuchungenListTyp.Bilanzbuchungen)
            {
                ustvaMinderungStripMenu.Text = "UStVA-Minderung wird geprüft...";
                ustvaMinderungStripMenu.Visible = true;
                ustvaMinderungStripMenu.Tag = buchung;
                var pruefung = new UStVAMinderungPruefung
                {
                    control = this,
                    buchung = buchung,
                    _ao = AsyncOperationManager.CreateOperation(null),
                };
                System.Threading.Tasks.Task.Factory.StartNew(pruefung.Pruefen);
            }
        }

        private void kommentareStripMenu_Click(object sender, EventArgs e)
        {
            var buchung = GetBuchung(listGrid.Row);
            if (buchung == null || management == null)
                return;
            bool infoBrief = sender == infoBriefErstellenStripMenu || sender == infoBriefeBearbeitenStripMenu;
            bool createNew = sender == infoBriefErstellenStripMenu || sender == kommentarErstellenStripMenu;
            try
            {
                BuchungUtils.ShowDialogKommentare(FindForm(), management, buchung, infoBrief, createNew);
                SetKommentare(buchung, buchung.ZusatzInfo.Kommentare.ToList());
                werteCache.Clear();
                listGrid.Invalidate();
            }
            catch (Exception ex)
            {
                ClientExceptionHelper.ShowError(this, ex);
            }
        }

        /// <summary>The info letters of the booking are done: they stay as plain comments.</summary>
        private void infoBriefeErledigtStripMenu_Click(object sender, EventArgs e)
        {
            var buchung = GetBuchung(listGrid.Row);
            if (buchung == null || management == null)
                return;
            try
            {
                var briefe = buchung.ZusatzInfo.Kommentare.Where(x => x.InfoBrief && !x.Geloescht).ToArray();
                foreach (var k in briefe)
                    k.InfoBrief = false;
                management.SaveKommentare(briefe);
                SetKommentare(buchung, buchung.ZusatzInfo.Kommentare.ToList());
                werteCache.Clear();
                listGrid.Invalidate();
            }
            catch (Exception ex)
            {
                ClientExceptionHelper.ShowError(this, ex);
            }
        }

        private void kommentareLoeschenStripMenu_Click(object sender, EventArgs e)
        {
            var buchung = GetBuchung(listGrid.Row);
            if (buchung == null || management == null)
                return;
            bool infoBrief = sender == infoBriefeLoeschenStripMenu;
            if (MessageBox.Show(this, infoBrief ? "Info-Briefe der Buchung löschen?" : "Kommentare der Buchung löschen?",
                "Löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            try
            {
                var loeschen = buchung.ZusatzInfo.Kommentare.Where(x => x.InfoBrief == infoBrief && !x.Geloescht).ToArray();
                foreach (var k in loeschen)
                    k.Geloescht = true;
                management.SaveKommentare(loeschen);
                SetKommentare(buchung, buchung.ZusatzInfo.Kommentare.ToList());
                werteCache.Clear();
                listGrid.Invalidate();
            }
            catch (Exception ex)
            {
                ClientExceptionHelper.ShowError(this, ex);
            }
        }

        private void buchungCopyStripMenu_Click(object sender, EventArgs e)
        {
            CopyBuchung?.Invoke(this, EventArgs.Empty);
        }

        private void editStripMenu_Click(object sender, EventArgs e)
        {
            // The host opens the booking on a double click.
            OnDoubleClick(EventArgs.Empty);
        }

        private void buchungDelStripMenu_Click(object sender, EventArgs e)
        {
            RemoveBuchung?.Invoke(this, EventArgs.Empty);
        }

        private void dokStripMenu_Click(object sender, EventArgs e)
        {
            var buchung = GetBuchung(listGrid.Row);
            if (buchung != null)
                dokumenteWindowManager?.ShowDokumente(FindForm(), buchung, false);
        }

        private void dokLocalStripMenu_Click(object sender, EventArgs e)
        {
            var buchung = GetBuchung(listGrid.Row);
            if (buchung == null)
                return;
            using (var dialog = new OpenFileDialog { Multiselect = true, Title = "Dokumente zur Buchung hinzufügen" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    SaveFilesToBuchung(buchung, dialog.FileNames);
            }
        }

        private void dokScanStripMenu_Click(object sender, EventArgs e)
        {
            // Not offered: the menu entry stays hidden (see contextMenuStrip_Opening).
        }

        /// <summary>The host shows the account sheet of SelectedCurrentKontoId on a double click.</summary>
        private void kontoblattKontoStripMenu_Click(object sender, EventArgs e)
        {
            var umb = GetRowBuchung(listGrid.Row);
            if (umb == null)
                return;
            long kontoId = sender == kontoblattGKontoStripMenu ? umb.GKontoId : umb.KontoId;
            if (kontoId <= 0)
                return;
            kontoblattKontoId = kontoId;
            try
            {
                OnDoubleClick(EventArgs.Empty);
            }
            finally
            {
                kontoblattKontoId = 0;
            }
        }

        private void buchungsverlaufStripMenu_Click(object sender, EventArgs e)
        {
            var buchung = GetRowHauptbuchung(listGrid.Row);
            if (buchung == null || management == null)
                return;
            try
            {
                var details = management.LoadBuchungDetail(buchung.Id);
                if (details != null)
                    BuchungUtils.ShowDialogBuchungdetails(FindForm(), details);
            }
            catch (Exception ex)
            {
                ClientExceptionHelper.ShowError(this, ex);
            }
        }

        private void korrekturverlaufStripMenu_Click(object sender, EventArgs e)
        {
            var umb = GetRowBuchung(listGrid.Row);
            if (umb == null || management == null)
                return;
            try
            {
                BuchungUtils.ShowDialogBuchungskorrekturen(FindForm(), management, umb);
            }
            catch (Exception ex)
            {
                ClientExceptionHelper.ShowError(this, ex);
            }
        }

        private void detailsStripMenu_Click(object sender, EventArgs e)
        {
            buchungsverlaufStripMenu_Click(sender, e);
        }
        #endregion

        #region Filter strip handlers
        private void filterStripBtn_Click(object sender, EventArgs e)
        {
            filterStripBtn.Checked = !filterStripBtn.Checked;
            FilterGrid();
        }

        private void filterStripBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (IsFilterActive)
                FilterGrid();
        }

        /// <summary>Enter in a filter box switches the filter on and applies it.</summary>
        private void filterTxt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                e.Handled = true;
                filterStripBtn.Checked = true;
                FilterGrid();
            }
        }

        private void searchTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            ClearOnEscape(searchTextBox, e);
        }

        private void datumVonBisTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            var box = (ToolStripTextBox)sender;
            if (!ClearOnEscape(box, e))
                IsValidInput(box, t => DateTime.TryParse(t, CultureInfo.CurrentCulture, DateTimeStyles.None, out _));
        }

        private void nummerVonTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            var box = (ToolStripTextBox)sender;
            if (!ClearOnEscape(box, e))
                IsValidInput(box, t => long.TryParse(t, out long n) && n > 0);
        }

        private void belegTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            ClearOnEscape(belegTextBox, e);
        }

        private void stsTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (!ClearOnEscape(stsTextBox, e))
                IsValidInput(stsTextBox, t => int.TryParse(t, out int n) && n >= 0);
        }

        private void solmerexKtrTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            var box = (ToolStripTextBox)sender;
            if (!ClearOnEscape(box, e))
                IsValidInput(box, t => long.TryParse(t, out long n) && n > 0);
        }

        private void kontonummerTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            ClearOnEscape(kontonummerTextBox, e);
        }

        /// <summary>Escape empties the box and filters again; true if it did.</summary>
        private bool ClearOnEscape(ToolStripTextBox box, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Escape || box.Text.Length == 0)
                return false;
            box.Text = string.Empty;
            box.BackColor = SystemColors.Window;
            if (IsFilterActive)
                FilterGrid();
            return true;
        }

        /// <summary>A month (or the year) fills the date range.</summary>
        private void monatComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!(monatComboBox.SelectedItem is MonatJahr mj) || mj.IsEmpty)
                return;
            datumVonTextBox.Text = mj.FirstDay.ToString("dd.MM.yyyy", CultureInfo.CurrentCulture);
            datumBisTextBox.Text = mj.LastDay.ToString("dd.MM.yyyy", CultureInfo.CurrentCulture);
            datumVonTextBox.BackColor = SystemColors.Window;
            datumBisTextBox.BackColor = SystemColors.Window;
            filterStripBtn.Checked = true;
            FilterGrid();
        }

        private void buchungSearchDateStripCb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsFilterActive)
                FilterGrid();
        }

        private void herkunftStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsFilterActive)
                FilterGrid();
        }

        private void orderByDescStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (management != null)
                FilterGrid();
        }

        private void orderByStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (management != null)
                FilterGrid();
        }

        private void ustvaStripBn_Click(object sender, EventArgs e)
        {
            if (BuchungUtils.ShowDialogFilterUStVAKorrektur(FindForm(), ref filterUStId, ref filterUStVAKorrekturen,
                ref filterUStVAKorrekturenZeitraum, ref filterUStVAKorrekturenStatusOriginal, ref filterUStVAMinderungKz))
            {
                ustvaStripBn.Checked = !string.IsNullOrEmpty(filterUStId) || filterUStVAKorrekturen.HasValue || filterUStVAKorrekturenZeitraum != 0
                    || filterUStVAKorrekturenStatusOriginal.HasValue || filterUStVAMinderungKz != 0;
                filterStripBtn.Checked = true;
                FilterGrid();
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                dokumenteWindowManager?.Dispose();
                dokumenteWindowManager = null;
                management = null;
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

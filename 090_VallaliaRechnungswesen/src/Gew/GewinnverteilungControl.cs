/*
 * Shows how a client's (Mandant) profit is split among its partners, in an owner-drawn C1FlexGrid
 * with a header panel for the balance result and the amount still to distribute. Display builds
 * the rows: a spacer, one row per partner's GewVerteilung, a second spacer, and the sum row. Each
 * row's UserData points at its model object. Cell text is never stored in the grid: painting,
 * editing and saving all go through GetData and SetData, which map a column name to a model
 * property. An optional accounts window follows the selection, and the control forwards that
 * window's add and remove requests as its own events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Drawing;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen.Gew
{
    /// <summary>
    /// User control holding the grid, the result labels and the context menu. Call Display before
    /// using it; Clear or Dispose drops the client again.
    /// </summary>
    [Description("Steuerelement für die Gewinnverteilung der Gesellschafter")]
    public class GewinnverteilungControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Client shown now; null until Display and again after Clear. Every handler that reads the
        /// model checks it or reaches it only through rows Display created.
        /// </summary>
        GewMandant mandant;

        /// <summary>
        /// At most one accounts window at a time. Null or disposed means none is open, and
        /// ShowFormKonten then creates a new one.
        /// </summary>
        GewinnverteilungKontenForm kontenForm;

        /// <summary>
        /// Icons drawn in value cells by grid_OwnerDrawCell, in priority order: amount import, then
        /// percent import, then the pen for a manual entry.
        /// </summary>
        Image imageUserEdit;
        Image imageImportStammdatenEur;
        Image imageImportStammdatenProz;

        /// <summary>
        /// Column names must match the names in the designer's ColumnInfo resource. GetData,
        /// SetData and GetClickedGewinnverteilungFeld switch on these exact strings.
        /// </summary>
        const string colGesellschafter = "Gesellschafter";
        const string colTaetigkeitsverguetung = "Taetigkeitsverguetung";
        const string colTantieme = "Tantieme";
        const string colDarlehensverzinsung = "Darlehensverzinsung";
        const string colGebrauchsueberlassung = "Gebrauchsueberlassung";
        const string colSonstigeVerguetung = "SonstigeVerguetung";
        const string colQuote = "Quote";
        const string colRestverteilung = "Restverteilung";
        const string colAnteileAnRuecklVeraend = "AnteileAnRuecklVeraend";
        const string colAnteilAmRestlJahresBilanzErg = "AnteilAmRestlJahresBilanzErg";
        const string colErgebnisanteilGesamt = "ErgebnisanteilGesamt";

        #endregion

        #region Events

        /// <summary>
        /// Das Ereignis wird ausgelöst wenn eine Gewinnverteilung selektiert wurde
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn eine Gewinnverteilung selektiert wurde")]
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Das Ereignis wird ausgelöst wenn der Button zum hinzufügen neuer Konten geklickt wurde
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn der Button zum hinzufügen neuer Konten geklickt wurde")]
        public event EventHandler<AddKontenEventArgs> AddKonten;

        /// <summary>
        /// Das Ereignis wird ausgelöst wenn der Button zum entfernen von Konten geklickt wurde
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn der Button zum entfernen von Konten geklickt wurde")]
        public event EventHandler<RemoveKontenEventArgs> RemoveKonten;        

        #endregion

        #region Konstruktoren

        public GewinnverteilungControl()
        {
            this.InitializeComponent();
            imageUserEdit = Images.stift;
            imageImportStammdatenEur = Images.si_eur_blau;
            imageImportStammdatenProz = Images.si_proz_blau;

            // Header texts wrap. AutoSizeRow(0) at the end of the constructor then makes the
            // header row tall enough for the wrapped captions.
            grid.Styles.Fixed.WordWrap = true;

            // Clearing these flags leaves frozen cells without their own fore and back colors, so
            // they take the colors of the style they inherit from.
            grid.Styles.Frozen.DefinedElements &= ~StyleElementFlags.ForeColor;
            grid.Styles.Frozen.DefinedElements &= ~StyleElementFlags.BackColor;

            grid.Styles.Normal.Border.Style = C1.Win.C1FlexGrid.BorderStyleEnum.Dotted;
            grid.Styles.Normal.ForeColor = Color.Black;
            // Normal cells get a light gray background, which lets the white editable style below
            // mark the cells a user can type into.
            grid.Styles.Normal.BackColor = Color.WhiteSmoke;
            grid.Styles.EmptyArea.BackColor = Color.White;
            grid.Tree.Style = TreeStyleFlags.Symbols;
            grid.Tree.Indent = 16;

            int col = this.grid.Cols[colGesellschafter].Index +
                this.grid.Cols[colTaetigkeitsverguetung].Index +
                this.grid.Cols[colTantieme].Index +
                this.grid.Cols[colDarlehensverzinsung].Index +
                this.grid.Cols[colGebrauchsueberlassung].Index +
                this.grid.Cols[colSonstigeVerguetung].Index +
                this.grid.Cols[colQuote].Index +
                this.grid.Cols[colRestverteilung].Index +
                this.grid.Cols[colAnteileAnRuecklVeraend].Index +
                this.grid.Cols[colAnteilAmRestlJahresBilanzErg].Index +
                this.grid.Cols[colErgebnisanteilGesamt].Index;
            // Bold copy of Normal, used only for the sum row that Display adds.
            var sumStyle = this.grid.Styles.Add(styleSumme, this.grid.Styles.Normal);
            sumStyle.Font = new Font(grid.Styles.Normal.Font, FontStyle.Bold);
            
            // Applied per cell in Display to every partner cell whose column allows editing.
            var editableStyle = this.grid.Styles.Add(styleEditable, this.grid.Styles.Normal);
            editableStyle.BackColor = Color.White;

            this.grid.AutoSizeRow(0);
        }
        /// <summary>
        /// Instance field initializers run before the constructor body, so these style names are
        /// already set when the constructor registers the styles, even though they are declared
        /// below it.
        /// </summary>
        readonly string styleSumme = "StyleSumme";
        readonly string styleEditable = "StyleEditable"; 

        #endregion

        #region Properties

        /// <summary>
        /// Gibt den aktuellen Mandanten zurück.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GewMandant Mandant
        {
            // Null when nothing is displayed.
            get { return mandant; }
        }

        /// <summary>
        /// Gibt die aktuell selektierte Zeile wieder.
        /// </summary>
        internal GewVerteilung CurrentGewinnverteilung
        {
            get
            {
                // Row is -1 when there is no selection. Display leaves the grid in that state
                // after building the rows.
                if (this.grid.Row < 0)
                    return null;

                // Spacer rows have no UserData, so the cast yields null for them.
                GewVerteilung gew = this.grid.Rows[this.grid.Row].UserData as GewVerteilung;
                // The sum row is excluded, so the context menu and the accounts window only ever
                // act on a partner's row.
                if (gew != null && this.IsSumme(gew))
                    return null;

                return gew;
            }
        }

        #endregion

        #region Überschriebene Methoden

        /// <summary>
        /// Wird aufgerufen wenn die Schriftart geändert wird
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFontChanged(EventArgs e)
        {
            // Swaps only the font family of styles that define their own font, keeping each
            // style's size and style. For example, the bold sum style stays bold.
            base.OnFontChanged(e);

            //CellStyles aktualisieren
            foreach (CellStyle style in this.grid.Styles)
            {
                if ((style.DefinedElements & StyleElementFlags.Font) != 0)
                {
                    if (this.Font.Name != style.Font.Name)
                        style.Font = new Font(this.Font.Name, style.Font.Size, style.Font.Style);
                }
            }

            // The header row is resized again because wrapped captions change height with the
            // font. This only runs while the grid still exists and has its single fixed row.
            if (!grid.IsDisposed && grid.Rows.Fixed == 1)
                this.grid.AutoSizeRow(0);
        }        

        #endregion

        #region Methoden

        /// <summary>
        /// Leert die Tabelle, das zu verteilende Mandantvermögen, usw.
        /// </summary>
        public void Clear()
        {
            // The accounts window was created for the current client, so it is closed before that
            // client is dropped.
            this.CloseFormKonten();

            // Setting the count to the fixed count removes every data row but keeps the header
            // row.
            this.grid.Rows.Count = this.grid.Rows.Fixed;
            this.mandant = null;
            // With mandant now null, this resets the labels to zero and the neutral title.
            this.SetBilanzergebnis();
        }

        /// <summary>
        /// Stellt eine Gewinnverteilung dar.
        /// </summary>
        /// <param name="mandant"></param>
        public void Display(GewMandant mandant)
        {
            // A null client throws; use Clear to show an empty control.
            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }

            // The order matters. Clear first removes the old rows and window, then the new client
            // is stored, rows are built from it, and the labels are computed last from its totals.
            this.Clear();
            this.mandant = mandant;
            this.Display();
            this.SetBilanzergebnis();
        }

        /// <summary>
        /// Stellt eine Gewinnverteilung dar.
        /// </summary>
        private void Display()
        {
            const int rowHeight = 22;
            const int rowHeightEmpty = 3;

            // Turning Redraw off suppresses painting while rows are added. It also makes
            // grid_AfterSelChange return early, so the rebuild raises no SelectionChanged and does
            // not touch the accounts window.
            this.grid.Redraw = false;

            //Row 0 Abstand
            Row rEmpty = this.grid.Rows.Add();
            // The spacer row has no UserData. The paint, edit and border code therefore skip it,
            // and the partner block gets its own top border.
            rEmpty.AllowEditing = false;
            rEmpty.IsNode = true;
            rEmpty.Node.Level = 0;
            rEmpty.Height = rowHeightEmpty;
            rEmpty.Style = this.grid.Styles.EmptyArea;

            //Zeilen fuer Gesellschafter
            foreach (GewVerteilung gesVertlg in this.mandant.Gesellschafter)
            {
                Row r = this.grid.Rows.Add();
                // Editing is allowed per row here, but only columns that allow editing in the
                // designer layout are styled as editable. SetData further limits which columns are
                // written.
                r.AllowEditing = true;
                // This link to the model is how every handler finds the partner for a row.
                r.UserData = gesVertlg;

                r.IsNode = true;
                r.Node.Level = 0;
                r.Height = rowHeight;

                foreach (C1.Win.C1FlexGrid.Column column in this.grid.Cols)
                {
                    if (column.AllowEditing)
                        this.grid.SetCellStyle(r.Index, column.Index, this.grid.Styles[styleEditable]);
                }                    
            }

            //Summenzeile
            Row sumEmpty = this.grid.Rows.Add();
            // Second spacer, separating the partner block from the sum row so each is framed
            // separately by DrawBorder.
            sumEmpty.AllowEditing = false;
            sumEmpty.IsNode = true;
            sumEmpty.Node.Level = 0;
            sumEmpty.Height = rowHeightEmpty;
            sumEmpty.Style = this.grid.Styles.EmptyArea;

            //Zeile für Summe
            Row r2 = this.grid.Rows.Add();
            // The sum row is read-only. Its UserData is the client's Summe object, which GetData
            // labels "Summe" because IsSumme is true for it.
            r2.AllowEditing = false;
            r2.UserData = this.mandant.Summe;

            r2.IsNode = true;
            r2.Node.Level = 0;
            r2.Height = rowHeight;

            r2.Style = this.grid.Styles[styleSumme];

            // Redraw is switched back on before the selection is cleared, so the grid paints the
            // new rows.
            this.grid.Redraw = true;

            // Row -1 leaves no partner selected, so CurrentGewinnverteilung returns null until the
            // user picks a row.
            this.grid.Select(-1, this.grid.Col);
        }

        /// <summary>
        /// Stellt Abschlußwerte (Bilanzergebnis, noch zu verteilen) dar.
        /// </summary>
        private void SetBilanzergebnis()
        {
            // Without a client, both amounts show as zero formatted with N2, and the title goes
            // back to the neutral "Ergebnis".
            if (this.mandant == null)
            {
                this.bilanzErgebnisLb.Text = 0.00.ToString("N2");
                this.nochVerteilenLb.Text = 0.00.ToString("N2");
                this.bilanzErgebnisTitleLb.Text = "Ergebnis";
                this.bilanzErgebnisLb.ForeColor = Color.Black;

                return;
            }
            
            // The sum row's total result share is the amount already assigned to partners.
            decimal rest = this.mandant.Summe.ErgebnisanteilGesamt;

            // N2 uses the current culture, so 12345.6 shows as "12.345,60" under a German culture.
            this.bilanzErgebnisLb.Text = this.mandant.Bilanzergebnis.ToString("N2");

            // A negative result is titled "Verlust" and shown in red; zero or more is titled
            // "Gewinn".
            if (this.mandant.Bilanzergebnis < 0)
            {
                this.bilanzErgebnisTitleLb.Text = "Verlust";
                this.bilanzErgebnisLb.ForeColor = Color.Red;
            }
            else
            {
                this.bilanzErgebnisTitleLb.Text = "Gewinn";
                this.bilanzErgebnisLb.ForeColor = Color.Black;
            }

            // Remainder = balance result minus assigned total. For example, 100,000 with 80,000
            // assigned shows 20,000.00, and assigning 110,000 shows -10,000.00.
            this.nochVerteilenLb.Text = (this.mandant.Bilanzergebnis - rest).ToString("N2");
        }

        /// <summary>
        /// Schließt das Fenster Konten.
        /// </summary>
        public void CloseFormKonten()
        {
            // A disposed window is not closed again. Either way the field is reset, so the next
            // ShowFormKonten creates a new window.
            if (this.kontenForm != null && !this.kontenForm.IsDisposed)
            {
                this.kontenForm.Close();
            }

            this.kontenForm = null;
        }

        /// <summary>
        /// Zeigt das Fenster Konten an.
        /// </summary>
        private void ShowFormKonten(GewVerteilung gew, GewinnverteilungFelder feld, bool onlyIfVisible)
        {
            // A null row throws. Without a client, or on the sum row, nothing happens.
            if (gew == null)
                throw new ArgumentNullException("gew");
            if (this.mandant == null)
                return;
            if (this.IsSumme(gew))
                return;

            if (this.kontenForm == null || this.kontenForm.IsDisposed)
            {
                // When only following the selection, a closed window stays closed. Only the
                // context menu entry opens one.
                if (onlyIfVisible)
                    return;

                // The window is bound to the current client. Its three events are wired here once
                // per window, and Clear closes it when the client changes.
                this.kontenForm = new GewinnverteilungKontenForm(this.mandant);
                this.kontenForm.KontenChanged += new EventHandler(kontenForm_KontenChanged);
                this.kontenForm.AddKonten += new EventHandler<AddKontenEventArgs>(kontenForm_AddKonten);
                this.kontenForm.RemoveKonten += new EventHandler<RemoveKontenEventArgs>(kontenForm_RemoveKonten);

                // Shown modeless with this control's window as owner, so the grid stays usable
                // while it is open.
                kontenForm.Show(this);
            }
            else
            {
                // An open window is raised only on an explicit menu request; a selection change
                // just updates its content.
                if (!onlyIfVisible)
                    this.kontenForm.BringToFront();
            }

            string header = "Gewinnverteilung: ";
            // The caption is the partner number, with " - " and the full name when a person is
            // linked. The field's description text from the enum is appended in parentheses.
            if(gew.Gesellschafter != null)
                header += gew.Gesellschafter.Person != null ? gew.Gesellschafter.Nummer + " - " + gew.Gesellschafter.Person.GetFullName() : gew.Gesellschafter.Nummer;

            DescriptiveEnumConverter gewFeld = new DescriptiveEnumConverter(typeof(GewinnverteilungFelder));
            header += " (" + gewFeld.ConvertToString(feld) + ")";

            this.kontenForm.Display(header, gew, feld);
        }

        /// <summary>
        /// Re-raised as this control's RemoveKonten event with the same arguments, so the host
        /// handles the change.
        /// </summary>
        void kontenForm_RemoveKonten(object sender, RemoveKontenEventArgs e)
        {
            this.OnRemoveKonten(e);
        }

        /// <summary>
        /// Re-raised as this control's AddKonten event with the same arguments.
        /// </summary>
        void kontenForm_AddKonten(object sender, AddKontenEventArgs e)
        {
            this.OnAddKonten(e);
        }

        /// <summary>
        /// Account changes alter model values. Repainting redraws every cell from the model through
        /// GetData, and the labels are recomputed.
        /// </summary>
        void kontenForm_KontenChanged(object sender, EventArgs e)
        {
            this.grid.Invalidate();
            this.SetBilanzergebnis();
        }

        #endregion

        #region Ereignisverarbeitungsmethoden

        /// <summary>
        /// Opens or raises the accounts window for the current cell. Nothing happens on the sum
        /// row, a spacer, or when no row is selected.
        /// </summary>
        private void kontenStripMenu_Click(object sender, EventArgs e)
        {
            GewVerteilung gew = this.CurrentGewinnverteilung;
            if (gew == null)
                return;

            object data;
            string formatted;
            bool userEdit, importStammdatenBetrag, importStammdatenProzent;
            GewinnverteilungFelder feld;            
            // GetData is used here only to map the column to its field. Columns whose field is
            // None (partner name, residual distribution, total share) never open the window.
            if (this.GetData(gew, this.grid.Cols[this.grid.Col].Name, out data, out formatted, out userEdit, out importStammdatenBetrag, out importStammdatenProzent, out feld))
            {
                if (feld != GewinnverteilungFelder.None)
                    this.ShowFormKonten(gew, feld, false);
            }
        }

        /// <summary>
        /// Takes the stored master-data amount into the clicked fee field of the selected partner.
        /// </summary>
        private void importStammdatenBetragStripMenu_Click(object sender, EventArgs e)
        {
            this.ImportStammdatenwert(GewStammdatenImport.Betrag);
        }

        /// <summary>
        /// Takes the master-data percentage into the clicked fee field of the selected partner.
        /// </summary>
        private void importStammdatenProzentStripMenu_Click(object sender, EventArgs e)
        {
            this.ImportStammdatenwert(GewStammdatenImport.Prozentsatz);
        }

        /// <summary>
        /// Importiert Stammdatenwerte
        /// </summary>
        private void ImportStammdatenwert(GewStammdatenImport import)
        {
            GewVerteilung gew = this.CurrentGewinnverteilung;
            if (gew == null)
                return;

            // The current column is the right-clicked one, because grid_MouseDown moves the
            // selection there before the menu opens.
            GewinnverteilungFelder feld = this.GetClickedGewinnverteilungFeld();

            // Only the five fee fields can be imported, the same set contextMenuStrip_Opening
            // enables. Every other column returns without a repaint.
            switch (feld)
            {
                case GewinnverteilungFelder.Taetigkeitsverguetung:
                case GewinnverteilungFelder.Tantieme:
                case GewinnverteilungFelder.Darlehensverzinsung:
                case GewinnverteilungFelder.Gebrauchsueberlassung:
                case GewinnverteilungFelder.SonstigeVerguetung:
                    // Uses the client's reference date for the master-data lookup. Any import kind
                    // other than Prozentsatz is passed on as Betrag.
                    gew.SetStammdatenwert(feld, this.mandant.Stichtag, import == GewStammdatenImport.Prozentsatz ? GewStammdatenImport.Prozentsatz : GewStammdatenImport.Betrag);
                    break;
                default:
                    return;
            }

            // The model changed outside the grid, so the cells and labels are redrawn from it.
            this.grid.Invalidate();
            this.SetBilanzergebnis();
        }

        /// <summary>
        /// Rechtkslick-Grid: Ermittelt das geklickte Feld der Gewinnverteilung
        /// </summary>
        private GewinnverteilungFelder GetClickedGewinnverteilungFeld()
        {
            // Same mapping as the field output of GetData for these columns; both must be changed
            // together. Partner name, residual distribution and total share map to None.
            switch (this.grid.Cols[this.grid.Col].Name)
            {               
                case colTaetigkeitsverguetung:
                    return GewinnverteilungFelder.Taetigkeitsverguetung;
                case colTantieme:
                    return GewinnverteilungFelder.Tantieme;
                case colDarlehensverzinsung:
                    return GewinnverteilungFelder.Darlehensverzinsung;
                case colGebrauchsueberlassung:
                    return GewinnverteilungFelder.Gebrauchsueberlassung;
                case colSonstigeVerguetung:
                    return GewinnverteilungFelder.SonstigeVerguetung;
                case colQuote:
                    return GewinnverteilungFelder.Quote;
                case colAnteileAnRuecklVeraend:
                    return GewinnverteilungFelder.AnteileAnRuecklVeraend;
                case colAnteilAmRestlJahresBilanzErg:
                    return GewinnverteilungFelder.AnteilAmRestlJahresBilanzErg;
                default:
                    return GewinnverteilungFelder.None;
            }
        }
        /// <summary>
        /// Kontextmenü wird geöffnet
        /// </summary>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The import entries are enabled only for the five fee columns. "Kontenzuordnung"
            // stays enabled, and its click handler ignores columns without a field.
            GewinnverteilungFelder feld = this.GetClickedGewinnverteilungFeld();
            switch (feld)
            {
                case GewinnverteilungFelder.Taetigkeitsverguetung:
                case GewinnverteilungFelder.Tantieme:
                case GewinnverteilungFelder.Darlehensverzinsung:
                case GewinnverteilungFelder.Gebrauchsueberlassung:
                case GewinnverteilungFelder.SonstigeVerguetung:
                    this.importStammdatenBetragStripMenu.Enabled = true;
                    this.importStammdatenProzentStripMenu.Enabled = true;
                    break;
                default:
                    this.importStammdatenBetragStripMenu.Enabled = false;
                    this.importStammdatenProzentStripMenu.Enabled = false;
                    break;
            }
        }

        private void grid_Click(object sender, EventArgs e)
        {
        }

        private void grid_MouseDown(object sender, MouseEventArgs e)
        {
            // Acts only when the grid's ReselectWithRightMouse is set and the right button is
            // pressed.
            if (this.grid.ReselectWithRightMouse && e.Button == MouseButtons.Right)
            {
                // MouseCol is -1 outside any column.
                int mouseCol = this.grid.MouseCol;

                //rechte Maustaste selektiert die Zelle unter dem Mauszeiger immer neu
                if (mouseCol > (this.grid.Cols.Fixed - 1) && this.grid.Col != mouseCol && this.grid.ColSel == this.grid.Col)
                    this.grid.Col = mouseCol;
            }
        }

        private void grid_AfterSelChange(object sender, RangeEventArgs e)
        {
            // Skips selection changes while Display rebuilds the rows with Redraw off.
            if (!this.grid.Redraw)
                return;

            // Hosts are told of every selection change, including moves onto spacer rows or the
            // sum row.
            this.OnSelectionChanged(EventArgs.Empty);

            if (this.grid.Row < 0 || this.grid.Col < 0)
                return;

            if (this.mandant == null)
                return;

            GewVerteilung gew = this.CurrentGewinnverteilung;
            if (gew == null)
                return;

            object data;
            string formatted;
            bool userEdit, importStammdatenBetrag,importStammdatenProzent;
            GewinnverteilungFelder feld;
            if (this.GetData(gew, this.grid.Cols[this.grid.Col].Name, out data, out formatted, out userEdit, out importStammdatenBetrag, out importStammdatenProzent, out feld))
            {
                // Keeps an already open accounts window on the selected partner and field. It
                // never opens a new one.
                if (feld != GewinnverteilungFelder.None)
                    this.ShowFormKonten(gew, feld, true);
            }
        }

        private void grid_BeforeEdit(object sender, RowColEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0)
                return;

            // Spacer rows carry no model and are left to the grid.
            GewVerteilung gew = this.grid.Rows[e.Row].UserData as GewVerteilung;
            if (gew == null)
                return;

            object data;
            string formatted;
            bool userEdit, importStammdatenBetrag, importStammdatenProzent;
            GewinnverteilungFelder feld;
            // The raw value, not the formatted text, is placed in the cell, so the editor starts
            // from a plain number. For example, a quote of 0.25 is edited as 25.
            if (this.GetData(gew, this.grid.Cols[e.Col].Name, out data, out formatted, out userEdit, out importStammdatenBetrag, out importStammdatenProzent, out feld))
                this.grid.SetData(e.Row, e.Col, data);
        }

        private void grid_AfterEdit(object sender, RowColEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0)
                return;

            GewVerteilung gew = this.grid.Rows[e.Row].UserData as GewVerteilung;
            if (gew == null)
                return;

            // Reads what the editor left in the cell and writes it to the model. SetData returns
            // false for read-only columns, and then nothing is redrawn.
            if (this.SetData(gew, this.grid.Cols[e.Col].Name, this.grid.GetData(e.Row, e.Col)))
            {
                this.grid.Invalidate();
                this.SetBilanzergebnis();
            }
        }

        private void grid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0)
                return;

            // Rows without a model, such as the header and spacers, return before drawing and keep
            // the grid's default painting.
            GewVerteilung gew = this.grid.Rows[e.Row].UserData as GewVerteilung;
            if (gew == null)
                return;
            
            object data;
            string formatted;
            bool userEdit, importStammdatenBetrag, importStammdatenProzent;
            GewinnverteilungFelder feld;
            if (this.GetData(gew, this.grid.Cols[e.Col].Name, out data, out formatted, out userEdit, out importStammdatenBetrag, out importStammdatenProzent, out feld))
            {
                // Display text always comes from the model through GetData, never from the cell's
                // own data.
                e.Text = formatted;

                // Only one icon is shown. Amount import wins over percent import, which wins over
                // a manual edit. The sum row never gets one, because GetData clears the flags
                // there.
                if (importStammdatenBetrag)                
                    e.Image = this.imageImportStammdatenEur;                
                else if (importStammdatenProzent)
                    e.Image = this.imageImportStammdatenProz;
                else if (userEdit)
                    e.Image = this.imageUserEdit;
            }

            // The quote total is red when it lies outside 0 to 1. For example, a total of 1.1,
            // drawn as "110,0000 %", turns red; 1.0 stays black.
            if (e.Col == this.grid.Cols[colQuote].Index && gew == mandant.Summe)
            {
                if (mandant.Summe.Quote < 0 || mandant.Summe.Quote > 1)
                    e.Style.ForeColor = System.Drawing.Color.Red;
                else
                    e.Style.ForeColor = System.Drawing.Color.Black;
            }

            // The cell is drawn first so the frame lines are painted on top of it.
            e.DrawCell();
            this.DrawBorder(grid, e, gew);
        }

        /// <summary>
        /// Frames each block of adjacent model rows. A top line is drawn where the nearest visible
        /// row above has no model, a bottom line where the row below has none, plus left and right
        /// lines on the outer columns.
        /// </summary>
        private void DrawBorder(C1FlexGrid grid, OwnerDrawCellEventArgs e, GewVerteilung current)
        {
            Color borderColor = Color.DarkGray;
            Color borderColorSmall = Color.Gray;
            // The offsets pull lines one pixel into the cell, because Bounds.Right and
            // Bounds.Bottom lie just outside it.
            int borderOverlapX = 1;
            int borderOverlapXShorter = 1;
            int borderOverlapTop = 0;
            int borderOverlapBottom = 1;

            GewVerteilung prev = null;
            // Stops before row 0, so the header row never counts as a neighbour. For example, with
            // header 0, spacer 1, partners 2–4, spacer 5 and sum 6, row 2 sees spacer 1 and gets a
            // top line.
            for (int i = e.Row - 1; i > 0; i--)
            {
                if (grid.Rows[i].Visible)
                {
                    prev = grid.Rows[i].UserData as GewVerteilung;
                    break;
                }
            }

            GewVerteilung next = null;
            // Row 4 sees spacer 5 and gets a bottom line. Row 6 has a spacer above and nothing
            // below, so it is framed on all sides.
            for (int i = e.Row + 1; i < grid.Rows.Count; i++)
            {
                if (grid.Rows[i].Visible)
                {
                    next = grid.Rows[i].UserData as GewVerteilung;
                    break;
                }
            }

            // These record whether horizontal lines were drawn, so the vertical lines end at them
            // instead of running past the frame.
            bool topDone = false;
            bool bottomDone = false;
            if (prev == null)
            {
                topDone = true;
                using (Pen thinpen = new Pen(borderColor))
                {
                    Point pt1 = new Point((e.Col == 0) ? e.Bounds.X + borderOverlapX : e.Bounds.X, e.Bounds.Y + borderOverlapTop);
                    Point pt2 = new Point((e.Col == grid.Cols.Count - 1) ? e.Bounds.Right - borderOverlapXShorter : e.Bounds.Right, e.Bounds.Y + borderOverlapTop);
                    e.Graphics.DrawLine(thinpen, pt1, pt2);
                }
            }

            if (next == null)
            {
                bottomDone = true;
                using (Pen thinpen = new Pen(borderColor))
                {
                    Point pt1 = new Point((e.Col == 0) ? e.Bounds.X + borderOverlapX : e.Bounds.X, e.Bounds.Bottom - borderOverlapBottom);
                    Point pt2 = new Point((e.Col == grid.Cols.Count - 1) ? e.Bounds.Right - borderOverlapXShorter : e.Bounds.Right, e.Bounds.Bottom - borderOverlapBottom);
                    e.Graphics.DrawLine(thinpen, pt1, pt2);
                }
            }

            if (e.Col == 0)
            {
                using (Pen thinpen = new Pen(borderColor))
                {
                    Point pt1 = new Point(e.Bounds.X + borderOverlapX, (!topDone) ? e.Bounds.Y : e.Bounds.Y + borderOverlapTop);
                    Point pt2 = new Point(e.Bounds.X + borderOverlapX, (!bottomDone) ? e.Bounds.Bottom : e.Bounds.Bottom - borderOverlapBottom);
                    e.Graphics.DrawLine(thinpen, pt1, pt2);
                }
            }

            if (e.Col == grid.Cols.Count - 1)
            {
                using (Pen thinpen = new Pen(borderColor))
                {
                    Point pt1 = new Point(e.Bounds.Right - borderOverlapXShorter, (!topDone) ? e.Bounds.Y : e.Bounds.Y + borderOverlapTop);
                    Point pt2 = new Point(e.Bounds.Right - borderOverlapXShorter, (!bottomDone) ? e.Bounds.Bottom : e.Bounds.Bottom - borderOverlapBottom);
                    e.Graphics.DrawLine(thinpen, pt1, pt2);
                }
            }
        }

        /// <summary>
        /// Ermittelt werte für Zelle
        /// </summary>
        private bool GetData(GewVerteilung gew, string propertyName, out object data, out string formatted, out bool userEdit, out bool importStammdatenBetrag, out bool importStammdatenProzent, out GewinnverteilungFelder feld)
        {
            // Concatenating a null name gives an empty string, so an unnamed column falls into the
            // default case instead of failing in the switch.
            propertyName = "" + propertyName + "";

            // On the sum row every flag is false, so totals never carry an edit or import icon.
            bool isSum = this.IsSumme(gew);

            switch (propertyName)
            {
                case colGesellschafter:                   
                    // The sum row is labelled "Summe". A partner row shows its number, with " - "
                    // and the full name when a person is linked.
                    string gesVrl = isSum ? "Summe" : gew.Gesellschafter.Person != null ? gew.Gesellschafter.Nummer + " - " + gew.Gesellschafter.Person.GetFullName() : gew.Gesellschafter.Nummer.ToString();
                    data = gesVrl;
                    formatted = gesVrl;
                    feld = GewinnverteilungFelder.None;
                    userEdit = false;
                    importStammdatenBetrag = false;
                    importStammdatenProzent = false;
                    return true;
                case colTaetigkeitsverguetung:
                    data = gew.Taetigkeitsverguetung;
                    formatted = gew.Taetigkeitsverguetung.ToString("N2");
                    feld = GewinnverteilungFelder.Taetigkeitsverguetung;
                    // Each flag tests this field's bit in the model's bit set. For example, a
                    // UserEdit set containing Tantieme makes the pen icon appear only in the
                    // Tantieme column.
                    userEdit = !isSum && (gew.UserEdit & feld) != 0;
                    importStammdatenBetrag = !isSum && (gew.BetraegeAusStammdaten & feld) != 0;
                    importStammdatenProzent = !isSum && (gew.ProzenteAusStammdaten & feld) != 0;
                    return true;
                case colTantieme:
                    data = gew.Tantieme;
                    formatted = gew.Tantieme.ToString("N2");
                    feld = GewinnverteilungFelder.Tantieme;
                    userEdit = !isSum && (gew.UserEdit & feld) != 0;
                    importStammdatenBetrag = !isSum && (gew.BetraegeAusStammdaten & feld) != 0;
                    importStammdatenProzent = !isSum && (gew.ProzenteAusStammdaten & feld) != 0;
                    return true;
                case colDarlehensverzinsung:
                    data = gew.Darlehensverzinsung;
                    formatted = gew.Darlehensverzinsung.ToString("N2");
                    feld = GewinnverteilungFelder.Darlehensverzinsung;
                    userEdit = !isSum && (gew.UserEdit & feld) != 0;
                    importStammdatenBetrag = !isSum && (gew.BetraegeAusStammdaten & feld) != 0;
                    importStammdatenProzent = !isSum && (gew.ProzenteAusStammdaten & feld) != 0;
                    return true;
                case colGebrauchsueberlassung:
                    data = gew.Gebrauchsueberlassung;
                    formatted = gew.Gebrauchsueberlassung.ToString("N2");
                    feld = GewinnverteilungFelder.Gebrauchsueberlassung;
                    userEdit = !isSum && (gew.UserEdit & feld) != 0;
                    importStammdatenBetrag = !isSum && (gew.BetraegeAusStammdaten & feld) != 0;
                    importStammdatenProzent = !isSum && (gew.ProzenteAusStammdaten & feld) != 0;
                    return true;
                case colSonstigeVerguetung:
                    data = gew.SonstigeVerguetung;
                    formatted = gew.SonstigeVerguetung.ToString("N2");
                    feld = GewinnverteilungFelder.SonstigeVerguetung;
                    userEdit = !isSum && (gew.UserEdit & feld) != 0;
                    importStammdatenBetrag = !isSum && (gew.BetraegeAusStammdaten & feld) != 0;
                    importStammdatenProzent = !isSum && (gew.ProzenteAusStammdaten & feld) != 0;
                    return true;
                case colQuote:
                    // The quote is stored as a fraction and shown as a percent with four decimals.
                    // For example, 0.125 becomes 12.5 and "12,5000 %" under a German culture.
                    data = gew.Quote * 100;
                    formatted = (gew.Quote * 100).ToString("N4") + " %";
                    feld = GewinnverteilungFelder.Quote;
                    userEdit = !isSum && (gew.UserEdit & feld) != 0;
                    // Quotes cannot be imported from master data, so both import flags stay false.
                    importStammdatenBetrag = false;
                    importStammdatenProzent = false;
                    return true;
                case colRestverteilung:
                    data = gew.Restverteilung;
                    formatted = gew.Restverteilung.ToString("N2");
                    // Field None marks the residual distribution as read-only: SetData has no case
                    // for it, and no accounts window opens for it.
                    feld = GewinnverteilungFelder.None;
                    userEdit = false;
                    importStammdatenBetrag = false;
                    importStammdatenProzent = false;
                    return true;
                case colAnteileAnRuecklVeraend:
                    data = gew.AnteileAnRuecklVeraend;
                    formatted = gew.AnteileAnRuecklVeraend.ToString("N2");
                    feld = GewinnverteilungFelder.AnteileAnRuecklVeraend;
                    userEdit = !isSum && (gew.UserEdit & feld) != 0;
                    importStammdatenBetrag = false;
                    importStammdatenProzent = false;
                    return true;
                case colAnteilAmRestlJahresBilanzErg:
                    data = gew.AnteilAmRestlJahresBilanzErg;
                    formatted = gew.AnteilAmRestlJahresBilanzErg.ToString("N2");
                    feld = GewinnverteilungFelder.AnteilAmRestlJahresBilanzErg;
                    userEdit = !isSum && (gew.UserEdit & feld) != 0;
                    importStammdatenBetrag = false;
                    importStammdatenProzent = false;
                    return true;
                case colErgebnisanteilGesamt:
                    data = gew.ErgebnisanteilGesamt;
                    formatted = gew.ErgebnisanteilGesamt.ToString("N2");
                    // The total share is read-only like the residual distribution.
                    // SetBilanzergebnis reads the sum row's value of this property for the
                    // remainder.
                    feld = GewinnverteilungFelder.None;
                    userEdit = false;
                    importStammdatenBetrag = false;
                    importStammdatenProzent = false;
                    return true;
                // Unknown columns return false with empty outputs. Every caller checks the result
                // before using them.
                default:
                    data = null;
                    formatted = null;
                    feld = GewinnverteilungFelder.None;
                    userEdit = false;
                    importStammdatenBetrag = false;
                    importStammdatenProzent = false;
                    return false;
            }
        }

        /// <summary>
        /// Setzt werte für Zelle
        /// </summary>
        private bool SetData(GewVerteilung gew, string propertyName, object data)
        {
            propertyName = "" + propertyName + "";

            // The value is accepted as a decimal or as text. The text has the percent sign removed
            // and is parsed with the current culture. Empty or unparsable text leaves the value
            // null.
            decimal? value = null;
            if (data is decimal)
                value = (decimal)data;
            else if (data is decimal?)
                value = (decimal?)data;
            else if (data is string && !string.IsNullOrEmpty((string)data))
            {
                // For example, "12,5 %" becomes "12,5", which parses to 12.5 under a German
                // culture.
                data = ((string)data).Replace("%", string.Empty);
                data = ((string)data).Trim();

                decimal d;
                if (decimal.TryParse(((string)data).Trim(), out d))
                    value = d;
            }

            switch (propertyName)
            {
                case colTaetigkeitsverguetung:
                    // A cleared or unparsable entry does not store zero. It asks the model to
                    // recalculate the field.
                    if (value == null)
                        gew.RecalcValue(GewinnverteilungFelder.Taetigkeitsverguetung);
                    else
                    {
                        // A typed amount replaces an imported one. Both import bits are cleared,
                        // so the import icons disappear from this cell.
                        gew.BetraegeAusStammdaten &= ~GewinnverteilungFelder.Taetigkeitsverguetung;
                        gew.ProzenteAusStammdaten &= ~GewinnverteilungFelder.Taetigkeitsverguetung;
                        gew.Taetigkeitsverguetung = value.Value;
                    }
                    return true;
                case colTantieme:
                    if (value == null)
                        gew.RecalcValue(GewinnverteilungFelder.Tantieme);
                    else
                    {
                        gew.BetraegeAusStammdaten &= ~GewinnverteilungFelder.Tantieme;
                        gew.ProzenteAusStammdaten &= ~GewinnverteilungFelder.Tantieme;
                        gew.Tantieme = value.Value;
                    }
                    return true;
                case colDarlehensverzinsung:
                    if (value == null)
                        gew.RecalcValue(GewinnverteilungFelder.Darlehensverzinsung);
                    else
                    {
                        gew.BetraegeAusStammdaten &= ~GewinnverteilungFelder.Darlehensverzinsung;
                        gew.ProzenteAusStammdaten &= ~GewinnverteilungFelder.Darlehensverzinsung;
                        gew.Darlehensverzinsung = value.Value;
                    }
                    return true;
                case colGebrauchsueberlassung:
                    if (value == null)
                        gew.RecalcValue(GewinnverteilungFelder.Gebrauchsueberlassung);
                    else
                    {
                        gew.BetraegeAusStammdaten &= ~GewinnverteilungFelder.Gebrauchsueberlassung;
                        gew.ProzenteAusStammdaten &= ~GewinnverteilungFelder.Gebrauchsueberlassung;
                        gew.Gebrauchsueberlassung = value.Value;
                    }
                    return true;
                case colSonstigeVerguetung:
                    if (value == null)
                        gew.RecalcValue(GewinnverteilungFelder.SonstigeVerguetung);
                    else
                    {
                        gew.BetraegeAusStammdaten &= ~GewinnverteilungFelder.SonstigeVerguetung;
                        gew.ProzenteAusStammdaten &= ~GewinnverteilungFelder.SonstigeVerguetung;
                        gew.SonstigeVerguetung = value.Value;
                    }
                    return true;
                case colQuote:
                    if (value == null)
                        gew.RecalcValue(GewinnverteilungFelder.Quote);
                    else
                        gew.Quote = value.Value / 100;
                    return true;
                case colAnteileAnRuecklVeraend:
                    if (value == null)
                        gew.RecalcValue(GewinnverteilungFelder.AnteileAnRuecklVeraend);
                    else
                        gew.AnteileAnRuecklVeraend = value.Value;
                    return true;
                case colAnteilAmRestlJahresBilanzErg:
                    if (value == null)
                        gew.RecalcValue(GewinnverteilungFelder.AnteilAmRestlJahresBilanzErg);
                    else
                        gew.AnteilAmRestlJahresBilanzErg = value.Value;
                    return true;
                // The partner name, residual distribution and total share are not writable.
                // Returning false makes grid_AfterEdit skip the repaint.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gibt an, ob es sich bei der übergebenen Verteilung um die Summenzeile handelt.
        /// </summary>
        private bool IsSumme(GewVerteilung gew)
        {
            // A GesellschafterId of 0 marks the sum row. A partner row with id 0 would be treated
            // as totals: no icons, no accounts window, and no context-menu actions.
            return gew.GesellschafterId == 0;
        }

        /// <summary>
        /// Löst das Ereignis SelectionChanged aus.
        /// </summary>
        /// <param name="e"></param>
        private void OnSelectionChanged(EventArgs e)
        {
            // Handlers run synchronously on the UI thread during the selection change.
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Raised when the accounts window asks to add accounts. The host does the work with the
        /// given arguments.
        /// </summary>
        protected virtual void OnAddKonten(AddKontenEventArgs e)
        {
            if (this.AddKonten != null)
            {
                this.AddKonten(this, e);
            }
        }

        /// <summary>
        /// Raised when the accounts window asks to remove accounts.
        /// </summary>
        protected virtual void OnRemoveKonten(RemoveKontenEventArgs e)
        {
            if (this.RemoveKonten != null)
            {
                this.RemoveKonten(this, e);
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Entsorgt das Element.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clear closes the accounts window and drops the client before the designer
                // components are disposed.
                this.Clear();
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Komponentenentwicklung

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GewinnverteilungControl));
            this.panel1 = new Vallalia.Common.Controls.VisualStylePanel();
            this.nochVerteilenLb = new System.Windows.Forms.Label();
            this.nochVerteilenTitleLb = new System.Windows.Forms.Label();
            this.bilanzErgebnisLb = new System.Windows.Forms.Label();
            this.bilanzErgebnisTitleLb = new System.Windows.Forms.Label();
            this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.kontenStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.importStammdatenBetragStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.importStammdatenProzentStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.nochVerteilenLb);
            this.panel1.Controls.Add(this.nochVerteilenTitleLb);
            this.panel1.Controls.Add(this.bilanzErgebnisLb);
            this.panel1.Controls.Add(this.bilanzErgebnisTitleLb);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(3);
            this.panel1.Size = new System.Drawing.Size(1089, 46);
            this.panel1.TabIndex = 0;
            // 
            // nochVerteilenLb
            // 
            this.nochVerteilenLb.Location = new System.Drawing.Point(102, 26);
            this.nochVerteilenLb.Name = "nochVerteilenLb";
            this.nochVerteilenLb.Size = new System.Drawing.Size(89, 13);
            this.nochVerteilenLb.TabIndex = 3;
            this.nochVerteilenLb.Text = "0,00";
            this.nochVerteilenLb.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // nochVerteilenTitleLb
            // 
            this.nochVerteilenTitleLb.AutoSize = true;
            this.nochVerteilenTitleLb.Location = new System.Drawing.Point(6, 26);
            this.nochVerteilenTitleLb.Name = "nochVerteilenTitleLb";
            this.nochVerteilenTitleLb.Size = new System.Drawing.Size(90, 13);
            this.nochVerteilenTitleLb.TabIndex = 2;
            this.nochVerteilenTitleLb.Text = "Noch zu verteilen";
            // 
            // bilanzErgebnisLb
            // 
            this.bilanzErgebnisLb.Location = new System.Drawing.Point(102, 3);
            this.bilanzErgebnisLb.Name = "bilanzErgebnisLb";
            this.bilanzErgebnisLb.Size = new System.Drawing.Size(89, 13);
            this.bilanzErgebnisLb.TabIndex = 1;
            this.bilanzErgebnisLb.Text = "0,00";
            this.bilanzErgebnisLb.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // bilanzErgebnisTitleLb
            // 
            this.bilanzErgebnisTitleLb.AutoSize = true;
            this.bilanzErgebnisTitleLb.Location = new System.Drawing.Point(6, 3);
            this.bilanzErgebnisTitleLb.Name = "bilanzErgebnisTitleLb";
            this.bilanzErgebnisTitleLb.Size = new System.Drawing.Size(75, 13);
            this.bilanzErgebnisTitleLb.TabIndex = 0;
            this.bilanzErgebnisTitleLb.Text = "Bilanzergebnis";
            // 
            // grid
            // 
            this.grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Free;
            this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoResize = false;
            this.grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.ContextMenuStrip = this.contextMenuStrip;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.grid.Location = new System.Drawing.Point(0, 46);
            this.grid.Name = "grid";
            this.grid.ReselectWithRightMouse = true;
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.Rows.MinSize = 2;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.grid.Size = new System.Drawing.Size(1089, 369);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 1;
            this.grid.Tree.Column = 0;
            this.grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Lines | C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf;
            this.grid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.grid_AfterSelChange);
            this.grid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.grid_BeforeEdit);
            this.grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.grid_AfterEdit);
            this.grid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.grid_OwnerDrawCell);
            this.grid.Click += new System.EventHandler(this.grid_Click);
            this.grid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.grid_MouseDown);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.kontenStripMenu,
            this.importStammdatenBetragStripMenu,
            this.importStammdatenProzentStripMenu});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(261, 70);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // kontenStripMenu
            // 
            this.kontenStripMenu.Name = "kontenStripMenu";
            this.kontenStripMenu.Size = new System.Drawing.Size(260, 22);
            this.kontenStripMenu.Text = "Kontenzuordnung";
            this.kontenStripMenu.Click += new System.EventHandler(this.kontenStripMenu_Click);
            // 
            // importStammdatenBetragStripMenu
            // 
            this.importStammdatenBetragStripMenu.Name = "importStammdatenBetragStripMenu";
            this.importStammdatenBetragStripMenu.Size = new System.Drawing.Size(260, 22);
            this.importStammdatenBetragStripMenu.Text = "Übernahme aus Stammdaten (EUR)";
            this.importStammdatenBetragStripMenu.Click += new System.EventHandler(this.importStammdatenBetragStripMenu_Click);
            // 
            // importStammdatenProzentStripMenu
            // 
            this.importStammdatenProzentStripMenu.Name = "importStammdatenProzentStripMenu";
            this.importStammdatenProzentStripMenu.Size = new System.Drawing.Size(260, 22);
            this.importStammdatenProzentStripMenu.Text = "Übernahme aus Stammdaten (%)";
            this.importStammdatenProzentStripMenu.Click += new System.EventHandler(this.importStammdatenProzentStripMenu_Click);
            // 
            // GewinnverteilungControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Controls.Add(this.panel1);
            this.Name = "GewinnverteilungControl";
            this.Size = new System.Drawing.Size(1089, 415);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private Vallalia.Common.Controls.VisualStylePanel panel1;
        /// <summary>
        /// Columns come from the ColumnInfo resource. Owner-draw mode routes every cell through
        /// grid_OwnerDrawCell, and row selection mode selects whole rows.
        /// </summary>
        private Vallalia.Common.Controls.ProfessionalFlexGrid grid;
        /// <summary>
        /// Receives the balance result; its title label switches between "Gewinn" and "Verlust".
        /// </summary>
        private System.Windows.Forms.Label bilanzErgebnisLb;
        private System.Windows.Forms.Label bilanzErgebnisTitleLb;
        /// <summary>
        /// Shows the balance result minus the sum row's total share, as computed in
        /// SetBilanzergebnis.
        /// </summary>
        private System.Windows.Forms.Label nochVerteilenLb;
        private System.Windows.Forms.Label nochVerteilenTitleLb;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem kontenStripMenu;
        private System.Windows.Forms.ToolStripMenuItem importStammdatenBetragStripMenu;
        private System.Windows.Forms.ToolStripMenuItem importStammdatenProzentStripMenu;

        #endregion
    }
}

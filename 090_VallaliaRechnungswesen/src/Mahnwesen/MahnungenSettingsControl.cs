/*
 * A WinForms user control that edits one MahnParameter: a grid with one row per dunning level (1
 * to 4, Anwalt and an "alle" row), and a bottom panel with two checkboxes and a minimum-amount
 * text box bound through a BindingSource. DisplayMahnParameter is the entry point that swaps in a
 * parameter, rebuilds the six DisplaySettings row adapters and restyles the grid. Each adapter
 * maps the level-specific MahnParameter properties onto a fixed set of grid columns and turns the
 * parameter's change notifications into its own. When a calculation-relevant property changes, the
 * control restarts a 500 ms timer and raises RecalcReasonable once the changes pause.
 * EditableEinstellungen decides both which edits are cancelled and which cells are drawn silver.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;

namespace Vallalia.Rechnungswesen.Mahnwesen;

/// <summary>
/// The column and style fields are assigned in the constructor, so they exist only after
/// InitializeComponent has loaded the grid columns from the resources.
/// </summary>
internal class MahnungenSettingsControl : UserControl
{

    /// <summary>
    /// Das Ereignis wird ausgelöst wenn eine neu berechnung der Mahnungen sinnvoll wär
    /// </summary>
    [Description("Das Ereignis wird ausgelöst wenn eine neu berechnung der Mahnungen sinnvoll wär")]
    public event EventHandler? RecalcReasonable;

    /// <summary>
    /// Looked up by column name in the constructor; their Index values drive editability, styling
    /// and owner drawing, so renaming a column in grid.ColumnInfo breaks these lookups.
    /// </summary>
    readonly C1.Win.C1FlexGrid.Column colAusgewaehlt;
    readonly C1.Win.C1FlexGrid.Column colStufeBezeichnung;
    readonly C1.Win.C1FlexGrid.Column colMahnbriefId;
    readonly C1.Win.C1FlexGrid.Column colMitGebuehr;
    readonly C1.Win.C1FlexGrid.Column colGebuehr;
    readonly C1.Win.C1FlexGrid.Column colMitZinsen;
    readonly C1.Win.C1FlexGrid.Column colZinssatz;
    readonly C1.Win.C1FlexGrid.Column colIntervall;
    /// <summary>
    /// Both styles start from the Normal style with DefinedElements cleared; only styleNoEdit gets
    /// a silver background, which marks cells that EditableEinstellungen rejects.
    /// </summary>
    readonly C1.Win.C1FlexGrid.CellStyle styleEdit;
    readonly C1.Win.C1FlexGrid.CellStyle styleNoEdit;    
    /// <summary>
    /// The grid's data source; it holds the six DisplaySettings rows, which DisplayMahnParameter
    /// rebuilds on every call.
    /// </summary>
    readonly BindingListView<DisplaySettings> bindList;


    /// <summary>
    /// The order matters: InitializeComponent creates the grid and the binding source,
    /// CreateBindings needs the panel controls, the styles and column lookups need the grid, and
    /// DisplayMahnParameter needs bindList and the column fields.
    /// </summary>
    public MahnungenSettingsControl()
    {
        InitializeComponent();

        // Uses the system message box font instead of the designer default.
        Font = SystemFonts.MessageBoxFont;

        CreateBindings();

        // Styles are registered under fixed names in the grid's style collection, so the
        // constructor must run only once per grid.
        styleEdit = grid.Styles.Add("StyleEdit", grid.Styles.Normal);
        styleEdit.DefinedElements = C1.Win.C1FlexGrid.StyleElementFlags.None;
        styleNoEdit = grid.Styles.Add("StyleNoEdit", grid.Styles.Normal);
        styleNoEdit.DefinedElements = C1.Win.C1FlexGrid.StyleElementFlags.None;
        styleNoEdit.BackColor = Color.Silver;

        // Looks up the columns by the names defined in the resource string loaded into
        // grid.ColumnInfo.
        colAusgewaehlt = grid.Cols["Ausgewaehlt"];
        colStufeBezeichnung = grid.Cols["StufeBezeichnung"];
        colMahnbriefId = grid.Cols["MahnbriefId"];
        colMitGebuehr = grid.Cols["MitGebuehr"];
        colGebuehr = grid.Cols["Gebuehr"];
        colMitZinsen = grid.Cols["MitZinsen"];
        colZinssatz = grid.Cols["Zinssatz"];
        colIntervall = grid.Cols["Intervall"];

        int colBriefizeIndex = colAusgewaehlt.Index + colStufeBezeichnung.Index + colMahnbriefId.Index + colMitGebuehr.Index
            + colGebuehr.Index + colMitZinsen.Index + colZinssatz.Index;
        int colIntervallIndex = colIntervall.Index;

        // Set as the data source before any rows exist; DisplayMahnParameter fills it.
        bindList = new BindingListView<DisplaySettings>();
        grid.DataSource = bindList;

        // Fills the grid with six rows that have no parameter; their getters return false, 0 or
        // zero, and EditableEinstellungen returns false for every cell, so all styled cells start
        // silver.
        DisplayMahnParameter(null, null);
    }


    /// <summary>
    /// The getter returns null whenever the binding source holds the MahnParameter type rather than
    /// an instance. The setter puts the type there for null, so the bound panel controls keep their
    /// property schema without an object, then refreshes the enabled state of the highest-level
    /// checkbox.
    /// </summary>
    public MahnParameter? CurrentParameter
    {
        get
        {
            return mahnParameterBindingSource.DataSource as MahnParameter;
        }
        set
        {
            mahnParameterBindingSource.DataSource = (object?)value ?? typeof(MahnParameter);
            CheckReadOnlyHoechsteStufeChk();
        }
    }


    /// <summary>
    /// Binds the panel controls to the binding source inside BeginInit/EndInit. OnPropertyChanged
    /// pushes every change into MahnParameter at once instead of waiting for validation. The amount
    /// box uses formatting with "N2", so a value of 5 is shown with two decimals in the current
    /// culture.
    /// </summary>
    private void CreateBindings()
    {
        ((ISupportInitialize)mahnParameterBindingSource).BeginInit();

        mahnbriefHoechsterStufeChk.DataBindings.Add("Checked", mahnParameterBindingSource,
            nameof(MahnParameter.MahnbriefHoechsterStufe), false, DataSourceUpdateMode.OnPropertyChanged);
        rechnungsempfaengerVerwendenChk.DataBindings.Add("Checked", mahnParameterBindingSource,
            nameof(MahnParameter.RechnungsempfaengerVerwenden), false, DataSourceUpdateMode.OnPropertyChanged);
        mahnungMindestbetragTxt.DataBindings.Add("Text", mahnParameterBindingSource,
            nameof(MahnParameter.MahnungMindestbetrag), true, DataSourceUpdateMode.OnPropertyChanged, null, "N2");

        ((ISupportInitialize)mahnParameterBindingSource).EndInit();
    }
    /// <summary>
    /// Clears every binding that CreateBindings added; Dispose calls it so the controls no longer
    /// hold the binding source.
    /// </summary>
    private void RemoveBindings()
    {
        mahnbriefHoechsterStufeChk.DataBindings.Clear();
        rechnungsempfaengerVerwendenChk.DataBindings.Clear();
        mahnungMindestbetragTxt.DataBindings.Clear();
    }


    /// <summary>
    /// Replaces the edited parameter and the letter templates offered in the MahnbriefId column. A
    /// null parameter empties the view; null templates leave only the empty choice in the drop-down
    /// but keep the stored letter Ids unchanged.
    /// </summary>
    public void DisplayMahnParameter(MahnParameter? parameter, IEnumerable<ReweVorlagen>? briefVorlagenMandant)
    {
        // Maps template Id to Bezeichnung for the MahnbriefId drop-down; key 0 with an empty text
        // stands for "no letter", and for duplicate Ids the first template wins.
        var dic = new Dictionary<long, string>();
        if (colMahnbriefId != null)
        {
            dic.Add(0, string.Empty);
            foreach (ReweVorlagen vorlage in briefVorlagenMandant ?? new ReweVorlagen[] { })
                if (!dic.ContainsKey(vorlage.Id))
                    dic.Add(vorlage.Id, vorlage.Bezeichnung);
            colMahnbriefId.DataMap = dic;
        }

        // List change notifications are suspended while the rows are rebuilt; the finally block
        // restores the previous setting and resets the bindings once, so the grid is not redrawn
        // for each Clear and Add.
        bool raiseListChanged = bindList.RaiseListChangedEvents;
        bindList.RaiseListChangedEvents = false;
        try
        {
            // Unhooks the old parameter before it is replaced, so its later changes no longer
            // restart the timer or toggle the checkbox.
            if (CurrentParameter != null)
                CurrentParameter.PropertyChanged -= mahnParameter_PropertyChanged;

            // Detaches every old row from its parameter before clearing; otherwise the removed
            // rows would stay subscribed to it and keep raising notifications.
            foreach (DisplaySettings setting in bindList)
                setting.RemoveParameterReferences();
            bindList.Clear();

            // Assigning CurrentParameter also rebinds the panel controls and updates the
            // checkbox's enabled state.
            CurrentParameter = parameter;
            if (CurrentParameter != null)
                CurrentParameter.PropertyChanged += mahnParameter_PropertyChanged;

            // The row order here is the display order: levels 1 to 4, then Anwalt, then the "alle"
            // row last.
            bindList.Add(new DisplaySettings(DisplaySettingsStufen.Eins, parameter));
            bindList.Add(new DisplaySettings(DisplaySettingsStufen.Zwei, parameter));
            bindList.Add(new DisplaySettings(DisplaySettingsStufen.Drei, parameter));
            bindList.Add(new DisplaySettings(DisplaySettingsStufen.Vier, parameter));
            bindList.Add(new DisplaySettings(DisplaySettingsStufen.Anwalt, parameter));
            bindList.Add(new DisplaySettings(DisplaySettingsStufen.Alle, parameter));

            // Only when a template list was passed: any row whose letter Id is no longer among the
            // templates is reset to 0. For example, Mahnbrief2Id 17 with templates 3 and 5 becomes
            // 0; the write goes straight into the parameter.
            if (briefVorlagenMandant != null)
                foreach (DisplaySettings setting in bindList)
                    if (setting.MahnbriefId > 0 && !dic.ContainsKey(setting.MahnbriefId))
                        setting.MahnbriefId = 0;
        }
        finally
        {
            // Restores the caller's notification setting; ResetBindings runs only if notifications
            // were on, so the grid reloads all six rows in one pass.
            bindList.RaiseListChangedEvents = raiseListChanged;
            if (bindList.RaiseListChangedEvents)
                bindList.ResetBindings();

            // Discards any recalculation countdown started by the old parameter or by the letter
            // resets above, so swapping parameters raises no RecalcReasonable by itself.
            recalcTimer.Stop();
            // The column widths may differ after the reload, so the letter column is fitted again
            // before the cells are styled.
            AdjustBriefize();
            SetCellStyles();
        }
    }

    /// <summary>
    /// Debounce: each calculation-relevant change restarts the 500 ms countdown, so a burst of
    /// edits produces a single RecalcReasonable 500 ms after the last one. Any property change also
    /// re-checks the checkbox's enabled state.
    /// </summary>
    private void mahnParameter_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (MahnParameter.IsCalcReasonableProperty(e.PropertyName))
        {
            recalcTimer.Stop();
            recalcTimer.Start();
        }

        CheckReadOnlyHoechsteStufeChk();
    }
    /// <summary>
    /// Enables the "Mahnbrief höchster Stufe" checkbox from GetAusgewaehlt(null); with no parameter
    /// the current enabled state is left as it is.
    /// </summary>
    private void CheckReadOnlyHoechsteStufeChk()
    {
        var parameter = CurrentParameter;
        if (parameter == null)
            return;

        mahnbriefHoechsterStufeChk.Enabled = parameter.GetAusgewaehlt(null);
    }

    /// <summary>
    /// Stopping first makes each countdown fire only once; the next relevant change starts a new
    /// one.
    /// </summary>
    private void recalcTimer_Tick(object sender, EventArgs e)
    {
        recalcTimer.Stop();
        OnRecalcReasonable(EventArgs.Empty);
    }

    /// <summary>
    /// Decides whether a grid cell may be edited; grid_BeforeEdit uses it to cancel edits and
    /// SetCellStyles uses it to choose the silver style. Header or negative positions, a missing
    /// parameter or a row without a DisplaySettings all give false.
    /// </summary>
    private bool EditableEinstellungen(int row, int col)
    {
        if (row < 0 || col < 0)
            return false;

        var parameter = CurrentParameter;
        if (parameter == null || colAusgewaehlt == null)
            return false;

        var setting = grid.Rows[row].DataSource as DisplaySettings;
        if (setting == null)
            return false;

        // The "alle" row has no interval (its Intervall getter returns 0), so every column but
        // Intervall is editable there.
        if (setting.Stufe == DisplaySettingsStufen.Alle)
        {
            if (col == colIntervall.Index)
                return false;
            return true;
        }

        // Selection, name and letter columns of the single levels are locked once "alle" is
        // selected.
        if (col == colAusgewaehlt.Index || col == colStufeBezeichnung.Index || col == colMahnbriefId.Index)
        {
            if (parameter.MahnstufeAlle)
                return false;
        }
        else if (col == colMitGebuehr.Index || col == colGebuehr.Index)
        {
            // Fee columns are locked when the fee is set for all levels, or when the row is not
            // selected and "alle" is not selected either. For example, with Mahnstufe2 false and
            // MahnstufeAlle false, both fee cells of row 2 are read-only.
            if (parameter.MitMahngebuehrAlle)
                return false;
            if (!setting.Ausgewaehlt && !parameter.MahnstufeAlle)
                return false;
        }
        else if (col == colMitZinsen.Index || col == colZinssatz.Index)
        {
            // Interest columns follow the same two rules as the fee columns, using ZinsenAlle
            // instead of MitMahngebuehrAlle.
            if (parameter.ZinsenAlle)
                return false;
            if (!setting.Ausgewaehlt && !parameter.MahnstufeAlle)
                return false;
        }
        else if (col == colIntervall.Index)
        {
            // Intervall exists only for levels 1 to 4, so the Anwalt row's interval cell is
            // read-only; the "alle" row was handled above.
            if (setting.Stufe != DisplaySettingsStufen.Eins && setting.Stufe != DisplaySettingsStufen.Zwei
                && setting.Stufe != DisplaySettingsStufen.Drei && setting.Stufe != DisplaySettingsStufen.Vier)
            {
                return false;

            }

        }

        // Columns not named above, and interval cells of levels 1 to 4, are editable.
        return true;
    }

    /// <summary>
    /// Enter moves the focus to the next control as Tab would, which also triggers validation of
    /// the amount.
    /// </summary>
    private void mahnungMindestbetragTxt_KeyUp(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return)
            this.ProcessTabKey(true);
    }
    /// <summary>
    /// An empty box is set to "0" so the formatted binding has a number to write into
    /// MahnungMindestbetrag.
    /// </summary>
    private void mahnungMindestbetragTxt_Validating(object sender, CancelEventArgs e)
    {
        if (string.IsNullOrEmpty(mahnungMindestbetragTxt.Text))
            mahnungMindestbetragTxt.Text = "0";
    }

    /// <summary>
    /// Keeps a cancel that is already set, and otherwise cancels edits on cells that
    /// EditableEinstellungen rejects.
    /// </summary>
    private void grid_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
    {
        if (!e.Cancel)
            e.Cancel = !EditableEinstellungen(e.Row, e.Col);
    }

    /// <summary>
    /// An edit such as ticking Ausgewaehlt can change which other cells are editable, so all cell
    /// styles are recomputed after each edit.
    /// </summary>
    private void grid_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
    {
        grid.Refresh();
        SetCellStyles();
    }

    /// <summary>
    /// Runs because the designer sets DrawMode to OwnerDraw. Interval cells of the "alle" and
    /// Anwalt rows are shown blank instead of the 0 their getter returns.
    /// </summary>
    private void grid_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
    {
        if (e.Row < 0 || e.Col < 0)
            return;

        if (colIntervall == null)
            return;

        if (e.Col == colIntervall.Index)
        {
            var setting = grid.Rows[e.Row].DataSource as DisplaySettings;
            if (setting != null && setting.Stufe != DisplaySettingsStufen.Eins && setting.Stufe != DisplaySettingsStufen.Zwei
                && setting.Stufe != DisplaySettingsStufen.Drei && setting.Stufe != DisplaySettingsStufen.Vier)
                e.Text = string.Empty;
        }
    }

    /// <summary>
    /// Refits the letter column whenever the grid is resized, for example when the control's docked
    /// size changes.
    /// </summary>
    private void grid_SizeChanged(object sender, EventArgs e)
    {
        AdjustBriefize();
    }
    /// <summary>
    /// Gives the MahnbriefId column all width not used by the other columns, with at least 100
    /// pixels. For example, a client width of 614 and 450 used by the others gives 164; with 550
    /// used by the others, 64 is below the minimum, so the column gets 100.
    /// </summary>
    private void AdjustBriefize()
    {
        if (colMahnbriefId == null)
            return;

        int widhtVarCol = 0;
        foreach (C1.Win.C1FlexGrid.Column column in grid.Cols)
            if (column.Index != colMahnbriefId.Index)
                widhtVarCol += column.WidthDisplay;
        if (grid.ClientRectangle.Width - widhtVarCol >= 100)
            colMahnbriefId.WidthDisplay = grid.ClientRectangle.Width - widhtVarCol;
        else
            colMahnbriefId.WidthDisplay = 100;
    }

    /// <summary>
    /// Applies the edit or read-only style to every non-fixed cell except those in the Intervall
    /// column, which keep their default style. Redraw is switched off during the loop and restored
    /// to its previous value in the finally block.
    /// </summary>
    private void SetCellStyles()
    {
        bool redraw = grid.Redraw;
        if (grid.Redraw)
            grid.Redraw = false;
        try
        {
            // Returning inside the try still runs the finally block, so redraw is restored on this
            // path too.
            if (colIntervall == null)
                return;

            for (int row = grid.Rows.Fixed; row < grid.Rows.Count; row++)
            {
                for (int col = grid.Cols.Fixed; col < grid.Cols.Count; col++)
                {
                    if (col != colIntervall.Index)
                        grid.SetCellStyle(row, col, (EditableEinstellungen(row, col) ? styleEdit : styleNoEdit));
                }
            }
        }
        finally
        {
            if (grid.Redraw != redraw)
                grid.Redraw = redraw;
        }
    }


    /// <summary>
    /// Raises RecalcReasonable with this control as sender; derived controls can override it to act
    /// before or instead of the event.
    /// </summary>
    protected virtual void OnRecalcReasonable(EventArgs e)
    {
        if (RecalcReasonable != null)
            RecalcReasonable(this, e);
    }


    /// <summary>
    /// Showing a null parameter unhooks the control and all row adapters from the current
    /// MahnParameter, so that object stops calling back into this control after disposal; the
    /// bindings are cleared afterwards.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            DisplayMahnParameter(null, null);
            RemoveBindings();
        }
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-created components; InitializeComponent assigns all of them before any other member
    /// uses them.
    /// </summary>
    private IContainer components = null!;
    private Vallalia.Common.Controls.ProfessionalFlexGrid grid = null!;
    private Timer recalcTimer = null!;
    private Panel panel1 = null!;
    private CheckBox mahnbriefHoechsterStufeChk = null!;
    private BindingSource mahnParameterBindingSource = null!;
    private CheckBox rechnungsempfaengerVerwendenChk = null!;
    private TextBox mahnungMindestbetragTxt = null!;
    private Label mahnungMindestbetragLb = null!;

    /// <summary>
    /// Builds the controls as the form designer does. The grid columns and styles come from
    /// resource strings, and those column names are the ones the constructor looks up. OwnerDraw
    /// mode is what makes grid_OwnerDrawCell run, and the timer's 500 ms interval is the
    /// recalculation delay.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        var resources = new ComponentResourceManager(typeof(MahnungenSettingsControl));
        grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
        recalcTimer = new Timer(components);
        panel1 = new Panel();
        mahnungMindestbetragLb = new Label();
        mahnungMindestbetragTxt = new TextBox();
        rechnungsempfaengerVerwendenChk = new CheckBox();
        mahnbriefHoechsterStufeChk = new CheckBox();
        mahnParameterBindingSource = new BindingSource(components);
        ((ISupportInitialize)grid).BeginInit();
        panel1.SuspendLayout();
        ((ISupportInitialize)mahnParameterBindingSource).BeginInit();
        SuspendLayout();
        // 
        // grid
        // 
        grid.AutoGenerateColumns = false;
        grid.AutoResize = false;
        grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
        grid.Dock = DockStyle.Fill;
        grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
        grid.Location = new Point(0, 0);
        grid.Name = "grid";
        grid.Rows.Count = 1;
        grid.Rows.DefaultSize = 17;
        grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
        grid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.WhenEditing;
        grid.Size = new Size(614, 200);
        grid.StyleInfo = resources.GetString("grid.StyleInfo");
        grid.TabIndex = 0;
        grid.BeforeEdit += grid_BeforeEdit;
        grid.AfterEdit += grid_AfterEdit;
        grid.OwnerDrawCell += grid_OwnerDrawCell;
        grid.SizeChanged += grid_SizeChanged;
        // 
        // recalcTimer
        // 
        recalcTimer.Interval = 500;
        recalcTimer.Tick += recalcTimer_Tick;
        // 
        // panel1
        // 
        panel1.Controls.Add(mahnungMindestbetragLb);
        panel1.Controls.Add(mahnungMindestbetragTxt);
        panel1.Controls.Add(rechnungsempfaengerVerwendenChk);
        panel1.Controls.Add(mahnbriefHoechsterStufeChk);
        panel1.Dock = DockStyle.Bottom;
        panel1.Location = new Point(0, 200);
        panel1.Name = "panel1";
        panel1.Size = new Size(614, 53);
        panel1.TabIndex = 1;
        // 
        // mahnungMindestbetragLb
        // 
        mahnungMindestbetragLb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        mahnungMindestbetragLb.AutoSize = true;
        mahnungMindestbetragLb.Location = new Point(402, 7);
        mahnungMindestbetragLb.Name = "mahnungMindestbetragLb";
        mahnungMindestbetragLb.Size = new Size(103, 13);
        mahnungMindestbetragLb.TabIndex = 3;
        mahnungMindestbetragLb.Text = "mindest Mahnbetrag";
        // 
        // mahnungMindestbetragTxt
        // 
        mahnungMindestbetragTxt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        mahnungMindestbetragTxt.Location = new Point(511, 4);
        mahnungMindestbetragTxt.Name = "mahnungMindestbetragTxt";
        mahnungMindestbetragTxt.Size = new Size(100, 20);
        mahnungMindestbetragTxt.TabIndex = 2;
        mahnungMindestbetragTxt.KeyUp += mahnungMindestbetragTxt_KeyUp;
        mahnungMindestbetragTxt.Validating += mahnungMindestbetragTxt_Validating;
        // 
        // rechnungsempfaengerVerwendenChk
        // 
        rechnungsempfaengerVerwendenChk.AutoSize = true;
        rechnungsempfaengerVerwendenChk.Location = new Point(3, 29);
        rechnungsempfaengerVerwendenChk.Name = "rechnungsempfaengerVerwendenChk";
        rechnungsempfaengerVerwendenChk.Size = new Size(177, 17);
        rechnungsempfaengerVerwendenChk.TabIndex = 1;
        rechnungsempfaengerVerwendenChk.Text = "Rechnungsanschrift verwenden";
        rechnungsempfaengerVerwendenChk.UseVisualStyleBackColor = true;
        // 
        // mahnbriefHoechsterStufeChk
        // 
        mahnbriefHoechsterStufeChk.AutoSize = true;
        mahnbriefHoechsterStufeChk.Location = new Point(3, 6);
        mahnbriefHoechsterStufeChk.Name = "mahnbriefHoechsterStufeChk";
        mahnbriefHoechsterStufeChk.Size = new Size(145, 17);
        mahnbriefHoechsterStufeChk.TabIndex = 0;
        mahnbriefHoechsterStufeChk.Text = "Mahnbrief höchster Stufe";
        mahnbriefHoechsterStufeChk.UseVisualStyleBackColor = true;
        // 
        // mahnParameterBindingSource
        // 
        mahnParameterBindingSource.DataSource = typeof(MahnParameter);
        // 
        // MahnungenSettingsControl
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(grid);
        Controls.Add(panel1);
        Name = "MahnungenSettingsControl";
        Size = new Size(614, 253);
        ((ISupportInitialize)grid).EndInit();
        panel1.ResumeLayout(false);
        panel1.PerformLayout();
        ((ISupportInitialize)mahnParameterBindingSource).EndInit();
        ResumeLayout(false);
    }

    /// <summary>
    /// Levels shown as grid rows; the numbers 1 to 4 and 99 match the suffixes of the MahnParameter
    /// properties each row maps to, and Alle (0) is the row that applies to all levels.
    /// </summary>
    private enum DisplaySettingsStufen
    {
        Alle = 0,
        Eins = 1,
        Zwei = 2,
        Drei = 3,
        Vier = 4,
        Anwalt = 99
    }

    /// <summary>
    /// Adapter for one grid row: each public property reads and writes the MahnParameter property
    /// of its own level and raises PropertyChanged so the grid refreshes.
    /// </summary>
    private sealed class DisplaySettings : INotifyPropertyChanged
    {

        /// <summary>
        /// Fixed per row and chosen at construction; every property switch keys on it.
        /// </summary>
        readonly DisplaySettingsStufen stufe;
        /// <summary>
        /// Cleared by RemoveParameterReferences; while null every getter returns its default and
        /// every setter does nothing.
        /// </summary>
        MahnParameter? parameter;
        readonly string stufeBezeichnung;
        /// <summary>
        /// Set while a setter writes into the parameter, so the echo of that write is not
        /// forwarded; the setter then raises its own notification once.
        /// </summary>
        bool ignoreParameterPropertyChanged;


        /// <summary>
        /// Subscribes to the parameter's changes right away; RemoveParameterReferences must be
        /// called to undo this. The label shown in the StufeBezeichnung column comes from the
        /// level.
        /// </summary>
        internal DisplaySettings(DisplaySettingsStufen stufe, MahnParameter? parameter)
        {
            this.stufe = stufe;
            this.parameter = parameter;
            if (parameter != null)
                parameter.PropertyChanged += this.parameter_PropertyChanged;
            switch (stufe)
            {
                case DisplaySettingsStufen.Alle:
                    stufeBezeichnung = "alle";
                    break;
                case DisplaySettingsStufen.Eins:
                    stufeBezeichnung = "1";
                    break;
                case DisplaySettingsStufen.Zwei:
                    stufeBezeichnung = "2";
                    break;
                case DisplaySettingsStufen.Drei:
                    stufeBezeichnung = "3";
                    break;
                case DisplaySettingsStufen.Vier:
                    stufeBezeichnung = "4";
                    break;
                case DisplaySettingsStufen.Anwalt:
                    stufeBezeichnung = "Anwalt";
                    break;
            }
        }


        /// <summary>
        /// Unsubscribes and drops the parameter, which turns the row into an empty row;
        /// DisplayMahnParameter calls it before discarding rows.
        /// </summary>
        internal void RemoveParameterReferences()
        {
            if (this.parameter != null)
                this.parameter.PropertyChanged -= this.parameter_PropertyChanged;
            this.parameter = null;
        }


        /// <summary>
        /// Translates a MahnParameter property name into the matching row property. The mapping
        /// ignores the level, so a change to Mahnstufe3 makes all six rows report Ausgewaehlt as
        /// changed. An empty or unknown name is forwarded as an empty name, which means all
        /// properties changed.
        /// </summary>
        private void parameter_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (ignoreParameterPropertyChanged)
                return;
            if (string.IsNullOrEmpty(e.PropertyName))
                OnPropertyChanged(string.Empty);

            switch (e.PropertyName)
            {
                case nameof(MahnParameter.Mahnstufe1):
                case nameof(MahnParameter.Mahnstufe2):
                case nameof(MahnParameter.Mahnstufe3):
                case nameof(MahnParameter.Mahnstufe4):
                case nameof(MahnParameter.Mahnstufe99):
                case nameof(MahnParameter.MahnstufeAlle):
                    OnPropertyChanged(nameof(this.Ausgewaehlt));
                    break;
                case nameof(MahnParameter.Mahnbrief1Id):
                case nameof(MahnParameter.Mahnbrief2Id):
                case nameof(MahnParameter.Mahnbrief3Id):
                case nameof(MahnParameter.Mahnbrief4Id):
                case nameof(MahnParameter.Mahnbrief99Id):
                case nameof(MahnParameter.MahnbriefAlleId):
                // These plain string names, next to the nameof cases, are also treated as letter
                // changes.
                case "Mahnbrief1":
                case "Mahnbrief2":
                case "Mahnbrief3":
                case "Mahnbrief4":
                case "Mahnbrief99":
                case "MahnbriefAlle":
                    OnPropertyChanged(nameof(this.MahnbriefId));
                    break;
                case nameof(MahnParameter.MitMahngebuehr1):
                case nameof(MahnParameter.MitMahngebuehr2):
                case nameof(MahnParameter.MitMahngebuehr3):
                case nameof(MahnParameter.MitMahngebuehr4):
                case nameof(MahnParameter.MitMahngebuehr99):
                case nameof(MahnParameter.MitMahngebuehrAlle):
                    OnPropertyChanged(nameof(this.MitGebuehr));
                    break;
                case nameof(MahnParameter.MahngebuehrBetrag1):
                case nameof(MahnParameter.MahngebuehrBetrag2):
                case nameof(MahnParameter.MahngebuehrBetrag3):
                case nameof(MahnParameter.MahngebuehrBetrag4):
                case nameof(MahnParameter.MahngebuehrBetrag99):
                case nameof(MahnParameter.MahngebuehrBetragAlle):
                    OnPropertyChanged(nameof(this.Gebuehr));
                    break;
                case nameof(MahnParameter.Zinsen1):
                case nameof(MahnParameter.Zinsen2):
                case nameof(MahnParameter.Zinsen3):
                case nameof(MahnParameter.Zinsen4):
                case nameof(MahnParameter.Zinsen99):
                case nameof(MahnParameter.ZinsenAlle):
                    OnPropertyChanged(nameof(this.MitZinsen));
                    break;
                case nameof(MahnParameter.Zinssatz1):
                case nameof(MahnParameter.Zinssatz2):
                case nameof(MahnParameter.Zinssatz3):
                case nameof(MahnParameter.Zinssatz4):
                case nameof(MahnParameter.Zinssatz99):
                case nameof(MahnParameter.ZinssatzAlle):
                    OnPropertyChanged(nameof(this.Zinssatz));
                    break;
                // There is no "alle" or 99 variant here, since only levels 1 to 4 have an
                // interval.
                case nameof(MahnParameter.Mahnintervall1):
                case nameof(MahnParameter.Mahnintervall2):
                case nameof(MahnParameter.Mahnintervall3):
                case nameof(MahnParameter.Mahnintervall4):
                    OnPropertyChanged(nameof(this.Intervall));
                    break;
                default:
                    OnPropertyChanged(string.Empty);
                    break;
            }

        }


        public string StufeBezeichnung
        {
            get
            {
                return stufeBezeichnung;
            }
        }

        public DisplaySettingsStufen Stufe
        {
            get
            {
                return stufe;
            }
        }

        public MahnParameter? Parameter
        {
            get
            {
                return parameter;
            }
        }

        /// <summary>
        /// Selection flag of this row's level; without a parameter it reads false and writes are
        /// ignored.
        /// </summary>
        public bool Ausgewaehlt
        {
            get
            {
                if (parameter == null)
                    return false;

                switch (stufe)
                {
                    case DisplaySettingsStufen.Alle:
                        return parameter.MahnstufeAlle;
                    case DisplaySettingsStufen.Eins:
                        return parameter.Mahnstufe1;
                    case DisplaySettingsStufen.Zwei:
                        return parameter.Mahnstufe2;
                    case DisplaySettingsStufen.Drei:
                        return parameter.Mahnstufe3;
                    case DisplaySettingsStufen.Vier:
                        return parameter.Mahnstufe4;
                    case DisplaySettingsStufen.Anwalt:
                        return parameter.Mahnstufe99;
                    default:
                        return false;
                }
            }
            set
            {
                if (parameter == null)
                    return;
                // Writes only on a real change, so assigning the same value raises no
                // notification.
                if (Ausgewaehlt != value)
                {
                    // The flag keeps parameter_PropertyChanged from forwarding the parameter's own
                    // notification for this write; the row raises Ausgewaehlt itself right after.
                    this.ignoreParameterPropertyChanged = true;
                    switch (stufe)
                    {
                        case DisplaySettingsStufen.Alle:
                            parameter.MahnstufeAlle = value;
                            break;
                        case DisplaySettingsStufen.Eins:
                            parameter.Mahnstufe1 = value;
                            break;
                        case DisplaySettingsStufen.Zwei:
                            parameter.Mahnstufe2 = value;
                            break;
                        case DisplaySettingsStufen.Drei:
                            parameter.Mahnstufe3 = value;
                            break;
                        case DisplaySettingsStufen.Vier:
                            parameter.Mahnstufe4 = value;
                            break;
                        case DisplaySettingsStufen.Anwalt:
                            parameter.Mahnstufe99 = value;
                            break;
                    }
                    this.ignoreParameterPropertyChanged = false;
                    this.OnPropertyChanged(nameof(Ausgewaehlt));
                }
            }
        }
        /// <summary>
        /// Letter template Id for this level; 0 means no letter, which is the empty entry in the
        /// drop-down map built by DisplayMahnParameter.
        /// </summary>
        public long MahnbriefId
        {
            get
            {
                if (parameter == null)
                    return 0;

                switch (stufe)
                {
                    case DisplaySettingsStufen.Alle:
                        return parameter.MahnbriefAlleId;
                    case DisplaySettingsStufen.Eins:
                        return parameter.Mahnbrief1Id;
                    case DisplaySettingsStufen.Zwei:
                        return parameter.Mahnbrief2Id;
                    case DisplaySettingsStufen.Drei:
                        return parameter.Mahnbrief3Id;
                    case DisplaySettingsStufen.Vier:
                        return parameter.Mahnbrief4Id;
                    case DisplaySettingsStufen.Anwalt:
                        return parameter.Mahnbrief99Id;
                    default:
                        return 0;
                }
            }
            set
            {
                if (parameter == null)
                    return;
                // Same pattern as Ausgewaehlt: write only on change, with echoes suppressed while
                // writing.
                if (MahnbriefId != value)
                {
                    this.ignoreParameterPropertyChanged = true;
                    switch (stufe)
                    {
                        case DisplaySettingsStufen.Alle:
                            parameter.MahnbriefAlleId = value;
                            break;
                        case DisplaySettingsStufen.Eins:
                            parameter.Mahnbrief1Id = value;
                            break;
                        case DisplaySettingsStufen.Zwei:
                            parameter.Mahnbrief2Id = value;
                            break;
                        case DisplaySettingsStufen.Drei:
                            parameter.Mahnbrief3Id = value;
                            break;
                        case DisplaySettingsStufen.Vier:
                            parameter.Mahnbrief4Id = value;
                            break;
                        case DisplaySettingsStufen.Anwalt:
                            parameter.Mahnbrief99Id = value;
                            break;
                    }
                    this.ignoreParameterPropertyChanged = false;
                    this.OnPropertyChanged(nameof(MahnbriefId));
                }
            }
        }

        /// <summary>
        /// Whether this level charges a dunning fee; it follows the same read, write and notify
        /// pattern as Ausgewaehlt.
        /// </summary>
        public bool MitGebuehr
        {
            get
            {
                if (parameter == null)
                    return false;

                switch (stufe)
                {
                    case DisplaySettingsStufen.Alle:
                        return parameter.MitMahngebuehrAlle;
                    case DisplaySettingsStufen.Eins:
                        return parameter.MitMahngebuehr1;
                    case DisplaySettingsStufen.Zwei:
                        return parameter.MitMahngebuehr2;
                    case DisplaySettingsStufen.Drei:
                        return parameter.MitMahngebuehr3;
                    case DisplaySettingsStufen.Vier:
                        return parameter.MitMahngebuehr4;
                    case DisplaySettingsStufen.Anwalt:
                        return parameter.MitMahngebuehr99;
                    default:
                        return false;
                }
            }
            set
            {
                if (parameter == null)
                    return;
                if (MitGebuehr != value)
                {
                    this.ignoreParameterPropertyChanged = true;
                    switch (stufe)
                    {
                        case DisplaySettingsStufen.Alle:
                            parameter.MitMahngebuehrAlle = value;
                            break;
                        case DisplaySettingsStufen.Eins:
                            parameter.MitMahngebuehr1 = value;
                            break;
                        case DisplaySettingsStufen.Zwei:
                            parameter.MitMahngebuehr2 = value;
                            break;
                        case DisplaySettingsStufen.Drei:
                            parameter.MitMahngebuehr3 = value;
                            break;
                        case DisplaySettingsStufen.Vier:
                            parameter.MitMahngebuehr4 = value;
                            break;
                        case DisplaySettingsStufen.Anwalt:
                            parameter.MitMahngebuehr99 = value;
                            break;
                    }
                    this.ignoreParameterPropertyChanged = false;
                    this.OnPropertyChanged(nameof(MitGebuehr));
                }
            }
        }
        /// <summary>
        /// Fee amount of this level; with no parameter it reads zero.
        /// </summary>
        public decimal Gebuehr
        {
            get
            {
                if (parameter == null)
                    return decimal.Zero;

                switch (stufe)
                {
                    case DisplaySettingsStufen.Alle:
                        return parameter.MahngebuehrBetragAlle;
                    case DisplaySettingsStufen.Eins:
                        return parameter.MahngebuehrBetrag1;
                    case DisplaySettingsStufen.Zwei:
                        return parameter.MahngebuehrBetrag2;
                    case DisplaySettingsStufen.Drei:
                        return parameter.MahngebuehrBetrag3;
                    case DisplaySettingsStufen.Vier:
                        return parameter.MahngebuehrBetrag4;
                    case DisplaySettingsStufen.Anwalt:
                        return parameter.MahngebuehrBetrag99;
                    default:
                        return decimal.Zero;
                }
            }
            set
            {
                if (parameter == null)
                    return;
                if (Gebuehr != value)
                {
                    this.ignoreParameterPropertyChanged = true;
                    switch (stufe)
                    {
                        case DisplaySettingsStufen.Alle:
                            parameter.MahngebuehrBetragAlle = value;
                            break;
                        case DisplaySettingsStufen.Eins:
                            parameter.MahngebuehrBetrag1 = value;
                            break;
                        case DisplaySettingsStufen.Zwei:
                            parameter.MahngebuehrBetrag2 = value;
                            break;
                        case DisplaySettingsStufen.Drei:
                            parameter.MahngebuehrBetrag3 = value;
                            break;
                        case DisplaySettingsStufen.Vier:
                            parameter.MahngebuehrBetrag4 = value;
                            break;
                        case DisplaySettingsStufen.Anwalt:
                            parameter.MahngebuehrBetrag99 = value;
                            break;
                    }
                    this.ignoreParameterPropertyChanged = false;
                    this.OnPropertyChanged(nameof(Gebuehr));
                }
            }
        }

        /// <summary>
        /// Whether interest is charged at this level; same pattern as Ausgewaehlt.
        /// </summary>
        public bool MitZinsen
        {
            get
            {
                if (parameter == null)
                    return false;

                switch (stufe)
                {
                    case DisplaySettingsStufen.Alle:
                        return parameter.ZinsenAlle;
                    case DisplaySettingsStufen.Eins:
                        return parameter.Zinsen1;
                    case DisplaySettingsStufen.Zwei:
                        return parameter.Zinsen2;
                    case DisplaySettingsStufen.Drei:
                        return parameter.Zinsen3;
                    case DisplaySettingsStufen.Vier:
                        return parameter.Zinsen4;
                    case DisplaySettingsStufen.Anwalt:
                        return parameter.Zinsen99;
                    default:
                        return false;
                }
            }
            set
            {
                if (parameter == null)
                    return;
                if (MitZinsen != value)
                {
                    this.ignoreParameterPropertyChanged = true;
                    switch (stufe)
                    {
                        case DisplaySettingsStufen.Alle:
                            parameter.ZinsenAlle = value;
                            break;
                        case DisplaySettingsStufen.Eins:
                            parameter.Zinsen1 = value;
                            break;
                        case DisplaySettingsStufen.Zwei:
                            parameter.Zinsen2 = value;
                            break;
                        case DisplaySettingsStufen.Drei:
                            parameter.Zinsen3 = value;
                            break;
                        case DisplaySettingsStufen.Vier:
                            parameter.Zinsen4 = value;
                            break;
                        case DisplaySettingsStufen.Anwalt:
                            parameter.Zinsen99 = value;
                            break;
                    }
                    this.ignoreParameterPropertyChanged = false;
                    this.OnPropertyChanged(nameof(MitZinsen));
                }
            }
        }
        /// <summary>
        /// Interest rate of this level; with no parameter it reads zero.
        /// </summary>
        public decimal Zinssatz
        {
            get
            {
                if (parameter == null)
                    return decimal.Zero;

                switch (stufe)
                {
                    case DisplaySettingsStufen.Alle:
                        return parameter.ZinssatzAlle;
                    case DisplaySettingsStufen.Eins:
                        return parameter.Zinssatz1;
                    case DisplaySettingsStufen.Zwei:
                        return parameter.Zinssatz2;
                    case DisplaySettingsStufen.Drei:
                        return parameter.Zinssatz3;
                    case DisplaySettingsStufen.Vier:
                        return parameter.Zinssatz4;
                    case DisplaySettingsStufen.Anwalt:
                        return parameter.Zinssatz99;
                    default:
                        return decimal.Zero;
                }
            }
            set
            {
                if (parameter == null)
                    return;
                if (Zinssatz != value)
                {
                    this.ignoreParameterPropertyChanged = true;
                    switch (stufe)
                    {
                        case DisplaySettingsStufen.Alle:
                            parameter.ZinssatzAlle = value;
                            break;
                        case DisplaySettingsStufen.Eins:
                            parameter.Zinssatz1 = value;
                            break;
                        case DisplaySettingsStufen.Zwei:
                            parameter.Zinssatz2 = value;
                            break;
                        case DisplaySettingsStufen.Drei:
                            parameter.Zinssatz3 = value;
                            break;
                        case DisplaySettingsStufen.Vier:
                            parameter.Zinssatz4 = value;
                            break;
                        case DisplaySettingsStufen.Anwalt:
                            parameter.Zinssatz99 = value;
                            break;
                    }
                    this.ignoreParameterPropertyChanged = false;
                    this.OnPropertyChanged(nameof(Zinssatz));
                }
            }
        }

        /// <summary>
        /// Interval of levels 1 to 4 only: the "alle" and Anwalt rows read 0 and ignore writes,
        /// which matches the blank, locked cells the control shows for them.
        /// </summary>
        public int Intervall
        {
            get
            {
                if (parameter == null)
                    return 0;

                switch (stufe)
                {
                    case DisplaySettingsStufen.Eins:
                        return parameter.Mahnintervall1;
                    case DisplaySettingsStufen.Zwei:
                        return parameter.Mahnintervall2;
                    case DisplaySettingsStufen.Drei:
                        return parameter.Mahnintervall3;
                    case DisplaySettingsStufen.Vier:
                        return parameter.Mahnintervall4;
                    default:
                        return 0;
                }
            }
            set
            {
                if (parameter == null)
                    return;
                if (Intervall != value)
                {
                    this.ignoreParameterPropertyChanged = true;
                    switch (stufe)
                    {
                        case DisplaySettingsStufen.Eins:
                            parameter.Mahnintervall1 = value;
                            break;
                        case DisplaySettingsStufen.Zwei:
                            parameter.Mahnintervall2 = value;
                            break;
                        case DisplaySettingsStufen.Drei:
                            parameter.Mahnintervall3 = value;
                            break;
                        case DisplaySettingsStufen.Vier:
                            parameter.Mahnintervall4 = value;
                            break;
                    }
                    this.ignoreParameterPropertyChanged = false;
                    this.OnPropertyChanged(nameof(Intervall));
                }
            }
        }


        /// <summary>
        /// The grid listens to this event through bindList to refresh single rows.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Copies nothing and checks for subscribers before raising; an empty name tells the
        /// listener that every property changed.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }

}

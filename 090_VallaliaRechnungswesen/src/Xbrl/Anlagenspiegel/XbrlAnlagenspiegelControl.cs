/*
 * Shows an asset schedule table in a tree grid and lets the user edit it. Each grid row is a
 * position or an asset, and each value column is one development item. Display(tabelle) checks the
 * table, copies its three view settings into the toolstrip combo boxes and then rebuilds the grid
 * through the private Display(), which picks columns by the column view type and rows by the row
 * view type. RefreshView then fills in the cell values. Combo box changes write the new setting
 * back into the bound table and rebuild the grid, and grid edits pass through BeforeEdit and
 * AfterEdit before RefreshView runs again. The bound table, the position column and the column
 * chooser form are state shared by all these handlers, and most toolstrip buttons only raise
 * events for subscribers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Rechnungswesen.Xbrl;
using C1.Win.C1FlexGrid;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Xbrl.Anlagenspiegel {
    /// <summary>
    /// Control zur Anzeige und Bearbeitung des Anlagenspiegel.
    /// </summary>
    public class XbrlAnlagenspiegelControl : UserControl {

        #region private
        /// <summary>
        /// The table currently bound to the grid, or null when nothing is shown. Clear resets it,
        /// and every handler that writes settings or edits back checks it for null first.
        /// </summary>
        private XbrlAnlagenspiegelTabelle tabelle = null;
        #endregion private

        #region public

        /// <summary>
        /// Das Ereignis wird ausgelöst wenn auf den Button "vallalia.anlag starten" geklickt wurde
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn auf den Button \"vallalia.anlag starten\" geklickt wurde")]
        public event EventHandler StartAnlagClicked;
        /// <summary>
        /// Das Ereignis wird ausgelöst wenn für die manuelle Eignabe die Werte aus vallalia.anlag übernommen werden sollen
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn für die manuelle Eignabe die Werte aus vallalia.anlag übernommen werden sollen")]
        public event EventHandler ReCalcForManualClicked;
        /// <summary>
        /// Das Ereignis wird ausgelöst wenn für die manuelle Eingabe die Werte aus vallalia.anlag von einem anderen Mandanten übernommen werden sollen
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn für die manuelle Eingabe die Werte aus vallalia.anlag von einem anderen Mandanten übernommen werden sollen")]
        public event EventHandler ReCalcForManualFromOtherMandantClicked;
        /// <summary>
        /// Das Ereignis wird ausgelöst wenn für die manuelle Eingabe aus vallalia.anlag E-Bilanz Analgenspiegel importiert werden sollen
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn für die manuelle Eingabe aus vallalia.anlag E-Bilanz Analgenspiegel importiert werden sollen")]
        public event EventHandler ReCalcForManualromAnlagEBilanzSpiegelClicked;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="XbrlAnlagenspiegelControl"/> Klasse.
        /// </summary>
        public XbrlAnlagenspiegelControl() {
            // Must run first, because it creates the grid, the toolstrip items and the combo boxes
            // that the rest of the constructor fills and styles.
            InitializeComponent();

            this.Font = SystemFonts.MessageBoxFont;

            // The icons are loaded once into readonly fields. grid_OwnerDrawCell and
            // SetBerBestAnlgSpiegelCheckImage reuse them on every paint or check change.
            imageUserEdit = Vallalia.Rechnungswesen.Images.stift;
            imageErrorRed = Vallalia.Rechnungswesen.Images.error;
            imageErrorRedPen = Vallalia.Rechnungswesen.Images.errorStift;
            imageErrorGray = Vallalia.Rechnungswesen.Images.errorGray;
            imageBerBestAnlgSpiegelChecked = Vallalia.Rechnungswesen.Images.checkbox_checked;
            imageBerBestAnlgSpiegelUnchecked  = Vallalia.Rechnungswesen.Images.checkbox_unchecked;

            // These two buttons only make sense for manual values, so they start hidden.
            // calculationTypeStripCb_SelectedIndexChanged shows them again whenever the value
            // source becomes Manuell.
            calcAndSetManualStripBn.Visible = false;
            calcAndSetManualFromOtherMandantStripBn.Visible = false;

            // Each combo box item is a DisplayEnum. Its text comes from the converter and Wert
            // keeps the enum value, which the private CalculationType, ColumnViewType and
            // RowViewType properties cast back.
            var descWerteherkunft = new ComponentModel.DescriptiveEnumConverter(typeof(XbrlAnlagenspiegelCalculationTypes));
            calculationTypeStripCb.Items.Clear();

            foreach (XbrlAnlagenspiegelCalculationTypes type in Enum.GetValues(typeof(XbrlAnlagenspiegelCalculationTypes))) {
                calculationTypeStripCb.Items.Add(new DisplayEnum() { Wert = type, Bezeichnung = descWerteherkunft.ConvertToString(type) });
            }
            // Selecting the item raises SelectedIndexChanged, so the handler already runs here.
            // With no table bound it only sets button visibility and calls Display(), which
            // empties the grid.
            CalculationType = XbrlAnlagenspiegelCalculationTypes.Berechnung;
            
            var descSpalten = new ComponentModel.DescriptiveEnumConverter(typeof(XbrlAnlagenspiegelColumnViewTypes));
            columnViewTypeStripCb.Items.Clear();

            foreach (XbrlAnlagenspiegelColumnViewTypes type in Enum.GetValues(typeof(XbrlAnlagenspiegelColumnViewTypes))) {
                columnViewTypeStripCb.Items.Add(new DisplayEnum() { Wert = type, Bezeichnung = descSpalten.ConvertToString(type) });
            }
            // Selecting the default raises columnViewTypeStripCb_SelectedIndexChanged. With no
            // table bound, Display() only clears the grid and closes any column chooser.
            ColumnViewType = XbrlAnlagenspiegelColumnViewTypes.Pflichtfelder;

            var descZeilen = new ComponentModel.DescriptiveEnumConverter(typeof(XbrlAnlagenspiegelRowViewTypes));
            rowViewTypeStripCb.Items.Clear();

            foreach (XbrlAnlagenspiegelRowViewTypes type in Enum.GetValues(typeof(XbrlAnlagenspiegelRowViewTypes))) {
                rowViewTypeStripCb.Items.Add(new DisplayEnum() { Wert = type, Bezeichnung = descZeilen.ConvertToString(type) });
            }
            // As with the other combos, selecting the default raises
            // rowViewTypeStripCb_SelectedIndexChanged, which does nothing more than clear the grid
            // while no table is bound.
            RowViewType = XbrlAnlagenspiegelRowViewTypes.MitPositionenUndWirtschaftsgueter;

            // DefinedElements is reset to None so that only the elements set below count as
            // defined by this style. Position and sum columns both build on it.
            styleColReadOnly = grid.Styles.Add("StyleColReadOnly", grid.Styles.Normal );
            styleColReadOnly.DefinedElements = StyleElementFlags.None;
            styleColReadOnly.ForeColor = Color.Black;
            styleColReadOnly.BackColor = Color.WhiteSmoke;

            // The position column wraps long position names. AdjustSize then calls AutoSizeRows so
            // that rows grow to fit the wrapped text.
            styleColPos = grid.Styles.Add("StyleColPos", styleColReadOnly);
            styleColPos.WordWrap = true;

            // Applied in Display to columns whose key has children with an aggregation rule, which
            // marks them as sum columns.
            styleColSum = grid.Styles.Add("StyleColSum", styleColReadOnly);
            styleColSum.ForeColor = Color.Black;
            styleColSum.BackColor = Color.Azure;

            // Position rows are styled by tree level. Level 0 parents get a font one point larger
            // and bold, level 1 parents bold and underlined, level 2 parents bold, and "davon"
            // rows italic.
            styleRowOberPosition0 = grid.Styles.Add("StyleRowOberPosition0", grid.Styles.Normal);
            styleRowOberPosition0.DefinedElements = StyleElementFlags.None;
            styleRowOberPosition0.Font = new System.Drawing.Font(grid.Styles.Normal.Font.Name, grid.Styles.Normal.Font.Size + 1, FontStyle.Bold);

            styleRowOberPosition1 = grid.Styles.Add("StyleRowOberPosition1", grid.Styles.Normal);
            styleRowOberPosition1.DefinedElements = StyleElementFlags.None;
            styleRowOberPosition1.Font = new System.Drawing.Font(grid.Styles.Normal.Font, FontStyle.Bold | FontStyle.Underline);

            styleRowOberPosition2 = grid.Styles.Add("StyleRowOberPosition2", grid.Styles.Normal);
            styleRowOberPosition2.DefinedElements = StyleElementFlags.None;
            styleRowOberPosition2.Font = new System.Drawing.Font(grid.Styles.Normal.Font, FontStyle.Bold);

            styleRowDavonPosition = grid.Styles.Add("StyleRowDavonPosition", grid.Styles.Normal);
            styleRowDavonPosition.DefinedElements = StyleElementFlags.None;
            styleRowDavonPosition.Font = new System.Drawing.Font(grid.Styles.Normal.Font, FontStyle.Italic);

            // Asset rows use an italic font one point smaller than the grid's normal font, so they
            // stand apart from the position rows above them.
            styleRowWg = grid.Styles.Add("StyleRowWg", grid.Styles.Normal);
            styleRowWg.DefinedElements = StyleElementFlags.None;
            styleRowWg.Font = new System.Drawing.Font(grid.Styles.Normal.Font.Name, grid.Styles.Normal.Font.Size - 1, FontStyle.Italic);
                
            // Matches the DefaultValue(true) attribute. The button's visibility is only
            // recalculated on the next change of the value source, and that change also requires
            // Manuell.
            VisibleImportAnlagEBilanzSpiegelButton = true;
            // Brings the checkbox icon in line with the initial Checked state, because
            // CheckedChanged has not fired yet.
            SetBerBestAnlgSpiegelCheckImage();
        }
        #endregion public

        /// <summary>
        /// Sprache zur Anzeige der Beschriftungen im Anlagenspiegel. 
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CultureInfo LanguageCulture { get; set; } 
        /// <summary>
        /// Gibt die Toolstrip zurück welche die Funktionen des Anlagenspiegel bereitstellt. Kann z.B. in einem Formular um eigene Funktionen ergänzt oder ausgeblendet werden.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ToolStrip ToolStrip { get { return toolStrip; } }

        /// <summary>
        /// Soll der Anlagenspiegel als Berichtsbestandteil übommen werden?
        /// </summary>
        public bool BerichtsbestandteilAnlagenspiegel {
            // Maps directly to the toggle button. Setting it raises CheckedChanged, and that event
            // swaps the icon.
            get { return berBestAnlgSpiegelStripBn.Checked; }
            set { berBestAnlgSpiegelStripBn.Checked = value; }
        }

        /// <summary>
        /// Die Beschriftung des Buttons für die Übernahme aus einem anderen Mandanten.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ToolButton_ValuesFromOtherMandant_Text {
            get { return calcAndSetManualFromOtherMandantStripBn.Text; } 
            set { calcAndSetManualFromOtherMandantStripBn.Text = value; }
        }

        /// <summary>
        /// Legt fest ob der Button für "vallalia.anlag starten" und "Werte aus vallalia.anlag übernehmen" angezeigt wird.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool VisibleStartAnlagButton { get { return anlagStartenStripBn.Visible; }
            set { anlagStartenStripBn.Visible = value; }
        }

        /// <summary>
        /// Legt fest ob der Button für für die Übernahme von vallalia.anlag E-Bilanz Anlagenspiegel sichtbar ist.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DefaultValue(true)]
        public bool VisibleImportAnlagEBilanzSpiegelButton { get; set; }

        /// <summary>
        /// Gibt die Position zurück die in der Gridansicht angeklickt ist
        /// </summary>
        /// <value>
        /// Die ausgewählte Position oder Null falls kein Anlagenspiegel Positionsanzeige ausgewählt ist.
        /// </value>
        public XbrlAnlagenspiegelPosition SelectedPostion {
            get { 
              // Reads the UserData of the current row. Asset rows, header rows and no selection
              // (Row = -1) all give null.
              return (grid.Row >= 0) ? grid.Rows[grid.Row].UserData as XbrlAnlagenspiegelPosition: null;
            }
        }
        /// <summary>
        /// Gibt das Wirtschaftsgut zurück das in der Gridansicht angeklickt ist
        /// </summary>
        /// <value>
        /// Das ausgewählte Wirtschaftsgut oder Null falls kein Anlagenspiegel Positionsanzeige ausgewählt ist.
        /// </value>
        public XbrlAnlagenspiegelPositionWg SelectedWg {
            get
            {
                // Gives null for position rows and for the header, because only asset rows carry
                // an XbrlAnlagenspiegelPositionWg.
                return (grid.Row >= 0) ?  grid.Rows[grid.Row].UserData as XbrlAnlagenspiegelPositionWg: null;
            }
        }
        /// <summary>
        /// Gibt die Eigenschaft zurück des Anlagenspiegel die in der Gridansicht angeklickt ist
        /// </summary>
        /// <value>
        /// Die Eigenschaft des Anlagenspiegels oder Null falls kein Anlagenspiegel Positionsanzeige ausgewählt ist.
        /// </value>
        public XbrlAnlagenspiegelEntwicklung SelectedEntwicklung {
            get {
                // The position column and the fixed columns have no development item attached, so
                // selecting them gives null.
                return (grid.Col >= 0)? grid.Cols[grid.Col].UserData as XbrlAnlagenspiegelEntwicklung : null;   
            }
        }

        /// <summary>
        /// Gibt die Tabelle des Anlagenspiegel zurück die angezeigt wird.
        /// </summary>
        /// <value>
        /// Die angezeigte Tabelle des Anlagenspiegel, Null wenn keine angezeigt wird.
        /// </value>
        public XbrlAnlagenspiegelTabelle Tabelle { get { return tabelle; } }

        #region ToolStrip properties 
        /// <summary>
        /// Falls back to Berechnung when nothing is selected. The setter selects the first item
        /// with the same Wert, and if none matches the selection stays unchanged.
        /// </summary>
        private XbrlAnlagenspiegelCalculationTypes CalculationType {
            get { return (calculationTypeStripCb.SelectedItem is DisplayEnum) ? (XbrlAnlagenspiegelCalculationTypes)((DisplayEnum)calculationTypeStripCb.SelectedItem).Wert : XbrlAnlagenspiegelCalculationTypes.Berechnung ; }
            set {
                foreach (var item in calculationTypeStripCb.Items) {
                    if (item is DisplayEnum && (XbrlAnlagenspiegelCalculationTypes)((DisplayEnum)item).Wert == value) {
                        calculationTypeStripCb.SelectedItem = item;
                        break;
                    }
                }
            } 
        }
        /// <summary>
        /// Same pattern as CalculationType, with Pflichtfelder as the fallback when nothing is
        /// selected.
        /// </summary>
        private XbrlAnlagenspiegelColumnViewTypes ColumnViewType {
            get { return (columnViewTypeStripCb.SelectedItem is DisplayEnum) ? (XbrlAnlagenspiegelColumnViewTypes)((DisplayEnum)columnViewTypeStripCb.SelectedItem).Wert : XbrlAnlagenspiegelColumnViewTypes.Pflichtfelder; }
            set {
                foreach (var item in columnViewTypeStripCb.Items) {
                    if (item is DisplayEnum && (XbrlAnlagenspiegelColumnViewTypes)((DisplayEnum)item).Wert == value) {
                        columnViewTypeStripCb.SelectedItem = item;
                        break;
                    }
                }    
            }
        }

        /// <summary>
        /// Same pattern, with MitPositionenUndWirtschaftsgueter as the fallback when nothing is
        /// selected.
        /// </summary>
        private XbrlAnlagenspiegelRowViewTypes RowViewType {
            get { return (rowViewTypeStripCb.SelectedItem is DisplayEnum) ? (XbrlAnlagenspiegelRowViewTypes)((DisplayEnum)rowViewTypeStripCb.SelectedItem).Wert : XbrlAnlagenspiegelRowViewTypes.MitPositionenUndWirtschaftsgueter; }
            set {                
                foreach (var item in rowViewTypeStripCb.Items) {
                    if (item is DisplayEnum && (XbrlAnlagenspiegelRowViewTypes)((DisplayEnum)item).Wert == value) {
                        rowViewTypeStripCb.SelectedItem = item;
                        break;
                    }
                }    
            }

        }
        #endregion ToolStrip properties

        /// <summary>
        /// Bereinigt das Gridsteuerelement
        /// </summary>
        public void Clear() {
            // colPos is dropped before rebuilding so that AdjustSize takes its short path.
            // Display() with a null table then removes all non-fixed rows and columns and closes
            // the column chooser.
            colPos = null;
            tabelle = null;
            Display();
        }
        /// <summary>
        /// Bindet eine Tabelle des Anlagenspiegels und stellt sie dar
        /// </summary>
        /// <param name="tabelle">Anlagenspiegel Tabelle die dargestellt wird.</param>
        public void Display(XbrlAnlagenspiegelTabelle tabelle) {
            // Null and uninitialized tables are rejected before the grid is touched, so a failed
            // call leaves the previous display intact.
            if (tabelle == null) {
                throw new ArgumentNullException("tabelle");
            }
            if (!tabelle.IsInitialize) {
                throw new ArgumentException("Der Anlagenspiegel wurde noch nicht initialisiert.", "tabelle");
            }
            // Clear sets tabelle to null, so the three setters that follow raise their change
            // handlers while no table is bound. Those handlers therefore neither write combo
            // values back into the new table nor rebuild with half-applied settings. The single
            // full build happens at the end.
            Clear();

            //Einstellungen 
            this.ColumnViewType = tabelle.ColumnViewType; 
            this.CalculationType = tabelle.CalculationType;
            this.RowViewType = tabelle.RowViewType;

            // The table is bound only after the combos reflect its settings, so the Display() that
            // follows reads a consistent set of view types.
            this.tabelle = tabelle;
            Display();
        }

        private void Display() {
            // Saves the caller's Redraw state. Only the outermost call turns drawing off, and only
            // that call restores it in finally and runs AdjustSize, so nested calls do not resize
            // the grid repeatedly.
            bool redraw = grid.Redraw;
            if (grid.Redraw) {
                grid.Redraw = false; //AdjustSize läuft auch über den Dialog.
            }

            try {
                var significanceSpalten = this.ColumnViewType;
                var significanceZeilen = this.RowViewType;

                // The "..." button is visible only in Manuell column mode. Leaving that mode or
                // having no table closes an open chooser.
                this.columnViewTypeManualStripBn.Visible = (significanceSpalten == XbrlAnlagenspiegelColumnViewTypes.Manuell);
                if ((tabelle == null) || (significanceSpalten != XbrlAnlagenspiegelColumnViewTypes.Manuell)) {
                    ColumnViewTypeManualClose();
                }

                // Removes every non-fixed row and column. This is the rebuild point, so all cell
                // values and styles are recreated below.
                grid.Rows.Count = grid.Rows.Fixed;
                grid.Cols.Count = grid.Cols.Fixed;
                if (tabelle == null) {
                    return;
                }

                // The position column is always the first non-fixed column and is frozen so that
                // it stays in view while scrolling horizontally. It starts at the minimum width,
                // and AdjustSize may widen it later.
                colPos = grid.Cols.Add();
                colPos.Caption = "Position";
                colPos.Width = colPosMinWidth;
                colPos.AllowEditing = false;
                colPos.Style = styleColPos;
                grid.Cols.Frozen = 1;

                foreach (var entw in tabelle.Entwicklungen) {
                    // Each mode has its own visibility rule. AlleImTabellenrahmenschema shows
                    // every column, Pflichtfelder only required ones, Eingaben only those the
                    // table reports as having values, and Querrechnung those flagged for
                    // cross-check. Manuell shows the chosen columns, or all of them when nothing
                    // has been chosen yet.
                    var visible = (significanceSpalten == XbrlAnlagenspiegelColumnViewTypes.AlleImTabellenrahmenschema) ||
                                  ((significanceSpalten == XbrlAnlagenspiegelColumnViewTypes.Pflichtfelder) && entw.IsRequired) ||
                                  ((significanceSpalten == XbrlAnlagenspiegelColumnViewTypes.Manuell) && ((tabelle.ColumnViewTypeManual.Count == 0) || (tabelle.ColumnViewTypeManual.Contains(entw)))) ||
                                  ((significanceSpalten == XbrlAnlagenspiegelColumnViewTypes.Eingaben) && tabelle.HasEntwicklungValues(entw)) ||
                                  ((significanceSpalten == XbrlAnlagenspiegelColumnViewTypes.Querrechnung) && entw.ViewQuerrechnung);
                    if ( visible ) {
                        // The development item is stored as UserData. RefreshView, the edit
                        // handlers, search, tooltips and painting all find it again through this.
                        var col = grid.Cols.Add();
                        col.UserData = entw;
                        col.Caption = entw.GetCaption(LanguageCulture);
                        col.Width = 100;
                        col.TextAlign = entw.IsText ? TextAlignEnum.LeftCenter : TextAlignEnum.RightCenter;
                        col.TextAlignFixed = TextAlignEnum.CenterCenter;
                        // In Manuell mode every visible column is editable, and otherwise only
                        // text columns are. A column marked ReadOnly is still greyed even when
                        // AllowEditing is true, and BeforeEdit then refuses the edit.
                        col.AllowEditing = (tabelle.CalculationType == XbrlAnlagenspiegelCalculationTypes.Manuell) || entw.IsText;
                        if ( (col.AllowEditing == false) || (entw.ReadOnly == true)) {
                            col.Style = styleColReadOnly;
                        }
                        // The sum style replaces the read-only style when any child of the key has
                        // an aggregation rule. The exception is a ReadOnly column in Manuell mode,
                        // which keeps the read-only look.
                        if ( !(tabelle.CalculationType == XbrlAnlagenspiegelCalculationTypes.Manuell && entw.ReadOnly) ) {
                            if (entw.Key.Childs.Any(x => x.AggregationRule != XBRLAggregationRules.none)) {
                                col.Style = styleColSum;
                            }
                        }
                    }
                }

                //Zeilen hinzufüge
                int ebeneRahmen = Math.Max(0, tabelle.Positionen.Select(x => x.KeyAnlagenspiegel.Ebene).DefaultIfEmpty(0).Min());
                // ebeneRahmen is the smallest position level, floored at 0 and 0 when there are no
                // positions. Subtracting it puts the top positions at tree level 0: levels 3, 4
                // and 5 become node levels 0, 1 and 2.
                foreach (var pos in tabelle.Positionen) {
                    // This is the tree level for the asset rows of this position. It stays 0 in
                    // OhnePositionen mode, so assets then appear as top-level rows.
                    int nextLevelChildOffset = 0;
                    // Position rows are added in every row mode except OhnePositionen.
                    if ((significanceZeilen != XbrlAnlagenspiegelRowViewTypes.OhnePositionen )) {
                        if ((significanceZeilen == XbrlAnlagenspiegelRowViewTypes.MitPositionenUndWirtschaftsgueter) ||
                            (significanceZeilen == XbrlAnlagenspiegelRowViewTypes.MitPositionen)) {
                            //Unterpositionen ohne Werte werden nicht angezeigt
                            if (pos.KeyAnlagenspiegel.Parent != tabelle.KeyPositionen) {
                                bool hasValues = false;
                                foreach (var entwPos in tabelle.Entwicklungen) {
                                    var valPos = tabelle.GetValue(pos, entwPos);
                                    if (valPos.ValueNum.HasValue || !string.IsNullOrEmpty(valPos.ValueText)) {
                                        hasValues = true;
                                        break;
                                    }
                                }
                                if (!hasValues) {
                                    continue;
                                }
                            }
                        }
                        // The row carries its position as UserData and becomes a tree node, so the
                        // grid can collapse it together with the asset rows that follow.
                        var row = grid.Rows.Add();
                        row.UserData = pos;
                        row.IsNode = true;
                        row.Node.Level = pos.KeyAnlagenspiegel.Ebene - ebeneRahmen;
                        nextLevelChildOffset = row.Node.Level + 1;
                        row[colPos.Index] = pos.KeyAnlagenspiegel.GetBezeichnung(LanguageCulture);
                        // Bold styles apply only to positions with children at node levels 0 to 2.
                        // Other positions without an aggregation rule get the italic "davon"
                        // style, and the rest keep the column style. For example, a level 1 parent
                        // is bold and underlined, while a level 3 parent with an aggregation rule
                        // stays plain.
                        if (row.Node.Level <= 0 && pos.HasChilds) {
                            row.Style = styleRowOberPosition0;
                        } else if (row.Node.Level <= 1 && pos.HasChilds) {
                            row.Style = styleRowOberPosition1;
                        } else if (row.Node.Level <= 2 && pos.HasChilds) {
                            row.Style = styleRowOberPosition2;
                        } else if (pos.AggregationRule == XBRLAggregationRules.none) {
                            row.Style = styleRowDavonPosition;
                        }
                            
                    }
                    // Asset rows follow their position. In OhnePositionen mode only assets with
                    // errors are added, because the filter below skips error-free ones in that
                    // mode.
                    if ((significanceZeilen == XbrlAnlagenspiegelRowViewTypes.MitPositionenUndWirtschaftsgueter) ||
                        (significanceZeilen == XbrlAnlagenspiegelRowViewTypes.OhnePositionen) ) {
                        foreach (var posWg in pos.Wirtschaftsgueter) {
                            if (!((significanceZeilen == XbrlAnlagenspiegelRowViewTypes.OhnePositionen) && (posWg.HasErros == false))) { //Nur bei diesem Control machen wir ein filtern, da diese Funktion nicht für alle ist.  
                                var row = grid.Rows.Add();
                                row.UserData = posWg;
                                row.IsNode = true;
                                row.Node.Level = nextLevelChildOffset;
                                // For a consolidation mandant number above 0 the text gets a
                                // suffix, giving for example "12 - Pkw - M: 3". Otherwise it reads
                                // "12 - Pkw".
                                if (posWg.KonsoMandantNr > 0) {
                                    row[colPos.Index] = string.Format("{0} - {1} - M: {2}", posWg.WgNummer, posWg.WgBezeichnung, posWg.KonsoMandantNr);
                                } else {
                                    row[colPos.Index] = string.Format("{0} - {1}", posWg.WgNummer, posWg.WgBezeichnung);
                                }
                                row.Style = styleRowWg;
                            }
                        }
                    }
                }

                // Values are filled only after all rows and columns exist, because RefreshView
                // walks the finished grid.
                RefreshView();
                grid.Rows.Frozen = 0;

            } finally {
                // Only restores drawing if this call switched it off. AdjustSize then fits the
                // position column to the columns just built.
                if (grid.Redraw != redraw) {
                    grid.Redraw = redraw;
                    AdjustSize();
                }
            }
        }
        /// <summary>
        /// Den Grid der Breite des Muttercontrols anpassen. 
        /// </summary>
        private void AdjustSize() {
            // With no position column, only the row heights are recalculated. Otherwise the
            // position column takes the client width left over by all other columns, but never
            // less than colPosMinWidth. With 1000 px available and 600 px used it gets 400, and
            // with 800 px used it gets 300 and the grid scrolls.
            if (colPos == null) {
                grid.AutoSizeRows();
                return;
            }
            int breiteToals = 0;
            foreach (Column column in grid.Cols) {
                if (column.Index != colPos.Index) {
                    breiteToals += column.WidthDisplay;
                }
            }
            if ((this.grid.ClientRectangle.Width - breiteToals) >= colPosMinWidth) {
                colPos.WidthDisplay = this.grid.ClientRectangle.Width - breiteToals;
            } else {
                colPos.WidthDisplay = colPosMinWidth;
            }
            // Runs after the width change, because wrapped position names need new row heights.
            grid.AutoSizeRows();
        }
        /// <summary>
        /// Aktualisiert alle Werte im Grid
        /// </summary>
        private void RefreshView() {
            // Uses the same Redraw guard as Display but does not run AdjustSize, because column
            // widths do not change here.
            bool redraw = grid.Redraw;
            if (grid.Redraw) {
                grid.Redraw = false; //AdjustSize läuft auch über den Dialog.
            }
            
            try {
                // Only rows holding a position or an asset get values. Header rows have neither,
                // and columns without a development item, such as the position column, are
                // skipped.
                foreach (Row row in grid.Rows) {
                    var pos = row.UserData as XbrlAnlagenspiegelPosition;
                    var posWg = row.UserData as XbrlAnlagenspiegelPositionWg;

                    if ((pos != null) || (posWg != null)) {//Wenn Position oder Posiotion/WG

                        foreach (Column col in grid.Cols) {
                            var entw = col.UserData as XbrlAnlagenspiegelEntwicklung;
                            if (entw == null) continue;

                            
                            if (posWg != null) {
                                // Asset values are nullable decimals, shown with two decimals in
                                // the current culture. A missing value becomes an empty cell.
                                row[col.Index] = posWg.GetValue(entw)?.ToString("N2") ?? string.Empty;
                            } else if (pos != null) {
                                // A position's value comes from its table. If GetValue returns
                                // null, the cell keeps whatever it already holds.
                                var val = pos.Tabelle.GetValue(pos, entw);
                               
                                if(val != null) {
                                    // Text developments show ValueText as it is. Numeric ones show
                                    // ValueNum as N2, or empty when it has no value.
                                    if (val.Entwicklung.IsText) {
                                        row[col.Index] = val.ValueText;
                                    } else {
                                        row[col.Index] = val.ValueNum?.ToString("N2") ?? string.Empty;
                                    }
                                    
                                }
                                
                            }
                        }
                    }
                }

            }finally {
                // Restores drawing only when this call turned it off, so a caller that had already
                // suspended drawing keeps control of it.
                if (grid.Redraw != redraw) {
                    grid.Redraw = redraw;
                }
            }
        }
        /// <summary>
        /// Änderung des Typ für die Werte.
        /// </summary>
        private void calculationTypeStripCb_SelectedIndexChanged(object sender, EventArgs e) {
            // The chosen value source is stored in the table first. The grid is then rebuilt,
            // because column editability, styles and edit icons all depend on it.
            if (this.tabelle != null) {
                tabelle.CalculationType = this.CalculationType;
            }
            // The import buttons only make sense for manual input. The E-Bilanz import button also
            // needs VisibleImportAnlagEBilanzSpiegelButton to be true.
            calcAndSetManualStripBn.Visible = this.CalculationType == XbrlAnlagenspiegelCalculationTypes.Manuell;
            calcAndSetManualFromOtherMandantStripBn.Visible = this.CalculationType == XbrlAnlagenspiegelCalculationTypes.Manuell;
            calcAndSetManualFromAnlagEBilanzSpiegelStripBn.Visible = this.VisibleImportAnlagEBilanzSpiegelButton && this.CalculationType == XbrlAnlagenspiegelCalculationTypes.Manuell;

            Display();
        }
        /// <summary>
        /// Änderung der gezeigten Spalten.
        /// </summary>
        private void columnViewTypeStripCb_SelectedIndexChanged(object sender, EventArgs e) {
            // Stores the column mode in the table, so that a later Display(tabelle) restores it,
            // and then rebuilds the grid.
            if (this.tabelle != null) {
                tabelle.ColumnViewType = this.ColumnViewType;
            }
            Display();
        }
        /// <summary>
        /// Änderung der gezeigten Zeilen.
        /// </summary>
        private void rowViewTypeStripCb_SelectedIndexChanged(object sender, EventArgs e) {
            // Stores the row mode in the table, so that a later Display(tabelle) restores it, and
            // then rebuilds the grid.
            if (this.tabelle != null) {
                tabelle.RowViewType = this.RowViewType;
            }
            Display();
        }
        /// <summary>
        /// Anzeige der manuellen Auswahl der Spalten des Anlagenspiegel.
        /// </summary>
        private void columnViewTypeManualStripBn_Click(object sender, EventArgs e) {
            // Without a bound table there are no columns to choose from, so the click is ignored.
            if (this.tabelle == null) {
                return;
            }
            ColumnViewTypeManualShow();
        }
        /// <summary>
        /// Öffnet den Dialog zur Auswahl der Spalten.
        /// </summary>
        private void ColumnViewTypeManualShow() {
            // A new chooser is created when none exists or the previous one is disposed.
            // ColumnViewTypeManualClose runs first to unhook the handler from any stale instance.
            // An open chooser is handed the current table again and brought to front.
            if ((columnViewTypeManualForm == null) || (columnViewTypeManualForm.IsDisposed)) {
                ColumnViewTypeManualClose();

                columnViewTypeManualForm = new XbrlAnlagenspiegelColumnViewManualForm();
                columnViewTypeManualForm.ColumnVisibilityChanged += new EventHandler(columnViewTypeManualForm_ColumnVisibilityChanged);
                columnViewTypeManualForm.SetAnlagenspiegel(tabelle, LanguageCulture);
                columnViewTypeManualForm.Show(this);
            } else {
                columnViewTypeManualForm.SetAnlagenspiegel(tabelle, LanguageCulture);
                columnViewTypeManualForm.Activate();
            }
        }
        /// <summary>
        /// Schließen des Dialogs zur Auswahl der Spalten.
        /// </summary>
        private void ColumnViewTypeManualClose() {
            if (columnViewTypeManualForm != null) {
                // Removing a new delegate for the same method and target detaches the existing
                // subscription. The form is closed only if it is still alive, and the field is
                // reset to null in every case.
                columnViewTypeManualForm.ColumnVisibilityChanged -= new EventHandler(columnViewTypeManualForm_ColumnVisibilityChanged);
                if (!(columnViewTypeManualForm.IsDisposed)) {
                    columnViewTypeManualForm.Close();
                }
            }
            columnViewTypeManualForm = null;
        }
        /// <summary>
        /// Änderung der ausgewählten Spalten
        /// </summary>
        private void columnViewTypeManualForm_ColumnVisibilityChanged(object sender, EventArgs e) {
            // Any change of the chosen columns rebuilds the grid. Display reads the selection from
            // tabelle.ColumnViewTypeManual.
            Display();
        }

        /// <summary>
        /// Suche im Anlagenspiegel
        /// </summary>
        private void searchTxt_KeyUp(object sender, KeyEventArgs e) {
            // Search runs only on Enter and ignores blank input. It counts as a value search only
            // if the text contains a comma and parses as a decimal in the current culture, and the
            // sign is ignored, so under a culture with a decimal comma "-1234,50" also finds
            // 1234,50.
            if (e.KeyCode != Keys.Return) return;
            var searchText = searchTxt.Text.Trim();
            if (string.IsNullOrEmpty(searchText)) return;
            decimal val = 0;
            bool isValSearch = searchText.Contains(",") && decimal.TryParse(searchText, out val);
            val = Math.Abs(val);

            // Searching starts at the cell right of the current one. After the first row the
            // column start drops to 0. The second pass restarts at row 0, so the search wraps
            // once, and if nothing matches the selection stays unchanged.
            int galopRow = grid.Row;
            int galopCol = grid.Col + 1;

            for (int i = 1; i <= 2; i++) {
                for (int row = galopRow; row < grid.Rows.Count; row++) {
                    // Row is -1 when nothing is selected, so the first pass then starts at row 0.
                    if (row < 0) continue;

                    var pos = grid.Rows[row].UserData as XbrlAnlagenspiegelPosition;
                    var posWg = grid.Rows[row].UserData as XbrlAnlagenspiegelPositionWg;
                    if (pos == null && posWg == null) continue;

                    // Matches are checked in order. In the position column, a position matches on
                    // part of its name and an asset on part of its name or the exact asset number.
                    // Text cells match on part of their text. Numeric position and asset cells
                    // match when their absolute value equals the searched value.
                    for (int col = galopCol; col < grid.Cols.Count; col++) {
                        if (col < 0) continue;
                        var entw = grid.Cols[col].UserData as XbrlAnlagenspiegelEntwicklung;

                        var val1 = (entw != null && pos != null) ? pos.Tabelle.GetValue(pos, entw) : null;
                        bool found = false;
                        if (col == colPos?.Index && pos != null && pos.KeyAnlagenspiegel.GetBezeichnung(LanguageCulture).IndexOf(searchText, StringComparison.OrdinalIgnoreCase) > -1) {
                            found = true;
                        } else if (col == colPos?.Index && posWg != null &&
                                   ((posWg.WgBezeichnung.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) > -1) ||
                                    (posWg.WgNummer.ToString() == searchText))) {
                            found = true;
                        } else if (val1 != null && val1.Entwicklung.IsText && !string.IsNullOrEmpty(val1.ValueText) && val1.ValueText.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) > -1) {
                            found = true;
                        } else if (val1 != null && !val1.Entwicklung.IsText && val1.ValueNum.HasValue && isValSearch) {
                            if (Math.Abs(val1.ValueNum.Value) == val) {
                                found = true;
                            }
                        } else if (posWg != null && entw != null && isValSearch) {
                            if (posWg.GetValue(entw).HasValue) {
                                if (Math.Abs(posWg.GetValue(entw).Value) == val) {
                                    found = true;
                                }
                            }
                        }
                        // The first hit wins. The row's node is expanded into view, the cell is
                        // selected and the search ends.
                        if (found) {
                            var rowFind = grid.Rows[row];
                            if (rowFind.IsNode) {
                                rowFind.Node.EnsureVisible();
                            }
                            grid.Select(row, col, true);
                            return;
                        }
                    }
                    galopCol = 0;
                }
                galopRow = 0;
            }
        }

        #region Startsections

        /// <summary>
        /// Fordert das Starten von vallalia.anlag an.
        /// </summary>
        private void anlagStartenStripBn_Click(object sender, EventArgs e) {
            // Only raises StartAnlagClicked. The control itself starts nothing.
            OnStartAnlagClicked(EventArgs.Empty);
        }

        /// <summary>
        /// Löschen der manuellen Eingaben oder Korrekturen.
        /// </summary>
        private void remUserEditStripBn_Click(object sender, EventArgs e) {
            // Removes all manual edits from the table and then rebuilds the grid, so that icons
            // and values match the cleaned table.
            if (tabelle == null) {
                return;
            }
            tabelle.ClearUserEdits();
            Display();
        }

        /// <summary>
        /// Übernahme der Werte aus vallalia.anlag in manuelle Eingabe, die vorhandenen Eingaben werden dabei übersichrieben. Auch bereits manuell eingegebene.
        /// </summary>
        private void calcAndSetManualStripBn_Click(object sender, EventArgs e) {
            // The event is raised only while a table is bound. The control does not refresh the
            // grid afterwards.
            if (tabelle == null) {
                return;
            }
            OnReCalcForManualClicked(EventArgs.Empty);
        }
        /// <summary>
        /// Übernahme der Werte aus einem anderne Mandanten.
        /// </summary>
        private void calcAndSetManualFromOtherMandantStripBn_Click(object sender, EventArgs e) {
            // Raises ReCalcForManualFromOtherMandantClicked only while a table is bound. The grid
            // is left unchanged here.
            if (tabelle == null) {
                return;
            }
            OnReCalcForManualFromOtherMandantClicked(EventArgs.Empty);
        }
        /// <summary>
        /// Übernahme der Werte aus vallalia.anlag E-Bilanz Anlagenspiegel.
        /// </summary>
        private void calcAndSetManualFromAnlagEBilanzSpiegelStripBn_Click(object sender, EventArgs e) {
            // Raises ReCalcForManualromAnlagEBilanzSpiegelClicked only while a table is bound. The
            // grid is left unchanged here.
            if (tabelle == null) {
                return;
            }
            OnReCalcForManualromAnlagEBilanzSpiegelClicked(EventArgs.Empty);
        }

        /// <summary>
        /// Die Icons im Toolstrip an je nach Status des checkbox optisch anpassen.
        /// </summary>
        private void SetBerBestAnlgSpiegelCheckImage() {
            // The toggle shows a checked or unchecked checkbox icon instead of a pressed-button
            // look.
            berBestAnlgSpiegelStripBn.Image = berBestAnlgSpiegelStripBn.Checked ? imageBerBestAnlgSpiegelChecked : imageBerBestAnlgSpiegelUnchecked;
        }

        /// <summary>
        /// Änderung der Checkbox als Berichtsbestandteil.
        /// </summary>
        private void berBestAnlgSpiegelStripBn_CheckedChanged(object sender, EventArgs e) {
            // Keeps the icon in line both for user clicks and for changes made through
            // BerichtsbestandteilAnlagenspiegel.
            SetBerBestAnlgSpiegelCheckImage();
        }
        #endregion

        #region Events

        /// <summary>
        /// Löst das Ereignis <see cref="StartAnlagClicked" /> aus (falls es definiert ist).
        /// </summary>
        /// <param name="e">Die zugehörigen <see cref="System.EventArgs" />.</param>
        protected virtual void OnStartAnlagClicked(EventArgs e) {
            // The null-conditional Invoke reads the delegate once, so no subscribers means nothing
            // happens.
            StartAnlagClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Löst das Ereignis <see cref="ReCalcForManualClicked" /> aus (falls es definiert ist).
        /// </summary>
        /// <param name="e">Die zugehörigen <see cref="System.EventArgs" />.</param>
        protected virtual void OnReCalcForManualClicked(EventArgs e) {
            ReCalcForManualClicked?.Invoke(this, e);
        }
        /// <summary>
        /// Löst das Ereignis <see cref="ReCalcForManualFromOtherMandantClicked" /> aus (falls es definiert ist).
        /// </summary>
        /// <param name="e">Die zugehörigen <see cref="System.EventArgs" />.</param>
        protected virtual void OnReCalcForManualFromOtherMandantClicked(EventArgs e) {
            ReCalcForManualFromOtherMandantClicked?.Invoke(this, e);
        }
        /// <summary>
        /// Löst das Ereignis <see cref="ReCalcForManualromAnlagEBilanzSpiegelClicked" /> aus (falls es definiert ist).
        /// </summary>
        /// <param name="e">Die zugehörigen <see cref="System.EventArgs" />.</param>
        protected virtual void OnReCalcForManualromAnlagEBilanzSpiegelClicked(EventArgs e) {
            ReCalcForManualromAnlagEBilanzSpiegelClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Grid auf einen Doppelklick prüfen.
        /// </summary>
        private void grid_DoubleClick(object sender, EventArgs e) {
            // Forwards a grid double click as the control's own DoubleClick. Subscribers can then
            // read SelectedPostion, SelectedWg or SelectedEntwicklung.
            this.OnDoubleClick(EventArgs.Empty);
        }

        /// <summary>
        /// Grid auf das bearbeiten vor Tabellen Edit prüfen
        /// </summary>
        private void grid_BeforeEdit(object sender, RowColEventArgs e) {
            // Edits are refused with no table, in columns without a development item, and on rows
            // holding neither a position nor an asset. Position cells are refused for ReadOnly
            // developments, and for numeric developments outside Manuell mode. Asset cells are
            // editable only for numeric developments in Manuell mode.
            if (e.Row < 0 || e.Col < 0) return;//Bei Top level Rows ist die Column negativ

            if (tabelle == null) {
                e.Cancel = true;
                return;
            }
            var entw = grid.Cols[e.Col].UserData as XbrlAnlagenspiegelEntwicklung;
            if (entw == null) {
                e.Cancel = true;
                return;
            }

            if (grid.Rows[e.Row].UserData is XbrlAnlagenspiegelPosition) {
                if (entw.ReadOnly ||
                    (!entw.IsText && tabelle.CalculationType != XbrlAnlagenspiegelCalculationTypes.Manuell)) {
                    e.Cancel = true;
                    return;
                }
            } else if (grid.Rows[e.Row].UserData is XbrlAnlagenspiegelPositionWg) {
                if (entw.IsText ||
                    tabelle.CalculationType != XbrlAnlagenspiegelCalculationTypes.Manuell) {
                    e.Cancel = true;
                    return;
                }
            } else {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Grid auf das bearbeiten nach Tabellen Edit prüfen
        /// </summary>
        private void grid_AfterEdit(object sender, RowColEventArgs e) {
            // The edited value is written to the position's value object or to the asset,
            // whichever the row holds, because the other reference is null.
            if (e.Row < 0 || e.Col < 0) return; //Bei Top level Rows ist die Column negativ

            var entw = grid.Cols[e.Col].UserData as XbrlAnlagenspiegelEntwicklung;
            if (entw == null) {
                return;
            }
            var pos = grid.Rows[e.Row].UserData as XbrlAnlagenspiegelPosition;
            var val = pos?.Tabelle.GetValue(pos, entw);

            var posWg = grid.Rows[e.Row].UserData as XbrlAnlagenspiegelPositionWg;

            // Text developments take the displayed cell text. Only position values are written,
            // because this branch does not touch the asset.
            if (entw.IsText) {
                val?.SetText(grid.GetDataDisplay(e.Row, e.Col));
            } else {
                // An empty edit clears the value, numbers are converted to decimal, and strings
                // are parsed as decimals in the current culture. An unparsable string changes
                // nothing, and the refresh below puts the stored value back into the cell.
                var valEdit = grid.GetData(e.Row, e.Col);
                if (valEdit == null) {
                    val?.SetNum(null);
                    posWg?.SetValueInternal(entw, null, false, true);
                } else if (valEdit is decimal || valEdit is double || valEdit is int) {
                    val?.SetNum(Convert.ToDecimal(valEdit));
                    posWg?.SetValueInternal(entw, Convert.ToDecimal(valEdit), true, true);
                } else if (valEdit is string) {
                    if (string.IsNullOrEmpty((string)valEdit)) {
                        val?.SetNum(null);
                        posWg?.SetValueInternal(entw, null, false, true);
                    } else {
                        decimal newVal;
                        if (decimal.TryParse((string)valEdit, out newVal)) {
                            val?.SetNum(newVal);
                            posWg?.SetValueInternal(entw, newVal, true, true);
                        }
                    }
                }
            }
            // Every cell is re-read from the table, so the edited cell shows the stored value in
            // N2 format, and any other values the table changed are shown too.
            RefreshView();
        }

        /// <summary>
        /// Mouse Over Tooltip für die Errors aufbereiten.
        /// </summary>
        private void grid_MouseHoverCell(object sender, EventArgs e) {
            // txt starts empty and is applied in finally. Hovering a cell without errors therefore
            // clears the previous tooltip, even on the early returns.
            string txt = string.Empty;
            try {
                int row = grid.MouseRow;
                int col = grid.MouseCol;
                if ((row < 0) || (col < 0)) return;

                var entw = grid.Cols[col].UserData as XbrlAnlagenspiegelEntwicklung;
                if (entw == null) return;

                var val = new List<string>();

                var pos = grid.Rows[row].UserData as XbrlAnlagenspiegelPosition;
                if (pos != null) {
                    // GetValue may return null, so val can become null here. The val?.Count check
                    // below handles that.
                    val = pos.Tabelle.GetValue(pos, entw)?.ErrorText;
                } else {
                    var posWg = grid.Rows[row].UserData as XbrlAnlagenspiegelPositionWg;
                    if (posWg != null) {
                        val = posWg.GetErrorText(entw);
                    }
                }

                if (val?.Count > 0) {
                    txt = string.Join(Environment.NewLine, val);
                }

            } finally {
                toolTip.SetToolTip(grid, txt);
            }
        }

        #endregion Events

        private void grid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e) {
            // Cells at negative indices are not painted here. Header cells still get the group
            // line below, because that line depends only on the columns.
            if (e.Row < 0 || e.Col < 0) return;

            // In the position column only asset rows with errors get an icon, the red error icon.
            if (e.Col == colPos?.Index) {
                var posWg = grid.Rows[e.Row].UserData as XbrlAnlagenspiegelPositionWg;
                if(posWg?.HasErros == true) {
                    e.Image = imageErrorRed;
                }
            } else {
                var entw = grid.Cols[e.Col].UserData as XbrlAnlagenspiegelEntwicklung;
                if (entw != null) {

                    var pos = grid.Rows[e.Row].UserData as XbrlAnlagenspiegelPosition;
                    if (pos != null) {
                        var val = pos.Tabelle.GetValue(pos, entw);
                        if (val != null) {
                            // A pen icon marks a manual edit that counts: any edit on a text
                            // development, or an edit on a numeric one in Manuell mode. The pen
                            // turns red when the value also has errors.
                            if (val.UserEdit && (val.Entwicklung.IsText || val.Tabelle.CalculationType == XbrlAnlagenspiegelCalculationTypes.Manuell)) {
                                if (val.ErrorText.Count > 0) {
                                    e.Image = imageErrorRedPen;
                                } else {
                                    e.Image = imageUserEdit;
                                }
                            } else if (val.ErrorText.Count > 0) {
                                // Errors without a counting edit are shown grey in Berechnung mode
                                // when positions and assets are both listed. In every other case
                                // they are shown red.
                                if (val.Tabelle.CalculationType == XbrlAnlagenspiegelCalculationTypes.Berechnung && val.Tabelle.RowViewType == XbrlAnlagenspiegelRowViewTypes.MitPositionenUndWirtschaftsgueter) {
                                    //Wenn Hauptpositionen aus der Wg. Ansicht sind, dann normales Errorsymbol 
                                    e.Image = imageErrorGray;
                                } else {
                                    e.Image = imageErrorRed;
                                }
                            }
                        }
                    } else {
                        var posWg = grid.Rows[e.Row].UserData as XbrlAnlagenspiegelPositionWg;
                        if (posWg != null) {
                            // For assets the pen icon appears only in Manuell mode. Otherwise
                            // errors alone give the red icon.
                            if (posWg.GetUserEdit(entw) && entw.Tabelle.CalculationType == XbrlAnlagenspiegelCalculationTypes.Manuell) {
                                if (posWg.GetErrorText(entw).Count > 0) {
                                    e.Image = imageErrorRedPen;
                                }  else {
                                     e.Image = imageUserEdit;
                                }
                            } else if (posWg.GetErrorText(entw).Count > 0) {
                                e.Image = imageErrorRed;
                            }
                        }
                    }
                }
            }

            // instruct to draw default cell display (icons and text)
            if (!e.Handled) e.DrawCell();

            // A black line is drawn at the right edge of a cell where the InternalGroup changes
            // between this column and the next. The last column is compared with null, so it gets
            // the line whenever its group is set. The position column has no development, so it
            // gets a line only when the first value column has a group.
            var entwCurrent = grid.Cols[e.Col].UserData as XbrlAnlagenspiegelEntwicklung;
            var entwNext = e.Col < (grid.Cols.Count - 1) ? grid.Cols[e.Col + 1].UserData as XbrlAnlagenspiegelEntwicklung : null;

            if (entwCurrent?.InternalGroup != entwNext?.InternalGroup) {
                using (var boarderGroupLine = new Pen(Color.Black, 1)) {
                    e.Graphics.DrawLine(boarderGroupLine, e.Bounds.Right - 1, e.Bounds.Top, e.Bounds.Right - 1, e.Bounds.Bottom);
                }
            }
        }

        private void grid_SizeChanged(object sender, EventArgs e) {
            // Each resize fits the position column to the new width again.
            AdjustSize();
        }

        /// <summary>
        /// Dispose afterwards
        /// </summary>
        protected override void Dispose(bool disposing) {
            // The chooser form is closed and unhooked, and the grid is cleared, before the
            // components and the base control are disposed.
            if (disposing) {
                ColumnViewTypeManualClose();
                Clear();
            }

            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Generated Code
        /// <summary>
        /// The combo box item type. ToString supplies the shown text, and Wert holds the boxed enum
        /// value that the view type properties cast back.
        /// </summary>
        private sealed class DisplayEnum {
            public string Bezeichnung { get; set; }
            public Enum Wert { get; set; }

            public override string ToString() {
                return Bezeichnung;
            }
        }

        private Vallalia.Common.Controls.ProfessionalFlexGrid grid;
        private System.Windows.Forms.Panel searchPanel;
        private System.Windows.Forms.Label searchLb;
        private System.Windows.Forms.TextBox searchTxt;
        #region Images
        /// <summary>
        /// These icons are set once in the constructor and drawn by grid_OwnerDrawCell.
        /// </summary>
        readonly System.Drawing.Image imageUserEdit;
        readonly System.Drawing.Image imageErrorRed;
        readonly System.Drawing.Image imageErrorRedPen;
        readonly System.Drawing.Image imageErrorGray;
        #endregion Images
        #region Styles
        /// <summary>
        /// These grid styles are created once in the constructor and reused by every rebuild.
        /// </summary>
        readonly C1.Win.C1FlexGrid.CellStyle styleColReadOnly;
        readonly C1.Win.C1FlexGrid.CellStyle styleColSum;
        readonly C1.Win.C1FlexGrid.CellStyle styleColPos;
        readonly C1.Win.C1FlexGrid.CellStyle styleRowOberPosition0;
        readonly C1.Win.C1FlexGrid.CellStyle styleRowOberPosition1;
        readonly C1.Win.C1FlexGrid.CellStyle styleRowOberPosition2;
        readonly C1.Win.C1FlexGrid.CellStyle styleRowDavonPosition;
        readonly C1.Win.C1FlexGrid.CellStyle styleRowWg;
        #endregion Styles
        /// <summary>
        /// The position column of the current build, or null when no table is shown. AdjustSize,
        /// search and painting compare against its index.
        /// </summary>
        C1.Win.C1FlexGrid.Column colPos;
        /// <summary>
        /// Pixel width the position column starts with and never shrinks below in AdjustSize.
        /// </summary>
        const int colPosMinWidth = 300;

        private Vallalia.Common.Controls.ToolStripEx toolStrip;
        private System.Windows.Forms.ToolStripButton berBestAnlgSpiegelStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;

        private System.Windows.Forms.ToolStripComboBox calculationTypeStripCb;
        private System.Windows.Forms.ToolStripButton remUserEditStripBn;
        private System.Windows.Forms.ToolStripButton calcAndSetManualStripBn;
        private System.Windows.Forms.ToolStripButton calcAndSetManualFromOtherMandantStripBn;
        private System.Windows.Forms.ToolStripButton anlagStartenStripBn;
        private System.Windows.Forms.ToolStripButton calcAndSetManualFromAnlagEBilanzSpiegelStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;

        private System.Windows.Forms.ToolStripLabel toolStripLabel4;
        private System.Windows.Forms.ToolStripComboBox columnViewTypeStripCb;
        private System.Windows.Forms.ToolStripButton columnViewTypeManualStripBn;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripLabel toolStripLabel5;
        private System.Windows.Forms.ToolStripComboBox rowViewTypeStripCb;

        /// <summary>
        /// The two checkbox icons that SetBerBestAnlgSpiegelCheckImage switches between.
        /// </summary>
        readonly System.Drawing.Image imageBerBestAnlgSpiegelChecked;
        readonly System.Drawing.Image imageBerBestAnlgSpiegelUnchecked;

        private System.Windows.Forms.ToolTip toolTip;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The modeless column chooser, or null when none has been opened through
        /// ColumnViewTypeManualShow or after ColumnViewTypeManualClose.
        /// </summary>
        private XbrlAnlagenspiegelColumnViewManualForm columnViewTypeManualForm;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XbrlAnlagenspiegelControl));
            this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.searchPanel = new System.Windows.Forms.Panel();
            this.searchLb = new System.Windows.Forms.Label();
            this.searchTxt = new System.Windows.Forms.TextBox();
            this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.berBestAnlgSpiegelStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.calculationTypeStripCb = new System.Windows.Forms.ToolStripComboBox();
            this.remUserEditStripBn = new System.Windows.Forms.ToolStripButton();
            this.calcAndSetManualStripBn = new System.Windows.Forms.ToolStripButton();
            this.calcAndSetManualFromOtherMandantStripBn = new System.Windows.Forms.ToolStripButton();
            this.anlagStartenStripBn = new System.Windows.Forms.ToolStripButton();
            this.calcAndSetManualFromAnlagEBilanzSpiegelStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            this.columnViewTypeStripCb = new System.Windows.Forms.ToolStripComboBox();
            this.columnViewTypeManualStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel5 = new System.Windows.Forms.ToolStripLabel();
            this.rowViewTypeStripCb = new System.Windows.Forms.ToolStripComboBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.searchPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoResize = false;
            this.grid.ColumnInfo = "0,0,0,0,0,85,Columns:";
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.grid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.grid.Location = new System.Drawing.Point(0, 25);
            this.grid.Name = "grid";
            this.grid.ReselectWithRightMouse = true;
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grid.Size = new System.Drawing.Size(1015, 199);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 0;
            this.grid.Tree.Column = 0;
            this.grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            this.grid.MouseHoverCell += new System.EventHandler(this.grid_MouseHoverCell);
            this.grid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.grid_BeforeEdit);
            this.grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.grid_AfterEdit);
            this.grid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.grid_OwnerDrawCell);
            this.grid.SizeChanged += new System.EventHandler(this.grid_SizeChanged);
            this.grid.DoubleClick += new System.EventHandler(this.grid_DoubleClick);
            // 
            // searchPanel
            // 
            this.searchPanel.Controls.Add(this.searchLb);
            this.searchPanel.Controls.Add(this.searchTxt);
            this.searchPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.searchPanel.Location = new System.Drawing.Point(0, 224);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.Size = new System.Drawing.Size(1015, 33);
            this.searchPanel.TabIndex = 2;
            // 
            // searchLb
            // 
            this.searchLb.AutoSize = true;
            this.searchLb.Location = new System.Drawing.Point(3, 9);
            this.searchLb.Name = "searchLb";
            this.searchLb.Size = new System.Drawing.Size(38, 13);
            this.searchLb.TabIndex = 1;
            this.searchLb.Text = "Suche";
            // 
            // searchTxt
            // 
            this.searchTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchTxt.Location = new System.Drawing.Point(47, 6);
            this.searchTxt.Name = "searchTxt";
            this.searchTxt.Size = new System.Drawing.Size(965, 20);
            this.searchTxt.TabIndex = 0;
            this.searchTxt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.searchTxt_KeyUp);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.berBestAnlgSpiegelStripBn,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.calculationTypeStripCb,
            this.remUserEditStripBn,
            this.calcAndSetManualStripBn,
            this.calcAndSetManualFromOtherMandantStripBn,
            this.anlagStartenStripBn,
            this.calcAndSetManualFromAnlagEBilanzSpiegelStripBn,
            this.toolStripSeparator3,
            this.toolStripLabel4,
            this.columnViewTypeStripCb,
            this.columnViewTypeManualStripBn,
            this.toolStripSeparator4,
            this.toolStripLabel5,
            this.rowViewTypeStripCb});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1015, 25);
            this.toolStrip.TabIndex = 3;
            this.toolStrip.Text = "toolStrip1";
            // 
            // berBestAnlgSpiegelStripBn
            // 
            this.berBestAnlgSpiegelStripBn.CheckOnClick = true;
            this.berBestAnlgSpiegelStripBn.Image = ((System.Drawing.Image)(resources.GetObject("berBestAnlgSpiegelStripBn.Image")));
            this.berBestAnlgSpiegelStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.berBestAnlgSpiegelStripBn.Name = "berBestAnlgSpiegelStripBn";
            this.berBestAnlgSpiegelStripBn.Size = new System.Drawing.Size(153, 22);
            this.berBestAnlgSpiegelStripBn.Text = "in E-Bilanz übernehmen";
            this.berBestAnlgSpiegelStripBn.ToolTipText = "Anlagenspiegel wird ab dem Wirtschaftsjahr 2017 zum Pflichtbestandteil.\r\nÜbermittl" +
    "ungsmöglichkeit als freiwilliger Berichtsbestandteil bereits ab 2016 möglich.";
            this.berBestAnlgSpiegelStripBn.CheckedChanged += new System.EventHandler(this.berBestAnlgSpiegelStripBn_CheckedChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(83, 22);
            this.toolStripLabel1.Text = "Werteherkunft";
            // 
            // calculationTypeStripCb
            // 
            this.calculationTypeStripCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.calculationTypeStripCb.Name = "calculationTypeStripCb";
            this.calculationTypeStripCb.Size = new System.Drawing.Size(120, 25);
            this.calculationTypeStripCb.SelectedIndexChanged += new System.EventHandler(this.calculationTypeStripCb_SelectedIndexChanged);
            // 
            // remUserEditStripBn
            // 
            this.remUserEditStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.remUserEditStripBn.Image = global::Vallalia.Rechnungswesen.Images.stiftDelete;
            this.remUserEditStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.remUserEditStripBn.Name = "remUserEditStripBn";
            this.remUserEditStripBn.Size = new System.Drawing.Size(23, 22);
            this.remUserEditStripBn.Text = "manuelle Eingaben entfernen";
            this.remUserEditStripBn.Click += new System.EventHandler(this.remUserEditStripBn_Click);
            // 
            // calcAndSetManualStripBn
            // 
            this.calcAndSetManualStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.calcAndSetManualStripBn.Image = global::Vallalia.Rechnungswesen.Images.CalculatorHS;
            this.calcAndSetManualStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.calcAndSetManualStripBn.Name = "calcAndSetManualStripBn";
            this.calcAndSetManualStripBn.Size = new System.Drawing.Size(23, 22);
            this.calcAndSetManualStripBn.Text = "Werte aus vallalia.anlag übernehmen";
            this.calcAndSetManualStripBn.Click += new System.EventHandler(this.calcAndSetManualStripBn_Click);
            // 
            // calcAndSetManualFromOtherMandantStripBn
            // 
            this.calcAndSetManualFromOtherMandantStripBn.Image = global::Vallalia.Rechnungswesen.Images.CalculatorHS_Person;
            this.calcAndSetManualFromOtherMandantStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.calcAndSetManualFromOtherMandantStripBn.Name = "calcAndSetManualFromOtherMandantStripBn";
            this.calcAndSetManualFromOtherMandantStripBn.Size = new System.Drawing.Size(23, 22);
            this.calcAndSetManualFromOtherMandantStripBn.ToolTipText = "Von einem anderen Mandanten die Werte aus vallalia.anlag übernehmen";
            this.calcAndSetManualFromOtherMandantStripBn.Click += new System.EventHandler(this.calcAndSetManualFromOtherMandantStripBn_Click);
            // 
            // anlagStartenStripBn
            // 
            this.anlagStartenStripBn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.anlagStartenStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.anlagStartenStripBn.Image = ((System.Drawing.Image)(resources.GetObject("anlagStartenStripBn.Image")));
            this.anlagStartenStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.anlagStartenStripBn.Name = "anlagStartenStripBn";
            this.anlagStartenStripBn.Size = new System.Drawing.Size(68, 22);
            this.anlagStartenStripBn.Text = "vallalia.anlag";
            this.anlagStartenStripBn.ToolTipText = "vallalia.anlag starten";
            this.anlagStartenStripBn.Click += new System.EventHandler(this.anlagStartenStripBn_Click);
            // 
            // calcAndSetManualFromAnlagEBilanzSpiegelStripBn
            // 
            this.calcAndSetManualFromAnlagEBilanzSpiegelStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.calcAndSetManualFromAnlagEBilanzSpiegelStripBn.Image = global::Vallalia.Rechnungswesen.Images.CalculatorHS_Doc;
            this.calcAndSetManualFromAnlagEBilanzSpiegelStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.calcAndSetManualFromAnlagEBilanzSpiegelStripBn.Name = "calcAndSetManualFromAnlagEBilanzSpiegelStripBn";
            this.calcAndSetManualFromAnlagEBilanzSpiegelStripBn.Size = new System.Drawing.Size(23, 22);
            this.calcAndSetManualFromAnlagEBilanzSpiegelStripBn.ToolTipText = "Import vallalia.anlag E-Bilanz Anlagenspiegel";
            this.calcAndSetManualFromAnlagEBilanzSpiegelStripBn.Click += new System.EventHandler(this.calcAndSetManualFromAnlagEBilanzSpiegelStripBn_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel4
            // 
            this.toolStripLabel4.Name = "toolStripLabel4";
            this.toolStripLabel4.Size = new System.Drawing.Size(46, 22);
            this.toolStripLabel4.Text = "Spalten";
            // 
            // columnViewTypeStripCb
            // 
            this.columnViewTypeStripCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.columnViewTypeStripCb.Name = "columnViewTypeStripCb";
            this.columnViewTypeStripCb.Size = new System.Drawing.Size(140, 25);
            this.columnViewTypeStripCb.SelectedIndexChanged += new System.EventHandler(this.columnViewTypeStripCb_SelectedIndexChanged);
            // 
            // columnViewTypeManualStripBn
            // 
            this.columnViewTypeManualStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.columnViewTypeManualStripBn.Image = ((System.Drawing.Image)(resources.GetObject("columnViewTypeManualStripBn.Image")));
            this.columnViewTypeManualStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.columnViewTypeManualStripBn.Name = "columnViewTypeManualStripBn";
            this.columnViewTypeManualStripBn.Size = new System.Drawing.Size(23, 22);
            this.columnViewTypeManualStripBn.Text = "...";
            this.columnViewTypeManualStripBn.ToolTipText = "manuell Felder auswählen";
            this.columnViewTypeManualStripBn.Click += new System.EventHandler(this.columnViewTypeManualStripBn_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel5
            // 
            this.toolStripLabel5.Name = "toolStripLabel5";
            this.toolStripLabel5.Size = new System.Drawing.Size(39, 22);
            this.toolStripLabel5.Text = "Zeilen";
            // 
            // rowViewTypeStripCb
            // 
            this.rowViewTypeStripCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rowViewTypeStripCb.Name = "rowViewTypeStripCb";
            this.rowViewTypeStripCb.Size = new System.Drawing.Size(200, 25);
            this.rowViewTypeStripCb.SelectedIndexChanged += new System.EventHandler(this.rowViewTypeStripCb_SelectedIndexChanged);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 8000;
            this.toolTip.InitialDelay = 300;
            this.toolTip.ReshowDelay = 100;
            // 
            // XbrlAnlagenspiegelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Controls.Add(this.searchPanel);
            this.Controls.Add(this.toolStrip);
            this.Name = "XbrlAnlagenspiegelControl";
            this.Size = new System.Drawing.Size(1015, 257);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.searchPanel.ResumeLayout(false);
            this.searchPanel.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

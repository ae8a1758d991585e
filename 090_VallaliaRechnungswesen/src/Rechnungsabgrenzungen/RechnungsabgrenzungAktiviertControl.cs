/*
 * Shows one accrual booking (RechnungsabgrenzungBilanz) as a summary panel and a tree grid of its
 * intervals, grouped by fiscal year. Init must supply the fiscal years before DisplayBuchung is
 * called with a booking. DisplayBuchung fills the labels and rebuilds the grid. It also records a
 * tooltip text for each row whose activated amount differs from the recalculated one. The hover
 * handler reads those texts back by grid row index.
 */
using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;
using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Rechnungsabgrenzungen
{
    public class RechnungsabgrenzungAktiviertControl : UserControl
    {
        /// <summary>
        /// Grid column indices, resolved once by column name in the constructor.
        /// </summary>
        private readonly int colVon;
        private readonly int colBis;
        private readonly int colAktiviert;
        private readonly int colBetrag;
        /// <summary>
        /// Maps a grid row index to the mismatch text shown when hovering over the Betrag cell of
        /// that row; it is rebuilt on every DisplayBuchung call.
        /// </summary>
        private readonly Dictionary<int, string> betragToolTips;
        private IEnumerable<Wirtschaftsjahr> wirtschaftsjahre;

        private IContainer components;
        private ProfessionalFlexGrid intervalleGrid;
        private VisualStylePanel gridPanel;
        private Label anzahlLabel;
        private Label beginnLabel;
        private Label endeLabel;
        private Label label3;
        private Label label2;
        private Label label1;
        private ToolStrip toolStrip;
        private ToolStripLabel toolStripLabel;
        private VisualStylePanel infoPanel;
        private Label betragGesamtLabel;
        private Label label5;
        private Label betragOffenLabel;
        private Label label9;
        private Label betragAktiviertLabel;
        private Label label7;
        private Divider divider1;
        private ToolTip infoToolTip;

        public RechnungsabgrenzungAktiviertControl()
        {
            InitializeComponent();

            // These lookups need the columns named in the designer's ColumnInfo resource; a
            // renamed column fails here.
            this.colVon = this.intervalleGrid.Cols["Von"].Index;
            this.colBis = this.intervalleGrid.Cols["Bis"].Index;
            this.colAktiviert = this.intervalleGrid.Cols["Aktiviert"].Index;
            this.colBetrag = this.intervalleGrid.Cols["Betrag"].Index;
            this.betragToolTips = new Dictionary<int, string>();
        }

        public void Init(IEnumerable<Wirtschaftsjahr> wirtschaftsjahre)
        {
            // Null is rejected here, so a later null in the field only means Init has not run yet.
            this.wirtschaftsjahre = wirtschaftsjahre ?? throw new ArgumentNullException(nameof(wirtschaftsjahre));
        }

        /// <summary>
        /// A null booking resets every label to "-" and empties the grid; it needs no prior Init.
        /// </summary>
        public void DisplayBuchung(RechnungsabgrenzungBilanz buchung)
        {
            Wirtschaftsjahr buchungsJahr = null;
            Dictionary<Wirtschaftsjahr, List<Tuple<DateTime, DateTime, int>>> intervalle = null;

            // The cast to object makes this a reference null check that bypasses any == overload
            // on the booking type.
            if ((object)buchung != null)
            {
                if (this.wirtschaftsjahre == null)
                {
                    throw new InvalidOperationException("Steuerungselement wurde noch nicht initialisiert.");
                }
                // Returns the intervals per fiscal year and reports through buchungsJahr the year
                // the booking starts in.
                intervalle = buchung.GetIntervalle(this.wirtschaftsjahre, out buchungsJahr);

                toolStripLabel.Text = $"Aktivierungen für Rechnungsabgrenzung {buchung.Nummer}:";
                beginnLabel.Text = buchung.Belegdatum.ToShortDateString();
                // DateTime.MinValue serves as "no due date" and is shown as "-".
                endeLabel.Text = buchung.Faelligdatum != DateTime.MinValue ? buchung.Faelligdatum.ToShortDateString() : "-";
                // Example: years holding 4, 12 and 8 intervals with 4 in the starting year and 10
                // activations give "24, davon 4 im ersten Wirtschaftsjahr (10 aktiviert + 14
                // offen)".
                int anzahlBuchungsjahr = intervalle.TryGetValue(buchungsJahr, out var buchungsjahrIntervalle) ? buchungsjahrIntervalle.Count : 0;
                int anzahlGesamt = intervalle.Sum(i => i.Value.Count);
                anzahlLabel.Text = $"{anzahlGesamt}, davon {anzahlBuchungsjahr} im ersten Wirtschaftsjahr{Environment.NewLine}({buchung.Aktivierungen.Count} aktiviert + {anzahlGesamt - buchung.Aktivierungen.Count} offen)";
                betragGesamtLabel.Text = buchung.Betrag.ToString("N2");
                decimal betragAktiviert = buchung.Aktivierungen.Sum(i => i.Item3);
                betragAktiviertLabel.Text = betragAktiviert.ToString("N2");
                betragOffenLabel.Text = (buchung.Betrag - betragAktiviert).ToString("N2");
                // Green only when the activated sum matches the total exactly; any remainder,
                // positive or negative, shows red.
                betragOffenLabel.ForeColor = buchung.Betrag == betragAktiviert ? Color.Green : Color.Red;
            }
            else
            {
                toolStripLabel.Text = "Keine Rechnungsabgrenzung ausgewählt";
                betragAktiviertLabel.Text
                    = betragOffenLabel.Text
                    = betragGesamtLabel.Text
                    = anzahlLabel.Text
                    = endeLabel.Text
                    = beginnLabel.Text
                    = "-";
            }

            try
            {
                // Redraw is off while rows are rebuilt; the finally block turns it back on even if
                // building fails.
                intervalleGrid.Redraw = false;

                // Drops all data rows but keeps the fixed header rows.
                intervalleGrid.Rows.Count = intervalleGrid.Rows.Fixed;

                // Old entries would point at row indices that are about to be reused.
                betragToolTips.Clear();

                if ((object)buchung != null)
                {
                    foreach (var intervalleItem in intervalle)
                    {
                        var row = intervalleGrid.Rows.Add();
                        row.IsNode = true;
                        row.Node.Level = 0;
                        // Reference comparison marks the node of the year GetIntervalle reported
                        // as the starting year.
                        if ((object)intervalleItem.Key == (object)buchungsJahr)
                        {
                            row[0] = $"{intervalleItem.Key.Beginndatum.ToShortDateString()} - {intervalleItem.Key.Endedatum.ToShortDateString()} (Beginn)";
                        }
                        else
                        {
                            row[0] = $"{intervalleItem.Key.Beginndatum.ToShortDateString()} - {intervalleItem.Key.Endedatum.ToShortDateString()}";
                        }

                        foreach (var intervall in intervalleItem.Value)
                        {
                            // Takes the first activation dated inside the interval, bounds
                            // inclusive; any further activation in the same interval is not shown.
                            var aktivierung = buchung.Aktivierungen.Find(i => i.Item2 >= intervall.Item1 && i.Item2 <= intervall.Item2);

                            row = intervalleGrid.Rows.Add();
                            row.IsNode = true;
                            row.Node.Level = 1;
                            row[this.colVon] = intervall.Item1.ToShortDateString();
                            row[this.colBis] = intervall.Item2.ToShortDateString();
                            row[this.colAktiviert] = aktivierung != null ? aktivierung.Item2.ToShortDateString() : "-";
                            row[this.colBetrag] = aktivierung != null ? aktivierung.Item3.ToString("N2") : "-";
                            if (aktivierung != null)
                            {
                                // Recomputes the expected amount for the activation date; a
                                // mismatch turns the cell red and stores a tooltip under this
                                // row's index.
                                var calcedBetrag = buchung.CalcBetrag(this.wirtschaftsjahre, aktivierung.Item2);
                                if (calcedBetrag != aktivierung.Item3)
                                {
                                    this.intervalleGrid.GetCellRange(row.Index, this.colBetrag).StyleNew.ForeColor = Color.Red;
                                    this.betragToolTips.Add(row.Index, "Entspricht nicht dem berechneten Betrag: " + calcedBetrag.ToString("N2"));
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                this.intervalleGrid.Redraw = true;
                // Fits the tree column to the year and interval captions after the rows are
                // rebuilt.
                this.intervalleGrid.AutoSizeCol(0);
            }
        }

        private void intervalleGrid_MouseHoverCell(object sender, EventArgs e)
        {
            string ttText = string.Empty;
            // Outside the Betrag column the text stays empty, which clears the tooltip.
            if (this.betragToolTips != null && this.intervalleGrid.MouseCol == this.colBetrag)
            {
                // Rows without a recorded mismatch leave ttText at the dictionary default.
                this.betragToolTips.TryGetValue(this.intervalleGrid.MouseRow, out ttText);
            }
            this.infoToolTip.SetToolTip(this.intervalleGrid, ttText);
        }

        /// <summary>
        /// Disposes the designer container, which owns infoToolTip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer layout loads the grid columns from resources and wires the hover handler
        /// that the tooltip logic depends on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RechnungsabgrenzungAktiviertControl));
            this.intervalleGrid = new ProfessionalFlexGrid();
            this.gridPanel = new VisualStylePanel();
            this.anzahlLabel = new Label();
            this.beginnLabel = new Label();
            this.endeLabel = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.toolStrip = new ToolStrip();
            this.toolStripLabel = new ToolStripLabel();
            this.infoPanel = new VisualStylePanel();
            this.divider1 = new Divider();
            this.betragOffenLabel = new Label();
            this.label9 = new Label();
            this.betragAktiviertLabel = new Label();
            this.label7 = new Label();
            this.betragGesamtLabel = new Label();
            this.label5 = new Label();
            this.infoToolTip = new ToolTip(this.components);
            ((ISupportInitialize)this.intervalleGrid).BeginInit();
            this.gridPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.infoPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // intervalleGrid
            // 
            this.intervalleGrid.AllowDragging = AllowDraggingEnum.None;
            this.intervalleGrid.AllowEditing = false;
            this.intervalleGrid.AllowMerging = AllowMergingEnum.Nodes;
            this.intervalleGrid.AllowSorting = AllowSortingEnum.None;
            this.intervalleGrid.AutoGenerateColumns = false;
            this.intervalleGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.intervalleGrid.ColumnInfo = resources.GetString("intervalleGrid.ColumnInfo");
            this.intervalleGrid.Dock = DockStyle.Fill;
            this.intervalleGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.intervalleGrid.ExtendLastCol = true;
            this.intervalleGrid.HighLight = HighLightEnum.WithFocus;
            this.intervalleGrid.Location = new Point(1, 0);
            this.intervalleGrid.Name = "intervalleGrid";
            this.intervalleGrid.Rows.Count = 1;
            this.intervalleGrid.Rows.DefaultSize = 17;
            this.intervalleGrid.Size = new Size(328, 143);
            this.intervalleGrid.StyleInfo = resources.GetString("intervalleGrid.StyleInfo");
            this.intervalleGrid.TabIndex = 0;
            this.intervalleGrid.Tree.Column = 0;
            this.intervalleGrid.Tree.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.intervalleGrid.Tree.Style = TreeStyleFlags.Complete;
            this.intervalleGrid.MouseHoverCell += new EventHandler(this.intervalleGrid_MouseHoverCell);
            // 
            // gridPanel
            // 
            this.gridPanel.BorderSides = ToolStripStatusLabelBorderSides.Bottom | ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Right;
            this.gridPanel.BorderStyle = BorderStyle.FixedSingle;
            this.gridPanel.Controls.Add(this.intervalleGrid);
            this.gridPanel.Dock = DockStyle.Fill;
            this.gridPanel.Location = new Point(0, 156);
            this.gridPanel.Name = "gridPanel";
            this.gridPanel.Size = new Size(330, 144);
            this.gridPanel.TabIndex = 2;
            // 
            // anzahlLabel
            // 
            this.anzahlLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.anzahlLabel.AutoEllipsis = true;
            this.anzahlLabel.Location = new Point(90, 42);
            this.anzahlLabel.Margin = new Padding(3);
            this.anzahlLabel.Name = "anzahlLabel";
            this.anzahlLabel.Size = new Size(236, 26);
            this.anzahlLabel.TabIndex = 5;
            this.anzahlLabel.Text = "-";
            // 
            // beginnLabel
            // 
            this.beginnLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.beginnLabel.AutoEllipsis = true;
            this.beginnLabel.Location = new Point(90, 4);
            this.beginnLabel.Margin = new Padding(3);
            this.beginnLabel.Name = "beginnLabel";
            this.beginnLabel.Size = new Size(236, 13);
            this.beginnLabel.TabIndex = 1;
            this.beginnLabel.Text = "-";
            // 
            // endeLabel
            // 
            this.endeLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.endeLabel.AutoEllipsis = true;
            this.endeLabel.Location = new Point(90, 23);
            this.endeLabel.Margin = new Padding(3);
            this.endeLabel.Name = "endeLabel";
            this.endeLabel.Size = new Size(236, 13);
            this.endeLabel.TabIndex = 3;
            this.endeLabel.Text = "-";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(3, 42);
            this.label3.Margin = new Padding(3);
            this.label3.Name = "label3";
            this.label3.Size = new Size(53, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Intervalle:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(3, 23);
            this.label2.Margin = new Padding(3);
            this.label2.Name = "label2";
            this.label2.Size = new Size(62, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Vorz. Ende:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 4);
            this.label1.Margin = new Padding(3);
            this.label1.Name = "label1";
            this.label1.Size = new Size(43, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Beginn:";
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] { this.toolStripLabel });
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size(330, 25);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripLabel
            // 
            this.toolStripLabel.Name = "toolStripLabel";
            this.toolStripLabel.Size = new Size(244, 22);
            this.toolStripLabel.Text = "Aktivierungen für Rechnungsabgrenzung {0}:";
            // 
            // infoPanel
            // 
            this.infoPanel.BorderStyle = BorderStyle.FixedSingle;
            this.infoPanel.Controls.Add(this.divider1);
            this.infoPanel.Controls.Add(this.betragOffenLabel);
            this.infoPanel.Controls.Add(this.label9);
            this.infoPanel.Controls.Add(this.betragAktiviertLabel);
            this.infoPanel.Controls.Add(this.label7);
            this.infoPanel.Controls.Add(this.betragGesamtLabel);
            this.infoPanel.Controls.Add(this.label5);
            this.infoPanel.Controls.Add(this.anzahlLabel);
            this.infoPanel.Controls.Add(this.beginnLabel);
            this.infoPanel.Controls.Add(this.label1);
            this.infoPanel.Controls.Add(this.endeLabel);
            this.infoPanel.Controls.Add(this.label2);
            this.infoPanel.Controls.Add(this.label3);
            this.infoPanel.Dock = DockStyle.Top;
            this.infoPanel.Location = new Point(0, 25);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new Size(330, 131);
            this.infoPanel.TabIndex = 1;
            // 
            // divider1
            // 
            this.divider1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.divider1.Location = new Point(6, 109);
            this.divider1.Margin = new Padding(3, 0, 3, 3);
            this.divider1.Name = "divider1";
            this.divider1.Size = new Size(320, 1);
            this.divider1.TabIndex = 0;
            // 
            // betragOffenLabel
            // 
            this.betragOffenLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.betragOffenLabel.AutoEllipsis = true;
            this.betragOffenLabel.Location = new Point(90, 112);
            this.betragOffenLabel.Margin = new Padding(3);
            this.betragOffenLabel.Name = "betragOffenLabel";
            this.betragOffenLabel.Size = new Size(236, 13);
            this.betragOffenLabel.TabIndex = 11;
            this.betragOffenLabel.Text = "-";
            this.betragOffenLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(3, 112);
            this.label9.Margin = new Padding(3);
            this.label9.Name = "label9";
            this.label9.Size = new Size(68, 13);
            this.label9.TabIndex = 12;
            this.label9.Text = "Betrag offen:";
            // 
            // betragAktiviertLabel
            // 
            this.betragAktiviertLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.betragAktiviertLabel.AutoEllipsis = true;
            this.betragAktiviertLabel.Location = new Point(90, 93);
            this.betragAktiviertLabel.Margin = new Padding(3);
            this.betragAktiviertLabel.Name = "betragAktiviertLabel";
            this.betragAktiviertLabel.Size = new Size(236, 13);
            this.betragAktiviertLabel.TabIndex = 9;
            this.betragAktiviertLabel.Text = "-";
            this.betragAktiviertLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(3, 93);
            this.label7.Margin = new Padding(3);
            this.label7.Name = "label7";
            this.label7.Size = new Size(81, 13);
            this.label7.TabIndex = 10;
            this.label7.Text = "Betrag aktiviert:";
            // 
            // betragGesamtLabel
            // 
            this.betragGesamtLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.betragGesamtLabel.AutoEllipsis = true;
            this.betragGesamtLabel.Location = new Point(90, 74);
            this.betragGesamtLabel.Margin = new Padding(3);
            this.betragGesamtLabel.Name = "betragGesamtLabel";
            this.betragGesamtLabel.Size = new Size(236, 13);
            this.betragGesamtLabel.TabIndex = 7;
            this.betragGesamtLabel.Text = "-";
            this.betragGesamtLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(3, 74);
            this.label5.Margin = new Padding(3);
            this.label5.Name = "label5";
            this.label5.Size = new Size(78, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Betrag gesamt:";
            // 
            // infoToolTip
            // 
            this.infoToolTip.AutomaticDelay = 300;
            this.infoToolTip.AutoPopDelay = 5000;
            this.infoToolTip.InitialDelay = 300;
            this.infoToolTip.ReshowDelay = 60;
            // 
            // RechnungsabgrenzungAktiviertControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gridPanel);
            this.Controls.Add(this.infoPanel);
            this.Controls.Add(this.toolStrip);
            this.Name = "RechnungsabgrenzungAktiviertControl";
            this.Size = new Size(330, 300);
            ((ISupportInitialize)this.intervalleGrid).EndInit();
            this.gridPanel.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.infoPanel.ResumeLayout(false);
            this.infoPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

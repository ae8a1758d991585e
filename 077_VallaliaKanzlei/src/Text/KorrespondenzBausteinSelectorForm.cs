/*
 * Shows a dialog for picking a correspondence or report text block from a tree of Fachbereiche,
 * block groups and blocks, with a read-only rich-text preview of the highlighted block. The
 * constructor sets up row styles and the title. OnShown loads the Fachbereiche and their block
 * groups, keeps only Fachbereiche that have groups, sorts them by Nummer, builds the tree and
 * preselects a Fachbereich row. Each selection change refreshes the preview. After the dialog
 * closes, the caller reads SelectedBaustein and DocumentFont; DialogResult.OK is set only when a
 * block row is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Common.Controls;
using DrariRia;
using C1.Win.C1FlexGrid;

namespace Vallalia.Kanzlei.Text
{ 
    internal class KorrespondenzBausteinSelectorForm : PositionedForm
    {
        private readonly string laufwerk;
        private readonly Korrespondenz.BausteinTypes bausteinTyp;
        private readonly DateTime stichtag;
        private readonly long firstSelectedFachbereichId;
        /// <summary>
        /// Holds each Fachbereich that has at least one group of the requested block type, mapped
        /// to its group collection. It is filled once in OnShown, and DisplayList shows only the
        /// Fachbereiche that appear here.
        /// </summary>
        private readonly Dictionary<Fachbereich, System.Collections.IEnumerable> fachbereiche = new Dictionary<Fachbereich, System.Collections.IEnumerable>();
        private readonly int colBezeichnung;
        /// <summary>
        /// Fachbereich rows are bold and underlined, group rows bold, and blocks that are out of
        /// date on stichtag italic; out-of-date blocks can still be selected.
        /// </summary>
        private readonly CellStyle styleFbUnassigned, styleGruppe, styleUngültig;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button ueberBn;
        private System.Windows.Forms.Button abbrBn;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private VallaliaTextControl vallaliaTextControl;
        private System.Windows.Forms.Panel dokFontPanel;
        private System.Windows.Forms.CheckBox dokFontChk;
        private Vallalia.Common.Controls.ProfessionalFlexGrid bausteineGrid;

        internal Stammdaten.FBKorrBaustein SelectedBaustein
        {
            get
            {
                // Returns a value only for block rows; Fachbereich and group rows carry other
                // UserData, so the cast yields null. The fixed header row has no UserData, which
                // also gives null.
                return (bausteineGrid.Row >= 0 ? bausteineGrid.Rows[bausteineGrid.Row].UserData as FBKorrBaustein : null);
            }       
        }

        internal bool DocumentFont
        {
            get { return dokFontChk.Checked; }         
        }

        public KorrespondenzBausteinSelectorForm(string laufwerk, Korrespondenz.BausteinTypes bausteinTyp,
                                   DateTime stichtag, long selectedFachbereichId, bool visibleCheckBoxDocumentFont)
        {
            // Initialisierung
            InitializeComponent();
            this.Font = SystemFonts.MessageBoxFont;
            dokFontPanel.Visible = visibleCheckBoxDocumentFont;
            this.AcceptButton = ueberBn;
            this.CancelButton = abbrBn;

            // Styles
            styleFbUnassigned = bausteineGrid.Styles.Add("StyleFbUnassigned", bausteineGrid.Styles.Normal);
            // Each style is copied from the grid's Normal style after the form font is set, so
            // only the font style differs from ordinary rows.
            styleFbUnassigned.Font = new Font(styleFbUnassigned.Font, FontStyle.Bold | FontStyle.Underline);
            styleGruppe = bausteineGrid.Styles.Add("StyleGruppe", bausteineGrid.Styles.Normal);
            styleGruppe.Font = new Font(styleGruppe.Font, FontStyle.Bold);
            styleUngültig = bausteineGrid.Styles.Add("StyleUngültig", bausteineGrid.Styles.Normal);
            styleUngültig.Font = new Font(styleUngültig.Font, FontStyle.Italic);
            colBezeichnung = bausteineGrid.Cols["Bezeichnung"].Index;  

            // Übernahme Argumente
            this.laufwerk = laufwerk;
            this.bausteinTyp = bausteinTyp;
            this.stichtag = stichtag;
            firstSelectedFachbereichId = selectedFachbereichId;

            // For any other block type, the title set in InitializeComponent stays in place.
            switch (bausteinTyp)
            {
                case Korrespondenz.BausteinTypes.Korrespondenzbaustein:
                    this.Text = "Korrespondenz Bausteine";
                    break;                
                case Korrespondenz.BausteinTypes.Berichtsbaustein:
                    this.Text = "Berichtsbausteine"; 
                    break;                
            }
       }

        /// <summary>
        /// Loading happens only once the form is shown. Any exception is reported and the dialog is
        /// closed, which leaves the caller without an OK result.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            try
            {
                FachbereichCollection fc;
                // The manager is disposed at the end of this block; the blocks it loaded stay
                // attached to the Fachbereich objects and are read later.
                using (var fm = new FachbereichManager(laufwerk))
                {
                    // Lade Fachbereiche
                    fc = fm.LoadFachbereiche(false, false);
                    fc.RemoveDeleted();

                    // With no Fachbereiche, the dictionary stays empty and the grid shows only its
                    // header row.
                    if (fc.Count > 0)
                    {
                        switch (bausteinTyp)
                        {
                            case Korrespondenz.BausteinTypes.Korrespondenzbaustein:
                                // Lade Korrespondenzbausteine
                                fm.LoadVorlagenKorrBausteine(fc);
                                foreach (Fachbereich fb in fc)
                                    if (fb.VorlagenKorrBausteine.Count > 0)
                                        fachbereiche.Add(fb, fb.VorlagenKorrBausteine);
                                break;
                            case Korrespondenz.BausteinTypes.Berichtsbaustein:
                                // Lade Berichtsbausteine
                                fm.LoadVorlagenBerBausteine(fc);
                                foreach (Fachbereich fb in fc)
                                    if (fb.VorlagenBerBausteine.Count > 0)
                                        fachbereiche.Add(fb, fb.VorlagenBerBausteine);
                                break;
                        }
                    }
                }

                // Sortiere Fachbereiche
                fc.Sort(delegate(Fachbereich x, Fachbereich y) { return ((Fachbereiche)x).Nummer.CompareTo(y.Nummer); });

                // Zeige Liste 
                DisplayList(fc);

                // Wähle Baustein des Fachbereiches aus
                if (firstSelectedFachbereichId > 0)
                {
                    // Only a positive id triggers preselection. The first row whose Fachbereich
                    // has that id is expanded and selected. This is a Fachbereich row, so
                    // SelectedBaustein stays null until the user picks a block under it.
                    foreach (Row r in bausteineGrid.Rows)
                    {
                        Fachbereich fb = r.UserData as Fachbereich;
                        if (fb != null && fb.Id == firstSelectedFachbereichId)
                        {
                            if (r.IsNode)
                                r.Node.Expanded = true;
                            bausteineGrid.Select(r.Index, bausteineGrid.Col, true);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Vallalia.Common.ExceptionHandler.Show(this, ex);
                this.Close();
            }
        }     

        /// <summary>
        /// Rebuilds the whole tree from fbc in its given order, keeping expanded nodes expanded.
        /// </summary>
        private void DisplayList(DrariRia.FachbereichCollection fbc)
        {         
            // Merke Expanded-Stati
            List<object> expandStates = new List<object>();
            // Expanded nodes are remembered by their UserData objects, because the rows themselves
            // are discarded below.
            foreach (Row r in bausteineGrid.Rows)
                if (r.IsNode && r.Node.Expanded && r.UserData != null)
                    expandStates.Add(r.UserData);

            // Aktualisiere Liste
            bausteineGrid.Redraw = false;
            // Removes every data row and keeps only the fixed header row.
            bausteineGrid.Rows.Count = bausteineGrid.Rows.Fixed;
            foreach (Fachbereich fb in fbc)
            {
                System.Collections.IEnumerable bausteinGruppen;
                if (fachbereiche.TryGetValue(fb, out bausteinGruppen))
                {
                    Row r = bausteineGrid.Rows.Add();
                    r.UserData = fb;
                    r.IsNode = true;
                    r.Style = styleFbUnassigned;
                    r.Height = 25;
                    // For example, Nummer 3 and Bezeichnung "Steuern" give "3 - Steuern".
                    r[colBezeichnung] = fb.Nummer + " - " + fb.Bezeichnung;
                    // The Fachbereich row stays at the default level 0, so its groups start at
                    // level 1.
                    DisplayList(bausteinGruppen, 1);
                }
            }

            // Stelle Xpanded-Stati wieder her
            for (int i = bausteineGrid.Rows.Count - 1; i >= 0; i--)
            {
                // A node whose object was expanded before is expanded again. A Fachbereich node
                // that was not expanded is collapsed, and other nodes keep their state. On the
                // first build the list is empty, so every Fachbereich starts collapsed.
                Row r = bausteineGrid.Rows[i];
                if (r.IsNode && r.UserData != null)
                    if (expandStates.Contains(r.UserData))
                        r.Node.Expanded = true;
                    else if (r.UserData is Fachbereich)
                        r.Node.Expanded = false;
            }

            // Aktualisiere Anzeige
            bausteineGrid.Redraw = true;
            // Refreshes the preview, because the selected row may now hold different data.
            Display();
        }

        /// <summary>
        /// Adds, for each group, a row at lvl, its blocks at lvl + 1, and then its subgroups
        /// recursively one level deeper. For example, under a Fachbereich the group is at level 1,
        /// its blocks at 2, a subgroup at 2 and that subgroup's blocks at 3.
        /// </summary>
        private void DisplayList(System.Collections.IEnumerable bausteinGruppen, int lvl)
        {
            foreach (IFBVorlagenGruppeBausteine vbg in bausteinGruppen)
            {
                Row r = bausteineGrid.Rows.Add();
                r.UserData = vbg;
                r.IsNode = true;
                r.Node.Level = lvl;
                r.Style = styleGruppe;
                r[0] = vbg.Bezeichnung;

                foreach (FBKorrBaustein kb in vbg.VorlagenBausteine)
                {
                    r = bausteineGrid.Rows.Add();
                    r.UserData = kb;
                    // Block rows are made nodes as well, so the double-click handler treats them
                    // as nodes without children and accepts them.
                    r.IsNode = true;
                    r.Node.Level = lvl + 1;
                    if (kb.Baustein.IsOutOfDate(stichtag))
                        r.Style = styleUngültig;
                    r[0] = kb.Baustein.Bezeichnung;
                }

                DisplayList(vbg.Untergruppen, lvl + 1);
            }
        }

        private void Display()
        {
            // Clearing first means that a group row, a Fachbereich row or a block with empty
            // content leaves the preview blank instead of showing the previous text.
            vallaliaTextControl.Text = string.Empty;

            var kb = SelectedBaustein;
            if (kb != null && !string.IsNullOrEmpty(kb.Baustein.Inhalt))
            {
                vallaliaTextControl.Load(kb.Baustein.Inhalt, TXTextControl.StringStreamType.RichTextFormat);
            }
        }

        private void abbrBn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ueberBn_Click(object sender, EventArgs e)
        {
            // Fachbereich and group rows give null here, so the OK result is reached only with a
            // block row selected.
            if (this.SelectedBaustein == null)
            {
                MessageBox.Show(this, "Bitte wählen Sie einen Baustein aus.", "Keinen Baustein ausgewählt",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void bausteineGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            Display();
        }

        private void bausteineGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only a left double-click counts, and header rows are ignored.
            if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

            int row = bausteineGrid.Row;
            if (row < bausteineGrid.Rows.Fixed) return;
            Row r = bausteineGrid.Rows[row];
            if (r.IsNode == false) return;

            // Nodes with children toggle open and closed. A childless node goes through the accept
            // button, so its check applies too: an empty group shows the "no block selected"
            // message, and a block row is accepted.
            if (r.Node.Children > 0)
                r.Node.Expanded = !r.Node.Expanded;
            else
                ueberBn.PerformClick();
        }        

        /// <summary>
        /// Disposes the designer-created components before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the tree grid, with its tree in column 0, on the left; the
        /// read-and-select preview on the right, with the document-font checkbox panel docked below
        /// it; and the accept and cancel buttons in the bottom panel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KorrespondenzBausteinSelectorForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.ueberBn = new System.Windows.Forms.Button();
            this.abbrBn = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.bausteineGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.vallaliaTextControl = new VallaliaTextControl();
            this.dokFontPanel = new System.Windows.Forms.Panel();
            this.dokFontChk = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bausteineGrid)).BeginInit();
            this.dokFontPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ueberBn);
            this.panel1.Controls.Add(this.abbrBn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 425);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(790, 37);
            this.panel1.TabIndex = 1;
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ueberBn.Location = new System.Drawing.Point(614, 3);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new System.Drawing.Size(83, 23);
            this.ueberBn.TabIndex = 0;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(703, 3);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 1;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.bausteineGrid);
            this.splitContainer1.Panel2.Controls.Add(this.vallaliaTextControl);
            this.splitContainer1.Panel2.Controls.Add(this.dokFontPanel);
            this.splitContainer1.Size = new System.Drawing.Size(790, 425);
            this.splitContainer1.SplitterDistance = 325;
            this.splitContainer1.TabIndex = 0;
            // 
            // bausteineGrid
            // 
            this.bausteineGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.bausteineGrid.AllowEditing = false;
            this.bausteineGrid.AutoGenerateColumns = false;
            this.bausteineGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.bausteineGrid.ColumnInfo = "1,0,0,0,0,85,Columns:0{Width:26;Name:\"Bezeichnung\";}\t";
            this.bausteineGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bausteineGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.bausteineGrid.ExtendLastCol = true;
            this.bausteineGrid.Location = new System.Drawing.Point(0, 0);
            this.bausteineGrid.Name = "bausteineGrid";
            this.bausteineGrid.Rows.Count = 1;
            this.bausteineGrid.Rows.DefaultSize = 17;
            this.bausteineGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.bausteineGrid.Size = new System.Drawing.Size(325, 425);
            this.bausteineGrid.StyleInfo = resources.GetString("bausteineGrid.StyleInfo");
            this.bausteineGrid.TabIndex = 3;
            this.bausteineGrid.Tree.Column = 0;
            this.bausteineGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            this.bausteineGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.bausteineGrid_AfterSelChange);
            this.bausteineGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.bausteineGrid_MouseDoubleClick);
            // 
            // vallaliaTextControl
            // 
            this.vallaliaTextControl.AllowDrop = true;
            this.vallaliaTextControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vallaliaTextControl.EditMode = TXTextControl.EditMode.ReadAndSelect;
            this.vallaliaTextControl.Font = new System.Drawing.Font("Arial", 10F);
            this.vallaliaTextControl.FullPasteEnabled = true;
            this.vallaliaTextControl.HeaderFooterActivationStyle = TXTextControl.HeaderFooterActivationStyle.ActivateDblClick;
            this.vallaliaTextControl.Location = new System.Drawing.Point(0, 0);
            this.vallaliaTextControl.Name = "vallaliaTextControl";
            this.vallaliaTextControl.PageMargins.Bottom = 79;
            this.vallaliaTextControl.PageMargins.Left = 79;
            this.vallaliaTextControl.PageMargins.Right = 79;
            this.vallaliaTextControl.PageMargins.Top = 79;
            this.vallaliaTextControl.PageSize = new System.Drawing.Size(827, 1169);
            this.vallaliaTextControl.RulerBarsVisible = false;
            this.vallaliaTextControl.Size = new System.Drawing.Size(461, 398);
            this.vallaliaTextControl.SpellCheckerEnabled = true;
            this.vallaliaTextControl.TabIndex = 0;
            this.vallaliaTextControl.TabStop = false;
            this.vallaliaTextControl.TextFieldsDeleteable = true;
            this.vallaliaTextControl.ViewMode = TXTextControl.ViewMode.Normal;
            // 
            // dokFontPanel
            // 
            this.dokFontPanel.Controls.Add(this.dokFontChk);
            this.dokFontPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dokFontPanel.Location = new System.Drawing.Point(0, 398);
            this.dokFontPanel.Name = "dokFontPanel";
            this.dokFontPanel.Size = new System.Drawing.Size(461, 27);
            this.dokFontPanel.TabIndex = 1;
            // 
            // dokFontChk
            // 
            this.dokFontChk.AutoSize = true;
            this.dokFontChk.Location = new System.Drawing.Point(3, 6);
            this.dokFontChk.Name = "dokFontChk";
            this.dokFontChk.Size = new System.Drawing.Size(280, 17);
            this.dokFontChk.TabIndex = 0;
            this.dokFontChk.Text = "Schriftformatierung des Hauptdokumentes verwenden";
            this.dokFontChk.UseVisualStyleBackColor = true;
            // 
            // KorrespondenzBausteinSelectorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(790, 462);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Name = "KorrespondenzBausteinSelectorForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Korrespondenz Bausteine";
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bausteineGrid)).EndInit();
            this.dokFontPanel.ResumeLayout(false);
            this.dokFontPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

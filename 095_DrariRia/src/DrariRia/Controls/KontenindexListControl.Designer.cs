#pragma warning disable IDE1006 // Benennungsstile
using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;
using System.Windows.Forms;

namespace DrariRia.Controls
{
    partial class KontenindexListControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KontenindexListControl));
            indexGrid = new ProfessionalFlexGrid();
            selectionContextMenuStrip = new SelectionContextMenuStrip(components);
            searchPanel = new Panel();
            searchTxt = new TextBox();
            searchLb = new Label();
            panel1 = new Panel();
            ((System.ComponentModel.ISupportInitialize)indexGrid).BeginInit();
            searchPanel.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // indexGrid
            // 
            indexGrid.AllowDragging = AllowDraggingEnum.None;
            indexGrid.AutoGenerateColumns = false;
            indexGrid.AutoResize = false;
            indexGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            indexGrid.ColumnInfo = resources.GetString("indexGrid.ColumnInfo");
            indexGrid.ContextMenuStrip = selectionContextMenuStrip;
            indexGrid.Cursor = System.Windows.Forms.Cursors.Default;
            indexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            indexGrid.DrawMode = DrawModeEnum.OwnerDraw;
            indexGrid.ExtendLastCol = true;
            indexGrid.Location = new System.Drawing.Point(0, 0);
            indexGrid.Name = "indexGrid";
            indexGrid.ReselectWithRightMouse = true;
            indexGrid.Rows.Count = 1;
            indexGrid.Rows.DefaultSize = 17;
            indexGrid.SelectionMode = SelectionModeEnum.Row;
            indexGrid.Size = new System.Drawing.Size(658, 220);
            indexGrid.StyleInfo = resources.GetString("indexGrid.StyleInfo");
            indexGrid.TabIndex = 2;
            // 
            // selectionContextMenuStrip
            // 
            selectionContextMenuStrip.Name = "selectionContextMenuStrip";
            selectionContextMenuStrip.Size = new System.Drawing.Size(254, 98);
            selectionContextMenuStrip.Opening += selectionContextMenuStrip_Opening;
            // 
            // searchPanel
            // 
            searchPanel.Controls.Add(panel1);
            searchPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            searchPanel.Location = new System.Drawing.Point(0, 220);
            searchPanel.Name = "searchPanel";
            searchPanel.Size = new System.Drawing.Size(658, 27);
            searchPanel.TabIndex = 3;
            // 
            // searchTxt
            // 
            searchTxt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            searchTxt.Location = new System.Drawing.Point(50, 3);
            searchTxt.Name = "searchTxt";
            searchTxt.Size = new System.Drawing.Size(605, 20);
            searchTxt.TabIndex = 0;
            searchTxt.KeyUp += searchTxt_KeyUp;
            // 
            // searchLb
            // 
            searchLb.AutoSize = true;
            searchLb.Location = new System.Drawing.Point(3, 6);
            searchLb.Name = "searchLb";
            searchLb.Size = new System.Drawing.Size(41, 13);
            searchLb.TabIndex = 1;
            searchLb.Text = "Suche:";
            // 
            // panel1
            // 
            panel1.Controls.Add(searchTxt);
            panel1.Controls.Add(searchLb);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(658, 27);
            panel1.TabIndex = 2;
            // 
            // KontenindexListControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(indexGrid);
            Controls.Add(searchPanel);
            Name = "KontenindexListControl";
            Size = new System.Drawing.Size(658, 247);
            ((System.ComponentModel.ISupportInitialize)indexGrid).EndInit();
            searchPanel.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);

        }

        #endregion

        private ProfessionalFlexGrid indexGrid;
        private SelectionContextMenuStrip selectionContextMenuStrip;
        private Panel searchPanel;
        private Panel panel1;
        private TextBox searchTxt;
        private Label searchLb;
    }
}

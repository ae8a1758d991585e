namespace Vallalia.Stamm.Kundeninfo
{
    partial class KundenInfoControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KundenInfoControl));
            this.kundeninfoGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.kundeninfoGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // kundeninfoGrid
            // 
            this.kundeninfoGrid.AllowEditing = false;
            this.kundeninfoGrid.AutoGenerateColumns = false;
            this.kundeninfoGrid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:250;Name:\"KundenInfo\";Caption:\"KundenInfo\";AllowEdit" +
    "ing:False;Style:\"TextAlign:LeftCenter;\";StyleFixed:\"TextAlign:LeftCenter;\";}\t1{N" +
    "ame:\"Datentyp\";Caption:\"Datentyp\";}\t";
            this.kundeninfoGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kundeninfoGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.kundeninfoGrid.ExtendLastCol = true;
            this.kundeninfoGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.kundeninfoGrid.Location = new System.Drawing.Point(0, 0);
            this.kundeninfoGrid.Name = "kundeninfoGrid";
            this.kundeninfoGrid.Rows.Count = 1;
            this.kundeninfoGrid.Rows.DefaultSize = 17;
            this.kundeninfoGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.kundeninfoGrid.Size = new System.Drawing.Size(441, 285);
            this.kundeninfoGrid.StyleInfo = resources.GetString("kundeninfoGrid.StyleInfo");
            this.kundeninfoGrid.TabIndex = 7;
            this.kundeninfoGrid.TabStop = false;
            this.kundeninfoGrid.Tree.Column = 0;
            this.kundeninfoGrid.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)((((C1.Win.C1FlexGrid.TreeStyleFlags.Lines | C1.Win.C1FlexGrid.TreeStyleFlags.Symbols) | C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar) | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf)));
            this.kundeninfoGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.kundeninfoGrid_MouseDoubleClick);
            // 
            // KundenInfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kundeninfoGrid);
            this.Name = "KundenInfoControl";
            this.Size = new System.Drawing.Size(441, 285);
            ((System.ComponentModel.ISupportInitialize)(this.kundeninfoGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Vallalia.Common.Controls.ProfessionalFlexGrid kundeninfoGrid;
    }
}

namespace DrariRia.Controls
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using C1.Win.C1FlexGrid;

    partial class OeffEinrichtungenControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private IContainer components;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(OeffEinrichtungenControl));
            this.oeffGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.selectionTimer = new Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.oeffGrid)).BeginInit();
            this.SuspendLayout();
            this.oeffGrid.AllowDragging = AllowDraggingEnum.None;
            this.oeffGrid.AllowEditing = false;
            this.oeffGrid.AllowMerging = AllowMergingEnum.FixedOnly;
            this.oeffGrid.AutoGenerateColumns = false;
            this.oeffGrid.AutoSearch = AutoSearchEnum.FromCursor;
            this.oeffGrid.ColumnInfo = resources.GetString("oeffGrid.ColumnInfo");
            this.oeffGrid.Dock = DockStyle.Fill;
            this.oeffGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.oeffGrid.ExtendLastCol = true;
            this.oeffGrid.KeyActionEnter = KeyActionEnum.None;
            this.oeffGrid.Location = new System.Drawing.Point( 0, 0 );
            this.oeffGrid.Name = "oeffGrid";
            this.oeffGrid.ReselectWithRightMouse = true;
            this.oeffGrid.Rows.Count = 1;
            this.oeffGrid.Rows.DefaultSize = 17;
            this.oeffGrid.SelectionMode = SelectionModeEnum.Row;
            this.oeffGrid.Size = new System.Drawing.Size( 734, 379 );
            this.oeffGrid.StyleInfo = resources.GetString("oeffGrid.StyleInfo");
            this.oeffGrid.TabIndex = 1;
            this.oeffGrid.Tree.Column = 0;
            this.oeffGrid.Tree.Style = TreeStyleFlags.Lines | TreeStyleFlags.Symbols | TreeStyleFlags.ButtonBar | TreeStyleFlags.Leaf;
            this.oeffGrid.AfterSelChange += new RangeEventHandler( this.OeffGrid_AfterSelChange );
            this.oeffGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler( this.OeffGrid_AfterDataRefresh );
            this.oeffGrid.GetUnboundValue += new UnboundValueEventHandler( this.OeffGrid_GetUnboundValue );
            this.oeffGrid.DoubleClick += new System.EventHandler( this.OeffGrid_DoubleClick );
            this.oeffGrid.KeyUp += new KeyEventHandler( this.OeffGrid_KeyUp );
            this.oeffGrid.MouseDoubleClick += new MouseEventHandler( this.OeffGrid_MouseDoubleClick );

            this.selectionTimer.Interval = 300;
            this.selectionTimer.Tick += new System.EventHandler( this.SelectionTimer_Tick );

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.oeffGrid);
            this.Name = "OeffEinrichtungenControl";
            this.Size = new System.Drawing.Size( 734, 379 );
            ((System.ComponentModel.ISupportInitialize)(this.oeffGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Vallalia.Common.Controls.ProfessionalFlexGrid oeffGrid;
        private Timer selectionTimer;
    }
}

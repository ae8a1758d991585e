namespace Vallalia.Dts
{
    partial class ItemPreviewControl
    {
        /// <summary> 
        /// Die verwendeten Ressourcen bereinigen.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemPreviewControl));
            this._cmsPreview = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._cmsView200 = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsView150 = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsView100 = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsView75 = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsView50 = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsView25 = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsView10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this._cmsViewFull = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this._cmsRotate = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsRotate90 = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsRotate180 = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsRotate270 = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsFlip = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsFlipH = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsFlipV = new System.Windows.Forms.ToolStripMenuItem();
            this.picture = new System.Windows.Forms.PictureBox();
            this._MenuStrip = new System.Windows.Forms.MenuStrip();
            this._miPreview = new System.Windows.Forms.ToolStripMenuItem();
            this._miView200 = new System.Windows.Forms.ToolStripMenuItem();
            this._miView150 = new System.Windows.Forms.ToolStripMenuItem();
            this._miView100 = new System.Windows.Forms.ToolStripMenuItem();
            this._miView75 = new System.Windows.Forms.ToolStripMenuItem();
            this._miView50 = new System.Windows.Forms.ToolStripMenuItem();
            this._miView25 = new System.Windows.Forms.ToolStripMenuItem();
            this._miView10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._miViewFull = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this._miRotate = new System.Windows.Forms.ToolStripMenuItem();
            this._miRotate90 = new System.Windows.Forms.ToolStripMenuItem();
            this._miRotate180 = new System.Windows.Forms.ToolStripMenuItem();
            this._miRotate270 = new System.Windows.Forms.ToolStripMenuItem();
            this._miFlip = new System.Windows.Forms.ToolStripMenuItem();
            this._miFlipH = new System.Windows.Forms.ToolStripMenuItem();
            this._miFlipV = new System.Windows.Forms.ToolStripMenuItem();
            this.tsImage = new System.Windows.Forms.ToolStrip();
            this.tsmPrev = new System.Windows.Forms.ToolStripButton();
            this.tslPage = new System.Windows.Forms.ToolStripLabel();
            this.tsmNext = new System.Windows.Forms.ToolStripButton();
            this._cmsPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture)).BeginInit();
            this._MenuStrip.SuspendLayout();
            this.tsImage.SuspendLayout();
            this.SuspendLayout();
            // 
            // _cmsPreview
            // 
            resources.ApplyResources(this._cmsPreview, "_cmsPreview");
            this._cmsPreview.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._cmsView200,
            this._cmsView150,
            this._cmsView100,
            this._cmsView75,
            this._cmsView50,
            this._cmsView25,
            this._cmsView10,
            this.toolStripSeparator3,
            this._cmsViewFull,
            this.toolStripSeparator4,
            this._cmsRotate,
            this._cmsFlip});
            this._cmsPreview.Name = "_cmsPreview";
            // 
            // _cmsView200
            // 
            resources.ApplyResources(this._cmsView200, "_cmsView200");
            this._cmsView200.Name = "_cmsView200";
            this._cmsView200.Click += new System.EventHandler(this._miView200_Click);
            // 
            // _cmsView150
            // 
            resources.ApplyResources(this._cmsView150, "_cmsView150");
            this._cmsView150.Name = "_cmsView150";
            this._cmsView150.Click += new System.EventHandler(this._miView150_Click);
            // 
            // _cmsView100
            // 
            resources.ApplyResources(this._cmsView100, "_cmsView100");
            this._cmsView100.Name = "_cmsView100";
            this._cmsView100.Click += new System.EventHandler(this._miView100_Click);
            // 
            // _cmsView75
            // 
            resources.ApplyResources(this._cmsView75, "_cmsView75");
            this._cmsView75.Name = "_cmsView75";
            this._cmsView75.Click += new System.EventHandler(this._miView75_Click);
            // 
            // _cmsView50
            // 
            resources.ApplyResources(this._cmsView50, "_cmsView50");
            this._cmsView50.Name = "_cmsView50";
            this._cmsView50.Click += new System.EventHandler(this._miView50_Click);
            // 
            // _cmsView25
            // 
            resources.ApplyResources(this._cmsView25, "_cmsView25");
            this._cmsView25.Name = "_cmsView25";
            this._cmsView25.Click += new System.EventHandler(this._miView25_Click);
            // 
            // _cmsView10
            // 
            resources.ApplyResources(this._cmsView10, "_cmsView10");
            this._cmsView10.Name = "_cmsView10";
            this._cmsView10.Click += new System.EventHandler(this._miView10_Click);
            // 
            // toolStripSeparator3
            // 
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // _cmsViewFull
            // 
            resources.ApplyResources(this._cmsViewFull, "_cmsViewFull");
            this._cmsViewFull.Checked = true;
            this._cmsViewFull.CheckState = System.Windows.Forms.CheckState.Checked;
            this._cmsViewFull.Image = global::Vallalia.Dts.Properties.Resources.ZoomToWindowIcon;
            this._cmsViewFull.Name = "_cmsViewFull";
            this._cmsViewFull.Click += new System.EventHandler(this._miViewFull_Click);
            // 
            // toolStripSeparator4
            // 
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // _cmsRotate
            // 
            resources.ApplyResources(this._cmsRotate, "_cmsRotate");
            this._cmsRotate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._cmsRotate90,
            this._cmsRotate180,
            this._cmsRotate270});
            this._cmsRotate.Name = "_cmsRotate";
            // 
            // _cmsRotate90
            // 
            resources.ApplyResources(this._cmsRotate90, "_cmsRotate90");
            this._cmsRotate90.Image = global::Vallalia.Dts.Properties.Resources.RotateClockwise;
            this._cmsRotate90.Name = "_cmsRotate90";
            this._cmsRotate90.Click += new System.EventHandler(this._miRotate90_Click);
            // 
            // _cmsRotate180
            // 
            resources.ApplyResources(this._cmsRotate180, "_cmsRotate180");
            this._cmsRotate180.Image = global::Vallalia.Dts.Properties.Resources.RotateClockwise;
            this._cmsRotate180.Name = "_cmsRotate180";
            this._cmsRotate180.Click += new System.EventHandler(this._miRotate180_Click);
            // 
            // _cmsRotate270
            // 
            resources.ApplyResources(this._cmsRotate270, "_cmsRotate270");
            this._cmsRotate270.Image = global::Vallalia.Dts.Properties.Resources.RotateClockwise;
            this._cmsRotate270.Name = "_cmsRotate270";
            this._cmsRotate270.Click += new System.EventHandler(this._miRotate270_Click);
            // 
            // _cmsFlip
            // 
            resources.ApplyResources(this._cmsFlip, "_cmsFlip");
            this._cmsFlip.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._cmsFlipH,
            this._cmsFlipV});
            this._cmsFlip.Name = "_cmsFlip";
            // 
            // _cmsFlipH
            // 
            resources.ApplyResources(this._cmsFlipH, "_cmsFlipH");
            this._cmsFlipH.Image = global::Vallalia.Dts.Properties.Resources.FlipHorizontalIcon;
            this._cmsFlipH.Name = "_cmsFlipH";
            this._cmsFlipH.Click += new System.EventHandler(this._miFlipH_Click);
            // 
            // _cmsFlipV
            // 
            resources.ApplyResources(this._cmsFlipV, "_cmsFlipV");
            this._cmsFlipV.Image = global::Vallalia.Dts.Properties.Resources.FlipVerticalIcon;
            this._cmsFlipV.Name = "_cmsFlipV";
            this._cmsFlipV.Click += new System.EventHandler(this._miFlipV_Click);
            // 
            // picture
            // 
            resources.ApplyResources(this.picture, "picture");
            this.picture.Name = "picture";
            this.picture.TabStop = false;
            // 
            // _MenuStrip
            // 
            resources.ApplyResources(this._MenuStrip, "_MenuStrip");
            this._MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._miPreview});
            this._MenuStrip.Name = "_MenuStrip";
            // 
            // _miPreview
            // 
            resources.ApplyResources(this._miPreview, "_miPreview");
            this._miPreview.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._miView200,
            this._miView150,
            this._miView100,
            this._miView75,
            this._miView50,
            this._miView25,
            this._miView10,
            this.toolStripSeparator1,
            this._miViewFull,
            this.toolStripSeparator2,
            this._miRotate,
            this._miFlip});
            this._miPreview.Name = "_miPreview";
            // 
            // _miView200
            // 
            resources.ApplyResources(this._miView200, "_miView200");
            this._miView200.Name = "_miView200";
            this._miView200.Click += new System.EventHandler(this._miView200_Click);
            // 
            // _miView150
            // 
            resources.ApplyResources(this._miView150, "_miView150");
            this._miView150.Name = "_miView150";
            this._miView150.Click += new System.EventHandler(this._miView150_Click);
            // 
            // _miView100
            // 
            resources.ApplyResources(this._miView100, "_miView100");
            this._miView100.Name = "_miView100";
            this._miView100.Click += new System.EventHandler(this._miView100_Click);
            // 
            // _miView75
            // 
            resources.ApplyResources(this._miView75, "_miView75");
            this._miView75.Name = "_miView75";
            this._miView75.Click += new System.EventHandler(this._miView75_Click);
            // 
            // _miView50
            // 
            resources.ApplyResources(this._miView50, "_miView50");
            this._miView50.Name = "_miView50";
            this._miView50.Click += new System.EventHandler(this._miView50_Click);
            // 
            // _miView25
            // 
            resources.ApplyResources(this._miView25, "_miView25");
            this._miView25.Name = "_miView25";
            this._miView25.Click += new System.EventHandler(this._miView25_Click);
            // 
            // _miView10
            // 
            resources.ApplyResources(this._miView10, "_miView10");
            this._miView10.Name = "_miView10";
            this._miView10.Click += new System.EventHandler(this._miView10_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // _miViewFull
            // 
            resources.ApplyResources(this._miViewFull, "_miViewFull");
            this._miViewFull.Checked = true;
            this._miViewFull.CheckState = System.Windows.Forms.CheckState.Checked;
            this._miViewFull.Image = global::Vallalia.Dts.Properties.Resources.ZoomToWindowIcon;
            this._miViewFull.Name = "_miViewFull";
            this._miViewFull.Click += new System.EventHandler(this._miViewFull_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // _miRotate
            // 
            resources.ApplyResources(this._miRotate, "_miRotate");
            this._miRotate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._miRotate90,
            this._miRotate180,
            this._miRotate270});
            this._miRotate.Name = "_miRotate";
            // 
            // _miRotate90
            // 
            resources.ApplyResources(this._miRotate90, "_miRotate90");
            this._miRotate90.Image = global::Vallalia.Dts.Properties.Resources.RotateClockwise;
            this._miRotate90.Name = "_miRotate90";
            this._miRotate90.Click += new System.EventHandler(this._miRotate90_Click);
            // 
            // _miRotate180
            // 
            resources.ApplyResources(this._miRotate180, "_miRotate180");
            this._miRotate180.Image = global::Vallalia.Dts.Properties.Resources.RotateClockwise;
            this._miRotate180.Name = "_miRotate180";
            this._miRotate180.Click += new System.EventHandler(this._miRotate180_Click);
            // 
            // _miRotate270
            // 
            resources.ApplyResources(this._miRotate270, "_miRotate270");
            this._miRotate270.Image = global::Vallalia.Dts.Properties.Resources.RotateClockwise;
            this._miRotate270.Name = "_miRotate270";
            this._miRotate270.Click += new System.EventHandler(this._miRotate270_Click);
            // 
            // _miFlip
            // 
            resources.ApplyResources(this._miFlip, "_miFlip");
            this._miFlip.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._miFlipH,
            this._miFlipV});
            this._miFlip.Name = "_miFlip";
            // 
            // _miFlipH
            // 
            resources.ApplyResources(this._miFlipH, "_miFlipH");
            this._miFlipH.Image = global::Vallalia.Dts.Properties.Resources.FlipHorizontalIcon;
            this._miFlipH.Name = "_miFlipH";
            this._miFlipH.Click += new System.EventHandler(this._miFlipH_Click);
            // 
            // _miFlipV
            // 
            resources.ApplyResources(this._miFlipV, "_miFlipV");
            this._miFlipV.Image = global::Vallalia.Dts.Properties.Resources.FlipVerticalIcon;
            this._miFlipV.Name = "_miFlipV";
            this._miFlipV.Click += new System.EventHandler(this._miFlipV_Click);
            // 
            // tsImage
            // 
            resources.ApplyResources(this.tsImage, "tsImage");
            this.tsImage.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsImage.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmPrev,
            this.tslPage,
            this.tsmNext});
            this.tsImage.Name = "tsImage";
            // 
            // tsmPrev
            // 
            resources.ApplyResources(this.tsmPrev, "tsmPrev");
            this.tsmPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsmPrev.Image = global::Vallalia.Dts.Properties.Resources.resultset_previous;
            this.tsmPrev.Name = "tsmPrev";
            // 
            // tslPage
            // 
            resources.ApplyResources(this.tslPage, "tslPage");
            this.tslPage.Name = "tslPage";
            // 
            // tsmNext
            // 
            resources.ApplyResources(this.tsmNext, "tsmNext");
            this.tsmNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsmNext.Image = global::Vallalia.Dts.Properties.Resources.resultset_next;
            this.tsmNext.Name = "tsmNext";
            // 
            // ItemPreviewControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tsImage);
            this.Controls.Add(this._MenuStrip);
            this.Controls.Add(this.picture);
            this.MinimumSize = new System.Drawing.Size(150, 150);
            this.Name = "ItemPreviewControl";
            this._cmsPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picture)).EndInit();
            this._MenuStrip.ResumeLayout(false);
            this._MenuStrip.PerformLayout();
            this.tsImage.ResumeLayout(false);
            this.tsImage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ContextMenuStrip _cmsPreview;
        private System.Windows.Forms.PictureBox picture;
        private System.Windows.Forms.MenuStrip _MenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _miPreview;
        private System.Windows.Forms.ToolStripMenuItem _miView200;
        private System.Windows.Forms.ToolStripMenuItem _miView150;
        private System.Windows.Forms.ToolStripMenuItem _miView100;
        private System.Windows.Forms.ToolStripMenuItem _miView75;
        private System.Windows.Forms.ToolStripMenuItem _miView50;
        private System.Windows.Forms.ToolStripMenuItem _miView25;
        private System.Windows.Forms.ToolStripMenuItem _miView10;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem _miViewFull;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem _miRotate;
        private System.Windows.Forms.ToolStripMenuItem _miRotate90;
        private System.Windows.Forms.ToolStripMenuItem _miRotate180;
        private System.Windows.Forms.ToolStripMenuItem _miRotate270;
        private System.Windows.Forms.ToolStripMenuItem _miFlip;
        private System.Windows.Forms.ToolStripMenuItem _miFlipH;
        private System.Windows.Forms.ToolStripMenuItem _miFlipV;
        private System.Windows.Forms.ToolStripMenuItem _cmsView200;
        private System.Windows.Forms.ToolStripMenuItem _cmsView150;
        private System.Windows.Forms.ToolStripMenuItem _cmsView100;
        private System.Windows.Forms.ToolStripMenuItem _cmsView75;
        private System.Windows.Forms.ToolStripMenuItem _cmsView50;
        private System.Windows.Forms.ToolStripMenuItem _cmsView25;
        private System.Windows.Forms.ToolStripMenuItem _cmsView10;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem _cmsViewFull;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem _cmsRotate;
        private System.Windows.Forms.ToolStripMenuItem _cmsRotate90;
        private System.Windows.Forms.ToolStripMenuItem _cmsRotate180;
        private System.Windows.Forms.ToolStripMenuItem _cmsRotate270;
        private System.Windows.Forms.ToolStripMenuItem _cmsFlip;
        private System.Windows.Forms.ToolStripMenuItem _cmsFlipH;
        private System.Windows.Forms.ToolStripMenuItem _cmsFlipV;
        private System.Windows.Forms.ToolStrip tsImage;
        private System.Windows.Forms.ToolStripButton tsmPrev;
        private System.Windows.Forms.ToolStripLabel tslPage;
        private System.Windows.Forms.ToolStripButton tsmNext;
    }
}

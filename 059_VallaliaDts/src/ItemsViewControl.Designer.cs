namespace Vallalia.Dts
{
	partial class ItemsViewControl
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Vom Komponenten-Designer generierter Code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemsViewControl));
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("7b031d22-6d29-4cef-b508-cc2022feffcf"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("cc9d55df-1d30-4920-89bb-0952fd904205"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("7b031d22-6d29-4cef-b508-cc2022feffcf"), -1);
            this.previewBox = new Common.Controls.PreviewBox(this.components);
            this._lbHeader = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lvImages = new System.Windows.Forms.ListView();
            this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._ItemsViewControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._ItemsViewControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._ItemsViewControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._ItemsViewControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._ItemsViewControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.SuspendLayout();
            // 
            // previewBox
            // 
            resources.ApplyResources(this.previewBox, "previewBox");
            this.previewBox.Name = "previewBox";
            // 
            // _lbHeader
            // 
            this._lbHeader.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this._lbHeader, "_lbHeader");
            this._lbHeader.ForeColor = System.Drawing.Color.Black;
            this._lbHeader.Name = "_lbHeader";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.lvImages);
            this.panel1.Controls.Add(this._lbHeader);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lvImages
            // 
            this.lvImages.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvImages.AllowDrop = true;
            this.lvImages.BackColor = System.Drawing.SystemColors.Control;
            this.lvImages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.lvImages, "lvImages");
            this.lvImages.HideSelection = false;
            this.lvImages.Name = "lvImages";
            this.lvImages.ShowItemToolTips = true;
            this.lvImages.UseCompatibleStateImageBehavior = false;
            this.lvImages.View = System.Windows.Forms.View.Details;
            this.lvImages.ItemActivate += new System.EventHandler(this.lvImages_ItemActivate);
            this.lvImages.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvImages_DragDrop);
            this.lvImages.DragOver += new System.Windows.Forms.DragEventHandler(this.lvImages_DragOver);
            this.lvImages.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvImages_MouseDoubleClick);
            this.lvImages.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvImages_MouseDown);
            this.lvImages.MouseHover += new System.EventHandler(this.lvImages_MouseHover);
            this.lvImages.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lvImages_MouseMove);
            this.lvImages.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvImages_MouseUp);
            // 
            // DockManager
            // 
            this.DockManager.DefaultPaneSettings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Rounded1;
            dockAreaPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
            dockableControlPane1.Control = this.previewBox;
            dockableControlPane1.Key = "preview";
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(377, 42, 339, 302);
            dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Settings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.True;
            dockableControlPane1.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Settings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Rounded1;
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(677, 550);
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1});
            this.DockManager.HostControl = this;
            this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
            this.DockManager.SettingsKey = "ItemsViewControl.DockManagers";
            this.DockManager.ShowCloseButton = false;
            this.DockManager.ShowMenuButton = Infragistics.Win.DefaultableBoolean.False;
            this.DockManager.ShowPinButton = false;
            this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2005;
            // 
            // _ItemsViewControlUnpinnedTabAreaLeft
            // 
            resources.ApplyResources(this._ItemsViewControlUnpinnedTabAreaLeft, "_ItemsViewControlUnpinnedTabAreaLeft");
            this._ItemsViewControlUnpinnedTabAreaLeft.Name = "_ItemsViewControlUnpinnedTabAreaLeft";
            this._ItemsViewControlUnpinnedTabAreaLeft.Owner = this.DockManager;
            // 
            // _ItemsViewControlUnpinnedTabAreaRight
            // 
            resources.ApplyResources(this._ItemsViewControlUnpinnedTabAreaRight, "_ItemsViewControlUnpinnedTabAreaRight");
            this._ItemsViewControlUnpinnedTabAreaRight.Name = "_ItemsViewControlUnpinnedTabAreaRight";
            this._ItemsViewControlUnpinnedTabAreaRight.Owner = this.DockManager;
            // 
            // _ItemsViewControlUnpinnedTabAreaTop
            // 
            resources.ApplyResources(this._ItemsViewControlUnpinnedTabAreaTop, "_ItemsViewControlUnpinnedTabAreaTop");
            this._ItemsViewControlUnpinnedTabAreaTop.Name = "_ItemsViewControlUnpinnedTabAreaTop";
            this._ItemsViewControlUnpinnedTabAreaTop.Owner = this.DockManager;
            // 
            // _ItemsViewControlUnpinnedTabAreaBottom
            // 
            resources.ApplyResources(this._ItemsViewControlUnpinnedTabAreaBottom, "_ItemsViewControlUnpinnedTabAreaBottom");
            this._ItemsViewControlUnpinnedTabAreaBottom.Name = "_ItemsViewControlUnpinnedTabAreaBottom";
            this._ItemsViewControlUnpinnedTabAreaBottom.Owner = this.DockManager;
            // 
            // _ItemsViewControlAutoHideControl
            // 
            resources.ApplyResources(this._ItemsViewControlAutoHideControl, "_ItemsViewControlAutoHideControl");
            this._ItemsViewControlAutoHideControl.Name = "_ItemsViewControlAutoHideControl";
            this._ItemsViewControlAutoHideControl.Owner = this.DockManager;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            resources.ApplyResources(this.windowDockingArea1, "windowDockingArea1");
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.DockManager;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.previewBox);
            resources.ApplyResources(this.dockableWindow1, "dockableWindow1");
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.DockManager;
            // 
            // ItemsViewControl
            // 
            this.Controls.Add(this._ItemsViewControlAutoHideControl);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this._ItemsViewControlUnpinnedTabAreaLeft);
            this.Controls.Add(this._ItemsViewControlUnpinnedTabAreaTop);
            this.Controls.Add(this._ItemsViewControlUnpinnedTabAreaBottom);
            this.Controls.Add(this._ItemsViewControlUnpinnedTabAreaRight);
            this.Controls.Add(this.windowDockingArea1);
            this.Name = "ItemsViewControl";
            resources.ApplyResources(this, "$this");
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label _lbHeader;
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private Infragistics.Win.UltraWinDock.AutoHideControl _ItemsViewControlAutoHideControl;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _ItemsViewControlUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _ItemsViewControlUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _ItemsViewControlUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _ItemsViewControlUnpinnedTabAreaRight;
        private System.Windows.Forms.ListView lvImages;
        private Common.Controls.PreviewBox previewBox;
        private System.Windows.Forms.ToolTip toolTip;
    }
}

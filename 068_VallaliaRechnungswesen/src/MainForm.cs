using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Vallalia.Common;
using DrariRia;
using C1.Win.C1FlexGrid;
using Vallalia.ComponentModel;
using Vallalia.Data.Online.WebFibu;
using Vallalia.Web;
using Vallalia.Data;
using Vallalia.ApplicationServices;
using Vallalia.Common.Controls;
using Vallalia.Data.Online;
using Vallalia.Ostools.Locations;
using Vallalia.Lizenzen;
using Vallalia.Fibu.Payments.UI.Views.Starters;

namespace Vallalia.Rechnungswesen {
    /// <summary>
    /// Start window that lists the permitted Mandanten and opens their programs. The buttons are
    /// enabled per selected Mandant from that Mandant's privileges and licences. With the
    /// payments-only switch, only the payments button is ever re-enabled on selection.
    /// </summary>
    internal class MainForm : PositionedForm, System.Windows.Interop.IWin32Window {
        private FibuClientService fibuService;
        private OposClientService oposService;
        private Vallalia.Data.Online.WebDocument.DocumentClient documentService;
        private AspEnvironment environment;
        private readonly bool _onlyZahlungsverkehr;
        private readonly Vallalia.Common.BindingListView<Mandant> mandantenList;
        private FibuWindowManager fibuWindowManager;
        private bool displayingList;
        private Vallalia.Lizenzen.UserLizenzCollection lizenzen;
        private IContainer components;
        private VisualStylePanel visualStylePanel1;
        private ProfessionalFlexGrid mandantenGrid;
        private Label mandantenLb;
        private Button programmAuswBn;
        private Button programmFibuBn;
        private Button kontoblattButton;
        private Button _btnZahlungsverkehr;
        private Button oposButton;

        /// <summary>
        /// The payments-only flag is fixed for the life of the form. The grid is bound here, before
        /// any data is loaded, and the list stays empty until OnShown.
        /// </summary>
        public MainForm(AspEnvironment environment, bool onlyZahlungsverkehr) {
            InitializeComponent();
            this.environment = environment;
            this._onlyZahlungsverkehr = onlyZahlungsverkehr;
            this.Font = SystemFonts.MessageBoxFont;
            this.Icon = Vallalia.Rechnungswesen.Properties.Resources.vallalia_fibuclient;
            mandantenList = new Vallalia.Common.BindingListView<Mandant>();
            mandantenGrid.DataSource = mandantenList;
            this.Text = string.Format("vallalia.onlinefibu");
        }

        /// <summary>
        /// Returns null when the grid has no current row, so every caller must check for null
        /// before using the Mandant.
        /// </summary>
        private Mandant SelectedMandant {
            get {
                if (mandantenGrid.Row < 0) return null;
                return mandantenGrid.Rows[mandantenGrid.Row].DataSource as Mandant;
            }
        }

        /// <summary>
        /// Services are created here rather than in the constructor so the window is already
        /// painted while the server calls run. Any failure shows the error and closes the form, so
        /// the services may still be null when the form is disposed.
        /// </summary>
        protected override void OnShown(EventArgs e) {
            base.OnShown(e);
            Refresh();
            Cursor = Cursors.WaitCursor;
            try {
                fibuService = FibuClientService.Create(environment);
                oposService = OposClientService.Create(environment);
                documentService = new Vallalia.Data.Online.WebDocument.DocumentClient(environment);
                fibuWindowManager = new FibuWindowManager(fibuService, documentService, oposService);
                lizenzen = fibuService.GetLizenzen();
                // Suppresses selection handling while the list is rebuilt. The previous value is
                // restored in finally, so a failed load cannot leave the flag stuck.
                var loadOldState = displayingList; displayingList = true;
                try {
                    mandantenList.Clear();
                    mandantenList.AddRange(fibuService.LoadAllowedMandanten().Values);
                    mandantenList.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));
                    // Leaves nothing selected after sorting, so the buttons keep their designer
                    // state until a row is chosen.
                    mandantenGrid.Row = -1;
                } finally {
                    displayingList = loadOldState;
                }
                // Auto-selects only when exactly one data row exists. For example, with 0 fixed
                // rows and 1 Mandant the count is 1, so row 0 is selected. With two or more
                // Mandanten the user must pick one.
                if (mandantenGrid.Rows.Count == (mandantenGrid.Rows.Fixed + 1))
                    mandantenGrid.Row = mandantenGrid.Rows.Fixed;
                // An empty list ends the session after an information message. This check runs
                // after the selection step, so nothing is auto-selected in that case.
                if (mandantenList.Count == 0) {
                    MessageBox.Show(this, "Für Sie wurden keine Mandanten freigeschaltet.", "Keine Mandanten freigeschaltet", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Close();
                    return;
                }
            } catch (Exception ex) {
                ClientExceptionHelper.ShowError(this, ex);
                Close();
                return;
            } finally {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Closes every window the manager opened before this form goes away, so no child program
        /// outlives the start window.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e) {
            fibuWindowManager?.CloseAllForms();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Recomputes all button states for the new selection. Each change costs one privilege
        /// request to the server.
        /// </summary>
        private void mandantenGrid_AfterSelChange(object sender, RangeEventArgs e) {
            if (this.SelectedMandant == null) {
                programmFibuBn.Enabled = false;
                kontoblattButton.Enabled = false;
                programmAuswBn.Enabled = false;
                _btnZahlungsverkehr.Enabled = false;
                oposButton.Enabled = false;
            } else {
                var privileges = fibuService.LoadMandantPrivileges(this.SelectedMandant.Id);
                // In payments-only mode this block is skipped and these four buttons are disabled
                // instead.
                if (!_onlyZahlungsverkehr) {
                    bool fibuLizenz = lizenzen.CheckLizenz(Vallalia.Lizenzen.WebFeatureId.OnlineFibu, this.SelectedMandant.Id, 0) == Vallalia.Lizenzen.LicenseCheckResult.Lizensiert;
                    bool auswLizenz = lizenzen.CheckLizenz(Vallalia.Lizenzen.WebFeatureId.OnlineAuswertungen, this.SelectedMandant.Id, 0) == Vallalia.Lizenzen.LicenseCheckResult.Lizensiert;
                    bool oposLizenzFibu = lizenzen.CheckLizenz(WebFeatureId.OPOS_Fibu, SelectedMandant.Id, 0) == LicenseCheckResult.Lizensiert;
                    bool oposLizenzRw = lizenzen.CheckLizenz(WebFeatureId.OPOS_Rechnungswesen, SelectedMandant.Id, 0) == LicenseCheckResult.Lizensiert;
                    programmFibuBn.Enabled = privileges.StartFibu && fibuLizenz;
                    // The account sheet needs the Kontoblatt privilege plus either the bookkeeping
                    // licence or the OPOS_Rechnungswesen licence.
                    kontoblattButton.Enabled = privileges.StartKontoblatt && (fibuLizenz || oposLizenzRw);
                    programmAuswBn.Enabled = privileges.StartAuswertungen && auswLizenz;
                    // The open-item search is gated by the bookkeeping start privilege, not a
                    // privilege of its own. It accepts either the bookkeeping licence or the
                    // OPOS_Fibu licence.
                    oposButton.Enabled = privileges.StartFibu && (fibuLizenz || oposLizenzFibu);
                } else {
                    programmFibuBn.Enabled = false;
                    kontoblattButton.Enabled = false;
                    programmAuswBn.Enabled = false;
                    oposButton.Enabled = false;
                }
                // Evaluated in both modes. This is the only button payments-only mode can enable.
                _btnZahlungsverkehr.Enabled = privileges.StartZahlungsverkehr && lizenzen.CheckLizenz(WebFeatureId.OnlineZahlungsverkehr, SelectedMandant.Id, 0) == Vallalia.Lizenzen.LicenseCheckResult.Lizensiert;
            }
        }

        private void programmFibuBn_Click(object sender, EventArgs e) {
            if (this.SelectedMandant == null) {
                MessageBox.Show(this, "Bitte wählen Sie einen Mandanten aus für den Sie die Finanzbuchhaltung aufrufen möchten.", "Mandanten auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            fibuWindowManager.ShowFibu(SelectedMandant, 0L);
        }

        private void programmAuswBn_Click(object sender, EventArgs e) {
            if (this.SelectedMandant == null) {
                MessageBox.Show(this, "Bitte wählen Sie einen Mandanten aus für den Sie die Auswertungen aufrufen möchten.", "Mandanten auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            fibuWindowManager.ShowAuswertungen(SelectedMandant, 0L);
        }

        private void kontoblattButton_Click(object sender, EventArgs e) {
            if (this.SelectedMandant == null) {
                MessageBox.Show(this, "Bitte wählen Sie einen Mandanten aus für den Sie das Kontenblatt aufrufen möchten.", "Mandanten auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            fibuWindowManager.ShowKontoblatt(SelectedMandant, BuchungBilanzTypen.Alle, 0L, 0L, 0L);
        }

        private void kontoauszugmanagerButton_Click(object sender, EventArgs e) {
            if (this.SelectedMandant == null) {
                MessageBox.Show(this, "Bitte wählen Sie einen Mandanten aus, für den Sie den Kontoauszugmanager aufrufen möchten.", "Mandanten auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // No button is wired to this handler in InitializeComponent.
            fibuWindowManager.ShowKontoauszugmanager(this.Handle, SelectedMandant, null, DateTime.MinValue, 0L);
        }

        private void _btnZahlungsverkehr_Click(object sender, EventArgs e) {
            if (this.SelectedMandant == null) {
                MessageBox.Show(this, "Bitte wählen Sie einen Mandanten aus für den Sie den Zahlungsverkehr aufrufen möchten.", "Mandanten auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try {
                Cursor = Cursors.WaitCursor;
                fibuWindowManager.ShowZahlungsverkehr(this.Handle, SelectedMandant);
            } finally {
                Cursor = Cursors.Default;
            }
        }

        private void oposButton_Click(object sender, EventArgs e) {
            if (this.SelectedMandant == null) {
                MessageBox.Show(this, "Bitte wählen Sie einen Mandanten aus, für den Sie die OPOS-Suche aufrufen möchten.", "Mandanten auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            OposBelegSucheStarter.ShowBelegSucheDialog(this, this.SelectedMandant.Id, null);
        }

        /// <summary>
        /// Raised when a second start for the same advisor and user is redirected here. It restores
        /// the window, including when minimized, without taking focus.
        /// </summary>
        internal void OnApplicationMessageReceived(object sender, ApplicationMessageReceivedEventArgs e) {
            if (e.Message is ActivateApplicationMessage)
                this.RestoreState(activate: false, fromMinimized: true, fromMaximized: false, throwOnError: false);
        }

        /// <summary>
        /// The services are disposed in a fixed order: bookkeeping, then OPOS, then documents. Each
        /// reference is nulled even when it was never created, because OnShown may have failed
        /// partway.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                fibuWindowManager?.Dispose();
                try {
                    // isLogout starts as false and is only read after each Dispose. So
                    // IgnoreLogout is set to false for the first service, and for the OPOS service
                    // it carries whatever logout state the bookkeeping service reported.
                    bool isLogout = false;
                    if (fibuService != null) {
                        fibuService.IgnoreLogout = isLogout;
                        fibuService.Dispose();
                        isLogout = isLogout || fibuService.IsLogout;
                    }
                    fibuService = null;
                    if (oposService != null) {
                        oposService.IgnoreLogout = isLogout;
                        oposService.Dispose();
                        isLogout = isLogout || oposService.IsLogout;
                    }
                    oposService = null;
                    if (documentService != null) {
                        documentService.Dispose();
                    }
                    documentService = null;
                } catch (Exception ex) {
                    ClientExceptionHelper.ShowError(null, ex);
                }
            }
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.visualStylePanel1 = new VisualStylePanel();
            this.mandantenGrid = new ProfessionalFlexGrid();
            this.mandantenLb = new Label();
            this.programmAuswBn = new Button();
            this.programmFibuBn = new Button();
            this.kontoblattButton = new Button();
            this._btnZahlungsverkehr = new Button();
            this.oposButton = new Button();
            ((ISupportInitialize)(this.mandantenGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // visualStylePanel1
            // 
            this.visualStylePanel1.BackColor = SystemColors.Window;
            this.visualStylePanel1.BackgroundImage = Vallalia.Rechnungswesen.Properties.Resources.logoWebFibu;
            this.visualStylePanel1.BackgroundImageLayout = ImageLayout.None;
            this.visualStylePanel1.BorderStyle = BorderStyle.FixedSingle;
            this.visualStylePanel1.Dock = DockStyle.Top;
            this.visualStylePanel1.Location = new Point(0, 0);
            this.visualStylePanel1.Name = "visualStylePanel1";
            this.visualStylePanel1.Size = new Size(500, 83);
            this.visualStylePanel1.TabIndex = 0;
            // 
            // mandantenGrid
            // 
            this.mandantenGrid.AllowDragging = AllowDraggingEnum.None;
            this.mandantenGrid.AllowEditing = false;
            this.mandantenGrid.AutoGenerateColumns = false;
            this.mandantenGrid.AutoResize = false;
            this.mandantenGrid.AutoSearch = AutoSearchEnum.FromTop;
            this.mandantenGrid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:100;Name:\"Nummer\";}\t1{Width:100;Name:\"Bezeichnung\";}\t";
            this.mandantenGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.mandantenGrid.ExtendLastCol = true;
            this.mandantenGrid.FocusRect = FocusRectEnum.None;
            this.mandantenGrid.Location = new Point(15, 102);
            this.mandantenGrid.Name = "mandantenGrid";
            this.mandantenGrid.Rows.Count = 0;
            this.mandantenGrid.Rows.DefaultSize = 17;
            this.mandantenGrid.Rows.Fixed = 0;
            this.mandantenGrid.SelectionMode = SelectionModeEnum.Row;
            this.mandantenGrid.Size = new Size(330, 139);
            this.mandantenGrid.StyleInfo = resources.GetString("mandantenGrid.StyleInfo");
            this.mandantenGrid.TabIndex = 2;
            this.mandantenGrid.AfterSelChange += new RangeEventHandler(this.mandantenGrid_AfterSelChange);
            // 
            // mandantenLb
            // 
            this.mandantenLb.AutoSize = true;
            this.mandantenLb.Location = new Point(12, 86);
            this.mandantenLb.Name = "mandantenLb";
            this.mandantenLb.Size = new Size(52, 13);
            this.mandantenLb.TabIndex = 1;
            this.mandantenLb.Text = "Mandant:";
            // 
            // programmAuswBn
            // 
            this.programmAuswBn.Location = new Point(351, 160);
            this.programmAuswBn.Name = "programmAuswBn";
            this.programmAuswBn.Size = new Size(137, 23);
            this.programmAuswBn.TabIndex = 5;
            this.programmAuswBn.Text = "Auswertungen";
            this.programmAuswBn.UseVisualStyleBackColor = true;
            this.programmAuswBn.Click += new EventHandler(this.programmAuswBn_Click);
            // 
            // programmFibuBn
            // 
            this.programmFibuBn.Location = new Point(351, 102);
            this.programmFibuBn.Name = "programmFibuBn";
            this.programmFibuBn.Size = new Size(137, 23);
            this.programmFibuBn.TabIndex = 3;
            this.programmFibuBn.Text = "Finanzbuchhaltung";
            this.programmFibuBn.UseVisualStyleBackColor = true;
            this.programmFibuBn.Click += new EventHandler(this.programmFibuBn_Click);
            // 
            // kontoblattButton
            // 
            this.kontoblattButton.Location = new Point(351, 131);
            this.kontoblattButton.Name = "kontoblattButton";
            this.kontoblattButton.Size = new Size(137, 23);
            this.kontoblattButton.TabIndex = 6;
            this.kontoblattButton.Text = "Kontenblatt";
            this.kontoblattButton.UseVisualStyleBackColor = true;
            this.kontoblattButton.Click += new EventHandler(this.kontoblattButton_Click);
            // 
            // _btnZahlungsverkehr
            // 
            this._btnZahlungsverkehr.Location = new Point(351, 218);
            this._btnZahlungsverkehr.Name = "_btnZahlungsverkehr";
            this._btnZahlungsverkehr.Size = new Size(137, 23);
            this._btnZahlungsverkehr.TabIndex = 8;
            this._btnZahlungsverkehr.Text = "Zahlungsverkehr";
            this._btnZahlungsverkehr.UseVisualStyleBackColor = true;
            this._btnZahlungsverkehr.Click += new EventHandler(this._btnZahlungsverkehr_Click);
            // 
            // oposButton
            // 
            this.oposButton.Location = new Point(351, 189);
            this.oposButton.Name = "oposButton";
            this.oposButton.Size = new Size(137, 23);
            this.oposButton.TabIndex = 9;
            this.oposButton.Text = "OPOS - Suche";
            this.oposButton.UseVisualStyleBackColor = true;
            this.oposButton.Click += new EventHandler(this.oposButton_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(500, 253);
            this.Controls.Add(this.oposButton);
            this.Controls.Add(this._btnZahlungsverkehr);
            this.Controls.Add(this.kontoblattButton);
            this.Controls.Add(this.mandantenLb);
            this.Controls.Add(this.programmAuswBn);
            this.Controls.Add(this.mandantenGrid);
            this.Controls.Add(this.programmFibuBn);
            this.Controls.Add(this.visualStylePanel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "vallalia.onlinefibu";
            ((ISupportInitialize)(this.mandantenGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

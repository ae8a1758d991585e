/*
 * Shows a modal dialog in which the user picks a saved report settings package from a list and
 * sees, beside it, which reports that package contains. The list control is filled in OnShown,
 * which can also preselect a given group id. Each change of selection rebuilds the preview tabs
 * through ShowPreview, which reads the package from the repository and keeps a report catalogue
 * cached across selections. After the dialog closes, the caller reads SelectedGruppe and
 * SelectedWithoutPrinter. OK with a group comes from Übernehmen, OK with null comes from Keine,
 * and any other result comes from Abbrechen, closing the window or a load error.
 */
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Design;
using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen {
    /// <summary>
    /// Dialog zur Auswahl eines Auswertungseinstellungspakets
    /// </summary>
    internal class SettingsGroupSelectionForm : Vallalia.Common.PositionedForm {
        /// <summary>
        /// Passed unchanged to the package list and to every preview list control, so all of them
        /// work with the same report arguments.
        /// </summary>
        private readonly ReportArgumentsAfaESt estArgs;
        private Mandant mandant;
        private Wirtschaftsjahr wirtschaftsjahr;
        /// <summary>
        /// Report catalogue of both archives, keyed by report id. It stays null until a shown
        /// package contains a ReportId, and while it is null every selection checks again.
        /// </summary>
        private Dictionary<long, ReportBaseEx> previewReports;
        /// <summary>
        /// Group to preselect once the list is loaded in OnShown; zero or a negative value selects
        /// nothing.
        /// </summary>
        private readonly long onStartSelectedGruppeId;
        /// <summary>
        /// Set only by the Übernehmen and Keine buttons, so it stays null when the dialog is
        /// cancelled or closed.
        /// </summary>
        private ReportSettingsGroupBase selectedGruppe;
        private System.ComponentModel.IContainer components;
        private SettingsGroupListControl reportListControl;
        private System.Windows.Forms.Button abbrBn;
        private System.Windows.Forms.Button ueberBn;
        private System.Windows.Forms.Button keineBn;
        private System.Windows.Forms.CheckBox loadWithoutPrinterChk;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabControl selectedReportTabControl;
        private System.Windows.Forms.ToolTip toolTip;

        public SettingsGroupSelectionForm(ReportArgumentsAfaESt estArgs, Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, bool visibleKeineButton, long selectedGruppeId, bool selectedWithoutPrinter) {
            InitializeComponent();
            // With AutoScaleMode.Font, replacing the designer font after InitializeComponent
            // rescales the layout to the system message box font.
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            // Enter triggers Übernehmen and Escape triggers Abbrechen.
            this.AcceptButton = this.ueberBn;
            this.CancelButton = this.abbrBn;
            this.estArgs = estArgs;
            this.mandant = mandant;
            this.wirtschaftsjahr = wirtschaftsjahr;
            this.onStartSelectedGruppeId = selectedGruppeId;
            keineBn.Visible = visibleKeineButton;

            loadWithoutPrinterChk.Checked = selectedWithoutPrinter;

            // Runs before the package list is loaded. With no selected group it returns early, and
            // its finally block collapses the preview panel.
            ShowPreview();
        }
        /// <summary>
        /// Ermittelt die ausgewählte Gruppe
        /// </summary>
        public ReportSettingsGroupBase SelectedGruppe {
            get { return this.selectedGruppe; }
        }
        /// <summary>
        /// Ermittelt den Status der im Laden ohne Druckerinformation
        /// </summary>
        public bool SelectedWithoutPrinter {
            // Read live from the checkbox, so it reflects the user's last choice even after the
            // dialog has closed.
            get { return loadWithoutPrinterChk.Checked; }
        }
        protected override void OnShown(EventArgs e) {
            base.OnShown(e);
            // Paints the dialog before the blocking load below, so the user sees it rather than an
            // unpainted window while the wait cursor is shown.
            Refresh();
            try {
                Cursor = Cursors.WaitCursor;

                this.reportListControl.LoadAndDisplay(mandant, estArgs);

                if (onStartSelectedGruppeId > 0)
                    this.reportListControl.SelectedGruppeId = onStartSelectedGruppeId;

            } catch (Exception ex) {
                // A failed load reports the error and closes the dialog, so the caller gets no OK
                // result.
                Vallalia.Common.ExceptionHandler.Show(this, ex);
                Close();
            } finally {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Rebuilds the preview tabs for the group currently selected in the list. New pages are
        /// collected in a local list and attached to the tab control only in the finally block, so
        /// a failure halfway adds none of them. Early returns also pass through finally, which
        /// leaves the tabs empty and the right panel collapsed.
        /// </summary>
        private void ShowPreview() {
            var tabPages = new List<TabPage>();

            bool hatPreviews = false;
            try {
                splitContainer.SuspendLayout();
                selectedReportTabControl.SuspendLayout();

                // ToList copies the pages first, because removing from TabPages while enumerating
                // it would invalidate the enumerator.
                foreach (var tabPage in selectedReportTabControl.TabPages.OfType<TabPage>().ToList()) {
                    selectedReportTabControl.TabPages.Remove(tabPage);

                    if (!tabPage.IsDisposed)
                        tabPage.Dispose();
                }

                // Without a mandant, a fiscal year or a selection, the tabs stay cleared.
                if (mandant == null || this.wirtschaftsjahr == null || this.reportListControl.SelectedGruppe == null)
                    return;

                var reportLoadParameters = new ReportLoadParameters() {
                        CheckFibuSolmerexAllowed = true
                };

                ReportSettingsGroup reportsSettingsGroup;
                using (var repo = Vallalia.Data.DataFactoryRegistrar.ResolveRepository<Vallalia.Data.Rechnungswesen.Repositories.IAuswertungRepository>()) {
                    // A package the repository cannot find also leaves the preview empty.
                    reportsSettingsGroup = repo.LoadReportSettingsGroup(this.reportListControl.SelectedGruppe.Id);
                    if (reportsSettingsGroup == null)
                        return;

                    // The report catalogue (both archives together) is loaded only once per
                    // dialog and then reused for every later selection. It is only loaded when the
                    // first package shown has at least one ReportId.
                    if (previewReports == null) {
                        hatPreviews = reportsSettingsGroup.Items.Any(x => x.ReportId > 0);
                        if (hatPreviews)
                            previewReports = repo.LoadReports(ArchivKennzeichnen.Vallalia, Array.Empty<ReportTypes>(), reportLoadParameters)
                                .Union(repo.LoadReports(ArchivKennzeichnen.Kanzlei, Array.Empty<ReportTypes>(), reportLoadParameters))
                                .ToDictionary(x => x.Key, x => x.Value);
                    }
                }


                // Reaching this point with a ReportId means previewReports was loaded above or on
                // an earlier selection.
                if (reportsSettingsGroup.Items.Any(x => x.ReportId > 0)) {
                    // Each item yields two candidate pages: its catalogue report type and, when
                    // the report is in the catalogue and has a runtime view type, that type too.
                    // TryGetValue leaves reportBase null for a missing id, which makes the second
                    // check fail. Zero types are dropped and Distinct merges duplicates. Example:
                    // two Handelsbilanz items whose reports are both of type Bilanz and have no
                    // runtime view give (HB, Bilanz) twice and (HB, 0) twice, which ends as one
                    // tab.
                    var tabPageInfos = (from x in reportsSettingsGroup.Items.Where(x => x.ReportId > 0)
                                        from pageType in new (BuchungBilanzTypen bilanzTyp, ReportTypes reportType)[] { (x.BilanzTyp, previewReports.TryGetValue(x.ReportId, out ReportBaseEx reportBase) ? reportBase.Type : 0),
                                            (x.BilanzTyp, reportBase != null
                                               && ReportSettingsGroup.HasRuntimeViewType(x, out ReportTypes runtimeViewType)
                                            ? runtimeViewType : 0)}
                                        where pageType.reportType != 0
                                        select pageType).Distinct().OrderBy(x => x.reportType).ThenBy(x => x.bilanzTyp).ToList();

                    foreach (var pageInfo in tabPageInfos) {
                        var tabPage = new TabPage();
                        var reportListCtl = new ReportListViewControl();
                        reportListCtl.Dock = DockStyle.Fill;
                        tabPage.Controls.Add(reportListCtl);

                        switch (pageInfo.reportType) {
                            case ReportTypes.None:
                                tabPage.Text = " ";
                                break;
                            case ReportTypes.Fibu:
                                tabPage.Text = "Fibu";
                                break;
                            case ReportTypes.Bilanz:
                                tabPage.Text = "Abschluss";
                                break;
                            case ReportTypes.AfA:
                                tabPage.Text = "AfA";
                                break;
                            case ReportTypes.Stamm:
                                tabPage.Text = "Listen";
                                break;

                            case ReportTypes.Kostenstellen:
                                tabPage.Text = "Kostenstellen";
                                break;
                            default:
                                // Types without a fixed caption use the text
                                // DescriptiveEnumConverter gives for the value.
                                tabPage.Text = new DescriptiveEnumConverter(typeof(ReportTypes)).ConvertToString(pageInfo.reportType);
                                break;

                        }

                        // Other balance types add no suffix, so their tab shows
                        // only the report type name.
                        switch (pageInfo.bilanzTyp) {
                            // Example: type Bilanz with Handelsbilanz shows the tab caption
                            // "Abschluss - HB".
                            case BuchungBilanzTypen.Handelsbilanz:
                                tabPage.Text += " - HB";
                                break;
                            case BuchungBilanzTypen.Steuerbilanz:
                                tabPage.Text += " - SB";
                                break;
                            case BuchungBilanzTypen.Undefiniert: break;
                        }

                        // Every tab lists the reports of both archives, limited to one report type
                        // and one balance type. The settings group is then applied to filter them.
                        reportListCtl.LoadAndDisplay(new ArchivKennzeichnen[] { ArchivKennzeichnen.Vallalia, ArchivKennzeichnen.Kanzlei }, new ReportTypes[] { pageInfo.reportType }, reportLoadParameters, mandant, wirtschaftsjahr, pageInfo.bilanzTyp, estArgs);
                        reportListCtl.SettingsGroup = (reportsSettingsGroup, true);
                        reportListCtl.ReportsVisibility(true, true);

                        reportListCtl.ListColumns = Vallalia.Rechnungswesen.ReportListViewControl.ReportListViewColumns.None;
                        reportListCtl.ReadOnly = true;

                        // A tab whose filtered list shows no report is disposed here, because it
                        // never reaches the tab control that would otherwise own it.
                        if (reportListCtl.ReportsVisible())
                            tabPages.Add(tabPage);
                        else
                            tabPage.Dispose();
                    }
                }

                // Items that refer to report files get a single extra tab, "Reports", placed after
                // the type tabs.
                if (reportsSettingsGroup.Items.Any(x => x.ReportFileId > 0)) {
                    var tabPage = new TabPage() { Text = "Reports" };
                    var reportListCtl = new FileReportListViewControl();

                    reportListCtl.Dock = DockStyle.Fill;
                    tabPage.Controls.Add(reportListCtl);
                    reportListCtl.LoadAndDisplay( new Vallalia.ArchivKennzeichnen[] { Vallalia.ArchivKennzeichnen.Vallalia , Vallalia.ArchivKennzeichnen.Kanzlei}, mandant, wirtschaftsjahr, estArgs);
                    reportListCtl.SettingsGroup = reportsSettingsGroup;
                    reportListCtl.ReportsVisibility(true);
                    if (reportListCtl.ReportsVisible())
                        tabPages.Add(tabPage);
                    else
                        tabPage.Dispose();
                }
            } catch (Exception exc) {
                // On error the partly built pages are disposed and dropped, so finally collapses
                // the panel instead of showing an incomplete preview.
                Vallalia.Common.ExceptionHandler.Show(this, exc);
                tabPages.ForEach(x => {
                    x.Dispose();
                });
                tabPages.Clear();
            } finally {
                // Layout was suspended at the start, so adding all pages here leads to a single
                // relayout on resume.
                if (tabPages.Count == 0)
                    splitContainer.Panel2Collapsed = true;
                else {
                    splitContainer.Panel2Collapsed = false;
                    tabPages.ForEach(x => {
                        selectedReportTabControl.TabPages.Add(x);
                    });
                }
                selectedReportTabControl.ResumeLayout();
                splitContainer.ResumeLayout();
            }
        }

        private void AbbrBn_Click(object sender, EventArgs e) {
            // Closing without setting DialogResult leaves a modal dialog with DialogResult.Cancel.
            Close();
        }

        /// <summary>
        /// Also handles a double-click in the package list. Without a selection it warns the user
        /// and keeps the dialog open.
        /// </summary>
        private void UeberBn_Click(object sender, EventArgs e) {
            selectedGruppe = this.reportListControl.SelectedGruppe;
            if (selectedGruppe == null) {
                MessageBox.Show(this, "Sie haben keinen Auswertungsspeicherstand ausgewählt.", "Keinen Auswertungsspeicherstand ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Confirms with no package, so the caller receives OK together with a null SelectedGruppe.
        /// </summary>
        private void KeineBn_Click(object sender, EventArgs e) {
            selectedGruppe = null;
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void ReportListControl_SelectionChanged(object sender, EventArgs e) {
            ShowPreview();
            // Returns focus to the list after the tab pages have been rebuilt, so keyboard
            // navigation continues there.
            this.reportListControl.Focus();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Drops the form's reference to the client data.
                this.mandant = null;
            }
            if (disposing && (components != null)) {
                // components holds the tooltip, which is disposed with it.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The right panel of the split container has a fixed width, so resizing
        /// the dialog widens the package list, and a double-click in the list runs the same handler
        /// as Übernehmen.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.reportListControl = new Vallalia.Rechnungswesen.SettingsGroupListControl();
            this.abbrBn = new System.Windows.Forms.Button();
            this.ueberBn = new System.Windows.Forms.Button();
            this.keineBn = new System.Windows.Forms.Button();
            this.loadWithoutPrinterChk = new System.Windows.Forms.CheckBox();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.selectedReportTabControl = new System.Windows.Forms.TabControl();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // reportListControl
            // 
            this.reportListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportListControl.Location = new System.Drawing.Point(0, 0);
            this.reportListControl.Name = "reportListControl";
            this.reportListControl.Size = new System.Drawing.Size(311, 247);
            this.reportListControl.TabIndex = 0;
            this.reportListControl.SelectionChanged += new System.EventHandler(this.ReportListControl_SelectionChanged);
            this.reportListControl.DoubleClick += new System.EventHandler(this.UeberBn_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(592, 265);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 1;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.AbbrBn_Click);
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ueberBn.Location = new System.Drawing.Point(496, 265);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new System.Drawing.Size(90, 23);
            this.ueberBn.TabIndex = 2;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new System.EventHandler(this.UeberBn_Click);
            // 
            // keineBn
            // 
            this.keineBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.keineBn.Location = new System.Drawing.Point(394, 265);
            this.keineBn.Name = "keineBn";
            this.keineBn.Size = new System.Drawing.Size(75, 23);
            this.keineBn.TabIndex = 3;
            this.keineBn.Text = "Keine";
            this.keineBn.UseVisualStyleBackColor = true;
            this.keineBn.Click += new System.EventHandler(this.KeineBn_Click);
            // 
            // loadWithoutPrinterChk
            // 
            this.loadWithoutPrinterChk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.loadWithoutPrinterChk.AutoSize = true;
            this.loadWithoutPrinterChk.Location = new System.Drawing.Point(12, 269);
            this.loadWithoutPrinterChk.Name = "loadWithoutPrinterChk";
            this.loadWithoutPrinterChk.Size = new System.Drawing.Size(171, 17);
            this.loadWithoutPrinterChk.TabIndex = 4;
            this.loadWithoutPrinterChk.Text = "ohne Druckerinformation laden";
            this.loadWithoutPrinterChk.UseVisualStyleBackColor = true;
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer.Location = new System.Drawing.Point(12, 12);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.reportListControl);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.selectedReportTabControl);
            this.splitContainer.Panel2.Controls.Add(this.label1);
            this.splitContainer.Size = new System.Drawing.Size(655, 247);
            this.splitContainer.SplitterDistance = 311;
            this.splitContainer.TabIndex = 5;
            // 
            // selectedReportTabControl
            // 
            this.selectedReportTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selectedReportTabControl.Location = new System.Drawing.Point(0, 26);
            this.selectedReportTabControl.Name = "selectedReportTabControl";
            this.selectedReportTabControl.SelectedIndex = 0;
            this.selectedReportTabControl.Size = new System.Drawing.Size(340, 221);
            this.selectedReportTabControl.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(340, 26);
            this.label1.TabIndex = 1;
            this.label1.Text = "Im ausgewählten Einstellungspaket enthalten:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SettingsGroupSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(679, 300);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.loadWithoutPrinterChk);
            this.Controls.Add(this.keineBn);
            this.Controls.Add(this.ueberBn);
            this.Controls.Add(this.abbrBn);
            this.MinimumSize = new System.Drawing.Size(500, 300);
            this.Name = "SettingsGroupSelectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Einstellungsauswahl";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

/*
 * A composite control showing a document name in a read-only text box, with a "..." button that
 * hands the name to a caller-supplied callback for editing. Preview inputs (a report or a report
 * file with settings, a Mandant, a Wirtschaftsjahr and a Stichtag) are used to render a generated
 * name in place of the raw one. Any change to the name or the preview inputs restarts the timer,
 * so a burst of changes leads to a single regeneration on the next tick. Exactly one of the two
 * callback kinds can be set at a time, and the button is enabled only while one is present.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using DrariRia;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Common;

namespace Vallalia.Rechnungswesen
{
    public partial class ReportDokumentNameControl : UserControl
    {

        #region public

        public ReportDokumentNameControl()
        {
            this.InitializeComponent();

            // Passing null through the callback setters also disables the button, since both
            // callbacks are then null.
            this.DokNameMode = ReportDokumentNameModes.None;
            this.DokNameInvokeCheckShowDialog = null;
            this.DokNameReportFileInvokeCheckShowDialog = null;

            // The timer is kept stopped until the first RefreshPreview call starts it.
            this.previewTimer.Stop();
        }

        /// <summary>
        /// Setting a non-null value clears PreviewFile first, so at most one preview source is
        /// held. The nested assignment of null does not recurse back, because the PreviewFile
        /// setter only clears this property when its value HasValue.
        /// </summary>
        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public (ReportBaseEx Report, ReportSettingsBase Settings)? PreviewReport
        {
            get
            {
                return this.previewFor.Item1;
            }
            set
            {
                if (value.HasValue)
                {
                    this.PreviewFile = null;
                }

                // Nullable tuple equality compares Report and Settings element-wise with ==, so
                // reassigning the same pair does not restart the timer.
                if (this.previewFor.Item1 != value)
                {
                    this.previewFor.Item1 = value;
                    this.RefreshPreview();
                }
            }
        }

        /// <summary>
        /// Mirror of PreviewReport: a non-null value clears PreviewReport so that only one of the
        /// two sources is active.
        /// </summary>
        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public (ReportFileSimple File, ReportFileSettings Settings)? PreviewFile
        {
            get
            {
                return this.previewFor.Item2;
            }
            set
            {
                if (value.HasValue)
                {
                    this.PreviewReport = null;
                }

                if (this.previewFor.Item2 != value)
                {
                    this.previewFor.Item2 = value;
                    this.RefreshPreview();
                }
            }
        }

        /// <summary>
        /// DateTime.MinValue, the field's default, means no Stichtag is set; the tick handler then
        /// substitutes the Wirtschaftsjahr's Endedatum.
        /// </summary>
        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime PreviewStichtag
        {
            get
            {
                return this.previewStichtag;
            }
            set
            {
                if (this.previewStichtag != value)
                {
                    this.previewStichtag = value;
                    this.RefreshPreview();
                }
            }
        }

        /// <summary>
        /// The bindable source value; the text box may instead show a name generated from it once
        /// the tick handler runs.
        /// </summary>
        [Bindable(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DokumentName
        {
            get
            {
                return this.dokumentName;
            }
            set
            {
                if (this.dokumentName != value)
                {
                    this.dokumentName = value;
                    // The change event fires before the preview refresh is scheduled, so handlers
                    // still see the old text box content.
                    this.OnDokumentNameChanged(EventArgs.Empty);
                    this.RefreshPreview();
                }
            }
        }

        /// <summary>
        /// Only stored and passed on to whichever callback the button invokes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportDokumentNameModes DokNameMode
        {
            get
            {
                return this.dokNameMode;
            }
            set
            {
                this.dokNameMode = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CheckShowDialogDokumentNameCallback DokNameInvokeCheckShowDialog
        {
            get
            {
                return this.dokNameInvokeCheckShowDialog;
            }
            // Setting one callback kind clears the other, so the button handler never has to
            // choose between two. Enabled is recomputed from both fields after the assignment.
            set
            {
                if (value != null)
                {
                    this.DokNameReportFileInvokeCheckShowDialog = null;
                }

                this.dokNameInvokeCheckShowDialog = value;
                this.dokNameBn.Enabled = (this.dokNameInvokeCheckShowDialog != null) || (this.dokNameReportFileInvokeCheckShowDialog != null);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CheckShowDialogDokumentNameReportFileCallback DokNameReportFileInvokeCheckShowDialog
        {
            get
            {
                return this.dokNameReportFileInvokeCheckShowDialog;
            }
            set
            {
                if (value != null)
                {
                    this.DokNameInvokeCheckShowDialog = null;
                }

                this.dokNameReportFileInvokeCheckShowDialog = value;
                this.dokNameBn.Enabled = (this.dokNameInvokeCheckShowDialog != null) || (this.dokNameReportFileInvokeCheckShowDialog != null);
            }
        }

        /// <summary>
        /// Stores the mode and the preview entities without scheduling a refresh; the new Mandant
        /// and Wirtschaftsjahr are read on the next tick caused by another property change. This
        /// overload leaves any callback untouched.
        /// </summary>
        public void Init(ReportDokumentNameModes dokNameMode, Mandant previewMandant, Wirtschaftsjahr previewWirtschaftsjahr)
        {
            this.DokNameMode = dokNameMode;

            this.previewMandant = previewMandant;
            this.previewWirtschaftsjahr = previewWirtschaftsjahr;
        }

        public void Init(ReportDokumentNameModes dokNameMode, CheckShowDialogDokumentNameCallback dokNameInvokeCheckShowDialog, Mandant previewMandant, Wirtschaftsjahr previewWirtschaftsjahr)
        {
            // The shared Init runs first; the callback assignment then clears the other callback
            // kind and enables the button if the value is non-null.
            this.Init(dokNameMode, previewMandant, previewWirtschaftsjahr);
            this.DokNameInvokeCheckShowDialog = dokNameInvokeCheckShowDialog;
        }

        public void Init(ReportDokumentNameModes dokNameMode, CheckShowDialogDokumentNameReportFileCallback dokNameReportFileInvokeCheckShowDialog, Mandant previewMandant, Wirtschaftsjahr previewWirtschaftsjahr)
        {
            this.Init(dokNameMode, previewMandant, previewWirtschaftsjahr);
            this.DokNameReportFileInvokeCheckShowDialog = dokNameReportFileInvokeCheckShowDialog;
        }

        #endregion

        #region private, protected

        private ReportDokumentNameModes dokNameMode;

        private CheckShowDialogDokumentNameCallback dokNameInvokeCheckShowDialog;
        private CheckShowDialogDokumentNameReportFileCallback dokNameReportFileInvokeCheckShowDialog;

        private Mandant previewMandant;
        private Wirtschaftsjahr previewWirtschaftsjahr;
        private DateTime previewStichtag;

        private string dokumentName;

        /// <summary>
        /// Item1 backs PreviewReport and Item2 backs PreviewFile; the setters keep at most one of
        /// them non-null.
        /// </summary>
        private ((ReportBaseEx Report, ReportSettingsBase Settings)?, (ReportFileSimple File, ReportFileSettings Settings)?) previewFor;

        /// <summary>
        /// Stop followed by Start restarts the countdown, so repeated calls within the interval
        /// push the regeneration back and produce only one tick.
        /// </summary>
        private void RefreshPreview()
        {
            this.previewTimer.Stop();
            this.previewTimer.Start();
        }

        private void DokNameBn_Click(object sender, EventArgs e)
        {
            try
            {
                // A copy is passed by ref, so a callback that edits it but returns false leaves
                // DokumentName unchanged.
                string dokName = this.DokumentName;

                if (this.DokNameInvokeCheckShowDialog != null)
                {
                    if (this.DokNameInvokeCheckShowDialog(this.dokNameMode, ref dokName, this.previewMandant, this.previewWirtschaftsjahr, this.PreviewStichtag, this.PreviewReport?.Report, this.PreviewReport?.Settings))
                    {
                        // Assigning through the property raises DokumentNameChanged and schedules
                        // a preview refresh.
                        this.DokumentName = dokName;
                    }
                }
                else if (this.DokNameReportFileInvokeCheckShowDialog != null)
                {
                    if (this.DokNameReportFileInvokeCheckShowDialog(this.dokNameMode, ref dokName, this.previewMandant, this.previewWirtschaftsjahr, this.PreviewStichtag, this.PreviewFile?.File, this.PreviewFile?.Settings))
                    {
                        this.DokumentName = dokName;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception from a callback is reported through ExceptionHandler instead of
                // propagating out of the click event.
                ExceptionHandler.Show(this, ex);
            }
        }

        private void PreviewTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes each restart of the timer yield only one regeneration.
            this.previewTimer.Stop();

            // A preview source counts only if both its object and its settings are non-null; a
            // pair such as (report, null) is treated like no source.
            bool previewReport = ((this.PreviewReport != null) && (this.PreviewReport.Value.Report != null) && (this.PreviewReport.Value.Settings != null));
            bool previewFile = ((this.PreviewFile != null) && (this.PreviewFile.Value.File != null) && (this.PreviewFile.Value.Settings != null));
            // Without a Mandant, a Wirtschaftsjahr or a complete source there is nothing to
            // generate from, so the raw name is shown.
            if ((this.previewMandant == null) || (this.previewWirtschaftsjahr == null) || ((!previewReport) && (!previewFile)))
            {
                this.dokNameTxt.Text = this.DokumentName;
                return;
            }

            // An empty or null name is shown as is, with no repository call.
            if (string.IsNullOrEmpty(this.DokumentName))
            {
                this.dokNameTxt.Text = this.DokumentName;
                return;
            }

            try
            {
                if (previewReport)
                {
                    // For example, with no Stichtag set (MinValue) and a Wirtschaftsjahr ending on
                    // its Endedatum, that Endedatum is passed as the key date.
                    DateTime stichtag = (this.previewStichtag == DateTime.MinValue ? this.previewWirtschaftsjahr.Endedatum : this.previewStichtag);
                    // A repository is resolved for each tick and disposed after generating one
                    // name.
                    using (IAuswertungRepository repo = DataFactoryRegistrar.ResolveRepository<IAuswertungRepository>())
                    {
                        this.dokNameTxt.Text = repo.GenerateReportDokumentName(this.PreviewReport.Value.Report, this.PreviewReport.Value.Settings, this.previewMandant.Id, this.previewWirtschaftsjahr.Id, stichtag, this.DokumentName);
                    }
                }
                else if (previewFile)
                {
                    DateTime stichtag = (this.previewStichtag == DateTime.MinValue ? this.previewWirtschaftsjahr.Endedatum : this.previewStichtag);
                    using (IAuswertungRepository repo = DataFactoryRegistrar.ResolveRepository<IAuswertungRepository>())
                    {
                        this.dokNameTxt.Text = repo.GenerateReportDokumentName(this.PreviewFile.Value.File, this.PreviewFile.Value.Settings, this.previewMandant.Id, this.previewWirtschaftsjahr.Id, stichtag, this.DokumentName);
                    }
                }
            }
            catch (Exception ex)
            {
                // If generation fails, the text box keeps its previous text and the error is
                // shown.
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// The callback gets the current name by ref and returns true to accept the edited value;
        /// the preview arguments are null when no report source is set.
        /// </summary>
        public delegate bool CheckShowDialogDokumentNameCallback(ReportDokumentNameModes dokNameMode, ref string dokumentName, Mandant previewMandant, Wirtschaftsjahr previewWirtschaftsjahr, DateTime previewStichtag, ReportBaseEx previewReport, ReportSettingsBase previewReportSettings);
        public delegate bool CheckShowDialogDokumentNameReportFileCallback(ReportDokumentNameModes dokNameMode, ref string dokumentName, Mandant previewMandant, Wirtschaftsjahr previewWirtschaftsjahr, DateTime previewStichtag, ReportFileSimple previewFile, ReportFileSettings previewFileSettings);

        public event EventHandler DokumentNameChanged;
        /// <summary>
        /// Raised only by the DokumentName setter and only when the value actually changes.
        /// </summary>
        protected virtual void OnDokumentNameChanged(EventArgs e)
        {
            if (this.DokumentNameChanged != null)
                this.DokumentNameChanged(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.previewMandant = null;
                this.previewWirtschaftsjahr = null;
                // Clearing these through their setters can call RefreshPreview and start the timer
                // again, which is why the timer is stopped afterwards.
                this.PreviewReport = null;
                this.PreviewFile = null;
                // The callback setters also reset the button's Enabled state while the control is
                // being disposed.
                this.DokNameInvokeCheckShowDialog = null;
                this.DokNameReportFileInvokeCheckShowDialog = null;

                this.previewTimer.Stop();
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

    }

}

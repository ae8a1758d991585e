/*
 * Edits a report's evaluation criteria on a working copy and writes them back only when OK is
 * clicked. The constructor keeps the drive path, the report and the caller's settings. OnShown
 * opens a ManagerPool and a ReportManager for that path, has the manager create a settings object
 * for the report, copies the caller's base and inherited settings into it and passes it to
 * allReportsControl. okBn_Click copies the working copy back into the caller's settings and
 * returns DialogResult.OK, while cancel or a load error closes the form without writing anything
 * back.
 */
#region Usings

using System;
using System.Drawing;
using System.Windows.Forms;

using Vallalia.Beratung.Replacement.Auswertungen;
using Vallalia.Beratung.Wrapper.Auswertungen;
using Vallalia.Common;

#endregion

namespace Vallalia.Beratung.Design
{
	internal partial class AuswertungSettingsForm : PositionedForm
	{
		#region AuswertungSettingsForm

		public AuswertungSettingsForm(string laufwerk, ReportBaseEx report, ReportSettingsBase settings)
		{
			InitializeComponent();
			this.Font = SystemFonts.MessageBoxFont;
			// Escape triggers abbrBn, which only closes the form.
			this.CancelButton = abbrBn;
			this.laufwerk = laufwerk;
			this.report = report;
			this.settings = settings;
			this.BackColor = allReportsControl.BackColor;
			this.ForeColor = allReportsControl.ForeColor;
			this.Text = "Auswertungskriterien - '" + report.Bezeichnung + "'";
		}

		#endregion

		#region private

		#region OnShown

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Paints the form before the blocking load below, which runs on the UI thread.
			this.Refresh();
			try
			{
				this.Cursor = Cursors.WaitCursor;
				using (ManagerPool mngPool = new ManagerPool(laufwerk))
				using (ReportManager manager = new ReportManager(mngPool))
				{
					settingsUse=manager.CreateSettings(report);
					settingsUse.ParseBaseSettings(settings.CreateBaseSettings(true,true,true));
					settingsUse.ParseInheritedSettings(settings.CreateInheritedSettings());

					allReportsControl.Display(mngPool, report, settingsUse,false, null, null);

				}
			}
			catch (Exception exc)
			{
				ExceptionHandler.Show(this, exc);
				Close();
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}
		#endregion
		
		private void abbrBn_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void okBn_Click(object sender, EventArgs e)
		{
			settings.ParseBaseSettings(settingsUse.CreateBaseSettings(true, true, true));
			settings.ParseInheritedSettings(settingsUse.CreateInheritedSettings());
			DialogResult = DialogResult.OK;
			Close();
		}
		#endregion

		#region Fields

		readonly string laufwerk;
		ReportBaseEx report;
		ReportSettingsBase settings;
		ReportSettingsBase settingsUse;
		#endregion

		#region IDisposable Members

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#endregion
	}
}

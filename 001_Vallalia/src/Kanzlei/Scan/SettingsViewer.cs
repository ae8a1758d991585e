using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using Vallalia.Kanzlei.Scan.Properties;

namespace Vallalia.Kanzlei.Scan
{
	/// <summary>
	/// The scan client's settings dialog (not in the first commit; written from its callers frm_ScanAndSave,
	/// frm_Mandant and AppsControl): working folder, document sync interval, remote desktop resolution and
	/// monitors, start minimised, forget the login data, language. OK saves them; a changed language saves them
	/// and answers Retry, on which the callers end the session and start again (the start applies the language).
	/// </summary>
	internal sealed class SettingsViewer : PositionedForm
	{
		private readonly AuthInfo _auth;

		private TextBox workingDirTxt;
		private Button workingDirBn;
		private NumericUpDown syncIntervalNud;
		private ComboBox resolutionCb;
		private CheckBox multiMonCb;
		private CheckBox startMinCb;
		private CheckBox noLoginDataCb;
		private ComboBox languageCb;
		private Button okBn;
		private Button cancelBn;

		/// <summary>The settings of this computer alone; no signed-in account is at hand (clerk window, working folder check).</summary>
		public SettingsViewer(bool localSettings)
			: this((AuthInfo)null)
		{
		}

		public SettingsViewer(AuthInfo auth)
		{
			_auth = auth;
			InitializeComponent();
			Font = SystemFonts.MessageBoxFont;
			BackColor = VallaliaColorTable.StammBackColor;

			workingDirTxt.Text = props.Default.WorkingDirectory;
			syncIntervalNud.Value = Math.Max(syncIntervalNud.Minimum, Math.Min(syncIntervalNud.Maximum, props.Default.SyncInterval));
			resolutionCb.SelectedIndex = props.Default.Resolution >= 0 && props.Default.Resolution < resolutionCb.Items.Count ? props.Default.Resolution : resolutionCb.Items.Count - 1;
			multiMonCb.Checked = props.Default.MultiMon;
			startMinCb.Checked = props.Default.StartMin;
			noLoginDataCb.Checked = props.Default.NoLoginData;
			languageCb.SelectedIndex = props.Default.LCID == 9 ? 1 : 0;
			// The start forces German on accounts that are not multilingual.
			languageCb.Enabled = _auth == null || _auth.Multilingual;
		}

		private void workingDirBn_Click(object sender, EventArgs e)
		{
			using (var dialog = new FolderBrowserDialog { SelectedPath = workingDirTxt.Text })
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
					workingDirTxt.Text = dialog.SelectedPath;
			}
		}

		private void okBn_Click(object sender, EventArgs e)
		{
			var folder = workingDirTxt.Text.Trim();
			if (folder.Length == 0 || !Vallalia.AspClient.FunctionClass.TestDirectory(folder))
			{
				MessageBox.Show(this, string.Format(Resources.ReadWritePermission, folder, Environment.NewLine), Resources.WorkingDirectory,
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			var lcid = languageCb.SelectedIndex == 1 ? 9 : 7;
			var languageChanged = lcid != props.Default.LCID;

			props.Default.WorkingDirectory = folder;
			props.Default.SyncInterval = (int)syncIntervalNud.Value;
			props.Default.Resolution = resolutionCb.SelectedIndex;
			props.Default.MultiMon = multiMonCb.Checked;
			props.Default.StartMin = startMinCb.Checked;
			props.Default.NoLoginData = noLoginDataCb.Checked;
			props.Default.LCID = lcid;
			props.Default.Save();

			DialogResult = languageChanged ? DialogResult.Retry : DialogResult.OK;
		}

		private void InitializeComponent()
		{
			workingDirTxt = new TextBox();
			workingDirBn = new Button();
			syncIntervalNud = new NumericUpDown();
			resolutionCb = new ComboBox();
			multiMonCb = new CheckBox();
			startMinCb = new CheckBox();
			noLoginDataCb = new CheckBox();
			languageCb = new ComboBox();
			okBn = new Button();
			cancelBn = new Button();
			SuspendLayout();

			var y = 12;
			AddLabel("Arbeitsverzeichnis", y);
			workingDirTxt.SetBounds(150, y, 230, 21);
			workingDirBn.SetBounds(386, y - 1, 30, 23);
			workingDirBn.Text = "...";
			workingDirBn.Click += workingDirBn_Click;
			y += 30;
			AddLabel("Abgleich (Minuten)", y);
			syncIntervalNud.SetBounds(150, y, 70, 21);
			syncIntervalNud.Minimum = 1;
			syncIntervalNud.Maximum = 1440;
			y += 30;
			AddLabel("Auflösung", y);
			resolutionCb.SetBounds(150, y, 150, 21);
			resolutionCb.DropDownStyle = ComboBoxStyle.DropDownList;
			// The indices are those of RdcProcess.GetResolutionString; the last one is full screen.
			resolutionCb.Items.AddRange(new object[] { "800 x 600", "1024 x 768", "1280 x 1024", "1600 x 1200", "1920 x 1200", "Vollbild" });
			y += 30;
			multiMonCb.SetBounds(150, y, 260, 20);
			multiMonCb.Text = "Alle Monitore verwenden";
			y += 26;
			startMinCb.SetBounds(150, y, 260, 20);
			startMinCb.Text = "Minimiert starten";
			y += 26;
			noLoginDataCb.SetBounds(150, y, 260, 20);
			noLoginDataCb.Text = "Anmeldedaten nicht speichern";
			y += 30;
			AddLabel("Sprache", y);
			languageCb.SetBounds(150, y, 150, 21);
			languageCb.DropDownStyle = ComboBoxStyle.DropDownList;
			languageCb.Items.AddRange(new object[] { "Deutsch", "English" });
			y += 40;
			okBn.SetBounds(250, y, 80, 23);
			okBn.Text = "OK";
			okBn.Click += okBn_Click;
			cancelBn.SetBounds(336, y, 80, 23);
			cancelBn.Text = "Abbrechen";
			cancelBn.DialogResult = DialogResult.Cancel;

			Controls.AddRange(new Control[] { workingDirTxt, workingDirBn, syncIntervalNud, resolutionCb, multiMonCb, startMinCb, noLoginDataCb, languageCb, okBn, cancelBn });
			AcceptButton = okBn;
			CancelButton = cancelBn;
			ClientSize = new Size(428, y + 36);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Einstellungen";
			Name = "SettingsViewer";
			ResumeLayout(false);
		}

		private void AddLabel(string text, int y)
		{
			Controls.Add(new Label { Text = text, AutoSize = true, Location = new Point(12, y + 3) });
		}
	}
}

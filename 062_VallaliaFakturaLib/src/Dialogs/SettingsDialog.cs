/*
 * A settings dialog that loads its data on a background worker when it is shown and saves it on a
 * second worker. The left menu panels pick one page of settingsTabControl through ShowMenu. After
 * loading, SetBindings points each BindingSource at one section of the loaded Ini, and the
 * designer bindings then edit those objects directly. Both workers report progress to
 * status_ProgressChanged: a positive percentage shows the progress bar and status text, and any
 * other value hides them. Controls stay disabled from OnShown until the reload finishes. A
 * successful save sets DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Data.Faktura;
using Vallalia.Data.Faktura.Annotations;
using Vallalia.Data.Faktura.Models;
using Vallalia.FakturaLib.Component;
using Vallalia.FakturaLib.Models;
using Vallalia.FakturaLib.Properties;
using Vallalia.Rechnungswesen;

namespace Vallalia.FakturaLib.Dialogs
{
    using EventArgs = System.EventArgs;
	/// <summary>
	/// Dialog für die Einstellungen
	/// </summary>
	internal sealed partial class SettingsDialog : PositionedForm
	{
		/// <summary>
		/// Menu-Auswahl
		/// </summary>
		private enum SettingMenu
		{
			/// <summary>
			/// Each value stands for one menu panel and one tab page in ShowMenu. A value without a
			/// case there throws ArgumentOutOfRangeException.
			/// </summary>
			Allgemein,
			Absender,
			Torderel,
			Zeitraumsbezogen
		}

		/// <summary>
		/// Loads and saves the configuration, supplies the online mode and TORDEREL numbers, and
		/// shows help. The constructor rejects null.
		/// </summary>
		private readonly RuntimeEnvironment					_runtimeEnvironment;
		/// <summary>
		/// Built once in the constructor and bound to dreizehnbSachverhalteBindingSource in
		/// SetBindings.
		/// </summary>
		private readonly IList<UStVA13BSachverhalt>         _sachverhalte;
		/// <summary>
		/// Four-argument FromArgb, so alpha is 255. ShowMenu gives the selected menu panel this
		/// colour, and the hover handlers leave any panel with exactly this colour alone.
		/// </summary>
		private readonly Color								_activColor;
		private readonly Color								_hoverColor;
		/// <summary>
		/// One field shared by all menu panels. MouseEnter stores the colour here and MouseLeave
		/// puts it back, so it only works while enter and leave events pair up.
		/// </summary>
		private          Color								_beforHoverColor;
		/// <summary>
		/// Null until the reload worker succeeds, and unchanged if it fails. Most handlers
		/// therefore use null-conditional access.
		/// </summary>
		private Ini _config;

		/// <summary>
		/// Kostruktor
		/// </summary>
		public SettingsDialog([NotNull] RuntimeEnvironment runtimeEnvironment)
		{
			// Must run first, because every later line configures controls that this call creates.
			InitializeComponent();

			Font = SystemFonts.MessageBoxFont;
			_activColor = Color.FromArgb(255, 244, 217, 149);
			_hoverColor = Color.FromArgb(167, 217, 245);
			// These three values are the only choices. The designer binds SelectedItem to
			// ExportTransferArt on allgemeinBindingSource.
			exportArtComboBox.DataSource = new List<ExportTransferArt>(3)
			{
			    ExportTransferArt.Csv,
			    ExportTransferArt.Excel,
				ExportTransferArt.TorderelOnline
			};

            // Databindings
            zeitraumToolStripTextBox.TextBox?.DataBindings.Add(nameof(ToolStripTextBox.Text), wjBezogenBindingSource, nameof(WjBezogeneEinstellung.ZeitraumText), false, DataSourceUpdateMode.OnPropertyChanged);
            // The Checked state of the three alignment buttons follows the Logo flags. The click
            // handlers only set a flag on the model.
            rlLinksbuendigToolStripButton.DataBindings.Add(nameof(ToolStripBindableButton.Checked), logoBindingSource, nameof(Logo.IsLinksbuendig), false, DataSourceUpdateMode.OnPropertyChanged);
            rlZentriertToolStripButton.DataBindings.Add(nameof(ToolStripBindableButton.Checked), logoBindingSource, nameof(Logo.IsZentriert), false, DataSourceUpdateMode.OnPropertyChanged);
            rlRechtsbuendigtoolStripButton.DataBindings.Add(nameof(ToolStripBindableButton.Checked), logoBindingSource, nameof(Logo.IsRechtsbuendig), false, DataSourceUpdateMode.OnPropertyChanged);

            _runtimeEnvironment = runtimeEnvironment ?? throw new ArgumentNullException(nameof(runtimeEnvironment));

            // Liste der 13b-Sachverhalte aufbauen
            _sachverhalte = UStVA13BSachverhalt.GetSachverhalte();

            // In online mode the TORDEREL numbers come from the runtime environment and are shown
            // read-only, not bound.
            if (_runtimeEnvironment.Modus == Modus.Online)
            {
                torderelBeraternrExtendedTextBox.Enabled = false;
                torderelMdnrExtendedTextBox.Enabled = false;
                torderelBeraternrExtendedTextBox.Text = $"{_runtimeEnvironment.TorderelBerater}";
                torderelMdnrExtendedTextBox.Text = $"{_runtimeEnvironment.TorderelMandant}";
            }
            else
            {
                // Offline, both boxes write into AllgemeineEinstellungen on every keystroke.
                torderelBeraternrExtendedTextBox.DataBindings.Add(new Binding(nameof(ExtendedTextBox.Text), allgemeinBindingSource, nameof(AllgemeineEinstellungen.TorderelBeraternummer), true, DataSourceUpdateMode.OnPropertyChanged));
                torderelMdnrExtendedTextBox.DataBindings.Add(new Binding(nameof(ExtendedTextBox.Text), allgemeinBindingSource, nameof(AllgemeineEinstellungen.TorderelMandantennummer), true, DataSourceUpdateMode.OnPropertyChanged));
            }
		}
		/// <summary>
		/// The Allgemein page is shown before the controls are disabled and the reload starts. The
		/// wait cursor is reset in reloadConfigBackgroundWorker_RunWorkerCompleted.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			Cursor = Cursors.WaitCursor;

			ShowMenu(SettingMenu.Allgemein);
			ControlsEnable(false);
			reloadConfigBackgroundWorker.RunWorkerAsync();
		}
		/// <summary>
		/// Disables the whole menu and page area plus Save. Cancel stays usable.
		/// </summary>
		private void ControlsEnable(bool enable)
		{
			settingsSplitContainer.Enabled = enable;
			saveButton.Enabled = enable;
		}
		/// <summary>
		/// zeigt die SettingsPage an, die zu dem Menüeintrag gehört
		/// </summary>
		/// <param name="settingMenu"></param>
		private void ShowMenu(SettingMenu settingMenu)
		{
			// All four menu markers are cleared first, so after the switch exactly one panel
			// carries the arrow and the active colour.
			allgemeinPictureBox.Image = null;
			absenderPictureBox.Image = null;
			torderelPictureBox.Image = null;
			zeitraumsbezogenePictureBox.Image = null;

			allgemeinVisualStylePanel.BackColor = Color.Transparent;
			absenderVisualStylePanel.BackColor = Color.Transparent;
			torderelVisualStylePanel.BackColor = Color.Transparent;
			zeitraumbezogeneVisualStylePanel.BackColor = Color.Transparent;

			switch (settingMenu)
			{
				case SettingMenu.Allgemein:
					settingsTabControl.SelectedTab = allgemeinTabPage;
					allgemeinPictureBox.Image = Resources.GoToNextRecord;
					allgemeinVisualStylePanel.BackColor = _activColor;
					break;

				case SettingMenu.Absender:
					settingsTabControl.SelectedTab = absenderTabPage;
					absenderPictureBox.Image = Resources.GoToNextRecord;
					absenderVisualStylePanel.BackColor = _activColor;
                    // The warnings are forced visible, then ResetBindings(false) makes bound
                    // controls re-read the source. Their Visible value then comes back from
                    // HasContent.
                    pictureBox4.Visible = true;
                    pictureBox6.Visible = true;
                    pictureBox7.Visible = true;
                    pictureBox8.Visible = true;
                    pictureBox9.Visible = true;
                    individuelleFusszeileBindingSource.ResetBindings(false);
					break;

				case SettingMenu.Torderel:
					settingsTabControl.SelectedTab = torderelTabPage;
					torderelPictureBox.Image = Resources.GoToNextRecord;
					torderelVisualStylePanel.BackColor = _activColor;
					break;

				case SettingMenu.Zeitraumsbezogen:
					settingsTabControl.SelectedTab = wjbezogenTabPage;
					zeitraumsbezogenePictureBox.Image = Resources.GoToNextRecord;
					zeitraumbezogeneVisualStylePanel.BackColor = _activColor;
					break;

				default:
					throw new ArgumentOutOfRangeException(nameof(settingMenu), settingMenu, null);
			}
		}
		/// <summary>
		/// A section that exists in _config is bound as the data source. A missing section binds
		/// only its type, so controls keep their bindings but show no data.
		/// </summary>
		private void SetBindings()
		{
			#region Allgemein
			if (_config?.AllgemeineEinstellungen != null)
			{
				allgemeinBindingSource.DataSource = _config.AllgemeineEinstellungen;
				#region Absender
				// Creates an empty Absender inside the loaded configuration, so the Absender page
				// always edits an object that belongs to it.
				if (_config.AllgemeineEinstellungen.Absender == null)
				{
					_config.AllgemeineEinstellungen.Absender = new AbsenderEinstellungen();
				}
				absenderBindingSource.DataSource = _config.AllgemeineEinstellungen.Absender;
				#endregion
			}
			else
			{
				allgemeinBindingSource.DataSource = typeof(AllgemeineEinstellungen);
        		absenderBindingSource.DataSource = typeof(AbsenderEinstellungen);
			}
            #endregion

            #region Absender
            if (_config?.AllgemeineEinstellungen?.Absender?.IndividuelleFusszeile != null)
            {
                individuelleFusszeileBindingSource.DataSource = _config.AllgemeineEinstellungen.Absender.IndividuelleFusszeile;
            }
            else
            {
                individuelleFusszeileBindingSource.DataSource = typeof(IndividuelleFusszeile);
            }
            #endregion

			#region Rechnungslogo
    		if (_config?.AllgemeineEinstellungen?.Rechnungslogo != null)
            {
                // When no logo exists, the source holds only the Logo type, so a logo added later
                // is not reached through this binding until SetBindings runs again.
                logoBindingSource.DataSource = _config?.AllgemeineEinstellungen?.Rechnungslogo;
            }
            else
            {
                logoBindingSource.DataSource = typeof(Logo);
            }
			#endregion

			#region WjBezogen
			// A collection of entries, one per business year, that the prev/next buttons step
			// through.
			if (_config?.WjBezogeneEinstellungen != null)
			{
				wjBezogenBindingSource.DataSource = _config.WjBezogeneEinstellungen;
			}
			else
			{
				wjBezogenBindingSource.DataSource = typeof(WjBezogeneEinstellung);
			}
			#endregion

            #region 13b Sachverhalte
            if (_sachverhalte != null)
            {
                dreizehnbSachverhalteBindingSource.DataSource = _sachverhalte;
            }
            else
            {
                dreizehnbSachverhalteBindingSource.DataSource = typeof(UStVA13BSachverhalt);
            }
            #endregion

			// Set current WjDataset
			SetWjBezogenAktuell();
		}
		/// <summary>
		/// Positions wjBezogenBindingSource on the entry for today. With no such entry it moves to
		/// the last one. Otherwise it walks positions from 0 and stops at the equal entry: with
		/// three entries and a match at index 1, Position ends at 1. When nothing matches, or the
		/// entry's Wirtschaftsjahr is marked Geloescht, the loop runs out and leaves Position on
		/// the last entry.
		/// </summary>
		private void SetWjBezogenAktuell()
		{
			var currentWjDataset = _config?.GetWjBezogeneEinstellung(DateTime.Now);
			if (currentWjDataset == null)
			{
				wjBezogenBindingSource.MoveLast();
			}
			else
			{
				for (int i = 0; i < wjBezogenBindingSource.Count; i++)
				{
					wjBezogenBindingSource.Position = i;
					
					var current = wjBezogenBindingSource.Current as WjBezogeneEinstellung;

					if (current != null && !currentWjDataset.Wirtschaftsjahr.Geloescht && currentWjDataset == current)
					{
						break;
					}
				}
			}
		}
		/// <summary>
		/// The panel to colour is the sender's parent when that is a Panel, otherwise the sender
		/// itself. For a menu panel its parent is the SplitterPanel, so the SplitterPanel check
		/// ends the handler; for a label or picture box it is the menu panel.
		/// </summary>
		private void ctl_MouseEnter(object sender, EventArgs e)
		{
			if (!(sender is Control ctl))
				return;

			var panel = sender as Panel;
			if(ctl.Parent is Panel p)
				panel = p;

			if (panel == null)
				return;

			if (panel.BackColor == _activColor) return;
			if (panel is SplitterPanel) return;

			_beforHoverColor = panel.BackColor;
			panel.BackColor = _hoverColor;
		}
		/// <summary>
		/// Mirrors ctl_MouseEnter and restores the colour saved there.
		/// </summary>
		private void ctl_MouseLeave(object sender, EventArgs e)
		{
			if (!(sender is Control ctl))
				return;

			var panel = sender as Panel;
			if(ctl.Parent is Panel p)
				panel = p;

			if (panel == null)
				return;

			if (panel.BackColor == _activColor) return;
			if (panel is SplitterPanel) return;

			panel.BackColor = _beforHoverColor;
		}

		private void allgemeinLabel_Click(object sender, EventArgs e)
		{
			ShowMenu(SettingMenu.Allgemein);
		}
		private void torderelLabel_Click(object sender, EventArgs e)
		{
			ShowMenu(SettingMenu.Torderel);
		}
		private void zeitraumbezogeneLabel_Click(object sender, EventArgs e)
		{
			ShowMenu(SettingMenu.Zeitraumsbezogen);
		}
		
		private void absenderLabel_Click(object sender, EventArgs e)
		{
			ShowMenu(SettingMenu.Absender);
		}
		/// <summary>
		/// Workers report 1 together with a message to show the status, and -1 to hide it.
		/// </summary>
		private void status_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (e.ProgressPercentage > 0)
			{
				progressBar.Visible = true;
				distancePanel.Visible = true;
				statusTextBox.Text = e.UserState as string;
			}
			else
			{
				progressBar.Visible = false;
				distancePanel.Visible = false;
				statusTextBox.Text = null;
			}
		}

		/// <summary>
		/// Runs on the worker thread. User data is saved before the configuration is read again. An
		/// exception skips the -1 report and reaches the completion handler as e.Error.
		/// </summary>
		private void reloadConfigBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			reloadConfigBackgroundWorker.ReportProgress(1, "Speichern der Benutzerdaten...");
			_runtimeEnvironment.SaveUserConfig();
			reloadConfigBackgroundWorker.ReportProgress(1, "Einlesen der aktuellen Konfigurationen...");
			e.Result = _runtimeEnvironment.GetConfig(true);
			reloadConfigBackgroundWorker.ReportProgress(-1);
		}
		private void reloadConfigBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Controls are enabled even after an error. In that case SetBindings binds type
			// placeholders, or the previous _config.
			ControlsEnable(true);

			if (e.Error != null)
			{
				ExceptionHelper.ShowError(this, e.Error);
			}
			else
			{
				_config = e.Result as Ini;
			}

			SetBindings();
			// The preview uses the loaded configuration and the small-business status as of now.
			demoControl.Display(_config, _runtimeEnvironment.IsKleinunternehmer(DateTime.Now));

			Cursor = Cursors.Default;
		}
		//---------------------------------
		// Speicherbackgroundworker
		//---------------------------------
		private void saveWjBezogenBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// An exception here skips the -1 report and arrives as e.Error.
			saveWjBezogenBackgroundWorker.ReportProgress(1, "Konfigurationen werden gespeichert...");
			_runtimeEnvironment.SaveConfig();
			saveWjBezogenBackgroundWorker.ReportProgress(-1);
		}
		private void saveWjBezogenBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// On error the dialog stays open. Without an error, setting DialogResult closes the
			// modal dialog with OK.
			if (e.Error != null)
			{
				ExceptionHelper.ShowError(this, e.Error);
			}

			Cursor = Cursors.Default;
			if (e.Error == null)
				DialogResult = DialogResult.OK;
		}

		private void nextWjToolStripButton_Click(object sender, EventArgs e)
		{
			// At the last entry the position stays put. The read-only period box follows the
			// position through its ZeitraumText binding.
			wjBezogenBindingSource.MoveNext();
		}

		private void prevWjToolStripButton_Click(object sender, EventArgs e)
		{
			wjBezogenBindingSource.MovePrevious();
		}

		private void saveButton_Click(object sender, EventArgs e)
		{
			// RunWorkerAsync throws InvalidOperationException on a busy worker, so a save is
			// ignored while either worker runs.
			if (reloadConfigBackgroundWorker.IsBusy || saveWjBezogenBackgroundWorker.IsBusy)
				return;

			if (!CheckTorderelNumberRange())
			{
				MessageBox.Show(this, "Bitte berichtigen Sie die TORDEREL-Beraternummer. Diese muss in einem Bereich von 10000 bis 9999999 liegen.", "TORDEREL-Beraternummer ungültig", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				ShowMenu(SettingMenu.Torderel);
				return;
			}

			Cursor = Cursors.WaitCursor;

			saveWjBezogenBackgroundWorker.RunWorkerAsync();
		}

		/// <summary>
		/// Accepts online mode, an unset adviser number of 0, or 10000 to 9999999 inclusive. For
		/// example, 9999 and 10000000 fail while 10000 passes. It reads the runtime environment,
		/// not the text box.
		/// </summary>
		private bool CheckTorderelNumberRange()
		{
			if (_runtimeEnvironment.Modus == Modus.Online || _runtimeEnvironment.TorderelBerater == 0 || (_runtimeEnvironment.TorderelBerater >= 10000 && _runtimeEnvironment.TorderelBerater <= 9999999))
				return true;

			return false;
		}

		private void newLogoToolStripButton_Click(object sender, EventArgs e)
		{
			// Only one image file can be chosen. A new logo starts centred, while an existing one
			// keeps its alignment and is flagged BildGeaendert. If loading fails, an error is
			// shown and the logo stays as it was.
			using (var op = new OpenFileDialog())
			{
				op.Filter = @"Bilddatei (*.jpg, *.jpeg, *.jpe, *.png) | *.jpg; *.jpeg; *.jpe; *.png";
				op.Multiselect = false;
				if (op.ShowDialog(this) != DialogResult.OK) return;
				try
				{
					var bitmap = Image.FromFile(op.FileName);
					if (_config.AllgemeineEinstellungen.Rechnungslogo == null)
					{
						_config.AllgemeineEinstellungen.Rechnungslogo = new Logo
						{
							HorizontalAlignment = LogoHorizontalAlignment.Center,
							Bildname = op.SafeFileName,
							Bild = bitmap
						};
					}
					else
					{
						_config.AllgemeineEinstellungen.Rechnungslogo.Bild = bitmap;
						_config.AllgemeineEinstellungen.Rechnungslogo.Bildname = op.SafeFileName;
						_config.AllgemeineEinstellungen.Rechnungslogo.BildGeaendert = true;
					}
					// Set directly because logoBindingSource may still hold only the Logo type
					// when the logo was just created.
					logoPictureBox.Image = _config.AllgemeineEinstellungen.Rechnungslogo.Bild;
				}
				catch (Exception ex)
				{
					ExceptionHelper.ShowError(this, ex);
				}
			}
		}

		private void removeLogoToolStripButton_Click(object sender, EventArgs e)
		{
		    // The Logo object is kept; clearing Bild and setting Geloescht marks the removal.
		    if (_config?.AllgemeineEinstellungen?.Rechnungslogo == null) return;
		    _config.AllgemeineEinstellungen.Rechnungslogo.Bild = null;
		    _config.AllgemeineEinstellungen.Rechnungslogo.Geloescht = true;
		    logoPictureBox.Image = null;
		}

		private void rlLinksbuendigToolStripButton_Click(object sender, EventArgs e)
		{
			// Does nothing when there is no logo yet.
			if (_config?.AllgemeineEinstellungen?.Rechnungslogo != null)
			{
				_config.AllgemeineEinstellungen.Rechnungslogo.IsLinksbuendig = true;
			}
		}

		private void rlZentriertToolStripButton_Click(object sender, EventArgs e)
		{
		    if (_config?.AllgemeineEinstellungen?.Rechnungslogo != null)
		    {
		        _config.AllgemeineEinstellungen.Rechnungslogo.IsZentriert = true;
		    }
		}

		private void rlRechtsbuendigtoolStripButton_Click(object sender, EventArgs e)
		{
		    if (_config?.AllgemeineEinstellungen?.Rechnungslogo != null)
		    {
		        _config.AllgemeineEinstellungen.Rechnungslogo.IsRechtsbuendig = true;
		    }
		}

        /// <summary>
        /// Shows help from help file.
        /// </summary>
        /// <param name="sender">
        /// <see cref="object"/> that has sent the eventargs
        /// </param>
        /// <param name="hlpevent">
        /// <see cref="HelpEventArgs"/>
        /// </param>
        private void SettingsDialog_HelpRequested(object sender,
            HelpEventArgs hlpevent)
        {
            // Skips when another handler already handled the request.
            if (!hlpevent.Handled)
            {
                _runtimeEnvironment?.ShowHelp(this, HelpNavigator.TopicId, "1010");
            }
        }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the components registered in components, which include the binding sources,
			// error providers, tooltip and text boxes.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	    private void pictureBox4_VisibleChanged(object sender, EventArgs e)
	    {
	    }
    }
}

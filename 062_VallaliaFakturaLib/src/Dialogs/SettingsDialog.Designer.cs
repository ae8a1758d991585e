using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.FakturaLib.Properties;

namespace Vallalia.FakturaLib.Dialogs
{
	partial class SettingsDialog
	{
		private IContainer components;
		private Vallalia.Common.Controls.VisualStylePanel buttonVisualStylePanel;
		private Button saveButton;
		private Button cancelButton;
		private SplitContainer settingsSplitContainer;
		private Vallalia.FakturaLib.Component.HiddenTabsTabControl settingsTabControl;
		private TabPage allgemeinTabPage;
		private TabPage wjbezogenTabPage;
		private Vallalia.Common.Controls.VisualStylePanel zeitraumbezogeneVisualStylePanel;
		private Label zeitraumbezogeneLabel;
		private PictureBox pictureBox2;
		private PictureBox zeitraumsbezogenePictureBox;
		private Vallalia.Common.Controls.VisualStylePanel allgemeinVisualStylePanel;
		private Label allgemeinLabel;
		private PictureBox pictureBox1;
		private PictureBox allgemeinPictureBox;
		private Label label2;
		private Label beginnRechnungsnummerLabel;
		private Vallalia.FakturaLib.Component.ExtendedTextBox beginnvorlReNrExtendedTextBox;
		private Vallalia.FakturaLib.Component.ExtendedTextBox beginnReNrExtendedTextBox;
		private ToolStrip zrToolStrip;
		private ToolStripButton prevWjToolStripButton;
		private ToolStripTextBox zeitraumToolStripTextBox;
		private ToolStripButton nextWjToolStripButton;
		private Panel panel1;
		private TextBox statusTextBox;
		private Panel distancePanel;
		private ProgressBar progressBar;
		private BackgroundWorker reloadConfigBackgroundWorker;
		private BindingSource allgemeinBindingSource;
		private BindingSource wjBezogenBindingSource;
		private BackgroundWorker saveWjBezogenBackgroundWorker;
		private Vallalia.Win32.FileIconCache fileIconCache1;
		private BindingSource logoBindingSource;
		private Vallalia.FakturaLib.Component.ExtendedTextBox vorlRechnungsbezeichnungExtendedTextBox;
		private Label label3;
		private Vallalia.FakturaLib.Component.ExtendedTextBox standardNettotageExtendedTextBox;
		private Label label4;
		private CheckBox zzAufVorlaeufigeRechnungCheckBox;
		private ErrorProvider wjBezogenErrorProvider;
		private ErrorProvider allgemeinErrorProvider;
		private Vallalia.Common.Controls.VisualStylePanel absenderVisualStylePanel;
		private Label absenderLabel;
		private PictureBox pictureBox5;
		private PictureBox absenderPictureBox;
		private TabPage absenderTabPage;
		private Vallalia.FakturaLib.Component.ExtendedTextBox nameExtendedTextBox;
		private Label nameLabel;
		private Vallalia.FakturaLib.Component.ExtendedTextBox strExtendedTextBox;
		private Label strLabel;
		private Vallalia.FakturaLib.Component.ExtendedTextBox stnrExtendedTextBox;
		private Label stnrLabel;
		private Vallalia.FakturaLib.Component.ExtendedTextBox ustidExtendedTextBox;
		private Label ustidLabel;
		private Vallalia.FakturaLib.Component.ExtendedTextBox emailExtendedTextBox;
		private Label emailLabel;
		private Vallalia.FakturaLib.Component.ExtendedTextBox faxExtendedTextBox;
		private Label faxLabel;
		private Vallalia.FakturaLib.Component.ExtendedTextBox telExtendedTextBox;
		private Label telLabel;
		private Vallalia.FakturaLib.Component.ExtendedTextBox plzortExtendedTextBox;
		private Label plzortLlabel;
		private BindingSource absenderBindingSource;
		private CheckBox stnrCheckBox;
		private CheckBox ustIdAusweisenCheckBox;
		private Vallalia.FakturaLib.Component.ExtendedTextBox ibanExtendedTextBox;
		private Label ibanLabel;
		private Vallalia.FakturaLib.Component.ExtendedTextBox bicExtendedTextBox;
		private Label bicLabel;
		private Vallalia.FakturaLib.Component.ExtendedTextBox bankExtendedTextBox;
		private Label bankLabel;
		private Vallalia.FakturaLib.Component.ExtendedTextBox reserveChargeExtendedTextBox;
		private Label reserveChargeLabel;
		private TabPage torderelTabPage;
		private Label label5;
		private Label label6;
		private Vallalia.FakturaLib.Component.ExtendedTextBox torderelBeraternrExtendedTextBox;
		private Vallalia.FakturaLib.Component.ExtendedTextBox torderelMdnrExtendedTextBox;
		private Vallalia.Common.Controls.VisualStylePanel torderelVisualStylePanel;
		private Label torderelLabel;
		private PictureBox pictureBox3;
		private PictureBox torderelPictureBox;
		private ComboBox exportArtComboBox;
		private Label exportartLabel;
		private Vallalia.FakturaLib.Component.ExtendedTextBox txtVorRechnungsblockExtendedTextBox;
		private Label label7;
		private Vallalia.FakturaLib.Component.ExtendedTextBox txtNachRechnungsblockExtendedTextBox;
		private Label label8;
		private Vallalia.FakturaLib.Component.ExtendedTextBox name2ExtendedTextBox;
		private Label name2Label;
		private BindingSource dreizehnbSachverhalteBindingSource;
		private Vallalia.Common.Controls.VisualStylePanel visualStylePanel2;
		private Vallalia.FakturaLib.Controls.DemoControl demoControl;
		private Vallalia.FakturaLib.Component.GradientVisualStylesPanel gradientVisualStylesPanel1;
		private Label label9;
		private Vallalia.FakturaLib.Component.ExtendedTextBox txtVorGutschriftblockExtendedTextBox;
		private Label label10;
		private Vallalia.FakturaLib.Component.ExtendedTextBox txtNachGutschriftblockExtendedTextBox;
		private Label label11;
		private Vallalia.FakturaLib.Component.ExtendedTextBox wwwExtendedTextBox;
		private Label homepageLabel;
		private Vallalia.FakturaLib.Component.ExtendedTextBox txtUeberweisungExtendedTextBox;
		private Vallalia.FakturaLib.Component.ExtendedTextBox txtLastschriftExtendedTextBox;
		private Label label13;
		private Label label12;
		private Vallalia.Common.Controls.Divider divider1;
		private CheckBox vorlaeufigenrAufRechnungCheckBox;
		private Label label14;
		private Vallalia.FakturaLib.Component.ExtendedTextBox vorlRechnungsnummerbezeichnungExtendedTextBox;
		private Panel allgemeinPanel;
		private Vallalia.FakturaLib.Component.ExtendedTextBox indiFussEinsExtendedTextBox;
		private Vallalia.Common.Controls.VisualStylePanel logoVisualStylePanel;
		private PictureBox logoPictureBox;
		private ToolStrip toolStrip1;
		private ToolStripButton newLogoToolStripButton;
		private ToolStripButton removeLogoToolStripButton;
		private ToolStripSeparator toolStripSeparator1;
		private Vallalia.FakturaLib.Component.ToolStripBindableButton rlLinksbuendigToolStripButton;
		private Vallalia.FakturaLib.Component.ToolStripBindableButton rlZentriertToolStripButton;
		private Vallalia.FakturaLib.Component.ToolStripBindableButton rlRechtsbuendigtoolStripButton;
		private Vallalia.Common.Controls.VisualStylePanel visualStylePanel1;
		private SplitContainer splitContainer1;
		private Label label1;
		private Vallalia.FakturaLib.Component.ExtendedTextBox indiFussDreiExtendedTextBox;
		private Vallalia.FakturaLib.Component.ExtendedTextBox indiFussZweiExtendedTextBox;
		private Label label16;
		private Label label15;
		private Label label18;
		private BindingSource individuelleFusszeileBindingSource;
		private PictureBox pictureBox4;
		private PictureBox pictureBox9;
		private PictureBox pictureBox8;
		private PictureBox pictureBox7;
		private PictureBox pictureBox6;
		private ToolTip toolTip;
		private CheckBox mwstSteuerausweisCheckBox;

		private void InitializeComponent()
		{
			components = new Container();
			var resources = new ComponentResourceManager(typeof(SettingsDialog));
			reloadConfigBackgroundWorker = new BackgroundWorker();
			saveWjBezogenBackgroundWorker = new BackgroundWorker();
			dreizehnbSachverhalteBindingSource = new BindingSource(components);
			cancelButton = new Button();
			settingsSplitContainer = new SplitContainer();
			zeitraumbezogeneVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
			zeitraumbezogeneLabel = new Label();
			pictureBox2 = new PictureBox();
			zeitraumsbezogenePictureBox = new PictureBox();
			torderelVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
			torderelLabel = new Label();
			pictureBox3 = new PictureBox();
			torderelPictureBox = new PictureBox();
			absenderVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
			absenderLabel = new Label();
			pictureBox5 = new PictureBox();
			absenderPictureBox = new PictureBox();
			allgemeinVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
			allgemeinLabel = new Label();
			pictureBox1 = new PictureBox();
			allgemeinPictureBox = new PictureBox();
			splitContainer1 = new SplitContainer();
			settingsTabControl = new Vallalia.FakturaLib.Component.HiddenTabsTabControl();
			allgemeinTabPage = new TabPage();
			allgemeinPanel = new Panel();
			exportartLabel = new Label();
			reserveChargeExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			allgemeinBindingSource = new BindingSource(components);
			label8 = new Label();
			exportArtComboBox = new ComboBox();
			reserveChargeLabel = new Label();
			label14 = new Label();
			label11 = new Label();
			label3 = new Label();
			txtNachRechnungsblockExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			mwstSteuerausweisCheckBox = new CheckBox();
			vorlaeufigenrAufRechnungCheckBox = new CheckBox();
			label12 = new Label();
			zzAufVorlaeufigeRechnungCheckBox = new CheckBox();
			txtNachGutschriftblockExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			vorlRechnungsnummerbezeichnungExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			label13 = new Label();
			vorlRechnungsbezeichnungExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			txtLastschriftExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			txtVorGutschriftblockExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			txtUeberweisungExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			txtVorRechnungsblockExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			standardNettotageExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			label10 = new Label();
			label7 = new Label();
			label4 = new Label();
			absenderTabPage = new TabPage();
			visualStylePanel1 = new Vallalia.Common.Controls.VisualStylePanel();
			pictureBox9 = new PictureBox();
			individuelleFusszeileBindingSource = new BindingSource(components);
			pictureBox8 = new PictureBox();
			pictureBox7 = new PictureBox();
			pictureBox6 = new PictureBox();
			pictureBox4 = new PictureBox();
			nameExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			absenderBindingSource = new BindingSource(components);
			logoVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
			logoPictureBox = new PictureBox();
			logoBindingSource = new BindingSource(components);
			toolStrip1 = new ToolStrip();
			newLogoToolStripButton = new ToolStripButton();
			removeLogoToolStripButton = new ToolStripButton();
			toolStripSeparator1 = new ToolStripSeparator();
			rlLinksbuendigToolStripButton = new Vallalia.FakturaLib.Component.ToolStripBindableButton();
			rlZentriertToolStripButton = new Vallalia.FakturaLib.Component.ToolStripBindableButton();
			rlRechtsbuendigtoolStripButton = new Vallalia.FakturaLib.Component.ToolStripBindableButton();
			label1 = new Label();
			indiFussDreiExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			indiFussZweiExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			indiFussEinsExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			nameLabel = new Label();
			stnrCheckBox = new CheckBox();
			name2Label = new Label();
			ustIdAusweisenCheckBox = new CheckBox();
			name2ExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			stnrExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			strLabel = new Label();
			stnrLabel = new Label();
			strExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			ustidExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			plzortLlabel = new Label();
			ustidLabel = new Label();
			plzortExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			label16 = new Label();
			ibanExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			label15 = new Label();
			telLabel = new Label();
			label18 = new Label();
			ibanLabel = new Label();
			telExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			bicExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			faxLabel = new Label();
			bicLabel = new Label();
			faxExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			bankExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			emailLabel = new Label();
			bankLabel = new Label();
			emailExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			wwwExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			homepageLabel = new Label();
			wjbezogenTabPage = new TabPage();
			zrToolStrip = new ToolStrip();
			prevWjToolStripButton = new ToolStripButton();
			zeitraumToolStripTextBox = new ToolStripTextBox();
			nextWjToolStripButton = new ToolStripButton();
			label2 = new Label();
			beginnRechnungsnummerLabel = new Label();
			beginnvorlReNrExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			wjBezogenBindingSource = new BindingSource(components);
			beginnReNrExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			torderelTabPage = new TabPage();
			label5 = new Label();
			label6 = new Label();
			torderelBeraternrExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			torderelMdnrExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(components);
			divider1 = new Vallalia.Common.Controls.Divider();
			visualStylePanel2 = new Vallalia.Common.Controls.VisualStylePanel();
			demoControl = new Vallalia.FakturaLib.Controls.DemoControl();
			gradientVisualStylesPanel1 = new Vallalia.FakturaLib.Component.GradientVisualStylesPanel(components);
			label9 = new Label();
			buttonVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
			panel1 = new Panel();
			statusTextBox = new TextBox();
			distancePanel = new Panel();
			progressBar = new ProgressBar();
			saveButton = new Button();
			fileIconCache1 = new Vallalia.Win32.FileIconCache(components);
			wjBezogenErrorProvider = new ErrorProvider(components);
			allgemeinErrorProvider = new ErrorProvider(components);
			toolTip = new ToolTip(components);
			((ISupportInitialize)dreizehnbSachverhalteBindingSource).BeginInit();
			((ISupportInitialize)settingsSplitContainer).BeginInit();
			settingsSplitContainer.Panel1.SuspendLayout();
			settingsSplitContainer.Panel2.SuspendLayout();
			settingsSplitContainer.SuspendLayout();
			zeitraumbezogeneVisualStylePanel.SuspendLayout();
			((ISupportInitialize)pictureBox2).BeginInit();
			((ISupportInitialize)zeitraumsbezogenePictureBox).BeginInit();
			torderelVisualStylePanel.SuspendLayout();
			((ISupportInitialize)pictureBox3).BeginInit();
			((ISupportInitialize)torderelPictureBox).BeginInit();
			absenderVisualStylePanel.SuspendLayout();
			((ISupportInitialize)pictureBox5).BeginInit();
			((ISupportInitialize)absenderPictureBox).BeginInit();
			allgemeinVisualStylePanel.SuspendLayout();
			((ISupportInitialize)pictureBox1).BeginInit();
			((ISupportInitialize)allgemeinPictureBox).BeginInit();
			((ISupportInitialize)splitContainer1).BeginInit();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			settingsTabControl.SuspendLayout();
			allgemeinTabPage.SuspendLayout();
			allgemeinPanel.SuspendLayout();
			((ISupportInitialize)allgemeinBindingSource).BeginInit();
			absenderTabPage.SuspendLayout();
			visualStylePanel1.SuspendLayout();
			((ISupportInitialize)pictureBox9).BeginInit();
			((ISupportInitialize)individuelleFusszeileBindingSource).BeginInit();
			((ISupportInitialize)pictureBox8).BeginInit();
			((ISupportInitialize)pictureBox7).BeginInit();
			((ISupportInitialize)pictureBox6).BeginInit();
			((ISupportInitialize)pictureBox4).BeginInit();
			((ISupportInitialize)absenderBindingSource).BeginInit();
			logoVisualStylePanel.SuspendLayout();
			((ISupportInitialize)logoPictureBox).BeginInit();
			((ISupportInitialize)logoBindingSource).BeginInit();
			toolStrip1.SuspendLayout();
			wjbezogenTabPage.SuspendLayout();
			zrToolStrip.SuspendLayout();
			((ISupportInitialize)wjBezogenBindingSource).BeginInit();
			torderelTabPage.SuspendLayout();
			visualStylePanel2.SuspendLayout();
			gradientVisualStylesPanel1.SuspendLayout();
			buttonVisualStylePanel.SuspendLayout();
			panel1.SuspendLayout();
			((ISupportInitialize)wjBezogenErrorProvider).BeginInit();
			((ISupportInitialize)allgemeinErrorProvider).BeginInit();
			SuspendLayout();
			//
			// reloadConfigBackgroundWorker
			//
			reloadConfigBackgroundWorker.WorkerReportsProgress = true;
			reloadConfigBackgroundWorker.DoWork += reloadConfigBackgroundWorker_DoWork;
			reloadConfigBackgroundWorker.ProgressChanged += status_ProgressChanged;
			reloadConfigBackgroundWorker.RunWorkerCompleted += reloadConfigBackgroundWorker_RunWorkerCompleted;
			//
			// saveWjBezogenBackgroundWorker
			//
			saveWjBezogenBackgroundWorker.WorkerReportsProgress = true;
			saveWjBezogenBackgroundWorker.DoWork += saveWjBezogenBackgroundWorker_DoWork;
			saveWjBezogenBackgroundWorker.ProgressChanged += status_ProgressChanged;
			saveWjBezogenBackgroundWorker.RunWorkerCompleted += saveWjBezogenBackgroundWorker_RunWorkerCompleted;
			//
			// dreizehnbSachverhalteBindingSource
			//
			dreizehnbSachverhalteBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.UStVA13BSachverhalt);
			//
			// cancelButton
			//
			cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(957, 9);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 0;
			cancelButton.Text = "Abbrechen";
			cancelButton.UseVisualStyleBackColor = true;
			//
			// settingsSplitContainer
			//
			settingsSplitContainer.Dock = DockStyle.Fill;
			settingsSplitContainer.FixedPanel = FixedPanel.Panel1;
			settingsSplitContainer.IsSplitterFixed = true;
			settingsSplitContainer.Location = new Point(0, 0);
			settingsSplitContainer.Name = "settingsSplitContainer";
			settingsSplitContainer.Panel1.Controls.Add(zeitraumbezogeneVisualStylePanel);
			settingsSplitContainer.Panel1.Controls.Add(torderelVisualStylePanel);
			settingsSplitContainer.Panel1.Controls.Add(absenderVisualStylePanel);
			settingsSplitContainer.Panel1.Controls.Add(allgemeinVisualStylePanel);
			settingsSplitContainer.Panel2.Controls.Add(splitContainer1);
			settingsSplitContainer.Size = new Size(1044, 627);
			settingsSplitContainer.SplitterDistance = 250;
			settingsSplitContainer.TabIndex = 1;
			//
			// zeitraumbezogeneVisualStylePanel
			//
			zeitraumbezogeneVisualStylePanel.BorderSides = ToolStripStatusLabelBorderSides.Bottom;
			zeitraumbezogeneVisualStylePanel.BorderStyle = BorderStyle.FixedSingle;
			zeitraumbezogeneVisualStylePanel.Controls.Add(zeitraumbezogeneLabel);
			zeitraumbezogeneVisualStylePanel.Controls.Add(pictureBox2);
			zeitraumbezogeneVisualStylePanel.Controls.Add(zeitraumsbezogenePictureBox);
			zeitraumbezogeneVisualStylePanel.Dock = DockStyle.Top;
			zeitraumbezogeneVisualStylePanel.Location = new Point(0, 93);
			zeitraumbezogeneVisualStylePanel.Name = "zeitraumbezogeneVisualStylePanel";
			zeitraumbezogeneVisualStylePanel.Size = new Size(250, 31);
			zeitraumbezogeneVisualStylePanel.TabIndex = 1;
			zeitraumbezogeneVisualStylePanel.MouseEnter += ctl_MouseEnter;
			zeitraumbezogeneVisualStylePanel.MouseLeave += ctl_MouseLeave;
			//
			// zeitraumbezogeneLabel
			//
			zeitraumbezogeneLabel.Cursor = Cursors.Hand;
			zeitraumbezogeneLabel.Dock = DockStyle.Fill;
			zeitraumbezogeneLabel.Location = new Point(36, 0);
			zeitraumbezogeneLabel.Name = "zeitraumbezogeneLabel";
			zeitraumbezogeneLabel.Size = new Size(214, 30);
			zeitraumbezogeneLabel.TabIndex = 3;
			zeitraumbezogeneLabel.Text = "Zeitraumbezogene Einstellungen";
			zeitraumbezogeneLabel.TextAlign = ContentAlignment.MiddleLeft;
			zeitraumbezogeneLabel.Click += zeitraumbezogeneLabel_Click;
			zeitraumbezogeneLabel.MouseEnter += ctl_MouseEnter;
			zeitraumbezogeneLabel.MouseLeave += ctl_MouseLeave;
			//
			// pictureBox2
			//
			pictureBox2.Dock = DockStyle.Left;
			pictureBox2.Image = Resources.Calendar_BusinessMonthView_16;
			pictureBox2.Location = new Point(16, 0);
			pictureBox2.Name = "pictureBox2";
			pictureBox2.Size = new Size(20, 30);
			pictureBox2.SizeMode = PictureBoxSizeMode.CenterImage;
			pictureBox2.TabIndex = 5;
			pictureBox2.TabStop = false;
			pictureBox2.Click += zeitraumbezogeneLabel_Click;
			pictureBox2.MouseEnter += ctl_MouseEnter;
			pictureBox2.MouseLeave += ctl_MouseLeave;
			//
			// zeitraumsbezogenePictureBox
			//
			zeitraumsbezogenePictureBox.Dock = DockStyle.Left;
			zeitraumsbezogenePictureBox.Location = new Point(0, 0);
			zeitraumsbezogenePictureBox.Name = "zeitraumsbezogenePictureBox";
			zeitraumsbezogenePictureBox.Size = new Size(16, 30);
			zeitraumsbezogenePictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
			zeitraumsbezogenePictureBox.TabIndex = 4;
			zeitraumsbezogenePictureBox.TabStop = false;
			zeitraumsbezogenePictureBox.Click += zeitraumbezogeneLabel_Click;
			zeitraumsbezogenePictureBox.MouseEnter += ctl_MouseEnter;
			zeitraumsbezogenePictureBox.MouseLeave += ctl_MouseLeave;
			//
			// torderelVisualStylePanel
			//
			torderelVisualStylePanel.BorderSides = ToolStripStatusLabelBorderSides.Bottom;
			torderelVisualStylePanel.BorderStyle = BorderStyle.FixedSingle;
			torderelVisualStylePanel.Controls.Add(torderelLabel);
			torderelVisualStylePanel.Controls.Add(pictureBox3);
			torderelVisualStylePanel.Controls.Add(torderelPictureBox);
			torderelVisualStylePanel.Dock = DockStyle.Top;
			torderelVisualStylePanel.Location = new Point(0, 62);
			torderelVisualStylePanel.Name = "torderelVisualStylePanel";
			torderelVisualStylePanel.Size = new Size(250, 31);
			torderelVisualStylePanel.TabIndex = 3;
			//
			// torderelLabel
			//
			torderelLabel.Cursor = Cursors.Hand;
			torderelLabel.Dock = DockStyle.Fill;
			torderelLabel.Location = new Point(36, 0);
			torderelLabel.Name = "torderelLabel";
			torderelLabel.Size = new Size(214, 30);
			torderelLabel.TabIndex = 3;
			torderelLabel.Text = "DATEVconnect online / Format(EXTF)";
			torderelLabel.TextAlign = ContentAlignment.MiddleLeft;
			torderelLabel.Click += torderelLabel_Click;
			torderelLabel.MouseEnter += ctl_MouseEnter;
			torderelLabel.MouseLeave += ctl_MouseLeave;
			//
			// pictureBox3
			//
			pictureBox3.Dock = DockStyle.Left;
			pictureBox3.Image = Resources.TorderelD;
			pictureBox3.Location = new Point(16, 0);
			pictureBox3.Name = "pictureBox3";
			pictureBox3.Size = new Size(20, 30);
			pictureBox3.SizeMode = PictureBoxSizeMode.CenterImage;
			pictureBox3.TabIndex = 5;
			pictureBox3.TabStop = false;
			pictureBox3.Click += torderelLabel_Click;
			pictureBox3.MouseEnter += ctl_MouseEnter;
			pictureBox3.MouseLeave += ctl_MouseLeave;
			//
			// torderelPictureBox
			//
			torderelPictureBox.Dock = DockStyle.Left;
			torderelPictureBox.Location = new Point(0, 0);
			torderelPictureBox.Name = "torderelPictureBox";
			torderelPictureBox.Size = new Size(16, 30);
			torderelPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
			torderelPictureBox.TabIndex = 4;
			torderelPictureBox.TabStop = false;
			torderelPictureBox.Click += torderelLabel_Click;
			torderelPictureBox.MouseEnter += ctl_MouseEnter;
			torderelPictureBox.MouseLeave += ctl_MouseLeave;
			//
			// absenderVisualStylePanel
			//
			absenderVisualStylePanel.BorderSides = ToolStripStatusLabelBorderSides.Bottom;
			absenderVisualStylePanel.BorderStyle = BorderStyle.FixedSingle;
			absenderVisualStylePanel.Controls.Add(absenderLabel);
			absenderVisualStylePanel.Controls.Add(pictureBox5);
			absenderVisualStylePanel.Controls.Add(absenderPictureBox);
			absenderVisualStylePanel.Dock = DockStyle.Top;
			absenderVisualStylePanel.Location = new Point(0, 31);
			absenderVisualStylePanel.Name = "absenderVisualStylePanel";
			absenderVisualStylePanel.Size = new Size(250, 31);
			absenderVisualStylePanel.TabIndex = 2;
			//
			// absenderLabel
			//
			absenderLabel.Cursor = Cursors.Hand;
			absenderLabel.Dock = DockStyle.Fill;
			absenderLabel.Location = new Point(36, 0);
			absenderLabel.Name = "absenderLabel";
			absenderLabel.Size = new Size(214, 30);
			absenderLabel.TabIndex = 3;
			absenderLabel.Text = "Absender";
			absenderLabel.TextAlign = ContentAlignment.MiddleLeft;
			absenderLabel.Click += absenderLabel_Click;
			absenderLabel.MouseEnter += ctl_MouseEnter;
			absenderLabel.MouseLeave += ctl_MouseLeave;
			//
			// pictureBox5
			//
			pictureBox5.Dock = DockStyle.Left;
			pictureBox5.Image = Resources.stk;
			pictureBox5.Location = new Point(16, 0);
			pictureBox5.Name = "pictureBox5";
			pictureBox5.Size = new Size(20, 30);
			pictureBox5.SizeMode = PictureBoxSizeMode.CenterImage;
			pictureBox5.TabIndex = 5;
			pictureBox5.TabStop = false;
			pictureBox5.Click += absenderLabel_Click;
			pictureBox5.MouseEnter += ctl_MouseEnter;
			pictureBox5.MouseLeave += ctl_MouseLeave;
			//
			// absenderPictureBox
			//
			absenderPictureBox.Dock = DockStyle.Left;
			absenderPictureBox.Location = new Point(0, 0);
			absenderPictureBox.Name = "absenderPictureBox";
			absenderPictureBox.Size = new Size(16, 30);
			absenderPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
			absenderPictureBox.TabIndex = 4;
			absenderPictureBox.TabStop = false;
			absenderPictureBox.Click += absenderLabel_Click;
			absenderPictureBox.MouseEnter += ctl_MouseEnter;
			absenderPictureBox.MouseLeave += ctl_MouseLeave;
			//
			// allgemeinVisualStylePanel
			//
			allgemeinVisualStylePanel.BackColor = Color.FromArgb(255, 244, 217);
			allgemeinVisualStylePanel.BorderSides = ToolStripStatusLabelBorderSides.Bottom;
			allgemeinVisualStylePanel.BorderStyle = BorderStyle.FixedSingle;
			allgemeinVisualStylePanel.Controls.Add(allgemeinLabel);
			allgemeinVisualStylePanel.Controls.Add(pictureBox1);
			allgemeinVisualStylePanel.Controls.Add(allgemeinPictureBox);
			allgemeinVisualStylePanel.Dock = DockStyle.Top;
			allgemeinVisualStylePanel.Location = new Point(0, 0);
			allgemeinVisualStylePanel.Name = "allgemeinVisualStylePanel";
			allgemeinVisualStylePanel.Size = new Size(250, 31);
			allgemeinVisualStylePanel.TabIndex = 0;
			allgemeinVisualStylePanel.MouseEnter += ctl_MouseEnter;
			allgemeinVisualStylePanel.MouseLeave += ctl_MouseLeave;
			//
			// allgemeinLabel
			//
			allgemeinLabel.Cursor = Cursors.Hand;
			allgemeinLabel.Dock = DockStyle.Fill;
			allgemeinLabel.Location = new Point(36, 0);
			allgemeinLabel.Name = "allgemeinLabel";
			allgemeinLabel.Size = new Size(214, 30);
			allgemeinLabel.TabIndex = 3;
			allgemeinLabel.Text = "Allgemein";
			allgemeinLabel.TextAlign = ContentAlignment.MiddleLeft;
			allgemeinLabel.Click += allgemeinLabel_Click;
			allgemeinLabel.MouseEnter += ctl_MouseEnter;
			allgemeinLabel.MouseLeave += ctl_MouseLeave;
			//
			// pictureBox1
			//
			pictureBox1.Dock = DockStyle.Left;
			pictureBox1.Image = Resources.EditTableHS;
			pictureBox1.Location = new Point(16, 0);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new Size(20, 30);
			pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
			pictureBox1.TabIndex = 5;
			pictureBox1.TabStop = false;
			pictureBox1.Click += allgemeinLabel_Click;
			pictureBox1.MouseEnter += ctl_MouseEnter;
			pictureBox1.MouseLeave += ctl_MouseLeave;
			//
			// allgemeinPictureBox
			//
			allgemeinPictureBox.Dock = DockStyle.Left;
			allgemeinPictureBox.Image = Resources.GoToNextRecord;
			allgemeinPictureBox.Location = new Point(0, 0);
			allgemeinPictureBox.Name = "allgemeinPictureBox";
			allgemeinPictureBox.Size = new Size(16, 30);
			allgemeinPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
			allgemeinPictureBox.TabIndex = 4;
			allgemeinPictureBox.TabStop = false;
			allgemeinPictureBox.Click += allgemeinLabel_Click;
			allgemeinPictureBox.MouseEnter += ctl_MouseEnter;
			allgemeinPictureBox.MouseLeave += ctl_MouseLeave;
			//
			// splitContainer1
			//
			splitContainer1.Dock = DockStyle.Fill;
			splitContainer1.FixedPanel = FixedPanel.Panel1;
			splitContainer1.Location = new Point(0, 0);
			splitContainer1.Name = "splitContainer1";
			splitContainer1.Panel1.Controls.Add(settingsTabControl);
			splitContainer1.Panel1.Controls.Add(divider1);
			splitContainer1.Panel2.Controls.Add(visualStylePanel2);
			splitContainer1.Size = new Size(790, 627);
			splitContainer1.SplitterDistance = 650;
			splitContainer1.TabIndex = 1;
			//
			// settingsTabControl
			//
			settingsTabControl.Controls.Add(allgemeinTabPage);
			settingsTabControl.Controls.Add(absenderTabPage);
			settingsTabControl.Controls.Add(wjbezogenTabPage);
			settingsTabControl.Controls.Add(torderelTabPage);
			settingsTabControl.Dock = DockStyle.Fill;
			settingsTabControl.Location = new Point(0, 0);
			settingsTabControl.Name = "settingsTabControl";
			settingsTabControl.SelectedIndex = 0;
			settingsTabControl.Size = new Size(649, 627);
			settingsTabControl.TabIndex = 0;
			//
			// allgemeinTabPage
			//
			allgemeinTabPage.Controls.Add(allgemeinPanel);
			allgemeinTabPage.Location = new Point(4, 22);
			allgemeinTabPage.Name = "allgemeinTabPage";
			allgemeinTabPage.Padding = new Padding(3);
			allgemeinTabPage.Size = new Size(641, 601);
			allgemeinTabPage.TabIndex = 0;
			allgemeinTabPage.Text = "[Allgemein]";
			allgemeinTabPage.UseVisualStyleBackColor = true;
			//
			// allgemeinPanel
			//
			allgemeinPanel.Controls.Add(exportartLabel);
			allgemeinPanel.Controls.Add(reserveChargeExtendedTextBox);
			allgemeinPanel.Controls.Add(label8);
			allgemeinPanel.Controls.Add(exportArtComboBox);
			allgemeinPanel.Controls.Add(reserveChargeLabel);
			allgemeinPanel.Controls.Add(label14);
			allgemeinPanel.Controls.Add(label11);
			allgemeinPanel.Controls.Add(label3);
			allgemeinPanel.Controls.Add(txtNachRechnungsblockExtendedTextBox);
			allgemeinPanel.Controls.Add(mwstSteuerausweisCheckBox);
			allgemeinPanel.Controls.Add(vorlaeufigenrAufRechnungCheckBox);
			allgemeinPanel.Controls.Add(label12);
			allgemeinPanel.Controls.Add(zzAufVorlaeufigeRechnungCheckBox);
			allgemeinPanel.Controls.Add(txtNachGutschriftblockExtendedTextBox);
			allgemeinPanel.Controls.Add(vorlRechnungsnummerbezeichnungExtendedTextBox);
			allgemeinPanel.Controls.Add(label13);
			allgemeinPanel.Controls.Add(vorlRechnungsbezeichnungExtendedTextBox);
			allgemeinPanel.Controls.Add(txtLastschriftExtendedTextBox);
			allgemeinPanel.Controls.Add(txtVorGutschriftblockExtendedTextBox);
			allgemeinPanel.Controls.Add(txtUeberweisungExtendedTextBox);
			allgemeinPanel.Controls.Add(txtVorRechnungsblockExtendedTextBox);
			allgemeinPanel.Controls.Add(standardNettotageExtendedTextBox);
			allgemeinPanel.Controls.Add(label10);
			allgemeinPanel.Controls.Add(label7);
			allgemeinPanel.Controls.Add(label4);
			allgemeinPanel.Dock = DockStyle.Top;
			allgemeinPanel.Location = new Point(3, 3);
			allgemeinPanel.Name = "allgemeinPanel";
			allgemeinPanel.Size = new Size(635, 566);
			allgemeinPanel.TabIndex = 24;
			//
			// exportartLabel
			//
			exportartLabel.AutoSize = true;
			exportartLabel.Location = new Point(3, 6);
			exportartLabel.Name = "exportartLabel";
			exportartLabel.Size = new Size(49, 13);
			exportartLabel.TabIndex = 0;
			exportartLabel.Text = "Exportart";
			//
			// reserveChargeExtendedTextBox
			//
			reserveChargeExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			reserveChargeExtendedTextBox.DataBindings.Add(new Binding("Text", allgemeinBindingSource, "ReserveChargeText", true, DataSourceUpdateMode.OnPropertyChanged));
			reserveChargeExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			reserveChargeExtendedTextBox.Location = new Point(231, 393);
			reserveChargeExtendedTextBox.MaxLength = 2500;
			reserveChargeExtendedTextBox.Multiline = true;
			reserveChargeExtendedTextBox.Name = "reserveChargeExtendedTextBox";
			reserveChargeExtendedTextBox.Size = new Size(401, 48);
			reserveChargeExtendedTextBox.TabIndex = 19;
			//
			// allgemeinBindingSource
			//
			allgemeinBindingSource.DataSource = typeof(Vallalia.Data.Faktura.Models.AllgemeineEinstellungen);
			//
			// label8
			//
			label8.AutoSize = true;
			label8.Location = new Point(3, 504);
			label8.Name = "label8";
			label8.Size = new Size(139, 13);
			label8.TabIndex = 22;
			label8.Text = "Text nach Rechnungsblock";
			//
			// exportArtComboBox
			//
			exportArtComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			exportArtComboBox.DataBindings.Add(new Binding("SelectedItem", allgemeinBindingSource, "ExportTransferArt", true));
			exportArtComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			exportArtComboBox.FormattingEnabled = true;
			exportArtComboBox.Location = new Point(231, 3);
			exportArtComboBox.Name = "exportArtComboBox";
			exportArtComboBox.Size = new Size(401, 21);
			exportArtComboBox.TabIndex = 1;
			//
			// reserveChargeLabel
			//
			reserveChargeLabel.AutoSize = true;
			reserveChargeLabel.Location = new Point(3, 396);
			reserveChargeLabel.Name = "reserveChargeLabel";
			reserveChargeLabel.Size = new Size(84, 13);
			reserveChargeLabel.TabIndex = 18;
			reserveChargeLabel.Text = "Reverse Charge";
			//
			// label14
			//
			label14.AutoSize = true;
			label14.Location = new Point(3, 59);
			label14.Name = "label14";
			label14.Size = new Size(210, 13);
			label14.TabIndex = 4;
			label14.Text = "Vorläufige Rechnungsnummerbezeichnung";
			//
			// label11
			//
			label11.AutoSize = true;
			label11.Location = new Point(3, 450);
			label11.Name = "label11";
			label11.Size = new Size(129, 13);
			label11.TabIndex = 20;
			label11.Text = "Text nach Gutschriftblock";
			//
			// label3
			//
			label3.AutoSize = true;
			label3.Location = new Point(3, 33);
			label3.Name = "label3";
			label3.Size = new Size(173, 13);
			label3.TabIndex = 2;
			label3.Text = "Vorläufige Rechnungsbezeichnung";
			//
			// txtNachRechnungsblockExtendedTextBox
			//
			txtNachRechnungsblockExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtNachRechnungsblockExtendedTextBox.DataBindings.Add(new Binding("Text", allgemeinBindingSource, "RechnungstextNachRechnungsblock", true, DataSourceUpdateMode.OnPropertyChanged));
			txtNachRechnungsblockExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			txtNachRechnungsblockExtendedTextBox.Location = new Point(231, 501);
			txtNachRechnungsblockExtendedTextBox.MaxLength = 2500;
			txtNachRechnungsblockExtendedTextBox.Multiline = true;
			txtNachRechnungsblockExtendedTextBox.Name = "txtNachRechnungsblockExtendedTextBox";
			txtNachRechnungsblockExtendedTextBox.Size = new Size(401, 48);
			txtNachRechnungsblockExtendedTextBox.TabIndex = 23;
			//
			// mwstSteuerausweisCheckBox
			//
			mwstSteuerausweisCheckBox.AutoSize = true;
			mwstSteuerausweisCheckBox.DataBindings.Add(new Binding("Checked", allgemeinBindingSource, "SteuersatzAusweisen", true, DataSourceUpdateMode.OnPropertyChanged));
			mwstSteuerausweisCheckBox.Location = new Point(231, 128);
			mwstSteuerausweisCheckBox.Name = "mwstSteuerausweisCheckBox";
			mwstSteuerausweisCheckBox.Size = new Size(232, 17);
			mwstSteuerausweisCheckBox.TabIndex = 7;
			mwstSteuerausweisCheckBox.Text = "USt-Satz bei Rechnungsposition ausweisen";
			mwstSteuerausweisCheckBox.UseVisualStyleBackColor = true;
			//
			// vorlaeufigenrAufRechnungCheckBox
			//
			vorlaeufigenrAufRechnungCheckBox.AutoSize = true;
			vorlaeufigenrAufRechnungCheckBox.DataBindings.Add(new Binding("Checked", allgemeinBindingSource, "VorlaeufigeRechnungsnummerAufEndgueltigeRechnung", true, DataSourceUpdateMode.OnPropertyChanged));
			vorlaeufigenrAufRechnungCheckBox.Location = new Point(231, 105);
			vorlaeufigenrAufRechnungCheckBox.Name = "vorlaeufigenrAufRechnungCheckBox";
			vorlaeufigenrAufRechnungCheckBox.Size = new Size(333, 17);
			vorlaeufigenrAufRechnungCheckBox.TabIndex = 7;
			vorlaeufigenrAufRechnungCheckBox.Text = "Vorläufige Rechnungsnummer auf endgültige Rechnung drucken";
			vorlaeufigenrAufRechnungCheckBox.UseVisualStyleBackColor = true;
			//
			// label12
			//
			label12.AutoSize = true;
			label12.Location = new Point(3, 288);
			label12.Name = "label12";
			label12.Size = new Size(139, 13);
			label12.TabIndex = 14;
			label12.Text = "Text für Lastschriftverfahren";
			//
			// zzAufVorlaeufigeRechnungCheckBox
			//
			zzAufVorlaeufigeRechnungCheckBox.AutoSize = true;
			zzAufVorlaeufigeRechnungCheckBox.DataBindings.Add(new Binding("Checked", allgemeinBindingSource, "ZahlungszielAufVorlaeufigeRechnung", true, DataSourceUpdateMode.OnPropertyChanged));
			zzAufVorlaeufigeRechnungCheckBox.Location = new Point(231, 82);
			zzAufVorlaeufigeRechnungCheckBox.Name = "zzAufVorlaeufigeRechnungCheckBox";
			zzAufVorlaeufigeRechnungCheckBox.Size = new Size(206, 17);
			zzAufVorlaeufigeRechnungCheckBox.TabIndex = 6;
			zzAufVorlaeufigeRechnungCheckBox.Text = "Zahlungsziel auf Vorläufige Rechnung";
			zzAufVorlaeufigeRechnungCheckBox.UseVisualStyleBackColor = true;
			//
			// txtNachGutschriftblockExtendedTextBox
			//
			txtNachGutschriftblockExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtNachGutschriftblockExtendedTextBox.DataBindings.Add(new Binding("Text", allgemeinBindingSource, "GutschrifttextNachGutschriftblock", true, DataSourceUpdateMode.OnPropertyChanged));
			txtNachGutschriftblockExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			txtNachGutschriftblockExtendedTextBox.Location = new Point(231, 447);
			txtNachGutschriftblockExtendedTextBox.MaxLength = 2500;
			txtNachGutschriftblockExtendedTextBox.Multiline = true;
			txtNachGutschriftblockExtendedTextBox.Name = "txtNachGutschriftblockExtendedTextBox";
			txtNachGutschriftblockExtendedTextBox.Size = new Size(401, 48);
			txtNachGutschriftblockExtendedTextBox.TabIndex = 21;
			//
			// vorlRechnungsnummerbezeichnungExtendedTextBox
			//
			vorlRechnungsnummerbezeichnungExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			vorlRechnungsnummerbezeichnungExtendedTextBox.DataBindings.Add(new Binding("Text", allgemeinBindingSource, "VorlaeufigeRechnungsnummerbezeichnung", true, DataSourceUpdateMode.OnPropertyChanged));
			vorlRechnungsnummerbezeichnungExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			vorlRechnungsnummerbezeichnungExtendedTextBox.Location = new Point(231, 56);
			vorlRechnungsnummerbezeichnungExtendedTextBox.MaxLength = 20;
			vorlRechnungsnummerbezeichnungExtendedTextBox.Name = "vorlRechnungsnummerbezeichnungExtendedTextBox";
			vorlRechnungsnummerbezeichnungExtendedTextBox.Size = new Size(401, 20);
			vorlRechnungsnummerbezeichnungExtendedTextBox.TabIndex = 5;
			//
			// label13
			//
			label13.AutoSize = true;
			label13.Location = new Point(3, 342);
			label13.Name = "label13";
			label13.Size = new Size(108, 13);
			label13.TabIndex = 16;
			label13.Text = "Text für Überweisung";
			//
			// vorlRechnungsbezeichnungExtendedTextBox
			//
			vorlRechnungsbezeichnungExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			vorlRechnungsbezeichnungExtendedTextBox.DataBindings.Add(new Binding("Text", allgemeinBindingSource, "VorlaeufigeRechnungsbezeichnung", true, DataSourceUpdateMode.OnPropertyChanged));
			allgemeinErrorProvider.SetIconAlignment(vorlRechnungsbezeichnungExtendedTextBox, ErrorIconAlignment.MiddleLeft);
			wjBezogenErrorProvider.SetIconAlignment(vorlRechnungsbezeichnungExtendedTextBox, ErrorIconAlignment.MiddleLeft);
			vorlRechnungsbezeichnungExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			vorlRechnungsbezeichnungExtendedTextBox.Location = new Point(231, 30);
			vorlRechnungsbezeichnungExtendedTextBox.MaxLength = 20;
			vorlRechnungsbezeichnungExtendedTextBox.Name = "vorlRechnungsbezeichnungExtendedTextBox";
			vorlRechnungsbezeichnungExtendedTextBox.Size = new Size(401, 20);
			vorlRechnungsbezeichnungExtendedTextBox.TabIndex = 3;
			//
			// txtLastschriftExtendedTextBox
			//
			txtLastschriftExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtLastschriftExtendedTextBox.DataBindings.Add(new Binding("Text", allgemeinBindingSource, "TextLastschriftverfahren", true, DataSourceUpdateMode.OnPropertyChanged));
			txtLastschriftExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			txtLastschriftExtendedTextBox.Location = new Point(231, 285);
			txtLastschriftExtendedTextBox.MaxLength = 2500;
			txtLastschriftExtendedTextBox.Multiline = true;
			txtLastschriftExtendedTextBox.Name = "txtLastschriftExtendedTextBox";
			txtLastschriftExtendedTextBox.Size = new Size(401, 48);
			txtLastschriftExtendedTextBox.TabIndex = 15;
			//
			// txtVorGutschriftblockExtendedTextBox
			//
			txtVorGutschriftblockExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtVorGutschriftblockExtendedTextBox.DataBindings.Add(new Binding("Text", allgemeinBindingSource, "GutschrifttextVorGutschriftblock", true, DataSourceUpdateMode.OnPropertyChanged));
			txtVorGutschriftblockExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			txtVorGutschriftblockExtendedTextBox.Location = new Point(231, 231);
			txtVorGutschriftblockExtendedTextBox.MaxLength = 2500;
			txtVorGutschriftblockExtendedTextBox.Multiline = true;
			txtVorGutschriftblockExtendedTextBox.Name = "txtVorGutschriftblockExtendedTextBox";
			txtVorGutschriftblockExtendedTextBox.Size = new Size(401, 48);
			txtVorGutschriftblockExtendedTextBox.TabIndex = 13;
			//
			// txtUeberweisungExtendedTextBox
			//
			txtUeberweisungExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtUeberweisungExtendedTextBox.DataBindings.Add(new Binding("Text", allgemeinBindingSource, "TextUeberweisung", true, DataSourceUpdateMode.OnPropertyChanged));
			txtUeberweisungExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			txtUeberweisungExtendedTextBox.Location = new Point(231, 339);
			txtUeberweisungExtendedTextBox.MaxLength = 2500;
			txtUeberweisungExtendedTextBox.Multiline = true;
			txtUeberweisungExtendedTextBox.Name = "txtUeberweisungExtendedTextBox";
			txtUeberweisungExtendedTextBox.Size = new Size(401, 48);
			txtUeberweisungExtendedTextBox.TabIndex = 17;
			//
			// txtVorRechnungsblockExtendedTextBox
			//
			txtVorRechnungsblockExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtVorRechnungsblockExtendedTextBox.DataBindings.Add(new Binding("Text", allgemeinBindingSource, "RechnungstextVorRechnungsblock", true, DataSourceUpdateMode.OnPropertyChanged));
			txtVorRechnungsblockExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			txtVorRechnungsblockExtendedTextBox.Location = new Point(231, 177);
			txtVorRechnungsblockExtendedTextBox.MaxLength = 2500;
			txtVorRechnungsblockExtendedTextBox.Multiline = true;
			txtVorRechnungsblockExtendedTextBox.Name = "txtVorRechnungsblockExtendedTextBox";
			txtVorRechnungsblockExtendedTextBox.Size = new Size(401, 48);
			txtVorRechnungsblockExtendedTextBox.TabIndex = 11;
			//
			// standardNettotageExtendedTextBox
			//
			standardNettotageExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			standardNettotageExtendedTextBox.DataBindings.Add(new Binding("Text", allgemeinBindingSource, "StandardNettotage", true, DataSourceUpdateMode.OnPropertyChanged));
			allgemeinErrorProvider.SetIconAlignment(standardNettotageExtendedTextBox, ErrorIconAlignment.MiddleLeft);
			wjBezogenErrorProvider.SetIconAlignment(standardNettotageExtendedTextBox, ErrorIconAlignment.MiddleLeft);
			standardNettotageExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			standardNettotageExtendedTextBox.Location = new Point(231, 151);
			standardNettotageExtendedTextBox.MaxLength = 2;
			standardNettotageExtendedTextBox.Name = "standardNettotageExtendedTextBox";
			standardNettotageExtendedTextBox.Size = new Size(401, 20);
			standardNettotageExtendedTextBox.TabIndex = 9;
			//
			// label10
			//
			label10.AutoSize = true;
			label10.Location = new Point(3, 234);
			label10.Name = "label10";
			label10.Size = new Size(120, 13);
			label10.TabIndex = 12;
			label10.Text = "Text vor Gutschriftblock";
			//
			// label7
			//
			label7.AutoSize = true;
			label7.Location = new Point(3, 180);
			label7.Name = "label7";
			label7.Size = new Size(130, 13);
			label7.TabIndex = 10;
			label7.Text = "Text vor Rechnungsblock";
			//
			// label4
			//
			label4.AutoSize = true;
			label4.Location = new Point(3, 154);
			label4.Name = "label4";
			label4.Size = new Size(100, 13);
			label4.TabIndex = 8;
			label4.Text = "Standard Nettotage";
			//
			// absenderTabPage
			//
			absenderTabPage.AutoScroll = true;
			absenderTabPage.Controls.Add(visualStylePanel1);
			absenderTabPage.Location = new Point(4, 22);
			absenderTabPage.Name = "absenderTabPage";
			absenderTabPage.Padding = new Padding(3);
			absenderTabPage.Size = new Size(641, 601);
			absenderTabPage.TabIndex = 2;
			absenderTabPage.Text = "[Absender]";
			absenderTabPage.UseVisualStyleBackColor = true;
			//
			// visualStylePanel1
			//
			visualStylePanel1.BorderSides = ToolStripStatusLabelBorderSides.Bottom;
			visualStylePanel1.BorderStyle = BorderStyle.FixedSingle;
			visualStylePanel1.Controls.Add(pictureBox9);
			visualStylePanel1.Controls.Add(pictureBox8);
			visualStylePanel1.Controls.Add(pictureBox7);
			visualStylePanel1.Controls.Add(pictureBox6);
			visualStylePanel1.Controls.Add(pictureBox4);
			visualStylePanel1.Controls.Add(nameExtendedTextBox);
			visualStylePanel1.Controls.Add(logoVisualStylePanel);
			visualStylePanel1.Controls.Add(label1);
			visualStylePanel1.Controls.Add(indiFussDreiExtendedTextBox);
			visualStylePanel1.Controls.Add(indiFussZweiExtendedTextBox);
			visualStylePanel1.Controls.Add(indiFussEinsExtendedTextBox);
			visualStylePanel1.Controls.Add(nameLabel);
			visualStylePanel1.Controls.Add(stnrCheckBox);
			visualStylePanel1.Controls.Add(name2Label);
			visualStylePanel1.Controls.Add(ustIdAusweisenCheckBox);
			visualStylePanel1.Controls.Add(name2ExtendedTextBox);
			visualStylePanel1.Controls.Add(stnrExtendedTextBox);
			visualStylePanel1.Controls.Add(strLabel);
			visualStylePanel1.Controls.Add(stnrLabel);
			visualStylePanel1.Controls.Add(strExtendedTextBox);
			visualStylePanel1.Controls.Add(ustidExtendedTextBox);
			visualStylePanel1.Controls.Add(plzortLlabel);
			visualStylePanel1.Controls.Add(ustidLabel);
			visualStylePanel1.Controls.Add(plzortExtendedTextBox);
			visualStylePanel1.Controls.Add(label16);
			visualStylePanel1.Controls.Add(ibanExtendedTextBox);
			visualStylePanel1.Controls.Add(label15);
			visualStylePanel1.Controls.Add(telLabel);
			visualStylePanel1.Controls.Add(label18);
			visualStylePanel1.Controls.Add(ibanLabel);
			visualStylePanel1.Controls.Add(telExtendedTextBox);
			visualStylePanel1.Controls.Add(bicExtendedTextBox);
			visualStylePanel1.Controls.Add(faxLabel);
			visualStylePanel1.Controls.Add(bicLabel);
			visualStylePanel1.Controls.Add(faxExtendedTextBox);
			visualStylePanel1.Controls.Add(bankExtendedTextBox);
			visualStylePanel1.Controls.Add(emailLabel);
			visualStylePanel1.Controls.Add(bankLabel);
			visualStylePanel1.Controls.Add(emailExtendedTextBox);
			visualStylePanel1.Controls.Add(wwwExtendedTextBox);
			visualStylePanel1.Controls.Add(homepageLabel);
			visualStylePanel1.Dock = DockStyle.Top;
			visualStylePanel1.Location = new Point(3, 3);
			visualStylePanel1.Name = "visualStylePanel1";
			visualStylePanel1.Padding = new Padding(5, 0, 5, 0);
			visualStylePanel1.Size = new Size(618, 840);
			visualStylePanel1.TabIndex = 30;
			//
			// pictureBox9
			//
			pictureBox9.DataBindings.Add(new Binding("Visible", individuelleFusszeileBindingSource, "HasContent", true, DataSourceUpdateMode.OnPropertyChanged));
			pictureBox9.Image = Resources.Warning;
			pictureBox9.Location = new Point(47, 465);
			pictureBox9.Name = "pictureBox9";
			pictureBox9.Size = new Size(20, 20);
			pictureBox9.SizeMode = PictureBoxSizeMode.CenterImage;
			pictureBox9.TabIndex = 35;
			pictureBox9.TabStop = false;
			toolTip.SetToolTip(pictureBox9, "Bitte beachten Sie, dass die IBAN nicht mehr automatisch in der Fußzeile erscheint. Diese Daten müssen von Ihnen manuell in der individuellen Fußzeile ergänzt werden.");
			//
			// individuelleFusszeileBindingSource
			//
			individuelleFusszeileBindingSource.DataSource = typeof(Vallalia.Data.Faktura.Models.IndividuelleFusszeile);
			//
			// pictureBox8
			//
			pictureBox8.DataBindings.Add(new Binding("Visible", individuelleFusszeileBindingSource, "HasContent", true, DataSourceUpdateMode.OnPropertyChanged));
			pictureBox8.Image = Resources.Warning;
			pictureBox8.Location = new Point(46, 439);
			pictureBox8.Name = "pictureBox8";
			pictureBox8.Size = new Size(20, 20);
			pictureBox8.SizeMode = PictureBoxSizeMode.CenterImage;
			pictureBox8.TabIndex = 35;
			pictureBox8.TabStop = false;
			toolTip.SetToolTip(pictureBox8, "Bitte beachten Sie, dass die BIC nicht mehr automatisch in der Fußzeile erscheint. Diese Daten müssen von Ihnen manuell in der individuellen Fußzeile ergänzt werden.");
			//
			// pictureBox7
			//
			pictureBox7.DataBindings.Add(new Binding("Visible", individuelleFusszeileBindingSource, "HasContent", true, DataSourceUpdateMode.OnPropertyChanged));
			pictureBox7.Image = Resources.Warning;
			pictureBox7.Location = new Point(46, 413);
			pictureBox7.Name = "pictureBox7";
			pictureBox7.Size = new Size(20, 20);
			pictureBox7.SizeMode = PictureBoxSizeMode.CenterImage;
			pictureBox7.TabIndex = 35;
			pictureBox7.TabStop = false;
			toolTip.SetToolTip(pictureBox7, "Bitte beachten Sie, dass die Bank nicht mehr automatisch in der Fußzeile erscheint. Diese Daten müssen von Ihnen manuell in der individuellen Fußzeile ergänzt werden.");
			//
			// pictureBox6
			//
			pictureBox6.DataBindings.Add(new Binding("Visible", individuelleFusszeileBindingSource, "HasContent", true, DataSourceUpdateMode.OnPropertyChanged));
			pictureBox6.Image = Resources.Warning;
			pictureBox6.Location = new Point(89, 387);
			pictureBox6.Name = "pictureBox6";
			pictureBox6.Size = new Size(20, 20);
			pictureBox6.SizeMode = PictureBoxSizeMode.CenterImage;
			pictureBox6.TabIndex = 35;
			pictureBox6.TabStop = false;
			toolTip.SetToolTip(pictureBox6, "Bitte beachten Sie, dass die Steuernummer nicht mehr automatisch in der Fußzeile erscheint. Diese Daten müssen von Ihnen manuell in der individuellen Fußzeile ergänzt werden.");
			//
			// pictureBox4
			//
			pictureBox4.DataBindings.Add(new Binding("Visible", individuelleFusszeileBindingSource, "HasContent", true, DataSourceUpdateMode.OnPropertyChanged));
			pictureBox4.Image = Resources.Warning;
			pictureBox4.Location = new Point(47, 361);
			pictureBox4.Name = "pictureBox4";
			pictureBox4.Size = new Size(20, 20);
			pictureBox4.SizeMode = PictureBoxSizeMode.CenterImage;
			pictureBox4.TabIndex = 35;
			pictureBox4.TabStop = false;
			toolTip.SetToolTip(pictureBox4, "Bitte beachten Sie, dass die USt-Id nicht mehr automatisch in der Fußzeile erscheint. Diese Daten müssen von Ihnen manuell in der individuellen Fußzeile ergänzt werden.");
			pictureBox4.VisibleChanged += pictureBox4_VisibleChanged;
			//
			// nameExtendedTextBox
			//
			nameExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			nameExtendedTextBox.DataBindings.Add(new Binding("Text", absenderBindingSource, "Name", true));
			nameExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			nameExtendedTextBox.Location = new Point(164, 153);
			nameExtendedTextBox.MaxLength = 60;
			nameExtendedTextBox.Name = "nameExtendedTextBox";
			nameExtendedTextBox.Size = new Size(364, 20);
			nameExtendedTextBox.TabIndex = 2;
			//
			// absenderBindingSource
			//
			absenderBindingSource.DataSource = typeof(Vallalia.Data.Faktura.Models.AbsenderEinstellungen);
			//
			// logoVisualStylePanel
			//
			logoVisualStylePanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			logoVisualStylePanel.BorderStyle = BorderStyle.FixedSingle;
			logoVisualStylePanel.Controls.Add(logoPictureBox);
			logoVisualStylePanel.Controls.Add(toolStrip1);
			logoVisualStylePanel.Location = new Point(164, 6);
			logoVisualStylePanel.Name = "logoVisualStylePanel";
			logoVisualStylePanel.Size = new Size(364, 141);
			logoVisualStylePanel.TabIndex = 28;
			//
			// logoPictureBox
			//
			logoPictureBox.DataBindings.Add(new Binding("Image", logoBindingSource, "Bild", true, DataSourceUpdateMode.OnPropertyChanged));
			logoPictureBox.Dock = DockStyle.Fill;
			logoPictureBox.Location = new Point(1, 26);
			logoPictureBox.Name = "logoPictureBox";
			logoPictureBox.Padding = new Padding(3);
			logoPictureBox.Size = new Size(362, 114);
			logoPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			logoPictureBox.TabIndex = 3;
			logoPictureBox.TabStop = false;
			//
			// logoBindingSource
			//
			logoBindingSource.DataSource = typeof(Vallalia.Data.Faktura.Models.Logo);
			//
			// toolStrip1
			//
			toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
			toolStrip1.Items.AddRange(new ToolStripItem[] { newLogoToolStripButton, removeLogoToolStripButton, toolStripSeparator1, rlLinksbuendigToolStripButton, rlZentriertToolStripButton, rlRechtsbuendigtoolStripButton });
			toolStrip1.Location = new Point(1, 1);
			toolStrip1.Name = "toolStrip1";
			toolStrip1.Size = new Size(362, 25);
			toolStrip1.TabIndex = 0;
			toolStrip1.Text = "toolStrip1";
			//
			// newLogoToolStripButton
			//
			newLogoToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			newLogoToolStripButton.Image = Resources.NewDocumentHS;
			newLogoToolStripButton.ImageTransparentColor = Color.Magenta;
			newLogoToolStripButton.Name = "newLogoToolStripButton";
			newLogoToolStripButton.Size = new Size(23, 22);
			newLogoToolStripButton.Text = "Neues Rechnungslogo hinzufügen";
			newLogoToolStripButton.Click += newLogoToolStripButton_Click;
			//
			// removeLogoToolStripButton
			//
			removeLogoToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			removeLogoToolStripButton.Image = Resources.delete;
			removeLogoToolStripButton.ImageTransparentColor = Color.Magenta;
			removeLogoToolStripButton.Name = "removeLogoToolStripButton";
			removeLogoToolStripButton.Size = new Size(23, 22);
			removeLogoToolStripButton.Text = "Rechnungslogo löschen";
			removeLogoToolStripButton.Click += removeLogoToolStripButton_Click;
			//
			// toolStripSeparator1
			//
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(6, 25);
			//
			// rlLinksbuendigToolStripButton
			//
			rlLinksbuendigToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			rlLinksbuendigToolStripButton.Image = (Image)resources.GetObject("rlLinksbuendigToolStripButton.Image");
			rlLinksbuendigToolStripButton.ImageTransparentColor = Color.Magenta;
			rlLinksbuendigToolStripButton.Name = "rlLinksbuendigToolStripButton";
			rlLinksbuendigToolStripButton.Size = new Size(23, 22);
			rlLinksbuendigToolStripButton.Text = "Rechnungslogo linksbündig ausrichten";
			rlLinksbuendigToolStripButton.Click += rlLinksbuendigToolStripButton_Click;
			//
			// rlZentriertToolStripButton
			//
			rlZentriertToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			rlZentriertToolStripButton.Image = Resources.AlignTableCellMiddleCenterHS;
			rlZentriertToolStripButton.ImageTransparentColor = Color.Magenta;
			rlZentriertToolStripButton.Name = "rlZentriertToolStripButton";
			rlZentriertToolStripButton.Size = new Size(23, 22);
			rlZentriertToolStripButton.Text = "Rechnungslogo zentriert ausrichten";
			rlZentriertToolStripButton.Click += rlZentriertToolStripButton_Click;
			//
			// rlRechtsbuendigtoolStripButton
			//
			rlRechtsbuendigtoolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			rlRechtsbuendigtoolStripButton.Image = Resources.AlignTableCellMiddleRightHS;
			rlRechtsbuendigtoolStripButton.ImageTransparentColor = Color.Magenta;
			rlRechtsbuendigtoolStripButton.Name = "rlRechtsbuendigtoolStripButton";
			rlRechtsbuendigtoolStripButton.Size = new Size(23, 22);
			rlRechtsbuendigtoolStripButton.Text = "Rechnungslogo rechtsbündig ausrichten";
			rlRechtsbuendigtoolStripButton.Click += rlRechtsbuendigtoolStripButton_Click;
			//
			// label1
			//
			label1.AutoSize = true;
			label1.Location = new Point(8, 7);
			label1.Name = "label1";
			label1.Size = new Size(31, 13);
			label1.TabIndex = 0;
			label1.Text = "Logo";
			//
			// indiFussDreiExtendedTextBox
			//
			indiFussDreiExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			indiFussDreiExtendedTextBox.DataBindings.Add(new Binding("Text", individuelleFusszeileBindingSource, "SpalteDrei", true, DataSourceUpdateMode.OnPropertyChanged));
			indiFussDreiExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			indiFussDreiExtendedTextBox.Location = new Point(164, 723);
			indiFussDreiExtendedTextBox.Multiline = true;
			indiFussDreiExtendedTextBox.Name = "indiFussDreiExtendedTextBox";
			indiFussDreiExtendedTextBox.Size = new Size(364, 110);
			indiFussDreiExtendedTextBox.TabIndex = 34;
			//
			// indiFussZweiExtendedTextBox
			//
			indiFussZweiExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			indiFussZweiExtendedTextBox.DataBindings.Add(new Binding("Text", individuelleFusszeileBindingSource, "SpalteZwei", true, DataSourceUpdateMode.OnPropertyChanged));
			indiFussZweiExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			indiFussZweiExtendedTextBox.Location = new Point(164, 607);
			indiFussZweiExtendedTextBox.Multiline = true;
			indiFussZweiExtendedTextBox.Name = "indiFussZweiExtendedTextBox";
			indiFussZweiExtendedTextBox.Size = new Size(364, 110);
			indiFussZweiExtendedTextBox.TabIndex = 32;
			//
			// indiFussEinsExtendedTextBox
			//
			indiFussEinsExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			indiFussEinsExtendedTextBox.DataBindings.Add(new Binding("Text", individuelleFusszeileBindingSource, "SpalteEins", true, DataSourceUpdateMode.OnPropertyChanged));
			indiFussEinsExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			indiFussEinsExtendedTextBox.Location = new Point(164, 491);
			indiFussEinsExtendedTextBox.Multiline = true;
			indiFussEinsExtendedTextBox.Name = "indiFussEinsExtendedTextBox";
			indiFussEinsExtendedTextBox.Size = new Size(364, 110);
			indiFussEinsExtendedTextBox.TabIndex = 30;
			//
			// nameLabel
			//
			nameLabel.AutoSize = true;
			nameLabel.Location = new Point(8, 156);
			nameLabel.Name = "nameLabel";
			nameLabel.Size = new Size(35, 13);
			nameLabel.TabIndex = 1;
			nameLabel.Text = "Name";
			//
			// stnrCheckBox
			//
			stnrCheckBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			stnrCheckBox.AutoSize = true;
			stnrCheckBox.DataBindings.Add(new Binding("Checked", absenderBindingSource, "ShowStNr", true, DataSourceUpdateMode.OnPropertyChanged));
			stnrCheckBox.Location = new Point(534, 389);
			stnrCheckBox.Name = "stnrCheckBox";
			stnrCheckBox.Size = new Size(76, 17);
			stnrCheckBox.TabIndex = 22;
			stnrCheckBox.Text = "ausweisen";
			stnrCheckBox.UseVisualStyleBackColor = true;
			//
			// name2Label
			//
			name2Label.AutoSize = true;
			name2Label.Location = new Point(8, 182);
			name2Label.Name = "name2Label";
			name2Label.Size = new Size(44, 13);
			name2Label.TabIndex = 3;
			name2Label.Text = "Name 2";
			//
			// ustIdAusweisenCheckBox
			//
			ustIdAusweisenCheckBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			ustIdAusweisenCheckBox.AutoSize = true;
			ustIdAusweisenCheckBox.DataBindings.Add(new Binding("Checked", absenderBindingSource, "ShowUStId", true, DataSourceUpdateMode.OnPropertyChanged));
			ustIdAusweisenCheckBox.Location = new Point(534, 363);
			ustIdAusweisenCheckBox.Name = "ustIdAusweisenCheckBox";
			ustIdAusweisenCheckBox.Size = new Size(76, 17);
			ustIdAusweisenCheckBox.TabIndex = 19;
			ustIdAusweisenCheckBox.Text = "ausweisen";
			ustIdAusweisenCheckBox.UseVisualStyleBackColor = true;
			//
			// name2ExtendedTextBox
			//
			name2ExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			name2ExtendedTextBox.DataBindings.Add(new Binding("Text", absenderBindingSource, "Name2", true));
			name2ExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			name2ExtendedTextBox.Location = new Point(164, 179);
			name2ExtendedTextBox.MaxLength = 60;
			name2ExtendedTextBox.Name = "name2ExtendedTextBox";
			name2ExtendedTextBox.Size = new Size(364, 20);
			name2ExtendedTextBox.TabIndex = 4;
			//
			// stnrExtendedTextBox
			//
			stnrExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			stnrExtendedTextBox.DataBindings.Add(new Binding("Text", absenderBindingSource, "Steuernummer", true));
			stnrExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			stnrExtendedTextBox.Location = new Point(164, 387);
			stnrExtendedTextBox.MaxLength = 15;
			stnrExtendedTextBox.Name = "stnrExtendedTextBox";
			stnrExtendedTextBox.Size = new Size(364, 20);
			stnrExtendedTextBox.TabIndex = 21;
			//
			// strLabel
			//
			strLabel.AutoSize = true;
			strLabel.Location = new Point(8, 208);
			strLabel.Name = "strLabel";
			strLabel.Size = new Size(42, 13);
			strLabel.TabIndex = 5;
			strLabel.Text = "Strasse";
			//
			// stnrLabel
			//
			stnrLabel.AutoSize = true;
			stnrLabel.Location = new Point(8, 390);
			stnrLabel.Name = "stnrLabel";
			stnrLabel.Size = new Size(75, 13);
			stnrLabel.TabIndex = 20;
			stnrLabel.Text = "Steuernummer";
			//
			// strExtendedTextBox
			//
			strExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			strExtendedTextBox.DataBindings.Add(new Binding("Text", absenderBindingSource, "Strasse", true));
			strExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			strExtendedTextBox.Location = new Point(164, 205);
			strExtendedTextBox.MaxLength = 50;
			strExtendedTextBox.Name = "strExtendedTextBox";
			strExtendedTextBox.Size = new Size(364, 20);
			strExtendedTextBox.TabIndex = 6;
			//
			// ustidExtendedTextBox
			//
			ustidExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ustidExtendedTextBox.DataBindings.Add(new Binding("Text", absenderBindingSource, "UStId", true));
			ustidExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			ustidExtendedTextBox.Location = new Point(164, 361);
			ustidExtendedTextBox.MaxLength = 15;
			ustidExtendedTextBox.Name = "ustidExtendedTextBox";
			ustidExtendedTextBox.Size = new Size(364, 20);
			ustidExtendedTextBox.TabIndex = 18;
			//
			// plzortLlabel
			//
			plzortLlabel.AutoSize = true;
			plzortLlabel.Location = new Point(8, 234);
			plzortLlabel.Name = "plzortLlabel";
			plzortLlabel.Size = new Size(46, 13);
			plzortLlabel.TabIndex = 7;
			plzortLlabel.Text = "Plz / Ort";
			//
			// ustidLabel
			//
			ustidLabel.AutoSize = true;
			ustidLabel.Location = new Point(8, 364);
			ustidLabel.Name = "ustidLabel";
			ustidLabel.Size = new Size(37, 13);
			ustidLabel.TabIndex = 17;
			ustidLabel.Text = "USt-Id";
			//
			// plzortExtendedTextBox
			//
			plzortExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			plzortExtendedTextBox.DataBindings.Add(new Binding("Text", absenderBindingSource, "PlzOrt", true));
			plzortExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			plzortExtendedTextBox.Location = new Point(164, 231);
			plzortExtendedTextBox.MaxLength = 50;
			plzortExtendedTextBox.Name = "plzortExtendedTextBox";
			plzortExtendedTextBox.Size = new Size(364, 20);
			plzortExtendedTextBox.TabIndex = 8;
			//
			// label16
			//
			label16.AutoSize = true;
			label16.Location = new Point(8, 728);
			label16.Name = "label16";
			label16.Size = new Size(150, 13);
			label16.TabIndex = 33;
			label16.Text = "Individuelle Fußzeile - Spalte 3";
			//
			// ibanExtendedTextBox
			//
			ibanExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ibanExtendedTextBox.DataBindings.Add(new Binding("Text", absenderBindingSource, "Iban", true));
			ibanExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			ibanExtendedTextBox.Location = new Point(164, 465);
			ibanExtendedTextBox.MaxLength = 30;
			ibanExtendedTextBox.Name = "ibanExtendedTextBox";
			ibanExtendedTextBox.Size = new Size(364, 20);
			ibanExtendedTextBox.TabIndex = 28;
			//
			// label15
			//
			label15.AutoSize = true;
			label15.Location = new Point(8, 610);
			label15.Name = "label15";
			label15.Size = new Size(150, 13);
			label15.TabIndex = 31;
			label15.Text = "Individuelle Fußzeile - Spalte 2";
			//
			// telLabel
			//
			telLabel.AutoSize = true;
			telLabel.Location = new Point(8, 260);
			telLabel.Name = "telLabel";
			telLabel.Size = new Size(22, 13);
			telLabel.TabIndex = 9;
			telLabel.Text = "Tel";
			//
			// label18
			//
			label18.AutoSize = true;
			label18.Location = new Point(8, 494);
			label18.Name = "label18";
			label18.Size = new Size(150, 13);
			label18.TabIndex = 29;
			label18.Text = "Individuelle Fußzeile - Spalte 1";
			//
			// ibanLabel
			//
			ibanLabel.AutoSize = true;
			ibanLabel.Location = new Point(8, 468);
			ibanLabel.Name = "ibanLabel";
			ibanLabel.Size = new Size(32, 13);
			ibanLabel.TabIndex = 27;
			ibanLabel.Text = "IBAN";
			//
			// telExtendedTextBox
			//
			telExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			telExtendedTextBox.DataBindings.Add(new Binding("Text", absenderBindingSource, "Tel", true));
			telExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			telExtendedTextBox.Location = new Point(164, 257);
			telExtendedTextBox.MaxLength = 20;
			telExtendedTextBox.Name = "telExtendedTextBox";
			telExtendedTextBox.Size = new Size(364, 20);
			telExtendedTextBox.TabIndex = 10;
			//
			// bicExtendedTextBox
			//
			bicExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			bicExtendedTextBox.DataBindings.Add(new Binding("Text", absenderBindingSource, "Bic", true));
			bicExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			bicExtendedTextBox.Location = new Point(164, 439);
			bicExtendedTextBox.MaxLength = 15;
			bicExtendedTextBox.Name = "bicExtendedTextBox";
			bicExtendedTextBox.Size = new Size(364, 20);
			bicExtendedTextBox.TabIndex = 26;
			//
			// faxLabel
			//
			faxLabel.AutoSize = true;
			faxLabel.Location = new Point(8, 286);
			faxLabel.Name = "faxLabel";
			faxLabel.Size = new Size(24, 13);
			faxLabel.TabIndex = 11;
			faxLabel.Text = "Fax";
			//
			// bicLabel
			//
			bicLabel.AutoSize = true;
			bicLabel.Location = new Point(8, 442);
			bicLabel.Name = "bicLabel";
			bicLabel.Size = new Size(24, 13);
			bicLabel.TabIndex = 25;
			bicLabel.Text = "BIC";
			//
			// faxExtendedTextBox
			//
			faxExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			faxExtendedTextBox.DataBindings.Add(new Binding("Text", absenderBindingSource, "Fax", true));
			faxExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			faxExtendedTextBox.Location = new Point(164, 283);
			faxExtendedTextBox.MaxLength = 20;
			faxExtendedTextBox.Name = "faxExtendedTextBox";
			faxExtendedTextBox.Size = new Size(364, 20);
			faxExtendedTextBox.TabIndex = 12;
			//
			// bankExtendedTextBox
			//
			bankExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			bankExtendedTextBox.DataBindings.Add(new Binding("Text", absenderBindingSource, "Bankname", true));
			bankExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			bankExtendedTextBox.Location = new Point(164, 413);
			bankExtendedTextBox.MaxLength = 60;
			bankExtendedTextBox.Name = "bankExtendedTextBox";
			bankExtendedTextBox.Size = new Size(364, 20);
			bankExtendedTextBox.TabIndex = 24;
			//
			// emailLabel
			//
			emailLabel.AutoSize = true;
			emailLabel.Location = new Point(8, 312);
			emailLabel.Name = "emailLabel";
			emailLabel.Size = new Size(36, 13);
			emailLabel.TabIndex = 13;
			emailLabel.Text = "E-Mail";
			//
			// bankLabel
			//
			bankLabel.AutoSize = true;
			bankLabel.Location = new Point(8, 416);
			bankLabel.Name = "bankLabel";
			bankLabel.Size = new Size(32, 13);
			bankLabel.TabIndex = 23;
			bankLabel.Text = "Bank";
			//
			// emailExtendedTextBox
			//
			emailExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			emailExtendedTextBox.DataBindings.Add(new Binding("Text", absenderBindingSource, "EMail", true));
			emailExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			emailExtendedTextBox.Location = new Point(164, 309);
			emailExtendedTextBox.MaxLength = 50;
			emailExtendedTextBox.Name = "emailExtendedTextBox";
			emailExtendedTextBox.Size = new Size(364, 20);
			emailExtendedTextBox.TabIndex = 14;
			//
			// wwwExtendedTextBox
			//
			wwwExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			wwwExtendedTextBox.DataBindings.Add(new Binding("Text", absenderBindingSource, "Homepage", true));
			wwwExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			wwwExtendedTextBox.Location = new Point(164, 335);
			wwwExtendedTextBox.MaxLength = 50;
			wwwExtendedTextBox.Name = "wwwExtendedTextBox";
			wwwExtendedTextBox.Size = new Size(364, 20);
			wwwExtendedTextBox.TabIndex = 16;
			//
			// homepageLabel
			//
			homepageLabel.AutoSize = true;
			homepageLabel.Location = new Point(8, 338);
			homepageLabel.Name = "homepageLabel";
			homepageLabel.Size = new Size(59, 13);
			homepageLabel.TabIndex = 15;
			homepageLabel.Text = "Homepage";
			//
			// wjbezogenTabPage
			//
			wjbezogenTabPage.Controls.Add(zrToolStrip);
			wjbezogenTabPage.Controls.Add(label2);
			wjbezogenTabPage.Controls.Add(beginnRechnungsnummerLabel);
			wjbezogenTabPage.Controls.Add(beginnvorlReNrExtendedTextBox);
			wjbezogenTabPage.Controls.Add(beginnReNrExtendedTextBox);
			wjbezogenTabPage.Location = new Point(4, 22);
			wjbezogenTabPage.Name = "wjbezogenTabPage";
			wjbezogenTabPage.Padding = new Padding(3);
			wjbezogenTabPage.Size = new Size(641, 601);
			wjbezogenTabPage.TabIndex = 1;
			wjbezogenTabPage.Text = "[WjBezogen]";
			wjbezogenTabPage.UseVisualStyleBackColor = true;
			//
			// zrToolStrip
			//
			zrToolStrip.GripStyle = ToolStripGripStyle.Hidden;
			zrToolStrip.Items.AddRange(new ToolStripItem[] { prevWjToolStripButton, zeitraumToolStripTextBox, nextWjToolStripButton });
			zrToolStrip.Location = new Point(3, 3);
			zrToolStrip.Name = "zrToolStrip";
			zrToolStrip.Size = new Size(635, 25);
			zrToolStrip.TabIndex = 3;
			//
			// prevWjToolStripButton
			//
			prevWjToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			prevWjToolStripButton.Image = Resources.GoToPreviousRecord;
			prevWjToolStripButton.ImageTransparentColor = Color.Magenta;
			prevWjToolStripButton.Name = "prevWjToolStripButton";
			prevWjToolStripButton.Size = new Size(23, 22);
			prevWjToolStripButton.Text = "Voriges Wirtschaftsjahr";
			prevWjToolStripButton.Click += prevWjToolStripButton_Click;
			//
			// zeitraumToolStripTextBox
			//
			zeitraumToolStripTextBox.Name = "zeitraumToolStripTextBox";
			zeitraumToolStripTextBox.ReadOnly = true;
			zeitraumToolStripTextBox.Size = new Size(140, 25);
			zeitraumToolStripTextBox.Text = "01.01.0001 - 31.12.9999";
			zeitraumToolStripTextBox.TextBoxTextAlign = HorizontalAlignment.Center;
			//
			// nextWjToolStripButton
			//
			nextWjToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			nextWjToolStripButton.Image = Resources.GoToNextRecord;
			nextWjToolStripButton.ImageTransparentColor = Color.Magenta;
			nextWjToolStripButton.Name = "nextWjToolStripButton";
			nextWjToolStripButton.Size = new Size(23, 22);
			nextWjToolStripButton.Text = "Nächstes Wirtschaftsjahr";
			nextWjToolStripButton.Click += nextWjToolStripButton_Click;
			//
			// label2
			//
			label2.AutoSize = true;
			label2.Location = new Point(7, 34);
			label2.Name = "label2";
			label2.Size = new Size(184, 13);
			label2.TabIndex = 0;
			label2.Text = "Beginn vorläufige Rechnungsnummer";
			//
			// beginnRechnungsnummerLabel
			//
			beginnRechnungsnummerLabel.AutoSize = true;
			beginnRechnungsnummerLabel.Location = new Point(7, 60);
			beginnRechnungsnummerLabel.Name = "beginnRechnungsnummerLabel";
			beginnRechnungsnummerLabel.Size = new Size(135, 13);
			beginnRechnungsnummerLabel.TabIndex = 2;
			beginnRechnungsnummerLabel.Text = "Beginn Rechnungsnummer";
			//
			// beginnvorlReNrExtendedTextBox
			//
			beginnvorlReNrExtendedTextBox.DataBindings.Add(new Binding("Text", wjBezogenBindingSource, "BeginnVorlaeufigeRechnungsnummer", true, DataSourceUpdateMode.OnPropertyChanged, "-1"));
			wjBezogenErrorProvider.SetIconAlignment(beginnvorlReNrExtendedTextBox, ErrorIconAlignment.MiddleLeft);
			beginnvorlReNrExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.Decimal;
			beginnvorlReNrExtendedTextBox.Location = new Point(215, 31);
			beginnvorlReNrExtendedTextBox.MaxLength = 9;
			beginnvorlReNrExtendedTextBox.Name = "beginnvorlReNrExtendedTextBox";
			beginnvorlReNrExtendedTextBox.Size = new Size(100, 20);
			beginnvorlReNrExtendedTextBox.TabIndex = 1;
			beginnvorlReNrExtendedTextBox.Text = "0";
			//
			// wjBezogenBindingSource
			//
			wjBezogenBindingSource.DataSource = typeof(Vallalia.Data.Faktura.Models.WjBezogeneEinstellung);
			//
			// beginnReNrExtendedTextBox
			//
			beginnReNrExtendedTextBox.DataBindings.Add(new Binding("Text", wjBezogenBindingSource, "BeginnRechnungsnummer", true, DataSourceUpdateMode.OnPropertyChanged, "0"));
			wjBezogenErrorProvider.SetIconAlignment(beginnReNrExtendedTextBox, ErrorIconAlignment.MiddleLeft);
			beginnReNrExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.Decimal;
			beginnReNrExtendedTextBox.Location = new Point(215, 57);
			beginnReNrExtendedTextBox.MaxLength = 9;
			beginnReNrExtendedTextBox.Name = "beginnReNrExtendedTextBox";
			beginnReNrExtendedTextBox.Size = new Size(100, 20);
			beginnReNrExtendedTextBox.TabIndex = 3;
			//
			// torderelTabPage
			//
			torderelTabPage.Controls.Add(label5);
			torderelTabPage.Controls.Add(label6);
			torderelTabPage.Controls.Add(torderelBeraternrExtendedTextBox);
			torderelTabPage.Controls.Add(torderelMdnrExtendedTextBox);
			torderelTabPage.Location = new Point(4, 22);
			torderelTabPage.Name = "torderelTabPage";
			torderelTabPage.Padding = new Padding(3);
			torderelTabPage.Size = new Size(641, 601);
			torderelTabPage.TabIndex = 3;
			torderelTabPage.Text = "[Torderel]";
			torderelTabPage.UseVisualStyleBackColor = true;
			//
			// label5
			//
			label5.AutoSize = true;
			label5.Location = new Point(6, 9);
			label5.Name = "label5";
			label5.Size = new Size(110, 13);
			label5.TabIndex = 0;
			label5.Text = "Torderel Beraternummer";
			//
			// label6
			//
			label6.AutoSize = true;
			label6.Location = new Point(6, 35);
			label6.Name = "label6";
			label6.Size = new Size(130, 13);
			label6.TabIndex = 2;
			label6.Text = "Torderel Mandantennummer";
			//
			// torderelBeraternrExtendedTextBox
			//
			wjBezogenErrorProvider.SetIconAlignment(torderelBeraternrExtendedTextBox, ErrorIconAlignment.MiddleLeft);
			torderelBeraternrExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			torderelBeraternrExtendedTextBox.Location = new Point(151, 6);
			torderelBeraternrExtendedTextBox.MaxLength = 7;
			torderelBeraternrExtendedTextBox.Name = "torderelBeraternrExtendedTextBox";
			torderelBeraternrExtendedTextBox.Size = new Size(100, 20);
			torderelBeraternrExtendedTextBox.TabIndex = 1;
			//
			// torderelMdnrExtendedTextBox
			//
			wjBezogenErrorProvider.SetIconAlignment(torderelMdnrExtendedTextBox, ErrorIconAlignment.MiddleLeft);
			torderelMdnrExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
			torderelMdnrExtendedTextBox.Location = new Point(151, 32);
			torderelMdnrExtendedTextBox.MaxLength = 5;
			torderelMdnrExtendedTextBox.Name = "torderelMdnrExtendedTextBox";
			torderelMdnrExtendedTextBox.Size = new Size(100, 20);
			torderelMdnrExtendedTextBox.TabIndex = 3;
			//
			// divider1
			//
			divider1.Dock = DockStyle.Right;
			divider1.Location = new Point(649, 0);
			divider1.Name = "divider1";
			divider1.Orientation = Vallalia.Common.Controls.DividerOrientation.Vertical;
			divider1.Size = new Size(1, 627);
			divider1.TabIndex = 0;
			//
			// visualStylePanel2
			//
			visualStylePanel2.BorderStyle = BorderStyle.FixedSingle;
			visualStylePanel2.Controls.Add(demoControl);
			visualStylePanel2.Controls.Add(gradientVisualStylesPanel1);
			visualStylePanel2.Dock = DockStyle.Fill;
			visualStylePanel2.Location = new Point(0, 0);
			visualStylePanel2.Name = "visualStylePanel2";
			visualStylePanel2.Size = new Size(136, 627);
			visualStylePanel2.TabIndex = 0;
			//
			// demoControl
			//
			demoControl.Dock = DockStyle.Fill;
			demoControl.Location = new Point(1, 32);
			demoControl.Name = "demoControl";
			demoControl.Size = new Size(134, 594);
			demoControl.TabIndex = 0;
			//
			// gradientVisualStylesPanel1
			//
			gradientVisualStylesPanel1.BackgroundImage = (Image)resources.GetObject("gradientVisualStylesPanel1.BackgroundImage");
			gradientVisualStylesPanel1.BackgroundImageLayout = ImageLayout.Stretch;
			gradientVisualStylesPanel1.Controls.Add(label9);
			gradientVisualStylesPanel1.Dock = DockStyle.Top;
			gradientVisualStylesPanel1.Location = new Point(1, 1);
			gradientVisualStylesPanel1.Name = "gradientVisualStylesPanel1";
			gradientVisualStylesPanel1.PageEndColor = Color.FromArgb(179, 194, 223);
			gradientVisualStylesPanel1.PageMiddleColor = Color.FromArgb(213, 222, 237);
			gradientVisualStylesPanel1.PageStartColor = Color.FromArgb(238, 242, 251);
			gradientVisualStylesPanel1.Size = new Size(134, 31);
			gradientVisualStylesPanel1.TabIndex = 1;
			//
			// label9
			//
			label9.Dock = DockStyle.Fill;
			label9.Location = new Point(0, 0);
			label9.Name = "label9";
			label9.Size = new Size(134, 31);
			label9.TabIndex = 0;
			label9.Text = "Vorschau";
			label9.TextAlign = ContentAlignment.MiddleLeft;
			//
			// buttonVisualStylePanel
			//
			buttonVisualStylePanel.BorderSides = ToolStripStatusLabelBorderSides.Top;
			buttonVisualStylePanel.BorderStyle = BorderStyle.FixedSingle;
			buttonVisualStylePanel.Controls.Add(panel1);
			buttonVisualStylePanel.Controls.Add(saveButton);
			buttonVisualStylePanel.Controls.Add(cancelButton);
			buttonVisualStylePanel.Dock = DockStyle.Bottom;
			buttonVisualStylePanel.Location = new Point(0, 627);
			buttonVisualStylePanel.Name = "buttonVisualStylePanel";
			buttonVisualStylePanel.Size = new Size(1044, 44);
			buttonVisualStylePanel.TabIndex = 0;
			//
			// panel1
			//
			panel1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			panel1.Controls.Add(statusTextBox);
			panel1.Controls.Add(distancePanel);
			panel1.Controls.Add(progressBar);
			panel1.Location = new Point(16, 9);
			panel1.Name = "panel1";
			panel1.Size = new Size(854, 23);
			panel1.TabIndex = 1;
			//
			// statusTextBox
			//
			statusTextBox.Dock = DockStyle.Fill;
			statusTextBox.Location = new Point(138, 0);
			statusTextBox.Multiline = true;
			statusTextBox.Name = "statusTextBox";
			statusTextBox.ReadOnly = true;
			statusTextBox.Size = new Size(716, 23);
			statusTextBox.TabIndex = 1;
			statusTextBox.TabStop = false;
			//
			// distancePanel
			//
			distancePanel.Dock = DockStyle.Left;
			distancePanel.Location = new Point(133, 0);
			distancePanel.Name = "distancePanel";
			distancePanel.Size = new Size(5, 23);
			distancePanel.TabIndex = 2;
			//
			// progressBar
			//
			progressBar.Dock = DockStyle.Left;
			progressBar.Location = new Point(0, 0);
			progressBar.Name = "progressBar";
			progressBar.Size = new Size(133, 23);
			progressBar.Style = ProgressBarStyle.Marquee;
			progressBar.TabIndex = 0;
			//
			// saveButton
			//
			saveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			saveButton.Location = new Point(876, 9);
			saveButton.Name = "saveButton";
			saveButton.Size = new Size(75, 23);
			saveButton.TabIndex = 0;
			saveButton.Text = "Speichern";
			saveButton.UseVisualStyleBackColor = true;
			saveButton.Click += saveButton_Click;
			//
			// wjBezogenErrorProvider
			//
			wjBezogenErrorProvider.ContainerControl = this;
			wjBezogenErrorProvider.DataSource = wjBezogenBindingSource;
			//
			// allgemeinErrorProvider
			//
			allgemeinErrorProvider.ContainerControl = this;
			allgemeinErrorProvider.DataSource = allgemeinBindingSource;
			//
			// SettingsDialog
			//
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = cancelButton;
			ClientSize = new Size(1044, 671);
			Controls.Add(settingsSplitContainer);
			Controls.Add(buttonVisualStylePanel);
			Icon = (Icon)resources.GetObject("$this.Icon");
			MinimumSize = new Size(1060, 710);
			Name = "SettingsDialog";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Einstellungen";
			HelpRequested += SettingsDialog_HelpRequested;
			((ISupportInitialize)dreizehnbSachverhalteBindingSource).EndInit();
			settingsSplitContainer.Panel1.ResumeLayout(false);
			settingsSplitContainer.Panel2.ResumeLayout(false);
			((ISupportInitialize)settingsSplitContainer).EndInit();
			settingsSplitContainer.ResumeLayout(false);
			zeitraumbezogeneVisualStylePanel.ResumeLayout(false);
			((ISupportInitialize)pictureBox2).EndInit();
			((ISupportInitialize)zeitraumsbezogenePictureBox).EndInit();
			torderelVisualStylePanel.ResumeLayout(false);
			((ISupportInitialize)pictureBox3).EndInit();
			((ISupportInitialize)torderelPictureBox).EndInit();
			absenderVisualStylePanel.ResumeLayout(false);
			((ISupportInitialize)pictureBox5).EndInit();
			((ISupportInitialize)absenderPictureBox).EndInit();
			allgemeinVisualStylePanel.ResumeLayout(false);
			((ISupportInitialize)pictureBox1).EndInit();
			((ISupportInitialize)allgemeinPictureBox).EndInit();
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel1.PerformLayout();
			splitContainer1.Panel2.ResumeLayout(false);
			((ISupportInitialize)splitContainer1).EndInit();
			splitContainer1.ResumeLayout(false);
			settingsTabControl.ResumeLayout(false);
			allgemeinTabPage.ResumeLayout(false);
			allgemeinPanel.ResumeLayout(false);
			allgemeinPanel.PerformLayout();
			((ISupportInitialize)allgemeinBindingSource).EndInit();
			absenderTabPage.ResumeLayout(false);
			visualStylePanel1.ResumeLayout(false);
			visualStylePanel1.PerformLayout();
			((ISupportInitialize)pictureBox9).EndInit();
			((ISupportInitialize)individuelleFusszeileBindingSource).EndInit();
			((ISupportInitialize)pictureBox8).EndInit();
			((ISupportInitialize)pictureBox7).EndInit();
			((ISupportInitialize)pictureBox6).EndInit();
			((ISupportInitialize)pictureBox4).EndInit();
			((ISupportInitialize)absenderBindingSource).EndInit();
			logoVisualStylePanel.ResumeLayout(false);
			logoVisualStylePanel.PerformLayout();
			((ISupportInitialize)logoPictureBox).EndInit();
			((ISupportInitialize)logoBindingSource).EndInit();
			toolStrip1.ResumeLayout(false);
			toolStrip1.PerformLayout();
			wjbezogenTabPage.ResumeLayout(false);
			wjbezogenTabPage.PerformLayout();
			zrToolStrip.ResumeLayout(false);
			zrToolStrip.PerformLayout();
			((ISupportInitialize)wjBezogenBindingSource).EndInit();
			torderelTabPage.ResumeLayout(false);
			torderelTabPage.PerformLayout();
			visualStylePanel2.ResumeLayout(false);
			gradientVisualStylesPanel1.ResumeLayout(false);
			buttonVisualStylePanel.ResumeLayout(false);
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			((ISupportInitialize)wjBezogenErrorProvider).EndInit();
			((ISupportInitialize)allgemeinErrorProvider).EndInit();
			ResumeLayout(false);
		}
	}
}

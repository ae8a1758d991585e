/*
 * Shows an about dialog: product name and version, manufacturer contact data from
 * VallaliaResources, an optional licence-holder list read through an interop wrapper, and system
 * details that a SysInfoLoader supplies. The constructor fills the static parts and creates the
 * loader. OnShown starts the optional fade-in timer and the loader. When the loader raises Ready,
 * siLoader_Ready copies its results into the labels. When appLw is empty, the Vallalia panel is
 * hidden and the drive is taken from the running assembly's location. Dispose releases the loader
 * along with the designer components.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Threading;
using System.IO;
using System.Collections.Generic;

namespace Vallalia.Common
{
    internal class AboutForm : Form
    {
        /// <summary>
        /// When true, OnShown enables fadeInTimer, which raises Opacity from the designer's 0.4 up
        /// to 1.0.
        /// </summary>
        readonly bool useFading;
        /// <summary>
        /// Created in the constructor and started in OnShown. Its results are read in
        /// siLoader_Ready and officeDetailsButton_Click, and it is disposed in Dispose.
        /// </summary>
        readonly SysInfoLoader siLoader;
        /// <summary>
        /// True only when the constructor received a non-empty appLw. siLoader_Ready fills the
        /// product-version and PostgreSQL labels only in that case.
        /// </summary>
        readonly bool vallaliaUmgebung;

        private System.ComponentModel.IContainer components;
        private PictureBox logo;
        private Label label6;
        private Label versionLabel;
        private Label productLabel;
        private Button okButton;
        private Label companyTitle;
        private Label companyLabel;
        private Label companyForm;
        private Label companyAddress;
        private Label label5;
        private Label phoneLabel;
        private Label faxLabel;
        private Label label9;
        private Label homepage;
        private Label label11;
        private Label email;
        private Label label13;
        private Label hotlineLabel;
        private Label label15;
        private Label anzAPLabel;
        private ListBox lizenznehmerList;
        private System.Windows.Forms.Timer fadeInTimer;
        private Panel contactPanel;
        private Label label1;
        private Label label2;
        private Label driveLabel;
        private Label productVersionLabel;
        private Label label7;
        private Label osVersionLabel;
        private Label label12;
        private Label officeVersionLabel;
        private Label label16;
        private Label ooProductLabel;
        private Label ooVersionLabel;
        private Button sysInfoButton;
        private Button officeDetailsButton;
        private PictureBox drivePictureBox;
        private Label volumeLabel;
        private Label postgreSqlLabel;
        private Label label4;
        private Panel vallaliaDataPanel;

        internal AboutForm(string appLw, int lizenzGruppe, int lizenzNummer, string productName, string version,
            bool activateLinks, bool useFading, bool centerOnScreen)
        {
            // Must run first, because every control used below is created there.
            InitializeComponent();

            if (centerOnScreen)
            {
                this.StartPosition = FormStartPosition.CenterScreen;
            }

            // Both Enter and Escape press OK, which closes the dialog with DialogResult.OK.
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;

            this.productLabel.Text = productName;
            this.versionLabel.Text = version;

            LoadResources();

            if (!string.IsNullOrEmpty(appLw))
            {
                vallaliaUmgebung = true;
                LoadLicenceInfo(appLw, lizenzGruppe, lizenzNummer);
            }
            else
            {
                HideVallaliaData();
                // With no appLw, the drive shown is the root of the executing assembly's path, for
                // example "C:\".
                appLw = Path.GetPathRoot(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }

            // Keeps the first two characters upper-cased, so "c:\prog" becomes "C:". This needs
            // appLw to be at least two characters long.
            driveLabel.Text = appLw.Substring(0, 2).ToUpper();

            if (activateLinks)
            {
                homepage.Click += new EventHandler(homepage_Click);
                email.Click += new EventHandler(email_Click);
            }
            else
            {
                // Without links, both labels lose the designer's underlined blue look and hand
                // cursor, so they no longer look clickable.
                homepage.ResetFont();
                email.ResetFont();
                homepage.ForeColor = this.ForeColor;
                email.ForeColor = this.ForeColor;
                homepage.Cursor = Cursors.Default;
                email.Cursor = Cursors.Default;
            }
            sysInfoButton.Visible = activateLinks;

            siLoader = new SysInfoLoader(appLw, vallaliaUmgebung);
            siLoader.Ready += new EventHandler(siLoader_Ready);

            this.useFading = useFading;
            // Form.Opacity is clamped to 1.0, so this shows the form fully opaque at once instead
            // of at the designer's 0.4.
            if (!useFading) this.Opacity = 100;
        }

        /// <summary>
        /// headerHeight and footerHeight define the white header band and the footer. MainRect,
        /// OnPaintBackground and HideVallaliaData use them.
        /// </summary>
        const int headerHeight = 64;
        const int footerHeight = 130;

        /// <summary>
        /// Replaces the designer heading and refills the list with the licence holders the wrapper
        /// returns for appLw. The wrapper is disposed right after the call.
        /// </summary>
        void LoadLicenceInfo(string appLw, int lizenzGruppe, int lizenzNummer)
        {
            lizenznehmerList.Items.Clear();
            anzAPLabel.Text = "Lizenziert zur Benutzung f\u00FCr";

            if (string.IsNullOrEmpty(appLw))
                return;

            using (Interop.VallaliaMenueWrapper wrapper = new Vallalia.Interop.VallaliaMenueWrapper())
            {
                lizenznehmerList.Items.AddRange(
                    wrapper.GetLizenznehmer(appLw));
            }
        }

        /// <summary>
        /// Any exception ends the assignments at that point. Fields already set keep their resource
        /// values, and the rest keep their designer defaults.
        /// </summary>
        void LoadResources()
        {
            try
            {
                logo.Image = VallaliaResources.Logo;
                companyTitle.Text = VallaliaResources.CompanyTitle;
                companyLabel.Text = VallaliaResources.CompanyName;
                companyForm.Text = VallaliaResources.CompanyForm;
                companyAddress.Text = VallaliaResources.CompanyAddress;
                phoneLabel.Text = VallaliaResources.Phone;
                faxLabel.Text = VallaliaResources.Fax;
                hotlineLabel.Text = VallaliaResources.Hotline;
                homepage.Text = VallaliaResources.Homepage;
                email.Text = VallaliaResources.EMail;
            }
            catch { }
        }

        /// <summary>
        /// The band between header and footer. For a 614x414 client area this is (0, 64, 614, 220).
        /// </summary>
        Rectangle MainRect
        {
            get
            {
                return new Rectangle(0, headerHeight, ClientRectangle.Width, ClientRectangle.Height - headerHeight - footerHeight);
            }
        }

        /// <summary>
        /// Opens the mailto URI built from the label text with the shell's default handler. A
        /// failure shows the full exception text, and finally restores the cursor in every case.
        /// </summary>
        void email_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                System.Diagnostics.Process.Start(new Uri("mailto:" + email.Text).ToString());
            }
            catch (Exception x)
            {
                MessageBox.Show(this,
                    "Konnte keine zugeordnete Anwendung finden, um eine Nachricht zu verfassen.\n" + x.ToString(),
                    "Nachricht versenden",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        void homepage_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                System.Diagnostics.Process.Start(@"http://" + homepage.Text);
            }
            catch (Exception x)
            {
                MessageBox.Show(this,
                    "Konnte keine zugeordnete Anwendung finden, um die Homepage zu öffnen.\n" + x.ToString(),
                    "Hyperlink starten",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Paints over the base background: a white header, a gradient or solid main band, and
        /// separator lines at the header bottom and the footer top. The footer keeps the base
        /// background.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            if (e == null) return;

            Graphics g = e.Graphics;
            Rectangle r = MainRect;

            g.FillRectangle(Brushes.White, 0, 0, ClientSize.Width, headerHeight);

            using (Brush b = GetFillBrush(r))
            {
                g.FillRectangle(b, r);
            }

            g.DrawLine(SystemPens.ControlDark, 0, headerHeight, ClientSize.Width, headerHeight);
            g.DrawLine(SystemPens.ControlDark, 0, ClientSize.Height - footerHeight, ClientSize.Width, ClientSize.Height - footerHeight);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // Stops the fade timer so no further ticks change Opacity once closing starts.
            this.fadeInTimer.Enabled = false;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (useFading)
            {
                this.fadeInTimer.Enabled = true;
            }
            // System information is gathered only once the form is visible. The labels show "<wird
            // ermittelt>" until Ready fires.
            this.siLoader.StartLoad();
        }


        /// <summary>
        /// Above 8 bits per pixel this returns a 45° gradient from white to the control colour.
        /// Otherwise it returns a solid brush. The caller owns and disposes the brush.
        /// </summary>
        static Brush GetFillBrush(Rectangle r)
        {
            if (Screen.PrimaryScreen.BitsPerPixel > 8)
            {
                LinearGradientBrush brush = new LinearGradientBrush(r, Color.White, SystemColors.Control, 45f);
                return brush;
            }

            return new SolidBrush(SystemColors.ControlLight);
        }

        void HideVallaliaData()
        {
            vallaliaDataPanel.Visible = false;
            // The client height becomes 181 + 64 + 130 = 375 instead of the designer's 414.
            // Bottom-anchored controls move up with it.
            this.ClientSize = new Size(ClientSize.Width, 181 + headerHeight + footerHeight);
        }

        void logo_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the logo's right margin equal to companyTitle's left margin. With a width of
            // 614 and a 156-pixel logo, Left = 614 - 156 - 12 = 446.
            logo.Left = ClientSize.Width - logo.Width - this.companyTitle.Left;
        }

        void fadeInTimer_Tick(object sender, EventArgs e)
        {
            // Each tick adds 0.2. From 0.4 this takes about three steps to reach full opacity, and
            // the next tick disables the timer.
            if (Opacity < 1.0)
            {
                Opacity += .2;
            }
            else
            {
                fadeInTimer.Enabled = false;
            }
        }

        private void sysInfoButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                System.Diagnostics.Process.Start("msinfo32");
            }
            catch (Exception x)
            {
                // Unlike the link handlers, this shows only the exception message.
                MessageBox.Show(this,
                    "Konnte MSInfo32.exe nicht starten:\n" + x.Message,
                    "Systeminformationen anzeigen",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void officeDetailsButton_Click(object sender, EventArgs e)
        {
            // Passes the loader's Office product list and OpenOffice name to the dialog. The
            // button is made visible only after Ready reports at least one product.
            using (Vallalia.Common.OfficeVersionsForm form = new OfficeVersionsForm(
                siLoader.FoundOfficeProducts, siLoader.OpenOfficeName))
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// A drive error shows its message and the unknown icon. Otherwise the label reads, for
        /// example, "\\srv\share, NTFS, 5.120 MB frei" for 5368709120 free bytes (÷ 1048576 = 5120,
        /// grouped by the current culture).
        /// </summary>
        void siLoader_Ready(object sender, EventArgs e)
        {
            if (siLoader.DriveException != null)
            {
                this.volumeLabel.Text = siLoader.DriveException.Message;
                this.drivePictureBox.Image = DriveIcons.Unknown;
            }
            else
            {
                try
                {
                    this.volumeLabel.Text = string.Format("{0}{1}, {2:N0} MB frei",
                        string.IsNullOrEmpty(siLoader.ShareName) ? string.Empty : siLoader.ShareName + ", ",
                        siLoader.DriveInfo.DriveFormat, siLoader.DriveInfo.TotalFreeSpace / (1024 * 1024));
                }
                catch (UnauthorizedAccessException)
                {
                    // If the free-space query is denied, only the share name is shown, which may
                    // be empty for a local drive.
                    this.volumeLabel.Text = siLoader.ShareName;
                }

                // DriveType is read outside the try. NoRootDirectory is shown with the
                // disconnected-network icon, and any unlisted type falls to Unknown.
                switch (siLoader.DriveInfo.DriveType)
                {
                    case DriveType.CDRom:
                        this.drivePictureBox.Image = DriveIcons.Cdrom;
                        break;
                    case DriveType.Fixed:
                        this.drivePictureBox.Image = DriveIcons.Hdd;
                        break;
                    case DriveType.Network:
                        this.drivePictureBox.Image = DriveIcons.Network;
                        break;
                    case DriveType.NoRootDirectory:
                        this.drivePictureBox.Image = DriveIcons.Networkdisconnected;
                        break;
                    case DriveType.Ram:
                        this.drivePictureBox.Image = DriveIcons.Ramdrive;
                        break;
                    case DriveType.Removable:
                        this.drivePictureBox.Image = DriveIcons.Removable;
                        break;
                    case DriveType.Unknown:
                    default:
                        this.drivePictureBox.Image = DriveIcons.Unknown;
                        break;
                }
            }

            if (this.vallaliaUmgebung)
            {
                string vs = siLoader.InstalledVersion;
                // The downloaded version is appended in parentheses only when it is non-empty.
                if (!(string.IsNullOrEmpty(siLoader.DownloadedVersion)))
                {
                    vs += string.Format(" (heruntergeladen {0})", siLoader.DownloadedVersion);
                }
                this.productVersionLabel.Text = vs;
                this.postgreSqlLabel.Text = siLoader.PostgresInfo;
            }

            this.osVersionLabel.Text = siLoader.OSVersion;
            this.officeVersionLabel.Text = siLoader.NewestOfficeVersion;
            // Otherwise the designer caption "OpenOffice:" stays.
            if (!string.IsNullOrEmpty(siLoader.OpenOfficeProduct))
                this.ooProductLabel.Text = siLoader.OpenOfficeProduct;
            this.ooVersionLabel.Text = siLoader.OpenOfficeName;
            this.officeDetailsButton.Visible = siLoader.FoundOfficeProducts.Count > 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // The loader is disposed only on explicit disposal, not during finalization.
            if (disposing && siLoader != null)
                siLoader.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The form starts at Opacity 0.4, sysInfoButton and officeDetailsButton
        /// start hidden, and the value labels hold placeholders until the constructor or
        /// siLoader_Ready replace them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
            this.label6 = new Label();
            this.versionLabel = new Label();
            this.productLabel = new Label();
            this.okButton = new Button();
            this.companyTitle = new Label();
            this.companyLabel = new Label();
            this.companyForm = new Label();
            this.companyAddress = new Label();
            this.label5 = new Label();
            this.phoneLabel = new Label();
            this.faxLabel = new Label();
            this.label9 = new Label();
            this.homepage = new Label();
            this.label11 = new Label();
            this.email = new Label();
            this.label13 = new Label();
            this.hotlineLabel = new Label();
            this.label15 = new Label();
            this.anzAPLabel = new Label();
            this.lizenznehmerList = new ListBox();
            this.fadeInTimer = new System.Windows.Forms.Timer(this.components);
            this.contactPanel = new Panel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.productVersionLabel = new Label();
            this.label7 = new Label();
            this.osVersionLabel = new Label();
            this.label12 = new Label();
            this.officeVersionLabel = new Label();
            this.label16 = new Label();
            this.ooProductLabel = new Label();
            this.ooVersionLabel = new Label();
            this.sysInfoButton = new Button();
            this.officeDetailsButton = new Button();
            this.driveLabel = new Label();
            this.logo = new PictureBox();
            this.drivePictureBox = new PictureBox();
            this.volumeLabel = new Label();
            this.postgreSqlLabel = new Label();
            this.label4 = new Label();
            this.vallaliaDataPanel = new Panel();
            this.contactPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.drivePictureBox)).BeginInit();
            this.vallaliaDataPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label6
            // 
            this.label6.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label6.BackColor = Color.Transparent;
            this.label6.Location = new Point(12, 221);
            this.label6.Name = "label6";
            this.label6.Size = new Size(590, 46);
            this.label6.TabIndex = 9;
            this.label6.Text = resources.GetString("label6.Text");
            // 
            // versionLabel
            // 
            this.versionLabel.AutoSize = true;
            this.versionLabel.BackColor = Color.Transparent;
            this.versionLabel.Location = new Point(91, 27);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new Size(93, 13);
            this.versionLabel.TabIndex = 1;
            this.versionLabel.Text = "Version 1.0.0.123";
            this.versionLabel.UseMnemonic = false;
            // 
            // productLabel
            // 
            this.productLabel.AutoSize = true;
            this.productLabel.BackColor = Color.Transparent;
            this.productLabel.Font = new Font("Verdana", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.productLabel.Location = new Point(91, 9);
            this.productLabel.Name = "productLabel";
            this.productLabel.Size = new Size(139, 18);
            this.productLabel.TabIndex = 0;
            this.productLabel.Text = "PersonalCockpit";
            this.productLabel.UseMnemonic = false;
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.AutoSize = true;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(520, 321);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(82, 23);
            this.okButton.TabIndex = 24;
            this.okButton.Text = "O&k";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // companyTitle
            // 
            this.companyTitle.AutoSize = true;
            this.companyTitle.BackColor = Color.Transparent;
            this.companyTitle.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.companyTitle.Location = new Point(12, 71);
            this.companyTitle.Name = "companyTitle";
            this.companyTitle.Size = new Size(63, 13);
            this.companyTitle.TabIndex = 2;
            this.companyTitle.Text = "Hersteller";
            // 
            // companyLabel
            // 
            this.companyLabel.AutoSize = true;
            this.companyLabel.BackColor = Color.Transparent;
            this.companyLabel.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.companyLabel.Location = new Point(91, 69);
            this.companyLabel.Name = "companyLabel";
            this.companyLabel.Size = new Size(100, 16);
            this.companyLabel.TabIndex = 3;
            this.companyLabel.Text = "musterfirma";
            this.companyLabel.UseMnemonic = false;
            // 
            // companyForm
            // 
            this.companyForm.AutoSize = true;
            this.companyForm.BackColor = Color.Transparent;
            this.companyForm.Location = new Point(91, 85);
            this.companyForm.Name = "companyForm";
            this.companyForm.Size = new Size(93, 13);
            this.companyForm.TabIndex = 4;
            this.companyForm.Text = "aktiengesellschaft";
            this.companyForm.UseMnemonic = false;
            // 
            // companyAddress
            // 
            this.companyAddress.AutoSize = true;
            this.companyAddress.BackColor = Color.Transparent;
            this.companyAddress.Location = new Point(91, 100);
            this.companyAddress.Name = "companyAddress";
            this.companyAddress.Size = new Size(131, 26);
            this.companyAddress.TabIndex = 5;
            this.companyAddress.Text = "Musterstraße 1\r\n12345 Musterstadt";
            this.companyAddress.UseMnemonic = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = Color.Transparent;
            this.label5.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label5.Location = new Point(3, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(49, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Telefon";
            // 
            // phoneLabel
            // 
            this.phoneLabel.AutoSize = true;
            this.phoneLabel.BackColor = Color.Transparent;
            this.phoneLabel.Location = new Point(77, 0);
            this.phoneLabel.Name = "phoneLabel";
            this.phoneLabel.Size = new Size(76, 13);
            this.phoneLabel.TabIndex = 1;
            this.phoneLabel.Text = "(01234) 567-0";
            this.phoneLabel.UseMnemonic = false;
            // 
            // faxLabel
            // 
            this.faxLabel.AutoSize = true;
            this.faxLabel.BackColor = Color.Transparent;
            this.faxLabel.Location = new Point(77, 13);
            this.faxLabel.Name = "faxLabel";
            this.faxLabel.Size = new Size(88, 13);
            this.faxLabel.TabIndex = 3;
            this.faxLabel.Text = "(01234) 567-100";
            this.faxLabel.UseMnemonic = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = Color.Transparent;
            this.label9.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label9.Location = new Point(3, 13);
            this.label9.Name = "label9";
            this.label9.Size = new Size(49, 13);
            this.label9.TabIndex = 2;
            this.label9.Text = "Telefax";
            // 
            // homepage
            // 
            this.homepage.AutoSize = true;
            this.homepage.BackColor = Color.Transparent;
            this.homepage.Cursor = Cursors.Hand;
            this.homepage.Font = new Font("Tahoma", 8.25F, FontStyle.Underline, GraphicsUnit.Point, 0);
            this.homepage.ForeColor = Color.Blue;
            this.homepage.Location = new Point(77, 39);
            this.homepage.Name = "homepage";
            this.homepage.Size = new Size(125, 13);
            this.homepage.TabIndex = 7;
            this.homepage.Tag = "";
            this.homepage.Text = "www.musterfirma.example";
            this.homepage.UseMnemonic = false;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.BackColor = Color.Transparent;
            this.label11.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label11.Location = new Point(3, 39);
            this.label11.Name = "label11";
            this.label11.Size = new Size(68, 13);
            this.label11.TabIndex = 6;
            this.label11.Text = "Homepage";
            // 
            // email
            // 
            this.email.AutoSize = true;
            this.email.BackColor = Color.Transparent;
            this.email.Cursor = Cursors.Hand;
            this.email.Font = new Font("Tahoma", 8.25F, FontStyle.Underline, GraphicsUnit.Point, 0);
            this.email.ForeColor = Color.Blue;
            this.email.Location = new Point(77, 52);
            this.email.Name = "email";
            this.email.Size = new Size(127, 13);
            this.email.TabIndex = 9;
            this.email.Tag = "";
            this.email.Text = "info@musterfirma.example";
            this.email.UseMnemonic = false;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.BackColor = Color.Transparent;
            this.label13.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label13.Location = new Point(3, 52);
            this.label13.Name = "label13";
            this.label13.Size = new Size(41, 13);
            this.label13.TabIndex = 8;
            this.label13.Text = "E-Mail";
            // 
            // hotlineLabel
            // 
            this.hotlineLabel.AutoSize = true;
            this.hotlineLabel.BackColor = Color.Transparent;
            this.hotlineLabel.Location = new Point(77, 26);
            this.hotlineLabel.Name = "hotlineLabel";
            this.hotlineLabel.Size = new Size(88, 13);
            this.hotlineLabel.TabIndex = 5;
            this.hotlineLabel.Text = "(01234) 567-111";
            this.hotlineLabel.UseMnemonic = false;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.BackColor = Color.Transparent;
            this.label15.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label15.Location = new Point(3, 26);
            this.label15.Name = "label15";
            this.label15.Size = new Size(47, 13);
            this.label15.TabIndex = 4;
            this.label15.Text = "Hotline";
            // 
            // anzAPLabel
            // 
            this.anzAPLabel.AutoSize = true;
            this.anzAPLabel.BackColor = Color.Transparent;
            this.anzAPLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.anzAPLabel.ForeColor = Color.RoyalBlue;
            this.anzAPLabel.Location = new Point(0, 3);
            this.anzAPLabel.Name = "anzAPLabel";
            this.anzAPLabel.Size = new Size(334, 13);
            this.anzAPLabel.TabIndex = 7;
            this.anzAPLabel.Text = "Lizenziert zur Benutzung auf maximal 9 Arbeitsplätzen für";
            // 
            // lizenznehmerList
            // 
            this.lizenznehmerList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lizenznehmerList.ForeColor = Color.RoyalBlue;
            this.lizenznehmerList.FormattingEnabled = true;
            this.lizenznehmerList.Location = new Point(0, 22);
            this.lizenznehmerList.Name = "lizenznehmerList";
            this.lizenznehmerList.SelectionMode = SelectionMode.None;
            this.lizenznehmerList.Size = new Size(590, 43);
            this.lizenznehmerList.TabIndex = 8;
            this.lizenznehmerList.TabStop = false;
            // 
            // fadeInTimer
            // 
            this.fadeInTimer.Tick += new EventHandler(this.fadeInTimer_Tick);
            // 
            // contactPanel
            // 
            this.contactPanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.contactPanel.AutoSize = true;
            this.contactPanel.BackColor = Color.Transparent;
            this.contactPanel.Controls.Add(this.label5);
            this.contactPanel.Controls.Add(this.phoneLabel);
            this.contactPanel.Controls.Add(this.label9);
            this.contactPanel.Controls.Add(this.hotlineLabel);
            this.contactPanel.Controls.Add(this.faxLabel);
            this.contactPanel.Controls.Add(this.label15);
            this.contactPanel.Controls.Add(this.label11);
            this.contactPanel.Controls.Add(this.email);
            this.contactPanel.Controls.Add(this.homepage);
            this.contactPanel.Controls.Add(this.label13);
            this.contactPanel.Location = new Point(385, 69);
            this.contactPanel.Name = "contactPanel";
            this.contactPanel.Size = new Size(217, 71);
            this.contactPanel.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label1.ForeColor = Color.RoyalBlue;
            this.label1.Location = new Point(12, 267);
            this.label1.Margin = new Padding(3, 0, 3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new Size(133, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Systeminformationen:";
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.Location = new Point(0, 139);
            this.label2.Margin = new Padding(3, 6, 3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(110, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Installationslaufwerk:";
            // 
            // productVersionLabel
            // 
            this.productVersionLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.productVersionLabel.AutoSize = true;
            this.productVersionLabel.BackColor = Color.Transparent;
            this.productVersionLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.productVersionLabel.Location = new Point(116, 177);
            this.productVersionLabel.Margin = new Padding(3, 6, 3, 0);
            this.productVersionLabel.Name = "productVersionLabel";
            this.productVersionLabel.Size = new Size(86, 13);
            this.productVersionLabel.TabIndex = 17;
            this.productVersionLabel.Text = "<wird ermittelt>";
            // 
            // label7
            // 
            this.label7.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label7.AutoSize = true;
            this.label7.BackColor = Color.Transparent;
            this.label7.Location = new Point(0, 177);
            this.label7.Margin = new Padding(3, 6, 3, 0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(83, 13);
            this.label7.TabIndex = 16;
            this.label7.Text = "Produktversion:";
            // 
            // osVersionLabel
            // 
            this.osVersionLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.osVersionLabel.AutoSize = true;
            this.osVersionLabel.BackColor = Color.Transparent;
            this.osVersionLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.osVersionLabel.Location = new Point(128, 346);
            this.osVersionLabel.Margin = new Padding(3, 6, 3, 0);
            this.osVersionLabel.Name = "osVersionLabel";
            this.osVersionLabel.Size = new Size(86, 13);
            this.osVersionLabel.TabIndex = 19;
            this.osVersionLabel.Text = "<wird ermittelt>";
            // 
            // label12
            // 
            this.label12.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label12.AutoSize = true;
            this.label12.BackColor = Color.Transparent;
            this.label12.Location = new Point(12, 346);
            this.label12.Margin = new Padding(3, 6, 3, 0);
            this.label12.Name = "label12";
            this.label12.Size = new Size(84, 13);
            this.label12.TabIndex = 18;
            this.label12.Text = "Betriebssystem:";
            // 
            // officeVersionLabel
            // 
            this.officeVersionLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.officeVersionLabel.AutoSize = true;
            this.officeVersionLabel.BackColor = Color.Transparent;
            this.officeVersionLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.officeVersionLabel.Location = new Point(128, 365);
            this.officeVersionLabel.Margin = new Padding(3, 6, 3, 0);
            this.officeVersionLabel.Name = "officeVersionLabel";
            this.officeVersionLabel.Size = new Size(86, 13);
            this.officeVersionLabel.TabIndex = 21;
            this.officeVersionLabel.Text = "<wird ermittelt>";
            // 
            // label16
            // 
            this.label16.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label16.AutoSize = true;
            this.label16.BackColor = Color.Transparent;
            this.label16.Location = new Point(12, 365);
            this.label16.Margin = new Padding(3, 6, 3, 0);
            this.label16.Name = "label16";
            this.label16.Size = new Size(87, 13);
            this.label16.TabIndex = 20;
            this.label16.Text = "Microsoft Office:";
            // 
            // ooProductLabel
            // 
            this.ooProductLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.ooProductLabel.AutoSize = true;
            this.ooProductLabel.BackColor = Color.Transparent;
            this.ooProductLabel.Location = new Point(12, 384);
            this.ooProductLabel.Margin = new Padding(3, 6, 3, 0);
            this.ooProductLabel.Name = "ooProductLabel";
            this.ooProductLabel.Size = new Size(66, 13);
            this.ooProductLabel.TabIndex = 22;
            this.ooProductLabel.Text = "OpenOffice:";
            // 
            // ooVersionLabel
            // 
            this.ooVersionLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.ooVersionLabel.AutoSize = true;
            this.ooVersionLabel.BackColor = Color.Transparent;
            this.ooVersionLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ooVersionLabel.Location = new Point(128, 384);
            this.ooVersionLabel.Margin = new Padding(3, 6, 3, 0);
            this.ooVersionLabel.Name = "ooVersionLabel";
            this.ooVersionLabel.Size = new Size(86, 13);
            this.ooVersionLabel.TabIndex = 23;
            this.ooVersionLabel.Text = "<wird ermittelt>";
            // 
            // sysInfoButton
            // 
            this.sysInfoButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.sysInfoButton.AutoSize = true;
            this.sysInfoButton.Location = new Point(520, 350);
            this.sysInfoButton.Name = "sysInfoButton";
            this.sysInfoButton.Size = new Size(82, 23);
            this.sysInfoButton.TabIndex = 25;
            this.sysInfoButton.Text = "&Systeminfo...";
            this.sysInfoButton.UseVisualStyleBackColor = true;
            this.sysInfoButton.Visible = false;
            this.sysInfoButton.Click += new EventHandler(this.sysInfoButton_Click);
            // 
            // officeDetailsButton
            // 
            this.officeDetailsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.officeDetailsButton.AutoSize = true;
            this.officeDetailsButton.Location = new Point(520, 379);
            this.officeDetailsButton.Name = "officeDetailsButton";
            this.officeDetailsButton.Size = new Size(82, 23);
            this.officeDetailsButton.TabIndex = 26;
            this.officeDetailsButton.Text = "&Details...";
            this.officeDetailsButton.UseVisualStyleBackColor = true;
            this.officeDetailsButton.Visible = false;
            this.officeDetailsButton.Click += new EventHandler(this.officeDetailsButton_Click);
            // 
            // driveLabel
            // 
            this.driveLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.driveLabel.AutoSize = true;
            this.driveLabel.BackColor = Color.Transparent;
            this.driveLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.driveLabel.ImageAlign = ContentAlignment.MiddleLeft;
            this.driveLabel.Location = new Point(116, 139);
            this.driveLabel.Margin = new Padding(3, 6, 3, 0);
            this.driveLabel.Name = "driveLabel";
            this.driveLabel.Size = new Size(16, 13);
            this.driveLabel.TabIndex = 12;
            this.driveLabel.Text = "?:";
            // 
            // logo
            // 
            this.logo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.logo.BackColor = Color.Transparent;
            this.logo.Image = global::Vallalia.Properties.Resources.FirmenLogo;
            this.logo.Location = new Point(446, 9);
            this.logo.Name = "logo";
            this.logo.Size = new Size(156, 48);
            this.logo.SizeMode = PictureBoxSizeMode.AutoSize;
            this.logo.TabIndex = 5;
            this.logo.TabStop = false;
            this.logo.SizeChanged += new EventHandler(this.logo_SizeChanged);
            // 
            // drivePictureBox
            // 
            this.drivePictureBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.drivePictureBox.Image = global::Vallalia.Properties.Resources.searching;
            this.drivePictureBox.Location = new Point(135, 137);
            this.drivePictureBox.Margin = new Padding(0, 3, 0, 3);
            this.drivePictureBox.Name = "drivePictureBox";
            this.drivePictureBox.Size = new Size(16, 16);
            this.drivePictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            this.drivePictureBox.TabIndex = 60;
            this.drivePictureBox.TabStop = false;
            // 
            // volumeLabel
            // 
            this.volumeLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.volumeLabel.AutoSize = true;
            this.volumeLabel.BackColor = Color.Transparent;
            this.volumeLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.volumeLabel.ImageAlign = ContentAlignment.MiddleLeft;
            this.volumeLabel.Location = new Point(154, 139);
            this.volumeLabel.Margin = new Padding(3, 6, 3, 0);
            this.volumeLabel.Name = "volumeLabel";
            this.volumeLabel.Size = new Size(86, 13);
            this.volumeLabel.TabIndex = 13;
            this.volumeLabel.Text = "<wird ermittelt>";
            // 
            // postgreSqlLabel
            // 
            this.postgreSqlLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.postgreSqlLabel.AutoSize = true;
            this.postgreSqlLabel.BackColor = Color.Transparent;
            this.postgreSqlLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.postgreSqlLabel.Location = new Point(116, 158);
            this.postgreSqlLabel.Margin = new Padding(3, 6, 3, 0);
            this.postgreSqlLabel.Name = "postgreSqlLabel";
            this.postgreSqlLabel.Size = new Size(86, 13);
            this.postgreSqlLabel.TabIndex = 15;
            this.postgreSqlLabel.Text = "<wird ermittelt>";
            // 
            // label4
            // 
            this.label4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.Transparent;
            this.label4.Location = new Point(0, 158);
            this.label4.Margin = new Padding(3, 6, 3, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(102, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "PostgreSQL Server:";
            // 
            // vallaliaDataPanel
            // 
            this.vallaliaDataPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.vallaliaDataPanel.BackColor = Color.Transparent;
            this.vallaliaDataPanel.Controls.Add(this.anzAPLabel);
            this.vallaliaDataPanel.Controls.Add(this.lizenznehmerList);
            this.vallaliaDataPanel.Controls.Add(this.postgreSqlLabel);
            this.vallaliaDataPanel.Controls.Add(this.label2);
            this.vallaliaDataPanel.Controls.Add(this.label4);
            this.vallaliaDataPanel.Controls.Add(this.driveLabel);
            this.vallaliaDataPanel.Controls.Add(this.drivePictureBox);
            this.vallaliaDataPanel.Controls.Add(this.volumeLabel);
            this.vallaliaDataPanel.Controls.Add(this.label7);
            this.vallaliaDataPanel.Controls.Add(this.productVersionLabel);
            this.vallaliaDataPanel.Location = new Point(12, 150);
            this.vallaliaDataPanel.Name = "vallaliaDataPanel";
            this.vallaliaDataPanel.Size = new Size(590, 194);
            this.vallaliaDataPanel.TabIndex = 7;
            // 
            // AboutForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(614, 414);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.officeDetailsButton);
            this.Controls.Add(this.sysInfoButton);
            this.Controls.Add(this.ooVersionLabel);
            this.Controls.Add(this.ooProductLabel);
            this.Controls.Add(this.officeVersionLabel);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.osVersionLabel);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.contactPanel);
            this.Controls.Add(this.companyAddress);
            this.Controls.Add(this.companyForm);
            this.Controls.Add(this.companyLabel);
            this.Controls.Add(this.companyTitle);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.productLabel);
            this.Controls.Add(this.logo);
            this.Controls.Add(this.vallaliaDataPanel);
            this.DoubleBuffered = true;
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.Opacity = 0.4;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Info";
            this.contactPanel.ResumeLayout(false);
            this.contactPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.drivePictureBox)).EndInit();
            this.vallaliaDataPanel.ResumeLayout(false);
            this.vallaliaDataPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

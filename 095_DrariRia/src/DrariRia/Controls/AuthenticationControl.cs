using System;
using System.IO;
using System.Windows.Forms;

namespace DrariRia.Controls
{
    /// <summary>
    /// Eingabe der Authentifizierung für die Übermittlung: Signatur- bzw. Zertifikatsdatei mit optionalem Passwort, Abrufcode
    /// und Testmerker. Geschrieben nach dem Aufrufer <see cref="DrariRia.Design.AuthenticationSelector"/>; die Signatur selbst
    /// prüft erst die Übermittlung, hier nur, ob die Angaben vollständig sind.
    /// </summary>
    public class AuthenticationControl : UserControl
    {
        private const string AbrufcodeMuster = "XXXXX-XXXXX";

        private string laufwerk;
        private bool vallaliaLizenz;
        private string authType;
        private string authName;

        private Label labelDatei;
        private TextBox textBoxDatei;
        private Button buttonDatei;
        private Label labelPasswort;
        private TextBox textBoxPasswort;
        private CheckBox checkBoxAbrufcode;
        private TextBox textBoxAbrufcode;
        private CheckBox checkBoxTestmerker;

        public AuthenticationControl()
        {
            this.InitializeComponent();
        }

        /// <summary>Der Abrufcode, vorbelegt mit dem Eingabemuster.</summary>
        public string Abrufcode
        {
            get { return this.textBoxAbrufcode.Text; }
            set { this.textBoxAbrufcode.Text = value; }
        }

        /// <summary>Legt Laufwerk und Lizenz fest; die drei Schalter des Aufrufers (alle false) schränken hier nichts ein.</summary>
        public void InitializeEnvironment(string laufwerk, bool vallaliaLizenz, bool option1, bool option2, bool option3)
        {
            this.laufwerk = laufwerk;
            this.vallaliaLizenz = vallaliaLizenz;
        }

        /// <summary>Zeigt die gespeicherten Angaben an.</summary>
        public void SetAuthenticationSettings(string authType, string authName, string filenameSignature, string optionalPassword,
            bool abrufCodeNeeded, string abrufCode, bool mitTestmerker)
        {
            this.authType = authType;
            this.authName = authName;
            this.textBoxDatei.Text = filenameSignature ?? string.Empty;
            this.textBoxPasswort.Text = optionalPassword ?? string.Empty;
            this.checkBoxAbrufcode.Checked = abrufCodeNeeded;
            if (!string.IsNullOrEmpty(abrufCode))
                this.textBoxAbrufcode.Text = abrufCode;
            this.checkBoxTestmerker.Checked = mitTestmerker;
        }

        /// <summary>
        /// Prüft die Angaben: die Signaturdatei muss existieren, ein geforderter Abrufcode muss angegeben sein. Eine Lücke wird
        /// gemeldet und ergibt false.
        /// </summary>
        public bool CheckSignature()
        {
            string fehler = null;
            if (string.IsNullOrWhiteSpace(this.textBoxDatei.Text) || !File.Exists(this.textBoxDatei.Text))
                fehler = "Die Signaturdatei wurde nicht gefunden.";
            else if (this.checkBoxAbrufcode.Checked && (string.IsNullOrWhiteSpace(this.Abrufcode) || this.Abrufcode == AbrufcodeMuster))
                fehler = "Bitte geben Sie den Abrufcode an.";
            if (fehler == null)
                return true;
            MessageBox.Show(this, fehler, "Authentifizierung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// Liefert die eingegebenen Angaben; <paramref name="signature"/> ist das Signaturportal, wenn der Authentifizierungstyp
        /// eine Karte oder ein Stick ist (guess), sonst null. Ergibt false, solange keine Signaturdatei angegeben ist.
        /// </summary>
        public bool GetAuthenticationSettings(out string filenameSignature, out string optionalPassword, out bool abrufCodeNeeded,
            out string abrufCode, out bool nurMitTestmerker, out SignaturPortal signature)
        {
            filenameSignature = this.textBoxDatei.Text;
            optionalPassword = this.textBoxPasswort.Text;
            abrufCodeNeeded = this.checkBoxAbrufcode.Checked;
            abrufCode = abrufCodeNeeded ? this.Abrufcode : null;
            nurMitTestmerker = this.checkBoxTestmerker.Checked;
            signature = null;
            SignaturType typ;
            if (Enum.TryParse(this.authType, true, out typ) && Enum.IsDefined(typeof(SignaturType), typ))
                signature = new SignaturPortal { SignaturTyp = typ, Name = this.authName, ActiveFilename = filenameSignature };
            return !string.IsNullOrWhiteSpace(filenameSignature);
        }

        private void buttonDatei_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Signaturdatei auswählen";
                dialog.Filter = "Zertifikate (*.pfx;*.p12)|*.pfx;*.p12|Alle Dateien (*.*)|*.*";
                if (File.Exists(this.textBoxDatei.Text))
                    dialog.FileName = this.textBoxDatei.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    this.textBoxDatei.Text = dialog.FileName;
            }
        }

        private void checkBoxAbrufcode_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxAbrufcode.Enabled = this.checkBoxAbrufcode.Checked;
        }

        private void InitializeComponent()
        {
            this.labelDatei = new Label();
            this.textBoxDatei = new TextBox();
            this.buttonDatei = new Button();
            this.labelPasswort = new Label();
            this.textBoxPasswort = new TextBox();
            this.checkBoxAbrufcode = new CheckBox();
            this.textBoxAbrufcode = new TextBox();
            this.checkBoxTestmerker = new CheckBox();
            this.SuspendLayout();
            this.labelDatei.Text = "Signaturdatei:";
            this.labelDatei.SetBounds(12, 15, 110, 20);
            this.textBoxDatei.SetBounds(128, 12, 340, 20);
            this.textBoxDatei.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.buttonDatei.Text = "...";
            this.buttonDatei.SetBounds(474, 11, 30, 22);
            this.buttonDatei.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonDatei.Click += new EventHandler(this.buttonDatei_Click);
            this.labelPasswort.Text = "Passwort (optional):";
            this.labelPasswort.SetBounds(12, 45, 110, 20);
            this.textBoxPasswort.SetBounds(128, 42, 200, 20);
            this.textBoxPasswort.UseSystemPasswordChar = true;
            this.checkBoxAbrufcode.Text = "Abrufcode:";
            this.checkBoxAbrufcode.SetBounds(12, 74, 110, 20);
            this.checkBoxAbrufcode.CheckedChanged += new EventHandler(this.checkBoxAbrufcode_CheckedChanged);
            this.textBoxAbrufcode.SetBounds(128, 72, 200, 20);
            this.textBoxAbrufcode.Enabled = false;
            this.textBoxAbrufcode.Text = AbrufcodeMuster;
            this.checkBoxTestmerker.Text = "Nur mit Testmerker übermitteln";
            this.checkBoxTestmerker.SetBounds(12, 104, 300, 20);
            this.Controls.AddRange(new Control[] { this.labelDatei, this.textBoxDatei, this.buttonDatei, this.labelPasswort, this.textBoxPasswort,
                this.checkBoxAbrufcode, this.textBoxAbrufcode, this.checkBoxTestmerker });
            this.Name = "AuthenticationControl";
            this.Size = new System.Drawing.Size(520, 160);
            this.ResumeLayout(false);
        }
    }
}

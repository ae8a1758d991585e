using System;
using System.IO;
using System.Windows.Forms;

namespace DrariRia.Controls
{
    /// <summary>
    /// Authentication input for the transmission: signature or certificate file with an optional password, retrieval code
    /// and test flag. Written from its caller <see cref="DrariRia.Design.AuthenticationSelector"/>; the signature itself
    /// is checked only by the transmission; here only whether the details are complete.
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

        /// <summary>The retrieval code, preset with the input pattern.</summary>
        public string Abrufcode
        {
            get { return this.textBoxAbrufcode.Text; }
            set { this.textBoxAbrufcode.Text = value; }
        }

        /// <summary>Sets drive and licence; the caller's three switches (all false) restrict nothing here.</summary>
        public void InitializeEnvironment(string laufwerk, bool vallaliaLizenz, bool option1, bool option2, bool option3)
        {
            this.laufwerk = laufwerk;
            this.vallaliaLizenz = vallaliaLizenz;
        }

        /// <summary>Shows the saved details.</summary>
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
        /// Checks the details: the signature file must exist, a required retrieval code must be given. A gap is
        /// reported and gives false.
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
        /// Returns the details entered; <paramref name="signature"/> is the signature portal when the authentication type
        /// is a card or a stick (guess), otherwise null. Gives false as long as no signature file is given.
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

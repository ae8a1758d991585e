/*
 * A modal dialog that hosts an authentication control and passes settings in and out of it. The
 * second constructor stores the caller's values, OnShown hands them to the control once the form
 * is visible, and the OK button closes the form with DialogResult.OK only when the control's
 * signature check passes. After the dialog closes, GetAuthItem reads the settings back from the
 * control, including any edits the user made.
 */
using System;
using System.Windows.Forms;

namespace DrariRia.Design
{

    /// <summary>
    /// Summary description for AuthenticationSelector.
    /// </summary>
    public partial class AuthenticationSelector : Form
    {
        /// <summary>
        /// These hold the constructor arguments unchanged until OnShown; with the default
        /// constructor they stay null or false and are passed on that way.
        /// </summary>
        private readonly string vallaliaLw;
        private readonly bool vallaliaLizenz;
        private readonly string authType;
        private readonly string authName;
        private readonly string filenameSignature;
        private readonly string optionalPassword;
        private readonly bool abrufCodeNeeded;
        private readonly string abrufCode;
        private readonly bool mitTestmerker;

        /// <summary>
        /// Default Constructor 
        /// </summary>
        public AuthenticationSelector()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the default constructor, so the controls exist before any field is set;
        /// istVallalia is kept as vallaliaLizenz.
        /// </summary>
        public AuthenticationSelector(String vallaliaLw, bool istVallalia, String authType, String authName, String filenameSignature, String optionalPassword, bool abrufCodeNeeded, String abrufCode, bool mitTestmerker)
            : this()
        {
            this.vallaliaLw = vallaliaLw;
            this.vallaliaLizenz = istVallalia;
            this.authType = authType;
            this.authName = authName;
            this.filenameSignature = filenameSignature;
            this.optionalPassword = optionalPassword;
            this.abrufCodeNeeded = abrufCodeNeeded;
            this.abrufCode = abrufCode;
            this.mitTestmerker = mitTestmerker;
        }


        /// <summary>
        /// overwritten to initalize EnvironmentData
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // The environment is set up before the authentication settings are applied; the three
            // trailing flags are always false for this dialog.
            this.authenticationControl.InitializeEnvironment(this.vallaliaLw, this.vallaliaLizenz, false, false, false);
            this.authenticationControl.SetAuthenticationSettings(this.authType, this.authName, this.filenameSignature, this.optionalPassword, this.abrufCodeNeeded, this.abrufCode, this.mitTestmerker);

        }

        private void acceptButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A failed check returns without a DialogResult, so the dialog stays open; an
                // exception is shown and also leaves it open.
                if (!this.authenticationControl.CheckSignature())
                {
                    return;
                }
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Vallalia.Common.ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// get the filename for the authentication
        /// </summary>
        public bool GetAuthItem(out String filenameSignature, out String optionalPassword, out bool abrufCodeNeeded, out String abrufCode, out bool nurMitTestmerker, out SignaturPortal signature)
        {
            // The bool and every out value come straight from the control, so they reflect what
            // the user changed in the dialog.
            return this.authenticationControl.GetAuthenticationSettings(out filenameSignature, out optionalPassword, out abrufCodeNeeded, out abrufCode, out nurMitTestmerker, out signature);
        }
    };
}

namespace Vallalia.Portal.Proxy
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public partial class ProxySettings : Form
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true, if managed resources should
        /// be discarded; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProxySettings));
            this.cbUseProxy = new CheckBox();
            this.grpProxy = new GroupBox();
            this.txtPassword = new TextBox();
            this.txtUsername = new TextBox();
            this.label6 = new Label();
            this.label5 = new Label();
            this.cbUsePassword = new CheckBox();
            this.label4 = new Label();
            this.txtPort = new TextBox();
            this.txtServer = new TextBox();
            this.label3 = new Label();
            this.cbUseIESettings = new CheckBox();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.grpProxy.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbUseProxy
            // 
            resources.ApplyResources(this.cbUseProxy, "cbUseProxy");
            this.cbUseProxy.Name = "cbUseProxy";
            this.cbUseProxy.UseVisualStyleBackColor = true;
            this.cbUseProxy.CheckedChanged += new System.EventHandler(this.cbUseProxy_CheckedChanged);
            // 
            // grpProxy
            // 
            resources.ApplyResources(this.grpProxy, "grpProxy");
            this.grpProxy.Controls.Add(this.txtPassword);
            this.grpProxy.Controls.Add(this.txtUsername);
            this.grpProxy.Controls.Add(this.label6);
            this.grpProxy.Controls.Add(this.label5);
            this.grpProxy.Controls.Add(this.cbUsePassword);
            this.grpProxy.Controls.Add(this.label4);
            this.grpProxy.Controls.Add(this.txtPort);
            this.grpProxy.Controls.Add(this.txtServer);
            this.grpProxy.Controls.Add(this.label3);
            this.grpProxy.Controls.Add(this.cbUseIESettings);
            this.grpProxy.Name = "grpProxy";
            this.grpProxy.TabStop = false;
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            // 
            // txtUsername
            // 
            resources.ApplyResources(this.txtUsername, "txtUsername");
            this.txtUsername.Name = "txtUsername";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cbUsePassword
            // 
            resources.ApplyResources(this.cbUsePassword, "cbUsePassword");
            this.cbUsePassword.Name = "cbUsePassword";
            this.cbUsePassword.UseVisualStyleBackColor = true;
            this.cbUsePassword.CheckedChanged += new System.EventHandler(this.cbUsePassword_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtPort
            // 
            resources.ApplyResources(this.txtPort, "txtPort");
            this.txtPort.Name = "txtPort";
            // 
            // txtServer
            // 
            resources.ApplyResources(this.txtServer, "txtServer");
            this.txtServer.Name = "txtServer";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cbUseIESettings
            // 
            resources.ApplyResources(this.cbUseIESettings, "cbUseIESettings");
            this.cbUseIESettings.Name = "cbUseIESettings";
            this.cbUseIESettings.UseVisualStyleBackColor = true;
            this.cbUseIESettings.CheckedChanged += new System.EventHandler(this.cbUseIESettings_CheckedChanged);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // ProxySettings
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.cbUseProxy);
            this.Controls.Add(this.grpProxy);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProxySettings";
            this.grpProxy.ResumeLayout(false);
            this.grpProxy.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components;
        private CheckBox cbUseProxy;
        private GroupBox grpProxy;
        private TextBox txtPassword;
        private TextBox txtUsername;
        private Label label6;
        private Label label5;
        private CheckBox cbUsePassword;
        private Label label4;
        private TextBox txtPort;
        private TextBox txtServer;
        private Label label3;
        private CheckBox cbUseIESettings;
        private Button btnCancel;
        private Button btnOk;

        #endregion
    }
}

#pragma warning disable 1591

namespace DrariRia.Design
{
    partial class AuthenticationSelector
    {
        /// <summary>
        /// List of Components created by the designer
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// This method cleanups everything up that is in use after end of the form
        /// </summary>
        /// <param name="disposing">true if managed rescources should be destroyed, otherwise false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Descibes the Design
        /// </summary>
        private void InitializeComponent()
        {
            this.authenticationControl = new DrariRia.Controls.AuthenticationControl();
            this.acceptButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // authenticationControl
            // 
            this.authenticationControl.Abrufcode = "XXXXX-XXXXX";
            this.authenticationControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.authenticationControl.Location = new System.Drawing.Point(0, 0);
            this.authenticationControl.MinimumSize = new System.Drawing.Size(520, 160);
            this.authenticationControl.Name = "authenticationControl";
            this.authenticationControl.Size = new System.Drawing.Size(548, 178);
            this.authenticationControl.TabIndex = 0;
            // 
            // acceptButton
            // 
            this.acceptButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.acceptButton.Location = new System.Drawing.Point(461, 184);
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.Size = new System.Drawing.Size(75, 23);
            this.acceptButton.TabIndex = 1;
            this.acceptButton.Text = "OK";
            this.acceptButton.UseVisualStyleBackColor = true;
            this.acceptButton.Click += new System.EventHandler(this.acceptButton_Click);
            // 
            // AuthenticationSelector
            // 
            this.AcceptButton = this.acceptButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(548, 219);
            this.Controls.Add(this.acceptButton);
            this.Controls.Add(this.authenticationControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AuthenticationSelector";
            this.Text = "AuthenticationSelector";
            this.ResumeLayout(false);
        }

        private DrariRia.Controls.AuthenticationControl authenticationControl;
        private System.Windows.Forms.Button acceptButton;

        #endregion
    }
}

#pragma warning restore 1591

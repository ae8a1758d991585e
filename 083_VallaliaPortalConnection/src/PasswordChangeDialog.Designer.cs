namespace Vallalia.Portal.Connection
{
	partial class PasswordChangeDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox curPwTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox newPwTextBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox newPwSecondTextBox;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.BindingSource bindingSource;
		private System.Windows.Forms.ErrorProvider errorProvider;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.curPwTextBox = new System.Windows.Forms.TextBox();
			this.bindingSource = new System.Windows.Forms.BindingSource( this.components );
			this.label2 = new System.Windows.Forms.Label();
			this.newPwTextBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.newPwSecondTextBox = new System.Windows.Forms.TextBox();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.errorProvider = new System.Windows.Forms.ErrorProvider( this.components );
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point( 12, 15 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 96, 13 );
			this.label1.TabIndex = 0;
			this.label1.Text = "Aktuelles Passwort";
			// 
			// curPwTextBox
			// 
			this.curPwTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "CurrentPassword", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged ) );
			this.errorProvider.SetIconAlignment( this.curPwTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft );
			this.curPwTextBox.Location = new System.Drawing.Point( 197, 12 );
			this.curPwTextBox.Name = "curPwTextBox";
			this.curPwTextBox.Size = new System.Drawing.Size( 100, 20 );
			this.curPwTextBox.TabIndex = 1;
			this.curPwTextBox.UseSystemPasswordChar = true;
			// 
			// bindingSource
			// 
			this.bindingSource.DataSource = typeof( Vallalia.Portal.Connection.PasswordChangeViewModel );
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point( 12, 41 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 84, 13 );
			this.label2.TabIndex = 2;
			this.label2.Text = "Neues Passwort";
			// 
			// newPwTextBox
			// 
			this.newPwTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "NewPassword1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged ) );
			this.errorProvider.SetIconAlignment( this.newPwTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft );
			this.newPwTextBox.Location = new System.Drawing.Point( 197, 38 );
			this.newPwTextBox.Name = "newPwTextBox";
			this.newPwTextBox.Size = new System.Drawing.Size( 100, 20 );
			this.newPwTextBox.TabIndex = 3;
			this.newPwTextBox.UseSystemPasswordChar = true;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point( 12, 67 );
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size( 164, 13 );
			this.label3.TabIndex = 4;
			this.label3.Text = "Neues Passwort erneut eingeben";
			// 
			// newPwSecondTextBox
			// 
			this.newPwSecondTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.bindingSource, "NewPassword2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged ) );
			this.errorProvider.SetIconAlignment( this.newPwSecondTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft );
			this.newPwSecondTextBox.Location = new System.Drawing.Point( 197, 64 );
			this.newPwSecondTextBox.Name = "newPwSecondTextBox";
			this.newPwSecondTextBox.Size = new System.Drawing.Size( 100, 20 );
			this.newPwSecondTextBox.TabIndex = 5;
			this.newPwSecondTextBox.UseSystemPasswordChar = true;
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point( 222, 102 );
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size( 75, 23 );
			this.cancelButton.TabIndex = 7;
			this.cancelButton.Text = "Abbrechen";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.Location = new System.Drawing.Point( 124, 102 );
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size( 89, 23 );
			this.okButton.TabIndex = 6;
			this.okButton.Text = "Übernehmen";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler( this.okButton_Click );
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			this.errorProvider.DataSource = this.bindingSource;
			// 
			// PasswordChangeDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 309, 137 );
			this.Controls.Add( this.okButton );
			this.Controls.Add( this.cancelButton );
			this.Controls.Add( this.newPwSecondTextBox );
			this.Controls.Add( this.label3 );
			this.Controls.Add( this.newPwTextBox );
			this.Controls.Add( this.label2 );
			this.Controls.Add( this.curPwTextBox );
			this.Controls.Add( this.label1 );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PasswordChangeDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Passwort ändern";
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		#endregion
	}
}

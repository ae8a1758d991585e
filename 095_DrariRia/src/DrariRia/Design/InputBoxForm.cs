/*
 * A small text input dialog whose behaviour the caller sets through two delegates: one validates
 * the text when OK is pressed, and one may rewrite the text when the text box loses focus. OK
 * closes with DialogResult.OK only if the validation delegate is absent or returns true. Return in
 * the text box moves focus to OK, which raises Leave and so runs the rewrite before the user
 * confirms.
 */
namespace DrariRia.Design
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	internal class InputBoxForm : Form
	{
		private readonly CheckTextBoxValueCallBack textBoxTextCallBack;
		private readonly LeaveTextBoxCallBack leaveTextBoxCallBack;
		private IContainer components;
		private TextBox textTxt;
		private Button abbrBn;
		private Button okBn;

		internal delegate bool CheckTextBoxValueCallBack(string text);
		internal delegate string LeaveTextBoxCallBack(string text);

		internal InputBoxForm(CheckTextBoxValueCallBack textBoxTextCallBack, LeaveTextBoxCallBack leaveTextBoxCallBack, int maxLength)
		{
			this.InitializeComponent();
			this.textBoxTextCallBack = textBoxTextCallBack;
			this.leaveTextBoxCallBack = leaveTextBoxCallBack;
			// A maxLength of zero or less keeps the text box's default limit.
			if (maxLength > 0)
			{
				this.textTxt.MaxLength = maxLength;
			}
		}

		public string TextBoxText
		{
			get
			{
				return this.textTxt.Text;
			}
			set
			{
				this.textTxt.Text = value;
			}
		}

		private void abbrBn_Click(object sender, System.EventArgs e)
		{
			// Closing a modal form this way leaves its DialogResult as Cancel.
			this.Close();
		}

		private void okBn_Click(object sender, System.EventArgs e)
		{
			if (this.textBoxTextCallBack != null
				&& !this.textBoxTextCallBack(this.TextBoxText))
			{
				// A rejected value keeps the dialog open with the text unchanged.
				return;
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void textTxt_Leave(object sender, System.EventArgs e)
		{
			if (this.leaveTextBoxCallBack != null)
			{
				// The text box takes whatever string the callback returns.
				this.textTxt.Text = this.leaveTextBoxCallBack(this.textTxt.Text);
			}
		}

		private void textTxt_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				this.okBn.Focus();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.textTxt = new TextBox();
			this.abbrBn = new Button();
			this.okBn = new Button();
			this.SuspendLayout();
			// 
			// textTxt
			// 
			this.textTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textTxt.Location = new System.Drawing.Point(12, 12);
			this.textTxt.Name = "textTxt";
			this.textTxt.Size = new System.Drawing.Size(336, 20);
			this.textTxt.TabIndex = 0;
			this.textTxt.KeyUp += new KeyEventHandler(this.textTxt_KeyUp);
			this.textTxt.Leave += new EventHandler(this.textTxt_Leave);
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.abbrBn.Location = new System.Drawing.Point(273, 38);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new System.Drawing.Size(75, 23);
			this.abbrBn.TabIndex = 2;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new EventHandler(this.abbrBn_Click);
			// 
			// okBn
			// 
			this.okBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.okBn.Location = new System.Drawing.Point(192, 38);
			this.okBn.Name = "okBn";
			this.okBn.Size = new System.Drawing.Size(75, 23);
			this.okBn.TabIndex = 1;
			this.okBn.Text = "OK";
			this.okBn.UseVisualStyleBackColor = true;
			this.okBn.Click += new EventHandler(this.okBn_Click);
			// 
			// InputBoxForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(360, 74);
			this.Controls.Add(this.okBn);
			this.Controls.Add(this.abbrBn);
			this.Controls.Add(this.textTxt);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InsertPosForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "InsertPosForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

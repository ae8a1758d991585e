/*
 * Dialog that shows a multiline text box preloaded with the given text. Its buttons close it with
 * OK or Cancel when shown through ShowDialog, after which callers read Txt and Changed.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.Common;
using System.Drawing;

namespace DrariRia.Design
{
	internal class TextEditForm : PositionedForm
	{
		private IContainer components = null;
		private TextBox TxtTb;
		private Button AbbrechenBn;
		private Button OkBn;
        private readonly string backupTxt;

        public TextEditForm(string headerTxt, string txt)
		{
			InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            Text = headerTxt;
            // Keeps the text as passed in, so Changed can compare against it.
            backupTxt = txt;
            TxtTb.Text = txt;
		}

        public string Txt
        {
            get
            {
                return TxtTb.Text;
            }
        }

        public bool Changed
        {
            get
            {
                // Plain string comparison. A null original counts as changed even if untouched,
                // because the text box reports null as an empty string.
                if (backupTxt != Txt)
                {
                    return true;
                }
                return false;
            }
        }

        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code für Windows Form-Designer 

		private void InitializeComponent()
		{
			this.TxtTb = new TextBox();
			this.AbbrechenBn = new Button();
			this.OkBn = new Button();
			base.SuspendLayout();
			// 
			// TxtTb
			// 
			this.TxtTb.AcceptsReturn = true;
			this.TxtTb.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
			this.TxtTb.Location = new Point(12, 12);
			this.TxtTb.Multiline = true;
			this.TxtTb.Name = "TxtTb";
			this.TxtTb.Size = new Size(330, 79);
			this.TxtTb.TabIndex = 0;
			// 
			// AbbrechenBn
			// 
			this.AbbrechenBn.Anchor = ((AnchorStyles) (AnchorStyles.Bottom | AnchorStyles.Right));
			this.AbbrechenBn.DialogResult = DialogResult.Cancel;
			this.AbbrechenBn.Location = new Point(265, 97);
			this.AbbrechenBn.Name = "AbbrechenBn";
			this.AbbrechenBn.Size = new Size(77, 23);
			this.AbbrechenBn.TabIndex = 2;
			this.AbbrechenBn.Text = "Abbrechen";
			this.AbbrechenBn.UseVisualStyleBackColor = true;
			// 
			// OkBn
			// 
			this.OkBn.Anchor = ((AnchorStyles) (AnchorStyles.Bottom | AnchorStyles.Right));
			this.OkBn.DialogResult = DialogResult.OK;
			this.OkBn.Location = new Point(182, 97);
			this.OkBn.Name = "OkBn";
			this.OkBn.Size = new Size(77, 23);
			this.OkBn.TabIndex = 1;
			this.OkBn.Text = "Übernehmen";
			this.OkBn.UseVisualStyleBackColor = true;
			// 
			// TextEditForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.AbbrechenBn;
			this.ClientSize = new Size(354, 132);
			this.Controls.Add(this.OkBn);
			this.Controls.Add(this.AbbrechenBn);
			this.Controls.Add(this.TxtTb);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(370, 170);
			this.Name = "TextEditForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "TextEdit";
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		#endregion
	}
}

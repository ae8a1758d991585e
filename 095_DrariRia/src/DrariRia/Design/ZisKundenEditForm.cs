/*
 * Hosts a single edit control for one person. The constructor checks the person id and laufwerk
 * and initializes the control with laufwerk. OnShown then loads that person into the control
 * asynchronously.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;
using DrariRia.Controls.Edit;

namespace DrariRia.Design
{
    public sealed class ZisKundenEditForm : PositionedForm
    {
        private readonly string _laufwerk;
        private readonly long _personId;

        private IContainer components;
        private EditKundeninfoPersonExControl editKundeninfoPersonExControl;

        public ZisKundenEditForm(string laufwerk, long personId) : 
            base()
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;

            if (personId <= 0L)
            {
                throw new ArgumentOutOfRangeException("personId");
            }

            _laufwerk = laufwerk ?? throw new ArgumentNullException("laufwerk");
            _personId = personId;

            editKundeninfoPersonExControl.Initialize(laufwerk);
        }

        /// <summary>
        /// Being async void, the form appears before DisplayAsync finishes, and an exception from
        /// it does not reach the code that showed the form.
        /// </summary>
        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);

            await editKundeninfoPersonExControl.DisplayAsync(_personId);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.editKundeninfoPersonExControl = new EditKundeninfoPersonExControl();
            this.SuspendLayout();
            // 
            // editKundeninfoPersonExControl
            // 
            this.editKundeninfoPersonExControl.Dock = DockStyle.Fill;
            this.editKundeninfoPersonExControl.Location = new Point(0, 0);
            this.editKundeninfoPersonExControl.MinimumSize = new Size(750, 450);
            this.editKundeninfoPersonExControl.Name = "editKundeninfoPersonExControl";
            this.editKundeninfoPersonExControl.Size = new Size(820, 473);
            this.editKundeninfoPersonExControl.TabIndex = 0;
            // 
            // ZisKundenEditForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(820, 473);
            this.Controls.Add(this.editKundeninfoPersonExControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(800, 500);
            this.Name = "ZisKundenEditForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ZIS";
            this.ResumeLayout(false);
        }
    }
}

/*
 * Lets a user edit a Gueltigkeit object through data binding: one BindingSource feeds every
 * control, with the two radio buttons bound to Unrestricted and Restricted, the text boxes bound
 * to Von and Bis, and an ErrorProvider reading errors from the same source. Assigning the
 * Gueltigkeit property retargets that source, and checking the restricted option moves focus to
 * the Von box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Framework;
using Vallalia.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using Vallalia.ComponentModel.Design;
using System.Security.Permissions;
using Vallalia.Security.Permissions;
using Vallalia.Security.Authorization;
using Vallalia.Basis.Security;
using Vallalia;

namespace Vallalia.ComponentModel.Design
{
    /// <summary>
    /// Dialogfeld zum Bearbeiten der GültigkeitsAngabe
    /// </summary>
    internal class GueltigkeitControl : UserControl
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="Vallalia.ComponentModel.Design.GueltigkeitControl"/> Klasse.
        /// </summary>
        public GueltigkeitControl()
        {
            InitializeComponent();
        }

        private Gueltigkeit gueltigkeit;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Gueltigkeit Gueltigkeit
        {
            get { return gueltigkeit; }
            set
            {
                // A null value binds the source to the type itself, as InitializeComponent does,
                // so the bound controls keep their property schema while no object is being
                // edited.
                if (value == null)
                {
                    bindingSource.DataSource = typeof(Gueltigkeit);
                }
                else
                {
                    bindingSource.DataSource = value;
                }

                // Stored after rebinding; the getter returns exactly this value, null included.
                gueltigkeit = value;
            }
        }

        private void einRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Moves the cursor to the start value so the user can type it at once after choosing a
            // restricted validity.
            if (einRadioButton.Checked) { vonTextBox.Focus(); }
        }

        private IContainer components;
        private RadioButton unRadioButton;
        private Label label2;
        private RadioButton einRadioButton;
        private BindingSource bindingSource;
        private TextBox vonTextBox;
        private TextBox bisTextBox;
        private ErrorProvider errorProvider1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.unRadioButton = new RadioButton();
            this.bindingSource = new BindingSource(this.components);
            this.label2 = new Label();
            this.einRadioButton = new RadioButton();
            this.vonTextBox = new TextBox();
            this.bisTextBox = new TextBox();
            this.errorProvider1 = new ErrorProvider(this.components);
            ((ISupportInitialize)(this.bindingSource)).BeginInit();
            ((ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // unRadioButton
            // 
            this.unRadioButton.AutoSize = true;
            this.unRadioButton.Checked = true;
            this.unRadioButton.DataBindings.Add(new Binding("Checked", this.bindingSource, "Unrestricted", true, DataSourceUpdateMode.OnPropertyChanged));
            this.unRadioButton.Location = new Point(3, 3);
            this.unRadioButton.Name = "unRadioButton";
            this.unRadioButton.Size = new Size(132, 17);
            this.unRadioButton.TabIndex = 0;
            this.unRadioButton.TabStop = true;
            this.unRadioButton.Text = "&uneingeschränkt gültig";
            this.unRadioButton.UseVisualStyleBackColor = true;
            // 
            // bindingSource
            // 
            this.bindingSource.AllowNew = false;
            this.bindingSource.DataSource = typeof(Gueltigkeit);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(241, 31);
            this.label2.Name = "label2";
            this.label2.Size = new Size(23, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "&bis:";
            // 
            // einRadioButton
            // 
            this.einRadioButton.AutoSize = true;
            this.einRadioButton.DataBindings.Add(new Binding("Checked", this.bindingSource, "Restricted", true, DataSourceUpdateMode.OnPropertyChanged));
            this.einRadioButton.Location = new Point(3, 29);
            this.einRadioButton.Margin = new Padding(6);
            this.einRadioButton.Name = "einRadioButton";
            this.einRadioButton.Size = new Size(163, 17);
            this.einRadioButton.TabIndex = 1;
            this.einRadioButton.Text = "eingeschränkte Gültigkeit &ab:";
            this.einRadioButton.UseVisualStyleBackColor = true;
            this.einRadioButton.CheckedChanged += new EventHandler(this.einRadioButton_CheckedChanged);
            // 
            // vonTextBox
            // 
            this.vonTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "Von", true));
            this.vonTextBox.Location = new Point(172, 28);
            this.vonTextBox.Margin = new Padding(0, 3, 3, 3);
            this.vonTextBox.Name = "vonTextBox";
            this.vonTextBox.Size = new Size(63, 20);
            this.vonTextBox.TabIndex = 2;
            // 
            // bisTextBox
            // 
            this.bisTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "Bis", true));
            this.bisTextBox.Location = new Point(270, 28);
            this.bisTextBox.Name = "bisTextBox";
            this.bisTextBox.Size = new Size(63, 20);
            this.bisTextBox.TabIndex = 4;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            this.errorProvider1.DataSource = this.bindingSource;
            // 
            // GueltigkeitControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.bisTextBox);
            this.Controls.Add(this.vonTextBox);
            this.Controls.Add(this.unRadioButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.einRadioButton);
            this.Name = "GueltigkeitControl";
            this.Size = new Size(336, 52);
            ((ISupportInitialize)(this.bindingSource)).EndInit();
            ((ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * A modal WinForms dialog that asks which client type a client should be converted to. Two radio
 * buttons and the accept button are data-bound to a nested view model. The view model's Typ setter
 * reports every derived flag as changed, so the bindings refresh together: one radio button is
 * checked, and the button is enabled only once a real type is chosen. The click handler sets
 * DialogResult to OK, after which callers read Typ.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;



namespace DrariRia.Import
{
    internal sealed class MandantentypSelectionDialog : Form
    {
        private IContainer components;
        private Label labelUebernehmenAls;
        private RadioButton unternehmenTypRadioButton;
        private RadioButton einzelunternehmenRadioButton;
        private Button buttonUebernehmen;
        private Label label1;
        private BindingSource bindingSource;

        public MandantentypSelectionDialog()
        {
            this.InitializeComponent();
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;

            // Replaces the design-time typeof DataSource with a live instance that the bindings
            // read and write. Without it, the cast in Typ yields null and Typ always returns
            // Keine.
            this.bindingSource.DataSource = new MandantentypSelectionViewModel();
        }

        /// <summary>
        /// Der Typ, in den man den Mandanten umwandelt.
        /// </summary>
        public Mandantentyp Typ
        {
            get
            {
                MandantentypSelectionViewModel viewModel = this.bindingSource.DataSource as MandantentypSelectionViewModel;

                // If the view model is missing or nothing has been chosen yet (Typ is null), the
                // dialog reports Keine instead of throwing.
                if (viewModel != null && viewModel.Typ.HasValue == true)
                {
                    return viewModel.Typ.Value;
                }

                return Mandantentyp.Keine;
            }
        }

        private void buttonUebernehmen_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a form shown with ShowDialog closes it. The button can only
            // be clicked while IsSomethingSelected is true.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            // The container owns the binding source, so disposing it also releases that source.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MandantentypSelectionDialog));
            this.bindingSource = new BindingSource(this.components);
            this.labelUebernehmenAls = new Label();
            this.unternehmenTypRadioButton = new RadioButton();
            this.einzelunternehmenRadioButton = new RadioButton();
            this.buttonUebernehmen = new Button();
            this.label1 = new Label();
            ((ISupportInitialize)this.bindingSource).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(MandantentypSelectionViewModel);
            // 
            // labelUebernehmenAls
            // 
            this.labelUebernehmenAls.AutoSize = true;
            this.labelUebernehmenAls.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.labelUebernehmenAls.Location = new System.Drawing.Point(12, 85);
            this.labelUebernehmenAls.Name = "labelUebernehmenAls";
            this.labelUebernehmenAls.Size = new System.Drawing.Size(91, 13);
            this.labelUebernehmenAls.TabIndex = 13;
            this.labelUebernehmenAls.Text = "Mandantentyp:";
            // 
            // unternehmenTypRadioButton
            // 
            this.unternehmenTypRadioButton.AutoSize = true;
            this.unternehmenTypRadioButton.DataBindings.Add(new Binding("Checked", this.bindingSource, "IsUnternehmenSelected", true, DataSourceUpdateMode.OnPropertyChanged));
            this.unternehmenTypRadioButton.Location = new System.Drawing.Point(120, 83);
            this.unternehmenTypRadioButton.Name = "unternehmenTypRadioButton";
            this.unternehmenTypRadioButton.Size = new System.Drawing.Size(89, 17);
            this.unternehmenTypRadioButton.TabIndex = 11;
            this.unternehmenTypRadioButton.Text = "Unternehmen";
            this.unternehmenTypRadioButton.UseVisualStyleBackColor = true;
            // 
            // einzelunternehmenRadioButton
            // 
            this.einzelunternehmenRadioButton.AutoSize = true;
            this.einzelunternehmenRadioButton.DataBindings.Add(new Binding("Checked", this.bindingSource, "IsEinzelunternehmenSelected", true, DataSourceUpdateMode.OnPropertyChanged));
            this.einzelunternehmenRadioButton.Location = new System.Drawing.Point(120, 106);
            this.einzelunternehmenRadioButton.Name = "einzelunternehmenRadioButton";
            this.einzelunternehmenRadioButton.Size = new System.Drawing.Size(115, 17);
            this.einzelunternehmenRadioButton.TabIndex = 12;
            this.einzelunternehmenRadioButton.Text = "Einzelunternehmen";
            this.einzelunternehmenRadioButton.UseVisualStyleBackColor = true;
            // 
            // buttonUebernehmen
            // 
            this.buttonUebernehmen.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonUebernehmen.DataBindings.Add(new Binding("Enabled", this.bindingSource, "IsSomethingSelected", true, DataSourceUpdateMode.OnPropertyChanged));
            this.buttonUebernehmen.Location = new System.Drawing.Point(276, 144);
            this.buttonUebernehmen.Name = "buttonUebernehmen";
            this.buttonUebernehmen.Size = new System.Drawing.Size(84, 23);
            this.buttonUebernehmen.TabIndex = 14;
            this.buttonUebernehmen.Text = "Übernehmen";
            this.buttonUebernehmen.UseVisualStyleBackColor = true;
            this.buttonUebernehmen.Click += new EventHandler(this.buttonUebernehmen_Click);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(347, 71);
            this.label1.TabIndex = 15;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // MandantentypSelectionDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(372, 179);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonUebernehmen);
            this.Controls.Add(this.labelUebernehmenAls);
            this.Controls.Add(this.unternehmenTypRadioButton);
            this.Controls.Add(this.einzelunternehmenRadioButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MandantentypSelectionDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Mandantentypenauswahl";
            ((ISupportInitialize)this.bindingSource).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal class MandantentypSelectionViewModel : INotifyPropertyChanged
        {
            /// <summary>
            /// Der gewählte Mandantentyp.
            /// </summary>
            private Mandantentyp? _typ;

            internal MandantentypSelectionViewModel()
            {
            }

            /// <summary>
            /// Ruft ab oder legt fest, in welchen Mandantentyp man den Mandanten umwandelt.
            /// </summary>
            public Mandantentyp? Typ
            {
                get { return this._typ; }
                set
                {
                    // Returning on an unchanged value means a binding that writes back the same
                    // type raises no further notifications.
                    if (this._typ == value)
                    {
                        return;
                    }

                    this._typ = value;
                    this.OnPropertyChanged("Typ");

                    // Nach einer Änderung aller Optionen müssen alle Eigenschaften als geändert gemeldet werden.
                    this.OnPropertyChanged("IsPersonSelected");
                    this.OnPropertyChanged("IsUnternehmenSelected");
                    this.OnPropertyChanged("IsEinzelunternehmenSelected");
                    this.OnPropertyChanged("IsSomethingSelected");
                }
            }

            public bool IsPersonSelected
            {
                get { return this.Typ == Mandantentyp.Person; }
                set
                {
                    // False is ignored because an unchecked radio button must not clear the
                    // choice. Example: checking Einzelunternehmen sets Typ, and the resulting
                    // notifications make IsUnternehmenSelected read false, so the other button
                    // unchecks.
                    if (value == true)
                    {
                        this.Typ = Mandantentyp.Person;
                    }
                }
            }
            public bool IsUnternehmenSelected
            {
                get { return this.Typ == Mandantentyp.Unternehmen; }
                set
                {
                    if (value == true)
                    {
                        this.Typ = Mandantentyp.Unternehmen;
                    }
                }
            }

            public bool IsEinzelunternehmenSelected
            {
                get { return this.Typ == Mandantentyp.Einzelunternehmen; }
                set
                {
                    if (value == true)
                    {
                        this.Typ = Mandantentyp.Einzelunternehmen;
                    }
                }
            }

            public bool IsSomethingSelected
            {
                // Both null and Keine count as no selection, which keeps the accept button
                // disabled.
                get { return this.Typ.HasValue && this.Typ != Mandantentyp.Keine; }
            }

            /// <summary>
            /// Tritt ein, wenn sich der Wert einer Eigenschaft geändert hat.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Löst das <see cref="PropertyChanged"/>-Ereignis aus.
            /// </summary>
            /// <param name="propertyName">Der Name der geänderten Eigenschaft.</param>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                // The handler is copied to a local first, so unsubscribing between the null check
                // and the call cannot cause a null invocation.
                PropertyChangedEventHandler handler = this.PropertyChanged;

                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
}

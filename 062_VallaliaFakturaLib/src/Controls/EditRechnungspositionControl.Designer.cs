namespace Vallalia.FakturaLib.Controls
{
    internal partial class EditRechnungspositionControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.positionsbezeichnungLabel = new System.Windows.Forms.Label();
            this.rabattLabel = new System.Windows.Forms.Label();
            this.einzelpreisLabel = new System.Windows.Forms.Label();
            this.mengeLabel = new System.Windows.Forms.Label();
            this.artikelLabel = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.rabattbetragLabel = new System.Windows.Forms.Label();
            this.mengenbezLabel = new System.Windows.Forms.Label();
            this.rechnungspositionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.leistungsdatumVonLabel = new System.Windows.Forms.Label();
            this.leistungsdatumBisLabel = new System.Windows.Forms.Label();
            this.leistungsdatumBisDateTimePicker = new Vallalia.FakturaLib.Component.ExtendedDatetimePicker(this.components);
            this.leistungsdatumVonDateTimePicker = new Vallalia.FakturaLib.Component.ExtendedDatetimePicker(this.components);
            this.steuerbetragExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(this.components);
            this.endbetragExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(this.components);
            this.rabattbetragExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(this.components);
            this.steuersatzExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(this.components);
            this.bezeichnungTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(this.components);
            this.rabattTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(this.components);
            this.einzelpreisTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(this.components);
            this.mengenbezExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(this.components);
            this.mengeTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(this.components);
            this.autoCompleteTextBox = new Vallalia.FakturaLib.Component.ExtendedAutoCompleteTextBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rechnungspositionBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // positionsbezeichnungLabel
            // 
            this.positionsbezeichnungLabel.AutoSize = true;
            this.positionsbezeichnungLabel.Location = new System.Drawing.Point(427, 0);
            this.positionsbezeichnungLabel.Name = "positionsbezeichnungLabel";
            this.positionsbezeichnungLabel.Size = new System.Drawing.Size(69, 13);
            this.positionsbezeichnungLabel.TabIndex = 8;
            this.positionsbezeichnungLabel.Text = "Bezeichnung";
            // 
            // rabattLabel
            // 
            this.rabattLabel.AutoSize = true;
            this.rabattLabel.Location = new System.Drawing.Point(321, 0);
            this.rabattLabel.Name = "rabattLabel";
            this.rabattLabel.Size = new System.Drawing.Size(56, 13);
            this.rabattLabel.TabIndex = 6;
            this.rabattLabel.Text = "Rabatt (%)";
            // 
            // einzelpreisLabel
            // 
            this.einzelpreisLabel.AutoSize = true;
            this.einzelpreisLabel.Location = new System.Drawing.Point(215, 0);
            this.einzelpreisLabel.Name = "einzelpreisLabel";
            this.einzelpreisLabel.Size = new System.Drawing.Size(57, 13);
            this.einzelpreisLabel.TabIndex = 4;
            this.einzelpreisLabel.Text = "Einzelpreis";
            // 
            // mengeLabel
            // 
            this.mengeLabel.AutoSize = true;
            this.mengeLabel.Location = new System.Drawing.Point(109, 0);
            this.mengeLabel.Name = "mengeLabel";
            this.mengeLabel.Size = new System.Drawing.Size(40, 13);
            this.mengeLabel.TabIndex = 2;
            this.mengeLabel.Text = "Menge";
            // 
            // artikelLabel
            // 
            this.artikelLabel.AutoSize = true;
            this.artikelLabel.Location = new System.Drawing.Point(3, 0);
            this.artikelLabel.Name = "artikelLabel";
            this.artikelLabel.Size = new System.Drawing.Size(73, 13);
            this.artikelLabel.TabIndex = 0;
            this.artikelLabel.Text = "Artikelnummer";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(109, 39);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(74, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = "Steuersatz (%)";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(321, 39);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 13);
            this.label4.TabIndex = 16;
            this.label4.Text = "Endbetrag";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(215, 39);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(68, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "Steuerbetrag";
            // 
            // rabattbetragLabel
            // 
            this.rabattbetragLabel.AutoSize = true;
            this.rabattbetragLabel.Location = new System.Drawing.Point(3, 39);
            this.rabattbetragLabel.Name = "rabattbetragLabel";
            this.rabattbetragLabel.Size = new System.Drawing.Size(69, 13);
            this.rabattbetragLabel.TabIndex = 10;
            this.rabattbetragLabel.Text = "Rabattbetrag";
            // 
            // mengenbezLabel
            // 
            this.mengenbezLabel.AutoSize = true;
            this.mengenbezLabel.Location = new System.Drawing.Point(3, 117);
            this.mengenbezLabel.Name = "mengenbezLabel";
            this.mengenbezLabel.Size = new System.Drawing.Size(107, 13);
            this.mengenbezLabel.TabIndex = 22;
            this.mengenbezLabel.Text = "Mengenbezeichnung";
            // 
            // rechnungspositionBindingSource
            // 
            this.rechnungspositionBindingSource.DataSource = typeof(Vallalia.Data.Faktura.Models.Rechnungsposition);
            // 
            // leistungsdatumVonLabel
            // 
            this.leistungsdatumVonLabel.AutoSize = true;
            this.leistungsdatumVonLabel.Location = new System.Drawing.Point(3, 78);
            this.leistungsdatumVonLabel.Name = "leistungsdatumVonLabel";
            this.leistungsdatumVonLabel.Size = new System.Drawing.Size(102, 13);
            this.leistungsdatumVonLabel.TabIndex = 18;
            this.leistungsdatumVonLabel.Text = "Leistungsdatum von";
            // 
            // leistungsdatumBisLabel
            // 
            this.leistungsdatumBisLabel.AutoSize = true;
            this.leistungsdatumBisLabel.Location = new System.Drawing.Point(215, 78);
            this.leistungsdatumBisLabel.Name = "leistungsdatumBisLabel";
            this.leistungsdatumBisLabel.Size = new System.Drawing.Size(97, 13);
            this.leistungsdatumBisLabel.TabIndex = 20;
            this.leistungsdatumBisLabel.Text = "Leistungsdatum bis";
            // 
            // leistungsdatumBisDateTimePicker
            // 
            this.leistungsdatumBisDateTimePicker.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.rechnungspositionBindingSource, "LeistungsdatumBis", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, "01.01.0001", "d"));
            this.leistungsdatumBisDateTimePicker.Location = new System.Drawing.Point(218, 94);
            this.leistungsdatumBisDateTimePicker.Name = "leistungsdatumBisDateTimePicker";
            this.leistungsdatumBisDateTimePicker.Size = new System.Drawing.Size(206, 20);
            this.leistungsdatumBisDateTimePicker.TabIndex = 21;
            this.leistungsdatumBisDateTimePicker.KeyAddKeyDown += new System.EventHandler(this.keyDown_KeyAddKeyDown);
            // 
            // leistungsdatumVonDateTimePicker
            // 
            this.leistungsdatumVonDateTimePicker.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.rechnungspositionBindingSource, "LeistungsdatumVon", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, "01.01.0001", "d"));
            this.leistungsdatumVonDateTimePicker.Location = new System.Drawing.Point(6, 94);
            this.leistungsdatumVonDateTimePicker.Name = "leistungsdatumVonDateTimePicker";
            this.leistungsdatumVonDateTimePicker.Size = new System.Drawing.Size(206, 20);
            this.leistungsdatumVonDateTimePicker.TabIndex = 19;
            this.leistungsdatumVonDateTimePicker.KeyAddKeyDown += new System.EventHandler(this.keyDown_KeyAddKeyDown);
            // 
            // steuerbetragExtendedTextBox
            // 
            this.steuerbetragExtendedTextBox.CatchAddKey = true;
            this.steuerbetragExtendedTextBox.CatchEscKey = true;
            this.steuerbetragExtendedTextBox.CatchF5Key = true;
            this.steuerbetragExtendedTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.rechnungspositionBindingSource, "Steuerbetrag", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "C2"));
            this.steuerbetragExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
            this.steuerbetragExtendedTextBox.Location = new System.Drawing.Point(218, 55);
            this.steuerbetragExtendedTextBox.Name = "steuerbetragExtendedTextBox";
            this.steuerbetragExtendedTextBox.ReadOnly = true;
            this.steuerbetragExtendedTextBox.Size = new System.Drawing.Size(100, 20);
            this.steuerbetragExtendedTextBox.TabIndex = 15;
            this.steuerbetragExtendedTextBox.TabStop = false;
            // 
            // endbetragExtendedTextBox
            // 
            this.endbetragExtendedTextBox.CatchAddKey = true;
            this.endbetragExtendedTextBox.CatchEscKey = true;
            this.endbetragExtendedTextBox.CatchF5Key = true;
            this.endbetragExtendedTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.rechnungspositionBindingSource, "Endbetrag", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "C2"));
            this.endbetragExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
            this.endbetragExtendedTextBox.Location = new System.Drawing.Point(324, 55);
            this.endbetragExtendedTextBox.Name = "endbetragExtendedTextBox";
            this.endbetragExtendedTextBox.ReadOnly = true;
            this.endbetragExtendedTextBox.Size = new System.Drawing.Size(100, 20);
            this.endbetragExtendedTextBox.TabIndex = 17;
            this.endbetragExtendedTextBox.TabStop = false;
            // 
            // rabattbetragExtendedTextBox
            // 
            this.rabattbetragExtendedTextBox.CatchAddKey = true;
            this.rabattbetragExtendedTextBox.CatchEscKey = true;
            this.rabattbetragExtendedTextBox.CatchF5Key = true;
            this.rabattbetragExtendedTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.rechnungspositionBindingSource, "RabattBetrag", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "C2"));
            this.rabattbetragExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
            this.rabattbetragExtendedTextBox.Location = new System.Drawing.Point(6, 55);
            this.rabattbetragExtendedTextBox.Name = "rabattbetragExtendedTextBox";
            this.rabattbetragExtendedTextBox.ReadOnly = true;
            this.rabattbetragExtendedTextBox.Size = new System.Drawing.Size(100, 20);
            this.rabattbetragExtendedTextBox.TabIndex = 11;
            this.rabattbetragExtendedTextBox.TabStop = false;
            // 
            // steuersatzExtendedTextBox
            // 
            this.steuersatzExtendedTextBox.CatchAddKey = true;
            this.steuersatzExtendedTextBox.CatchEscKey = true;
            this.steuersatzExtendedTextBox.CatchF5Key = true;
            this.steuersatzExtendedTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.rechnungspositionBindingSource, "Steuersatz", true));
            this.steuersatzExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
            this.steuersatzExtendedTextBox.Location = new System.Drawing.Point(112, 55);
            this.steuersatzExtendedTextBox.Name = "steuersatzExtendedTextBox";
            this.steuersatzExtendedTextBox.ReadOnly = true;
            this.steuersatzExtendedTextBox.Size = new System.Drawing.Size(100, 20);
            this.steuersatzExtendedTextBox.TabIndex = 13;
            this.steuersatzExtendedTextBox.TabStop = false;
            // 
            // bezeichnungTextBox
            // 
            this.bezeichnungTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.bezeichnungTextBox.CatchAddKey = true;
            this.bezeichnungTextBox.CatchEscKey = true;
            this.bezeichnungTextBox.CursorsEndOfText = true;
            this.bezeichnungTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.rechnungspositionBindingSource, "Positionsbezeichnung", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.bezeichnungTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
            this.bezeichnungTextBox.Location = new System.Drawing.Point(430, 16);
            this.bezeichnungTextBox.Multiline = true;
            this.bezeichnungTextBox.Name = "bezeichnungTextBox";
            this.bezeichnungTextBox.Size = new System.Drawing.Size(98, 137);
            this.bezeichnungTextBox.TabIndex = 9;
            this.bezeichnungTextBox.KeyAddKeyDown += new System.EventHandler(this.keyDown_KeyAddKeyDown);
            this.bezeichnungTextBox.KeyEscKeyDown += new System.EventHandler(this.keyEsc_KeyEscKeyDown);
            // 
            // rabattTextBox
            // 
            this.rabattTextBox.CatchAddKey = true;
            this.rabattTextBox.CatchEscKey = true;
            this.rabattTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.rechnungspositionBindingSource, "Rabatt", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N2"));
            this.rabattTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
            this.rabattTextBox.Location = new System.Drawing.Point(324, 16);
            this.rabattTextBox.Name = "rabattTextBox";
            this.rabattTextBox.Size = new System.Drawing.Size(100, 20);
            this.rabattTextBox.TabIndex = 7;
            this.rabattTextBox.KeyAddKeyDown += new System.EventHandler(this.keyDown_KeyAddKeyDown);
            this.rabattTextBox.KeyEscKeyDown += new System.EventHandler(this.keyEsc_KeyEscKeyDown);
            // 
            // einzelpreisTextBox
            // 
            this.einzelpreisTextBox.CatchAddKey = true;
            this.einzelpreisTextBox.CatchEscKey = true;
            this.einzelpreisTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.rechnungspositionBindingSource, "Einzelpreis", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "C2"));
            this.einzelpreisTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
            this.einzelpreisTextBox.Location = new System.Drawing.Point(218, 16);
            this.einzelpreisTextBox.Name = "einzelpreisTextBox";
            this.einzelpreisTextBox.Size = new System.Drawing.Size(100, 20);
            this.einzelpreisTextBox.TabIndex = 5;
            this.einzelpreisTextBox.KeyAddKeyDown += new System.EventHandler(this.keyDown_KeyAddKeyDown);
            this.einzelpreisTextBox.KeyEscKeyDown += new System.EventHandler(this.keyEsc_KeyEscKeyDown);
            // 
            // mengenbezExtendedTextBox
            // 
            this.mengenbezExtendedTextBox.CatchAddKey = true;
            this.mengenbezExtendedTextBox.CatchEscKey = true;
            this.mengenbezExtendedTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.rechnungspositionBindingSource, "Mengenbezeichnung", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mengenbezExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
            this.mengenbezExtendedTextBox.Location = new System.Drawing.Point(6, 133);
            this.mengenbezExtendedTextBox.MaxLength = 4;
            this.mengenbezExtendedTextBox.Name = "mengenbezExtendedTextBox";
            this.mengenbezExtendedTextBox.Size = new System.Drawing.Size(100, 20);
            this.mengenbezExtendedTextBox.TabIndex = 23;
            this.mengenbezExtendedTextBox.TabStop = false;
            this.mengenbezExtendedTextBox.KeyAddKeyDown += new System.EventHandler(this.keyDown_KeyAddKeyDown);
            this.mengenbezExtendedTextBox.KeyEscKeyDown += new System.EventHandler(this.keyEsc_KeyEscKeyDown);
            this.mengenbezExtendedTextBox.Leave += new System.EventHandler(this.mengeTextBox_Leave);
            // 
            // mengeTextBox
            // 
            this.mengeTextBox.CatchAddKey = true;
            this.mengeTextBox.CatchEscKey = true;
            this.mengeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.rechnungspositionBindingSource, "FormatedMenge", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mengeTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
            this.mengeTextBox.Location = new System.Drawing.Point(112, 16);
            this.mengeTextBox.Name = "mengeTextBox";
            this.mengeTextBox.Size = new System.Drawing.Size(100, 20);
            this.mengeTextBox.TabIndex = 3;
            this.mengeTextBox.KeyAddKeyDown += new System.EventHandler(this.keyDown_KeyAddKeyDown);
            this.mengeTextBox.KeyEscKeyDown += new System.EventHandler(this.keyEsc_KeyEscKeyDown);
            this.mengeTextBox.Leave += new System.EventHandler(this.mengeTextBox_Leave);
            // 
            // autoCompleteTextBox
            // 
            this.autoCompleteTextBox.CatchAddKey = true;
            this.autoCompleteTextBox.CatchEscKey = true;
            this.autoCompleteTextBox.CatchF5Key = true;
            this.autoCompleteTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.rechnungspositionBindingSource, "Artikelnummer", true));
            this.autoCompleteTextBox.Location = new System.Drawing.Point(6, 16);
            this.autoCompleteTextBox.Name = "autoCompleteTextBox";
            this.autoCompleteTextBox.PopupBorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.autoCompleteTextBox.PopupOffset = new System.Drawing.Point(0, 0);
            this.autoCompleteTextBox.PopupSelectionBackColor = System.Drawing.Color.FromArgb(230, 236, 247);
            this.autoCompleteTextBox.PopupSelectionForeColor = System.Drawing.Color.Black;
            this.autoCompleteTextBox.PopupWidth = 365;
            this.autoCompleteTextBox.Size = new System.Drawing.Size(100, 20);
            this.autoCompleteTextBox.TabIndex = 1;
            this.autoCompleteTextBox.KeyAddKeyDown += new System.EventHandler(this.keyDown_KeyAddKeyDown);
            this.autoCompleteTextBox.KeyF5KeyDown += new System.EventHandler(this.artikelnummerTextBox_KeyF5KeyDown);
            this.autoCompleteTextBox.KeyEscKeyDown += new System.EventHandler(this.keyEsc_KeyEscKeyDown);
            this.autoCompleteTextBox.DoSearch += new System.EventHandler(this.autoCompleteTextBox_DoSearch);
            this.autoCompleteTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.artikelnummerTextBox_Validating);
            // 
            // EditRechnungspositionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.autoCompleteTextBox);
            this.Controls.Add(this.leistungsdatumBisDateTimePicker);
            this.Controls.Add(this.leistungsdatumVonDateTimePicker);
            this.Controls.Add(this.steuerbetragExtendedTextBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.endbetragExtendedTextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.rabattbetragExtendedTextBox);
            this.Controls.Add(this.rabattbetragLabel);
            this.Controls.Add(this.steuersatzExtendedTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.bezeichnungTextBox);
            this.Controls.Add(this.positionsbezeichnungLabel);
            this.Controls.Add(this.rabattTextBox);
            this.Controls.Add(this.rabattLabel);
            this.Controls.Add(this.einzelpreisTextBox);
            this.Controls.Add(this.einzelpreisLabel);
            this.Controls.Add(this.mengenbezExtendedTextBox);
            this.Controls.Add(this.leistungsdatumBisLabel);
            this.Controls.Add(this.leistungsdatumVonLabel);
            this.Controls.Add(this.mengenbezLabel);
            this.Controls.Add(this.mengeTextBox);
            this.Controls.Add(this.mengeLabel);
            this.Controls.Add(this.artikelLabel);
            this.Name = "EditRechnungspositionControl";
            this.Size = new System.Drawing.Size(531, 156);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rechnungspositionBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Vallalia.FakturaLib.Component.ExtendedTextBox bezeichnungTextBox;
        private System.Windows.Forms.Label positionsbezeichnungLabel;
        private Vallalia.FakturaLib.Component.ExtendedTextBox rabattTextBox;
        private System.Windows.Forms.Label rabattLabel;
        private Vallalia.FakturaLib.Component.ExtendedTextBox einzelpreisTextBox;
        private System.Windows.Forms.Label einzelpreisLabel;
        private Vallalia.FakturaLib.Component.ExtendedTextBox mengeTextBox;
        private System.Windows.Forms.Label mengeLabel;
        private System.Windows.Forms.Label artikelLabel;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.BindingSource rechnungspositionBindingSource;
        private Vallalia.FakturaLib.Component.ExtendedTextBox steuerbetragExtendedTextBox;
        private System.Windows.Forms.Label label5;
        private Vallalia.FakturaLib.Component.ExtendedTextBox endbetragExtendedTextBox;
        private System.Windows.Forms.Label label4;
        private Vallalia.FakturaLib.Component.ExtendedTextBox steuersatzExtendedTextBox;
        private System.Windows.Forms.Label label3;
        private Vallalia.FakturaLib.Component.ExtendedTextBox rabattbetragExtendedTextBox;
        private System.Windows.Forms.Label rabattbetragLabel;
        private Vallalia.FakturaLib.Component.ExtendedTextBox mengenbezExtendedTextBox;
        private System.Windows.Forms.Label mengenbezLabel;
        private Vallalia.FakturaLib.Component.ExtendedDatetimePicker leistungsdatumBisDateTimePicker;
        private Vallalia.FakturaLib.Component.ExtendedDatetimePicker leistungsdatumVonDateTimePicker;
        private System.Windows.Forms.Label leistungsdatumBisLabel;
        private System.Windows.Forms.Label leistungsdatumVonLabel;
        private Vallalia.FakturaLib.Component.ExtendedAutoCompleteTextBox autoCompleteTextBox;
    }
}

namespace Vallalia.FakturaLib.Controls
{
    partial class EditArtikelgruppeControl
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.artikelTabControl = new System.Windows.Forms.TabControl();
            this.allgemeinTabPage = new System.Windows.Forms.TabPage();
            this.artikelbeschreibungTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(this.components);
            this.artikelgruppeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.artikelnummerLabel = new System.Windows.Forms.Label();
            this.artikelnummerTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(this.components);
            this.buchhaltungTabPage = new System.Windows.Forms.TabPage();
            this.erloeskontoAuslandButton = new System.Windows.Forms.Button();
            this.erloeskontoEuButton = new System.Windows.Forms.Button();
            this.remErloeskontoAuslandButton = new System.Windows.Forms.Button();
            this.remErloeskontoEuButton = new System.Windows.Forms.Button();
            this.remErloeskontoSelButton = new System.Windows.Forms.Button();
            this.erloeskontoSelButton = new System.Windows.Forms.Button();
            this.erloeskontoAuslandTextBox = new System.Windows.Forms.TextBox();
            this.erloeskontoAuslandLabel = new System.Windows.Forms.Label();
            this.erloeskontoEuTextBox = new System.Windows.Forms.TextBox();
            this.erloeskontoEuLabel = new System.Windows.Forms.Label();
            this.steuerschluesselAuslandTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.steuerschluesselEuTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.steuerschluesselInlandTextBox = new System.Windows.Forms.TextBox();
            this.steuerschlüsselLabel = new System.Windows.Forms.Label();
            this.erloeskontoTextBox = new System.Windows.Forms.TextBox();
            this.erloeskontoLabel = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.label4 = new System.Windows.Forms.Label();
            this.steuerschluesselDreizehnbTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.erloeskontoDreizehnbTextBox = new System.Windows.Forms.TextBox();
            this.remErloeskontoDreizehnbButton = new System.Windows.Forms.Button();
            this.erloeskontoDreizehnbButton = new System.Windows.Forms.Button();
            this.artikelTabControl.SuspendLayout();
            this.allgemeinTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.artikelgruppeBindingSource)).BeginInit();
            this.buchhaltungTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // artikelTabControl
            // 
            this.artikelTabControl.Controls.Add(this.allgemeinTabPage);
            this.artikelTabControl.Controls.Add(this.buchhaltungTabPage);
            this.artikelTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.artikelTabControl.Location = new System.Drawing.Point(0, 0);
            this.artikelTabControl.Name = "artikelTabControl";
            this.artikelTabControl.SelectedIndex = 0;
            this.artikelTabControl.Size = new System.Drawing.Size(599, 314);
            this.artikelTabControl.TabIndex = 1;
            // 
            // allgemeinTabPage
            // 
            this.allgemeinTabPage.Controls.Add(this.artikelbeschreibungTextBox);
            this.allgemeinTabPage.Controls.Add(this.label1);
            this.allgemeinTabPage.Controls.Add(this.artikelnummerLabel);
            this.allgemeinTabPage.Controls.Add(this.artikelnummerTextBox);
            this.allgemeinTabPage.Location = new System.Drawing.Point(4, 22);
            this.allgemeinTabPage.Name = "allgemeinTabPage";
            this.allgemeinTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.allgemeinTabPage.Size = new System.Drawing.Size(591, 288);
            this.allgemeinTabPage.TabIndex = 0;
            this.allgemeinTabPage.Text = "Allgemein";
            this.allgemeinTabPage.UseVisualStyleBackColor = true;
            // 
            // artikelbeschreibungTextBox
            // 
            this.artikelbeschreibungTextBox.CursorsEndOfText = true;
            this.artikelbeschreibungTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.artikelgruppeBindingSource, "Bezeichnung", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.errorProvider.SetIconAlignment(this.artikelbeschreibungTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.artikelbeschreibungTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
            this.artikelbeschreibungTextBox.Location = new System.Drawing.Point(136, 32);
            this.artikelbeschreibungTextBox.Name = "artikelbeschreibungTextBox";
            this.artikelbeschreibungTextBox.Size = new System.Drawing.Size(307, 20);
            this.artikelbeschreibungTextBox.TabIndex = 7;
            // 
            // artikelgruppeBindingSource
            // 
            this.artikelgruppeBindingSource.DataSource = typeof(Vallalia.Data.Faktura.Models.Artikelgruppe);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Gruppenbeschreibung";
            // 
            // artikelnummerLabel
            // 
            this.artikelnummerLabel.AutoSize = true;
            this.artikelnummerLabel.Location = new System.Drawing.Point(6, 9);
            this.artikelnummerLabel.Name = "artikelnummerLabel";
            this.artikelnummerLabel.Size = new System.Drawing.Size(85, 13);
            this.artikelnummerLabel.TabIndex = 2;
            this.artikelnummerLabel.Text = "Gruppennummer";
            // 
            // artikelnummerTextBox
            // 
            this.artikelnummerTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.artikelgruppeBindingSource, "Nummer", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.errorProvider.SetIconAlignment(this.artikelnummerTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.artikelnummerTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
            this.artikelnummerTextBox.Location = new System.Drawing.Point(136, 6);
            this.artikelnummerTextBox.MaxLength = 10;
            this.artikelnummerTextBox.Name = "artikelnummerTextBox";
            this.artikelnummerTextBox.Size = new System.Drawing.Size(121, 20);
            this.artikelnummerTextBox.TabIndex = 3;
            // 
            // buchhaltungTabPage
            // 
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoDreizehnbButton);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoAuslandButton);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoEuButton);
            this.buchhaltungTabPage.Controls.Add(this.remErloeskontoDreizehnbButton);
            this.buchhaltungTabPage.Controls.Add(this.remErloeskontoAuslandButton);
            this.buchhaltungTabPage.Controls.Add(this.remErloeskontoEuButton);
            this.buchhaltungTabPage.Controls.Add(this.remErloeskontoSelButton);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoSelButton);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoDreizehnbTextBox);
            this.buchhaltungTabPage.Controls.Add(this.label5);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoAuslandTextBox);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoAuslandLabel);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoEuTextBox);
            this.buchhaltungTabPage.Controls.Add(this.steuerschluesselDreizehnbTextBox);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoEuLabel);
            this.buchhaltungTabPage.Controls.Add(this.label4);
            this.buchhaltungTabPage.Controls.Add(this.steuerschluesselAuslandTextBox);
            this.buchhaltungTabPage.Controls.Add(this.label3);
            this.buchhaltungTabPage.Controls.Add(this.steuerschluesselEuTextBox);
            this.buchhaltungTabPage.Controls.Add(this.label2);
            this.buchhaltungTabPage.Controls.Add(this.steuerschluesselInlandTextBox);
            this.buchhaltungTabPage.Controls.Add(this.steuerschlüsselLabel);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoTextBox);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoLabel);
            this.buchhaltungTabPage.Location = new System.Drawing.Point(4, 22);
            this.buchhaltungTabPage.Name = "buchhaltungTabPage";
            this.buchhaltungTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.buchhaltungTabPage.Size = new System.Drawing.Size(591, 288);
            this.buchhaltungTabPage.TabIndex = 1;
            this.buchhaltungTabPage.Text = "Buchhaltung";
            this.buchhaltungTabPage.UseVisualStyleBackColor = true;
            // 
            // erloeskontoAuslandButton
            // 
            this.erloeskontoAuslandButton.Image = Vallalia.FakturaLib.Properties.Resources.Dialog;
            this.erloeskontoAuslandButton.Location = new System.Drawing.Point(409, 56);
            this.erloeskontoAuslandButton.Name = "erloeskontoAuslandButton";
            this.erloeskontoAuslandButton.Size = new System.Drawing.Size(24, 23);
            this.erloeskontoAuslandButton.TabIndex = 16;
            this.erloeskontoAuslandButton.UseVisualStyleBackColor = true;
            this.erloeskontoAuslandButton.Click += new System.EventHandler(this.erloeskontoAuslandButton_Click);
            // 
            // erloeskontoEuButton
            // 
            this.erloeskontoEuButton.Image = Vallalia.FakturaLib.Properties.Resources.Dialog;
            this.erloeskontoEuButton.Location = new System.Drawing.Point(409, 30);
            this.erloeskontoEuButton.Name = "erloeskontoEuButton";
            this.erloeskontoEuButton.Size = new System.Drawing.Size(24, 23);
            this.erloeskontoEuButton.TabIndex = 10;
            this.erloeskontoEuButton.UseVisualStyleBackColor = true;
            this.erloeskontoEuButton.Click += new System.EventHandler(this.erloeskontoEuButton_Click);
            // 
            // remErloeskontoAuslandButton
            // 
            this.remErloeskontoAuslandButton.Image = Vallalia.FakturaLib.Properties.Resources.delete;
            this.remErloeskontoAuslandButton.Location = new System.Drawing.Point(439, 56);
            this.remErloeskontoAuslandButton.Name = "remErloeskontoAuslandButton";
            this.remErloeskontoAuslandButton.Size = new System.Drawing.Size(24, 23);
            this.remErloeskontoAuslandButton.TabIndex = 17;
            this.remErloeskontoAuslandButton.UseVisualStyleBackColor = true;
            this.remErloeskontoAuslandButton.Click += new System.EventHandler(this.remErloeskontoAuslandButton_Click);
            // 
            // remErloeskontoEuButton
            // 
            this.remErloeskontoEuButton.Image = Vallalia.FakturaLib.Properties.Resources.delete;
            this.remErloeskontoEuButton.Location = new System.Drawing.Point(439, 30);
            this.remErloeskontoEuButton.Name = "remErloeskontoEuButton";
            this.remErloeskontoEuButton.Size = new System.Drawing.Size(24, 23);
            this.remErloeskontoEuButton.TabIndex = 11;
            this.remErloeskontoEuButton.UseVisualStyleBackColor = true;
            this.remErloeskontoEuButton.Click += new System.EventHandler(this.remErloeskontoEuButton_Click);
            // 
            // remErloeskontoSelButton
            // 
            this.remErloeskontoSelButton.Image = Vallalia.FakturaLib.Properties.Resources.delete;
            this.remErloeskontoSelButton.Location = new System.Drawing.Point(439, 4);
            this.remErloeskontoSelButton.Name = "remErloeskontoSelButton";
            this.remErloeskontoSelButton.Size = new System.Drawing.Size(24, 23);
            this.remErloeskontoSelButton.TabIndex = 5;
            this.remErloeskontoSelButton.UseVisualStyleBackColor = true;
            this.remErloeskontoSelButton.Click += new System.EventHandler(this.remErloeskontoSelButton_Click);
            // 
            // erloeskontoSelButton
            // 
            this.erloeskontoSelButton.Image = Vallalia.FakturaLib.Properties.Resources.Dialog;
            this.erloeskontoSelButton.Location = new System.Drawing.Point(409, 4);
            this.erloeskontoSelButton.Name = "erloeskontoSelButton";
            this.erloeskontoSelButton.Size = new System.Drawing.Size(24, 23);
            this.erloeskontoSelButton.TabIndex = 4;
            this.erloeskontoSelButton.UseVisualStyleBackColor = true;
            this.erloeskontoSelButton.Click += new System.EventHandler(this.erloeskontoSelButton_Click);
            // 
            // erloeskontoAuslandTextBox
            // 
            this.erloeskontoAuslandTextBox.Location = new System.Drawing.Point(110, 58);
            this.erloeskontoAuslandTextBox.Name = "erloeskontoAuslandTextBox";
            this.erloeskontoAuslandTextBox.ReadOnly = true;
            this.erloeskontoAuslandTextBox.Size = new System.Drawing.Size(100, 20);
            this.erloeskontoAuslandTextBox.TabIndex = 13;
            // 
            // erloeskontoAuslandLabel
            // 
            this.erloeskontoAuslandLabel.AutoSize = true;
            this.erloeskontoAuslandLabel.Location = new System.Drawing.Point(6, 61);
            this.erloeskontoAuslandLabel.Name = "erloeskontoAuslandLabel";
            this.erloeskontoAuslandLabel.Size = new System.Drawing.Size(98, 13);
            this.erloeskontoAuslandLabel.TabIndex = 12;
            this.erloeskontoAuslandLabel.Text = "Erlöskonto Ausland";
            // 
            // erloeskontoEuTextBox
            // 
            this.erloeskontoEuTextBox.Location = new System.Drawing.Point(110, 32);
            this.erloeskontoEuTextBox.Name = "erloeskontoEuTextBox";
            this.erloeskontoEuTextBox.ReadOnly = true;
            this.erloeskontoEuTextBox.Size = new System.Drawing.Size(100, 20);
            this.erloeskontoEuTextBox.TabIndex = 7;
            // 
            // erloeskontoEuLabel
            // 
            this.erloeskontoEuLabel.AutoSize = true;
            this.erloeskontoEuLabel.Location = new System.Drawing.Point(6, 35);
            this.erloeskontoEuLabel.Name = "erloeskontoEuLabel";
            this.erloeskontoEuLabel.Size = new System.Drawing.Size(75, 13);
            this.erloeskontoEuLabel.TabIndex = 6;
            this.erloeskontoEuLabel.Text = "Erlöskonto EU";
            // 
            // steuerschluesselAuslandTextBox
            // 
            this.steuerschluesselAuslandTextBox.Location = new System.Drawing.Point(303, 58);
            this.steuerschluesselAuslandTextBox.Name = "steuerschluesselAuslandTextBox";
            this.steuerschluesselAuslandTextBox.ReadOnly = true;
            this.steuerschluesselAuslandTextBox.Size = new System.Drawing.Size(100, 20);
            this.steuerschluesselAuslandTextBox.TabIndex = 15;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(216, 61);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(81, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "Steuerschlüssel";
            // 
            // steuerschluesselEuTextBox
            // 
            this.steuerschluesselEuTextBox.Location = new System.Drawing.Point(303, 32);
            this.steuerschluesselEuTextBox.Name = "steuerschluesselEuTextBox";
            this.steuerschluesselEuTextBox.ReadOnly = true;
            this.steuerschluesselEuTextBox.Size = new System.Drawing.Size(100, 20);
            this.steuerschluesselEuTextBox.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(216, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Steuerschlüssel";
            // 
            // steuerschluesselInlandTextBox
            // 
            this.steuerschluesselInlandTextBox.Location = new System.Drawing.Point(303, 6);
            this.steuerschluesselInlandTextBox.Name = "steuerschluesselInlandTextBox";
            this.steuerschluesselInlandTextBox.ReadOnly = true;
            this.steuerschluesselInlandTextBox.Size = new System.Drawing.Size(100, 20);
            this.steuerschluesselInlandTextBox.TabIndex = 3;
            // 
            // steuerschlüsselLabel
            // 
            this.steuerschlüsselLabel.AutoSize = true;
            this.steuerschlüsselLabel.Location = new System.Drawing.Point(216, 9);
            this.steuerschlüsselLabel.Name = "steuerschlüsselLabel";
            this.steuerschlüsselLabel.Size = new System.Drawing.Size(81, 13);
            this.steuerschlüsselLabel.TabIndex = 2;
            this.steuerschlüsselLabel.Text = "Steuerschlüssel";
            // 
            // erloeskontoTextBox
            // 
            this.erloeskontoTextBox.Location = new System.Drawing.Point(110, 6);
            this.erloeskontoTextBox.Name = "erloeskontoTextBox";
            this.erloeskontoTextBox.ReadOnly = true;
            this.erloeskontoTextBox.Size = new System.Drawing.Size(100, 20);
            this.erloeskontoTextBox.TabIndex = 1;
            // 
            // erloeskontoLabel
            // 
            this.erloeskontoLabel.AutoSize = true;
            this.erloeskontoLabel.Location = new System.Drawing.Point(6, 9);
            this.erloeskontoLabel.Name = "erloeskontoLabel";
            this.erloeskontoLabel.Size = new System.Drawing.Size(57, 13);
            this.erloeskontoLabel.TabIndex = 0;
            this.erloeskontoLabel.Text = "Erlöskonto";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            this.errorProvider.DataSource = this.artikelgruppeBindingSource;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(216, 87);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(81, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "Steuerschlüssel";
            // 
            // steuerschluesselDreizehnbTextBox
            // 
            this.steuerschluesselDreizehnbTextBox.Location = new System.Drawing.Point(303, 84);
            this.steuerschluesselDreizehnbTextBox.Name = "steuerschluesselDreizehnbTextBox";
            this.steuerschluesselDreizehnbTextBox.ReadOnly = true;
            this.steuerschluesselDreizehnbTextBox.Size = new System.Drawing.Size(100, 20);
            this.steuerschluesselDreizehnbTextBox.TabIndex = 15;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 87);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(78, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Erlöskonto 13b";
            // 
            // erloeskontoDreizehnbTextBox
            // 
            this.erloeskontoDreizehnbTextBox.Location = new System.Drawing.Point(110, 84);
            this.erloeskontoDreizehnbTextBox.Name = "erloeskontoDreizehnbTextBox";
            this.erloeskontoDreizehnbTextBox.ReadOnly = true;
            this.erloeskontoDreizehnbTextBox.Size = new System.Drawing.Size(100, 20);
            this.erloeskontoDreizehnbTextBox.TabIndex = 13;
            // 
            // remErloeskontoDreizehnbButton
            // 
            this.remErloeskontoDreizehnbButton.Image = Vallalia.FakturaLib.Properties.Resources.delete;
            this.remErloeskontoDreizehnbButton.Location = new System.Drawing.Point(439, 82);
            this.remErloeskontoDreizehnbButton.Name = "remErloeskontoDreizehnbButton";
            this.remErloeskontoDreizehnbButton.Size = new System.Drawing.Size(24, 23);
            this.remErloeskontoDreizehnbButton.TabIndex = 17;
            this.remErloeskontoDreizehnbButton.UseVisualStyleBackColor = true;
            this.remErloeskontoDreizehnbButton.Click += new System.EventHandler(this.remErloeskontoDreizehnbButton_Click);
            // 
            // erloeskontoDreizehnbButton
            // 
            this.erloeskontoDreizehnbButton.Image = Vallalia.FakturaLib.Properties.Resources.Dialog;
            this.erloeskontoDreizehnbButton.Location = new System.Drawing.Point(409, 82);
            this.erloeskontoDreizehnbButton.Name = "erloeskontoDreizehnbButton";
            this.erloeskontoDreizehnbButton.Size = new System.Drawing.Size(24, 23);
            this.erloeskontoDreizehnbButton.TabIndex = 16;
            this.erloeskontoDreizehnbButton.UseVisualStyleBackColor = true;
            this.erloeskontoDreizehnbButton.Click += new System.EventHandler(this.erloeskontoDreizehnbButton_Click);
            // 
            // EditArtikelgruppeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.artikelTabControl);
            this.Name = "EditArtikelgruppeControl";
            this.Size = new System.Drawing.Size(599, 314);
            this.artikelTabControl.ResumeLayout(false);
            this.allgemeinTabPage.ResumeLayout(false);
            this.allgemeinTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.artikelgruppeBindingSource)).EndInit();
            this.buchhaltungTabPage.ResumeLayout(false);
            this.buchhaltungTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl artikelTabControl;
        private System.Windows.Forms.TabPage allgemeinTabPage;
        private Vallalia.FakturaLib.Component.ExtendedTextBox artikelbeschreibungTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label artikelnummerLabel;
        private Vallalia.FakturaLib.Component.ExtendedTextBox artikelnummerTextBox;
        private System.Windows.Forms.TabPage buchhaltungTabPage;
        private System.Windows.Forms.Button erloeskontoAuslandButton;
        private System.Windows.Forms.Button erloeskontoEuButton;
        private System.Windows.Forms.Button remErloeskontoAuslandButton;
        private System.Windows.Forms.Button remErloeskontoEuButton;
        private System.Windows.Forms.Button remErloeskontoSelButton;
        private System.Windows.Forms.Button erloeskontoSelButton;
        private System.Windows.Forms.TextBox erloeskontoAuslandTextBox;
        private System.Windows.Forms.Label erloeskontoAuslandLabel;
        private System.Windows.Forms.TextBox erloeskontoEuTextBox;
        private System.Windows.Forms.Label erloeskontoEuLabel;
        private System.Windows.Forms.TextBox steuerschluesselAuslandTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox steuerschluesselEuTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox steuerschluesselInlandTextBox;
        private System.Windows.Forms.Label steuerschlüsselLabel;
        private System.Windows.Forms.TextBox erloeskontoTextBox;
        private System.Windows.Forms.Label erloeskontoLabel;
        private System.Windows.Forms.BindingSource artikelgruppeBindingSource;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Button erloeskontoDreizehnbButton;
        private System.Windows.Forms.Button remErloeskontoDreizehnbButton;
        private System.Windows.Forms.TextBox erloeskontoDreizehnbTextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox steuerschluesselDreizehnbTextBox;
        private System.Windows.Forms.Label label4;
    }
}

using System;
using System.Windows.Forms;
using Vallalia;
namespace DrariRia.Design
{
    partial class MandantRechtsformDialog
    {
        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MandantRechtsformDialog));
            this.rechtsformToolStripEx = new Vallalia.Common.Controls.ToolStripEx();
            this.rechtsformAddStripBn = new System.Windows.Forms.ToolStripButton();
            this.rechtsformRemoveStripBn = new System.Windows.Forms.ToolStripButton();
            this.rechtsformGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.rechtsformBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.okBn = new System.Windows.Forms.Button();
            this.cancelBn = new System.Windows.Forms.Button();
            this.docOFD = new System.Windows.Forms.OpenFileDialog();
            this.rechtsformEditBaseControl = new DrariRia.Controls.Edit.EditBaseControl();
            this.zuordnungZurEinkunftsartComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.xbrlBrancheComboBox = new System.Windows.Forms.ComboBox();
            this.brancheLabel = new System.Windows.Forms.Label();
            this.solmerexGewstUebernahmeBn = new System.Windows.Forms.Button();
            this.datumDerEintragungTxt = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.registergerichtTxt = new System.Windows.Forms.TextBox();
            this.registergerichtLb = new System.Windows.Forms.Label();
            this.registernummerTxt = new System.Windows.Forms.TextBox();
            this.registerNrLb = new System.Windows.Forms.Label();
            this.registerartCb = new System.Windows.Forms.ComboBox();
            this.registerArtLb = new System.Windows.Forms.Label();
            this.rechtsFormCb = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.wjBeginnLb = new System.Windows.Forms.Label();
            this.rechtsformBeginnTxt = new System.Windows.Forms.TextBox();
            this.rechtsformToolStripEx.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rechtsformGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rechtsformBindingSource)).BeginInit();
            this.rechtsformEditBaseControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // rechtsformToolStripEx
            // 
            this.rechtsformToolStripEx.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.rechtsformToolStripEx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rechtsformAddStripBn,
            this.rechtsformRemoveStripBn});
            this.rechtsformToolStripEx.Location = new System.Drawing.Point(0, 0);
            this.rechtsformToolStripEx.Name = "rechtsformToolStripEx";
            this.rechtsformToolStripEx.Size = new System.Drawing.Size(522, 25);
            this.rechtsformToolStripEx.TabIndex = 1;
            this.rechtsformToolStripEx.Text = "toolStrip1";
            // 
            // rechtsformAddStripBn
            // 
            this.rechtsformAddStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.rechtsformAddStripBn.Image = global::Vallalia.Properties.Resources.NewDocument;
            this.rechtsformAddStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.rechtsformAddStripBn.Name = "rechtsformAddStripBn";
            this.rechtsformAddStripBn.Size = new System.Drawing.Size(23, 22);
            this.rechtsformAddStripBn.Text = "Rechtsform hinzufügen";
            this.rechtsformAddStripBn.Click += new System.EventHandler(this.rechtsformAddStripBn_Click);
            // 
            // rechtsformRemoveStripBn
            // 
            this.rechtsformRemoveStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.rechtsformRemoveStripBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.rechtsformRemoveStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.rechtsformRemoveStripBn.Name = "rechtsformRemoveStripBn";
            this.rechtsformRemoveStripBn.Size = new System.Drawing.Size(23, 22);
            this.rechtsformRemoveStripBn.Text = "Rechtsform entfernen";
            this.rechtsformRemoveStripBn.Click += new System.EventHandler(this.rechtsformRemoveStripBn_Click);
            // 
            // rechtsformGrid
            // 
            this.rechtsformGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.rechtsformGrid.AllowEditing = false;
            this.rechtsformGrid.AutoGenerateColumns = false;
            this.rechtsformGrid.AutoResize = false;
            this.rechtsformGrid.ColumnInfo = resources.GetString("rechtsformGrid.ColumnInfo");
            this.rechtsformGrid.DataSource = this.rechtsformBindingSource;
            this.rechtsformGrid.Dock = System.Windows.Forms.DockStyle.Top;
            this.rechtsformGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.rechtsformGrid.ExtendLastCol = true;
            this.rechtsformGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveDown;
            this.rechtsformGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveDown;
            this.rechtsformGrid.Location = new System.Drawing.Point(0, 25);
            this.rechtsformGrid.Name = "rechtsformGrid";
            this.rechtsformGrid.Rows.Count = 1;
            this.rechtsformGrid.Rows.DefaultSize = 17;
            this.rechtsformGrid.Rows.MinSize = 20;
            this.rechtsformGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.rechtsformGrid.ShowErrors = true;
            this.rechtsformGrid.Size = new System.Drawing.Size(522, 117);
            this.rechtsformGrid.StyleInfo = resources.GetString("rechtsformGrid.StyleInfo");
            this.rechtsformGrid.TabIndex = 2;
            this.rechtsformGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.rechtsformGrid_AfterSelChange);
            this.rechtsformGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.rechtsformGrid_OwnerDrawCell);
            // 
            // okBn
            // 
            this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBn.Location = new System.Drawing.Point(349, 391);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(80, 23);
            this.okBn.TabIndex = 0;
            this.okBn.Text = "Übernehmen";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new System.EventHandler(this.okBn_Click);
            // 
            // cancelBn
            // 
            this.cancelBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelBn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBn.Location = new System.Drawing.Point(435, 391);
            this.cancelBn.Name = "cancelBn";
            this.cancelBn.Size = new System.Drawing.Size(75, 23);
            this.cancelBn.TabIndex = 1;
            this.cancelBn.Text = "Abbrechen";
            this.cancelBn.UseVisualStyleBackColor = true;
            // 
            // rechtsformEditBaseControl
            // 
            this.rechtsformEditBaseControl.Controls.Add(this.zuordnungZurEinkunftsartComboBox);
            this.rechtsformEditBaseControl.Controls.Add(this.label3);
            this.rechtsformEditBaseControl.Controls.Add(this.xbrlBrancheComboBox);
            this.rechtsformEditBaseControl.Controls.Add(this.brancheLabel);
            this.rechtsformEditBaseControl.Controls.Add(this.solmerexGewstUebernahmeBn);
            this.rechtsformEditBaseControl.Controls.Add(this.datumDerEintragungTxt);
            this.rechtsformEditBaseControl.Controls.Add(this.label2);
            this.rechtsformEditBaseControl.Controls.Add(this.registergerichtTxt);
            this.rechtsformEditBaseControl.Controls.Add(this.registergerichtLb);
            this.rechtsformEditBaseControl.Controls.Add(this.registernummerTxt);
            this.rechtsformEditBaseControl.Controls.Add(this.registerNrLb);
            this.rechtsformEditBaseControl.Controls.Add(this.registerartCb);
            this.rechtsformEditBaseControl.Controls.Add(this.registerArtLb);
            this.rechtsformEditBaseControl.Controls.Add(this.rechtsFormCb);
            this.rechtsformEditBaseControl.Controls.Add(this.label1);
            this.rechtsformEditBaseControl.Controls.Add(this.wjBeginnLb);
            this.rechtsformEditBaseControl.Controls.Add(this.rechtsformBeginnTxt);
            this.rechtsformEditBaseControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rechtsformEditBaseControl.Headline = false;
            this.rechtsformEditBaseControl.KeyActionEnterLikeTab = true;
            this.rechtsformEditBaseControl.Location = new System.Drawing.Point(0, 142);
            this.rechtsformEditBaseControl.Name = "rechtsformEditBaseControl";
            this.rechtsformEditBaseControl.Size = new System.Drawing.Size(522, 284);
            this.rechtsformEditBaseControl.TabIndex = 3;
            this.rechtsformEditBaseControl.Text = "editBaseControl1";
            // 
            // zuordnungZurEinkunftsartComboBox
            // 
            this.zuordnungZurEinkunftsartComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.zuordnungZurEinkunftsartComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zuordnungZurEinkunftsartComboBox.FormattingEnabled = true;
            this.zuordnungZurEinkunftsartComboBox.Location = new System.Drawing.Point(200, 191);
            this.zuordnungZurEinkunftsartComboBox.Name = "zuordnungZurEinkunftsartComboBox";
            this.zuordnungZurEinkunftsartComboBox.Size = new System.Drawing.Size(310, 21);
            this.zuordnungZurEinkunftsartComboBox.TabIndex = 15;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 194);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(135, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "Zuordnung zur Einkunftsart";
            // 
            // xbrlBrancheComboBox
            // 
            this.xbrlBrancheComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.xbrlBrancheComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.xbrlBrancheComboBox.FormattingEnabled = true;
            this.xbrlBrancheComboBox.Location = new System.Drawing.Point(200, 164);
            this.xbrlBrancheComboBox.Name = "xbrlBrancheComboBox";
            this.xbrlBrancheComboBox.Size = new System.Drawing.Size(310, 21);
            this.xbrlBrancheComboBox.TabIndex = 13;
            // 
            // brancheLabel
            // 
            this.brancheLabel.AutoSize = true;
            this.brancheLabel.Location = new System.Drawing.Point(3, 167);
            this.brancheLabel.Name = "brancheLabel";
            this.brancheLabel.Size = new System.Drawing.Size(102, 13);
            this.brancheLabel.TabIndex = 12;
            this.brancheLabel.Text = "Taxonomie Branche";
            // 
            // solmerexGewstUebernahmeBn
            // 
            this.solmerexGewstUebernahmeBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.solmerexGewstUebernahmeBn.Location = new System.Drawing.Point(6, 249);
            this.solmerexGewstUebernahmeBn.Name = "solmerexGewstUebernahmeBn";
            this.solmerexGewstUebernahmeBn.Size = new System.Drawing.Size(131, 23);
            this.solmerexGewstUebernahmeBn.TabIndex = 16;
            this.solmerexGewstUebernahmeBn.Text = "SolmeRex/GewSt Übernahme";
            this.solmerexGewstUebernahmeBn.UseVisualStyleBackColor = true;
            this.solmerexGewstUebernahmeBn.Click += new System.EventHandler(this.solmerexGewstUebernahmeBn_Click);
            // 
            // datumDerEintragungTxt
            // 
            this.datumDerEintragungTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.datumDerEintragungTxt.Location = new System.Drawing.Point(200, 138);
            this.datumDerEintragungTxt.Name = "datumDerEintragungTxt";
            this.datumDerEintragungTxt.Size = new System.Drawing.Size(310, 20);
            this.datumDerEintragungTxt.TabIndex = 11;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 141);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(110, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Datum der Eintragung";
            // 
            // registergerichtTxt
            // 
            this.registergerichtTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.registergerichtTxt.Location = new System.Drawing.Point(200, 112);
            this.registergerichtTxt.Name = "registergerichtTxt";
            this.registergerichtTxt.Size = new System.Drawing.Size(310, 20);
            this.registergerichtTxt.TabIndex = 9;
            // 
            // registergerichtLb
            // 
            this.registergerichtLb.AutoSize = true;
            this.registergerichtLb.Location = new System.Drawing.Point(3, 115);
            this.registergerichtLb.Name = "registergerichtLb";
            this.registergerichtLb.Size = new System.Drawing.Size(78, 13);
            this.registergerichtLb.TabIndex = 8;
            this.registergerichtLb.Text = "Registergericht";
            // 
            // registernummerTxt
            // 
            this.registernummerTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.registernummerTxt.Location = new System.Drawing.Point(200, 86);
            this.registernummerTxt.Name = "registernummerTxt";
            this.registernummerTxt.Size = new System.Drawing.Size(310, 20);
            this.registernummerTxt.TabIndex = 7;
            // 
            // registerNrLb
            // 
            this.registerNrLb.AutoSize = true;
            this.registerNrLb.Location = new System.Drawing.Point(3, 89);
            this.registerNrLb.Name = "registerNrLb";
            this.registerNrLb.Size = new System.Drawing.Size(83, 13);
            this.registerNrLb.TabIndex = 6;
            this.registerNrLb.Text = "Registernummer";
            // 
            // registerartCb
            // 
            this.registerartCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.registerartCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.registerartCb.FormattingEnabled = true;
            this.registerartCb.Location = new System.Drawing.Point(200, 59);
            this.registerartCb.Name = "registerartCb";
            this.registerartCb.Size = new System.Drawing.Size(310, 21);
            this.registerartCb.TabIndex = 5;
            // 
            // registerArtLb
            // 
            this.registerArtLb.AutoSize = true;
            this.registerArtLb.Location = new System.Drawing.Point(3, 62);
            this.registerArtLb.Name = "registerArtLb";
            this.registerArtLb.Size = new System.Drawing.Size(58, 13);
            this.registerArtLb.TabIndex = 4;
            this.registerArtLb.Text = "Registerart";
            // 
            // rechtsFormCb
            // 
            this.rechtsFormCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rechtsFormCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rechtsFormCb.FormattingEnabled = true;
            this.rechtsFormCb.Location = new System.Drawing.Point(200, 32);
            this.rechtsFormCb.Name = "rechtsFormCb";
            this.rechtsFormCb.Size = new System.Drawing.Size(310, 21);
            this.rechtsFormCb.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Rechtsform";
            // 
            // wjBeginnLb
            // 
            this.wjBeginnLb.AutoSize = true;
            this.wjBeginnLb.Location = new System.Drawing.Point(3, 6);
            this.wjBeginnLb.Name = "wjBeginnLb";
            this.wjBeginnLb.Size = new System.Drawing.Size(150, 13);
            this.wjBeginnLb.TabIndex = 0;
            this.wjBeginnLb.Text = "Stichtag / Rechtsformwechsel";
            // 
            // rechtsformBeginnTxt
            // 
            this.rechtsformBeginnTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rechtsformBeginnTxt.Location = new System.Drawing.Point(200, 6);
            this.rechtsformBeginnTxt.Name = "rechtsformBeginnTxt";
            this.rechtsformBeginnTxt.Size = new System.Drawing.Size(310, 20);
            this.rechtsformBeginnTxt.TabIndex = 1;
            // 
            // MandantRechtsformDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(522, 426);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.cancelBn);
            this.Controls.Add(this.rechtsformEditBaseControl);
            this.Controls.Add(this.rechtsformGrid);
            this.Controls.Add(this.rechtsformToolStripEx);
            this.MinimumSize = new System.Drawing.Size(530, 405);
            this.Name = "MandantRechtsformDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rechtsform";
            this.rechtsformToolStripEx.ResumeLayout(false);
            this.rechtsformToolStripEx.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rechtsformGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rechtsformBindingSource)).EndInit();
            this.rechtsformEditBaseControl.ResumeLayout(false);
            this.rechtsformEditBaseControl.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private sealed class RechtsformItem : System.ComponentModel.INotifyPropertyChanged
        {
            private readonly MandantRechtsform mandantRechtsform;

            internal RechtsformItem(MandantRechtsform mrf)
            {
                this.mandantRechtsform = mrf;
            }

            [System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
            public DateTime GueltigAb
            {
                get { return this.mandantRechtsform.GueltigAb; }
                set
                {
                    this.mandantRechtsform.GueltigAb = value;
                    this.OnPropertyChanged("GueltigAb");

                }
            }

            public string RechtsformBezeichnung
            {
                get
                {
                    if (this.mandantRechtsform.Rechtsform != null)
                        return this.mandantRechtsform.Rechtsform.Bezeichnung;

                    return string.Empty;
                }
            }

            public Rechtsform Rechtsform
            {
                get { return mandantRechtsform.Rechtsform; }
                set
                {
                    this.mandantRechtsform.Rechtsform = value;
                    this.OnPropertyChanged("Rechtsform");
                }
            }

            public Registerart Register
            {
                get { return this.mandantRechtsform.Registerart; }
                set
                {
                    this.mandantRechtsform.Registerart = value;
                    this.OnPropertyChanged("Register");
                }
            }

            public string Registernummer
            {
                get { return this.mandantRechtsform.Registernummer; }
                set
                {
                    this.mandantRechtsform.Registernummer = value;
                    this.OnPropertyChanged("Registernummer");
                }
            }

            public string Registergericht
            {
                get { return this.mandantRechtsform.Registergericht; }
                set
                {
                    this.mandantRechtsform.Registergericht = value;
                    this.OnPropertyChanged("Registergericht");
                }
            }

            [System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
            public DateTime DatumDerEintragung
            {
                get { return this.mandantRechtsform.DatumDerEintragung; }
                set
                {
                    this.mandantRechtsform.DatumDerEintragung = value;
                    this.OnPropertyChanged("DatumDerEintragung");
                }
            }

            public string XbrlBranche
            {
                get { return this.mandantRechtsform.XbrlBranche; }
                set
                {
                    this.mandantRechtsform.XbrlBranche = value;
                    this.OnPropertyChanged("XbrlBranche");
                }
            }

            public ZuordnungZurEinkunftsart ZuordnungZurEinkunftsart
            {
                get { return this.mandantRechtsform.ZuordnungZurEinkunftsart; }
                set
                {
                    this.mandantRechtsform.ZuordnungZurEinkunftsart = value;
                    this.OnPropertyChanged("ZuordnungZurEinkunftsart");
                }
            }

            public MandantRechtsform MandantRechtsform
            {
                get { return mandantRechtsform; }
            }

            #region INotifyPropertyChanged Members

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                    this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }

            #endregion
        }
    }
}

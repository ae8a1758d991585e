/*
 * Edits a serialized description of per-area date settings in a grid dialog. The constructor only
 * stores the incoming string. OnShown parses it, builds one list entry for each value of the
 * PositionBereich enum and binds that list to the grid. Übernehmen writes the edited list back
 * into the string and returns OK. Abbrechen closes without changing it, so after a cancel Aufbau
 * still holds the caller's input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.ComponentModel;
using C1.Win.C1FlexGrid;

namespace Vallalia.Beratung.Design
{
    internal class PositionszeitraumForm : PositionedForm
    {
        /// <summary>
        /// Holds the caller's string until Übernehmen replaces it with the serialization of the
        /// grid rows.
        /// </summary>
        private string aufbau;
        private readonly Vallalia.ComponentModel.BindingListView<BausteinKuerzelPositionszeitraum.Positionszeitraum> zeitraumList;
        private Button abbrBn;
        private Button ueberBn;
        private Vallalia.Common.Controls.ProfessionalFlexGrid pzGrid;
        private Label label1;
        private System.ComponentModel.IContainer components = null;

        public PositionszeitraumForm(string aufbau)
        {
            InitializeComponent();
            this.Font = SystemFonts.MessageBoxFont;

            this.zeitraumList = new Vallalia.ComponentModel.BindingListView<BausteinKuerzelPositionszeitraum.Positionszeitraum>();
            this.aufbau = aufbau;
        }

        public string Aufbau
        {
            get { return this.aufbau; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                // The Typ column stores the DatumTyp enum value but displays the converter's
                // descriptive text for it, via a map filled with every enum member.
                Column c = this.pzGrid.Cols["Typ"];
                c.DataMap = new Dictionary<BausteinKuerzelPositionszeitraum.DatumTyp, string>();
                DescriptiveEnumConverter dec = new DescriptiveEnumConverter(typeof(BausteinKuerzelPositionszeitraum.DatumTyp));
                foreach (BausteinKuerzelPositionszeitraum.DatumTyp prio in Enum.GetValues(typeof(BausteinKuerzelPositionszeitraum.DatumTyp)))
                    c.DataMap.Add(prio, dec.ConvertToString(prio));
                var cf = this.pzGrid.Cols["Formatierung"];
                // Pipe-separated choices offered in the drop-down of the Formatierung cells.
                cf.ComboList = "dd.MM.yyyy|MM.yyyy|yyyy";

                var aufbau = BausteinKuerzelPositionszeitraum.FromStringPositionszeitraeume(this.aufbau);
                // Looping over the enum rather than over the parsed entries gives every area a
                // row, even one the string does not mention. Such a row gets a new entry that has
                // only its Bereich set.
                foreach (BausteinKuerzelPositionszeitraum.PositionBereich bereich in Enum.GetValues(typeof(BausteinKuerzelPositionszeitraum.PositionBereich)))
                {
                    BausteinKuerzelPositionszeitraum.Positionszeitraum zeitraum;
                    if (aufbau.TryGetValue(bereich, out zeitraum))
                        this.zeitraumList.Add(zeitraum);
                    else
                    {
                        zeitraum = new BausteinKuerzelPositionszeitraum.Positionszeitraum();
                        zeitraum.Bereich = bereich;
                        this.zeitraumList.Add(zeitraum);
                    }
                }

                // Binding only after the list is complete means the grid never shows a partial set
                // of areas.
                this.pzGrid.DataSource = this.zeitraumList;
            }
            catch (Exception ex)
            {
                // Any failure while preparing the grid, including a string that cannot be parsed,
                // is reported and the dialog closes without setting a DialogResult.
                ExceptionHandler.Show(this, ex);
                this.Close();
            }
        }

        private void abbrBn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ueberBn_Click(object sender, EventArgs e)
        {
            // Replaces the stored string only on confirmation, with the current state of the bound
            // rows.
            this.aufbau = BausteinKuerzelPositionszeitraum.ToStringPositionszeitraeume(this.zeitraumList);
            this.DialogResult = DialogResult.OK;
            this.Close();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PositionszeitraumForm));
            this.abbrBn = new Button();
            this.ueberBn = new Button();
            this.pzGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.label1 = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.pzGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.abbrBn.Location = new Point(615, 231);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new Size(75, 23);
            this.abbrBn.TabIndex = 0;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new EventHandler(this.abbrBn_Click);
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ueberBn.Location = new Point(516, 231);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new Size(93, 23);
            this.ueberBn.TabIndex = 1;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new EventHandler(this.ueberBn_Click);
            // 
            // pzGrid
            // 
            this.pzGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pzGrid.AutoGenerateColumns = false;
            this.pzGrid.AutoResize = false;
            this.pzGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.pzGrid.ColumnInfo = resources.GetString("pzGrid.ColumnInfo");
            this.pzGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.pzGrid.ExtendLastCol = true;
            this.pzGrid.Location = new Point(12, 12);
            this.pzGrid.Name = "pzGrid";
            this.pzGrid.Rows.Count = 1;
            this.pzGrid.Rows.DefaultSize = 17;
            this.pzGrid.ShowButtons = ShowButtonsEnum.Always;
            this.pzGrid.Size = new Size(678, 169);
            this.pzGrid.StyleInfo = resources.GetString("pzGrid.StyleInfo");
            this.pzGrid.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Location = new Point(12, 184);
            this.label1.Name = "label1";
            this.label1.Size = new Size(678, 34);
            this.label1.TabIndex = 3;
            this.label1.Text = "Ist für ein Positionsbereich kein Datumstyp angegeben wird automatisch die Einstellung des Positionsbereiches 'Standard' herangezogen.";
            // 
            // PositionszeitraumForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(702, 266);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pzGrid);
            this.Controls.Add(this.ueberBn);
            this.Controls.Add(this.abbrBn);
            this.MinimumSize = new Size(710, 300);
            this.Name = "PositionszeitraumForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Datum laut akt. Position";
            ((System.ComponentModel.ISupportInitialize)(this.pzGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Shows a workbook file in a form with an embedded spreadsheet control and a list of its sheets,
 * and reads and writes single cells addressed by KoordinatenVTS. The constructor requires a file
 * name, builds the controls and loads the file. If loading fails, it disposes the form and throws
 * IOException. Picking an entry in the list switches the control to that sheet. Writes skip cells
 * that hold a formula, and an empty value clears the cell instead of writing it.
 */
using Vallalia.Interop.VCF150;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vallalia.Utils.VTS;
using Vallalia.Stamm;

namespace Vallalia.Steuern.Formular
{
    internal class FormularVTS : System.Windows.Forms.Form
    {
        /// <summary>
        /// File that initVTS reads; set once in the constructor.
        /// </summary>
        private readonly string datei;

        #region Designer Erstelle Objekte

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Vallalia.Interop.AxF1Book F1Book;
        private ListBox lstBlatt;

        #endregion

        #region Konstruktoren / Destruktoren

        internal FormularVTS (string Datei)
        {
            this.datei = Datei;

            // Checked before any control exists, so a null name throws without creating controls.
            if (datei == null)
            {
                throw new System.NullReferenceException("Keine Datei übergeben!");
            }

            //
            // Erforderlich für die Windows Form-Designerunterstützung.
            //
            InitializeComponent();

            if (!initVTS())
            {
                this.Dispose();
                throw new System.IO.IOException("Ungültige Datei: " + Datei);
            }
        }

        #endregion

        #region Anschalten der Spreadsheet

        private bool initVTS()
        {
            // Display and editing options are set before the file is read.
            this.F1Book.ShowColHeading = true;
            this.F1Book.ShowRowHeading = true;
            this.F1Book.ShowEditBar = true;
            this.F1Book.AllowDesigner = true;
            this.F1Book.AllowInCellEditing = true;
            this.F1Book.ShowGridLines = true;
            this.F1Book.AllowSelections = true;
            this.F1Book.ShowSelections = F1ShowOffOnAutoConstants.F1On;
            this.F1Book.ShowHScrollBar = F1ShowOffOnAutoConstants.F1On;
            this.F1Book.ShowVScrollBar = F1ShowOffOnAutoConstants.F1On;
            
            short fehler = 0;
            try
            {
                // A COMException is written to the console and not rethrown, so loading goes on to
                // the check of fehler.
                this.F1Book.Read(datei, out fehler);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                System.Console.WriteLine(ex.ErrorCode.ToString() + ex.Message);
            }


            if (fehler > 0)
            {
                short i = 0;
                // i is raised before use, so entries run from "001 - " plus the first sheet's name
                // up to NumSheets. lstBlatt_SelectedIndexChanged parses the three-digit prefix
                // back into the sheet number.
                while (i < this.F1Book.NumSheets)
                {
                    i++;
                    lstBlatt.Items.Add(i.ToString("000") + " - " + this.F1Book.get_SheetName(i));
                }
                if (lstBlatt.Items.Count > 0)
                {
                    // Selecting the first entry raises SelectedIndexChanged, which shows that
                    // sheet at 100 % zoom.
                    lstBlatt.SelectedIndex = 0;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region Zugriff auf Inhalte

        public string GetWert(KoordinatenVTS Koord)
        {
            return GetWert(Koord, 0);
        }

        public string GetWert(KoordinatenVTS Koord, int offset)
        {
            if (Koord == null)
            {
                throw new System.ArgumentNullException("Die Koordinate ist NULL!");
            }

            if (!Koord.IsValid)
            {
                throw new System.ArgumentException("Die Koordinate ist nicht gültig: " + Koord);
            }

            // A cell without a formula yields its entry text, and a formula cell yields its text
            // instead of the formula. offset shifts the column, e.g. Spalte 3 with offset 2 reads
            // column 5.
            if (this.F1Book.get_FormulaSRC(Koord.Blatt, Koord.Zeile, Koord.Spalte + offset).Length == 0)
            {
                return this.F1Book.get_EntrySRC(Koord.Blatt, Koord.Zeile, Koord.Spalte + offset);
            }
            else
            {
                return this.F1Book.get_TextSRC(Koord.Blatt, Koord.Zeile, Koord.Spalte + offset);
            }
        }

        
        public string GetWertFormatted(KoordinatenVTS Koord)
        {
            if (Koord == null)
            {
                throw new System.ArgumentNullException("Die Koordinate ist NULL!");
            }

            if (!Koord.IsValid)
            {
                throw new System.ArgumentException("Die Koordinate ist nicht gültig: " + Koord);
            }

            // Unlike GetWert, this and GetWertNumeric take no offset and read exactly Koord's
            // column.
            return this.F1Book.get_FormattedTextSRC(Koord.Blatt, Koord.Zeile, Koord.Spalte);
        }

        
        public double GetWertNumeric(KoordinatenVTS Koord)
        {
            if (Koord == null)
            {
                throw new System.ArgumentNullException("Die Koordinate ist NULL!");
            }
            
            if (!Koord.IsValid)
            {
                throw new System.ArgumentException("Die Koordinate ist nicht gültig: " + Koord);
            }

            return this.F1Book.get_NumberSRC(Koord.Blatt, Koord.Zeile, Koord.Spalte);
        }

        
        public void AddWert(KoordinatenVTS Koord, string Wert)
        {
            AddWert(Koord, Wert, 0);
        }

        
        public void AddWert(KoordinatenVTS Koord, string Wert, int offset)
        {
            // Null or invalid coordinates are ignored here, whereas the read methods throw for
            // them.
            if (Koord == null)
            {
                return;
            }

            if (!Koord.IsValid)
            {
                return;
            }

            // hole die Koordinate und schaue ob eine Formel enthalten ist, 
            if (this.F1Book.get_FormulaSRC(Koord.Blatt, Koord.Zeile, Koord.Spalte + offset).Length > 0)
            {
                return;
            }
            if (Wert != null && Wert.Length > 0)
            {
                this.F1Book.set_EntrySRC(Koord.Blatt, Koord.Zeile, Koord.Spalte + offset, Wert);
            }
            else
            {
                // ClearRange works on the active sheet, so the coordinate's sheet is activated for
                // the call and the previous one restored.
                int oldSheet = this.F1Book.Sheet;
                this.F1Book.Sheet = Koord.Blatt;
                // This clears only the single cell at Spalte + offset, the same cell that writing
                // above touches.
                this.F1Book.ClearRange(Koord.Zeile, Koord.Spalte + offset, Koord.Zeile, Koord.Spalte + offset, F1ClearTypeConstants.F1ClearValues);
                this.F1Book.Sheet = oldSheet;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Sets or gets a value whether automatic recalculation is enabled for the workbook.
        /// </summary>
        public bool AutoRecalc
        {
            get
            {
                return this.F1Book.AutoRecalc;
            }
            set
            {
                this.F1Book.AutoRecalc = value;
            }
        }

        public bool ContainsFormula(KoordinatenVTS Koordinate)
        {
            // There is no null check here, so a null coordinate throws NullReferenceException.
            return this.F1Book.get_FormulaSRC(Koordinate.Blatt, Koordinate.Zeile, Koordinate.Spalte).Length > 0;
        }

        public string GetFormula(KoordinatenVTS Koordinate)
        {
            return this.F1Book.get_FormulaSRC(Koordinate.Blatt, Koordinate.Zeile, Koordinate.Spalte);
        }

        /// <summary>
        /// Speichert die VTS Datei mit Berechnung unter angegebenem Pfad
        /// </summary>
        /// <param name="pfad"></param>
        public void SaveCalcToFile(string pfad)
        {
            // Writes to the given path in the control's F1FileExcel5 file type, not to the file
            // that was read.
            this.F1Book.WriteEx(pfad, F1FileTypeConstants.F1FileExcel5);
        }
        #endregion

        private void lstBlatt_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Takes the first three characters of the entry, e.g. an entry starting "002 - "
            // selects sheet 2.
            int sheetNr = Convert.ToInt32(lstBlatt.SelectedItem.ToString().Substring(0, 3));
            this.F1Book.Sheet = sheetNr;
            this.F1Book.ViewScale = 100;
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Benutzte Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The spreadsheet control is disposed before the designer container and the base
                // form.
                this.F1Book.Dispose();
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormularVTS));
            this.F1Book = new Vallalia.Interop.AxF1Book();
            this.lstBlatt = new System.Windows.Forms.ListBox();
            ((System.ComponentModel.ISupportInitialize)(this.F1Book)).BeginInit();
            this.SuspendLayout();
            // 
            // F1Book
            // 
            this.F1Book.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.F1Book.Location = new System.Drawing.Point(138, 12);
            this.F1Book.Name = "F1Book";
            this.F1Book.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("F1Book.OcxState")));
            this.F1Book.Size = new System.Drawing.Size(489, 358);
            this.F1Book.TabIndex = 0;
            // 
            // lstBlatt
            // 
            this.lstBlatt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lstBlatt.FormattingEnabled = true;
            this.lstBlatt.Location = new System.Drawing.Point(3, 12);
            this.lstBlatt.Name = "lstBlatt";
            this.lstBlatt.Size = new System.Drawing.Size(129, 355);
            this.lstBlatt.TabIndex = 1;
            this.lstBlatt.SelectedIndexChanged += new System.EventHandler(this.lstBlatt_SelectedIndexChanged);
            // 
            // FormularVTS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(639, 382);
            this.Controls.Add(this.lstBlatt);
            this.Controls.Add(this.F1Book);
            this.Name = "FormularVTS";
            this.Text = "FormularVTS";
            ((System.ComponentModel.ISupportInitialize)(this.F1Book)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}

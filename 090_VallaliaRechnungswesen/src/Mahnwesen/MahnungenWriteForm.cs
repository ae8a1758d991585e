/*
 * Shows the printed letters in a grid so the user can confirm which were printed correctly, then
 * records the confirmed ones and saves their printed files. The constructor keeps only letters
 * whose IsPrinted flag is set, wraps each in a SelectedMhngBrief that starts out selected, and
 * sorts them by account number and then Mahnstufe. OnShown binds that list to the grid, which
 * shows letters as the parent band and their Belege as the child band. The OK button runs
 * SetDruckKz, which makes all writes between BeginWriteKz and EndWriteKz and can also merge the
 * selected letters into one PDF.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
   /// <summary>
   /// Fenster. um die Mahnungen zum Drucken freigeben
   /// </summary>
   internal class MahnungenWriteForm : Form
   {
      #region private Members

      /// <summary>
      /// Supplies the mode flags checked here and receives every write; Dispose sets it to null.
      /// </summary>
      private MahnungBaseManagement management;
      /// <summary>
      /// Filled and sorted in the constructor, bound to the grid in OnShown and walked by
      /// SetDruckKz, so the grid and the writes see the same objects and Selected flags.
      /// </summary>
      private List<SelectedMhngBrief> briefeList;

      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.Button abbrBn;
      private System.Windows.Forms.Button okBn;
      private Infragistics.Win.UltraWinGrid.UltraGrid mhngGrid;
      private System.Windows.Forms.BindingSource selectedMhngBriefBindingSource;
      private System.Windows.Forms.CheckBox allInOnePdfChk;
      #endregion

      #region constructor

      public MahnungenWriteForm(MahnungBaseManagement management, MahnbriefPrintedCollection briefe)
      {
      	InitializeComponent();

         // Enter runs okBn_Click, so it starts the writes just as a click on OK does; Escape
         // closes through abbrBn.
         this.AcceptButton = this.okBn;
         this.CancelButton = this.abbrBn;

         this.management = management;
         this.allInOnePdfChk.Checked = false;
         // In Asp mode the checkbox is hidden, and SetDruckKz checks IsAspMode again before
         // building a PDF.
         this.allInOnePdfChk.Visible = !management.IsAspMode;

         this.briefeList = new List<SelectedMhngBrief>();
         foreach (MahnbriefPrinted mhngBrief in briefe)
         {
            // Letters that are not printed are dropped here and never appear in the grid.
            if (mhngBrief.IsPrinted)
               briefeList.Add(new SelectedMhngBrief(mhngBrief));
         }

         // Caches one TextNumberComparable per account number, with case-insensitive keys, so each
         // number is built once and not on every comparison during the sort.
         Dictionary<string, TextNumberComparable> nrsComparer = new Dictionary<string, TextNumberComparable>(StringComparer.OrdinalIgnoreCase);

         briefeList.Sort(
            delegate(SelectedMhngBrief x, SelectedMhngBrief y)
            {
               // The test is on object identity: two letters with the same Konto instance fall
               // through to the Mahnstufe comparison below.
               if (!object.ReferenceEquals(x.PrintedBrief.Konto, y.PrintedBrief.Konto))
               {
                  TextNumberComparable xInt, yInt;

                  if (!nrsComparer.TryGetValue(x.PrintedBrief.Konto.Kontonummer, out xInt))
                  {
                     xInt = new TextNumberComparable(x.PrintedBrief.Konto.Kontonummer, true, null);
                     nrsComparer.Add(x.PrintedBrief.Konto.Kontonummer, xInt);
                  }
                  if (!nrsComparer.TryGetValue(y.PrintedBrief.Konto.Kontonummer, out yInt))
                  {
                     yInt = new TextNumberComparable(y.PrintedBrief.Konto.Kontonummer, true, null);
                     nrsComparer.Add(y.PrintedBrief.Konto.Kontonummer, yInt);                     
                  }

                  return xInt.CompareTo(yInt);
               }

               // A missing Mahnstufe counts as -123, so letters shown as "Alle" sort before any
               // real level; for example, null against 2 gives -123.CompareTo(2), which is
               // negative.
               return x.PrintedBrief.Mahnstufe.GetValueOrDefault(-123).CompareTo(y.PrintedBrief.Mahnstufe.GetValueOrDefault(-123));
            }
         );
      }

      #endregion

      #region protected Methods

      protected override void OnShown(EventArgs e)
      {
         base.OnShown(e);

         // The list is bound here and not in the constructor, so the grid is filled only when the
         // form is shown.
         this.selectedMhngBriefBindingSource.DataSource = briefeList;      

         // sollte nie eintreten
         if (!this.management.IsFibuMaskeAktiv)
         {
            MessageBox.Show(this, "Die vallalia.fibu ist noch nicht freigeschaltet.\r\nMahnlauf setzen für diesen Mandanten ist noch nicht möglich.", "Mahnlauf setzen nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // The form closes straight after being shown and okBn_Click has not set
            // DialogResult.OK, so the caller does not get OK.
            this.Close();
         }
      }
      #endregion

      #region private Methods & Eventhandlers

      private void abbrBn_Click(object sender, EventArgs e)
      {
         this.Close();
      }

      private void okBn_Click(object sender, EventArgs e)
      {
         // The dialog closes only if SetDruckKz succeeds; if it fails, the error has already been
         // shown and the dialog stays open with its selections.
         if (this.SetDruckKz())
         {
            this.DialogResult = DialogResult.OK;
            this.Close();
         }
      }

      private void mhngGrid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
      {
         this.mhngGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.Horizontal;
         this.mhngGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
         this.mhngGrid.DisplayLayout.Override.HeaderAppearance.BackColor = Vallalia.Common.VallaliaColorTable.GridHeaderGradientBegin; 
         this.mhngGrid.DisplayLayout.Override.HeaderAppearance.BackColor2 = Vallalia.Common.VallaliaColorTable.GridHeaderGradientEnd; 
         this.mhngGrid.DisplayLayout.Override.HeaderAppearance.BorderColor = Vallalia.Common.VallaliaColorTable.GridHeaderBorder;
         this.mhngGrid.DisplayLayout.Override.HeaderAppearance.BorderColor2 = Vallalia.Common.VallaliaColorTable.GridHeaderBorder;

         // Hides every column in both bands first, so only the columns shown again below are
         // visible. Band 0 holds the letters and band 1 holds their Belege.
         foreach (Infragistics.Win.UltraWinGrid.UltraGridColumn column in this.mhngGrid.DisplayLayout.Bands[0].Columns)
            column.Hidden = true;

         foreach (Infragistics.Win.UltraWinGrid.UltraGridColumn column in this.mhngGrid.DisplayLayout.Bands[1].Columns)
            column.Hidden = true;

         this.mhngGrid.DisplayLayout.Bands[0].Columns["Selected"].Header.Caption = String.Empty;
         this.mhngGrid.DisplayLayout.Bands[0].Columns["Selected"].Width = 30;
         // Edit lets one click toggle the checkbox, while the rest of the grid keeps CellSelect
         // from above.
         this.mhngGrid.DisplayLayout.Bands[0].Columns["Selected"].CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.Edit;
         this.mhngGrid.DisplayLayout.Bands[0].Columns["Selected"].Hidden = false;

         this.mhngGrid.DisplayLayout.Bands[0].Columns["Konto"].Width = 200;
         this.mhngGrid.DisplayLayout.Bands[0].Columns["Konto"].Hidden = false;

         this.mhngGrid.DisplayLayout.Bands[0].Columns["Mahnstufe"].Header.Caption = "MS Einst.";
         this.mhngGrid.DisplayLayout.Bands[0].Columns["Mahnstufe"].Width = 60;
         this.mhngGrid.DisplayLayout.Bands[0].Columns["Mahnstufe"].Hidden = false;



         this.mhngGrid.DisplayLayout.Bands[1].Columns["Faelligkeitsdatum"].Header.Caption = "fällig";
         this.mhngGrid.DisplayLayout.Bands[1].Columns["Faelligkeitsdatum"].Width = 80;
         this.mhngGrid.DisplayLayout.Bands[1].Columns["Faelligkeitsdatum"].Hidden = false;

         // N2 shows the amount with two decimals, for example 1234.5 as 1,234.50 in an
         // invariant-style culture.
         this.mhngGrid.DisplayLayout.Bands[1].Columns["Rechnung"].Format = "N2";
         this.mhngGrid.DisplayLayout.Bands[1].Columns["Rechnung"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
         this.mhngGrid.DisplayLayout.Bands[1].Columns["Rechnung"].Hidden = false;

         this.mhngGrid.DisplayLayout.Bands[1].Columns["Zahlung"].Format = "N2";
         this.mhngGrid.DisplayLayout.Bands[1].Columns["Zahlung"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
         this.mhngGrid.DisplayLayout.Bands[1].Columns["Zahlung"].Hidden = false;

         this.mhngGrid.DisplayLayout.Bands[1].Columns["Rest"].Format = "N2";
         this.mhngGrid.DisplayLayout.Bands[1].Columns["Rest"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
         this.mhngGrid.DisplayLayout.Bands[1].Columns["Rest"].Hidden = false;

         this.mhngGrid.DisplayLayout.Bands[1].Columns["Zinsen"].Format = "N2";
         this.mhngGrid.DisplayLayout.Bands[1].Columns["Zinsen"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
         this.mhngGrid.DisplayLayout.Bands[1].Columns["Zinsen"].Hidden = false;
                  
         this.mhngGrid.DisplayLayout.Bands[1].Columns["FaelligeTage"].Header.Caption = "FT";
         this.mhngGrid.DisplayLayout.Bands[1].Columns["FaelligeTage"].Width = 40;
         this.mhngGrid.DisplayLayout.Bands[1].Columns["FaelligeTage"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
         this.mhngGrid.DisplayLayout.Bands[1].Columns["FaelligeTage"].Hidden = false;

         this.mhngGrid.DisplayLayout.Bands[1].Columns["Mahnstufe"].Header.Caption = "MS";
         this.mhngGrid.DisplayLayout.Bands[1].Columns["Mahnstufe"].Width = 40;
         this.mhngGrid.DisplayLayout.Bands[1].Columns["Mahnstufe"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
         this.mhngGrid.DisplayLayout.Bands[1].Columns["Mahnstufe"].Hidden = false;
      }

      /// <summary>
      /// Returns true when the writes and the save finish without an exception and false after
      /// showing the error, which okBn_Click uses to decide whether to close.
      /// </summary>
      private bool SetDruckKz()
      {
         try
         {
            this.Cursor = Cursors.WaitCursor;

            // Keeps the selected letters in grid order, so a merged PDF follows the same order as
            // the sorted list.
            List<SelectedMhngBrief> savedFiles = new List<SelectedMhngBrief>();

            // Paired with EndWriteKz in the finally below, so the write bracket is closed even
            // when a write or the save throws.
            this.management.BeginWriteKz();
            try
            {
               // Keys are compared by array reference, not by content; Add throws if
               // GetPrintedFile returns an array instance that is already a key.
               Dictionary<byte[], List<MahnungBeleg>> printedFiles = new Dictionary<byte[], List<MahnungBeleg>>();

               foreach (SelectedMhngBrief itemBrief in briefeList)
               {
                  if (itemBrief.Selected)
                  {
                     savedFiles.Add(itemBrief);

                     byte[] rtfFile = itemBrief.PrintedBrief.GetPrintedFile();                     
                     List<MahnungBeleg> bls = new List<MahnungBeleg>();

                     printedFiles.Add(rtfFile, bls);

                     foreach (var beleg in itemBrief.Belege)
                     {
                        bls.Add(beleg);
                     }

                     // Runs once for each selected letter, before anything is saved; if it throws,
                     // the exception skips SaveMahnungsdrucke, passes through EndWriteKz and makes
                     // the method return false.
                     this.management.WriteKzPostbuch(this, itemBrief.PrintedBrief.Konto, rtfFile);
                  }
               }

               // Also runs with an empty dictionary when no letter is selected.
               this.management.SaveMahnungsdrucke(printedFiles);

               // Needs at least two saved letters, so a single selection never produces a multi
               // PDF, even when the box is checked.
               if (this.allInOnePdfChk.Checked && savedFiles.Count > 1 && !this.management.IsAspMode)
               {
                  // PDF errors are caught here and shown, but they do not change the result: the
                  // writes already made stand and the method still returns true.
                  try
                  {
                     using (SaveFileDialog dlgSave = new SaveFileDialog())
                     {
                        dlgSave.Title = "Multi PDF";
                        dlgSave.Filter = "PDF-Datei|*.pdf";
                        dlgSave.OverwritePrompt = true;

                        if (dlgSave.ShowDialog(this) == DialogResult.OK)
                        {
                           using (Vallalia.Kanzlei.Text20.VallaliaServerTextControl20 txtCtrl = new Vallalia.Kanzlei.Text20.VallaliaServerTextControl20())
                           {
                              // Clears the control, then appends each letter's Text in savedFiles
                              // order to build one document.
                              txtCtrl.InternalControl.Text = string.Empty;                              
                              foreach (SelectedMhngBrief itemBrief in savedFiles)
                              {
                                 txtCtrl.InternalControl.AppendFromString(itemBrief.PrintedBrief.Text, true, true);
                              }

                              txtCtrl.InternalControl.SaveToFilePdf(dlgSave.FileName, false);
                           }
                        }
                     }
                  }
                  catch (Exception ex)
                  {
                     Vallalia.Common.ExceptionHandler.Show(this, new Exception("Fehler beim erstellen der Multi PDF.", ex));
                  }
               }
            }
            finally
            {
               this.management.EndWriteKz();
            }                        
            // Reached only when nothing outside the PDF block threw.
            return true;
         }
         catch (Exception ex)
         {
            Vallalia.Common.ExceptionHandler.Show(this, ex);
            return false;
         }
         finally
         {
            // Restores the cursor on both the success path and the error path.
            this.Cursor = Cursors.Default;
         }
      }

      #region IDisposable Members

      /// <summary>
      /// Drops the references to the management object and the list, then disposes the designer
      /// components.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if(disposing) {
            this.management = null;
            this.briefeList = null;
         }

         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
      #endregion

      private void InitializeComponent()
      {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("SelectedMhngBrief", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Selected");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Konto");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn13 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Mahnstufe");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn14 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Belege");
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand3 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Belege", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn15 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MahnungKonto");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn16 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("OposBeleg");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn17 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Belegnummer");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn18 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Faelligkeitsdatum");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn19 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Belegdatum");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn35 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("FaelligBelegDatum");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Rechnung");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn36 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Zahlung");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn20 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Rest");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn37 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LetzteMahnDatum");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn38 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LetzteMahnstufe");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn21 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Mahnstufe");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn22 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Mahngebuehr");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Zinsen");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn39 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("FaelligeTage");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            this.abbrBn = new System.Windows.Forms.Button();
            this.okBn = new System.Windows.Forms.Button();
            this.mhngGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.selectedMhngBriefBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.allInOnePdfChk = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.mhngGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.selectedMhngBriefBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(777, 363);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 0;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // okBn
            // 
            this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBn.Location = new System.Drawing.Point(662, 363);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(109, 23);
            this.okBn.TabIndex = 1;
            this.okBn.Text = "Mahnlauf setzen";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new System.EventHandler(this.okBn_Click);
            // 
            // mhngGrid
            // 
            this.mhngGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mhngGrid.DataSource = this.selectedMhngBriefBindingSource;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.mhngGrid.DisplayLayout.Appearance = appearance1;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn10.Header.VisiblePosition = 1;
            ultraGridColumn13.Header.VisiblePosition = 2;
            ultraGridColumn14.Header.VisiblePosition = 3;
            ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn10,
            ultraGridColumn13,
            ultraGridColumn14});
            ultraGridColumn15.Header.VisiblePosition = 0;
            ultraGridColumn15.Hidden = true;
            ultraGridColumn16.Header.VisiblePosition = 1;
            ultraGridColumn16.Hidden = true;
            ultraGridColumn17.Header.VisiblePosition = 2;
            ultraGridColumn18.Header.VisiblePosition = 3;
            ultraGridColumn19.Header.VisiblePosition = 4;
            ultraGridColumn19.Hidden = true;
            ultraGridColumn35.Header.VisiblePosition = 5;
            ultraGridColumn3.Header.VisiblePosition = 6;
            ultraGridColumn36.Header.VisiblePosition = 7;
            ultraGridColumn20.Header.VisiblePosition = 8;
            ultraGridColumn37.Header.VisiblePosition = 9;
            ultraGridColumn37.Hidden = true;
            ultraGridColumn38.Header.VisiblePosition = 11;
            ultraGridColumn38.Hidden = true;
            ultraGridColumn21.Header.VisiblePosition = 12;
            ultraGridColumn22.Header.VisiblePosition = 14;
            ultraGridColumn22.Hidden = true;
            ultraGridColumn2.Header.VisiblePosition = 13;
            ultraGridColumn39.Header.VisiblePosition = 10;
            ultraGridBand3.Columns.AddRange(new object[] {
            ultraGridColumn15,
            ultraGridColumn16,
            ultraGridColumn17,
            ultraGridColumn18,
            ultraGridColumn19,
            ultraGridColumn35,
            ultraGridColumn3,
            ultraGridColumn36,
            ultraGridColumn20,
            ultraGridColumn37,
            ultraGridColumn38,
            ultraGridColumn21,
            ultraGridColumn22,
            ultraGridColumn2,
            ultraGridColumn39});
            this.mhngGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.mhngGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand3);
            this.mhngGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.mhngGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance13.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance13.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance13.BorderColor = System.Drawing.SystemColors.Window;
            this.mhngGrid.DisplayLayout.GroupByBox.Appearance = appearance13;
            appearance16.ForeColor = System.Drawing.SystemColors.GrayText;
            this.mhngGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance16;
            this.mhngGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance17.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance17.BackColor2 = System.Drawing.SystemColors.Control;
            appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance17.ForeColor = System.Drawing.SystemColors.GrayText;
            this.mhngGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance17;
            this.mhngGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.mhngGrid.DisplayLayout.MaxRowScrollRegions = 1;
            this.mhngGrid.DisplayLayout.NewBandLoadStyle = Infragistics.Win.UltraWinGrid.NewBandLoadStyle.Hide;
            this.mhngGrid.DisplayLayout.NewColumnLoadStyle = Infragistics.Win.UltraWinGrid.NewColumnLoadStyle.Hide;
            appearance18.BackColor = System.Drawing.SystemColors.Window;
            appearance18.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mhngGrid.DisplayLayout.Override.ActiveCellAppearance = appearance18;
            appearance19.BackColor = System.Drawing.SystemColors.Highlight;
            appearance19.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.mhngGrid.DisplayLayout.Override.ActiveRowAppearance = appearance19;
            this.mhngGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.mhngGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance20.BackColor = System.Drawing.SystemColors.Window;
            this.mhngGrid.DisplayLayout.Override.CardAreaAppearance = appearance20;
            appearance21.BorderColor = System.Drawing.Color.Silver;
            appearance21.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.mhngGrid.DisplayLayout.Override.CellAppearance = appearance21;
            this.mhngGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.mhngGrid.DisplayLayout.Override.CellPadding = 0;
            appearance22.BackColor = System.Drawing.SystemColors.Control;
            appearance22.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance22.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance22.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance22.BorderColor = System.Drawing.SystemColors.Window;
            this.mhngGrid.DisplayLayout.Override.GroupByRowAppearance = appearance22;
            appearance28.TextHAlignAsString = "Left";
            this.mhngGrid.DisplayLayout.Override.HeaderAppearance = appearance28;
            this.mhngGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.mhngGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.XPThemed;
            appearance29.BackColor = System.Drawing.SystemColors.Window;
            appearance29.BorderColor = System.Drawing.Color.Silver;
            this.mhngGrid.DisplayLayout.Override.RowAppearance = appearance29;
            this.mhngGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance30.BackColor = System.Drawing.SystemColors.ControlLight;
            this.mhngGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance30;
            this.mhngGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.mhngGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.mhngGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.mhngGrid.Location = new System.Drawing.Point(12, 12);
            this.mhngGrid.Name = "mhngGrid";
            this.mhngGrid.Size = new System.Drawing.Size(840, 345);
            this.mhngGrid.TabIndex = 2;
            this.mhngGrid.Text = "ultraGrid1";
            this.mhngGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.mhngGrid_InitializeLayout);
            // 
            // selectedMhngBriefBindingSource
            // 
            this.selectedMhngBriefBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.Mahnwesen.MahnungenWriteForm.SelectedMhngBrief);
            // 
            // allInOnePdfChk
            // 
            this.allInOnePdfChk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.allInOnePdfChk.AutoSize = true;
            this.allInOnePdfChk.Location = new System.Drawing.Point(12, 369);
            this.allInOnePdfChk.Name = "allInOnePdfChk";
            this.allInOnePdfChk.Size = new System.Drawing.Size(114, 17);
            this.allInOnePdfChk.TabIndex = 3;
            this.allInOnePdfChk.Text = "Multi PDF erstellen";
            this.allInOnePdfChk.UseVisualStyleBackColor = true;
            // 
            // MahnungenWriteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(864, 398);
            this.Controls.Add(this.allInOnePdfChk);
            this.Controls.Add(this.mhngGrid);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.abbrBn);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "MahnungenWriteForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Waren die gedruckten Mahnungen korrekt?";
            ((System.ComponentModel.ISupportInitialize)(this.mhngGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.selectedMhngBriefBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

      }
      #endregion

      #region embedded Classes
      /// <summary>
      /// Wraps one printed letter for the grid: it starts out selected, exposes read-only display
      /// columns and raises PropertyChanged only when Selected really changes, so the bound
      /// checkbox stays in sync.
      /// </summary>
      public class SelectedMhngBrief : INotifyPropertyChanged
      {
         #region internal Members

         private readonly MahnbriefPrinted printedBrief;
         private bool selected;
         #endregion

         #region constructor

         internal SelectedMhngBrief(MahnbriefPrinted printedBrief)
         {
            this.printedBrief = printedBrief;

            this.selected = true;
         }
         #endregion

         #region public Properties

         /// <summary>
         /// Hidden from data binding, so the grid gets no column for the wrapped letter itself.
         /// </summary>
         [System.ComponentModel.Browsable(false)]
         public MahnbriefPrinted PrintedBrief
         {
            get
            {
               return this.printedBrief;
            }
         }

         public bool Selected
         {
            get
            {
               return this.selected;
            }
            set
            {
               if (this.selected != value)
               {
                  this.selected = value;
                  this.OnPropertyChanged(new PropertyChangedEventArgs("Selected"));
               }
            }
         }

         public string Konto
         {
            get
            {
               // Joins number and name, for example account 10001 named "Muster" shows as "10001 -
               // Muster".
               return this.printedBrief.Konto.Kontonummer + " - " + printedBrief.Konto.Kontobezeichnung;
            }
         }

         public string Mahnstufe
         {
            get
            {
               // A missing level is shown as "Alle", matching the -123 used in the constructor's
               // sort.
               if (this.PrintedBrief.Mahnstufe.HasValue)
                  return this.PrintedBrief.Mahnstufe.ToString();
               else
                  return "Alle";
            }
         }

         public List<MahnungBeleg> Belege
         {
            get
            {
               // Returns the letter's own list, so the grid's child band and SetDruckKz read the
               // same Belege.
               return this.printedBrief.Belege;
            }
         }
         #endregion

         #region INotifyPropertyChanged Members

         public event PropertyChangedEventHandler PropertyChanged;

         protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
         {
            if (this.PropertyChanged != null)
               this.PropertyChanged(this, e);
         }
         #endregion
      }
      #endregion
   }

}

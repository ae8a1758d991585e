/*
 * Combines a spreadsheet view, formula bar, formatting toolbar and a Baustein selection panel into
 * one editing control. Init must run first: it stores the drive, rebuilds the Kuerzel collection
 * and creates a detection object bound to the workbook view, whose selection events feed the
 * panel. SetExcel then loads a workbook from a file or from bytes into the view. Toolbar handlers
 * write formatting to the current range selection, and the selection-changed handler reads it back
 * into the toolbar. Most workbook reads and writes are bracketed by GetLock and ReleaseLock on the
 * view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Vallalia.Beratung;
using Vallalia.Beratung.Editable;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;
using UnderlineStyle = SpreadsheetGear.UnderlineStyle;

namespace Vallalia.Kanzlei.Excel
{
    /// <summary>
    /// Shared state is set up in this order: the constructor prepares the view and context menu,
    /// Init sets vallaliaDrive and bausteinDetection, and the edit events keep inEdit current.
    /// </summary>
    [Designer(typeof(VallaliaExcelEditControlDesigner))]
    [Description( "Steuerelement zum einrichten einer Excel Vorlage mit Bausteinen" )] 
	public class VallaliaExcelEditControl : UserControl
	{
        #region Member

        private IContainer components;
        private SplitContainer splitContainer;
        private WorkbookView workbookView;
        private FormulaBar formulaBar;
        private BausteinSelectionControl bausteinSelectionControl;
        private Vallalia.Common.Controls.ToolStripEx toolStrip;
        private ToolStripButton toolStripButtonFett;
        private ToolStripButton toolStripButtonKursiv;
        private ToolStripButton toolStripButtonUnterstreichen;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripButton toolStripButtonTextLinks;
        private ToolStripButton toolStripButtonZentriert;
        private ToolStripButton toolStripButtonTextRechts;
        private ToolStripButton toolStripButtonVerbinden;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripButton toolStripButtonFunktion;
        private ToolStripComboBox toolStripComboBoxFonts;
        private ToolStripSeparator toolStripSeparator10;
        private Common.Controls.ToolStripNumericUpDown toolStripNumericUpDownSchriftgrad;

        /// <summary>
        /// Set by CellBeginEdit and cleared by CellEndEdit; the panel double-click uses it to pick
        /// between editing the open editor text and appending to the cell value.
        /// </summary>
        internal bool inEdit;
		/// <summary>
		/// Empty until Init runs; both SetExcel overloads throw while it is empty, so Init must be
		/// called first.
		/// </summary>
		internal string vallaliaDrive;
        /// <summary>
        /// Replaced on every Init and unhooked in DisposeBausteinDetection; the Baustein handlers
        /// dereference it and so assume Init has run.
        /// </summary>
        private BausteinKuerzelDetection bausteinDetection;
        #endregion
		public VallaliaExcelEditControl()
		{
			InitializeComponent();


            // Each installed font family name becomes a combo entry; the font collection is
            // disposed once it has been read.
            using ( var fonts = new InstalledFontCollection() )
			{
				foreach ( var family in fonts.Families )
				{
					toolStripComboBoxFonts.Items.Add( family.Name );
				}
			}

			// Replaces the view's workbook with a new one created for the de-DE culture and
			// switches the workbook set to R1C1 references, holding the view lock throughout.
			this.workbookView.GetLock();
			try
			{
				//Speicher, Formatierung etc!
				this.workbookView.ActiveWorkbook
					= Factory.GetWorkbook( new System.Globalization.CultureInfo( "de-DE" ) );
				this.workbookView.ActiveWorkbookSet.ReferenceStyle = ReferenceStyle.R1C1;
			}
			finally
			{
				this.workbookView.ReleaseLock();
			}

			#region Kontexmenue anpassen

			// Each RemoveAt shifts the later items down, so every index refers to the menu as left
			// by the previous removals; reordering or dropping a call changes which items
			// disappear.
			this.workbookView.ContextMenuStrip.Items.RemoveAt( 3 );
			this.workbookView.ContextMenuStrip.Items.RemoveAt( 4 );
			this.workbookView.ContextMenuStrip.Items.RemoveAt( 4 );
			this.workbookView.ContextMenuStrip.Items.RemoveAt( 12 );
			this.workbookView.ContextMenuStrip.Items.RemoveAt( 12 );
			this.workbookView.ContextMenuStrip.Items.RemoveAt( 12 );
			this.workbookView.ContextMenuStrip.Items.RemoveAt( 12 );
			this.workbookView.ContextMenuStrip.Items.RemoveAt( 12 );
			this.workbookView.ContextMenuStrip.Items.RemoveAt( 12 );
			this.workbookView.ContextMenuStrip.Items.RemoveAt( 12 );
			this.workbookView.ContextMenuStrip.Items.RemoveAt( 12 );
			this.workbookView.ContextMenuStrip.Items.RemoveAt( 12 );
			this.workbookView.ContextMenuStrip.Items.RemoveAt( 12 );
			this.workbookView.ContextMenuStrip.Items.RemoveAt( 12 );
			this.workbookView.ContextMenuStrip.Items.RemoveAt( 12 );
			// These indexes are positions in the shortened menu, so they depend on the removals
			// above.
			this.workbookView.ContextMenuStrip.Items[ 0 ].Text = "Ausschneiden";
			this.workbookView.ContextMenuStrip.Items[ 1 ].Text = "Kopieren";
			this.workbookView.ContextMenuStrip.Items[ 2 ].Text = "Einfügen";
			this.workbookView.ContextMenuStrip.Items[ 4 ].Text = "Inhalt löschen";
			this.workbookView.ContextMenuStrip.Items[ 7 ].Text = "Kommentar einfügen";
			this.workbookView.ContextMenuStrip.Items[ 8 ].Text = "Kommentar verändern";
			this.workbookView.ContextMenuStrip.Items[ 9 ].Text = "Kommentar löschen";
			this.workbookView.ContextMenuStrip.Items[ 10 ].Text = "Kommentar einblenden";
			this.workbookView.ContextMenuStrip.Items[ 11 ].Text = "Kommentar ausblenden";

			// A separator and three entries are appended after the remaining items, and each opens
			// a modal dialog on the view.
			this.workbookView.ContextMenuStrip.Items.Add( new ToolStripSeparator() );
			this.workbookView.ContextMenuStrip.Items.Add( "Zellen formatieren...",
				null, new EventHandler( this.zellenFormatierenToolStripMenuItem_Click ) );
			this.workbookView.ContextMenuStrip.Items.Add( "Zellen einfügen...",
				null, new EventHandler( this.zellenEinfuegenToolStripMenuItem_Click ) );
			this.workbookView.ContextMenuStrip.Items.Add( "Zellen löschen...",
				null, new EventHandler( this.zellenLoeschenToolStripMenuItem_Click ) );

			#endregion			
		}

        /// <summary>
        /// These getters expose the inner controls, and the attribute lets the designer serialize
        /// their content.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("WorkbookView des Controls")]
        public WorkbookView WorkbookView
        {
            get { return workbookView;  }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("FormulaBar des Controls")]
        public FormulaBar FormulaBar
        {
            get { return formulaBar;  }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("ToolStrip des Controls")]
        public ToolStrip ToolStrip
        {
            get { return toolStrip;  }
        }

        /// <summary>
        /// Throws on an empty drive or a null collection. The caller's collection is not changed:
        /// its entries are copied, those whose Typ.AlwaysRtf is set are dropped, and the rest are
        /// appended to a collection freshly loaded from the drive. For example, 5 passed entries
        /// with 2 AlwaysRtf ones add 3 entries after the loaded ones. That merged collection drives
        /// both the detection and the panel list for TextTyp.Ssg.
        /// </summary>
        public void Init( string laufwerk, BausteinKuerzelCollection kuerzel )
        {
            if ( string.IsNullOrEmpty( laufwerk ) )
                throw new ArgumentException( "Kein Zentrallaufwerk angegeben." );
            if ( kuerzel == null )
                throw new ArgumentNullException( "kuerzel" );

            vallaliaDrive = laufwerk;

            // Unhooks the previous detection first so its SelectionChanged no longer reaches this
            // control after a second Init.
            DisposeBausteinDetection();

            var alt = new List<BausteinKuerzelBase>( kuerzel );
			alt.RemoveAll( item => item.Typ.AlwaysRtf );

			// neu laden da referenzen riskant sind!
			kuerzel = new BausteinKuerzelCollection( laufwerk, true );
			kuerzel.AddRange( alt );

			bausteinDetection
					= BausteinKuerzelDetection.GetDetectionSsg(vallaliaDrive, workbookView, kuerzel);
            bausteinDetection.SelectionChanged += bausteinDetection_SelectionChanged;

            this.bausteinSelectionControl.DisplayBausteine( vallaliaDrive, TextTyp.Ssg, kuerzel );
        }

        /// <summary>
        /// Returns false and leaves the current workbook untouched when
        /// KorrespondenzExcel.TryConvert fails; on success the converted bytes go through the byte
        /// overload.
        /// </summary>
        public bool SetExcel( string fileName )
        {
            if ( string.IsNullOrEmpty( vallaliaDrive ) )
                throw new ArgumentException( "Erst die Init Methode mit Laufwerk übergabe aufrufen." );
            if ( string.IsNullOrEmpty( fileName ) )
                throw new ArgumentException( "Keine Datei angegeben." );

            byte[] data;

            if ( KorrespondenzExcel.TryConvert( vallaliaDrive, fileName, out data ) )
            {
                SetExcel( data );

                return true;
            }

            return false;
        }

        /// <summary>
        /// Opens the bytes in the view's own workbook set and makes the new workbook active before
        /// closing the previous one. If opening throws, the old workbook stays active and the
        /// finally block still releases the lock.
        /// </summary>
        public void SetExcel( byte[] fileData )
        {
            if ( string.IsNullOrEmpty( vallaliaDrive ) )
                throw new ArgumentException( "Erst die Init Methode mit Laufwerk übergabe aufrufen." );
            if ( fileData == null )
                throw new ArgumentNullException( "fileData" );

            this.workbookView.GetLock();
            try
            {
                IWorkbook vorher = this.workbookView.ActiveWorkbook;
                this.workbookView.ActiveWorkbook
                    = this.workbookView.ActiveWorkbookSet.Workbooks.OpenFromMemory( fileData );
                if ( vorher != null )
                    vorher.Close();
            }
            finally
            {
                this.workbookView.ReleaseLock();
            }
        }

        /// <summary>
        /// Only unhooks the handler and drops the reference; nothing is disposed. It does nothing
        /// when no detection exists, so it may be called repeatedly.
        /// </summary>
        private void DisposeBausteinDetection()
        {
            if ( bausteinDetection != null )
            {
                bausteinDetection.SelectionChanged -= bausteinDetection_SelectionChanged;
                bausteinDetection = null;
            }
        }

		#region WorkBookView Events

		private void workbookView_CellBeginEdit( object sender, CellBeginEditEventArgs e )
		{
            inEdit = true;
		}

		private void workbookView_CellEndEdit( object sender, CellEndEditEventArgs e )
		{
            inEdit = false;
		}

		/// <summary>
		/// toolStrip_Click also calls this with null sender and args, so it must not use either.
		/// Only Left, Right and Center check an alignment button; any other alignment clears all
		/// three.
		/// </summary>
		private void workbookView_RangeSelectionChanged( object sender, RangeSelectionChangedEventArgs e )
		{
			this.workbookView.GetLock();
			try
			{

			this.toolStripButtonFett.Checked = workbookView.RangeSelection.Font.Bold;
			this.toolStripButtonKursiv.Checked = workbookView.RangeSelection.Font.Italic;

			if ( workbookView.RangeSelection.Font.Underline != UnderlineStyle.None )
				this.toolStripButtonUnterstreichen.Checked = true;
			else
				this.toolStripButtonUnterstreichen.Checked = false;

			switch ( workbookView.RangeSelection.HorizontalAlignment )
			{
				case HAlign.Left:
					this.toolStripButtonTextLinks.Checked = true;
					this.toolStripButtonTextRechts.Checked = false;
					this.toolStripButtonZentriert.Checked = false;
					break;
				case HAlign.Right:
					this.toolStripButtonTextLinks.Checked = false;
					this.toolStripButtonTextRechts.Checked = true;
					this.toolStripButtonZentriert.Checked = false;
					break;
				case HAlign.Center:
					this.toolStripButtonTextLinks.Checked = false;
					this.toolStripButtonTextRechts.Checked = false;
					this.toolStripButtonZentriert.Checked = true;
					break;
				default:
					this.toolStripButtonTextLinks.Checked = false;
					this.toolStripButtonTextRechts.Checked = false;
					this.toolStripButtonZentriert.Checked = false;
					break;
			}

			this.toolStripButtonVerbinden.Checked = workbookView.RangeSelection.MergeCells;

			// The handler is detached while the combo is set from the selection, so this
			// programmatic change is not written back to the range as a font change.
			this.toolStripComboBoxFonts.SelectedIndexChanged -= toolStripComboBoxFonts_SelectedIndexChanged;
			this.toolStripComboBoxFonts.SelectedItem = workbookView.RangeSelection.Font.Name;
			this.toolStripComboBoxFonts.SelectedIndexChanged += toolStripComboBoxFonts_SelectedIndexChanged;

			// Same detaching for the size field; the finally block reattaches the handler even if
			// setting Value throws.
			this.toolStripNumericUpDownSchriftgrad.ValueChanged -= toolStripNumericUpDownSchriftgrad_ValueChanged;
			try
			{
				this.toolStripNumericUpDownSchriftgrad.Value = (decimal)workbookView.RangeSelection.Font.Size;
			}
			finally
			{
				this.toolStripNumericUpDownSchriftgrad.ValueChanged += toolStripNumericUpDownSchriftgrad_ValueChanged;
			}

			}
			finally
			{
				this.workbookView.ReleaseLock();
			}
		}

		/// <summary>
		/// Only the exact message "Invalid formula." is replaced by a German dialog; any other
		/// error keeps the view's default handling because Handled stays false.
		/// </summary>
		private void workbookView_ShowError( object sender, ShowErrorEventArgs e )
		{
			if ( e.Message == "Invalid formula." )
			{
				e.Handled = true;
				MessageBox.Show( this, "Die eingegebene Formel ist falch.", "vallaliaVorlagenEditor", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Each context menu handler here opens a modal dialog bound to the view and disposes it
		/// once it closes.
		/// </summary>
		private void zellenFormatierenToolStripMenuItem_Click( object sender, System.EventArgs e )
		{
			using ( var formatieren = new ZellenFormatieren( this.workbookView ) )
			{
				formatieren.ShowDialog( this );
			}
		}

		private void zellenEinfuegenToolStripMenuItem_Click( object sender, EventArgs e ) 
		{ 
			using ( var einfuegen = new ZellenEinfuegen( this.workbookView ) )
			{
				einfuegen.ShowDialog( this );
			}
		}

		private void zellenLoeschenToolStripMenuItem_Click( object sender, System.EventArgs e ) 
		{
			using ( var loeschen = new ZellenLoeschen( this.workbookView ) )
			{
				loeschen.ShowDialog( this );
			}
		}
		#endregion

        /// <summary>
        /// One Click handler serves all formatting buttons and dispatches on sender. Bold, italic
        /// and merge toggle. Underline becomes Single only from None, and any other style becomes
        /// None. The alignment buttons set an absolute value. After the lock is released, the
        /// selection handler runs again so the checked states show the result; it takes the lock
        /// itself.
        /// </summary>
        private void toolStrip_Click(object sender, EventArgs e)
		{
			this.workbookView.GetLock();
			if ( sender == this.toolStripButtonFett )
				workbookView.RangeSelection.Font.Bold = !workbookView.RangeSelection.Font.Bold;
			else if ( sender == this.toolStripButtonKursiv )
                workbookView.RangeSelection.Font.Italic = !workbookView.RangeSelection.Font.Italic;
			else if ( sender == this.toolStripButtonUnterstreichen )
			{
				if ( workbookView.RangeSelection.Font.Underline == UnderlineStyle.None )
					workbookView.RangeSelection.Font.Underline = UnderlineStyle.Single;
				else
					workbookView.RangeSelection.Font.Underline = UnderlineStyle.None;
			}
			else if ( sender == this.toolStripButtonTextLinks )
				workbookView.RangeSelection.HorizontalAlignment = HAlign.Left;
			else if ( sender == this.toolStripButtonZentriert )
				workbookView.RangeSelection.HorizontalAlignment = HAlign.Center;
			else if ( sender == this.toolStripButtonTextRechts )
				workbookView.RangeSelection.HorizontalAlignment = HAlign.Right;
			else if ( sender == this.toolStripButtonVerbinden )
				workbookView.RangeSelection.MergeCells = !workbookView.RangeSelection.MergeCells;
			this.workbookView.ReleaseLock();

			workbookView_RangeSelectionChanged( null, null );
		}

		/// <summary>
		/// The formula bar's private field _textbox and private method StartEdit are reached by
		/// reflection. In an empty bar an "=" is put in front, and pos is raised by one to count
		/// it. For example, with an empty bar, SelectionStart 0 and Selected "SUMME()" (length 7),
		/// the text becomes "=SUMME()", pos is 1, and the cursor lands at 1 + 7 - 1 = 7, just
		/// before the closing bracket.
		/// </summary>
		private void toolStripButtonFunktion_Click( object sender, EventArgs e )
		{
			using ( var formular = new FormFunction() )
			{
				if ( formular.ShowDialog( this ) == DialogResult.OK )
				{
					var textBox = formulaBar.GetType().GetField( "_textbox", 
						System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).GetValue(
						formulaBar ) as TextBoxBase;

					int pos = textBox.SelectionStart;

					if ( string.IsNullOrEmpty( textBox.Text ) )
					{
						pos++;
						textBox.SelectedText = "=" + formular.Selected;
					}
					else
						textBox.SelectedText = formular.Selected;

					formulaBar.GetType().GetMethod( "StartEdit",
                        System.Reflection.BindingFlags.NonPublic | 
                        System.Reflection.BindingFlags.Instance ).Invoke( 
						formulaBar, new object[]{ textBox.Text } );

					// +Cursor positonieren nach der Klammer, -eins wegen invoke, da ein Zeichen mehr in der Text kommt
					textBox.SelectionStart = pos + formular.Selected.Length - 1;
				}
			}
        }

        /// <summary>
        /// Writes the chosen font name to every cell of the current selection.
        /// </summary>
        private void toolStripComboBoxFonts_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.workbookView.GetLock();
            this.workbookView.RangeSelection.Font.Name = toolStripComboBoxFonts.SelectedItem.ToString();
            this.workbookView.ReleaseLock();
        }

        /// <summary>
        /// Converts the decimal field value to double and writes it as the selection's font size.
        /// </summary>
        private void toolStripNumericUpDownSchriftgrad_ValueChanged(object sender, EventArgs e)
        {
            this.workbookView.GetLock();
            this.workbookView.RangeSelection.Font.Size = (double)toolStripNumericUpDownSchriftgrad.Value;
            this.workbookView.ReleaseLock();
        }

        /// <summary>
        /// A valid detected Baustein is converted into an editable one for the drive and shown in
        /// the panel; otherwise the panel's edit slot is cleared.
        /// </summary>
        private void bausteinDetection_SelectionChanged( object sender, EventArgs e )
        {
            if (bausteinDetection.Selected.IsValid)
            {
                    bausteinSelectionControl.BausteinInEdit
                        = BausteinEditableBase.GetEditableBaustein(bausteinDetection.Selected, vallaliaDrive);
            }
            else
            {
                    bausteinSelectionControl.BausteinInEdit = null;
            }
        }

        /// <summary>
        /// Needs an active cell and a selected Baustein. While a cell is being edited, the Baustein
        /// string and a space go through the detection's ReplaceText. Otherwise they are appended
        /// to the cell's displayed Text and stored as its Value: cell text "Summe " and Baustein
        /// string S give "Summe S ".
        /// </summary>
        private void bausteinSelectionControl_DoubleClick( object sender, EventArgs e )
        {
            if (workbookView.ActiveCell != null && bausteinSelectionControl.BausteinSelected != null)
            {
                if ( inEdit )
                        bausteinDetection.ReplaceText( bausteinSelectionControl.BausteinSelectedEdit.GetBausteinString() + " " );
                else
                {
                    workbookView.GetLock();
                    workbookView.ActiveCell.Value
                        = workbookView.ActiveCell.Text + bausteinSelectionControl.BausteinSelectedEdit.GetBausteinString() + " ";
                    workbookView.ReleaseLock();
                }
            }
        }

        /// <summary>
        /// Writes the panel's edited Baustein string over the detected one, but only when the
        /// detection reports a selected Baustein and the panel holds one.
        /// </summary>
        private void bausteinSelectionControl_BausteinEdit( object sender, EventArgs e )
        {
            BausteinEditableBase baustein = bausteinSelectionControl.BausteinInEdit;
            if ( bausteinDetection.IsBausteinSelected() && baustein != null )
            {
                bausteinDetection.ReplaceText(baustein.GetBausteinString());
            }
        }

        /// <summary>
        /// The detection is unhooked before the designer components are disposed.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
                DisposeBausteinDetection();

            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// In the layout, panel 1 holds the Baustein list and keeps its width on resize, while
        /// panel 2 holds the formula bar docked at the top and the view filling the rest. All
        /// formatting buttons share toolStrip_Click, and the size field starts at its minimum of 1.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager( typeof( VallaliaExcelEditControl ) );
            this.splitContainer = new SplitContainer();
            this.bausteinSelectionControl = new BausteinSelectionControl();
            this.workbookView = new WorkbookView();
            this.formulaBar = new FormulaBar();
            this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.toolStripComboBoxFonts = new ToolStripComboBox();
            this.toolStripNumericUpDownSchriftgrad = new Common.Controls.ToolStripNumericUpDown();
            this.toolStripSeparator10 = new ToolStripSeparator();
            this.toolStripButtonFett = new ToolStripButton();
            this.toolStripButtonKursiv = new ToolStripButton();
            this.toolStripButtonUnterstreichen = new ToolStripButton();
            this.toolStripSeparator8 = new ToolStripSeparator();
            this.toolStripButtonTextLinks = new ToolStripButton();
            this.toolStripButtonZentriert = new ToolStripButton();
            this.toolStripButtonTextRechts = new ToolStripButton();
            this.toolStripButtonVerbinden = new ToolStripButton();
            this.toolStripSeparator9 = new ToolStripSeparator();
            this.toolStripButtonFunktion = new ToolStripButton();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ( (ISupportInitialize)this.toolStripNumericUpDownSchriftgrad ).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.FixedPanel = FixedPanel.Panel1;
            this.splitContainer.Location = new Point( 0, 25 );
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add( this.bausteinSelectionControl );
            this.splitContainer.Panel2.Controls.Add( this.workbookView );
            this.splitContainer.Panel2.Controls.Add( this.formulaBar );
            this.splitContainer.Size = new Size( 684, 737 );
            this.splitContainer.SplitterDistance = 187;
            this.splitContainer.TabIndex = 2;
            // 
            // bausteinSelectionControl
            // 
            this.bausteinSelectionControl.BausteinInEdit = null;
            this.bausteinSelectionControl.Dock = DockStyle.Fill;
            this.bausteinSelectionControl.Location = new Point( 0, 0 );
            this.bausteinSelectionControl.Name = "bausteinSelectionControl";
            this.bausteinSelectionControl.Size = new Size( 187, 737 );
            this.bausteinSelectionControl.TabIndex = 0;
            this.bausteinSelectionControl.BausteinEdit += new EventHandler( this.bausteinSelectionControl_BausteinEdit );
            this.bausteinSelectionControl.DoubleClick += new EventHandler( this.bausteinSelectionControl_DoubleClick );
            // 
            // workbookView
            // 
            this.workbookView.Dock = DockStyle.Fill;
            this.workbookView.Location = new Point( 0, 27 );
            this.workbookView.Name = "workbookView";
            this.workbookView.Size = new Size( 493, 710 );
            this.workbookView.TabIndex = 1;
            this.workbookView.WorkbookSetState = resources.GetString( "workbookView.WorkbookSetState" );
            this.workbookView.CellBeginEdit += new CellBeginEditEventHandler( this.workbookView_CellBeginEdit );
            this.workbookView.CellEndEdit += new CellEndEditEventHandler( this.workbookView_CellEndEdit );
            this.workbookView.RangeSelectionChanged += new RangeSelectionChangedEventHandler( this.workbookView_RangeSelectionChanged );
            this.workbookView.ShowError += new ShowErrorEventHandler( this.workbookView_ShowError );
            // 
            // formulaBar
            // 
            this.formulaBar.Dock = DockStyle.Top;
            this.formulaBar.Location = new Point( 0, 0 );
            this.formulaBar.Name = "formulaBar";
            this.formulaBar.Size = new Size( 493, 27 );
            this.formulaBar.TabIndex = 0;
            this.formulaBar.TabStop = false;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange( new ToolStripItem[] {
                this.toolStripComboBoxFonts,
                this.toolStripNumericUpDownSchriftgrad,
                this.toolStripSeparator10,
                this.toolStripButtonFett,
                this.toolStripButtonKursiv,
                this.toolStripButtonUnterstreichen,
                this.toolStripSeparator8,
                this.toolStripButtonTextLinks,
                this.toolStripButtonZentriert,
                this.toolStripButtonTextRechts,
                this.toolStripButtonVerbinden,
                this.toolStripSeparator9,
                this.toolStripButtonFunktion } );
            this.toolStrip.Location = new Point( 0, 0 );
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size( 684, 25 );
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripComboBoxFonts
            // 
            this.toolStripComboBoxFonts.Name = "toolStripComboBoxFonts";
            this.toolStripComboBoxFonts.Size = new Size( 150, 25 );
            this.toolStripComboBoxFonts.ToolTipText = "Schriftart";
            this.toolStripComboBoxFonts.SelectedIndexChanged += new EventHandler( this.toolStripComboBoxFonts_SelectedIndexChanged );
            // 
            // toolStripNumericUpDownSchriftgrad
            // 
            this.toolStripNumericUpDownSchriftgrad.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
            this.toolStripNumericUpDownSchriftgrad.Name = "toolStripNumericUpDownSchriftgrad";
            this.toolStripNumericUpDownSchriftgrad.Size = new Size( 41, 22 );
            this.toolStripNumericUpDownSchriftgrad.ToolTipText = "Schriftgrad";
            this.toolStripNumericUpDownSchriftgrad.Value = new decimal( new int[] { 1, 0, 0, 0 } );
            this.toolStripNumericUpDownSchriftgrad.ValueChanged += new EventHandler( this.toolStripNumericUpDownSchriftgrad_ValueChanged );
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new Size( 6, 25 );
            // 
            // toolStripButtonFett
            // 
            this.toolStripButtonFett.BackColor = SystemColors.Control;
            this.toolStripButtonFett.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFett.Image = Properties.Resources.Fett;
            this.toolStripButtonFett.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonFett.Name = "toolStripButtonFett";
            this.toolStripButtonFett.Size = new Size( 23, 22 );
            this.toolStripButtonFett.Text = "Fett";
            this.toolStripButtonFett.Click += new EventHandler( this.toolStrip_Click );
            // 
            // toolStripButtonKursiv
            // 
            this.toolStripButtonKursiv.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonKursiv.Image = Properties.Resources.Kursiv;
            this.toolStripButtonKursiv.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonKursiv.Name = "toolStripButtonKursiv";
            this.toolStripButtonKursiv.Size = new Size( 23, 22 );
            this.toolStripButtonKursiv.Text = "Kursiv";
            this.toolStripButtonKursiv.Click += new EventHandler( this.toolStrip_Click );
            // 
            // toolStripButtonUnterstreichen
            // 
            this.toolStripButtonUnterstreichen.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonUnterstreichen.Image = Properties.Resources.Underline;
            this.toolStripButtonUnterstreichen.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonUnterstreichen.Name = "toolStripButtonUnterstreichen";
            this.toolStripButtonUnterstreichen.Size = new Size( 23, 22 );
            this.toolStripButtonUnterstreichen.Text = "Unterstreichen";
            this.toolStripButtonUnterstreichen.Click += new EventHandler( this.toolStrip_Click );
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new Size( 6, 25 );
            // 
            // toolStripButtonTextLinks
            // 
            this.toolStripButtonTextLinks.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonTextLinks.Image = Properties.Resources.AlignTableCellMiddleLeftJust;
            this.toolStripButtonTextLinks.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonTextLinks.Name = "toolStripButtonTextLinks";
            this.toolStripButtonTextLinks.Size = new Size( 23, 22 );
            this.toolStripButtonTextLinks.Text = "Text linksbündig ausrichten";
            this.toolStripButtonTextLinks.Click += new EventHandler( this.toolStrip_Click );
            // 
            // toolStripButtonZentriert
            // 
            this.toolStripButtonZentriert.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZentriert.Image = Properties.Resources.AlignTableCellMiddleCenter;
            this.toolStripButtonZentriert.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonZentriert.Name = "toolStripButtonZentriert";
            this.toolStripButtonZentriert.Size = new Size( 23, 22 );
            this.toolStripButtonZentriert.Text = "Zentriert";
            this.toolStripButtonZentriert.Click += new EventHandler( this.toolStrip_Click );
            // 
            // toolStripButtonTextRechts
            // 
            this.toolStripButtonTextRechts.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonTextRechts.Image = Properties.Resources.AlignTableCellMiddleRight;
            this.toolStripButtonTextRechts.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonTextRechts.Name = "toolStripButtonTextRechts";
            this.toolStripButtonTextRechts.Size = new Size( 23, 22 );
            this.toolStripButtonTextRechts.Text = "Text rechtsbündig ausrichten";
            this.toolStripButtonTextRechts.Click += new EventHandler( this.toolStrip_Click );
            // 
            // toolStripButtonVerbinden
            // 
            this.toolStripButtonVerbinden.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonVerbinden.Image = Properties.Resources.Merge;
            this.toolStripButtonVerbinden.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonVerbinden.Name = "toolStripButtonVerbinden";
            this.toolStripButtonVerbinden.Size = new Size( 23, 22 );
            this.toolStripButtonVerbinden.Text = "Verbinden";
            this.toolStripButtonVerbinden.Click += new EventHandler( this.toolStrip_Click );
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new Size( 6, 25 );
            // 
            // toolStripButtonFunktion
            // 
            this.toolStripButtonFunktion.Image = Properties.Resources.Function;
            this.toolStripButtonFunktion.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonFunktion.Name = "toolStripButtonFunktion";
            this.toolStripButtonFunktion.Size = new Size( 113, 22 );
            this.toolStripButtonFunktion.Text = "Funktion einfügen";
            this.toolStripButtonFunktion.Click += new EventHandler( this.toolStripButtonFunktion_Click );
            // 
            // VallaliaExcelEditControl
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new SizeF( 6F, 13F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add( this.splitContainer );
            this.Controls.Add( this.toolStrip );
            this.Name = "VallaliaExcelEditControl";
            this.Size = new Size( 684, 762 );
            this.splitContainer.Panel1.ResumeLayout( false );
            this.splitContainer.Panel2.ResumeLayout( false );
            this.splitContainer.ResumeLayout( false );
            this.toolStrip.ResumeLayout( false );
            this.toolStrip.PerformLayout();
            ( (ISupportInitialize)this.toolStripNumericUpDownSchriftgrad ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();
        }
    }
}

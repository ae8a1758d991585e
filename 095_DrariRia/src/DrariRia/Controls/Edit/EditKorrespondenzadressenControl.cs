/*
 * Shows the linked addresses of one Adresse in a grid bound through bindingSource, and lets the
 * user add, remove, change and edit them. Display sets _adresse, and every action, the validation
 * and the error tooltips then work on _adresse.Verknuepfungen, so Display needs a non-null address
 * before any of them runs. Two unbound columns are filled on demand by grid_GetUnboundValue.
 * Direct links ("A") can have their Beziehung and linked address changed. Derived links ("V") are
 * read-only here. More than one direct link with the same linked code and Beziehung is flagged per
 * cell and makes IsContentValid return false.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Interop.Stammdaten;
using Vallalia.Properties;
using Vallalia.Stamm;

namespace DrariRia.Controls.Edit
{
	[Description("Steuerelement für Eingabe von Korrespondenzadressen (Adressverknüpfungen) von Access.")]
	[DesignerCategory("UserControl")]
	public class EditKorrespondenzadressenControl : EditBaseControl
	{
		private IContainer components;

		/// <summary>
		/// Column indexes are looked up by name once, after InitializeComponent, because the
		/// columns are defined in the designer's ColumnInfo resource.
		/// </summary>
		private readonly int _colAdresscodeUnbound;
		private readonly int _colKzUnbound;
		private readonly int _colBeziehung;

		private Adresse _adresse;

		private ProfessionalFlexGrid grid;
		private BindingSource bindingSource;
		private ToolStrip toolStrip;
		private ToolStripButton addToolStripButton;
		private ToolStripButton removeToolStripButton;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton editAdresseToolStripButton;

		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem addToolStripMenuItem;
		private ToolStripMenuItem removeToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem editAdresseToolStripMenuItem;
		private ToolStripButton changeAdresseToolStripButton;
		private ToolStripMenuItem changeAdresseToolStripMenuItem;

		public EditKorrespondenzadressenControl()
		{
			InitializeComponent();

			_colAdresscodeUnbound = grid.Cols["AdresscodeUnbound"].Index;
			_colKzUnbound = grid.Cols["KzUnbound"].Index;
			_colBeziehung = grid.Cols["Beziehung"].Index;
			SetBeziehungsauswahl();
		}

		/// <summary>
		/// The getter returns null when no grid row is current or when that row's data item is not
		/// a link. The setter compares each row's item with == and selects the match at the
		/// Beziehung column. If nothing matches, the selection stays as it was.
		/// </summary>
		AdressenVerknuepfung SelectedAdressenVerknuepfung
		{
			get
			{
				if ( grid.Row < 0 )
					return null;

				return grid.Rows[grid.Row].DataSource as AdressenVerknuepfung;
			}
			set
			{
				foreach ( Row cur in grid.Rows )
				{
					var av = cur.DataSource as AdressenVerknuepfung;
					if ( av != null && av == value )
					{
						grid.Select( cur.Index, _colBeziehung, true );
						return;
					}
				}
			}
		}

		/// <summary>
		/// Joins the standard Beziehungen with "|", the FlexGrid ComboList format for a drop-down.
		/// For example, x and y become "x|y". The "..." list on the code column gives an ellipsis
		/// button, which raises grid_CellButtonClick.
		/// </summary>
		void SetBeziehungsauswahl()
			{
			string s = null;

			foreach ( var beziehung in AdressenVerknuepfung.GetStandardBeziehungen() )
			{
				if ( string.IsNullOrEmpty( s ) )
					s = beziehung;
				else
					s = s + "|" + beziehung;
			}

			grid.Cols[_colBeziehung].ComboList = s;
			grid.Cols[_colAdresscodeUnbound].ComboList = "...";
		}

		/// <summary>
		/// A null address binds the type instead of a list, so the grid keeps its columns but shows
		/// no rows.
		/// </summary>
		public void Display( Adresse adresse )
		{
			_adresse = adresse;

			if ( adresse != null )
				bindingSource.DataSource = adresse.Verknuepfungen;
			else
				bindingSource.DataSource = typeof ( AdressenVerknuepfung );
		}

		/// <summary>
		/// For each link, counts the direct links with the same linked code and Beziehung, the same
		/// rule as grid_GetCellErrorInfo. For example, two direct links to code X with Beziehung B
		/// give a count of 2, so the result is false.
		/// </summary>
		public bool IsContentValid()
		{
			foreach ( var av in _adresse.Verknuepfungen )
			{
				if ( _adresse.Verknuepfungen.FindAll
					(
						x =>
							x.Direkt &&
							x.VerknuepfteAdresse.Adresscode == av.VerknuepfteAdresse.Adresscode &&
							x.Beziehung == av.Beziehung
					).Count > 1 )
				{
					return false;
				}
			}

			return true;
		}

		void AddAdressverknuepfung()
		{
			Adresse adresse;
			// A new link gets the first standard Beziehung and is direct. It must be added to the
			// bound list before it is selected, so that the setter finds its row.
			if ( AdressenSelector.ShowDialog( this, Laufwerk, 0, AdressLoaderFlags.None, null, out adresse ) )
			{
				if ( adresse == null )
					return;

				var av = new AdressenVerknuepfung( adresse, AdressenVerknuepfung.GetStandardBeziehungen()[0], true );
				_adresse.Verknuepfungen.Add( av );
				SelectedAdressenVerknuepfung = av;
			}
		}

		void ChangeAdressverknuepfung()
		{
			var av = SelectedAdressenVerknuepfung;
			if ( av == null )
				return;

			Adresse adresse;
			// The dialog starts at the current code. Only VerknuepfteAdresse is replaced, and
			// Invalidate repaints so the unbound code column is read again.
			if ( AdressenSelector.ShowDialog( this, Laufwerk, 0, AdressLoaderFlags.None, av.VerknuepfteAdresse.Adresscode, out adresse ) )
			{
				if ( adresse == null )
					return;

				av.VerknuepfteAdresse = adresse;
				grid.Invalidate();
			}
		}

		void EditAdresse( AdressenVerknuepfung av )
		{
			try
			{
				// After a derived link's address is edited, the database is checked for the link
				// from that address back to _adresse with this Beziehung. If it is gone, the link
				// is dropped from the list. Errors are shown, not rethrown.
				Adressen.EditAdresse( this, Laufwerk, av.VerknuepfteAdresse.Adresscode );

				if ( !av.Direkt )
				{
					using ( var connectionPool = new VallaliaConnectionPool( Laufwerk ) )
					{
						if ( !AdressenManager.ExistsAdressverknuepfung( connectionPool.GetAdr( 0u, true ), av.VerknuepfteAdresse.Adresscode, av.Beziehung, _adresse.Adresscode ) )
							_adresse.Verknuepfungen.Remove( av );
					}
				}
			}
			catch ( Exception ex )
			{
				ExceptionHandler.Show( this, ex );
			}
		}

		private void bindingSource_CurrentItemChanged( object sender, EventArgs e )
		{
			// Edit is available for any link, Change only for direct links. The same rule is
			// applied to the context menu in contextMenuStrip_Opening.
			editAdresseToolStripButton.Enabled = bindingSource.Current is AdressenVerknuepfung;
			changeAdresseToolStripButton.Enabled = bindingSource.Current is AdressenVerknuepfung && ( (AdressenVerknuepfung)bindingSource.Current ).Direkt;
		}

		private void contextMenuStrip_Opening( object sender, CancelEventArgs e )
		{
			editAdresseToolStripMenuItem.Enabled = SelectedAdressenVerknuepfung != null;
			changeAdresseToolStripMenuItem.Enabled = SelectedAdressenVerknuepfung != null && SelectedAdressenVerknuepfung.Direkt;
		}

		private void grid_CellButtonClick( object sender, RowColEventArgs e )
		{
			// Only the ellipsis button of the code column opens the address editor.
			if ( e.Row < 0 || e.Col != _colAdresscodeUnbound )
				return;

			var av = SelectedAdressenVerknuepfung;
			if ( av == null )
				return;

			EditAdresse( av );
		}

		private void grid_BeforeEdit( object sender, RowColEventArgs e )
		{
			// Verhindert Bearbeitung von abgeleiteten Adressverknüpfungen
			if ( e.Row > -1 && e.Col == _colBeziehung )
			{
				var av = grid.Rows[e.Row].DataSource as AdressenVerknuepfung;
				if ( av != null )
					e.Cancel = !av.Direkt;
			}
		}

		private void grid_AfterEdit( object sender, RowColEventArgs e )
		{
			// Repaints after a Beziehung edit so the duplicate error markers are recomputed.
			if ( e.Row > -1 && e.Col == _colBeziehung )
				grid.Invalidate();
		}

		private void grid_GetUnboundValue( object sender, UnboundValueEventArgs e )
		{
			if ( e.Row > -1 && e.Col == _colAdresscodeUnbound )
			{
				var av = grid.Rows[e.Row].DataSource as AdressenVerknuepfung;
				if ( av != null )
				{
					e.Value = av.VerknuepfteAdresse.Adresscode;
					return;
				}
			}

			if ( e.Row > -1 && e.Col == _colKzUnbound )
			{
				var av = grid.Rows[e.Row].DataSource as AdressenVerknuepfung;
				if ( av != null )
				{
					// "A" marks a direct link, "V" a derived one.
					e.Value = av.Direkt ? "A" : "V";
					return;
				}
			}
		}

		/// <summary>
		/// Zeigt, wenn zutreffend, eine Fehlermeldung zu mehrfach verwendeten Adressverknüpfungen im Tooltip an.
		/// </summary>
		private void grid_GetCellErrorInfo( object sender, GetErrorInfoEventArgs e )
		{
			if ( e.Row < 0 || e.Col != _colAdresscodeUnbound )
				return;

			var obj = grid.Rows[e.Row].DataSource;
			var av = obj as AdressenVerknuepfung;

			if ( av == null )
				return;

			// Every row whose code and Beziehung match more than one direct link gets the tooltip,
			// including a derived row that matches such direct duplicates.
			if ( _adresse.Verknuepfungen.FindAll
				(
					x =>
						x.Direkt &&
						x.VerknuepfteAdresse.Adresscode == av.VerknuepfteAdresse.Adresscode &&
						x.Beziehung == av.Beziehung
				).Count > 1 )
			{
				e.ErrorText = 
					"Der verknüpfte Adresscode '" + av.VerknuepfteAdresse.Adresscode + 
					"' wurde mit der Beziehung '" + av.Beziehung + 
					"' mehrfach verwendet.";
			}
		}

		private void changeAdresseToolStripButton_Click( object sender, EventArgs e )
		{
			ChangeAdressverknuepfung();
		}

		private void removeToolStripButton_Click( object sender, EventArgs e )
		{
			var av = SelectedAdressenVerknuepfung;
			if ( av == null )
				return;

			// Only a Yes answer removes the link. Removing it from the bound list also drops its
			// grid row.
			var result =
				MessageBox.Show
				(
					this,
					"Möchten Sie die Adresse '" + av.VerknuepfteAdresse.Adresscode +
						"' mit der Beziehung '" + av.Beziehung +
						"' wirklich entfernen?",
					"Korrespondenzadresse entfernen",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question
				);
			if ( result == DialogResult.Yes )
				_adresse.Verknuepfungen.Remove( av );
		}

		private void editAdresseToolStripButton_Click( object sender, EventArgs e )
		{
			var av = SelectedAdressenVerknuepfung;
			if ( av == null )
				return;

			EditAdresse( av );
		}

		private void addToolStripButton_Click( object sender, EventArgs e )
		{
			AddAdressverknuepfung();
		}

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components holds the context menu and binding source, so disposing it disposes them.
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( EditKorrespondenzadressenControl ) );
			this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip( this.components );
			this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.editAdresseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.changeAdresseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.bindingSource = new System.Windows.Forms.BindingSource( this.components );
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.addToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.removeToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.editAdresseToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.changeAdresseToolStripButton = new System.Windows.Forms.ToolStripButton();
			( ( System.ComponentModel.ISupportInitialize )( this.grid ) ).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.bindingSource ) ).BeginInit();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.grid.AutoGenerateColumns = false;
			this.grid.AutoResize = false;
			this.grid.ColumnInfo = resources.GetString( "grid.ColumnInfo" );
			this.grid.ContextMenuStrip = this.contextMenuStrip;
			this.grid.DataSource = this.bindingSource;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.grid.ExtendLastCol = true;
			this.grid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
			this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.grid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.grid.Location = new System.Drawing.Point( 0, 44 );
			this.grid.Name = "grid";
			this.grid.ReselectWithRightMouse = true;
			this.grid.Rows.Count = 1;
			this.grid.Rows.DefaultSize = 17;
			this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.grid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
			this.grid.ShowErrors = true;
			this.grid.Size = new System.Drawing.Size( 748, 354 );
			this.grid.StyleInfo = resources.GetString( "grid.StyleInfo" );
			this.grid.TabIndex = 3;
			this.grid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler( this.grid_BeforeEdit );
			this.grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler( this.grid_AfterEdit );
			this.grid.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler( this.grid_CellButtonClick );
			this.grid.GetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler( this.grid_GetUnboundValue );
			this.grid.GetCellErrorInfo += new C1.Win.C1FlexGrid.GetErrorInfoEventHandler( this.grid_GetCellErrorInfo );
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem,
            this.removeToolStripMenuItem,
            this.toolStripSeparator2,
            this.editAdresseToolStripMenuItem,
            this.changeAdresseToolStripMenuItem} );
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size( 256, 98 );
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler( this.contextMenuStrip_Opening );
			// 
			// addToolStripMenuItem
			// 
			this.addToolStripMenuItem.Image = global::Vallalia.Properties.Resources.cp_add;
			this.addToolStripMenuItem.Name = "addToolStripMenuItem";
			this.addToolStripMenuItem.Size = new System.Drawing.Size( 255, 22 );
			this.addToolStripMenuItem.Text = "Korrespondenzadresse hinzufügen";
			this.addToolStripMenuItem.Click += new System.EventHandler( this.addToolStripButton_Click );
			// 
			// removeToolStripMenuItem
			// 
			this.removeToolStripMenuItem.Image = global::Vallalia.Properties.Resources.cp_delete;
			this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
			this.removeToolStripMenuItem.Size = new System.Drawing.Size( 255, 22 );
			this.removeToolStripMenuItem.Text = "Korrespondenzadresse entfernen";
			this.removeToolStripMenuItem.Click += new System.EventHandler( this.removeToolStripButton_Click );
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size( 252, 6 );
			// 
			// editAdresseToolStripMenuItem
			// 
			this.editAdresseToolStripMenuItem.Enabled = false;
			this.editAdresseToolStripMenuItem.Image = global::Vallalia.Properties.Resources.user_edit;
			this.editAdresseToolStripMenuItem.Name = "editAdresseToolStripMenuItem";
			this.editAdresseToolStripMenuItem.Size = new System.Drawing.Size( 255, 22 );
			this.editAdresseToolStripMenuItem.Text = "Adresse bearbeiten";
			this.editAdresseToolStripMenuItem.Click += new System.EventHandler( this.editAdresseToolStripButton_Click );
			// 
			// changeAdresseToolStripMenuItem
			// 
			this.changeAdresseToolStripMenuItem.Enabled = false;
			this.changeAdresseToolStripMenuItem.Image = global::Vallalia.Properties.Resources.user_vk;
			this.changeAdresseToolStripMenuItem.Name = "changeAdresseToolStripMenuItem";
			this.changeAdresseToolStripMenuItem.Size = new System.Drawing.Size( 255, 22 );
			this.changeAdresseToolStripMenuItem.Text = "Adresse wechseln";
			this.changeAdresseToolStripMenuItem.Click += new System.EventHandler( this.changeAdresseToolStripButton_Click );
			// 
			// bindingSource
			// 
			this.bindingSource.DataSource = typeof( Vallalia.Stamm.AdressenVerknuepfung );
			this.bindingSource.CurrentItemChanged += new System.EventHandler( this.bindingSource_CurrentItemChanged );
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripButton,
            this.removeToolStripButton,
            this.toolStripSeparator1,
            this.editAdresseToolStripButton,
            this.changeAdresseToolStripButton} );
			this.toolStrip.Location = new System.Drawing.Point( 0, 19 );
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size( 748, 25 );
			this.toolStrip.TabIndex = 4;
			this.toolStrip.Text = "toolStrip1";
			// 
			// addToolStripButton
			// 
			this.addToolStripButton.Image = global::Vallalia.Properties.Resources.cp_add;
			this.addToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addToolStripButton.Name = "addToolStripButton";
			this.addToolStripButton.Size = new System.Drawing.Size( 208, 22 );
			this.addToolStripButton.Text = "Korrespondenzadresse hinzufügen";
			this.addToolStripButton.Click += new System.EventHandler( this.addToolStripButton_Click );
			// 
			// removeToolStripButton
			// 
			this.removeToolStripButton.Image = global::Vallalia.Properties.Resources.cp_delete;
			this.removeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.removeToolStripButton.Name = "removeToolStripButton";
			this.removeToolStripButton.Size = new System.Drawing.Size( 199, 22 );
			this.removeToolStripButton.Text = "Korrespondenzadresse entfernen";
			this.removeToolStripButton.Click += new System.EventHandler( this.removeToolStripButton_Click );
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size( 6, 25 );
			// 
			// editAdresseToolStripButton
			// 
			this.editAdresseToolStripButton.Enabled = false;
			this.editAdresseToolStripButton.Image = global::Vallalia.Properties.Resources.user_edit;
			this.editAdresseToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.editAdresseToolStripButton.Name = "editAdresseToolStripButton";
			this.editAdresseToolStripButton.Size = new System.Drawing.Size( 127, 22 );
			this.editAdresseToolStripButton.Text = "Adresse bearbeiten";
			this.editAdresseToolStripButton.Click += new System.EventHandler( this.editAdresseToolStripButton_Click );
			// 
			// changeAdresseToolStripButton
			// 
			this.changeAdresseToolStripButton.Enabled = false;
			this.changeAdresseToolStripButton.Image = global::Vallalia.Properties.Resources.user_vk;
			this.changeAdresseToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.changeAdresseToolStripButton.Name = "changeAdresseToolStripButton";
			this.changeAdresseToolStripButton.Size = new System.Drawing.Size( 120, 22 );
			this.changeAdresseToolStripButton.Text = "Adresse wechseln";
			this.changeAdresseToolStripButton.Click += new System.EventHandler( this.changeAdresseToolStripButton_Click );
			// 
			// EditKorrespondenzadressenControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.grid );
			this.Controls.Add( this.toolStrip );
			this.Name = "EditKorrespondenzadressenControl";
			this.Size = new System.Drawing.Size( 748, 398 );
			this.Text = "Korrespondenzadressen";
			( ( System.ComponentModel.ISupportInitialize )( this.grid ) ).EndInit();
			this.contextMenuStrip.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize )( this.bindingSource ) ).EndInit();
			this.toolStrip.ResumeLayout( false );
			this.toolStrip.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();

		}
		#endregion
	}
}

namespace Vallalia.Rechnungswesen
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using C1.Win.C1FlexGrid;
	using Vallalia.Common;
	using Vallalia.Data;
	using Vallalia.Data.Rechnungswesen.Repositories;
	using Vallalia.Rechnungswesen.Design;

	/// <summary>
	/// Eine Liste mit <see cref="ReportFileSimple"/>.
	/// </summary>
	public partial class FileReportListControl : UserControl
	{
		/// <summary>
		/// Die Spalte: Bezeichnung.
		/// </summary>
		private readonly Column colBezeichnung;

		/// <summary>Gibt an, ob die liste gerade befüllt wird.</summary>
		private bool displayingList;

		/// <summary>
		/// Wird ausgelöst wenn sich die Auswahl ändert.
		/// </summary>
		[Description("Das Ereignis wird eine Auswertung ausgewählt/abgewählt wurde")]
		public event EventHandler SelectionChanged;

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="FileReportListControl"/> Klasse.
		/// </summary>
		public FileReportListControl()
		{
			this.InitializeComponent();

			// The column is looked up by the name set in the designer's ColumnInfo, so renaming it
			// there breaks every cell write in LoadAndDisplay.
			this.colBezeichnung = this.grid.Cols["Bezeichnung"];
		}

		public ReportFileSimple SelectedFile
		{
			get
			{
				if (grid.Row < 0) { return null; }

				return grid.Rows[grid.Row].UserData as Design.ReportFileSimple;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public long SelectedFileId
		{
			get
			{
				var rv = this.SelectedFile;
				// 0 stands for "nothing selected", so callers cannot tell it apart from a file
				// whose Id is 0.
				return rv != null ? rv.Id : 0;
			}
			set
			{
				// Values of 0 or below, and Ids not in the list, leave the current selection
				// unchanged.
				if (value > 0)
				{
					foreach (Row row in this.grid.Rows)
					{
						var file = row.UserData as ReportFileSimple;
						if (file != null && file.Id == value)
						{
							this.grid.Select(row.Index, this.grid.Col, true);

							if (!row.IsNode) { break; }

							row.Node.EnsureVisible();
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Lädt alle anzuzeigenden Dateien nach, fügt sie in die Tabelle ein und sortiert sie.
		/// </summary>
		/// <param name="archive">Die zu verwendenden Archive.</param>
		/// <see cref="ArchivKennzeichnen"/>
		public void LoadAndDisplay(IEnumerable<Vallalia.ArchivKennzeichnen> archive)
		{
			if (archive == null) { throw new ArgumentNullException(nameof(archive)); }

			var archives = new List<Vallalia.ArchivKennzeichnen>();
			foreach (var item in archive)
			{
				// Default values and duplicates are skipped, so each archive is loaded only once.
				if (item != default(Vallalia.ArchivKennzeichnen) && !archives.Contains(item))
				{
					archives.Add(item);
				}
			}

			// With nothing usable the old rows are dropped and the event is raised.
			if (archives.Count == 0)
			{
				this.displayingList = true;
				this.grid.Rows.Count = this.grid.Rows.Fixed;
				this.displayingList = false;
				this.OnSelectionChanged(EventArgs.Empty);
				return;
			}

			var files = new List<ReportFileSimple>();
			using (var repository = DataFactoryRegistrar.ResolveRepository<IAuswertungRepository>(null))
			{
				foreach (var item in archives)
				{
					files.AddRange(repository.LoadReportFilesSimple(item).Values);
				}
			}

			// Ordinal comparison is case-sensitive and culture-independent, so "Zins" sorts before
			// "abc" and umlauts come after "z".
			files.Sort((x, y) => string.CompareOrdinal(x.Bezeichnung, y.Bezeichnung));

			// The Id is captured before the rows are cleared; -1 means nothing was selected.
			long selectedId = this.SelectedFile != null ? this.SelectedFile.Id : -1;

			// Suppresses grid_AfterSelChange while rows are rebuilt, so only the single event at
			// the end is raised.
			this.displayingList = true;
			this.grid.Redraw = false;
			try
			{
				// Drops all data rows but keeps the fixed header rows.
				this.grid.Rows.Count = this.grid.Rows.Fixed;
				this.grid.Select(-1, this.grid.Col);

				foreach (var file in files)
				{
					var row = this.grid.Rows.Add();
					row.IsNode = true;
					row.Node.Level = 0;
					row.UserData = file;
					row[this.colBezeichnung.Index] = file.Bezeichnung;
				}
			}
			finally
			{
				this.grid.Redraw = true;

				// Runs in finally, so the earlier selection is restored even if filling the rows
				// fails.
				if (selectedId > -1)
				{
					foreach (Row row in this.grid.Rows)
					{
						var file = row.UserData as ReportFileSimple;
						if (file != null && file.Id == selectedId)
						{
							this.grid.Row = row.Index;

							if (row.IsNode) { row.Node.EnsureVisible(); }

							break;
						}
					}
				}

				this.displayingList = false;
			}

			// Raised after every successful load, even when the restored selection is the same
			// file.
			this.OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Wirft das <see cref="SelectionChanged"/> Ereignis aus.
		/// </summary>
		protected virtual void OnSelectionChanged(EventArgs e)
		{
			this.SelectionChanged?.Invoke(this, e);
		}


		/// <summary>
		/// Wird bei einer ändrung der Auswahl ausgelöst.
		/// </summary>
		/// <remarks>
		/// Löst das <see cref="SelectionChanged"/> Ereignis aus.
		/// </remarks>
		private void grid_AfterSelChange(object sender, RangeEventArgs e)
		{
			if (this.displayingList) { return; }
			this.OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>Leitet den Doppelklick der Tabelle an das Steuerelement weiter.</summary>
		private void grid_DoubleClick(object sender, EventArgs e)
		{
			this.OnDoubleClick(EventArgs.Empty);
		}
	}
}

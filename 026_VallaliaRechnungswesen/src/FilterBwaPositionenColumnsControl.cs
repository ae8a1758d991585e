namespace Vallalia.Rechnungswesen
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	using C1.Win.C1FlexGrid;
	using Vallalia.Common;
	using Vallalia.Data;
	using Vallalia.Data.Rechnungswesen.Repositories;
	using Vallalia.Rechnungswesen.Kostenstellen;

	/// <summary>
	/// Zeigt die ausgewählten BWA-Positionen als Spalten an.
	/// </summary>
	internal partial class FilterBwaPositionenColumnsControl : UserControl
	{

		/// <summary>
		/// Die Positionen als "1|2|3-5" gespeichert.
		/// </summary>
		private string positionen;

		/// <summary>Die Id der aktuell verwendeten Gliederung.</summary>
		private long gliederungId;

		/// <summary>Der Stichtag.</summary>
		private DateTime stichtag;

		/// <summary>Cache der benutzten BWAs.</summary>
		private readonly Dictionary<long, SolmerexBwaSimple> bwas;

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="FilterBwaPositionenColumnsControl"/> Klasse.
		/// </summary>
		public FilterBwaPositionenColumnsControl()
		{
			this.InitializeComponent();
			this.AutoScaleMode = AutoScaleMode.Inherit;

			this.bwas = new Dictionary<long, SolmerexBwaSimple>();
		}

		/// <summary>
		/// Die aktuell angezeigten Spalten. Diese werden als eine durch einen Vertikalen Strich getrennte Liste von Spaltennummern ausgegeben.
		/// Zu beachten ist das die Positionen zu der BWA gehören. Die Texte können aber abweichen.
		/// </summary>
		/// <seealso cref="DisplayBWA"/>
		public override string Text
		{
			get { return this.positionen; }
			set
			{
				// Assigning an equal string neither raises TextChanged nor rebuilds the columns.
				if (this.positionen != value)
				{
					this.positionen = value;
					this.OnTextChanged(EventArgs.Empty);
					this.DisplayInternal();
				}
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (this.DesignMode)
			{
				this.grid.Cols.Count = 0;
				for (int i = 0; i < 3; ++i)
				{
					this.grid.Cols.Add().Caption = @"Testpos. " + i;
				}

				this.grid.AutoSizeCols();

			}
		}

		/// <summary>
		/// Setzt die Gliederung und den Stichtag und zeigt die Positionen an.
		/// </summary>
		/// <param name="gliederungId">Die Id der zu verwendenden Gliederung.</param>
		/// <param name="stichtag">Der zu verwendete Stichtag.</param>
		public void DisplayBWA(long gliederungId, DateTime stichtag)
		{
			this.gliederungId = gliederungId;
			if (this.stichtag != stichtag)
			{
				this.bwas.Clear();
			}

			this.stichtag = stichtag;

			this.DisplayInternal();
		}

		private SolmerexBwaSimple GetCurrentBWA()
		{
			// Without an outline no positions can be resolved, so every column shows the "! n !"
			// marker.
			if (this.gliederungId == 0) { return null; }

			// The cache key is only the outline Id; DisplayBWA empties the cache whenever the
			// Stichtag changes.
			if (!this.bwas.TryGetValue(this.gliederungId, out var result))
			{
				try
				{
					using (var repository = DataFactoryRegistrar.ResolveRepository<IAuswertungRepository>(null))
					{
						this.bwas.Add(this.gliederungId, result = repository.LoadSolmerexBwaSimple(this.gliederungId, 0, false, this.stichtag));
					}
				}
				catch (Exception ex)
				{
					// A failed load is cached as null, so the error is shown once per outline and
					// not retried.
					this.bwas.Add(this.gliederungId, null);
					ExceptionHandler.Show(this, ex);
				}
			}

			return result;
		}

		/// <summary>
		/// Die interne Anzeige Methode.
		/// </summary>
		private void DisplayInternal()
		{
			// Redraw is restored, and columns auto-sized, only if this call turned it off, so an
			// outer caller that already suspended drawing keeps control.
			bool redraw = this.grid.Redraw;
			if (this.grid.Redraw)
			{
				this.grid.Redraw = false;
			}


			try
			{
				this.grid.Cols.Count = 0;

				// The return still runs the finally block, leaving zero columns.
				if (string.IsNullOrWhiteSpace(this.Text)) { return; }

				var bwa = this.GetCurrentBWA();
				
				foreach ((var Nr, var text) in ReportUtils.GetItemsFromBereichIntegerString(this.Text))
				{
					var pos =
						bwa?.Positionen?.FirstOrDefault(x => x.Nummer == Nr);
					
					var col = this.grid.Cols.Add();
					if (pos != null)
					{
						// A text given in the position string takes precedence over the outline's
						// text.
						col.Caption = string.IsNullOrWhiteSpace(text) ? pos.Gliederungstext : text;
					}
					else
					{
						// Position 7 not found in the outline gives "! 7 ! ", or "! 7 !  (Umsatz)"
						// when the text "Umsatz" was given.
						col.Caption = $"! {Nr} ! {(string.IsNullOrWhiteSpace(text) ? string.Empty : $" ({text})")}";
					}
				}
			}
			finally
			{
				if (redraw != this.grid.Redraw)
				{
					this.grid.Redraw = redraw;
					this.grid.AutoSizeCols();
				}
			}
		}

		private void SelectionDialogBn_Click(object sender, EventArgs e)
		{
			using (var dlg = new FilterBwaPositionenColumnsForm(this.GetCurrentBWA(), this.Text))
			{
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					// Goes through the Text setter, so the columns are rebuilt only if the
					// selection string changed.
					this.Text = dlg.Selected;
				}
			}
		}

	}
}

/*
 * Shows dunning documents grouped by account in a tree grid, lets the user narrow them with filter
 * fields and tick rows, and hands the ticked documents back to callers. The public
 * DisplayMahnungen flattens every account's documents into belegeList and sorts them. The private
 * overload filters a copy of that list through CreateDisplayList, can re-sort it by account name,
 * and rebuilds the grid as one total row, one summary row per account and one row per document.
 * Filter controls write through filterBindingSource into a MahnungFilterSettings instance. Its
 * PropertyChanged restarts filterTimer, so the grid is rebuilt only once input pauses. Ticks in
 * the Selected column are propagated between account and document rows, with
 * ignoreAfterEditCellCheck guarding against re-entry, and rebuilds, bulk selection and completed
 * user edits raise SelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
	/// <summary>
	/// Grid rows carry a MahnungKonto or a MahnungBeleg in UserData, and the total row carries
	/// none. Selection readback and check propagation use that type to tell account rows from
	/// document rows.
	/// </summary>
	internal class MahnungenListControl : UserControl
	{
		/// <summary>
		/// Bindable filter state. Each setter raises PropertyChanged only when the value really
		/// changes, so re-entering identical text does not restart the filter timer.
		/// </summary>
		private sealed class MahnungFilterSettings : INotifyPropertyChanged
		{
			/// <summary>
			/// Free-text search, matched against both the account's and the document's selection
			/// text.
			/// </summary>
			private string selektion;
			private string vonKonto;
			private string bisKonto;
			/// <summary>
			/// Left at DateTime.MinValue, this means no due-date limit, because CreateDisplayList
			/// only applies it when it is greater than MinValue.
			/// </summary>
			private DateTime bisFaelligdatum;
			private string vonBelegNr;
			private string bisBelegNr;
			/// <summary>
			/// The five stage flags filter only in a mixed state; all cleared and all set both show
			/// every stage.
			/// </summary>
			private bool mahnstufe1;
			private bool mahnstufe2;
			private bool mahnstufe3;
			private bool mahnstufe4;
			private bool mahnstufe99;

			internal MahnungFilterSettings()
			{
			}

			public string Selektion { get { return this.selektion; } set { if (this.selektion != value) { this.selektion = value; OnPropertyChanged("Selektion"); } } }

			public string VonKonto { get { return this.vonKonto; } set { if (this.vonKonto != value) { this.vonKonto = value; OnPropertyChanged("VonKonto"); } } }
			public string BisKonto { get { return this.bisKonto; } set { if (this.bisKonto != value) { this.bisKonto = value; OnPropertyChanged("BisKonto"); } } }

			/// <summary>
			/// The due-date box binds to this property with formatting enabled and writes only on
			/// validation, so typed text is converted through this converter once the box is
			/// validated, not on each keystroke.
			/// </summary>
			[TypeConverter(typeof(DateConverter))]
			public DateTime BisFaelligdatum { get { return this.bisFaelligdatum; } set { if (this.bisFaelligdatum != value) { this.bisFaelligdatum = value; OnPropertyChanged("BisFaelligdatum"); } } }

			public string VonBelegNr { get { return this.vonBelegNr; } set { if (this.vonBelegNr != value) { this.vonBelegNr = value; OnPropertyChanged("VonBelegNr"); } } }
			public string BisBelegNr { get { return this.bisBelegNr; } set { if (this.bisBelegNr != value) { this.bisBelegNr = value; OnPropertyChanged("BisBelegNr"); } } }
			public bool Mahnstufe1 { get { return this.mahnstufe1; } set { if (this.mahnstufe1 != value) { this.mahnstufe1 = value; OnPropertyChanged("Mahnstufe1"); } } }
			public bool Mahnstufe2 { get { return this.mahnstufe2; } set { if (this.mahnstufe2 != value) { this.mahnstufe2 = value; OnPropertyChanged("Mahnstufe2"); } } }
			public bool Mahnstufe3 { get { return this.mahnstufe3; } set { if (this.mahnstufe3 != value) { this.mahnstufe3 = value; OnPropertyChanged("Mahnstufe3"); } } }
			public bool Mahnstufe4 { get { return this.mahnstufe4; } set { if (this.mahnstufe4 != value) { this.mahnstufe4 = value; OnPropertyChanged("Mahnstufe4"); } } }
			public bool Mahnstufe99 { get { return this.mahnstufe99; } set { if (this.mahnstufe99 != value) { this.mahnstufe99 = value; OnPropertyChanged("Mahnstufe99"); } } }

			#region INotifyProperty Member
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the event with the property name that the BindingSource uses to refresh the
			/// matching control.
			/// </summary>
			private void OnPropertyChanged(string propertyName)
			{
				if (this.PropertyChanged != null)
					this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
			#endregion
		}

		/// <summary>
		/// Concrete type of the grid field; it adds no members to its base grid.
		/// </summary>
		private sealed class MahnungFlexGrid : Vallalia.Common.Controls.ProfessionalFlexGrid
		{
		}

		/// <summary>
		/// Column handles are looked up by name once in the constructor and used for every cell
		/// access afterwards.
		/// </summary>
		private readonly Column colKommentar;
		private readonly Column colSelected;
		private readonly Column colKontonummer;
		private readonly Column colBelegnummer;
		private readonly Column colFaelligkeitsdatum;
		private readonly Column colMahnstufe;
		private readonly Column colRechnung;
		private readonly Column colZahlung;
		private readonly Column colRest;
		private readonly Column colMahngeb;
		private readonly Column colZinsen;

		/// <summary>
		/// Bold style shared by the total row and the account rows.
		/// </summary>
		private readonly CellStyle styleSum;

		/// <summary>
		/// Complete, sorted set of all supplied documents. Filtering always works on a copy, so
		/// loosening a filter brings hidden documents back without new data.
		/// </summary>
		private readonly List<MahnungBeleg> belegeList;
		private readonly MahnungFilterSettings filter;

		/// <summary>
		/// Set while code changes check states itself. A nested AfterEdit then returns early
		/// instead of propagating again, and SelectionChanged is raised once by the outermost
		/// caller.
		/// </summary>
		private bool ignoreAfterEditCellCheck;

		[Description("Das Ereignis wird ausgelöst wenn Mahnungen markiert oder demarkiert wurden")]
		public event EventHandler SelectionChanged;

		/// <summary>
		/// Order matters: InitializeComponent creates the controls, CreateBindings attaches them to
		/// the binding source, and only then does the filter instance become the data source.
		/// </summary>
		public MahnungenListControl()
		{
			InitializeComponent();

			this.Font = SystemFonts.MessageBoxFont;

			CreateBindings();

			this.belegeList = new List<MahnungBeleg>();
			this.filter = new MahnungFilterSettings();
			this.filter.PropertyChanged += filter_PropertyChanged;
			// Replaces the type assigned as a schema in CreateBindings, so the bound controls now
			// read from and write to this object.
			this.filterBindingSource.DataSource = this.filter;

			// Based on the Normal style, so only the font differs.
			this.styleSum = this.mahnungenGrid.Styles.Add("StyleSum", this.mahnungenGrid.Styles.Normal);
            this.styleSum.Font = new Font(this.mahnungenGrid.Styles.Normal.Font, FontStyle.Bold);

            this.colKommentar = this.mahnungenGrid.Cols["Kommentar"];
            this.colSelected = this.mahnungenGrid.Cols["Selected"];
            this.colKontonummer = this.mahnungenGrid.Cols["Kontonummer"];
			this.colBelegnummer = this.mahnungenGrid.Cols["Belegnummer"];
			this.colFaelligkeitsdatum = this.mahnungenGrid.Cols["Faelligkeitsdatum"];
			this.colMahnstufe = this.mahnungenGrid.Cols["Mahnstufe"];
			this.colRechnung = this.mahnungenGrid.Cols["Rechnung"];
			this.colZahlung = this.mahnungenGrid.Cols["Zahlung"];
			this.colRest = this.mahnungenGrid.Cols["Rest"];
			this.colMahngeb = this.mahnungenGrid.Cols["Mahngeb"];
			this.colZinsen = this.mahnungenGrid.Cols["Zinsen"];

            int sum = this.colKommentar.Index + this.colSelected.Index + this.colKontonummer.Index + this.colBelegnummer.Index +
              this.colFaelligkeitsdatum.Index + this.colMahnstufe.Index + this.colRechnung.Index + this.colZahlung.Index + this.colRest.Index + this.colMahngeb.Index + this.colZinsen.Index;

			// Stops the debounce timer in case binding setup raised PropertyChanged and started
			// it, so no rebuild runs before data arrives.
			this.filterTimer.Stop();
		}

		/// <summary>
		/// A type as DataSource gives the BindingSource a property list, so bindings can be created
		/// before any filter instance exists. BeginInit and EndInit bracket the setup as one batch.
		/// </summary>
		private void CreateBindings()
		{
			this.filterBindingSource.DataSource = typeof(MahnungFilterSettings);

			((ISupportInitialize)this.filterBindingSource).BeginInit();
			this.filterSelektionTxt.DataBindings.Add("Text", this.filterBindingSource, "Selektion", false, DataSourceUpdateMode.OnPropertyChanged);
			this.filterVonKontoTxt.DataBindings.Add("Text", this.filterBindingSource, "VonKonto", false, DataSourceUpdateMode.OnPropertyChanged);
			this.filterBisKontoTxt.DataBindings.Add("Text", this.filterBindingSource, "BisKonto", false, DataSourceUpdateMode.OnPropertyChanged);
			// Unlike the other fields, the date binds with formatting and updates only on
			// validation, so half-typed dates are never written to the filter.
			this.filterBisFaelligTxt.DataBindings.Add("Text", this.filterBindingSource, "BisFaelligdatum", true, DataSourceUpdateMode.OnValidation);
			this.filterVonBelegTxt.DataBindings.Add("Text", this.filterBindingSource, "VonBelegNr", false, DataSourceUpdateMode.OnPropertyChanged);
			this.filterBisBelegTxt.DataBindings.Add("Text", this.filterBindingSource, "BisBelegNr", false, DataSourceUpdateMode.OnPropertyChanged);
			this.filterMahnstufe1Chk.DataBindings.Add("Checked", this.filterBindingSource, "Mahnstufe1", false, DataSourceUpdateMode.OnPropertyChanged);
			this.filterMahnstufe2Chk.DataBindings.Add("Checked", this.filterBindingSource, "Mahnstufe2", false, DataSourceUpdateMode.OnPropertyChanged);
			this.filterMahnstufe3Chk.DataBindings.Add("Checked", this.filterBindingSource, "Mahnstufe3", false, DataSourceUpdateMode.OnPropertyChanged);
			this.filterMahnstufe4Chk.DataBindings.Add("Checked", this.filterBindingSource, "Mahnstufe4", false, DataSourceUpdateMode.OnPropertyChanged);
			this.filterMahnstufe99Chk.DataBindings.Add("Checked", this.filterBindingSource, "Mahnstufe99", false, DataSourceUpdateMode.OnPropertyChanged);

			((ISupportInitialize)this.filterBindingSource).EndInit();
		}

		/// <summary>
		/// Called from Dispose to detach every filter control from the binding source.
		/// </summary>
		private void RemoveBindings()
		{
			this.filterSelektionTxt.DataBindings.Clear();
			this.filterVonKontoTxt.DataBindings.Clear();
			this.filterBisKontoTxt.DataBindings.Clear();
			this.filterBisFaelligTxt.DataBindings.Clear();
			this.filterVonBelegTxt.DataBindings.Clear();
			this.filterBisBelegTxt.DataBindings.Clear();
			this.filterMahnstufe1Chk.DataBindings.Clear();
			this.filterMahnstufe2Chk.DataBindings.Clear();
			this.filterMahnstufe3Chk.DataBindings.Clear();
			this.filterMahnstufe4Chk.DataBindings.Clear();
			this.filterMahnstufe99Chk.DataBindings.Clear();
		}

		/// <summary>
		/// Walks the grid rows in display order and keeps only rows whose UserData is a document,
		/// so account and total rows are skipped. With onlySelected, only rows whose Selected cell
		/// is Checked are kept. A grid without data yields an empty list.
		/// </summary>
		public List<MahnungBeleg> GetBelegeInView(bool onlySelected)
		{
            return this.mahnungenGrid.Rows.OfType<Row>()
              .Where
                (
                  r => (r.UserData as MahnungBeleg) != null &&
                    (   onlySelected == false ||
                        this.mahnungenGrid.GetCellCheck(r.Index, this.colSelected.Index) == CheckEnum.Checked)
                )
              .Select(r => r.UserData as MahnungBeleg)
              .ToList();
        }

		/// <summary>
		/// Replaces the whole data set. Null throws, while an empty dictionary clears the grid,
		/// which Dispose relies on.
		/// </summary>
		public void DisplayMahnungen(Dictionary<long, MahnungKonto> mahnungen)
		{
			if (mahnungen == null)
				throw new ArgumentNullException("mahnungen");

			this.belegeList.Clear();
            foreach (var m in mahnungen.Values)
            {
              this.belegeList.AddRange(m.Belege.Values);
            }

			// The cache is keyed case-insensitively. Each account number is wrapped in a
			// TextNumberComparable once per sort instead of on every comparison.
			Dictionary<string, TextNumberComparable> nrsComparer = new Dictionary<string, TextNumberComparable>(StringComparer.OrdinalIgnoreCase);
			this.belegeList.Sort
                (
                    (x, y) =>
                    {
                        // Documents of the same account object compare only by Belegnummer, and
                        // different accounts compare only by account number. This keeps each
                        // account's documents in one consecutive run, which the grid builder
                        // requires.
                        if (!ReferenceEquals(x.MahnungKonto, y.MahnungKonto))
                        {
                            TextNumberComparable cx;
                            if (!nrsComparer.TryGetValue(x.MahnungKonto.Kontonummer, out cx))
                            {
                                cx = new TextNumberComparable(x.MahnungKonto.Kontonummer);
                                nrsComparer.Add(x.MahnungKonto.Kontonummer, cx);
                            }

                            TextNumberComparable cy;
                            if (!nrsComparer.TryGetValue(y.MahnungKonto.Kontonummer, out cy))
                            {
                                cy = new TextNumberComparable(y.MahnungKonto.Kontonummer);
                                nrsComparer.Add(y.MahnungKonto.Kontonummer, cy);
                            }
                            return cx.CompareTo(cy);
                        }
                        else
                        {
                            return x.Belegnummer.CompareTo(y.Belegnummer);
                        }
                    }
                );

			// Rebuilds with the current filter and sort option.
			DisplayMahnungen();
		}

		/// <summary>
		/// Rebuilds all grid rows from belegeList and the filter. Drawing and the cursor are
		/// restored in finally, and SelectionChanged is raised there even on the early return,
		/// because all check marks are reset.
		/// </summary>
		private void DisplayMahnungen()
		{
			// Remembers the previous Redraw state, so a nested call does not switch drawing back
			// on early.
			bool optimize = this.mahnungenGrid.Redraw;
			if (this.mahnungenGrid.Redraw)
				this.mahnungenGrid.Redraw = false;

			Cursor currentCursor = this.Cursor;
			if (currentCursor != Cursors.WaitCursor)
				this.Cursor = Cursors.WaitCursor;

			try
			{
				List<MahnungBeleg> displayList = CreateDisplayList(this.filter, this.belegeList);
                // Optional order: account name first, then account number, then document number.
                // The first pair that differs decides; if all three are equal, the result is 0.
                if (this.sortByBezeichnungChk.Checked)
                {
                    // One cache per sort serves names, account numbers and document numbers alike.
                    // Equal strings map to the same comparable.
                    Dictionary<string, TextNumberComparable> nrsComparer = new Dictionary<string, TextNumberComparable>(StringComparer.OrdinalIgnoreCase);
                    displayList.Sort
                        (
                            (x, y) =>
                            {
                                int ditt = 0;
                                var kontoTexte = new KeyValuePair<string, string>[]
                                {
                                    new KeyValuePair<string, string>(x.MahnungKonto.Kontobezeichnung, y.MahnungKonto.Kontobezeichnung),
                                    new KeyValuePair<string, string>(x.MahnungKonto.Kontonummer, y.MahnungKonto.Kontonummer),
                                    new KeyValuePair<string, string>(x.Belegnummer, y.Belegnummer)
                                };

                                foreach (var kt in kontoTexte)
                                {
                                    TextNumberComparable dtx;
                                    if (!nrsComparer.TryGetValue(kt.Key, out dtx))
                                    {
                                        dtx = new TextNumberComparable(kt.Key);
                                        nrsComparer.Add(kt.Key, dtx);
                                    }

                                    TextNumberComparable dty;
                                    if (!nrsComparer.TryGetValue(kt.Value, out dty))
                                    {
                                        dty = new TextNumberComparable(kt.Value);
                                        nrsComparer.Add(kt.Value, dty);
                                    }
                                    ditt = dtx.CompareTo(dty);
                                    if (ditt != 0)
                                        return ditt;
                                }
                                return ditt;
                            }
                        );
                }

                // Truncating to the fixed rows removes every data row, including all previous
                // check marks.
                this.mahnungenGrid.Rows.Count = this.mahnungenGrid.Rows.Fixed;
                // With nothing to show, no total row is added.
                if (displayList.Count == 0)
                    return;

				//Gesamtsummenzeile (wird am Ende noch mit den Summen gefüllt)
				Row sumRow = this.mahnungenGrid.Rows.Add();
				// The total row is not editable, so it gets no check box toggling, and
				// SelectDeselectAll skips it. Level -1 keeps it outside the account (0) and
				// document (1) outline levels.
				sumRow.AllowEditing = false;
				sumRow.AllowMerging = true;
                sumRow.Height = 30;
				sumRow.Style = styleSum;
				sumRow.IsNode = true;
				sumRow.Node.Level = -1;

				//Konto Summenzeilen
				Dictionary<MahnungKonto, Dictionary<string, MahnungBeleg>> kontoRowDict = new Dictionary<MahnungKonto, Dictionary<string, MahnungBeleg>>();
				Dictionary<MahnungKonto, Row> kontoSumRowDict = new Dictionary<MahnungKonto, Row>();

				// Opens a new account row whenever the account object changes, so the list must be
				// grouped by account. If an account appeared again later, kontoRowDict.Add would
				// throw ArgumentException for the duplicate key.
				MahnungKonto currentMahnungKonto = null;
				foreach (MahnungBeleg beleg in displayList)
				{
					if (!ReferenceEquals(currentMahnungKonto, beleg.MahnungKonto))
					{
						currentMahnungKonto = beleg.MahnungKonto;
						Row kontoRow = this.mahnungenGrid.Rows.Add();
						kontoRow.UserData = currentMahnungKonto;
                        // Account rows stay editable so their check box can be ticked to select
                        // all of their documents.
                        kontoRow.AllowEditing = true;
                        kontoRow.AllowMerging = true;
                        kontoRow.Height = 30;
						kontoRow.Style = styleSum;
						kontoRow.IsNode = true;
						kontoRow.Node.Level = 0;

						kontoRowDict.Add(currentMahnungKonto, new Dictionary<string, MahnungBeleg>(StringComparer.OrdinalIgnoreCase));
						kontoSumRowDict.Add(currentMahnungKonto, kontoRow);
					}
					Row belegRow = this.mahnungenGrid.Rows.Add();
					belegRow.AllowEditing = true;
					belegRow.AllowMerging = false;
					belegRow.UserData = beleg;
					belegRow.IsNode = true;
					belegRow.Node.Level = 1;

					// Every document starts unchecked after a rebuild.
					belegRow[this.colSelected.Index] = false;
					belegRow[this.colKontonummer.Index] = " ";
					belegRow[this.colBelegnummer.Index] = beleg.Belegnummer;
					// The date format is fixed, while the N2 amounts follow the current culture's
					// separators.
					belegRow[this.colFaelligkeitsdatum.Index] = beleg.FaelligBelegDatum.ToString("dd.MM.yyyy");
					belegRow[this.colMahnstufe.Index] = beleg.Mahnstufe.ToString();
					belegRow[this.colRechnung.Index] = beleg.Rechnung.ToString("N2");
					belegRow[this.colZahlung.Index] = beleg.Zahlung.ToString("N2");
					belegRow[this.colRest.Index] = beleg.Rest.ToString("N2");
					// Dunning fees appear only on account rows, so the document cell stays blank.
					belegRow[this.colMahngeb.Index] = string.Empty;
					belegRow[this.colZinsen.Index] = beleg.Zinsen.ToString("N2");


					// Keys are document numbers compared case-insensitively. Two documents of one
					// account whose numbers differ only by case, or are equal, throw
					// ArgumentException here.
					kontoRowDict[currentMahnungKonto].Add(beleg.Belegnummer, beleg);
				}

				int summeMahnstufe = 0;
				decimal summeRechnung = decimal.Zero;
				decimal summeZahlung = decimal.Zero;
				decimal summeRest = decimal.Zero;
				decimal summeMahnGeb = decimal.Zero;
                decimal summeZinsen = decimal.Zero;

				// Fills each account row from only the document numbers in view, so documents
				// removed by the filter are left out of every figure passed on.
				foreach (MahnungKonto mahnungKonto in kontoSumRowDict.Keys)
				{
					Dictionary<string, MahnungBeleg> mahnungBelegeInView = kontoRowDict[mahnungKonto];
					Row kontoRow = kontoSumRowDict[mahnungKonto];

					kontoRow[this.colSelected.Index] = false;
					kontoRow[this.colKontonummer.Index] = mahnungKonto.Kontonummer + " - " + mahnungKonto.Kontobezeichnung;
					kontoRow[this.colBelegnummer.Index] = string.Empty;
					kontoRow[this.colFaelligkeitsdatum.Index] = string.Empty;
					int mahnstufe = mahnungKonto.GetHighestMahnstufe(mahnungBelegeInView.Keys);
					kontoRow[this.colMahnstufe.Index] = mahnstufe.ToString();
					// The total row shows the highest stage of any account, not a sum. For
					// example, accounts at stages 2 and 99 give 99.
					summeMahnstufe = Math.Max(summeMahnstufe, mahnstufe);
					var summeRg = mahnungKonto.GetSummeRechnung(mahnungBelegeInView.Keys);
					kontoRow[this.colRechnung.Index] = summeRg.ToString("N2");
					summeRechnung += summeRg;
					var summeZg = mahnungKonto.GetSummeZahlung(mahnungBelegeInView.Keys);
					kontoRow[this.colZahlung.Index] = summeZg.ToString("N2");
					summeZahlung += summeZg;
					var summeR = mahnungKonto.GetSummeRest(mahnungBelegeInView.Keys);
					kontoRow[this.colRest.Index] = summeR.ToString("N2");
					summeRest += summeR;
					var mahnGeb = mahnungKonto.GetMahngebuehr(mahnungBelegeInView.Keys);
					kontoRow[this.colMahngeb.Index] = mahnGeb.ToString("N2");
					summeMahnGeb += mahnGeb;
                    var summeZ = mahnungKonto.GetSummeZinsen(mahnungBelegeInView.Keys);
                    kontoRow[this.colZinsen.Index] = summeZ.ToString("N2");
                    summeZinsen += summeZ;
                }

                // The total row gets an empty string rather than false in the Selected cell.
                sumRow[this.colSelected.Index] = string.Empty;
                sumRow[this.colKontonummer.Index] = " ";
                sumRow[this.colBelegnummer.Index] = string.Empty;
                sumRow[this.colFaelligkeitsdatum.Index] = string.Empty;
                sumRow[this.colMahnstufe.Index] = summeMahnstufe.ToString();
                sumRow[this.colRechnung.Index] = summeRechnung.ToString("N2");
                sumRow[this.colZahlung.Index] = summeZahlung.ToString("N2");
                sumRow[this.colRest.Index] = summeRest.ToString("N2");
                sumRow[this.colMahngeb.Index] = summeMahnGeb.ToString("N2");
                sumRow[this.colZinsen.Index] = summeZinsen.ToString("N2");

                // Widens the tree column to three indent steps, enough room for the account and
                // document outline levels.
                if (this.mahnungenGrid.Cols.Fixed > 0)
                {
                    this.mahnungenGrid.Cols[0].Width = 3 * this.mahnungenGrid.Tree.Indent;
                }
            }
			finally
			{
				// Restores only what was changed, so an outer caller's Redraw and cursor state
				// survive.
				if (this.mahnungenGrid.Redraw != optimize)
					this.mahnungenGrid.Redraw = optimize;

				if (this.Cursor != currentCursor)
					this.Cursor = currentCursor;

				OnSelectionChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns a filtered copy of the documents; the input list is never changed. One predicate
		/// removes documents by stage, due date, account range, single document-number pattern and
		/// free text. When both document-number bounds are set, a separate range pass follows it.
		/// </summary>
		[SuppressMessage("Globalization", "CA1307", Justification = ReweSuppressMessage.Justification_CultureSensitiveInSqlCLRContext)]
		private static List<MahnungBeleg> CreateDisplayList(MahnungFilterSettings filter, IEnumerable<MahnungBeleg> belegeList)
		{
			List<MahnungBeleg> displayList = new List<MahnungBeleg>(belegeList);
			Dictionary<string, TextNumberComparable> kontoNrsComparer = new Dictionary<string, TextNumberComparable>(StringComparer.OrdinalIgnoreCase);

			// Each pattern comes from ReweRegex.GetSearchRegexPattern. If building the Regex
			// throws, the pattern stays null and that criterion is ignored rather than hiding
			// everything.
			Regex regexSelection = null;
			Regex regexVonBelegNr = null;
			Regex regexBisBelegNr = null;
			try { regexSelection = !string.IsNullOrEmpty(filter.Selektion) ? new Regex(ReweRegex.GetSearchRegexPattern(filter.Selektion), RegexOptions.IgnoreCase) : null; }
			catch { regexSelection = null; }
			try { regexVonBelegNr = !string.IsNullOrEmpty(filter.VonBelegNr) ? new Regex(ReweRegex.GetSearchRegexPattern(filter.VonBelegNr), RegexOptions.IgnoreCase) : null; }
			catch { regexVonBelegNr = null; }
			try { regexBisBelegNr = !string.IsNullOrEmpty(filter.BisBelegNr) ? new Regex(ReweRegex.GetSearchRegexPattern(filter.BisBelegNr), RegexOptions.IgnoreCase) : null; }
			catch { regexBisBelegNr = null; }
			// Example: only Mahnstufe1 and Mahnstufe3 set gives false, so stages 2, 4 and 99 are
			// removed. None set or all five set leave every stage.
			bool allStufenAllowed = (!filter.Mahnstufe1 && !filter.Mahnstufe2 && !filter.Mahnstufe3 && !filter.Mahnstufe4 && !filter.Mahnstufe99) ||
									(filter.Mahnstufe1 && filter.Mahnstufe2 && filter.Mahnstufe3 && filter.Mahnstufe4 && filter.Mahnstufe99);
			// With both bounds present, the patterns are not applied one document at a time; the
			// range passes below handle them.
			bool searchVonBisBeleg = regexVonBelegNr != null && regexBisBelegNr != null;

			displayList.RemoveAll(x =>
			{
				if (!allStufenAllowed)
				{
					if (!filter.Mahnstufe1 && x.Mahnstufe == 1) return true;
					if (!filter.Mahnstufe2 && x.Mahnstufe == 2) return true;
					if (!filter.Mahnstufe3 && x.Mahnstufe == 3) return true;
					if (!filter.Mahnstufe4 && x.Mahnstufe == 4) return true;
					if (!filter.Mahnstufe99 && x.Mahnstufe == 99) return true;
				}

				// Documents due after the limit are dropped; a document due exactly on it stays.
				if (filter.BisFaelligdatum > DateTime.MinValue && x.FaelligBelegDatum > filter.BisFaelligdatum)
					return true;

				TextNumberComparable nrVon;
				if(!string.IsNullOrEmpty(filter.VonKonto))
                {
					if (!kontoNrsComparer.TryGetValue(filter.VonKonto, out nrVon))
					{
						nrVon = new TextNumberComparable(filter.VonKonto);
						kontoNrsComparer.Add(filter.VonKonto, nrVon);
					}
                    // A lower bound whose Number is zero is ignored, just like an empty one. A
                    // bound without a number still compares.
                    if(nrVon.Number == null || nrVon.Number != decimal.Zero)
                    {
						TextNumberComparable nrX;
						if (!kontoNrsComparer.TryGetValue(x.MahnungKonto.Kontonummer, out nrX))
						{
							nrX = new TextNumberComparable(x.MahnungKonto.Kontonummer);
							kontoNrsComparer.Add(x.MahnungKonto.Kontonummer, nrX);
						}
						// Drops accounts that compare below the lower bound, using the same
						// TextNumberComparable cache as the upper bound.
						if(nrX.CompareTo(nrVon) < 0)
							return true;
					}
				}

				TextNumberComparable nrBis;
				if (!string.IsNullOrEmpty(filter.BisKonto))
				{
					if (!kontoNrsComparer.TryGetValue(filter.BisKonto, out nrBis))
					{
						nrBis = new TextNumberComparable(filter.BisKonto);
						kontoNrsComparer.Add(filter.BisKonto, nrBis);
					}
					// Same zero rule as the lower bound; accounts comparing above the bound are
					// removed.
					if (nrBis.Number == null || nrBis.Number != decimal.Zero)
					{
						TextNumberComparable nrX;
						if (!kontoNrsComparer.TryGetValue(x.MahnungKonto.Kontonummer, out nrX))
						{
							nrX = new TextNumberComparable(x.MahnungKonto.Kontonummer);
							kontoNrsComparer.Add(x.MahnungKonto.Kontonummer, nrX);
						}
						if (nrX.CompareTo(nrBis) > 0)
							return true;
					}
				}

				// With only one bound set, it acts as a plain pattern: documents without a number,
				// or not matching, are removed.
				if (!searchVonBisBeleg)
				{
					if (regexVonBelegNr != null)
					{
						if (string.IsNullOrEmpty(x.Belegnummer))
							return true;
						if (!regexVonBelegNr.IsMatch(x.Belegnummer))
							return true;
					}
					if (regexBisBelegNr != null)
					{
						if (string.IsNullOrEmpty(x.Belegnummer))
							return true;
						if (!regexBisBelegNr.IsMatch(x.Belegnummer))
							return true;
					}
				}

				if (regexSelection != null)
				{
					// A document survives if either its account's selection text or its own
					// selection text matches. Removal needs both to be empty or non-matching.
					if ((string.IsNullOrEmpty(x.MahnungKonto.KontoSelektion) || !regexSelection.IsMatch(x.MahnungKonto.KontoSelektion)) &&
						  (string.IsNullOrEmpty(x.BelegSelektion) || !regexSelection.IsMatch(x.BelegSelektion)))
						return true;
				}

				return false;
			});

			//OP suche "von - bis"
			if(searchVonBisBeleg)
            {
				// Lower-bound pass, per account in the current order. gi is the first document
				// matching the von pattern, and documents before it are removed unless they match
				// the bis pattern. Example: documents A, B, C with C the first match (gi = 2); A
				// and B stay only if they match bis. gi = 0 removes nothing. No match at all
				// removes every document that does not match bis.
				if(searchVonBisBeleg && regexVonBelegNr != null)
                {
					Dictionary<MahnungKonto, List<MahnungBeleg>> mb = new Dictionary<MahnungKonto, List<MahnungBeleg>>();
					foreach(var beleg in displayList)
                    {
						List<MahnungBeleg> mbl;
						if(!mb.TryGetValue(beleg.MahnungKonto, out mbl))
                        {
							mbl = new List<MahnungBeleg>();
							mb.Add(beleg.MahnungKonto, mbl);
                        }
						mbl.Add(beleg);
                    }

					foreach(MahnungKonto key in mb.Keys)
                    {
						List<MahnungBeleg> mbl = mb[key];
						int gi = mbl.FindIndex(x => regexVonBelegNr.IsMatch(x.Belegnummer));
						if(gi > 0)
                        {
							foreach(var beleg in mbl.GetRange(0, gi))
                            {
                                if (!regexBisBelegNr.IsMatch(beleg.Belegnummer))
                                {
                                    displayList.Remove(beleg);
                                }
                            }
						}
                        else if(gi == -1)
                        {
                            foreach (var beleg in mbl)
                            {
                                if (!regexBisBelegNr.IsMatch(beleg.Belegnummer))
                                {
                                    displayList.Remove(beleg);
                                }
                            }
                        }
                    }
                }
				// Runs on the list already trimmed by the lower-bound pass, so groups are rebuilt
				// from the current displayList.
				if (searchVonBisBeleg && regexBisBelegNr != null)
				{
					Dictionary<MahnungKonto, List<MahnungBeleg>> mb = new Dictionary<MahnungKonto, List<MahnungBeleg>>();
					foreach (var beleg in displayList)
					{
						List<MahnungBeleg> mbl;
						if (!mb.TryGetValue(beleg.MahnungKonto, out mbl))
						{
							mbl = new List<MahnungBeleg>();
							mb.Add(beleg.MahnungKonto, mbl);
						}
						mbl.Add(beleg);
					}
					foreach (MahnungKonto key in mb.Keys)
					{
						List<MahnungBeleg> mbl = mb[key];
						// Documents after the last upper-bound match are removed only when that
						// match is not the last entry. With no match, documents
						// not matching the lower bound are dropped.
						int gi = mbl.FindLastIndex(x => regexBisBelegNr.IsMatch(x.Belegnummer));
						// Example: documents X, Y, Z with the last bis match at Y (gi = 1) remove
						// Z. A match at Z (gi = 2) removes nothing.
						if (gi >= 0 && gi < mbl.Count - 1)
						{
							foreach (var beleg in mbl.GetRange(gi + 1, mbl.Count - gi - 1))
							{
								displayList.Remove(beleg);
							}
						}
						else if (gi == -1)
						{
							foreach (var beleg in mbl)
							{
                                if (!regexVonBelegNr.IsMatch(beleg.Belegnummer))
                                {
                                    displayList.Remove(beleg);
                                }
                            }
						}
					}
				}
			}
			return displayList;
		}

		internal void DeselectAll()
		{
			SelectDeselectAll(CheckEnum.Unchecked, null);
		}

		internal void SelectAll()
		{
			SelectDeselectAll(CheckEnum.Checked, null);
		}

        internal void Select(List<long> oposBelegIds)
        {
            SelectDeselectAll(CheckEnum.Checked, oposBelegIds);
        }

        /// <summary>
        /// Sets check marks on editable rows only, which skips the total row. A null list applies
        /// check to every document and account. With a list, matching documents get check, and when
        /// checking, non-matching ones are unchecked. An account is checked only if all of its
        /// documents, including filtered-out ones, are in the list. An empty list therefore
        /// unchecks everything when checking.
        /// </summary>
        private void SelectDeselectAll(CheckEnum check, List<long> oposBelegIds)
        {
            // Guards calls made before the columns are resolved.
            if (this.colSelected == null)
                return;

            bool ignore = this.ignoreAfterEditCellCheck;
            bool optimize = this.mahnungenGrid.Redraw;
            // Suppresses AfterEdit propagation while many cells change, so it happens once in bulk
            // instead of per cell.
            this.ignoreAfterEditCellCheck = true;
            if (this.mahnungenGrid.Redraw)
                this.mahnungenGrid.Redraw = false;

            try
            {
                foreach (Row row in this.mahnungenGrid.Rows)
                {
                    if (row.AllowEditing)
                    {
                        var beleg = row.UserData as MahnungBeleg;
                        if (beleg != null)
                        {
                            if (oposBelegIds == null ||
                              (oposBelegIds.Count > 0 && oposBelegIds.Contains(beleg.OposBelegId)))
                            {
                                this.mahnungenGrid.SetCellCheck(row.Index, this.colSelected.Index, check);
                            }
                            else if(check == CheckEnum.Checked)
                            {
                                this.mahnungenGrid.SetCellCheck(row.Index, this.colSelected.Index, CheckEnum.Unchecked);
                            }
                        }
                        else
                        {
                            var konto = row.UserData as MahnungKonto;
                            if (konto != null)
                            {
                                if (oposBelegIds == null ||
                                  (oposBelegIds.Count > 0 && konto.Belege.Values.All(x => oposBelegIds.Contains(x.OposBelegId))))
                                {
                                    this.mahnungenGrid.SetCellCheck(row.Index, this.colSelected.Index, check);
                                }
                                else if (check == CheckEnum.Checked)
                                {
                                    this.mahnungenGrid.SetCellCheck(row.Index, this.colSelected.Index, CheckEnum.Unchecked);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                this.ignoreAfterEditCellCheck = ignore;
                if (this.mahnungenGrid.Redraw != optimize)
                {
                    this.mahnungenGrid.Redraw = optimize;
                    this.mahnungenGrid.Invalidate();
                }

                // Raised once for the whole bulk change, after the guard is restored.
                OnSelectionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Enter moves focus to the next control, which validates the box. This is how the due
        /// date, bound on validation, gets written without leaving the field by mouse.
        /// </summary>
        private void filterTxts_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				ProcessTabKey(true);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Debounce: each change restarts the 500 ms interval, so continuous typing postpones the
		/// rebuild.
		/// </summary>
		private void filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.filterTimer.Stop();
			this.filterTimer.Start();
		}

		/// <summary>
		/// Stops first so one pause causes exactly one rebuild.
		/// </summary>
		private void filterTimer_Tick(object sender, EventArgs e)
		{
			this.filterTimer.Stop();
			DisplayMahnungen();
		}

		private void sortByBezeichnungChk_CheckedChanged(object sender, EventArgs e)
		{
			DisplayMahnungen();
		}

		private void mahnungenGrid_AfterSelChange(object sender, RangeEventArgs e)
		{
		}

		/// <summary>
		/// Keeps account and document check marks consistent after a user edit in the Selected
		/// column. Ticking an account row copies its state to the following document rows until a
		/// row of another account or a non-document row. Ticking a document sets its account row to
		/// Checked or Unchecked only when all document rows of that account agree, otherwise
		/// Unchecked. Example: ticking 2 of 3 documents leaves the account unchecked, and ticking
		/// the third checks it.
		/// </summary>
		private void mahnungenGrid_AfterEdit(object sender, RowColEventArgs e)
		{
			if (this.colSelected == null)
				return;
			// Negative rows come from edits outside the data area and are ignored.
			if (e.Row < 0)
				return;

			bool ignore = this.ignoreAfterEditCellCheck;
			bool optimize = this.mahnungenGrid.Redraw;

			try
			{
				if (e.Col == this.colSelected.Index)
				{
					// Edits caused by SelectDeselectAll or by this handler itself stop here.
					if (this.ignoreAfterEditCellCheck)
						return;

					this.ignoreAfterEditCellCheck = true;
					if (this.mahnungenGrid.Redraw)
						this.mahnungenGrid.Redraw = false;

					MahnungKonto konto = this.mahnungenGrid.Rows[e.Row].UserData as MahnungKonto;
					MahnungBeleg beleg = this.mahnungenGrid.Rows[e.Row].UserData as MahnungBeleg;
					if (konto != null)
					{
						CheckEnum cellCheck = this.mahnungenGrid.GetCellCheck(e.Row, e.Col);
						// Any state other than Checked is pushed down as Unchecked.
						cellCheck = (cellCheck == CheckEnum.Checked ? cellCheck : CheckEnum.Unchecked);
						for (int currentRowIdx = e.Row + 1; currentRowIdx < this.mahnungenGrid.Rows.Count; currentRowIdx++)
						{
							MahnungBeleg currentBeleg = this.mahnungenGrid.Rows[currentRowIdx].UserData as MahnungBeleg;
							if (currentBeleg == null)
								break;
							else if (!ReferenceEquals(currentBeleg.MahnungKonto, konto))
								break;
							this.mahnungenGrid.SetCellCheck(currentRowIdx, e.Col, cellCheck);
						}
					}
					else if (beleg != null)
					{
						int kontoRowIdx = -1;
						CheckEnum cellCheck = this.mahnungenGrid.GetCellCheck(e.Row, e.Col);
						// Walks upward to the account row. Any sibling in between whose state
						// differs marks the group as mixed (None).
						for (int currentRowIdx = e.Row; currentRowIdx >= 0; currentRowIdx--)
						{
							if (ReferenceEquals(this.mahnungenGrid.Rows[currentRowIdx].UserData, beleg.MahnungKonto))
							{
								kontoRowIdx = currentRowIdx;
								break;
							}
							else
							{
								if (cellCheck != CheckEnum.None && cellCheck != this.mahnungenGrid.GetCellCheck(currentRowIdx, e.Col))
									cellCheck = CheckEnum.None;
							}
						}
						if (cellCheck != CheckEnum.None)
						{
							// Then walks downward from the edited row to the end of the account's
							// run, looking for a differing state.
							for (int currentRowIdx = e.Row; currentRowIdx < this.mahnungenGrid.Rows.Count; currentRowIdx++)
							{
								MahnungBeleg currentBeleg = this.mahnungenGrid.Rows[currentRowIdx].UserData as MahnungBeleg;
								if (currentBeleg == null || !ReferenceEquals(currentBeleg.MahnungKonto, beleg.MahnungKonto))
									break;
								if (cellCheck != this.mahnungenGrid.GetCellCheck(currentRowIdx, e.Col))
								{
									cellCheck = CheckEnum.None;
									break;
								}
							}
						}

						// Mixed groups leave the account unchecked. If no account row was found
						// above, nothing is set.
						if (kontoRowIdx > -1)
							this.mahnungenGrid.SetCellCheck(kontoRowIdx, e.Col, (cellCheck == CheckEnum.None ? CheckEnum.Unchecked : cellCheck));
					}
				}
			}
			finally
			{
				this.ignoreAfterEditCellCheck = ignore;
				if (this.mahnungenGrid.Redraw != optimize)
				{
					this.mahnungenGrid.Redraw = optimize;
					this.mahnungenGrid.Invalidate();
				}
				// Only the outermost edit raises SelectionChanged, because the flag is restored to
				// its value on entry.
				if (!this.ignoreAfterEditCellCheck)
					OnSelectionChanged(EventArgs.Empty);
			}
		}

		protected virtual void OnSelectionChanged(EventArgs e)
		{
			if (this.SelectionChanged != null)
				this.SelectionChanged(this, e);
		}

		/// <summary>
		/// On disposing, clears the grid through the public path and detaches the bindings before
		/// the container releases the timer and binding source. Clearing also raises
		/// SelectionChanged one last time.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisplayMahnungen(new Dictionary<long, MahnungKonto>());
				RemoveBindings();
			}

			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Owns the binding source and the filter timer, which are disposed together with it.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", MessageId = "Vallalia.Rechnungswesen.Mahnwesen.MahnungenListControl.InitializeComponent()", Justification = "Komponenten-Designer Code")]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MahnungenListControl));
			this.mahnungenGrid = new MahnungFlexGrid();
			this.panel1 = new System.Windows.Forms.Panel();
			this.filterGroup = new System.Windows.Forms.GroupBox();
			this.filterMahnstufe99Chk = new System.Windows.Forms.CheckBox();
			this.filterMahnstufe4Chk = new System.Windows.Forms.CheckBox();
			this.filterMahnstufe3Chk = new System.Windows.Forms.CheckBox();
			this.filterMahnstufe2Chk = new System.Windows.Forms.CheckBox();
			this.filterMahnstufe1Chk = new System.Windows.Forms.CheckBox();
			this.filterMahnstufenLb = new System.Windows.Forms.Label();
			this.filterBisFaelligLb = new System.Windows.Forms.Label();
			this.filterBisFaelligTxt = new System.Windows.Forms.TextBox();
			this.filterBisBelegLb = new System.Windows.Forms.Label();
			this.filterBisBelegTxt = new System.Windows.Forms.TextBox();
			this.filterVonBelegLb = new System.Windows.Forms.Label();
			this.filterVonBelegTxt = new System.Windows.Forms.TextBox();
			this.filterBisKontoLb = new System.Windows.Forms.Label();
			this.filterBisKontoTxt = new System.Windows.Forms.TextBox();
			this.filterVonKontoLb = new System.Windows.Forms.Label();
			this.filterVonKontoTxt = new System.Windows.Forms.TextBox();
			this.filterSelektionLb = new System.Windows.Forms.Label();
			this.filterSelektionTxt = new System.Windows.Forms.TextBox();
			this.filterBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.filterTimer = new System.Windows.Forms.Timer(this.components);
			this.sortByBezeichnungChk = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.mahnungenGrid)).BeginInit();
			this.panel1.SuspendLayout();
			this.filterGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.filterBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// mahnungenGrid
			// 
			this.mahnungenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.mahnungenGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
			this.mahnungenGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.mahnungenGrid.AutoGenerateColumns = false;
			this.mahnungenGrid.AutoResize = false;
			this.mahnungenGrid.ColumnInfo = resources.GetString("mahnungenGrid.ColumnInfo");
			this.mahnungenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mahnungenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.mahnungenGrid.Location = new System.Drawing.Point(0, 94);
			this.mahnungenGrid.Name = "mahnungenGrid";
			this.mahnungenGrid.Rows.Count = 1;
			this.mahnungenGrid.Rows.DefaultSize = 18;
			this.mahnungenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.mahnungenGrid.ShowErrors = true;
			this.mahnungenGrid.Size = new System.Drawing.Size(942, 311);
			this.mahnungenGrid.StyleInfo = resources.GetString("mahnungenGrid.StyleInfo");
			this.mahnungenGrid.TabIndex = 2;
			this.mahnungenGrid.Tree.Column = 0;
			this.mahnungenGrid.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)((((C1.Win.C1FlexGrid.TreeStyleFlags.Lines | C1.Win.C1FlexGrid.TreeStyleFlags.Symbols)
            | C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar) | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf)));
			this.mahnungenGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.mahnungenGrid_AfterSelChange);
			this.mahnungenGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.mahnungenGrid_AfterEdit);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.filterGroup);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(942, 94);
			this.panel1.TabIndex = 3;
			// 
			// filterGroup
			// 
			this.filterGroup.Controls.Add(this.sortByBezeichnungChk);
			this.filterGroup.Controls.Add(this.filterMahnstufe99Chk);
			this.filterGroup.Controls.Add(this.filterMahnstufe4Chk);
			this.filterGroup.Controls.Add(this.filterMahnstufe3Chk);
			this.filterGroup.Controls.Add(this.filterMahnstufe2Chk);
			this.filterGroup.Controls.Add(this.filterMahnstufe1Chk);
			this.filterGroup.Controls.Add(this.filterMahnstufenLb);
			this.filterGroup.Controls.Add(this.filterBisFaelligLb);
			this.filterGroup.Controls.Add(this.filterBisFaelligTxt);
			this.filterGroup.Controls.Add(this.filterBisBelegLb);
			this.filterGroup.Controls.Add(this.filterBisBelegTxt);
			this.filterGroup.Controls.Add(this.filterVonBelegLb);
			this.filterGroup.Controls.Add(this.filterVonBelegTxt);
			this.filterGroup.Controls.Add(this.filterBisKontoLb);
			this.filterGroup.Controls.Add(this.filterBisKontoTxt);
			this.filterGroup.Controls.Add(this.filterVonKontoLb);
			this.filterGroup.Controls.Add(this.filterVonKontoTxt);
			this.filterGroup.Controls.Add(this.filterSelektionLb);
			this.filterGroup.Controls.Add(this.filterSelektionTxt);
			this.filterGroup.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filterGroup.Location = new System.Drawing.Point(0, 0);
			this.filterGroup.Name = "filterGroup";
			this.filterGroup.Size = new System.Drawing.Size(942, 94);
			this.filterGroup.TabIndex = 0;
			this.filterGroup.TabStop = false;
			this.filterGroup.Text = "Anzeige";
			// 
			// filterMahnstufe99Chk
			// 
			this.filterMahnstufe99Chk.AutoSize = true;
			this.filterMahnstufe99Chk.Location = new System.Drawing.Point(234, 73);
			this.filterMahnstufe99Chk.Name = "filterMahnstufe99Chk";
			this.filterMahnstufe99Chk.Size = new System.Drawing.Size(58, 17);
			this.filterMahnstufe99Chk.TabIndex = 17;
			this.filterMahnstufe99Chk.Text = "Anwalt";
			this.filterMahnstufe99Chk.UseVisualStyleBackColor = true;
			// 
			// filterMahnstufe4Chk
			// 
			this.filterMahnstufe4Chk.AutoSize = true;
			this.filterMahnstufe4Chk.Location = new System.Drawing.Point(192, 73);
			this.filterMahnstufe4Chk.Name = "filterMahnstufe4Chk";
			this.filterMahnstufe4Chk.Size = new System.Drawing.Size(32, 17);
			this.filterMahnstufe4Chk.TabIndex = 16;
			this.filterMahnstufe4Chk.Text = "4";
			this.filterMahnstufe4Chk.UseVisualStyleBackColor = true;
			// 
			// filterMahnstufe3Chk
			// 
			this.filterMahnstufe3Chk.AutoSize = true;
			this.filterMahnstufe3Chk.Location = new System.Drawing.Point(154, 73);
			this.filterMahnstufe3Chk.Name = "filterMahnstufe3Chk";
			this.filterMahnstufe3Chk.Size = new System.Drawing.Size(32, 17);
			this.filterMahnstufe3Chk.TabIndex = 15;
			this.filterMahnstufe3Chk.Text = "3";
			this.filterMahnstufe3Chk.UseVisualStyleBackColor = true;
			// 
			// filterMahnstufe2Chk
			// 
			this.filterMahnstufe2Chk.AutoSize = true;
			this.filterMahnstufe2Chk.Location = new System.Drawing.Point(116, 73);
			this.filterMahnstufe2Chk.Name = "filterMahnstufe2Chk";
			this.filterMahnstufe2Chk.Size = new System.Drawing.Size(32, 17);
			this.filterMahnstufe2Chk.TabIndex = 14;
			this.filterMahnstufe2Chk.Text = "2";
			this.filterMahnstufe2Chk.UseVisualStyleBackColor = true;
			// 
			// filterMahnstufe1Chk
			// 
			this.filterMahnstufe1Chk.AutoSize = true;
			this.filterMahnstufe1Chk.Location = new System.Drawing.Point(78, 73);
			this.filterMahnstufe1Chk.Name = "filterMahnstufe1Chk";
			this.filterMahnstufe1Chk.Size = new System.Drawing.Size(32, 17);
			this.filterMahnstufe1Chk.TabIndex = 13;
			this.filterMahnstufe1Chk.Text = "1";
			this.filterMahnstufe1Chk.UseVisualStyleBackColor = true;
			// 
			// filterMahnstufenLb
			// 
			this.filterMahnstufenLb.AutoSize = true;
			this.filterMahnstufenLb.Location = new System.Drawing.Point(6, 74);
			this.filterMahnstufenLb.Name = "filterMahnstufenLb";
			this.filterMahnstufenLb.Size = new System.Drawing.Size(66, 13);
			this.filterMahnstufenLb.TabIndex = 12;
			this.filterMahnstufenLb.Text = "Mahnstufen:";
			// 
			// filterBisFaelligLb
			// 
			this.filterBisFaelligLb.AutoSize = true;
			this.filterBisFaelligLb.Location = new System.Drawing.Point(325, 51);
			this.filterBisFaelligLb.Name = "filterBisFaelligLb";
			this.filterBisFaelligLb.Size = new System.Drawing.Size(81, 13);
			this.filterBisFaelligLb.TabIndex = 10;
			this.filterBisFaelligLb.Text = "bis Datum fällig:";
			// 
			// filterBisFaelligTxt
			// 
			this.filterBisFaelligTxt.Location = new System.Drawing.Point(412, 48);
			this.filterBisFaelligTxt.Name = "filterBisFaelligTxt";
			this.filterBisFaelligTxt.Size = new System.Drawing.Size(85, 20);
			this.filterBisFaelligTxt.TabIndex = 11;
			this.filterBisFaelligTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTxts_KeyPress);
			// 
			// filterBisBelegLb
			// 
			this.filterBisBelegLb.AutoSize = true;
			this.filterBisBelegLb.Location = new System.Drawing.Point(503, 22);
			this.filterBisBelegLb.Name = "filterBisBelegLb";
			this.filterBisBelegLb.Size = new System.Drawing.Size(65, 13);
			this.filterBisBelegLb.TabIndex = 4;
			this.filterBisBelegLb.Text = "bis Belegnr.:";
			// 
			// filterBisBelegTxt
			// 
			this.filterBisBelegTxt.Location = new System.Drawing.Point(574, 19);
			this.filterBisBelegTxt.Name = "filterBisBelegTxt";
			this.filterBisBelegTxt.Size = new System.Drawing.Size(85, 20);
			this.filterBisBelegTxt.TabIndex = 5;
			this.filterBisBelegTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTxts_KeyPress);
			// 
			// filterVonBelegLb
			// 
			this.filterVonBelegLb.AutoSize = true;
			this.filterVonBelegLb.Location = new System.Drawing.Point(325, 22);
			this.filterVonBelegLb.Name = "filterVonBelegLb";
			this.filterVonBelegLb.Size = new System.Drawing.Size(70, 13);
			this.filterVonBelegLb.TabIndex = 2;
			this.filterVonBelegLb.Text = "von Belegnr.:";
			// 
			// filterVonBelegTxt
			// 
			this.filterVonBelegTxt.Location = new System.Drawing.Point(412, 19);
			this.filterVonBelegTxt.Name = "filterVonBelegTxt";
			this.filterVonBelegTxt.Size = new System.Drawing.Size(85, 20);
			this.filterVonBelegTxt.TabIndex = 3;
			this.filterVonBelegTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTxts_KeyPress);
			// 
			// filterBisKontoLb
			// 
			this.filterBisKontoLb.AutoSize = true;
			this.filterBisKontoLb.Location = new System.Drawing.Point(169, 48);
			this.filterBisKontoLb.Name = "filterBisKontoLb";
			this.filterBisKontoLb.Size = new System.Drawing.Size(54, 13);
			this.filterBisKontoLb.TabIndex = 8;
			this.filterBisKontoLb.Text = "bis Konto:";
			// 
			// filterBisKontoTxt
			// 
			this.filterBisKontoTxt.Location = new System.Drawing.Point(234, 45);
			this.filterBisKontoTxt.Name = "filterBisKontoTxt";
			this.filterBisKontoTxt.Size = new System.Drawing.Size(85, 20);
			this.filterBisKontoTxt.TabIndex = 9;
			this.filterBisKontoTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTxts_KeyPress);
			// 
			// filterVonKontoLb
			// 
			this.filterVonKontoLb.AutoSize = true;
			this.filterVonKontoLb.Location = new System.Drawing.Point(6, 48);
			this.filterVonKontoLb.Name = "filterVonKontoLb";
			this.filterVonKontoLb.Size = new System.Drawing.Size(59, 13);
			this.filterVonKontoLb.TabIndex = 6;
			this.filterVonKontoLb.Text = "von Konto:";
			// 
			// filterVonKontoTxt
			// 
			this.filterVonKontoTxt.Location = new System.Drawing.Point(78, 45);
			this.filterVonKontoTxt.Name = "filterVonKontoTxt";
			this.filterVonKontoTxt.Size = new System.Drawing.Size(85, 20);
			this.filterVonKontoTxt.TabIndex = 7;
			this.filterVonKontoTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTxts_KeyPress);
			// 
			// filterSelektionLb
			// 
			this.filterSelektionLb.AutoSize = true;
			this.filterSelektionLb.Location = new System.Drawing.Point(6, 22);
			this.filterSelektionLb.Name = "filterSelektionLb";
			this.filterSelektionLb.Size = new System.Drawing.Size(54, 13);
			this.filterSelektionLb.TabIndex = 0;
			this.filterSelektionLb.Text = "Selektion:";
			// 
			// filterSelektionTxt
			// 
			this.filterSelektionTxt.Location = new System.Drawing.Point(78, 19);
			this.filterSelektionTxt.Name = "filterSelektionTxt";
			this.filterSelektionTxt.Size = new System.Drawing.Size(241, 20);
			this.filterSelektionTxt.TabIndex = 1;
			this.filterSelektionTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTxts_KeyPress);
			// 
			// filterBindingSource
			// 
			this.filterBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.Mahnwesen.MahnungenListControl.MahnungFilterSettings);
			// 
			// filterTimer
			// 
			this.filterTimer.Interval = 500;
			this.filterTimer.Tick += new System.EventHandler(this.filterTimer_Tick);
			// 
			// sortByBezeichnungChk
			// 
			this.sortByBezeichnungChk.AutoSize = true;
			this.sortByBezeichnungChk.Location = new System.Drawing.Point(412, 73);
			this.sortByBezeichnungChk.Name = "sortByBezeichnungChk";
			this.sortByBezeichnungChk.Size = new System.Drawing.Size(166, 17);
			this.sortByBezeichnungChk.TabIndex = 18;
			this.sortByBezeichnungChk.Text = "Sortierung nach Bezeichnung";
			this.sortByBezeichnungChk.UseVisualStyleBackColor = true;
			this.sortByBezeichnungChk.CheckedChanged += new System.EventHandler(this.sortByBezeichnungChk_CheckedChanged);
			// 
			// MahnungenListControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mahnungenGrid);
			this.Controls.Add(this.panel1);
			this.Name = "MahnungenListControl";
			this.Size = new System.Drawing.Size(942, 405);
			((System.ComponentModel.ISupportInitialize)(this.mahnungenGrid)).EndInit();
			this.panel1.ResumeLayout(false);
			this.filterGroup.ResumeLayout(false);
			this.filterGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.filterBindingSource)).EndInit();
			this.ResumeLayout(false);

		}

		private MahnungFlexGrid mahnungenGrid;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.GroupBox filterGroup;
		private System.Windows.Forms.Label filterBisKontoLb;
		private System.Windows.Forms.TextBox filterBisKontoTxt;
		private System.Windows.Forms.Label filterVonKontoLb;
		private System.Windows.Forms.TextBox filterVonKontoTxt;
		private System.Windows.Forms.Label filterSelektionLb;
		private System.Windows.Forms.TextBox filterSelektionTxt;
		private System.Windows.Forms.Label filterBisBelegLb;
		private System.Windows.Forms.TextBox filterBisBelegTxt;
		private System.Windows.Forms.Label filterVonBelegLb;
		private System.Windows.Forms.TextBox filterVonBelegTxt;
		private System.Windows.Forms.Label filterBisFaelligLb;
		private System.Windows.Forms.TextBox filterBisFaelligTxt;
		private System.Windows.Forms.CheckBox filterMahnstufe4Chk;
		private System.Windows.Forms.CheckBox filterMahnstufe3Chk;
		private System.Windows.Forms.CheckBox filterMahnstufe2Chk;
		private System.Windows.Forms.CheckBox filterMahnstufe1Chk;
		private System.Windows.Forms.Label filterMahnstufenLb;
		private System.Windows.Forms.BindingSource filterBindingSource;
		/// <summary>
		/// Debounce timer for filter changes; its Tick triggers the grid rebuild.
		/// </summary>
		private System.Windows.Forms.Timer filterTimer;
		private System.Windows.Forms.CheckBox filterMahnstufe99Chk;
		private System.Windows.Forms.CheckBox sortByBezeichnungChk;
		#endregion
	}
}

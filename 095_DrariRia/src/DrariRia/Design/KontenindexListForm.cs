/*
 * Shows the Sachkonten of one Mandant or one archive in a tree grid, with one number column per
 * visible Kontenplan, and lets the user create, import, copy, edit, remove, print and search
 * accounts. Reload fills the shared sachkonten and kontenplaene lists from SachkontenManager.
 * DisplayKonten then rebuilds displayList and the grid rows, passing each account through
 * RowFilter, while ColumnFilter decides which plan columns appear and in what order. The
 * owner-draw, tooltip and error handlers read those lists back per cell. Loading missing accounts
 * from the old program sets missingZugeordnet, which switches to assignment mode; there, rows are
 * colored by assignment state, and a companion KontenindexUnassignedForm plus drag and drop feed
 * new assignments until Save writes them.
 */
using C1.C1Preview;
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using Vallalia.Config;
using Vallalia.Security;
using DrariRia.Import;
using DrariRia.Update;
using DrariRia.Update.Konten;
using Vallalia.Stamm;
using Vallalia.Rechnungswesen;
using Kontenplan = Vallalia.Rechnungswesen.Kontenplan;
using Vallalia.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace DrariRia.Design
{
	internal partial class KontenindexListForm : PositionedForm, IStammChildForm
	{
		#region Fields

		/// <summary>
		/// Row categories computed by DisplayObject.Style. The constructor maps every value except
		/// None to a named grid CellStyle, and the legend labels carry these values in their Tag so
		/// a click can toggle them in RowFilter.
		/// </summary>
		private enum DisplayObjectStyles
		{
			/// <summary>
			/// No cell style is registered for None, so DisplayKonten leaves such rows in the
			/// grid's normal style; the Archiv legend label filters on this value.
			/// </summary>
			None,
			Gliederung,
			/// <summary>
			/// Red text: a Mandant or Kanzlei account whose ArchivKontoId is 0.
			/// </summary>
			NoArchiv,
			/// <summary>
			/// Blue text: a linked account with disconnected properties on the account itself or on
			/// any of its Daten entries.
			/// </summary>
			ChangedArchiv,
			/// <summary>
			/// Assignment view, light blue background: the matched existing account has Id 0.
			/// </summary>
			ZuordnungKontoNew,
			/// <summary>
			/// Assignment view, light pink background: a user-made assignment whose old and
			/// existing FIBU names differ.
			/// </summary>
			ZuordnungKontoChanged,
			/// <summary>
			/// Assignment view, light green background: an automatic assignment, or a user
			/// assignment whose FIBU names match ignoring case.
			/// </summary>
			ZuordnungKontoChangedSameBez
		}

		/// <summary>
		/// Modes passed to Reload and switched on by Save, AskYesNoChangeView and
		/// AskYesNoCancelSave.
		/// </summary>
		private enum ViewTypes
		{
			Konten,
			Zuordnung,
			EigenschaftenAbgleich
		}
		/// <summary>
		/// Decides for each DisplayObject whether DisplayKonten adds a row. It combines a style
		/// whitelist toggled from the legend labels, an optional lower bound on the account number
		/// in one plan (set from the search box with F5), and an optional override filter by
		/// Kontenfunktion. It also consults the shared ColumnFilter, so accounts without a number
		/// in any visible plan are hidden.
		/// </summary>
		private sealed class RowFilter
		{
			/// <summary>
			/// An empty list lets every style pass; otherwise only the listed styles pass.
			/// </summary>
			private readonly List<DisplayObjectStyles> visibleStyles;
			private readonly ColumnFilter columnFilter;
			/// <summary>
			/// Lower bound for the account number in fromKontenplanNr; the bound is active only
			/// while both values are greater than 0.
			/// </summary>
			private int fromKtoNr;
			private long fromKontenplanNr;

			/// <summary>
			/// While set, IsVisible decides purely by function and hide list and ignores the style
			/// and number filters.
			/// </summary>
			private bool funktionKtoIndeziesCustomFilterIsSet;
			private Kontenfunktionen ktofunktion = default!;
			private List<string>? hideKtoIndezies;

			internal RowFilter(ColumnFilter columnFilter)
			{
				visibleStyles = new List<DisplayObjectStyles>();
				this.columnFilter = columnFilter;
			}

			public ReadOnlyCollection<DisplayObjectStyles> VisibleStyles
			{ get { return visibleStyles.AsReadOnly(); } }

			/// <summary>
			/// Checks run in a fixed order. First the plan check: when the Mandant plan check or
			/// any hidden plan is in force, an account needs a non-empty number in at least one
			/// plan ColumnFilter still shows; if ColumnFilter shows no plan at all, this check
			/// rejects nothing. Next the style and from-number checks are combined into isVisible.
			/// Finally the custom function filter, when set, replaces that result.
			/// </summary>
			public bool IsVisible(DisplayObject displayObject)
			{
				if (displayObject == null) throw new ArgumentNullException(nameof(displayObject));
				var konto = displayObject.Konto;
				if (konto != null)
				{
					if (columnFilter.CheckMandKontenplaene || columnFilter.ExistsHiddenKontenplaene)
					{
						var visibleAnyKontenplaen = false;
						var existsVisibleKontenplaene = false;
						// Kontenplaene() builds and sorts a new list on each call, so this runs
						// once per account during DisplayKonten.
						foreach (var kontenplan in columnFilter.Kontenplaene())
						{
							existsVisibleKontenplaene = true;
							var nr = konto.GetKontonummer(kontenplan.Nummer);
							if (!string.IsNullOrEmpty(nr))
							{
								visibleAnyKontenplaen = true;
								break;
							}
						}
						// existsVisibleKontenplaene keeps an account visible when every plan is
						// hidden, instead of hiding all rows.
						if (!visibleAnyKontenplaen && existsVisibleKontenplaene)
							return false;
					}
				}

				var isVisible = true;
				// Style is computed on each read, including the archive checks over all Daten
				// entries.
				if (visibleStyles.Count > 0 && !visibleStyles.Contains(displayObject.Style))
					isVisible = false;
				if (konto != null)
				{
					if (fromKtoNr > 0 && fromKontenplanNr > 0)
					{
						// A missing or non-numeric number leaves nr at 0, so with fromKtoNr 1000
						// such an account is hidden. An account numbered 1500 in that plan stays
						// visible; one numbered 999 is hidden.
						int.TryParse(konto.GetKontonummer(fromKontenplanNr), out var nr);
						isVisible = isVisible && nr >= fromKtoNr;
					}
				}
				// Example: function F with hide list {"4400"}. An account of function F numbered
				// "4400" is hidden, "4401" is shown even if its style is filtered out, and any
				// account of another function is hidden.
				if (konto != null && funktionKtoIndeziesCustomFilterIsSet)
				{
					if (konto.Funktion == ktofunktion)
					{
						if (!string.IsNullOrEmpty(konto.Nummer) && !hideKtoIndezies.Contains(konto.Nummer))
							return true;
						else
							return false;
					}
					else
						return false;
				}

				return isVisible;
			}

			/// <summary>
			/// Adding twice has no effect, so the legend toggles can rely on Contains to choose
			/// between add and remove.
			/// </summary>
			public void AddVisibleStyle(DisplayObjectStyles style)
			{
				if (!visibleStyles.Contains(style))
					visibleStyles.Add(style);
			}

			public void RemoveVisibleStyle(DisplayObjectStyles style)
			{
				visibleStyles.Remove(style);
			}

			/// <summary>
			/// Called from SearchTxt_KeyUp with searchKontenplan, which may be 0; a 0 plan leaves
			/// the bound inactive.
			/// </summary>
			internal void SetFromKtoNr(int nr, long kontenplanNr)
			{
				fromKtoNr = nr;
				fromKontenplanNr = kontenplanNr;
			}

			internal void RemoveFromKtoNr()
			{
				fromKtoNr = 0;
				fromKontenplanNr = 0;
			}

			/// <summary>
			/// Copies hideList, so later changes to the caller's sequence do not affect filtering.
			/// The filter stays in force across Reload, because Clear resets only the style list.
			/// </summary>
			internal void SetFunktionKtoIndeziesCustomFilter(Kontenfunktionen funktion, IEnumerable<string> hideList)
			{
				funktionKtoIndeziesCustomFilterIsSet = true;
				ktofunktion = funktion;
				hideKtoIndezies = new List<string>(hideList);
			}

			/// <summary>
			/// Undoes SetFunktionKtoIndeziesCustomFilter and empties the hide list.
			/// </summary>
			internal void RemoveKtoFunctionFilter()
			{
				funktionKtoIndeziesCustomFilterIsSet = false;
				ktofunktion = Kontenfunktionen.Undefiniert;
				if (hideKtoIndezies != null)
					hideKtoIndezies.Clear();
			}

			/// <summary>
			/// Clears only the style whitelist; the from-number bound and the function filter
			/// remain.
			/// </summary>
			public void Clear()
			{
				visibleStyles.Clear();
			}
		}

		/// <summary>
		/// Holds which Kontenplan columns are shown and in what order. allPlaene is the form's own
		/// kontenplaene list, passed by reference, so the Clear and AddRange calls in Reload are
		/// seen here without rebuilding the filter. Hidden plans and the order are read from and
		/// written to StammdatenConfig as strings. The Mandant plan list restricts columns to plans
		/// used by the Mandant's financial years.
		/// </summary>
		private sealed class ColumnFilter
		{
			private readonly List<long> hiddenKontenplaene;
			/// <summary>
			/// Maps a plan number to its display position, as left by the last column drag or
			/// loaded from config.
			/// </summary>
			private readonly Dictionary<long, int> orderIndexKontenplaene;
			/// <summary>
			/// Switch set by OnShown and DisplayKonten; it only takes effect while mandKontenplaene
			/// is non-empty.
			/// </summary>
			private bool checkMandKontenplaene;
			private readonly List<long> mandKontenplaene;
			private readonly List<Kontenplan> allPlaene;

			internal ColumnFilter(List<Kontenplan> allPlaene)
			{
				hiddenKontenplaene = new List<long>();
				orderIndexKontenplaene = new Dictionary<long, int>();
				mandKontenplaene = new List<long>();
				this.allPlaene = allPlaene;
			}

			public bool ExistsHiddenKontenplaene
			{
				get { return hiddenKontenplaene.Count > 0; }
			}

			/// <summary>
			/// Parses the stored ';' list of plan numbers, trimming entries and skipping
			/// non-numeric ones and repeats; for example "3; 7;x;3" hides plans 3 and 7. A null or
			/// empty string leaves no plan hidden.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal void SetHiddenKontenplaene(string kontenplaene)
			{
				ClearHiddenKontenplaene();
				if (!string.IsNullOrEmpty(kontenplaene))
				{
					foreach (var s in kontenplaene.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
					{
						var hel = s.Trim();
						if (long.TryParse(hel, out var nr))
						{
							if (!hiddenKontenplaene.Contains(nr))
								hiddenKontenplaene.Add(nr);
						}
					}
				}
			}

			/// <summary>
			/// Writes the hidden plan numbers back, joined through AppendText, in the ';' form
			/// SetHiddenKontenplaene reads; OnFormClosing stores the result in config.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal string GetHiddenKontenplaene()
			{
				var val = string.Empty;
				foreach (var n in hiddenKontenplaene)
				{
					val = val.AppendText(";") + n;
				}
				return val;
			}

			/// <summary>
			/// Returns whether the plan was newly hidden, so HideKontenplanMenu_Click redraws only
			/// when something changed.
			/// </summary>
			public bool AddHideKontenplan(long kontenplanNr)
			{
				if (!hiddenKontenplaene.Contains(kontenplanNr))
				{
					hiddenKontenplaene.Add(kontenplanNr);
					return true;
				}
				return false;
			}

			public void ClearHiddenKontenplaene()
			{
				hiddenKontenplaene.Clear();
			}

			/// <summary>
			/// Parses "nr-index" pairs separated by ';'; for example "7-0;2-1" puts plan 7 before
			/// plan 2. Malformed pairs are skipped, and the first pair for a given plan number
			/// wins.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal void SetOrderKontenplaene(string kontenplaene)
			{
				orderIndexKontenplaene.Clear();
				if (!string.IsNullOrEmpty(kontenplaene))
				{
					foreach (var s in kontenplaene.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
					{
						var g = s.Trim().Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
						if (g.Length == 2 && long.TryParse(g[0].Trim(), out var nr) && int.TryParse(g[1].Trim(), out var index))
						{
							if (!orderIndexKontenplaene.ContainsKey(nr))
								orderIndexKontenplaene.Add(nr, index);
						}
					}
				}
			}

			/// <summary>
			/// Serializes the order map as "nr-index" pairs joined with ';', matching what
			/// SetOrderKontenplaene reads.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal string GetOrderKontenplaene()
			{
				var val = string.Empty;
				foreach (var nr in orderIndexKontenplaene.Keys)
				{
					val = val.AppendText(";") + nr + "-" + orderIndexKontenplaene[nr];
				}
				return val;
			}

			/// <summary>
			/// Replaces the whole order with each plan's position in the sequence.
			/// KontenGrid_AfterDragColumn passes the plan columns in their new grid order. Plan
			/// numbers must be distinct, because Dictionary.Add throws on a repeated key.
			/// </summary>
			public void AddOrderKontenplaene(IEnumerable<Kontenplan> kontenplaene)
			{
				if (kontenplaene == null) throw new ArgumentNullException(nameof(kontenplaene));
				orderIndexKontenplaene.Clear();
				foreach (var kontenplan in kontenplaene)
				{
					orderIndexKontenplaene.Add(kontenplan.Nummer, orderIndexKontenplaene.Count);
				}
			}

			/// <summary>
			/// Returns the visible plans in display order: plans with a stored index come first,
			/// sorted by that index, then the rest by plan number. Example: order {7:0, 2:1} with
			/// visible plans 1, 2, 7 and 9 gives 7, 2, 1, 9.
			/// </summary>
			public IEnumerable<Kontenplan> Kontenplaene()
			{
				var retVal = new List<Kontenplan>();
				foreach (var kontenplan in allPlaene)
				{
					if (IsVisibleKontenplan(kontenplan.Nummer))
						retVal.Add(kontenplan);
				}
				retVal.Sort(delegate (Kontenplan x, Kontenplan y)
				{
					var containsX = orderIndexKontenplaene.TryGetValue(x.Nummer, out var indexX);
					var containsY = orderIndexKontenplaene.TryGetValue(y.Nummer, out var indexY);

					if (containsX & containsY)
						return indexX.CompareTo(indexY);
					if (containsX)
						return -1;
					if (containsY)
						return 1;

					return x.Nummer.CompareTo(y.Nummer);
				});
				return retVal;
			}

			/// <summary>
			/// A plan is hidden when the user hid it, or when the Mandant restriction is active and
			/// the plan is not among the Mandant's plans.
			/// </summary>
			public bool IsVisibleKontenplan(long kontenplanNr)
			{
				if (hiddenKontenplaene.Contains(kontenplanNr))
					return false;
				if (CheckMandKontenplaene && !MandKontenplaene.Contains(kontenplanNr))
					return false;

				return true;
			}

			/// <summary>
			/// The getter ignores the switch while the Mandant plan list is empty. So clearing that
			/// list in VisibilityAllKontenplaeneStripBn_Click lifts the restriction even though
			/// DisplayKonten sets the switch again.
			/// </summary>
			internal bool CheckMandKontenplaene
			{
				get { return checkMandKontenplaene && MandKontenplaene.Count > 0; }
				set { checkMandKontenplaene = value; }
			}

			/// <summary>
			/// Returns the live list; callers clear and refill it directly.
			/// </summary>
			internal List<long> MandKontenplaene
			{ get { return mandKontenplaene; } }
		}

		/// <summary>
		/// Small modal dialog built in code for PrintStripBn_Click. It asks whether to print all
		/// plan columns or a typed selection, and turns the typed text into plan numbers for
		/// RenderKontenListe.
		/// </summary>
		private class PrintKontenplaene : Vallalia.Common.PositionedForm
		{
			private readonly RadioButton allPlaene;
			private readonly RadioButton selectedPlaene;
			private readonly TextBox selectedTxt;

			private readonly Button okBn;
			private readonly Button abbrBn;
			internal PrintKontenplaene(List<Kontenplan> kontenplaene, Sachkonten sachkonten)
			{
				Text = "Kontenliste drucken";
				FormBorderStyle = FormBorderStyle.FixedDialog; MinimizeBox = false; MaximizeBox = false;
				Size = new System.Drawing.Size(229, 148);

				allPlaene = new RadioButton() { Text = "Liste mit allen Kontenplänen drucken", Checked = true, AutoSize = true,
																			Location = new System.Drawing.Point(12, 12), UseVisualStyleBackColor = true };
				Controls.Add(allPlaene);

				selectedPlaene = new RadioButton() { Text = "Kontenpläne laut Auswahl drucken", AutoSize = true,
																			Location = new System.Drawing.Point(12, 35), UseVisualStyleBackColor = true };
				selectedPlaene.CheckedChanged += new EventHandler(SelectedPlaene_CheckedChanged);
				Controls.Add(selectedPlaene);

				selectedTxt = new TextBox() { Enabled = false, Location = new System.Drawing.Point(32, 58), Size = new System.Drawing.Size(176, 20) };
				Controls.Add(selectedTxt);

				// Pre-fills the selection with every plan in which at least one account has a
				// number, in the order of the passed list; the inner loop stops at the first such
				// account for each plan.
				foreach (var kontenplan in kontenplaene)
				{
					foreach (var kto in sachkonten)
					{
						if (!string.IsNullOrEmpty(kto.GetKontonummer(kontenplan.Nummer)))
						{
							selectedTxt.Text = selectedTxt.Text.AppendText("; ") + kontenplan.Nummer;
							break;
						}
					}
				}
				okBn = new Button() { Text = "OK", Location = new System.Drawing.Point(52, 84), UseVisualStyleBackColor = true };
				okBn.Click += new EventHandler(OkBn_Click);
				Controls.Add(okBn);

				abbrBn = new Button() { Text = "Abbrechen", Location = new System.Drawing.Point(133, 84), UseVisualStyleBackColor = true };
				abbrBn.Click += new EventHandler(AbbrBn_Click);
				Controls.Add(abbrBn);

				AcceptButton = okBn;
				CancelButton = abbrBn;
			}

			public bool PrintSelected
			{
				get { return selectedPlaene.Checked; }
			}

			/// <summary>
			/// Empty when the all-plans option is chosen, which RenderKontenListe treats as no
			/// restriction. Entries are split at ';': a plain number is added once, and "a-b" adds
			/// every number from the smaller bound to the larger. Example: "1; 5-3" yields 1, 3, 4,
			/// 5. Entries that do not parse are ignored.
			/// </summary>
			public List<long> SelectedPlaene
			{
				get
				{
					var val = new List<long>();
					if (!PrintSelected)
						return val;
					foreach (var s in selectedTxt.Text.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
					{
						if (!s.Contains("-"))
						{
							if (long.TryParse(s.Trim(), out var nr))
							{
								if (!val.Contains(nr))
									val.Add(nr);
							}
						}
						else
						{
							var i = s.Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
							if (i.Length == 2)
							{
								if (long.TryParse(i[0].Trim(), out var nr1) && long.TryParse(i[1].Trim(), out var nr2))
								{
									long max = Math.Max(nr1, nr2);
									long min = Math.Min(nr1, nr2);
									for (long l = min; l <= max; l++)
									{
										val.Add(l);
									}
								}
							}
						}
					}
					return val;
				}
			}

			private void SelectedPlaene_CheckedChanged(object sender, EventArgs e)
			{
				selectedTxt.Enabled = selectedPlaene.Checked;
			}

			private void OkBn_Click(object sender, EventArgs e)
			{
				DialogResult = DialogResult.OK;
				Close();
			}

			/// <summary>
			/// Closing without setting DialogResult makes ShowDialog return Cancel, so
			/// PrintStripBn_Click stops.
			/// </summary>
			private void AbbrBn_Click(object sender, EventArgs e)
			{
				Close();
			}
		}
			#endregion

		#region Constructor

		/// <summary>
		/// After InitializeComponent, exactly one of mandantId and archiv must be given; passing
		/// both or neither throws ArgumentException. No data is loaded here; OnShown does the
		/// loading once the form is visible. kontenplaene is created before ColumnFilter because
		/// the filter keeps that same list instance.
		/// </summary>
		public KontenindexListForm(string laufwerk, long mandantId, ArchivKennzeichnen archiv, bool editable, long selectedSachkontoId)
		{
			InitializeComponent();

			if (mandantId == 0 && archiv == ArchivKennzeichnen.None)
				throw new ArgumentException("Weder Mandant noch Archiv angegeben.");
			if (mandantId != 0 && archiv != ArchivKennzeichnen.None)
				throw new ArgumentException("Mandant und Archiv angegeben, es geht nur eines von beidem.");

			this.Font = SystemFonts.MessageBoxFont;
			this.laufwerk = laufwerk;
			this.mandantId = mandantId;
			this.archiv = archiv;
			this.editable = editable;
			this.firstSelectedSachkontoId = selectedSachkontoId;

			// Shared list instance handed to ColumnFilter below; it must be cleared and refilled,
			// never replaced.
			kontenplaene = new List<Kontenplan>();
			sachkonten = new Sachkonten();
			displayList = new DisplayObjectList();

			// Full date range by default; UebernahmeAusVorprogramm uses it unless
			// SetUebernahmeAusVorprogrammPopup narrows it.
			uebernahmeAusVorprogrammVon = DateTime.MinValue;
			uebernahmeAusVorprogrammBis = DateTime.MaxValue;
			uebernahmeAusVorprogrammMandant = null;

			config = StammdatenConfig.GetInstance(laufwerk);

			columnFilter = new ColumnFilter(kontenplaene);
			// Restores the hidden plans and column order saved by OnFormClosing.
			columnFilter.SetHiddenKontenplaene(config.KontenListHiddenKontenplaene);
			columnFilter.SetOrderKontenplaene(config.KontenListOrderKontenplaene);
			rowFilter = new RowFilter(columnFilter);

			// Cached once; DisplayKonten and the draw handlers compare column indexes against
			// these values.
			colNummerBezeichnung = kontenGrid.Cols["NummerBezeichnung"].Index;
			colMissingBezeichnung = kontenGrid.Cols["MissingBezeichnung"].Index;

			displayStyles = new Dictionary<DisplayObjectStyles, CellStyle>();
			// Each style is added based on the grid's Normal style and changes one attribute;
			// DisplayKonten assigns these styles to rows by DisplayObject.Style.
			displayStyles.Add(DisplayObjectStyles.Gliederung, kontenGrid.Styles.Add("Gliederung", kontenGrid.Styles.Normal));
			displayStyles[DisplayObjectStyles.Gliederung].Font =
									new Font(kontenGrid.Styles.Normal.Font, FontStyle.Bold);
			displayStyles.Add(DisplayObjectStyles.NoArchiv, kontenGrid.Styles.Add("NoArchiv", kontenGrid.Styles.Normal));
			displayStyles[DisplayObjectStyles.NoArchiv].ForeColor = Color.Red;
			displayStyles.Add(DisplayObjectStyles.ChangedArchiv, kontenGrid.Styles.Add("ChangedArchiv", kontenGrid.Styles.Normal));
			displayStyles[DisplayObjectStyles.ChangedArchiv].ForeColor = Color.Blue;
			displayStyles.Add(DisplayObjectStyles.ZuordnungKontoNew, kontenGrid.Styles.Add("ZuordnungKontoNew", kontenGrid.Styles.Normal));
			displayStyles[DisplayObjectStyles.ZuordnungKontoNew].BackColor = Color.LightBlue;
			displayStyles.Add(DisplayObjectStyles.ZuordnungKontoChanged, kontenGrid.Styles.Add("ZuordnungKontoChanged", kontenGrid.Styles.Normal));
			displayStyles[DisplayObjectStyles.ZuordnungKontoChanged].BackColor = Color.LightPink;
			displayStyles.Add(DisplayObjectStyles.ZuordnungKontoChangedSameBez, kontenGrid.Styles.Add("ZuordnungKontoChangedSameBez", kontenGrid.Styles.Normal));
			displayStyles[DisplayObjectStyles.ZuordnungKontoChangedSameBez].BackColor = Color.LightGreen;

			// The legend labels reuse the row colors so they act as a key, and their Tag carries
			// the style that a click toggles in RowFilter.
			missingLegendeNewLb.BackColor = displayStyles[DisplayObjectStyles.ZuordnungKontoNew].BackColor;
			missingLegendeNewLb.Tag = DisplayObjectStyles.ZuordnungKontoNew;
			missingLegendeChangedLb.BackColor = displayStyles[DisplayObjectStyles.ZuordnungKontoChanged].BackColor;
			missingLegendeChangedLb.Tag = DisplayObjectStyles.ZuordnungKontoChanged;
			missingLegendeChangedSameBezLb.BackColor = displayStyles[DisplayObjectStyles.ZuordnungKontoChangedSameBez].BackColor;
			missingLegendeChangedSameBezLb.Tag = DisplayObjectStyles.ZuordnungKontoChangedSameBez;

			// The Archiv label toggles style None, meaning rows without special marking.
			normalLegendeArchivLb.Tag = DisplayObjectStyles.None;
			normalLegendeArchivChangedLb.ForeColor = displayStyles[DisplayObjectStyles.ChangedArchiv].ForeColor;
			normalLegendeArchivChangedLb.Tag = DisplayObjectStyles.ChangedArchiv;
			normalLegendeNoArchivLb.ForeColor = displayStyles[DisplayObjectStyles.NoArchiv].ForeColor;
			normalLegendeNoArchivLb.Tag = DisplayObjectStyles.NoArchiv;

			// Read-only mode hides the tool strip and shows the Übernehmen, Keine and Abbrechen
			// panel, so the form works as a picker returning SelectedBnSachkonto.
			kontenGrid.AllowEditing = editable;
			toolStrip.Visible = editable;
			noneEditablePanel.Visible = !editable;

			// Importing from another Mandant is offered only when editing a Mandant's accounts.
			newImportMandantStripSep.Visible = editable && mandantId > 0;
			newImportMandantStripMenu.Visible = editable && mandantId > 0;

			// The hotline menu starts hidden; OnKeyDown shows it after Ctrl+Alt+H and a matching
			// password.
			hotlineStripBn.Visible = false;
			_userAgent = UserAgent.GetAgent(laufwerk);
		}

		/// <summary>
		/// Lets KontenindexForm change the index number only in hotline mode with the matching menu
		/// item checked.
		/// </summary>
		private bool EditableNummer
		{
			get { return hotlineStripBn.Visible && hotlineChangeableNumberStripMenu.Checked; }
		}

		/// <summary>
		/// Derived solely from missingZugeordnet: set means Zuordnung, otherwise Konten. Reload
		/// clears it, so any reload leaves assignment mode.
		/// </summary>
		private ViewTypes ViewType
		{
			get
			{
				if (missingZugeordnet != null)
					return ViewTypes.Zuordnung;
				return ViewTypes.Konten;
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Picks a separate settings key for MDI child, picker and edit use, so each use keeps its
		/// own stored settings.
		/// </summary>
		protected internal override string SettingsSubKeyName
		{
			get
			{
				if (IsMdiChild)
					return "MDIList";
				if (!editable)
					return "List";
				else
					return "Edit";
			}
		}

		/// <summary>
		/// Result for the picker: the account chosen with Übernehmen, or null after Keine.
		/// </summary>
		public Sachkonto? SelectedBnSachkonto
		{
			get { return selectedBnSachkonto; }
		}

		/// <summary>
		/// Flags set by Save and BalanceMenu_Click that tell the caller which takeovers from the
		/// old program were saved.
		/// </summary>
		public SachkontenUebernahme StatusUebernahme
		{
			get { return statusUebernahme; }
		}

		/// <summary>
		/// Marker drawn left of the number in DrawCellBezeichnung for numbers present in the loaded
		/// konten file; its width also shifts the text.
		/// </summary>
		private readonly Image vallaliaKontenFileKontoInsideImage = Resources.Warning8x8;
		/// <summary>
		/// Bytes compared, as UTF-8 text, with the entry in the password dialog that guards editing
		/// the vallalia archive in OnShown.
		/// </summary>
		private readonly byte[] bsEinst = Encoding.UTF8.GetBytes("KONTEN_PASSWORD_PLACEHOLDER");
		/// <summary>
		/// Bytes compared, as UTF-8 text, with the entry in the password dialog that shows the
		/// hotline menu in OnKeyDown.
		/// </summary>
		private readonly byte[] bsEinstelle = Encoding.UTF8.GetBytes("HOTLINE_PASSWORD_PLACEHOLDER");

		/// <summary>
		/// Loads everything once the form is visible, so dialogs shown here have a visible owner.
		/// The order is: usage statistic, title and optional password check, Mandant plan
		/// restriction, first-time import or reimport, Reload into the Konten view, preselection of
		/// the requested account, then the optional takeover from the old program. Any exception is
		/// shown and closes the form.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			kontenGrid.Focus();

			try
			{
				// In classic mode, a failed login returns from OnShown before anything is loaded,
				// leaving the grid empty.
				if (AuthContext.Mode == AuthenticationMode.ClassicSachbearbeiter)
				{
					var user = AuthContext.GetAuthenticatedUser(laufwerk, true);
					if (user == null)
						return;

					// Passes an archive-specific code with the user's SBNummer to
					// AppStatWriter.Collect; Mandant lists record nothing here.
					if (archiv == ArchivKennzeichnen.Kanzlei)
						AppStatWriter.Collect(laufwerk, 2300513, user.SBNummer, 1);
					else if (archiv == ArchivKennzeichnen.Vallalia)
						AppStatWriter.Collect(laufwerk, 2300512, user.SBNummer, 1);
				}

				using (var mpool = new ManagerPool(laufwerk))
				{
					if (archiv == ArchivKennzeichnen.Vallalia)
					{
						this.Text = "Sachkonten (vallalia)";
						if (editable)
						{
							// An empty result from the dialog closes the form before any data is
							// loaded.
							if (string.IsNullOrEmpty(PasswortDialog.GetPasswort(this, "vallalia - Konten", string.Empty, delegate (string item)
							{
								return string.Equals(item, Encoding.UTF8.GetString(bsEinst));
							})))
							{
								Close();
								return;
							}


							// The konten file drives the marker drawn in DrawCellBezeichnung.
							LoadKontenFile();
						}
					}
					else if (archiv == ArchivKennzeichnen.Kanzlei)
						this.Text = "Sachkonten (Kanzlei)";
					else if (mandantId > 0)
					{
						var mandantManager = mpool.GetManager<MandantManager>();
						var dict = mandantManager.LoadList(new[] { mandantId });
						// The loaded Mandant is kept as the default source of the current plan for
						// NewImportArchivStripMenuItem_Click and NewImportMandantStripMenu_Click.
						mandant = dict[mandantId];
						this.Text = "Sachkonten (M: " + mandant.Nummer + ", " + mandant.Bezeichnung + ")";

						mandantManager.LoadWirtschaftsjahre(mandant);
						// Gathers the plan numbers of all non-deleted financial years that have a
						// non-deleted plan; these become the Mandant restriction in ColumnFilter.
						var kontenpläneMand = new List<long>();
						Kontenplan? kontenplan = null;
						if (mandant.Wirtschaftsjahre.Count > 0)
						{
							mpool.GetManager<WirtschaftsjahrManager>().LoadKontenplaene(mandant.Wirtschaftsjahre);
							foreach (var wirtschaftsjahr in mandant.Wirtschaftsjahre)
							{
								if (wirtschaftsjahr.Geloescht)
									continue;
								if (wirtschaftsjahr.Kontenplan == null)
									continue;
								if (wirtschaftsjahr.Kontenplan.Geloescht)
									continue;

								if (!kontenpläneMand.Contains(wirtschaftsjahr.Kontenplan.Nummer))
									kontenpläneMand.Add(wirtschaftsjahr.Kontenplan.Nummer);
								// If several years are current, the last one in the list sets the
								// sort and search plan.
								if (wirtschaftsjahr.Status == WirtschaftsjahrStatus.Aktuell)
									kontenplan = wirtschaftsjahr.Kontenplan;
							}
							if (kontenplan != null)
							{
								// Sorting and searching default to the current year's plan instead
								// of the index number.
								currentComparer = new SachkontoComparer(kontenplan, false);
								searchKontenplan = kontenplan.Nummer;
							}
						}
						columnFilter.MandKontenplaene.Clear();
						columnFilter.MandKontenplaene.AddRange(kontenpläneMand);
						columnFilter.CheckMandKontenplaene = true;
					}

					// Repaints now so the title and empty grid show before the database work
					// below.
					Refresh();

					// The vallalia archive skips the existence check and any import.
					if (archiv != ArchivKennzeichnen.Vallalia)
					{
						var manager = mpool.GetManager<SachkontenManager>();
						var hasSachkonten = false;
						// The Kanzlei archive checks the archive; otherwise the Mandant is
						// checked.
						if (archiv == ArchivKennzeichnen.Kanzlei)
							hasSachkonten = manager.ExistsSachkontenArchiv(archiv);
						else
							hasSachkonten = manager.ExistsSachkontenMandant(mandantId);
						if (!hasSachkonten)
						{
							// Declining leaves the list empty; Reload below still runs.
							if (MessageBox.Show(this, "Es müssen erstmalig die Konten aus dem Archiv übernommen werden.\r\n" +
									"Soll die Übernahme jetzt angestartet werden?", "Konten aus Archiv übernehmen?",
									MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
									DialogResult.Yes)
							{
								Cursor = Cursors.WaitCursor;
								statusStripLb.Text = "Importiere Sachkonten...";
								try
								{
									Refresh();
									if (archiv == ArchivKennzeichnen.Kanzlei)
										manager.ImportSachkontenKanzlei();
									else
										manager.ImportSachkontenMandant(mandantId);
								}
								finally
								{
									statusStripLb.Text = string.Empty;
									Cursor = Cursors.Default;
									Refresh();
								}
							}
						}
						else if (mandantId > 0)
						{
							// When accounts already exist, a Mandant is reimported without asking
							// whenever the manager reports a possible reimport type.
							var possibleTypes = manager.ReImportSachkontenPossible(mandantId);
							if (possibleTypes != SachkontenManager.ReImportPossibleTypes.None)
								manager.ReImportSachkonten(mandantId, possibleTypes);
						}
					}

					// missingZugeordnet is still null at this point, so asking before a view
					// change shows no prompt.
					Reload(mpool, true, ViewTypes.Konten, true);
				}

				// Selection is by Id, because Reload created new account instances.
				if (firstSelectedSachkontoId > 0)
				{
					foreach (Row row in kontenGrid.Rows)
					{
						var dObj = row.UserData as DisplayObject;
						if (dObj != null && dObj.IsKonto && dObj.Konto!.Id == firstSelectedSachkontoId)
						{
							kontenGrid.Select(row.Index, kontenGrid.Col, true);
							break;
						}
					}
				}

				// Set through SetUebernahmeAusVorprogrammPopup before the form is shown.
				if (uebernahmeAusVorprogramm)
					UebernahmeAusVorprogramm();

			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				Close();
				return;
			}
		}

		/// <summary>
		/// Runs after base handling so a cancel from elsewhere is respected. Yes saves, and keeps
		/// the form open if saving fails; Cancel keeps it open; No closes without saving. The
		/// column layout is persisted only when the form really closes.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);

			if (!e.Cancel)
			{
				// Brings the form forward so the save question appears above it.
				Activate();
				switch (AskYesNoCancelSave())
				{
					case DialogResult.Cancel:
						e.Cancel = true;
						break;
					case DialogResult.Yes:
						e.Cancel = !Save();
						break;
				}
			}

			if (!e.Cancel)
			{
				config.KontenListHiddenKontenplaene = columnFilter.GetHiddenKontenplaene();
				config.KontenListOrderKontenplaene = columnFilter.GetOrderKontenplaene();
			}
		}

		/// <summary>
		/// Ctrl+Alt+H toggles the hotline menu; the designer sets KeyPreview, so the form sees the
		/// key even while the grid has focus. Hiding needs no password, showing does. Hiding leaves
		/// the menu check states as they are, but EditableNummer and the duplicate check also test
		/// visibility.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Control && e.Alt && e.KeyCode == Keys.H)
			{
				if (hotlineStripBn.Visible)
				{
					hotlineStripBn.Visible = false;
				}
				else
				{
					if (!string.IsNullOrEmpty(PasswortDialog.GetPasswort(this, "Hotline Modus", string.Empty, delegate (string item)
					{
						return string.Equals(item, Encoding.UTF8.GetString(bsEinstelle));
					})))
					{
						hotlineStripBn.Visible = true;
					}
				}
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Rebuilds the grid from sachkonten without reloading from the database. Steps: sort;
		/// remember the selection and collapsed nodes; clear rows and plan columns; add one
		/// top-level row per account that RowFilter accepts, measuring number widths; add one
		/// column per visible plan and mark the sort column; apply row styles and collapse states;
		/// restore the selection; update the tool strip, legends, duplicate marks and status text.
		/// Redraw is off during the rebuild and then restored to its previous value.
		/// </summary>
		private void DisplayKonten()
		{
			// Index-number order when no comparer has been set yet.
			if (currentComparer == null)
				currentComparer = SachkontoComparer.Nummer;

			var createdRows = 0;
			sachkonten.Sort(currentComparer);

			// The Mandant plan restriction applies only in the normal view; the assignment view
			// shows all plans.
			columnFilter.CheckMandKontenplaene = mandantId > 0 && ViewType == ViewTypes.Konten;

			// The selection is read by object identity before rows are cleared and restored after
			// the rebuild.
			var selKonto = GetSelectedSachkonto(kontenGrid);
			var selPos = GetSelectedPosition(kontenGrid);

			// The plan list is taken once, so rows and columns agree on which plans are visible.
			var plaene = new List<Kontenplan>(columnFilter.Kontenplaene());

			var kontenPlanesRedraw = kontenGrid.Redraw;
			kontenGrid.Redraw = false;
			maxWidthPosNr = 0;
			maxWidthKtoNr = 0;

			// Clearing also resets the Konto set used to skip repeated accounts.
			displayList.Clear();

			var expandedNodes = new List<object>();

			// Records the rows whose tree node is collapsed, so that state can be reapplied after
			// the rebuild.
			foreach (Row row in kontenGrid.Rows)
			{
				if (row.IsNode && row.UserData != null && row.Node.Collapsed)
					expandedNodes.Add(row.UserData);
			}

			// Trims rows and columns back to the fixed and frozen ones; plan columns are re-added
			// below in the current filter order.
			kontenGrid.Rows.Count = kontenGrid.Rows.Fixed + kontenGrid.Rows.Frozen;
			kontenGrid.Cols.Count = kontenGrid.Cols.Fixed + kontenGrid.Cols.Frozen;
			// The old-name column is shown only in the assignment view.
			kontenGrid.Cols[colMissingBezeichnung].Visible = ViewType == ViewTypes.Zuordnung;

			// A screen Graphics is used only to measure number widths for the aligned number area
			// in DrawCellBezeichnung.
			using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
			{
				C1FlexGrid grid = kontenGrid;

				foreach (var konto in sachkonten)
				{
					// An account object listed twice in sachkonten is shown once but still counted
					// in the status text.
					if (displayList.ContainsKonto(konto))
					{
						createdRows = createdRows + 1;
						continue;
					}

					// With exactly one visible plan, the row's name comes from that plan;
					// otherwise 0 lets DisplayObject use the current data. Example: with only plan
					// 4 visible, Bezeichnung comes from GetKontoBezeichnungFibu(4, false).
					var disp = new DisplayObject(konto, null, missingZugeordnet, plaene.Count == 1 ? plaene[0].Nummer : 0);

					if (!rowFilter.IsVisible(disp))
						continue;

					createdRows = createdRows + 1;

					var row = grid.Rows.Add();
					row.IsNode = true;
					row.Node.Level = 0;
					row.UserData = disp;

					// Stored cell text; on screen, DrawCellBezeichnung paints the number and name
					// itself.
					row[colNummerBezeichnung] = disp.Bezeichnung;
					// Tracks the widest index number so far, in pixels for the row's font;
					// DrawCellBezeichnung gives the number area this width plus 5.
					var widthKtoNr = Convert.ToInt32(graphics.MeasureString(konto.Nummer, row.StyleDisplay.Font).Width);
					if (widthKtoNr > maxWidthKtoNr)
						maxWidthKtoNr = widthKtoNr;

					displayList.Add(disp);
				}
			}

			// Only a plan-based SachkontoComparer marks a plan column; sorting by index number
			// marks none.
			var comparer = currentComparer as SachkontoComparer;
			foreach (var kontenplan in plaene)
			{
				// Each plan column carries its Kontenplan in UserData; the draw, hover, error and
				// drag handlers identify plan columns by that.
				var col = kontenGrid.Cols.Add();
				col.UserData = kontenplan;
				col.Caption = kontenplan.Nummer.ToString();
				col.Width = 80;
				col.AllowEditing = false;
				// Alphanumeric plans are left-aligned and all other plan types right-aligned.
				col.TextAlign = kontenplan.Typ == KontenplanTypen.Alpha ? TextAlignEnum.LeftCenter : TextAlignEnum.RightCenter;
				if (comparer != null && comparer.Kontenplan != null && comparer.Kontenplan.Nummer == kontenplan.Nummer)
					kontenGrid.ShowSortAt((comparer.Descending ? SortFlags.Descending : SortFlags.Ascending), col.Index);
			}

			expandedNodes.Reverse();
			foreach (Row row in kontenGrid.Rows)
			{
				var disp = row.UserData as DisplayObject;
				CellStyle cellstyle;
				// Styles without a registered CellStyle, such as None, keep the row's existing
				// style.
				if (disp != null && displayStyles.TryGetValue(disp.Style, out cellstyle))
					row.Style = cellstyle;

				if (row.IsNode && row.UserData != null && expandedNodes.Contains(row.UserData))
				{
					row.Node.Collapsed = true;
				}
			}

			kontenGrid.Redraw = kontenPlanesRedraw;

			// If the previously selected account was filtered out, SetSelectedSachkonto clears the
			// selection.
			if (selKonto != null)
				SetSelectedSachkonto(kontenGrid, selKonto);
			else if (selPos != null)
				SetSelectedPosition(kontenGrid, selPos);

			missingLegendePanel.Visible = ViewType == ViewTypes.Zuordnung;
			normalLegendePanel.Visible = !(ViewType == ViewTypes.Zuordnung);

			CheckVisibleEnabledToolStripItems();
			// Recomputes duplicate numbers whenever the list changes; the call returns at once
			// unless the hotline menu is visible.
			HotlineCheckDoppelteKontonummer(false);

			// createdRows counts the accounts shown plus the repeats skipped above.
			statusStripLb.Text = "Konten gesamt " + sachkonten.Count + ", derzeit angezeigt " + createdRows + ".";
		}

		/// <summary>
		/// Writes pending work for the current view and reports success. Exceptions are shown and
		/// yield false, so OnFormClosing can keep the form open. In the assignment view only a
		/// non-empty assignment set is saved, and the takeover flag is raised for the caller; other
		/// views save nothing and still return true.
		/// </summary>
		private bool Save()
		{
			try
			{
				using (var mpool = new ManagerPool(laufwerk))
				{
					switch (ViewType)
					{
						case ViewTypes.Zuordnung:
							if (missingZugeordnet != null && missingZugeordnet.Count > 0)
							{
								mpool.GetManager<SachkontenManager>().SaveSachkonten(missingZugeordnet.Sachkonten);
								statusUebernahme |= SachkontenUebernahme.Vorprogramm;
							}
							break;
						case ViewTypes.EigenschaftenAbgleich:
							break;
					}
				}
				kontenGrid.Invalidate();
				return true;
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				return false;
			}
		}

		/// <summary>
		/// Prefers the user-configured file and falls back to the default update file for this
		/// drive. If neither exists, the previously loaded content stays. The grid refresh repaints
		/// the marker in every name cell.
		/// </summary>
		private void LoadKontenFile()
		{
			var fileName = config.UserVallaliaKontenHbf;
			if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
				fileName = UpdateFile.Konten.GetFileName(laufwerk);
			if (File.Exists(fileName))
			{
				using (var kontenFile = new KontenFile(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					vallaliaKontenFile = kontenFile.GetContentData();
				}
			}
			kontenGrid.Refresh();
		}

		private void AbbrBn_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Picker mode: when no account row is selected, a message appears and the form stays open.
		/// </summary>
		private void UeberBn_Click(object sender, EventArgs e)
		{
			var grid = kontenGrid;

			selectedBnSachkonto = GetSelectedSachkonto(grid);
			if (selectedBnSachkonto == null)
			{
				MessageBox.Show(this, "Kein Sachkonto ausgewählt.", "Kein Sachkonto ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Picker mode: returns OK with no account, which tells the caller that none was chosen.
		/// </summary>
		private void KeineBn_Click(object sender, EventArgs e)
		{
			selectedBnSachkonto = null;
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Archive edits need the EditKontenArchiv privilege; Mandant lists skip that check. After
		/// a confirmed and successful save, the list is reloaded into the Konten view without a
		/// second prompt, which also ends assignment mode.
		/// </summary>
		private bool CheckSave()
		{
			if (archiv != ArchivKennzeichnen.None && !_userAgent.CheckPermission(CentralPrivilege.EditKontenArchiv, true, this))
				return false;

			if (MessageBox.Show(this, "Möchten Sie wirklich die Änderungen speichern?", "Änderungen speichern?",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return false;

			if (Save())
			{
				using (var mpool = new ManagerPool(laufwerk))
				{
					Reload(mpool, false, ViewTypes.Konten, true);
				}
				return true;
			}

			return false;
		}

		private void SaveStripBn_Click(object sender, EventArgs e)
		{
			CheckSave();
		}

		/// <summary>
		/// Removes the selected accounts except those already booked for the Mandant. Booked
		/// account Ids are loaded first, and a failure there aborts before anything is removed.
		/// Archives have no booking check, so every selected account counts as removable. The
		/// confirmation lists the removable accounts; booked ones are reported afterwards.
		/// </summary>
		private void RemoveStripBn_Click(object sender, EventArgs e)
		{
			if (archiv != ArchivKennzeichnen.None && !_userAgent.CheckPermission(CentralPrivilege.EditKontenArchiv, true, this))
				return;

			var grid = kontenGrid;

			Dictionary<long, object> bebuchteKonten = new Dictionary<long, object>();
			if (mandantId > 0)
			{
				try
				{
					using (var mgr = new BuchungBilanzManager(laufwerk))
					{
						// Repeated Ids collapse into one entry of the lookup set.
						foreach (long kontid in mgr.LoadBebuchteKonten(mandantId, -1L))
						{
							if (!bebuchteKonten.ContainsKey(kontid))
								bebuchteKonten.Add(kontid, null);
						}
					}
				}
				catch (Exception ex)
				{
					ExceptionHandler.Show(this, ex);
					return;
				}
			}

			var noRemove = new List<Sachkonto>();
			var overRemove = new List<Sachkonto>();
			var noListTxt = string.Empty;
			var overListTxt = string.Empty;
			foreach (var disp in GetSelectedDisplayObjects(grid))
			{
				if (disp.Konto != null)
				{
					if (bebuchteKonten.ContainsKey(disp.Konto.Id))
					{
						noRemove.Add(disp.Konto);
						// Each message lists at most nine accounts, then one "..." line at the
						// tenth. With 12 accounts, lines appear for the first 9, "..." once, and
						// nothing for the 11th and 12th.
						if (noRemove.Count < 10)
							noListTxt = noListTxt.AppendText(Environment.NewLine) + disp.Konto.Nummer + "\t" + (disp.Konto.CurrentDaten != null ? disp.Konto.CurrentDaten.BezeichnungFibu : string.Empty);
						else if (noRemove.Count == 10)
							noListTxt += Environment.NewLine + "...";
					}
					else
					{
						overRemove.Add(disp.Konto);
						if (overRemove.Count < 10)
							overListTxt = overListTxt.AppendText(Environment.NewLine) + disp.Konto.Nummer + "\t" + (disp.Konto.CurrentDaten != null ? disp.Konto.CurrentDaten.BezeichnungFibu : string.Empty);
						else if (overRemove.Count == 10)
							overListTxt += Environment.NewLine + "...";
					}
				}
			}

			if (overRemove.Count > 0)
			{
				if (MessageBox.Show(this, "Sollen folgende Konten wirklich gelöscht werden:" + Environment.NewLine + Environment.NewLine + overListTxt,
						"Konten löschen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
						DialogResult.No)
					return;

				try
				{
					using (var mpool = new ManagerPool(laufwerk))
					{
						var manager = mpool.GetManager<SachkontenManager>();
						// The database removal runs first and the in-memory removal second, so a
						// failed database call leaves sachkonten and the grid unchanged.
						manager.RemoveSachkonten(overRemove);

						foreach (var s in overRemove)
						{
							sachkonten.Remove(s);
						}
					}
					DisplayKonten();
				}
				catch (Exception ex)
				{
					ExceptionHandler.Show(this, ex);
				}
			}
			if (noRemove.Count > 0)
			{
				MessageBox.Show(this, "Folgende Konten wurden bereits bebucht und können daher nicht gelöscht werden:" + Environment.NewLine + Environment.NewLine + noListTxt,
					"Nicht gelöschte Konten", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

		}

		/// <summary>
		/// Enter drops the from-number filter and jumps to the next match; the dropped filter shows
		/// only at the next DisplayKonten. F5 parses the whole text as an integer and shows only
		/// accounts from that number upward in the search plan; with no search plan, the bound
		/// stays inactive.
		/// </summary>
		private void SearchTxt_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				rowFilter.RemoveFromKtoNr();
				var searchText = searchTxt.Text.Trim();
				if (string.IsNullOrEmpty(searchText))
					return;
				GoToSearch(searchText, false);
			}
			else if (e.KeyCode == Keys.F5)
			{
				if (int.TryParse(searchTxt.Text, out var nr))
				{
					rowFilter.SetFromKtoNr(nr, searchKontenplan);
					DisplayKonten();
				}
			}
		}
		/// <summary>
		/// Für die Übernahme von einem Vorprogramm.
		/// </summary>
		internal void SetUebernahmeAusVorprogrammPopup(DateTime von, DateTime bis, Vallalia.Stamm.Mandant mandant)
		{
			// Must be called before the form is shown; OnShown starts the takeover once the list
			// is loaded.
			uebernahmeAusVorprogramm = true;
			uebernahmeAusVorprogrammVon = von;
			uebernahmeAusVorprogrammBis = bis;
			uebernahmeAusVorprogrammMandant = mandant;
		}

		/// <summary>
		/// Takes effect at the next DisplayKonten, usually the one in OnShown.
		/// </summary>
		internal void SetFunktionKtoIndeziesCustomFilter(Kontenfunktionen funktion, IEnumerable<string> hideList)
		{
			rowFilter.SetFunktionKtoIndeziesCustomFilter(funktion, hideList);
		}

		/// <summary>
		/// Searches from the row after the current one to the end, then wraps once from row 0,
		/// selecting the first match. With onlyIndexNr, only an exact index number matches.
		/// Otherwise a numeric text matches the index number, an index number containing it, or the
		/// account's number in the search plan. Other text matches the search-plan number, the name
		/// in the search plan, the index number, or the current or old name, ignoring case.
		/// </summary>
		private void GoToSearch(string searchText, bool onlyIndexNr)
		{
			if (string.IsNullOrEmpty(searchText))
				return;

			// nr stays 0 for non-numeric text, which selects the text branches below; the text "0"
			// also takes them.
			long.TryParse(searchText, out var nr);
			// Starting below the current row lets repeated searches step through the matches; with
			// no selection Row is -1, so the first pass starts at row 0.
			var row = kontenGrid.Row + 1;
			for (var i = 1; i <= 2; i++)
			{
				var grid = kontenGrid;
				for (var j = row; j < grid.Rows.Count; j++)
				{
					if (j >= 0)
					{
						var disp = grid.Rows[j].UserData as DisplayObject;
						if (disp != null)
						{
							var found = false;
							if (onlyIndexNr)
							{
								if (disp.Nummer == searchText)
									found = true;
							}
							else if (nr != 0)
							{
								if (disp.Nummer == searchText || (disp.Konto != null && SachkontoFormatNummer.ContainsIndexnummerNummer(disp.Nummer, searchText)))
								{
									found = true;
								}
								else
								{
									if (searchKontenplan != 0 && columnFilter.IsVisibleKontenplan(searchKontenplan) && disp.Konto != null && disp.Konto.GetKontonummer(searchKontenplan) == searchText)
									{
										found = true;
									}
								}
							}
							else if (searchKontenplan != 0 && columnFilter.IsVisibleKontenplan(searchKontenplan) && disp.Konto != null && disp.Konto.GetKontonummer(searchKontenplan) == searchText)
								found = true;
							else if (searchKontenplan != 0 && columnFilter.IsVisibleKontenplan(searchKontenplan) && disp.Konto != null && disp.Konto.GetKontoBezeichnungFibu(searchKontenplan, false).IndexOf(searchText, StringComparison.OrdinalIgnoreCase) > -1)
								found = true;
							else if (disp.Nummer == searchText)
								found = true;
							else if (disp.Bezeichnung.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) > -1 || disp.BezeichnungMissing.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) > -1)
								found = true;

							if (found)
							{
								grid.Select(j, grid.Col, true);
								return;
							}
						}
					}
				}
				// The second pass covers the whole grid from the top, so a match above the start
				// is found after wrapping.
				row = 0;
			}
		}

		/// <summary>
		/// Rows without a DisplayObject, such as the header, yield null.
		/// </summary>
		private DisplayObject? GetSelectedDisplayObject(C1FlexGrid grid)
		{
			if (grid.Row >= 0)
				return grid.Rows[grid.Row].UserData as DisplayObject;
			return null;
		}

		/// <summary>
		/// Collects the DisplayObjects of every row in the selection range; negative row indexes
		/// are skipped.
		/// </summary>
		private List<DisplayObject> GetSelectedDisplayObjects(C1FlexGrid grid)
		{
			var retVal = new List<DisplayObject>();
			for (var ri = grid.Selection.TopRow; ri <= grid.Selection.BottomRow; ri++)
			{
				if (ri >= 0)
				{
					var disp = grid.Rows[ri].UserData as DisplayObject;
					if (disp != null)
						retVal.Add(disp);
				}
			}
			return retVal;
		}

		private Sachkonto? GetSelectedSachkonto(C1FlexGrid grid)
		{
			var disp = GetSelectedDisplayObject(grid);
			if (disp != null && disp.IsKonto)
				return disp.Konto;
			return null;
		}

		/// <summary>
		/// Matches by reference, so the account must be the same instance as the one in sachkonten.
		/// When nothing matches or value is null, the selection is cleared by selecting row -1.
		/// </summary>
		private void SetSelectedSachkonto(C1FlexGrid grid, Sachkonto? value)
		{
			if (value != null)
			{
				foreach (Row row in grid.Rows)
				{
					var disp = row.UserData as DisplayObject;
					if (disp != null && disp.IsKonto && disp.Konto == value)
					{
						grid.Select(row.Index, grid.Col, true);
						return;
					}
				}
			}
			grid.Select(-1, grid.Col, true);
		}

		private GliederungPosition? GetSelectedPosition(C1FlexGrid grid)
		{
			var disp = GetSelectedDisplayObject(grid);
			if (disp != null && disp.IsPosition)
				return disp.Position;
			return null;
		}

		private void SetSelectedPosition(C1FlexGrid grid, GliederungPosition? value)
		{
			if (value != null)
			{
				foreach (Row row in grid.Rows)
				{
					var disp = row.UserData as DisplayObject;
					if (disp != null && disp.IsPosition && disp.Position == value)
					{
						grid.Select(row.Index, grid.Col, true);
						return;
					}
				}
			}
			grid.Select(-1, grid.Col, true);
		}

		/// <summary>
		/// Printing changes two static C1PrintDocument settings and restores them in finally, also
		/// after the plan dialog is cancelled. The dialog picks plans, RenderKontenListe turns the
		/// grid into a render table, and the result is shown in a preview with open and save
		/// hidden.
		/// </summary>
		private void PrintStripBn_Click(object sender, EventArgs e)
		{
			var useprint = C1PrintDocument.UsePrinterForDefaultPageSettings;
			C1PrintDocument.UsePrinterForDefaultPageSettings = false;
			var mesurementDev = C1PrintDocument.MeasurementDevice;
			C1PrintDocument.MeasurementDevice = MeasurementDeviceEnum.Printer;
			try
			{
				var kontenplaene = new List<long>();
				// The dialog receives the full plan list, so the prefilled numbers may include
				// plans that have no grid column; only existing columns can be printed.
				using (var frm = new PrintKontenplaene(this.kontenplaene, sachkonten))
				{
					if (frm.ShowDialog(this) == DialogResult.OK)
						kontenplaene = frm.SelectedPlaene;
					else
						return;
				}
				using (C1PrintDocument doc = new C1PrintDocument())
				{
					doc.AllowNonReflowableDocs = true;

					doc.PageLayouts.Default.PageSettings.BottomMargin = new C1.C1Preview.Unit(10, UnitTypeEnum.Mm);
					doc.PageLayouts.Default.PageSettings.TopMargin = new C1.C1Preview.Unit(10, UnitTypeEnum.Mm);
					doc.PageLayouts.Default.PageSettings.LeftMargin = new C1.C1Preview.Unit(20, UnitTypeEnum.Mm);
					doc.PageLayouts.Default.PageSettings.RightMargin = new C1.C1Preview.Unit(10, UnitTypeEnum.Mm);
					doc.PageLayouts.Default.PageSettings.PaperKind = PaperKind.A4;

					doc.Body.Children.Add(RenderKontenListe(doc, kontenplaene));

					doc.Generate();

					using (var frm = new C1PrintPreviewDialog())
					{
						frm.Text = "Sachkontenliste";
						frm.ShowIcon = false;
						frm.PrintPreviewControl.ToolBars.File.Open.Visible = false;
						frm.PrintPreviewControl.ToolBars.File.Save.Visible = false;
						frm.Document = doc;
						frm.ShowDialog(this);
					}
					doc.Clear();
				}
				GC.Collect();
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				return;
			}
			finally
			{
				C1PrintDocument.UsePrinterForDefaultPageSettings = useprint;
				C1PrintDocument.MeasurementDevice = mesurementDev;
			}
		}

		/// <summary>
		/// Prints a copy of the grid made by C1FlexGridPrintable. Plan columns outside the
		/// selection are hidden only for the render and made visible again afterwards; an empty
		/// selection prints every visible plan column. The owner-draw handler is attached so the
		/// copy shows the same number and plan text as the screen.
		/// </summary>
		private RenderObject RenderKontenListe(C1PrintDocument doc, IEnumerable<long>? kontenplaene)
		{
			var retVal = new RenderArea();

			var plaene = new List<long>(kontenplaene ?? Array.Empty<long>());
			var removedCols = new List<Column>();

			using (var grid = new C1.Win.C1FlexGrid.C1FlexGridPrintable(kontenGrid))
			{
				grid.OwnerDrawCell += this.KontenGrid_OwnerDrawCell;

				if (plaene.Count > 0)
				{
					foreach (Column col in grid.Cols)
					{
						var kontenplan = col.UserData as Kontenplan;
						if (kontenplan != null && col.Visible && !plaene.Contains(kontenplan.Nummer))
						{
							col.Visible = false;
							removedCols.Add(col);
						}
					}
				}

				grid.DrawMode = DrawModeEnum.OwnerDraw;
				grid.HighLight = HighLightEnum.Never;
				grid.FocusRect = FocusRectEnum.None;

				grid.PrintInfo.FillAreaWidth = FillEmptyEnum.ExtendAll;
				grid.PrintInfo.ShowOptionsDialog = true;
				grid.PrintInfo.ShowHiddenRows = false;
				grid.PrintInfo.ShowHiddenCols = false;
				grid.PrintInfo.RepeatFixedCols = true;
				grid.PrintInfo.RepeatFrozenCols = true;
				grid.PrintInfo.RepeatFixedRows = true;
				grid.PrintInfo.RepeatFrozenRows = true;
				grid.PrintInfo.PageBreak = PageBreaksEnum.OnColumn; // other version: Both (rows always break, so breaking on columns too)
				grid.PrintInfo.VarRowHeight = RowHeightEnum.StretchToMax; // other version: AllRows
				grid.PrintInfo.ShowProgressForm = true;

				// 8-point text for the whole printed table.
				var table = grid.GetPrintedRenderTable(doc);
				table.Style.FontSize = 8;
				retVal.Children.Add(table);

				foreach (var col in removedCols)
				{
					col.Visible = true;
				}
				grid.OwnerDrawCell -= this.KontenGrid_OwnerDrawCell;

			}

			return retVal;
		}

		/// <summary>
		/// Shows all plans by clearing both the user-hidden plans and the Mandant restriction;
		/// redraws only if either was in force.
		/// </summary>
		private void VisibilityAllKontenplaeneStripBn_Click(object sender, EventArgs e)
		{
			var refresh = false;
			if (columnFilter.ExistsHiddenKontenplaene)
			{
				columnFilter.ClearHiddenKontenplaene();
				refresh = true;
			}
			if (columnFilter.MandKontenplaene.Count > 0)
			{
				columnFilter.MandKontenplaene.Clear();
				refresh = true;
			}
			if (refresh)
				DisplayKonten();
		}

		/// <summary>
		/// Opens a fresh companion window for the current assignment set, replacing any open one.
		/// Each handler subscribed here is removed again in UnassignedForm_FormClosed. Without an
		/// assignment set, nothing opens.
		/// </summary>
		private void ShowMissingUnassigned()
		{
			CloseMissingUnassigned();
			if (missingZugeordnet != null)
			{
				unassignedForm = new KontenindexUnassignedForm(laufwerk, missingZugeordnet);
				unassignedForm.FormClosing += this.UnassignedForm_FormClosing;
				unassignedForm.FormClosed += this.UnassignedForm_FormClosed;
				unassignedForm.ZuordnungChanged += this.UnassignedForm_ZuordnungChanged;
				unassignedForm.GoTo += this.UnassignedForm_GoTo;
				unassignedForm.Save += this.UnassignedForm_Save;
				unassignedForm.GetSelectedZuordnungen += this.UnassignedForm_GetSelectedZuordnungen;

				unassignedForm.Show(this);
			}
		}

		private void RefreshMissingUnassigned()
		{
			if (unassignedForm != null && !unassignedForm.IsDisposed)
			{
				unassignedForm.DisplayKonten(false);
			}
		}

		/// <summary>
		/// The Tag flag tells UnassignedForm_FormClosing that this close comes from code, since
		/// Close also reports CloseReason.UserClosing. The handler then skips the discard question
		/// and the reload.
		/// </summary>
		private void CloseMissingUnassigned()
		{
			if (unassignedForm != null && !unassignedForm.IsDisposed)
			{
				unassignedForm.Tag = true;
				unassignedForm.Close();
				unassignedForm.Tag = null;
			}
		}

		/// <summary>
		/// A user close asks before discarding the assignments; confirming reloads the Konten view,
		/// which drops missingZugeordnet.
		/// </summary>
		private void UnassignedForm_FormClosing(object? sender, FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				if (unassignedForm.Tag is bool val && val)
					return;

				if (MessageBox.Show(this, "Möchten Sie wirklich das Kontenzuordnungfenster für die fehlenden alten Sachkonten schließen\r\n" +
								"und damit die bisherigen Zuordnungen verwerfen?", "Fenster schließen und Zuordnungen verwerfen?",
								MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					e.Cancel = true;
					return;
				}

				using (var mpool = new ManagerPool(laufwerk))
				{
					Reload(mpool, false, ViewTypes.Konten, true);
				}
			}
		}

		private void UnassignedForm_FormClosed(object? sender, FormClosedEventArgs e)
		{
			unassignedForm.FormClosing -= this.UnassignedForm_FormClosing;
			unassignedForm.FormClosed -= this.UnassignedForm_FormClosed;
			unassignedForm.ZuordnungChanged -= this.UnassignedForm_ZuordnungChanged;
			unassignedForm.GoTo -= this.UnassignedForm_GoTo;
			unassignedForm.Save -= this.UnassignedForm_Save;
			unassignedForm.GetSelectedZuordnungen -= this.UnassignedForm_GetSelectedZuordnungen;
		}

		/// <summary>
		/// Assignments changed in the companion window, so colors and old names are redrawn.
		/// </summary>
		private void UnassignedForm_ZuordnungChanged(object? sender, EventArgs e)
		{
			DisplayKonten();
		}

		/// <summary>
		/// Jumps to the exact index number named by the companion window.
		/// </summary>
		private void UnassignedForm_GoTo(object? sender, KontenindexUnassignedForm.GotoEventArgs? e)
		{
			GoToSearch(e.IndexNr, true);
		}

		private void UnassignedForm_Save(object? sender, EventArgs e)
		{
			CheckSave();
		}

		/// <summary>
		/// Hands the assignment entries of the selected rows to the companion window; rows without
		/// an entry are skipped.
		/// </summary>
		private void UnassignedForm_GetSelectedZuordnungen(object? sender, KontenindexUnassignedForm.GetSelectedZuordnungenEventArgs e)
		{
			var grid = kontenGrid;

			foreach (var disp in GetSelectedDisplayObjects(grid))
			{
				if (disp.Missing != null)
					e.Selected.Add(disp.Missing);
			}
		}

		/// <summary>
		/// A legend click toggles the label's style in the row filter. With several labels pressed,
		/// rows of any of their styles show; with none pressed, all rows show.
		/// </summary>
		private void MissingLegendeLbs_Click(object sender, EventArgs e)
		{
			var tag = ((Label)sender).Tag;
			if (tag is DisplayObjectStyles)
			{
				var style = (DisplayObjectStyles)tag;
				if (rowFilter.VisibleStyles.Contains(style))
				{
					rowFilter.RemoveVisibleStyle(style);
				}
				else
				{
					rowFilter.AddVisibleStyle(style);
				}
				DisplayKonten();
				DisplayFilterButtons();
			}
		}

		/// <summary>
		/// Walks upward from the row above the current one to the first row with an assignment
		/// entry; nothing happens when none is found.
		/// </summary>
		private void MissingAssignedPreviousStripBn_Click(object sender, EventArgs e)
		{
			var grid = kontenGrid;
			for (var i = grid.Row - 1; i >= 0; i--)
			{
				var row = grid.Rows[i];
				if (i >= 0)
				{
					var disp = row.UserData as DisplayObject;
					if (disp != null && disp.Missing != null)
					{
						grid.Select(i, grid.Col, true);
						return;
					}
				}
			}
		}
		/// <summary>
		/// Walks downward from the row below the current one to the first row with an assignment
		/// entry; nothing happens when none is found.
		/// </summary>
		private void MissingAssignedNextStripBn_Click(object sender, EventArgs e)
		{
			var grid = kontenGrid;
			for (var i = grid.Row + 1; i < grid.Rows.Count; i++)
			{
				var row = grid.Rows[i];
				if (i >= 0)
				{
					var disp = row.UserData as DisplayObject;
					if (disp != null && disp.Missing != null)
					{
						grid.Select(i, grid.Col, true);
						return;
					}
				}
			}
		}
		/// <summary>
		/// The assignment view shows the jump buttons and allows saving, while new, edit and remove
		/// stay disabled until it ends. The show-all button is pressed and enabled only while some
		/// plan is hidden or restricted.
		/// </summary>
		private void CheckVisibleEnabledToolStripItems()
		{
			missingAssignedStripSep.Visible = ViewType == ViewTypes.Zuordnung;
			missingAssignedPreviousStripBn.Visible = ViewType == ViewTypes.Zuordnung;
			missingAssignedNextStripBn.Visible = ViewType == ViewTypes.Zuordnung;

			saveStripBn.Enabled = ViewType == ViewTypes.Zuordnung || ViewType == ViewTypes.EigenschaftenAbgleich;

			newStripBn.Enabled = ViewType != ViewTypes.Zuordnung && ViewType != ViewTypes.EigenschaftenAbgleich;
			editStripBn.Enabled = ViewType != ViewTypes.Zuordnung && ViewType != ViewTypes.EigenschaftenAbgleich;
			removeStripBn.Enabled = ViewType != ViewTypes.Zuordnung && ViewType != ViewTypes.EigenschaftenAbgleich;

			visibilityAllKontenplaeneStripBn.Checked = columnFilter.ExistsHiddenKontenplaene || columnFilter.MandKontenplaene.Count > 0;
			visibilityAllKontenplaeneStripBn.Enabled = columnFilter.ExistsHiddenKontenplaene || columnFilter.MandKontenplaene.Count > 0;
		}

		/// <summary>
		/// Pressed (3D) labels mark the styles currently in the filter.
		/// </summary>
		private void DisplayFilterButtons()
		{
			missingLegendeNewLb.BorderStyle = rowFilter.VisibleStyles.Contains(DisplayObjectStyles.ZuordnungKontoNew) ? BorderStyle.Fixed3D : BorderStyle.FixedSingle;
			missingLegendeChangedLb.BorderStyle = rowFilter.VisibleStyles.Contains(DisplayObjectStyles.ZuordnungKontoChanged) ? BorderStyle.Fixed3D : BorderStyle.FixedSingle;
			missingLegendeChangedSameBezLb.BorderStyle = rowFilter.VisibleStyles.Contains(DisplayObjectStyles.ZuordnungKontoChangedSameBez) ? BorderStyle.Fixed3D : BorderStyle.FixedSingle;

			normalLegendeArchivLb.BorderStyle = rowFilter.VisibleStyles.Contains(DisplayObjectStyles.None) ? BorderStyle.Fixed3D : BorderStyle.FixedSingle;
			normalLegendeArchivChangedLb.BorderStyle = rowFilter.VisibleStyles.Contains(DisplayObjectStyles.ChangedArchiv) ? BorderStyle.Fixed3D : BorderStyle.FixedSingle;
			normalLegendeNoArchivLb.BorderStyle = rowFilter.VisibleStyles.Contains(DisplayObjectStyles.NoArchiv) ? BorderStyle.Fixed3D : BorderStyle.FixedSingle;
		}

		/// <summary>
		/// Same toggle as MissingLegendeLbs_Click, for the normal view's labels.
		/// </summary>
		private void NormalLegendeLbs_Click(object sender, EventArgs e)
		{
			var tag = ((Label)sender).Tag;
			if (tag is DisplayObjectStyles)
			{
				var style = (DisplayObjectStyles)tag;
				if (rowFilter.VisibleStyles.Contains(style))
				{
					rowFilter.RemoveVisibleStyle(style);
				}
				else
				{
					rowFilter.AddVisibleStyle(style);
				}
				DisplayKonten();
				DisplayFilterButtons();
			}
		}

		/// <summary>
		/// Starts assigning accounts that exist in the old program but are missing in the new data.
		/// Requires a selected plan column or a Mandant, classic login, a logged-in Sachbearbeiter,
		/// and, for archives, an owner or team leader. The view is reloaded and the missing
		/// accounts loaded; for a Mandant they may first be imported from the archive and then
		/// loaded again. They are then matched automatically and summarised. The finally block
		/// opens the companion window and redraws on every exit, including the early returns.
		/// </summary>
		private void UebernahmeAusVorprogramm()
		{
			var grid = kontenGrid;
			// For archives, the plan of the selected column decides which plan is compared.
			var selColKontenplan = grid.Col < 0 ? null : grid.Cols[grid.Col].UserData as Kontenplan;
			if (selColKontenplan == null && mandantId == 0)
				return;

			try
			{
				Cursor = Cursors.WaitCursor;

				MissingIndexe? missings = null;

				var account = AuthContext.GetAuthenticatedUser(laufwerk, true);
				if (account == null)
					throw new AccessDeniedException();

				using (var managerPool = new ManagerPool(laufwerk))
				{
					if (AuthContext.Mode != AuthenticationMode.ClassicSachbearbeiter)
					{
						MessageBox.Show(this, "Im ASP-Modus ist der Aufruf nicht möglich.", "Aufruf nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

					if (managerPool.LoggedInSachbearbeiter == null)
					{
						MessageBox.Show(this, "Es ist kein Sachbearbeiter angemeldet oder wurde nicht angelegt.", "Aufruf nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

					if (archiv != ArchivKennzeichnen.None && !account.IsKanzleiInhaber && !account.IsTeamLeiter)
					{
						MessageBox.Show(this, "Für den Archivaufruf müssen Sie Kanzleiinhaber oder Teamleiter sein.", "Aufruf nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

					// Reloading clears missingZugeordnet; a declined prompt ends here without
					// changing the view.
					if (!Reload(managerPool, true, ViewTypes.Zuordnung, false))
						return;

					using (var connectionPool = new Vallalia.Data.VallaliaConnectionPool(laufwerk))
					{
						if (mandantId > 0)
						{
							if (uebernahmeAusVorprogrammMandant != null)
								missings = MissingIndexeManager.LoadMissingKontenMandant(laufwerk, managerPool, connectionPool, mandantId, uebernahmeAusVorprogrammMandant,
									uebernahmeAusVorprogrammVon, uebernahmeAusVorprogrammBis);
							else
								missings = MissingIndexeManager.LoadMissingKontenMandant(laufwerk, managerPool, connectionPool, mandantId,
									uebernahmeAusVorprogrammVon, uebernahmeAusVorprogrammBis);
						}
						else
							missings = MissingIndexeManager.LoadMissingKontenArchiv(laufwerk, managerPool, connectionPool, archiv, selColKontenplan!.Nummer);

						// When missing accounts could be imported from the archive, the missing
						// list is loaded again and the view reloaded, so the following steps work
						// on the state after the import.
						if (missings != null && missings.Konten.Count > 0 && mandantId > 0 && MissingIndexeManager.ImportMissingFromArchiv(managerPool, missings))
						{
							if (uebernahmeAusVorprogrammMandant != null)
								missings = MissingIndexeManager.LoadMissingKontenMandant(laufwerk, managerPool, connectionPool, mandantId,
									uebernahmeAusVorprogrammMandant, uebernahmeAusVorprogrammVon, uebernahmeAusVorprogrammBis);
							else
								missings = MissingIndexeManager.LoadMissingKontenMandant(laufwerk, managerPool, connectionPool, mandantId,
									uebernahmeAusVorprogrammVon, uebernahmeAusVorprogrammBis);
							Reload(managerPool, false, ViewTypes.Zuordnung, false);
						}

						if (missings != null && missings!.Konten.Count > 0)
						{
							// Old-program accounts are read for the Mandant or for the selected
							// plan, then looked up by each missing number.
							var konten = mandantId > 0 ?
									KontenManager.GetKontenMandant(laufwerk, connectionPool.GetMand((uint)missings.MandantNr), (uint)missings.MandantNr, connectionPool.GetOrg(0), null, connectionPool.GetRew()) :
									KontenManager.GetKontenArchiv(connectionPool.GetRew(), (uint)selColKontenplan!.Nummer, null);

							var vbKonten = new List<Vallalia.Stamm.Konto>();
							foreach (var konto in missings!.Konten)
							{
								vbKonten.Add(konten.GetKonto((ulong)konto));
							}

							// Setting missingZugeordnet switches ViewType to Zuordnung for
							// everything that follows.
							missingZugeordnet = mandantId > 0 ?
									MissingIndexeManager.AutoZuordnungMandant(laufwerk, missings!.MandantId, sachkonten, vbKonten, missings.Kontenplan) :
									MissingIndexeManager.AutoZuordnungArchiv(laufwerk, archiv, sachkonten, vbKonten, selColKontenplan!.Nummer);
							missingZugeordnet.AssignMissing();

							// Pads the counts to the digit count of the total. Example: 250
							// missing accounts give Log10 2.39, so the format is "000" and 7
							// prints as 007.
							var format = new string('0', (int)Math.Log10(missings.Konten.Count) + 1);
							var hint = "Automatische Zuordnung:" + Environment.NewLine;
							if (missingZugeordnet.CountAutoBezeichnung > 0)
								hint += missingZugeordnet.CountAutoBezeichnung.ToString(format) + " Konten durch Bezeichnungsprüfung" + Environment.NewLine;
							if (missingZugeordnet.CountAutoKontenplan > 0)
								hint += missingZugeordnet.CountAutoKontenplan.ToString(format) + " Konten durch korrespondierenden Kontenplan" + Environment.NewLine;
							if (missingZugeordnet.CountAutoNummern > 0)
								hint += missingZugeordnet.CountAutoNummern.ToString(format) + " Konten durch Kontonummernprüfung" + Environment.NewLine;
							// Accounts left over after automatic matching are reported as not
							// assigned.
							if (missings!.Konten.Count - missingZugeordnet.Count > 0)
								hint += Environment.NewLine + (missings!.Konten.Count - missingZugeordnet.Count).ToString(format) + " Konten konnten nicht automatisch zugeordnet werden.";

							MessageBox.Show(this, hint, "Automatische Zuordnung", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
				}
				// Reached only when the steps above did not return early; both a null and an empty
				// result get this message.
				if (missings == null || missings.Konten.Count == 0)
				{
					MessageBox.Show(this, "Es konnten keine fehlenden Konten aus den alten Stammdaten ermittelt werden.", "Kontenprüfung", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}

			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				return;
			}
			finally
			{
				Cursor = Cursors.Default;
				ShowMissingUnassigned();
				DisplayKonten();
			}
		}

		/// <summary>
		/// Rebuilds the renumbering submenu on every opening from the currently visible plans, so
		/// it follows hide and show changes; each item carries its plan in Tag.
		/// </summary>
		private void HotlineStripBn_DropDownOpening(object sender, EventArgs e)
		{

			hotlineFachIdxNummerierungStripMenu.DropDownItems.Clear();
			foreach (var kontenplan in columnFilter.Kontenplaene())
			{
				hotlineFachIdxNummerierungStripMenu.DropDownItems.Add(kontenplan.Bezeichnung + "...", null, this.HotlineFachIdxNummerierung_Click).Tag = kontenplan;
			}
		}

		/// <summary>
		/// Renumbers the index numbers of the selected accounts for one plan in a separate dialog.
		/// It runs only in the normal view with at least one account selected, and a confirmed
		/// dialog reloads the list.
		/// </summary>
		private void HotlineFachIdxNummerierung_Click(object sender, EventArgs e)
		{
			var kontenplan = ((ToolStripItem)sender).Tag as Kontenplan;
			if (kontenplan == null)
				return;

			if (ViewType != ViewTypes.Konten)
			{
				MessageBox.Show(this, "Aufruf nur in der standard Kontenansicht möglich.", "Aufruf nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			var list = new List<long>();

			foreach (var disp in GetSelectedDisplayObjects(kontenGrid))
			{
				if (disp.Konto != null)
					list.Add(disp.Konto.Id);
			}
			if (list.Count == 0)
				return;

			using (var frm = new KontenindexFachIdxNummerierungForm(laufwerk, mandantId, archiv, kontenplan.Nummer, list, vallaliaKontenFile))
			{
				if (frm.ShowDialog(this) == DialogResult.OK)
				{
					using (var mpool = new ManagerPool(laufwerk))
					{
						Reload(mpool, false, ViewType, true);
					}
				}
			}
		}

		private void HotlineDoppelteKtoNrStripMenu_Click(object sender, EventArgs e)
		{
			HotlineCheckDoppelteKontonummer(true);
		}

		/// <summary>
		/// Counts, per plan, how often each account number occurs, and keeps only numbers that
		/// occur more than once; KontenGrid_GetCellErrorInfo marks those cells. Example: numbers
		/// 100, 100, 200 in plan 5 give {100: 2}, and plan 5 is listed; a plan without repeats is
		/// dropped. Unchecking the menu item clears the map. All plans are counted, not only
		/// visible ones.
		/// </summary>
		private void HotlineCheckDoppelteKontonummer(bool showMsg)
		{
			if (!hotlineStripBn.Visible)
				return;

			if (!hotlineDoppelteKtoNrStripMenu.Checked)
				hotlineDoppelteKontonummer = null;
			else
			{
				hotlineDoppelteKontonummer = new Dictionary<long, Dictionary<string, int>>();
				var plaenesWithTwoicatedNumbers = string.Empty;
				foreach (var kontenplan in kontenplaene)
				{
					var disableDoppelteKontonummerForKontenplan = new Dictionary<string, object?>();

					Dictionary<string, int> doppelteKontonummerForKontenplan;
					if (!hotlineDoppelteKontonummer.TryGetValue(kontenplan.Nummer, out doppelteKontonummerForKontenplan))
					{
						doppelteKontonummerForKontenplan = new Dictionary<string, int>();
						hotlineDoppelteKontonummer.Add(kontenplan.Nummer, doppelteKontonummerForKontenplan);
					}
					foreach (var konto in sachkonten)
					{
						var kontonummer = konto.GetKontonummer(kontenplan.Nummer);
						if (!string.IsNullOrEmpty(kontonummer))
						{
							int count;
							if (!doppelteKontonummerForKontenplan.TryGetValue(kontonummer, out count))
							{
								doppelteKontonummerForKontenplan.Add(kontonummer, 1);
								// Numbers seen once are collected for removal; a second sighting
								// takes them off that list.
								disableDoppelteKontonummerForKontenplan.Add(kontonummer, null);
							}
							else
							{
								disableDoppelteKontonummerForKontenplan.Remove(kontonummer);
								doppelteKontonummerForKontenplan[kontonummer] = count + 1;
							}
						}
					}
					foreach (var kontonummer in disableDoppelteKontonummerForKontenplan.Keys)
					{
						doppelteKontonummerForKontenplan.Remove(kontonummer);
					}
					if (doppelteKontonummerForKontenplan.Count == 0)
						hotlineDoppelteKontonummer.Remove(kontenplan.Nummer);
					else
						plaenesWithTwoicatedNumbers = plaenesWithTwoicatedNumbers.AppendText(Environment.NewLine) + kontenplan.Nummer + " - " + kontenplan.Bezeichnung;
				}

				if (showMsg)
				{
					if (hotlineDoppelteKontonummer.Count == 0)
					{
						MessageBox.Show(this, "Keine doppelten Kontonummern gefunden.", "Keine doppelten Kontonummern",
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						MessageBox.Show(this, "Folgende Kontenpläne besitzen doppelte Kontonummern:" + Environment.NewLine + plaenesWithTwoicatedNumbers,
							"Keine doppelten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
			kontenGrid.Refresh();
		}

		/// <summary>
		/// Reloads the konten file so the marker reflects its current content.
		/// </summary>
		private void HotlineVergleichIndexnummerMitHbfStripMenuItem_Click(object sender, EventArgs e)
		{
			LoadKontenFile();
		}

		/// <summary>
		/// Read-only lists never show the menu. Items are enabled from the selected row and the
		/// current column: takeover items need a plan column unless a Mandant is shown, and paste
		/// needs copied account data on the clipboard.
		/// </summary>
		private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			var grid = (C1FlexGrid)contextMenuStrip.SourceControl;
			e.Cancel = !editable;

			newKontoMenu.Enabled = ViewType != ViewTypes.Zuordnung && ViewType != ViewTypes.EigenschaftenAbgleich;

			var disp = GetSelectedDisplayObject(grid);
			editKontoMenu.Enabled = editable && disp != null && disp.IsKonto &&
				ViewType != ViewTypes.Zuordnung && ViewType != ViewTypes.EigenschaftenAbgleich;

			copyKontoMenu.Enabled = editable && disp != null && disp.IsKonto &&
				ViewType != ViewTypes.Zuordnung && ViewType != ViewTypes.EigenschaftenAbgleich;

			// A column counts as a plan column only if its UserData is a Kontenplan.
			var selColKontenplan = grid.Col < 0 ? null : grid.Cols[grid.Col].UserData as Kontenplan;
			missingMenu.Enabled = selColKontenplan != null || mandantId > 0;
			missingMenu.Text = selColKontenplan == null || mandantId > 0 ? "Übernahme Sachkonten aus Vorprogramm" :
			"Übernahme Sachkonten aus Vorprogramm für Kontenplan " + selColKontenplan.Nummer;
			balanceMenu.Enabled = selColKontenplan != null || mandantId > 0;
			balanceMenu.Text = selColKontenplan == null || mandantId > 0 ? "Übernahme Einstellungen aus Vorprogramm" :
				"Übernahme Einstellungen aus Vorprogramm für Kontenplan " + selColKontenplan.Nummer;

			hideKontenplanMenu.Enabled = selColKontenplan != null;
			hideKontenplanMenu.Text = selColKontenplan == null ? "Kontenplan ausblenden" :
					"Kontenplan " + selColKontenplan.Nummer + " ausblenden";

			sucheKontenplanMenu.Text = selColKontenplan == null ? "Suche für Kontenindex aktivieren" :
					string.Format("Suche für Kontenplan {0} aktivieren", selColKontenplan.Nummer);
			sucheKontenplanMenu.Checked = selColKontenplan != null ? selColKontenplan.Nummer == searchKontenplan : false;

			pasteKontoMenu.Enabled = Clipboard.ContainsData(ClipboardKontoFormat) && ViewType != ViewTypes.Zuordnung && ViewType != ViewTypes.EigenschaftenAbgleich;
		}

		/// <summary>
		/// Toggles the search plan: choosing the plan already in use, or a non-plan column, turns
		/// plan searching off (0). The header is repainted so its search icon moves.
		/// </summary>
		private void SucheKontenplanMenu_Click(object sender, EventArgs e)
		{
			var grid = kontenGrid;
			var selColKontenplan = grid.Col < 0 ? null : grid.Cols[grid.Col].UserData as Kontenplan;
			if (selColKontenplan == null || selColKontenplan.Nummer == searchKontenplan)
				searchKontenplan = 0;
			else
				searchKontenplan = selColKontenplan.Nummer;
			kontenGrid.Invalidate();
		}

		private void HideKontenplanMenu_Click(object sender, EventArgs e)
		{
			var grid = kontenGrid;
			var selColKontenplan = grid.Col < 0 ? null : grid.Cols[grid.Col].UserData as Kontenplan;
			if (selColKontenplan == null)
				return;

			if (columnFilter.AddHideKontenplan(selColKontenplan.Nummer))
				DisplayKonten();
		}

		private void MissingMenu_Click(object sender, EventArgs e)
		{
			UebernahmeAusVorprogramm();
		}

		/// <summary>
		/// Compares the settings of old and new accounts and lets the user take them over, after
		/// the same checks as UebernahmeAusVorprogramm. A confirmed takeover sets the flag for the
		/// caller and reloads the normal view; finding no differences gives a message.
		/// </summary>
		private void BalanceMenu_Click(object sender, EventArgs e)
		{
			var grid = kontenGrid;
			var selColKontenplan = grid.Col < 0 ? null : grid.Cols[grid.Col].UserData as Kontenplan;
			if (selColKontenplan == null && mandantId == 0)
				return;

			try
			{
				Cursor = Cursors.WaitCursor;

				var account = AuthContext.GetAuthenticatedUser(laufwerk, true);
				if (account == null)
					throw new AccessDeniedException();

				using (var managerPool = new ManagerPool(laufwerk))
				{
					if (AuthContext.Mode != AuthenticationMode.ClassicSachbearbeiter)
					{
						MessageBox.Show(this, "Im ASP-Modus ist der Aufruf nicht möglich.", "Aufruf nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

					if (managerPool.LoggedInSachbearbeiter == null)
					{
						MessageBox.Show(this, "Es ist kein Sachbearbeiter angemeldet oder wurde nicht angelegt.", "Aufruf nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

					if (archiv != ArchivKennzeichnen.None && !account.IsKanzleiInhaber && !account.IsTeamLeiter)
					{
						MessageBox.Show(this, "Für den Archivaufruf müssen Sie Kanzleiinhaber oder Teamleiter sein.", "Aufruf nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

					if (!Reload(managerPool, true, ViewTypes.EigenschaftenAbgleich, false))
						return;

					using (var connectionPool = new  Vallalia.Data.VallaliaConnectionPool(laufwerk))
					{
						BalanceIndexe? balances = mandantId > 0 ?
								BalanceIndexeManager.LoadBalanceMandant(laufwerk, managerPool, connectionPool, mandantId, sachkonten) :
								BalanceIndexeManager.LoadBalanceArchiv(laufwerk, managerPool, connectionPool, archiv, sachkonten, selColKontenplan!.Nummer);

						if (balances != null && balances.Count > 0)
						{
							if (SachkontoEditor.DialogUebernahmeVorprogrammEigenschaften(this, laufwerk, balances))
							{
								statusUebernahme |= SachkontenUebernahme.EigenschaftenVorprogramm;
								Reload(managerPool, false, ViewTypes.Konten, true);
							}
						}
						else
						{
							MessageBox.Show(this, "Es wurden keine Unterschiede in den Einstellungen zwischen den alten und neuen Sachkontenstammdaten gefunden.", "Keine Unterschiede", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				return;
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Creates an account in its own dialog and, when it is saved, adds it to the list without
		/// a full reload.
		/// </summary>
		private void NewCreateKontoStripMenuItem_Click(object sender, EventArgs e)
		{
			if (archiv != ArchivKennzeichnen.None && !_userAgent.CheckPermission(CentralPrivilege.EditKontenArchiv, true, this))
				return;

			var grid = kontenGrid;
			using (var frm = new KontenindexForm(laufwerk, archiv, mandantId, string.Empty))
			{
				frm.ShowDialog(this);
				if (frm.Saved)
				{
					AddNewKonto(grid, frm.Sachkonto!);
				}
			}
		}

		/// <summary>
		/// Imports chosen accounts from the parent archive: Kanzlei for a Mandant, the vallalia
		/// archive for the Kanzlei archive. When a current plan is known, accounts whose number in
		/// that plan already exists here are skipped. The view is reloaded after the import even if
		/// the import failed.
		/// </summary>
		private void NewImportArchivStripMenuItem_Click(object sender, EventArgs e)
		{
			if (archiv != ArchivKennzeichnen.None && !_userAgent.CheckPermission(CentralPrivilege.EditKontenArchiv, true, this))
				return;

			if (archiv == ArchivKennzeichnen.Vallalia)
			{
				MessageBox.Show(this, "vallalia - Archiv hat kein untergeordnetes Archiv.", "Aus Archiv übernehmen", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			var archivTarget = mandantId > 0 ? ArchivKennzeichnen.Kanzlei : ArchivKennzeichnen.Vallalia;
			long skpNr = 0;
			if (mandantId > 0 && mandant.AktuellesWirtschaftsjahr != null && mandant.AktuellesWirtschaftsjahr.Kontenplan != null)
				skpNr = mandant.AktuellesWirtschaftsjahr.Kontenplan.Nummer;
			using (var frm = new SachkontenAuswahlEx(laufwerk, 0, archivTarget, null, true, false, skpNr, null, null))
			{
				if (frm.ShowDialog(this) == DialogResult.OK)
				{
					Refresh();

					var sachkontenIds = new List<long>();
					foreach (var kto in frm.SelectedSachkonten)
					{
						if (skpNr > 0)
						{
							var ktonr = kto.GetKontonummer(skpNr);
							if (!string.IsNullOrEmpty(ktonr))
							{
								var search = sachkonten.FindKontoByPlan(skpNr, ktonr);
								if (search != null)
									continue;
							}
						}
						sachkontenIds.Add(kto.Id);
					}

					if (sachkontenIds.Count > 0)
					{
						using (var mpool = new ManagerPool(laufwerk))
						{
							try
							{
								Cursor = Cursors.WaitCursor;
								var manager = mpool.GetManager<SachkontenManager>();
								if (mandantId > 0)
									manager.ImportSachkontenMandant(mandantId, sachkontenIds);
								else
									manager.ImportSachkontenKanzlei(sachkontenIds);
							}
							catch (Exception ex)
							{
								ExceptionHandler.Show(this, ex);
							}
							finally
							{
								Cursor = Cursors.Default;
							}
							Reload(mpool, false, ViewType, true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Imports accounts from another Mandant into this one; picking the same Mandant is
		/// refused. With a current plan, ImportableSachkonten filters the selection against the
		/// present accounts for that plan; otherwise all selected accounts are imported.
		/// </summary>
		private void NewImportMandantStripMenu_Click(object sender, EventArgs e)
		{
			if (archiv != ArchivKennzeichnen.None && !_userAgent.CheckPermission(CentralPrivilege.EditKontenArchiv, true, this))
				return;

			if (mandantId <= 0)
			{
				MessageBox.Show(this, "Übernahme von einem anderen Mandanten nur zu einem anderen Mandanten möglich.", "Aus einem anderen Mandanten übernehmen", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			Mandant mand = null;
			if (!Selector.ShowDialogMandanten(this, laufwerk, false, ref mand))
				return;
			if (mand == null)
				return;

			if (mand.Id == mandantId)
			{
				MessageBox.Show(this, "Es wurde der Mandant ausgewählt zu dem auch die Konten übernommen werden sollen.", "Aus einem anderen Mandanten übernehmen", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			long skpNr = 0;
			if (mandantId > 0 && mandant.AktuellesWirtschaftsjahr != null && mandant.AktuellesWirtschaftsjahr.Kontenplan != null)
				skpNr = mandant.AktuellesWirtschaftsjahr.Kontenplan.Nummer;
			using (var frm = new SachkontenAuswahlEx(laufwerk, mand.Id, ArchivKennzeichnen.None, null, true, false, skpNr, null, null))
			{
				if (frm.ShowDialog(this) == DialogResult.OK)
				{
					Refresh();

					using (var mpool = new ManagerPool(laufwerk))
					{
						var manager = mpool.GetManager<SachkontenManager>();

						var sachkontenIds = new List<long>();
						IEnumerable<Sachkonto> importable;
						if (skpNr <= 0)
							importable = importable = frm.SelectedSachkonten;
						else
							importable = importable = manager.ImportableSachkonten(frm.SelectedSachkonten, sachkonten, new[] { skpNr }).Values;
						foreach (var kto in importable)
						{
							sachkontenIds.Add(kto.Id);
						}

						if (sachkontenIds.Count > 0)
						{
							try
							{
								Cursor = Cursors.WaitCursor;
								if (mandantId > 0)
									manager.ImportSachkontenMandant(mandantId, mand.Id, sachkontenIds);
							}
							catch (Exception ex)
							{
								ExceptionHandler.Show(this, ex);
							}
							finally
							{
								Cursor = Cursors.Default;
							}
							Reload(mpool, false, ViewType, true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Loads the saved account fresh, with its plan assignments, and adds it to the list. If
		/// the selected row is a position that accepts accounts, the account is also added there
		/// and moved after the last account with a smaller numeric index number. The list is then
		/// redrawn with the new account selected.
		/// </summary>
		private void AddNewKonto(C1FlexGrid grid, Sachkonto sachkonto)
		{
			try
			{
				var disp = GetSelectedDisplayObject(grid);

				Sachkonto newKonto;
				using (var manager = new SachkontenManager(laufwerk))
				{
					newKonto = manager.LoadSachkonto(sachkonto.Id);
					manager.LoadKontenzuordnungen(new[] { newKonto });
				}
				newKonto.Auswertungsdatum = sachkonten.Auswertungsdatum;
				sachkonten.Add(newKonto);

				var pos = disp != null ? disp.Position : null;
				if (pos != null && pos.CurrentDaten.Kontenzuordnung && pos.CurrentDaten.AddKonto(newKonto))
				{
					if (long.TryParse(newKonto.Nummer, out var newNr))
					{
						// Example: position accounts 100, 200, 300 and new account 250. Scanning
						// from the end, 300 is not smaller and 200 sits at index 1, so the new
						// account moves to index 2. If no number is smaller, it stays where
						// AddKonto put it.
						for (var i = pos.CurrentDaten.Konten.Count - 1; i >= 0; i--)
						{
							if (long.TryParse(pos.CurrentDaten.Konten[i].Nummer, out var nr) && nr < newNr)
							{
								pos.CurrentDaten.MoveKonto(newKonto, i + 1);
								break;
							}
						}
					}
					// Positions under ArchivabgleichV2 record that their account list now differs
					// from the archive.
					if (pos.Gliederung.ArchivabgleichV2)
						pos.CurrentDaten.DisconnectedProperties |= DisconnectedGliederungPositiondatenProperties.Konten;
				}

				DisplayKonten();
				SetSelectedSachkonto(grid, newKonto);
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}

		/// <summary>
		/// DisplayObject is serializable with its assignment fields excluded, so the clipboard
		/// carries a copy of the account and position.
		/// </summary>
		private void CopyKontoMenu_Click(object sender, EventArgs e)
		{
			var grid = kontenGrid;
			var disp = GetSelectedDisplayObject(grid);
			if (disp != null && disp.IsKonto)
			{
				Clipboard.SetData(ClipboardKontoFormat, disp);
			}
		}

		/// <summary>
		/// The pasted object is a deserialized copy, and CreateCopy's result is keyed by the
		/// original account Id. The copy is edited in KontenindexForm and added only when saved;
		/// CheckNewKonten then picks up changes made elsewhere.
		/// </summary>
		private void PasteKontoMenu_Click(object sender, EventArgs e)
		{
			var grid = kontenGrid;
			if (!Clipboard.ContainsData(ClipboardKontoFormat))
				return;
			var disp = Clipboard.GetData(ClipboardKontoFormat) as DisplayObject;
			if (disp == null || !disp.IsKonto)
				return;

			Dictionary<long, Sachkonto> copy;
			using (var mgr = new SachkontenManager(laufwerk))
			{
				copy = mgr.CreateCopy(new[] { disp.Konto! }, false);
			}

			Sachkonto copyKonto;
			if (copy.TryGetValue(disp.Konto!.Id, out copyKonto))
			{
				using (var frm = new KontenindexForm(laufwerk, copyKonto, string.Empty, EditableNummer))
				{
					frm.ShowDialog(this);
					if (frm.Saved)
					{
						AddNewKonto(grid, frm.Sachkonto!);
					}
				}

				CheckNewKonten();
			}
		}

		/// <summary>
		/// After a saved edit, the account is reloaded and replaces the old instance in place,
		/// found by reference, so sorting and selection see fresh data. CheckNewKonten runs even
		/// when the dialog was cancelled.
		/// </summary>
		private void EditKontoMenu_Click(object sender, EventArgs e)
		{
			if (archiv != ArchivKennzeichnen.None && !_userAgent.CheckPermission(CentralPrivilege.EditKontenArchiv, true, this))
				return;

			var grid = kontenGrid;
			var disp = GetSelectedDisplayObject(grid);
			if (disp == null || !disp.IsKonto)
				return;

			var konto = disp.Konto;

			using (var frm = new KontenindexForm(laufwerk, konto!.Id, string.Empty, EditableNummer))
			{
				frm.ShowDialog(this);
				if (frm.Saved)
				{
					try
					{
						Sachkonto reloadKonto;
						using (var manager = new SachkontenManager(laufwerk))
						{
							reloadKonto = manager.LoadSachkonto(konto.Id);
							manager.LoadKontenzuordnungen(new[] { reloadKonto });
						}
						reloadKonto.Auswertungsdatum = sachkonten.Auswertungsdatum;

						for (var i = 0; i < sachkonten.Count; i++)
						{

							if (sachkonten[i] == konto)
							{

								sachkonten[i] = reloadKonto;
								break;
							}
						}
						DisplayKonten();
					}
					catch (Exception ex)
					{
						ExceptionHandler.Show(this, ex);
					}
				}
			}
			CheckNewKonten();
		}

		/// <summary>
		/// Mandant lists reload when KontenDate.IsOlder reports the loaded data as older than the
		/// Mandant's last change date in the database; archives are not checked.
		/// </summary>
		private void CheckNewKonten()
		{
			if (mandantId == 0)
				return;

			using (var mpool = new ManagerPool(laufwerk))
			{

				// LastErstelltGeaendertAm is compared as the only newer-than date. LoadingDate is part of
				// the set being checked.
				if (sachkonten.KontenDate.IsOlder(mpool.GetManager<SachkontenManager>().LoadMandantLastErstelltGeaendertAm(mandantId) ?? DateTime.MinValue,
						new[] { KontenDatesTypes.LoadingDate, KontenDatesTypes.LastErstelltGeaendertAm }, new[] { KontenDatesTypes.LastErstelltGeaendertAm }))
				{
					Reload(mpool, true, ViewType, true);
				}
			}

		}

		/// <summary>
		/// Sorting is done on sachkonten with a SachkontoComparer, not by the grid; Handled stops
		/// the grid's own sort. The name column sorts by index number, and other non-plan columns
		/// cannot be sorted.
		/// </summary>
		private void KontenGrid_BeforeSort(object sender, SortColEventArgs e)
		{
			var grid = (C1FlexGrid)sender;
			if (e.Col == colNummerBezeichnung)
			{
				currentComparer = new SachkontoComparer(e.Order == SortFlags.Descending);
				DisplayKonten();
				e.Handled = true;
			}
			else
			{
				var kontenplan = e.Col < 0 ? null : grid.Cols[e.Col].UserData as Kontenplan;
				if (kontenplan != null)
				{
					currentComparer = new SachkontoComparer(kontenplan, e.Order == SortFlags.Descending);
					DisplayKonten();
					e.Handled = true;
				}
				else
				{
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// A right-click first moves the selection to the clicked cell, so the context menu acts on
		/// it.
		/// </summary>
		private void KontenGrid_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				var grid = (C1FlexGrid)sender;
				grid.Select(grid.MouseRow, grid.MouseCol);
			}
		}

		/// <summary>
		/// Header cells of plan columns show the plan name. Archive account cells (MandantId 0) in
		/// plan columns list the alternative names of that plan's assignment. Any other cell clears
		/// the tooltip.
		/// </summary>
		private void KontenGrid_MouseHoverCell(object sender, EventArgs e)
		{
			var grid = (C1FlexGrid)sender;
			var col = grid.MouseCol;
			var row = grid.MouseRow;
			var text = string.Empty;

			if (row >= 0 && col >= 0)
			{
				var kontenplan = grid.Cols[col].UserData as Kontenplan;
				if (row >= 0 && row < grid.Rows.Fixed && col >= 0 && kontenplan != null)
				{
					text = kontenplan.Bezeichnung;
				}
				else
				{
					var disp = grid.Rows[row].UserData as DisplayObject;
					if (disp != null && kontenplan != null && disp.IsKonto && disp.Konto!.MandantId == 0)
					{
						var zuordnung = disp.Konto.FindKontozuordnung(kontenplan.Nummer);
						var hint = string.Empty;
						if (zuordnung != null)
						{
							if (!string.IsNullOrEmpty(zuordnung.BezeichnungFibu))
								hint = hint.AppendText(Environment.NewLine) + zuordnung.BezeichnungFibu;
							if (!string.IsNullOrEmpty(zuordnung.BezeichnungJAB))
								hint = hint.AppendText(Environment.NewLine) + zuordnung.BezeichnungJAB;
							if (!string.IsNullOrEmpty(zuordnung.BezeichnungFremd))
								hint = hint.AppendText(Environment.NewLine) + zuordnung.BezeichnungFremd;
							if (!string.IsNullOrEmpty(zuordnung.BezeichnungFremdJAB))
								hint = hint.AppendText(Environment.NewLine) + zuordnung.BezeichnungFremdJAB;
						}
						if (!string.IsNullOrEmpty(hint))
							text = "Alternative Kontobezeichnungen: " + Environment.NewLine + hint;
					}
				}
			}
			toolTip.SetToolTip(grid, text);
		}

		/// <summary>
		/// Marks a plan cell when its number occurs more than once in that plan, as counted by
		/// HotlineCheckDoppelteKontonummer; for example, count 3 gives "Kontonummer mehrfach
		/// zugewiesen (3 mal).". Nothing is marked while the grid is not redrawing.
		/// </summary>
		private void KontenGrid_GetCellErrorInfo(object sender, GetErrorInfoEventArgs e)
		{
			if (e.Row < 0 || e.Col < 0)
				return;
			if (hotlineDoppelteKontonummer == null || hotlineDoppelteKontonummer.Count == 0)
				return;
			if (!hotlineStripBn.Visible || !hotlineDoppelteKtoNrStripMenu.Checked)
				return;

			var grid = (C1FlexGrid)sender;
			if (!grid.Redraw)
				return;


			var kontenplan = grid.Cols[e.Col].UserData as Kontenplan;
			if (kontenplan == null)
				return;


			var disp = grid.Rows[e.Row].UserData as DisplayObject;
			if (disp == null || disp.Konto == null)
				return;


			Dictionary<string, int> doppelteKontonummer;
			if (!hotlineDoppelteKontonummer.TryGetValue(kontenplan.Nummer, out doppelteKontonummer))
				return;

			var kontonummer = disp.Konto.GetKontonummer(kontenplan.Nummer);
			if (string.IsNullOrEmpty(kontonummer))
				return;

			int count;
			if (doppelteKontonummer.TryGetValue(kontonummer, out count) && count > 1)
				e.ErrorText = "Kontonummer mehrfach zugewiesen (" + count + " mal).";
		}

		/// <summary>
		/// Only plan columns can be dragged, and never to a position at or before the old-name
		/// column, which keeps the name columns first.
		/// </summary>
		private void KontenGrid_BeforeDragColumn(object sender, DragRowColEventArgs e)
		{
			var grid = (C1FlexGrid)sender;

			if (e.Col < 0 || !(grid.Cols[e.Col].UserData is Kontenplan) || e.Position <= colMissingBezeichnung)
				e.Cancel = true;
		}

		/// <summary>
		/// Stores the new left-to-right order of the plan columns; OnFormClosing persists it.
		/// </summary>
		private void KontenGrid_AfterDragColumn(object sender, DragRowColEventArgs e)
		{
			var grid = (C1FlexGrid)sender;

			var plaene = new List<Kontenplan>();
			foreach (Column col in grid.Cols)
			{
				var kontenplan = col.UserData as Kontenplan;
				if (kontenplan != null)
					plaene.Add(kontenplan);
			}

			columnFilter.AddOrderKontenplaene(plaene);
		}

		/// <summary>
		/// Supplies cell content at paint time. Plan headers get a search icon for the search plan,
		/// and the name column is painted by DrawCellBezeichnung. Plan cells show the account's
		/// number in that plan, prefixed with "* " for archive accounts whose plan assignment has
		/// any alternative name, matching the hover tooltip. Position rows get no plan text from
		/// here.
		/// </summary>
		private void KontenGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			var grid = (C1FlexGrid)sender;
			if (!grid.Redraw)
				return;

			if (e.Row < 0 || e.Col < 0)
				return;

			if (e.Row < grid.Rows.Fixed)
			{
				var kontenplan = grid.Cols[e.Col].UserData as Kontenplan;
				if (kontenplan != null)
				{
					if (kontenplan.Nummer == searchKontenplan)
						e.Image = Resources.search;

					return;
				}
			}

			var disp = grid.Rows[e.Row].UserData as DisplayObject;
			if (disp == null)
				return;

			if (e.Col == colNummerBezeichnung)
			{
				DrawCellBezeichnung(grid, disp, e);
				return;
			}

			if (e.Col == colMissingBezeichnung)
			{
				e.Text = disp.BezeichnungMissing;
				return;
			}

			if (disp.IsKonto)
			{
				var kontenplan = grid.Cols[e.Col].UserData as Kontenplan;
				if (kontenplan != null)
				{
					e.Text = disp.Konto!.GetKontonummer(kontenplan.Nummer);

					if (disp.Konto.MandantId == 0)
					{
						var zuordnung = disp.Konto.FindKontozuordnung(kontenplan.Nummer);
						if (zuordnung != null)
						{

							if (!string.IsNullOrEmpty(zuordnung.BezeichnungFibu) || !string.IsNullOrEmpty(zuordnung.BezeichnungJAB) ||
								!string.IsNullOrEmpty(zuordnung.BezeichnungFremd) || !string.IsNullOrEmpty(zuordnung.BezeichnungFremdJAB))
							{
								e.Text = "* " + e.Text;

							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Lets the grid paint background and border, then paints the number and name by hand: the
		/// number right-aligned in a box maxWidthKtoNr + 5 wide, the name 5 pixels after it. The
		/// start shifts by (level + 1) tree indents, plus the marker width when a konten file is
		/// loaded. Example: level 0, indent 16, marker 8, widest number 40 gives a number box from
		/// X+24, 45 wide, and the name from X+74.
		/// </summary>
		private void DrawCellBezeichnung(C1FlexGrid grid, DisplayObject disp, OwnerDrawCellEventArgs e)
		{
			e.DrawCell(DrawCellFlags.All & ~DrawCellFlags.Content);

			var vallaliaKontenFileExists = vallaliaKontenFile != null;

			var treeIndent = grid.Rows[e.Row].Node.Level + 1;

			var textDrawn = e.Bounds;
			textDrawn.X += treeIndent * grid.Tree.Indent + (vallaliaKontenFileExists ? vallaliaKontenFileKontoInsideImage.Width : 0);
			textDrawn.Width -= treeIndent * grid.Tree.Indent + (vallaliaKontenFileExists ? vallaliaKontenFileKontoInsideImage.Width : 0);

			var maxWidthNr = 0;
			if (disp.IsPosition)
				maxWidthNr = maxWidthPosNr;
			else if (disp.IsKonto)
				maxWidthNr = maxWidthKtoNr + 5;

			using (var brush = new SolidBrush(e.Style.ForeColor))
			using (var formatNumber = new StringFormat())
			{
				// Zahl
				formatNumber.Alignment = StringAlignment.Far;
				formatNumber.LineAlignment = StringAlignment.Near;
				formatNumber.FormatFlags = StringFormatFlags.NoWrap;

				var textDrawnNumber = textDrawn;
				textDrawnNumber.Width = maxWidthNr;

				e.Graphics.DrawString(disp.Nummer.ToString(), e.Style.Font, brush, textDrawnNumber, formatNumber);

				// Text
				using (var formatText = new StringFormat())
				{
					formatText.FormatFlags = StringFormatFlags.NoWrap;

					textDrawn.X += maxWidthNr + 5;
					textDrawn.Width -= maxWidthNr + 5;

					e.Graphics.DrawString(disp.Bezeichnung, e.Style.Font, brush, textDrawn, formatText);
				}
			}

			// VALLALIA Konto Indikator zeichnen
			if (vallaliaKontenFileExists && vallaliaKontenFile!.Sachkonten.ContainsKey((disp.Nummer)))
			{
				// The marker sits at the tree indent, vertically centered, in the space reserved
				// before the number.
				var imageLocationLeft = e.Bounds.X + treeIndent * grid.Tree.Indent;
				var imageLocationTop = e.Bounds.Y + e.Bounds.Height / 2 - vallaliaKontenFileKontoInsideImage.Height / 2;
				e.Graphics.DrawImage(vallaliaKontenFileKontoInsideImage, new Rectangle(imageLocationLeft, imageLocationTop, vallaliaKontenFileKontoInsideImage.Width, vallaliaKontenFileKontoInsideImage.Height),
					new Rectangle(0, 0, vallaliaKontenFileKontoInsideImage.Width, vallaliaKontenFileKontoInsideImage.Height), GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Dragging is allowed only in the assignment view, from an editable grid, for a data row
		/// whose account has an assignment entry. The drag carries the entry and its old-program
		/// account. Cancelling at the start means every early return refuses the drag.
		/// </summary>
		private void DragDropManager_StartDragDrop(object? sender, DragDropManager.StartDragDropEventArgs e)
		{
			e.Cancel = true;
			var grid = (C1FlexGrid)e.DragControl;

			// Wenn nicht editierbar dann nix
			if (!editable || grid.Row < 0 || grid.Col < 0 || grid.MouseRow < grid.Rows.Fixed)
				return;

			// Wenn nichts zugeordnet dann nix.
			if (missingZugeordnet == null)
				return;

			var disp = GetSelectedDisplayObject(grid);
			if (disp == null || !disp.IsKonto)
				return;

			if (disp.Missing == null)
				return;

			var dataobj = new DataObject();
			dataobj.SetData(disp.Missing);
			dataobj.SetData(disp.Missing.VbKonto);
			e.DisplayText = disp.Bezeichnung;
			e.DragDropObject = dataobj;
			e.Effect = DragDropEffects.Move;
			e.Cancel = false;
		}

		/// <summary>
		/// Accepts only old-program accounts of the current assignment set, dropped on an account
		/// row that already has an entry or has no number in the assignment plan, or any account
		/// row when the companion window requests always-new entries. Within 20 pixels of the top
		/// or bottom, the grid scrolls by 5.
		/// </summary>
		private void DragDropManager_DropControlDragOver(object? sender, DragDropManager.DropControlDragEventArgs e)
		{
			e.Effect = DragDropEffects.None;

			var grid = (C1FlexGrid)e.DropControl;

			// Scrollen bei droppen nach unten/oben.
			if (e.MouseInControlY > grid.Height - 20)
				grid.ScrollPosition = new Point(grid.ScrollPosition.X, grid.ScrollPosition.Y - 5);
			else if (e.MouseInControlY < 20)
				grid.ScrollPosition = new Point(grid.ScrollPosition.X, grid.ScrollPosition.Y + 5);


			var mouseRow = grid.MouseRow;

			// Nix bei Spalten/Zeilenköpfe
			if (mouseRow >= 0 && mouseRow < grid.Rows.Fixed + grid.Rows.Frozen)
				return;

			// Zielkonto
			DisplayObject? disp = null;
			if (mouseRow >= grid.Rows.Fixed + grid.Rows.Frozen)
				disp = grid.Rows[mouseRow].UserData as DisplayObject;

			// Übernehmen
			if (e.Data.GetDataPresent(typeof(Vallalia.Stamm.Konto)) && missingZugeordnet != null)
			{
				var vbKonto = (Vallalia.Stamm.Konto)e.Data.GetData(typeof(Vallalia.Stamm.Konto));
				if (disp != null && disp.IsKonto && missingZugeordnet.VbKonten.Contains(vbKonto) &&
						(disp.Missing != null || string.IsNullOrEmpty(disp.Konto!.GetKontonummer(missingZugeordnet.Kontenplan.Nummer)) ||
						(unassignedForm != null && !unassignedForm.IsDisposed && unassignedForm.DragDropAlwaysNew)))
					e.Effect = e.AllowedEffect;
			}
		}

		/// <summary>
		/// Repeats the DragOver checks. In always-new mode, a fresh index number is derived from
		/// the target's and added through the companion window. Otherwise the old account is
		/// assigned to the target's index number, and both views refresh.
		/// </summary>
		private void DragDropManager_DropControlDragDrop(object? sender, DragDropManager.DropControlDragEventArgs e)
		{
			var grid = (C1FlexGrid)e.DropControl;

			var mouseRow = grid.MouseRow;

			// Nix bei Spalten/Zeilenköpfe
			if (mouseRow >= 0 && mouseRow < grid.Rows.Fixed + grid.Rows.Frozen)
				return;

			// Zielkonto
			DisplayObject? disp = null;
			if (mouseRow >= grid.Rows.Fixed + grid.Rows.Frozen)
				disp = grid.Rows[mouseRow].UserData as DisplayObject;

			// Übernehmen
			if (e.Data.GetDataPresent(typeof(Vallalia.Stamm.Konto)) && missingZugeordnet != null)
			{
				var vbKonto = (Vallalia.Stamm.Konto)e.Data.GetData(typeof(Vallalia.Stamm.Konto));
				if (disp != null && disp.IsKonto && missingZugeordnet.VbKonten.Contains(vbKonto))
				{
					if (unassignedForm != null && !unassignedForm.IsDisposed && unassignedForm.DragDropAlwaysNew)
					{
						var ktoIndexNr = disp.Missing != null ? disp.Missing.IndexNr : disp.Konto!.Nummer;
						string? main, suffix;
						if (!string.IsNullOrEmpty(ktoIndexNr) && SachkontoFormatNummer.GetIndexnummerNummern(ktoIndexNr, out main, out suffix))
						{
							// Steps by 10 when a plain index number ends in 0, else by 1. Example:
							// 1200 tries offsets 10, 20 … 90, while 1201 tries 1 to 98. The first
							// result not already used in the assignment set wins.
							long add = 1;
							if (string.IsNullOrEmpty(suffix) && long.TryParse(main, out var nr) && nr > 0)
								add = nr % 10 == 0 ? 10 : 1;

							for (long i = add; i < 99; i += add)
							{
								string newIndexNr;
								if (SachkontoFormatNummer.IndexnummerAdd(ktoIndexNr, i, out newIndexNr) && !missingZugeordnet.ExistsIndexNr(newIndexNr))
								{
									unassignedForm.AddNew(vbKonto, newIndexNr);
									return;
								}
							}
						}
						// Reached when the index number cannot be split or every candidate is
						// already taken.
						MessageBox.Show(this, "Es konnte keine passende Indexnummer generiert werden.", "Indexnummer nicht generiert", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
					else if (disp.Missing != null || string.IsNullOrEmpty(disp.Konto!.GetKontonummer(missingZugeordnet.Kontenplan.Nummer)))
					{
						missingZugeordnet.Assign(disp.Nummer, vbKonto);
						DisplayKonten();
						RefreshMissingUnassigned();
					}
				}
			}
		}

		/// <summary>
		/// Redraws after any drag that was not refused.
		/// </summary>
		private void DragDropManager_DragDropCompleted(object? sender, DragDropManager.DragDropCompletedEventArgs e)
		{
			if (e.Effect != DragDropEffects.None)
			{
				DisplayKonten();
			}
		}

		/// <summary>
		/// Asks before a reload discards assignment or comparison work; returns false when the user
		/// declines.
		/// </summary>
		private bool AskYesNoChangeView()
		{
			switch (ViewType)
			{
				case ViewTypes.Zuordnung:
					if (MessageBox.Show(this, "Es werden gerade fehlende Konten zugeordnet.\r\n" +
							"Soll die Ansicht wirklich neu geladen werden und damit die bisherige Zuordnung verworfen werden?", "Ansicht neu laden?",
							MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					{
						return false;
					}
					break;
				case ViewTypes.EigenschaftenAbgleich:
					if (MessageBox.Show(this, "Es werden gerade Eigenschaften zwischen alten und neuen Sachkonten abgeglichen.\r\n" +
							"Soll die Ansicht wirklich neu geladen werden?", "Ansicht neu laden?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					{
						return false;
					}
					break;
			}
			return true;
		}

		/// <summary>
		/// Offers saving only in the assignment view with at least one assignment; every other case
		/// answers No, so OnFormClosing closes without saving.
		/// </summary>
		private DialogResult AskYesNoCancelSave()
		{
			switch (ViewType)
			{
				case ViewTypes.Zuordnung:
					if (missingZugeordnet.Count > 0)
						return MessageBox.Show(this, "Sie haben fehlende alte Stammdaten Konten zugeordnet.\r\n" +
								"Möchten Sie diese Kontenzuordnungen speichern?", "Änderungen speichern?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					break;
				case ViewTypes.EigenschaftenAbgleich:
					break;
			}
			return DialogResult.No;
		}

		public bool HasToolStrip
		{
			get { return editable; }
		}

		/// <summary>
		/// Reload requested by the hosting Stamm window; asks first if assignment work would be
		/// lost.
		/// </summary>
		void IStammChildForm.Reload()
		{
			using (var mpool = new ManagerPool(laufwerk))
			{
				Reload(mpool, true, ViewTypes.Konten, true);
			}
		}

		/// <summary>
		/// Reloads accounts, plan assignments and plans for the Mandant or archive, and records the
		/// load and last-change dates that CheckNewKonten compares. Clearing missingZugeordnet
		/// always returns the form to the normal view; view only decides whether the companion
		/// window stays open. Returns false only when the user declines the prompt. The display
		/// flag controls whether DisplayKonten runs in finally, which happens even after an
		/// exception.
		/// </summary>
		private bool Reload(ManagerPool managerPool, bool askBeforeChangeView, ViewTypes view, bool display)
		{
			if (managerPool == null)
				throw new ArgumentNullException("managerPool");

			var redrawOld = kontenGrid.Redraw;
			try
			{
				if (askBeforeChangeView && !AskYesNoChangeView())
					return false;

				Cursor = Cursors.WaitCursor;
				// Redraw stays off while the lists are emptied, so paint events do not read
				// half-loaded data.
				kontenGrid.Redraw = false;

				kontenplaene.Clear();
				sachkonten.Clear();
				missingZugeordnet = null;

				var manager = managerPool.GetManager<SachkontenManager>();
				sachkonten.AddRange(mandantId > 0 ? manager.LoadSachkontenMandant(mandantId) : manager.LoadSachkontenArchiv(archiv));
				manager.LoadKontenzuordnungen(sachkonten);
				sachkonten.Auswertungsdatum = DateTime.Today;
				sachkonten.KontenDate[KontenDatesTypes.LoadingDate] = DateTime.Now;
				sachkonten.KontenDate[KontenDatesTypes.LastErstelltGeaendertAm] = (mandantId > 0 ? manager.LoadMandantLastErstelltGeaendertAm(mandantId) : manager.LoadArchivLastErstelltGeaendertAm(archiv)) ?? DateTime.MinValue;

				// Plans are sorted by number; ColumnFilter sees them through the shared list.
				kontenplaene.AddRange(manager.LoadKontenplaene().Values);
				kontenplaene.Sort(delegate (Kontenplan x, Kontenplan y)
				{
					return x.Nummer.CompareTo(y.Nummer);
				});

				kontenGrid.Redraw = redrawOld;
				if (view != ViewTypes.Zuordnung)
					CloseMissingUnassigned();

				// Legend style filters are reset; the from-number and function filters stay.
				rowFilter.Clear();
				DisplayFilterButtons();
			}
			finally
			{
				Cursor = Cursors.Default;
				kontenGrid.Redraw = redrawOld;
				if (display)
					DisplayKonten();
			}
			return true;
		}

		public ToolStrip ToolStrip
		{
			get { return toolStrip; }
		}

		#endregion
	}
}

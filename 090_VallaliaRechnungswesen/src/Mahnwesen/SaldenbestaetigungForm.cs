/*
 * Lists open items (Belege) per account as of a cut-off date and hands the checked ones to
 * SaldenbriefPrintMultiForm for printing. OnShown fills the template list and the date, then
 * LoadOpos fetches open items per account type into opose, and DisplayOpos turns that cache into a
 * three-level tree in listGrid after CreateDisplayList has applied the filter fields. Filter edits
 * only restart filterTimer, so the grid is rebuilt from the cached opose without a new load, while
 * date and Kreditor changes call LoadOpos again. listGrid_AfterEdit keeps the checks on account
 * rows and their Beleg rows consistent, and the checked Beleg rows drive saving, loading and
 * printing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using Vallalia.Common.Controls;
using Vallalia.Common.UI;
using Vallalia.Common;

using Vallalia.BusinessObjects;
using Vallalia.Data;

using Vallalia.Rechnungswesen.Opos;

namespace Vallalia.Rechnungswesen.Mahnwesen {
	internal partial class SaldenbestaetigungForm: Form {

		/// <summary>
		/// Styles are created in the constructor from listGrid.Styles.Normal. Each Negativ style
		/// derives from its base style and only adds a red foreground, and the Kreditor styles
		/// carry a background colour so Kreditor rows stand apart from Debitor rows.
		/// </summary>
		private readonly CellStyle styleListeDebitorenTitle,
		styleListeDebitorenTitleNegativ,
		styleListeDebitorenValue,
		styleListeDebitorenValueNegativ,

		styleListeKreditorenTitle,
		styleListeKreditorenTitleNegativ,
		styleListeKreditorenValue,
		styleListeKreditorenValueNegativ;

		/// <summary>
		/// Columns are looked up by name in the constructor, so these names must match the
		/// ColumnInfo resource of listGrid.
		/// </summary>
		private readonly Column colListeTree,
		colListeSelected,
		colListeKontoBeleg,
		colListeBelegdatum,
		colListeRechnung,
		colListeZahlung,
		colListeOffen;

		private MahnungBaseManagement management;
		private MahnParameter mahnParameter;

		private DateTime stichtag;

		/// <summary>
		/// Stays false until OnShown has set up the template list and the date; LoadOpos returns at
		/// once while it is false, so check box handlers firing during construction do not load
		/// anything.
		/// </summary>
		private bool canLoadOpos = false;

		/// <summary>
		/// Cache of the last load, keyed by account type; being a SortedDictionary, Debitor and
		/// Kreditor groups always appear in the enum order of KontenTypen. DisplayOpos only reads
		/// it, so filtering and re-sorting need no new load.
		/// </summary>
		private readonly SortedDictionary<KontenTypen, List<OposKontoSum>> opose = new SortedDictionary<KontenTypen, List<OposKontoSum>>();

		/// <summary>
		/// Bound to the five filter text boxes; every property change restarts filterTimer through
		/// filter_PropertyChanged.
		/// </summary>
		private readonly SaldenFilterSettings filter;

		/// <summary>
		/// Set while check states are changed in code, so that listGrid_AfterEdit returns early
		/// instead of propagating those changes again.
		/// </summary>
		private bool ignoreAfterEditCellCheck;

		public SaldenbestaetigungForm(MahnungBaseManagement management, MahnParameter mahnParameter) {
			InitializeComponent();
			// Set after InitializeComponent, so the designer font is replaced and the styles built
			// below from Styles.Normal take their font from the grid as it stands at that point.
			this.Font = SystemFonts.MessageBoxFont;

			// Bindings are created against the SaldenFilterSettings type first; the assignment of
			// the real instance a few lines below then makes the text boxes edit this.filter.
			CreateBindings();

			this.filter = new SaldenFilterSettings();
			this.filter.PropertyChanged += filter_PropertyChanged;

			this.filterBindingSource.DataSource = this.filter;

			styleListeDebitorenTitle = listGrid.Styles.Add("StyleListeDebitorenTitle", listGrid.Styles.Normal);
			styleListeDebitorenTitle.DefinedElements = 0;
			styleListeDebitorenTitle.Font = new Font(listGrid.Styles.Normal.Font, FontStyle.Bold);

			styleListeDebitorenTitleNegativ = listGrid.Styles.Add("StyleListeDebitorenTitleNegativ", styleListeDebitorenTitle);
			styleListeDebitorenTitleNegativ.ForeColor = Color.Red;

			styleListeDebitorenValue = listGrid.Styles.Add("StyleListeDebitorenValue", listGrid.Styles.Normal);
			styleListeDebitorenValue.DefinedElements = 0;

			styleListeDebitorenValueNegativ = listGrid.Styles.Add("StyleListeDebitorenValueNegativ", styleListeDebitorenValue);
			styleListeDebitorenValueNegativ.ForeColor = Color.Red;

			styleListeKreditorenTitle = listGrid.Styles.Add("StyleListeKreditorenTitle", listGrid.Styles.Normal);
			styleListeKreditorenTitle.DefinedElements = 0;
			styleListeKreditorenTitle.BackColor = Color.FromArgb(255, 255, 204, 51);
			styleListeKreditorenTitle.Font = new Font(listGrid.Styles.Normal.Font, FontStyle.Bold);

			styleListeKreditorenTitleNegativ = listGrid.Styles.Add("StyleListeKreditorenTitleNegativ", styleListeKreditorenTitle);
			styleListeKreditorenTitleNegativ.ForeColor = Color.Red;

			styleListeKreditorenValue = listGrid.Styles.Add("StyleListeKreditorenValue", listGrid.Styles.Normal);
			styleListeKreditorenValue.DefinedElements = 0;
			styleListeKreditorenValue.BackColor = Color.FromArgb(255, 255, 204, 51);

			styleListeKreditorenValueNegativ = listGrid.Styles.Add("StyleListeKreditorenValueNegativ", styleListeKreditorenValue);
			styleListeKreditorenValueNegativ.ForeColor = Color.Red;

			colListeTree = listGrid.Cols["Tree"];
			colListeSelected = listGrid.Cols["Selected"];
			colListeKontoBeleg = listGrid.Cols["KontoBeleg"];
			colListeBelegdatum = listGrid.Cols["Belegdatum"];
			colListeRechnung = listGrid.Cols["Rechnung"];
			colListeZahlung = listGrid.Cols["Zahlung"];
			colListeOffen = listGrid.Cols["Offen"];

			int sum = colListeTree.Index + colListeSelected.Index + colListeKontoBeleg.Index + colListeBelegdatum.Index + colListeRechnung.Index + colListeZahlung.Index + colListeOffen.Index;

			this.management = management;
			this.mahnParameter = mahnParameter;

			this.stichtag = management.Stichtag;
			this.useRechAnschriftChk.Checked = mahnParameter.SaldenbestaetigungRechnungsanschrift;
			this.inklKreditorenChk.Checked = mahnParameter.SaldenbestaetigungKreditoren;
			// Assigns false to SaldenbestaetigungMit0 and uses that false for the check box as
			// well; the check box is then hidden, so this form always loads without that option.
			// Any CheckedChanged raised here calls LoadOpos, which returns because canLoadOpos is
			// still false.
			this.inklAusgeglichenChk.Checked = (mahnParameter.SaldenbestaetigungMit0 = false);
			this.inklAusgeglichenChk.Visible = false;

			// The timer is stopped here so that no filter rebuild is pending when the form is
			// shown.
			this.filterTimer.Stop();
		}

		/// <summary>
		/// Adds OnPropertyChanged bindings from each filter text box to the matching
		/// SaldenFilterSettings property, so every keystroke updates the filter object.
		/// </summary>
		private void CreateBindings() {
			filterBindingSource.DataSource = typeof(SaldenFilterSettings);

			((System.ComponentModel.ISupportInitialize)this.filterBindingSource).BeginInit();

			this.filterSelektionTxt.DataBindings.Add("Text", this.filterBindingSource, "Selektion", false, DataSourceUpdateMode.OnPropertyChanged);
			this.filterVonKontoTxt.DataBindings.Add("Text", this.filterBindingSource, "VonKonto", false, DataSourceUpdateMode.OnPropertyChanged);
			this.filterBisKontoTxt.DataBindings.Add("Text", this.filterBindingSource, "BisKonto", false, DataSourceUpdateMode.OnPropertyChanged);
			this.filterVonBelegTxt.DataBindings.Add("Text", this.filterBindingSource, "VonBelegNr", false, DataSourceUpdateMode.OnPropertyChanged);
			this.filterBisBelegTxt.DataBindings.Add("Text", this.filterBindingSource, "BisBelegNr", false, DataSourceUpdateMode.OnPropertyChanged);

			((System.ComponentModel.ISupportInitialize)this.filterBindingSource).EndInit();
		}

		/// <summary>
		/// Called from Dispose to detach the text boxes from filterBindingSource.
		/// </summary>
		private void RemoveBindings() {
			this.filterSelektionTxt.DataBindings.Clear();
			this.filterVonKontoTxt.DataBindings.Clear();
			this.filterBisKontoTxt.DataBindings.Clear();
			this.filterVonBelegTxt.DataBindings.Clear();
			this.filterBisBelegTxt.DataBindings.Clear();
		}

		protected override void OnShown(EventArgs e) {
			base.OnShown(e);

			// Paints the form before the possibly slow load below runs under the wait cursor.
			this.Refresh();

			try {
				this.Cursor = Cursors.WaitCursor;

				SetFormText();
				List<ReweVorlagen> briefVorlagen = new List<ReweVorlagen>(this.management.LoadMahnbriefVorlagenMandant().Values);
				briefVorlagen = briefVorlagen.OrderBy(x => x.Bezeichnung, StringComparer.OrdinalIgnoreCase).ToList();

				// Read before DataSource is assigned, because assigning it can select the first
				// template and vorlageCb_SelectedIndexChanged would then overwrite
				// SaldenbestaetigungBriefId.
				long id = this.mahnParameter.SaldenbestaetigungBriefId;

				this.vorlageCb.DataSource = briefVorlagen;
				this.vorlageCb.ValueMember = "Id";
				this.vorlageCb.DisplayMember = "Bezeichnung";
				this.vorlageCb.SelectedValue = id;

				this.stichtagTxt.Text = this.stichtag.ToString("dd.MM.yyyy");

				// Loading is enabled only now, once the date and template are in place.
				this.canLoadOpos = true;

				LoadOpos();
			}
			catch (Exception ex) {
				// Any failure during the first load shows the error and closes the form instead of
				// leaving it half filled.
				ExceptionHandler.Show(this, ex);
				this.Close();
			}
			finally {
				this.Cursor = Cursors.Default;
			}
		}

		private void SetFormText() {
			this.Text = string.Format("Saldenbestätigung zum Stichtag {0}", this.stichtag.ToString("dd.MM.yyyy"));
		}

		/// <summary>
		/// Reloads opose from management for Debitor accounts, plus Kreditor accounts when
		/// SaldenbestaetigungKreditoren is set, then rebuilds the grid. The cursor is only changed
		/// if it is not already the wait cursor, so a caller such as OnShown keeps control of it.
		/// </summary>
		private void LoadOpos() {
			if(!this.canLoadOpos)
				return;

			Cursor oldCursor = this.Cursor;
			if(oldCursor != Cursors.WaitCursor)
				this.Cursor = Cursors.WaitCursor;
			try {
				opose.Clear();

				KontenTypen[] kontenTypen = new KontenTypen[] { KontenTypen.Debitor };
				if(this.mahnParameter.SaldenbestaetigungKreditoren) {
					kontenTypen = new KontenTypen[] { KontenTypen.Debitor, KontenTypen.Kreditor };
				}

				foreach(KontenTypen kontenTyp in kontenTypen) {
					// The last argument is the negation of SaldenbestaetigungMit0 and is passed
					// through to management; the third argument is null here, whereas printing
					// passes a Belegnummer map per account.
					List<OposKontoSum> opos = new List<OposKontoSum>(management.LoadOposeByKontenIds(kontenTyp, this.stichtag, null, !mahnParameter.SaldenbestaetigungMit0).Values);
					// Drops every account whose Rest values sum to exactly zero; for example Rest
					// values of 50 and -50 sum to 0 and the account disappears, while 50 and -20
					// leave 30 and keep it.
					opos.RemoveAll(x => x.Belege.Values.Sum(y => y.Rest) == 0);

					TextNumberComparable textNumberConverter;

					Dictionary<string, TextNumberComparable> nrsComparer = new Dictionary<string, TextNumberComparable>(StringComparer.OrdinalIgnoreCase);

					// Sorts accounts by Kontonummer with TextNumberComparable, caching one
					// comparable per number (case-insensitive) so each number is parsed once per
					// load; equal numbers fall back to KontoId so the order is stable between
					// loads.
					opos.Sort(delegate(OposKontoSum x, OposKontoSum y) {
						if(!nrsComparer.TryGetValue(x.Kontonummer, out textNumberConverter)) {
							textNumberConverter = new TextNumberComparable(x.Kontonummer, true);
							nrsComparer.Add(x.Kontonummer, textNumberConverter);
						}

						TextNumberComparable kontoNrConverter;
						if(!nrsComparer.TryGetValue(y.Kontonummer, out kontoNrConverter)) {
							kontoNrConverter = new TextNumberComparable(y.Kontonummer, true);
							nrsComparer.Add(y.Kontonummer, kontoNrConverter);
						}

						int retval = textNumberConverter.CompareTo(kontoNrConverter);
						if(retval == 0) {
							return x.KontoId.CompareTo(y.KontoId);
						}

						return retval;
					});



					opose.Add(kontenTyp, opos);
				}

				DisplayOpos();
			}
			finally {
				if(this.Cursor != oldCursor)
					this.Cursor = oldCursor;
			}
		}

		/// <summary>
		/// Clears listGrid and rebuilds it from opose as a tree: level 0 per account type, level 1
		/// per account, level 2 per Beleg. Redraw is switched off during the rebuild and both
		/// Redraw and the cursor are restored in finally, even when building fails.
		/// </summary>
		private void DisplayOpos() {
			Cursor oldCursor = this.Cursor;
			if(oldCursor != Cursors.WaitCursor)
				this.Cursor = Cursors.WaitCursor;
			bool listGridRedraw = listGrid.Redraw;
			if(listGrid.Redraw)
				listGrid.Redraw = false;
			try {
				// Truncates the grid to its fixed header rows before any rows are added.
				listGrid.Rows.Count = listGrid.Rows.Fixed;
				foreach(var kontenTyp in opose.Keys) {
					Row r = listGrid.Rows.Add();
					r.IsNode = true;
					r.Node.Level = 0;
					r.AllowEditing = false;
					r.Height = 30;

					switch(kontenTyp) {
						case KontenTypen.Debitor:
							r.Style = styleListeDebitorenTitle;
							break;
						case KontenTypen.Kreditor:
							r.Style = styleListeKreditorenTitle;
							break;
						default:
							r.Style = listGrid.Styles.Normal;
							break;
					}

					r[this.colListeSelected.Index] = null;
					switch(kontenTyp) {
						case KontenTypen.Sachkonto:
							r[this.colListeKontoBeleg.Index] = "Sachkonten";
							break;
						case KontenTypen.Debitor:
							r[this.colListeKontoBeleg.Index] = "Debitoren";
							break;
						case KontenTypen.Kreditor:
							r[this.colListeKontoBeleg.Index] = "Kreditoren";
							break;
					}

					r[this.colListeBelegdatum.Index] = null;
					// The type row starts at zero in the three amount columns; each account added
					// below adds its sums to it, so the type row shows the totals of all accounts
					// that passed the filter.
					r[this.colListeRechnung.Index] = 0.0m;
					r[this.colListeZahlung.Index] = 0.0m;
					r[this.colListeOffen.Index] = 0.0m;

					// Copy of the cached list, so sorting by Bezeichnung never changes the number
					// order held in opose; unchecking sortByBezeichnungChk therefore restores the
					// order from LoadOpos.
					List<OposKontoSum> opos = new List<OposKontoSum>(this.opose[kontenTyp]);

					if(this.sortByBezeichnungChk.Checked) {
						TextNumberComparable textNumberConverter;

						Dictionary<string, TextNumberComparable> nrsComparer = new Dictionary<string, TextNumberComparable>(StringComparer.OrdinalIgnoreCase);
						// Compares Kontobezeichnung first and falls back to Kontonummer only on a
						// tie, both through TextNumberComparable with a shared cache of parsed
						// values.
						opos.Sort(delegate(OposKontoSum x, OposKontoSum y) {
							int retval = 0;
							foreach(KeyValuePair<string, string> pair in new KeyValuePair<string, string>[] {
								new KeyValuePair<string, string>(x.Kontobezeichnung, y.Kontobezeichnung),
								new KeyValuePair<string, string>(x.Kontonummer, y.Kontonummer)
							}) {
								if(!nrsComparer.TryGetValue(pair.Key, out textNumberConverter)) {
									textNumberConverter = new TextNumberComparable(pair.Key, true);
									nrsComparer.Add(pair.Key, textNumberConverter);
								}

								TextNumberComparable kontoNrConverter;
								if(!nrsComparer.TryGetValue(pair.Value, out kontoNrConverter)) {
									kontoNrConverter = new TextNumberComparable(pair.Value, true);
									nrsComparer.Add(pair.Value, kontoNrConverter);
								}

								retval = textNumberConverter.CompareTo(kontoNrConverter);
								if(retval != 0)
									return retval;
							}

							return retval;
						});
					}

					foreach(OposKontoSum r_osd in opos) {
						// The filter is applied per account, so an account with no matching Beleg
						// gets no row at all.
						List<OposKontoSumBeleg> belegeList = CreateDisplayList(filter, r_osd.Belege.Values);

						if(belegeList.Count == 0)
							continue;

						Row r_beleg = listGrid.Rows.Add();
						r_beleg.IsNode = true;
						r_beleg.Node.Level = 1;
						r_beleg.AllowEditing = true;
						// UserData carries the OposKontoSum; listGrid_AfterEdit and
						// SelectDeselectAll tell account rows from Beleg rows by this type.
						r_beleg.UserData = r_osd;
						r_beleg[colListeSelected.Index] = false;
						r_beleg[colListeKontoBeleg.Index] = r_osd.Kontonummer + " - " + r_osd.Kontobezeichnung;
						r_beleg[colListeBelegdatum.Index] = null;
						decimal rechnungKonto = belegeList.Sum(x => x.Rechnung);
						r_beleg[colListeRechnung.Index] = rechnungKonto;

						// Example: two accounts with offen 100 and -30 leave the type row at 70,
						// and the same happens for the Rechnung and Zahlung columns.
						r[colListeRechnung.Index] = (decimal)r[colListeRechnung.Index] + rechnungKonto;

						decimal zahlungKonto = belegeList.Sum(x => x.Zahlung);
						r_beleg[colListeZahlung.Index] = zahlungKonto;
						r[colListeZahlung.Index] = (decimal)r[colListeZahlung.Index] + zahlungKonto;

						decimal offenKonto = belegeList.Sum(x => x.Rest);
						r_beleg[colListeOffen.Index] = offenKonto;
						r[colListeOffen.Index] = (decimal)r[colListeOffen.Index] + offenKonto;

						switch(kontenTyp) {
							case KontenTypen.Debitor:
								// Account rows use the bold title styles, in red when the
								// account's filtered open sum is negative.
								r_beleg.Style = offenKonto < 0 ? styleListeDebitorenTitleNegativ : styleListeDebitorenTitle;
								break;
							case KontenTypen.Kreditor:
								r_beleg.Style = offenKonto < 0 ? styleListeKreditorenTitleNegativ : styleListeKreditorenTitle;
								break;
							default:
								r_beleg.Style = listGrid.Styles.Normal;
								break;
						}

						// Belege are ordered ordinally by Belegnummer for display only; the
						// filtering in CreateDisplayList has already run on the unsorted order.
						belegeList.Sort(delegate(OposKontoSumBeleg x, OposKontoSumBeleg y) {
							return string.CompareOrdinal(x.Belegnummer, y.Belegnummer);
						});

						foreach(OposKontoSumBeleg r_belegitem in belegeList) {
							Row r_posten = listGrid.Rows.Add();
							r_posten.IsNode = true;
							r_posten.Node.Level = 2;
							r_posten.AllowEditing = true;
							r_posten.UserData = r_belegitem;
							r_posten[colListeSelected.Index] = false;
							r_posten[colListeKontoBeleg.Index] = r_belegitem.Belegnummer;
							// A date not later than the OLE automation base date is treated as
							// missing and left blank.
							r_posten[colListeBelegdatum.Index] = r_belegitem.Belegdatum > DateTime.FromOADate(0) ? r_belegitem.Belegdatum.ToString("dd.MM.yyyy") : string.Empty;
							r_posten[colListeRechnung.Index] = r_belegitem.Rechnung;
							r_posten[colListeZahlung.Index] = r_belegitem.Zahlung;
							r_posten[colListeOffen.Index] = r_belegitem.Rest;

							switch(kontenTyp) {
								case KontenTypen.Debitor:
									r_posten.Style = r_belegitem.Rest < 0 ? styleListeDebitorenValueNegativ : styleListeDebitorenValue;
									break;
								case KontenTypen.Kreditor:
									r_posten.Style = r_belegitem.Rest < 0 ? styleListeKreditorenValueNegativ : styleListeKreditorenValue;
									break;
								default:
									r_posten.Style = listGrid.Styles.Normal;
									break;
							}
						}

						// Accounts start collapsed; the Beleg rows are still in listGrid.Rows, so
						// GetBelegeInView and SelectDeselectAll reach them while collapsed.
						r_beleg.Node.Collapsed = true;
					}
				}
			}
			finally {
				if(listGridRedraw != listGrid.Redraw)
					listGrid.Redraw = listGridRedraw;
				if(this.Cursor != oldCursor)
					this.Cursor = oldCursor;
			}
		}

		/// <summary>
		/// Returns a new list with the Belege that pass all filter fields; empty fields are
		/// ignored. The patterns come from ReweRegex.GetSearchRegexPattern and are matched ignoring
		/// case.
		/// </summary>
		private static List<OposKontoSumBeleg> CreateDisplayList(SaldenFilterSettings filter, IEnumerable<OposKontoSumBeleg> belegeList) {
			List<OposKontoSumBeleg> displayList = new List<OposKontoSumBeleg>(belegeList);

			TextNumberComparable kontonummerOhneOra;

			Dictionary<string, TextNumberComparable> kontoNrsComparer = new Dictionary<string, TextNumberComparable>(StringComparer.OrdinalIgnoreCase);

			Regex regexSelection = null;
			Regex regexVonBelegNr = null;
			Regex regexBisBelegNr = null;

			// A pattern that fails to build leaves its regex null, so that filter field is ignored
			// instead of throwing while the user is still typing.
			try {
				regexSelection = !string.IsNullOrEmpty(filter.Selektion) ? new Regex(ReweRegex.GetSearchRegexPattern(filter.Selektion), RegexOptions.IgnoreCase) : null;
			}
			catch {
				regexSelection = null;
			}

			try {
				regexVonBelegNr = !string.IsNullOrEmpty(filter.VonBelegNr) ? new Regex(ReweRegex.GetSearchRegexPattern(filter.VonBelegNr), RegexOptions.IgnoreCase) : null;
			}
			catch {
				regexVonBelegNr = null;
			}

			try {
				regexBisBelegNr = !string.IsNullOrEmpty(filter.BisBelegNr) ? new Regex(ReweRegex.GetSearchRegexPattern(filter.BisBelegNr), RegexOptions.IgnoreCase) : null;
			}
			catch {
				regexBisBelegNr = null;
			}

			// When both Belegnummer fields are usable they form a range, handled after RemoveAll
			// below; with only one of them, each Beleg must match that one pattern.
			bool searchVonBisBeleg = regexVonBelegNr != null && regexBisBelegNr != null;


			displayList.RemoveAll(x => {
				if(!string.IsNullOrEmpty(filter.VonKonto)) {

					if(!kontoNrsComparer.TryGetValue(filter.VonKonto, out kontonummerOhneOra)) {
						kontonummerOhneOra = new TextNumberComparable(filter.VonKonto, true);
						kontoNrsComparer.Add(filter.VonKonto, kontonummerOhneOra);
					}

					// A bound whose text parses to the number 0 is ignored, so entering 0 means no
					// lower bound; any other value drops accounts that compare below it.
					if(!kontonummerOhneOra.Number.HasValue || kontonummerOhneOra.Number != 0) {
						TextNumberComparable kontoNrOhneOra;
						if(!kontoNrsComparer.TryGetValue(x.OposKonto.Kontonummer, out kontoNrOhneOra)) {
							kontoNrOhneOra = new TextNumberComparable(x.OposKonto.Kontonummer, true);
							kontoNrsComparer.Add(x.OposKonto.Kontonummer, kontoNrOhneOra);
						}

						if(kontoNrOhneOra.CompareTo(kontonummerOhneOra) < 0)
							return true;
					}
				}

				if(!string.IsNullOrEmpty(filter.BisKonto)) {
					if(!kontoNrsComparer.TryGetValue(filter.BisKonto, out kontonummerOhneOra)) {
						kontonummerOhneOra = new TextNumberComparable(filter.BisKonto, true);
						kontoNrsComparer.Add(filter.BisKonto, kontonummerOhneOra);
					}

					// Same rule for the upper bound: 0 means no limit, otherwise accounts that
					// compare above it are dropped.
					if(!kontonummerOhneOra.Number.HasValue || kontonummerOhneOra.Number != 0) {
						TextNumberComparable kontoNrOhneOra;
						if(!kontoNrsComparer.TryGetValue(x.OposKonto.Kontonummer, out kontoNrOhneOra)) {
							kontoNrOhneOra = new TextNumberComparable(x.OposKonto.Kontonummer, true);
							kontoNrsComparer.Add(x.OposKonto.Kontonummer, kontoNrOhneOra);
						}

						if(kontoNrOhneOra.CompareTo(kontonummerOhneOra) > 0)
							return true;
					}
				}

				if(!searchVonBisBeleg && regexVonBelegNr != null) {
					if(string.IsNullOrEmpty(x.Belegnummer))
						return true;
					if(!regexVonBelegNr.IsMatch(x.Belegnummer))
						return true;
				}

				if(!searchVonBisBeleg && regexBisBelegNr != null) {
					if(string.IsNullOrEmpty(x.Belegnummer))
						return true;
					if(!regexBisBelegNr.IsMatch(x.Belegnummer))
						return true;
				}

				// The selection pattern is matched against the account's KontoSelektion; an
				// account without one is dropped whenever a selection is entered.
				if(regexSelection != null) {
					if(string.IsNullOrEmpty(x.OposKonto.KontoSelektion))
						return true;
					if(!regexSelection.IsMatch(x.OposKonto.KontoSelektion))
						return true;
				}

				return false;
			});

			// Range over positions in the input order: everything before the first Beleg matching
			// Von is dropped unless it matches Bis, and everything after the last Beleg matching
			// Bis is dropped. Example: A1, B1, C1, D1 with Von matching B1 and Bis matching C1
			// keeps B1 and C1.
			if(searchVonBisBeleg) {
				if(searchVonBisBeleg && regexVonBelegNr != null) {
					int idxVonBeleg = displayList.FindIndex(x => regexVonBelegNr.IsMatch(x.Belegnummer));
					if(idxVonBeleg > 0) {
						foreach(OposKontoSumBeleg remItem in displayList.GetRange(0, idxVonBeleg)) {
							if(!regexBisBelegNr.IsMatch(remItem.Belegnummer))
								displayList.Remove(remItem);
						}
					}
					else if(idxVonBeleg == -1) {
						// No Beleg matches Von, so only those matching Bis are kept.
						foreach(OposKontoSumBeleg remItem in new List<OposKontoSumBeleg>(displayList)) {
							if(!regexBisBelegNr.IsMatch(remItem.Belegnummer))
								displayList.Remove(remItem);
						}
					}
				}

				if(searchVonBisBeleg && regexBisBelegNr != null) {
					int idxBisBeleg = displayList.FindLastIndex(x => regexBisBelegNr.IsMatch(x.Belegnummer));
					if(idxBisBeleg >= 0 && idxBisBeleg < displayList.Count - 1) {
						foreach(OposKontoSumBeleg remItem in displayList.GetRange(idxBisBeleg + 1, displayList.Count - idxBisBeleg - 1)) {
							displayList.Remove(remItem);
						}
					}
					else if(idxBisBeleg == -1) {
						// No Beleg matches Bis, so only those matching Von are kept.
						foreach(OposKontoSumBeleg remItem in new List<OposKontoSumBeleg>(displayList)) {
							if(!regexVonBelegNr.IsMatch(remItem.Belegnummer))
								displayList.Remove(remItem);
						}
					}
				}
			}

			return displayList;
		}
		/// <summary>
		/// Returns the Belege behind level-2 rows, optionally only those whose check box is
		/// checked; collapsed rows count too.
		/// </summary>
		private List<OposKontoSumBeleg> GetBelegeInView(bool onlySelected) {

			return listGrid.Rows.OfType<Row>()
				.Where(r => r.UserData is OposKontoSumBeleg && (onlySelected ? listGrid.GetCellCheck(r.Index, colListeSelected.Index) == CheckEnum.Checked : true))
				.Select(r => (OposKontoSumBeleg)r.UserData)
				.ToList();
		}

		private void vorlageCb_SelectionChangeCommitted(object sender, EventArgs e) {
			// Moves focus to the next control and then back to the combo box once a choice is
			// committed.
			this.ProcessTabKey(true);
			((Control)sender).Focus();
		}

		private void vorlageCb_SelectedIndexChanged(object sender, EventArgs e) {
			// mahnParameter is null after Dispose has cleared it.
			if(this.mahnParameter == null) {
				return;
			}

			// Stores the chosen template Id in the shared parameters, or 0 when nothing is
			// selected.
			this.mahnParameter.SaldenbestaetigungBriefId = ((this.vorlageCb.SelectedItem as ReweVorlagen)?.Id ?? 0);
		}

		private void stichtagTxt_Enter(object sender, EventArgs e) {
			this.stichtagTxt.SelectAll();
		}

		private void stichtagTxt_Leave(object sender, EventArgs e) {
			// Accepts the formats listed, with or without dots and with two- or four-digit years,
			// using the current culture because the provider is null. Unparseable text is replaced
			// by the last valid date, so stichtag is never left invalid.
			if(!DateTime.TryParseExact(this.stichtagTxt.Text,
				new string[] { "ddMMyy", "ddMMyyyy", "dd.MM.yyyy", "dd.MM.yy" },
				null, System.Globalization.DateTimeStyles.None, out DateTime stichtag)) {

				this.stichtagTxt.Text = this.stichtag.ToString("dd.MM.yyyy");
				return;
			}

			this.stichtagTxt.Text = stichtag.ToString("dd.MM.yyyy");

			// Only a change of the calendar day updates the title and reloads.
			if(stichtag.Date != this.stichtag.Date) {
				this.stichtag = stichtag;
				SetFormText();
				LoadOpos();
			}
		}

		private void stichtagTxt_KeyDown(object sender, KeyEventArgs e) {
			if(e.KeyCode == Keys.Return) {
				this.ProcessTabKey(true);
			}
		}

		/// <summary>
		/// Sets check states on editable rows; type rows have AllowEditing false and are skipped.
		/// With null ids every account and Beleg row gets the check; with a list, Beleg rows whose
		/// OposBelegId is listed get it and an account row gets it only if all its Belege,
		/// including filtered ones, are listed. When checking, all other rows are unchecked.
		/// </summary>
		private void SelectDeselectAll(CheckEnum check, List<long> oposBelegIds) {
			if(this.colListeSelected == null)
				return;

			bool oldignoreAfterEditCellCheck = ignoreAfterEditCellCheck;
			bool listGridRedraw = listGrid.Redraw;

			// Suppresses listGrid_AfterEdit propagation while many cells change; the previous
			// value is restored in finally.
			ignoreAfterEditCellCheck = true;

			if(listGrid.Redraw)
				listGrid.Redraw = false;

			try {
				foreach(Row r in listGrid.Rows) {
					if(!r.AllowEditing)
						continue;

					OposKontoSumBeleg opose_beleg = r.UserData as OposKontoSumBeleg;
					if(opose_beleg != null) {
						// An empty list fails the Count check, so with Checked every row is
						// unchecked and with Unchecked nothing changes.
						if(oposBelegIds == null || (oposBelegIds.Count > 0 && oposBelegIds.Contains(opose_beleg.OposBelegId))) {
							listGrid.SetCellCheck(r.Index, colListeSelected.Index, check);
						}
						else if(check == CheckEnum.Checked) {
							listGrid.SetCellCheck(r.Index, colListeSelected.Index, CheckEnum.Unchecked);
						}
					}
					else {
						OposKontoSum opose_konto = r.UserData as OposKontoSum;
						if(opose_konto != null) {
							if(oposBelegIds == null || (oposBelegIds.Count > 0 && opose_konto.Belege.Values.All(x => oposBelegIds.Contains(x.OposBelegId)))) {
								listGrid.SetCellCheck(r.Index, colListeSelected.Index, check);
							}
							else if(check == CheckEnum.Checked) {
								listGrid.SetCellCheck(r.Index, colListeSelected.Index, CheckEnum.Unchecked);
							}
						}
					}
				}
			}
			finally {
				this.ignoreAfterEditCellCheck = oldignoreAfterEditCellCheck;

				if(listGrid.Redraw != listGridRedraw) {
					listGrid.Redraw = listGridRedraw;
					listGrid.Invalidate();
				}
			}
		}

		private void filter_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			// Stop then Start restarts the 500 ms interval, so the grid is rebuilt once typing has
			// paused for that long.
			this.filterTimer.Stop();
			this.filterTimer.Start();
		}

		private void filterTimer_Tick(object sender, EventArgs e) {
			// Stopped first so the rebuild runs once per pause; it uses the cached opose only and
			// does not reload.
			this.filterTimer.Stop();
			DisplayOpos();
		}

		private void useRechAnschriftChk_CheckedChanged(object sender, EventArgs e) {
			this.mahnParameter.SaldenbestaetigungRechnungsanschrift = this.useRechAnschriftChk.Checked;
		}

		private void inklKreditorenChk_CheckedChanged(object sender, EventArgs e) {
			// Reload is needed because the Kreditor list is fetched by LoadOpos, not filtered out
			// of the cache.
			this.mahnParameter.SaldenbestaetigungKreditoren = this.inklKreditorenChk.Checked;
			LoadOpos();
		}

		private void inklAusgeglichenChk_CheckedChanged(object sender, EventArgs e) {
			this.mahnParameter.SaldenbestaetigungMit0 = this.inklAusgeglichenChk.Checked;
			LoadOpos();
		}

		private void allSelBn_Click(object sender, EventArgs e) {
			SelectDeselectAll(CheckEnum.Checked, null);
		}

		private void allDeselBn_Click(object sender, EventArgs e) {
			SelectDeselectAll(CheckEnum.Unchecked, null);
		}

		private void saveSelectionBn_Click(object sender, EventArgs e) {
			try {
				if(this.management == null)
					return;

				List<OposKontoSumBeleg> belegeInView = GetBelegeInView(onlySelected: true);

				// Saves the distinct OposBelegIds of the checked Beleg rows in the grid, so Belege
				// hidden by the current filter are not saved.
				this.management.SaveMahnungSelection(belegeInView.Select(x => x.OposBelegId).Distinct().ToList(), isSaldoBestaetigung: true);
			}
			catch(Exception exception) {
				ClientExceptionHelper.ShowError(this, exception);
			}
		}

		private void loadSelectionBn_Click(object sender, EventArgs e) {
			try {
				if(this.management == null)
					return;

				GetBelegeInView(onlySelected: true);

				// An empty saved selection unchecks everything; otherwise exactly the saved Belege
				// and fully covered accounts are checked.
				List<long> oposBelegIds = this.management.LoadMahnungSelection(isSaldoBestaetigung: true);

				if(oposBelegIds.Count == 0)
					SelectDeselectAll(CheckEnum.Unchecked, null);
				else
					SelectDeselectAll(CheckEnum.Checked, oposBelegIds);
			}
			catch(Exception exception) {
				ClientExceptionHelper.ShowError(this, exception);
			}
		}

		private void printBriefMultiStripBn_Click(object sender, EventArgs e) {
			// Only checked Beleg rows count; a checked account row contributes nothing unless its
			// Beleg rows are checked too.
			List<OposKontoSumBeleg> belegeSelected = GetBelegeInView(onlySelected: true);

			bool anyNotSelected = belegeSelected.Count == 0;

			if(!anyNotSelected) {
				Cursor oldCursor = this.Cursor;
				if(oldCursor != Cursors.WaitCursor)
					this.Cursor = Cursors.WaitCursor;
				try {
					// Groups the checked Belegnummern by KontoId so management can reload just
					// those Belege for the current stichtag.
					Dictionary<long, List<string>> belegNrsPerKonto = new Dictionary<long, List<string>>();
					foreach(var r_beleg in belegeSelected) {
						List<string> belegNrs;
						if(!belegNrsPerKonto.TryGetValue(r_beleg.OposKonto.KontoId, out belegNrs)) {
							belegNrs = new List<string>();
							belegNrsPerKonto.Add(r_beleg.OposKonto.KontoId, belegNrs);
						}
						belegNrs.Add(r_beleg.Belegnummer);
					}

					belegeSelected = new List<OposKontoSumBeleg>();

					// The account type is null here, so both Debitor and Kreditor Belege in the
					// map are loaded, and the reloaded objects replace the grid's ones before
					// printing.
					foreach(var r_konto in this.management.LoadOposeByKontenIds(null, this.stichtag, belegNrsPerKonto, false).Values) {
						belegeSelected.AddRange(r_konto.Belege.Values);
					}
				}
				finally {
					if(this.Cursor != oldCursor)
						this.Cursor = oldCursor;
				}
			}

			// Reached both when nothing was checked and when the reload returned no Belege.
			if(belegeSelected.Count == 0) {
				MessageBox.Show(this, "Sie haben keinen Beleg ausgewählt.", "Keinen Beleg ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			using(SaldenbriefPrintMultiForm frm = new SaldenbriefPrintMultiForm(this.management, this.mahnParameter, belegeSelected, this.stichtag)) {
				frm.ShowDialog(this);
			}
		}

		private void txts_KeyPress(object sender, KeyPressEventArgs e) {
			// Enter moves to the next control like Tab and is marked handled so the text box does
			// not process the carriage return itself.
			if(e.KeyChar == '\r') {
				this.ProcessTabKey(true);
				e.Handled = true;
			}
		}

		private void sortByBezeichnungChk_CheckedChanged(object sender, EventArgs e) {
			// Only re-sorts the display from the cache; no reload.
			DisplayOpos();
		}

		/// <summary>
		/// Keeps account and Beleg checks consistent after the user edits the Selected column.
		/// Checking an account row copies its state to the Beleg rows below it; changing a Beleg
		/// row sets the account row to that state only when all its Beleg rows agree, otherwise to
		/// Unchecked.
		/// </summary>
		private void listGrid_AfterEdit(object sender, RowColEventArgs e) {
			if(this.colListeSelected == null)
				return;

			if(e.Row < 0)
				return;

			bool oldignoreAfterEditCellCheck = ignoreAfterEditCellCheck;
			bool listGridRedraw = listGrid.Redraw;

			try {
				if(e.Col == colListeSelected.Index) {
					if(ignoreAfterEditCellCheck)
						return;
					ignoreAfterEditCellCheck = true;

					if(listGrid.Redraw)
						listGrid.Redraw = false;

					OposKontoSum opose_konto;
					OposKontoSumBeleg opose_beleg;

					opose_konto = listGrid.Rows[e.Row].UserData as OposKontoSum;
					opose_beleg = listGrid.Rows[e.Row].UserData as OposKontoSumBeleg;

					if(opose_konto != null) {
						CheckEnum newCheckState = listGrid.GetCellCheck(e.Row, e.Col);
						// Any state other than Checked is treated as Unchecked for the Beleg rows.
						newCheckState = newCheckState == CheckEnum.Checked ? newCheckState : CheckEnum.Unchecked;

						// Walks down until a row that is not a Beleg row or a Beleg of another
						// account is reached.
						for(int i = e.Row + 1; i < listGrid.Rows.Count; i++) {
							OposKontoSumBeleg r_beleg = listGrid.Rows[i].UserData as OposKontoSumBeleg;
							if(r_beleg == null)
								break;

							if(r_beleg.OposKonto != opose_konto)
								return;

							listGrid.SetCellCheck(i, e.Col, newCheckState);
						}
					}
					else if(opose_beleg != null) {
						int idx_konto = -1;
						CheckEnum newCheckState = listGrid.GetCellCheck(e.Row, e.Col);
						// Walks up to the account row, comparing each Beleg row passed with the
						// edited state; any difference turns the result to None.
						for(int i = e.Row; i >= 0; i--) {
							if(listGrid.Rows[i].UserData == opose_beleg.OposKonto) {
								idx_konto = i;
								break;
							}
							else if(newCheckState != CheckEnum.None) {
								if(newCheckState != listGrid.GetCellCheck(i, e.Col))
									newCheckState = CheckEnum.None;
							}
						}

						if(newCheckState != CheckEnum.None) {
							// Then checks the edited row and the Beleg rows below it for the same
							// account. Example: three Belege with two checked give None, and the
							// account row is unchecked; all three checked give Checked.
							for(int i = e.Row; i < listGrid.Rows.Count; i++) {
								OposKontoSumBeleg r_beleg = listGrid.Rows[i].UserData as OposKontoSumBeleg;
								if(r_beleg == null)
									break;

								if(r_beleg.OposKonto != opose_beleg.OposKonto)
									break;

								if(newCheckState != listGrid.GetCellCheck(i, e.Col)) {
									newCheckState = CheckEnum.None;
									break;
								}
							}
						}

						if(idx_konto > -1) {
							listGrid.SetCellCheck(idx_konto, e.Col, newCheckState == CheckEnum.None ? CheckEnum.Unchecked : newCheckState);
						}
					}
				}
			}
			finally {
				this.ignoreAfterEditCellCheck = oldignoreAfterEditCellCheck;
				if(listGrid.Redraw != listGridRedraw) {
					listGrid.Redraw = listGridRedraw;
					listGrid.Invalidate();
				}
			}
		}

		protected override void Dispose(bool disposing) {
			if(disposing) {
				// References to management and mahnParameter are dropped and the text boxes are
				// unbound before the designer components are disposed.
				this.management = null;
				this.mahnParameter = null;
				RemoveBindings();
			}

			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

/*
 * Extends the booking list grid control with asynchronous, paged loading. Each load reads all
 * filter values on the UI thread. It then starts two parallel background queries, one for a page
 * of regular bookings and one for deleted bookings under narrow conditions, and posts the combined
 * result back to the UI thread through an AsyncOperation. A request that arrives during a load
 * sets a reload flag, so the newest filter state wins, and results for a client, fiscal year, type
 * or kind that has changed since are discarded and reloaded. Scrolling to the last row appends the
 * next page, and a goto request made while busy is replayed after display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Rechnungswesen.UI2;
using System.Diagnostics;
using Vallalia;
using Vallalia.AuswertungenLib;
using DrariRia;
using Vallalia.ApplicationServices;
using C1.Win.C1FlexGrid.Util;
using Vallalia.KontoAuszugManagerLib;
using Vallalia.ServiceModel;
using System.ComponentModel;
using Vallalia.Dms30.Data;
using C1.Win.C1FlexGrid;
using Vallalia.Win32;
using System.Data;
using Vallalia.IO;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Vallalia.Rechnungswesen.UI
{
	[DesignerCategory("code")]
	internal sealed class BuchungenListExControl : BuchungenListControl
	{
		#region Fields

		/// <summary>
		/// Assigned only by the typed Init and cleared on Dispose; while it is null, loads show an
		/// empty list and GoToBuchung defers.
		/// </summary>
		private BuchungManagement management;

		/// <summary>
		/// True from the start of a background load until its result is posted back to the UI
		/// thread; it blocks overlapping loads and scroll-triggered appends.
		/// </summary>
		private bool asyncIsBusy;
		/// <summary>
		/// Set when any load is requested during a running one; the completion callback then drops
		/// its result and starts a fresh full load.
		/// </summary>
		private bool asyncReload;
		/// <summary>
		/// Booking id stored by GoToBuchung while it cannot navigate; a nonzero value is consumed
		/// after the next successful display.
		/// </summary>
		private long asyncGotoBuchungId;
		/// <summary>
		/// Number of regular bookings already shown, and zero when no further page exists. Example:
		/// pages of 2000, 2000 and 500 give 2000, then 4000, then 0.
		/// </summary>
		private long asyncAppendLoadingOffset;
		/// <summary>
		/// Page size for regular bookings; a page shorter than this ends paging.
		/// </summary>
		private readonly long asyncAppendCounter = 2000;

		private BuchungBilanzTypen buchungstyp;
		private BuchungswertKennzeichen buchungsart;

		private Dictionary<long, BuchungGeloeschtSimple> buchGeloescht;

		/// <summary>
		/// While true, LoadAndDisplayAsync returns at once, so filter changes made by base
		/// initialization or programmatic filter setup don't each start a load.
		/// </summary>
		private bool isInitializing;
		#endregion



		#region Constructor

		public BuchungenListExControl()
			: base()
		{
			buchGeloescht = new Dictionary<long, BuchungGeloeschtSimple>();

			// Paging on scroll depends on this handler; see listGrid_AfterScroll.
			ListGrid.AfterScroll += new RangeEventHandler(listGrid_AfterScroll);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gibt an, ob das Laden der Buchungen noch läuft
		/// </summary>
		public bool AsyncIsBusy { get { return this.asyncIsBusy; } }

		internal long AsyncGotoBuchungId { get { return this.asyncGotoBuchungId; } }
		#endregion
		
		#region Public Methods

		/// <summary>
		/// Marked as a compile error so callers must use the overload that also stores the typed
		/// management.
		/// </summary>
		[Obsolete("Überladung mit BuchungManagement verwenden", true)]
		public new void Init(BuchungBaseManagement management)
		{
			base.Init(management);
		}

		public void Init(BuchungManagement management)
		{
			// base.Init may trigger FilterGrid before management is assigned; the flag suppresses
			// that load.
			isInitializing = true;
			base.Init(management);
			isInitializing = false;

			this.management = management;

			if (DokumenteWindowManager != null)
				DokumenteWindowManager.EnableContextMenu = true;
		}


		public void LoadAndDisplayAsync(BuchungBilanzTypen typ, BuchungswertKennzeichen art)
		{
			// Stored before the filter reset so the load and the staleness check in its completion
			// use the new values.
			buchungstyp = typ;
			buchungsart = art;

			// The previous flag is restored rather than cleared, so a call made during Init stays
			// suppressed; the reload from PerformFilterClick is suppressed and the single explicit
			// load follows.
			var oldInit = isInitializing;
			isInitializing = true;
			base.PerformFilterClick();
			isInitializing = oldInit;
			LoadAndDisplayAsync(false);
		}
		
		private void LoadAndDisplayAsync(bool isAppending)
		{
			if (isInitializing)
				return;


			if (isAppending)
			{
				if (!asyncIsBusy)
				{
					ShowLoadingInfo("Buchungen werden nachgeladen...");
				}
			}
			else
			{
				// A full load restarts paging and empties the grid before any query.
				asyncAppendLoadingOffset = 0;

				ClearListe(true);

				// Without a client or fiscal year there is nothing to query, so an empty list is
				// displayed directly.
				if (management == null || management.Wirtschaftsjahr == null)
				{
					Display(DefaultSearchDate, false, new List <BuchungBilanz>(), new Dictionary<long, BuchungGeloeschtSimple>(), false);
					return;
				}
			}

			// Reached by full and append requests alike; both reset paging and turn into one full
			// reload after the running load finishes.
			if (this.asyncIsBusy)
			{
				asyncAppendLoadingOffset = 0;
				this.asyncReload = true;
				return;
			}

			this.asyncIsBusy = true;

			// The operation captures the UI synchronization context so Post runs callbacks on the
			// UI thread.
			AsyncOperation _ao = AsyncOperationManager.CreateOperation(null);

			bool append = isAppending;

			// Filter state is copied into locals here so the background tasks don't read control
			// properties; the page offset is read later from the field inside the task.
			long mandId = management.Mandant.Id;
			long wjId = management.Wirtschaftsjahr.Id;
			var fibuService = this.management.FibuService;

			var buchTyp = buchungstyp;
			var buchArt = buchungsart;
			var beginn = FilterDatumVon;
			var ende = FilterDatumBis;
			long nummerVon = FilterNummerVon;
			long nummerBis = FilterNummerBis;
			long stsId = FilterStsId;
			long kostenstelleId = FilterKostenstelleId;
			long kostentraegerId = FilterKostentraegerId;
			var orderBy = FilterOrderBy;
			var orderbyDescending = FilterOrderByDescending;
			var quellen = FilterQuellen;
			var kontenIds = new List<long>(FilterKonten);
			bool nurKorrigiert = FilterOnlyKorrigiert;
			bool nurGeloescht = FilterOnlyDeleted;
			bool kontenDirectKontoGKonto = FilterDirectKontoGKonto;
			bool filterUStIsActive = this.FilterUStIsUseable;

			string uStId = FilterUStId;
			bool? uStVAKorrekturen = FilterUStVAKorrekturen;
			int uStVAKorrekturenZeitraum = FilterUStVAKorrekturenZeitraum;
			bool? uStVAKorrekturenStatusOriginal = FilterUStVAKorrekturenStatusOriginal;
			int uStVAMinderungKz = this.FilterUStVAMinderungKz;

			var searchBeleg = FilterSearchBeleg;
			var searchText = FilterSearchText;
			var searchBetragEqual = BooleanDefaultable.Default;
			var searchBetrag = (decimal)0;
			var searchBetragSHKz = SollHabenKennzeichen.Unbekannt;

			var buchSearchDat = FilterBuchungSearchDate;

			// Dates are clamped to the fiscal year. A missing start with a given end, or a start
			// before the year, becomes the year's start; the end is handled the same way. If both
			// dates are unset, they stay unset and the whole-year query is used.
			if ((ende != DateTime.MinValue && beginn == DateTime.MinValue) ||
				(beginn != DateTime.MinValue && beginn < management.Wirtschaftsjahr.Beginndatum))
				beginn = management.Wirtschaftsjahr.Beginndatum;
			if ((beginn != DateTime.MinValue && ende == DateTime.MinValue) ||
				(ende != DateTime.MinValue && ende > management.Wirtschaftsjahr.Endedatum))
				ende = management.Wirtschaftsjahr.Endedatum;


			// Reads the search text as an amount: a leading "<" or ">" sets the comparison to True
			// or False, and a trailing " S" or " H" selects Soll or Haben. With a comma decimal
			// separator, "<1.234,50 H" yields True, Haben and 1234.50, and the text search is
			// cleared.
			if (!string.IsNullOrEmpty(searchText))
			{
				var n = searchText.Trim();
				if (n.StartsWith("<"))
				{
					searchBetragEqual = BooleanDefaultable.True;
					n = n.Remove(0, 1);
				}
				else if (n.StartsWith(">"))
				{
					searchBetragEqual = BooleanDefaultable.False;
					n = n.Remove(0, 1);
				}
				n = n.Trim();
				if (n.EndsWith(" S"))
				{
					searchBetragSHKz = SollHabenKennzeichen.Soll;
					n = n.Remove(n.Length - 2, 2);
				}
				else if (n.EndsWith(" H"))
				{
					searchBetragSHKz = SollHabenKennzeichen.Haben;
					n = n.Remove(n.Length - 2, 2);
				}

				n = n.Trim();
				if (Decimal.TryParse(n, out searchBetrag))
				{
					// Only numbers containing the currency decimal separator count as amounts;
					// "2024" resets the amount to 0 and stays a text search.
					if (searchBetrag != 0 && n.Contains(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator))
					{
						searchText = String.Empty; // Text löschen, da Zahl vorhanden ist
					}
					else
					{
						searchBetrag = 0;
					}
				}
			}

			// JVZ and UMB (reclassification) bookings are always requested together, whichever
			// of the two is selected.
			BuchungswertKennzeichen[] bas = new BuchungswertKennzeichen[] { buchArt };
			if (buchArt == BuchungswertKennzeichen.JVZ)
				bas = new BuchungswertKennzeichen[] { buchArt, BuchungswertKennzeichen.UMB };
			else if (buchArt == BuchungswertKennzeichen.UMB)
				bas = new BuchungswertKennzeichen[] { buchArt, BuchungswertKennzeichen.JVZ };

			// The outer task waits on both queries off the UI thread and then posts the result.
			Task.Factory.StartNew(() =>
			{
				// Task für die Buchungsliste normale Buchungen:
				var taskGetBuchungenList = Task<Dictionary<long, BuchungBilanz>>.Factory.StartNew(() =>
				{
					var resListBuch = new Dictionary<long, BuchungBilanz>();

					// When only deleted bookings are wanted, the regular list stays empty.
					if (!nurGeloescht)
					{
						try
						{
							// The start number takes the upper bound and the end number the lower,
							// matching the descending order; offset and count select the current
							// page.
							var filter = new BuchungListFilter
							{
								LoadUStVAKorrekturZeitraumKorrektur = true,
								LoadVorprogrammKorrekturZaehler = true,
								LoadSondermeldungOSS = true,
								BuchungSearchDate = buchSearchDat,
								ListeBuchungDescending = true,
								ListeBuchungStartNr = nummerBis,
								ListeBuchungEndNr = nummerVon,
								ListeBuchungResultOffset = this.asyncAppendLoadingOffset,
								ListeBuchungResultCount = this.asyncAppendCounter,
								ListeBuchungOrderBy = orderBy,
								ListeBuchungOrderByDescending = orderbyDescending,
								ListeBuchungQuellen = quellen,
								ListeBuchungOnlyWithKorrektur = nurKorrigiert,
								ListeBuchungSearchText = searchText,
								ListeBuchungSearchBeleg = searchBeleg,
								ListeBuchungSearchBetrag = searchBetrag,
								ListeBuchungSearchBetragEqual = searchBetragEqual,
								ListeBuchungSearchBetragSHKz = searchBetragSHKz,
								ListeBuchungSearchDirectKontoGKonto = kontenDirectKontoGKonto,
							};
							// A zero or negative id means no restriction for that dimension.
							if (stsId > 0)
								filter.ListeSteuerschluesselIds = new[] { stsId };
							if (kostenstelleId > 0)
								filter.ListeKostenstellenIds = new[] { kostenstelleId };
							if (kostentraegerId > 0)
								filter.ListeKostentraegerIds = new[] { kostentraegerId };
							if (filterUStIsActive)
							{
								filter.ListeBuchungSearchUStIdNummer = uStId;
								filter.ListeBuchungSearchUStVAKorrekturen = uStVAKorrekturen;
								filter.ListeBuchungSearchUStVAKorrekturenZeitraum = uStVAKorrekturenZeitraum;
								filter.ListeBuchungSearchUStVAKorrekturenStatusOriginal = uStVAKorrekturenStatusOriginal;
								filter.ListeBuchungSearchUStVAMinderungKz = uStVAMinderungKz;
							}

							// A range query is used only when both dates are set; otherwise the
							// whole fiscal year is loaded.
							if (beginn != DateTime.MinValue && ende != DateTime.MinValue)
								resListBuch = fibuService.LoadBuchungenWithDates(mandId, beginn, ende, buchTyp, bas, true, kontenIds, filter);
							else
								resListBuch = fibuService.LoadBuchungenWithWj(mandId, wjId, buchTyp, bas, true, kontenIds, filter);
						}
						catch (Exception ex)
						{
							// The error is shown on the UI thread, and an empty result is returned
							// so display still proceeds.
							Trace.TraceError("Task Liste normale Buchungen: " + ex.Message);
							_ao.Post((oe) => { if (!IsDisposed) ClientExceptionHelper.ShowError(this, ex); }, null);
						}
					}
					return resListBuch;
				});

				// Deleted bookings are skipped if a tax key, cost center, cost unit or voucher
				// filter is set, if the sort is neither Nummer nor Datum, or if a source filter is
				// set. They are also skipped unless only-deleted is on or no account, correction,
				// text, amount, full date range or active USt criterion applies.
				bool dontLoadGeloescht = !((nurGeloescht || ((kontenIds?.Count ?? 0) == 0 && !nurKorrigiert &&
					String.IsNullOrEmpty(searchText) && searchBetrag == 0 &&
					(beginn == DateTime.MinValue || ende == DateTime.MinValue) &&
					(!filterUStIsActive || (String.IsNullOrEmpty(uStId) && !uStVAKorrekturen.HasValue && uStVAKorrekturenZeitraum == 0 && !uStVAKorrekturenStatusOriginal.HasValue && uStVAMinderungKz == 0))))
					&& stsId <= 0 && kostenstelleId <= 0 && kostentraegerId <= 0 && String.IsNullOrEmpty(searchBeleg) &&
					(orderBy == BuchungListeOrderBy.Nummer || orderBy == BuchungListeOrderBy.Datum) &&
					quellen == BuchungListeQuellen.None);

				// Task für die Buchungsliste gelöschte Buchungen:
				var taskGetBuchungenListGeloescht = Task<Dictionary<long, BuchungGeloeschtSimple>>.Factory.StartNew(() =>
				{
					var resListBuchDel = new Dictionary<long, BuchungGeloeschtSimple>();

					// Loaded only for the Bilanz type and on full loads; appends reuse the stored
					// buchGeloescht.
					if (buchTyp == BuchungBilanzTypen.Bilanz && !append && !dontLoadGeloescht)
					{
						try
						{
							var filter = new BuchungListFilter
							{
								BuchungSearchDate = buchSearchDat,
								ListeBuchungDescending = true,
								ListeBuchungStartNr = nummerBis,
								ListeBuchungEndNr = nummerVon,
							};
							resListBuchDel = fibuService.LoadDeletedFibuBuchungenSimple(mandId, wjId, filter);
						}
						catch (Exception ex)
						{
							Trace.TraceError("Task Liste gelöschte Buchungen: " + ex.Message);
							_ao.Post((oe) => { if (!IsDisposed) ClientExceptionHelper.ShowError(this, ex); }, null);
						}
					}
					return resListBuchDel;
				});

				Task.WaitAll(taskGetBuchungenList, taskGetBuchungenListGeloescht);
				var resListeBuchungen = taskGetBuchungenList.Result;
				var resListeBuchungenGeloescht = taskGetBuchungenListGeloescht.Result;

				_ao.Post((oo) =>
				{
					// UI-Thread, Hier weitermachen
					if (IsDisposed)
						return;

					// Cleared before the checks below so their reload calls are not turned into
					// asyncReload again.
					asyncIsBusy = false;

					if (this.asyncReload)
					{
						this.asyncReload = false;
						LoadAndDisplayAsync(false);
						return;
					}

					if (management == null)
						return;

					// The client or fiscal year changed during the load, so the result is stale
					// and a reload starts.
					if (mandId != management.Mandant.Id || wjId != management.Wirtschaftsjahr.Id)
					{
						this.LoadAndDisplayAsync(false);
						return;
					}

					if (buchTyp != buchungstyp || buchArt != buchungsart)
					{
						this.LoadAndDisplayAsync(false);
						return;
					}

					if (!append)
					{
						Display(buchSearchDat, append, BuchungUtils.SortBuchungsliste(management, resListeBuchungen.Values, orderBy, orderbyDescending), resListeBuchungenGeloescht, orderbyDescending);
					}
					else
					{
						// Appending passes the stored deleted list because the deleted query was
						// skipped for appends.
						Display(buchSearchDat, append, BuchungUtils.SortBuchungsliste(management, resListeBuchungen.Values, orderBy, orderbyDescending), buchGeloescht, orderbyDescending);
					}

					// Replays a goto request that was deferred while loading.
					if (AsyncGotoBuchungId > 0)
					{
						var gotoId = AsyncGotoBuchungId;
						this.asyncGotoBuchungId = 0;
						GoToBuchung(gotoId);
					}

				}, null);
			});
		}

		private void Display(BuchungSearchDates buchungSearchDate, bool append, IEnumerable<BuchungBilanz> buchungenList, Dictionary<long, BuchungGeloeschtSimple> listeBuchungenGeloescht, bool orderDesc)
		{
			// Keeps its own copy for later appends, which don't reload deleted bookings.
			this.buchGeloescht = new Dictionary<long, BuchungGeloeschtSimple>(listeBuchungenGeloescht);
			if (!append)
			{
				asyncAppendLoadingOffset = 0;
			}

			base.Display(this.buchungstyp, buchungSearchDate, append, buchungenList, listeBuchungenGeloescht, false, orderDesc);

			if (!FilterOnlyDeleted)
			{
				// A page shorter than the page size marks the end of the list and stops scroll
				// appends.
				if (buchungenList.Count() < asyncAppendCounter)
				{
					asyncAppendLoadingOffset = 0;
				}
				else
				{
					if (append)
					{
						asyncAppendLoadingOffset += buchungenList.Count();
					}
					else
						asyncAppendLoadingOffset = buchungenList.Count();
				}
			}
			else
				asyncAppendLoadingOffset = 0;
		}
		/// <summary>
		/// Suppresses the load the base would trigger, then runs exactly one FilterGrid, only if
		/// the filter changed; finally restores the flag even when the base throws.
		/// </summary>
		internal bool SetFilterDirectKontoGKonto(long kontoId)
		{
			var ret = false;
			var oldInit = isInitializing;
			isInitializing = true;
			try
			{
				ret = base.SetFilterDirectKontoGKonto(kontoId);
			}
			finally
			{
				isInitializing = oldInit;
				if (ret)
					FilterGrid();
			}
			return ret;
		}

		protected override void FilterGrid()
		{
			base.FilterGrid();
			// Every grid filter change starts a full reload unless isInitializing is set.
			LoadAndDisplayAsync(false);
		}

		public override bool GoToBuchung(long buchungId)
		{
			// Navigation waits until a load completes; false means the row was not selected yet.
			if (asyncIsBusy || management == null)
			{
				this.asyncGotoBuchungId = buchungId;
				return false;
			}

			return base.GoToBuchung(buchungId);
		}

		#endregion

		#region Event handling
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			var buchung = GetBuchung(ListGrid.MouseRow);
			// Drops are accepted only onto a booking row, and Bilanz bookings additionally need
			// the Fibu mask to be active.
			if (buchung == null || management == null || (buchung.Typ == BuchungBilanzTypen.Bilanz && !management.IsFibuMaskeAktiv))
			{
				drgevent.Effect = DragDropEffects.None;
				return;
			}

			if (drgevent.Data.GetDataPresent(ClipboardHelper.CFSTR_FILEDESCRIPTOR) ||
				((drgevent.Data as DataObject)?.ContainsFileDropList() == true) ||
				drgevent.Data.GetDataPresent(DataFormats.FileDrop))
				drgevent.Effect = drgevent.AllowedEffect & DragDropEffects.Copy;
			else
				drgevent.Effect = DragDropEffects.None;
			
			base.OnDragOver(drgevent);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			// The effect stays None unless files were actually attached.
			drgevent.Effect = DragDropEffects.None;

			var buchung = GetBuchung(ListGrid.MouseRow);
			if (buchung == null || management == null || (buchung.Typ == BuchungBilanzTypen.Bilanz && !management.IsFibuMaskeAktiv))
				return;

			 // Handled in order: a file drop list, plain FileDrop data, then a COM data object
			 // saved through a dialog.
			 var dataObj = drgevent.Data as System.Runtime.InteropServices.ComTypes.IDataObject;
			// Wenn mehre Dateien OHNE Fensteranzeige:
			DataObject mails = drgevent.Data as DataObject;
			if (mails != null && mails.ContainsFileDropList())
			{
				var files = mails.GetFileDropList();
				var filenames = new List<string>();
				foreach (string file in files)
					filenames.Add(file);

				SaveFilesToBuchung(buchung, filenames.ToArray());
				drgevent.Effect = DragDropEffects.Copy;
			}
			else if (drgevent.Data.GetDataPresent(DataFormats.FileDrop))
			{
				var filenames = drgevent.Data.GetData(DataFormats.FileDrop) as string[];
				if (filenames?.Length > 0)
				{
					SaveFilesToBuchung(buchung, filenames);
					drgevent.Effect = DragDropEffects.Copy;
				}
			}
			else if (dataObj != null)
			{
				// Wenn mehre Dateien MIT Fensteranzeige:
				try
				{
					var fileList = ClipboardHelper.SaveFilesWithUI(null, dataObj, FindForm());
					if (fileList != null && fileList.Count > 0)
					{
						// Temp-Verzeichnis löschen lassen, falls dort abgelegt
						foreach (var file in fileList.Keys)
							TempFileManager.AddTempFile(file, false);

						SaveFilesToBuchung(buchung, fileList.Keys.ToArray());
						drgevent.Effect = DragDropEffects.Copy;
					}
				}
				catch (Exception ex)
				{
					ClientExceptionHelper.ShowError(this, ex);
				}
			}

			base.OnDragDrop(drgevent);
		}

		protected override void OnSelectedBuchungenListBoxChanged(EventArgs e)
		{
			base.OnSelectedBuchungenListBoxChanged(e);
			CheckShowBetragBuchungen();
		}

		/// <summary>
		/// Sums the signed amounts of the selected bookings, with Haben counted negative; for
		/// example, 100 Soll and 30 Haben give 70. Fewer than two bookings clear the sum.
		/// </summary>
		private void CheckShowBetragBuchungen()
		{
			List<BuchungBilanzBase> selectedBuchungen = new List<BuchungBilanzBase>();
			if (this.ShowBetragBuchungen)
			{
				List<Row> selectedRows = ListGrid.Rows.Selected.OfType<Row>().ToList();

				// With at most one row selected, an active filter and all pages loaded, every row
				// is summed.
				if (selectedRows.Count <= 1 && IsFilterActive && this.asyncAppendLoadingOffset == 0)
				{
					// Umsätze mit Doppelsummenstrich, wenn in der Buchungsliste alle Buchungen mit gesetztem Filter angezeigt werden
					selectedRows = ListGrid.Rows.OfType<Row>().ToList();
				}

				var bbsHash = new HashSet<BuchungBilanzBase>();

				selectedRows.ForEach(x =>
				{
					var b = GetBuchung(x.Index);
					if (b != null)
					{
						bbsHash.Add(b);
						return;
					}
					// A row without a booking may hold a partial booking.
					var bt = GetTeilbuchung(x.Index);
					if (bt != null)
						bbsHash.Add(bt);
				});

				selectedBuchungen = bbsHash.ToList();
				// A booking is dropped when any of its partial bookings is also included, so
				// amounts aren't counted twice.
				selectedBuchungen.RemoveAll(x => x is BuchungBilanz b && b.Teilbuchungen.Any(y => bbsHash.Contains(y)));
			}

			if (selectedBuchungen.Count <= 1)
			{
				BetragBuchungen = null;
				return;
			}

			BetragBuchungen = selectedBuchungen.Sum(x => x.Betrag * (x.SollHaben == SollHabenKennzeichen.Haben ? -1 : +1));
		}
		#endregion

		#region Event Handling AppendData
		private void listGrid_AfterScroll(object sender, RangeEventArgs e)
		{
			// Zero offset means the last page is already loaded.
			if (asyncAppendLoadingOffset <= 0)
			{
				return;
			}

			if (asyncIsBusy)
			{
				return;
			}

			if (this.ListGrid.Rows.Count <= this.ListGrid.Rows.Fixed)
			{
				return;
			}

			// Appends only when the last row is visible.
			if (this.ListGrid.BottomRow != this.ListGrid.Rows.Count - 1)
				return;

			LoadAndDisplayAsync(true);
		}
		#endregion
		#region Dispose

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				// Completion callbacks check IsDisposed before using this field.
				management = null;
			}
		}
		#endregion
	}
}

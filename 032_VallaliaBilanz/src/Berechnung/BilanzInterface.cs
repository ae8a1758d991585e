using System;
using System.Collections.Generic;

using Vallalia.Stamm;
using Vallalia.Stamm.Gliederungen;
using Vallalia.Interop.Utils;
using Vallalia.Interop.Auswertungen;

namespace Vallalia.Bilanz.Berechnung
{
	/// <summary>
	/// Schnittstelle zur Bilanzberechnung der Mandantenbilanzen, Steuerbilanzen und Betriebswirtschaftlichen Auswertungen.
	/// Die Schnittstelle kann nur durch den <see cref="BilanzInterfaceManager"/> erstellt werden.
	/// </summary>
	public sealed class BilanzInterface : IDisposable
	{
		/// <summary>Wird ausgelöst, wenn die Schnittstelle freigegeben wurde.</summary>
		public event EventHandler Disposed;

		/// <summary>Destruktor der Klasse.</summary>
		~BilanzInterface() { Dispose(false); }

		/// <summary>
		/// Every BilanzColumns value gets its own date map here, so spalten[column] never throws
		/// for a defined column type.
		/// </summary>
		private BilanzInterface()
		{
			spalten = new Dictionary<BilanzColumns, Dictionary<BilanzDate, int>>();
			foreach (BilanzColumns column in Enum.GetValues(typeof(BilanzColumns)))
				spalten.Add(column, new Dictionary<BilanzDate, int>());

			// All four caches are keyed first by this interface's own column number, then by
			// position ID.
			cacheKontenFuerPosition = new Dictionary<int, Dictionary<int, string>>();
			cacheNummerierung = new Dictionary<int, Dictionary<int, string>>();
			cacheWerte = new Dictionary<int, Dictionary<int, decimal>>();
			cacheWertForKonto = new Dictionary<int, Dictionary<int, Dictionary<decimal, decimal>>>();
		}

		/// <summary>
		/// The calculation is not opened here; the first AddSpalte opens it.
		/// </summary>
		internal BilanzInterface(string vallaliaLw, uint mandantNr, DateTime stichtag, AuswertungBilanz bilanzAuswertung, Zeitraeume mandantenZeitraeume)
			: this()
		{
			this.vallaliaLw = vallaliaLw;
			this.mandantNr = mandantNr;

			this.stichtag = stichtag;
			this.bilanzAuswertung = bilanzAuswertung;
			this.bilanzAuswertungNr = bilanzAuswertung.Nummer;

			this.mandantenZeitraeume = mandantenZeitraeume;
		}

		/// <summary>Die Mandantennummer der aktuell geladenen Schnittstelle.</summary>
		public uint MandantNr { get { return mandantNr; } }

		/// <summary>Die ID der aktuell geladenen Bilanzauswertung.</summary>
		public uint BilanzAuswertungNr { get { return bilanzAuswertungNr; } }

		/// <summary>Die Bilanzauswertung der aktuellen Schnittstelle.</summary>
		public AuswertungBilanz BilanzAuswertung { get { return bilanzAuswertung; } }

		/// <summary>Gibt an ob die Bilanzberechnungsklasse aktiv ist.</summary>
		public bool IsInterfaceActive { get { return bilanzBerechnung != null; } }

		/// <summary>Gibt an ob die Schnittstelle freigegeben ist.</summary>
		public bool IsDisposed { get { return isDisposed; } }

		/// <summary>Gibt an ob die Schnittstelle im "Cache"-Modus arbeitet.</summary>
		public bool CacheMode { get { return cacheModus; } }

		/// <summary>Stellt die Schnittstelle in den "Cache"-Modus.</summary>
		public void EnableCacheMode()
		{
			// Entering cache mode closes the open calculation at once. Later AddSpalte calls open
			// a new one and close it again before they return.
			if (!cacheModus)
			{
				cacheModus = true;

				// interop freigeben
				DisposeBilanzBerechnung();
			}
		}

		/// <summary>Stellt das Verhalten der Schnittstelle auf den Standard zurück.</summary>
		public void DisableCacheMode() { cacheModus = false; }

		/// <summary>Rerturns the account belonging to the specified column and position.</summary>
		/// <remarks>It is assumed that the specified spalte represents a <see cref="BilanzColumns"/> value. If the specified value is not a <see cref="BilanzColumns"/> value, then the values which have been loaded last will be returned.</remarks>
		/// <param name="spalte">Column number, typically <see cref="BilanzColumns"/> enum value</param>
		/// <param name="id">Position ID</param>
		public string GetKontenFuerPosition(int spalte, int id)
		{
			// An unknown column or position yields an empty string, the same result as a position
			// without accounts.
			Dictionary<int, string> cacheColumn;
			string value;
			if (cacheKontenFuerPosition.TryGetValue(spalte, out cacheColumn) && cacheColumn.TryGetValue(id, out value))
				return value;

			// we pretend to have values but return nothing
			return string.Empty;
		}

		/// <summary>Returns the numbering for the  specified column and position.</summary>
		/// <remarks>It is assumed that the specified spalte represents a <see cref="BilanzColumns"/> value. If the specified value is not a <see cref="BilanzColumns"/> value, then the values which have been loaded last will be returned.</remarks>
		/// <param name="spalte">Column number, typically <see cref="BilanzColumns"/> enum value</param>
		/// <param name="id">Position ID</param>
		public string GetNummerierung(int spalte, int id)
		{
			Dictionary<int, string> cacheColumn;
			string value;
			if (cacheNummerierung.TryGetValue(spalte, out cacheColumn) && cacheColumn.TryGetValue(id, out value))
				return value;

			// we pretend to have values but return nothing
			return string.Empty;
		}

		/// <summary>Returns the account value for the specified column and position.</summary>
		/// <remarks>It is assumed that the specified spalte represents a <see cref="BilanzColumns"/> value. If the specified value is not a <see cref="BilanzColumns"/> value, then the values which have been loaded last will be returned.</remarks>
		/// <param name="spalte">Column number, typically <see cref="BilanzColumns"/> enum value</param>
		/// <param name="id">Position ID</param>
		public decimal GetWert(int spalte, int id)
		{
			// An unknown column or position yields zero, the same result as a real zero amount.
			Dictionary<int, decimal> cacheColumn;
			decimal value;
			if (cacheWerte.TryGetValue(spalte, out cacheColumn) && cacheColumn.TryGetValue(id, out value))
				return value;

			// we pretend to have values but return nothing
			return decimal.Zero;
		}

		/// <summary>Returns the account with the number kontonummer value for the specified column and position.</summary>
		/// <remarks>It is assumed that the specified spalte represents a <see cref="BilanzColumns"/> value. If the specified value is not a <see cref="BilanzColumns"/> value, then the values which have been loaded last will be returned.</remarks>
		/// <param name="spalte">Column number, typically <see cref="BilanzColumns"/> enum value</param>
		/// <param name="id">Position ID</param>
		/// <param name="kontonummer">Account number to fetch the amount for</param>
		public decimal GetWertForKonto(int spalte, int id, decimal kontonummer)
		{
			Dictionary<int, Dictionary<decimal, decimal>> cacheColumn;
			Dictionary<decimal, decimal> cacheRow;
			decimal value;
			// A position whose account list was empty has no row, so every account number yields
			// zero for it.
			if (cacheWertForKonto.TryGetValue(spalte, out cacheColumn) && cacheColumn.TryGetValue(id, out cacheRow) && cacheRow.TryGetValue(kontonummer, out value))
				return value;

			// we pretend to have values but return nothing
			return decimal.Zero;
		}

		/// <summary>Fügt eine neue Spalte zu den Werten hinzu.</summary>
		/// <param name="datum">Das Datum für die Bilanzierung.</param>
		/// <returns>Neu erstellte Spaltennummer.</returns>
		public int AddSpalte(DateTime datum) { return AddSpalte(DateTime.MinValue, datum, BilanzColumns.Bilanz, false); }

		/// <summary>Fügt eine neue Spalte zu den Steuerbilanzwerten hinzu.</summary>
		/// <param name="datum">Das Datum für die Bilanzierung.</param>
		/// <returns>Neu erstellte Spaltennummer.</returns>
		public int AddSteuerbilanzSpalte(DateTime datum) { return AddSpalte(DateTime.MinValue, datum, BilanzColumns.Steuer, false); }

		/// <summary>Fügt eine neue Spalte zu den FiBu-Werten hinzu.</summary>
		/// <param name="beginn">Beginndatum</param>
		/// <param name="ende">Endedatum</param>
		/// <returns>Neu erstellte Spaltennummer.</returns>
		public int AddFibuSpalte(DateTime beginn, DateTime ende) { return AddSpalte(beginn, ende, BilanzColumns.Fibu, false); }

		/// <summary>
		/// In cache mode the first request for a date preloads the columns for the whole fiscal
		/// period with one calculation instance. This avoids opening a calculation per request.
		/// Nothing happens outside cache mode, for a date already loaded, or when no period
		/// contains the date.
		/// </summary>
		private void CheckCache(BilanzDate bilanzDate, BilanzColumns bilanzColumn, bool nurEB)
		{
			if (!CacheMode || spalten[bilanzColumn].ContainsKey(bilanzDate))
				return;

			Zeitraum zeitraum = mandantenZeitraeume.GetZeitraumByDate(bilanzDate.EndeOrDateForBilanz);
			if (zeitraum == null)
				return;
			
			// A Fibu column depends on both begin and end, so only the requested range is loaded.
			if (bilanzColumn == BilanzColumns.Fibu)
			{
				AddSpalte(bilanzDate.BeginnForFibu, bilanzDate.EndeOrDateForBilanz, bilanzColumn, nurEB, false, false);
			}
			else
			{
				// This loads one column per month from the period start. Example: a period running
				// from the 1st of month 1 to the last day of month 12 yields 12 columns, and the
				// 13th step lands after Ende. The do-while always loads at least the first month.
				// A later request for any day in those months finds its column, because BilanzDate
				// equality compares only year and month.
				DateTime dt = zeitraum.Beginn;
				DateTime tmp;
				do
				{
					// checkCache false keeps this from calling CheckCache again. disposeBilInCache
					// false keeps the calculation open across all months, so the outer AddSpalte
					// closes it once.
					AddSpalte(DateTime.MinValue, dt, bilanzColumn, nurEB, false, false);
					tmp = dt.AddMonths(1).Date;
					dt = tmp;
				}
				while (tmp <= zeitraum.Ende);
			}
		}

		private int AddSpalte(DateTime beginnForFibu, DateTime endeOrDateForBilanz, BilanzColumns bilanzColumn, bool nurEB) { return AddSpalte(beginnForFibu, endeOrDateForBilanz, bilanzColumn, nurEB, true, true); }

		/// <summary>
		/// Returns -1 when no fiscal period contains endeOrDateForBilanz.
		/// </summary>
		private int AddSpalte(DateTime beginnForFibu, DateTime endeOrDateForBilanz, BilanzColumns bilanzColumn, bool nurEB, bool checkCache, bool disposeBilInCache)
		{
			try
			{
				Zeitraum zeitraum = mandantenZeitraeume.GetZeitraumByDate(endeOrDateForBilanz);
				if (zeitraum == null)
					return -1;

				BilanzDate bilanzDate = new BilanzDate(beginnForFibu, endeOrDateForBilanz, zeitraum.Nummer);

				// This must run before the lookup, so the lookup just below finds a preloaded
				// column.
				if (checkCache)
					CheckCache(bilanzDate, bilanzColumn, nurEB);

				int spalteNet;
				if (spalten[bilanzColumn].TryGetValue(bilanzDate, out spalteNet))
					return spalteNet;

				// A stichtag of DateTime.MinValue means none was given. The first requested date
				// is then used for as long as this calculation instance lives.
				if (bilanzBerechnung == null)
				{
					DateTime stichtag = this.stichtag > DateTime.MinValue ? this.stichtag : endeOrDateForBilanz;
					bilanzBerechnung = new BilanzBerechnung(vallaliaLw, mandantNr, bilanzAuswertung.Nummer, stichtag);
				}

				int spalteVb;
				switch (bilanzColumn)
				{
					case BilanzColumns.Bilanz:
						spalteVb = bilanzBerechnung.AddSpalte(bilanzDate.EndeOrDateForBilanz);
						break;
					case BilanzColumns.BilanzEB:
						spalteVb = bilanzBerechnung.AddSpalteNurEB(bilanzDate.EndeOrDateForBilanz, nurEB);
						break;
					case BilanzColumns.Steuer:
						spalteVb = bilanzBerechnung.AddSteuerbilanzSpalte(bilanzDate.EndeOrDateForBilanz);
						break;
					case BilanzColumns.SteuerEB:
						spalteVb = bilanzBerechnung.AddSteuerBilanzSpalteNurEB(bilanzDate.EndeOrDateForBilanz, nurEB);
						break;
					case BilanzColumns.Fibu:
						spalteVb = bilanzBerechnung.AddFibuSpalte(bilanzDate.BeginnForFibu, bilanzDate.EndeOrDateForBilanz);
						break;
					default:
						throw new ArgumentException(string.Format("Spaltentyp {0} unbekannt.", bilanzColumn));
				}

				// Column numbers come from this interface's own counter. It starts at 1 and is
				// shared by all column types, so the cache keys stay unique. spalteVb belongs to a
				// single calculation instance, which cache mode replaces on every call.
				spalteNet = ++spaltenZaehler;

				// Values are copied while the instance that issued spalteVb is still open. The
				// column is registered only after caching, so a failure leaves no entry in spalten
				// and a retry takes a fresh number.
				CacheValues(spalteVb, spalteNet);

				spalten[bilanzColumn].Add(bilanzDate, spalteNet);

				return spalteNet;
			}
			finally
			{
				// In cache mode the calculation is closed even when an exception is thrown, so
				// nothing stays open between calls.
				if (CacheMode && disposeBilInCache)
					DisposeBilanzBerechnung();
			}
		}

		/// <summary>For every value we could fetch the we are filling a in-memory cache to deliver them on demand. Due to the performance improvements it is worth doing this.</summary>
		/// <param name="spalteVb">Column number of the calculation.</param>
		/// <param name="spalteNet">Column number of this interface.</param>
		private void CacheValues(int spalteVb, int spalteNet)
		{
			// Each Add throws if spalteNet is already cached.
			var cacheKontenFuerPosColumn = new Dictionary<int, string>();
			cacheKontenFuerPosition.Add(spalteNet, cacheKontenFuerPosColumn);
			var cacheNumColumn = new Dictionary<int, string>();
			cacheNummerierung.Add(spalteNet, cacheNumColumn);
			var cacheWertColumn = new Dictionary<int, decimal>();
			cacheWerte.Add(spalteNet, cacheWertColumn);
			var cacheWFKColumn = new Dictionary<int, Dictionary<decimal, decimal>>();
			cacheWertForKonto.Add(spalteNet, cacheWFKColumn);

			var positonsLen = bilanzAuswertung.Positionen.Count;
			for (var i = 0; i < positonsLen; i++)
			{
				// Duplicate position IDs in the layout make the Adds below throw.
				var posId = (int)bilanzAuswertung.Positionen[i].ID;

				cacheNumColumn.Add(posId, bilanzBerechnung.GetNummerierung(spalteVb, posId));
				cacheWertColumn.Add(posId, bilanzBerechnung.GetWert(spalteVb, posId));
				// The account list is requested with the negated ID and stored under both signs,
				// so a lookup with either sign finds it.
				string kList = bilanzBerechnung.GetKontenFuerPosition(spalteVb, posId * -1);
				cacheKontenFuerPosColumn.Add(posId, kList);
				if (posId != 0)
					cacheKontenFuerPosColumn.Add(posId * -1, kList); // yes, this also works for negative values

				if (!string.IsNullOrEmpty(kList))
				{
					var cacheWFKRow = new Dictionary<decimal, decimal>();
					cacheWFKColumn.Add(posId, cacheWFKRow);
					// The list is comma-separated. Empty entries are dropped, entries that don't
					// parse as decimal are skipped, and a repeated account number is fetched once.
					var kontenArr = kList.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
					var kLen = kontenArr.Length;
					for (var j = 0; j < kLen; j++)
					{
						decimal kontoNr;
						if (decimal.TryParse(kontenArr[j], out kontoNr) && !cacheWFKRow.ContainsKey(kontoNr))
							cacheWFKRow.Add(kontoNr, bilanzBerechnung.GetWertForKonto(spalteVb, posId, kontoNr));
					}
				}
			}
		}

		private void OnDisposed()
		{
			if (Disposed != null)
				Disposed(this, EventArgs.Empty);
		}

		private void DisposeBilanzBerechnung()
		{
			if (bilanzBerechnung != null)
			{
				bilanzBerechnung.Dispose();
				bilanzBerechnung = null;
			}
		}

		/// <summary>Gibt alle verwendeten Ressourcen frei.</summary>
		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

		/// <summary>
		/// The finalizer path does nothing. Only an explicit Dispose closes the calculation and
		/// clears the caches.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeBilanzBerechnung();

				bilanzAuswertung = null;
				mandantenZeitraeume = null;

				spalten.Clear();
				cacheKontenFuerPosition.Clear();
				cacheNummerierung.Clear();
				cacheWerte.Clear();
				cacheWertForKonto.Clear();

				// Must be set before the event is raised, because the manager's handler rejects an
				// interface that is not yet disposed.
				isDisposed = true;

				OnDisposed();
			}
		}

		private readonly string vallaliaLw;
		private readonly uint mandantNr;
		private readonly DateTime stichtag;
		private readonly uint bilanzAuswertungNr;
		private AuswertungBilanz bilanzAuswertung;
		private Zeitraeume mandantenZeitraeume;
		private bool cacheModus;
		private bool isDisposed;

		#region Werte fuer alle Auswertungen
		private int spaltenZaehler = 0;
		private readonly Dictionary<BilanzColumns, Dictionary<BilanzDate, int>> spalten;

		private readonly Dictionary<int, Dictionary<int, string>> cacheKontenFuerPosition;
		private readonly Dictionary<int, Dictionary<int, string>> cacheNummerierung;
		private readonly Dictionary<int, Dictionary<int, decimal>> cacheWerte;
		private readonly Dictionary<int, Dictionary<int, Dictionary<decimal, decimal>>> cacheWertForKonto;
		#endregion

		private BilanzBerechnung bilanzBerechnung;
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{

	/// <summary>
	/// Ledger account that holds fixed assets and selects them for tax and commercial depreciation
	/// postings, reports and removal.
	/// </summary>
	[DebuggerDisplay("Kontonummer {Kontonummer}")]
	[Serializable]
	public class AfaWgKonto : Vallalia.Rechnungswesen.WgKonto
	{
		/// <summary>
		/// Every selection and total in this class reads from this collection.
		/// </summary>
		private readonly AfaWirtschaftsgutCollection wgCollection;

		/// <summary>
		/// <para>Änderungen nur im Update vornehmen.</para>
		/// </summary>
		private Stamm.Konto sachkonto;

		/// <summary>
		/// <para>Änderungen nur im Update vornehmen.</para>
		/// </summary>
		private long zuordnungId;

		private long abschreibungskonto;

		private readonly List<AfaAccessFibuBuchung> jvzBuchungen;
		
		private readonly List<Vallalia.Rechnungswesen.BuchungBilanz> jvzBuchungBilanz;

		private readonly List<long> mergedKontoIds;

		private Rechnungswesen.Kontenplan pgKontenplan;

		private bool existKontoIdImKontenPlan;

		public AfaWgKonto()
		{
			wgCollection = new AfaWirtschaftsgutCollection();
			jvzBuchungen = new List<AfaAccessFibuBuchung>();
			mergedKontoIds = new List<long>();
			jvzBuchungBilanz = new List<Rechnungswesen.BuchungBilanz>();
		}

		public override DateTime TimeStamp
		{
			get { return base.TimeStamp; }
			set
			{
				base.TimeStamp = value;
				// The timestamp is passed on to every held asset so account and assets stay in
				// step.
				wgCollection.SetTimeStamp(value);
			}
		}

		/// <summary>
		/// Gets or sets the sachkonto.
		/// </summary>
		/// <value>Sachkonto.</value>
		public Stamm.Konto Sachkonto
		{
			get { return sachkonto; }
			set { sachkonto = value; }
		}

		/// <summary>
		/// Gets or sets the pg sachkonto.
		/// </summary>
		/// <value>The pg sachkonto.</value>
		public Rechnungswesen.Sachkonto PgSachkonto
		{
			get { return base.Sachkonto; }
			set { base.Sachkonto = value; }
		}

		/// <summary>
		/// Gets or sets the kontonummer.
		/// </summary>
		/// <value>Kontonummer.</value>
		public override int Kontonummer
		{
			get
			{
				// With a chart-of-accounts account the number comes from its text form. A
				// bracketed fallback such as "(4711)" fails to parse and yields the base number.
				if (PgSachkonto == null)
					return base.Kontonummer;

				int debuger;
				if (int.TryParse(this.KontoNummer, out debuger))
					return debuger;

				return base.Kontonummer;
			}
			set { base.Kontonummer = value; }
		}

		/// <summary>
		/// Gets the konto number.
		/// </summary>
		/// <value>The konto number.</value>
		public string KontoNummer
		{
			get
			{
				if (PgSachkonto == null)
					return base.Kontonummer.ToString();

				string kontoNummer = string.Empty;
				if (PgKontenplan != null)
					kontoNummer = PgSachkonto.GetKontonummer(PgKontenplan.Nummer);

				// An empty number or "0" from the chart falls back to the account's own number in
				// brackets, for example "(4711)".
				if (string.IsNullOrEmpty(kontoNummer) || kontoNummer == "0")
					kontoNummer = string.Format("({0})", PgSachkonto.Nummer);

				return kontoNummer;
			}
		}

		/// <summary>
		/// Gets or sets the pg kontenplan.
		/// </summary>
		/// <value>The pg kontenplan.</value>
		public Rechnungswesen.Kontenplan PgKontenplan
		{
			get { return pgKontenplan; }
			set { pgKontenplan = value; }
		}

		/// <summary>
		/// Gets or sets the zuordnung id.
		/// </summary>
		/// <value>
		/// <para>
		/// Änderungen nur im Update vornehmen.
		/// </para>
		/// </value>
		[System.ComponentModel.ReadOnly(true)]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public long ZuordnungId
		{
			get { return zuordnungId; }
			set { zuordnungId = value; }
		}

		/// <summary>
		/// Gets the bezeichnung.
		/// </summary>
		/// <value>Bezeichnung.</value>
		public string Bezeichnung
		{
			get
			{
				if (this.PgSachkonto != null)
					return this.PgSachkonto.BezeichnungFibu;
				
				if (this.sachkonto != null)
					return this.sachkonto.BezeichnungFibu;

				return string.Empty;
			}
		}

		public void AddMergedKontoId(long id)
		{
			// Duplicate ids are ignored, so each merged account id is kept once.
			if (!mergedKontoIds.Contains(id))
				mergedKontoIds.Add(id);
		}

		/// <summary>
		/// Gets the jvz buchung.
		/// </summary>
		/// <value>The jvz buchung.</value>
		public List<AfaAccessFibuBuchung> JvzBuchungen
		{
			get { return jvzBuchungen; }
		}

		/// <summary>
		/// Exists the jvz buchung.
		/// </summary>
		/// <returns>
		/// <c>true</c> if [exist jvz buchung]; otherwise, <c>false</c>.
		/// </returns>
		public bool ExistJvzBuchung
		{
			get { return jvzBuchungen.Count > 0; }
		}
		
		/// <summary>
		/// Exist jvz buchung bilanz
		/// </summary>
		public bool ExistJvzBuchungBilanz
		{
			get { return jvzBuchungBilanz.Count > 0; }
		}

		/// <summary>
		/// Gets the buchungen sb.
		/// </summary>
		/// <value>Buchungen sb.</value>
		public AfaBuchungSbCollection BuchungenSb
		{
			get
			{
				// Returns null when the account holds no assets. The first asset supplies the
				// client and the owner of the combined collection.
				AfaBuchungSbCollection buchungen = null;
				foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
				{
					if (buchungen == null)
						buchungen = new AfaBuchungSbCollection(wg.StammMandant, wg);

					if (buchungen.AfaMandant == null)
						buchungen.AfaMandant = wg.StammMandant;
					
					buchungen.AddRange(wg.BuchungenSb);
				}
				return buchungen;
			}
		}

		/// <summary>
		/// Gets the buchungen hb.
		/// </summary>
		/// <value>Buchungen hb.</value>
		public AfaBuchungHbCollection BuchungenHb
		{
			get
			{
				AfaBuchungHbCollection buchungen = null;
				foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
				{
					if (buchungen == null)
						buchungen = new AfaBuchungHbCollection(wg.StammMandant, wg);

					if (buchungen.AfaMandant == null)
						buchungen.AfaMandant = wg.StammMandant;
					
					buchungen.AddRange(wg.BuchungenHb);
				}
				return buchungen;
			}
		}

		/// <summary>
		/// Adds the afa zg.
		/// </summary>
		/// <param name="wg">The wg.</param>
		public void AddAfaWg(StichtagZuordnung<AfaWirtschaftsgut> wg)
		{
			if (wg == null) throw new ArgumentNullException("konto");
			this.wgCollection.Add(wg);
			// Adding marks the account changed; removal below leaves Changed untouched.
			this.Changed = true;
		}

		/// <summary>
		/// Adds the afa wg.
		/// </summary>
		/// <param name="wg">The wg.</param>
		public void AddAfaWg(AfaWirtschaftsgut wg)
		{
			if (wg == null) throw new ArgumentNullException("konto");
			this.wgCollection.Add(wg);
			this.Changed = true;
		}

		/// <summary>
		/// Removes the afa wg.
		/// </summary>
		/// <param name="wg">The wg.</param>
		public void RemoveAfaWg(AfaWirtschaftsgut wg)
		{
			if (wg == null)
				throw new ArgumentNullException("wg");

			this.wgCollection.Remove(wg);
		}

		/// <summary>
		/// Gets the wirtschaftsgueter bis.
		/// </summary>
		/// <param name="bis">The bis.</param>
		/// <returns>IEnumerable {AfaWirtschaftsgut}.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetWirtschaftsgueter(DateTime bis)
		{
			return GetWirtschaftsgueter(bis, false);
		}

		/// <summary>
		/// Gets the wirtschaftsgueter.
		/// </summary>
		/// <param name="bis">The bis.</param>
		/// <param name="mitIAB">if set to <c>true</c> [mit IAB].</param>
		/// <returns>IEnumerable {AfaWirtschaftsgut}.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetWirtschaftsgueter(DateTime bis, bool mitIAB)
		{
			foreach (AfaWirtschaftsgut wg in this.wgCollection)
			{
				//Ausnahme
				if ((mitIAB && wg.IsTemporaeresWg && !wg.IsVollstaendigRgmIab && wg.IABDatumJahr == bis.Year)	|| !wg.IsTemporaeresWg)
				{
					if (wg.Anschaffungsdatum.Date <= bis.Date)
						yield return wg;
				}
			}
		}

		/// <summary>
		/// Gets the wirtschaftsgueter.
		/// </summary>
		/// <param name="fibuZr">The fibu zr.</param>
		/// <returns>IEnumerable {AfaWirtschaftsgut}.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetAbzuschreibendeWgSteuerrecht(AfaZeitraum fibuZr)
		{
			// This period overload does not test IsParent. A Methode2 asset needs children; every
			// other asset needs only the tax check.
			foreach (AfaWirtschaftsgut wg in this.wgCollection)
			{
				if (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
				{
					// Kindwg's, welche nicht SB abgeschrieben werden. SB wird bei dem Poolwg
					if (wg.ChildsCount > 0 && !wg.IsEinkommensteuer && !wg.IsFreigestellt && CheckIsAbzuschreibenSB(wg, fibuZr))
						yield return wg;
				}
				else if (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Keine)
				{
					if (!wg.IsEinkommensteuer && !wg.IsFreigestellt && CheckIsAbzuschreibenSB(wg, fibuZr))
						yield return wg;
				}
				else
				{
					if (!wg.IsEinkommensteuer && !wg.IsFreigestellt && CheckIsAbzuschreibenSB(wg, fibuZr))
						yield return wg;
				}
			}
		}

		/// <summary>
		/// Gets the wirtschaftsgueter.
		/// </summary>
		/// <param name="zeitpunkt">The zeitpunkt.</param>
		/// <returns>IEnumerable {AfaWirtschaftsgut}.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetAbzuschreibendeWgSteuerrecht(DateTime zeitpunkt)
		{
			foreach (AfaWirtschaftsgut wg in this.wgCollection)
			{
				// A parent with a method other than Methode2 or Keine is never returned;
				// non-parents need only the tax check.
				if (wg.IsParent)
				{
					if (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
					{
						// Kindwg's, welche nicht SB abgeschrieben werden. SB wird bei dem Poolwg
						if (wg.ChildsCount > 0 && !wg.IsEinkommensteuer && !wg.IsFreigestellt && CheckIsAbzuschreibenSB(wg, zeitpunkt))
							yield return wg;
					}
					else if (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Keine)
					{
						if (!wg.IsEinkommensteuer && !wg.IsFreigestellt && CheckIsAbzuschreibenSB(wg, zeitpunkt))
							yield return wg;
					}
				}
				else
				{
					if (!wg.IsEinkommensteuer && !wg.IsFreigestellt && CheckIsAbzuschreibenSB(wg, zeitpunkt))
						yield return wg;
				}
			}
		}

		/// <summary>
		/// Gets the wirtschaftsgueter beginn afa sb changed.
		/// </summary>
		/// <param name="zeitpunkt">The zeitpunkt.</param>
		/// <returns>IEnumerable {AfaWirtschaftsgut}.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetWirtschaftsgueterBeginnAfaSbChanged(DateTime zeitpunkt)
		{
			foreach (AfaWirtschaftsgut wg in this.wgCollection)
			{
				// Parents are left out; only single assets can have a moved depreciation start.
				if (!wg.IsParent && !wg.IsEinkommensteuer && CheckIsAbzuschreibenSB(wg, zeitpunkt) && CheckIsBeginnAbschreibungSbChanged(wg))
					yield return wg;
			}
		}

		/// <summary>
		/// Gets the gebildete iabs.
		/// </summary>
		/// <param name="zr">The zr.</param>
		/// <returns>IEnumerable {AfaWirtschaftsgut}.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetGebildeteIabs(AfaZeitraum zr)
		{
			foreach (AfaWirtschaftsgut wg in this.wgCollection)
			{
				if (!wg.IsEinkommensteuer)
				{
					// Only the year of the period end is compared with the IAB year; income-tax
					// assets are left out.
					if (zr.Ende.Year == wg.IABDatumJahr)
						yield return wg;
				}
			}
		}

		/// <summary>
		/// Gets the afa buchungen vorgaenge.
		/// </summary>
		/// <param name="fibuZr">The fibu zr.</param>
		/// <returns>IEnumerable {AfaWirtschaftsgut}.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetAbzuschreibendeWgHandelsrecht(AfaZeitraum fibuZr)
		{
			foreach (AfaWirtschaftsgut wg in this.wgCollection)
			{
				if (wg.IsParent)
				{
					if (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
					{
						// Kindwg's, welche nicht HB abgeschrieben werden. HB wird bei dem Poolwg
						if (wg.ChildsCount > 0 && !wg.IsEinkommensteuer && !wg.IsFreigestellt && CheckIsAbzuschreibenHB(wg, fibuZr))
							yield return wg;
					}
					else if (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Keine)
					{
						if (!wg.IsEinkommensteuer && !wg.IsFreigestellt && CheckIsAbzuschreibenHB(wg, fibuZr))
							yield return wg;
					}
				}
				else
				{
					if (!wg.IsEinkommensteuer && !wg.IsFreigestellt && CheckIsAbzuschreibenHB(wg, fibuZr))
						yield return wg;
				}
			}
		}

		/// <summary>
		/// Gets the afa buchungen vorgaenge.
		/// </summary>
		/// <param name="zeitpunkt">The zeitpunkt.</param>
		/// <returns>IEnumerable {AfaWirtschaftsgut}.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetAbzuschreibendeWgHandelsrecht(DateTime zeitpunkt)
		{
			foreach (AfaWirtschaftsgut wg in this.wgCollection)
			{
				if (wg.IsParent)
				{
					if (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
					{
						// Kindwg's, welche nicht HB abgeschrieben werden. HB wird bei dem Poolwg
						if (wg.ChildsCount > 0 && !wg.IsEinkommensteuer && !wg.IsFreigestellt && CheckIsAbzuschreibenHB(wg, zeitpunkt))
							yield return wg;
					}
					else if (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Keine)
					{
						if (!wg.IsEinkommensteuer && !wg.IsFreigestellt && CheckIsAbzuschreibenHB(wg, zeitpunkt))
							yield return wg;
					}
				}
				else
				{
					if (!wg.IsEinkommensteuer && !wg.IsFreigestellt && CheckIsAbzuschreibenHB(wg, zeitpunkt))
						yield return wg;
				}
			}
		}

		/// <summary>
		/// Gets the wirtschaftsgueter beginn afa hb changed.
		/// </summary>
		/// <param name="zeitpunkt">The zeitpunkt.</param>
		/// <returns>IEnumerable {AfaWirtschaftsgut}.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetWirtschaftsgueterBeginnAfaHbChanged(DateTime zeitpunkt)
		{
			foreach (AfaWirtschaftsgut wg in this.wgCollection)
			{
				if (!wg.IsParent && !wg.IsEinkommensteuer && CheckIsAbzuschreibenHB(wg, zeitpunkt) && CheckIsBeginnAbschreibungHbChanged(wg))
					yield return wg;
			}
		}

		/// <summary>
		/// Gets the afa buchungen.
		/// </summary>
		/// <param name="fibuZr">The fibu zr.</param>
		/// <returns>IEnumerable&lt;AfaWirtschaftsgut&gt;.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetAbgeschriebeneWgSteuerrecht(AfaZeitraum fibuZr)
		{
			foreach (AfaWirtschaftsgut wg in this.wgCollection)
			{
				if (wg.IsParent)
				{
					if (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
					{
						if (wg.ChildsCount > 0 && !wg.IsEinkommensteuer && wg.AbschreibungSb(fibuZr) != null)
							yield return wg;
					}
					else if (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Keine)
					{
						if (!wg.IsEinkommensteuer && wg.AbschreibungSb(fibuZr) != null)
							yield return wg;
					}
				}
				else
				{
					if (!wg.IsEinkommensteuer && wg.AbschreibungSb(fibuZr) != null)
						yield return wg;
				}
			}
		}

		/// <summary>
		/// Gets the afa buchungen.
		/// </summary>
		/// <param name="stichtag">The fibu zr.</param>
		/// <returns>IEnumerable&lt;AfaWirtschaftsgut&gt;.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetAbgeschriebeneWgHandelsrecht(DateTime stichtag)
		{
			foreach (AfaWirtschaftsgut wg in this.wgCollection)
			{
				if (wg.IsParent)
				{
					// Among parents only Methode2 pools with children are returned here, while the
					// period overload also returns parents with method Keine.
					if (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2 && wg.ChildsCount > 0 && !wg.IsEinkommensteuer && wg.AbschreibungHb(stichtag) != null)
						yield return wg;
				}
				else
				{
					if (!wg.IsEinkommensteuer && wg.AbschreibungHb(stichtag) != null)
						yield return wg;
				}
			}
		}

		/// <summary>
		/// Gets the afa buchungen.
		/// </summary>
		/// <param name="stichtag">The fibu zr.</param>
		/// <returns>IEnumerable&lt;AfaWirtschaftsgut&gt;.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetAbgeschriebeneWgSteuerrecht(DateTime stichtag)
		{
			foreach (AfaWirtschaftsgut wg in this.wgCollection)
			{
				if (wg.IsParent)
				{
					// Same parent rule as the commercial date overload: only Methode2 pools with
					// children.
					if (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2 && wg.ChildsCount > 0 && !wg.IsEinkommensteuer && wg.AbschreibungSb(stichtag) != null)
						yield return wg;
				}
				else
				{
					if (!wg.IsEinkommensteuer && wg.AbschreibungSb(stichtag) != null)
						yield return wg;
				}
			}
		}

		/// <summary>
		/// Gets the afa buchungen.
		/// </summary>
		/// <param name="fibuZr">The fibu zr.</param>
		/// <returns>IEnumerable&lt;AfaWirtschaftsgut&gt;.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetAbgeschriebeneWgHandelsrecht(AfaZeitraum fibuZr)
		{
			foreach (AfaWirtschaftsgut wg in this.wgCollection)
			{
				if (wg.IsParent)
				{
					if (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
					{
						if (wg.ChildsCount > 0 && !wg.IsEinkommensteuer && wg.AbschreibungHb(fibuZr) != null)
							yield return wg;
					}
					else if (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Keine)
					{
						if (!wg.IsEinkommensteuer && wg.AbschreibungHb(fibuZr) != null)
							yield return wg;
					}
				}
				else
				{
					if (!wg.IsEinkommensteuer && wg.AbschreibungHb(fibuZr) != null)
						yield return wg;
				}
			}
		}

		/// <summary>
		/// Gets the afa buchungen vorgaenge.
		/// </summary>
		/// <param name="beginnZeitraum">The beginn zeitraum.</param>
		/// <param name="endeZeitraum">The ende zeitraum.</param>
		/// <returns>IEnumerable&lt;AfaWirtschaftsgut&gt;.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetWgsAbgangRbwKeineAfaHandelsrecht(DateTime beginnZeitraum, DateTime endeZeitraum)
		{
			foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
			{
				Rechnungswesen.AfaArtGueltigkeit gueltigkeit = wg.GetGueltigkeitHB();
				// Assets without a commercial AfA validity are skipped. Only assets with no
				// depreciation in following years and a disposal or transfer booking in the range
				// are returned.
				if (gueltigkeit != null)
				{
					if (gueltigkeit == null || gueltigkeit.BerechnungHGB.Folgejahre == ArtenAfa.Keine)
					{
						if (wg.FindBuchungHb(beginnZeitraum, endeZeitraum, AfaWgBuchungsart.Abgang) != null || 
							wg.FindBuchungHb(beginnZeitraum, endeZeitraum, AfaWgBuchungsart.Umbuchung) != null)
							yield return wg;
					}
				}
			}
		}

		/// <summary>
		/// Gets the afa buchungen vorgaenge.
		/// </summary>
		/// <param name="beginnZeitraum">The beginn zeitraum.</param>
		/// <param name="endeZeitraum">The ende zeitraum.</param>
		/// <returns>IEnumerable&lt;AfaWirtschaftsgut&gt;.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetWgsAbgangRbwKeineAfaSteuerrecht(DateTime beginnZeitraum, DateTime endeZeitraum)
		{
			foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
			{
				Rechnungswesen.AfaArtGueltigkeit gueltigkeit = wg.GetGueltigkeit();
				// Tax counterpart: no AfA in following years, plus a disposal or transfer booking
				// in the range.
				if (gueltigkeit != null)
				{
					if (gueltigkeit == null || gueltigkeit.BerechnungEStG.Folgejahre == ArtenAfa.Keine)
					{
						if (wg.FindBuchungSb(beginnZeitraum, endeZeitraum, AfaWgBuchungsart.Abgang) != null || 
							wg.FindBuchungSb(beginnZeitraum, endeZeitraum, AfaWgBuchungsart.Umbuchung) != null)
							yield return wg;
					}
				}
			}
		}

		/// <summary>
		/// Gets the kuerzungen.
		/// </summary>
		/// <param name="beginnZeitraum">The beginn zeitraum.</param>
		/// <param name="endeZeitraum">The ende zeitraum.</param>
		/// <returns>IEnumerable&lt;AfaWirtschaftsgut&gt;.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetWgsAbgangRbwVollUmgebuchtHandelsrecht(DateTime beginnZeitraum, DateTime endeZeitraum)
		{
			foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
			{
				Rechnungswesen.AfaArtGueltigkeit gueltigkeit = wg.GetGueltigkeitHB();
				if (gueltigkeit != null)
				{
					// Only depreciating assets that were fully transferred in the range are
					// returned.
					if (gueltigkeit == null || gueltigkeit.BerechnungHGB.Folgejahre != ArtenAfa.Keine)
					{
						// 28:Vollstaendiger Wertabgang
						// Aufgrund Ticket #7122, Nicht für Gwg mit Vorprogrammangabe abschreiben, vollständige Übernahme wird als Wertabgang gesehen.
						if (wg.IsVollUmbuchung(beginnZeitraum, endeZeitraum, BetrachtungBilanz.Handelsbilanz))
							yield return wg;
					}
				}
			}
		}

		/// <summary>
		/// Gets the wgs abgang rbw beginn afa later handelsrecht.
		/// </summary>
		/// <param name="beginnZeitraum">The beginn zeitraum.</param>
		/// <param name="endeZeitraum">The ende zeitraum.</param>
		/// <returns>IEnumerable&lt;AfaWirtschaftsgut&gt;.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetWgsAbgangRbwBeginnAfaLaterHandelsrecht(DateTime beginnZeitraum, DateTime endeZeitraum)
		{
			foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
			{
				Rechnungswesen.AfaArtGueltigkeit gueltigkeit = wg.GetGueltigkeitHB();
				if (gueltigkeit != null)
				{
					if (gueltigkeit == null || gueltigkeit.BerechnungHGB.Folgejahre != ArtenAfa.Keine)
					{
						// Assets whose depreciation starts on or after the period end and whose
						// disposal, or else transfer, is booked before that start.
						if (wg.BeginnAbschreibung >= endeZeitraum)
						{
							// A disposal is preferred; the transfer booking is looked up only when
							// no disposal exists.
							Rechnungswesen.AfaBuchung buchung = wg.FindBuchungHb(beginnZeitraum, endeZeitraum, AfaWgBuchungsart.Abgang);
							if (buchung == null)
							{
								buchung = wg.FindBuchungHb(beginnZeitraum, endeZeitraum, AfaWgBuchungsart.Umbuchung);
							}
							if (buchung != null && buchung.Buchungsdatum < wg.BeginnAbschreibung)
								yield return wg;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the wgs abgang rbw beginn afa later steuerrecht.
		/// </summary>
		/// <param name="beginnZeitraum">The beginn zeitraum.</param>
		/// <param name="endeZeitraum">The ende zeitraum.</param>
		/// <returns>IEnumerable&lt;AfaWirtschaftsgut&gt;.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetWgsAbgangRbwBeginnAfaLaterSteuerrecht(DateTime beginnZeitraum, DateTime endeZeitraum)
		{
			foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
			{
				Rechnungswesen.AfaArtGueltigkeit gueltigkeit = wg.GetGueltigkeit();
				if (gueltigkeit != null)
				{
					if (gueltigkeit == null || gueltigkeit.BerechnungEStG.Folgejahre != ArtenAfa.Keine)
					{
						// Tax counterpart of the late-start disposal rule; disposal preferred over
						// transfer.
						if (wg.BeginnAbschreibung >= endeZeitraum)
						{
							Rechnungswesen.AfaBuchungEStG buchung = wg.FindBuchungSb(beginnZeitraum, endeZeitraum, AfaWgBuchungsart.Abgang);
							if (buchung == null)
							{
								buchung = wg.FindBuchungSb(beginnZeitraum, endeZeitraum, AfaWgBuchungsart.Umbuchung);
							}
							if (buchung != null && buchung.Buchungsdatum < wg.BeginnAbschreibung)
								yield return wg;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the kuerzungen.
		/// </summary>
		/// <param name="beginnZeitraum">The beginn zeitraum.</param>
		/// <param name="endeZeitraum">The ende zeitraum.</param>
		/// <returns>IEnumerable&lt;AfaWirtschaftsgut&gt;.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetWgsAbgangRbwVollUmgebuchtSteuerrecht(DateTime beginnZeitraum, DateTime endeZeitraum)
		{
			foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
			{
				Rechnungswesen.AfaArtGueltigkeit gueltigkeit = wg.GetGueltigkeit();
				if (gueltigkeit != null)
				{
					if (gueltigkeit == null || gueltigkeit.BerechnungEStG.Folgejahre != ArtenAfa.Keine)
					{
						// 28:Vollstaendiger Wertabgang
						// Aufgrund Ticket #7122, Nicht für Gwg mit Vorprogrammangabe abschreiben, vollständige Übernahme wird als Wertabgang gesehen.
						if (wg.IsVollUmbuchung(beginnZeitraum, endeZeitraum, BetrachtungBilanz.Steuerbilanz))
							yield return wg;
					}
				}
			}
		}

		/// <summary>
		/// Gets the ahk minderungen iabs.
		/// </summary>
		/// <param name="beginnZeitraum">The beginn zeitraum.</param>
		/// <param name="endeZeitraum">The ende zeitraum.</param>
		/// <returns>IEnumerable&lt;AfaWirtschaftsgut&gt;.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetAbgeschriebeneWgsMitAHKMinderungIab(DateTime beginnZeitraum, DateTime endeZeitraum)
		{
			foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
			{
				// Needs both a depreciation booking within the year and an IAB cost reduction in
				// the range.
				if (wg.UnterjaehreigeJahresAbschreibungSb(beginnZeitraum, endeZeitraum, Buchungsarten.AfA) != null && wg.FindBuchungSb(beginnZeitraum, endeZeitraum, AfaWgBuchungsart.AHKMinderungIab) != null)
					yield return wg;
			}
		}

		/// <summary>
		/// Gets the ahk minderungen iabs.
		/// </summary>
		/// <param name="beginnZeitraum">The beginn zeitraum.</param>
		/// <param name="endeZeitraum">The ende zeitraum.</param>
		/// <returns>IEnumerable&lt;AfaWirtschaftsgut&gt;.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetBeginnAfaMitAHKMinderungIab(DateTime beginnZeitraum, DateTime endeZeitraum)
		{
			foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
			{
				// Strictly later start: a depreciation start equal to the period end does not
				// count here.
				if (wg.BeginnAbschreibung > endeZeitraum && wg.FindBuchungSb(beginnZeitraum, endeZeitraum, AfaWgBuchungsart.AHKMinderungIab) != null)
					yield return wg;
			}
		}

		/// <summary>
		/// Gets the rueckgaengiggemachte iabs.
		/// </summary>
		/// <param name="endeZeitraum">The ende zeitraum.</param>
		/// <returns>IEnumerable&lt;AfaWirtschaftsgut&gt;.</returns>
		public IEnumerable<AfaWirtschaftsgut> GetVollstaendigRueckgaengiggemachteIab(DateTime endeZeitraum)
		{
			foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
			{
				// The period end has to lie inside the period in which the IAB was reversed.
				if (wg.IAB && wg.ZeitraumDerRgm != null && AfaZeitraum.IsDatuminZeitraum(wg.ZeitraumDerRgm, endeZeitraum))
					yield return wg;
			}
		}

		/// <summary>
		/// Gets the summe fk zinsen im zeitraum.
		/// </summary>
		/// <param name="zr">The zr.</param>
		/// <returns>System.Decimal.</returns>
		public decimal GetSummeFkZinsenImZeitraum(AfaZeitraum zr)
		{
			decimal wert = 0;
			foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
			{
				wert += wg.GetSummeFkZinsenImZeitraum(zr);
			}

			return wert;
		}

		/// <summary>
		/// Finds the stichtagzuordnung.
		/// </summary>
		/// <param name="wg">The wg.</param>
		/// <returns>StichtagZuordnung&lt;AfaWirtschaftsgut&gt;.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="wg" /> is <c>null</c>.</exception>
		public StichtagZuordnung<AfaWirtschaftsgut> FindStichtagzuordnung(AfaWirtschaftsgut wg)
		{
			if (wg == null)
				throw new ArgumentNullException("wg");

			return this.wgCollection.FindStichtagzuordnung(wg);
		}

		/// <summary>
		/// Wg liste
		/// </summary>
		[Obsolete("Nicht verwenden", false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override StichtagZuordnungCollection<Rechnungswesen.Wirtschaftsgut> WgListe
		{
			get { return base.WgListe; }
		}

		/// <summary>
		/// Gets the wirtschaftsgueter.
		/// </summary>
		/// <value>Wirtschaftsgueter.</value>
		public IEnumerable<AfaWirtschaftsgut> Wirtschaftsgueter
		{
			get
			{
				foreach (AfaWirtschaftsgut wg in this.wgCollection)
				{
					yield return wg;
				}
			}
		}

		/// <summary>
		/// Gets the iab wirtschaftsgueter.
		/// </summary>
		/// <value>Wirtschaftsgueter.</value>
		public IEnumerable<AfaWirtschaftsgut> IabWirtschaftsgueter
		{
			get
			{
				foreach (AfaWirtschaftsgut wg in this.wgCollection)
				{
					if (wg.IAB)
						yield return wg;
				}
			}
		}

		/// <summary>
		/// Besitzt das WG
		/// </summary>
		/// <param name="wirtschaftsgutId">Wirtschaftsgut-Id</param>
		public bool ExistWirtschaftsgut(long wirtschaftsgutId)
		{
			foreach (AfaWirtschaftsgut wg in this.wgCollection)
			{
				if (wg.Id == wirtschaftsgutId)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Wg-Listen find.
		/// </summary>
		/// <param name="nummer">The nummer.</param>
		/// <returns>Rechnungswesen.Wirtschaftsgut.</returns>
		public AfaWirtschaftsgut FindWirtschaftsgut(long nummer)
		{
			foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
				if (wg.Nummer == nummer)
					return wg;

			return null;
		}

		/// <summary>
		/// Wirtschaftsgeutercount.
		/// </summary>
		/// <value>The count wirtschaftsgueter.</value>
		public int CountWirtschaftsgueter
		{
			get { return wgCollection.Count; }
		}

		/// <summary>
		/// Exists the GWG pool.
		/// </summary>
		/// <param name="jahr">Tag / Datum zur Prüfung</param>
		public bool ExistGwgPool(int jahr)
		{
			// Only a GWG collective account can hold a pool. The parameter is a year compared with
			// acquisition years.
			if (this.Sachkonto.KontoArt.Enum == Stamm.KontoArtEnum.PoolGWG)
			{
				foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
				{
					if (wg.Anschaffungsdatum.Year == jahr)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets or sets the abschreibungskonto.
		/// </summary>
		/// <value>The abschreibungskonto.</value>
		public long Abschreibungskonto
		{
			get { return abschreibungskonto; }
			internal set { this.abschreibungskonto = value; }
		}

		/// <summary>
		/// Gets the IAB status.
		/// </summary>
		/// <value>The IAB status.</value>
		[Obsolete("Nicht mehr verwenden", false)]
		public IabStatusEnum IabStatus
		{
			get
			{
				// Any temporary asset in its last IAB year decides LetztesJahr and stops.
				// Otherwise any other temporary asset gives Ok, and none gives Ohne. The year is
				// always the current calendar year.
				IabStatusEnum status = IabStatusEnum.Ohne;
				foreach (AfaWirtschaftsgut wg in wgCollection)
				{
					if (wg.IsTemporaeresWg)
					{
						if (wg.GetIstLetztesJahrIAB(DateTime.Now.Year))
						{
							status = IabStatusEnum.LetztesJahr;
							break;
						}
					}
					if (wg.IsTemporaeresWg)
					{
						if (!wg.GetIstLetztesJahrIAB(DateTime.Now.Year))
						{
							status = IabStatusEnum.Ok;
						}
					}
				}
				return status;
			}
		}

		/// <summary>
		/// Checks the is abzuschreiben.
		/// </summary>
		/// <param name="wg">The wg.</param>
		/// <param name="zeitpunkt">The zeitpunkt.</param>
		/// <returns><c>true</c> if abzuschreiben, <c>false</c> otherwise.</returns>
		private bool CheckIsAbzuschreibenSB(AfaWirtschaftsgut wg, DateTime zeitpunkt)
		{
			// The date overloads leave the decision to the asset, while the period overloads use
			// the rules in this class.
			return wg.CheckIsAbzuschreibenSb(zeitpunkt);
		}

		/// <summary>
		/// Checks the is abzuschreiben.
		/// </summary>
		/// <param name="wg">The wg.</param>
		/// <param name="fibuZr">The fibu zr.</param>
		/// <returns><c>true</c> if abzuschreiben, <c>false</c> otherwise.</returns>
		private bool CheckIsAbzuschreibenSB(AfaWirtschaftsgut wg, AfaZeitraum fibuZr)
		{
			// Children of a Methode2 pool are never depreciated on their own; the pool parent
			// carries the tax posting.
			if (wg.HasParent && wg.AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
				return false;

			// Guards run cheapest first. Acquisition after the period end, a missing or later
			// acquisition booking, a temporary asset or a missing AfA type each end the check with
			// false.
			if (wg.Anschaffungsdatum.Date > fibuZr.Ende.Date)
				return false;

			if (wg.AnschaffungsbuchungSb == null || wg.AnschaffungsbuchungSb.Buchungsdatum > fibuZr.Ende.Date)
				return false;

			//Ticket 3777 - #9
			if (wg.IsTemporaeresWg)
				return false;
			//end ticket 3777 - #9

			if (wg.AktuelleAfaArtSb == null)
				return false;

			// This existence check has to come first, because the next statement dereferences
			// Eigenschaft on the Find result and would throw when no validity covers the
			// acquisition date.
			if (wg.AktuelleAfaArtSb.Gueltigkeiten.Find(find => find.Eigenschaft.AfaArtGueltigVon.Date <= wg.Anschaffungsdatum.Date && find.Eigenschaft.AfaArtGueltigBis.Date >= wg.Anschaffungsdatum.Date) == null)
				return false;

			Rechnungswesen.AfaArtGueltigkeit aktuelleAfaArt = wg.AktuelleAfaArtSb.Gueltigkeiten.Find(find =>
				find.Eigenschaft.AfaArtGueltigVon.Date <= wg.Anschaffungsdatum.Date && 
				find.Eigenschaft.AfaArtGueltigBis.Date >= wg.Anschaffungsdatum.Date)
				.Eigenschaft;

			//Ticket 5335 - AfA nicht an aktuellem Standort aktiv - soll trotzdem buchen
			if (wg.BeginnAbschreibung > fibuZr.Ende.Date && aktuelleAfaArt != null && aktuelleAfaArt.BerechnungEStG != null && aktuelleAfaArt.BerechnungEStG.ErstesJahr == AfaErstesJahr.Voll)
				return false;

			bool abzuschreiben = false;
			
			if (wg.BuchungenSb == null || wg.BuchungenSbCount == 0)
				return false;

			// Last tax booking up to the period end, with bookings of kind Abschreibungsbeginn
			// left out.
			Rechnungswesen.AfaBuchungEStG letzteBuchung = wg.LetzteBuchungSbOhneBa(fibuZr.Ende, AfaWgBuchungsart.Abschreibungsbeginn);

			// A last ordinary booking that is fully booked (running equals booked) with no
			// remaining months or a zero book value means the asset is written off. Transfers,
			// full value disposals, full AfA and catch-up bookings are not judged this way.
			if (letzteBuchung != null &&
				letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.Umbuchung && letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.VollstaendigerWertabgang &&
				letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.Vollafa && letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.AfaNachholung &&
				letzteBuchung.AfaLaufend == letzteBuchung.AfaGebucht)
			{
				if (letzteBuchung.MonateRestnutzung == 0 || letzteBuchung.BuchwertAktuell == decimal.Zero)
				{
					return false;
				}
			}

			#region neu GAPs
			List<Rechnungswesen.AfaBuchungEStG> buchungen = new List<Rechnungswesen.AfaBuchungEStG>();
			foreach (Rechnungswesen.AfaBuchungEStG items in wg.BuchungenSb)
			{
				buchungen.Add(items);
			}

			// The flag is set when a start-amount or post-capitalisation booking falls on exactly
			// the period end date and inside the period.
			abzuschreiben = buchungen.Exists(item =>
				{
					if (item.AfaBuchungsart == AfaWgBuchungsart.Beginnafabettrag || item.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung)
					{
						if (item.Buchungsdatum.Date.Equals(fibuZr.Ende.Date))
							return 
								AfaZeitraum.IsDatuminZeitraum(fibuZr, item.Buchungsdatum);
					}
					return false;
				});

			// A non-zero catch-up amount in the period clears the flag, so such an asset is
			// depreciated after all.
			if (abzuschreiben)
			{
				// Ticket 5175	
				abzuschreiben = wg.GetBuchungSbAufholbetrag(fibuZr.Beginn, fibuZr.Ende) == 0;
			}

			// Ticket 6809 => wenn Zugang im aktuellen Jahr abschreiben, dann kommt diese Buchung zu tragen
			if (abzuschreiben)
			{
				// Reached only with the flag still true; a start amount that comes from an
				// acquisition and is not yet fully booked is kept for posting.
				if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Beginnafabettrag && letzteBuchung.Buchungsherkunft == Buchungsarten.Zugang && letzteBuchung.AfaLaufend != letzteBuchung.AfaGebucht)
				{
					abzuschreiben = false;
				}
			}
			// end //
			else
			{
				// Ticket #10123
				if (!wg.IsExisting(fibuZr.Beginn, fibuZr.Ende, BetrachtungBilanz.Steuerbilanz))
					abzuschreiben = true;
			}
			#endregion

			// The flag built above marks assets to leave out, so the result is its negation.
			// Example: a start-amount booking dated exactly on the period end with a zero catch-up
			// amount leaves the flag true, and the asset is not returned.
			if (!abzuschreiben) return true;

			return false;
		}

		/// <summary>
		/// Wird eine BBGA im aktuellen Wirtschaftsjahr gebucht. 
		/// Liegt das Buchungsdatum im Voraus und wird der Abschreibungsbeginn geändert, vom Folgemonat.
		/// </summary>
		/// <param name="wg">The wg.</param>
		/// <returns><c>true</c> if [is beginn afa changed] [the specified wg]; otherwise, <c>false</c>.</returns>
		private bool CheckIsBeginnAbschreibungSbChanged(AfaWirtschaftsgut wg)
		{
			// Only acquisitions booked in the current fiscal year count. Without a fiscal year the
			// current AfA period is used for this test.
			if (wg.StammMandant.AktuellesWirtschaftsjahr != null)
			{
				if (!AfaZeitraum.IsDatuminZeitraum(wg.StammMandant.AktuellesWirtschaftsjahr, wg.AnschaffungsbuchungSb.Buchungsdatum))
					return false;
			}
			else if (!AfaZeitraum.IsDatuminZeitraum(wg.StammMandant.AktuellerAfaZeitraum, wg.AnschaffungsbuchungSb.Buchungsdatum))
				return false;
			
			// #5925 - eine Buchung Defizit ist nicht als Buchungsdatum zu berücksichtigen
			if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Defizit || wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme)
				return false;
			
			// The depreciation start is normalised to its month end. Example: 15 Mar 2021 gives 31
			// Mar 2021.
			DateTime beginnAbschreibung = new DateTime(
					wg.BeginnAbschreibung.Year,
					wg.BeginnAbschreibung.Month,
					DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));

			DateTime vorabStichTag = beginnAbschreibung.AddMonths(-1);
			// AddMonths keeps the day, so the month end is computed again. Example: 30 Apr gives
			// 30 Mar, corrected to 31 Mar.
			vorabStichTag = new DateTime(vorabStichTag.Year, vorabStichTag.Month, DateTime.DaysInMonth(vorabStichTag.Year, vorabStichTag.Month));
			
			// A start-amount booking between the fiscal year start and the month before the
			// depreciation start means the start was set back; the result is true without flagging
			// anything.
			DateTime wjBeginn = wg.StammMandant.AktuellesWirtschaftsjahr != null ? wg.StammMandant.AktuellesWirtschaftsjahr.Beginn : wg.StammMandant.AktuellerAfaZeitraum.Beginn;
			DateTime wjEnde = wg.StammMandant.AktuellesWirtschaftsjahr != null ? wg.StammMandant.AktuellesWirtschaftsjahr.Ende : wg.StammMandant.AktuellerAfaZeitraum.Ende;
			if (wg.BuchungSbCollection.FindBuchung(wjBeginn, vorabStichTag, AfaWgBuchungsart.Beginnafabettrag) != null)
				return true;

			Rechnungswesen.AfaBuchungEStG buchungAnfang = wg.BuchungSbCollection.FindBuchung(
						beginnAbschreibung,
						wjEnde,
						AfaWgBuchungsart.Beginnafabettrag);

			Rechnungswesen.AfaBuchungEStG buchungDummyJahresAbschreibung = wg.BuchungSbCollection.FindDummyJahresAbschreibungsbuchung(wjEnde);

			// The depreciation start has moved when no start-amount booking sits exactly on the
			// normalised start month-end but one exists later in the fiscal year. In that case
			// every start-amount booking of the asset is flagged Geloescht. This write happens
			// inside a check that the enumerator GetWirtschaftsgueterBeginnAfaSbChanged calls, so
			// merely enumerating that result, and each further enumeration, changes bookings.
			if (wg.BuchungSbCollection.FindBuchung(beginnAbschreibung, beginnAbschreibung, AfaWgBuchungsart.Beginnafabettrag) == null && buchungAnfang != null)
			{
				//Aufgrund Ticket #6102
				if (buchungDummyJahresAbschreibung != null && buchungDummyJahresAbschreibung.Id == buchungAnfang.Id)
					return false;

				foreach (Rechnungswesen.AfaBuchungEStG item in wg.BuchungSbCollection)
				{
					if (item.AfaBuchungsart == AfaWgBuchungsart.Beginnafabettrag)
						item.Geloescht = true;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks the is abzuschreiben.
		/// </summary>
		/// <param name="wg">The wg.</param>
		/// <param name="fibuZr">The fibu zr.</param>
		/// <returns><c>true</c> if abzuschreiben, <c>false</c> otherwise.</returns>
		private bool CheckIsAbzuschreibenHB(AfaWirtschaftsgut wg, AfaZeitraum fibuZr)
		{
			if (wg.HasParent && wg.AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
				return false;

			if (wg.Anschaffungsdatum.Date > fibuZr.Ende.Date)
				return false;

			if (wg.AnschaffungsbuchungHb == null || wg.AnschaffungsbuchungHb.Buchungsdatum > fibuZr.Ende.Date)
				return false;

			//Ticket 3777 - #9
			if (wg.IsTemporaeresWg)
				return false;
			//end ticket 3777 - #9

			if (wg.AktuelleAfaArtHb == null)
				return false;

			if (wg.AktuelleAfaArtHb.Gueltigkeiten.Find(find => find.Eigenschaft.AfaArtGueltigVon.Date <= wg.Anschaffungsdatum.Date && find.Eigenschaft.AfaArtGueltigBis.Date >= wg.Anschaffungsdatum.Date) == null)
				return false;

			Rechnungswesen.AfaArtGueltigkeit aktuelleAfaArt = wg.AktuelleAfaArtHb.Gueltigkeiten.Find(find =>
				find.Eigenschaft.AfaArtGueltigVon.Date <= wg.Anschaffungsdatum.Date &&
				find.Eigenschaft.AfaArtGueltigBis.Date >= wg.Anschaffungsdatum.Date)
				.Eigenschaft;

			//Ticket 5335 - AfA nicht an aktuellem Standort aktiv - soll trotzdem buchen
			if (wg.BeginnAbschreibung > fibuZr.Ende.Date && aktuelleAfaArt != null && aktuelleAfaArt.BerechnungHGB != null && aktuelleAfaArt.BerechnungHGB.ErstesJahr == AfaErstesJahr.Voll)
				return false;

			Rechnungswesen.AfaBuchung letzteBuchung = wg.LetzteBuchungHbOhneBa(fibuZr.Ende, AfaWgBuchungsart.Abschreibungsbeginn);
			// Unlike the tax check, AfaNachholung is not excluded here, so a fully booked catch-up
			// booking also ends depreciation on the commercial side.
			if (letzteBuchung != null &&
				letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.Umbuchung && letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.VollstaendigerWertabgang &&
				letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.Vollafa &&
				letzteBuchung.AfaLaufend == letzteBuchung.AfaGebucht)
			{
				if (letzteBuchung.MonateRestnutzung == 0 || letzteBuchung.BuchwertAktuell == decimal.Zero)
				{
					return false;
				}
			}

			bool abzuschreiben = false;

			//ticket 5045 - AfA und BBgA werden erzeugt, obwohl noch keine Buchungen erzeugt werden können (Anschaffungsjahr liegt im WJ, nachträglich Startjahr im VJ eingetragen)
			if (wg.BuchungenHb == null || wg.BuchungenHbCount == 0)
				return false;

			#region neu GAPs

			List<Rechnungswesen.AfaBuchung> buchungen = new List<Rechnungswesen.AfaBuchung>();
			foreach (Rechnungswesen.AfaBuchung items in wg.BuchungenHb)
			{
				buchungen.Add(items);
			}

			// Same flag rule as the tax check: a start-amount or post-capitalisation booking
			// exactly on the period end marks the asset to be left out.
			abzuschreiben = buchungen.Exists(item =>
				{
					if (item.AfaBuchungsart == AfaWgBuchungsart.Beginnafabettrag || item.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung)
					{
						if (item.Buchungsdatum.Date.Equals(fibuZr.Ende.Date))
							return 
								AfaZeitraum.IsDatuminZeitraum(fibuZr, item.Buchungsdatum);
					}
					return false;
				});

			if (abzuschreiben)
			{
				// Ticket 5175				
				abzuschreiben = wg.GetBuchungHbAufholbetrag(fibuZr.Beginn, fibuZr.Ende) == 0;
			}

			// Ticket 6809 => wenn Zugang im aktuellen Jahr abschreiben, dann kommt diese Buchung zu tragen
			if (abzuschreiben)
			{
				if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Beginnafabettrag && letzteBuchung.Buchungsherkunft == Buchungsarten.Zugang && letzteBuchung.AfaLaufend != letzteBuchung.AfaGebucht)
				{
					abzuschreiben = false;
				}
			}
			// end //
			else
			{
				// Ticket #10123
				if (!wg.IsExisting(fibuZr.Beginn, fibuZr.Ende, BetrachtungBilanz.Handelsbilanz))
					abzuschreiben = true;
			}
			#endregion

			// The negated flag is the result, mirroring the tax check.
			if (!abzuschreiben)
				return true;

			return false;
		}

		private bool CheckIsAbzuschreibenHB(AfaWirtschaftsgut wg, DateTime zeitpunkt)
		{
			return wg.CheckIsAbzuschreibenHb(zeitpunkt);
		}

		/// <summary>
		/// Wird eine BBGA im aktuellen Wirtschaftsjahr gebucht. 
		/// Liegt das Buchungsdatum im Voraus und wird der Abschreibungsbeginn geändert, vom Folgemonat.
		/// </summary>
		/// <param name="wg">The wg.</param>
		/// <returns><c>true</c> if [is beginn afa changed] [the specified wg]; otherwise, <c>false</c>.</returns>
		private bool CheckIsBeginnAbschreibungHbChanged(AfaWirtschaftsgut wg)
		{
			if (wg.StammMandant.AktuellesWirtschaftsjahr != null)
			{
				if (!AfaZeitraum.IsDatuminZeitraum(wg.StammMandant.AktuellesWirtschaftsjahr, wg.AnschaffungsbuchungHb.Buchungsdatum))
					return false;
			}
			else if (!AfaZeitraum.IsDatuminZeitraum(wg.StammMandant.AktuellerAfaZeitraum, wg.AnschaffungsbuchungHb.Buchungsdatum))
				return false;

			// #5925 - eine Buchung Defizit ist nicht als Buchungsdatum zu berücksichtigen
			if (wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Defizit || wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme)
				return false;
			
			DateTime beginnAbschreibung = new DateTime(
					wg.BeginnAbschreibung.Year,
					wg.BeginnAbschreibung.Month,
					DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));

			DateTime vorabStichTag = beginnAbschreibung.AddMonths(-1);
			vorabStichTag = new DateTime(vorabStichTag.Year, vorabStichTag.Month, DateTime.DaysInMonth(vorabStichTag.Year, vorabStichTag.Month));
			// A start-amount booking before the start month means the start was set back; true
			// without flagging.
			DateTime wjBeginn = wg.StammMandant.AktuellesWirtschaftsjahr != null ? wg.StammMandant.AktuellesWirtschaftsjahr.Beginn : wg.StammMandant.AktuellerAfaZeitraum.Beginn;
			DateTime wjEnde = wg.StammMandant.AktuellesWirtschaftsjahr != null ? wg.StammMandant.AktuellesWirtschaftsjahr.Ende : wg.StammMandant.AktuellerAfaZeitraum.Ende;
			if (wg.BuchungHbCollection.FindBuchung(wjBeginn, vorabStichTag, AfaWgBuchungsart.Beginnafabettrag) != null)
				return true;

			Rechnungswesen.AfaBuchung buchungAnfang = wg.BuchungHbCollection.FindBuchung(
						beginnAbschreibung,
						wjEnde,
						AfaWgBuchungsart.Beginnafabettrag); // Ticket 3213 

			Rechnungswesen.AfaBuchung buchungDummyJahresAbschreibung = wg.BuchungHbCollection.FindDummyJahresAbschreibungsbuchung(wjEnde);

			// Same rule as the tax side: no start-amount booking on the start month-end but a
			// later one this year means the start moved, and all start-amount bookings get flagged
			// Geloescht as a side effect of enumerating GetWirtschaftsgueterBeginnAfaHbChanged.
			if (wg.BuchungHbCollection.FindBuchung(beginnAbschreibung, beginnAbschreibung, AfaWgBuchungsart.Beginnafabettrag) == null && buchungAnfang != null)
			{
				//Aufgrund Ticket #6102
				if (buchungDummyJahresAbschreibung != null && buchungDummyJahresAbschreibung.Id == buchungAnfang.Id)
					return false;

				foreach (Rechnungswesen.AfaBuchung item in wg.BuchungHbCollection)
				{
					if (item.AfaBuchungsart == AfaWgBuchungsart.Beginnafabettrag)
						item.Geloescht = true;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the verdichtete konto buchung.
		/// </summary>
		/// <param name="start">The start.</param>
		/// <param name="ende">The ende.</param>
		/// <param name="ba">The ba.</param>
		/// <returns>AfaBerichtsBuchung.</returns>		
		public AfaBerichtsBuchung GetVerdichteteKontoBuchung(DateTime start, DateTime ende, BetrachtungBilanz ba)
		{
			return GetVerdichteteKontoBuchung(start, ende, ba, AuswertungMonatlichEnum.NichtMonatlich);
		}

		/// <summary>
		/// Gets the verdichtete konto buchung.
		/// </summary>
		/// <param name="start">The start.</param>
		/// <param name="ende">The ende.</param>
		/// <param name="ba">The ba.</param>
		/// <param name="typMonatlicheAuswertung">The typ monatliche auswertung.</param>
		/// <returns>AfaBerichtsBuchung.</returns>
		public AfaBerichtsBuchung GetVerdichteteKontoBuchung(DateTime start, DateTime ende, BetrachtungBilanz ba, AuswertungMonatlichEnum typMonatlicheAuswertung)
		{
			AfaBerichtsBuchung buchung = null;

			foreach (AfaWirtschaftsgut wg in wgCollection)
			{
				// Methode2 pool children are skipped; their figures are reported through the pool
				// parent.
				if (wg.HasParent && wg.AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
				{ }
				else
				{
					// Assets fully disposed or withdrawn before start, or fully transferred up to
					// the day before start, do not appear in the period report.
					if (!wg.CheckIsVollabgangOderEntnahmeVorDatum(start, ba) && !wg.IsVollUmbuchung(DateTime.MinValue, start.AddDays(-1), ba))
					{
						// The first non-null asset result becomes the accumulator itself, so later
						// assets are added into that returned object. If an asset yields null, the
						// next one tries again. With no qualifying asset the result is null.
						if (buchung == null)
							buchung = wg.GetVerdichteteBuchung(start, ende, ba, true, typMonatlicheAuswertung);
						else
						{
							AfaBerichtsBuchung innerBuchung = wg.GetVerdichteteBuchung(start, ende, ba, true, typMonatlicheAuswertung);
							if (innerBuchung != null)
							{
								buchung.AHK += innerBuchung.AHK;
								buchung.Umbuchung += innerBuchung.Umbuchung;
								buchung.AhkImAnschaffungsjahr += innerBuchung.AhkImAnschaffungsjahr;
								buchung.AHKUrspruenglich += innerBuchung.AHKUrspruenglich;
								buchung.GeminderteAhkSummeZuschuesse += innerBuchung.GeminderteAhkSummeZuschuesse;
								buchung.GeminderteAhkSummeZuschuesseVorjahre += innerBuchung.GeminderteAhkSummeZuschuesseVorjahre;
								buchung.GeminderteAhkUebertragWg += innerBuchung.GeminderteAhkUebertragWg;
								buchung.Abgang += innerBuchung.Abgang;
								buchung.AbgangRestbuchwert += innerBuchung.AbgangRestbuchwert;
								buchung.AendBetriebsprueferAHK += innerBuchung.AendBetriebsprueferAHK;
								buchung.AfaAbgaengeWj += innerBuchung.AfaAbgaengeWj;
								buchung.AHKAbzugsbetrag += innerBuchung.AHKAbzugsbetrag;
								buchung.AHKAbzugsbetragZuschuss += innerBuchung.AHKAbzugsbetragZuschuss;
								buchung.KorrekturBilMoG += innerBuchung.KorrekturBilMoG;
								buchung.ZuschreibungenWj += innerBuchung.ZuschreibungenWj;
								buchung.Zugang += innerBuchung.Zugang;
								buchung.AfaKum += innerBuchung.AfaKum;
								buchung.AfaLaufend += innerBuchung.AfaLaufend;
								buchung.BuchwertAktuell += innerBuchung.BuchwertAktuell;
								// The ending residual book value is set to the running book value
								// sum rather than added, so it always equals the summed
								// BuchwertAktuell.
								buchung.RestbuchwertEndeW = buchung.BuchwertAktuell;
								buchung.AhkHistAbgang += innerBuchung.AhkHistAbgang;
								buchung.AfaKumVorjahr += innerBuchung.AfaKumVorjahr;
								buchung.SAfaLfd += innerBuchung.SAfaLfd;
								buchung.AusserPlanAfA += innerBuchung.AusserPlanAfA;
								buchung.RestbuchwertBeginnWj += innerBuchung.RestbuchwertBeginnWj;
								buchung.AfaKumUmbuchung += innerBuchung.AfaKumUmbuchung;
								buchung.AhkEndeWj += innerBuchung.AhkEndeWj;
								buchung.LfdAfaAnteilZugaenge += innerBuchung.LfdAfaAnteilZugaenge;
							}
						}
					}
				}
			}

			return buchung;
		}

		/// <summary>
		/// Gets the afa buchungen.
		/// </summary>
		/// <param name="start">The start.</param>
		/// <param name="ende">The ende.</param>
		/// <returns>AfaBuchungCollection.</returns>
		public AfaBuchungHbCollection GetBuchungenHB(DateTime start, DateTime ende)
		{
			AfaBuchungHbCollection buchung = null;
			foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
			{
				// Null for an empty account. The client is overwritten on each pass, so the last
				// asset's client remains.
				if (buchung == null)
					buchung = new AfaBuchungHbCollection(wg.StammMandant, wg);

				buchung.AddRange(wg.BuchungHbCollection.GetZeitraumsBuchungen(start, ende));
				buchung.AfaMandant = wg.StammMandant;
			}
			return buchung;
		}

		/// <summary>
		/// Gets the afa buchungen.
		/// </summary>
		/// <param name="start">The start.</param>
		/// <param name="ende">The ende.</param>
		/// <returns>AfaBuchungCollection.</returns>
		public AfaBuchungSbCollection GetBuchungenSB(DateTime start, DateTime ende)
		{
			AfaBuchungSbCollection buchung = null;
			foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
			{
				// Null for an empty account; the last asset's client remains, as in the commercial
				// variant.
				if (buchung == null)
					buchung = new AfaBuchungSbCollection(wg.StammMandant, wg);

				buchung.AddRange(wg.BuchungSbCollection.GetZeitraumsBuchungen(start, ende));
				buchung.AfaMandant = wg.StammMandant;
			}
			return buchung;
		}

		public void RemoveWgs()
		{
			// Assets are only flagged Geloescht and stripped of bookings, not taken out of the
			// collection, so iterating it while doing so is possible.
			foreach (AfaWirtschaftsgut wg in wgCollection)
			{
				wg.Geloescht = true;
				wg.RemoveAfaBuchungenSb();
				wg.RemoveAfaBuchungenHb();
			}
		}

		public void RemoveUebernahmeWgs()
		{
			foreach (AfaWirtschaftsgut wg in wgCollection)
			{
				// Assets with a takeover booking at any date, or any predecessor program set, are
				// removed.
				if (wg.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.Uebernahme) || wg.Vorprogramm != AfaVorprogramm.Keine)
				{
					wg.Geloescht = true;
					wg.RemoveAfaBuchungenSb();
					wg.RemoveAfaBuchungenHb();
				}
			}
		}

		/// <summary>
		/// Entfernt alle Wirtschaftsgüter, welche wegen eines Firmenübergabe-Assistent hinzugefügt wurden
		/// </summary>
		public void RemoveFirmenuebergabeWgs()
		{
			// Ticket-1642
			foreach (AfaWirtschaftsgut wg in wgCollection)
			{
				if (wg.IsFirmenUebergabeWgTransfer)
				{
					wg.Geloescht = true;
					wg.RemoveAfaBuchungenSb();
					wg.RemoveAfaBuchungenHb();
				}
			}
		}


		public List<long> RemoveWgTransferWgs()
		{
			// Ticket-1642
			List<long> wgTransferBilanzBuchungIdList = new List<long>();
			foreach (AfaWirtschaftsgut wg in wgCollection)
			{
				// Only company handover assets that are also marked as transfers are removed.
				if (wg.IsFirmenUebergabeWgTransfer && wg.WgTransfer)
				{
					//1642 : Zu löschende Bilanzbuchung Id merken
					if (wg.AnschaffungsbuchungSb != null && wg.AnschaffungsbuchungSb.BilanzBuchungId > 0)
						if(!wgTransferBilanzBuchungIdList.Contains(wg.AnschaffungsbuchungSb.BilanzBuchungId))
							wgTransferBilanzBuchungIdList.Add(wg.AnschaffungsbuchungSb.BilanzBuchungId);

					if (wg.AnschaffungsbuchungHb != null && wg.AnschaffungsbuchungHb.BilanzBuchungId > 0)
						if (!wgTransferBilanzBuchungIdList.Contains(wg.AnschaffungsbuchungHb.BilanzBuchungId))
							wgTransferBilanzBuchungIdList.Add(wg.AnschaffungsbuchungHb.BilanzBuchungId);
					
					//Anlagen-WG löschen
					wg.Geloescht = true;
					wg.RemoveAfaBuchungenSb();
					wg.RemoveAfaBuchungenHb();
				}
			}
			return wgTransferBilanzBuchungIdList;
		}


		/// <summary>
		/// Adds the JVZ buchung.
		/// </summary>
		/// <param name="jvzBuchung">The JVZ buchung.</param>
		public void AddJvzBuchung(AfaAccessFibuBuchung jvzBuchung)
		{
			this.jvzBuchungen.Add(jvzBuchung);
		}

		/// <summary>
		/// Adds the JVZ buchung.
		/// </summary>
		/// <param name="jvzBuchungen">The JVZ buchung.</param>
		public void AddJvzBuchungBilanzRange(List<Vallalia.Rechnungswesen.BuchungBilanz> jvzBuchungen)
		{
			this.jvzBuchungBilanz.AddRange(jvzBuchungen);
		}

		/// <summary>
		/// Abprüfung der Anschaffungsdaten im Wj
		/// </summary>
		[Obsolete("Bitte Überladung mit Parameter betrachtung verwenden", false)]
		public bool HasValidWirtschaftsgueter(DateTime beginn, DateTime ende)
		{
			return this.HasValidWirtschaftsgueter(beginn, ende, BetrachtungBilanz.HandelsSteueBilanz);
		}

		public bool HasValidWirtschaftsgueter(DateTime beginn, DateTime ende, BetrachtungBilanz betrachtung)
		{
			bool hasValid = false;
			foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
			{
				//Ticket 4829
				if (wg.Anschaffungsdatum.Date <= ende.Date && !wg.CheckIsVollabgangOderEntnahmeVorDatum(beginn, betrachtung) &&
					!wg.IsFreigestellt && wg.HasValidAnschaffungsbuchungVor(ende) && !wg.IsVollUmbuchung(DateTime.MinValue, beginn.AddDays(-1), betrachtung))
				{
					hasValid = true;
					break;
				}
			}
			return hasValid;
		}

		/// <summary>
		/// Gets or sets a value indicating whether [exists kontoId im kontenplan].
		/// </summary>
		/// <value><c>true</c> if [exists kontoId im kontenplan]; otherwise, <c>false</c>.</value>
		public bool ExistsKontoIdImKontenPlan
		{
			get { return this.existKontoIdImKontenPlan; }
			internal set { this.existKontoIdImKontenPlan = value; }
		}

		/// <summary>
		/// Merge
		/// </summary>
		/// <param name="k"></param>
		internal void Merge(AfaWgKonto k)
		{
			foreach (AfaWirtschaftsgut wg in k.Wirtschaftsgueter)
			{
				// Each merged asset gets a fresh assignment holding only the asset; adding it
				// marks this account changed.
				IStichtagZuordnung zu = new StichtagZuordnung<AfaWirtschaftsgut>();
				zu.Eigenschaft = wg;
				this.AddAfaWg((StichtagZuordnung<AfaWirtschaftsgut>)zu);
			}
		}

		protected override void BeginTransaction()
		{
			// Assets begin their transaction before the account does; commit and rollback follow
			// the same order.
			foreach (AfaWirtschaftsgut wirtschaftsgut in wgCollection)
			{
				((ITransactableObject)wirtschaftsgut).Begin();
			}
			base.BeginTransaction();
		}

		protected override void CommitTranscation()
		{
			foreach (AfaWirtschaftsgut wirtschaftsgut in wgCollection)
			{
				((ITransactableObject)wirtschaftsgut).Commit();
			}
			base.CommitTranscation();
		}

		protected override void RollbackTransaction()
		{
			foreach (AfaWirtschaftsgut wirtschaftsgut in wgCollection)
			{
				((ITransactableObject)wirtschaftsgut).Rollback();
			}
			base.RollbackTransaction();
		}
	}
}

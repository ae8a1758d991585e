/*
 * Groups the open documents of one dunning account in Belege, a dictionary sorted
 * case-insensitively by its string key, and computes totals, stage groups and fees over them. Most
 * query methods take an optional list of document numbers: null means every document, otherwise
 * only documents whose Belegnummer matches a listed number, ignoring case. The fee, stage and
 * grouping results depend on the Mahnstufe and Mahngebuehr values set on each MahnungBeleg
 * beforehand. CompareTo sorts accounts with numeric account numbers first, by value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Vallalia;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
	[Serializable]
	[DebuggerDisplay("Kto.Id: {KontoId}")]
	public class MahnungKonto : IComparable<MahnungKonto>
	{
		public MahnungKonto(long mandantId, long kontoId, long personId,
			string kontonummer, string kontobezeichnung, string kontoselektion, 
			bool mhngOhneZinsen, bool mhngOhneGebuehr,
			string kundennummer)
		{
			// Mandant and account ids must be positive; personId and the text values are not
			// checked.
			if (mandantId <= 0)
				throw new ArgumentException("Ungültige Mandanten-id angegeben.", "mandantId");
			if (kontoId <= 0)
				throw new ArgumentException("Ungültige Konto-id angegeben.", "kontoId");

			// Belege starts empty; its iteration order follows the keys ignoring case, which
			// decides which document GetMahngebuehr and GetZhlgMahngebuehr pick for each stage.
			this.Belege = new SortedDictionary<string, MahnungBeleg>(StringComparer.OrdinalIgnoreCase);

			this.MandantId = mandantId;
			this.KontoId = kontoId;
			this.PersonId = personId;
			this.Kontonummer = kontonummer;
			this.Kontobezeichnung = kontobezeichnung;
			this.KontoSelektion = kontoselektion;
			this.MhngOhneZinsen = mhngOhneZinsen;
			this.MhngOhneGebuehr = mhngOhneGebuehr;
			this.Kundennummer = kundennummer;
		}

		public long MandantId { get; }

		public long KontoId { get; }

		public long PersonId { get; }

		public string Kontonummer { get; }

		public string Kontobezeichnung { get; }

		public string KontoSelektion { get; }

		public bool MhngOhneZinsen { get; }

		public bool MhngOhneGebuehr { get; }

		public string Kundennummer { get; }
		
		public SortedDictionary<string, MahnungBeleg> Belege { get; }
		
		public override string ToString()
		{
			return string.Format("Kto.Id: {0}", this.KontoId);
		}

		/// <summary>
		/// Ermittelt die Summe der Restbeträge der Belege.
		/// </summary>
		/// <param name="belegeGet">Die zu berücksichtigenden Belege oder null, dann werden alle Belege berücksichtigt</param>
		public decimal GetSummeRest(IEnumerable<string> belegeGet)
		{
			// Listed numbers go into a case-insensitive set, skipping repeats because
			// Dictionary.Add would throw on a duplicate key; an empty list matches nothing, so the
			// sum is 0.
			Dictionary<string, object> belege = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			if (belegeGet != null)
			{
				foreach (var belegNr in belegeGet)
				{
					if (!belege.ContainsKey(belegNr))
						belege.Add(belegNr, null);
				}
			}

			var summe = 0m;
			foreach(var beleg in Belege.Values)
			{
				// Each document adds Rechnung minus Zahlung, so remainders of 70 and -10 sum to
				// 60.
				if (belegeGet == null)
					summe += beleg.Rest;
				else if (belege.ContainsKey(beleg.Belegnummer))
					summe += beleg.Rest;
			}
			return summe;
		}

		/// <summary>
		/// Ermittelt die Summe der Zinsen der Belege.
		/// </summary>
		/// <param name="belegeGet">Die zu berücksichtigenden Belege oder null, dann werden alle Belege berücksichtigt</param>
		public decimal GetSummeZinsen(IEnumerable<string> belegeGet)
		{
			Dictionary<string, object> belege = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			if (belegeGet != null)
			{
				foreach (var belegNr in belegeGet)
				{
					if (!belege.ContainsKey(belegNr))
						belege.Add(belegNr, null);
				}
			}

			var summe = 0m;
			foreach (var beleg in Belege.Values)
			{
				if (belegeGet == null)
					summe += beleg.Zinsen;
				else if (belege.ContainsKey(beleg.Belegnummer))
					summe += beleg.Zinsen;
			}
			return summe;
		}

		/// <summary>
		/// Ermittelt die Summe der Zahlungen der Belege.
		/// </summary>
		/// <param name="belegeGet">Die zu berücksichtigenden Belege oder null, dann werden alle Belege berücksichtigt</param>
		public decimal GetSummeZahlung(IEnumerable<string> belegeGet)
		{
			Dictionary<string, object> belege = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			if (belegeGet != null)
			{
				foreach (var belegNr in belegeGet)
				{
					if (!belege.ContainsKey(belegNr))
						belege.Add(belegNr, null);
				}
			}

			var summe = 0m;
			foreach (var beleg in Belege.Values)
			{
				if (belegeGet == null)
					summe += beleg.Zahlung;
				else if (belege.ContainsKey(beleg.Belegnummer))
					summe += beleg.Zahlung;
			}
			return summe;
		}

		/// <summary>
		/// Ermittelt die Summe der Rechnungsbeträge der Belege.
		/// </summary>
		/// <param name="belegeGet">Die zu berücksichtigenden Belege oder null, dann werden alle Belege berücksichtigt</param>
		public decimal GetSummeRechnung(IEnumerable<string> belegeGet)
		{
			Dictionary<string, object> belege = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			if (belegeGet != null)
			{
				foreach (var belegNr in belegeGet)
				{
					if (!belege.ContainsKey(belegNr))
						belege.Add(belegNr, null);
				}
			}

			var summe = 0m;
			foreach (var beleg in Belege.Values)
			{
				if (belegeGet == null)
					summe += beleg.Rechnung;
				else if (belege.ContainsKey(beleg.Belegnummer))
					summe += beleg.Rechnung;
			}
			return summe;
		}

		/// <summary>
		/// Ermittelt die Summe der Mahngebühren, je Mahnstufe einmal.
		/// </summary>
		/// <param name="belege">Die zu berücksichtigenden Belege oder null, dann werden alle Belege berücksichtigt</param>
		public decimal GetMahngebuehr(IEnumerable<string> belege)
		{
			Dictionary<string, object> belegeDict = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			if (belege != null)
			{
				foreach (var belegNr in belege)
				{
					if (!belegeDict.ContainsKey(belegNr))
						belegeDict.Add(belegNr, null);
				}
			}

			// Only one fee per stage counts, taken from the first matching document of that stage
			// in key order. Example: stage 1 fee 5, stage 1 fee 7, stage 2 fee 10 give 15.
			var summe = 0m;
			var stufen = new Dictionary<int, object>();
			foreach (var beleg in Belege.Values)
			{
				if (!stufen.ContainsKey(beleg.Mahnstufe))
				{
					if (belege == null)
					{
						summe += beleg.Mahngebuehr;
						stufen.Add(beleg.Mahnstufe, null);
					}
					else if (belegeDict.ContainsKey(beleg.Belegnummer))
					{
						summe += beleg.Mahngebuehr;
						stufen.Add(beleg.Mahnstufe, null);
					}
				}
			}
			return summe;
		}

		public int GetHighestMahnstufe(IEnumerable<string> belege)
		{
			Dictionary<string, object> belegeDict = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			if (belege != null)
			{
				foreach (var belegNr in belege)
				{
					if (!belegeDict.ContainsKey(belegNr))
						belegeDict.Add(belegNr, null);
				}
			}

			// Starts at 0, so no matching documents, or only stages of 0 or below, return 0.
			var maxMahnstufe = 0;
			foreach (var beleg in Belege.Values)
			{
				if (belege == null || belegeDict.ContainsKey(beleg.Belegnummer))
				{
					if (beleg.Mahnstufe > maxMahnstufe)
						maxMahnstufe = beleg.Mahnstufe;
				}
			}

			return maxMahnstufe;
		}

		/// <param name="mahnstufe">null oder die gewünschte Mahnstufe</param>
		public decimal GetZhlgMahngebuehr(int? mahnstufe)
		{
			// Walks Belege in key order and takes a document's fee only when its stage exceeds
			// every stage taken so far. Without a filter, stages 1, 3, 2 in that order yield the
			// fee of the stage-3 document; with a stage given, the first document of that stage
			// wins; if none is found the result is 0.
			var mahngebuehr = 0m;
			var stufeBisher = -1;
			foreach (var beleg in Belege.Values)
			{
				if (stufeBisher < beleg.Mahnstufe)
				{
					if (!mahnstufe.HasValue || mahnstufe.Value == beleg.Mahnstufe)
					{
						mahngebuehr = beleg.Mahngebuehr;
						stufeBisher = beleg.Mahnstufe;
					}
				}
			}

			return mahngebuehr;
		}

		/// <summary>
		/// Ermittelt die Belege gruppiert nach Mahnstufe.
		/// </summary>
		public SortedDictionary<int, List<MahnungBeleg>> GetBelegeByStufe()
		{
			// Keys ascend by stage; within each list the documents keep Belege key order.
			var belegeByStufe = new SortedDictionary<int, List<MahnungBeleg>>();
			foreach (var beleg in Belege.Values)
			{
				// Suchen wir eine Liste mit der entsprechenden Mahnstufe
				if (!belegeByStufe.ContainsKey(beleg.Mahnstufe))
					belegeByStufe.Add(beleg.Mahnstufe, new List<MahnungBeleg>());
				belegeByStufe[beleg.Mahnstufe].Add(beleg);
			}
			return belegeByStufe;
		}
		
		/// <summary>
		/// Die gültigen Mahnstufen für das Mahnen.
		/// </summary>
		/// <param name="mahnParameter">Mahnungsparameter zur Ermittlung der gültigen Mahnstufen</param>
		/// <returns>Alle zu berücksichtigenden Mahnstufen</returns>
		public IEnumerable<int?> ValidMahnstufen(MahnParameter mahnParameter)
		{
			if (mahnParameter == null)
				throw new ArgumentNullException("mahnParameter");

			var mahnstufen = new List<int?>();
			// A single null entry stands for all stages, matching the null filter that
			// GetZhlgMahngebuehr accepts.
			if (mahnParameter.MahnstufeAlle)
				mahnstufen.Add(null);
			else
			{
				// Otherwise only the stages present in Belege that the parameters select, in
				// ascending order; an account with no documents yields an empty list.
				var belegeByStufe = GetBelegeByStufe();
				foreach (var mahnstufe in belegeByStufe.Keys)
				{
					if (mahnParameter.GetAusgewaehlt(mahnstufe))
						mahnstufen.Add(mahnstufe);
				}
			}

			return mahnstufen;
		}

		/// <summary>
		/// Bis zu diesem Datum kann bereits berichtigt werden
		/// </summary>
		public static DateTime BeruecksichtigtBis
		{
			get
			{
				// Read again on every access, so the value moves with the system date.
				return DateTime.Today;
			}
		}

		public static DateTime ZahlbarBis
		{
			get
			{
				// Ten days after today, recomputed on each read.
				return DateTime.Today.AddDays(10);
			}
		}

		public int CompareTo(MahnungKonto other)
		{
			if (other == null)
				return 1;

			string thisKontonummer = this.Kontonummer;
			string otherKontonummer = other.Kontonummer;

			long thisKonto;
			// long.TryParse decides the ordering: two numeric numbers compare by value, so 9 sorts
			// before 10 and 007 equals 7.
			bool thisIsNumeric = long.TryParse(thisKontonummer, out thisKonto);
			long otherKonto;
			bool otherIsNumeric = long.TryParse(otherKontonummer, out otherKonto);

			if (thisIsNumeric && otherIsNumeric)
				return thisKonto.CompareTo(otherKonto);
			// A numeric number sorts before any non-numeric one; two non-numeric numbers use the
			// culture-sensitive string comparison.
			if (thisIsNumeric)
				return -1;
			if (otherIsNumeric)
				return 1;

			return thisKontonummer.CompareTo(otherKontonummer);
		}
	}
}

/*
 * Declares the contract for Wirtschaftsjahr data. Batch loaders attach Kontenplaene,
 * Kontenzuordnungen, referenced Konten and Steuerschluessel to given Wirtschaftsjahre. Further
 * members query booking date ranges and whether bookings exist, and check whether the
 * Gewinnermittlung may change.
 */
using System;
using System.Collections.Generic;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Repositories
{
	public interface IWirtschaftsjahrRepository:IRepository
	{
		void LoadKontenplaene(IEnumerable<Wirtschaftsjahr> wjs, bool reload);
		void LoadMandantKontenzuordnungen(IEnumerable<Wirtschaftsjahr> wjs, bool reload, bool withSachkonten);
		void LoadReferencedKonten(IEnumerable<Wirtschaftsjahr> wjs, bool reload);
		void LoadReferencedSteuerschluessel(IEnumerable<Wirtschaftsjahr> wjs, bool reload);
		/// <summary>
		/// Filters by bilanz types, value flags and codes, where excludeCodes switches the codes
		/// list between inclusion and exclusion. The date range comes back through the two out
		/// parameters.
		/// </summary>
		void LoadBelegdatumMinMax(long mandantId, long wirtschaftsjahrId, IEnumerable<BuchungBilanzTypen> typen, IEnumerable<BuchungswertKennzeichen> betragTypen, IEnumerable<Buchungscodes> codes, bool excludeCodes, out DateTime min, out DateTime max);
		void LoadLeistungsdatumRechnungseingangMinMax(long mandantId, long wirtschaftsjahrId, out DateTime min, out DateTime max);
		Dictionary<long, Wirtschaftsjahr> LoadList(IEnumerable<long> ids);

		bool AllowChangeGewinnermittlung(DrariRia.Mandant mand, DateTime begin, DateTime ende, RechtsformGewinnermittlung newGewinnermittlung);
		bool HasBuchungen(long mandantId, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> betragTypen, IEnumerable<long> wirtschaftsjahrIds, IEnumerable<Buchungscodes> buchungscodes, bool codesExkluden);
		bool HasBuchungen(long mandantId, long wirtschaftsjahrId);
		/// <summary>
		/// Returns a list of IDs rather than a bool.
		/// </summary>
		List<long> HasBuchungenLeistungsdatumRechnungseingang(long mandantId, IEnumerable<long> wirtschaftsjahrIds, bool checkIsWjUsedAsLeistRechWj);
		bool HasIabGebildetImWirtschaftsjahr(long wirtschaftsjahrId);
	}
}

using System;

namespace Vallalia
{
	/// <summary>
	/// Properties of a ledger account (Sachkonto) that are kept apart from the chart of accounts it comes from: a change to the chart does not overwrite them. Flags, one bit each.
	/// </summary>
	[Serializable]
	[Flags]
	public enum DisconnectedSachkontoProperties : long
	{
		None = 0,
		Funktion = 1L << 0,
		Kontenklasse = 1L << 1,
		Buchungssperre = 1L << 2,
		AnzeigeOpos = 1L << 3,
		Konteninfo = 1L << 4,
		Kontenart = 1L << 5,
		Gegenstandswert43 = 1L << 6,
		GegenstandswertBilanz = 1L << 7,
		BelegOnline = 1L << 8,
		Beginn = 1L << 9,
		Ende = 1L << 10,
		GegenstandswerteBilanz = 1L << 11,
		Gegenstandswerte43 = 1L << 12,
		Menge = 1L << 13,
		MengeNachkomma = 1L << 14,
		DokZwang = 1L << 15,
		BeginnKonto = 1L << 16,
		EndeKonto = 1L << 17,
		KKEEntwZuord = 1L << 18,
		Kontenzuordnung = 1L << 19,
		IsWorkflowVisible = 1L << 20,
		KontenartFunktion = 1L << 21,
		BarZahlungsart = 1L << 22,
		Anlag = 1L << 23,
		Fakturarelevanz = 1L << 24,
		DatumVon = 1L << 25,
		DatumBis = 1L << 26,
		HasOpos = 1L << 27,
		HasMenge = 1L << 28,
		Klasse = 1L << 29,
		Konto = 1L << 30,
		HasWorkflow = 1L << 31,
		Information = 1L << 32,
		Kapitalkontenentwicklung = 1L << 33,
		IsFakturaRelevant = 1L << 34,
		IsWorkflowRelevant = 1L << 35,
		KontenplanZuordnungen = 1L << 36,
		OPOSAnzeige = 1L << 37,
		AnlagerechnungSach = 1L << 38,
		Kontonummer = 1L << 39,
		Fakturarelevant = 1L << 40,
		Art = 1L << 41,
		Gegenstandswerte = 1L << 42,
		GegenstandswerteAG43 = 1L << 43,
		KKEntwZuord = 1L << 44,
		HasBuchungssperre = 1L << 45,
	}
}

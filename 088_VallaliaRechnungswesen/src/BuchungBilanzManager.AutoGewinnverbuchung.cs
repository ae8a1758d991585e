/*
 * Computes automatic profit-distribution bookings and the summary values kept in a Bilanzergebnis
 * record for a mandant's Handels- and Steuerbilanz. RecalcUmbuchungen totals reclassification
 * bookings by Buchungscode and account function and writes the totals into the Bilanzergebnis
 * fields for one balance type. CalculateAutoGewinnverbuchung reads the mandant's distribution
 * accounts and percentages and splits each open year's result across them. It then matches the
 * split against existing Gewinnverteilung bookings inside a transaction, updates Bilanzergebnis,
 * recalculates account values and renumbers bookings. CalculateBilanzergebnisErgebnisverteilung
 * derives the result from the balances of the accounts returned by LoadGuVKonten and stores it
 * together with the distributed amount.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using Vallalia.ComponentModel;
using Vallalia.DALC;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Ermöglicht die Verwaltung von <see cref="BuchungBilanz"/>.
	/// </summary>
	public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
	{
		//////////////////////////////////////////////////////////////////////////////////////////////////////
		// privater Methoden
		//////////////////////////////////////////////////////////////////////////////////////////////////////

		private void RecalcUmbuchungen(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, List<Buchungscodes> buchungcodes, BuchungBilanzTypen bilanzTypRueckstellung)
		{
			// Only Handels- and Steuerbilanz have Bilanzergebnis fields, so any other type returns
			// before anything is loaded or written.
			if ((typ != BuchungBilanzTypen.Handelsbilanz) && (typ != BuchungBilanzTypen.Steuerbilanz))
				return;

			// Every requested code starts at zero, so a code with no bookings still reaches the
			// switch below and overwrites the stored field with 0.
			Dictionary<Buchungscodes, decimal> buchungSummen = new Dictionary<Buchungscodes, decimal>();
			foreach (Buchungscodes code in buchungcodes)
				buchungSummen.Add(code, 0);

			// Bookings are keyed by id. The loop reads only the values.
			Dictionary<long, BuchungBilanz> buchungen = LoadBuchungenWithBuchungscode(mandantId, wirtschaftsjahrId, typ, buchungcodes);

			// These three buckets collect ZHStandardauswertung bookings whose account or counter
			// account has one of the listed functions. They are combined into a single
			// ErtragssteuerFiktiv value after the loop.
			decimal bestandsmehrung = 0;
			decimal bestandsminderung = 0;
			decimal gewSonderposten = 0;
			// Within each bucket a Soll booking subtracts its Betrag and a Haben booking adds it.
			// A booking with any other SollHaben value changes nothing.
			foreach (BuchungBilanz buchung in buchungen.Values)
			{
				// The cast yields null when the cached account is missing or is not a Sachkonto.
				// The ?. comparisons below then evaluate to false instead of throwing.
				Sachkonto konto = CacheLoadKonto(buchung.KontoId) as Sachkonto;
				Sachkonto gegenKonto = CacheLoadKonto(buchung.GKontoId) as Sachkonto;

				// Berechnung für Bestandsmehrung
				if (buchung.Buchungscode == Buchungscodes.ZHStandardauswertung)
				{
					// A match on either the account or the counter account is enough.
					if ( konto?.Funktion == Kontenfunktionen.Bestandsminderung || // 42
						konto?.Funktion == Kontenfunktionen.BestandsminderungUnterjahr || // 43
						gegenKonto?.Funktion == Kontenfunktionen.Bestandsminderung || //42
						gegenKonto?.Funktion == Kontenfunktionen.BestandsminderungUnterjahr //43
						)
					{
						if (buchung.SollHaben == SollHabenKennzeichen.Soll)
							bestandsmehrung -= buchung.Betrag;
						else if (buchung.SollHaben == SollHabenKennzeichen.Haben)
							bestandsmehrung += buchung.Betrag;
						// Each continue makes sure a booking is counted in at most one bucket.
						// Without them, a ZHStandardauswertung booking would also be added to the
						// plain code total further down.
						continue;
					}
				}
				// Berechnung für Bestandsminderung
				if (buchung.Buchungscode == Buchungscodes.ZHStandardauswertung)
				{
					// These functions are checked only after the first group fails to match. A
					// booking that touches both groups therefore lands in bestandsmehrung.
					if (konto?.Funktion == Kontenfunktionen.Bestandsmehrung || // 51
					    konto?.Funktion == Kontenfunktionen.BestandsmehrungUnterjahr || // 52
					    gegenKonto?.Funktion == Kontenfunktionen.Bestandsmehrung || // 51
					    gegenKonto?.Funktion == Kontenfunktionen.BestandsmehrungUnterjahr // 52
					    )
					{
						if (buchung.SollHaben == SollHabenKennzeichen.Soll)
							bestandsminderung -= buchung.Betrag;
						else if (buchung.SollHaben == SollHabenKennzeichen.Haben)
							bestandsminderung += buchung.Betrag;
						continue;
					}
				}
				// Berechnung für statische 7b/Gewerbesonderposten
				if (buchung.Buchungscode == Buchungscodes.ZHStandardauswertung)
				{
					// This third group goes to gewSonderposten. It is checked last among the
					// special groups.
					if (konto?.Funktion ==
					    Kontenfunktionen.UnterkapitalkontenMitunternehmerischeBeteiligungGewerbesteuer || // 38
					    konto?.Funktion ==
					    Kontenfunktionen.UnterkapitalkontenMitunternehmerischeBeteiligungKoerperschaftsteuer || // 39
					    konto?.Funktion == Kontenfunktionen.Ergaenzungsbilanz7bKorrekturKapitalkontoA || // 143
					    konto?.Funktion == Kontenfunktionen.Ergaenzungsbilanz7bKorrekturKapitalkontoB || // 144
					    konto?.Funktion == Kontenfunktionen.GewSonderpostenAuflösung7f || // 149
					    konto?.Funktion == Kontenfunktionen.KapitalkontenPersenGeA_GeVermögensumschichtung || // 155
					    gegenKonto?.Funktion ==
					    Kontenfunktionen.UnterkapitalkontenMitunternehmerischeBeteiligungGewerbesteuer || //38
					    gegenKonto?.Funktion ==
					    Kontenfunktionen.UnterkapitalkontenMitunternehmerischeBeteiligungKoerperschaftsteuer || //39
					    gegenKonto?.Funktion == Kontenfunktionen.Ergaenzungsbilanz7bKorrekturKapitalkontoA || //143
					    gegenKonto?.Funktion == Kontenfunktionen.Ergaenzungsbilanz7bKorrekturKapitalkontoB || //144
					    gegenKonto?.Funktion == Kontenfunktionen.GewSonderpostenAuflösung7f || // 149
					    gegenKonto?.Funktion == Kontenfunktionen.KapitalkontenPersenGeA_GeVermögensumschichtung
					) //155
					{
						// Same sign rule as above: Soll subtracts, Haben adds.
						if (buchung.SollHaben == SollHabenKennzeichen.Soll)
							gewSonderposten -= buchung.Betrag;
						else if (buchung.SollHaben == SollHabenKennzeichen.Haben)
							gewSonderposten += buchung.Betrag;
						continue;
					}
				}
				// Berechnung für alle 'normalen' Umbucher
				if (buchungSummen.ContainsKey(buchung.Buchungscode))
				{
					// ZHStandardauswertung bookings that touch a depreciation account function on
					// either side are left out of the plain total. Bookings with other codes are
					// never filtered this way.
					if (buchung.Buchungscode == Buchungscodes.ZHStandardauswertung && 
					    (IgnoreAfaKontenfunktionen(konto) ||
					     IgnoreAfaKontenfunktionen(gegenKonto)))
						continue;

					// Example: Haben 500 and Soll 200 under the same code give a total of 300.
					if (buchung.SollHaben == SollHabenKennzeichen.Soll)
						buchungSummen[buchung.Buchungscode] -= buchung.Betrag;
					else if (buchung.SollHaben == SollHabenKennzeichen.Haben)
						buchungSummen[buchung.Buchungscode] += buchung.Betrag;
				}
			}

			// Auflösung der Sonderposten mit Rücklageanteil in die Bilanzergebnis-Summen einrechnen
			if (!buchungSummen.ContainsKey(Buchungscodes.ErtragssteuerFiktiv))
				buchungSummen.Add(Buchungscodes.ErtragssteuerFiktiv, gewSonderposten - bestandsmehrung - bestandsminderung);

			// Werte zu Bilanzergebnis hinzufügen oder updaten
			var manager = Pool.GetManager<BilanzergebnisManager>();
			// The record for this mandant and year is loaded. If none exists, it is created and
			// saved first, so the field updates below always have a record to work on.
			var bilanzergebnis = manager.LoadBilanzergebnis(mandantId, wirtschaftsjahrId);
			if (bilanzergebnis == null)
			{
				bilanzergebnis = new Bilanzergebnis {MandantId = mandantId, WirtschaftsjahrId = wirtschaftsjahrId};
				manager.SaveBilanzergebnis(bilanzergebnis);
			}

			// Each code maps to its own Bilanzergebnis field, and the matching flag is ORed into
			// BilanzergebnisAngefordert. Codes with no case are ignored.
			foreach (var item in buchungSummen)
			{
				switch (item.Key)
				{
					case Buchungscodes.ZHStandardauswertung:
						if (typ == BuchungBilanzTypen.Steuerbilanz)
						{
							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.SbAfa;
							bilanzergebnis.SbAfa = item.Value;
						}
						else if (typ == BuchungBilanzTypen.Handelsbilanz)
						{
							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.HbAfa;
							bilanzergebnis.HbAfa = item.Value;
						}

						break;
					// Gewerbesonderposten7g is stored only for the Steuerbilanz. Under the
					// Handelsbilanz its total is computed but discarded.
					case Buchungscodes.Gewerbesonderposten7g:
						if (typ == BuchungBilanzTypen.Steuerbilanz)
						{
							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.SbSAfa;
							bilanzergebnis.SbSAfa = item.Value;
						}

						break;
					case Buchungscodes.ErtragssteuerFiktiv:
						if (typ == BuchungBilanzTypen.Steuerbilanz)
						{
							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.SbIAB;
							bilanzergebnis.SbIAB = item.Value;
						}
						else if (typ == BuchungBilanzTypen.Handelsbilanz)
						{
							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.HbIAB;
							bilanzergebnis.HbIAB = item.Value;
						}

						break;
					case Buchungscodes.AutoUmbClearing:
						if (typ == BuchungBilanzTypen.Steuerbilanz)
						{
							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.SbAutoUmb;
							bilanzergebnis.SbAutoUmb = item.Value;
						}
						else if (typ == BuchungBilanzTypen.Handelsbilanz)
						{
							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.HbAutoUmb;
							bilanzergebnis.HbAutoUmb = item.Value;
						}

						break;
					// The Rueckstellung cases write only when typ equals the balance type the
					// caller named for provisions. This keeps two calls, one per type, from
					// overwriting each other.
					case Buchungscodes.Rueckstellungen:
						if (typ == bilanzTypRueckstellung)
						{
							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.RueckstellungSolmeRex;
							bilanzergebnis.RueckstellungSolmeRex = item.Value;
						}

						break;
					case Buchungscodes.RueckstellungenForderungVorjahr:
						if (typ == bilanzTypRueckstellung)
						{
							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.RueckstellungSolmeRexFordVj;
							bilanzergebnis.RueckstellungSolmeRexFordVj = item.Value;
						}

						break;
					case Buchungscodes.Rueckstellungen13a:
						if (typ == bilanzTypRueckstellung)
						{
							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.RueckstellungGSt;
							bilanzergebnis.RueckstellungGSt = item.Value;
						}

						break;
					case Buchungscodes.Solidaritaetszuschlag:
						if (typ == bilanzTypRueckstellung)
						{
							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.RueckstellungSolmeRexSolz;
							bilanzergebnis.RueckstellungSolmeRexSolz = item.Value;
						}

						break;
					case Buchungscodes.SolidaritaetszuschlagForderungVorjahr:
						if (typ == bilanzTypRueckstellung)
						{
							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.RueckstellungSolmeRexSolzFordVj;
							bilanzergebnis.RueckstellungSolmeRexSolzFordVj = item.Value;
						}

						break;
					case Buchungscodes.Tantiemezahlung:
						if (typ == bilanzTypRueckstellung)
						{
							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.RueckstellungSolmeRexTantiemen;
							bilanzergebnis.RueckstellungSolmeRexTantiemen = item.Value;
						}

						break;
				}
			}

			// A record that still has no id is inserted. An existing one is saved only when its
			// Changed flag shows that a field was modified.
			if (bilanzergebnis.Id == 0)
				manager.InsertNew(bilanzergebnis);
			else if (bilanzergebnis.Changed)
				manager.SaveBilanzergebnis(bilanzergebnis);
		}

		/// <summary>
		/// Gets if the specified sachkonto need to be ignored as there are afa-kontenfunktionen in bestand/bestandumb/gewinnauswahlerfassung
		/// </summary>
		private static bool IgnoreAfaKontenfunktionen(Sachkonto konto)
		{
			// A missing account never causes a booking to be ignored.
			if (konto == null)
				return false;

			// True for the listed depreciation functions. For every other function the method
			// returns false.
			if (konto.Funktion == Kontenfunktionen.AfABetragEbilanzHandelstaxonomie || 
			    konto.Funktion == Kontenfunktionen.Sachanlagenabschreibung || 
			    konto.Funktion == Kontenfunktionen.AutomatischeIntangibleAbschreibungSonstige ||
			    konto.Funktion == Kontenfunktionen.AutomatischeIntangibleAbschreibungLFGUWERTE ||
			    konto.Funktion == Kontenfunktionen.AutomatischeIntangibleAbschreibungLFGUWERTANW ||
			    konto.Funktion == Kontenfunktionen.AutomatischeIntangibleAbschreibungMDH)
				return true;

			return false;
		}

		/// <summary>
		/// Berechnet alle benötigten automatischen Gewinnverbuchungen
		/// Relevant für E-Bilanz und Bilanzergebnis
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool CalculateAutoGewinnverbuchung(long mandantId, IEnumerable<BuchungBilanzTypen> bilanzTypen, IEnumerable<long> wirtschaftsjahrIds)
		{
			// vorbedingungen prüfen
			if ((mandantId <= 0))
				throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", nameof(mandantId));
			// The two sequences are read only after the mandant id has been validated.
			if (bilanzTypen == null)
				throw new ArgumentNullException(nameof(bilanzTypen));
			if (wirtschaftsjahrIds == null)
				throw new ArgumentNullException(nameof(wirtschaftsjahrIds));

			// possible bilanztypen
			var typen = new List<BuchungBilanzTypen>(bilanzTypen);
			// Each enum value other than Handels- and Steuerbilanz is removed from the copy. If
			// the list is then empty, the method returns false without touching the database.
			foreach (BuchungBilanzTypen t in Enum.GetValues(typeof(BuchungBilanzTypen)))
			{
				if ((t != BuchungBilanzTypen.Handelsbilanz) && (t != BuchungBilanzTypen.Steuerbilanz))
					typen.Remove(t);
			}

			// nothing to do
			if (typen.Count == 0)
				return false;

			// gewinnverbuchung einlesen
			bool mandantHandelsmakler = false;
			// The mandant's autogewinnverbuchung flag decides whether anything runs. If no mandant
			// row exists, the flag stays false and the method returns false.
			using (var reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT autogewinnverbuchung FROM mandant WHERE id = " + mandantId))
			{
				if (reader.Read())
					mandantHandelsmakler = VallaliaSQLValues.GetBoolean(reader, 0);
			}

			// gewinnverbuchung vorhanden?
			if (!mandantHandelsmakler)
				return false;

			// Distribution accounts are split by their isjahresfehlbetragkonto flag into two maps
			// of account id to percentage. The join drops accounts whose konto row is marked
			// deleted.
			var mandantGewinnverteilung = new Dictionary<long, decimal>(); //nicht guv konten
			var mandantGewinnverteilungGuv = new Dictionary<long, decimal>(); //guv konten
			string sql =
				$@"
SELECT mgk.kontoid, mgk.isjahresfehlbetragkonto, mgk.prozent 
FROM mandantgewinnverteilungskonto AS mgk
INNER JOIN konto AS k ON k.geloescht= FALSE AND k.id = mgk.kontoid
WHERE mgk.geloescht = FALSE AND mgk.mandantid = {mandantId}";
			using (var reader = VallaliaDataConnector.ExecuteReader(Connection, sql))
			{
				while (reader.Read())
				{
					long kontoId = VallaliaSQLValues.GetLong(reader, 0);
					bool jfbKonto = VallaliaSQLValues.GetBoolean(reader, 1);
					decimal prozent = VallaliaSQLValues.GetDecimal(reader, 2);
					
					// If the same account appears twice, the first percentage read is kept.
					var gewinnverteilung = jfbKonto ? mandantGewinnverteilungGuv : mandantGewinnverteilung;
					if (!gewinnverteilung.ContainsKey(kontoId))
						gewinnverteilung.Add(kontoId, prozent);
				}
			}

			var manager = GetManager<WirtschaftsjahrManager>();
			// The map of years is keyed by id. Ids passed in that are not found in it are skipped
			// silently.
			var wirtschaftsjahre = manager.LoadMandantWirtschaftsjahre(mandantId, false);
			var bilanzergebnisManager = GetManager<BilanzergebnisManager>();

			// changed becomes true only when a booking is removed or saved. Updates to
			// Bilanzergebnis alone do not set it.
			bool changed = false;
			foreach (long wirtschaftsjahrId in wirtschaftsjahrIds)
			{
				// These lists collect affected accounts and months for a single year, across both
				// balance types. Kontenwerte can then be recalculated once per type after saving,
				// instead of per booking.
				var changedKontoIds = new List<long>();
				var changedKontowerte = new List<KontenwertManager.WjYearMonth>();

				if (wirtschaftsjahre.TryGetValue(wirtschaftsjahrId, out Wirtschaftsjahr wj))
				{
					// Closed years are never modified.
					if (wj.Status != WirtschaftsjahrStatus.Geschlossen)
					{
						DateTime endedatum = wj.Endedatum;
						// For Para4Abs3 years only the Handelsbilanz is processed. If the caller
						// asked only for the Steuerbilanz, such a year is skipped entirely.
						bool wirtschaftsjahrIsEuer = wj.Gewinnermittlung == RechtsformGewinnermittlung.Para4Abs3;

						var bilanzTypenWj = new List<BuchungBilanzTypen>(typen);
						if (wirtschaftsjahrIsEuer)
							bilanzTypenWj.Remove(BuchungBilanzTypen.Steuerbilanz);

						if (bilanzTypenWj.Count > 0)
						{
							// If no result is loaded for a type, TryGetValue leaves gewinn at 0. A
							// zero result produces only zero amounts, so existing distribution
							// bookings for that type are removed below.
							Dictionary<BuchungBilanzTypen, decimal> gewinne = LoadErgebnis(mandantId, wirtschaftsjahrId, bilanzTypenWj);

							foreach (var typ in bilanzTypenWj)
							{
								decimal gesamtsumme = 0;
								gewinne.TryGetValue(typ, out decimal gewinn);

								// 1.2) auswählen ob gewinnverteilung oder verlustverteilung benötigt wird
								bool verlustverteilung = gewinn > 0;
								// A positive result uses the accounts not flagged for
								// Jahresfehlbetrag and books Haben. Zero or a negative result uses
								// the flagged accounts and books Soll.
								var mandGewVert = verlustverteilung ? mandantGewinnverteilung : mandantGewinnverteilungGuv;

								// 1.3) bereits eingetragene Gewinnverteilungsbuchungen für diesen bilanztyp laden
								var vorhandeneGewinnverteilungen = new List<BuchungBilanz>(LoadBuchungenAutoGewinnverbuchung(mandantId, wirtschaftsjahrId, typ).Values);

								// 1.x.x) vor dem eigentlichen erstellen, die betraege der konten bestimmen
								var enteilung = new Dictionary<long, decimal>();

								// Every account except the last gets its rounded percentage share
								// of the absolute result. The last account takes the remainder, so
								// the parts always add up to the absolute result even if the
								// percentages do not total 100.
								decimal aufgeteilt = 0;
								var konten = new List<long>(mandGewVert.Keys);
								for (int i = 0; i < konten.Count; i++)
								{
									long kontoId = konten[i];
									
									if (i != konten.Count - 1)
									{
										// Math.Round rounds half to even by default. Example: a
										// result of 1000.01 split 50/50 gives round(500.005) =
										// 500.00 for the first account and 1000.01 - 500.00 =
										// 500.01 for the last.
										decimal aufteilung = Math.Round(Math.Abs(gewinn * (mandGewVert[kontoId] / 100)), 2);										
										enteilung.Add(kontoId, aufteilung);
										aufgeteilt += aufteilung;
									}
									else
									{
										decimal aufteilung = Math.Abs(gewinn) - aufgeteilt;
										enteilung.Add(kontoId, aufteilung);
									}
								}


								// 1.3) bereits eingetragene Gewinnverteilungsbuchungen ändern oder neue erstellen
								var speichern = new List<BuchungBilanz>();
								// Accounts whose share is zero get no booking. Any existing
								// booking for such an account stays in
								// vorhandeneGewinnverteilungen and is deleted below.
								foreach (var konto in enteilung.Keys)
								{
									// nothing to do?
									if (enteilung[konto] == 0)
										continue;

									// bereits zugehörige gewinnverteilung gefunden?
									BuchungBilanz neueBuchung = null;
									// An existing Gebucht booking on the same account is reused so
									// that it keeps its id. Removing it from the list leaves only
									// the obsolete bookings there.
									for (int i = 0; i < vorhandeneGewinnverteilungen.Count; i++)
									{
										if (vorhandeneGewinnverteilungen[i].KontoId == konto && vorhandeneGewinnverteilungen[i].BetragTyp == BuchungswertKennzeichen.Gebucht)
										{
											neueBuchung = vorhandeneGewinnverteilungen[i];
											vorhandeneGewinnverteilungen.RemoveAt(i);
											break;
										}
									}

									decimal betrag = enteilung[konto];
									var sollHaben = verlustverteilung ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;

									if (neueBuchung == null)
									{
										// A new booking is created only when no existing one
										// matched. Its other fields are set below, exactly as for
										// a reused booking.
										neueBuchung = new BuchungBilanz
										{
											MandantId = mandantId,
											WirtschaftsjahrId = wirtschaftsjahrId,
											KontoId = konto,
											Buchungscode = Buchungscodes.Gewinnverteilung,
											Typ = typ
										};
									}

									// alle notwendigen Eigenschaften aktualisieren
									neueBuchung.ZusatzBetraege.RemoveAll();
									// Additional amounts and partial bookings are cleared so that
									// a reused booking carries only the single amount set here.
									neueBuchung.ClearTeilbuchungen();

									// If a reused booking moves from another date to the year end,
									// the months of its old date are recorded too. Without this,
									// the Kontenwerte of those months would keep the old amount.
									// New bookings are excluded by the MinValue check.
									if (neueBuchung.Belegdatum > DateTime.MinValue && neueBuchung.Belegdatum != endedatum)
									{
										foreach (var wjMonat in KontenwertManager.WjYearMonth.GetKontenwertYearMonth(neueBuchung))
										{
											if (!changedKontowerte.Contains(wjMonat))
												changedKontowerte.Add(wjMonat);
										}
									}

									neueBuchung.Belegdatum = endedatum;
									neueBuchung.Zusatztext = "Autom. Gewinnverbuchung";
									neueBuchung.BetragTyp = BuchungswertKennzeichen.Gebucht;
									neueBuchung.Betrag = betrag;
									neueBuchung.BetragKonto = neueBuchung.Betrag;
									neueBuchung.SollHaben = sollHaben;
									neueBuchung.Ueberleitungsart = BuchungUeberleitungsarten.KeinUeberleiten;				
									neueBuchung.SbExport = false;
									neueBuchung.Quelle = Buchungsquellen.Vortragsabgleich;

									gesamtsumme += neueBuchung.Betrag;

									// Only new bookings or bookings whose fields actually changed
									// are saved. Unchanged ones still count toward gesamtsumme.
									if (neueBuchung.Id == 0 || neueBuchung.Changed)
										speichern.Add(neueBuchung);
								}


								// 1.4) alte gewinnverteilungen löschen und speichern methoden aufrufen die buchung neu nummerieren
								using (var tx = StartTransaction())
								{
									// remove
									if (vorhandeneGewinnverteilungen.Count > 0)
									{
										// Removal and saving use CalculationActions.None. Affected
										// accounts and months are collected instead, and
										// Kontenwerte are recalculated once after the commit.
										RemoveBuchungBilanz(vorhandeneGewinnverteilungen, CalculationActions.None);
										changed = true;

										foreach (var buchung in vorhandeneGewinnverteilungen)
										{
											// changed konteninformationen
											foreach (long kontoId in buchung.GetAllKontenIds())
											{
												if (!changedKontoIds.Contains(kontoId))
													changedKontoIds.Add(kontoId);
											}

											// changed kontenwerte speichern
											foreach (var wjMonat in KontenwertManager.WjYearMonth.GetKontenwertYearMonth(buchung))
											{
												if (!changedKontowerte.Contains(wjMonat))
													changedKontowerte.Add(wjMonat);
											}
										}
									}

									// save
									if (speichern.Count > 0)
									{
										SaveBuchungBilanz(speichern, CalculationActions.None);
										changed = true;

										foreach (var buchung in speichern)
										{
											// changed konteninformationen
											foreach (long kontoId in buchung.GetAllKontenIds())
											{
												if (!changedKontoIds.Contains(kontoId))
													changedKontoIds.Add(kontoId);
											}

											// changed kontenwerte speichern
											foreach (var wjMonat in KontenwertManager.WjYearMonth.GetKontenwertYearMonth(buchung))
											{
												if (!changedKontowerte.Contains(wjMonat))
													changedKontowerte.Add(wjMonat);
											}
										}
									}

									// The commit runs only when StartTransaction returned a
									// transaction object.
									tx?.Commit();
								}

								// bilanzergebnishwerte aktualisieren
								var bilanzergebnis = bilanzergebnisManager.LoadBilanzergebnis(mandantId, wirtschaftsjahrId);
								if (bilanzergebnis == null)
								{
									bilanzergebnis = new Bilanzergebnis {MandantId = mandantId, WirtschaftsjahrId = wirtschaftsjahrId};
									bilanzergebnisManager.SaveBilanzergebnis(bilanzergebnis);
								}

								if (typ == BuchungBilanzTypen.Handelsbilanz)
								{
									// The Handelsbilanz values are stored as decimal.
									bilanzergebnis.HbErgebnis = gewinn;
									bilanzergebnis.HbErgebnisVerteilt = gesamtsumme;

									bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.ErgebnisVerteilt;
									bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.Ergebnis;
								}
								else if (typ == BuchungBilanzTypen.Steuerbilanz)
								{
									bilanzergebnis.SbErgebnis = gewinn;
									// The Steuerbilanz distributed total is held as double, so the
									// decimal sum is converted here.
									bilanzergebnis.SbErgebnisVerteilt = (double)gesamtsumme;

									bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.ObjektErgebnisVerteilt;
									bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.ObjektErgebnis;
								}

								bilanzergebnisManager.SaveBilanzergebnis(bilanzergebnis);
								
								// 1.5) kontenwerte neu berechnen und buchungen neu nummerieren
								if (speichern.Count > 0 || vorhandeneGewinnverteilungen.Count > 0)
								{
									// The union covers both saved and deleted bookings, so
									// Kontenwerte are recalculated for every account and month
									// they touched. Renumbering afterwards takes in the new
									// year-end bookings.
									CheckDoCalculateKontenwerte(speichern.Union(vorhandeneGewinnverteilungen), changedKontoIds, changedKontowerte);
									ReOrderBuchungen(mandantId, typ, new long[] {wirtschaftsjahrId}, new[] {BuchungswertKennzeichen.Gebucht}, true);
								}
							}
						}
					}
				}
			}

			// True when any Gewinnverteilung booking was saved or removed in any of the processed
			// years.
			return changed;
		}

		/// <summary>
		/// Setzt die GuV-Werte anhand der Gewinnverteilung auf Bilanzergebnis Ebene.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CalculateBilanzergebnisErgebnisverteilung(long mandantId, IEnumerable<BuchungBilanz> gewinnverbuchungen)
		{
			// parameter prüfen
			if (mandantId <= 0)
				throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", nameof(mandantId));
			// Every booking is checked before anything is written. The first invalid one throws,
			// and no Bilanzergebnis is changed.
			if (gewinnverbuchungen == null)
				throw new ArgumentNullException(nameof(gewinnverbuchungen));

			// Bookings are grouped by year and then by balance type. Contains skips a booking that
			// is passed twice, so it is not summed twice.
			var buchungenJeWj = new Dictionary<long, Dictionary<BuchungBilanzTypen, List<BuchungBilanz>>>();
			foreach (var gew in gewinnverbuchungen)
			{
				if (gew.Buchungscode != Buchungscodes.Gewinnverteilung)
					throw new ArgumentException($"In der Auflistung befindet sich eine Buchung die keine Gewinnverteilungsbuchung ist.", "gewinnverbuchungen");
				if (gew.MandantId != mandantId)
					throw new ArgumentException($"In der Auflistung befindet sich eine Buchung die nicht zum angegebenem Mandanten passt.", "gewinnverbuchungen");
				if (gew.Typ != BuchungBilanzTypen.Handelsbilanz && gew.Typ != BuchungBilanzTypen.Steuerbilanz)
					throw new ArgumentException($"In der Auflistung dürfen sich nur Buchungen aus der Handels- oder Steuerbilanz befinden.", "gewinnverbuchungen");

				if (!buchungenJeWj.TryGetValue(gew.WirtschaftsjahrId, out var gewinaufteilung))
				{
					gewinaufteilung = new Dictionary<BuchungBilanzTypen, List<BuchungBilanz>>();
					buchungenJeWj.Add(gew.WirtschaftsjahrId, gewinaufteilung);
				}

				if (!gewinaufteilung.TryGetValue(gew.Typ, out var bilanzTypenAufteilung))
				{
					bilanzTypenAufteilung = new List<BuchungBilanz>();
					gewinaufteilung.Add(gew.Typ, bilanzTypenAufteilung);
				}

				if (!bilanzTypenAufteilung.Contains(gew))
					bilanzTypenAufteilung.Add(gew);
			}

			// An empty sequence leaves every Bilanzergebnis untouched.
			if (buchungenJeWj.Count == 0)
				return;

			// lade Mandant Informationen
			var wirtschaftsjahre = new Dictionary<long, KeyValuePair<DateTime, bool>>();
			// Each year id is stored with its end date and whether it uses Para4Abs3. The
			// Para4Abs3 flag is passed as mandIsGuv when the accounts are loaded.
			foreach (var wj in GetManager<WirtschaftsjahrManager>().LoadMandantWirtschaftsjahre(mandantId, false).Values)
				wirtschaftsjahre.Add(wj.Id, new KeyValuePair<DateTime, bool>(wj.Endedatum, wj.Gewinnermittlung == RechtsformGewinnermittlung.Para4Abs3));

			var bilanzergebnisManager = GetManager<BilanzergebnisManager>();
			foreach (long wjId in buchungenJeWj.Keys)
			{
				if (wirtschaftsjahre.TryGetValue(wjId, out var wjInfo))
				{
					DateTime wjEnde = wjInfo.Key;
					bool wjEuer = wjInfo.Value;

					// Accounts are resolved as of the year's end date. If none qualifies, the year
					// keeps its stored values.
					var gewinnverteilungsKonten = LoadGuVKonten(mandantId, wjEnde, wjEuer);
					if (gewinnverteilungsKonten.Count == 0)
						continue;

					foreach (var typ in buchungenJeWj[wjId].Keys)
					{
						// Gewinn / Verlust ermitteln
						decimal gewinnVerlust = 0;
						// The result is the negated total balance. Example: balances of -1500 and
						// 500 sum to -1000, which gives a result of 1000.
						foreach (var kw in LoadKontenwerte(gewinnverteilungsKonten, mandantId, wjId, typ).Values)
							gewinnVerlust += kw.Saldo;
						gewinnVerlust = -gewinnVerlust; // invertieren. Gewinn und Verlust werden als positive Zahlen hinterlegt

						// Gewinnausschüssungen oder Verlustanteile summieren
						decimal gewinnverschiebung = 0;
						// Bookings marked as deleted do not count toward the distributed amount.
						foreach (var gew in buchungenJeWj[wjId][typ])
						{
							if (!gew.Geloescht)
								gewinnverschiebung += gew.Betrag;
						}

						// bilanzergebnis laden
						var bilanzergebnis = bilanzergebnisManager.LoadBilanzergebnis(mandantId, wjId);
						if (bilanzergebnis == null)
						{
							bilanzergebnis = new Bilanzergebnis {MandantId = mandantId, WirtschaftsjahrId = wjId};
							bilanzergebnisManager.SaveBilanzergebnis(bilanzergebnis);
						}

						// werte setzen
						if (typ == BuchungBilanzTypen.Handelsbilanz)
						{
							bilanzergebnis.HbErgebnis = gewinnVerlust;
							// The distributed total takes the sign of the result. Example: a loss
							// of -1000 with bookings of 600 and 400 stores -1000.
							bilanzergebnis.HbErgebnisVerteilt = gewinnverschiebung * (gewinnVerlust < 0 ? -1 : 1);

							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.ErgebnisVerteilt;
							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.Ergebnis;
						}
						else if (typ == BuchungBilanzTypen.Steuerbilanz)
						{
							bilanzergebnis.SbErgebnis = gewinnVerlust;
							// Same sign rule as for the Handelsbilanz, converted to double for the
							// Steuerbilanz field.
							bilanzergebnis.SbErgebnisVerteilt = (double)(gewinnverschiebung * (gewinnVerlust < 0 ? -1 : 1));

							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.ObjektErgebnisVerteilt;
							bilanzergebnis.BilanzergebnisAngefordert |= BilanzergebnisTyp.ObjektErgebnis;
						}

						bilanzergebnisManager.SaveBilanzergebnis(bilanzergebnis);
					}
				}
			}
		}

		/// <summary>
		/// Gibt die Sachkonten für die Gewinn- und Verlust Rechnung zurück
		/// </summary>
		/// <param name="mandantId">Mandant</param>
		/// <param name="stichtag">Stichtag für die auslesung der Daten</param>
		/// <param name="mandIsGuv">Kennzeichnung, ob die Buchhaltung in EBilanz-GuV erfolgt</param>
		public List<long> LoadGuVKonten(long mandantId, DateTime stichtag, bool mandIsGuv)
		{
			// Runs without a way to cancel.
			return LoadGuVKonten(mandantId, stichtag, mandIsGuv, CancellationToken.None);
		}

		/// <summary>
		/// Gets anhand der Gewinn- und Verlustkonten.
		/// </summary>
		/// <param name="mandantId">Mandant</param>
		/// <param name="stichtag">Stichtag für die auslesung der Daten</param>
		/// <param name="mandIsGuv">Kennzeichnung, ob die Buchhaltung in EBilanz-GuV erfolgt</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public List<long> LoadGuVKonten(long mandantId, DateTime stichtag, bool mandIsGuv, CancellationToken cancellationToken)
		{
			try
			{
				// mandIsGuv selects the column that holds the GuV classification.
				string guvAttribut = "bilanzguv";
				if (mandIsGuv)
					guvAttribut = "bilanzguv43";

				var konten = new Dictionary<long, bool>();

				// DISTINCT ON keeps one row per account. Because of ORDER BY gueltigab DESC, that
				// row is the newest kontodaten valid on or before stichtag. The outer query then
				// keeps only accounts whose newest classification is GuVpflichtig.
				string sql = "SELECT * FROM ( " +
				             // distinct on mit order by ausprobiert. limit statt select ausprobiert: beides nicht schneller als diese variante
				             " SELECT DISTINCT ON (1) k.id, skd." + guvAttribut + " FROM sachkonto AS sk " +
				             " INNER JOIN konto AS k ON sk.geloescht = FALSE AND k.id = sk.id " +
				             " INNER JOIN kontodaten AS kd ON kd.geloescht = FALSE AND kd.kontoid = k.id AND kd.gueltigab <= " + VallaliaDbUtils.DateToSQL(stichtag, Connection.ServerType) +
				             " INNER JOIN sachkontodaten AS skd ON skd.geloescht = FALSE AND skd.id = kd.id " +
				             " WHERE k.geloescht = FALSE AND k.mandantid = " + mandantId +
				             " ORDER BY k.id, kd.gueltigab DESC " +
				             " ) AS x WHERE x." + guvAttribut + "= " + (int)SachkontoBilanzGuV.GuVpflichtig; // 1=Bilanz, 2=GuV

				using (var command = CreateCommand(sql, cancellationToken))
				{
					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							long kontoId = VallaliaSQLValues.GetLong(reader, 0);

							// The first row for each account wins. The guv check repeats the outer
							// SQL filter, so every stored value is true.
							if (!konten.ContainsKey(kontoId))
							{
								bool guv = VallaliaSQLValues.GetInt(reader, 1) == (int)SachkontoBilanzGuV.GuVpflichtig;
								konten.Add(kontoId, guv);
							}
						}
					}
				}

				var retValue = new List<long>();
				foreach (long kontoId in konten.Keys)
				{
					if (konten[kontoId])
						retValue.Add(kontoId);
				}

				return retValue;
			}
			catch
			{
				// While cancellation is requested, any exception is turned into an
				// OperationCanceledException. Otherwise the original exception is rethrown with
				// its stack trace.
				if (cancellationToken.IsCancellationRequested)
					throw new OperationCanceledException(cancellationToken);
				throw;
			}
		}
	}
}

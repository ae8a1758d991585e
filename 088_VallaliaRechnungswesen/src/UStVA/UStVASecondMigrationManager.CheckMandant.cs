/*
 * Migrates one Mandant's stored Abgaben for one year into UStVASecondMeldung records, and then
 * links the Meldungen of subsidiary Mandanten to the consolidated main Meldung. For each of UStVA,
 * ZM and SVZ, MigrateMandantJahrMeldungen loads the Abgaben and their submitted values. It uses
 * GetMeldeinfosAbgabe to turn each Zeitraum into year, month, rhythm, end date and period number,
 * and then either collects reasons against migrating (check mode) or writes Meldung,
 * Meldung-Buchung and SVZ rows. The non-SVZ Meldungen it returns, paired with their Konsolidiert
 * flag, feed MigrateMandantJahrMeldungenSetHauptmeldung, which reads their Ids and so only makes
 * sense after a writing run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.UStVA
{
	public partial class UStVASecondMigrationManager
	{
		/// <summary>
		/// Returns true when no issue was found. With onlyCheckIsPossible, each problem is
		/// collected into whyNot and nothing is written; otherwise the first problem throws
		/// InvalidOperationException, and meldungen is filled with the written non-SVZ Meldungen.
		/// </summary>
		private bool MigrateMandantJahrMeldungen(DrariRia.Mandant m, int jahr, string statusTitleMdMeldungen, bool onlyCheckIsPossible, out List<(UStVASecondMeldung Meldung, bool Konsolidiert)> meldungen, out string whyNot)
		{
			// Used in the `Wert == eins` flag checks further down, where a missing Kennzahl gives
			// a null Wert and therefore false.
			var eins = 1;

			var issues = new List<string>();
			meldungen = new List<(UStVASecondMeldung, bool)>();

			// Each tuple pairs the form kind with its display text; the pair is passed on as
			// `current` so error messages can name the form.
			foreach (var current in new[]{ (UStVAFormularArt.UStVA, "UStVA"), (UStVAFormularArt.ZM, "ZM"), (UStVAFormularArt.SVZ, "SVZ") })
			{
				var meldeart = current.Item1;
				var meldeartText = current.Item2;

				cancellationToken.ThrowIfCancellationRequested();

				var statusTextJahrUStVA = statusTitleMdMeldungen + Environment.NewLine
					+ string.Format("{0} Abgaben für {1} werden ermittelt", meldeartText, jahr);
				SetStatus(statusTextJahrUStVA, true);

				// posi: pos. Abgaben, werden immer verarbeitet - nur ZM und UStVA sind beteiligt
				List<UStVAAbgabe> posiAbgaben = null;
				// negi: neg. Abgaben/Vergütungen, für Konsolidierungsstornos - alle Meldearten sind beteiligt
				List<UStVAAbgabe> negiAbgaben = Pool.GetManager<UStVAAbgabeManager>().LoadUStVAAbgaben(m.Id, jahr, meldeart, true);

				// The load with flag true takes precedence: rows from the false load are added
				// only for a Zeitraum not already present. The GroupBy below then keeps the last
				// Abgabe per Zeitraum, which collapses duplicates within the true load.
				negiAbgaben.AddRange(Pool.GetManager<UStVAAbgabeManager>().LoadUStVAAbgaben(m.Id, jahr, meldeart, false)
					.Where(x => !negiAbgaben.Any(y => y.Zeitraum == x.Zeitraum)));

				// nach Zeitraum filtern
				negiAbgaben = negiAbgaben
					.GroupBy(x => x.Zeitraum, x => x)
					.Select(x => x.Last())
					.ToList();

				// Abgaben gibt es von einer Meldeart nur einmal je Mandant/Zeitraum
				if (negiAbgaben.Count > 0)
				{
					cancellationToken.ThrowIfCancellationRequested();

					// negw: neg. Werte, für Konsolidierungsstornos - alle Meldearten sind beteiligt
					var negiWerte = LesenAbgegebeneWerte(m.Id, jahr, meldeart, true);
					// Same precedence for the values, keyed by Zeitraum and Kennzahl together.
					negiWerte.AddRange(LesenAbgegebeneWerte(m.Id, jahr, meldeart, false)
						.Where(x => !negiWerte.Any(y => y.Zeitraum == x.Zeitraum && y.Kennzahl == x.Kennzahl)));

					// Holds the last reported progress halved, so the status text is refreshed
					// only when progress moves into a new 2% step.
					var counter1 = 0;
					for (var i = 0; i < negiAbgaben.Count; i++)
					{
						var abgabe = negiAbgaben[i];

						cancellationToken.ThrowIfCancellationRequested();

						// Nullmeldungen never produce a Meldung.
						if (abgabe.Abgabeart == UStVAAbgabeart.eUStV_Nullmeldung)
						{
							continue;
						}

						// Only Use falls through to the code below; Error is recorded or thrown,
						// and Ignore (unknown period, non-quarter-end month) is skipped silently.
						var use = GetMeldeinfosAbgabe(m, abgabe, current, out var meldeinfos, out var whyNotMeldeInfo);
						switch (use)
						{
							// Fehler-Problem
							case UStVAAbgabeUses.Error:
							{
								if (onlyCheckIsPossible) issues.Add(whyNotMeldeInfo); else throw new InvalidOperationException(whyNotMeldeInfo);
								continue;
							}
							case UStVAAbgabeUses.Ignore:
							{
								continue;
							}
						}

						List<UStVAWerte> werte;
						List<UStVASecondMeldungBuchung> meldungsBuchungen;
						// A Konsolidierungsstorno for UStVA or ZM requires a consolidated Abgabe
						// with flag true for the same Zeitraum; without one, the storno is
						// reported instead of migrated.
						if ((meldeart == UStVAFormularArt.UStVA || meldeart == UStVAFormularArt.ZM) && (
							abgabe.Abgabeart == UStVAAbgabeart.KonsolidierungsstornoAbgabe
							|| abgabe.Abgabeart == UStVAAbgabeart.KonsolidierungsstornoVergütung))
						{
							// Declared inside the form loop, so it is loaded lazily at most once
							// per form kind, and only if a storno occurs.
							if (posiAbgaben is null)
							{
								posiAbgaben = Pool.GetManager<UStVAAbgabeManager>().LoadUStVAAbgaben(MandantId, jahr, meldeart, true);
							}

							if (!posiAbgaben.Any(x => x.Konsolidiert && x.Zeitraum == abgabe.Zeitraum))
							{
								var why = $"Es ist eine {meldeartText} für den Zeitraum {abgabe.Zeitraum} beim Mandanten {m.Nummer} für die Konsolidierung vorhanden, wurde aber nicht verschickt. Bitte verarbeiten Sie diese Konsolidierung. (Abgabe-Id: {abgabe.Id}).";
								if (onlyCheckIsPossible) issues.Add(why); else throw new InvalidOperationException(why);
								continue;
							}
						}

						// In check mode each Abgabe stops here, so only validation runs and
						// nothing is written.
						if (!onlyCheckIsPossible)      
						{
							cancellationToken.ThrowIfCancellationRequested();

							werte = negiWerte.Where(x => x.Zeitraum == abgabe.Zeitraum).ToList();

							// Meldung

							var meldung = new UStVASecondMeldung()
							{
								IstMigrationAltePgUStVA = true,
								MandantId = m.Id,
								VAJahr = meldeinfos.Jahr,
								VARhythmus = meldeinfos.Rhythmus,
								VAZeitraum = meldeinfos.VAZeitraum,
								VAKlardatum = meldeinfos.VAKlardatum,
								Meldedatum = abgabe.Datum,
								Meldeart = meldeart,
								Abgabeart = abgabe.Abgabeart,
								ElsterPoolId = abgabe.ElsterPoolId,
								BearbeitbareKz = CreateMeldungBearbeitbareKz(meldeart, meldeinfos.Jahr, meldeinfos.Rhythmus, meldeinfos.VAZeitraum, werte),
								ErgebnisbuchungId = abgabe.ErgebnisbuchungId,
							};

							if (meldeart == UStVAFormularArt.UStVA)
							{
								// Takes the value of Kennzahl 83 for this period, or 0 when that
								// Kennzahl is absent.
								meldung.BemessungsgrundlageSVZ = werte.FirstOrDefault(x => x.Kennzahl == 83)?.Wert ?? 0;
							}

							// Meldung-Buchungen

							meldungsBuchungen = new List<UStVASecondMeldungBuchung>();

							if (meldeart == UStVAFormularArt.UStVA || meldeart == UStVAFormularArt.ZM)
							{
								// Monthly filings link only their own month. A quarterly filing is
								// widened to the three months of its quarter, e.g. Monat 6 gives
								// {4,5,6}; GetMeldeinfosAbgabe passes only 3, 6, 9 or 12 for
								// quarters, so a match exists.
								var vamxs = new int[] { meldeinfos.Monat };
								if (meldeinfos.Rhythmus == UStVARhythmus.Quartal)
								{
									var vamxss = new List<int[]>();
									vamxss.Add(new[] { 1, 2, 3 });
									vamxss.Add(new[] { 4, 5, 6 });
									vamxss.Add(new[] { 7, 8, 9 });
									vamxss.Add(new[] { 10, 11, 12 });

									vamxs = vamxss.FirstOrDefault(x => x.Contains(meldeinfos.Monat));
								}

								// Each returned Buchung id becomes a link row pointing at the
								// in-memory meldung; these rows are saved only after the meldung
								// itself is inserted.
								foreach (var ubuId in Pool.GetManager<UStVASecondBuchungManager>().LoadUStVABuchungIds(m.Id, meldeinfos.Jahr,
									vamxs, (meldeart, true), cancellationToken))
								{
									meldungsBuchungen.Add(new UStVASecondMeldungBuchung() { Meldung = meldung, UStVABuchungId = ubuId });
								}
							}

							// SVZ

							UStVASecondSVZ svz = null;

							if (meldeart == UStVAFormularArt.SVZ)
							{
								var s = new UStVASecondSVZ()
								{
									MandantId = m.Id,
									VAJahrQuelle = meldeinfos.Jahr,
								};
								// A December filing targets the following year: Jahr J with Monat
								// 12 gives VAJahrZiel J+1.
								s.VAJahrZiel = meldeinfos.Monat == 12 ? (short)(meldeinfos.Jahr + 1) : meldeinfos.Jahr;
								// Plain SVZ only when the rhythm is not quarterly and Kennzahl 110
								// is missing or zero; every other case becomes SVZQuartal.
								s.SVZArt = meldeinfos.Rhythmus != UStVARhythmus.Quartal && (werte.FirstOrDefault(x => x.Kennzahl == 110)?.Wert ?? decimal.Zero) == decimal.Zero ? UStVASecondSVZArt.SVZ : UStVASecondSVZArt.SVZQuartal;
								s.Meldung = meldung;
								s.Berichtigung = werte.FirstOrDefault(x => x.Kennzahl == 10)?.Wert == eins;
								s.Verrechnung = werte.FirstOrDefault(x => x.Kennzahl == 29)?.Wert == eins;
								s.Einzugsermaechtigung = werte.FirstOrDefault(x => x.Kennzahl == 26)?.Wert == eins;
								s.ErgaenzendeAngaben = werte.FirstOrDefault(x => x.Kennzahl == 23)?.Text;
								s.BetragSchaetzung = werte.FirstOrDefault(x => x.Kennzahl == 101)?.Wert ?? decimal.Zero;
								s.BetragSchaetzungElftel = werte.FirstOrDefault(x => x.Kennzahl == 102)?.Wert ?? decimal.Zero;
								// The short cast truncates any fractional part of the stored
								// value.
								s.AnzahlMonate = (short)(werte.FirstOrDefault(x => x.Kennzahl == 105)?.Wert ?? decimal.Zero);
								s.BetragElftelGemeldet = werte.FirstOrDefault(x => x.Kennzahl == 38)?.Wert ?? decimal.Zero;
								s.VARhythmus = meldeinfos.Rhythmus;
								s.IsSchaetzung = werte.FirstOrDefault(x => x.Kennzahl == 112)?.Wert == eins;
								s.IsNeugruendung = werte.FirstOrDefault(x => x.Kennzahl == 111)?.Wert == eins;

								svz = s;
							}

							// INSERT/UPDATE

							if (meldung.Id == 0)
							{
								// The meldung was just constructed, so its Id is 0 and it is
								// always inserted; this must precede the Buchung and SVZ inserts,
								// which reference it.
								Pool.GetManager<UStVASecondMeldungManager>().InsertNew(meldung);
							}
							else if (meldung.Changed)
							{
								Pool.GetManager<UStVASecondMeldungManager>().UpdateExisting(meldung);
							}

							foreach (var meldungsBuchung in meldungsBuchungen)
							{
								cancellationToken.ThrowIfCancellationRequested();

								if (meldungsBuchung.Id == 0)
								{
									Pool.GetManager<UStVASecondMeldungBuchungManager>().InsertNew(meldungsBuchung);
									continue;
								}

								if (meldungsBuchung.Changed)
								{
									Pool.GetManager<UStVASecondMeldungBuchungManager>().UpdateExisting(meldungsBuchung);
								}
							}

							// svz is non-null only for the SVZ form kind.
							if (svz is not null && svz.Id == 0)
							{
								Pool.GetManager<UStVASecondSVZManager>().InsertNew(svz);
							}
							else if (svz is not null && svz.Changed)
							{
								Pool.GetManager<UStVASecondSVZManager>().UpdateExisting(svz);
							}

							// SVZ Meldungen are not returned and so never receive a
							// HauptMeldungId.
							if (meldeart != UStVAFormularArt.SVZ)
							{
								meldungen.Add((meldung, abgabe.Konsolidiert));
							}

							// Uses the index before the current item counts, e.g. i=7 of 50 gives
							// 14%; the last item reports 98%, so 100% is never shown.
							var progress = (int)(i / (double)negiAbgaben.Count * 100);
							if ((progress / 2) != counter1)
							{
								SetStatus($"{statusTextJahrUStVA}{Environment.NewLine}{progress}% ", true);
								counter1 = progress / 2;
							}
						}
					}
				}
			}

			// Empty string when there were no issues.
			whyNot = string.Join(Environment.NewLine, issues);
			return issues.Count == 0;
		}

		/// <summary>
		/// For each consolidated UStVA or ZM Meldung, finds subsidiary Mandanten whose
		/// consolidation covers that period and points their matching Meldungen at it.
		/// </summary>
		private void MigrateMandantJahrMeldungenSetHauptmeldung(int abJahr, List<(UStVASecondMeldung Meldung, bool Konsolidiert)> meldungen)
		{
			var konsolidierungen = GetKonsolidierung(abJahr);

			foreach (var hauptMeldung in meldungen.Where(x => x.Konsolidiert).Select(x => x.Meldung))
			{
				cancellationToken.ThrowIfCancellationRequested();

				if (!(hauptMeldung.Meldeart == UStVAFormularArt.UStVA || hauptMeldung.Meldeart == UStVAFormularArt.ZM))
				{
					continue;
				}

				var jahr = hauptMeldung.VAJahr;
				var monat = hauptMeldung.VAKlardatum.Month;
				// Encodes the period as year*100+month, the same form used for the Von/Bis
				// comparisons below, e.g. month 9 of year J gives J*100+9.
				var zeitraum = jahr * 100 + monat;

				// Both kinds check the general VonDatum/BisDatum range, with DateTime.MinValue
				// meaning open. ZM additionally needs a non-empty main UStId equal to the
				// subsidiary's, and a ZM range that is either fully unset or has a set start at or
				// before the period.
				var konsss = hauptMeldung.Meldeart == UStVAFormularArt.ZM
					? konsolidierungen.Where(x => x.HauptmandantId == MandantId
						&& !string.IsNullOrEmpty(GetMandant(x.HauptmandantId).UStId)
						&& string.Compare(GetMandant(x.HauptmandantId).UStId, GetMandant(x.NebenmandantId).UStId) == 0
						&& ((x.VonDatumZM == DateTime.MinValue && x.BisDatumZM == DateTime.MinValue)
						|| (x.VonDatumZM != DateTime.MinValue && zeitraum >= (x.VonDatumZM.Year * 100 + x.VonDatumZM.Month)
						&& (x.BisDatumZM == DateTime.MinValue || zeitraum <= (x.BisDatumZM.Year * 100 + x.BisDatumZM.Month))))
						&& (x.VonDatum == DateTime.MinValue || jahr * 100 + monat >= (x.VonDatum.Year * 100 + x.VonDatum.Month))
						&& (x.BisDatum == DateTime.MinValue || jahr * 100 + monat <= (x.BisDatum.Year * 100 + x.BisDatum.Month)))
					: konsolidierungen.Where(x => x.HauptmandantId == MandantId
						&& (x.VonDatum == DateTime.MinValue || jahr * 100 + monat >= (x.VonDatum.Year * 100 + x.VonDatum.Month))
						&& (x.BisDatum == DateTime.MinValue || jahr * 100 + monat <= (x.BisDatum.Year * 100 + x.BisDatum.Month)));

				var nebenMandIds = konsss.Select(x => x.NebenmandantId).ToHashSet();

				// Matches on Meldeart, year, rhythm and VAZeitraum, within the same list passed
				// in.
				foreach (var nebenmandMeldung in meldungen.Select(x => x.Meldung).Where(x => nebenMandIds.Contains(x.MandantId)
					&& hauptMeldung.Meldeart == x.Meldeart
					&& hauptMeldung.VAJahr == x.VAJahr
					&& hauptMeldung.VARhythmus == x.VARhythmus
					&& hauptMeldung.VAZeitraum == x.VAZeitraum))
				{
					nebenmandMeldung.HauptMeldungId = hauptMeldung.Id;
					// Each matched Meldung is saved immediately, one update per match.
					Pool.GetManager<UStVASecondMeldungManager>().UpdateExisting(nebenmandMeldung);
				}
			}
		}

		/// <summary>
		/// Maps an Abgabe's Zeitraum to year, month, rhythm, last day of the period and a period
		/// number (month for monthly, quarter number for quarterly filings).
		/// </summary>
		private static UStVAAbgabeUses GetMeldeinfosAbgabe(DrariRia.Mandant m, UStVAAbgabe abgabe, (UStVAFormularArt Art, string ArtText) current, out (short Jahr, short Monat, UStVARhythmus Rhythmus, DateTime VAKlardatum, short VAZeitraum) infos, out string whyNot)
		{
			// Zeitraum is split as year*100+unit, e.g. J*100+6 gives Jahr J and units 6.
			var jahr = (short)(abgabe.Zeitraum / 100);
			var units = (short)(abgabe.Zeitraum % 100);
			// Zeitraum unbekannte
			if (units > 12)
			{
				// A unit above 12 is ignored without any message.
				infos = (0, 0, 0, DateTime.MinValue, 0);
				whyNot = null;
				return UStVAAbgabeUses.Ignore;
			}

			// For SVZ a unit of 0 is treated as month 1; for the other forms it is an error.
			if (units == 0 && current.Art == UStVAFormularArt.SVZ)
			{
				units = 1;
			}
			else if (units == 0)
			{
				infos = (0, 0, 0, DateTime.MinValue, 0);
				whyNot = $"Unbekannter {current.ArtText} Zeitraum {abgabe.Zeitraum} beim Mandanten {m.Nummer} (Abgabe-Id: {abgabe.Id}).";
				return UStVAAbgabeUses.Error;
			}

			var intervall = abgabe.Abgabeintervall;
			// Problem im Datensatz
			if (intervall == UStVARhythmus.None)
			{
				infos = (0, 0, 0, DateTime.MinValue, 0);
				whyNot = $"Keine {current.ArtText} Rhythmusangabe für Zeitraum {abgabe.Zeitraum} beim Mandanten {m.Nummer} (Abgabe-Id: {abgabe.Id}).";
				return UStVAAbgabeUses.Error;
			}

			// Last day of the unit's month, e.g. units 2 gives the 28th or 29th.
			var klardatum = new DateTime(jahr, units, DateTime.DaysInMonth(jahr, units));
			var zeitraum = units;

			if (intervall == UStVARhythmus.Quartal)
			{
				// Quarterly filings are accepted only at quarter-end months, e.g. 6 gives zeitraum
				// 2; any other month is ignored.
				var zeitrs = new List<int>(new[] { 3, 6, 9, 12 });
				var zeitri = zeitrs.IndexOf(units);
				if (zeitri >= 0)
				{
					klardatum = new DateTime(jahr, units, DateTime.DaysInMonth(jahr, units));
					zeitraum = (short)(zeitri + 1);
				}
				else
				{
					infos = (0, 0, 0, DateTime.MinValue, 0);
					whyNot = null;
					return UStVAAbgabeUses.Ignore;
				}
			}

			// Monat keeps the raw month even for quarters, which the caller uses to pick the
			// quarter's months.
			infos = (jahr, units, intervall, klardatum, zeitraum);
			whyNot = null;
			return UStVAAbgabeUses.Use;
		}
	}
}

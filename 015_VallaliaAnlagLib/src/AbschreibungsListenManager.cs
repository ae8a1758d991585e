/*
 * Keeps the Handelsbilanz depreciation postings of an asset in step with the general ledger, and
 * picks the accounts that asset disposals are posted against. The partial manager walks an asset's
 * Handelsbilanz entries dated after a given posting. Depending on an entry's kind and on whether a
 * depreciation posting exists in its month, it posts either the unposted remainder or a reversal
 * of the amount already posted. It then updates or removes the entries through the passed
 * AfaBuchungManager. The static helper chooses a disposal counter-account by gain or loss and by
 * position type, importing it from the archive when the client lacks one, and groups JVZ balance
 * postings by account. Small comparers give Id-based equality for dictionary and set keys.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common;
using Vallalia.COM;
using Vallalia.Rechnungswesen;
using Vallalia.Kap;
using System.Data.Common;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using Vallalia.Common.Misc;
using Vallalia.Rechnungswesen.Lib;
using Vallalia.BusinessObjects;
using Vallalia.Common.Exceptions;

namespace Vallalia.Anlag.Lib
{
	public partial class AfaBuchungBilanzFibuManager : BuchungBilanzManager
	{

		/// <summary>
		/// Handles only entries of BuchungHbCollection dated strictly after b whose kind is
		/// AbgangHandelsbilanz or BestandsaenderungZugang. Every ledger posting it creates is dated
		/// in month m, the period month containing b's date, not in the entry's own month. It
		/// returns true whatever was posted.
		/// </summary>
		private bool UpdateNachUmbuchungHb(AfaMandant mandant, AfaWgPositionCollection positionen, AfaBuchungManager buchMgr, AfaBuchErfassungManager erfBuchMgr, AfaWgKonto k, AfaBuchung b, AfaWirtschaftsgut wg, Steuerschluessel sts99)
		{
			bool changed = false;
			string buchText = String.Empty;
			Sachkonto gKonto = k.PgSachkonto;
			// Default counter-account for the postings below. Both this and gKonto can be replaced
			// inside the loop, and the replacement then holds for every later entry as well.
			Sachkonto gRestbuchwertKonto = GetGegenkontoDirekteAfa(mandant, k, positionen);
			AfaMonat m = mandant.ZeitraumCollection.FindFirstPgZeitraumMonat(b.Buchungsdatum);

			decimal revBetrag;
			foreach (AfaBuchung hb in wg.BuchungHbCollection)
			{
				// Reset for each entry so that only the current entry decides whether it is
				// removed at the end of the loop body.
				changed = false;
				if (hb.Buchungsdatum <= b.Buchungsdatum) continue;
				if (hb.AfaBuchungsart == AfaWgBuchungsart.AbgangHandelsbilanz || hb.AfaBuchungsart == AfaWgBuchungsart.BestandsaenderungZugang)
				{
					if (hb.AfaBuchungsart == AfaWgBuchungsart.BestandsaenderungZugang)
					{
						// Overwrites both accounts through out parameters. Because they are
						// declared outside the loop, entries processed after a
						// BestandsaenderungZugang keep using these accounts.
						GetKontenKalkAfa(mandant, out gRestbuchwertKonto, out gKonto);
					}

					// Looks for an AfaHandelsbilanz posting from the first day of hb's month up to
					// hb's date. For an hb on the 17th of a month, it checks the 1st to the 17th
					// of that month.
					if (wg.CheckHasBuchung(new DateTime(hb.Buchungsdatum.Year, hb.Buchungsdatum.Month, 1), hb.Buchungsdatum, AfaWgBuchungsart.AfaHandelsbilanz))
					{
						// Only the not yet posted remainder is sent. AfaLaufend 300 and AfaGebucht
						// 200 give 100, and equal values skip the entry entirely.
						revBetrag = hb.AfaLaufend - hb.AfaGebucht;

						if (revBetrag == 0)
							continue;
						buchText = String.Format("AfA {0} WG: {1}", hb.Buchungsdatum.ToString("dd.MM.yyyy"), wg.Nummer);
						// The Id checks below show the returned posting can already carry an Id
						// and a deleted flag, so it is handled as either a new or a stored record.
						Vallalia.Rechnungswesen.BuchungBilanz bs = CreateAfaFibuBuchungBilanz(null, revBetrag, m, gRestbuchwertKonto, gKonto, wg.Kostenstelle, mandant, sts99, buchText);
						if (bs != null)
						{
							// Saving happens only when Berechnung reports None. A posting that is
							// new (Id 0) or changed is saved, and a stored one flagged as deleted
							// is first undeleted both in memory and through buchMgr.
							if (Berechnung(bs, m.Ende) == BerechnungResults.None)
							{
								if (bs.Id == 0 || bs.Changed)
								{
									if (bs.Id != 0 && bs.Geloescht)
									{
										bs.Geloescht = false;
										buchMgr.Undelete(bs.Id);
									}
									this.SaveBuchungBilanz(bs);
								}
							}
							// The link to account k for month m is set even when Berechnung
							// returned something other than None, in which case the posting was
							// not saved.
							SetBuchungBilanzFibu(BetrachtungBilanz.Handelsbilanz, bs, m, k);
						}
						// b counts as fully posted from here on. hb is marked fully posted only when
						// its date falls inside month m.
						b.AfaGebucht = b.AfaLaufend;
						buchMgr.UpdateExisting(b);
						if (m.ContainsDate(hb.Buchungsdatum))
						{
							hb.AfaGebucht = hb.AfaLaufend;
							buchMgr.UpdateExisting(hb);
						}
						changed = true;
						// This continue skips the RemoveExisting step at the end of the loop, so
						// entries handled in this branch stay in buchMgr after being updated.
						continue;
					}
					else
					{
						buchText = hb.Buchungsherkunft.ToString();
						// Without an AfaHandelsbilanz posting in hb's month, the amount already
						// posted for hb is reversed. AfaGebucht 120 becomes -120, -80 becomes 80,
						// and 0 stays 0.
						revBetrag = hb.AfaGebucht;
						if (revBetrag > 0)
						{
							revBetrag = 0 - revBetrag;
						}
						else
						{
							revBetrag = Math.Abs(revBetrag);
						}
						// Reverses only entries already linked to a balance posting, and only when
						// there is something to reverse.
						if (hb.BilanzBuchungId > 0 && revBetrag != 0)
						{
							buchText = String.Format("AfA {0} WG: {1}", hb.Buchungsdatum.ToString("dd.MM.yyyy"), wg.Nummer);
							Vallalia.Rechnungswesen.BuchungBilanz bs = CreateAfaFibuBuchungBilanz(null, revBetrag, m, gRestbuchwertKonto, gKonto, wg.Kostenstelle, mandant, sts99, buchText);
							if (bs != null)
							{
								if (Berechnung(bs, m.Ende) == BerechnungResults.None)
								{
									if (bs.Id == 0 || bs.Changed)
									{
										if (bs.Id != 0 && bs.Geloescht)
										{
											bs.Geloescht = false;
											buchMgr.Undelete(bs.Id);
										}
										SaveBuchungBilanz(bs);
									}
									// Set whenever Berechnung succeeded, even if nothing needed
									// saving, and this is what leads to RemoveExisting for the
									// entry.
									changed = true;
								}
							}
						}
					}
				}
				if (changed)
				{
					// Only the reversal branch can reach this with changed set, because the other
					// branch leaves through continue.
					buchMgr.RemoveExisting(hb);
				}
			}

			return true;
		}

		/// <summary>
		/// Removes the balance posting linked to b through the base manager and returns true. A
		/// non-null BilanzBuchung of any type other than Vallalia.Rechnungswesen.BuchungBilanz
		/// makes the cast throw.
		/// </summary>
		private bool RemoveAbschreibungenGwg1MonatHb(AfaMandant mandant, AfaBuchung b)
		{
			Vallalia.Rechnungswesen.BuchungBilanz buBil = (Vallalia.Rechnungswesen.BuchungBilanz)b.BilanzBuchung;
			base.RemoveBuchungBilanz(buBil);
			return true;
		}
	}

	/// <summary>
	/// Holds static lookups for disposal counter-accounts and JVZ postings, plus a key struct and
	/// comparers for account and cost-centre keys.
	/// </summary>
	internal class AfaBuchungBilanzFibuHelper
	{
		/// <summary>
		/// Gegenkonto bei Abgang
		/// </summary>
		internal static Sachkonto GetAbgangGegenkontoHb(ManagerPool pool, AfaBuchung b, AfaWgKonto k, AfaWgPositionCollection positionen, AfaMandant mandant, AfaZeitraum zr, AfaWirtschaftsgut wg, ProgressChangedDelegate SetProgress, CancelDelegate CancellationPending = null)
		{
			// Returns null at once if cancellation is already requested. Otherwise the asset's own
			// gain or loss account wins; failing that, the first client account with the matching
			// function in the base fiscal year's chart is used; failing that, one is imported from
			// the archive.
			if (CancellationPending != null && CancellationPending())
				return null;

			List<Sachkonto> l_kk = null;
			Sachkonto gRestbuchwertKonto = null;

			// Loss side when AufwandErtrag is below the residual book value, for example 500
			// against 800. Equal values, such as 800 against 800, go to the gain side below.
			if (b.AufwandErtrag < b.AbgangRestbuchwert)
			{
				gRestbuchwertKonto = wg.AbgangskontoVerlust;
				if (gRestbuchwertKonto != null)
				{
					return gRestbuchwertKonto;
				}

				//bei UKs
				if (positionen.FindPosition(k.Kontonummer).PositionsTyp == AfaPositionsTyp.Unternehmenswert)
				{
					// Only the first match is used when several accounts carry the function. A
					// null or empty list triggers an archive import, which may itself yield null.
					l_kk = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.VerlustDurchGeschaeftswertAbgang, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
					if (l_kk == null || l_kk.Count == 0)
					{
						gRestbuchwertKonto = LoadArchivkonto(pool, mandant, zr, Kontenfunktionen.VerlustDurchGeschaeftswertAbgang, SetProgress, CancellationPending);
					}
					else
					{
						gRestbuchwertKonto = l_kk[0];
					}
				}
				else if (positionen.FindPosition(k.Kontonummer).PositionsTyp == AfaPositionsTyp.Befristetes_Nutzungs_und_Nutzungsrecht)
				{
					l_kk = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.VerlustDurchZeitlichBefristetRechtAbgang, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
					if (l_kk == null || l_kk.Count == 0)
					{
						gRestbuchwertKonto = LoadArchivkonto(pool, mandant, zr, Kontenfunktionen.VerlustDurchZeitlichBefristetRechtAbgang, SetProgress, CancellationPending);
					}
					else
					{
						gRestbuchwertKonto = l_kk[0];
					}
				}
				else
				{
					// Any position type other than the two checked above falls back to the general
					// book-loss function.
					l_kk = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.AbgangBuchVerlust, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
					if (l_kk == null || l_kk.Count == 0)
					{
						gRestbuchwertKonto = LoadArchivkonto(pool, mandant, zr, Kontenfunktionen.AbgangBuchVerlust, SetProgress, CancellationPending);
					}
					else
					{
						gRestbuchwertKonto = l_kk[0];
					}
				}
			}
			else if (b.AufwandErtrag >= b.AbgangRestbuchwert)
			{
				// Gain side: mirrors the loss side, using AbgangskontoGewinn and the Gewinn
				// account functions.
				gRestbuchwertKonto = wg.AbgangskontoGewinn;
				if (gRestbuchwertKonto != null)
				{
					return gRestbuchwertKonto;
				}

				//bei UKs
				if (positionen.FindPosition(k.Kontonummer).PositionsTyp == AfaPositionsTyp.Unternehmenswert)
				{
					l_kk = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.GewinnDurchGeschaeftswertAbgang, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
					if (l_kk == null || l_kk.Count == 0)
					{
						gRestbuchwertKonto = LoadArchivkonto(pool, mandant, zr, Kontenfunktionen.GewinnDurchGeschaeftswertAbgang, SetProgress, CancellationPending);
					}
					else
					{
						gRestbuchwertKonto = l_kk[0];
					}
				}
				else if (positionen.FindPosition(k.Kontonummer).PositionsTyp == AfaPositionsTyp.Befristetes_Nutzungs_und_Nutzungsrecht)
				{
					l_kk = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.GewinnDurchZeitlichBefristetRechtAbgang, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
					if (l_kk == null || l_kk.Count == 0)
					{
						gRestbuchwertKonto = LoadArchivkonto(pool, mandant, zr, Kontenfunktionen.GewinnDurchZeitlichBefristetRechtAbgang, SetProgress, CancellationPending);
					}
					else
					{
						gRestbuchwertKonto = l_kk[0];
					}
				}
				else
				{
					l_kk = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.AbgangBuchGewinn, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
					if (l_kk == null || l_kk.Count == 0)
					{
						gRestbuchwertKonto = LoadArchivkonto(pool, mandant, zr, Kontenfunktionen.AbgangBuchGewinn, SetProgress, CancellationPending);
					}
					else
					{
						gRestbuchwertKonto = l_kk[0];
					}
				}

			}

			return gRestbuchwertKonto;
		}

		/// <summary>
		/// Makes the same choice as GetAbgangGegenkontoHb for an AfaBuchungEStG, but does not check
		/// cancellation before starting. The cancel callback is only passed on to the archive
		/// import.
		/// </summary>
		internal static Sachkonto GetAbgangGegenkontoSb(ManagerPool pool, AfaBuchungEStG bEst, AfaWgKonto k, AfaWgPositionCollection positionen, AfaMandant mandant, AfaZeitraum zr, AfaWirtschaftsgut wg, ProgressChangedDelegate SetProgress, CancelDelegate CancellationPending)
		{
			List<Sachkonto> l_kk = null;
			Sachkonto gRestbuchwertKonto = null;

			if (bEst.AufwandErtrag < bEst.AbgangRestbuchwert)
			{
				gRestbuchwertKonto = wg.AbgangskontoVerlust;
				if (gRestbuchwertKonto != null)
				{
					return gRestbuchwertKonto;
				}
				//bei UKs
				if (positionen.FindPosition(k.Kontonummer).PositionsTyp == AfaPositionsTyp.Unternehmenswert)
				{
					l_kk = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.VerlustDurchGeschaeftswertAbgang, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
					if (l_kk == null || l_kk.Count == 0)
					{
						gRestbuchwertKonto = LoadArchivkonto(pool, mandant, zr, Kontenfunktionen.VerlustDurchGeschaeftswertAbgang, SetProgress, CancellationPending);
					}
					else
					{
						gRestbuchwertKonto = l_kk[0];
					}
				}
				else if (positionen.FindPosition(k.Kontonummer).PositionsTyp == AfaPositionsTyp.Befristetes_Nutzungs_und_Nutzungsrecht)
				{
					l_kk = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.VerlustDurchZeitlichBefristetRechtAbgang, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
					if (l_kk == null || l_kk.Count == 0)
					{
						gRestbuchwertKonto = LoadArchivkonto(pool, mandant, zr, Kontenfunktionen.VerlustDurchZeitlichBefristetRechtAbgang, SetProgress, CancellationPending);
					}
					else
					{
						gRestbuchwertKonto = l_kk[0];
					}
				}
				else
				{
					l_kk = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.AbgangBuchVerlust, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
					if (l_kk == null || l_kk.Count == 0)
					{
						gRestbuchwertKonto = LoadArchivkonto(pool, mandant, zr, Kontenfunktionen.AbgangBuchVerlust, SetProgress, CancellationPending);
					}
					else
					{
						gRestbuchwertKonto = l_kk[0];
					}
				}
			}
			else if (bEst.AufwandErtrag >= bEst.AbgangRestbuchwert)
			{
				gRestbuchwertKonto = wg.AbgangskontoGewinn;
				if (gRestbuchwertKonto != null)
				{
					return gRestbuchwertKonto;
				}
				//bei UKs
				if (positionen.FindPosition(k.Kontonummer).PositionsTyp == AfaPositionsTyp.Unternehmenswert)
				{
					l_kk = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.GewinnDurchGeschaeftswertAbgang, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
					if (l_kk == null || l_kk.Count == 0)
					{
						gRestbuchwertKonto = LoadArchivkonto(pool, mandant, zr, Kontenfunktionen.GewinnDurchGeschaeftswertAbgang, SetProgress, CancellationPending);
					}
					else
					{
						gRestbuchwertKonto = l_kk[0];
					}
				}
				else if (positionen.FindPosition(k.Kontonummer).PositionsTyp == AfaPositionsTyp.Befristetes_Nutzungs_und_Nutzungsrecht)
				{
					l_kk = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.GewinnDurchZeitlichBefristetRechtAbgang, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
					if (l_kk == null || l_kk.Count == 0)
					{
						gRestbuchwertKonto = LoadArchivkonto(pool, mandant, zr, Kontenfunktionen.GewinnDurchZeitlichBefristetRechtAbgang, SetProgress, CancellationPending);
					}
					else
					{
						gRestbuchwertKonto = l_kk[0];
					}
				}
				else
				{
					l_kk = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.AbgangBuchGewinn, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
					if (l_kk == null || l_kk.Count == 0)
					{
						gRestbuchwertKonto = LoadArchivkonto(pool, mandant, zr, Kontenfunktionen.AbgangBuchGewinn, SetProgress, CancellationPending);
					}
					else
					{
						gRestbuchwertKonto = l_kk[0];
					}
				}
			}

			return gRestbuchwertKonto;
		}

		/// <summary>
		/// Lädt das Archivkonto und importiert es in den Mandanten
		/// </summary>
		private static Sachkonto LoadArchivkonto(ManagerPool pool, AfaMandant mandant, AfaZeitraum zr, Kontenfunktionen funktionToLoad, ProgressChangedDelegate SetProgress, CancelDelegate CancellationPending)
		{
			// Shows a status text while the import runs and clears it afterwards with an empty
			// text. Both calls are skipped when no callback is given.
			if (SetProgress != null)
			{
				SetProgress(string.Format("Konto {0} wird aus dem Archiv übernommen", funktionToLoad.ToString()), -1);
			}
			Sachkonto newSk = null;
			// Imports only the one requested function into the client for the base fiscal year's
			// chart. TryGetValue leaves newSk null when the returned dictionary has no entry for
			// that function.
			Dictionary<Kontenfunktionen, Sachkonto> kk = pool.GetManager<Vallalia.Anlag.Lib.AfaMandantManager>().ImportArchivkontenToMandanten(mandant, zr.BasisWirtschaftsjahr.Kontenplan, new Kontenfunktionen[] { funktionToLoad });
			kk.TryGetValue(funktionToLoad, out newSk);
			if (SetProgress != null)
			{
				SetProgress(string.Empty, -1);
			}
			return newSk;
		}


		/// <summary>
		/// Returns, for each JVZ posting type, a map from account Id to the postings that touch
		/// that account as Konto or GKonto. The result is empty, never null, when the client has no
		/// JVZ accounts, no current period, no base fiscal year, or when cancellation is requested.
		/// </summary>
		internal static Dictionary<BuchungBilanzTypen, Dictionary<long, List<BuchungBilanz>>> CheckLoadJvzBuchungen(ManagerPool pool, AfaMandant mandant, ProgressChangedDelegate progressChanged = null, CancelDelegate cancel = null)
		{
			Dictionary<BuchungBilanzTypen, Dictionary<long, List<BuchungBilanz>>> buchungen = new Dictionary<BuchungBilanzTypen, Dictionary<long, List<BuchungBilanz>>>();

			if (mandant.JvzKonten.Keys.Count == 0)
				return buchungen;

			if (mandant.AktuellerAfaZeitraum == null)
				return buchungen;

			if (mandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr == null)
				return buchungen;

			// Wraps the optional callback so the calls below need no null check.
			ProgressChangedDelegate chkProgressChanged = delegate(string statusText, int percentComplete)
			{
				if (progressChanged != null)
					progressChanged(statusText, percentComplete);
			};

			bool cancelled = false;
			// Latches the answer: once cancel has returned true, later checks return true without
			// calling it again.
			CancelDelegate chkCancellation = delegate()
			{
				if (cancelled)
					return true;
				if (cancel == null)
					return false;
				cancelled = cancel();
				return cancelled;
			};
			if (chkCancellation())
			{
				return buchungen;
			}

			chkProgressChanged("JVZ Buchungen werden geprüft...", -3);

			Dictionary<BuchungBilanzTypen, Dictionary<long, BuchungBilanz>> bBilanzBuchungenSeite = new Dictionary<BuchungBilanzTypen, Dictionary<long, BuchungBilanz>>();

			// One load per JVZ type, each filtered to the client, the base fiscal year, gross
			// values and the JVZ account Ids, and stored under its type.
			bBilanzBuchungenSeite.Add(BuchungBilanzTypen.JvzAU, pool.GetManager<BuchungBilanzManager>().LoadBuchungenBilanz(mandant.Id, mandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Id, BuchungBilanzTypen.JvzAU, new BuchungswertKennzeichen[] { BuchungswertKennzeichen.Brutto }, true, false, mandant.JvzKonten.Keys));
			bBilanzBuchungenSeite.Add(BuchungBilanzTypen.JvzH, pool.GetManager<BuchungBilanzManager>().LoadBuchungenBilanz(mandant.Id, mandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Id, BuchungBilanzTypen.JvzH, new BuchungswertKennzeichen[] { BuchungswertKennzeichen.Brutto }, true, false, mandant.JvzKonten.Keys));
			bBilanzBuchungenSeite.Add(BuchungBilanzTypen.JvzSB, pool.GetManager<BuchungBilanzManager>().LoadBuchungenBilanz(mandant.Id, mandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Id, BuchungBilanzTypen.JvzSB, new BuchungswertKennzeichen[] { BuchungswertKennzeichen.Brutto }, true, false, mandant.JvzKonten.Keys));
			//Konten-Buchungszuordnung
			foreach (KeyValuePair<BuchungBilanzTypen, Dictionary<long, BuchungBilanz>> jvzKad in bBilanzBuchungenSeite)
			{
				buchungen.Add(jvzKad.Key, new Dictionary<long, List<BuchungBilanz>>());
				// Each posting is filed under both its account and its counter-account. A posting
				// from account 10 to 20 appears in the lists for 10 and 20, and a posting whose
				// two Ids are equal appears twice in one list.
				foreach (KeyValuePair<long, BuchungBilanz> item in jvzKad.Value)
				{
					if (!buchungen[jvzKad.Key].ContainsKey(item.Value.KontoId))
					{
						buchungen[jvzKad.Key].Add(item.Value.KontoId, new List<BuchungBilanz>());
						buchungen[jvzKad.Key][item.Value.KontoId].Add(item.Value);
					}
					else
					{
						buchungen[jvzKad.Key][item.Value.KontoId].Add(item.Value);
					}

					if (!buchungen[jvzKad.Key].ContainsKey(item.Value.GKontoId))
					{
						buchungen[jvzKad.Key].Add(item.Value.GKontoId, new List<BuchungBilanz>());
						buchungen[jvzKad.Key][item.Value.GKontoId].Add(item.Value);
					}
					else
					{
						buchungen[jvzKad.Key][item.Value.GKontoId].Add(item.Value);
					}
				}
			}

			return buchungen;
		}

		#region Helper Classes
		/// <summary>
		/// Pairs an asset account with a cost centre so the pair can serve as a composite key with
		/// AfaSolmeRexAfaKontoComparer. A default instance holds null references.
		/// </summary>
		internal struct AfaSolmeRexAfaKonto
		{
			private AfaWgKonto konto;
			private Kostenstelle solmerex;

			public AfaWgKonto Konto
			{
				get { return konto; }
				set { konto = value; }
			}

			public Kostenstelle Solmerex
			{
				get { return solmerex; }
				set { solmerex = value; }
			}

			public AfaSolmeRexAfaKonto(AfaWgKonto k, Kostenstelle solmerex)
			{
				konto = k;
				this.solmerex = solmerex;
			}
		}

		/// <summary>
		/// Treats cost centres as equal by Id alone, so separate instances of the same record match
		/// in dictionaries and sets.
		/// </summary>
		internal class KostenstellenComparer : IEqualityComparer<Kostenstelle>
		{
			public bool Equals(Kostenstelle k1, Kostenstelle k2)
			{
				return k1.Id == k2.Id;
			}

			public int GetHashCode(Kostenstelle obj)
			{
				return obj.Id.GetHashCode();
			}
		}

		/// <summary>
		/// Gives asset accounts the same Id-only equality.
		/// </summary>
		internal class AfaKontoComparer : IEqualityComparer<AfaWgKonto>
		{
			public bool Equals(AfaWgKonto k1, AfaWgKonto k2)
			{
				return k1.Id == k2.Id;
			}

			public int GetHashCode(AfaWgKonto obj)
			{
				return obj.Id.GetHashCode();
			}
		}

		internal class AfaSolmeRexAfaKontoComparer : IEqualityComparer<AfaSolmeRexAfaKonto>
		{
			public bool Equals(AfaSolmeRexAfaKonto k1, AfaSolmeRexAfaKonto k2)
			{
				// Two pairs are equal only when both the account Id and the cost-centre Id match.
				return k1.Konto.Id == k2.Konto.Id && k1.Solmerex.Id == k2.Solmerex.Id;
			}

			public int GetHashCode(AfaSolmeRexAfaKonto obj)
			{
				// The hash is the sum of the two Ids, so the pairs (3, 5) and (5, 3) share a hash
				// while Equals still tells them apart.
				return (obj.Konto.Id + obj.Solmerex.Id).GetHashCode();
			}
		}
		#endregion Helper Classes
	}
}

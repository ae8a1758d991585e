/*
 * Books one month's AfA for a single AfaWgKonto into the Fibu, once on the Handelsbilanz side
 * (CreateAfaFibuHb) and once on the Steuerbilanz side (CreateAfaFibuSb). Each side walks the
 * account's assets in three steps. First, assets whose AfA start changed go to a per-asset
 * handler. Next, assets due for depreciation get an AfaAccessFibuBuchung, which is passed to
 * AfaCalculator.BuchenAbschreibung, and the booked amount is added to the caller's ref
 * kontobetrag. Last, departed assets are collected together with the due ones into the caller's
 * ref wgs map under the account id. The Sb handler can mark Fibu entries deleted and write an
 * adjusting BuchungBilanz, and the SetBuchungBilanz* helpers then link the month-end bookings to a
 * balance posting and save those whose link changed.
 */
using Vallalia.ApplicationServices;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Messaging;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Buchen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Anlag.Lib
{
	public partial class AfaBuchungBilanzFibuManager : BuchungBilanzManager
	{
		/// <summary>
		/// Fills a Haben posting at month end for konto against gkonto. A BuchungBilanz already
		/// stored under konto.Id is reused and every field below is overwritten, so a rerun updates
		/// that posting instead of adding a second one. Only a newly created posting gets Quelle
		/// Afa; a reused one keeps its Quelle.
		/// </summary>
		private BuchungBilanz CreateAfaAnpassungFibuBuchungBilanz(Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase, decimal betrag, AfaMonat m, Sachkonto gkonto, Sachkonto konto, Kostenstelle solmerex, AfaMandant mandant, Steuerschluessel sts99, string erfassungstext)
		{
			// Only the last month of a period gets a posting; for any other month the caller
			// receives null.
			if (!m.IsEndeMonat)
			{
				return null;
			}
			BuchungBilanz buchBilBase = null;
			// afaBuchungenBilanzBase may be null, and then a new posting is created.
			if (afaBuchungenBilanzBase != null)
			{
				afaBuchungenBilanzBase.TryGetValue(konto.Id, out buchBilBase);
			}
			if (buchBilBase == null)
			{
				buchBilBase = new BuchungBilanz();
				buchBilBase.Quelle = Buchungsquellen.Afa;
			}
			buchBilBase.Belegdatum = m.Ende;
			buchBilBase.Betrag = betrag;
			buchBilBase.BetragTyp = BuchungswertKennzeichen.Absolutwert;
			buchBilBase.Buchungscode = Buchungscodes.Fibu;
			buchBilBase.GKonto = gkonto;
			buchBilBase.Konto = konto;
			buchBilBase.Kostenstelle = solmerex;
			buchBilBase.Mandant = mandant;
			// SbExport is false only when AbschlussBilanz has exactly two elements; a length of 0,
			// 1 or 3 sets it true.
			buchBilBase.SbExport = !(m.MonatsZeitraum.BasisWirtschaftsjahr.AbschlussBilanz.Length == 2);
			buchBilBase.SollHaben = SollHabenKennzeichen.Haben;
			buchBilBase.Steuerschluessel = sts99;
			buchBilBase.Typ = BuchungBilanzTypen.Finanzbuchhaltung; // a bookkeeping posting, as CreateAfaFibuBuchungBilanz writes the month's AfA
			buchBilBase.Ueberleitungsart = BuchungUeberleitungsarten.Ueberleitet;
			buchBilBase.Wirtschaftsjahr = m.MonatsZeitraum.BasisWirtschaftsjahr;
			buchBilBase.Zusatztext = erfassungstext;

			return buchBilBase;
		}

		/// <summary>
		/// Links the month-end AfA booking of every asset on k to buchungbilanz, in the Hb or Sb
		/// booking set chosen by betrachtung; any other betrachtung does nothing. Assets with no
		/// such booking, or with one marked KeineBuchung, are left alone.
		/// </summary>
		private void SetBuchungBilanzFibu(BetrachtungBilanz betrachtung, BuchungBilanzBase buchungbilanz, AfaMonat m, AfaWgKonto k)
		{
			if (betrachtung == BetrachtungBilanz.Handelsbilanz)
			{
				AfaAfaBuchungManager mgrHb = base.Pool.GetManager<AfaAfaBuchungManager>();
				foreach (AfaWirtschaftsgut wg in k.Wirtschaftsgueter)
				{
					// An asset with no plain Afa booking on the month's last day falls back to its
					// KalkAfa booking, so either kind can end up pointing at this balance posting.
					AfaBuchung afa = wg.FindBuchungHb(m.Ende, m.Ende, AfaWgBuchungsart.Afa);
					if (afa == null)
					{
						afa = wg.FindBuchungHb(m.Ende, m.Ende, AfaWgBuchungsart.KalkAfa);
					}
					if (afa != null && afa.Abschreibungsart != ArtenAfa.KeineBuchung)
					{
						afa.BilanzBuchung = buchungbilanz;
						// Only bookings whose link actually changed are written back, so a rerun
						// with the same posting causes no updates.
						if (afa.Changed)
						{
							mgrHb.UpdateExisting(afa);
						}
					}
				}
			}
			else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
			{
				AfaAfaBuchungEstManager mgrSb = base.Pool.GetManager<AfaAfaBuchungEstManager>();
				foreach (AfaWirtschaftsgut wg in k.Wirtschaftsgueter)
				{
					AfaBuchungEStG afa = wg.FindBuchungSb(m.Ende, m.Ende, AfaWgBuchungsart.Afa);
					if (afa == null)
					{
						afa = wg.FindBuchungSb(m.Ende, m.Ende, AfaWgBuchungsart.KalkAfa);
					}
					if (afa != null && afa.Abschreibungsart != ArtenAfa.KeineBuchung)
					{
						afa.BilanzBuchung = buchungbilanz;
						if (afa.Changed)
						{
							mgrSb.UpdateExisting(afa);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same linking as SetBuchungBilanzFibu, but only for ManuelleAfaKorrektur bookings on the
		/// month's last day, with no fallback to another kind.
		/// </summary>
		private void SetBuchungBilanzManuelleAfaKorrekturFibu(
			BetrachtungBilanz betrachtung,
			BuchungBilanzBase buchungbilanz,
			AfaMonat m,
			AfaWgKonto k)
		{
			if (betrachtung == BetrachtungBilanz.Handelsbilanz)
			{
				AfaAfaBuchungManager mgrHb = base.Pool.GetManager<AfaAfaBuchungManager>();
				foreach (AfaWirtschaftsgut wg in k.Wirtschaftsgueter)
				{
					AfaBuchung afa = wg.FindBuchungHb(m.Ende, m.Ende, AfaWgBuchungsart.ManuelleAfaKorrektur);
					if (afa != null && afa.Abschreibungsart != ArtenAfa.KeineBuchung)
					{
						afa.BilanzBuchung = buchungbilanz;
						if (afa.Changed)
						{
							mgrHb.UpdateExisting(afa);
						}
					}
				}
			}
			else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
			{
				AfaAfaBuchungEstManager mgrSb = base.Pool.GetManager<AfaAfaBuchungEstManager>();
				foreach (AfaWirtschaftsgut wg in k.Wirtschaftsgueter)
				{
					AfaBuchungEStG afa = wg.FindBuchungSb(m.Ende, m.Ende, AfaWgBuchungsart.ManuelleAfaKorrektur);
					if (afa != null && afa.Abschreibungsart != ArtenAfa.KeineBuchung)
					{
						afa.BilanzBuchung = buchungbilanz;
						if (afa.Changed)
						{
							mgrSb.UpdateExisting(afa);
						}
					}
				}
			}
		}

		/// <summary>
		/// Links the KalkAfa bookings of the assets in positionen, rather than of one account, to
		/// buchungbilanz.
		/// </summary>
		private void SetBuchungBilanzKalkFibu(BetrachtungBilanz betrachtung,
			BuchungBilanzBase buchungbilanz,
			AfaMonat m,
			AfaWgPositionCollection positionen)
		{
			if (betrachtung == BetrachtungBilanz.Handelsbilanz)
			{
				AfaAfaBuchungManager mgrHb = base.Pool.GetManager<AfaAfaBuchungManager>();
				foreach (AfaWirtschaftsgut wg in positionen.Wirtschaftsgueter)
				{
					AfaBuchung afa = wg.FindBuchungHb(m.Ende, m.Ende, AfaWgBuchungsart.KalkAfa);
					if (afa != null && afa.Abschreibungsart != ArtenAfa.KeineBuchung)
					{
						afa.BilanzBuchung = buchungbilanz;
						if (afa.Changed)
						{
							mgrHb.UpdateExisting(afa);
						}
					}
				}
			}
			else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
			{
				AfaAfaBuchungEstManager mgrSb = base.Pool.GetManager<AfaAfaBuchungEstManager>();
				foreach (AfaWirtschaftsgut wg in positionen.Wirtschaftsgueter)
				{
					AfaBuchungEStG afa = wg.FindBuchungSb(m.Ende, m.Ende, AfaWgBuchungsart.KalkAfa);
					if (afa != null && afa.Abschreibungsart != ArtenAfa.KeineBuchung)
					{
						afa.BilanzBuchung = buchungbilanz;
						if (afa.Changed)
						{
							mgrSb.UpdateExisting(afa);
						}
					}
				}
			}
		}

		/// <summary>
		/// Books the Handelsbilanz AfA of kind buchungsart for account k in month m and adds the
		/// amounts to kontobetrag. The reset to zero happens only for Afa, so a KalkAfa call after
		/// an Afa call accumulates: if Afa adds 100 and 50 the total is 150, and a KalkAfa call
		/// adding 30 leaves 180.
		/// </summary>
		private bool CreateAfaFibuHb(AfaWgBuchungsart buchungsart, AfaWgPositionCollection positionen, AfaMandant mandant, AfaWgKonto k, Sachkonto gKonto, AfaMonat m, AfaAfaBuchungManager buchMgr, AfaWirtschaftsgutManager wgMgr, ref Dictionary<long, AfaWirtschaftsgutCollection> wgs, ref decimal kontobetrag, Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase, Steuerschluessel sts99, BuchungBilanzManager buchBilMgr, ProgressChangedDelegate SetProgress, CancelDelegate CancellationPending)
		{
			AfaWirtschaftsgutCollection ps = null;
			decimal AfaDespa;

			AfaDespa = 0.0M;

			if (buchungsart == AfaWgBuchungsart.Afa)
			{
				kontobetrag = 0.0M;
			}
			ps = new AfaWirtschaftsgutCollection();
			// Assets whose Hb AfA start changed by m.Ende go to
			// HandleBeginnDirektAbschreibungChangedHb; for a parent, each child is passed instead
			// of the parent.
			ps.AddRange(k.GetWirtschaftsgueterBeginnAfaHbChanged(m.Ende));
			foreach (AfaWirtschaftsgut wg in ps)
			{
				if (wg.IsParent)
				{
					foreach (AfaWirtschaftsgut child in wg.Wirtschaftsgueter)
					{
						HandleBeginnDirektAbschreibungChangedHb(
							positionen,
							mandant,
							m,
							afaBuchungenBilanzBase,
							buchMgr,
							wgMgr,
							k,
							gKonto,
							child,
							sts99,
							buchBilMgr);
					} // end foreach { child...
				}
				else
				{
					HandleBeginnDirektAbschreibungChangedHb(
							positionen,
							mandant,
							m,
							afaBuchungenBilanzBase,
							buchMgr,
							wgMgr,
							k,
							gKonto,
							wg,
							sts99,
							buchBilMgr);
				}
			}

			// abzuschreibende WGs holen
			ps.Clear();
			// ps was cleared just before, so the start-changed assets are not booked here a second
			// time.
			ps.AddRange(k.GetAbzuschreibendeWgHandelsrecht(m.Ende));
			if (ps.Count > 0)
			{
				foreach (AfaWirtschaftsgut wg in ps)
				{
					// A parent with children that is not a Methode2 pool is booked child by child,
					// and the continue after the inner loop skips booking the parent itself. A
					// Methode2 parent, or a parent with no children, is booked as one asset below.
					if (wg.IsParent && wg.GwgBerechnungsMethode != GwgPoolBerechnungsMethode.Methode2 && wg.ChildsCount > 0)
					{
						foreach (AfaWirtschaftsgut child in wg.Wirtschaftsgueter)
						{
							// Reload the child's Hb bookings so the check below sees what is
							// stored now.
							child.RefreshAfaBuchungenHb(buchMgr.LoadBuchungen<AfaBuchung>(new long[] { child.Id }, false));

							// prüfen ob AfA/KalkAfA vollständig abgeschrieben wurden
							if (!child.CheckIsAbzuschreibenHb(m.Ende))
							{
								continue;
							}

							AfaDespa = 0.0M;

							// Each booking starts as an automatic Handelsbilanz booking for the
							// month's last day; the fields are changed below only when a
							// correction is detected.
							AfaAccessFibuBuchung hilfKind = new AfaAccessFibuBuchung();

							hilfKind.AfaWgBuchungsart = buchungsart;
							hilfKind.Datum = m.Ende;
							hilfKind.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
							hilfKind.BuchungsArt = Buchungsarten.Automatisch;

							AfaBuchung ab2 = child.LetzteBuchungHb(m.Ende);
							// The last booking is a correction candidate when it lies after the
							// start of the current AfA period and has the same kind. In a KalkAfa
							// run, a last booking of kind Afa also qualifies, whatever its date.
							if (ab2 != null	&&
								(ab2.Buchungsdatum > mandant.AktuellerAfaZeitraum.Beginn &&
								ab2.AfaBuchungsart == buchungsart	||
								(buchungsart == AfaWgBuchungsart.KalkAfa && ab2.AfaBuchungsart == AfaWgBuchungsart.Afa)))
							{
								if (ab2.Buchungsherkunft == Buchungsarten.Manuell)
								{
									// && binds tighter than ||, so this is true when no balance
									// posting id is set, when an id is set but no posting is
									// loaded, or when the loaded posting is flagged Geloescht.
									if (ab2.BilanzBuchungId == 0 ||
										ab2.BilanzBuchungId > 0 &&
										ab2.BilanzBuchung == null ||
										ab2.BilanzBuchung != null &&
										ab2.BilanzBuchung.Geloescht)
									{
										// Only a manual booking without an Erfassungsnummer that
										// is dated inside the current AfA period is removed.
										if (ab2.Erfassungsnummer == 0 &&
											ab2.Buchungsdatum > mandant.AktuellerAfaZeitraum.Beginn &&
											ab2.Buchungsdatum<= mandant.AktuellerAfaZeitraum.Ende)
										{
											buchMgr.RemoveExisting(ab2);
										}
									}
								}
								// A gap between AfaLaufend and AfaGebucht turns the run into a
								// correction under the old Erfassungsnummer, and only the gap is
								// added to kontobetrag. With 120 laufend and 100 gebucht, 20 is
								// added instead of the month's full amount.
								if (!ab2.Geloescht && ab2.AfaLaufend != ab2.AfaGebucht)
								{
									hilfKind.Erfassungsnummer = ab2.Erfassungsnummer;
									hilfKind.IsKorrektur = true;
									AfaDespa = ab2.AfaLaufend - ab2.AfaGebucht;
								}
							}

							AfaCalculator.BuchenAbschreibung(base.Pool, mandant, positionen, child, hilfKind);
							// Reload after booking so the month's amount read below includes the
							// booking just made.
							child.RefreshAfaBuchungenHb(AfaLoader.LoadAfaBuchungen(base.Pool, child.Id).Values);
							if (AfaDespa != 0.0M)
							{
								kontobetrag += AfaDespa;
							}
							else if (buchungsart == AfaWgBuchungsart.KalkAfa)
							{
								kontobetrag = kontobetrag + child.KalkAbschreibungsBetragHb(m.Ende);
							}
							else
							{
								kontobetrag = kontobetrag + child.AbschreibungsBetragHb(m.Ende);
							}
						} // end foreach { child
						continue;
					} 

					AfaDespa = 0.0M;

					AfaAccessFibuBuchung hilf;
					hilf = new AfaAccessFibuBuchung();

					hilf.AfaWgBuchungsart = buchungsart;
					hilf.Datum = m.Ende;
					hilf.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
					hilf.BuchungsArt = Buchungsarten.Automatisch;

					AfaBuchung ab1 = wg.LetzteBuchungHb(m.Ende);
					// Load the linked balance posting so the Geloescht check below sees its stored
					// state and the correction can carry it.
					if (ab1 != null && ab1.BilanzBuchungId > 0)
					{
						var bbbl = base.Pool.GetManager<BuchungBilanzBaseManager>().LoadList(new long[] { ab1.BilanzBuchungId });
						ab1.BilanzBuchung = bbbl.FirstOrDefault().Value;
					}
					// In this branch the last booking must match the kind and lie after the period
					// start; a KalkAfa run does not pick up a last Afa booking here, as the child
					// branch above does.
					if (ab1 != null &&
						ab1.Buchungsdatum > mandant.AktuellerAfaZeitraum.Beginn &&
						ab1.AfaBuchungsart == buchungsart)
					{
						if (ab1.Buchungsherkunft == Buchungsarten.Manuell)
						{
							if (ab1.BilanzBuchungId == 0 ||
								ab1.BilanzBuchungId > 0 &&
								ab1.BilanzBuchung == null ||
								ab1.BilanzBuchung != null &&
								ab1.BilanzBuchung.Geloescht)
							{
								if (ab1.Erfassungsnummer == 0 &&
									ab1.Buchungsdatum > mandant.AktuellerAfaZeitraum.Beginn &&
									ab1.Buchungsdatum <= mandant.AktuellerAfaZeitraum.Ende)
								{
									buchMgr.RemoveExisting(ab1);
								}
							}
						}
						if (!ab1.Geloescht && ab1.AfaLaufend != ab1.AfaGebucht)
						{
							hilf.Erfassungsnummer = ab1.Erfassungsnummer;
							hilf.IsKorrektur = true;
							// The correction also carries the old balance posting, converted by
							// ConvertToAfaBuchungBilanzBase; the child branch above sets no
							// BilanzBuchung.
							hilf.BilanzBuchung = AfaBuchungBilanzBaseManager.ConvertToAfaBuchungBilanzBase(ab1.BilanzBuchung);
							AfaDespa = ab1.AfaLaufend - ab1.AfaGebucht;
						}
					}

					AfaCalculator.BuchenAbschreibung(base.Pool, mandant, positionen, wg, hilf);
					wg.RefreshAfaBuchungenHb(AfaLoader.LoadAfaBuchungen(base.Pool, wg.Id).Values);
					// A Methode2 pool parent also refreshes its parent-level bookings from the
					// booking manager.
					if (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
					{
						wg.RefreshParentWgAfaBuchungenHb(buchMgr.LoadBuchungen<AfaBuchung>(new long[] { wg.Id }));
					}
					if (AfaDespa != 0.0M)
					{
						kontobetrag += AfaDespa;
					}
					else if (buchungsart == AfaWgBuchungsart.KalkAfa)
					{
						kontobetrag = kontobetrag + wg.KalkAbschreibungsBetragHb(m.Ende);
					}
					else
					{
						// Any kind other than KalkAfa adds AbschreibungsBetragHb.
						kontobetrag = kontobetrag + wg.AbschreibungsBetragHb(m.Ende);
					}																		
				}
			}

			// Nicht mehr zu Afa heranziehende WGs im HB
			ps.AddRange(k.GetWgsAbgangRbwKeineAfaHandelsrecht(m.Start, m.Ende));
			// ps is not cleared before the departed assets are appended, so it still holds the
			// assets booked above and both groups go into wgs.
			ps.AddRange(k.GetWgsAbgangRbwVollUmgebuchtHandelsrecht(m.Start, m.Ende));
			ps.AddRange(k.GetWgsAbgangRbwBeginnAfaLaterHandelsrecht(m.Start, m.Ende));

			// in die Globale Liste setzen
			if (!wgs.ContainsKey(k.Id))
			{
				// The first call for an account stores ps itself. Later calls merge and add only
				// the assets Exist does not find, so each asset is listed once per account.
				wgs.Add(k.Id, ps);
			}
			else
			{
				foreach (AfaWirtschaftsgut wg in ps)
				{
					if (!(wgs[k.Id].Exist(wg)))
					{
						wgs[k.Id].Add(wg);
					}
				}
			}

			// Returns true on every path that ends without an exception.
			return true;
		}

		/// <summary>
		/// Tax-balance counterpart of CreateAfaFibuHb, with the same kontobetrag and wgs handling;
		/// before booking, it also runs CheckKorrekturAltbestand for the account.
		/// </summary>
		private bool CreateAfaFibuSb(AfaWgBuchungsart buchungsart, AfaWgPositionCollection positionen, AfaMandant mandant, AfaWgKonto k, Sachkonto gKonto, AfaMonat m, AfaAfaBuchungEstManager buchMgr, AfaWirtschaftsgutManager wgMgr, ref Dictionary<long, AfaWirtschaftsgutCollection> wgs, ref decimal kontobetrag, Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase, Steuerschluessel sts99, BuchungBilanzManager buchBilMgr, ProgressChangedDelegate SetProgress, CancelDelegate CancellationPending)
		{
			AfaWirtschaftsgutCollection ps = null;
			decimal AfaDespaSb;

			AfaDespaSb = 0.0M;

			if (buchungsart == AfaWgBuchungsart.Afa)
			{
				kontobetrag = 0.0M;
			}
			ps = new AfaWirtschaftsgutCollection();
			// beginn AfA update
			ps.AddRange(k.GetWirtschaftsgueterBeginnAfaSbChanged(m.Ende));
			// As on the Hb side, a parent passes each of its children to the handler instead of
			// itself.
			foreach (AfaWirtschaftsgut wg in ps)
			{
				if (wg.IsParent)
				{
					foreach (AfaWirtschaftsgut child in wg.Wirtschaftsgueter)
					{
						HandleBeginnDirektAbschreibungChangedSb(
							positionen,
							mandant,
							m,
							afaBuchungenBilanzBase,
							buchMgr,
							wgMgr,
							k,
							gKonto,
							child,
							sts99,
							buchBilMgr);
					} // end foreach { child...
				}
				else
				{
					HandleBeginnDirektAbschreibungChangedSb(
							positionen,
							mandant,
							m,
							afaBuchungenBilanzBase,
							buchMgr,
							wgMgr,
							k,
							gKonto,
							wg,
							sts99,
							buchBilMgr);
				}
			}

			// ggf. fehlerhaft gebuchte AfA-Buchungen im Altbestand zurücksetzen
			ps.Clear();
			// Removes zero-valued bookings of this kind from the current period and reloads the
			// affected assets' Sb bookings before the due assets are fetched.
			CheckKorrekturAltbestand(mandant, buchMgr, m.Ende, k, buchungsart);

			// abzuschreibende WGs holen
			ps.AddRange(k.GetAbzuschreibendeWgSteuerrecht(m.Ende));
			if (ps.Count > 0)
			{
				foreach (AfaWirtschaftsgut wg in ps)
				{
					if (wg.IsParent && wg.GwgBerechnungsMethode != GwgPoolBerechnungsMethode.Methode2 && wg.ChildsCount > 0)
					{
						foreach (AfaWirtschaftsgut child in wg.Wirtschaftsgueter)
						{
							child.RefreshAfaBuchungenSb(buchMgr.LoadBuchungen<AfaBuchungEStG>(new long[] { child.Id }, false));

							// prüfen ob AfA/KalkAfA vollständig abgeschrieben wurden
							if (!child.CheckIsAbzuschreibenSb(m.Ende))
							{
								continue;
							}

							AfaDespaSb = 0.0M;

							AfaAccessFibuBuchung hilfKind = new AfaAccessFibuBuchung();

							hilfKind.AfaWgBuchungsart = buchungsart;
							hilfKind.Datum = m.Ende;
							hilfKind.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
							hilfKind.BuchungsArt = Buchungsarten.Automatisch;

							AfaBuchungEStG ab2 = child.LetzteBuchungSb(m.Ende);
							// For children, the last Sb booking must match the kind and lie after
							// the period start; there is no KalkAfa-after-Afa case here, unlike
							// the single-asset branch below.
							if (ab2 != null	&&
								ab2.Buchungsdatum > mandant.AktuellerAfaZeitraum.Beginn &&
								ab2.AfaBuchungsart == buchungsart)
							{
								if (ab2.Buchungsherkunft == Buchungsarten.Manuell)
								{
									if (ab2.BilanzBuchungId == 0 ||
										ab2.BilanzBuchungId > 0 &&
										ab2.BilanzBuchung == null ||
										ab2.BilanzBuchung != null &&
										ab2.BilanzBuchung.Geloescht)
									{
										if (ab2.Erfassungsnummer == 0 &&
											ab2.Buchungsdatum > mandant.AktuellerAfaZeitraum.Beginn &&
											ab2.Buchungsdatum <= mandant.AktuellerAfaZeitraum.Ende)
										{
											buchMgr.RemoveExisting(ab2);
										}
									}
								}
								if (!ab2.Geloescht && ab2.AfaLaufend != ab2.AfaGebucht)
								{
									hilfKind.Erfassungsnummer = ab2.Erfassungsnummer;
									hilfKind.IsKorrektur = true;
									AfaDespaSb = ab2.AfaLaufend - ab2.AfaGebucht;
								}
							}

							AfaCalculator.BuchenAbschreibung(base.Pool, mandant, positionen, child, hilfKind);
							child.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(base.Pool, child.Id).Values);

							if (AfaDespaSb != 0.0M)
							{
								kontobetrag += AfaDespaSb;
							}
							else if (buchungsart == AfaWgBuchungsart.KalkAfa)
							{
								// Children in tax-balance pools add the amount matching the
								// booking kind, unless a correction difference was found.
								kontobetrag = kontobetrag + child.KalkAbschreibungsBetragSb(m.Ende);
							}
							else
							{
								kontobetrag = kontobetrag + child.AbschreibungsBetragSb(m.Ende);
							}
						} // end foreach child...
						continue;
					} 

					AfaDespaSb = 0.0M;

					AfaAccessFibuBuchung hilf;
					hilf = new AfaAccessFibuBuchung();

					hilf.AfaWgBuchungsart = buchungsart;
					hilf.Datum = m.Ende;
					hilf.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
					hilf.BuchungsArt = Buchungsarten.Automatisch;

					AfaBuchungEStG ab1 = wg.LetzteBuchungSb(m.Ende);
					if (ab1 != null && ab1.BilanzBuchungId > 0)
					{
						var bbbl = base.Pool.GetManager<BuchungBilanzBaseManager>().LoadList(new long[] { ab1.BilanzBuchungId });
						ab1.BilanzBuchung = bbbl.FirstOrDefault().Value;
					}
					// In this branch, a KalkAfa run also treats a last Afa booking as a correction
					// candidate, whatever its date.
					if (ab1 != null &&
						(ab1.Buchungsdatum > mandant.AktuellerAfaZeitraum.Beginn &&
						ab1.AfaBuchungsart == buchungsart	||
						(buchungsart == AfaWgBuchungsart.KalkAfa && ab1.AfaBuchungsart == AfaWgBuchungsart.Afa)))
					{
						if (ab1.Buchungsherkunft == Buchungsarten.Manuell)
						{
							if (ab1.BilanzBuchungId == 0 ||
								ab1.BilanzBuchungId > 0 &&
								ab1.BilanzBuchung == null ||
								ab1.BilanzBuchung != null &&
								ab1.BilanzBuchung.Geloescht)
							{
								if (ab1.Erfassungsnummer == 0 &&
									ab1.Buchungsdatum > mandant.AktuellerAfaZeitraum.Beginn &&
									ab1.Buchungsdatum <= mandant.AktuellerAfaZeitraum.Ende)
								{
									buchMgr.RemoveExisting(ab1);
								}
							}
						}
						if (!ab1.Geloescht && ab1.AfaLaufend != ab1.AfaGebucht)
						{
							hilf.Erfassungsnummer = ab1.Erfassungsnummer;
							hilf.IsKorrektur = true;
							hilf.BilanzBuchung = AfaBuchungBilanzBaseManager.ConvertToAfaBuchungBilanzBase(ab1.BilanzBuchung);
							AfaDespaSb = ab1.AfaLaufend - ab1.AfaGebucht;
						}
					}

					AfaCalculator.BuchenAbschreibung(base.Pool, mandant, positionen, wg, hilf);
					wg.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(base.Pool, wg.Id).Values);
					if (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
					{
						wg.RefreshParentWgAfaBuchungenSb(buchMgr.LoadBuchungen<AfaBuchungEStG>(new long[] { wg.Id }));
					}

					// Unlike the Hb side, only Afa and KalkAfa add an amount here; any other kind
					// leaves kontobetrag unchanged unless a correction gap was found.
					if (AfaDespaSb != 0.0M)
					{
						kontobetrag += AfaDespaSb;
					}
					else if (buchungsart == AfaWgBuchungsart.Afa)
					{
						kontobetrag = kontobetrag + wg.AbschreibungsBetragSb(m.Ende);
					}
					else if (buchungsart == AfaWgBuchungsart.KalkAfa)
					{
						kontobetrag = kontobetrag + wg.KalkAbschreibungsBetragSb(m.Ende);
					}
				}
			}

			// Nicht mehr zu Afa heranziehende WGs im SB
			ps.AddRange(k.GetWgsAbgangRbwKeineAfaSteuerrecht(m.Start, m.Ende));
			// As on the Hb side, ps still holds the booked assets when the departed ones are
			// appended.
			ps.AddRange(k.GetWgsAbgangRbwVollUmgebuchtSteuerrecht(m.Start, m.Ende));
			ps.AddRange(k.GetWgsAbgangRbwBeginnAfaLaterSteuerrecht(m.Start, m.Ende));

			// in die Globale Liste setzen
			if (!wgs.ContainsKey(k.Id))
			{
				wgs.Add(k.Id, ps);
			}
			else
			{
				foreach (AfaWirtschaftsgut wg in ps)
				{
					if (!(wgs[k.Id].Exist(wg)))
					{
						wgs[k.Id].Add(wg);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Looks only at assets on k whose Sb acquisition booking has kind Anschaffung. For each,
		/// it removes every Sb booking of kind ba that is dated in the AfA period containing dt and
		/// has both AfaLaufend and AfaGebucht at zero. If dt lies in no period, nothing happens.
		/// </summary>
		private void CheckKorrekturAltbestand(AfaMandant stammMand, AfaAfaBuchungEstManager buchMgr, DateTime dt, AfaWgKonto k, AfaWgBuchungsart ba)
		{
			AfaZeitraum zr = stammMand.ZeitraumCollection.GetZeitraumByDate(dt);
			AfaMonat monat = null;
			if (zr != null)
			{
				foreach (AfaWirtschaftsgut wg in k.Wirtschaftsgueter)
				{
					bool BuchungenChanged = false;

					if (wg.AnschaffungsbuchungSb != null &&
						wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Anschaffung)
					{
						foreach (AfaBuchungEStG b in wg.BuchungSbCollection)
						{
							if (zr.Beginn <= b.Buchungsdatum &&
								zr.Ende >= b.Buchungsdatum &&
								b.AfaBuchungsart == ba)
							{
								monat = zr.AfaMonate.Find(b.Buchungsdatum);
								// A booking is kept when its month has an AbgangRbw booking. When
								// no month is found for its date, monat is null, the AbgangRbw
								// check is skipped and the booking can be removed.
								if (monat == null ||
									!wg.CheckHasBuchung(monat.Start, monat.Ende, AfaWgBuchungsart.AbgangRbw))
								{
									if (b.AfaLaufend == 0.0M && b.AfaGebucht == 0.0M)
									{
										buchMgr.RemoveExisting(b);
										BuchungenChanged = true;
									}
								}
							} // end if (zr.Beginn <= ...
						} // end foreach (AfaBuchungEStG b ...
					} // end if (wg.AnschaffungsbuchungSb != null ...

					// Only assets that lost a booking are reloaded, so their Sb collection matches
					// what is stored.
					if (BuchungenChanged)
					{
						wg.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(base.Pool, wg.Id).Values);
					}
				}
			}
		}

		/// <summary>
		/// Handles one asset whose Sb AfA start changed, and returns at once if the asset was
		/// acquired outside the current financial year. Each Sb booking flagged Geloescht is sent
		/// to BuchenAbschreibung with InFibuGeloescht. Each Afa booking dated before
		/// BeginnAbschreibung is sent the same way, and its AfaGebucht is written into a balance
		/// posting for the month, which is then linked to the account's month-end bookings.
		/// </summary>
		private void HandleBeginnDirektAbschreibungChangedSb(AfaWgPositionCollection positionen, AfaMandant mandant, AfaMonat monat, Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase, AfaAfaBuchungEstManager buchMgr, AfaWirtschaftsgutManager wgMgr, AfaWgKonto konto, Sachkonto gegenkonto, AfaWirtschaftsgut wg, Steuerschluessel sts99, BuchungBilanzManager buchBilMgr)
		{
			// A null buchMgr, konto or wg throws ArgumentNullException; the other arguments are
			// not checked.
			if (buchMgr == null) throw new ArgumentNullException("buchMgr");
			if (konto == null) throw new ArgumentNullException("konto");
			if (wg == null) throw new ArgumentNullException("wg");

			if (!AfaZeitraum.IsDatuminZeitraum(mandant.AktuellesWirtschaftsjahr, wg.AnschaffungsbuchungSb.Buchungsdatum))
			{
				return;
			}

			foreach (AfaBuchungEStG ab in wg.BuchungSbCollection)
			{
				AfaAccessFibuBuchung hilf;

				if (ab.Geloescht)
				{
					hilf = new AfaAccessFibuBuchung();

					hilf.Erfassungsnummer = ab.Erfassungsnummer;
					hilf.AfaWgBuchungsart = ab.AfaBuchungsart;
					hilf.BuchungsArt = ab.Buchungsherkunft;
					// Only this case sets ZrNr from the booking's period number; the before-start
					// case below does not set it.
					hilf.ZrNr = (uint)ab.ZeitraumNummer;
					hilf.InFibuGeloescht = true;
					hilf.Datum = ab.Buchungsdatum;
					hilf.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
	
					// The loop keeps iterating the first asset's collection, since foreach
					// evaluated it once. From here on, wg refers to the reloaded asset bound to
					// mandant, and the BeginnAbschreibung check below and the final refresh use
					// that object.
					wg = wgMgr.LoadWirtschaftsgut(ab.WirtschaftsgutId);
					wg.StammMandant = mandant;
	
					AfaCalculator.BuchenAbschreibung(base.Pool, mandant, positionen, wg, hilf);
				}

				// AfA-Buchung vor Beginn Abschreibung wird in der Fibu gelöscht
				if (ab.AfaBuchungsart == AfaWgBuchungsart.Afa &&
					ab.Buchungsdatum < wg.BeginnAbschreibung)
				{
					hilf = new AfaAccessFibuBuchung();

					hilf.Erfassungsnummer = ab.Erfassungsnummer;
					hilf.AfaWgBuchungsart = ab.AfaBuchungsart;
					hilf.BuchungsArt = ab.Buchungsherkunft;
					hilf.InFibuGeloescht = true;
					hilf.Datum = ab.Buchungsdatum;
					hilf.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;

					wg = wgMgr.LoadWirtschaftsgut(ab.WirtschaftsgutId);
					wg.StammMandant = mandant;

					AfaCalculator.BuchenAbschreibung(base.Pool, mandant, positionen, wg, hilf);
						
					// Bilanz-Buchung im aktuellen Wj anpassen, d.h. um die Afa der gelöschten Buchung erhöhen - die bisher erzeugte Bilanzbuchung ist aktuell nicht korrekt						
					BuchungBilanz buchBil = CreateAfaFibuBuchungBilanz(afaBuchungenBilanzBase, ab.AfaGebucht, monat, gegenkonto, konto.PgSachkonto, wg.Kostenstelle, mandant, sts99, "AfA " + monat.Ende.ToString("dd.MM.yyyy"));
					// The posting is saved only when Berechnung reports None and the posting is
					// new (Id 0) or changed. A stored posting flagged deleted is undeleted first.
					if (buchBilMgr.Berechnung(buchBil, monat.Ende) == BuchungBilanzManager.BerechnungResults.None)
					{
						if (buchBil.Id == 0 || buchBil.Changed)
						{
							if (buchBil.Id != 0 &&
								buchBil.Geloescht)
							{
								buchBil.Geloescht = false;
								buchMgr.Undelete(buchBil.Id);
							}
							buchBilMgr.SaveBuchungBilanz(buchBil);
							// ursprünglichen Eintrag entfernen
							afaBuchungenBilanzBase.Remove(buchBil.Id);
						}
					}

					// The linking runs even when nothing was saved, so the month-end Sb bookings
					// of the assets on konto point to buchBil.
					SetBuchungBilanzFibu(BetrachtungBilanz.Steuerbilanz, buchBil, monat, konto);
				}
			}

			// The refresh runs once after the loop, on whichever asset wg refers to by then.
			wgMgr.RefreshWirtschaftsgut(wg, mandant);
		}
	}
}

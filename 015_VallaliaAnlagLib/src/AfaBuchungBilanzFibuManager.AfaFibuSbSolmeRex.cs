/*
 * For one account k and month m, books tax-balance depreciation for the account's assets and adds
 * each resulting amount to caller-owned totals per cost center or per account. First, assets whose
 * depreciation start changed go through HandleBeginnDirektAbschreibungChangedSb, with each child
 * of a parent handled on its own. Next, assets due for depreciation are booked through
 * AfaCalculator.BuchenAbschreibung, and their amounts are accumulated. Last, disposal-related
 * assets are appended and the list is merged into wgs under the account id.
 */
using System.Collections.Generic;
using System.Linq;

using Vallalia.Rechnungswesen;
using Vallalia.BusinessObjects;
using Vallalia.DALC;
using Vallalia.Common;
using C1.Win.C1FlexGrid;
using Vallalia.ApplicationServices;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaBuchungBilanzFibuManager: Vallalia.Rechnungswesen.BuchungBilanzManager
    {
	    /// <summary>
	    /// Erstellt die AfA-Buchungen für Kostenstellen und Konten zu einem Konto
	    /// </summary>
	    private void CreateAfaFibuSbSolmeRex(AfaWgBuchungsart abschreibung, AfaWgPositionCollection positionen, AfaMandant mandant, AfaWgKonto k, Sachkonto gKonto, AfaMonat m, AfaAfaBuchungEstManager buchMgr, AfaWirtschaftsgutManager wgMgr, ref Dictionary<long,AfaWirtschaftsgutCollection> wgs, Dictionary<Kostenstelle, decimal> kostenstellenBetraege, Dictionary<AfaWgKonto, decimal> kontoBetraege, Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase, Dictionary<AfaWgKonto, BuchungBilanz> dictKontoBuchungen, Steuerschluessel sts99, BuchungBilanzManager buchBilMgr, ProgressChangedDelegate setProgress, CancelDelegate cancel)
	    {
		    AfaWirtschaftsgutCollection tmpWgs = new AfaWirtschaftsgutCollection();
		    decimal diffBetrag = 0, buchungsBetrag;
		    //
		    tmpWgs.AddRange(k.GetWirtschaftsgueterBeginnAfaSbChanged(m.Ende));
		    //
		    foreach (AfaWirtschaftsgut w in tmpWgs)
		    {
			    // A parent is never passed on itself here; only its children are handled.
			    if (w.IsParent)
			    {
				    foreach (AfaWirtschaftsgut iw in w.Wirtschaftsgueter)
				    {
					    HandleBeginnDirektAbschreibungChangedSb(positionen, mandant, m, afaBuchungenBilanzBase, buchMgr, wgMgr, k, gKonto, iw, sts99, buchBilMgr);
				    }
			    }
			    else
			    {
				    HandleBeginnDirektAbschreibungChangedSb(positionen, mandant, m, afaBuchungenBilanzBase, buchMgr, wgMgr, k, gKonto, w, sts99, buchBilMgr);

			    }
		    }
		    //
		    tmpWgs.Clear();
		    // tmpWgs is reused. It is cleared here, but not again before the disposal lists are
		    // appended at the end, so wgs also receives these assets.
		    tmpWgs.AddRange(k.GetAbzuschreibendeWgSteuerrecht(m.Ende));
		    //
		    foreach (AfaWirtschaftsgut w in tmpWgs)
		    {
			    // Only a parent with children and a pool method other than Methode2 is booked
			    // child by child. Any other asset, including a Methode2 pool or a childless
			    // parent, is booked as a single unit in the else branch.
			    if (w.IsParent && w.GwgBerechnungsMethode != GwgPoolBerechnungsMethode.Methode2 && w.ChildsCount > 0)
			    {
				    foreach (AfaWirtschaftsgut ww in w.Wirtschaftsgueter)
				    {
					    buchungsBetrag = 0;
					    diffBetrag = 0;
					    // The child's tax-balance bookings are reloaded before the due check, so
					    // CheckIsAbzuschreibenSb and LetzteBuchungSb read the stored state.
					    ww.RefreshAfaBuchungenSb(buchMgr.LoadBuchungen<AfaBuchungEStG>(new List<long>() { ww.Id }));

					    if (ww.CheckIsAbzuschreibenSb(m.Ende))
					    {
						    AfaAccessFibuBuchung fibu = new AfaAccessFibuBuchung();
						    fibu.AfaWgBuchungsart = abschreibung;
						    fibu.Datum = m.Ende;
						    fibu.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
						    fibu.BuchungsArt = Buchungsarten.Automatik;

						    AfaBuchungEStG buchung = ww.LetzteBuchungSb(m.Ende);

						    if (null != buchung)
						    {
							    // vorherige Buchungen löschen
							    if (    buchung.Buchungsdatum > mandant.AktuellerAfaZeitraum.Beginn
								    && (buchung.AfaBuchungsart == abschreibung))
							    {
								    // A manual booking is removed only if it has no valid balance
								    // booking (none, not loaded, or deleted), has no entry number,
								    // and lies within the current period.
								    if (buchung.Buchungsherkunft == Buchungsarten.Manuell
									    && (     buchung.BilanzBuchungId == 0
										    || (buchung.BilanzBuchungId > 0 && buchung.BilanzBuchung == null)
										    || (buchung.BilanzBuchung != null && buchung.BilanzBuchung.Geloescht))
									    && (buchung.Erfassungsnummer == 0 && buchung.Buchungsdatum > mandant.AktuellerAfaZeitraum.Beginn && buchung.Buchungsdatum <= mandant.AktuellerAfaZeitraum.Ende))
								    {
									    buchMgr.RemoveExisting(buchung);
								    }

								    // If the running and booked amounts differ, the new booking
								    // becomes a correction under the old entry number. For
								    // example, AfaLaufend 500 and AfaGebucht 300 give diffBetrag
								    // 200.
								    if (!buchung.Geloescht && buchung.AfaLaufend != buchung.AfaGebucht)
								    {
									    fibu.Erfassungsnummer = buchung.Erfassungsnummer;
									    fibu.IsKorrektur = true;
									    diffBetrag = buchung.AfaLaufend - buchung.AfaGebucht;
								    }
							    }
						    }
						    #region abschreiben
						    AfaCalculator.BuchenAbschreibung(Pool, mandant, positionen, ww, fibu);
						    // The bookings are reloaded after booking, so the amount getters below
						    // see the new entry.
						    ww.RefreshAfaBuchungenSb(buchMgr.LoadBuchungen<AfaBuchungEStG>(new List<long>() { ww.Id }));
						    #endregion abschreiben

						    // A correction carries only the difference. Otherwise, the amount for
						    // the month is taken from the asset.
						    if (diffBetrag != 0)
						    {
							    buchungsBetrag += diffBetrag;
						    }
						    else
						    {
                                // AbschreibungBeruecksichtigung uses the calculated amount. Every
                                // other type uses the regular depreciation amount.
                                if (abschreibung == AfaWgBuchungsart.AbschreibungBeruecksichtigung)
                                {
                                    buchungsBetrag += ww.KalkAbschreibungsBetragSb(m.Ende);
                                }
                                else
                                {
                                    buchungsBetrag += ww.AbschreibungsBetragSb(m.Ende);
                                }
						    }

						    //
						    // diese Buchungen im Monat m
						    //
						    if (buchungsBetrag > 0)
						    {
							    // Only positive amounts are reduced by what is already booked in
							    // this month. For example, 400 minus 150 already booked adds 250.
							    // Zero and negative amounts are still added to the totals below.
							    buchungsBetrag -= ww.AbschreibungsBetragSbGebucht(m.MonatsZeitraum.Beginn, m.MonatsZeitraum.Ende);
						    }

                            // Assets with a cost center are summed per cost center. The rest are
                            // summed per account k.
                            if (ww.Kostenstelle != null)
						    {
							    if (!kostenstellenBetraege.ContainsKey(ww.Kostenstelle))
								    kostenstellenBetraege.Add(ww.Kostenstelle, buchungsBetrag);
							    else
								    kostenstellenBetraege[ww.Kostenstelle] += buchungsBetrag;
						    }
						    else
						    {
							    AfaBuchungEStG buchu = ww.AbschreibungSb(m.Ende);

							    if (buchu != null)
							    {
								    // Only the first linked balance booking is recorded per
								    // account. If its id is missing from afaBuchungenBilanzBase,
								    // TryGetValue leaves bil null and null is stored.
								    if (buchu.BilanzBuchungId>0 && !dictKontoBuchungen.ContainsKey(k))
								    {
									    BuchungBilanz bil = null;
									    afaBuchungenBilanzBase.TryGetValue(buchu.BilanzBuchungId, out bil);
									    dictKontoBuchungen.Add(k, bil);
								    }
							    }

							    if (!kontoBetraege.ContainsKey(k))
								    kontoBetraege.Add(k, buchungsBetrag);
							    else
								    kontoBetraege[k] += buchungsBetrag;
						    }

					    }
				    }
			    }
			    else
			    {
				    buchungsBetrag = 0;
				    diffBetrag = 0;
				    #region geändert am 05.09.2012
				    AfaAccessFibuBuchung fibu = new AfaAccessFibuBuchung();
				    fibu.AfaWgBuchungsart = abschreibung;
				    fibu.Datum = m.Ende;
				    fibu.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
				    fibu.BuchungsArt = Buchungsarten.Automatik;

				    AfaBuchungEStG buch = w.LetzteBuchungSb(m.Ende);

				    if (buch != null && buch.BilanzBuchungId>0)
				    {
					    // The linked balance booking is loaded explicitly, so the deletion and
					    // correction checks below can inspect it.
					    buch.BilanzBuchung = Pool.GetManager<BuchungBilanzBaseManager>().LoadList(new List<long>() { buch.BilanzBuchungId }).FirstOrDefault().Value;
				    }

				    if (null != buch && buch.Buchungsdatum > mandant.AktuellerAfaZeitraum.Beginn && buch.AfaBuchungsart == abschreibung)
				    {

					    // vorhergehende Buchungen löschen
					    // vorhandene und korrigierte loeschen
					    if ((buch.Buchungsherkunft == Buchungsarten.Manuell
						    && (     buch.BilanzBuchungId == 0
							    || (buch.BilanzBuchungId > 0 && buch.BilanzBuchung == null)
							    || (buch.BilanzBuchung != null && buch.BilanzBuchung.Geloescht))
						    && (buch.Erfassungsnummer == 0 && buch.Buchungsdatum > mandant.AktuellerAfaZeitraum.Beginn && buch.Buchungsdatum <= mandant.AktuellerAfaZeitraum.Ende)))
					    {
						    buchMgr.RemoveExisting(buch);
					    }

					    if (!buch.Geloescht && buch.AfaLaufend != buch.AfaGebucht)
					    {
						    fibu.Erfassungsnummer = buch.Erfassungsnummer;
						    fibu.IsKorrektur = true;
						    // Unlike the child branch, this correction also carries the old
						    // balance booking.
						    fibu.BilanzBuchung = AfaBuchungBilanzBaseManager.ConvertToAfaBuchungBilanzBase(buch.BilanzBuchung);
						    diffBetrag = buch.AfaLaufend - buch.AfaGebucht;
					    }
				    }

				    AfaCalculator.BuchenAbschreibung(Pool, mandant, positionen, w, fibu);

				    // Bookings are reloaded through AfaLoader rather than buchMgr.
				    w.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(Pool, w.Id).Values);

				    if (w.IsParent)
				    {
					    if (w.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
					    {
						    // A Methode2 pool additionally refreshes its parent-level bookings,
						    // because it is booked as a whole.
						    w.RefreshParentWgAfaBuchungenSb(buchMgr.LoadBuchungen<AfaBuchungEStG>(new List<long>() { w.Id }));
					    }
				    }

				    #endregion

				    if (diffBetrag != 0)
				    {
					    buchungsBetrag += diffBetrag;
				    }
				    else
				    {
                        if (abschreibung == AfaWgBuchungsart.AbschreibungBeruecksichtigung)
                        {
					        buchungsBetrag += w.KalkAbschreibungsBetragSb(m.Ende);
                        }
                        else
                        {
                            buchungsBetrag += w.AbschreibungsBetragSb(m.Ende);
                        }
				    }

				    // In this branch, a zero amount adds nothing to either total, and no
				    // already-booked monthly amount is subtracted.
				    if (!(buchungsBetrag == 0))
				    {
					    if (w.Kostenstelle != null)
					    {
						    if (!kostenstellenBetraege.ContainsKey(w.Kostenstelle))
							    kostenstellenBetraege.Add(w.Kostenstelle, buchungsBetrag);
						    else
							    kostenstellenBetraege[w.Kostenstelle] += buchungsBetrag;
					    }
					    else
					    {
						    AfaBuchungEStG buchu = w.AbschreibungSb(m.Ende);

						    if (buchu != null)
						    {
							    if (buchu.BilanzBuchungId > 0 && !dictKontoBuchungen.ContainsKey(k))
							    {
								    BuchungBilanz bil = null;
								    afaBuchungenBilanzBase.TryGetValue(buchu.BilanzBuchungId, out bil);
								    dictKontoBuchungen.Add(k, bil);
							    }
						    }

						    if (!kontoBetraege.ContainsKey(k))
							    kontoBetraege.Add(k, buchungsBetrag);
						    else
							    kontoBetraege[k] += buchungsBetrag;
					    }
				    }
			    }
		    }

		    // These three lists cover disposals in the period where the asset had no depreciation,
		    // was fully rebooked, or starts depreciation later.
		    tmpWgs.AddRange(k.GetWgsAbgangRbwKeineAfaSteuerrecht(m.Start, m.Ende));
		    tmpWgs.AddRange(k.GetWgsAbgangRbwVollUmgebuchtSteuerrecht(m.Start, m.Ende));
		    tmpWgs.AddRange(k.GetWgsAbgangRbwBeginnAfaLaterSteuerrecht(m.Start, m.Ende));

		    // On the first call for an account, the tmpWgs instance itself is stored. On later
		    // calls, only assets not already present (per Exist) are added.
		    if (!wgs.ContainsKey(k.Id))
		    {
			    wgs.Add(k.Id, tmpWgs);
		    }
		    else
		    {
			    foreach (AfaWirtschaftsgut w in tmpWgs)
			    {
				    if (!wgs[k.Id].Exist(w))
				    {
					    wgs[k.Id].Add(w);
				    }
			    }
		    }
	    }
    }
}

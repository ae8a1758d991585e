/*
 * Rebuilds an asset's tax-balance depreciation postings and the matching ledger balance postings
 * after its depreciation start has changed. It first copies the asset's existing Sb postings,
 * resolves the Steuerschluessel and the expense and counter accounts, and finds the period that
 * holds the month of the new start. If that period carries a manual annual posting, it creates the
 * missing monthly postings with AfaCalculator.BuchenAbschreibung. Each one becomes a balance
 * posting through CreateAfaFibuBuchungBilanz, is calculated and saved, and is linked through
 * SetBuchungBilanzFibu. Finally every copied direct or calculatory posting is reversed if dated
 * before the new start, or else re-posted as a correction unless beginnAfaVorverlegt was set.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using Vallalia.Authorization;
using Vallalia.Agency.Domain;
using Vallalia.Kanzlei.Logic.Domain;
//$AnlagBegin xapx$
using Vallalia.Anlag.Stammdaten;
//$AnlagEnd xapx$
using Vallalia.Utilities.Contract;
using Vallalia.Utilities.Domain;
using Vallalia.Utilities.Logic;
using Vallalia.Utilities.Logic.Messaging.MatchContext;
using Vallalia.Utilities.StammdatenC1;

//$AnlagBegin xapx$
namespace Vallalia.Anlag.Lib
{
    public partial class AfaBuchungBilanzFibuManager : BuchungBilanzManager
    {
        /// <summary>
        /// Positions, asset and account are used together with wg.StammMandant. The key lookup and
        /// its exception come before any posting is touched, so a missing key aborts without
        /// changes.
        /// </summary>
        public void HandleAbgeschriebenesWgBeginnAfaChangedSb(AfaWgPositionCollection positionen, AfaWirtschaftsgut wg, AfaWgKonto k)
        {
            Steuerschluessel steuerschluessel = null;
            // TryGetValue leaves steuerschluessel null when key 99 is absent, which the check
            // below turns into an exception.
            Pool.GetManager<SachkontenManager>().CheckLoadSteuerschluessel(ArchivKennzeichnen.Vallalia).TryGetValue(99, out steuerschluessel);

            if (steuerschluessel == null)
            {
                throw new Exception("StS99 konnte nicht gefunden werden.");
            }

            //Abschreibungen sichern
            AfaBuchungSbCollection oldAfaBuchungenSb = new AfaBuchungSbCollection(wg.StammMandant, wg);
            // This copy is enumerated in the final loop instead of wg.BuchungSbCollection, so it
            // holds the postings as they were before the steps below book new ones.
            oldAfaBuchungenSb.AddRange(wg.BuchungSbCollection);

            BuchungBilanzManager b = Pool.GetManager<BuchungBilanzManager>();

            //ermitteln der Konten
            Sachkonto gKonto = GetGegenkontoDirekteAfa(wg.StammMandant, k, positionen);
            // The default accounts for direct depreciation; GetKontenKalkAfa replaces both gKonto
            // and pgKonto whenever the calculatory type is chosen further down.
            Sachkonto pgKonto = k.PgSachkonto;

            // Direct is the default. It switches to calculatory when an existing calculatory month
            // posting is found or the client setting asks for it, and the switch stays for later
            // months.
            AfaWgBuchungsart buchungsart = AfaWgBuchungsart.ABSCHREIBUNG_DIREKT;
            AfaBuchungEStGManager mgr = GetManager<AfaBuchungEStGManager>();

            //BeginnAfA
            bool beginnAfaVorverlegt = false;
            // The last day of the start month, since monthly postings are looked up by month end;
            // a start in mid-April yields 30 April.
            DateTime di = new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));

            // A missing period ends the method before any posting is created or reversed.
            AfaZeitraum zrBeginn = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(di);

            if (zrBeginn == null)
            {
                //Zeitraum wurde gelöscht, deswegen raus hier
                return;
            }

            //prüfen, ob abgeschrieben wurde, wenn nicht Buchung für jeden verstrichenden Monat erzeugen
            AfaBuchungEStG beginnBuchung = wg.BuchungSbCollection.FindJahresAbschreibungsbuchung(zrBeginn.Ende, Buchungsarten.Manuell);

            if (beginnBuchung == null)
            {
                beginnBuchung = wg.BuchungSbCollection.FindJahresAbschreibungsbuchung(zrBeginn.Ende, Buchungsarten.Importiert);
            }
            if (beginnBuchung == null)
            {
                beginnBuchung = wg.BuchungSbCollection.FindDummyJahresAbschreibungsbuchung(zrBeginn.Ende);
            }
            // Only when none of the three searches found a posting, and only in the GWG-month
            // case, is a manual under-year annual posting taken instead.
            if (wg.CheckIsGwgMonat(BetrachtungBilanz.Handelsbilanz) && beginnBuchung == null)//sonst muessen auch fixe GWGs im Monat verbucht werden
            {
                beginnBuchung = wg.UnterjaehreigeJahresAbschreibungSb(zrBeginn.Beginn, zrBeginn.Ende, Buchungsarten.Manuell);
            }
            // Only a manual annual posting leads to creating monthly postings; an imported or
            // dummy one, or none, goes straight to the loop over the old postings.
            if (beginnBuchung != null && beginnBuchung.Buchungsherkunft == Buchungsarten.Manuell)
            {
                // A direct posting on the start month end is preferred; the calculatory one is
                // only searched when no direct one exists.
                AfaBuchungEStG afaBuchung = wg.FindBuchungSb(di, di, AfaWgBuchungsart.ABSCHREIBUNG_DIREKT);

                if (afaBuchung == null)
                {
                    afaBuchung = wg.FindBuchungSb(di, di, AfaWgBuchungsart.ABSCHREIBUNG_KALKULATORISCH);

                    if (afaBuchung != null)
                    {
                        buchungsart = AfaWgBuchungsart.ABSCHREIBUNG_KALKULATORISCH;
                        GetKontenKalkAfa(wg.StammMandant, out gKonto, out pgKonto);
                    }
                    else
                    {
                        // The direct setting is checked first, so it wins when both are set; with
                        // neither set, buchungsart keeps its current value.
                        if (wg.StammMandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuArtDirekt).WertBool)
                        {
                            buchungsart = AfaWgBuchungsart.ABSCHREIBUNG_DIREKT;
                        }
                        else if (wg.StammMandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuArtKalk).WertBool)
                        {
                            buchungsart = AfaWgBuchungsart.ABSCHREIBUNG_KALKULATORISCH;
                            GetKontenKalkAfa(wg.StammMandant, out gKonto, out pgKonto);
                        }
                    }
                }
                // In the GWG-month case every month of the start period is checked, not only the
                // months from the start onward.
                if (wg.CheckIsGwgMonat(BetrachtungBilanz.Handelsbilanz))
                {
                    //GWG-Monat--Buchungen für jeden Monat löschen
                    foreach (AfaMonat monat in zrBeginn.AfaMonate)
                    {
                        afaBuchung = wg.FindBuchungSb(monat.Ende, monat.Ende, AfaWgBuchungsart.ABSCHREIBUNG_DIREKT);

                        if (afaBuchung == null)
                        {
                            afaBuchung = wg.FindBuchungSb(monat.Ende, monat.Ende, AfaWgBuchungsart.ABSCHREIBUNG_KALKULATORISCH);

                            if (afaBuchung != null)
                            {
                                buchungsart = AfaWgBuchungsart.ABSCHREIBUNG_KALKULATORISCH;
                                GetKontenKalkAfa(wg.StammMandant, out gKonto, out pgKonto);
                            }
                            else
                            {
                                if (wg.StammMandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuArtDirekt).WertBool)
                                {
                                    buchungsart = AfaWgBuchungsart.ABSCHREIBUNG_DIREKT;
                                }
                                else if (wg.StammMandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuArtKalk).WertBool)
                                {
                                    buchungsart = AfaWgBuchungsart.ABSCHREIBUNG_KALKULATORISCH;
                                    GetKontenKalkAfa(wg.StammMandant, out gKonto, out pgKonto);
                                }
                            }
                        }

                        if (afaBuchung != null)
                        {
                            // An existing posting for a month the tax rule no longer depreciates
                            // is flagged deleted and saved through UpdateExisting, not removed.
                            if (!wg.CheckIsAbzuschreibenSb(monat.Ende))
                            {
                                //Monat außerhalb des aktuellen ND
                                afaBuchung.Geloescht = true;
                                mgr.UpdateExisting(afaBuchung);
                            }
                        }

                        // Missing month is only created if the tax-balance rule says the
                        // month is depreciable, as the posting is written to the tax
                        // balance.
                        if (afaBuchung == null && wg.CheckIsAbzuschreibenSb(monat.Ende))
                        {
                            // Recomputed for each created month: true only if a manual under-year
                            // annual posting exists in the start period.
                            beginnAfaVorverlegt = wg.BuchungSbCollection.FindUnterJaehrigeJahresAbschreibungsbuchung(zrBeginn.Beginn, zrBeginn.Ende, Buchungsarten.Manuell, wg) != null;
                            AfaAccessFibuBuchung temp = new AfaAccessFibuBuchung();
                            temp.AfaWgBuchungsart = buchungsart;
                            temp.Datum = monat.Ende;
                            temp.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                            temp.BuchungsArt = Buchungsarten.Manuell;
                            temp.BeginnAbschreibungVorverlegt = beginnAfaVorverlegt;

                            // BuchenAbschreibung books the month; the new Sb posting is then found
                            // again by its date and type to read its amount.
                            AfaCalculator.BuchenAbschreibung(Pool, wg.StammMandant, positionen, wg, temp);
                            AfaBuchungEStG outer = wg.FindBuchungSb(temp.Datum, temp.Datum, buchungsart);

                            if (outer != null)
                            {
                                // AfaLaufend of the new month posting is the amount of the ledger
                                // balance posting.
                                BuchungBilanz afw = CreateAfaFibuBuchungBilanz(null, outer.AfaLaufend, monat, gKonto, pgKonto, wg.Kostenstelle,
                                wg.StammMandant, steuerschluessel, "AfA " + monat.Ende.ToString("dd.MM.yyyy"));

                                if (afw == null)
                                {
                                    throw new Exception("Abschreibung konnte nicht in vallalia.fibu gebucht werden");
                                }

                                // Saving happens only when Berechnung reports no problem, and only
                                // for a new posting (Id 0) or a changed one; a stored one that was
                                // flagged deleted is undeleted first.
                                if (b.Berechnung(afw, monat.Ende) == BuchungBilanzManager.BerechnungResults.None)
                                {
                                    if (afw.Id == 0 || afw.Changed)
                                    {
                                        if (afw.Id != 0 && afw.Geloescht)
                                        {
                                            afw.Geloescht = false;
                                            mgr.Undelete(afw.Id);
                                        }
                                        b.SaveBuchungBilanz(afw);
                                    }
                                }

                                // The link is set even when the balance posting was not saved.
                                SetBuchungBilanzFibu(BetrachtungBilanz.Steuerbilanz, afw, monat, k);
                            }
                        }
                    }
                }
                else
                {
                    // Walks forward one month at a time from the start month and books each month
                    // until a month already has a direct or calculatory posting.
                    while (afaBuchung == null)
                    {
                        //Angaben zum voraus gelöscht deswegen raus hier
                        if (wg.CheckIsVollabgangOderEntnahmeVorDatum(di, BetrachtungBilanz.Steuerbilanz))
                            break;

                        AfaMonat m = zrBeginn.AfaMonate.Find(di);

                        // A month outside the start period also ends the walk, so it never goes
                        // past the period end.
                        if (m == null)
                            break;

                        // Once any month is booked here, the correction re-posting in the final
                        // loop is skipped for every old posting.
                        beginnAfaVorverlegt = true;

                        AfaAccessFibuBuchung temp = new AfaAccessFibuBuchung();
                        temp.AfaWgBuchungsart = buchungsart;
                        temp.Datum = m.Ende;
                        temp.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                        temp.BuchungsArt = Buchungsarten.Manuell;

                        //BeginnAfaVorverlegt == true!
                        temp.BeginnAbschreibungVorverlegt = true;

                        AfaCalculator.BuchenAbschreibung(Pool, wg.StammMandant, positionen, wg, temp);

                        AfaBuchungEStG afabhl = wg.FindBuchungSb(temp.Datum, temp.Datum, buchungsart);

                        if (afabhl != null)
                        {
                            BuchungBilanz afw = CreateAfaFibuBuchungBilanz(null, afabhl.AfaLaufend, m, gKonto, pgKonto, wg.Kostenstelle, wg.StammMandant, steuerschluessel, "AfA " + m.Ende.ToString("dd.MM.yyyy"));

                            if (afw == null)
                            {
                                throw new Exception("Abschreibung konnte nicht in vallalia.fibu gebucht werden");
                            }

                            if (b.Berechnung(afw, m.Ende) == BuchungBilanzManager.BerechnungResults.None)
                            {
                                if (afw.Id == 0 || afw.Changed)
                                {
                                    if (afw.Id != 0 && afw.Geloescht)
                                    {
                                        afw.Geloescht = false;
                                        mgr.Undelete(afw.Id);
                                    }
                                    b.SaveBuchungBilanz(afw);
                                }
                            }

                            SetBuchungBilanzFibu(BetrachtungBilanz.Steuerbilanz, afw, m, k);
                        }
                        //jetzt Monate fortlaufend -- immer nur ein Monat (1,2,3/11, usw.)
                        di = di.AddMonths(1);
                        // AddMonths keeps the day where it can, so 30 April plus one month gives
                        // 30 May; this line moves it to 31 May, the real month end.
                        di = new DateTime(di.Year, di.Month, DateTime.DaysInMonth(di.Year, di.Month));

                        // If the new month end already has a posting, the loop stops.
                        afaBuchung = wg.FindBuchungSb(di, di, AfaWgBuchungsart.ABSCHREIBUNG_DIREKT);

                        if (afaBuchung == null)
                        {
                            afaBuchung = wg.FindBuchungSb(di, di, AfaWgBuchungsart.ABSCHREIBUNG_KALKULATORISCH);
                        }
                    }
                }
            }

            // Only the copied postings are processed, not the ones booked above.
            foreach (AfaBuchungEStG oldAfaBuchungSb in oldAfaBuchungenSb)
            {
                // Postings of other booking types are left alone.
                if (oldAfaBuchungSb.AfaBuchungsart != AfaWgBuchungsart.ABSCHREIBUNG_KALKULATORISCH && oldAfaBuchungSb.AfaBuchungsart != AfaWgBuchungsart.ABSCHREIBUNG_DIREKT)
                    continue;

                // An old posting dated before the new start is reversed in the ledger.
                if (oldAfaBuchungSb.Buchungsdatum < wg.BeginnAbschreibung)
                {
                    //Achtung AfA - Aufwand ist negativ
                    decimal amount = oldAfaBuchungSb.AfaGebucht;

                    // The sign is flipped: a booked 120 becomes -120 and -120 becomes 120; zero
                    // stays zero.
                    if (amount > 0)
                        amount = 0 - amount;
                    else
                        amount = Math.Abs(amount);

                    AfaMonat oldm = zrBeginn.AfaMonate.Find(oldAfaBuchungSb.Buchungsdatum);

                    // A posting outside the start period is skipped; later old postings are
                    // still processed.
                    if (oldm == null)
                        continue;

                    //BilanzBuchung erstellen
                    BuchungBilanz afw = CreateAfaFibuBuchungBilanz(null, amount, oldm, gKonto, pgKonto, wg.Kostenstelle, wg.StammMandant, steuerschluessel, "AfA " + oldm.Ende.ToString("dd.MM.yyyy"));

                    if (afw == null)
                    {
                        throw new Exception("Abschreibung konnte nicht in vallalia.fibu gebucht werden");
                    }

                    // The old Sb posting is removed only when Berechnung reports no problem;
                    // otherwise it stays while the reversal may not be saved.
                    if (b.Berechnung(afw, oldm.Ende) == BuchungBilanzManager.BerechnungResults.None)
                    {
                        if (afw.Id == 0 || afw.Changed)
                        {
                            if (afw.Id != 0 && afw.Geloescht)
                            {
                                afw.Geloescht = false;
                                mgr.Undelete(afw.Id);
                            }
                            b.SaveBuchungBilanz(afw);
                        }

                        mgr.RemoveExisting(oldAfaBuchungSb);
                    }
                }
                else if (!beginnAfaVorverlegt && oldAfaBuchungSb.Buchungsdatum >= wg.BeginnAbschreibung)
                {
                    positionen.FindKontoPerSachkontoId(gKonto.Id);

                    AfaAccessFibuBuchung temp = new AfaAccessFibuBuchung();
                    // The correction keeps the old posting's entry number, booking type, origin
                    // and balance posting, so it replaces that entry instead of adding a new one.
                    temp.Erfassungsnummer = oldAfaBuchungSb.Erfassungsnummer;
                    temp.AfaWgBuchungsart = oldAfaBuchungSb.AfaBuchungsart;
                    temp.BuchungsArt = oldAfaBuchungSb.Buchungsherkunft;
                    temp.BilanzBuchung = AfaBuchungBilanzBaseManager.ConvertToAfaBuchungBilanzBase(oldAfaBuchungSb.BilanzBuchung);
                    temp.IsKorrektur = true;
                    temp.Datum = oldAfaBuchungSb.Buchungsdatum;
                    temp.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                    temp.Konto = k;
                    // The old balance posting's debit or credit side is passed on as "S" or "H".
                    temp.KzSollHaben = oldAfaBuchungSb.BilanzBuchung.SollHaben == SollHabenKennzeichen.Soll ? "S" : "H";

                    AfaCalculator.BuchenAbschreibung(Pool, wg.StammMandant, positionen, wg, temp);

                    // Looked up with the booking type of the old posting, which the re-posted
                    // entry carries.
                    AfaBuchungEStG outer = wg.FindBuchungSb(temp.Datum, temp.Datum, temp.AfaWgBuchungsart);

                    if (outer != null)
                    {
                        AfaMonat oldm = zrBeginn.AfaMonate.Find(outer.Buchungsdatum);

                        // As in the reversal branch, a posting outside the start period is
                        // skipped.
                        if (oldm == null)
                            continue;

                        // The converted old balance posting is linked, not a newly created one;
                        // nothing is calculated or saved for it here.
                        SetBuchungBilanzFibu(BetrachtungBilanz.Steuerbilanz, temp.BilanzBuchung, oldm, k);
                    }
                }
            }
        }
    }
}
//$AnlagEnd xapx$

/*
 * Keeps the Handelsbilanz bookings in the financial ledger in step with an asset's depreciation
 * records. The private method handles an asset whose Sb or Gwg bookings go away. It picks the
 * asset's depreciation and collective bookings and loads the balance bookings and capture records
 * linked to them. It then lowers, replaces or flags those balance bookings, and saves, removes and
 * recalculates them in one transaction. The public method handles a changed depreciation start: it
 * resolves the period and the year's depreciation booking, posts missing monthly depreciation,
 * reverses bookings dated before the new start and re-posts later ones as corrections. Each posted
 * amount goes through CreateAfaFibuBuchungBilanz, then Berechnung, then a save only on success,
 * then SetBuchungBilanzFibu.
 */
using Vallalia.ApplicationServices;
using Vallalia.Connector.Manager;
using Vallalia.Data;
using Vallalia.Messaging.Execute;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaBuchungBilanzFibuManager : BuchungBilanzManager
    {
        /// <summary>
        /// Wenn für ein WG der Sb bzw. Gwg in der Bilanzfibu gebucht wurde, wenn dann ein WG der Sb bzw Gwg gelöscht wird,
        /// dann muss die Bilanzbuchung für dieses WG auch entfernt werden.
        /// </summary>
        private void RemediateVallaliaFibuBuchungenSb(AfaWgKonto konto, AfaWirtschaftsgut wirtschaftsgut)
        {
            // Capture records loaded for the selected bookings; the list stays empty when none of
            // the bookings has one, so the later load and remove steps are skipped.
            List<AfaAfaBuchEStgErfassung> afaBuchEStgErfassungsList = new List<AfaAfaBuchEStgErfassung>();
            HashSet<long> erfassungsnummernSet = new HashSet<long>();

            List<AfaBuchungEStG> buchungenSbList = new List<AfaBuchungEStG>();

            // Both dictionaries are keyed by balance booking id. One holds the bookings referenced
            // directly through BilanzBuchungId, the other those referenced through capture
            // records. Both start empty so the later loops and queries also work when nothing was
            // loaded.
            Dictionary<long, BuchungBilanz> buchungenBilanzDict = new Dictionary<long, BuchungBilanz>();
            Dictionary<long, BuchungBilanz> buchungenBilanzErfassungDict = new Dictionary<long, BuchungBilanz>();

            // Every load and change below runs inside this transaction, using a separate
            // BuchungBilanzManager on the same pool. An exception thrown from the Berechnung check
            // leaves both using blocks before the commit at the end.
            using (VallaliaDbTransaction transaction = this.StartTransaction())
            using (BuchungBilanzManager buchungBilanzHbMgr = new BuchungBilanzManager(this.Pool))
            {
                ///
                /// Nur Afa- oder Sammelbuchungen
                ///
                foreach (AfaBuchungEStG bew in wirtschaftsgut.BuchungSbCollection.GetAllBuchungen(Buchungsarten.Handelsbilanz))
                {
                    // Only these four booking kinds take part; any other Handelsbilanz booking of
                    // the asset is ignored by the whole method.
                    if (bew.AfaBuchungsart == AfaWgBuchungsart.AfaLaufendDirekt ||
                            bew.AfaBuchungsart == AfaWgBuchungsart.AfaLaufendKalk ||
                            bew.AfaBuchungsart == AfaWgBuchungsart.GeringwertigesWgSammelposten ||
                            bew.AfaBuchungsart == AfaWgBuchungsart.Sammelbuchung)
                    {
                        buchungenSbList.Add(bew);
                    }
                }

                // The ids of the selected bookings serve as the keys under which their capture
                // records are loaded.
                erfassungsnummernSet = buchungenSbList.Select(x => x.Id).ToHashSet();

                if (erfassungsnummernSet.Any())
                {
                    afaBuchEStgErfassungsList.AddRange(this.GetManager<AfaAfaBuchEStgErfassungManager>().LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(erfassungsnummernSet));
                }

                // The set collapses duplicates. Several bookings that point to one balance booking
                // therefore share a single dictionary entry, and each of them acts on that same
                // object in the loop below.
                HashSet<long> bilanzBuchungIds = buchungenSbList.Select(x => x.BilanzBuchungId).ToHashSet();

                // A deferred query over the capture list; it is evaluated both by Any and by the
                // load call.
                IEnumerable<long> bilanzErfassungsBuchungIds = afaBuchEStgErfassungsList.Select(x => x.BuchungBilanzBaseId);

                if (bilanzErfassungsBuchungIds.Any())
                {
                    buchungenBilanzErfassungDict = buchungBilanzHbMgr.LoadBuchungenBilanz<BuchungBilanz>(bilanzErfassungsBuchungIds);
                }

                if (bilanzBuchungIds.Any())
                {
                    buchungenBilanzDict = buchungBilanzHbMgr.LoadBuchungenBilanz<BuchungBilanz>(bilanzBuchungIds);
                }

                ///
                /// Gelöschtes WG oder  AfaLinear: Wenn das gelöschte WG (bzw merged AfaLinear) eine Sb bzw Gwg-Buchung ist, müssen die Bilanzbuchungen angepasst bzw. gelöscht werden
                ///
                foreach (AfaBuchungEStG bew in buchungenSbList)
                {
                    // A booking whose balance booking was not loaded is skipped entirely.
                    if (buchungenBilanzDict.TryGetValue(bew.BilanzBuchungId, out BuchungBilanz bilanzBuchung))
                    {
                        // Collective bookings (Gwg collective item or Sammelbuchung) get their
                        // whole balance booking flagged for removal, with no recalculation here.
                        if (bew.AfaBuchungsart == AfaWgBuchungsart.GeringwertigesWgSammelposten ||
                            bew.AfaBuchungsart == AfaWgBuchungsart.Sammelbuchung)
                        {
                            bilanzBuchung.Geloescht = true;
                        }
                        else
                        {
                            ///
                            /// Hatte das gelöschte WG andere WGs geschluckt, darf die Bilanzbuchung nicht ganz rausgeworfen werden, sondern nur der AfaLinear des geschluckten WGs
                            /// abgezogen werden (der allerdings noch verändert wird bei der LoescheWG-Methode...)
                            /// 
                            ///  Ab V9.9.8.0
                            ///  
                            if (wirtschaftsgut.IsParent)
                            {
                                // For a parent asset the balance amount is replaced by the
                                // booking's current AfaLaufend rather than reduced. The booking
                                // itself is written back only if it reports Changed.
                                bilanzBuchung.Betrag = bew.AfaLaufend;

                                if (bew.Changed)
                                {
                                    this.GetManager<AfaBuchungEStGManager>().UpdateExisting(bew);
                                }
                            }
                            else
                            {
                                // For any other asset its share is subtracted. For example, a
                                // balance booking of 1200 with an AfaLaufend of 300 drops to 900,
                                // and the asset number is appended to the additional text.
                                bilanzBuchung.Betrag -= bew.AfaLaufend;
                                bilanzBuchung.Zusatztext += String.Format(" Gelöscht WG: {0}", wirtschaftsgut.Nummer);
                            }

                            // The adjusted booking is recalculated at its document date. Any
                            // result other than None throws with the joined error texts, so
                            // nothing in the transaction is committed.
                            BerechnungResults results = buchungBilanzHbMgr.Berechnung(bilanzBuchung, bilanzBuchung.Belegdatum);
                            if (results != BerechnungResults.None)
                            {
                                throw new InvalidOperationException(string.Join(Environment.NewLine, GetBerechnungErrorTexte(results)));
                            }
                        }
                    }
                }

                ///
                /// Evtl. gab es Erfassungsnummern, dann in der BuchungenBilanzErfassungsDict rausholen und löschen (Eigenschaft gesetzt)
                ///
                foreach (BuchungBilanz bilanzBuchung in buchungenBilanzErfassungDict.Values)
                {
                    // Every balance booking reached through a capture record is flagged for
                    // removal, whatever its booking kind.
                    bilanzBuchung.Geloescht = true;
                }

                ///
                /// Erfassungsnummern aus vallalia.fibu.AfaBuchEStgErfassung rauschmeißen
                ///
                if (afaBuchEStgErfassungsList.Any())
                {
                    // The capture records themselves are removed only after their balance bookings
                    // have been flagged.
                    this.GetManager<AfaAfaBuchEStgErfassungManager>().RemoveBuchungsSbErfassung(afaBuchEStgErfassungsList);
                }

                // Only bookings that were changed and not flagged for removal are saved; the
                // capture-linked bookings are never saved here.
                List<BuchungBilanz> changedList = buchungenBilanzDict.Values
                    .Where(x => !x.Geloescht && x.Changed).ToList();

                // Removal takes the flagged bookings from both dictionaries. Union drops entries
                // that compare equal, so an object present in both is removed once.
                List<BuchungBilanz> geloeschtList = buchungenBilanzDict.Values
                    .Where(x => x.Geloescht)
                    .Union(buchungenBilanzErfassungDict.Values
                    .Where(x => x.Geloescht)).ToList();

                // Saving happens before removal, and each step runs only when its list is
                // non-empty.
                if (changedList.Any())
                {
                    buchungBilanzHbMgr.SaveBuchungBilanz(changedList);
                }

                if (geloeschtList.Any())
                {
                    buchungBilanzHbMgr.RemoveBuchungBilanz(geloeschtList);
                }

                ///
                /// Den Neuen Anfangsbestand nicht vergessen aufgrund von neuer Abschreibung
                ///
                buchungBilanzHbMgr.CheckDoCalculation(changedList.Union(geloeschtList), BuchungBilanzManager.CalculationActions.None);

                // Commit is the last step; any throw above skips it.
                transaction?.Commit();
            }
        }

        /// <summary>
        /// Re-posts Handelsbilanz depreciation to the ledger after the asset's depreciation start
        /// moved. Missing monthly bookings are created first. The final loop then reverses bookings
        /// dated before the start and re-posts later ones, unless the start month was posted here.
        /// </summary>
        public void HandleAbgeschriebenesWgBeginnAfaChangedHb(AfaWgPositionCollection positionen
            , AfaWirtschaftsgut wg, AfaWgKonto k)
        {
            // Tax key 99 is read from the Vallalia archive. If it is missing the method throws
            // before anything is posted.
            Steuerschluessel steuerschluessel = null;
            this
                .Pool
                .GetManager<SachkontenManager>()
                .CheckLoadSteuerschluessel(ArchivKennzeichnen.Vallalia)
                .TryGetValue(Convert.ToInt16(99), out steuerschluessel);
            if (steuerschluessel == null)
            {
                throw new Exception("StS99 konnte nicht gefunden werden.");
            }



            // Filled once from the asset's Handelsbilanz bookings before any posting; the final
            // loop walks this collection.
            AfaBuchungHbCollection allBuchungen = new AfaBuchungHbCollection(wg.StammMandant, wg);
            allBuchungen.AddRange(wg.BuchungHbCollection);

            BuchungBilanzManager buchungBilanzMgr = this.Pool.GetManager<BuchungBilanzManager>();

            // Kontenzuweisung hier bereits vorbereitet für OPOS buchung
            // Beide Abschaltbar über WerteSpeicher: CREDIT4000GEGENKONTO, DEBIT4000GEGENKONTO
            Sachkonto gegenkonto = GetGegenkontoDirekteAfa(wg.StammMandant, k, positionen);

            // Direct AfA is posted on the asset account; the imputed method replaces it below.
            Sachkonto kalkulatorischesKonto = k.PgSachkonto;
            // Starts as direct depreciation. It switches to AfaLaufendKalk when an existing Kalk
            // booking is found, or when the stored export setting asks for Kalk.
            AfaWgBuchungsart afaArt = AfaWgBuchungsart.AfaLaufendDirekt;

            AfaBuchungManager buchHbMgr = GetManager<AfaBuchungManager>();
            // Becomes true when the start month had to be posted by the month loop below, or, in
            // the Gwg branch, when an intra-year booking exists. When true, the final loop does
            // not re-post bookings on or after the start.
            bool bedingtNachvollziehbar = false;
            // Moves the start to the last day of its month; a start in mid-February becomes
            // February's last day, the 28th or 29th. Booking lookups below use these month-end
            // dates.
            DateTime beginnAbschreibung = new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));
            // The period is the one containing that month-end. Without a period the method returns
            // and changes nothing.
            AfaZeitraum zeitraum = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(beginnAbschreibung);

            if (zeitraum == null) // Ggf. Mandantenmodul Update???
            {
                return;
            }


            // The year-end booking is searched in order: Handelsbilanz, then AeWg, then a dummy
            // booking for assets bought only for special depreciation. Finally, for a Gwg month,
            // an intra-year booking is generated.
            AfaBuchung lastBuchung = wg.BuchungHbCollection.FindJahresAbschreibungsbuchung(zeitraum.Ende, Buchungsarten.Handelsbilanz);
            //GWG-Monat:
            if (lastBuchung == null)
            {
                lastBuchung = wg.BuchungHbCollection.FindJahresAbschreibungsbuchung(zeitraum.Ende, Buchungsarten.AeWg);
            }

            //Es kann auch sein, dass ein WG nur für Sonderabschreibung (Dummy) aber nicht für Normal angeschafft wird
            if (lastBuchung == null)
            {
                lastBuchung = wg.BuchungHbCollection.FindDummyJahresAbschreibungsbuchung(zeitraum.Ende);
            }

            //neue Fibu Buchung bei GWG-Monat generieren
            if (wg.CheckIsGwgMonat(BetrachtungBilanz.Handelsbilanz) && lastBuchung == null)
            {
                lastBuchung = wg.UnterjaehreigeJahresAbschreibungHb(zeitraum.Beginn, zeitraum.Ende, Buchungsarten.Handelsbilanz);
            }

            // Posting only happens when the booking found comes from the Handelsbilanz; otherwise
            // control goes straight to the final loop.
            if (lastBuchung != null && lastBuchung.Buchungsherkunft == Buchungsarten.Handelsbilanz)
            {
                // First looks for a direct booking at the start month-end, then for a Kalk one. A
                // Kalk hit switches the method and accounts.
                AfaBuchung buchung = wg.FindBuchungHb(beginnAbschreibung, beginnAbschreibung, AfaWgBuchungsart.AfaLaufendDirekt);

                if (buchung == null)
                {
                    buchung = wg.FindBuchungHb(beginnAbschreibung, beginnAbschreibung, AfaWgBuchungsart.AfaLaufendKalk);

                    if (buchung != null)
                    {
                        afaArt = AfaWgBuchungsart.AfaLaufendKalk;
                        GetKontenKalkAfa(wg.StammMandant, out gegenkonto, out kalkulatorischesKonto);
                    }
                    else
                    {
                        // With neither booking present, the stored export flags decide, and the
                        // direct flag is checked first. If neither flag is set, afaArt keeps its
                        // current value.
                        if (wg.StammMandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuArtDirekt).WertBool)
                        {
                            afaArt = AfaWgBuchungsart.AfaLaufendDirekt;
                        }
                        else if (wg.StammMandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuArtKalk).WertBool)
                        {
                            afaArt = AfaWgBuchungsart.AfaLaufendKalk;
                            GetKontenKalkAfa(wg.StammMandant, out gegenkonto, out kalkulatorischesKonto);
                        }
                    }
                }

                //neue Fibu Buchung bei GWG-Monat generieren
                if (wg.CheckIsGwgMonat(BetrachtungBilanz.Handelsbilanz))
                {
                    // Gwg month: each month of the period is checked, and afaArt and the accounts
                    // are re-chosen per month in the same way as for the start month.
                    foreach (AfaMonat monat in zeitraum.AfaMonate)
                    {
                        buchung = wg.FindBuchungHb(monat.Ende, monat.Ende, AfaWgBuchungsart.AfaLaufendDirekt);

                        if (buchung == null)
                        {
                            buchung = wg.FindBuchungHb(monat.Ende, monat.Ende, AfaWgBuchungsart.AfaLaufendKalk);

                            if (buchung != null)
                            {
                                afaArt = AfaWgBuchungsart.AfaLaufendKalk;
                                GetKontenKalkAfa(wg.StammMandant, out gegenkonto, out kalkulatorischesKonto);
                            }
                            else
                            {
                                if (wg.StammMandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuArtDirekt).WertBool)
                                {
                                    afaArt = AfaWgBuchungsart.AfaLaufendDirekt;
                                }
                                else if (wg.StammMandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuArtKalk).WertBool)
                                {
                                    afaArt = AfaWgBuchungsart.AfaLaufendKalk;
                                    GetKontenKalkAfa(wg.StammMandant, out gegenkonto, out kalkulatorischesKonto);
                                }
                            }
                        }

                        // An existing booking in a month that no longer needs depreciation is
                        // flagged deleted and written back.
                        if (buchung != null && !wg.CheckIsAbzuschreibenHb(monat.Ende))
                        {
                            buchung.Geloescht = true;
                            buchHbMgr.UpdateExisting(buchung);
                        }

                        // A month that needs depreciation but has no booking gets one computed and
                        // posted. The flag is re-evaluated for every such month, so the last one
                        // decides.
                        if (buchung == null && wg.CheckIsAbzuschreibenHb(monat.Ende))
                        {
                            bedingtNachvollziehbar = wg.BuchungHbCollection.FindUnterJaehrigeJahresAbschreibungsbuchung(zeitraum.Beginn, zeitraum.Ende, Buchungsarten.Handelsbilanz, wg) != null;
                            AfaAccessFibuBuchung afaBuchungsListe = new AfaAccessFibuBuchung();
                            afaBuchungsListe.AfaWgBuchungsart = afaArt;
                            afaBuchungsListe.Datum = monat.Ende;
                            afaBuchungsListe.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
                            afaBuchungsListe.BuchungsArt = Buchungsarten.Handelsbilanz;
                            afaBuchungsListe.BeginnAbschreibungVorverlegt = bedingtNachvollziehbar;

                            // BuchenAbschreibung creates the asset booking; it is then looked up
                            // again by its date and by afaArt to get the amount to post.
                            AfaCalculator.BuchenAbschreibung(
                                    base.Pool, wg.StammMandant, positionen,
                                    wg, afaBuchungsListe);


                            AfaBuchung eintrag = wg.FindBuchungHb(afaBuchungsListe.Datum, afaBuchungsListe.Datum, afaArt);

                            if (eintrag != null)
                            {
                                // The depreciation amount is posted with the counter account as
                                // credit and the depreciation account as debit. The text is "AfA "
                                // plus the month-end in dd.MM.yyyy form.
                                BuchungBilanz fibuBuchungBilanz = CreateAfaFibuBuchungBilanz(null, // dto
                                    eintrag.AfaLaufend,  //Betrag
                                       monat, //AfaMonat
                                       gegenkonto, //habenKonto
                                       kalkulatorischesKonto, //sollKonto
                                       wg.Kostenstelle,
                                       wg.StammMandant,
                                       steuerschluessel,
                                       "AfA " + monat.Ende.ToString("dd.MM.yyyy"));

                                if (fibuBuchungBilanz == null)
                                {
                                    throw new Exception("Abschreibung konnte nicht in vallalia.fibu gebucht werden");
                                }

                                // Saved only if Berechnung reports None, and then only when the
                                // booking is new (Id 0) or changed. A stored booking flagged
                                // deleted is undeleted first. The link step below runs even when
                                // Berechnung fails.
                                if (buchungBilanzMgr.Berechnung(fibuBuchungBilanz, monat.Ende) == BuchungBilanzManager.BerechnungResults.None)
                                {
                                    if (fibuBuchungBilanz.Id == 0 || fibuBuchungBilanz.Changed)
                                    {
                                        if (fibuBuchungBilanz.Id != 0 && fibuBuchungBilanz.Geloescht)
                                        {
                                            fibuBuchungBilanz.Geloescht = false;
                                            buchHbMgr.Undelete(fibuBuchungBilanz.Id);
                                        }

                                        buchungBilanzMgr.SaveBuchungBilanz(fibuBuchungBilanz);
                                    }
                                }

                                // Links the ledger booking to the month and account.
                                this.SetBuchungBilanzFibu(BetrachtungBilanz.Handelsbilanz, fibuBuchungBilanz, monat, k);



                            }
                        }
                    }
                }
                else { 
                // Not a Gwg month: months are posted one by one from the start month-end, until a
                // month already has a booking or the asset had a full disposal or withdrawal
                // before that date.
                while (buchung == null && !wg.CheckIsVollabgangOderEntnahmeVorDatum(beginnAbschreibung, BetrachtungBilanz.Handelsbilanz))
                {
                    // The loop stops as soon as the month-end lies outside the period's months,
                    // for example after its last month.
                    AfaMonat monat = zeitraum.AfaMonate.Find(beginnAbschreibung);

                    if (monat == null) { break; }

                    // Any pass through this loop marks the start as moved forward, which later
                    // keeps the final loop from re-posting bookings on or after the start.
                    bedingtNachvollziehbar = true;

                    AfaAccessFibuBuchung afaBuchungsListe = new AfaAccessFibuBuchung();
                    afaBuchungsListe.AfaWgBuchungsart = afaArt;
                    afaBuchungsListe.Datum = monat.Ende;
                    afaBuchungsListe.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
                    afaBuchungsListe.BuchungsArt = Buchungsarten.Handelsbilanz;
                    afaBuchungsListe.BeginnAbschreibungVorverlegt = true;

                    AfaCalculator.BuchenAbschreibung(
                            base.Pool, wg.StammMandant, positionen,
                            wg, afaBuchungsListe);


                    AfaBuchung eintrag = wg.FindBuchungHb(afaBuchungsListe.Datum, afaBuchungsListe.Datum, afaArt);
                    if (eintrag != null)
                    {
                        BuchungBilanz fibuBuchungBilanz = CreateAfaFibuBuchungBilanz(null, // dto
                            eintrag.AfaLaufend,  //Betrag
                               monat, //AfaMonat
                               gegenkonto, //habenKonto
                               kalkulatorischesKonto, //sollKonto
                               wg.Kostenstelle,
                               wg.StammMandant,
                               steuerschluessel,
                               "AfA " + monat.Ende.ToString("dd.MM.yyyy"));

                        if (fibuBuchungBilanz == null)
                        {
                            throw new Exception("Abschreibung konnte nicht in vallalia.fibu gebucht werden");
                        }

                        if (buchungBilanzMgr.Berechnung(fibuBuchungBilanz, monat.Ende) == BuchungBilanzManager.BerechnungResults.None)
                        {
                            if (fibuBuchungBilanz.Id == 0 || fibuBuchungBilanz.Changed)
                            {
                                if (fibuBuchungBilanz.Id != 0 && fibuBuchungBilanz.Geloescht)
                                {
                                    fibuBuchungBilanz.Geloescht = false;
                                    buchHbMgr.Undelete(fibuBuchungBilanz.Id);
                                }

                                buchungBilanzMgr.SaveBuchungBilanz(fibuBuchungBilanz);
                            }
                        }

                        this.SetBuchungBilanzFibu(BetrachtungBilanz.Handelsbilanz, fibuBuchungBilanz, monat, k);

                    }

                    //für den zweiten Monat, falls gibt, jetzt bzw. auch für die folgenden Monate des Jahres
                    beginnAbschreibung = beginnAbschreibung.AddMonths(1);
                    beginnAbschreibung = new DateTime(beginnAbschreibung.Year, beginnAbschreibung.Month, DateTime.DaysInMonth(beginnAbschreibung.Year, beginnAbschreibung.Month));

                    // The loop condition checks this lookup: a direct booking, or else a Kalk one,
                    // in the new month ends the loop.
                    buchung = wg.FindBuchungHb(beginnAbschreibung, beginnAbschreibung, AfaWgBuchungsart.AfaLaufendDirekt);

                    if (buchung == null)
                    {
                        buchung = wg.FindBuchungHb(beginnAbschreibung, beginnAbschreibung, AfaWgBuchungsart.AfaLaufendKalk);
                    }
                }
                }
            }

            // Final pass over the bookings as they were before posting; only direct and Kalk
            // depreciation bookings are touched.
            foreach (AfaBuchung fb in allBuchungen)
            {
                ///
                /// Vom Anfang des Jahres bis zum Beginn AfA raus rechnen
                /// weil wenn die Laufende AfA Direkt in der Handelsbilanz falsch war (größer als 0) dann wird der
                /// richige Wert zuerst bei der unterjährigen Abschreibung berechnet dann im if oben mit dem richtigen Datum
                /// gebucht dann bleiben die Buchungen vom Anfang des Jahres also falsche Werte
                /// 
                if (fb.AfaBuchungsart == AfaWgBuchungsart.AfaLaufendDirekt || fb.AfaBuchungsart == AfaWgBuchungsart.AfaLaufendKalk)
                {
                  // Bookings dated before the depreciation start are cancelled with a
                  // counter-entry of the opposite sign.
                  if (fb.Buchungsdatum < wg.BeginnAbschreibung)
                    {
                        // The sign flip turns 250 into -250 and -250 into 250; 0 stays 0.
                        decimal betrag = fb.AfaGebucht;

                        if (betrag > 0)
                        {
                            betrag = 0 - betrag;
                        }
                        else
                        {
                            betrag = Math.Abs(betrag);
                        }

                        // The month comes from beginnAbschreibung as last set above, which the
                        // month loop may have moved past the start month. If it is not in the
                        // period the whole method returns, and the remaining bookings are left
                        // untouched.
                        AfaMonat monat = zeitraum.AfaMonate.Find(beginnAbschreibung);

                        if (monat == null)
                        {
                            return;
                        }

                        // Same accounts and text pattern as above, but with the reversing amount.
                        BuchungBilanz fibuBuchungBilanz = CreateAfaFibuBuchungBilanz(null,//dto
                                             betrag,          //betrag
                                             monat,           //AfaMonat
                                             gegenkonto,      //HabenKonto
                                             kalkulatorischesKonto,  //sollKonto
                                             wg.Kostenstelle, //solmerex
                                             wg.StammMandant, //WgMandant
                                             steuerschluessel,//steuerschluessel
                                             "AfA " + monat.Ende.ToString("dd.MM.yyyy"));

                        if (fibuBuchungBilanz == null)
                        {
                            throw new Exception("Abschreibung konnte nicht in vallalia.fibu gebucht werden");
                        }

                        // The old asset booking is removed only when Berechnung reports None;
                        // otherwise it stays alongside whatever was saved.
                        if (buchungBilanzMgr.Berechnung(fibuBuchungBilanz, monat.Ende) == BuchungBilanzManager.BerechnungResults.None)
                        {
                            if (fibuBuchungBilanz.Id == 0 || fibuBuchungBilanz.Changed)
                            {
                                if (fibuBuchungBilanz.Id != 0 && fibuBuchungBilanz.Geloescht)
                                {
                                    fibuBuchungBilanz.Geloescht = false;
                                    buchHbMgr.Undelete(fibuBuchungBilanz.Id);
                                }

                                buchungBilanzMgr.SaveBuchungBilanz(fibuBuchungBilanz);
                            }

                            // Nach der Buchung, altes löschen
                            buchHbMgr.RemoveExisting(fb);
                        }
                    }
                    else if (!bedingtNachvollziehbar && fb.Buchungsdatum >= wg.BeginnAbschreibung)
                    {
                        // Bookings on or after the start are recomputed as a correction that
                        // reuses the number, kind, origin and date of the existing booking.
                        AfaAccessFibuBuchung afaBuchungsListe = new AfaAccessFibuBuchung();
                        afaBuchungsListe.Erfassungsnummer = fb.Erfassungsnummer;
                        afaBuchungsListe.AfaWgBuchungsart = fb.AfaBuchungsart;
                        afaBuchungsListe.BuchungsArt = fb.Buchungsherkunft;
                        afaBuchungsListe.IsKorrektur = true;
                        afaBuchungsListe.Datum = fb.Buchungsdatum;
                        afaBuchungsListe.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;

                        AfaCalculator.BuchenAbschreibung(
                                base.Pool, wg.StammMandant, positionen,
                                wg, afaBuchungsListe);


                        // The recomputed booking is looked up with afaArt as chosen above, not
                        // with the kind of the booking being corrected.
                        AfaBuchung eintrag = wg.FindBuchungHb(afaBuchungsListe.Datum, afaBuchungsListe.Datum, afaArt);

                        if (eintrag != null)
                        {
                            // The month comes from the booking's own date. If it is outside the
                            // period the whole method returns.
                            AfaMonat monat = zeitraum.AfaMonate.Find(eintrag.Buchungsdatum);

                            if (monat == null)
                            {
                                return;
                            }

                            BuchungBilanz fibuBuchungBilanz = CreateAfaFibuBuchungBilanz(null,//dto
                                eintrag.AfaLaufend,   //Betrag
                                   monat, //AfaMonat
                                   gegenkonto,//HabenKonto
                                   kalkulatorischesKonto, //sollKonto
                                   wg.Kostenstelle, //solmerex
                                   wg.StammMandant, //WgMandant,
                                   steuerschluessel,//steuerschluessel
                                   "AfA " + monat.Ende.ToString("dd.MM.yyyy"));

                            if (fibuBuchungBilanz == null)
                            {
                                throw new Exception("Abschreibung konnte nicht in vallalia.fibu gebucht werden");
                            }

                            if (buchungBilanzMgr.Berechnung(fibuBuchungBilanz, monat.Ende) == BuchungBilanzManager.BerechnungResults.None)
                            {
                                if (fibuBuchungBilanz.Id == 0 || fibuBuchungBilanz.Changed)
                                {
                                    if (fibuBuchungBilanz.Id != 0 && fibuBuchungBilanz.Geloescht)
                                    {
                                        fibuBuchungBilanz.Geloescht = false;
                                        buchHbMgr.Undelete(fibuBuchungBilanz.Id);
                                    }

                                    buchungBilanzMgr.SaveBuchungBilanz(fibuBuchungBilanz);
                                }
                            }

                            // The re-posted booking is linked just like the monthly postings
                            // above.
                            this.SetBuchungBilanzFibu(BetrachtungBilanz.Handelsbilanz, fibuBuchungBilanz, monat, k);
                        }
                    }
                }
            }
        }
    }
}

/*
 * Creates, removes and corrects the ledger (Fibu) postings that depreciation bookings of a
 * client's assets produce. GenerateAfaFibu checks the client's dates, accounts, periods and tax
 * key 99. It then hands the work to GenerateAfaFibuKonto or GenerateAfaFibuSolmeRex, depending on
 * cost-center use, and finally recalculates the collected postings. RemoveAfaFibu works from a
 * normalized start date to the end of the current Afa period: it reverses either the Handelsbilanz
 * or the Steuerbilanz bookings, deletes the matching ledger postings and stores the new
 * last-export date. RemediateVallaliaFibuBuchungen fixes the ledger postings of a single asset,
 * the Handelsbilanz side inside one transaction. All three draw their managers from the shared
 * Pool, and RemoveAfaFibu subscribes to the inherited BeforeLoadBuchungswerte event only for the
 * duration of one load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.ApplicationServices;
using Vallalia.BusinessObjects;
using Vallalia.DALC;
using Vallalia.Rechnungswesen;
using Vallalia.Common;
using Vallalia.KanzleiLib;
using Vallalia.BusinessObjects.Base;
using Vallalia.ApplicationServices.Exceptions;
using Vallalia.COM.Interop;
using Vallalia.Data;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaBuchungBilanzFibuManager : BuchungBilanzManager
    {
        #region Constructor

        /// <summary>
        /// Builds the manager on a drive or path string that is passed straight to the base
        /// manager.
        /// </summary>
        public AfaBuchungBilanzFibuManager(string laufwerk)
            : base(laufwerk)
        { }
        
        /// <summary>
        /// Builds the manager on an existing ManagerPool; the Pool used by the methods below comes
        /// from the base this is passed to.
        /// </summary>
        public AfaBuchungBilanzFibuManager(ManagerPool pool)
            : base(pool)
        { }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Checks the inputs in a fixed order and throws at the first failure: null arguments,
        /// input date after the year end, no accounts, no periods, no tax key 99. Only then does it
        /// post, so a failed check leaves nothing written. Progress and cancel requests go through
        /// the prgOuter wrapper, and the raw cancel delegate is also handed to the generator.
        /// </summary>
        public void GenerateAfaFibu(AfaMandant mandant, AfaWgPositionCollection positionen, DateTime eingabeDatum,
            DateTime naechstesDatum, bool direkt, ProgressChangedDelegate progressChanged,
            CancelDelegate cancel)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }
            if (positionen == null)
            {
                throw new ArgumentNullException("positionen");
            }
            // Only an upper bound is checked here: the input date must not lie after the last day
            // of the current fiscal year, and any earlier date passes this test.
            if (eingabeDatum > mandant.AktuellesWirtschaftsjahr.Ende.Date)
            {
                throw new Exception("Das Datum der nächsten Übergabe liegt nicht im aktuellen Fibu-Zeitraum!");
            }

            bool cancelled = false;
            // Wraps progress reporting so every progress call also asks the cancel delegate; once
            // cancel has returned true it is not asked again, because the flag short-circuits the
            // check.
            ProgressChangedDelegate prgOuter = delegate(string statusText, int percentComplete)
            {
                if (progressChanged != null)
                {
                    progressChanged(statusText, percentComplete);
                }
                if (!cancelled && cancel != null)
                {
                    cancelled = cancel();
                }
            };

            List<BuchungBilanz> buchungen = new List<BuchungBilanz>();

            bool bilmog = mandant.AktuellesWirtschaftsjahr.IsBilmog;
            prgOuter("Datum geprüft...", -3);
            // The input date, the next date and the year start are each mapped to their Afa month;
            // these month objects drive the date adjustment and the posting below.
            AfaMonat monatenEingabeDatum = mandant.AktuellesWirtschaftsjahr.AfaMonate.Find(eingabeDatum);
            AfaMonat monatenNaechstenDatum = mandant.AktuellesWirtschaftsjahr.AfaMonate.Find(naechstesDatum);
            AfaMonat monatenErsterMonat = mandant.AktuellesWirtschaftsjahr.AfaMonate.Find(mandant.AktuellesWirtschaftsjahr.Beginn);

            // A next date that is not after the input date is replaced. In a short fiscal year
            // whose last day falls in the next date's month, it becomes that month's end.
            // Otherwise it becomes the end of the first month of the year.
            if (eingabeDatum >= naechstesDatum)
            {
                if (mandant.AktuellesWirtschaftsjahr.IsRumpfWirtschaftsgjahr && monatenNaechstenDatum.ContainsDate(mandant.AktuellesWirtschaftsjahr.Ende))
                {
                    naechstesDatum = monatenNaechstenDatum.Ende;
                }
                else
                {
                    naechstesDatum = monatenErsterMonat.Ende;
                }
            }

            prgOuter("Prüfe Sachkonten.....", 10);

            AfaMandantManager mdtMgr = GetManager<AfaMandantManager>();
            // Accounts are reloaded only when the client manager reports them stale. An empty list
            // after that check is fatal, because postings need accounts to book against.
            if (mdtMgr.NeedReloadSachkonten(mandant))
            {
                mdtMgr.LoadMandantenSachkonten(mandant);
            }
            if (mandant.Sachkonten == null || mandant.Sachkonten.Count == 0)
            {
                throw new Exception("Es existieren keine Sachkonten");
            }

            prgOuter("Prüfe Zeiträume.....", 15);
            if (mandant.ZeitraumCollection == null || mandant.ZeitraumCollection.Count == 0)
            {
                throw new Exception("Es existieren keine Zeiträume");
            }

            // Loads the ledger postings already carrying the code for opening entries made during
            // export, for the base fiscal year of the current Afa period; both generators receive
            // them.
            var buchungMgr = Pool.GetManager<BuchungBilanzManager>();
            List<Buchungscodes> previousBuchungscodes = new List<Buchungscodes> { Buchungscodes.InPeriodeEröffnungWaehrendExport };
            var buchBilanzNonTemp = buchungMgr.LoadBuchungenWithBuchungscode(mandant.Id, mandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Id,
                BuchungBilanzTypen.Finanzbuchhaltung, previousBuchungscodes);

            // The cost-center path is taken only when the client uses PG cost centers for the
            // current fiscal year and also has some defined; if either is false, plain account
            // posting runs.
            bool useSolmerexDuringGeneration = mandant.UsePgKostenstellen(mandant.AktuellesWirtschaftsjahr) && mandant.HasPgKostenstellen;

            var stsMgr = Pool.GetManager<SachkontenManager>();
            // Tax key 99 must exist in the key table loaded for the Vallalia archive. TryGetValue
            // leaves sts99 null when the key is absent, so the throw covers both a missing key and
            // a stored null.
            var sts = stsMgr.CheckLoadSteuerschluessel(ArchivKennzeichnen.Vallalia);
            Steuerschluessel sts99 = null;
            sts.TryGetValue(99, out sts99);
            if (sts99 == null)
            {
                throw new Exception("StS99 konnte nicht gefunden werden.");
            }

            // The finally block recalculates every posting collected so far, even when a generator
            // throws part way. An empty list skips the call.
            try
            {
                if (useSolmerexDuringGeneration == false)
                {
                    GenerateAfaFibuKonto(mandant, positionen, monatenEingabeDatum, bilmog,
                        direkt, buchBilanzNonTemp, buchungMgr, sts99, buchungen, prgOuter, cancel);
                }
                else
                {
                    // With cost centers in use, the positions are first checked against the
                    // client's stored mandatory-cost-center value. Any asset without a cost center
                    // while the field is mandatory aborts the run before posting.
                    if (!positionen.CheckKostenstellenAbschreibungErlaubt(mandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.KostenstellenPflicht), mandant))
                    {
                        throw new AfaAbschreibungException(
                            $"Es existieren Wirtschaftsgüter ohne Kostenstelle obwohl bei dem Mandant {mandant.Nummer} Kostenstellen als Pflichtfeld gekennzeichet sind!");
                    }
                    else
                    {
                        GenerateAfaFibuSolmeRex(mandant, positionen, monatenEingabeDatum, bilmog,
                            direkt, buchBilanzNonTemp, buchungMgr, sts99, buchungen, prgOuter, cancel);
                    }
                }
            }
            finally
            {
                if (buchungen.Count > 0)
                {
                    buchungMgr.CheckDoCalculation(buchungen, BuchungBilanzManager.CalculationActions.None);
                }
            }

            // The client's stored values are saved only when generation finished without an
            // exception, since an exception leaves the method before this line.
            GetManager<AfaAfaWerteSpeicherManager>().SaveWerte(mandant.WerteSpeicherCollection);
        }

        /// <summary>
        /// Reverses ledger postings from the normalized start date to the end of the current Afa
        /// period and returns true when it completes; every failure surfaces as an exception.
        /// Progress is reported but the cancel delegate is never called.
        /// </summary>
        public bool RemoveAfaFibu(AfaMandant mandant, AfaWgPositionCollection positionen, DateTime eingabeDatum,
            ProgressChangedDelegate progressChanged,
            CancelDelegate cancel)
        {
            if ((object)mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }
            if ((object)positionen == null)
            {
                throw new ArgumentNullException("positionen");
            }

            // Normalizes the input date to a period start. In a short Afa period, an input in the
            // start month takes the start day, so a period starting on the 15th turns any date of
            // that month into the 15th. A day-exact Afa period uses the start of the matching Afa
            // month. Otherwise the first of the month is used.
            DateTime date;
            if (mandant.AktuellerAfaZeitraum.IsRumpfWirtschaftsgjahr && eingabeDatum >= mandant.AktuellerAfaZeitraum.Beginn &&
                    eingabeDatum <= mandant.AktuellerAfaZeitraum.Ende && eingabeDatum.Month == mandant.AktuellerAfaZeitraum.Beginn.Month)
            {
                date = new DateTime(eingabeDatum.Year, eingabeDatum.Month, mandant.AktuellerAfaZeitraum.Beginn.Day);
            }
            else if (mandant.AktuellerAfaZeitraum.AfaTaggenau)
            {
                date = mandant.AktuellerAfaZeitraum.AfaMonate.Find(eingabeDatum).Start;
            }
            else
            {
                date = new DateTime(eingabeDatum.Year, eingabeDatum.Month, 1);
            }

            // The normalized date, not the raw input, must lie within the current Afa period;
            // otherwise nothing is removed.
            if (date < mandant.AktuellerAfaZeitraum.Beginn || date > mandant.AktuellerAfaZeitraum.Ende)
            {
                throw new Exception("Das Datum der nächsten Übergabe liegt nicht im aktuellen Fibu-Zeitraum!");
            }

            ProgressChangedDelegate prgOuter = delegate(string statusText, int percentComplete)
            {
                if (progressChanged != null)
                {
                    progressChanged(statusText, percentComplete);
                }
            };

            // The flag picks the side: true reverses Handelsbilanz bookings, false reverses
            // Steuerbilanz bookings, so only one of the two deletion blocks below can find
            // anything.
            bool bilmog = mandant.AktuellesWirtschaftsjahr.IsBilmog;
            prgOuter("Datum geprüft...", -3);

            // The last-export date becomes the last day of the month before the normalized date.
            // For example, a date in March of a non-leap year yields the 28th of February, by way
            // of DaysInMonth.
            DateTime letzterExportDate = date.AddMonths(-1);
            letzterExportDate = new DateTime(letzterExportDate.Year, letzterExportDate.Month, DateTime.DaysInMonth(letzterExportDate.Year, letzterExportDate.Month));

            List<BuchungBilanz> buchungen = new List<BuchungBilanz>();

            List<long> buchungsIds = new List<long>();
            List<AfaAfaBuchErfassung> erfassungsBuchungen = new List<AfaAfaBuchErfassung>();
            List<AfaBuchung> buchungenToUpdate = new List<AfaBuchung>();
            List<AfaAfaBuchEStgErfassung> erfassungsBuchungenStG = new List<AfaAfaBuchEStgErfassung>();
            List<long> erfassungsBuchungIdsStG = new List<long>();
            List<AfaBuchungEStG> buchungenNachLoeschenSteuer = new List<AfaBuchungEStG>();
            prgOuter("Zu löschende Buchungen laden...", -3);

            AfaWirtschaftsgutManager awgMgr = GetManager<AfaWirtschaftsgutManager>();
            // For every asset, collects the Fibu bookings of three kinds to be reversed from the
            // date to the period end. For disposal and stock-change bookings, only the one booking
            // each that the Find call returns is recorded, by id, so that its capture record gets
            // removed.
            foreach (AfaWirtschaftsgut awg in positionen.Wirtschaftsgueter)
            {
                if(bilmog == true)
                {
                    buchungenToUpdate.AddRange(awg.GetBuchungenHB(AfaWgBuchungsart.Abschreibung, Buchungsarten.Fibu, date, mandant.AktuellerAfaZeitraum.Ende));
                    buchungenToUpdate.AddRange(awg.GetBuchungenHB(AfaWgBuchungsart.BeitragsTransfer, Buchungsarten.Fibu, date, mandant.AktuellerAfaZeitraum.Ende));
                    buchungenToUpdate.AddRange(awg.GetBuchungenHB(AfaWgBuchungsart.BeschleunigteAfaMitMehrgefahrBewertung, Buchungsarten.Fibu, date, mandant.AktuellerAfaZeitraum.Ende));

                    // Disposal and stock-change ids go into the capture-id list only. They are not
                    // reposted, and their capture records are removed only if at least one booking
                    // of the three depreciation kinds was also found, because the block below is
                    // skipped otherwise.
                    AfaBuchung abgangHB = awg.FindBuchungHb(date, mandant.AktuellerAfaZeitraum.Ende, AfaWgBuchungsart.Abgang);
                    if (abgangHB != null)
                    {
                        buchungsIds.Add(abgangHB.Id);
                    }
                    AfaBuchung bzwHb = awg.FindBuchungHb(date, mandant.AktuellerAfaZeitraum.Ende, AfaWgBuchungsart.Bestandsaenderung);
                    if (bzwHb != null)
                    {
                        buchungsIds.Add(bzwHb.Id);
                    }
                }
                else
                {
                    buchungenNachLoeschenSteuer.AddRange(awg.GetBuchungenSB(AfaWgBuchungsart.Abschreibung, Buchungsarten.Fibu, date, mandant.AktuellerAfaZeitraum.Ende));
                    buchungenNachLoeschenSteuer.AddRange(awg.GetBuchungenSB(AfaWgBuchungsart.BeitragsTransfer, Buchungsarten.Fibu, date, mandant.AktuellerAfaZeitraum.Ende));
                    buchungenNachLoeschenSteuer.AddRange(awg.GetBuchungenSB(AfaWgBuchungsart.BeschleunigteAfaMitMehrgefahrBewertung, Buchungsarten.Fibu, date, mandant.AktuellerAfaZeitraum.Ende));

                    AfaBuchungEStG abgangSteuer = awg.FindBuchungSb(date, mandant.AktuellerAfaZeitraum.Ende, AfaWgBuchungsart.Abgang);
                    if (abgangSteuer != null)
                    {
                        erfassungsBuchungIdsStG.Add(abgangSteuer.Id);
                    }
                    AfaBuchungEStG bzwSteuer = awg.FindBuchungSb(date, mandant.AktuellerAfaZeitraum.Ende, AfaWgBuchungsart.Bestandsaenderung);
                    if (bzwSteuer != null)
                    {
                        erfassungsBuchungIdsStG.Add(bzwSteuer.Id);
                    }
                }
            }

            #region HB Buchungen löschen
            // Collects the ids of assets whose bookings were touched, without duplicates, so that
            // only those are reloaded from the store afterwards.
            List<long> wirtschaftsgueter = new List<long>();

            if (buchungenToUpdate.Count > 0)
            {
                AfaAfaBuchungManager manHb = GetManager<AfaAfaBuchungManager>();
                foreach (AfaBuchung bw in buchungenToUpdate)
                {
                    // The capture lookup uses the ids of the bookings themselves, together with
                    // any disposal and stock-change ids gathered above.
                    buchungsIds.Add(bw.Id);
                }

                prgOuter("Buchungen löschen...", -3);
                AfaAfaBuchErfassungManager mannBuch = GetManager<AfaAfaBuchErfassungManager>();
                // All capture records are removed before any booking is reposted.
                erfassungsBuchungen.AddRange(mannBuch.LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(buchungsIds, false));
                foreach (AfaAfaBuchErfassung buch in erfassungsBuchungen)
                {
                    prgOuter("Buchungen löschen...", -3);
                    mannBuch.RemoveExisting(buch);
                    prgOuter("Buchungen löschen...", -3);
                }
                prgOuter("Buchungen löschen...", -3);
                foreach (AfaBuchung buchung in buchungenToUpdate)
                {
                    prgOuter("Buchungen löschen...", -3);

                    if (wirtschaftsgueter.Contains(buchung.WirtschaftsgutId) == false)
                    {
                        wirtschaftsgueter.Add(buchung.WirtschaftsgutId);
                    }

                    // Describes the booking as deleted in the ledger. IsVallaliaFibuDummy marks
                    // bookings that have no ledger posting attached.
                    // AfaCalculator.BuchenAbschreibung then rebooks the asset with this record.
                    AfaAccessFibuBuchung fbd = new AfaAccessFibuBuchung
                    {
                        Erfassungsnummer = buchung.Erfassungsnummer,
                        AfaWgBuchungsart = buchung.AfaBuchungsart,
                        BuchungsArt = buchung.Buchungsherkunft,
                        BilanzBuchung = AfaBuchungBilanzBaseManager.ConvertToAfaBuchungBilanzBase(buchung.BilanzBuchung),
                        IsVallaliaFibuDummy = buchung.BilanzBuchung == null,
                        ZrNr = (uint)buchung.ZeitraumNummer,
                        InFibuGeloescht = true,
                        Datum = buchung.Buchungsdatum,
                        BuchungHbSb = BetrachtungBilanz.Handelsbilanz,
                        BuchHb = buchung,
                    };

                    // The asset is taken from the positions if present, otherwise loaded from the
                    // store; StammMandant is set in both cases before BuchenAbschreibung runs.
                    AfaWirtschaftsgut awg = positionen.FindWirtschaftsgut(buchung.WirtschaftsgutId);
                    if (awg == null)
                    {
                        awg = awgMgr.LoadWirtschaftsgut(buchung.WirtschaftsgutId);
                    }
                    awg.StammMandant = mandant;
                    AfaCalculator.BuchenAbschreibung(Pool, mandant, positionen, awg, fbd);


                    prgOuter("Buchungen löschen...", -3);
                }
                prgOuter("Wirtschaftsgüter aktualisieren...", -3);
                List<AfaBuchung> buchungenFromDB = new List<AfaBuchung>();
                // Reloads the current bookings of the touched assets and replaces each position's
                // Handelsbilanz bookings with them. Assets loaded from the store above are not
                // part of the positions and so are not refreshed.
                buchungenFromDB.AddRange(manHb.LoadBuchungen<AfaBuchung>(wirtschaftsgueter, false));

                foreach (AfaWirtschaftsgut awg in positionen.Wirtschaftsgueter)
                {
                    awg.RefreshAfaBuchungenHb(buchungenFromDB.FindAll(find => find.WirtschaftsgutId == awg.Id));
                }
                prgOuter("Wirtschaftsgüter aktualisiert...", -3);
            }

            #endregion HB Buchungen löschen

            #region Steuer Buchungen löschen
            // Mirrors the Handelsbilanz block for Steuerbilanz bookings, with its own capture
            // manager and its own refresh of each position's Steuerbilanz bookings.
            if (buchungenNachLoeschenSteuer.Count > 0)
            {
                AfaAfaBuchungEstManager manSt = GetManager<AfaAfaBuchungEstManager>();

                foreach (AfaBuchungEStG bws in buchungenNachLoeschenSteuer)
                {
                    erfassungsBuchungIdsStG.Add(bws.Id);
                }
                AfaAfaBuchEStgErfassungManager mannStb = GetManager<AfaAfaBuchEStgErfassungManager>();
                erfassungsBuchungenStG.AddRange(mannStb.LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(erfassungsBuchungIdsStG, false));
                foreach (AfaAfaBuchEStgErfassung buch in erfassungsBuchungenStG)
                {
                    prgOuter("Buchungen löschen...", -3);
                    mannStb.RemoveExisting(buch);
                    prgOuter("Buchungen löschen...", -3);
                }
                prgOuter("Buchungen löschen...", -3);
                foreach (AfaBuchungEStG bws in buchungenNachLoeschenSteuer)
                {
                    prgOuter("Buchungen löschen...", -3);

                    if (wirtschaftsgueter.Contains(bws.WirtschaftsgutId) == false)
                    {
                        wirtschaftsgueter.Add(bws.WirtschaftsgutId);
                    }

                    AfaAccessFibuBuchung fbd2 = new AfaAccessFibuBuchung
                    {
                        AfaWgBuchungsart = bws.AfaBuchungsart,
                        BuchungsArt = bws.Buchungsherkunft,
                        BilanzBuchung = AfaBuchungBilanzBaseManager.ConvertToAfaBuchungBilanzBase(bws.BilanzBuchung),
                        IsVallaliaFibuDummy = bws.BilanzBuchung == null,
                        ZrNr = (uint)bws.ZeitraumNummer,
                        InFibuGeloescht = true,
                        Datum = bws.Buchungsdatum,
                        BuchungHbSb = BetrachtungBilanz.Steuerbilanz,
                        BuchSb = bws,
                    };

                    AfaWirtschaftsgut awg = positionen.FindWirtschaftsgut(bws.WirtschaftsgutId);
                    if (awg == null)
                    {
                        awg = awgMgr.LoadWirtschaftsgut(bws.WirtschaftsgutId);
                    }
                    awg.StammMandant = mandant;
                    AfaCalculator.BuchenAbschreibung(Pool, mandant, positionen, awg, fbd2);

                    prgOuter("Buchungen löschen...", -3);
                }
                List<AfaBuchungEStG> buchungenFromDB2 = new List<AfaBuchungEStG>();
                buchungenFromDB2.AddRange(manSt.LoadBuchungen<AfaBuchungEStG>(wirtschaftsgueter, false));

                foreach (AfaWirtschaftsgut awg in positionen.Wirtschaftsgueter)
                {
                    awg.RefreshAfaBuchungenSb(buchungenFromDB2.FindAll(find => find.WirtschaftsgutId == awg.Id));
                }
            }

            #endregion Steuer Buchungen löschen

            // While this handler is attached, every load of booking values also includes postings
            // with the opening-during-export code, so those are deleted as well.
            EventHandler<BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs> onBeforeLoadBuchungswerte = delegate(object sender, BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs e)
            {
                e.Buchungscodes.Add(Buchungscodes.InPeriodeEröffnungWaehrendExport);
            };

            // The handler is detached in the finally block, so later loads on this manager are not
            // widened even if the load throws.
            BeforeLoadBuchungswerte += onBeforeLoadBuchungswerte;


            Dictionary<long, BuchungBilanz> buchungenDic;
            try
            {
                buchungenDic = LoadBuchungenBilanz(mandant.Id, date, mandant.AktuellerAfaZeitraum.Ende, BuchungBilanzTypen.Finanzbuchhaltung, null, false, false);
            }
            finally
            {
                BeforeLoadBuchungswerte -= onBeforeLoadBuchungswerte;
            }

            // A null result is treated as no postings found.
            if (buchungenDic != null)
            {
                buchungen.AddRange(buchungenDic.Values);
            }

            prgOuter("Abschlussbuchungen werden gelöscht.....", 75);
            // Every ledger posting loaded for the range is removed in one call.
            if (buchungen.Count > 0)
            {
                RemoveBuchungBilanz(buchungen, true);
            }

            prgOuter("Werte speichern...", -3);
            // A client without a stored last export date gets one, as SetVollstaendigkeitStatus adds its own value.
            if (mandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuLetzteDatum) == null)
                mandant.WerteSpeicherCollection.AddAfaWerteSpeicher(new AfaWerteSpeicher { Mandant = mandant, WertTyp = (short)AfaWerteSpeicherWerteTyp.ExportToFibuLetzteDatum });
            // Stored as a short date string in the current culture, or as an empty string when the
            // computed date equals DateTime.MinValue. The values are then saved at once.
            mandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuLetzteDatum).WertString =
                (letzterExportDate == DateTime.MinValue ? string.Empty : letzterExportDate.ToShortDateString());
            GetManager<AfaAfaWerteSpeicherManager>().SaveWerte(mandant.WerteSpeicherCollection);
            prgOuter("Werte gespeichert...", -3);

            return true;
        }

        

        /// <summary>
        /// Korrigiert bzw. löscht die Fibu-Einzelbuchungen des Wirtschaftsguts
        /// </summary>
        public void RemediateVallaliaFibuBuchungen(AfaWgKonto konto, AfaWirtschaftsgut wirtschaftsgut)
        {
            // Both arguments must be non-null; the checks happen before any booking is touched.
            if (konto is null) 
            {
                throw new ArgumentNullException("konto");
            }
            if (wirtschaftsgut is null)
            {
                throw new ArgumentNullException("wirtschaftsgut");
            }

            // The Handelsbilanz side is corrected first, then the Steuerbilanz side.
            RemediateVallaliaFibuBuchungenHb(konto, wirtschaftsgut);
            RemediateVallaliaFibuBuchungenSb(konto, wirtschaftsgut);
        }

        /// <summary>
        /// Corrects the Handelsbilanz ledger postings behind an asset's Fibu bookings. Postings for
        /// disposal and stock changes, and postings reached through capture records, are deleted.
        /// Depreciation postings are reduced by the asset's share and recalculated, and the changes
        /// are saved within one transaction.
        /// </summary>
        private void RemediateVallaliaFibuBuchungenHb(AfaWgKonto konto, AfaWirtschaftsgut wirtschaftsgut)
        {
            List<AfaAfaBuchErfassung> afaBuchungenZuReparieren = new List<AfaAfaBuchErfassung>();
            HashSet<long> erfassungsBuchungIds = new HashSet<long>();
            List<AfaBuchung> afaBuchungenNachLoeschen = new List<AfaBuchung>();
            Dictionary<long, BuchungBilanz> buchungenDic = new Dictionary<long, BuchungBilanz>();
            Dictionary<long, BuchungBilanz> calcBuchungenDic = new Dictionary<long, BuchungBilanz>();

            // All changes run inside this transaction and are committed only at the end, after
            // every recalculation succeeded; an exception leaves through the using blocks without
            // commit.
            using (var transaction = StartTransaction())
            {
                using (var macro = new BuchungBilanzManager(Pool))
                {
                    // Afa und Bewg zu löschende Buchungen filtern
                    foreach (AfaBuchung buchung in wirtschaftsgut.BuchungHbCollection.GetAllBuchungen(Buchungsarten.Fibu))
                    {
                        // Only these four kinds are handled here. Contribution-transfer bookings
                        // are left untouched by this method.
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                           buchung.AfaBuchungsart == AfaWgBuchungsart.BeschleunigteAfaMitMehrgefahrBewertung ||
                           buchung.AfaBuchungsart == AfaWgBuchungsart.Abgang || buchung.AfaBuchungsart == AfaWgBuchungsart.Bestandsaenderung)
                        {
                            afaBuchungenNachLoeschen.Add(buchung);
                        }
                    }

                    // The capture records are looked up by the ids of the bookings themselves.
                    erfassungsBuchungIds = afaBuchungenNachLoeschen.Select(s => s.Id).ToHashSet();
                    if (erfassungsBuchungIds.Any())
                    {
                        afaBuchungenZuReparieren.AddRange(GetManager<AfaAfaBuchErfassungManager>().LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(erfassungsBuchungIds, false));
                    }
                    HashSet<long> ids = afaBuchungenNachLoeschen.Select(x => x.BilanzBuchungId).ToHashSet();
                    IEnumerable<long> afaBuchungErfIds = afaBuchungenZuReparieren.Select(x => x.BuchungBilanzBaseId);

                    // Two separate posting sets are loaded: one through the capture records' base
                    // ids, all of which get deleted, and one through the bookings' own posting
                    // ids, which are corrected case by case.
                    if (afaBuchungErfIds.Any())
                    {
                        calcBuchungenDic = macro.LoadBuchungenBilanz<BuchungBilanz>(afaBuchungErfIds);
                    }

                    if (ids.Any())
                    {
                        buchungenDic = macro.LoadBuchungenBilanz<BuchungBilanz>(ids);
                    }

                    foreach (var afaBuch in afaBuchungenNachLoeschen)
                    {
                        if (buchungenDic.TryGetValue(afaBuch.BilanzBuchungId, out var buch))
                        {
                            // A disposal or stock-change posting is marked deleted as a whole
                            // instead of being reduced.
                            if (afaBuch.AfaBuchungsart == AfaWgBuchungsart.Abgang || afaBuch.AfaBuchungsart == AfaWgBuchungsart.Bestandsaenderung)
                            {
                                buch.Geloescht = true;
                            }
                            else
                            {
                                // For a parent asset, only the part booked beyond the running
                                // amount is taken off the posting. For example, amount 1000,
                                // booked 300, running 200 gives amount 900 and booked 200; the
                                // booking is written back only if that changed it.
                                if (wirtschaftsgut.IsParent)
                                {
                                    buch.Betrag = buch.Betrag - (afaBuch.AfaGebucht - afaBuch.AfaLaufend);
                                    afaBuch.AfaGebucht = afaBuch.AfaLaufend;

                                    if (afaBuch.Changed)
                                    {
                                        GetManager<AfaBuchungManager>().UpdateExisting(afaBuch);
                                    }
                                }
                                else
                                {
                                    // For any other asset, the whole running amount is taken off,
                                    // so 1000 minus 200 leaves 800, and the asset number is
                                    // appended to the posting text.
                                    buch.Betrag = buch.Betrag - afaBuch.AfaLaufend;
                                    buch.Zusatztext += $" Gelöscht WG: {wirtschaftsgut.Nummer}";
                                }

                                // Every reduced posting must recalculate without error. Any other
                                // result throws with the joined error texts, and the transaction
                                // is not committed.
                                BuchungBilanzManager.BerechnungResults res = macro.Berechnung(buch, buch.Belegdatum);
                                if (res != BuchungBilanzManager.BerechnungResults.None)
                                {
                                    throw new InvalidOperationException(string.Join(Environment.NewLine, BuchungBilanzManager.GetBerechnungErrorTexte(res)));
                                }
                            }
                        }
                    }

                    foreach (BuchungBilanz buchung in calcBuchungenDic.Values)
                    {
                        buchung.Geloescht = true;
                    }

                    // The capture records are removed in one call once their postings have been
                    // marked deleted.
                    if (afaBuchungenZuReparieren.Any())
                    {
                        GetManager<AfaAfaBuchErfassungManager>().RemoveBuchungsHbErfassung(afaBuchungenZuReparieren);
                    }

                    // Postings that are both deleted and changed count only as deleted. Union
                    // merges the two deleted sets, dropping entries that compare equal.
                    var updatedBookings = buchungenDic.Values.Where(x => !x.Geloescht && x.Changed).ToList();

                    var deletedBookings = buchungenDic.Values.Where(x => x.Geloescht)
                            .Union(calcBuchungenDic.Values.Where(x => x.Geloescht)).ToList();

                    if (updatedBookings.Any())
                    {
                        macro.SaveBuchungBilanz(updatedBookings);
                    }

                    if (deletedBookings.Any())
                    {
                        macro.RemoveBuchungBilanz(deletedBookings);
                    }

                    // Recalculation runs over the updated and deleted postings together, even when
                    // both lists are empty.
                    macro.CheckDoCalculation(updatedBookings.Union(deletedBookings), BuchungBilanzManager.CalculationActions.None);
                    // Commit happens only when StartTransaction returned a transaction object;
                    // otherwise the method returns here without committing.
                    if (transaction is null)
                    {
                        return;
                    }
                    else
                    {
                        transaction.Commit();
                    }
                }
            }
        }

        #endregion Methods
    }
}

/*
 * Posts, recalculates, exports and reverses depreciation (AfA) for assets in two views: the tax
 * view (SB, EStG calculations) and the commercial view (HB, HGB calculations). The public
 * overloads open a ManagerPool or a client connection and hand off to one core BuchenAbschreibung.
 * That core picks the validity whose date range covers the asset's acquisition date and lets an
 * Abschreibung object post. The export methods walk the months of the current AfA period up to an
 * input date, sum amounts per account or cost centre, and post them through one reused
 * BuchenExtern instance. They then link entry numbers to disposals and store the last export date,
 * which ExportFibuBuchungenLoeschen rolls back from a date onward.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using Vallalia.Common;
using Vallalia.Config;
using Vallalia.Data;
using Vallalia.Interop.Fibu;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using Steuerschluessel = Vallalia.Rechnungswesen.Steuerschluessel;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Die Klasse stellt Methoden für den Buchungsablauf von Abschreibungen bereit
    /// </summary>
    public static class AfaCalculator
    {
        /// <summary>
        /// Bucht die Abschreibung
        /// </summary>
        /// <param name="con">aktuelle Zentrale Datenbank</param>
        /// <param name="laufwerk">Aktuelle Laufwerk</param>
        /// <param name="afaMandant">Aktueller AfA-Mandant</param>
        /// <param name="positionen">AfA-Positionen</param>
        /// <param name="wg">Aktuelles Wirtschaftsgut</param>
        /// <param name="fibuBuchung">FibuBuchung enthält Daten von der Fibu</param>
        public static void BuchenAbschreibung(VallaliaDbConnection con, string laufwerk, AfaMandant afaMandant,
            AfaWgPositionCollection positionen, AfaWirtschaftsgut wg, AfaAccessFibuBuchung fibuBuchung)
        {
            // Only these four arguments are checked. positionen may be null, because the core
            // overload then loads the positions itself, and fibuBuchung is passed on unchanged.
            if (con == null) throw new ArgumentNullException("con");
            if (string.IsNullOrEmpty(laufwerk)) throw new ArgumentNullException("laufwerk");
            if (afaMandant == null) throw new ArgumentNullException("afaMandant");
            if (wg == null) throw new ArgumentNullException("wg");

            // The pool is built on the caller's connection and disposed as soon as the posting
            // returns. Managers fetched from it inside the core overload must therefore not be
            // kept beyond this call.
            using (var pool = new ManagerPool(laufwerk, con))
            {
                BuchenAbschreibung(pool, afaMandant, positionen, wg, fibuBuchung);
            }
        }

        /// <summary>
        /// Bucht die Abschreibung
        /// </summary>
        /// <param name="pool">MainManagger der Basis DB</param>
        /// <param name="afaMandant">Aktueller AfA-Mandant</param>
        /// <param name="positionen">AfA-Positionen</param>
        /// <param name="wg">Aktuelles Wirtschaftsgut</param>
        /// <param name="fibuBuchung">FibuBuchung enthält Daten von der Fibu</param>
        [ReadWriteDbAccess]
        public static void BuchenAbschreibung(ManagerPool pool, AfaMandant afaMandant,
            AfaWgPositionCollection positionen, AfaWirtschaftsgut wg, AfaAccessFibuBuchung fibuBuchung)
        {
            // Without an AfaAccessMandant there is no client database to open, so the core
            // overload gets a null client connection. The core uses that connection only for
            // BuchenSB, BuchenHB and the deletion from the AfAAccess entries, and it skips the
            // deletion when the connection is null.
            if (afaMandant.AfaAccessMandant == null)
            {
                BuchenAbschreibung(null, pool, afaMandant, positionen, wg, fibuBuchung);
                return;
            }

            // The client database is chosen by the mandant's number, cast to uint for the
            // constructor, and lives only for this one posting. The export methods post many
            // assets through the core overload with their own open connection instead of calling
            // this one.
            using (var mandantenCon = new VallaliaDbConnection(pool.Laufwerk, VallaliaDbTypEnum.Mand, (uint)afaMandant.Nummer))
            {
                BuchenAbschreibung(mandantenCon, pool, afaMandant, positionen, wg, fibuBuchung);
            }
        }

        /// <summary>
        /// Bucht die Abschreibung
        /// </summary>
        /// <param name="mandCon">aktuelle Mandanten Datenbank</param>
        /// <param name="pool">MainManagger der Basis DB</param>
        /// <param name="afaMandant">Aktueller AfA-Mandant</param>
        /// <param name="positionen">AfA-Positionen</param>
        /// <param name="wg">Aktuelles Wirtschaftsgut</param>
        /// <param name="fibuBuchung">FibuBuchung enthält Daten von der Fibu</param>
        [ReadWriteDbAccess]
        public static void BuchenAbschreibung(VallaliaDbConnection mandCon, ManagerPool pool, AfaMandant afaMandant,
            AfaWgPositionCollection positionen, AfaWirtschaftsgut wg, AfaAccessFibuBuchung fibuBuchung)
        {
            // Core posting step shared by every other posting path in this class. It resolves the
            // SB, SB special and HB validities, posts the tax side with BuchenSB and then the
            // commercial side with BuchenHB. Afterwards it handles the AfAAccess link flags and
            // full disposals of assets taken over without validity. Only pool is checked;
            // afaMandant, wg and fibuBuchung are used directly. Each side that posts without an
            // exception writes the asset's Id and Nummer into fibuBuchung, which is how callers
            // learn which asset the entry belongs to.
            if (pool == null) throw new ArgumentNullException("pool");

            Steuerschluessel sts;
            // The tax key is looked up under 99 in the ledger's key table. When that key is
            // absent, TryGetValue leaves sts null, and the null is handed to both Abschreibung
            // constructors below.
            pool.GetManager<SachkontenManager>().CheckLoadSteuerschluessel().TryGetValue(99, out sts);

            // Fresh, empty validities are the defaults, so the conditions below can read their
            // calculation properties. The GetGueltigkeit helpers can still replace a default with
            // null when no validity range covers the acquisition date, which is why each later
            // condition also tests the validity itself.
            var gueltigkeitHb = new AfaArtGueltigkeit();
            var gueltigkeitSb = new AfaArtGueltigkeit();
            var gueltigkeitSbSonder = new AfaArtGueltigkeit();

            // This manager is only needed to load positions when the caller passed none.
            var abschreibungManager = pool.GetManager<AfaPositionenManager>();

            // Missing positions are loaded for the mandant with the WirtschaftsgutOhneBuchungen
            // outline before any calculation runs. Abschreibung receives this collection in
            // BuchenSB and BuchenHB.
            if (positionen == null)
            {
                positionen = abschreibungManager.GetPositionen(afaMandant, GliederungsdatenEnum.WirtschaftsgutOhneBuchungen);
            }
            // The tax validity is resolved only when the asset has a current SB depreciation kind
            // and the ledger posting concerns the tax balance or both balances. Example: a posting
            // with BuchungHbSb = Handelsbilanz keeps gueltigkeitSb at its empty default, and the
            // tax branch below is not entered.
            if (wg.AktuelleAfaArtSb != null)
            {
                if (fibuBuchung.BuchungHbSb == BetrachtungBilanz.Steuerbilanz || fibuBuchung.BuchungHbSb == BetrachtungBilanz.HandelsSteueBilanz)
                {
                    gueltigkeitSb = GetGueltigkeit(wg);
                    // The special validity is resolved only when AfaArtSonder is set.
                    // GetGueltigkeitSonder itself reads AktuelleAfaArtSonder and returns null when
                    // that kind has no matching range.
                    if (wg.AfaArtSonder != null)
                    {
                        gueltigkeitSbSonder = GetGueltigkeitSonder(wg);
                    }
                }
            }
            // Mirror of the tax check: the commercial validity is resolved only for an asset with
            // an HB depreciation kind and a posting that concerns the commercial balance or both
            // balances.
            if (wg.AktuelleAfaArtHb != null)
            {
                if (fibuBuchung.BuchungHbSb == BetrachtungBilanz.Handelsbilanz || fibuBuchung.BuchungHbSb == BetrachtungBilanz.HandelsSteueBilanz)
                {
                    gueltigkeitHb = GetGueltigkeitHB(wg);
                }
            }
            // The tax side is posted only for a resolved EStG calculation with an Id above zero.
            // This is what separates a loaded calculation from whatever the empty default object
            // holds.
            if (gueltigkeitSb != null && gueltigkeitSb.BerechnungEStG != null && gueltigkeitSb.BerechnungEStG.Id > 0)
            {
                // A failure while posting the tax side is shown through ExceptionHandler.Show and
                // then swallowed. The commercial side and the flag handling below therefore still
                // run, whereas the commercial branch further down rethrows.
                try
                {
                    // The tax Abschreibung also receives the commercial HGB calculation and the
                    // special EStG calculation. Each of them is passed as null when its validity
                    // lookup returned null.
                    var abschreibungEst = new Abschreibung(afaMandant, wg, gueltigkeitSb.BerechnungEStG,
                        gueltigkeitHb == null ? null : gueltigkeitHb.BerechnungHGB, (gueltigkeitSbSonder == null) ? null : gueltigkeitSbSonder.BerechnungEStG,
                        fibuBuchung, sts);

                    // BuchenSB receives the client connection, which is null when the mandant has
                    // no AfaAccessMandant.
                    abschreibungEst.BuchenSB(mandCon, pool, positionen);

                    // The asset's Id and Nummer are written to the ledger posting only after
                    // BuchenSB returned without an exception.
                    fibuBuchung.WgId = wg.Id;
                    fibuBuchung.WgNummer = wg.Nummer;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Show(ex);
                }
            }

            // The commercial side is skipped for assets flagged IsEinkommensteuer, even when an
            // HGB validity exists. For those assets only the tax branch above can post.
            if (gueltigkeitHb != null && gueltigkeitHb.BerechnungHGB != null && gueltigkeitHb.BerechnungHGB.Id > 0 && !wg.IsEinkommensteuer)
            {
                try
                {
                    // Unlike the tax posting, the commercial Abschreibung is built from both
                    // calculations of the HB validity and receives no special depreciation
                    // calculation.
                    var abschreibungHb = new Abschreibung(afaMandant, wg, gueltigkeitHb.BerechnungEStG, gueltigkeitHb.BerechnungHGB,
                        null, fibuBuchung, sts);

                    // The same positions and client connection as on the tax side are used, so
                    // both views see one consistent set of positions.
                    abschreibungHb.BuchenHB(mandCon, pool, positionen);

                    fibuBuchung.WgId = wg.Id;
                    fibuBuchung.WgNummer = wg.Nummer;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Show(ex);
                    // After being shown, a commercial failure is rethrown to the caller. In the
                    // direct and imputed exports this ends the whole run, and their finally blocks
                    // still dispose the booking instance.
                    throw;
                }
            }

            // Auf Wunsch d. Kunden bei ungeänderte aus Fibu übernommene WG die Buchung löschen wenn KeineAnlagVerknuepfung = true.
            // Betrifft Fibu-Buchungen die nicht an Gegenkonten oder Abgänge angehängt sind.
            if (fibuBuchung.KeineAnlagVerknuepfung)
            {
                // When present, the linked balance posting has its KeinAnlag flag cleared and
                // saved through the balance manager before the AfAAccess entry is removed.
                if (fibuBuchung.BilanzBuchung != null)
                {
                    // AnlageBuchung reseten
                    var managerBilanz = pool.GetManager<AfaBuchungBilanzBaseManager>();
                    fibuBuchung.BilanzBuchung.KeinAnlag = false;
                    managerBilanz.UpdateExisting(fibuBuchung.BilanzBuchung);
                }

                // Removing the AfAAccess entry needs the client database. With a null connection
                // the entry is left in place, while the flag reset above still happens.
                if (mandCon != null)
                {
                    // Buchung aus AfAAccess-Fibu-Buchungen löschen
                    AccessDataManager.DeleteAusErfassungenohnewg(mandCon, fibuBuchung);
                }
            }

            // A takeover without HB validity has no calculation that could post a disposal, so a
            // disposal ledger posting becomes a full disposal record directly. This runs in
            // addition to the calculation branches above, and the tax check below can also run in
            // the same call.
            if (wg.UebernahmeOhneGueltigkeitHb && fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang)
            {
                // The Id and Nummer of the asset are written back for the disposal path too, so
                // callers can link the ledger posting to the asset either way.
                BucheVollabgangOhneGueltigkeitHb(pool, wg, fibuBuchung);
                fibuBuchung.WgId = wg.Id;
                fibuBuchung.WgNummer = wg.Nummer;
            }

            // Tax counterpart of the full disposal above, for assets taken over without SB
            // validity.
            if (wg.UebernahmeOhneGueltigkeitSb && fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang)
            {
                BucheVollabgangOhneGueltigkeitSb(pool, wg, fibuBuchung);
                fibuBuchung.WgId = wg.Id;
                fibuBuchung.WgNummer = wg.Nummer;
            }

            // This second reset covers postings whose KeinAnlag flag is set while
            // KeineAnlagVerknuepfung is false. When the block above already ran, the flag is false
            // by now and this branch does nothing.
            if (fibuBuchung.BilanzBuchung != null && fibuBuchung.BilanzBuchung.KeinAnlag)
            {
                // AnlageBuchung reseten
                var managerBilanz = pool.GetManager<AfaBuchungBilanzBaseManager>();
                fibuBuchung.BilanzBuchung.KeinAnlag = false;
                managerBilanz.UpdateExisting(fibuBuchung.BilanzBuchung);
            }
        }

        /// <summary>
        /// Writes, removes or updates the tax full-disposal record of an asset taken over without
        /// validity, choosing the case from the ledger posting's flags. A new disposal copies the
        /// SB acquisition posting's amounts, sets the book value to zero and keeps the former book
        /// value as AbgangRestbuchwert. A deletion removes the record found by entry number and
        /// origin. Any other case updates that record's text, date, net amount, correction count
        /// and residual value.
        /// </summary>
        private static void BucheVollabgangOhneGueltigkeitSb(ManagerPool pool, AfaWirtschaftsgut wg, AfaAccessFibuBuchung fibuBuchung)
        {
            var abschreibungManager = pool.GetManager<AfaBuchungEStGManager>();
            // A new record is written only for a ledger posting that is neither a correction nor
            // deleted in the ledger. A posting that is both a correction and deleted falls to the
            // deletion branch, because that condition is tested before the update branch.
            if (!fibuBuchung.IsKorrektur && !fibuBuchung.InFibuGeloescht)
            {
                // All amounts come from the SB acquisition posting, not from the ledger posting,
                // so the record reflects the asset's state when the disposal is written. Only
                // date, entry number, origin, period and text come from the ledger posting.
                var abgang = new AfaBuchungEStG
                {
                    AfaBuchungsart = AfaWgBuchungsart.Abgang,
                    AHK = wg.AnschaffungsbuchungSb.AHK,
                    AfaKum = wg.AnschaffungsbuchungSb.AfaKum,
                    AHKUrspruenglich = wg.AnschaffungsbuchungSb.AHKUrspruenglich,
                    Buchungsdatum = fibuBuchung.Datum,
                    Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer,
                    Buchungsherkunft = fibuBuchung.BuchungsArt,
                    BuchwertAktuell = 0,
                    AbgangRestbuchwert = wg.AnschaffungsbuchungSb.BuchwertAktuell,
                    RestbuchwertBeginnWj = wg.AnschaffungsbuchungSb.RestbuchwertBeginnWj,
                    Wirtschaftsgut = wg,
                    ZeitraumNummer = (int)fibuBuchung.ZrNr,
                    MonateRestnutzung = 0,
                    SAfaKum = wg.AnschaffungsbuchungSb.SonderafaGebucht
                };
                // The disposal covers the whole acquisition cost, so this is a full disposal and
                // not a partial one.
                abgang.Abgang = abgang.AHK;
                abgang.SonderafaGesamt = wg.AnschaffungsbuchungSb.SonderafaGesamt;
                abgang.SonderafaRest = wg.AnschaffungsbuchungSb.SonderafaRest;
                abgang.SonderafaStichtag = wg.AnschaffungsbuchungSb.SonderafaStichtag;
                abgang.SonderafaGebucht = wg.AnschaffungsbuchungSb.SonderafaGebucht;
                // Depreciation disposed in the year is the ordinary plus the special depreciation
                // booked so far. Example: AHK 10000, AfaKum 6000 and SonderafaGebucht 1000 give
                // AfaAbgaengeWj 7000. A current book value of 3000 on the acquisition posting
                // becomes AbgangRestbuchwert.
                abgang.AfaAbgaengeWj = abgang.AfaKum + abgang.SonderafaGebucht;
                // The ledger posting's net amount is kept as AufwandErtrag. The exports later
                // compare it with the rounded residual book value to choose between gain and loss
                // counter accounts.
                abgang.AufwandErtrag = fibuBuchung.NettoBetrag;
                abgang.Buchungstext = fibuBuchung.ErfText;
                // The correction count of the ledger posting is carried over, so the record can be
                // matched with later corrections of the same entry.
                abgang.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
                abschreibungManager.InsertNew(abgang);
            }
            // Delete
            else if (fibuBuchung.InFibuGeloescht)
            {
                // The record is matched by entry number and origin. When none is found, nothing is
                // removed and no error is raised.
                var buchung = wg.BuchungSbCollection.FindAfaBuchung((int)fibuBuchung.Erfassungsnummer, fibuBuchung.BuchungsArt);
                if (buchung != null)
                {
                    abschreibungManager.RemoveExisting(buchung);
                }
            }
            //Update        
            else
            {
                // An update keeps AHK, the cumulative amounts and the period of the stored record,
                // and refreshes only the fields driven by the ledger. AbgangRestbuchwert is read
                // again so that it follows later changes to the acquisition posting's book value.
                var buchung = wg.BuchungSbCollection.FindAfaBuchung((int)fibuBuchung.Erfassungsnummer, fibuBuchung.BuchungsArt);
                buchung.AufwandErtrag = fibuBuchung.NettoBetrag;
                buchung.Buchungsdatum = fibuBuchung.Datum;
                buchung.Buchungstext = fibuBuchung.ErfText;
                buchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
                buchung.AbgangRestbuchwert = wg.AnschaffungsbuchungSb.BuchwertAktuell;
                abschreibungManager.UpdateExisting(buchung);
            }
        }

        /// <summary>
        /// Commercial twin of BucheVollabgangOhneGueltigkeitSb, with the same three cases and the
        /// same field mapping. It works from the HB acquisition posting, the HB booking collection
        /// and AfaBuchungManager.
        /// </summary>
        private static void BucheVollabgangOhneGueltigkeitHb(ManagerPool pool, AfaWirtschaftsgut wg, AfaAccessFibuBuchung fibuBuchung)
        {
            var abschreibungManager = pool.GetManager<AfaBuchungManager>();
            // The same flag order applies: a first posting inserts, a posting deleted in the
            // ledger removes, and everything else updates.
            if (!fibuBuchung.IsKorrektur && !fibuBuchung.InFibuGeloescht)
            {
                var abgang = new AfaBuchung
                {
                    AfaBuchungsart = AfaWgBuchungsart.Abgang,
                    AHK = wg.AnschaffungsbuchungHb.AHK,
                    AfaKum = wg.AnschaffungsbuchungHb.AfaKum,
                    AHKUrspruenglich = wg.AnschaffungsbuchungHb.AHKUrspruenglich,
                    Buchungsdatum = fibuBuchung.Datum,
                    Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer,
                    Buchungsherkunft = fibuBuchung.BuchungsArt,
                    BuchwertAktuell = 0,
                    RestbuchwertBeginnWj = wg.AnschaffungsbuchungHb.RestbuchwertBeginnWj,
                    AbgangRestbuchwert = wg.AnschaffungsbuchungHb.BuchwertAktuell,
                    Wirtschaftsgut = wg,
                    ZeitraumNummer = (int)fibuBuchung.ZrNr,
                    MonateRestnutzung = 0,
                    SAfaKum = wg.AnschaffungsbuchungHb.SonderafaGebucht
                };
                // As on the tax side, the disposal takes the whole HB acquisition cost.
                abgang.Abgang = abgang.AHK;
                abgang.SonderafaGesamt = wg.AnschaffungsbuchungHb.SonderafaGesamt;
                abgang.SonderafaRest = wg.AnschaffungsbuchungHb.SonderafaRest;
                abgang.SonderafaStichtag = wg.AnschaffungsbuchungHb.SonderafaStichtag;
                abgang.SonderafaGebucht = wg.AnschaffungsbuchungHb.SonderafaGebucht;
                // Same rule as on the tax side: ordinary plus special HB depreciation booked so
                // far. Example: 4500 and 500 give 5000.
                abgang.AfaAbgaengeWj = abgang.AfaKum + abgang.SonderafaGebucht;
                abgang.Buchungstext = fibuBuchung.ErfText;
                abgang.AufwandErtrag = fibuBuchung.NettoBetrag;
                abgang.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
                abschreibungManager.InsertNew(abgang);
            }
            // Delete
            else if (fibuBuchung.InFibuGeloescht)
            {
                // A missing record is ignored here as well.
                var buchung = wg.BuchungHbCollection.FindAfaBuchung((int)fibuBuchung.Erfassungsnummer, fibuBuchung.BuchungsArt);
                if (buchung != null) abschreibungManager.RemoveExisting(buchung);
            }
            //Update
            else
            {
                // Only the ledger-driven fields and the residual book value are refreshed; the
                // cost and cumulative figures stay as first written.
                var buchung = wg.BuchungHbCollection.FindAfaBuchung((int)fibuBuchung.Erfassungsnummer, fibuBuchung.BuchungsArt);
                buchung.AufwandErtrag = fibuBuchung.NettoBetrag;
                buchung.Buchungsdatum = fibuBuchung.Datum;
                buchung.Buchungstext = fibuBuchung.ErfText;
                buchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
                buchung.AbgangRestbuchwert = wg.AnschaffungsbuchungHb.BuchwertAktuell;
                abschreibungManager.UpdateExisting(buchung);
            }
        }

        /// <summary>
        /// Bucht die Abschreibung
        /// </summary>
        /// <param name="pool">MainManagger der Basis DB</param>
        /// <param name="wg">Wirtschaftsgut</param>
        public static void BuchenUebernahme(ManagerPool pool,AfaWirtschaftsgut wg)
        {
            // Writes the opening takeover posting of an asset in both views. Assets flagged
            // IsEinkommensteuer take a separate path built from the current ledger posting and
            // return early. For all other assets each side is posted from its Uebernahme posting.
            // A side with a loaded calculation goes through the calculation branch; a side marked
            // as taken over without validity goes through a plainer branch. The tax branch
            // swallows errors after showing them, and the commercial branch rethrows.
            if (pool == null) throw new ArgumentNullException("pool");
            if (wg == null) throw new ArgumentNullException("wg");

            // Empty defaults let the conditions below read the calculation properties of the
            // default objects.
            var gueltigkeitHb = new AfaArtGueltigkeit();
            var gueltigkeitSb = new AfaArtGueltigkeit();

            if (wg.IsEinkommensteuer)
            {
                // The validity resolved by the income-tax path is written to the local through ref
                // but not read afterwards, since the method returns at once.
                BuchenUebernahmeESt(pool, wg, ref gueltigkeitSb);
                return;
            }
            // Besides a current SB kind, the tax validity needs a takeover posting whose
            // BuchungHbSb names the tax balance or both balances. Otherwise the tax side falls
            // through to the without-validity check.
            if (wg.AktuelleAfaArtSb != null && wg.UebernahmeBuchungSb != null)
            {
                if (wg.UebernahmeBuchungSb.BuchungHbSb == BetrachtungBilanz.Steuerbilanz || wg.UebernahmeBuchungSb.BuchungHbSb == BetrachtungBilanz.HandelsSteueBilanz)
                {
                    gueltigkeitSb = GetGueltigkeit(wg);
                }
            }
            // Same gate for the commercial side, based on the HB takeover posting.
            if (wg.AktuelleAfaArtHb != null && wg.UebernahmeBuchungHb != null)
            {
                if (wg.UebernahmeBuchungHb.BuchungHbSb == BetrachtungBilanz.Handelsbilanz || wg.UebernahmeBuchungHb.BuchungHbSb == BetrachtungBilanz.HandelsSteueBilanz)
                {
                    gueltigkeitHb = GetGueltigkeitHB(wg);
                }
            }
            if (gueltigkeitSb != null && gueltigkeitSb.BerechnungEStG != null && gueltigkeitSb.BerechnungEStG.Id > 0)
            {
                try
                {
                    // The EStG booking manager writes both the takeover record and any
                    // carried-forward postings below.
                    var manager = pool.GetManager<AfaBuchungEStGManager>();
                    // The takeover record is written only when a tax takeover posting exists; the
                    // carry-forward copy below does not depend on it.
                    if (wg.UebernahmeBuchungSb != null)
                    {
                        // AfaLaufend starts with the previous year's running manual depreciation
                        // from the takeover posting. The record copies the takeover posting's
                        // kind, so an addition stays an addition.
                        var buchung = new AfaBuchungEStG
                        {
                            AfaLaufend = wg.UebernahmeBuchungSb.LfdManAbschreibungVorjahr,
                            AfaBuchungsart = wg.UebernahmeBuchungSb.AfaWgBuchungsart,
                            AHK = wg.UebernahmeBuchungSb.KontoBetrag
                        };
                        // Reihenfolge geaendert weil bei Zugang der AHK ab Zeitraum 02/2009 immer überschrieben wurde obwohl am 16.10.2008 gebucht wurde
                        if (wg.UebernahmeBuchungSb.AfaWgBuchungsart == AfaWgBuchungsart.Zugang || wg.UebernahmeBuchungSb.AfaWgBuchungsart == AfaWgBuchungsart.ZugangAbgangTeilbetr || wg.UebernahmeBuchungSb.AfaWgBuchungsart == AfaWgBuchungsart.UebertragungAbgaenger)
                        {
                            // For an addition-like kind the takeover amount counts as an addition
                            // in the year. For any other kind it is opening stock, and the
                            // residual value becomes the value at the start of the fiscal year.
                            // Example: an Uebernahme with KontoBetrag 10000 and Restbuchwert 6000
                            // gets AHK 10000, RestbuchwertBeginnWj 6000 and no Zugang.
                            buchung.Zugang = buchung.AHK;
                        }
                        else
                        {
                            buchung.RestbuchwertBeginnWj = wg.UebernahmeBuchungSb.Restbuchwert;
                        }
                        // The method for following years comes from the resolved EStG calculation.
                        // The without-validity branch below leaves Abschreibungsart unset.
                        buchung.Abschreibungsart = gueltigkeitSb.BerechnungEStG.Folgejahre;
                        buchung.AfaKum = wg.UebernahmeBuchungSb.AfaKumuliert;
                        buchung.AHKUrspruenglich = wg.UebernahmeBuchungSb.KontoBetrag;
                        // The reduction of acquisition cost from the takeover posting is carried
                        // as AHKAbzugsbetrag, separate from AHK itself.
                        buchung.AHKAbzugsbetrag = wg.UebernahmeBuchungSb.IabMinderungAhk;
                        buchung.Buchungsdatum = wg.UebernahmeBuchungSb.Datum;
                        buchung.Erfassungsnummer = (int)wg.UebernahmeBuchungSb.Erfassungsnummer;
                        buchung.Buchungsherkunft = wg.UebernahmeBuchungSb.BuchungsArt;
                        // Current book value starts at the takeover residual value. SAfaKum and
                        // SonderafaGebucht both take the cumulative special depreciation, so
                        // booked and cumulated special amounts agree at takeover.
                        buchung.BuchwertAktuell = wg.UebernahmeBuchungSb.Restbuchwert;
                        buchung.Gesamtleistung = wg.UebernahmeBuchungSb.Gesamtleistung;
                        buchung.Restleistung = wg.UebernahmeBuchungSb.Restleistung;
                        buchung.Wirtschaftsgut = wg;
                        buchung.ZeitraumNummer = (int)wg.UebernahmeBuchungSb.ZrNr;
                        // Remaining useful life in months comes straight from the takeover
                        // posting; the calculation continues from this value.
                        buchung.MonateRestnutzung = wg.UebernahmeBuchungSb.Restnutzungsdauer;
                        buchung.SAfaKum = wg.UebernahmeBuchungSb.SonderAfaKumuliert;
                        buchung.SonderafaGesamt = wg.UebernahmeBuchungSb.SonderAfaGesamt;
                        buchung.SonderafaRest = wg.UebernahmeBuchungSb.SonderAfaRest;
                        buchung.SonderafaStichtag = wg.UebernahmeBuchungSb.SonderAfaStichtag;
                        buchung.SonderafaGebucht = wg.UebernahmeBuchungSb.SonderAfaKumuliert;
                        manager.InsertNew(buchung);
                    }
                    
                    // For a temporary takeover posting, the asset's existing tax postings are
                    // copied through the manager, except the kinds the takeover record itself
                    // already represents: Uebernahme, Zugang and UebertragungAbgaenger. Example: a
                    // collection holding Zugang, DirekteAbschreibung and Abgang passes only the
                    // last two to InsertNew.
                    if (wg.AktuelleFibuBuchung != null && wg.AktuelleFibuBuchung.IsTempAusUebernahme)
                    {
                        // WG auf nicht abschnittsbezogen gesetzt. Wir uebertragen nur den Buchungsvortrag
                        foreach (var afaBuchung in wg.BuchungSbCollection)
                        {
                            if (afaBuchung.AfaBuchungsart != AfaWgBuchungsart.Uebernahme &&
                                afaBuchung.AfaBuchungsart != AfaWgBuchungsart.Zugang &&
                                afaBuchung.AfaBuchungsart != AfaWgBuchungsart.UebertragungAbgaenger
                                )
                            {
                                manager.InsertNew(afaBuchung);
                            }
                    }
                    }
                }
                catch (Exception ex)
                {
                    // Errors on the tax side are shown and swallowed, so the commercial side below
                    // still gets its takeover record.
                    ExceptionHandler.Show(ex);
                }
            }
            // eStg Übergangs-Buchungen ohne Gueltigkeit weiter bebuchen
            else if (wg.UebernahmeOhneGueltigkeitSb)
            {
                // Without validity, the same takeover record is built from the tax takeover
                // posting. No depreciation method is set and no existing postings are carried
                // forward.
                var manager = pool.GetManager<AfaBuchungEStGManager>();
                if (wg.UebernahmeBuchungSb != null)
                {
                    var buchung = new AfaBuchungEStG
                    {
                        AfaLaufend = wg.UebernahmeBuchungSb.LfdManAbschreibungVorjahr,
                        AfaBuchungsart = wg.UebernahmeBuchungSb.AfaWgBuchungsart,
                        AHK = wg.UebernahmeBuchungSb.KontoBetrag
                    };
                    // Reihenfolge geaendert weil bei Zugang der AHK ab Zeitraum 02/2009 immer überschrieben wurde obwohl am 16.10.2008 gebucht wurde
                    if (wg.UebernahmeBuchungSb.AfaWgBuchungsart == AfaWgBuchungsart.Zugang
                        || wg.UebernahmeBuchungSb.AfaWgBuchungsart == AfaWgBuchungsart.ZugangAbgangTeilbetr
                        || wg.UebernahmeBuchungSb.AfaWgBuchungsart == AfaWgBuchungsart.UebertragungAbgaenger)
                    {
                        // Same addition rule as in the calculation branch: the takeover amount is
                        // the addition for Zugang, ZugangAbgangTeilbetr and UebertragungAbgaenger.
                        buchung.Zugang = buchung.AHK;
                    }
                    else
                    {
                        buchung.RestbuchwertBeginnWj = wg.UebernahmeBuchungSb.Restbuchwert;
                    }
                    buchung.AfaKum = wg.UebernahmeBuchungSb.AfaKumuliert;
                    buchung.AHKUrspruenglich = wg.UebernahmeBuchungSb.KontoBetrag;
                    buchung.AHKAbzugsbetrag = wg.UebernahmeBuchungSb.IabMinderungAhk;
                    buchung.Buchungsdatum = wg.UebernahmeBuchungSb.Datum;
                    buchung.Erfassungsnummer = (int)wg.UebernahmeBuchungSb.Erfassungsnummer;
                    buchung.Buchungsherkunft = wg.UebernahmeBuchungSb.BuchungsArt;
                    buchung.BuchwertAktuell = wg.UebernahmeBuchungSb.Restbuchwert;
                    buchung.Gesamtleistung = wg.UebernahmeBuchungSb.Gesamtleistung;
                    buchung.Restleistung = wg.UebernahmeBuchungSb.Restleistung;
                    buchung.Wirtschaftsgut = wg;
                    buchung.ZeitraumNummer = (int)wg.UebernahmeBuchungSb.ZrNr;
                    buchung.MonateRestnutzung = wg.UebernahmeBuchungSb.Restnutzungsdauer;
                    buchung.SAfaKum = wg.UebernahmeBuchungSb.SonderAfaKumuliert;
                    buchung.SonderafaGesamt = wg.UebernahmeBuchungSb.SonderAfaGesamt;
                    buchung.SonderafaRest = wg.UebernahmeBuchungSb.SonderAfaRest;
                    buchung.SonderafaStichtag = wg.UebernahmeBuchungSb.SonderAfaStichtag;
                    buchung.SonderafaGebucht = wg.UebernahmeBuchungSb.SonderAfaKumuliert;
                    manager.InsertNew(buchung);
                }
            }

            // The commercial takeover needs a loaded HGB calculation. The validity was resolved
            // only when UebernahmeBuchungHb exists, so this branch reads that posting without a
            // further null test.
            if (gueltigkeitHb != null && gueltigkeitHb.BerechnungHGB != null && gueltigkeitHb.BerechnungHGB.Id > 0 && !wg.IsEinkommensteuer)
            {
                try
                {
                    var manager = pool.GetManager<AfaBuchungManager>();
                    var buchung = new AfaBuchung
                    {
                        AfaLaufend = wg.UebernahmeBuchungHb.LfdManAbschreibungVorjahr,
                        AfaBuchungsart = wg.UebernahmeBuchungHb.AfaWgBuchungsart,
                        AHK = wg.UebernahmeBuchungHb.KontoBetrag
                    };
                    // Same addition rule as on the tax side: Zugang, ZugangAbgangTeilbetr and
                    // UebertragungAbgaenger take AHK as Zugang, and every other kind takes
                    // Restbuchwert as RestbuchwertBeginnWj.
                    if (wg.UebernahmeBuchungHb.AfaWgBuchungsart == AfaWgBuchungsart.Zugang || wg.UebernahmeBuchungHb.AfaWgBuchungsart == AfaWgBuchungsart.ZugangAbgangTeilbetr || wg.UebernahmeBuchungHb.AfaWgBuchungsart == AfaWgBuchungsart.UebertragungAbgaenger)
                    {
                        buchung.Zugang = buchung.AHK;
                    }
                    else
                    {
                        buchung.RestbuchwertBeginnWj = wg.UebernahmeBuchungHb.Restbuchwert;
                    }
                    // The HGB calculation's method for following years becomes the record's
                    // Abschreibungsart.
                    buchung.Abschreibungsart = gueltigkeitHb.BerechnungHGB.Folgejahre;
                    buchung.AfaKum = wg.UebernahmeBuchungHb.AfaKumuliert;
                    buchung.AHKUrspruenglich = wg.UebernahmeBuchungHb.KontoBetrag;
                    buchung.AHKAbzugsbetrag = wg.UebernahmeBuchungHb.IabMinderungAhk;
                    buchung.Buchungsdatum = wg.UebernahmeBuchungHb.Datum;
                    buchung.Erfassungsnummer = (int) wg.UebernahmeBuchungHb.Erfassungsnummer;
                    buchung.Buchungsherkunft = wg.UebernahmeBuchungHb.BuchungsArt;
                    buchung.BuchwertAktuell = wg.UebernahmeBuchungHb.Restbuchwert;
                    buchung.Gesamtleistung = wg.UebernahmeBuchungHb.Gesamtleistung;
                    buchung.Restleistung = wg.UebernahmeBuchungHb.Restleistung;
                    buchung.Wirtschaftsgut = wg;
                    buchung.ZeitraumNummer = (int) wg.UebernahmeBuchungHb.ZrNr;
                    buchung.MonateRestnutzung = wg.UebernahmeBuchungHb.Restnutzungsdauer;
                    buchung.SAfaKum = wg.UebernahmeBuchungHb.SonderAfaKumuliert;
                    buchung.SonderafaGesamt = wg.UebernahmeBuchungHb.SonderAfaGesamt;
                    buchung.SonderafaRest = wg.UebernahmeBuchungHb.SonderAfaRest;
                    buchung.SonderafaStichtag = wg.UebernahmeBuchungHb.SonderAfaStichtag;
                    buchung.SonderafaGebucht = wg.UebernahmeBuchungHb.SonderAfaKumuliert;
                    manager.InsertNew(buchung);

                    // Carry-forward of existing HB postings for a temporary takeover, with the
                    // same three kinds excluded as on the tax side.
                    if (wg.AktuelleFibuBuchung != null && wg.AktuelleFibuBuchung.IsTempAusUebernahme)
                    {
                        // WG auf nicht abschnittsbezogen gesetzt. Wir uebertragen nur den Buchungsvortrag
                        foreach (var afaBuchung in wg.BuchungHbCollection)
                        {
                            if (afaBuchung.AfaBuchungsart != AfaWgBuchungsart.Uebernahme &&
                                afaBuchung.AfaBuchungsart != AfaWgBuchungsart.Zugang &&
                                afaBuchung.AfaBuchungsart != AfaWgBuchungsart.UebertragungAbgaenger
                            )
                            {
                                manager.InsertNew(afaBuchung);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Show(ex);
                    // Commercial takeover failures are shown and rethrown, so the caller sees them
                    // even though the tax side may already be stored.
                    throw;
                }
            }
            // hgb Übergangs-Buchungen ohne Gueltigkeit weiter bebuchen
            else if (wg.UebernahmeOhneGueltigkeitHb)
            {
                // The commercial branch without validity builds the same record as the tax one
                // from UebernahmeBuchungHb, without a method and without carry-forward.
                var manager = pool.GetManager<AfaBuchungManager>();
                var buchung = new AfaBuchung
                {
                    AfaLaufend = wg.UebernahmeBuchungHb.LfdManAbschreibungVorjahr,
                    AfaBuchungsart = wg.UebernahmeBuchungHb.AfaWgBuchungsart,
                    AHK = wg.UebernahmeBuchungHb.KontoBetrag
                };
                if (wg.UebernahmeBuchungHb.AfaWgBuchungsart == AfaWgBuchungsart.Zugang
                    || wg.UebernahmeBuchungHb.AfaWgBuchungsart == AfaWgBuchungsart.ZugangAbgangTeilbetr
                    || wg.UebernahmeBuchungHb.AfaWgBuchungsart == AfaWgBuchungsart.UebertragungAbgaenger
                    )
                {
                    buchung.Zugang = buchung.AHK;
                }
                else
                {
                    buchung.RestbuchwertBeginnWj = wg.UebernahmeBuchungHb.Restbuchwert;
                }
                buchung.AfaKum = wg.UebernahmeBuchungHb.AfaKumuliert;
                buchung.AHKUrspruenglich = wg.UebernahmeBuchungHb.KontoBetrag;
                buchung.AHKAbzugsbetrag = wg.UebernahmeBuchungHb.IabMinderungAhk;
                buchung.Buchungsdatum = wg.UebernahmeBuchungHb.Datum;
                buchung.Erfassungsnummer = (int)wg.UebernahmeBuchungHb.Erfassungsnummer;
                buchung.Buchungsherkunft = wg.UebernahmeBuchungHb.BuchungsArt;
                buchung.BuchwertAktuell = wg.UebernahmeBuchungHb.Restbuchwert;
                buchung.Gesamtleistung = wg.UebernahmeBuchungHb.Gesamtleistung;
                buchung.Restleistung = wg.UebernahmeBuchungHb.Restleistung;
                buchung.Wirtschaftsgut = wg;
                buchung.ZeitraumNummer = (int)wg.UebernahmeBuchungHb.ZrNr;
                buchung.MonateRestnutzung = wg.UebernahmeBuchungHb.Restnutzungsdauer;
                buchung.SAfaKum = wg.UebernahmeBuchungHb.SonderAfaKumuliert;
                buchung.SonderafaGesamt = wg.UebernahmeBuchungHb.SonderAfaGesamt;
                buchung.SonderafaRest = wg.UebernahmeBuchungHb.SonderAfaRest;
                buchung.SonderafaStichtag = wg.UebernahmeBuchungHb.SonderAfaStichtag;
                buchung.SonderafaGebucht = wg.UebernahmeBuchungHb.SonderAfaKumuliert;
                manager.InsertNew(buchung);
            }
        }

        /// <summary>
        /// Takeover for income-tax assets, on the tax side only. The record is built from the
        /// asset's current ledger posting, not from an Uebernahme posting. Opening and current book
        /// value are the posted amount minus cumulative depreciation, and the period is the
        /// assessment year of the mandant's current AfA period. The record is written when a loaded
        /// EStG calculation exists or the asset is flagged as taken over without validity. Errors
        /// are shown and swallowed.
        /// </summary>
        private static void BuchenUebernahmeESt(ManagerPool pool, AfaWirtschaftsgut wg, ref AfaArtGueltigkeit gueltigkeit)
        {
            if (wg.AktuelleAfaArtSb != null)
            {
                // The caller's validity is replaced through ref and can become null when no range
                // covers the acquisition date. The condition below then depends on
                // UebernahmeOhneGueltigkeitSb alone.
                gueltigkeit = GetGueltigkeit(wg);
                // Without a validity and with UebernahmeOhneGueltigkeitSb set, no calculation kind
                // is taken over. A failure is shown and swallowed.
                if ((gueltigkeit != null && gueltigkeit.BerechnungEStG != null && gueltigkeit.BerechnungEStG.Id > 0) || wg.UebernahmeOhneGueltigkeitSb)
                {
                    try 
                    {
                        var fibuManager = pool.GetManager<AfaBuchungEStGManager>();
                        // The booking kind and the amount come from the asset's current ledger
                        // posting, so the asset must carry one when this path runs.
                        var buchung = new AfaBuchungEStG
                        {
                            AfaBuchungsart = wg.AktuelleFibuBuchung.AfaWgBuchungsart,
                            AHK = wg.AktuelleFibuBuchung.Betrag
                        };
                        // Example: Betrag 12000 and AfaKumuliert 4500 give RestbuchwertBeginnWj
                        // 7500, which also becomes BuchwertAktuell further down.
                        buchung.RestbuchwertBeginnWj = buchung.AHK - wg.AktuelleFibuBuchung.AfaKumuliert;
                        // With only the without-validity flag there is no calculation, so
                        // Abschreibungsart stays unset.
                        if (gueltigkeit != null && gueltigkeit.BerechnungEStG != null)
                            buchung.Abschreibungsart = gueltigkeit.BerechnungEStG.Folgejahre;
                        buchung.AfaKum = wg.AktuelleFibuBuchung.AfaKumuliert;
                        buchung.AHKUrspruenglich = wg.AktuelleFibuBuchung.Betrag;
                        buchung.AHKAbzugsbetrag = wg.AktuelleFibuBuchung.IabMinderungAhk;
                        buchung.Buchungsdatum = wg.AktuelleFibuBuchung.Datum;
                        buchung.Buchungsherkunft = wg.AktuelleFibuBuchung.BuchungsArt;
                        buchung.BuchwertAktuell = buchung.RestbuchwertBeginnWj;
                        buchung.Wirtschaftsgut = wg;
                        // The record carries the assessment year as ZeitraumEst. Unlike the other
                        // takeover paths, no entry number or ZeitraumNummer is set here.
                        buchung.ZeitraumEst = wg.StammMandant.AktuellerAfaZeitraum.Veranlagungsjahr;
                        buchung.MonateRestnutzung = wg.AktuelleFibuBuchung.Restnutzungsdauer;
                        fibuManager.InsertNew(buchung);
                    }
                    catch (Exception ex)
                    {
                        // As on the tax side of the general takeover, the failure is only shown
                        // and the caller continues.
                        ExceptionHandler.Show(ex);
                    }
                }
            }

        }

        /// <summary>
        /// Bucht die Abschreibung
        /// </summary>
        /// <param name="con">Aktuelle MandantDB</param>
        /// <param name="laufwerk">Aktuelle Laufwerk</param>
        /// <param name="wg">Wirtschaftsgut</param>
        public static void BuchenUebernahme(VallaliaDbConnection con, string laufwerk, AfaWirtschaftsgut wg)
        {
            // Convenience overload: checks its arguments, wraps the given connection in a pool for
            // the duration of the call, and hands off to the pool-based overload.
            if (con == null) throw new ArgumentNullException("con");
            if (string.IsNullOrEmpty(laufwerk)) throw new ArgumentNullException("laufwerk");
            if (wg == null) throw new ArgumentNullException("wg");

            using (var pool = new ManagerPool(laufwerk, con))
            {
                BuchenUebernahme(pool, wg);
            }
        }

        /// <summary>
        /// diese Methode berechnet die Abschreibungsbeträge für eStG 
        /// </summary>
        /// <param name="afaMandant">AfA-Mandant</param>
        /// <param name="wg">Wirtschaftsgut</param>
        /// <param name="mitPrognose">enthält die Zeilen mit der Prognose der AfA</param>
        /// <param name="monatsberechnung">führt die Abschreibung anteilig zum Monat durch</param>
        /// <returns>Liste mit Abschreibungen</returns>
        public static List<AfaAbschreibungsZeileEStG> GetAfaEstG(AfaMandant afaMandant, AfaWirtschaftsgut wg, bool mitPrognose, bool monatsberechnung)
        {
            // Short form that leaves out GWG pool postings outside the pool's processing year by
            // passing false for showAllGwg2Buchungen.
            return GetAfaEstG(afaMandant, wg, mitPrognose, monatsberechnung, false);
        }

        /// <summary>
        /// diese Methode berechnet die Abschreibungsbeträge für eStG 
        /// </summary>
        /// <param name="afaMandant">AfA-Mandant</param>
        /// <param name="wg">Wirtschaftsgut</param>
        /// <param name="mitPrognose">enthält die Zeilen mit der Prognose der AfA</param>
        /// <param name="monatsberechnung">führt die Abschreibung anteilig zum Monat durch</param>
        /// <param name="showAllGwg2Buchungen">zeigt auch Buchungen unabhängig vom Pool-Bearbeitung-Jahr</param>
        /// <returns>Liste mit Abschreibungen</returns>
        public static List<AfaAbschreibungsZeileEStG> GetAfaEstG(AfaMandant afaMandant, AfaWirtschaftsgut wg, bool mitPrognose, bool monatsberechnung, bool showAllGwg2Buchungen)
        {

            // Returns the tax depreciation rows of one asset. If a validity covers the acquisition
            // date and the asset is not a takeover without validity, the rows come from the
            // asset's SB cache or from a fresh calculation that then fills the cache. Otherwise,
            // if an SB acquisition posting exists, each stored SB posting becomes one row. With
            // neither, the list stays empty.
            var afaZeilen = new List<AfaAbschreibungsZeileEStG>();
            var fibu = new AfaAccessFibuBuchung();
            // gueltigkeitHb receives the SB validity from GetGueltigkeit below, and both of its
            // calculations go into the Abschreibung.
            var gueltigkeitHb = new AfaArtGueltigkeit();
            // No special validity is looked up here; the BerechnungEStG of this default object is
            // passed as the special calculation.
            var gueltigkeitHbSonder = new AfaArtGueltigkeit();
            if (wg.AktuelleAfaArtSb != null)
            {
                gueltigkeitHb = GetGueltigkeit(wg);
            }
            // The check uses the validity's own Id, not the calculation's Id as the posting paths
            // do.
            if (gueltigkeitHb != null && gueltigkeitHb.Id > 0 && !wg.UebernahmeOhneGueltigkeitSb)
            {
                var abschreibung = new Abschreibung(afaMandant, wg, gueltigkeitHb.BerechnungEStG,
                                                          gueltigkeitHb.BerechnungHGB, gueltigkeitHbSonder.BerechnungEStG,
                                                          fibu, null);
                // The month mode is set on the cache before Count is read. A cache hit returns the
                // stored list unchanged, so mitPrognose and showAllGwg2Buchungen of this call do
                // not affect that result.
                wg.BerechnungSbCache.IsMonatsberechnung = monatsberechnung;
                if (wg.BerechnungSbCache.Count > 0)
                {
                    return wg.BerechnungSbCache.Liste;
                }
                // Only a cache miss runs the calculation. The rows are then stored in the cache,
                // so later calls for the same asset return them directly.
                afaZeilen = abschreibung.GetSBAfa(mitPrognose, monatsberechnung, showAllGwg2Buchungen);
                wg.BerechnungSbCache.AddRange(afaZeilen);
            }
            else if (wg.AnschaffungsbuchungSb.Id > 0)
            {
                afaZeilen = new List<AfaAbschreibungsZeileEStG>();
                foreach (var afaBuchungEStG in wg.BuchungSbCollection)
                {
                    afaZeilen.Add(new AfaAbschreibungsZeileEStG(afaBuchungEStG, wg));
                }
            }

            // A null calculation result is turned into an empty list, so callers never receive
            // null from this method.
            return afaZeilen ?? new List<AfaAbschreibungsZeileEStG>();
        }

        /// <summary>
        /// Methode berechnet Abschreibungsbeträge für ParentWirtschaftsgut
        /// </summary>
        /// <param name="afaMandant">AfaMandant</param>
        /// <param name="wg">ParentWirtschaftsgut</param>
        /// <param name="mitPrognose">Anzeige mit Prognosedaten</param>
        /// <param name="nurPrognose">nur Anzeigen der Prognosedaten</param>
        /// <param name="monatsberechnung">monatsberechnung</param>
        /// <param name="reloadBuchungen">Buchungen neu laden</param>
        /// <returns>AfaAbschreibungsZeileEStGCollektion</returns>
        public static AfaAbschreibungsZeileEStGCollection GetAfaParentWgEstG(AfaMandant afaMandant,
            AfaWirtschaftsgut wg, bool mitPrognose, bool nurPrognose, bool monatsberechnung, bool reloadBuchungen)
        {
            // Uses a fresh pool on the central drive from Winmenue and disposes it once the rows
            // are built.
            using (var pool = new ManagerPool(Winmenue.ZentralesLaufwerk))
            {
                return GetAfaParentWgEstG(pool, afaMandant, wg, mitPrognose, nurPrognose, monatsberechnung, reloadBuchungen);
            }
        }

        /// <summary>
        /// Methode berechnet Abschreibungsbeträge für ParentWirtschaftsgut
        /// </summary>
        /// <param name="pool">MainManager</param>
        /// <param name="afaMandant">AfaMandant</param>
        /// <param name="wg">ParentWirtschaftsgut</param>
        /// <param name="mitPrognose">Anzeige mit Prognosedaten</param>
        /// <param name="nurPrognose">nur Anzeigen der Prognosedaten</param>
        /// <param name="monatsberechnung">monatsberechnung</param>
        /// <param name="reloadBuchungen">Buchungen neu laden</param>
        /// <returns>AfaAbschreibungsZeileEStGCollektion</returns>
        public static AfaAbschreibungsZeileEStGCollection GetAfaParentWgEstG(ManagerPool pool, AfaMandant afaMandant,
            AfaWirtschaftsgut wg, bool mitPrognose, bool nurPrognose, bool monatsberechnung, bool reloadBuchungen)
        {
            // Builds the tax rows of a parent asset by calculating every inner asset and merging
            // its rows through AddVerdichtetWgBuchung. For Methode1 pools the children's postings
            // can first be reloaded by ChildWgId. No cache is used here, and each inner
            // calculation runs with showAllGwg2Buchungen set to false.
            var fibu = new AfaAccessFibuBuchung();
            var gueltigkeitHb = new AfaArtGueltigkeit();
            var gueltigkeitSb = new AfaArtGueltigkeit();
            var gueltigheitSbSonder = new AfaArtGueltigkeit();
            var parentAfa = new AfaAbschreibungsZeileEStGCollection();

            // Reloading happens only for Methode1 pools with at least one child, and only when the
            // caller asks for it. Other pools use the postings already present on the asset.
            if (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1 && reloadBuchungen && wg.ChildsCount > 0)
            {
                var afaManager = pool.GetManager<AfaAfaBuchungEstManager>();
                wg.RefreshAfaBuchungenSb(afaManager.LoadBuchungen<AfaBuchungEStG>(wg.ChildWgId));
            }

            foreach (var innerWg in wg.Wirtschaftsgueter)
            {
                if (innerWg.AktuelleAfaArtSb != null)
                {
                    // A missing validity keeps the previous value through ??, so an inner asset
                    // without a matching range is calculated with the previous inner asset's
                    // validity, or with the empty default for the first one. Example: for inner
                    // assets A (validity found) and B (none found), both use A's validity.
                    gueltigkeitSb = GetGueltigkeit(innerWg) ?? gueltigkeitSb;
                }
                if (innerWg.AktuelleAfaArtHb != null)
                {
                    // The commercial validity is carried over between inner assets in the same
                    // way.
                    gueltigkeitHb = GetGueltigkeitHB(innerWg) ?? gueltigkeitHb;
                }
                // Every inner asset gets its own Abschreibung, sharing one empty ledger posting
                // object and no tax key.
                var abschreibung = new Abschreibung(afaMandant, innerWg, gueltigkeitSb.BerechnungEStG,
                                                          gueltigkeitHb.BerechnungHGB, gueltigheitSbSonder.BerechnungEStG,
                                                          fibu, null);
                // Each inner calculation uses the prognosis and month mode as given.
                var afaResult = abschreibung.GetSBAfa(mitPrognose, monatsberechnung, false);
                if (afaResult != null && afaResult.Count > 0)
                {
                    foreach (var afaBuchung in afaResult)
                    {
                        // Each row of the inner asset is handed to AddVerdichtetWgBuchung, which
                        // builds the parent's collection from the rows of all inner assets.
                        parentAfa.AddVerdichtetWgBuchung(afaBuchung);
                    }
                }
            }

            return parentAfa;
        }

        /// <summary>
        /// Methode berechnet Abschreibungsbeträge für ParentWirtschaftsgut
        /// </summary>
        /// <param name="afaMandant">AfaMandant</param>
        /// <param name="wg">ParentWirtschaftsgut</param>
        /// <param name="mitPrognose">Anzeige mit Prognosedaten</param>
        /// <param name="nurPrognose">nur Anzeigen der Prognosedaten</param>
        /// <param name="monatsberechnung">monatsberechnung</param>
        /// <param name="reloadBuchungen">Buchungen neu laden</param>
        /// <returns>AfaAbschreibungsZeileEStGCollektion</returns>
        public static AfaAbschreibungsZeileCollection GetAfaParentWgHB(AfaMandant afaMandant, AfaWirtschaftsgut wg, bool mitPrognose, bool nurPrognose, bool monatsberechnung, bool reloadBuchungen)
        {
            // Both arguments are checked before a pool is opened on the central drive; the pool is
            // disposed once the rows are built.
            if (afaMandant == null) throw new ArgumentNullException("afaMandant");
            if (wg == null) throw new ArgumentNullException("wg");

            using (var pool = new ManagerPool(Winmenue.ZentralesLaufwerk))
            {
                return GetAfaParentWgHB(pool, afaMandant, wg, mitPrognose, nurPrognose, monatsberechnung, reloadBuchungen);
            }
        }

        /// <summary>
        /// Methode berechnet Abschreibungsbeträge für ParentWirtschaftsgut
        /// </summary>
        /// <param name="pool">MainManager</param>
        /// <param name="afaMandant">AfaMandant</param>
        /// <param name="wg">ParentWirtschaftsgut</param>
        /// <param name="mitPrognose">Anzeige mit Prognosedaten</param>
        /// <param name="nurPrognose">nur Anzeigen der Prognosedaten</param>
        /// <param name="monatsberechnung">monatsberechnung</param>
        /// <param name="reloadChildBuchungen">Buchungen neu laden</param>
        /// <returns>AfaAbschreibungsZeileEStGCollektion</returns>
        public static AfaAbschreibungsZeileCollection GetAfaParentWgHB(ManagerPool pool, AfaMandant afaMandant,
            AfaWirtschaftsgut wg, bool mitPrognose, bool nurPrognose, bool monatsberechnung, bool reloadChildBuchungen)
        {
            // Commercial counterpart of GetAfaParentWgEstG. It optionally reloads child HB
            // postings for Methode1 pools, then calculates each inner asset that has an HB kind
            // and merges its rows into one collection. Unlike the tax variant, each inner asset
            // uses its own HB validity, with no carry-over from the previous one.
            if (afaMandant == null) throw new ArgumentNullException("afaMandant");
            if (wg == null) throw new ArgumentNullException("wg");

            var abschreibungsZeilen = new List<AfaAbschreibungsZeile>();
            var fibu = new AfaAccessFibuBuchung();
            var parentAfa = new AfaAbschreibungsZeileCollection();

            if (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1 && reloadChildBuchungen && wg.ChildsCount > 0)
            {
                var afaManager = pool.GetManager<AfaAfaBuchungManager>();
                // Child postings are loaded by ChildWgId through the HB booking manager and
                // replace the asset's HB postings before any inner calculation.
                wg.RefreshAfaBuchungenHb(afaManager.LoadBuchungen<AfaBuchung>(wg.ChildWgId));
            }

            // hier koennen auch HGB und SB differenzen auftreten, Korrekturbuchung außer acht gelassen
            // Korrekturbuchung nun mit berücksichtigt. Innere Wirtschaftsgüter haben ggf. eigene Korrekturbuchung
            foreach (var innerWg in wg.Wirtschaftsgueter)
            {
                if (abschreibungsZeilen != null)
                {
                    // The list from the previous inner asset is emptied before the next one is
                    // processed.
                    abschreibungsZeilen.Clear();
                    if (innerWg.AktuelleAfaArtHb != null)
                    {
                        // The HB validity is looked up by the inner asset's own acquisition date,
                        // and both of its calculations go into the Abschreibung.
                        var gueltigkeitHb = GetGueltigkeitHB(innerWg);
                        var abschreibung = new Abschreibung(afaMandant, innerWg, gueltigkeitHb.BerechnungEStG,
                                                            gueltigkeitHb.BerechnungHGB, null, fibu, null);
                        // No cache is involved; every call recalculates the commercial rows of
                        // each inner asset.
                        abschreibungsZeilen = abschreibung.GetHBAfa(mitPrognose, monatsberechnung);
                        if (abschreibungsZeilen != null)
                        {
                            if (abschreibungsZeilen.Count > 0)
                            {
                                foreach (var afaBuchung in abschreibungsZeilen)
                                {
                                    parentAfa.AddVerdichtetWgBuchung(afaBuchung);
                                }
                            }
                        }
                    }
                }
            }

            return parentAfa;
        }

        /// <summary>
        /// diese Methode berechnet die Abschreibungsbeträge für Handelsbilanz 
        /// </summary>
        /// <param name="afaMandant">AfA-Mandant</param>
        /// <param name="wg">Wirtschaftsgut</param>
        /// <param name="mitPrognose">enthält die Zeilen mit der Prognose der AfA</param>
        /// <param name="monatsberechnung">führt die Abschreibung anteilig zum Monat durch</param>
        /// <returns>AfA-Berechnung HB</returns>
        public static List<AfaAbschreibungsZeile> GetAfaHandelsbilanz(AfaMandant afaMandant, AfaWirtschaftsgut wg, bool mitPrognose, bool monatsberechnung)
        {

            // Returns the commercial depreciation rows of one asset, following the pattern of
            // GetAfaEstG. Cached or freshly calculated rows are returned when a validity applies
            // and the asset is not a takeover without HB validity. Otherwise one row per stored HB
            // posting is returned when an HB acquisition posting exists. The validity is looked up
            // first for any asset, since GetGueltigkeitHB returns null when there is no HB kind.
            var gueltigkeitHb = GetGueltigkeitHB(wg);
            var afaZeilen = new List<AfaAbschreibungsZeile>();
            var fibu = new AfaAccessFibuBuchung();
            if (!wg.UebernahmeOhneGueltigkeitHb && gueltigkeitHb != null && gueltigkeitHb.Id > 0)
            {
                var abschreibung = new Abschreibung(afaMandant, wg, gueltigkeitHb.BerechnungEStG, gueltigkeitHb.BerechnungHGB, null,
                                                          fibu, null);
                // As in the tax variant, the month mode is set before Count is read, and a cache
                // hit returns the stored list regardless of mitPrognose.
                wg.BerechnungHbCache.IsMonatsberechnung = monatsberechnung;
                if (wg.BerechnungHbCache.Count > 0)
                {
                    return wg.BerechnungHbCache.Liste;
                }
                afaZeilen = abschreibung.GetHBAfa(mitPrognose, monatsberechnung);
                wg.BerechnungHbCache.AddRange(afaZeilen);
            }
            else if (wg.AnschaffungsbuchungHb.Id > 0)
            {
                afaZeilen = new List<AfaAbschreibungsZeile>();
                foreach (var afaBuchung in wg.BuchungHbCollection)
                {
                    afaZeilen.Add(new AfaAbschreibungsZeile(afaBuchung, wg));
                }
            }

            return afaZeilen ?? new List<AfaAbschreibungsZeile>();
        }


        /// <summary>
        /// calculates handelsbilanz ignoring buchungen passed in parameter excludingBuchungen
        /// </summary>
        /// <param name="afaMandant">AfaMandant</param>
        /// <param name="wg">Wirtschaftsgut</param>
        /// <param name="excludingBuchungen">the buchungen to be excluded from calculation</param>
        /// <returns></returns>
        public static List<AfaAbschreibungsZeile> GetAfaHandelsbilanzExcludingBuchungen(AfaMandant afaMandant, AfaWirtschaftsgut wg, List<AfaBuchung> excludingBuchungen)
        {

            // Recalculates the commercial rows while leaving out the given postings. Nothing is
            // read from or written to the cache, and there is no fallback to stored postings, so a
            // takeover without validity or a missing validity yields an empty list.
            var gueltigkeitHb = GetGueltigkeitHB(wg);
            var afaZeilen = new List<AfaAbschreibungsZeile>();
            var fibu = new AfaAccessFibuBuchung();
            if (!wg.UebernahmeOhneGueltigkeitHb && gueltigkeitHb != null && gueltigkeitHb.Id > 0)
            {
                var abschreibung = new Abschreibung(afaMandant, wg, gueltigkeitHb.BerechnungEStG, gueltigkeitHb.BerechnungHGB, null,
                    fibu, null);
                afaZeilen = abschreibung.GetHBAfaExcludingBuchungen(excludingBuchungen);
            }
            return afaZeilen ?? new List<AfaAbschreibungsZeile>();
        }

        /// <summary>
        /// calculates sb/estg ignoring buchungen passed in parameter excludingBuchungen
        /// </summary>
        /// <param name="afaMandant">AfaMandant</param>
        /// <param name="wg">Wirtschaftsgut</param>
        /// <param name="excludingBuchungen">the buchungen to be excluded from calculation</param>
        /// <returns></returns>
        public static List<AfaAbschreibungsZeileEStG> GetAfaEstgExcludingBuchungen(AfaMandant afaMandant, AfaWirtschaftsgut wg, List<AfaBuchungEStG> excludingBuchungen)
        {

            // Tax counterpart of the excluding variant, using the SB validity. Its result also
            // bypasses the SB cache.
            var gueltigkeitSb = GetGueltigkeit(wg);
            var afaZeilen = new List<AfaAbschreibungsZeileEStG>();
            var fibu = new AfaAccessFibuBuchung();
            if (!wg.UebernahmeOhneGueltigkeitSb && gueltigkeitSb != null && gueltigkeitSb.Id > 0)
            {
                // Both calculations of the SB validity go into the Abschreibung, with no special
                // calculation.
                var abschreibung = new Abschreibung(afaMandant, wg, gueltigkeitSb.BerechnungEStG, gueltigkeitSb.BerechnungHGB, null,
                                                          fibu, null);
                afaZeilen = abschreibung.GetSBAfaExcludingBuchungen(excludingBuchungen);
            }

            return afaZeilen ?? new List<AfaAbschreibungsZeileEStG>();
        }

        /// <summary>
        /// Prüft das der aktuelle Wirtschaftsgut AfaArt vollständig geladen ist
        /// </summary>
        /// <param name="wg">aktuelles Wirtschaftsgut</param>
        /// <param name="laufwerk">aktuelles lokales Laufwerk</param>
        /// <param name="con">DB Connection</param>
        public static void CheckCompeteLoadedWgAfaArt(Wirtschaftsgut wg, string laufwerk, VallaliaDbConnection con)
        {
            // The arguments are checked, and a pool is opened on the given connection only for the
            // loading step.
            if (wg == null) throw new ArgumentNullException("wg");
            if (string.IsNullOrEmpty(laufwerk)) throw new ArgumentNullException("laufwerk");
            if (con == null) throw new ArgumentNullException("con");

            using (var pool = new ManagerPool(laufwerk, con))
            {
                CheckCompeteLoadedWgAfaArt(wg, pool);
            }
        }

        /// <summary>
        /// Prüft das der aktuelle Wirtschaftsgut AfaArt vollständig geladen ist
        /// </summary>
        /// <param name="wg">aktuelles Wirtschaftsgut</param>
        /// <param name="pool">MainManager der Basis DB</param>
        public static void CheckCompeteLoadedWgAfaArt(Wirtschaftsgut wg, ManagerPool pool)
        {
            // Bereich AfA-Art EStG
            // steht im WG nichts drin ==> AfaArt prüfen und hinzufügen
            if (wg.AfaArtId > 0)
            {
                // Makes sure the asset's three depreciation kinds (EStG, special, HGB), their
                // validities, each validity's calculations and their cycles are loaded. A section
                // runs only when its Id is above zero. Each section has three cases: kind not
                // loaded; kind loaded but validities missing; kind and validities loaded. In the
                // last case only calculations or cycles whose loaded flag is false are fetched, so
                // a fully loaded asset causes no further loading.
                if (wg.AfaArt == null)
                {
                    var wgManager = pool.GetManager<WirtschaftsgutManager>();
                    var afaArtManager = pool.GetManager<AfaArtManager>();
                    var gueltigkeitenManager = pool.GetManager<AfaArtGueltigkeitManager>();
                    var eStgManager = pool.GetManager<AfaBerechnungEStGManager>();
                    var hGbManager = pool.GetManager<AfaBerechnungHGBManager>();


                    // The kind is loaded onto the asset first and then its validities. The null
                    // test below guards the loop in case loading left the kind unset.
                    wgManager.LoadAfaArt(wg);
                    afaArtManager.LoadGueltigkeiten(wg.AfaArt);

                    if (wg.AfaArt != null && wg.AfaArt.Gueltigkeiten.Count > 0)
                    {
                        foreach (var item in wg.AfaArt.Gueltigkeiten)
                        {
                            // For each validity the EStG calculation is loaded before its cycles
                            // and the HGB calculation before its cycles. Cycles are loaded only
                            // onto a calculation that exists.
                            gueltigkeitenManager.LoadBerechnungEStG(item.Eigenschaft);
                            if (item.Eigenschaft.BerechnungEStG != null)
                            {
                                eStgManager.LoadZyklen(item.Eigenschaft.BerechnungEStG);
                            }
                            gueltigkeitenManager.LoadBerechnungHGB(item.Eigenschaft);
                            if (item.Eigenschaft.BerechnungHGB != null)
                            {
                                hGbManager.LoadZyklen(item.Eigenschaft.BerechnungHGB);
                            }
                        }
                    }
                }
                // steht im WG etwas drin ==> AfaArt prüfen
                else if (!wg.AfaArt.GueltigkeitenLoaded)
                {
                    // AfaArt nachladen
                    var afaArtManager = pool.GetManager<AfaArtManager>();
                    // Kind present but validities missing: the validities are loaded, then every
                    // calculation and cycle list, as in the first case.
                    var gueltigkeitenManager = pool.GetManager<AfaArtGueltigkeitManager>();
                    var eStgManager = pool.GetManager<AfaBerechnungEStGManager>();
                    var hGbManager = pool.GetManager<AfaBerechnungHGBManager>();

                    afaArtManager.LoadGueltigkeiten(wg.AfaArt);
                    if (wg.AfaArt.Gueltigkeiten.Count > 0)
                    {
                        foreach (var item in wg.AfaArt.Gueltigkeiten)
                        {
                            gueltigkeitenManager.LoadBerechnungEStG(item.Eigenschaft);
                            if (item.Eigenschaft.BerechnungEStG != null)
                            {
                                eStgManager.LoadZyklen(item.Eigenschaft.BerechnungEStG);
                            }
                            gueltigkeitenManager.LoadBerechnungHGB(item.Eigenschaft);
                            if (item.Eigenschaft.BerechnungHGB != null)
                            {
                                hGbManager.LoadZyklen(item.Eigenschaft.BerechnungHGB);
                            }
                        }
                    }
                }
                // AfaArt ist vollständig!
                else
                {
                    // AfaArtGueltigkeit prüfen
                    var gueltigkeitenManager = pool.GetManager<AfaArtGueltigkeitManager>();
                    // Kind and validities are complete, so each validity is inspected on its own.
                    // A missing calculation is loaded together with its cycles; when the
                    // calculation is loaded but its ZyklenLoaded flag is false, only the cycles
                    // are loaded.
                    foreach (var item in wg.AfaArt.Gueltigkeiten)
                    {
                        if (!item.Eigenschaft.BerechnungEStGLoaded)
                        {
                            var eStgManager = pool.GetManager<AfaBerechnungEStGManager>();
                            gueltigkeitenManager.LoadBerechnungEStG(item.Eigenschaft);
                            if (item.Eigenschaft.BerechnungEStG != null)
                            {
                                eStgManager.LoadZyklen(item.Eigenschaft.BerechnungEStG);
                            }
                        }
                        else
                        {
                            // BerechnungEStG vorhanden aber ZyklenLoaded prüfen?
                            if (item.Eigenschaft.BerechnungEStG != null && !item.Eigenschaft.BerechnungEStG.ZyklenLoaded)
                            {
                                var eStgManager = pool.GetManager<AfaBerechnungEStGManager>();
                                eStgManager.LoadZyklen(item.Eigenschaft.BerechnungEStG);

                            }
                        }
                        // The HGB calculation of the validity follows the same rule as the EStG
                        // one above.
                        if (!item.Eigenschaft.BerechnungHGBLoaded)
                        {
                            var hGbManager = pool.GetManager<AfaBerechnungHGBManager>();
                            gueltigkeitenManager.LoadBerechnungHGB(item.Eigenschaft);
                            if (item.Eigenschaft.BerechnungHGB != null)
                            {
                                hGbManager.LoadZyklen(item.Eigenschaft.BerechnungHGB);
                            }
                        }
                        else
                        {
                            // BerechnungEStG vorhanden aber ZyklenLoaded prüfen?
                            if (item.Eigenschaft.BerechnungHGB != null && !item.Eigenschaft.BerechnungHGB.ZyklenLoaded)
                            {
                                var hGbManager = pool.GetManager<AfaBerechnungHGBManager>();
                                hGbManager.LoadZyklen(item.Eigenschaft.BerechnungHGB);

                            }
                        }
                    }

                }
            }
            // Bereich AfA-Art EStG Sonder
            // steht im WG nichts drin ==> AfaArt prüfen und hinzufügen
            if (wg.AfaArtSonderId > 0)
            {
                // Special-depreciation section. When the kind is not loaded yet, only the EStG
                // calculations of its validities and their cycles are loaded.
                if (wg.AfaArtSonder == null)
                {
                    // Wenn wir hier einen Fehler erhalten .. vorher prüfen ob wg.AfaArtSonderId größer 0 denn ist
                    // wenn wg.AfaArt zwar gefüllt ist, aber wg.AfaArtId = 0 ist, dann versucht System das Sonder-AfA zu laden
                    var wgManager = pool.GetManager<WirtschaftsgutManager>();
                    var afaArtManager = pool.GetManager<AfaArtManager>();
                    var gueltigkeitenManager = pool.GetManager<AfaArtGueltigkeitManager>();

                    var eStgManager = pool.GetManager<AfaBerechnungEStGManager>();

                    // LoadAfaArtSonder fills the special kind; the loop below runs only when the
                    // kind is set and has validities.
                    wgManager.LoadAfaArtSonder(wg);
                    afaArtManager.LoadGueltigkeiten(wg.AfaArtSonder);

                    if (wg.AfaArtSonder != null && wg.AfaArtSonder.Gueltigkeiten.Count > 0)
                    {
                        foreach (var item in wg.AfaArtSonder.Gueltigkeiten)
                        {
                            gueltigkeitenManager.LoadBerechnungEStG(item.Eigenschaft);
                            if (item.Eigenschaft.BerechnungEStG != null)
                                eStgManager.LoadZyklen(item.Eigenschaft.BerechnungEStG);
                        }
                    }
                }
                // steht im WG etwas drin ==> AfaArt prüfen
                else if (!wg.AfaArtSonder.GueltigkeitenLoaded)
                {
                    // AfaArt nachladen
                    var afaArtManager = pool.GetManager<AfaArtManager>();
                    // Kind present but validities missing: both EStG and HGB calculations with
                    // their cycles are loaded for each validity.
                    var gueltigkeitenManager = pool.GetManager<AfaArtGueltigkeitManager>();
                    var eStgManager = pool.GetManager<AfaBerechnungEStGManager>();
                    var hGbManager = pool.GetManager<AfaBerechnungHGBManager>();
                    afaArtManager.LoadGueltigkeiten(wg.AfaArtSonder);

                    if (wg.AfaArtSonder.Gueltigkeiten.Count > 0)
                    {
                        foreach (var item in wg.AfaArtSonder.Gueltigkeiten)
                        {
                            gueltigkeitenManager.LoadBerechnungEStG(item.Eigenschaft);
                            if (item.Eigenschaft.BerechnungEStG != null)
                                eStgManager.LoadZyklen(item.Eigenschaft.BerechnungEStG);
                            gueltigkeitenManager.LoadBerechnungHGB(item.Eigenschaft);
                            if (item.Eigenschaft.BerechnungHGB != null)
                                hGbManager.LoadZyklen(item.Eigenschaft.BerechnungHGB);
                        }
                    }
                }
                // AfaArt ist vollständig!
                else
                {
                    // AfaArtGueltigkeit prüfen
                    var gueltigkeitenManager = pool.GetManager<AfaArtGueltigkeitManager>();

                    // Validities complete: only missing EStG calculations or their cycles are
                    // loaded.
                    foreach (var item in wg.AfaArtSonder.Gueltigkeiten)
                    {
                        if (!item.Eigenschaft.BerechnungEStGLoaded)
                        {
                            var eStgManager = pool.GetManager<AfaBerechnungEStGManager>();
                            gueltigkeitenManager.LoadBerechnungEStG(item.Eigenschaft);

                            if (item.Eigenschaft.BerechnungEStG != null)
                                eStgManager.LoadZyklen(item.Eigenschaft.BerechnungEStG);
                        }
                        else
                        {
                            // BerechnungEStG vorhanden aber ZyklenLoaded prüfen?
                            if (item.Eigenschaft.BerechnungEStG != null && !item.Eigenschaft.BerechnungEStG.ZyklenLoaded)
                            {
                                var eStgManager = pool.GetManager<AfaBerechnungEStGManager>();
                                eStgManager.LoadZyklen(item.Eigenschaft.BerechnungEStG);
                            }
                        }
                    }
                }
            }
            // Bereich AfA-Art HGB
            // steht im WG nichts drin ==> AfaArt prüfen und hinzufügen
            if (wg.AfaArtHGBId > 0)
            {
                // HGB section, with the same three cases as the EStG section. Both calculation
                // types and their cycles are loaded for each validity of the HGB kind.
                if (wg.AfaArtHGB == null)
                {
                    // Wenn wir hier einen Fehler erhalten .. vorher prüfen ob wg.AfaArtSonderId größer 0 denn ist
                    // wenn wg.AfaArt zwar gefüllt ist, aber wg.AfaArtId = 0 ist, dann versucht System das Sonder-AfA zu laden
                    var wgManager = pool.GetManager<WirtschaftsgutManager>();
                    var afaArtManager = pool.GetManager<AfaArtManager>();
                    var gueltigkeitenManager = pool.GetManager<AfaArtGueltigkeitManager>();
                    var eStgManager = pool.GetManager<AfaBerechnungEStGManager>();
                    var hGbManager = pool.GetManager<AfaBerechnungHGBManager>();

                    // LoadAfaArtHGB fills the HGB kind on the asset, and the validities are loaded
                    // right after it.
                    wgManager.LoadAfaArtHGB(wg);
                    afaArtManager.LoadGueltigkeiten(wg.AfaArtHGB);

                    if (wg.AfaArtHGB != null && wg.AfaArtHGB.Gueltigkeiten.Count > 0)
                    {
                        foreach (var item in wg.AfaArtHGB.Gueltigkeiten)
                        {
                            gueltigkeitenManager.LoadBerechnungEStG(item.Eigenschaft);
                            if (item.Eigenschaft.BerechnungEStG != null)
                            {
                                eStgManager.LoadZyklen(item.Eigenschaft.BerechnungEStG);
                            }
                            gueltigkeitenManager.LoadBerechnungHGB(item.Eigenschaft);
                            if (item.Eigenschaft.BerechnungHGB != null)
                            {
                                hGbManager.LoadZyklen(item.Eigenschaft.BerechnungHGB);
                            }
                        }
                    }
                }
                // steht im WG etwas drin ==> AfaArt prüfen
                else if (!wg.AfaArtHGB.GueltigkeitenLoaded)
                {
                    // AfaArt nachladen
                    var afaArtManager = pool.GetManager<AfaArtManager>();
                    var gueltigkeitenManager = pool.GetManager<AfaArtGueltigkeitManager>();
                    var eStgManager = pool.GetManager<AfaBerechnungEStGManager>();
                    var hGbManager = pool.GetManager<AfaBerechnungHGBManager>();

                    afaArtManager.LoadGueltigkeiten(wg.AfaArtHGB);

                    if (wg.AfaArtHGB.Gueltigkeiten.Count > 0)
                    {
                        foreach (var item in wg.AfaArtHGB.Gueltigkeiten)
                        {
                            gueltigkeitenManager.LoadBerechnungEStG(item.Eigenschaft);
                            if (item.Eigenschaft.BerechnungEStG != null)
                            {
                                eStgManager.LoadZyklen(item.Eigenschaft.BerechnungEStG);
                            }
                            gueltigkeitenManager.LoadBerechnungHGB(item.Eigenschaft);
                            if (item.Eigenschaft.BerechnungHGB != null)
                            {
                                hGbManager.LoadZyklen(item.Eigenschaft.BerechnungHGB);
                            }
                        }
                    }
                }
                // AfaArt ist vollständig!
                else
                {
                    // AfaArtGueltigkeit prüfen
                    var gueltigkeitenManager = pool.GetManager<AfaArtGueltigkeitManager>();
                    // For each validity of the complete HGB kind, a missing EStG or HGB
                    // calculation is loaded with its cycles, or only the missing cycles.
                    foreach (var item in wg.AfaArtHGB.Gueltigkeiten)
                    {
                        if (!item.Eigenschaft.BerechnungEStGLoaded)
                        {
                            var eStgManager = pool.GetManager<AfaBerechnungEStGManager>();
                            gueltigkeitenManager.LoadBerechnungEStG(item.Eigenschaft);
                            if (item.Eigenschaft.BerechnungEStG != null)
                            {
                                eStgManager.LoadZyklen(item.Eigenschaft.BerechnungEStG);
                            }
                        }
                        else
                        {
                            // BerechnungEStG vorhanden aber ZyklenLoaded prüfen?
                            if (item.Eigenschaft.BerechnungEStG != null && !item.Eigenschaft.BerechnungEStG.ZyklenLoaded)
                            {
                                var eStgManager = pool.GetManager<AfaBerechnungEStGManager>();
                                eStgManager.LoadZyklen(item.Eigenschaft.BerechnungEStG);

                            }
                        }
                        if (!item.Eigenschaft.BerechnungHGBLoaded)
                        {
                            var hGbManager = pool.GetManager<AfaBerechnungHGBManager>();
                            gueltigkeitenManager.LoadBerechnungHGB(item.Eigenschaft);
                            if (item.Eigenschaft.BerechnungHGB != null)
                            {
                                hGbManager.LoadZyklen(item.Eigenschaft.BerechnungHGB);
                            }
                        }
                        else
                        {
                            // BerechnungEStG vorhanden aber ZyklenLoaded prüfen?
                            if (item.Eigenschaft.BerechnungHGB != null && !item.Eigenschaft.BerechnungHGB.ZyklenLoaded)
                            {
                                var hGbManager = pool.GetManager<AfaBerechnungHGBManager>();
                                hGbManager.LoadZyklen(item.Eigenschaft.BerechnungHGB);

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recalculates the stored postings of a single asset from a GWG pool, using the asset's
        /// own mandant, current ledger posting, AfA period and acquisition period. Validity
        /// resolution follows the core BuchenAbschreibung, but the Abschreibung updates existing
        /// postings with UpdateAnlagBuchungenSb and UpdateAnlagBuchungen instead of posting new
        /// ones. Tax errors are shown and swallowed; commercial errors are shown and rethrown.
        /// </summary>
        internal static void ExtractSingleGwgPoolWg(ManagerPool pool, AfaWirtschaftsgut wg)
        {
            // Only pool is checked; wg and its current ledger posting are read directly.
            if (pool == null) throw new ArgumentNullException("pool");

            Steuerschluessel sts;
            // Same tax key lookup as in the core posting; a missing key leaves sts null.
            pool.GetManager<SachkontenManager>().CheckLoadSteuerschluessel().TryGetValue(99, out sts);

            // The asset's current ledger posting takes the role of the fibuBuchung parameter of
            // the core posting.
            var fibuBuchung = wg.AktuelleFibuBuchung;
            var gueltigkeitHb = new AfaArtGueltigkeit();
            var gueltigkeitSb = new AfaArtGueltigkeit();
            var gueltigkeitSbSonder = new AfaArtGueltigkeit();

            if (wg.AktuelleAfaArtSb != null)
            {
                // The balance view of that ledger posting decides which sides are resolved, as in
                // the core posting.
                if (fibuBuchung.BuchungHbSb == BetrachtungBilanz.Steuerbilanz || fibuBuchung.BuchungHbSb == BetrachtungBilanz.HandelsSteueBilanz)
                {
                    gueltigkeitSb = GetGueltigkeit(wg);
                    if (wg.AfaArtSonder != null)
                    {
                        gueltigkeitSbSonder = GetGueltigkeitSonder(wg);
                    }
                }
            }
            if (wg.AktuelleAfaArtHb != null)
            {
                if (fibuBuchung.BuchungHbSb == BetrachtungBilanz.Handelsbilanz || fibuBuchung.BuchungHbSb == BetrachtungBilanz.HandelsSteueBilanz)
                {
                    gueltigkeitHb = GetGueltigkeitHB(wg);
                }
            }
            if (gueltigkeitSb != null && gueltigkeitSb.BerechnungEStG != null &&
                gueltigkeitSb.BerechnungEStG.Id > 0)
            {
                try
                {
                    var abschreibungsManager = pool.GetManager<AfaBuchungEStGManager>();
                    var abschreibung = new Abschreibung(wg.StammMandant, wg, gueltigkeitSb.BerechnungEStG,
                                                        (gueltigkeitHb == null ? null : gueltigkeitHb.BerechnungHGB),
                                                        gueltigkeitSbSonder == null ? null : gueltigkeitSbSonder.BerechnungEStG,
                                                        fibuBuchung, sts);
                    // The tax postings are updated for the mandant's current AfA period and the
                    // asset's acquisition period, through the EStG booking manager.
                    abschreibung.UpdateAnlagBuchungenSb(wg, wg.StammMandant.AktuellerAfaZeitraum, wg.Anschaffungszeitraum, abschreibungsManager);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Show(ex);
                }
            }

            if (gueltigkeitHb != null && gueltigkeitHb.BerechnungHGB != null && gueltigkeitHb.BerechnungHGB.Id > 0 && !wg.IsEinkommensteuer)
            {
                try
                {
                    var abschreibungsManager = pool.GetManager<AfaBuchungManager>();
                    // The commercial Abschreibung here receives the tax validity's EStG
                    // calculation and the special calculation. The core posting uses the HB
                    // validity's calculations instead.
                    var abschreibung = new Abschreibung(wg.StammMandant,wg, gueltigkeitSb.BerechnungEStG,
                                                        gueltigkeitHb.BerechnungHGB,
                                                        (gueltigkeitSbSonder == null ? null : gueltigkeitSbSonder.BerechnungEStG),
                                                        fibuBuchung, sts);

                    // The commercial postings are updated through AfaBuchungManager for the same
                    // two periods.
                    abschreibung.UpdateAnlagBuchungen(wg, wg.StammMandant.AktuellerAfaZeitraum, wg.Anschaffungszeitraum,abschreibungsManager);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Show(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Exports direct depreciation to the ledger month by month up to eingabeDatum. For each
        /// month it prepares a booking instance; for each account it posts the depreciation of the
        /// asset list, HB in BilMoG periods and SB otherwise, as one total or one posting per cost
        /// centre. It then posts disposal residual values and manual corrections per asset and
        /// links partial disposals to entry numbers. Finally the last export date is stored. Errors
        /// leave as exceptions, and the result is true when the run finished.
        /// </summary>
        [ReadWriteDbAccess]
        public static bool ExportFibuBuchungenDirekt(string laufwerk, AfaMandant stammMand, AfaWgPositionCollection positionen, DateTime eingabeDatum,
                                               DateTime naechstesDatum, ProgressChangedDelegate progressChanged)
        {
            if (string.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein zentrales Laufwerk angegeben!","laufwerk");
            if (stammMand == null) throw new ArgumentNullException("stammMand");
            if (positionen == null) throw new ArgumentNullException("positionen");

            // The input date is compared with the date part of the period end, so any time on the
            // last day still passes.
            if (eingabeDatum > stammMand.AktuellerAfaZeitraum.Ende.Date)
            {
                throw new Exception("Das Datum der nächsten Übergabe liegt nicht im aktuellen Fibu-Zeitraum!");
            }

            // These two negative values are passed as the percentage argument of the progress
            // callback, named marquee and finished, in place of a real percentage.
            const int marquee = -3;
            const int finished = -2;

            // The wrapper lets the rest of the method report progress without testing
            // progressChanged for null each time.
            ProgressChangedDelegate progress = (string statusText, int percentComplete) =>
                                                   {
                                                       if (progressChanged != null) progressChanged(statusText, percentComplete);
                                                   };

            // The BilMoG flag of the current period decides for the whole run whether commercial
            // (HB) or tax (SB) postings are exported.
            var isBilmog = stammMand.AktuellerAfaZeitraum.IsBilmog;
            progress("Datum geprüft...", marquee);

            // When the input date has reached the next expected date, naechstesDatum is moved. For
            // a short fiscal year whose end month equals its month it becomes the period end;
            // otherwise it becomes the last day of the period's first month. Example: a period
            // starting in February of a leap year gives day 29 of February.
            if (eingabeDatum >= naechstesDatum)
            {
                if (stammMand.AktuellerAfaZeitraum.IsRumpfWirtschaftsgjahr && naechstesDatum.Month == stammMand.AktuellerAfaZeitraum.Ende.Month)
                {
                    naechstesDatum = stammMand.AktuellerAfaZeitraum.Ende;
                }
                else
                {
                    naechstesDatum = new DateTime(stammMand.AktuellerAfaZeitraum.Beginn.Year,
                                                  stammMand.AktuellerAfaZeitraum.Beginn.Month,
                                                  DateTime.DaysInMonth(stammMand.AktuellerAfaZeitraum.Beginn.Year,
                                                                       stammMand.AktuellerAfaZeitraum.Beginn.Month));
                }
            }

            // fehlerNr receives the value of the most recent Buchen call; the partial-disposal
            // handling below stores it as an Erfassungsnummer.
            var fehlerNr = 0;

            // Both maps start null and stay null when the mandant has no cost centres; otherwise
            // they are rebuilt for each account.
            Dictionary<SolmerexKtr, decimal> kostenstellenBetraege = null;
            Dictionary<SolmerexKtr, int> kostenstellenErfNrs = null;

            // The booking instance is passed by ref to BuchenInstanzCreator for each month,
            // together with libinr and liAzfrNr. The finally block disposes whatever instance is
            // held at the end.
            BuchenExtern fibuBuchungen = null;
            short libinr = 0;
            var liAzfrNr = 0;
            try
            {
            using (var pool = new ManagerPool(laufwerk))
            {
                // Two connections to the same client database are opened. conRead is the client
                // connection handed to the per-account helpers, which pass it to
                // BuchenAbschreibung. conMandWrite goes to PruefenArchivUebernahme for account
                // imports.
                using (var conRead = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, stammMand.AfaAccessMandant.MandNummer))
                {
                    using (var conMandWrite = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, stammMand.AfaAccessMandant.MandNummer))
                    {
                        var afaBuchungManager = pool.GetManager<AfaAfaBuchungManager>();
                        var abschreibungManager = pool.GetManager<AfaAfaBuchungEstManager>();
                        var manager = pool.GetManager<AfaAfaBuchErfassungManager>();
                        var managerEstg = pool.GetManager<AfaAfaBuchEStgErfassungManager>();
                        var wgManager = pool.GetManager<AfaWirtschaftsgutManager>();

                        // Without a configured depreciation account the export stops before any
                        // posting is made.
                        var gegenKontoNr = stammMand.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoAfA;
                        if (gegenKontoNr == 0)
                        {
                            throw new Exception(
                                "Bitte legen Sie Konto und Gegenkonto für die direkte Abschreibung im Mandantenstamm/Anlagenbuchhaltung fest");
                        }

                        // Months are taken in the order of AfaMonate, and the loop stops at the
                        // first month ending after the input date. Example: with an input date in
                        // the middle of month three, months one and two are exported.
                        foreach (var afaMonat in stammMand.AktuellerAfaZeitraum.AfaMonate)
                        {
                            if (afaMonat.Ende > eingabeDatum) break;

                            // The ledger period number is derived from the month's end date, and
                            // the booking instance is prepared for that period before any account
                            // of the month is posted.
                            var zrNr = (int)stammMand.ZeitraumCollection.GetZrNrByDate(afaMonat.Ende);
                            BuchenInstanzCreator.CreateBuchenInstanz(pool, ref libinr, ref fibuBuchungen, Buchungsarten.Auto, zrNr, ref liAzfrNr, stammMand);

                            foreach (var k in positionen.Konten)
                            {
                                // korrekturbetrag is reset for each account and handed by ref to
                                // the helper, which overwrites it for each asset it processes.
                                var korrekturbetrag = 0m;

                                progress("Konto buchen", marquee);

                                // A new map is created for each account, so cost-centre totals
                                // never mix amounts of different accounts.
                                if (stammMand.AfaAccessMandant.HasKostenstellen)
                                {
                                    kostenstellenBetraege = new Dictionary<SolmerexKtr, decimal>();
                                }
                                // wgs collects the assets handled for this account. The helper
                                // fills it, and the per-asset disposal pass below reads it.
                                var wgs = new List<AfaWirtschaftsgut>();
                                // fehler is shared by every Buchen call of this account and
                                // receives its messages through ref.
                                var fehler = new string[0];

                                var betrag = 0m;
                                gegenKontoNr = stammMand.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoAfA;

                                // Counter account rule: GWG positions post against KontoGWG, all
                                // others against KontoAfA, and a non-zero KontolfdAfa on the
                                // account's Sachkonto overrides both. Example: a GWG position
                                // whose Sachkonto has KontolfdAfa 4830 uses 4830, not KontoGWG.
                                var wgPos = positionen.FindPosition(k.Kontonummer);
                                if (wgPos != null && wgPos.PositionsTyp == AfaPositionsTyp.GWG)
                                {
                                    gegenKontoNr = stammMand.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoGWG;
                                }
                                else
                                {
                                    gegenKontoNr = stammMand.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoAfA;
                                }
                                if (k.Sachkonto != null)
                                {
                                    if (k.Sachkonto.KontolfdAfa != 0)
                                    {
                                        //wenn das Sachkonto von der AfA-Arten abweicht, wird das Sachkontos genommen.
                                        gegenKontoNr = k.Sachkonto.KontolfdAfa;
                                    }
                                }

                                // Both helpers post each asset's depreciation for the month
                                // through BuchenAbschreibung. They add the amounts either to
                                // betrag or, with cost centres, to kostenstellenBetraege.
                                if (isBilmog)
                                {
                                    SetDirektHandelsbilanz(conRead, positionen, stammMand, afaBuchungManager, wgManager, wgs,
                                                       kostenstellenBetraege, ref korrekturbetrag,
                                                       pool, afaMonat.Ende, k, gegenKontoNr, fibuBuchungen, ref fehler,
                                                       ref betrag, (uint)zrNr);
                                }
                                else
                                {
                                    SetDirektSteuerbilanz(conRead, positionen, stammMand, abschreibungManager, wgManager, wgs,
                                                  kostenstellenBetraege, ref korrekturbetrag,
                                                  pool, afaMonat.Ende, k, gegenKontoNr, fibuBuchungen, ref fehler,
                                                  ref betrag, (uint)zrNr);
                                }

                                progress("Konto buchen", marquee);
                                // Mandants without cost centres get one total posting per account
                                // and month, and a zero total posts nothing. The amount is
                                // formatted with two decimals in the current culture, and the text
                                // carries the month's end date.
                                if (betrag != 0)
                                {
                                    const string steuerschluessel = "99";
                                    var parameter =
                                        new StringBuilder();
                                    parameter.Append("betrag=" + betrag.ToString("0.00"))
                                        .Append(" sh=H")
                                        .Append(" sts=" + steuerschluessel)
                                        .Append(" konto=" +
                                                k.Kontonummer)
                                        .Append(" gegenkonto=" + gegenKontoNr)
                                        .Append(" datum=" + afaMonat.Ende.ToShortDateString())
                                        .Append(" text='" + "AfA " + afaMonat.Ende.ToString("dd.MM.yyyy") + "' KeinSteuerbilanzWert=1 ");
                                    // The returned number is kept in fehlerNr. Any messages land
                                    // in fehler, which is also written to the trace below.
                                    fehlerNr = fibuBuchungen.Buchen(parameter.ToString(), 90, ref fehler);
                                    Trace.TraceInformation("vallalia.anlag Direkte AfA Konto: {0} Betrag: {1} Datum: {2} Fehler: {3}",
                                                    k.Kontonummer,
                                                    betrag.ToString(CultureInfo.InvariantCulture),
                                                    afaMonat.Ende.ToShortDateString(), GetErrorStringFromArray(fehler));
                                }

                                // The entry number of each cost-centre posting is remembered per
                                // SolmerexKtr. Partial disposals of assets with the same cost centre
                                // and cost unit are later linked to it.
                                if (stammMand.AfaAccessMandant.HasKostenstellen)
                                {
                                    // The map is recreated for each account, so a lookup below
                                    // only finds postings made for this account in this month.
                                    kostenstellenErfNrs = new Dictionary<SolmerexKtr, int>();
                                    foreach (var kostenstelleBetrag in kostenstellenBetraege)
                                    {
                                        if (kostenstelleBetrag.Value != 0)
                                        {
                                            var parameter = new StringBuilder();
                                            // Each non-zero cost-centre total becomes its own
                                            // posting, with solmerex and ktr taken from the map
                                            // key and the same account pair and text as the total
                                            // posting.
                                            parameter.Append("betrag=" + kostenstelleBetrag.Value.ToString("0.00"))
                                                .Append(" sh=H")
                                                .Append(" sts=99")
                                                .Append(" konto=" +
                                                        k.Kontonummer)
                                                .Append(" gegenkonto=" +
                                                        gegenKontoNr)
                                                .Append(" solmerex=" + kostenstelleBetrag.Key.Solmerex)
                                                .Append(" ktr=" + kostenstelleBetrag.Key.Ktr)
                                                .Append(" datum=" + afaMonat.Ende.ToShortDateString())
                                                .Append(" text='" + "AfA " + afaMonat.Ende.ToString("dd.MM.yyyy") +
                                                        "' KeinSteuerbilanzWert=1 ");
                                            fehlerNr = fibuBuchungen.Buchen(parameter.ToString(), 90, ref fehler);
                                            Trace.TraceInformation("vallalia.anlag Direkte AfA Kostenstelle: {0} Konto: {1} Betrag: {2} Datum: {3} Fehler: {4}",
                                                            kostenstelleBetrag.Key.Solmerex,
                                                            k.Kontonummer,
                                                            betrag.ToString(CultureInfo.InvariantCulture),
                                                            afaMonat.Ende.ToShortDateString(), GetErrorStringFromArray(fehler));
                                            // Only the first posting per SolmerexKtr is kept. A
                                            // duplicate key in the totals is impossible here
                                            // because each key was summed into one entry.
                                            if (!kostenstellenErfNrs.ContainsKey(kostenstelleBetrag.Key))
                                                kostenstellenErfNrs.Add(kostenstelleBetrag.Key, fehlerNr);
                                        }
                                    }
                                }

                                // wgs now holds the depreciable assets plus the assets with
                                // residual-value disposals in the month, which the helper appended
                                // at its end. Each one is checked for disposal, manual correction
                                // and partial disposal postings.
                                foreach (var wg in wgs)
                                {
                                    if (isBilmog)
                                    {
                                        //Hier muss noch das Problem gelöst werden die letzte Abschreibung die
                                        //in einem anderen Jahr gebucht wurde zu löschen weil kein steuerschluessel übergeben wurde.
                                        //2. Problem bei der Jahresabgabe anfang Zeitraum wird nur bis Ende Januar abgerechnet.
                                        wg.RefreshAfaBuchungenHb(afaBuchungManager.LoadBuchungen<AfaBuchung>(wg.Id));
                                        // For Methode2 pool parents the parent's own collection is
                                        // refreshed too, so the Find calls below see current
                                        // postings.
                                        if (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
                                        {
                                            wg.RefreshParentWgAfaBuchungenHb(afaBuchungManager.LoadBuchungen<AfaBuchung>(wg.Id));
                                        }
                                        var fibuBuchungHb = wg.FindBuchungHb(afaMonat.Start, afaMonat.Ende,
                                                                             AfaWgBuchungsart.DirekteAbschreibung);
                                        // Disposal, partial disposal and manual depreciation
                                        // postings are searched only between the current month's
                                        // start and end.
                                        var fibuBuchungHbAbgang = wg.FindBuchungHb(afaMonat.Start, afaMonat.Ende,
                                            AfaWgBuchungsart.Abgang);
                                        var fibuBuchungHbTeilabgang =
                                            wg.FindBuchungHb(afaMonat.Start, afaMonat.Ende, AfaWgBuchungsart.Teilabgang);
                                        var fibuBuchungHbManAfa = wg.FindBuchungHb(afaMonat.Start, afaMonat.Ende, AfaWgBuchungsart.ManuelleAbschreibung);

                                        //Abgänge in Extern übergeben so geht es nicht deswegen auf den fibuBuchungen nachbuchen
                                        if (fibuBuchungHbAbgang != null)
                                        {
                                            var erfassungenHbAbgang = new List<AfaAfaBuchErfassung>();
                                            erfassungenHbAbgang.AddRange(manager.LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(
                                                fibuBuchungHbAbgang.Id));
                                            // A disposal is sent to the ledger only when no entry
                                            // record links it yet, so exporting the same month
                                            // again does not post the residual value twice.
                                            if (erfassungenHbAbgang.Count == 0)
                                            {
                                                // The disposal counts as a gain when AufwandErtrag
                                                // reaches the residual book value rounded to two
                                                // places, and that selects a gain or loss counter
                                                // account. Example: AufwandErtrag 500 and
                                                // AbgangRestbuchwert 499.996, rounded to 500.00,
                                                // select the gain account.
                                                gegenKontoNr = PruefenArchivUebernahme(laufwerk, stammMand, positionen, conMandWrite,
                                                    conRead, k, fibuBuchungHbAbgang.AufwandErtrag >= Math.Round(fibuBuchungHbAbgang.AbgangRestbuchwert, 2), wg);
                                                var parameter = new StringBuilder();
                                                // The residual book value is posted with the asset's
                                                // cost centre and cost unit, dated on the disposal's
                                                // own booking date rather than the month end.
                                                parameter.Append("betrag=" + fibuBuchungHbAbgang.AbgangRestbuchwert.ToString("0.00"))
                                                    .Append(" sh=H")
                                                    .Append(" sts=99")
                                                    .Append(" konto=" + k.Kontonummer)
                                                    .Append(" gegenkonto=" + gegenKontoNr)
                                                    .Append(" solmerex=" + wg.VbKostenstellenNr)
                                                    .Append(" ktr=" + wg.VbKostentraegerNr)
                                                    .Append(" datum=" + fibuBuchungHbAbgang.Buchungsdatum.ToShortDateString())
                                                    .Append(" text='" + "Abgang RBW " + wg.Bezeichnung + "' KeinSteuerbilanzWert=1 ");
                                                // The returned number becomes the disposal's entry
                                                // record, which also marks it as exported for the
                                                // check above.
                                                var fehlerNrAbgang = fibuBuchungen.Buchen(parameter.ToString(), 90, ref fehler);
                                                var abgangErfassung = new AfaAfaBuchErfassung
                                                {
                                                    AfaBuchung = fibuBuchungHbAbgang,
                                                    Buchungsherkunft = Buchungsarten.Auto,
                                                    Erfassungsnummer = fehlerNrAbgang,
                                                    Zeitraumnummer = fibuBuchungHbAbgang.ZeitraumNummer
                                                };
                                                manager.InsertNew(abgangErfassung);

                                            }
                                        }

                                        // A manual depreciation in the month is posted with the
                                        // same counter-account rule as the account total. The rule
                                        // is applied again here because gegenKontoNr may have been
                                        // replaced for a disposal.
                                        if (fibuBuchungHbManAfa != null)
                                        {
                                            if (positionen.FindPosition(k.Kontonummer).PositionsTyp == AfaPositionsTyp.GWG)
                                            {
                                                gegenKontoNr = stammMand.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoGWG;
                                            }
                                            else
                                            {
                                                gegenKontoNr = stammMand.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoAfA;
                                            }
                                            if (k.Sachkonto != null)
                                            {
                                                if (k.Sachkonto.KontolfdAfa != 0)
                                                {
                                                    //wenn das Sachkonto von der AfA-Arten abweicht, wird das Sachkontos genommen.
                                                    gegenKontoNr = k.Sachkonto.KontolfdAfa;
                                                }
                                            }

                                            // A posting without its own text is labelled as a
                                            // manual correction with its booking date.
                                            var buchungstext = string.IsNullOrWhiteSpace(fibuBuchungHbManAfa.Buchungstext) ? string.Concat("Manuelle AfA-Korrektur ", fibuBuchungHbManAfa.Buchungsdatum.ToString("dd.MM.yyyy")) : fibuBuchungHbManAfa.Buchungstext;

                                            var parameter = new StringBuilder();
                                            // The running amount AfaLaufend is what gets posted.
                                            parameter.Append("betrag=" + fibuBuchungHbManAfa.AfaLaufend.ToString("0.00"))
                                                    .Append(" sh=H")
                                                    .Append(" sts=99")
                                                    .Append(" konto=" + k.Kontonummer)
                                                    .Append(" gegenkonto=" + gegenKontoNr)
                                                    .Append(" solmerex=" + wg.VbKostenstellenNr)
                                                    .Append(" ktr=" + wg.VbKostentraegerNr)
                                                    .Append(" datum=" + fibuBuchungHbManAfa.Buchungsdatum.ToShortDateString())
                                                    .Append(" text='" + buchungstext + "' KeinSteuerbilanzWert=1 ");

                                            var affFahlerNr = fibuBuchungen.Buchen(parameter.ToString(), 90, ref fehler);

                                            // After posting, the record keeps the returned entry
                                            // number, is marked as automatically posted, and gets
                                            // AfaGebucht equal to AfaLaufend. The correction
                                            // checks elsewhere compare these two amounts and then
                                            // see no difference.
                                            fibuBuchungHbManAfa.Erfassungsnummer = affFahlerNr;
                                            fibuBuchungHbManAfa.Buchungsherkunft = Buchungsarten.Auto;
                                            fibuBuchungHbManAfa.AfaGebucht = fibuBuchungHbManAfa.AfaLaufend;
                                            afaBuchungManager.UpdateExisting(fibuBuchungHbManAfa);
                                        }

                                        if (fibuBuchungHbTeilabgang != null && fibuBuchungHbTeilabgang.AfaBuchungsart == AfaWgBuchungsart.Teilabgang)
                                        {
                                            // With cost centres, a partial disposal is tied to the
                                            // cost-centre posting of its own SolmerexKtr. Without a
                                            // match it is left unchanged.
                                            if (stammMand.AfaAccessMandant.HasKostenstellen && kostenstellenErfNrs != null)
                                            {
                                                int erfNum;
                                                var solmerexKtr = new SolmerexKtr(wg.VbKostenstellenNr, wg.VbKostentraegerNr);
                                                if (kostenstellenErfNrs.TryGetValue(solmerexKtr, out erfNum))
                                                {
                                                    // A partial disposal that already has an entry
                                                    // number keeps it and gets an additional entry
                                                    // record carrying fehlerNr. One without a number
                                                    // takes the number found for its cost centre.
                                                    if (fibuBuchungHbTeilabgang.Erfassungsnummer > 0)
                                                    {
                                                        var teilabgangErfassung = new AfaAfaBuchErfassung
                                                        {
                                                            AfaBuchung = fibuBuchungHbTeilabgang,
                                                            Buchungsherkunft = Buchungsarten.Auto,
                                                            Erfassungsnummer = fehlerNr,
                                                            Zeitraumnummer = fibuBuchungHbTeilabgang.ZeitraumNummer
                                                        };
                                                        manager.InsertNew(teilabgangErfassung);
                                                    }
                                                    else
                                                    {
                                                        fibuBuchungHbTeilabgang.Erfassungsnummer = erfNum;
                                                        afaBuchungManager.UpdateExisting(fibuBuchungHbTeilabgang);
                                                    }
                                                }
                                            }
                                            else
                                            {

                                                // Without cost centres, an existing entry number is
                                                // first kept as an entry record. The partial
                                                // disposal then takes fehlerNr, the value of the
                                                // latest Buchen call.
                                                if (fibuBuchungHbTeilabgang.Erfassungsnummer > 0)
                                                {
                                                    var abgangErfassung = new AfaAfaBuchErfassung
                                                    {
                                                        AfaBuchung = fibuBuchungHbTeilabgang,
                                                        Buchungsherkunft = Buchungsarten.Auto,
                                                        Erfassungsnummer = fibuBuchungHbTeilabgang.Erfassungsnummer,
                                                        Zeitraumnummer = fibuBuchungHbTeilabgang.ZeitraumNummer
                                                    };
                                                    manager.InsertNew(abgangErfassung);
                                                }
                                                fibuBuchungHbTeilabgang.Erfassungsnummer = fehlerNr;
                                                afaBuchungManager.UpdateExisting(fibuBuchungHbTeilabgang);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //mach das gleiche wie HB nur mit SB Buchung
                                        wg.RefreshAfaBuchungenSb(abschreibungManager.LoadBuchungen<AfaBuchungEStG>(wg.Id));
                                        if (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
                                        {
                                            wg.RefreshParentWgAfaBuchungenSb(abschreibungManager.LoadBuchungen<AfaBuchungEStG>(wg.Id));
                                        }
                                        var fibuBuchungSb = wg.FindBuchungSb(afaMonat.Start, afaMonat.Ende,
                                                                             AfaWgBuchungsart.DirekteAbschreibung);
                                        var fibuBuchungSbAbgang =
                                            wg.FindBuchungSb(afaMonat.Start, afaMonat.Ende, AfaWgBuchungsart.Abgang);
                                        var fibuBuchungSbTeilabgang =
                                            wg.FindBuchungSb(afaMonat.Start, afaMonat.Ende, AfaWgBuchungsart.Teilabgang);
                                        var fibuBuchungSbManAfa = wg.FindBuchungSb(afaMonat.Start, afaMonat.Ende, AfaWgBuchungsart.ManuelleAbschreibung);

                                        //Abgänge in Extern übergeben so geht es nicht deswegen auf den fibuBuchungen nachbuchen
                                        if (fibuBuchungSbAbgang != null)
                                        {
                                            var erfassungenSbAbgang = new List<AfaAfaBuchEStgErfassung>();
                                            erfassungenSbAbgang.AddRange(
                                                managerEstg.LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(fibuBuchungSbAbgang.Id));
                                            // As on the commercial side, a disposal without an
                                            // EStG entry record is posted once and then linked.
                                            if (erfassungenSbAbgang.Count == 0)
                                            {
                                                gegenKontoNr = PruefenArchivUebernahme(laufwerk, stammMand, positionen, conMandWrite,
                                                    conRead, k, fibuBuchungSbAbgang.AufwandErtrag >= Math.Round(fibuBuchungSbAbgang.AbgangRestbuchwert, 2), wg);
                                                var parameter =
                                                    new StringBuilder();
                                                parameter.Append("betrag=" + fibuBuchungSbAbgang.AbgangRestbuchwert.ToString("0.00"))
                                                        .Append(" sh=H")
                                                        .Append(" sts=99")
                                                        .Append(" konto=" + k.Kontonummer)
                                                        .Append(" gegenkonto=" + gegenKontoNr)
                                                        .Append(" solmerex=" + wg.VbKostenstellenNr)
                                                        .Append(" ktr=" + wg.VbKostentraegerNr)
                                                        .Append(" datum=" + fibuBuchungSbAbgang.Buchungsdatum.ToShortDateString())
                                                        .Append(" text='" + "Abgang RBW " + wg.Bezeichnung + "' KeinSteuerbilanzWert=1 ");
                                                var fehlerNrAbgang = fibuBuchungen.Buchen(parameter.ToString(),
                                                                                          90, ref fehler);
                                                var abgangErfassung = new AfaAfaBuchEStgErfassung
                                                {
                                                    AfaBuchungEStG = fibuBuchungSbAbgang,
                                                    Buchungsherkunft = Buchungsarten.Auto,
                                                    Erfassungsnummer = fehlerNrAbgang,
                                                    Zeitraumnummer = fibuBuchungSbAbgang.ZeitraumNummer
                                                };
                                                managerEstg.InsertNew(abgangErfassung);

                                            }
                                        }

                                        if (fibuBuchungSbManAfa != null)
                                        {
                                            // Same counter-account rule for a tax-side manual
                                            // correction: GWG or AfA account, overridden by the
                                            // Sachkonto's KontolfdAfa.
                                            if (positionen.FindPosition(k.Kontonummer).PositionsTyp == AfaPositionsTyp.GWG)
                                            {
                                                gegenKontoNr = stammMand.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoGWG;
                                            }
                                            else
                                            {
                                                gegenKontoNr = stammMand.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoAfA;
                                            }
                                            if (k.Sachkonto != null)
                                            {
                                                if (k.Sachkonto.KontolfdAfa != 0)
                                                {
                                                    //wenn das Sachkonto von der AfA-Arten abweicht, wird das Sachkontos genommen.
                                                    gegenKontoNr = k.Sachkonto.KontolfdAfa;
                                                }
                                            }

                                            var buchungstext = string.IsNullOrWhiteSpace(fibuBuchungSbManAfa.Buchungstext) ? string.Concat("Manuelle AfA-Korrektur ", fibuBuchungSbManAfa.Buchungsdatum.ToString("dd.MM.yyyy")) : fibuBuchungSbManAfa.Buchungstext;

                                            var parameter = new StringBuilder();
                                            parameter.Append("betrag=" + fibuBuchungSbManAfa.AfaLaufend.ToString("0.00"))
                                                    .Append(" sh=H")
                                                    .Append(" sts=99")
                                                    .Append(" konto=" + k.Kontonummer)
                                                    .Append(" gegenkonto=" + gegenKontoNr)
                                                    .Append(" solmerex=" + wg.VbKostenstellenNr)
                                                    .Append(" ktr=" + wg.VbKostentraegerNr)
                                                    .Append(" datum=" + fibuBuchungSbManAfa.Buchungsdatum.ToShortDateString())
                                                    .Append(" text='" + buchungstext + "' KeinSteuerbilanzWert=1 ");

                                            var affFahlerNr = fibuBuchungen.Buchen(parameter.ToString(), 90, ref fehler);

                                            fibuBuchungSbManAfa.Erfassungsnummer = affFahlerNr;
                                            fibuBuchungSbManAfa.Buchungsherkunft = Buchungsarten.Auto;
                                            fibuBuchungSbManAfa.AfaGebucht = fibuBuchungSbManAfa.AfaLaufend;
                                            // Same bookkeeping as on the commercial side: entry
                                            // number, Auto origin, and AfaGebucht equal to
                                            // AfaLaufend.
                                            abschreibungManager.UpdateExisting(fibuBuchungSbManAfa);
                                        }

                                            // On the tax side a partial disposal is relinked only
                                            // when cost centres exist and a matching key is found;
                                            // otherwise it keeps its entry number.
                                            if (fibuBuchungSbTeilabgang != null &&
                                                fibuBuchungSbTeilabgang.AfaBuchungsart ==
                                                AfaWgBuchungsart.Teilabgang)
                                            {
                                                if (stammMand.AfaAccessMandant.HasKostenstellen &&
                                                    kostenstellenErfNrs != null)
                                                {
                                                    int erfNum;
                                                    var solmerexKtr = new SolmerexKtr(wg.VbKostenstellenNr,
                                                                            wg.VbKostentraegerNr);
                                                    if (kostenstellenErfNrs.TryGetValue(solmerexKtr, out erfNum))
                                                    {
                                                        fibuBuchungSbTeilabgang.Erfassungsnummer = erfNum;
                                                        abschreibungManager.UpdateExisting(fibuBuchungSbTeilabgang);
                                                    }
                                                }
                                            }
                                        
                                    }
                                }
                            }
                        }

                        progress("Werte speichern...", marquee);
                        // A client without a stored last export date gets one, as SetVollstaendigkeitStatus adds its own value.
                        if (stammMand.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuLetzteDatum) == null)
                            stammMand.WerteSpeicherCollection.AddAfaWerteSpeicher(new AfaWerteSpeicher { Mandant = stammMand, WertTyp = (short)AfaWerteSpeicherWerteTyp.ExportToFibuLetzteDatum });
                        // The input date is stored as a short date string in the current culture.
                        // SaveWerte then inserts new values and updates changed ones.
                        stammMand.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuLetzteDatum).WertString = eingabeDatum.ToShortDateString();
                        SaveWerte(pool, stammMand.WerteSpeicherCollection);
                        
                        progress("Fertig...", finished);
                    }
                }
            }
            }
            finally
            {
                // The booking instance is disposed only here, because it is reused
                // across all months and accounts.
                if (fibuBuchungen != null)
                {
                    fibuBuchungen.Dispose();
                }
            }
            // Reaching this line means no exception occurred; every failure above leaves by an
            // exception and not through a false result.
            return true;
        }

        /// <summary>
        /// Exports imputed depreciation to the ledger month by month up to eingabeDatum. Unlike the
        /// direct export, each month yields one total posting, or one per cost centre, across all
        /// accounts of the positions on the mandant's KontoKalkAV and KontoKalkAfA. Assets are
        /// posted through BuchenAbschreibung with kind Kalkulatorische, using a pending correction
        /// difference instead of the monthly amount where one exists. A second pass over the
        /// collected assets posts disposal residual values and links partial disposals, and the
        /// last export date is stored.
        /// </summary>
        [ReadWriteDbAccess]
        public static bool ExportFibuBuchungenKalkulatorisch(string laufwerk, AfaMandant stammMand, AfaWgPositionCollection positionen, DateTime eingabeDatum,
                                DateTime naechstesDatum, ProgressChangedDelegate progressChanged)
        {
            if (string.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein zentrales Laufwerk angegeben!","laufwerk");
            if (stammMand == null) throw new ArgumentNullException("stammMand");
            if (positionen == null) throw new ArgumentNullException("positionen");

            if (eingabeDatum > stammMand.AktuellerAfaZeitraum.Ende.Date)
            {
                throw new Exception("Das Datum der nächsten Übergabe liegt nicht im aktuellen Fibu-Zeitraum!");
            }

            const int marquee = -3;

            ProgressChangedDelegate progress = (string statusText, int percentComplete) =>
            {
                if (progressChanged != null) progressChanged(statusText, percentComplete);
            };
            var isBilmog = stammMand.AktuellerAfaZeitraum.IsBilmog;

            Dictionary<SolmerexKtr, decimal> kostenstellenBetraege = null;
            Dictionary<SolmerexKtr, int> kostenstellenErfNrs = null;

            progress("Datum geprüft...", marquee);
            if (eingabeDatum >= naechstesDatum)
            {
                if (stammMand.AktuellerAfaZeitraum.IsRumpfWirtschaftsgjahr && naechstesDatum.Month == stammMand.AktuellerAfaZeitraum.Ende.Month)
                {
                    naechstesDatum = stammMand.AktuellerAfaZeitraum.Ende;
                }
                else
                {
                    naechstesDatum = new DateTime(stammMand.AktuellerAfaZeitraum.Beginn.Year,
                                                  stammMand.AktuellerAfaZeitraum.Beginn.Month,
                                                  DateTime.DaysInMonth(stammMand.AktuellerAfaZeitraum.Beginn.Year,
                                                                       stammMand.AktuellerAfaZeitraum.Beginn.Month));
                }
            }
            var fehlerNr = 0;
            // This list is never cleared, so the disposal pass of each month covers every asset
            // collected in that month and in all earlier months of the run.
            var aktWirtschaftsgueter = new AfaWirtschaftsgutCollection();

            BuchenExtern fibuBuchungen = null;
            short libinr = 0;
            var liAzfrNr = 0;
            try
            {
            using (var pool = new ManagerPool(laufwerk))
            {
                using (var conRead = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, stammMand.AfaAccessMandant.MandNummer))
                {
                    using (var conMandWrite = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, stammMand.AfaAccessMandant.MandNummer))
                    {
                        var afaBuchungManager = pool.GetManager<AfaAfaBuchungManager>();
                        var abschreibungManager = pool.GetManager<AfaAfaBuchungEstManager>();
                        var manager = pool.GetManager<AfaAfaBuchErfassungManager>();
                        var managerEstg = pool.GetManager<AfaAfaBuchEStgErfassungManager>();

                        foreach (var afaMonat in stammMand.AktuellerAfaZeitraum.AfaMonate)
                        {
                            if (afaMonat.Ende > eingabeDatum) break;
                            var zrNr = (int)stammMand.ZeitraumCollection.GetZrNrByDate(afaMonat.Ende);

                            BuchenInstanzCreator.CreateBuchenInstanz(pool, ref libinr, ref fibuBuchungen, Buchungsarten.Auto, zrNr, ref liAzfrNr, stammMand);
                            // betrag and korrekturbetrag start at zero for each month, and betrag
                            // sums over every account of the month.
                            decimal betrag = 0;
                            decimal korrekturbetrag = 0;
                                var fehler = new string[0];
                                // The imputed accounts are checked inside the month loop, so a
                                // missing setting stops the export in the first month, after its
                                // booking instance was prepared.
                                var gegenKontoNr = stammMand.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoKalkAfA;
                                var kontoNr = stammMand.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoKalkAV;
                                if (gegenKontoNr == 0 || kontoNr == 0)
                                {
                                    throw new Exception(
                                        "Bitte legen Sie Konto und Gegenkonto für die kalkulatorische Abschreibung im Mandantenstamm/Anlagenbuchhaltung fest");
                                }

                                progress("Zeitraum kumulieren...", marquee);
                                if (stammMand.AfaAccessMandant.HasKostenstellen)
                                {
                                    // One cost-centre map is built per month and shared by all
                                    // accounts, not one per account as in the direct export.
                                    kostenstellenBetraege = new Dictionary<SolmerexKtr, decimal>();
                                }

                                foreach (var k in positionen.Konten)
                                {

                                    var wgs = new List<AfaWirtschaftsgut>();

                                    if (isBilmog)
                                    {
                                        // In BilMoG periods the assets that are depreciable under
                                        // commercial law at the month's end are taken.
                                        wgs.AddRange(k.GetAbzuschreibendeWgHandelsrecht(afaMonat.Ende));
                                        foreach (var wg in wgs)
                                        {
                                            // GWG pool parents that do not use Methode2 are
                                            // depreciated through their inner assets; a Methode2
                                            // parent is treated like a single asset.
                                            if (wg.IsParent && wg.GwgBerechnungsMethode != GwgPoolBerechnungsMethode.Methode2)
                                            {
                                                foreach (var inWg in wg.Wirtschaftsgueter)
                                                {
                                                    inWg.RefreshAfaBuchungenHb(afaBuchungManager.LoadBuchungen<AfaBuchung>(inWg.Id));
                                                    korrekturbetrag = 0;
                                                    var fibu = new AfaAccessFibuBuchung
                                                    {
                                                        AfaWgBuchungsart = AfaWgBuchungsart.Kalkulatorische,
                                                        Datum = afaMonat.Ende,
                                                        ZrNr = (uint)zrNr,
                                                        BuchungHbSb = BetrachtungBilanz.Handelsbilanz,
                                                        BuchungsArt = Buchungsarten.Auto
                                                    };
                                                    // The inner asset's latest HB posting up to the
                                                    // month end decides about corrections. An imputed
                                                    // posting with undefined origin and no entry number
                                                    // is removed. A remaining posting whose running
                                                    // amount differs from the booked one turns this run
                                                    // into a correction of that entry. Example:
                                                    // AfaLaufend 120 and AfaGebucht 100 give
                                                    // korrekturbetrag 20, and 20 is summed instead of
                                                    // the month's amount.
                                                    var afaBuchungKalk = inWg.LetzteBuchungHb(afaMonat.Ende);
                                                    if (afaBuchungKalk != null && afaBuchungKalk.AfaBuchungsart == AfaWgBuchungsart.Kalkulatorische)
                                                    {
                                                        if (afaBuchungKalk.Buchungsherkunft == Buchungsarten.Undefiniert &&
                                                            afaBuchungKalk.Erfassungsnummer == 0)
                                                            afaBuchungManager.RemoveExisting(afaBuchungKalk);

                                                        if (!afaBuchungKalk.Geloescht && afaBuchungKalk.AfaLaufend != afaBuchungKalk.AfaGebucht)
                                                        {
                                                            fibu.Erfassungsnummer = afaBuchungKalk.Erfassungsnummer;
                                                            fibu.IsKorrektur = true;
                                                            korrekturbetrag = afaBuchungKalk.AfaLaufend - afaBuchungKalk.AfaGebucht;
                                                        }
                                                    }
                                                    // The posting goes through the core
                                                    // BuchenAbschreibung with the write connection. The
                                                    // inner asset's HB postings are reloaded afterwards,
                                                    // so the amount read below reflects it.
                                                    BuchenAbschreibung(conMandWrite, pool, stammMand, positionen, inWg, fibu);

                                                    inWg.RefreshAfaBuchungenHb(AfaLoader.LoadAfaBuchungen(pool, inWg.Id).Values);

                                                    // With cost centres the amount goes to the map under
                                                    // the asset's cost centre and cost unit, starting a
                                                    // new entry or adding to an existing one; without
                                                    // them it goes to betrag. The amount is the
                                                    // correction difference when non-zero, otherwise the
                                                    // imputed HB amount for the month.
                                                    if (stammMand.AfaAccessMandant.HasKostenstellen && kostenstellenBetraege != null)
                                                    {
                                                        var solmerex = new SolmerexKtr(inWg.VbKostenstellenNr,
                                                                             inWg.VbKostentraegerNr);
                                                        if (!kostenstellenBetraege.ContainsKey(solmerex))
                                                            kostenstellenBetraege.Add(
                                                                solmerex, korrekturbetrag != 0 ? korrekturbetrag : inWg.KalkAbschreibungsBetragHb(afaMonat.Ende));
                                                        else
                                                        {
                                                            if (korrekturbetrag != 0)
                                                            {
                                                                kostenstellenBetraege[solmerex] += korrekturbetrag;
                                                            }
                                                            else
                                                            {
                                                                kostenstellenBetraege[solmerex] += inWg.KalkAbschreibungsBetragHb(afaMonat.Ende);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (korrekturbetrag != 0)
                                                        {
                                                            betrag += korrekturbetrag;
                                                        }
                                                        else
                                                        {
                                                            betrag += inWg.KalkAbschreibungsBetragHb(afaMonat.Ende);
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                korrekturbetrag = 0;
                                                var fibu = new AfaAccessFibuBuchung
                                                {
                                                    AfaWgBuchungsart = AfaWgBuchungsart.Kalkulatorische,
                                                    Datum = afaMonat.Ende,
                                                    ZrNr = (uint)zrNr,
                                                    BuchungHbSb = BetrachtungBilanz.Handelsbilanz,
                                                    BuchungsArt = Buchungsarten.Auto
                                                };
                                                // For single assets, direct depreciation postings
                                                // are also considered. An undefined posting without
                                                // entry number is removed only when its date lies
                                                // after the period start and up to its end.
                                                var afaBuchungKalk = wg.LetzteBuchungHb(afaMonat.Ende);
                                                if (afaBuchungKalk != null)
                                                {
                                                    if (afaBuchungKalk.AfaBuchungsart == AfaWgBuchungsart.Kalkulatorische ||
                                                        afaBuchungKalk.AfaBuchungsart == AfaWgBuchungsart.DirekteAbschreibung)
                                                    {
                                                        if (afaBuchungKalk.Buchungsherkunft == Buchungsarten.Undefiniert &&
                                                            afaBuchungKalk.Erfassungsnummer == 0 &&
                                                            afaBuchungKalk.Buchungsdatum > stammMand.AktuellerAfaZeitraum.Beginn &&
                                                            afaBuchungKalk.Buchungsdatum <= stammMand.AktuellerAfaZeitraum.Ende)
                                                        {
                                                            afaBuchungManager.RemoveExisting(afaBuchungKalk);
                                                        }

                                                        if (!afaBuchungKalk.Geloescht && afaBuchungKalk.AfaLaufend != afaBuchungKalk.AfaGebucht)
                                                        {
                                                            fibu.Erfassungsnummer = afaBuchungKalk.Erfassungsnummer;
                                                            fibu.IsKorrektur = true;
                                                            korrekturbetrag = afaBuchungKalk.AfaLaufend - afaBuchungKalk.AfaGebucht;
                                                        }
                                                    }
                                                }
                                                // After posting, the asset and, for Methode2
                                                // parents, the parent collection are reloaded, so
                                                // KalkAbschreibungsBetragHb reads current data.
                                                BuchenAbschreibung(conMandWrite, pool, stammMand, positionen, wg, fibu);

                                                wg.RefreshAfaBuchungenHb(AfaLoader.LoadAfaBuchungen(pool, wg.Id).Values);
                                                if (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
                                                {
                                                    wg.RefreshParentWgAfaBuchungenHb(afaBuchungManager.LoadBuchungen<AfaBuchung>(wg.Id));
                                                }
                                                if (stammMand.AfaAccessMandant.HasKostenstellen && kostenstellenBetraege != null)
                                                {
                                                    var solmerex = new SolmerexKtr(wg.VbKostenstellenNr,
                                                                         wg.VbKostentraegerNr);
                                                    if (!kostenstellenBetraege.ContainsKey(solmerex))
                                                        kostenstellenBetraege.Add(
                                                            solmerex, korrekturbetrag != 0 ? korrekturbetrag : wg.KalkAbschreibungsBetragHb(afaMonat.Ende));
                                                    else
                                                    {
                                                        if (korrekturbetrag != 0)
                                                        {
                                                            kostenstellenBetraege[solmerex] += korrekturbetrag;
                                                        }
                                                        else
                                                        {
                                                            kostenstellenBetraege[solmerex] += wg.KalkAbschreibungsBetragHb(afaMonat.Ende);

                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    if (korrekturbetrag != 0)
                                                    {
                                                        betrag += korrekturbetrag;
                                                    }
                                                    else
                                                    {
                                                        betrag += wg.KalkAbschreibungsBetragHb(afaMonat.Ende);
                                                    }
                                                }
                                            }
                                            // The asset is kept for the disposal pass that follows
                                            // the month's postings.
                                            aktWirtschaftsgueter.Add(wg);
                                        }
                                    }
                                    else
                                    {
                                        //hole Abschreibungen SB mit "Kalkulatorische" datum zwischen
                                        CheckKorrekturAltbestand(stammMand, abschreibungManager, pool, afaMonat.Ende, k, AfaWgBuchungsart.Kalkulatorische);
                                        wgs.AddRange(k.GetAbzuschreibendeWgSteuerrecht(afaMonat.Ende));
                                        foreach (var wg in wgs)
                                        {
                                            if (wg.IsParent && wg.GwgBerechnungsMethode != GwgPoolBerechnungsMethode.Methode2)
                                            {
                                                foreach (var inWg in wg.Wirtschaftsgueter)
                                                {
                                                    korrekturbetrag = 0;
                                                    var fibu = new AfaAccessFibuBuchung
                                                    {
                                                        AfaWgBuchungsart = AfaWgBuchungsart.Kalkulatorische,
                                                        Datum = afaMonat.Ende,
                                                        ZrNr = wg.StammMandant.ZeitraumCollection.GetZrNrByDate(afaMonat.Ende),
                                                        BuchungHbSb = BetrachtungBilanz.Steuerbilanz,
                                                        BuchungsArt = Buchungsarten.Auto
                                                    };
                                                    var afaBuchungKalk = inWg.LetzteBuchungSb(afaMonat.Ende);
                                                    if (afaBuchungKalk != null)
                                                    {
                                                        if (afaBuchungKalk.AfaBuchungsart == AfaWgBuchungsart.Kalkulatorische)
                                                        {
                                                            // Same removal and correction rule as on the
                                                            // commercial side, with the removal limited to dates
                                                            // after the period start and up to its end.
                                                            if (afaBuchungKalk.Buchungsherkunft == Buchungsarten.Undefiniert &&
                                                                afaBuchungKalk.Erfassungsnummer == 0 &&
                                                                afaBuchungKalk.Buchungsdatum > stammMand.AktuellerAfaZeitraum.Beginn &&
                                                                afaBuchungKalk.Buchungsdatum <= stammMand.AktuellerAfaZeitraum.Ende)
                                                            {
                                                                abschreibungManager.RemoveExisting(afaBuchungKalk);
                                                            }

                                                            if (!afaBuchungKalk.Geloescht && afaBuchungKalk.AfaLaufend != afaBuchungKalk.AfaGebucht)
                                                            {
                                                                fibu.Erfassungsnummer = afaBuchungKalk.Erfassungsnummer;
                                                                fibu.IsKorrektur = true;
                                                                korrekturbetrag = afaBuchungKalk.AfaLaufend - afaBuchungKalk.AfaGebucht;

                                                            }
                                                        }
                                                    }
                                                    // The inner asset is posted with the shared
                                                    // positions and write connection, then its SB
                                                    // postings are reloaded through AfaLoader.
                                                    BuchenAbschreibung(conMandWrite, pool, stammMand, positionen, inWg, fibu);

                                                    inWg.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(pool, inWg.Id).Values);

                                                    if (stammMand.AfaAccessMandant.HasKostenstellen && kostenstellenBetraege != null)
                                                    {
                                                        var solmerex = new SolmerexKtr(inWg.VbKostenstellenNr,
                                                                             inWg.VbKostentraegerNr);
                                                        if (!kostenstellenBetraege.ContainsKey(solmerex))
                                                            kostenstellenBetraege.Add(
                                                                solmerex, korrekturbetrag != 0 ? korrekturbetrag : inWg.KalkAbschreibungsBetragSb(afaMonat.Ende));
                                                        else
                                                        {
                                                            if (korrekturbetrag != 0)
                                                            {
                                                                kostenstellenBetraege[solmerex] += korrekturbetrag;
                                                            }
                                                            else
                                                            {
                                                                kostenstellenBetraege[solmerex] += inWg.KalkAbschreibungsBetragSb(afaMonat.Ende);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (korrekturbetrag != 0)
                                                        {
                                                            betrag += korrekturbetrag;
                                                        }
                                                        else
                                                        {
                                                            betrag += inWg.KalkAbschreibungsBetragSb(afaMonat.Ende);
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                korrekturbetrag = 0;
                                                var fibu = new AfaAccessFibuBuchung
                                                {
                                                    AfaWgBuchungsart = AfaWgBuchungsart.Kalkulatorische,
                                                    Datum = afaMonat.Ende,
                                                    ZrNr = wg.StammMandant.ZeitraumCollection.GetZrNrByDate(afaMonat.Ende),
                                                    BuchungHbSb = BetrachtungBilanz.Steuerbilanz,
                                                    BuchungsArt = Buchungsarten.Auto
                                                };
                                                // For single tax-side assets both imputed and direct
                                                // postings are considered, and an undefined posting
                                                // without entry number is removed regardless of its
                                                // date.
                                                var afaBuchungKalk = wg.LetzteBuchungSb(afaMonat.Ende);
                                                if (afaBuchungKalk != null)
                                                {
                                                    if (afaBuchungKalk.AfaBuchungsart == AfaWgBuchungsart.Kalkulatorische ||
                                                        afaBuchungKalk.AfaBuchungsart == AfaWgBuchungsart.DirekteAbschreibung)
                                                    {
                                                        if (afaBuchungKalk.Buchungsherkunft == Buchungsarten.Undefiniert &&
                                                            afaBuchungKalk.Erfassungsnummer == 0)
                                                        {
                                                            abschreibungManager.RemoveExisting(afaBuchungKalk);
                                                        }

                                                        if (!afaBuchungKalk.Geloescht && afaBuchungKalk.AfaLaufend != afaBuchungKalk.AfaGebucht)
                                                        {
                                                            fibu.Erfassungsnummer = afaBuchungKalk.Erfassungsnummer;
                                                            fibu.IsKorrektur = true;
                                                            korrekturbetrag = afaBuchungKalk.AfaLaufend - afaBuchungKalk.AfaGebucht;
                                                        }
                                                    }
                                                }
                                                BuchenAbschreibung(conMandWrite, pool, stammMand, positionen, wg, fibu);

                                                // The reload lets KalkAbschreibungsBetragSb below
                                                // read the posting just written.
                                                wg.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(pool, wg.Id).Values);
                                                if (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
                                                {
                                                    wg.RefreshParentWgAfaBuchungenSb(abschreibungManager.LoadBuchungen<AfaBuchungEStG>(wg.Id));
                                                }
                                                if (stammMand.AfaAccessMandant.HasKostenstellen && kostenstellenBetraege != null)
                                                {
                                                    var solmerex = new SolmerexKtr(wg.VbKostenstellenNr, wg.VbKostentraegerNr);
                                                    if (!kostenstellenBetraege.ContainsKey(solmerex))
                                                        kostenstellenBetraege.Add(
                                                            solmerex, korrekturbetrag != 0 ? korrekturbetrag : wg.KalkAbschreibungsBetragSb(afaMonat.Ende));
                                                    else
                                                    {
                                                        if (korrekturbetrag != 0)
                                                        {
                                                            kostenstellenBetraege[solmerex] += korrekturbetrag;
                                                        }
                                                        else
                                                        {
                                                            kostenstellenBetraege[solmerex] += wg.KalkAbschreibungsBetragSb(afaMonat.Ende);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    if (korrekturbetrag != 0)
                                                    {
                                                        betrag += korrekturbetrag;
                                                    }
                                                    else
                                                    {
                                                        betrag += wg.KalkAbschreibungsBetragSb(afaMonat.Ende);
                                                    }
                                                }
                                            }
                                            aktWirtschaftsgueter.Add(wg);
                                        }
                                    }
                                }
                                progress("Zeitraum buchen", marquee);
                                // The month's total goes to KontoKalkAV against KontoKalkAfA with
                                // two decimals; a zero total posts nothing.
                                if (betrag != 0)
                                {
                                    const string steuerschluessel = "99";
                                    var parameter =
                                        new StringBuilder();
                                    parameter.Append("betrag=" + betrag.ToString("0.00"))
                                        .Append(" sh=H")
                                        .Append(" sts=" + steuerschluessel)
                                        .Append(" konto=" + kontoNr)
                                        .Append(" gegenkonto=" + gegenKontoNr)
                                        .Append(" datum=" + afaMonat.Ende.ToShortDateString())
                                        .Append(" text='" + "AfA " + afaMonat.Ende.ToString("dd.MM.yyyy") + "' KeinSteuerbilanzWert=1 ");
                                    fehlerNr = fibuBuchungen.Buchen(parameter.ToString(), 90, ref fehler);
                                }
                                if (stammMand.AfaAccessMandant.HasKostenstellen)
                                {
                                    // The entry numbers are rebuilt each month, keyed by cost
                                    // centre and cost unit, and only the first posting per key is
                                    // kept.
                                    kostenstellenErfNrs = new Dictionary<SolmerexKtr, int>();
                                    foreach (var kostenstelleBetrag in kostenstellenBetraege)
                                    {
                                        // As in the direct export, every non-zero cost-centre
                                        // total is posted here, including net negative corrections.
                                        if (kostenstelleBetrag.Value != 0)
                                        {
                                            var parameter =
                                                new StringBuilder(
                                                    "betrag=" + kostenstelleBetrag.Value.ToString("0.00"))
                                                    .Append(" sh=H")
                                                    .Append(" sts=99")
                                                    .Append(" konto=" + kontoNr)
                                                    .Append(" gegenkonto=" + gegenKontoNr)
                                                    .Append(" solmerex=" + kostenstelleBetrag.Key.Solmerex)
                                                    .Append(" ktr=" + kostenstelleBetrag.Key.Ktr)
                                                    .Append(" datum=" + afaMonat.Ende.ToShortDateString())
                                                    .Append(" text='" + "AfA " + afaMonat.Ende.ToString("dd.MM.yyyy") +
                                                            "' KeinSteuerbilanzWert=1 ");
                                            fehlerNr = fibuBuchungen.Buchen(parameter.ToString(), 90, ref fehler);

                                            if (!kostenstellenErfNrs.ContainsKey(kostenstelleBetrag.Key))
                                                kostenstellenErfNrs.Add(kostenstelleBetrag.Key, fehlerNr);
                                        }
                                    }
                                }
                            // Each collected asset is mapped back to its account position. Assets
                            // without a position are skipped, since the account number of the
                            // disposal posting comes from that position.
                            foreach (var wg in aktWirtschaftsgueter)
                            {
                                var position = positionen.FindWirtschaftsgutKonto(wg.Id);
                                if (position != null)
                                {
                                    if (isBilmog)
                                    {
                                        //Hier muss noch das Problem gelöst werden die letzte Abschreibung die
                                        //in einem anderen Jahr gebucht wurde zu löschen weil kein steuerschluessel übergeben wurde.
                                        //2. Problem bei der Jahresabgabe anfang Zeitraum wird nur bis Ende Januar abgerechnet.
                                        wg.RefreshAfaBuchungenHb(afaBuchungManager.LoadBuchungen<AfaBuchung>(wg.Id));
                                        var fibuBuchungHb = wg.FindBuchungHb(afaMonat.Start, afaMonat.Ende,
                                                                             AfaWgBuchungsart.Kalkulatorische);
                                        var fibuBuchungHbAbgang =
                                            wg.FindBuchungHb(afaMonat.Start, afaMonat.Ende, AfaWgBuchungsart.Abgang);
                                        var fibuBuchungHbTeilabgang =
                                            wg.FindBuchungHb(afaMonat.Start, afaMonat.Ende, AfaWgBuchungsart.Teilabgang);

                                        //Abgänge in Extern übergeben so geht es nicht deswegen auf den fibuBuchungen nachbuchen
                                        if (fibuBuchungHbAbgang != null)
                                        {
                                            var erfassungenHbAbgang = new List<AfaAfaBuchErfassung>();
                                            erfassungenHbAbgang.AddRange(manager.LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(
                                                fibuBuchungHbAbgang.Id));
                                            if (erfassungenHbAbgang.Count == 0)
                                            {
                                                // The gain test and counter-account choice match the
                                                // direct export, with the position found for the
                                                // asset in place of the loop account.
                                                gegenKontoNr = PruefenArchivUebernahme(laufwerk, stammMand, positionen, conMandWrite,
                                                    conRead, position, fibuBuchungHbAbgang.AufwandErtrag >= Math.Round(fibuBuchungHbAbgang.AbgangRestbuchwert, 2), wg);
                                                var parameter =
                                                    new StringBuilder(
                                                        "betrag=" + fibuBuchungHbAbgang.AbgangRestbuchwert.ToString("0.00"))
                                                        .Append(" sh=H")
                                                        .Append(" sts=99")
                                                        .Append(" konto=" + position.Kontonummer)
                                                        .Append(" gegenkonto=" + gegenKontoNr)
                                                        .Append(" solmerex=" + wg.VbKostenstellenNr)
                                                        .Append(" ktr=" + wg.VbKostentraegerNr)
                                                        .Append(" datum=" + fibuBuchungHbAbgang.Buchungsdatum.ToShortDateString())
                                                        .Append(" text='" + "Abgang RBW " + wg.Bezeichnung + "' KeinSteuerbilanzWert=1 ");
                                                var fehlerNrAbgang = fibuBuchungen.Buchen(parameter.ToString(),
                                                                                          90, ref fehler);
                                                var abgangErfassung = new AfaAfaBuchErfassung
                                                {
                                                    AfaBuchung = fibuBuchungHbAbgang,
                                                    Buchungsherkunft = Buchungsarten.Auto,
                                                    Erfassungsnummer = fehlerNrAbgang,
                                                    Zeitraumnummer = fibuBuchungHbAbgang.ZeitraumNummer
                                                };
                                                manager.InsertNew(abgangErfassung);

                                            }
                                        }
                                        if (fibuBuchungHbTeilabgang != null &&
                                            fibuBuchungHbTeilabgang.AfaBuchungsart == AfaWgBuchungsart.Teilabgang)
                                        {
                                            // Same linking rule as in the direct export. With a
                                            // matching cost-centre entry, a partial disposal that
                                            // has a number gets an extra entry record carrying
                                            // fehlerNr; otherwise it takes the cost-centre number.
                                            if (stammMand.AfaAccessMandant.HasKostenstellen && kostenstellenErfNrs != null)
                                            {
                                                int erfNum;
                                                var solmerexKtr = new SolmerexKtr(wg.VbKostenstellenNr,
                                                                        wg.VbKostentraegerNr);
                                                if (kostenstellenErfNrs.TryGetValue(solmerexKtr, out erfNum))
                                                {
                                                    if (fibuBuchungHbTeilabgang.Erfassungsnummer > 0)
                                                    {
                                                        var teilabgangErfassung = new AfaAfaBuchErfassung
                                                        {
                                                            AfaBuchung = fibuBuchungHbTeilabgang,
                                                            Buchungsherkunft = Buchungsarten.Auto,
                                                            Erfassungsnummer = fehlerNr,
                                                            Zeitraumnummer = fibuBuchungHbTeilabgang.ZeitraumNummer
                                                        };
                                                        manager.InsertNew(teilabgangErfassung);
                                                    }
                                                    else
                                                    {
                                                        fibuBuchungHbTeilabgang.Erfassungsnummer = erfNum;
                                                        afaBuchungManager.UpdateExisting(fibuBuchungHbTeilabgang);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Without cost centres the old number is kept as an
                                                // entry record before the partial disposal takes
                                                // fehlerNr.
                                                if (fibuBuchungHbTeilabgang.Erfassungsnummer > 0)
                                                {
                                                    var abgangErfassung = new AfaAfaBuchErfassung
                                                    {
                                                        AfaBuchung = fibuBuchungHbTeilabgang,
                                                        Buchungsherkunft = Buchungsarten.Auto,
                                                        Erfassungsnummer = fibuBuchungHbTeilabgang.Erfassungsnummer,
                                                        Zeitraumnummer = fibuBuchungHbTeilabgang.ZeitraumNummer
                                                    };
                                                    manager.InsertNew(abgangErfassung);
                                                }
                                                fibuBuchungHbTeilabgang.Erfassungsnummer = fehlerNr;
                                                afaBuchungManager.UpdateExisting(fibuBuchungHbTeilabgang);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //mach das gleiche wie HB nur mit SB Buchung
                                        wg.RefreshAfaBuchungenSb(abschreibungManager.LoadBuchungen<AfaBuchungEStG>(wg.Id));
                                        var fibuBuchungSb = wg.FindBuchungSb(afaMonat.Start, afaMonat.Ende,
                                                                             AfaWgBuchungsart.Kalkulatorische);
                                        var fibuBuchungSbAbgang =
                                            wg.FindBuchungSb(afaMonat.Start, afaMonat.Ende, AfaWgBuchungsart.Abgang);
                                        var fibuBuchungSbTeilabgang =
                                            wg.FindBuchungSb(afaMonat.Start, afaMonat.Ende,
                                                             AfaWgBuchungsart.Teilabgang);

                                        //Abgänge in Extern übergeben so geht es nicht deswegen auf den fibuBuchungen nachbuchen
                                        if (fibuBuchungSbAbgang != null)
                                        {
                                            var erfassungenSbAbgang = new List<AfaAfaBuchEStgErfassung>();
                                            erfassungenSbAbgang.AddRange(
                                                managerEstg.LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(fibuBuchungSbAbgang.Id));
                                            // A tax-side disposal is posted only when no EStG
                                            // entry record links it yet, then linked with the
                                            // returned number.
                                            if (erfassungenSbAbgang.Count == 0)
                                            {
                                                gegenKontoNr = PruefenArchivUebernahme(laufwerk, stammMand, positionen, conMandWrite,
                                                    conRead, position, fibuBuchungSbAbgang.AufwandErtrag >= Math.Round(fibuBuchungSbAbgang.AbgangRestbuchwert, 2), wg);
                                                var parameter =
                                                    new StringBuilder(
                                                        "betrag=" + fibuBuchungSbAbgang.AbgangRestbuchwert.ToString("0.00"))
                                                        .Append(" sh=H")
                                                        .Append(" sts=99")
                                                        .Append(" konto=" + position.Kontonummer)
                                                        .Append(" gegenkonto=" + gegenKontoNr)
                                                        .Append(" solmerex=" + wg.VbKostenstellenNr)
                                                        .Append(" ktr=" + wg.VbKostentraegerNr)
                                                        .Append(" datum=" + fibuBuchungSbAbgang.Buchungsdatum.ToShortDateString())
                                                        .Append(" text='" + "Abgang RBW " + wg.Bezeichnung + "' KeinSteuerbilanzWert=1 ");
                                                var fehlerNrAbgang = fibuBuchungen.Buchen(parameter.ToString(),
                                                                                          90, ref fehler);
                                                var abgangErfassung = new AfaAfaBuchEStgErfassung
                                                {
                                                    AfaBuchungEStG = fibuBuchungSbAbgang,
                                                    Buchungsherkunft = Buchungsarten.Auto,
                                                    Erfassungsnummer = fehlerNrAbgang,
                                                    Zeitraumnummer = fibuBuchungSbAbgang.ZeitraumNummer
                                                };
                                                managerEstg.InsertNew(abgangErfassung);

                                            }
                                        }
                                        if (fibuBuchungSbTeilabgang != null &&
                                            fibuBuchungSbTeilabgang.AfaBuchungsart ==
                                            AfaWgBuchungsart.Teilabgang)
                                        {
                                            // On the tax side a partial disposal is relinked to
                                            // its cost-centre number, or, without cost centres,
                                            // given fehlerNr directly.
                                            if (stammMand.AfaAccessMandant.HasKostenstellen && kostenstellenErfNrs != null)
                                            {
                                                int erfNum;
                                                var solmerexKtr = new SolmerexKtr(wg.VbKostenstellenNr,
                                                                        wg.VbKostentraegerNr);
                                                if (kostenstellenErfNrs.TryGetValue(solmerexKtr, out erfNum))
                                                {
                                                    fibuBuchungSbTeilabgang.Erfassungsnummer = erfNum;
                                                    abschreibungManager.UpdateExisting(fibuBuchungSbTeilabgang);
                                                }
                                            }
                                            else
                                            {
                                                fibuBuchungSbTeilabgang.Erfassungsnummer = fehlerNr;
                                                abschreibungManager.UpdateExisting(fibuBuchungSbTeilabgang);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        progress("Werte speichern...", marquee);
                        // A client without a stored last export date gets one, as SetVollstaendigkeitStatus adds its own value.
                        if (stammMand.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuLetzteDatum) == null)
                            stammMand.WerteSpeicherCollection.AddAfaWerteSpeicher(new AfaWerteSpeicher { Mandant = stammMand, WertTyp = (short)AfaWerteSpeicherWerteTyp.ExportToFibuLetzteDatum });
                        // The input date becomes the stored last export date.
                        stammMand.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuLetzteDatum).WertString = eingabeDatum.ToShortDateString();
                        SaveWerte(pool, stammMand.WerteSpeicherCollection);
                    }
                }
            }
            }
            finally
            {
                if (fibuBuchungen != null)
                {
                    fibuBuchungen.Dispose();
                }
            }

            // As in the direct export, any failure leaves by an exception, so true means the whole
            // run finished.
            return true;
        }

        /// <summary>
        /// Reverses automatically exported depreciation from the month of eingabeDatum to the end
        /// of the current AfA period. It collects HB postings of the direct, manual and imputed
        /// kinds plus disposal and partial disposal ids, and the SB counterparts when buchungsart
        /// is Automatisch. For each side it deletes the linked ledger entries and their entry
        /// records, deletes the ledger depreciation postings read from the client database, and
        /// replays each posting through BuchenAbschreibung as deleted in the ledger. It then
        /// refreshes the assets and sets the last export date back to the end of the previous
        /// month.
        /// </summary>
        [ReadWriteDbAccess]
        public static bool ExportFibuBuchungenLoeschen(string laufwerk, AfaMandant stammMand, AfaWgPositionCollection positionen, DateTime eingabeDatum, DateTime naechstesDatum, Buchungsarten buchungsart,
                                        ProgressChangedDelegate progressChanged)
        {
            if (string.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein zentrales Laufwerk angegeben!","laufwerk");
            if (stammMand == null) throw new ArgumentNullException("stammMand");
            
            const int marquee = -3;

            DateTime datum;
            // The start date of the reversal depends on the period. In a short fiscal year, an
            // input date in the period's first month starts on the period's start day. Otherwise a
            // day-exact period starts at the AfaMonat containing the input date, and any other
            // period at the first of its month. Example: a short year starting on the 15th with an
            // input on the 20th of that month yields the 15th.
            if (stammMand.AktuellerAfaZeitraum.IsRumpfWirtschaftsgjahr && eingabeDatum >= stammMand.AktuellerAfaZeitraum.Beginn && eingabeDatum <= stammMand.AktuellerAfaZeitraum.Ende && eingabeDatum.Month == stammMand.AktuellerAfaZeitraum.Beginn.Month)
            {
                datum = new DateTime(eingabeDatum.Year, eingabeDatum.Month, stammMand.AktuellerAfaZeitraum.Beginn.Day);
            }
            else
            {
                datum = stammMand.AktuellerAfaZeitraum.AfaTaggenau ? stammMand.AktuellerAfaZeitraum.AfaMonate.Find(eingabeDatum).Start : new DateTime(eingabeDatum.Year, eingabeDatum.Month, 1);
            }
            // A start outside the current period stops the method before anything is deleted.
            if (datum < stammMand.AktuellerAfaZeitraum.Beginn || datum > stammMand.AktuellerAfaZeitraum.Ende)
            {
                throw new Exception("Das Datum der nächsten Übergabe liegt nicht im aktuellen Fibu-Zeitraum!");
            }

            ProgressChangedDelegate progress = (statusText, percentComplete) =>
                                                   {
                                                       if (progressChanged != null) progressChanged(statusText, percentComplete);
                                                   };

            progress("Datum geprüft...", marquee);
            // The stored export date becomes the last day of the month before the start. Example:
            // a start in month five sets it to the last day of month four, so the next export
            // begins with month five.
            naechstesDatum = datum.AddMonths(-1);
            naechstesDatum = new DateTime(naechstesDatum.Year, naechstesDatum.Month,DateTime.DaysInMonth(naechstesDatum.Year, naechstesDatum.Month));
            // HB lists: postings to reverse, ids whose entry records are looked up, reloaded
            // postings and loaded entry records. loeschung holds the ids of affected assets for
            // both sides.
            var loeschungsListeHB = new List<AfaBuchung>();
            var erfLoeschungsListeHB = new List<long>();
            var artWGListeHB = new List<AfaBuchung>();
            var afaErfassungenHB = new List<AfaAfaBuchErfassung>();
            var loeschung = new List<long>();

            // SB lists with the same roles as the HB ones above.
            var loeschungsListeSB = new List<AfaBuchungEStG>();
            var erfLoeschungsListeSB = new List<long>();
            var artWGListeSB = new List<AfaBuchungEStG>();
            var afaErfassungenSB = new List<AfaAfaBuchEStgErfassung>();

            progress("Zu löschende Buchungen laden...", marquee);


            foreach (var wg in positionen.Wirtschaftsgueter)
            {
                // Only postings with Auto origin between the start date and the period end are
                // collected, for the direct, manual and imputed kinds.
                loeschungsListeHB.AddRange(wg.GetBuchungenHB(AfaWgBuchungsart.DirekteAbschreibung, Buchungsarten.Auto, datum, stammMand.AktuellerAfaZeitraum.Ende));
                
                loeschungsListeHB.AddRange(wg.GetBuchungenHB(AfaWgBuchungsart.ManuelleAbschreibung, Buchungsarten.Auto, datum, stammMand.AktuellerAfaZeitraum.Ende));
                
                loeschungsListeHB.AddRange(wg.GetBuchungenHB(AfaWgBuchungsart.Kalkulatorische, Buchungsarten.Auto, datum, stammMand.AktuellerAfaZeitraum.Ende));
                
                // Disposals and partial disposals are not reversed themselves. Only their ids are
                // kept, so that their entry records and the ledger entries behind them can be
                // deleted.
                var abgang = wg.FindBuchungHb(datum, stammMand.AktuellerAfaZeitraum.Ende, AfaWgBuchungsart.Abgang);
                if (abgang != null) erfLoeschungsListeHB.Add(abgang.Id);
                
                var teilAbgaenge = wg.FindBuchungenHb(datum, stammMand.AktuellerAfaZeitraum.Ende, AfaWgBuchungsart.Teilabgang);
                foreach (var teilAbgang in teilAbgaenge)
                {
                    if (teilAbgang != null) erfLoeschungsListeHB.Add(teilAbgang.Id);
                }
                // The tax side is collected only when the caller passes Automatisch, while the
                // postings themselves are still filtered by Auto origin.
                if (buchungsart == Buchungsarten.Automatisch)
                {
                    loeschungsListeSB.AddRange(wg.GetBuchungenSB(AfaWgBuchungsart.DirekteAbschreibung, Buchungsarten.Auto, datum, stammMand.AktuellerAfaZeitraum.Ende));
                    loeschungsListeSB.AddRange(wg.GetBuchungenSB(AfaWgBuchungsart.Kalkulatorische, Buchungsarten.Auto, datum, stammMand.AktuellerAfaZeitraum.Ende));
                    loeschungsListeSB.AddRange(wg.GetBuchungenSB(AfaWgBuchungsart.ManuelleAbschreibung, Buchungsarten.Auto, datum, stammMand.AktuellerAfaZeitraum.Ende));
                    var abgangSb = wg.FindBuchungSb(datum, stammMand.AktuellerAfaZeitraum.Ende, AfaWgBuchungsart.Abgang);
                    if (abgangSb != null) erfLoeschungsListeSB.Add(abgangSb.Id);
                    var teilAbgaengeSb = wg.FindBuchungenSb(datum, stammMand.AktuellerAfaZeitraum.Ende, AfaWgBuchungsart.Teilabgang);
                    foreach (var teilAbgang in teilAbgaengeSb)
                    {
                        if (teilAbgang != null) erfLoeschungsListeSB.Add(teilAbgang.Id);
                    }
                }
            }

            using (var mandCon = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, stammMand.AfaAccessMandant.MandNummer))
            {
                // The ledger depreciation postings from the start date are read from the client
                // database before any deletion.
                var fibuAfaBuchungen = AccessDataManager.GetFibuAbschreibungsBuchungenAbDatum(mandCon, stammMand, 1, 90, datum);
                var fibuBuchungen = (BuchenExtern)null;
                short libinr = 0;
                var extSeqNr = 0;
                progress("Zu löschende Buchungen geladen...", marquee);
                using (var pool = new ManagerPool(laufwerk))
                {
                    var wgManager = pool.GetManager<AfaWirtschaftsgutManager>();

                    // The HB deletion, including the entry records of disposals, runs only when at
                    // least one HB posting was collected.
                    if (loeschungsListeHB.Count > 0)
                    {
                        foreach (var buchung in loeschungsListeHB)
                        {
                            // The ids of the postings to reverse join the disposal ids, so one
                            // query loads every entry record that links them to the ledger.
                            erfLoeschungsListeHB.Add(buchung.Id);
                        }
                        var manager = pool.GetManager<AfaAfaBuchErfassungManager>();
                        //erfLoeschungsliste an tabelle mit AfA_Abgang_Erfassungen übergeben
                        afaErfassungenHB.AddRange(manager.LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(erfLoeschungsListeHB));

                        var afaBuchungManager = pool.GetManager<AfaAfaBuchungManager>();
                        progress("Buchungen löschen...", marquee);
                        foreach (var afaErfassung in afaErfassungenHB)
                        {
                            progress("Buchungen löschen...", marquee);
                            // bType stays 0 for Undefiniert and for any origin not listed, so such
                            // entry records are removed without a ledger deletion.
                            var bType = 0;
                            switch (afaErfassung.Buchungsherkunft)
                            {
                                case Buchungsarten.Auto:
                                    {
                                        bType = 1;
                                        break;
                                    }
                                case Buchungsarten.Manuell:
                                    {
                                        bType = 3;
                                        break;
                                    }
                                case Buchungsarten.Automatisch:
                                    {
                                        bType = 5;
                                        break;
                                    }
                                case Buchungsarten.Undefiniert:
                                    break;
                            }
                            if (bType > 0)
                            {
                                // The booking instance is prepared for the record's own origin and
                                // period before the linked ledger entry is deleted by its entry
                                // number.
                                BuchenInstanzCreator.CreateBuchenInstanz(pool, ref libinr, ref fibuBuchungen, afaErfassung.Buchungsherkunft, afaErfassung.Zeitraumnummer, ref extSeqNr, stammMand);
                                fibuBuchungen.Loeschen((int)afaErfassung.Erfassungsnummer);
                            }
                            // The entry record itself is removed in every case, whether or not a
                            // ledger entry was deleted.
                            manager.RemoveExisting(afaErfassung);
                            progress("Buchungen löschen...", marquee);
                        }
                        progress("Fibu-Buchungen löschen...", marquee);
                        // The tax-law branch does not delete these ledger postings again
                        // when both lists are filled.
                        foreach (var fibu in fibuAfaBuchungen)
                        {
                            // Each ledger depreciation posting read above is deleted in its own
                            // period with Auto origin.
                            BuchenInstanzCreator.CreateBuchenInstanz(pool, ref libinr, ref fibuBuchungen, Buchungsarten.Auto, (int)fibu.ZrNr, ref extSeqNr, stammMand);
                            fibuBuchungen.Loeschen((int)fibu.Erfassungsnummer);
                        }
                        progress("Buchungen löschen...", marquee);
                        foreach (var buchung in loeschungsListeHB)
                        {
                            progress("Buchungen löschen...", marquee);
                            // Each affected asset id is listed once, so the reload below queries
                            // it only once.
                            if (!loeschung.Contains(buchung.WirtschaftsgutId))
                            {
                                loeschung.Add(buchung.WirtschaftsgutId);
                            }
                            var fAbUch = new AfaAccessFibuBuchung
                            {
                                Erfassungsnummer = buchung.Erfassungsnummer,
                                AfaWgBuchungsart = buchung.AfaBuchungsart,
                                BuchungsArt = buchung.Buchungsherkunft,
                                ZrNr = (uint)buchung.ZeitraumNummer,
                                InFibuGeloescht = true,
                                Datum = buchung.Buchungsdatum,
                                BuchungHbSb = BetrachtungBilanz.Handelsbilanz
                            };
                            // The asset is taken from the positions or loaded by id, then tied to
                            // the mandant and its AfaAccessMandant before BuchenAbschreibung reads
                            // them.
                            var wg = positionen.FindWirtschaftsgut(buchung.WirtschaftsgutId) ?? wgManager.LoadWirtschaftsgut(buchung.WirtschaftsgutId);
                            wg.StammMandant = stammMand;
                            wg.AccessMandant = stammMand.AfaAccessMandant;
                            // The posting is replayed with InFibuGeloescht set and the commercial
                            // view, so the core posting handles it as deleted in the ledger.
                            BuchenAbschreibung(mandCon, pool, stammMand, positionen, wg, fAbUch);
                            progress("Buchungen löschen...", marquee);
                        }
                        progress("Buchungen gelöscht...", marquee);
                        progress("Wirtschaftsgüter aktualisieren...", marquee);
                        // Postings of all affected assets are reloaded in one query, and every
                        // asset of the positions is refreshed with the reloaded postings that
                        // carry its id.
                        artWGListeHB.AddRange(afaBuchungManager.LoadBuchungen<AfaBuchung>(loeschung));
                        foreach (var wg in positionen.Wirtschaftsgueter)
                        {
                            var wgArtHB = wg;
                            wg.RefreshAfaBuchungenHb(artWGListeHB.FindAll(find => find.WirtschaftsgutId == wgArtHB.Id));
                        }
                        progress("Wirtschaftsgüter aktualisiert...", marquee);
                    }
                    if (loeschungsListeSB.Count > 0)
                    {
                        foreach (var buchung in loeschungsListeSB)
                        {
                            erfLoeschungsListeSB.Add(buchung.Id);
                        }
                        var manager = pool.GetManager<AfaAfaBuchungEstManager>();
                        var managerEStG = pool.GetManager<AfaAfaBuchEStgErfassungManager>();
                        //erfLoeschungsliste an tabelle mit AfA_Abgang_Erfassungen übergeben
                        afaErfassungenSB.AddRange(managerEStG.LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(erfLoeschungsListeSB));

                        // Tax-side entry records are handled exactly as the commercial ones,
                        // through the EStG entry record manager.
                        foreach (var afaErfassung in afaErfassungenSB)
                        {
                            progress("Buchungen löschen...", marquee);
                            var bType = 0;
                            switch (afaErfassung.Buchungsherkunft)
                            {
                                case Buchungsarten.Auto:
                                    {
                                        bType = 1;
                                        break;
                                    }
                                case Buchungsarten.Manuell:
                                    {
                                        bType = 3;
                                        break;
                                    }
                                case Buchungsarten.Automatisch:
                                    {
                                        bType = 5;
                                        break;
                                    }
                                case Buchungsarten.Undefiniert:
                                    break;
                            }
                            if (bType > 0)
                            {
                                BuchenInstanzCreator.CreateBuchenInstanz(pool, ref libinr, ref fibuBuchungen, afaErfassung.Buchungsherkunft, afaErfassung.Zeitraumnummer, ref extSeqNr, stammMand);
                                fibuBuchungen.Loeschen((int)afaErfassung.Erfassungsnummer);
                            }
                            managerEStG.RemoveExisting(afaErfassung);
                            progress("Buchungen löschen...", marquee);
                        }
                        progress("Fibu-Buchungen löschen...", marquee);
                        // The ledger postings are deleted here only when the commercial side had
                        // nothing to delete, so each ledger posting is deleted once.
                        if (loeschungsListeHB.Count == 0)
                        foreach (var fibu in fibuAfaBuchungen)
                        {
                            BuchenInstanzCreator.CreateBuchenInstanz(pool, ref libinr, ref fibuBuchungen, Buchungsarten.Auto, (int)fibu.ZrNr, ref extSeqNr, stammMand);
                            fibuBuchungen.Loeschen((int)fibu.Erfassungsnummer);
                        }
                        progress("Buchungen löschen...", marquee);
                        foreach (var buchung in loeschungsListeSB)
                        {
                            progress("Buchungen löschen...", marquee);
                            if (!loeschung.Contains(buchung.WirtschaftsgutId))
                            {
                                loeschung.Add(buchung.WirtschaftsgutId);
                            }
                            var fAbUch = new AfaAccessFibuBuchung
                            {
                                Erfassungsnummer = buchung.Erfassungsnummer,
                                AfaWgBuchungsart = buchung.AfaBuchungsart,
                                BuchungsArt = buchung.Buchungsherkunft,
                                ZrNr = (uint)buchung.ZeitraumNummer,
                                InFibuGeloescht = true,
                                Datum = buchung.Buchungsdatum,
                                BuchungHbSb = BetrachtungBilanz.Steuerbilanz
                            };
                            var wg = positionen.FindWirtschaftsgut(buchung.WirtschaftsgutId) ?? wgManager.LoadWirtschaftsgut(buchung.WirtschaftsgutId);
                            wg.StammMandant = stammMand;
                            wg.AccessMandant = stammMand.AfaAccessMandant;
                            // Tax postings are replayed as deleted in the ledger with the
                            // Steuerbilanz view.
                            BuchenAbschreibung(mandCon, pool, stammMand, positionen, wg, fAbUch);
                            progress("Buchungen löschen...", marquee);
                        }
                        artWGListeSB.AddRange(manager.LoadBuchungen<AfaBuchungEStG>(loeschung));
                        foreach (var wg in positionen.Wirtschaftsgueter)
                        {
                            var wgArtHB = wg;
                            wg.RefreshAfaBuchungenSb(artWGListeSB.FindAll(find => find.WirtschaftsgutId == wgArtHB.Id));
                        }
                    }
                    // The booking instance, when one was created, is disposed after both sides are
                    // done.
                    if (fibuBuchungen != null)
                    {
                        fibuBuchungen.Dispose();
                    }

                    progress("Werte speichern...", marquee);
                    // A client without a stored last export date gets one, as SetVollstaendigkeitStatus adds its own value.
                    if (stammMand.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuLetzteDatum) == null)
                        stammMand.WerteSpeicherCollection.AddAfaWerteSpeicher(new AfaWerteSpeicher { Mandant = stammMand, WertTyp = (short)AfaWerteSpeicherWerteTyp.ExportToFibuLetzteDatum });
                    // The end of the previous month becomes the stored export date;
                    // DateTime.MinValue would be stored as an empty string.
                    stammMand.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuLetzteDatum).WertString = naechstesDatum == DateTime.MinValue ? string.Empty : naechstesDatum.ToShortDateString();
                    SaveWerte(pool, stammMand.WerteSpeicherCollection);
                }
            }
            return true;
        }

        /// <summary>
        /// Tax-side work of the direct export for one account and month. It first reverses direct
        /// depreciation of assets acquired in the current year whose depreciation start changed. It
        /// then removes zero-valued postings of takeovers without validity, posts each depreciable
        /// asset through BuchenAbschreibung, and adds its amount to betrag or to the cost-centre
        /// map. Finally it appends disposal assets to wgs for the caller's disposal pass. fehler,
        /// betrag and korrekturbetrag are shared with the caller through ref.
        /// </summary>
        private static void SetDirektSteuerbilanz(VallaliaDbConnection mandConWrite, AfaWgPositionCollection positionen, AfaMandant stammMand, AfaAfaBuchungEstManager buchMgr,
            AfaWirtschaftsgutManager wgMgr, List<AfaWirtschaftsgut> wgs, Dictionary<SolmerexKtr, decimal> kostenstellenBetraege, ref decimal korrekturbetrag, ManagerPool pool,
            DateTime dt, AfaWgKonto k, ulong gegenKontoNr,
            BuchenExtern buchen, ref string[] fehler, ref decimal betrag, uint zrNr)
        {
            // First pass: the assets whose tax depreciation start changed, as seen at the given
            // date.
            wgs.AddRange(k.GetWirtschaftsgueterBeginnAfaSbChanged(dt));

            foreach (var wg in wgs)
            {
                // For parents every inner asset is checked, whatever the pool method.
                if (wg.IsParent)
                {
                    foreach (var inWg in wg.Wirtschaftsgueter)
                    {
                        HandleBeginnDirektAbschreibungChangedSb(positionen, mandConWrite, stammMand, buchMgr, wgMgr, k, gegenKontoNr,
                                                                inWg, buchen, ref fehler);
                    }
                }
                else
                {
                    HandleBeginnDirektAbschreibungChangedSb(positionen, mandConWrite, stammMand, buchMgr, wgMgr, k, gegenKontoNr,
                                                       wg, buchen, ref fehler);
                }
            }

            // The list is emptied so the second pass starts with only the depreciable assets.
            wgs.Clear();
            CheckKorrekturAltbestand(stammMand, buchMgr, pool, dt, k, AfaWgBuchungsart.DirekteAbschreibung);
            wgs.AddRange(k.GetAbzuschreibendeWgSteuerrecht(dt));

            foreach (var wg in wgs)
            {
                // Pool parents that do not use Methode2 and have children are depreciated per
                // inner asset, each only when CheckIsAbzuschreibenSb accepts it for the date.
                if (wg.IsParent && wg.GwgBerechnungsMethode != GwgPoolBerechnungsMethode.Methode2 && wg.ChildsCount > 0)
                {
                    foreach (var inWg in wg.Wirtschaftsgueter)
                    {
                        inWg.RefreshAfaBuchungenSb(buchMgr.LoadBuchungen<AfaBuchungEStG>(inWg.Id));
                        if (inWg.CheckIsAbzuschreibenSb(dt))
                        {
                            korrekturbetrag = 0;
                            var fibu = new AfaAccessFibuBuchung
                                {
                                    AfaWgBuchungsart = AfaWgBuchungsart.DirekteAbschreibung,
                                    Datum = dt,
                                    ZrNr = zrNr,
                                    BuchungHbSb = BetrachtungBilanz.Steuerbilanz,
                                    BuchungsArt = Buchungsarten.Auto
                                };
                            // The latest SB posting up to the date, found by LetzteBuchungSbOhneBa
                            // with ManuelleAbschreibung, decides about corrections. Only a posting
                            // dated after the period start counts.
                            var afaBuchungDirektAb = inWg.LetzteBuchungSbOhneBa(dt, AfaWgBuchungsart.ManuelleAbschreibung);
                            if (afaBuchungDirektAb != null && afaBuchungDirektAb.Buchungsdatum > stammMand.AktuellerAfaZeitraum.Beginn)
                            {
                                if (afaBuchungDirektAb.AfaBuchungsart == AfaWgBuchungsart.DirekteAbschreibung)
                                {
                                    // A direct posting with undefined origin, no entry number and
                                    // a date after the period start up to its end is removed
                                    // before posting.
                                    if (afaBuchungDirektAb.Buchungsherkunft == Buchungsarten.Undefiniert &&
                                        afaBuchungDirektAb.Erfassungsnummer == 0 &&
                                        afaBuchungDirektAb.Buchungsdatum > stammMand.AktuellerAfaZeitraum.Beginn &&
                                        afaBuchungDirektAb.Buchungsdatum <= stammMand.AktuellerAfaZeitraum.Ende)
                                    {
                                        buchMgr.RemoveExisting(afaBuchungDirektAb);
                                    }

                                    // A remaining posting whose running amount differs from the
                                    // booked one turns this into a correction of its entry.
                                    // Example: AfaLaufend 250 and AfaGebucht 200 give
                                    // korrekturbetrag 50, and 50 is added instead of the month's
                                    // amount.
                                    if (!afaBuchungDirektAb.Geloescht && afaBuchungDirektAb.AfaLaufend != afaBuchungDirektAb.AfaGebucht)
                                    {
                                        fibu.Erfassungsnummer = afaBuchungDirektAb.Erfassungsnummer;
                                        fibu.IsKorrektur = true;
                                        korrekturbetrag = afaBuchungDirektAb.AfaLaufend - afaBuchungDirektAb.AfaGebucht;
                                    }
                            }
                            }
                            BuchenAbschreibung(mandConWrite, pool, stammMand, positionen, inWg, fibu);

                            // Postings are reloaded after BuchenAbschreibung, so
                            // AbschreibungsBetragSb reads the amount just posted.
                            inWg.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(pool, inWg.Id).Values);

                            // Amounts go to the cost-centre map when the mandant has cost centres
                            // and the map exists, otherwise to betrag. The correction difference
                            // takes precedence over the regular amount.
                            if (stammMand.AfaAccessMandant.HasKostenstellen && kostenstellenBetraege != null)
                            {
                                var solmerex = new SolmerexKtr(inWg.VbKostenstellenNr, inWg.VbKostentraegerNr);
                                if (!kostenstellenBetraege.ContainsKey(solmerex))
                                    kostenstellenBetraege.Add(solmerex, korrekturbetrag != 0 ? korrekturbetrag : inWg.AbschreibungsBetragSb(dt));
                                else
                                {
                                    if (korrekturbetrag != 0)
                                    {
                                        kostenstellenBetraege[solmerex] += korrekturbetrag;
                                    }
                                    else
                                    {
                                        kostenstellenBetraege[solmerex] += inWg.AbschreibungsBetragSb(dt);
                                    }
                                }
                            }
                            else
                            {
                                if (korrekturbetrag != 0)
                                {
                                    betrag += korrekturbetrag;
                                }
                                else
                                {
                                    betrag += inWg.AbschreibungsBetragSb(dt);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Single assets and Methode2 parents are posted directly, without the
                    // CheckIsAbzuschreibenSb test, under the same correction rule.
                    korrekturbetrag = 0;
                    var fibu = new AfaAccessFibuBuchung
                        {
                            AfaWgBuchungsart = AfaWgBuchungsart.DirekteAbschreibung,
                            Datum = dt,
                            ZrNr = zrNr,
                            BuchungHbSb = BetrachtungBilanz.Steuerbilanz,
                            BuchungsArt = Buchungsarten.Auto
                        };
                    var afaBuchungDirektAb = wg.LetzteBuchungSbOhneBa(dt, AfaWgBuchungsart.ManuelleAbschreibung);
                    if (afaBuchungDirektAb != null && afaBuchungDirektAb.Buchungsdatum > stammMand.AktuellerAfaZeitraum.Beginn)
                    {
                        if (afaBuchungDirektAb.AfaBuchungsart == AfaWgBuchungsart.DirekteAbschreibung)
                        {
                            if (afaBuchungDirektAb.Buchungsherkunft == Buchungsarten.Undefiniert &&
                                afaBuchungDirektAb.Erfassungsnummer == 0 &&
                                afaBuchungDirektAb.Buchungsdatum > stammMand.AktuellerAfaZeitraum.Beginn &&
                                afaBuchungDirektAb.Buchungsdatum <= stammMand.AktuellerAfaZeitraum.Ende)
                            {
                                buchMgr.RemoveExisting(afaBuchungDirektAb);
                            }

                            if (!afaBuchungDirektAb.Geloescht && afaBuchungDirektAb.AfaLaufend != afaBuchungDirektAb.AfaGebucht)
                            {
                                fibu.Erfassungsnummer = afaBuchungDirektAb.Erfassungsnummer;
                                fibu.IsKorrektur = true;
                                korrekturbetrag = afaBuchungDirektAb.AfaLaufend - afaBuchungDirektAb.AfaGebucht;
                            }
                        }
                    }
                    BuchenAbschreibung(mandConWrite, pool, stammMand, positionen, wg, fibu);

                    wg.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(pool, wg.Id).Values);
                    if (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
                    {
                        wg.RefreshParentWgAfaBuchungenSb(buchMgr.LoadBuchungen<AfaBuchungEStG>(wg.Id));
                    }

                    if (stammMand.AfaAccessMandant.HasKostenstellen && kostenstellenBetraege != null)
                    {
                        var solmerex = new SolmerexKtr(wg.VbKostenstellenNr, wg.VbKostentraegerNr);
                        if (!kostenstellenBetraege.ContainsKey(solmerex))
                            kostenstellenBetraege.Add(solmerex, korrekturbetrag != 0 ? korrekturbetrag : wg.AbschreibungsBetragSb(dt));
                        else
                        {
                            if (korrekturbetrag != 0)
                            {
                                kostenstellenBetraege[solmerex] += korrekturbetrag;
                            }
                            else
                            {
                                kostenstellenBetraege[solmerex] += wg.AbschreibungsBetragSb(dt);
                            }
                        }
                    }
                    else
                    {
                        if (korrekturbetrag != 0)
                        {
                            betrag += korrekturbetrag;
                        }
                        else
                        {
                            betrag += wg.AbschreibungsBetragSb(dt);
                        }
                    }
                }
            }
            

            // These disposal assets are appended after the posting loop, so they are not
            // depreciated here. The caller's per-asset loop reads them from wgs for residual-value
            // and partial disposal postings. The range runs from the first of the month to the
            // date.
            wgs.AddRange(k.GetWgsAbgangRbwKeineAfaSteuerrecht(new DateTime(dt.Year, dt.Month, 1), dt));
            wgs.AddRange(k.GetWgsAbgangRbwVollUmgebuchtSteuerrecht(new DateTime(dt.Year, dt.Month, 1), dt));
            wgs.AddRange(k.GetWgsAbgangRbwBeginnAfaLaterSteuerrecht(new DateTime(dt.Year, dt.Month, 1), dt));
        }

        /// <summary>
        /// Commercial counterpart of SetDirektSteuerbilanz, using HB postings and the HB booking
        /// manager. No old-stock cleanup runs before the depreciable assets are read.
        /// </summary>
        private static void SetDirektHandelsbilanz(VallaliaDbConnection mandConWrite, AfaWgPositionCollection positionen, AfaMandant stammMand, AfaAfaBuchungManager buchMgr,
            AfaWirtschaftsgutManager wgMgr, List<AfaWirtschaftsgut> wgs, Dictionary<SolmerexKtr, decimal> kostenstellenBetraege, ref decimal korrekturbetrag, ManagerPool pool,
            DateTime dt, AfaWgKonto k, ulong gegenKontoNr,
            BuchenExtern buchen, ref string[] fehler, ref decimal betrag, uint zrNr)
        {
            wgs.AddRange(k.GetWirtschaftsgueterBeginnAfaHbChanged(dt));

            foreach (var wg in wgs)
            {

                if (wg.IsParent)
                {
                    foreach (var inWg in wg.Wirtschaftsgueter)
                    {
                        HandleBeginnDirektAbschreibungChangedHb(positionen,mandConWrite, stammMand, buchMgr, wgMgr, k, gegenKontoNr,
                                                                inWg, buchen, ref fehler);
                    }
                }
                else
                {
                    HandleBeginnDirektAbschreibungChangedHb(positionen,mandConWrite, stammMand, buchMgr, wgMgr, k, gegenKontoNr,
                                                            wg, buchen, ref fehler);
                }
            }
            
            wgs.Clear();
            wgs.AddRange(k.GetAbzuschreibendeWgHandelsrecht(dt));

            foreach (var wg in wgs)
            {
                if (wg.IsParent && wg.GwgBerechnungsMethode != GwgPoolBerechnungsMethode.Methode2 && wg.ChildsCount > 0)
                {
                    foreach (var inWg in wg.Wirtschaftsgueter)
                    {
                        inWg.RefreshAfaBuchungenHb(buchMgr.LoadBuchungen<AfaBuchung>(inWg.Id));
                        // Inner assets of pool parents are checked with CheckIsAbzuschreibenHb
                        // after their HB postings were reloaded.
                        if (inWg.CheckIsAbzuschreibenHb(dt))
                        {
                            korrekturbetrag = 0;
                            var fibu = new AfaAccessFibuBuchung
                                {
                                    AfaWgBuchungsart = AfaWgBuchungsart.DirekteAbschreibung,
                                    Datum = dt,
                                    ZrNr = zrNr,
                                    BuchungHbSb = BetrachtungBilanz.Handelsbilanz,
                                    BuchungsArt = Buchungsarten.Auto
                                };
                            // Same correction rule as on the tax side, using LetzteBuchungHbOhneBa
                            // with ManuelleAbschreibung.
                            var afaBuchungDirektAb = inWg.LetzteBuchungHbOhneBa(dt, AfaWgBuchungsart.ManuelleAbschreibung);
                            if (afaBuchungDirektAb != null && afaBuchungDirektAb.Buchungsdatum > stammMand.AktuellerAfaZeitraum.Beginn)
                            {
                                if (afaBuchungDirektAb.AfaBuchungsart == AfaWgBuchungsart.DirekteAbschreibung)
                                {
                                    if (afaBuchungDirektAb.Buchungsherkunft == Buchungsarten.Undefiniert &&
                                        afaBuchungDirektAb.Erfassungsnummer == 0 &&
                                        afaBuchungDirektAb.Buchungsdatum > stammMand.AktuellerAfaZeitraum.Beginn &&
                                        afaBuchungDirektAb.Buchungsdatum <= stammMand.AktuellerAfaZeitraum.Ende)
                                    {
                                        buchMgr.RemoveExisting(afaBuchungDirektAb);
                                    }

                                    if (!afaBuchungDirektAb.Geloescht && afaBuchungDirektAb.AfaLaufend != afaBuchungDirektAb.AfaGebucht)
                                    {
                                        fibu.Erfassungsnummer = afaBuchungDirektAb.Erfassungsnummer;
                                        fibu.IsKorrektur = true;
                                        korrekturbetrag = afaBuchungDirektAb.AfaLaufend - afaBuchungDirektAb.AfaGebucht;
                                    }
                                }
                            }
                            BuchenAbschreibung(mandConWrite, pool, stammMand, positionen, inWg, fibu);

                            inWg.RefreshAfaBuchungenHb(buchMgr.LoadBuchungen<AfaBuchung>(inWg.Id));

                            if (stammMand.AfaAccessMandant.HasKostenstellen && kostenstellenBetraege != null)
                            {
                                var solmerex = new SolmerexKtr(inWg.VbKostenstellenNr, inWg.VbKostentraegerNr);
                                if (!kostenstellenBetraege.ContainsKey(solmerex))
                                    kostenstellenBetraege.Add(solmerex, korrekturbetrag != 0 ? korrekturbetrag : inWg.AbschreibungsBetragHb(dt));
                                else
                                {
                                    if (korrekturbetrag != 0)
                                    {
                                        kostenstellenBetraege[solmerex] += korrekturbetrag;
                                    }
                                    else
                                    {
                                        kostenstellenBetraege[solmerex] += inWg.AbschreibungsBetragHb(dt);
                                    }
                                }
                            }
                            else
                            {
                                if (korrekturbetrag != 0)
                                {
                                    betrag += korrekturbetrag;
                                }
                                else
                                {
                                    betrag += inWg.AbschreibungsBetragHb(dt);
                                }
                            }
                        }
                    }
                }
                else
                {
                    korrekturbetrag = 0;
                    var fibu = new AfaAccessFibuBuchung
                        {
                            AfaWgBuchungsart = AfaWgBuchungsart.DirekteAbschreibung,
                            Datum = dt,
                            ZrNr = zrNr,
                            BuchungHbSb = BetrachtungBilanz.Handelsbilanz,
                            BuchungsArt = Buchungsarten.Auto
                        };
                    var afaBuchungDirektAb = wg.LetzteBuchungHbOhneBa(dt, AfaWgBuchungsart.ManuelleAbschreibung);
                    if (afaBuchungDirektAb != null && afaBuchungDirektAb.Buchungsdatum > stammMand.AktuellerAfaZeitraum.Beginn)
                    {
                        if (afaBuchungDirektAb.AfaBuchungsart == AfaWgBuchungsart.DirekteAbschreibung)
                        {
                            if (afaBuchungDirektAb.Buchungsherkunft == Buchungsarten.Undefiniert &&
                                afaBuchungDirektAb.Erfassungsnummer == 0 &&
                                afaBuchungDirektAb.Buchungsdatum > stammMand.AktuellerAfaZeitraum.Beginn &&
                                afaBuchungDirektAb.Buchungsdatum <= stammMand.AktuellerAfaZeitraum.Ende)
                            {
                                buchMgr.RemoveExisting(afaBuchungDirektAb);
                            }

                            if (!afaBuchungDirektAb.Geloescht && afaBuchungDirektAb.AfaLaufend != afaBuchungDirektAb.AfaGebucht)
                            {
                                fibu.Erfassungsnummer = afaBuchungDirektAb.Erfassungsnummer;
                                fibu.IsKorrektur = true;
                                korrekturbetrag = afaBuchungDirektAb.AfaLaufend - afaBuchungDirektAb.AfaGebucht;
                            }
                        }
                    }
                    // The asset and, for Methode2 parents, the parent collection are reloaded, so
                    // AbschreibungsBetragHb reads the new posting.
                    BuchenAbschreibung(mandConWrite, pool, stammMand, positionen, wg, fibu);

                    wg.RefreshAfaBuchungenHb(AfaLoader.LoadAfaBuchungen(pool, wg.Id).Values);
                    if (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
                    {
                        wg.RefreshParentWgAfaBuchungenHb(buchMgr.LoadBuchungen<AfaBuchung>(wg.Id));
                    }

                    if (stammMand.AfaAccessMandant.HasKostenstellen && kostenstellenBetraege != null)
                    {
                        var solmerex = new SolmerexKtr(wg.VbKostenstellenNr, wg.VbKostentraegerNr);
                        if (!kostenstellenBetraege.ContainsKey(solmerex))
                            kostenstellenBetraege.Add(solmerex, korrekturbetrag != 0 ? korrekturbetrag : wg.AbschreibungsBetragHb(dt));
                        else
                        {
                            if (korrekturbetrag != 0)
                            {
                                kostenstellenBetraege[solmerex] += korrekturbetrag;
                            }
                            else
                            {
                                kostenstellenBetraege[solmerex] += wg.AbschreibungsBetragHb(dt);
                            }
                        }
                    }
                    else
                    {
                        if (korrekturbetrag != 0)
                        {
                            betrag += korrekturbetrag;
                        }
                        else
                        {
                            betrag += wg.AbschreibungsBetragHb(dt);
                        }
                    }
                }
            }
            

            // Commercial disposal assets of the month are appended for the caller's disposal pass,
            // as on the tax side.
            wgs.AddRange(k.GetWgsAbgangRbwKeineAfaHandelsrecht(new DateTime(dt.Year, dt.Month, 1), dt));
            wgs.AddRange(k.GetWgsAbgangRbwVollUmgebuchtHandelsrecht(new DateTime(dt.Year, dt.Month, 1), dt));
            wgs.AddRange(k.GetWgsAbgangRbwBeginnAfaLaterHandelsrecht(new DateTime(dt.Year, dt.Month, 1), dt));
        }

        /// <summary>
        /// Removes tax postings of kind ba that carry neither running nor booked depreciation, for
        /// assets of the account whose SB acquisition posting is UebernahmeOhneGueltigkeit. Only
        /// postings inside the ledger period of dt are touched, and none in a month that contains a
        /// disposal. Assets that lost a posting are reloaded afterwards. When no period matches dt,
        /// nothing happens.
        /// </summary>
        private static void CheckKorrekturAltbestand(AfaMandant stammMand, AfaAfaBuchungEstManager buchMgr, ManagerPool pool, DateTime dt, AfaWgKonto k,
            AfaWgBuchungsart ba)
        {
            var zr = stammMand.ZeitraumCollection.GetZeitraumByDate(dt);
            AfaMonat afaMon = null;
            if (zr != null)
            {
                foreach (var wg in k.Wirtschaftsgueter)
                {
                    var needsUpdate = false;
                    if (wg.AnschaffungsbuchungSb != null)
                    {
                        if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.UebernahmeOhneGueltigkeit)
                        {
                            foreach (var buchung in wg.BuchungSbCollection)
                            {
                                // korrigiert von Direkter Abschreibung auf artabhaengige Direkte Abschreibung
                                if (zr.Beginn <= buchung.Buchungsdatum && zr.Ende >= buchung.Buchungsdatum && (buchung.AfaBuchungsart == ba))
                                {
                                    // The AfA month of the posting is looked up so that a disposal
                                    // in that month protects it. When no month is found, the
                                    // posting can still be removed.
                                    afaMon = zr.AfaMonate.Find(buchung.Buchungsdatum);
                                    if (afaMon == null || !wg.CheckHasBuchung(afaMon.Start, afaMon.Ende, AfaWgBuchungsart.Abgang)) // nur löschen wenn nicht Abgangsmonat
                                    {
                                        // Only postings with zero running and zero booked
                                        // depreciation are removed, so anything that carries an
                                        // amount stays.
                                        if (buchung.AfaLaufend == 0 && buchung.AfaGebucht == 0)
                                        {
                                            buchMgr.RemoveExisting(buchung);
                                            needsUpdate = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (needsUpdate)
                    {
                        // The reload runs once per asset after all its removals, not after each
                        // one.
                        wg.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(pool, wg.Id).Values);
                    }
                }
            }
        }

        /// <summary>
        /// Writes back the mandant's stored values: items with Id 0 are inserted, changed items
        /// with an Id are updated, and unchanged stored items are left alone.
        /// </summary>
        private static void SaveWerte(ManagerPool pool, AfaAfaWerteSpeicherCollection werteSpeicherCollection)
        {
            var manager = pool.GetManager<AfaWerteSpeicherManager>();
            foreach (var item in werteSpeicherCollection)
            {
                if (item.Changed || item.Id == 0)
                {
                    if (item.Id == 0)
                    {
                        manager.InsertNew(item);
                    }
                    else
                    {
                        manager.UpdateExisting(item);
                    }
                }
            }
        }

        /// <summary>
        /// Reverses direct HB depreciation of an asset acquired in the current fiscal year, or in
        /// the AfA period when no fiscal year is set, whose depreciation start now lies after some
        /// of its postings. Postings already marked deleted are replayed as deleted in the ledger.
        /// Direct postings dated before BeginnAbschreibung get a storno posting of the booked
        /// amount and are then replayed the same way. Nothing happens when neither period exists or
        /// the acquisition lies outside it.
        /// </summary>
        internal static void HandleBeginnDirektAbschreibungChangedHb(AfaWgPositionCollection positionen, VallaliaDbConnection mandConWrite, AfaMandant stammMand, AfaAfaBuchungManager buchMgr,
                                                           AfaWirtschaftsgutManager wgMgr, AfaWgKonto konto, UInt64 gkNr,
                                                           AfaWirtschaftsgut wg, BuchenExtern buchen, ref string[] fehler)
        {
            if (konto == null) throw new ArgumentNullException("konto");
            if (wg == null) throw new ArgumentNullException("wg");

            var zf = stammMand.AktuellesWirtschaftsjahr;
            if (zf == null)
                zf = stammMand.AktuellerAfaZeitraum;
            if (zf == null)
                return;

            // Only assets acquired inside the chosen period are checked.
            if (AfaZeitraum.IsDatuminZeitraum(zf, wg.AnschaffungsbuchungHb.Buchungsdatum))
            {
                // The loop enumerates the original asset's collection while wg is reassigned
                // inside it to a freshly loaded instance. Later iterations compare against that
                // instance's BeginnAbschreibung, and the final refresh uses the last instance
                // loaded.
                foreach (var buchung in wg.BuchungHbCollection)
                {
                    AfaAccessFibuBuchung fibu = null;
                    // Bei Fibuexport muss die geänderte Direkte Abschreibung (gelöschte Abschreibung) aus der FIBU 
                    // in das Archive zurück übernommen werden deswegen muss das einfach über den InFibuGeloescht = true Flag 
                    // gemacht werden
                    if (buchung.Geloescht)
                    {
                        fibu = new AfaAccessFibuBuchung();
                        fibu.Erfassungsnummer = buchung.Erfassungsnummer;
                        fibu.AfaWgBuchungsart = buchung.AfaBuchungsart;
                        fibu.BuchungsArt = buchung.Buchungsherkunft;
                        fibu.ZrNr = (uint)buchung.ZeitraumNummer;
                        fibu.InFibuGeloescht = true;
                        fibu.Datum = buchung.Buchungsdatum;
                        fibu.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
                        wg = wgMgr.LoadWirtschaftsgut(buchung.WirtschaftsgutId);
                        wg.StammMandant = stammMand;
                        wg.AccessMandant = stammMand.AfaAccessMandant;
                        BuchenAbschreibung(mandConWrite, wgMgr.Pool, stammMand, positionen, wg, fibu);
                    }
                    else if (buchung.AfaBuchungsart == AfaWgBuchungsart.DirekteAbschreibung)
                    {
                        // Only direct postings dated before the depreciation start are reversed.
                        // Example: with BeginnAbschreibung in month four, a direct posting of
                        // month two with AfaGebucht 80 gets a storno posting of 80.
                        if (buchung.Buchungsdatum < wg.BeginnAbschreibung)
                        {
                            var value = buchung.AfaGebucht;
                            var parameter = new StringBuilder();
                            // With cost centres the storno carries the asset's cost centre and
                            // cost unit. KeinSteuerbilanzWert is 1 in BilMoG periods and 0
                            // otherwise.
                            if (stammMand.AfaAccessMandant.HasKostenstellen)
                            {
                                parameter.Append("betrag=" + value.ToString("0.00"))
                                    .Append(" sh=H")
                                    .Append(" sts=99")
                                    .Append(" konto=" + konto.Kontonummer)
                                    .Append(" gegenkonto=" + gkNr)
                                    .Append(" solmerex=" + wg.VbKostenstellenNr)
                                    .Append(" ktr=" + wg.VbKostentraegerNr)
                                    .Append(" datum=" + buchung.Buchungsdatum.ToShortDateString())
                                    .Append(" text='" + ("Storno: " + wg.Bezeichnung + " AfA " +
                                                         buchung.Buchungsdatum.ToString("dd.MM.yyyy")) + "'")
                                    .Append(" KeinSteuerbilanzWert=" + (stammMand.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) + " ");
                            }
                            else
                            {
                                parameter.Append("betrag=" + value.ToString("0.00"))
                                    .Append(" sh=H")
                                    .Append(" sts=99")
                                    .Append(" konto=" + konto.Kontonummer)
                                    .Append(" gegenkonto=" + gkNr)
                                    .Append(" datum=" + buchung.Buchungsdatum.ToShortDateString())
                                    .Append(" text='" + ("Storno: " + wg.Bezeichnung + " AfA " +
                                                         buchung.Buchungsdatum.ToString("dd.MM.yyyy")) + "'")
                                    .Append(" KeinSteuerbilanzWert=" + (stammMand.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) + " ");
                            }
                            // The storno's returned number is not kept; fehler receives its
                            // messages.
                            buchen.Buchen(parameter.ToString(), 90, ref fehler);
                            fibu = new AfaAccessFibuBuchung
                                {
                                    Erfassungsnummer = buchung.Erfassungsnummer,
                                    AfaWgBuchungsart = buchung.AfaBuchungsart,
                                    BuchungsArt = buchung.Buchungsherkunft,
                                    ZrNr = (uint)buchung.ZeitraumNummer,
                                    InFibuGeloescht = true,
                                    Datum = buchung.Buchungsdatum,
                                    BuchungHbSb = BetrachtungBilanz.Handelsbilanz
                                };
                            wg = wgMgr.LoadWirtschaftsgut(buchung.WirtschaftsgutId);
                            wg.StammMandant = stammMand;
                            wg.AccessMandant = stammMand.AfaAccessMandant;
                            BuchenAbschreibung(mandConWrite, wgMgr.Pool, stammMand, positionen, wg, fibu);
                        }
                    }
                }
                // The asset is refreshed once, after all postings were handled.
                wgMgr.RefreshWirtschaftsgut(wg, stammMand);
            }
        }

        /// <summary>
        /// Tax counterpart of HandleBeginnDirektAbschreibungChangedHb, working on SB postings and
        /// replaying them with the Steuerbilanz view; it also checks buchMgr.
        /// </summary>
        private static void HandleBeginnDirektAbschreibungChangedSb(AfaWgPositionCollection positionen, VallaliaDbConnection mandConWrite, AfaMandant stammMand, AfaAfaBuchungEstManager buchMgr,
                                                           AfaWirtschaftsgutManager wgMgr, AfaWgKonto konto, UInt64 gkNr,
                                                           AfaWirtschaftsgut wg, BuchenExtern buchen, ref string[] fehler)
        {
            if (buchMgr == null) throw new ArgumentNullException("buchMgr");
            if (konto == null) throw new ArgumentNullException("konto");
            if (wg == null) throw new ArgumentNullException("wg");

            var zf = stammMand.AktuellesWirtschaftsjahr;
            if (zf == null)
                zf = stammMand.AktuellerAfaZeitraum;
            if (zf == null)
                return;

            // Same period rule: only assets whose SB acquisition posting lies in the current
            // fiscal year, or in the AfA period, are checked.
            if (AfaZeitraum.IsDatuminZeitraum(zf, wg.AnschaffungsbuchungSb.Buchungsdatum))
            {
                foreach (var buchung in wg.BuchungSbCollection)
                {
                    AfaAccessFibuBuchung fibu;
                    // Bei Fibuexport muss die geänderte Direkte Abschreibung (gelöschte Abschreibung) aus der FIBU 
                    // in das Archive zurück übernommen werden deswegen muss das einfach über den InFibuGeloescht = true Flag 
                    // gemacht werden
                    if (buchung.Geloescht)
                    {
                        fibu = new AfaAccessFibuBuchung
                        {
                            Erfassungsnummer = buchung.Erfassungsnummer,
                            AfaWgBuchungsart = buchung.AfaBuchungsart,
                            BuchungsArt = buchung.Buchungsherkunft,
                            ZrNr = (uint)buchung.ZeitraumNummer,
                            InFibuGeloescht = true,
                            Datum = buchung.Buchungsdatum,
                            BuchungHbSb = BetrachtungBilanz.Steuerbilanz,
                        };
                        wg = wgMgr.LoadWirtschaftsgut(buchung.WirtschaftsgutId);
                        wg.StammMandant = stammMand;
                        wg.AccessMandant = stammMand.AfaAccessMandant;
                        BuchenAbschreibung(mandConWrite, wgMgr.Pool, stammMand, positionen, wg, fibu);
                    }
                    else if (buchung.AfaBuchungsart == AfaWgBuchungsart.DirekteAbschreibung)
                    {
                        // As on the commercial side, a direct SB posting before the depreciation
                        // start gets a storno of its booked amount before it is replayed as
                        // deleted.
                        if (buchung.Buchungsdatum < wg.BeginnAbschreibung)
                        {
                            var value = buchung.AfaGebucht;
                            var parameter = new StringBuilder();
                            if (stammMand.AfaAccessMandant.HasKostenstellen)
                            {
                                parameter.Append("betrag=" + value.ToString("0.00"))
                                    .Append(" sh=H")
                                    .Append(" sts=99")
                                    .Append(" konto=" + konto.Kontonummer)
                                    .Append(" gegenkonto=" + gkNr)
                                    .Append(" solmerex=" + wg.VbKostenstellenNr)
                                    .Append(" ktr=" + wg.VbKostentraegerNr)
                                    .Append(" datum=" + buchung.Buchungsdatum.ToShortDateString())
                                    .Append(" text='" + ("Storno: " + wg.Bezeichnung + " AfA " +
                                                         buchung.Buchungsdatum.ToString("dd.MM.yyyy")) + "'")
                                    .Append(" KeinSteuerbilanzWert=" + (stammMand.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) + " ");
                            }
                            else
                            {
                                parameter.Append("betrag=" + value.ToString("0.00"))
                                    .Append(" sh=H")
                                    .Append(" sts=99")
                                    .Append(" konto=" + konto.Kontonummer)
                                    .Append(" gegenkonto=" + gkNr)
                                    .Append(" datum=" + buchung.Buchungsdatum.ToShortDateString())
                                    .Append(" text='" + ("Storno: " + wg.Bezeichnung + " AfA " +
                                                         buchung.Buchungsdatum.ToString("dd.MM.yyyy")) + "'")
                                    .Append(" KeinSteuerbilanzWert=" + (stammMand.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) + " ");
                            }
                            buchen.Buchen(parameter.ToString(), 90, ref fehler);
                            fibu = new AfaAccessFibuBuchung
                            {
                                Erfassungsnummer = buchung.Erfassungsnummer,
                                AfaWgBuchungsart = buchung.AfaBuchungsart,
                                BuchungsArt = buchung.Buchungsherkunft,
                                ZrNr = (uint)buchung.ZeitraumNummer,
                                InFibuGeloescht = true,
                                Datum = buchung.Buchungsdatum,
                                BuchungHbSb = BetrachtungBilanz.Steuerbilanz
                            };
                            wg = wgMgr.LoadWirtschaftsgut(buchung.WirtschaftsgutId);
                            wg.StammMandant = stammMand;
                            wg.AccessMandant = stammMand.AfaAccessMandant;
                            BuchenAbschreibung(mandConWrite, wgMgr.Pool, stammMand, positionen, wg, fibu);
                        }
                    }
                }
                wgMgr.RefreshWirtschaftsgut(wg, stammMand);
            }
        }

        /// <summary>
        /// Returns the counter account for a disposal's residual book value. A loss (gewinn false)
        /// uses the asset's own loss account when set, otherwise the mandant's loss account for
        /// intangible, financial or other fixed assets, chosen by position type. A gain uses the
        /// gain accounts in the same way. A mandant account that is still 0 triggers an import of
        /// accounts from the archive before it is read, so the result can be 0 if that import sets
        /// nothing.
        /// </summary>
        internal static UInt64 PruefenArchivUebernahme(string laufwerk, AfaMandant stammMand, AfaWgPositionCollection positionen, VallaliaDbConnection conMandWrite, VallaliaDbConnection conRewRead, AfaWgKonto k, Boolean gewinn, AfaWirtschaftsgut wg)
        {

            var gegenKontoNrBvOderBg = 0UL;

            if (!gewinn)
            {
                gegenKontoNrBvOderBg = (UInt64)wg.AbgangsKontoVerlustVb;
                if (gegenKontoNrBvOderBg > 0)
                {
                    return gegenKontoNrBvOderBg;
                }
                // The position type of the account picks the group: Immateriell,
                // FinanzanlagenLAufend, or anything else as tangible assets.
                if (positionen.FindPosition(k.Kontonummer).PositionsTyp == AfaPositionsTyp.Immateriell)
                {
                    if (stammMand.AfaAccessMandant.ImmateriellBvGegenkonto == 0)
                    {
                        AccessDataManager.ImportKontenFromArchiv(laufwerk, conMandWrite, conRewRead, stammMand.AfaAccessMandant, KontoArtEnum.AfaImmBv);
                    }
                    gegenKontoNrBvOderBg = (UInt64)stammMand.AfaAccessMandant.ImmateriellBvGegenkonto;
                }
                else if (positionen.FindPosition(k.Kontonummer).PositionsTyp == AfaPositionsTyp.FinanzanlagenLAufend)
                {
                    if (stammMand.AfaAccessMandant.FinanzanlagenBvGegenkonto == 0)
                    {
                        AccessDataManager.ImportKontenFromArchiv(laufwerk, conMandWrite, conRewRead, stammMand.AfaAccessMandant, KontoArtEnum.AfaFinBv);
                    }
                    gegenKontoNrBvOderBg = (UInt64)stammMand.AfaAccessMandant.FinanzanlagenBvGegenkonto;
                }
                else
                {
                    if (stammMand.AfaAccessMandant.SachanlagenBvGegenkonto == 0)
                    {
                        AccessDataManager.ImportKontenFromArchiv(laufwerk, conMandWrite, conRewRead, stammMand.AfaAccessMandant, KontoArtEnum.AfaSachBv);
                    }
                    gegenKontoNrBvOderBg = (UInt64)stammMand.AfaAccessMandant.SachanlagenBvGegenkonto;
                }
            }
            else
            {
                // Gain side: the asset's own gain account wins when it is positive.
                gegenKontoNrBvOderBg = (UInt64)wg.AbgangsKontoGewinnVb;
                if (gegenKontoNrBvOderBg > 0)
                {
                    return gegenKontoNrBvOderBg;
                }
                if (positionen.FindPosition(k.Kontonummer).PositionsTyp == AfaPositionsTyp.Immateriell)
                {
                    if (stammMand.AfaAccessMandant.ImmateriellBgGegenkonto == 0)
                    {
                        AccessDataManager.ImportKontenFromArchiv(laufwerk, conMandWrite, conRewRead, stammMand.AfaAccessMandant, KontoArtEnum.AfaImmBg);
                    }
                    gegenKontoNrBvOderBg = (UInt64)stammMand.AfaAccessMandant.ImmateriellBgGegenkonto;
                }
                else if (positionen.FindPosition(k.Kontonummer).PositionsTyp == AfaPositionsTyp.FinanzanlagenLAufend)
                {
                    if (stammMand.AfaAccessMandant.FinanzanlagenBgGegenkonto == 0)
                    {
                        AccessDataManager.ImportKontenFromArchiv(laufwerk, conMandWrite, conRewRead, stammMand.AfaAccessMandant, KontoArtEnum.AfaFinBg);
                    }
                    gegenKontoNrBvOderBg = (UInt64)stammMand.AfaAccessMandant.FinanzanlagenBgGegenkonto;
                }
                else
                {
                    if (stammMand.AfaAccessMandant.SachanlagenBgGegenkonto == 0)
                    {
                        AccessDataManager.ImportKontenFromArchiv(laufwerk, conMandWrite, conRewRead, stammMand.AfaAccessMandant, KontoArtEnum.AfaSachBg);
                    }
                    gegenKontoNrBvOderBg = (UInt64)stammMand.AfaAccessMandant.SachanlagenBgGegenkonto;
                }
            }

            return gegenKontoNrBvOderBg;
        }

        /// <summary>
        /// Returns the first validity of the current SB kind whose range contains the acquisition
        /// date, with both ends inclusive; overlapping ranges resolve by collection order. Example:
        /// one range up to a year end and one from the next day, with an acquisition on that next
        /// day, gives the second. Returns null when the asset has no SB kind or no range matches.
        /// </summary>
        private static AfaArtGueltigkeit GetGueltigkeit(AfaWirtschaftsgut wg)
        {
            if (wg.AktuelleAfaArtSb != null)
            {
                foreach (var zuordnung in wg.AktuelleAfaArtSb.Gueltigkeiten)
                {
                    if (zuordnung.Eigenschaft.AfaArtGueltigVon <= wg.Anschaffungsdatum &&
                        zuordnung.Eigenschaft.AfaArtGueltigBis >= wg.Anschaffungsdatum)
                    {
                        return zuordnung.Eigenschaft;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same range rule as GetGueltigkeit, read from AfaArt of the base asset type, which must
        /// be set.
        /// </summary>
        private static AfaArtGueltigkeit GetGueltigkeitEinkommensteuer(Wirtschaftsgut wg)
        {
            foreach (var zuordnung in wg.AfaArt.Gueltigkeiten)
            {
                if (zuordnung.Eigenschaft.AfaArtGueltigVon <= wg.Anschaffungsdatum &&
                    zuordnung.Eigenschaft.AfaArtGueltigBis >= wg.Anschaffungsdatum)
                {
                    return zuordnung.Eigenschaft;
                }
            }
            return null;
        }

        /// <summary>
        /// Range lookup on the current HB kind; returns null without an HB kind or a matching
        /// range.
        /// </summary>
        private static AfaArtGueltigkeit GetGueltigkeitHB(AfaWirtschaftsgut wg)
        {
            if (wg.AktuelleAfaArtHb != null)
            {
                foreach (var zuordnung in wg.AktuelleAfaArtHb.Gueltigkeiten)
                {
                    if (zuordnung.Eigenschaft.AfaArtGueltigVon <= wg.Anschaffungsdatum &&
                        zuordnung.Eigenschaft.AfaArtGueltigBis >= wg.Anschaffungsdatum)
                    {
                        return zuordnung.Eigenschaft;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Range lookup on AfaArtHGB of the base asset type, which must be set.
        /// </summary>
        private static AfaArtGueltigkeit GetGueltigkeitHBEinkommensteuer(Wirtschaftsgut wg)
        {
            foreach (var zuordnung in wg.AfaArtHGB.Gueltigkeiten)
            {
                if (zuordnung.Eigenschaft.AfaArtGueltigVon <= wg.Anschaffungsdatum &&
                    zuordnung.Eigenschaft.AfaArtGueltigBis >= wg.Anschaffungsdatum)
                {
                    return zuordnung.Eigenschaft;
                }
            }
            return null;
        }

        /// <summary>
        /// Range lookup on the current special kind; returns null without that kind or a matching
        /// range.
        /// </summary>
        private static AfaArtGueltigkeit GetGueltigkeitSonder(AfaWirtschaftsgut wg)
        {
            if (wg.AktuelleAfaArtSonder != null)
            {
                foreach (var zuordnung in wg.AktuelleAfaArtSonder.Gueltigkeiten)
                {
                    if (zuordnung.Eigenschaft.AfaArtGueltigVon <= wg.Anschaffungsdatum &&
                        zuordnung.Eigenschaft.AfaArtGueltigBis >= wg.Anschaffungsdatum)
                    {
                        return zuordnung.Eigenschaft;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Range lookup on AfaArtSonder of the base asset type, which must be set.
        /// </summary>
        private static AfaArtGueltigkeit GetGueltigkeitSonderEinkommensteuer(Wirtschaftsgut wg)
        {
            foreach (var zuordnung in wg.AfaArtSonder.Gueltigkeiten)
            {
                if (zuordnung.Eigenschaft.AfaArtGueltigVon <= wg.Anschaffungsdatum &&
                    zuordnung.Eigenschaft.AfaArtGueltigBis >= wg.Anschaffungsdatum)
                {
                    return zuordnung.Eigenschaft;
                }
            }
            return null;
        }

        /// <summary>
        /// Joins the messages for the trace and appends a separator after each one. Example: a and
        /// b give "a; b; ", and an empty array gives an empty string.
        /// </summary>
        internal static string GetErrorStringFromArray(string[] fehler)
        {
            var erg = string.Empty;
            if (fehler.Length > 0)
            {
                for (var j = 0; j < fehler.Length; j++)
                {
                    erg = erg + fehler[j] + "; ";
                }
            }
            return erg;
        }
    }
}

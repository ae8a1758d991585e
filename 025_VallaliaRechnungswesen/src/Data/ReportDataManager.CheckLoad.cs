/*
 * Caches report data per mandant and further keys, and releases it again. Each CheckLoad method
 * looks its result up in nested dictionaries keyed by mandant, type, TimeRange or asset. On a miss
 * it loads the data, through an overridable Load method or a manager, and stores the result, null
 * included, so each key is loaded once until Dispose clears everything. Dispose also disposes the
 * pools it owns and the cached calculators. The AfA helpers choose a view (Betrachtung) and a
 * compression mode from the fiscal year and the requested range before asking the asset or account
 * for a compressed booking. The nested AfA list runs its calculation through these caches and
 * reports progress through StatusChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

using Vallalia.Anlag;
using Vallalia.Anlag.Lib;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.DALC;
using Vallalia.Forms.UI;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Rechnungswesen.Design;
using DrariRia;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager : IDisposable, INotifyStatusChanged
    {
        #region Properties

        #region loaded...

        /// <summary>
        /// Wird vom DataManager verwendet, um die Debitoren zu laden. Für programminterne
        /// Optimierung als virtual markiert.
        /// </summary>
        /// <param name="mandantid"></param>
        /// <param name="stichtag"></param>
        /// <returns></returns>
        [Obsolete("CheckLoadDebitoren zum anfordern der Debitoren verwenden, Methode für Ableitungen vom DataManager gedacht, falls andere Porgramme selbst schon geladen haben")]
        protected virtual PersonenkontoSimpleList LoadDebitoren(long mandantid, System.DateTime stichtag)
        {
            // Queries the Debitor accounts of the mandant as of stichtag and cannot be cancelled.
            // Only the dictionary's values are kept, so the returned list carries no id keys.
            Dictionary<long,PersonenkontoSimple> pkSimpleDict = Pool.GetManager<PersonenkontenManager>().LoadPersonenkontenSimpleMandant(mandantid, Vallalia.KontenTypen.Debitor, stichtag, System.Threading.CancellationToken.None);
            PersonenkontoSimpleList pkSimpleList = new PersonenkontoSimpleList(pkSimpleDict.Values);
            // Stamps the list with the stichtag it was loaded for, under the Debitor slot, so
            // consumers can read which date the account data reflects.
            pkSimpleList.KontenDate[KontenDatesTypes.Debitor] = stichtag;
            return pkSimpleList;
        }


        /// <summary>
        /// Prüft ob die Kreditoren geladen sind und lädt diese falls nicht.
        /// </summary>
        /// <param name="mandantid">Id des Mandanten</param>
        /// <param name="stichtag">Stichtag der Kreditoren</param>
        /// <returns>Kreditoren-Sammlung mit Zeitstempel (stichtag)</returns>
        
        protected PersonenkontoSimpleList CheckLoadKreditoren(long mandantid, System.DateTime stichtag)
        {
            PersonenkontoSimpleList pkSimpleList;
            // The cache is keyed by mandant only, so the stichtag of the first call decides what
            // is loaded. A later call with another stichtag gets that same list back, and its
            // KontenDate still shows the first date.
            if (!loadedKreditoren.TryGetValue(mandantid, out pkSimpleList))
            {
                // Goes through the overridable LoadKreditoren, so a derived data manager can hand
                // in a list it already holds. Whatever that method returns is stored.
                pkSimpleList = LoadKreditoren(mandantid, stichtag);
                loadedKreditoren.Add(mandantid, pkSimpleList);
            }
            return pkSimpleList;
        }


        /// <summary>
        /// virtual Methode für Ableitungen.
        /// </summary>
        /// <param name="mandantid"></param>
        /// <param name="stichtag"></param>
        /// <returns></returns>
        [Obsolete("CheckLoadKreditoren zum anfordern der Kreditoren verwenden, Methode für Ableitungen vom DataManager gedacht, falls andere Porgramme selbst schon geladen haben")]
        protected virtual PersonenkontoSimpleList LoadKreditoren(long mandantid, System.DateTime stichtag)
        {
            // Same query as LoadDebitoren, but for the Kreditor account type.
            Dictionary<long,PersonenkontoSimple> pkSimpleDict = Pool.GetManager<PersonenkontenManager>().LoadPersonenkontenSimpleMandant(mandantid, Vallalia.KontenTypen.Kreditor, stichtag, System.Threading.CancellationToken.None);
            PersonenkontoSimpleList pkSimpleList = new PersonenkontoSimpleList(pkSimpleDict.Values);
            // The date is stored under the Kreditor slot because this list holds supplier
            // accounts.
            pkSimpleList.KontenDate[KontenDatesTypes.Kreditor] = stichtag;
            return pkSimpleList;
        }

        /// <summary>
        /// Prüft ob die Kostenstellen geladen sind und lädt diese falls nicht.
        /// </summary>
        /// <param name="mandantid">Id des Mandanten</param>
        /// <returns>Kostenstellen nach Id</returns>
        protected Dictionary<long, Kostenstelle> CheckLoadKostenstellen(long mandantid)
        {
            Dictionary<long, Kostenstelle> solmerexDict;
            // Cached per mandant; the first load stays until Dispose clears the cache.
            if (!loadedKostenstellen.TryGetValue(mandantid, out solmerexDict))
            {
                // The manager returns a SortedDictionary. It is copied into a plain Dictionary
                // keyed by each Kostenstelle's own Id, not by the source key. Add throws
                // ArgumentException if two entries share an Id.
                SortedDictionary<long, Kostenstelle> solmerex1XDict = Pool.GetManager<KostenstelleManager>().LoadKostenstellenMandant(mandantid);
                solmerexDict = new Dictionary<long, Kostenstelle>();
                foreach (Kostenstelle solmerex in solmerex1XDict.Values)
                {
                    solmerexDict.Add(solmerex.Id, solmerex);
                }
                loadedKostenstellen.Add(mandantid, solmerexDict);
            }
            return solmerexDict;
        }

        /// <summary>
        /// Prüft ob die Kostenträger geladen sind und lädt diese falls nicht.
        /// </summary>
        /// <param name="mandantid">Id des Mandanten</param>
        /// <returns>Kostenträger nach Id</returns>
        protected Dictionary<long, Kostenstelle> CheckLoadKostentraeger(long mandantid)
        {
            Dictionary<long, Kostenstelle> solmerexDict;
            // Kostenträger use the same Kostenstelle type and the same copy step as
            // CheckLoadKostenstellen. They come from LoadKostentraegerMandant and live in their
            // own cache, so an id may occur in both without clashing.
            if (!loadedKostentraeger.TryGetValue(mandantid, out solmerexDict))
            {
                SortedDictionary<long, Kostenstelle> solmerex1XDict = Pool.GetManager<KostenstelleManager>().LoadKostentraegerMandant(mandantid);
                solmerexDict = new Dictionary<long, Kostenstelle>();
                foreach (Kostenstelle solmerex in solmerex1XDict.Values)
                {
                    solmerexDict.Add(solmerex.Id, solmerex);
                }
                loadedKostentraeger.Add(mandantid, solmerexDict);
            }
            return solmerexDict;
        }

        /// <summary>
        /// Prüft ob die Kontenwerte für den Bilanz bzw. El-R geladen sind und lädt diese falls nicht.
        /// </summary>
        /// <param name="mandantId">Id des Mandanten</param>
        /// <param name="typ">Der Buchungstyp unterscheidet den Bilanzkontenwert vom El-Rkontenwert</param>
        /// <param name="timeRange">Der Zeitraum der Kontenwerte.
        /// </param>
        /// <returns>Kontenwert</returns>
        protected Dictionary<long,BuchungBilanzKontenwert> CheckLoadKontenwerte(long mandantId, BuchungBilanzTypen typ, TimeRange timeRange)
        {
            Dictionary<TimeRange, Dictionary<long, BuchungBilanzKontenwert>> timeRangeDict;
            // Two-level cache under the booking type: mandant first, then the exact TimeRange. The
            // inner dictionary for a new mandant is registered before the range lookup, so every
            // later range for that mandant lands in it.
            if (!loadedKontenwerte[typ].TryGetValue(mandantId, out timeRangeDict))
            {
                timeRangeDict = new Dictionary<TimeRange, Dictionary<long, BuchungBilanzKontenwert>>();
                loadedKontenwerte[typ].Add(mandantId, timeRangeDict);
            }
            Dictionary<long, BuchungBilanzKontenwert> kontenwerte;
            if (!timeRangeDict.TryGetValue(timeRange, out kontenwerte))
            {
                Mandant m = CheckLoadMandant(mandantId);
                Wirtschaftsjahr wj1 = m.FindWirtschaftsjahr(timeRange.Beginn);
                Wirtschaftsjahr wj2 = m.FindWirtschaftsjahr(timeRange.Ende);
                // Precomputed Kontowert values are used only when both ends fall inside a
                // Wirtschaftsjahr and each end lies on a month or fiscal-year edge. Beginn must be
                // the year's start date or the 1st of a month; Ende must be the year's end date or
                // the month's last day. Example: 1 Jan–31 Mar qualifies. 15 Jan–31 Mar fails,
                // because Beginn is neither day 1 nor the year's start, and goes to the
                // booking-based load below. wj1 and wj2 may be different years.
                if ((wj1 != null) && (wj2 != null) && (timeRange.Beginn.Date == wj1.Beginndatum.Date || timeRange.Beginn.Day == 1) && (timeRange.Ende.Date == wj2.Endedatum.Date || timeRange.Ende.Day == DateTime.DaysInMonth(timeRange.Ende.Year, timeRange.Ende.Month)))
                {
                    // A type other than Finanzbuchhaltung, Bilanz, GuV or Kasse keeps the default
                    // kind (None).
                    KontenwertArt kwA = default(KontenwertArt);
                    switch (typ)
                    {
                        case BuchungBilanzTypen.Finanzbuchhaltung: kwA = KontenwertArt.Fibu; break;
                        case BuchungBilanzTypen.Bilanz: kwA = KontenwertArt.Bilanz; break;
                        case BuchungBilanzTypen.GuV: kwA = KontenwertArt.GuVWert; break;
                        case BuchungBilanzTypen.Kasse: kwA = KontenwertArt.Kasse; break;
                    }
                    Dictionary<long, Kontowert> kwDict;
                    // This KontenwertManager is built on the managerPool field and disposed right
                    // after the load, unlike the managers taken from Pool.GetManager.
                    using (KontenwertManager kwm = new KontenwertManager(managerPool))
                    {
                        kwDict = kwm.LoadKontenwerte(new long[]{}, m.Id, timeRange.Beginn, timeRange.Ende, kwA);
                    }
                    kontenwerte = new Dictionary<long, BuchungBilanzKontenwert>();
                    foreach (Kontowert kw in kwDict.Values)
                    {
                        // Each Kontowert is copied into a BuchungBilanzKontenwert with its EB, Jvz
                        // and Umb debit and credit amounts, tagged with the requested typ. Add
                        // throws if two values share a KontoId.
                        kontenwerte.Add(kw.KontoId, new BuchungBilanzKontenwert() { EB = kw.EB, JvzHaben = kw.JvzHaben, JvzSoll = kw.JvzSoll, KontoId = kw.KontoId, UmbHaben = kw.UmbHaben, UmbSoll = kw.UmbSoll, Typ = typ });
                    }
                }
                else
                {
                    // Ranges that do not line up with month or fiscal-year edges are computed from
                    // the bookings by BuchungBilanzManager for the same typ.
                    using (BuchungBilanzManager buchungBilanzManager = new BuchungBilanzManager(Pool))
                    {
                        kontenwerte = buchungBilanzManager.LoadKontenwerte(new long[] { }, mandantId, timeRange.Beginn, timeRange.Ende, typ);
                    }
                }
                // Stored whatever the path, so the same mandant, typ and range are not loaded a
                // second time.
                timeRangeDict.Add(timeRange, kontenwerte);
            }
            return kontenwerte;
        }

        /// <summary>
        /// Prüft ob die separaten Buchungen für den Bilanz bzw. El-R geladen sind und lädt diese falls nicht.
        /// </summary>
        /// <param name="mandantId">Id des Mandanten</param>
        /// <param name="typ">Der Buchungstyp unterscheidet den Bilanzkontenwert vom El-Rkontenwert</param>
        /// <param name="timeRange">Der Zeitraum der Buchungen.
        /// </param>
        /// <returns>Buchungen je Konto</returns>
        protected Dictionary<long, List<BuchungBilanzSeperated>> CheckLoadBuchungenSeperated(long mandantId, BuchungBilanzTypen typ, TimeRange timeRange)
        {
            Dictionary<TimeRange, Dictionary<long, List<BuchungBilanzSeperated>>> timeRangeDict;
            // Same mandant-then-TimeRange layout as CheckLoadKontenwerte, kept in its own per-type
            // cache.
            if (!loadedBuchungenSeperated[typ].TryGetValue(mandantId, out timeRangeDict))
            {
                timeRangeDict = new Dictionary<TimeRange, Dictionary<long, List<BuchungBilanzSeperated>>>();
                loadedBuchungenSeperated[typ].Add(mandantId, timeRangeDict);
            }
            Dictionary<long, List<BuchungBilanzSeperated>> bbSepDict;
            if (!timeRangeDict.TryGetValue(timeRange, out bbSepDict))
            {
                // Chooses which booking value markers are requested. GuV asks for EB and UMB,
                // Bilanz and Kasse for Ubertrag, and every other type, Finanzbuchhaltung included,
                // passes null.
                BuchungswertKennzeichen[] bwArt = null;
                if (typ == BuchungBilanzTypen.GuV)
                {
                    bwArt = new BuchungswertKennzeichen[] { BuchungswertKennzeichen.EB, BuchungswertKennzeichen.UMB };
                }
                else if (typ == BuchungBilanzTypen.Bilanz || typ == BuchungBilanzTypen.Kasse)
                {
                    bwArt = new BuchungswertKennzeichen[] { BuchungswertKennzeichen.Ubertrag };
                }

                using (BuchungBilanzManager buchungBilanzManager = new BuchungBilanzManager(Pool))
                {
                    bbSepDict = buchungBilanzManager.LoadBuchungenSeparat(mandantId, timeRange.Beginn, timeRange.Ende, typ, bwArt, null, false);
                }
                timeRangeDict.Add(timeRange, bbSepDict);
            }
            return bbSepDict;
        }

        /// <summary>
        /// Prüft ob die Steuerschlüssel geladen sind und lädt diese falls nicht.
        /// </summary>
        /// <returns>Steuerschlüssel in Dictionary</returns>
        protected Dictionary<long, Steuerschluessel> CheckLoadSteuerschluessel()
        {
            // Loaded once for all clients; the vallalia and the office archive's keys are merged, and Add
            // throws if an id occurs in both sets.
            if (steuerschluessel == null)
            {
                steuerschluessel = new Dictionary<long, Steuerschluessel>();
                ArchivKennzeichnen[] ark = new ArchivKennzeichnen[] { ArchivKennzeichnen.Vallalia, ArchivKennzeichnen.Kanzlei };
                foreach (ArchivKennzeichnen ak in ark)
                {
                    // Each archive's keys come from the shared SachkontenManager, one request per
                    // archive marker. The vallalia set is copied first, then the office archive's.
                    var skDict = Pool.GetManager<SachkontenManager>().CheckLoadSteuerschluessel(ak);
                    foreach (Steuerschluessel sk in skDict.Values)
                    {
                        steuerschluessel.Add(sk.Id, sk);
                    }
                }
            }
            return steuerschluessel;
        }

        /// <summary>
        ///  Prüft ob die AnlaAfa-Positionen geladen sind und lädt diese falls nicht.
        /// </summary>
        /// <param name="mandantId">Id des Mandanten</param>
        /// <param name="konsolidiert">Konsolidierte Daten</param>
        /// <param name="stichtag">Stichtag für die Werte der AfA.
        /// </param>
        /// <returns></returns>
        protected AfaWgPositionCollection CheckLoadAfA(long mandantId, bool konsolidiert, System.DateTime stichtag)
        {
            Dictionary<long, AfaWgPositionCollection> wgPosDict;
            // The outer key is the konsolidiert flag and the inner key the mandant. The stichtag
            // is part of neither key, so the first call's stichtag fixes the cached positions for
            // that flag and mandant.
            if (!loadedAfA.TryGetValue(konsolidiert, out wgPosDict))
            {
                wgPosDict = new Dictionary<long, AfaWgPositionCollection>();
                loadedAfA.Add(konsolidiert, wgPosDict);
            }
            AfaWgPositionCollection wgPosCollection;
            if (!wgPosDict.TryGetValue(mandantId, out wgPosCollection))
            {
                // For non-consolidated data the manager first checks whether the mandant has any
                // Wirtschaftsgüter. If it has none, an empty collection is cached and LoadAfA is
                // not called. Consolidated requests always go through LoadAfA.
                if (!konsolidiert)
                {
                    AfaWirtschaftsgutManager m = managerPool.GetManager<AfaWirtschaftsgutManager>();
                    if (!m.HasWirtschaftsgueter(mandantId))
                    {
                        wgPosCollection = new AfaWgPositionCollection();
                    }
                    else
                    {
                        wgPosCollection = LoadAfA(mandantId, konsolidiert, stichtag);
                    }
                }
                else
                {
                    wgPosCollection = LoadAfA(mandantId, konsolidiert, stichtag);
                }
                wgPosDict.Add(mandantId, wgPosCollection);
            }
            return wgPosCollection;
        }

        /// <summary>
        /// virtuelle Methode zur Ableitung vom DataManager.
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="konsolidiert"></param>
        /// <param name="stichtag"></param>
        /// <returns></returns>
        [Obsolete("CheckLoadAfA zum anfordern der AfA verwenden, Methode für Ableitungen vom DataManager gedacht, falls andere Porgramme selbst schon geladen haben")]
        protected virtual AfaWgPositionCollection LoadAfA(long mandantId, bool konsolidiert, System.DateTime stichtag)
        {
            // Needs the Mandant and its Sachkonten for the stichtag, both obtained through the
            // CheckLoad methods.
            Mandant mandant = CheckLoadMandant(mandantId);
            Sachkonten section7GSachkonten = CheckLoadSachkonten(mandantId, stichtag);
            AfaAccessMandant amP = null;
            using (Vallalia.Anlag.Lib.AfaPositionenManager afaPosMgr = new Vallalia.Anlag.Lib.AfaPositionenManager(Pool))
            {
                // Returning inside the using disposes the positions manager after GetPositionen
                // has produced the collection. The positions are requested at Position level of
                // the Gliederungsdaten.
                return afaPosMgr.GetPositionen(mandant, amP, GliederungsdatenEnum.Position, konsolidiert, section7GSachkonten, stichtag);
            }
        }

        /// <summary>
        ///  Prüft ob die AnlaAfa-Positionen für die Einkommensteuer geladen sind und lädt diese falls nicht.
        /// </summary>
        /// <param name="mandantId">Id des Mandanten</param>
        /// <param name="steuerart">Es werden nur die Anlagen in Spalten des bestimmten Steuerart-Kontos geladen</param>
        /// <param name="veranlagungsjahr">Es wird der AfA-Betrag dieses Jahres angegeben</param>
        /// <returns></returns>
        protected AfaWgPositionCollection CheckLoadAfAESt(long mandantId, Steuerarten steuerart, int veranlagungsjahr)
        {
            Dictionary<Steuerarten, Dictionary<int, AfaWgPositionCollection>> wgPosArtDict;
            // Three-level cache: mandant, then Steuerart, then Veranlagungsjahr. Each missing
            // level is created and registered before descending, and the loaded collection is
            // stored even when null.
            if (!loadedAfAESt.TryGetValue(mandantId, out wgPosArtDict))
            {
                wgPosArtDict = new Dictionary<Steuerarten, Dictionary<int, AfaWgPositionCollection>>();
                loadedAfAESt.Add(mandantId, wgPosArtDict);
            }
            Dictionary<int, AfaWgPositionCollection> wgPosVerJahrDict;
            if (!wgPosArtDict.TryGetValue(steuerart, out wgPosVerJahrDict))
            {
                wgPosVerJahrDict = new Dictionary<int, AfaWgPositionCollection> ();
                wgPosArtDict.Add(steuerart, wgPosVerJahrDict );
            }
            AfaWgPositionCollection wgPosCollection;
            if (!wgPosVerJahrDict.TryGetValue(veranlagungsjahr, out wgPosCollection))
            {
                wgPosCollection = LoadAfAESt(mandantId, steuerart, veranlagungsjahr);
                wgPosVerJahrDict.Add(veranlagungsjahr, wgPosCollection);
            }
            return wgPosCollection;
        }

        /// <summary>
        /// Virtual Methode zu Ableitung vom DataManager
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="steuerart"></param>
        /// <param name="veranlagungsjahr"></param>
        /// <returns></returns>
        [Obsolete("CheckLoadAfAESt zum anfordern der AfA für ESt verwenden, Methode für Ableitungen vom DataManager gedacht, falls andere Porgramme selbst schon geladen haben")]
        protected virtual AfaWgPositionCollection LoadAfAESt(long mandantId, Steuerarten steuerart, int veranlagungsjahr)
        {
            using (AfaPositionenManager apMgr = new AfaPositionenManager(Pool))
            {
                // Einkommensteuer positions need only mandant, Steuerart and year; unlike LoadAfA,
                // no Mandant object or Sachkonten are loaded first.
                return apMgr.GetEinkommensteuerPositionen(mandantId, steuerart, veranlagungsjahr);
            }
        }

        /// <summary>
        /// Prüft ob die Gliederung geladen sind und lädt diese falls nicht.
        /// </summary>
        /// <param name="mandantId">Id des Mandanten</param>
        /// <param name="gliederungId">Id der Gliederung</param>
        /// <param name="stichtag">Stichtag oder Endedatum eines bestimmten Zeitraumes</param>
        /// <param name="loadAfa">Flag, ob AfA (Anlagen und Abschreibungen) geladen werden soll</param>
        /// <param name="languageCulture">CultureInfo der aktuellen Auswertung.</param>
        /// <returns></returns>
        protected GliederungCalculator CheckLoadGliederung(long mandantId, long gliederungId, System.DateTime stichtag, bool loadAfa, CultureInfo languageCulture)
        {
            Dictionary<long, GliedCalc> gliedDict;
            // Cached per mandant and Gliederung id. The stichtag is not a key, so the Gliederung
            // loaded for the first stichtag is reused for later dates.
            if (!loadedGliederungen.TryGetValue(mandantId, out gliedDict))
            {
                gliedDict = new Dictionary<long, GliedCalc>();
                loadedGliederungen.Add(mandantId, gliedDict);
            }
            GliedCalc gliedCalc;
            if (!gliedDict.TryGetValue(gliederungId, out gliedCalc))
            {
                // If LoadGliederung returns null, gliedCalc keeps the null set by TryGetValue and
                // that null is cached. Later calls for the same id then return null without
                // reloading.
                Gliederung gliederung = LoadGliederung(mandantId, gliederungId, stichtag);
                if (gliederung != null)
                {
                    // The calculator receives this data manager, the Gliederung and the Mandant
                    // from CheckLoadMandant.
                    gliedCalc = new GliedCalc(this, gliederung, CheckLoadMandant(mandantId), loadAfa);
                }
                gliedDict.Add(gliederungId, gliedCalc);
            }
            // AfA loading can be switched on for a cached calculator but never off. If a
            // calculator without AfA is asked for with loadAfa true, the flag is set and its cache
            // cleared so values are recomputed with AfA. A request with false leaves a calculator
            // that already loads AfA unchanged.
            if (gliedCalc != null && !gliedCalc.LoadAfa & loadAfa) // & bitweise und &&
            {
                gliedCalc.LoadAfa = true;
                gliedCalc.ClearCache();
            }
            if (gliedCalc != null)
            {
                // Culture and programme are overwritten on every call, so a calculator shared
                // between reports carries the settings of the most recent caller.
                gliedCalc.LanguageCulture = languageCulture;
                gliedCalc.Programm = (GliederungCalculator.CalculationProgramme)Programm; // the same kinds, Default 0 and Bericht 1
            }
            return gliedCalc;
        }

        /// <summary>
        /// Virtuelle Methode für Ableitungen vom DataManager.
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="gliederungId"></param>
        /// <param name="stichtag"></param>
        /// <returns></returns>
        [Obsolete("CheckLoadGliederung zum anfordern der Gliederung (für Berechnung) verwenden, Methode für Ableitungen vom DataManager gedacht, falls andere Porgramme selbst schon geladen haben")]
        protected virtual Gliederung LoadGliederung(long mandantId, long gliederungId, System.DateTime stichtag)
        {
            Sachkonten section7GSachkonten = CheckLoadSachkonten(mandantId, stichtag);
            GliederungManager glMgr = Pool.GetManager<GliederungManager>();

            // Auswertungsdatum is set only when a Gliederung was found. A null result goes back to
            // CheckLoadGliederung, which caches it.
            Gliederung g = glMgr.LoadGliederung(gliederungId, section7GSachkonten);
            if (g != null)
                g.Auswertungsdatum = stichtag;

            return g;
        }

        /// <summary>
        /// Liefert der Betrachtungsweise der Afa aus dem Wirtschaftsjahr.
        /// </summary>
        /// <param name="wirtschaftsjahr">Das Wirtschaftsjahr</param>
        /// <param name="typ">Buchungstyp, falls Kasse ist es die Einnahmen-Ausgaben-Rechnung.
        /// Bilanz kann kaufmännisch oder gar nicht betrachtet werden.
        /// </param>
        /// <returns>Betrachtungstyp der Afa oder null wenn der Buchungstyp nicht erkennbar ist</returns>
        public static BetrachtungBilanz? GetAfaBetrachtung(Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen typ)
        {
            // The year is checked first, so a null wirtschaftsjahr throws even for a type that
            // would yield null.
            if (wirtschaftsjahr == null)
            {
                throw new ArgumentNullException("wirtschaftsjahr");
            }
            // Bilanz uses the Steuerbilanz view only when profit is determined under Para5,
            // otherwise Nicht. Kasse always uses Steuerbilanz. Any other type, such as
            // Finanzbuchhaltung or GuV, returns null, and both CheckLoadAfaBuchung methods then
            // build no booking from the asset data.
            if (typ == BuchungBilanzTypen.Bilanz)
            {
                if (wirtschaftsjahr.Gewinnermittlung == RechtsformGewinnermittlung.Para5)
                {
                    return BetrachtungBilanz.Steuerbilanz;
                }
                else
                {
                    return BetrachtungBilanz.Nicht;
                }
            }
            else if (typ == BuchungBilanzTypen.Kasse)
            {
                return BetrachtungBilanz.Steuerbilanz;
            }
            return null;
        }

        /// <summary>
        /// Builds the compressed AfA booking of one Wirtschaftsgut account for a range, cached by
        /// type, account and TimeRange. The compression mode is not part of the key, so for a month
        /// range the wertFuerMonat value of the first call decides the cached result.
        /// </summary>
        protected AfaBerichtsbuchung CheckLoadAfaBuchung(ReportTableList tableList, AfaWgKonto afaKonto, BuchungBilanzTypen typ, TimeRange timeRange, bool wertFuerMonat)
        {
            if (tableList == null)
            {
                throw new ArgumentNullException("tableList");
            }
            if (afaKonto == null)
            {
                throw new ArgumentNullException("afaKonto");
            }
            
            Dictionary<TimeRange, AfaBerichtsbuchung> afaBuchDict;
            if (!afaVerdichteteBuchungenKonto[typ].TryGetValue(afaKonto, out afaBuchDict))
            {
                afaBuchDict = new Dictionary<TimeRange, AfaBerichtsbuchung>();
                afaVerdichteteBuchungenKonto[typ].Add(afaKonto, afaBuchDict);
            }
            AfaBerichtsbuchung afaBu;
            if (!afaBuchDict.TryGetValue(timeRange, out afaBu))
            {
                // A range equal to the fiscal year keeps Fortfuehrungswert, and any other range
                // uses Wirtschaftsjahr. A range that counts as a month (IstMonat) is then
                // overridden: Bestand when wertFuerMonat is true, otherwise Wirtschaftsjahr.
                // Example with fiscal year 1 Jan–31 Dec: 1 Jan–31 Dec gives Fortfuehrungswert; a
                // March month range with wertFuerMonat true gives Bestand.
                AuswertungMonatlichEnum verdichtung = AuswertungMonatlichEnum.Fortfuehrungswert;
                // The dates are compared as full DateTime values, so a time part on either side
                // makes the range count as different from the fiscal year.
                if (tableList.Wirtschaftsjahr.Beginndatum != timeRange.Beginn || tableList.Wirtschaftsjahr.Endedatum != timeRange.Ende)
                {
                    verdichtung = AuswertungMonatlichEnum.Wirtschaftsjahr;
                }
                if (timeRange.IstMonat)
                {
                    if (wertFuerMonat)
                    {
                        verdichtung = AuswertungMonatlichEnum.Bestand;
                    }
                    else
                    {
                        verdichtung = AuswertungMonatlichEnum.Wirtschaftsjahr;
                    }
                }
                AfaBerichtsBuchung abu = null;
                BetrachtungBilanz? betrachtung = ReportDataManager.GetAfaBetrachtung(tableList.Wirtschaftsjahr, typ);
                // When no Betrachtung applies or the account returns no booking, afaBu stays null
                // and that null is cached for the range.
                if (betrachtung != null)
                {
                    abu = afaKonto.GetVerdichteteKontoBuchung(timeRange.Beginn, timeRange.Ende, betrachtung.Value, verdichtung);
                }
                if (abu != null)
                {
                    afaBu = new AfaBerichtsbuchung(afaKonto, abu, timeRange, betrachtung);
                }
                afaBuchDict.Add(timeRange, afaBu);
            }
            return afaBu;
        }

        /// <summary>
        /// Works per Wirtschaftsgut with a five-level cache: type, asset, TimeRange, whether any
        /// GWG compression was asked, and compression mode. The two GWG flags are ORed into one
        /// bool key, so a GWG request and a GWG pool request for the same asset and range share an
        /// entry.
        /// </summary>
        protected AfaBerichtsbuchung CheckLoadAfaBuchung(Wirtschaftsjahr wirtschaftsjahr, AfaWgPositionCollection posCollection, AfaWirtschaftsgut wg, BuchungBilanzTypen typ, TimeRange timeRange, bool verdichtetGwg, bool verdichtetGwgPool, bool wertFuerMonat)
        {
            if (wirtschaftsjahr == null)
            {
                throw new ArgumentNullException("wirtschaftsjahr");
            }
            if (wg == null)
            {
                throw new ArgumentNullException("wg");
            }

            Dictionary<TimeRange, Dictionary<bool, Dictionary<AuswertungMonatlichEnum, AfaBerichtsbuchung>>> verdichtBuchDict;
            if (!afaVerdichteteBuchungenWG[typ].TryGetValue(wg, out verdichtBuchDict))
            {
                verdichtBuchDict = new Dictionary<TimeRange, Dictionary<bool, Dictionary<AuswertungMonatlichEnum, AfaBerichtsbuchung>>>();
                afaVerdichteteBuchungenWG[typ].Add(wg, verdichtBuchDict);
            }
            Dictionary<bool, Dictionary<AuswertungMonatlichEnum, AfaBerichtsbuchung>> gwgDict;
            if (!verdichtBuchDict.TryGetValue(timeRange, out gwgDict))
            {
                gwgDict = new Dictionary<bool, Dictionary<AuswertungMonatlichEnum, AfaBerichtsbuchung>>();
                verdichtBuchDict.Add(timeRange, gwgDict);
            }
            Dictionary<AuswertungMonatlichEnum, AfaBerichtsbuchung> monatDict;
            if (!gwgDict.TryGetValue(verdichtetGwg || verdichtetGwgPool, out monatDict))
            {
                monatDict = new Dictionary<AuswertungMonatlichEnum, AfaBerichtsbuchung>();
                gwgDict.Add(verdichtetGwg || verdichtetGwgPool, monatDict);
            }
            // Unlike the account overload, a month range overrides the mode only when it differs
            // from the fiscal year. A month that is itself the whole fiscal year therefore stays
            // Fortfuehrungswert. The mode is computed before the lookup because it is the
            // innermost key.
            AuswertungMonatlichEnum verdichtung = AuswertungMonatlichEnum.Fortfuehrungswert;
            if (wirtschaftsjahr.Beginndatum != timeRange.Beginn || wirtschaftsjahr.Endedatum != timeRange.Ende)
            {
                verdichtung = AuswertungMonatlichEnum.Wirtschaftsjahr;
            }
            if (timeRange.IstMonat)
            {
                if (wirtschaftsjahr.Beginndatum != timeRange.Beginn || wirtschaftsjahr.Endedatum != timeRange.Ende)
                {
                    if (wertFuerMonat)
                    {
                        verdichtung = AuswertungMonatlichEnum.Bestand;
                    }
                    else
                    {
                        verdichtung = AuswertungMonatlichEnum.Wirtschaftsjahr;
                    }
                }
            }
            AfaBerichtsbuchung af;
            if (!monatDict.TryGetValue(verdichtung, out af))
            {
                BetrachtungBilanz? betrachtung = ReportDataManager.GetAfaBetrachtung(wirtschaftsjahr, typ);
                bool buEmpty = false;
                AfaBerichtsBuchung abu = null;
                bool isPosition = false;
                // GWG compression is tried only with a position collection and a GWG flag set. The
                // asset's account is found by the asset id, and its position by Sachkonto id when
                // that is above zero, otherwise by account number.
                if (posCollection != null && (verdichtetGwg || verdichtetGwgPool))
                {
                    AfaWgKonto afaKonto = posCollection.FindWirtschaftsgutKonto(wg.Id);
                    AfaWgPosition afaPos = null;
                    if (afaKonto.SachkontoId > 0)
                    {
                        afaPos = posCollection.FindPositionPerSachkontoId(afaKonto.SachkontoId);
                    }
                    else
                    {
                        afaPos = posCollection.FindPosition(afaKonto.Kontonummer);
                    }
                    
                    // The position-level booking is used only when the position type matches a
                    // requested flag: verdichtetGwg with a GWG position, or verdichtetGwgPool with
                    // a GWGPool position. Example: verdichtetGwg is true but the position is
                    // GWGPool, so isPosition stays false and the asset's own booking is used
                    // below.
                    if (afaPos != null && ((verdichtetGwg && afaPos.PositionsTyp == AfaPositionsTyp.GWG) || (verdichtetGwgPool && afaPos.PositionsTyp == AfaPositionsTyp.GWGPool)))
                    {
                        // Once set, isPosition blocks the per-asset request below, even when
                        // betrachtung is null and no position booking was requested.
                        isPosition = true;
                        if (betrachtung != null)
                        {
                            abu = afaPos.GetVerdichteteGwgPositionBuchung(timeRange.Beginn, timeRange.Ende, betrachtung.Value, verdichtung);
                            // buEmpty records that a booking was requested with a valid
                            // Betrachtung. If that request returned null, an empty booking is
                            // built below instead of caching null.
                            buEmpty = true;
                        }
                    }
                }
                if (!isPosition && betrachtung != null)
                {
                    abu = wg.GetVerdichteteBuchung(timeRange.Beginn, timeRange.Ende, betrachtung.Value, true, verdichtung);
                    buEmpty = true;
                }
                if (abu != null)
                {
                    af = new AfaBerichtsbuchung(wg, abu, timeRange, betrachtung);
                }
                else if (buEmpty)
                {
                    // The third argument true marks the booking as empty. So af is null only when
                    // betrachtung is null; otherwise callers always receive an object, empty or
                    // filled.
                    af = new AfaBerichtsbuchung(wg, timeRange, true, betrachtung);
                }
                monatDict.Add(verdichtung, af);
            }
            return af;
        }

        #endregion loaded...

        #endregion Properties
        #region Methods

        #region Report calculation

        /// <summary>
        /// Wird aufgerufen, bevor eine Berechnung eines Auswertungsberichtes gestartet wird.
        /// Von dieser Klasse implementierte Methode ruft diese Methode auf,
        /// um die BeforeCalculateReport Ereignisliste benachrichtigen zu lassen.
        /// Ableitende Klassen können diesen Methode überschreiben, um spezielle
        /// Verarbeitungen bei Berechnung eines Auswertungsberichtes durchführen
        /// zu können. Wird diese Methode verwendet so sollte in der Regel am Ende
        /// die Methode auch aufgerufen werden.
        /// </summary>
        protected virtual void OnBeforeCalculateReport(CalculateReportEventArgs e)
        {
            // Handlers run synchronously on the calling thread, and an exception from a handler
            // reaches the code that starts the calculation.
            if (BeforeCalculateReport != null)
                BeforeCalculateReport(this, e);
        }

        /// <summary>
        /// Wird aufgerufen, nachdem eine Berechnung eines Auswertungsberichtes
        /// abgeschlossen wurde.
        /// Von dieser Klasse implementierte Methode ruft diese Methode auf,
        /// um die AfterCalculateReport Ereignisliste benachrichtigen zu lassen.
        /// Ableitende Klassen können diesen Methode überschreiben, um spezielle
        /// Verarbeitungen bei Berechnung eines Auswertungsberichtes durchführen
        /// zu können. Wird diese Methode verwendet so sollte in der Regel am Ende
        /// die Methode auch aufgerufen werden.
        /// </summary>
        protected virtual void OnAfterCalculateReport(CalculateReportEventArgs e)
        {
            // Same notification as OnBeforeCalculateReport, raised through the
            // AfterCalculateReport list after the calculation has finished.
            if (AfterCalculateReport != null)
                AfterCalculateReport(this, e);
        }

        #endregion Report calculation

        #region StatusChangedEvent

        /// <summary>
        /// Occurs when status changed.
        /// </summary>
        [field: NonSerialized]
        public event StatusChangedEventHandler StatusChanged;

        /// <summary>
        /// Raises the <see cref="E:StatusChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="Vallalia.ComponentModel.StatusChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnStatusChanged(StatusChangedEventArgs e)
        {
            // Raised only when a subscriber is attached; handlers run synchronously in the order
            // they were added.
            if (StatusChanged != null)
            {
                StatusChanged(this, e);
            }
        }

        #endregion StatusChangedEvent

        #region IDisposable Members

        /// <summary>
        /// Implements <see cref="IDisposable.Dispose"/>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime that no finalization is needed for this instance once Dispose has
            // run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="ReportDataManager"/>
        /// and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Pools are disposed only if this manager owns them; pools handed in from outside
                // stay open. The references are dropped in either case.
                if (ownManagerPool && managerPool != null)
                {
                    managerPool.Dispose();
                }
                managerPool = null;
                if (ownConnectionPool && connectionPool != null)
                {
                    connectionPool.Dispose();
                }
                connectionPool = null;
                // All caches are emptied, so the loaded data can be collected and no cached result
                // outlives the manager.
                loadedMandanten.Clear();
                loadedSachkonten.Clear();
                loadedDebitoren.Clear();
                loadedKreditoren.Clear();
                loadedKostenstellen.Clear();
                loadedKostentraeger.Clear();
                loadedKontenwerte.Clear();
                loadedBuchungenSeperated.Clear();
                loadedAfA.Clear();
                loadedAfAESt.Clear();
                afaVerdichteteBuchungenKonto.Clear();
                afaVerdichteteBuchungenWG.Clear();
                steuerschluessel = null;
                // Cached GliedCalc instances are disposed before their cache is cleared. Null
                // entries, cached for Gliederungen that were not found, are skipped.
                foreach (long gli in loadedGliederungen.Keys)
                {
                    foreach (GliedCalc gliC in loadedGliederungen[gli].Values)
                    {
                        if (gliC != null)
                        {
                            gliC.Dispose();
                        }
                    }
                }
                loadedGliederungen.Clear();

                // The workbook is closed rather than disposed, and the field is nulled so a second
                // Dispose does not close it again.
                if (workbook != null)
                {
                    workbook.Close();
                    workbook = null;
                }

                if (imageLetterSize != null)
                {
                    imageLetterSize.Dispose();
                    imageLetterSize = null;
                }
            }
        }

        #endregion IDisposable Members

        /// <summary>
        /// Steps abs(range) periods from startTimeRange, forward when range is positive and
        /// backward when negative, and returns the period reached. With range 0 the start is
        /// returned unchanged. Each step takes the full dates of the Wirtschaftsjahr next to the
        /// current period when one exists.
        /// </summary>
        private static TimeRange FindZeitraum(Mandant mandant, TimeRange startTimeRange, int range)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }
            if (!startTimeRange.IsValid)
            {
                throw new ArgumentException("Ungültigen Zeitraum angegeben.", "startTimeRange");
            }
            TimeRange tr = startTimeRange;
            Wirtschaftsjahr wj = null;
            // Computed once from the start range, so this flag decides month-end snapping for
            // every synthesized period, even after fiscal years were passed.
            bool istMonatEnde = tr.Ende.Day == DateTime.DaysInMonth(tr.Ende.Year,tr.Ende.Month);
            for (int i = 0; i < Math.Abs(range); i++)
            {
                if (range > 0)
                {
                    wj = mandant.FindWirtschaftsjahr(tr.Ende.AddDays(1.0));
                }
                else
                {
                    wj = mandant.FindWirtschaftsjahr(tr.Beginn.AddDays(-1.0));
                }
                if (wj == null)
                {
                    // Going backward there is no substitute: with no fiscal year before the
                    // period, the result is TimeRange.Empty.
                    if (range < 0)
                    {
                        return TimeRange.Empty;
                    }
                    // Going forward without a fiscal year, a period with the same number of months
                    // is built right after the current one. Example: 1 Feb–28 Feb of a non-leap
                    // year gives aniz 1, db 1 Mar and de 28 Mar, snapped to 31 Mar because the
                    // start ended on a month end. 1 Jan–31 Mar gives aniz 3, db 1 Apr and de 30
                    // Jun, after AddMonths clamped day 31 to 30.
                    int aniz = (tr.Ende.Year - tr.Beginn.Year) * 12 + tr.Ende.Month - tr.Beginn.Month + 1;
                    System.DateTime db = tr.Ende.AddDays(1.0);
                    System.DateTime de = tr.Ende.AddMonths(aniz);
                    if (istMonatEnde)
                    {
                        de = new DateTime(de.Year,de.Month,DateTime.DaysInMonth(de.Year,de.Month));
                    }
                    if (db > de)
                    {
                        return TimeRange.Empty;
                    }
                    tr = new TimeRange(db, de);
                }
                else
                {
                    // After a fiscal year is found, the next step starts from its dates, so a
                    // partial start range turns into whole fiscal years.
                    tr = new TimeRange(wj.Beginndatum, wj.Endedatum);
                }
            }
            return tr;
        }

        #endregion Methods

        #region private Methods

        /// <summary>
        /// N2 is the standard .NET numeric format: group separators and two decimal places,
        /// following the culture passed to ToString.
        /// </summary>
        private static readonly string toStringFormatN2 = "N2";

        /// <summary>
        /// Maps the account class enum to its digit 0–9; any other value, such as None, yields -1.
        /// </summary>
        private static int ConvertKontenklasse(Vallalia.Kontenklassen kl)
        {
            switch (kl)
            {
                case Vallalia.Kontenklassen.Klasse0: return 0;
                case Vallalia.Kontenklassen.Klasse1: return 1;
                case Vallalia.Kontenklassen.Klasse2: return 2;
                case Vallalia.Kontenklassen.Klasse3: return 3;
                case Vallalia.Kontenklassen.Klasse4: return 4;
                case Vallalia.Kontenklassen.Klasse5: return 5;
                case Vallalia.Kontenklassen.Klasse6: return 6;
                case Vallalia.Kontenklassen.Klasse7: return 7;
                case Vallalia.Kontenklassen.Klasse8: return 8;
                case Vallalia.Kontenklassen.Klasse9: return 9;
                default: return -1;
            }
        }

        /// <summary>
        /// Inverse mapping from a digit to the enum; values outside 0–9 give Kontenklassen.None, so
        /// the two overloads round-trip only for 0–9.
        /// </summary>
        private static Vallalia.Kontenklassen ConvertKontenklasse(long kl)
        {
            switch (kl)
            {
                case 0: return Vallalia.Kontenklassen.Klasse0;
                case 1: return Vallalia.Kontenklassen.Klasse1;
                case 2: return Vallalia.Kontenklassen.Klasse2;
                case 3: return Vallalia.Kontenklassen.Klasse3;
                case 4: return Vallalia.Kontenklassen.Klasse4;
                case 5: return Vallalia.Kontenklassen.Klasse5;
                case 6: return Vallalia.Kontenklassen.Klasse6;
                case 7: return Vallalia.Kontenklassen.Klasse7;
                case 8: return Vallalia.Kontenklassen.Klasse8;
                case 9: return Vallalia.Kontenklassen.Klasse9;
                default: return Vallalia.Kontenklassen.None;
            }
        }

        #endregion private Methods

        #region Berichte

        /// <summary>
        /// Berechnung der AfA-Liste.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed partial class AfAFmListe : ExtendedDataManager
        {
            private Design.ReportAfA reportAfA;
            /// <summary>
            /// Decides the data source in Calculate: a valid ESt setting switches to
            /// Einkommensteuer positions for its Steuerart and year.
            /// </summary>
            private ReportSettingsAfA settingsAfA;

            /// <summary>
            /// Only code in the same assembly can create instances. The base receives the data
            /// manager and table list used below as DataManager and TableList.
            /// </summary>
            internal AfAFmListe(ReportDataManager dataManager, ReportTableList tableList, Vallalia.Rechnungswesen.Design.ReportAfA reportAfA, ReportSettingsAfA settingsAfA)
                : base(dataManager, tableList)
            {
                this.reportAfA = reportAfA;
                this.settingsAfA = settingsAfA;
            }

            internal void Calculate()
            {
                AfaWgPositionCollection posCollection;
                // A valid ESt setting loads positions per Steuerart and assessment year. Otherwise
                // the non-consolidated positions at the table list's Stichtag are used.
                if (settingsAfA.ESt.IsValid)
                {
                    DataManager.OnStatusChanged(new StatusChangedEventArgs("AfA-Werte werden geladen...", -3));
                    posCollection = DataManager.CheckLoadAfAESt(TableList.Mandant.Id, settingsAfA.ESt.Steuerart, settingsAfA.ESt.Jahr);
                }
                else
                {
                    DataManager.OnStatusChanged(new StatusChangedEventArgs("Sachkonten werden geladen...", -3));
                    // Loading the Sachkonten here gives them their own status message. LoadAfA
                    // later asks CheckLoadSachkonten again for the same mandant and Stichtag.
                    DataManager.CheckLoadSachkonten(TableList.Mandant.Id, TableList.Stichtag);
                    DataManager.OnStatusChanged(new StatusChangedEventArgs("AfA-Werte werden geladen...", -3));
                    posCollection = DataManager.CheckLoadAfA(TableList.Mandant.Id, false, TableList.Stichtag);
                }
                DataManager.OnStatusChanged(new StatusChangedEventArgs("Wirtschaftsgüter werden ermittelt...", -3));
                List<AfaWirtschaftsgut> wgs = GetWirtschaftsgueter(posCollection);
                // With no Wirtschaftsgüter the method returns before Assign and DoRaster, so the
                // report gets no rows.
                if (wgs.Count == 0)
                {
                    return;
                }
                DataManager.OnStatusChanged(new StatusChangedEventArgs("Werte werden aufbereitet...", -3));
                Assign(wgs);
                DoRaster(false);
            }
        }

        #endregion Berichte
    }
}

/*
 * Computes the posting amounts of balance-sheet bookings: their tax, cash discount and
 * reclassification amounts, the account and contra-account totals, and, separately, the gross
 * amount of a net value. A composite booking with part bookings is handled by calculating each
 * part through the single-booking overload and summing the signed part totals. The single-booking
 * calculation runs in a fixed order. It resolves the client, fiscal year and chart of accounts,
 * then checks accounts, tax key and collective account. After that it rebuilds the additional
 * amounts, derives the tax, cash discount and reclassification amounts, sets the account totals,
 * fills OSS report data and finally checks that the tax keys are allowed. Tax key data and
 * accounts are read through cache loaders, and most failures are returned as BerechnungResults
 * flags instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.BuildingBlocks;
using Vallalia.Util;
using Vallalia.ComponentModel;
using System.ComponentModel;
using Vallalia.Portal.Communicator;

namespace Vallalia.Rechnungswesen {

    public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged {

        /// <summary>
        /// Returns the gross amount for a net value under the booking's tax key, or null when netto
        /// is 0, the key or fiscal year is missing or unresolved, no tax data exists for the date,
        /// or the resulting rate is 0.
        /// </summary>
        public decimal? BerechnungBrutto(decimal netto, BuchungBilanzBase buchung) {
            if (buchung == null) { throw new ArgumentNullException("buchung"); }
            if (netto == 0) { return null; }
            if (buchung.SteuerschluesselId == 0) { return null; }
            if (buchung.WirtschaftsjahrId == 0) { return null; }
            // Objects already attached to the booking take precedence; the cache is consulted only
            // when the navigation property is null.
            DrariRia.Wirtschaftsjahr wirtschaftsjahr = buchung.Wirtschaftsjahr ?? CacheLoadWirtschaftsjahr(buchung.WirtschaftsjahrId);
            if (wirtschaftsjahr == null) { return null; }
            Steuerschluessel steuerschluessel = buchung.Steuerschluessel ?? CacheLoadSteuerschluesselById(buchung.SteuerschluesselId);
            if (steuerschluessel == null) { return null; }
            if (wirtschaftsjahr.KontenplanId > 0 && wirtschaftsjahr.Kontenplan == null) {
                GetManager<DrariRia.WirtschaftsjahrManager>().LoadKontenplan(wirtschaftsjahr);
            }
            Kontenplan kontenplan = wirtschaftsjahr.Kontenplan;
            // The tax date of the booking decides which tax key data and which country rate apply;
            // without one, the fiscal year's end date is used.
            DateTime stichtag = BuchungBilanz.GetDatumBuchungSteuer(buchung);
            stichtag = stichtag == DateTime.MinValue ? wirtschaftsjahr.Endedatum : stichtag;
            ISteuerschluesseldaten daten = GetBerechnungSteuerDaten(kontenplan, buchung, steuerschluessel, stichtag, false);
            if (daten == null) { return null; }
            decimal p, pRed;
            p = 0;
            pRed = 0;
            // For EU-taxable keys the rate comes from the customer's or supplier's country, not
            // from the tax key data, so pRed stays 0 on this path.
            if (daten.Steuerbereich == Steuerbereiche.EUSteuerpflichtig) {
                var konto = buchung.Konto ?? CacheLoadKonto(buchung.KontoId);
                // The person account is looked for on the account first and, if that is not a
                // Personenkonto, on the contra account.
                if (konto == null || konto.Typ != KontenTypen.Personenkonto) {
                    konto = buchung.GKonto ?? CacheLoadKonto(buchung.GKontoId);
                }
                var pKonto = konto as Personenkonto;
                // Without a person account that has a country, p stays 0 and the method returns
                // null below.
                if (pKonto != null && pKonto.CurrentDaten.LandId > 0) {
                    if (pKonto.CurrentDaten.Land == null) {
                        Pool.GetManager<PersonenkontodatenManager>().LoadLand(pKonto.CurrentDaten);
                    }
                    if (pKonto.CurrentDaten.Land == null || !pKonto.CurrentDaten.Land.IstEULand()) {
                        return null;
                    }
                    if (!pKonto.CurrentDaten.Land.UmsatzsteuerListLoaded) {
                        Pool.GetManager<DrariRia.LandManager>().LoadUmsatzsteuerList(pKonto.CurrentDaten.Land);
                    }
                    // Picks the country's VAT entry valid at the tax date; with no entry the rate
                    // is 0.
                    DrariRia.UmsatzsteuerLand uLand = pKonto.CurrentDaten.Land.UmsatzsteuerCollection.GetUmsatzsteuer(stichtag);
                    p = uLand == null ? 0 : uLand.Prozentsatz;
                }
            }
            else {
                p = daten.Steuersatz;
                pRed = daten.SteuersatzRed;
            }
            // A null result means no gross amount can be derived, not that gross equals net.
            if (p == 0) {
                return null;
            }
            // Example: netto 100 and p 19 give tax 19 and a result of 119.00; with pRed 50 the tax
            // is cut by half of itself to 9.5, giving 109.50.
            decimal betrag = (netto / 100) * p;
            if (pRed > 0) {
                betrag -= (betrag / 100) * pRed;
            }
            // The result is rounded to two decimals, with midpoints moving away from zero, so
            // 10.005 becomes 10.01.
            return System.Math.Round((netto + betrag), 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Turns a flags result into one display text for each enum value, except None, that shares
        /// at least one bit with res, in the order Enum.GetValues returns them; None yields an
        /// empty list.
        /// </summary>
        public static List<string> GetBerechnungErrorTexte(BerechnungResults res) {
            List<string> texte = new List<string>();
            if (res == BerechnungResults.None) {
                return texte;
            }
            DescriptiveEnumConverter con = new DescriptiveEnumConverter(typeof(BerechnungResults));
            foreach (BerechnungResults single in Enum.GetValues(typeof(BerechnungResults))) {
                if (single != BerechnungResults.None && ((res & single) != 0)) {
                    texte.Add(con.ConvertToString(single));
                }
            }
            return texte;
        }

        /// <summary>
        /// Calculates a booking that may have part bookings and returns the OR of all part results,
        /// so that one failing part does not stop the others from being calculated.
        /// </summary>
        public BerechnungResults Berechnung(BuchungBilanz buchung, DateTime stichtag) {
            if (buchung == null) { throw new ArgumentNullException("buchung"); }
            // Without parts, the cast selects the single-booking overload.
            if (buchung.Teilbuchungen.Count == 0) { return Berechnung((BuchungBilanzBase)buchung, stichtag); }
            // A service date or invoice receipt date cannot be combined with part bookings.
            if (buchung.Leistungsdatum > DateTime.MinValue || buchung.Rechnungseingang > DateTime.MinValue) { return BerechnungResults.NotAllowedLeistungsdatumOrRechnungseingangWithTeil; }
            // The passed stichtag is replaced by the booking's own tax date.
            stichtag = BuchungBilanz.GetDatumBuchungSteuer((IBuchungSearchDate)buchung);
            Kontenplan kontenplan;
            CheckMandandAntWirtschaftsjahr(buchung, out kontenplan);
            CheckBerechnungKonten(kontenplan, buchung.ZusatzBetraege, stichtag);
            CheckBerechnungSammelkonto(kontenplan, buchung);
            // Additional amounts on the main booking are cleared, because on this path only the
            // parts carry them.
            buchung.ZusatzBetraege.RemoveAll();
            BerechnungResults rest = BerechnungResults.None;
            // Copies shared properties from the main booking onto the parts before they are
            // calculated.
            buchung.AssignTeilbuchungenProperties();
            decimal brutto = 0;
            foreach (BuchungBilanzTeil teil in buchung.Teilbuchungen) {
                BerechnungResults resTeil = Berechnung(teil, stichtag);
                if (resTeil != BerechnungResults.None) {
                    rest |= resTeil;
                }
                // Each part adds its own total, negated when its debit/credit side differs from
                // the main booking. Example: a main booking on the debit side with parts of 100
                // debit and 30 credit gets BetragKonto 70.
                brutto += teil.BetragKonto * (buchung.SollHaben != teil.SollHaben ? -1 : 1);
            }
            buchung.BetragKonto = brutto;
            return rest;
        }

        /// <summary>
        /// Calculates a single booking or part booking in place and returns the first failing check
        /// as a result flag, or None. A missing client or fiscal year, or a booking that is neither
        /// BuchungBilanz nor BuchungBilanzTeil, throws an exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nur intern für die Maske, Eingabe Zwecke")]
        public BerechnungResults Berechnung(BuchungBilanzBase buchung, DateTime stichtag) {
            if (buchung == null) { throw new ArgumentNullException("buchung"); }
            if (buchung.MandantId == 0) { throw new ArgumentException("Bei der Buchung ist kein Mandant hinterlegt wurden."); }
            if (buchung.WirtschaftsjahrId == 0) { throw new ArgumentException("Bei der Buchung ist kein Wirtschaftsjahr hinterlegt wurden."); }
            // es muss hier schon der stichtag gesetzt werden, weil für ShowErrorBerechnungResults benötigt
            stichtag = BuchungBilanz.GetDatumBuchungSteuer(buchung);
            // Recurring bookings and accruals without a tax date fall back to the fiscal year's
            // end date.
            if (stichtag == DateTime.MinValue && buchung.IsDauerbuchungOrRechnungsabgrenzung()) {
                var jahr = buchung.Wirtschaftsjahr ?? CacheLoadWirtschaftsjahr(buchung.WirtschaftsjahrId);
                if (jahr != null) {
                    stichtag = jahr.Endedatum;
                }
            }
            // The additional amounts live on the concrete booking type, so the base type has to be
            // cast to reach them.
            BuchungBilanzZusatzBetraege zusaetze = null;
            BuchungBilanz bilBuchung = buchung as BuchungBilanz;
            if (bilBuchung != null) {
                zusaetze = bilBuchung.ZusatzBetraege;
            }
            else {
                BuchungBilanzTeil bilTeil = buchung as BuchungBilanzTeil;
                if (bilTeil != null) {
                    zusaetze = bilTeil.ZusatzBetraege;
                }
            }
            if (zusaetze == null) {
                throw new ArgumentException("Unbekanntes Buchungsobjekt");
            }
            Kontenplan kontenplan;
            // Has to run first, because it loads buchung.Wirtschaftsjahr, which is used further
            // down.
            CheckMandandAntWirtschaftsjahr(buchung, out kontenplan);
            if (kontenplan == null) {
                return BerechnungResults.NoKontenplan;
            }
            BerechnungResults res = CheckBerechnungKonten(kontenplan, zusaetze, stichtag);
            if (res != BerechnungResults.None) { return res; }
            Vallalia.Versteuerungsart versteuerungsArt = buchung.Wirtschaftsjahr.Versteuerungsart;
            // In a Soll fiscal year with a change date, a stichtag on or after VersteuerungAb is
            // treated as Ist and one before it as KleinunternehmerIR. Example: with a change date
            // of 1 July, a stichtag of 15 August gives Ist.
            if (versteuerungsArt == Vallalia.Versteuerungsart.Soll && buchung.Wirtschaftsjahr.VersteuerungAb > DateTime.MinValue) {
                if (stichtag >= buchung.Wirtschaftsjahr.VersteuerungAb) {
                    versteuerungsArt = Vallalia.Versteuerungsart.Ist;
                }
                else {
                    versteuerungsArt = Vallalia.Versteuerungsart.KleinunternehmerIR;
                }
            }
            BerechnungSteuerFor steuerKonto;
            // Also reports whether the tax belongs to the account or to the contra account,
            // through steuerKonto.
            res = CheckBerechnungSteuerschluessel(kontenplan, buchung, versteuerungsArt, stichtag, out steuerKonto);
            if (res != BerechnungResults.None) { return res; }
            res = CheckBerechnungSammelkonto(kontenplan, buchung);
            if (res != BerechnungResults.None) { return res; }
            // A part booking, identified by its main booking, may not carry a service date or an
            // invoice receipt date.
            if (buchung.Leistungsdatum > DateTime.MinValue || buchung.Rechnungseingang > DateTime.MinValue) {
                if (buchung.HauptBuchung != null || buchung.HauptBuchungId > 0) { return BerechnungResults.NotAllowedLeistungsdatumOrRechnungseingangWithTeil; }
            }
            if (buchung.Leistungsdatum > DateTime.MinValue || buchung.Rechnungseingang > DateTime.MinValue) {
                BuchungBilanz bilanzBuchung = buchung as BuchungBilanz;
                if (bilanzBuchung != null && (bilanzBuchung).Teilbuchungen.Count > 0) { return BerechnungResults.NotAllowedLeistungsdatumOrRechnungseingangWithTeil; }
            }
            // && binds tighter than ||, so each date is checked against its own fiscal year: a
            // date that is set but has no fiscal year is an error.
            if (buchung.Leistungsdatum > DateTime.MinValue && buchung.LeistungsdatumWirtschaftsjahr == null || buchung.Rechnungseingang > DateTime.MinValue && buchung.RechnungseingangWirtschaftsjahr == null) {
                return BerechnungResults.MissingWjLeistungsdatumOrRechnungseingang;
            }
            // Batching is started only when it is not already running, and the finally block ends
            // it only in that case, so a caller that started it stays in charge of ending it.
            bool startedCArcuClaculating = false;
            if (!zusaetze.IsCalculatingStart) {
                zusaetze.StartCalculatingZusatz();
                startedCArcuClaculating = true;
            }
            try {
                // Previously calculated amounts are removed first so that each run rebuilds them
                // from the current input.
                zusaetze.RemoveAllBerechnungsrelevant();
                // A Gegenbuchung amount is converted into a SkontoRichtig amount with the opposite
                // sign and the same account, percentage and tax key, and the original is then
                // removed.
                if (zusaetze[BuchungBilZusatzBetraege.Gegenbuchung] != null) {
                    BuchungBilanzZusatzBetr add = zusaetze.CreateZusatz(BuchungBilZusatzBetraege.SkontoRichtig);
                    add.Betrag = zusaetze[BuchungBilZusatzBetraege.Gegenbuchung].Betrag * -1;
                    add.Konto = zusaetze[BuchungBilZusatzBetraege.Gegenbuchung].Konto;
                    add.KontoId = zusaetze[BuchungBilZusatzBetraege.Gegenbuchung].KontoId;
                    add.Prozentsatz = zusaetze[BuchungBilZusatzBetraege.Gegenbuchung].Prozentsatz;
                    add.Steuerschluessel = zusaetze[BuchungBilZusatzBetraege.Gegenbuchung].Steuerschluessel;
                    add.SteuerschluesselId = zusaetze[BuchungBilZusatzBetraege.Gegenbuchung].SteuerschluesselId;
                    zusaetze.RemoveZusatz(BuchungBilZusatzBetraege.Gegenbuchung);
                }
                Steuerschluessel sts = null;
                ISteuerschluesseldaten daten = null;
                bool isSteuerforKonto = steuerKonto == BerechnungSteuerFor.Konto;
                // With no tax key, no tax side or plain data entry, the key is reset to 0 unless
                // the flag suppresses the check or the key is a tax block.
                if (steuerKonto == BerechnungSteuerFor.None || (buchung.Steuerschluessel == null) || versteuerungsArt == Vallalia.Versteuerungsart.Datenerfassung) {
                    // NOCHECK-STS-CONFLICT-KONTO-NOTSETSTS
                    bool bCheckSteu = true;
                    // The check can be switched off per booking through the
                    // DontCheckSteuerschluessel bit in ZusatzInfo.
                    IBuchung bChk = buchung as IBuchung;
                    if (bChk != null) {
                        bCheckSteu = (bChk.ZusatzInfo.DontCheckOnSteuerberechnung & BuchungDontCheckOnSteuerberechnungTypes.DontCheckSteuerschluessel) == 0;
                    }
                    if (bCheckSteu) {
                        // Wenn STS nicht von Konto gilt aber angegeben, dann muss er aktuell sein
                        bool resetSts = true;
                        if (buchung.Steuerschluessel != null) {
                            ISteuerschluesseldaten d = buchung.Steuerschluessel.FindDatenWithPlanId(stichtag, kontenplan != null ? kontenplan.Id : 0);
                            // The key is kept only when its data for the stichtag and chart of
                            // accounts has Steuerbereich Steuersperre; missing data also resets
                            // it.
                            resetSts = d == null || d.Steuerbereich != Steuerbereiche.Steuersperre;
                        }
                        if (resetSts) {
                            // !!! Neu Setzen von 0 !!! egal welche Fehler (ohne Anzeige, weil automatische)
                            buchung.SteuerschluesselId = 0;
                        }
                    }
                }
                else {
                    // If the booking's own key has tax data, that data drives the tax calculation;
                    // without data for the date the result is SteuerDaten.
                    sts = buchung.Steuerschluessel;
                    daten = GetBerechnungSteuerDaten(kontenplan, buchung, sts, stichtag, false);
                    if (daten == null) {
                        return BerechnungResults.SteuerDaten;
                    }
                }
                bool isSkontoSts = false;
                BuchungBilanzZusatzBetr skonto = zusaetze[BuchungBilZusatzBetraege.SkontoRichtig];
                if (skonto != null && (((skonto.Betrag == 0) || (skonto.Steuerschluessel == null && skonto.KontoId == 0)))) {
                    // ein Skonto ohne Steuerschlüssel und Konto bzw. mit Betrag 0 wird entfernt
                    zusaetze.RemoveSkonto();
                    skonto = null;
                }
                // When the booking has no usable key data, the cash discount's tax key drives the
                // tax calculation instead, with isSkontoSts set.
                if (daten == null && skonto != null) {
                    sts = skonto.Steuerschluessel;
                    if (sts != null) {
                        isSkontoSts = true;
                        daten = GetBerechnungSteuerDaten(kontenplan, buchung, sts, stichtag, true);
                        if (daten == null) {
                            return BerechnungResults.SteuerDaten;
                        }
                    }
                }
                if (daten != null) {
                    res = BerechnungSteuer(kontenplan, zusaetze, daten.Steuerbereich, daten, isSteuerforKonto, versteuerungsArt, isSkontoSts, stichtag);
                    if (res != BerechnungResults.None) { return res; }
                }
                // The cash discount is calculated with its own key's data, or with Undefiniert
                // when it has no key.
                if (skonto != null) {
                    daten = null;
                    if (skonto.Steuerschluessel != null) {
                        sts = skonto.Steuerschluessel;
                        daten = GetBerechnungSteuerDaten(kontenplan, buchung, sts, stichtag, true);
                        if (daten == null) {
                            return BerechnungResults.SteuerDaten;
                        }
                    }
                    res = BerechnungSkonto(kontenplan, zusaetze, daten != null ? daten.Steuerbereich : Steuerbereiche.Undefiniert, daten, versteuerungsArt, isSteuerforKonto, stichtag);
                    if (res != BerechnungResults.None) { return res; }
                    // A cash discount for which no contra-account counterpart was produced is
                    // removed again.
                    if (zusaetze[BuchungBilZusatzBetraege.SkontoRichtig] != null && zusaetze[BuchungBilZusatzBetraege.SkontoGKontoRichtig] == null) {
                        zusaetze.RemoveSkonto();
                        skonto = null;
                    }
                }
                res = BerechnungUmb(kontenplan, zusaetze, isSteuerforKonto, isSkontoSts, null, null);
                if (res != BerechnungResults.None) { return res; }
                // A cost unit is kept only together with a cost centre.
                if (buchung.KostentraegerId > 0 && buchung.KostenstelleId == 0) {
                    buchung.KostentraegerId = 0;
                }
                // Both totals start from the entered amount; only tax amounts are subtracted, and
                // only from the side the tax belongs to.
                decimal betragWert = buchung.Betrag;
                decimal betragGegenkonto = buchung.Betrag;
                foreach (BuchungBilanzZusatzBetr betrag in zusaetze.GetZusaetze()) {
                    switch (betrag.Typ) {
                        case BuchungBilZusatzBetraege.Steuer:
                            if (isSteuerforKonto) {
                                betragWert -= betrag.Betrag;
                            }
                            else {
                                betragGegenkonto -= betrag.Betrag;
                            }
                            // Every amount type listed in the switch has its contra-account value
                            // negated; types not listed keep theirs unchanged.
                            betrag.BetragGegenkonto *= -1;
                            break;
                        case BuchungBilZusatzBetraege.Gegenbuchung:
                        case BuchungBilZusatzBetraege.SkontoRichtig:
                        case BuchungBilZusatzBetraege.AbzugSkonto:
                        case BuchungBilZusatzBetraege.RueckbezahlungSkonto:
                        case BuchungBilZusatzBetraege.SkontoGKontoRichtig:
                            // Soll wird von Brutto NIE abgezogen, weil könnte sein, dass es nur für Gegenkonto gilt
                            betrag.BetragGegenkonto *= -1;
                            break;
                        case BuchungBilZusatzBetraege.GbpTrans:
                        case BuchungBilZusatzBetraege.GbpTransWeiter:
                            // weiterberechnung ist auch negativ, nur ist treu!
                            betrag.BetragGegenkonto *= -1;
                            break;
                        case BuchungBilZusatzBetraege.UmbVSt:
                        case BuchungBilZusatzBetraege.UmbNetto:
                        case BuchungBilZusatzBetraege.UmbBrutto:
                        case BuchungBilZusatzBetraege.UmbBruttoSteuer:
                        case BuchungBilZusatzBetraege.UmbVStGKonto:
                        case BuchungBilZusatzBetraege.UmbNettoGKonto:
                        case BuchungBilZusatzBetraege.UmbBruttoGKonto:
                        case BuchungBilZusatzBetraege.UmbBruttoSteuerGKonto:
                            betrag.BetragGegenkonto *= -1;
                            break;
                        case BuchungBilZusatzBetraege.VstAbzug:
                        case BuchungBilZusatzBetraege.VstAbzugMitteilung:
                        case BuchungBilZusatzBetraege.VstAbzugWeiter:
                        case BuchungBilZusatzBetraege.VstAbzugMitteilungWeiter:
                        case BuchungBilZusatzBetraege.SonstigeSteuern:
                        case BuchungBilZusatzBetraege.Steuerrueckstellung:
                        case BuchungBilZusatzBetraege.Steuerabgrenzung:
                        case BuchungBilZusatzBetraege.Steuerpflicht13b:
                            betrag.BetragGegenkonto *= -1;
                            break;
                    }
                }

                // gegenkonto IMMER negieren, da Soll Werte immer positiv sind,
                // auf das negierten Wert von Haben addiert werden, != 0 ergibt
                // betragWert bleibt so bzw. wird von betrag abgezogen 
                betragGegenkonto *= -1;
                buchung.BetragKonto = betragWert;
                buchung.BetragGegenkonto = betragGegenkonto;

                // Runs after the totals and additional amounts are final, because it splits the
                // finished booking into separate entries.
                SetOSSDaten(buchung, kontenplan, stichtag);

                // Checks the booking's key and the cash discount's key; an id of 0 is skipped, and
                // a key that is not attached is loaded from the cache.
                var stss = new (long stsId, Steuerschluessel sts)[] {(buchung.SteuerschluesselId, buchung.Steuerschluessel),
                    (zusaetze[BuchungBilZusatzBetraege.SkontoRichtig]?.SteuerschluesselId ?? 0, zusaetze[BuchungBilZusatzBetraege.SkontoRichtig]?.Steuerschluessel)};
                foreach (var item in stss) {
                    if (item.stsId != 0) {
                        Steuerschluessel stsKto = item.sts ?? CacheLoadSteuerschluesselById(item.stsId);
                        if (stsKto != null) {
                            // The chart of accounts cannot be null here, because a missing chart
                            // returned NoKontenplan earlier.
                            if (!stsKto.IsAllowedSts(stichtag, kontenplan.Nummer)) {
                                return BerechnungResults.NotAllowedSts;
                            }
                        }
                    }
                }
            }
            finally {
                // Reached on every return inside the try block as well, so batching never stays
                // open after a call that started it.
                if (startedCArcuClaculating) {
                    zusaetze.EndCalculatingZusatz();
                }
            }
            return BerechnungResults.None;
        }

        /// <summary>
        /// Fills the calculated OSS report values only for bookings whose ZusatzInfo has a
        /// SondermeldungOSS, resetting them before recomputing.
        /// </summary>
        private void SetOSSDaten(BuchungBilanzBase buchung, Kontenplan kontenplan, DateTime stichtag) {
            var osVallaliaD = (buchung as IBuchung)?.ZusatzInfo.SondermeldungOSS;
            if (osVallaliaD != null) {
                osVallaliaD.CalcUmsatzNetto = 0;
                osVallaliaD.CalcUrsprungsland = null;
                osVallaliaD.CalcBestimmungsland = null;
                BerechnungSteuerFor addNULl;
                // Determines whether the OSS tax side is the account or the contra account, and
                // with it which account's entries count as net revenue.
                IstSteuerOSS(kontenplan, buchung, stichtag, out addNULl);
                long umsatzNettoKtoId = 0;
                switch (addNULl) {
                    case BerechnungSteuerFor.GKonto:
                        umsatzNettoKtoId = buchung.GKontoId;
                        break;
                    case BerechnungSteuerFor.Konto:
                        umsatzNettoKtoId = buchung.KontoId;
                        break;
                }
                // The separated entries are signed with debit positive and credit negative.
                // Example: a credit entry of 100 counts as -100.
                var buchungSep = BuchungBilanzSeperatedHelper.CreateBuchungenSeparat(buchung, false);
                // Only the first entry of each type, Steuer, SkontoRichtig and AbzugSkonto, is
                // taken into account.
                var steuer = buchungSep.FirstOrDefault(x => x.ZusatzBetrag == BuchungBilZusatzBetraege.Steuer);
                decimal steuerBetrag = steuer == null ? 0 : steuer.Betrag * (steuer.SollHaben == SollHabenKennzeichen.Haben ? -1 : 1);
                var skonto = buchungSep.FirstOrDefault(x => x.ZusatzBetrag == BuchungBilZusatzBetraege.SkontoRichtig);
                decimal skontoAbzug = skonto == null ? 0 : skonto.Betrag * (skonto.SollHaben == SollHabenKennzeichen.Haben ? -1 : 1);
                var abzugSkonto = buchungSep.FirstOrDefault(x => x.ZusatzBetrag == BuchungBilZusatzBetraege.AbzugSkonto);
                decimal abzugSkontoBetrag = abzugSkonto == null ? 0 : abzugSkonto.Betrag * (abzugSkonto.SollHaben == SollHabenKennzeichen.Haben ? -1 : 1);
                // Net revenue is the signed sum of all separated entries on the chosen account.
                decimal umsatzNetto = buchungSep.Where(x => x.KontoId == umsatzNettoKtoId)
                     .Sum(x => x.Betrag * (x.SollHaben == SollHabenKennzeichen.Haben ? -1 : 1));
                osVallaliaD.CalcUmsatzNetto = umsatzNetto;
                // The tax and cash discount figures are stored for either the origin country or
                // the destination country, depending on FuerLand.
                switch (osVallaliaD.FuerLand) {
                    case SonderMeldungOSSFor.Ursprungsland:
                        osVallaliaD.CalcUrsprungsland = new BuchungZusatzInfoSondermeldungOSS.CalcLandBetraege(steuerBetrag, skontoAbzug, abzugSkontoBetrag);
                        break;
                    case SonderMeldungOSSFor.Bestimmungsland:
                        osVallaliaD.CalcBestimmungsland = new BuchungZusatzInfoSondermeldungOSS.CalcLandBetraege(steuerBetrag, skontoAbzug, abzugSkontoBetrag);
                        break;
                }
            }

        }

        /// <summary>
        /// Loads the key's tax data once on demand and returns the entry valid at stichtag for the
        /// chart of accounts, using plan id 0 when there is no chart, or null when none matches.
        /// The method is virtual, so derived managers can change how the data is found.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual ISteuerschluesseldaten GetBerechnungSteuerDaten(Kontenplan kontenplan, BuchungBilanzBase buchung, Steuerschluessel sts, DateTime stichtag, bool isSkontoSts) {
            if (!sts.DatenLoaded) {
                GetManager<SteuerschluesselManager>().LoadSteuerschluesseldaten(new[] { sts });
            }
            return sts.FindDatenWithPlanId(stichtag, kontenplan != null ? kontenplan.Id : 0);
        }

        /// <summary>
        /// Resolves the client, fiscal year and the fiscal years for the service and invoice
        /// receipt dates, and returns the chart of accounts of the fiscal year, which stays null
        /// when it has no KontenplanId.
        /// </summary>
        private void CheckMandandAntWirtschaftsjahr(BuchungBilanzBase buchung, out Kontenplan kontenplan) {
            // The Changed flag is restored after the references are resolved, so that resolving
            // them alone does not leave the booking marked as modified.
            bool changed = buchung.Changed;
            DrariRia.Mandant mandant;
            if (buchung.Mandant == null && GetManager<DrariRia.MandantManager>().LoadMandantDict<DrariRia.Mandant>(new[] { buchung.MandantId }).TryGetValue(buchung.MandantId, out mandant)) {
                buchung.Mandant = mandant;
            }
            if (buchung.Wirtschaftsjahr == null) {
                buchung.Wirtschaftsjahr = CacheLoadWirtschaftsjahr(buchung.WirtschaftsjahrId);
            }
            if (buchung.Leistungsdatum == DateTime.MinValue) {
                // Without a date, the linked fiscal year is cleared.
                buchung.LeistungsdatumWirtschaftsjahrId = 0;
            }
            else if (buchung.LeistungsdatumWirtschaftsjahr == null
                || buchung.LeistungsdatumWirtschaftsjahr.Beginndatum > buchung.Leistungsdatum
                || buchung.LeistungsdatumWirtschaftsjahr.Endedatum < buchung.Leistungsdatum) {
                // A fiscal year is looked up again only when none is linked or the linked one does
                // not cover the date; the first non-deleted year of the client that contains the
                // date is used, and the result may be null.
                buchung.LeistungsdatumWirtschaftsjahr = CacheLoadWirtschaftsjahreMandant(buchung.MandantId).Values.FirstOrDefault(x => !x.Geloescht && x.Beginndatum <= buchung.Leistungsdatum && x.Endedatum >= buchung.Leistungsdatum);
            }
            if (buchung.Rechnungseingang == DateTime.MinValue) {
                buchung.RechnungseingangWirtschaftsjahrId = 0;
            }
            else if (buchung.RechnungseingangWirtschaftsjahr == null
                || buchung.RechnungseingangWirtschaftsjahr.Beginndatum > buchung.Rechnungseingang
                || buchung.RechnungseingangWirtschaftsjahr.Endedatum < buchung.Rechnungseingang) {
                // Same rule as for the service date, applied to the invoice receipt date.
                buchung.RechnungseingangWirtschaftsjahr = CacheLoadWirtschaftsjahreMandant(buchung.MandantId).Values.FirstOrDefault(x => !x.Geloescht && x.Beginndatum <= buchung.Rechnungseingang && x.Endedatum >= buchung.Rechnungseingang);
            }
            buchung.Changed = changed;
            if (buchung.Wirtschaftsjahr.KontenplanId > 0 && buchung.Wirtschaftsjahr.Kontenplan == null) {
                GetManager<DrariRia.WirtschaftsjahrManager>().LoadKontenplan(buchung.Wirtschaftsjahr);
            }
            kontenplan = buchung.Wirtschaftsjahr.Kontenplan;
        }

        /// <summary>
        /// Returns the account to use in the calculation, or null when it cannot be used, either
        /// because it is still archived after being replaced or because it is deleted.
        /// </summary>
        private Konto CheckBerechnungKonto(Kontenplan kontenplan, long mandantId, Konto konto, long kontoId) {

            // wir müssen erstmal Konto holen, wenn am Dto nicht vorhanden, falls es zwingend für die Berechnung notwendig ist
            if (konto == null && kontoId > 0) {
                konto = CacheLoadKonto(kontoId);
            }

            // am 29.08.2016 festgelegt, dass Verweise auf historische Sachkonten automatisch korrigiert werden
            if (konto is Sachkonto) {
                if (konto != null && konto.ArchivKz != Vallalia.ArchivKennzeichnen.None) {
                    // An archived ledger account is replaced by the client's current account with
                    // the same id in the given chart of accounts.
                    konto = CacheLoadMandantKonto(kontenplan, mandantId, konto.Id, true);
                }
                if (konto != null && konto.ArchivKz != Vallalia.ArchivKennzeichnen.None) {
                    konto = null;
                }
            }

            // am 29.08.2016 festgelegt, das jetzt nicht mehr berechenbar => Fehler (auch beim Sammelkonto)
            if (konto != null && konto.Geloescht) {
                konto = null;
            }

            return konto;

        }

    }

}

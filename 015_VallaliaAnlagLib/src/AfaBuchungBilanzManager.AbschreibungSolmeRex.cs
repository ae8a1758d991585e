/*
 * Builds the year-end depreciation postings of the asset module as balance bookings, for either
 * the commercial or the tax balance view. GenerateAbschreibungSolmeRex walks each asset account of
 * the positions and collects, per selected asset, regular depreciation, special depreciation and
 * acquisition-cost reduction. It sums these per cost centre when the asset has one and per account
 * otherwise, then turns the sums into bookings through KontoAfa, KontoAhkMinderung and the
 * cost-centre helpers. Existing bookings are looked up by id in afaBuchungenBilanzBase, and
 * whatever is left there after the loop is deleted. In the tax view it also gathers
 * investment-deduction add-back and reversal amounts and books them after the account loop.
 */
using Vallalia.KanzleiLib.Entities;
using Vallalia.KanzleiLib.Kanzlei;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Rechnungswesen.Enums;
using VALLALIA.Basis.AnlagLib.Managers;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Zuständig für den Aufruf der Afa-Buchungsbildung im Buch und in der Bilanz.
    /// </summary>
    public partial class AfaBuchungBilanzManager : Vallalia.Rechnungswesen.BuchungBilanzManager
    {
        #region <Fibu>

        /// <summary>
        /// Erzeugt AfA-Buchungen im Buch und in der Bilanz.
        /// </summary>
        internal decimal[] GenerateAbschreibungSolmeRex(string laufwerk, AfaMandant mandant, AfaWgPositionCollection positionen
            , BuchungBilanzManager buchBilMgr, Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase
            , Steuerschluessel sts99, AfaZeitraum zr, BetrachtungBilanz betrachtung, Buchungsarten herkunft
            , BuchungBilanzTypen bilanzTyp, DateTime stichtag
            , Vallalia.Common.ProgressChangedDelegate SetProgress, Vallalia.Common.CancelDelegate CancellationPending)
        {
            // Result slots: 0 is the regular depreciation total, 1 the special depreciation total,
            // 2 the value returned by SaveIAB, 3 the add-back amount and 4 the acquisition-cost
            // reduction total. Slots 2 and 3 stay zero outside the tax view or when their
            // conditions below are not met.
            decimal[] sums = new decimal[5];
            // The whole run is refused before anything is booked when the positions' check against
            // the client's stored mandatory-cost-centre value fails. The exception text carries
            // the client number.
            if (!positionen.CheckKostenstellenAbschreibungErlaubt(mandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.KostenstellenPflicht), mandant))
            {
                throw new AfaAbschreibungException(string.Format("Es existieren Wirtschaftsgüter ohne Kostenstelle obwohl bei dem Mandant {0} Kostenstellen als Pflichtfeld gekennzeichet sind!", mandant.Nummer));
            }
            // Running totals across all asset accounts for regular depreciation, special
            // depreciation and acquisition-cost reduction. They end up in sums[0], sums[1] and
            // sums[4].
            decimal Ges = 0;
            decimal GesS = 0;
            decimal GesIabMin = 0;

            // Both lists are passed by reference to CreateJAAbschreibung on every account pass.
            // afaWgs is then rebuilt per account by the selection helpers, while iabWgs is handed
            // to SaveIAB after the loop.
            List<AfaWirtschaftsgut> iabWgs = new List<AfaWirtschaftsgut>();
            List<AfaWirtschaftsgut> afaWgs = new List<AfaWirtschaftsgut>();

            AfaAfaBuchungManager afaBuchungMgr = GetManager<AfaAfaBuchungManager>();
            AfaAfaBuchungEstManager afaBuchungEstMngr = GetManager<AfaAfaBuchungEstManager>();
            // Counter accounts for regular depreciation, special depreciation and acquisition-cost
            // reduction. They are reassigned on each account pass, and the account-level bookings
            // at the end of a pass use whatever values they hold at that point.
            Sachkonto gKontoKZ = null;
            Sachkonto gKontoKZS = null;
            Sachkonto gKontoKZMin = null;
            decimal afabetrag;
            decimal sbetrag;
            decimal abzugsbetrag;
            // Running investment-deduction add-back across assets. A positive value is moved into
            // iABHinzurechnungGesamt and reset. A zero or negative value carries over to the next
            // asset and finally into SaveHinzurechnungsBetrag.
            decimal iabHinzurechnung = 0;
            decimal iabMinderung = 0;
            List<BuchungBilanz> tempBuchungen = new List<BuchungBilanz>();
            AfaBuchung buchung = null;
            AfaBuchungEStG buchungEstG = null;
            AfaBuchungEStG buchungEstGAfA = null;

            // These comparers define key equality for the dictionaries below. Two cost-centre or
            // account objects that a comparer treats as equal share one entry, and their amounts
            // are summed.
            AfaBuchungBilanzFibuHelper.KostenstellenComparer kostenstellenComparer = new AfaBuchungBilanzFibuHelper.KostenstellenComparer();
            AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKontoComparer afaKStafaKontoComparer = new AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKontoComparer();
            AfaBuchungBilanzFibuHelper.AfaKontoComparer afaKontoComparer = new AfaBuchungBilanzFibuHelper.AfaKontoComparer();

            // Konten und Beträge für Einzelbuchungen Ks generieren.
            Dictionary<Kostenstelle, decimal> kostenstellenAfa = new Dictionary<Kostenstelle, decimal>(kostenstellenComparer);
            Dictionary<Kostenstelle, decimal> kostenstellenSAfa = new Dictionary<Kostenstelle, decimal>(kostenstellenComparer);
            Dictionary<Kostenstelle, decimal> kostenstellenMinderungAHK = new Dictionary<Kostenstelle, decimal>(kostenstellenComparer);
            // The Vorhanden dictionaries map a key to the existing balance booking found for it,
            // so that booking is updated instead of a second one being created. They are not
            // cleared per account, but their keys include the asset account, so entries of
            // different accounts do not collide.
            Dictionary<AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto, BuchungBilanz> kostenstellenAfaBuchungenVorhanden = new Dictionary<AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto, BuchungBilanz>(afaKStafaKontoComparer);
            Dictionary<AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto, BuchungBilanz> kostenstellenSAfaBuchungenVorhanden = new Dictionary<AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto, BuchungBilanz>(afaKStafaKontoComparer);
            Dictionary<AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto, BuchungBilanz> kostenstellenMinderungAHKBuchungenVorhanden = new Dictionary<AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto, BuchungBilanz>(afaKStafaKontoComparer);

            // Konten und Beträge für Einzelbuchungen A generieren.
            Dictionary<AfaWgKonto, decimal> kontoAfa = new Dictionary<AfaWgKonto, decimal>(afaKontoComparer);
            // Account-level counterparts for assets without a cost centre, keyed by the asset
            // account itself.
            Dictionary<AfaWgKonto, BuchungBilanz> kontoAfaBuchungenVorhanden = new Dictionary<AfaWgKonto, BuchungBilanz>(afaKontoComparer);
            Dictionary<AfaWgKonto, decimal> kontoSAfa = new Dictionary<AfaWgKonto, decimal>(afaKontoComparer);
            Dictionary<AfaWgKonto, BuchungBilanz> kontoSAfaBuchungenVorhanden = new Dictionary<AfaWgKonto, BuchungBilanz>(afaKontoComparer);
            Dictionary<AfaWgKonto, decimal> kontoMinderungAHK = new Dictionary<AfaWgKonto, decimal>(afaKontoComparer);
            Dictionary<AfaWgKonto, BuchungBilanz> kontoMinderungAHKBuchungenVorhanden = new Dictionary<AfaWgKonto, BuchungBilanz>(afaKontoComparer);

            // Created lazily. iABHinzurechnungGesamt is keyed by the asset's following year and
            // iABBetragRGM by a reversal offset of 1 to 3 years. Both stay null when no asset
            // contributes, and are passed on as null in that case.
            Dictionary<int, decimal> iABHinzurechnungGesamt = null;
            Dictionary<int, decimal> iABBetragRGM = null;


            // Collects the bookings built in this run. The finally block hands it to
            // CheckDoCalculation even when an exception ends the run early.
            List<BuchungBilanz> buchungsListe = new List<BuchungBilanz>();

            try
            {
                // Runs with the client and all assets of the positions before any amount is
                // computed. An exception from it still reaches the finally block.
                CheckWgKostenstellenKostenTraeger(mandant, positionen.Wirtschaftsgueter);

                // Betrachtung SB und Rechtsform ist ESt 
                if (betrachtung == BetrachtungBilanz.Steuerbilanz && zr.BasisWirtschaftsjahr.Gewinnermittlung == RechtsformGewinnermittlung.Est)
                {
                    // With the tax view on a client whose profit is determined under income-tax
                    // rules, the origin passed on to CreateJAAbschreibung becomes SteuernC.
                    betrachtung = BetrachtungBilanz.Steuerbilanz;
                    herkunft = Buchungsarten.SteuernC;
                }

                // AfaMandant, WG-Position, Steuerschlussel
                foreach (AfaWgKonto wgKonto in positionen.Konten)
                {
                    // The amount dictionaries hold the sums of one account only, so they are
                    // emptied at the start of each pass. The previous account's sums have already
                    // been booked at the end of its own pass.
                    kostenstellenAfa.Clear();
                    kostenstellenSAfa.Clear();
                    kostenstellenMinderungAHK.Clear();
                    kontoAfa.Clear();
                    kontoSAfa.Clear();
                    kontoMinderungAHK.Clear();

                    // Counter accounts start from the client defaults, and positions of type
                    // building use the client's KZAfAGwGId account for regular depreciation.
                    // Overrides stored on the posting account itself are applied later and take
                    // precedence.
                    gKontoKZ = mandant.Sachkonten.FindKontoById(mandant.KZLaufendeAfAId);
                    gKontoKZS = mandant.Sachkonten.FindKontoById(mandant.KZSonderafaId);
                    AfaWgPosition afaPos = positionen.FindPositionPerSachkontoId(wgKonto.SachkontoId);
                    if (afaPos != null && afaPos.PositionsTyp == AfaPositionsTyp.Gebaeude)
                    {
                        gKontoKZ = mandant.Sachkonten.FindKontoById(mandant.KZAfAGwGId);
                    }

                    // Receives afaWgs and iabWgs by reference and may replace both before the
                    // selection below runs.
                    CreateJAAbschreibung(mandant, positionen, ref afaWgs, ref iabWgs, herkunft, betrachtung, zr, wgKonto
                        , SetProgress, CancellationPending);

                    // Jahresabschreibung
                    afaWgs = GetAbgeschriebeneWgs(afaWgs, betrachtung, zr, wgKonto);
                    // Completes the set of assets that get bookings for this account.
                    // GetAbgeschriebeneWgs replaces afaWgs with a filtered list, and the following
                    // helpers append their own asset groups for the same account and period.
                    afaWgs.AddRange(GetWgsAbgangRbwKeineAfa(betrachtung, zr, wgKonto));
                    afaWgs.AddRange(GetAbgreschriebeneWgsMitAHKMinderungIAB(zr, wgKonto));
                    afaWgs.AddRange(GetBeginnAfaMitAHKMinderungIAB(zr, wgKonto));
                    afaWgs.AddRange(GetWgsAbgangRbwVollUmgebucht(betrachtung, zr, wgKonto));
                    afaWgs.AddRange(GetWgsAbgangRbwLaterAfaBeginn(betrachtung, zr, wgKonto));

                    // Cost-centre bookings and IAB amounts are only built when at least one asset
                    // was selected. The account-level bookings further down run on every pass.
                    if (afaWgs != null && afaWgs.Count > 0)
                    {
                        // KFZ positions take the client's vehicle-specific acquisition-cost
                        // reduction account, and all other positions take the general one.
                        AfaWgPosition pos = positionen.FindPosition(wgKonto.Kontonummer);
                        if (pos.PositionsTyp == AfaPositionsTyp.KFZ)
                        {
                            gKontoKZMin = mandant.Sachkonten.FindKontoById(mandant.KZAhkMinderungFuerKfzId);
                        }
                        else
                        {
                            gKontoKZMin = mandant.Sachkonten.FindKontoById(mandant.KZAhkMinderungOhneKfzId);
                        }

                        // Each of these checks stops the run with a request to set the missing
                        // account in the client master data. The finally block still passes what
                        // is already in buchungsListe to CheckDoCalculation.
                        if (gKontoKZMin == null)
                        {
                            throw new Exception("Bitte legen Sie das Konto für AHK-Minderung im Mandantenstamm fest");
                        }
                        // Reset per account so the amounts and bookings of the previous account do
                        // not leak into this one.
                        afabetrag = decimal.Zero;
                        abzugsbetrag = decimal.Zero;
                        sbetrag = decimal.Zero;
                        buchung = null;
                        buchungEstG = null;
                        buchungEstGAfA = null;
                        int ahk = 0;

                        SetProgress("Verbuche.......", 0);
                        int i = 0;

                        // The asset account must have its loaded posting account, because that
                        // account's current data supplies the account-specific counter accounts.
                        if (wgKonto.PgSachkonto == null)
                        {
                            throw new Exception(string.Format("Das Postgres-Konto mit der Nummer {0} konnte nicht geladen werden!", wgKonto.Kontonummer));
                        }

                        // An id greater than zero on the posting account replaces the counter
                        // account chosen above. Zero keeps the client default.
                        if (wgKonto.PgSachkonto.CurrentDaten.KontoLfdAfAId > 0)
                        {
                            gKontoKZ = mandant.Sachkonten.FindKontoById(wgKonto.PgSachkonto.CurrentDaten.KontoLfdAfAId);
                        }

                        if (wgKonto.PgSachkonto.CurrentDaten.KontoSonderAfAId > 0)
                        {
                            gKontoKZS = mandant.Sachkonten.FindKontoById(wgKonto.PgSachkonto.CurrentDaten.KontoSonderAfAId);
                        }

                        // These checks come after the overrides, so an account-specific counter
                        // account satisfies them even when the client default is missing.
                        if (gKontoKZ == null)
                        {
                            throw new Exception("Bitte legen Sie das Gegenkonto für die Abschreibung im Mandantenstamm fest");
                        }

                        if (gKontoKZS == null)
                        {
                            throw new Exception("Bitte legen Sie das Konto für die Sonderabschreibung im Mandantenstamm fest");
                        }

                        int factor = 100 / afaWgs.Count;

                        #region <handle single wgs>

                        string message = string.Empty;
                        foreach (AfaWirtschaftsgut awg in afaWgs)
                        {
                            // Nach einer AfA-Berechnung dürfen die Beträge bzw. die PgZugProt noch nicht verändert sein, 
                            // da ansonsten die Prüfung im travel.AfaBuchung.Calculate(stichtag) nicht ordnungsgemäß funktioniert.
                            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                            {
                                // Commercial view with cost centre: period depreciation plus
                                // depreciation from partial disposals, reduced by the amount
                                // already booked for the period when the total is positive.
                                // Example: 1000 plus 200, with 300 already booked, gives 900. A
                                // total of zero or less is taken as it is.
                                if (awg.Kostenstelle != null)
                                {
                                    afabetrag = awg.AbschreibungsBetragHb(zr.Beginn, zr.Ende);

                                    #region Teilabgang
                                    afabetrag += awg.GetAbschreibungsbetragHbAusTeilabangOhneRestnutzungsdauer(zr.Beginn, zr.Ende);

                                    if (afabetrag > decimal.Zero)
                                    {
                                        afabetrag = afabetrag - awg.AbschreibungsBetragHbGebucht(zr.Beginn, zr.Ende);
                                    }
                                    #endregion

                                    // Buchungen für bereits vorhandene Bilanzbuchungen vormerken, um diese im neuen Bilanzrechenlauf nicht noch
                                    // einmal zu buchen.
                                    buchung = awg.AbschreibungHb(zr.Ende);
                                    // Only the first existing booking per account and cost centre
                                    // is remembered. When the id is no longer in
                                    // afaBuchungenBilanzBase, TryGetValue leaves bb null and that
                                    // null is stored, so the later booking step creates a new
                                    // booking for the key.
                                    if (buchung != null && buchung.BilanzBuchungId > 0)
                                    {
                                        AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto key = new AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto(wgKonto, awg.Kostenstelle);
                                        if (!kostenstellenAfaBuchungenVorhanden.ContainsKey(key))
                                        {
                                            BuchungBilanz bb = null;
                                            afaBuchungenBilanzBase.TryGetValue(buchung.BilanzBuchungId, out bb);
                                            kostenstellenAfaBuchungenVorhanden.Add(key, bb);
                                        }
                                    }

                                    if (awg.Kostenstelle != null)
                                    {
                                        // Amounts of assets that share a cost centre are added
                                        // together. afabetrag is cleared afterwards so the next
                                        // asset starts at zero.
                                        if (!kostenstellenAfa.ContainsKey(awg.Kostenstelle))
                                        {
                                            kostenstellenAfa.Add(awg.Kostenstelle, afabetrag);
                                        }
                                        else
                                        {
                                            kostenstellenAfa[awg.Kostenstelle] += afabetrag;
                                        }
                                    }
                                    afabetrag = decimal.Zero;
                                }
                                else
                                {
                                    // Commercial view without cost centre: the same amount rule as
                                    // above, summed per asset account instead of per cost centre.
                                    afabetrag = awg.AbschreibungsBetragHb(zr.Beginn, zr.Ende);

                                    #region Teilabgang
                                    afabetrag += awg.GetAbschreibungsbetragHbAusTeilabangOhneRestnutzungsdauer(zr.Beginn, zr.Ende);

                                    if (afabetrag > decimal.Zero)
                                    {
                                        afabetrag = afabetrag - awg.AbschreibungsBetragHbGebucht(zr.Beginn, zr.Ende);
                                    }
                                    #endregion

                                    // Buchwert vormerken, um diese im neuen Bilanzrechenlauf nicht noch
                                    // einmal zu buchen.
                                    buchung = awg.AbschreibungHb(zr.Ende);
                                    // Only the first existing booking per account is kept, and
                                    // later assets of the same account reuse it.
                                    if (buchung != null && buchung.BilanzBuchungId > 0 && !kontoAfaBuchungenVorhanden.ContainsKey(wgKonto))
                                    {
                                        BuchungBilanz bb = null;
                                        afaBuchungenBilanzBase.TryGetValue(buchung.BilanzBuchungId, out bb);
                                        kontoAfaBuchungenVorhanden.Add(wgKonto, bb);
                                    }

                                    if (!kontoAfa.ContainsKey(wgKonto))
                                    {
                                        kontoAfa.Add(wgKonto, afabetrag);
                                    }
                                    else
                                    {
                                        kontoAfa[wgKonto] += afabetrag;
                                    }
                                    afabetrag = decimal.Zero;
                                }

                                // Called for each asset in the commercial view with buchungsListe,
                                // so the bookings it adds there also reach CheckDoCalculation.
                                BuchenMinderungRBWHb(mandant, positionen, sts99, zr, wgKonto, awg, afaBuchungenBilanzBase, buchungsListe, SetProgress, CancellationPending);
                            }
                            else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                            {
                                #region Steuerbilanz
                                // Tax view with cost centre: special depreciation, regular
                                // depreciation and acquisition-cost reduction are each summed per
                                // cost centre, and each has its own map of existing bookings.
                                if (awg.Kostenstelle != null)
                                {
                                    // The special depreciation amount is taken from SAfaLfd of
                                    // this booking. Assets without such a booking add nothing.
                                    AfaBuchungEStG sBuchungEstG = awg.SonderAbschreibungSb(zr.Ende);

                                    if (sBuchungEstG != null)
                                    {
                                        if (!kostenstellenSAfa.ContainsKey(awg.Kostenstelle))
                                        {
                                            kostenstellenSAfa.Add(awg.Kostenstelle, sBuchungEstG.SAfaLfd);
                                        }
                                        else
                                        {
                                            kostenstellenSAfa[awg.Kostenstelle] += sBuchungEstG.SAfaLfd;
                                        }

                                        if (sBuchungEstG.BilanzBuchungId > 0)
                                        {
                                            AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto key = new AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto(wgKonto, awg.Kostenstelle);
                                            if (!kostenstellenSAfaBuchungenVorhanden.ContainsKey(key))
                                            {
                                                BuchungBilanz bb = null;
                                                afaBuchungenBilanzBase.TryGetValue(sBuchungEstG.BilanzBuchungId, out bb);
                                                kostenstellenSAfaBuchungenVorhanden.Add(key, bb);
                                            }
                                        }
                                    }

                                    // afabetrag is zero here because every path resets it after
                                    // use, so += starts a fresh sum for this asset.
                                    afabetrag += awg.AbschreibungsBetragSb(zr.Beginn, zr.Ende);
                                    #region Teilabgang
                                    afabetrag += awg.GetAbschreibungsbetragSbAusTeilabangOhneRestnutzungsdauer(zr.Beginn, zr.Ende);
                                    #endregion

                                    buchungEstGAfA = awg.AbschreibungSb(zr.Ende);
                                    // Regular tax depreciation shares
                                    // kostenstellenAfaBuchungenVorhanden with the commercial view
                                    // path, keyed by account and cost centre.
                                    if (buchungEstGAfA != null && buchungEstGAfA.BilanzBuchungId > 0)
                                    {
                                        AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto key = new AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto(wgKonto, awg.Kostenstelle);
                                        if (!kostenstellenAfaBuchungenVorhanden.ContainsKey(key))
                                        {
                                            BuchungBilanz bb = null;
                                            afaBuchungenBilanzBase.TryGetValue(buchungEstGAfA.BilanzBuchungId, out bb);
                                            kostenstellenAfaBuchungenVorhanden.Add(key, bb);
                                        }
                                    }

                                    // The already booked amount is subtracted only from a positive
                                    // total, as in the commercial view.
                                    if (afabetrag > decimal.Zero)
                                    {
                                        afabetrag = afabetrag - awg.AbschreibungsBetragSbGebucht(zr.Beginn, zr.Ende);
                                    }

                                    // In this branch the non-cost-reducing booking is used only to
                                    // find an existing balance booking to update. The amount
                                    // itself comes from GetAbzugsbetrag.
                                    buchungEstG = awg.FindBuchungSb(zr.Beginn, zr.Ende, AfaWgBuchungsart.Nichtanschaffungskostenmindernde);

                                    if (buchungEstG != null && buchungEstG.BilanzBuchungId > 0)
                                    {
                                        AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto key = new AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto(wgKonto, awg.Kostenstelle);
                                        if (!kostenstellenMinderungAHKBuchungenVorhanden.ContainsKey(key))
                                        {
                                            BuchungBilanz bb = null;
                                            afaBuchungenBilanzBase.TryGetValue(buchungEstG.BilanzBuchungId, out bb);
                                            kostenstellenMinderungAHKBuchungenVorhanden.Add(key, bb);
                                        }
                                    }

                                    // Here the deduction amount of every asset is added to its
                                    // cost centre, whether or not the booking above exists.
                                    abzugsbetrag = awg.GetAbzugsbetrag(zr);

                                    if (!kostenstellenAfa.ContainsKey(awg.Kostenstelle))
                                    {
                                        kostenstellenAfa.Add(awg.Kostenstelle, afabetrag);
                                    }
                                    else
                                    {
                                        kostenstellenAfa[awg.Kostenstelle] += afabetrag;
                                    }
                                    afabetrag = decimal.Zero;

                                    if (!kostenstellenMinderungAHK.ContainsKey(awg.Kostenstelle))
                                    {
                                        kostenstellenMinderungAHK.Add(awg.Kostenstelle, abzugsbetrag);
                                    }
                                    else
                                    {
                                        kostenstellenMinderungAHK[awg.Kostenstelle] += abzugsbetrag;
                                    }
                                }
                                else
                                {
                                    // Tax view without cost centre: depreciation, special
                                    // depreciation and acquisition-cost reduction are summed per
                                    // asset account.
                                    afabetrag += awg.AbschreibungsBetragSb(zr.Beginn, zr.Ende);

                                    #region Teilabgang
                                    afabetrag += awg.GetAbschreibungsbetragSbAusTeilabangOhneRestnutzungsdauer(zr.Beginn, zr.Ende);
                                    #endregion

                                    if (afabetrag > decimal.Zero)
                                    {
                                        afabetrag = afabetrag - awg.AbschreibungsBetragSbGebucht(zr.Beginn, zr.Ende);
                                    }

                                    // Buchwert vormerken, um diese im neuen Bilanzrechenlauf nicht noch
                                    // einmal zu buchen.
                                    buchungEstGAfA = awg.AbschreibungSb(zr.Ende);
                                    if (buchungEstGAfA != null && buchungEstGAfA.BilanzBuchungId > 0 && !kontoAfaBuchungenVorhanden.ContainsKey(wgKonto))
                                    {
                                        BuchungBilanz bb = null;
                                        afaBuchungenBilanzBase.TryGetValue(buchungEstGAfA.BilanzBuchungId, out bb);
                                        kontoAfaBuchungenVorhanden.Add(wgKonto, bb);
                                    }

                                    if (!kontoAfa.ContainsKey(wgKonto))
                                    {
                                        kontoAfa.Add(wgKonto, afabetrag);
                                    }
                                    else
                                    {
                                        kontoAfa[wgKonto] += afabetrag;
                                    }

                                    // Special depreciation per account. Its existing booking is
                                    // remembered only once per account.
                                    AfaBuchungEStG sBuchungEstG = awg.SonderAbschreibungSb(zr.Ende);
                                    if (sBuchungEstG != null)
                                    {
                                        if (!kontoSAfa.ContainsKey(wgKonto))
                                        {
                                            kontoSAfa.Add(wgKonto, sBuchungEstG.SAfaLfd);
                                        }
                                        else
                                        {
                                            kontoSAfa[wgKonto] += sBuchungEstG.SAfaLfd;
                                        }

                                        if (sBuchungEstG.BilanzBuchungId > 0 && !kontoSAfaBuchungenVorhanden.ContainsKey(wgKonto))
                                        {
                                            BuchungBilanz bb = null;
                                            afaBuchungenBilanzBase.TryGetValue(sBuchungEstG.BilanzBuchungId, out bb);
                                            kontoSAfaBuchungenVorhanden.Add(wgKonto, bb);
                                        }
                                    }

                                    // In this branch the deduction amount is only taken when a
                                    // non-cost-reducing booking exists for the period.
                                    buchungEstG = awg.FindBuchungSb(zr.Beginn, zr.Ende, AfaWgBuchungsart.Nichtanschaffungskostenmindernde);

                                    if (buchungEstG != null)
                                    {
                                        abzugsbetrag = awg.GetAbzugsbetrag(zr);
                                        if (!kontoMinderungAHK.ContainsKey(wgKonto))
                                        {
                                            kontoMinderungAHK.Add(wgKonto, abzugsbetrag);
                                        }
                                        else
                                        {
                                            kontoMinderungAHK[wgKonto] += abzugsbetrag;
                                        }

                                        if (buchungEstG.BilanzBuchungId > 0 && !kontoMinderungAHKBuchungenVorhanden.ContainsKey(wgKonto))
                                        {
                                            BuchungBilanz bb = null;
                                            afaBuchungenBilanzBase.TryGetValue(buchungEstG.BilanzBuchungId, out bb);
                                            kontoMinderungAHKBuchungenVorhanden.Add(wgKonto, bb);
                                        }
                                    }

                                    afabetrag = decimal.Zero;
                                }

                                // Add-back and reversal amounts of the investment deduction are
                                // gathered only while the period start does not lie after the
                                // asset's IABLetztesJahr.
                                if (zr.Beginn <= awg.IABLetztesJahr)
                                {
                                    #region IAB Hzr und RGM bilden
                                    // IAB Hinzurechnung 
                                    // Wenn die Minderung in der Hinzurechnung enthalten ist, dann vorher wieder abziehen
                                    decimal IABMinderungInHinzurechnung = 0;
                                    bool hinzurechnungAbgezogen = false;
                                    // Sums the IAB reductions booked before the period start,
                                    // which are taken off the add-back again. The loop body,
                                    // including the one-time subtraction, only runs when the asset
                                    // has at least one such reduction.
                                    foreach (AfaBuchungEStG buchungEStG in awg.AHKMinderungenIAB)
                                    {
                                        if (buchungEStG.Buchungsdatum < zr.Beginn)
                                        {
                                            IABMinderungInHinzurechnung += buchungEStG.AHKAbzugsbetrag;
                                        }

                                        // This check runs once per cost-reduction booking. When no
                                        // manual reduction is set and the period start lies
                                        // outside the acquisition period, the whole add-back
                                        // amount is subtracted once per asset.
                                        if (awg.IABMinderungsbetragManuell == decimal.Zero && !hinzurechnungAbgezogen)
                                        {
                                            if (!AfaZeitraum.IsDatuminZeitraum(awg.Anschaffungszeitraum, zr.Beginn))
                                            {
                                                IABMinderungInHinzurechnung += awg.IabHinzurechnungsbetrag;
                                                hinzurechnungAbgezogen = true;
                                            }
                                        }
                                    }
                                    // Example: an add-back of 5000, earlier reductions of 2000 and
                                    // additional tax-balance reductions of 500 give 2500 for this
                                    // asset. This is added to any value carried over from earlier
                                    // assets.
                                    iabHinzurechnung += awg.IabHinzurechnungsbetrag - IABMinderungInHinzurechnung - (awg.ExistsZusaetzlicheAhkMinderungenSb ? awg.ZusaetzlicheAhkMinderungen.SummeZusaetzlicheAhkMinderungenBetragSb : 0);
                                    // The manual reduction amounts of all assets are summed here.
                                    iabMinderung += awg.IABMinderungsbetragManuell;

                                    // A positive running add-back is filed under the asset's
                                    // following year and then reset. Assets with the same
                                    // following year accumulate in one entry.
                                    if (iabHinzurechnung > decimal.Zero)
                                    {
                                        if (iABHinzurechnungGesamt == null)
                                        {
                                            iABHinzurechnungGesamt = new Dictionary<int, decimal>();
                                        }

                                        if (!iABHinzurechnungGesamt.ContainsKey(awg.FolgeJahr))
                                        {
                                            iABHinzurechnungGesamt.Add(awg.FolgeJahr, iabHinzurechnung);
                                        }
                                        else
                                        {
                                            iABHinzurechnungGesamt[awg.FolgeJahr] += iabHinzurechnung;
                                        }
                                        iabHinzurechnung = 0;
                                    }

                                    // Betrag für tw-RGM
                                    int rgmJahr = 0;
                                    if (awg.IABJahrTeilwRGM > 0 && awg.ZeitraumDerRgm != null)
                                    {
                                        if (iABBetragRGM == null)
                                        {
                                            iABBetragRGM = new Dictionary<int, decimal>();
                                        }

                                        // The offset is worked out from the year of the partial
                                        // reversal. Only offsets from 1 to 3 are kept. Example: a
                                        // period ending in 2023 with a partial reversal year of
                                        // 2021 gives key 2.
                                        rgmJahr = awg.ZeitraumDerRgm.Ende.Year - awg.IABJahrTeilwRGM;

                                        if (rgmJahr > 0 && rgmJahr <= 3)
                                        {
                                            if (!iABBetragRGM.ContainsKey(rgmJahr))
                                            {
                                                iABBetragRGM.Add(rgmJahr, awg.BetragTeilwRueckgaengig);
                                            }
                                            else
                                            {
                                                iABBetragRGM[rgmJahr] += awg.BetragTeilwRueckgaengig;
                                            }
                                        }
                                    }

                                    // Betrag für RGM                                 
                                    if (awg.IABJahrVollRGM > 0 && awg.ZeitraumDerRgm != null)
                                    {
                                        if (iABBetragRGM == null)
                                        {
                                            iABBetragRGM = new Dictionary<int, decimal>();
                                        }

                                        // Full reversals use the same offset rule and the same
                                        // dictionary as partial ones, so both amounts for the same
                                        // offset are added together.
                                        rgmJahr = awg.ZeitraumDerRgm.Ende.Year - awg.IABJahrVollRGM;

                                        if (rgmJahr > 0 && rgmJahr <= 3)
                                        {
                                            if (!iABBetragRGM.ContainsKey(rgmJahr))
                                            {
                                                iABBetragRGM.Add(rgmJahr, awg.IABBetragVollRGM);
                                            }
                                            else
                                            {
                                                iABBetragRGM[rgmJahr] += awg.IABBetragVollRGM;
                                            }
                                        }
                                    }
                                    #endregion
                                }

                                // Called for each asset in the tax view, after all of its sums
                                // have been collected, and adds its bookings to buchungsListe.
                                BuchenMinderungRBWSb(mandant, positionen, sts99, zr, wgKonto, awg, afaBuchungenBilanzBase, buchungsListe, SetProgress, CancellationPending);

                                #endregion
                            }

                            // Each asset reports 100 divided by the number of assets, in whole
                            // numbers. For example, 4 assets give 25 on each call and 3 assets
                            // give 33.
                            i++;
                            message = String.Format("Buche Wirtschaftsgut {0}-{1}", awg.Nummer, awg.Bezeichnung);
                            ahk = 100 / afaWgs.Count;
                            SetProgress(message, ahk);
                        }
                        #endregion

                        // Turns the cost-centre sums into bookings. The helpers report their
                        // totals through the out parameters, which then feed the running totals.
                        if (kostenstellenAfa.Count > 0)
                        {
                            KostenstellenAfa(mandant, sts99, zr, betrachtung, gKontoKZ, kostenstellenAfa, afaBuchungenBilanzBase, kostenstellenAfaBuchungenVorhanden, wgKonto, out afabetrag);
                        }

                        if (kostenstellenSAfa.Count > 0)
                        {
                            KostenstellenSAfa(mandant, sts99, zr, betrachtung, gKontoKZS, kostenstellenSAfa, afaBuchungenBilanzBase, kostenstellenSAfaBuchungenVorhanden, wgKonto, out sbetrag);
                        }

                        if (kostenstellenMinderungAHK.Count > 0)
                        {
                            KostenstellenAhkMinderung(mandant, sts99, zr, betrachtung, gKontoKZMin, kostenstellenMinderungAHK, afaBuchungenBilanzBase, kostenstellenMinderungAHKBuchungenVorhanden, wgKonto, out iabMinderung);
                        }

                        // Since afabetrag is zero after the asset loop, this addition carries only
                        // what KostenstellenAfa reported.
                        Ges += afabetrag;
                        GesS += sbetrag;
                        GesIabMin += iabMinderung;
                    }

                    #region KontoAfA
                    // Account-level bookings for assets without a cost centre. The returned
                    // bookings join buchungsListe, and the out totals are added to the running
                    // totals.
                    if (kontoAfa.Count > 0)
                    {
                        buchungsListe.AddRange(KontoAfa(mandant, sts99, zr, betrachtung, gKontoKZ, kontoAfa, afaBuchungenBilanzBase, kontoAfaBuchungenVorhanden, out afabetrag));
                        Ges += afabetrag;
                    }
                    if (kontoSAfa.Count > 0)
                    {
                        buchungsListe.AddRange(KontoSAfa(mandant, sts99, zr, betrachtung, gKontoKZS, kontoSAfa, afaBuchungenBilanzBase, kontoSAfaBuchungenVorhanden, out sbetrag));
                        GesS += sbetrag;
                    }
                    if (kontoMinderungAHK.Count > 0)
                    {
                        buchungsListe.AddRange(KontoAhkMinderung(mandant, sts99, zr, betrachtung, gKontoKZMin, kontoMinderungAHK, afaBuchungenBilanzBase, kontoMinderungAHKBuchungenVorhanden, out abzugsbetrag));
                        GesIabMin += abzugsbetrag;
                    }
                    #endregion
                }

                //Löschen nicht benötigter bilanzbuchungen
                List<BuchungBilanz> buchungsListeLoeschen = new List<BuchungBilanz>();

                // KontoAfa and KontoAhkMinderung take each booking they accept out of
                // afaBuchungenBilanzBase. Every entry still in it at this point is deleted in one
                // call.
                foreach (KeyValuePair<long, BuchungBilanz> pair in afaBuchungenBilanzBase)
                {
                    buchungsListeLoeschen.Add(pair.Value);
                }

                if (buchungsListeLoeschen.Count > 0)
                {
                    buchBilMgr.RemoveBuchungBilanz(buchungsListeLoeschen, BuchungBilanzManager.CalculationActions.None);
                }

                sums[0] = Ges;
                sums[1] = GesS;

                // IAB bookings are saved only in the tax view, and only when there are IAB assets
                // or entries in the positions' IAB collection. The returned value fills slot 2.
                if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                {
                    if ((iabWgs != null && iabWgs.Count > 0) || positionen.IabCollection.Count > 0)
                    {
                        sums[2] = SaveIAB(mandant, sts99, zr, iabWgs, positionen.IabCollection, buchungsListe);
                    }
                }

                // Hinzurechnung
                if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                {
                    // SaveHinzurechnungsBetrag receives the per-year add-backs and may change
                    // iabHinzurechnung by reference. The resulting value goes to slot 3.
                    if (iabHinzurechnung != decimal.Zero || positionen.IabCollection.Count > 0)
                    {
                        buchungsListe.AddRange(SaveHinzurechnungsBetrag(mandant, sts99, zr, ref iabHinzurechnung, positionen.IabCollection, iABHinzurechnungGesamt));
                        sums[3] = iabHinzurechnung;
                    }
                }

                // RGM
                if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                {
                    // Reversal bookings are built when reversal amounts were gathered or IAB
                    // entries exist. Their amount has no slot in the result.
                    if (iABBetragRGM != null || positionen.IabCollection.Count > 0)
                    {
                        decimal iABRueckgaengig = 0;
                        buchungsListe.AddRange(SaveRueckgaengigBetrag(mandant, sts99, zr, ref iABRueckgaengig, positionen.IabCollection, iABBetragRGM));
                    }
                }

                sums[4] = GesIabMin;
            }
            finally
            {
                // Runs whether the run finished or threw, so the bookings collected so far are
                // always passed to the calculation step.
                buchBilMgr.CheckDoCalculation(buchungsListe, BuchungBilanzManager.CalculationActions.None);
            }

            // Only reached when no exception was thrown. The balance values are written through
            // AccessDataManager only for clients that have an AfaAccessMandant.
            if (mandant != null && mandant.AfaAccessMandant != null)
            {
                AccessDataManager.SaveAnlagBilanzWertDS(laufwerk, mandant, positionen);
            }
            return sums;
        }

        /// <summary>
        /// Looks the account up among the client's accounts first. On a miss it loads the account
        /// through the base cache. Only when that account has MandantId 0 is the client-specific
        /// version loaded from the chart of accounts of the current period's base fiscal year.
        /// Otherwise null is returned.
        /// </summary>
        internal Sachkonto CacheLoadKonto(AfaMandant mandant, long gkontoId)
        {
            Sachkonto gkonto = mandant.Sachkonten.FindKontoById(gkontoId);
            if (gkonto == null)
            {
                Konto konto = base.CacheLoadKonto(gkontoId);
                if (konto != null && konto.MandantId == 0)
                {
                    gkonto = base.CacheLoadMandantKonto(mandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Kontenplan, mandant.Id, gkontoId, true);
                }
            }
            return gkonto;
        }


        /// <summary>
        /// Generiert Abschreibungs-Bilanzbuchungen
        /// </summary>
        private List<BuchungBilanz> KontoAfa(AfaMandant mandant, Steuerschluessel sts99, AfaZeitraum zr, BetrachtungBilanz betrachtung, Sachkonto gkonto, Dictionary<AfaWgKonto, decimal> kontoBetraege, Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase, Dictionary<AfaWgKonto, BuchungBilanz> dictKontoBuchungen, out decimal afabetrag)
        {
            BuchungBilanzManager buchBilMgr = GetManager<BuchungBilanzManager>();
            BuchungBilanz bilanz = null;
            List<BuchungBilanz> liste = new List<BuchungBilanz>();
            afabetrag = decimal.Zero;

            // Each non-zero amount per asset account becomes one debit booking against gkonto.
            // Zero amounts are skipped entirely, including the call to SetBuchungBilanz.
            foreach (KeyValuePair<AfaWgKonto, decimal> pair in kontoBetraege)
            {
                if (pair.Value != decimal.Zero)
                {
                    // On a miss TryGetValue sets bilanz to null, so a booking found for the
                    // previous pair is never carried over.
                    dictKontoBuchungen.TryGetValue(pair.Key, out bilanz);

                    // Notwendig nachdem das fachliche Objekt (BuchungBilanz) von der Datenbank zu postgres gewechselt ist!!!
                    // (tritt auf wenn das entsprechende Wirtschaftsgut im letzten Jahr Afa erhalten hatte)
                    if (bilanz == null)
                    {
                        bilanz = new BuchungBilanz
                            {
                                Quelle = Buchungsquellen.Anlagen
                            };
                    }

                    bilanz.Belegdatum = zr.Ende;
                    bilanz.Betrag = pair.Value;
                    bilanz.BetragTyp = BuchungswertKennzeichen.Buchwert;
                    bilanz.Buchungscode = Buchungscodes.Geschaeftsvorfall;
                    bilanz.GKontoId = gkonto.Id;
                    bilanz.KontoId = pair.Key.PgSachkonto.Id;
                    bilanz.MandantId = mandant.Id;
                    // SbExport is false when the fiscal year closes with two balances, and true
                    // otherwise.
                    bilanz.SbExport = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 2 ? false : true; // bei beiden bilanzen zusätzlich ein SB ausgeben
                    bilanz.SollHaben = SollHabenKennzeichen.Soll;
                    bilanz.SteuerschluesselId = sts99.Id;

                    // In the tax view, a year with exactly one closing balance uses that balance's
                    // type. Otherwise the type is Steuerbilanz.
                    if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                    {
                        //bei Buchungsliste muss der bilanz typ mit versendet werden
                        bilanz.Typ =zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1 ?  zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Steuerbilanz;
                        bilanz.Ueberleitungsart = BuchungUeberleitungsarten.Steuerrechtlich;
                    }
                    else
                    {
                        bilanz.Typ = BuchungBilanzTypen.Handelsbilanz;
                        bilanz.Ueberleitungsart = BuchungUeberleitungsarten.Handelsrechtlich;
                    }

                    bilanz.WirtschaftsjahrId = zr.BasisWirtschaftsjahr.Id;
                    bilanz.Zusatztext = "Jahres-AfA " + zr.Ende.ToString("dd.MM.yyyy");

                    // Only a result of None lets the booking be saved and kept from deletion. For
                    // any other result the amount still counts towards afabetrag and
                    // SetBuchungBilanz still runs.
                    BuchungBilanzManager.BerechnungResults res = buchBilMgr.Berechnung(bilanz, zr.Ende);

                    if (res == BuchungBilanzManager.BerechnungResults.None)
                    {
                        // Existing bookings that did not change are neither saved again nor
                        // returned, but they are still taken out of afaBuchungenBilanzBase below
                        // so the cleanup keeps them.
                        if (bilanz.Id == 0 || bilanz.Changed)
                        {

                            // A booking marked as deleted is restored before saving so it becomes
                            // active again.
                            if (bilanz.Id != 0 && bilanz.Geloescht)
                            {
                                bilanz.Geloescht = false;
                                buchBilMgr.Undelete(bilanz.Id);
                            }

                            buchBilMgr.SaveBuchungBilanz(new BuchungBilanz[] { bilanz}, BuchungBilanzManager.CalculationActions.None);
                            liste.Add(bilanz);
                        }
                        //damit die buchung nach der bilanzrechnung nicht gelöscht wird
                        afaBuchungenBilanzBase.Remove(bilanz.Id);
                    }
                    // The total counts every non-zero amount, whether or not it was saved.
                    afabetrag += pair.Value;

                    // Passes the booking to SetBuchungBilanz for the asset account. The last flag
                    // is false here and true in KontoAhkMinderung.
                    SetBuchungBilanz(Pool, betrachtung, bilanz, zr, pair.Key, false, false);
                }
            }

            return liste;
        }

        /// <summary>
        /// Generiert AHK-Minderungs-Bilanzbuchungen der Anlagenkonten ohne Kostenstelle
        /// </summary>
        private List<BuchungBilanz> KontoAhkMinderung(AfaMandant mandant, Steuerschluessel sts99, AfaZeitraum zr, BetrachtungBilanz betrachtung, Sachkonto gkontoAhkMind, Dictionary<AfaWgKonto, decimal> kontoBetraege, Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase, Dictionary<AfaWgKonto, BuchungBilanz> dictKontoBuchungen, out decimal betragAhkMinderung)
        {
            BuchungBilanzManager buchBilMgr = GetManager<BuchungBilanzManager>();
            BuchungBilanz bilanz = null;
            List<BuchungBilanz> liste = new List<BuchungBilanz>();
            betragAhkMinderung = decimal.Zero;

            // Follows the same steps as KontoAfa, but each non-zero amount becomes a credit
            // booking against the reduction account, with an absolute amount type, no transfer
            // type and an automatically created source.
            foreach (KeyValuePair<AfaWgKonto, decimal> pair in kontoBetraege)
            {
                if (pair.Value != decimal.Zero)
                {
                    dictKontoBuchungen.TryGetValue(pair.Key, out bilanz);
                    if (bilanz == null)
                    {
                        bilanz = new BuchungBilanz
                            {
                                Quelle = Buchungsquellen.automatisch_erzeugt
                            };
                    }

                    bilanz.Belegdatum = zr.Ende;
                    bilanz.Betrag = pair.Value;
                    bilanz.BetragTyp = BuchungswertKennzeichen.absolut;
                    bilanz.Buchungscode = Buchungscodes.sonstige;
                    bilanz.GKontoId = gkontoAhkMind.Id;
                    bilanz.KontoId = pair.Key.PgSachkonto.Id;
                    bilanz.MandantId = mandant.Id;
                    bilanz.SbExport = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length != 2;
                    bilanz.SollHaben = SollHabenKennzeichen.Haben;
                    bilanz.SteuerschluesselId = sts99.Id;
                    // The type does not depend on the view. Exactly one closing balance gives that
                    // balance's type, and otherwise the type is Handelsbilanz.
                    bilanz.Typ = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1 ? zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Handelsbilanz;
                    bilanz.Ueberleitungsart = BuchungUeberleitungsarten.ohneUeberleitung;
                    bilanz.WirtschaftsjahrId = zr.BasisWirtschaftsjahr.Id;
                    bilanz.Zusatztext = "AHK-Minderung " + zr.Ende.ToString("dd.MM.yyyy");

                    // Same save rule as in KontoAfa: new or changed bookings are saved, deleted
                    // ones are restored, and each accepted booking is removed from
                    // afaBuchungenBilanzBase so the final cleanup keeps it.
                    if (buchBilMgr.Berechnung(bilanz, zr.Ende) == BuchungBilanzManager.BerechnungResults.None)
                    {
                        if (bilanz.Id == 0 || bilanz.Changed)
                        {
                            if (bilanz.Id != 0 && bilanz.Geloescht)
                            {
                                bilanz.Geloescht = false;
                                buchBilMgr.Undelete(bilanz.Id);
                            }

                            buchBilMgr.SaveBuchungBilanz(new BuchungBilanz[] { bilanz }, BuchungBilanzManager.CalculationActions.None);
                            liste.Add(bilanz);
                        }
                        afaBuchungenBilanzBase.Remove(bilanz.Id);
                    }
                    // Counts every non-zero amount towards the total, whatever the calculation
                    // result.
                    betragAhkMinderung += pair.Value;

                    SetBuchungBilanz(Pool, betrachtung, bilanz, zr, pair.Key, false, true);
                }
            }

            return liste;
        }

        #endregion
    }
}

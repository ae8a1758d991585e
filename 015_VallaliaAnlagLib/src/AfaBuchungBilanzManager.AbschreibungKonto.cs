/*
 * Computes the yearly depreciation for every asset account of a period and writes the matching
 * balance postings, for either the commercial or the tax view. For each account it gathers the
 * relevant assets from several selection methods and sums regular AfA, special AfA and AHK
 * deductions over them. In the tax view it also collects IAB add-back and reversal amounts. It
 * then creates or reuses one posting per amount kind and account, and deletes whatever is left in
 * afaBuchungenBilanzBase, which acts as the set of older postings not yet matched. All touched
 * postings are collected in localTransfer and recalculated in a finally block. The method returns
 * a five-element result array and afterwards writes balance values to the Access data store.
 */
using Vallalia.Common;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using static Vallalia.Rechnungswesen.BuchungBilanzManager;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Manager zur Anpassung der abgeschriebenen Wirtschaftsgüter und zur Übergabe an den Abschreibungsbuchungen
    /// </summary>
    public partial class AfaBuchungBilanzManager : BuchungBilanzManager
    {
        internal decimal[] GenerateAbschreibungKonto(string laufwerk,
                                                 AfaMandant mandant, AfaWgPositionCollection positionen,
                                                 BuchungBilanzManager buchBilMgr,
                                                 Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase,
                                                 Steuerschluessel sts99,
                                                 AfaZeitraum zr,
                                                 BetrachtungBilanz betrachtung,
                                                 Buchungsarten herkunft,
                                                 BuchungBilanzTypen bilanzTyp,
                                                 DateTime stichtag,
                                                 ProgressChangedDelegate SetProgress,
                                                 CancelDelegate CancellationPending)
        {
            // 0 => AfA-Betrag: Kumulierter AfA-Betrag für den gesamten Betrachtungszeitraum (zr)
            // 1 => Sonder-AfA-Betrag
            // 2 => IAB
            // 3 => Hinzurechnung Erhöhungsbetrag Mantelbilanz
            // 4 => Abzugsbetrag
            decimal[] erg = new decimal[5];

            // Totals over all accounts, unlike betragAfa, betragAfaSbLfd and abzugsbetrag, which
            // are reset for each account that has assets.
            decimal afaSumme = 0m;
            decimal sonderAfaSumme = 0m;
            decimal abzugsbetragSumme = 0m;

            // Transferliste für eingegangene Wirtschaftsgüter
            List<AfaWirtschaftsgut> abschreibungenJa = new List<AfaWirtschaftsgut>();

            // Transferliste für EÜR abgeschriebene in spätere WJ übernommen
            List<AfaWirtschaftsgut> abschreibungenJaFolgeWj = new List<AfaWirtschaftsgut>();

            // Gesamtliste
            AfaWirtschaftsgutCollection wgAbschreibungGes = new AfaWirtschaftsgutCollection();

            var invalidationUtils = GetManager<AfaAfaBuchungManager>();
            var estBuchungNavUtils = GetManager<AfaAfaBuchungEstManager>();

            // Reassigned for every account: first from the client defaults, then possibly replaced
            // by account-level settings further down.
            Sachkonto sachkontoLaufendeAfA = null;
            Sachkonto sachkontoSonderAfA = null;
            Sachkonto kontoAhkMinderung = null;

            // betragAfa, betragAfaSbLfd and abzugsbetrag are cleared before each account's asset
            // loop. tslgStorno and iabMinderungsbetragManuell are never cleared per account, so
            // they carry over across accounts.
            decimal betragAfa = 0;
            decimal betragAfaSbLfd = 0;
            decimal abzugsbetrag = 0;
            decimal tslgStorno = 0;
            decimal iabMinderungsbetragManuell = 0;

            List<BuchungBilanz> buchungenBilanz = new List<BuchungBilanz>();

            AfaBuchung afabuchung = null;
            AfaBuchungEStG afabuchungEStG = null;

            // Keyed by account. Each holds the existing posting found for the first asset that
            // references one, so that posting is updated instead of a new one being created.
            Dictionary<AfaWgKonto, BuchungBilanz> buchungAfaEstGAfaLfdZeitraum = new Dictionary<AfaWgKonto, BuchungBilanz>();
            Dictionary<AfaWgKonto, BuchungBilanz> buchungAfaEstGSonderAfaLfdZeitraum = new Dictionary<AfaWgKonto, BuchungBilanz>();
            Dictionary<AfaWgKonto, BuchungBilanz> buchungMinderungRBWEstGAfaLfdZeitraum = new Dictionary<AfaWgKonto, BuchungBilanz>();

            // Maps an asset's FolgeJahr to the summed positive IAB add-back amounts. It is created
            // only when the first positive amount appears, so null means there is nothing to add
            // back.
            Dictionary<int, decimal> iabAfaJahrzehntel = null;

            // Maps the year distance 1 to 3 to summed partial and full reversal amounts. It is
            // created on the first asset with reversal data, so null means no asset had any.
            Dictionary<int, decimal> rgmAfaJahrzehntel = null;
            // Receives every posting saved here or by the Buchen helpers. The finally block passes
            // them to CheckDoCalculation even when an exception ends the run early.
            List<BuchungBilanz> localTransfer = new List<BuchungBilanz>();

            // The finally block recalculates the postings in localTransfer whether or not the loop
            // completes. The Access save after it runs only when no exception was thrown.
            try
            {
                // falsch eingestellete Wirtschaftsjahre auffangen
                if (betrachtung == BetrachtungBilanz.Handelsbilanz &&
                    zr.BasisWirtschaftsjahr.Gewinnermittlung == RechtsformGewinnermittlung.Para4Abs3)
                {
                    // From here on the whole run follows the tax branch. Posting types, the
                    // special AfA handling and the IAB steps all depend on betrachtung, and
                    // herkunft is passed on to CreateJAAbschreibung.
                    betrachtung = BetrachtungBilanz.Steuerbilanz;
                    herkunft = Buchungsarten.Steuerbilanz;
                }

                // Each account is processed independently apart from the shared totals, the IAB
                // dictionaries and abschreibungenJaFolgeWj. That list is filled by reference and
                // never cleared between accounts.
                foreach (AfaWgKonto wgKonto in positionen.Konten)
                {
                    // Only abschreibungenJa and the combined collection are cleared per account.
                    // Without this, assets of the previous account would be posted again on this
                    // one.
                    abschreibungenJa.Clear();
                    wgAbschreibungGes.Clear();
                    sachkontoLaufendeAfA = mandant.Sachkonten.FindKontoById(mandant.KZLaufendeAfAId);
                    sachkontoSonderAfA = mandant.Sachkonten.FindKontoById(mandant.KZSonderafaId);

                    // AfA auf Gewinnrücklage ist ein Sonderfall
                    // hier ist Laufende AfA und Sonder AFA gleich - deswegen Lfd. AfA Nummer überschreiben
                    AfaWgPosition wgPositionBase = positionen.FindPositionPerSachkontoId(wgKonto.SachkontoId);
                    // The override from KZAfAGwGId can still be replaced below when the account's
                    // own KontoLfdAfAId is set.
                    if (wgPositionBase != null && wgPositionBase.PositionsTyp == AfaPositionsTyp.AfAFolgejahreAufGewinnruecklage)
                    {
                        sachkontoLaufendeAfA = mandant.Sachkonten.FindKontoById(mandant.KZAfAGwGId);
                    }

                    // für andere Betrachtung wenn IAB
                    CreateJAAbschreibung(mandant, positionen, ref abschreibungenJa, ref abschreibungenJaFolgeWj, herkunft, betrachtung, zr, wgKonto, SetProgress, CancellationPending);

                    // The selection is narrowed to the view and period. The other Get methods then
                    // add assets from disposals, IAB-related AHK reductions and reversed IABs to
                    // the same combined collection.
                    abschreibungenJa = GetAbgeschriebeneWgs(abschreibungenJa, betrachtung, zr, wgKonto);
                    wgAbschreibungGes.AddRange(abschreibungenJa);
                    wgAbschreibungGes.AddRange(GetWgsAbgangRbwKeineAfa(betrachtung, zr, wgKonto));
                    wgAbschreibungGes.AddRange(GetAbgreschriebeneWgsMitAHKMinderungIAB(zr, wgKonto));
                    wgAbschreibungGes.AddRange(GetBeginnAfaMitAHKMinderungIAB(zr, wgKonto));
                    wgAbschreibungGes.AddRange(GetVollstaendigRueckgaengiggemachteIAB(zr, wgKonto));
                    wgAbschreibungGes.AddRange(GetWgsAbgangRbwVollUmgebucht(betrachtung, zr, wgKonto));

                    // Im Jahr wo der Abgang stattfindet wird kein Ertrag gebucht
                    // für GUV 100 001 Erträge bzw. Bilanz die Umbuchung auf andere Bilanzkonten
                    // aber in den Ta´ten bzw. EÜR alle über GUV 100 001
                    wgAbschreibungGes.AddRange(GetWgsAbgangRbwLaterAfaBeginn(betrachtung, zr, wgKonto));



                    // Accounts without any collected assets post nothing, and the checks for the
                    // counter accounts below are skipped for them.
                    if (wgAbschreibungGes != null && wgAbschreibungGes.Count > 0)
                    {
                        // Gegenkonto für Afa
                        if (positionen.FindPosition(wgKonto.Kontonummer).PositionsTyp == AfaPositionsTyp.Fahrzeug)
                            kontoAhkMinderung = mandant.Sachkonten.FindKontoById(mandant.KZAhkMinderungFuerKfzId);
                        else
                            kontoAhkMinderung = mandant.Sachkonten.FindKontoById(mandant.KZAhkMinderungOhneKfzId);

                        // The AHK reduction account must exist even if no AHK posting is created
                        // for this account later.
                        if (kontoAhkMinderung == null)
                            throw new Exception("Bitte legen Sie das Konto für AHK-Minderung im Mandantenstamm fest");

                        betragAfaSbLfd = 0m;
                        betragAfa = 0m;
                        abzugsbetrag = 0m;
                        afabuchung = null;
                        afabuchungEStG = null;
                        int scalefactor = 0;
                        SetProgress("Verbuche.......", 0);
                        int cnt = 0;

                        // The account's Postgres record is needed as Konto on every posting and
                        // for reading the account-level counter-account overrides.
                        if (wgKonto.PgSachkonto == null)
                        {
                            throw new Exception($"Das Postgres-Konto mit der Nummer {wgKonto.Kontonummer} konnte nicht geladen werden!");
                        }

                        // An id greater than zero on the account takes precedence over the client
                        // default and over the Gewinnrücklage override. An id of zero keeps the
                        // earlier choice.
                        if (wgKonto.PgSachkonto.CurrentDaten.KontoLfdAfAId > 0)
                        {
                            sachkontoLaufendeAfA = CacheLoadKonto(mandant, wgKonto.PgSachkonto.CurrentDaten.KontoLfdAfAId);
                        }

                        if (wgKonto.PgSachkonto.CurrentDaten.KontoSonderAfAId > 0)
                        {
                            sachkontoSonderAfA = CacheLoadKonto(mandant, wgKonto.PgSachkonto.CurrentDaten.KontoSonderAfAId);
                        }

                        // Both counter accounts are required whenever the account has assets, even
                        // if the special AfA amount later turns out to be zero.
                        if (sachkontoLaufendeAfA == null)
                        {
                            VallaliaAnlagLogger.LogError("Kein Gegenkonto für die Abschreibung Konto {0} gefunden", wgKonto.Kontonummer);
                            throw new Exception("Bitte legen Sie das Gegenkonto für die Abschreibung im Mandantenstamm fest");
                        }

                        if (sachkontoSonderAfA == null)
                        {
                            VallaliaAnlagLogger.LogError("Kein Gegenkonto für die Sonderabschreibung Konto {0} gefunden", wgKonto.Kontonummer);
                            throw new Exception("Bitte legen Sie das Konto für die Sonderabschreibung im Mandantenstamm fest");
                        }

                        // Integer percentage per asset. For example, 4 assets give 25 each and 3
                        // give 33; with more than 100 assets the result is 0.
                        scalefactor = 100 / wgAbschreibungGes.Count;
                        string message = string.Empty;
                        foreach (AfaWirtschaftsgut wgAfa in wgAbschreibungGes)
                        {

                            // Buchungen der AfA
                            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                            {
                                // Handelsbilanz
                                // 066 AfA-Betrag für Vorkontierung der Buchungen
                                betragAfa += wgAfa.AbschreibungsBetragHb(zr.Beginn, zr.Ende);
                                // Only the first asset whose booking points to a posting id fixes
                                // the posting reused for this account. If that id is missing from
                                // afaBuchungenBilanzBase, a null is stored and a new posting is
                                // created later.
                                afabuchung = wgAfa.AbschreibungHb(zr.Ende);
                                if (afabuchung != null && afabuchung.BilanzBuchungId > 0 && !buchungAfaEstGAfaLfdZeitraum.ContainsKey(wgKonto))
                                {
                                    BuchungBilanz bestehendeBuchung = null;
                                    afaBuchungenBilanzBase.TryGetValue(afabuchung.BilanzBuchungId, out bestehendeBuchung);
                                    buchungAfaEstGAfaLfdZeitraum.Add(wgKonto, bestehendeBuchung);
                                }

                                // The already booked amount is subtracted only while the account's
                                // running sum is positive. Example: 1000 computed plus 0 from
                                // partial disposal, with 400 already booked, leaves 600. If the
                                // running sum is 0 at this point, this asset's booked amount is
                                // not deducted.
                                betragAfa += wgAfa.GetAbschreibungsbetragHbAusTeilabangOhneRestnutzungsdauer(zr.Beginn, zr.Ende);
                                if (betragAfa > 0)
                                {
                                    betragAfa -= wgAfa.AbschreibungsBetragHbGebucht(zr.Beginn, zr.Ende);
                                }

                                // These helpers post the RBW reduction and manual corrections for
                                // each asset separately. They share afaBuchungenBilanzBase and
                                // localTransfer with the summary postings below.
                                BuchenMinderungRBWHb(mandant, positionen, sts99, zr, wgKonto, wgAfa, afaBuchungenBilanzBase, localTransfer, SetProgress, CancellationPending);
                                BuchenManuelleAfaKorrekturHb(mandant, positionen, sts99, zr, wgKonto, wgAfa, afaBuchungenBilanzBase, localTransfer, SetProgress, CancellationPending);
                            }
                            else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                            {
                                // Steuerbilanz
                                // 066 AfA-Betrag für Vorkontierung der Buchungen
                                afabuchungEStG = wgAfa.SonderAbschreibungSb(zr.Ende);
                                // The special AfA sum is taken from the asset's last tax booking
                                // up to the period end. The posting to reuse is loaded by id
                                // through buchBilMgr rather than looked up in
                                // afaBuchungenBilanzBase.
                                if (afabuchungEStG != null)
                                {
                                    betragAfaSbLfd += afabuchungEStG.SAfaLfd;
                                    if (!buchungAfaEstGSonderAfaLfdZeitraum.ContainsKey(wgKonto))
                                        buchungAfaEstGSonderAfaLfdZeitraum.Add(wgKonto, buchBilMgr.LoadBuchungBilanz(afabuchungEStG.BilanzBuchungId));
                                }

                                // The same pattern as in the commercial branch: period amount,
                                // partial disposal amount, then the booked amount is subtracted
                                // only if the running sum is positive.
                                betragAfa += wgAfa.AbschreibungsBetragSb(zr.Beginn, zr.Ende);
                                afabuchungEStG = wgAfa.AbschreibungSb(zr.Ende);
                                if (afabuchungEStG != null && afabuchungEStG.BilanzBuchungId > 0 && !buchungAfaEstGAfaLfdZeitraum.ContainsKey(wgKonto))
                                {
                                    BuchungBilanz bestehendeBuchung = null;
                                    afaBuchungenBilanzBase.TryGetValue(afabuchungEStG.BilanzBuchungId, out bestehendeBuchung);
                                    buchungAfaEstGAfaLfdZeitraum.Add(wgKonto, bestehendeBuchung);
                                }

                                betragAfa += wgAfa.GetAbschreibungsbetragSbAusTeilabangOhneRestnutzungsdauer(zr.Beginn, zr.Ende);
                                if (betragAfa > 0)
                                {
                                    betragAfa -= wgAfa.AbschreibungsBetragSbGebucht(zr.Beginn, zr.Ende);
                                }

                                // Abzugsbeiträge über alle Wirtschaftsjahre (IAB, Zuschüsse etc.)
                                abzugsbetrag += wgAfa.GetAbzugsbetrag(zr);

                                // IAB Hinzurechnung
                                if (zr.Beginn <= wgAfa.IABLetztesJahr)
                                {
                                    // Zusätzliche AHK-Minderungen in Vorjahren abziehen
                                    decimal abzugAhkMinderungsBetragVJ = 0;
                                    // Ensures the asset's add-back amount is deducted at most
                                    // once, however many AHK reductions the asset has. If the
                                    // asset has no AHK reductions, the loop body never runs and
                                    // nothing is deducted here.
                                    bool hinzurechnungAbgezogen = false;
                                    foreach (AfaBuchungEStG ahkMinderungIAB in wgAfa.AHKMinderungenIAB)
                                    {
                                        // Reductions booked before the period start always count.
                                        // Reductions inside the period count only for the two
                                        // Arera kinds below, so no reduction is counted twice.
                                        if (ahkMinderungIAB.Buchungsdatum < zr.Beginn)
                                        {
                                            abzugAhkMinderungsBetragVJ += ahkMinderungIAB.AHKAbzugsbetrag;
                                        }

                                        // das gleiche Jahr also nicht vor dem Aktuellem ist aber in dem jetztigen Jahr
                                        // hier abziehen, denn in E0 wird der gesamten die AHK gemindert, aber nicht in E60
                                        // es sei denn, die Minderung hat gar nichts mit der Restwerterhöhung bzw. Alt-IAB zu tun

                                        if (ahkMinderungIAB.AfaBuchungsart == AfaWgBuchungsart.AreraMinusIAB || ahkMinderungIAB.AfaBuchungsart == AfaWgBuchungsart.AreraMinusRBW)
                                        {
                                            // An Arera reduction dated before the period start is
                                            // already counted above and fails this test, so it is
                                            // not added again.
                                            if (AfaZeitraum.IsDatuminZeitraum(zr, ahkMinderungIAB.Buchungsdatum))
                                            {
                                                abzugAhkMinderungsBetragVJ += ahkMinderungIAB.AHKAbzugsbetrag;
                                            }
                                        }

                                        // This check does not depend on the current entry, so
                                        // IabHinzurechnungsbetrag is subtracted once per asset.
                                        if (wgAfa.IABMinderungsbetragManuell == 0 && !hinzurechnungAbgezogen && !AfaZeitraum.IsDatuminZeitraum(wgAfa.Anschaffungszeitraum, zr.Beginn))
                                        {
                                            // Applies only when no manual reduction amount is set
                                            // and the period start lies outside the acquisition
                                            // period.
                                            abzugAhkMinderungsBetragVJ += wgAfa.IabHinzurechnungsbetrag;
                                            hinzurechnungAbgezogen = true;
                                        }
                                    }

                                    // Example: add-back 10000, deductions 2000, extra tax AHK
                                    // reductions 500 give 7500 for this asset. This amount is
                                    // added to any remainder carried over from earlier assets.
                                    tslgStorno += wgAfa.IabHinzurechnungsbetrag - abzugAhkMinderungsBetragVJ - (wgAfa.ExistsZusaetzlicheAhkMinderungenSb ? wgAfa.ZusaetzlicheAhkMinderungen.SummeZusaetzlicheAhkMinderungenBetragSb : 0m);

                                    iabMinderungsbetragManuell += wgAfa.IABMinderungsbetragManuell;

                                    // Only a positive balance is moved into the FolgeJahr bucket
                                    // and then cleared. A zero or negative balance stays in
                                    // tslgStorno and is offset against the next asset's amount.
                                    // For example, −300 followed by 1000 books 700 under the
                                    // second asset's FolgeJahr.
                                    if (tslgStorno > 0)
                                    {
                                        // manuelle Hinzurechnung Folgejahre
                                        if (iabAfaJahrzehntel == null)
                                            iabAfaJahrzehntel = new Dictionary<int, decimal>();

                                        if (!iabAfaJahrzehntel.ContainsKey(wgAfa.FolgeJahr))
                                        {
                                            iabAfaJahrzehntel.Add(wgAfa.FolgeJahr, tslgStorno);
                                        }
                                        else
                                        {
                                            iabAfaJahrzehntel[wgAfa.FolgeJahr] = iabAfaJahrzehntel[wgAfa.FolgeJahr] + tslgStorno;
                                        }

                                        // zurücksetzen
                                        tslgStorno = 0m;
                                    }

                                    int afaJahrzehntelJahr = 0;
                                    // The key is the number of years between the end of the
                                    // reversal period and the reversal year. Only 1 to 3 are kept.
                                    // For example, a period ending in year X+2 with IABJahrVollRGM
                                    // = X gives key 2. The partial reversal uses IABJahrTeilwRGM.
                                    if (wgAfa.IABJahrTeilwRGM > 0 && wgAfa.ZeitraumDerRgm != null)
                                    {
                                        if (rgmAfaJahrzehntel == null)
                                            rgmAfaJahrzehntel = new Dictionary<int, decimal>();

                                        // Example: a reversal period ending in year X+3 with
                                        // IABJahrTeilwRGM = X gives key 3. A period ending in year
                                        // X+4 gives 4, and that amount is dropped by the range
                                        // check.
                                        afaJahrzehntelJahr = wgAfa.ZeitraumDerRgm.Ende.Year - wgAfa.IABJahrTeilwRGM;

                                        if (afaJahrzehntelJahr > 0 && afaJahrzehntelJahr <= 3)
                                        {
                                            if (!rgmAfaJahrzehntel.ContainsKey(afaJahrzehntelJahr))
                                            {
                                                rgmAfaJahrzehntel.Add(afaJahrzehntelJahr, wgAfa.BetragTeilwRueckgaengig);
                                            }
                                            else
                                            {
                                                rgmAfaJahrzehntel[afaJahrzehntelJahr] = rgmAfaJahrzehntel[afaJahrzehntelJahr] + wgAfa.BetragTeilwRueckgaengig;
                                            }
                                        }
                                    }

                                    // Full reversals use the same dictionary and the same 1 to 3
                                    // key range as partial ones. An asset with both kinds adds
                                    // both amounts, under different keys if the years differ.
                                    if (wgAfa.IABJahrVollRGM > 0 && wgAfa.ZeitraumDerRgm != null)
                                    {
                                        if (rgmAfaJahrzehntel == null)
                                            rgmAfaJahrzehntel = new Dictionary<int, decimal>();

                                        afaJahrzehntelJahr = wgAfa.ZeitraumDerRgm.Ende.Year - wgAfa.IABJahrVollRGM;
                                        if (afaJahrzehntelJahr > 0 && afaJahrzehntelJahr <= 3)
                                        {
                                            if (!rgmAfaJahrzehntel.ContainsKey(afaJahrzehntelJahr))
                                            {
                                                rgmAfaJahrzehntel.Add(afaJahrzehntelJahr, wgAfa.IABBetragVollRGM);
                                            }
                                            else
                                            {
                                                rgmAfaJahrzehntel[afaJahrzehntelJahr] = rgmAfaJahrzehntel[afaJahrzehntelJahr] + wgAfa.IABBetragVollRGM;
                                            }
                                        }
                                    }
                                }

                                // The tax-view counterparts of the per-asset helpers in the
                                // commercial branch. They also run for assets that have no IAB
                                // data.
                                BuchenMinderungRBWSb(mandant, positionen, sts99, zr, wgKonto, wgAfa, afaBuchungenBilanzBase, localTransfer, SetProgress, CancellationPending);
                                BuchenManuelleAfaKorrekturSb(mandant, positionen, sts99, zr, wgKonto, wgAfa, afaBuchungenBilanzBase, localTransfer, SetProgress, CancellationPending);
                            }

                            // The progress call passes the same per-asset percentage from the
                            // earlier integer division for every asset.
                            cnt++;
                            message = string.Format("Buche Wirtschaftsgut {0}-{1}", wgAfa.Nummer, wgAfa.Bezeichnung);
                            scalefactor = 100 / wgAbschreibungGes.Count;
                            SetProgress(message, scalefactor);

                        } // foreach (AfaWirtschaftsgut wgAfa in wgAbschreibungGes)

                        // Only the tax branch adds to abzugsbetrag, so in the commercial view this
                        // total stays 0.
                        abzugsbetragSumme += abzugsbetrag;

                        // Saves and recalculations of the summary postings go through this
                        // manager, while final deletions and the overall recalculation use the
                        // buchBilMgr parameter.
                        var harMgr = GetManager<BuchungBilanzManager>();

                        // Sonder AfA
                        BuchungBilanz buchung = null;
                        // A special AfA posting is written only for a nonzero sum, so an existing
                        // posting whose amount dropped to 0 is not updated here.
                        if (betragAfaSbLfd != 0m)
                        {
                            // A missing or deleted posting is replaced by a new one. A reused
                            // posting keeps its original Quelle, and all other fields are
                            // overwritten below.
                            buchungAfaEstGSonderAfaLfdZeitraum.TryGetValue(wgKonto, out buchung);
                            if (buchung == null || buchung.Geloescht)
                            {
                                buchung = new BuchungBilanz();
                                buchung.Quelle = Buchungsquellen.AnlagenloderManuell;
                            }

                            buchung.Belegdatum = zr.Ende;
                            buchung.Betrag = betragAfaSbLfd;
                            buchung.BetragTyp = BuchungswertKennzeichen.Vorsteuer;
                            buchung.Buchungscode = Buchungscodes.Buchung11;
                            buchung.GKonto = sachkontoSonderAfA;
                            buchung.Konto = wgKonto.PgSachkonto;
                            buchung.Mandant = mandant;
                            // Exactly two configured closing balances turn off the tax-balance
                            // export flag; any other count turns it on.
                            buchung.SbExport = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 2 ? false : true;
                            buchung.SollHaben = SollHabenKennzeichen.SollHaben;
                            buchung.Steuerschluessel = sts99;
                            // When exactly one closing balance type is configured, that type is
                            // used; otherwise the posting is marked as a tax-balance posting.
                            buchung.Typ = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1 ? zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Steuerbilanz;
                            buchung.Ueberleitungsart = BuchungUeberleitungsarten.Steuerbilanz;
                            buchung.Wirtschaftsjahr = zr.BasisWirtschaftsjahr;
                            buchung.Zusatztext = "Sonder-AfA " + zr.Ende.ToString("dd.MM.yyyy");

                            // The posting is saved only when Berechnung reports no problem. A
                            // posting with another result is neither saved nor added to
                            // localTransfer, but it still counts toward the totals and is handed
                            // to SetBuchungBilanz.
                            if (harMgr.Berechnung(buchung, zr.Ende) == BuchungBilanzManager.BerechnungResults.None)
                            {
                                // An unchanged reused posting is not saved again and is not taken
                                // out of afaBuchungenBilanzBase.
                                if (buchung.Id == 0 || buchung.Changed)
                                {
                                    harMgr.SaveBuchungBilanz(new BuchungBilanz[]
                                    {
                                        buchung
                                    }, BuchungBilanzManager.CalculationActions.None);
                                    localTransfer.Add(buchung);
                                    // Removing the id marks the posting as still valid. Every
                                    // posting left in afaBuchungenBilanzBase is deleted after the
                                    // account loop.
                                    afaBuchungenBilanzBase.Remove(buchung.Id);
                                }
                            }

                            sonderAfaSumme += betragAfaSbLfd;
                            // The special AfA, regular AfA and AHK reduction postings are handed
                            // over with the flag pairs true/false, false/false and false/true.
                            SetBuchungBilanz(Pool, betrachtung, buchung, zr, wgKonto, true, false);
                        }

                        // Lfd. AfA
                        if (betragAfa != 0m)
                        {
                            // The reused posting comes from the first asset that referenced an
                            // existing one in either branch above. Otherwise a new posting is
                            // created.
                            buchungAfaEstGAfaLfdZeitraum.TryGetValue(wgKonto, out buchung);
                            if (buchung == null || buchung.Geloescht)
                            {
                                buchung = new BuchungBilanz();
                                buchung.Quelle = Buchungsquellen.AnlagenloderManuell;
                            }

                            buchung.Belegdatum = zr.Ende;
                            buchung.Betrag = betragAfa;
                            buchung.BetragTyp = BuchungswertKennzeichen.Vorsteuer;
                            buchung.Buchungscode = Buchungscodes.Buchung1;
                            buchung.GKonto = sachkontoLaufendeAfA;
                            // For regular AfA the asset's own account is Konto and the AfA expense
                            // account is GKonto.
                            buchung.Konto = wgKonto.PgSachkonto; // es muss ein Konto auf dieses Buchung stehen später nur auf GKonto gebucht wird
                            buchung.Mandant = mandant;
                            buchung.SbExport = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 2 ? false : true;
                            buchung.SollHaben = SollHabenKennzeichen.SollHaben;
                            buchung.Steuerschluessel = sts99;
                            // In the commercial view, regular AfA is posted as a commercial-balance posting
                            // with commercial transition. Special AfA and AHK reductions are
                            // posted only for the tax view.
                            if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                            {
                                buchung.Typ = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1 ? zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Steuerbilanz;
                                buchung.Ueberleitungsart = BuchungUeberleitungsarten.Steuerbilanz;
                            }
                            else
                            {
                                buchung.Typ = BuchungBilanzTypen.Handelsbilanz;
                                buchung.Ueberleitungsart = BuchungUeberleitungsarten.Handelsbilanz;
                            }
                            buchung.Wirtschaftsjahr = zr.BasisWirtschaftsjahr;
                            buchung.Zusatztext = "Jahres-AfA " + zr.Ende.ToString("dd.MM.yyyy");
                            // The same save rule as for special AfA: only when Berechnung
                            // succeeds, and only for new or changed postings.
                            if (harMgr.Berechnung(buchung, zr.Ende) == BuchungBilanzManager.BerechnungResults.None)
                            {
                                if (buchung.Id == 0 || buchung.Changed)
                                {
                                    harMgr.SaveBuchungBilanz(new BuchungBilanz[]
                                    {
                                        buchung
                                    }, BuchungBilanzManager.CalculationActions.None);
                                    localTransfer.Add(buchung);
                                    afaBuchungenBilanzBase.Remove(buchung.Id);
                                }
                            }

                            // The account's net AfA is added to the overall total, which becomes
                            // erg[0].
                            afaSumme += betragAfa;
                            SetBuchungBilanz(Pool, betrachtung, buchung, zr, wgKonto, false, false);
                        }

                        // AHK Minderung
                        if (betrachtung == BetrachtungBilanz.Steuerbilanz && abzugsbetrag > 0)
                        {
                            // vorher alles löschen
                            Dictionary<long, BuchungBilanz> loeschung = harMgr.LoadBuchungenBilanz(mandant.Id, zr.Beginn, zr.Ende, BuchungBilanzTypen.Steuerbilanz, new BuchungswertKennzeichen[] { BuchungswertKennzeichen.Vorsteuer }, false, false, new long[] { kontoAhkMinderung.Id });
                            // Old AHK reduction postings for this account are not reused; matching
                            // ones are deleted and a fresh posting is written.
                            List<BuchungBilanz> loeschen = null;
                            foreach (var loe in loeschung.Values)
                            {
                                // Only code-1 postings that link this account's Postgres account
                                // with the AHK reduction account, in either direction, are
                                // collected for deletion. Postings for other assets sharing the
                                // reduction account stay untouched.
                                if (loe.Buchungscode == Buchungscodes.Buchung1)
                                {
                                    if (loe.KontoId == wgKonto.PgSachkonto.Id || loe.GKontoId == wgKonto.PgSachkonto.Id)
                                    {
                                        if (loe.KontoId == kontoAhkMinderung.Id || loe.GKontoId == kontoAhkMinderung.Id)
                                        {
                                            if (loeschen == null)
                                                loeschen = new List<BuchungBilanz>();

                                            loeschen.Add(loe);
                                        }
                                    }
                                }
                            }

                            // Deletion runs before the new posting is saved, so the period never
                            // holds both the old and the new AHK posting for this account.
                            if (loeschen != null && loeschen.Count > 0)
                                harMgr.RemoveBuchungBilanz(loeschen, BuchungBilanzManager.CalculationActions.None);

                            // Always a new posting; unlike the two AfA postings, it is never
                            // looked up in or removed from afaBuchungenBilanzBase.
                            buchung = new BuchungBilanz();
                            buchung.Quelle = Buchungsquellen.AnlagenloderManuell;
                            buchung.Belegdatum = zr.Ende;
                            buchung.Betrag = abzugsbetrag;
                            buchung.BetragTyp = BuchungswertKennzeichen.Vorsteuer;
                            buchung.Buchungscode = Buchungscodes.Buchung1;
                            buchung.GKonto = kontoAhkMinderung;
                            buchung.Konto = wgKonto.PgSachkonto; // es muss ein Konto auf dieses Buchung stehen später nur auf GKonto gebucht wird
                            buchung.Mandant = mandant;
                            buchung.SbExport = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 2 ? false : true;
                            buchung.SollHaben = SollHabenKennzeichen.SollHaben;
                            buchung.Steuerschluessel = sts99;
                            buchung.Typ = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1 ? zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Steuerbilanz;
                            buchung.Ueberleitungsart = BuchungUeberleitungsarten.Steuerbilanz;
                            buchung.Wirtschaftsjahr = zr.BasisWirtschaftsjahr;
                            buchung.Zusatztext = "AHK-Minderung " + zr.Ende.ToString("dd.MM.yyyy");
                            if (harMgr.Berechnung(buchung, zr.Ende) == BuchungBilanzManager.BerechnungResults.None)
                            {
                                if (buchung.Id == 0 || buchung.Changed)
                                {
                                    if (buchung.Id != 0 && buchung.Geloescht)
                                    {
                                        buchung.Geloescht = false;
                                        harMgr.Undelete(buchung.Id);
                                    }

                                    harMgr.SaveBuchungBilanz(new BuchungBilanz[]
                                    {
                                        buchung
                                    }, BuchungBilanzManager.CalculationActions.None);

                                    // New AHK postings join localTransfer so the recalculation in
                                    // the finally block includes them.
                                    localTransfer.Add(buchung);
                                }
                            }

                            // The third flag pair marks this as the AHK reduction posting.
                            SetBuchungBilanz(Pool, betrachtung, buchung, zr, wgKonto, false, true);
                        }
                    }

                } // foreach (AfaWgKonto wgKonto in positionen.Konten)

                // alte BuchungBilanz-Datensätze löschen, die nicht mehr berechnet sind

                List<BuchungBilanz> buchungenAL = new List<BuchungBilanz>();

                // Everything still in afaBuchungenBilanzBase was neither reused nor saved in this
                // run, and all of it is deleted in one call.
                foreach (KeyValuePair<long, BuchungBilanz> bu in afaBuchungenBilanzBase)
                {
                    buchungenAL.Add(bu.Value);
                }

                if (buchungenAL.Count > 0)
                {
                    buchBilMgr.RemoveBuchungBilanz(buchungenAL, BuchungBilanzManager.CalculationActions.None);
                }

                // Indexes 2 and 3 are filled only in the tax view; in the commercial view they
                // stay 0.
                erg[0] = afaSumme;
                erg[1] = sonderAfaSumme;

                // IAB is saved when the tax view applies and either follow-year assets were
                // collected over all accounts or the positions contain IABs. Its result becomes
                // erg[2].
                if (betrachtung == BetrachtungBilanz.Steuerbilanz &&
                    (abschreibungenJaFolgeWj != null && abschreibungenJaFolgeWj.Count > 0 || positionen.IabCollection.Count > 0))
                {
                    erg[2] = SaveIAB(mandant, sts99, zr, abschreibungenJaFolgeWj, positionen.IabCollection, localTransfer);
                }

                if (betrachtung == BetrachtungBilanz.Steuerbilanz &&
                    (tslgStorno != 0M || positionen.IabCollection.Count > 0))
                {
                    // tslgStorno is passed by reference, and the value it holds after the call is
                    // returned as erg[3]. The returned postings join localTransfer for
                    // recalculation.
                    localTransfer.AddRange(SaveHinzurechnungsBetrag(mandant, sts99, zr, ref tslgStorno, positionen.IabCollection, iabAfaJahrzehntel));
                    erg[3] = tslgStorno;
                }

                if (betrachtung == BetrachtungBilanz.Steuerbilanz &&
                    (rgmAfaJahrzehntel != null || positionen.IabCollection.Count > 0))
                {
                    // The reversal amount filled by reference stays local and is not part of the
                    // result array. Only the returned postings are kept, in localTransfer.
                    decimal abzugsbetragRgm = 0;
                    localTransfer.AddRange(SaveRueckgaengigBetrag(mandant, sts99, zr, ref abzugsbetragRgm, positionen.IabCollection, rgmAfaJahrzehntel));
                }

                // The sum of the per-account deduction totals from the tax branch.
                erg[4] = abzugsbetragSumme;
            }
            finally
            {
                // Letzte Berechnung aktualisiert alle übergebenen
                buchBilMgr.CheckDoCalculation(localTransfer, CalculationActions.None);
            }

            // Runs only after a run without exceptions, and only when the client has an Access
            // counterpart. The positions are written to the data store at laufwerk.
            if (mandant != null && mandant.AfaAccessMandant != null)
            {
                AccessDataManager.SaveAnlagBilanzWertDS(laufwerk, mandant, positionen);
            }

            // Result layout: 0 regular AfA, 1 special AfA, 2 IAB, 3 add-back, 4 deductions,
            // matching the comment where the array is created.
            return erg;
        }
    }
}

/*
 * Computes a value called Gegenstandswert for a Mandant at a cutoff date from its account
 * balances, for either a trade (Handels-) or tax (Steuer-) balance sheet. LoadGegenstandswerte
 * drives the flow. It resolves the fiscal year and loads the accounts. It sums each account's
 * balance into category totals and normalizes their signs. For Normal closings it adds the
 * layout's balance-sheet total; for Guv closings it re-sorts revenue and expense accounts by the
 * layout side they show on. BerechnenRest then derives annual output, annual expense, the
 * thresholded amounts and the final value. Every manager is reached through one ManagerPool, which
 * the instance disposes only when it created it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Each call to LoadGegenstandswerte builds and returns a fresh GegenstandswerteBilanz; the
    /// instance itself holds only the pool.
    /// </summary>
    public class GegenstandswerteBilanzManager : IDisposable
    {
        private Vallalia.ManagerPool managerPool;
        /// <summary>
        /// True only when the string constructor created the pool. Dispose checks it so that a pool
        /// handed in by the caller is never disposed here.
        /// </summary>
        private bool ownManagerPool;

        /// <summary>
        /// Threshold used throughout BerechnenRest. Amounts below it are zeroed, and the five-fold
        /// cap applies only when the adjusted balance-sheet total is above it.
        /// </summary>
        private readonly decimal Grenzwert = 3000M;

        /// <summary>
        /// Creates a private pool for the given drive and takes ownership of it; a null or empty
        /// drive throws.
        /// </summary>
        public GegenstandswerteBilanzManager(string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            }

            this.managerPool = new Vallalia.ManagerPool(laufwerk);
            this.ownManagerPool = true;
        }

        /// <summary>
        /// Uses the caller's pool without taking ownership, so disposing this manager leaves that
        /// pool open.
        /// </summary>
        public GegenstandswerteBilanzManager(Vallalia.ManagerPool managerPool)
        {
            this.managerPool = managerPool ?? throw new ArgumentNullException(nameof(managerPool));
            this.ownManagerPool = false;
        }

        public Vallalia.ManagerPool Pool
        {
            get
            { return this.managerPool; }
        }

        /// <summary>
        /// Returns null when no fiscal year covers stichtag or its closing type is undefiniert, and
        /// throws for a null mandant or a type other than trade or tax balance. Step order matters.
        /// For Normal, CustomizeWerte runs before the adjusted total is formed, so that total uses
        /// absolute amounts. For Guv, the layout re-sort runs first because it re-sums the raw
        /// per-account values, and CustomizeWerte must then normalize those new sums.
        /// </summary>
        public GegenstandswerteBilanz LoadGegenstandswerte(DrariRia.Mandant mandant, DateTime stichtag, Vallalia.BuchungBilanzTypen typ, bool eroeffnungsbilanz)
        {
            if (mandant == null)
            {
                throw new System.ArgumentNullException("mandant");
            }
            if ((typ != Vallalia.BuchungBilanzTypen.Handelsbilanz) && (typ != Vallalia.BuchungBilanzTypen.Steuerbilanz))
            {
                throw new System.ArgumentException("Nur Handels- oder Steuerbilanz erlaubt.", nameof(typ));
            }
            // Fiscal years are loaded lazily here so that FindWirtschaftsjahr has data to search.
            if (!mandant.WirtschaftsjahreLoaded)
            {
                Pool.GetManager<DrariRia.MandantManager>().LoadWirtschaftsjahre(mandant);
            }

            DrariRia.Wirtschaftsjahr wj = mandant.FindWirtschaftsjahr(stichtag);
            if ((wj == null) || (wj.Abschlussart == Vallalia.Abschlussarten.undefiniert))
            {
                return null;
            }

            Sachkonten sachkonten = this.LoadSachkonten(mandant.Id, stichtag);

            var werte = new GegenstandswerteBilanz(mandant, wj, wj.Abschlussart, stichtag, typ, eroeffnungsbilanz);

            this.LoadKontenwerte(werte, sachkonten);
            if (werte.Abschlussart == Vallalia.Abschlussarten.Normal)
            {
                this.CustomizeWerte(werte);
                this.LoadGliederungBilanzSumme(werte, sachkonten);
                // Example: BilanzSumme 100000, Entnahmen 5000, Einlagen 2000, Wertberichtigung
                // 1000 gives |100000 + 5000 - 2000 - 1000| = 102000.
                werte.BilanzSummeBerichtigt = Math.Abs(werte.BilanzSumme + werte.Entnahmen - werte.Einlagen - werte.Wertberichtigung);
            }
            else if (werte.Abschlussart == Vallalia.Abschlussarten.Guv)
            {
                this.LoadGliederung43UmsatzAusgaben(werte, sachkonten);
                this.CustomizeWerte(werte);
            }
            else
            {
                this.CustomizeWerte(werte);
            }

            // Collects every account that fed any category, so their assignments can be loaded in
            // one batch; the batch call is skipped when nothing contributed.
            List<Sachkonto> konten = werte.EntnahmenKonten.Keys.Union(
                                     werte.EinlagenKonten.Keys).Union(
                                     werte.WertberichtigungKonten.Keys).Union(
                                     werte.UmsatzKonten.Keys).Union(
                                     werte.BetriebsausgabenKonten.Keys).Union(
                                     werte.AbschreibungenKonten.Keys).Union(
                                     werte.BestandsveraenderungenKonten.Keys).Union(
                                     werte.AktivierteEigenleistungenKonten.Keys)
                                     .Distinct().ToList();
            if (konten.Count > 0)
            {
                Pool.GetManager<SachkontenManager>().LoadKontenzuordnungen(konten, false);
            }

            // Must come last, because it reads every total and flag set by the steps above.
            this.BerechnenRest(werte);

            return werte;
        }

        /// <summary>
        /// Requests balances from the fiscal-year start to stichtag for the chosen balance type.
        /// Each balance is assigned to a category by the account's Gegenstandswerte43 setting for
        /// Guv closings, or its GegenstandswerteBilanz setting otherwise. Both the category total
        /// and a per-account entry are accumulated, and the per-account values keep their raw sign.
        /// </summary>
        private void LoadKontenwerte(GegenstandswerteBilanz werte, Sachkonten sachkonten)
        {
            decimal _getWert(BuchungBilanzKontenwert bbk)
            {
                // An opening-balance evaluation reads the EB amount; all others read the running
                // Saldo.
                return werte.Eroeffnungsbilanz ? bbk.EB : bbk.Saldo;
            }

            IDictionary<long, BuchungBilanzKontenwert> dic =
                Pool.GetManager<BuchungBilanzManager>().LoadKontenwerte(new long[] { }, werte.Mandant.Id, werte.Wirtschaftsjahr.Beginndatum,
                        werte.Stichtag, werte.Typ);
            foreach (BuchungBilanzKontenwert bbk in dic.Values)
            {
                Sachkonto sk = sachkonten.FindKontoById(bbk.KontoId);
                // Balances whose account is not in the loaded chart are ignored entirely.
                if (sk == null)
                {
                    continue;
                }

                Dictionary<Sachkonto, decimal> konten = null;
                var wert = werte.Abschlussart == Vallalia.Abschlussarten.Guv ? sk.Gegenstandswerte43 : sk.GegenstandswerteBilanz;
                switch (wert)
                {
                    case Vallalia.KontenGegenstandswerte.Entnahmen:
                        werte.Entnahmen += _getWert(bbk);
                        konten = werte.EntnahmenKonten;
                        break;
                    case Vallalia.KontenGegenstandswerte.Einlagen:
                        werte.Einlagen += _getWert(bbk);
                        konten = werte.EinlagenKonten;
                        break;
                    case Vallalia.KontenGegenstandswerte.Wertberichtigung:
                        werte.Wertberichtigung += _getWert(bbk);
                        konten = werte.WertberichtigungKonten;
                        break;
                    case Vallalia.KontenGegenstandswerte.Umsatz:
                        werte.Umsatz += _getWert(bbk);
                        konten = werte.UmsatzKonten;
                        break;
                    case Vallalia.KontenGegenstandswerte.Betriebsausgaben:
                        werte.Betriebsausgaben += _getWert(bbk);
                        konten = werte.BetriebsausgabenKonten;
                        break;
                    case Vallalia.KontenGegenstandswerte.Abschreibungen:
                        werte.Abschreibungen += _getWert(bbk);
                        konten = werte.AbschreibungenKonten;
                        break;
                    case Vallalia.KontenGegenstandswerte.Bestandsveraenderungen:
                        werte.Bestandsveraenderungen += _getWert(bbk);
                        konten = werte.BestandsveraenderungenKonten;
                        break;
                    case Vallalia.KontenGegenstandswerte.AktivierteEigenleistungen:
                        werte.AktivierteEigenleistungen += _getWert(bbk);
                        konten = werte.AktivierteEigenleistungenKonten;
                        break;
                }

                // konten stays null for any category without a case above, so such balances affect
                // neither totals nor per-account lists.
                if (konten != null)
                {
                    if (!konten.ContainsKey(sk))
                    {
                        konten.Add(sk, _getWert(bbk));
                    }
                    else
                    {
                        // A second balance for the same account adds to its existing entry instead
                        // of replacing it.
                        konten[sk] += _getWert(bbk);
                    }
                }
            }
        }

        /// <summary>
        /// Normalizes signs of the totals only; per-account dictionaries keep raw values. Most
        /// totals become absolute values. For Guv, Umsatz is negated instead, so raw -40000 becomes
        /// 40000 but raw +500 becomes -500. Bestandsveraenderungen is always negated, so it can
        /// lower Jahresleistung.
        /// </summary>
        private void CustomizeWerte(GegenstandswerteBilanz werte)
        {
            werte.Entnahmen = Math.Abs(werte.Entnahmen);
            werte.Einlagen = Math.Abs(werte.Einlagen);
            werte.Wertberichtigung = Math.Abs(werte.Wertberichtigung);
            werte.Umsatz = werte.Abschlussart == Vallalia.Abschlussarten.Guv ? -werte.Umsatz : Math.Abs(werte.Umsatz);
            werte.Betriebsausgaben = Math.Abs(werte.Betriebsausgaben);
            werte.Abschreibungen = Math.Abs(werte.Abschreibungen);
            werte.Bestandsveraenderungen = - werte.Bestandsveraenderungen;
            werte.AktivierteEigenleistungen = Math.Abs(werte.AktivierteEigenleistungen);
        }

        /// <summary>
        /// Leaves BilanzSumme untouched for non-Normal closings or when no layout is configured.
        /// </summary>
        private void LoadGliederungBilanzSumme(GegenstandswerteBilanz werte, Sachkonten sachkonten)
        {
            if (werte.Abschlussart != Vallalia.Abschlussarten.Normal)
            {
                return;
            }

            if (!this.LoadGliederungAndZeitraum(werte, sachkonten, out GliederungCalculator gc, out GliederungCalculator.CalcZeitraum cz))
            {
                return;
            }

            GliederungPosition posSumme = null;
            // Takes the first position of type Summe in layout order; if there is none, the total
            // is zero.
            foreach (GliederungPosition pos in gc.Gliederung.GetPositionen())
            {
                if (pos.CurrentDaten.Positionstyp == Vallalia.GliederungPositionstyp.Summe)
                {
                    posSumme = pos;
                    break;
                }
            }
            werte.BilanzSumme = posSumme == null ? decimal.Zero : gc.GetWert(werte.Stichtag, cz, posSumme);
        }

        /// <summary>
        /// For Guv closings, rebuilds revenue and expense from the layout. Each account first
        /// categorized as Umsatz or Betriebsausgaben goes to UmsatzKonten if a visible position in
        /// the Aktiv area holds it, and to BetriebsausgabenKonten if one in the Passiv area does.
        /// An account visible on neither side drops out of both; one visible on both sides lands in
        /// both. The values re-added are the raw ones from LoadKontenwerte.
        /// </summary>
        private void LoadGliederung43UmsatzAusgaben(GegenstandswerteBilanz werte, Sachkonten sachkonten)
        {
            if (werte.Abschlussart != Vallalia.Abschlussarten.Guv)
            {
                return;
            }

            if (!this.LoadGliederungAndZeitraum(werte, sachkonten, out GliederungCalculator gc, out GliederungCalculator.CalcZeitraum cz))
            {
                return;
            }

            // The Kontenplan is loaded because its Nummer is passed to GetPositionswerte; without
            // a plan, 0 is passed.
            if ((werte.Wirtschaftsjahr.KontenplanId > 0) && (werte.Wirtschaftsjahr.Kontenplan == null))
            {
                Pool.GetManager<DrariRia.WirtschaftsjahrManager>().LoadKontenplan(werte.Wirtschaftsjahr, true);
            }
            GliederungCalculator.Gliederungswerte gw;
            // Afa loading is switched off for this computation and restored in finally, so the
            // calculator's state survives even if GetPositionswerte throws.
            GliederungCalculator.AfaLoadingStates afaState = gc.AfaLoadingState;
            gc.AfaLoadingState = GliederungCalculator.AfaLoadingStates.Disable;
            try
            {
                gw = gc.GetPositionswerte(Pool, werte.Stichtag, new List<GliederungCalculator.CalcZeitraum>() { cz },
                                          werte.Wirtschaftsjahr.Kontenplan?.Nummer ?? 0L, GliederungCalculator.GliederungswerteListenTypen.Default);
            }
            finally
            {
                gc.AfaLoadingState = afaState;
            }

            // Copies are taken before clearing, because the loop below refills the same
            // dictionaries and totals.
            Dictionary<Sachkonto, decimal> origumsatzKonten = werte.UmsatzKonten.ToDictionary(x => x.Key, x => x.Value);
            Dictionary<Sachkonto, decimal> origbetriebsausgabenKonten = werte.BetriebsausgabenKonten.ToDictionary(x => x.Key, x => x.Value);
            werte.UmsatzKonten.Clear();
            werte.Umsatz = decimal.Zero;
            werte.BetriebsausgabenKonten.Clear();
            werte.Betriebsausgaben = decimal.Zero;
            foreach (KeyValuePair<Sachkonto, decimal> origKeyValue in origumsatzKonten.Union(origbetriebsausgabenKonten))
            {
                System.Collections.ObjectModel.ReadOnlyCollection<GliederungCalculator.Positionkontenwert> posKontenList = gw.FindPositionkontenwerte(origKeyValue.Key.Id);
                foreach (Vallalia.GliederungBereich bereich in new Vallalia.GliederungBereich[] { Vallalia.GliederungBereich.Passiv, Vallalia.GliederungBereich.Aktiv })
                {
                    Vallalia.Rechnungswesen.GliederungCalculator.Positionkontenwert posKonto = posKontenList.FirstOrDefault(x => x.HasPosition && x.Position.Bereich == bereich);
                    if ((posKonto == null) || !posKonto.IsVisible)
                    {
                        continue;
                    }

                    if ((bereich == Vallalia.GliederungBereich.Aktiv) && !werte.UmsatzKonten.ContainsKey(origKeyValue.Key))
                    {
                        werte.UmsatzKonten.Add(origKeyValue.Key, origKeyValue.Value);
                        werte.Umsatz += origKeyValue.Value;
                    }
                    else if ((bereich == Vallalia.GliederungBereich.Passiv) && !werte.BetriebsausgabenKonten.ContainsKey(origKeyValue.Key))
                    {
                        werte.BetriebsausgabenKonten.Add(origKeyValue.Key, origKeyValue.Value);
                        werte.Betriebsausgaben += origKeyValue.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Derives the final figures. Jahresleistung is Umsatz + Bestandsveraenderungen +
        /// AktivierteEigenleistungen, and Jahresaufwand is Betriebsausgaben + Abschreibungen.
        /// Example: 50000 + (-2000) + 1000 = 49000 output; 30000 + 4000 = 34000 expense.
        /// </summary>
        private void BerechnenRest(GegenstandswerteBilanz werte)
        {
            werte.Jahresleistung = werte.Umsatz + werte.Bestandsveraenderungen + werte.AktivierteEigenleistungen;
            werte.Jahresaufwand = werte.Betriebsausgaben + werte.Abschreibungen;

            // Opening-balance evaluations ignore output and expense completely. Only the adjusted
            // total counts, and it is set to 0 below 3000.
            if (werte.Eroeffnungsbilanz)
            {
                werte.Jahresleistung = werte.JahresleistungAnzusetzen = decimal.Zero;
                werte.Jahresaufwand = werte.JahresaufwandAnzusetzen = decimal.Zero;
                werte.BilanzSummeBerichtigtAnzusetzen = werte.BilanzSummeBerichtigt;
                if (werte.BilanzSummeBerichtigt < Grenzwert)
                {
                    werte.BilanzSummeBerichtigtAnzusetzen = decimal.Zero;
                }

                werte.Gegenstandswert = werte.BilanzSummeBerichtigtAnzusetzen;
                return;
            }

            if (werte.Abschlussart == Vallalia.Abschlussarten.Guv)
            {
                werte.JahresleistungAnzusetzen = werte.Jahresleistung;
            }
            else
            {
                werte.JahresleistungAnzusetzen = werte.Jahresleistung;
                // Example: output 2500 against expense 1000 is above expense yet below 3000, so
                // the output counted becomes 0 and the result is flagged special.
                if ((werte.Jahresleistung > werte.Jahresaufwand) && (werte.Jahresleistung < Grenzwert))
                {
                    werte.JahresleistungAnzusetzen = decimal.Zero;
                    werte.BesondereBilanz = true;
                }

                // Caps output at five times the adjusted total. Example: total 10000 and output
                // 80000 gives 50000, and clears the flag. This cannot clash with the zeroing
                // above, since output below 3000 can never exceed five times a total above 3000.
                if ((werte.Jahresleistung > werte.BilanzSummeBerichtigt * 5) && (werte.BilanzSummeBerichtigt > Grenzwert))
                {
                    werte.JahresleistungAnzusetzen = werte.BilanzSummeBerichtigt * 5;
                    werte.BesondereBilanz = false;
                }
            }

            if (werte.Abschlussart == Vallalia.Abschlussarten.Guv)
            {
                werte.JahresaufwandAnzusetzen = werte.Jahresaufwand;
            }
            else
            {
                werte.JahresaufwandAnzusetzen = werte.Jahresaufwand;
                // Expense is zeroed under the same output condition as above, and also whenever
                // the adjusted total is below 3000.
                if (((werte.Jahresleistung < Grenzwert) && (werte.Jahresleistung > werte.Jahresaufwand)) || (werte.BilanzSummeBerichtigt < Grenzwert))
                {
                    werte.JahresaufwandAnzusetzen = decimal.Zero;
                    werte.BesondereBilanz = true;
                }

                // Same five-fold cap as for output. Example: total 4000 and expense 25000 gives
                // 20000.
                if ((werte.Jahresaufwand > werte.BilanzSummeBerichtigt * 5) && (werte.BilanzSummeBerichtigt > Grenzwert))
                {
                    werte.JahresaufwandAnzusetzen = werte.BilanzSummeBerichtigt * 5;
                    werte.BesondereBilanz = false;
                }
            }

            // Da nicht immer BilanzSummeBerichtigt angezeigt wird (RedCell), so den Wert korrigieren, bevor der hoehere Wert ermittelt wird.
            werte.BilanzSummeBerichtigtAnzusetzen = werte.BilanzSummeBerichtigt;
            // A small adjusted total both counts as zero and marks the result special, which
            // changes the formula used for Normal closings below.
            if (werte.BilanzSummeBerichtigt < Grenzwert)
            {
                werte.BilanzSummeBerichtigtAnzusetzen = decimal.Zero;
                werte.BesondereBilanz = true;
            }

            // Ties take the expense amount, which equals the output amount anyway.
            if (werte.JahresleistungAnzusetzen > werte.JahresaufwandAnzusetzen)
            {
                werte.HoehererWert = werte.JahresleistungAnzusetzen;
            }
            else
            {
                werte.HoehererWert = werte.JahresaufwandAnzusetzen;
            }

            // For Guv closings the larger value is raised to at least Grenzwert43. Example: 12000
            // becomes 17500.
            if ((werte.Abschlussart == Vallalia.Abschlussarten.Guv) && (werte.HoehererWert < this.Grenzwert43(werte.Wirtschaftsjahr.Endedatum)))
            {
                werte.HoehererWert = this.Grenzwert43(werte.Wirtschaftsjahr.Endedatum);
            }

            werte.Gegenstandswert = decimal.Zero;
            // Normal, not special: average of the larger value and the adjusted total, e.g. (60000
            // + 40000) / 2 = 50000. Special: the output counted, or the adjusted total when that
            // output is zero. Every other closing type takes the larger value directly.
            if (werte.Abschlussart == Vallalia.Abschlussarten.Normal)
            {
                if (!werte.BesondereBilanz)
                {
                    werte.Gegenstandswert = werte.HoehererWert;
                    werte.Gegenstandswert += werte.BilanzSummeBerichtigtAnzusetzen;
                    werte.Gegenstandswert /= 2;
                }
                else
                {
                    werte.Gegenstandswert = werte.JahresleistungAnzusetzen;
                    if (werte.Gegenstandswert == decimal.Zero)
                    {
                        werte.Gegenstandswert = werte.BilanzSummeBerichtigtAnzusetzen;
                    }
                }
            }
            else
            {
                werte.Gegenstandswert = werte.HoehererWert;
            }
        }

        /// <summary>
        /// Picks the trade or tax layout id that matches werte.Typ, with its matching
        /// KontenwertArt. Returns false when that id is not positive or LoadGliederung finds
        /// nothing; callers then skip their layout step. The period runs from the fiscal-year start
        /// to stichtag, using EB for opening balances and SaldoMitEB otherwise. The calculator is
        /// loaded only if it has not already been loaded for that period.
        /// </summary>
        private bool LoadGliederungAndZeitraum(GegenstandswerteBilanz werte, Sachkonten sachkonten, out GliederungCalculator gc, out GliederungCalculator.CalcZeitraum cz)
        {
            Vallalia.KontenwertArt kwArt = Vallalia.KontenwertArt.Fibu;
            gc = null;
            if ((werte.Typ == BuchungBilanzTypen.Handelsbilanz) && (werte.Wirtschaftsjahr.GliederungHBId > 0))
            {
                gc = this.LoadGliederung(werte.Mandant, sachkonten, werte.Wirtschaftsjahr.GliederungHBId, werte.Stichtag);
                kwArt = Vallalia.KontenwertArt.Bilanz;
            }
            else if ((werte.Typ == BuchungBilanzTypen.Steuerbilanz) && (werte.Wirtschaftsjahr.GliederungSBId > 0))
            {
                gc = this.LoadGliederung(werte.Mandant, sachkonten, werte.Wirtschaftsjahr.GliederungSBId, werte.Stichtag);
                kwArt = Vallalia.KontenwertArt.BilanzST;
            }

            if (gc == null)
            {
                cz = default(GliederungCalculator.CalcZeitraum);
                return false;
            }

            cz = new GliederungCalculator.CalcZeitraum(werte.Wirtschaftsjahr.Beginndatum, werte.Stichtag, kwArt,
                           werte.Eroeffnungsbilanz ? GliederungCalculator.Kontenwert.EB : GliederungCalculator.Kontenwert.SaldoMitEB);
            if (!gc.IsLoaded(cz))
            {
                gc.Load(cz, Pool, werte.Stichtag);
            }

            return true;
        }

        /// <summary>
        /// Virtual so that subclasses can supply accounts differently. Setting Auswertungsdatum to
        /// stichtag makes later account lookups evaluate at the cutoff date.
        /// </summary>
        protected virtual Sachkonten LoadSachkonten(long mandantid, DateTime stichtag)
        {
            Sachkonten sachkonten = this.Pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandantid);
            sachkonten.Auswertungsdatum = stichtag;
            return sachkonten;
        }

        /// <summary>
        /// Returns null when the layout is not found, which makes LoadGliederungAndZeitraum report
        /// failure. The layout's evaluation date is set to stichtag before the calculator is built.
        /// </summary>
        protected virtual GliederungCalculator LoadGliederung(DrariRia.Mandant mandant, Sachkonten sachkonten, long gliederungId, DateTime stichtag)
        {
            Gliederung g = this.Pool.GetManager<GliederungManager>().LoadGliederung(gliederungId, sachkonten);
            if (g == null)
            {
                return null;
            }

            g.Auswertungsdatum = stichtag;
            return new GliederungCalculator(Pool.Laufwerk, g, mandant);
        }

        /// <summary>
        /// Returns 17500 for every date, so the Guv floor is the same constant for every fiscal
        /// year.
        /// </summary>
        private decimal Grenzwert43(DateTime stichtag)
        {
            return 17500M;
        }

        #region Dispose

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the pool only when owned, but clears the reference either way, so Pool returns
        /// null after Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.ownManagerPool && (this.managerPool != null))
                {
                    this.managerPool.Dispose();
                    this.ownManagerPool = false;
                }

                this.managerPool = null;
            }
        }

        #endregion Dispose
    }
}

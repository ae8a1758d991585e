/*
 * Holds the value nodes of an outline built from XBRL positions. Each XbrlPositionwert keeps
 * per-period values, its accounts, an optional capital deficit and a tree of child nodes. It
 * answers visibility, sums child values by each XBRL child's aggregation rule, caches statistic
 * and opening-balance account sums per period key, and merges "Davon" entries by their number.
 * Period keys, boolean properties, node lookups and cache clearing all go through WerteListe.
 * SetWert and AddPosition drop cached data, so readers recompute it on the next call.
 * XbrlPositionwertSimpleHgb answers the same interfaces from a single HGB position and never
 * reports a value through GetWertEx.
 */
namespace Vallalia.Rechnungswesen;

using Vallalia.Rechnungswesen.Xbrl;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


/// <summary>Berechnet die Werte der Gliederung.</summary>
public partial class GliederungCalculator : IDisposable
{
    /// <summary>Stellt einen Wert einer Position dar.</summary>
    public partial class XbrlPositionwert : WertBase, IWertBaseXbrl, IPositionwert
    {

        /// <inheritdoc/>
        public bool IsVisibleBy(IEnumerable<CalcZeitraum>? zeitraeume, IEnumerable<KontenwertArt>? wertArten, bool checkPosSumme)
        {
            // VisibleAlways wins over everything below, including an explicit visible flag of
            // false.
            if (VisibleAlways)
            {
                return true;
            }

            // An explicit visibility setting overrides the per-period conditions, the values and
            // the children; only a null setting falls through.
            if (visible != null)
            {
                return visible.Value;
            }

            #region Invisible-When prüfen

            // Tri-state result: null means no selected period had a condition, so the value checks
            // below decide instead.
            bool? allVisibleRes = default;

            // A null period selection falls back to every period of the value list.
            List<CalcZeitraum> zrSel = [.. zeitraeume ?? WerteListe.ZeitraumList];

            // An empty but non-null selection is widened the same way, so here "no periods" means
            // "all periods".
            if (zrSel.Count == 0)
            {
                zrSel.AddRange(WerteListe.ZeitraumList);
            }

            foreach (CalcZeitraum zr in zrSel)
            {
                CalcZeitraumKey zrKey = WerteListe.GetZeitraumKey(zr);
                // Periods with no entry or a null entry are ignored. One true condition makes the
                // result true whatever order the periods come in; false holds only while no true
                // was seen. Example: A false and B true gives true; A false and B without an entry
                // gives false.
                if (isVisibleWhen.TryGetValue(zrKey, out bool? isVis) && isVis.HasValue)
                {
                    if (isVis.Value)
                    {
                        allVisibleRes = true;
                    }
                    else
                    {
                        allVisibleRes ??= false;
                    }

                }
            }

            // Once any period carried a condition, that answer is final and neither values nor
            // children are looked at.
            if (allVisibleRes is not null)
            {
                return allVisibleRes.Value;
            }

            #endregion

            // Nodes with accounts either test their own stored XBRL values (checkPosSumme) or ask
            // each account with the same filters.
            if (Konten.Count > 0)
            {
                if (checkPosSumme)
                {
                    // Unlike the condition block above, null or empty filters here mean "no
                    // filtering": every period key in Werte is tested.
                    List<KontenwertArt> wertArtListe = [.. wertArten ?? []];
                    List<CalcZeitraum> zeitraume = [.. zeitraeume ?? []];

                    foreach (CalcZeitraumKey key in Werte.Keys)
                    {
                        CalcZeitraum zeitraum = WerteListe.GetZeitraum(key);
                        // Keys whose period is not valid never make the node visible.
                        if (zeitraum.IsValid == false)
                        {
                            continue;
                        }

                        if (wertArtListe.Count > 0 && !wertArtListe.Contains(zeitraum.WertArt))
                        {
                            continue;
                        }

                        if (zeitraume.Count > 0 && zeitraume.Contains(zeitraum) == false)
                        {
                            continue;
                        }

                        // A stored value of 0 still counts, because only null means "no value".
                        // SetWert writes Werte and xbrlWerte with the same key, so every key of
                        // Werte is expected in xbrlWerte.
                        if (xbrlWerte[key] != null)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // The account check does not use checkPosSumme. The first visible account
                    // decides.
                    foreach (XbrlPositionkontenwert pkw in Konten)
                    {
                        if (pkw.IsVisibleBy(zeitraeume, wertArten))
                        {
                            return true;
                        }
                    }
                }


            }
            else if (CanDisplayValue)
            {
                // Without accounts, only a node allowed to display a value tests its stored
                // values, with the same filtering as the account branch.
                List<KontenwertArt> wertArtListe = [.. wertArten ?? []];
                List<CalcZeitraum> zeitraume = [.. zeitraeume ?? []];

                foreach (CalcZeitraumKey key in Werte.Keys)
                {
                    CalcZeitraum zeitraum = WerteListe.GetZeitraum(key);
                    if (zeitraum.IsValid == false)
                    {
                        continue;
                    }

                    if (wertArtListe.Count > 0 && !wertArtListe.Contains(zeitraum.WertArt))
                    {
                        continue;
                    }

                    if (zeitraume.Count > 0 && zeitraume.Contains(zeitraum) == false)
                    {
                        continue;
                    }

                    if (xbrlWerte[key] != null)
                    {
                        return true;
                    }
                }
            }

            // Reached whenever the node's own checks found nothing. Any visible descendant makes
            // this node visible too, with the same filters passed down. A leaf with no match
            // returns false.
            foreach (XbrlPositionwert pw in Positionen)
            {
                if (pw.IsVisibleBy(zeitraeume, wertArten, checkPosSumme))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>Gets the value of the positions.</summary>
        /// <param name="zr">The time period of the calculation.</param>
        /// <returns>Value of the positions.</returns>
        public decimal GetWertSummePositionen(CalcZeitraum zr)
        {
            // Nodes with accounts or a capital deficit report their own computed value instead of
            // summing their XBRL children.
            if (Konten.Count > 0 || Kapitalfehlbetrag != null)
            {
                return GetWert(zr);
            }

            // Without an XBRL position there are no children to aggregate, so the own value is
            // used.
            if (XbrlPosition == null)
            {
                return GetWert(zr);
            }

            decimal wert = 0;

            // Each XBRL child with an element and a value node adds or subtracts its own recursive
            // sum. Any other rule contributes nothing. Example: A Plus 100, B Minus 30, C with
            // rule None 50 gives 70.
            foreach (XbrlPosition pos in XbrlPosition.ChildList)
            {
                // Children without an XBRL element have no aggregation rule and are skipped.
                if (pos.Xbrl == null)
                {
                    continue;
                }

                // An XBRL child without a value node in the list is skipped, not counted as zero.
                XbrlPositionwert? pw = WerteListe.FindPositionswert(position: pos);
                if (pw == null)
                {
                    continue;
                }

                switch (pos.Xbrl.AggregationRule)
                {
                    case XBRLAggregationRules.Plus:
                        wert += pw.GetWertSummePositionen(zr);
                        break;
                    case XBRLAggregationRules.Minus:
                        wert -= pw.GetWertSummePositionen(zr);
                        break;
                }
            }

            return wert;
        }

        /// <inheritdoc />
        public virtual decimal? GetWertEx(CalcZeitraum zr)
        {
            // The checks run in a fixed order: display permission first, then own accounts or
            // deficit, then aggregating children. Null tells the caller that no value applies.
            if (CanDisplayValue)
            {
                return GetWert(zr);
            }

            if (Konten.Count > 0 || Kapitalfehlbetrag != null)
            {
                return GetWert(zr);
            }

            if (XbrlPosition != null)
            {
                // Sums the children only when at least one child has an aggregation rule other
                // than None. Otherwise the result is null, even if the children hold values.
                if (XbrlPosition.ChildList.Any(x => x.Xbrl != null && x.Xbrl.AggregationRule != XBRLAggregationRules.None))
                {
                    return GetWertSummePositionen(zr);
                }
            }


            return null;
        }

        /// <inheritdoc />
        public override bool CanDisplayValue
        {
            get
            {
                // The flag is read from WerteListe for this node, not stored in the node itself.
                return WerteListe.GetBooleanProperty(this, GliedCalcWerteBooleanProperties.CanDisplayValue);
            }
        }


        /// <summary>Gets the accounts of the positions.</summary>
        public List<XbrlPositionkontenwert> Konten { get; }

        /// <summary>Gets the positions of the lower layers.</summary>
        public ReadOnlyCollection<XbrlPositionwert> Positionen
        {
            // The wrapper is created on first access and cached. AddPosition discards it so the
            // next access builds a fresh one.
            get { return positionenReadOnly ?? (positionenReadOnly = new ReadOnlyCollection<XbrlPositionwert>(positionen)); }
        }

        /// <summary>Gets the parent position.</summary>
        public XbrlPositionwert? Parent { get; internal set; }

        /// <summary>Gets the capital deficit position.</summary>
        public XbrlKapitalfehlbetrag? Kapitalfehlbetrag { get; }

        /// <summary>Gets all positions including the lower layers.</summary>
        /// <returns>All positions of the lower layers.</returns>
        public IEnumerable<XbrlPositionwert> GetFlatPositions()
        {
            // Depth-first pre-order over the descendants, without the node itself. Example:
            // children A (with A1 and A2) and B yield A, A1, A2, B.
            foreach (XbrlPositionwert pw in positionen)
            {
                yield return pw;
                foreach (XbrlPositionwert pw2 in pw.GetFlatPositions())
                {
                    yield return pw2;
                }
            }
        }


        /// <summary>Adds a position to the current one.</summary>
        /// <param name="position">The position to be added.</param>
        internal void AddPosition(XbrlPositionwert position)
        {
            // A null child is rejected before any state changes.
            if (position == null)
            {
                throw new ArgumentNullException(nameof(position));
            }

            // The back link is set before the child joins the list, so the child's Parent is
            // already correct once it is reachable through Positionen.
            position.Parent = this;

            positionen.Add(position);
            positionenReadOnly = null;

            // Every change to the tree also clears the dictionaries held by WerteListe.
            WerteListe.ClearDictionaries();
        }


        /// <summary>Setzt den Wert einer Position.</summary>
        /// <param name="zeitraum">Zeitraum, im den der Wert gesetzt werden soll.</param>
        /// <param name="wert">Wert der Position.</param>
        internal void SetWert(CalcZeitraum zeitraum, decimal? wert)
        {
            // The key comes from WerteListe, so readers that convert the same period reach this
            // entry.
            CalcZeitraumKey key = WerteListe.GetZeitraumKey(zeitraum);

            // Removing the cached statistic and opening-balance sums for this period makes
            // CheckSummenStatEb recompute them on the next read.
            _ = statistikWerte.Remove(key);
            _ = ebVortragWerte.Remove(key);

            // Werte stores 0 for a null value while xbrlWerte keeps the null. IsVisibleBy relies
            // on that. Example: SetWert(zr, null) leaves Werte at 0, and the period does not make
            // the node visible.
            Werte[key] = wert ?? 0;
            xbrlWerte[key] = wert;
        }


        /// <summary>Sets name of the position.</summary>
        /// <param name="bezeichnung">The name to be set.</param>
        public void SetBezeichnung(string? bezeichnung)
        {
            // The text is stored as given, null included, with no check.
            gliederungstext = bezeichnung;
        }


        /// <summary>Gibt die Summe der Statistikkontenwerte zurück.</summary>
        /// <param name="zeitraum">Zeitraum, in dem der Wert abgefragt werden soll.</param>
        /// <returns>Summe der Salden der Statistikkonten im angegebenen <paramref name="zeitraum"/>.</returns>
        public decimal? GetSummeStatistikKonten(CalcZeitraum zeitraum)
        {
            // Fills both caches for this period if needed, so the lookup below finds the key.
            CheckSummenStatEb(zeitraum);

            CalcZeitraumKey key = WerteListe.GetZeitraumKey(zeitraum);

            // Null when the node has no statistic account at all, which is not the same as a sum
            // of 0.
            return statistikWerte[key];
        }


        /// <summary>Gibt die Summe der Eröffnungsbilanzkontenwerte zurück.</summary>
        /// <param name="zeitraum">Zeitraum, in dem der Wert abgefragt werden soll.</param>
        /// <returns>Summe der Salden der Eröffnungsbilanzkonten im angegebenen <paramref name="zeitraum"/>.</returns>
        public decimal? GetSummeEbVortragKonten(CalcZeitraum zeitraum)
        {
            // Uses the same shared cache fill as the statistic sum, so one call computes both
            // sums.
            CheckSummenStatEb(zeitraum);

            CalcZeitraumKey key = WerteListe.GetZeitraumKey(zeitraum);

            return ebVortragWerte[key];
        }


        /// <summary>Gibt an, ob die Summe der Statistikkontenwerte aus den angegebenen Zeiträumen ungleich 0 ist.</summary>
        /// <param name="zeitraeume">Zeiträume, für die die Kontensummen geprüft werden sollen.</param>
        /// <returns><c>true</c>, wenn irgendein angegebener <paramref name="zeitraeume">Zeitraum</paramref> eine Summe ungleich 0 aufweist; sonst <c>false</c>.</returns>
        public bool IsSummeStatistikKontenBewegt(IEnumerable<CalcZeitraum> zeitraeume)
        {
            // A null sequence throws. An empty one returns false.
            if (zeitraeume == null)
            {
                throw new ArgumentNullException(nameof(zeitraeume));
            }

            foreach (CalcZeitraum zr in zeitraeume)
            {
                // A null sum counts as 0, and the first period with a nonzero sum ends the loop.
                // Example: sums null, 0, 5 give true at the third period.
                if ((GetSummeStatistikKonten(zr) ?? 0) != 0)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>Gibt an, ob die Summe der Eröffnungsbilanaz-Kontenwerte aus den angegebenen Zeiträumen ungleich 0 ist.</summary>
        /// <param name="zeitraeume">Zeiträume, für die die Kontensummen geprüft werden sollen.</param>
        /// <returns><c>true</c>, wenn irgendein angegebener <paramref name="zeitraeume">Zeitraum</paramref> eine Summe ungleich 0 aufweist; sonst <c>false</c>.</returns>
        public bool IsSummeEbVortragKontenBewegt(IEnumerable<CalcZeitraum> zeitraeume)
        {
            // A null sequence throws. An empty one returns false.
            if (zeitraeume == null)
            {
                throw new ArgumentNullException(nameof(zeitraeume));
            }

            foreach (CalcZeitraum zr in zeitraeume)
            {
                // A missing sum counts as 0, and the loop stops at the first period that is not
                // zero.
                if ((GetSummeEbVortragKonten(zr) ?? 0) != 0)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>Überprüft, ob die Summenwerte der Statistik- und EB-Konten bereits berechnet sind; sonst werden diese berechnet.</summary>
        /// <param name="zeitraum">Zeitraum der zu berechnenden Werte.</param>
        private void CheckSummenStatEb(CalcZeitraum zeitraum)
        {
            CalcZeitraumKey key = WerteListe.GetZeitraumKey(zeitraum);

            // Both sums are always filled together. The cache counts as valid only if both are
            // present.
            if (statistikWerte.ContainsKey(key) && ebVortragWerte.ContainsKey(key))
            {
                return;
            }

            // Clears any single leftover entry so the two Add calls below cannot fail on a
            // duplicate key.
            _ = statistikWerte.Remove(key);
            _ = ebVortragWerte.Remove(key);

            // A sum stays null unless a matching account exists and starts from 0 on the first
            // match. Example: statistic accounts with 10 and -4 give 6; no statistic account gives
            // null.
            decimal? sumStatistikKonten = null;
            decimal? sumEbVortragKonten = null;

            foreach (XbrlPositionkontenwert kw in Konten)
            {
                // An account flagged as both statistic and opening-balance is counted only as
                // statistic, because of the else branch.
                if (kw.IsStatistikKonto)
                {
                    sumStatistikKonten = (sumStatistikKonten ?? 0) + kw.GetWert(zeitraum);
                }
                else if (kw.IsEbVortragKonto)
                {
                    sumEbVortragKonten = (sumEbVortragKonten ?? 0) + kw.GetWert(zeitraum);
                }
            }
            statistikWerte.Add(key, sumStatistikKonten);
            ebVortragWerte.Add(key, sumEbVortragKonten);
        }


        /// <summary>Gibt die "Davon"-Positionen mit ihren Salden zurück.</summary>
        /// <param name="rechtsform">Die Rechtsform, für die die "Davon"-Positionen bestimmt werden sollen.</param>
        /// <param name="zr">Gibt den Zeitraum, für den die Werte gefunden werden sollen.</param>
        /// <returns>Eine Auflistung mit "Davon"-Positionen und den dazugehörigen Salden.</returns>
        /// <exception cref="ArgumentException">Der Zeitraum ist ungültig.</exception>
        public Dictionary<DavonPositionen, decimal> GetDavonPositionen(Rechtsformen rechtsform, CalcZeitraum zr)
        {
            // The overload without the Bundesanzeiger flag builds the normal listing.
            return GetDavonPositionen(rechtsform, zr, fuerBundesanzeiger: false);
        }


        /// <summary>Gibt die "Davon"-Positionen mit ihren Salden zurück.</summary>
        /// <param name="rechtsform">Die Rechtsform, für die die "Davon"-Positionen bestimmt werden sollen.</param>
        /// <param name="zr">Gibt den Zeitraum, für den die Werte gefunden werden sollen.</param>
        /// <param name="fuerBundesanzeiger">Auflistung für Bundesanzeiger wird erstellt.</param>
        /// <returns>Eine Auflistung mit "Davon"-Positionen und den dazugehörigen Salden.</returns>
        /// <exception cref="ArgumentException">Der Zeitraum ist ungültig.</exception>
        public Dictionary<DavonPositionen, decimal> GetDavonPositionen(
            Rechtsformen rechtsform,
            CalcZeitraum zr,
            bool fuerBundesanzeiger)
        {
            // An invalid period throws before any lookup, in this node and in every child it
            // recurses into.
            if (!zr.IsValid)
            {
                throw new ArgumentException("Ungültigen zeitraum angegeben.", nameof(zr));
            }

            // list is the result keyed by entry object. liste maps each Davon number to the first
            // entry seen, so different objects with the same number share one result entry.
            Dictionary<DavonPositionen, decimal> list = new();
            Dictionary<int, DavonPositionen> liste = new();


            // A node without an XBRL position yields an empty result and does not recurse.
            if (this.XbrlPosition == null)
            {
                return list;
            }

            // Nodes with accounts or a capital deficit gather only from their own accounts and
            // never descend into children.
            if (this.Konten.Count > 0 || this.Kapitalfehlbetrag != null)
            {
                if (fuerBundesanzeiger)
                {
                    // For the Bundesanzeiger listing, any HGB position explicitly marked False
                    // suppresses all entries of this node.
                    if (this.XbrlPosition.Positionen.Any(x => x.CurrentDaten.BundesanzeigerDavonPos == BooleanDefaultable.False))
                    {
                        return list;
                    }
                }


                // Gathering happens only if some HGB position has the lowest bit of its
                // DavonPosition set, or, for the Bundesanzeiger, some position is explicitly
                // marked True. Otherwise the empty result is returned.
                if (this.XbrlPosition.Positionen.Any(x => ((int)x.CurrentDaten.DavonPosition & 0x01) != 0)
                    || (fuerBundesanzeiger && this.XbrlPosition.Positionen.Any(x => x.CurrentDaten.BundesanzeigerDavonPos == BooleanDefaultable.True))
                    )
                {
                    foreach (XbrlPositionkontenwert kontWert in this.Konten)
                    {
                        // Only Sachkonto accounts carry Davon entries. Other account kinds are
                        // skipped.
                        if (kontWert.Konto is not Sachkonto skonto)
                        {
                            continue;
                        }

                        foreach (DavonPositionen ds in skonto.CurrentDaten.DavonPositionen)
                        {
                            // Entries marked True only count in BilRUG outlines and entries marked
                            // False only outside them. Any other setting counts in both.
                            if (ds.BilRUG == BooleanDefaultable.True && !this.XbrlPosition.ParentList.Gliederung.IsBilRUG)
                            {
                                continue;
                            }

                            if (ds.BilRUG == BooleanDefaultable.False && this.XbrlPosition.ParentList.Gliederung.IsBilRUG)
                            {
                                continue;
                            }

                            bool add = false;
                            // The entry's display area for this legal form must match the area of
                            // the node's position. Example: BilanzGuv matches Bilanz, Guv and
                            // FibuGuv; None matches every area. Areas not listed leave add false.
                            switch (ds.GetAnzeige(rechtsform))
                            {
                                case Anzeigebereiche.Bilanz:
                                    add = this.XbrlPosition.Bereich == GliederungBereich.Bilanz;
                                    break;
                                case Anzeigebereiche.BilanzGuv:
                                    add = this.XbrlPosition.Bereich == GliederungBereich.Bilanz || this.XbrlPosition.Bereich == GliederungBereich.Guv || this.XbrlPosition.Bereich == GliederungBereich.FibuGuv;
                                    break;
                                case Anzeigebereiche.GundV:
                                    add = this.XbrlPosition.Bereich == GliederungBereich.GuV;
                                    break;
                                case Anzeigebereiche.FibuGuV:
                                    add = this.XbrlPosition.Bereich == GliederungBereich.Guv || this.XbrlPosition.Bereich == GliederungBereich.FibuGuv;
                                    break;
                                case Anzeigebereiche.None:
                                    add = true;
                                    break;
                                case Anzeigebereiche.GuV2:
                                    add = this.XbrlPosition.Bereich == GliederungBereich.GuV;
                                    break;
                                case Anzeigebereiche.BilanzGuv2:
                                    add = this.XbrlPosition.Bereich == GliederungBereich.GuV || this.XbrlPosition.Bereich == GliederungBereich.Guv || this.XbrlPosition.Bereich == GliederungBereich.FibuGuv;
                                    break;
                            }

                            if (!add)
                            {
                                continue;
                            }

                            // The first entry with a given number becomes the result key. Later
                            // entries with the same number add into it. Example: two accounts with
                            // 100 and 50 that both list number 3 give one key holding 150.
                            if (!liste.ContainsKey(ds.DavonNr))
                            {
                                liste.Add(ds.DavonNr, ds);
                                list.Add(ds, 0);
                            }

                            // The account's whole value for the period is added once for each of
                            // its entries that passes the filters.
                            list[liste[ds.DavonNr]] += kontWert.GetWert(zr);
                        }
                    }
                }

                // Returned even when no flag enabled gathering, in which case it is empty.
                return list;
            }

            // Nodes without accounts merge their children's results by Davon number and sum the
            // amounts. The first child's entry object for a number becomes the key.
            foreach (XbrlPositionwert posWert in Positionen)
            {
                Dictionary<DavonPositionen, decimal> dp = posWert.GetDavonPositionen(rechtsform, zr, fuerBundesanzeiger);
                foreach (DavonPositionen key in dp.Keys)
                {
                    if (!liste.ContainsKey(key.DavonNr))
                    {
                        liste.Add(key.DavonNr, key);
                        list.Add(key, 0);
                    }

                    list[liste[key.DavonNr]] += dp[key];
                }
            }

            return list;
        }


        #region IPositionwert

        /// <inheritdoc cref="IPositionwert.Bereich" />
        GliederungBereich? IPositionwert.Bereich => XbrlPosition?.Bereich;

        /// <inheritdoc cref="IPositionwert.GetFlatPositions" />
        IEnumerable<IPositionwert> IPositionwert.GetFlatPositions()
        {
            return GetFlatPositions();
        }

        /// <inheritdoc cref="IPositionwert.Positionen" />
        ReadOnlyCollection<IPositionwert> IPositionwert.Positionen => Positionen.OfType<IPositionwert>().ToList().AsReadOnly();

        /// <inheritdoc cref="IPositionwert.Konten" />
        List<IPositionkontenwert> IPositionwert.Konten => Konten.OfType<IPositionkontenwert>().ToList();

        /// <inheritdoc cref="IPositionwert.Parent" />
        IPositionwert? IPositionwert.Parent => Parent;

        /// <inheritdoc cref="IPositionwert.PositionNumerierung" />
        GliederungNumerierung IPositionwert.PositionNumerierung => XbrlPosition?.Positionen?.FirstOrDefault(x => x.CurrentDaten?.Numerierung != GliederungNumerierung.None)?.CurrentDaten?.Numerierung ?? GliederungNumerierung.None;

        /// <inheritdoc cref="IPositionwert.PositionTyp" />
        GliederungPositionstyp IPositionwert.PositionTyp
        {
            get
            {
                // Without an XBRL position the type is None, and no XBRL key comparison is made.
                if (XbrlPosition == null)
                {
                    return GliederungPositionstyp.None;
                }

                // In the HGB view, a single HGB position supplies its own type. Otherwise the XBRL
                // element is compared with the named keys in this order, and the first match wins.
                if (IsHgbView && XbrlPosition.Positionen.Count == 1)
                {
                    return XbrlPosition.Positionen[0].CurrentDaten.Positionstyp;
                }
                else if (XbrlPosition.Xbrl.NamesList.GetXbrlKeyFiscal(XbrlKeyFiscal.Bilanz_Eigenkapital, XbrlPosition.Xbrl.CategoryType) == XbrlPosition.Xbrl)
                {
                    return GliederungPositionstyp.BilanzEigenkapital;
                }
                else if (XbrlPosition.Xbrl.NamesList.GetXbrlKeyFiscal(XbrlKeyFiscal.Bilanz_Fremdkapital, XbrlPosition.Xbrl.CategoryType) == XbrlPosition.Xbrl)
                {
                    return GliederungPositionstyp.BilanzFremdkapital;
                }
                else if (XbrlPosition.Xbrl.NamesList.IsBeginnAktiva(XbrlPosition.Xbrl))
                {
                    return GliederungPositionstyp.BeginnAktiva;
                }
                else if (XbrlPosition.Xbrl.NamesList.IsBeginnPassiva(XbrlPosition.Xbrl))
                {
                    return GliederungPositionstyp.BeginnPassiva;
                }
                else if (XbrlPosition.Xbrl.NamesList.GetXbrlKeyFiscal(XbrlKeyFiscal.Bilanz_DavonEinlagenZurueckgefordert, XbrlPosition.Xbrl.CategoryType) == XbrlPosition.Xbrl)
                {
                    return GliederungPositionstyp.BilanzPassivaDavonEinlagenZurueckgefordert;
                }
                else if (XbrlPosition.Xbrl.NamesList.GetXbrlKeyFiscal(XbrlKeyFiscal.Bilanz_DavonKommanditkapitalAfsL, XbrlPosition.Xbrl.CategoryType) == XbrlPosition.Xbrl)
                {
                    return GliederungPositionstyp.BilanzPassivaDavonKommanditkapitalAfsL;
                }
                else if (XbrlPosition.Xbrl.NamesList.GetXbrlKeyFiscal(XbrlKeyFiscal.GuV_KosteMaterialaufwand, XbrlPosition.Xbrl.CategoryType) == XbrlPosition.Xbrl)
                {
                    return GliederungPositionstyp.GuVMaterialaufwandWareneinsatz;
                }
                else if (XbrlPosition.Xbrl.NamesList.GetXbrlKeyFiscal(XbrlKeyFiscal.GuV_KosteUmsatzaufwand, XbrlPosition.Xbrl.CategoryType) == XbrlPosition.Xbrl)
                {
                    return GliederungPositionstyp.GuVUmsatzaufwandErloese;
                }
                else if (XbrlPosition.Xbrl.NamesList.IsBeginnBetrieblichAufwand(XbrlPosition.Xbrl))
                {
                    return GliederungPositionstyp.BeginnAufwand;
                }
                else if (XbrlPosition.Xbrl.NamesList.IsBeginnBetrieblichErtrag(XbrlPosition.Xbrl))
                {
                    return GliederungPositionstyp.BeginnErtrag;
                }
                else if (XbrlPosition.Xbrl.NamesList.IsBeginnSteuerlichKuerzungen(XbrlPosition.Xbrl))
                {
                    return GliederungPositionstyp.BeginnSteuerlGewinnKorrektur;
                }
                else if (XbrlPosition.Xbrl.NamesList.IsBeginnSteuerlichZurechnungen(XbrlPosition.Xbrl))
                {
                    return GliederungPositionstyp.BeginnSteuerlGewinnHinzurechnung;
                }
                else if (XbrlPosition.Xbrl.NamesList.IsBeginnErgaenzendeAngaben(XbrlPosition.Xbrl))
                {
                    return GliederungPositionstyp.BeginnErgaenzendeAngaben;
                }
                else if (XbrlPosition.Xbrl.NamesList.IsKreditwuerdigkeitspruefung(XbrlPosition.Xbrl))
                {
                    return GliederungPositionstyp.BeginnKreditwuerdigkeitspruefung;
                }
                else
                {
                    // None of the named keys or ranges matched this XBRL element.
                    return GliederungPositionstyp.None;
                }
            }
        }


        /// <inheritdoc cref="IPositionwert.Kapitalfehlbetrag" />
        IKapitalfehlbetrag? IPositionwert.Kapitalfehlbetrag => Kapitalfehlbetrag;

        /// <inheritdoc cref="IPositionwert.IsPositionBilRUG" />
        bool IPositionwert.IsPositionBilRUG => XbrlPosition?.ParentList?.Gliederung?.IsBilRUG ?? false;

        /// <inheritdoc cref="IPositionwert.IsPositionSummenzeile" />
        bool IPositionwert.IsPositionSummenzeile => Gliederung.IsPositionstypSummenzeile(((IPositionwert)this).PositionTyp);

        /// <inheritdoc cref="IPositionwert.PositionDavonPosition" />
        GliederungJahresansicht IPositionwert.PositionDavonPosition => XbrlPosition?.Positionen?.FirstOrDefault(x => x.CurrentDaten?.DavonPosition != GliederungJahresansicht.None)?.CurrentDaten?.DavonPosition ?? GliederungJahresansicht.None;

        /// <inheritdoc cref="IPositionwert.FontStyle" />
        System.Drawing.FontStyle IPositionwert.FontStyle => XbrlPosition?.Positionen?.FirstOrDefault()?.CurrentDaten?.FontStyle ?? System.Drawing.FontStyle.Regular;


        #endregion IPositionwert


    }

    /// <summary>Stellt einen Wert einer nur aus einer HGB-Position bestehenden Position dar.</summary>
    public sealed class XbrlPositionwertSimpleHgb : XbrlPositionwert, IPositionwert, IWertBase
    {

        /// <summary>Die HGB-Position.</summary>
        private readonly GliederungPosition hgbPos;


        /// <summary>Erstellt einen Wert einer nur aus einer HGB-Position bestehenden Position..</summary>
        /// <param name="gliederungswerte">Enthält die Gliederungswerte.</param>
        /// <param name="werte">Die Werte.</param>
        /// <param name="fromVerbund">Die Werte werden vom Verbund übertragen.</param>
        /// <param name="gliederungstext">Der Text der Position.</param>
        /// <param name="visible">Die Sichtbarkeit.</param>
        /// <param name="isVisibleWhen">Gibt die Bedingung für die Sichtbarkeit an.</param>
        /// <param name="xbrlSection">Die XBRL-Section.</param>
        /// <param name="hgbPos">Die HGB-Position.</param>
        internal XbrlPositionwertSimpleHgb(
            Gliederungswerte gliederungswerte,
            Dictionary<CalcZeitraum, decimal?> werte,
            bool fromVerbund,
            string gliederungstext,
            bool? visible,
            Dictionary<CalcZeitraum, bool?> isVisibleWhen,
            XBRLSections? xbrlSection,
            GliederungPosition hgbPos)
            : base(gliederungswerte, null, werte, fromVerbund, gliederungstext, visible, null, isVisibleWhen, false, true)
        {
            // The XbrlSection override only has a getter, so its value is set here once. hgbPos
            // may be null; every member below checks it with a null-conditional.
            this.XbrlSection = xbrlSection;
            this.hgbPos = hgbPos;
        }


        #region IWertBase

        /// <inheritdoc cref="IWertBase.HasPosition" />
        bool IWertBase.HasPosition
        {
            // True only when an HGB position was passed to the constructor.
            get { return hgbPos != null; }
        }

        /// <inheritdoc/>
        public override XBRLSections? XbrlSection { get; }

        /// <inheritdoc />
        public override bool CanDisplayValue
        {
            get
            {
                // Replaces the WerteListe lookup of the base with the HGB position's own flag, and
                // false without one.
                return hgbPos?.CanDisplayValue ?? false;
            }
        }


        #endregion IWertBase

        /// <inheritdoc />
        public override bool NumerierungAnzeigen => hgbPos?.CurrentDaten?.NumerierungAnzeigen ?? false;

        /// <inheritdoc />
        public override decimal? GetWertEx(CalcZeitraum zr)
        {
            // Never returns a value, whatever CanDisplayValue, the accounts or the children say.
            return null;
        }

        #region IPositionwert

        /// <inheritdoc cref="IPositionwert.Bereich" />
        GliederungBereich? IPositionwert.Bereich => hgbPos?.Bereich;

        /// <inheritdoc cref="IPositionwert.PositionNumerierung" />
        GliederungNumerierung IPositionwert.PositionNumerierung => hgbPos?.CurrentDaten?.Numerierung ?? GliederungNumerierung.None;

        /// <inheritdoc cref="IPositionwert.PositionTyp" />
        GliederungPositionstyp IPositionwert.PositionTyp => hgbPos?.CurrentDaten?.Positionstyp ?? GliederungPositionstyp.None;

        /// <inheritdoc cref="IPositionwert.IsPositionBilRUG" />
        bool IPositionwert.IsPositionBilRUG => hgbPos?.Gliederung?.IsBilRUG ?? false;

        /// <inheritdoc cref="IPositionwert.IsPositionSummenzeile" />
        bool IPositionwert.IsPositionSummenzeile => Gliederung.IsPositionstypSummenzeile(((IPositionwert)this).PositionTyp);


        /// <inheritdoc cref="IPositionwert.PositionDavonPosition" />
        GliederungJahresansicht IPositionwert.PositionDavonPosition => hgbPos?.CurrentDaten?.DavonPosition ?? GliederungJahresansicht.None;

        /// <inheritdoc cref="IPositionwert.FontStyle" />
        System.Drawing.FontStyle IPositionwert.FontStyle => hgbPos?.CurrentDaten?.FontStyle ?? System.Drawing.FontStyle.Regular;


        #endregion IPositionwert


    }

    /// <summary>Stellt einen Wert eines Kontos dar.</summary>
    public sealed partial class Positionkontenwert : WertBase, IPositionkontenwert
    {
        /// <summary>Das Konto des Wertes.</summary>
        private Konto konto;


        /// <summary>Gets the asset values of the account.</summary>
        private readonly List<KontenWgWert> wirtschaftsgueter = new();

        /// <summary>Gets the personal account values of the account.</summary>
        private readonly List<KontenPersKontoWert> personenkonten = new();

        /// <summary>Gets a value indicating whether the assets are IAB.</summary>
        private bool? isIAB;

        /// <summary>Gets a dictionary containing the IAB of the previous year.</summary>
        private readonly Dictionary<int, bool> isIABLetztesJahr = new();

        /// <summary>Gets the cached WG sums.</summary>
        private readonly Dictionary<CalcZeitraumKey, decimal> summeWgs = new();


    }


}

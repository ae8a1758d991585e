/*
 * Decides which PosKtoWg rows a BindingListView shows by implementing its ICustomFilter: the view
 * calls Include for each row and shows the row only when Include returns true. Both constructors
 * store all criteria in private fields, and nothing else writes them, so changing a criterion
 * means building a new filter. When the longer constructor receives a fibuBuchung and the row is
 * not flagged IsEinkommensteuer, Include hands the decision to IncludeAusBuchung, which matches
 * the row against that posting's kind, accounts and date and the wgId, position and konto fields.
 * Otherwise Include applies the stammMandant mode, the two only-flags and filterArt. Most
 * accepting paths end in CheckSuche for the free-text search, and CheckRbwQuellWg adds a
 * book-value test on the source side of Umbuchung postings.
 */
using System;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using Vallalia.Widgets;

namespace Vallalia.Anlag.Lib
{
    public class WgFilter : BindingListView<PosKtoWg>.ICustomFilter
    {
        /// <summary>
        /// Free-text search term that CheckSuche uses. A null or empty value turns the search off,
        /// so every row reaching CheckSuche passes.
        /// </summary>
        private string suche = string.Empty;
        /// <summary>
        /// Selects the case in the switch at the end of Include. IncludeAusBuchung only looks at
        /// the NurNichtIAB value, to hide temporary goods.
        /// </summary>
        private WgAnzeigeFilterEnum filterArt;
        /// <summary>
        /// Id of the good a booked or correction posting belongs to. IncludeAusBuchung matches rows
        /// by this id only when it is greater than 0, so the default 0 turns that branch off.
        /// </summary>
        private long wgId = 0;
        /// <summary>
        /// When set, IncludeAusBuchung rejects every row whose stored position has a different Id.
        /// When null, the posting rules without a position apply instead.
        /// </summary>
        private AfaWgPosition position = null;
        /// <summary>
        /// Account that posting-driven rows must sit on. It is compared with the row's account by
        /// Kontonummer only, not by reference.
        /// </summary>
        private AfaWgKonto konto = null;
        /// <summary>
        /// Posting that drives IncludeAusBuchung. It stays null when the short constructor is used.
        /// </summary>
        private AfaAccessFibuBuchung fibuBuchung = null;
        /// <summary>
        /// Derived from fibuBuchung in the longer constructor and never set anywhere else.
        /// IncludeAusBuchung reads fibuBuchung without null checks and relies on Include calling it
        /// only while this flag is true.
        /// </summary>
        private bool quelleBuchung = false;
        /// <summary>
        /// In posting mode this makes several branches accept only rows with neither a good nor an
        /// account, which are the plain position rows.
        /// </summary>
        private bool kontoModus = false;
        /// <summary>
        /// Compared for equality with each good's IsFreigestellt, not used as an extra condition.
        /// False therefore hides freigestellte goods, and true shows only them.
        /// </summary>
        private bool onlyFreigestellte = false;
        /// <summary>
        /// Compared for equality with IsVollstaendigRgmIab in the same way. Include compares it
        /// only for temporary goods, while IncludeAusBuchung compares it for every good.
        /// </summary>
        private bool onlyRgmIab = false;
        /// <summary>
        /// Include reads IsEStModus, EStAnlage and AktuellerAfaZeitraum from this without a null
        /// check whenever the posting path is not taken, so it must be set for those rows.
        /// </summary>
        private AfaMandant stammMandant;
        /// <summary>
        /// In ESt mode this widens the choice of EStGBereich rows from the one matching
        /// MandCockpitPositionGuid to any Bereich. It also shows rows that have no Bereich at all.
        /// </summary>
        private bool hotlineMode = false;
        /// <summary>
        /// When false, the non-ESt path hides goods whose full disposal lies before the start of
        /// the current AfA period.
        /// </summary>
        private bool showAbgaengeAusVorjahren = false;
        /// <summary>
        /// When false, the non-ESt path hides goods whose GWG pool is reported as fully written off
        /// in either book.
        /// </summary>
        private bool showAbgeschriebeneGwgPools = false;

        /// <summary>
        /// Leaves fibuBuchung null, so quelleBuchung stays false and Include always uses the
        /// mandant and filterArt rules. The posting-only fields keep their defaults: wgId 0, and
        /// position and konto null.
        /// </summary>
        public WgFilter(string suche, WgAnzeigeFilterEnum filterArt, bool onlyFreigestellte, bool onlyRgmIab,
            AfaMandant stammMandant, bool hotlineMode, bool showAbgaengeAusVorjahren, bool showabgeschriebeneGwgPools)
        {
            this.suche = suche;
            this.filterArt = filterArt;
            this.onlyFreigestellte = onlyFreigestellte;
            this.stammMandant = stammMandant;
            this.hotlineMode = hotlineMode;
            this.onlyRgmIab = onlyRgmIab;
            this.showAbgaengeAusVorjahren = showAbgaengeAusVorjahren;
            this.showAbgeschriebeneGwgPools = showabgeschriebeneGwgPools;
        }

        /// <summary>
        /// Chains to the short constructor first so the shared criteria are stored, then adds the
        /// posting context. Passing a null fibuBuchung gives the same behaviour as the short
        /// constructor, apart from the stored wgId, position, konto and kontoModus, which only
        /// IncludeAusBuchung reads.
        /// </summary>
        public WgFilter(string suche, WgAnzeigeFilterEnum filterArt, 
            AfaWgPosition position, AfaWgKonto konto, long wgId, AfaAccessFibuBuchung fibuBuchung,
            bool kontoModus, bool onlyFreigestellte, bool onlyRgmIab, AfaMandant stammMandant, bool hotlineMode,
            bool showAbgaengeAusVorjahren, bool showabgeschriebeneGwgPools)
            : this(suche, filterArt, onlyFreigestellte, onlyRgmIab, stammMandant, hotlineMode, 
            showAbgaengeAusVorjahren, showabgeschriebeneGwgPools)
        {
            this.wgId = wgId;
            this.position = position;
            this.konto = konto;
            this.fibuBuchung = fibuBuchung;
            // The flag comes from the posting's presence, so a later change to the fibuBuchung
            // field could not switch modes. Nothing changes that field after construction.
            this.quelleBuchung = (fibuBuchung != null);
            this.kontoModus = kontoModus;
        }

        /// <summary>
        /// Returns the visibility of one row. Income-tax rows never take the posting path. In ESt
        /// mode every branch returns before the common section, which only non-ESt rows reach.
        /// There, account and position rows are handled by filterArt Kein, and rows with a good by
        /// the filterArt switch.
        /// </summary>
        public bool Include(PosKtoWg item)
        {
            // An income-tax row skips the posting path even when a posting was given. It then goes
            // through the mandant-mode rules below, where non-ESt mode rejects it right away.
            if (quelleBuchung && !item.IsEinkommensteuer)
            {
                return IncludeAusBuchung(item);
            }
            else
            {
                // Non-ESt mode: income-tax rows are hidden. Other rows that hold a good must pass
                // the flag, disposal and pool checks, and then every surviving row falls through
                // to the common section at the end.
                if (!stammMandant.IsEStModus)
                {
                    if (item.IsEinkommensteuer)
                    {
                        return false;
                    }
                    else
                    {
                        // Rows without a good, such as bare account or position rows, skip these
                        // per-good checks entirely.
                        if (item.Wirtschaftsgut != null)
                        {
                            if (item.Wirtschaftsgut.IsFreigestellt != onlyFreigestellte)
                            {
                                return false;
                            }

                            // Only temporary goods are tested against onlyRgmIab. A non-temporary
                            // good passes this step whatever the flag is.
                            if (item.Wirtschaftsgut.IsTemporaeresWg)
                            {
                                if (item.Wirtschaftsgut.IsVollstaendigRgmIab != onlyRgmIab)
                                {
                                    return false;
                                }
                            }
                            
                            if (!showAbgaengeAusVorjahren)
                            {
                                // Hides a good whose full disposal lies before the first day of
                                // the current AfA period. A disposal inside the period keeps the
                                // good visible.
                                if (item.Wirtschaftsgut.CheckIsVollabgangVorDatum(stammMandant.AktuellerAfaZeitraum.Beginn))
                                {
                                    return false;
                                }
                            }

                            if (!showAbgeschriebeneGwgPools)
                            {
                                // Pool status is computed for the Handelsbilanz and for the
                                // Steuerbilanz over the same current period. The check below hides
                                // the good if either one reports PoolAbgeschrieben.
                                var hbStatus = item.Wirtschaftsgut.CheckIsPoolAktiv(BetrachtungBilanz.Handelsbilanz,
                                    stammMandant.AktuellerAfaZeitraum.Beginn,
                                    stammMandant.AktuellerAfaZeitraum.Ende);
                                var sbStatus = item.Wirtschaftsgut.CheckIsPoolAktiv(BetrachtungBilanz.Steuerbilanz,
                                    stammMandant.AktuellerAfaZeitraum.Beginn,
                                    stammMandant.AktuellerAfaZeitraum.Ende);

                                if (hbStatus == GwgPoolStatus.PoolAbgeschrieben ||
                                    sbStatus == GwgPoolStatus.PoolAbgeschrieben)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // ESt mode: every branch from here returns, so the common search and filterArt
                    // section below never runs for these rows. Rows accepted here with a literal
                    // true are not filtered by the search text.
                    if (stammMandant.EStAnlage == Anlagen.AnlageNSpfl)
                    {
                        // The Anlage N position row itself, which has no EStGBereich, is shown
                        // only if it has Bereiche and one of them belongs to the
                        // Steuerpflichtiger. Any row whose Bereich belongs to the
                        // Steuerpflichtiger is shown as well.
                        if (item.Position != null && item.Position.PosGuid == AfaPositionenManager.AnlageNGuid &&
                            item.Position.CountBereiche > 0 && item.EStGBereich == null &&
                            item.Position.FindEstBereich(AfaPositionenManager.Steuerpflichtiger) != null)
                        {
                            return true;
                        }
                        else if (item.EStGBereich != null &&
                            item.EStGBereich.EStPosGuid == AfaPositionenManager.Steuerpflichtiger)
                        {
                            return true;
                        }

                        return false;
                    }
                    else if (stammMandant.EStAnlage == Anlagen.AnlageNEp)
                    {
                        // The same two rules as the branch above, with the Ehepartner in place of
                        // the Steuerpflichtiger.
                        if (item.Position != null && item.Position.PosGuid == AfaPositionenManager.AnlageNGuid &&
                            item.Position.CountBereiche > 0 && item.EStGBereich == null &&
                            item.Position.FindEstBereich(AfaPositionenManager.Ehepartner) != null)
                        {
                            return true;
                        }
                        else if (item.EStGBereich != null &&
                            item.EStGBereich.EStPosGuid == AfaPositionenManager.Ehepartner)
                        {
                            return true;
                        }

                        return false;
                    }
                    else
                    {
                        // Every other EStAnlage value always shows the Anlage V position row that
                        // has no Bereich, before the Bereich rules below apply.
                        if (item.Position != null && item.Position.PosGuid == AfaPositionenManager.AnlageVVGuid &&
                            item.EStGBereich == null)
                        {
                            return true;
                        }

                        // Outside hotline mode, only rows whose Bereich matches the mandant's
                        // MandCockpitPositionGuid are considered. Hotline mode accepts the same
                        // kinds of rows under any Bereich.
                        if (!hotlineMode)
                        {
                            if (item.EStGBereich != null &&
                                item.EStGBereich.EStPosGuid == stammMandant.MandCockpitPositionGuid)
                            {
                                // A Bereich row is shown when the Bereich holds no goods. When it
                                // holds goods, the Bereich row itself, which has no good, is still
                                // shown.
                                if (item.EStGBereich.CountWirtschaftsgueter == 0)
                                {
                                    return true;
                                }
                                else
                                {
                                    if (item.Wirtschaftsgut == null)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        // The year splits the rules. With a Veranlagungsjahr of
                                        // 2011 or later, AnlageVV shows immovable goods and goods
                                        // of unknown Beweglichkeit, while AnlageVVBeweglich shows
                                        // movable goods. Up to 2010, AnlageVV shows goods of any
                                        // Beweglichkeit, and AnlageVVBeweglich shows none, because
                                        // only the AnlageVVErhoeht check below still applies.
                                        if (stammMandant.AktuellerAfaZeitraum.Veranlagungsjahr > 2010)
                                        {
                                            if (stammMandant.EStAnlage == Anlagen.AnlageVV 
                                                && (
                                                    item.Wirtschaftsgut.WgBeweglichkeit == AfaWgBeweglichkeit.unbeweglich 
                                                    || item.Wirtschaftsgut.WgBeweglichkeit == AfaWgBeweglichkeit.Unbekannt
                                                    )
                                                )
                                            {
                                                // Requires a current Steuerbilanz AfA art without
                                                // ErhoehteAfa. Goods with no such art set are not
                                                // accepted through this branch.
                                                if (item.Wirtschaftsgut.AktuelleAfaArtSb != null && !item.Wirtschaftsgut.AktuelleAfaArtSb.ErhoehteAfa)
                                                {
                                                    return CheckSuche(item);
                                                }
                                            }

                                            if (stammMandant.EStAnlage == Anlagen.AnlageVVBeweglich 
                                                && item.Wirtschaftsgut.WgBeweglichkeit == AfaWgBeweglichkeit.beweglich)
                                            {
                                                if (item.Wirtschaftsgut.AktuelleAfaArtSb != null && !item.Wirtschaftsgut.AktuelleAfaArtSb.ErhoehteAfa)
                                                {
                                                    return CheckSuche(item);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (stammMandant.EStAnlage == Anlagen.AnlageVV)
                                            {
                                                if (item.Wirtschaftsgut.AktuelleAfaArtSb != null && !item.Wirtschaftsgut.AktuelleAfaArtSb.ErhoehteAfa)
                                                {
                                                    return CheckSuche(item);
                                                }
                                            }
                                        }

                                        // AnlageVVErhoeht ignores both the year and the
                                        // Beweglichkeit. It shows exactly the goods whose current
                                        // Steuerbilanz AfA art uses ErhoehteAfa.
                                        if (stammMandant.EStAnlage == Anlagen.AnlageVVErhoeht)
                                        {
                                            if (item.Wirtschaftsgut.AktuelleAfaArtSb != null && item.Wirtschaftsgut.AktuelleAfaArtSb.ErhoehteAfa)
                                            {
                                                return CheckSuche(item);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Hotline mode applies the same goods rules to rows of any Bereich.
                            // Under AnlageVV in years after 2010, only goods marked unbeweglich
                            // are accepted here, not goods of unknown Beweglichkeit.
                            if (item.EStGBereich != null)
                            {
                                if (item.EStGBereich.CountWirtschaftsgueter == 0)
                                {
                                    return true;
                                }
                                else
                                {
                                    if (item.Wirtschaftsgut == null)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        if (stammMandant.AktuellerAfaZeitraum.Veranlagungsjahr > 2010)
                                        {
                                            if (stammMandant.EStAnlage == Anlagen.AnlageVV 
                                                && item.Wirtschaftsgut.WgBeweglichkeit == AfaWgBeweglichkeit.unbeweglich)
                                            {
                                                if (item.Wirtschaftsgut.AktuelleAfaArtSb != null && !item.Wirtschaftsgut.AktuelleAfaArtSb.ErhoehteAfa)
                                                {
                                                    return CheckSuche(item);
                                                }
                                            }

                                            if (stammMandant.EStAnlage == Anlagen.AnlageVVBeweglich 
                                                && item.Wirtschaftsgut.WgBeweglichkeit == AfaWgBeweglichkeit.beweglich)
                                            {
                                                if (item.Wirtschaftsgut.AktuelleAfaArtSb != null && !item.Wirtschaftsgut.AktuelleAfaArtSb.ErhoehteAfa)
                                                {
                                                    return CheckSuche(item);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (stammMandant.EStAnlage == Anlagen.AnlageVV)
                                            {
                                                if (item.Wirtschaftsgut.AktuelleAfaArtSb != null && !item.Wirtschaftsgut.AktuelleAfaArtSb.ErhoehteAfa)
                                                {
                                                    return CheckSuche(item);
                                                }
                                            }
                                        }

                                        if (stammMandant.EStAnlage == Anlagen.AnlageVVErhoeht)
                                        {
                                            if (item.Wirtschaftsgut.AktuelleAfaArtSb != null && item.Wirtschaftsgut.AktuelleAfaArtSb.ErhoehteAfa)
                                            {
                                                return CheckSuche(item);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // In hotline mode a row without a Bereich is shown, provided the
                                // Anlage V position check above did not already accept it.
                                return true;
                            }
                        }

                        // Any ESt-mode row that no rule above accepted is hidden.
                        return false;
                    }
                }

                // Reached only in non-ESt mode. With filterArt Kein and neither only-flag set,
                // every row with an account or a position is decided by the search alone, whether
                // or not it holds a good. A row with neither an account, a position nor a good is
                // hidden.
                if (!onlyFreigestellte && !onlyRgmIab)
                {
                    if (filterArt == WgAnzeigeFilterEnum.Kein)
                    {
                        if (item.Konto != null)
                        {
                            return CheckSuche(item);
                        }
                        else if (item.Position != null)
                        {
                            return CheckSuche(item);
                        }
                    }
                }

                // In any other case only rows holding a good can be shown. Account and position
                // rows without a good reach the final return false.
                if (item.Wirtschaftsgut != null)
                {
                    switch (filterArt)
                    {
                        case WgAnzeigeFilterEnum.Kein:
                            return CheckSuche(item);
                        case WgAnzeigeFilterEnum.NurIAB:
                            // NurIAB accepts goods with either the IAB flag or IsWgXiab.
                            // NurNichtIAB below requires both to be false.
                            return (item.Wirtschaftsgut.IAB || item.Wirtschaftsgut.IsWgXiab) && CheckSuche(item);
                        case WgAnzeigeFilterEnum.NurNichtIAB:
                            return !item.Wirtschaftsgut.IAB && !item.Wirtschaftsgut.IsWgXiab && CheckSuche(item);
                        case WgAnzeigeFilterEnum.Gleiche:
                            return item.Wirtschaftsgut.SgGleichHb && CheckSuche(item);
                        case WgAnzeigeFilterEnum.Ungleiche:
                            // Ungleiche also excludes temporary goods, so a temporary good never
                            // appears under this filter even when its two books differ.
                            return !item.Wirtschaftsgut.SgGleichHb && !item.Wirtschaftsgut.IsTemporaeresWg && CheckSuche(item);
                        case WgAnzeigeFilterEnum.TemporaerIAB:
                            // TemporaerIAB shows only temporary goods whose IAB year has not
                            // expired, measured against the calendar year in which the current AfA
                            // period starts.
                            if (item.Wirtschaftsgut.IsTemporaeresWg)
                            {
                                if (item.Wirtschaftsgut.GetIstIabJahrAbgelaufen(stammMandant.AktuellerAfaZeitraum.Beginn.Year))
                                {
                                    return false;
                                }
                                return CheckSuche(item);
                            }
                            return false;
                        case WgAnzeigeFilterEnum.Neuzugaenge:
                            // Neuzugaenge uses the good's own StammMandant, not the filter's. It
                            // prefers the current Wirtschaftsjahr and falls back to the current
                            // AfA period when no Wirtschaftsjahr is set. It counts a Steuerbilanz
                            // Zugang of movable goods only, and the search text is not applied
                            // here.
                            if (item.Wirtschaftsgut.StammMandant.AktuellesWirtschaftsjahr == null)
                            {
                                return item.Wirtschaftsgut.IsZugang(item.Wirtschaftsgut.StammMandant.AktuellerAfaZeitraum.Beginn, item.Wirtschaftsgut.StammMandant.AktuellerAfaZeitraum.Ende, BetrachtungBilanz.Steuerbilanz) && item.Wirtschaftsgut.WgBeweglichkeit == AfaWgBeweglichkeit.beweglich;
                            }
                            return item.Wirtschaftsgut.IsZugang(item.Wirtschaftsgut.StammMandant.AktuellesWirtschaftsjahr.Beginn, item.Wirtschaftsgut.StammMandant.AktuellesWirtschaftsjahr.Ende, BetrachtungBilanz.Steuerbilanz) && item.Wirtschaftsgut.WgBeweglichkeit == AfaWgBeweglichkeit.beweglich;
                        case WgAnzeigeFilterEnum.AnlageG:
                            // The Anlage cases each require the good to be IsEinkommensteuer and
                            // the row's position GUID to match that Anlage. They read
                            // item.Position without a null check.
                            return item.Wirtschaftsgut.IsEinkommensteuer && item.Position.PosGuid == AfaPositionenManager.AnlageG && CheckSuche(item);
                        case WgAnzeigeFilterEnum.AnlageL:
                            return item.Wirtschaftsgut.IsEinkommensteuer && item.Position.PosGuid == AfaPositionenManager.AnlageL && CheckSuche(item);
                        case WgAnzeigeFilterEnum.AnlageN:
                            return item.Wirtschaftsgut.IsEinkommensteuer && item.Position.PosGuid == AfaPositionenManager.AnlageNGuid && CheckSuche(item);
                        case WgAnzeigeFilterEnum.AnlageV:
                            return item.Wirtschaftsgut.IsEinkommensteuer && item.Position.PosGuid == AfaPositionenManager.AnlageVVGuid && CheckSuche(item);
                        case WgAnzeigeFilterEnum.AnlageS:
                            return item.Wirtschaftsgut.IsEinkommensteuer && item.Position.PosGuid == AfaPositionenManager.AnlageS && CheckSuche(item);
                        // filterArt values without a case of their own fall through to the final
                        // return false.
                        default:
                            break;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Posting-driven filter, called only while fibuBuchung is set. It runs in stages:
        /// rejection checks on the good, then a block for booked or correction postings with a
        /// wgId, then Leistungs-AfA, and finally separate rules for Umbuchung postings and for all
        /// other kinds. Several accepting paths return true without applying CheckSuche.
        /// </summary>
        private bool IncludeAusBuchung(PosKtoWg item)
        {
            bool retval = false;

            // Rows under an income-tax position are never matched to a posting.
            if (item.Position != null)
            {
                if (item.Position.IsEinkommensteuer)
                {
                    return false;
                }
            }

            if (item.Wirtschaftsgut != null)
            {
                // For a temporary takeover posting with a positive WgNummer, only the good with
                // that Nummer passes. A number of 0 or less removes this restriction.
                if (fibuBuchung.IsTempAusUebernahme)
                {
                    if (fibuBuchung.AusUebernahmeWgNummer > 0)
                    {
                        if (item.Wirtschaftsgut.Nummer != fibuBuchung.AusUebernahmeWgNummer)
                        {
                            return false;
                        }
                    }
                }

                // These flag checks are equality checks, as in Include. Here onlyRgmIab is
                // compared for every good, not only for temporary ones.
                if (item.Wirtschaftsgut.IsFreigestellt != onlyFreigestellte)
                {
                    return false;
                }

                if (item.Wirtschaftsgut.IsVollstaendigRgmIab != onlyRgmIab)
                {
                    return false;
                }

                // Disposal is measured against the posting's date, not the period start that
                // Include uses.
                if (item.Wirtschaftsgut.CheckIsVollabgangVorDatum(fibuBuchung.Datum))
                {
                    return false;
                }

                // For a Zugang or Einlagen posting on a GWG pool in an IsBilmog period, a
                // non-temporary good with no Handelsbilanz bookings is decided here and now. It is
                // accepted only under GwgPoolBerechnungsMethode Methode1, with no search. Goods
                // that already have Handelsbilanz bookings continue below.
                if (fibuBuchung.BuchungsArt == Buchungsarten.AnlagenZugang
                                   || fibuBuchung.BuchungsArt == Buchungsarten.Einlagen)
                {
                    if (stammMandant.AktuellerAfaZeitraum.IsBilmog && fibuBuchung.IsGwgPool)
                    {
                        if (item.Wirtschaftsgut.BuchungHbCollection.Count == 0
                            && !item.Wirtschaftsgut.IsTemporaeresWg)
                        {
                            if (item.Wirtschaftsgut.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }

                // A pool Abgang posting decides goods without Steuerbilanz bookings at once: they
                // are shown exactly when IsParent, with no search.
                if (fibuBuchung.IsGwgPool && fibuBuchung.BuchungsArt == Buchungsarten.Abgang)
                {
                    if (item.Wirtschaftsgut.BuchungSbCollection.Count == 0)
                    {
                        return item.Wirtschaftsgut.IsParent;
                    }
                }

                // NurNichtIAB is the only filterArt value this method applies. It hides temporary
                // goods.
                if (item.Wirtschaftsgut.IsTemporaeresWg && filterArt == WgAnzeigeFilterEnum.NurNichtIAB)
                {
                    return false;
                }

                // Unless the posting was deleted in the Fibu, goods with a full Umbuchung in
                // either book from the current period start onward are hidden. DateTime.MaxValue
                // serves as the open end.
                if (!fibuBuchung.InFibuGeloescht)
                {
                    if (item.Wirtschaftsgut.IsVollUmbuchung(stammMandant.AktuellerAfaZeitraum.Beginn, DateTime.MaxValue, BetrachtungBilanz.Handelsbilanz)
                                || item.Wirtschaftsgut.IsVollUmbuchung(stammMandant.AktuellerAfaZeitraum.Beginn, DateTime.MaxValue, BetrachtungBilanz.Steuerbilanz))
                    {
                        return false;
                    }
                }
            }

            // For a correction, a deleted posting or a posting already booked in either book, a
            // positive wgId decides the row entirely inside this block, since every path in it
            // returns. With wgId 0 the row continues to the general rules.
            if (fibuBuchung.IsKorrektur || fibuBuchung.InFibuGeloescht
                    || fibuBuchung.GebuchtHb || fibuBuchung.GebuchtSb)
            {
                if (wgId > 0)
                {

                    // An account change only ever matches Eigen or Fremd postings that allow it.
                    // Every other account-change case ends in the return false below.
                    if (fibuBuchung.AnlagenKontoWechsel)
                    {
                        if ((fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Eigen ||
                                    fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Fremd) && fibuBuchung.AllowAnlagenKontoWechsel)
                        {
                            if (kontoModus)
                            {
                                // In kontoModus, only rows with neither a good nor an account can
                                // match, and those still need the search.
                                retval = (item.Wirtschaftsgut == null && item.Konto == null);
                                if (retval)
                                {
                                    return CheckSuche(item);
                                }

                                return retval;
                            }

                            if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Eigen ||
                               fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Fremd)
                            {
                                if (item.Wirtschaftsgut != null)
                                {
                                    // A good with children matches when wgId is one of its
                                    // children. A good without children matches only when its own
                                    // Id equals wgId.
                                    if (item.Wirtschaftsgut.ChildsCount > 0)
                                    {
                                        if (item.Wirtschaftsgut.FindChildWg(wgId) != null)
                                        {
                                            return CheckSuche(item);
                                        } 
                                    }
                                    else
                                    {
                                        retval = (item.Wirtschaftsgut != null && item.Wirtschaftsgut.Id == wgId);
                                        if (retval)
                                        {
                                            return CheckSuche(item);
                                        } 
                                    } 
                                }
                            }
                        }

                        return false;
                    }
                    else
                    {
                        if (item.Position != null)
                        {
                            // On Konto-type positions, pool and Erlös postings have their own
                            // rules. A parent good matches on an Abgang when it is itself wgId,
                            // with search, or when one of its children has that Id, without
                            // search. A good without children matches only if it has a parent and
                            // its Id equals wgId.
                            if (item.Position.PositionsTyp == AfaPositionsTyp.Konto)
                            {
                                if (fibuBuchung.IsGwgPool || fibuBuchung.IsErloes)
                                {
                                    if (item.Wirtschaftsgut != null)
                                    {
                                        if (item.Wirtschaftsgut.ChildsCount > 0)
                                        {
                                            if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang
                                                && item.Wirtschaftsgut.IsParent && wgId == item.Wirtschaftsgut.Id)
                                            {
                                                return CheckSuche(item);
                                            }

                                            foreach (var wg in item.Wirtschaftsgut.Wirtschaftsgueter)
                                            {
                                                retval = (wg.Id == wgId);
                                                if (retval)
                                                {
                                                    return true;
                                                }
                                            }

                                            return false;
                                        }
                                        else
                                        {
                                            return (item.Wirtschaftsgut != null &&
                                                item.Wirtschaftsgut.ParentWgId > 0 && item.Wirtschaftsgut.Id == wgId && CheckSuche(item));
                                        }
                                    }
                                }
                            }
                        }

                        // Outside those cases, only the good whose Id equals wgId is shown.
                        // Account and position rows are hidden here.
                        if (item.Wirtschaftsgut != null && wgId == item.Wirtschaftsgut.Id)
                        {
                            // For a disposal posting, the good is hidden if it already carries an
                            // Abgang booking of any date in the book the posting belongs to. For
                            // any other BuchungHbSb value neither check applies.
                            if (fibuBuchung.IsAnlagenAbgang)
                            {
                                if (fibuBuchung.BuchungHbSb == BetrachtungBilanz.Steuerbilanz)
                                {
                                    if (item.Wirtschaftsgut.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue,
                                        AfaWgBuchungsart.Abgang, BetrachtungBilanz.Steuerbilanz))
                                    {
                                        return false;
                                    }
                                }

                                if (fibuBuchung.BuchungHbSb == BetrachtungBilanz.Handelsbilanz)
                                {
                                    if (item.Wirtschaftsgut.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue,
                                        AfaWgBuchungsart.Abgang, BetrachtungBilanz.Handelsbilanz))
                                    {
                                        return false;
                                    }
                                }
                            }

                            return CheckSuche(item);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }

            if (item.IsEinkommensteuer)
            {
                return false;
            }

            // A Leistungs-AfA posting only matches goods flagged LeistungsAfa. This also hides
            // rows without a good.
            if (fibuBuchung.IsLeistungsAfa)
            {
                if (item.Wirtschaftsgut == null
                    || !item.Wirtschaftsgut.LeistungsAfa)
                {
                    return false;
                }
            }

            // Umbuchung postings get their own rules, but only when neither only-flag is set. With
            // a flag set they fall into the else branch with the other posting kinds.
            if (!onlyFreigestellte && !onlyRgmIab && fibuBuchung.IsUmbuchung)
            {
                // Unlike the account-change branch, a failed kontoModus test here does not return.
                // The row goes on to the source and target checks.
                if (kontoModus)
                {
                    retval = (item.Wirtschaftsgut == null && item.Konto == null);
                    if (retval)
                    {
                        return CheckSuche(item);
                    }
                }

                if (fibuBuchung.UmbuchungsQuelleModus)
                {
                    // In source mode, an "H" value compares the posting's KontoNummer with the
                    // row's account, and any other value compares the GegenKontoNummer instead.
                    if (fibuBuchung.KzSollHaben == "H")
                    {
                        if (item.Konto != null && fibuBuchung.KontoNummer == item.Konto.Kontonummer)
                        {
                            if (item.Wirtschaftsgut != null)
                            {
                                // On the source side, goods that are GWG or pool GWG in either
                                // book are excluded. Other goods on the matching account are
                                // decided by their book value in CheckRbwQuellWg. A matching
                                // account row without a good leaves this branch and ends as
                                // hidden.
                                if (item.Wirtschaftsgut.CheckIsGwg(BetrachtungBilanz.Handelsbilanz) ||
                                    item.Wirtschaftsgut.CheckIsGwg(BetrachtungBilanz.Steuerbilanz) ||
                                    item.Wirtschaftsgut.CheckIsPoolGwg(BetrachtungBilanz.Handelsbilanz) ||
                                    item.Wirtschaftsgut.CheckIsPoolGwg(BetrachtungBilanz.Steuerbilanz))
                                {
                                    return false;
                                }

                                return CheckRbwQuellWg(item.Wirtschaftsgut);
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (item.Konto != null && fibuBuchung.GegenKontoNummer == item.Konto.Kontonummer)
                        {
                            if (item.Wirtschaftsgut != null)
                            {
                                // On the other side, only non-GWG goods on the matching account
                                // are shown, without search. Account rows and GWG goods leave the
                                // branch and end as hidden.
                                if (!item.Wirtschaftsgut.CheckIsGwg(BetrachtungBilanz.Handelsbilanz) &&
                                    !item.Wirtschaftsgut.CheckIsGwg(BetrachtungBilanz.Steuerbilanz) &&
                                    !item.Wirtschaftsgut.CheckIsPoolGwg(BetrachtungBilanz.Handelsbilanz) &&
                                    !item.Wirtschaftsgut.CheckIsPoolGwg(BetrachtungBilanz.Steuerbilanz))
                                {
                                    return true;
                                }
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // Outside source mode, none of these returns applies the search. Fremd pool
                    // postings match parent goods on the GegenKonto. Other Fremd postings match
                    // account rows without a good, using the same "H" switch between
                    // GegenKontoNummer and KontoNummer.
                    if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Fremd)
                    {
                        if (fibuBuchung.IsGwgPool)
                        {
                            return item.Konto != null && item.Wirtschaftsgut != null 
                                        && item.Wirtschaftsgut.IsParent && fibuBuchung.GegenKontoNummer == item.Konto.Kontonummer;
                        }
                        else
                        {
                            if (fibuBuchung.KzSollHaben == "H")
                            {
                                return item.Konto != null && item.Wirtschaftsgut == null && fibuBuchung.GegenKontoNummer == item.Konto.Kontonummer;
                            }

                            return item.Konto != null && item.Wirtschaftsgut == null && fibuBuchung.KontoNummer == item.Konto.Kontonummer;
                        }
                    }
                    else
                    {
                        // Non-Fremd postings match any row whose account fits the side selected by
                        // the "H" switch, with or without a good.
                        if (fibuBuchung.KzSollHaben == "H")
                        {
                            return item.Konto != null && fibuBuchung.GegenKontoNummer == item.Konto.Kontonummer;
                        }

                        return item.Konto != null && fibuBuchung.KontoNummer == item.Konto.Kontonummer;
                    }
                }
            }
            else
            {
                // Other posting kinds: rows with a stored position (Id greater than 0) follow the
                // position and konto rules. Rows whose position Id is 0 are handled in the else
                // branch further down.
                if (item.Position != null && item.Position.Id > 0)
                {
                    if (position != null)
                    {
                        if (item.Position.Id != position.Id)
                        {
                            return false;
                        }
                        else
                        {
                            // For Eigen, Fremd and NacheraktivierungVollAbschreiben postings, a
                            // konto must be set for anything to match. With konto null, the row
                            // leaves these branches and ends as hidden.
                            if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Eigen
                                || fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Fremd
                                || fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.NacheraktivierungVollAbschreiben)
                            {
                                if (konto != null)
                                {
                                    if (item.Konto != null)
                                    {
                                        if (fibuBuchung.IsGwgPool && item.Konto.Kontonummer == konto.Kontonummer)
                                        {
                                            if (item.Wirtschaftsgut != null)
                                            {
                                                // A pool posting on the chosen account matches
                                                // parent goods whose Anschaffungszeitraum contains
                                                // the posting date, with both ends included.
                                                return (item.Wirtschaftsgut.IsParent
                                                        && fibuBuchung.Datum >= item.Wirtschaftsgut.Anschaffungszeitraum.Beginn
                                                        && fibuBuchung.Datum <= item.Wirtschaftsgut.Anschaffungszeitraum.Ende && CheckSuche(item));
                                            }

                                            return false;
                                        }
                                        else
                                        {
                                            if (item.Konto.Kontonummer == konto.Kontonummer)
                                            {
                                                // On the chosen account without a pool, the account
                                                // row itself is searched. A good row only matches
                                                // for NacheraktivierungVollAbschreiben, through
                                                // IsMergableEinlage. Other good rows leave the
                                                // branch and end as hidden.
                                                if (item.Wirtschaftsgut == null)
                                                {
                                                    return CheckSuche(item);
                                                }
                                                else
                                                {
                                                    if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.NacheraktivierungVollAbschreiben)
                                                    {
                                                        return item.Wirtschaftsgut.IsMergableEinlage(fibuBuchung.BuchungsArt);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                return false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A row under the chosen position with no account is
                                        // decided by the search alone.
                                        return CheckSuche(item);
                                    }
                                }
                            }
                            else
                            {
                                if (konto != null)
                                {
                                    if (item.Konto != null)
                                    {
                                        if (fibuBuchung.IsGwgPool && item.Konto.Kontonummer == konto.Kontonummer)
                                        {
                                            if (item.Wirtschaftsgut != null)
                                            {
                                                // For other kinds of pool postings, a good that
                                                // already has Abgang bookings in both books is
                                                // hidden on an Abgang posting. So is any good
                                                // without an Anschaffungszeitraum.
                                                if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang
                                                        && item.Wirtschaftsgut.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue,
                                                        AfaWgBuchungsart.Abgang, BetrachtungBilanz.Handelsbilanz)
                                                        && item.Wirtschaftsgut.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue,
                                                        AfaWgBuchungsart.Abgang, BetrachtungBilanz.Steuerbilanz))
                                                {
                                                    return false;
                                                }

                                                if (item.Wirtschaftsgut.Anschaffungszeitraum != null)
                                                {
                                                    // A disposal posting accepts any remaining pool good
                                                    // on the account. Other kinds also require the
                                                    // posting date to lie in the Anschaffungszeitraum.
                                                    if (fibuBuchung.IsAnlagenAbgang)
                                                    {
                                                        return CheckSuche(item);
                                                    }

                                                    if (fibuBuchung.Datum >= item.Wirtschaftsgut.Anschaffungszeitraum.Beginn
                                                           && fibuBuchung.Datum <= item.Wirtschaftsgut.Anschaffungszeitraum.Ende)
                                                    {
                                                        // The good must have bookings in both the
                                                        // Steuerbilanz and the Handelsbilanz, or be a
                                                        // top-level good with children.
                                                        return (((!item.Wirtschaftsgut.HasParent
                                                                    && item.Wirtschaftsgut.BuchungenSbCount > 0
                                                                    && item.Wirtschaftsgut.BuchungenHbCount > 0)
                                                                || (!item.Wirtschaftsgut.HasParent
                                                                    && item.Wirtschaftsgut.ChildsCount > 0)
                                                                || (item.Wirtschaftsgut.HasParent
                                                                    && item.Wirtschaftsgut.BuchungenSbCount > 0
                                                                    && item.Wirtschaftsgut.BuchungenHbCount > 0)) && CheckSuche(item));
                                                    }
                                                }
                                                else
                                                {
                                                    return false;
                                                }
                                            }

                                            return false;
                                        }
                                        else
                                        {
                                            if (item.Konto.Kontonummer == konto.Kontonummer)
                                            {
                                                if (item.Wirtschaftsgut != null)
                                                {
                                                    // Only whole days are compared. A good acquired
                                                    // later on the same day as the posting still passes.
                                                    if (item.Wirtschaftsgut.Anschaffungsdatum.Date <= fibuBuchung.Datum.Date)
                                                    {
                                                        if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Zuschreibung)
                                                        {
                                                            // A Zuschreibung skips goods fully disposed of or
                                                            // withdrawn before the posting date in the combined
                                                            // HandelsSteueBilanz view, and skips temporary
                                                            // goods.
                                                            if (item.Wirtschaftsgut.CheckIsVollabgangOderEntnahmeVorDatum(
                                                                fibuBuchung.Datum, BetrachtungBilanz.HandelsSteueBilanz))
                                                            {
                                                                return false;
                                                            }

                                                            if (item.Wirtschaftsgut.IsTemporaeresWg)
                                                            {
                                                                return false;
                                                            }

                                                            return CheckSuche(item);
                                                        }
                                                        else if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang)
                                                        {
                                                            // An Abgang skips goods that already have Abgang
                                                            // bookings in both books, and skips temporary goods.
                                                            // && binds before ||, so a temporary good is hidden
                                                            // even without any Abgang booking.
                                                            if (item.Wirtschaftsgut.CheckHasBuchung(
                                                                DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.Abgang, BetrachtungBilanz.Handelsbilanz)
                                                                && item.Wirtschaftsgut.CheckHasBuchung(
                                                                DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.Abgang, BetrachtungBilanz.Steuerbilanz)
                                                                || item.Wirtschaftsgut.IsTemporaeresWg)
                                                            {
                                                                return false;
                                                            }
                                                            else
                                                            {
                                                                return CheckSuche(item);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Every other kind skips goods that
                                                            // IsMergableEinlage reports for the posting's
                                                            // BuchungsArt. It also skips temporary goods for the
                                                            // listed kinds, Einlage through AbgangAusgebucht.
                                                            if (item.Wirtschaftsgut.IsMergableEinlage(fibuBuchung.BuchungsArt) ||
                                                                (item.Wirtschaftsgut.IsTemporaeresWg
                                                                && (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Einlage ||
                                                                    fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Entnahme ||
                                                                    fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Zuschreibung ||
                                                                    fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Umbuchung ||
                                                                    fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Teilabgang ||
                                                                    fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.AbgangAusgebucht)))
                                                            {
                                                                return false;
                                                            }
                                                            else
                                                            {
                                                                return CheckSuche(item);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        return false;
                                                    }
                                                }

                                                // An account row without a good on the chosen
                                                // account is hidden in this branch.
                                                return false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Rows under the chosen position without an account are
                                        // decided by the search alone.
                                        return CheckSuche(item);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without a position, kontoModus again limits the result to rows with
                        // neither a good nor an account, and the answer is final either way.
                        if (kontoModus)
                        {
                            retval = (item.Wirtschaftsgut == null && item.Konto == null);
                            if (retval)
                            {
                                return CheckSuche(item);
                            }

                            return retval;
                        }

                        if (item.Wirtschaftsgut != null)
                        {
                            // Only the acquisition date is cut to the day. A posting made on the
                            // acquisition day passes, whatever its time, because its value is at
                            // least midnight of that day.
                            if (fibuBuchung.Datum >= item.Wirtschaftsgut.Anschaffungsdatum.Date)
                            {
                                if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Zuschreibung)
                                {
                                    // A Zuschreibung hides goods with an Abgang booking up to the
                                    // posting date, then hides child, parent and pool goods. A
                                    // good that passes both checks is not returned here. It falls
                                    // through to the position and account count test below.
                                    if (item.Wirtschaftsgut.CheckHasBuchung(DateTime.MinValue, fibuBuchung.Datum, AfaWgBuchungsart.Abgang))
                                    {
                                        return false;
                                    }

                                    if (item.Wirtschaftsgut.HasParent 
                                            || item.Wirtschaftsgut.ChildsCount > 0
                                            || (item.Wirtschaftsgut.AktuelleAfaArtHb != null && item.Wirtschaftsgut.AktuelleAfaArtHb.IsPoolGwg)
                                            || (item.Wirtschaftsgut.AktuelleAfaArtSb != null && item.Wirtschaftsgut.AktuelleAfaArtSb.IsPoolGwg))
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang)
                                    {
                                        // An Abgang hides child goods and goods already disposed
                                        // of in both books. All other kinds accept the good
                                        // subject to the search.
                                        if (item.Wirtschaftsgut.HasParent)
                                        {
                                            return false;
                                        }

                                        if (item.Wirtschaftsgut.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue,
                                                                AfaWgBuchungsart.Abgang, BetrachtungBilanz.Handelsbilanz) &&
                                            item.Wirtschaftsgut.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue,
                                                                AfaWgBuchungsart.Abgang, BetrachtungBilanz.Steuerbilanz))
                                        {
                                            return false;
                                        }

                                        return CheckSuche(item);
                                    }
                                    else
                                    {
                                        return CheckSuche(item);
                                    }
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }

                        // Rows that reach this line, meaning account rows and Zuschreibung goods
                        // that passed, are shown only if both the position and the account hold
                        // goods. A row without an account fails this test.
                        retval = (item.Position.CountWirtschafsgueter > 0 && item.Konto != null && item.Konto.CountWirtschaftsgueter > 0);
                        if (retval)
                        {
                            return CheckSuche(item);
                        }
                    }
                }
                else
                {
                    // Rows on a position with Id 0. Pool postings decide account rows at once by
                    // whether the account's Sachkonto KontoArt is Aktiv, and this applies whether
                    // or not the row holds a good.
                    if (item.Position != null && item.Position.Id == 0)
                    {
                        if (fibuBuchung.IsGwgPool && item.Konto != null)
                        {
                            return item.Konto.Sachkonto.KontoArt.Enum == KontoArtEnum.Aktiv;
                        }

                        if (fibuBuchung != null)
                        {
                            if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Eigen
                                || fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Fremd
                                || fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.NacheraktivierungVollAbschreiben)
                            {
                                return CheckSuche(item);
                            }
                        }

                        // Remaining good rows on such a position match when the good was acquired
                        // on or before the posting's day, with no search.
                        if (item.Wirtschaftsgut != null)
                        {
                            return item.Wirtschaftsgut.Anschaffungsdatum.Date <= fibuBuchung.Datum.Date;
                        }
                    }
                }
            }

            if (retval)
            {
                return CheckSuche(item);
            }

            return retval;
        }

        /// <summary>
        /// Decides whether a good may serve as the source of an Umbuchung, based on its condensed
        /// booking for the AfA period that contains the posting date. If no period contains that
        /// date, the good is accepted.
        /// </summary>
        private bool CheckRbwQuellWg(AfaWirtschaftsgut wirtschaftsgut)
        {
            AfaBerichtsBuchung buch = null;

            AfaZeitraum zeit = wirtschaftsgut.StammMandant.ZeitraumCollection.GetZeitraumByDate(fibuBuchung.Datum);
            if (zeit == null)
            {
                return true;
            }

            // For a Handelsbilanz posting, the good needs a condensed Handelsbilanz booking whose
            // BuchwertAktuell is not zero. A negative book value therefore still passes.
            if (this.fibuBuchung.BuchungHbSb == BetrachtungBilanz.Handelsbilanz)
            {
                buch = wirtschaftsgut.GetVerdichteteBuchung(zeit.Beginn, zeit.Ende, BetrachtungBilanz.Handelsbilanz);
                if (buch == null)
                {
                    return false;
                }

                if (buch.BuchwertAktuell == decimal.Zero)
                {
                    return false;
                }

                return true;
            }
            else if (this.fibuBuchung.BuchungHbSb == BetrachtungBilanz.Steuerbilanz)
            {
                // The Steuerbilanz case works the same way, using the Steuerbilanz booking.
                buch = wirtschaftsgut.GetVerdichteteBuchung(zeit.Beginn, zeit.Ende, BetrachtungBilanz.Steuerbilanz);
                if (buch == null)
                {
                    return false;
                }

                if (buch.BuchwertAktuell == decimal.Zero)
                {
                    return false;
                }

                return true;
            }
            else
            {
                // Any other BuchungHbSb value requires both books to have a condensed booking with
                // a strictly positive BuchwertAktuell. For example, a Handelsbilanz value of 100
                // with a Steuerbilanz value of 0 fails, and so does a Handelsbilanz value of -5.
                bool retval = true;

                buch = wirtschaftsgut.GetVerdichteteBuchung(zeit.Beginn, zeit.Ende, BetrachtungBilanz.Handelsbilanz);
                if (buch == null)
                {
                    retval = false;
                }

                if (!retval)
                {
                    return retval;
                }

                if (buch.BuchwertAktuell > decimal.Zero)
                {
                    retval = true;
                }
                else
                {
                    retval = false;
                }

                if (!retval)
                {
                    return retval;
                }

                buch = wirtschaftsgut.GetVerdichteteBuchung(zeit.Beginn, zeit.Ende, BetrachtungBilanz.Steuerbilanz);
                if (buch == null)
                {
                    retval = false;
                }

                if (!retval)
                {
                    return retval;
                }

                if (buch.BuchwertAktuell > decimal.Zero)
                {
                    retval = true;
                }
                else
                {
                    retval = false;
                }

                return retval;
            }
        }

        /// <summary>
        /// Applies the free-text search to one row and returns true on the first field that
        /// contains the term. An empty or null search term accepts every row.
        /// </summary>
        private bool CheckSuche(PosKtoWg item)
        {
            bool retval = false;

            if (!string.IsNullOrEmpty(this.suche))
            {
                string fltrText = string.Empty;
                // Asterisks are removed and the term is trimmed, so "*abc* " searches for "abc".
                // The match is always a plain substring, never a wildcard pattern.
                fltrText = this.suche.Replace("*", "");
                fltrText = fltrText.Trim();

                if (item.Wirtschaftsgut != null)
                {
                    // Each field is lower-cased together with the term, so the match ignores case.
                    // Numbers match as substrings of their text, so "12" finds Nummer 3120.
                    if (item.Wirtschaftsgut.Nummer.ToString().ToLower().Contains(fltrText.ToLower()))
                    {
                        retval = true;
                    }

                    if (!retval)
                    {
                        if (item.Wirtschaftsgut.Bezeichnung.ToLower().Contains(fltrText.ToLower()))
                        {
                            retval = true;
                        }
                    }

                    if (!retval)
                    {
                        if (item.Wirtschaftsgut.Suchname.ToLower().Contains(fltrText.ToLower()))
                        {
                            retval = true;
                        }
                    }
                    if (!retval)
                    {
                        if (item.Wirtschaftsgut.Seriennummer.ToLower().Contains(fltrText.ToLower()))
                        {
                            retval = true;
                        }
                    }

                    if (!retval)
                    {
                        if (item.Wirtschaftsgut.WgBemerkung.ToLower().Contains(fltrText.ToLower()))
                        {
                            retval = true;
                        }
                    }

                    if (!retval)
                    {
                        if (item.Wirtschaftsgut.StandortTxt.ToLower().Contains(fltrText.ToLower()))
                        {
                            retval = true;
                        }
                    }

                    if (!retval)
                    {
                        // The Erfassungsnummer of every Handelsbilanz booking, and then of every
                        // Steuerbilanz booking, is searched as text. The loop stops at the first
                        // hit.
                        foreach (AfaBuchung buch in item.Wirtschaftsgut.BuchungHbCollection)
                        {
                            if (buch.Erfassungsnummer.ToString().ToLower().Contains(fltrText.ToLower()))
                            {
                                retval = true;
                                break;
                            }
                        }
                    }

                    if (!retval)
                    {
                        foreach (AfaBuchungEStG buch in item.Wirtschaftsgut.BuchungSbCollection)
                        {
                            if (buch.Erfassungsnummer.ToString().ToLower().Contains(fltrText.ToLower()))
                            {
                                retval = true;
                                break;
                            }
                        }
                    }
                }

                if (!retval)
                {
                    // Account rows are matched on WgKontoBezeichnung only when the row has an
                    // account. WgKontoNummer is checked whenever it holds a value, even if no
                    // account object is attached.
                    if (item.Konto != null)
                    {
                        if (item.WgKontoBezeichnung.ToLower().Contains(fltrText.ToLower()))
                        {
                            retval = true;
                        }
                    }
                }

                if (!retval)
                {
                    if (item.WgKontoNummer.HasValue)
                    {
                        if (item.WgKontoNummer.ToString().ToLower().Contains(fltrText.ToLower()))
                        {
                            retval = true;
                        }
                    }
                }

                return retval;
            }
            else
            {
                return true;
            }
        }

        #region IFilterDescription Members

        /// <summary>
        /// Returns an empty string for every instance, so this filter gives the view no description
        /// text.
        /// </summary>
        public string Description
        {
            get { return string.Empty; }
        }

        #endregion
    }
}

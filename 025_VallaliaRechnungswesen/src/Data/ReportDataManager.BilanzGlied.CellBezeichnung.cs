/*
 * Helper methods of the balance-outline report fill table cells for outline positions, accounts
 * and personal accounts: they draw total lines, split a cell into a number column and a label
 * column, filter which entries print, work out indentation and compression numbers, and compute
 * the value shown in each column. The filters GetPrintablePositions, GetPrintableKonten and
 * GetPrintablePersonenkonten feed the counting and caching helpers. GetCalcValue turns a value and
 * a column into display text and a decimal. Results are cached per value object in positionSums,
 * asChildInfos, verdichtungTiefste and positionEbeneWidths, and once an entry is stored, every
 * later call returns it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager
    {
        /// <summary>
        /// Bilanz-Glied-Liste (§268 HGB)
        /// </summary>
        /// <exclude/>
        public sealed partial class BilanzGlied : ExtendedDataManager
        {
            #region Methoden

            /// <summary>
            /// Sets the borders and vertical alignment of a value cell. A grand total gets a top
            /// line and a double bottom line and stores the position type in Userdata. A position
            /// gets lines only when the column paired with this one through saldoVorspalte has no
            /// value for it. Capital, standard capital, supplementary, information-under and
            /// FeingliedrungsdefinitionHgb264c34 positions then get a top line aligned to the top.
            /// Formula positions get lines according to summeAusweisen. Other values stay
            /// unchanged.
            /// </summary>
            void SetCellLines(GliederungCalculator.IWertBase gw, ReportTableColumn col, ReportTableCell cell, bool isGesamtSumme, bool oberpositionSummieren)
            {
                if (isGesamtSumme)
                {
                    cell.BorderTop = 1;
                    cell.BorderBottom = 1;
                    cell.BorderBottomDoubleLine = true;

                    if (gw != null && gw.HasPosition)
                    {
                        // Userdata holds the position type, or None when no position value is
                        // found; SetCellBezeichnung later copies the outer cell's Userdata into
                        // its inner cells.
                        cell.Userdata = gw.WerteListe.FindPositionswert(gw)?.PositionTyp ?? GliederungPositionstyp.None;
                    }
                }
                else if (gw is GliederungCalculator.IPositionwert pw && pw.HasPosition)
                {
                    // Only the three out flags are used below; a formula position is styled from
                    // summeAusweisen and formelInNachfolgender.
                    GliederungCalculator.Gliederungswerte.IsFormelUebernahmeInSumme(pw, out bool isFormelPosition, out bool formelInNachfolgender, out BooleanDefaultable summeAusweisen);
                    // The ContainsKey test runs first, so the indexer is only reached for a mapped
                    // column. A column without a pair, or a pair for which GetCalcValue returns
                    // false, gets the lines; when the paired column shows a value, the cell is
                    // left as it is.
                    if (!saldoVorspalte.ContainsKey(col.ReportColumn) || !GetCalcValue(pw, saldoVorspalte[col.ReportColumn], false, oberpositionSummieren, false, out _, out _))
                    {
                        if (pw.PositionTyp == GliederungPositionstyp.Kapitalposition ||
                            pw.PositionTyp == GliederungPositionstyp.Standardkapital ||
                            pw.PositionTyp == GliederungPositionstyp.Ergaenzungsposition ||
                            pw.PositionTyp == GliederungPositionstyp.InformationsposUnter ||
                            pw.PositionTyp == GliederungPositionstyp.FeingliedrungsdefinitionHgb264c34)
                        {
                            cell.BorderTop = 1;
                            cell.AlignmentVert = ReportAlignmentVert.Top;
                        }
                        else
                        {
                            if (isFormelPosition)
                            {
                                // True styles the cell like a grand total. Any other value except
                                // False gets only a top line, and only when the formula is not
                                // carried into the following position. False draws nothing.
                                if (summeAusweisen == BooleanDefaultable.True)
                                {
                                    cell.BorderTop = 1;
                                    cell.BorderBottom = 1;
                                    cell.BorderBottomDoubleLine = true;
                                }
                                else if (summeAusweisen != BooleanDefaultable.False && !formelInNachfolgender)
                                {
                                    cell.BorderTop = 1;
                                    cell.AlignmentVert = ReportAlignmentVert.Top;
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Writes a position number and a label into a cell. With no number and a number width
            /// of zero, the label goes straight into the outer cell and false is returned.
            /// Otherwise the cell gets an inner one-row table with a right-aligned number column of
            /// fixed width nrWidth and a label column that expands to the page, and true is
            /// returned. When checkCutting is set, the label passes through
            /// DataManager.CheckCuttingText for the cell it is written to.
            /// </summary>
            private bool SetCellBezeichnung(ReportTableCell outerCell, string nr, string bez, bool checkCutting, uint nrWidth)
            {
                if (nrWidth == 0 && string.IsNullOrEmpty(nr))
                {
                    outerCell.Value = !checkCutting ? bez : DataManager.CheckCuttingText(outerCell, bez);
                    return false;
                }

                // The inner table is cleared of columns and header rows, so the only row it holds
                // is the one added next.
                outerCell.InnerTable = new ReportTable(outerCell);
                outerCell.InnerTable.ClearColumns();
                outerCell.InnerTable.RemoveRows(outerCell.InnerTable.RowHeaders);

                ReportTableRow row = outerCell.InnerTable.AddRowEmpty();

                // Both inner columns first take the outer column's settings and then override
                // width and expansion. The label column's width of 5 is a start value set before
                // AutoSizeExpandablePageColumns sizes the page-expanding columns.
                ReportTableColumn innerColNr = outerCell.InnerTable.InsertColumn(0);
                innerColNr.Assign(outerCell.Column);
                innerColNr.ExpandWidth = ReportExpands.None;
                innerColNr.Width = nrWidth;
                innerColNr.AlignmentHorz = ReportAlignmentHorz.Right;

                ReportTableColumn innerColBez = outerCell.InnerTable.InsertColumn(1);
                innerColBez.Assign(outerCell.Column);
                innerColBez.ExpandWidth = ReportExpands.Page;
                innerColBez.Width = 5;

                // Both inner cells take their settings from the outer cell; the number and label
                // cells differ only in the last Assign flag.
                ReportTableCell innerCellNr = outerCell.InnerTable.GetCell(row, innerColNr);
                innerCellNr.Assign(outerCell, true, false);

                ReportTableCell innerCellBez = outerCell.InnerTable.GetCell(row, innerColBez);
                innerCellBez.Assign(outerCell, true, true);

                // Sizing runs after both columns exist and before any text is set, so the cut
                // check on the label below runs against the sized column.
                outerCell.InnerTable.AutoSizeExpandablePageColumns();

                // Concatenating a one-element array turns a null number or label into an empty
                // string and leaves any other string unchanged.
                nr = string.Concat(new string[] { nr });
                bez = string.Concat(new string[] { bez });

                innerCellNr.Value = nr;
                // Userdata is copied only to cells that have text, so an empty number with a
                // nonzero nrWidth leaves the number cell blank and without Userdata.
                if (!string.IsNullOrEmpty(nr))
                {
                    innerCellNr.Userdata = outerCell.Userdata;
                }

                innerCellBez.Value = !checkCutting ? bez : DataManager.CheckCuttingText(innerCellBez, bez);
                if (!string.IsNullOrEmpty(bez))
                {
                    innerCellBez.Userdata = outerCell.Userdata;
                }
                return true;
            }

            /// <summary>
            /// Yields the printable positions of the virtual position list, in order. The tests run
            /// as depth limit (-1 means no limit), forced positions, navigation flag, then the zero
            /// check. A position deeper than the limit is dropped even when forced, while a forced
            /// position within the limit is kept even when zero or excluded from navigation.
            /// Example: with a limit of 2, a position at Ebene 3 is skipped, and a forced one at
            /// Ebene 1 is yielded at once.
            /// </summary>
            IEnumerable<GliederungCalculator.IPositionwert> GetPrintablePositions()
            {
                foreach (GliederungCalculator.IPositionwert pw in settingsBilanz.PositionsGliederwerteListeVirtuell)
                {
                    if (RestrictionMaxGliederingTiefe != -1 && pw.Ebene > RestrictionMaxGliederingTiefe)
                    {
                        continue;
                    }

                    if (pw.IsForceWithTotalZero)
                    {
                        yield return pw;
                        continue;
                    }

                    if (!pw.IsIncludedInNavigationZeroValues)
                    {
                        continue;
                    }

                    // Zero is checked only at the first Stichtag, so HideZeroValues needs at least
                    // one entry in Stichtage.
                    if (settingsBilanz.HideZeroValues && pw.IsValueZero(settingsBilanz.Stichtage[0])) // Wertübergabe in GliederungValues.GetMergedEntries
                    {
                        continue;
                    }
                    yield return pw;
                }
            }

            /// <summary>
            /// Applies the same four filters as the parameterless overload to any given sequence;
            /// GetPositionSum and GetAsChildInfo pass it a parent's subposition list.
            /// </summary>
            IEnumerable<GliederungCalculator.IPositionwert> GetPrintablePositions(IEnumerable<GliederungCalculator.IPositionwert> positions)
            {
                foreach (GliederungCalculator.IPositionwert pw in positions)
                {
                    if (RestrictionMaxGliederingTiefe != -1 && pw.Ebene > RestrictionMaxGliederingTiefe)
                    {
                        continue;
                    }

                    if (pw.IsForceWithTotalZero)
                    {
                        yield return pw;
                        continue;
                    }

                    if (!pw.IsIncludedInNavigationZeroValues)
                    {
                        continue;
                    }

                    if (settingsBilanz.HideZeroValues && pw.IsValueZero(settingsBilanz.Stichtage[0])) // Wertübergabe in GliederungValues.GetMergedEntries
                    {
                        continue;
                    }
                    yield return pw;
                }
            }

            /// <summary>
            /// Yields the printable accounts of a position, with no depth limit. For non-personal
            /// values, a forced position with exactly one account keeps that account even when
            /// zero, provided it is a position-account value. Otherwise the navigation flag and the
            /// zero check at the first Stichtag decide.
            /// </summary>
            IEnumerable<GliederungCalculator.IWertBase> GetPrintableKonten(GliederungCalculator.IPositionwert pw)
            {
                foreach (GliederungCalculator.IWertBase kw in pw.Konten)
                {
                    // Personal-account value types skip all filters and are always yielded.
                    // (this calculator has one personal-account value type, IKontenPersKontoWert)
                    if (!(kw is GliederungCalculator.IKontenPersKontoWert))
                    {
                        if (pw.IsForceWithTotalZero && kw is GliederungCalculator.IPositionkontenwert && pw.Konten.Count == 1)
                        {
                            yield return kw;
                            continue;
                        }

                        if (!kw.IsIncludedInNavigationZeroValues)
                        {
                            continue;
                        }

                        if (settingsBilanz.HideZeroValues && kw.IsValueZero(settingsBilanz.Stichtage[0])) // Wertübergabe in GliederungValues.GetMergedEntries
                        {
                            continue;
                        }
                    }
                    yield return kw;
                }
            }

            /// <summary>
            /// Yields the personal accounts of a position-account value; unlike GetPrintableKonten,
            /// no forced rule and no depth limit apply.
            /// </summary>
            IEnumerable<GliederungCalculator.IWertBase> GetPrintablePersonenkonten(GliederungCalculator.IPositionkontenwert pw)
            {
                foreach (GliederungCalculator.IWertBase kw in pw.Personenkonten)
                {
                    // Personal-account rows are filtered only by the navigation flag, never by
                    // zero values.
                    // (this calculator has no personal-account data/account-list value types beside IKontenPersKontoWert)
                    if (!(kw is GliederungCalculator.IKontenPersKontoWert))
                    {
                        if (!kw.IsIncludedInNavigationZeroValues)
                        {
                            continue;
                        }
                    }
                    yield return kw;
                }
            }

            /// <summary>
            /// Tells whether a position stands as a sum with no printable subpositions below it.
            /// Without compression the answer is always false. Otherwise a position with no
            /// subpositions, or with all of them filtered out by GetPrintablePositions, counts as a
            /// sum, and one printable subposition makes it false. The first answer for each
            /// position is cached in positionSums.
            /// </summary>
            bool GetPositionSum(GliederungCalculator.IPositionwert pw)
            {
                if (settingsBilanz.ListeGlied.Verdichtung != ReportSettingsBilanz.BilanzVerdichtungen.OhneVerdichtung)
                {
                    if (!positionSums.TryGetValue(pw, out bool isPositionSum))
                    {
                        if (pw.Positionen.Count == 0)
                        {
                            isPositionSum = true;
                        }
                        else
                        {
                            isPositionSum = true;
                            // Only existence matters, so the loop stops at the first printable
                            // subposition.
                            foreach (GliederungCalculator.IPositionwert item in GetPrintablePositions(pw.Positionen))
                            {
                                isPositionSum = false;
                                break;
                            }
                        }
                        positionSums.Add(pw, isPositionSum);
                    }
                    return isPositionSum;
                }
                return false;
            }

            /// <summary>
            /// Gives the zero-based place of a value among its printable siblings and how many
            /// printable siblings there are, returning true when the value was found. Positions are
            /// counted among their parent's printable subpositions, personal accounts among the
            /// printable personal accounts of their collective account, and other accounts among
            /// the position's printable accounts. Example: a parent with subpositions A, B and C,
            /// where B is filtered out, gives C index 1 and count 2.
            /// </summary>
            bool GetAsChildInfo(GliederungCalculator.IWertBase wert, out int visibleIndex, out int visibleCount)
            {
                visibleIndex = -1;
                visibleCount = -1;

                if (!wert.HasPosition)
                {
                    // A Positionkontenwert43Sonstige without a position is placed in its parent's
                    // unfiltered account list, and this result is not cached.
                    if (wert is GliederungCalculator.Positionkontenwert43Sonstige pkw43)
                    {
                        visibleIndex = pkw43.Parent.Konten.IndexOf(pkw43);
                        visibleCount = pkw43.Parent.Konten.Count;
                        return visibleIndex != -1;
                    }
                    return false;
                }

                GliederungCalculator.IPositionwert pw = wert.WerteListe.FindPositionswert(wert);
                if (pw == null)
                {
                    return false;
                }

                // Results are cached per value, including the -1 index of a value that was not
                // found among the printable entries.
                if (!asChildInfos.TryGetValue(wert, out KeyValuePair<int, int> kvp))
                {
                    if (pw == wert)
                    {
                        // A top-level position has no siblings to count; it returns false with
                        // both outputs -1, and this is not cached.
                        if (pw.Parent == null)
                        {
                            return false;
                        }

                        visibleIndex = -1;
                        visibleCount = 0;
                        // Index in der Parentlist, weil man gleiche überschreibt
                        foreach (GliederungCalculator.IPositionwert subPw in GetPrintablePositions(pw.Parent.Positionen))
                        {
                            if (subPw.Parent == pw.Parent)
                            {
                                if (subPw == pw)
                                {
                                    visibleIndex = visibleCount;
                                }
                                visibleCount++;
                            }
                        }
                    }
                    else
                    {
                        // A personal account is counted under the position account whose Konto
                        // equals its Sammelkonto. When no such account exists, both outputs stay
                        // -1 and that result is cached.
                        if (wert is GliederungCalculator.IKontenPersKontoWert pkwPer)
                        {
                            // Eine Position kann zwar n-mal gefunden werden, aber immer nur ein gleiches Konto

                            GliederungCalculator.IPositionkontenwert pkw = pw.Konten.Find((x) => x.Konto == pkwPer.Sammelkonto);
                            if (pkw != null)
                            {
                                visibleIndex = -1;
                                visibleCount = 0;
                                foreach (GliederungCalculator.IWertBase subPkw in GetPrintablePersonenkonten(pkw))
                                {
                                    if (subPkw == wert)
                                    {
                                        visibleIndex = visibleCount;
                                    }
                                    visibleCount++;
                                }
                            }
                        }
                        else // Konto
                        {
                            // Eine Position kann zwar n-mal gefunden werden, aber immer nur ein gleiches Konto
                            visibleIndex = -1;
                            visibleCount = 0;
                            // The index is taken when the value appears among the printable
                            // accounts. A value that was filtered out still gets the count of the
                            // visible accounts, but its index stays -1, so the method returns
                            // false.
                            foreach (GliederungCalculator.IWertBase pkw in GetPrintableKonten(pw))
                            {
                                if (pkw == wert)
                                {
                                    visibleIndex = visibleCount;
                                }
                                visibleCount++;
                            }
                        }
                    }
                    kvp = new KeyValuePair<int, int>(visibleIndex, visibleCount);
                    asChildInfos.Add(wert, kvp);
                }
                visibleIndex = kvp.Key;
                visibleCount = kvp.Value;
                return visibleIndex != -1;
            }

            /// <summary>
            /// Finds the compression number of a position, and its own number wins. A nested
            /// position without one takes the number of the nearest preceding sibling that has one,
            /// and the nearest numbered following sibling must agree, otherwise None results. With
            /// no numbered preceding sibling, the following sibling's number is used. Examples:
            /// Untersumme, pw, Untersumme gives Untersumme; Untersumme, pw, Hauptsumme gives None;
            /// pw, Postensumme gives Postensumme. A top-level position without its own number gets
            /// None.
            /// </summary>
            GliederungNumerierung GetVerdichtungNumerierung(GliederungCalculator.IPositionwert pw)
            {
                if (!pw.HasPosition)
                {
                    return GliederungNumerierung.None;
                }

                // eigene
                GliederungNumerierung nr = pw.PositionNumerierung;
                if (nr != GliederungNumerierung.None)
                {
                    return nr;
                }

                // Verdichtung der anderen Nachbarn errechnen
                if (GetEbene(pw) != 0 && nr == GliederungNumerierung.None && pw.Parent != null)
                {
                    int index = pw.Parent.Positionen.IndexOf(pw);

                    // Alle Possis davor auf gleichen Nummer untersuchen. Return GliederungNumerierung.None, wenn ungleich aktuellem Wert
                    for (int i = index - 1; i >= 0; i--)
                    {
                        if (pw.Parent.Positionen[i].PositionNumerierung != GliederungNumerierung.None)
                        {
                            nr = pw.Parent.Positionen[i].PositionNumerierung;
                            break;
                        }
                    }
                    // Alle Possis danach auf gleichen Nummer untersuchen. Return GliederungNumerierung.None, wenn ungleich aktuellem Wert
                    for (int i = index + 1; i < pw.Parent.Positionen.Count; i++)
                    {
                        if (pw.Parent.Positionen[i].PositionNumerierung != GliederungNumerierung.None)
                        {
                            // Only the first numbered following sibling is looked at: a different
                            // number cancels the result, an equal one keeps it, and with no
                            // earlier number it is adopted.
                            if (nr != GliederungNumerierung.None && nr != pw.Parent.Positionen[i].PositionNumerierung)
                            {
                                nr = GliederungNumerierung.None;
                                break;
                            }
                            if (nr != GliederungNumerierung.None)
                            {
                                break;
                            }
                            nr = pw.Parent.Positionen[i].PositionNumerierung;
                            break;
                        }
                    }
                }
                return nr;
            }

            /// <summary>
            /// Lists the compression numbers of a position that the chosen level shows, with an
            /// empty list meaning none. OhneVerdichtung, OhneKontenausweis and a value without a
            /// position give an empty list. Gruppenverdichtung accepts Gesamt-, Haupt- and
            /// Untersumme anywhere, and Postensumme only in the Kapital, Verlust, Aufwand, Ertrag
            /// and Ergaenzung areas. Hauptverdichtung accepts Gesamt- and Hauptsumme anywhere, and
            /// Untersumme only in those areas. Any level not named here accepts every number.
            /// </summary>
            List<GliederungNumerierung> GetVerdichtungen(GliederungCalculator.IPositionwert pw)
            {
                List<GliederungNumerierung> allVerdichtungen = new();

                if ((settingsBilanz.ListeGlied.Verdichtung == ReportSettingsBilanz.BilanzVerdichtungen.OhneVerdichtung) ||
                    (settingsBilanz.ListeGlied.Verdichtung == ReportSettingsBilanz.BilanzVerdichtungen.OhneKontenausweis))
                {
                    return allVerdichtungen;
                }

                if (!pw.HasPosition)
                {
                    return allVerdichtungen;
                }

                // Alle Verdichtungsarten iterieren
                foreach (GliederungNumerierung gn in Enum.GetValues(typeof(GliederungNumerierung)))
                {
                    GliederungNumerierung nr = GetVerdichtungNumerierung(pw);
                    if (settingsBilanz.ListeGlied.Verdichtung == ReportSettingsBilanz.BilanzVerdichtungen.Gruppenverdichtung)
                    {
                        // && binds tighter than ||, so each area test applies only to the
                        // Postensumme term beside it.
                        if (nr == GliederungNumerierung.Gesamtsumme ||
                            nr == GliederungNumerierung.Hauptsumme ||
                            nr == GliederungNumerierung.Untersumme ||
                            nr == GliederungNumerierung.Postensumme && pw.Bereich == GliederungBereich.Kapital ||
                            nr == GliederungNumerierung.Postensumme && pw.Bereich == GliederungBereich.Verlust ||
                            nr == GliederungNumerierung.Postensumme && pw.Bereich == GliederungBereich.Aufwand ||
                            nr == GliederungNumerierung.Postensumme && pw.Bereich == GliederungBereich.Ertrag ||
                            nr == GliederungNumerierung.Postensumme && pw.Bereich == GliederungBereich.Ergaenzung)
                        {
                            allVerdichtungen.Add(nr);
                            continue;
                        }
                    }
                    else if (settingsBilanz.ListeGlied.Verdichtung == ReportSettingsBilanz.BilanzVerdichtungen.Hauptverdichtung)
                    {
                        if (nr == GliederungNumerierung.Gesamtsumme ||
                            nr == GliederungNumerierung.Hauptsumme ||
                            nr == GliederungNumerierung.Untersumme && pw.Bereich == GliederungBereich.Kapital ||
                            nr == GliederungNumerierung.Untersumme && pw.Bereich == GliederungBereich.Verlust ||
                            nr == GliederungNumerierung.Untersumme && pw.Bereich == GliederungBereich.Aufwand ||
                            nr == GliederungNumerierung.Untersumme && pw.Bereich == GliederungBereich.Ertrag ||
                            nr == GliederungNumerierung.Untersumme && pw.Bereich == GliederungBereich.Ergaenzung)
                        {
                            allVerdichtungen.Add(nr);
                            continue;
                        }
                    }
                    else if (settingsBilanz.ListeGlied.Verdichtung == ReportSettingsBilanz.BilanzVerdichtungen.Kurzform && nr != GliederungNumerierung.Gesamtsumme)
                    {
                        if (nr == GliederungNumerierung.Untersumme && pw.Bereich == GliederungBereich.Kapital ||
                            nr == GliederungNumerierung.Untersumme && pw.Bereich == GliederungBereich.Verlust ||
                            nr == GliederungNumerierung.Untersumme && pw.Bereich == GliederungBereich.Aufwand ||
                            nr == GliederungNumerierung.Untersumme && pw.Bereich == GliederungBereich.Ertrag ||
                            nr == GliederungNumerierung.Untersumme && pw.Bereich == GliederungBereich.Ergaenzung)
                        {
                            allVerdichtungen.Add(nr);
                        }
                    }
                    else
                    {
                        allVerdichtungen.Add(nr);
                    }
                }
                return allVerdichtungen;
            }

            /// <summary>
            /// Returns the largest compression number found among all printable positions on the
            /// same side as pw. Aktiv and Gewinn count as the Aktiv side, and Passiv and Verlust as
            /// the Passiv side. Positions in other areas return None. The table verdichtungTiefste
            /// is filled only while it is empty, so the first call builds it and later calls just
            /// read it.
            /// </summary>
            GliederungNumerierung GetVerdichtungTiefste(GliederungCalculator.IPositionwert pw)
            {
                if (verdichtungTiefste.Count == 0)
                {
                    verdichtungTiefste.Add(GliederungBereich.Aktiv, GliederungNumerierung.None);
                    verdichtungTiefste.Add(GliederungBereich.Passiv, GliederungNumerierung.None);

                    foreach (GliederungCalculator.IPositionwert tw in GetPrintablePositions())
                    {
                        GliederungBereich bereich2 = GliederungBereich.Keine;
                        switch (tw.Bereich ?? GliederungBereich.Keine)
                        {
                            case GliederungBereich.Aktiv:
                            case GliederungBereich.Gewinn:
                                bereich2 = GliederungBereich.Aktiv;
                                break;
                            case GliederungBereich.Passiv:
                            case GliederungBereich.Verlust:
                                bereich2 = GliederungBereich.Passiv;
                                break;
                        }

                        if (bereich2 != GliederungBereich.Keine)
                        {
                            GliederungNumerierung nr = GetVerdichtungNumerierung(tw);
                            // The comparison uses the enum's underlying values, so each side ends
                            // with the largest value seen, starting from None.
                            if (verdichtungTiefste[bereich2] < nr)
                            {
                                verdichtungTiefste[bereich2] = nr;
                            }
                        }
                    }
                }

                GliederungBereich bereich = GliederungBereich.Keine;
                switch (pw.Bereich ?? GliederungBereich.Keine)
                {
                    case GliederungBereich.Aktiv:
                    case GliederungBereich.Gewinn:
                        bereich = GliederungBereich.Aktiv;
                        break;
                    case GliederungBereich.Passiv:
                    case GliederungBereich.Verlust:
                        bereich = GliederungBereich.Passiv;
                        break;
                }

                if (bereich != GliederungBereich.Keine)
                {
                    return verdichtungTiefste[bereich];
                }

                return GliederungNumerierung.None;
            }

            /// <summary>
            /// Counts the parent links above a position: a top-level position is 0, its
            /// subpositions 1, and so on.
            /// </summary>
            int GetEbene(GliederungCalculator.IPositionwert pw)
            {
                int ebeneCount = 0;
                GliederungCalculator.IPositionwert p = pw;
                while ((p = p.Parent) != null)
                {
                    ebeneCount++;
                }
                return ebeneCount;
            }

            /// <summary>
            /// Computes the indentation in front of a position's label, and
            /// BezeichnungOhneEinrueckung gives 0. Otherwise it takes the widest bold sibling
            /// number plus two spaces; a nested position whose siblings show no number gets one
            /// defaultPosNrWidth instead. Then defaultPosNrWidth is added once per level. Example
            /// with defaultPosNrWidth 10: level 2 with a widest sibling number measuring 18 gives
            /// 10 * 2 + 18 = 38, and level 1 without numbered siblings gives 10 + 10 = 20. Results
            /// are cached in positionEbeneWidths.
            /// </summary>
            uint GetEbeneWidth(GliederungCalculator.IPositionwert pw)
            {
                if (settingsBilanz.ListeGlied.BezeichnungOhneEinrueckung)
                {
                    return 0;
                }

                if (positionEbeneWidths.TryGetValue(pw, out uint ebeneWidth))
                {
                    return ebeneWidth;
                }

                List<GliederungCalculator.IPositionwert> posList = new();

                // Siblings are the parent's subpositions, or all positions of the value list for a
                // top-level position, so siblings share one number width.
                if (pw.Parent != null)
                {
                    posList.AddRange(pw.Parent.Positionen);
                }
                else
                {
                    posList.AddRange(pw.WerteListe.Positionen);
                }

                ebeneWidth = 0;
                foreach (GliederungCalculator.IPositionwert posParent in posList)
                {
                    if (posParent.NumerierungAnzeigen && !string.IsNullOrEmpty(posParent.Numerierung))
                    {
                        uint parentEbeneWidth = (uint)(DataManager.GetTextWidth(posParent.Numerierung + "  ", TableList.Settings.FontName, TableList.Settings.FontSize, FontStyle.Bold));
                        if (parentEbeneWidth > ebeneWidth)
                        {
                            ebeneWidth = parentEbeneWidth;
                        }
                    }
                }

                // eine Ebene mehr
                if (GetEbene(pw) > 0 && ebeneWidth == 0)
                {
                    ebeneWidth += defaultPosNrWidth;
                }

                ebeneWidth = (uint)(defaultPosNrWidth * GetEbene(pw)) + ebeneWidth;

                positionEbeneWidths.Add(pw, ebeneWidth);

                return ebeneWidth;
            }

            /// <summary>
            /// Tells whether a value may be shown in a pre-column. Null passes, and so does every
            /// value when there is no compression. With compression, XBRL values in either
            /// Rechnungsabgrenzungsposten section fail, non-XBRL positions in the Ergaenzung area
            /// fail, and other values pass. The XBRL test comes first, so an XBRL position is
            /// judged only by its section.
            /// </summary>
            bool IsValidVorspalteWert(GliederungCalculator.IWertBase wert)
            {
                if (wert == null)
                {
                    return true;
                }

                if (settingsBilanz.ListeGlied.Verdichtung != ReportSettingsBilanz.BilanzVerdichtungen.OhneVerdichtung)
                {
                    if (wert is GliederungCalculator.IWertBaseXbrl xbrlfw)
                    {
                        return xbrlfw.XbrlSection != Xbrl.XBRLSections.AktivRechnungsabgrenzungsposten &&
                               xbrlfw.XbrlSection != Xbrl.XBRLSections.PassivRechnungsabgrenzungsposten;
                    }
                    else if (wert is GliederungCalculator.IPositionwert pos)
                    {
                        return pos.Bereich != GliederungBereich.Ergaenzung;
                    }
                }
                return true;
            }

            /// <summary>
            /// Saldo, Eb and both percentage columns always take a computed value; a column keyed
            /// in vorspalteSaldo takes one only for values that pass IsValidVorspalteWert.
            /// </summary>
            bool IsColumnCalcValue(Design.ReportColumn column, GliederungCalculator.IWertBase wert)
            {
                return column.Type == Design.ReportColumnType.Saldo ||
                       column.Type == Design.ReportColumnType.Eb ||
                       column.Type == Design.ReportColumnType.ProzentSumme ||
                       column.Type == Design.ReportColumnType.ProzentGruppe ||
                       (vorspalteSaldo.ContainsKey(column) && IsValidVorspalteWert(wert));
            }

            /// <summary>
            /// Computes what a value shows in a column: N2 text and the decimal, or false with both
            /// outputs null when nothing is to be shown. The column's period comes from zeitraeume.
            /// The base amount is fetched first, then replaced by a percentage for ProzentSumme and
            /// ProzentGruppe columns or checked against the pre-column rules, and finally divided
            /// by 1000 when inTEuro is set. A null value or column throws ArgumentNullException.
            /// </summary>
            bool GetCalcValue(GliederungCalculator.IWertBase wert, Design.ReportColumn col, bool inTEuro, bool oberpositionSummieren, bool needFormulaValue, out string valueDisplay, out object valueOriginal)
            {
                if (wert == null)
                {
                    throw new ArgumentNullException(nameof(wert));
                }
                if (col == null)
                {
                    throw new ArgumentNullException(nameof(col));
                }

                // A column without a period in zeitraeume shows nothing.
                if (!zeitraeume.TryGetValue(col, out GliederungCalculator.CalcZeitraum zeitraum))
                {
                    valueDisplay = null;
                    valueOriginal = null;
                    return false;
                }
                if (!wert.CanDisplayValue && !oberpositionSummieren)
                {
                    valueDisplay = null;
                    valueOriginal = null;
                    return false;
                }

                decimal dezWert = 0m;
                // A value that cannot show its own amount is summed for a parent only when
                // oberpositionSummieren is set. Even then, non-positions,
                // XbrlPositionwertSimpleHgb values and non-XBRL headings without subpositions show
                // nothing.
                if (!wert.CanDisplayValue && oberpositionSummieren)
                {
                    if (wert is not GliederungCalculator.IPositionwert ||
                        wert is GliederungCalculator.XbrlPositionwertSimpleHgb)
                    {
                        valueDisplay = null;
                        valueOriginal = null;
                        return false;
                    }

                    if (wert is not GliederungCalculator.XbrlPositionwert &&
                        wert is GliederungCalculator.Positionwert positionwert && positionwert.HasPosition && positionwert.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.Ueberschrift && positionwert.Positionen.Count == 0)
                    {
                        valueDisplay = null;
                        valueOriginal = null;
                        return false;
                    }

                    decimal? wertEx = ((GliederungCalculator.IPositionwert)wert).GetWertEx(zeitraum); // um negierte Ausweis-Positionen zu summieren (Formeln)
                    if (!wertEx.HasValue)
                    {
                        valueDisplay = null;
                        valueOriginal = null;
                        return false;
                    }
                    dezWert = wertEx.Value;
                }
                else
                {
                    // Positions use the nullable GetWertEx, where null means no value and false is
                    // returned; other values use GetWert, which always yields an amount.
                    if (wert is GliederungCalculator.IPositionwert pw)
                    {
                        decimal? wertEx = pw.GetWertEx(zeitraum); // um negierte Ausweis-Positionen zu summieren (Formeln)
                        if (!wertEx.HasValue)
                        {
                            valueDisplay = null;
                            valueOriginal = null;
                            return false;
                        }
                        dezWert = wertEx.Value;
                    }
                    else
                    {
                        dezWert = wert.GetWert(zeitraum);
                    }
                }

                // Shows the value as a percent of the position's 100 percent base. inTEuro is
                // cleared so the percentage is never divided by 1000. Only Aktiv, Gewinn, Kapital
                // and Verlust positions get a base from the outline, and any other area keeps a
                // base of 0, which gives 0 percent. Example: 250 against a base of 1000 gives 250
                // / 1000 * 100 = 25.00.
                if (col.Type == Design.ReportColumnType.ProzentSumme)
                {
                    inTEuro = false;
                    if (!wert.HasPosition)
                    {
                        valueDisplay = null;
                        valueOriginal = null;
                        return false;
                    }

                    GliederungCalculator.IPositionwert pwWert = wert.WerteListe.FindPositionswert(wert);
                    if (pwWert == null)
                    {
                        valueDisplay = null;
                        valueOriginal = null;
                        return false;
                    }

                    decimal dezWert100 = 0;
                    if (pwWert is GliederungCalculator.Positionwert pos && pos.HasPosition)
                    {
                        if (pos.Position.Bereich == GliederungBereich.Aktiv ||
                            pos.Position.Bereich == GliederungBereich.Gewinn ||
                            pos.Position.Bereich == GliederungBereich.Kapital ||
                            pos.Position.Bereich == GliederungBereich.Verlust)
                        {
                            dezWert100 = DataManager.CheckLoadGliederung(
                                TableList.Mandant.Id,
                                pos.Position.GliederungId,
                                TableList.Stichtag,
                                false,
                                TableList.LanguageCulture).GetWert100Prozent(TableList.Stichtag, zeitraum, pos.Position) ?? 0m; // (the position carries its outline and area)
                        }
                    }

                    // A zero base yields 0 instead of dividing by zero.
                    dezWert = dezWert100 == 0 ? 0 : dezWert / dezWert100 * 100;
                }
                else if (col.Type == Design.ReportColumnType.ProzentGruppe)
                {
                    // Shows the value as a percent of its enclosing group; inTEuro is cleared as
                    // above, and a value without a position shows nothing.
                    inTEuro = false;
                    if (!wert.HasPosition)
                    {
                        valueDisplay = null;
                        valueOriginal = null;
                        return false;
                    }

                    // A personal account is shown as a share of its collective account, so 300
                    // against 1200 gives 25.00. Without a matching collective account, it falls
                    // back to the enclosing position like other values.
                    if (wert is GliederungCalculator.IKontenPersKontoWert pkwPer)
                    {
                        // Eine Position kann zwar n-mal gefunden werden, aber immer nur ein gleiches Konto
                        GliederungCalculator.IPositionkontenwert pkwPerSammel = wert.WerteListe.FindPositionswert(wert)?.Konten.Find((x) => x.Konto == pkwPer.Sammelkonto);

                        if (pkwPerSammel != null)
                        {
                            decimal dezWertSammel = pkwPerSammel.GetWert(zeitraum);
                            dezWert = dezWertSammel == 0 ? 0 : dezWert / dezWertSammel * 100;
                        }
                        else
                        {
                            GliederungCalculator.IPositionwert wertPosition = null;
                            // With compression, the value's own position is the base. Without
                            // compression, only position-account and Kapitalfehlbetrag values look
                            // one up, so a plain position then has no base and shows nothing.
                            if (settingsBilanz.ListeGlied.Verdichtung != ReportSettingsBilanz.BilanzVerdichtungen.OhneVerdichtung)
                            {
                                wertPosition = wert.WerteListe.FindPositionswert(wert);
                            }
                            else if (wert is GliederungCalculator.IPositionkontenwert || wert is GliederungCalculator.IKapitalfehlbetrag)
                            {
                                wertPosition = wert.WerteListe.FindPositionswert(wert); // ProzentGruppe und keine Kurzform --> Wert darf keine Position sein, aber Konten werden noch nicht in GliederungValues behandelt
                            }

                            if (wertPosition == wert) // Selbst --> jetzt übergeordneten Wert verwenden
                            {
                                wertPosition = wertPosition.Parent;
                            }

                            if (wertPosition == null)
                            {
                                valueDisplay = null;
                                valueOriginal = null;
                                return false;
                            }

                            decimal? dezWertPosition100 = wertPosition.GetWertEx(zeitraum); // um negierte Ausweis-Positionen zu summieren (Formeln)
                            if (!dezWertPosition100.HasValue)
                            {
                                valueDisplay = null;
                                valueOriginal = null;
                                return false;
                            }

                            dezWert = dezWertPosition100.Value == 0 ? 0 : dezWert / dezWertPosition100.Value * 100;
                        }
                    }
                    else
                    {
                        // Same base search as the personal-account fallback: the value's position,
                        // or its parent when the value is that position itself; with no base
                        // found, nothing is shown.
                        GliederungCalculator.IPositionwert posGliederung = null;
                        if (settingsBilanz.ListeGlied.Verdichtung != ReportSettingsBilanz.BilanzVerdichtungen.OhneVerdichtung)
                        {
                            posGliederung = wert.WerteListe.FindPositionswert(wert);
                        }
                        else if (wert is GliederungCalculator.IPositionkontenwert || wert is GliederungCalculator.IKapitalfehlbetrag)
                        {
                            posGliederung = wert.WerteListe.FindPositionswert(wert); // ProzentGruppe und keine Kurzform --> Wert darf keine Position sein, aber Konten werden noch nicht in GliederungValues behandelt
                        }

                        if (posGliederung == wert) // Selbst --> jetzt übergeordneten Wert verwenden
                        {
                            posGliederung = posGliederung.Parent;
                        }

                        if (posGliederung == null)
                        {
                            valueDisplay = null;
                            valueOriginal = null;
                            return false;
                        }

                        decimal? dezPGwert = posGliederung.GetWertEx(zeitraum); // um negierte Ausweis-Positionen zu summieren (Formeln)
                        if (!dezPGwert.HasValue)
                        {
                            valueDisplay = null;
                            valueOriginal = null;
                            return false;
                        }
                        dezWert = dezPGwert.Value == 0 ? 0 : dezWert / dezPGwert.Value * 100;
                    }
                }
                else if (!needFormulaValue && (saldoVorspalte.ContainsKey(col) || vorspalteSaldo.ContainsKey(col)))
                {
                    if (IsValidVorspalteWert(wert))
                    {
                        // A value without a position shows only in a saldoVorspalte column,
                        // already divided by 1000 when inTEuro is set. It returns here, so the
                        // final division is not applied twice.
                        if (!wert.HasPosition)
                        {
                            if (saldoVorspalte.ContainsKey(col))
                            {
                                dezWert = dezWert / (inTEuro ? 1000 : 1); // Wert wird bei Berechnung bereits mit Einkommen/Teiler-Einstellung behandelt..
                                valueDisplay = dezWert.ToString("N2");
                                valueOriginal = dezWert;
                                return true;
                            }
                            else
                            {
                                valueDisplay = null;
                                valueOriginal = null;
                                return false;
                            }
                        }

                        GliederungCalculator.IPositionwert gw = wert.WerteListe.FindPositionswert(wert);
                        bool isGroupSum = false;
                        // IsGruppensumme gives the value's index and the member count of its
                        // group; only groups with more than one member change the result here.
                        if (IsGruppensumme(wert, out int index, out int countInGroup)) // z.b. Betriebs-(Zinsen) 37.c., 4.d., 9.a., 9.b. und 9.c.
                        {
                            // rechte Kolonne, zeige Saldowert in Gruppensummen-Letzte-Sub-Position

                            isGroupSum = countInGroup > 1 && vorspalteSaldo.ContainsKey(col); // Summe der Saldospalte in der Vorspalte anzeigen

                            // In a column not keyed in vorspalteSaldo, only the last member of a
                            // multi-member group shows a value, and it shows the group total. For
                            // a personal account that is the collective account's amount.
                            // Otherwise it is the enclosing position's amount when found, or that
                            // position's parent's amount when the value is itself that position
                            // under compression. Example: members at index 0, 1 and 2 leave the
                            // first two empty and put the total on index 2.
                            if (!isGroupSum && countInGroup > 1) // weitere Entscheidung treffen
                            {
                                if (index != countInGroup - 1) // letzte Position der Gruppe
                                {
                                    valueDisplay = null;
                                    valueOriginal = null;
                                    return false;
                                }

                                if (countInGroup == 1)
                                {
                                    isGroupSum = true;
                                }
                                else
                                {
                                    GliederungCalculator.IPositionkontenwert pkwPerSammel = null;
                                    if (wert is GliederungCalculator.IKontenPersKontoWert pkwPer)
                                    {
                                        // Eine Position kann zwar n-mal gefunden werden, aber immer nur ein gleiches Konto
                                        pkwPerSammel = gw.Konten.Find((x) => x.Konto == pkwPer.Sammelkonto);
                                    }

                                    if (pkwPerSammel != null)
                                    {
                                        // von Position lieber Saldo-Originalwert nehmen
                                        dezWert = ((GliederungCalculator.IWertBase)pkwPerSammel).GetWert(zeitraum);
                                    }
                                    else
                                    {
                                        if (gw != null && wert == gw && settingsBilanz.ListeGlied.Verdichtung != ReportSettingsBilanz.BilanzVerdichtungen.OhneVerdichtung)
                                        {
                                            gw = gw.Parent;
                                        }

                                        if (gw != null)
                                        {
                                            decimal? gwx = gw.GetWertEx(zeitraum); // um negierte Ausweis-Positionen zu summieren (Formeln)
                                            if (!gwx.HasValue)
                                            {
                                                valueDisplay = null;
                                                valueOriginal = null;
                                                return false;
                                            }
                                            dezWert = gwx.Value;
                                        }
                                    }
                                }
                            }
                        }
                        // A vorspalteSaldo column shows only group sums, and a saldoVorspalte
                        // column that holds a group sum shows nothing. A value outside any group,
                        // or in a one-member group, therefore shows only in columns not keyed in
                        // vorspalteSaldo.
                        if (vorspalteSaldo.ContainsKey(col) && !isGroupSum)
                        {
                            valueDisplay = null;
                            valueOriginal = null;
                            return false;
                        }
                        if (saldoVorspalte.ContainsKey(col) & isGroupSum)
                        {
                            valueDisplay = null;
                            valueOriginal = null;
                            return false;
                        }
                    }
                }

                // Division by 1000 runs last, after any group total was taken. For example,
                // 12345.678 becomes 12.345678 and is shown with N2 as 12.35 using the current
                // culture's separators, while valueOriginal keeps the unrounded decimal.
                if (inTEuro)
                {
                    dezWert /= 1000;
                }

                valueDisplay = dezWert.ToString("N2");
                valueOriginal = dezWert;

                return true;
            }

            #endregion Methoden
        }
    }
}

/*
 * Decides which balance-sheet outline positions, accounts and fixed assets appear in the asset
 * schedule list. Positions are walked depth-first from the top level. Each one is filtered by the
 * Verdichtung setting and by whether it, or a printable descendant, has a printable account. A
 * kept position is emitted before its own printable descendants. Accounts and assets are kept when
 * their assets are valid or existing in at least one calculation period held in zeitraeume, or,
 * when NurBewegtePositionen is off, when the chart of accounts gives the account a number.
 */
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.Data;

public partial class ReportDataManager
{
    public sealed partial class BilanzAnlSpiegel : ExtendedDataManager
    {
        /// <summary>
        /// Entry point over the top-level positions of a Gliederungswerte; it uses the recursive
        /// overload with checkVerdichtung left at true.
        /// </summary>
        internal IEnumerable<GliederungCalculator.Positionwert> GetPrintablePositions(GliederungCalculator.Gliederungswerte gliederungswerte)
        {
            foreach (GliederungCalculator.Positionwert positionwert in GetPrintablePositions(gliederungswerte.Positionen))
            {
                yield return positionwert;
            }
        }

        /// <summary>
        /// Yields positions in pre-order, so a kept position comes before its kept descendants. A
        /// skipped position drops its whole subtree, because the recursion into Positionen only
        /// runs after the position itself is yielded.
        /// </summary>
        internal IEnumerable<GliederungCalculator.Positionwert> GetPrintablePositions(IEnumerable<GliederungCalculator.Positionwert> positions, bool checkVerdichtung = true)
        {
            foreach (GliederungCalculator.Positionwert positionwert in positions)
            {
                // Positions marked FromVerbund are never printed, and neither are their children.
                if (positionwert.FromVerbund)
                {
                    continue;
                }
                GliederungNumerierung numerierung = positionwert.Position.CurrentDaten.Numerierung;
                // Numbering filters apply only when checkVerdichtung is set, the numbering is not
                // Ohne, and Verdichtung is neither 0 nor OhneKontenausweis, so positions without
                // numbering always pass. Kurzform, tested last, keeps Buchstaben anywhere and
                // Arabisch only in Aktiva or Passiva, and drops Römisch.
                if (checkVerdichtung && numerierung != GliederungNumerierung.Ohne && settingsBilanz.ListeAnlSpiegel.Verdichtung != 0 && settingsBilanz.ListeAnlSpiegel.Verdichtung != ReportSettingsBilanz.BilanzVerdichtungen.OhneKontenausweis)
                {
                    if (settingsBilanz.ListeAnlSpiegel.Verdichtung == ReportSettingsBilanz.BilanzVerdichtungen.Gruppenverdichtung)
                    {
                        // Gruppenverdichtung keeps Buchstaben, Römisch and Arabisch positions and
                        // drops any other numbering.
                        if (numerierung != GliederungNumerierung.Buchstaben && numerierung != GliederungNumerierung.Römisch && numerierung != GliederungNumerierung.Arabisch)
                        {
                            continue;
                        }
                    }
                    else if (settingsBilanz.ListeAnlSpiegel.Verdichtung == ReportSettingsBilanz.BilanzVerdichtungen.Hauptverdichtung)
                    {
                        // Hauptverdichtung keeps Buchstaben and Römisch everywhere, and Arabisch
                        // only in Aktiva or Passiva; an Arabisch position in any other Bereich is
                        // dropped.
                        if (numerierung != GliederungNumerierung.Buchstaben && numerierung != GliederungNumerierung.Römisch)
                        {
                            if (numerierung != GliederungNumerierung.Arabisch)
                            {
                                continue;
                            }
                            if (positionwert.Position.Bereich != GliederungBereich.Aktiva && positionwert.Position.Bereich != GliederungBereich.Passiva)
                            {
                                continue;
                            }
                        }
                    }
                    else if (settingsBilanz.ListeAnlSpiegel.Verdichtung == ReportSettingsBilanz.BilanzVerdichtungen.Kurzform && numerierung != GliederungNumerierung.Buchstaben && (numerierung != GliederungNumerierung.Arabisch || (positionwert.Position.Bereich != GliederungBereich.Aktiva && positionwert.Position.Bereich != GliederungBereich.Passiva)))
                    {
                        continue;
                    }
                }
                // A position skips the account check only when NurBewegtePositionen is on and the
                // position IsVisible. Otherwise it needs a printable account of its own or one in
                // a printable descendant.
                if (!settingsBilanz.ListeAnlSpiegel.NurBewegtePositionen || !positionwert.IsVisible)
                {
                    bool flag = false;
                    // Only existence matters here: the loop stops at the first printable account.
                    foreach (GliederungCalculator.WertBase item in GetPrintableKonten(positionwert))
                    {
                        _ = item;
                        flag = true;
                        break;
                    }
                    if (!flag)
                    {
                        // Descendants are searched with the same filtering, so an account under a
                        // position dropped by Verdichtung does not keep this position.
                        foreach (GliederungCalculator.Positionwert positionwert2 in GetPrintablePositions(positionwert.Positionen, checkVerdichtung))
                        {
                            foreach (GliederungCalculator.WertBase item2 in GetPrintableKonten(positionwert2))
                            {
                                _ = item2;
                                flag = true;
                                break;
                            }
                            if (flag)
                            {
                                break;
                            }
                        }
                    }
                    if (!flag)
                    {
                        continue;
                    }
                }
                yield return positionwert;
                // The same recursion runs again for output, so descendant filtering is evaluated
                // twice for each kept position.
                foreach (GliederungCalculator.Positionwert current in GetPrintablePositions(positionwert.Positionen, checkVerdichtung))
                {
                    yield return current;
                }
            }
        }

        /// <summary>
        /// The two branches depend on opposite values of NurBewegtePositionen, so an account is
        /// yielded at most once.
        /// </summary>
        internal IEnumerable<GliederungCalculator.WertBase> GetPrintableKonten(GliederungCalculator.Positionwert pw)
        {
            foreach (GliederungCalculator.Positionkontenwert ie in pw.Konten)
            {
                // With NurBewegtePositionen on, an account needs Wirtschaftsgueter and at least
                // one AfaWgKonto with valid assets in some period of any zeitraeume list. Accounts
                // without Wirtschaftsgueter are dropped.
                if (settingsBilanz.ListeAnlSpiegel.NurBewegtePositionen && ie.Wirtschaftsgueter.Count > 0)
                {
                    bool flag = false;
                    foreach (List<GliederungCalculator.CalcZeitraum> zeitraumListe in zeitraeume.Values)
                    {
                        foreach (GliederungCalculator.CalcZeitraum cz in zeitraumListe)
                        {
                            if (GetKontoAfaKonten(ie).Any((Vallalia.Anlag.Lib.AfaWgKonto x) => x.HasValidWirtschaftsgueter(cz.Beginn, cz.Ende, AfaBetrachtungBilanz)))
                            {
                                flag = true;
                                break;
                            }
                        }
                        if (flag)
                        {
                            break;
                        }
                    }
                    if (flag)
                    {
                        yield return ie;
                    }
                }
                // With NurBewegtePositionen off, every account passes when a Kontenplan exists,
                // except a Sachkonto that has no number in that plan.
                if (!settingsBilanz.ListeAnlSpiegel.NurBewegtePositionen && TableList.Wirtschaftsjahr.Kontenplan != null && (!(ie.Konto is Sachkonto sachkonto) || !string.IsNullOrEmpty(sachkonto.GetKontonummer(TableList.Wirtschaftsjahr.Kontenplan.Nummer))))
                {
                    yield return ie;
                }
            }
        }

        /// <summary>
        /// Keeps the assets that have an AfaWg whose ParentWgId is zero or negative and that exist,
        /// under AfaBetrachtungBilanz, in at least one period of any zeitraeume list.
        /// </summary>
        internal IEnumerable<GliederungCalculator.WertBase> GetPrintableWirtschaftsgueter(GliederungCalculator.Positionkontenwert pkw)
        {
            foreach (GliederungCalculator.KontenWgWert current in pkw.Wirtschaftsgueter)
            {
                bool flag = false;
                foreach (List<GliederungCalculator.CalcZeitraum> zeitraumListe in zeitraeume.Values)
                {
                    foreach (GliederungCalculator.CalcZeitraum current2 in zeitraumListe)
                    {
                        if (current.AfaWg != null && current.AfaWg.ParentWgId <= 0 && current.AfaWg.IsExisting(current2.Beginn, current2.Ende, AfaBetrachtungBilanz))
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (flag)
                    {
                        break;
                    }
                }
                if (flag)
                {
                    yield return current;
                }
            }
        }
    }
}

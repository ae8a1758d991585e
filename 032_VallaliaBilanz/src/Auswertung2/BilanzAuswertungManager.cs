/*
 * Builds a BilanzAuswertung report tree from a GliederungCalculator outline and
 * AuswertungsEinstellungen settings. GetAuswertung creates a fresh manager for each call.
 * GetAuswertungInternal first loads the davon catalogue into the instance field that
 * GetKontenAndWerte and GetDavonText later read, so that load must come before any rows are built.
 * The periods come from GetZeitraeume. The row tree comes from the recursive GetPositionen, which
 * calls GetKontenAndWerte for each position to get account lines and davon sums. The tree is then
 * reshaped: the profit and loss sum rows are merged, an optional row for other moved accounts is
 * added and GuV children are lifted. Finally FilterVerdichtung prunes rows by area and level and
 * turns the remaining davon sums into text.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Vallalia.BusinessObjects;
using Vallalia.COM.Interop.CIL;
// using Vallalia.COM.Interop.VallaliaServer; // other version: namespace not in this build
// using Vallalia.DALC.Configuration; // other version: namespace not in this build
using Vallalia.Connector;
using Vallalia.Interfaces.BilanzViewLib;
using Vallalia.Interfaces.DumpViewLib;
using DrariRia.Models;
using Vallalia.Interfaces.PositionViewLib;
using Vallalia.Rechnungswesen;
using Vallalia.Anlag.Lib;
// using Vallalia.Rechnungswesen.Belegnummern; // other version: namespace not in this build
using DrariRia;
using System.Windows.Forms;

namespace Vallalia.Bilanz.Auswertung2
{
    /// <summary>
    /// Holds per-call state only: the davon catalogue loaded at the start of GetAuswertungInternal.
    /// The constructor is private and GetAuswertung creates a new instance for each report.
    /// </summary>
    internal class BilanzAuswertungManager
    {
        /// <summary>
        /// Catalogue of davon definitions keyed by davon number. GetKontenAndWerte looks numbers up
        /// with TryGetValue and skips unknown ones, while GetDavonText indexes it directly, so
        /// every non-negative number that reaches the text must exist here.
        /// </summary>
        Dictionary<int, DavonPositionen> davonPositionen;

        /// <summary>
        /// Private, so callers go through GetAuswertung, which pairs construction with the call
        /// that fills davonPositionen.
        /// </summary>
        private BilanzAuswertungManager() { }

        /// <summary>
        /// Runs the whole pipeline for one report. The steps below mutate result in place. The
        /// merge, extra-row and filter steps all work on the tree that GetPositionen built, so they
        /// must run in this order.
        /// </summary>
        private BilanzAuswertung GetAuswertungInternal(ManagerPool mp, GliederungCalculator bilanzGliederung, AuswertungsEinstellungen auswertungsEinstellungen)
        {
            // A T-account balance only supports levels up to MitKontenausweis. Any level with a
            // larger enum value is rejected before any data is loaded.
            if (auswertungsEinstellungen.AuswertungsTyp == Auswertung.TKontenBilanz && auswertungsEinstellungen.Verdichtungsform > AuswertungsVerdichtung.MitKontenausweis)
                throw new InvalidOperationException("Die T-Konten Bilanz kann nicht in einer unverdichteten Form dargestellt werden.");

            // This Mandant supplies the fiscal years, the legal form and the davon display rules
            // used in the steps below.
            Mandant mandant = bilanzGliederung.CheckLoadMandant(mp, bilanzGliederung.MandantPgId);

            // Must run before GetPositionen, because GetKontenAndWerte reads this catalogue for
            // each account.
            davonPositionen = mp.GetManager<SachkontenManager>().LoadDavonPositionen();

            // Zuerst alle Konten in der Gliederung holen und die Daten für die Davon-Positionen holen (falls die Daten in der Auswertung benötigt  werden)
            if (auswertungsEinstellungen.DavonPosition || auswertungsEinstellungen.DavonPositionVorjahr)
            {
                // Keyed by account Id, so an account used by several positions or data records is
                // loaded only once. The explicit cast throws InvalidCastException if a Konto in
                // the outline is not a Sachkonto.
                Dictionary<long, Sachkonto> ids = new Dictionary<long, Sachkonto>();
                foreach (GliederungPosition pos in bilanzGliederung.Gliederung.GetPositionen())
                {
                    foreach (GliederungPositionDaten pDaten in pos.Daten)
                    {
                        foreach (Konto kto in pDaten.Konten)
                        {
                            Sachkonto sacointKto = (Sachkonto)kto;
                            if (!ids.ContainsKey(sacointKto.Id))
                                ids.Add(sacointKto.Id, sacointKto);
                        }
                    }
                }
                // Skips the load call when the outline contains no accounts at all.
                if (ids.Count > 0)
                {
                    // Loads davon data for the collected accounts before the values are built
                    // below.
                    mp.GetManager<SachkontenManager>().LoadSachkontodatenDavonPositionen(ids.Values, false);
                }
            }




            // Rows, periods and values all hang off this object, and every later step changes it
            // in place.
            BilanzAuswertung result = new BilanzAuswertung();
            result.Stichtag = auswertungsEinstellungen.BilanzStichtag;
            long kontenplan;
            // The current period comes first and prior years follow; the merge below relies on
            // index 0 being the current period. The list is empty when no fiscal year contains the
            // key date.
            result.Zeitraeume = GetZeitraeume(mandant, auswertungsEinstellungen, out kontenplan);
            // The legal form must be loaded before GetPositionen, because GetKontenAndWerte asks
            // the Mandant for the legal form at the key date to decide where davon lines appear.
            if (!mandant.MandantRechtsformLoaded)
            {
                mp.GetManager<MandantManager>().LoadRechtsform(mandant);
            }

            // Computes the values of every outline position for all periods. GetPositionen below
            // turns these values into report rows.
            result.Gliederungswerte = bilanzGliederung.GetPositionswerte(
                mp,
                result.Stichtag,
                result.Zeitraeume,
                kontenplan,
                GliederungCalculator.GliederungswerteListenTypen.Default);
            result.DefaultStyle = auswertungsEinstellungen.Style;
            // Only the top-level rows are added here; GetPositionen attaches the child rows
            // recursively.
            result.AuswertungsPositionen.AddRange(this.GetPositionen(mandant, auswertungsEinstellungen, result, result.Gliederungswerte.Positionen));

            #region SG17 und SG18 in einer Zeile zusammenziehen wenn vorhanden

            // Collects at most one row of each of the two sum types. If either type occurs twice
            // anywhere in the tree, the dictionary is cleared and no merge happens.
            Dictionary<GliederungPositionstyp, BilanzAuswertungPosition> kapitalPos
                = new Dictionary<GliederungPositionstyp, BilanzAuswertungPosition>();
            foreach (BilanzAuswertungPosition pos in result.GetFlatList())
            {
                if (pos.Summenzeile == GliederungPositionstyp.SummeGuVFehlbetrag
                    || pos.Summenzeile == GliederungPositionstyp.SummeGuVUeberschuss)
                {
                    if (!kapitalPos.ContainsKey(pos.Summenzeile))
                        kapitalPos.Add(pos.Summenzeile, pos);
                    else
                    {
                        kapitalPos.Clear();
                        break;
                    }
                }
            }

            // The merge runs only when both rows exist exactly once. The row whose current-period
            // value is non-zero keeps the combined values and the other row is removed. Example:
            // deficit row -1200 and surplus row 0 in the current period; the deficit row gets
            // -1200 + 0 and the surplus row is dropped. If the deficit is 0, the surplus row
            // absorbs it instead.
            if (kapitalPos.ContainsKey(GliederungPositionstyp.SummeGuVFehlbetrag)
                && kapitalPos.ContainsKey(GliederungPositionstyp.SummeGuVUeberschuss))
            {
                if (kapitalPos[GliederungPositionstyp.SummeGuVFehlbetrag].Werte[result.Zeitraeume[0]] != 0.0m)
                {
                    // The values are added for every period, so the prior-year values of the
                    // removed row are carried over as well.
                    foreach (GliederungCalculator.CalcZeitraum zr in result.Zeitraeume)
                    {
                        kapitalPos[GliederungPositionstyp.SummeGuVFehlbetrag].Werte[zr]
                            += kapitalPos[GliederungPositionstyp.SummeGuVUeberschuss].Werte[zr];
                    }
                    result.RemovePosition(
                        kapitalPos[GliederungPositionstyp.SummeGuVUeberschuss]);
                }
                else
                {
                    foreach (GliederungCalculator.CalcZeitraum zr in result.Zeitraeume)
                    {
                        kapitalPos[GliederungPositionstyp.SummeGuVUeberschuss].Werte[zr]
                            += kapitalPos[GliederungPositionstyp.SummeGuVFehlbetrag].Werte[zr];
                    }
                    result.RemovePosition(
                        kapitalPos[GliederungPositionstyp.SummeGuVFehlbetrag]);
                }
            }

            #endregion

            // Fiscal year of the key date; when no year matches, it is null and the extra row
            // below is skipped.
            DrariRia.Wirtschaftsjahr selectedJahr = mandant.FindWirtschaftsjahr(auswertungsEinstellungen.BilanzStichtag);

            // The extra row for other moved accounts is built only for a normal closing and the
            // Kontenausweis report type.
            if (selectedJahr != null && selectedJahr.Abschlussart == Abschlussarten.Normal && auswertungsEinstellungen.AuswertungsTyp == Auswertung.Kontenausweis)
            {
                // Styled like the first top-level row, so at least one row must exist at this
                // point. The font size is fixed at 10 and the style is bold.
                BilanzAuswertungPosition sonstigePos = new BilanzAuswertungPosition(result);
                sonstigePos.Bezeichnung = "Sonstige bewegte Konten";
                sonstigePos.TextStyle = new AuswertungPositionStyle(result.AuswertungsPositionen[0].TextStyle.FamilyName, 10f, FontStyle.Bold);
                sonstigePos.WertStyle = new AuswertungPositionStyle(result.AuswertungsPositionen[0].WertStyle.FamilyName, 10f, FontStyle.Bold);
                sonstigePos.LeerzeilenNach = result.AuswertungsPositionen[0].LeerzeilenNach;
                sonstigePos.LeerzeilenVor = result.AuswertungsPositionen[0].LeerzeilenVor;
                // Fills the row with account lines and their sums from the balance sheet positions
                // before the row is appended at the end.
                GenereriereSonstigeKonten(mandant, auswertungsEinstellungen, result.Gliederungswerte, sonstigePos);
                result.AddPosition(sonstigePos);
            }

            // GuV Konten und Mischposten verbinden und zusammen auf eine Ebene schieben. (Aufrollen der GuV und Mischkonten)
            foreach (BilanzAuswertungPosition act in new List<BilanzAuswertungPosition>(result.AuswertungsPositionen))
            {
                // Iterates a copy of the top-level rows because AddPositionRange changes that
                // list. For the first Mischposten display row whose first child is an expense or
                // income balance, the children are lifted to the top level and the loop stops. Any
                // later such rows are left as they are.
                if (act.Summenzeile == GliederungPositionstyp.DisplayMischposten
                    && act.AuswertungsPositionen.Count > 0)
                {
                    if (act.AuswertungsPositionen[0].Summenzeile == GliederungPositionstyp.Aufwandssaldo
                        || act.AuswertungsPositionen[0].Summenzeile == GliederungPositionstyp.Ertragssaldo)
                    {
                        List<BilanzAuswertungPosition> temp = new List<BilanzAuswertungPosition>(act.AuswertungsPositionen);
                        // Cleared before the children are re-added, so they are not listed both
                        // under the old parent and at the top level.
                        act.AuswertungsPositionen.Clear();
                        result.AddPositionRange(temp);
                        break;
                    }
                }
            }

            // Pruning runs after all reshaping, so the rows added above, including the extra row,
            // are filtered too.
            this.FilterVerdichtung(auswertungsEinstellungen, result);

            // Flags the final row of the flattened tree; an empty report leaves nothing to flag.
            List<BilanzAuswertungPosition> flatList = result.GetFlatList();
            if (flatList.Count > 0)
                flatList[flatList.Count - 1].IsLast = true;
            return result;
        }

        /// <summary>
        /// Feeds every visible position of the two balance sheet sides into one extra row. Unlike
        /// normal rows, GetKontenAndWerte is called with sonstigeBewegteKonten true. Each account
        /// value is then also added to the row's own totals, with liability values negated.
        /// </summary>
        private void GenereriereSonstigeKonten(
                  Mandant mandant,
                  AuswertungsEinstellungen einst,
            GliederungCalculator.Gliederungswerte gliederungswerte,
            BilanzAuswertungPosition sonstigePos)
        {
            // Period value types of the whole list, passed to IsVisibleBy for each position so
            // that hidden positions contribute nothing.
            IList<KontenwertArt> zeitWw = gliederungswerte.ZeitraumListKontenwertarten;
            // Walks the flattened value tree, so each nested position contributes its own
            // accounts.
            foreach (GliederungCalculator.Positionwert pw in gliederungswerte.GetFlatPositions())
            {
                if (pw.IsVisibleBy(zeitWw))
                {
                    if (pw.Position.Bereich == GliederungBereich.Bilanzaktiva
                       || pw.Position.Bereich == GliederungBereich.Bilanzpassiva)
                    {
                        this.GetKontenAndWerte(mandant, pw, sonstigePos, einst, true);
                    }
                }
            }
        }

        /// <summary>
        /// Prunes the finished tree by area and level and turns the remaining davon sums into text.
        /// The local named remove ends up true for rows that stay and false for rows that are taken
        /// out.
        /// </summary>
        private void FilterVerdichtung(AuswertungsEinstellungen einst, BilanzAuswertung ausw)
        {
            foreach (BilanzAuswertungPosition pos in ausw.GetFlatList())
            {
                // Bitwise test: true only when every bit of the row's area is also set in the area
                // chosen in the settings. Rows outside the chosen areas therefore leave the
                // report.
                bool remove = (int)pos.BilanzBereich == ((int)einst.BilanzBereich & (int)pos.BilanzBereich);
                if (remove)
                {
                    // Balance sheet rows stay when their outline level number is at most the
                    // numeric value of the chosen level.
                    if (pos.BilanzBereich == BilanzBereich.Aktiva || pos.BilanzBereich == BilanzBereich.Passiva)
                        remove = (int)pos.OriginalNummerierung <= (int)einst.Verdichtungsform;
                    else
                    {
                        // Profit and loss rows use fixed limits. For the two coarser settings,
                        // levels below 4 stay; for MitKontenausweis, levels below 5 stay. Any
                        // other setting keeps the row unchanged.
                        switch (einst.Verdichtungsform)
                        {
                            case AuswertungsVerdichtung.OhneKontenausweis:
                            case AuswertungsVerdichtung.Gruppenverdichtung:
                                remove = (int)pos.OriginalNummerierung < 4;
                                break;
                            case AuswertungsVerdichtung.MitKontenausweis:
                                remove = (int)pos.OriginalNummerierung < 5;
                                break;
                        }
                    }
                }

                // Überprüfe das wenn Konten auf der aktuellen Position sind, ob diese Konten Erfolgskonten sind.
                // Wenn ja, so lösche die Position.
                if (remove && pos.TmpKonten.Count > 0)
                {
                    // If every account recorded for the row is a Sachkonto with one of the seven
                    // listed functions, the row is taken out even though it passed the checks
                    // above. A single other account, or an account that is not a Sachkonto, keeps
                    // the row.
                    bool isKto = true;
                    foreach (Konto konto in pos.TmpKonten.Values)
                    {
                        Sachkonto sk = konto as Sachkonto;
                        if (sk == null
                            || (sk.Funktion != Kontenfunktionen.Auflösung_eines_sonst_empf_Leistungszuschusses
                            && sk.Funktion != Kontenfunktionen.Auflösung_eines_v_Unternehmen_empf_Leistungszuschusses
                            && sk.Funktion != Kontenfunktionen.Bestandskonto
                            && sk.Funktion != Kontenfunktionen.JahresergebnisVortragsKonto
                            && sk.Funktion != Kontenfunktionen.UEBERTRAG_AUF_NEUE_RECHNUNG
                            && sk.Funktion != Kontenfunktionen.UEBERTRAG_AUS_ALTER_RECHNUNG
                            && sk.Funktion != Kontenfunktionen.WIRTSCHAFTSJAHRALTK))
                        {
                            isKto = false;
                            break;
                        }
                    }
                    if (isKto)
                        remove = false;
                }
                if (!remove)
                {
                    // Top-level rows are simply removed from the report list. Rows with a parent
                    // first hand their davon sums up, so the amounts are not lost with the row.
                    if (pos.ParentPosition == null)
                        ausw.AuswertungsPositionen.Remove(pos);
                    else
                    {
                        // Copy of the row's davon sums, merged into the parent for each number and
                        // period. Example: the child has number 3 with 500 in the current period
                        // and the parent has number 3 with 200, so the parent ends with 700.
                        Dictionary<int, Dictionary<GliederungCalculator.CalcZeitraum, decimal>> davPos =
                            new Dictionary<int, Dictionary<GliederungCalculator.CalcZeitraum, decimal>>(pos.GetDavonPositionen());
                        BilanzAuswertungPosition ParentPos = pos.ParentPosition;
                        foreach (int key in davPos.Keys)
                        {
                            if (!ParentPos.DDavonPositionen.ContainsKey(key))
                                ParentPos.DDavonPositionen.Add(key, new Dictionary<GliederungCalculator.CalcZeitraum, decimal>());
                            foreach (GliederungCalculator.CalcZeitraum zeitraum in davPos[key].Keys)
                            {
                                if (!ParentPos.DDavonPositionen[key].ContainsKey(zeitraum))
                                    ParentPos.DDavonPositionen[key].Add(zeitraum, 0);
                                ParentPos.DDavonPositionen[key][zeitraum] += davPos[key][zeitraum];
                            }
                        }
                        // The parent's text is rebuilt after each merge, so it reflects every
                        // child removed so far.
                        ParentPos.DavonPositionen = this.GetDavonText(ParentPos.DDavonPositionen, ausw, einst);
                        ParentPos.AuswertungsPositionen.Remove(pos);
                    }
                }
                else
                {
                    // Sollten noch Davon Positionen übrigbleiben, so sollen sie aufgelöst werden in den Text. z.B. Aktiva da als Aktiva 3.1 Eigene Anteile
                    pos.DavonPositionen = GetDavonText(pos.DDavonPositionen, ausw, einst); // Text auflösen. string.join mit \r\n
                }
            }
        }

        /// <summary>
        /// Builds the davon text for one row from sums keyed by davon number and period. Only
        /// numbers with a value for the current period produce output. A prior-year value is
        /// appended only when that period is valid and present. Returns null when no number
        /// qualifies.
        /// </summary>
        private string GetDavonText(Dictionary<int, Dictionary<GliederungCalculator.CalcZeitraum, decimal>> dDavPos, BilanzAuswertung auswertung,
            AuswertungsEinstellungen auswertungsEinstellungen)
        {
            string result = null;
            // The current and prior periods come from the report itself, not from the position the
            // sums belong to.
            GliederungCalculator.CalcZeitraum zeitraum = auswertung.GetAktuellZeitraum();
            GliederungCalculator.CalcZeitraum vjZeitraum = auswertung.GetVorjahrZeitraum();
            foreach (int nr in dDavPos.Keys)
            {
                // Wenn Zeitraum und DavonNr vorhanden ist
                if (dDavPos[nr].ContainsKey(zeitraum))
                {
                    // Davon positionen von der Sachkonto
                    DavonPositionen pos = null;
                    
                    // Spezialfall Davon nicht gedeckt
                    if (nr < 0)
                    {
                        // Negative numbers are not in the catalogue, so they get a fixed label
                        // instead of a lookup.
                        pos = new DavonPositionen();
                        pos.DavonText = "davon nicht gedeckt";
                    }
                    else
                    {
                        // Direct indexing: a non-negative number missing from the catalogue throws
                        // KeyNotFoundException.
                        pos = davonPositionen[nr];
                    }
                    // DAvon text getten
                    if (!String.IsNullOrEmpty(result))
                        result += Environment.NewLine;
                    // Für die Auswertung Zeilenumbrüche entfernen wenn gwünscht
                    string bezeichnung = auswertungsEinstellungen.RemoveNewLinesInBez ? BilanzAuswertungHelper.RemoveNewLines(pos.DavonText, false) : pos.DavonText;
                    // Each entry is a label line followed by an amount line; with
                    // RemoveNewLinesInBez these lines are indented by three and five spaces.
                    // Example without that option, label X, 1234.5 current and 1000 prior: a line
                    // reading - X, then EUR 1,234.50 / Vj: 1,000.00, using the current culture's
                    // separators. A following entry is preceded by an extra line break.
                    result += (auswertungsEinstellungen.RemoveNewLinesInBez ? "   " : "") + "- " + bezeichnung + Environment.NewLine;
                    result += (auswertungsEinstellungen.RemoveNewLinesInBez ? "     " : "") + String.Format("EUR {0:N2}", dDavPos[nr][zeitraum]);
                    if (vjZeitraum.IsValid && dDavPos[nr].ContainsKey(vjZeitraum))
                        result += String.Format(" / Vj: {0:N2}", dDavPos[nr][vjZeitraum]);
                }
            }
            return result;
        }

        /// <summary>
        /// Recursively turns position values into report rows; i counts the rows created at this
        /// level and drives the generated numbering. A skipped position also drops its whole
        /// subtree, because the recursion happens only for rows that are created.
        /// </summary>
        private List<BilanzAuswertungPosition> GetPositionen(
            Mandant mandant,
            AuswertungsEinstellungen einst,
            BilanzAuswertung ausw,
            IEnumerable<GliederungCalculator.Positionwert> positionswerte)
        {
            List<BilanzAuswertungPosition> result = new List<BilanzAuswertungPosition>();
            int i = 0;
            IList<KontenwertArt> zeitWw = ausw.Gliederungswerte.ZeitraumListKontenwertarten;
            foreach (GliederungCalculator.Positionwert pw in positionswerte)
            {
                // Positions that come from a Verbund are not shown in a balance sheet outline.
                if (pw.FromVerbund
                    && pw.Position.Gliederung.Typ == Gliederungstyp.Bilanz)
                    continue;

                // With NurBewegtePositionen a position must be moved in the period value types to
                // be shown. Without that setting every position counts as moved.
                bool bewegt = einst.NurBewegtePositionen ? pw.IsVisibleBy(null, zeitWw, true) : true;
                // Capital, capital deficit and expense or income balance positions never become
                // rows here, and neither do non-reporting positions when only reporting ones are
                // wanted.
                if (!bewegt
                    || pw.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.Kapitalfehlbetrag
                    || pw.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.Kapital
                    || pw.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.Aufwandssaldo
                    || pw.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.Ertragssaldo
                    || (einst.NurBerichtendePositionen && pw.Position.CurrentDaten.KeinBericht))
                    continue;

                // Each row is linked to the report when it is constructed.
                BilanzAuswertungPosition ap = new BilanzAuswertungPosition(ausw);
                ap.Bezeichnung
                    = pw.Position.CurrentDaten.Gliederungstext;
                ap.TextStyle
                    = new AuswertungPositionStyle(pw.Position.CurrentDaten.FontNameDisplay, pw.Position.CurrentDaten.FontSizeDisplay, pw.Position.CurrentDaten.FontStyle);
                // Values always use 10 pt regular in the position's font, whatever size the text
                // uses.
                ap.WertStyle = new AuswertungPositionStyle(pw.Position.CurrentDaten.FontNameDisplay, 10.0f, FontStyle.Regular);
                ap.LeerzeilenNach = 1;
                ap.LeerzeilenVor = 0;
                ap.Summenzeile = pw.Position.CurrentDaten.Positionstyp;
                // A formula counts only when formulas are allowed and the formula text is
                // non-empty. FormelInSum also needs the position value's own flag.
                ap.Formel = pw.Position.CurrentDaten.FormelErlauben && !String.IsNullOrEmpty(pw.Position.CurrentDaten.Formel);
                ap.FormelInSum = ap.Formel && pw.FormelUebernahmeInSumme;
                // Kept for FilterVerdichtung, which compares this number with the chosen level.
                ap.OriginalNummerierung = pw.Position.CurrentDaten.Numerierung;
                // Outline areas not listed here leave BilanzBereich at its default value.
                switch (pw.Position.Bereich)
                {
                    case GliederungBereich.Bilanzaktiva:
                        ap.BilanzBereich = BilanzBereich.Aktiva;
                        break;
                    case GliederungBereich.Bilanzaufwand:
                        ap.BilanzBereich = BilanzBereich.Aufwand;
                        break;
                    case GliederungBereich.Bilanzertrag:
                        ap.BilanzBereich = BilanzBereich.Ertrag;
                        break;
                    case GliederungBereich.Bilanzpassiva:
                        ap.BilanzBereich = BilanzBereich.Passiva;
                        break;
                }
                switch (pw.Position.CurrentDaten.Zusatzauswertung)
                {
                    case GliederungZusatzauswertung.Anlagenspiegel:
                        ap.Zusatzauswertung = Zusatzauswertung.Anlagespiegel;
                        break;
                    case GliederungZusatzauswertung.Kapitalspiegel:
                        ap.Zusatzauswertung = Zusatzauswertung.Kapitalspiegel;
                        break;
                    default:
                        ap.Zusatzauswertung = Zusatzauswertung.Keine;
                        break;
                }
                ap.NichtWeiterNummerieren = pw.Position.CurrentDaten.NumerierungNeubeginnen;
                ap.NummerierungUnterdruecken = !pw.Position.CurrentDaten.NumerierungAnzeigen;
                ap.Kennzeichen100Prozent = pw.Position.CurrentDaten.Kz100Proz;

                // Each row gets an entry for every period of the outline, starting at 0. A
                // position that can't show its own value shows the sum of its child positions
                // instead.
                foreach (GliederungCalculator.CalcZeitraum zr in ausw.Gliederungswerte.ZeitraumList)
                {
                    if (!ap.Werte.ContainsKey(zr))
                        ap.AddWerte(zr, 0);
                    if (pw.CanDisplayValue)
                        ap.Werte[zr] += pw.GetWert(zr);
                    else
                        ap.Werte[zr] += pw.GetWertSummePositionen(zr);
                }

                // Adds the account lines and davon sums. In this normal mode the row totals set
                // above are not changed.
                this.GetKontenAndWerte(mandant, pw, ap, einst, false);

                if (pw.Position.CurrentDaten.NumerierungAnzeigen)
                {
                    // Without the moved-rows filter, the number is generated from the sibling
                    // index i. With the filter, the value's own numbering is used.
                    if (!einst.NurBewegtePositionen)
                        ap.Nummerierung = Gliederung.GetNummerierung(pw.Position.CurrentDaten.Numerierung, i);
                    else
                        ap.Nummerierung = pw.Numerierung;
                    if (!String.IsNullOrEmpty(ap.Nummerierung))
                    {
                        // A space separates number and text only when the text has no right
                        // indent. If the text contains a carriage return and line breaks are kept,
                        // the number also gets a line break.
                        string trimmer = einst.IndentBezRight == 0 ? " " : String.Empty;
                        ap.Nummerierung += trimmer;
                        if (!einst.RemoveNewLinesInBez
                            && !String.IsNullOrEmpty(ap.Bezeichnung)
                            && ap.Bezeichnung.Contains("\r"))
                            ap.Nummerierung += Environment.NewLine + trimmer;
                    }
                    // In a T-account balance the numbers of liability rows get one more trailing
                    // space.
                    if (!String.IsNullOrEmpty(ap.Nummerierung)
                        && einst.AuswertungsTyp == Auswertung.TKontenBilanz
                        && ap.BilanzBereich == BilanzBereich.Passiva)
                    {
                        ap.Nummerierung += " ";
                    }
                }
                // Example: siblings A, B and C, with the restart flag set on B, get the indexes 0,
                // 1 and 1, because B does not advance the counter.
                if (!pw.Position.CurrentDaten.NumerierungNeubeginnen)
                    i++;
                result.Add(ap);
                // The row is added before its children are built, and the recursive call starts
                // the child numbering at 0.
                ap.AddPositionRange(GetPositionen(mandant, einst, ausw, pw.Positionen));
            }
            return result;
        }

        /// <summary>
        /// Adds one account line for each account of a position value to pos and collects davon
        /// sums per davon number for the current and prior period. In normal mode the lines are
        /// kept only at MitKontenausweis. With sonstigeBewegteKonten the account values also
        /// accumulate into pos.Werte, which lets one row gather accounts from many positions.
        /// </summary>
        private void GetKontenAndWerte(
            Mandant mandant,
            GliederungCalculator.Positionwert pw,
            BilanzAuswertungPosition pos,
            AuswertungsEinstellungen einst,
            bool sonstigeBewegteKonten)
        {
            // The current period is the first entry of the value list and the prior year is the
            // second. A missing entry becomes a default CalcZeitraum, and the prior period is used
            // only when IsValid holds.
            GliederungCalculator.CalcZeitraum aktuell = pw.WerteListe.ZeitraumList.Count > 0 ? pw.WerteListe.ZeitraumList[0] : new GliederungCalculator.CalcZeitraum();
            GliederungCalculator.CalcZeitraum vorjahr = pw.WerteListe.ZeitraumList.Count > 1 ? pw.WerteListe.ZeitraumList[1] : new GliederungCalculator.CalcZeitraum();
            // Davon sums for this call only, keyed first by davon number and then by period.
            Dictionary<int, Dictionary<GliederungCalculator.CalcZeitraum, decimal>> davPos = new Dictionary<int, Dictionary<GliederungCalculator.CalcZeitraum, decimal>>();

            // Konten sortiert holen
            List<GliederungCalculator.WertBase> tmpKonten = new List<GliederungCalculator.WertBase>();
            foreach (GliederungCalculator.WertBase kt in pw.Konten)
                tmpKonten.Add(kt);
            // A capital deficit value is handled as an extra line after the real accounts.
            if (pw.Kapitalfehlbetrag != null)
                tmpKonten.Add(pw.Kapitalfehlbetrag);

            for (int i = 0; i < tmpKonten.Count; i++)
            {
                GliederungCalculator.WertBase kt = tmpKonten[i];
                BilanzAuswertungPositionKonto konto
                    = new BilanzAuswertungPositionKonto(pos);
                // Lines that are not real accounts keep Id 0.
                konto.KontoId = 0;
                konto.KontoBezeichnung = kt.Bezeichnung;
                GliederungCalculator.Positionkontenwert pkt = kt as GliederungCalculator.Positionkontenwert;
                if (pkt != null)
                {
                    konto.KontoId = pkt.Konto.Id;
                    konto.KontoNummer = pkt.Kontonummer;
                    // The annual-report name wins over the bookkeeping name when it is set; the
                    // same order applies to the foreign-language names.
                    konto.KontoBezeichnung
                        = String.IsNullOrEmpty(pkt.Konto.BezeichnungJAB) ? pkt.Konto.BezeichnungFibu : pkt.Konto.BezeichnungJAB;
                    string bezeichnungFremd = String.IsNullOrEmpty(pkt.Konto.BezeichnungFremdJAB) ? pkt.Konto.BezeichnungFremd
                        : pkt.Konto.BezeichnungFremdJAB;
                    // NurFremdbezeichnung replaces the name even when the foreign name is empty.
                    // The combined option appends the foreign name on a new line only when one
                    // exists.
                    if (einst.NurFremdbezeichnung)
                        konto.KontoBezeichnung = bezeichnungFremd;
                    else if (einst.KontoUndFremdbezeichnungAnzeigen && !String.IsNullOrEmpty(bezeichnungFremd))
                        konto.KontoBezeichnung += "\n" + bezeichnungFremd;
                }
                else if (kt is GliederungCalculator.Kapitalfehlbetrag)
                {
                    konto.KontoNummer = "0000";
                    konto.KontoBezeichnung = "Kapitalfehlbetrag";
                }
                // Ordnungszahl records the input order, with the deficit line last.
                konto.Ordnungszahl = i;
                foreach (GliederungCalculator.CalcZeitraum zr in kt.WerteListe.ZeitraumList)
                {
                    decimal wert = kt.GetWert(zr);
                    if (sonstigeBewegteKonten)
                    {
                        // Only for the extra row: liability values are negated before they are
                        // added to the row.
                        if (pw.Position.Bereich == GliederungBereich.Bilanzpassiva)
                            wert = -wert;

                        if (!pos.Werte.ContainsKey(zr))
                            pos.AddWerte(zr, 0);
                        pos.Werte[zr] += wert;
                    }

                    konto[zr] = wert;
                    // Each non-zero account is recorded once by Id. FilterVerdichtung later checks
                    // the functions of these accounts.
                    if (wert != 0 && pkt != null && !pos.TmpKonten.ContainsKey(pkt.Konto.Id))
                        pos.TmpKonten.Add(pkt.Konto.Id, pkt.Konto); // Tmp Konten nutzen für das merken von allen Konten, damit sie nicht doppelt in Davon Positionen gemerkt werden
                }

                // Möglichkeit das Konto in einer normalen Auswertung hinzuzufügen (also nicht,
                // wie in GoB-Bestaetigungsberichtes als Davon-Position)
                if (einst.Verdichtungsform == AuswertungsVerdichtung.MitKontenausweis)
                    pos.Konten.Add(konto);
                // Prüfung ob die Davon Positionen hinzugefügt werden müssen.
                else if (pkt != null
                    && einst.DavonPosition
                    && pw.Position.CurrentDaten.DavonPosition != GliederungJahresansicht.None)
                {
                    // Reached only below MitKontenausweis, for a real account whose settings and
                    // outline position both request davon lines. Accounts that are not a
                    // Sachkonto, or that have no davon assignments, add nothing.
                    Sachkonto kto = pkt.Konto as Sachkonto;
                    if (kto != null
                        && kto.CurrentDaten.DavonPositionen.Count > 0)
                    {
                        // Legal form valid at the position's key date, used below to choose where
                        // each davon line is shown.
                        MandantRechtsform mandantRechtform = mandant.FindRechtsform(pw.WerteListe.Stichtag);
                        foreach (DavonPositionen dPos in kto.CurrentDaten.DavonPositionen)
                        {
                            // Ist die Positionsvariable gefüllt, dann ist die Davon Position vorhanden
                            DavonPositionen dPosVariable;
                            // Assignments whose number is not in the catalogue are skipped.
                            if (this.davonPositionen.TryGetValue(dPos.DavonNr, out dPosVariable))
                            {
                                // Davon Jahr-Position hinzufüghen?
                                if (dPos.BilRUG == BooleanDefaultable.Default
                                    || ((dPos.BilRUG != BooleanDefaultable.True || pw.Position.Gliederung.IsBilRUG)
                                        && (dPos.BilRUG != BooleanDefaultable.False || !pw.Position.Gliederung.IsBilRUG)))
                                {
                                    // The BilRUG check above passes for Default, for True only in
                                    // a BilRUG outline and for False only outside one. hinzufuegen
                                    // then depends on the row's area, and display kinds not listed
                                    // in the switch leave it false.
                                    bool hinzufuegen = false;
                                    Rechtsformen? rechtsform = mandantRechtform != null ? mandantRechtform.Rechtsform?.RF : null;
                                    // When no legal form is found, GetValueOrDefault passes the
                                    // default Rechtsformen value.
                                    switch (dPosVariable.GetAnzeige(rechtsform.GetValueOrDefault()))
                                    {
                                        case Anzeigebereiche.NurAktiva: // other version: A
                                            hinzufuegen = pos.BilanzBereich == BilanzBereich.Aktiva;
                                            break;
                                        case Anzeigebereiche.AktivaGundV: // other version: AAufwandErtrag
                                            hinzufuegen = pos.BilanzBereich == BilanzBereich.Aktiva
                                                || pos.BilanzBereich == BilanzBereich.Aufwand || pos.BilanzBereich == BilanzBereich.Ertrag;
                                            break;
                                        case Anzeigebereiche.AktivaPassiva: // other version: AAufwandErtragsteuerung
                                            hinzufuegen = pos.BilanzBereich == BilanzBereich.Aktiva || pos.BilanzBereich == BilanzBereich.Passiva;
                                            break;
                                        case Anzeigebereiche.GundV: // other version: AAufwandErtragsteuerungErtrag
                                            hinzufuegen = pos.BilanzBereich == BilanzBereich.Aufwand || pos.BilanzBereich == BilanzBereich.Ertrag;
                                            break;
                                        case Anzeigebereiche.Immer: // other version: Alle
                                            hinzufuegen = true;
                                            break;
                                        case Anzeigebereiche.NurPassiva: // other version: P
                                            hinzufuegen = pos.BilanzBereich == BilanzBereich.Passiva;
                                            break;
                                        case Anzeigebereiche.PassivaGundV: // other version: PAufwandErtrag
                                            hinzufuegen = pos.BilanzBereich == BilanzBereich.Passiva
                                                || pos.BilanzBereich == BilanzBereich.Aufwand || pos.BilanzBereich == BilanzBereich.Ertrag;
                                            break;
                                    }
                                    if (hinzufuegen)
                                    {
                                        // Sums are built from the account line's values. Example:
                                        // two accounts with 300 and 200 for the same davon number
                                        // give 500 for the current period.
                                        if (!davPos.ContainsKey(dPosVariable.DavonNr))
                                            davPos.Add(dPosVariable.DavonNr, new Dictionary<GliederungCalculator.CalcZeitraum, decimal>());

                                        // Davon Jahr-Position summieren
                                        if (!davPos[dPosVariable.DavonNr].ContainsKey(aktuell))
                                            davPos[dPosVariable.DavonNr].Add(aktuell, 0.0m);
                                        davPos[dPosVariable.DavonNr][aktuell] += konto[aktuell];

                                        // Davon Jahr Vorjahr-Position summieren
                                        if (einst.DavonPositionVorjahr && vorjahr.IsValid)
                                        {
                                            // Prior-year sums need both the setting and a valid
                                            // second period.
                                            if (!davPos[dPosVariable.DavonNr].ContainsKey(vorjahr))
                                                davPos[dPosVariable.DavonNr].Add(vorjahr, 0.0m);
                                            davPos[dPosVariable.DavonNr][vorjahr] += konto[vorjahr];
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            // Sorts by the line type's own ordering. This runs in every mode, even when this call
            // added no lines.
            pos.Konten.Sort();
            // Unless empty accounts are wanted, lines that are zero in every period of the value
            // list are removed. The local removeKonto is true for lines that stay.
            if (!einst.LoadEmptyKonten)
            {
                List<BilanzAuswertungPositionKonto> konten2Remove = new List<BilanzAuswertungPositionKonto>();
                foreach (BilanzAuswertungPositionKonto kto in pos.Konten)
                {
                    bool removeKonto = false;
                    foreach (GliederungCalculator.CalcZeitraum zr in pw.WerteListe.ZeitraumList)
                    {
                        if (kto[zr] != 0)
                        {
                            removeKonto = true;
                            break;
                        }
                    }
                    if (!removeKonto)
                        konten2Remove.Add(kto);
                }
                // Removal happens in a second pass, outside the enumeration of pos.Konten.
                foreach (BilanzAuswertungPositionKonto kto in konten2Remove)
                {
                    pos.Konten.Remove(kto);
                }
            }
            #region DavonPositionen löschen wenn 0
            // Davon numbers whose sums are zero in every recorded period are dropped. The local
            // delete is true for numbers that stay.
            List<int> davKeys = new List<int>();
            foreach (int key in davPos.Keys)
            {
                bool delete = false;
                foreach (GliederungCalculator.CalcZeitraum zr in davPos[key].Keys)
                {
                    if (davPos[key][zr] != 0)
                    {
                        delete = true;
                        break;
                    }
                }
                if (!delete)
                    davKeys.Add(key);
            }
            foreach (int key in davKeys)
            {
                davPos.Remove(key);
            }
            #endregion
            // Replaces any davon dictionary from an earlier call for the same row instead of
            // adding to it. FilterVerdichtung and GetDavonText read this dictionary.
            pos.DDavonPositionen = new Dictionary<int, Dictionary<GliederungCalculator.CalcZeitraum, decimal>>(davPos);
        }

        
        /// <summary>
        /// Builds the period list: first the fiscal year containing the key date, then up to
        /// AnzahlVorjahre earlier periods, stopping at the first period without a fiscal year. Also
        /// returns the chart of accounts number of the first year, or 0.
        /// </summary>
        private static List<GliederungCalculator.CalcZeitraum> GetZeitraeume(Mandant mandant, AuswertungsEinstellungen auswertungsEinstellungen, out long kontenplan)
        {
            List<GliederungCalculator.CalcZeitraum> result = new List<GliederungCalculator.CalcZeitraum>();
            DateTime gesStichtag = auswertungsEinstellungen.BilanzStichtag;
            Wirtschaftsjahr jahr = mandant.FindWirtschaftsjahr(gesStichtag);
            Wirtschaftsjahr firstJahr = jahr;
            if (jahr == null)
            {
                kontenplan = 0;
                return result;
            }
            // With NurEbWerte every period carries the EB value kind; otherwise none.
            GliederungCalculator.Kontenwert eb = auswertungsEinstellungen.NurEbWerte ? GliederungCalculator.Kontenwert.EB : GliederungCalculator.Kontenwert.None;
            // The current period covers the whole fiscal year, or with BisStichtag only the span
            // from its start to the key date.
            if (!auswertungsEinstellungen.BisStichtag)
                result.Add(new GliederungCalculator.CalcZeitraum(jahr.Beginndatum, jahr.Endedatum, auswertungsEinstellungen.UseableWertArt(), eb));
            else
                result.Add(new GliederungCalculator.CalcZeitraum(jahr.Beginndatum, gesStichtag, auswertungsEinstellungen.UseableWertArt(), eb));

            for (int i = 0; i < auswertungsEinstellungen.AnzahlVorjahre; i++)
            {
                // Whole-year mode finds the previous year through the day before the current
                // year's start.
                if (!auswertungsEinstellungen.BisStichtag)
                    jahr = mandant.FindWirtschaftsjahr(jahr.Beginndatum.AddDays(-1));
                else
                {
                    // Key-date mode moves the date back 12 months, and a month-end key date stays
                    // at month end. Example: the last day of February in a common year minus 12
                    // months gives the 28th of a leap-year February, which is then moved to the
                    // 29th.
                    gesStichtag = gesStichtag.AddMonths(-12);
                    if (auswertungsEinstellungen.BilanzStichtag.Day == DateTime.DaysInMonth(auswertungsEinstellungen.BilanzStichtag.Year, auswertungsEinstellungen.BilanzStichtag.Month))
                        gesStichtag = new DateTime(gesStichtag.Year, gesStichtag.Month, DateTime.DaysInMonth(gesStichtag.Year, gesStichtag.Month));
                    jahr = mandant.FindWirtschaftsjahr(gesStichtag);
                    // The found year is replaced by a new object spanning from its start to the
                    // shifted key date, so each prior period covers the same part of its year.
                    if (jahr != null)
                        jahr = new Wirtschaftsjahr() { Beginndatum = jahr.Beginndatum, Endedatum = gesStichtag }; // Wegen geschaltjahr 2012 / 2011 (2012 hat ein geschalttag und so kommt man manchmal auf den vorherigen tag)
                }
                // A missing year ends the list, so there can be fewer prior periods than
                // requested.
                if (jahr == null)
                    break;
                result.Add(new GliederungCalculator.CalcZeitraum(jahr.Beginndatum, jahr.Endedatum, auswertungsEinstellungen.UseableWertArt(), eb));
            }

            // The chart of accounts comes from the current year only, and is 0 when that year has
            // none.
            kontenplan = firstJahr.Kontenplan == null ? 0 : firstJahr.Kontenplan.Nummer;

            return result;
        }

        /// <summary>
        /// Gibt eine BilanzAuswertung zurück
        /// </summary>
        /// <param name="mp">
        /// ManagerPool
        /// </param>
        /// <param name="bilanzGliederung">
        /// Die Gliederung für die Auswertung.
        /// </param>
        /// <param name="auswertungsEinstellungen">
        /// Die Einstellungen für die Auswertung.
        /// </param>
        /// <returns></returns>
        internal static BilanzAuswertung GetAuswertung(ManagerPool mp, GliederungCalculator bilanzGliederung, AuswertungsEinstellungen auswertungsEinstellungen)
        {
            // Each call gets a new instance, so the davon catalogue field is never shared between
            // reports.
            BilanzAuswertungManager auswertungsmanager = new BilanzAuswertungManager();
            return auswertungsmanager.GetAuswertungInternal(mp, bilanzGliederung, auswertungsEinstellungen);
        }
    }
}

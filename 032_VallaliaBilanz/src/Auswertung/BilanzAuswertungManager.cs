/*
 * Builds a balance-sheet evaluation for one client and one outline. The constructor loads the
 * client, its account master, its periods and the outline definition, and keeps them in fields.
 * The static GetAuswertung creates an instance and calls the private GetAuswertung. That method
 * opens a BilanzBerechnung, picks the period columns, collects the moved rows and loads the davon
 * definitions into the shared davonPositionen field. It then walks the outline recursively into a
 * tree of positions carrying values, accounts and davon amounts. Post-processing merges two
 * special summary rows, may append a block of other moved accounts, filters rows by area and
 * condensation level, and flags the final row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Vallalia.Data;
using Vallalia.Interop.Auswertungen;
using Vallalia.Stamm;
using Vallalia.Stamm.Gliederungen;

namespace Vallalia.Bilanz.Auswertung
{
    /// <summary>
    /// Diese Klasse beinhaltet Lader und Aufbereitungsfunktionen
    /// für die Auswertungen des COM-Servers.
    /// </summary>
    class BilanzAuswertungManager
    {
        #region Private Fields
        /// <summary>
        /// Kept only so that GetAuswertung can hand drive, client and outline to BilanzBerechnung;
        /// later steps receive these values rather than an open connection.
        /// </summary>
        private string wmdrive;
        private uint mandantNr;
        private uint bilanzGliederung;
        private readonly AuswertungBilanz auswertungBilanz;
        private readonly Mandant mandant;
        /// <summary>
        /// Account master of the client, used by FilterVerdichtung and GetKontenAndWerte to turn a
        /// stored account number back into a Konto.
        /// </summary>
        private readonly Konten kontenStamm;
        /// <summary>
        /// Period master, read by LadeZeitraeume to find the current and earlier periods for the
        /// cut-off date.
        /// </summary>
        private readonly Zeitraeume zeitraeumeStamm;
        /// <summary>
        /// Davon definitions keyed by their Nummer. The field is rebuilt on each GetAuswertung call
        /// and must be filled before GetPositionen runs, because GetKontenAndWerte and GetDavonText
        /// look entries up in it.
        /// </summary>
        private Dictionary<int, DavonPosition> davonPositionen;
        #endregion

        #region Constructor
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="wmdrive"></param>
        /// <param name="mandantNr"></param>
        /// <param name="bilanzGliederung"></param>
        public BilanzAuswertungManager(string wmdrive, uint mandantNr, uint bilanzGliederung)
        {
            this.wmdrive = wmdrive;
            this.mandantNr = mandantNr;
            this.bilanzGliederung = bilanzGliederung;

            // The three connections live only inside this constructor. Everything the evaluation
            // needs afterwards is copied into fields before they are disposed.
            using (VallaliaDbConnection configConnectionFileSystem = new VallaliaDbConnection(wmdrive, VallaliaDbTypEnum.Org, true))
            using (VallaliaDbConnection dbConnectionCommonData = new VallaliaDbConnection(wmdrive, VallaliaDbTypEnum.Rew, true))
            using (VallaliaDbConnection dbConnectionBookingFacts = new VallaliaDbConnection(wmdrive, VallaliaDbTypEnum.Rew, mandantNr, true))
            {
                // Mandantenstamm mit Sachkontenstamm laden und verknüpfen
                mandant = MandantenManager.LoadMandant<Mandant>(configConnectionFileSystem, mandantNr);
                // Order matters here: the account master is read from mandant on the next line,
                // after LoadSachkonten has run with the freshly loaded mandant.
                MandantenManager.LoadSachkonten(wmdrive, dbConnectionBookingFacts, configConnectionFileSystem, dbConnectionCommonData, mandant);
                kontenStamm = mandant.Rechnungswesen.Sachkonten;
                // Zeiträume laden
                MandantenManager.LoadZeitraeume(dbConnectionBookingFacts, mandant);
                // Same pattern as the accounts: the period master is read from mandant only after
                // LoadZeitraeume has run.
                zeitraeumeStamm = mandant.Rechnungswesen.Wirtschaftsjahre;

                //Gliederungsdef laden
                auswertungBilanz = AuswertungManager.GetBilanzAuswertung(dbConnectionBookingFacts, mandant, bilanzGliederung);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Hauptfunktion zum Laden einer Bilanzauswertung
        /// </summary>
        /// <param name="auswertungsEinstellungen"></param>
        /// <returns></returns>
        private BilanzAuswertung GetAuswertung(AuswertungsEinstellungen auswertungsEinstellungen)
        {
            // The condensation forms are compared as ordered enum values. For a T-account balance,
            // any form above Gruppenverdichtung is rejected before a calculation is opened.
            if (auswertungsEinstellungen.AuswertungsTyp == Auswertung.TKontenBilanz && auswertungsEinstellungen.Verdichtungsform > AuswertungsVerdichtung.Gruppenverdichtung)
            {
                throw new InvalidOperationException("Die T-Konten Bilanz kann nicht in einer unverdichteten Form dargestellt werden.");
            }

            BilanzAuswertung auswertung = new BilanzAuswertung();

            // All value retrieval happens inside this using block: GetBewegtePositionen,
            // GetPositionen and GenereriereSonstigeKonten. FilterVerdichtung runs after disposal
            // and works only on the built tree and the account master.
            using (BilanzBerechnung berechnungBilanz = new BilanzBerechnung(wmdrive, mandantNr, bilanzGliederung, auswertungsEinstellungen.BilanzStichtag, auswertungsEinstellungen.AnzahlVorjahre, auswertungsEinstellungen.NurEbWerte))
            {
                auswertung.Stichtag = auswertungsEinstellungen.BilanzStichtag;
                // The periods must be set before GetBewegtePositionen, which adds one calculation
                // column per period. Index 0 is the current period, and later code treats it as
                // such.
                auswertung.Zeitraeume = this.LadeZeitraeume(auswertungsEinstellungen);

                // Zeilen die bewegt sind ermitteln
                List<int> bewegtePositionen = this.GetBewegtePositionen(berechnungBilanz, auswertung);

                // Davonpositionen laden
                davonPositionen = new Dictionary<int, DavonPosition>();

                // Dictionary.Add throws on a duplicate key, so two definitions with the same
                // Nummer abort the evaluation.
                foreach (DavonPosition davPosition in DavonPositionManager.LoadDavonPositionen<DavonPosition>(wmdrive))
                {
                    davonPositionen.Add(davPosition.Nummer, davPosition);
                }

                // Cursor into auswertungBilanz.Positionen, shared by reference through the whole
                // recursion. Starting at level 0 means every outline level above 0 opens a nested
                // call.
                int index = 0;

                auswertung.DefaultStyle = auswertungsEinstellungen.Style;
                // Positionsliste aufbauen
                auswertung.AuswertungsPositionen.AddRange(this.GetPositionen(auswertungsEinstellungen, auswertung, bewegtePositionen, berechnungBilanz, auswertungBilanz.Positionen, ref index, 0, 0));

                //Post-Processing
                Dictionary<uint, BilanzAuswertungPosition> staund18Bmp = new Dictionary<uint, BilanzAuswertungPosition>();
                // The flat list is searched for summary rows of type BilanzsummeVorStundRueckl,
                // keyed by their outline position number.
                var listOfRows = auswertung.GetFlatList();

                foreach (BilanzAuswertungPosition row in listOfRows)
                {
                    // Only the first such row per position number is kept, and position number 0
                    // is skipped. GetPositionen lets these rows through even when only moved
                    // positions are requested.
                    if (row.Summenzeile == BilanzSummenzeile.BilanzsummeVorStundRueckl && row.GliederungsPosition > 0 &&!staund18Bmp.ContainsKey(row.GliederungsPosition))
                    {
                        staund18Bmp.Add(row.GliederungsPosition, row);
                    }
                }

                // Only when both positions 99998 and 99999 exist are they merged. The row whose
                // current-period value is non-zero keeps the sum for every period, and the other
                // row is removed. Example: 99998 holds 1200/1000 and 99999 holds 300/-100; the
                // result is 99998 with 1500/900 and 99999 removed. If 99998's current value is 0,
                // the sums go onto 99999 instead.
                if (staund18Bmp.ContainsKey(99998u) && staund18Bmp.ContainsKey(99999u))
                {
                    // Werte is keyed by period Nummer. GetWerte adds a zero entry for each period,
                    // so every row built by GetPositionen has all the keys read here.
                    if (staund18Bmp[99998u].Werte[auswertung.Zeitraeume[0].Nummer] != 0)
                    {
                        // summe
                        foreach (var zeitraum in auswertung.Zeitraeume)
                        {
                            staund18Bmp[99998u].Werte[zeitraum.Nummer] += staund18Bmp[99999u].Werte[zeitraum.Nummer];
                        }

                        auswertung.RemovePosition(staund18Bmp[99999u]);
                    }
                    else
                    {
                        // summe
                        foreach (var zeitraum in auswertung.Zeitraeume)
                        {
                            staund18Bmp[99999u].Werte[zeitraum.Nummer] += staund18Bmp[99998u].Werte[zeitraum.Nummer];
                        }

                        // summiere auf die andere Position
                        auswertung.RemovePosition(staund18Bmp[99998u]);
                    }
                }

                // The extra block is added only for single-entity closings shown as Kontenausweis.
                // It copies the font family and blank-line settings of the first top-level
                // position, so at least one top-level position must exist.
                if (auswertungBilanz.AbschlussArt == AbschlussArt.Einzel && auswertungsEinstellungen.AuswertungsTyp == Auswertung.Kontenausweis)
                {
                    BilanzAuswertungPosition sonstigePos = new BilanzAuswertungPosition(auswertung);
                    sonstigePos.Bezeichnung = "Sonstige bewegte Konten";
                    sonstigePos.TextStyle = new AuswertungPositionStyle(auswertung.AuswertungsPositionen[0].TextStyle.FamilyName, 10, FontStyle.Bold);
                    sonstigePos.WertStyle = new AuswertungPositionStyle(auswertung.AuswertungsPositionen[0].WertStyle.FamilyName, 10, FontStyle.Bold);
                    sonstigePos.LeerzeilenNach = auswertung.AuswertungsPositionen[0].LeerzeilenNach;
                    sonstigePos.LeerzeilenVor = auswertung.AuswertungsPositionen[0].LeerzeilenVor;
                    // Fills sonstigePos with the accounts of all moved asset and liability
                    // positions; its row totals come from those accounts alone.
                    this.GenereriereSonstigeKonten(auswertungsEinstellungen, auswertung, bewegtePositionen, berechnungBilanz, auswertungBilanz.Positionen, sonstigePos);

                    // Appended after the 99998/99999 merge, so that step does not see this row.
                    auswertung.AddPosition(sonstigePos);
                }
            }

            // Positionen ohne Werte rausfiltern
            this.FilterVerdichtung(auswertungsEinstellungen, auswertung);

            // The flat list is taken again after filtering. Only its last remaining row is
            // flagged, and an empty evaluation gets no flag.
            List<BilanzAuswertungPosition> finalList = auswertung.GetFlatList();

            if (finalList.Count > 0)
            {
                finalList[finalList.Count - 1].IsLast = true;
            }

            return auswertung;
        }

        private void GenereriereSonstigeKonten(AuswertungsEinstellungen einst, BilanzAuswertung ausw, List<int> bewegtePositionen, BilanzBerechnung berechnungBilanz, PositionBilanzCollection positionBilanzCollection, BilanzAuswertungPosition sonstigePos)
        {
            // erlaubte Positione im Plan

            foreach (PositionBilanz posBil in positionBilanzCollection)
            {
                // Only outline positions whose ID (as int) is among the moved rows contribute.
                // GetKontenAndWerte is called in sonstige mode, which negates liability values and
                // sums every account into sonstigePos.Werte.
                if (bewegtePositionen.Contains((int)posBil.ID))
                {
                    if (posBil.BilanzBereich == Vallalia.Stamm.Gliederungen.BilanzBereich.AKTIVA || posBil.BilanzBereich == Vallalia.Stamm.Gliederungen.BilanzBereich.PASSIVA)
                    {
                        this.GetKontenAndWerte(berechnungBilanz, ausw.Zeitraeume, posBil, positionBilanzCollection, sonstigePos, einst, true);
                    }
                }
            }
        }

        /// <summary>
        /// Positionen zur Verdichtungsform filtern
        /// </summary>
        /// <param name="einst"></param>
        /// <param name="ausw"></param>
        private void FilterVerdichtung(AuswertungsEinstellungen einst, BilanzAuswertung ausw)
        {
            // Each row gets an erlaubt decision. Kept rows get their davon text. A dropped
            // top-level row leaves the tree root. A dropped child first passes its davon amounts
            // to its parent and is then removed from the parent.
            foreach (BilanzAuswertungPosition pos in ausw.GetFlatList())
            {
                // The area passes when every bit set in the position's area is also set in the
                // selected area, so a selection combining several areas admits each of them.
                bool erlaubt = (int)pos.BilanzBereich == ((int)einst.BilanzBereich & (int)pos.BilanzBereich);

                if (erlaubt)
                {
                    if (pos.BilanzBereich == BilanzBereich.Aktiva || pos.BilanzBereich == BilanzBereich.Passiva)
                    {
                        // For balance-side rows, the numbering level is compared against the
                        // numeric value of the condensation form. A row is kept when its level is
                        // not greater, so deeper rows vanish in coarser forms.
                        erlaubt = (uint)pos.OriginalNummerierung <= (uint)einst.Verdichtungsform;
                    }
                    else
                    {
                        // For profit-and-loss rows fixed limits apply. Kurzform and
                        // Hauptverdichtung keep levels below 4, and Gruppenverdichtung keeps
                        // levels below 5. Any other form leaves erlaubt as it was.
                        switch (einst.Verdichtungsform)
                        {
                            case AuswertungsVerdichtung.Kurzform:
                            case AuswertungsVerdichtung.Hauptverdichtung:
                                erlaubt = pos.OriginalNummerierung < 4;
                                break;

                            case AuswertungsVerdichtung.Gruppenverdichtung:
                                erlaubt = pos.OriginalNummerierung < 5;
                                break;
                            default:
                                break;
                        }
                    }
                }

                // Positionen, die nur Vortrags- und Entnahmekonten enthalten, werden ausgeblendet
                if (erlaubt && pos.TmpKonten.Count > 0)
                {
                    // The flag stays true only if every account with a non-zero value is of one of
                    // the listed kinds. The -10 entry, which GetKontenAndWerte labels
                    // Kapitalfehlbetrag, always counts as a real entry.
                    bool unchanged = true;
                    foreach (long kontonummer in pos.TmpKonten)
                    {
                        if (kontonummer == -10)
                        {
                            unchanged = false;
                            break;
                        }

                        Konto konto = kontenStamm.GetKonto((ulong)kontonummer);
                        // An account without a KontoArt counts as an ordinary account and keeps
                        // the row visible.
                        if (konto.KontoArt == null || (konto.KontoArt.Enum != KontoArtEnum.ErgebnisvortragAufneh &&
                            konto.KontoArt.Enum != KontoArtEnum.ErgebnisvortragVorjahr &&
                            konto.KontoArt.Enum != KontoArtEnum.Gewinnvortrag &&
                            konto.KontoArt.Enum != KontoArtEnum.EntnahmenOffeneHg &&
                            konto.KontoArt.Enum != KontoArtEnum.Zurverfuegungsstellung &&
                            konto.KontoArt.Enum != KontoArtEnum.EntnahmenKommanditist &&
                            konto.KontoArt.Enum != KontoArtEnum.EntnahmenKommanditistVj))
                        {
                            unchanged = false;
                            break;
                        }
                    }

                    // Rows whose valued accounts are all of the carry-forward or withdrawal kinds
                    // are hidden, even when they have non-zero values.
                    if (unchanged)
                    {
                        erlaubt = false;
                    }
                }

                if (erlaubt)
                {
                    // Davon Punkte zuweisen
                    pos.DavonPositionen = this.GetDavonText(pos.DDavonPositionen, ausw, einst);
                }
                else
                {
                    // A dropped row without a parent sits in the root list. Its davon amounts are
                    // not passed anywhere.
                    if (pos.ParentPosition == null)
                    {
                        // Aus der Hauptliste löschen
                        ausw.AuswertungsPositionen.Remove(pos);
                    }
                    else
                    {
                        // Davon Punkte addieren
                        SortedDictionary<int, Dictionary<uint, decimal>> dDavPos = new SortedDictionary<int, Dictionary<uint, decimal>>(pos.GetDavonPositionen());

                        // Amounts are merged key by key, and missing keys are created with zero.
                        // Example: child {5: {1: 100}} and parent {5: {1: 20, 2: 10}} give parent
                        // {5: {1: 120, 2: 10}}. The parent's text is then rebuilt from the merged
                        // amounts.
                        BilanzAuswertungPosition parentPos = pos.ParentPosition;

                        foreach (int dPos in dDavPos.Keys)
                        {
                            if (!parentPos.DDavonPositionen.ContainsKey(dPos))
                            {
                                parentPos.DDavonPositionen.Add(dPos, new Dictionary<uint, decimal>());
                            }

                            foreach (uint zeitraum in dDavPos[dPos].Keys)
                            {
                                if (!parentPos.DDavonPositionen[dPos].ContainsKey(zeitraum))
                                {
                                    parentPos.DDavonPositionen[dPos].Add(zeitraum, decimal.Zero);
                                }

                                parentPos.DDavonPositionen[dPos][zeitraum] += dDavPos[dPos][zeitraum];
                            }
                        }

                        // Davon Punkte zuweisen
                        parentPos.DavonPositionen = this.GetDavonText(parentPos.DDavonPositionen, ausw, einst);

                        // Aus der Hauptliste löschen
                        pos.ParentPosition.AuswertungsPositionen.Remove(pos);
                    }
                }
            }
        }

        /// <summary>
        /// Setzt den Davon-Text zusammen
        /// </summary>
        /// <param name="dDavPos"></param>
        /// <param name="auswertung"></param>
        /// <param name="auswertungsEinstellungen"></param>
        /// <returns></returns>
        private string GetDavonText(Dictionary<int, Dictionary<uint, decimal>> dDavPos, BilanzAuswertung auswertung, AuswertungsEinstellungen auswertungsEinstellungen)
        {
            // Returns null when no entry has a value for the current period. Vorjahr amounts are
            // appended only when that period exists and the entry holds a value for it.
            string davonText = null;

            // The current period must exist, because its Nummer is read for every entry.
            Zeitraum aktuell = auswertung.GetAktuellZeitraum();
            Zeitraum vorjahr = auswertung.GetVorjahrZeitraum();

            foreach (int pos in dDavPos.Keys)
            {
                if (dDavPos[pos].ContainsKey(aktuell.Nummer))
                {
                    DavonPosition dPos = null;

                    // Negative keys come only from GetSonderDavonPosition (key -1) and use a fixed
                    // label. Non-negative keys must be present in davonPositionen.
                    if (pos < 0)
                    {
                        dPos = new DavonPosition();
                        dPos.Davontext = "davon nicht gedeckt";
                    }
                    else
                    {
                        dPos = davonPositionen[pos];
                    }

                    // Davon-Text zusammensetzen
                    if (!string.IsNullOrEmpty(davonText))
                    {
                        // Entries are separated by a single line break, because each entry ends on
                        // its amount line without a trailing break.
                        davonText += Environment.NewLine;
                    }

                    // With RemoveNewLinesInBez the label is flattened to one line and indented by
                    // three spaces, and the amount line by five. Amounts use N2 in the current
                    // culture. Example in an en-US culture: 1234.5 and 1000 give "EUR 1,234.50 /
                    // Vj: 1,000.00".
                    string davontext = auswertungsEinstellungen.RemoveNewLinesInBez ? BilanzAuswertungHelper.RemoveNewLines(dPos.Davontext, false) : dPos.Davontext;
                    davonText += (auswertungsEinstellungen.RemoveNewLinesInBez ? "   " : string.Empty) + "- " + davontext + Environment.NewLine;
                    davonText += (auswertungsEinstellungen.RemoveNewLinesInBez ? "     " : string.Empty) + string.Format("EUR {0:N2}", dDavPos[pos][aktuell.Nummer]);

                    if (vorjahr != null && dDavPos[pos].ContainsKey(vorjahr.Nummer))
                    {
                        davonText += string.Format(" / Vj: {0:N2}", dDavPos[pos][vorjahr.Nummer]);
                    }
                }
            }

            return davonText;
        }

        /// <summary>
        /// Bewegte Positionen ermitteln
        /// </summary>
        /// <param name="berechnungBilanz"></param>
        /// <param name="ausw"></param>
        /// <returns></returns>
        private List<int> GetBewegtePositionen(BilanzBerechnung berechnungBilanz, BilanzAuswertung ausw)
        {
            // One calculation column is requested per period by its end date, and all columns are
            // passed together to collect the moved row IDs.
            List<int> spalten = new List<int>();

            foreach (Zeitraum zeitraum in ausw.Zeitraeume)
            {
                spalten.Add(berechnungBilanz.AddSpalte(zeitraum.Ende));
            }

            // Starts empty and is replaced through the ref parameter by the calculation.
            int[] bewegteZeilen = new int[0];

            berechnungBilanz.GetBewegteZeilen(spalten.ToArray(), ref bewegteZeilen);

            return new List<int>(bewegteZeilen);
        }

        /// <summary>
        /// Rekursiver Lader für die Bilanz
        /// </summary>
        /// <param name="einst"></param>
        /// <param name="ausw"></param>
        /// <param name="bewegtePositionen"></param>
        /// <param name="berechnungBilanz"></param>
        /// <param name="positionBilanzCollection"></param>
        /// <param name="index"></param>
        /// <param name="level"></param>
        /// <param name="depth"></param>
        /// <returns></returns>
        private List<BilanzAuswertungPosition> GetPositionen(AuswertungsEinstellungen einst, BilanzAuswertung ausw, List<int> bewegtePositionen, BilanzBerechnung berechnungBilanz, PositionBilanzCollection positionBilanzCollection, ref int index, uint level, uint depth)
        {
            // Walks auswertungBilanz.Positionen from the shared index, treating Numerierung as the
            // nesting level. A deeper level recurses, the same level builds a row, and a shallower
            // level returns without consuming that position. Example with levels 1,2,2,1 from
            // level 0: a call at level 1 builds the first row. A call at level 2 builds the two
            // rows beneath it and returns on the final 1. That row is then built as the first
            // row's sibling.
            List<BilanzAuswertungPosition> pl = new List<BilanzAuswertungPosition>();

            BilanzAuswertungPosition lastPos = null;

            // The sibling counter restarts in every recursive call. Only built rows use it, and
            // rows marked NichtWeiterNummerieren do not advance it.
            int nr = 1;

            while (index < auswertungBilanz.Positionen.Count)
            {
                var posBil = auswertungBilanz.Positionen[index];

                if (posBil.Numerierung > level)
                {
                    List<BilanzAuswertungPosition> subPL = this.GetPositionen(einst, ausw, bewegtePositionen, berechnungBilanz, positionBilanzCollection, ref index, posBil.Numerierung, depth + 1);

                    // For these summary types, the deeper block is not nested under the preceding
                    // row but becomes siblings in the current list.
                    if (posBil.Summenzeile == BilanzSummenzeile.Bewegungsbilanz || posBil.Summenzeile == BilanzSummenzeile.Nettoaenderung
                        || posBil.Summenzeile == BilanzSummenzeile.Ergebnisverwendung || posBil.Summenzeile == BilanzSummenzeile.Ueberschuldung)
                    {
                        lastPos = null;
                    }

                    if (lastPos == null)
                    {
                        pl.AddRange(subPL);
                    }
                    else
                    {
                        lastPos.AddPositionRange(subPL);
                    }

                    // The reset means another deeper block that follows directly goes to this
                    // list, not under the earlier row. Example: a level-1 block returned from a
                    // level-2 block inside a level-0 call.
                    lastPos = null;
                    continue;
                }
                else if (posBil.Numerierung == level)
                {
                    // With NurBewegtePositionen only moved IDs pass, but BilanzsummeVorStundRueckl
                    // rows always pass that test. With NurBerichtendePositionen, rows marked
                    // NichtBerichten are skipped. A skipped row leaves lastPos unchanged, so a
                    // deeper block right after it attaches to the previous built row.
                    if (((einst.NurBewegtePositionen ? bewegtePositionen.Contains((int)posBil.ID) : true) || posBil.Summenzeile == BilanzSummenzeile.BilanzsummeVorStundRueckl) && (!einst.NurBerichtendePositionen || posBil.BerichtAction != BerichtActions.NichtBerichten))
                    {
                        BilanzAuswertungPosition pos = new BilanzAuswertungPosition(ausw);
                        pos.Bezeichnung = posBil.Gliederungstext;
                        pos.TextStyle = new AuswertungPositionStyle(posBil.FontText.FamilyName, posBil.FontText.Size, posBil.FontText.Style);
                        pos.WertStyle = new AuswertungPositionStyle(posBil.FontWert.FamilyName, posBil.FontWert.Size, posBil.FontWert.Style);
                        // The blank-line counts default to the plain settings and are replaced for
                        // group or main condensation.
                        pos.LeerzeilenNach = posBil.LeerOhneNach;
                        pos.LeerzeilenVor = posBil.LeerOhneVor;

                        if (einst.Verdichtungsform == AuswertungsVerdichtung.Gruppenverdichtung)
                        {
                            pos.LeerzeilenVor = posBil.LeerGruppenVor;
                            pos.LeerzeilenNach = posBil.LeerGruppenNach;
                        }
                        else if (einst.Verdichtungsform == AuswertungsVerdichtung.Hauptverdichtung)
                        {
                            pos.LeerzeilenVor = posBil.LeerHauptVor;
                            pos.LeerzeilenNach = posBil.LeerHauptNach;
                        }
                        pos.Summenzeile = posBil.Summenzeile;
                        pos.Formel = posBil.Formel;
                        pos.OriginalNummerierung = posBil.Numerierung;
                        pos.GliederungsPosition = posBil.Gliederungsposition;

                        // Maps the outline's area onto the evaluation's area. Any other value
                        // leaves the row's default area.
                        switch (posBil.BilanzBereich)
                        {
                            case Vallalia.Stamm.Gliederungen.BilanzBereich.AKTIVA:
                                pos.BilanzBereich = BilanzBereich.Aktiva;
                                break;
                            case Vallalia.Stamm.Gliederungen.BilanzBereich.AUFWAND:
                                pos.BilanzBereich = BilanzBereich.Aufwand;
                                break;
                            case Vallalia.Stamm.Gliederungen.BilanzBereich.ERTRAG:
                                pos.BilanzBereich = BilanzBereich.Ertrag;
                                break;
                            case Vallalia.Stamm.Gliederungen.BilanzBereich.PASSIVA:
                                pos.BilanzBereich = BilanzBereich.Passiva;
                                break;
                        }

                        // Compared case-insensitively via ToLower; any other text yields Keine.
                        switch (posBil.Zusatzauswertung.ToLower())
                        {
                            case "anlagenspiegel":
                                pos.Zusatzauswertung = Zusatzauswertung.Anlagespiegel;
                                break;
                            case "kapitalspiegel":
                                pos.Zusatzauswertung = Zusatzauswertung.Kapitalspiegel;
                                break;
                            default:
                                pos.Zusatzauswertung = Zusatzauswertung.Keine;
                                break;
                        }

                        pos.NichtWeiterNummerieren = posBil.NichtWeiterNummerieren;
                        pos.NummerierungUnterdruecken = posBil.NummerierungUnterdruecken;
                        pos.Kennzeichen100Prozent = posBil.Kennzeichen100Prozent;

                        // GetWerte fills the row totals first. The following call, with sonstige
                        // mode off, leaves Werte alone and fills Konten, TmpKonten and
                        // DDavonPositionen.
                        this.GetWerte(berechnungBilanz, ausw.Zeitraeume, posBil, pos);
                        this.GetKontenAndWerte(berechnungBilanz, ausw.Zeitraeume, posBil, positionBilanzCollection, pos, einst, false);

                        // With numbering suppressed, the row gets no label, but the counter still
                        // advances unless NichtWeiterNummerieren is set.
                        if (!posBil.NummerierungUnterdruecken)
                        {
                            pos.Nummerierung = Vallalia.Rechnungswesen.Gliederung.GetNummerierung((Vallalia.GliederungNumerierung)posBil.Numerierung, nr); // guess: the stored numbering kind uses GliederungNumerierung's numbers (0 none, 1 A,B,C .. 5 aa,ab)
                        }

                        if (!posBil.NichtWeiterNummerieren)
                        {
                            nr++;
                        }

                        pl.Add(pos);

                        // Remembered so that a deeper block following this row is attached beneath
                        // it.
                        lastPos = pos;
                    }

                    // The cursor advances for built and skipped rows alike.
                    index++;
                    continue;
                }
                else if (posBil.Numerierung < level)
                {
                    // A shallower level ends this sibling list. The position is left at index for
                    // the caller to handle.
                    return pl;
                }
            }

            return pl;
        }

        /// <summary>
        /// Bestimmt die Werte für die Position
        /// </summary>
        /// <param name="berechnungBilanz"></param>
        /// <param name="zeitraeume"></param>
        /// <param name="posBil"></param>
        /// <param name="pos"></param>
        private void GetWerte(BilanzBerechnung berechnungBilanz, List<Zeitraum> zeitraeume, PositionBilanz posBil, BilanzAuswertungPosition pos)
        {
            // For each period, the column is requested again by its end date. The position's value
            // is added onto the existing entry, so repeated calls for one row accumulate.
            foreach (Zeitraum zeitraum in zeitraeume)
            {
                int spalte = berechnungBilanz.AddSpalte(zeitraum.Ende);

                decimal wert = berechnungBilanz.GetWert(spalte, (int)posBil.ID);
                if (!pos.Werte.ContainsKey(zeitraum.Nummer))
                {
                    pos.AddWerte(zeitraum.Nummer, decimal.Zero);
                }

                pos.Werte[zeitraum.Nummer] += wert;
            }
        }

        /// <summary>
        /// Kontenweise Aufsetzung
        /// </summary>
        /// <param name="berechnungBilanz"></param>
        /// <param name="zeitraeume"></param>
        /// <param name="posBil"></param>
        /// <param name="positionBilanzCollection"></param>
        /// <param name="pos"></param>
        /// <param name="einst"></param>
        /// <param name="sonstigeBewegteKonten"></param>
        private void GetKontenAndWerte(BilanzBerechnung berechnungBilanz, List<Zeitraum> zeitraeume, PositionBilanz posBil, PositionBilanzCollection positionBilanzCollection, BilanzAuswertungPosition pos, AuswertungsEinstellungen einst, bool sonstigeBewegteKonten)
        {
            // The account list is collected over all periods, without duplicates and in first-seen
            // order. The first period becomes aktuell and the second vorjahr, matching the order
            // built by LadeZeitraeume.
            List<long> kontenListe = new List<long>();

            Zeitraum aktuell = null;
            Zeitraum vorjahr = null;

            foreach (Zeitraum zeitraum in zeitraeume)
            {
                int spalte = berechnungBilanz.AddSpalte(zeitraum.Ende);

                // Here the account list is requested with the negated ID, while GetKontenSumme
                // passes the ID as it is. The comma-separated parts that do not parse as long are
                // skipped.
                string[] kontenStr = berechnungBilanz.GetKontenFuerPosition(spalte, (int)posBil.ID * -1).Split(new char[] { ',' });

                foreach (var str in kontenStr)
                {
                    long konto = 0;

                    if (long.TryParse(str, out konto) && !kontenListe.Contains(konto))
                    {
                        kontenListe.Add(konto);
                    }
                }

                if (aktuell == null)
                {
                    aktuell = zeitraum;
                }
                else if (vorjahr == null)
                {
                    vorjahr = zeitraum;
                }
            }

            // Davon punkte
            Dictionary<int, Dictionary<uint, decimal>> dDavPos = new Dictionary<int, Dictionary<uint, decimal>>();
            List<KontenZuordnung> zuordnungen;

            // Without a mapping for this outline row, an empty list is used.
            if (!positionBilanzCollection.Zuordnungen.TryGetGliederungszeile(posBil.ID, out zuordnungen))
            {
                zuordnungen = new List<KontenZuordnung>();
            }

            foreach (long konto in kontenListe)
            {
                Konto k = null;
                // The -10 entry gets a placeholder account numbered 0 and labelled
                // Kapitalfehlbetrag. Its values are still requested with -10.
                if (konto == -10)
                {
                    k = new Konto(0)
                    {
                        BezeichnungBilanz = "Kapitalfehlbetrag"
                    };
                }
                else
                {
                    k = kontenStamm.GetKonto((ulong)konto);
                }

                // Accounts that the master does not resolve are left out entirely.
                if (k != null)
                {
                    // BilanzAuswertungPositionKonto erstellen
                    BilanzAuswertungPositionKonto posKonto = new BilanzAuswertungPositionKonto(pos);
                    posKonto.Konto = (ulong)(konto == -10 ? 0 : konto);
                    // The ordinal from the outline mapping is looked up only outside sonstige
                    // mode.
                    if (!sonstigeBewegteKonten)
                    {
                        KontenZuordnung kontenZuordnung = zuordnungen.Find(item => (long)item.Kontonummer == konto);
                        posKonto.Ordnungszahl = kontenZuordnung.Ordnungszahl;
                    }
                    // The label falls back from the balance name to the ledger name; the foreign
                    // name falls back the same way. NurFremdbezeichnung replaces the label, and
                    // otherwise the foreign name may be appended. Example: "Kasse" with foreign
                    // name "Cash" gives "Kasse\nCash".
                    posKonto.Bezeichnung = string.IsNullOrEmpty(k.BezeichnungBilanz) ? k.BezeichnungFibu : k.BezeichnungBilanz;

                    string fremdBezeichnung = string.IsNullOrEmpty(k.FremdBezeichnungBilanz) ? k.FremdBezeichnungFibu : k.FremdBezeichnungBilanz;

                    if (einst.NurFremdbezeichnung)
                    {
                        posKonto.Bezeichnung = fremdBezeichnung;
                    }
                    else if (einst.KontoUndFremdbezeichnungAnzeigen && !string.IsNullOrEmpty(fremdBezeichnung))
                    {
                        posKonto.Bezeichnung += "\n" + fremdBezeichnung;
                    }

                    if (einst.ZusatzText && !string.IsNullOrEmpty(k.ZusatzText))
                    {
                        posKonto.Bezeichnung += "\n" + k.ZusatzText;
                    }

                    // Kontenwerte je Spalte zur Bilanzposition ermitteln
                    foreach (Zeitraum zeitraum in zeitraeume)
                    {
                        int spalte = berechnungBilanz.AddSpalte(zeitraum.Ende);

                        decimal wertKonto = berechnungBilanz.GetWertForKonto(spalte, (int)posBil.ID, konto);

                        // In sonstige mode, liability values are negated and summed into the row
                        // totals. This is the only source of totals for the sonstige row, since
                        // GetWerte is not called for it.
                        if (sonstigeBewegteKonten)
                        {
                            // Passiva mit umgekehrtem Vorzeichen
                            if (posBil.BilanzBereich == Vallalia.Stamm.Gliederungen.BilanzBereich.PASSIVA)
                            {
                                wertKonto = -wertKonto;
                            }

                            if (!pos.Werte.ContainsKey(zeitraum.Nummer))
                            {
                                pos.AddWerte(zeitraum.Nummer, decimal.Zero);
                            }

                            pos.Werte[zeitraum.Nummer] += wertKonto;
                        }

                        // The account keeps the value after any negation, so the stored values and
                        // the sonstige row totals agree.
                        posKonto[zeitraum.Nummer] = wertKonto;

                        // TmpKonten lists the accounts with a non-zero value in at least one
                        // period; FilterVerdichtung reads it.
                        if (wertKonto != decimal.Zero && !pos.TmpKonten.Contains(konto))
                        {
                            pos.TmpKonten.Add(konto);
                        }
                    }

                    // Accounts are listed only in the MitKontenausweis form. Otherwise the
                    // account's semicolon-separated davon IDs are collected, for example "3;7"
                    // gives IDs 3 and 7 when both are known. Because of the else-if, no davon
                    // amounts are gathered while accounts are listed.
                    if (einst.Verdichtungsform == AuswertungsVerdichtung.MitKontenausweis)
                    {
                        pos.Konten.Add(posKonto);
                    }
                    else if (einst.DavonPosition && posBil.DavonPositionen && !string.IsNullOrEmpty(k.DavonPositionen))
                    {
                        List<string> pList = new List<string>(k.DavonPositionen.Split(new char[] { ';' }));

                        foreach (string item in pList)
                        {
                            int cPos = 0;

                            if (int.TryParse(item, out cPos) && davonPositionen.ContainsKey(cPos))
                            {
                                DavonPosition davPos = davonPositionen[cPos];

                                bool allowed = false;

                                // AnzeigenIn
                                AnzeigenIn anzeigenIn = davPos.AnzeigenIn;

                                foreach (DavonPositionAusnahme dav in davPos.Ausnahmen)
                                {
                                    if (dav.Rechtsform == mandant.Rechtsform)
                                    {
                                        anzeigenIn = dav.AnzeigenIn;
                                        break;
                                    }
                                }


                                // The davon amount counts only when the row's area is among those
                                // named by the display setting. Any other setting leaves it out.
                                switch (anzeigenIn)
                                {
                                    case AnzeigenIn.Aktiva:
                                        allowed = pos.BilanzBereich == BilanzBereich.Aktiva;
                                        break;

                                    case AnzeigenIn.AktivaGuV:
                                        allowed = pos.BilanzBereich == BilanzBereich.Aktiva ||
                                            pos.BilanzBereich == BilanzBereich.Aufwand ||
                                            pos.BilanzBereich == BilanzBereich.Ertrag;
                                        break;

                                    case AnzeigenIn.AktivaPassiva:
                                        allowed = pos.BilanzBereich == BilanzBereich.Aktiva ||
                                            pos.BilanzBereich == BilanzBereich.Passiva;
                                        break;

                                    case AnzeigenIn.GuV:
                                        allowed = pos.BilanzBereich == BilanzBereich.Aufwand ||
                                            pos.BilanzBereich == BilanzBereich.Ertrag;
                                        break;

                                    case AnzeigenIn.Immer:
                                        allowed = true;
                                        break;

                                    case AnzeigenIn.Passiva:
                                        allowed = pos.BilanzBereich == BilanzBereich.Passiva;
                                        break;

                                    case AnzeigenIn.PassivaGuV:
                                        allowed = pos.BilanzBereich == BilanzBereich.Passiva ||
                                            pos.BilanzBereich == BilanzBereich.Aufwand ||
                                            pos.BilanzBereich == BilanzBereich.Ertrag;
                                        break;
                                    default:
                                        break;
                                }

                                if (allowed)
                                {
                                    if (!dDavPos.ContainsKey(davPos.Nummer))
                                    {
                                        dDavPos.Add(davPos.Nummer, new Dictionary<uint, decimal>());
                                    }

                                    if (!dDavPos[davPos.Nummer].ContainsKey(aktuell.Nummer))
                                    {
                                        dDavPos[davPos.Nummer].Add(aktuell.Nummer, decimal.Zero);
                                    }

                                    // The current amount is always added. The prior-year amount is
                                    // added only with DavonPositionVorjahr and an existing second
                                    // period.
                                    dDavPos[davPos.Nummer][aktuell.Nummer] += posKonto[aktuell.Nummer];

                                    if (einst.DavonPositionVorjahr && vorjahr != null)
                                    {
                                        if (!dDavPos[davPos.Nummer].ContainsKey(vorjahr.Nummer))
                                        {
                                            dDavPos[davPos.Nummer].Add(vorjahr.Nummer, decimal.Zero);
                                        }

                                        dDavPos[davPos.Nummer][vorjahr.Nummer] += posKonto[vorjahr.Nummer];
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Sorted with the element type's default comparer.
            pos.Konten.Sort();

            // For corporations, outline positions 23400 and 23600 receive extra davon amounts
            // under key -1, computed per period by GetSonderDavonPosition.
            if (einst.DavonPosition && mandant.Rechtsform == MandantRechtsForm.Kapitalgesellschaft && (posBil.Gliederungsposition == 23400 || posBil.Gliederungsposition == 23600))
            {
                this.GetSonderDavonPosition(berechnungBilanz, posBil, aktuell, dDavPos);

                if (einst.DavonPositionVorjahr && vorjahr != null)
                {
                    this.GetSonderDavonPosition(berechnungBilanz, posBil, vorjahr, dDavPos);
                }
            }

            // Unless LoadEmptyKonten is set, accounts that are zero in every period are dropped.
            // They are collected first, because a List cannot be changed while a foreach runs over
            // it.
            if (!einst.LoadEmptyKonten)
            {
                List<BilanzAuswertungPositionKonto> removeKontos = new List<BilanzAuswertungPositionKonto>();

                foreach (BilanzAuswertungPositionKonto k in pos.Konten)
                {
                    bool exists = false;
                    foreach (Zeitraum zeitraum in zeitraeume)
                    {
                        if (k[zeitraum.Nummer] != 0)
                        {
                            exists = true;
                            break;
                        }
                    }

                    if (!exists)
                    {
                        removeKontos.Add(k);
                    }
                }

                foreach (var item in removeKontos)
                {
                    pos.Konten.Remove(item);
                }
            }

            // Leere davontexte rausschießen
            List<int> tmpRemove = new List<int>();
            // Davon entries that are zero in every period are removed the same way: gathered
            // during enumeration and removed afterwards.
            foreach (int key in dDavPos.Keys)
            {
                bool exists = false;
                foreach (uint time in dDavPos[key].Keys)
                {
                    if (dDavPos[key][time] != 0)
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    tmpRemove.Add(key);
                }
            }

            foreach (int key in tmpRemove)
            {
                dDavPos.Remove(key);
            }

            // sortieren
            SortedDictionary<int, Dictionary<uint, decimal>> dDavPosSorted = new SortedDictionary<int, Dictionary<uint, decimal>>(dDavPos);

            // The SortedDictionary fills the new dictionary in ascending key order, so negative
            // keys such as -1 come first.
            pos.DDavonPositionen = new Dictionary<int, Dictionary<uint, decimal>>(dDavPosSorted);
        }

        /// <summary>
        /// Sonder-Davon-Position für Gewinnvortrag,Bilanzgewinn etc bei GmbH
        /// </summary>
        /// <param name="berechnungBilanz"></param>
        /// <param name="posBil"></param>
        /// <param name="aktuell"></param>
        /// <param name="dDavPos"></param>
        private void GetSonderDavonPosition(BilanzBerechnung berechnungBilanz, PositionBilanz posBil, Zeitraum aktuell, Dictionary<int, Dictionary<uint, decimal>> dDavPos)
        {
            // The four account sums for the period are added together, and only a negative total
            // produces an amount. With wertER -500 and wertSonder 800 the total is 300, so nothing
            // is added.
            decimal wertER = this.GetKontenSumme(berechnungBilanz, 23400, aktuell);
            decimal wertGewStd = this.GetKontenSumme(berechnungBilanz, 23100, aktuell);
            decimal wertGmbh = this.GetKontenSumme(berechnungBilanz, 23200, aktuell);
            decimal wertSonder = this.GetKontenSumme(berechnungBilanz, 23600, aktuell);

            decimal davonNichtGedeckt = wertER + wertGewStd + wertSonder + wertGmbh;

            if (davonNichtGedeckt < 0)
            {
                // When |wertSonder| is at least |total|, position 23600 gets the negated total and
                // the method returns. Example: wertER -500 and wertSonder 300 give a total of
                // -200. Since 300 - 200 >= 0, 23600 gets 200 and 23400 gets nothing.
                if (Math.Abs(wertSonder) - Math.Abs(davonNichtGedeckt) >= 0 && posBil.Gliederungsposition == 23600)
                {
                    if (!dDavPos.ContainsKey(-1))
                    {
                        dDavPos.Add(-1, new Dictionary<uint, decimal>());
                    }

                    if (!dDavPos[-1].ContainsKey(aktuell.Nummer))
                    {
                        dDavPos[-1].Add(aktuell.Nummer, decimal.Zero);
                    }

                    dDavPos[-1][aktuell.Nummer] += (decimal.Zero - davonNichtGedeckt);
                    return;
                }

                // Otherwise 23600 gets the negated wertSonder. Example: wertER -1000 and
                // wertSonder 300 give a total of -700, and 23600 gets -300.
                if (posBil.Gliederungsposition == 23600)
                {
                    if (!dDavPos.ContainsKey(-1))
                    {
                        dDavPos.Add(-1, new Dictionary<uint, decimal>());
                    }

                    if (!dDavPos[-1].ContainsKey(aktuell.Nummer))
                    {
                        dDavPos[-1].Add(aktuell.Nummer, decimal.Zero);
                    }

                    dDavPos[-1][aktuell.Nummer] += (decimal.Zero - wertSonder);
                }

                // In that same case 23400 gets the negated total minus wertSonder: -(-700 - 300) =
                // 1000.
                if (posBil.Gliederungsposition == 23400 && Math.Abs(wertSonder) - Math.Abs(davonNichtGedeckt) < 0)
                {
                    if (!dDavPos.ContainsKey(-1))
                    {
                        dDavPos.Add(-1, new Dictionary<uint, decimal>());
                    }

                    if (!dDavPos[-1].ContainsKey(aktuell.Nummer))
                    {
                        dDavPos[-1].Add(aktuell.Nummer, decimal.Zero);
                    }

                    dDavPos[-1][aktuell.Nummer] += (decimal.Zero - (davonNichtGedeckt - wertSonder));
                }
            }
        }

        /// <summary>
        /// Zeitraum-Konten-Wert ermitteln
        /// </summary>
        /// <param name="berechnungBilanz"></param>
        /// <param name="gliederungsPosition"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        private decimal GetKontenSumme(BilanzBerechnung berechnungBilanz, uint gliederungsPosition, Zeitraum z)
        {
            // Returns 0 when the outline has no row with this position number. Otherwise it sums
            // the per-account values of the comma-separated account list for the period's column.
            List<long> kontenListe = new List<long>();

            decimal wertSonder = 0;

            PositionBilanz posBil = this.GetPosition(gliederungsPosition);

            if (posBil == null)
            {
                return wertSonder;
            }

            int spalte = berechnungBilanz.AddSpalte(z.Ende);

            string[] kontenStr = berechnungBilanz.GetKontenFuerPosition(spalte, (int)posBil.ID).Split(new char[] { ',' });

            foreach (var str in kontenStr)
            {
                long konto = 0;

                if (long.TryParse(str, out konto) && !kontenListe.Contains(konto))
                {
                    kontenListe.Add(konto);
                }
            }

            foreach (long kto in kontenListe)
            {
                wertSonder += berechnungBilanz.GetWertForKonto(spalte, (int)posBil.ID, kto);
            }

            return wertSonder;
        }

        /// <summary>
        /// Aktuellen, und Vorjahreszeiträume
        /// </summary>
        /// <param name="auswertungsEinstellungen"></param>
        /// <returns></returns>
        private List<Zeitraum> LadeZeitraeume(AuswertungsEinstellungen auswertungsEinstellungen)
        {
            // The first entry is the period containing the cut-off date, ending at that date when
            // BisStichtag is set. Each further entry is either the previous period or, with
            // BisStichtag, the period containing the date twelve months earlier. The list stops
            // early when no earlier period is found, so it can be shorter than AnzahlVorjahre + 1.
            List<Zeitraum> zeitraeume = new List<Zeitraum>();

            DateTime stichtag = auswertungsEinstellungen.BilanzStichtag;

            Zeitraum z = zeitraeumeStamm.GetZeitraumByDate(stichtag);

            if (!auswertungsEinstellungen.BisStichtag)
            {
                zeitraeume.Add(z);
            }
            else
            {
                // The shortened period keeps the original Nummer, so values and davon amounts are
                // still keyed by the same period number.
                zeitraeume.Add(new Zeitraum(z.Nummer, z.Beginn, stichtag, z));
            }

            for (int i = 0; i < auswertungsEinstellungen.AnzahlVorjahre; i++)
            {
                if (!auswertungsEinstellungen.BisStichtag)
                {
                    z = zeitraeumeStamm.GetPreviousZeitraum(z);
                }
                else
                {
                    stichtag = stichtag.AddMonths(-12);

                    // A month-end cut-off stays on the month end. For example, a cut-off on 28
                    // February moves to 29 February in a leap year after subtracting twelve
                    // months.
                    if (auswertungsEinstellungen.BilanzStichtag.Day == DateTime.DaysInMonth(auswertungsEinstellungen.BilanzStichtag.Year, auswertungsEinstellungen.BilanzStichtag.Month))
                    {
                        stichtag = new DateTime(stichtag.Year, stichtag.Month, DateTime.DaysInMonth(stichtag.Year, stichtag.Month));
                    }

                    z = zeitraeumeStamm.GetZeitraumByDate(stichtag);

                    if (z != null)
                    {
                        // Each earlier period is also cut at the shifted date and keeps its own
                        // Nummer.
                        z = new Zeitraum(z.Nummer, z.Beginn, stichtag, z);
                    }
                }

                if (z == null)
                {
                    break;
                }

                zeitraeume.Add(z);
            }

            return zeitraeume;
        }

        /// <summary>
        /// Liefert eine PositionBilanz
        /// </summary>
        /// <param name="gliederungsposition"></param>
        /// <returns></returns>
        private PositionBilanz GetPosition(uint gliederungsposition)
        {
            // Linear search that returns the first row with the given outline position, or null.
            foreach (PositionBilanz p in auswertungBilanz.Positionen)
            {
                if (p.Gliederungsposition == gliederungsposition)
                {
                    return p;
                }
            }

            return null;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Hauptfunktion für ein Bilanz laden
        /// </summary>
        /// <param name="auswertungsEinstellungen"></param>
        /// <param name="wmdrive"></param>
        /// <param name="mandantNr"></param>
        /// <param name="bilanzGliederung"></param>
        /// <returns></returns>
        internal static BilanzAuswertung GetAuswertung(AuswertungsEinstellungen auswertungsEinstellungen, string wmdrive, uint mandantNr, uint bilanzGliederung)
        {
            // Each call builds a new instance, so the client, accounts, periods and outline are
            // loaded again, and davonPositionen belongs to this single evaluation.
            BilanzAuswertungManager am = new BilanzAuswertungManager(wmdrive, mandantNr, bilanzGliederung);

            return am.GetAuswertung(auswertungsEinstellungen);
        }
        #endregion
    }
}

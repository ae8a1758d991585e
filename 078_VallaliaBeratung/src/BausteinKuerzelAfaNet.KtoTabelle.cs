/*
 * Builds the RTF account table for the AfaNet function. GetKtoTabelleValue reads the table name
 * and numeric arguments, settles on commercial or tax balance values, and lets subscribers fill a
 * filter. It then loads the asset positions and the sorted account list and passes them to
 * GetKtoTabelleCreator. That method finds the period that holds the balance sheet date and fills,
 * for each column definition, a dictionary of cells keyed by row index, one row per account. Cell
 * values are either ledger balances read through LoadKontenwerte or figures taken from a
 * LetztBuchung built from booking data. If any rows were produced, it asks for a font through an
 * event and returns an RtfTabellenCreator; otherwise it returns null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Beratung.Filter;
using Vallalia.Fibu;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Wirtschaftsgueter.Abschreibung;
using Vallalia.Security;
using Vallalia.Stamm;
using Vallalia.Util;
using Vallalia.Anlag.Lib;
using Vallalia.Beratung.Objects;
using Vallalia.Json;
using Vallalia.Beratung.Tabellarisch;

namespace Vallalia.Beratung
{
    partial class BausteinKuerzelAfaNet : BausteinKuerzelBase
    {
        #region Point Interface Methoden


        /// <summary>
        /// Only assets of origin WgMitIAB are checked; every other origin passes. A WgMitIAB asset
        /// passes only if its acquisition date is on or before the end of the given period, so an
        /// asset acquired after the period closes is rejected.
        /// </summary>
        private bool IsValidIabValue(AfaNetWgHerkunft wgHerkunft, AfaWirtschaftsgut wg, BausteinZeitraum bz)
        {
            if (wgHerkunft != AfaNetWgHerkunft.WgMitIAB) return true;
            if (wg.Anschaffungsdatum <= bz.Ende) return true;
            return false;
        }

        /// <summary>
        /// Returns the periods used to resolve dates. For an AfaMandant they come from its own
        /// period list; for any other client the baustein supplies them.
        /// </summary>
        private BausteinZeitraeume GetZeitraeume(Baustein baustein)
        {
            AfaMandant afaMandant = baustein.BausteinAdresse.PgMandant as AfaMandant;

            if (afaMandant == null)
                return baustein.GetZeitraeume(baustein.BausteinAdresse);
            else
            {
                BausteinZeitraeume zeitraeume = new BausteinZeitraeume();
                foreach (AfaZeitraum zeitraum in afaMandant.ZeitraumCollection)
                {
                    // Each AfaMandant period is wrapped with number 0, keeping only its start and
                    // end dates.
                    zeitraeume.Add(new BausteinZeitraum(new Zeitraum(0, zeitraum.Beginn, zeitraum.Ende)));
                }

                return zeitraeume;
            }
        }
        #endregion

        #region Kontentabelle

        /// <summary>
        /// Erstellt eine Tabellerisch-RTF Darstellung der AfaNet-Funktions-Einstellungen
        /// </summary>
        private string GetKtoTabelleValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            // A missing Tabelle argument leaves the name empty, and Init still receives it.
            ArgumentName tabellenNameArg = arguments[ArgumentenNamen.Tabelle];
            string tabellenName = (tabellenNameArg != null) ? tabellenNameArg.Text : string.Empty;

            TabelleAfaNetKtos tabellenDefinition = new TabelleAfaNetKtos();
            tabellenDefinition.Init(baustein.CurrentTextTyp(), tabellenName);

            KontenwertArt kwArt = baustein.Kontenwert;
            // The argument numbers are cast straight to the enums, so a missing argument gives
            // value 0 of each enum.
            AfaNetKtoHerkunft herkunft = (AfaNetKtoHerkunft)(int)((arguments[ArgumentenNamen.Zahl2] != null) ? arguments[ArgumentenNamen.Zahl2].Zahl : 0);
            KontenwertAuswahl kontenwertAuswahl = (KontenwertAuswahl)(int)((arguments[ArgumentenNamen.Zahl5] != null) ? arguments[ArgumentenNamen.Zahl5].Zahl : 0);

            // Only the two balance choices override the value kind; any other result keeps the
            // baustein's own Kontenwert.
            switch (CheckKontenwertAuswahl(baustein, kontenwertAuswahl))
            {
                case KontenwertAuswahl.Handelsbilanz:
                    kwArt = KontenwertArt.Bilanz;
                    break;

                case KontenwertAuswahl.Steuerbilanz:
                    kwArt = KontenwertArt.BilanzST;
                    break;
            }
            // The filter is handed to subscribers through the event before the positions are
            // loaded, so their settings restrict the collection read in the next step.
            BausteinFilterAfaNet filter = new BausteinFilterAfaNet(Typ);
            baustein.OnBausteinFilter(new BausteinFilterEventArgs(filter));

            AfaWgPositionCollection afaWgPositionCollection = CheckLoadAfaPosCollection(baustein, baustein.BausteinAdresse, filter);

            // sortierte Liste der Wahlrechtskonten
            List<AfaWgKonto> wgKonten = GetWgKonten(baustein, arguments, afaWgPositionCollection, herkunft, (kwArt == KontenwertArt.BilanzST));

            RtfTabellenCreator creator = GetKtoTabelleCreator(baustein, tabellenDefinition, kwArt, afaWgPositionCollection, wgKonten, false);

            // A null creator means no column produced any row, and the placeholder then expands to
            // an empty string.
            if (creator != null) 
                return creator.GetTabelle();
            return string.Empty;
        }
        #endregion

        #region Ermittlung RtfTabellenCreator

        private KontoWert LoadKontenwerte(Baustein baustein, VallaliaErfBereich bilBereich, DateTime stichtagBeginn, DateTime stichtagSpalte, AfaWgKonto k)
        {
            // In export authentication mode no ledger is read; callers then write "0,00" into the
            // cell.
            if (AuthContext.Mode == AuthenticationMode.Export)
                return null;

            // Requests balances for exactly one account number over the range from the start date
            // to the column date. If the result lacks that number, TryGetValue fails and null is
            // returned.
            SortedDictionary<ulong, KontoWert> kontenwerte = Vallalia.Fibu.KontenManager.GetKontenwerte<KontoWert>(baustein.GetMand((uint)baustein.BausteinAdresse.Mandantennummer),
                bilBereich, stichtagBeginn, stichtagSpalte, new ulong[] { (ulong)k.Kontonummer });

            KontoWert kWert;
            if (kontenwerte.TryGetValue((ulong)k.Kontonummer, out kWert))
            {
                return kWert;
            }
            return null;
        }

        /// <summary>
        /// Erstellen eines RTFTabellenCreators anhand einer Tabellenspeifikation.
        /// </summary>
        /// <returns>Der RTFTabellenCreator oder null, falls keine Positionen aufgrund der Spaltendefinition der Tabelle besteht.</returns>
        private RtfTabellenCreator GetKtoTabelleCreator(Baustein baustein, TabelleAfaNetKtos tabellenDefinition, KontenwertArt wertArt, AfaWgPositionCollection posCollection, List<AfaWgKonto> wgKonten, bool anlagenspiegel)
        {
            // Overload for callers that do not need the totals; the two out values are discarded.
            decimal sumZugang;
            decimal sumFkZinsen;
            return GetKtoTabelleCreator(baustein, tabellenDefinition, wertArt, posCollection, wgKonten, anlagenspiegel, out sumZugang, out sumFkZinsen);
        }

        private RtfTabellenCreator GetKtoTabelleCreator(
            Baustein baustein,
            TabelleAfaNetKtos tabellenDefinition, 
            KontenwertArt wertArt,
            AfaWgPositionCollection posCollection, 
            List<AfaWgKonto> wgKonten,
            bool anlagenspiegel,
            out decimal sumZugang,
            out decimal sumFkZinsen)
        {
            // Both totals start at zero and grow only while a SpalteZugangFkZinsen column is
            // filled.
            sumZugang = 0;
            sumFkZinsen = 0;
            BetrachtungBilanz bilanzArt = BetrachtungBilanz.Handelsbilanz;
            VallaliaErfBereich bilBereich = VallaliaErfBereich.Bilanz;
            // Any value kind other than the two listed keeps the commercial balance defaults set
            // above.
            switch (wertArt)
            {
                case KontenwertArt.Bilanz:
                    bilanzArt = BetrachtungBilanz.Handelsbilanz;
                    bilBereich = VallaliaErfBereich.Bilanz;
                    break;

                case KontenwertArt.BilanzST:
                    bilanzArt = BetrachtungBilanz.Steuerbilanz;
                    bilBereich = VallaliaErfBereich.Steuerbilanz;
                    break;
            }

            DateTime stichtagSpalte = baustein.StichTagBilanz;
            // If no period contains the balance sheet date, no column is filled and the method
            // returns null.
            BausteinZeitraum spaltenZeitraum = GetZeitraeume(baustein).GetZeitraumByDate(stichtagSpalte);

            if (spaltenZeitraum != null)
            {
                List<long> spalteZellen = new List<long>();
                Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> dic = new Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>>();
                foreach (SpaltenDefinition spaltenDef in tabellenDefinition.Spalten)
                {
                    // Starts at -1 so that the first pre-increment writes row 0; with three
                    // accounts the column gets rows 0, 1 and 2.
                    long zellen = -1;
                    dic.Add(spaltenDef, new Dictionary<long, Zellenwert>());

                    BausteinZeitraum sz = spaltenZeitraum;
                    DateTime s = stichtagSpalte;

                    // The value range starts at the beginning of the period unless the baustein
                    // sets its own begin date, which then takes precedence.
                    DateTime ss = spaltenZeitraum.Beginn;
                    if (baustein.StichTagBilanzBeginn > DateTime.MinValue)
                        ss = baustein.StichTagBilanzBeginn;

                    SpaltenDefinitionWert spDefWert = spaltenDef as SpaltenDefinitionWert;
                    // A column with a non-zero period offset moves the end date by that offset;
                    // the last argument is the inverse of BisStichtag. The start then becomes the
                    // beginning of the shifted period, which replaces any begin date taken from
                    // the baustein.
                    if (spDefWert != null && spDefWert.Zeitraum != 0)
                    {
                        s = baustein.GetZeitraumDateTimeEx(baustein.BausteinAdresse, this.Typ, stichtagSpalte, spDefWert.Zeitraum, 0, !spDefWert.BisStichtag);
                        sz = GetZeitraeume(baustein).GetZeitraumByDate(s);
                        if (sz != null)
                            ss = sz.Beginn;
                    }

                    // A column whose date falls in no known period keeps its empty cell dictionary
                    // but gets no rows.
                    if (sz == null)
                        continue;

                    foreach (AfaWgKonto wg in wgKonten)
                    {
                        if (spaltenDef.Typ == TabellenSpaltenTypen.SpalteNummer)
                        {
                            // Row index and account order match, because every branch increments
                            // the counter once for each account it fills.
                            dic[spaltenDef][++zellen] = new Zellenwert(wg.Kontonummer.ToString());
                        }
                        else if (spaltenDef.Typ == TabellenSpaltenTypen.SpalteBezeichnung)
                        {
                            // The description comes from the baustein's ledger accounts; an
                            // unknown number gives an empty cell so that the row still exists.
                            BausteinKonto bk = baustein.GetSachkonten(baustein.BausteinAdresse).FindKontoByNummer(wg.KontoNummer);
                            if (bk != null)
                                dic[spaltenDef][++zellen] = new Zellenwert(bk.GetBezeichnung(false, baustein.Kontenfremdbezeichnung));
                            else
                                dic[spaltenDef][++zellen] = new Zellenwert(string.Empty);
                        }

                        else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteSaldo)
                        {
                            VallaliaErfBereich bereich = bilBereich;
                            // When building the asset schedule for a period that is not marked
                            // BilMoG, a tax balance request is read from the commercial balance
                            // area instead.
                            if(anlagenspiegel && !sz.BilMoG && bilBereich == VallaliaErfBereich.Steuerbilanz)
                                bereich = VallaliaErfBereich.Bilanz;

                            // Saldo and EB value each call LoadKontenwerte separately, so every
                            // such cell reads the ledger again.
                            KontoWert kWert = LoadKontenwerte(baustein, bereich, ss, s, wg);
                            if (kWert != null)
                                dic[spaltenDef][++zellen] = new Zellenwert(kWert.Saldo.ToString(Baustein.FormatDecimal));
                            else
                                dic[spaltenDef][++zellen] = new Zellenwert("0,00");
                        }

                        else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteEbWert)
                        {
                            VallaliaErfBereich bereich = bilBereich;
                            if (anlagenspiegel && !sz.BilMoG && bilBereich == VallaliaErfBereich.Steuerbilanz)
                                bereich = VallaliaErfBereich.Bilanz;

                            KontoWert kWert = LoadKontenwerte(baustein, bereich, ss, s, wg);
                            if (kWert != null)
                                dic[spaltenDef][++zellen] = new Zellenwert(kWert.EBWert.ToString(Baustein.FormatDecimal));
                            else
                                dic[spaltenDef][++zellen] = new Zellenwert("0,00");
                        }

                        else
                        {
                            // A new LetztBuchung is built for each account in each remaining
                            // column. It comes from the annual bookings between the start date and
                            // the column date, read for the chosen balance view.
                            LetztBuchung lb = new LetztBuchung(wg, sz, CheckLoadKtoAfaBerichtsBuchung(ss, s, wg, bilanzArt, AuswertungMonatlichEnum.Jahresbuchungen));
                            if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAHK)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.AHK);
                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAHKHist)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.AHKHist);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteZugang)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.Zugang);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteZugangFkZinsen)
                            {
                                decimal zugang;
                                decimal fkZinsen;
                                // The cell text comes from GetZugangFkZinsen, which also returns
                                // both parts; these go into the running totals. With accounts
                                // giving 100/5 and 200/10 the totals end at 300 and 15, and a
                                // second column of this type adds them again.
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.GetZugangFkZinsen(out zugang, out fkZinsen));
                                sumZugang = sumZugang + zugang;
                                sumFkZinsen = sumFkZinsen + fkZinsen;
                            }

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAbgang)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.Abgang);
                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteUmb)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.Umbuchung);
                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteZuschr)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.Zuschreibung);
                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAfAKum)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.AfaKum);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAfALfd)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.AfaLfd);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteLfdAfASAfA)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.LfdAfaPlusSAfa);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteKumAfASAfA)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.KumAfaPlusSAfa);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteZugaengeZuschreibung)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.ZugaengePlusZuschreibung);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteZugaengeZuschreibungUmbuchung)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.ZugaengePlusZuschreibungPlusUmbuchung);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAbgangUmbuchung)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.AbgangPlusUmbuchung);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAbgangRBW)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.AbgangRBW);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAHKAbzug)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.AHKAbzug);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteRBW)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.RBW);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAHKHistAbgang)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.AHKHistAbgang);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAHKHistAbgangUmbuchung)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.AHKHistAbgangPlusUmbuchung);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAbgangRbwUmbuchung)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.AbgangRbwPlusUmbuchung);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAfaKumMinusAfaAbgaengeWj)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.AfaKumMinusAfaAbgaengeWj);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.LfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteKumAfASAfAPlusAHKAbzugMinusAfaAbgangWj)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.KumAfASAfAPlusAHKAbzugMinusAfaAbgangWj);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAfaKumVorjahr)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.AfaKumVorjahr);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAfaAbgang)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.AfaAbgaengeWj);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAfaKumEndeAktJahr)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.AfaKumEndeWJ);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAHKHistEndeWj)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.AhkHistorischEndeWJAbgangWJ);
                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteLfdAfaPlusAusserplAfa)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.LfdAfaPlusAusserplAfa);
                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAfaLfdZugaenge)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.LfdAfaAnteilZugaenge);
                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAfaKumUmbuchunen)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.KumAfaUmbuchung);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteRbwAfaUmbuchunen)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.UmgebRbwKumAfaUmbuchung);

                            else if (spaltenDef.Typ == TabelleAfaNetKtos.SpalteAHKEndeWjBilRuG)
                                dic[spaltenDef][++zellen] = new Zellenwert(lb.AhkEndeWJBilRuG);
                        }

                        // The current row index is recorded once per account, so spalteZellen
                        // collects the distinct row numbers across all columns.
                        if (!spalteZellen.Contains(zellen))
                            spalteZellen.Add(zellen);
                    }
                }

                // With no recorded rows there is nothing to print, and the method falls through to
                // return null.
                if (spalteZellen.Count > 0)
                {
                    FontNeededEventArgs fontArgs = new FontNeededEventArgs();
                    baustein.OnFontNeeded(fontArgs);
                    // If no subscriber supplies a font, the default font is used so that the
                    // creator always receives one.
                    if (fontArgs.Font == null)
                        fontArgs.Font = FontNeededEventArgs.DefaultFont;

                    return new RtfTabellenCreator(baustein, fontArgs.Font, tabellenDefinition, spalteZellen, dic, false);
                }
            }
            return null;
        }
        #endregion
    }
}

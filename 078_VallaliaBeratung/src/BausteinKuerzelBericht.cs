/*
 * Turns report placeholders into display text for a Baustein: account numbers and labels,
 * balances, outline numbering and texts, sub-position balances, and two kinds of RTF table.
 * GetKuerzelValue resolves the mandant list and branches on Typ. Each branch gets accounts per
 * outline position through GetKonten and amounts through GetKontenwerte, or asks the outline
 * calculator directly. The outline number and position list come from arguments or from the
 * Baustein's OnBericht event, and are held in two fields only until GetKuerzelValue's finally
 * block clears them. Loaded account values stay in a per-instance cache across calls.
 */
using System.Collections.Generic;
using System;
using C1.C1Preview;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Buchen.BuchenStammdaten.Rechnungswesen;
using Vallalia.Beratung.Objects;
using Vallalia.Beratung.Tabellarisch;
using Vallalia.Common;
using Vallalia.BusinessObjects;
using Vallalia.COM.Interop;
using Vallalia.Beratung.Filter;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Placeholder for the Bericht group. The base constructor fixes one BausteinKuerzelTyp per
    /// instance, and every value method branches on Typ. The two outline fields are per-call
    /// scratch state, while the account-value cache persists for the instance's lifetime.
    /// </summary>
    [Serializable]
    internal class BausteinKuerzelBericht : BausteinKuerzelBase
    {
        /// <summary>
        /// Outline number taken from the OnBericht event. It is null until GetBilanz first runs and
        /// is reset to null at the end of every GetKuerzelValue. BilanzGliederung ignores it when
        /// the Boolean1 argument is true.
        /// </summary>
        private uint? bilanzGliederung = null;
        /// <summary>
        /// Positions reported by the OnBericht event, read only when KontenFindung is Empty.
        /// GetBilanz fills it together with bilanzGliederung, and it is cleared with it after each
        /// call.
        /// </summary>
        private IEnumerable<uint> bilanzPosition;
        /// <summary>
        /// Amount-kind lookup, searched either by short code or by BausteinKontoArten.
        /// GetKontenBetragArt falls back to its Default entry when a code has no match.
        /// </summary>
        private readonly KontoBetragArtCollection kontoArten;
        /// <summary>
        /// Account values keyed first by mandant number, period bounds and booking type, then by
        /// account number. The finally block in GetKuerzelValue does not clear it, so values loaded
        /// in one call are reused by later calls on the same instance. Only the EB/Soll/Haben/Saldo
        /// branch of GetKontenwerte reads or fills it.
        /// </summary>
        private readonly Dictionary<WerteKey, Dictionary<string, BausteinKontowert>> kontenWerteCache;

        internal BausteinKuerzelBericht(BausteinKuerzelTyp typ) : base(typ)
        {
            kontoArten = new KontoBetragArtCollection(true);
            kontenWerteCache = new Dictionary<WerteKey, Dictionary<string, BausteinKontowert>>();
        }

        public override BausteinGruppen Gruppe
        {
            get { return BausteinGruppen.Bericht; }
        }

        /// <summary>
        /// Returns the argument combinations each Typ accepts: each inner list is one accepted set.
        /// Balance types get four sets of growing length. Types not named here get an empty outer
        /// list.
        /// </summary>
        public override List<List<ArgumentenNamen>> GetAllowedArguments()
        {
            List<List<ArgumentenNamen>> arguments = new List<List<ArgumentenNamen>>();
            if (Typ == BausteinKuerzelTyp.SummeSaldo || Typ == BausteinKuerzelTyp.Kontosalden || Typ == BausteinKuerzelTyp.BerMandSumSaldo)
            {
                arguments.Add(new List<ArgumentenNamen>(new[] {
                    ArgumentenNamen.Jahr, ArgumentenNamen.Vorzeichendrehen, ArgumentenNamen.Format
                }));
                arguments.Add(new List<ArgumentenNamen>(new[] {
                    ArgumentenNamen.Jahr, ArgumentenNamen.Kontenwert, ArgumentenNamen.Vorzeichendrehen, ArgumentenNamen.Format
                }));
                arguments.Add(new List<ArgumentenNamen>(new[] {
                    ArgumentenNamen.Jahr, ArgumentenNamen.Kontenwert, ArgumentenNamen.KontenFindung, ArgumentenNamen.KontenDefinition, ArgumentenNamen.Vorzeichendrehen, ArgumentenNamen.Format
                }));
                arguments.Add(new List<ArgumentenNamen>(new[] {
                    ArgumentenNamen.Jahr, ArgumentenNamen.Kontenwert, ArgumentenNamen.KontenFindung, ArgumentenNamen.KontenDefinition, ArgumentenNamen.Mandant, ArgumentenNamen.Vorzeichendrehen, ArgumentenNamen.Format, ArgumentenNamen.Boolean1
                }));
                // Only the fourth, longest set is extended, and the position of Mandantenbereich
                // differs by type. For SummeSaldo and BerMandSumSaldo the set ends Boolean1,
                // Mandantenbereich, Monat, Monatswert, MonatFest. For Kontosalden it ends
                // Boolean1, Monat, Monatswert, MonatFest, Mandantenbereich.
                if (Typ == BausteinKuerzelTyp.SummeSaldo || Typ == BausteinKuerzelTyp.BerMandSumSaldo)
                    arguments[arguments.Count - 1].Add(ArgumentenNamen.Mandantenbereich);
                // arguments.Count - 1 is the fourth list added just above, so these three names
                // apply to the longest set only.
                arguments[arguments.Count - 1].Add(ArgumentenNamen.Monat);
                arguments[arguments.Count - 1].Add(ArgumentenNamen.Monatswert);
                arguments[arguments.Count - 1].Add(ArgumentenNamen.MonatFest);
                if (Typ == BausteinKuerzelTyp.Kontosalden)
                    arguments[arguments.Count - 1].Add(ArgumentenNamen.Mandantenbereich);
            }
            else if (Typ == BausteinKuerzelTyp.Kontonummern || Typ == BausteinKuerzelTyp.Kontobezeichnungen)
            {
                arguments.Add(new List<ArgumentenNamen>(new[] {
                    ArgumentenNamen.KontenFindung, ArgumentenNamen.KontenDefinition, ArgumentenNamen.Mandant, ArgumentenNamen.Boolean1, ArgumentenNamen.Mandantenbereich
                }));
            }
            else if (Typ == BausteinKuerzelTyp.Unterpositionsnummer || Typ == BausteinKuerzelTyp.Nummerierung)
            {
                arguments.Add(new List<ArgumentenNamen>(new[] {
                    ArgumentenNamen.KontenFindung, ArgumentenNamen.KontenDefinition, ArgumentenNamen.Mandant, ArgumentenNamen.Boolean1
                }));
            }
            else if (Typ == BausteinKuerzelTyp.Unterpositionsbezeichnungen || Typ == BausteinKuerzelTyp.Bezeichnung)
            {
                arguments.Add(new List<ArgumentenNamen>(new[] {
                    ArgumentenNamen.KontenFindung, ArgumentenNamen.KontenDefinition, ArgumentenNamen.Mandant, ArgumentenNamen.Boolean1, ArgumentenNamen.Boolean2
                }));
            }
            else if (Typ == BausteinKuerzelTyp.Unterpositionssalden)
            {
                arguments.Add(new List<ArgumentenNamen>(new[] {
                    ArgumentenNamen.Jahr, ArgumentenNamen.Vorzeichendrehen, ArgumentenNamen.Format, ArgumentenNamen.KontenFindung, ArgumentenNamen.KontenDefinition, ArgumentenNamen.Mandant, ArgumentenNamen.Mandantenbereich, ArgumentenNamen.Boolean1, ArgumentenNamen.Monatswert, ArgumentenNamen.MonatFest
                }));
            }
            else if (Typ == BausteinKuerzelTyp.BerKtoTabelle)
            {
                arguments.Add(new List<ArgumentenNamen>(new[] {
                    ArgumentenNamen.Tabelle, ArgumentenNamen.KontenFindung, ArgumentenNamen.KontenDefinition, ArgumentenNamen.Mandant, ArgumentenNamen.Boolean1, ArgumentenNamen.Zahl1
                }));
            }
            else if (Typ == BausteinKuerzelTyp.BerVeraendAnlag)
            {
                arguments.Add(new List<ArgumentenNamen>(new[] {
                    ArgumentenNamen.Tabelle, ArgumentenNamen.KontenFindung, ArgumentenNamen.KontenDefinition, ArgumentenNamen.Mandant, ArgumentenNamen.Boolean1
                }));
            }
            else if (Typ == BausteinKuerzelTyp.BerDavonPosition)
            {
                arguments.Add(new List<ArgumentenNamen>(new[] {
                    ArgumentenNamen.Format, ArgumentenNamen.Boolean1
                }));
            }
            return arguments;
        }

        /// <summary>
        /// Returns one string per produced value. List-style types yield one entry per account,
        /// position or mandant, while the table types yield a single RTF string. An unknown Typ
        /// yields one German error text carrying Typ.Nummer. Exceptions from the builders propagate
        /// after the finally block has reset the outline state.
        /// </summary>
        public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            List<string> ergebnisListe = new List<string>();
            try
            {
                // Every branch below either iterates this list or, for BerDavonPosition, indexes
                // its first entry.
                List<BausteinAdresse> mandanten = baustein.GetMandanten(arguments);
                if (Typ == BausteinKuerzelTyp.Kontonummern)
                    ergebnisListe.AddRange(GetValueKontonummern(baustein, arguments, mandanten));
                else if (Typ == BausteinKuerzelTyp.Kontobezeichnungen)
                    ergebnisListe.AddRange(GetValueKontobezeichnungen(baustein, arguments, mandanten));
                else if (Typ == BausteinKuerzelTyp.Kontosalden)
                {
                    // A missing Vorzeichendrehen argument means no sign flip. The same rule is
                    // repeated in each balance branch.
                    bool vorzeichenDrehen = arguments[ArgumentenNamen.Vorzeichendrehen] != null ? arguments[ArgumentenNamen.Vorzeichendrehen].Boolean : false;
                    // Sums per account number across all mandants, flipping each value before it
                    // is added. For example, account 1200 with 100 in one mandant and -30 in
                    // another gives 70, or -70 when flipped. Only the amounts are emitted, one
                    // formatted string per distinct account number.
                    Dictionary<string, decimal> keV = new Dictionary<string, decimal>();
                    foreach (BausteinAdresse mandant in mandanten)
                    {
                        Dictionary<string, decimal> keV1 = GetKontenbetraege(baustein, mandant, arguments);
                        foreach (string s in keV1.Keys)
                        {
                            decimal val = keV1[s];
                            if (vorzeichenDrehen)
                                val = val * -1;
                            if (!keV.ContainsKey(s))
                                keV.Add(s, val);
                            else keV[s] += val;
                        }
                    }
                    foreach (decimal betrag in keV.Values)
                        ergebnisListe.Add(Baustein.FormattedValue(arguments, betrag));
                }
                else if (Typ == BausteinKuerzelTyp.SummeSaldo)
                {
                    // Adds the per-mandant totals and flips the sign once at the end. For example,
                    // 200 and -50 give 150, or -150 when flipped.
                    bool vorzeichenDrehen = arguments[ArgumentenNamen.Vorzeichendrehen] != null ? arguments[ArgumentenNamen.Vorzeichendrehen].Boolean : false;
                    decimal betrag1 = 0;
                    foreach (BausteinAdresse mandant in mandanten)
                        betrag1 += GetKontenbetraegeSumme(baustein, mandant, arguments);
                    if (vorzeichenDrehen)
                        betrag1 *= -1;
                    ergebnisListe.Add(Baustein.FormattedValue(arguments, betrag1));
                }
                else if (Typ == BausteinKuerzelTyp.BerMandSumSaldo)
                {
                    // Unlike SummeSaldo, emits one formatted total per mandant, in mandant order,
                    // without combining them.
                    bool vorzeichenDrehen = arguments[ArgumentenNamen.Vorzeichendrehen] != null ? arguments[ArgumentenNamen.Vorzeichendrehen].Boolean : false;
                    foreach (BausteinAdresse mandant in mandanten)
                    {
                        decimal betrag1 = GetKontenbetraegeSumme(baustein, mandant, arguments);
                        if (vorzeichenDrehen)
                            betrag1 *= -1;
                        ergebnisListe.Add(Baustein.FormattedValue(arguments, betrag1));
                    }
                }
                else if (Typ == BausteinKuerzelTyp.Nummerierung)
                {
                    // For each mandant, resolves the outline and each requested position number,
                    // and emits the numbering text of every position the outline contains. A
                    // mandant without the outline, or a number the outline lacks, produces no
                    // entry. BilanzGliederung returns the same value on every call within one
                    // GetKuerzelValue.
                    foreach (BausteinAdresse mandant in mandanten)
                    {
                        BausteinGliederung gliederung = baustein.GetGliederung(mandant, (int)BilanzGliederung(baustein, mandant, arguments));
                        if (gliederung != null)
                        {
                            foreach (uint bilPos in BilanzPosition(mandant, baustein, arguments))
                            {
                                BausteinGliederungPosition bilanzPosition = gliederung.FindPosByNummer((int)bilPos);
                                if (bilanzPosition != null)
                                    ergebnisListe.Add(GetNummerierung(baustein, mandant, BilanzGliederung(baustein, mandant, arguments), bilanzPosition));
                            }
                        }
                    }
                }
                else if (Typ == BausteinKuerzelTyp.Bezeichnung)
                {
                    // Boolean2 true strips line breaks from each position text. The same flag is
                    // used for sub-position labels below.
                    bool entferneZeilenumbruch = arguments[ArgumentenNamen.Boolean2] != null ? arguments[ArgumentenNamen.Boolean2].Boolean : false;
                    foreach (BausteinAdresse mandant in mandanten)
                    {
                        BausteinGliederung gliederung = baustein.GetGliederung(mandant, (int)BilanzGliederung(baustein, mandant, arguments));
                        if (gliederung != null)
                        {
                            foreach (uint bilPos in BilanzPosition(mandant, baustein, arguments))
                            {
                                BausteinGliederungPosition bilanzPosition = gliederung.FindPosByNummer((int)bilPos);
                                if (bilanzPosition != null)
                                    ergebnisListe.Add(entferneZeilenumbruch ? Strings.RemoveLineBreaks(bilanzPosition.Gliederungstext(baustein)) : bilanzPosition.Gliederungstext(baustein));
                            }
                        }
                    }
                }
                else if (Typ == BausteinKuerzelTyp.Unterpositionsnummer)
                {
                    // Emits the numbering of every child position under each requested position,
                    // mandant by mandant, using the same numbering path as Nummerierung.
                    foreach (BausteinAdresse mandant in mandanten)
                    {
                        foreach (BausteinGliederungPosition bilanzPosition in GetUnterpositionen(mandant, baustein, arguments))
                            ergebnisListe.Add(GetNummerierung(baustein, mandant, BilanzGliederung(baustein, mandant, arguments), bilanzPosition));
                    }
                }
                else if (Typ == BausteinKuerzelTyp.Unterpositionsbezeichnungen)
                {
                    bool entferneZeilenumbruch = arguments[ArgumentenNamen.Boolean2] != null ? arguments[ArgumentenNamen.Boolean2].Boolean : false;
                    foreach (BausteinAdresse mandant in mandanten)
                    {
                        foreach (BausteinGliederungPosition bilanzPosition in GetUnterpositionen(mandant, baustein, arguments))
                            ergebnisListe.Add(entferneZeilenumbruch ? Strings.RemoveLineBreaks(bilanzPosition.Gliederungstext(baustein)) : bilanzPosition.Gliederungstext(baustein));
                    }
                }
                else if (Typ == BausteinKuerzelTyp.Unterpositionssalden)
                    ergebnisListe.AddRange(GetValueUnterpositionssalden(baustein, arguments, mandanten));
                else if (Typ == BausteinKuerzelTyp.BerKtoTabelle)
                    ergebnisListe.AddRange(GetValueBerKtoTabelle(baustein, arguments, mandanten));
                else if (Typ == BausteinKuerzelTyp.BerVeraendAnlag)
                    ergebnisListe.AddRange(GetValueBerVeraendAnlag(baustein, arguments, mandanten));
                else if (Typ == BausteinKuerzelTyp.BerDavonPosition)
                {
                    // Only the first mandant is used, so the list must hold at least one entry.
                    BausteinAdresse mandant = mandanten[0];
                    ergebnisListe.AddRange(GetValueBerDavonPosition(baustein, arguments, mandant));
                }
                else ergebnisListe.Add(String.Format("Unbekannter Berichtskürzel {0}!", Typ.Nummer));
            }
            finally
            {
                // Clearing both fields in finally means the next call, which may have other
                // arguments or state, raises OnBericht again. This also happens when the call
                // fails.
                bilanzGliederung = null;
                bilanzPosition =null;
            }
            return ergebnisListe;
        }

        #region BauSteine

        /// <summary>
        /// Collects display numbers of all accounts for all mandants and positions, keeping
        /// first-seen order and dropping repeats by NummerDisplay. For example, accounts 1000 and
        /// 1200 in one mandant and 1200 and 1400 in another give 1000, 1200, 1400.
        /// </summary>
        private List<string> GetValueKontonummern(Baustein baustein, ArgumentNameCollection arguments, List<BausteinAdresse> mandanten)
        {
            List<string> nummernListe = new List<string>();
            foreach (BausteinAdresse mandant in mandanten)
            {
                Dictionary<uint, List<BausteinKonto>> posKonten = GetKonten(baustein, mandant, arguments);
                foreach (List<BausteinKonto> konten in posKonten.Values)
                {
                    foreach (BausteinKonto konto in konten)
                    {
                        if (!nummernListe.Contains(konto.NummerDisplay))
                            nummernListe.Add(konto.NummerDisplay);
                    }
                }
            }
            List<string> ergebnisListe = new List<string>();
            foreach (string kontoNummer in nummernListe)
                ergebnisListe.Add(kontoNummer);
            return ergebnisListe;
        }

        /// <summary>
        /// Deduplicates by Nummer rather than NummerDisplay, so when the same account occurs in
        /// several mandants, the label from the first one wins. Labels use GetBezeichnung with the
        /// first flag false and the Baustein's foreign-label setting.
        /// </summary>
        private List<string> GetValueKontobezeichnungen(Baustein baustein, ArgumentNameCollection arguments, List<BausteinAdresse> mandanten)
        {
            Dictionary<string, string> kontenListe = new Dictionary<string, string>();
            foreach (BausteinAdresse mandant in mandanten)
            {
                Dictionary<uint, List<BausteinKonto>> posKonten = GetKonten(baustein, mandant, arguments);
                foreach (List<BausteinKonto> konten in posKonten.Values)
                {
                    foreach (BausteinKonto konto in konten)
                    {
                        if (!kontenListe.ContainsKey(konto.Nummer))
                            kontenListe.Add(konto.Nummer, konto.GetBezeichnung(false, baustein.Kontenfremdbezeichnung));
                    }
                }
            }
            List<string> ergebnisListe = new List<string>();
            foreach (string bezeichnung in kontenListe.Values)
                ergebnisListe.Add(bezeichnung);
            return ergebnisListe;
        }

        /// <summary>
        /// For each mandant, takes the period relative to StichTagBilanz, the outline calculator
        /// and the child positions of the requested positions. It then adds each child's calculated
        /// value into a dictionary keyed by the position object. Values from different mandants are
        /// combined only where the dictionary treats their positions as equal keys. Mandants
        /// without a calculator add nothing.
        /// </summary>
        private List<string> GetValueUnterpositionssalden(Baustein baustein, ArgumentNameCollection arguments, List<BausteinAdresse> mandanten)
        {
            List<string> ergebnisListe = new List<string>();
            bool vorzeichenDrehen = arguments[ArgumentenNamen.Vorzeichendrehen] != null ? arguments[ArgumentenNamen.Vorzeichendrehen].Boolean : false;
            Dictionary<BausteinGliederungPosition, decimal> unterpositionenWerte = new Dictionary<BausteinGliederungPosition, decimal>();

            foreach (BausteinAdresse mandant in mandanten)
            {
                DateTime beginn, ende;
                // The period comes from the arguments relative to StichTagBilanz, with wjEnde
                // false. The same beginn and ende apply to every child position of this mandant.
                baustein.TryGetZeitraum(arguments, mandant, Typ, baustein.StichTagBilanz, false, out beginn, out ende);
                BausteinGliederung gliederung = baustein.GetGliederung(mandant, (int)BilanzGliederung(baustein, mandant, arguments));
                BausteinGliederungCalculator calculator = baustein.GetGliederungCalculator(mandant, gliederung);
                if (calculator != null)
                {
                    foreach (BausteinGliederungPosition unterposition in GetUnterpositionen(mandant, baustein, arguments))
                    {
                        decimal result = calculator.GetWert(baustein, beginn, ende, unterposition, baustein.Kontenwert);
                        // The sign is flipped per mandant before summing, which gives the same
                        // total as flipping the final sum.
                        if (vorzeichenDrehen)
                            result = result * -1;

                        if (!unterpositionenWerte.ContainsKey(unterposition))
                            unterpositionenWerte.Add(unterposition, 0);
                        unterpositionenWerte[unterposition] += result;
                    }
                }
            }
            foreach (decimal betrag in unterpositionenWerte.Values)
                ergebnisListe.Add(Baustein.FormattedValue(arguments, betrag));
            return ergebnisListe;
        }

        /// <summary>
        /// Builds one RTF table with one row per account. It parses the table layout from the
        /// Tabelle argument, asks through OnPruefVorjahr whether prior-year values are wanted, and
        /// collects accounts for every value column's period, including accounts without movements.
        /// After sorting them, it fills a cell dictionary per column keyed by account number and
        /// hands everything to RtfTabellenCreator.
        /// </summary>
        private List<string> GetValueBerKtoTabelle(Baustein baustein, ArgumentNameCollection arguments, List<BausteinAdresse> mandanten)
        {
            List<string> ergebnisListe = new List<string>();
            string strTabelle = arguments[ArgumentenNamen.Tabelle] != null ? arguments[ArgumentenNamen.Tabelle].Text : String.Empty;
            // Zahl1 selects the label mode for the label column; a missing argument becomes 0,
            // cast to KontoBezeichnungen.
            KontoBezeichnungen kontoBezeichnungen = (KontoBezeichnungen)(int)(arguments[ArgumentenNamen.Zahl1] != null ? arguments[ArgumentenNamen.Zahl1].Zahl : 0);
            TabelleBase tabelle = new TabelleBase();
            tabelle.Init(baustein.CurrentTextTyp(), strTabelle);

            // check Vorjahr
            bool pruefVorjahr = false;
            // The flag from the last mandant that has at least one position wins. Mandants with no
            // positions leave it unchanged.
            foreach (BausteinAdresse mandant in mandanten)
            {
                List<uint> positions = new List<uint>(BilanzPosition(mandant, baustein, arguments));
                if (positions.Count > 0)
                {
                    PruefVorjahrEventArgs pruefVorjahrArgs = new PruefVorjahrEventArgs(positions);
                    baustein.OnPruefVorjahr(pruefVorjahrArgs);
                    pruefVorjahr = pruefVorjahrArgs.PruefVorjahr;
                }
            }

            // Becomes true as soon as any value column uses an amount kind other than Saldo_Fibu
            // or SaldoClearing. Labels then prefer the closing-statement variants, and
            // GetBezeichnung receives true.
            bool pruefKontenart = false;
            List<BausteinKonto> kontenListe = new List<BausteinKonto>();

            // check Spalten
            foreach (SpaltenDefinition spalte in tabelle.Spalten)
            {
                if (spalte is SpaltenDefinitionWert)
                {
                    SpaltenDefinitionWert spalteWert = (SpaltenDefinitionWert)spalte;
                    bool wjEnde = !spalteWert.BisStichtag;
                    // Starts with the column's own period offset and adds the previous one when
                    // prior-year values are requested or the column is a prior-year difference.
                    // For example, Zeitraum 0 becomes {0, -1}. This ensures accounts that exist
                    // only in the prior year also get rows.
                    List<int> zeitraeume = new List<int>(new[] { spalteWert.Zeitraum });
                    if (pruefVorjahr || spalte.Typ == TabelleBase.SpalteDiffVjBetrag || spalte.Typ == TabelleBase.SpalteDiffVjProzent)
                        zeitraeume.Add(zeitraeume[0] - 1);
                    if (!pruefKontenart)
                    {
                        KontoBetragArtCollection.KontoBetragArt kontoBetragArt = GetKontenBetragArt(spalteWert.BetragArt);
                        if (kontoBetragArt.Art != BausteinKontoArten.Saldo_Fibu && kontoBetragArt.Art != BausteinKontoArten.SaldoClearing)
                            pruefKontenart = true;
                    }
                    foreach (int ztr in zeitraeume)
                    {
                        foreach (BausteinAdresse mandant in mandanten)
                        {
                            // nurBewegte is false here, so accounts without movements still get a
                            // row. Duplicates across columns, periods and mandants are dropped by
                            // BausteinKonto equality.
                            Dictionary<uint, List<BausteinKonto>> positionsKonten = GetKonten(baustein, mandant, arguments, wjEnde, ztr, 0, false);
                            foreach (List<BausteinKonto> konten in positionsKonten.Values)
                            {
                                foreach (BausteinKonto konto in konten)
                                {
                                    if (!kontenListe.Contains(konto))
                                        kontenListe.Add(konto);
                                }
                            }
                        }
                    }
                }
            }
            // Sortierung der Konten
            List<uint> allePosNummern = new List<uint>();
            foreach (BausteinAdresse mandant in mandanten)
                allePosNummern.AddRange(BilanzPosition(mandant, baustein, arguments));
            // When more than one position number is involved across mandants, accounts are ordered
            // by TextNumberComparable built from Nummer. Otherwise BausteinKonto's own ordering is
            // used.
            if (allePosNummern.Count > 1)
            {
                // Memo of one comparable per account number, using case-insensitive keys, so each
                // number is wrapped once instead of on every comparison the sort makes.
                Dictionary<string, TextNumberComparable> nrsComparer = new Dictionary<string, TextNumberComparable>(StringComparer.OrdinalIgnoreCase);
                kontenListe.Sort((x, y) =>
                {
                    TextNumberComparable nrX;
                    if (!nrsComparer.TryGetValue(x.Nummer, out nrX))
                    {
                        nrX = new TextNumberComparable(x.Nummer);
                        nrsComparer.Add(x.Nummer, nrX);
                    }
                    TextNumberComparable nrY;
                    if (!nrsComparer.TryGetValue(y.Nummer, out nrY))
                    {
                        nrY = new TextNumberComparable(y.Nummer);
                        nrsComparer.Add(y.Nummer, nrY);
                    }
                    return nrX.CompareTo(nrY);
                });
            }
            else kontenListe.Sort();

            // Maps each column to its cells keyed by account Nummer. The number and label columns
            // get a cell for every account, while value columns get cells only for accounts that
            // returned values.
            Dictionary<SpaltenDefinition, Dictionary<string, Zellenwert>> zellenwerte = new Dictionary<SpaltenDefinition, Dictionary<string, Zellenwert>>();
            foreach (SpaltenDefinition spalte in tabelle.Spalten)
            {
                zellenwerte.Add(spalte, new Dictionary<string, Zellenwert>());
                if (spalte.Typ == TabellenSpaltenTypen.SpalteNummer)
                {
                    foreach (BausteinKonto konto in kontenListe)
                        zellenwerte[spalte].Add(konto.Nummer, new Zellenwert(konto.NummerDisplay));
                }
                else if (spalte.Typ == TabellenSpaltenTypen.SpalteBezeichnung)
                {
                    foreach (BausteinKonto konto in kontenListe)
                    {
                        // The closing-statement label is used only when pruefKontenart is set and
                        // that label is non-empty; otherwise the Fibu label is used. The foreign
                        // label follows the same rule.
                        string bezAbschluss = pruefKontenart && !String.IsNullOrEmpty(konto.BezeichnungAbschluss) ? konto.BezeichnungAbschluss : konto.BezeichnungFibu;
                        string fremdBezAbschluss = pruefKontenart && !String.IsNullOrEmpty(konto.FremdBezeichnungAbschluss) ? konto.FremdBezeichnungAbschluss : konto.FremdBezeichnungFibu;
                        string bez = String.Empty;
                        // Kontobezeichnung delegates to GetBezeichnung. KontoUndFremdBezeichnung
                        // puts the foreign label on a new line after the label, when one exists.
                        // Fremdbezeichnung uses only the foreign label, which may be empty. Any
                        // other value, including the 0 default, uses the chosen label alone.
                        switch (kontoBezeichnungen)
                        {
                            case KontoBezeichnungen.Kontobezeichnung:
                                bez = konto.GetBezeichnung(pruefKontenart, baustein.Kontenfremdbezeichnung);
                                break;
                            case KontoBezeichnungen.KontoUndFremdBezeichnung:
                                bez = bezAbschluss;
                                if (!String.IsNullOrEmpty(fremdBezAbschluss))
                                    bez = bez.AppendText(Environment.NewLine) + fremdBezAbschluss;
                                break;
                            case KontoBezeichnungen.Fremdbezeichnung:
                                bez = fremdBezAbschluss;
                                break;
                            default:
                                bez = bezAbschluss;
                                break;
                        }
                        zellenwerte[spalte].Add(konto.Nummer, new Zellenwert(bez));
                    }
                }
                else if (spalte is SpaltenDefinitionWert)
                {
                    SpaltenDefinitionWert spalteWert = (SpaltenDefinitionWert)spalte;
                    bool wjEnde = !spalteWert.BisStichtag;
                    List<int> zeitraeume = new List<int>(new[] { spalteWert.Zeitraum });
                    // Unlike the account collection pass, only pruefVorjahr adds the previous
                    // period here. Difference columns load their prior-year values separately
                    // inside the loop.
                    if (pruefVorjahr)
                        zeitraeume.Add(zeitraeume[0] - 1);
                    // Replaces the Jahr argument in the caller's collection with the given offset,
                    // then computes the period from the first mandant and the cut-off date chosen
                    // by CheckGetStichtag. Because it mutates the shared collection, Jahr keeps
                    // the last offset set here after the method returns. All mandants share the
                    // first mandant's period.
                    Converter<int, KeyValuePair<DateTime, DateTime>> zeitraumSetzen = delegate(int zrCheck)
                    {
                        if (arguments[ArgumentenNamen.Jahr] != null)
                            arguments.Remove(arguments[ArgumentenNamen.Jahr]);
                        arguments.Add(new ArgumentName(new Argument(zrCheck.ToString(), ArgumentWerteTyp.Zahl), ArgumentenNamen.Jahr));
                        DateTime beginn, ende;
                        baustein.TryGetZeitraum(arguments, mandanten[0], Typ, CheckGetStichtag(baustein, arguments), wjEnde, out beginn, out ende);
                        return new KeyValuePair<DateTime, DateTime>(beginn, ende);
                    };
                    foreach (int ztr in zeitraeume)
                    {
                        foreach (BausteinAdresse mandant in mandanten)
                        {
                            // Computed before GetKonten, which receives the same offset explicitly
                            // and keeps its default of accounts with movements only.
                            KeyValuePair<DateTime, DateTime> zeitraum = zeitraumSetzen(ztr);
                            Dictionary<uint, List<BausteinKonto>> positionsKonten = GetKonten(baustein, mandant, arguments, wjEnde, ztr, 0);
                            foreach (uint position in positionsKonten.Keys)
                            {
                                Dictionary<string, decimal> kontowerte = GetKontenwerte(baustein, mandant, GetKontenBetragArt(spalteWert.BetragArt), zeitraum.Key, zeitraum.Value, position, positionsKonten[position], false, arguments);
                                // For difference columns, the prior-year values of the same
                                // position replace each current value with a difference. For
                                // example, current 1200 and prior 1000 give 200 for DiffVjBetrag
                                // and (1200-1000)*100/1000 = 20 for DiffVjProzent. A prior value
                                // of 0 gives 0 percent. With prior -500 and current -300, the
                                // percentage is 200*100/500 = 40, because the divisor is the
                                // absolute value.
                                if (spalte.Typ == TabelleBase.SpalteDiffVjBetrag || spalte.Typ == TabelleBase.SpalteDiffVjProzent)
                                {
                                    // This call also leaves Jahr at ztr - 1 in the arguments, and
                                    // the next zeitraumSetzen call overwrites it.
                                    KeyValuePair<DateTime, DateTime> zeitraum2 = zeitraumSetzen(ztr - 1);
                                    // A position missing in the prior year is treated as an empty
                                    // account list, which yields no prior values.
                                    GetKonten(baustein, mandant, arguments, wjEnde, ztr - 1, 0).TryGetValue(position, out List<BausteinKonto> vorjahrKonten);
                                    Dictionary<string, decimal> kontowerte2 = GetKontenwerte(baustein, mandant, GetKontenBetragArt(spalteWert.BetragArt), zeitraum2.Key, zeitraum2.Value, position, vorjahrKonten ?? new List<BausteinKonto>(), false, arguments);
                                    // Iterates a copy of the keys because the loop assigns values
                                    // through the indexer while walking them.
                                    foreach (string bezeichnung in new List<string>(kontowerte.Keys))
                                    {
                                        decimal vorjahrswert;
                                        kontowerte2.TryGetValue(bezeichnung, out vorjahrswert);
                                        if (spalte.Typ == TabelleBase.SpalteDiffVjBetrag)
                                            kontowerte[bezeichnung] = kontowerte[bezeichnung] - vorjahrswert;
                                        else kontowerte[bezeichnung] = (vorjahrswert != 0 ? (kontowerte[bezeichnung] - vorjahrswert) * 100 / Math.Abs(vorjahrswert) : 0);
                                    }
                                    // Accounts with a prior value but no current value get minus
                                    // the prior value, or -100 percent for any non-zero prior
                                    // value. For example, a prior value of 400 gives -400 or -100.
                                    foreach (KeyValuePair<string, decimal> pair in kontowerte2)
                                    {
                                        if (!kontowerte.ContainsKey(pair.Key))
                                        {
                                            if (spalte.Typ == TabelleBase.SpalteDiffVjBetrag)
                                                kontowerte.Add(pair.Key, 0 - pair.Value);
                                            else kontowerte.Add(pair.Key, (pair.Value != 0 ? ((0 - pair.Value) * 100 / Math.Abs(pair.Value)) : 0));
                                        }
                                    }
                                }
                                // Values from the column's own period go into the cell's Wert,
                                // summed across positions and mandants. Values from the added
                                // previous period go into Vorjahreswert instead.
                                foreach (string kontoNummer in kontowerte.Keys)
                                {
                                    if (spalteWert.Zeitraum == ztr)
                                    {
                                        if (!zellenwerte[spalteWert].ContainsKey(kontoNummer))
                                            zellenwerte[spalteWert].Add(kontoNummer, new Zellenwert(kontowerte[kontoNummer].ToString()));
                                        else
                                        {
                                            // The stored cell text is parsed back and re-added, so
                                            // an account that appears under several positions or
                                            // mandants ends up with one summed cell. Parse and
                                            // ToString both use the current culture.
                                            decimal summe = decimal.Parse(zellenwerte[spalteWert][kontoNummer].Wert) + kontowerte[kontoNummer];
                                            zellenwerte[spalteWert][kontoNummer] = new Zellenwert(summe.ToString());
                                        }
                                    }
                                    else
                                    {
                                        // An account without a cell from the current-period pass
                                        // gets one with a current value of 0.
                                        if (!zellenwerte[spalteWert].TryGetValue(kontoNummer, out Zellenwert zellenwert))
                                            zellenwert = new Zellenwert(0m.ToString());
                                        // TryParse leaves 0 when Vorjahreswert has not been set
                                        // yet, so the first prior-year value starts from zero.
                                        decimal.TryParse(zellenwert.Vorjahreswert, out decimal vorjahresWert);
                                        vorjahresWert += kontowerte[kontoNummer];
                                        zellenwert.Vorjahreswert = vorjahresWert.ToString();
                                        zellenwerte[spalteWert][kontoNummer] = zellenwert;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Row order is the sorted kontenListe order. The cell dictionaries are looked up by
            // these numbers.
            List<string> kontoNummern = new List<string>();
            foreach (BausteinKonto konto in kontenListe)
                kontoNummern.Add(konto.Nummer);

            // Handlers of OnFontNeeded may supply the table font; the default font is used when
            // none is set.
            FontNeededEventArgs fontArgs = new FontNeededEventArgs();
            baustein.OnFontNeeded(fontArgs);
            if (fontArgs.Font == null)
                fontArgs.Font = FontNeededEventArgs.DefaultFont;

            // pruefVorjahr is passed on so the creator can render the Vorjahreswert parts of the
            // cells. The whole table becomes a single result string.
            RtfTabellenCreator creator = new RtfTabellenCreator(baustein, fontArgs.Font, tabelle, kontoNummern, zellenwerte, pruefVorjahr);
            ergebnisListe.Add(creator.GetTabelle());

            return ergebnisListe;
        }

        /// <summary>
        /// Builds a movement table with rows for opening balance, additions, disposals, transfers
        /// (only when a PgMandant is involved), depreciation and closing balance. It has one label
        /// column and one value column per configured period. When no value column shows any
        /// movement, the result is a single empty string instead of a table.
        /// </summary>
        private List<string> GetValueBerVeraendAnlag(Baustein baustein, ArgumentNameCollection arguments, List<BausteinAdresse> mandanten)
        {
            List<string> ergebnisListe = new List<string>();
            bool endSummeVorhanden = false;
            string strTabelle = arguments[ArgumentenNamen.Tabelle] != null ? arguments[ArgumentenNamen.Tabelle].Text : String.Empty;
            TabelleBerVeraendAnlag tabelle = new TabelleBerVeraendAnlag();
            tabelle.Init(baustein.CurrentTextTyp(), strTabelle);
            // The cut-off date follows the Kontenwert argument: StichTagFibu for Saldo_Fibu and
            // StichTagBilanz otherwise.
            DateTime stichtag = CheckGetStichtag(baustein, arguments);
            DateTime? endDate = null;
            // Only the first value column with Zeitraum 0 is checked. If it runs to the cut-off
            // date, the closing-row label uses that date; otherwise endDate stays null and is
            // later taken from the label column's period end.
            foreach (SpaltenDefinition spalte in tabelle.Spalten)
            {
                if (spalte is SpaltenDefinitionWert && ((SpaltenDefinitionWert)spalte).Zeitraum == 0)
                {
                    if (((SpaltenDefinitionWert)spalte).BisStichtag)
                        endDate = stichtag;
                    break;
                }
            }
            // True when any mandant has type PgMandant. This adds the transfer row and includes
            // transfers in the closing balance.
            bool noVerbund = mandanten.Exists(x => x.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant);
            // Row keys are 1 to 6 when the flag is true. When it is false, UMBUCHUNGEN is 0,
            // ABSCHREIBUNGEN 4 and ENDBESTAND 5, giving rows 1 to 5. Key 0 is dropped by FindAll
            // and skipped by every "> 0" check below.
            long ANFANGSBESTAND = 1, ZUGAENGE = 2, ABGAENGE = 3, UMBUCHUNGEN = noVerbund ? 4L : 0L, ABSCHREIBUNGEN = noVerbund ? 5L : 4L, ENDBESTAND = noVerbund ? 6L : 5L;
            var positionen = new List<long> { ANFANGSBESTAND, ZUGAENGE, ABGAENGE, UMBUCHUNGEN, ABSCHREIBUNGEN, ENDBESTAND }.FindAll(x => x > 0);
            Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> zellenwerte = new Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>>();
            foreach (SpaltenDefinition ktoSpalte in tabelle.Spalten)
            {
                zellenwerte.Add(ktoSpalte, new Dictionary<long, Zellenwert>());
                // Holds the negation of BisStichtag for value columns and stays true for other
                // columns, including the label column. It is passed to TryGetZeitraum in the
                // wjEnde position.
                bool bisStichTag = true;
                // A fresh collection holding only Jahr set to the column's period offset, so none
                // of the caller's other arguments affect this column's period.
                var arguments2 = new ArgumentNameCollection();
                if (ktoSpalte is SpaltenDefinitionWert)
                {
                    bisStichTag = !((SpaltenDefinitionWert)ktoSpalte).BisStichtag;
                    arguments2.Add(new ArgumentName(new Argument(((SpaltenDefinitionWert)ktoSpalte).Zeitraum.ToString(), ArgumentWerteTyp.Zahl), ArgumentenNamen.Jahr));
                }
                baustein.TryGetZeitraum(arguments2, mandanten[0], Typ, stichtag, bisStichTag, out DateTime beginn, out DateTime ende);
                // The previous period is found from the day before the current period begins, with
                // no arguments. Its bounds drive the opening balance.
                baustein.TryGetZeitraum(new ArgumentNameCollection(), mandanten[0], Typ, beginn.AddDays(-1), bisStichTag, out DateTime vjBeginn, out DateTime vjEnde);
                if (ktoSpalte.Typ == TabellenSpaltenTypen.SpalteBezeichnung)
                {
                    // Falls back to this column's period end when no Zeitraum 0 column running to
                    // the cut-off date set endDate earlier.
                    if (!endDate.HasValue)
                        endDate = ende;
                    if (ANFANGSBESTAND > 0)
                        zellenwerte[ktoSpalte].Add(ANFANGSBESTAND, new Zellenwert("Stand zum " + beginn.ToString("dd.MM.yyyy")));
                    if (ZUGAENGE > 0)
                        zellenwerte[ktoSpalte].Add(ZUGAENGE, new Zellenwert("+ Zugänge"));
                    if (ABGAENGE > 0)
                        zellenwerte[ktoSpalte].Add(ABGAENGE, new Zellenwert("- Abgänge"));
                    if (UMBUCHUNGEN > 0)
                        zellenwerte[ktoSpalte].Add(UMBUCHUNGEN, new Zellenwert("+ Umbuchungen"));
                    if (ABSCHREIBUNGEN > 0)
                        zellenwerte[ktoSpalte].Add(ABSCHREIBUNGEN, new Zellenwert("- Abschreibung"));
                    if (ENDBESTAND > 0)
                        zellenwerte[ktoSpalte].Add(ENDBESTAND, new Zellenwert("Stand zum " + endDate.Value.ToString("dd.MM.yyyy")));
                }
                else if (ktoSpalte is SpaltenDefinitionWert)
                {
                    SpaltenDefinitionWert spalteWert = (SpaltenDefinitionWert)ktoSpalte;
                    // These totals accumulate over all mandants for this one column.
                    decimal endBestand = 0, zugaenge = 0, abgaenge = 0, abschr = 0, umbuch = 0;
                    foreach (BausteinAdresse mandant in mandanten)
                    {
                        BausteinGliederung gliederung = baustein.GetGliederung(mandant, (int)BilanzGliederung(baustein, mandant, arguments));
                        // A mandant without the outline aborts the whole placeholder with an
                        // ArgumentException naming the outline and the mandant.
                        if (gliederung == null)
                            throw new ArgumentException(String.Format("Bilanzgliederung {0} unbekannt beim Mandanten {1}!", BilanzGliederung(baustein, mandant, arguments), mandant));
                        BausteinGliederungCalculator calc = baustein.GetGliederungCalculator(mandant, gliederung);
                        if (calc != null)
                        {
                            List<BausteinKonto> kontenListe = new List<BausteinKonto>();
                            // Accounts come from this column's period offset, including accounts
                            // without movements, with duplicates across positions dropped.
                            foreach (List<BausteinKonto> konten in GetKonten(baustein, mandant, arguments, !spalteWert.BisStichtag, spalteWert.Zeitraum, 0, false).Values)
                            {
                                foreach (BausteinKonto konto in konten)
                                {
                                    if (!kontenListe.Contains(konto))
                                        kontenListe.Add(konto);
                                }
                            }
                            // detailierte Werte buchhalterischer Zugänge-, Abgänge-, Umbuchungs- und Abschreibungswerte
                            KontenwertArt kWertArtBuha = baustein.Kontenwert;
                            // Baustein.Kontenwert applies only to mandants that pass IsBilMoG; the
                            // others use Fibu values for the fixed-asset figures.
                            if (!Baustein.IsBilMoG(baustein, mandant))
                                kWertArtBuha = KontenwertArt.Fibu;
                            // Fixed-asset movements are loaded for the column's own period, not
                            // the previous one.
                            var afaWerte = baustein.GetObjectManager().LoadAfaKontenwerte(mandant, beginn, ende, kWertArtBuha);
                            foreach (BausteinAfaKontowert afaWert in afaWerte)
                            {
                                foreach (BausteinKonto konto in kontenListe)
                                {
                                    // A record matches an account by account number, or by a
                                    // positive KontoId equal to the account's PgSachkonto id,
                                    // where 0 stands in when there is none. A record matching
                                    // several collected accounts is added once per match.
                                    if (afaWert.KontoNr == konto.Nummer || ((afaWert.KontoId > 0 && afaWert.KontoId == (konto.PgSachkonto?.Id ?? 0))))
                                    {
                                        // Additions include write-ups. Depreciation is the sum of
                                        // the four AfA components listed below.
                                        zugaenge += afaWert.Zugang + afaWert.Zuschreibung;
                                        abgaenge += afaWert.AbgangRBW;
                                        if (noVerbund)
                                            umbuch += afaWert.Umbuchung;
                                        abschr += afaWert.AfaLfd + afaWert.SAfaLfd + afaWert.AusserPlanAfA + afaWert.AHKAbzugsbetrag;
                                    }
                                }
                            }
                            // The opening balance is the calculator value of the requested
                            // positions over the previous period, summed per mandant.
                            foreach (uint bilPosNummer in BilanzPosition(mandant, baustein, arguments))
                            {
                                BausteinGliederungPosition bilPosition = gliederung.FindPosByNummer((int)bilPosNummer);
                                if (bilPosition != null)
                                    endBestand += calc.GetWert(baustein, vjBeginn, vjEnde, bilPosition, baustein.Kontenwert);
                            }
                        }
                    }
                    if (ANFANGSBESTAND > 0)
                        zellenwerte[spalteWert].Add(ANFANGSBESTAND, new Zellenwert(endBestand.ToString()));
                    if (ZUGAENGE > 0)
                        zellenwerte[spalteWert].Add(ZUGAENGE, new Zellenwert((zugaenge).ToString()));
                    if (ABGAENGE > 0)
                        zellenwerte[spalteWert].Add(ABGAENGE, new Zellenwert(abgaenge.ToString()));
                    if (UMBUCHUNGEN > 0)
                        zellenwerte[spalteWert].Add(UMBUCHUNGEN, new Zellenwert(umbuch.ToString()));
                    if (ABSCHREIBUNGEN > 0)
                        zellenwerte[spalteWert].Add(ABSCHREIBUNGEN, new Zellenwert(abschr.ToString()));
                    // Closing equals opening plus additions, minus disposals and depreciation,
                    // plus transfers when the PgMandant flag is set. For example, 1000 + 300 - 100
                    // - 200 + 50 = 1050.
                    if (ENDBESTAND > 0)
                        zellenwerte[spalteWert].Add(ENDBESTAND, new Zellenwert((endBestand + zugaenge - abgaenge - abschr + (noVerbund ? umbuch : 0)).ToString()));
                    // ORed across value columns. The opening balance alone never makes the table
                    // appear.
                    endSummeVorhanden |= (zugaenge != 0 || abgaenge != 0 || abschr != 0 || (noVerbund && umbuch != 0));
                }
            }
            if (endSummeVorhanden)
            {
                FontNeededEventArgs fontArgs = new FontNeededEventArgs();
                baustein.OnFontNeeded(fontArgs);
                if (fontArgs.Font == null)
                    fontArgs.Font = FontNeededEventArgs.DefaultFont;
                // Rows follow the positionen order, and no prior-year rendering is requested.
                RtfTabellenCreator creator = new RtfTabellenCreator(baustein, fontArgs.Font, tabelle, positionen, zellenwerte, false);
                // The print document is only a vehicle for the table and is disposed after use.
                // The last row, the closing balance, is styled as a sum.
                using (C1PrintDocument doc = creator.CreateDocument())
                {
                    RenderTable table = creator.GetRenderTable(doc);
                    creator.DesignLastRowAsSum(table);
                    ergebnisListe.Add(RtfTabellenCreator.GetTabelle(baustein, doc, table));
                    doc.Clear();
                }
            }
            else ergebnisListe.Add(string.Empty);

            return ergebnisListe;
        }

        /// <summary>
        /// For one mandant, sums the accounts' "davon" sub-amounts per davon number for the period
        /// containing StichTagBilanz and, when requested, the previous period. It emits one line
        /// per davon number: DavonText, the Baustein's line break, "EUR " and the amount,
        /// optionally followed by " / Vj: " and the prior amount.
        /// </summary>
        private List<string> GetValueBerDavonPosition(Baustein baustein, ArgumentNameCollection arguments, BausteinAdresse mandant)
        {
            List<string> ergebnisListe = new List<string>();
            // Add throws if the loaded list repeats a DavonNr.
            Dictionary<int, BausteinDavonPosition> davonPositionen = new Dictionary<int, BausteinDavonPosition>();
            foreach (Vallalia.Beratung.Objects.BausteinDavonPosition davonPosition in baustein.GetObjectManager().LoadDavonPositionen())
                davonPositionen.Add(davonPosition.DavonNr, davonPosition);
            BausteinGliederung gliederung = baustein.GetGliederung(mandant, (int)BilanzGliederung(baustein, mandant, arguments));
            bool pruefVorjahr = false;
            PruefVorjahrEventArgs pruefVorjahrArgs = new PruefVorjahrEventArgs(BilanzPosition(mandant, baustein, arguments));
            baustein.OnPruefVorjahr(pruefVorjahrArgs);
            pruefVorjahr = pruefVorjahrArgs.PruefVorjahr;
            // When no period contains StichTagBilanz, the only result is a German message with
            // that date.
            BausteinZeitraum zeitraum = baustein.GetZeitraeume(mandant).GetZeitraumByDate(baustein.StichTagBilanz);
            BausteinZeitraum zeitraumVJ = null;
            if (zeitraum == null)
            {
                ergebnisListe.Add(string.Format("Zeitraum zum '{0:dd.MM.yyyy}' nicht gefunden.", baustein.StichTagBilanz));
                return ergebnisListe;
            }
            else
            {
                if (pruefVorjahr)
                {
                    // The previous period is the one containing the day before the current period
                    // begins. When none exists, prior values stay empty.
                    zeitraumVJ = baustein.GetZeitraeume(mandant).GetZeitraumByDate(zeitraum.Beginn.AddDays(-1));
                }
                // Accounts for offsets 0 and -1 are merged per position, so an account that has
                // movements only in the prior year still contributes its prior value.
                Dictionary<uint, List<BausteinKonto>> positionsKontenAktuell = GetKonten(baustein, mandant, arguments, false, 0, 0);
                Dictionary<uint, List<BausteinKonto>> positionsKontenVJ = GetKonten(baustein, mandant, arguments, false, -1, 0);
                foreach (uint position in positionsKontenVJ.Keys)
                {
                    if (!positionsKontenAktuell.TryGetValue(position, out List<BausteinKonto> liste1))
                    {
                        liste1 = new List<BausteinKonto>();
                        positionsKontenAktuell.Add(position, liste1);
                    }
                    foreach (BausteinKonto konto in positionsKontenVJ[position])
                    {
                        if (!liste1.Contains(konto))
                            liste1.Add(konto);
                    }
                }
                // Maps each davon number to its sums per period; the current and previous period
                // objects are the inner keys.
                Dictionary<int, Dictionary<Vallalia.Beratung.Objects.BausteinZeitraum, decimal>> davonWerte = new Dictionary<int, Dictionary<BausteinZeitraum, decimal>>();
                foreach (uint position in positionsKontenAktuell.Keys)
                {
                    BausteinGliederungPosition bPos = gliederung.FindPosByNummer((int)position);
                    // Per-account Saldo_Jahr values for the current period. The previous period
                    // uses the same merged account list.
                    Dictionary<string, decimal> saldoAktuell = GetKontenwerte(baustein, mandant, kontoArten[BausteinKontoArten.Saldo_Jahr], zeitraum.Beginn, zeitraum.Ende, position, positionsKontenAktuell[position], false, arguments);
                    Dictionary<string, decimal> saldoVJ = new Dictionary<string, decimal>();
                    if (zeitraumVJ != null)
                        saldoVJ = GetKontenwerte(baustein, mandant, kontoArten[BausteinKontoArten.Saldo_Jahr], zeitraumVJ.Beginn, zeitraumVJ.Ende, position, positionsKontenAktuell[position], false, arguments);

                    // Loads the davon assignments for this position's accounts before
                    // GetDavonPositionen reads them.
                    BausteinKonten.CheckLoadDavonPositionen(baustein, positionsKontenAktuell[position]);
                    foreach (BausteinKonto konto in positionsKontenAktuell[position])
                    {
                        foreach (int davon in konto.GetDavonPositionen(baustein))
                        {
                            // Davon numbers that are not in the loaded master list are ignored.
                            if (!davonPositionen.TryGetValue(davon, out BausteinDavonPosition davonpos))
                                continue;
                            // A BilRUG setting of Default, or an outline whose flag is unknown,
                            // applies no filter. True requires an outline flagged true, and False
                            // requires one flagged false.
                            if (davonpos.BilRUG != BooleanDefaultable.Default && gliederung.IsBilRUG.HasValue)
                            {
                                if (davonpos.BilRUG == BooleanDefaultable.True && !gliederung.IsBilRUG.Value)
                                    continue;
                                if (davonpos.BilRUG == BooleanDefaultable.False && gliederung.IsBilRUG.Value)
                                    continue;
                            }
                            // Filters by the position's area. Aktiv accepts only Aktiva and Passiv
                            // only Passiva. BilanzUndGuV_Beide accepts only Aussen- or
                            // Innenfinanzierung, while BilanzUndGuV_Aktiv and BilanzUndGuV_Passiv
                            // also accept Aktiva or Passiva respectively. Any other display value
                            // passes.
                            Anzeigebereiche davonPosAnzeige = davonpos.GetAnzeige(mandant, baustein.StichTagBilanz);
                            if (davonPosAnzeige != Anzeigebereiche.Bilanz_Beide)
                            {
                                if (davonPosAnzeige == Anzeigebereiche.Bilanz_Aktiv && bPos.Bereich != GliederungBereich.Aktiva)
                                    continue;
                                if (davonPosAnzeige == Anzeigebereiche.Bilanz_Passiv && bPos.Bereich != GliederungBereich.Passiva)
                                    continue;
                                if (davonPosAnzeige == Anzeigebereiche.BilanzUndGuV_Beide && !(bPos.Bereich == GliederungBereich.Aussenfinanzierung || bPos.Bereich == GliederungBereich.Innenfinanzierung))
                                    continue;
                                if (davonPosAnzeige == Anzeigebereiche.BilanzUndGuV_Aktiv && !((bPos.Bereich == GliederungBereich.Aussenfinanzierung || bPos.Bereich == GliederungBereich.Innenfinanzierung) || bPos.Bereich == GliederungBereich.Aktiva))
                                    continue;
                                if (davonPosAnzeige == Anzeigebereiche.BilanzUndGuV_Passiv && !((bPos.Bereich == GliederungBereich.Aussenfinanzierung || bPos.Bereich == GliederungBereich.Innenfinanzierung) || bPos.Bereich == GliederungBereich.Passiva))
                                    continue;
                            }
                            // Accounts with no value in either period are skipped, so a davon
                            // number gets an entry only once some value exists.
                            if (!saldoAktuell.ContainsKey(konto.Nummer) && !saldoVJ.ContainsKey(konto.Nummer))
                                continue;
                            if (!davonWerte.ContainsKey(davon))
                                davonWerte.Add(davon, new Dictionary<BausteinZeitraum, decimal>());
                            if (saldoAktuell.ContainsKey(konto.Nummer))
                            {
                                if (!davonWerte[davon].ContainsKey(zeitraum))
                                    davonWerte[davon].Add(zeitraum, 0);
                                davonWerte[davon][zeitraum] += saldoAktuell[konto.Nummer];
                            }
                            if (saldoVJ.ContainsKey(konto.Nummer))
                            {
                                // zeitraumVJ is non-null here, because saldoVJ is filled only when
                                // it is.
                                if (!davonWerte[davon].ContainsKey(zeitraumVJ))
                                    davonWerte[davon].Add(zeitraumVJ, 0);
                                davonWerte[davon][zeitraumVJ] += saldoVJ[konto.Nummer];
                            }
                        }
                    }
                }
                // Davon numbers that collected no values produce no line. Order follows
                // davonWerte's key enumeration.
                foreach (int davonPosNummer in davonWerte.Keys)
                {
                    if (!davonPositionen.ContainsKey(davonPosNummer))
                        continue;
                    // A missing current value prints as 0, for example when only the prior year
                    // had a value.
                    decimal betrag = (davonWerte[davonPosNummer].ContainsKey(zeitraum) ? davonWerte[davonPosNummer][zeitraum] : 0);
                    string eintrag = String.Format("{0}{1}EUR {2}", davonPositionen[davonPosNummer].DavonText, baustein.CurrentZeilenumbruch(), Baustein.FormattedValue(arguments, betrag));
                    if (pruefVorjahr && zeitraumVJ != null)
                    {
                        decimal vjBetrag = (davonWerte[davonPosNummer].ContainsKey(zeitraumVJ) ? davonWerte[davonPosNummer][zeitraumVJ] : 0);
                        eintrag += String.Format(" / Vj: {0}", Baustein.FormattedValue(arguments, vjBetrag));
                    }
                    ergebnisListe.Add(eintrag);
                }
                return ergebnisListe;
            }
        }

        #endregion BauSteine

        #region Hilfsmethoden

        /// <summary>
        /// Picks the cut-off date from the amount kind: StichTagFibu when the Kontenwert argument,
        /// defaulting to the Saldo_Jahr code, resolves to Saldo_Fibu, and StichTagBilanz otherwise.
        /// Unknown codes resolve to the Default kind and so to StichTagBilanz.
        /// </summary>
        private DateTime CheckGetStichtag(Baustein baustein, ArgumentNameCollection arguments)
        {
            DateTime stichtag = baustein.StichTagBilanz;
            string betragArt = arguments[ArgumentenNamen.Kontenwert] != null ? arguments[ArgumentenNamen.Kontenwert].Text : kontoArten[BausteinKontoArten.Saldo_Jahr].Kuerzel;
            if (!String.IsNullOrEmpty(betragArt))
            {
                KontoBetragArtCollection.KontoBetragArt kontoArt = GetKontenBetragArt(betragArt);
                BausteinKontoArten kontoBezug = kontoArt.Art;
                switch (kontoBezug)
                {
                    case BausteinKontoArten.Saldo_Fibu: stichtag = baustein.StichTagFibu; break;
                    default: stichtag = baustein.StichTagBilanz; break;
                }
            }
            return stichtag;
        }

        /// <summary>
        /// Total for one mandant: 0 when no position has accounts or no period can be determined.
        /// With summe true, the Default kind returns one total per position under key "0", while
        /// the other kinds return per-account values; both are simply added up.
        /// </summary>
        private decimal GetKontenbetraegeSumme(Baustein baustein, BausteinAdresse mandant, ArgumentNameCollection arguments)
        {
            Dictionary<uint, List<BausteinKonto>> posKonten = GetKonten(baustein, mandant, arguments);
            if (posKonten.Count == 0)
                return 0;
            string betragArt = arguments[ArgumentenNamen.Kontenwert] != null ? arguments[ArgumentenNamen.Kontenwert].Text : kontoArten[BausteinKontoArten.Saldo_Jahr].Kuerzel;
            if (baustein.TryGetZeitraum(arguments, mandant, Typ, CheckGetStichtag(baustein, arguments), false, out DateTime beginn, out DateTime ende))
            {
                decimal betrag = 0;
                Dictionary<uint, Dictionary<string, decimal>> ktoBetraege = GetKontenwerte(baustein, mandant, GetKontenBetragArt(betragArt), beginn, ende, posKonten, true, arguments);
                foreach (Dictionary<string, decimal> posWerte in ktoBetraege.Values)
                {
                    foreach (decimal z in posWerte.Values)
                        betrag += z;
                }
                return betrag;
            }
            else return 0;
        }

        /// <summary>
        /// Per-account amounts for one mandant, keyed by account number. An account listed under
        /// several positions is entered once but receives its value from every position's result.
        /// For example, 50 from position 10 and 50 from position 20 give 100. An undeterminable
        /// period leaves all accounts absent, while a determinable one gives listed accounts 0
        /// where no value exists.
        /// </summary>
        private Dictionary<string, decimal> GetKontenbetraege(Baustein baustein, BausteinAdresse mandant, ArgumentNameCollection arguments)
        {
            Dictionary<string, decimal> ktoBetraege = new Dictionary<string, decimal>();
            Dictionary<uint, List<BausteinKonto>> posKonten = new Dictionary<uint, List<BausteinKonto>>();
            posKonten = GetKonten(baustein, mandant, arguments);
            if (posKonten.Count == 0)
                return ktoBetraege;
            string betragArt = arguments[ArgumentenNamen.Kontenwert] != null ? arguments[ArgumentenNamen.Kontenwert].Text : kontoArten[BausteinKontoArten.Saldo_Jahr].Kuerzel;
            if (baustein.TryGetZeitraum(arguments, mandant, Typ, CheckGetStichtag(baustein, arguments), false, out DateTime beginn, out DateTime ende))
            {
                Dictionary<uint, Dictionary<string, decimal>> daten = GetKontenwerte(baustein, mandant, GetKontenBetragArt(betragArt), beginn, ende, posKonten, false, arguments);
                foreach (List<BausteinKonto> konten in posKonten.Values)
                {
                    foreach (BausteinKonto konto in konten)
                    {
                        if (ktoBetraege.ContainsKey(konto.Nummer))
                            continue;
                        ktoBetraege.Add(konto.Nummer, 0);
                        foreach (Dictionary<string, decimal> posKonteWerte in daten.Values)
                        {
                            if (posKonteWerte.TryGetValue(konto.Nummer, out decimal keV))
                                ktoBetraege[konto.Nummer] += keV;
                        }
                    }
                }
            }
            return ktoBetraege;
        }

        /// <summary>
        /// Falls back to the Default amount kind when the code has no entry, which sends
        /// GetKontenwerte into the outline-calculator branch.
        /// </summary>
        private KontoBetragArtCollection.KontoBetragArt GetKontenBetragArt(string betragArt)
        {
            if (kontoArten[betragArt] != null)
                return kontoArten[betragArt];
            else return kontoArten[BausteinKontoArten.Default];
        }

        /// <summary>
        /// Applies the single-position overload to every position, keeping the position numbers as
        /// outer keys.
        /// </summary>
        private Dictionary<uint, Dictionary<string, decimal>> GetKontenwerte(Baustein baustein, BausteinAdresse mandant, KontoBetragArtCollection.KontoBetragArt betragArt, DateTime beginn, DateTime ende, Dictionary<uint, List<BausteinKonto>> positionsKonten, bool summe, ArgumentNameCollection arguments)
        {
            Dictionary<uint, Dictionary<string, decimal>> ktoBetraege = new Dictionary<uint, Dictionary<string, decimal>>();
            foreach (uint pos in positionsKonten.Keys)
                ktoBetraege.Add(pos, GetKontenwerte(baustein, mandant, betragArt, beginn, ende, pos, positionsKonten[pos], summe, arguments));
            return ktoBetraege;
        }

        /// <summary>
        /// Chooses the source by amount kind. Default uses the outline calculator, returning
        /// per-account values or, with summe, one position total. Umbuchung_Soll and
        /// Umbuchung_Haben use transfer values, EB/Soll/Haben/Saldo use cached account values, and
        /// SaldoClearing uses clearing balances. Any other kind returns an empty dictionary.
        /// </summary>
        private Dictionary<string, decimal> GetKontenwerte(Baustein baustein, BausteinAdresse mandant, KontoBetragArtCollection.KontoBetragArt betragArt, DateTime beginn, DateTime ende, uint position, List<BausteinKonto> positionsKonten, bool summe, ArgumentNameCollection arguments)
        {
            Dictionary<string, decimal> ktoBetraege = new Dictionary<string, decimal>();
            // A missing outline, position or calculator leaves the result empty.
            if (betragArt.Art == BausteinKontoArten.Default)
            {
                BausteinGliederung gliederung = baustein.GetGliederung(mandant, (int)BilanzGliederung(baustein, mandant, arguments));
                if (gliederung != null)
                {
                    BausteinGliederungPosition position2 = gliederung.FindPosByNummer((int)position);
                    if (position2 != null)
                    {
                        BausteinGliederungCalculator calculator = baustein.GetGliederungCalculator(mandant, gliederung);
                        if (calculator != null)
                        {
                            if (!summe)
                            {
                                foreach (BausteinKonto konto in positionsKonten)
                                {
                                    decimal keV = calculator.GetWertForKonto(baustein, beginn, ende, position2, konto, baustein.Kontenwert);
                                    ktoBetraege.Add(konto.Nummer, keV);
                                }
                            }
                            else
                            {
                                // The position total is stored under the fixed key "0", since it
                                // belongs to no single account.
                                decimal kto = calculator.GetWert(baustein, beginn, ende, position2, baustein.Kontenwert);
                                // BilMoG 25.05.2009 G+V, sonst kam es für die Umsatzerlösse in GuV und Gesamtleistung doppelt vor!!!
                                if (kto == 0 && position2.PgPos != null && (position2.PgPos.CurrentDaten.Positionstyp == GliederungPositionstyp.Gesamtleistung || position2.PgPos.CurrentDaten.Positionstyp == GliederungPositionstyp.Umsatzerloese))
                                {
                                    // Applies only when the position total is zero and the
                                    // position is of type Gesamtleistung or Umsatzerloese. If the
                                    // filter raised through OnBausteinFilter reports both
                                    // FilterEnabled and AllInOnePosition, the value of the first
                                    // outline position of the opposite type is used instead.
                                    var filterArgsGuV = new BausteinFilterBerichtGuV(this.Typ);
                                    baustein.OnBausteinFilter(new BausteinFilterEventArgs(filterArgsGuV));
                                    if (filterArgsGuV.FilterEnabled && filterArgsGuV.AllInOnePosition)
                                    {
                                        BausteinGliederungPosition gliedPosCounterpart = null;
                                        foreach (BausteinGliederungPosition bilaPos in gliederung)
                                        {
                                            if (position2.PgPos.CurrentDaten.Positionstyp == GliederungPositionstyp.Gesamtleistung && bilaPos.PgPos.CurrentDaten.Positionstyp == GliederungPositionstyp.Umsatzerloese)
                                            {
                                                gliedPosCounterpart = bilaPos;
                                                break;
                                            }
                                            if (position2.PgPos.CurrentDaten.Positionstyp == GliederungPositionstyp.Umsatzerloese && bilaPos.PgPos.CurrentDaten.Positionstyp == GliederungPositionstyp.Gesamtleistung)
                                            {
                                                gliedPosCounterpart = bilaPos;
                                                break;
                                            }
                                        }
                                        if (gliedPosCounterpart != null)
                                            kto = calculator.GetWert(baustein, beginn, ende, gliedPosCounterpart, baustein.Kontenwert);
                                    }
                                }
                                ktoBetraege.Add("0", kto);
                            }
                        }
                    }
                }
            }
            else if (betragArt.Art == BausteinKontoArten.Umbuchung_Soll || betragArt.Art == BausteinKontoArten.Umbuchung_Haben)
            {
                // The booking type is the first closing type of the period containing beginn, or
                // Dateneingabe when there is no such period or list.
                BausteinZeitraum bZeitraum = baustein.GetZeitraeume(mandant).GetZeitraumByDate(beginn);
                BuchungBilanzTypen bilTyp = (bZeitraum?.PgZeitraum != null && bZeitraum.PgZeitraum.AbschlussBilanz.Length > 0 ? bZeitraum.PgZeitraum.AbschlussBilanz[0] : BuchungBilanzTypen.Dateneingabe);
                Dictionary<BausteinKonto, BausteinKontowert> koWerte = baustein.GetObjectManager().LoadKontenwertUmbSollHaben(mandant, positionsKonten, bilTyp, beginn, ende);
                foreach (KeyValuePair<BausteinKonto, BausteinKontowert> pair in koWerte)
                {
                    decimal kto = 0;
                    if (betragArt.Art == BausteinKontoArten.Umbuchung_Soll)
                        kto += pair.Value.UmbSoll;
                    else if (betragArt.Art == BausteinKontoArten.Umbuchung_Haben)
                        kto += pair.Value.UmbHaben;
                    ktoBetraege.Add(pair.Key.Nummer, kto);
                }
            }
            else if (betragArt.Art == BausteinKontoArten.EBWert || betragArt.Art == BausteinKontoArten.Soll || betragArt.Art == BausteinKontoArten.Haben
                || betragArt.Art == BausteinKontoArten.Saldo_Fibu || betragArt.Art == BausteinKontoArten.Saldo_Jahr)
            {
                BausteinZeitraum bZeitraum = baustein.GetZeitraeume(mandant).GetZeitraumByDate(beginn);
                BuchungBilanzTypen bilTyp = (bZeitraum?.PgZeitraum != null && bZeitraum.PgZeitraum.AbschlussBilanz.Length > 0 ? bZeitraum.PgZeitraum.AbschlussBilanz[0] : BuchungBilanzTypen.Dateneingabe);
                // Saldo_Fibu always reads Fortschreibung. EB, Soll and Haben read Fortschreibung
                // only when FibuErfFound reports entries for the period. Saldo_Jahr keeps the
                // period's type.
                if (betragArt.Art == BausteinKontoArten.Saldo_Fibu)
                    bilTyp = BuchungBilanzTypen.Fortschreibung;
                else if (betragArt.Art != BausteinKontoArten.Saldo_Jahr)
                {
                    if (bZeitraum != null && FibuErfFound(baustein, mandant, bZeitraum))
                        bilTyp = BuchungBilanzTypen.Fortschreibung;
                }
                // The cache slot for this mandant, period and booking type is created empty before
                // any load, so later lookups always find a dictionary.
                if (!kontenWerteCache.TryGetValue(new WerteKey((uint)mandant.Mandantennummer, beginn, ende, bilTyp), out Dictionary<string, BausteinKontowert> koWerteAll))
                {
                    koWerteAll = new Dictionary<string, BausteinKontowert>();
                    kontenWerteCache.Add(new WerteKey((uint)mandant.Mandantennummer, beginn, ende, bilTyp), koWerteAll);
                }
                List<BausteinKonto> kontenDiff = new List<BausteinKonto>();
                foreach (BausteinKonto konto in positionsKonten)
                {
                    if (!koWerteAll.ContainsKey(konto.Nummer))
                        kontenDiff.Add(konto);
                }
                // Loads only when some account is missing, but requests the whole list and keeps
                // existing entries. An account the loader returns nothing for stays absent, is
                // requested again on later calls and gets no entry in the result.
                if (kontenDiff.Count > 0)
                {
                    Dictionary<BausteinKonto, BausteinKontowert> additionalKoWerte = baustein.GetObjectManager().LoadKontenwert(mandant, positionsKonten, bilTyp, beginn, ende);
                    foreach (KeyValuePair<BausteinKonto, BausteinKontowert> ktoWert in additionalKoWerte)
                    {
                        if (!koWerteAll.TryGetValue(ktoWert.Key.Nummer, out BausteinKontowert ktoWert2))
                            koWerteAll.Add(ktoWert.Key.Nummer, ktoWert.Value);
                    }
                }
                // Accounts without a cached value are left out of the result rather than set to 0.
                foreach (BausteinKonto konto in positionsKonten)
                {
                    if (koWerteAll.TryGetValue(konto.Nummer, out BausteinKontowert koWert))
                    {
                        if (betragArt.Art == BausteinKontoArten.EBWert) ktoBetraege.Add(konto.Nummer, koWert.EB);
                        else if (betragArt.Art == BausteinKontoArten.Soll) ktoBetraege.Add(konto.Nummer, koWert.Soll);
                        else if (betragArt.Art == BausteinKontoArten.Haben) ktoBetraege.Add(konto.Nummer, koWert.Haben);
                        else if (betragArt.Art == BausteinKontoArten.Saldo_Fibu || betragArt.Art == BausteinKontoArten.Saldo_Jahr) ktoBetraege.Add(konto.Nummer, koWert.Saldo);
                        else ktoBetraege.Add(konto.Nummer, 0);
                    }
                }
            }
            else if (betragArt.Art == BausteinKontoArten.SaldoClearing)
            {
                // An empty account list skips the load. Accounts the loader omits are reported as
                // 0.
                if (positionsKonten.Count > 0)
                {
                    Dictionary<BausteinKonto, decimal> koWert = baustein.GetObjectManager().LoadKontenwertSaldoClearing(mandant, positionsKonten, beginn, ende);
                    foreach (BausteinKonto konto in positionsKonten)
                    {
                        koWert.TryGetValue(konto, out decimal val);
                        ktoBetraege.Add(konto.Nummer, val);
                    }
                }
            }
            return ktoBetraege;
        }

        /// <summary>
        /// For a VbMandant, reports whether the period has more than zero entries, treating a
        /// missing period as zero. For a PgMandant with the Fibu mask active and a Pg period, asks
        /// the booking manager for Fortschreibung bookings in that period. Every other case returns
        /// false.
        /// </summary>
        private bool FibuErfFound(Baustein baustein, BausteinAdresse mandant, BausteinZeitraum zeitraum)
        {
            if (mandant.VbMandant != null)
                return (zeitraum.VbZeitraum?.AnzahlErfassungen ?? 0) > 0;
            else if (mandant.PgMandant != null && mandant.IsPgFibuMaskeActive && zeitraum.PgZeitraum != null)
                return baustein.GetManagerPool().GetManager<BuchungBilanzBaseManager>().HasBuchungen(mandant.PgMandant.Id, BuchungBilanzTypen.Fortschreibung, null, new[] { zeitraum.PgZeitraum.Id });
            else return false;
        }

        /// <summary>
        /// Handlers of OnBilanzPositionNummerierung can set Handle to supply the text directly.
        /// Otherwise the outline calculator numbers the position with StichTagBilanz as both dates.
        /// Without an outline or calculator the result is an empty string.
        /// </summary>
        private string GetNummerierung(Baustein baustein, BausteinAdresse mandant, uint gliederung, BausteinGliederungPosition bilanzPosition)
        {
            BilanzPositionNummerierungEventArgs args = new BilanzPositionNummerierungEventArgs(gliederung, (uint)bilanzPosition.Nummer, this.Typ);
            baustein.OnBilanzPositionNummerierung(args);
            if (args.Handle)
                return args.Nummerierung;
            BausteinGliederung bilanz = baustein.GetGliederung(mandant, (int)gliederung);
            if (bilanz != null)
            {
                BausteinGliederungCalculator calculator = baustein.GetGliederungCalculator(mandant, bilanz);
                if (calculator != null)
                    return calculator.GetNumerierung(baustein.StichTagBilanz, baustein.StichTagBilanz, bilanzPosition, baustein.Kontenwert);
            }
            return String.Empty;
        }

        /// <summary>
        /// Lazy iterator, so outline and positions are resolved only when the caller enumerates it.
        /// A child that lies under two requested positions is yielded twice.
        /// </summary>
        private IEnumerable<BausteinGliederungPosition> GetUnterpositionen(BausteinAdresse mandant, Baustein baustein, ArgumentNameCollection arguments)
        {
            BausteinGliederung gliederung = baustein.GetGliederung(mandant, (int)BilanzGliederung(baustein, mandant, arguments));
            if (gliederung != null)
            {
                foreach (uint bilPosNo in BilanzPosition(mandant, baustein, arguments))
                {
                    BausteinGliederungPosition bilPos = gliederung.FindPosByNummer((int)bilPosNo);
                    if (bilPos != null)
                    {
                        foreach (BausteinGliederungPosition unterPos in gliederung.GetChildPositions(bilPos))
                            yield return unterPos;
                    }
                }
            }
        }

        /// <summary>
        /// Missing Jahr or Monat arguments mean offset 0. wjEnde is false.
        /// </summary>
        private Dictionary<uint, List<BausteinKonto>> GetKonten(Baustein baustein, BausteinAdresse mandant, ArgumentNameCollection arguments)
        {
            int jahr = arguments[ArgumentenNamen.Jahr] != null ? (int)arguments[ArgumentenNamen.Jahr].Zahl : 0;
            int monat = arguments[ArgumentenNamen.Monat] != null ? (int)arguments[ArgumentenNamen.Monat].Zahl : 0;
            return GetKonten(baustein, mandant, arguments, false, jahr, monat);
        }

        /// <summary>
        /// Defaults to accounts with movements only.
        /// </summary>
        private Dictionary<uint, List<BausteinKonto>> GetKonten(Baustein baustein, BausteinAdresse mandant, ArgumentNameCollection arguments, bool wjEnde, int jahr, int monat)
        {
            return GetKonten(baustein, mandant, arguments, wjEnde, jahr, monat, true);
        }

        /// <summary>
        /// Kontenbereich and Kontenart return all matching accounts, sorted, under the single
        /// position key 0; both require a KontenDefinition argument. Otherwise each resolved
        /// outline position maps to the calculator's accounts. Add throws when BilanzPosition
        /// yields a number twice, as with "100;100" or overlapping ranges.
        /// </summary>
        private Dictionary<uint, List<BausteinKonto>> GetKonten(Baustein baustein, BausteinAdresse mandant, ArgumentNameCollection arguments, bool wjEnde, int jahr, int monat, bool nurBewegte)
        {
            if (Baustein.GetKontenFindung(arguments) == KontenFindung.Kontenbereich)
            {
                Dictionary<uint, List<BausteinKonto>> posKonten = new Dictionary<uint, List<BausteinKonto>>();
                List<BausteinKonto> konten = Baustein.KontenFromBereich(baustein, mandant, arguments[ArgumentenNamen.KontenDefinition].Text);
                konten.Sort();
                posKonten.Add(0, konten);
                return posKonten;
            }
            else if (Baustein.GetKontenFindung(arguments) == KontenFindung.Kontenart)
            {
                Dictionary<uint, List<BausteinKonto>> posKonten = new Dictionary<uint, List<BausteinKonto>>();
                List<BausteinKonto> konten = Baustein.KontenFromArt(baustein, mandant, arguments[ArgumentenNamen.KontenDefinition].Text);
                konten.Sort();
                posKonten.Add(0, konten);
                return posKonten;
            }
            else
            {
                Dictionary<uint, List<BausteinKonto>> posKonten = new Dictionary<uint, List<BausteinKonto>>();
                BausteinGliederung gliederung = baustein.GetGliederung(mandant, (int)BilanzGliederung(baustein, mandant, arguments));
                if (gliederung != null)
                {
                    BausteinGliederungCalculator calculator = baustein.GetGliederungCalculator(mandant, gliederung);
                    if (calculator != null)
                    {
                        // The reference date is StichTagBilanz shifted by the year and month
                        // offsets. Accounts are taken from the start of the period containing it,
                        // or from the date itself when no period does.
                        DateTime datum = baustein.GetZeitraumDateTimeEx(mandant, Typ, baustein.StichTagBilanz, jahr, monat, wjEnde);
                        BausteinZeitraum zeitraum = baustein.GetZeitraeume(mandant).GetZeitraumByDate(datum);
                        foreach (uint bilPosNo in BilanzPosition(mandant, baustein, arguments))
                        {
                            BausteinGliederungPosition bilPos = gliederung.FindPosByNummer((int)bilPosNo);
                            if (bilPos != null)
                                posKonten.Add(bilPosNo, calculator.GetKonten(baustein, mandant, zeitraum != null ? zeitraum.Beginn : datum, datum, nurBewegte, bilPos, baustein.Kontenwert));
                        }
                    }
                }
                return posKonten;
            }
        }

        /// <summary>
        /// Boolean1 true selects the mandant's standard outline for this Typ, which is never
        /// cached. Otherwise the outline reported by OnBericht is fetched once and reused until
        /// GetKuerzelValue finishes.
        /// </summary>
        private uint BilanzGliederung(Baustein baustein, BausteinAdresse mandant, ArgumentNameCollection arguments)
        {
            bool stdGliederung = arguments[ArgumentenNamen.Boolean1] != null ? arguments[ArgumentenNamen.Boolean1].Boolean : false;
            if (stdGliederung)
                return Convert.ToUInt32(baustein.GetStdBilanzGliederung(mandant, Typ));
            if (!bilanzGliederung.HasValue)
                GetBilanz(baustein);
            return bilanzGliederung.Value;
        }

        /// <summary>
        /// Lazy iterator of outline position numbers. BilanzPositionsbereich parses
        /// KontenDefinition as ';'-separated single numbers and "from-to" ranges, for example
        /// "100;200-250". Empty uses the positions from OnBericht. Every other mode yields none.
        /// </summary>
        private IEnumerable<uint> BilanzPosition(BausteinAdresse mandant, Baustein baustein, ArgumentNameCollection arguments)
        {
            if (Baustein.GetKontenFindung(arguments) == KontenFindung.BilanzPositionsbereich)
            {
                string posDef = arguments[ArgumentenNamen.KontenDefinition] != null ? arguments[ArgumentenNamen.KontenDefinition].Text : String.Empty;
                if (!String.IsNullOrEmpty(posDef))
                {
                    BausteinGliederung gliederung = baustein.GetGliederung(mandant, (int)BilanzGliederung(baustein, mandant, arguments));
                    if (gliederung != null)
                    {
                        bool isPgBilanz = false;
                        if (gliederung.PgGlied != null)
                        {
                            if (gliederung.PgGlied.Typ == Gliederungstyp.Bilanz)
                                isPgBilanz = true;
                        }
                        // Whitespace around entries is trimmed before parsing, and entries that
                        // are not numbers are skipped.
                        string[] positions = posDef.Split(';');
                        foreach (string pos in positions)
                        {
                            if (string.IsNullOrEmpty(pos)) // wenn am Semikolon die Positionsnummer fehlt, z.B. 100;;150
                                continue;
                            if (!pos.Contains("-"))
                            {
                                uint number;
                                if (uint.TryParse(pos.Trim(), out number))
                                {
                                    if (gliederung.FindPosByNummer((int)number) != null)
                                    {
                                        yield return number;
                                    }
                                    else
                                    {
                                        // For outlines whose Pg outline is of type Bilanz, a
                                        // number not found is retried multiplied by 100. For
                                        // example, 123 becomes 12300, and is yielded only if that
                                        // position exists.
                                        if (isPgBilanz && number <= 99999)
                                        {
                                            if (gliederung.FindPosByNummer((int)number * 100) != null)
                                                yield return number * 100;
                                        }
                                    }
                                }
                                continue;
                            }
                            // Only the first two parts of the split are read. Reversed bounds are
                            // swapped, so "250-200" acts like "200-250".
                            string[] bereich = pos.Split('-');
                            int von, bis;
                            if (int.TryParse(bereich[0].Trim(), out von) && int.TryParse(bereich[1].Trim(), out bis))
                            {
                                if (bis < von)
                                {
                                    int swap = von;
                                    von = bis;
                                    bis = swap;
                                }
                                bool found = false;
                                // Yields every outline position inside the inclusive range, in the
                                // outline's enumeration order.
                                foreach (BausteinGliederungPosition gliedPos in gliederung)
                                {
                                    if (gliedPos.Nummer >= von && gliedPos.Nummer <= bis)
                                    {
                                        found = true;
                                        yield return (uint)gliedPos.Nummer;
                                    }
                                }
                                // The scaled retry happens only when nothing matched and both
                                // bounds are at most 99999. For example, "1-2" becomes 100 to 200.
                                if (!found)
                                {
                                    if (isPgBilanz && von <= 99999 && bis <= 99999)
                                    {
                                        von *= 100;
                                        bis *= 100;
                                        foreach (BausteinGliederungPosition gliedPos in gliederung)
                                        {
                                            if (gliedPos.Nummer >= von && gliedPos.Nummer <= bis)
                                                yield return (uint)gliedPos.Nummer;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (Baustein.GetKontenFindung(arguments) == KontenFindung.Empty)
            {
                // The event is raised at most once per GetKuerzelValue call, because its result
                // stays in the field until the finally block clears it.
                if (bilanzPosition == null)
                    GetBilanz(baustein);
                foreach (uint position in bilanzPosition)
                    yield return position;
            }
        }

        /// <summary>
        /// Raises OnBericht for this Typ and stores both the outline number and the position list
        /// at once, whichever accessor triggered the call.
        /// </summary>
        private void GetBilanz(Baustein baustein)
        {
            BerichtEventArgs args = new BerichtEventArgs(this.Typ);
            baustein.OnBericht(args);
            bilanzGliederung = args.Gliederung;
            bilanzPosition = args.GetPositionen();
        }

        #endregion Hilfsmethoden

        /// <summary>
        /// Cache key for loaded account values. As a struct it compares equal field by field across
        /// mandant number, period bounds and booking type, so two keys built from the same values
        /// find the same cache slot.
        /// </summary>
        [Serializable]
        private struct WerteKey
        {
            private readonly uint mandant;
            private readonly DateTime beginn;
            private readonly DateTime ende;
            private readonly BuchungBilanzTypen erfBereich;

            internal WerteKey(uint mandant, DateTime beginn, DateTime ende, BuchungBilanzTypen erfBereich)
            {
                this.mandant = mandant;
                this.beginn = beginn;
                this.ende = ende;
                this.erfBereich = erfBereich;
            }

            public uint Mandant { get { return this.mandant; } }
            public DateTime Beginn { get { return this.beginn; } }
            public DateTime Ende { get { return this.ende; } }
            public BuchungBilanzTypen Erfbereich { get { return this.erfBereich; } }
        }
    }
}

/*
 * Checks how the accounts of a chart of accounts are assigned to the positions of a financial
 * statement structure (Gliederung). PruefenKontenzuordnungMandant narrows the accounts to those
 * with postings, plus compression accounts referenced by any account, and hands them to
 * PruefenKontenzuordnung, which reports each numbered account that has no visible position.
 * PruefenDoppelteKontenzuordnungMandant finds the legal form, fiscal year and chart valid on the
 * key date and hands them to PruefenDoppelteKontenzuordnung, which reports accounts that stay on
 * several visible positions after allowed GuV area pairs and mutual switch-account pairs are
 * removed. PruefenFehlerhafteWechselkonten lists switch-account assignments with a missing,
 * invisible or inconsistent target position. Each check returns true exactly when its output list
 * is empty; the methods without a ManagerPool parameter open one on laufwerk only for lazy loading
 * and dispose it before the checks run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Klasse zum Berechnen der Gliederungswerte
    /// </summary>
    public partial class GliederungCalculator : IDisposable
    {
        #region Static Methods

        /// <summary>
        /// Prüft ob alle im Kontenplan vorhandenen Konten der Gliederung zugeordnet sind.
        /// Es werden nur Konten geprüft, auf die bisher eine Buchung erfolgte.
        /// </summary>
        /// <param name="laufwerk"></param>
        /// <param name="managerPool"></param>
        /// <param name="mandant"></param>
        /// <param name="gliederung"></param>
        /// <param name="sachkonten"></param>
        /// <param name="kontenplan"></param>
        /// <param name="rechtsform"></param>
        /// <param name="stichtag"></param>
        /// <param name="checkOnlyStichtagWj">true wenn nur nach Buchungen im Wj geprüft werden soll, in dem der Stichtag liegt</param>
        /// <param name="version"></param>
        /// <param name="nichtZugeordnet"></param>
        /// <returns></returns>
        public static bool PruefenKontenzuordnungMandant(string laufwerk, ManagerPool managerPool, Mandant mandant, Gliederung gliederung, IEnumerable<Sachkonto> sachkonten, Kontenplan kontenplan, 
            MandantRechtsform rechtsform, DateTime stichtag, bool checkOnlyStichtagWj, EBilanzVersionen version, out List<Sachkonto> nichtZugeordnet)
        {
            // The arguments are validated before any loading; rechtsform is not checked here and
            // may be null, because PruefenKontenzuordnung handles a null legal form.
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            if (managerPool == null)
                throw new ArgumentNullException("managerPool");
            if (mandant == null)
                throw new ArgumentNullException("mandant");
            if (gliederung == null)
                throw new ArgumentNullException("gliederung");
            if (sachkonten == null)
                throw new ArgumentNullException("sachkonten");
            if (kontenplan == null)
                throw new ArgumentNullException("kontenplan");
            Wirtschaftsjahr wj = null;
            // wj is only set and used when checkOnlyStichtagWj is true, where it selects the
            // fiscal-year variant of LoadBebuchteKonten below.
            if (checkOnlyStichtagWj)
            {
                // hier muss die Wirtschaftsjahrverwaltung des Mandanten geladen werden, da ansonsten die
                // Wj-Zuordnung des Geschäftsvorfalles nicht geprüft werden kann
                if (!mandant.WirtschaftsjahreLoaded)
                {
                    managerPool.GetManager<MandantManager>().LoadWirtschaftsjahre(mandant);
                }
                wj = mandant.FindWirtschaftsjahr(stichtag);
                // Returning true with an empty list means the caller sees nothing unassigned when
                // no fiscal year covers the key date.
                if (wj == null)
                {   // zum Stichtag gibt es kein Wj, also auch keine zu prüfenden Buchungen
                    nichtZugeordnet = new List<Sachkonto>();
                    return true;
                }
            }
            List<Sachkonto> sachkontenEx = new List<Sachkonto>();
            List<long> ids;
            // The value manager is disposed right after the posted account ids are fetched; both
            // calls pass the same three flags, and they differ only in being limited to the fiscal
            // year.
            using (KontenwertManager wertmgr = new KontenwertManager(managerPool))
            {
                if (checkOnlyStichtagWj) ids = wertmgr.LoadBebuchteKonten(mandant.Id, wj.Id, true, false, false);
                else ids = wertmgr.LoadBebuchteKonten(mandant.Id, true, false, false);
            }
            // dictId serves as a set of posted account ids; the ContainsKey guard absorbs
            // duplicate ids, which Dictionary.Add would reject with an ArgumentException, so ids
            // [5, 5, 9] yield the keys {5, 9}.
            Dictionary<long, object> dictId = new Dictionary<long, object>(ids.Count);
            if (ids.Count > 0)
            {
                foreach (long id in ids)
                {
                    if (!dictId.ContainsKey(id))
                        dictId.Add(id, null);
                }
                // Only supplied accounts whose Id was posted are kept, in the order of sachkonten.
                foreach (Sachkonto konto in sachkonten)
                {
                    if (dictId.ContainsKey(konto.Id))
                        sachkontenEx.Add(konto);
                }
            }
            // Every distinct VerdichtungskontoId greater than zero found in any account's Daten is
            // also checked, even without postings of its own; for example, if account 10 is posted
            // and account 11 carries VerdichtungskontoId 20, account 20 is added when it is in
            // sachkonten. When ids is empty, dictId is empty too, so every referenced compression
            // account is added.
            foreach (long verdId in sachkonten.SelectMany(x => x.Daten).Select(x => x.VerdichtungskontoId).Where(x => x > 0).Distinct())
            {
                // A posted compression account was already added by the loop above, and this test
                // keeps it from being added a second time.
                if (!dictId.ContainsKey(verdId))
                {
                    // Referenced ids that have no account in sachkonten are ignored.
                    Sachkonto konto = sachkonten.FirstOrDefault(x => x.Id == verdId);
                    if (konto != null)
                        if (konto != null) sachkontenEx.Add(konto);
                }
            }
            // With nothing left to check, the method returns true without calling
            // PruefenKontenzuordnung, so no ManagerPool is opened on laufwerk.
            if (sachkontenEx.Count == 0)
            {
                nichtZugeordnet = new List<Sachkonto>();
                return true;
            }
            else
            {
                // The delegated check fills nichtZugeordnet and decides the result.
                return PruefenKontenzuordnung(laufwerk, gliederung, sachkontenEx, kontenplan, rechtsform, stichtag, version, out nichtZugeordnet);
            }
        }

        /// <summary>
        /// Prüft ob alle angegebenen Konten der Gliederung zugeordnet sind
        /// </summary>
        /// <param name="laufwerk"></param>
        /// <param name="gliederung"></param>
        /// <param name="sachkonten"></param>
        /// <param name="kontenplan"></param>
        /// <param name="rechtsform"></param>
        /// <param name="stichtag"></param>
        /// <param name="version"></param>
        /// <param name="nichtZugeordnet"></param>
        /// <returns></returns>
        public static bool PruefenKontenzuordnung(string laufwerk, Gliederung gliederung, IEnumerable<Sachkonto> sachkonten, Kontenplan kontenplan, MandantRechtsform rechtsform, DateTime stichtag, EBilanzVersionen version, 
            out List<Sachkonto> nichtZugeordnet)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            if (gliederung == null)
                throw new ArgumentNullException("gliederung");
            if (sachkonten == null)
                throw new ArgumentNullException("sachkonten");
            if (kontenplan == null)
                throw new ArgumentNullException("kontenplan");

            // A structure marked Offen skips the whole check before anything is loaded, so every
            // account counts as assigned.
            if (gliederung.Kontenpruefung == GliederungKontenPruefung.Offen)
            {   // die Prüfung soll nicht ausgeführt werden
                nichtZugeordnet = new List<Sachkonto>();
                return true;
            }

            // The structure's own Abschlussart is the default; the legal form's client can
            // override it below, and it then selects which account control field is compared.
            Abschlussarten abschlussart = gliederung.Abschlussart;
            bool hasKontenzuordnung;
            Dictionary<long, List<GliederungPosition>> dict;
            // The pool exists only for the lazy loads in this block and is disposed before the
            // positions are walked.
            using (ManagerPool managerPool = new ManagerPool(laufwerk))
            {
                if (rechtsform != null)
                {
                    if (rechtsform.Rechtsform == null && rechtsform.RechtsformId > 0)
                    {
                        // The Changed flag is saved and restored around the assignment, so
                        // attaching the loaded Rechtsform leaves the object's change state as it
                        // was.
                        bool changed = rechtsform.Changed;
                        rechtsform.Rechtsform = managerPool.GetManager<RechtsformManager>().LoadRechtsform(rechtsform.RechtsformId);
                        rechtsform.Changed = changed;
                    }
                    if (rechtsform.Mandant == null && rechtsform.MandantId > 0)
                    {
                        managerPool.GetManager<MandantRechtsformManager>().LoadMandant(rechtsform, true);
                    }
                    // The client's fiscal years are loaded on demand, because the current fiscal
                    // year supplies the Abschlussart.
                    if (rechtsform.Mandant != null)
                    {
                        if (!rechtsform.Mandant.WirtschaftsjahreLoaded)
                        {
                            managerPool.GetManager<MandantManager>().LoadWirtschaftsjahre(rechtsform.Mandant);
                        }
                        // For FibuLinkGuV structures the Abschlussart of the FiBu current fiscal
                        // year wins if that year exists; otherwise the general current fiscal year
                        // is used, and if neither applies the structure's value stays.
                        if (gliederung.Typ == Gliederungstyp.FibuLinkGuV && rechtsform.Mandant.AktuellesWirtschaftsjahrFiBu != null)
                        {
                            abschlussart = rechtsform.Mandant.AktuellesWirtschaftsjahrFiBu.Abschlussart;
                        }
                        else if (rechtsform.Mandant.AktuellesWirtschaftsjahr != null)
                        {
                            abschlussart = rechtsform.Mandant.AktuellesWirtschaftsjahr.Abschlussart;
                        }
                    }
                }
                // XBRL keys are loaded once, only for saved structures (Id > 0) that have a
                // taxonomy, while the pool is still open.
                if (gliederung.Id > 0 && (TaxonomieTypes)gliederung.TaxonomieTyp != TaxonomieTypes.None && !gliederung.XbrlKeysLoaded)
                    managerPool.GetManager<GliederungManager>().LoadGliederungXbrlKeys(gliederung);
            }
            hasKontenzuordnung = false;
            // The index maps each account id to every position that assigns it; a position that
            // lists the same account twice appears twice in that account's list.
            dict = new Dictionary<long, List<GliederungPosition>>();	// key = KontenId
            // hasKontenzuordnung becomes true as soon as any position has the assignment flag set,
            // even if its Kontenzuordnungen are empty.
            foreach (GliederungPosition pos in gliederung.GetPositionen())
            {
                if (pos.CurrentDaten.Kontenzuordnung)
                {
                    hasKontenzuordnung = true;
                    foreach (GliederungKonto kto in pos.CurrentDaten.Kontenzuordnungen)
                    {
                        List<GliederungPosition> list;
                        if (!dict.TryGetValue(kto.KontoId, out list))
                        {
                            list = new List<GliederungPosition>();
                            dict.Add(kto.KontoId, list);
                        }
                        list.Add(pos);
                    }
                }
            }
            nichtZugeordnet = new List<Sachkonto>();
            if (!hasKontenzuordnung)
                return true;	// von der Position her gibt es keine Konten, also kann auch keines fehlen

            foreach (Sachkonto konto in sachkonten)
            {
                // Accounts without a number in this chart (kontenplan.Nummer) are neither checked
                // nor reported.
                if (!string.IsNullOrEmpty(konto.GetKontonummer(kontenplan.Nummer)))
                {
                    // With an undefined Abschlussart no account is filtered out, and every
                    // numbered account is checked.
                    if (abschlussart != Abschlussarten.undefiniert)
                    {
                        // nur prüfen, wenn die Steuerung des Kontos zur Kontenprüfung der Gliederung passt
                        Kontenzuordnung steu = abschlussart == Abschlussarten.Bilanz ? konto.CurrentDaten.BilanzGuv : konto.CurrentDaten.BilanzGuv43;
                        // The control value comes from BilanzGuv when the Abschlussart is Bilanz
                        // and from BilanzGuv43 otherwise. A Bilanz check keeps only Bilanz or
                        // BilanzGuv accounts, and a GuV check keeps only GuV or BilanzGuv
                        // accounts; for example, a GuV-controlled account under a Bilanz check is
                        // skipped, not reported. Any other check value filters nothing.
                        switch (gliederung.Kontenpruefung)
                        {
                            case GliederungKontenPruefung.Bilanz:
                                if (steu != Kontenzuordnung.Bilanz && steu != Kontenzuordnung.BilanzGuv)
                                    continue;	// Konto muss nicht versucht werden einzutragen.
                                break;
                            case GliederungKontenPruefung.GuV:
                                if (steu != Kontenzuordnung.GuV && steu != Kontenzuordnung.BilanzGuv)
                                    continue;	// Konto muss nicht versucht werden einzutragen.
                                break;
                        }
                    }
                    bool found = false;
                    List<GliederungPosition> list;
                    // An account missing from the index gets an empty list, so found stays false
                    // and the account is reported.
                    if (!dict.TryGetValue(konto.Id, out list))
                        list = new List<GliederungPosition>();
                    foreach (GliederungPosition pos in list)
                    {
                        // One visible position is enough for an account to count as assigned; a
                        // null result from IsVisible counts as visible.
                        bool? visible = IsVisible(pos, rechtsform, stichtag, version);
                        if (!visible.HasValue || visible.Value)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                        nichtZugeordnet.Add(konto);
                }
            }
            // The result is true only if no account was reported.
            return (nichtZugeordnet.Count == 0);
        }

        /// <summary>
        /// Prüft ob alle doppelten Zuordnungen gelöst wurden. DIese sind zus. gültig
        /// </summary>
        /// <param name="laufwerk"></param>
        /// <param name="managerPool"></param>
        /// <param name="mandant"></param>
        /// <param name="gliederung"></param>
        /// <param name="stichtag"></param>
        /// <param name="doppeltZugeordnet"></param>
        /// <returns></returns>
        public static bool PruefenDoppelteKontenzuordnungMandant(string laufwerk, ManagerPool managerPool, Mandant mandant, Gliederung gliederung,
            DateTime stichtag, XbrlPrograms program, EBilanzVersionen? version, out List<Sachkonto> doppeltZugeordnet)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            if (managerPool == null)
                throw new ArgumentNullException("managerPool");
            if (mandant == null)
                throw new ArgumentNullException("mandant");
            if (gliederung == null)
                throw new ArgumentNullException("gliederung");
            // Legal form and fiscal years are loaded on demand through the caller's pool, so that
            // the entries valid on the key date can be found.
            if (!mandant.MandantRechtsformLoaded)
            {
                managerPool.GetManager<MandantManager>().LoadRechtsform(mandant);
            }
            MandantRechtsform mrf = mandant.FindRechtsform(stichtag);
            if (!mandant.WirtschaftsjahreLoaded)
            {
                managerPool.GetManager<MandantManager>().LoadWirtschaftsjahre(mandant);
            }
            Wirtschaftsjahr wj = mandant.FindWirtschaftsjahr(stichtag);
            // The fiscal year's chart of accounts is loaded only if it is not loaded yet and an id
            // is set.
            if (wj != null && !wj.KontenplanLoaded && wj.KontenplanId > 0)
            {
                managerPool.GetManager<WirtschaftsjahrManager>().LoadKontenplan(wj, false);
            }

            // If the key date has no legal form, no fiscal year, or no chart, or the chart is
            // deleted, there is nothing to compare, and the result is true with an empty list.
            if (mrf == null || wj == null || wj.Kontenplan == null || wj.Kontenplan.Geloescht)
            {
                doppeltZugeordnet = new List<Sachkonto>();
                return true;
            }
            // The full check is requested (simpleDoppelt false) without prepared values; a null
            // version falls back to the fiscal year's XBRL version for the given program.
            return PruefenDoppelteKontenzuordnung(laufwerk, gliederung, wj.Kontenplan, mrf, false, null, 
                stichtag, version ?? wj.GetXbrlVersion(program), out doppeltZugeordnet);
        }

        /// <summary>
        /// Prüft ob alle doppelten Zuordnungen gelöst wurden. DIese sind zus. gültig
        /// </summary>
        /// <param name="laufwerk"></param>
        /// <param name="gliederung"></param>
        /// <param name="kontenplan"></param>
        /// <param name="rechtsform"></param>
        /// <param name="gliederungswerte"></param>
        /// <param name="stichtag"></param>
        /// <param name="version"></param>
        /// <param name="doppeltZugeordnet"></param>
        /// <returns></returns>
        public static bool PruefenDoppelteKontenzuordnung(string laufwerk, Gliederung gliederung, Kontenplan kontenplan, MandantRechtsform rechtsform, bool simpleDoppelt,
            Gliederungswerte gliederungswerte, DateTime stichtag, EBilanzVersionen version, out List<Sachkonto> doppeltZugeordnet)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            if (gliederung == null)
                throw new ArgumentNullException("gliederung");
            if (rechtsform == null)
                throw new ArgumentNullException("rechtsform");
            if (kontenplan == null)
                throw new ArgumentNullException("kontenplan");

            // As in the other checks, the pool only loads the Rechtsform, keeping the Changed
            // flag, and the XBRL keys, and is closed before the positions are walked.
            using (ManagerPool managerPool = new ManagerPool(laufwerk))
            {
                if (rechtsform != null && rechtsform.Rechtsform == null && rechtsform.RechtsformId > 0)
                {
                    bool changed = rechtsform.Changed;
                    rechtsform.Rechtsform = managerPool.GetManager<RechtsformManager>().LoadRechtsform(rechtsform.RechtsformId);
                    rechtsform.Changed = changed;
                }
                if (gliederung.Id > 0 && (TaxonomieTypes)gliederung.TaxonomieTyp != TaxonomieTypes.None && !gliederung.XbrlKeysLoaded)
                    managerPool.GetManager<GliederungManager>().LoadGliederungXbrlKeys(gliederung);
            }
            // Z. werden ermittelt mit wie vielen Gliederungspositionen die Konten verknüpft sind
            // cache der gelesenen Konten
            Dictionary<long, Sachkonto> dictKonto = new Dictionary<long, Sachkonto>();   // key = KontenId
            // jetzt die Prüfung, ob die Konten mehrfach enthalten sind
            Dictionary<long, List<GliederungPosition>> dict = new Dictionary<long, List<GliederungPosition>>(); // key = KontenId
            // A position takes part when it has account assignments and either simpleDoppelt is
            // set or it is neither an EintragBilanzJA value transfer nor a
            // TextfeldVergleichszahlen position; a position that IsVisible rates false is skipped,
            // and a null result counts as visible.
            foreach (GliederungPosition pos in gliederung.GetPositionen())
            {
                if (pos.CurrentDaten.Kontenzuordnung && (simpleDoppelt || (pos.CurrentDaten.WertUebernahme != GliederungWertUebernahme.EintragBilanzJA && pos.CurrentDaten.Positionstyp != GliederungPositionstyp.TextfeldVergleichszahlen)))
                {
                    bool? visible = IsVisible(pos, rechtsform, stichtag, version);
                    if (!visible.HasValue || visible.Value)
                    {
                        // With prepared values, a position without a visible value row is left out
                        // of the duplicate check.
                        if (gliederungswerte != null)
                        {
                            Positionwert posWert = gliederungswerte.FindPositionswert(pos.Id);
                            if (posWert == null || !posWert.IsVisible)
                            {	// aufbereiteten Zeilen wurden soeben gelöscht, also keine Prüfung ausführen
                                continue;
                            }
                        }
                        foreach (GliederungKonto kto in pos.CurrentDaten.Kontenzuordnungen)
                        {
                            Sachkonto konto;
                            // dictKonto caches each assignment's account by KontoId, and it also
                            // caches null for accounts without a number in this chart, so those
                            // ids are resolved once and then ignored.
                            if (!dictKonto.TryGetValue(kto.KontoId, out konto))
                            {   // konto anhand der Id von der Gliederungszuordnung lesen
                                konto = kto.Konto as Sachkonto;
                                if (konto != null && string.IsNullOrEmpty(konto.GetKontonummer(kontenplan.Nummer)))
                                    konto = null;
                                // Konto in der Cachetabelle eintragen
                                dictKonto.Add(kto.KontoId, konto);
                            }
                            if (konto != null)
                            {
                                List<GliederungPosition> list;
                                if (!dict.TryGetValue(konto.Id, out list))
                                {
                                    list = new List<GliederungPosition>();
                                    dict.Add(konto.Id, list);
                                }
                                // The lists in dict are changed in place below, by the GuV
                                // grouping and the switch-account removal.
                                list.Add(pos);
                            }
                        }
                    }
                }
            }

            // For each account, this counts how many mutual switch-account pairs were removed from
            // its position list.
            Dictionary<long, int> dictWechselKonto = new Dictionary<long, int>();	// key = KontenId
            doppeltZugeordnet = new List<Sachkonto>();
            foreach (long kontoId in dict.Keys)
            {
                List<GliederungPosition> list = dict[kontoId];
                // With simpleDoppelt, the GuV area exemption and the switch-account removal are
                // skipped, and any account still on more than one position is reported.
                if (!simpleDoppelt)
                {
                    // In a GuV, the positions are grouped by area, with Zwischenergebnis and
                    // Jahresergebnis merged into OrdentlichesErgebnis and BilanzJahresergebnis
                    // merged into UeberschussFehlbetrag. If more than one area remains, every area
                    // holding exactly one position drops that position. For example, positions in
                    // two different areas are both removed, while two positions in
                    // OrdentlichesErgebnis plus one in another area leave the two in place.
                    if (gliederung.Abschlussart == Abschlussarten.Guv)
                    {   // in der GuV können auch Doppel-Zuordnungen erwünscht sein: 
                        // 1. Aufwand UND Ertrag bei OCI-Konten
                        // 2. Aufwand bei Konten im ordentlichen Ergebnis UND bei Steuern (die Position HGB ordentliches Ergebnis ist steuerungsrelevant)
                        Dictionary<GliederungBereich, List<GliederungPosition>> dictBereich = list.Select(x =>
                        {
                            GliederungBereich result = x.Bereich;
                            // zusammengehörige Bereiche werden für den Bereichvergleich zu einem Bereich zusammengefasst
                            switch (x.Bereich)
                            {
                                case GliederungBereich.Zwischenergebnis:
                                case GliederungBereich.Jahresergebnis:
                                    result = GliederungBereich.OrdentlichesErgebnis;
                                    break;
                                case GliederungBereich.UeberschussFehlbetrag:
                                case GliederungBereich.BilanzJahresergebnis:
                                    result = GliederungBereich.UeberschussFehlbetrag;
                                    break;
                            }
                            return new { Bereich = result, Position = x };
                        }).GroupBy(x => x.Bereich, x => x.Position).ToDictionary(x => x.Key, x => x.ToList());
                        if (dictBereich.Count > 1)
                        {
                            foreach (GliederungBereich key in dictBereich.Keys)
                            {
                                if (dictBereich[key].Count == 1)
                                {
                                    list.Remove(dictBereich[key][0]);
                                }
                            }
                        }
                    }

                    // The list is walked backwards so that removals do not disturb the entries
                    // still to be visited.
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        GliederungPosition pos1 = list[i];
                        GliederungKonto kto = pos1.CurrentDaten.FindKontenzuordnung(kontoId, true);
                        // A mutual pair is a position whose switch assignment for this account
                        // points to a target, where the target's assignment for the same account
                        // is also a switch pointing somewhere other than that target; both
                        // positions of the pair leave the list.
                        if (kto.Wechselkonto && kto.WechselkontoPos != null)
                        {
                            GliederungKonto wktKto = kto.WechselkontoPos.CurrentDaten.FindKontenzuordnung(kontoId, true);
                            if (wktKto != null && wktKto.Wechselkonto && wktKto.WechselkontoPos != null && wktKto.WechselkontoPos != kto.WechselkontoPos)
                            {
                                list.Remove(kto.WechselkontoPos);
                                list.Remove(kto.PosDaten.Position);
                                int count;
                                if (!dictWechselKonto.TryGetValue(kontoId, out count))
                                {
                                    dictWechselKonto.Add(kontoId, 1);
                                }
                                else
                                {
                                    count = count + 1;
                                    dictWechselKonto[kontoId] = count;
                                }
                                // A second pair for the same account ends the scan, and the
                                // account is then reported below because the count is greater than
                                // one.
                                if (count > 1)
                                {
                                    break;
                                }
                                // Removing two entries can leave i beyond the list, and clamping
                                // it to list.Count keeps the next index, i - 1, inside the list.
                                if (i > list.Count)
                                {
                                    i = list.Count;
                                }
                            }
                        }
                    }
                }
                // auch bei einer Zuordnung muss geprüft werden, ob ein WechselKto dabei ist
                // falls 1. nur ein Konto enthalten ist und dazu ein WKT aus der Doppelten Konten via Konvertierung (neue Param wg doppelter gesetzt ist
                // -> wenn wiederum 1. mehr als einmal enthalten, dann ok.
                if (list.Count <= 1)
                {
                    int count;
                    if (dictWechselKonto.TryGetValue(kontoId, out count) && (count > 1 || (list.Count == 1 && count > 0)))
                    {
                        doppeltZugeordnet.Add(dictKonto[kontoId]);
                    }
                }
                else
                {
                    // Two or more positions still remaining always count as a duplicate; the
                    // reported account is read from dictKonto by this account id.
                    doppeltZugeordnet.Add(dictKonto[kontoId]);
                }
            }
            // The result is true only if no account was reported.
            return (doppeltZugeordnet.Count == 0);
        }

        /// <summary>
        /// Prüft ob fehlerhafte Wechselkontenzuordnungen vorliegen.
        /// </summary>
        /// <param name="laufwerk"></param>
        /// <param name="gliederung"></param>
        /// <param name="rechtsform"></param>
        /// <param name="kontenplan"></param>
        /// <param name="gliederungswerte"></param>
        /// <param name="stichtag"></param>
        /// <param name="version"></param>
        /// <param name="fehlerhafteWKs"></param>
        /// <returns></returns>
        public static bool PruefenFehlerhafteWechselkonten(string laufwerk, Gliederung gliederung, MandantRechtsform rechtsform, Kontenplan kontenplan, Gliederungswerte gliederungswerte, DateTime stichtag, EBilanzVersionen version, out List<ValueTuple<GliederungKonto, string>> fehlerhafteWKs)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            if (gliederung == null)
                throw new ArgumentNullException("gliederung");
            if (kontenplan == null)
                throw new ArgumentNullException("kontenplan");
            if (rechtsform == null)
                throw new ArgumentNullException("rechtsform");
            // The same lazy loading of Rechtsform and XBRL keys happens here, and the Changed flag
            // is kept unchanged.
            using (ManagerPool managerPool = new ManagerPool(laufwerk))
            {
                if (rechtsform != null && rechtsform.Rechtsform == null && rechtsform.RechtsformId > 0)
                {
                    bool changed = rechtsform.Changed;
                    rechtsform.Rechtsform = managerPool.GetManager<RechtsformManager>().LoadRechtsform(rechtsform.RechtsformId);
                    rechtsform.Changed = changed;
                }
                if (gliederung.Id > 0 && (TaxonomieTypes)gliederung.TaxonomieTyp != TaxonomieTypes.None && !gliederung.XbrlKeysLoaded)
                    managerPool.GetManager<GliederungManager>().LoadGliederungXbrlKeys(gliederung);
            }

            // Each entry pairs the offending assignment with the user-facing message that explains
            // the problem.
            fehlerhafteWKs = new List<ValueTuple<GliederungKonto, string>>();
            // Prüfung, ob die Wechselkonten plausibel belegt sind
            foreach (GliederungPosition pos in gliederung.GetPositionen())
            {
                // With prepared values, positions without a visible value row are not checked.
                if (gliederungswerte != null)
                {
                    Positionwert posWert = gliederungswerte.FindPositionswert(pos.Id);
                    if (posWert == null || !posWert.IsVisible)
                    {	// aufbereiteten Zeilen wurden soeben gelöscht, also keine Prüfung ausführen
                        continue;
                    }
                }
                bool? visible;
                // Only positions with account assignments are checked; a position that IsVisible
                // rates false is skipped, and a null result counts as visible.
                if (pos.CurrentDaten.Kontenzuordnung)
                {
                    if (rechtsform != null)
                    {
                        visible = IsVisible(pos, rechtsform, stichtag, version);
                        if (visible.HasValue && !visible.Value)
                            continue;
                    }

                    foreach (GliederungKonto wk in pos.CurrentDaten.Kontenzuordnungen)
                    {
                        // Only switch assignments whose account is a Sachkonto with a number in
                        // this chart are checked.
                        if (wk.Wechselkonto)
                        {
                            Sachkonto konto = wk.Konto as Sachkonto;
                            if (konto != null && !string.IsNullOrEmpty(konto.GetKontonummer(kontenplan.Nummer)))
                            {
                                // Three faults are reported, at most one per assignment, and the
                                // first that applies ends the check of that assignment: no target
                                // position, a target that the settings make invisible, or a target
                                // that does not assign the same account.
                                if (wk.WechselkontoPos == null)
                                {   // wenn die Kontonummer im jeweiligen Kto NULL ist, darf nicht geprüft werden (der Forderungen-Sammel-KTo wird z.B. nicht geprüft)
                                    fehlerhafteWKs.Add(new ValueTuple<GliederungKonto, string>(wk, "Beim Wechselkonto ist keine zu wechselnde Position angegeben."));
                                    continue;
                                }
                                else
                                {
                                    if (rechtsform != null)
                                    {
                                        visible = IsVisible(wk.WechselkontoPos, rechtsform, stichtag, version);
                                        if (visible.HasValue && !visible.Value)
                                        {
                                            fehlerhafteWKs.Add(new ValueTuple<GliederungKonto, string>(wk, string.Format("Die hinterlegte Wechselposition {0} ist laut Einstellungen (Rechtsform etc) nicht gültig.", wk.WechselkontoPos.Nummer)));
                                            continue;
                                        }
                                    }

                                    // The target is looked up again by its Nummer in the
                                    // assignment's own structure; a missing position, missing data
                                    // or missing assignment list counts as the account not being
                                    // assigned there.
                                    GliederungPosition wkPos = wk.Gliederung.FindPosition(wk.WechselkontoPos.Nummer);
                                    if (wkPos == null || !(wkPos.CurrentDaten?.Kontenzuordnungen?.Any(y => y.KontoId == wk.KontoId) == true))
                                    {
                                        fehlerhafteWKs.Add(new ValueTuple<GliederungKonto, string>(wk, string.Format("Bei der hinterlegten Wechselposition {0} ist das zu wechselnde Konto nicht angegeben.", wk.WechselkontoPos.Nummer)));
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The result is true only if no faulty switch assignment was found.
            return (fehlerhafteWKs.Count == 0);
        }
        #endregion
    }
}

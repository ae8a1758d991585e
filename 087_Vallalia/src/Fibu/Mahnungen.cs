/*
 * Builds a dunning proposal for one reference date. Mahnungen walks the personal accounts and
 * takes each account's open items from the supplied dictionary. For each item,
 * CheckSetNeueMahnstufe decides whether it is due for its next dunning stage, using the last
 * dunning dates and the client's stage intervals. Accepted items become MahnungBeleg objects with
 * fee and interest taken from MahnParameter, grouped per account in MahnungKonto. Accounts whose
 * remaining total is positive go into the returned MahnungCollection, and MahnungKonto then gives
 * totals, per-stage grouping and fee lookups, each optionally narrowed to a set of document
 * numbers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Vallalia.Fibu.OPOS;
using Vallalia.Stamm;

namespace Vallalia.Fibu
{
    public class Mahnungen
    {
        /// <summary>
        /// Reference date with its time part cut off in the constructor, so every date comparison
        /// in CheckSetNeueMahnstufe is made against midnight of that day.
        /// </summary>
        private readonly DateTime stichtag;
        private readonly Mandant mandant;
        private readonly PersKonten perskonten;
        /// <summary>
        /// Open items keyed by account number; an account with no entry here produces no dunning at
        /// all.
        /// </summary>
        private readonly Dictionary<ulong, List<OPOS.OPOS>> offenePosten;
        /// <summary>
        /// Per account number, maps a document number to the date it was last dunned; this becomes
        /// MahnungBeleg.LastMahnDatum, which is the start point of the interval for stages after
        /// the first.
        /// </summary>
        private readonly Dictionary<ulong, Dictionary<string, DateTime>> letzeMahnungen;

        public Mahnungen(
            DateTime stichtag,
            Mandant mandant,
            PersKonten perskonten,
            Dictionary<ulong, List<OPOS.OPOS>> offenePosten,
            Dictionary<ulong, Dictionary<string, DateTime>> letzeMahnungen)
        {
            this.stichtag = stichtag.Date;
            this.mandant = mandant;
            this.perskonten = perskonten;
            this.offenePosten = offenePosten;
            this.letzeMahnungen = letzeMahnungen;
        }

        public PersKonten PersKonten => perskonten;

        public Mandant Mandant => mandant;

        public DateTime Stichtag => stichtag;

        public MahnungCollection GetMahnungen(MahnParameter para)
        {
            // Null filters mean no restriction on accounts or document numbers.
            return GetMahnungen(para, null, null);
        }

        public MahnungCollection GetMahnungen(MahnParameter para, IEnumerable<ulong> konten, IEnumerable<string> belegnummern)
        {
            // Filters are copied into lists once; each Contains is then a linear scan per account
            // or item, and a null list means no filtering, while an empty list excludes
            // everything.
            List<ulong> kontenSearchObj = null;
            List<string> belegsnummernSearchObj = null;
            if (konten != null)
            {
                kontenSearchObj = new List<ulong>(konten);
            }
            if (belegnummern != null)
            {
                belegsnummernSearchObj = new List<string>(belegnummern);
            }
            List<MahnungKonto> mahnungen = new List<MahnungKonto>();
            foreach (PersKonto kt in perskonten)
            {
                if (kontenSearchObj == null || kontenSearchObj.Contains(kt.Nummer))
                {
                    // Debitors marked Mahnsperre are skipped entirely; accounts of any other type
                    // are not checked against a lock here.
                    if (kt.Typ != PersKontenTyp.Debitor || kt.DebitorDaten.Mahnbrief != Mahnbrief.Mahnsperre)
                    {
                        if (!offenePosten.TryGetValue(kt.Nummer, out var ops))
                            continue;
                        bool hatAltePosten = false;
                        var kontominus = new MahnungKonto(kt);
                        foreach (OPOS.OPOS op in ops)
                        {
                            if (belegsnummernSearchObj == null || belegsnummernSearchObj.Contains(op.Belegnummer))
                            {
                                MahnungBeleg mahnung = new MahnungBeleg(op);
                                // The lookup uses the item's own account and document number; an
                                // item without a stored entry keeps whatever LastMahnDatum
                                // MahnungBeleg starts with.
                                if (letzeMahnungen.TryGetValue(mahnung.Kontonummer, out var ldat))
                                {
                                    if (ldat.ContainsKey(mahnung.Belegnummer))
                                    {
                                        mahnung.LastMahnDatum = ldat[mahnung.Belegnummer];
                                    }
                                }
                                // Besides accepting or rejecting the item, this call sets
                                // mahnung.Mahnstufe to the new stage, which MitMahngebuehr and
                                // MitZinsen then use to pick the matching stage parameters.
                                if (CheckSetNeueMahnstufe(para, mandant, stichtag, mahnung))
                                {
                                    // Gebühr aus den Mahnparametern ziehen
                                    if (kt.DebitorDaten?.Mahngebuehren != true && MitMahngebuehr(mahnung, para, out var val))
                                    {
                                        // Reached only when the account has no debtor data or its
                                        // Mahngebuehren flag is not true, and the parameters
                                        // enable a fee for the item's stage.
                                        mahnung.Mahngebuehr = val;
                                    }
                                    // Zinsen aus den Mahnparametern ziehen
                                    if (kt.DebitorDaten?.Zinsbelastung != true && MitZinsen(mahnung, para, out var zis))
                                    {
                                        // A zero or negative rate leaves Zinsen untouched even
                                        // when interest is enabled.
                                        if (zis > 0M)
                                        {
                                            // Yearly percentage on a 360-day year over the whole
                                            // days from the due date to the current clock time,
                                            // not to stichtag. For example, Rest 1000, rate 9 and
                                            // 40 days give 1000 / 100 * 9 / 360 * 40 = 10.
                                            // TimeSpan.Days drops partial days.
                                            mahnung.Zinsen = mahnung.Rest / 100M * zis / 360M * (DateTime.Now - mahnung.FaelligBelegDatum).Days;
                                        }
                                    }
                                    kontominus.Belege.Add(mahnung);
                                }
                                // Set for every item that passes the document filter, whether or
                                // not it was accepted for dunning.
                                hatAltePosten = true;
                            }
                        }
                        if (kontominus.Belege.Count > 0 && hatAltePosten)
                        {
                            // An account is dropped when the Rest of its accepted items sums to
                            // zero or less, for example when credits outweigh the open amounts.
                            if (kontominus.SummeRest > 0)
                            {
                                mahnungen.Add(kontominus);
                            }
                        }
                    }
                }
            }
            return new MahnungCollection(mahnungen);
        }

        /// <summary>
        /// When the Alle entry enables fees, its fee applies to every stage. Otherwise only stages
        /// 1 to 4 and 99 look up their own parameter entry, and any other stage gets no fee.
        /// </summary>
        private static bool MitMahngebuehr(MahnungBeleg mahnung, MahnParameter mahnParameter, out decimal gebuehr)
        {
            if (mahnParameter[Mahnstufen.Alle].MitGebuehr)
            {
                gebuehr = mahnParameter[Mahnstufen.Alle].Gebuehr;
                return true;
            }
            switch (mahnung.Mahnstufe)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 99:
                    // The amount is filled even when that stage's MitGebuehr is false; the caller
                    // only uses it on a true result.
                    gebuehr = mahnParameter[(Mahnstufen)mahnung.Mahnstufe].Gebuehr;
                    return mahnParameter[(Mahnstufen)mahnung.Mahnstufe].MitGebuehr;
            }
            gebuehr = 0;
            return false;
        }

        /// <summary>
        /// Same selection rule as MitMahngebuehr, but for the yearly interest percentage: the Alle
        /// entry wins, then the per-stage entry for stages 1 to 4 and 99.
        /// </summary>
        private static bool MitZinsen(MahnungBeleg mahnung, MahnParameter mahnParameter, out decimal zinssatz)
        {
            if (mahnParameter[Mahnstufen.Alle].MitZinsen)
            {
                zinssatz = mahnParameter[Mahnstufen.Alle].Zinsen;
                return true;
            }
            switch (mahnung.Mahnstufe)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 99:
                    zinssatz = mahnParameter[(Mahnstufen)mahnung.Mahnstufe].Zinsen;
                    return mahnParameter[(Mahnstufen)mahnung.Mahnstufe].MitZinsen;
            }
            zinssatz = 0;
            return false;
        }

        /// <summary>
        /// Returns true when the item qualifies for dunning on stichtag and leaves the resulting
        /// stage in mahnung.Mahnstufe. The target stage is the stored counter plus one, and each
        /// branch checks the due interval and whether that stage or Alle is selected in the
        /// parameters.
        /// </summary>
        private static bool CheckSetNeueMahnstufe(MahnParameter mahnParameter, Mandant mandant, DateTime stichtag, MahnungBeleg mahnung)
        {
            int ngeMahnStufe = mahnung.OPOS.Mahnzaehler;
            // Mahnstufe starts at the current counter, so an accepting branch either raises it by
            // one or sets it to Anwalt; on rejection it keeps the counter value.
            mahnung.Mahnstufe = ngeMahnStufe;
            ngeMahnStufe++;
            // A counter at Vier or beyond always leads to the Anwalt stage.
            if (ngeMahnStufe > (int)Mahnstufen.Vier)
            {
                ngeMahnStufe = (int)Mahnstufen.Anwalt;
            }
            switch (ngeMahnStufe)
            {
                // Counter -1: due once Mahnintervall1 days after the due date are reached,
                // inclusive. For example, due 1 March with interval 14 qualifies on 15 March, and
                // the stage becomes 0.
                case 0:
                    if (mahnung.FaelligBelegDatum.AddDays(mandant.Rechnungswesen.Mahnintervall1) <= stichtag)
                    {
                        if (mahnParameter[Mahnstufen.Eins].Ausgewaehlt || mahnParameter[Mahnstufen.Alle].Ausgewaehlt)
                        {
                            mahnung.Mahnstufe++;
                            return true;
                        }
                    }
                    break;

                case (int)Mahnstufen.Eins:
                case (int)Mahnstufen.Zwei:
                case (int)Mahnstufen.Drei:
                case (int)Mahnstufen.Vier:
                    {
                        // Stage Eins counts from the due date and later stages from the last
                        // dunning date. The comparison is strict: due 1 March with interval 14 is
                        // not due on 15 March and qualifies on 16 March.
                        var intervall = ngeMahnStufe == (int)Mahnstufen.Eins ? mahnung.FaelligBelegDatum : mahnung.LastMahnDatum;
                        if (intervall.AddDays(GetMahnIntervall(mandant, (Mahnstufen)ngeMahnStufe)) < stichtag)
                        {
                            if (mahnParameter[(Mahnstufen)ngeMahnStufe].Ausgewaehlt || mahnParameter[Mahnstufen.Alle].Ausgewaehlt)
                            {
                                mahnung.Mahnstufe++;
                                return true;
                            }
                        }
                        break;
                    }
                // The Anwalt stage has no date check; being selected in the parameters is enough.
                case (int)Mahnstufen.Anwalt:
                    if (mahnParameter[(Mahnstufen)ngeMahnStufe].Ausgewaehlt || mahnParameter[Mahnstufen.Alle].Ausgewaehlt)
                    {
                        mahnung.Mahnstufe = (int)ngeMahnStufe;
                        return true;
                    }
                    break;

                // Counter -2: accepted once the document date is on or before stichtag, with no
                // increment, so Mahnstufe stays at the counter value.
                case -1:
                    if (mahnung.OPOS.Belegdatum <= stichtag)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Maps stages Eins to Vier to the client's day intervals; any other stage gives 0 days.
        /// </summary>
        private static int GetMahnIntervall(Vallalia.Stamm.Mandant mandant, Mahnstufen stufe)
        {
            switch (stufe)
            {
                case Mahnstufen.Eins:
                    return mandant.Rechnungswesen.Mahnintervall1;

                case Mahnstufen.Zwei:
                    return mandant.Rechnungswesen.Mahnintervall2;

                case Mahnstufen.Drei:
                    return mandant.Rechnungswesen.Mahnintervall3;

                case Mahnstufen.Vier:
                    return mandant.Rechnungswesen.Mahnintervall4;

                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// Collects the accepted items of one personal account; each total is computed on demand from
    /// Belege, so items added later are reflected at once.
    /// </summary>
    [DebuggerDisplay("Kto: {Kontonummer}")]
    public class MahnungKonto
    {
        private readonly PersKonto perskonto;
        private readonly List<MahnungBeleg> belege;

        internal MahnungKonto(PersKonto perskonto)
        {
            this.perskonto = perskonto;
            belege = new List<MahnungBeleg>();
        }

        [Browsable(false)]
        public PersKonto PersKonto => perskonto;

        public ulong Kontonummer => PersKonto.Nummer;

        /// <summary>
        /// Uses the debtor customer number, then the creditor one, and an empty string if neither
        /// is present.
        /// </summary>
        public string Kundennummer => PersKonto.DebitorDaten?.Kundennummer ?? PersKonto.KreditorDaten?.Kundennummer ?? string.Empty;

        public string Bezeichnung => PersKonto.Bezeichnung;

        /// <summary>
        /// These properties pass null or Alle, so they cover all items of the account.
        /// </summary>
        public decimal Mahngebuehr => GetMahngebuehr(null);

        public decimal ZhlgMahngebuehr => GetZhlgMahngebuehr(Mahnstufen.Alle);

        public decimal SummeBetrag => GetSummeBetrag(null);

        public decimal SummeZahlung => GetSummeZahlung(null);

        public decimal SummeZinsen => GetSummeZinsen(null);

        public decimal SummeRest => GetSummeRest(null);

        public List<MahnungBeleg> Belege => belege;

        /// <summary>
        /// Adds each stage's fee only once: the first item of a stage, in list order, that passes
        /// the filter is counted. For example, stage 1 items with fees 5 and 5 plus a stage 2 item
        /// with fee 10 give 15.
        /// </summary>
        public decimal GetMahngebuehr(IEnumerable<string> belege)
        {
            // Used as a set of document numbers that ignores case; duplicate filter entries
            // collapse into one.
            Dictionary<string, object> bnrs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (belege != null)
            {
                foreach (string bnr in belege)
                {
                    if (!bnrs.ContainsKey(bnr))
                    {
                        bnrs.Add(bnr, null);
                    }
                }
            }
            decimal result = 0;
            Dictionary<int, object> stufen = new Dictionary<int, object>();
            foreach (MahnungBeleg mahnung in Belege)
            {
                // A stage is marked as counted only when an item actually passed the filter, so a
                // later matching item of the same stage can still supply the fee.
                if (!stufen.ContainsKey(mahnung.Mahnstufe))
                {
                    if (belege == null || bnrs.ContainsKey(mahnung.Belegnummer))
                    {
                        result += mahnung.Mahngebuehr;
                        stufen.Add(mahnung.Mahnstufe, null);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sums Rest over the items whose document number is in the filter, ignoring case; null
        /// covers all items, while an empty filter yields 0. The three sums below work the same
        /// way.
        /// </summary>
        public decimal GetSummeRest(IEnumerable<string> belege)
        {
            Dictionary<string, object> bnrs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (belege != null)
            {
                foreach (string bnr in belege)
                {
                    if (!bnrs.ContainsKey(bnr))
                    {
                        bnrs.Add(bnr, null);
                    }
                }
            }
            decimal result = 0;
            foreach (MahnungBeleg mahnung in Belege)
            {
                if (belege == null || bnrs.ContainsKey(mahnung.Belegnummer))
                {
                    result += mahnung.Rest;
                }
            }
            return result;
        }

        public decimal GetSummeZinsen(IEnumerable<string> belege)
        {
            Dictionary<string, object> bnrs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (belege != null)
            {
                foreach (string bnr in belege)
                {
                    if (!bnrs.ContainsKey(bnr))
                    {
                        bnrs.Add(bnr, null);
                    }
                }
            }
            decimal result = 0;
            foreach (MahnungBeleg mahnung in Belege)
            {
                if (belege == null || bnrs.ContainsKey(mahnung.Belegnummer))
                {
                    result += mahnung.Zinsen;
                }
            }
            return result;
        }

        public decimal GetSummeZahlung(IEnumerable<string> belege)
        {
            Dictionary<string, object> bnrs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (belege != null)
            {
                foreach (string bnr in belege)
                {
                    if (!bnrs.ContainsKey(bnr))
                    {
                        bnrs.Add(bnr, null);
                    }
                }
            }
            decimal result = 0;
            foreach (MahnungBeleg mahnung in Belege)
            {
                if (belege == null || bnrs.ContainsKey(mahnung.Belegnummer))
                {
                    result += mahnung.Zahlung;
                }
            }
            return result;
        }

        public decimal GetSummeBetrag(IEnumerable<string> belege)
        {
            Dictionary<string, object> bnrs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (belege != null)
            {
                foreach (string bnr in belege)
                {
                    if (!bnrs.ContainsKey(bnr))
                    {
                        bnrs.Add(bnr, null);
                    }
                }
            }
            decimal result = 0;
            foreach (MahnungBeleg mahnung in Belege)
            {
                if (belege == null || bnrs.ContainsKey(mahnung.Belegnummer))
                {
                    result += mahnung.Betrag;
                }
            }
            return result;
        }

        /// <summary>
        /// Groups items by stage, ordered by the enum's underlying value; within a stage, items
        /// keep their list order.
        /// </summary>
        public SortedDictionary<Mahnstufen, List<MahnungBeleg>> GetBelegeByStufe()
        {
            SortedDictionary<Mahnstufen, List<MahnungBeleg>> result = new SortedDictionary<Mahnstufen, List<MahnungBeleg>>();
            foreach (MahnungBeleg m in Belege)
            {
                if (!result.ContainsKey((Mahnstufen)m.Mahnstufe))
                {
                    result.Add((Mahnstufen)m.Mahnstufe, new List<MahnungBeleg>());
                }
                result[(Mahnstufen)m.Mahnstufe].Add(m);
            }
            return result;
        }

        /// <summary>
        /// Returns only Alle when Alle is selected; otherwise returns the stages present among the
        /// items that are also selected in the parameters, in ascending order.
        /// </summary>
        public IEnumerable<Mahnstufen> ValidMahnstufen(MahnParameter mahnParameter)
        {
            List<Mahnstufen> stufen = new List<Mahnstufen>();
            if (mahnParameter[Mahnstufen.Alle].Ausgewaehlt)
            {
                stufen.Add(Mahnstufen.Alle);
            }
            else
            {
                SortedDictionary<Mahnstufen, List<MahnungBeleg>> s = GetBelegeByStufe();
                stufen.AddRange(s.Keys);
                // Walks backwards so that RemoveAt never shifts an index that has not been checked
                // yet.
                for (int d = stufen.Count - 1; d >= 0; d--)
                {
                    if (!mahnParameter[stufen[d]].Ausgewaehlt)
                    {
                        stufen.RemoveAt(d);
                    }
                }
            }
            return stufen;
        }

        /// <summary>
        /// Returns the fee of the first item carrying the highest stage, or of the first item with
        /// the requested stage; items at stage -1 or below never count. For example, stages 1, 2, 2
        /// with fees 5, 10, 12 give 10 for Alle.
        /// </summary>
        public decimal GetZhlgMahngebuehr(Mahnstufen mahnstufe)
        {
            decimal bearbeitungsgebuehr = 0;
            int lstufe = -1;
            foreach (MahnungBeleg m in Belege)
            {
                if (lstufe < m.Mahnstufe)
                {
                    if (mahnstufe == Mahnstufen.Alle || (int)mahnstufe == m.Mahnstufe)
                    {
                        bearbeitungsgebuehr = m.Mahngebuehr;
                        lstufe = m.Mahnstufe;
                    }
                }
            }
            return bearbeitungsgebuehr;
        }
    }
}

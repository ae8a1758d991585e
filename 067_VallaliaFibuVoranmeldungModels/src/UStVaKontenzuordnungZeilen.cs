/*
 * Builds, for each form line, the set of ledger accounts mapped to it and its Kennziffern, and
 * answers lookups from a Kennziffer, a line number or an account back to those lines. The
 * constructor first prunes the account mapping with CheckMandantenKontenzuordnung and only then
 * runs Merge, so Merge works on the pruned map. Both see the same dictionary object the caller
 * passed in, and that object is changed in place. Merge also seeds each Kennziffer's
 * KontoIdsValues with zero amounts, and FindKennziffer and ClearZuordnungsBuchungen later rely on
 * those keys.
 */
using Vallalia.Rechnungswesen;

using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    public class UStVaKontenzuordnungZeilen
    {
        private readonly UStVaZeilen _uStVaZeilen;
        /// <summary>
        /// Maps a Kennziffer to (account id → yes/no flag). It is the same instance as the
        /// constructor argument, so removals made by CheckMandantenKontenzuordnung are visible
        /// here.
        /// </summary>
        private readonly Dictionary<long, Dictionary<long, bool>> _kzos;
        private readonly List<UStVaKontenzuordnungZeile> _zuordnungsZeilen;

        private SachkontoSimpleList _sachkontenSimple;
        public UStVaKontenzuordnungZeilen(UStVaZeilen uStVaZeilen, Dictionary<long, Dictionary<long, bool>> kontenzuordnungen, IList<SachkontoSimple> sachkontenSimple)
        {
            _uStVaZeilen = uStVaZeilen;
            _kzos = kontenzuordnungen;
            _zuordnungsZeilen = new List<UStVaKontenzuordnungZeile>();
            ManuellBearbeitbareKennziffern = _uStVaZeilen.GetManualEditableKennziffern();
            // Must run before Merge, so that entries it removes are never turned into account
            // mappings for a line.
            CheckMandantenKontenzuordnung(kontenzuordnungen);
            _sachkontenSimple = new SachkontoSimpleList(sachkontenSimple);
            Merge(_sachkontenSimple);
        }

        public Dictionary<long, UStVaKennziffer> ManuellBearbeitbareKennziffern { get; }

        public UStVaZeilen UStVaZeilen => _uStVaZeilen;

        /// <summary>
        /// Produces one entry per distinct line number. When several lines share a number, the
        /// duplicate check before the final Add keeps only the first.
        /// </summary>
        private void Merge(SachkontoSimpleList sachkontenSimpleList)
        {
            foreach (var nvaZeile in _uStVaZeilen)
            {
                UStVaKontenzuordnungZeile zeile;

                // Summenzeilen
                if (nvaZeile.Kennziffern.Count == 0)
                {
                    zeile = new UStVaKontenzuordnungZeile(nvaZeile, null);
                    _zuordnungsZeilen.Add(zeile);
                }

                var kontoIds = new Dictionary<long, UStVaKontoArt>();

                foreach (var uStVaKennziffer in nvaZeile.Kennziffern)
                {
                    // Accounts are gathered from the Kennziffer itself and from every Kennziffer
                    // it depends on. Distinct stops a number listed in both from being processed
                    // twice, and 0 is never used as a lookup key.
                    foreach (var kennziffer in new long[] { uStVaKennziffer.Kennziffer }.Union(uStVaKennziffer.DependsOnKz).Distinct())
                    {
                        if (kennziffer != 0 && _kzos.TryGetValue(kennziffer, out var konten))
                        {
                            // The yes/no flag is not consulted here: every account still present
                            // in the map counts, and ids missing from the Sachkonto list are
                            // skipped.
                            foreach (var kontoId in konten.Keys)
                            {
                                var sachkonto = sachkontenSimpleList.FindKontoById(kontoId);
                                if (sachkonto != null)
                                {
                                    // Tax-bearing Kennziffern mark the account as Steuer and all
                                    // others as Bemessungsgrundlage. An account reached through
                                    // both kinds on one line ends up with both values combined by
                                    // the bitwise OR below.
                                    var typ = uStVaKennziffer.IsSteuer || uStVaKennziffer.HasSteuer ? UStVaKontoArt.Steuer : UStVaKontoArt.Bemessungsgrundlage;
                                    if (!kontoIds.ContainsKey(sachkonto.Id))
                                    {
                                        kontoIds.Add(sachkonto.Id, typ);
                                    }
                                    else
                                    {
                                        kontoIds[sachkonto.Id] |= typ;
                                    }

                                    // wegen den grossbuchungen, erst wenn eine mappung vorhanden ist, soll geschaut werden, 
                                    // welche buchungen gemappt sind
                                    if (!uStVaKennziffer.KontoIdsValues.ContainsKey(sachkonto.Id))
                                    {
                                        // Keys are only added, never overwritten, so amounts
                                        // already present on a Kennziffer object stay as they are.
                                        uStVaKennziffer.KontoIdsValues.Add(sachkonto.Id, (decimal.Zero, decimal.Zero));
                                    }
                                }
                            }
                        }
                    }
                }
                zeile = new UStVaKontenzuordnungZeile(nvaZeile, kontoIds);
                if (!_zuordnungsZeilen.Any(x => x.Zeile.Zeile == zeile.Zeile.Zeile))
                {
                    _zuordnungsZeilen.Add(zeile);
                }
            }
        }

        public List<UStVaKontenzuordnungZeile> Zuordnungszeilen => _zuordnungsZeilen;

        public SachkontoSimpleList SachkontenSimple => _sachkontenSimple;

        /// <summary>
        /// Resets per-run results but keeps the mapping: bookings are cleared and every amount goes
        /// back to zero. The account keys stay, so FindKennziffer still resolves accounts
        /// afterwards.
        /// </summary>
        public void ClearZuordnungsBuchungen()
        {
            foreach (var zuordnungszeile in Zuordnungszeilen)
            {
                foreach (var kennziffer in zuordnungszeile.Zeile.Kennziffern)
                {
                    kennziffer.UStVaSecondbuchungen.Clear();
                    // Iterates a snapshot of the entries so that the writes below do not touch the
                    // collection being enumerated.
                    foreach (var kontoidsValue in kennziffer.KontoIdsValues.ToList())
                    {
                        kennziffer.KontoIdsValues[kontoidsValue.Key] = (decimal.Zero, decimal.Zero);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first line, in list order, that contains the given Kennziffer number, or
        /// null.
        /// </summary>
        public UStVaKontenzuordnungZeile FindKontenzuordnung(long kennziffer)
        {
            return Zuordnungszeilen.FirstOrDefault(x => x.Zeile.Kennziffern.Exists(kz => kz.Kennziffer == kennziffer));
        }

        /// <summary>
        /// Finds the first Kennziffer, in line order, whose KontoIdsValues contains the account.
        /// Without a 13b code (kz13b 0) that Kennziffer is returned. With a code, the account only
        /// acts as a gate and the result comes from FindKennzifferFor13b, which ignores the
        /// account. An unmapped account gives null whatever kz13b is.
        /// </summary>
        public UStVaKennziffer FindKennziffer(long kontoId, short kz13b)
        {
            foreach (var kontenZeile in Zuordnungszeilen)
            {
                foreach (var kennziffer in kontenZeile.Zeile.Kennziffern)
                {
                    if (kennziffer.KontoIdsValues.ContainsKey(kontoId))
                    {
                        if (kz13b == 0)
                        {
                            return kennziffer;
                        }
                        return FindKennzifferFor13b(kz13b);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first Is13b Kennziffer whose line, taken as a whole, lists kz13b among its
        /// 13b Sachverhalte. The match is per line, so the returned Kennziffer need not be the one
        /// that carries the code. Example: on a line with 13b Kennziffern A (codes 1, 2) and B
        /// (code 5), code 5 returns A, because A comes first.
        /// </summary>
        private UStVaKennziffer FindKennzifferFor13b(short kz13b)
        {
            foreach (var kontenZeile in Zuordnungszeilen)
            {
                foreach (var kennziffer in kontenZeile.Zeile.Kennziffern)
                {
                    if (kennziffer.Is13b)
                    {
                        var sachverhalte13b = kontenZeile.Zeile.Kennziffern?.Where(x => x.Is13b && x.Sachverhalte13b != null)?.SelectMany(x => x.Sachverhalte13b)?.ToList() ?? new List<short>();
                        if (sachverhalte13b.Count > 0 && sachverhalte13b.Contains(kz13b))
                        {
                            return kennziffer;
                        }
                    }
                }
            }

            return null;
        }

        public UStVaKontenzuordnungZeile FindZeile(int zeile)
        {
            return Zuordnungszeilen.FirstOrDefault(x => x.Zeile.Zeile == zeile);
        }

        /// <summary>
        /// Diese Methode überprüft, ob die Kennziffern, welche im Vorjahr auf "Ja" gesetzt worden sind, im aktuellen Jahr als "Ja" gesetzt sind.
        /// Ist dies im aktuellen Jahr nicht der Fall wird das Kennzeichen im aktuellen Jahr entfernt (Nein).
        /// Dies mit dem Hintergedanken, dass der Kunde im Programm gewählte KZO's nicht aus versehen vergisst und dackdenn gibt diese "falsch" an.
        /// </summary>
        /// <param name="kontenzuordnungen">Die kontenzuordnungen des Kunden.</param>
        private void CheckMandantenKontenzuordnung(Dictionary<long, Dictionary<long, bool>> kontenzuordnungen)
        {
            // Flat list of every Kennziffer across all lines. The same list drives both the outer
            // and the inner scan, so "first" below means first in line order.
            var kzList = _uStVaZeilen.SelectMany(x => x.Kennziffern).ToList();
            for (var i = 0; i < kzList.Count; i++)
            {
                if (kontenzuordnungen.TryGetValue(kzList[i].Kennziffer, out var dimension))
                {
                    // danach die Kontonummern, welche im aktuellen Jahr auf "Nein" (false) gesetzt sind
                    foreach (var kontonummer in dimension.Where(x => !x.Value).Select(x => x.Key))
                    {
                        // For an account set to "Nein", the first Kennziffer in line order that
                        // has the same account set to "Ja" loses that entry, and Kennziffern where
                        // it is also "Nein" are passed over. Each "Nein" occurrence removes at
                        // most one "Ja". Example: if account 4400 is "Nein" under one Kennziffer
                        // and "Ja" under two others, only the earlier of those two loses it.
                        foreach (var kennziffer in kzList)
                        {
                            if (kontenzuordnungen.TryGetValue(kennziffer.Kennziffer, out var dimensions2))
                            {
                                if (dimensions2.TryGetValue(kontonummer, out var value))
                                {
                                    // wenn bei der nachfolgenden Kennziffer das Kennzeichen auf "Ja" (true) gesetzt ist, so wird
                                    // das Kennzeichen auf "Nein" gesetzt können
                                    if (value)
                                    {
                                        dimensions2.Remove(kontonummer);
                                        break; // wir können hier die Schlaufe verlassen, da nur auf eine Kennziffer geprüft werden muss
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}

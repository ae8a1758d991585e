/*
 * Computes, for one line of a VAT advance-return form, a base amount and a tax amount from a list
 * of second bookings, and writes them into the line's Kennziffern. The constructor fixes the line
 * and its account map, then runs SetKzBetraegeBuchungen once with no bookings, so both totals
 * start at zero. Callers fill UStVaSecondBuchungen and call SetKzBetraegeBuchungen again. For a
 * sum line they also pass the other lines, and SetSummenzeile combines the tax totals those lines
 * have already computed. GetBetragDrehen reports the line's sign-flip flag, picking Kennziffern
 * the same way the calculation does.
 */
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    /// <summary>
    /// One form line paired with the accounts that feed it. BetragBmg and BetragSteuer hold the
    /// last computed totals and are written only by SetKzBetraegeBuchungen and SetSummenzeile.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Zeile: {Zeile}")]
    public class UStVaKontenzuordnungZeile
    {
        /// <summary>
        /// A null line throws ArgumentNullException. A null account map becomes an empty one, so no
        /// booking then matches any account. KontenIds wraps the given dictionary instead of
        /// copying it, so later changes to the caller's dictionary show through.
        /// </summary>
        public UStVaKontenzuordnungZeile(UStVaZeile uStVaZeile, Dictionary<long, UStVaKontoArt> kontoIdsToLoad)
        {
            Zeile = uStVaZeile ?? throw new ArgumentNullException(nameof(uStVaZeile));
            KontenIds = new ReadOnlyDictionary<long, UStVaKontoArt>(kontoIdsToLoad ?? new Dictionary<long, UStVaKontoArt>());
            UStVaSecondBuchungen = new List<UStVASecondBuchung>();

            // Passing null skips the sum-line path even when Zeile.IsSumme is set. With the empty
            // booking list, each Kennziffer found gets Betrag 0 and its not-reported flag cleared.
            // If the base Kennziffer depends on a number that is not in the line, First already
            // throws here.
            SetKzBetraegeBuchungen(null, false);
        }

        public UStVaZeile Zeile { get; }
        /// <summary>
        /// Maps each account id to its kind. The filters below select bookings by account, or by
        /// the kinds Steuer and Bemessungsgrundlage.
        /// </summary>
        public ReadOnlyDictionary<long, UStVaKontoArt> KontenIds { get; private set; }
        public List<UStVASecondBuchung> UStVaSecondBuchungen { get; }
        public decimal BetragBmg { get; private set; } = 0;
        /// <summary>
        /// The cast truncates toward zero, so 123.99 gives 123 and -5.7 gives -5.
        /// </summary>
        public int BetragBmgInt => (int)BetragBmg;
        public decimal BetragSteuer { get; private set; } = 0;

        /// <summary>
        /// Takes the first non-tax and the first tax Kennziffer of the line. A base Kennziffer
        /// wins: if it depends on others, the flag comes from the Kennziffer it depends on,
        /// otherwise from the base Kennziffer itself. A line with neither kind returns false.
        /// </summary>
        public bool GetBetragDrehen()
        {
            UStVaKennziffer kzBmg = Zeile.Kennziffern.Find(x => x.IsSteuer == false);
            UStVaKennziffer kzSt = Zeile.Kennziffern.Find(x => x.IsSteuer);

            if (kzBmg == null && kzSt == null)
                return false;
            else if (kzBmg != null)
            {
                if (kzBmg.DependsOnKz.Count > 0)
                {
                    // First throws InvalidOperationException when no Kennziffer in the line has a
                    // number listed in DependsOnKz.
                    kzSt = Zeile.Kennziffern.First(x => kzBmg.DependsOnKz.Contains(x.Kennziffer));

                    return kzSt.Betragdrehen;
                }
                else
                    return kzBmg.Betragdrehen;
            }
            else if (kzSt != null)
            {
                // A sum line that has only a tax Kennziffer never flips.
                if (Zeile.IsSumme)
                    return false;

                return kzSt.Betragdrehen;
            }
            else
                return false;
        }

        /// <summary>
        /// Adds betrag to exactly one half of the pair. For example, betrag 100 with isSteuer false
        /// and addBetrag (50, 7) gives (150, 7); with isSteuer true it gives (50, 107).
        /// </summary>
        private static (decimal Bmg, decimal Steuer) SumBetraege(decimal betrag, bool isSteuer, (decimal Bmg, decimal Steuer) addBetrag)
        {
            return (addBetrag.Bmg + (isSteuer ? decimal.Zero : betrag), addBetrag.Steuer + (isSteuer ? betrag : decimal.Zero));
        }

        /// <summary>
        /// The base part fills BetragBmg and the base Kennziffer, and the tax part then fills
        /// BetragSteuer and the tax Kennziffer. Each booking's sign comes from the Kennziffer's own
        /// GetBetragDrehen(booking): a factor of 1 or -1. Nothing here clears the Kennziffern's
        /// UStVaSecondbuchungen or KontoIdsValues, so repeated calls add to what is already there.
        /// </summary>
        public void SetKzBetraegeBuchungen(IEnumerable<UStVaKontenzuordnungZeile> uStVaKontenzuordnungZeilen, bool checkUngemeldeteUStVASecondBuchung)
        {
            // Both totals are reset on every call, so a line whose Kennziffern are missing ends
            // with zeros rather than stale values.
            BetragBmg = decimal.Zero;
            BetragSteuer = decimal.Zero;

            // A sum line takes this path only when the other lines are given. Its BetragBmg then
            // stays zero.
            if (Zeile.IsSumme && uStVaKontenzuordnungZeilen != null)
            {
                SetSummenzeile(uStVaKontenzuordnungZeilen.ToList());
                return;
            }

            if (Zeile.Kennziffern.Count == 0)
                return;

            UStVaKennziffer kzBmg = Zeile.Kennziffern.Find(x => x.IsSteuer == false);
            UStVaKennziffer kzSt = Zeile.Kennziffern.Find(x => x.IsSteuer);

            if (kzBmg == null && kzSt == null)
                return;

            // The loops below read this snapshot and never change UStVaSecondBuchungen itself.
            List<UStVASecondBuchung> secondBuchungen = UStVaSecondBuchungen.ToList();

            if (kzBmg != null)
            {
                if (kzBmg.DependsOnKz.Count > 0)
                {
                    // kzSt is replaced by the Kennziffer that the base depends on. The tax block
                    // further down then writes its total into that Kennziffer.
                    kzSt = Zeile.Kennziffern.First(x => kzBmg.DependsOnKz.Contains(x.Kennziffer));

                    // Matches a booking's own account against KontenIds of any kind. A booking
                    // that matches several loops is added to the Kennziffer's list once per match.
                    foreach (UStVASecondBuchung secondBuchung in secondBuchungen.FindAll(x => KontenIds.ContainsKey(x.KontoId)))
                    {
                        BetragBmg += secondBuchung.Betrag * (!kzSt.GetBetragDrehen(secondBuchung) ? 1 : -1);
                        kzBmg.UStVaSecondbuchungen.Add(secondBuchung);

                        // KontoIdsValues entries are only updated, never created, so accounts with
                        // no preset key still count toward BetragBmg but get no per-account value.
                        if (kzBmg.KontoIdsValues.ContainsKey(secondBuchung.KontoId))
                            kzBmg.KontoIdsValues[secondBuchung.KontoId] = SumBetraege(secondBuchung.Betrag * (!kzSt.GetBetragDrehen(secondBuchung) ? 1 : -1), false, kzBmg.KontoIdsValues[secondBuchung.KontoId]);
                    }

                    // A booking whose counter account is mapped counts with the opposite sign:
                    // Betrag 100 without a flip adds -100 to BetragBmg.
                    foreach (UStVASecondBuchung secondBuchung in secondBuchungen.Where(x => KontenIds.ContainsKey(x.GKontoId)))
                    {
                        BetragBmg += secondBuchung.Betrag * (!kzSt.GetBetragDrehen(secondBuchung) ? 1 : -1) * -1;
                        kzBmg.UStVaSecondbuchungen.Add(secondBuchung);

                        if (kzBmg.KontoIdsValues.ContainsKey(secondBuchung.GKontoId))
                            kzBmg.KontoIdsValues[secondBuchung.GKontoId] = SumBetraege(secondBuchung.Betrag * (!kzSt.GetBetragDrehen(secondBuchung) ? 1 : -1), false, kzBmg.KontoIdsValues[secondBuchung.GKontoId]);
                    }

                    // For each addition whose account is mapped, its Bemessungsgrundlage is added.
                    // Every booking that has additions is then listed, even when none of its
                    // additions matched.
                    foreach (UStVASecondBuchung secondBuchung in secondBuchungen.Where(x => x.Zusaetze.Any()))
                    {
                        foreach (UStVASecondBuchungZusatz secondBuchungZusatz in secondBuchung.Zusaetze.Where(x => KontenIds.ContainsKey(x.KontoId)).ToList())
                        {
                            BetragBmg += (secondBuchungZusatz.Bemessungsgrundlage) * (!kzSt.GetBetragDrehen(secondBuchung) ? 1 : -1);

                            if (kzBmg.KontoIdsValues.ContainsKey(secondBuchungZusatz.KontoId))
                                kzBmg.KontoIdsValues[secondBuchungZusatz.KontoId] = SumBetraege(secondBuchungZusatz.Bemessungsgrundlage * (!kzSt.GetBetragDrehen(secondBuchung) ? 1 : -1), false, kzBmg.KontoIdsValues[secondBuchungZusatz.KontoId]);
                        }

                        kzBmg.UStVaSecondbuchungen.Add(secondBuchung);
                    }
                }
                else
                {
                    // Reduction bookings are selected by their UStVAMinderungKz matching any
                    // Kennziffer in the line. Their additions' bases count. Only when a booking
                    // has no additions does its Konto or Gegenkonto amount count, chosen by
                    // UStVAMinderungFuer.
                    foreach (UStVASecondBuchung secondBuchung in secondBuchungen.Where(x => Zeile.Kennziffern.Exists(kz => kz.Kennziffer == x.UStVAMinderungKz)))
                    {
                        foreach (UStVASecondBuchungZusatz secondBuchungZusatz in secondBuchung.Zusaetze)
                            BetragBmg += secondBuchungZusatz.Bemessungsgrundlage * (!kzBmg.GetBetragDrehen(secondBuchung) ? 1 : -1);

                        if (secondBuchung.Zusaetze.Count == 0)
                        {
                            if (secondBuchung.UStVAMinderungFuer == UStVAMinderungKonten.Gegenkonto)
                                BetragBmg += secondBuchung.BetragGegenkonto * (!kzBmg.GetBetragDrehen(secondBuchung) ? 1 : -1);

                            if (secondBuchung.UStVAMinderungFuer == UStVAMinderungKonten.Konto)
                                BetragBmg += secondBuchung.BetragKonto * (!kzBmg.GetBetragDrehen(secondBuchung) ? 1 : -1);
                        }

                        kzBmg.UStVaSecondbuchungen.Add(secondBuchung);
                    }

                    // The filter uses exact equality with Steuer, so an account whose kind
                    // combines several flags does not match here. The per-account tax value is
                    // stored with its sign inverted relative to BetragSteuer.
                    foreach (UStVASecondBuchung secondBuchung in secondBuchungen.Where(x => KontenIds.Where(k => k.Value == UStVaKontoArt.Steuer).ToDictionary(y => y.Key, y => y.Value).ContainsKey(x.KontoId)))
                    {
                        BetragSteuer += secondBuchung.BetragKonto * (!kzBmg.GetBetragDrehen(secondBuchung) ? 1 : -1);

                        if (kzBmg.KontoIdsValues.ContainsKey(secondBuchung.KontoId))
                            kzBmg.KontoIdsValues[secondBuchung.KontoId] = SumBetraege(secondBuchung.BetragKonto * (!kzBmg.GetBetragDrehen(secondBuchung) ? 1 : -1) * -1, true, kzBmg.KontoIdsValues[secondBuchung.KontoId]);

                        kzBmg.UStVaSecondbuchungen.Add(secondBuchung);
                    }

                    // Bookings on base-kind accounts add their Konto amount to BetragBmg, with the
                    // same sign in the per-account value.
                    foreach (UStVASecondBuchung secondBuchung in secondBuchungen.Where(x => KontenIds.Where(k => k.Value == UStVaKontoArt.Bemessungsgrundlage).ToDictionary(y => y.Key, y => y.Value).ContainsKey(x.KontoId)))
                    {
                        BetragBmg += secondBuchung.BetragKonto * (!kzBmg.GetBetragDrehen(secondBuchung) ? 1 : -1);

                        if (kzBmg.KontoIdsValues.ContainsKey(secondBuchung.KontoId))
                            kzBmg.KontoIdsValues[secondBuchung.KontoId] = SumBetraege(secondBuchung.BetragKonto * (!kzBmg.GetBetragDrehen(secondBuchung) ? 1 : -1), false, kzBmg.KontoIdsValues[secondBuchung.KontoId]);

                        kzBmg.UStVaSecondbuchungen.Add(secondBuchung);
                    }

                    // Same as the own-account tax loop, but matched on the counter account and
                    // using BetragGegenkonto.
                    foreach (UStVASecondBuchung secondBuchung in secondBuchungen.Where(x => KontenIds.Where(k => k.Value == UStVaKontoArt.Steuer).ToDictionary(y => y.Key, y => y.Value).ContainsKey(x.GKontoId)))
                    {
                        BetragSteuer += secondBuchung.BetragGegenkonto * (!kzBmg.GetBetragDrehen(secondBuchung) ? 1 : -1);

                        if (kzBmg.KontoIdsValues.ContainsKey(secondBuchung.GKontoId))
                            kzBmg.KontoIdsValues[secondBuchung.GKontoId] = SumBetraege(secondBuchung.BetragGegenkonto * (!kzBmg.GetBetragDrehen(secondBuchung) ? 1 : -1) * -1, true, kzBmg.KontoIdsValues[secondBuchung.GKontoId]);

                        kzBmg.UStVaSecondbuchungen.Add(secondBuchung);
                    }

                    foreach (UStVASecondBuchung secondBuchung in secondBuchungen.Where(x => KontenIds.Where(k => k.Value == UStVaKontoArt.Bemessungsgrundlage).ToDictionary(y => y.Key, y => y.Value).ContainsKey(x.GKontoId)))
                    {
                        BetragBmg += secondBuchung.BetragGegenkonto * (!kzBmg.GetBetragDrehen(secondBuchung) ? 1 : -1);

                        if (kzBmg.KontoIdsValues.ContainsKey(secondBuchung.GKontoId))
                            kzBmg.KontoIdsValues[secondBuchung.GKontoId] = SumBetraege(secondBuchung.BetragGegenkonto * (!kzBmg.GetBetragDrehen(secondBuchung) ? 1 : -1), false, kzBmg.KontoIdsValues[secondBuchung.GKontoId]);

                        kzBmg.UStVaSecondbuchungen.Add(secondBuchung);
                    }

                    // Every matching addition raises BetragSteuer. Its base, and both halves of
                    // the per-account pair, are added only when KontoIdsValues already has that
                    // account. The Contains check lists each booking at most once in this loop.
                    foreach (UStVASecondBuchung secondBuchung in secondBuchungen.Where(x => x.Zusaetze.Any()))
                    {
                        foreach (UStVASecondBuchungZusatz secondBuchungZusatz in secondBuchung.Zusaetze.Where(x => KontenIds.ContainsKey(x.KontoId)).ToList())
                        {
                            BetragSteuer += secondBuchungZusatz.Betrag * (!kzBmg.GetBetragDrehen(secondBuchung) ? 1 : -1);

                            if (kzBmg.KontoIdsValues.ContainsKey(secondBuchungZusatz.KontoId))
                            {
                                BetragBmg += secondBuchungZusatz.Bemessungsgrundlage * (!kzBmg.GetBetragDrehen(secondBuchung) ? 1 : -1);
                                kzBmg.KontoIdsValues[secondBuchungZusatz.KontoId] = SumBetraege(secondBuchungZusatz.Bemessungsgrundlage * (!kzBmg.GetBetragDrehen(secondBuchung) ? 1 : -1), false, kzBmg.KontoIdsValues[secondBuchungZusatz.KontoId]);
                                kzBmg.KontoIdsValues[secondBuchungZusatz.KontoId] = SumBetraege(secondBuchungZusatz.Betrag * (!kzBmg.GetBetragDrehen(secondBuchung) ? 1 : -1), true, kzBmg.KontoIdsValues[secondBuchungZusatz.KontoId]);

                                if (kzBmg.UStVaSecondbuchungen.Contains(secondBuchung) == false)
                                    kzBmg.UStVaSecondbuchungen.Add(secondBuchung);
                            }
                        }
                    }
                }

                // The base Kennziffer receives the total collected by whichever branch ran.
                kzBmg.Betrag = BetragBmg;

                kzBmg.HasKzBuchungenNichtGemeldetUStVa = false;

                // Set only on request. Otherwise it stays false even if unreported bookings are
                // listed.
                if (checkUngemeldeteUStVASecondBuchung)
                    kzBmg.HasKzBuchungenNichtGemeldetUStVa = kzBmg.UStVaSecondbuchungen.Any(x => !x.IstGemeldetUStVA);

            }

            if (kzSt != null)
            {
                // Discards any tax collected in the base branch, so when a tax Kennziffer exists,
                // BetragSteuer comes only from this block.
                BetragSteuer = decimal.Zero;
                // HasFlag also accepts kinds that combine Steuer with other flags, unlike the
                // exact-equality filters of the base branch.
                Dictionary<long, UStVaKontoArt> skIds = KontenIds.Where(x => x.Value.HasFlag(UStVaKontoArt.Steuer)).ToDictionary(x => x.Key, x => x.Value);

                // Reduction bookings: the additions' tax amounts count, or, when a booking has no
                // additions, its Konto or Gegenkonto amount.
                foreach (UStVASecondBuchung secondBuchung in secondBuchungen.Where(x => Zeile.Kennziffern.Exists(kz => kz.Kennziffer == x.UStVAMinderungKz)))
                {
                    foreach (UStVASecondBuchungZusatz secondBuchungZusatz in secondBuchung.Zusaetze.ToList())
                        BetragSteuer += secondBuchungZusatz.Betrag * (!kzSt.GetBetragDrehen(secondBuchung) ? 1 : -1);

                    if (secondBuchung.Zusaetze.Count == 0)
                    {
                        if (secondBuchung.UStVAMinderungFuer == UStVAMinderungKonten.Gegenkonto)
                            BetragSteuer += secondBuchung.BetragGegenkonto * (!kzSt.GetBetragDrehen(secondBuchung) ? 1 : -1);

                        if (secondBuchung.UStVAMinderungFuer == UStVAMinderungKonten.Konto)
                            BetragSteuer += secondBuchung.BetragKonto * (!kzSt.GetBetragDrehen(secondBuchung) ? 1 : -1);
                    }

                    kzSt.UStVaSecondbuchungen.Add(secondBuchung);
                }

                // Unlike the base branch, counter-account and per-account tax values here keep the
                // booking's sign with no extra inversion.
                foreach (UStVASecondBuchung secondBuchung in secondBuchungen.Where(x => skIds.ContainsKey(x.KontoId)))
                {
                    BetragSteuer += secondBuchung.BetragKonto * (!kzSt.GetBetragDrehen(secondBuchung) ? 1 : -1);
                    kzSt.UStVaSecondbuchungen.Add(secondBuchung);

                    if (kzSt.KontoIdsValues.ContainsKey(secondBuchung.KontoId))
                        kzSt.KontoIdsValues[secondBuchung.KontoId] = SumBetraege(secondBuchung.BetragKonto * (!kzSt.GetBetragDrehen(secondBuchung) ? 1 : -1), true, kzSt.KontoIdsValues[secondBuchung.KontoId]);
                }

                foreach (UStVASecondBuchung secondBuchung in secondBuchungen.Where(x => skIds.ContainsKey(x.GKontoId)))
                {
                    BetragSteuer += secondBuchung.BetragGegenkonto * (!kzSt.GetBetragDrehen(secondBuchung) ? 1 : -1);
                    kzSt.UStVaSecondbuchungen.Add(secondBuchung);

                    if (kzSt.KontoIdsValues.ContainsKey(secondBuchung.GKontoId))
                        kzSt.KontoIdsValues[secondBuchung.GKontoId] = SumBetraege(secondBuchung.BetragGegenkonto * (!kzSt.GetBetragDrehen(secondBuchung) ? 1 : -1), true, kzSt.KontoIdsValues[secondBuchung.GKontoId]);
                }

                // Every booking with additions is listed on the tax Kennziffer, whether or not any
                // of its additions hit a tax account.
                foreach (UStVASecondBuchung secondBuchung in secondBuchungen.Where(x => x.Zusaetze.Any()))
                {
                    foreach (UStVASecondBuchungZusatz secondBuchungZusatz in secondBuchung.Zusaetze.Where(x => skIds.ContainsKey(x.KontoId)).ToList())
                    {
                        BetragSteuer += secondBuchungZusatz.Betrag * (!kzSt.GetBetragDrehen(secondBuchung) ? 1 : -1);

                        if (kzSt.KontoIdsValues.ContainsKey(secondBuchungZusatz.KontoId))
                            kzSt.KontoIdsValues[secondBuchungZusatz.KontoId] = SumBetraege(secondBuchungZusatz.Betrag * (!kzSt.GetBetragDrehen(secondBuchung) ? 1 : -1), true, kzSt.KontoIdsValues[secondBuchungZusatz.KontoId]);
                    }

                    kzSt.UStVaSecondbuchungen.Add(secondBuchung);
                }

                // The tax Kennziffer receives the total of the four loops above.
                kzSt.Betrag = BetragSteuer;

                kzSt.HasKzBuchungenNichtGemeldetUStVa = false;

                if (checkUngemeldeteUStVASecondBuchung)
                    kzSt.HasKzBuchungenNichtGemeldetUStVa = kzSt.UStVaSecondbuchungen.Any(x => !x.IstGemeldetUStVA);
            }
        }

        private void SetSummenzeile(IEnumerable<UStVaKontenzuordnungZeile> uStVaKontenzuordnungZeilen)
        {
            // The tuple works like this: IsPositiv and Addieren add the dependent tax, and neither
            // flag subtracts it. Lines not found in the list are skipped.
            foreach ((long Zeile, bool IsPositiv, bool Addieren) dependsOnZeile in Zeile.DependsOnZeilen)
            {
                // Lines are matched by line number, and the first match is used. Each referenced
                // line must already have computed its BetragSteuer, so sum lines have to be
                // processed after the lines they depend on.
                UStVaKontenzuordnungZeile kLineDepends = uStVaKontenzuordnungZeilen.FirstOrDefault(x => x.Zeile.Zeile == dependsOnZeile.Zeile);

                if (kLineDepends == null)
                    continue;

                if (dependsOnZeile.IsPositiv)
                    BetragSteuer += kLineDepends.BetragSteuer;
                else if (dependsOnZeile.Addieren)
                    BetragSteuer += kLineDepends.BetragSteuer;
                else
                    BetragSteuer -= kLineDepends.BetragSteuer;
            }

            // Only the first tax Kennziffer receives the sum, and only when its number is above
            // zero. No base Kennziffer is written for sum lines.
            UStVaKennziffer solmeRex = Zeile.Kennziffern.Find(x => x.IsSteuer);

            if (solmeRex != null && solmeRex.Kennziffer > 0)
                solmeRex.Betrag = BetragSteuer;
        }
    }
}

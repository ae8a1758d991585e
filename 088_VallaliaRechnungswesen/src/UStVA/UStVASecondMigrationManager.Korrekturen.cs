/*
 * Turns one UStVA correction record, optionally tied to a booking, into two lists of signed
 * entries (amount, assessment base, tax key id, migration kind): one for the current period and
 * one for the following period. A null list means nothing is posted for that period. The main
 * method chooses the entries from the correction's Korrekturstatus and UStVAZeitraum, using
 * GetKorrekturBetrag for the correction's stored amount and GetBuchungsbetrag for the booking's
 * amount. Several stacked period corrections are handed to the second method. Afterwards the main
 * method flips all signs for Soll corrections and, for two Kennziffer lines, recomputes the bases
 * from tax rates through the third method. The period months monat and nmonat are passed by ref
 * and may be moved.
 */
using Vallalia.ComponentModel;
using Vallalia.Fibu.Voranmeldung.Models;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.UStVA
{
    public partial class UStVASecondMigrationManager : IDisposable, INotifyStatusChanged
    {
        /// <summary>
        /// Fills current and naechste for one correction; korrekturen is the full list, used only
        /// when stacked period corrections must be resolved. monat can be replaced by the
        /// correction's month and nmonat by a booking month or the previous monat, so callers must
        /// read both after the call.
        /// </summary>
        private void CreateUStVASecondBuchungForKorrekturenVerarbeitenKorrektur(
            Mandant m,
            Wirtschaftsjahr wj,
            BuchungBilanzBase buchung,
            UStVAKorrekturen korrektur,
            List<UStVAKorrekturen> korrekturen,
            short jahr,
            ref short monat,
            ref short nmonat,
            out (decimal Betrag, decimal Bemessung, long StsId, UStVASecondMigrationArt Art)[] current,
            out (decimal Betrag, decimal Bemessung, long StsId, UStVASecondMigrationArt Art)[] naechste
            )
        {
            // Plausibilitätsprüfung
            if (m is null)
            {
                throw new ArgumentNullException(nameof(m));
            }
            // The type pattern fails only for null here, because wj is already declared as
            // Wirtschaftsjahr, so this works as a null check.
            if (!(wj is Wirtschaftsjahr))
            {
                throw new ArgumentNullException(nameof(wj));
            }
            if (korrektur is null)
            {
                throw new ArgumentNullException(nameof(korrektur));
            }
            if (korrekturen is null)
            {
                throw new ArgumentNullException(nameof(korrekturen));
            }

            // buchungTeil stays null when there is no booking or no matching part; many branches
            // below test it to decide whether anything is posted at all.
            BuchungBilanzSeperated buchungTeil = null;
            var buchungTeile = new List<BuchungBilanzSeperated>();
            if (buchung != null)
            {
                if (buchung is IBuchung)
                {
                    // The booking is split into its separated parts; buchungTeile is passed whole
                    // to GetBuchungsbetrag, while only the single chosen part drives the branch
                    // decisions.
                    buchungTeile = BuchungBilanzSeperatedHelper.CreateBuchungenSeparat(buchung, false);
                    buchungTeil = buchungTeile.FirstOrDefault(x => x.ZusatzBetrag == 8);   // Mit Vorsteuer verrechnete Steuer; findet sich zweifach
                    // Only when no part with ZusatzBetrag 8 exists is the part chosen by the
                    // correction's own BuchungTeil, and then only for Position35 or Position95.
                    if (buchungTeil == null)
                    {
                        if (korrektur.BuchungTeil == BuchungBilZusatzBetraege.Position35)
                        {
                            buchungTeil = buchungTeile.FirstOrDefault(x => x.ZusatzBetrag == (byte)BuchungBilZusatzBetraege.Position35);
                        }
                        else if (korrektur.BuchungTeil == BuchungBilZusatzBetraege.Position95)
                        {
                            buchungTeil = buchungTeile.FirstOrDefault(x => x.ZusatzBetrag == (byte)BuchungBilZusatzBetraege.Position95);
                        }
                    }
                }
                else
                {
                    // A booking is optional, but one that is given must implement IBuchung;
                    // otherwise the parts cannot be built.
                    throw new ArgumentException("Buchung ist nicht vom Typ IBuchung", nameof(buchung));
                }
            }

            // Both outputs start as null, so a status not handled below, for example one outside
            // these five, returns with nothing to post.
            current = null;
            naechste = null;

            // UStVAZeitraum is the only status in this group that is not handled by name below, so
            // the UStVAZeitraum month branches further down are reached only with that status.
            if (korrektur.Korrekturstatus == UStVAKorrektur.UStVAZeitraum
                || korrektur.Korrekturstatus == UStVAKorrektur.AnmeldungAbgeschlossen
                || korrektur.Korrekturstatus == UStVAKorrektur.ZusaetzlichAngemeldet
                || korrektur.Korrekturstatus == UStVAKorrektur.ZusaetzlichAngemeldetUeberMonat) // Zeitraumkorrektur
            {
                if (korrektur.Korrekturstatus == UStVAKorrektur.AnmeldungAbgeschlossen)
                {
                    // For the first payable period only the reversal goes into the next period; no
                    // entry is made in the current one.
                    if (IstWahrscheinlichErsteZahllast(m, jahr)) // Hierbei handelt es sich um die erste Anmeldung; Die erste Anmeldung übernimmt noch alles im neuen System
                    {
                        current = null;
                        var bMigGrundlage = GetKorrekturBetrag(m, korrektur, jahr, out var bBemMigGrundlage, out var stsidMig);
                        naechste = new[] { (-bMigGrundlage, -bBemMigGrundlage, stsidMig, UStVASecondMigrationArt.Voranmeldung) };
                    }
                    else
                    {
                        // GetKorrekturBetrag returns the stored korrektur.Betrag unchanged, so
                        // these two calls give the same amount and the pair cancels across the two
                        // periods; Betrag 190 becomes +190 now and -190 next.
                        var bMigGrundlage = GetKorrekturBetrag(m, korrektur, jahr, out var bBemMigGrundlage, out var stsidMig);
                        current = new[] { (bMigGrundlage, bBemMigGrundlage, stsidMig, UStVASecondMigrationArt.Voranmeldung) };
                        var bMigVormonat = GetKorrekturBetrag(m, korrektur, jahr, out var bBemMigVormonat, out var stsidVormonat);
                        naechste = new[] { (-bMigVormonat, -bBemMigVormonat, stsidVormonat, UStVASecondMigrationArt.Voranmeldung) };
                    }
                }
                else if(korrektur.Korrekturstatus == UStVAKorrektur.ZusaetzlichAngemeldet)
                {
                    current = null;
                    // An additionally filed correction posts the booking amount only in the
                    // following period.
                    var b = GetBuchungsbetrag(korrektur, (buchung, buchungTeile), out var bemessung, out var stsid);
                    naechste = new[] { (b, bemessung, stsid, UStVASecondMigrationArt.Buchung) };
                    if (buchungTeil != null)
                    {
                        // The following period is moved to the month of the part's UStVA date;
                        // without a part, nmonat keeps the caller's value.
                        nmonat = (short)BuchungBilanz.GetDatumBuchungUStVAWert(buchungTeil, out _).Month;
                    }
                }
                else if(korrektur.Korrekturstatus == UStVAKorrektur.ZusaetzlichAngemeldetUeberMonat)
                {
                    // The over-month variant posts the booking amount in the current period
                    // instead and leaves the next one empty.
                    var b = GetBuchungsbetrag(korrektur, (buchung, buchungTeile), out var bemessung, out var stsid);
                    current = new[] { (b, bemessung, stsid, UStVASecondMigrationArt.Buchung) };
                    naechste = null;
                }
                else if (korrektur.UStVAZeitraum == (short)UStAnmeldungszeitraum.Januar) // Zeitraum Januar
                {
                    // For January the booking amount goes into the next period and the current one
                    // stays empty.
                    var b = GetBuchungsbetrag(korrektur, (buchung, buchungTeile), out var bemessung, out var stsid);
                    naechste = new[] { (b, bemessung, stsid, UStVASecondMigrationArt.Buchung) };
                    current = null;
                }
                else if (korrektur.UStVAZeitraum == (short)UStAnmeldungszeitraum.Februar) // Zeitraum Februar
                {
                    // For February the correction amount is posted now and reversed next, the same
                    // shape as a non-first AnmeldungAbgeschlossen.
                    var b = GetKorrekturBetrag(m, korrektur, jahr, out var bemessung, out var stsid);
                    current = new[] { (b, bemessung, stsid, UStVASecondMigrationArt.Voranmeldung) };
                    var bJan = GetKorrekturBetrag(m, korrektur, jahr, out var bemessungJan, out var stsidJan);
                    naechste = new[] { (-bJan, -bemessungJan, stsidJan, UStVASecondMigrationArt.Voranmeldung) };
                }
                else if (korrektur.UStVAZeitraum == (short)UStAnmeldungszeitraum.Maerz) // Zeitraum März
                {
                    // For March the correction amount is posted only in the next period, as kind
                    // Voranmeldung rather than Buchung.
                    var b = GetKorrekturBetrag(m, korrektur, jahr, out var bemessung, out var stsid);
                    naechste = new[] { (b, bemessung, stsid, UStVASecondMigrationArt.Voranmeldung) };
                    current = null;
                }
                else // Bemaessungsanpassungen etc.
                {
                    if (IstWahrscheinlichErsteZahllast(m, jahr))
                    {
                        // In the first payable period all stacked period corrections of the same
                        // booking are resolved against each other by the helper, which sets both
                        // outputs.
                        CreateUStVASecondBuchungForKorrekturenVerarbeitenKorrekturMehrfachkorrekturenNaechsterZeitraumBetrag(korrektur, korrekturen, (buchung, buchungTeil), ref current, ref naechste);
                    }
                    else if (IstNachbuchung(buchungTeil) && buchungTeil.Betrag == 0M)
                    {
                        // A follow-up part with a zero amount posts nothing in either period.
                        current = null;
                        naechste = null;
                    }
                    else if (IstNachbuchung(buchungTeil))
                    {
                        current = null;
                        // A follow-up part posts its booking amount only in the next period.
                        var b = GetBuchungsbetrag(korrektur, (buchung, buchungTeile), out var bemessung, out var stsid);
                        naechste = new[] { (b, bemessung, stsid, UStVASecondMigrationArt.Buchung) };
                    }
                    else
                    {
                        // The booking amount and the correction amount are compared only for their
                        // values; bases and tax keys are requested again below for the entries
                        // actually kept.
                        var b1 = GetBuchungsbetrag(korrektur, (buchung, buchungTeile), out _, out _);
                        var b2 = GetKorrekturBetrag(m, korrektur, jahr, out _, out _);
                        if (!IstNachbuchung(buchungTeil) && b1 == b2)
                        {
                            // When the booking already equals the correction, the booking amount
                            // alone is posted next, with nothing to correct.
                            var b = GetBuchungsbetrag(korrektur, (buchung, buchungTeile), out var bemessung, out var stsid);
                            naechste = new[] { (b, bemessung, stsid, UStVASecondMigrationArt.Buchung) };
                            current = null;
                        }
                        else
                        {
                            // When they differ, the next period gets the booking amount and the
                            // negated correction amount, so their sum is the difference; booking
                            // 120 and correction 100 give +120 and -100, net +20.
                            var b = GetBuchungsbetrag(korrektur, (buchung, buchungTeile), out var bemessung, out var stsid);
                            naechste = new[]
                            {
                                (b, bemessung, stsid, UStVASecondMigrationArt.BuchungKorrektur),
                                (-GetKorrekturBetrag(m, korrektur, jahr, out var bemessungKorr, out var stsidKorr),
                                 -bemessungKorr, stsidKorr, UStVASecondMigrationArt.BuchungKorrektur)
                            };
                            // The current period keeps the correction amount that was filed, here
                            // +100 in the example above.
                            current = new[] { (GetKorrekturBetrag(m, korrektur, jahr, out var bemessungKor, out var stsidKor), bemessungKor, stsidKor, UStVASecondMigrationArt.Voranmeldung) };
                            if (Math.Abs(naechste.Sum(x => x.Betrag)) == Math.Abs(current.Sum(x => x.Betrag)) && IstNachbuchung(buchungTeil))
                            {
                                current = null;
                            }
                            else if (naechste.Sum(x => x.Betrag) == 0M && IstNachbuchung(buchungTeil))
                            {
                                naechste = new[] { (GetKorrekturBetrag(m, korrektur, jahr, out bemessungKor, out stsidKor), bemessungKor, stsidKor, UStVASecondMigrationArt.Voranmeldung) };
                                current = null;
                            }
                        }
                    }
                }
            }
            else if (korrektur.Korrekturstatus == UStVAKorrektur.Bestaetigt)
            {
                // A confirmed correction from another month than monat is posted in its own month
                // and reversed in the month that was current.
                if (!KorrekturLiegtImSelbenMonat(monat, korrektur.Datum.Month, korrektur.Datum.Year))
                {
                    // The old monat must be saved in nmonat before monat is overwritten, or the
                    // reversal month would be lost.
                    nmonat = monat;
                    monat = (short)korrektur.Datum.Month;
                    var b = GetKorrekturBetrag(m, korrektur, jahr, out var bemessung, out var stsid);
                    naechste = new[] { (-b, -bemessung, stsid, UStVASecondMigrationArt.Voranmeldung) };
                    var c = GetKorrekturBetrag(m, korrektur, jahr, out var bemessungKorr, out var stsidKorr);
                    current = new[] { (c, bemessungKorr, stsidKorr, UStVASecondMigrationArt.Voranmeldung) };
                }
                else
                {
                    // Without a booking part, current stays null from the defaults, so nothing is
                    // posted for a confirmed correction in the same month.
                    if (buchungTeil != null)
                    {
                        if (korrektur.UStVAZeitraum == (short)UStAnmeldungszeitraum.Januar)
                        {
                            var b = GetKorrekturBetrag(m, korrektur, jahr, out var bemessung, out var stsid);
                            current = new[] { (b, bemessung, stsid, UStVASecondMigrationArt.Voranmeldung) };
                        }
                        else if (korrektur.UStVAZeitraum == (short)UStAnmeldungszeitraum.Februar)
                        {
                            // A confirmed February correction posts nothing, even when a booking
                            // part exists.
                            current = null;
                        }
                        else
                        {
                            var b = GetBuchungsbetrag(korrektur, (buchung, buchungTeile), out var bemessung, out var stsid);
                            current = new[] { (b, bemessung, stsid, UStVASecondMigrationArt.Buchung) };
                        }
                    }
                    // A confirmed correction in the same month never posts into the following
                    // period.
                    naechste = null;
                }
            }

            // invertiere Betraege und Bemessungsgrundlagen bei Soll-Korrekturen
            if (korrektur.SollHaben == SollHabenKennzeichen.Soll)
            {
                // Value-tuple elements cannot be changed in place, so each one is rebuilt with
                // amount and base negated; (190, 1000) becomes (-190, -1000), while tax key and
                // kind stay the same.
                if (current != null)
                {
                    for (int i = 0; i < current.Length; i++)
                    {
                        current[i] = (current[i].Betrag * -1, current[i].Bemessung * -1, current[i].StsId, current[i].Art);
                    }
                }
                if (naechste != null)
                {
                    for (int i = 0; i < naechste.Length; i++)
                    {
                        naechste[i] = (naechste[i].Betrag * -1, naechste[i].Bemessung * -1, naechste[i].StsId, naechste[i].Art);
                    }
                }
            }

            // Bemaessungsgrundlage fuer Kontenkorrekturen
            if(korrektur.SteuerschluesselId != 0)
            {
                // The account assignment can be null, in which case the bases set above are kept.
                var kontenZeilen = GetKontenzuordnungUStVA(m, jahr);
                // The base is recomputed only when the correction's Zaehler equals the number of
                // one of these two Kennziffern.
                if(!(kontenZeilen is null) && new UStVaKennziffer[] { kontenZeilen.UStVaZeilen.KzUStVAZeileSteuerpflichtigeUmsaetze, kontenZeilen.UStVaZeilen.KzUStVAZeileInnergemErwerbe }.Any(x=> korrektur.Zaehler == x.Nummer))
                {
                    // This runs after the Soll inversion, so the recomputed bases take the already
                    // flipped signs of the amounts.
                    CreateUStVASecondBuchungForKorrekturenVerarbeitenKorrekturBemessung35u95Korrektur(wj, korrektur.Datum, korrektur.KontoId, korrektur.SteuerschluesselId, ref current, ref naechste);
                }
            }
        }

        /// <summary>
        /// Resolves one of several UStVAZeitraum corrections of the same booking part by its
        /// position among them: the first is posted and later replaced, a middle one replaces its
        /// predecessor, and the last one is replaced by the booking part itself. Both outputs are
        /// always overwritten.
        /// </summary>
        private void CreateUStVASecondBuchungForKorrekturenVerarbeitenKorrekturMehrfachkorrekturenNaechsterZeitraumBetrag(
            UStVAKorrekturen korrektur, 
            List<UStVAKorrekturen> korrekturen, 
            (BuchungBilanzBase, BuchungBilanzSeperated) buchung, 
            ref (decimal Betrag, decimal Bemessung, long StsId, UStVASecondMigrationArt Art)[] current, 
            ref (decimal Betrag, decimal Bemessung, long StsId, UStVASecondMigrationArt Art)[] naechste)
        {
            if (korrektur is null)
            {
                throw new ArgumentNullException(nameof(korrektur));
            }
            if (korrekturen is null)
            {
                throw new ArgumentNullException(nameof(korrekturen));
            }

            // FindAll keeps the order of korrekturen, so the position in kor follows the caller's
            // list order; corrections on the Standard part count for every part.
            var kor = korrekturen.FindAll(x =>
                x.BuchungId == korrektur.BuchungId
                && x.Korrekturstatus == UStVAKorrektur.UStVAZeitraum
                && (x.BuchungTeil == korrektur.BuchungTeil || x.BuchungTeil == BuchungBilZusatzBetraege.Standard));
            // The match also requires the same BuchungTeil, because a Standard-part entry with the
            // same Id would otherwise be taken.
            var ind = kor.FindIndex(x => x.Id == korrektur.Id && x.BuchungTeil == korrektur.BuchungTeil);
            // A correction that is not found, or is the only one in the list, posts only its own
            // values in the following period.
            if (ind == -1 || kor.Count == 1)
            {
                current = null;
                naechste = new[] { (korrektur.Betrag, korrektur.BetragBemessung, korrektur.SteuerschluesselId, UStVASecondMigrationArt.Voranmeldung) };
            }
            else if (ind == 0)
            {
                // With at least two corrections and this one first, a missing booking part means
                // nothing is posted.
                if (buchung.Item2 == null)
                {
                    current = null;
                    naechste = null;
                }
                else if (IstNachbuchung(buchung.Item2))
                {
                    current = null;
                    // A follow-up part posts the first correction only in the next period.
                    naechste = new[] { (kor[ind].Betrag, kor[ind].BetragBemessung, kor[ind].SteuerschluesselId, UStVASecondMigrationArt.Voranmeldung) };
                }
                else
                {
                    // Otherwise the first correction is posted now and replaced next by the
                    // second: with 100 then 120, current gets +100 and naechste gets +120 and
                    // -100.
                    current = new[] { (kor[ind].Betrag, kor[ind].BetragBemessung, kor[ind].SteuerschluesselId, UStVASecondMigrationArt.Voranmeldung) };
                    naechste = new[] 
                    { 
                        (kor[ind + 1].Betrag, kor[ind + 1].BetragBemessung, kor[ind + 1].SteuerschluesselId, UStVASecondMigrationArt.Korrektur),
                        (-kor[ind].Betrag, -kor[ind].BetragBemessung, kor[ind].SteuerschluesselId, UStVASecondMigrationArt.Korrektur)
                    };
                }
            }
            else
            {
                // A later correction with a booking part never posts into the current period.
                if (buchung.Item2 != null)
                {
                    current = null;
                    // The last correction, when ZeitraumKorrektur is 0, is replaced by the booking
                    // part's own amount, and the reversal removes this correction's amount.
                    if (ind == kor.Count - 1 && kor[ind].ZeitraumKorrektur == 0)
                    {
                        if (!(buchung.Item1 is IBuchung receiver))
                        {
                            throw new ArgumentException("Buchung ist nicht vom Typ IBuchung", nameof(buchung));
                        }
                        // A part with ZusatzBetrag 0 gets base 0; otherwise the base is calculated
                        // from the part's ZusatzBetrag and the booking.
                        var bemGrundlage = buchung.Item2.ZusatzBetrag == 0 ? 0 : U2Creator.CalculateBemessungsgrundlage(buchung.Item2.ZusatzBetrag, receiver);
                        naechste = new[]
                        {
                            (buchung.Item2.Betrag, bemGrundlage, buchung.Item2.SteuerschluesselId, UStVASecondMigrationArt.BuchungKorrektur),
                            (-kor[ind].Betrag, -kor[ind].BetragBemessung, kor[ind].SteuerschluesselId, UStVASecondMigrationArt.BuchungKorrektur)
                        };
                    }
                    else
                    {
                        // A middle correction, or a last one with a nonzero ZeitraumKorrektur,
                        // replaces its predecessor: this amount plus the negated previous one.
                        naechste = new[]
                        {
                            (kor[ind].Betrag, kor[ind].BetragBemessung, kor[ind].SteuerschluesselId, UStVASecondMigrationArt.Korrektur),
                            (-kor[ind - 1].Betrag, -kor[ind - 1].BetragBemessung, kor[ind - 1].SteuerschluesselId, UStVASecondMigrationArt.Korrektur)
                        };
                    }
                }
                else
                {
                    // Without a booking part, a later correction is posted now and fully reversed
                    // in the next period.
                    current = new[] { (korrektur.Betrag, korrektur.BetragBemessung, korrektur.SteuerschluesselId, UStVASecondMigrationArt.Voranmeldung) };
                    naechste = new[] { (-korrektur.Betrag, -korrektur.BetragBemessung, korrektur.SteuerschluesselId, UStVASecondMigrationArt.Voranmeldung) };
                }
            }

            // Vorzeichen der Bemessungsgrundlagen an die Betraege angleichen
            if (current != null)
            {
                // Each base takes the sign of its amount, and a zero amount gives a positive base:
                // Betrag -19 with Bemessung 100 becomes -100, and Betrag 0 with Bemessung -50
                // becomes 50.
                for (int i = 0; i < current.Length; i++)
                {
                    current[i] = (
                        current[i].Betrag,
                        Math.Abs(current[i].Bemessung) * (current[i].Betrag < 0 ? -1 : 1),
                        current[i].StsId,
                        current[i].Art);
                }
            }
            if (naechste != null)
            {
                for (int i = 0; i < naechste.Length; i++)
                {
                    naechste[i] = (
                        naechste[i].Betrag,
                        Math.Abs(naechste[i].Bemessung) * (naechste[i].Betrag < 0 ? -1 : 1),
                        naechste[i].StsId,
                        naechste[i].Art);
                }
            }
        }
        /// <summary>
        /// Replaces the base of every entry with amount divided by tax rate times 100, so the rate
        /// is read as a percentage. The rate comes from the given tax key, or else from a tax key
        /// whose accounts match kontoId; entries stay unchanged when neither yields a usable rate.
        /// </summary>
        private void CreateUStVASecondBuchungForKorrekturenVerarbeitenKorrekturBemessung35u95Korrektur(
            Wirtschaftsjahr wj,
            DateTime datum,
            long kontoId,
            long stsId,
            ref (decimal Betrag, decimal Bemessung, long StsId, UStVASecondMigrationArt Art)[] current,
            ref (decimal Betrag, decimal Bemessung, long StsId, UStVASecondMigrationArt Art)[] naechste)
        {
            // With both lists null there is nothing to recompute, so no tax key or account is
            // looked up.
            if (current == null && naechste == null)
            {
                return;
            }

            // Steuerschluessel holen
            Steuerschluessel sts = null;
            if (stsId != 0)
            {
                sts = GetSteuerschluessel(stsId);
                // Tax key data is loaded on demand, because FindDatenWithPlanId below needs it.
                if (sts != null && !sts.DatenLoaded)
                {
                    Pool.GetManager<SteuerschluesselManager>().LoadSteuerschluesseldaten(new[] { sts });
                }
            }
            // The data must be valid at the correction date for the fiscal year's chart of
            // accounts; a missing key gives null and leads to the account search.
            var stsData = sts?.FindDatenWithPlanId(datum, wj.KontenplanId);

            // Keys in the DIG50UStG tax area are not used directly and fall through to the
            // account-based search.
            if (!(stsData is null) && stsData.Steuerbereich != Steuerbereiche.DIG50UStG)
            {
                // A zero rate would divide by zero, so the entries are then left as they are and
                // no account search follows.
                if (stsData.Steuersatz != 0)
                {
                    if (current != null)
                    {
                        for (int i = 0; i < current.Length; i++)
                        {
                            // For Betrag 19 at rate 19 the base is 100.00; for Betrag 10 it is
                            // 52.6315… and rounds to 52.63. The StsId is set to the given key.
                            current[i] = (current[i].Betrag, Math.Round(current[i].Betrag / stsData.Steuersatz * 100M, 2, MidpointRounding.AwayFromZero), stsId, current[i].Art);
                        }
                    }
                    if (naechste != null)
                    {
                        for (int i = 0; i < naechste.Length; i++)
                        {
                            naechste[i] = (naechste[i].Betrag, Math.Round(naechste[i].Betrag / stsData.Steuersatz * 100M, 2, MidpointRounding.AwayFromZero), stsId, naechste[i].Art);
                        }
                    }
                }
            }
            else
            {
                var konto = GetKonto(kontoId);
                if (konto != null)
                {
                    // The first key whose data at this date names the account, or its archive
                    // account, as due, output-tax or input-tax account is taken.
                    var stsCandidate = GetSteuerschluessel(ArchivKennzeichnen.Archiv).Values.Select(x => x.FindDatenWithPlanId(datum, wj.KontenplanId)).FirstOrDefault(x => x != null && (x.KontoFaelligId == konto.Id || x.KontoFaelligId == konto.ArchivKontoId || x.KontoUSTId == konto.Id || x.KontoUSTId == konto.ArchivKontoId || x.KontoVSTId == konto.Id || x.KontoVSTId == konto.ArchivKontoId));
                    // Only that first match is checked; if its rate is 0, no later key is tried
                    // and the entries stay unchanged.
                    if (!(stsCandidate is null) && stsCandidate.Steuersatz > 0)
                    {
                        if (current != null)
                        {
                            for (int i = 0; i < current.Length; i++)
                            {
                                // Because the rate came from a matched key and not from a given
                                // one, the tax key id is set to 0.
                                current[i] = (current[i].Betrag, Math.Round(current[i].Betrag / stsCandidate.Steuersatz * 100M, 2, MidpointRounding.AwayFromZero), 0L, current[i].Art);
                            }
                        }
                        if (naechste != null)
                        {
                            for (int i = 0; i < naechste.Length; i++)
                            {
                                naechste[i] = (naechste[i].Betrag, Math.Round(naechste[i].Betrag / stsCandidate.Steuersatz * 100M, 2, MidpointRounding.AwayFromZero), 0L, naechste[i].Art);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always returns korrektur.Betrag and the correction's own tax key id, so repeated calls
        /// give the same amount; only the base is derived, from the Kennziffer for the correction's
        /// account and Zaehler.
        /// </summary>
        private decimal GetKorrekturBetrag(Mandant m, UStVAKorrekturen korrektur, short jahr, out decimal bemessung, out long stsId)
        {
            if (korrektur is null)
            {
                throw new ArgumentNullException(nameof(korrektur));
            }

            // m and jahr are used only to find the account assignment; a null assignment gives no
            // Kennziffer and the stored base is used.
            var kontenZeilen = GetKontenzuordnungUStVA(m, jahr);
            var kennziffer = kontenZeilen?.FindKennziffer(korrektur.KontoId, korrektur.Zaehler);
            if (!(kennziffer is null))
            {
                // A rate-based base is used for every Kennziffer except those flagged Is13b that
                // are not also tax lines.
                if (!kennziffer.Is13b || kennziffer.IsSteuer)
                {
                    var steuersatz = GetSteuersatz(kennziffer);
                    if(steuersatz > 0)
                    {
                        // Betrag 38 at rate 19 gives base 200.00, rounded to cents with halves
                        // away from zero.
                        bemessung = Math.Round(korrektur.Betrag / steuersatz * 100, 2, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        // Without a positive rate, the stored base is kept with the sign of the
                        // amount, for example Betrag -5 and BetragBemessung 40 give -40.
                        bemessung = Math.Abs(korrektur.BetragBemessung) * (korrektur.Betrag < 0 ? -1 : 1);
                    }
                }
                else
                {
                    bemessung = Math.Abs(korrektur.BetragBemessung) * (korrektur.Betrag < 0 ? -1 : 1);
                }
            }
            else
            {
                bemessung = Math.Abs(korrektur.BetragBemessung) * (korrektur.Betrag < 0 ? -1 : 1);
            }
            stsId = korrektur.SteuerschluesselId;
            return korrektur.Betrag;
        }
    }
}

/*
 * Converts old bookings and their recorded UStVA corrections into UStVASecondBuchung records, and
 * serializes which manually editable UStVA or ZM Kennziffern were marked in a submission.
 * CreateUStVASecondBuchungForBuchung maps one booking and derives its report year and month from
 * the stored Zeitraum, the booking date and the filing rhythm.
 * CreateUStVASecondBuchungForKorrekturen expands a booking's corrections into extra bookings. It
 * first adds companion corrections from
 * CreateUStVASecondBuchungForKorrekturenBelegenKorrekturen13IEGBStS, then groups the resulting
 * amounts by period, status, storno flag and Zaehler. Quarterly filers have every month rounded up
 * to the quarter's last month.
 */
using Vallalia.ComponentModel;
using Vallalia.Fibu.Voranmeldung.Models;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.UStVA
{
    /// <summary>
    /// Migration alter Buchungen für das Modul UStVA 2. Version
    /// </summary>
    public partial class UStVASecondMigrationManager : IDisposable, INotifyStatusChanged
    {
        #region Methods

        /// <summary>
        /// Builds a JSON list of the manually editable Kennziffern for the form type and year, with
        /// each entry's selection or text taken from the submitted values. Returns null for any
        /// form type other than ZM or UStVA.
        /// </summary>
        string? CreateMeldungBearbeitbareKz(UStVAFormularArt art, int jahr, UStVARhythmus rhythmus, int vaZeitraum, List<UStVAWerte> abgabeWerte)
        {
            // A submitted value counts as selected only when it equals exactly 1. A missing value
            // compares null to 1 and gives false.
            const int AbgabeGrundsaetzlich = 1;

            if (art == UStVAFormularArt.Zm)
            {
                var zmZeilen = GetZeilenZM(jahr);

                var selectable = new List<SelectableZMKennziffer?>();
                foreach (var item in zmZeilen.GetManualEditableKennziffern().Values)
                {
                    // If several submitted values share a Kennzahl, only the first one decides the
                    // selection.
                    var sv = new SelectableZMKennziffer(item)
                    {
                        IsSelected = abgabeWerte.FirstOrDefault(x => x.Kennzahl == item.Kennziffer)?.Wert == AbgabeGrundsaetzlich
                    };
                    selectable.Add(sv);
                }

                // Json erstellen
                var liste = new List<UStVASecondMeldungManuelleKz>();

                foreach (var item in selectable)
                {
                    if (item != null)
                    {
                        liste.Add(new UStVASecondMeldungManuelleKz()
                        {
                            Rhythmus = rhythmus,
                            IsSelected = item.IsSelected,
                            Kz = item.Kennziffer.Kennziffer,
                            Zeitraum = vaZeitraum
                        });
                    }
                }

                // Each ZM entry carries the given rhythm and Zeitraum, so every entry in one call
                // shares the same period.
                return System.Text.Json.JsonSerializer.Serialize(liste);
            }
            else if (art == UStVAFormularArt.UStVA)
            {
                var ustvaZeilen = GetZeilenUStVA(jahr);

                var list = new List<SelectableUStVaKennziffer?>();
                foreach (var item in ustvaZeilen.GetManualEditableKennziffern().Values)
                {
                    // The lookup is done once per Kennziffer and shared by both branches below.
                    var abgabe = abgabeWerte.FirstOrDefault(x => x.Kennzahl == item.Kennziffer);

                    // The Kennziffer for supplementary information keeps free text instead of a
                    // selection flag. An absent value becomes an empty string, not null.
                    if (item.Kennziffer == ustvaZeilen.KzErgaenzendeAngaben?.Kennziffer)
                    {
                        var sv0 = new SelectableUStVaKennzifferErgaenzende(item)
                        {
                            Angabe = abgabe?.Text ?? string.Empty
                        };
                        list.Add(sv0);
                    }
                    else
                    {
                        var sv1 = new SelectableUStVaKennziffer(item)
                        {
                            IsSelected = abgabe?.Wert == AbgabeGrundsaetzlich
                        };
                        list.Add(sv1);
                    }
                }

                // Json erstellen
                var liste = new List<UStVASecondMeldungManuelleKz>();

                foreach (var item in list)
                {
                    if (item == null)
                    {
                        continue;
                    }

                    if (item is SelectableUStVaKennzifferAbzugDauerfrist dauerfristKz)
                    {
                        liste.Add(new UStVASecondMeldungManuelleKz()
                        {
                            Rhythmus = rhythmus,
                            IsSelected = dauerfristKz.IsSelected,
                            Kz = dauerfristKz.Kennziffer.Kennziffer,
                            Zeitraum = vaZeitraum
                        });
                    }
                    else if (item is SelectableUStVaKennzifferErgaenzende ergaenzenderSachverhalt)
                    {
                        // Only this branch copies Angabe, so the supplementary text reaches the
                        // JSON only for that Kennziffer.
                        liste.Add(new UStVASecondMeldungManuelleKz()
                        {
                            Rhythmus = rhythmus,
                            IsSelected = ergaenzenderSachverhalt.IsSelected,
                            Kz = ergaenzenderSachverhalt.Kennziffer.Kennziffer,
                            Zeitraum = vaZeitraum,
                            Angabe = ergaenzenderSachverhalt.Angabe
                        });
                    }
                    else
                    {
                        liste.Add(new UStVASecondMeldungManuelleKz()
                        {
                            Rhythmus = rhythmus,
                            IsSelected = item.IsSelected,
                            Kz = item.Kennziffer.Kennziffer,
                            Zeitraum = vaZeitraum
                        });
                    }
                }

                return System.Text.Json.JsonSerializer.Serialize(liste);
            }

            return null;
        }

        /// <summary>
        /// Maps one old booking to a UStVASecondBuchung and sets its report year and month. Returns
        /// null when U2Creator produces nothing for the booking. Throws when the client is null,
        /// the booking is null, or the booking belongs to another client.
        /// </summary>
        UStVASecondBuchung? CreateUStVASecondBuchungForBuchung(Stammdaten.Mandant m, BuchungBilanzBase buchung, UStVAMinderungen? minderung)
        {
            #region Preset

            if (m == null)
            {
                throw new ArgumentNullException(nameof(m));
            }

            if (buchung == null)
            {
                throw new ArgumentNullException(nameof(buchung));
            }

            if (buchung.MandantId != m.Id)
            {
                throw new ArgumentException($"Buchung mit der Id {buchung.Id} passt nicht zum Mandanten mit der Id {m.Id}");
            }

            #endregion

            // A null result means the booking is not migrated, and the caller gets null rather
            // than an exception.
            var buchungU2 = U2Creator.CreateFrom(buchung);
            if (buchungU2 == null)
            {
                return null;
            }
            // A reduction whose Kennziffer is 0 is treated like no reduction, and the fields keep
            // whatever U2Creator set.
            if (minderung != null && minderung.Kennziffer != 0)
            {
                buchungU2.UStVAMinderungKz = minderung.Kennziffer;
                buchungU2.UStVAMinderungFuer = minderung.MinderungFuer;
                buchungU2.UStVAMinderungStornobuchungId = minderung.StornoBuchungId;
            }

            // ZM counts as reported for any nonzero ZM Zeitraum. UStVA counts as reported only for
            // a positive Zeitraum, so a negative one counts as not reported.
            buchungU2.IstGemeldetZM = buchung.ZMZeitraum != 0;
            buchungU2.IstGemeldetUStVA = buchung.UStVAZeitraum > 0;

            bool wertstellungPreset;
            // The sign of UStVAZeitraum is dropped before converting it to a date. If the
            // conversion fails, the booking's UStVA value date is used instead, and its year
            // becomes VAJahr below.
            if (!UStVAKorrekturen.ConvertUStVAZeitraumToDate(Math.Abs(buchung.UStVAZeitraum), out var date))
            {
                date = BuchungBilanz.GetDatumBuchungUStVAWert(buchung, out wertstellungPreset);
            }

            buchungU2.AbgabeNaechsteZeitraum = UStVASecondBuchung.IsNaechsteZeitraum(buchung.UStVAKorrekturStatus);

            buchungU2.VAJahr = (short)date.Year;
            // A nonzero Zeitraum takes the month in one of three ways. Bookings from the UStVA
            // source use the booking date. Non-corrections use the Zeitraum itself. Corrections
            // use the Zeitraum when it is positive and the next open month when it is negative.
            if (buchung.UStVAZeitraum != 0)
            {
                if (buchung.Quelle == Buchungsquellen.UStVa)
                {
                    buchungU2.VAMonat = (short)BuchungBilanz.GetDatumBuchungUStVAWert(buchung, out wertstellungPreset).Month;

                    // The rhythm is looked up with the unrounded month. For a quarterly filer the
                    // month moves to the quarter's end, e.g. 5 becomes 6 and 11 becomes 12.
                    if (GetAktuellenUStVAZMRhytmus(buchung.MandantId, UStVAFormularArt.UStVA, buchungU2.VAJahr, buchungU2.VAMonat) == UStVARhythmus.Quartalsweise)
                    {
                        if (buchungU2.VAMonat <= 3)
                        {
                            buchungU2.VAMonat = 3;
                        }
                        else if (buchungU2.VAMonat >= 4 && buchungU2.VAMonat <= 6)
                        {
                            buchungU2.VAMonat = 6;
                        }
                        else if (buchungU2.VAMonat >= 7 && buchungU2.VAMonat <= 9)
                        {
                            buchungU2.VAMonat = 9;
                        }
                        else if (buchungU2.VAMonat >= 10 && buchungU2.VAMonat <= 12)
                        {
                            buchungU2.VAMonat = 12;
                        }
                    }
                }
                else if (buchung.UStVAKorrekturStatus != UStVAKorrektur.Korrektur)
                {
                    // The low two digits give the month, e.g. a Zeitraum of 202305 or -202305
                    // yields month 5.
                    buchungU2.VAMonat = (short)(Math.Abs(buchung.UStVAZeitraum) % 100);
                }
                else
                {
                    if (buchung.UStVAZeitraum > 0)
                    {
                        buchungU2.VAMonat = (short)(buchung.UStVAZeitraum % 100);
                    }
                    else
                    {
                        // A negative correction Zeitraum has no usable month, so the next UStVA
                        // month for this client and year is asked for.
                        buchungU2.VAMonat = this.GetNaechsteMonatUStVA(buchung.MandantId, buchungU2.VAJahr);
                    }
                }
            }
            else // wenn der Zeitraum == 0, dann....
            {
                // Without a stored Zeitraum, the month comes from the booking's UStVA value date
                // and is then adjusted to the rhythm for that year and month.
                buchungU2.VAMonat = (short)BuchungBilanz.GetDatumBuchungUStVAWert(buchung, out wertstellungPreset).Month;

                var rhythmus = GetAktuellenUStVAZMRhytmus(buchung.MandantId, UStVAFormularArt.UStVA, buchungU2.VAJahr, buchungU2.VAMonat);

                // wenn der Rhythmus jährlich ist, dann muss hier der entsprechende Monat verwendet werden
                if (rhythmus == UStVARhythmus.Jaehrlich)
                {
                    // Fiscal years are loaded on demand because FindWirtschaftsjahr below needs
                    // them.
                    if (!m.WirtschaftsjahreLoaded)
                    {
                        Pool.GetManager<MandantManager>().LoadWirtschaftsjahre(m);
                    }

                    // The fiscal year is searched at year end first and falls back to the first
                    // day of the year.
                    var wirtschaftsjahr = m.FindWirtschaftsjahr(new DateTime(buchungU2.VAJahr, 12, 31)) ?? m.FindWirtschaftsjahr(new DateTime(buchungU2.VAJahr, 1, 1));

                    // For a short fiscal year, the annual filing month is the fiscal year's end
                    // month. Otherwise it is December.
                    if (wirtschaftsjahr != null && IsRumpfWirtschaftsjahr(wirtschaftsjahr))
                    {
                        buchungU2.VAMonat = (short)wirtschaftsjahr.Endedatum.Month;
                    }
                    else
                    {
                        buchungU2.VAMonat = 12;
                    }
                }
                else if (rhythmus == UStVARhythmus.Quartalsweise) // wenn der Rhythmus Quartalsweise ist, dann muss hier ebenfalls der entsprechende Monat verwendet werden
                {
                    // Any month up to 3, including 0, becomes 3. Months above 12 keep their value.
                    if (buchungU2.VAMonat <= 3)
                    {
                        buchungU2.VAMonat = 3;
                    }
                    else if (buchungU2.VAMonat >= 4 && buchungU2.VAMonat <= 6)
                    {
                        buchungU2.VAMonat = 6;
                    }
                    else if (buchungU2.VAMonat >= 7 && buchungU2.VAMonat <= 9)
                    {
                        buchungU2.VAMonat = 9;
                    }
                    else if (buchungU2.VAMonat >= 10 && buchungU2.VAMonat <= 12)
                    {
                        buchungU2.VAMonat = 12;
                    }
                }
            }

            return buchungU2;
        }

        /// <summary>
        /// Turns a booking's recorded corrections into extra migration bookings. Only corrections
        /// whose year is at or after aktivierungAbJahr count. Each resulting booking groups all
        /// amounts that share a key made of year, month, date, correction Zeitraum, status, storno
        /// flag and Zaehler. Throws on a null client, fiscal year or correction list, and on a
        /// booking Id of 0. The booking object itself may be null.
        /// </summary>
        List<UStVASecondBuchung> CreateUStVASecondBuchungForKorrekturen(Stammdaten.Mandant m, Wirtschaftsjahr wj, (long Id, BuchungBilanzBase? Buchung) buchung, UStVAMinderungen? minderung, List<UStVAKorrekturen> korrekturen, int aktivierungAbJahr)
        {
            #region Preset

            if (m == null)
            {
                throw new ArgumentNullException(nameof(m));
            }

            if (wj == null)
            {
                throw new ArgumentNullException(nameof(wj));
            }

            if (buchung.Id == 0)
            {
                throw new ArgumentException("Keine Buchungs-Id angegeben.", nameof(buchung));
            }

            if (korrekturen == null)
            {
                throw new ArgumentNullException(nameof(korrekturen));
            }

            #endregion

            // Keys of the bookings to create. Every key added here also gets a list in
            // addZusaetzeMap, so the lookup below finds an entry for each key.
            var addBuchungenSet = new HashSet<(short VAJahr, short VAMonat, DateTime Datum, int ZeitraumKorrektur, UStVAKorrektur Korrekturstatus, bool StornoKennzeichen, short Zaehler)>();

            // Per key, the amount lines that become the Zusaetze of one booking. Betrag,
            // Bemessungsgrundlage, Steuerschluessel and migration kind come from the processed
            // posting tuples.
            var addZusaetzeMap = new Dictionary<(short VAJahr, short VAMonat, DateTime Datum, int ZeitraumKorrektur, UStVAKorrektur Korrekturstatus, bool StornoKennzeichen, short Zaehler), List<(long KontoId, BuchungBilZusatzBetraege Zusatzbetrag, decimal Betrag, decimal Bemessungsgrundlage, long SteuerschluesselId, UStVASecondMigrationArt MigrationArt)>>();

            // Corrections to process, each paired with its year. Companion corrections are listed
            // right after the correction they belong to.
            var zusatzKorrekturen = new List<(short VAJahr, UStVAKorrekturen Korrektur)>();

            foreach (var korr in korrekturen)
            {
                // The year is Zeitraum divided by 100, e.g. 202311 gives 2023.
                var korrJahr = (short)(korr.Zeitraum / 100);

                if (korrJahr >= aktivierungAbJahr)
                {
                    zusatzKorrekturen.Add((korrJahr, korr));

                    // Spezialfall Korrektur::13_1BStS wird clientseitig als Pflicht angenommen und ist zwingend zu belegen. Das wird hier nachgeholt.
                    var accompanying = CreateUStVASecondBuchungForKorrekturenBelegenKorrekturen13IEGBStS(m, wj, buchung, korr, korrJahr);
                    if (accompanying != null)
                    {
                        zusatzKorrekturen.Add((korrJahr, accompanying));
                    }
                }
            }

            // Each correction's report month is rounded to the quarter end when the client files
            // quarterly in that year and month. Months outside 1 to 12 keep their value.
            foreach (var zusatzKorrektur in zusatzKorrekturen)
            {
                var korrJahr = zusatzKorrektur.VAJahr;
                var korr = zusatzKorrektur.Korrektur;

                var korrMonat = (short)(korr.Zeitraum % 100);
                if (GetAktuellenUStVAZMRhytmus(m.Id, UStVAFormularArt.UStVA, korrJahr, korrMonat) == UStVARhythmus.Quartalsweise)
                {
                    if (korrMonat >= 1 && korrMonat <= 3)
                    {
                        korrMonat = 3;
                    }
                    else if (korrMonat >= 4 && korrMonat <= 6)
                    {
                        korrMonat = 6;
                    }
                    else if (korrMonat >= 7 && korrMonat <= 9)
                    {
                        korrMonat = 9;
                    }
                    else if (korrMonat >= 10 && korrMonat <= 12)
                    {
                        korrMonat = 12;
                    }
                }

                short abgabeMonatUStVAKorrektur;
                // A correction without its own Zeitraum is filed in the next UStVA month for the
                // client and year. Otherwise the month comes from its low two digits.
                if (korr.ZeitraumKorrektur == 0)
                {
                    abgabeMonatUStVAKorrektur = this.GetNaechsteMonatUStVA(m.Id, korrJahr);
                }
                else
                {
                    abgabeMonatUStVAKorrektur = (short)(korr.ZeitraumKorrektur % 100);
                }

                // Both months are passed by ref, and the keys below use the values as they stand
                // after this call.
                CreateUStVASecondBuchungForKorrekturenVerarbeitenKorrektur(m, wj, buchung.Buchung, korr, korrekturen, korrJahr, ref korrMonat, ref abgabeMonatUStVAKorrektur, out var mandantVaPosten, out var gegenkontoVaPosten);

                if (mandantVaPosten != null)
                {
                    for (int i = 0; i < mandantVaPosten.Length; i++)
                    {
                        // Postings whose amount and assessment base are both 0 add no line and no
                        // key.
                        if (mandantVaPosten[i].Item1 == 0 && mandantVaPosten[i].Item2 == 0)
                        {
                            continue;
                        }

                        // Client-side postings are keyed by the report month and storno flag
                        // false. Lines from different corrections that share all key parts end up
                        // in the same booking.
                        var mapKey = (korrJahr, korrMonat, korr.Datum, korr.ZeitraumKorrektur, korr.Korrekturstatus, false, korr.Zaehler);

                        addBuchungenSet.Add(mapKey);

                        if (!addZusaetzeMap.TryGetValue(mapKey, out var zusaetze))
                        {
                            addZusaetzeMap.Add(mapKey, zusaetze = new());
                        }

                        zusaetze.Add((korr.KontoId, korr.BuchungTeil, mandantVaPosten[i].Item1, mandantVaPosten[i].Item2, mandantVaPosten[i].Item3, mandantVaPosten[i].Item4));
                    }
                }

                if (gegenkontoVaPosten != null)
                {
                    for (int i = 0; i < gegenkontoVaPosten.Length; i++)
                    {
                        if (gegenkontoVaPosten[i].Item1 == 0 && gegenkontoVaPosten[i].Item2 == 0)
                        {
                            continue;
                        }

                        // Counter-account postings are keyed by the submission month and storno
                        // flag true, so they form separate bookings from the client-side postings.
                        var mapKey = (korrJahr, abgabeMonatUStVAKorrektur, korr.Datum, korr.ZeitraumKorrektur, korr.Korrekturstatus, true, korr.Zaehler);

                        addBuchungenSet.Add(mapKey);

                        if (!addZusaetzeMap.TryGetValue(mapKey, out var zusaetze))
                        {
                            addZusaetzeMap.Add(mapKey, zusaetze = new());
                        }

                        zusaetze.Add((korr.KontoId, korr.BuchungTeil, gegenkontoVaPosten[i].Item1, gegenkontoVaPosten[i].Item2, gegenkontoVaPosten[i].Item3, gegenkontoVaPosten[i].Item4));
                    }
                }
            }

            var addBuchungen = new List<UStVASecondBuchung>();
            foreach (var item in addBuchungenSet)
            {
                if (addZusaetzeMap.TryGetValue(item, out var zusaeze))
                {
                    // A booking counts as reported for UStVA only when its correction Zeitraum is
                    // nonzero. The ZM flag follows the original booking and is false when that
                    // booking is absent.
                    var createBuchung = new UStVASecondBuchung()
                    {
                        MandantId = m.Id,
                        BuchungId = buchung.Id,
                        IstMigrationAltePgUStVA = true,
                        Datum = item.Datum,
                        VAJahr = item.VAJahr,
                        VAMonat = item.VAMonat,
                        IstGemeldetZM = (buchung.Buchung?.ZMZeitraum ?? 0) != 0,
                        IstGemeldetUStVA = item.ZeitraumKorrektur != 0,
                        AbgabeNaechsteZeitraum = UStVASecondBuchung.IsNaechsteZeitraum(item.Korrekturstatus),
                        Zusaetze = new List<UStVASecondBuchungZusatz>()
                    };

                    // A positive Zaehler that TryGetPg13B resolves also sets the booking's 13b
                    // number.
                    if (item.Zaehler > 0 && UStVA13BSachverhalt.TryGetPg13B(item.Zaehler, out var pg13B))
                    {
                        createBuchung.Kz13B = pg13B.NummerPg;
                    }

                    // The reduction goes only to storno-keyed bookings of status Korrektur and to
                    // non-storno bookings of status NeueMeldung. Other bookings get no reduction
                    // fields.
                    if (minderung != null && minderung.Kennziffer != 0)
                    {
                        // 15.10.2021: VZ->B durch geschägelten-Kz bei Vorsteuerkorrekturen schadet nicht UStVA Netto nicht, daher jetzt eingebaut, weil nötig wegen Achtung-119-Prüfung
                        if (
                            (item.Korrekturstatus == UStVAKorrektur.Korrektur && item.StornoKennzeichen) ||
                            (item.Korrekturstatus == UStVAKorrektur.NeueMeldung && !item.StornoKennzeichen)
                        )
                        {
                            createBuchung.UStVAMinderungKz = minderung.Kennziffer;
                            createBuchung.UStVAMinderungFuer = minderung.MinderungFuer;
                            createBuchung.UStVAMinderungStornobuchungId = minderung.StornoBuchungId;
                        }
                    }

                    // Each grouped line becomes one Zusatz, created for its Zusatzbetrag kind and
                    // filled with account, amount, base, tax key and migration kind.
                    foreach (var zusatzItem in zusaeze)
                    {
                        var zusatz = createBuchung.CreateZusatz(zusatzItem.Zusatzbetrag);
                        zusatz.KontoId = zusatzItem.KontoId;
                        zusatz.Betrag = zusatzItem.Betrag;
                        zusatz.Bemessungsgrundlage = zusatzItem.Bemessungsgrundlage;
                        zusatz.SteuerschluesselId = zusatzItem.SteuerschluesselId;
                        zusatz.MigrationAltePgUStVA = zusatzItem.MigrationArt;
                    }

                    addBuchungen.Add(createBuchung);
                }
            }
            return addBuchungen;
        }

        /// <summary>
        /// Creates the companion correction needed for 13b or IGE Kennziffern. The result is a
        /// clone of the correction moved to the input-tax account of a tax key, with Soll and Haben
        /// swapped. Returns null when there is no tax key or account mapping, or when the
        /// Kennziffer and its dependencies are neither 13b nor IGE. It also returns null when no
        /// candidate tax key leads to an archived Sachkonto that has a Kennziffer.
        /// </summary>
        UStVAKorrekturen? CreateUStVASecondBuchungForKorrekturenBelegenKorrekturen13IEGBStS(Stammdaten.Mandant m, Wirtschaftsjahr wj, (long Id, BuchungBilanzBase? Buchung) buchung, UStVAKorrekturen korr, short jahr)
        {
            if (korr.SteuerschluesselId == 0)
            {
                return null;
            }

            var kontenZeilen = GetKontenzuordnungUStVA(m, jahr);

            if (kontenZeilen == null)
            {
                return null;
            }

            var korrkz = kontenZeilen.FindKennziffer(korr.KontoId, korr.Zaehler);

            if (korrkz == null)
            {
                return null;
            }

            // A Kennziffer that is neither 13b nor IGE still qualifies when at least one of its
            // dependent Kennziffern exists and is 13b or IGE. Without dependencies it never
            // qualifies.
            if (!korrkz.Is13b && !korrkz.IGE)
            {
                if (korrkz.DependsOnKz.Count == 0)
                {
                    return null;
                }

                if (korrkz.DependsOnKz.All(x => !kontenZeilen.UStVaZeilen.DictNachKennzahl.TryGetValue(x, out UStVaKennziffer? depKz) || (!depKz.Is13b && !depKz.IGE)))
                {
                    return null;
                }
            }

            // The correction's own tax key is tried before the booking's, and the first match
            // returns. A zero Id, including a missing booking, is skipped.
            foreach (var steuerschluesselItem in new (long SteuerschluesselId, bool Buchung)[] { (korr.SteuerschluesselId, false), (buchung.Buchung?.SteuerschluesselId ?? 0, true) }.Where(x => x.SteuerschluesselId != 0))
            {
                var steuerschl = GetSteuerschluessel(steuerschluesselItem.SteuerschluesselId);
                if (steuerschl != null)
                {
                    if (!steuerschl.DatenLoaded)
                    {
                        // Tax key data is loaded lazily, because FindDatenWithPlanId needs it for
                        // the correction date and the fiscal year's chart of accounts.
                        Pool.GetManager<SteuerschluesselManager>().LoadSteuerschluesseldaten(new[] { steuerschl });
                    }

                    var schlData = steuerschl.FindDatenWithPlanId(korr.Datum, wj.KontenplanId);
                    // The tax key's input-tax account is mapped to this client's archived account.
                    // Without such a mapping, the next candidate is tried.
                    if (schlData != null && GetMandantenArchivKonten(m.Id).TryGetValue(schlData.KontoVSTId, out var vstKontoId))
                    {
                        var sachkonto = GetKonto(vstKontoId) as Sachkonto;
                        if (sachkonto != null)
                        {
                            // The account must carry a Kennziffer with Zaehler 0, or else the
                            // candidate is skipped.
                            if (kontenZeilen.FindKennziffer(sachkonto.Id, 0) != null)
                            {
                                var createKorr = (UStVAKorrekturen)korr.Clone();
                                createKorr.KontoId = sachkonto.Id;
                                // Only a match from the booking's tax key changes the Zeitraum,
                                // and only for status Korrektur or KorrekturUndWeitereUmsaetze.
                                if (steuerschluesselItem.Buchung)
                                {
                                    if (createKorr.Korrekturstatus == UStVAKorrektur.Korrektur || createKorr.Korrekturstatus == UStVAKorrektur.KorrekturUndWeitereUmsaetze)
                                    {
                                        createKorr.UStVAZeitraum = 3;
                                    }
                                }
                                // Flipping the side makes the companion post the opposite
                                // direction of the correction it accompanies.
                                createKorr.SollHaben = createKorr.SollHaben == SollHabenKennzeichen.Soll ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;

                                return createKorr;
                            }
                        }
                    }
                }
            }

            return null;
        }

        #endregion
    }
}

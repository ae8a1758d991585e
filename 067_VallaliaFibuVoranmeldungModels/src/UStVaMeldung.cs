/*
 * Turns the mapped lines of one client and period into a filing ready to store: a header object,
 * the manually set Kennzeichen as JSON, a total per Kennziffer and the list of bookings that count
 * as reported. The constructor only validates and stores its arguments, and all results appear
 * after GenerateMeldung. GenerateMeldung creates the header first because the later steps write to
 * it and link bookings to it. Bookings are collected in a set, so a booking reached through
 * several Kennziffern is linked once. The Kz properties forward to the line definitions of the
 * mapping.
 */
using Vallalia.Rechnungswesen;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    [Serializable]
    public class UStVaMeldung
    {
        private readonly UStVaKontenzuordnungZeilen _uStVaKontenzuordnungZeilen;
        /// <summary>
        /// Holds the bookings flagged as reported. Being a set, it keeps a booking from being
        /// linked twice when several Kennziffern or lines match it.
        /// </summary>
        private readonly HashSet<UStVASecondBuchung> _uStVASecondBuchungen;
        private readonly List<UStVASecondMeldungBuchung> _uStVaSecondMeldungBuchungen;
        /// <summary>
        /// Maps a Kennziffer number to its total across all lines where that number appears.
        /// </summary>
        private readonly Dictionary<long, decimal> _kennziffernWerte;
        private UStVASecondMeldung _meldung;

        public UStVaMeldung(long mandantid, VaMeldezeitraum meldezeitraum, UStVaKontenzuordnungZeilen uStVaKontenzuordnungZeilen, UStVAAbgabeart uStVAAbgabeart)
        {

            // The checks run in this order, so an undefined Abgabeart is reported before a zero
            // client id or a null argument.
            if (uStVAAbgabeart == UStVAAbgabeart.Undefined)
            {
                throw new ArgumentException("UStVAAbgabeart darf nicht undefiniert sein");
            }

            if (mandantid == 0)
            {
                throw new ArgumentException("MandantId darf nicht 0 sein");
            }

            MandantId = mandantid;
            _uStVaSecondMeldungBuchungen = new List<UStVASecondMeldungBuchung>();
            _uStVaKontenzuordnungZeilen = uStVaKontenzuordnungZeilen ?? throw new ArgumentNullException(nameof(uStVaKontenzuordnungZeilen));
            UStVAAbgabeart = uStVAAbgabeart;
            _uStVASecondBuchungen = new HashSet<UStVASecondBuchung>();
            Meldezeitraum = meldezeitraum ?? throw new ArgumentNullException(nameof(meldezeitraum));
            _kennziffernWerte = new Dictionary<long, decimal>();
        }

        public long MandantId { get; }

        public VaMeldezeitraum Meldezeitraum { get; }

        public UStVAAbgabeart UStVAAbgabeart { get; }

        public List<UStVASecondMeldungBuchung> UStVASecondMeldungBuchungen => _uStVaSecondMeldungBuchungen;

        /// <summary>
        /// Each read builds a new read-only copy of the set, in whatever order the HashSet yields.
        /// </summary>
        public ReadOnlyCollection<UStVASecondBuchung> UStVASecondBuchungen =>
            _uStVASecondBuchungen.ToList().AsReadOnly();

        public Dictionary<long, decimal> KennziffernWerte => _kennziffernWerte;

        public UStVaKennziffer KzZahllast => _uStVaKontenzuordnungZeilen.UStVaZeilen.KzZahllast;

        public UStVaKennziffer KzBerichtigteAnmeldung => _uStVaKontenzuordnungZeilen.UStVaZeilen.KzBerichtigteAnmeldung;

        public UStVaKennziffer KzErgaenzendeAngaben => _uStVaKontenzuordnungZeilen.UStVaZeilen.KzErgaenzendeAngaben;

        public UStVaKennziffer KzAbzugDauerfristverlaengerung => _uStVaKontenzuordnungZeilen.UStVaZeilen.KzAbzugDauerfristverlaengerung;

        public UStVASecondMeldung Meldung => _meldung;

        /// <summary>
        /// hauptMeldung is null for a main client's filing and holds the main filing for a
        /// consolidated sub-client. Nothing is reset, so a second call replaces the header but adds
        /// to KennziffernWerte again and appends further booking links that point at the new
        /// header.
        /// </summary>
        internal void GenerateMeldung(VaMandant vaMandant, UStVASecondMeldung hauptMeldung)
        {
            // The period number and year are cast to short for the header, and the period end
            // becomes VAKlardatum.
            _meldung = new UStVASecondMeldung
            {
                HauptMeldung = hauptMeldung,
                MandantId = vaMandant.Mandant.Id,
                Meldeart = UStVAFormularArt.SecondMeldung,
                Abgabeart = UStVAAbgabeart,
                VAZeitraum = (short)Meldezeitraum.Zeitraum,
                VAJahr = (short)Meldezeitraum.Jahr,
                VAKlardatum = Meldezeitraum.Ende,
                VARhythmus = Meldezeitraum.Rhythmus
            };

            HandleManuelleKennzeichen();
            GenerateUStVaSecondMeldungToSave();
            // The SVZ base is taken from the tax amount of the line whose number matches the
            // SumBemessungsgrundlageSVZ line. If no such line exists, the header keeps its
            // default.
            var zeile = _uStVaKontenzuordnungZeilen.FindZeile(_uStVaKontenzuordnungZeilen.UStVaZeilen.SumBemessungsgrundlageSVZ.Zeile);
            if (zeile != null)
            {
                _meldung.BemessungsgrundlageSVZ = zeile.BetragSteuer;
            }
        }

        private void HandleManuelleKennzeichen()
        {
            var list = new List<UStVASecondMeldungManuelleKz>();
            // Only the three selectable kinds below are written, and any other entry in
            // BearbeitbareKz is skipped. Only the supplementary kind carries an Angabe text. The
            // list keeps the order of BearbeitbareKz.
            foreach (var selectableZeile in Meldezeitraum.BearbeitbareKz)
            {
                if (selectableZeile is SelectableUStVaKennziffer selectableKz)
                {
                    list.Add(new UStVASecondMeldungManuelleKz
                    {
                        Rhythmus = Meldezeitraum.Rhythmus,
                        IsSelected = selectableKz.IsSelected,
                        Kz = selectableKz.Kennziffer.Kennziffer,
                        Zeitraum = Meldezeitraum.Zeitraum
                    });
                }
                else if (selectableZeile is SelectableUStVaKennzifferAbzugDauerfrist selectableKzAzugDauerfrist)
                {
                    list.Add(new UStVASecondMeldungManuelleKz
                    {
                        Rhythmus = Meldezeitraum.Rhythmus,
                        IsSelected = selectableKzAzugDauerfrist.IsSelected,
                        Kz = selectableKzAzugDauerfrist.Kennziffer.Kennziffer,
                        Zeitraum = Meldezeitraum.Zeitraum
                    });
                }
                else if (selectableZeile is SelectableUStVaKennzifferErgaenzende selectableEgaenzende)
                {
                    list.Add(new UStVASecondMeldungManuelleKz
                    {
                        Rhythmus = Meldezeitraum.Rhythmus,
                        IsSelected = selectableEgaenzende.IsSelected,
                        Kz = selectableEgaenzende.Kennziffer.Kennziffer,
                        Zeitraum = Meldezeitraum.Zeitraum,
                        Angabe = selectableEgaenzende.Angabe
                    });
                }
            }

            // Stored on the header as a JSON array; an empty selection serializes to an empty
            // array.
            _meldung.BearbeitbareKz = JsonSerializer.Serialize(list);
        }

        private void GenerateUStVaSecondMeldungToSave()
        {
            foreach (var uStVaKontenzuordnungZeile in _uStVaKontenzuordnungZeilen.Zuordnungszeilen)
            {
                foreach (var kennziffer in uStVaKontenzuordnungZeile.Zeile.Kennziffern)
                {
                    // Bookings come from the line, not from the Kennziffer, so each booking is
                    // checked against every Kennziffer of its line.
                    foreach (var buchung in uStVaKontenzuordnungZeile.UStVaSecondBuchungen)
                    {
                        // A booking counts as reported when its account, its counter account or
                        // any Zusatz account is mapped to this Kennziffer. The flag is only ever
                        // set to true here, so a booking that was already flagged before this call
                        // is collected too.
                        if (kennziffer.KontoIdsValues.ContainsKey(buchung.KontoId))
                        {
                            buchung.IstGemeldetUStVA = true;
                        }

                        if (kennziffer.KontoIdsValues.ContainsKey(buchung.GKontoId))
                        {
                            buchung.IstGemeldetUStVA = true;
                        }

                        foreach (var uStVaSecondBuchungZusatz in buchung.Zusaetze)
                        {
                            if (kennziffer.KontoIdsValues.ContainsKey(uStVaSecondBuchungZusatz.KontoId))
                            {
                                buchung.IstGemeldetUStVA = true;
                            }
                        }

                        if (buchung.IstGemeldetUStVA && !_uStVASecondBuchungen.Contains(buchung))
                        {
                            _uStVASecondBuchungen.Add(buchung);
                        }
                    }

                    // Only positive Kennziffer numbers get a total. Tax Kennziffern contribute
                    // Betrag and all others BetragInt. A number appearing on two lines is summed:
                    // BetragInt 100 and 250 give 350.
                    if (kennziffer.Kennziffer > 0)
                    {
                        if (!_kennziffernWerte.ContainsKey(kennziffer.Kennziffer))
                        {
                            _kennziffernWerte.Add(kennziffer.Kennziffer, kennziffer.IsSteuer ? kennziffer.Betrag : kennziffer.BetragInt);
                        }
                        else
                        {
                            _kennziffernWerte[kennziffer.Kennziffer] += kennziffer.IsSteuer ? kennziffer.Betrag : kennziffer.BetragInt;
                        }
                    }
                }
            }

            // Adds one link row per distinct booking, each pointing at the current header.
            foreach (var buchung in _uStVASecondBuchungen)
            {
                _uStVaSecondMeldungBuchungen.Add(new UStVASecondMeldungBuchung
                {
                    Meldung = _meldung,
                    UStVABuchungId = buchung.Id,
                });
            }
        }
    }
}

using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    /// <summary>
    /// One recapitulative statement for a single client and reporting period. GenerateMeldung must
    /// be called before Meldung, UStVASecondMeldungBuchungen and ZmUStIdBuchungen hold anything.
    /// </summary>
    [Serializable]
    public class ZMMeldung
    {
        public ZMMeldung(long mandantid, VaMeldezeitraum meldezeitraum, Dictionary<UStVaKennziffer, List<ZMKennzifferBuchungen>> kzZmZeilen, ZMZeilen zmZeilen, UStVAAbgabeart uStVAAbgabeart)
        {
            // These checks run before any field is set, so a rejected call leaves nothing half
            // built.
            if (uStVAAbgabeart == UStVAAbgabeart.undefiniert)
                throw new ArgumentException("UStVAAbgabeart darf nicht undefiniert sein");

            if (mandantid == default)
                throw new ArgumentException("MandantId darf nicht 0 sein");

            _uStVaSecondMeldungBuchungen = new List<UStVASecondMeldungBuchung>();
            // This is a HashSet so that a posting reached through several tax codes is referenced
            // only once in the statement.
            _uStVASecondBuchungen = new HashSet<UStVASecondBuchung>();
            _zmUStIdBuchungen = new List<ZMUStIdBuchung>();

            _kzZmZeilen = kzZmZeilen ?? throw new ArgumentNullException(nameof(kzZmZeilen));
            UStVAAbgabeart = uStVAAbgabeart;
            // zmZeilen is not null checked, yet KzBerichtigteAnmeldung dereferences it.
            ZmZeilen = zmZeilen;
            Meldezeitraum = meldezeitraum;
            MandantId = mandantid;
        }

        private UStVASecondMeldung _meldung;
        readonly HashSet<UStVASecondBuchung> _uStVASecondBuchungen;
        readonly List<UStVASecondMeldungBuchung> _uStVaSecondMeldungBuchungen;
        readonly Dictionary<UStVaKennziffer, List<ZMKennzifferBuchungen>> _kzZmZeilen;
        private readonly List<ZMUStIdBuchung> _zmUStIdBuchungen;

        public long MandantId { get; }

        public VaMeldezeitraum Meldezeitraum { get; }
        /// <summary>
        /// Art der Abgabe
        /// </summary>
        public UStVAAbgabeart UStVAAbgabeart { get; }
        /// <summary>
        /// Die Meldung mit dem wir arbeiten
        /// </summary>
        public UStVASecondMeldung Meldung
        {
            get { return _meldung; }
        }

        /// <summary>
        /// Zusätzlichen Description
        /// </summary>
        public ZMZeilen ZmZeilen { get; }

        /// <summary>
        /// All Buchungs-Ids auf diese wir uns in der Abgabe beziehen
        /// </summary>
        public List<UStVASecondMeldungBuchung> UStVASecondMeldungBuchungen { get { return _uStVaSecondMeldungBuchungen; } }
        /// <summary>
        /// All Buchungs-Ids die diese Meldung betreffen
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<UStVASecondBuchung> UStVASecondBuchungen {
            // Each read returns a new snapshot copy. Adding to it does not change the statement.
            get { return _uStVASecondBuchungen.ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Entscheidet ob wir eine berichtigte Anmeldung bekommen
        /// </summary>
        public ZMKennziffer KzBerichtigteAnmeldung
        {
            get => ZmZeilen.KzBerichtigteAnmeldung;
        }
        /// <summary>
        /// Liste all UstlId Buchungen die in die Summe/SubConten gezogen werden.
        /// </summary>
        public List<ZMUStIdBuchung> ZmUStIdBuchungen
        {
            get => _zmUStIdBuchungen;
        }

        /// <summary>
        /// darf erst am ende aufgerufen werden, wir wählen mit ihr alle buchungen aus, die in unsere id fallen mit .
        /// </summary>
        /// <param name="hauptMeldung">Ist uns Hauptmeldung nicht bekannt, so ist es selbst die Hauptmeldung</param>
        internal void GenerateMeldung(VaMandant vaMandant, UStVASecondMeldung hauptMeldung)
        {
            // The period and year are narrowed to short. HauptMeldung null marks this statement as
            // the main one, and ZMMeldungen.Hauptmeldung relies on that.
            _meldung = new UStVASecondMeldung
            {
                HauptMeldung = hauptMeldung,
                MandantId = vaMandant.Mandant.Id,
                Meldeart = UStVAFormularArt.ZM,
                Abgabeart = UStVAAbgabeart,
                VAZeitraum = (short)Meldezeitraum.Zeitraum,
                VAJahr = (short)Meldezeitraum.Jahr,
                VAKlardatum = Meldezeitraum.Ende,
                VARhythmus = Meldezeitraum.Rhythmus
            };
            // Must run after _meldung is assigned, because both steps write into it or reference
            // it.
            HandleManuelleKennzeichen();
            GenerateZMSecondMeldungToSave();
        }
        void HandleManuelleKennzeichen()
        {
            var bearKz = new List<UStVASecondMeldungManuelleKz>();
            foreach (var x in Meldezeitraum.BearbeitbareZMKz)
            {
                // Null entries are skipped, and the remaining selections are stored as a JSON
                // string.
                if (x == null) continue;
                var y = x;
                bearKz.Add(new UStVASecondMeldungManuelleKz()
                {
                    Rhythmus = Meldezeitraum.Rhythmus,
                    IsSelected = y.IsSelected,
                    Kz = y.Kennziffer.Kennziffer,
                    Zeitraum = Meldezeitraum.Zeitraum,

                });
            }
            _meldung.BearbeitbareKz = JsonSerializer.Serialize(bearKz);
        }

        /// <summary>
        /// Generiert die Meldung und die UstVaBuchung die wir speichern werden
        /// </summary>
        void GenerateZMSecondMeldungToSave()
        {
            // Clearing makes a repeat call rebuild the sums instead of doubling them.
            // _uStVaSecondMeldungBuchungen is cleared as well, so it is rebuilt on each call.
            _zmUStIdBuchungen.Clear();
            _uStVaSecondMeldungBuchungen.Clear();

            foreach (var kzContainer in _kzZmZeilen)
            {
                foreach (var zeile in kzContainer.Value)
                {
                    foreach (var zmBuchung in zeile.ZMBuchungen)
                    {
                        // Amounts are merged per VAT ID and supply type. Example: lines of 100 and
                        // 50 for the same ID and type give one line of 150. The first
                        // ZMUStIdBuchung object is itself mutated.
                        var f = _zmUStIdBuchungen.FirstOrDefault(x => x.UStIdNummer == zmBuchung.UStIdNummer && x.ZMArt == zmBuchung.ZMArt);
                        if (f != null)
                        {
                            f.Betrag += zmBuchung.Betrag;
                        }
                        else _zmUStIdBuchungen.Add(zmBuchung);
                    }
                    // A posting is flagged as reported when its account, its counter account or
                    // any Zusatz account belongs to the tax code. The flag is set on the shared
                    // posting object.
                    foreach (var x in zeile.UStVaSecondbuchungen)
                    {
                        if (zeile.Kennziffer.KontoIdsValues.ContainsKey(x.KontoId))
                        {
                            x.IstGemeldetZM = true;
                        }
                        if (zeile.Kennziffer.KontoIdsValues.ContainsKey(x.GKontoId))
                        {
                            x.IstGemeldetZM = true;
                        }
                        foreach (var y in x.Zusaetze)
                        {
                            if (zeile.Kennziffer.KontoIdsValues.ContainsKey(y.KontoId))
                            {
                                x.IstGemeldetZM = true;
                            }
                        }
                        // A flag already set elsewhere also leads to inclusion here.
                        if (x.IstGemeldetZM && !_uStVASecondBuchungen.Contains(x))
                            _uStVASecondBuchungen.Add(x);
                    }
                }
            }

            foreach (var x in _uStVASecondBuchungen)
            {
                _uStVaSecondMeldungBuchungen.Add(new UStVASecondMeldungBuchung
                {
                    Meldung = _meldung,
                    UStVABuchungId = x.Id
                });
            }
        }
    }
}

/*
 * Collects the bookings of one OSS report and indexes them two ways for export: by sales type,
 * destination country, tax rate and branch, and by sales type, branch, country and tax rate. The
 * outer class owns the booking list and the list of report-booking links. The nested OssExportLand
 * and OssExportNiederlassung each keep a back reference and rebuild their dictionaries from
 * OssBuchungen in Prepare. When a report quarter is set, bookings dated outside it are kept apart
 * as corrections. The indexes are not updated on their own, so any change to the bookings must be
 * followed by Prepare.
 */
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Vallalia.Data.Rechnungswesen.Models.Oss
{
    /// <summary>
    /// Holds one report, its bookings and the two derived views. The views expose read-only
    /// wrappers over dictionaries that Prepare clears and refills in place, so references taken
    /// earlier see the new content.
    /// </summary>
    [Serializable]
    public sealed class OssMeldungExport
    {
        #region Fields
        /// <summary>
        /// Bookings only grow, through SetOssbuchungen; OssBuchungen wraps this same list.
        /// </summary>
        private readonly List<IOssBuchung> _ossbuchungen;
        /// <summary>
        /// Links between the report and single bookings, either loaded by the first constructor or
        /// created by SetOssbuchungen when setMeldung is true.
        /// </summary>
        private readonly List<Vallalia.Rechnungswesen.OssMeldungBuchungen> _ossMeldungen;
        /// <summary>
        /// Report quarter. It is null with the first constructor, which puts every booking in the
        /// main country groups and none in the branch view's booking groups.
        /// </summary>
        private readonly OssQuartal _fuerQuartal;
        /// <summary>
        /// Years searched, in list order, when a booking's quarter is not found in the report
        /// quarter's own year.
        /// </summary>
        private readonly List<OssJahr> _alleOssJahre;
        #endregion

        #region c'tors
        /// <summary>
        /// Creates empty collections and both views before the public constructors fill in data.
        /// The views only keep the back reference here and first read the bookings in Prepare.
        /// </summary>
        private OssMeldungExport()
        {
            _ossbuchungen = new List<IOssBuchung>();
            OssBuchungen = new ReadOnlyCollection<IOssBuchung>(_ossbuchungen);
            _ossMeldungen = new List<Vallalia.Rechnungswesen.OssMeldungBuchungen>();
            ExportNachLand = new OssExportLand(this);
            ExportNachNiederlassung = new OssExportNiederlassung(this);
            _alleOssJahre = new List<OssJahr>();
        }

        /// <summary>
        /// Wraps a report with its stored booking links; a null link list yields an empty one,
        /// making IsNullMeldung true. No bookings are added, so both views start empty apart from
        /// the branch view's placeholder sales types.
        /// </summary>
        public OssMeldungExport(Vallalia.Rechnungswesen.OssMeldung meldungBase, IEnumerable<Vallalia.Rechnungswesen.OssMeldungBuchungen> ossMeldungBuchungenBase)
            : this()
        {
            OssMeldungBase            = meldungBase ?? throw new ArgumentNullException(nameof(meldungBase));
            _ossMeldungen.AddRange(ossMeldungBuchungenBase ?? new List<Vallalia.Rechnungswesen.OssMeldungBuchungen>());
            OssMeldungBuchungenBase   = new ReadOnlyCollection<Vallalia.Rechnungswesen.OssMeldungBuchungen>(_ossMeldungen);
            Prepare();
        }

        /// <summary>
        /// Builds a report from bookings for a given quarter. The quarter and years are stored
        /// before SetOssbuchungen and Prepare run, because Prepare's split into current and
        /// correction bookings reads them. The call passes prepare as false so that indexing runs
        /// only once, at the end.
        /// </summary>
        public OssMeldungExport(Vallalia.Rechnungswesen.OssMeldung meldungBase, IEnumerable<IOssBuchung> ossBuchungen, OssQuartal fuerQuartal, List<OssJahr> alleOssJahre, bool setMeldung)
            : this()
        {
            if (ossBuchungen is null)
            {
                throw new ArgumentNullException(nameof(ossBuchungen));
            }

            OssMeldungBuchungenBase = new ReadOnlyCollection<Vallalia.Rechnungswesen.OssMeldungBuchungen>(_ossMeldungen);
            OssMeldungBase          = meldungBase ?? throw new ArgumentNullException(nameof(meldungBase));
            _fuerQuartal            = fuerQuartal;
            _alleOssJahre           = alleOssJahre;
            SetOssbuchungen(ossBuchungen, false, setMeldung);
            Prepare();
        }
        #endregion

        #region Properties
        public ReadOnlyCollection<Vallalia.Rechnungswesen.OssMeldungBuchungen> OssMeldungBuchungenBase { get; }
        public Vallalia.Rechnungswesen.OssMeldung OssMeldungBase { get; }
        public string ExportProtokollPfad { get; set; }
        public ReadOnlyCollection<IOssBuchung> OssBuchungen { get; }
        public OssExportLand ExportNachLand { get; }
        public OssExportNiederlassung ExportNachNiederlassung { get; }

        public OssQuartal FuerQuartal
        {
            get { return _fuerQuartal; }
        }

        /// <summary>
        /// True when no report-booking links exist. With the second constructor and setMeldung
        /// false the link list stays empty, so this is true even when OssBuchungen has entries.
        /// </summary>
        public bool IsNullMeldung
        {
            get { return OssMeldungBuchungenBase.Count == 0; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the BasisSondermeldungOSS of each OssPgBuchung in booking order. Other booking
        /// types are skipped, so the result can be shorter than OssBuchungen or empty.
        /// </summary>
        public List<BuchungSondermeldungOSS> GetBuchungSondermeldungOSS()
        {
            List<BuchungSondermeldungOSS> ret = new List<BuchungSondermeldungOSS>();

            foreach (var osb in OssBuchungen)
            {
                if (osb is OssPgBuchung pgb)
                {
                    ret.Add(pgb.BasisSondermeldungOSS);
                }
            }

            return ret;
        }

        /// <summary>
        /// True if any booking has a non-empty NiederlWarenl text together with a NiederWarenlObjId
        /// of 0; an empty text with id 0 does not count.
        /// </summary>
        public bool CheckHasNiederlassungsError()
        {
            return OssBuchungen.Any(x => !String.IsNullOrEmpty(x.NiederlWarenl) && x.NiederWarenlObjId == 0);
        }

        /// <summary>
        /// Appends bookings and, with setMeldung, marks each as reported and adds one link to this
        /// report per booking. A PG booking links by BuchungOssId and also marks its base record.
        /// An Access booking links by BuchungIdOssAccess. Any other type adds a link with neither
        /// an id nor the report set. Passing the same bookings twice adds them twice. Pass prepare
        /// as true unless a Prepare call follows anyway.
        /// </summary>
        public void SetOssbuchungen(IEnumerable<IOssBuchung> ossBuchungen, bool prepare, bool setMeldung)
        {
            _ossbuchungen.AddRange(ossBuchungen);

            if (setMeldung)
            {
                foreach (var osb in ossBuchungen)
                {
                    osb.IstGemeldet = true;
                    var meldungBuchung = new Vallalia.Rechnungswesen.OssMeldungBuchungen();

                    if (osb is OssPgBuchung pgb)
                    {
                        pgb.BasisSondermeldungOSS.IstGemeldet = true;
                        meldungBuchung = new Vallalia.Rechnungswesen.OssMeldungBuchungen
                        {
                            BuchungOssId = pgb.Id,
                            Meldung      = OssMeldungBase,
                        };
                    }
                    else if (osb is OssAccessBuchung ossa)
                    {
                        meldungBuchung = new Vallalia.Rechnungswesen.OssMeldungBuchungen
                        {
                            BuchungIdOssAccess = ossa.Id,
                            Meldung            = OssMeldungBase,
                        };
                    }

                    _ossMeldungen.Add(meldungBuchung);
                }
            }

            if (prepare)
            {
                Prepare();
            }
        }

        /// <summary>
        /// Year and quarter come from the report record, with 0 when it is null.
        /// </summary>
        public int Jahr
        {
            get { return OssMeldungBase?.Jahr ?? 0; }
        }

        public int Quartal
        {
            get { return OssMeldungBase?.Quartal ?? 0; }
        }


        /// <summary>
        /// Rebuilds both views from the current bookings; the views share no state, so their order
        /// does not matter.
        /// </summary>
        public void Prepare()
        {
            ExportNachLand.Prepare();
            ExportNachNiederlassung.Prepare();
        }
        #endregion

        #region Classes
        /// <summary>
        /// Index of the bookings by sales type, then destination country, tax rate and branch. Each
        /// level's dictionary lists the keys of the next, so an export can walk Umsatzarten, then
        /// Steuersaetze and Niederlassungen, and finally Buchungen or Korrekturen.
        /// </summary>
        public class OssExportLand
        {
            /// <summary>
            /// Sales type to the countries seen with it.
            /// </summary>
            private readonly Dictionary<SondermeldungOSSUmsatzArten, HashSet<Land>>                                                                       _umsatzartenDict;
            private readonly Dictionary<(SondermeldungOSSUmsatzArten, Land), HashSet<decimal>>                                                            _steuersaetzeDict;
            private readonly Dictionary<(SondermeldungOSSUmsatzArten, Land, decimal), HashSet<OssNiederlWarenl>>                                          _niederlassungenDict;
            /// <summary>
            /// Bookings dated inside the report quarter, or all bookings when no quarter is set. A
            /// key is created for every booking before the date check, so a group whose bookings
            /// all fall outside the quarter has an empty list here.
            /// </summary>
            private readonly Dictionary<(SondermeldungOSSUmsatzArten, Land, decimal, OssNiederlWarenl), List<IOssBuchung>>                                 _buchungenDict;
            /// <summary>
            /// Bookings dated outside the report quarter, under the same four-part key as
            /// Buchungen; filled only when a quarter is set.
            /// </summary>
            private readonly Dictionary<(SondermeldungOSSUmsatzArten, Land, decimal, OssNiederlWarenl), List<IOssBuchung>> _korrekturenDict;

            internal OssExportLand(OssMeldungExport ossMeldungExport)
            {
                OssMeldungExport    = ossMeldungExport ?? throw new ArgumentNullException(nameof(ossMeldungExport));
                _umsatzartenDict    = new Dictionary<SondermeldungOSSUmsatzArten, HashSet<Land>>();
                Umsatzarten         = new ReadOnlyDictionary<SondermeldungOSSUmsatzArten, HashSet<Land>>(_umsatzartenDict);
                _steuersaetzeDict   = new Dictionary<(SondermeldungOSSUmsatzArten, Land), HashSet<decimal>>();
                Steuersaetze        = new ReadOnlyDictionary<(SondermeldungOSSUmsatzArten, Land), HashSet<decimal>>(_steuersaetzeDict);
                _niederlassungenDict = new Dictionary<(SondermeldungOSSUmsatzArten, Land, decimal), HashSet<OssNiederlWarenl>>();
                Niederlassungen     = new ReadOnlyDictionary<(SondermeldungOSSUmsatzArten, Land, decimal), HashSet<OssNiederlWarenl>>(_niederlassungenDict);
                _buchungenDict      = new Dictionary<(SondermeldungOSSUmsatzArten, Land, decimal, OssNiederlWarenl), List<IOssBuchung>>();
                Buchungen           = new ReadOnlyDictionary<(SondermeldungOSSUmsatzArten, Land, decimal, OssNiederlWarenl), List<IOssBuchung>>(_buchungenDict);
                _korrekturenDict    = new Dictionary<(SondermeldungOSSUmsatzArten, Land, decimal, OssNiederlWarenl), List<IOssBuchung>>();
                Korrekturen         = new ReadOnlyDictionary<(SondermeldungOSSUmsatzArten, Land, decimal, OssNiederlWarenl), List<IOssBuchung>>(_korrekturenDict);
            }

            /// <summary>
            /// Read-only wrappers over the private dictionaries. Their sets and lists are the live
            /// instances, so callers can still change those.
            /// </summary>
            public ReadOnlyDictionary<SondermeldungOSSUmsatzArten, HashSet<Land>> Umsatzarten { get; }
            public ReadOnlyDictionary<(SondermeldungOSSUmsatzArten, Land), HashSet<decimal>> Steuersaetze { get; }
            public ReadOnlyDictionary<(SondermeldungOSSUmsatzArten, Land, decimal), HashSet<OssNiederlWarenl>> Niederlassungen { get; }
            public ReadOnlyDictionary<(SondermeldungOSSUmsatzArten, Land, decimal, OssNiederlWarenl), List<IOssBuchung>> Buchungen { get; }
            public ReadOnlyDictionary<(SondermeldungOSSUmsatzArten, Land, decimal, OssNiederlWarenl), List<IOssBuchung>> Korrekturen { get; }
            private OssMeldungExport OssMeldungExport { get; }

            /// <summary>
            /// Clears and refills all five dictionaries in one pass over OssBuchungen. The first
            /// three levels record every booking, in or out of the quarter, so a country or tax
            /// rate may appear only because of corrections. Example: take one booking inside the
            /// quarter and one dated before Beginn, with the same type, country, rate and branch.
            /// Their shared key then lists one booking in Buchungen and one in Korrekturen.
            /// </summary>
            internal void Prepare()
            {
                _umsatzartenDict .Clear();
                _steuersaetzeDict.Clear();
                _niederlassungenDict.Clear();
                _buchungenDict.Clear();
                _korrekturenDict.Clear();

                foreach (var osb in OssMeldungExport.OssBuchungen)
                {
                    // Each level adds its own key to the parent's set, so the sets never hold
                    // duplicates while the lists keep every booking.
                    if (!_umsatzartenDict.TryGetValue(osb.Umsatzart, out var set1))
                    {
                        _umsatzartenDict.Add(osb.Umsatzart, set1 = new HashSet<Land>());
                    }

                    set1.Add(osb.LandBestimmung);

                    if (!_steuersaetzeDict.TryGetValue((osb.Umsatzart, osb.LandBestimmung), out var set2))
                    {
                        _steuersaetzeDict.Add((osb.Umsatzart, osb.LandBestimmung), set2 = new HashSet<decimal>());
                    }

                    set2.Add(osb.Steuersatz);

                    if (!_niederlassungenDict.TryGetValue((osb.Umsatzart, osb.LandBestimmung, osb.Steuersatz), out var set3))
                    {
                        _niederlassungenDict.Add((osb.Umsatzart, osb.LandBestimmung, osb.Steuersatz), set3 = new HashSet<OssNiederlWarenl>());
                    }

                    set3.Add(osb.NiederWarenlObj);

                    if (!_buchungenDict.TryGetValue((osb.Umsatzart, osb.LandBestimmung, osb.Steuersatz, osb.NiederWarenlObj), out var lst))
                    {
                        _buchungenDict.Add((osb.Umsatzart, osb.LandBestimmung, osb.Steuersatz, osb.NiederWarenlObj), lst = new List<IOssBuchung>());
                    }

                    // Both quarter bounds are inclusive: a booking dated exactly on Beginn or Ende
                    // counts as current.
                    if (OssMeldungExport._fuerQuartal is not null)
                    {
                        if ((OssMeldungExport._fuerQuartal.Beginn <= osb.Datum) && (osb.Datum <= OssMeldungExport._fuerQuartal.Ende))
                        {
                            lst.Add(osb);
                        }
                        else
                        {
                            if (!_korrekturenDict.TryGetValue((osb.Umsatzart, osb.LandBestimmung, osb.Steuersatz, osb.NiederWarenlObj), out var kl))
                            {
                                _korrekturenDict.Add((osb.Umsatzart, osb.LandBestimmung, osb.Steuersatz, osb.NiederWarenlObj), kl = new List<IOssBuchung>());
                            }

                            kl.Add(osb);
                        }
                    }
                    else
                    {
                        lst.Add(osb);
                    }
                }
            }
        }

        /// <summary>
        /// Index with branch before country, holding only bookings inside the report quarter.
        /// Bookings outside it are grouped separately by the quarter they belong to, then by
        /// country and tax rate, ignoring sales type and branch.
        /// </summary>
        public class OssExportNiederlassung
        {
            /// <summary>
            /// Sorted, so sales types enumerate in enum value order.
            /// </summary>
            private readonly SortedDictionary<SondermeldungOSSUmsatzArten, HashSet<OssNiederlWarenl>>                                                                  _umsatzartenDict;
            private readonly Dictionary<(SondermeldungOSSUmsatzArten, OssNiederlWarenl), HashSet<Land>>                                                  _landDict;
            private readonly Dictionary<(SondermeldungOSSUmsatzArten, OssNiederlWarenl, Land), HashSet<decimal>>                                         _steuersaetzeDict;
            private readonly Dictionary<(SondermeldungOSSUmsatzArten, OssNiederlWarenl, Land, decimal), List<IOssBuchung>>                               _buchungenDict;
            /// <summary>
            /// Correction quarters in the sort order the default comparer gets from OssQuartal,
            /// each mapped to the countries of its corrections.
            /// </summary>
            private readonly SortedDictionary<OssQuartal, HashSet<Land>>                                                      _korrekturenQuartale;
            private readonly Dictionary<(OssQuartal, Land), HashSet<decimal>>   _korrSteuersaetzeDict;
            /// <summary>
            /// Correction bookings by quarter, country and tax rate.
            /// </summary>
            private readonly Dictionary<(OssQuartal, Land, decimal), List<IOssBuchung>> _korrSteuersaetzeBuchungenDict;

            internal OssExportNiederlassung(OssMeldungExport ossMeldungExport)
            {
                OssMeldungExport         = ossMeldungExport ?? throw new ArgumentNullException(nameof(ossMeldungExport));
                _umsatzartenDict         = new SortedDictionary<SondermeldungOSSUmsatzArten, HashSet<OssNiederlWarenl>>();
                Umsatzarten              = new ReadOnlyDictionary<SondermeldungOSSUmsatzArten, HashSet<OssNiederlWarenl>>(_umsatzartenDict);
                _landDict                = new Dictionary<(SondermeldungOSSUmsatzArten, OssNiederlWarenl), HashSet<Land>>();
                Laender                  = new ReadOnlyDictionary<(SondermeldungOSSUmsatzArten, OssNiederlWarenl), HashSet<Land>>(_landDict);
                _steuersaetzeDict        = new Dictionary<(SondermeldungOSSUmsatzArten, OssNiederlWarenl, Land), HashSet<decimal>>();
                Steuersaetze             = new ReadOnlyDictionary<(SondermeldungOSSUmsatzArten, OssNiederlWarenl, Land), HashSet<decimal>>(_steuersaetzeDict);
                _buchungenDict           = new Dictionary<(SondermeldungOSSUmsatzArten, OssNiederlWarenl, Land, decimal), List<IOssBuchung>>();
                Buchungen                = new ReadOnlyDictionary<(SondermeldungOSSUmsatzArten, OssNiederlWarenl, Land, decimal), List<IOssBuchung>>(_buchungenDict);
                _korrekturenQuartale     = new SortedDictionary<OssQuartal, HashSet<Land>>();
                KorrQuartale             = new ReadOnlyDictionary<OssQuartal, HashSet<Land>>(_korrekturenQuartale);
                _korrSteuersaetzeDict    = new Dictionary<(OssQuartal, Land), HashSet<decimal>>();
                KorrSteuersaetze         = new ReadOnlyDictionary<(OssQuartal, Land), HashSet<decimal>>(_korrSteuersaetzeDict);
                _korrSteuersaetzeBuchungenDict = new Dictionary<(OssQuartal, Land, decimal), List<IOssBuchung>>();
                KorrBuchungen            = new ReadOnlyDictionary<(OssQuartal, Land, decimal), List<IOssBuchung>>(_korrSteuersaetzeBuchungenDict);
            }

            public ReadOnlyDictionary<SondermeldungOSSUmsatzArten, HashSet<OssNiederlWarenl>> Umsatzarten { get; }
            public ReadOnlyDictionary<(SondermeldungOSSUmsatzArten, OssNiederlWarenl), HashSet<Land>> Laender { get; }
            public ReadOnlyDictionary<(SondermeldungOSSUmsatzArten, OssNiederlWarenl, Land), HashSet<decimal>> Steuersaetze { get; }
            public ReadOnlyDictionary<(SondermeldungOSSUmsatzArten, OssNiederlWarenl, Land, decimal), List<IOssBuchung>> Buchungen { get; }
            public ReadOnlyDictionary<OssQuartal, HashSet<Land>> KorrQuartale { get; }
            public ReadOnlyDictionary<(OssQuartal, Land), HashSet<decimal>> KorrSteuersaetze { get; }
            public ReadOnlyDictionary<(OssQuartal, Land, decimal), List<IOssBuchung>> KorrBuchungen { get; }
            private OssMeldungExport OssMeldungExport { get; }

            /// <summary>
            /// Clears all seven dictionaries, sorts each booking into the current or correction
            /// groups, then adds placeholder sales types. Without a report quarter both branches of
            /// the date test skip every booking, so only the placeholders remain.
            /// </summary>
            internal void Prepare()
            {
                _umsatzartenDict        .Clear();
                _landDict               .Clear();
                _steuersaetzeDict       .Clear();
                _buchungenDict          .Clear();
                _korrekturenQuartale    .Clear();
                _korrSteuersaetzeDict   .Clear();
                _korrSteuersaetzeBuchungenDict.Clear();

                foreach (var osb in OssMeldungExport.OssBuchungen)
                {
                    // Uses the same inclusive bounds as the country view, so a booking is current
                    // in one view exactly when it is current in the other.
                    if ((OssMeldungExport._fuerQuartal is not null) && (OssMeldungExport._fuerQuartal.Beginn <= osb.Datum) && (osb.Datum <= OssMeldungExport._fuerQuartal.Ende))
                    {
                        if (!_umsatzartenDict.TryGetValue(osb.Umsatzart, out var set1))
                        {
                            _umsatzartenDict.Add(osb.Umsatzart, set1 = new HashSet<OssNiederlWarenl>());
                        }

                        set1.Add(osb.NiederWarenlObj);

                        if (!_landDict.TryGetValue((osb.Umsatzart, osb.NiederWarenlObj), out var set2))
                        {
                            _landDict.Add((osb.Umsatzart, osb.NiederWarenlObj), set2 = new HashSet<Land>());
                        }

                        set2.Add(osb.LandBestimmung);

                        if (!_steuersaetzeDict.TryGetValue((osb.Umsatzart, osb.NiederWarenlObj, osb.LandBestimmung), out var set3))
                        {
                            _steuersaetzeDict.Add((osb.Umsatzart, osb.NiederWarenlObj, osb.LandBestimmung), set3 = new HashSet<decimal>());
                        }

                        set3.Add(osb.Steuersatz);

                        if (!_buchungenDict.TryGetValue((osb.Umsatzart, osb.NiederWarenlObj, osb.LandBestimmung, osb.Steuersatz), out var lst))
                        {
                            _buchungenDict.Add((osb.Umsatzart, osb.NiederWarenlObj, osb.LandBestimmung, osb.Steuersatz), lst = new List<IOssBuchung>());
                        }

                        lst.Add(osb);
                    }
                    else
                    {
                        if(OssMeldungExport._fuerQuartal is not null)
                        {
                            // The quarter is looked up first in the report quarter's year, then in
                            // each entry of the years list in order, stopping at the first match.
                            var q = OssMeldungExport._fuerQuartal.Jahr.FindQuartal(osb.Datum);

                            if(q is null)
                            {
                                foreach(var jahr in OssMeldungExport._alleOssJahre)
                                {
                                    q = jahr.FindQuartal(osb.Datum);

                                    if(q is not null)
                                    {
                                        break;
                                    }
                                }
                            }

                            if (!_korrekturenQuartale.TryGetValue(q, out var set1))
                            {
                                _korrekturenQuartale.Add(q, set1 = new HashSet<Land>());
                            }

                            set1.Add(osb.LandBestimmung);

                            if (!_korrSteuersaetzeDict.TryGetValue((q, osb.LandBestimmung), out var set2))
                            {
                                _korrSteuersaetzeDict.Add((q, osb.LandBestimmung), set2 = new HashSet<decimal>());
                            }

                            set2.Add(osb.Steuersatz);

                            if (!_korrSteuersaetzeBuchungenDict.TryGetValue((q, osb.LandBestimmung, osb.Steuersatz), out var lst))
                            {
                                _korrSteuersaetzeBuchungenDict.Add((q, osb.LandBestimmung, osb.Steuersatz), lst = new List<IOssBuchung>());
                            }

                            lst.Add(osb);

                        }
                    }
                }

                // Every sales type other than Unknown gets an entry, even without bookings, so
                // the per-branch view always lists all sales types. The placeholder set holds one
                // null branch, so readers must allow for a null OssNiederlWarenl.
                foreach (SondermeldungOSSUmsatzArten ua in Enum.GetValues(typeof(SondermeldungOSSUmsatzArten)))
                {
                    // Runs after the booking loop, so it only fills in sales types that no current
                    // booking produced and never replaces a real entry.
                    if (ua != SondermeldungOSSUmsatzArten.Unknown && !_umsatzartenDict.ContainsKey(ua))
                    {
                        _umsatzartenDict.Add(ua, new HashSet<OssNiederlWarenl> { null });
                    }
                }
            }
        }
        #endregion
    }
}

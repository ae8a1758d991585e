using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Vallalia.BusinessObjects;
using Vallalia.Interfaces;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Mit der Klasse ExternBuchungArgs wird ein Objekt erzeugt, um ein Parameter-Objekt für die externe Buchung aufzubauen.
    /// </summary>
    [SuppressMessage("ReSharper", "ArrangeThisQualifier"), Serializable]
    public class ExternBuchungArgs
    {
        ///<summary>Optionen für das Löschen von Steuerabgrenzungs-Buchungen</summary>
        public enum SteuerabgrenzungHandling : byte
        {
            #pragma warning disable 1591
            Unknown,
            Create,
            NotCreate
        }

        #pragma warning restore 1591

        #region Fields

        private readonly List<OposArgs> _opose;

        private BuchungBilanzTypen _typ;

        private BuchungswertKennzeichen _typBetrag;

        private decimal _betrag;

        private SollHabenKennzeichen _sollHaben;

        private long _kontoId;
        private Konto _konto;

        private long _gKontoId;
        private Konto _gKonto;

        private DateTime _belegdatum;

        private DateTime _faelligkeitsdatum;
        private string _belegNr;
        private string _text;

        private readonly List<ExternBuchungArgs> _teilbuchungen;
        private readonly ReadOnlyCollection<ExternBuchungArgs> _teilbuchungenAsReadOnly;
        private ExternBuchungArgs _teilbuchungenHauptbuchung;

        #endregion

        #region Constructors

        /// <summary>
        /// Gibt eine Instanz der Klasse ExternBuchungArgs zurück.
        /// </summary>
        public ExternBuchungArgs()
        {
            Enhanced = new EnhancedArgs(this);
            Skonto = new SkontoArgs();
            EnhancedOpos = new EnhancedOposArgs();
            _opose = new List<OposArgs>();
            Anhaenge = new List<AnhangArgs>();
            _teilbuchungen = new List<ExternBuchungArgs>();
            _teilbuchungenAsReadOnly = new ReadOnlyCollection<ExternBuchungArgs>(_teilbuchungen);
            TemporaryGuid = Guid.NewGuid();
        }

        private ExternBuchungArgs(ExternBuchungArgs hauptbuchung)
            : this()
        {
            // A split posting always knows its main posting; the null guard keeps IsTeilbuchung
            // reliable, because it is derived solely from this reference being set.
            _teilbuchungenHauptbuchung = hauptbuchung ?? throw new ArgumentNullException(nameof(hauptbuchung));
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether this instance is teilbuchung.
        /// </summary>
        /// <value><c>true</c> if this instance is teilbuchung; otherwise, <c>false</c>.</value>
        public bool IsTeilbuchung => _teilbuchungenHauptbuchung != null;

        /// <summary>
        /// Gets the hauptbuchung.
        /// </summary>
        /// <value>The hauptbuchung.</value>
        public ExternBuchungArgs Hauptbuchung => _teilbuchungenHauptbuchung;

        /// <summary>
        /// Gibt eine temporären Guid der Instanz zurück.
        /// </summary>
        public Guid TemporaryGuid { get; }

        /// <summary>
        /// Gibt den Typ der externen Buchung zurück.
        /// Bei einer Teilbuchung wird der Typ der Hauptbuchung verwendet.
        /// </summary>
        public BuchungBilanzTypen Typ
        {
            // Split postings share type, account, voucher date and amount kind with their main
            // posting, so the getter reads through to it and the local field stays unused. The
            // read is recursive, but a split posting cannot own split postings of its own, so the
            // chain is only ever one level deep.
            get => IsTeilbuchung ? _teilbuchungenHauptbuchung.Typ : _typ;

            set
            {
                // Setting a shared value on a split posting would be silently ignored by the
                // getter, so the setter throws InvalidOperationException instead.
                CheckThrowExceptionTeilbuchung(nameof(Typ));
                _typ = value;
            }
        }

        /// <summary>
        /// Gibt das Buchungswert-Kennzeichen der externen Buchung zurück.
        /// Bei einer Teilbuchung wird das Kennzeichen der Hauptbuchung verwendet.
        /// </summary>
        public BuchungswertKennzeichen TypBetrag
        {
            get => IsTeilbuchung ? _teilbuchungenHauptbuchung.TypBetrag : _typBetrag;

            set
            {
                CheckThrowExceptionTeilbuchung(nameof(TypBetrag));
                _typBetrag = value;
            }
        }

        /// <summary>
        /// Gibt den Betrag der externen Buchung in der Basiswährung der Datenbasis zurück.
        /// </summary>
        public decimal Betrag
        {
            get => _betrag;

            set => _betrag = value;
        }

        /// <summary>
        /// Gibt das Soll-Haben-Kennzeichen der externen Buchung zurück.
        /// Der Wert ist eine Aufzählung von  <see cref="SollHabenKennzeichen"/>.
        /// </summary>
        public SollHabenKennzeichen SollHaben
        {
            get => _sollHaben;

            set => _sollHaben = value;
        }

        /// <summary>
        /// Gibt die ID des Kontos der externen Buchung zurück.
        /// </summary>
        public long KontoId
        {
            get => IsTeilbuchung ? _teilbuchungenHauptbuchung.KontoId : _kontoId;

            set
            {
                CheckThrowExceptionTeilbuchung(nameof(KontoId));
                _kontoId = value;
                // The cached account object is dropped once the ID no longer matches it, so Konto
                // and KontoId cannot point to different accounts. Setting the same ID again keeps
                // the object.
                if (_konto != null && _konto.Id != value)
                    _konto = null;
            }
        }

        /// <summary>
        /// Gibt das Konto der externen Buchung zurück.
        /// </summary>
        public Konto Konto
        {
            get => IsTeilbuchung ? _teilbuchungenHauptbuchung.Konto : _konto;

            set
            {
                CheckThrowExceptionTeilbuchung(nameof(Konto));
                _konto = value;
                // A null account resets the ID to 0, which leaves both values in the "no account"
                // state together.
                _kontoId = value?.Id ?? 0;
            }
        }

        /// <summary>
        /// Gibt die ID des Gegenkontos der externen Buchung zurück.
        /// </summary>
        public long GKontoId
        {
            // Unlike the main account, the contra account is kept per split posting, so it is
            // neither forwarded to the main posting nor blocked for split postings.
            get => _gKontoId;

            set
            {
                _gKontoId = value;
                if (_gKonto != null && _gKonto.Id != value)
                    _gKonto = null;
            }
        }

        /// <summary>
        /// Gibt das Gegenkonto der externen Buchung zurück.
        /// </summary>
        public Konto GKonto
        {
            get => _gKonto;

            set
            {
                _gKonto = value;
                _gKontoId = value?.Id ?? 0;
            }
        }

        /// <summary>
        /// Gibt das Belegdatum der externen Buchung zurück.
        /// </summary>
        public DateTime Belegdatum
        {
            get => IsTeilbuchung ? _teilbuchungenHauptbuchung.Belegdatum : _belegdatum;

            set
            {
                CheckThrowExceptionTeilbuchung(nameof(Belegdatum));
                _belegdatum = value;
            }
        }

        /// <summary>
        /// Gibt das Fälligkeitsdatum der externen Buchung zurück.
        /// </summary>
        public DateTime Faelligkeitsdatum
        {
            get => _faelligkeitsdatum;

            set => _faelligkeitsdatum = value;
        }

        /// <summary>
        /// Gibt die Belegnummer der externen Buchung zurück.
        /// </summary>
        public string BelegNr
        {
            get => _belegNr;

            set => _belegNr = value;
        }

        /// <summary>
        /// Gibt den Text der externen Buchung zurück.
        /// </summary>
        public string Text
        {
            get => _text;

            set => _text = value;
        }

        /// <summary>
        /// Gibt die Dauerbuchung ID der externen Buchung zurück.
        /// </summary>
        public long DauerbuchungId { get; set; }

        /// <summary>
        /// Gibt die Id einer anzupassenden/zu löschenden vollständigen Abgrenzungsbuchung der externen Buchung zurück.
        /// </summary>
        public long RechnungsabgrenzungId { get; set; }

        /// <summary>
        /// Gibt die Id des Textbausteins für die externe Buchung zurück.
        /// </summary>
        public long TextbausteinId { get; set; }

        /// <summary>
        /// Erweiterte Argumnte der externen Buchung zurück (optional).
        /// </summary>
        public EnhancedArgs Enhanced { get; }

        /// <summary>
        /// Optionale Skonto Argumente der externen Buchung zurück
        /// </summary>
        public SkontoArgs Skonto { get; }

        /// <summary>
        /// Optionale erweiterte OPOSArgumente der externen Buchung zurück
        /// </summary>
        public EnhancedOposArgs EnhancedOpos { get; }


        /// <summary>
        /// Gets the opos-args.
        /// </summary>
        public List<OposArgs> Opose => _opose;

        /// <summary>
        /// Gibt die optionalen Anhang-Argumente der externen Buchung zurück
        /// </summary>
        public List<AnhangArgs> Anhaenge { get; }

        /// <summary>
        /// Gets the collection of split-bookings.
        /// </summary>
        public ReadOnlyCollection<ExternBuchungArgs> Teilbuchungen => _teilbuchungenAsReadOnly;

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new splitt-booking for this booking.
        /// </summary>
        /// <returns>ExternBuchungArgs.</returns>
        public ExternBuchungArgs CreateTeilbuchung()
        {
            // Only a main posting may create split postings. Calling this on a split posting
            // throws, which keeps the hierarchy at exactly two levels.
            CheckThrowExceptionTeilbuchung(nameof(CreateTeilbuchung));
            var teilbuchung = new ExternBuchungArgs(this);
            // The child is added to the private list, and callers only see it through the
            // read-only wrapper. This method and RemoveTeilbuchung are therefore the only ways to
            // change the set of split postings.
            _teilbuchungen.Add(teilbuchung);
            return teilbuchung;
        }

        /// <summary>
        /// Removes the splitt-booking from the collection of this booking.
        /// </summary>
        /// <param name="teilbuchung"></param>
        /// <returns></returns>
        public bool RemoveTeilbuchung(ExternBuchungArgs teilbuchung)
        {
            if (teilbuchung == null)
                throw new ArgumentNullException(nameof(teilbuchung));
            // The match is by TemporaryGuid rather than by reference. An equal-GUID copy, for
            // example one deserialized from this instance, therefore removes the original child.
            // An object that is not a child of this instance returns false.
            var theChild = _teilbuchungen.Find(x => x.TemporaryGuid == teilbuchung.TemporaryGuid);
            return theChild != null && _teilbuchungen.Remove(theChild);
        }

        /// <summary>
        /// Initialisiert das aktuelle <see cref="ExternBuchungArgs"/>-Objekt anhand einer zu Grunde liegenden Buchung.
        /// </summary>
        /// <param name="buchung">Die Buchung, welche als Ausgangsbasis dient.</param>
        /// <param name="assignSbExport">Gibt an, ob der Wert der Eigenschaft <see cref="EnhancedArgs.KeinSteuerbilanzWert"/> gesetzt werden soll.</param>
        /// <param name="assignTeilbuchungen">Gibt an, ob die Teilbuchungen, falls vorhanden, an die auch Werte übernommen werden sollen.</param>
        /// <exception cref="ArgumentNullException">Wenn <paramref name="buchung"/> <see langword="null"/> ist.</exception>
        public void AssignFrom(IBuchung buchung, bool assignSbExport, bool assignTeilbuchungen)
        {
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));

            // Some source values exist only on BuchungBilanzBase. For other IBuchung
            // implementations those values fall back to null, 0 or false below.
            var bilanzBuchungBase = buchung as BuchungBilanzBase;

            // These values are shared with the main posting and their setters throw on a split
            // posting. They are therefore only assigned when this instance is itself a main
            // posting.
            if (!IsTeilbuchung)
            {
                Belegdatum = buchung.Belegdatum;
                KontoId = buchung.KontoId;
                Typ = buchung.Typ;
                TypBetrag = buchung.BetragTyp;
                Enhanced.Leistungsdatum = buchung.Leistungsdatum;
                Enhanced.Rechnungseingang = buchung.Rechnungseingang;
                if (assignSbExport)
                    Enhanced.KeinSteuerbilanzWert = !buchung.SbExport;
            }

            BelegNr = buchung.Belegnummer;
            Betrag = buchung.Betrag;
            Faelligkeitsdatum = buchung.Faelligdatum;
            GKontoId = buchung.GKontoId;
            SollHaben = buchung.SollHaben;
            Text = buchung.Zusatztext;
            TextbausteinId = bilanzBuchungBase?.TextbausteinId ?? 0;
            Enhanced.BelegNr2 = buchung.Belegnummer2;
            Enhanced.Buchungscode = buchung.Buchungscode;
            Enhanced.BuchungscodeZusatz = bilanzBuchungBase?.BuchungscodeZusatz;
            Enhanced.IDNummerZM = bilanzBuchungBase?.IdNummerBinnenmarkt;
            Enhanced.KeinAnlag = bilanzBuchungBase?.KeinAnlag ?? false;
            Enhanced.KostenstelleId = buchung.KostenstelleId;
            Enhanced.KostentraegerId = buchung.KostentraegerId;
            Enhanced.Menge = bilanzBuchungBase?.Menge ?? 0;
            Enhanced.SteuerschluesselId = buchung.SteuerschluesselId;
            // ZusatzInfo is dereferenced without a null check, so the source posting must provide
            // it.
            Enhanced.IgnoreUStVA = buchung.ZusatzInfo.IgnoreUStVAKorrektur;
            Enhanced.Kz13b = buchung.UStVA13B;

            // AssignOposArgs appends to Opose without clearing it first. Calling AssignFrom twice
            // on the same instance therefore duplicates the open-item entries.
            AssignOposArgs(this, buchung.ZusatzInfo);
            AssignOssArgs(this, buchung.ZusatzInfo.SondermeldungOSS);

            // Split postings are always appended, never replaced. A repeated call with
            // assignTeilbuchungen set adds a second set of split postings.
            if (assignTeilbuchungen &&
                buchung is IHauptBuchung hb)
            {
                foreach (var xtb in hb.Teilbuchungen)
                {
                    // The child is created through CreateTeilbuchung, so only the per-split values
                    // are copied here. Shared values such as account and voucher date come from
                    // this main posting when read.
                    var etb = CreateTeilbuchung();
                    etb.BelegNr = xtb.Belegnummer;
                    etb.Betrag = xtb.Betrag;
                    etb.Faelligkeitsdatum = xtb.Faelligdatum;
                    etb.GKontoId = xtb.GKontoId;
                    etb.SollHaben = xtb.SollHaben;
                    etb.Text = xtb.Zusatztext;
                    etb.TextbausteinId = xtb.TextbausteinId;
                    etb.Enhanced.BelegNr2 = xtb.Belegnummer2;
                    etb.Enhanced.Buchungscode = xtb.Buchungscode;
                    etb.Enhanced.BuchungscodeZusatz = xtb.BuchungscodeZusatz;
                    etb.Enhanced.IDNummerZM = xtb.IdNummerBinnenmarkt;
                    etb.Enhanced.KeinAnlag = xtb.KeinAnlag;
                    etb.Enhanced.KostenstelleId = xtb.KostenstelleId;
                    etb.Enhanced.KostentraegerId = xtb.KostentraegerId;
                    etb.Enhanced.Menge = xtb.Menge;
                    etb.Enhanced.SteuerschluesselId = xtb.SteuerschluesselId;
                    etb.Enhanced.IgnoreUStVA = xtb.ZusatzInfo.IgnoreUStVAKorrektur;
                    etb.Enhanced.Kz13b = xtb.UStVA13B;

                    AssignOposArgs(etb, xtb.ZusatzInfo);
                    // A source without an OSS special report leaves SondermeldungOSS on the target
                    // unchanged rather than clearing it.
                    AssignOssArgs(etb, xtb.ZusatzInfo.SondermeldungOSS);
                }
            }
        }

        private static void AssignOposArgs(ExternBuchungArgs eba, BuchungZusatzinfo source)
        {
            // These assignments go through the nullable properties, so a null from the source
            // marks the value as "not defined" instead of storing a default.
            eba.EnhancedOpos.AbwBankverbindungId = source.AbwBankverbindungId;
            eba.EnhancedOpos.AbwSepaMandatid = source.AbwSepaMandatid;
            eba.EnhancedOpos.IgnoreOpos = source.IgnoreOpos;
            eba.EnhancedOpos.Lastschriftart = source.Lastschriftart;
            eba.EnhancedOpos.Mahnsperre = source.Mahnsperre;
            eba.EnhancedOpos.SkontoMaxBetrag = source.MaxSkontobetrag;
            eba.EnhancedOpos.Skontosatz = source.MaxSkontoInProzent;
            eba.EnhancedOpos.Skontoziel = source.MaxSkontodatum;
            foreach (var ozi in source.OposList)
            {
                var oa = new OposArgs
                         {
                             Belegnummer = ozi.Belegnummer,
                             Skontobetrag = ozi.Skontobetrag,
                             Zahlungsbetrag = ozi.Zahlungsbetrag,
                             Zahlungsplan = ozi.Zahlungsplan,
                             ZahlungsplanId = ozi.ZahlungsplanId,
                             Skontokonto = ozi.Skontokonto,
                             SkontokontoId = ozi.SkontokontoId,
                             SteuerschluesselId = ozi.SteuerschluesselId,
                             UseCustomPayment = ozi.UseCustomPayment,
                         };
                foreach (var ozia in ozi.OposAufteilung)
                {
                    // The split lines of each open item are copied into new argument objects. The
                    // source collection is not shared with the target.
                    oa.OposAufteilung.Add(new OposAufteilungArgs
                                          {
                                              KostenstelleId = ozia.KostenstelleId,
                                              KostentraegerId = ozia.KostentraegerId,
                                              OposZahlungsplan = ozia.OposZahlungsplan,
                                              Skontobetrag = ozia.Skontobetrag,
                                              SkontoKontoId = ozia.SkontoKontoId,
                                              SteuerschluesselId = ozia.SteuerschluesselId,
                                              UstVa13B = ozia.UstVa13B,
                                              Zahlungsbetrag = ozia.Zahlungsbetrag,
                                          });
                }

                eba.Opose.Add(oa);
            }
        }

        private static void AssignOssArgs(ExternBuchungArgs eba, BuchungZusatzInfoSondermeldungOSS source)
        {
            // A null source means no OSS data, and the existing value is left as it is.
            if (source == null)
                return;
            // The constructor rejects an Umsatzart of 0, so a source carrying no sales type throws
            // at this point.
            eba.Enhanced.SondermeldungOSS = new SondermeldungOSSArgs(source.Umsatzart)
                                            {
                                                BestimmungslandId = source.BestimmungslandId,
                                                BestimmungslandSteuersatzEx = source.BestimmungslandSteuersatzEx,
                                                FuerLand = source.FuerLand,
                                                NiederWarenlObjId = source.NiederWarenlObjId,
                                                UrsprungslandId = source.UrsprungslandId,
                                                UrsprungslandSteuersatzEx = source.UrsprungslandSteuersatzEx,
                                            };
        }


        #endregion

        #region Private Methods

        private void CheckThrowExceptionTeilbuchung(string name)
        {
            // Main postings pass the check unchanged. Only split postings reach the throw below.
            if (!IsTeilbuchung)
                return;
            throw new InvalidOperationException(name + " darf bei Teilbuchung nicht gesetzt/aufgerufen werden.");
        }

        #endregion

        #region EnhancedArgs
        /// <summary>
        /// Stellt die Klasse EnhancedArgs dar.
        /// </summary>
        [Serializable]
        public class EnhancedArgs
        {
            private Buchungscodes _buchungscode;
            private string _buchungscodeZusatz;
            private long _steuerschluesselId;
            private Steuerschluessel _steuerschluessel;
            private long _interimskontoId;
            private Sachkonto _interimskonto;
            private long _kostenstelleId;
            private Kostenstelle _kostenstelle;
            private long _kostentraegerId;
            private Kostenstelle _kostentraeger;
            private decimal _menge;
            private string _belegNr2;
            private string _idNummerZm;
            private short _kz13b;
            private string _kommentar;
            private ExternBuchungArgs _hauptbuchungSplitt;

            private DateTime _leistungsdatum;
            private DateTime _rechnungseingang;

            private SteuerabgrenzungHandling _createSteuerabgrenzungen;

            /// <summary>
            /// The boolean options are packed as bits into one byte. Each bit must stay a distinct
            /// power of two, because the setters clear a flag with &amp; ~flag.
            /// </summary>
            [Flags]
            private enum EnhancedBooleanProperties : byte
            {
                #pragma warning disable 1591
                None = 0,
                KeinSteuerbilanzWert = 0x01,
                KeinAnlag = 0x02,
                KommentarInfobrief = 0x04,
                IgnoreUStVA = 0x08,
                UStVAMinderung = 0x10
            }

            #pragma warning restore 1591

            private EnhancedBooleanProperties _booleanProperty;

            /// <summary>
            /// The back reference lets the shared-value setters in this class apply the same
            /// split-posting check as the outer class.
            /// </summary>
            private readonly ExternBuchungArgs _buchungArgs;

            internal EnhancedArgs(ExternBuchungArgs buchungArgs)
            {
                _buchungArgs = buchungArgs ?? throw new ArgumentNullException(nameof(buchungArgs));
            }

            /// <summary>
            /// Gibt den BuchungSDL-Buchungscode zurück.
            /// </summary>
            public Buchungscodes Buchungscode
            {
                get => _buchungscode;

                set => _buchungscode = value;
            }

            /// <summary>
            /// Gibt den BuchungSDL-Buchungscode-Zusatz zurück.
            /// </summary>
            public string BuchungscodeZusatz
            {
                get => _buchungscodeZusatz;

                set => _buchungscodeZusatz = value;
            }

            /// <summary>
            /// Gibt die ID des Steuerschlüssels zurück.
            /// </summary>
            public long SteuerschluesselId
            {
                get => _steuerschluesselId;
                set
                {
                    _steuerschluesselId = value;
                    if (_steuerschluessel != null && _steuerschluessel.Id != value)
                        _steuerschluessel = null;
                }
            }

            /// <summary>
            /// Gibt den Steuerschlüssel zurück.
            /// </summary>
            public Steuerschluessel Steuerschluessel
            {
                get => _steuerschluessel;

                set
                {
                    _steuerschluessel = value;
                    _steuerschluesselId = value?.Id ?? 0;
                }
            }

            /// <summary>
            /// Gibt die ID des Interimskonto zurück.
            /// </summary>
            public long InterimskontoId
            {
                get => _interimskontoId;
                set
                {
                    // The interim account may only be set on a main posting. Unlike the outer
                    // shared values, the getter does not read through to the main posting, so on a
                    // split posting it always returns the local default.
                    _buchungArgs.CheckThrowExceptionTeilbuchung(nameof(InterimskontoId));
                    _interimskontoId = value;
                    if (_interimskonto != null && _interimskonto.Id != value)
                        _interimskonto = null;
                }
            }

            /// <summary>
            /// Gibt den Interimskonto zurück.
            /// </summary>
            public Sachkonto Interimskonto
            {
                get => _interimskonto;

                set
                {
                    _buchungArgs.CheckThrowExceptionTeilbuchung(nameof(Interimskonto));
                    _interimskonto = value;
                    _interimskontoId = value?.Id ?? 0;
                }
            }

            /// <summary>
            /// Gibt die ID der Kostenstelle zurück.
            /// </summary>
            public long KostenstelleId
            {
                get => _kostenstelleId;
                set
                {
                    _kostenstelleId = value;
                    if (_kostenstelle != null && _kostenstelle.Id != value)
                        _kostenstelle = null;
                }
            }

            /// <summary>
            /// Gibt den Kostenstelle zurück.
            /// </summary>
            public Kostenstelle Kostenstelle
            {
                get => _kostenstelle;

                set
                {
                    _kostenstelle = value;
                    _kostenstelleId = value?.Id ?? 0;
                }
            }

            /// <summary>
            /// Gibt die ID des Kostenträgers der externen Buchung zurück.
            /// </summary>
            public long KostentraegerId
            {
                get => _kostentraegerId;
                set
                {
                    _kostentraegerId = value;
                    if (_kostentraeger != null && _kostentraeger.Id != value)
                        _kostentraeger = null;
                }
            }

            /// <summary>
            /// Gibt den Kostenträger zurück.
            /// </summary>
            public Kostenstelle Kostentraeger
            {
                get => _kostentraeger;

                set
                {
                    _kostentraeger = value;
                    _kostentraegerId = value?.Id ?? 0;
                }
            }

            /// <summary>
            /// Gibt die Menge der externen Buchung zurück.
            /// </summary>
            public decimal Menge
            {
                get => _menge;

                set => _menge = value;
            }

            /// <summary>
            /// Gibt die 2. Belegnummer der externen Buchung zurück.
            /// </summary>
            public string BelegNr2
            {
                get => _belegNr2;

                set => _belegNr2 = value;
            }

            /// <summary>
            /// Gibt die VAT-Nummer der externen Buchung zurück.
            /// </summary>
            public string IDNummerZM
            {
                get => _idNummerZm;

                set => _idNummerZm = value;
            }

            /// <summary>
            /// Gibt den Kennzeichnung <code>Kz_13b</code> zurück.
            /// </summary>
            public short Kz13b
            {
                get => _kz13b;

                set => _kz13b = value;
            }

            /// <summary>
            /// Gibt die Buchung wird <code>keine Steuerbilanzl-wirksen Buchung</code> dargestellt.
            /// </summary>
            public bool KeinSteuerbilanzWert
            {
                get => (_booleanProperty & EnhancedBooleanProperties.KeinSteuerbilanzWert) != 0;
                set
                {
                    // This setter throws on split postings, while KeinAnlag and IgnoreUStVA can be
                    // set freely per split posting.
                    _buchungArgs.CheckThrowExceptionTeilbuchung(nameof(KeinSteuerbilanzWert));
                    if (value)
                        _booleanProperty |= EnhancedBooleanProperties.KeinSteuerbilanzWert;
                    else
                        _booleanProperty &= ~EnhancedBooleanProperties.KeinSteuerbilanzWert;
                }
            }


            /// <summary>
            /// Gibt die Buchung wird <code>keine Anlagenbuchung</code> dargestellt.
            /// </summary>
            public bool KeinAnlag
            {
                get => (_booleanProperty & EnhancedBooleanProperties.KeinAnlag) != 0;
                set
                {
                    if (value)
                        _booleanProperty |= EnhancedBooleanProperties.KeinAnlag;
                    else
                        _booleanProperty &= ~EnhancedBooleanProperties.KeinAnlag;
                }
            }

            /// <summary>
            /// Gibt die Buchungskommentar zurück.
            /// </summary>
            public string Kommentar
            {
                get => _kommentar;

                set => _kommentar = value;
            }

            /// <summary>
            /// Gibt KommentarInfobrief zurück.
            /// </summary>
            public bool KommentarInfobrief
            {
                get => (_booleanProperty & EnhancedBooleanProperties.KommentarInfobrief) != 0;
                set
                {
                    if (value)
                        _booleanProperty |= EnhancedBooleanProperties.KommentarInfobrief;
                    else
                        _booleanProperty &= ~EnhancedBooleanProperties.KommentarInfobrief;
                }
            }

            /// <summary>
            /// Gibt die Hauptbuchung für Buchungssplitt zurück.
            /// </summary>
            public ExternBuchungArgs HauptbuchungSplitt
            {
                // This value is independent of the outer Hauptbuchung property. It is neither set
                // nor read anywhere in the code shown.
                get => _hauptbuchungSplitt;

                set => _hauptbuchungSplitt = value;
            }

            /// <summary>
            /// Gibt das Leistungsdatum zurück.
            /// </summary>
            public DateTime Leistungsdatum
            {
                get => _leistungsdatum;

                set
                {
                    _buchungArgs.CheckThrowExceptionTeilbuchung(nameof(Leistungsdatum));
                    _leistungsdatum = value;
                }
            }

            /// <summary>
            /// Gibt das Rechnungseingang zurück.
            /// </summary>
            public DateTime Rechnungseingang
            {
                get => _rechnungseingang;

                set
                {
                    _buchungArgs.CheckThrowExceptionTeilbuchung(nameof(Rechnungseingang));
                    _rechnungseingang = value;
                }
            }

            /// <summary>
            /// Gibt die Handling für Steuerabgrenzungen bei der externen Buchung.
            /// </summary>
            public SteuerabgrenzungHandling CreateSteuerabgrenzungen
            {
                get => _createSteuerabgrenzungen;

                set
                {
                    _buchungArgs.CheckThrowExceptionTeilbuchung(nameof(CreateSteuerabgrenzungen));
                    // NotCreate is rejected with an ArgumentException, so only Unknown and Create
                    // can ever be stored.
                    if (value == SteuerabgrenzungHandling.NotCreate)
                        throw new ArgumentException("SteuerabgrenzungHandling.NotCreate wird derzeit noch nicht unterstützt");

                    _createSteuerabgrenzungen = value;
                }
            }

            /// <summary>
            /// Buchung wird in der UStVA nicht berücksichtigt
            /// </summary>
            public bool IgnoreUStVA
            {
                get => (_booleanProperty & EnhancedBooleanProperties.IgnoreUStVA) != 0;
                set
                {
                    if (value)
                        _booleanProperty |= EnhancedBooleanProperties.IgnoreUStVA;
                    else
                        _booleanProperty &= ~EnhancedBooleanProperties.IgnoreUStVA;
                }
            }


            /// <summary>
            /// Buchung wird als Minderung in der UstVA berücksichtigt (Kz81-84) und wird nur dort berücksichtigt, 
            /// wenn die Buchung zu einem Kostenkreditor geht (Code 44, 95)
            /// </summary>
            public bool UStVAMinderung
            {
                get => (_booleanProperty & EnhancedBooleanProperties.UStVAMinderung) != 0;
                set
                {
                    _buchungArgs.CheckThrowExceptionTeilbuchung(nameof(UStVAMinderung));
                    if (value)
                        _booleanProperty |= EnhancedBooleanProperties.UStVAMinderung;
                    else
                        _booleanProperty &= ~EnhancedBooleanProperties.UStVAMinderung;
                }
            }

            /// <summary>
            /// OSS Sondermeldungsdaten
            /// </summary>
            public SondermeldungOSSArgs SondermeldungOSS { get; set; }
        }
        #endregion


        #region SkontoArgs

        ///<Summary>Verwaltet zusätzliche Skontobuchungsargumente</Summary>
        [Serializable]
        public class SkontoArgs
        {
            #region Fields and Properties

            private decimal _skonto;
            private long _steuerschluesselId;
            private Steuerschluessel _steuerschluessel;

            internal SkontoArgs()
            {
            }

            /// <summary>
            /// Gibt den Skonto zurück
            /// </summary>
            public decimal Skonto
            {
                get => _skonto;

                set => _skonto = value;
            }

            /// <summary>
            /// Gibt die ID des Steuerschlüssel der Skontobuchung zurück.
            /// </summary>
            public long SteuerschluesselId
            {
                get => _steuerschluesselId;
                set
                {
                    _steuerschluesselId = value;
                    if (_steuerschluessel != null && _steuerschluessel.Id != value)
                        _steuerschluessel = null;
                }
            }

            /// <summary>
            /// Gibt den Steuerschlüssel der Skontobuchung zurück.
            /// </summary>
            public Steuerschluessel Steuerschluessel
            {
                get => _steuerschluessel;
                set
                {
                    _steuerschluessel = value;
                    _steuerschluesselId = value?.Id ?? 0;
                }
            }

            #endregion
        }

        #endregion

        #region OposArgs
        /// <summary>
        /// Stellt die Klasse <see cref="OposArgs"/> dar.
        /// </summary>
        [Serializable]
        public class OposArgs
        {
            private decimal _zahlungsbetrag;
            private decimal _skontobetrag;
            private string _belegnummer;
            private long _zahlungsplanId;
            private OposZahlungsplan _zahlungsplan;
            private long _skontokontoId;
            private Konto _skontokonto;

            private readonly List<OposAufteilungArgs> _oposAufteilung;
            /// <summary>
            /// Initialisiert eine <see cref="OposArgs"/>-Instanz.
            /// </summary>
            public OposArgs()
            {
                _oposAufteilung = new List<OposAufteilungArgs>();
            }

            /// <summary>
            /// Gibt den Zahlungsbetrag der Teilzahlung in der Basiswährung zurück.
            /// </summary>
            public decimal Zahlungsbetrag
            {
                get => _zahlungsbetrag;
                set => _zahlungsbetrag = value;
            }

            /// <summary>
            /// Gibt den Skontobetrag der Teilzahlung in der DB-Basiswährung zurück.
            /// </summary>
            public decimal Skontobetrag
            {
                get => _skontobetrag;
                set => _skontobetrag = value;
            }


            /// <summary>
            /// Gibt die Belegnummer des OPOS-Tabellen-Eintrags zurück.
            /// </summary>
            /// <value>Die Belegnummer des OPOS-Tabellen-Eintrags.</value>
            public string Belegnummer
            {
                get => _belegnummer;
                set => _belegnummer = value;
            }

            /// <summary>
            /// Gibt den ZahlungsplanId zurück.
            /// </summary>
            public long ZahlungsplanId
            {
                get => _zahlungsplanId;
                set
                {
                    _zahlungsplanId = value;
                    if (_zahlungsplan != null && _zahlungsplan.Id != value)
                        _zahlungsplan = null;
                }
            }

            /// <summary>
            /// Gibt den Zahlungsplan zurück.
            /// </summary>
            public OposZahlungsplan Zahlungsplan
            {
                get => _zahlungsplan;

                set
                {
                    _zahlungsplan = value;
                    _zahlungsplanId = value?.Id ?? 0;
                }
            }

            /// <summary>
            /// Gibt den SkontokontoId zurück.
            /// </summary>
            public long SkontokontoId
            {
                get => _skontokontoId;
                set
                {
                    _skontokontoId = value;
                    if (_skontokonto != null && _skontokonto.Id != value)
                        _skontokonto = null;
                }
            }

            /// <summary>
            /// Gibt die Skontokonto zurück.
            /// </summary>
            public Konto Skontokonto
            {
                get => _skontokonto;

                set
                {
                    _skontokonto = value;
                    _skontokontoId = value?.Id ?? 0;
                }
            }

            /// <summary>
            /// Gibt den Steuerschlüssel des Belegs zurück (optional)
            /// </summary>
            public long SteuerschluesselId { get; set; }

            /// <summary>
            /// Wenn gesetzt, dann wird GZahlungsplan-Detail nicht verwendet - nur Skontokontoziel, -satz, -maxbetrag usw.
            /// </summary>
            public bool UseCustomPayment { get; set; }

            /// <summary>
            /// Gets the opos-aufteilung.
            /// </summary>
            public List<OposAufteilungArgs> OposAufteilung => _oposAufteilung;
        }

        #endregion
        /// <summary>
        /// Offene Posten-Argumente
        /// </summary>
        [Serializable]
        public class EnhancedOposArgs
        {
            /// <summary>
            /// Each bit from the second flag onward records whether the matching nullable property
            /// holds a value. This lets a real false, 0 or DateTime.MinValue be told apart from
            /// "not specified".
            /// </summary>
            [Serializable]
            [Flags]
            private enum EnhOposBooleanProperties : short
            {
                #pragma warning disable 1591
                None = 0,
                CheckSetOposFlags = 0x01,
                IgnoreOpos = 0x02,
                IsDefinedMahnsperre = 0x04,
                IsDefinedAbwBankverbindungId = 0x08,
                IsDefinedAbwSepaMandatid = 0x10,
                IsDefinedLastschriftart = 0x20,
                IsDefinedSkontoziel = 0x40,
                IsDefinedSkontosatz = 0x80,
                IsDefinedSkontoMaxBetrag = 0x100,
                IsDefinedZahlungsperre = 0x200
            }
            #pragma warning restore 1591

            private EnhOposBooleanProperties booleanProperty;
            /// <summary>
            /// Initialisiert eine <see cref="EnhancedOposArgs"/>-Instanz.
            /// </summary>
            internal EnhancedOposArgs() 
            {
            }
            
            /// <summary>
            /// Gibt an, ob die OPOS-Kennzeichen geprüft und gesetzt werden sollen.
            /// </summary>
            public bool CheckSetOposFlags
            {
                get => (booleanProperty & EnhOposBooleanProperties.CheckSetOposFlags) != 0;
                set
                {
                    if (value)
                        booleanProperty |= EnhOposBooleanProperties.CheckSetOposFlags;
                    else
                        booleanProperty &= ~EnhOposBooleanProperties.CheckSetOposFlags;
                }
            }

            /// <summary>
            /// Gibt an, ob die OPOS-Verarbeitung für die externe Buchung ignoriert werden soll.
            /// </summary>
            public bool IgnoreOpos
            {
                get => (booleanProperty & EnhOposBooleanProperties.IgnoreOpos) != 0;
                set
                {
                    if (value)
                        booleanProperty |= EnhOposBooleanProperties.IgnoreOpos;
                    else
                        booleanProperty &= ~EnhOposBooleanProperties.IgnoreOpos;
                }
            }

            /// <summary>
            /// The Obsolete attribute produces a compiler warning on direct access, which steers
            /// callers to the property. Reading the field directly would bypass the "defined" flag.
            /// </summary>
            [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
            private bool _mahnsperre;
            
            /// <summary>
            /// Gibt die Mahnsperre der externen OPOS-Buchung zurück.
            /// </summary>
            public bool? Mahnsperre
            {
                get => GetFieldValue(EnhOposBooleanProperties.IsDefinedMahnsperre, _mahnsperre);
                set => SetFieldValue(EnhOposBooleanProperties.IsDefinedMahnsperre, ref _mahnsperre, value);
            }

            [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
            private bool _zahlungssperre;

            /// <summary>
            /// Gibt die Zahlungssperre der externen OPOS-Buchung zurück.
            /// </summary>
            public bool? Zahlungsperre
            {
                get => GetFieldValue(EnhOposBooleanProperties.IsDefinedZahlungsperre, _zahlungssperre);
                set => SetFieldValue(EnhOposBooleanProperties.IsDefinedZahlungsperre, ref _zahlungssperre, value);
            }

            [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
            private long _abwBankverbindungId;
            /// <summary>
            /// Gibt abweichend von externen Buchung die BankverbindungId der OPOS-Buchung zurück.
            /// </summary>
            public long? AbwBankverbindungId
            {
                get => GetFieldValue(EnhOposBooleanProperties.IsDefinedAbwBankverbindungId, _abwBankverbindungId);
                set => SetFieldValue(EnhOposBooleanProperties.IsDefinedAbwBankverbindungId, ref _abwBankverbindungId, value);
            }

            [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
            private long _abwSepaMandatid;

            /// <summary>
            /// Gibt abweichend von externen Buchung die Sepa-MandatId der OPOS-Buchung zurück.
            /// </summary>
            public long? AbwSepaMandatid
            {
                get => GetFieldValue(EnhOposBooleanProperties.IsDefinedAbwSepaMandatid, _abwSepaMandatid);
                set => SetFieldValue(EnhOposBooleanProperties.IsDefinedAbwSepaMandatid, ref _abwSepaMandatid, value);
            }

            [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
            private LastschriftArten _lastschriftart;

            /// <summary>
            /// Gibt die Art des OPOS-Zahlungseinzug zurück.
            /// </summary>
            public LastschriftArten? Lastschriftart
            {
                get => GetFieldValue(EnhOposBooleanProperties.IsDefinedLastschriftart, _lastschriftart);
                set => SetFieldValue(EnhOposBooleanProperties.IsDefinedLastschriftart, ref _lastschriftart, value);
            }

            [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
            private DateTime _skontoziel;

            /// <summary>
            /// Gibt den Skontoziel zurück.
            /// </summary>
            public DateTime? Skontoziel
            {
                get => GetFieldValue(EnhOposBooleanProperties.IsDefinedSkontoziel, _skontoziel);
                set => SetFieldValue(EnhOposBooleanProperties.IsDefinedSkontoziel, ref _skontoziel, value);
            }

            [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
            private decimal _skontosatz;

            /// <summary>
            /// Gibt den Skontosatz zurück.
            /// </summary>
            public decimal? Skontosatz
            {
                get => GetFieldValue(EnhOposBooleanProperties.IsDefinedSkontosatz, _skontosatz);
                set => SetFieldValue(EnhOposBooleanProperties.IsDefinedSkontosatz, ref _skontosatz, value);
            }

            [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
            private decimal _skontoMaxBetrag;

            /// <summary>
            /// Gibt den maximalen Skontobetrag des OPOS in der DB-Basiswährung zurück.
            /// </summary>
            public decimal? SkontoMaxBetrag
            {
                get => GetFieldValue(EnhOposBooleanProperties.IsDefinedSkontoMaxBetrag, _skontoMaxBetrag);
                set => SetFieldValue(EnhOposBooleanProperties.IsDefinedSkontoMaxBetrag, ref _skontoMaxBetrag, value);
            }

            /// <summary>
            /// Gibt die Selektion zurück.
            /// </summary>
            public string Selektion { get; set; }

            private T? GetFieldValue<T>(EnhOposBooleanProperties fieldFlag, T fieldValue) where T : struct
            {
                // While the flag is clear, null is returned, even though the backing field may
                // still hold an earlier value.
                return (booleanProperty & fieldFlag) != 0 ? fieldValue : (T?) null;
            }
            private void SetFieldValue<T>(EnhOposBooleanProperties fieldFlag, ref T fieldValue, T? value) where T : struct 
            {
                if (value.HasValue)
                    booleanProperty |= fieldFlag;
                else
                    booleanProperty &= ~fieldFlag;
                // On null the field is reset to default(T), so a stale value cannot reappear if
                // only the flag is set again later.
                fieldValue = value.GetValueOrDefault();
            }
        }


        /// <summary>
        /// OPOS Aufteilungsargs
        /// </summary>
        [Serializable]
        public class OposAufteilungArgs
        {
            /// <summary>
            /// Gibt den OposZahlungsplan zurück.
            /// </summary>
            public OposZahlungsplan OposZahlungsplan { get; set; }

            /// <summary>
            /// Gibt den SteuerschluesselId zurück.
            /// </summary>
            public long? SteuerschluesselId { get; set; }

            /// <summary>
            /// Gibt den KostenstelleId zurück.
            /// </summary>
            public long? KostenstelleId { get; set; }

            /// <summary>
            /// Gibt den KostentraegerId zurück.
            /// </summary>
            public long? KostentraegerId { get; set; }

            /// <summary>
            /// Gets or sets the skonto konto identifier.
            /// </summary>
            /// <value>
            /// The skonto konto identifier.
            /// </value>
            public long? SkontoKontoId { get; set; }

            /// <summary>
            /// Gibt den UstVa13B zurück.
            /// </summary>
            public short UstVa13B { get; set; }

            /// <summary>
            /// Gibt den Zahlungsbetrag der Teilzahlung in der Basiswährung zurück.
            /// </summary>
            public decimal Zahlungsbetrag { get; set; }

            /// <summary>
            /// Gibt den Skontobetrag der Teilzahlung in der DB-Basiswährung zurück.
            /// </summary>
            public decimal Skontobetrag { get; set; }
        }

        /// <summary>
        /// An attachment is either a file name with optional content, or an existing document ID.
        /// The instance is immutable after construction.
        /// </summary>
        [Serializable]
        public class AnhangArgs
        {
            public AnhangArgs(string fileName, string bezeichnung)
            {
                if (string.IsNullOrEmpty(fileName))
                    throw new ArgumentException("Keine Datei als Anhang angegeben.", nameof(fileName));

                // The file is checked when the argument object is created. The file can still
                // disappear before it is read later.
                if (!File.Exists(fileName))
                    throw new FileNotFoundException("Die angegebene Datei existiert nicht.", fileName);

                FileName = fileName;
                Bezeichnung = bezeichnung;
            }

            /// <summary>
            /// With explicit content, the file name only names the attachment and is not checked on
            /// disk. The content must be non-null and non-empty.
            /// </summary>
            public AnhangArgs(string fileName, string bezeichnung, byte[] inhalt)
            {
                if (string.IsNullOrEmpty(fileName))
                    throw new ArgumentException("Keine Datei als Anhang angegeben.", nameof(fileName));

                if (inhalt == null)
                    throw new ArgumentNullException(nameof(inhalt));
                if (inhalt.Length == 0)
                    throw new ArgumentException("Leeren Inhalt angegeben." , nameof(inhalt));

                FileName = fileName;
                Bezeichnung = bezeichnung;
                Inhalt = inhalt;
            }

            public AnhangArgs(long dokumentId)
            {
                // Only positive IDs are accepted, so 0 and negative values throw.
                if (dokumentId <= 0)
                    throw new ArgumentException("Keine oder ungültige Dokument-Id angegeben.", nameof(dokumentId));

                DokumentId = dokumentId;
            }

            public string FileName { get; }

            public string Bezeichnung { get; }

            public byte[] Inhalt { get; }

            public long DokumentId {get; }
        }

        /// <summary>
        /// Stellt die Buchungs-Paramater für die OSS-Sondermeldung dar.
        /// </summary>
        [Serializable]
        public sealed class SondermeldungOSSArgs
        {
            /// <summary>
            /// Initialisiert ein neue Instanz der <see cref="SondermeldungOSSArgs"/>-Klasse.
            /// </summary>
            public SondermeldungOSSArgs(SondermeldungOSSUmsatzArten umsatzart)
            {
                // 0 is treated as "no sales type", whichever enum members are defined.
                if (umsatzart == 0)
                    throw new ArgumentException("Keine Umsatzart angegeben.", nameof(umsatzart));
                Umsatzart = umsatzart;
            }

            /// <summary>
            /// These bits mark whether the nullable tax rates are set, so that a rate of 0 is not
            /// read as missing.
            /// </summary>
            [Serializable]
            [Flags]
            private enum ExternOssZuooleanProperties : byte
            {
                #pragma warning disable 1591
                None = 0,
                IsDefinedBestimmungslandSteuersatzEx = 0x01,
                IsDefinedUrsprungslandSteuersatzEx = 0x02
            }
            #pragma warning restore 1591

            private ExternOssZuooleanProperties booleanProperty;

            /// <summary>
            /// Gets the umsatzart.
            /// </summary>
            public SondermeldungOSSUmsatzArten Umsatzart { get; }

            /// <summary>
            /// Gibt die Länder MwSt. -Behandlung zurück.
            /// </summary>
            public SonderMeldungOSSFor FuerLand { get; set; }

            /// <summary>
            /// Gibt die BestimmungslandId zurück.
            /// </summary>
            public long BestimmungslandId { get; set; }

            [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
            private decimal _bestimmungslandSteuersatzEx;
            
            /// <summary>
            /// Gibt BestimmungslandSteuersatzEx zurück.
            /// </summary>
            public decimal? BestimmungslandSteuersatzEx
            {
                get => GetFieldValue(ExternOssZuooleanProperties.IsDefinedBestimmungslandSteuersatzEx, _bestimmungslandSteuersatzEx);
                set => SetFieldValue(ExternOssZuooleanProperties.IsDefinedBestimmungslandSteuersatzEx, ref _bestimmungslandSteuersatzEx, value);
            }

            /// <summary>
            /// Gibt die UrsprungslandId zurück.
            /// </summary>
            public long UrsprungslandId { get; set; }

            [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
            private decimal _ursprungslandSteuersatzEx;
            
            /// <summary>
            /// Gibt UrsprungslandSteuersatzEx zurück.
            /// </summary>
            public decimal? UrsprungslandSteuersatzEx
            {
                get => GetFieldValue(ExternOssZuooleanProperties.IsDefinedUrsprungslandSteuersatzEx, _ursprungslandSteuersatzEx);
                set => SetFieldValue(ExternOssZuooleanProperties.IsDefinedUrsprungslandSteuersatzEx, ref _ursprungslandSteuersatzEx, value);
            }

            /// <summary>
            /// Gibt NiederWarenlObjId zurück.
            /// </summary>
            public long NiederWarenlObjId { get; set; }

            private T? GetFieldValue<T>(ExternOssZuooleanProperties fieldFlag, T fieldValue) where T : struct
            {
                return (booleanProperty & fieldFlag) != 0 ? fieldValue : (T?) null;
            }
            private void SetFieldValue<T>(ExternOssZuooleanProperties fieldFlag, ref T fieldValue, T? value) where T : struct 
            {
                if (value.HasValue)
                    booleanProperty |= fieldFlag;
                else
                    booleanProperty &= ~fieldFlag;
                fieldValue = value.GetValueOrDefault();
            }
        }
    }
}

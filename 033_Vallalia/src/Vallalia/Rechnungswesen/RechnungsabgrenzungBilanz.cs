/*
 * Wraps a Rechnungsabgrenzung record as a BuchungBilanz, so that a deferral can be edited like a
 * balance booking, and works out when and how much of it is released in each period. The
 * constructors copy the record's values into the base booking and into this class's own backing
 * fields. Reading the internal Rechnungsabgrenzung property writes them back, so edits made
 * through the booking reach the record only when that property is read. The instance GetIntervalle
 * splits the deferral period into per-fiscal-year intervals built by the static GetIntervalle.
 * CheckAktivierung and CalcBetrag both walk that result to find the interval that holds a given
 * key date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
namespace Vallalia.Rechnungswesen
{ 
    /// <summary>
    /// Holds the interval, execution day, month counts and rounding settings in fields of its own.
    /// Everything else is kept in the inherited booking members, and both sets are copied to and
    /// from the wrapped record.
    /// </summary>
    public class RechnungsabgrenzungBilanz 
        : BuchungBilanz
        
      {
          #region Properties


          /// <summary>
          /// Assigned once, by the public constructors.
          /// </summary>
          private readonly Rechnungsabgrenzung rechnungsabgrenzung;
          internal Rechnungsabgrenzung Rechnungsabgrenzung {
            get
            {
                // Pushes the booking's current values into the record before handing it out.
                // Without this call the caller would see the values from construction time.
                UpdateFields();
                return rechnungsabgrenzung;
            }
          }
    
        /// <summary>
        /// Always reports 0 as the booking id. The record's id is read through
        /// RechnungsabgrenzungId, and setting Id throws InvalidOperationException.
        /// </summary>
        public override long Id
        {
            get { return (long)0; }

            set { throw new InvalidOperationException("RechnungsabgrenzungId verwenden!"); }
        }
        public long RechnungsabgrenzungId
        {
            // Read straight from the record with no UpdateFields call, because nothing in this
            // class changes the record's id.
            get { return rechnungsabgrenzung.Id; }
        }
        /// <summary>
        /// Within this class Belegdatum holds the record's Beginn and Faelligdatum holds its Ende,
        /// as mapped in SetBuchungBilanzFields and UpdateFields. A Faelligdatum of
        /// DateTime.MinValue is treated throughout as an open end.
        /// </summary>
        public override System.DateTime Belegdatum
        {
            get { return base.Belegdatum; }
            set { base.Belegdatum = value; }
        }
        public override System.DateTime Faelligdatum
        {
            get { return base.Faelligdatum; }
            set { base.Faelligdatum = value; }
        }
        private long anfangsbuchungId;
        public long AnfangsbuchungId
        {
            get { return anfangsbuchungId; }

            set {
                // Every setter in this region follows the same pattern: an equal value is ignored,
                // otherwise the field is stored, Changed is set and PropertyChanged is raised with
                // the property name. The record-based constructor writes the backing fields
                // directly, so loading neither marks the object changed nor raises events.
                if (anfangsbuchungId != value)
                {
                    anfangsbuchungId = value;
                    Changed = true;
                    OnPropertyChanged("AnfangsbuchungId");
                }
            }
        }
        private long ursprungsbuchungId;
        public long UrsprungsbuchungId
        {
            get { return ursprungsbuchungId; }

            set {
                if (ursprungsbuchungId != value)
                {
                    ursprungsbuchungId = value;
                    Changed = true;
                    OnPropertyChanged("UrsprungsbuchungId");
                }
            }
        }
        private BuchungBilanzBase ursprungsbuchung;
        public BuchungBilanzBase Ursprungsbuchung
        {
            get { return ursprungsbuchung; }

            set
            {
                if(ursprungsbuchung!=value)
                {
                    ursprungsbuchung = value;
                    Changed=true;                    
                    // Keeps the id in step with the object through the UrsprungsbuchungId setter,
                    // which raises its own notification. A null booking maps to id 0.
                    UrsprungsbuchungId = value == null ? 0 : value.Id;
                    OnPropertyChanged("Ursprungsbuchung");
                }
            }
        }
        /// <summary>
        /// Interval type handed to the static GetIntervalle. Monthly, quarterly, half-yearly and
        /// yearly are handled there, and any other value makes that method throw once it is
        /// enumerated.
        /// </summary>
        private DauerbuchungIntervall intervall;
        public DauerbuchungIntervall Intervall
        {
            get { return intervall; }

            set {
                if (intervall != value)
                {
                    intervall = value;
                    Changed = true;
                    OnPropertyChanged("Intervall");
                }
                }
        }
        /// <summary>
        /// In CheckAktivierung this picks the activation date: the interval start, the interval
        /// end, or the key date for any other value.
        /// </summary>
        private DauerbuchungAusfuehrungstag ausfuehrungstag;
        public DauerbuchungAusfuehrungstag Ausfuehrungstag
        {
            get { return ausfuehrungstag; }
            set
            {
                if (ausfuehrungstag != value)
                {
                    ausfuehrungstag = value;
                    Changed = true;
                    OnPropertyChanged("Ausfuehrungstag");
                }
            }
        }
        private decimal? ausfuehrungstagManuell;
        public decimal? AusfuehrungstagManuell
        {
            get { return ausfuehrungstagManuell; }

            set {
                if (ausfuehrungstagManuell != value)
                {
                    ausfuehrungstagManuell = value;
                    Changed = true;
                    OnPropertyChanged("AusfuehrungstagManuell");
                }
            }
        }
        private string gruppe;
        public string Gruppe
        {
            get { return gruppe; }
            
            set {
                if (gruppe != value)
                {
                    gruppe = value;
                    Changed = true;
                    OnPropertyChanged("Gruppe");
                }
                }
        }
        /// <summary>
        /// Total number of months the amount is spread over. CalcBetrag divides Betrag by it, and
        /// GetIntervalle stops adding intervals once their month counts reach it.
        /// </summary>
        private short anzahlGesamt;
        public short AnzahlGesamt
        {
            get { return anzahlGesamt; }

            set {
                if (anzahlGesamt != value)
                {
                    anzahlGesamt = value;
                    Changed = true;
                    OnPropertyChanged("AnzahlGesamt");
                }
                }
        }
        /// <summary>
        /// Months allotted to the fiscal year that contains Belegdatum. GetIntervalle caps that
        /// year's intervals at this count, and CalcBetrag gives these months the first share of the
        /// split.
        /// </summary>
        private short anzahlBeginn;
        public short AnzahlBeginn
        {
            get { return anzahlBeginn; }

            set {
                if (anzahlBeginn != value)
                {
                    anzahlBeginn = value;
                    Changed = true;
                    OnPropertyChanged("AnzahlBeginn");
                }
                }
        }
        /// <summary>
        /// Selects how CalcBetrag rounds the split between the first-year share and the rest; the
        /// worked numbers are shown there.
        /// </summary>
        private RechnungsabgrenzungRundung rundung;
        public RechnungsabgrenzungRundung Rundung
        {
            get { return rundung; }
            set
            {
                if (rundung != value)
                {
                    rundung = value;
                    Changed = true;
                    OnPropertyChanged("Rundung");
                }
            }
        }
        private long rAKontoId;
        /// <summary>
        /// RAKontoId = Aktive oder Passive Rechnungsabgrenzung Sachkonto
        /// </summary>
        public long RAKontoId
        {
            get { return rAKontoId; }

            set
            {
                if (rAKontoId != value)
                {
                    rAKontoId = value;
                    Changed = true;
                    OnPropertyChanged("RAKontoId");
                }
            }
        }

        /// <summary>
        /// Decides whether a booking's account pair can carry a deferral. One side must be a GuV
        /// account, and the other must be a balance-sheet account passing CheckFunktion or a
        /// personal account. Fiscal years closed with Abschlussart Guv use the BilanzGuv43 mapping;
        /// all others use BilanzGuv. isKontoGuV tells which side is the GuV account, and isAktivRA
        /// is true when the GuV side is the debited one.
        /// </summary>
        static public bool CheckKontenForRechnungsabgrenzung(BuchungBilanzBase buchung, out bool isKontoGuV, out bool isAktivRA)
        {
            // A money account passes whatever its function. Any other balance account must carry
            // the active deferral function when aktivRA is true and the passive one otherwise.
            bool CheckFunktion(Sachkonto s, bool aktivRA)
            {
                if (!s.IsGeldkonto)
                {
                    if (!aktivRA)
                        return s.Funktion == Kontenfunktionen.Passive_Rechnungsabgrenzung;
                    else
                        return s.Funktion == Kontenfunktionen.Aktive_Rechnugnsabgrenzung;
                }
                else
                    return true;
            }

            if (buchung == null)
                throw new ArgumentNullException("buchung");
            // Both outputs start false, so every false return leaves them false.
            isKontoGuV = isAktivRA = false;
            // Without a fiscal year the closing type, and with it the mapping to use, is unknown,
            // so the booking does not qualify.
            if(buchung.Wirtschaftsjahr==null)
            {
                return false;
            }
            var KontoSK = buchung.Konto as Sachkonto;
            var GKontoSK = buchung.GKonto as Sachkonto;

            if (buchung.Wirtschaftsjahr.Abschlussart == Abschlussarten.Guv)
            {
                // Konto is tested first. If it is a GuV account but the counter account fails, the
                // GKonto branch is not tried and the result is false. Example: Konto a GuV account
                // booked Soll against a GKonto with the active deferral function gives true,
                // isKontoGuV true and isAktivRA true.
                if (KontoSK != null && KontoSK.CurrentDaten.BilanzGuv43 == Kontenzuordnung.GuV)
                {
                    if ((GKontoSK != null && (GKontoSK.CurrentDaten.BilanzGuv43 == Kontenzuordnung.Bilanz && CheckFunktion(GKontoSK, buchung.SollHaben == SollHabenKennzeichen.Soll))) || buchung.GKonto is Personenkonto)
                    {

                        isKontoGuV = true;
                        isAktivRA = buchung.SollHaben == SollHabenKennzeichen.Soll;
                        return true;
                    }
                }
                else if (GKontoSK != null && GKontoSK.CurrentDaten.BilanzGuv43 == Kontenzuordnung.GuV)
                {
                    // Mirror case with GKonto as the GuV side. Konto is tested with aktivRA =
                    // Haben, because a Haben booking on Konto debits GKonto.
                    if ((KontoSK != null && (KontoSK.CurrentDaten.BilanzGuv43 == Kontenzuordnung.Bilanz && CheckFunktion(KontoSK, buchung.SollHaben == SollHabenKennzeichen.Haben))) || buchung.Konto is Personenkonto)
                    {
                        isKontoGuV = false;
                        isAktivRA = buchung.SollHaben == SollHabenKennzeichen.Haben;
                        return true;
                    }
                }
            }
            else
            {
                // Same tests as above, but reading the BilanzGuv mapping.
                if (KontoSK != null && KontoSK.CurrentDaten.BilanzGuv == Kontenzuordnung.GuV)
                {
                    if ((GKontoSK != null && (GKontoSK.CurrentDaten.BilanzGuv == Kontenzuordnung.Bilanz && CheckFunktion(GKontoSK, buchung.SollHaben == SollHabenKennzeichen.Soll))) || buchung.GKonto is Personenkonto)
                    {

                        isKontoGuV = true;
                        isAktivRA = buchung.SollHaben == SollHabenKennzeichen.Soll;
                        return true;
                    }
                }
                else if (GKontoSK != null && GKontoSK.CurrentDaten.BilanzGuv == Kontenzuordnung.GuV)
                {
                    if ((KontoSK != null && (KontoSK.CurrentDaten.BilanzGuv == Kontenzuordnung.Bilanz && CheckFunktion(KontoSK, buchung.SollHaben == SollHabenKennzeichen.Haben))) || buchung.Konto is Personenkonto)
                    {
                        isKontoGuV = false;
                        isAktivRA = buchung.SollHaben == SollHabenKennzeichen.Haben;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Same decision as the overload above, but the accounts are passed in separately as
        /// IKontoSimple. Their BilanzGuv43 and BilanzGuv values are read directly from
        /// SachkontoSimple instead of through CurrentDaten. Here buchung only supplies the fiscal
        /// year and the debit/credit flag.
        /// </summary>
        static public bool CheckKontenForRechnungsabgrenzung(BuchungBilanz buchung, IKontoSimple konto, IKontoSimple gKonto, out bool isKontoGuV, out bool isAktivRA)
        {
            bool CheckFunktion(SachkontoSimple s, bool aktivRA)
            {
                if (!s.IsGeldkonto)
                {
                    if (!aktivRA)
                        return s.Funktion == Kontenfunktionen.Passive_Rechnungsabgrenzung;
                    else
                        return s.Funktion == Kontenfunktionen.Aktive_Rechnugnsabgrenzung;
                }
                else
                    return true;
            }

            if (buchung == null)
                throw new ArgumentNullException("buchung");
            isKontoGuV = isAktivRA = false;
            if (buchung.Wirtschaftsjahr == null)
            {
                return false;
            }
            // A konto that is null, or neither SachkontoSimple nor PersonenkontoSimple, satisfies
            // neither side.
            var KontoSK = konto as SachkontoSimple;
            var GKontoSK = gKonto as SachkontoSimple;

            if (buchung.Wirtschaftsjahr.Abschlussart == Abschlussarten.Guv)
            {
                if (KontoSK != null && KontoSK.BilanzGuv43 == Kontenzuordnung.GuV)
                {
                    if ((GKontoSK != null && (GKontoSK.BilanzGuv43 == Kontenzuordnung.Bilanz && CheckFunktion(GKontoSK, buchung.SollHaben == SollHabenKennzeichen.Soll))) || gKonto is PersonenkontoSimple)
                    {

                        isKontoGuV = true;
                        isAktivRA = buchung.SollHaben == SollHabenKennzeichen.Soll;
                        return true;
                    }
                }
                else if (GKontoSK != null && GKontoSK.BilanzGuv43 == Kontenzuordnung.GuV)
                {
                    if ((KontoSK != null && (KontoSK.BilanzGuv43 == Kontenzuordnung.Bilanz && CheckFunktion(KontoSK, buchung.SollHaben == SollHabenKennzeichen.Haben))) || konto is PersonenkontoSimple)
                    {
                        isKontoGuV = false;
                        isAktivRA = buchung.SollHaben == SollHabenKennzeichen.Haben;
                        return true;
                    }
                }
            }
            else
            {
                if (KontoSK != null && KontoSK.BilanzGuv == Kontenzuordnung.GuV)
                {
                    if ((GKontoSK != null && (GKontoSK.BilanzGuv == Kontenzuordnung.Bilanz && CheckFunktion(GKontoSK, buchung.SollHaben == SollHabenKennzeichen.Soll))) || gKonto is PersonenkontoSimple)
                    {

                        isKontoGuV = true;
                        isAktivRA = buchung.SollHaben == SollHabenKennzeichen.Soll;
                        return true;
                    }
                }
                else if (GKontoSK != null && GKontoSK.BilanzGuv == Kontenzuordnung.GuV)
                {
                    if ((KontoSK != null && (KontoSK.BilanzGuv == Kontenzuordnung.Bilanz && CheckFunktion(KontoSK, buchung.SollHaben == SollHabenKennzeichen.Haben))) || konto is PersonenkontoSimple)
                    {
                        isKontoGuV = false;
                        isAktivRA = buchung.SollHaben == SollHabenKennzeichen.Haben;
                        return true;
                    }
                }
            }

            return false;
        }

        #region BetragKonto & BetragGegenkonto

        public override decimal BetragKonto
        {
            get
            {
                return base.BetragKonto;
            }

            // The base assignment is bracketed by this instance's ISupportInitialize BeginInit and
            // EndInit calls, so it runs in whatever initialization mode those calls switch on.
            set
            {
                ((ISupportInitialize)this).BeginInit();
                base.BetragKonto = value;
                ((ISupportInitialize)this).EndInit();
            }
        }
        public override decimal BetragGegenkonto
        {
            get
            {
                return base.BetragGegenkonto;
            }

            // Wrapped in the same BeginInit/EndInit pair as BetragKonto.
            set
            {
                ((ISupportInitialize)this).BeginInit();
                base.BetragGegenkonto = value;
                ((ISupportInitialize)this).EndInit();
            }
        }
#endregion

        #endregion

        #region Ctors
        /// <summary>
        /// Shared setup for both public constructors: an empty activation list plus fixed Typ and
        /// BetragTyp values. IsValidAktivierungsbuchungData later requires a matching booking to
        /// share Typ and BetragTyp.
        /// </summary>
        RechnungsabgrenzungBilanz() :base()
        {
            Aktivierungen = new List<Tuple<long, DateTime, decimal>>();
            Typ = BuchungBilanzTypen.Finanzbuchhaltung;
            BetragTyp = BuchungswertKennzeichen.JVZ;

        }
        /// <summary>
        /// Starts a new deferral by creating an empty record bound to the given client and fiscal
        /// year and copying it into the base booking. The settings held in this class keep their
        /// default values.
        /// </summary>
        public RechnungsabgrenzungBilanz(DrariRia.Mandant mandant, DrariRia.Wirtschaftsjahr wirtschaftsjahr)
            : this()
        {
            if (mandant == null)
                throw new ArgumentNullException("mandant");
            if (wirtschaftsjahr == null)
                throw new ArgumentNullException("wirtschaftsjahr");
            this.rechnungsabgrenzung = new Rechnungsabgrenzung() { Mandant = mandant, Wirtschaftsjahr = wirtschaftsjahr };
            SetBuchungBilanzFields(this, this.rechnungsabgrenzung);
            
        }
        public RechnungsabgrenzungBilanz(Rechnungsabgrenzung rechnungsabgrenzung) : this()
        {
          
            this.rechnungsabgrenzung = rechnungsabgrenzung ?? throw new ArgumentNullException("rechnungsabgrenzung");
            // Backing fields are written directly, not through the setters, so that loading raises
            // no PropertyChanged and does not set Changed.
            ursprungsbuchungId = rechnungsabgrenzung.UrsprungsbuchungId;
            ursprungsbuchung = rechnungsabgrenzung.Ursprungsbuchung;
            anfangsbuchungId = rechnungsabgrenzung.AnfangsbuchungId;
            intervall = rechnungsabgrenzung.Intervall;
            ausfuehrungstag = rechnungsabgrenzung.Ausfuehrungstag;
            ausfuehrungstagManuell = rechnungsabgrenzung.AusfuehrungstagManuell;
            gruppe = rechnungsabgrenzung.Gruppe;
            anzahlGesamt = rechnungsabgrenzung.AnzahlGesamt;
            anzahlBeginn = rechnungsabgrenzung.AnzahlBeginn;
            rundung = rechnungsabgrenzung.Rundung;
            rAKontoId = rechnungsabgrenzung.RAKontoId;
            SetBuchungBilanzFields(this, rechnungsabgrenzung);
        }
        
        /// <summary>
        /// Copies the record's shared values onto a booking. Beginn becomes Belegdatum, Ende
        /// becomes Faelligdatum, and KeinSbExport is inverted into SbExport. For each related
        /// entity the object and its Loaded flag are copied when the object is present; otherwise
        /// only the id is copied, so an unloaded reference keeps its key.
        /// </summary>
        public static void SetBuchungBilanzFields(BuchungBilanz target, Rechnungsabgrenzung source)
        {
            target.Nummer = source.Nummer;
            target.Belegdatum = source.Beginn;
            target.Faelligdatum = source.Ende;
            target.Belegnummer = source.Belegnummer;
            target.Belegnummer2 = source.Belegnummer2;
            target.Betrag = source.Betrag;

            target.SollHaben = source.SollHaben;
            target.Zusatztext = source.Zusatztext;
            target.Menge = source.Menge;
            target.SbExport = !source.KeinSbExport;
            if (source.Mandant != null)
            {
                target.Mandant = source.Mandant;
                target.MandantLoaded = source.MandantLoaded;
            }
            else
            {
                target.MandantId = source.MandantId;
            }
            if (source.Wirtschaftsjahr != null)
            {
                target.Wirtschaftsjahr = source.Wirtschaftsjahr;
                target.WirtschaftsjahrLoaded = source.WirtschaftsjahrLoaded;
            }

            else
            {
                target.WirtschaftsjahrId = source.WirtschaftsjahrId;
            }

            if (source.Konto != null)
            {
                target.Konto = source.Konto;
                target.KontoLoaded = source.KontoLoaded;
            }

            else
            {
                target.KontoId = source.KontoId;
            }
            if (source.GKonto != null)
            {
                target.GKonto = source.GKonto;
                target.GKontoLoaded = source.GKontoLoaded;
            }

            else
            {
                target.GKontoId = source.GKontoId;
            }
            if (source.Steuerschluessel != null)
            {
                target.Steuerschluessel = source.Steuerschluessel;
                target.SteuerschluesselLoaded = source.SteuerschluesselLoaded;
            }

            else
            {
                target.SteuerschluesselId = source.SteuerschluesselId;
            }
            if (source.Kostenstelle != null)
            {
                target.Kostenstelle = source.Kostenstelle;
                target.KostenstelleLoaded = source.KostenstelleLoaded;
            }

            else
            {
                target.KostenstelleId = source.KostenstelleId;
            }
            if (source.Kostentraeger != null)
            {
                target.Kostentraeger = source.Kostentraeger;
                target.KostentraegerLoaded = source.KostentraegerLoaded;
            }

            else
            {
                target.KostentraegerId = source.KostentraegerId;
            }
            if (source.Textbaustein != null)
            {
                target.Textbaustein = source.Textbaustein;
                target.TextbausteinLoaded = source.TextbausteinLoaded;
            }

            else
            {
                target.TextbausteinId = source.TextbausteinId;
            }

            target.ErstelltAm = source.ErstelltAm;
            target.ErstelltVon = source.ErstelltVon;
            target.GeaendertAm = source.GeaendertAm;
            target.GeaendertVon = source.GeaendertVon;
            target.Geloescht = source.Geloescht;
            // Assigned last, so the booking ends up with the record's change state whatever the
            // earlier assignments did to Changed.
            target.Changed = source.Changed;
            
        }
       
        /// <summary>
        /// Reverse of SetBuchungBilanzFields, also covering this class's own settings; it is run by
        /// the Rechnungsabgrenzung getter. References follow the same rule: the object when
        /// present, else only the id.
        /// </summary>
        private void UpdateFields()
        {
            rechnungsabgrenzung.Nummer = Nummer;
            rechnungsabgrenzung.Beginn = Belegdatum;
            rechnungsabgrenzung.Ende = Faelligdatum;
            rechnungsabgrenzung.AnfangsbuchungId = AnfangsbuchungId;
            rechnungsabgrenzung.Intervall = Intervall;
            rechnungsabgrenzung.Ausfuehrungstag = Ausfuehrungstag;
            rechnungsabgrenzung.AusfuehrungstagManuell = AusfuehrungstagManuell;
            rechnungsabgrenzung.Gruppe = Gruppe;
            rechnungsabgrenzung.AnzahlGesamt = AnzahlGesamt;
            rechnungsabgrenzung.AnzahlBeginn = AnzahlBeginn;
            rechnungsabgrenzung.Rundung = Rundung;
            rechnungsabgrenzung.RAKontoId = RAKontoId;
            rechnungsabgrenzung.Belegnummer = Belegnummer;
            rechnungsabgrenzung.Belegnummer2 = Belegnummer2;
            rechnungsabgrenzung.Betrag = Betrag;
            rechnungsabgrenzung.SollHaben = SollHaben;
            rechnungsabgrenzung.Zusatztext = Zusatztext;
            rechnungsabgrenzung.Menge = Menge;
            rechnungsabgrenzung.KeinSbExport = !SbExport;
            // With no Ursprungsbuchung object, only the id is passed on.
            if (Ursprungsbuchung!=null)
            { 
                rechnungsabgrenzung.Ursprungsbuchung = Ursprungsbuchung;
            }
            else
            {
                rechnungsabgrenzung.UrsprungsbuchungId = UrsprungsbuchungId;
            }
            if (Mandant != null)
            {
                rechnungsabgrenzung.Mandant = Mandant;
                rechnungsabgrenzung.MandantLoaded = MandantLoaded;
            }
            else
            {
                rechnungsabgrenzung.MandantId = MandantId;
            }
            if (Wirtschaftsjahr != null)
            {
                rechnungsabgrenzung.Wirtschaftsjahr = Wirtschaftsjahr;
                rechnungsabgrenzung.WirtschaftsjahrLoaded = WirtschaftsjahrLoaded;
            }

            else
            {
                rechnungsabgrenzung.WirtschaftsjahrId = WirtschaftsjahrId;
            }

            if (Konto != null)
            {
                rechnungsabgrenzung.Konto = Konto;
                rechnungsabgrenzung.KontoLoaded = KontoLoaded;
            }

            else
            {
                rechnungsabgrenzung.KontoId = KontoId;
            }
            if (GKonto != null)
            {
                rechnungsabgrenzung.GKonto = GKonto;
                rechnungsabgrenzung.GKontoLoaded = GKontoLoaded;
            }

            else
            {
                rechnungsabgrenzung.GKontoId = GKontoId;
            }
            if (Steuerschluessel != null)
            {
                rechnungsabgrenzung.Steuerschluessel = Steuerschluessel;
                rechnungsabgrenzung.SteuerschluesselLoaded = SteuerschluesselLoaded;
            }

            else
            {
                rechnungsabgrenzung.SteuerschluesselId = SteuerschluesselId;
            }
            if (Kostenstelle != null)
            {
                rechnungsabgrenzung.Kostenstelle = Kostenstelle;
                rechnungsabgrenzung.KostenstelleLoaded = KostenstelleLoaded;
            }

            else
            {
                rechnungsabgrenzung.KostenstelleId = KostenstelleId;
            }
            if (Kostentraeger != null)
            {
                rechnungsabgrenzung.Kostentraeger = Kostentraeger;
                rechnungsabgrenzung.KostentraegerLoaded = KostentraegerLoaded;
            }

            else
            {
                rechnungsabgrenzung.KostentraegerId = KostentraegerId;
            }
            if (Textbaustein != null)
            {
                rechnungsabgrenzung.Textbaustein = Textbaustein;
                rechnungsabgrenzung.TextbausteinLoaded = TextbausteinLoaded;
            }

            else
            {
                rechnungsabgrenzung.TextbausteinId = TextbausteinId;
            }

            rechnungsabgrenzung.ErstelltAm = ErstelltAm;
            rechnungsabgrenzung.ErstelltVon = ErstelltVon;
            rechnungsabgrenzung.GeaendertAm = GeaendertAm;
            rechnungsabgrenzung.GeaendertVon = GeaendertVon;
            rechnungsabgrenzung.Geloescht = Geloescht;
            rechnungsabgrenzung.Changed = Changed;
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Counts calendar months from von's month to bis's month, both included, ignoring the
        /// days. Example: von 15 Mar and bis 31 May of the same year count March 1, April 2, May 3.
        /// The loop stops only on reaching bis's year and month, so bis must not lie in an earlier
        /// month than von.
        /// </summary>
        static int CalcMonths(DateTime von, DateTime bis)
        {
            var cy = 0;
            DateTime? d;
            d = null;
            while (true)
            {
                cy++;
                if (!d.HasValue)
                    d = new DateTime(von.Year, von.Month, 1);
                else
                    d = d.Value.AddMonths(1);
                if (d.Value.Year == bis.Year)
                    if (d.Value.Month == bis.Month)
                        break;
            }
            return cy;
        }
        #region Aktivierung

        /// <summary>
        /// Only the date in Item2 of each entry is read here, by CheckAktivierung.
        /// </summary>
        public List<Tuple<long, DateTime, decimal>> Aktivierungen { get; private set; }
        /// <summary>
        /// Intervallanfang
        /// </summary>
        public DateTime AktivierungsintervallBeginn { get; private set; }
        /// <summary>
        /// Intervallende
        /// </summary>
        public DateTime AktivierungsintervallEnde { get; private set; }
        /// <summary>
        /// Set by CheckAktivierung according to Ausfuehrungstag.
        /// </summary>
        public DateTime Aktivierungsdatum;
        public string Aktivierungshinweis { get; private set; }
        public bool Aktiviert
        {
            get
            {
                var ld = LetztesAktivierungsdatum;
                // When LetztesAktivierungsdatum is null, both lifted comparisons are false, so
                // having no activation means not activated.
                return ld >= AktivierungsintervallBeginn && ld <= AktivierungsintervallEnde;
            }
        }
        /// <summary>
        /// Latest activation dated on or before the current interval's end, or null if there is
        /// none; set by CheckAktivierung.
        /// </summary>
        public DateTime? LetztesAktivierungsdatum { get; private set; }

        /// <summary>
        /// Locates the interval holding stichtag across all non-deleted fiscal years. It records
        /// that interval's bounds, the planned activation date, whether an activation already falls
        /// inside it, and a hint. It returns true even when a hint is set, so an empty
        /// Aktivierungshinweis means no objection. GetIntervalle throws InvalidOperationException
        /// if Belegdatum lies in none of the years.
        /// </summary>
        public bool CheckAktivierung(IEnumerable<DrariRia.Wirtschaftsjahr> wirtschaftsjahre, DateTime stichtag)
        {
            if (wirtschaftsjahre == null)
                throw new ArgumentNullException("wirtschaftsjahre");         
            // The intervals of all years are flattened, and the first one whose bounds include
            // stichtag, both ends inclusive, is taken.
            var intervall = GetIntervalle(wirtschaftsjahre.Where(x => !x.Geloescht), out DrariRia.Wirtschaftsjahr beginnWj).SelectMany(i => i.Value)
                .FirstOrDefault(i => stichtag >= i.Item1 && stichtag <= i.Item2);
            // On this early return the interval bounds, Aktivierungsdatum and the hint keep the
            // values of any earlier call.
            if (intervall == null)
                return false;
            AktivierungsintervallBeginn = intervall.Item1;
            AktivierungsintervallEnde = intervall.Item2;

            Aktivierungsdatum = DateTime.MinValue;
            Aktivierungshinweis = string.Empty;

            if (Ausfuehrungstag == DauerbuchungAusfuehrungstag.Intervallbeginn)
                Aktivierungsdatum = AktivierungsintervallBeginn;
            else if (Ausfuehrungstag == DauerbuchungAusfuehrungstag.Intervallende)
                Aktivierungsdatum = AktivierungsintervallEnde;
            else
                Aktivierungsdatum = stichtag;

            // Only activations up to the interval's end count. LetztesAktivierungsdatum is
            // cleared first, so a value from an earlier call on this instance is not kept.
            LetztesAktivierungsdatum = null;
            // Example: for an interval from 1 Apr to 30 Jun with activations on 31 Mar and 5 Jul,
            // 5 Jul is skipped and 31 Mar becomes the latest. Because 31 Mar lies before the
            // interval start, Aktiviert is false.
            foreach (var a in Aktivierungen.Select(i => i.Item2))
            {
                if (a <= AktivierungsintervallEnde)
                {
                    if (!LetztesAktivierungsdatum.HasValue || LetztesAktivierungsdatum.Value < a)
                        LetztesAktivierungsdatum = a;
                }
            }

            // Only the first matching hint is kept, in this order: already activated, then
            // activation date outside Belegdatum to Faelligdatum, then interval not wholly inside
            // that range. A Faelligdatum of DateTime.MinValue drops the upper-bound tests.
            if (Aktiviert)
            {
                Aktivierungshinweis = LetztesAktivierungsdatum == Aktivierungsdatum ? "Die Rechnungsabgrenzung wurde bereits aktiviert." : "Die Rechnungsabgrenzung wurde bereits an einem anderen Datum in diesem Intervall aktiviert.";
            }
            else if (Aktivierungsdatum < Belegdatum || (Faelligdatum != DateTime.MinValue && Aktivierungsdatum > Faelligdatum))
            {
                Aktivierungshinweis = "Das Ausführungsdatum befindet sich nicht im Gültigkeitsbereich der Rechnungsabgrenzung.";
            }
            else if (AktivierungsintervallBeginn < Belegdatum || (Faelligdatum != DateTime.MinValue && AktivierungsintervallEnde > Faelligdatum))
            {
                Aktivierungshinweis = "Der Ausführungsintervall befindet sich nicht komplett im Gültigkeitsbereich der Rechnungsabgrenzung.";
            }
            return true;
        }

        /// <summary>
        /// Returns the amount for the interval that contains stichtag, or zero if no interval does.
        /// Betrag becomes a monthly rate b and is split into a first-year share aufLos for
        /// AnzahlBeginn months and a remainder betrag. The last interval of each share takes
        /// whatever that share has left, so rounding differences land there. An AnzahlGesamt of
        /// zero throws DivideByZeroException.
        /// </summary>
        public decimal CalcBetrag(IEnumerable<DrariRia.Wirtschaftsjahr> wirtschaftsjahre, DateTime stichtag)
        {
            // Example: Betrag 1000 over AnzahlGesamt 12 gives b = 83.33. Math.Round on a decimal
            // rounds midpoints to even.
            var b = Math.Round(Betrag / AnzahlGesamt, 2);
            decimal aufLos, betrag;
            // With b = 83.33 and AnzahlBeginn 9, AufrundenBeginn gives aufLos = ceiling(749.97) =
            // 750 and betrag 250, and AbrundenBeginn gives 749 and 251. AufrundenRest gives betrag
            // = ceiling(249.99) = 250 and aufLos 750, and AbrundenRest gives 249 and 751. Any
            // other setting keeps 749.97 and 250.03 unrounded.
            if (Rundung == RechnungsabgrenzungRundung.AufrundenBeginn)
            {
                aufLos = Math.Ceiling(b * AnzahlBeginn);
                betrag = Betrag - aufLos;
            }
            else if (Rundung == RechnungsabgrenzungRundung.AbrundenBeginn)
            {
                aufLos = Math.Floor(b * AnzahlBeginn);
                betrag = Betrag - aufLos;
            }
            else if (Rundung == RechnungsabgrenzungRundung.AufrundenRest)
            {
                betrag = Math.Ceiling(b * (AnzahlGesamt - AnzahlBeginn));
                aufLos = Betrag - betrag;
            }
            else if (Rundung == RechnungsabgrenzungRundung.AbrundenRest)
            {
                betrag = Math.Floor(b * (AnzahlGesamt - AnzahlBeginn));
                aufLos = Betrag - betrag;
            }
            else
            {
                aufLos = b * AnzahlBeginn;
                betrag = Betrag - aufLos;
            }

            // Running sum of month counts of the intervals passed so far. It carries over from the
            // first loop into the second, so the later-year loop knows how many months precede
            // each interval.
            int towed = 0;
            var intervalle = GetIntervalle(wirtschaftsjahre, out DrariRia.Wirtschaftsjahr beginnWj);
            if (intervalle.TryGetValue(beginnWj, out List<Tuple<DateTime, DateTime, int>> anf))
            {
                foreach (var i in anf)
                {
                    towed += i.Item3;
                    if (stichtag < i.Item1 || stichtag > i.Item2)
                        continue;

                    // The interval that completes AnzahlBeginn, or that ends on Faelligdatum, gets
                    // aufLos minus the rate for the earlier months. Example, monthly with
                    // AufrundenBeginn as above: months one to eight get 83.33 each, and the ninth
                    // gets 750 - 83.33 * 8 = 83.36.
                    if (towed == AnzahlBeginn || (Faelligdatum != DateTime.MinValue && Faelligdatum == i.Item2))
                        return aufLos - b * (towed - i.Item3);
                    else
                        return b * i.Item3;
                }
            }

            // Intervals of every year other than the starting one, in the dictionary's enumeration
            // order.
            foreach (var i in intervalle.Where(i => i.Key != beginnWj).SelectMany(i => i.Value))
            {
                towed += i.Item3;
                if (stichtag < i.Item1 || stichtag > i.Item2)
                    continue;

                // Same closing rule for the remainder. Continuing the example, months ten and
                // eleven get 83.33 and month twelve gets 250 - 83.33 * 2 = 83.34, so the twelve
                // amounts add up to exactly 1000.
                if (towed == AnzahlGesamt || (Faelligdatum != DateTime.MinValue && Faelligdatum == i.Item2))
                    return betrag - b * (towed - AnzahlBeginn - i.Item3);
                else
                    return b * i.Item3;
            }

            // Reached when stichtag lies in none of the counted intervals, for example before
            // Belegdatum or after the last counted month.
            return decimal.Zero;
        }

        /// <summary>
        /// Tests whether an existing booking matches this deferral closely enough to count as its
        /// activation. Its Quelle must be neither Dauerbuchung nor Rechnungsabgrenzung. Type,
        /// amount type, side, accounts, tax key, cost centre, cost unit and SbExport must all
        /// match. A Betrag of zero on this deferral accepts any amount.
        /// </summary>
        public bool IsValidAktivierungsbuchungData(BuchungBilanz buchung)
        {
            return buchung.Quelle != Buchungsquellen.Dauerbuchung &&
                   buchung.Quelle != Buchungsquellen.Rechnungsabgrenzung &&
                   buchung.Typ == Typ &&
                   buchung.BetragTyp == BetragTyp &&
                   (Betrag == decimal.Zero || buchung.Betrag == Betrag) &&
                   buchung.SollHaben == SollHaben &&
                   buchung.KontoId == KontoId &&
                   buchung.GKontoId == GKontoId &&
                   buchung.SteuerschluesselId == SteuerschluesselId &&
                   buchung.KostenstelleId == KostenstelleId &&
                   buchung.KostentraegerId == KostentraegerId &&
                   buchung.SbExport == SbExport;
        }

        /// <summary>
        /// Builds the deferral's intervals per fiscal year, keyed by year, with Item3 holding the
        /// months each interval counts for. Years before the one containing Belegdatum are skipped.
        /// That year, returned as beginnWj, receives intervals from Belegdatum up to AnzahlBeginn
        /// months. Later years continue up to AnzahlGesamt. A year yielding no interval gets no
        /// entry, and the method throws InvalidOperationException when no year contains Belegdatum.
        /// </summary>
        public Dictionary<DrariRia.Wirtschaftsjahr, List<Tuple<DateTime, DateTime, int>>> GetIntervalle(IEnumerable<DrariRia.Wirtschaftsjahr> wirtschaftsjahre, out DrariRia.Wirtschaftsjahr beginnWj)
        {
            if(wirtschaftsjahre==null)
                throw new ArgumentNullException("wirtschaftsjahre");
            beginnWj = null;
            // A sorted copy is used, so the caller's sequence keeps its order and is enumerated
            // only once.
            var wirtschaftsjahreList = new List<DrariRia.Wirtschaftsjahr>(wirtschaftsjahre);
            wirtschaftsjahreList.Sort((x, y) => x.Beginndatum.CompareTo(y.Beginndatum));
            var dict = new Dictionary<DrariRia.Wirtschaftsjahr, List<Tuple<DateTime, DateTime, int>>>(wirtschaftsjahreList.Count);
            int towed = 0;
            foreach (var w in wirtschaftsjahreList)
            {
                if (beginnWj == null)
                {
                    if (w.IsDatumInWj(Belegdatum))
                    {
                        beginnWj = w;
                        // With AnzahlBeginn of 0 the starting year gets no entry and towed stays
                        // 0, so the later years have to supply all AnzahlGesamt months.
                        if (AnzahlBeginn != 0)
                        {
                            var ll = new List<Tuple<DateTime, DateTime, int>>(AnzahlBeginn);
                            foreach (var i in GetIntervalle(beginnWj, Intervall, Belegdatum, Faelligdatum))
                            {
                                towed += i.Item3;
                                // An interval that would overshoot keeps its dates, but its count
                                // is cut to the months still missing. Example: quarterly intervals
                                // with AnzahlBeginn 4 give a count of 3, then 3 trimmed to 1, and
                                // the loop stops.
                                if (towed > AnzahlBeginn)
                                {
                                    ll.Add(new Tuple<DateTime, DateTime, int>(i.Item1, i.Item2, AnzahlBeginn - (towed - i.Item3)));
                                    towed = AnzahlBeginn;
                                }
                                else
                                    ll.Add(i);
                                if (towed == AnzahlBeginn)
                                    break;
                            }
                            if(ll.Count>0)
                                dict.Add(beginnWj, ll);
                        }
                    }
                }
                else
                {
                    // Checked once per year, so every year after the total has been reached is
                    // left out.
                    if (towed == AnzahlGesamt)
                        break;
                    var ll = new List<Tuple<DateTime, DateTime, int>>(AnzahlGesamt - AnzahlBeginn);
                    // Later years are not clipped at the start (DateTime.MinValue is passed), only
                    // at Faelligdatum.
                    foreach (var i in GetIntervalle(w, Intervall, DateTime.MinValue, Faelligdatum))
                    {
                        towed += i.Item3;
                        if (towed > AnzahlGesamt)
                        {
                            ll.Add(new Tuple<DateTime, DateTime, int>(i.Item1, i.Item2, AnzahlGesamt - (towed - i.Item3)));
                            towed = AnzahlGesamt;
                        }
                        else
                            ll.Add(i);
                        if (towed == AnzahlGesamt)
                            break;
                    }
                    if (ll.Count > 0)
                        dict.Add(w, ll);
                }
            }
            if (beginnWj == null)
                throw new InvalidOperationException(string.Format("Baginndatum {0} befindet sich nicht in den Wirtschaftsjahren des Mandanten.", Belegdatum));
            return dict;
        }

        /// <summary>
        /// Lazily yields one fiscal year's intervals as start, end and month count, clipped to
        /// intervallBeginn and intervallEnde. An intervallEnde of DateTime.MinValue means no upper
        /// limit. Because this is an iterator, the null check and the exception for an unknown
        /// interval type fire only when the result is first enumerated.
        /// </summary>
        public static IEnumerable<Tuple<DateTime, DateTime,int>> GetIntervalle(DrariRia.Wirtschaftsjahr wirtschaftsjahr, DauerbuchungIntervall intervallTyp, DateTime intervallBeginn, DateTime intervallEnde)
        {
            // Clips one interval to the requested range. It returns false for an interval ending
            // before intervallBeginn, which the caller skips. It returns false with stop set for
            // one starting after intervallEnde, and the caller then stops, because later intervals
            // start later still. changed reports whether either bound was moved.
            bool mod(ref DateTime beginn, ref DateTime ende, out bool changed, out bool stop)
            {
                changed = stop = false;
                if (ende < intervallBeginn)
                    return false;
                else if (intervallEnde != DateTime.MinValue && beginn > intervallEnde)
                {
                    stop = true;
                    return false;
                }

                if (beginn < intervallBeginn)
                {
                    beginn = intervallBeginn;
                    changed = true;
                }

                if (intervallEnde != DateTime.MinValue && ende > intervallEnde)
                {
                    ende = intervallEnde;
                    changed = true;
                }

                return true;
            }

            if (wirtschaftsjahr == null)
                throw new ArgumentNullException("wirtschaftsjahr");

            if (intervallTyp == DauerbuchungIntervall.Monatlich)
            {
                // Monthly intervals come from the year's months and always count as 1, even when
                // clipped to part of a month.
                foreach (var m in wirtschaftsjahr.GetMonate())
                {
                    var beginn = m.Item1;
                    var ende = m.Item2;
                    if (mod(ref beginn, ref ende, out _, out bool stop))
                        yield return new Tuple<DateTime, DateTime, int>(beginn, ende, 1);
                    else if (stop)
                        break;
                }
            }
            else
            {
                DateTime beginn, ende;
                int l;
                beginn = wirtschaftsjahr.Beginndatum;
                // Non-monthly intervals follow the calendar: the first ends at the end of the
                // quarter, half-year or year containing the fiscal year's start, and l is the
                // interval length in months. Example: a quarterly year starting 1 Aug gets a first
                // end of 30 Sep.
                if (intervallTyp == DauerbuchungIntervall.Vierteljaehrlich)
                {
                    if (beginn.Month >= 10)
                        ende = new DateTime(beginn.Year, 12, DateTime.DaysInMonth(beginn.Year, 12));
                    else if (beginn.Month >= 7)
                        ende = new DateTime(beginn.Year, 9, DateTime.DaysInMonth(beginn.Year, 9));
                    else if (beginn.Month >= 4)
                        ende = new DateTime(beginn.Year, 6, DateTime.DaysInMonth(beginn.Year, 6));
                    else
                        ende = new DateTime(beginn.Year, 3, DateTime.DaysInMonth(beginn.Year, 3));
                    l = 3;
                }
                else if (intervallTyp == DauerbuchungIntervall.Halbjaehrlich)
                {
                    ende = beginn.Month >= 7 ? new DateTime(beginn.Year, 12, DateTime.DaysInMonth(beginn.Year, 12)) : new DateTime(beginn.Year, 6, DateTime.DaysInMonth(beginn.Year, 6));
                    l = 6;
                }
                else if (intervallTyp == DauerbuchungIntervall.Jaehrlich)
                {
                    ende = new DateTime(beginn.Year, 12, DateTime.DaysInMonth(beginn.Year, 12));
                    l = 12;
                }
                else
                {
                    throw new InvalidOperationException(string.Format("Intervall {0} ist ungültig.", intervallTyp));
                }

                while (ende <= wirtschaftsjahr.Endedatum)
                {
                    // A clipped interval counts its actual calendar months through CalcMonths,
                    // while an unclipped one counts l.
                    if (mod(ref beginn, ref ende, out bool changed, out bool stop))
                        yield return new Tuple<DateTime, DateTime, int>(beginn, ende, changed ? CalcMonths(beginn, ende) : l);
                    else if (stop)
                        yield break;
                    // The next interval starts the day after the current end. AddMonths keeps the
                    // day number, so the end is then pushed to the last day of its month. Example:
                    // 30 Sep plus 3 months is 30 Dec, which is corrected to 31 Dec.
                    beginn = ende.AddDays(1);
                    ende = ende.AddMonths(l);
                    var dim = DateTime.DaysInMonth(ende.Year, ende.Month);
                    if (ende.Day != dim)
                        ende = new DateTime(ende.Year, ende.Month, dim);
                }

                // When the fiscal year ends inside an interval, the part from the next start to
                // the year's end is yielded with its own month count. Example: a year running 1
                // Feb to 31 Jan with quarterly intervals leaves the loop after 31 Dec. The next
                // start, 1 Jan, lies in the year, so 1 Jan to 31 Jan is yielded with a count of 1.
                if (wirtschaftsjahr.IsDatumInWj(beginn) && ende > wirtschaftsjahr.Endedatum)
                {
                    var e = wirtschaftsjahr.Endedatum;
                    if (mod(ref beginn, ref e, out _, out _))
                        yield return new Tuple<DateTime, DateTime, int>(beginn, e, CalcMonths(beginn, e));
                }
            }
        }
        #endregion

        #endregion
    }
}

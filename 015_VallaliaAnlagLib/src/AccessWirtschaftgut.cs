/*
 * Holds the data of one asset as a mutable record: numbers and texts, account and cost assignment,
 * Afa and Safa values, dates, the G-prefixed field group and the Kfz-prefixed field group. Every
 * public member is a plain property over one private field, with no validation, derived values or
 * change notification, so callers may fill and read it in any order. Values that look related,
 * such as Restbuchwert and VergleichRestbuchwert or the Safa amounts, are stored separately, and
 * nothing here keeps them consistent.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Marked Serializable, so field-based serializers write the private fields by name; renaming,
    /// retyping or removing a field changes the serialized form.
    /// </summary>
    [Serializable]
    public class AccessWirtschaftgut
    {
        #region Member Variablen

        /// <summary>
        /// Unset members keep their type defaults: 0 for numbers, null for strings, false for
        /// flags, DateTime.MinValue for dates and Guid.Empty for Guids.
        /// </summary>
        private long afaCode;
        private long afaCodeSr;
        /// <summary>
        /// Held as an int rather than a bool, so any integer is accepted.
        /// </summary>
        private int beweglich;
        /// <summary>
        /// No date in this class is nullable. A date that was never set reads as DateTime.MinValue,
        /// and callers have to treat that value as empty themselves.
        /// </summary>
        private DateTime anschaffungsDatum;
        private int konto;
        private string kontobezeichnung;
        private long kostenstelle;
        private long kostentraeger;
        private string kostenstelleBez;
        private string kostentraegerBez;
        private int monateAfa;
        private int regelJahr1;
        private string wgBezeichnung;
        private long wgNummer;
        private string wgStandort;
        private bool zustandNeu;
        private decimal ahk;
        private decimal prozent;
        private decimal restbuchwert;
        private int restnutzungsdauer;
        private DateTime beginnAbschreibung;
        private long sAfaCode;
        private string safaText;
        private decimal safaVolumen;
        private decimal safaVerbraucht;
        private decimal safaOffen;
        private DateTime safaEnde;
        private bool isEinkommensteuer;
        private int wgArt;
        /// <summary>
        /// Holds whatever AfaZeitraum the caller assigns; the class does not read it.
        /// </summary>
        private AfaZeitraum uebernahmeFuerZeitraum;
        private decimal bemessungsGrundlage;
        private bool ausGesperrtemZeitraum;
        /// <summary>
        /// The only field initializer in the class, so a new object reports Zahlungsreihe as its
        /// acquisition origin until a caller sets something else.
        /// </summary>
        private Buchungsarten anschaffungBuchungsherkunft = Buchungsarten.Zahlungsreihe;
        private long anschaffungErfassungsnummer;
        private string suchname;
        private string wgIdNr;
        private string bemerkung;
        private bool hasVollabgang;
        private DateTime buchungsdatum;
        private DateTime buchungsdatumVollabgang;
        /// <summary>
        /// An int, unlike the decimal amounts around it, so fractional values cannot be stored
        /// here.
        /// </summary>
        private int wgErinnerungswert;
        private BetrachtungBilanz betrachtung;
        /// <summary>
        /// A plain flag set from outside; the class does not compute it from the amounts.
        /// </summary>
        private bool invalidHrIab;
        
        // Anlagengitterdaten
        private bool hasGebGrundDaten;
        private string gBezeichnung;
        private string gEigentuemer;
        private decimal gEinheitswertBetrag;
        private DateTime gEinheitswertDatum;
        private string gFlurnummer;
        private decimal gGewerbeflaeche;
        private string gGrundbuchamt;
        private decimal gGrundflaeche;
        private decimal gKaufpreis;
        private string gNotar;
        private string gNotarrolle;
        private decimal gNutzflaeche;
        private string gOrt;
        private string gPlz;
        private string gStrasse;
        private decimal gWohnflaeche;
        
        /// <summary>
        /// Flag for the Kfz group, set independently of the Kfz fields below; the fields can hold
        /// values while it is false.
        /// </summary>
        private bool hasFahrzeugdaten;
        private DateTime kfzAsuBis;
        private DateTime kfzErstzulassung;
        private string kfzFahrer;
        private DateTime kfzFahrerDatum;
        private string kfzFahrgestellnummer;
        private string kfzFuehrerscheinklasse;
        private decimal kfzHaftpflichtBetrag;
        private decimal kfzHaftpflichtSatz;
        private string kfzHersteller;
        private decimal kfzKaskoBetrag;
        private decimal kfzKaskoSatz;
        private string kfzKennzeichen;
        private string kfzLieferant;
        private DateTime kfzLieferdatum;
        private decimal kfzRechnungsbetrag;
        private DateTime kfzRechnungsdatum;
        private string kfzRechnungsnummer;
        private DateTime kfzTuevBis;
        private string kfzVersichertBei;
        private string kfzVersicherungsNummer;

        private decimal kumLaufendAfaVjAnlagengitter; // noch von der Übergabesitzung
        private int buchungsschluessel;
        private DateTime afaArtGeaendertAb;
        private string buchungsschluesselText;
        private string neueAfaArtBezeichnung;
        private long afaCodeNeueAfaArt;
        /// <summary>
        /// Separate from kumLaufendAfaVjAnlagengitter above; both have similar names but neither is
        /// derived from the other.
        /// </summary>
        private decimal kumLaufendeAfaVJJournal;
        private int restNdNeu;

        /// <summary>
        /// Kept apart from buchungsschluessel, so a key and amount stored here do not change the
        /// main posting key.
        /// </summary>
        private int buchungsschluessel31;
        private decimal betrag31;
        
        /// <summary>
        /// Readonly only fixes the reference; the list contents can still change.
        /// </summary>
        private readonly List<AfaAccessAfaBuchung> afaBuchungenUebernahmeZeitraum;
        private decimal firmenUebergabeAfaKum;
        private decimal firmenUebergabeSafaKum;
        private decimal vergleichRestbuchwert;
        private int vergleichRestnutzungsdauer;
        private decimal vergleichLaufendeAfa;

        /// <summary>
        /// The three Guids are independent of the numeric codes afaCode, afaCodeSr and sAfaCode,
        /// and a Guid that was never set equals Guid.Empty.
        /// </summary>
        private Guid afaArtHrGuid;
        private Guid afaArtSrGuid;
        private Guid sAfaArtSrGuid;
        private decimal ahkMinderungIAB;

        #endregion

        #region Konstruktor
        public AccessWirtschaftgut()
        {
            // Creating the list here means it is never null for an object built through this
            // constructor.
            this.afaBuchungenUebernahmeZeitraum = new List<AfaAccessAfaBuchung>();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Every property from here on reads or writes its backing field directly, with no range
        /// checks or conversions.
        /// </summary>
        public long AfaCode
        {
            get { return afaCode; }
            set { afaCode = value; }
        }

        /// <summary>
        /// Separate from AfaCode; setting one leaves the other unchanged.
        /// </summary>
        public long AfaCodeSr
        {
            get { return afaCodeSr; }
            set { afaCodeSr = value; }
        }

        public int Beweglich
        {
            get { return beweglich; }
            set { beweglich = value; }
        }

        /// <summary>
        /// Separate from BeginnAbschreibung; neither date is derived from the other.
        /// </summary>
        public DateTime AnschaffungsDatum
        {
            get { return anschaffungsDatum; }
            set { anschaffungsDatum = value; }
        }

        public DateTime BeginnAbschreibung
        {
            get { return beginnAbschreibung; }
            set { beginnAbschreibung = value; }
        }

        public int Konto
        {
            get { return konto; }
            set { konto = value; }
        }

        public string KontoBezeichnung
        {
            get { return kontobezeichnung; }
            set { kontobezeichnung = value; }
        }

        public long Kostenstelle
        {
            get { return kostenstelle; }
            set { kostenstelle = value; }
        }

        public long Kostentraeger
        {
            get { return kostentraeger; }
            set { kostentraeger = value; }
        }

        public string KostenstelleBez
        {
            get { return kostenstelleBez; }
            set { kostenstelleBez = value; }
        }

        public string KostentraegerBez
        {
            get { return kostentraegerBez; }
            set { kostentraegerBez = value; }
        }

        /// <summary>
        /// Accepts any int, including zero and negative values.
        /// </summary>
        public int MonateAfa
        {
            get { return monateAfa; }
            set { monateAfa = value; }
        }

        public int RegelJahr1
        {
            get { return regelJahr1; }
            set { regelJahr1 = value; }
        }

        public string WgBezeichnung
        {
            get { return wgBezeichnung; }
            set { wgBezeichnung = value; }
        }

        public long WgNummer
        {
            get { return wgNummer; }
            set { wgNummer = value; }
        }

        public string WgStandort
        {
            get { return wgStandort; }
            set { wgStandort = value; }
        }

        public bool ZustandNeu
        {
            get { return zustandNeu; }
            set { zustandNeu = value; }
        }

        /// <summary>
        /// Stored as given. AhkMinderungIAB further down is not subtracted from it anywhere in this
        /// class.
        /// </summary>
        public decimal Ahk
        {
            get { return ahk; }
            set { ahk = value; }
        }

        /// <summary>
        /// Stored on its own and not computed from Ahk.
        /// </summary>
        public decimal Bemessungsgrundlage
        {
            get { return bemessungsGrundlage; }
            set { bemessungsGrundlage = value; }
        }

        /// <summary>
        /// No range is enforced, so the class does not decide whether a value like 20 or 0.2 is
        /// meant.
        /// </summary>
        public decimal Prozent
        {
            get { return prozent; }
            set { prozent = value; }
        }

        /// <summary>
        /// Restbuchwert and VergleichRestbuchwert are independent fields; updating one does not
        /// touch the other.
        /// </summary>
        public decimal Restbuchwert
        {
            get { return restbuchwert; }
            set { restbuchwert = value; }
        }

        public decimal VergleichRestbuchwert
        {
            get { return vergleichRestbuchwert; }
            set { vergleichRestbuchwert = value; }
        }

        public decimal VergleichLaufendeAfa
        {
            get { return vergleichLaufendeAfa; }
            set { vergleichLaufendeAfa = value; }
        }

        /// <summary>
        /// Like Restnutzungsdauer, VergleichRestnutzungsdauer further down is stored separately and
        /// is never synchronised with it.
        /// </summary>
        public int Restnutzungsdauer
        {
            get { return restnutzungsdauer; }
            set { restnutzungsdauer = value; }
        }

        public int VergleichRestnutzungsdauer
        {
            get { return vergleichRestnutzungsdauer; }
            set { vergleichRestnutzungsdauer = value; }
        }

        /// <summary>
        /// Exposes the field sAfaCode.
        /// </summary>
        public long SafaCode
        {
            get { return sAfaCode; }
            set { sAfaCode = value; }
        }

        public string SafaText
        {
            get { return safaText; }
            set { safaText = value; }
        }

        public decimal SafaVolumen
        {
            get { return safaVolumen; }
            set { safaVolumen = value; }
        }

        public decimal SafaVerbraucht
        {
            get { return safaVerbraucht; }
            set { safaVerbraucht = value; }
        }

        /// <summary>
        /// SafaOffen is stored, not computed as SafaVolumen minus SafaVerbraucht, so a caller that
        /// changes either amount has to update this value as well.
        /// </summary>
        public decimal SafaOffen
        {
            get { return safaOffen; }
            set { safaOffen = value; }
        }

        public DateTime SafaEnde
        {
            get { return safaEnde; }
            set { safaEnde = value; }
        }
        public bool IsEinkommensteuer
        {
            get { return this.isEinkommensteuer; }
            set { this.isEinkommensteuer = value; }
        }

        public int WgArt
        {
            get { return this.wgArt; }
            set { this.wgArt = value; }
        }

        public AfaZeitraum UebernahmeFuerZeitraum
        {
            get { return uebernahmeFuerZeitraum; }
            set { uebernahmeFuerZeitraum = value; }
        }

        /// <summary>
        /// A plain flag; the class itself never checks it against any period.
        /// </summary>
        public bool AusGesperrtemZeitraum
        {
            get { return ausGesperrtemZeitraum; }
            set { ausGesperrtemZeitraum = value; }
        }

        /// <summary>
        /// Starts as Zahlungsreihe from the field initializer rather than from the enum default.
        /// </summary>
        public Buchungsarten AnschaffungBuchungsherkunft
        {
            get { return anschaffungBuchungsherkunft; }
            set { anschaffungBuchungsherkunft = value; }
            
        }

        public long AnschaffungErfassungsnummer
        {
            get { return anschaffungErfassungsnummer; }
            set { anschaffungErfassungsnummer = value; }
        }

        public string Suchname
        {
            get { return suchname; }
            set { suchname = value; }
        }

        public string WgIdNr
        {
            get { return wgIdNr; }
            set { wgIdNr = value; }
        }

        public string Bemerkung
        {
            get { return bemerkung; }
            set { bemerkung = value; }
        }

        /// <summary>
        /// Independent of BuchungsdatumVollabgang; a date can be stored while this flag is false,
        /// and the reverse.
        /// </summary>
        public bool HasVollabgang
        {
            get { return hasVollabgang; }
            set { hasVollabgang = value; }
        }

        public DateTime BuchungsdatumVollabgang
        {
            get { return buchungsdatumVollabgang; }
            set { buchungsdatumVollabgang = value; }
        }

        /// <summary>
        /// Separate from BuchungsdatumVollabgang; each date has its own field.
        /// </summary>
        public DateTime Buchungsdatum
        {
            get { return buchungsdatum; }
            set { buchungsdatum = value; }
        }

        public int WgErinnerungswert
        {
            get { return wgErinnerungswert; }
            set { wgErinnerungswert = value; }
        }

        public BetrachtungBilanz Betrachtung
        {
            get { return betrachtung; }
            set { betrachtung = value; }
        }

        /// <summary>
        /// The caller sets this flag, and no other member of the class reads it.
        /// </summary>
        public bool InvalidHrIab
        {
            get { return invalidHrIab; }
            set { invalidHrIab = value; }
        }

        /// <summary>
        /// Backed by the field that carries the existing remark on its declaration; it has no link
        /// to KumLaufendeAfaVJJournal.
        /// </summary>
        public decimal KumLaufendAfaVjAnlagengitter
        {
            get { return kumLaufendAfaVjAnlagengitter; }
            set { kumLaufendAfaVjAnlagengitter = value; }
        }
        /// <summary>
        /// One of two keys this class stores; Buchungsschluessel31 is held separately.
        /// </summary>
        public int Buchungsschluessel
        {
            get { return buchungsschluessel; }
            set { buchungsschluessel = value; }
        }

        /// <summary>
        /// AfaArtGeaendertAB, NeueAfaArtBezeichnung, AfaCodeNeueAfaArt and RestNdNeu are four
        /// independent values, and the class does not require them to be set together.
        /// </summary>
        public DateTime AfaArtGeaendertAB
        {
            get { return afaArtGeaendertAb; }
            set { afaArtGeaendertAb = value; }
        }

        public string BuchungsschluesselText
        {
            get { return buchungsschluesselText; }
            set { buchungsschluesselText = value; }
        }

        public string NeueAfaArtBezeichnung
        {
            get { return neueAfaArtBezeichnung; }
            set { neueAfaArtBezeichnung = value; }
        }

        public long AfaCodeNeueAfaArt
        {
            get { return afaCodeNeueAfaArt; }
            set { afaCodeNeueAfaArt = value; }
        }

        public decimal KumLaufendeAfaVJJournal
        {
            get { return kumLaufendeAfaVJJournal; }
            set { kumLaufendeAfaVJJournal = value; }
        }

        /// <summary>
        /// Separate from Restnutzungsdauer; setting one leaves the other unchanged.
        /// </summary>
        public int RestNdNeu
        {
            get { return restNdNeu; }
            set { restNdNeu = value; }
        }

        public int Buchungsschluessel31
        {
            get { return buchungsschluessel31; }
            set { buchungsschluessel31 = value; }
        }

        public decimal Betrag31
        {
            get { return betrag31; }
            set { betrag31 = value; }
        }

        #region Anlagengitter
        /// <summary>
        /// Flag for the G-prefixed group below. It is not tied to those fields, so checking it is
        /// left to the caller.
        /// </summary>
        public bool HasGebGrundDaten
        {
            get { return hasGebGrundDaten; }
            set { hasGebGrundDaten = value; }
        }

        public string GBezeichnung
        {
            get { return gBezeichnung; }
            set { gBezeichnung = value; }
        }

        public string GEigentuemer
        {
            get { return gEigentuemer; }
            set { gEigentuemer = value; }
        }

        /// <summary>
        /// Amounts and areas in this group are decimals with no unit or sign checks.
        /// </summary>
        public decimal GEinheitswertBetrag
        {
            get { return gEinheitswertBetrag; }
            set { gEinheitswertBetrag = value; }
        }

        public DateTime GEinheitswertDatum
        {
            get { return gEinheitswertDatum; }
            set { gEinheitswertDatum = value; }
        }

        public string GFlurnummer
        {
            get { return gFlurnummer; }
            set { gFlurnummer = value; }
        }

        public decimal GGewerbeflaeche
        {
            get { return gGewerbeflaeche; }
            set { gGewerbeflaeche = value; }
        }

        public string GGrundbuchamt
        {
            get { return gGrundbuchamt; }
            set { gGrundbuchamt = value; }
        }

        public decimal GGrundflaeche
        {
            get { return gGrundflaeche; }
            set { gGrundflaeche = value; }
        }

        public decimal GKaufpreis
        {
            get { return gKaufpreis; }
            set { gKaufpreis = value; }
        }

        public string GNotar
        {
            get { return gNotar; }
            set { gNotar = value; }
        }

        public string GNotarrolle
        {
            get { return gNotarrolle; }
            set { gNotarrolle = value; }
        }

        public decimal GNutzflaeche
        {
            get { return gNutzflaeche; }
            set { gNutzflaeche = value; }
        }

        public string GOrt
        {
            get { return gOrt; }
            set { gOrt = value; }
        }

        public string GPlz
        {
            get { return gPlz; }
            set { gPlz = value; }
        }

        public string GStrasse
        {
            get { return gStrasse; }
            set { gStrasse = value; }
        }

        public decimal GWohnflaeche
        {
            get { return gWohnflaeche; }
            set { gWohnflaeche = value; }
        }

        /// <summary>
        /// Flag for the Kfz-prefixed group below, set independently of those fields.
        /// </summary>
        public bool HasFahrzeugdaten
        {
            get { return hasFahrzeugdaten; }
            set { hasFahrzeugdaten = value; }
        }

        public DateTime KfzAsuBis
        {
            get { return kfzAsuBis; }
            set { kfzAsuBis = value; }
        }

        public DateTime KfzErstzulassung
        {
            get { return kfzErstzulassung; }
            set { kfzErstzulassung = value; }
        }

        public string KfzFahrer
        {
            get { return kfzFahrer; }
            set { kfzFahrer = value; }
        }

        public DateTime KfzFahrerDatum
        {
            get { return kfzFahrerDatum; }
            set { kfzFahrerDatum = value; }
        }

        public string KfzFahrgestellnummer
        {
            get { return kfzFahrgestellnummer; }
            set { kfzFahrgestellnummer = value; }
        }

        public string KfzFuehrerscheinklasse
        {
            get { return kfzFuehrerscheinklasse; }
            set { kfzFuehrerscheinklasse = value; }
        }

        /// <summary>
        /// Each Betrag and Satz pair is stored separately, and neither value is calculated from the
        /// other.
        /// </summary>
        public decimal KfzHaftpflichtBetrag
        {
            get { return kfzHaftpflichtBetrag; }
            set { kfzHaftpflichtBetrag = value; }
        }

        public decimal KfzHaftpflichtSatz
        {
            get { return kfzHaftpflichtSatz; }
            set { kfzHaftpflichtSatz = value; }
        }

        public string KfzHerstellter
        {
            get { return kfzHersteller; }
            set { kfzHersteller = value; }
        }

        public decimal KfzKaskoBetrag
        {
            get { return kfzKaskoBetrag; }
            set { kfzKaskoBetrag = value; }
        }

        public decimal KfzKaskoSatz
        {
            get { return kfzKaskoSatz; }
            set { kfzKaskoSatz = value; }
        }

        public string KfzKennzeichen
        {
            get { return kfzKennzeichen; }
            set { kfzKennzeichen = value; }
        }

        public string KfzLieferant
        {
            get { return kfzLieferant; }
            set { kfzLieferant = value; }
        }

        public DateTime KfzLieferdatum
        {
            get { return kfzLieferdatum; }
            set { kfzLieferdatum = value; }
        }

        public decimal KfzRechnungsbetrag
        {
            get { return kfzRechnungsbetrag; }
            set { kfzRechnungsbetrag = value; }
        }

        public DateTime KfzRechnungsdatum
        {
            get { return kfzRechnungsdatum; }
            set { kfzRechnungsdatum = value; }
        }

        public string KfzRechnungsnummer
        {
            get { return kfzRechnungsnummer; }
            set { kfzRechnungsnummer = value; }
        }

        public DateTime KfzTuevBis
        {
            get { return kfzTuevBis; }
            set { kfzTuevBis = value; }
        }

        public string KfzVersichertBei
        {
            get { return kfzVersichertBei; }
            set { kfzVersichertBei = value; }
        }

        public string KfzVersicherungsNummer
        {
            get { return kfzVersicherungsNummer; }
            set { kfzVersicherungsNummer = value; }
        }
        #endregion

        public decimal FirmenUebergabeAfaKum
        {
            get { return firmenUebergabeAfaKum; }
            set { firmenUebergabeAfaKum = value; }
        }

        /// <summary>
        /// Exposes the field firmenUebergabeSafaKum.
        /// </summary>
        public decimal FirmenUebergabeSafaK
        {
            get { return firmenUebergabeSafaKum; }
            set { firmenUebergabeSafaKum = value; }
        }
        #endregion
        /// <summary>
        /// These Guid properties sit outside the Public Properties region but behave like the
        /// others.
        /// </summary>
        public Guid AfaArtHrGuid
        {
            get { return afaArtHrGuid; }
            set { afaArtHrGuid = value; }
        }
        public Guid AfaArtSrGuid
        {
            get { return afaArtSrGuid; }
            set { afaArtSrGuid = value; }
        }
        public Guid SafaArtSrGuid
        {
            get { return sAfaArtSrGuid; }
            set { sAfaArtSrGuid = value; }
        }

        /// <summary>
        /// Stored on its own; neither Ahk nor Bemessungsgrundlage is adjusted when it changes.
        /// </summary>
        public decimal AhkMinderungIAB
        {
            get { return ahkMinderungIAB; }
            set { ahkMinderungIAB = value; }     
        }
    }
}

/*
 * Holds one address master record as a change-tracking object. The setters of stored values
 * compare the new value with the old one and set Changed only on a real change. Derived display
 * strings for name and postal line are cached in non-serialized fields, which the setters of their
 * inputs reset to null so the getters rebuild them lazily. Four child collections are created once
 * and refilled in place by the internal Set methods, which also set loaded flags.
 * BeginInit/EndInit nest a counter that mutes list events on two collections and blocks Changed.
 * CreateNewBanklastschrift appends SEPA direct-debit entries and uses GetNewMandatsReferenz to
 * reuse or number mandate references.
 */
namespace Vallalia.Stamm
{
    // Managed-Klasse für Tabelle adresse.
    [System.Serializable()]
    public class Adresse
        : System.ComponentModel.ISupportInitialize
    {
        private string adresscode;
        private string name;
        private string vorname;
        private string kundennummer;

        /// <summary>
        /// Numeric form of kundennummer. Only the Kundennummer setter writes it, so assigning the
        /// kundennummer field directly, as the long constructor does, leaves this value as it was.
        /// </summary>
        private uint kdNummer;
        /// <summary>
        /// When above zero this takes precedence over kdNummer in MdKdNr, and through that in
        /// MdNrAdresscode.
        /// </summary>
        private uint mandantennummer;

        private string strasseNr;
        private string postleitzahl;
        private string ort;
        private string branche;
        private BundeslandEnum bundesLand;
        private string landesKennzeichen;
        private Zahlungsmethoden zahlungsmethode;
        /// <summary>
        /// Copied into every entry created by CreateNewBanklastschrift. That method replaces a
        /// DateTime.MinValue, DateTime.MaxValue or pre-1900 value with a date 30 days before
        /// creation.
        /// </summary>
        private System.DateTime datumSignatur;
        private string mandatsReferenz;
        private uint kanzleigruppe;
        private string anrede;
        private string titel;
        private string titel2;
        private string titel3;
        private string titel4;
        private string position;
        private string abteilung;
        private string postfach;
        private string postleitzahlPostfach;
        /// <summary>
        /// Holds DateTime.MinValue whenever no date after NullDate.Value was supplied. Both the
        /// long constructor and the Geburtsdatum setter apply that rule.
        /// </summary>
        private System.DateTime geburtsdatum;

        private string geburtsname;
        private int zustSbNummer;
        private string briefanrede;
        private string briefanrede2;
        private string landKennung;
        private string idNummer;
        private Vallalia.Familienstaende familienstand;
        private int etlNummer;
        private string rechnungEMail;
        private short cashClearingKonto;
        private System.DateTime gruendungsdatum;
        private string adressinfo;
        private string grussFormel;
        private System.DateTime erstanlage;
        private string erstanlageSachbearbeiter;
        private System.DateTime letzteAenderung;
        private string letzteAenderungSachbearbeiter;
        private string elsterStrasse;
        private string elsterHausnummer;
        private string elsterHausnummerZusatz;
        private string elsterAdressZusatz;
        private string nrAgenturFuerArbeit;
        private bool fullservice;
        private bool steuerbefreiung;
        private RechnungVersandart rechnungVersandart;
        private string selektion1;
        private string selektion2;
        private uint nettotage;
        private uint tageSkonto1;
        private uint tageSkonto2;
        private uint tageSkonto3;
        private uint tageSkonto4;
        private decimal prozentSkonto1;
        private decimal prozentSkonto2;
        private decimal prozentSkonto3;
        private decimal prozentSkonto4;
        private decimal rabatt;
        private uint preisgruppe;
        private string rechnungFax;
        private string unsereKdNummer;

        // Iteratoren

        private bool verknuepfungenLoaded;
        /// <summary>
        /// The loaded flags record whether a child collection was filled by its Set method or
        /// declared complete by SetLoadedFlagsForNew. Outside this class they are read only through
        /// the ...Loaded properties, and nothing here resets them to false.
        /// </summary>
        private bool bankenLoaded;
        private bool kommLoaded;
        private bool selektionenLoaded;
        /// <summary>
        /// Set only by SetBankenLastschriften. SetLoadedFlagsForNew leaves it unchanged, unlike the
        /// other four flags.
        /// </summary>
        private bool bankenlastschriftenLoaded;

        /// <summary>
        /// The four readonly collections are created once in the constructor, and the Set methods
        /// refill them with Clear and AddRange. A reference taken from a getter therefore keeps
        /// pointing at the live collection after a reload.
        /// </summary>
        private readonly Bankverbindungen bankverbindungen;
        /// <summary>
        /// Stays null until SetBankenLastschriften or CreateNewBanklastschrift creates it, so
        /// BankLastschriftDaten can return null on a record where neither has run.
        /// </summary>
        private System.Collections.Generic.List<BankenLastschrift> bankLastschriftDaten;
        private readonly Kommunikationsdaten kommunikationsdaten;
        private readonly AdressenSelektionen selektionsarten;
        private readonly AdressenVerknuepfungen verknuepfteAdressen;
        private bool eRechnungBenachrichtigung;
        private bool eRechnungBenachrichtigungMitAnhang;

        /// <summary>
        /// Nesting depth of BeginInit. While it is above zero, Changed cannot become true. It is
        /// not serialized, so a deserialized copy starts at zero and accepts changes again.
        /// </summary>
        [System.NonSerialized()]
        private int initCounter;
        /// <summary>
        /// Cache for NameVorname. The Name and Vorname setters clear it, and it is not serialized,
        /// so the first read after a change or after deserialization rebuilds it.
        /// </summary>
        [System.NonSerialized()]
        private string nameVorname;
        /// <summary>
        /// Cache for PlzOrt. The StrasseNr, Postleitzahl, PostleitzahlPostfach and Ort setters
        /// clear it. These are all its inputs, including the two that decide
        /// HatStrassenAnschriftAngaben.
        /// </summary>
        [System.NonSerialized()]
        private string plzOrt;
        /// <summary>
        /// Cache for TitelNameVorname, cleared by the Titel, Name and Vorname setters. Titel2 to
        /// Titel4 do not take part in it.
        /// </summary>
        [System.NonSerialized()]
        private string titelNameVorname;
        /// <summary>
        /// Dirty flag. Unlike the caches and initCounter it is serialized, so a serialized copy
        /// keeps its unsaved state.
        /// </summary>
        private bool changed;

        /// <summary>
        /// The four collections are created once here and never replaced later. Fields are written
        /// directly, so a fresh instance starts with Changed false.
        /// </summary>
        public Adresse()
        {
            this.bankverbindungen = new Bankverbindungen();
            this.kommunikationsdaten = new Kommunikationsdaten();
            this.selektionsarten = new AdressenSelektionen();
            this.verknuepfteAdressen = new AdressenVerknuepfungen();
            // These two defaults match the DefaultValue attributes on ERechnungBenachrichtigung
            // (true) and RechnungVersandart (Post).
            this.eRechnungBenachrichtigung = true;
            this.rechnungVersandart = RechnungVersandart.Post;
        }

        // beim Einfuege-ADO-Datensatz bzw. Clonen neue Zeilen noch ohne Referenzen:
        public void SetLoadedFlagsForNew()
        {
            // Declares four collections as loaded, so code that checks these flags treats the
            // empty collections of a new or cloned record as complete. bankenlastschriftenLoaded
            // is not changed here.
            this.bankenLoaded = true;
            this.kommLoaded = true;
            this.selektionenLoaded = true;
            this.verknuepfungenLoaded = true;
        }


        // Adresse(System.String adresscode)
        internal Adresse(string adresscode)
            : this()
        {
            // Chains to the parameterless constructor, so the collections and invoice defaults
            // exist before the code is stored.
            this.adresscode = adresscode;
        }

        // Adresse(System.String adresscode, System.String name, System.String vorname, System.String branche, System.String strasseNr, System.String postleitzahl, System.String ort, System.String kundennummer, System.UInt32 mandantennummer, System.String landesKennzeichen, BundeslandEnum bundesLand, Zahlungsmethoden zahlungsmethode, System.UInt32 kanzleigruppe, System.String anrede, System.String titel, System.String titel2, System.String titel3, System.String titel4, System.String postfach, System.String postleitzahlPostfach, System.DateTime geburtsdatum)
        [System.CLSCompliant(false)]
        protected internal Adresse(string adresscode, string name, string vorname, string branche, string strasseNr,
            string postleitzahl, string ort, string kundennummer, uint mandantennummer, string landesKennzeichen,
            BundeslandEnum bundesLand,
            Zahlungsmethoden zahlungsmethode, uint kanzleigruppe, string anrede, string titel, string titel2,
            string titel3, string titel4, string postfach, string postleitzahlPostfach, System.DateTime geburtsdatum)
            : this(adresscode)
        {
            // Stored values are written straight to the fields rather than through the properties.
            // This keeps Changed false and leaves the display caches empty for a record built from
            // existing data.
            this.adresscode = adresscode;
            this.name = name;
            this.vorname = vorname;
            this.branche = branche;
            this.strasseNr = strasseNr;
            this.postleitzahl = postleitzahl;
            this.ort = ort;
            this.kundennummer = kundennummer;
            this.mandantennummer = mandantennummer;
            this.landesKennzeichen = landesKennzeichen;
            this.bundesLand = bundesLand;
            this.zahlungsmethode = zahlungsmethode;
            this.kanzleigruppe = kanzleigruppe;
            this.anrede = anrede;
            this.titel = titel;
            this.titel2 = titel2;
            this.titel3 = titel3;
            this.titel4 = titel4;
            this.postfach = postfach;
            this.postleitzahlPostfach = postleitzahlPostfach;
            // A date not after NullDate.Value is not stored, leaving geburtsdatum at
            // DateTime.MinValue, the same normalisation the Geburtsdatum setter applies.
            if (geburtsdatum > NullDate.Value)
            {
                this.geburtsdatum = geburtsdatum;
            }
        }

        public string Adresscode
        {
            get { return this.adresscode; }
            set
            {
                // The equality check keeps an unchanged assignment from dirtying the record.
                // String == compares contents, but null and "" count as different, so replacing
                // null with "" still sets Changed. The other setters follow this same pattern.
                if (this.adresscode == value)
                {
                    return;
                }
                this.adresscode = value;
                // While BeginInit is active, Changed ignores true. An assignment during
                // initialisation still stores the value but leaves the record clean.
                this.Changed = true;
            }
        }

        public string Anrede
        {
            get { return this.anrede; }
            set
            {
                if (this.anrede == value)
                {
                    return;
                }
                this.anrede = value;
                this.Changed = true;
            }
        }

        public string Titel
        {
            get { return this.titel; }
            set
            {
                if (this.titel == value)
                {
                    return;
                }
                this.titel = value;
                // Only titelNameVorname uses the title, so nameVorname and plzOrt stay valid.
                this.titelNameVorname = null;
                this.Changed = true;
            }
        }

        public string Titel2
        {
            get { return this.titel2; }
            set
            {
                if (this.titel2 == value)
                {
                    return;
                }
                this.titel2 = value;
                this.Changed = true;
            }
        }

        public string Titel3
        {
            get { return this.titel3; }
            set
            {
                if (this.titel3 == value)
                {
                    return;
                }
                this.titel3 = value;
                this.Changed = true;
            }
        }

        public string Titel4
        {
            get { return this.titel4; }
            set
            {
                if (this.titel4 == value)
                {
                    return;
                }
                this.titel4 = value;
                this.Changed = true;
            }
        }

        public string Position
        {
            get { return this.position; }
            set
            {
                if (this.position == value)
                {
                    return;
                }
                this.position = value;
                this.Changed = true;
            }
        }

        public string Abteilung
        {
            get { return this.abteilung; }
            set
            {
                if (this.abteilung == value)
                {
                    return;
                }
                this.abteilung = value;
                this.Changed = true;
            }
        }

        public string Name
        {
            get { return this.name; }
            set
            {
                if (this.name == value)
                {
                    return;
                }
                this.name = value;
                // Both name caches contain the surname, so both are reset.
                this.nameVorname = null;
                this.titelNameVorname = null;
                this.Changed = true;
            }
        }

        public string Vorname
        {
            get { return this.vorname; }
            set
            {
                if (this.vorname == value)
                {
                    return;
                }
                // Vorname appears in NameVorname and TitelNameVorname, so both caches are reset
                // after the field is stored.
                this.vorname = value;
                this.nameVorname = null;
                this.titelNameVorname = null;
                this.Changed = true;
            }
        }

        [System.ComponentModel.DisplayName("KdNr.")]
        public virtual string Kundennummer
        {
            get { return this.kundennummer; }
            set
            {
                if (this.kundennummer == value)
                {
                    return;
                }
                this.kundennummer = value;
                // Null or empty gives 0. Otherwise uint.TryParse stores the number, or 0 when
                // parsing fails. For example, "00042" gives 42, while "12A", "-5" or anything
                // above 4294967295 gives 0.
                if (string.IsNullOrEmpty(value))
                {
                    this.kdNummer = 0;
                }
                else
                {
                    uint.TryParse(value, out this.kdNummer);
                }
                this.Changed = true;
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.CLSCompliant(false)]
        public virtual uint KdNummer
        {
            // Read-only view of the number parsed in the Kundennummer setter. It has no setter of
            // its own.
            get { return this.kdNummer; }
        }

        [System.ComponentModel.DisplayName("MdNr.")]
        [System.CLSCompliant(false)]
        public virtual uint Mandantennummer
        {
            get { return this.mandantennummer; }
            set
            {
                if (this.mandantennummer == value)
                {
                    return;
                }
                this.mandantennummer = value;
                this.Changed = true;
            }
        }

        public string StrasseNr
        {
            get { return this.strasseNr; }
            set
            {
                if (this.strasseNr == value)
                {
                    return;
                }
                this.strasseNr = value;
                // StrasseNr takes part in HatStrassenAnschriftAngaben, which chooses the postal
                // code PlzOrt uses, so the cache is reset.
                this.plzOrt = null;
                this.Changed = true;
            }
        }

        [System.ComponentModel.DisplayName("PLZ")]
        public string Postleitzahl
        {
            get { return this.postleitzahl; }
            set
            {
                if (this.postleitzahl == value)
                {
                    return;
                }
                this.postleitzahl = value;
                // Postleitzahl is both shown in PlzOrt and part of HatStrassenAnschriftAngaben, so
                // the cache must be rebuilt.
                this.plzOrt = null;
                this.Changed = true;
            }
        }

        public string Postfach
        {
            get { return this.postfach; }
            set
            {
                if (this.postfach == value)
                {
                    return;
                }
                // Postfach feeds only StrassePostfach, which is computed on every read, so no
                // cache is reset here.
                this.postfach = value;
                this.Changed = true;
            }
        }

        public string PostleitzahlPostfach
        {
            get { return this.postleitzahlPostfach; }
            set
            {
                if (this.postleitzahlPostfach == value)
                {
                    return;
                }
                this.postleitzahlPostfach = value;
                // PlzOrt uses this code when the record has no street data, so the cache is reset.
                this.plzOrt = null;
                this.Changed = true;
            }
        }

        public string Ort
        {
            get { return this.ort; }
            set
            {
                if (this.ort == value)
                {
                    return;
                }
                this.ort = value;
                this.plzOrt = null;
                this.Changed = true;
            }
        }

        public string Branche
        {
            get { return this.branche; }
            set
            {
                if (this.branche == value)
                {
                    return;
                }
                this.branche = value;
                this.Changed = true;
            }
        }

        [System.ComponentModel.ReadOnly(true)]
        [System.CLSCompliant(false)]
        public virtual uint MdKdNr
        {
            get
            {
                // Mandantennummer wins whenever it is set. For example, with mandantennummer 0 and
                // Kundennummer "1234", the result is 1234; with mandantennummer 77, the result is
                // 77.
                if (this.mandantennummer > 0)
                {
                    return this.mandantennummer;
                }
                return this.kdNummer;
            }
        }

        public BundeslandEnum Bundesland
        {
            get { return this.bundesLand; }
            set
            {
                if (this.bundesLand == value)
                {
                    return;
                }
                this.bundesLand = value;
                this.Changed = true;
            }
        }

        public string Land
        {
            get { return this.landesKennzeichen; }
            set
            {
                if (this.landesKennzeichen == value)
                {
                    return;
                }
                this.landesKennzeichen = value;
                this.Changed = true;
            }
        }

        public string FullName(bool vornameFirst)
        {
            return this.FullName(vornameFirst, " ");
        }

        public string FullName(bool vornameFirst, string separator)
        {
            if (vornameFirst)
            {
                // With vornameFirst, vorname and separator come before name; otherwise vorname
                // follows name after the separator. NameVorname uses the second form with ", ".
                return Vallalia.Common.Strings.AppendText(this.vorname, separator) + this.name;
            }
            else
            {
                return this.name + Vallalia.Common.Strings.PrependText(this.vorname, separator);
            }
        }

        /// <summary>
        /// Liefert Name ergänzt um Vorname bzw. Titel und Vorname.
        /// </summary>
        public string TitelNameVorname
        {
            get
            {
                // Built once and kept until Titel, Name or Vorname changes. For example, titel
                // "Dr.", name "Berg" and vorname "Anna" give "Dr. Berg, Anna". Without a title it
                // is "Berg, Anna".
                if (this.titelNameVorname == null)
                {
                    if (string.IsNullOrEmpty(this.titel))
                    {
                        this.titelNameVorname = this.name;
                    }
                    else
                    {
                        this.titelNameVorname = this.titel + " " + this.name;
                    }
                    if (!string.IsNullOrEmpty(this.vorname))
                    {
                        // When both name and title are empty, only the first name is returned,
                        // with no leading comma.
                        if (string.IsNullOrEmpty(this.titelNameVorname))
                        {
                            this.titelNameVorname = this.vorname;
                        }
                        else
                        {
                            this.titelNameVorname = this.titelNameVorname + ", " + this.vorname;
                        }
                    }
                }
                return this.titelNameVorname;
            }
        }

        public System.DateTime Geburtsdatum
        {
            get { return this.geburtsdatum; }
            set
            {
                // Any date up to NullDate.Value is stored as DateTime.MinValue. The comparison
                // uses this normalised value, so replacing one such early date with another does
                // not mark the record as changed.
                var newValue = value > NullDate.Value ? value : System.DateTime.MinValue;
                if (this.geburtsdatum == newValue)
                {
                    return;
                }
                this.geburtsdatum = newValue;
                this.Changed = true;
            }
        }

        public string Geburtsname
        {
            get { return this.geburtsname; }
            set
            {
                if (this.geburtsname == value)
                {
                    return;
                }

                this.geburtsname = value;
                this.Changed = true;
            }
        }

        [System.CLSCompliant(false)]
        public uint Kanzleigruppe
        {
            get { return this.kanzleigruppe; }
            set
            {
                if (this.kanzleigruppe == value)
                {
                    return;
                }

                this.kanzleigruppe = value;
                this.Changed = true;
            }
        }

        public Zahlungsmethoden Zahlungsmethode
        {
            get { return this.zahlungsmethode; }
            set
            {
                if (this.zahlungsmethode == value)
                {
                    return;
                }

                this.zahlungsmethode = value;
                this.Changed = true;
            }
        }

        [System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
        public System.DateTime DatumSignatur
        {
            get { return this.datumSignatur; }
            set
            {
                // Unlike Geburtsdatum, this value is stored unnormalised. CreateNewBanklastschrift
                // treats MinValue, MaxValue and pre-1900 dates as missing.
                if (this.datumSignatur == value)
                {
                    return;
                }

                this.datumSignatur = value;
                this.Changed = true;
            }
        }

        public string MandatsReferenz
        {
            get { return this.mandatsReferenz; }
            set
            {
                if (this.mandatsReferenz == value)
                {
                    return;
                }

                this.mandatsReferenz = value;
                this.Changed = true;
            }
        }

        public virtual int ZustSbNummer
        {
            get { return this.zustSbNummer; }
            set
            {
                if (this.zustSbNummer == value)
                {
                    return;
                }

                this.zustSbNummer = value;
                this.Changed = true;
            }
        }

        public string Briefanrede
        {
            get { return this.briefanrede; }
            set
            {
                if (this.briefanrede == value)
                {
                    return;
                }

                this.briefanrede = value;
                this.Changed = true;
            }
        }

        public string Briefanrede2
        {
            get { return this.briefanrede2; }
            set
            {
                if (this.briefanrede2 == value)
                {
                    return;
                }

                this.briefanrede2 = value;
                this.Changed = true;
            }
        }

        public string LandKennung
        {
            get { return this.landKennung; }
            set
            {
                if (this.landKennung == value)
                {
                    return;
                }

                this.landKennung = value;
                this.Changed = true;
            }
        }

        public string IDNummer
        {
            get { return this.idNummer; }
            set
            {
                if (this.idNummer == value)
                {
                    return;
                }

                this.idNummer = value;
                this.Changed = true;
            }
        }

        public Vallalia.Familienstaende Familienstand
        {
            get { return this.familienstand; }
            set
            {
                if (this.familienstand == value)
                {
                    return;
                }

                this.familienstand = value;
                this.Changed = true;
            }
        }

        public int ETLNummer
        {
            get { return this.etlNummer; }
            set
            {
                if (this.etlNummer == value)
                {
                    return;
                }

                this.etlNummer = value;
                this.Changed = true;
            }
        }

        [System.Obsolete("Eigenschaft RechnungVersandart verwenden.", true)]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool EDBilling
        {
            get
            {
                // The Obsolete attribute with error true makes any compiled use an error. The
                // getter derives the answer from RechnungVersandart, returning true for EDBilling
                // or NetArchiv, and the setter discards its value.
                return (this.rechnungVersandart == Vallalia.Stamm.RechnungVersandart.EDBilling ||
                        this.rechnungVersandart == Vallalia.Stamm.RechnungVersandart.NetArchiv);
            }
            set { }
        }

        [System.Obsolete("Eigenschaft RechnungVersandart verwenden.", true)]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool ERechnung
        {
            // Derived from RechnungVersandart like EDBilling. Assignments are ignored and never
            // set Changed.
            get { return (this.rechnungVersandart == Vallalia.Stamm.RechnungVersandart.ERechnung); }
            set { }
        }

        [System.ComponentModel.DefaultValue(typeof(RechnungVersandart), "Post")]
        public RechnungVersandart RechnungVersandart
        {
            get { return this.rechnungVersandart; }
            set
            {
                if (this.rechnungVersandart == value)
                {
                    return;
                }
                this.rechnungVersandart = value;
                // No other field is adjusted when the delivery type changes, so RechnungEMail and
                // RechnungFax keep their values.
                this.Changed = true;
            }
        }

        public string RechnungEMail
        {
            get { return this.rechnungEMail; }
            set
            {
                if (this.rechnungEMail == value)
                {
                    return;
                }
                this.rechnungEMail = value;
                this.Changed = true;
            }
        }

        [System.ComponentModel.DefaultValue(true)]
        public bool ERechnungBenachrichtigung
        {
            get { return this.eRechnungBenachrichtigung; }
            set
            {
                if (this.eRechnungBenachrichtigung == value)
                {
                    return;
                }
                this.eRechnungBenachrichtigung = value;
                this.Changed = true;
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool ERechnungBenachrichtigungMitAnhang
        {
            get { return this.eRechnungBenachrichtigungMitAnhang; }
            set
            {
                if (this.eRechnungBenachrichtigungMitAnhang == value)
                {
                    return;
                }
                this.eRechnungBenachrichtigungMitAnhang = value;
                this.Changed = true;
            }
        }

        public short CashClearingKonto
        {
            get { return this.cashClearingKonto; }
            set
            {
                if (this.cashClearingKonto == value)
                {
                    return;
                }

                this.cashClearingKonto = value;
                this.Changed = true;
            }
        }

        [System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
        public System.DateTime Gruendungsdatum
        {
            get { return this.gruendungsdatum; }
            set
            {
                if (this.gruendungsdatum == value)
                {
                    return;
                }

                // Stored as given. DateConverter and the dd.MM.yyyy display format only affect how
                // the value is shown and edited.
                this.gruendungsdatum = value;
                this.Changed = true;
            }
        }

        public System.DateTime Erstanlage
        {
            get { return this.erstanlage; }
            set
            {
                if (this.erstanlage == value)
                {
                    return;
                }

                // The audit fields are plain setters. Writing them dirties the record like any
                // other property unless BeginInit is active.
                this.erstanlage = value;
                this.Changed = true;
            }
        }

        public string ErstanlageSachbearbeiter
        {
            get { return this.erstanlageSachbearbeiter; }
            set
            {
                if (this.erstanlageSachbearbeiter == value)
                {
                    return;
                }

                this.erstanlageSachbearbeiter = value;
                this.Changed = true;
            }
        }

        public System.DateTime LetzteAenderung
        {
            get { return this.letzteAenderung; }
            set
            {
                if (this.letzteAenderung == value)
                {
                    return;
                }

                this.letzteAenderung = value;
                this.Changed = true;
            }
        }

        public string LetzteAenderungSachbearbeiter
        {
            get { return this.letzteAenderungSachbearbeiter; }
            set
            {
                if (this.letzteAenderungSachbearbeiter == value)
                {
                    return;
                }

                this.letzteAenderungSachbearbeiter = value;
                this.Changed = true;
            }
        }

        public string ElsterStrasse
        {
            get { return this.elsterStrasse; }
            set
            {
                if (this.elsterStrasse == value)
                {
                    return;
                }

                this.elsterStrasse = value;
                this.Changed = true;
            }
        }

        public string ElsterHausnummer
        {
            get { return this.elsterHausnummer; }
            set
            {
                if (this.elsterHausnummer == value)
                {
                    return;
                }

                this.elsterHausnummer = value;
                this.Changed = true;
            }
        }

        public string ElsterHausnummerZusatz
        {
            get { return this.elsterHausnummerZusatz; }
            set
            {
                if (this.elsterHausnummerZusatz == value)
                {
                    return;
                }

                this.elsterHausnummerZusatz = value;
                this.Changed = true;
            }
        }

        public string ElsterAdressZusatz
        {
            get { return this.elsterAdressZusatz; }
            set
            {
                if (this.elsterAdressZusatz == value)
                {
                    return;
                }

                this.elsterAdressZusatz = value;
                this.Changed = true;
            }
        }

        public string NrAgenturFuerArbeit
        {
            get { return this.nrAgenturFuerArbeit; }
            set
            {
                if (this.nrAgenturFuerArbeit == value)
                {
                    return;
                }

                this.nrAgenturFuerArbeit = value;
                this.Changed = true;
            }
        }

        public bool Fullservice
        {
            get { return this.fullservice; }
            set
            {
                if (this.fullservice == value)
                {
                    return;
                }

                this.fullservice = value;
                this.Changed = true;
            }
        }

        public string Adressinfo
        {
            get { return this.adressinfo; }
            set
            {
                if (this.adressinfo == value)
                {
                    return;
                }

                this.adressinfo = value;
                this.Changed = true;
            }
        }

        public string GrussFormel
        {
            get { return this.grussFormel; }
            set
            {
                if (this.grussFormel == value)
                {
                    return;
                }

                this.grussFormel = value;
                this.Changed = true;
            }
        }

        public bool Steuerbefreiung
        {
            get { return this.steuerbefreiung; }
            set
            {
                if (this.steuerbefreiung == value)
                {
                    return;
                }

                this.steuerbefreiung = value;
                this.Changed = true;
            }
        }

        public string Selektion1
        {
            get { return this.selektion1; }
            set
            {
                if (this.selektion1 == value)
                {
                    return;
                }

                this.selektion1 = value;
                this.Changed = true;
            }
        }

        public string Selektion2
        {
            get { return this.selektion2; }
            set
            {
                if (this.selektion2 == value)
                {
                    return;
                }

                this.selektion2 = value;
                this.Changed = true;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool BankenLoaded
        {
            // The loaded properties only report the flags. Reading a collection getter neither
            // checks nor sets them.
            get { return this.bankenLoaded; }
        }


        [System.ComponentModel.Browsable(false)]
        public bool BankenlastschriftenLoaded
        {
            get { return this.bankenlastschriftenLoaded; }
        }

        [System.ComponentModel.Browsable(false)]
        public bool KommunikationLoaded
        {
            get { return this.kommLoaded; }
        }

        [System.ComponentModel.Browsable(false)]
        public bool SelektionenLoaded
        {
            get { return this.selektionenLoaded; }
        }

        [System.ComponentModel.Browsable(false)]
        public bool VerknuepfungenLoaded
        {
            get { return this.verknuepfungenLoaded; }
        }

        public Bankverbindungen Bankverbindungen
        {
            get
            {
                // Returns the live collection, whether or not SetBanken has run. Before loading it
                // is simply empty, not null.
                return this.bankverbindungen;
            }
        }

        public System.Collections.Generic.List<BankenLastschrift> BankLastschriftDaten
        {
            get
            {
                // Unlike the other collections, this one can be null. Callers must check before
                // iterating.
                return this.bankLastschriftDaten;
            }
        }

        public Kommunikationsdaten Kommunikationsdaten
        {
            get
            {
                return this.kommunikationsdaten;
            }
        }

        public AdressenSelektionen Selektionsarten
        {
            get
            {
                return this.selektionsarten;
            }
        }

        public AdressenVerknuepfungen Verknuepfungen
        {
            get
            {
                return this.verknuepfteAdressen;
            }
        }

        #region Managed-Eigenschaften

        /// <summary>
        /// Fehlender Server-Wert, wird nur in RM verwendet (clientseitig bei Neuanlage).
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string MdNrAdresscode
        {
            get
            {
                // For example, MdKdNr 1234 with adresscode "A1" gives "1234 A1", and with an empty
                // code gives "1234". When MdKdNr is 0, the address code is returned as is, even if
                // it is null.
                if (this.MdKdNr > 0)
                {
                    if (string.IsNullOrEmpty(adresscode))
                        return this.MdKdNr.ToString();
                    return string.Concat(this.MdKdNr, " ", this.Adresscode);
                }
                else
                    return Adresscode;
            }
        }

        /// <summary>
        /// Straße und Nummer bzw. Postfach, abhängig von Angaben
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string StrassePostfach
        {
            get
            {
                // A postal code alone also counts as street data, so this can return an empty
                // StrasseNr even when a Postfach is set. "Postfach " plus the number is used only
                // when both PLZ and StrasseNr are empty.
                if (this.HatStrassenAnschriftAngaben)
                {
                    return this.StrasseNr;
                }
                else if (!string.IsNullOrEmpty(this.Postfach))
                {
                    return "Postfach " + this.Postfach;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string PlzOrt
        {
            get
            {
                // For example, PLZ "10115" and Ort "Berlin" give "10115 Berlin". Without street
                // data, PostleitzahlPostfach takes the place of PLZ. When the chosen code is
                // empty, only Ort is used; if that is null, the cache stays null and is recomputed
                // on the next read.
                if (this.plzOrt == null)
                {
                    if (this.HatStrassenAnschriftAngaben)
                    {
                        this.plzOrt = string.IsNullOrEmpty(this.Postleitzahl)
                            ? this.Ort
                            : this.Postleitzahl + " " + this.Ort;
                    }
                    else
                    {
                        this.plzOrt = string.IsNullOrEmpty(this.PostleitzahlPostfach)
                            ? this.Ort
                            : this.PostleitzahlPostfach + " " + this.Ort;
                    }
                }
                return this.plzOrt;
            }
        }


        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string NameVorname
        {
            get
            {
                // Caches FullName(false, ", "), so a surname and first name come out as name,
                // comma, first name until Name or Vorname changes.
                return (this.nameVorname ?? (this.nameVorname = this.FullName(false, ", ")));
            }
        }

        #endregion

        // Iteratoren setzen

        internal void SetBanken(System.Collections.Generic.IEnumerable<Bankverbindung> banken)
        {
            // The null check comes before Clear, so a null argument throws and leaves the current
            // bank data and BankenLoaded unchanged.
            if (banken == null)
                throw new System.ArgumentNullException("banken");
            this.bankverbindungen.Clear();
            this.bankverbindungen.AddRange(banken);
            this.bankenLoaded = true;
        }

        internal void SetKommunikationsdaten(System.Collections.Generic.IEnumerable<Kommunikationseintrag> kommDaten)
        {
            if (kommDaten == null)
                throw new System.ArgumentNullException("kommDaten");
            // Same replace-in-place pattern as SetBanken. These two collections are refilled
            // without muting change events.
            this.kommunikationsdaten.Clear();
            this.kommunikationsdaten.AddRange(kommDaten);
            this.kommLoaded = true;
        }

        internal void SetSelektionsarten(System.Collections.Generic.IEnumerable<AdressenSelektion> selektionen)
        {
            if (selektionen == null)
                throw new System.ArgumentNullException("selektionen");
            // Events are muted during Clear and AddRange so that bound views do not get one
            // notification per item.
            var listChanged = this.selektionsarten.RaiseListChangedEvents;
            this.selektionsarten.RaiseListChangedEvents = false;
            this.selektionsarten.Clear();
            this.selektionsarten.AddRange(selektionen);
            // The flag is set before ResetBindings, so handlers reacting to the reset already see
            // SelektionenLoaded as true.
            this.selektionenLoaded = true;
            // Events are re-enabled with a single ResetBindings only if they were on beforehand.
            // During BeginInit they stay off, and EndInit re-enables them without a reset.
            if (listChanged)
            {
                this.selektionsarten.RaiseListChangedEvents = true;
                this.selektionsarten.ResetBindings();
            }
        }

        internal void SetVerknuepfungen(System.Collections.Generic.IEnumerable<AdressenVerknuepfung> verknuepfungen)
        {
            if (verknuepfungen == null)
                throw new System.ArgumentNullException("verknuepfungen");
            // Same sequence as SetSelektionsarten, applied to the linked addresses.
            var changed = this.verknuepfteAdressen.RaiseListChangedEvents;
            this.verknuepfteAdressen.RaiseListChangedEvents = false;
            this.verknuepfteAdressen.Clear();
            this.verknuepfteAdressen.AddRange(verknuepfungen);
            this.verknuepfungenLoaded = true;
            if (changed)
            {
                this.verknuepfteAdressen.RaiseListChangedEvents = true;
                this.verknuepfteAdressen.ResetBindings();
            }
        }

        internal void SetBankenLastschriften(System.Collections.Generic.IEnumerable<BankenLastschrift> bankenLastschriften)
        {
            if (bankenLastschriften == null)
                throw new System.ArgumentNullException("bankenLastschriften");
            // This list is created on first use instead of in the constructor, then cleared on
            // every later call before the new entries are added.
            if (this.bankLastschriftDaten == null)
            {
                this.bankLastschriftDaten = new System.Collections.Generic.List<Stamm.BankenLastschrift>();
            }
            else
            {
                this.bankLastschriftDaten.Clear();
            }
            this.bankLastschriftDaten.AddRange(bankenLastschriften);
            this.bankenlastschriftenLoaded = true;
        }

        // andere Methoden

        public override string ToString()
        {
            // Null parts concatenate as empty strings. For example, Kundennummer "1234", code
            // "A1", first name "Anna" and surname "Berg" give "1234/A1 Anna Berg".
            return kundennummer + "/" + adresscode + " " + vorname + " " + name;
        }

        protected bool HatStrassenAnschriftAngaben
        {
            get
            {
                // True when either PLZ or StrasseNr is non-empty. It decides between street and
                // Postfach data in StrassePostfach and PlzOrt.
                return (!string.IsNullOrEmpty(this.Postleitzahl) || !string.IsNullOrEmpty(this.StrasseNr));
            }
        }

        public void CreateNewBanklastschrift(Adresse adresse,
            string glaeubigerId,
            string ibanBelastung,
            string requestedMandatsReferenz,
            bool einmaligeAusfuehrung)
        {
            // The list must exist before GetNewMandatsReferenz iterates it, or the foreach there
            // would fail on the first direct debit.
            if (this.bankLastschriftDaten == null)
            {
                this.bankLastschriftDaten = new System.Collections.Generic.List<BankenLastschrift>();
            }
            
            // A one-off debit gets sequence type OOFF and a recurring one gets RCUR.
            // GetNewMandatsReferenz only matches existing entries of the same kind.
            var newBank = new BankenLastschrift()
            {
                Aktuellerseqtp = einmaligeAusfuehrung ? SepaSequenceTypes.OOFF : SepaSequenceTypes.RCUR,
                CreditorId = glaeubigerId,
                DatumErstelast = System.DateTime.Now,
                DatumSignatur = this.DatumSignatur
            };

            // A missing or implausible signature date becomes 30 days before the creation date.
            // For example, an unset DatumSignatur with creation on the 31st gives the 1st of the
            // same month.
            if (newBank.DatumSignatur == System.DateTime.MinValue ||
                newBank.DatumSignatur == System.DateTime.MaxValue ||
                newBank.DatumSignatur < new System.DateTime(1900, 1, 1))
            {
                newBank.DatumSignatur = newBank.DatumErstelast.AddDays(-30);
            }

            newBank.IbanBelastung = ibanBelastung;
            // The fallback uses KdNummer of the passed address, not of this instance. It stays in
            // place only if GetNewMandatsReferenz returns an empty result.
            newBank.MandatsReferenz = string.IsNullOrEmpty(requestedMandatsReferenz)
                ? adresse.KdNummer.ToString()
                : requestedMandatsReferenz;
            // The search receives the requested reference, not the KdNummer fallback. With no
            // request and no active match, it returns the empty request and the fallback remains.
            var mandatsReferenz = this.GetNewMandatsReferenz(glaeubigerId, ibanBelastung, requestedMandatsReferenz, einmaligeAusfuehrung);
            if (!string.IsNullOrEmpty(mandatsReferenz))
            {
                newBank.MandatsReferenz = mandatsReferenz;
            }
            // The entry is added only after the search, so it is never compared with itself.
            this.BankLastschriftDaten.Add(newBank);
        }

        private string GetNewMandatsReferenz(string glaeubigerId, string ibanBelastung, string requestedMandatsReferenz, bool einmaligeAusfuehrung)
        {
            // Becomes true once a matching mandate has ended. From then on, later entries match on
            // creditor and IBAN alone, whatever their reference.
            bool mandatsSearch = false;
            // 1. ist requestedMandsReferenz bzw. glaeubiger oder set? => ja dann Array durchgehen und doppelte??
            // 2. bei doppelten Mandsref-Anforderung fortlaufende Nummer anhängen
            foreach (var bank in this.BankLastschriftDaten)
            {
                // An entry matches on equal creditor and IBAN, plus either no requested reference,
                // the same reference, or an earlier expired match.
                if ((string.IsNullOrEmpty(requestedMandatsReferenz) || bank.MandatsReferenz == requestedMandatsReferenz || mandatsSearch) &&
                    bank.CreditorId == glaeubigerId && ibanBelastung == bank.IbanBelastung)
                {
                    // Entries of the other kind are skipped, so a one-off request never reuses a
                    // recurring mandate and a recurring request never reuses a one-off.
                    if (einmaligeAusfuehrung && bank.Aktuellerseqtp != SepaSequenceTypes.OOFF ||
                        !einmaligeAusfuehrung && bank.Aktuellerseqtp == SepaSequenceTypes.OOFF)
                    {
                        continue;
                    }

                    // An end date that is unset, MaxValue, before 1900 or in the future marks the
                    // mandate as active. Its reference is then returned at once, so later entries
                    // are not examined.
                    if (bank.MandatsEnde == System.DateTime.MinValue ||
                        bank.MandatsEnde == System.DateTime.MaxValue ||
                        bank.MandatsEnde < new System.DateTime(1900, 1, 1) ||
                        bank.MandatsEnde > System.DateTime.Now)
                    {
                        return bank.MandatsReferenz;
                    }

                    mandatsSearch = true;
                }
            }

            // No matching mandate had ended, so the requested reference is returned unchanged,
            // even if it is null or empty.
            if (!mandatsSearch)
            {
                return requestedMandatsReferenz;
            }

            // Appends "-1", "-2" and so on until no stored reference matches. For example, request
            // "M7" with "M7-1" already present returns "M7-2".
            var index = 0;
            var set = false;
            string result = null;
            do
            {
                index++;
                result = requestedMandatsReferenz + "-" + index;
                set = true;
                foreach (var bank in this.BankLastschriftDaten)
                {
                    // ToLower on both sides makes the comparison case-insensitive, so an existing
                    // "m7-1" also blocks "M7-1".
                    if (bank.MandatsReferenz.ToLower() != result.ToLower())
                        continue;

                    set = false;
                    break;
                }
            } while (!set);
            return result;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public virtual void BeginInit()
        {
            // Only the outermost call mutes events on the selection and link collections. Nested
            // calls just raise the counter.
            if (++this.initCounter == 1)
            {
                this.selektionsarten.RaiseListChangedEvents = false;
                this.verknuepfteAdressen.RaiseListChangedEvents = false;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public virtual void EndInit()
        {
            // Events resume only when the counter returns to zero. No ResetBindings is raised
            // here.
            if (--this.initCounter == 0)
            {
                this.selektionsarten.RaiseListChangedEvents = true;
                this.verknuepfteAdressen.RaiseListChangedEvents = true;
            }
        }

        public virtual bool Changed
        {
            get
            {
                return this.changed;
            }
            set
            {
                if (value == this.changed)
                {
                    return;
                }
                // While initCounter is above zero, only false is accepted. True is silently
                // dropped, and the record does not become dirty later when EndInit runs.
                if (this.initCounter == 0 || !value)
                {
                    this.changed = value;
                }
            }
        }
        [System.CLSCompliant(false)]
        public uint Nettotage
        {
            get { return this.nettotage; }
            set
            {
                // Payment-term fields use the same compare-then-mark pattern as the properties
                // above, in a condensed form.
                if (this.nettotage == value) return;
                this.nettotage = value;
                Changed = true;
            }
        }
        [System.CLSCompliant(false)]
        public uint TageSkonto1
        {
            get { return this.tageSkonto1; }
            set
            {
                if (this.tageSkonto1 == value) return;
                this.tageSkonto1 = value;
                Changed = true;
            }
        }
        [System.CLSCompliant(false)]
        public uint TageSkonto2
        {
            get { return this.tageSkonto2; }
            set
            {
                if (this.tageSkonto2 == value) return;
                this.tageSkonto2 = value;
                Changed = true;
            }
        }
        [System.CLSCompliant(false)]
        public uint TageSkonto3
        {
            get { return this.tageSkonto3; }
            set
            {
                if (this.tageSkonto3 == value) return;
                this.tageSkonto3 = value;
                Changed = true;
            }
        }
        [System.CLSCompliant(false)]
        public uint TageSkonto4
        {
            get { return this.tageSkonto4; }
            set
            {
                if (this.tageSkonto4 == value) return;
                this.tageSkonto4 = value;
                Changed = true;
            }
        }
        public decimal ProzentSkonto1
        {
            get { return this.prozentSkonto1; }
            set
            {
                // Decimal compares by value, so 2.0 and 2.00 count as equal and do not mark the
                // record as changed.
                if (this.prozentSkonto1 == value) return;
                this.prozentSkonto1 = value;
                Changed = true;
            }
        }
        public decimal ProzentSkonto2
        {
            get { return this.prozentSkonto2; }
            set
            {
                if (this.prozentSkonto2 == value) return;
                this.prozentSkonto2 = value;
                Changed = true;
            }
        }
        public decimal ProzentSkonto3
        {
            get { return this.prozentSkonto3; }
            set
            {
                if (this.prozentSkonto3 == value) return;
                this.prozentSkonto3 = value;
                Changed = true;
            }
        }
        public decimal ProzentSkonto4
        {
            get { return this.prozentSkonto4; }
            set
            {
                if (this.prozentSkonto4 == value) return;
                this.prozentSkonto4 = value;
                Changed = true;
            }
        }
        public decimal Rabatt
        {
            get { return this.rabatt; }
            set
            {
                if (this.rabatt == value) return;
                this.rabatt = value;
                Changed = true;
            }
        }
        [System.CLSCompliant(false)]
        public uint Preisgruppe
        {
            get { return this.preisgruppe; }
            set
            {
                if (this.preisgruppe == value) return;
                this.preisgruppe = value;
                Changed = true;
            }
        }
        public string RechnungFax
        {
            get { return this.rechnungFax; }
            set
            {
                if (this.rechnungFax == value) return;
                this.rechnungFax = value;
                Changed = true;
            }
        }
        public string UnsereKdNummer
        {
            get { return this.unsereKdNummer; }
            set
            {
                // Last of the condensed setters. Like the others, it marks the record changed only
                // on a different value outside BeginInit.
                if (this.unsereKdNummer == value) return;
                this.unsereKdNummer = value;
                Changed = true;
            }
        }
    }
}

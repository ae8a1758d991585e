/*
 * Wraps one imported asset record as an AfaWirtschaftsgut and derives from it the opening bookings
 * UebernahmeBuchungSb and UebernahmeBuchungHb. Each constructor sets exactly one source:
 * addisonWg, tsenitWg, contaxWgs, or accessWg with its optional UebernahmeIAB and steuerliches
 * Verzeichnis. Most members choose their branch by null-checking these fields in that order and
 * fall back to accessWg. The constructors copy master data and the starting Restbuchwert and
 * Restnutzungsdauer, but bookings are built only when AfaArt, AfaArtHGB or, for Contax,
 * AfaArtSonder is assigned, or when a RestNd or Restbuchwert value changes. Each builder checks
 * the matching Erlaubt property and its own plausibility rules, sets the booking to null when they
 * fail, and copies the result to ExistingWg, so ExistingWg, WgKonto and Position must be set
 * before the AfA arts are assigned.
 */
namespace Vallalia.Anlag.Lib
{
    using Vallalia.Rechnungswesen;
    using DrariRia;
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Klasse stellt ein für die Übernahme optimiertes Wirtschaftsgut bereit
    /// </summary>
	[System.Serializable()]
	public class UebernahmeAfaWirtschaftsgut : AfaWirtschaftsgut
	{
        #region Fields
        /// <summary>
        /// Access source record. It stays null for the addisonWg, tsenitWg and contaxWgs
        /// constructors, while the fallback branch of most members reads it.
        /// </summary>
        private AccessWirtschaftgut accessWg = null;
        private AfaAfaGesetz paragraph = null;
        /// <summary>
        /// Provides GetNexIABNummer to NummerPro. Together with WgKonto it decides CheckIABOk and
        /// the account and position messages in the error texts for temporary IAB assets.
        /// </summary>
        private AfaWgPosition position = null;
        /// <summary>
        /// Account assigned for the Access import. A non-null value is one precondition for
        /// NummerPro to generate an IAB number and for CheckIABOk to pass.
        /// </summary>
        private AfaWgKonto konto;
        /// <summary>
        /// Access AfA type mapping. Its only effect here is in the AccessAfaArt setter, which fills
        /// Erinnerungswert and ErinnerungswertHGB where they are still ohne.
        /// </summary>
        private AccessAfaArt accessAfaArt = null;
        /// <summary>
        /// Asset already present in the target. Once it has Sb or Hb bookings, the Uebernommen
        /// flags turn true, the matching builders return early, and AfaArtKurzSb or AfaArtKurzHb
        /// delegate to it.
        /// </summary>
        private AfaWirtschaftsgut existingWg;
        /// <summary>
        /// Set only through UebernahmeIab. Its MinderungsBetrag reduces AHK in the Access Sb
        /// booking, and whether it is null changes how Betrag31 is subtracted in both Access
        /// builders.
        /// </summary>
        private UebernahmeIAB iab;
        /// <summary>
        /// Steuerliches Verzeichnis for the Access import. When present it overrides AfaMonate,
        /// Bezeichnung, Erinnerungswert and the Sb residual value, and it switches
        /// SetUebernahmeBuchungSb into its own branch.
        /// </summary>
        private UebernahmeSteuerlichesVerzeichnis wgSteuerlVerz;
        private UebernahmeSteuerlichesVerzeichnis wgSteuerlVerzUebernahmejahr;
        private UebernahmeAnpassung anpassung;
        /// <summary>
        /// Remaining useful life in months for the Sb side. The constructors seed it, the RestNdSb
        /// getter may recompute it, and the Access Sb builder writes it into the booking.
        /// </summary>
        private int restNdSb;
        /// <summary>
        /// Remaining useful life in months for the Hb side. The constructors seed it, the RestNdHb
        /// getter may recompute it, and SetUebernahmeBuchungHb writes it into the booking and into
        /// AbgeschriebeneJahre.
        /// </summary>
        private int restNdHb;
        /// <summary>
        /// When true, RestNdSb and RestNdHb return the stored months as they are, instead of
        /// recomputing them from the source record.
        /// </summary>
        private bool manuellChanged = false;
        /// <summary>
        /// Hb residual book value. The Access Hb builder uses it as Bemessungsgrundlage and
        /// Restbuchwert, and also as the target value of its balance check.
        /// </summary>
        private decimal restbuchwertHb = decimal.Zero;
        /// <summary>
        /// Sb residual book value. For an Access import with a Verzeichnis, the constructor
        /// replaces it with the Verzeichnis BuchwertEndeWj.
        /// </summary>
        private decimal restbuchwertSb = decimal.Zero;
        /// <summary>
        /// Set by SetUebernahmeBuchungHb when a Voks record carries InvalidHrIab and the Hb booking
        /// is dropped for that reason.
        /// </summary>
        private bool isInvalidVoksIabHr = false;
        /// <summary>
        /// Compared with AfaArt.AfaArtGuid and AfaArtHGB.AfaArtGuid. On a match, the Access
        /// builders also fill Gesamtleistung and Restleistung.
        /// </summary>
        private Guid leistungsAfaGuid = new Guid("1fc62e12-32e2-456a-a728-b3f95eafbc64");
        private AddisonImportWg addisonWg;
        private ContaxImportWirtschaftsgutCollection contaxWgs;
        /// <summary>
        /// Result of the balance test in SetAddisonUebernahmeBuchungSb. It stays false until that
        /// method has run at least once.
        /// </summary>
        private bool isAddisonIab = false;
        /// <summary>
        /// Provides the current AfA period and the period collection used by the Addison, Tsenit
        /// and Contax builders. Only the non-Access constructors set it, and they reject null.
        /// </summary>
        private AfaMandant mandant ;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// tsenitWg source record. The Tsenit builders write back into its Ahk property.
        /// </summary>
        private TsenitImportWirtschaftsgut tsenitWg;

        /// <summary>
        /// Konstruktor für Wirtschaftsgut zur Übernahme aus Addison
        /// </summary>
        /// <param name="addisonWg">Addison-Wirtschaftsgut</param>
        public UebernahmeAfaWirtschaftsgut(AddisonImportWg addisonWg, AfaMandant mandant)
        {
            if(null == addisonWg)
            {
                throw new ArgumentNullException("addisonWg");
            }
            if(null == mandant)
            {
                throw new ArgumentNullException("mandant");
            }
            // Hb and Sb start from the same Addison values. The two sides only diverge once the
            // builders read the separate Hb and Sb amounts, such as AhkEndeWj versus AhkEndeWjSb.
            this.mandant = mandant;
            this.addisonWg = addisonWg;
            this.restbuchwertSb = this.addisonWg.BuchwertEndeWj;
            this.restbuchwertHb = this.addisonWg.BuchwertEndeWj;
            this.restNdHb = addisonWg.Rnd;
            this.restNdSb = addisonWg.Rnd;
            // Nutzungsdauer is assigned unchanged to the month-based AfaMonate properties of both
            // sides, just as Rnd is assigned to both remaining-life fields.
            this.AfaMonate = addisonWg.Nutzungsdauer;
            this.AfaMonateHGB = addisonWg.Nutzungsdauer;
            this.Anschaffungsdatum = addisonWg.Anschaffungsdatum;
            this.AusVorprogramm = true;
            this.Vorprogramm = AfaVorprogramm.Addison;
            this.BeginnAbschreibung = addisonWg.AfaBeginn;
            this.Bezeichnung = addisonWg.KurzBezeichnung;
            this.Nummer = addisonWg.WgNr;
            this.VbKostenstellenNr = addisonWg.SolmeRexNr;
            this.WgBemerkung = addisonWg.Bezeichung;
            this.StandortTxt = addisonWg.StandortBez;
            // The Erinnerungswert is fixed to man1Eur for both sides, whatever the Addison record
            // contains.
            this.Erinnerungswert = AfaErinnerungswert.man1Eur;
            this.ErinnerungswertHGB = AfaErinnerungswert.man1Eur;
        }

        public UebernahmeAfaWirtschaftsgut(TsenitImportWirtschaftsgut tsenitWg, AfaMandant mandant)
        {
            if (null == tsenitWg)
            {
                throw new ArgumentNullException("tsenitWg");
            }
            if (null == mandant)
            {
                throw new ArgumentNullException("mandant");
            }
            this.mandant = mandant;
            this.tsenitWg = tsenitWg;
            
            // Unlike the Addison constructor, this one sets VorprogrammWgNr and copies no cost
            // centre. Remaining and total life come from the record's month helpers, each called
            // once per side.
            this.restbuchwertSb = this.tsenitWg.BuchwertEndeWj;
            this.restbuchwertHb = this.tsenitWg.BuchwertEndeWj;
            this.restNdHb = tsenitWg.GetMonateRestNutzungsdauer();
            this.restNdSb = tsenitWg.GetMonateRestNutzungsdauer();
            this.AfaMonate = tsenitWg.GetMonateNutzungsdauer();
            this.AfaMonateHGB = tsenitWg.GetMonateNutzungsdauer();
            this.Anschaffungsdatum = tsenitWg.Anschaffungsdatum;
            this.AusVorprogramm = true;
            this.Vorprogramm = AfaVorprogramm.Tsenit;
            this.VorprogrammWgNr = tsenitWg.WgNr;
            this.BeginnAbschreibung = tsenitWg.BeginnAbschreibung;
            this.Bezeichnung = tsenitWg.WgBezeichnung;
            this.Nummer = tsenitWg.WgNr;
            this.WgBemerkung = tsenitWg.WgKurzBezeichnung;
            this.Erinnerungswert = AfaErinnerungswert.man1Eur;
            this.ErinnerungswertHGB = AfaErinnerungswert.man1Eur;

        }

        /// <summary>
        /// Konstruktor für Wirtschaftsgut zur Übernahme aus Contax
        /// </summary>
        /// <param name="contaxWg">Contax-Wirtschaftsgut</param>
        public UebernahmeAfaWirtschaftsgut(ContaxImportWirtschaftsgut contaxwg, AfaMandant mandant)
        {
            if(null == contaxwg)
            {
                throw new ArgumentNullException("contaxwg");
            }
            if(null == mandant)
            {
                throw new ArgumentNullException("mandant");
            }
            this.mandant = mandant;
            // The single record is wrapped in a collection because the Contax builders later
            // search it by Satzart with Find, and CheckHasAhk iterates it.
            this.contaxWgs = new ContaxImportWirtschaftsgutCollection();
            this.contaxWgs.Add(contaxwg);
            ContaxBuchung uebernahmebuchung = contaxwg.Buchungen.Uebernahmebuchung;
            // A missing stored takeover booking is generated. If that also yields null, the
            // constructor returns early with only mandant and contaxWgs set, leaving every other
            // value at its default.
            if(null == uebernahmebuchung)
            {
                uebernahmebuchung = contaxwg.Buchungen.GenerateUebernahmebuchung();
            }
            if(null == uebernahmebuchung)
            {
                return;
            }
            this.restbuchwertSb = uebernahmebuchung.Restbuchwert;
            this.restbuchwertHb = uebernahmebuchung.Restbuchwert;
            // Years and months are folded into months. For example, 3 years and 5 months give 3 *
            // 12 + 5 = 41, and the Sb value simply copies the Hb value.
            this.restNdHb = contaxwg.RestnutzungsdauerJahre * 12 + contaxwg.RestnutzungsdauerMonate;
            this.restNdSb = this.restNdHb;
            this.AfaMonate = contaxwg.NutzungsdauerJahre * 12 + contaxwg.NutzungsdauerMonate;
            this.AfaMonateHGB = this.AfaMonate;
            this.Anschaffungsdatum = uebernahmebuchung.Anschaffungsdatum;
            this.AusVorprogramm = true;
            this.Vorprogramm = AfaVorprogramm.Contax;
            this.BeginnAbschreibung = contaxwg.AfaBeginn;
            this.Bezeichnung = contaxwg.Bezeichnung;
            this.Nummer = contaxwg.Inventarnummer;
            this.VbKostenstellenNr = contaxwg.Kostenstelle_Bab;
            this.WgBemerkung = contaxwg.Zusatztext;
            // A zero Erinnerungswert maps to man1Eur and any other value to Erinnerungswert2. The
            // Hb side then copies the chosen value.
            if(0 == contaxwg.Erinnerungswert)
            {
                this.Erinnerungswert = AfaErinnerungswert.man1Eur;
            }
            else
            {
                this.Erinnerungswert = AfaErinnerungswert.Erinnerungswert2;
            }
            this.ErinnerungswertHGB = this.Erinnerungswert;
        }

        /// <summary>
        /// Konstruktor für Wirtschaftsgut zur Übernahme aus Access
        /// </summary>
        /// <param name="accessWg">Access-Wirtschaftsgut</param>
        public UebernahmeAfaWirtschaftsgut(
			  AccessWirtschaftgut accessWg,
			  UebernahmeIAB uiab,
			  UebernahmeSteuerlichesVerzeichnis ustv
		)
		{
            // The IAB and Verzeichnis setters run first and already set IAB, Bezeichnung,
            // AfaMonate and Erinnerungswert. The lines below overwrite some of these, so this
            // order decides which value wins.
            this.accessWg = accessWg;
            this.UebernahmeIab = uiab;
            this.WgSteuerlVerz = ustv;
            restbuchwertSb = this.accessWg.Restbuchwert;
            restbuchwertHb = this.accessWg.Restbuchwert;
            restNdHb = this.accessWg.Restnutzungsdauer;
            restNdSb = this.accessWg.Restnutzungsdauer;
            // With a Verzeichnis, the Sb side takes its months and residual value from it, while
            // the Hb side keeps the Access values. Without one, both sides use AccessAfaMonate,
            // which here resolves to accessWg.MonateAfa.
            if(null != this.WgSteuerlVerz)
            {
                this.AfaMonate = this.WgSteuerlVerz.AfaMonate;
                restbuchwertSb = this.WgSteuerlVerz.BuchwertEndeWj;
            }
            else
            {
				this.AfaMonate = this.AccessAfaMonate;
            }
			this.AfaMonateHGB = this.AccessAfaMonate;
			this.Anschaffungsdatum = accessWg.AnschaffungsDatum;
			this.AusVorprogramm = true;
			this.BeginnAbschreibung = accessWg.BeginnAbschreibung;
            if (false == this.IAB) // Auch nach einer generierten IAB kein Update aus der Access-Bezeichnung, da dieser 
                                   //   gerne auch mal leer ist. Stattdessen beim IAB einen passenden Text hinzugefügt
            {
                // When IAB is false, this also replaces any Bezeichnung that the Verzeichnis
                // setter applied just before.
                this.Bezeichnung = accessWg.WgBezeichnung;
            }
			// Only a Beweglich value of 1 counts as movable. Every other value, including 0, gives
			// unbeweglich.
			this.Beweglichkeit = accessWg.Beweglich == 1;
            if(this.Beweglichkeit)
            {
                this.WgBeweglichkeit = AfaWgBeweglichkeit.beweglich;
            }
            else
            {
                this.WgBeweglichkeit = AfaWgBeweglichkeit.unbeweglich;
            }
            this.Nummer = accessWg.WgNummer;
            // RegelJahr1 is cast straight to AfaErstesJahr for both sides, so the stored number is
            // used as the enum value without any mapping.
            this.ErstesJahr = (AfaErstesJahr)accessWg.RegelJahr1;
            this.ErstesJahrHGB = (AfaErstesJahr)accessWg.RegelJahr1;
            this.VorprogrammWgNr = accessWg.WgNummer;
            if(accessWg.ZustandNeu)
            {
                this.Zustand = AfaWgZustand.Neu;
            }
            else
            {
                this.Zustand = AfaWgZustand.Gebraucht;
            }
            // Kostenstelle and Kostentraeger are narrowed to int by an explicit cast.
            this.VbKostenstellenNr = (int)accessWg.Kostenstelle;
            this.VbKostentraegerNr = (int)accessWg.Kostentraeger;
            this.Seriennummer = accessWg.WgIdNr;
            this.WgBemerkung = accessWg.Bemerkung;
            this.Suchname = accessWg.Suchname;
            this.StandortTxt = accessWg.WgStandort;
            // Vehicle data is created only when the record carries it. Otherwise KfzDaten keeps
            // whatever the base class holds.
            if(accessWg.HasFahrzeugdaten)
            {
                this.SetFahrzeugdaten();
            }
            if(accessWg.HasGebGrundDaten)
            {
                // WgArt 1 fills land data and any other WgArt fills building data, so at most one
                // of GrStueckDaten and GebDaten is created here.
                if(accessWg.WgArt == 1)
                {
                    this.SetGrundstuecksaten();
                }
                else
                {
                    this.SetGebaeudedaten();
                }
            }   
            // Codes 0, 1 and 2 map to ohne, man1Eur and Erinnerungswert2 on both sides. Any other
            // code keeps what the Verzeichnis setter or the base class set, and the AccessAfaArt
            // setter can still fill values left at ohne.
            if(accessWg.WgErinnerungswert == 0)
            {
                this.Erinnerungswert = AfaErinnerungswert.ohne;
                this.ErinnerungswertHGB = AfaErinnerungswert.ohne;
            }
            else if(accessWg.WgErinnerungswert == 1)
            {
                this.Erinnerungswert = AfaErinnerungswert.man1Eur;
                this.ErinnerungswertHGB = AfaErinnerungswert.man1Eur;
            }
            else if(accessWg.WgErinnerungswert == 2)
            {
                this.Erinnerungswert = AfaErinnerungswert.Erinnerungswert2;
                this.ErinnerungswertHGB = AfaErinnerungswert.Erinnerungswert2;
            }
		}
        #endregion Constructors

        #region Properties
		public UebernahmeAnpassung Anpassung
		{
			get { return this.anpassung; }
			set { this.anpassung = value; }
		}

        //methode zum ersetzen der alten AfaArt
        public override ArtenAfa AfaArtKurzHb
        {
            // Once the linked asset has Hb bookings, its AfA art is reported instead of the one
            // chosen for the import. UebernommenHb being true guarantees that existingWg is
            // non-null here.
            get
            {
                //if die wg bereits vorhanden ist
                if (UebernommenHb)
                {
                    //wird die alte AfaArt per value zurückgegeben
                    return (this.existingWg as AfaWirtschaftsgut).AfaArtKurzHb;
                }
                else//andernfalls
                {
                    //wird die AfaArt wie gewohnt zurückgegeben
                    return base.AfaArtKurzHb;
                }
            }
        }
        //methode zum ersetzen der alten AfaArt
        public override ArtenAfa AfaArtKurzSb
        {
            // Sb counterpart of AfaArtKurzHb. It switches on UebernommenSb and then reads the
            // linked asset's Sb art.
            get
            {
                //if die wg bereits vorhanden ist
                if (UebernommenSb)
                {
                    //wird die alte AfaArt per value zurückgegeben
                    return (this.existingWg as AfaWirtschaftsgut).AfaArtKurzSb;
                }
                else//andernfalls
                {
                    //wird die AfaArt wie gewohnt zurückgegeben
                    return base.AfaArtKurzSb;
                }
            }
        }

		public AccessWirtschaftgut AccessWg
		{
			get { return this.accessWg; }
		}

		public AddisonImportWg AddisonWg
		{
			get { return this.addisonWg; }
		}

		public TsenitImportWirtschaftsgut TsenitWg
		{
			get { return this.tsenitWg; }
		}

        public ContaxImportWirtschaftsgutCollection ContaxWgs
        {
            get
            {
                return this.contaxWgs;
            }
        }

        /// <summary>
        /// true, wenn Addison-WG mit IAB gefunden wurde
        /// </summary>
        public bool IsAddisonIab
        {
            get
            {
                return this.isAddisonIab;
            }
            private set
            {
                this.isAddisonIab = value;
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Erzeugt WgKfzDaten ins AfaWirtschaftsgut 
        /// </summary>
        private void SetFahrzeugdaten()
        {
            // Copies each vehicle field from the Access record into a new WgKfzDaten, replacing
            // any previous KfzDaten. It is only called from the Access constructor, where accessWg
            // is set.
            this.KfzDaten = new WgKfzDaten();
            this.KfzDaten.Erstzulassung = this.accessWg.KfzErstzulassung;
            this.KfzDaten.FahrerTxt = this.accessWg.KfzFahrer;
            this.KfzDaten.Fahrgestellnummer = this.accessWg.KfzFahrgestellnummer;
            this.KfzDaten.Fuehrerscheinklasse = this.accessWg.KfzFuehrerscheinklasse;
            this.KfzDaten.HaftpflichtBetrag = this.accessWg.KfzHaftpflichtBetrag;
            this.KfzDaten.HaftpflichtProzent = this.accessWg.KfzHaftpflichtSatz;
            this.KfzDaten.Hersteller = this.accessWg.KfzHerstellter;
            this.KfzDaten.KaskoBetrag = this.accessWg.KfzKaskoBetrag;
            this.KfzDaten.KaskoProzent = this.accessWg.KfzKaskoSatz;
            this.KfzDaten.KfzKennzeichen = this.accessWg.KfzKennzeichen;
            this.KfzDaten.LieferantTxt = this.accessWg.KfzLieferant;
            this.KfzDaten.Lieferdatum = this.accessWg.KfzLieferdatum;
            this.KfzDaten.Rechnungsbetrag = this.accessWg.KfzRechnungsbetrag;
            this.KfzDaten.Rechnungsdatum = this.accessWg.KfzRechnungsdatum;
            this.KfzDaten.Rechnungsnummer = this.accessWg.KfzRechnungsnummer;
            this.KfzDaten.TuevAsu = this.accessWg.KfzTuevBis;
            this.KfzDaten.VersichertBei = this.accessWg.KfzVersichertBei;
            this.KfzDaten.Versicherungsnummer = this.accessWg.KfzVersicherungsNummer;
        }

        /// <summary>
        /// Erzeugt WgGrStueckDaten ins AfaWirtschaftsgut 
        /// </summary>
        private void SetGrundstuecksaten()
        {
            // Builds a new land record whose address carries only Ort and PLZ. Street and name are
            // copied only by SetGebaeudedaten.
            this.GrStueckDaten = new WgGrStueckDaten();
            this.GrStueckDaten.Anschrift = new StrassenAnschrift();
            this.GrStueckDaten.Anschrift.Ort = this.accessWg.GOrt;
            this.GrStueckDaten.Anschrift.PLZ = this.accessWg.GPlz;
            this.GrStueckDaten.Einheitswert = this.accessWg.GEinheitswertBetrag;
            this.GrStueckDaten.EigentuecerTxt = this.accessWg.GEigentuemer;
            this.GrStueckDaten.EinheitswertDatum = this.accessWg.GEinheitswertDatum;
            this.GrStueckDaten.Flurnummer = this.accessWg.GFlurnummer;
            this.GrStueckDaten.Gewerbeflaeche = this.accessWg.GGewerbeflaeche;
            this.GrStueckDaten.Grundflaeche = this.accessWg.GGrundflaeche;
            this.GrStueckDaten.Kaufpreis = this.accessWg.GKaufpreis;
            this.GrStueckDaten.NotarTxt = this.accessWg.GNotar;
            this.GrStueckDaten.Notarrolle = this.accessWg.GNotarrolle;
            this.GrStueckDaten.Nutzflaeche = this.accessWg.GNutzflaeche;
            this.GrStueckDaten.Wohnflaeche = this.accessWg.GWohnflaeche;
            this.GrStueckDaten.GrundbuchamtTxt = this.accessWg.GGrundbuchamt;
        }

        /// <summary>
        /// Erzeugt WgGebDaten ins AfaWirtschaftsgut 
        /// </summary>
        private void SetGebaeudedaten()
        {
            // The building address also carries Strasse, and the Access GBezeichnung is stored as
            // AbwName. All other fields mirror the land record.
            this.GebDaten = new WgGebDaten();
            this.GebDaten.Anschrift = new StrassenAnschrift();
            this.GebDaten.Anschrift.Ort = this.accessWg.GOrt;
            this.GebDaten.Anschrift.PLZ = this.accessWg.GPlz;
            this.GebDaten.Anschrift.Strasse = this.accessWg.GStrasse;
            this.GebDaten.Anschrift.AbwName = this.accessWg.GBezeichnung;
            this.GebDaten.EigentuemerTxt = this.accessWg.GEigentuemer;            
            this.GebDaten.Einheitswert = this.accessWg.GEinheitswertBetrag;
            this.GebDaten.EinheitswertDatum = this.accessWg.GEinheitswertDatum;
            this.GebDaten.Flurnummer = this.accessWg.GFlurnummer;
            this.GebDaten.Gewerbeflaeche = this.accessWg.GGewerbeflaeche;
            this.GebDaten.Grundflaeche = this.accessWg.GGrundflaeche;
            this.GebDaten.Kaufpreis = this.accessWg.GKaufpreis;
            this.GebDaten.Notarrolle = this.accessWg.GNotarrolle;
            this.GebDaten.NotarTxt = this.accessWg.GNotar;
            this.GebDaten.Nutzflaeche = this.accessWg.GNutzflaeche;
            this.GebDaten.Wohnflaeche = this.accessWg.GWohnflaeche;
            this.GebDaten.GrundbuchamtTxt = this.accessWg.GGrundbuchamt;
        }

        /// <summary>
        /// Liefert je nach Importart die Addison- bzw. Access-Wg-Nummer
        /// </summary>
        public long AccessNummer
        {
            get 
            {                
                // Checks addisonWg, then tsenitWg, then falls back to accessWg. Both the result of
                // this property and the choice of branch feed NummerPro.
                if(null != this.addisonWg)
                {
                    return this.addisonWg.WgNr;
                }
                else if(null != this.tsenitWg)
                {
                    return this.tsenitWg.WgNr;
                }
                return this.accessWg.WgNummer;                
            }
        }

        /// <summary>
        /// erstellt automatisch in der Access-Übernahme eine IAB-Nummer aus Kontonummer und laufender Nr zu diesem Konto
        /// </summary>
        public long NummerPro
        {
            get
            {
                // An IAB number is generated only for a temporary asset that is not a full RGM
                // IAB, has no linked asset, has an account, and has no source number (AccessNummer
                // 0).
                if (this.IsTemporaeresWg && 
                   false == this.IsVollstaendigRgmIab && 
                   null == this.existingWg && 
                   null != this.WgKonto &&
                   this.AccessNummer == 0)
                {
                    // The number is fetched only once. For example, with Nummer 0 the position
                    // returns the next free IAB number for WgKonto.Kontonummer, which is stored,
                    // so later reads see a non-zero Nummer and return it.
                    if (this.Nummer == 0)
                    {
                        this.Nummer = this.position.GetNexIABNummer(this.WgKonto.Kontonummer);
                    }
                    return this.Nummer;
                }
                else
                {
                    // In every other case the getter overwrites Nummer, with the linked asset's
                    // number when one exists, otherwise with the Access WgNummer. Reading this
                    // property therefore changes Nummer.
                    if (null == this.existingWg)
                    {
                        this.Nummer = this.accessWg.WgNummer;
                        return this.Nummer;
                    }
                    else
                    {
                        this.Nummer = this.existingWg.Nummer;
                        return this.Nummer;
                    }
                }
            }
        }

        /// <summary>
        /// AfaWirtschaftsgut, das bereits in ADO verbucht wurde
        /// </summary>
        public AfaWirtschaftsgut ExistingWg
        {
            get
            {
                return this.existingWg;
            }
            set
            {
                // Assigning a linked asset only copies its number. Bookings reach it only when a
                // builder runs afterwards, so it must be set before AfaArt and AfaArtHGB. A null
                // value leaves Nummer untouched.
                this.existingWg = value;
                if (null != this.existingWg)
                {
                    this.Nummer = this.existingWg.Nummer;
                }
            }
        }

        /// <summary>
        /// true, wenn Wg bereits in ADO für dieses Jahr abgeschrieben
        /// </summary>
        public bool UebernommenSb
        {
            get
            {
				// True only when a linked asset has at least one Sb booking. A linked asset
				// without bookings still lets a new booking be built and handed to it.
				return null != this.existingWg && this.existingWg.BuchungenSbCount > 0;
            }
        }

        /// <summary>
        /// true, wenn Wg bereits in ADO für dieses Jahr abgeschrieben
        /// </summary>
        public bool UebernommenHb
        {
            get
            {
				return null != this.existingWg && this.existingWg.BuchungenHbCount > 0;
            }
        }

        /// <summary>
        /// Wenn eine gültige Afa-Art ermittelt wurde, das Wg nicht bereits übernommen wurde und der 
        /// Restwert nicht 0 ist, soll übernommen werden dürfen
        /// </summary>
        public bool UebernahmeSbErlaubt
        {
            get
            {                
                // For the Addison, Tsenit and Contax sources only a positive AHK decides. The AfA
                // art, existing bookings and the S-AfA check below are not applied to them.
                if(null != this.addisonWg || null != this.tsenitWg || null != this.contaxWgs)
                {
                    return this.CheckHasAhk();                    
                }

                bool erlaubt = false;
                if(null != this.AfaArt)
                {
                    // First route: the AfA art's EStG calculation has non-zero Folgejahre, the
                    // linked asset (if any) has no Sb bookings, and AHK is positive.
                    if(null != this.GetGueltigkeit() && null != this.GetGueltigkeit().BerechnungEStG && 0 != this.GetGueltigkeit().BerechnungEStG.Folgejahre)
                    {
                        if(null == this.existingWg || 0 == this.existingWg.BuchungenSbCount)
                        {
                            if (this.CheckHasAhk())
                            {
                                erlaubt = true;
                            }
                        }
                    }
                    // Second route, used when the first fails and nothing is posted yet. Either
                    // the temporary IAB has an account and a position, or the asset has no
                    // remaining life but positive AHK. For example, Folgejahre 0,
                    // Restnutzungsdauer 0 and AHK 1,000 pass here.
                    if(false == erlaubt && false == this.UebernommenSb)
                    {
                        if (this.CheckIABOk() ||
                            (false == this.CheckHasRestnutzung() && this.CheckHasAhk()))
                        {
                            erlaubt = true;
                        }
                    }
                }
                else if(true == this.IsTemporaeresWg)
                {
                    // Without an AfA art only a temporary asset can qualify, by the same two
                    // conditions as the second route. A non-temporary asset without an art stays
                    // at false.
                    if (this.CheckIABOk() || 
                        (false == this.CheckHasRestnutzung() && this.CheckHasAhk()))
                    {
                        erlaubt = true;
                    }
                }
                // A failing S-AfA check vetoes every route. For the Access source this means a
                // negative SafaVolumen, while zero still passes.
                if (false == this.CheckHasSafaVolumen())
                {
                    erlaubt = false;
                }
                return erlaubt;
            }
        }

        /// <summary>
        /// Afa-Art der Handelsbilanz per Voreinstellung
        /// </summary>
        public override AfaArt AfaArtHGB
        {
            get
            {
                return base.AfaArtHGB;
            }
            set
            {
                // The base value is stored first because the builder reads AfaArtHGB and the Hb
                // permission through it. Every assignment rebuilds the Hb booking, even with an
                // unchanged art, using the first non-null source among addisonWg, tsenitWg and
                // contaxWgs, else the Access builder.
                base.AfaArtHGB = value;
                if(null != this.addisonWg)
                {
                    this.SetAddisonUebernahmeBuchungHb();
                }
                else if(null != this.tsenitWg)
                {
                    this.SetTsenitUebernahmeBuchungHb();
                }
                else if(null != this.contaxWgs)
                {
                    this.SetContaxUebernahmebuchungHb();
                }
                else
                {
                    this.SetUebernahmeBuchungHb();
                }
            }
        }       

        /// <summary>
        /// Afa-Art der Handelsbilanz, als String, kann für einen einzelnen
        /// Afa-Art-Vorschlag verwendet werden
        /// </summary>
        public string AfaArtHGBString
        {
            get
            {
                // Returns empty when the Hb side is already posted, or when the HGB calculation is
                // missing or has zero Folgejahre, so only a usable proposal is shown.
                if (this.UebernommenHb)
                {
                    return string.Empty;
                }
                AfaArtGueltigkeit gueltigkeit = GetGueltigkeitHB();
                if(null != gueltigkeit &&
                    null != gueltigkeit.BerechnungHGB &&
                    0 != gueltigkeit.BerechnungHGB.Folgejahre)
                {
                    return this.AfaArtHGB.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Afa-Art der Steuerbilanz per Voreinstellung
        /// </summary>
		public override AfaArt AfaArt
		{
			get
			{
				return base.AfaArt;
			}
			set
			{
                // The same dispatch as in AfaArtHGB, for the Sb booking. Because the Addison Sb
                // builder compares against the current Hb booking, assigning AfaArtHGB first gives
                // its IAB test more to compare.
                base.AfaArt = value;
                if(null != this.addisonWg)
                {
                    this.SetAddisonUebernahmeBuchungSb();
                }
                else if(null != this.tsenitWg)
                {
                    this.SetTsenitUebernahmeBuchungSb();
                }
                else if(null != this.contaxWgs)
                {
                    this.SetContaxUebernahmebuchungSb();
                }
                else
                {
                    this.SetUebernahmeBuchungSb();
                }
			}
		}
        
        /// <summary>
        /// Afa-Art der Steuerbilanz, als String, kann für einen einzelnen
        /// Afa-Art-Vorschlag verwendet werden
        /// </summary>
        public string AfaArtString
        {
            get
            {
                // Works like AfaArtHGBString, except that the text comes from AktuelleAfaArtSb
                // rather than from AfaArt.
                if(this.UebernommenSb)
                {
                    return string.Empty;
                }
                AfaArtGueltigkeit gueltigkeit = GetGueltigkeit();
                if(null != gueltigkeit &&
                    null != gueltigkeit.BerechnungEStG &&
                    0 != gueltigkeit.BerechnungEStG.Folgejahre)
                {
                    return this.AktuelleAfaArtSb.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Sonder-Afa-Art
        /// </summary>
		public override AfaArt AfaArtSonder
		{
			get
			{
				return base.AfaArtSonder;
			}
			set
			{
                // Only the Contax import rebuilds bookings here, both Sb and Hb. For the other
                // sources, a new Sonder art leaves the current bookings unchanged.
                base.AfaArtSonder = value;
                if(null != this.contaxWgs)
                {
                    this.SetContaxUebernahmebuchungSb();
                    this.SetContaxUebernahmebuchungHb();
                }
			}
		}

        /// <summary>
        /// Wenn eine gültige Afa-Art ermittelt wurde, das Wg nicht bereits übernommen wurde und der 
        /// Restwert nicht 0 ist, soll übernommen werden dürfen
        /// </summary>
        public bool UebernahmeHbErlaubt
        {
            get
            {                
                // Follows the same rules as UebernahmeSbErlaubt, except that when an HGB art is
                // set the fallback route ignores CheckIABOk. There, only no remaining life
                // combined with positive AHK qualifies.
                if(null != this.addisonWg || null != this.tsenitWg || null != this.contaxWgs)
                {
                    return this.CheckHasAhk();
                }

                bool erlaubt = false;                
                if(null != this.AfaArtHGB)
                {
                    if(null != this.GetGueltigkeitHB() && null != this.GetGueltigkeitHB().BerechnungHGB && 0 != this.GetGueltigkeitHB().BerechnungHGB.Folgejahre)
                    {
                        if(null == this.existingWg || 0 == this.existingWg.BuchungenHbCount)
                        {
                            if (this.CheckHasAhk())
                            {
                                erlaubt = true;
                            }                            
                        }
                    }
                    if(false == erlaubt && false == this.UebernommenHb)
                    {
                        if(false == this.CheckHasRestnutzung() && this.CheckHasAhk())
                        {
                            erlaubt = true;
                        }
                    }
                }
                else if(true == this.IsTemporaeresWg)
                {
                    if (this.CheckIABOk() || 
                        (false == this.CheckHasRestnutzung() && this.CheckHasAhk()))
                    {
                        erlaubt = true;
                    }
                }
                if (false == this.CheckHasSafaVolumen())
                {
                    erlaubt = false;
                }
                return erlaubt;
            }
        }

        /// <summary>
        /// Nutzungsdauer laut Accessdatei
        /// </summary>        
        public int AccessAfaMonate
        {
            get
            {
                // For the Access source this is accessWg.MonateAfa. The Access builders subtract
                // the remaining life from it to get AbgeschriebeneJahre.
                if(null != this.addisonWg)
                {
                    return this.addisonWg.Nutzungsdauer;
                }
                else if(null != this.tsenitWg)
                {
                    return this.tsenitWg.GetMonateNutzungsdauer();
                }
                return this.accessWg.MonateAfa;
            }
        }

        /// <summary>
        /// Nutzungsdauer lt. steuerlichem Verzeichnis
        /// </summary>
        public int SteuerlichesVerzAfaMonate
        {
            get
            {
                if(this.HasSteuerlichesVerzeichnis)
                {
                    return this.wgSteuerlVerz.AfaMonate;
                }
                return 0;
            }
        }

        /// <summary>
        /// Restnutzungsdauer gemäß Steuerkonzept, wenn vorhanden
        /// </summary>
        public int SteuerlichesVerzRestnutzungsdauer
        {
            get
            {
                // The months elapsed from acquisition to the Sb booking date are subtracted from
                // the Verzeichnis months. For example, 60 months with acquisition in March of year
                // N and the booking in January of year N+2 gives 1 - 3 + 12 * 2 = 22 elapsed, so
                // 38 remain. Without a booking, the full 60 are returned.
                int restND = 0;
                if(this.HasSteuerlichesVerzeichnis)
                {
                    if(null != this.UebernahmeBuchungSb)
                    {
                        restND = this.UebernahmeBuchungSb.Datum.Month - this.Anschaffungsdatum.Month + 12 *
                            (this.UebernahmeBuchungSb.Datum.Year - this.Anschaffungsdatum.Year);
                    }
                    return this.SteuerlichesVerzAfaMonate - restND;    
                }
                return 0;
            }
        }

        /// <summary>
        /// Liefert je nach Impottart den Afacode
        /// </summary>
        public long AfaCode
        {
            get
            {
                // Addison and Tsenit records carry no AfA code, so 0 is reported for them.
                if(null != this.addisonWg || null != this.tsenitWg)
                {
                    return 0;
                }
                return this.accessWg.AfaCode;
            }
        }

        /// <summary>
        /// Liefert je nach Impottart den SAfaCode
        /// </summary>
        public long SafaCode
        {
            get
            {
                // Mirrors AfaCode for the S-AfA code: 0 for Addison and Tsenit, the Access value
                // otherwise.
                if(null == this.addisonWg && null == this.tsenitWg)
                {
                    return this.accessWg.SafaCode;
                }
                return 0;
            }
        }

        /// <summary>
        /// Liefert je nach Importart das Konto
        /// </summary>
        public int AccessKonto
        {
            get
            {
                if(null != this.addisonWg)
                {
                    return this.addisonWg.FibuKonto;
                }
                else if(null != this.tsenitWg)
                {
                    return (int)this.tsenitWg.KontoNr;
                }
                else if(null != this.contaxWgs)
                {
                    // For Contax, the counter account is looked up in the collection by the
                    // asset's Nummer, narrowed to int.
                    return this.contaxWgs.GetGegenkonto((int)this.Nummer);
                }
                else
                {
                    return this.accessWg.Konto;
                }
            }
        }

        public string AccessKontoBezeichnung
        {
            get
            {
                // Addison supplies no account description, so an empty string is returned.
                if(null != this.addisonWg)
                {
                    return "";
                }
                else if(null != this.tsenitWg)
                {
                    return this.tsenitWg.KontoBezeichnung;
                }
                else
                {
                    return this.accessWg.KontoBezeichnung;
                }
            }
        }

        /// <summary>
        /// Liefert je nach Importart die AHK
        /// </summary>
        public decimal? AccessAHK
        {
            get
            {
                // Addison reports AhkBeginnWj here, while its builders and CheckHasAhk use
                // AhkEndeWj and AhkEndeWjSb.
                if(null != this.addisonWg)
                {
                    return this.addisonWg.AhkBeginnWj;
                }
                else if(null != this.tsenitWg)
                {
                    return this.tsenitWg.Ahk;
                }
                else
                {
                    return this.accessWg.Ahk;
                }
            }
        }

        /// <summary>
        /// Liefert je nach Importart den Restbuchwert
        /// </summary>
        public decimal? AccessRestbuchwert
        {
            get
            {
                if(null != this.addisonWg)
                {
                    return this.addisonWg.BuchwertEndeWj;
                }
                else if(null != this.tsenitWg)
                {
                    return this.tsenitWg.BuchwertEndeWj;
                }
                else
                {
                    return this.accessWg.Restbuchwert;
                }
            }
        }

        /// <summary>
        /// AfaParagraphb
        /// </summary>
		public AfaAfaGesetz Paragraph
		{
			get { return this.paragraph; }
			set { this.paragraph = value; }
		}

        /// <summary>
        /// Zugewiesene Afa-Art laut Access
        /// </summary>
		public AccessAfaArt AccessAfaArt
		{
			get { return this.accessAfaArt; }
			set
			{
				// Fills the Erinnerungswert of each side only while it is still ohne. Restbuchwert
				// 1 gives man1Eur, 2 gives Erinnerungswert2, and any other value leaves ohne, so a
				// value chosen earlier is never overridden.
				this.accessAfaArt = value;
				if(null != this.accessAfaArt)
				{
					if(this.Erinnerungswert == AfaErinnerungswert.ohne)
					{
						if(this.accessAfaArt.Restbuchwert == 1)
						{
							this.Erinnerungswert = AfaErinnerungswert.man1Eur;
						}
						else if(this.accessAfaArt.Restbuchwert == 2)
						{
							this.Erinnerungswert = AfaErinnerungswert.Erinnerungswert2;
						}
					}
					if(this.ErinnerungswertHGB == AfaErinnerungswert.ohne)
					{
						if(this.accessAfaArt.Restbuchwert == 1)
						{
							this.ErinnerungswertHGB = AfaErinnerungswert.man1Eur;
						}
						else if(this.accessAfaArt.Restbuchwert == 2)
						{
							this.ErinnerungswertHGB = AfaErinnerungswert.Erinnerungswert2;
						}
					}
				}
			}
		}

        /// <summary>
        /// Access-Position
        /// </summary>
		public AfaWgPosition Position
		{
			get { return this.position; }
			set { this.position = value; }
		}

        /// <summary>
        /// Access-Konto
        /// </summary>
        public AfaWgKonto WgKonto
        {
            get { return this.konto; }
            set { this.konto = value; }
        }

        /// <summary>
        /// Access-IAB
        /// </summary>
        public UebernahmeIAB UebernahmeIab
        {
            get
            {
                return this.iab;
            }
            private set
            {
                // Only the Access constructor calls this setter. A non-null IAB turns on the IAB
                // flag, and the Access constructor then keeps this Bezeichnung instead of the
                // record's own.
                if(null != value)
                {
                   
                    this.iab = value;
                    this.IAB = true;
                    // Each optional amount or year is copied only when it has a value, so missing
                    // entries keep the base class values.
                    if (value.VorrausAhk.HasValue)
                    {
                        this.IABBetrag = (decimal)value.VorrausAhk;
                    }
                    if (value.BetragRGMNachBegZr.HasValue)
                    {
                        this.IABBetragRGMNachAblauf =  (decimal)value.BetragRGMNachBegZr;
                    }
                    if (value.BetragTeilweiseRGM.HasValue)
                    {
                        this.IABBetragTeilRGM = (decimal)value.BetragTeilweiseRGM;
                    }
                    if (value.JahrTeilweiseRGM.HasValue)
                    {
                        this.IABJahrTeilwRGM = (Int16)value.JahrTeilweiseRGM;
                    }
                    if (value.BetragVollRGM.HasValue)
                    {
                        this.IABBetragVollRGM =  (decimal)value.BetragVollRGM;
                    }
                    if (value.JahrVollRGM.HasValue)
                    {
                        this.IABJahrVollRGM = (Int16)value.JahrVollRGM;
                    }

                    if (value.FuerWj.HasValue)
                    {
                        // FuerWj must exceed DateTime.MinValue.Year, which is 1, before it becomes
                        // the first of January of that year. Values of 1 or less are skipped,
                        // which also keeps the DateTime constructor from throwing on year 0.
                        if ((int)value.FuerWj > DateTime.MinValue.Year)
                        {
                            this.IABDatum = new DateTime((int)value.FuerWj, 1, 1);
                        }
                    }
                    if (value.Prozent.HasValue)
                    {
                        this.IAPProzent = (decimal)value.Prozent;
                    }

                    // Bezeichnung is always replaced by the IAB text. A Verzeichnis assigned
                    // afterwards can still replace it.
                    this.Bezeichnung = value.Bezeichnung;
                    this.IABFunktion = value.Funktion;
                    this.IABGrundRGM = value.GrundRGM;
                }
                else
                {
                    // A null value only clears the IAB flag. The iab field and the IAB amounts
                    // keep their previous values.
                    this.IAB = false;
                }
            }
        }

        /// <summary>
        /// Access-Steuerliches Verzeichnis
        /// </summary>
        public UebernahmeSteuerlichesVerzeichnis WgSteuerlVerz
        {
            get
            {
                return this.wgSteuerlVerz;
            }
            private set
            {
                // The value is stored even when null. Only a non-null value overrides AfaMonate,
                // Bezeichnung and the Sb Erinnerungswert, and ErinnerungswertHGB is never touched
                // here.
                this.wgSteuerlVerz = value;
                if(null != this.wgSteuerlVerz)
                {
                    this.AfaMonate = value.AfaMonate;
                    this.Bezeichnung = value.Bezeichnung;
                    this.Erinnerungswert = value.ErinnerungsWert;                    
                }
            }
        }

		public UebernahmeSteuerlichesVerzeichnis WgSteuerlVerzUebernahmejahr
		{
			get { return this.wgSteuerlVerzUebernahmejahr; }
			set { this.wgSteuerlVerzUebernahmejahr = value; }
		}
        /// <summary>
        /// Handelt es sich bei diesem WG um eine Übernahme aus dem Steuerkonzept
        /// </summary>
        public bool HasSteuerlichesVerzeichnis
        {
            get
            {
                return null != this.wgSteuerlVerz;
            }
        }

        /// <summary>
        /// Liefert den Fehlertext, wenn die Übernahme Probleme macht
        /// </summary>
        public string FehlertextSB
        {
            get
            {
                // Collects one message per failed Sb check, each ending with a line break. An
                // empty result means no check failed.
                string fehlerText = string.Empty;
                if(false == this.IAB)
                {
                    if(null == this.AfaArt)
                    {
                        fehlerText = "Keine AfA-Art angegeben!" + System.Environment.NewLine;
                    }
                    // The art counts as invalid when no Gueltigkeit exists, or when its EStG
                    // calculation has zero Folgejahre. A Gueltigkeit without any EStG calculation
                    // adds no message.
                    if(null == this.GetGueltigkeit() ||
                        (null != this.GetGueltigkeit() &&
                        null != this.GetGueltigkeit().BerechnungEStG &&
                        0 == this.GetGueltigkeit().BerechnungEStG.Folgejahre))
                    {
                        fehlerText += "AfA-Art ungültig" + System.Environment.NewLine;
                    }
                    if(null != this.existingWg &&
                        this.existingWg.BuchungenSbCount > 0)
                    {
                        fehlerText += "Wirtschaftsgut bereits übernommen" + System.Environment.NewLine;
                    }
                    if(false == this.CheckHasAhk())
                    {
                        fehlerText += "AHK = 0" + System.Environment.NewLine;
                    }
                }
                else if(true == this.IsTemporaeresWg)
                {
                    // For IAB assets the art, posting and AHK checks are skipped. A temporary IAB
                    // is checked only for account and position, and a non-temporary one only by
                    // the S-AfA test below.
                    if(null == this.WgKonto)
                    {
                        fehlerText += "Kein Konto zugewiesen!" + System.Environment.NewLine;
                    }
                    if(null == this.Position)
                    {
                        fehlerText += "Keine Position zugewiesen!" + System.Environment.NewLine;
                    }
                }
                if(false == this.CheckHasSafaVolumen())
                {
                    fehlerText += "Negatives S-Afa-Volumen!" + System.Environment.NewLine;
                }
                return fehlerText;
            }
        }

        /// <summary>
        /// Liefert den Fehlertext, wenn die Übernahme Probleme macht
        /// </summary>
        public string FehlertextHB
        {
            get
            {
                // Runs the same checks for the Hb side. Each message ends with a space before the
                // line break, which keeps the parts apart once FehlerBezeichnung removes the line
                // breaks.
                string fehlerText = string.Empty;
                if(false == this.IAB)
                {
                    if(null == this.AfaArtHGB)
                    {
                        fehlerText = "Keine AfA-Art angegeben! " + System.Environment.NewLine;
                    }
                    if(null == this.GetGueltigkeitHB() ||
                        (null != this.GetGueltigkeitHB() &&
                        null != this.GetGueltigkeitHB().BerechnungHGB &&
                        0 == this.GetGueltigkeitHB().BerechnungHGB.Folgejahre))
                    {
                        fehlerText += "AfA-Art ungültig" + System.Environment.NewLine;
                    }
                    if(null != this.existingWg &&
                        this.existingWg.BuchungenHbCount > 0)
                    {
                        fehlerText += "Wirtschaftsgut bereits übernommen " + System.Environment.NewLine;
                    }
                    if(false == this.CheckHasAhk())
                    {
                        fehlerText += "AHK = 0 " + System.Environment.NewLine;
                    }
                }
                else if(true == this.IsTemporaeresWg)
                {
                    if(null == this.WgKonto)
                    {
                        fehlerText += "Kein Konto zugewiesen! " + System.Environment.NewLine;
                    }
                    if(null == this.Position)
                    {
                        fehlerText += "Keine Position zugewiesen! " + System.Environment.NewLine;
                    }
                }
                if (false == CheckHasSafaVolumen())
                {
                    fehlerText += "Negatives S-Afa-Volumen! " + System.Environment.NewLine;
                }
                return fehlerText;
            }
        }

        /// <summary>
        /// Fehlerbezeichung für die Anzeigfe
        /// </summary>
        public string FehlerBezeichnung
        {
            get
            {
                // Line breaks are removed, so Sb messages run together, for example "AfA-Art
                // ungültigAHK = 0". IAB assets show only the Sb text, a Bilmog period shows both,
                // such as "HB: AHK = 0  / SB: AHK = 0", and all other cases show the Sb text.
                string textHB = this.FehlertextHB.Replace(System.Environment.NewLine, "");
                string textSB = this.FehlertextSB.Replace(System.Environment.NewLine, "");
                string separate = string.Empty;
                if(this.IAB)
                {
                    separate = string.Format("{0}", textSB);
                }
                else if(this.accessWg.UebernahmeFuerZeitraum.IsBilmog)
                {
                    separate = string.Format("HB: {0} / SB: {1}", textHB, textSB);
                }
                else
                {
                    separate = string.Format("SB: {0}", textSB);
                }
                return separate;
            }
        }

        /// <summary>
        /// liefert true, wenn das Wirtschaftsgut aus einem gesperrten Zeitraum stammt
        /// </summary>
        public bool AusGesperrtemZeitraum
        {
            get
            {
                // Reads the flag of the Access record. Each Access builder uses it to choose
                // Beginnbestand over Anschaffung.
                return this.accessWg.AusGesperrtemZeitraum;
            }
        }

        /// <summary>
        /// liefert true, wenn es sich um einen Altbestand handelt, wenn das Raumdatum außerhalb des Zeitraumes ist, in den übernommen werden soll
        /// </summary>
        public bool IsAltbestandImUebernaheZieljahr
        {
            get
            {
                // A record from a locked period is never reported as old stock here, although the
                // builders still treat it as Beginnbestand through AusGesperrtemZeitraum.
                // Otherwise, an acquisition before the start of the target period counts as old
                // stock.
                if (this.AusGesperrtemZeitraum)
                {
                    return false;
                }
                else
                {
                    return this.accessWg.AnschaffungsDatum < this.accessWg.UebernahmeFuerZeitraum.Beginn;
                }
            }
        }

        /// <summary>
        /// Restnutzungsdauer in Monaten in der Steuerbilanz
        /// </summary>
        public int RestNdSb
        {
            get
            {
                // Priority: a manual value is returned first, then 0 once the Sb side is posted.
                // After that come the Verzeichnis, Addison, Tsenit and the changed-art
                // calculation, and finally the Access Restnutzungsdauer.
                if(this.manuellChanged)
                {
                    return this.restNdSb;
                }
                else if(this.UebernommenSb)
                {
                    return 0;
                }
                else
                {
                    if(this.HasSteuerlichesVerzeichnis)
                    {
                        // Assigning through the property rebuilds the Sb booking when the value
                        // changes, so reading RestNdSb can replace UebernahmeBuchungSb.
                        this.RestNdSb = this.SteuerlichesVerzRestnutzungsdauer;
                    }
                    else
                    {
                        if(null != this.addisonWg)
                        {
                            // Addison and Tsenit values are returned directly and are not stored
                            // in restNdSb.
                            return this.addisonWg.Rnd;
                        }
                        else if(null != this.tsenitWg)
                        {
                            return this.tsenitWg.RndCalculated;
                        }
                        else if (accessWg.AfaCodeNeueAfaArt > 0)
                        {
                            // The months from the art change to the start of the target period are
                            // subtracted from RestNdNeu. For example, RestNdNeu 48, a change in
                            // July of year N and a period starting in January of year N+1 give 12
                            // + 1 - 7 = 6, so 42 remain.
                            int restMonate = 12 * (accessWg.UebernahmeFuerZeitraum.Beginn.Year - accessWg.AfaArtGeaendertAB.Year) +
                                accessWg.UebernahmeFuerZeitraum.Beginn.Month - accessWg.AfaArtGeaendertAB.Month;
                            this.RestNdSb = accessWg.RestNdNeu - restMonate;
                        }
                        else
                        {                            
                            this.RestNdSb = this.accessWg.Restnutzungsdauer;
                        }
                    }
                    return this.restNdSb;
                }
            }
            set
            {
                // Only a real change stores the value and rebuilds the Sb booking, always through
                // the Access builder. Repeated reads with a stable result therefore do not rebuild
                // again.
                if(value != this.restNdSb)
                {
                    this.restNdSb = value;
                    this.SetUebernahmeBuchungSb();
                }
            }
        }

        /// <summary>
        /// Restnutzungsdauer in Monaten in der Handelsbilanz
        /// </summary>
        public int RestNdHb
        {
            get
            {
                // Follows the same priority as RestNdSb, but without the Verzeichnis step. The
                // Access branches store their value through the setter and may rebuild the Hb
                // booking.
                if(this.manuellChanged)
                {
                    return this.restNdHb;
                }
                else if(this.UebernommenHb)
                {
                    return 0;
                }
                else
                {
                    if(null != this.addisonWg)
                    {
                        return this.addisonWg.Rnd;
                    }
                    else if(null != this.tsenitWg)
                    {
                        return this.tsenitWg.RndCalculated;
                    }
                    else if (accessWg.AfaCodeNeueAfaArt > 0)
                    {
                        int restMonate = 12 * (accessWg.UebernahmeFuerZeitraum.Beginn.Year - accessWg.AfaArtGeaendertAB.Year) +
                            accessWg.UebernahmeFuerZeitraum.Beginn.Month - accessWg.AfaArtGeaendertAB.Month;
                        this.RestNdHb = accessWg.RestNdNeu - restMonate;
                    }
                    else
                    {
                        this.RestNdHb = this.accessWg.Restnutzungsdauer;
                    }
                    return this.restNdHb;
                }
            }
            set
            {
                // Only a real change stores the value and rebuilds the Hb booking through the
                // Access builder, whatever the source.
                if(value != this.restNdHb)
                {
                    this.restNdHb = value;
                    this.SetUebernahmeBuchungHb();
                }
            }
        }

        /// <summary>
        /// Restbuchwert in der Handelsbilanz
        /// </summary>
        public decimal RestbuchwertHb
        {
            get
            {
                return this.restbuchwertHb;
            }
            set
            {
                // Only a real change rebuilds the Hb booking, and always through the Access
                // builder, whatever the source.
                if(this.restbuchwertHb != value)
                {
                    this.restbuchwertHb = value;
                    this.SetUebernahmeBuchungHb();
                }
            }
        }

        /// <summary>
        /// Restbuchwert in der Steuerbilanz
        /// </summary>
        public decimal RestbuchwertSb
        {
            get
            {
                return this.restbuchwertSb;
            }
            set
            {
                // Only a real change rebuilds the Sb booking through the Access builder.
                if(this.restbuchwertSb != value)
                {
                    this.restbuchwertSb = value;
                    this.SetUebernahmeBuchungSb();
                }
            }
        }

        /// <summary>
        /// True, wenn die Restnutzungsdauer manuell geändert wurde
        /// </summary>
        public bool ManuellChanged
        {
            get
            {
                return this.manuellChanged;
            }
            set
            {
                // Setting the flag alone rebuilds nothing. It only stops the RestNd getters from
                // recomputing their values.
                this.manuellChanged = value;
            }
        }

        /// <summary>
        /// True, wenn im Steuerkonzept ungültiger IAB/ÜZU gefunden wurde
        /// </summary>
        public bool IsInvalidVoksIabHr
        {
            get
            {
                return this.isInvalidVoksIabHr;
            }
            set
            {
                isInvalidVoksIabHr = value;
            }
        }

        /// <summary>
        /// SonderAfaBetrag Gesamt
        /// </summary>
        public decimal SonderAfaGesamt
        {
            get
            {
                // Priority: the Verzeichnis, then the Hb booking, then the Sb booking, and zero if
                // none exists. The same order applies to the Sonder-AfA properties below.
                if(null != this.wgSteuerlVerz)
                {
                    return this.wgSteuerlVerz.SafaGesamt;
                }
                else if(null != this.UebernahmeBuchungHb)
                {
                    return this.UebernahmeBuchungHb.SonderAfaGesamt;
                }
                else if(null != this.UebernahmeBuchungSb)
                {
                    return this.UebernahmeBuchungSb.SonderAfaGesamt;
                }
                return decimal.Zero;
            }
        }

        /// <summary>
        /// SonderAfaBetrag genommen
        /// </summary>
        public decimal SonderAfaKumuliert
        {
            get
            {
                if(null != this.wgSteuerlVerz)
                {
                    return this.wgSteuerlVerz.SafaGenommen;
                }
                else if(null != this.UebernahmeBuchungHb)
                {
                    return this.UebernahmeBuchungHb.SonderAfaKumuliert;
                }
                else if(null != this.UebernahmeBuchungSb)
                {
                    return this.UebernahmeBuchungSb.SonderAfaKumuliert;
                }
                return decimal.Zero;
            }
        }

        /// <summary>
        /// SonderAfaBetrag Rest
        /// </summary>
        public decimal SonderAfaRest
        {
            get
            {
                if(null != this.wgSteuerlVerz)
                {
                    return this.wgSteuerlVerz.SafaOffen;
                }
                else if(null != this.UebernahmeBuchungHb)
                {
                    return this.UebernahmeBuchungHb.SonderAfaRest;
                }
                else if(null != this.UebernahmeBuchungSb)
                {
                    return this.UebernahmeBuchungSb.SonderAfaRest;
                }
                return decimal.Zero;
            }
        }

        /// <summary>
        /// Stichtag der Sonder-AfA
        /// </summary>
        public DateTime SonderAfaStichtag
        {
            get
            {
                // With a Verzeichnis no Stichtag is reported, and DateTime.MinValue is returned,
                // as it is when no booking exists.
                if(null != this.wgSteuerlVerz)
                {
                    return DateTime.MinValue;
                }
                else if(null != this.UebernahmeBuchungHb)
                {
                    return this.UebernahmeBuchungHb.SonderAfaStichtag;
                }
                else if(null != this.UebernahmeBuchungSb)
                {
                    return this.UebernahmeBuchungSb.SonderAfaStichtag;
                }
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Setzt einen Eintrag zur Übernahme, für die Steuerbilanz
        /// </summary>
        private void SetUebernahmeBuchungSb()
        {
            // Once the Sb side is posted, the previous booking is kept unchanged and nothing is
            // handed to the linked asset.
            if(this.UebernommenSb)
            {
                return;
            }
            // The new booking starts at the start of the target period. It is replaced by null on
            // any failed check below, so callers see either a complete booking or none.
            this.UebernahmeBuchungSb = new AfaAccessFibuBuchung();
            if(null != this.accessWg.UebernahmeFuerZeitraum)
            {
                this.UebernahmeBuchungSb.Datum = this.accessWg.UebernahmeFuerZeitraum.Beginn;
                this.UebernahmeBuchungSb.ZrNr = this.accessWg.UebernahmeFuerZeitraum.Nummer;
                
            }
            else
            {
                this.UebernahmeBuchungSb = null;
                return;
            }
            // The Sb booking is dropped only when neither side is allowed. If only Hb is allowed,
            // it is kept and marked as a Handelsbilanz booking.
            if(!this.UebernahmeSbErlaubt && !this.UebernahmeHbErlaubt)
            {
                this.UebernahmeBuchungSb = null;
                return;
            }
            // AccessRestbuchwert is nullable, and a null value compares as false with zero, so
            // only a known negative residual value drops the booking.
            if(this.AccessRestbuchwert < decimal.Zero)
            {
                this.UebernahmeBuchungSb = null;
                return;
            }
            // The three tests are mutually exclusive and, after the check above, exactly one of
            // them applies.
            if(this.UebernahmeHbErlaubt && this.UebernahmeSbErlaubt)
            {
                this.UebernahmeBuchungSb.BuchungHbSb = BetrachtungBilanz.HandelsSteueBilanz;
            }
            if(this.UebernahmeSbErlaubt && !this.UebernahmeHbErlaubt)
            {
                this.UebernahmeBuchungSb.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
            }
            if(this.UebernahmeHbErlaubt && !this.UebernahmeSbErlaubt)
            {
                this.UebernahmeBuchungSb.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
            }
            this.UebernahmeBuchungSb.BuchungsArt = this.accessWg.AnschaffungBuchungsherkunft;
            // Verzeichnis branch: AHK and the Sonder-AfA figures come from the Verzeichnis, and
            // restbuchwertSb was already replaced by its BuchwertEndeWj. This branch does not run
            // the balance check used in the Access branch.
            if(this.HasSteuerlichesVerzeichnis)
            {
                this.UebernahmeBuchungSb.KontoBetrag = this.wgSteuerlVerz.Ahk;
                this.UebernahmeBuchungSb.Bemessungsgrundlage = this.restbuchwertSb;

                this.UebernahmeBuchungSb.Restbuchwert = this.restbuchwertSb;
                // Reading RestNdSb here may rebuild the booking through its setter when the
                // Verzeichnis months give a new value, and the nested rebuild then finds the value
                // unchanged.
                this.UebernahmeBuchungSb.Restnutzungsdauer = this.RestNdSb;
                this.UebernahmeBuchungSb.IsEinkommensteuer = false;
                // Beginnbestand keeps the period start as the date. Anschaffung moves the date to
                // the acquisition date and carries the Erfassungsnummer.
                if(this.AusGesperrtemZeitraum || this.IsAltbestandImUebernaheZieljahr)
                {
                    this.UebernahmeBuchungSb.AfaWgBuchungsart = AfaWgBuchungsart.Beginnbestand;
                }
                else
                {
                    this.UebernahmeBuchungSb.Erfassungsnummer = this.accessWg.AnschaffungErfassungsnummer;
                    this.UebernahmeBuchungSb.AfaWgBuchungsart = AfaWgBuchungsart.Anschaffung;
                    this.UebernahmeBuchungSb.Datum = this.accessWg.AnschaffungsDatum;
                }
                this.UebernahmeBuchungSb.AfaKumuliert = this.wgSteuerlVerz.AfaKumuliert;
                this.UebernahmeBuchungSb.SonderAfaGesamt = this.wgSteuerlVerz.SafaGesamt;
                // The accumulated S-AfA adds the taken and the current amounts, for example 300 +
                // 100 = 400. The rest is read separately from SafaOffen and is not derived.
                this.UebernahmeBuchungSb.SonderAfaKumuliert = this.wgSteuerlVerz.SafaGenommen + this.wgSteuerlVerz.SafaLaufend;
                this.UebernahmeBuchungSb.SonderAfaRest = this.wgSteuerlVerz.SafaOffen;
                this.UebernahmeBuchungSb.SonderAfaStichtag = this.accessWg.SafaEnde;
                // An IAB reduction is stored and also marked as a manually set IAB reduction on
                // the asset.
                if(null != this.iab)
                {                    
                    if(null != this.iab.MinderungsBetrag)
                    {
                        this.UebernahmeBuchungSb.IabMinderungAhk = (decimal)this.iab.MinderungsBetrag;
                        this.IABMinderungsbetragManuell = this.UebernahmeBuchungSb.IabMinderungAhk;
                        this.IABMinderungManuellGesetzt = true;
                    }
                }
                else if(null == this.iab && this.wgSteuerlVerz.GeminderteAhk > decimal.Zero)
                {
                    // Without an IAB, the AHK reduction is the difference between AHK and reduced
                    // AHK, for example 10,000 - 8,000 = 2,000.
                    this.UebernahmeBuchungSb.IabMinderungAhk = this.wgSteuerlVerz.Ahk - this.wgSteuerlVerz.GeminderteAhk;
                }
            }
            else
            {
                // For an art whose AlteAfaArtNr is 1400, the previous year's current AfA comes
                // from the journal total when the art was changed, and otherwise from the
                // Anlagengitter total.
                if(this.AfaArt != null && this.AfaArt.AlteAfaArtNr == 1400)
                {
                    if (accessWg.AfaCodeNeueAfaArt > 0)
                    {
                        this.UebernahmeBuchungSb.LfdManAbschreibungVorjahr = accessWg.KumLaufendeAfaVJJournal;
                    }
                    else
                    {
                        this.UebernahmeBuchungSb.LfdManAbschreibungVorjahr = accessWg.KumLaufendAfaVjAnlagengitter;
                    }
                }
                this.UebernahmeBuchungSb.Restnutzungsdauer = this.restNdSb;
                this.UebernahmeBuchungSb.KontoBetrag = this.accessWg.Ahk;
                this.UebernahmeBuchungSb.Bemessungsgrundlage = this.restbuchwertSb;
                this.UebernahmeBuchungSb.Restbuchwert = this.restbuchwertSb;
                this.UebernahmeBuchungSb.IsEinkommensteuer = false;
                this.UebernahmeBuchungSb.ZrNr = this.accessWg.UebernahmeFuerZeitraum.Nummer;
                if(this.AusGesperrtemZeitraum || this.IsAltbestandImUebernaheZieljahr)
                {
                    this.UebernahmeBuchungSb.AfaWgBuchungsart = AfaWgBuchungsart.Beginnbestand;
                }
                else
                {
                    this.UebernahmeBuchungSb.AfaWgBuchungsart = AfaWgBuchungsart.Anschaffung;
                    this.UebernahmeBuchungSb.Datum = this.accessWg.AnschaffungsDatum;
                    this.UebernahmeBuchungSb.Restnutzungsdauer = this.restNdSb;
                    this.UebernahmeBuchungSb.Erfassungsnummer = this.accessWg.AnschaffungErfassungsnummer;
                }

                // AfA so far is AHK minus residual value minus S-AfA used, for example 10,000 -
                // 6,000 - 1,000 = 3,000. AbgeschriebeneJahre holds months: 60 - 36 = 24.
                this.UebernahmeBuchungSb.AfaKumuliert = this.accessWg.Ahk - this.restbuchwertSb - this.accessWg.SafaVerbraucht;
                this.UebernahmeBuchungSb.AbgeschriebeneJahre = this.AccessAfaMonate - this.restNdSb;                
                this.UebernahmeBuchungSb.SonderAfaGesamt = this.accessWg.SafaVolumen;
                this.UebernahmeBuchungSb.SonderAfaKumuliert = this.accessWg.SafaVerbraucht;

                if(this.AfaArt != null)
                {
                    // For the AfA art with leistungsAfaGuid, output is derived in proportion to
                    // AHK. For example, AHK 10,000 over 100,000 units gives faktor 0.1, so 3,000
                    // accumulated AfA means 30,000 units used and 70,000 remaining.
                    if (this.AfaArt.AfaArtGuid.Equals(this.leistungsAfaGuid) &&
                        this.accessWg.Bemessungsgrundlage > decimal.Zero &&
                        this.accessWg.Ahk != decimal.Zero)
                    {
                        this.UebernahmeBuchungSb.Gesamtleistung = this.accessWg.Bemessungsgrundlage;
                        // faktor is AHK per unit of performance; a zero AHK is left out above, as
                        // the next line divides by faktor.
                        decimal faktor = this.accessWg.Ahk / this.accessWg.Bemessungsgrundlage;
                        decimal gesamtAfaLeistung = this.UebernahmeBuchungSb.AfaKumuliert / faktor;
                        this.UebernahmeBuchungSb.Restleistung = this.UebernahmeBuchungSb.Gesamtleistung - gesamtAfaLeistung;
                    }
                }

                // Betrag31 becomes the AHK reduction. It is removed from AfaKumuliert when there
                // is no IAB and an S-AfA volume exists, or when no S-AfA was used. It is removed
                // from SonderAfaKumuliert only when some was used and the volume is zero.
                if(this.accessWg.Buchungsschluessel31 > 0)
                {
                    this.UebernahmeBuchungSb.IabMinderungAhk = this.accessWg.Betrag31;
                    if((null == this.iab && this.accessWg.SafaVolumen > decimal.Zero) || this.accessWg.SafaVerbraucht == decimal.Zero)
                    {
                        this.UebernahmeBuchungSb.AfaKumuliert -= this.accessWg.Betrag31;
                    }
                    if(this.UebernahmeBuchungSb.SonderAfaKumuliert > decimal.Zero)
                    {
                        if(this.accessWg.SafaVolumen == decimal.Zero)
                        {
                            this.UebernahmeBuchungSb.SonderAfaKumuliert -= this.accessWg.Betrag31;
                        }
                    }
                }
                // The rest is the total minus the amount used, floored at zero. For example, 500 -
                // 700 gives 0.
                this.UebernahmeBuchungSb.SonderAfaRest =
                    this.UebernahmeBuchungSb.SonderAfaGesamt - this.UebernahmeBuchungSb.SonderAfaKumuliert;
                if(this.UebernahmeBuchungSb.SonderAfaRest < decimal.Zero)
                {
                    this.UebernahmeBuchungSb.SonderAfaRest = decimal.Zero;
                }
                this.UebernahmeBuchungSb.SonderAfaStichtag = this.accessWg.SafaEnde;
                // An IAB reduction replaces any Betrag31 value. It is taken out of AfaKumuliert
                // only when no S-AfA was used, so that the balance check still adds up.
                if(null != this.iab)
                {
                    if(null != this.iab.MinderungsBetrag)
                    {
                        this.UebernahmeBuchungSb.IabMinderungAhk = (decimal)this.iab.MinderungsBetrag;                        
                        if(this.accessWg.SafaVerbraucht == decimal.Zero)
                        {
                            this.UebernahmeBuchungSb.AfaKumuliert -= (decimal)this.iab.MinderungsBetrag;
                        }
                    }
                }
                // For Voks records, AhkMinderungIAB replaces the reduction and is taken out of
                // AfaKumuliert.
                if(Vorprogramm == AfaVorprogramm.Voks && accessWg.AhkMinderungIAB > decimal.Zero)
                {
                    this.UebernahmeBuchungSb.IabMinderungAhk = accessWg.AhkMinderungIAB;
                    this.UebernahmeBuchungSb.AfaKumuliert -= accessWg.AhkMinderungIAB; 
                }
                // The booking is kept only if AHK minus AfA, S-AfA and reduction gives the
                // residual value exactly. For example, 10,000 - 2,500 - 1,000 - 500 = 6,000 holds
                // when Betrag31 500 moved from AfA into the reduction.
                if(this.accessWg.Ahk - this.UebernahmeBuchungSb.AfaKumuliert - this.UebernahmeBuchungSb.SonderAfaKumuliert - this.UebernahmeBuchungSb.IabMinderungAhk != this.restbuchwertSb)
                {
                    this.UebernahmeBuchungSb = null;
                    return;
                }
                // A Voks record with an invalid HR IAB drops the Sb booking unless the record is a
                // Steuerbilanz record.
                if(Vorprogramm == AfaVorprogramm.Voks && accessWg.InvalidHrIab &&
                    this.accessWg.Betrachtung != BetrachtungBilanz.Steuerbilanz)
                {
                    this.UebernahmeBuchungSb = null;
                    return;
                }
                // Only a booking that passed every check reaches the linked asset. Early returns
                // above leave the linked asset's booking unchanged.
                if(null != this.existingWg)
                {
                    this.existingWg.UebernahmeBuchungSb = this.UebernahmeBuchungSb;
                }
            }
        }

        /// <summary>
        /// Setzt einen Eintrag zur Übernahme, für die Handelsbilanz
        /// </summary>
        private void SetUebernahmeBuchungHb()
        {
            // Once the Hb side is posted, the previous booking is kept and nothing is handed to
            // the linked asset.
            if(this.UebernommenHb)
            {
                return;
            }
            this.UebernahmeBuchungHb = new AfaAccessFibuBuchung();
            if(null != this.accessWg.UebernahmeFuerZeitraum)
            {
                this.UebernahmeBuchungHb.Datum = this.accessWg.UebernahmeFuerZeitraum.Beginn;
                this.UebernahmeBuchungHb.ZrNr = this.accessWg.UebernahmeFuerZeitraum.Nummer;
            }
            else
            {
                this.UebernahmeBuchungHb = null;
                return;
            }
            // The Hb booking is dropped only when neither side is allowed. As in the Sb builder, a
            // null AccessRestbuchwert does not drop it.
            if(false == this.UebernahmeSbErlaubt && false == this.UebernahmeHbErlaubt)
            {
                this.UebernahmeBuchungHb = null;
                return;
            }
            if(this.AccessRestbuchwert < decimal.Zero)
            {
                this.UebernahmeBuchungHb = null;
                return;
            }
            if(true == this.UebernahmeHbErlaubt && true == this.UebernahmeSbErlaubt)
            {
                this.UebernahmeBuchungHb.BuchungHbSb = BetrachtungBilanz.HandelsSteueBilanz;
            }
            if(true == this.UebernahmeSbErlaubt && false == this.UebernahmeHbErlaubt)
            {
                this.UebernahmeBuchungHb.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
            }
            if(true == this.UebernahmeHbErlaubt && false == this.UebernahmeSbErlaubt)
            {
                this.UebernahmeBuchungHb.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
            }            
            // Uses the same 1400 rule as the Sb builder, applied to the HGB art.
            if(null != this.AfaArtHGB && this.AfaArtHGB.AlteAfaArtNr == 1400)
            {
                if (accessWg.AfaCodeNeueAfaArt > 0)
                {
                    this.UebernahmeBuchungHb.LfdManAbschreibungVorjahr = accessWg.KumLaufendeAfaVJJournal;
                }
                else
                {
                    this.UebernahmeBuchungHb.LfdManAbschreibungVorjahr = accessWg.KumLaufendAfaVjAnlagengitter;
                }
            }
            // Unlike the Sb builder, the Hb side has no Verzeichnis branch and always takes AHK,
            // S-AfA and residual figures from the Access record.
            this.UebernahmeBuchungHb.Restnutzungsdauer = this.restNdHb;
            this.UebernahmeBuchungHb.BuchungsArt = this.accessWg.AnschaffungBuchungsherkunft;
            this.UebernahmeBuchungHb.KontoBetrag = this.accessWg.Ahk;
            this.UebernahmeBuchungHb.Bemessungsgrundlage = this.restbuchwertHb;
            this.UebernahmeBuchungHb.Restbuchwert = this.restbuchwertHb;
            this.UebernahmeBuchungHb.IsEinkommensteuer = false;
            this.UebernahmeBuchungHb.ZrNr = this.accessWg.UebernahmeFuerZeitraum.Nummer;
            if(this.AusGesperrtemZeitraum || this.IsAltbestandImUebernaheZieljahr)
            {
                this.UebernahmeBuchungHb.AfaWgBuchungsart = AfaWgBuchungsart.Beginnbestand;
            }
            else
            {
                this.UebernahmeBuchungHb.Erfassungsnummer = this.accessWg.AnschaffungErfassungsnummer;
                this.UebernahmeBuchungHb.AfaWgBuchungsart = AfaWgBuchungsart.Anschaffung;
                this.UebernahmeBuchungHb.Datum = this.accessWg.AnschaffungsDatum;
                this.UebernahmeBuchungHb.Restnutzungsdauer = this.restNdHb;
            }
            // For example, AHK 8,000, residual value 5,000 and S-AfA used 0 give AfaKumuliert
            // 3,000. With 48 total and 30 remaining months, AbgeschriebeneJahre is 18.
            this.UebernahmeBuchungHb.AfaKumuliert = this.accessWg.Ahk - this.restbuchwertHb - this.accessWg.SafaVerbraucht;
            this.UebernahmeBuchungHb.AbgeschriebeneJahre = this.AccessAfaMonate - this.restNdHb;
            this.UebernahmeBuchungHb.SonderAfaGesamt = this.accessWg.SafaVolumen;
            this.UebernahmeBuchungHb.SonderAfaKumuliert = this.accessWg.SafaVerbraucht;
            if(this.AfaArtHGB != null)
            {
                // Uses the same output-based split as the Sb builder, driven by the HGB art. A
                // zero AHK or a non-positive base is skipped before the division.
                if (this.AfaArtHGB.AfaArtGuid.Equals(this.leistungsAfaGuid) &&
                    this.accessWg.Bemessungsgrundlage > decimal.Zero &&
                    this.accessWg.Ahk != decimal.Zero)
                {
                    this.UebernahmeBuchungHb.Gesamtleistung = this.accessWg.Bemessungsgrundlage;
                    decimal faktor = this.accessWg.Ahk / this.accessWg.Bemessungsgrundlage;
                    decimal gesamtAfaLeistung = this.UebernahmeBuchungHb.AfaKumuliert / faktor;
                    this.UebernahmeBuchungHb.Restleistung = this.UebernahmeBuchungHb.Gesamtleistung - gesamtAfaLeistung;
                }
            }
            if(this.accessWg.Buchungsschluessel31 > 0)
            {
                this.UebernahmeBuchungHb.IabMinderungAhk = this.accessWg.Betrag31;
                // Here Betrag31 leaves AfaKumuliert only when there is no IAB and no S-AfA was
                // used.
                if (this.iab == null && this.accessWg.SafaVerbraucht == decimal.Zero)
                {
                    this.UebernahmeBuchungHb.AfaKumuliert -= accessWg.Betrag31;
                }
                // Unlike the Sb builder, Betrag31 leaves SonderAfaKumuliert whenever that value is
                // positive, whatever the S-AfA volume.
                if(this.UebernahmeBuchungHb.SonderAfaKumuliert > decimal.Zero)
                {
                    this.UebernahmeBuchungHb.SonderAfaKumuliert -= this.accessWg.Betrag31;
                }
            }
            this.UebernahmeBuchungHb.SonderAfaRest =
                this.UebernahmeBuchungHb.SonderAfaGesamt - this.UebernahmeBuchungHb.SonderAfaKumuliert;
            if(this.UebernahmeBuchungHb.SonderAfaRest < decimal.Zero)
            {
                this.UebernahmeBuchungHb.SonderAfaRest = decimal.Zero;
            }
            this.UebernahmeBuchungHb.SonderAfaStichtag = this.accessWg.SafaEnde;
            // Uses the same exact balance rule as the Sb builder, against restbuchwertHb. Any
            // mismatch drops the Hb booking.
            if(this.accessWg.Ahk - this.UebernahmeBuchungHb.AfaKumuliert - this.UebernahmeBuchungHb.SonderAfaKumuliert - this.UebernahmeBuchungHb.IabMinderungAhk != this.restbuchwertHb)
            {
                this.UebernahmeBuchungHb = null;
                return;
            }
            // A Voks record with an invalid HR IAB always drops the Hb booking and records the
            // flag for display.
            if(this.Vorprogramm == AfaVorprogramm.Voks
                && this.accessWg.InvalidHrIab)
            {
                this.IsInvalidVoksIabHr = this.accessWg.InvalidHrIab;
                this.UebernahmeBuchungHb = null;
                return;
            }
            if(null != this.existingWg)
            {
                this.existingWg.UebernahmeBuchungHb = this.UebernahmeBuchungHb;
            }
        }

        /// <summary>
        /// Setzt einen Eintrag zur Übernahme von Addison-Wirtschaftsgütern
        /// für die Handelsbilanz
        /// </summary>
        private void SetAddisonUebernahmeBuchungHb()
        {
            if(this.UebernommenHb)
            {
                return;
            }
            this.UebernahmeBuchungHb = new AfaAccessFibuBuchung();            
            // The booking is dated at the start of the current AfA period of the mandant.
            this.UebernahmeBuchungHb.Datum = this.mandant.AktuellerAfaZeitraum.Beginn;            
            // An acquisition within the current period becomes an Anschaffung with the full
            // year-end AHK as residual value. Older assets become Beginnbestand with
            // BuchwertEndeWj.
            if (AfaZeitraum.IsDatuminZeitraum(this.mandant.AktuellerAfaZeitraum, this.addisonWg.Anschaffungsdatum))
            {
                this.UebernahmeBuchungHb.KontoBetrag = this.addisonWg.AhkEndeWj;
                this.UebernahmeBuchungHb.Restbuchwert = this.addisonWg.AhkEndeWj;
                this.UebernahmeBuchungHb.AfaWgBuchungsart = AfaWgBuchungsart.Anschaffung;                
            }
            else
            {
                this.UebernahmeBuchungHb.KontoBetrag = this.addisonWg.AhkEndeWj;
                this.UebernahmeBuchungHb.Restbuchwert = this.addisonWg.BuchwertEndeWj;
                this.UebernahmeBuchungHb.AfaWgBuchungsart = AfaWgBuchungsart.Beginnbestand;
            }
            // Remaining life is taken on the day before the current period starts.
            this.UebernahmeBuchungHb.Restnutzungsdauer = addisonWg.GetResnutzungsdauer(this.mandant.AktuellerAfaZeitraum.Beginn.AddDays(-1));
            this.UebernahmeBuchungHb.AfaKumuliert = this.addisonWg.AfaKum;
            // The booking is built before the permission check. When it is not allowed, the null
            // result is still handed to a linked asset below.
            if (!this.UebernahmeHbErlaubt)
            {
                this.UebernahmeBuchungHb = null;
            }
            if(null != this.existingWg)
            {
                this.existingWg.UebernahmeBuchungHb = this.UebernahmeBuchungHb;
            }
        }

        /// <summary>
        /// Setzt einen Eintrag zur Übernahme von Addison-Wirtschaftsgütern
        /// für die Steuerbilanz
        /// </summary>
        private void SetAddisonUebernahmeBuchungSb()
        {
            if(this.UebernommenSb)
            {
                return;
            }
            this.UebernahmeBuchungSb = new AfaAccessFibuBuchung();
            this.UebernahmeBuchungSb.Datum = this.mandant.AktuellerAfaZeitraum.Beginn;
            // Uses the Sb amounts AhkEndeWjSb and BuchwertEndeWjSb, with the same period test as
            // the Hb builder.
            if (AfaZeitraum.IsDatuminZeitraum(this.mandant.AktuellerAfaZeitraum, this.addisonWg.Anschaffungsdatum))
            {
                this.UebernahmeBuchungSb.KontoBetrag = this.addisonWg.AhkEndeWjSb;
                this.UebernahmeBuchungSb.Restbuchwert = this.addisonWg.AhkEndeWjSb;
                this.UebernahmeBuchungSb.AfaWgBuchungsart = AfaWgBuchungsart.Anschaffung;
            }
            else
            {
                this.UebernahmeBuchungSb.KontoBetrag = this.addisonWg.AhkEndeWjSb;
                this.UebernahmeBuchungSb.Restbuchwert = this.addisonWg.BuchwertEndeWjSb;
                this.UebernahmeBuchungSb.AfaWgBuchungsart = AfaWgBuchungsart.Beginnbestand;
            }
            // The S-AfA deadline is the end of the period containing SafaBeginn plus four years.
            // For example, a period ending on the last day of year N gives the same day of year
            // N+4. Without a matching period, SafaBeginn plus four years is used.
            AfaZeitraum gueltigerZr = this.mandant.ZeitraumCollection.GetZeitraumByDate(this.addisonWg.SafaBeginn);
            if(null != gueltigerZr)
            {
                this.UebernahmeBuchungSb.SonderAfaStichtag = gueltigerZr.Ende.AddYears(4);
            }
            else
            {
                this.UebernahmeBuchungSb.SonderAfaStichtag = this.addisonWg.SafaBeginn.AddYears(4);
            }
            this.UebernahmeBuchungSb.SonderAfaGesamt = this.addisonWg.SAfaGesamt;
            this.UebernahmeBuchungSb.SonderAfaRest = this.addisonWg.BetragNichtAusgeschoepfteSafa;
            // Used S-AfA is the total minus the unexhausted part. For example, 2,000 - 500 =
            // 1,500.
            this.UebernahmeBuchungSb.SonderAfaKumuliert = this.UebernahmeBuchungSb.SonderAfaGesamt - this.UebernahmeBuchungSb.SonderAfaRest;
            
            this.UebernahmeBuchungSb.Restnutzungsdauer = this.addisonWg.GetResnutzungsdauer(this.mandant.AktuellerAfaZeitraum.Beginn.AddDays(-1));
            this.UebernahmeBuchungSb.IabMinderungAhk = this.addisonWg.AhkAbzugsbetrag;
            this.UebernahmeBuchungSb.GrundAhkAbzug = this.addisonWg.GrundAhkAbzug;
            // AfA is the Addison accumulation minus the AHK deduction and the S-AfA used. For
            // example, 5,000 - 1,000 - 1,500 = 2,500.
            this.UebernahmeBuchungSb.AfaKumuliert = this.addisonWg.AfaKum - this.addisonWg.AhkAbzugsbetrag - this.UebernahmeBuchungSb.SonderAfaKumuliert;

            // The record counts as an IAB case when AHK minus AfA and S-AfA misses the residual
            // value. For example, 10,000 - 2,500 - 1,500 = 6,000 against a residual of 5,000 gives
            // true.
            this.isAddisonIab = this.UebernahmeBuchungSb.KontoBetrag - this.UebernahmeBuchungSb.AfaKumuliert - this.UebernahmeBuchungSb.SonderAfaKumuliert
                                != this.UebernahmeBuchungSb.Restbuchwert;
            // If the record balances, a difference between the Hb and Sb AfA also marks it. This
            // test is skipped while no Hb booking exists yet.
            if(!this.isAddisonIab && this.UebernahmeBuchungHb != null)
            {
                this.isAddisonIab = this.UebernahmeBuchungHb.AfaKumuliert != this.UebernahmeBuchungSb.AfaKumuliert;
            }

            // The flag is set before the permission check, so it stays set even when the booking
            // is dropped.
            if (!this.UebernahmeSbErlaubt)
            {
                this.UebernahmeBuchungSb = null;
            }
            if(null != this.existingWg)
            {
                this.existingWg.UebernahmeBuchungSb = this.UebernahmeBuchungSb;
            }
        }

        private void SetTsenitUebernahmeBuchungHb()
        {
            if(this.UebernommenHb)
            {
                return;
            }
            this.UebernahmeBuchungHb = new AfaAccessFibuBuchung();
            this.UebernahmeBuchungHb.Datum = this.mandant.AktuellerAfaZeitraum.Beginn;
            // An acquisition inside the current period overwrites tsenitWg.Ahk with
            // Wg_Bmgl_Betrag. This writes into the source record, so CheckHasAhk, AccessAHK and
            // the Sb builder see the new value afterwards.
            if(AfaZeitraum.IsDatuminZeitraum(this.mandant.AktuellerAfaZeitraum, this.tsenitWg.Anschaffungsdatum))
            {
                this.tsenitWg.Ahk = this.tsenitWg.Wg_Bmgl_Betrag;

                this.UebernahmeBuchungHb.KontoBetrag = this.tsenitWg.Ahk;
                this.UebernahmeBuchungHb.Restbuchwert = this.tsenitWg.BuchwertEndeWj;
                this.UebernahmeBuchungHb.AfaWgBuchungsart = AfaWgBuchungsart.Anschaffung;
            }
            else
            {
                // Outside the period, only a zero Ahk is replaced by Wg_Bmgl_Betrag.
                if (this.tsenitWg.Ahk == decimal.Zero)
                {
                    this.tsenitWg.Ahk = this.tsenitWg.Wg_Bmgl_Betrag;
                }
                this.UebernahmeBuchungHb.KontoBetrag = this.tsenitWg.Ahk;
                this.UebernahmeBuchungHb.Restbuchwert = this.tsenitWg.BuchwertEndeWj;
                this.UebernahmeBuchungHb.AfaWgBuchungsart = AfaWgBuchungsart.Beginnbestand;
            }
            // Remaining life and accumulated AfA come straight from the Tsenit record. The booking
            // is then dropped if AHK is not positive.
            this.UebernahmeBuchungHb.Restnutzungsdauer = this.tsenitWg.GetMonateRestNutzungsdauer();
            this.UebernahmeBuchungHb.AfaKumuliert = this.tsenitWg.GesamtKumAfa;
            if(!this.UebernahmeHbErlaubt)
            {
                this.UebernahmeBuchungHb = null;
            }
            if(null != this.existingWg)
            {
                this.existingWg.UebernahmeBuchungHb = this.UebernahmeBuchungHb;
            }
        }

        private void SetTsenitUebernahmeBuchungSb()
        {
            if(this.UebernommenSb)
            {
                return;
            }
            this.UebernahmeBuchungSb = new AfaAccessFibuBuchung();
            this.UebernahmeBuchungSb.Datum = this.mandant.AktuellerAfaZeitraum.Beginn;
            if(AfaZeitraum.IsDatuminZeitraum(this.mandant.AktuellerAfaZeitraum, this.tsenitWg.Anschaffungsdatum))
            {
                this.tsenitWg.Ahk = this.tsenitWg.Wg_Bmgl_Betrag;

                this.UebernahmeBuchungSb.KontoBetrag = this.tsenitWg.Ahk;
                this.UebernahmeBuchungSb.Restbuchwert = this.tsenitWg.BuchwertEndeWj;
                this.UebernahmeBuchungSb.AfaWgBuchungsart = AfaWgBuchungsart.Anschaffung;
            }
            else
            {
                // Outside the period, the Sb side uses Ahk as it stands, without the Hb builder's
                // zero fallback, so the value depends on whether the Hb builder ran first.
                this.UebernahmeBuchungSb.KontoBetrag = this.tsenitWg.Ahk;
                this.UebernahmeBuchungSb.Restbuchwert = this.tsenitWg.BuchwertEndeWj;
                this.UebernahmeBuchungSb.AfaWgBuchungsart = AfaWgBuchungsart.Beginnbestand;
            }
            // The S-AfA deadline here is based on the acquisition date: the end of its period plus
            // four years, or the date itself plus four years.
            AfaZeitraum gueltigerZr = this.mandant.ZeitraumCollection.GetZeitraumByDate(this.tsenitWg.Anschaffungsdatum);
            if(null != gueltigerZr)
            {
                this.UebernahmeBuchungSb.SonderAfaStichtag = gueltigerZr.Ende.AddYears(4);
            }
            else
            {
                this.UebernahmeBuchungSb.SonderAfaStichtag = this.tsenitWg.Anschaffungsdatum.AddYears(4);
            }
            // The total is the open amount plus the amount used, so the rest equals the open
            // amount. For example, 800 + 1,200 gives a total of 2,000 and a rest of 800.
            this.UebernahmeBuchungSb.SonderAfaGesamt = this.tsenitWg.Wg_SoAfA_RestBetrag + this.tsenitWg.SonderAfaKumuliert;
            this.UebernahmeBuchungSb.SonderAfaRest = this.UebernahmeBuchungSb.SonderAfaGesamt - this.tsenitWg.SonderAfaKumuliert;
            this.UebernahmeBuchungSb.SonderAfaKumuliert = this.tsenitWg.SonderAfaKumuliert;

            this.UebernahmeBuchungSb.Restnutzungsdauer = this.tsenitWg.GetMonateRestNutzungsdauer();
            this.UebernahmeBuchungSb.AfaKumuliert = this.tsenitWg.GesamtKumAfa;

            if(!this.UebernahmeSbErlaubt)
            {
                this.UebernahmeBuchungSb = null;
            }
            if(null != this.existingWg)
            {
                this.existingWg.UebernahmeBuchungSb = this.UebernahmeBuchungSb;
            }
        }

        /// <summary>
        /// Setzt einen Eintrag zur Übernahme von Contax-Wirtschaftsgütern
        /// für die Handelsbilanz
        /// </summary>
        private void SetContaxUebernahmebuchungHb()
        {
            if(this.UebernommenHb)
            {
                return;
            }
            // Without an HGB art nothing is rebuilt, and any previous Hb booking stays in place.
            if(null == this.AfaArtHGB)
            {
                return;
            }
            // The Handelsrechtlich record supplies the base values. The booking is always
            // Beginnbestand, dated at its UebernahmeDatum.
            ContaxImportWirtschaftsgut hgbAfa = this.contaxWgs.Find(ContaxSatzart.Handelsrechtlich);
            this.UebernahmeBuchungHb = new AfaAccessFibuBuchung();
            this.UebernahmeBuchungHb.Datum = hgbAfa.UebernahmeDatum;
            // A missing stored takeover booking is generated from the record's bookings.
            ContaxBuchung uebernahmebuchung = hgbAfa.Buchungen.Uebernahmebuchung;
            if(null == uebernahmebuchung)
            {
                uebernahmebuchung = hgbAfa.Buchungen.GenerateUebernahmebuchung();
            }
            this.UebernahmeBuchungHb.KontoBetrag = uebernahmebuchung.Ahk;
            this.UebernahmeBuchungHb.Restbuchwert = uebernahmebuchung.Restbuchwert;
            this.UebernahmeBuchungHb.AfaWgBuchungsart = AfaWgBuchungsart.Beginnbestand;
            this.UebernahmeBuchungHb.Restnutzungsdauer = hgbAfa.GetMonaterestnutzung();
            this.UebernahmeBuchungHb.AfaKumuliert = uebernahmebuchung.AfaKum;
            this.UebernahmeBuchungHb.IabMinderungAhk = uebernahmebuchung.AhkAbgangsbetrag;
            this.UebernahmeBuchungHb.GrundAhkAbzug = this.ConvertContaxGrundAbzugsbetrag(uebernahmebuchung);

            // When a Sonder-AfA record exists, it replaces the booking used for the S-AfA figures
            // below.
            hgbAfa = this.contaxWgs.Find(ContaxSatzart.SonderAfaHandelsrechtlich);
            if(null != hgbAfa)
            {
                uebernahmebuchung = hgbAfa.Buchungen.Uebernahmebuchung;
                if(null == uebernahmebuchung)
                {
                    // Scheint ein Fehler von Contax zu sein, manchmal kommt
                    // keine Übernahmebuchung
                    uebernahmebuchung = hgbAfa.Buchungen.GenerateUebernahmebuchung();
                }
                AfaZeitraum gueltigerZr = this.mandant.ZeitraumCollection.GetZeitraumByDate(uebernahmebuchung.Anschaffungsdatum);
                if(null != gueltigerZr)
                {
                    this.UebernahmeBuchungHb.SonderAfaStichtag = gueltigerZr.Ende.AddYears(4);
                }
                else
                {
                    UebernahmeBuchungHb.SonderAfaStichtag =
                        uebernahmebuchung.Anschaffungsdatum.AddYears(4);
                }
                // The total is 20 percent of Bemessungsgrundlage, rounded to whole units with
                // Decimal.Round's default banker's rounding. For example, 12,345 gives 2,469 and
                // 2,468.5 gives 2,468. With AfaKum 1,000 the rest is 1,469, and this rest is not
                // floored at zero.
                this.UebernahmeBuchungHb.SonderAfaGesamt = Decimal.Round(
                    uebernahmebuchung.Bemessungsgrundlage * 0.20m,
                    0);
                this.UebernahmeBuchungHb.SonderAfaRest =
                    this.UebernahmeBuchungHb.SonderAfaGesamt - uebernahmebuchung.AfaKum;
                this.UebernahmeBuchungHb.SonderAfaKumuliert = uebernahmebuchung.AfaKum;
            }

            // As with the other sources, the booking is built first and then set to null when not
            // allowed. The result is handed to a linked asset either way.
            if(!this.UebernahmeHbErlaubt)
            {
                this.UebernahmeBuchungHb = null;
            }
            if(null != this.existingWg)
            {
                this.existingWg.UebernahmeBuchungHb = this.UebernahmeBuchungHb;
            }
        }

        /// <summary>
        /// Setzt einen Eintrag zur Übernahme von Contax-Wirtschaftsgütern
        /// für die Steuerbilanz
        /// </summary>
        private void SetContaxUebernahmebuchungSb()
        {
            if(this.UebernommenSb)
            {
                return;
            }
            // Without an Sb art nothing is rebuilt, and any previous Sb booking stays in place.
            if(null == this.AfaArt)
            {
                return;
            }
            ContaxImportWirtschaftsgut steuerAfa = this.contaxWgs.Find(ContaxSatzart.Steuerlich);
            // Writes the inventory number to the trace listeners. It has no effect on the booking.
            Trace.WriteLine(steuerAfa.Inventarnummer);
            this.UebernahmeBuchungSb = new AfaAccessFibuBuchung();
            this.UebernahmeBuchungSb.Datum = steuerAfa.UebernahmeDatum;
            ContaxBuchung cbu = steuerAfa.Buchungen.Uebernahmebuchung;
            if(null == cbu)
            {
                cbu = steuerAfa.Buchungen.GenerateUebernahmebuchung();
            }
            this.UebernahmeBuchungSb.KontoBetrag = cbu.Ahk;
            this.UebernahmeBuchungSb.Restbuchwert = cbu.Restbuchwert;
            this.UebernahmeBuchungSb.AfaWgBuchungsart = AfaWgBuchungsart.Beginnbestand;
            this.UebernahmeBuchungSb.Restnutzungsdauer = steuerAfa.GetMonaterestnutzung();
            this.UebernahmeBuchungSb.IabMinderungAhk = cbu.AhkAbgangsbetrag;
            this.UebernahmeBuchungSb.GrundAhkAbzug = this.ConvertContaxGrundAbzugsbetrag(cbu);
            // AfaKumuliert is set only when the booking's Satzart is Steuerlich or 0. For any
            // other Satzart it keeps the new booking's default.
            if(cbu.Satzart == ContaxSatzart.Steuerlich || cbu.Satzart == 0)
            {
                this.UebernahmeBuchungSb.AfaKumuliert = cbu.AfaKum;
            }

            // The Steuerlich Sonder-AfA record, when present, supplies the deadline and S-AfA
            // figures with the same 20 percent rule as the Hb builder.
            steuerAfa = this.contaxWgs.Find(ContaxSatzart.SonderAfaSteuerlich);
            if(null != steuerAfa)
            {
                cbu = steuerAfa.Buchungen.Uebernahmebuchung;
                if(null == cbu)
                {
                    // Scheint ein Fehler von Contax zu sein, manchmal kommt
                    // keine Übernahmebuchung
                    cbu = steuerAfa.Buchungen.GenerateUebernahmebuchung();
                }
                AfaZeitraum gueltigerZr = this.mandant.ZeitraumCollection.GetZeitraumByDate(cbu.Anschaffungsdatum);
                if(null != gueltigerZr)
                {
                    this.UebernahmeBuchungSb.SonderAfaStichtag = gueltigerZr.Ende.AddYears(4);
                }
                else
                {
                    this.UebernahmeBuchungSb.SonderAfaStichtag = cbu.Anschaffungsdatum.AddYears(4);
                }
                this.UebernahmeBuchungSb.SonderAfaGesamt = Decimal.Round(
                    cbu.Bemessungsgrundlage * 0.20m,
                    0);
                this.UebernahmeBuchungSb.SonderAfaRest =
                    this.UebernahmeBuchungSb.SonderAfaGesamt - cbu.AfaKum;
                this.UebernahmeBuchungSb.SonderAfaKumuliert = cbu.AfaKum;
            }

            if(!this.UebernahmeSbErlaubt)
            {
                this.UebernahmeBuchungSb = null;
            }
            if(null != this.existingWg)
            {
                this.existingWg.UebernahmeBuchungSb = this.UebernahmeBuchungSb;
            }
        }

        private AfaGrundAhkAbzug ConvertContaxGrundAbzugsbetrag(ContaxBuchung uebernahmebuchung)
        {
            // AhkAbgangArt codes 1 and 2 map to Verkauf and AbgangAbbruch. Every other code,
            // including 0, gives Sonstiges.
            if(uebernahmebuchung.AhkAbgangArt == 1) // Veräußerung
            {
                return AfaGrundAhkAbzug.Verkauf;
            }
            else if(uebernahmebuchung.AhkAbgangArt == 2) // Abbruch
            {
                return AfaGrundAhkAbzug.AbgangAbbruch;
            }
            return AfaGrundAhkAbzug.Sonstiges;

        }

        private bool CheckHasAhk()
        {
            if(null != this.addisonWg)
            {

                // Only the Betrachtung HandelsSteueBilanz selects the Hb year-end AHK. Every other
                // Betrachtung checks AhkEndeWjSb.
                if (this.addisonWg.Betrachtung == BetrachtungBilanz.HandelsSteueBilanz ||
                    this.addisonWg.Betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
                {
                    return this.addisonWg.AhkEndeWj > decimal.Zero;
                }
                else
                {
                    return this.addisonWg.AhkEndeWjSb > decimal.Zero;
                }
            }
            else if(null != this.tsenitWg)
            {
                return this.tsenitWg.Ahk > decimal.Zero;
            }
            else if(null != this.contaxWgs)
            {
                ContaxBuchung relevanteBuchung = null;
                // The loop returns on its first element, so only the first record's takeover
                // booking, stored or generated, decides. An empty collection gives false.
                foreach(ContaxImportWirtschaftsgut c in this.contaxWgs)
                {
                    relevanteBuchung = c.Buchungen.Uebernahmebuchung;
                    if(null == relevanteBuchung)
                    {
                        relevanteBuchung = c.Buchungen.GenerateUebernahmebuchung();
                    }
                    return relevanteBuchung.Ahk > decimal.Zero;
                }
                return false;
            }
            else
            {
                return this.accessWg.Ahk > decimal.Zero;
            }
        }

        /// <summary>
        /// liefert true, wenn für das Wirtschaftsgut ein SAfaVolumen berechnet inkl. Altbestän wurde
        /// </summary>
        private bool CheckHasSafaVolumen()
        {
            // Addison needs unexhausted S-AfA above zero and Tsenit a SonderAfaArt above zero,
            // while Access accepts a zero SafaVolumen. Within this class, the Addison and Tsenit
            // branches are reached only from FehlertextSB and FehlertextHB, since the Erlaubt
            // properties return before this check for those sources.
            if(null != this.addisonWg)
            {
                return this.addisonWg.BetragNichtAusgeschoepfteSafa > decimal.Zero;
            }
            else if(null != this.tsenitWg)
            {
                return this.tsenitWg.SonderAfaArt > 0;
            }
            else
            {
                return this.accessWg.SafaVolumen >= decimal.Zero;
            }
        }

        /// <summary>
        /// liefert true, wenn das WG nicht nutzungslos ist
        /// </summary>
        private bool CheckHasRestnutzung()
        {
            // The Erlaubt fallback route requires this check to be false, meaning the asset has no
            // remaining life left.
            if(null != this.addisonWg)
            {
                return this.addisonWg.Rnd > 0;
            }
            else if(null != this.tsenitWg)
            {
                return this.tsenitWg.RndCalculated > 0;
            }
            else
            {
                return this.accessWg.Restnutzungsdauer > 0;
            }
        }

        /// <summary>
        /// Prüft ob die Einstellungen für eine Übernahme als IAB passen
        /// </summary>
        private bool CheckIABOk()
        {
            bool erlaubt = false;
            // A temporary asset with both an account and a position qualifies. Neither the IAB
            // amounts nor the source record are checked here.
            if (true == this.IsTemporaeresWg && null != this.WgKonto && null != this.Position)
            {
                erlaubt = true;
            }
            return erlaubt;
        }

        #endregion Methods
    }
}

/*
 * Keeps the asset-accounting state of one client: its accounting periods, which period is current
 * for the ledger, the balance sheet and depreciation, cost-centre and cost-unit tables, stored
 * settings, transfer logs and older assets. Setting AfaAccessMandant rebuilds the period list from
 * the loaded client data, flags the current periods and merges that client's cost centres and cost
 * units into the VB tables. The three current-period getters resolve lazily from the access
 * client's settings and cache the result. SetAktuellerVbZeitraum and SetAktuellesWirtschafsjahr
 * overwrite those caches directly. Most Add methods merge input into shared collections, and most
 * of them keep the first entry for a key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Utility;
using DrariRia;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// A Mandant subtype that carries depreciation-specific data next to the base client data;
    /// BasisMandant returns the instance itself.
    /// </summary>
    [Serializable]
    public sealed class AfaMandant : Mandant
    {
        private readonly Mandant basisMandant;
        private readonly AfaAfaWerteSpeicherCollection werteSpeicherCollection;

        private AfaAccessMandant afaAccessMandant;
        private bool isEStModus;
        /// <summary>
        /// Cached current periods for ledger, balance sheet and depreciation; null means not
        /// resolved yet, so the matching getter looks the period up again on each read until it
        /// finds one.
        /// </summary>
        private AfaZeitraum aktuellerAfaZeitraum;
        private AfaZeitraum aktuellerAfaZeitraumBilanz;
        private AfaZeitraum aktuellerAfaZeitraumAfA;
        private Guid mandCockpitProzessGuid;
        private Guid mandCockpitPosGuid;

        /// <summary>
        /// Regular periods live in the first collection and temporary ones in the second;
        /// AddAfaZeitraum chooses by its flag, and IsDatumImGleichenZeitraum checks the regular one
        /// first, then the temporary one.
        /// </summary>
        private AfaZeitraumCollection afaZeitraumCollection;
        private AfaZeitraumCollection temporaereZeitraumCollection;
        private Anlagen estAnlage;
        private string mandEStBereichsbezeichnung;

        /// <summary>
        /// Keyed by year, matched against the current period's Veranlagungsjahr in CheckExistInESt;
        /// each value holds the Guids compared with EStPosGuid.
        /// </summary>
        private readonly Dictionary<int, List<Guid>> gueltigeObjekteV;
        private Steuerarten steuerart;

        private readonly List<AfaAfaLog> mandantenLogs;
        private readonly Sachkonten sachkonten;
        private AfaZeitraum aktuellesWirtschaftsjahr;
        private readonly AfaMandantCollection betriebe;
        private bool showKonsolidiert;

        /// <summary>
        /// Gates the three special-balance client getters; they return null until
        /// SetSonderErgaenzungsNegativBilanzMandanten has run once.
        /// </summary>
        private  bool sonderErgaenzungNegativBilanzMandantenGesetzt;
        private Mandant mandantSonderBilanz;
        private Mandant mandantErgaenzungsbilanz;
        private Mandant mandantNegativBilanz;
        private bool afaAccessMandantLoaded;
        private Personenkonten<Personenkonto> necessaryPersonenkonten;
        private Dictionary<long, Sachkonto> jvzKonten;
        private readonly List<AccessWirtschaftgut> alteWirtschaftsgueter;

        /// <summary>
        /// PG tables are filled by AddKostenstelleTraegernRange, VB tables by
        /// AddVbKostenstelleTraegernRange and the AfaAccessMandant setter; within each, the first
        /// entry for a key is kept.
        /// </summary>
        private readonly SortedDictionary<long, AfaKostenstelle> kostenstellen;
        private readonly SortedDictionary<long, AfaKostenstelle> kostentraeger;
        private readonly SortedDictionary<long, AfaKostenstelle> vBkostenstellen;
        private readonly SortedDictionary<long, AfaKostenstelle> vBkostentraeger;

        /// <summary>
        /// Creates every collection up front, so the collection getters never return null; periods,
        /// current periods and the access client start as null.
        /// </summary>
        public AfaMandant()
        {
            this.werteSpeicherCollection = new AfaAfaWerteSpeicherCollection();
            this.afaZeitraumCollection = new AfaZeitraumCollection();
            this.temporaereZeitraumCollection = new AfaZeitraumCollection();
            this.gueltigeObjekteV = new Dictionary<int, List<Guid>>();
            this.mandantenLogs= new List<AfaAfaLog>();
            this.sachkonten =new Sachkonten();
            this.betriebe= new AfaMandantCollection();
            this.kostenstellen = new SortedDictionary<long, AfaKostenstelle>();
            this.kostentraeger = new SortedDictionary<long, AfaKostenstelle>();
            this.vBkostenstellen = new SortedDictionary<long, AfaKostenstelle>();
            this.vBkostentraeger = new SortedDictionary<long, AfaKostenstelle>();
            this.necessaryPersonenkonten= new Personenkonten<Personenkonto>();
            this.jvzKonten= new Dictionary<long, Sachkonto>();
            this.alteWirtschaftsgueter= new List<AccessWirtschaftgut>();
        }

        /// <summary>
        /// Because the Obsolete attribute has its error flag set, any call to this constructor
        /// fails to compile.
        /// </summary>
        [Obsolete("Mandant mit AfaMandantManager laden", true)]
        public AfaMandant(Mandant basisMandant)
            : this()
        {
            if (basisMandant == null) throw new ArgumentNullException("basisMandant");

            this.basisMandant = basisMandant;
        }

        [Browsable(false)]
        public Mandant BasisMandant
        {
            // Returns this instance, which is itself a Mandant, rather than a separate wrapped
            // client.
            get { return this; }
        }

        public bool ShowKonsolidiert
        {
            get { return this.showKonsolidiert; }
            set { this.showKonsolidiert = value; }
        }

        public List<AccessWirtschaftgut> AlteWirtschaftsgueter
        {
            get { return this.alteWirtschaftsgueter; }
        }

        public AfaAccessMandant AfaAccessMandant
        {
            get { return this.afaAccessMandant; }
            // Only a non-null value triggers the rebuild; assigning null keeps all periods and
            // cost tables as they were.
            set
            {
                this.afaAccessMandant = value;

                if (value != null)
                {
                    if (this.afaAccessMandant.MandZeitraeume != null)
                    {
                        // Existing periods and the three cached current periods are dropped, so
                        // the lazy getters resolve against the new list and not against stale
                        // entries.
                        if (this.ZeitraumCollection.Count > 0)
                        {
                            this.ZeitraumCollection.Clear();
                            this.aktuellerAfaZeitraum = null;
                            this.aktuellerAfaZeitraumAfA = null;
                            this.aktuellerAfaZeitraumBilanz = null;
                        }

                        // Each base period is wrapped and added to the regular collection, never
                        // the temporary one.
                        foreach (Vallalia.Stamm.Zeitraum z in this.afaAccessMandant.MandZeitraeume)
                        {
                            this.AddAfaZeitraum(new AfaZeitraum(z), false);
                        }

                        // Reading AktuellerAfaZeitraum here resolves the ledger period from
                        // Rechnungswesen.ZeitraumFibu and caches it; if none matches, no period
                        // gets its flags updated.
                        if (this.AktuellerAfaZeitraum != null)
                        {
                            foreach (AfaZeitraum z in this.afaZeitraumCollection)
                            {
                                var temp = z;
                                // When no depreciation or balance period resolves, the number is
                                // compared with 0, so a period gets that flag only if its Nummer
                                // is 0.
                                temp.IsAktivAfa = temp.Nummer == (this.AktuellerAfaZeitraumAfa != null ? this.AktuellerAfaZeitraumAfa.Nummer : 0);
                                z.IsAktivFibu = z.Nummer == this.AktuellerAfaZeitraum.Nummer;
                                z.IsAktivBilanz = temp.Nummer == (this.AktuellerAfaZeitraumBilanz != null ? this.AktuellerAfaZeitraumBilanz.Nummer : 0);
                            }
                        }
                    }

                    // Cost centres are merged by Nummer without clearing, so entries from an
                    // earlier access client stay and an existing number keeps its first entry.
                    if (afaAccessMandant.Kostenstellen != null
                        && afaAccessMandant.Kostenstellen.Count > 0)
                    {
                        foreach (AfaAccessKostenstelle ks in afaAccessMandant.Kostenstellen)
                        {
                            if (!this.vBkostenstellen.ContainsKey(ks.Nummer))
                                this.vBkostenstellen.Add(ks.Nummer, new AfaKostenstelle(ks));
                        }
                    }

                    // Cost units follow the same merge rule as cost centres, keyed by Nummer.
                    if (afaAccessMandant.Kostentraeger != null
                        && afaAccessMandant.Kostentraeger.Count > 0)
                    {
                        foreach (AfaAccessKostentraeger ktr in afaAccessMandant.Kostentraeger)
                        {
                            if (!this.vBkostentraeger.ContainsKey(ktr.Nummer))
                            {
                                this.vBkostentraeger.Add(ktr.Nummer, new AfaKostenstelle(ktr));
                            }
                        }
                    }
                }
            }
        }

        public bool AfaAccessMandantLoaded
        {
            get { return this.afaAccessMandantLoaded; }
            internal set { this.afaAccessMandantLoaded = value; }
        }

        public AfaZeitraumCollection ZeitraumCollection
        {
            get { return this.afaZeitraumCollection; }
        }

        public AfaZeitraumCollection TempZeitraumCollection
        {
            get { return this.temporaereZeitraumCollection; }
        }

        /// <summary>
        /// Aktueller Zeitraum zu einem bestimmten Stichtag
        /// </summary>
        public AfaZeitraum AktuellerAfaZeitraum
        {
            get
            {
                // A found period is cached; a failed lookup is not, so the next read searches
                // again.
                if (this.aktuellerAfaZeitraum != null) return this.aktuellerAfaZeitraum;
                
                if (this.afaAccessMandant != null
                    && this.afaAccessMandant.Mand != null)
                {
                    this.aktuellerAfaZeitraum = this.afaZeitraumCollection.Find(this.afaAccessMandant.Mand.Rechnungswesen.ZeitraumFibu);
                }
                return this.aktuellerAfaZeitraum;
            }
        }

        public AfaZeitraum AktuellesWirtschaftsjahr
        {
            get
            {
                // Returns the field unchanged; only SetAktuellesWirtschafsjahr assigns it.
                if (this.aktuellesWirtschaftsjahr != null)
                    return this.aktuellesWirtschaftsjahr;
                else
                    return null;
            }
        }

        /// <summary>
        /// Aktueller Wirtschaftsjahr zu einem bestimmten Stichtag
        /// </summary>
        public AfaZeitraum AktuellerAfaZeitraumBilanz
        {
            get
            {
                // Like the ledger period, this is cached only once a lookup succeeds.
                if (this.aktuellerAfaZeitraumBilanz != null) return this.aktuellerAfaZeitraumBilanz;
                
                if (this.afaAccessMandant != null
                    && this.afaAccessMandant.Mand != null
                  )
                {
                    this.aktuellerAfaZeitraumBilanz = this.afaZeitraumCollection.Find(this.afaAccessMandant.Mand.Rechnungswesen.ZeitraumBilanz);
                }
                else
                {
                    this.aktuellerAfaZeitraumBilanz =this.AktuellesWirtschaftsjahr;
                }
                return this.aktuellerAfaZeitraumBilanz;
            }
        }

        /// <summary>
        /// Aktueller AfA-Zeitraum zu einem bestimmten Stichtag
        /// </summary>
        public AfaZeitraum AktuellerAfaZeitraumAfa
        {
            get
            {
                // Resolved from Anlagenbuchhaltung.AktivZeitraum, not from the ledger settings, so
                // it can differ from AktuellerAfaZeitraum.
                if (this.aktuellerAfaZeitraumAfA != null) return this.aktuellerAfaZeitraumAfA;

                if (this.afaAccessMandant != null
                    && this.afaAccessMandant.Mand != null)
                {
                    this.aktuellerAfaZeitraumAfA = this.afaZeitraumCollection.Find(this.afaAccessMandant.Mand.Anlagenbuchhaltung.AktivZeitraum);
                }
                return this.aktuellerAfaZeitraumAfA;
            }
        }

        /// <summary>
        /// SolmerexTragerBasis-Definitionen from PG 
        /// </summary>
        public SortedDictionary<long, AfaKostenstelle> Kostentraeger
        {
            get { return this.kostentraeger; }
        }

        /// <summary>
        /// SolmerexTragerBasis-Definitionen from PG 
        /// </summary>
        public SortedDictionary<long, AfaKostenstelle> Kostenstellen
        {
            get { return this.kostenstellen; }
        }

        /// <summary>
        /// SolmerexTragerBasis-Definitionen from VB-Mandant 
        /// </summary>
        public SortedDictionary<long, AfaKostenstelle> VbKostentraeger
        {
            get { return this.vBkostentraeger; }
        }

        /// <summary>
        /// SolmerexTragerBasis-Definitionen from VB-Mandant
        /// </summary>
        public SortedDictionary<long, AfaKostenstelle> VbKostenstellen
        {
            get { return this.vBkostenstellen; }
        }


        /// <summary>
        /// Kann mit True überschrieben werden, um in Auswertungen im A-Modul die Teilbetriebe auch anzuzeigen. 
        /// </summary>
        public override bool IsHauptbetrieb
        {
            // Only forwards to the base property; overriding makes the value settable from this
            // class's users.
            get => base.IsHauptbetrieb;
            set => base.IsHauptbetrieb = value;
        }


        /// <summary>
        /// Teilbetriebe
        /// </summary>
        public AfaMandantCollection Betriebe
        {
            get { return this.betriebe; }
        }

        /// <summary>
        /// Ids aller enthaltenen Mandanten (Haupt- u. Teilbetriebe)
        /// </summary>
        public IEnumerable<long> BetriebeIds
        {
            // Yields the Id of each entry in Betriebe in order and lazily; this instance's own Id
            // appears only if it was added to Betriebe.
            get
            {
                foreach (AfaMandant m in this.betriebe)
                {
                    yield return m.Id;
                }
            }
        }

       public bool SonderErgaenzungNegativBilanzMandantenGesetzt
        {
            get { return this.sonderErgaenzungNegativBilanzMandantenGesetzt; }
        }

        public Mandant MandantSonderBilanz
        {
            get
            {
                // Each of these getters returns null before the flag is set, even if a field
                // already holds a value.
                if (!this.sonderErgaenzungNegativBilanzMandantenGesetzt)
                    return null;
                return this.mandantSonderBilanz;
            }
        }

        public Mandant MandantErgaenzungsBilanz
        {
            get
            {
                if (!this.sonderErgaenzungNegativBilanzMandantenGesetzt)
                    return null;
                return this.mandantErgaenzungsbilanz;
            }
        }

        public Mandant MandantNegativBilanz
        {
            get
            {
                if (!this.sonderErgaenzungNegativBilanzMandantenGesetzt)
                    return null;
                return this.mandantNegativBilanz;
            }
        }

        /// <summary>
        /// Needs the partners loaded first and throws otherwise; the period bounds are passed to
        /// GetGesellschafter.
        /// </summary>
        internal void SetSonderErgaenzungsNegativBilanzMandanten(DateTime beginn, DateTime ende)
        {
            if (!this.GesellschafterLoaded)
            {
                throw new Exception("Gesellschafter nicht geladen");
            }

            // When several partners have an Id above 0 for the same kind, the last one in
            // iteration order wins; ids of 0 or less leave the field unchanged.
            foreach (Gesellschafter gesellschafter in this.GetGesellschafter(beginn, ende))
            {
                if (gesellschafter.MandantNegativbilanzId > 0)
                    this.mandantNegativBilanz = gesellschafter.MandantNegativbilanz;
                if (gesellschafter.MandantSonderbilanzId > 0)
                    this.mandantSonderBilanz = gesellschafter.MandantSonderbilanz;
                if (gesellschafter.MandantErgaenzungsbilanzId > 0)
                    this.mandantErgaenzungsbilanz = gesellschafter.MandantErgaenzungsbilanz;
            }

            // The flag is set even when no partner supplied a client, so the getters then return
            // whatever the fields already held, possibly null.
            this.sonderErgaenzungNegativBilanzMandantenGesetzt = true;
        }

        [Obsolete("Überladung mit bool istempZr verwenden", true)]
        public void AddAfaZeitraum(AfaZeitraum zr)
        {
           this.AddAfaZeitraum(zr,false);
        }

        /// <summary>
        /// Adds without a duplicate check, so adding the same period twice keeps both.
        /// </summary>
        public void AddAfaZeitraum(AfaZeitraum zr,bool istempZr)
        {
            if (!istempZr)
            {
                this.afaZeitraumCollection.Add(zr);
            }
            else
            {
                this.temporaereZeitraumCollection.Add(zr);
            }

        }

        public void AddBetrieb(AfaMandant betrieb)
        {
           this.betriebe.Add(betrieb);
        }

        public void AddBetriebe(IEnumerable<AfaMandant> betriebe)
        {
            // Appends all given clients through AddRange; duplicates are not filtered here.
            this.betriebe.AddRange(betriebe);
        }

        public AfaAfaWerteSpeicherCollection WerteSpeicherCollection
        {
            get { return this.werteSpeicherCollection; }
        }

        public Dictionary<int, List<Guid>> GueltigeObjekteV
        {
            get
            {
                return this.gueltigeObjekteV;
            }
        }

        /// <summary>
        /// Returns true if the area's EStPosGuid is listed under the current period's assessment
        /// year; AktuellerAfaZeitraum must resolve to a period, or dereferencing it throws.
        /// </summary>
        public bool CheckExistInESt(AfaWgEstBereich ber)
        {
            foreach (var kvp in this.GueltigeObjekteV)
            {
                // Each year key is compared against the current year, so only the list stored for
                // that year is searched.
                if (kvp.Key == this.AktuellerAfaZeitraum.Veranlagungsjahr)
                {
                    foreach (Guid id in kvp.Value)
                    {
                        if (id == ber.EStPosGuid)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        
        public void AddMandantenWerteSpeicher(IEnumerable<AfaWerteSpeicher> werteSpeicher)
        {
            this.werteSpeicherCollection.AddAfaWerteSpeicherRange(werteSpeicher);
        }

        /// <summary>
        /// Find must return a period for this year; if it returns null, setting
        /// VeranlagungsJahrGesperrt throws.
        /// </summary>
        public void SetAktuellerVeranlagungszeitraum(int jahr, bool gesperrt)
        {
            this.aktuellerAfaZeitraum = this.afaZeitraumCollection.Find(jahr);
            this.aktuellerAfaZeitraum.VeranlagungsJahrGesperrt = gesperrt;
        }

        /// <summary>
        /// A positive number selects that period directly; 0 falls back to the access client's
        /// ledger period and then to the last period in the collection.
        /// </summary>
        public void SetAktuellerVbZeitraum(uint zrNr)
        {
            if (zrNr > 0)
            {
                this.aktuellerAfaZeitraum = this.afaZeitraumCollection.Find(zrNr);
            }
            else
            {
                if (this.afaAccessMandant != null &&
                  this.afaAccessMandant.Mand != null)
                {
                    this.aktuellerAfaZeitraum = this.afaZeitraumCollection.Find(this.afaAccessMandant.Mand.Rechnungswesen.ZeitraumFibu);
                }
            }

            // When a period is found, the fiscal year and balance period are derived from its end
            // date, and the ledger period is looked up again by that date.
            if (this.aktuellerAfaZeitraum != null)
            {
                this.SetAktuellesWirtschafsjahr(this.aktuellerAfaZeitraum.Ende);
            }
            else
            {
                // The last-period fallback applies only to 0; a positive number with no match
                // leaves the ledger period null and the fiscal year untouched.
                if (zrNr == 0)
                {
                    this.aktuellerAfaZeitraum = this.ZeitraumCollection.GetLetztenZeitraum();
                }
                if (this.aktuellerAfaZeitraum != null)
                {
                    this.SetAktuellesWirtschafsjahr(this.aktuellerAfaZeitraum.Ende);                    
                }

            }
        }

        /// <summary>
        /// The fiscal year and the balance period come from the same date lookup, so both hold the
        /// same result; the depreciation period cache is not touched.
        /// </summary>
        public void SetAktuellesWirtschafsjahr(DateTime stichtag)
        {
            this.aktuellesWirtschaftsjahr = afaZeitraumCollection.GetWirtschaftsjahrByDate(stichtag);
            this.aktuellerAfaZeitraum = ZeitraumCollection.GetZeitraumByDate(stichtag);
            this.aktuellerAfaZeitraumBilanz = afaZeitraumCollection.GetWirtschaftsjahrByDate(stichtag);
        }

        /// <summary>
        /// Gültige Objekte in verschiedenen Wirtschaftsjahren werden hinzugefügt
        /// wenn diese noch nicht vorhanden sind.
        /// </summary>
        /// <param name="gueltigeObjekteDict"></param>
        public void AddGueltigeObjekteVRange(Dictionary<int, List<Guid>> gueltigeObjekteDict)
        {
            // The first list stored for a year is kept, and later lists for that year are ignored,
            // not merged; the given list instance is stored by reference.
            foreach (var kvp in gueltigeObjekteDict)
            {
                if (!gueltigeObjekteV.ContainsKey(kvp.Key))
                {
                    gueltigeObjekteV.Add(kvp.Key, kvp.Value);
                }
            }
        }

        public bool WgsHrWieSr
        {
            get
            {
                // With no stored value of this type the setting counts as false.
                AfaWerteSpeicher temp = this.werteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.SteuerrechtWieHandelsrecht);
                if (temp == null)
                {
                    return false;
                }
                return temp.WertBool;
            }
        }

        public bool VollstaendigkeitspruefungManuell
        {
            get
            {
                // Same rule: no stored value means false.
                AfaWerteSpeicher temp=this.werteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.VollstaendigkeitManuell);
                if (temp == null)
                {
                    return false;
                }
                return temp.WertBool;

            }
        }

        public bool IsEStModus
        {
            get { return this.isEStModus; }
            set { this.isEStModus = value; }
        }

        public Guid MandCockpitProzessGuid
        {
            get { return this.mandCockpitProzessGuid; }
            set { this.mandCockpitProzessGuid = value; }
        }

        public Guid MandCockpitPositionGuid
        {
            get { return this.mandCockpitPosGuid; }
            set { this.mandCockpitPosGuid = value; }
        }

        public string MandEStBereichsbezeichnung
        {
            get { return this.mandEStBereichsbezeichnung; }
            set { this.mandEStBereichsbezeichnung = value; }
        }

        public Anlagen EStAnlage
        {
            get { return this.estAnlage; }
            set { this.estAnlage = value; }
        }

        public Steuerarten Steuerart
        {
            get { return this.steuerart; }
            set { this.steuerart = value; }
        }

        /// <summary>
        /// verwendet pg Kostenstellen ?
        /// </summary>
        public bool HasPgKostenstellen
        {
            get
            {
                // Counts PG cost centres only; VB entries are not considered.
                return this.kostenstellen.Count > 0;
            }
        }


        /// <summary>
        /// Hat mindestens ein zugeordnetes SolmerexTraeger (PG ODER VB) 
        /// </summary>
        public bool HasKostenstellen
        {
            get
            {
                // True if PG cost centres exist, otherwise asks the access client; false when no
                // access client is set.
                if (this.kostenstellen.Count > 0)
                {
                    return true;
                }
                else 
                {
                    return this.afaAccessMandant != null && this.afaAccessMandant.HasKostenstellen;
                }
            }
        }

        /// <summary>
        /// verwendet PG Kostentraeger ?
        /// </summary>
        public bool HasPgKostentraeger
        {
            get
            {
                return this.kostentraeger.Count > 0;
            }
        }


        /// <summary>
        /// Hat mindestens ein zugeordnetes SolmerexTraeger (VB) 
        /// </summary>
        public bool HasKostentraeger
        {
            get
            {
                // Checks only the access client and ignores the PG cost-unit table, unlike
                // HasKostenstellen.
                return this.afaAccessMandant != null && this.afaAccessMandant.HasKostentraeger;
            }
        }


        public List<AfaAfaLog> MandantenUebernahmeLogs
        {
            get { return this.mandantenLogs; }
        }


        public void AddUebernahmeLogRange(IEnumerable<AfaAfaLog> logs)
        {
            // Duplicates are matched by Id against the list as it grows, so two logs with the same
            // non-zero Id in one call add only the first.
            foreach (AfaAfaLog log in logs)
            {

                // hinzufügen, falls noch nicht vorhanden
                if (log.Id == 0)
                {
                    this.mandantenLogs.Add(log);
                }
                else if (!this.mandantenLogs.Exists(find => find.Id == log.Id))
                {
                    this.mandantenLogs.Add(log);
                }
            }
        }

        public void AddAlteTorderelWirtschaftsgueterRange(IEnumerable<AccessWirtschaftgut> alteWirtschaftsgueter)
        {
            // Appends every item without a duplicate check.
            foreach (var alterWg in alteWirtschaftsgueter)
            {
                this.alteWirtschaftsgueter.Add(alterWg);
            }
        }
        public void AddAlteWirtschaftsgueterRange(IEnumerable<AccessWirtschaftgut> alteWirtschaftsgueter)
        {
            foreach (var alterWg in alteWirtschaftsgueter)
            {
                // An asset counts as present when both WgNummer and Betrachtung match, so the same
                // number with another Betrachtung is still added.
                if (!this.alteWirtschaftsgueter.Exists(f=>f.WgNummer==alterWg.WgNummer && f.Betrachtung==alterWg.Betrachtung))
                    this.alteWirtschaftsgueter.Add(alterWg);
            }
        }
        public void AddAlteAgendaWirtschaftsgueterRange(IEnumerable<AccessWirtschaftgut> alteWirtschaftsgueter)
        {
            // Appends without a duplicate check.
            foreach (var alterWg in alteWirtschaftsgueter)
            {
                this.alteWirtschaftsgueter.Add(alterWg);                    
            }   
        }

        public void AddAlteVoksWirtschaftsgueterRange(List<AccessWirtschaftgut> aWgs)
        {
            // Appends without a duplicate check.
            foreach (AccessWirtschaftgut aWg in aWgs)
            {
                alteWirtschaftsgueter.Add(aWg);
            }
        }

        public void RefreshUebernahmeLogs(IEnumerable<AfaAfaLog> logs)
        {
            // Clearing first means the new logs are checked only against each other for duplicate
            // Ids.
            this.mandantenLogs.Clear();

            this.AddUebernahmeLogRange(logs);
        }

        public AfaAfaLog LetztesUebernahmeLog
        {
            get
            {
                // Uses a strict greater-than on UebernahmeEnde, so among equal end times the first
                // log wins, a log ending at DateTime.MinValue is never chosen, and an empty list
                // gives null.
                DateTime dt = DateTime.MinValue;
                AfaAfaLog temp=null;

                foreach (AfaAfaLog log in this.mandantenLogs)
                {
                    if (log.UebernahmeEnde>dt)
                    {
                        dt = log.UebernahmeEnde;
                        temp = log;
                    }
                }

                return temp;
            }
        }

        /// <summary>
        /// gibt true zurück wenn die letzte Übernahme unvollständig war.
        /// </summary>
        public bool LetzteUebernahmeUnvollstaendig
        {
            get
            {
                // Without any log the last transfer counts as complete.
                AfaAfaLog log = this.LetztesUebernahmeLog;

                if (log != null)
                    return log.UebernahmeStatus == AfaUebernahmeStatus.Unvollstaendig;

                return false;
            }
        }

        public Sachkonten Sachkonten
        {
            get { return this.sachkonten; }
        }

        public Personenkonten<Personenkonto> NecessaryPersonenkonten
        {
            get { return this.necessaryPersonenkonten; }
        }

        public Dictionary<long, Sachkonto> JvzKonten
        {
            get { return this.jvzKonten; }
        }

        public List<Int64> FoerdererIds
        {
            get
            {
                // Builds a new list from the base Foerderer entries on each read, so changes to it
                // do not affect the client.
                List<long> foerdererids = new List<long>();
                foreach (MandantFoerderer foerderer in this.Foerderer)
                {
                    foerdererids.Add(foerderer.FoerdererId);
                }
                return foerdererids;
            }
        }

        /// <summary>
        /// Splits entries by IstKtr into the PG cost-centre or cost-unit table; a key already
        /// present keeps its existing entry.
        /// </summary>
        internal void AddKostenstelleTraegernRange(SortedDictionary<long, AfaKostenstelle> kostenstellenTraeger)
        {
            foreach (var kvp in kostenstellenTraeger)
            {
                if (!kvp.Value.IstKtr)
                {
                    if (!this.kostenstellen.ContainsKey(kvp.Key))
                        this.kostenstellen.Add(kvp.Key, kvp.Value);
                }

                if (kvp.Value.IstKtr)
                {
                    if (!this.kostentraeger.ContainsKey(kvp.Key))
                        this.kostentraeger.Add(kvp.Key, kvp.Value);
                }
            }
        }  
        /// <summary>
        /// Befüllung der Dictionaries für VB-Mandant. Bei einem Mandanten wo PG/VB gleich sind
        /// macht es keinen Sinn.
        /// </summary>
        /// <param name="kostenstellenTraeger"></param>
        internal void AddVbKostenstelleTraegernRange(SortedDictionary<long, AfaKostenstelle> kostenstellenTraeger)
        {
            // Same split and first-wins rule as the PG variant, but it fills the VB tables.
            foreach (var kvp in kostenstellenTraeger)
            {
                if (!kvp.Value.IstKtr)
                {
                    if (!this.vBkostenstellen.ContainsKey(kvp.Key))
                        this.vBkostenstellen.Add(kvp.Key, kvp.Value);
                }

                if (kvp.Value.IstKtr)
                {
                    if (!this.vBkostentraeger.ContainsKey(kvp.Key))
                        this.vBkostentraeger.Add(kvp.Key, kvp.Value);
                }
            }
        }

        public AfaKostenstelle FindKostenstelle(long id)
        {
            // Id 0 is treated as no cost centre and gives null.
            if (id == 0)
            {
                return null;
            }

            if (this.kostenstellen.Count == 0)
            {
                return null;
            }

            // Searches by the entry's Id, not by the dictionary key, so this is a linear scan; the
            // first match in key order is returned.
            foreach (AfaKostenstelle ks in this.kostenstellen.Values)
            {
                if (ks.Id == id)
                {
                    return ks;
                }
            }

            return null;
        }

        public AfaKostenstelle FindKostenTraeger(long id)
        {
            // Same rules as FindKostenstelle, applied to the PG cost-unit table.
            if (id == 0)
            {
                return null;
            }

            if (this.kostentraeger.Count == 0)
            {
                return null;
            }

            foreach (AfaKostenstelle ks in this.kostentraeger.Values)
            {
                if (ks.Id == id)
                {
                    return ks;
                }
            }

            return null;
        }


        /// <summary>
        /// prüft ob die pg Kostenstellen VERWENDET werden sollen.
        /// Dies ist eine Einstellung im Wirtschaftsjahr
        /// </summary>
        /// <param name="wirtschaftsjahr"></param>
        /// <returns></returns>
        public bool UsePgKostenstellen(AfaZeitraum wirtschaftsjahr)
        {
            // Both the fiscal year and its BasisWirtschaftsjahr must be set; the flag comes from
            // the base fiscal year.
            if (wirtschaftsjahr == null)
            {
                throw new ArgumentException("wirtschaftsjahr==null");
            }
            if (wirtschaftsjahr.BasisWirtschaftsjahr == null)
            {
                throw new ArgumentException("(wirtschaftsjahr.BasisWirtschaftsjahr==null");
            }
            return wirtschaftsjahr.BasisWirtschaftsjahr.Kostenstellen;
        }

        /// <summary>
        /// prüft ob die pg KostenTraeger VERWENDET werden sollen.
        /// Dies ist eine Einstellung im Wirtschaftsjahr
        /// </summary>
        /// <param name="wirtschaftsjahr"></param>
        /// <returns></returns>
        public bool UsePgKostentraeger(AfaZeitraum wirtschaftsjahr)
        {
            // Same checks as UsePgKostenstellen, but it returns the base year's Kostentraeger
            // flag.
            if (wirtschaftsjahr == null)
            {
                throw new ArgumentException("wirtschaftsjahr==null");
            }

            if (wirtschaftsjahr.BasisWirtschaftsjahr == null)
            {
                throw new ArgumentException("(wirtschaftsjahr.BasisWirtschaftsjahr==null");
            }
            return wirtschaftsjahr.BasisWirtschaftsjahr.Kostentraeger;
        }

        /// <summary>
        /// überprüft ob 2 Datumsangaben im gleichen Zeitraum liegen.
        /// </summary>
        /// <param name="datum1"></param>
        /// <param name="datum2"></param>
        /// <returns></returns>
        internal bool IsDatumImGleichenZeitraum(DateTime datum1, DateTime datum2)
        {
            // Each date is looked up in the regular periods first and in the temporary ones only
            // if that fails.
            AfaZeitraum zr1=this.ZeitraumCollection.GetZeitraumByDate(datum1);
            if (zr1 == null)
            {
                zr1 = this.TempZeitraumCollection.GetZeitraumByDate(datum1);
            }

            AfaZeitraum zr2 = this.ZeitraumCollection.GetZeitraumByDate(datum2);
            if (zr2 == null)
            {
                zr2 = this.TempZeitraumCollection.GetZeitraumByDate(datum2);
            }

            // Periods match when both start and end dates are equal, so a date in a regular period
            // and one in a temporary period with the same bounds still count as the same period;
            // if either date has no period, the result is false.
            if (zr1!=null && zr2!=null)
            {
                if (zr1.Beginn.Date == zr2.Beginn.Date)
                {
                    if (zr1.Ende.Date == zr2.Ende.Date)
                    {
                        return true;

                    }
                }
            }
            return false;
        }

    }
}

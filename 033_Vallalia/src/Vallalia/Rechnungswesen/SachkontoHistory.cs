/*
 * Flattens one Sachkonto and one Sachkontodaten into a single snapshot, adding audit data (who
 * changed it, when, and which kind of archive entry it is) and a list of earlier snapshots. The
 * two-argument constructor runs both AssignFrom overloads, and each overload can also be called
 * alone to refresh its part of the fields. IsDisconnected resolves a property name to a flag in
 * one of three bitmasks taken from the sources and reports whether that flag is set.
 * GetPropertiesListBrowsable uses reflection once to collect the properties marked with
 * ListBrowsableAttribute, puts them in a fixed display order and caches the result for all later
 * calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Vallalia.ComponentModel;
using Vallalia.Interfaces;
using System.Reflection;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Holds the historic data of a Sachkonto together with its Sachkontodaten.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Sachkonto Hist: {Am} - {VonDbInitialen} - {VonPlaintext}")]
    public class SachkontoHistory
    {
        /// <summary>
        /// Static cache shared by every instance and filled by the first call to
        /// GetPropertiesListBrowsable. It stays null until that call and is never cleared
        /// afterwards, so changes to the attributes or to the ordering array only take effect in a
        /// new process.
        /// </summary>
        private static List<PropertyInfo> listBrowsableProperties;
        /// <summary>
        /// Creates both lists here because HistoryList and DavonPositionen are get-only properties
        /// that can only be assigned in a constructor. The two-argument constructor chains to this
        /// one, so AssignFrom(Sachkontodaten) always finds a non-null list to clear and refill.
        /// </summary>
        public SachkontoHistory()
        {
            // Starts empty; nothing in this class adds to it, so callers fill it through the
            // getter.
            this.HistoryList = new List<SachkontoHistory>();
            this.DavonPositionen = new List<DavonPositionen>();
        }

        /// <summary>
        /// Initializes a new instance of the SachkontoHistory class based on the passed Sachkonto and Sachkontodaten objects.
        /// </summary>
        /// <param name="sachkonto">The Sachkonto instance from which to copy the data into this SachkontoHistory object.</param>
        /// <param name="zeitraumsdaten">The Sachkontodaten instance from which to copy the data into this SachkontoHistory object.</param>
        public SachkontoHistory(
            Sachkonto sachkonto,
            Sachkontodaten zeitraumsdaten)
            : this()
        {
            // Both arguments are checked before any copying, so a null Sachkontodaten throws
            // before the Sachkonto half is written and leaves no half-filled object.
            if (sachkonto == null)
                throw new ArgumentNullException("sachkonto");

            if (zeitraumsdaten == null)
                throw new ArgumentNullException("zeitraumsdaten");

            // The two overloads write disjoint sets of properties, so the order of these calls
            // does not change the result.
            AssignFrom(sachkonto);
            AssignFrom(zeitraumsdaten);
        }

        /// <summary>
        /// Assigns all Sachkonto (vallalia.fibu) properties from the passed Sachkonto object to this SachkontoHistory instance.
        /// </summary>
        /// <param name="sachkonto">The Sachkonto object from which to copy all properties from.</param>
        public void AssignFrom(Sachkonto sachkonto)
        {
            // Throws before touching any field, so a null argument leaves the current values as
            // they were.
            if (sachkonto == null)
                throw new ArgumentNullException("sachkonto");

            // Assign Sachkonto (vallalia.fibu) properties
            this.MandantId = sachkonto.MandantId;
            // Copies the archive marker; only the Sachkonto overload sets it, so an instance
            // filled only from Sachkontodaten keeps the default value.
            this.ArchivKz = sachkonto.ArchivKz;
            this.Nummer = sachkonto.Nummer;
            // IsDisconnected treats a value of 0 here as a local account and answers null for
            // every property name.
            this.ArchivKontoId = sachkonto.ArchivKontoId;
            // Bitmask of Sachkonto properties that no longer follow their rule object; the first
            // lookup stage of IsDisconnected tests names against it.
            this.DisconnectedPropertiesSachkonto = sachkonto.DisconnectedProperties;
            // Id comes from the account itself, while ArchivKontoId above is copied separately;
            // the two can differ.
            this.Id = sachkonto.Id;
            this.BeginnKonto = sachkonto.BeginnKonto;
            this.EndeKonto = sachkonto.EndeKonto;
            this.Buchungssperre = sachkonto.Buchungssperre;
            this.AnzeigeOpos = sachkonto.AnzeigeOpos;
            this.Konteninfo = sachkonto.Konteninfo;
            this.Menge = sachkonto.Menge;
            this.Kontenklasse = sachkonto.Kontenklasse;
            this.Kontenart = sachkonto.Kontenart;
            this.Funktion = sachkonto.Funktion;
            this.Gegenstandswerte43 = sachkonto.Gegenstandswerte43;
            this.GegenstandswerteBilanz = sachkonto.GegenstandswerteBilanz;
            this.BelegOnline = sachkonto.BelegOnline;
            this.KKEEntwZuord = sachkonto.KKEEntwZuord;
        }

        /// <summary>
        /// Assigns all Sachkontodaten properties from the passed Sachkontodaten object to this SachkontoHistory instance.
        /// </summary>
        /// <param name="zeitraumsdaten">The Sachkontodaten object from which to copy all properties from.</param>
        public void AssignFrom(Sachkontodaten zeitraumsdaten)
        {
            // Same guard as the Sachkonto overload: a null argument throws before any of the
            // Sachkontodaten fields are written.
            if (zeitraumsdaten == null)
                throw new ArgumentNullException("zeitraumsdaten");

            // Assign Sachkontodaten (vallalia.fibu) properties
            this.DisconnectedPropertiesSachkontodaten1 = zeitraumsdaten.DisconnectedProperties;
            // The extended mask is stored under the explicit
            // DisconnectedSachkontodatenExProperties type, which is what the third lookup stage of
            // IsDisconnected ANDs against.
            this.DisconnectedPropertiesSachkontodaten2 = (DisconnectedSachkontodatenExProperties)zeitraumsdaten.DisconnectedPropertiesEx;
            // GueltigAb marks the start of the period these Sachkontodaten values belong to, which
            // is what separates one snapshot of the same account from another.
            this.GueltigAb = zeitraumsdaten.GueltigAb;
            this.KontobezeichnungErweitert = zeitraumsdaten.KontobezeichnungErweitert;
            this.BezeichnungFibu = zeitraumsdaten.BezeichnungFibu;
            this.BezeichnungJAB = zeitraumsdaten.BezeichnungJAB;
            this.BezeichnungFremd = zeitraumsdaten.BezeichnungFremd;
            this.BezeichnungFremdJAB = zeitraumsdaten.BezeichnungFremdJAB;
            this.KonsoKontoId = zeitraumsdaten.KonsoKontoId;
            this.SolmerexId = zeitraumsdaten.SolmerexId;
            this.KtrId = zeitraumsdaten.KtrId;
            this.Abstimmen = zeitraumsdaten.Abstimmen;
            this.Selektion = zeitraumsdaten.Selektion;
            this.BilanzGuv = zeitraumsdaten.BilanzGuv;
            this.BilanzGuv43 = zeitraumsdaten.BilanzGuv43;
            this.HauptKontoId = zeitraumsdaten.HauptKontoId;
            this.EbKontoId = zeitraumsdaten.EbKontoId;
            this.KontoAutoUmbId = zeitraumsdaten.KontoAutoUmbId;
            this.KontoLfdAfAId = zeitraumsdaten.KontoLfdAfAId;
            this.KontoSonderAfAId = zeitraumsdaten.KontoSonderAfAId;
            this.InterimskontoId = zeitraumsdaten.InterimskontoId;
            this.InterimskontoDebitorId = zeitraumsdaten.InterimskontoDebitorId;
            this.InterimskontoKreditorId = zeitraumsdaten.InterimskontoKreditorId;
            this.VerdichtungskontoId = zeitraumsdaten.VerdichtungskontoId;
            this.Steuerbereich = zeitraumsdaten.Steuerbereich;
            this.SteuerschluesselId = zeitraumsdaten.SteuerschluesselId;
            this.UmbKontoId = zeitraumsdaten.UmbKontoId;
            this.UmbKontoProzent = zeitraumsdaten.UmbKontoProzent;
            this.UmbKontoTyp = zeitraumsdaten.UmbKontoTyp;
            this.KeineUstVaZuordnung = zeitraumsdaten.KeineUstVaZuordnung;

            // Davon-Positionen
            DavonPositionen.Clear();
            // The list object itself stays the same (the property is get-only) and only its
            // contents are replaced. Clearing first means that calling this overload twice leaves
            // one set of entries, not two. AddRange throws if the source list is null, but by then
            // the other fields have already been overwritten.
            DavonPositionen.AddRange(zeitraumsdaten.DavonPositionen);
        }

        /// <summary>
        /// Checks if the property passed is disconnected from the rule object.
        /// </summary>
        /// <param name="propertyName">The name of the property to check.</param>
        /// <returns>True if the property is disconnected, false if it is derived from a rule object. Null if the property is a local property or not disconnectable.</returns>
        public Nullable<bool> IsDisconnected(string propertyName)
        {
            // Local property
            if (this.ArchivKontoId == 0)
                return null;

            // Sachkonto properties
            DisconnectedSachkontoProperties sachkontoProperty = DisconnectedSachkontoProperties.None;
            // First stage: names of Sachkonto properties map to flags of
            // DisconnectedSachkontoProperties. A few flag names differ from the property names,
            // e.g. "Gegenstandswerte43" maps to Gegenstandswert43. Any other name leaves None,
            // which triggers the static fallback lookup on Sachkonto.
            switch (propertyName)
            {
                case "BeginnKonto":
                    sachkontoProperty = DisconnectedSachkontoProperties.BeginnKonto;
                    break;
                case "EndeKonto":
                    sachkontoProperty = DisconnectedSachkontoProperties.EndeKonto;
                    break;
                case "AnzeigeOpos":
                    sachkontoProperty = DisconnectedSachkontoProperties.AnzeigeOpos;
                    break;
                case "Konteninfo":
                    sachkontoProperty = DisconnectedSachkontoProperties.Konteninfo;
                    break;
                case "Kontenklasse":
                    sachkontoProperty = DisconnectedSachkontoProperties.Kontenklasse;
                    break;
                case "Kontenart":
                    sachkontoProperty = DisconnectedSachkontoProperties.Kontenart;
                    break;
                case "Funktion":
                    sachkontoProperty = DisconnectedSachkontoProperties.Funktion;
                    break;
                case "Gegenstandswerte43":
                    sachkontoProperty = DisconnectedSachkontoProperties.Gegenstandswert43;
                    break;
                case "GegenstandswerteBilanz":
                    sachkontoProperty = DisconnectedSachkontoProperties.GegenstandswertBilanz;
                    break;
                case "BelegOnline":
                    sachkontoProperty = DisconnectedSachkontoProperties.BelegOnline;
                    break;
                case "KKEEntwZuord":
                    sachkontoProperty = DisconnectedSachkontoProperties.KKEEntwZuord;
                    break;
            }

            // Check if the Property is a part of the Sachkonto
            if (sachkontoProperty == DisconnectedSachkontoProperties.None)
                sachkontoProperty = Vallalia.Rechnungswesen.Sachkonto.GetDisconnectedProperty(propertyName);

            // A name that resolves here is answered from the Sachkonto mask alone and never
            // reaches the Sachkontodaten lookups, so the Sachkonto meaning wins if a name exists
            // in both.
            if (sachkontoProperty != DisconnectedSachkontoProperties.None)
            {
                // Worked example: if the mask holds BeginnKonto | Kontenart, then "Kontenart" ANDs
                // to a non-zero value and returns true, while "EndeKonto" ANDs to 0 and returns
                // false. The answer is never null once a flag has been found.
                return ((this.DisconnectedPropertiesSachkonto & sachkontoProperty) != 0);
            }
            else
            {
                // Sachkontodaten properties
                DisconnectedSachkontodatenProperties zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.None;
                // Second stage, reached only for names unknown to both Sachkonto lookups. Id-typed
                // properties map to flags without the Id suffix, e.g. "KtrId" maps to Ktr and
                // "KonsoKontoId" maps to KonsoKonto.
                switch (propertyName)
                {
                    case "BezeichnungFibu":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.BezeichnungFibu;
                        break;
                    case "BezeichnungJAB":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.BezeichnungJAB;
                        break;
                    case "BezeichnungFremd":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.BezeichnungFremd;
                        break;
                    case "BezeichnungFremdJAB":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.BezeichnungFremdJAB;
                        break;
                    case "KonsoKontoId":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.KonsoKonto;
                        break;
                    case "SolmerexId":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.Solmerex;
                        break;
                    case "KtrId":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.Ktr;
                        break;
                    case "BilanzGuv":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.BilanzGuv;
                        break;
                    case "BilanzGuv43":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.BilanzGuv43;
                        break;
                    case "HauptKontoId":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.HauptKonto;
                        break;
                    case "EbKontoId":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.EbKonto;
                        break;
                    case "KontoAutoUmbId":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.KontoAutoUmb;
                        break;
                    case "KontoLfdAfAId":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.KontoLfdAfA;
                        break;
                    case "KontoSonderAfAId":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.KontoSonderAfA;
                        break;
                    case "InterimskontoId":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.Interimskonto;
                        break;
                    case "Steuerbereich":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.Steuerbereich;
                        break;
                    case "SteuerschluesselId":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.Steuerschluessel;
                        break;
                    case "UmbKontoId":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.UmbKonto;
                        break;
                    case "UmbKontoProzent":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.UmbKontoProzent;
                        break;
                    case "UmbKontoTyp":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.UmbKontoTyp;
                        break;
                    case "DavonPositionen":
                        zeitraumsdatenProperty = DisconnectedSachkontodatenProperties.DavonPositionen;
                        break;
                }

                // Check if the Property is a part of the Sachkontodaten
                if (zeitraumsdatenProperty == DisconnectedSachkontodatenProperties.None)
                    zeitraumsdatenProperty = Sachkontodaten.GetDisconnectedProperty(propertyName);

                // As in the first stage, a name found in the first Sachkontodaten mask is answered
                // there and is not looked up in the extended mask.
                if (zeitraumsdatenProperty != DisconnectedSachkontodatenProperties.None)
                {
                    // Tests the first Sachkontodaten mask, copied from DisconnectedProperties in
                    // AssignFrom(Sachkontodaten).
                    return ((this.DisconnectedPropertiesSachkontodaten1 & zeitraumsdatenProperty) != 0);
                }
                else
                {
                    // Sachkontodaten properties
                    DisconnectedSachkontodatenExProperties zeitraumsdatenPropertyEx = DisconnectedSachkontodatenExProperties.None;
                    // Third stage: the remaining Sachkontodaten properties are tracked in the
                    // separate extended mask. "KeineUstVaZuordnung" maps to the differently named
                    // flag IgnoreUstVa.
                    switch (propertyName)
                    {
                        case "Abstimmen":
                            zeitraumsdatenPropertyEx = DisconnectedSachkontodatenExProperties.Abstimmen;
                            break;
                        case "InterimskontoDebitorId":
                            zeitraumsdatenPropertyEx = DisconnectedSachkontodatenExProperties.InterimDebitor;
                            break;
                        case "InterimskontoKreditorId":
                            zeitraumsdatenPropertyEx = DisconnectedSachkontodatenExProperties.InterimKreditor;
                            break;
                        case "KeineUstVaZuordnung":
                            zeitraumsdatenPropertyEx = DisconnectedSachkontodatenExProperties.IgnoreUstVa;
                            break;
                    }

                    // Check if the Property is a part of the Sachkontodaten
                    if (zeitraumsdatenPropertyEx == DisconnectedSachkontodatenExProperties.None)
                        zeitraumsdatenPropertyEx = Sachkontodaten.GetDisconnectedPropertyEx(propertyName);

                    // A name found here is checked against the extended mask; if this last stage
                    // also yields None, control falls through to return null.
                    if (zeitraumsdatenPropertyEx != DisconnectedSachkontodatenExProperties.None)
                    {
                        // Tests the mask taken from DisconnectedPropertiesEx through the cast in
                        // AssignFrom(Sachkontodaten).
                        return ((this.DisconnectedPropertiesSachkontodaten2 & zeitraumsdatenPropertyEx) != 0);
                    }
                }
            }

            // Reached only when none of the three switches and none of the three fallback lookups
            // knows the name, so null means "no disconnect flag exists", not "connected".
            return null;
        }

        /// <summary>
        /// First entry in the fixed display order built by GetPropertiesListBrowsable.
        /// </summary>
        [DisplayName("Indexnummer")]
        [Description("Indexnummer des Kontos")]
        [ListBrowsableAttribute(true)]
        public string Nummer { get; set; }


        [DisplayName("Konto")]
        [Description("Konto um das es sich handelt.")]
        [ListBrowsableAttribute(true)]
        public long Id { get; set; }

        /// <summary>
        /// The DateConverter and DisplayFormat attributes only affect how the value is displayed;
        /// the stored value is the full DateTime copied from Sachkonto.
        /// </summary>
        [DisplayName("Beginn Konto")]
        [Description("Datum ab dem das Konto bebucht werden darf.")]
        [ListBrowsableAttribute(true)]
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public DateTime BeginnKonto { get; set; }

        [DisplayName("Ende Konto")]
        [Description("Datum bis zu dem das Konto bebucht werden darf.")]
        [ListBrowsableAttribute(true)]
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public DateTime EndeKonto { get; set; }

        /// <summary>
        /// Copied from Sachkonto, but the IsDisconnected switches have no case for this name, so
        /// its answer depends on the Sachkonto fallback lookup.
        /// </summary>
        [DisplayName("Buchungssperre")]
        [Description("Das Konto darf nicht gebucht werden.")]
        [ListBrowsableAttribute(true)]
        [TypeConverter(typeof(JaNeinConverter))]
        public bool Buchungssperre { get; set; }

        [DisplayName("OPOS")]
        [Description("Freigabe für Offene Posten.")]
        [ListBrowsableAttribute(true)]
        [TypeConverter(typeof(JaNeinConverter))]
        public bool AnzeigeOpos { get; set; }

        [DisplayName("Info")]
        [Description("Informationen zum Konto.")]
        [ListBrowsableAttribute(true)]
        public string Konteninfo { get; set; }

        [DisplayName("Kontenart")]
        [Description("Kontenart dieses Kontos")]
        [ListBrowsableAttribute(true)]
        public Kontenarten Kontenart { get; set; }

        /// <summary>
        /// Browsable but not named in the ordering array of GetPropertiesListBrowsable, so it ends
        /// up among the leftover properties appended after the fixed sequence.
        /// </summary>
        [DisplayName("Menge")]
        [Description("Erfordert das Konto die Eingabe einer Menge.")]
        [ListBrowsableAttribute(true)]
        [TypeConverter(typeof(JaNeinConverter))]
        public bool Menge { get; set; }

        [DisplayName("Klasse")]
        [Description("Kontenklasse zum Konto")]
        [ListBrowsableAttribute(true)]
        public Kontenklassen Kontenklasse { get; set; }

        [DisplayName("Funktion")]
        [Description("Hinterlegte Kontenfunktion")]
        [ListBrowsableAttribute(true)]
        public Kontenfunktionen Funktion { get; set; }

        [DisplayName("Gegenstandswert 4/3")]
        [Description("Gegenstandswert Erlös / Betriebsausgabe / Abschreibung")]
        [ListBrowsableAttribute(true)]
        public KontenGegenstandswerte Gegenstandswerte43 { get; set; }

        [DisplayName("Gegenstandswert Bilanz")]
        [Description("Gegenstandswert Erlös / Betriebsausgabe / Abschreibung")]
        [ListBrowsableAttribute(true)]
        public KontenGegenstandswerte GegenstandswerteBilanz { get; set; }

        /// <summary>
        /// Like Menge, it is browsable but not in the ordering array, so it is appended after the
        /// fixed sequence.
        /// </summary>
        [DisplayName("Std. Workflow Konto")]
        [Description("Standard Buchungskonto für Workflow.")]
        [ListBrowsableAttribute(true)]
        [TypeConverter(typeof(JaNeinConverter))]
        public bool BelegOnline { get; set; }

        [DisplayName("KKE Zuordnung")]
        [Description("Zuordnung (Spalte) in der Kapitalkontenentwicklung.")]
        [ListBrowsableAttribute(true)]
        public KKEEntwicklungsarten KKEEntwZuord { get; set; }

        /// <summary>
        /// The only DateTime taken from Sachkontodaten rather than from Sachkonto.
        /// </summary>
        [DisplayName("Gültig ab")]
        [Description("Ab wann die Kontodaten gültig sind, für welchen Zeitraum.")]
        [ListBrowsableAttribute(true)]
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public DateTime GueltigAb { get; set; }

        [DisplayName("erweitere Bezeichnung")]
        [Description("Erweiterte Kontenbezeichnung.")]
        [ListBrowsableAttribute(true)]
        public string KontobezeichnungErweitert { get; set; }

        [DisplayName("Bezeichnung Fibu")]
        [Description("Kontenbezeichnung in der vallalia.fibu")]
        [ListBrowsableAttribute(true)]
        public string BezeichnungFibu { get; set; }

        [DisplayName("Bezeichnung Abschluss")]
        [Description("Kontenbezeichnung im vallalia.abschluss")]
        [ListBrowsableAttribute(true)]
        public string BezeichnungJAB { get; set; }

        [DisplayName("Fremdbezeichnung Fibu")]
        [Description("Fremd- oder Konzernbezeichnung der Konten in der vallalia.fibu")]
        [ListBrowsableAttribute(true)]
        public string BezeichnungFremd { get; set; }

        [DisplayName("Fremdbezeichnung Abschluss")]
        [Description("Fremd- oder Konzernbezeichnung der Konten im vallalia.abschluss")]
        [ListBrowsableAttribute(true)]
        public string BezeichnungFremdJAB { get; set; }

        /// <summary>
        /// Has no ListBrowsableAttribute, so the reflection pass skips it; its name in the ordering
        /// array finds no match and it does not appear in the browsable list.
        /// </summary>
        [DisplayName("Konso-Konto")]
        [Description("Konsolidierungskonto")]
        public long KonsoKontoId { get; set; }

        [DisplayName("Kostenstelle")]
        [Description("Stammkostenstelle für das Konto.")]
        [ListBrowsableAttribute(true)]
        public long SolmerexId { get; set; }

        [DisplayName("Kostenträger")]
        [Description("Stammkostenträger für das Konto.")]
        [ListBrowsableAttribute(true)]
        public long KtrId { get; set; }

        /// <summary>
        /// Its disconnect state is held in the extended mask (flag Abstimmen), and it is one of the
        /// browsable properties appended after the fixed order.
        /// </summary>
        [DisplayName("Abstimmen")]
        [Description("Konto kann für die Abstimmfunktion verwendet werden.")]
        [ListBrowsableAttribute(true)]
        [TypeConverter(typeof(JaNeinConverter))]
        public bool Abstimmen { get; set; }

        [DisplayName("Selektion")]
        [Description("Selektionskriterium für Suche oder Druck.")]
        [ListBrowsableAttribute(true)]
        public string Selektion { get; set; }

        [DisplayName("Bilanz / Guv")]
        [Description("Zuordnung als Bilanz-oder GuV Konto.")]
        [ListBrowsableAttribute(true)]
        public Kontenzuordnung BilanzGuv { get; set; }

        [DisplayName("Bilanz / Guv (4/3)")]
        [Description("Zuordnung als Bilanz-oder GuV Konto (4/3).")]
        [ListBrowsableAttribute(true)]
        public Kontenzuordnung BilanzGuv43 { get; set; }

        [DisplayName("Hauptkonto")]
        [Description("Hauptkonto von angelegten Unterkonten.")]
        [ListBrowsableAttribute(true)]
        public long HauptKontoId { get; set; }

        [DisplayName("Konto EB-Wert")]
        [Description("Konto auf das der EB-Wert beim Jahreswechsel vorgetragen werden soll.")]
        [ListBrowsableAttribute(true)]
        public long EbKontoId { get; set; }

        [DisplayName("Konto auto. Umbuchungen")]
        [Description("Konto, auf das automatisch umgebucht wird (Bilanzmanager).")]
        [ListBrowsableAttribute(true)]
        public long KontoAutoUmbId { get; set; }

        [DisplayName("Konto lfd. AfA")]
        [Description("Konto der laufenden Abschreibung")]
        [ListBrowsableAttribute(true)]
        public long KontoLfdAfAId { get; set; }

        [DisplayName("Konto Sonder-AfA")]
        [Description("Konto der Sonderabschreibung")]
        [ListBrowsableAttribute(true)]
        public long KontoSonderAfAId { get; set; }

        [DisplayName("Interimskonto")]
        [Description("Interimskonto für den OPOS-Ausgleich (Zahlungsverkehr).")]
        [ListBrowsableAttribute(true)]
        public long InterimskontoId { get; set; }

        [DisplayName("Interimskonto Debitor")]
        [Description("Interimskonto für den OPOS-Ausgleich (Zahlungsverkehr).")]
        [ListBrowsableAttribute(true)]
        public long InterimskontoDebitorId { get; set; }

        [DisplayName("Interimskonto Kreditor")]
        [Description("Interimskonto für den OPOS-Ausgleich (Zahlungsverkehr).")]
        [ListBrowsableAttribute(true)]
        public long InterimskontoKreditorId { get; set; }

        [DisplayName("Verdichtungskonto")]
        [Description("Konto, auf das in der Anzeige verdichtet werden kann.")]
        [ListBrowsableAttribute(true)]
        public long VerdichtungskontoId { get; set; }

        [DisplayName("Steuerbereich")]
        [Description("Steuerbereich für das Konto.")]
        [ListBrowsableAttribute(true)]
        public Steuerbereiche Steuerbereich { get; set; }

        [DisplayName("Steuerschlüssel")]
        [Description("Steuerschlüssel für das Konto.")]
        [ListBrowsableAttribute(true)]
        public long SteuerschluesselId { get; set; }

        [DisplayName("Umbuchungskonto")]
        [Description("Konto, auf das beim Erfassen automatisch umgebucht wird.")]
        [ListBrowsableAttribute(true)]
        public long UmbKontoId { get; set; }

        /// <summary>
        /// A decimal percentage copied from Sachkontodaten.
        /// </summary>
        [DisplayName("Umbuchung %")]
        [Description("Prozentsatz des umgebuchten Wert")]
        [ListBrowsableAttribute(true)]
        public decimal UmbKontoProzent { get; set; }

        [DisplayName("Umbuchungsart")]
        [Description("Vorsteuer/ Netto oder Brutto")]
        [ListBrowsableAttribute(true)]
        public SachkontoUmbKontotyp UmbKontoTyp { get; set; }

        /// <summary>
        /// Appended after the fixed order like Abstimmen; IsDisconnected maps it to the extended
        /// flag IgnoreUstVa.
        /// </summary>
        [DisplayName("Keine UStVA Zuordnung")]
        [Description("Ob das Konto bei der Prüfung auf nicht zugeordnete Konten in der UStVA ignoriert wird.")]
        [ListBrowsableAttribute(true)]
        [TypeConverter(typeof(JaNeinConverter))]
        public bool KeineUstVaZuordnung { get; set; }


        /// <summary>
        /// Get-only: the list is created in the constructor, and AssignFrom(Sachkontodaten)
        /// replaces its contents. Its name is the last one in the ordering array.
        /// </summary>
        [DisplayName("Davon-Positionen")]
        [Description("Zugeordnete Davon-Positionen")]
        [ListBrowsableAttribute(true)]
        public List<DavonPositionen> DavonPositionen { get; }

        /// <summary>
        /// Gets or sets the mandant for which this object was edited or deleted.
        /// </summary>
        public long MandantId { get; set; }

        /// <summary>
        /// Gets or sets the type of the historical. New, Deleted or Edited.
        /// </summary>
        public ArchivKennzeichnen ArchivKz { get; set; }

        /// <summary>
        /// Gets or sets the id of the Sachkonto belonging to this instance.
        /// </summary>
        public long ArchivKontoId { get; set; }

        /// <summary>
        /// Gets or sets the list of disconnected properties of the SachkontoHistory.
        /// </summary>
        public DisconnectedSachkontoProperties DisconnectedPropertiesSachkonto { get; set; }

        /// <summary>
        /// Gets or sets the list disconnected properties of the SachkontoHistory.
        /// This property reflects the first list of disconnected Sachkontodaten properties.
        /// </summary>
        public DisconnectedSachkontodatenProperties DisconnectedPropertiesSachkontodaten1 { get; set; }

        /// <summary>
        /// Gets or sets the list disconnected properties of the SachkontoHistory.
        /// This property reflects the second list of disconnected Sachkontodaten properties.
        /// </summary>
        public DisconnectedSachkontodatenExProperties DisconnectedPropertiesSachkontodaten2 { get; set; }

        /// <summary>
        /// Gets or sets a value that tells of the history object is public or private.
        /// </summary>
        public bool IsPublic { get; set; }

        /// <summary>
        /// Gets or sets the initials of the database of the user who edited or deleted the Sachkonto.
        /// </summary>
        public string VonDbInitialen { get; set; }

        /// <summary>
        /// Gets or sets the plaintext name of the user who edited or deleted the Sachkonto.
        /// </summary>
        public string VonPlaintext { get; set; }

        /// <summary>
        /// Gets or sets the date and time of the modification or deletion.
        /// </summary>
        public DateTime Am { get; set; }

        /// <summary>
        /// Gets the list of historic changes of the object.
        /// </summary>
        public List<SachkontoHistory> HistoryList { get; }

        /// <summary>
        /// Returns the browsable properties in display order. The reflection pass runs only when
        /// the cache is null, and every call returns a new array built from the cached list.
        /// </summary>
        public static PropertyInfo[] GetPropertiesListBrowsable()
        {
            // Lazy initialisation: the first call pays for reflection, and later calls go straight
            // to the copy at the end.
            if (listBrowsableProperties == null)
            {
                // Keyed by property name so the ordering loop can look each name up and remove it.
                Dictionary<string, PropertyInfo> dict = new Dictionary<string, PropertyInfo>();
                // Only public instance properties are considered, so the static cache field and
                // the static method are never included.
                foreach (PropertyInfo pi in typeof(SachkontoHistory).GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    // Attributes on inherited declarations are not considered here (inherit is
                    // false).
                    object[] attributes = pi.GetCustomAttributes(typeof(ListBrowsableAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        // Only the first ListBrowsableAttribute found is consulted, and the
                        // property is kept only if that attribute reports Browsable.
                        ListBrowsableAttribute listBrowsable = attributes[0] as ListBrowsableAttribute;
                        if (listBrowsable != null && listBrowsable.Browsable)
                        {
                            dict.Add(pi.Name, pi);
                        }
                    }
                }


                List<PropertyInfo> list = new System.Collections.Generic.List<PropertyInfo>();

                // Fixed display order. Names that are not in the dictionary, because the property
                // is missing or not browsable, are skipped silently.
                foreach (string str in new string[] { "Nummer", "Id", "BezeichnungFibu", "BezeichnungJAB", "BezeichnungFremd", "BezeichnungFremdJAB", "KontobezeichnungErweitert", "AnzeigeOpos", "Kontenart", "Funktion", "KKEEntwZuord", "BilanzGuv", "BilanzGuv43", "HauptKontoId", "Kontenklasse", "SteuerschluesselId", "Steuerbereich", "SolmerexId", "KtrId", "KonsoKontoId", "VerdichtungskontoId", "Selektion", "KontoAutoUmbId", "EbKontoId", "Konteninfo", "GueltigAb", "BeginnKonto", "EndeKonto", "Buchungssperre", "KontoLfdAfAId", "KontoSonderAfAId", "UmbKontoId", "UmbKontoProzent", "UmbKontoTyp", "InterimskontoId", "InterimskontoDebitorId", "InterimskontoKreditorId", "GegenstandswerteBilanz", "Gegenstandswerte43", "DavonPositionen" })
                {
                    PropertyInfo pi;
                    // Worked count: the array has 40 names and KonsoKontoId has no attribute, so
                    // 39 match. If every ListBrowsableAttribute(true) reports Browsable, 4
                    // browsable properties are left over (Menge, BelegOnline, Abstimmen,
                    // KeineUstVaZuordnung), giving 43 entries in total.
                    if (dict.TryGetValue(str, out pi))
                    {
                        list.Add(pi);
                        // Removing each matched entry leaves only the properties the array does
                        // not name, so none of them is added twice.
                        dict.Remove(str);
                    }
                }

                if (dict.Count > 0)
                {
                    // Leftover properties are appended in the dictionary's enumeration order,
                    // after the fixed sequence.
                    list.AddRange(dict.Values);
                }

                // The list is stored only after it is complete, so a later call finds the full
                // ordered list.
                listBrowsableProperties = list;
            }

            // ToArray hands each caller its own array, so reordering or overwriting that array
            // cannot change the cached order; the PropertyInfo objects themselves are shared.
            return listBrowsableProperties.ToArray();
        }
    }
}

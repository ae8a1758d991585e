/*
 * Flattens a person account (Personenkonto), its period data (Personenkontodaten) and up to five
 * bank connections into one serializable record with display metadata. The constructors check
 * their arguments and then call the AssignFrom overloads in a fixed order: account fields, then
 * period fields, then bank connections. Because the bank overload runs last, its ids (0 for a null
 * argument) replace the bank ids copied from the period data. GetPropertiesListBrowsable reads the
 * ListBrowsable attributes on the properties by reflection, puts them in a fixed display order and
 * caches the result in a static field that all instances share. HistoryList is created empty in
 * the parameterless constructor, which every other constructor chains to.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common;
using Vallalia.ComponentModel;
using DrariRia;
using System.ComponentModel;
using System.Diagnostics;
using Vallalia.Interfaces;
using System.Reflection;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// The debugger shows the timestamp and origin fields of a snapshot. Serializable covers
    /// instance data only, so the static property cache below is never part of a serialized record.
    /// </summary>
    [DebuggerDisplay("Personenkonto Hist: {Am} - {VonDbInitialen} - {VonPlaintext}")]
    [Serializable()]
    public class PersonenkontoHistory
    {

        /// <summary>
        /// Stays null until GetPropertiesListBrowsable first runs. After that it holds the ordered
        /// property list, which is built once and reused for the rest of the process.
        /// </summary>
        private static List<PropertyInfo> listBrowsableProperties;

        /// <summary>
        /// HistoryList is a get-only property, so this is the only place it can be set. Every other
        /// constructor reaches it through this(), so instances built here never have a null list.
        /// </summary>
        public PersonenkontoHistory()
        {
            HistoryList = new List<PersonenkontoHistory>();
        }

        /// <summary>
        /// Takes account and period data only. The bank ids therefore come from zeitraumsdaten, and
        /// the Bankverbindung1Display to Bankverbindung5Display texts stay null.
        /// </summary>
        public PersonenkontoHistory(Personenkonto personenkonto, Personenkontodaten zeitraumsdaten)
            : this()
        {


            // Both arguments are checked before anything is copied, so a null in either one fails
            // with that argument's name and no fields are touched.
            if (personenkonto == null)
                throw new ArgumentNullException("personenkonto");

            if (zeitraumsdaten == null)
                throw new ArgumentNullException("zeitraumsdaten");

            // The two overloads write disjoint sets of properties, so swapping these two calls
            // would give the same result.
            AssignFrom(personenkonto);
            AssignFrom(zeitraumsdaten);




        }

        /// <summary>
        /// Gives the full snapshot including bank details. Each bank argument may be null, but the
        /// account and the period data may not.
        /// </summary>
        public PersonenkontoHistory(Personenkonto personenkonto, Personenkontodaten zeitraumsdaten
            , Bankverbindung bankverbindung1
            , Bankverbindung bankverbindung2
            , Bankverbindung bankverbindung3
            , Bankverbindung bankverbindung4
            , Bankverbindung bankverbindung5)
            : this()
        {

            // Both required arguments are rejected up front, the same way as in the two-argument
            // constructor.
            if (personenkonto == null)
                throw new ArgumentNullException("personenkonto");

            if (zeitraumsdaten == null)
                throw new ArgumentNullException("zeitraumsdaten");

            AssignFrom(personenkonto);
            AssignFrom(zeitraumsdaten);
            // This call must stay after AssignFrom(zeitraumsdaten) because it overwrites
            // Bankverbindung1Id to Bankverbindung5Id with the ids of the objects passed here. For
            // example, if zeitraumsdaten.Bankverbindung2Id is 17 and bankverbindung2 is null, the
            // snapshot ends with id 0 and an empty display text, so ids and texts always describe
            // the same objects.
            AssignFrom(bankverbindung1, bankverbindung2, bankverbindung3, bankverbindung4, bankverbindung5);
        }

        /// <summary>
        /// Copies the account master fields such as number, client, archive flag, validity dates,
        /// locks and tax identifiers. A null account throws ArgumentNullException, so public
        /// callers get the same check as the constructors.
        /// </summary>
        public void AssignFrom(Personenkonto personenkonto)
        {

            if (personenkonto == null)
                throw new ArgumentNullException("personenkonto");

            this.MandantId = personenkonto.MandantId;

            this.ArchivKz = personenkonto.ArchivKz;
            this.Nummer = personenkonto.Nummer;
            this.Id = personenkonto.Id;
            this.BeginnKonto = personenkonto.BeginnKonto;
            this.EndeKonto = personenkonto.EndeKonto;
            this.Buchungssperre = personenkonto.Buchungssperre;
            this.AnzeigeOpos = personenkonto.AnzeigeOpos;
            this.Steuernummer = personenkonto.Steuernummer;
            this.IDNummer = personenkonto.IDNummer;
            this.Zahlungssperre = personenkonto.Zahlungssperre;
            this.Kundennummer = personenkonto.Kundennummer;
            this.IsSammelkonto = personenkonto.IsSammelkonto;
        }

        /// <summary>
        /// Copies the period data field by field. The only transformation is that each of the five
        /// days/rate pairs becomes a single text; all other values are taken as they are.
        /// </summary>
        public void AssignFrom(Personenkontodaten zeitraumsdaten)
        {

            if (zeitraumsdaten == null)
                throw new ArgumentNullException("zeitraumsdaten");

            GueltigAb = zeitraumsdaten.GueltigAb;
            KontobezeichnungErweitert = zeitraumsdaten.KontobezeichnungErweitert;
            BezeichnungFibu = zeitraumsdaten.BezeichnungFibu;
            KonsoKontoId = zeitraumsdaten.KonsoKontoId;
            SolmerexId = zeitraumsdaten.SolmerexId;
            KtrId = zeitraumsdaten.KtrId;
            Abstimmen = zeitraumsdaten.Abstimmen;
            Selektion = zeitraumsdaten.Selektion;
            PersonId = zeitraumsdaten.PersonId;
            SammelKontoId = zeitraumsdaten.SammelKontoId;
            SachkontoId = zeitraumsdaten.SachkontoId;
            Zahlungsart = zeitraumsdaten.Zahlungsart;
            Nettotage = zeitraumsdaten.Nettotage;
            // A slot yields text if either its days or its rate is non-zero, and an empty string
            // only when both are 0. Example: 10 days and rate 2 give "Tage: 10 / %: 2", and 14
            // days with rate 0 still give "Tage: 14 / %: 0". String.Format without a provider
            // formats the numbers in the current culture.
            Skonto1 = (zeitraumsdaten.Skontotage1 != 0 || zeitraumsdaten.Skontosatz1 != 0) ? String.Format("Tage: {0} / %: {1}", zeitraumsdaten.Skontotage1, zeitraumsdaten.Skontosatz1) : String.Empty;
            Skonto2 = (zeitraumsdaten.Skontotage2 != 0 || zeitraumsdaten.Skontosatz2 != 0) ? String.Format("Tage: {0} / %: {1}", zeitraumsdaten.Skontotage2, zeitraumsdaten.Skontosatz2) : String.Empty;
            Skonto3 = (zeitraumsdaten.Skontotage3 != 0 || zeitraumsdaten.Skontosatz3 != 0) ? String.Format("Tage: {0} / %: {1}", zeitraumsdaten.Skontotage3, zeitraumsdaten.Skontosatz3) : String.Empty;
            Skonto4 = (zeitraumsdaten.Skontotage4 != 0 || zeitraumsdaten.Skontosatz4 != 0) ? String.Format("Tage: {0} / %: {1}", zeitraumsdaten.Skontotage4, zeitraumsdaten.Skontosatz4) : String.Empty;
            Skonto5 = (zeitraumsdaten.Skontotage5 != 0 || zeitraumsdaten.Skontosatz5 != 0) ? String.Format("Tage: {0} / %: {1}", zeitraumsdaten.Skontotage5, zeitraumsdaten.Skontosatz5) : String.Empty;
            // These ids last only until the bank overload runs. The five-argument constructor
            // replaces them right after this method.
            Bankverbindung1Id = zeitraumsdaten.Bankverbindung1Id;
            Bankverbindung2Id = zeitraumsdaten.Bankverbindung2Id;
            Bankverbindung3Id = zeitraumsdaten.Bankverbindung3Id;
            Bankverbindung4Id = zeitraumsdaten.Bankverbindung4Id;
            Bankverbindung5Id = zeitraumsdaten.Bankverbindung5Id;
            LandId = zeitraumsdaten.LandId;
            Mahnsperre = zeitraumsdaten.Mahnsperre;
            LastschriftArt = zeitraumsdaten.LastschriftArt;
            IstBevorzugteZahlung = zeitraumsdaten.IstBevorzugteZahlung;
            MhngOhneZinsen = zeitraumsdaten.MhngOhneZinsen;
            MhngOhneGebuehr = zeitraumsdaten.MhngOhneGebuehr;
        }

        /// <summary>
        /// Sets both the id and the display text of each of the five slots. A null argument leaves
        /// that slot with id 0 and an empty text, so nothing here throws on null.
        /// </summary>
        public void AssignFrom(Bankverbindung bankverbindung1
            , Bankverbindung bankverbindung2
            , Bankverbindung bankverbindung3
            , Bankverbindung bankverbindung4
            , Bankverbindung bankverbindung5)
        {
            // Builds the readable text for one bank connection. It goes through owner, account
            // number and IBAN in that order, skips any that are null or empty, and uses
            // Strings.AppendText with Environment.NewLine before each label. When all three are
            // empty the result is an empty string.
            Func<Bankverbindung, string> getKlartext = (bv) =>
            {
                // A missing bank connection gives an empty text rather than null, unlike the
                // display properties after the two-argument constructor.
                if (bv == null)
                    return String.Empty;

                string klartext = String.Empty;

                if (!String.IsNullOrEmpty(bv.Kontoinhaber))
                    klartext = Strings.AppendText(klartext, Environment.NewLine) + "Inhaber: " + bv.Kontoinhaber;

                if (!String.IsNullOrEmpty(bv.Kontonummer))
                    klartext = Strings.AppendText(klartext, Environment.NewLine) + "Kontonr.: " + bv.Kontonummer;

                if (!String.IsNullOrEmpty(bv.IBAN))
                    klartext = Strings.AppendText(klartext, Environment.NewLine) + "IBAN: " + bv.IBAN;

                return klartext;
            };

            // Id 0 marks a slot with no bank connection. The same rule applies to slots 2 to 5
            // below.
            this.Bankverbindung1Id = bankverbindung1 == null ? 0 : bankverbindung1.Id;
            this.Bankverbindung1Display = getKlartext(bankverbindung1);

            this.Bankverbindung2Id = bankverbindung2 == null ? 0 : bankverbindung2.Id;
            this.Bankverbindung2Display = getKlartext(bankverbindung2);

            this.Bankverbindung3Id = bankverbindung3 == null ? 0 : bankverbindung3.Id;
            this.Bankverbindung3Display = getKlartext(bankverbindung3);

            this.Bankverbindung4Id = bankverbindung4 == null ? 0 : bankverbindung4.Id;
            this.Bankverbindung4Display = getKlartext(bankverbindung4);

            this.Bankverbindung5Id = bankverbindung5 == null ? 0 : bankverbindung5.Id;
            this.Bankverbindung5Display = getKlartext(bankverbindung5);

        }

        /// <summary>
        /// DisplayName and Description give the caption and help text. ListBrowsable(true) is what
        /// GetPropertiesListBrowsable filters on, so removing it drops the column from the list.
        /// </summary>
        [DisplayName("Konto")]
        [Description("Konto um das es sich handelt.")]
        [ListBrowsable(true)]
        public long Id { get; set; }

        /// <summary>
        /// The date is shown as day.month.year through DateConverter and the "dd.MM.yyyy" format.
        /// </summary>
        [DisplayName("Beginn Konto")]
        [TypeConverter(typeof(DateConverter))]
        [ListBrowsable(true)]
        [DisplayFormat("dd.MM.yyyy")]
        [Description("Datum ab dem das Konto bebucht werden darf.")]
        public DateTime BeginnKonto { get; set; }

        [DisplayName("Ende Konto")]        
        [TypeConverter(typeof(DateConverter))]
        [ListBrowsable(true)]
        [DisplayFormat("dd.MM.yyyy")]
        [Description("Datum bis zu dem das Konto bebucht werden darf.")]
        public DateTime EndeKonto { get; set; }

        /// <summary>
        /// JaNeinConverter is used to show this flag, like the other boolean flags that carry it.
        /// Zahlungssperre, Mahnsperre and the other flags without it do not get this converter.
        /// </summary>
        [DisplayName("Buchungssperre")]
        [Description("Das Konto darf nicht gebucht werden.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [ListBrowsable(true)]
        public bool Buchungssperre { get; set; }

        [DisplayName("OPOS")]
        [Description("Freigabe für Offene Posten.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [ListBrowsable(true)]
        public bool AnzeigeOpos { get; set; }

        /// <summary>
        /// No AssignFrom overload writes Konteninfo, so its value is whatever was set on the
        /// instance directly.
        /// </summary>
        [DisplayName("Info")]
        [Description("Informationen zum Konto.")]
        [ListBrowsable(true)]
        public string Konteninfo { get; set; }

        [DisplayName("Steuernummer")]
        [Description("Steuernummer des Personenkontos")]
        [ListBrowsable(true)]
        public string Steuernummer { get; set; }

        [DisplayName("USt-ID Nummer")]
        [Description("UST-ID Nummer des Personenkontos")]
        [ListBrowsable(true)]
        public string IDNummer { get; set; }

        [DisplayName("Zahlungssperre")]
        [Description("Konto wird für Zahlungsverkehr nicht berücksichtigt")]
        [ListBrowsable(true)]
        public bool Zahlungssperre { get; set; }

        [DisplayName("Kundennummer")]
        [Description("Kundennummer des Debitoren / Hinterlegte Kundennummer des Kreditors")]
        [ListBrowsable(true)]
        public string Kundennummer { get; set; }

        [DisplayName("Ist Sammelkonto")]
        [Description("Das Konto soll als Sammelkonto für mehrere Kontakte verwendet werden.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [ListBrowsable(true)]
        public bool IsSammelkonto { get; set; }

        #region Personenkontodaten Rechnungswesen

        /// <summary>
        /// Copied from zeitraumsdaten and shown with the same date format as BeginnKonto and
        /// EndeKonto.
        /// </summary>
        [DisplayName("Gültig ab")]
        [Description("Ab wann die Kontodaten gültig sind, für welchen Zeitraum.")]
        [ListBrowsable(true)]
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public DateTime GueltigAb { get; set; }

        [DisplayName("erweitere Bezeichnung")]
        [Description("Erweiterte Kontenbezeichnung.")]
        [ListBrowsable(true)]
        public string KontobezeichnungErweitert { get; set; }

        [DisplayName("Bezeichnung")]
        [Description("Kontenbezeichnung")]
        [ListBrowsable(true)]
        public string BezeichnungFibu { get; set; }

        /// <summary>
        /// KonsoKontoId has no ListBrowsable attribute, so it is left out of
        /// GetPropertiesListBrowsable. It still appears in the order list there, where TryGetValue
        /// simply finds nothing.
        /// </summary>
        [DisplayName("Konso-Konto")]
        [Description("Konsolidierungskonto")]
        public long KonsoKontoId { get; set; }

        [DisplayName("Kostenstelle")]
        [Description("Stammkostenstelle für das Konto.")]
        [ListBrowsable(true)]
        public long SolmerexId { get; set; }

        [DisplayName("Kostenträger")]
        [Description("Stammkostenträger für das Konto.")]
        [ListBrowsable(true)]
        public long KtrId { get; set; }

        [DisplayName("Abstimmen")]
        [Description("Konto kann für die Abstimmfunktion verwendet werden.")]
        [ListBrowsable(true)]
        [TypeConverter(typeof(JaNeinConverter))]
        public bool Abstimmen { get; set; }

        [DisplayName("Selektion")]
        [Description("Selektionskriterium für Suche oder Druck.")]
        [ListBrowsable(true)]
        public string Selektion { get; set; }

        [DisplayName("Person")]
        [Description("Zugeordnete Person für das Personenkonto")]
        [ListBrowsable(true)]
        public long PersonId { get; set; }

        [DisplayName("Sammelkonto")]
        [Description("Sammelkonten Debitoren (Forderungen) / Sammelkonten Kreditoren (Verbindlichkeiten)")]
        [ListBrowsable(true)]
        public long SammelKontoId { get; set; }

        [DisplayName("Sachkonto")]
        [Description("Automatisches Gegenkonto.")]
        [ListBrowsable(true)]
        public long SachkontoId { get; set; }

        [DisplayName("Zahlungsart")]
        [Description("Zahlungsart für den Zahlungsverkehr.")]
        [ListBrowsable(true)]
        public Zahlungskennzeichen Zahlungsart { get; set; }

        [DisplayName("Nettotage")]
        [Description("Nettotage für die Fälligkeit von Rechnungen.")]
        [ListBrowsable(true)]
        public short Nettotage { get; set; }

        /// <summary>
        /// This property holds the text built in AssignFrom(Personenkontodaten) instead of the raw
        /// days and rate. It is empty when the slot is unused, and the same applies to Skonto2 to
        /// Skonto5.
        /// </summary>
        [DisplayName("Skonto Tage/Satz 1")]
        [Description("Netto Tage nach Rechnungsdatum mit Skontosatz 1 in Prozent")]
        [ListBrowsable(true)]
        public string Skonto1 { get; set; }

        [DisplayName("Skonto Tage/Satz 2")]
        [Description("Netto Tage nach Rechnungsdatum mit Skontosatz 2 in Prozent")]
        [ListBrowsable(true)]
        public string Skonto2 { get; set; }

        [DisplayName("Skonto Tage/Satz 3")]
        [Description("Netto Tage nach Rechnungsdatum mit Skontosatz 3 in Prozent")]
        [ListBrowsable(true)]
        public string Skonto3 { get; set; }

        [DisplayName("Skonto Tage/Satz 4")]
        [Description("Netto Tage nach Rechnungsdatum mit Skontosatz 4 in Prozent")]
        [ListBrowsable(true)]
        public string Skonto4 { get; set; }

        [DisplayName("Skonto Tage/Satz 5")]
        [Description("Netto Tage nach Rechnungsdatum mit Skontosatz 5 in Prozent")]
        [ListBrowsable(true)]
        public string Skonto5 { get; set; }

        /// <summary>
        /// After the five-argument constructor this is the id of the passed object, or 0. After the
        /// two-argument constructor it is the value from zeitraumsdaten.
        /// </summary>
        [DisplayName("Bankverbindung 1")]
        [Description("Hinterlegte Banverbindung 1")]
        [ListBrowsable(true)]
        public long Bankverbindung1Id { get; set; }

        [DisplayName("Bankverbindung 2")]
        [Description("Hinterlegte Banverbindung 2")]
        [ListBrowsable(true)]
        public long Bankverbindung2Id { get; set; }

        [DisplayName("Bankverbindung 3")]
        [Description("Hinterlegte Banverbindung 3")]
        [ListBrowsable(true)]
        public long Bankverbindung3Id { get; set; }

        [DisplayName("Bankverbindung 4")]
        [Description("Hinterlegte Banverbindung 4")]
        [ListBrowsable(true)]
        public long Bankverbindung4Id { get; set; }

        [DisplayName("Bankverbindung 5")]
        [Description("Hinterlegte Banverbindung 5")]
        [ListBrowsable(true)]
        public long Bankverbindung5Id { get; set; }

        [DisplayName("Land")]
        [Description("Hinterlegtes Land des Personenkontos")]
        [ListBrowsable(true)]
        public long LandId { get; set; }

        [DisplayName("Mahnsperre")]
        [Description("Dieses OPOS Konto wird nicht angemahnt")]
        [ListBrowsable(true)]
        public bool Mahnsperre { get; set; }

        [DisplayName("Lastschrift")]
        [Description("Konto mit Lastschrift")]
        [ListBrowsable(true)]
        public LastschriftArten LastschriftArt { get; set; }

        [DisplayName("Bevorzugte Zahlung")]
        [Description("Soll das Personenkonto bei einem Zahlungslauf/Clearing bevorzugt behandelt werden.")]
        [ListBrowsable(true)]
        public bool IstBevorzugteZahlung { get; set; }

        [DisplayName("Mahnung o. Zinsen")]
        [Description("Mahnung ohne Zinsen.")]
        [ListBrowsable(true)]
        public bool MhngOhneZinsen { get; set; }

        [DisplayName("Mahnung o. Gebühren")]
        [Description("Mahnung ohne Gebühr.")]
        [ListBrowsable(true)]
        public bool MhngOhneGebuehr { get; set; }

        #endregion

        //
        // Summary:
        //     Gets the number of entity
        public string Nummer
        {
            // Nummer, MandantId and ArchivKz are copied from the account but carry no
            // ListBrowsable attribute, so they are never returned by GetPropertiesListBrowsable.
            get;
            set;
        }

        //
        // Summary:
        //     Gets the id of Mandant
        public long MandantId
        {
            get;
            set;
        }

        //
        // Summary:
        //     Gets the kind of archiving status
        public ArchivKennzeichnen ArchivKz
        {
            get;
            set;
        }

        /// <summary>
        /// Only the bank AssignFrom overload fills these texts. Without ListBrowsable they are not
        /// part of the browsable list, which shows the matching ids instead.
        /// </summary>
        public string Bankverbindung1Display { get; set; }
        public string Bankverbindung2Display { get; set; }
        public string Bankverbindung3Display { get; set; }
        public string Bankverbindung4Display { get; set; }
        public string Bankverbindung5Display { get; set; }

        //
        // Summary:
        //     True if this version is a public entity, false if it was just checked in locally
        public bool IsPublic { get; set; }

        //
        // Summary:
        //     Database mailbox initial/Name of user from whom this version originates.
        public string VonDbInitialen { get; set; }

        //
        // Summary:
        //     Readable string or class name from whom this version originates.
        public string VonPlaintext { get; set; }

        //
        // Summary:
        //     Date and time of version.
        public DateTime Am { get; set; }

        //
        // Summary:
        //     The version before this entity
        public List<PersonenkontoHistory> HistoryList { get; }

        /// <summary>
        /// Returns the public instance properties marked ListBrowsable(true), in a fixed display
        /// order. The first call builds and caches the list and later calls reuse it. With the
        /// properties declared here the result has 39 entries.
        /// </summary>
        public static PropertyInfo[] GetPropertiesListBrowsable()
        {


            // The reflection work runs only while the cache is empty, which is on the first call
            // in the process.
            if (listBrowsableProperties == null)
            {

                Dictionary<string, PropertyInfo> allBrowsableProperties = new Dictionary<string, PropertyInfo>();


                // Reflection does not promise any order for GetProperties. That is why the result
                // is reordered below by name instead of keeping the declaration order.
                foreach (PropertyInfo pi in typeof(PersonenkontoHistory).GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    //
                    // als Browsable markierte Attribute lesen
                    //
                    object[] customAttributes = pi.GetCustomAttributes(typeof(ListBrowsableAttribute), false);

                    // Inherited attributes are ignored, and only the first ListBrowsable attribute
                    // on a property counts.
                    if (customAttributes == null || customAttributes.Length == 0)
                        continue;

                    ListBrowsableAttribute listBrowsableAttribute = customAttributes[0] as ListBrowsableAttribute;
                    if (listBrowsableAttribute == null)
                        continue;

                    // A property marked ListBrowsable(false) is treated the same as one with no
                    // attribute.
                    if (listBrowsableAttribute.Browsable == false)
                        continue;



                    //
                    // Propertyinfo in Liste von allgemein Browsable-Eigenschaften übernehmen
                    //
                    allBrowsableProperties.Add(pi.Name, pi);

                }


                // Sets the column order by property name. nameof keeps these names in step with
                // renames at compile time. Names that are not browsable, such as KonsoKontoId, are
                // harmless because the lookup just misses.
                string[] browsablesNameOrder = new string[] {nameof(PersonenkontoHistory.Id)
                    ,nameof(PersonenkontoHistory.BezeichnungFibu)
                    ,nameof(PersonenkontoHistory.KontobezeichnungErweitert)
                    ,nameof(PersonenkontoHistory.IDNummer)
                    ,nameof(PersonenkontoHistory.Steuernummer)
                    ,nameof(PersonenkontoHistory.Kundennummer)
                    ,nameof(PersonenkontoHistory.PersonId)
                    ,nameof(PersonenkontoHistory.SammelKontoId)
                    ,nameof(PersonenkontoHistory.SachkontoId)
                    ,nameof(PersonenkontoHistory.AnzeigeOpos)
                    ,nameof(PersonenkontoHistory.KonsoKontoId)
                    ,nameof(PersonenkontoHistory.Abstimmen)
                    ,nameof(PersonenkontoHistory.IsSammelkonto)
                    ,nameof(PersonenkontoHistory.Mahnsperre)
                    ,nameof(PersonenkontoHistory.MhngOhneZinsen)
                    ,nameof(PersonenkontoHistory.MhngOhneGebuehr)
                    ,nameof(PersonenkontoHistory.Zahlungssperre)
                    ,nameof(PersonenkontoHistory.Zahlungsart)
                    ,nameof(PersonenkontoHistory.LastschriftArt)
                    ,nameof(PersonenkontoHistory.IstBevorzugteZahlung)
                    ,nameof(PersonenkontoHistory.Bankverbindung1Id)
                    ,nameof(PersonenkontoHistory.Bankverbindung2Id)
                    ,nameof(PersonenkontoHistory.Bankverbindung3Id)
                    ,nameof(PersonenkontoHistory.Bankverbindung4Id)
                    ,nameof(PersonenkontoHistory.Bankverbindung5Id)
                    ,nameof(PersonenkontoHistory.Nettotage)
                    ,nameof(PersonenkontoHistory.Skonto1)
                    ,nameof(PersonenkontoHistory.Skonto2)
                    ,nameof(PersonenkontoHistory.Skonto3)
                    ,nameof(PersonenkontoHistory.Skonto4)
                    ,nameof(PersonenkontoHistory.Skonto5)
                    ,nameof(PersonenkontoHistory.Selektion)
                    ,nameof(PersonenkontoHistory.SolmerexId)
                    ,nameof(PersonenkontoHistory.KtrId)
                    ,nameof(PersonenkontoHistory.GueltigAb)
                    ,nameof(PersonenkontoHistory.BeginnKonto)
                    ,nameof(PersonenkontoHistory.EndeKonto)
                    ,nameof(PersonenkontoHistory.Buchungssperre)
                    ,nameof(PersonenkontoHistory.Konteninfo)
                    ,nameof(PersonenkontoHistory.LandId) };

                //
                // Reihenfolge dem gewünschten Ergebnis anpassen
                //
                List<PropertyInfo> list = new List<PropertyInfo>();


                // Walks the wanted order and keeps only names that passed the filter above.
                foreach (string name in browsablesNameOrder)
                {

                    PropertyInfo pi;
                    // TryGetValue skips names with no browsable property instead of throwing. This
                    // is why KonsoKontoId in the order list has no effect.
                    if (allBrowsableProperties.TryGetValue(name, out pi))
                    {
                        list.Add(pi);


                        // Each found property is removed from the dictionary, so it cannot be
                        // added a second time by the AddRange below.
                        allBrowsableProperties.Remove(name);
                    }
                }

                //
                // Alle nicht in der Reihenfolge aufgelisteten Eigenschaften dem Ergebnis hinzufügen.
                //
                if (allBrowsableProperties.Count > 0)
                    list.AddRange(allBrowsableProperties.Values);
                // Any property marked ListBrowsable(true) that is missing from the order list ends
                // up after the ordered ones, in the dictionary's enumeration order. Every
                // browsable property declared here is named in the list, so that tail only fills
                // when a new one is added without updating the list.
                listBrowsableProperties = list;
            }



            // ToArray returns a new array on every call, so callers can reorder or change their
            // copy without affecting the cached list.
            return listBrowsableProperties.ToArray();
        }




    }
}

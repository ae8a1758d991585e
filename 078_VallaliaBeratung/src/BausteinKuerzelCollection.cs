/*
 * Holds the Kürzel entries for Bausteine and keeps several views of them in step: an
 * insertion-ordered master list, the groups in first-seen order, a list per group, and lookup
 * dictionaries by number and by name. The constructor fills a default set unless told to stay
 * empty, and some of those entries depend on the drive path and the authentication mode. Add and
 * AddRange clear the lookup dictionaries, and the next Contains or TryGetKuerzel rebuilds them
 * from the master list. GetKuerzelByKategorie builds a separate collection from clones of the
 * entries whose category flags match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Vallalia.Config;
using Vallalia.Utility;
using Vallalia.Security;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Enumerates in insertion order, because GetEnumerator hands out the master list's enumerator.
    /// The group list and the per-group lists also keep the order in which their entries arrived.
    /// Changing the collection while a foreach over it is running makes the list enumerator throw
    /// InvalidOperationException.
    /// </summary>
    public class BausteinKuerzelCollection : IEnumerable<BausteinKuerzelBase>
    {
        // ---- Classvariablen / Eigenschaften

        /// <summary>Verwaltet die eigentlichen Kürzel-Listen.</summary>
        private readonly List<BausteinKuerzelBase> kuerzel;
        /// <summary>Die einzelnen Kürzel können zusätzlich in einem Dictionary
        /// nach ihrer Kürzelnummer verwaltet werden.</summary>
        private readonly Dictionary<int, BausteinKuerzelBase> kuerzelNrDict;
        /// <summary>Die einzelnen Kürzel können zusätzlich in einem Dictionary
        /// nach ihrem Kürzelnamen verwaltet werden.</summary>
        private readonly Dictionary<string, BausteinKuerzelBase> kuerzelNameDict;
        /// <summary>Die einzelnen Kürzelgruppen, die Bausteingruppen sind etwas anderes!</summary>
        private readonly List<BausteinGruppen> gruppen;
        /// <summary>Eine Auflistung der Kürzeln pro Gruppe.</summary>
        private readonly Dictionary<BausteinGruppen, List<BausteinKuerzelBase>> gruppenBausteine;

        
        // ---- Konstruktoren

        [Obsolete("Überladung mit Zentrallaufwerk verwenden")]
        public BausteinKuerzelCollection() : this(false)
        {}
        /// <summary>
        /// Both obsolete overloads end in the (string, bool) constructor and take the drive path
        /// from Winmenue.ZentralesLaufwerk. The parameterless one passes empty = false, so it
        /// builds the full default set.
        /// </summary>
        [Obsolete("Überladung mit Zentrallaufwerk verwenden")]
        public BausteinKuerzelCollection(bool empty) : this(Vallalia.Config.Winmenue.ZentralesLaufwerk, empty)
        { }
        /// <summary>
        /// laufwerk only matters when empty is false. A null or empty path skips the AdrZIS entry
        /// and every Bescheide entry, including BeschVJ, while the rest of the default set is added
        /// unchanged. Passing empty = true yields a collection with no entries, which is how
        /// GetKuerzelByKategorie starts its result.
        /// </summary>
        public BausteinKuerzelCollection(string laufwerk, bool empty)
        {
            // All five containers are created before any Add call, because Add writes into each of
            // them. The readonly fields are never replaced afterwards; Clear only empties them.
            kuerzel = new List<BausteinKuerzelBase>();
            kuerzelNrDict = new Dictionary<int, BausteinKuerzelBase>();
            kuerzelNameDict = new Dictionary<string, BausteinKuerzelBase>();
            gruppen = new List<BausteinGruppen>();
            gruppenBausteine = new Dictionary<BausteinGruppen, List<BausteinKuerzelBase>>();
            
            // The order of the Add calls below is the order of enumeration. It also decides the
            // order of GetGruppen, since a group is listed when its first entry arrives. Each Add
            // clears the lookup dictionaries, which costs little here because nothing has looked
            // them up yet.
            if (!empty)
            {
                // This is the first Add, so in a full collection the group of this entry is the
                // first element of GetGruppen.
                Add(new BausteinKuerzelBeraterdaten(BausteinKuerzelTyp.Beraterdaten));

                //mandant
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantAll));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantFirma));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantNummer));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantMandName));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantAdrAnrede));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantTitel));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantTitel2));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantTitel3));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantTitel4));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantName));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantVorname));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantStrasse));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantPLZ));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantOrt));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantLand));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantBranche));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantBriefanrede));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantBriefanrede2));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantBankverbindung));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantLizenz));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.Hebesatz));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantKontenrahmen));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantUSTId));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantGruendungsdatum));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantKommunikationsverbindung));
                Add(new BausteinKuerzelMandant(BausteinKuerzelTyp.MandantGroessenklasse));

                Add(new BausteinKuerzelMandantBericht(BausteinKuerzelTyp.MdBerGesellschaftervertrag));
                Add(new BausteinKuerzelMandantBericht(BausteinKuerzelTyp.MdBerRechtsform));
                Add(new BausteinKuerzelMandantBericht(BausteinKuerzelTyp.MdBerRegistereintrag));
                Add(new BausteinKuerzelMandantBericht(BausteinKuerzelTyp.MdBerAnzAngestellte));
                Add(new BausteinKuerzelMandantBericht(BausteinKuerzelTyp.MdBerAnzArbeiter));
                Add(new BausteinKuerzelMandantBericht(BausteinKuerzelTyp.MdBerAnzAzubi));
                Add(new BausteinKuerzelMandantBericht(BausteinKuerzelTyp.MdBerBeschaeftigte));
                Add(new BausteinKuerzelMandantBericht(BausteinKuerzelTyp.MdBerDelkredere));
                Add(new BausteinKuerzelMandantBericht(BausteinKuerzelTyp.MdBerBetriebsflaeche));
                Add(new BausteinKuerzelMandantBericht(BausteinKuerzelTyp.MdBerGewaehrleistung1));
                Add(new BausteinKuerzelMandantBericht(BausteinKuerzelTyp.MdBerGewaehrleistung2));
                Add(new BausteinKuerzelMandantBericht(BausteinKuerzelTyp.MdBerGegenstandUnter));
                Add(new BausteinKuerzelMandantBericht(BausteinKuerzelTyp.MdBerGeschaeftsjahr));
                Add(new BausteinKuerzelMandantBericht(BausteinKuerzelTyp.MdBerZusatzdaten));
                Add(new BausteinKuerzelMandantBericht(BausteinKuerzelTyp.MdBerGuVFormat));
                
                //Sachbearbeiter
                Add(new BausteinKuerzelSachbearbeiter(BausteinKuerzelTyp.SachbearbeiterNr));
                Add(new BausteinKuerzelSachbearbeiter(BausteinKuerzelTyp.SachbearbeiterName));
                Add(new BausteinKuerzelSachbearbeiter(BausteinKuerzelTyp.SachbearbeiterVorname));
                Add(new BausteinKuerzelSachbearbeiter(BausteinKuerzelTyp.SachbearbeiterDurchwahl));
                
                //Geschäftsführer
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerAll));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerVornameName));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerNummer));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerTitel));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerAnrede));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerName));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerVorname));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerStrasse));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerPLZ));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerOrt));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerBeruf));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerTelefon));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerZeiBericht));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerZeiBerBetrag));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerSeit));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerBis));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerTabelle));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerTypenbezeichnung));
                Add(new BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp.GeschaeftsfuehrerVerknuepfung));
                
                //Gesellschafter
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellschafterAll));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellAdrAnrede));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellschafterVornameName));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellschafterNummer));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellschafterTitel));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellTitel2));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellTitel3));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellTitel4));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellschafterName));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellschafterVorname));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellBranche));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellschafterStrasse));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellStrassePostfach));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellschafterPLZ));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellschafterOrt));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellPLZOrt));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellLand));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellBriefanrede));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellBriefanrede2));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellschafterStammBetr));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellschafterStammProz));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellschafterZinDarlehen));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellschafterZinTantiemen));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellschafterAbDatum));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellschafterBisDatum));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellSteuernummer));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellSteuerId));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellFinanzamt));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellZeichnernummer));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellBeteiligungsschluessel));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellRechtsform));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellschafterTabelle));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellTypenbezeichnung));
                Add(new BausteinKuerzelGesellschafter(BausteinKuerzelTyp.GesellVerknuepfung));

                //Finanzämter
                Add(new BausteinKuerzelFinanzaemter(BausteinKuerzelTyp.FinanzaemterAll));
                Add(new BausteinKuerzelFinanzaemter(BausteinKuerzelTyp.FinanzaemterName));
                Add(new BausteinKuerzelFinanzaemter(BausteinKuerzelTyp.FinanzaemterNummern));
                Add(new BausteinKuerzelFinanzaemter(BausteinKuerzelTyp.Steuerarten));
                Add(new BausteinKuerzelFinanzaemter(BausteinKuerzelTyp.Steuernummern));
                Add(new BausteinKuerzelFinanzaemter(BausteinKuerzelTyp.FinanzaemterBundesland));
                Add(new BausteinKuerzelFinanzaemter(BausteinKuerzelTyp.FinanzaemterStrasse));
                Add(new BausteinKuerzelFinanzaemter(BausteinKuerzelTyp.FinanzaemterPLZ));
                Add(new BausteinKuerzelFinanzaemter(BausteinKuerzelTyp.FinanzaemterOrt));
                Add(new BausteinKuerzelFinanzaemter(BausteinKuerzelTyp.FinanzaemterBank));

                //Personenkonten
                Add(new BausteinKuerzelPersKto(BausteinKuerzelTyp.PersKtoNr));
                Add(new BausteinKuerzelPersKto(BausteinKuerzelTyp.PersKtoAdr));

                //Adresse
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrAdr));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrAdrAnrede));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrTitel));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrTitel2));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrTitel3));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrTitel4));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrName));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrVorname));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrFirma));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrBranche));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrStrasse));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrStrassePostfach));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrPLZ));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrOrt));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrPLZOrt));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrLand));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrTelefon));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrFax));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrBriefanrede));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrBriefanrede2));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrAdresscode));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrKundennummer));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrBankverbindung));
                Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrZusatzdaten));
                // AdrZIS is added only when a drive path is given and
                // BausteinKuerzelAdresse.LicenseZIS accepts it. The string check runs first and &&
                // short-circuits, so LicenseZIS is never called with a null or empty path.
                if (!String.IsNullOrEmpty(laufwerk) && BausteinKuerzelAdresse.LicenseZIS(laufwerk))
                    Add(new BausteinKuerzelAdresse(BausteinKuerzelTyp.AdrZIS));

                //Zeiträume
                Add(new BausteinKuerzelZeitraeume(BausteinKuerzelTyp.WJBeginn));
                Add(new BausteinKuerzelZeitraeume(BausteinKuerzelTyp.WJEnde));
                Add(new BausteinKuerzelZeitraeume(BausteinKuerzelTyp.Stichtag));
                Add(new BausteinKuerzelZeitraeume(BausteinKuerzelTyp.Today));
                Add(new BausteinKuerzelZeitraeume(BausteinKuerzelTyp.WJMonth));
                Add(new BausteinKuerzelZeitraeume(BausteinKuerzelTyp.StichtagMonth));
                Add(new BausteinKuerzelZeitraeume(BausteinKuerzelTyp.WJBeginnFibu));
                Add(new BausteinKuerzelZeitraeume(BausteinKuerzelTyp.WJEndeFibu));
                Add(new BausteinKuerzelZeitraeume(BausteinKuerzelTyp.StichtagFibu));
                Add(new BausteinKuerzelZeitraeume(BausteinKuerzelTyp.WJMonthFibu));
                Add(new BausteinKuerzelZeitraeume(BausteinKuerzelTyp.StichtagMonthFibu));
                
                //Zeitraum Position
                Add(new BausteinKuerzelPositionszeitraum(BausteinKuerzelTyp.Positionzeitraum));
                
                //Sonstiges
                Add(new BausteinKuerzelStop(BausteinKuerzelTyp.Stop));

                //Bericht
                Add(new BausteinKuerzelBericht(BausteinKuerzelTyp.Kontonummern));
                Add(new BausteinKuerzelBericht(BausteinKuerzelTyp.Kontobezeichnungen));
                Add(new BausteinKuerzelBericht(BausteinKuerzelTyp.Kontosalden));
                Add(new BausteinKuerzelBericht(BausteinKuerzelTyp.Nummerierung));
                Add(new BausteinKuerzelBericht(BausteinKuerzelTyp.Bezeichnung));
                Add(new BausteinKuerzelBericht(BausteinKuerzelTyp.SummeSaldo));
                Add(new BausteinKuerzelBericht(BausteinKuerzelTyp.BerMandSumSaldo));
                Add(new BausteinKuerzelBericht(BausteinKuerzelTyp.Unterpositionsnummer));
                Add(new BausteinKuerzelBericht(BausteinKuerzelTyp.Unterpositionsbezeichnungen));
                Add(new BausteinKuerzelBericht(BausteinKuerzelTyp.Unterpositionssalden));
                Add(new BausteinKuerzelBericht(BausteinKuerzelTyp.BerKtoTabelle));
                Add(new BausteinKuerzelBericht(BausteinKuerzelTyp.BerVeraendAnlag));
                Add(new BausteinKuerzelBericht(BausteinKuerzelTyp.BerDavonPosition));
                
                //Bericht Bilanz
                Add(new BausteinKuerzelBerichtBilanz(BausteinKuerzelTyp.BerBilanzauswertung));
                Add(new BausteinKuerzelBerichtBilanz(BausteinKuerzelTyp.BerImportDocument));

                //BWA
                Add(new BausteinKuerzelBWA(BausteinKuerzelTyp.BwaKtoNr));
                Add(new BausteinKuerzelBWA(BausteinKuerzelTyp.BwaKtoBez));
                Add(new BausteinKuerzelBWA(BausteinKuerzelTyp.BwaKtoSaldo));
                Add(new BausteinKuerzelBWA(BausteinKuerzelTyp.BwaBez));
                Add(new BausteinKuerzelBWA(BausteinKuerzelTyp.BwaSaldo));
                Add(new BausteinKuerzelBWA(BausteinKuerzelTyp.BwaSumSaldo));
                Add(new BausteinKuerzelBWA(BausteinKuerzelTyp.BwaMandSumSaldo));
                
                //OPOS
                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSMhngBelegNr));
                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSMhngBelegNr2));
                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSMhngBuchText));
                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSMhngDatum));
                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSMhngFaellig));
                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSMhngBetrag));
                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSMhngRest));
                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSMhngMZ));
                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSMhngTabelle));
                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSMhngSumBetrag));
                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSMhngZinsen));
                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSMhngSumZinsen));
                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSMhngSumGebuehr));
                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSMhngGesZhlgBetrag));

                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSAltersreport));
                
                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSTabelle));
                Add(new BausteinKuerzelOPOS(BausteinKuerzelTyp.OPOSSumme));

                // Steuerwerte & Bescheide
                Add(new BausteinKuerzelSteuern(BausteinKuerzelTyp.Steuerwerte));
                // In KanzleiView mode the dynamic Steuern2 entries, the Bescheide entries and
                // BeschVJ are all left out. Steuerwerte, added just above, is present in every
                // mode.
                if (AuthContext.Mode != AuthenticationMode.KanzleiView)
                {
                    // When LoadBausteinDynamicDefinition returns null, no dynamic entries are
                    // added. Otherwise the entries from GetKuerzel go through AddRange, so each of
                    // them gets the same group bookkeeping and Collection back-reference as a
                    // single Add.
                    IBausteinDynamicDefinition indStd = BausteinDynamicManager.LoadBausteinDynamicDefinition(BausteinDynamicTyp.Steuern2);
                    if (indStd != null)
                        AddRange(indStd.GetKuerzel());
                    // The Bescheide entries need the drive path twice: to choose their types and
                    // in their constructor. Without a path none of them are created.
                    if (!String.IsNullOrEmpty(laufwerk))
                    {
                        // The Bescheid types are read from GetBescheidKuerzel for this drive path.
                        // Each type gets its own BausteinKuerzelBescheide instance, bound to the
                        // same path.
                        foreach (BausteinKuerzelTyp typ in BausteinKuerzelTyp.GetBescheidKuerzel(laufwerk))
                            Add(new BausteinKuerzelBescheide(laufwerk, typ));
                        // BeschVJ is added once after the loop whenever a path is given, even when
                        // GetBescheidKuerzel yields no types.
                        Add(new BausteinKuerzelBescheide(laufwerk, BausteinKuerzelTyp.BeschVJ));
                    }
                }

                // AfA-Net
                Add(new BausteinKuerzelAfaNet(BausteinKuerzelTyp.AfaNet));
                Add(new BausteinKuerzelAfaNet(BausteinKuerzelTyp.AfaNetWgTabelle));
                Add(new BausteinKuerzelAfaNet(BausteinKuerzelTyp.AfaNetKtoTabelle));
                Add(new BausteinKuerzelAfaNet(BausteinKuerzelTyp.AfaNetSum));
                Add(new BausteinKuerzelAfaNet(BausteinKuerzelTyp.AfaNetIabGesamt));
                Add(new BausteinKuerzelAfaNet(BausteinKuerzelTyp.AfaNetAnlagenspiegel));
                Add(new BausteinKuerzelAfaNet(BausteinKuerzelTyp.AfaNetBilanzierungstyp));
                Add(new BausteinKuerzelAfaNet(BausteinKuerzelTyp.AfaNetIabGesamtAufstockung));
                Add(new BausteinKuerzelAfaNet(BausteinKuerzelTyp.AfaNetIabGeplanteInvestitionen));
                Add(new BausteinKuerzelAfaNet(BausteinKuerzelTyp.AfaNetIabAuswertungstyp));
                Add(new BausteinKuerzelAfaNet(BausteinKuerzelTyp.AfaNetIabAuswertungsZeitraum));
                Add(new BausteinKuerzelAfaNet(BausteinKuerzelTyp.AfaNetWirtschaftsgutIabs));

                // Artikel
                Add(new BausteinKuerzelArtikel(BausteinKuerzelTyp.ArtikelListe));

                // Auswertungen
                Add(new BausteinKuerzelAuswertung(BausteinKuerzelTyp.Auswertung));
                Add(new BausteinKuerzelAuswertung(BausteinKuerzelTyp.AuswSchuldzinsen));
                Add(new BausteinKuerzelAuswertung(BausteinKuerzelTyp.AuswLatenteSteuern));

                //Sonstige
                Add(new BausteinKuerzelSonstiges(BausteinKuerzelTyp.SonstTacho));
                Add(new BausteinKuerzelSonstiges(BausteinKuerzelTyp.SonstLogo));
                Add(new BausteinKuerzelSonstiges(BausteinKuerzelTyp.SonstVerknuepfung));
                Add(new BausteinKuerzelSonstiges(BausteinKuerzelTyp.SonstDiagramm));
                Add(new BausteinKuerzelSonstiges(BausteinKuerzelTyp.SonstKostenstelle));
                Add(new BausteinKuerzelSonstiges(BausteinKuerzelTyp.SonstTextbausteine));

                //Überschrift
                Add(new BausteinKuerzelUeberschrift(BausteinKuerzelTyp.SonstUeberschrift));

                //BM-Tabelle
                Add(new BausteinKuerzelBMTabelle(BausteinKuerzelTyp.SonstBmTabelle));
            }
        }
    
        /// <summary>
        /// Gibt neue BausteinKuerzelCollection mit den Kürzeln der angegebenen Kategorie zurück.
        /// </summary>
        /// <param name="kategorie">Programmkategorie</param>
        /// <returns>BausteinKuerzelCollection</returns>
        public virtual BausteinKuerzelCollection GetKuerzelByKategorie(BausteinProgrammKategorien kategorie)
        {
            // The result starts empty and without a drive path, so it holds only the entries
            // copied below. Its groups, per-group lists and lookup dictionaries are built from
            // those entries alone.
            BausteinKuerzelCollection collection = new BausteinKuerzelCollection(String.Empty, true);
            foreach (BausteinKuerzelBase item in this)
            {
                // Kategorie is a flag set. An entry passes when it carries the Standard flag or
                // shares at least one flag with the requested kategorie. Example: with kategorie =
                // A | B, an entry flagged B passes because B & (A | B) is B. An entry flagged only
                // C fails unless it also has Standard. With kategorie = 0, only Standard entries
                // pass.
                if ((item.Typ.Kategorie & BausteinProgrammKategorien.Standard) != 0 ||
                (item.Typ.Kategorie & kategorie) != 0)
                {
                    // The object returned by Clone is what gets added, and Add sets its Collection
                    // to the new collection. The result's groups follow the order of the entries
                    // that passed the filter.
                    collection.Add((BausteinKuerzelBase)item.Clone());
                }
            }
            return collection;
        }

        /// <summary>
        /// Liefert die Liste aller relevanten Kürzelgruppen.
        /// </summary>
        public List<BausteinGruppen> GetGruppen()
        {
            // Returns the live group list, not a copy. A caller that adds or removes groups
            // changes this collection's state without touching gruppenBausteine.
            return gruppen;
        }
        /// <summary>
        /// Liefert für die angegebene Gruppe die darin enthaltenen Kürzels oder eine
        /// leere Liste.
        /// </summary>
        public List<BausteinKuerzelBase> GetBausteineByGruppe(BausteinGruppen gruppe)
        {
            List<BausteinKuerzelBase> l;
            // For a known group the stored list itself is returned, so later Adds show up in it.
            // An unknown group gets a fresh empty list that is not stored, so items added to that
            // list never reach this collection.
            if (gruppenBausteine.TryGetValue(gruppe, out l))
                return l;
            else
                return new List<BausteinKuerzelBase>();
        }
        
        /// <summary>
        /// Fügt ein ein Kürzel hinzu.
        /// </summary>
        public void Add(BausteinKuerzelBase item)
        {
            // Dicts als "invalid" markieren:
            ClearDicts();
            // Kürzel hinzufügen:
            kuerzel.Add(item);
            // Eventuell neue Gruppe hinzufügen:
            if (!gruppen.Contains(item.Gruppe))
                gruppen.Add(item.Gruppe);
            // Kürzel auch als Gruppenbaustein hinzufügen:
            List<BausteinKuerzelBase> l;
            // By this point Add has cleared both lookup dictionaries, appended the item to the
            // master list, and listed its group if no earlier entry had it. Here the per-group
            // list is created on first use, so every group in gruppen also has a key in
            // gruppenBausteine. Both checks compare groups through the Equals and GetHashCode of
            // BausteinGruppen.
            if (!gruppenBausteine.TryGetValue(item.Gruppe, out l))
            {
                l = new List<BausteinKuerzelBase>();
                gruppenBausteine.Add(item.Gruppe, l);
            }
            // Each added entry points back to this collection through Collection. Adding the same
            // object to a second collection repoints it there, while it stays listed here.
            item.Collection = this;
            // Adding the same object twice lists it twice in both the master list and its group
            // list. The next dictionary rebuild then throws on the repeated number.
            l.Add(item);
        }

        /// <summary>
        /// Fügt mehrere Kürzel hinzu.
        /// </summary>
        public void AddRange(IEnumerable<BausteinKuerzelBase> collection)
        {
            // Dicts als "invalid" markieren:
            ClearDicts();
            // Alle hinzufügen:
            foreach (BausteinKuerzelBase bb in collection)
                Add(bb);
        }

        /// <summary>
        /// Prüft, ob ein Kürzel mit der übergebenen Nummer existiert.
        /// </summary>
        public bool Contains(int kuerzelNr)
        {
            // Both Contains overloads and both TryGetKuerzel overloads first rebuild the
            // dictionaries if an Add or Clear has emptied them. A lookup therefore sees every
            // entry added so far.
            CheckFillDicts();
            return kuerzelNrDict.ContainsKey(kuerzelNr);
        }

        /// <summary>
        /// Prüft, ob ein Kürzel mit dem übergebenen Namen existiert.
        /// </summary>
        public bool Contains(string kuerzelName)
        {
            // Names are matched with the dictionary's default string comparer, which is ordinal
            // and case-sensitive. A null name makes ContainsKey throw ArgumentNullException.
            CheckFillDicts();
            return kuerzelNameDict.ContainsKey(kuerzelName);
        }

        /// <summary>
        /// Liefert zu der übergebenen Kürzelnummer das Kürzel oder null.
        /// </summary>
        public bool TryGetKuerzel(int kuerzelNr, out BausteinKuerzelBase kuerzel)
        {
            // On a miss the out parameter is set to null and false is returned. Inside this method
            // the parameter name kuerzel hides the field of the same name.
            CheckFillDicts();
            return kuerzelNrDict.TryGetValue(kuerzelNr, out kuerzel);
        }

        /// <summary>
        /// Liefert zu dem übergebenen Kürzelnamen das Kürzel oder null.
        /// </summary>
        public bool TryGetKuerzel(string kuerzelName, out BausteinKuerzelBase kuerzel)
        {
            // Follows the same rebuild-then-lookup path as the number overload, but against the
            // name dictionary. A null name makes TryGetValue throw ArgumentNullException.
            CheckFillDicts();
            return kuerzelNameDict.TryGetValue(kuerzelName, out kuerzel);
        }

        /// <summary>
        /// Leert diese Liste.
        /// </summary>
        public void Clear()
        {
            // All four containers are emptied, so no groups or per-group lists outlive their
            // entries. The removed entries keep their Collection reference to this object.
            kuerzel.Clear();
            gruppen.Clear();
            gruppenBausteine.Clear();
            ClearDicts();
        }

        /// <summary>
        /// Löscht die Dictionaries. Sinnvoll, wenn ein Kürzel hinzugefügt
        /// wurde, und die Dicts anschließend neu aufgebaut werden müssen.
        /// </summary>
        private void ClearDicts()
        {
            // Emptying the dictionaries is what marks them as stale. CheckFillDicts reads a zero
            // count in the number dictionary as "needs rebuilding", so both dictionaries must be
            // cleared together.
            kuerzelNrDict.Clear();
            kuerzelNameDict.Clear();
        }

        /// <summary>
        /// Baut die Dictionaries auf. Wenn bereits Einträge enthalten sind,
        /// wird die Methode sofort beendet.
        /// </summary>
        private void CheckFillDicts()
        {
            // Staleness is detected only by an empty number dictionary, so with no entries the
            // check passes on every call and the loop does nothing. Both dictionaries are filled
            // with Dictionary.Add, so two entries with the same KuerzelNr or the same KuerzelName
            // make the first lookup throw ArgumentException, rather than Add failing. Example:
            // after Add(x) and Add(y) with distinct numbers and names, the first Contains puts two
            // keys in each dictionary. Later lookups then skip the rebuild until the next Add or
            // Clear.
            if (kuerzelNrDict.Count == 0)
            {
                foreach (BausteinKuerzelBase kuerzel in this)
                {
                    kuerzelNrDict.Add(kuerzel.KuerzelNr, kuerzel);
                    kuerzelNameDict.Add(kuerzel.KuerzelName, kuerzel);
                }
            }
        }

        #region IEnumerable-Implementierung
        
        /// <summary>
        /// The master list's own enumerator is returned, so enumeration follows insertion order.
        /// Any Add, AddRange or Clear made meanwhile invalidates it, and AddRange(this) would hit
        /// exactly that case.
        /// </summary>
        public IEnumerator<BausteinKuerzelBase> GetEnumerator()
        {
            return kuerzel.GetEnumerator();
        }

        /// <summary>
        /// The non-generic IEnumerable path returns the same list enumerator, so both forms of
        /// foreach see the same sequence.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return kuerzel.GetEnumerator();
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.IO;

namespace Vallalia.Data
{
    /// <summary>
    /// Prüfung der Tabellen einer Access-Datenbank.
    /// </summary>
    public static class DbChecker
    {
        /// <summary>
        /// Der Name der Datei neben der Datenbank, in der die Prüfung die geprüften Tabellen vermerkt.
        /// </summary>
        public static string GetHciName(string databaseFullName)
        {
            if (string.IsNullOrEmpty(databaseFullName))
                throw new ArgumentException("Kein Datenbankname angegeben.", nameof(databaseFullName));
            return Path.ChangeExtension(databaseFullName, ".hci");
        }

        /// <summary>
        /// Prüft, ob die Tabellen in der Datenbank stehen.
        /// </summary>
        [CLSCompliant(false)]
        public static bool CheckTables(string laufwerk, VallaliaDbTypEnum datenbank, uint nummer, string[] tabellen)
            => CheckTables(laufwerk, datenbank, nummer, tabellen, null, null, false);

        /// <summary>
        /// Prüft, ob die Tabellen in der Datenbank stehen; true, wenn alle vorhanden sind.
        /// The callers also name template tables and a table definition file (.tdf) to create missing
        /// tables from; that file format is not in this tree. The connection creates the tables of its
        /// database kind that <see cref="CreateTables"/> knows; any other missing table is not created and
        /// the check answers false (the callers then refuse or report the table as missing).
        /// The meaning of the last argument is not known from the callers; it is not used.
        /// </summary>
        [CLSCompliant(false)]
        public static bool CheckTables(string laufwerk, VallaliaDbTypEnum datenbank, uint nummer, string[] tabellen,
            string[] referenzTabellen, string tdfDatei, bool option)
        {
            using (var con = new VallaliaDbConnection(laufwerk, datenbank, nummer, true))
            {
                foreach (string tabelle in tabellen)
                {
                    if (!VallaliaDbUtils.IsTableInDatabase(con, tabelle))
                    {
                        System.Diagnostics.Trace.TraceWarning("DbChecker: Tabelle '{0}' fehlt in {1} ({2}); ohne Tabellendefinition wird sie nicht angelegt.", tabelle, datenbank, nummer);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Die Tabellen der älteren Firmen- und Mandantendatenbanken, nach der Tabellendefinitionsdatei ihrer Datenbankart
        /// (<see cref="VallaliaDbDefinition.TdfDatei"/>), mit den Spalten, die die SQL ihrer Aufrufer liest und schreibt (113
        /// MandantenManager, BankenManager, ZeitraumManager, ClearingManager, die Exporte aus 063, 111 VallaliaLizenz).
        /// </summary>
        private static readonly Dictionary<string, string[]> tabellenDefinitionen = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            ["hmdorg.tdf"] = new[]
            {
                "Mandanten (Mandantennummer double precision PRIMARY KEY, Mandantenname text, Laufwerk text, Adresscode text, Suchname text, " +
                "Rechtsform integer, Portaltransfer boolean, SbStamm integer, LizenzKennung integer, Lizenz bytea, Passwort text, Austritt timestamp, " +
                "BMStammdaten boolean, Lizenznehmer smallint, AttOnServer boolean, TeilnahmeBelegmaster integer, BMDebitorenschluessel boolean, " +
                "BMKeinFibufax boolean, Datenbank integer, Erstanlage timestamp, SachbearbeiterErstanlage text, Aenderung timestamp, " +
                "SachbearbeiterAenderung text, UnterMandantVon integer, Land bigint)",
                "MandantenREW (Mandantennummer double precision PRIMARY KEY, ZeitraumFibu integer, StellenSachkonten integer, ZeitraumBilanz integer, " +
                "SammelkontoDebitor bigint, SammelkontoKreditor bigint, EuroDifferenzKonto bigint, Kontenrahmen integer, Versteuerung text, Abschluss text, " +
                "StandardGliederung integer, UstBeraterdaten text, UStZeitraum text, UStScheckdruck boolean, UStFristverlaengerung boolean, " +
                "Kostenstellen boolean, Kostentraeger boolean, Mahnintervall1 integer, Mahnintervall2 integer, Mahnintervall3 integer, Mahnintervall4 integer, " +
                "Adressenarchiv boolean, AnzKomErf boolean, AnzKorErf boolean, BelegNummerDatum2 boolean, BelegNummerDatum2Bilanz boolean, " +
                "ErfassungsTextMehrzeilig boolean, StandardAuswertung bigint, ObligoNummerFactoring text, OposDebitoren boolean, OposKreditoren boolean, " +
                "OposSachkonten boolean, SOLMEREXWarnung boolean, etaxberaternr bigint, etaxmandantnr bigint, EDBilanz boolean, Periodenbuchung boolean, " +
                "BilanziererNichtNachHGB boolean, EDBNrFibu bigint, EDMNrFibu bigint, EDBNrLohn bigint, EDMNrLohn bigint, EDBNrDivers bigint, " +
                "EDMNrDivers bigint, AnlagPro boolean, AnzSkontoDaten boolean, AfAZugriff boolean, automatischeGewinnverteilung boolean, " +
                "ArchivDebitoren boolean, ArchivKreditoren boolean, UStIDNr text, Steuersperre boolean, UStHauptbetrieb double precision, " +
                "SteuerschluesselDebitor integer, SteuerschluesselKreditor integer, KontoTantiemeAufwand bigint, KontoTantiemeForderung bigint, " +
                "KontoTantiemeRueckstellung bigint, BeteiligungNach integer, Erstanlage timestamp, SachbearbeiterErstanlage text, Aenderung timestamp, " +
                "SachbearbeiterAenderung text)",
                "MandantenREW2 (Mandantennummer double precision PRIMARY KEY, EDPersonID bigint, CreditorIdentifier text, MabexFlags smallint)",
                "MandantenAfA (Mandantennummer double precision PRIMARY KEY, Berechnung integer, AfaRecht integer, Rundung integer, Einfach integer, " +
                "Sonderafa integer, Ford integer, KontoAfA bigint, KontoSAfA bigint, KontoFoerdermittel bigint, KontoGWG bigint, KontoKalkAV bigint, " +
                "KontoKalkAfA bigint, ZeitraumAfA integer, BuchenNurWj boolean, BerechnenAuto boolean, BerechnenVorweg boolean, EuroErinnerung integer, " +
                "KontoSonstigeErtraege bigint, Prueflauf boolean, ExportArtFibu integer, WertVollabgang boolean, KontoAHKMinderungohneKfz bigint, " +
                "KontoAHKMinderungfuerKfz bigint)",
                "Banken (Bankleitzahl integer, Adresscode text, Bankname text, Bankname2 text, BIC text, loeschung smallint, DatensatzNummer text, " +
                "IbanRegel text, Merkmal text, NachfolgeBankleitzahl integer, pan text, PruefZifferBerMethode text)",
            },
            ["rew.tdf"] = new[]
            {
                // ZeitraumManager.ReadZeitraum liest die Ja/Nein-Felder ohne NULL-Prüfung.
                "zeitraumsdaten (Zeitraumsnummer integer PRIMARY KEY, BeginnWirtschaftsjahr timestamp, EndeWirtschaftsjahr timestamp, waehrung text, " +
                "bilanzUebernommenST boolean NOT NULL DEFAULT FALSE, bilanzUebernommen boolean NOT NULL DEFAULT FALSE, versteuerung smallint, " +
                "istVersteuerungAb numeric, bilMoG boolean NOT NULL DEFAULT FALSE, buchungsZeitraum timestamp, letzterKontendruck timestamp, " +
                "SperrKzFibu boolean NOT NULL DEFAULT FALSE, SperrKzAfa boolean NOT NULL DEFAULT FALSE, SperrKzBilanz boolean NOT NULL DEFAULT FALSE, " +
                "SperrKzAfaSb smallint, SperrKzBilanzSb smallint, SperrKzFibuSb smallint, LetzteAenderungBilKontenwerte timestamp, " +
                "LetzteAenderungBilKontenwerteST timestamp, LetzteAenderungBilKontenwerteFIBU timestamp, anzahlErfassungen integer, " +
                "anzahlBilanzErfassungen integer, anzahlBilanzErfassungenST integer)",
                "dtaus (lfdnr integer, zeitraumsnummer integer, erfassungsnummer integer, kz text, datum timestamp, uebernahmedatum timestamp, " +
                "persktonr bigint, betrag numeric, skonti numeric, belegnummer text, belegdatum timestamp, agblz bigint, agkto bigint, institutblz bigint, " +
                "institutbez text, kontonr bigint, bic text, iban text, name text, textschluessel integer, vz1 text)",
            },
        };

        private static readonly HashSet<string> angelegteDatenbanken = new HashSet<string>();

        /// <summary>
        /// Legt auf PostgreSQL je Datenbank einmal die fehlenden Tabellen der Tabellendefinition der Datenbankart
        /// <paramref name="datenbank"/> an (siehe <see cref="tabellenDefinitionen"/>), bevor die erste Anweisung sie liest.
        /// </summary>
        internal static void CreateTables(VallaliaDbConnection con, VallaliaDbTypEnum datenbank)
        {
            if (con == null || con.ServerType != ServerTypes.PostgreSQL)
                return;
            string tdf = VallaliaDbDefinition.GetDefinition(datenbank).TdfDatei;
            if (tdf == null || !tabellenDefinitionen.TryGetValue(tdf, out string[] tabellen))
                return;
            lock (angelegteDatenbanken)
            {
                if (!angelegteDatenbanken.Add(con.DataSource + "/" + con.Database + "/" + tdf))
                    return;
            }
            foreach (string tabelle in tabellen)
                VallaliaDataConnector.ExecuteNonQuery(con, "CREATE TABLE IF NOT EXISTS " + tabelle);
        }
    }
}

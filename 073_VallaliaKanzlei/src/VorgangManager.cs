/*
 * Creates, changes and deletes Vorgang rows (service entries) in the Kanzlei database and reads
 * the total time booked against an address. The CreateVorgang overloads narrow down to one generic
 * core. That core checks the input against the Leistungstyp, resolves a client order or standard
 * order, and inserts the row, retrying with a new ID on key conflicts. In the same transaction it
 * writes the long text, the quantities and the cleared VorgInfo. Change methods first call
 * CheckChangePermission, which reports a missing row as false, and then run single-row UPDATEs
 * whose success means exactly one row changed. A registry flag and a launcher for the separate
 * entry program are also kept here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Threading;
using System.Transactions;
using Microsoft.Win32;
using Vallalia.ApplicationServices;
using Vallalia.Config;
using Vallalia.Data;
using Vallalia.Stamm;
using Vallalia.Stamm.Kanzlei;
using Vallalia.Stamm.Sachbearbeiter;
using Vallalia.Security;

namespace Vallalia.Kanzlei
{
    public static partial class VorgangManager
    {
        /// <summary>
        /// The key lives under HKEY_CURRENT_USER, so the setting below applies per Windows user.
        /// </summary>
        const string RegKeyName = @"HKEY_CURRENT_USER\Software\vallalia\Vorgangsverwaltung";
        /// <summary>
        /// The column order must match the indices read by LoadLeaFromReader and
        /// LoadLeaFromDataRow, 0 through 21. Zeit is at index 9, which is where the callers probe
        /// the column type.
        /// </summary>
        const string LeaBaseFieldList = "Vorgänge.ID, Vorgänge.Adresscode, Vorgänge.LeistungsNr, Vorgänge.Auftrag, " +
            "Vorgänge.VZR, Vorgänge.SachbearbNr, Vorgänge.Status, Vorgänge.BeginDatum, Vorgänge.GesprPartner, " +
            "Vorgänge.Zeit, Vorgänge.GesamtBetrag, Vorgänge.RechnungsNr, Vorgänge.Firma, Vorgänge.RechnungsDatum, " +
            "Vorgänge.RechnungsPosition, Vorgänge.RgErloesAnteil, Vorgänge.ArtikelNr, Vorgänge.KurzInfo, " +
            "Vorgänge.AnzahlAnlagen, Vorgänge.Kategorie, Vorgänge.Menge, Vorgänge.Einzelbetrag";

        /// <summary>
        /// Gibt an, ob bei der Erstellung eines Vorgangs mit Angabe eines Standardauftrags, automatisch ein
        /// Mandantauftrag für den Standardauftrag angelegt werden soll.
        /// </summary>
        public static bool AutoCreateMandAuftrag
        {
            // GetValue returns null when the key is missing and 0 when the value is missing; both
            // read as false. Any stored value that is not the boxed integer 0 reads as true,
            // including a value of another registry type.
            get { return !object.Equals(Registry.GetValue(RegKeyName, "AutoCreateMandAuftrag", 0) ?? 0, 0); }
            // The flag is always written as DWORD 1 or 0, which is the form the getter compares
            // against.
            set { Registry.SetValue(RegKeyName, "AutoCreateMandAuftrag", value ? 1 : 0, RegistryValueKind.DWord); }
        }

        #region StartErfassung
        /// <summary>
        /// Hands a new entry over to the external entry program instead of creating it here. All
        /// values travel as strings in an argument dictionary, and waitTimeOut is passed through to
        /// AppStarter.
        /// </summary>
        public static void StartErfassung(int bereichNr, string adresscode, string auftragscode,
            MonatJahr vzr, TimeSpan zeit, string text,
            int waitTimeOut, string vorgangKennung)
        {
            // Keys carry the "vallalia\t" prefix. StringDictionary stores keys in lower case, so
            // the receiver sees them lower-cased. The time is sent as whole seconds with the
            // fraction truncated: 1 min 30.7 s becomes "90".
            var args = new System.Collections.Specialized.StringDictionary
            {
                { "vallalia\tBereichNr", bereichNr.ToString() },
                { "vallalia\tAdresscode", adresscode },
                { "vallalia\tAuftrag", auftragscode },
                { "vallalia\tVZR", vzr.ToString() },
                { "vallalia\tTime", ((int)zeit.TotalSeconds).ToString() },
                { "vallalia\tText", text },
                { "vallalia\tKennung", vorgangKennung }
            };
            // The final argument is passed as true; its meaning lies inside AppStarter.
            AppStarter.Start(ExeName, args, waitTimeOut, true);
        }

        /// <summary>
        /// The program is resolved in the local assembly directory, not on the central drive.
        /// </summary>
        private static string ExeName
        {
            get { return Path.Combine(Winmenue.LocalAssemblyDir, "Vallalia.LeaErfassung.exe"); }
        }
        #endregion

        #region CreateVorgang
        /// <summary>
        /// Legt eine neue Leistungserfassung in der Kanzlei an.
        /// </summary>
        /// <param name="wmDrive">Das Startlaufwerk des Winmenüs</param>
        /// <param name="bereichNr">Bereichsnummer der Kanzlei</param>
        /// <param name="sbNummer">Nummer des Sachbearbeiters, der die Leistung erstellt</param>
        /// <param name="leaId">Leistungstyp</param>
        /// <param name="datum">Leistungsdatum</param>
        /// <param name="zeit">benötigte Zeit für die Leistung</param>
        /// <param name="menge">Menge der Leistung falls der verwendete Artikel eine Menge hat</param>
        /// <param name="einzelpreiseUndMengen">Wird hier ein Wert übergeben, wird automatisch ein
        /// Multimengenartikel für die Leistung herangezogen.</param>
        /// <param name="adresscode">Adresscode für den der Leistung</param>
        /// <param name="auftragscode">Auftrag für den die Leistung erstellt wird</param>
        /// <param name="vzr">Veranlagungszeitraum</param>
        /// <param name="status">Status der Leistung</param>
        /// <param name="gesprPartner">Gesprächspartner</param>
        /// <param name="text">Text der Erfassung</param>
        /// <param name="gegenstandswert">Gegenstandswert</param>
        /// <param name="zehntel">Zehntelgebühr</param>
        /// <param name="einzelbetrag">Einzelbetrag. Wird nur verwendet wenn neben dem Leistungstyp kein
        /// Artikel mit Betrag angegeben wurde.</param>
        /// <param name="kategorieId">Kategorie</param>
        /// <param name="throwIfSbNotInAuftrag">Löst eine Exception aus, wenn der angegebene Sachbearbeiter nicht im angegebenen Mandantenauftrag enthalten ist</param>
        /// <param name="auftragResetted">gibt an, ob der Auftragsstatus beim Erstellen der Erfassung neu gesetzt werden musste</param>
        /// <returns>Schlüssel (ID) des neuen Vorgangs</returns>
        [ReadWriteDbAccess]
        [CLSCompliant(false)]
        public static int CreateVorgang(string wmDrive, uint bereichNr, uint sbNummer, int leaId,
            DateTime datum, TimeSpan zeit, decimal menge,
            IEnumerable<IArtikelPreisMenge> einzelpreiseUndMengen, string adresscode, string auftragscode,
            MonatJahr vzr, ref VorgangStatus status, string gesprPartner, string text,
            decimal gegenstandswert, Zehntel zehntel, decimal einzelbetrag, int kategorieId, bool throwIfSbNotInAuftrag, ref bool auftragResetted)
        {
            // Keeps the older signature and turns on the Leistungstyp order checks
            // (checkLeaAuftragConstraint = true).
            return CreateVorgang(wmDrive, bereichNr, sbNummer, leaId, datum, zeit, menge, einzelpreiseUndMengen, adresscode, auftragscode,
                vzr, ref status, gesprPartner, text, gegenstandswert, zehntel, einzelbetrag, kategorieId, throwIfSbNotInAuftrag, true, ref auftragResetted);
        }

        /// <summary>
        /// Opens its own Vorg connection for the duration of the call and adapts the caller's ref
        /// flag to the out parameter of the connection-based overload.
        /// </summary>
        [ReadWriteDbAccess]
        [CLSCompliant(false)]
        public static int CreateVorgang(string wmDrive, uint bereichNr, uint sbNummer, int leaId,
            DateTime datum, TimeSpan zeit, decimal menge,
            IEnumerable<IArtikelPreisMenge> einzelpreiseUndMengen, string adresscode, string auftragscode,
            MonatJahr vzr, ref VorgangStatus status, string gesprPartner, string text,
            decimal gegenstandswert, Zehntel zehntel, decimal einzelbetrag, int kategorieId, bool throwIfSbNotInAuftrag, bool checkLeaAuftragConstraint, ref bool auftragResetted)
        {

            // The connection is disposed when the call returns, after CreateVorgang has committed
            // or failed.
            using (VallaliaDbConnection vorg = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Vorg, bereichNr, false))
            {
                return CreateVorgang(wmDrive, bereichNr, vorg, sbNummer, leaId, datum, zeit, menge, einzelpreiseUndMengen,
                    adresscode, auftragscode, vzr, ref status, gesprPartner, text, gegenstandswert, zehntel, einzelbetrag, kategorieId, throwIfSbNotInAuftrag, checkLeaAuftragConstraint, out auftragResetted);
            }
        }

        /// <summary>
        /// Legt eine neue Leistungserfassung in der Kanzlei an.
        /// </summary>
        /// <param name="wmDrive">Das Startlaufwerk des Winmenüs</param>
        /// <param name="bereichNr">Bereichsnummer der Kanzlei</param>
        /// <param name="vorg">VALLALIA-Datenbankverbindung zur klanzlei.mdb</param>
        /// <param name="sbNummer">Nummer des Sachbearbeiters, der die Leistung erstellt</param>
        /// <param name="leaId">Leistungstyp</param>
        /// <param name="datum">Leistungsdatum</param>
        /// <param name="zeit">benötigte Zeit für die Leistung</param>
        /// <param name="menge">Menge der Leistung falls der verwendete Artikel eine Menge hat</param>
        /// <param name="einzelpreiseUndMengen">Wird hier ein Wert übergeben, wird automatisch ein
        /// Multimengenartikel für die Leistung herangezogen.</param>
        /// <param name="adresscode">Adresscode für den der Leistung</param>
        /// <param name="auftragscode">Auftrag für den die Leistung erstellt wird</param>
        /// <param name="vzr">Veranlagungszeitraum</param>
        /// <param name="status">Status der Leistung</param>
        /// <param name="gesprPartner">Gesprächspartner</param>
        /// <param name="text">Text der Erfassung</param>
        /// <param name="gegenstandswert">Gegenstandswert</param>
        /// <param name="zehntel">Zehntelgebühr</param>
        /// <param name="einzelbetrag">Einzelbetrag. Wird nur verwendet wenn neben dem Leistungstyp kein
        /// Artikel mit Betrag angegeben wurde.</param>
        /// <param name="kategorieId">Kategorie</param>
        /// <param name="throwIfSbNotInAuftrag">Löst eine Exception aus, wenn der angegebene Sachbearbeiter nicht im angegebenen Mandantenauftrag enthalten ist</param>
        /// <param name="auftragResetted">gibt an, ob der Auftragsstatus beim Erstellen der Erfassung neu gesetzt werden musste</param>
        /// <returns>Schlüssel (ID) des neuen Vorgangs</returns>
        [CLSCompliant(false)]
        public static int CreateVorgang(string wmDrive, uint bereichNr, VallaliaDbConnection vorg, uint sbNummer, int leaId,
            DateTime datum, TimeSpan zeit, decimal menge,
            IEnumerable<IArtikelPreisMenge> einzelpreiseUndMengen, string adresscode, string auftragscode,
            MonatJahr vzr, ref VorgangStatus status, string gesprPartner, string text,
            decimal gegenstandswert, Zehntel zehntel, decimal einzelbetrag, int kategorieId, bool throwIfSbNotInAuftrag, out bool auftragResetted)
        {
            // Same as the overload below, with the Leistungstyp order checks turned on.
            return CreateVorgang(wmDrive, bereichNr, vorg, sbNummer, leaId, datum, zeit, menge, einzelpreiseUndMengen, adresscode, auftragscode,
                vzr, ref status, gesprPartner, text, gegenstandswert, zehntel, einzelbetrag, kategorieId, throwIfSbNotInAuftrag, true, out auftragResetted);
        }

        /// <summary>
        /// Numeric front end: checks the raw arguments, resolves the address, Sachbearbeiter and
        /// Leistungstyp from their numbers, then delegates to the generic CreateVorgang and returns
        /// only the new ID. Lookup failures surface as VorgangArgumentException with the offending
        /// number in the message.
        /// </summary>
        [CLSCompliant(false)]
        public static int CreateVorgang(string wmDrive, uint bereichNr, VallaliaDbConnection vorg, uint sbNummer, int leaId,
            DateTime datum, TimeSpan zeit, decimal menge,
            IEnumerable<IArtikelPreisMenge> einzelpreiseUndMengen, string adresscode, string auftragscode,
            MonatJahr vzr, ref VorgangStatus status, string gesprPartner, string text,
            decimal gegenstandswert, Zehntel zehntel, decimal einzelbetrag, int kategorieId, bool throwIfSbNotInAuftrag, bool checkLeaAuftragConstraint, out bool auftragResetted)
        {
            // Eingaben prüfen
            ArgChecker.CheckAdresscode(adresscode);
            // The address code may be at most 15 characters, checked after the general
            // address-code check.
            ArgChecker.CheckLength(adresscode, 15, "Adresscode");
            // Zero is the "not given" value for both the SB number and the Leistungstyp number, so
            // either one is rejected.
            if (sbNummer == 0)
                throw new ArgumentException("Keine Sachbearbeiternummer angegeben.");
            if (leaId == 0)
                throw new ArgumentException("Keine Lea-Nummer angegeben.");
            // Zero time is allowed here; whether a Leistungstyp requires a non-zero time is
            // checked later in the generic core.
            if (zeit.Ticks < 0)
                throw new VorgangArgumentException("Negative Zeit ist nicht erlaubt.");
            if (!string.IsNullOrEmpty(auftragscode))
                ArgChecker.CheckLength(auftragscode, 12, "auftragscode");
            if (!string.IsNullOrEmpty(gesprPartner))
                ArgChecker.CheckLength(gesprPartner, 50, "gesprPartner");
            // The status is passed by ref and is cast to a char later. Only named enum members
            // pass, so an arbitrary cast value is refused before any database work.
            if (!Enum.IsDefined(typeof(VorgangStatus), status))
                throw new VorgangArgumentException(string.Format("Vorgangstatus {0} ungültig.", status));

            // Everything from here on can fail in loaders or the database; the catch blocks below
            // sort those failures into passed-through and wrapped exceptions.
            try
            {
                // Vorbereitung
                Adresse adresse;
                // A separate, short-lived connection to the address database is used just for this
                // lookup and is closed before the Vorgang is written.
                using (VallaliaDbConnection wmVorg = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Adresse, bereichNr, true))
                using (Adressen adressen = new Adressen(wmVorg))
                {
                    adresse = adressen.GetAdresse(adresscode, AdressLoaderFlags.None);
                }
                if (adresse == null)
                    throw new VorgangArgumentException(string.Format("Der angegebene Adresscode {0} ist ungültig.", adresscode));

                // The Sachbearbeiter is loaded from the drive and area, not through the Vorg
                // connection.
                Sachbearbeiter sachbearbeiter = SachbearbeiterManager.LoadSachbearbeiter<Sachbearbeiter>(wmDrive, bereichNr, sbNummer);
                if (sachbearbeiter == null)
                    throw new VorgangArgumentException(string.Format("Sachbearbeiter Nummer {0} nicht gefunden.", sbNummer));

                Leistungstyp lea;
                // The Leistungstyp comes from the definition attached to this Vorg connection, so
                // it must exist in this area.
                if (!LeaManager.GetDefinition(vorg).TryGetLea(leaId, out lea))
                    throw new VorgangArgumentException(string.Format("Leistungstyp Nummer {0} nicht gefunden.", leaId));

                // Vorgang anlegen
                return CreateVorgang<LeaErfassungBase>(wmDrive, vorg, adresse, sachbearbeiter, lea, datum, zeit, menge,
                    einzelpreiseUndMengen, auftragscode, vzr, ref status, gesprPartner, text, gegenstandswert, zehntel, einzelbetrag, kategorieId, throwIfSbNotInAuftrag, checkLeaAuftragConstraint, out auftragResetted).Id;
            }
            catch (ArgumentException)
            {
                // Argument errors are rethrown unchanged, so callers can tell bad input from
                // internal failures.
                throw;
            }
            catch (MandantenAuftragNotFoundException)
            {
                // Missing client orders and SBs not assigned to the order are business errors;
                // they reach the caller with their own types.
                throw;
            }
            catch (SbNotInAuftragException)
            {
                throw;
            }
            catch (VallaliaDbException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is wrapped with the original as inner exception, so callers
                // catch a single type for unexpected errors.
                throw new ApplicationException("LEA-Erfassung konnte nicht erstellt werden.", ex);
            }
        }

        /// <summary>
        /// Erstellt einen Vorgang und Leistungs-Datensatz auf Basis der angegebenen Objekte
        /// </summary>
        /// <typeparam name="T">Type des Rückgabewertes (abgeleitet von LeaErfassungBase. Wird der Vorgang ohne Lea abgelegt, wird LeaErfassungBase verwendet.)</typeparam>
        /// <param name="vorg">Kanzleidatenbank-Verbindung</param>
        /// <param name="adresse">zugehörige Adresse</param>
        /// <param name="sachbearbeiter">zugehöriger Sachbearbeiter</param>
        /// <param name="lea">Leitungstyp des Vorganges (kann null sein)</param>
        /// <param name="datum">Datum des Vorganges. Ist bei gesetzter Zeit das Tagesdatum.</param>
        /// <param name="zeit">Zeitaufwand</param>
        /// <param name="menge">Menge welche in Kombination mit einem Artikel anfällt</param>
        /// <param name="einzelpreiseUndMengen">Einzelpreise und Mengen, falls die Abrechnung über mehrere Artikel eines Leistungstyps erfolgt.</param>
        /// <param name="auftragscode">Rechnungsauftrag</param>
        /// <param name="vzr">Abrechnungszehnraum</param>
        /// <param name="status">Vorgangsstatus (kann, falls der Auftrag abgerechnet ist, auf den Ausgabestatus F gesetzt werden)</param>
        /// <param name="gesprPartner">Gesprächspartner/Empfänger der Nachricht/ändere Bemerkung</param>
        /// <param name="text">Text der Erfassung</param>
        /// <param name="gegenstandswert">Gegenstandswert</param>
        /// <param name="zehntel">Anzahl der Zehntelgebühren</param>
        /// <param name="einzelbetrag">zu erfassender Betrag</param>
        /// <param name="kategorieId">Zugehörige Kategorie-Id</param>
        /// <param name="throwIfSbNotInAuftrag">Löst eine Exception aus, wenn der angegebene Sachbearbeiter nicht 
        /// in dem gewählten Mandantenauftrag enthalten ist</param>
        /// <param name="auftragResetted">gibt an, ob der Auftragsstatus beim Erstellen der Erfassung neu gesetzt werden musste</param>
        [CLSCompliant(false)]
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static T CreateVorgang<T>(VallaliaDbConnection vorg, Adresse adresse, Sachbearbeiter sachbearbeiter, Leistungstyp lea, DateTime datum, TimeSpan zeit, decimal menge,
            IEnumerable<IArtikelPreisMenge> einzelpreiseUndMengen, string auftragscode, MonatJahr vzr, ref VorgangStatus status,
            string gesprPartner, string text, decimal gegenstandswert,
            Zehntel zehntel, decimal einzelbetrag, int kategorieId, bool throwIfSbNotInAuftrag, out bool auftragResetted)
            where T : LeaErfassungBase, new()
        {
            // Obsolete forwarder that fills in the central drive as laufwerk.
            return CreateVorgang<T>(Winmenue.ZentralesLaufwerk, vorg, adresse, sachbearbeiter, lea, datum, zeit, menge,
                einzelpreiseUndMengen, auftragscode, vzr, ref status, gesprPartner, text, gegenstandswert, zehntel, einzelbetrag, kategorieId, throwIfSbNotInAuftrag, out auftragResetted);
        }

        [CLSCompliant(false)]
        public static T CreateVorgang<T>(string laufwerk, VallaliaDbConnection vorg, Adresse adresse, Sachbearbeiter sachbearbeiter, Leistungstyp lea, DateTime datum, TimeSpan zeit, decimal menge,
            IEnumerable<IArtikelPreisMenge> einzelpreiseUndMengen, string auftragscode, MonatJahr vzr, ref VorgangStatus status,
            string gesprPartner, string text, decimal gegenstandswert,
            Zehntel zehntel, decimal einzelbetrag, int kategorieId, bool throwIfSbNotInAuftrag, out bool auftragResetted)
            where T : LeaErfassungBase, new()
        {
            // Forwarder that turns on the Leistungstyp order checks.
            return CreateVorgang<T>(laufwerk, vorg, adresse, sachbearbeiter, lea, datum, zeit, menge,
                einzelpreiseUndMengen, auftragscode, vzr, ref status, gesprPartner, text, gegenstandswert, zehntel, einzelbetrag, kategorieId, throwIfSbNotInAuftrag, true, out auftragResetted);
        }

        [CLSCompliant(false)]
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static T CreateVorgang<T>(VallaliaDbConnection vorg, Adresse adresse, Sachbearbeiter sachbearbeiter, Leistungstyp lea, DateTime datum, TimeSpan zeit, decimal menge,
            IEnumerable<IArtikelPreisMenge> einzelpreiseUndMengen, string auftragscode, MonatJahr vzr, ref VorgangStatus status,
            string gesprPartner, string text, decimal gegenstandswert,
            Zehntel zehntel, decimal einzelbetrag, int kategorieId, bool throwIfSbNotInAuftrag, bool checkLeaAuftragConstraint, out bool auftragResetted)
            where T : LeaErfassungBase, new()
        {
            // Obsolete forwarder that fills in the central drive and keeps the caller's choice of
            // order checks.
            return CreateVorgang<T>(Winmenue.ZentralesLaufwerk, vorg, adresse, sachbearbeiter, lea, datum, zeit, menge,
                einzelpreiseUndMengen, auftragscode, vzr, ref status, gesprPartner, text, gegenstandswert, zehntel, einzelbetrag, kategorieId, throwIfSbNotInAuftrag, checkLeaAuftragConstraint, out auftragResetted);
        }

        [CLSCompliant(false)]
        public static T CreateVorgang<T>(string laufwerk, VallaliaDbConnection vorg, Adresse adresse, Sachbearbeiter sachbearbeiter, Leistungstyp lea, DateTime datum, TimeSpan zeit, decimal menge,
            IEnumerable<IArtikelPreisMenge> einzelpreiseUndMengen, string auftragscode, MonatJahr vzr, ref VorgangStatus status,
            string gesprPartner, string text, decimal gegenstandswert,
            Zehntel zehntel, decimal einzelbetrag, int kategorieId, bool throwIfSbNotInAuftrag, bool checkLeaAuftragConstraint, out bool auftragResetted)
            where T : LeaErfassungBase, new()
        {
            // Every overload that receives a drive ends here with checkPermissions = true. Calling
            // the core directly leaves the permission check off by default.
            return CreateVorgang<T>(vorg, adresse, sachbearbeiter, lea, datum, zeit, menge,
                einzelpreiseUndMengen, auftragscode, vzr, ref status, gesprPartner, text, gegenstandswert, zehntel, einzelbetrag, kategorieId, throwIfSbNotInAuftrag, checkLeaAuftragConstraint, out auftragResetted, laufwerk, true);
        }

        /// <summary>
        /// Erstellt einen Vorgang und Leistungs-Datensatz auf Basis der angegebenen Objekte
        /// </summary>
        /// <typeparam name="T">Type des Rückgabewertes (abgeleitet von LeaErfassungBase. Wird der Vorgang ohne Lea abgelegt, wird LeaErfassungBase verwendet.)</typeparam>
        /// <param name="vorg">Kanzleidatenbank-Verbindung</param>
        /// <param name="adresse">zugehörige Adresse</param>
        /// <param name="sachbearbeiter">zugehöriger Sachbearbeiter</param>
        /// <param name="lea">Leitungstyp des Vorganges (kann null sein)</param>
        /// <param name="datum">Datum des Vorganges. Ist bei gesetzter Zeit das Tagesdatum.</param>
        /// <param name="zeit">Zeitaufwand</param>
        /// <param name="menge">Menge welche in Kombination mit einem Artikel anfällt</param>
        /// <param name="einzelpreiseUndMengen">Einzelpreise und Mengen, falls die Abrechnung über mehrere Artikel eines Leistungstyps erfolgt.</param>
        /// <param name="auftragscode">Rechnungsauftrag</param>
        /// <param name="vzr">Abrechnungszehnraum</param>
        /// <param name="status">Vorgangsstatus (kann, falls der Auftrag abgerechnet ist, auf den Ausgabestatus F gesetzt werden)</param>
        /// <param name="gesprPartner">Gesprächspartner/Empfänger der Nachricht/ändere Bemerkung</param>
        /// <param name="text">Text der Erfassung</param>
        /// <param name="gegenstandswert">Gegenstandswert</param>
        /// <param name="zehntel">Anzahl der Zehntelgebühren</param>
        /// <param name="einzelbetrag">zu erfassender Betrag</param>
        /// <param name="kategorieId">Zugehörige Kategorie-Id</param>
        /// <param name="throwIfSbNotInAuftrag">Löst eine Exception aus, wenn der angegebene Sachbearbeiter nicht 
        /// in dem gewählten Mandantenauftrag enthalten ist</param>
        /// <param name="auftragResetted">gibt an, ob der Auftragsstatus beim Erstellen der Erfassung neu gesetzt werden musste</param>
        /// <param name="laufwerk">Das Startlaufwerk des Winmenüs</param>
        /// <param name="checkPermissions">Soll die Kanzleiberechtigung geprüft werden. (Erstellen von Vorgängen für fremde Sachbearbeiter)</param>
        [CLSCompliant(false)]
        public static T CreateVorgang<T>(VallaliaDbConnection vorg, Adresse adresse, Sachbearbeiter sachbearbeiter, Leistungstyp lea, DateTime datum, TimeSpan zeit, decimal menge,
            IEnumerable<IArtikelPreisMenge> einzelpreiseUndMengen, string auftragscode, MonatJahr vzr, ref VorgangStatus status,
            string gesprPartner, string text, decimal gegenstandswert,
            Zehntel zehntel, decimal einzelbetrag, int kategorieId, bool throwIfSbNotInAuftrag, bool checkLeaAuftragConstraint, out bool auftragResetted, string laufwerk = null, bool checkPermissions = false)
            where T : LeaErfassungBase, new()
        {
            #region Eingabeparameter prüfen
            // Each reference argument is required; the Leistungstyp is read throughout the checks
            // and the insert.
            if (vorg == null)
                throw new ArgumentNullException("vorg");
            if (adresse == null)
                throw new ArgumentNullException("adresse");
            if (sachbearbeiter == null)
                throw new ArgumentNullException("sachbearbeiter");
            if (lea == null)
                throw new ArgumentNullException("lea");

            // This repeats the checks of the numeric front end because this core can also be
            // called directly.
            if (zeit.Ticks < 0)
                throw new VorgangArgumentException("Negative Zeit ist nicht erlaubt.");
            if (!string.IsNullOrEmpty(auftragscode))
                ArgChecker.CheckLength(auftragscode, 12, "auftragscode");
            if (!string.IsNullOrEmpty(gesprPartner))
                ArgChecker.CheckLength(gesprPartner, 50, "gesprPartner");
            // Only named VorgangStatus values pass, because the value is later cast to a char and
            // stored as the status column.
            if (!Enum.IsDefined(typeof(VorgangStatus), status))
                throw new VorgangArgumentException(string.Format("Vorgangstatus {0} ungültig.", status));

            // With permission checks on, creating an entry for another Sachbearbeiter needs
            // CreateFremdVorgang, and creating one for yourself needs CreateVorgang. Both are
            // checked for the area of this connection. These checks run before the try block, so
            // their exceptions reach the caller unwrapped.
            if (checkPermissions)
            {
                // The drive is needed only for authentication, so it is validated only in this
                // branch.
                ArgChecker.CheckLaufwerk(laufwerk, false);
                // No logged-in account is treated as access denied.
                IAccount account = AuthContext.GetAuthenticatedUser(laufwerk, false);
                if (account == null)
                    throw new AccessDeniedException("Kein Benutzer angemeldet.");

                // The comparison is between the target Sachbearbeiter and the logged-in account's
                // SB number.
                if (sachbearbeiter.Nummer != account.SBNummer)
                    AuthContext.CheckPermission(laufwerk, KanzleiPrivilege.CreateFremdVorgang, (int)vorg.MandantVorgangsNummer, 0, true);
                else AuthContext.CheckPermission(laufwerk, KanzleiPrivilege.CreateVorgang, (int)vorg.MandantVorgangsNummer, 0, true);
            }
            #endregion

            try
            {
                // The article of the Leistungstyp decides how quantities and amounts are stored
                // further down.
                Stamm.Kanzlei.ArtikelBase artikel = lea.Artikel;
                // This flag is true when the service type's article is a multi-quantity article;
                // then the single quantity is not stored.
                bool isMultiMengenArtikel = artikel is MultiMengenArtikel;
                // An invalid article reference stops creation before any validation that depends
                // on the article type.
                if (artikel is InvalidArtikel)
                    throw new InvalidStammdatenException(string.Format("Die Nummer {2} des im Leistungstyp {0} {1} hinterlegten Artikels ist ungültig.", lea.Id, lea.Bezeichnung, lea.ArtikelNr));

                #region leaAssessment
                // A Leistungstyp that requires time rejects a zero TimeSpan.
                if (lea.ZeitErforderlich && zeit == TimeSpan.Zero)
                    throw new VorgangArgumentException("Zeit muss für diesen Leistungstyp angegeben werden.");
                // For a multi-quantity article only the list has to be present, and an empty list
                // passes. For other articles a quantity of zero is rejected, while a negative
                // quantity passes.
                if (lea.MengeErforderlich)
                {
                    if (isMultiMengenArtikel) // Liste mit Einzelpreisen und Mengen
                    {
                        if (einzelpreiseUndMengen == null)
                            throw new VorgangArgumentException(
                                "Für diesen Leistungstyp müssen mehrere Einzelpreise und Mengen eingegeben werden.");
                    }
                    else if (menge == decimal.Zero)
                        throw new VorgangArgumentException("Für diesen Leistungstyp muss die Menge angegeben werden.");
                }
                // Multi-quantity articles are priced from their quantity list, so the
                // single-amount requirement does not apply to them.
                if (lea.BetragErforderlich && einzelbetrag == decimal.Zero
                    && !isMultiMengenArtikel)
                    throw new VorgangArgumentException("Für diesen Leistungstyp muss ein Einzelbetrag angegeben werden.");
                // A fixed standard order conflicts only when both codes are given and differ
                // case-insensitively. An empty code is filled in just below instead.
                if (lea.StandardAuftragFest && !string.IsNullOrEmpty(lea.StandardAuftragCode)
                    && !string.IsNullOrEmpty(auftragscode)
                    && !string.Equals(lea.StandardAuftragCode, auftragscode, StringComparison.OrdinalIgnoreCase))
                    throw new VorgangArgumentException(
                        string.Format(
                        "Der Leistungstyp definiert den festen Auftragscode {0}, es soll aber eine Erfassung mit dem Auftragscode {1} erstellt werden.",
                        lea.StandardAuftragCode, auftragscode));

                // This runs after the conflict check, so an empty code takes the Leistungstyp's
                // default order code.
                if (string.IsNullOrEmpty(auftragscode) && !string.IsNullOrEmpty(lea.StandardAuftragCode))
                    auftragscode = lea.StandardAuftragCode;

                #endregion

                #region Mandantenauftrag ermittlen falls aktiviert
                // A client order is looked up only when both an order code and a period are
                // present. Otherwise the code is handled as a standard order or as empty.
                MandantenAuftrag auftrag = null;
                if (!string.IsNullOrEmpty(auftragscode) && !vzr.IsEmpty)
                {
                    auftrag = AuftragManager.LoadMandantenAuftrag<MandantenAuftrag>(vorg, adresse.Adresscode, auftragscode, vzr);
                }
                #endregion

                #region Mandantenauftrag/Standardauftrag ermitteln(ggf. von Erstellungsstatus Fertig) 
                // Example: the order is billed and its VorgStatusAbgerechnet is Fertig. Then
                // status becomes Fertig and the trigger is true, so after the insert the order is
                // set back to Fertig and auftragResetted reports true.
                bool triggerAuftragAbgerechnetToFertig = false;
                if (auftrag != null)
                {
                    // prüfen, ob der Auftrag abgerechnet ist
                    if (auftrag.DefinedStatus == VorgangStatus.Abgerechnet)
                    {
                        // The caller's status is overwritten here. Because status is passed by
                        // ref, the caller sees the replaced value.
                        status = auftrag.VorgStatusAbgerechnet;
                        // When the billed order keeps new entries as Abgerechnet, the order itself
                        // is left unchanged.
                        triggerAuftragAbgerechnetToFertig = status != VorgangStatus.Abgerechnet;
                    }

                    // evt. eingebengte Auftragsnummer auf den definierten Wert berictigen
                    // (in der Abrechnung wird danach gesucht)
                    auftragscode = auftrag.Auftragscode;
                }
                else if (string.IsNullOrEmpty(auftragscode))
                {
                    // A null code becomes an empty string, so the insert never writes NULL into
                    // Auftrag.
                    auftragscode = string.Empty;
                }
                else
                {
                    // Without a client order, a non-empty code must name an existing standard
                    // order. The stored spelling of its code replaces the input.
                    Standardauftrag stdauftrag = AuftragManager.LoadStandardAuftrag(vorg, auftragscode);
                    if (stdauftrag == null)
                        throw new VorgangArgumentException(string.Format("Standardauftrag {0} nicht gefunden.", auftragscode));
                    auftragscode = stdauftrag.Code;
                }
                // VorgangStatus values are character codes, so the cast yields the letter that is
                // stored in the Status column.
                char statusChar = (char)status;

                #endregion

                #region Prüfen, ob Auftrag und VZR angegeben sind, falls für den Leistungstyp erforderlich
                // All these constraints are skipped when checkLeaAuftragConstraint is false. The
                // order code and period may then be missing even when the Leistungstyp asks for
                // them.
                if (lea.MandAuftragErforderlich)
                {
                    if (checkLeaAuftragConstraint)
                    {
                        // These checks run in order: code, then period, then existence of the
                        // order, then SB membership. The first one that fails decides the
                        // exception.
                        if (string.IsNullOrEmpty(auftragscode))
                            throw new VorgangArgumentException("Dieser Leistungstyp erfordert einen Mandantenauftrag, es wurde aber kein Auftragscode angegeben.");
                        if (vzr.IsEmpty)
                            throw new VorgangArgumentException("Dieser Leistungstyp erfordert einen Mandantenauftrag, es wurde aber kein Veranlagungszeitraum angegeben.");
                        // A code and a period were given, but no client order matched them for
                        // this address.
                        if (auftrag == null)
                            throw new MandantenAuftragNotFoundException(adresse.Adresscode, auftragscode, vzr);
                        // MandantenAuftrag.IsSachbearbeiterZugeordnet prüft den Sachbearbeiter-Code auf 0 (= nicht zugeordnet). Da dieser ID-Wert immer
                        // größer 0 ist, kann man die Funktion für diese Prüfung nutzen.
                        if (throwIfSbNotInAuftrag && !auftrag.IsSachbearbeiterZugeordnet(sachbearbeiter.Nummer))
                            throw new SbNotInAuftragException(sachbearbeiter.Nummer, auftrag);
                    }
                }
                else if(checkLeaAuftragConstraint)
                {
                    // Without a client-order requirement, the Leistungstyp can still demand some
                    // order code and, separately, a period.
                    if (lea.AuftragErforderlich && string.IsNullOrEmpty(auftragscode))
                        throw new VorgangArgumentException("Dieser Leistungstyp erfordert einen Standardauftrag.");
                    if (lea.ZeitraumErforderlich && vzr.IsEmpty)
                        throw new VorgangArgumentException("Dieser Leistungstyp erfordert einen Veranlagungszeitraum.");
                }
                #endregion

                #region Ermitteln, ob Time-Spalte DateTime- oder Number-Typ ist
                // The Zeit column exists either as a date type or as a number, and the insert
                // below must send the matching form.
                bool isZeitDateTime;
                // EnsureTables is called before the first query against Vorgänge in this method.
                EnsureTables(vorg);
                // The query matches ID 0, and only the column's field type is read, which is
                // available without reading a row.
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, "SELECT Zeit FROM Vorgänge WHERE ID = 0"))
                    isZeitDateTime = reader.GetFieldType(0) == typeof(DateTime);
                #endregion


                // The out value stays false unless the whole transaction commits.
                auftragResetted = false;
                // The row insert, long text, quantity rows, VorgInfo cleanup and any order status
                // change all share this transaction.
                using (VallaliaDbTransaction t = vorg.StartTransaction())
                {
                    #region Vorgang anlegen und Leistungsdaten erstellen
                    int neueId;

                    // 41 columns. Parameters are bound by position, so the values added to args
                    // below must follow exactly this column order.
                    string query = "INSERT INTO Vorgänge " +
                        "(ID, Adresscode, LeistungsNr, Auftrag, VZR, SachbearbNr, Status, BeginDatum, EndeDatum, GesprPartner, " +
                        "Zeit, Menge, BetragErfassung, GesamtBetrag, Wertbetrag, Satz, " +
                        "RechnungsNr, Firma, RechnungsDatum, RechnungsPosition, RgErloesAnteil, Kostenstelle, Kostentraeger, Kanzleigruppe, " +
                        "ArtikelNr, KurzInfo, Kategorie, Einzelbetrag, ForRgNr, ForRgFa, ForRgStatus, AnzahlAnlagen, LetzteAenderung, LetzteAenderungSB, ExpDate, ImpDate, OrigBerNr, OrigID, Statistik, EndgStat, GeaendertSeitExport) " +
                        "VALUES (@ID, @Adresscode, @LeistungsNr, @Auftrag, @VZR, @SachbearbNr, @Status, @BeginDatum, @EndeDatum, @GesprPartner, " +
                        "@Zeit, @Menge, @BetragErfassung, @GesamtBetrag, @Wertbetrag, @Satz, " +
                        "@RechnungsNr, @Firma, @RechnungsDatum, @RechnungsPosition, @RgErloesAnteil, @Kostenstelle, @Kostentraeger, @Kanzleigruppe, " +
                        "@ArtikelNr, @KurzInfo, @Kategorie, @Einzelbetrag, @ForRgNr, @ForRgFa, @ForRgStatus, @AnzahlAnlagen, @LetzteAenderung, @LetzteAenderungSB, @ExpDate, @ImpDate, @OrigBerNr, @OrigID, @Statistik, @EndgStat, @GeaendertSeitExport)";

                    // The args list is filled in column order over several steps; its first
                    // element is the ID, which the retry loop replaces in place.
                    ArrayList args = new ArrayList();
                    // The first candidate ID. On a key conflict the retry loop fetches another
                    // one.
                    neueId = (int)VallaliaDbUtils.GetNewID(vorg, "Vorgänge");
                    args.Add(neueId);

                    #region Vorgänge
                    // The returned object mirrors the inserted values, so callers need not reload
                    // the row.
                    T vgang = new T();
                    vgang.Id = neueId; // wird bei einem Constraint-Exception unten im catch-Block überschrieben
                    vgang.Adresscode = adresse.Adresscode;
                    // A Leistungstyp without an article stores an empty article number, not NULL.
                    vgang.ArtikelNr = lea.ArtikelNr ?? string.Empty;
                    // The internal SB hourly rate applies only to time × internal rate pricing;
                    // otherwise the rate and thus the effort stay zero.
                    vgang.SbSatz = (lea.AufwandBerechnung == LeistungAufwandMethoden.ZeitXSbSatzIntern ? sachbearbeiter.StdSatzIntern : decimal.Zero);
                    vgang.Leistungsnummer = lea.Id;
                    vgang.Auftragscode = auftragscode;
                    vgang.VZR = vzr;
                    vgang.SbNummer = (int)sachbearbeiter.Nummer;
                    // Stored as the one-character status string, identical to the column value.
                    vgang.Status = statusChar.ToString();
                    vgang.BeginnDatum = datum;
                    // EndeDatum is the creation moment, independent of the given service date.
                    vgang.EndeDatum = DateTime.Now;
                    vgang.Gespraechspartner = gesprPartner;
                    vgang.Zeit = zeit;
                    // Provisional value; for single-quantity articles it is replaced by the
                    // rounded quantity below.
                    vgang.Menge = isMultiMengenArtikel ? decimal.Zero : menge;

                    // These values fill columns Adresscode through GesprPartner. VZR is written in
                    // its float form.
                    args.AddRange(new object[] { vgang.Adresscode,
                                                 vgang.Leistungsnummer,
                                                 vgang.Auftragscode,
                                                 vzr.ToFloat,
                                                 sachbearbeiter.Nummer,
                                                 statusChar.ToString(),
                                                 datum,
                                                 vgang.EndeDatum,
                                                 gesprPartner });

                    // The duration is stored as a point in time offset from NullDate; readers
                    // subtract NullDate to get the TimeSpan back. For a numeric column the same
                    // point is sent as an OLE Automation date.
                    DateTime zeitWert = (NullDate.Value + zeit);
                    if (isZeitDateTime)
                        args.Add(zeitWert);
                    else args.Add(zeitWert.ToOADate());

                    // Multi-quantity articles keep their quantities in VorgMengen, so the row's
                    // Menge is 0.
                    if (isMultiMengenArtikel)
                        args.Add(0d);
                    else
                    {
                        // Rounding uses the Leistungstyp's number of decimals, away from zero.
                        // With 2 decimals, 2.345 becomes 2.35 and -2.345 becomes -2.35.
                        vgang.Menge = Math.Round(menge, lea.MengeNkSt, MidpointRounding.AwayFromZero);
                        // The column receives a double, while the returned object keeps the
                        // decimal.
                        args.Add((double)vgang.Menge);
                    }
                    // Effort = rate × hours, rounded to cents away from zero. Example: 75 × 1 h 20
                    // min (1.3333… h) = 99.9975, which becomes 100.00. With no rate it is 0.
                    vgang.Aufwand = Math.Round(vgang.SbSatz * (decimal)zeit.TotalHours, 2, MidpointRounding.AwayFromZero);
                    vgang.Gegenstandswert = gegenstandswert;
                    vgang.Zehntel = zehntel;
                    // Fills BetragErfassung, GesamtBetrag, Wertbetrag, Satz and the four invoice
                    // columns. A new entry starts unbilled, with zero invoice number, company and
                    // position and no invoice date.
                    args.AddRange(new object[] { vgang.SbSatz,
                                                 vgang.Aufwand,
                                                 gegenstandswert,
                                                 zehntel.ToString(),
                                                 0, // RechnungsNr
                                                 0, // Firma
                                                 null, // RechnungsDatum
                                                 0}); // Rechnungsposition
                    #endregion

                    #region Leistungen
                    // The address's Kanzlei group wins; only when it is 0 does the SB's department
                    // take its place.
                    uint kanzleiGruppe = adresse.Kanzleigruppe;
                    if (kanzleiGruppe == 0) kanzleiGruppe = sachbearbeiter.Abteilung;
                    // The short info holds at most 100 characters: longer text is cut to 97
                    // characters plus "...". SaveLongText stores the full text only when it
                    // exceeds 100 characters, so both use the same threshold.
                    string kurzInfo;
                    if (!string.IsNullOrEmpty(text))
                        kurzInfo = (text.Length > 100 ? text.Substring(0, 97) + "..." : text);
                    else kurzInfo = string.Empty;

                    vgang.Kanzleigruppe = kanzleiGruppe;
                    // The object keeps the full text even though the row only holds the short
                    // info.
                    vgang.Text = text;
                    vgang.Kostenstelle = sachbearbeiter.Kostenstelle;
                    vgang.Kostentraeger = sachbearbeiter.Kostentraeger;
                    vgang.KategorieId = kategorieId;
                    // Fills RgErloesAnteil through Kategorie. Cost centre and cost unit are sent
                    // as doubles.
                    args.AddRange(new object[] { decimal.Zero, // RgErloesAnteil
                                                 (double)sachbearbeiter.Kostenstelle, // Kostenstelle
                                                 (double)sachbearbeiter.Kostentraeger, // KostenTraeger
                                                 (int)kanzleiGruppe,
                                                 vgang.ArtikelNr,
                                                 kurzInfo,
                                                 kategorieId});

                    // A single amount is stored only when the Leistungstyp accepts amount input
                    // and the article is not multi-quantity. Otherwise the column gets 0 and the
                    // object's Einzelbetrag keeps its default.
                    if (lea.BetragEingabe && !isMultiMengenArtikel)
                    {
                        args.Add(einzelbetrag);
                        vgang.Einzelbetrag = einzelbetrag;
                    }
                    else args.Add(decimal.Zero);
                    #endregion

                    // The remaining columns start empty. NullDate serves as the "no date" value
                    // for the change and export dates, which DeleteVorgang later compares against
                    // to recognise exported entries.
                    args.AddRange(new object[] { null, // ForRgNr
                                                 null, // ForRgFa
                                                 null, // ForRgStatus
                                                 0, // Anlagen
                                                 NullDate.Value,
                                                 0, // AenderungSB
                                                 NullDate.Value, // ExpDat
                                                 NullDate.Value, // ImpDat
                                                 0, // OrigBerNr
                                                 0, // OrigID
                                                 false, // Statistik
                                                 false, // EndgStat
                                                 false}); // GeaendertSeitExport

                    // At most 30 retries, so 31 insert attempts in all, before a key conflict is
                    // passed on.
                    int duplicateIdTryCounter = 0;
                    while (true)
                    {
                        try
                        {
                            // A successful insert leaves the loop; every other exit is through a
                            // rethrow.
                            VallaliaDataConnector.ExecuteNonQuery(vorg, query, args.ToArray());
                            break;
                        }
                        catch (DbException eDb)
                        {
                            // Set new Id in case of Constraint-Exception
                            if (VallaliaDbUtils.IsConstraintException(eDb) && duplicateIdTryCounter < 30)
                            {
                                // A random pause of under 500 ms spreads out concurrent creators
                                // that drew the same ID.
                                Thread.Sleep(new Random().Next(500));
                                duplicateIdTryCounter++;
                                // The new ID must reach the parameter list and the returned object
                                // before the next attempt.
                                neueId = (int)VallaliaDbUtils.GetNewID(vorg, "Vorgänge");
                                args[0] = neueId;
                                vgang.Id = neueId;
                            }
                            else
                            {
                                // Any database error that is not a constraint violation, or a
                                // violation after the last retry, ends the creation.
                                throw;
                            }
                        }
                    }
                    #endregion

                    // Texteintrag spechern
                    SaveLongText(vorg, neueId, sachbearbeiter.Nummer, text);

                    // Einzelpreise und Mengen abspeichern falls vorhanden und dies vom Leistungstyp gewünscht ist
                    SaveVorgMengen(vorg, neueId, artikel as MultiMengenArtikel, einzelpreiseUndMengen);

                    // evt. vorhandene Vorgangsinfo löschen
                    DeleteVorgangInfo(vorg, neueId);

                    // Falls der Auftrag abgerechnet war: Status des Mandantenauftrags auf erstellt/fertig ändern
                    if (triggerAuftragAbgerechnetToFertig)
                        AuftragManager.ChangeAuftragStatus(vorg, auftrag, VorgangStatus.Fertig);

                    // The transaction object may be null, and only a real transaction is
                    // committed.
                    if (t != null) t.Commit();
                    // The flag is set only after the commit, so it never reports an order reset
                    // that was rolled back.
                    auftragResetted = triggerAuftragAbgerechnetToFertig;

                    // The object carries the final ID, including one that was replaced during
                    // retries.
                    return vgang;
                }

            }
            #region catches
            catch (ArgumentException)
            {
                // Validation errors raised inside the try pass through unchanged.
                throw;
            }
            catch (MandantenAuftragNotFoundException)
            {
                throw;
            }
            catch (SbNotInAuftragException)
            {
                throw;
            }
            catch (VallaliaDbException)
            {
                // Database exceptions of the data layer's own type are not wrapped.
                throw;
            }
            catch (TransactionAbortedException ex)
            {
                // An aborted System.Transactions scope is reported as a time-out, with the
                // original as inner exception.
                throw new ApplicationException(
                    "Das Zeitlimit zum Erstellen der Lea-Erfassung wurde überschritten.", ex);
            }
            catch (AccessDeniedException)
            {
                // Access errors keep their type so callers can react to missing rights.
                throw;
            }
            catch (Exception ex)
            {
                // unerwarteten Fehler durchreichen (Sicherheitsnetz)
                throw new ApplicationException("LEA-Erfassung konnte nicht erstellt werden.", ex);
            }
            #endregion
        }
        #endregion
        #region CreateVorgangInfo
        /// <summary>
        /// Stores the extra travel data for a Vorgang, replacing any existing VorgInfo row, and
        /// returns the matching object with Changed set to false. The ride and overnight
        /// references, and the list of passenger entries, are written through their IDs taken from
        /// the VorgangInfo object.
        /// </summary>
        public static VorgangInfo CreateVorgangInfo(VallaliaDbConnection vorg, int vorgangId, bool offshore,
                string zusatztaetigkeit, LeaErfassungBase vorgangFahrt, LeaErfassungBase vorgangUebernachtung,
                IEnumerable<LeaErfassungBase> vorgaengeMitfahrer)
        {
            if (vorg == null)
                throw new ArgumentNullException("vorg");
            // Vorgang IDs start at 1; zero or a negative number counts as "not given".
            if (vorgangId <= 0)
                throw new ArgumentException("Keine Vorgangsnummer übergeben.", "vorgangId");

            // The object is built first because the insert reads the derived ID properties from
            // it.
            VorgangInfo vorgangInfo = new VorgangInfo
            {
                VorgangId = vorgangId,
                Offshore = offshore,
                Zusatztaetigkeit = zusatztaetigkeit,
                VorgangFahrt = vorgangFahrt,
                VorgangUebernachtung = vorgangUebernachtung,
                VorgaengeMitfahrer = vorgaengeMitfahrer,
                Changed = false
            };

            // Delete and insert share one transaction, so a failed insert does not leave the
            // Vorgang without its previous info.
            using (var t = vorg.StartTransaction())
            {
                // Removing first means the INSERT cannot collide with an older row for the same
                // Vorgang.
                DeleteVorgangInfo(vorg, vorgangId);

                // Passenger IDs are packed into a byte array, the form that LoadVorgangInfo
                // unpacks with GetIntArrayFromBlob.
                VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO VorgInfo (VorgangID, Offshore, Zusatztaetigkeit, FahrtID, " +
                    "UebernachtungID, MitfahrerIDs) VALUES (@VorgangID, @Offshore, @Zusatztaetigkeit, " +
                    "@FahrtID, @UebernachtungID, @MitfahrerIDs)",
                    vorgangInfo.VorgangId, (vorgangInfo.Offshore ? 1 : 0), vorgangInfo.Zusatztaetigkeit,
                    vorgangInfo.VorgangFahrtId, vorgangInfo.VorgangUebernachtungId,
                    VallaliaSQLValues.IntsToByteArray(vorgangInfo.VorgangMitfahrerIds));

                // The commit happens only when a transaction object was returned.
                if (t != null)
                    t.Commit();
            }

            return vorgangInfo;
        }
        #endregion

        #region DeleteVorgang
        /// <summary>
        /// Löscht einen Vorgang anhand der Vorgang-Id
        /// </summary>
        /// <param name="wmDrive">Das Startlaufwerk des Winmenüs</param>
        /// <param name="bereichNr">Bereichsnummer der Kanzlei</param>
        /// <param name="vorgangId">Id des Vorgangs</param>
        /// <param name="throwIfAnlagenFound">gibt an, ob eine Exception geworfen werden soll, wenn Vorgangsanlagen gefunden werden</param>
        /// <exception cref="VorgangDeleteException">Wird bei Verwendung in externen Postbucheinträgen geworfen</exception>
        [Obsolete("WARNUNG: NotImplementedException, wenn Anhänge auf einem Archivserver vorhanden. Muss noch implementiert werden.")]
        [ReadWriteDbAccess]
        [CLSCompliant(false)]
        public static void DeleteVorgang(string wmDrive, uint bereichNr, int vorgangId, bool throwIfAnlagenFound)
        {
            // Deleting spans two databases: the area's Vorg database and the Postbuch database.
            // Every refusal check runs before either transaction starts.
            using (VallaliaDbConnection vorg = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Vorg, bereichNr))
            using (VallaliaDbConnection dms = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Postbuch, false))
            {
                #region Prüfen, ob der Vorgang exportiert ist und wenn ja, ist er auch der letzte in der Kanzlei?
                // An exported entry that still holds the highest ID may not be deleted. The
                // message asks the user to wait until newer entries exist.
                string qs = "SELECT ExpDate FROM Vorgänge WHERE ID = @ID";
                // Both conditions must hold: the export date lies after NullDate, and the ID
                // equals MAX(ID).
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, qs, vorgangId))
                    if (reader.Read() && VallaliaSQLValues.GetDateTime(reader, 0) > NullDate.Value &&
                        VallaliaDataConnector.ExecuteScalarInt(vorg, "SELECT MAX(ID) FROM Vorgänge") == vorgangId)
                        throw new VorgangDeleteException(string.Format(
                            "Der Vorgang Nummer {0} wurde exportiert und ist der letzte Vorgang (hat die " +
                            "höchste Nummer). Er kann erst gelöscht werden, wenn weitere Vorgänge angelegt worden sind.",
                            vorgangId));
                #endregion

                #region Prüfen, ob der Vorgang in Postbucheinträgen verwendet wird
                // Only active external Postbuch entries (Pb = 0, no cancellation date or one equal
                // to NullDate) in this area block the deletion.
                qs = "SELECT ID FROM Postbuch WHERE Pb = 0 AND (StornoDatum = @NullDate OR StornoDatum IS NULL) " +
                    "AND BereichNr = @BerNr AND VorgangID = @VorgID";
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(dms, qs, NullDate.Value, bereichNr, vorgangId))
                    if (reader.HasRows)
                    {
                        // Collects the IDs as "12, 15, ". Appending to null yields the first item,
                        // and the trailing ", " is cut off for the message, which gives "12, 15".
                        string pbids = null;
                        while (reader.Read())
                        {
                            pbids += string.Format("{0}, ", VallaliaSQLValues.GetInt(reader, 0));
                        }
                        throw new VorgangDeleteException(string.Format(
                            "Vorgang Nummer {0} ist mit folgenden externen Postbucheinträgen verknüpft: {1}." +
                            "{2}Bitte zuerst diese Postbucheinträge stornieren.",
                            vorgangId, pbids.Substring(0, pbids.Length - 2), Environment.NewLine));
                    }
                #endregion

                #region Prüfen, ob der Vorgang Anlagen hat, die nur intern sichtbar sind
                // Only visible attachments (Typ 1) count here. The long-text entry (Typ 0) never
                // blocks deletion.
                if (throwIfAnlagenFound)
                {
                    qs = "SELECT COUNT(*) FROM VorgangAnlage WHERE VorgangID = @VorgId AND Typ = 1";
                    using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, qs, vorgangId))
                        if (reader.Read())
                        {
                            int anlCount = VallaliaSQLValues.GetInt(reader, 0);
                            if (anlCount > 0)
                                throw new VorgangDeleteException(string.Format(
                                    "Vorgang Nummer {0} hat {1} Anlage(n).", vorgangId, anlCount));
                        }
                }
                #endregion

                #region Archivanhänge löschen
                qs = "SELECT ID, ServTableNr, FSize FROM VorgangAnlage WHERE VorgangID = @VorgId AND ServTableNr > 0";
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, qs, vorgangId))
                    if (reader.HasRows)
                    {
                        throw new NotImplementedException("Anhänge auf einem Archivserver können momentan nicht gelöscht werden.");
                    }
                #endregion

                // One transaction per database. The Vorg transaction commits first, then the
                // Postbuch one.
                using (VallaliaDbTransaction vt = vorg.StartTransaction())
                using (VallaliaDbTransaction dt = dms.StartTransaction())
                {
                    #region Datensätze löschen (auch Leistungs-Daten)
                    // Removes the row and everything keyed to it: check steps, quantity rows, all
                    // VorgangAnlage rows (long text and attachments) and the VorgInfo row.
                    int affected =
                    VallaliaDataConnector.ExecuteNonQuery(vorg, "DELETE FROM Vorgänge WHERE ID = @ID", vorgangId) +
                    VallaliaDataConnector.ExecuteNonQuery(vorg, "DELETE FROM VorgCheckStep WHERE VorgID = @ID", vorgangId) +
                    VallaliaDataConnector.ExecuteNonQuery(vorg, "DELETE FROM VorgMengen WHERE VorgID = @ID", vorgangId) +
                    VallaliaDataConnector.ExecuteNonQuery(vorg, "DELETE FROM VorgangAnlage WHERE VorgangID = @ID", vorgangId) +
                    // Vorgangsinfos löschen
                    VallaliaDataConnector.ExecuteNonQuery(vorg, "DELETE FROM VorgInfo WHERE VorgangID = @ID", vorgangId);
                    #endregion

                    #region Verknüpfungen mit Scans in DMS löschen
                    // The two server types need different syntax for an UPDATE that joins
                    // Postbuch.
                    if (dms.ServerType == ServerTypes.MSSQL)
                    {
                        // This clears the Vorgang attachment link on scans whose Postbuch entry
                        // belongs to this Vorgang.
                        qs = "UPDATE ONLY Anlagen SET VorgAttID = 0 FROM Postbuch WHERE Anlagen.Pb = Postbuch.Pb " +
                            "AND Anlagen.BelegID = Postbuch.ID AND Postbuch.BereichNr = @BerNr " +
                            "AND Postbuch.VorgangID = @VorgID";
                    }
                    else
                    {
                        qs = "UPDATE Anlagen INNER JOIN Postbuch " +
                            "ON Anlagen.Pb = Postbuch.Pb AND Anlagen.BelegID = Postbuch.ID " +
                            "SET Anlagen.VorgAttID = 0 WHERE Postbuch.BereichNr = @BerNr " +
                            "AND Postbuch.VorgangID = @VorgID";
                    }
                    // The scan update must run before Postbuch.VorgangID is reset to 0, because it
                    // finds the scans through that very column.
                    affected += VallaliaDataConnector.ExecuteNonQuery(dms, qs, bereichNr, vorgangId)
                        + VallaliaDataConnector.ExecuteNonQuery(dms, "UPDATE Postbuch SET VorgangID = 0 " +
                        "WHERE BereichNr = @BerNr AND VorgangID = @VorgId", bereichNr, vorgangId);
                    #endregion

                    #region Transaktion committen
                    // Each transaction object may be null, so each is committed only if present.
                    if (vt != null)
                        vt.Commit();
                    if (dt != null)
                        dt.Commit();
                    #endregion
                }
            }
        } 
        #endregion

        #region LoadLeaZeit
        /// <summary>
        /// Liest die angefallenen Zeiten aller vorhandenen Leistungsdatensätze zu einer Adresse im angegebenen Zeitraum aus.
        /// </summary>
        /// <param name="laufwerk">Das Startlaufwerk des Winmenüs</param>
        /// <param name="bereichNr">Bereichsnummer der Kanzlei</param>
        /// <param name="adresscode">Adresscode, der gesucht werden soll</param>
        /// <param name="zeitraumBeginn">Datum/Zeit der ersten anzufangenden Leistung im Zeitraum</param> 
        /// <param name="zeitraumEnde">Datum/Zeit der letzten noch anzufangenden Leistung im Zeitraum</param> 
        /// <param name="leaTypen">Eine Liste der Leistungstypen, zudenen Leistungsdatensätze gesucht werden sollen. Wird null übergeben, werden für alle Typen Leistungsdatensätze berücksichtigt.</param>
        /// <returns>Die Summe der Zeiten der gefundenen Leistungsdatensätze</returns>
        public static TimeSpan LoadLeaZeit(string laufwerk, int bereichNr, string adresscode, DateTime zeitraumBeginn, DateTime zeitraumEnde, IEnumerable<int> leaTypen)
        {
            // Without an address code there is nothing to sum, and no connection is opened.
            if (string.IsNullOrEmpty(adresscode))
                return TimeSpan.Zero;

            // The connection is opened with the same flag value as the other read paths in this
            // class.
            using (var vorg = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Vorg, (uint)bereichNr, true))
            {
                // Rows match when their VZR lies between the begin and end month, or when their
                // VZR equals the begin year on its own.
                string query = "SELECT SUM(Zeit) FROM Vorgänge WHERE Adresscode = ? AND ((VZR >= ? AND VZR <= ?) OR (VZR = ?))";
                // An empty type list behaves like null and adds no filter.
                if (leaTypen != null)
                {
                    ICollection<int> coll = leaTypen as ICollection<int>;
                    if (coll == null)
                        coll = new List<int>(leaTypen);
                    if (coll.Count > 0)
                        query += " AND LeistungsNr IN (" + VallaliaDbUtils.JoinCollection(leaTypen) + ")";
                }

                // Only month and year of both dates are used; days and times are dropped.
                MonatJahr bmj = MonatJahr.FromDateTime(zeitraumBeginn);
                MonatJahr emj = MonatJahr.FromDateTime(zeitraumEnde);
                object result = VallaliaDataConnector.ExecuteScalar(vorg, query, adresscode, bmj.ToFloat, emj.ToFloat,
                    bmj.Jahr);

                // SUM over no matching rows returns NULL, which maps to zero time.
                if (result == DBNull.Value)
                    return TimeSpan.Zero;

                // The sum is read as an OLE Automation date and turned back into a duration by
                // subtracting NullDate, the same base CreateVorgang adds.
                return (DateTime.FromOADate((double)result) - NullDate.Value);
            }
        }
        #endregion

        #region Change Vorgang
        #region Überladungen ohne Nutzer-Login
        /// <summary>
        /// Opens its own Vorg connection for the text change and passes the drive on for the
        /// permission check.
        /// </summary>
        [ReadWriteDbAccess]
        [CLSCompliant(false)]
        public static void ChangeVorgangText(string appDrv, uint bereichNr, int vorgangId, string newText)
        {
            using (VallaliaDbConnection vorg = new VallaliaDbConnection(appDrv, VallaliaDbTypEnum.Vorg, bereichNr))
            {
                ChangeVorgangText(appDrv, vorg, vorgangId, newText);
            }
        }

        [Obsolete("Überladung void ChangeVorgangText(string laufwerk, VallaliaDbConnection vorg, int vorgangId, string newText) verwenden.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void ChangeVorgangText(VallaliaDbConnection vorg, int vorgangId, string newText)
        {
            // Obsolete forwarder that uses the central drive.
            ChangeVorgangText(Winmenue.ZentralesLaufwerk, vorg, vorgangId, newText);
        }
        #endregion

        /// <summary>
        /// Replaces the text of a Vorgang: the short info in the row, plus the long-text attachment
        /// when the text is longer than 100 characters. It also stamps the change date, the
        /// changing SB and the export-change flag. The status is not checked, so billed entries can
        /// still get a new text.
        /// </summary>
        public static void ChangeVorgangText(string laufwerk, VallaliaDbConnection vorg, int vorgangId, string newText)
        {
            if (string.IsNullOrEmpty("laufwerk"))
                throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
            if (vorg == null)
                throw new ArgumentNullException("vorg");

            // The permission check, the row update and the long-text handling all run in one
            // transaction.
            using (VallaliaDbTransaction t = vorg.StartTransaction())
            {
                // Hier der Nutzer-gebundene Code
                IAccount account;
                // CheckChangePermission returns false only when the row does not exist, and that
                // case is reported as an argument error.
                if (!CheckChangePermission(laufwerk, vorg, vorgangId, false, out account))
                    throw new ArgumentException(string.Format("Vorgang Nummer {0} nicht gefunden.", vorgangId));

                // Null is treated as clearing the text.
                if (newText == null)
                    newText = string.Empty;

                // Uses the same 100-character rule as CreateVorgang: 97 characters plus "...".
                string kurzInfo;
                if (newText.Length > 100)
                    kurzInfo = newText.Substring(0, 97) + "...";
                else kurzInfo = newText;

                // GeaendertSeitExport becomes true only when the entry already has an export date
                // after NullDate.
                string query = "UPDATE Vorgänge SET Kurzinfo = @Text, LetzteAenderung = @Datum, LetzteAenderungSB = @SB, GeaendertSeitExport = ExpDate > @NullDate " +
                    "WHERE ID = @ID";
                int aktiverSB = account.SBNummer;
                // The update must hit exactly one row; anything else is reported as a missing
                // Vorgang.
                if (VallaliaDataConnector.ExecuteNonQuery(vorg, query, kurzInfo, DateTime.Now, aktiverSB,
                    NullDate.Value, vorgangId) != 1)
                    throw new ArgumentException(string.Format("Vorgang Nummer {0} nicht gefunden.", vorgangId));

                // A long text first tries to update the existing Typ 0 attachment. Only when none
                // exists does SaveLongText insert one.
                if (newText.Length > 100)
                {
                    // Versuchen, die versteckte Vorgangsanlage zu aktualisieren...
                    query = "UPDATE VorgangAnlage SET Anlage = @Anlage, LetzteAenderung = @Datum, AenderungSB = @SB " +
                        "WHERE VorgangID = @VorgID AND Typ = 0";
                    byte[] longtext = Encoding.Unicode.GetBytes(newText);
                    if (VallaliaDataConnector.ExecuteNonQuery(vorg, query,
                        longtext, DateTime.Now, aktiverSB,
                        vorgangId) == 0)
                    {
                        // wenn die Anlage noch nicht existierte, legen wir eine neue an...
                        SaveLongText(vorg, vorgangId, (uint)aktiverSB, newText);
                    }
                }
                else
                {
                    // unnötigen langen Text aus der Anlage entfernen
                    VallaliaDataConnector.ExecuteNonQuery(vorg, "DELETE FROM VorgangAnlage WHERE VorgangID = @VorgId " +
                        "AND Typ = 0", vorgangId);
                }

                // The commit happens only when a transaction object was returned.
                if (t != null)
                    t.Commit();
            }
        }

        #region Überladung ohne Nutzer-Login
        /// <summary>
        /// Ändert den Gesprächspartnereintrag.
        /// </summary>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool ChangeVorgangGesprPartner(VallaliaDbConnection vorg, int vorgangId, string gespraechspartner)
        {
            // Obsolete forwarder that uses the central drive.
            return ChangeVorgangGesprPartner(Winmenue.ZentralesLaufwerk, vorg, vorgangId, gespraechspartner);
        }
        #endregion

        /// <summary>
        /// Ändert den Gesprächspartnereintrag.
        /// </summary>
        public static bool ChangeVorgangGesprPartner(string laufwerk, VallaliaDbConnection vorg, int vorgangId, string gespraechspartner)
        {
            // With the status check on, a billed entry (status "A") makes CheckChangePermission
            // throw InvalidOperationException. A missing row yields false.
            if (!CheckChangePermission(laufwerk, vorg, vorgangId, true))
                return false;

            // True only when exactly one row was updated. No change date or export flag is set
            // here.
            return (VallaliaDataConnector.ExecuteNonQuery(vorg,
                "UPDATE Vorgänge SET GesprPartner = @GesprPartner WHERE ID = @ID",
                gespraechspartner, vorgangId) == 1);
        }

        #region Überladung ohne Nutzer-Login
        /// <summary>
        /// Ändert die Kategorie.
        /// </summary>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool ChangeVorgangCategory(VallaliaDbConnection vorg, int vorgangId, int categoryId)
        {
            return ChangeVorgangCategory(Winmenue.ZentralesLaufwerk, vorg, vorgangId, categoryId);
        }
        #endregion

        /// <summary>
        /// Ändert die Kategorie.
        /// </summary>
        public static bool ChangeVorgangCategory(string laufwerk, VallaliaDbConnection vorg, int vorgangId, int categoryId)
        {
            // The status is not checked, so the category of billed entries can also be changed.
            if (!CheckChangePermission(laufwerk, vorg, vorgangId, false))
                return false;

            return (VallaliaDataConnector.ExecuteNonQuery(vorg,
                "UPDATE Vorgänge SET Kategorie = @Kategorie WHERE ID = @ID",
                categoryId, vorgangId) == 1);
        }

        #region Überladung ohne Nutzer-Login
        /// <summary>
        /// Setzt die Menge in der Vorgangsverwaltung-Lea.
        /// </summary>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool ChangeVorgangMenge(VallaliaDbConnection vorg, int vorgangId, decimal menge)
        {
            // Obsolete forwarder that uses the central drive.
            return ChangeVorgangMenge(Winmenue.ZentralesLaufwerk, vorg, vorgangId, menge);
        }
        #endregion

        // LEGACY: LEA Erfassung ändern Methode
        /// <summary>
        /// Setzt die Menge in der Vorgangsverwaltung-Lea.
        /// </summary>
        public static bool ChangeVorgangMenge(string laufwerk, VallaliaDbConnection vorg, int vorgangId, decimal menge)
        {
            // Billed entries are refused. The quantity is stored as given, without the rounding to
            // the Leistungstyp's decimals that CreateVorgang applies.
            if (!CheckChangePermission(laufwerk, vorg, vorgangId, true))
                return false;

            return (VallaliaDataConnector.ExecuteNonQuery(vorg,
                "UPDATE Vorgänge SET Menge = @Menge WHERE ID = @ID", menge,
                vorgangId) == 1);
        }

        #region Überladung ohne Nutzer-Login
        /// <summary>
        /// Setzt den Einzelbetrag in der Vorgangsverwaltung-Lea.
        /// </summary>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool ChangeVorgangEinzelbetrag(VallaliaDbConnection vorg, int vorgangId, decimal einzelbetrag)
        {
            // Obsolete forwarder that uses the central drive.
            return ChangeVorgangEinzelbetrag(Winmenue.ZentralesLaufwerk, vorg, vorgangId, einzelbetrag);
        }
        #endregion

        // LEGACY: LEA Erfassung ändern Methode
        /// <summary>
        /// Setzt den Einzelbetrag in der Vorgangsverwaltung.
        /// </summary>
        public static bool ChangeVorgangEinzelbetrag(string laufwerk, VallaliaDbConnection vorg, int vorgangId, decimal einzelbetrag)
        {
            // Billed entries are refused. Only the Einzelbetrag column is written; totals are not
            // recalculated.
            if (!CheckChangePermission(laufwerk, vorg, vorgangId, true))
                return false;

            return (VallaliaDataConnector.ExecuteNonQuery(vorg,
                "UPDATE Vorgänge SET Einzelbetrag = @Einzelbetrag WHERE ID = @ID", einzelbetrag,
                vorgangId) == 1);
        }

        #region Überladung ohne Nutzer-Login

        [Obsolete("Überladung ChangeVorgangZeit(string laufwerk, VallaliaDbConnection vorg, int vorgangId, TimeSpan zeit) verwenden.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool ChangeVorgangZeit(VallaliaDbConnection vorg, int vorgangId, TimeSpan zeit)
        {
            // Obsolete forwarder that uses the central drive.
            return ChangeVorgangZeit(Winmenue.ZentralesLaufwerk, vorg, vorgangId, zeit);
        }
        #endregion

        // LEGACY: LEA Erfassung ändern Methode
        /// <summary>
        /// Ändert die benötigte Zeit in der Vorgangsverwaltung.
        /// </summary>
        public static bool ChangeVorgangZeit(string laufwerk, VallaliaDbConnection vorg, int vorgangId, TimeSpan zeit)
        {
            decimal? aufwand;

            // Discards the recalculated effort and returns only whether the update succeeded.
            return ChangeVorgangZeit(laufwerk, vorg, vorgangId, zeit, out aufwand);
        }

        /// <summary>
        /// Ändert die benötigte Zeit in der Vorgangsverwaltung.
        /// </summary>
        public static bool ChangeVorgangZeit(string laufwerk, VallaliaDbConnection vorg, int vorgangId, TimeSpan zeit, out decimal? aufwand)
        {
            if (string.IsNullOrEmpty("laufwerk"))
                throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
            // A null connection is rejected before any permission or database work.
            if (vorg == null)
                throw new ArgumentNullException("vorg");
            // Zero time is allowed here regardless of whether the Leistungstyp requires time.
            if (zeit.Ticks < 0)
                throw new VorgangArgumentException("Negative Zeit ist nicht erlaubt.");

            // Stays null unless the effort is recalculated below, so callers can tell "unchanged"
            // from a new value.
            aufwand = null;
            IAccount account;
            #region Checks und AktSbNr ermitteln
            // Billed entries throw; a missing row returns false.
            if (!CheckChangePermission(laufwerk, vorg, vorgangId, true, out account))
                return false;

            // The row is read again to get its owner and its Leistungstyp, which decide whether
            // time may be set and what the effort is.
            int leaid;
            int sbnr;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg,
                "SELECT SachbearbNr, LeistungsNr FROM Vorgänge WHERE ID = ?", vorgangId))
            {
                if (!reader.Read())
                    return false;
                sbnr = VallaliaSQLValues.GetInt(reader, 0);
                leaid = VallaliaSQLValues.GetInt(reader, 1);
            }
            // The Leistungstyp is loaded without its article; only the time flag and the pricing
            // method are needed here.
            Leistungstyp lea = LeaManager.LoadLeistungstypWOArtikel(vorg, leaid);
            if (lea == null)
                throw new InvalidDataException(
                    "Der Leistungstyp der Erfassung wurde nicht gefunden. LEA-Zeit kann nicht verändert werden.");
            // A Leistungstyp that does not accept time input cannot have its time changed
            // afterwards.
            if (!lea.ZeitEingabe)
                throw new InvalidOperationException(
                    "Der Leistungstyp der Erfassung erlaubt keine Zeitangaben.");

            Sachbearbeiter sachb;
            // The hourly rate comes from the entry's own Sachbearbeiter, not from the user making
            // the change.
            if (!SachbearbeiterCache.TryGetSachbearbeiter((int)sbnr, out sachb))
                throw new InvalidDataException(string.Format(
                    "Sachbearbeiter mit der Nummer {0} wurde nicht gefunden. LEA-Zeit kann nicht geändert werden.", sbnr));
            #endregion

            // Same encoding as CreateVorgang: the duration is stored as an offset from NullDate.
            DateTime time = NullDate.Value + zeit;

            // Every time change stamps the server time, the changing SB and the export-change
            // flag.
            string query = "UPDATE Vorgänge SET Zeit = ?, GeaendertSeitExport = ExpDate>0, LetzteAenderung = NOW(), LetzteAenderungSB = ?";
            // Positional parameters: their order must follow the "?" placeholders as the query is
            // extended.
            ArrayList queryParams = new ArrayList { time, account.SBNummer };

            // Aktuallisiere den Aufwand falls der Leistungstyp mit dem Sachbearbeitersatz berechnet wird
            if (lea.AufwandBerechnung == LeistungAufwandMethoden.ZeitXSbSatzIntern)
            {
                // For time × internal rate pricing, the rate and total are rewritten. Math.Round
                // here uses the default midpoint rule (to even), so 12.345 becomes 12.34, while
                // CreateVorgang rounds away from zero to 12.35.
                query += ", BetragErfassung = ?, Gesamtbetrag = ?";
                queryParams.Add(sachb.StdSatzIntern);
                aufwand = Math.Round(sachb.StdSatzIntern * (decimal)zeit.TotalHours, 2);
                queryParams.Add(aufwand);
            }

            // The ID placeholder comes last, after any effort columns, and so does its parameter.
            query += " WHERE ID = ?";
            queryParams.Add(vorgangId);
            return (VallaliaDataConnector.ExecuteNonQuery(vorg, query, queryParams.ToArray()) == 1);
        }

        #region Überladung ohne Nutzer-Login
        /// <summary>
        /// Ändert den Status in der Vorgangsverwaltung.
        /// </summary>
        [ReadWriteDbAccess]
        [CLSCompliant(false)]
        public static void ChangeVorgangStatus(string appDrv, uint bereichNr, int vorgangId, string status)
        {
            // Opens its own Vorg connection and discards the boolean result of the
            // connection-based overload.
            using (VallaliaDbConnection vorg = new VallaliaDbConnection(appDrv, VallaliaDbTypEnum.Vorg, bereichNr))
            {
                ChangeVorgangStatus(appDrv, vorg, vorgangId, status);
            }
        }

        /// <summary>
        /// Ändert den Status in der Vorgangsverwaltung.
        /// </summary>
        [Obsolete("ChangeVorgangStatus(string laufwerk, VallaliaDbConnection vorg, int vorgangId, string status) verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool ChangeVorgangStatus(VallaliaDbConnection vorg, int vorgangId, string status)
        {
            // Obsolete forwarder that uses the central drive.
            return ChangeVorgangStatus(Winmenue.ZentralesLaufwerk, vorg, vorgangId, status);
        }
        #endregion

        /// <summary>
        /// Ändert den Status in der Vorgangsverwaltung.
        /// </summary>
        public static bool ChangeVorgangStatus(string laufwerk, VallaliaDbConnection vorg, int vorgangId, string status)
        {
            // Sets a new status letter on a Vorgang. The current status is not checked, so billed
            // entries can be reopened.
            ArgChecker.CheckLaufwerk(laufwerk, false);

            #region Eingabe prüfen
            IAccount account;
            // A missing row returns false before the status value is examined.
            if (!CheckChangePermission(laufwerk, vorg, vorgangId, false, out account))
                return false;

            // Input is case-insensitive: "f" is stored as "F".
            status = status.ToUpper();
            // Only these six letters are accepted; any other value is rejected after the
            // permission check.
            if (status != "O" && status != "U" && status != "A"
                && status != "I" && status != "N" && status != "F")
                throw new VorgangArgumentException("Kein gültiger Status übergeben.");
            #endregion

            // The change date uses the server's NOW(), and GeaendertSeitExport is set when an
            // export date exists.
            return (VallaliaDataConnector.ExecuteNonQuery(vorg,
                "UPDATE Vorgänge SET Status = @status, GeaendertSeitExport = ExpDate>0, LetzteAenderung = NOW(), " +
                "LetzteAenderungSB = @SB WHERE ID = @ID",
                status, account.SBNummer, vorgangId) == 1);
        }

        #region Überladung ohne Nutzer-Login
        /// <summary>
        /// Ändert die spezifischen Vorgangsinformationen in der Vorgangsverwaltung.
        /// </summary>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool ChangeVorgangInfo(VallaliaDbConnection vorg, VorgangInfo vorgangInfo)
        {
            // Obsolete forwarder that uses the central drive.
            return ChangeVorgangInfo(Winmenue.ZentralesLaufwerk, vorg, vorgangInfo);
        }
        #endregion

        /// <summary>
        /// Ändert die spezifischen Vorgangsinformationen in der Vorgangsverwaltung.
        /// </summary>
        public static bool ChangeVorgangInfo(string laufwerk, VallaliaDbConnection vorg, VorgangInfo vorgangInfo)
        {
            // Writes changed travel data of an existing VorgInfo row and returns whether it was
            // stored.
            if (vorg == null)
                throw new ArgumentNullException("vorg");
            if (vorgangInfo == null)
                throw new ArgumentNullException("vorgangInfo");

            IAccount account;
            // Billed entries throw; a missing Vorgang returns false.
            if (!CheckChangePermission(laufwerk, vorg, vorgangInfo.VorgangId, true, out account))
                return false;

            if (!vorgangInfo.Changed)
                return true; // Success if nothing to change

            // Only an existing info row is updated.
            if (VallaliaDataConnector.ExecuteNonQuery(vorg, "UPDATE VorgInfo SET Offshore = @Offshore, Zusatztaetigkeit = @Zusatztaetigkeit, " +
                "FahrtID = @FahrtID, UebernachtungID = @UebernachtungID, MitfahrerIDs = @MitfahrerIDs WHERE VorgangID = @ID",
                (vorgangInfo.Offshore ? 1 : 0), vorgangInfo.Zusatztaetigkeit, vorgangInfo.VorgangFahrtId,
                vorgangInfo.VorgangUebernachtungId, VallaliaSQLValues.IntsToByteArray(vorgangInfo.VorgangMitfahrerIds),
                vorgangInfo.VorgangId) == 1)
            {
                // Clearing the flag makes a repeated call return true without touching the
                // database.
                vorgangInfo.Changed = false;
                return true;
            }
            // No VorgInfo row matched the Vorgang. The object keeps Changed = true, so the changes
            // remain pending.
            return false;
        }
        #endregion
    }
}

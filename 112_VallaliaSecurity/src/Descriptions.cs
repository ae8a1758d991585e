/*
 * Holds the German description texts for the security system's privileges as compile-time string
 * constants in one internal static class. The texts are grouped by area: general and master-data
 * rights, InfoSystem and working-group rights, client jobs, evaluations, invoicing, Vorgänge and
 * their attachments, the Postbuch registers, and tickets. Nothing in this file reads or combines
 * the constants. Each one stands alone, and most are tied to one privilege only through the shared
 * name after the Priv prefix. Because they are internal const, their values are inlined wherever
 * they are used inside the assembly.
 */
namespace Vallalia.Security
{
    /// <summary>
    /// Being static, the class holds no state and cannot be instantiated, so callers reach the
    /// texts as Descriptions.Name. Since every member is const, the texts also work where C#
    /// demands compile-time constants, such as attribute arguments or switch labels.
    /// </summary>
    internal static class Descriptions
    {
        #region Berechtigungen

        /// <summary>
        /// Describes the set of privileges as a whole, not a single right. PrivilegeIDs below
        /// differs only in letter case, and C# treats the two as distinct identifiers, so a
        /// reference must spell exactly the one it means.
        /// </summary>
        internal const string PrivilegeIds = @"Fasst die bekannte Berechtigungen im vallalia-System zusammen.";

        /// <summary>
        /// Text for the top privilege. It states that only a user holding this right may manage
        /// user rights, which makes it the one description here that ties a privilege to control
        /// over all the others.
        /// </summary>
        internal const string PrivAdmin = @"Gibt an, ob ein Benutzer vollständigen Zugriff auf das gesamte System hat. Nur ein Benutzer mit administrativen Berechtigungen darf die Benutzerrechte verwalten.";
        /// <summary>
        /// In this block, Edit in a name covers creating, changing and deleting together. Later
        /// blocks split those actions into separate Create, Edit and Delete entries.
        /// </summary>
        internal const string PrivEditAdressen = @"Gibt an, ob ein Benutzer Adressen anlegen, ändern oder löschen darf.";
        internal const string PrivEditMandanten = @"Gibt an, ob ein Benutzer Mandanten anlegen, ändern oder löschen darf.";

        internal const string PrivilegeIDs = "Fasst die bekannten Berechtigungen im vallalia-System zusammen.";

        /// <summary>
        /// A general gate over central master data, separate from the per-table Edit entries that
        /// follow it.
        /// </summary>
        internal const string PrivStammdaten = @"Gibt an, ob ein Benutzer generell die zentralen Stammdaten bearbeiten darf.";

        internal const string PrivEditSachbearbeiter = @"Gibt an, ob ein Benutzer Sachbearbeiter anlegen, ändern oder löschen darf.";
        internal const string PrivEditBanken = @"Gibt an, ob ein Benutzer Banken anlegen, ändern oder löschen darf.";
        internal const string PrivEditLaender = @"Gibt an, ob ein Benutzer Länder anlegen, ändern oder löschen darf.";
        internal const string PrivEditFinanzamt = @"Gibt an, ob ein Benutzer Finanzämter anlegen, ändern oder löschen darf.";
        internal const string PrivEditGemeinden = @"Gibt an, ob ein Benutzer Gemeinden anlegen, ändern oder löschen darf.";
        internal const string PrivEditSteuerSchluessel = @"Gibt an, ob ein Benutzer Steuerschlüssel anlegen, ändern oder löschen darf.";
        internal const string PrivEditKontenplaene = @"Gibt an, ob ein Benutzer Kontenpläne anlegen, ändern oder löschen darf.";

        /// <summary>
        /// The entries from here to PrivCockpitProStarten mostly grant use of a whole module or
        /// function rather than rights on single records.
        /// </summary>
        internal const string PrivLayoutDesigner = @"Gibt an, ob ein Benutzer den vallalia.Layout Designer verwenden darf.";

        internal const string PrivDatenUebernahme = @"Gibt an, ob ein Benutzer externe Daten übernehmen darf.";
        internal const string PrivErstellenArchiv = @"Gibt an, ob ein Benutzer Archive übernehmen darf.";

        internal const string PrivProgrammUpdate = @"Gibt an, ob ein Benutzer ein Programmupdate starten darf.";

        internal const string PrivZeitkonto = @"Gibt an, ob ein Benutzer die Zeitkonten bearbeiten darf.";

        /// <summary>
        /// Despite the Kalender in its name, the text describes using the InfoSystem. The three
        /// PrivKalStamm entries after it split that module's master-data rights into create, change
        /// and delete.
        /// </summary>
        internal const string PrivKalenderStarten = @"Gibt an, ob ein Benutzer das vallalia.InfoSystem verwenden darf.";

        internal const string PrivKalStammAnlegen = @"Gibt an, ob ein Benutzer InfoSystem-bezogene Stammdaten (z.B. Terminarten) anlegen darf.";
        internal const string PrivKalStammEdit = @"Gibt an, ob ein Benutzer InfoSystem-bezogene Stammdaten (z.B. Terminarten) verändern darf.";
        internal const string PrivKalStammDelete = @"Gibt an, ob ein Benutzer InfoSystem-bezogene Stammdaten (z.B. Terminarten) löschen darf.";

        /// <summary>
        /// Fremd entries govern working groups the user is not a member of. Appointments here, and
        /// tasks in the next block, each get view, create, edit and delete entries, with view
        /// listed first.
        /// </summary>
        internal const string PrivViewFremdGroupTermin = @"Gibt an, ob ein Benutzer Termine aus Arbeitsgruppen, in denen er nicht Mitglied ist, sehen darf.";
        internal const string PrivCreateFremdGroupTermin = @" Gibt an, ob ein Benutzer Termine aus Arbeitsgruppen, in denen er nicht Mitglied ist, erstellen darf.";
        internal const string PrivEditFremdGroupTermin = @"Gibt an, ob ein Benutzer Termine aus Arbeitsgruppen, in denen er nicht Mitglied ist, verändern darf.";
        internal const string PrivDeleteFremdGroupTermin = @"Gibt an, ob ein Benutzer Termine aus Arbeitsgruppen, in denen er nicht Mitglied ist, löschen darf.";

        internal const string PrivViewFremdGroupAufgabe = @"Gibt an, ob ein Benutzer Aufgaben aus Arbeitsgruppen, in denen er nicht Mitglied ist, sehen darf.";
        internal const string PrivCreateFremdGroupAufgabe = @"Gibt an, ob ein Benutzer Aufgaben aus Arbeitsgruppen, in denen er nicht Mitglied ist, erstellen darf.";
        internal const string PrivEditFremdGroupAufgabe = @"Gibt an, ob ein Benutzer Aufgaben aus Arbeitsgruppen, in denen er nicht Mitglied ist, verändern darf.";
        internal const string PrivDeleteFremdGroupAufgabe = @"Gibt an, ob ein Benutzer Aufgaben aus Arbeitsgruppen, in denen er nicht Mitglied ist, löschen darf.";

        internal const string PrivCockpitProStarten = @"Gibt an, ob ein Benutzer das COCKPITpro verwenden darf.";


        /// <summary>
        /// According to its text, this right replaces a per-client password and is the basic gate
        /// for working with a client at all.
        /// </summary>
        internal const string PrivMandAccess = @"Gibt an, ob ein Benutzer mit einem Mandanten überhaupt arbeiten darf. Löst das Mandantenpasswort ab.";
        internal const string PrivFibuAuswertungen = @"Gibt an, ob ein Benutzer die Fibu-Auswertungen öffnen darf.";
        internal const string PrivBilanzAuswertungen = @"Gibt an, ob ein Benutzer die Bilanz-Auswertungen öffnen darf.";

        /// <summary>
        /// Unlike the generic master-data entries near the top, this one concerns the firm's own
        /// organisation data.
        /// </summary>
        internal const string PrivEditStammdaten = @"Gibt an, ob der Benutzer die Stammdaten der Kanzleiorganisation bearbeiten darf.";
        internal const string PrivEditVerrechnungssaetze = @"Gibt an, ob der Benutzer die verschiedenen Verrechnungssätze bearbeiten darf.";

        /// <summary>
        /// Standard jobs here and client jobs below each have a Create, Edit and Delete triple.
        /// When another job kind is added, keep its three names and texts parallel to these.
        /// </summary>
        internal const string PrivCreateStdAuftrag = @"Gibt an, ob der Benutzer Standardaufträge anlegen darf.";
        internal const string PrivEditStdAuftrag = @"Gibt an, ob der Benutzer bestehende Standardaufträge verändern darf.";
        internal const string PrivDeleteStdAuftrag = @"Gibt an, ob der Benutzer bestehende Standardaufträge löschen darf.";

        internal const string PrivCreateMdAuftrag = @"Gibt an, ob der Benutzer Mandantenaufträge anlegen darf.";
        internal const string PrivEditMdAuftrag = @"Gibt an, ob der Benutzer bestehende Mandantenaufträge verändern darf.";
        internal const string PrivDeleteMdAuftrag = @"Gibt an, ob der Benutzer bestehende Mandantenaufträge löschen darf.";

        /// <summary>
        /// A broad evaluation right, followed by rights for specific reports. The texts do not say
        /// whether the broad one implies the specific ones, so each remains its own description.
        /// </summary>
        internal const string PrivVorgangAuswertungen = @"Gibt an, ob der Benutzer verschiedene Auswertungen starten darf.";
        internal const string PrivLeaAuswertung = @"Gibt an, ob der Benutzer die LEA-Auswertung starten darf.";
        internal const string PrivPauschalenAuswertung = @"Gibt an, ob der Benutzer die Pauschalen-Auswertung starten darf.";
        internal const string PrivPauschalenZeitAuswertung = @"Gibt an, ob der Benutzer die Pauschalen/Zeit-Auswertung starten darf.";
        internal const string PrivStatistikAuswertung = @"Gibt an, ob der Benutzer die Statistik-Auswertung starten darf.";
        internal const string PrivStatistikUebernahme = @"Gibt an, ob der Benutzer die Statistik-Übernahme starten darf.";

        internal const string PrivSachbearbeiterZeituebersicht = @"Gibt an, ob der Benutzer die Sachbearbeiter-Zeitübersicht starten darf.";

        /// <summary>
        /// The right to start the invoice module comes before the journal, print and record-level
        /// rights. The delete text further down also covers cancelling (stornieren) an invoice.
        /// </summary>
        internal const string PrivRechnungsmodul = @"Gibt an, ob der Benutzer das Rechnungsmodul starten darf.";
        internal const string PrivRechnungsjournal = @"Gibt an, ob der Benutzer das Rechnungsjournal öffnen darf.";
        internal const string PrivRechnungDrucken = @"Gibt an, ob der Benutzer Rechnungen drucken darf.";
        internal const string PrivCreateRechnung = @"Gibt an, ob der Benutzer Rechnungen erstellen darf.";
        internal const string PrivEditRechnung = @"Gibt an, ob der Benutzer bestehende Rechnungen verändern darf.";
        internal const string PrivDeleteRechnung = @"Gibt an, ob der Benutzer bestehende Rechnungen löschen oder stornieren darf.";

        /// <summary>
        /// Own entries cover a user's own Vorgänge, and Fremd entries cover those of other
        /// Sachbearbeiter. Create and view have no Own form, so PrivCreateVorgang is the plain
        /// creation right.
        /// </summary>
        internal const string PrivVorgangsverwaltung = @"Gibt an, ob ein Benutzer die Vorgangsverwaltung und die LEA-Erfassung starten darf.";
        internal const string PrivCreateVorgang = @"Gibt an, ob ein Benutzer einen Vorgang erfassen darf.";
        internal const string PrivEditOwnVorgang = @"Gibt an, ob ein Benutzer eigene Vorgänge ändern darf.";
        internal const string PrivDeleteOwnVorgang = @"Gibt an, ob ein Benutzer bestehende Vorgänge löschen darf.";
        internal const string PrivViewFremdVorgang = @"Gibt an, ob ein Benutzer Vorgänge anderer Sachbearbeiter sehen darf.";
        internal const string PrivCreateFremdVorgang = @"Gibt an, ob ein Benutzer Vorgänge für andere Sachbearbeiter erfassen darf.";
        internal const string PrivEditFremdVorgang = @"Gibt an, ob ein Benutzer bestehende Vorgänge anderer Sachbearbeiter ändern darf.";
        internal const string PrivDeleteFremdVorgang = @"Gibt an, ob ein Benutzer bestehende Vorgänge anderer Sachbearbeiter löschen darf.";

        /// <summary>
        /// Attachment rights mirror the Vorgang rights, with one extra step for other users'
        /// attachments: view only lists them, while opening needs a separate right. The edit and
        /// delete texts add that the action may not be possible at all for a given attachment.
        /// </summary>
        internal const string PrivCreateVorgangAnhang = @"Gibt an, ob ein Benutzer Vorgang-Anhänge erstellen darf.";
        internal const string PrivEditOwnVorgangAnhang = @"Gibt an, ob ein Benutzer bestehende Vorgang-Anhänge verändern darf (wenn eine Änderung überhaupt möglich ist).";
        internal const string PrivDeleteOwnVorgangAnhang = @"Gibt an, ob ein Benutzer eigene Vorgang-Anhänge löschen darf (wenn Löschen überhaupt möglich ist).";
        internal const string PrivViewFremdVorgangAnhang = @"Gibt an, ob ein Benutzer bestehende Vorgang-Anhänge anderer Sachbearbeiter in der Anhangsliste überhaupt sehen darf.";
        internal const string PrivOpenFremdVorgangAnhang = @"Gibt an, ob ein Benutzer bestehende Anhänge anderer Sachbearbeiter öffnen darf.";
        internal const string PrivEditFremdVorgangAnhang = @"Gibt an, ob ein Benutzer bestehende Vorgang-Anhänge anderer Sachbearbeiter verändern darf (wenn eine Änderung überhaupt möglich ist).";
        internal const string PrivDeleteFremdVorgangAnhang = @"Gibt an, ob ein Benutzer bestehende Vorgang-Anhänge anderer Sachbearbeiter löschen darf (wenn Löschen überhaupt möglich ist).";

        /// <summary>
        /// Values and structure of the customer info are separate rights, so a user may fill in
        /// fields without being able to change which fields exist.
        /// </summary>
        internal const string PrivViewKundenInfo = @"Gibt an, ob der Benutzer die Kundeninfo lesen darf.";
        internal const string PrivEditKundenInfo = @"Gibt an, ob der Benutzer die Werte der Kundeninfo ändern darf.";
        internal const string PrivEditKundenInfoStamm = @"Gibt an, ob der Benutzer die Struktur der Kundeninfo ändern darf.";

        /// <summary>
        /// A plain string rather than a verbatim one; since it contains no backslashes, it yields
        /// the same text an @ literal would. Its text ties the listing of Postbuch attachments to
        /// this right and defers opening them to the per-register Open entries below.
        /// </summary>
        internal const string PrivStartPostbuch = "Gibt an, ob ein Benutzer überhaupt das Postbuch verwenden darf. Bestimmt auch, ob ein Benutzer in der Liste der Anhänge Postbuch-Anhänge aufgelistet bekommt. Ob er sie auch öffnen kann, ist weiter unten geregelt.";

        /// <summary>
        /// The VPb, EPb and IPb blocks correspond to the Postbuecher values Vorlaeufig, Extern and
        /// Intern. Each block has create, edit and removal entries for both incoming (Eingang) and
        /// outgoing (Ausgang) mail.
        /// </summary>
        internal const string PrivCreateVPbEingang = @"Gibt an, ob ein Benutzer neue vorläufige Posteingänge erstellen darf.";
        internal const string PrivCreateVPbAusgang = @"Gibt an, ob ein Benutzer neue vorläufige Postausgänge erstellen darf.";
        internal const string PrivEditVPbEingang = @"Gibt an, ob ein Benutzer bestehende vorläufige Posteingänge ändern darf.";
        internal const string PrivEditVPbAusgang = @"Gibt an, ob ein Benutzer bestehende vorläufige Postausgänge ändern darf.";
        internal const string PrivDeleteVPbEingang = @"Gibt an, ob ein Benutzer bestehende vorläufige Postausgänge löschen darf.";
        internal const string PrivDeleteVPbAusgang = @"Gibt an, ob ein Benutzer bestehende vorläufige Postausgänge löschen darf.";

        /// <summary>
        /// Attachment rights for the provisional register (open, edit and delete), which take up
        /// the opening that PrivStartPostbuch leaves to later entries.
        /// </summary>
        internal const string PrivOpenVPbAnhang = @"Gibt an, ob ein Benutzer die Anhänge von vorläufigen Postbucheinträgen öffnen darf.";
        internal const string PrivEditVPbAnhang = @"Gibt an, ob ein Benutzer die Anhänge von vorläufigen Postbucheinträgen ändern darf.";
        internal const string PrivDeleteVPbAnhang = @"Gibt an, ob ein Benutzer die Anhänge von vorläufigen Postbucheinträgen löschen darf.";

        internal const string PrivCreateEPbEingang = @"Gibt an, ob ein Benutzer neue externe Posteingänge erstellen darf.";
        internal const string PrivCreateEPbAusgang = @"Gibt an, ob ein Benutzer neue externe Postausgänge erstellen darf.";
        internal const string PrivEditEPbEingang = @"Gibt an, ob ein Benutzer bestehende externe Posteingänge ändern darf.";
        internal const string PrivEditEPbAusgang = @"Gibt an, ob ein Benutzer bestehende externe Postausgänge ändern darf.";
        /// <summary>
        /// The external register uses Storno instead of Delete in these names. It also has only an
        /// Open entry for attachments, with no Edit or Delete.
        /// </summary>
        internal const string PrivStornoEPbEingang = @"Gibt an, ob ein Benutzer bestehende externe Posteingänge löschen darf.";
        internal const string PrivStornoEPbAusgang = @"Gibt an, ob ein Benutzer bestehende externe Postausgänge löschen darf.";

        internal const string PrivOpenEPbAnhang = @"Gibt an, ob ein Benutzer die Anhänge von externen Postbucheinträgen öffnen darf.";

        /// <summary>
        /// The internal register repeats the provisional layout, using Delete names and all three
        /// attachment rights.
        /// </summary>
        internal const string PrivCreateIPbEingang = @"Gibt an, ob ein Benutzer neue interne Posteingänge erstellen darf.";
        internal const string PrivCreateIPbAusgang = @"Gibt an, ob ein Benutzer neue interne Postausgänge erstellen darf.";
        internal const string PrivEditIPbEingang = @"Gibt an, ob ein Benutzer bestehende interne Posteingänge ändern darf.";
        internal const string PrivEditIPbAusgang = @"Gibt an, ob ein Benutzer bestehende interne Postausgänge ändern darf.";
        internal const string PrivDeleteIPbEingang = @"Gibt an, ob ein Benutzer bestehende interne Posteingänge löschen darf.";
        internal const string PrivDeleteIPbAusgang = @"Gibt an, ob ein Benutzer bestehende interne Postausgänge löschen darf.";

        internal const string PrivOpenIPbAnhang = @"Gibt an, ob ein Benutzer die Anhänge von internen Postbucheinträgen öffnen darf.";
        internal const string PrivEditIPbAnhang = @"Gibt an, ob ein Benutzer die Anhänge von internen Postbucheinträgen ändern darf.";
        internal const string PrivDeleteIPbAnhang = @"Gibt an, ob ein Benutzer die Anhänge von internen Postbucheinträgen löschen darf.";

        /// <summary>
        /// The ticket block lists read first, then create, delete and edit. The order has no
        /// effect, because each constant is referenced by name.
        /// </summary>
        internal const string PrivReadTickets = @"Gibt an, ob ein Benutzer die Tickets öffnen darf.";
        internal const string PrivCreateTickets = @"Gibt an, ob der Benutzer ein neues Ticket anlegen darf.";
        internal const string PrivDeleteTickets = @"Gibt an, ob der Benutzer bestehende Tickets löschen darf.";
        internal const string PrivEditTickets = @"Gibt an, ob der Benutzer bestehende Tickets bearbeiten darf.";
        /// <summary>
        /// Ticket master data, such as subject areas and LEA assignments, is a right separate from
        /// the record-level ticket entries above.
        /// </summary>
        internal const string PrivTicketStammdaten = @"Gibt an, ob der Benutzer die Stammdaten wie Sachgebiete und Lea-Zuodnungen ändern darf.";



        #endregion

    }
}

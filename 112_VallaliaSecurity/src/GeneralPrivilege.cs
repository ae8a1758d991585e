/*
 * Defines the fixed set of general privileges as static instances of a sealed Privilege subclass
 * whose private constructor allows no others. Each entry passes a parent (null for a root), a
 * PrivilegeIDs value, a display name and a description to the Privilege base, so the parent links
 * build a tree. Stammdaten and KalenderStarten are group roots, and ViewFremdGroupTermin and
 * ViewFremdGroupAufgabe each add a further level. Neither a Bereich nor a Mandant number applies
 * to these entries, so their access-denied messages are never formatted. All gathers every entry
 * for code that enumerates them.
 */
namespace Vallalia.Security
{
    public sealed class GeneralPrivilege : Privilege
    {
        /// <summary>
        /// Private, so the static fields below remain the only instances. A parent must already be
        /// constructed when it is passed, because the base only stores the reference.
        /// </summary>
        private GeneralPrivilege(GeneralPrivilege parent, PrivilegeIDs id, string bezeichnung,
            string beschreibung)
            : base(parent, id, bezeichnung, beschreibung)
        {
        }

        /// <summary>
        /// False for every general privilege, so Privilege.FormatAccessDeniedMessage skips the
        /// Bereich branch and ignores its bereichNr argument.
        /// </summary>
        internal override bool SupportsBereichNr
        {
            get { return false; }
        }

        /// <summary>
        /// Also false, so the Mandant branch is skipped as well. FormatAccessDeniedMessage then
        /// returns the resource text unchanged; a text containing {0} keeps the literal {0},
        /// because string.Format is never called.
        /// </summary>
        internal override bool SupportsMandantNr
        {
            get { return false; }
        }

        /// <summary>
        /// Root entry with a null parent. The limit to managing user rights exists only in the
        /// description text; this class performs no check for it.
        /// </summary>
        public static readonly GeneralPrivilege Admin = new GeneralPrivilege(null, PrivilegeIDs.Admin,
            "Administrative Berechtigungen",
            "Gibt an, ob ein Benutzer vollständigen Zugriff auf das gesamte System hat. Nur ein Benutzer mit administrativen Berechtigungen darf die Benutzerrechte verwalten.");

        /// <summary>
        /// Root of a group whose twelve children, EditAdressen down to ErstellenArchiv, each pass
        /// Stammdaten as their parent.
        /// </summary>
        public static readonly GeneralPrivilege Stammdaten = new GeneralPrivilege(null, PrivilegeIDs.Stammdaten,
            "Stammdaten bearbeiten",
            "Gibt an, ob ein Benutzer generell die zentralen Stammdaten bearbeiten darf.");

        /// <summary>
        /// Static readonly fields are initialised in textual order, so a child such as this one
        /// must be declared below its parent. If it were declared above, it would read Stammdaten
        /// while that is still null and would become a root.
        /// </summary>
        public static readonly GeneralPrivilege EditAdressen = new GeneralPrivilege(Stammdaten, PrivilegeIDs.EditAdressen,
            "Adressen bearbeiten",
            "Gibt an, ob ein Benutzer Adressen anlegen, ändern oder löschen darf.");

        public static readonly GeneralPrivilege EditMandanten = new GeneralPrivilege(Stammdaten, PrivilegeIDs.EditMandanten,
            "Mandanten bearbeiten",
            "Gibt an, ob ein Benutzer Mandanten anlegen, ändern oder löschen darf.");

        public static readonly GeneralPrivilege EditSachbearbeiter = new GeneralPrivilege(Stammdaten, PrivilegeIDs.EditSachbearbeiter,
            "Sachbearbeiter bearbeiten",
            "Gibt an, ob ein Benutzer Sachbearbeiter anlegen, ändern oder löschen darf.");

        public static readonly GeneralPrivilege EditBanken = new GeneralPrivilege(Stammdaten, PrivilegeIDs.EditBanken,
            "Banken bearbeiten",
            "Gibt an, ob ein Benutzer Banken anlegen, ändern oder löschen darf.");

        public static readonly GeneralPrivilege EditLaender = new GeneralPrivilege(Stammdaten, PrivilegeIDs.EditLaender,
            "Länder bearbeiten",
            "Gibt an, ob ein Benutzer Länder anlegen, ändern oder löschen darf.");

        public static readonly GeneralPrivilege EditFinanzamt = new GeneralPrivilege(Stammdaten, PrivilegeIDs.EditFinanzamt,
            "Finanzämter bearbeiten",
            "Gibt an, ob ein Benutzer Finanzämter anlegen, ändern oder löschen darf.");

        public static readonly GeneralPrivilege EditGemeinden = new GeneralPrivilege(Stammdaten, PrivilegeIDs.EditGemeinden,
            "Gemeinden bearbeiten",
            "Gibt an, ob ein Benutzer Gemeinden anlegen, ändern oder löschen darf.");

        public static readonly GeneralPrivilege EditSteuerSchluessel =
            new GeneralPrivilege(Stammdaten, PrivilegeIDs.EditSteuerSchluessel, "Steuerschlüssel bearbeiten",
            "Gibt an, ob ein Benutzer Steuerschlüssel anlegen, ändern oder löschen darf.");

        public static readonly GeneralPrivilege EditKontenplaene = new GeneralPrivilege(Stammdaten, PrivilegeIDs.EditKontenplaene,
            "Kontenpläne bearbeiten",
            "Gibt an, ob ein Benutzer Kontenpläne anlegen, ändern oder löschen darf.");

        public static readonly GeneralPrivilege LayoutDesigner = new GeneralPrivilege(Stammdaten, PrivilegeIDs.LayoutDesigner,
            "vallalia.Layout Designer",
            "Gibt an, ob ein Benutzer den vallalia.Layout Designer verwenden darf.");

        public static readonly GeneralPrivilege DatenUebernahme = new GeneralPrivilege(Stammdaten, PrivilegeIDs.DatenUebernahme,
            "Datenübernahme", "Gibt an, ob ein Benutzer externe Daten übernehmen darf.");

        public static readonly GeneralPrivilege ErstellenArchiv = new GeneralPrivilege(Stammdaten, PrivilegeIDs.ErstellenArchiv,
            "Erstellen Archiv", "Gibt an, ob ein Benutzer Archive übernehmen darf.");

        /// <summary>
        /// ProgrammUpdate and ZeitkontoStarten are standalone roots with no children in this class.
        /// </summary>
        public static readonly GeneralPrivilege ProgrammUpdate = new GeneralPrivilege(null, PrivilegeIDs.ProgrammUpdate,
            "Programmupdate", "Gibt an, ob ein Benutzer ein Programmupdate starten darf.");

        public static readonly GeneralPrivilege ZeitkontoStarten = new GeneralPrivilege(null, PrivilegeIDs.ZeitkontoStarten,
            "Zeitkonto starten", "Gibt an, ob ein Benutzer die Zeitkonten bearbeiten darf.");

        /// <summary>
        /// Second group root. The three KalenderStamm entries and the two ViewFremdGroup entries
        /// name it as their parent, which gives it five direct children.
        /// </summary>
        public static readonly GeneralPrivilege KalenderStarten = new GeneralPrivilege(null, PrivilegeIDs.KalenderStarten,
            "vallalia.InfoSystem", "Gibt an, ob ein Benutzer das vallalia.InfoSystem verwenden darf.");

        /// <summary>
        /// The field name differs from its PrivilegeIDs member, KalStammAnlegen. The id, not the
        /// field name, drives the resource lookup in Privilege, so the key becomes
        /// PrivilegeIDs_KalStammAnlegen.
        /// </summary>
        public static readonly GeneralPrivilege KalenderStammAnlegen = new GeneralPrivilege(KalenderStarten, PrivilegeIDs.KalStammAnlegen,
            "Stammdaten anlegen",
            "Gibt an, ob ein Benutzer InfoSystem-bezogene Stammdaten (z.B. Terminarten) anlegen darf.");

        public static readonly GeneralPrivilege KalenderStammBearbeiten = new GeneralPrivilege(KalenderStarten, PrivilegeIDs.KalStammEdit,
            "Stammdaten verändern",
            "Gibt an, ob ein Benutzer InfoSystem-bezogene Stammdaten (z.B. Terminarten) verändern darf.");

        public static readonly GeneralPrivilege KalenderStammDelete = new GeneralPrivilege(KalenderStarten, PrivilegeIDs.KalStammDelete,
            "Stammdaten löschen",
            "Gibt an, ob ein Benutzer InfoSystem-bezogene Stammdaten (z.B. Terminarten) löschen darf.");

        /// <summary>
        /// Middle level of a three-level chain that runs from KalenderStarten to
        /// ViewFremdGroupTermin to Create, Edit and DeleteFremdGroupTermin. Those three sit two
        /// steps below the group root.
        /// </summary>
        public static readonly GeneralPrivilege ViewFremdGroupTermin = new GeneralPrivilege(KalenderStarten, PrivilegeIDs.ViewFremdGroupTermin,
            "Termine von Sachbearbeitern aus fremden Arbeitsgruppen sehen",
            "Gibt an, ob ein Benutzer Termine aus Arbeitsgruppen, in denen er nicht Mitglied ist, sehen darf.");

        public static readonly GeneralPrivilege CreateFremdGroupTermin = new GeneralPrivilege(ViewFremdGroupTermin, PrivilegeIDs.CreateFremdGroupTermin,
            "Termine für Sachbearbeitern aus fremden Arbeitsgruppen erstellen", " Gibt an, ob ein Benutzer Termine aus Arbeitsgruppen, in denen er nicht Mitglied ist, erstellen darf.");

        public static readonly GeneralPrivilege EditFremdGroupTermin = new GeneralPrivilege(ViewFremdGroupTermin, PrivilegeIDs.EditFremdGroupTermin,
            "Termine von Sachbearbeitern aus fremden Arbeitsgruppen ändern",
            "Gibt an, ob ein Benutzer Termine aus Arbeitsgruppen, in denen er nicht Mitglied ist, verändern darf.");

        public static readonly GeneralPrivilege DeleteFremdGroupTermin = new GeneralPrivilege(ViewFremdGroupTermin, PrivilegeIDs.DeleteFremdGroupTermin,
            "Termine von Sachbearbeitern aus fremden Arbeitsgruppen löschen",
            "Gibt an, ob ein Benutzer Termine aus Arbeitsgruppen, in denen er nicht Mitglied ist, löschen darf.");

        /// <summary>
        /// Same shape as the Termin chain: the three Aufgabe entries below take this field as their
        /// parent, not KalenderStarten.
        /// </summary>
        public static readonly GeneralPrivilege ViewFremdGroupAufgabe = new GeneralPrivilege(KalenderStarten, PrivilegeIDs.ViewFremdGroupAufgabe,
            "Aufgaben von Sachbearbeitern aus fremden Arbeitsgruppen sehen",
            "Gibt an, ob ein Benutzer Aufgaben aus Arbeitsgruppen, in denen er nicht Mitglied ist, sehen darf.");

        public static readonly GeneralPrivilege CreateFremdGroupAufgabe = new GeneralPrivilege(ViewFremdGroupAufgabe, PrivilegeIDs.CreateFremdGroupAufgabe,
            "Aufgaben für Sachbearbeitern aus fremden Arbeitsgruppen erstellen",
            "Gibt an, ob ein Benutzer Aufgaben aus Arbeitsgruppen, in denen er nicht Mitglied ist, erstellen darf.");

        public static readonly GeneralPrivilege EditFremdGroupAufgabe = new GeneralPrivilege(ViewFremdGroupAufgabe, PrivilegeIDs.EditFremdGroupAufgabe,
            "Aufgaben von Sachbearbeitern aus fremden Arbeitsgruppen ändern",
            "Gibt an, ob ein Benutzer Aufgaben aus Arbeitsgruppen, in denen er nicht Mitglied ist, verändern darf.");

        public static readonly GeneralPrivilege DeleteFremdGroupAufgabe = new GeneralPrivilege(ViewFremdGroupAufgabe, PrivilegeIDs.DeleteFremdGroupAufgabe,
            "Aufgaben von Sachbearbeitern aus fremden Arbeitsgruppen löschen",
            "Gibt an, ob ein Benutzer Aufgaben aus Arbeitsgruppen, in denen er nicht Mitglied ist, löschen darf.");

        /// <summary>
        /// Last standalone root. Any new entry must also be added to All by hand, because nothing
        /// fills that array automatically.
        /// </summary>
        public static readonly GeneralPrivilege CockpitProStarten = new GeneralPrivilege(null, PrivilegeIDs.CockpitProStarten,
            "COCKPITpro starten", "Gibt an, ob ein Benutzer das COCKPITpro verwenden darf.");

        /// <summary>
        /// Declared after every field above because an array initialiser reads the fields at the
        /// moment it runs, and an entry declared below it would be stored as null. The array holds
        /// 29 entries in declaration order, with parents before children. Readonly fixes only the
        /// field's reference, not the array elements.
        /// </summary>
        public static readonly GeneralPrivilege[] All = new[] {
              Admin,
              Stammdaten,
              EditAdressen,
              EditMandanten,
              EditSachbearbeiter,
              EditBanken,
              EditLaender,
              EditFinanzamt,
              EditGemeinden,
              EditSteuerSchluessel,
              EditKontenplaene,
              LayoutDesigner,
              DatenUebernahme,
              ErstellenArchiv,
              ProgrammUpdate,
              ZeitkontoStarten,
              KalenderStarten,
              KalenderStammAnlegen,
              KalenderStammBearbeiten,
              KalenderStammDelete,
              ViewFremdGroupTermin,
              CreateFremdGroupTermin,
              EditFremdGroupTermin,
              DeleteFremdGroupTermin,
              ViewFremdGroupAufgabe,
              CreateFremdGroupAufgabe,
              EditFremdGroupAufgabe,
              DeleteFremdGroupAufgabe,
              CockpitProStarten
        };
    }
}

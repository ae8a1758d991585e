/*
 * Defines the Postbuch privileges as static instances of a sealed Privilege subclass with a
 * private constructor. Every entry except Start names a parent, and the links form a tree rooted
 * at Start. Below Start, OpenVorlAnhang and OpenInternAnhang are the only inner nodes. The
 * overridden properties bind these privileges to a Bereich number and a Firma id but not to an
 * object id. All collects the 26 entries for enumeration.
 */
namespace Vallalia.Security
{
    public sealed class PostbuchPrivilege : Privilege
    {
        /// <summary>
        /// Takes a PostbuchPrivilege parent, so only another Postbuch entry can be passed as
        /// parent; null marks a root.
        /// </summary>
        private PostbuchPrivilege(PostbuchPrivilege parent, PrivilegeId id, string bezeichnung,
            string beschreibung)
            : base(parent, id, bezeichnung, beschreibung)
        {
        }

        /// <summary>
        /// True. Privilege.FormatAccessDeniedMessage tests this flag before the Mandant flag, so a
        /// message "Bereich {0}" called with bereichNr 4 becomes "Bereich 4" whatever mandantNr is.
        /// </summary>
        public override bool SupportsBereichNr
        {
            get { return true; }
        }

        // Wie KanzleiPrivilege: je Firma, kein Objekt (früher SupportsMandantNr false).
        public override bool SupportsFirmaId
        {
            get { return true; }
        }

        /// <summary>
        /// False, so these entries take no object id in addition to the Bereich and Firma.
        /// </summary>
        public override bool SupportsObjectId
        {
            get { return false; }
        }

        /// <summary>
        /// Root of the whole tree and direct parent of 21 entries, which is every other entry
        /// except the four attachment children. Its description also ties the listing of Postbuch
        /// attachments to this privilege, while opening them is left to the Open...Anhang entries.
        /// </summary>
        public static readonly PostbuchPrivilege Start =
            new PostbuchPrivilege(null, PrivilegeId.StartPostbuch,
            "Postbuch öffnen", "Gibt an, ob ein Benutzer überhaupt das Postbuch verwenden darf. " +
            "Bestimmt auch, ob ein Benutzer in der Liste der Anhänge Postbuch-Anhänge aufgelistet " +
            "bekommt. Ob er sie auch öffnen kann, ist weiter unten geregelt.");

        /// <summary>
        /// Vorl entries come as Create, Edit and Delete for both Eingang and Ausgang. All are
        /// direct children of Start rather than of each other, so Create is not a parent of Edit.
        /// </summary>
        public static readonly PostbuchPrivilege CreateVorlEingang =
            new PostbuchPrivilege(Start, PrivilegeId.CreateVPbEingang, "Vorläufige Posteingänge erstellen",
            "Gibt an, ob ein Benutzer neue vorläufige Posteingänge erstellen darf.");

        public static readonly PostbuchPrivilege CreateVorlAusgang =
            new PostbuchPrivilege(Start, PrivilegeId.CreateVPbAusgang, "Vorläufige Postausgänge erstellen",
            "Gibt an, ob ein Benutzer neue vorläufige Postausgänge erstellen darf.");

        public static readonly PostbuchPrivilege EditVorlEingang =
            new PostbuchPrivilege(Start, PrivilegeId.EditVPbEingang, "Vorläufige Posteingänge verändern",
            "Gibt an, ob ein Benutzer bestehende vorläufige Posteingänge ändern darf.");

        public static readonly PostbuchPrivilege EditVorlAusgang =
            new PostbuchPrivilege(Start, PrivilegeId.EditVPbAusgang, "Vorläufige Postausgänge verändern",
            "Gibt an, ob ein Benutzer bestehende vorläufige Postausgänge ändern darf.");

        public static readonly PostbuchPrivilege DeleteVorlEingang =
            new PostbuchPrivilege(Start, PrivilegeId.DeleteVPbEingang, "Vorläufige Posteingänge löschen",
            "Gibt an, ob ein Benutzer bestehende vorläufige Postausgänge löschen darf.");

        public static readonly PostbuchPrivilege DeleteVorlAusgang =
            new PostbuchPrivilege(Start, PrivilegeId.DeleteVPbAusgang, "Vorläufige Postausgänge löschen",
            "Gibt an, ob ein Benutzer bestehende vorläufige Postausgänge löschen darf.");

        /// <summary>
        /// Inner node: EditVorlAnhang and DeleteVorlAnhang name it as their parent, so the
        /// attachment rights form a second level under Start.
        /// </summary>
        public static readonly PostbuchPrivilege OpenVorlAnhang =
            new PostbuchPrivilege(Start, PrivilegeId.OpenVPbAnhang, "Vorläufige Postbuchanhänge öffnen",
            "Gibt an, ob ein Benutzer die Anhänge von vorläufigen Postbucheinträgen öffnen darf.");

        /// <summary>
        /// Must stay declared below OpenVorlAnhang. Static fields initialise in textual order, and
        /// a parent read before its initialiser runs would be null, which would turn this entry
        /// into a root.
        /// </summary>
        public static readonly PostbuchPrivilege EditVorlAnhang =
            new PostbuchPrivilege(OpenVorlAnhang, PrivilegeId.EditVPbAnhang, "Vorläufige Postbuchanhänge ändern",
            "Gibt an, ob ein Benutzer die Anhänge von vorläufigen Postbucheinträgen ändern darf.");

        public static readonly PostbuchPrivilege DeleteVorlAnhang =
            new PostbuchPrivilege(OpenVorlAnhang, PrivilegeId.DeleteVPbAnhang, "Vorläufige Postbuchanhänge löschen",
            "Gibt an, ob ein Benutzer die Anhänge von vorläufigen Postbucheinträgen löschen darf.");

        /// <summary>
        /// Extern entries mirror the Vorl block with Create and Edit pairs, but removal is named
        /// Storno here. All seven Extern entries hang directly under Start.
        /// </summary>
        public static readonly PostbuchPrivilege CreateExternEingang =
            new PostbuchPrivilege(Start, PrivilegeId.CreateEPbEingang, "Externe Posteingänge erstellen",
            "Gibt an, ob ein Benutzer neue externe Posteingänge erstellen darf.");

        public static readonly PostbuchPrivilege CreateExternAusgang =
            new PostbuchPrivilege(Start, PrivilegeId.CreateEPbAusgang, "Externe Postausgänge erstellen",
            "Gibt an, ob ein Benutzer neue externe Postausgänge erstellen darf.");

        public static readonly PostbuchPrivilege EditExternEingang =
            new PostbuchPrivilege(Start, PrivilegeId.EditEPbEingang, "Externe Posteingänge verändern",
            "Gibt an, ob ein Benutzer bestehende externe Posteingänge ändern darf.");

        public static readonly PostbuchPrivilege EditExternAusgang =
            new PostbuchPrivilege(Start, PrivilegeId.EditEPbAusgang, "Externe Postausgänge verändern",
            "Gibt an, ob ein Benutzer bestehende externe Postausgänge ändern darf.");

        public static readonly PostbuchPrivilege StornoExternEingang =
            new PostbuchPrivilege(Start, PrivilegeId.StornoEPbEingang, "Externe Posteingänge löschen",
            "Gibt an, ob ein Benutzer bestehende externe Posteingänge löschen darf.");

        public static readonly PostbuchPrivilege StornoExternAusgang =
            new PostbuchPrivilege(Start, PrivilegeId.StornoEPbAusgang, "Externe Postausgänge löschen",
            "Gibt an, ob ein Benutzer bestehende externe Postausgänge löschen darf.");

        /// <summary>
        /// Unlike the Vorl and Intern attachment entries, no entry names this one as its parent, so
        /// it is a leaf.
        /// </summary>
        public static readonly PostbuchPrivilege OpenExternAnhang =
            new PostbuchPrivilege(Start, PrivilegeId.OpenEPbAnhang, "Externe Postbuchanhänge öffnen",
            "Gibt an, ob ein Benutzer die Anhänge von externen Postbucheinträgen öffnen darf.");

        /// <summary>
        /// Intern entries repeat the Vorl layout: Create, Edit and Delete for Eingang and Ausgang
        /// under Start, then an Open attachment node with its own children.
        /// </summary>
        public static readonly PostbuchPrivilege CreateInternEingang =
            new PostbuchPrivilege(Start, PrivilegeId.CreateIPbEingang, "Interne Posteingänge erstellen",
            "Gibt an, ob ein Benutzer neue interne Posteingänge erstellen darf.");

        public static readonly PostbuchPrivilege CreateInternAusgang =
            new PostbuchPrivilege(Start, PrivilegeId.CreateIPbAusgang, "Interne Postausgänge erstellen",
            "Gibt an, ob ein Benutzer neue interne Postausgänge erstellen darf.");

        public static readonly PostbuchPrivilege EditInternEingang =
            new PostbuchPrivilege(Start, PrivilegeId.EditIPbEingang, "Interne Posteingänge verändern",
            "Gibt an, ob ein Benutzer bestehende interne Posteingänge ändern darf.");

        public static readonly PostbuchPrivilege EditInternAusgang =
            new PostbuchPrivilege(Start, PrivilegeId.EditIPbAusgang, "Interne Postausgänge verändern",
            "Gibt an, ob ein Benutzer bestehende interne Postausgänge ändern darf.");

        public static readonly PostbuchPrivilege DeleteInternEingang =
            new PostbuchPrivilege(Start, PrivilegeId.DeleteIPbEingang, "Interne Posteingänge löschen",
            "Gibt an, ob ein Benutzer bestehende interne Posteingänge löschen darf.");

        public static readonly PostbuchPrivilege DeleteInternAusgang =
            new PostbuchPrivilege(Start, PrivilegeId.DeleteIPbAusgang, "Interne Postausgänge löschen",
            "Gibt an, ob ein Benutzer bestehende interne Postausgänge löschen darf.");

        /// <summary>
        /// Parent of EditInternAnhang and DeleteInternAnhang. Both are declared after it, as the
        /// textual initialisation order requires.
        /// </summary>
        public static readonly PostbuchPrivilege OpenInternAnhang =
            new PostbuchPrivilege(Start, PrivilegeId.OpenIPbAnhang, "Interne Postbuchanhänge öffnen",
            "Gibt an, ob ein Benutzer die Anhänge von internen Postbucheinträgen öffnen darf.");

        public static readonly PostbuchPrivilege EditInternAnhang =
            new PostbuchPrivilege(OpenInternAnhang, PrivilegeId.EditIPbAnhang, "Interne Postbuchanhänge ändern",
            "Gibt an, ob ein Benutzer die Anhänge von internen Postbucheinträgen ändern darf.");

        public static readonly PostbuchPrivilege DeleteInternAnhang =
            new PostbuchPrivilege(OpenInternAnhang, PrivilegeId.DeleteIPbAnhang, "Interne Postbuchanhänge löschen",
            "Gibt an, ob ein Benutzer die Anhänge von internen Postbucheinträgen löschen darf.");

        /// <summary>
        /// The array initialiser reads each field when it runs, so it must stay below all entries
        /// or it would hold nulls. It lists all 26 entries once each, in declaration order.
        /// Readonly fixes the field's reference, not the array elements.
        /// </summary>
        public static readonly PostbuchPrivilege[] All = new[] {
            Start,
            CreateVorlEingang,
            CreateVorlAusgang,
            EditVorlEingang,
            EditVorlAusgang,
            DeleteVorlEingang,
            DeleteVorlAusgang,
            OpenVorlAnhang,
            EditVorlAnhang,
            DeleteVorlAnhang,
            CreateExternEingang,
            CreateExternAusgang,
            EditExternEingang,
            EditExternAusgang,
            StornoExternEingang,
            StornoExternAusgang,
            OpenExternAnhang,
            CreateInternEingang,
            CreateInternAusgang,
            EditInternEingang,
            EditInternAusgang,
            DeleteInternEingang,
            DeleteInternAusgang,
            OpenInternAnhang,
            EditInternAnhang,
            DeleteInternAnhang
        };
    }
}

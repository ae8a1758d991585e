// Die Klasse aus SydeZa.cs (ältere Generation, nicht gebaut) auf die gebaute Privilege-Basis (PrivilegeId) übertragen;
// UserAgent.CheckPermission nimmt sie entgegen.
namespace Vallalia.Security
{
    /// <summary>
    /// Stellt einen bestimmten Benutzerberechtigungstyp für TicketManager da.
    /// </summary>
    public sealed class TicketManagerPrivilege : Privilege
    {
        public static readonly TicketManagerPrivilege ReadTickets = new TicketManagerPrivilege(null, PrivilegeId.ReadTickets, "Tickets lesen", "Gibt an, ob ein Benutzer die Tickets öffnen darf.");
        public static readonly TicketManagerPrivilege CreateTicket = new TicketManagerPrivilege(ReadTickets, PrivilegeId.CreateTickets, "Tickets anlegen", "Gibt an, ob der Benutzer ein neues Ticket anlegen darf.");
        public static readonly TicketManagerPrivilege EditTickets = new TicketManagerPrivilege(ReadTickets, PrivilegeId.EditTickets, "Tickets bearbeiten", "Gibt an, ob der Benutzer bestehende Tickets bearbeiten darf.");
        public static readonly TicketManagerPrivilege DeleteTickets = new TicketManagerPrivilege(ReadTickets, PrivilegeId.DeleteTickets, "Tickets löschen", "Gibt an, ob der Benutzer bestehende Tickets löschen darf.");
        /// <summary>
        /// Despite its name, this right sits under ReadTickets and is a different right from the
        /// Kanzlei Stammdaten right.
        /// </summary>
        public static readonly TicketManagerPrivilege Stammdaten = new TicketManagerPrivilege(ReadTickets, PrivilegeId.TicketStammdaten, "Stammdaten bearbeiten", "Gibt an, ob der Benutzer die Stammdaten wie Sachgebiete und Lea-Zuodnungen ändern darf.");

        /// <summary>
        /// Restricting the parent to TicketManagerPrivilege keeps this tree of rights separate from
        /// the Kanzlei rights.
        /// </summary>
        private TicketManagerPrivilege(TicketManagerPrivilege parent, PrivilegeId id, string bezeichnung, string beschreibung) : base(parent, id, bezeichnung, beschreibung)
		{ }

        /// <summary>
        /// Gibt an, ob die Privileg die Angabe eines Bereichs unterstützt.
        /// </summary>
        public override bool SupportsBereichNr
        {
            get
            {
                return true;
            }
        }

        // Wie KanzleiPrivilege: je Firma, kein Objekt (in SydeZa.cs SupportsMandantNr false).
        public override bool SupportsFirmaId
        {
            get { return true; }
        }

        public override bool SupportsObjectId
        {
            get { return false; }
        }

        /// <summary>
        /// Liste aller bekannten Privilegien für TicketManager.
        /// </summary>
        public static readonly TicketManagerPrivilege[] All = new TicketManagerPrivilege[] {
            ReadTickets,
            CreateTicket,
            EditTickets,
            DeleteTickets,
            Stammdaten
        };
    }
}

/*
 * Base class for privilege families such as GeneralPrivilege. Each instance stores a parent link,
 * a PrivilegeIDs value, a name and a description, and subclasses declare whether a Bereich or
 * Mandant number applies. The access-denied text is looked up by id, then formatted with the
 * number that applies.
 */
using System.Diagnostics;
using System.Resources;

namespace Vallalia.Security
{
    [DebuggerDisplay("{Id} {Beschreibung}")]
    public abstract class Privilege
    {
        private readonly string bezeichnung;
        private readonly PrivilegeIDs id;
        private readonly string beschreibung;
        private readonly Privilege parent;

        internal Privilege(Privilege parent, PrivilegeIDs id, string bezeichnung,
            string beschreibung)
        {
            this.parent = parent;
            this.id = id;
            this.bezeichnung = bezeichnung;
            this.beschreibung = beschreibung;
        }

        internal PrivilegeIDs Id { get { return this.id; } }
        public string Bezeichnung { get { return this.bezeichnung; } }
        public string Beschreibung { get { return this.beschreibung; } }
        public Privilege Parent { get { return this.parent; } }
        internal abstract bool SupportsBereichNr { get; }
        internal abstract bool SupportsMandantNr { get; }
        internal virtual string AccessDeniedMessage
        {
            get
            {
                // For PrivilegeIDs.Admin the key is PrivilegeIDs_Admin. ResourceManager.GetString
                // returns null when no such resource exists.
                var name = this.id.ToString();
                // Format: PrivilegeIDs_Name
                return AccessDeniedMessages.ResourceManager.GetString(
                    typeof(PrivilegeIDs).Name + "_" + name);
            }
        }
        internal virtual string FormatAccessDeniedMessage(int bereichNr, int mandantNr)
        {
            var msg = this.AccessDeniedMessage;
            // A missing or empty resource yields null rather than an empty message.
            if (string.IsNullOrEmpty(msg))
                return null;
            // Bereich takes precedence: when both flags are true, only bereichNr fills {0} and
            // mandantNr is ignored.
            if (this.SupportsBereichNr)
                return string.Format(msg, bereichNr);
            if (this.SupportsMandantNr)
                return string.Format(msg, mandantNr);
            return msg;
        }
    }
}

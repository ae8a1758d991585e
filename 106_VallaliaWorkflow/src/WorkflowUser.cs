using Vallalia.Security;
using DrariRia;
using Vallalia.Web;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Media;

namespace Vallalia.Workflow
{
    /// <summary>
    /// Enthält Daten zu einem Workflow-Benutzer.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Type} {NummerNameVorname,nq}")]
    public sealed class WorkflowUser : IWorkflowUser, IEquatable<IWorkflowUser>
    {
        /// <summary>
        /// Repräsentiert einen unbekannten Prüfer.
        /// </summary>
        public static readonly WorkflowUser Unknown = new WorkflowUser(AccountType.Unknown, -1, -1, "??", "<Unbekannt>", null, false, false, Array.Empty<WorkflowFirma>());

        private readonly Dictionary<long, WorkflowFirma> firmen;

        private WorkflowUser(AccountType type, long id, int nummer, string initialen, string nameVorname, string kuerzel, bool isCurrentUser, bool isActive, IEnumerable<WorkflowFirma> firmen)
        {
            Type = type;
            Id = id;
            Nummer = nummer;
            Initialen = initialen;
            // Positive numbers win over initials; e.g. nummer 17 gives "17", while nummer 0 or -1
            // falls back to the initials.
            this.ShortName = (nummer > 0) ? nummer.ToString() : initialen;
            NameVorname = nameVorname;
            DbKennung = kuerzel;
            IsCurrentUser = isCurrentUser;
            IsActive = isActive;
            // Each company Id must be unique: a repeated Id makes ToDictionary throw
            // ArgumentException, and a null sequence throws ArgumentNullException.
            this.firmen = firmen?.ToDictionary(x => x.Id) ?? throw new ArgumentNullException(nameof(firmen));
            if (nummer > 0)
            {
                NummerNameVorname = $"{Nummer} - {NameVorname}";
            }
            else
            {
                NummerNameVorname = NameVorname;
            }
            // The current user is labelled "Sie" whatever the account type.
            TooltipPersonType = ((IsCurrentUser) ? "Sie" : (Type switch
            {
                AccountType.Desktop => "Sachbearbeiter",
                AccountType.WebFrontend => "Webanwender",
                _ => "<Unbekannter Prüfer>"
            }));
            UserIcon = ((Type == AccountType.Desktop) ? "\uf007" : ((Type == AccountType.WebFrontend) ? "\uf0ac" : "\uf128"));
        }

        /// <summary>
        /// Liefert den Typ des darunterliegenden Benutzerkontos.
        /// </summary>
        public AccountType Type { get; }

        /// <summary>
        /// Liefert die ID des Benutzerkontos.
        /// </summary>
        /// <remarks>
        /// Sachbearbeiter: Sachbearbeiter-ID; Webanwender: Web-Account-ID.
        /// </remarks>
        public long Id { get; }

        /// <summary>
        /// Liefert die ID des Sachbearbeiters.
        /// 0, wenn der Benutzer kein Sachbearbeiter ist.
        /// </summary>
        public long SbId => ((Type == AccountType.Desktop) ? Id : 0);

        /// <summary>
        /// Liefert die ID des Webnutzers.
        /// 0, wenn der Benutzer kein Webnutzer ist.
        /// </summary>
        public long WebId => ((Type == AccountType.WebFrontend) ? Id : 0);


        /// <summary>
        /// Liefert die Nummer des Benutzers (Sachbearbeiternummer bzw. numerische Portal-Benutzer-ID).
        /// </summary>
        public int Nummer { get; }

        /// <summary>
        /// Initialen des Benutzers.
        /// </summary>
        public string? Initialen { get; }

        /// <summary>
        /// Liefert den Anzeigenamen des Benutzers.
        /// </summary>
        public string? NameVorname { get; }

        /// <summary>
        /// Gibt an, ob der Benutzer aktiv ist.
        /// </summary>
        public bool IsActive { get; }

        /// <summary>
        /// Liefert die formatierte Bezeichnung im Format "Nr - Name" bzw. "Name", wenn keine Nummer vorhanden ist.
        /// </summary>
        public string NummerNameVorname { get; }

        /// <summary>
        /// Liefert die Datenbankkennung des Benutzers.
        /// </summary>
        public string? DbKennung { get; }

        /// <summary>
        /// Liefert, ob der vorliegende Benutzer der aktuell eingetrage und am Client angemeldete Benutzer ist.
        /// </summary>
        public bool IsCurrentUser { get; }

        /// <summary>
        /// Liefert die formatierte Anzeige zum Benutzer für die Tooltipanzeige.
        /// </summary>
        public string TooltipPersonType { get; }

        /// <summary>
        /// Liefert das Unicode-Zeichen für das Benutzer-Icon.
        /// </summary>
        public string? UserIcon { get; }

        /// <summary>
        /// Liefert den Brush für den Hintergrund des Benutzer-Icons.
        /// </summary>
        public Brush IconBrush
        {
            get
            {
                if (Type == AccountType.Desktop)
                {
                    return Brushes.Green;
                }
                if (Type == AccountType.WebFrontend)
                {
                    return Brushes.DodgerBlue;
                }
                return Brushes.Gainsboro;
            }
        }

        /// <summary>
        /// Liefert die Firmen, zu denen der Benutzer zugeordnet ist.
        /// </summary>
        public ICollection<WorkflowFirma> Firmen
        {
            get
            {
                // Dictionary value collections are read-only, so callers cannot add or remove
                // companies through this property.
                ICollection<WorkflowFirma>? values = firmen?.Values;
                return values ?? Array.Empty<WorkflowFirma>();
            }
        }

        /// <summary>
        /// Liefert den Nutzernamen kurz für die Verwendung als Nutzerinitialen.
        /// </summary>
        public string? ShortName { get; }

        /// <summary>
        /// Erstellt einen neuen WorkflowUser anhand eines Webbenutzer-Eintrags.
        /// </summary>
        /// <param name="user">Benutzerdaten des Webnutzers.</param>
        /// <param name="isCurrentUser">Gibt an, ob es sich um den anmeldeten Benutzer handelt.</param>
        /// <param name="firmen">Firmenzuordnung des Benutzers.</param>
        /// <returns>Der neue WorkflowUser.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="user"/> ist <c>null</c>.</exception>
        public static WorkflowUser FromWebUser(WebUserBase? user, bool isCurrentUser, IEnumerable<WorkflowFirma> firmen)
        {
            if (user is null) throw new ArgumentNullException(nameof(user));
            return new WorkflowUser(
                AccountType.WebFrontend,
                user.Id,
                int.TryParse(user.PortalUserId, out var nummer) ? nummer : 0,
                GetInitialen(user),
                user.DisplayName,
                GetDbKennung(user.Id, true),
                isCurrentUser,
                !user.Geloescht,
                firmen
            );
        }

        private static string? GetInitialen(WebUserBase? user)
        {
            if (user is null) return null;
            var initialen = user.Initialen;
            if (!string.IsNullOrEmpty(initialen)) return initialen;
            var name = user.DisplayName;
            if (string.IsNullOrEmpty(name)) return null;
            // Splits on spaces and punctuation; e.g. "Anna-Maria Berg" gives parts "Anna",
            // "Maria", "Berg" and the result "AMB".
            var parts = name.Split(new[] { ' ', '&', '-', '.', '+', '\'', '"', '(', ')', '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            string? numeric = null;
            var result = string.Empty;
            for (var i = 0; i < parts.Length; ++i)
            {
                // Numeric parts add no letter. The last one is kept and returned only when no
                // other part yields a letter; e.g. "4711" returns "4711".
                if (Vallalia.Common.Strings.OnlyNumbers(parts[i]))
                {
                    numeric = parts[i];
                    continue;
                }
                result += char.ToUpper(parts[i][0]).ToString();
                // The length is checked after appending, so the result holds at most four letters.
                if (result.Length > 3) break;
            }
            return result.Length > 0 ? result : numeric;
        }

        /// <summary>
        /// Erstellt einen neuen WorkflowUser anhand der Daten eines Sachbearbeiters.
        /// </summary>
        /// <param name="sb">Daten des Sachbearbeiters.</param>
        /// <param name="isCurrentUser">Gibt an, ob es sich um den anmeldeten Benutzer handelt.</param>
        /// <param name="firmen">Firmenzuordnung des Benutzers.</param>
        /// <returns>Der neue WorkflowUser.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="sb"/> ist <c>null</c>.</exception>
        public static WorkflowUser FromSachbearbeiter(Sachbearbeiter? sb, bool isCurrentUser, IEnumerable<WorkflowFirma> firmen)
        {
            if (sb is null) throw new ArgumentNullException(nameof(sb));
            return new WorkflowUser(
                AccountType.Desktop,
                sb.Id,
                sb.SBNummer,
                sb.Initialen,
                sb.Person?.IsInvalid ?? true ? sb.Initialen : sb.NameVorname,
                GetDbKennung(sb.Id, false),
                isCurrentUser,
                !sb.IsAusgeschieden && !sb.Geloescht,
                firmen
            );
        }

        /// <summary>
        /// Erstellt einen unbekannten Benutzer mit einer Benutzer-ID.
        /// </summary>
        /// <param name="id">Die zu verwendende ID (SbId oder WebId).</param>
        /// <param name="isWebId">Gibt an, ob es sich um eine Web-ID handelt.</param>
        /// <returns>Der neue Benutzer.</returns>
        public static WorkflowUser GetUnknown(long id, bool isWebId)
        {
            // Number 0 leaves the label as "<Unbekannt>" without a prefix. The DB login name is
            // still derived from the given id.
            return new WorkflowUser(isWebId ? AccountType.WebFrontend : AccountType.Desktop, id, 0, "??", "<Unbekannt>", GetDbKennung(id, isWebId), false, false, Array.Empty<WorkflowFirma>());
        }

        /// <summary>
        /// Berechnet aus der eindeutigen ID des Benutzers den zu verwendenden Datenbankbenutzernamen.
        /// </summary>
        /// <param name="id">Eindeutige ID (sbId oder webId).</param>
        /// <param name="isWebUser">Gibt an, ob es sich um eine Web-ID handelt.</param>
        public static string GetDbKennung(long id, bool isWebUser)
        {
            // For example, id 42 gives "web42" for a web user and "sb42" for a clerk.
            return $"{(isWebUser ? "web" : "sb")}{id}";
        }

        /// <summary>
        /// Prüft, ob ein anderes WorkflowUser-Objekt denselben Kontotyp und dieselbe Benutzer-ID hat.
        /// </summary>
        /// <param name="other">Andere Instanz.</param>
        /// <returns>Wahr bei Gleichheit.</returns>
        public bool Equals(IWorkflowUser? other)
        {
            // Only account type and Id are compared. Two instances of one account with different
            // names, numbers or companies are equal.
            return other is not null && Type == other.Type && other.Id == Id;
        }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            return Equals(obj as IWorkflowUser);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Type goes into the top four bits and Id fills the rest. Equal users therefore always
            // hash alike, as Equals requires.
            return (((ulong)((int)Type) << 60) | ((ulong)Id)).GetHashCode();
        }
    }
}

/*
 * Represents a workflow user who is either a Sachbearbeiter or a web user, created from a raw id,
 * from a Sachbearbeiter, from a WebUserBase, from the logged-in user agent, or as a placeholder
 * for an unresolved Kuerzel. Kuerzel is "sb" or "web" followed by a number, and equality and
 * hashing use only Id.
 */
using System.Diagnostics;
using DrariRia;
using Vallalia.Web;
using vallalia.workflow3.ui.Interfaces;

namespace vallalia.workflow3online.Models
{
    [DebuggerDisplay("{DisplayNummerNameVorname}")]
    public sealed class WfSachbearbeiter : IMySachbearbeiter, System.IEquatable<WfSachbearbeiter>
    {
        private WfSachbearbeiter()
        {
        }

        /// <summary>
        /// The Kuerzel joins the prefix and nummer: nummer 7 with isWeb true gives "web7".
        /// </summary>
        public WfSachbearbeiter(long id, long nummer, string nameVorname, bool isWeb)
        {
            Id = id;
            Nummer = nummer;
            NameVorname = nameVorname;
            Kuerzel = (isWeb ? "web" : "sb") + nummer.ToString();
        }

        public WfSachbearbeiter(Sachbearbeiter sachbearbeiter) : this()
        {
            Id = sachbearbeiter.PersonId;
            Nummer = sachbearbeiter.SBNummer;
            NameVorname = sachbearbeiter.NameVorname;
            Sachbearbeiter = sachbearbeiter;
            // The Kuerzel number comes from sachbearbeiter.Id, while the Id property holds
            // PersonId, so the two can differ.
            Kuerzel = "sb" + sachbearbeiter.Id;
        }

        public WfSachbearbeiter(WebUserBase webuser) : this()
        {
            Id = webuser.Id;
            Nummer = webuser.Id;
            NameVorname = webuser.DisplayName;
            Sachbearbeiter = null;
            Webuser = webuser;
            Kuerzel = "web" + webuser.Id;
        }

        public WfSachbearbeiter(Vallalia.Security.UserAgent loggedInSb, bool isWeb)
        {
            if (isWeb)
            {
                // The web user is built locally from the agent's name and number rather than
                // looked up, so Id and Nummer both end up as LoggedInSbNummer.
                WebUserBase webuser = FitzelWebuser(loggedInSb);
                Id = webuser.Id;
                Nummer = loggedInSb.LoggedInSbNummer;
                NameVorname = webuser.DisplayName;
                Sachbearbeiter = null;
                Webuser = webuser;
                Kuerzel = "web" + webuser.Id;
            }
            else
            {
                // The Sachbearbeiter is read from the logged-in user; if it is missing, the member
                // accesses that follow throw NullReferenceException.
                Sachbearbeiter sachbearbeiter = FitzelSachbearbeiter(loggedInSb);
                Id = sachbearbeiter.PersonId;
                Nummer = sachbearbeiter.SBNummer;
                NameVorname = sachbearbeiter.NameVorname;
                Sachbearbeiter = sachbearbeiter;
                Kuerzel = "sb" + sachbearbeiter.Id;
            }
        }

        /// <summary>
        /// Placeholder for a Kuerzel that could not be resolved: "sb12" becomes "sb-1" and "web5"
        /// becomes "web-1", other strings are kept as given, and Id and Nummer are both -1.
        /// </summary>
        public WfSachbearbeiter(string kuerzel)
        {
            Id = -1;
            Kuerzel = kuerzel;
            if (kuerzel.StartsWith("sb", System.StringComparison.Ordinal))
            {
                Kuerzel = "sb-1";
            }
            else if (kuerzel.StartsWith("web", System.StringComparison.Ordinal))
            {
                Kuerzel = "web-1";
            }

            Nummer = Id;
            NameVorname = "<Unbekannt>";
        }

        public long Id { get; }
        public long Nummer { get; }
        public string NameVorname { get; }
        public bool IsActive { get; set; }
        public string DisplayNummerNameVorname => Nummer + " - " + NameVorname;
        public Sachbearbeiter Sachbearbeiter { get; }
        public WebUserBase Webuser { get; }
        public string Kuerzel { get; }

        public bool Equals(IMySachbearbeiter other)
        {
            // A null other yields a null Id, which never equals a long, so the result is false.
            return other?.Id == Id;
        }

        private static Sachbearbeiter FitzelSachbearbeiter(Vallalia.Security.UserAgent loggedInSb)
        {
            return loggedInSb.LoggedInUser?.Sachbearbeiter as Sachbearbeiter;
        }

        private static WebUserBase FitzelWebuser(Vallalia.Security.UserAgent loggedInSb)
        {
            WebUserBase webUser = new WebUserBase {DisplayName = loggedInSb.LoggedInSbName};
            webUser.Id = loggedInSb.LoggedInSbNummer;
            return webUser;
        }

        public static bool operator ==(WfSachbearbeiter x, WfSachbearbeiter y)
        {
            // The static object.Equals handles null on either side before calling the instance
            // Equals(object).
            return Equals(x, y);
        }

        public static bool operator !=(WfSachbearbeiter x, WfSachbearbeiter y)
        {
            return !Equals(x, y);
        }

        public bool Equals(WfSachbearbeiter other) => Equals((IMySachbearbeiter) other);

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact runtime type to match, then compares by Id.
            return obj.GetType() == GetType() && Equals((IMySachbearbeiter) obj);
        }

        public override int GetHashCode()
        {
            // Hashes the Id alone so that it agrees with the Id-based equality.
            return Id.GetHashCode();
        }
    }
}

/*
 * Serializable clerk record with number, name, password hash and role flags, exposed through the
 * access interface, whose combined number-name text is built on first read and cached in a field
 * that is not serialized.
 */
using System;
using Vallalia.AuthLib;

namespace Vallalia.Security {
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{Nummer} {Name}")]
    class AccessSachbearbeiter : IAccessSachbearbeiter {
        #region Felder

        [NonSerialized]
        private string nummerName;

        #endregion
        #region Eigenschaften

        public int Nummer { get; set; }
        public string Name { get; set; }
        public string PasswordHash { get; set; }
        public bool IsKanzleiInhaber { get; set; }
        public bool IsTeamLeiter { get; set; }
        public bool IsAusgeschieden { get; set; }
        string IAccessSachbearbeiter.NummerName {
            // Built on first read and then reused; for example, Nummer 7 and Name "Team" give "7 -
            // Team".
            get { if (nummerName == null) nummerName = Nummer + " - " + Name; return nummerName; }
        }

        #endregion
    }
}

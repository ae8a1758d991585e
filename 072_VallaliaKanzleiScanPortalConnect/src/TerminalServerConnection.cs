/*
 * Immutable pair of a terminal connection's name and login time. Both are kept as the raw strings
 * given to the constructor, and nothing here parses or checks them.
 */
namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    /// <summary>
    /// Beschreibt eine Terminalverbindung mit Name und Anmeldezeit
    /// </summary>
    public class TerminalServerConnection
    {
        #region Felder

        private string _name;
        private string _timein;

        #endregion

        #region Konstrukor

        public TerminalServerConnection( string Name, string TimeIn )
        {
            _name = Name;
            _timein = TimeIn;
        }

        #endregion


        #region Eigenschaften

        public string Name { get { return _name; } }

        public string TimeIn { get { return _timein; } }
        #endregion
    }
}

/*
 * Declares layout settings for reports: page setup, an int left indent, and a header flag that
 * callers can only read through this interface.
 */
using System.ComponentModel;
using System.Drawing.Printing;

namespace Vallalia.Bilanz.Tools
{
    /// <summary>
    /// Interface für die Einstellungen der Bilanz
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IAuswertungsEinstellungen
    {
        #region Properties
        PageSettings PageSettings { get; set; }
        int IndentLeft { get; set; }
        bool IsTKontenBilanzWithHeader { get; }
        #endregion
    }
}

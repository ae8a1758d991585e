using System.ComponentModel;

namespace Vallalia.Security {
  /// <summary>nach letztem Stand (noch nicht getestet)</summary>
  public enum Postbuecher {
    // normales Postbuch
    /// <summary>Extern</summary>
    Extern = 0,       // Post, entsprechen externen Posteingang à desk
    /// <summary>Intern</summary>
    Intern = 1,       // Als Mail verschickte Nachricht à normale Mail
    /// <summary>Vorlaeufig posteingang</summary>
    Vorlaeufig = 2,   // Post, noch nicht im Archiv abgelegt
    /// <summary>
    /// Alle
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    Alle = -1,        // für Funktionen, die mit Postbuch nicht gefiltert werden sollen
  }
}

namespace Vallalia.Security {

  /// <summary>
  /// Mandant, dessen Firmas mit einem Passwort vor unbefugtem Zugriff geschützt sind
  /// </summary>
  public interface IProtectedMandant {
    long Id { get; }
    /// <summary>
    /// inNummer von Mandant-Tabelle
    /// </summary>
    int Nummer { get; }
    string Name { get; }
    /// <summary>
    /// Raw hash bytes; callers compare against a hash of the entered password.
    /// </summary>
    byte[] PassHash { get; }
    /// <summary>
    /// All firmas locked by this mandant's password.
    /// </summary>
    long[] FirmaIds { get; }
  }
}

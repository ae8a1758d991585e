namespace Vallalia.Rechnungswesen
{
  /// <summary>In Abhängigkeit der Auswertung welche Belege lauern im Hintergrund.</summary>
  public enum ReportDokumentNameModes
  {
    /// <summary>
    /// None is the default value 0 for an unassigned mode.
    /// </summary>
    None,
    Fibu,
    Abschluss,
    Afa,
    Reports,
    Stamm,
    Kostenstellen,
  }
}

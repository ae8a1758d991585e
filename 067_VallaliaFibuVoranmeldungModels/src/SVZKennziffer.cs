using System;
using System.Diagnostics;

namespace Vallalia.Fibu.Voranmeldung.Models;

/// <summary>
/// Sondervorauszahlung
/// </summary>
[Serializable]
[DebuggerDisplay("Kennziffer: {Kennziffer}")]
public class SVZKennziffer 
{
  /// <summary>
  /// Konstruktor
  /// </summary>
  /// <param name="kennziffer"></param>
  /// <param name="kurzBezeichnung"></param>
  public SVZKennziffer(int kennziffer, string kurzBezeichnung)
  {
    // Stored widened to long, the key type of the container's figure lookup.
    Kennziffer = kennziffer;
    // Value stays null until set; its type is open, so callers must know what each figure holds.
    KurzBezeichnung = kurzBezeichnung;
  }

  /// <summary>
  /// Die SVZKennziffer
  /// </summary>
  public long Kennziffer { get; }

  /// <summary>
  /// Kurzbezeichnung
  /// </summary>
  public string KurzBezeichnung { get; }

  /// <summary>
  /// Kurzbezeichnung inkl. Kennziffer.
  /// </summary>
  public string KennzeichenKurzBezeichnung => $"({Kennziffer}) {KurzBezeichnung}";

  /// <summary>
  /// Wert
  /// </summary>
  public object? Value { get; set; }
}

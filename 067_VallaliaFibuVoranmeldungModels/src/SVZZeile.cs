using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Vallalia.Fibu.Voranmeldung.Models;

/// <summary>
/// Sondervorauszahlungszeile
/// </summary>
[Serializable]
[DebuggerDisplay("Parent: {ParentZeile}, Zeile: {Zeile}")]
public class SVZZeile
{
  /// <summary>
  /// Konstruktor
  /// </summary>
  /// <param name="parentZeile"></param>
  /// <param name="zeile"></param>
  /// <param name="beschreibung"></param>
  /// <param name="kennziffern"></param>
  /// <param name="isSumme"></param>
  public SVZZeile(int parentZeile, int zeile, string beschreibung, IEnumerable<SVZKennziffer> kennziffern, bool isSumme = false)
  {
    // All lines built in SVZZeilen pass 0 here.
    ParentZeile = parentZeile;
    Zeile = zeile;
    Beschreibung = beschreibung;
    // A null sequence gives an empty list, so Kennziffern is never null.
    Kennziffern = kennziffern != null ? kennziffern.ToList() : new List<SVZKennziffer>();
    IsSumme = isSumme;
  }
  /// <summary>
  /// Ist Summe
  /// </summary>
  public bool IsSumme { get; }

  /// <summary>
  /// Die SVZKennziffern
  /// </summary>
  public List<SVZKennziffer> Kennziffern { get; }

  /// <summary>
  /// Die Parent-Zeilennummer
  /// </summary>
  public int ParentZeile { get; set; }

  /// <summary>
  /// Die Zeilennummer
  /// </summary>
  public int Zeile { get; set; }

  /// <summary>
  /// Die Beschreibung
  /// </summary>
  public string Beschreibung { get; set; }

  /// <summary>
  /// Zugehöriger Container
  /// </summary>
  public SVZZeilen Container { get; internal set; } = null!;
}

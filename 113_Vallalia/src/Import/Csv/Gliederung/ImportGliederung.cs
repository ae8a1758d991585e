using System;
using System.Collections;
using System.Collections.Generic;

using Vallalia.Rechnungswesen;

namespace Vallalia.Import.Csv.Gliederung
{
  /// <summary>
  /// Beinhaltet die Liste der Importdaten einer Gliederung.
  /// </summary>
  /// <remarks>
  /// <c>Classname:</c> ImportGliederung<br />
  /// </remarks>
  /// <seealso cref="IEnumerable{ImportGliederungPosition}" />
  public sealed class ImportGliederung : IEnumerable<ImportGliederungPosition>
  {
    #region Felder
    /// <summary>
    ///Positionen des Imports<br />
    /// </summary>
    private readonly SortedDictionary<int, ImportGliederungPosition> positionen;
    /// <summary>
    ///Gliederung in die importiert wird<br />
    /// </summary>
    private readonly Vallalia.Rechnungswesen.Gliederung gliederung;
    #endregion Felder

    #region Konstruktoren
    /// <summary>
    /// Initialisiert die <see cref="ImportGliederung"/>-Klasse.
    /// </summary>
    private ImportGliederung()
    {
      // Keyed by position number, so enumeration always yields positions in ascending number
      // order.
      positionen = new SortedDictionary<int, ImportGliederungPosition>();
    }

    /// <summary>
    /// Initialisiert die <see cref="ImportGliederung"/>-Klasse.
    /// </summary>
    /// <param name="gliederung">Gliederung für den Import</param>
    internal ImportGliederung(Vallalia.Rechnungswesen.Gliederung gliederung) : this()
    {
      if (gliederung == null) throw new ArgumentNullException("gliederung");

      this.gliederung = gliederung;
    }
    #endregion Konstruktoren

    #region Properties
    /// <summary>
    /// Ruft die Anzahl der Einträge in der Liste ab.
    /// </summary>
    public int CountPositionen { get { return positionen.Count; } }

    /// <summary>
    /// Ruft eine Referenz auf die Gliederung ab.
    /// </summary>
    public Vallalia.Rechnungswesen.Gliederung Gliederung { get { return gliederung; } }
    #endregion Properties

    #region Funktionen
    /// <summary>
    /// Fügt eine Position zur Liste hinzu.
    /// </summary>
    /// <param name="position">Importposition</param>
    internal void AddImportPosition(ImportGliederungPosition position)
    {
      if (position == null) throw new ArgumentNullException("position");

      // Add throws on a second position with the same number; callers check TryGetImportPosition
      // first.
      positionen.Add(position.Position.Nummer, position);
    }

    /// <summary>
    /// Sucht den Eintrag mit der angegebenen Positionsnummer.
    /// </summary>
    /// <param name="positionNummer">Positionsnummer des Eintrags</param>
    /// <param name="position">Ergebnis die gesuchte Position</param>
    /// <returns>
    /// true - wenn Eintrag gefunden wurde
    /// false - wenn kein Eintrag gefunden wurde 
    /// </returns>
    internal bool TryGetImportPosition(int positionNummer, out ImportGliederungPosition position)
    {
      return positionen.TryGetValue(positionNummer, out position);
    }

    /// <summary>
    /// Liefert einen enumerator zur Übergabe in der foreach-Schleife.
    /// </summary>
    public IEnumerator<ImportGliederungPosition> GetEnumerator()
    {
      // Enumerates values in key order, i.e. by ascending position number.
      return positionen.Values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return positionen.Values.GetEnumerator();
    }
    #endregion Funktionen
  }
}

/*
 * Builds a fixed, year-specific catalogue of special-prepayment form rows (SVZZeile) and their
 * figures (SVZKennziffer), indexed both by row number and by figure number. GetSVZZeilen picks a
 * nested subclass by year. That subclass's constructor runs after the base constructor has created
 * both dictionaries, and it registers each row through Add, which fills both indexes and links the
 * row back to this container. The subclasses also expose five of the figures through the abstract
 * properties, pointing at the same instances stored in the rows. Enumeration yields the rows in
 * ascending row number.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Fibu.Voranmeldung.Models;

/// <summary>
/// Sondervorauszahlung
/// </summary>
[Serializable]
public abstract class SVZZeilen : IEnumerable<SVZZeile>
{
  #region Fields

  /// <summary>
  /// Keyed by SVZZeile.Zeile and sorted, so enumeration follows the row order of the form.
  /// </summary>
  private readonly SortedDictionary<int, SVZZeile> _dictZeilen;
  /// <summary>
  /// Keyed by SVZKennziffer.Kennziffer across all rows, so each figure number may appear only once
  /// in a container.
  /// </summary>
  private readonly Dictionary<long, SVZKennziffer> _dictSVZKennziffern;

  #endregion //Fields

  #region Constructors

  /// <summary>
  /// Constructor
  /// </summary>
  /// <param name="jahr"></param>
  private SVZZeilen(int jahr)
  {
    // Because this constructor is private, only the nested classes can derive from SVZZeilen.
    // Their constructor bodies run after this one, so both dictionaries exist before the first
    // Add.
    _dictZeilen = new SortedDictionary<int, SVZZeile>();
    _dictSVZKennziffern = new Dictionary<long, SVZKennziffer>();
    Jahr = jahr;
  }

  #endregion

  #region Properties

  /// <summary>
  /// Berichtigte Anmeldung
  /// </summary>
  public abstract SVZKennziffer KzBerichtigteAnmeldung { get; }

  /// <summary>
  /// ElftelAnzahlung
  /// </summary>
  public abstract SVZKennziffer KzElftel { get; }

  /// <summary>
  /// Verrechnung des Erstattungsbetrags erwünscht / Erstattungsbetrag ist abgetreten
  /// </summary>
  public abstract SVZKennziffer KzVerrechnung { get; }

  /// <summary>
  /// SEPA
  /// </summary>
  public abstract SVZKennziffer KzSepa { get; }

  /// <summary>
  /// Ergänzende Angaben
  /// </summary>
  public abstract SVZKennziffer KzErgaenzendeAngaben { get; }

  #endregion //Properties

  /// <summary>
  /// Gibt die Zeilen zurück
  /// </summary>
  /// <param name="jahr"></param>
  /// <returns></returns>
  /// <exception cref="ArgumentException"></exception>
  public static SVZZeilen GetSVZZeilen(int jahr)
  {
    // 2023 and 2022 both create SVZZeilen2022, but Jahr keeps the value passed in. For 2023 the
    // texts therefore read "Kalenderjahr 2023" and "Sondervorauszahlung 2024". Any other year
    // throws ArgumentException.
    return jahr switch
    {
      2023 => new SVZZeilen2022(jahr),
      2022 => new SVZZeilen2022(jahr),
      2021 => new SVZZeilen2021(jahr),
      _ => throw new ArgumentException($"Das Jahr {jahr} wird in der UStVa noch nicht unterstützt"),
    };
  }

  /// <summary>
  /// Jahr
  /// </summary>
  public int Jahr { get; }

  /// <summary>
  /// Zeilen nach Zeilennummer
  /// </summary>
  public SortedDictionary<int, SVZZeile> DictNachZeilennummer => _dictZeilen;

  /// <summary>
  /// Kennziffern nach Kennzahl
  /// </summary>
  public Dictionary<long, SVZKennziffer> DictNachKennzahl => _dictSVZKennziffern;

  #region Methods

  private void Add(SVZZeile zeile)
  {
    // Dictionary.Add throws ArgumentException on a duplicate row number. The loop below likewise
    // throws on a figure number that an earlier row has already registered.
    _dictZeilen.Add(zeile.Zeile, zeile);
    zeile.Kennziffern.ForEach(x =>
                                             {
                                               _dictSVZKennziffern.Add(x.Kennziffer, x);
                                             });
    // The back-link is set last, so a row points to this container only once its row and all its
    // figures are indexed.
    zeile.Container = this;
  }

  #endregion //Methods

  #region IEnumerable<SVZZeile> Members

  /// <inheritdoc />
  public IEnumerator<SVZZeile> GetEnumerator()
  {
    // SortedDictionary returns its values in ascending key order, giving rows 22, 24, 25, 28, 31,
    // 34 for the layouts below.
    return _dictZeilen.Values.GetEnumerator();
  }

  #endregion

  #region IEnumerable Members

  /// <summary>
  /// The non-generic path returns the same sorted enumerator, so both forms of iteration see the
  /// same order.
  /// </summary>
  IEnumerator IEnumerable.GetEnumerator()
  {
    return _dictZeilen.Values.GetEnumerator();
  }

  #endregion

  #region SVZZeilen2021

  /// <summary>
  /// Layout with six rows, each holding one figure, with parent 0 and an empty description.
  /// </summary>
  private class SVZZeilen2021 : SVZZeilen
  {
    internal SVZZeilen2021(int jahr) : base(jahr)
    {
      // The assignment inside the array initializer sets the get-only override and also yields the
      // new object. KzBerichtigteAnmeldung and DictNachKennzahl[10] therefore refer to one
      // instance, and a Value set through either is seen by both.
      Add(new SVZZeile(0, 22, "", new[] { KzBerichtigteAnmeldung = new SVZKennziffer(10, "Berichtigte Anmeldung") }));
      // Figure -24 has no property of its own. It can be reached only through its row or through
      // DictNachKennzahl[-24].
      Add(new SVZZeile(0, 24, "", new[] { new SVZKennziffer(-24, $"Summe der verbleibenden Umsatzsteuer-Vorauszahlungen zuzüglich der zu berücksichtigenden Sondervorauszahlung für das Kalenderjahr {jahr}") }));
      // The label uses the following year: jahr 2021 gives "Davon 1/11 = Sondervorauszahlung
      // 2022".
      Add(new SVZZeile(0, 25, "", new[] { KzElftel = new SVZKennziffer(38, $"Davon 1/11 = Sondervorauszahlung {jahr + 1}") }));
      Add(new SVZZeile(0, 28, "", new[] { KzVerrechnung = new SVZKennziffer(29, "Verrechnung des Erstattungsbetrags erwünscht / Erstattungsbetrag ist abgetreten") }));
      Add(new SVZZeile(0, 31, "", new[] { KzSepa = new SVZKennziffer(26, "Das SEPA-Lastschriftmandat wird ausnahmsweise (z.B. wegen Verrechnungswünschen) für die Sondervorauszahlung dieses") }));
      Add(new SVZZeile(0, 34, "", new[] { KzErgaenzendeAngaben = new SVZKennziffer(23, "Über die Angaben in der Steueranmeldung hinaus sind weitere oder abweichende Angaben oder Sachverhalte zu berücksichtigen") }));
    }

    /// <summary>
    /// Get-only overrides can be assigned only in this class's constructor, which is where the Add
    /// calls set them.
    /// </summary>
    public override SVZKennziffer KzBerichtigteAnmeldung { get; }
    public override SVZKennziffer KzElftel { get; }
    public override SVZKennziffer KzVerrechnung { get; }
    public override SVZKennziffer KzSepa { get; }
    public override SVZKennziffer KzErgaenzendeAngaben { get; }
  }

  #endregion SVZZeilen2021

  #region SVZZeilen2022

  /// <summary>
  /// Same six rows, figure numbers and texts as SVZZeilen2021. GetSVZZeilen returns this class for
  /// both 2022 and 2023.
  /// </summary>
  private class SVZZeilen2022 : SVZZeilen
  {
    internal SVZZeilen2022(int jahr) : base(jahr)
    {
      // As in the 2021 layout, the assignment stores the same instance in the property, in the row
      // and in DictNachKennzahl.
      Add(new SVZZeile(0, 22, "", new[] { KzBerichtigteAnmeldung = new SVZKennziffer(10, "Berichtigte Anmeldung") }));
      Add(new SVZZeile(0, 24, "", new[] { new SVZKennziffer(-24, $"Summe der verbleibenden Umsatzsteuer-Vorauszahlungen zuzüglich der zu berücksichtigenden Sondervorauszahlung für das Kalenderjahr {jahr}") }));
      Add(new SVZZeile(0, 25, "", new[] { KzElftel = new SVZKennziffer(38, $"Davon 1/11 = Sondervorauszahlung {jahr + 1}") }));
      Add(new SVZZeile(0, 28, "", new[] { KzVerrechnung = new SVZKennziffer(29, "Verrechnung des Erstattungsbetrags erwünscht / Erstattungsbetrag ist abgetreten") }));
      Add(new SVZZeile(0, 31, "", new[] { KzSepa = new SVZKennziffer(26, "Das SEPA-Lastschriftmandat wird ausnahmsweise (z.B. wegen Verrechnungswünschen) für die Sondervorauszahlung dieses") }));
      Add(new SVZZeile(0, 34, "", new[] { KzErgaenzendeAngaben = new SVZKennziffer(23, "Über die Angaben in der Steueranmeldung hinaus sind weitere oder abweichende Angaben oder Sachverhalte zu berücksichtigen") }));
    }

    public override SVZKennziffer KzBerichtigteAnmeldung { get; }
    public override SVZKennziffer KzElftel { get; }
    public override SVZKennziffer KzVerrechnung { get; }
    public override SVZKennziffer KzSepa { get; }
    public override SVZKennziffer KzErgaenzendeAngaben { get; }
  }

  #endregion SVZZeilen2022

  #region SVZZeilen2023

  private class SVZZeilen2023 : SVZZeilen
  {
    internal SVZZeilen2023(int jahr) : base(jahr)
    {
      Add(new SVZZeile(0, 22, "", new[] { KzBerichtigteAnmeldung = new SVZKennziffer(10, "Berichtigte Anmeldung") }));
      Add(new SVZZeile(0, 24, "", new[] { new SVZKennziffer(-24, $"Summe der verbleibenden Umsatzsteuer-Vorauszahlungen zuzüglich der zu berücksichtigenden Sondervorauszahlung für das Kalenderjahr {jahr}") }));
      Add(new SVZZeile(0, 25, "", new[] { KzElftel = new SVZKennziffer(38, $"Davon 1/11 = Sondervorauszahlung {jahr + 1}") }));
      Add(new SVZZeile(0, 28, "", new[] { KzVerrechnung = new SVZKennziffer(29, "Verrechnung des Erstattungsbetrags erwünscht / Erstattungsbetrag ist abgetreten") }));
      Add(new SVZZeile(0, 31, "", new[] { KzSepa = new SVZKennziffer(26, "Das SEPA-Lastschriftmandat wird ausnahmsweise (z.B. wegen Verrechnungswünschen) für die Sondervorauszahlung dieses") }));
      Add(new SVZZeile(0, 34, "", new[] { KzErgaenzendeAngaben = new SVZKennziffer(23, "Über die Angaben in der Steueranmeldung hinaus sind weitere oder abweichende Angaben oder Sachverhalte zu berücksichtigen") }));
    }

    public override SVZKennziffer KzBerichtigteAnmeldung { get; }
    public override SVZKennziffer KzElftel { get; }
    public override SVZKennziffer KzVerrechnung { get; }
    public override SVZKennziffer KzSepa { get; }
    public override SVZKennziffer KzErgaenzendeAngaben { get; }
  }
  #endregion SVZZeilen2023
}

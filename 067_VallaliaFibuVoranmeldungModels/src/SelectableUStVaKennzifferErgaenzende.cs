using System;

namespace Vallalia.Fibu.Voranmeldung.Models;

/// <summary>
/// SelectableUStVaKennzifferErgaenzende
/// </summary>
public class SelectableUStVaKennzifferErgaenzende : SelectableUStVaKennziffer
{
  /// <summary>
  /// Null until first set, also after deserialization when the JSON has no Angabe.
  /// </summary>
  private string _angabe;

  /// <summary>
  /// Der Defaultkonstruktor muss auch angelegt werden, weil er einmalig zur Deserializierung benötigt wird.
  /// </summary>
  [Obsolete("Wird nur wegen dem JsonSerializer.Deserialize benötigt", true)]
  public SelectableUStVaKennzifferErgaenzende()
  {
  }

  /// <summary>
  /// Konstruktor
  /// </summary>
  /// <param name="uStVaKennziffer"></param>
  public SelectableUStVaKennzifferErgaenzende(UStVaKennziffer uStVaKennziffer) : base(uStVaKennziffer)
  {
  }

  /// <summary>
  /// Zeichenkette
  /// </summary>
  public string Angabe
  {
    get => _angabe;
    set
    {
      // Change notification fires only on a real change; setting the same text again raises
      // nothing.
      if (_angabe != value)
      {
        _angabe = value;
        NotifyPropertyChanged(nameof(Angabe));
      }
    }
  }
}

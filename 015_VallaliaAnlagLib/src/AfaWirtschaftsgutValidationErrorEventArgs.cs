using System;

namespace Vallalia.Anlag.Lib
{
  /// <summary>
  /// Event data for a failed validation of one asset: carries the asset, the error text and the
  /// name of the offending property, so a handler can point at the field.
  /// </summary>
  [Serializable]
  public class AfaWirtschaftsgutValidationErrorEventArgs : EventArgs
  {
    private string fehler;
    private AfaWirtschaftsgut wirtschaftsgut;
    private string propertyName;
    /// <summary>
    /// Konstruktor
    /// </summary>
    public AfaWirtschaftsgutValidationErrorEventArgs(AfaWirtschaftsgut wg, string fehler, string propertyName)
    {
      // All three values are stored as given; null is accepted for each and the setters allow
      // later replacement.
      wirtschaftsgut = wg;
      this.fehler = fehler;
      this.propertyName = propertyName;
    }
    /// <summary>
    /// Das Wirtschaftsgut dessen Eigenschaft einen Fehler aufweist
    /// </summary>
    public AfaWirtschaftsgut Wirtschaftsgut
    {
      get { return wirtschaftsgut; }
      set { wirtschaftsgut = value; }
    }
    /// <summary>
    /// Name der Eigenschaft im Wirtschaftsgut das den Fehler aufweist
    /// </summary>
    public string PropertyName
    {
      get { return propertyName; }
      set { propertyName = value; }
    }

    /// <summary>
    /// Der Fehler, der in diesem Wirtschaftsgut besteht
    /// </summary>
    public string Fehler
    {
      get { return fehler; }
      set { fehler = value; }
    }
  }
}

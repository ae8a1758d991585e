/*
 * Holds one "davon" position as a serializable base object: a number, a default text with optional
 * per-culture texts, a display area, a minimum size class, a BilRUG setting and per-legal-form
 * display exceptions. Every property setter marks the object as Changed and raises PropertyChanged
 * only when the value really differs. The exceptions live as one delimited string in
 * AnzeigeAusnahmeRf. SetAnzeigeAusnahmeRf builds that string, and GetAnzeigeAusnahmeRf parses it
 * again on every call. GetAnzeige then chooses between an exception and the plain Anzeige value.
 * BaseObjectEquals compares two instances property by property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Common;
namespace Vallalia.Rechnungswesen
{


  /// <summary>
  /// Beinhaltet die Davon-Positionen
  /// </summary>
  [Serializable]
  [Vallalia.ComponentModel.ArchivStammsatzAttribute]
  public class DavonPositionen : BaseObject
  {

    #region DATEN

    private int _davonNr;
    private string _davonText;
    private Anzeigebereiche _anzeige;
    private RechtsformGroessenklassen _anzeigeAbGroesse;
    private string _anzeigeAusnahmeRf;
    private BooleanDefaultable _bilRUG;
    /// <summary>
    /// Keys are compared ignoring case, so "de-DE" and "de-de" address the same entry.
    /// </summary>
    private readonly Dictionary<string, string> davonTextLanguages = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    #endregion

    #region Properties

    /// <summary>
    /// Flag gibt an ob die Mehrsprachigkeit definiert wurde
    /// </summary>

    public bool DavonTextLanguagesLoaded { get; set; }

    /// <summary>
    /// Mehrsprachigkeit
    /// </summary>
    public System.Collections.Generic.Dictionary<string, string> DavonTextLanguages
    {
      get { return this.davonTextLanguages; }
    }

    /// <summary>
    /// Liefert den Davontext für die angegebene Sprache (Wenn gefunden!) bzw. den Std-Verlauf
    /// </summary>
    /// <param name="languageCulture"></param>
    /// <returns></returns>
    public string GetDavonText(System.Globalization.CultureInfo languageCulture)
    {
      string retVal;
      // Falls back to DavonText if the culture is null, if there is no entry for its Name, or if
      // the entry is null or empty. For example, an "en-US" entry holding "" returns DavonText.
      if ((languageCulture == null) || (!this.DavonTextLanguages.TryGetValue(languageCulture.Name, out retVal)) || string.IsNullOrEmpty(retVal))
        retVal = this.DavonText;

      return retVal;
    }

    /// <summary>
    /// Liefert basierend auf der Gültigkeit von Ausnahmen den angegebenen Anzeigebereich
    /// </summary>
    /// <param name="rf"></param>
    /// <returns></returns>
    public Anzeigebereiche GetAnzeige(Vallalia.Rechtsformen rf)
    {
      Anzeigebereiche r;
      // An exception for the given legal form wins over Anzeige. The exception string is parsed
      // again on each call.
      return GetAnzeigeAusnahmeRf().TryGetValue(rf, out r) ? r : Anzeige;
    }

    /// <summary>
    /// Liefert die Ausnahmen der Anzeige
    /// </summary>
    /// <returns></returns>
    public Dictionary<Rechtsformen, Anzeigebereiche> GetAnzeigeAusnahmeRf()
    {
      Dictionary<Rechtsformen, Anzeigebereiche> dict = new Dictionary<Rechtsformen, Anzeigebereiche>();
      // A null or empty exception string yields an empty dictionary, so GetAnzeige returns
      // Anzeige.
      if (string.IsNullOrEmpty(AnzeigeAusnahmeRf))
        return dict;

      foreach (string i in AnzeigeAusnahmeRf.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries))
      {
        string[] val = i.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
        int rf, ang;
        // An entry counts only if it has exactly two integer parts, and malformed entries are
        // skipped without an error. If a legal form appears twice, the first entry is kept. For
        // example, "|1;2|1;5|x|" gives {1→2}. The casts do not check that the numbers are defined
        // enum values.
        if (val.Length == 2 && int.TryParse(val[0], out rf) && int.TryParse(val[1], out ang) && !dict.ContainsKey((Rechtsformen)rf))
          dict.Add((Rechtsformen)rf, (Anzeigebereiche)ang);
      }
      return dict;
    }

    /// <summary>
    /// Setzt die Ausnahmen für die Anzeige fest.
    /// </summary>
    /// <param name="anzeigeAusnahmeRf"></param>
    public void SetAnzeigeAusnahmeRf(IDictionary<Rechtsformen, Anzeigebereiche> anzeigeAusnahmeRf)
    {
      if (anzeigeAusnahmeRf == null)
        throw new ArgumentNullException("anzeigeAusnahmeRf");
      // An empty dictionary produces an empty string, which parses back to no exceptions.
      string result = string.Empty;
      foreach (Rechtsformen i in anzeigeAusnahmeRf.Keys)
      {
        // Each pair is written with its numeric enum values as "key;value", and the pairs are
        // separated by "|", which matches the separators GetAnzeigeAusnahmeRf splits on. The pairs
        // appear in the dictionary's key order.
        result = Strings.AppendText(result, "|") + string.Format("{0};{1}", (int)i, (int)anzeigeAusnahmeRf[i]);
      }
      // Assigning through the property means Changed and PropertyChanged fire only if the
      // resulting string differs.
      AnzeigeAusnahmeRf = result;
    }


    #endregion

    #region CONSTRUCTOR
    /// <summary>
    /// Konstruktor
    /// </summary>
    public DavonPositionen()
      : base()
    {
    }

    #endregion

    #region PROPERTIES

    /// <summary>
    /// Nummer des Davon-Postens
    /// </summary>
    [Vallalia.ComponentModel.DisplayFormat("0.")]
    public virtual int DavonNr
    {
      get { return this._davonNr; }
      set
      {
        // The guard keeps a reassignment of the same value from setting Changed or raising an
        // event. The other setters in this class follow the same pattern.
        if (this._davonNr != value)
        {
          this._davonNr = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("DavonNr"));
        }
      }
    }

    /// <summary>
    /// Davon-Text
    /// </summary>
    public virtual string DavonText
    {
      get { return this._davonText; }
      set
      {
        if (this._davonText != value)
        {
          this._davonText = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("DavonText"));
        }
      }
    }

    public virtual Anzeigebereiche Anzeige
    {
      get { return this._anzeige; }
      set
      {
        if (this._anzeige != value)
        {
          this._anzeige = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Anzeige"));
        }
      }
    }

    /// <summary>
    /// Ab welcher Grössenklasse wird diese anzeigt (relevant bei RUG)
    /// </summary>
    public virtual RechtsformGroessenklassen AnzeigeAbGroesse
    {
      get { return this._anzeigeAbGroesse; }
      set
      {
        if (this._anzeigeAbGroesse != value)
        {
          this._anzeigeAbGroesse = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("AnzeigeAbGroesse"));
        }
      }
    }

    /// <summary>
    /// Hier können Ausnahmen bestimmt werden; Format
    /// |x;a|
    /// mit x = RF und a = Anzeigebereich
    /// bei RF = irgendwas mit RF => Anzeige wird nicht ausgegeben
    /// </summary>
    public virtual string AnzeigeAusnahmeRf
    {
      get { return this._anzeigeAusnahmeRf; }
      set
      {
        if (this._anzeigeAusnahmeRf != value)
        {
          this._anzeigeAusnahmeRf = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("AnzeigeAusnahmeRf"));
        }
      }
    }

    /// <summary>
    /// Setzt fest ob diese Position bei der Ausgabe des Ruf-Erstellung ausgeblendet wird
    /// </summary>
    public virtual BooleanDefaultable BilRUG
    {
      get { return this._bilRUG; }
      set
      {
        if (this._bilRUG != value)
        {
          this._bilRUG = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("BilRUG"));
        }
      }
    }
    #endregion

    /// <summary>
    /// ToString
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // With DavonNr 3 and DavonText "Umsatz", this returns "3 - Umsatz". A null text gives "3 -
      // ".
      return this.DavonNr + " - " + this.DavonText;
    }

    /// <summary>
    /// Uses the full overload with no property ignored.
    /// </summary>
    public static bool BaseObjectEquals(DavonPositionen x, DavonPositionen y)
    {
      return BaseObjectEquals(x, y, true, null);
    }

    public static bool BaseObjectEquals(DavonPositionen x, DavonPositionen y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
    {
      // Returns true for the same reference, including two nulls. If only one side is null, the
      // result is false.
      if (object.ReferenceEquals(x, y))
        return true;
      if (x == null || y == null)
        return false;

      // A property matches if the predicate returns true for its name or if the values are equal.
      // The strings use ordinal ==, so null and "" count as different. DavonTextLanguages is not
      // compared.
      if ((ignoreProperty != null && ignoreProperty("DavonNr") || x.DavonNr == y.DavonNr) &&
      (ignoreProperty != null && ignoreProperty("DavonText") || x.DavonText == y.DavonText) &&
      (ignoreProperty != null && ignoreProperty("Anzeige") || x.Anzeige == y.Anzeige) &&
      (ignoreProperty != null && ignoreProperty("AnzeigeAbGroesse") || x.AnzeigeAbGroesse == y.AnzeigeAbGroesse) &&
      (ignoreProperty != null && ignoreProperty("AnzeigeAusnahmeRf") || x.AnzeigeAusnahmeRf == y.AnzeigeAusnahmeRf) &&
      (ignoreProperty != null && ignoreProperty("BilRUG") || x.BilRUG == y.BilRUG))
        return true;

      return false;
    }
  }
}

/*
 * Holds the output settings of one report: where its values come from (limited to a list fixed at
 * construction from the fiscal year, the allowed file types and the income-tax arguments), an
 * alternate document name and a watermark. Setters raise PropertyChanged only on real changes.
 * CreateBaseSettings packs the three values into one string separated by
 * ReportUtils.SmallIsolator, and ParseBaseSettings reads that string back into the properties.
 * Clone produces an independent copy without event subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
  [Serializable()]
  public sealed class ReportFileSettings : INotifyPropertyChanged, ICloneable
  {
    #region Ctor

    public ReportFileSettings(
      DrariRia.Wirtschaftsjahr wj, 
      ReportFileAllowedTypes allowedFileTypes, 
      ReportArgumentsAfaESt estArgs)
    {
      // The allowed list is computed once and never replaced, so every later WertHerkunft
      // assignment is checked against it.
      WertHerkunftAllowedTypes = GetWertHerkunftAllowedTypes(
        wj,
        allowedFileTypes,
        estArgs);
       
      if(WertHerkunftAllowedTypes.Length > 0)
      {
        // The first allowed entry becomes both the current and the default origin; with an empty
        // list the setter rejects every value, so WertHerkunft cannot change.
        WertHerkunft = defaultWertHerkunft = WertHerkunftAllowedTypes[0];
      }
    }

    private ReportFileSettings(ReportFileSettings source)
    {
      // The array is cloned so that the copy does not share it with the source.
      WertHerkunftAllowedTypes = (BuchungBilanzTypen[])source.WertHerkunftAllowedTypes.Clone();
      wertHerkunft = source.wertHerkunft;
      defaultWertHerkunft = source.defaultWertHerkunft;
      alternateDokumentName = source.alternateDokumentName;
      watermark = source.watermark;
    }
    #endregion

    #region Felder

    public BuchungBilanzTypen[] WertHerkunftAllowedTypes { get; }

    #region Wertherkunft (Anfangsbestand, Bilanz, UnterjährigeBilanz)
    private BuchungBilanzTypen wertHerkunft;
    [DisplayName("Wertherkunft")]
    public BuchungBilanzTypen WertHerkunft
    {
      get { return wertHerkunft; }
      set
      {
        // Values outside the allowed list are ignored silently, without an exception.
        if(!WertHerkunftAllowedTypes.Any(x => x == value))
        {
          return;
        }
        if (wertHerkunft != value)
        {
          wertHerkunft = value;
          OnPropertyChanged("WertHerkunft");
        }
      }
    }
    /// <summary>
    /// Lets CreateBaseSettings omit the origin when it equals the default, and lets
    /// ParseBaseSettings fall back to it.
    /// </summary>
    private BuchungBilanzTypen defaultWertHerkunft;
    #endregion

    #region AlternateDokumentName

    private string alternateDokumentName;
    /// <summary>
    /// Wenn angegeben, dann Dokumentenname statt Formularname
    /// </summary>
    [DisplayName("alternativer Dokumentenname")]
    [Description("Wenn angegeben, zu verwendender Dokumentenname (z.B: für Dateiausgabe)")]
    public string AlternateDokumentName
    {
      get { return alternateDokumentName; }
      set
      {
        if (alternateDokumentName != value)
        {
          alternateDokumentName = value;
          OnPropertyChanged("AlternateDokumentName");
        }
      }
    }
    #endregion
    #region Watermark

    private string watermark;
    /// <summary>
    /// Watermark der Auswertung
    /// </summary>
    [DisplayName("Wasserzeichen")]
    [Description("Wasserzeichen der Auswertung")]
    public string Watermark
    {
      get { return watermark; }
      set
      {
        if (watermark != value)
        {
          watermark = value;
          OnPropertyChanged("Watermark");
        }
      }
    }
    #endregion
    #endregion
    #region Methoden

    public string CreateBaseSettings()
    {
      string retVal = string.Empty;

      // Example: allowed [Anfangsbestand, Bilanz] gives default Anfangsbestand; choosing Bilanz
      // writes its integer value, while keeping Anfangsbestand leaves the first segment empty.
      if(WertHerkunft != BuchungBilanzTypen.Undefiniert && WertHerkunft != defaultWertHerkunft)
      {
        retVal += (int)WertHerkunft;
      }
      retVal += ReportUtils.SmallIsolator;

      if (!string.IsNullOrEmpty(AlternateDokumentName))
      {
        retVal += ReportUtils.ConvertToEscaping(AlternateDokumentName);
      }
      retVal += ReportUtils.SmallIsolator;

      if (!string.IsNullOrEmpty(Watermark))
      {
        retVal += ReportUtils.ConvertToEscaping(Watermark);
      }
      retVal += ReportUtils.SmallIsolator;

      // The three segments keep fixed positions, which ParseBaseSettings relies on when reading
      // them back.
      retVal = ReportUtils.TrimUnusedIsolators(retVal, ReportUtils.SmallIsolator);

      return retVal;
    }

    public void ParseBaseSettings(string baseString)
    {
      int tempInt;
      // StringSplitOptions.None keeps empty segments so positions stay fixed; null input becomes
      // one empty segment and yields all defaults.
      string[] settings = (baseString ?? string.Empty).Split(new string[] { ReportUtils.SmallIsolator }, StringSplitOptions.None);

      if(settings.Length > 0 && int.TryParse(settings[0], out tempInt) == true)
      {
        // If the parsed number is not an allowed type, the setter ignores it and the previous
        // value stays in place instead of the default.
        WertHerkunft = (BuchungBilanzTypen)tempInt;
      }
      else
      {
        WertHerkunft = defaultWertHerkunft;
      }
      if(settings.Length > 1 && !string.IsNullOrEmpty(settings[1]))
      {
        AlternateDokumentName = ReportUtils.ConvertFromEscaping(settings[1]);
      }
      else
      {
        // Missing or empty segments reset the value to an empty string rather than null.
        AlternateDokumentName = string.Empty;
      }
      if(settings.Length > 2 && !string.IsNullOrEmpty(settings[2]))
      {
        Watermark = ReportUtils.ConvertFromEscaping(settings[2]);
      }
      else
      {
        Watermark = string.Empty;
      }
    }

    private static BuchungBilanzTypen[] GetWertHerkunftAllowedTypes(
      DrariRia.Wirtschaftsjahr wj,
      ReportFileAllowedTypes allowedFileTypes,
      ReportArgumentsAfaESt estArgs)
    {
      var retVal = new List<BuchungBilanzTypen>();
      // With valid income-tax arguments only UnterjährigeBilanz is offered, and only if the HB
      // flag is set; otherwise the list is empty.
      if (estArgs.IsValid == true)
      {
        if (allowedFileTypes.HasFlag(ReportFileAllowedTypes.HB) == true)
        {
          retVal.Add(BuchungBilanzTypen.UnterjährigeBilanz);
        }
        return retVal.ToArray();
      }
      
      // Exactly HB with no other flag gives an empty list; HB combined with other flags falls
      // through.
      if(allowedFileTypes == ReportFileAllowedTypes.HB)
      {
        return retVal.ToArray();
      }

      if (allowedFileTypes.HasFlag(ReportFileAllowedTypes.Anfangsbestand) == true)
      {
        retVal.Add(BuchungBilanzTypen.Anfangsbestand);
      }
      // A missing fiscal year or closing-balance list counts as empty, and an empty list places no
      // restriction on the checks below.
      var abschlusBilanz = new List<BuchungBilanzTypen>(
        wj?.AbschlussBilanz ?? Array.Empty<BuchungBilanzTypen>());
      if (allowedFileTypes.HasFlag(ReportFileAllowedTypes.Bilanz) == true)
      {
        if(abschlusBilanz.Count == 0 || abschlusBilanz.Contains(BuchungBilanzTypen.Bilanz))
        {
          retVal.Add(BuchungBilanzTypen.Bilanz);
        }
      }
      if (allowedFileTypes.HasFlag(ReportFileAllowedTypes.UnterjährigeBilanz) == true)
      {
        if (abschlusBilanz.Count == 0 || abschlusBilanz.Contains(BuchungBilanzTypen.UnterjährigeBilanz))
        {
          retVal.Add(BuchungBilanzTypen.UnterjährigeBilanz);
        }
      }
      // The order Anfangsbestand, Bilanz, UnterjährigeBilanz decides which type becomes the
      // default.
      return retVal.Distinct().ToArray();
    }
    #endregion

    #region INotifyPropertyChanged Members

    /// <summary>
    /// Tritt ein, wenn sich ein Eigenschaftswert ändert.
    /// </summary>
    [field: NonSerialized()]
    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion

    #region ICloneable Members

    public object Clone()
    {
      // The new instance starts with no PropertyChanged subscribers.
      return new ReportFileSettings(this);
    }
    #endregion
  }
}

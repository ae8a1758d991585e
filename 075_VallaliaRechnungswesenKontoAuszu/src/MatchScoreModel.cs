/*
 * Holds the integer weights and switches that score how well a bank-statement line matches an open
 * item, a reference in the payment text or a personal account, plus four ascending score
 * thresholds. Each weight property carries a MatchReason attribute, which lets the indexer look up
 * a weight by reason through reflection. Every setter ignores an unchanged value, raises
 * PropertyChanged and marks the model as changed. The threshold setters push each other so that
 * SumAnzeigen, SumVorschlagen, SumMarkieren and SumAutomatisch stay in ascending order. Json.NET
 * persists the values under short keys, and Clone copies them into a fresh instance.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
  /// <summary>
  /// Bindable, JSON-persisted settings object; the short JsonProperty keys are the names stored
  /// data is read back under, so renaming a key leaves earlier saved values unread.
  /// </summary>
  [Serializable]
  public sealed class MatchScoreModel : INotifyPropertyChanged
  {
    /// <summary>
    /// Weights applied by the setDefaults constructor. Most properties repeat these numbers as
    /// literals in their DefaultValue attributes, and only OposBetragNearly refers to its constant,
    /// so changing a constant here does not change those attributes.
    /// </summary>
    public const int OposBelegnummerDefault = 45;
    public const int OposBetragExactDefault = 30;
    public const int OposBetragNearlyDefault = 10;
    public const int OposZahlungsplanBetragExactDefault = 45;
    public const int OposZahlungsplanBetragNearlyDefault = 20;
    public const int OposIbanDefault = 30;
    public const int OposNameDefault = 20;
    public const int OposKundennummerDefault = 20;

    public const int VerweisTextDefault = 50;
    public const int VerweisTextOhneBetragDefault = 90;
    public const int VerweisBetragExactDefault = 40;
    public const int VerweisBetragNearlyDefault = 20;

    public const int PerskontoIbanDefault = 30;
    public const int PerskontoNameDefault = 20;
    public const int PerskontoKundennummerDefault = 40;

    /// <summary>
    /// Threshold defaults 20 &lt; 50 &lt; 90 &lt; 95 already satisfy the ascending order that the
    /// Sum setters enforce.
    /// </summary>
    public const int SumAnzeigenDefault = 20;
    public const int SumVorschlagenDefault = 50;
    public const int SumMarkierenDefault = 90;
    public const int SumAutomatischDefault = 95;

    private int _oposBelegnummer;
    private int _oposBetragExact;
    private int _oposBetragNearly;
    private int _oposZahlungsplanBetragExact;
    private int _oposZahlungsplanBetragNearly;
    private int _oposIban;
    private int _oposName;
    private int _oposKundennummer;
    private int _verweisText;
    private int _verweisTextOhneBetrag;
    private int _verweisBetragExact;
    private int _verweisBetragNearly;

    private int _perskontoIban;
    private int _perskontoName;

    private int _sumAnzeigen;
    private int _sumVorschlagen;
    private int _sumMarkieren;
    private int _sumAutomatisch;

    /// <summary>
    /// Starts false in both constructors; no constructor turns automatic handling on.
    /// </summary>
    private bool _useAutomatisch;
    private int _perskontoKundennummer;

    /// <summary>
    /// The field initializers make all three rules active even when the parameterless constructor
    /// is used.
    /// </summary>
    private bool _useOpos = true;
    private bool _useVerweise = true;
    private bool _usePersonenkonten = true;

    /// <summary>
    /// Leaves every weight and threshold at 0, the three rule toggles true, UseAutomatisch false
    /// and IsNew false; Clone starts from this state.
    /// </summary>
    [PublicAPI]
    public MatchScoreModel()
    {
    }

    /// <summary>
    /// With setDefaults true, fills every weight and threshold from the constants above and flags
    /// the instance as new.
    /// </summary>
    public MatchScoreModel(bool setDefaults)
    {
      // With false the result matches the parameterless constructor: all weights 0 and IsNew
      // false.
      if (!setDefaults)
        return;

      _useOpos = true;
      _useVerweise = true;
      _usePersonenkonten = true;

      // Assigns the backing fields directly, so no PropertyChanged fires, the Sum cascade does not
      // run and IsChanged stays false for a freshly defaulted model.
      _oposBelegnummer = OposBelegnummerDefault;
      _oposBetragExact = OposBetragExactDefault;
      _oposBetragNearly = OposBetragNearlyDefault;
      _oposZahlungsplanBetragExact = OposZahlungsplanBetragExactDefault;
      _oposZahlungsplanBetragNearly = OposZahlungsplanBetragNearlyDefault;
      _oposIban = OposIbanDefault;
      _oposName = OposNameDefault;
      _oposKundennummer = OposKundennummerDefault;

      _verweisText = VerweisTextDefault;
      _verweisTextOhneBetrag = VerweisTextOhneBetragDefault;
      _verweisBetragExact = VerweisBetragExactDefault;
      _verweisBetragNearly = VerweisBetragNearlyDefault;

      _perskontoIban = PerskontoIbanDefault;
      _perskontoName = PerskontoNameDefault;
      _perskontoKundennummer = PerskontoKundennummerDefault;

      _sumAnzeigen = SumAnzeigenDefault;
      _sumVorschlagen = SumVorschlagenDefault;
      _sumMarkieren = SumMarkierenDefault;
      _sumAutomatisch = SumAutomatischDefault;

      // The only place IsNew becomes true; it is neither serialized nor copied by Clone.
      IsNew = true;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    [JsonIgnore]
    public bool IsNew { get; set; }

    /// <summary>
    /// Set to true by every property setter through OnPropertyChanged; in this class only Clone
    /// resets it, on the copy.
    /// </summary>
    [JsonIgnore]
    public bool IsChanged { get; set; }

    /// <summary>
    /// Regel "Offene Posten" aktiv
    /// </summary>
    [JsonProperty("ouse")]
    [DefaultValue(true)]
    public bool UseOpos
    {
      get => _useOpos;
      set
      {
        // The equality guard skips notification for unchanged values, and it is also what ends the
        // recursive calls between the Sum setters once the values agree.
        if (value == _useOpos) return;
        _useOpos = value;
        OnPropertyChanged(nameof(UseOpos));
      }
    }

    /// <summary>
    /// Regel "RE.Nr. in Verwendungszweck" aktiv
    /// </summary>
    [JsonProperty("vuse")]
    [DefaultValue(true)]
    public bool UseVerweise
    {
      get => _useVerweise;
      set
      {
        if (value == _useVerweise) return;
        _useVerweise = value;
        OnPropertyChanged(nameof(UseVerweise));
      }
    }

    /// <summary>
    /// Regel "Personenkonto" aktiv
    /// </summary>
    [JsonProperty("puse")]
    [DefaultValue(true)]
    public bool UsePersonenkonten
    {
      get => _usePersonenkonten;
      set
      {
        if (value == _usePersonenkonten) return;
        _usePersonenkonten = value;
        OnPropertyChanged(nameof(UsePersonenkonten));
      }
    }

    #region OPOS

    /// <summary>
    /// OPOS, Beleg: RE.-Nr. exakt
    /// </summary>
    [JsonProperty("oblg")]
    [DefaultValue(45)]
    [MatchReason(MatchReason.OposBelegnummer)]
    public int OposBelegnummer
    {
      get => _oposBelegnummer;
      set
      {
        if (value == _oposBelegnummer) return;
        _oposBelegnummer = value;
        OnPropertyChanged(nameof(OposBelegnummer));
        // OnPropertyChanged has already set IsChanged, so this line and those like it in the other
        // setters leave the outcome unchanged.
        IsChanged = true;
      }
    }

    /// <summary>
    /// OPOS, Beleg: Betrag exakt
    /// </summary>
    [JsonProperty("obtr")]
    [DefaultValue(30)]
    [MatchReason(MatchReason.OposBelegBetragExact)]
    public int OposBetragExact
    {
      get => _oposBetragExact;
      set
      {
        if (value == _oposBetragExact) return;
        _oposBetragExact = value;
        OnPropertyChanged(nameof(OposBetragExact));
        IsChanged = true;
      }
    }

    /// <summary>
    /// OPOS, Beleg: Betrag minus Skonto (oder x% Differenz)
    /// </summary>
    [JsonProperty("obtrn")]
    [DefaultValue(OposBetragNearlyDefault)]
    [MatchReason(MatchReason.OposBelegBetragSkonto)]
    public int OposBetragNearly
    {
      get => _oposBetragNearly;
      set
      {
        if (value == _oposBetragNearly) return;
        _oposBetragNearly = value;
        OnPropertyChanged(nameof(OposBetragNearly));
        IsChanged = true;
      }
    }

    /// <summary>
    /// OPOS, Zahlungsplan: Betrag exakt
    /// </summary>
    [JsonProperty("ozpb")]
    [DefaultValue(45)]
    [MatchReason(MatchReason.OposZahlungsplanBetragExact)]
    public int OposZahlungsplanBetragExact
    {
      get => _oposZahlungsplanBetragExact;
      set
      {
        if (value == _oposZahlungsplanBetragExact) return;
        _oposZahlungsplanBetragExact = value;
        OnPropertyChanged(nameof(OposZahlungsplanBetragExact));
        IsChanged = true;
      }
    }

    /// <summary>
    /// OPOS, Zahlungsplan: Betrag minus Skonto (oder x% Differenz)
    /// </summary>
    [JsonProperty("ozpbn")]
    [DefaultValue(20)]
    [MatchReason(MatchReason.OposZahlungsplanBetragSkonto)]
    public int OposZahlungsplanBetragNearly
    {
      get => _oposZahlungsplanBetragNearly;
      set
      {
        if (value == _oposZahlungsplanBetragNearly) return;
        _oposZahlungsplanBetragNearly = value;
        OnPropertyChanged(nameof(OposZahlungsplanBetragNearly));
        IsChanged = true;
      }
    }

    /// <summary>
    /// OPOS, Person: IBAN stimmt überein
    /// </summary>
    [JsonProperty("oibn")]
    [DefaultValue(30)]
    [MatchReason(MatchReason.OposIban)]
    public int OposIban
    {
      get => _oposIban;
      set
      {
        if (value == _oposIban) return;
        _oposIban = value;
        OnPropertyChanged(nameof(OposIban));
        IsChanged = true;
      }
    }

    /// <summary>
    /// OPOS, Person: Name stimmt überein
    /// </summary>
    [JsonProperty("onme")]
    [DefaultValue(20)]
    [MatchReason(MatchReason.OposName)]
    public int OposName
    {
      get => _oposName;
      set
      {
        if (value == _oposName) return;
        _oposName = value;
        OnPropertyChanged(nameof(OposName));
        IsChanged = true;
      }
    }

    /// <summary>
    /// OPOS, Person: Kundennummer stimmt überein
    /// </summary>
    [JsonProperty("okkn")]
    [DefaultValue(20)]
    [MatchReason(MatchReason.OposKundennummer)]
    public int OposKundennummer
    {
      get => _oposKundennummer;
      set
      {
        if (value == _oposKundennummer) return;
        _oposKundennummer = value;
        OnPropertyChanged(nameof(OposKundennummer));
        IsChanged = true;
      }
    }

    #endregion

    #region Rechnungsnummer im Verweis

    /// <summary>
    /// Verweis/Person: RE.-Nr. im Verwendungszweck enthalten
    /// </summary>
    [JsonProperty("vtxt")]
    [DefaultValue(50)]
    [MatchReason(MatchReason.VerweisText)]
    public int VerweisText
    {
      get => _verweisText;
      set
      {
        if (value == _verweisText) return;
        _verweisText = value;
        OnPropertyChanged(nameof(VerweisText));
        IsChanged = true;
      }
    }

    /// <summary>
    /// Verweis/Person: RE.-Nr. im Verwendungszweck enthalten, aber der Betrag ist nicht einmal annähernd passend
    /// </summary>
    [JsonProperty("vtxtob")]
    [DefaultValue(90)]
    [MatchReason(MatchReason.VerweisTextOhneBetrag)]
    public int VerweisTextOhneBetrag
    {
      get => _verweisTextOhneBetrag;
      set
      {
        if (value == _verweisTextOhneBetrag) return;
        _verweisTextOhneBetrag = value;
        OnPropertyChanged(nameof(VerweisTextOhneBetrag));
        IsChanged = true;
      }
    }

    /// <summary>
    /// Verweis/Person: Betrag exakt
    /// </summary>
    [JsonProperty("vbtr")]
    [DefaultValue(40)]
    [MatchReason(MatchReason.VerweisBetragExact)]
    public int VerweisBetragExact
    {
      get => _verweisBetragExact;
      set
      {
        if (value == _verweisBetragExact) return;
        _verweisBetragExact = value;
        OnPropertyChanged(nameof(VerweisBetragExact));
        IsChanged = true;
      }
    }

    /// <summary>
    /// Verweis/Person: Betrag minus Skonto (oder x% Differenz)
    /// </summary>
    [JsonProperty("vbtrn")]
    [DefaultValue(20)]
    [MatchReason(MatchReason.VerweisBetragSkonto)]
    public int VerweisBetragNearly
    {
      get => _verweisBetragNearly;
      set
      {
        if (value == _verweisBetragNearly) return;
        _verweisBetragNearly = value;
        OnPropertyChanged(nameof(VerweisBetragNearly));
        IsChanged = true;
      }
    }

    #endregion

    #region Personenkonto

    /// <summary>
    /// Personenkonto: IBAN stimmt überein
    /// </summary>
    [JsonProperty("pibn")]
    [DefaultValue(30)]
    [MatchReason(MatchReason.Iban)]
    public int PerskontoIban
    {
      get => _perskontoIban;
      set
      {
        if (value == _perskontoIban) return;
        _perskontoIban = value;
        OnPropertyChanged(nameof(PerskontoIban));
        IsChanged = true;
      }
    }

    /// <summary>
    /// Personenkonto: Name stimmt ungefähr überein
    /// </summary>
    [JsonProperty("vnme")]
    [DefaultValue(20)]
    [MatchReason(MatchReason.Name)]
    public int PerskontoName
    {
      get => _perskontoName;
      set
      {
        if (value == _perskontoName) return;
        _perskontoName = value;
        OnPropertyChanged(nameof(PerskontoName));
        IsChanged = true;
      }
    }

    /// <summary>
    /// Person: Kundennummer stimmt überein
    /// </summary>
    [JsonProperty("vkdn")]
    [DefaultValue(40)]
    [MatchReason(MatchReason.Kundennummer)]
    public int PerskontoKundennummer
    {
      get => _perskontoKundennummer;
      set
      {
        if (value == _perskontoKundennummer) return;
        _perskontoKundennummer = value;
        // Has no IsChanged line of its own, but OnPropertyChanged still marks the model as
        // changed.
        OnPropertyChanged(nameof(PerskontoKundennummer));
      }
    }

    #endregion

    #region Summen

    /// <summary>
    /// Lowest threshold; raising it above SumVorschlagen lifts SumVorschlagen too.
    /// </summary>
    [JsonProperty("sanz")]
    [DefaultValue(20)]
    public int SumAnzeigen
    {
      get => _sumAnzeigen;
      set
      {
        if (value == _sumAnzeigen) return;
        _sumAnzeigen = value;
        OnPropertyChanged(nameof(SumAnzeigen));
        OnPropertyChanged(nameof(SumAnzeigenPerc));
        // Example with defaults 20/50/90/95: setting SumAnzeigen to 60 makes SumVorschlagen
        // max(50, 60) = 60, whose setter then computes SumAnzeigen min(60, 60) = 60 and
        // SumMarkieren max(90, 60) = 90, both unchanged, so the cascade stops.
        SumVorschlagen = Math.Max(SumVorschlagen, SumAnzeigen);
        IsChanged = true;
      }
    }

    /// <summary>
    /// Threshold as a fraction, e.g. 20 gives 0.2; the SumAnzeigen setter raises the notification
    /// for it, because a computed property gives no notice of its own.
    /// </summary>
    [JsonIgnore]
    public double SumAnzeigenPerc => SumAnzeigen / 100.0;

    [JsonProperty("svsh")]
    [DefaultValue(50)]
    public int SumVorschlagen
    {
      get => _sumVorschlagen;
      set
      {
        if (value == _sumVorschlagen) return;
        _sumVorschlagen = value;
        OnPropertyChanged(nameof(SumVorschlagen));
        OnPropertyChanged(nameof(SumVorschlagenPerc));
        // Keeps SumAnzeigen <= SumVorschlagen: lowering SumVorschlagen from 50 to 10 pulls
        // SumAnzeigen from 20 down to 10.
        SumAnzeigen = Math.Min(SumVorschlagen, SumAnzeigen);
        // Keeps SumVorschlagen <= SumMarkieren, which in turn may raise SumAutomatisch through the
        // SumMarkieren setter.
        SumMarkieren = Math.Max(SumMarkieren, SumVorschlagen);
        IsChanged = true;
      }
    }

    [JsonIgnore]
    public double SumVorschlagenPerc => SumVorschlagen / 100.0;

    [JsonProperty("smak")]
    [DefaultValue(90)]
    public int SumMarkieren
    {
      get => _sumMarkieren;
      set
      {
        if (value == _sumMarkieren) return;
        _sumMarkieren = value;
        OnPropertyChanged(nameof(SumMarkieren));
        OnPropertyChanged(nameof(SumMarkierenPerc));
        // Keeps SumVorschlagen <= SumMarkieren when SumMarkieren is lowered, and that setter may
        // lower SumAnzeigen in turn.
        SumVorschlagen = Math.Min(SumMarkieren, SumVorschlagen);
        // Keeps SumMarkieren <= SumAutomatisch when SumMarkieren is raised.
        SumAutomatisch = Math.Max(SumMarkieren, SumAutomatisch);
        IsChanged = true;
      }
    }

    [JsonIgnore]
    public double SumMarkierenPerc => SumMarkieren / 100.0;

    [JsonProperty("satm")]
    [DefaultValue(95)]
    public int SumAutomatisch
    {
      get => _sumAutomatisch;
      set
      {
        if (value == _sumAutomatisch) return;
        _sumAutomatisch = value;
        OnPropertyChanged(nameof(SumAutomatisch));
        OnPropertyChanged(nameof(SumAutomatischPerc));
        // Example from defaults: setting SumAutomatisch to 40 makes SumMarkieren min(90, 40) = 40,
        // then SumVorschlagen min(40, 50) = 40, while SumAnzeigen stays min(40, 20) = 20, giving
        // 20/40/40/40.
        SumMarkieren = Math.Min(SumMarkieren, SumAutomatisch);
        IsChanged = true;
      }
    }

    [JsonIgnore]
    public double SumAutomatischPerc => SumAutomatisch / 100.0;

    /// <summary>
    /// Has no DefaultValue attribute, unlike the other persisted properties; its field starts
    /// false.
    /// </summary>
    [JsonProperty("uatm")]
    public bool UseAutomatisch
    {
      get => _useAutomatisch;
      set
      {
        if (value == _useAutomatisch) return;
        _useAutomatisch = value;
        OnPropertyChanged(nameof(UseAutomatisch));
        IsChanged = true;
      }
    }

    #endregion

    [NotifyPropertyChangedInvocator]
    private void OnPropertyChanged(string propertyName)
    {
      // Set before the event is raised, so handlers already see the model as changed.
      IsChanged = true;
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Copies each persisted setting into a new instance built with the parameterless constructor;
    /// subscribers to PropertyChanged and IsNew are not carried over.
    /// </summary>
    public MatchScoreModel Clone()
    {
      // Initializer assignments run in the listed order. The thresholds start at 0 and are raised
      // lowest first, so for an ordered source the cascade only lifts the higher values on the way
      // and each later assignment then sets its exact value, e.g. 20/50/90/95 copies unchanged.
      // Because every setter marks the copy as changed, IsChanged = false comes last to clear it.
      return new MatchScoreModel
      {
        UseOpos = UseOpos,
        UseVerweise = UseVerweise,
        UsePersonenkonten = UsePersonenkonten,
        OposBelegnummer = OposBelegnummer,
        OposBetragExact = OposBetragExact,
        OposBetragNearly = OposBetragNearly,
        OposZahlungsplanBetragExact = OposZahlungsplanBetragExact,
        OposZahlungsplanBetragNearly = OposZahlungsplanBetragNearly,
        OposIban = OposIban,
        OposName = OposName,
        OposKundennummer = OposKundennummer,
        VerweisText = VerweisText,
        VerweisTextOhneBetrag = VerweisTextOhneBetrag,
        VerweisBetragExact = VerweisBetragExact,
        VerweisBetragNearly = VerweisBetragNearly,
        PerskontoIban = PerskontoIban,
        PerskontoName = PerskontoName,
        PerskontoKundennummer = PerskontoKundennummer,
        SumAnzeigen = SumAnzeigen,
        SumVorschlagen = SumVorschlagen,
        SumMarkieren = SumMarkieren,
        SumAutomatisch = SumAutomatisch,
        UseAutomatisch = UseAutomatisch,
        IsChanged = false
      };
    }

    /// <summary>
    /// Returns the weight for a match reason by reflecting over the public properties on each call;
    /// the rule toggles and Sum thresholds carry no MatchReason attribute and are never found this
    /// way.
    /// </summary>
    public int this[MatchReason matchReason]
    {
      get
      {
        var members = typeof(MatchScoreModel).GetProperties();

        foreach (var member in members)
        {
          // Reads only attributes declared on the property itself, with inherit false, and since
          // MatchReasonAttribute allows multiple uses, one property could answer for several
          // reasons.
          var attributes = member
            .GetCustomAttributes(typeof(MatchReasonAttribute), false)
            .OfType<MatchReasonAttribute>();

          // The first property whose attribute carries the requested reason wins; in the shown
          // code each reason appears on one property only.
          var hasMatchReason = attributes.Any(a => a.Reason == matchReason);

          if (!hasMatchReason)
            continue;

          // get property value
          var value = member.GetValue(this, null);
          // The unboxing cast assumes the attributed property is an int, which holds for every
          // attributed property here.
          return (int)value;
        }

        // A reason that no property carries yields 0, the same as a weight set to zero.
        return 0;
      }
    }

    /// <summary>
    /// Private, so only this class can tag properties with match reasons for the indexer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    private sealed class MatchReasonAttribute : Attribute
    {
      public MatchReason Reason { get; }

      /// <summary>
      /// Initializes a new instance of the <see cref="MatchReasonAttribute" /> class.
      /// </summary>
      public MatchReasonAttribute(MatchReason reason)
      {
        Reason = reason;
      }
    }
  }
}

/*
 * Holds import settings made of a start line, a record separator, a key and one column mapping for
 * each KamCsvImportColumnTyp value, and keeps them in a single serialized Wert string. UpdateWert
 * builds that string from the properties. Assigning Wert during initialization parses the string
 * back through ReadWert. Property setters mark Changed and raise change notices for IsValid and
 * AnyChanged, which combine this object's own checks and flags with those of its columns.
 * GetVallaliaSettings builds the built-in presets, and GetStatisticId maps those presets to
 * numbers by their key.
 */
namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
  using DrariRia;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using System.Text;

  [Serializable]
  public class KamCsvImportSettings : Config
  {
    /// <summary>
    /// Columns in comparer order. This order also fixes the order of the entries in the string
    /// UpdateWert writes.
    /// </summary>
    private readonly List<KamCsvImportColumn> spalten;
    /// <summary>
    /// The same column objects keyed by type, used by the indexer and by the lookup in ReadWert.
    /// </summary>
    private readonly Dictionary<KamCsvImportColumnTyp, KamCsvImportColumn> spaltenDict;

    private decimal? zeilennummerBeginn;
    private char? trennzeichenDatensatz;

    [Obsolete("Konstruktor aus DB", false)]
    public KamCsvImportSettings()
      : this(0)
    {
    }

    public KamCsvImportSettings(long mandantId)
    {
      // This goes through the overriding setter, which acts and sets Herkunft only when the value
      // differs from base.MandantId.
      MandantId = mandantId;

      // Spalten aufbauen
      var typen = Enum.GetValues(typeof(KamCsvImportColumnTyp)).OfType<KamCsvImportColumnTyp>().ToList();
      // Sorting with KamCsvImportColumnTypComparer, not by enum value, decides the order of
      // Spalten.
      typen.Sort(new KamCsvImportColumnTypComparer());

      spalten = new List<KamCsvImportColumn>(typen.Count);
      spaltenDict = new Dictionary<KamCsvImportColumnTyp, KamCsvImportColumn>(typen.Count);
      // Each enum value gets one column. The indexer throws KeyNotFoundException for a type that
      // is not in the dictionary.
      foreach (KamCsvImportColumnTyp typ in typen)
      {
        var spalte = new KamCsvImportColumn(this, typ);
        spalten.Add(spalte);
        spaltenDict.Add(typ, spalte);
      }
    }

    public KamCsvImportSettingsHerkunft Herkunft { get; private set; }

    #region MandantId-Property, schreibt auf Herkunft

    /// <summary>
    /// Beim Schreiben der MandantId wird auch die Herkunft bestimmt.
    /// </summary>
    public override long MandantId
    {
      get
      {
        return base.MandantId;
      }

      set
      {
        if (base.MandantId != value)
        {
          base.MandantId = value;

          // A Vallalia preset keeps its origin whatever the MandantId. Others become Local for 0
          // and Mandant otherwise. An unchanged value leaves Herkunft as it is.
          if (Herkunft != KamCsvImportSettingsHerkunft.Vallalia)
            Herkunft = value == 0 ? KamCsvImportSettingsHerkunft.Local : KamCsvImportSettingsHerkunft.Mandant;
        }
      }
    }

    #endregion

    #region Schluessel-Property, schreibt auf IsValid

    /// <summary>
    /// Beim Schreiben muss auch die Gültigkeit neu berechnet werden.
    /// </summary>
    public override string Schluessel
    {
      get
      {
        return base.Schluessel;
      }

      set
      {
        if (base.Schluessel != value)
        {
          base.Schluessel = value;
          // Only IsValid is raised here, because an empty key makes the settings invalid.
          OnPropertyChanged("IsValid");
        }
      }
    }

    #endregion

    #region ZeilennummerBeginn-Property, schreibt auf IsValid

    public decimal? ZeilennummerBeginn
    {
      get
      {
        return zeilennummerBeginn;
      }

      set
      {
        // explizit vergleichen, damit null und null nicht als ungleich gelten
        if (zeilennummerBeginn != value)
        {
          zeilennummerBeginn = value;

          // Any real change marks the settings as changed, which raises AnyChanged through the
          // Changed override.
          Changed = true;
          OnPropertyChanged("ZeilennummerBeginn");
          OnPropertyChanged("IsValid");
        }
      }
    }

    #endregion

    #region Trennzeichen-Property, schreibt auf IsValid

    public char? TrennzeichenDatensatz
    {
      get
      {
        return trennzeichenDatensatz;
      }

      set
      {
        // explizit vergleichen, damit null und null nicht als ungleich gelten
        if (trennzeichenDatensatz != value)
        {
          trennzeichenDatensatz = value;

          // As for the start line, a real change sets Changed, so AnyChanged is raised as well.
          Changed = true;
          OnPropertyChanged("TrennzeichenDatensatz");
          OnPropertyChanged("IsValid");
        }
      }
    }

    #endregion

    /// <summary>
    /// This is exposed only as a sequence. The list is filled once in the constructor.
    /// </summary>
    public IEnumerable<KamCsvImportColumn> Spalten
    {
      get
      {
        return spalten;
      }
    }

    public KamCsvImportColumn this[KamCsvImportColumnTyp typ]
    {
      get
      {
        return spaltenDict[typ];
      }
    }

    public bool IsValid
    {
      get
      {
        // Minimalwert für Zeilennummer, die kleinste bei Spaltennummer ist 1
        const int kleinsteNummer = 1;

        // A null start line or separator is allowed and only set values are checked. For example,
        // a start line of 0.5 fails.
        if (string.IsNullOrEmpty(Schluessel))
          return false;
        if (ZeilennummerBeginn.HasValue && ZeilennummerBeginn < kleinsteNummer)
          return false;
        // '|' separates the parts of Wert, so it could not round-trip. UpdateWert would end with
        // "||", and ReadWert would find an empty third part and read the separator back as null.
        if (TrennzeichenDatensatz.HasValue && TrennzeichenDatensatz == '|')
          return false;
        if (Spalten.Any(i => !i.IsValid))
          return false;

        return true;
      }
    }

    public override bool Changed
    {
      get
      {
        return base.Changed;
      }

      set
      {
        // AnyChanged is raised only when the flag actually flips.
        if (base.Changed != value)
        {
          base.Changed = value;
          OnPropertyChanged("AnyChanged");
        }
      }
    }

    public bool AnyChanged
    {
      get
      {
        if (Changed)
          return true;

        // A column's own change flag also counts, so editing a single column number makes the
        // whole settings count as changed.
        if (Spalten.Any(i => i.Changed))
          return true;

        return false;
      }
    }

    public override string Wert
    {
      get
      {
        return base.Wert;
      }

      set
      {
        if (base.Wert != value)
        {
          // base.Wert is stored first so that ReadWert parses the new string. Outside
          // initialization ReadWert returns at once and the string is only stored.
          base.Wert = value;
          ReadWert();
        }
      }
    }

    public void UpdateWert()
    {
      var sb = new StringBuilder(string.Format("{0}|", ZeilennummerBeginn));

      bool firstTime = false;
      foreach (var spalte in Spalten)
      {
        // firstTime is false only for the first column, so ';' goes between entries and never
        // before the first one.
        if (firstTime)
          sb.Append(';');

        sb.Append(string.Format("{0},{1}", (int)spalte.Typ, spalte.Nummer));

        firstTime = true;
      }

      sb.Append(string.Format("|{0}", TrennzeichenDatensatz));

      // Writing base.Wert directly skips the override, so ReadWert does not run on the string just
      // built.
      base.Wert = sb.ToString();
    }

    /// <summary>
    /// Für Standard-Einstellungen wird eine Statistik-Nr. benötigt. Sie ist für Anwender
    /// jedoch nicht zu sehen, sondern ist je nach Herkunft unterschiedlich.
    /// </summary>
    public int GetStatisticId()
    {
      // Only presets get a number, chosen by key. These strings must match the keys set in
      // GetVallaliaSettings exactly.
      if (Herkunft != KamCsvImportSettingsHerkunft.Vallalia)
        return 0;

      if (Schluessel == "Paypal Standard (Netto)")
        return 1202020;

      if (Schluessel == "Paypal Erweitert (Brutto & Gebühr)")
        return 1202021;

      if (Schluessel == "eBay-Transaktionen")
        return 1202022;

      return 0;
    }

    #region statische GetVallaliaSettings-Methode

    /// <summary>
    /// Built-in presets with mandant 0. Herkunft is set to Vallalia after the constructor, so
    /// MandantId changes can no longer alter it.
    /// </summary>
    public static IEnumerable<KamCsvImportSettings> GetVallaliaSettings()
    {
      // All presets belong to mandant 0.
      const int mandantId = 0;

      const int nummerBetragBrutto = 8;
      const int nummerBetragNetto = 10;
      const int nummerValutatdatum = 1;
      const int nummerVerwendungszweck = 4;
      const int nummerGlaeubigerId = 26;
      const int nummerKundenreferenz = 25;
      const int nummerMandatsreferenz = 13;
      const int nummerBuchungstext = 5;
      const int nummerWaehrungsart = 7;
      const int nummerBetrag = 2;
      const int nummerVerwendungszweckEbay = 3;

      {
        // The initializer runs after the constructor. Setting the separator here also marks the
        // new preset as Changed.
        var settings = new KamCsvImportSettings(mandantId)
        {
          Herkunft = KamCsvImportSettingsHerkunft.Vallalia,
          TrennzeichenDatensatz = ',',
          Schluessel = "Paypal Standard (Netto)"
        };

        // Columns not assigned here keep the number the column starts with.
        settings[KamCsvImportColumnTyp.BetragNetto].Nummer = nummerBetragNetto;
        settings[KamCsvImportColumnTyp.Valutadatum].Nummer = nummerValutatdatum;
        settings[KamCsvImportColumnTyp.Verwendungszweck].Nummer = nummerVerwendungszweck;
        settings[KamCsvImportColumnTyp.GlaeubigerID].Nummer = nummerGlaeubigerId;
        settings[KamCsvImportColumnTyp.Kundenreferenz].Nummer = nummerKundenreferenz;
        settings[KamCsvImportColumnTyp.Mandatsreferenz].Nummer = nummerMandatsreferenz;
        settings[KamCsvImportColumnTyp.Buchungstext].Nummer = nummerBuchungstext;
        settings[KamCsvImportColumnTyp.Waehrungsart].Nummer = nummerWaehrungsart;

        yield return settings;
      }

      {
        var settings = new KamCsvImportSettings(mandantId)
        {
          Herkunft = KamCsvImportSettingsHerkunft.Vallalia,
          TrennzeichenDatensatz = ',',
          Schluessel = "Paypal Erweitert (Brutto & Gebühr)"
        };

        // This preset maps both the gross and the net amount columns. The first preset maps only
        // the net one.
        settings[KamCsvImportColumnTyp.BetragBrutto].Nummer = nummerBetragBrutto;
        settings[KamCsvImportColumnTyp.BetragNetto].Nummer = nummerBetragNetto;
        settings[KamCsvImportColumnTyp.Valutadatum].Nummer = nummerValutatdatum;
        settings[KamCsvImportColumnTyp.Verwendungszweck].Nummer = nummerVerwendungszweck;
        settings[KamCsvImportColumnTyp.GlaeubigerID].Nummer = nummerGlaeubigerId;
        settings[KamCsvImportColumnTyp.Kundenreferenz].Nummer = nummerKundenreferenz;
        settings[KamCsvImportColumnTyp.Mandatsreferenz].Nummer = nummerMandatsreferenz;
        settings[KamCsvImportColumnTyp.Buchungstext].Nummer = nummerBuchungstext;
        settings[KamCsvImportColumnTyp.Waehrungsart].Nummer = nummerWaehrungsart;

        yield return settings;
      }

      {
        // No separator is set, so it stays null.
        var settings = new KamCsvImportSettings(mandantId)
        {
          Herkunft = KamCsvImportSettingsHerkunft.Vallalia,
          Schluessel = "eBay-Transaktionen"
        };

        settings[KamCsvImportColumnTyp.Betrag].Nummer = nummerBetrag;
        settings[KamCsvImportColumnTyp.Valutadatum].Nummer = nummerValutatdatum;
        settings[KamCsvImportColumnTyp.Verwendungszweck].Nummer = nummerVerwendungszweckEbay;
        // The start line is 2, taken from the same constant as the amount column. This setter also
        // marks the preset as Changed.
        settings.ZeilennummerBeginn = nummerBetrag;

        yield return settings;
      }
    }

    #endregion

    #region Validation Errors

    /// <summary>
    /// Returns a message per property for the same rules IsValid checks on key, start line and
    /// separator. Any other name goes to the base.
    /// </summary>
    protected override string GetColumnError(string columnName)
    {
      if (columnName == "Schluessel"
        && string.IsNullOrEmpty(Schluessel))
      {
        return "Es muss eine Bezeichnung eingegeben werden.";
      }

      if (columnName == "ZeilennummerBeginn")
      {
        if (ZeilennummerBeginn.HasValue)
        {
          if (ZeilennummerBeginn.Value < 1)
            return "Die Zeilennummer müssen mit 1 beginnen.";
        }
      }

      if (columnName == "TrennzeichenDatensatz")
      {
        if (TrennzeichenDatensatz.HasValue
          && TrennzeichenDatensatz == '|')
        {
          return "Das Trennzeichen | ist ungültig.";
        }
      }

      return base.GetColumnError(columnName);
    }

    #endregion

    #region ReadWert

    private void ReadWert()
    {
      // Parsing happens only while Initializing, so any later Wert assignment leaves the
      // properties as they are.
      if (!Initializing)
        return;

      if (string.IsNullOrEmpty(Wert))
        return;

      var values = Wert.Split('|');

      decimal nummer;
      if (values.Length > 0)
      {
        // An empty or unparsable first part leaves ZeilennummerBeginn unchanged.
        if (!string.IsNullOrEmpty(values[0]) && decimal.TryParse(values[0], out nummer))
          ZeilennummerBeginn = nummer;
      }

      if (values.Length > 1)
      {
        // Empty entries, for example from ";;", are dropped.
        foreach (var typNummer in values[1].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
          var typNummerParts = typNummer.Split(',');

          KamCsvImportColumnTyp typ;
          if (typNummerParts.Length > 0)
          {
            // Enum.TryParse also accepts numbers that are not defined in the enum. TryGetValue
            // then finds no column, and the entry is skipped.
            if (!string.IsNullOrEmpty(typNummerParts[0]) && Enum.TryParse(typNummerParts[0], out typ))
            {
              KamCsvImportColumn spalte;
              if (spaltenDict.TryGetValue(typ, out spalte))
              {
                ((ISupportInitialize)spalte).BeginInit();
                // Each column is updated inside its own BeginInit/EndInit pair. A missing or
                // unparsable number leaves Nummer unchanged.
                if (typNummerParts.Length > 1 && decimal.TryParse(typNummerParts[1], out nummer))
                  spalte.Nummer = nummer;
                ((ISupportInitialize)spalte).EndInit();
              }
            }
          }
        }
      }

      if (values.Length > 2)
      {
        // Only the first character counts. An empty part sets the separator to null.
        TrennzeichenDatensatz = !string.IsNullOrEmpty(values[2])
          ? (char?)values[2][0]
          : null;
      }
    }

    #endregion
  }
}

/*
 * Declares three enums, each marked for DescriptiveEnumConverter. Each enum starts at Undefiniert
 * = 0, so a field left at its default value reads as Undefiniert.
 */
namespace Vallalia
{
  using System.ComponentModel;
  using System.Runtime.CompilerServices;

  using Vallalia.ComponentModel;

  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum HVWasserpreisart
  {
    Undefiniert = 0,
    Wasser = 1,
    Kanal = 2
  }

  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum HvAbrechnungsart
  {
    Undefiniert = 0,
    Anteil = 1,
    Wohnungen = 2,
    Garagen = 3,
    Personen = 4,
    Verbrauch = 5,
    Manuell = 6,
    Individuell = 7
  }

  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum HvAbrechnungsposition
  {
    Undefiniert = 0,
    Betriebskosten = 1,
    Verbrauchskosten = 2,
    Verwaltungskosten = 3,
    Sonderkosten = 4,
    /// <summary>
    /// Description supplies the umlaut spelling for display.
    /// </summary>
    [Description("Instandhaltungsrücklage")]
    Instandhaltungsruecklage = 5
  }
}

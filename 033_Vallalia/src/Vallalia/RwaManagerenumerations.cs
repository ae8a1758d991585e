/*
 * GliederungsArt is not marked [Flags], so Beide = 2 is a value of its own rather than Bilanz |
 * BWA.
 */
namespace Vallalia
{
  using System.ComponentModel;

  using Vallalia.ComponentModel;

  [TypeConverter(typeof(DescriptiveEnumConverter))]
  [Description("Gliederungsart")]
  public enum GliederungsArt
  {
    Bilanz = 0,
    BWA = 1,
    Beide = 2
  }

  [Description("Typ der Gliederungsaufgabe")]
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GliederungPruefAufgabeTyp
  {
    Undefiniert,
    Intern,
    Extern
  }
}

/*
 * Declares two enums: one for how instalment plans end and one for how instalments are
 * distributed, with display texts in Description attributes.
 */
namespace Vallalia
{
  using System.ComponentModel;

  /// <summary>
  /// Members have no explicit values, so they count up from 0 in declaration order, and reordering
  /// them changes their numbers.
  /// </summary>
  public enum Ratenendezeitpunkt
  {
    [Description("Monatliche, die Monate, in denen dann eine Rate wegfällt")]
    FreierMonat,
    [Description("Monatlich, den Restbetrag im letzten Monat erhöht")]
    RestinLetztemMonat,
    [Description("Den Restbetrag gleichmäßig auf alle Monate verteilt")]
    RestbetragVerteilt
  }

  public enum RatenzahlungsTypen
  {
    [Description("Monatliche Ratenzahlungen")]
    Gleichmaeßigverteilt,
    [Description("Verteilung des letzten Zahlungsdatums auf die eingegebenen Monate")]
    VerteilungLetztenZahldatum,
    [Description("Die einzelnen Raten werden manuell eingegeben")]
    Manuell
     
  }
}

using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
   /// <summary>
   /// Welche Gegenstandswerte führt ein Konto mit
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   [Description("Gegenstandswerte")]
   public enum KontenGegenstandswerte
   {
      /// <summary>
      /// Konto hat keine Auswirkung in den Gegenstandswerten
      /// </summary>
      [Description("keine Zuordnung")]
      None =0,
      /// <summary>
      /// Konto wird in der Position Entnahmen dargestellt
      /// </summary>
      Entnahmen = 1,
      /// <summary>
      /// Konto wird in der Position Einlagen dargestellt
      /// </summary>
      Einlagen = 2,
      /// <summary>
      /// Konto wird in der Position Wertberichtigung dargestellt
      /// </summary>
      Wertberichtigung = 3,
      /// <summary>
      /// Konto wird in der Position Umsatz dargestellt
      /// </summary>
      Umsatz = 4,
      /// <summary>
      /// Konto wird in der Position Betriebsausgaben dargestellt
      /// </summary>
      Betriebsausgaben = 5,
      /// <summary>
      /// Konto wird in der Position Abschreibungen dargestellt
      /// </summary>
      Abschreibungen = 6,
      /// <summary>
      /// Konto wird in der Position Bestandsveränderungen dargestellt
      /// </summary>
      [Description("Bestandsveränderungen")]
      Bestandsveraenderungen =7,
      /// <summary>
      /// Konto wird in der Position Aktivierte Eigenleistungen dargestellt
      /// </summary>
      [Description("Aktivierte Eigenleistungen")]
      AktivierteEigenleistungen =8,
      Sachumsatz = 9, // guess: appended for KontenConverter (113)
      UStRelevantSoll = 10, // guess: appended for KontenConverter (113)
      UStRelevantHaben = 11, // guess: appended for KontenConverter (113)
      Istversteuerung = 12, // guess: appended for KontenConverter (113)
      Erloese1_7 = 13, // guess: appended for KontenConverter (113)
      Erloese2_19 = 14, // guess: appended for KontenConverter (113)
      Erloese1_19 = 15, // guess: appended for KontenConverter (113)
      Erloese2_7 = 16, // guess: appended for KontenConverter (113)
   }
}

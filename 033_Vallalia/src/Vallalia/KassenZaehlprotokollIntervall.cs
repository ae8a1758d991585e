namespace Vallalia
{
   using System.ComponentModel;

   using Vallalia.ComponentModel;

   /// <summary>
   ///     Die Wiederholungsintervalle für Zählprotokolle
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum KassenZaehlprotokollIntervall
   {
      /// <summary>
      ///     Kein Zählprotokoll
      /// </summary>
      [Description("kein Zählprotokoll")]
      Undefiniert = 0,

      /// <summary>
      ///     täglcihes Zählprotokoll
      /// </summary>
      [Description("Tägliches Zählprotokoll")]
      Taeglich,

      /// <summary>
      ///     Zählprotokoll monatlich
      /// </summary>
      [Description("Zählprotokoll einmal Wöchentlich")]
      Woechentlich,

      /// <summary>
      ///     Zählprotokoll einmal im Monat
      /// </summary>
      [Description("Zählprotokoll einmal im Monat")]
      Monatlich,

      /// <summary>
      ///     Zähklprotokoll vor Übergabemarkierung
      /// </summary>
      [Description("Zähklprotokoll vor Übergabemarkierung")]
      Endgueltig
   }
}

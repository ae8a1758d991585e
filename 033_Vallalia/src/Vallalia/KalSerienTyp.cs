using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
   /// <summary>
   ///    Die Art der Serie: Tag, Woche, Monat, Jahr
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum KalSerienTyp
   {
      /// <summary>
      ///    Es gib noch keine gültige Einstellung, der Eintrag ist aber gültig.
      /// </summary>
      None = 0,

      /// <summary>
      ///    Serientyp Täglich
      /// </summary>
      [Description("Täglich")] Taeglich = 1,

      /// <summary>
      ///    Serientyp Wöchentlich
      /// </summary>
      [Description("Wöchentlich")] Woechentlich = 2,

      /// <summary>
      ///    Serientyp Monatlich
      /// </summary>
      [Description("Monatlich")] Monatlich = 3,

      /// <summary>
      ///    Serientyp Jährlich
      /// </summary>
      [Description("Jährlich")] Jaehrlich = 4
   }
}

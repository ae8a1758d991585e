using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
   /// <summary>
   ///    Die enumeration des Serienendetypes
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum KalSerienEndeTyp
   {
      /// <summary>
      ///    Fortlaufende Serie
      /// </summary>
      [Description("Kein Ende")] Ohne = 0,

      /// <summary>
      ///    Termin - Serie endet nach einer bestimmten Anzahl von Elementen
      /// </summary>
      [Description("Serie endet nach einer bestimmten Anzahl von Elementen")] EndeNachAnzahl = 1,

      /// <summary>
      ///    Termin - Serie ende ab einem angegebenen Datum
      /// </summary>
      [Description("Serie ende ab einem angegebenen Datum")] EndeMitDatum = 2
   }
}

using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
   /// <summary>
   ///    Der Zeitpunkt der Wochenregel innerhalb eines Monats für die Wiederholung
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum KalSerienWoche
   {
      /// <summary>
      /// No week position. Values 1 to 4 count from the month start, while 5 always means the last
      /// occurrence whatever the month length.
      /// </summary>
      Keine = 0,

      /// <summary>
      ///    wiederhole am ersten Montag eines Monats
      /// </summary>
      Ersten = 1,

      /// <summary>
      ///    wiederhole am zweiten Montag eines Monats
      /// </summary>
      Zweiten = 2,

      /// <summary>
      ///    wiederhole am dritten Montag eines Monats
      /// </summary>
      Dritten = 3,

      /// <summary>
      ///    wiederhole am vierten Montag eines Monats
      /// </summary>
      Vierten = 4,

      /// <summary>
      ///    wiederhole am letzten Montag eines Monats
      /// </summary>
      Letzten = 5
   }
}

using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
   /// <summary>
   ///    Die Enumeration der Serienmonatsregel
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum KalSerieMonatsRegel
   {
      /// <summary>
      /// No month rule selected. Regel1 repeats on a fixed day, Regel2 on a weekday position within
      /// the month.
      /// </summary>
      None = 0,

      /// <summary>
      ///    Wiederhole am 1. Tag jeden 1. Monat
      /// </summary>
      [Description("Wiederhole am 1. Tag jeden 1. Monat")] Regel1 = 1,

      /// <summary>
      ///    Wiederhole an jedem 1. Montag jedes 1. Monats
      /// </summary>
      [Description("Wiederhole an jedem 1. Montag jedes 1. Monats")] Regel2 = 2
   }
}

using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
   /// <summary>
   ///    Die Grundart eines Kalenderereignisses
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum KalEreignisBaseTyp
   {
      /// <summary>
      ///    Ein Termin
      /// </summary>
      Termin = 0,

      /// <summary>
      ///    Eine Aufgabe
      /// </summary>
      Aufgabe = 1,

      /// <summary>
      ///    Ein zentraler Termin
      /// </summary>
      [Description("Zentraler Termin")] Ereignis = 2
   }
}

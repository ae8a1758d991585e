using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
   /// <summary>
   ///    Die Intervalle in dennen die Sollstellung erfolgen kann
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum HvSollstellungsintervall
   {
      /// <summary>
      ///    Sollstellung pro Monat
      /// </summary>
      [Description("Sollstellung pro Monat")] Monat,

      /// <summary>
      ///    Sollstellung pro Quartal
      /// </summary>
      [Description("Sollstellung pro Quartal")] Quartal,

      /// <summary>
      ///    Sollstellung pro Jahr
      /// </summary>
      [Description("Sollstellung pro Jahr")] Jahr
   }
}

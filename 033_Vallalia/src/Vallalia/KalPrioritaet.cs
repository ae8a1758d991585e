using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
   /// <summary>
   ///    Enthält die alle Prioritäten für ein Ereignis
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   [Description("Prioritaeten für KalEreignisse")]
   public enum KalPrioritaet
   {
      /// <summary>
      ///    Es gib noch keine Priorität, der Eintrag ist aber gültig.
      /// </summary>
      Keine = 0,

      /// <summary>
      ///    eine niedrige Priorität
      /// </summary>
      Niedrig = 1,

      /// <summary>
      ///    eine normale Priorität
      /// </summary>
      Normal = 2,

      /// <summary>
      ///    eine hohe Priorität
      /// </summary>
      Hoch = 3
   }
}

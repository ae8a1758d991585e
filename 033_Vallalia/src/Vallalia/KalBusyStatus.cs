using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
   /// <summary>
   ///    Die Sichtbarkeit des Kalendereintrages für Outlook
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   [Description("Beschäftigung in Outlook Anzeign als")]
   public enum KalBusyStatus
   {
      /// <summary>
      ///    In Outlook Anzeigen mit Beschäftigt
      /// </summary>
      [Description("Beschäftigt")] Busy = 0,

      /// <summary>
      ///    In Outlook Anzeigen mit Vorbehalt
      /// </summary>
      [Description("Mit Vorbehalt")] Tentative = 1,

      /// <summary>
      ///    In Outlook Anzeigen mit Frei
      /// </summary>
      [Description("Frei")] Free = 2,

      /// <summary>
      ///    In Outlook Anzeigen Abwesend
      /// </summary>
      [Description("Abwesend")] OutOfOffice = 3,

      /// <summary>
      ///    In Outlook Anzeigen An einem anderen Ort tätig
      /// </summary>
      [Description("An einem anderen Ort tätig")] WorkingElsewhere = 4
   }
}

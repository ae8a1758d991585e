using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
   /// <summary>
   /// Records which operation created the record. Values are fixed so stored numbers keep their
   /// meaning, and ChangeNumber must stay 2.
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum ImportExportAction
   {
      /// <summary>
      ///    Der Datensatz wurde durch einen Import erstellt
      /// </summary>
      [Description("Datensatz wurde durch einen Import erstellt")]
      Import = 0,

      /// <summary>
      ///    Der Datensatz wurde durch einen Export erstellt
      /// </summary>
      [Description("Datensatz wurde durch einen Export erstellt")]
      Export = 1,

      /// <summary>
      /// Der Datensatz wurde durch Mandantennnummer Wechsel erstellt
      /// </summary>
      [Description("Datensatz wurde durch Mandantennummer Wechsel erstellt")]
      ChangeNumber = 2

   }
}

namespace Vallalia
{
   using System.ComponentModel;
   using Vallalia.ComponentModel;

   /// <summary>
   ///     Die Zählerarten
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum HvZaehlerarten
   {
      /// <summary>
      ///     Undefiniert
      /// </summary>
      Undefiniert = 0,

      /// <summary>
      ///     Kaltwasserzähler
      /// </summary>
      [Description("Kaltwasser")]
      Kaltwasser,

      /// <summary>
      ///     Warmwasserzähler
      /// </summary>
      [Description("Warmwasser")]
      Warmwasser,

      /// <summary>
      ///     Gaszähler
      /// </summary>
      [Description("Gas")]
      Gas,

      /// <summary>
      ///    Stromzähler
      /// </summary>
      [Description("Strom")]
      Strom,

      /// <summary>
      /// Wärmemengenzähler
      /// </summary>
      [Description("Wärmemenge")]
      Waermemenge
   }
}

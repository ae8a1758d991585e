namespace Vallalia
{
   using System.ComponentModel;
   using Vallalia.ComponentModel;

   /// <summary>
   ///     Die Art des Zustandes einer Einheit
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum HvEinheitzusandsArt
   {
      /// <summary>
      ///     Nicht belegt
      /// </summary>
      [Description("Nicht belegt")]
      nichtbelegt = 0,

      /// <summary>
      ///     neu
      /// </summary>
      [Description("neu")]
      neu,

      /// <summary>
      ///     neuwertig
      /// </summary>
      [Description("neuwertig")]
      neuwertig,

      /// <summary>
      ///     hochwertig
      /// </summary>
      [Description("hochwertig")]
      hochwertig,

      /// <summary>
      ///     Standerd
      /// </summary>
      [Description("Standard")]
      Standard,

      /// <summary>
      ///     einfach
      /// </summary>
      [Description("einfach")]
      einfach,

      /// <summary>
      ///     renoviert
      /// </summary>
      [Description("renoviert")]
      renoviert,

      /// <summary>
      ///     wird_gerade_renoviert
      /// </summary>
      [Description("wird gerade renoviert")]
      wirdgeraderenoviert,

      /// <summary>
      ///     unbewohnbar
      /// </summary>
      [Description("unbewohnbar")]
      unbewohnbar
   }
}

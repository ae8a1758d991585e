namespace Vallalia
{
   using System.ComponentModel;

   using Vallalia.ComponentModel;

   /// <summary>
   ///     Definiert die Verteilungsart von Kosten auf Einheiten eines Objektes.
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum HvVerteilungsart
   {
      /// <summary>
      ///     Undefiniert
      /// </summary>
      Undefiniert = 0,

      /// <summary>
      ///     Quadratmeter Fläche ohne Nachkomma
      /// </summary>
      [Description("qm Fläche ohne Nachkomma")]
      qm0 = 1,

      /// <summary>
      ///     Quadratmeter Fläche eine Nachkommastelle
      /// </summary>
      [Description("qm Fläche 1 Nachkommastelle")]
      qm1 = 2,

      /// <summary>
      ///     Quadratmeter Fläche 2 Nachkommastellen
      /// </summary>
      [Description("qm Fläche 2 Nachkommastellen")]
      qm2 = 3,

      /// <summary>
      ///     Quadratmeter Fläche drei Nachkommastellen
      /// </summary>
      [Description("qm Fläche 3 Nachkommastellen")]
      qm3 = 4,

      /// <summary>
      ///     MEA im Verhältnis 1 : 1.000 ohne Nachkomma
      /// </summary>
      [Description("MEA 1.000 ohne Nachkomma")]
      mea10 = 5,

      /// <summary>
      ///     MEA im Verhältnis 1 : 1000 1 Nachkommastelle
      /// </summary>
      [Description("MEA 1.000 1 Nachkommastelle")]
      mea11 = 6,

      /// <summary>
      ///     MEA im Verhältnis 1 : 1000 2 Nachkommastellen
      /// </summary>
      [Description("MEA 1.000 2 Nachkommastellen")]
      mea12 = 7,

      /// <summary>
      ///     MEA im Verhältnis 1 : 1000 3 Nachkommastellen
      /// </summary>
      [Description("MEA 1.000 3 Nachkommastellen")]
      mea13 = 8,

      /// <summary>
      ///     MEA im Verhältnis 1 : 10000 ohne Nachkomma
      /// </summary>
      [Description("MEA 10.000 ohne Nachkomma")]
      mea20 = 9,

      /// <summary>
      ///     MEA im Verhältnis 1 : 10.000 1 Nachkommastelle
      /// </summary>
      [Description("MEA 10.000 1 Nachkommastelle")]
      mea21 = 10,

      /// <summary>
      ///     MEA im Verhältnis 1 : 10.000  2 Nachkommastellen
      /// </summary>
      [Description("MEA 10.000 2 Nachkommastellen")]
      mea22 = 11,

      /// <summary>
      ///     MEA im Verhältnis 1 : 10.000 3 Nachkommastellen
      /// </summary>
      [Description("MEA 10.000 3 Nachkommastellen")]
      mea23 = 12
   }
}

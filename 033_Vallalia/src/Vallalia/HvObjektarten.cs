namespace Vallalia
{
   using System.ComponentModel;
   using Vallalia.ComponentModel;

   /// <summary>
   ///     Die Objektart eines Objektes
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum HvObjektarten
   {
      /// <summary>
      ///     Undefiniert
      /// </summary>
      Undefiniert = 0,

      /// <summary>
      ///     Eigentürmerverwaltung
      /// </summary>
      [Description("Eigentümerverwaltung")]
      Eigentuemerverwaltung,

      /// <summary>
      ///     Mietverwaltung
      /// </summary>
      [Description("Mietverwaltung")]
      Mietverwaltung
   }
}

namespace Vallalia
{
   using System.ComponentModel;

   using Vallalia.ComponentModel;

   /// <summary>
   ///     Spezifikation der Art der Kaution
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum Kautionstyp
   {
      /// <summary>
      ///     Barkaution
      /// </summary>
      Einzahlung,

      /// <summary>
      ///     Kaution auf einem geschlossenen Sparkonto
      /// </summary>
      Sparbuch,

      /// <summary>
      /// Bankbürgschaft
      /// </summary>
      [Description("Bürgschaft")]
      Buergschaft,
   }
}

namespace Vallalia
{
   using System.ComponentModel;

   using Vallalia.ComponentModel;

   /// <summary>
   ///     Definiert die Kindesverhältnisse eines Kindes zu einer leistungsberechtigten Person
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   [Description("Kindesverhältnisse")]
   public enum Kindesverhaeltnisse
   {
      /// <summary>
      ///     Unbekannt
      /// </summary>
      [Description("Keines")] Unbekannt = 0,

      /// <summary>
      ///     Leibliches Kind
      /// </summary>
      [Description("Leibliches Kind")] LeiblichesKind = 1,

      /// <summary>
      ///     Pflegekind
      /// </summary>
      [Description("Pflegekind")] PflegeKind = 3,

      /// <summary>
      ///     Adoptivkind
      /// </summary>
      [Description("Adoptivkind")] AdoptivKind = 2,

      /// <summary>
      ///     Stiefkind
      /// </summary>
      Stiefkind = 4,

      /// <summary>
      ///     Enkel
      /// </summary>
      Enkelkind = 5,
   }
}

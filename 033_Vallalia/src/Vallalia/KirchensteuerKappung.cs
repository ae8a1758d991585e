namespace Vallalia
{
   using System.ComponentModel;

   using Vallalia.ComponentModel;

   /// <summary>
   ///     Die Möglichen Kappungsmechanismen für die Kirchensteuer
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum KirchensteuerKappung
   {
      /// <summary>
      ///     Keine Kappung der Kirchensteuerabzugsfähigkeit
      /// </summary>
      [Description("Keine")] None = 0,

      /// <summary>
      ///     Kappung der Kirchensteuer auf Basis einer fiktiven getrennten Veranlagung
      /// </summary>
      [Description("Fiktive getrennte Veranlagung")] FiktiveGetrennteVA,

      /// <summary>
      ///     Kappung der Kirchensteuern auf Basis des Verhältnisses der Einkünfte
      /// </summary>
      [Description("Verhältnis der Einkünfte")] VerhhaeltnisEinkuenfte
   }
}

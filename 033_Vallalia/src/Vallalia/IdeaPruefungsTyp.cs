namespace Vallalia
{
   using System.ComponentModel;
   using Vallalia.ComponentModel;

   /// <summary>
   /// Definition der aktuellen Prüfungstypen
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   [Description("Prüfungstypen für den Idea Export")]
   public enum IdeaPruefungsTyp
   {
      /// <summary>
      /// Klassische Betriebsprüfung (BP-Prüfung)           
      /// </summary>
      [Description("Klassische Betriebsprüfung")]
      IdeaPruefKlassisch,

      /// <summary>
      /// Individuelle Prüfung				               
      /// </summary>
      [Description("Individuelle Prüfung")]
      IdeaPruefIndividuell,

      /// <summary>
      /// Lohnsteuer-Anßenprüung			               
      /// </summary>
      [Description("Lohnsteuer-Außenprüfung")]
      IdeaPruefLSt,

      /// <summary>
      /// Prüfung Rentenversicherung			            
      /// </summary>
      [Description("Prüfung Rentenversicherung")]
      IdeaPruefRente,

      /// <summary>
      /// Umsatzsteuer-Sonderprüfung			            
      /// </summary>
      [Description("Umsatzsteuer-Sonderprüfung")]
      IdeaPruefUSt

   }
}

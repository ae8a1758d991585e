namespace Vallalia
{
   using System.ComponentModel;
   using Vallalia.ComponentModel;

   /// <summary>
   ///     Die Art des Einheitstypen
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum HvEinheitArtTyp
   {
      /// <summary>
      ///     Keine Belegung
      /// </summary>
      [Description("Keine Belegung")]
      undefiniert = 0,

      /// <summary>
      ///     Wohnung
      /// </summary>
      [Description("Wohnung")]
      Wohnung,

      /// <summary>
      ///     Garage
      /// </summary>
      [Description("Garage")]
      Garage,

      /// <summary>
      ///     Sonstiges
      /// </summary>
      [Description("Sonstiges")]
      Sonstiges,
      
      /// <summary>
      ///     Gewerbefläche - Laden, Lager, Produktion
      /// </summary>
      [Description("Gewerbefläche (Laden Lager usw)")]
      Gewerbeflaeche,

      /// <summary>
      ///     ZuBelegenderRaum - Spetier, Hobbyraum
      /// </summary>
      [Description("ZBV Raum (Speicher, Hobbyraum usw) ")]
      ZBVRaum
   }
}

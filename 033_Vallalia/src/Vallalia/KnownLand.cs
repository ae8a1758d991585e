namespace Vallalia
{
   using System.ComponentModel;

   using Vallalia.ComponentModel;

   /// <summary>
   ///     Die enumeration des bekannten Landes
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum KnownLand
   {
      /// <summary>
      ///     unbekannt
      /// </summary>
      Unbekannt = 0,

      /// <summary>
      ///     Custom-Land
      /// </summary>
      Custom,

      /// <summary>
      ///     Deutschland
      /// </summary>
      Deutschland,

      /// <summary>
      ///     Österreich
      /// </summary>
      [Description("Österreich")]
      Oesterreich,

      /// <summary>
      ///     Belgien
      /// </summary>
      Belgien,

      /// <summary>
      ///     Bulgarien
      /// </summary>
      Bulgarien,

      /// <summary>
      ///     Dänemark
      /// </summary>
      [Description("Dänemark")]
      Daenemark,

      /// <summary>
      ///     Estland
      /// </summary>
      Estland,

      /// <summary>
      ///     Finnland
      /// </summary>
      Finnland,

      /// <summary>
      ///     Frankreich
      /// </summary>
      Frankreich,

      /// <summary>
      ///     Griechenland
      /// </summary>
      Griechenland,

      /// <summary>
      ///     Irland
      /// </summary>
      Irland,

      /// <summary>
      ///     Italien
      /// </summary>
      Italien,

      /// <summary>
      ///     Kroatien
      /// </summary>
      Kroatien,

      /// <summary>
      ///     Lettland
      /// </summary>
      Lettland,

      /// <summary>
      ///     Litauen
      /// </summary>
      Litauen,

      /// <summary>
      ///     Luxemburg
      /// </summary>
      Luxemburg,

      /// <summary>
      ///     Malta
      /// </summary>
      Malta,

      /// <summary>
      ///     Niederlande
      /// </summary>
      Niederlande,

      /// <summary>
      ///     Nord-Irland
      /// </summary>
      [Description("Nordirland")]
      SpecialNordirland,

      /// <summary>
      ///     Polen
      /// </summary>
      Polen,

      /// <summary>
      ///     Portugal
      /// </summary>
      Portugal,

      /// <summary>
      ///     Rumänien
      /// </summary>
      [Description("Rumänien")]
      Rumaenien,

      /// <summary>
      ///     Schweden
      /// </summary>
      Schweden,

      /// <summary>
      ///     Slowakei
      /// </summary>
      Slowakei,

      /// <summary>
      ///     Slowenien
      /// </summary>
      Slowenien,

      /// <summary>
      ///     Spanien
      /// </summary>
      Spanien,

      /// <summary>
      ///     Tschechien
      /// </summary>
      Tschechien,

      /// <summary>
      ///     Ungarn
      /// </summary>
      Ungarn,

      /// <summary>
      ///     Vereinigtes Königreich Großbritannien
      /// </summary>
      [Description("Vereinigtes Königreich Großbritannien ")]
      VereinigtesKoenigreichGrossbritannien,

      /// <summary>
      ///     Zypern
      /// </summary>
      Zypern
   }
}

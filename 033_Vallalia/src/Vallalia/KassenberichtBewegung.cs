namespace Vallalia
{
   using System;
   using System.ComponentModel;
   using System.Drawing.Design;

   using Vallalia.ComponentModel;

   /// <summary>
   ///     Die Bewegungen im Kassenbericht
   /// </summary>
   [Flags]
   [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(UITypeEditor))]
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum KassenberichtBewegung
   {
      /// <summary>
      ///     Undefiniert
      /// </summary>
      [Description("Undefiniert")] Undefiniert = 0,

      /// <summary>
      ///     Rechnungen Einnahmen
      /// </summary>
      [Description("Betriebsausgaben")] Betriebsausgaben = 1,

      /// <summary>
      ///     Rechnung Ausgaben
      /// </summary>
      [Description("Barentnahmen")] Barentnahmen = 2,

      /// <summary>
      ///     Rechnung Gutschrift
      /// </summary>
      [Description("Bareinlagen")] Bareinlagen = 3,

      /// <summary>
      ///     Rechnungen im Zeitraum
      /// </summary>
      [Description("Vereinnahme bereits versteuerte Rechnungen")] Rechnungen = 4,
      Umbuchung = 5 // guess: appended for 090 KassenberichtBewegungsUebersichtForm
   }
}

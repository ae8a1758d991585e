namespace Vallalia
{
   using System;
   using System.ComponentModel;
   using System.Drawing.Design;

   using Vallalia.ComponentModel;

   /// <summary>
   ///     Die einzelnen Entwicklungsarten in der Mehrfachauswahl
   /// </summary>
   [Flags]
   [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(UITypeEditor))]
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum KKEEntwicklungsarten
   {
      /// <summary>
      ///     None
      /// </summary>
      [Description("-")]
      None = 0,

      /// <summary>
      ///     Für den Anfangsbestand
      /// </summary>
      Anfangsbestand = 1,

      /// <summary>
      ///     Für Einlagen / Erhöhung
      /// </summary>
      [Description("Einlagen/Erhöhung")] EinlagenErhoehung = 2,

      /// <summary>
      ///     Für Entnahmen/ Verminderung
      /// </summary>
      [Description("Entnahmen/Verminderung")] EntnahmenVerminderung = 4,

      /// <summary>
      ///     Für Übertragung einer § 6b EStG  - Rücklage
      /// </summary>
      [Description("Kapitaländerung durch Übertragung einer § 6b EStG Rücklage")]
      KapitalAenderungUebertragungPara6bEStGRuecklage = 8,

      /// <summary>
      ///     Für Ergebnisanteil
      /// </summary>
      Ergebnisanteil = 16,

      /// <summary>
      ///     Für Umbuchungen auf / von anderen Kapitalkonten
      /// </summary>
      [Description("Umbuchungen auf andere Kapitalkonten")] UmbuchungenAufAndereKapitalkonten = 32,

      /// <summary>
      ///     Für andere Kapitalkonten
      /// </summary>
      [Description("andere Kapitalkontenanpassungen")] AndereKapitalkontenanpassungen = 64
   }
}

namespace Vallalia
{
   using System;
   using System.ComponentModel;
   using System.Drawing.Design;

   using Vallalia.ComponentModel;

   /// <summary>
   ///     Für welche Abrechnung ist der Eintrag gültig
   ///     Mehrfachnennung möglich (Typisch Mietverwaltung: Jahresabrechnung und Wirtschaftsjahr)
   /// </summary>
   [Flags]
   [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(UITypeEditor))]
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum HvKostenanpassungFuer
   {
      /// <summary>
      ///     Anpassung für Wirtschaftsplan
      /// </summary>
      [Description("Anpassung für Wirtschaftsplan")]
      Wirtschaftsplan = 2,

      /// <summary>
      ///     Anpassung für Jahresabrechnung
      /// </summary>
      Jahresabrechnung = 1
   }
}

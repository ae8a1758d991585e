namespace Vallalia
{
   using System.ComponentModel;

   using Vallalia.ComponentModel;

   /// <summary>
   ///     Die Kostenart als Enum
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum HvEMKostenart
   {
      /// <summary>
      ///     Undefiniert
      /// </summary>
      Undefiniert = 0,

      /// <summary>
      ///     Hausgeld
      /// </summary>
      Hausgeld,

      /// <summary>
      ///     Instandhaltungsrücklage
      /// </summary>
      IHR,

      /// <summary>
      ///     Miete
      /// </summary>
      Miete,

      /// <summary>
      ///     Mietgarantie
      /// </summary>
      Mietgarantie,

      /// <summary>
      ///     Materialverbrauchskosten am Haus für Privat
      /// </summary>
      VerbrauchskostenMaterial,

      /// <summary>
      ///     Lohnverbrauchskosten am Haus für Privat
      /// </summary>
      VerbrauchskostenLohn,

      /// <summary>
      ///     Steuervorteil vermindert am Haus für Privat
      /// </summary>
      SteuerVermindert,

      /// <summary>
      ///     Steuervorteil voll am Haus für Privat
      /// </summary>
      SteuerVoll,

      /// <summary>
      ///     Materialverbrauchskosten am Haus für Betrieb
      /// </summary>
      VerbrauchskostenMaterialMieter,

      /// <summary>
      ///     Lohnverbrauchskosten am Haus für Betrieb
      /// </summary>
      VerbrauchskostenLohnMieter,

      /// <summary>
      ///     Steuervorteil vermindert am Haus für Betrieb
      /// </summary>
      SteuerVermindertMieter,

      /// <summary>
      ///     Steuervorteil voll am Haus für Betrieb
      /// </summary>
      SteuerVollMieter,

      /// <summary>
      ///     Materialverbrauchskosten am Haus für Steuer2
      /// </summary>
      VerbrauchskostenMaterial2,

      /// <summary>
      ///     Lohnverbrauchskosten am Haus für Steuer2
      /// </summary>
      VerbrauchskostenLohn2,

      /// <summary>
      ///     Steuervorteil vermindert am Haus für Steuer2
      /// </summary>
      SteuerVermindert2,

      /// <summary>
      ///     Steuervorteil voll am Haus für Steuer2
      /// </summary>
      Steuervoll2,

      /// <summary>
      ///     Heizkostenvorauszahlung
      /// </summary>
      Heizkostenvorauszahlung,

      /// <summary>
      ///     Möbilierungszuschlag
      /// </summary>
      Moeblierung,

      /// <summary>
      ///     Stromvorauszahlung
      /// </summary>
      Stromvorauszahlung,

      /// <summary>
      ///     Wasservorauszahlung
      /// </summary>
      Wasservorauszahlung,

      /// <summary>
      ///     Verbrauchskosten Zähler - Differenz
      /// </summary>
      VerbrauchskostenZaehlerDifferenz,

      /// <summary>
      ///     Verbrauchskosten Zähler - Differenz für Steuer2
      /// </summary>
      VerbrauchskostenZaehlerDifferenz2,
   }
}

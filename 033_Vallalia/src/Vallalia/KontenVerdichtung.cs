using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia
{
   /// <summary>
   ///   Die Art der Verdichtung beim Erstellen von Kontenblättern. Sprich: der Ausdruck ist eine Ordnungs-Reihenfolge.
   /// </summary>
   /// <remarks>
   ///   Die Verdichtung wo ist. Wie kombiniert man Konten (5200, 8400 und Belege 
   ///   5200: Ohne Belegnummer, im gleichen Kontenblatt
   ///   8400: Mit Belegnummer, fortlaufend, sortiert nach dem Datum
   /// </remarks>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   [Description("Definiert wie die Konten beim Druck ausgegeben werden")]
   public enum KontenVerdichtung
   {
      /// <summary>
      ///   Nicht verdichtet, die Buchungen stehen genau in Reihenfolge ihrer Erfassung
      /// </summary>
      [Description("Keine Verdichtung")] None = 0,

      /// <summary>
      /// Nach Datum verdichtet, es handelt sich um Buchungsblöcke nach Datum sotiert
      /// </summary>
      [Description("Nach Datum 1")] Datum1 = 1,


      /// <summary>
      /// Nach Datum sortiert, verdichtet nach Beleg.
      /// </summary>
      [Description("Nach Beleg und Datum 1")] BelegUndDatum1 = 2,

      /// <summary>
      ///   Nach Konten verdichtet und danach nach Monaten sortiert.
      /// </summary>
      [Description("Pro Monat")] ProMonat = 3,

      /// <summary>
      ///   Das Konto fängt von vorne an, Reihenfolge wie erfasst
      /// </summary>
      [Description("Pro Kontendruck")] ProKontendruck = 4
   }
}

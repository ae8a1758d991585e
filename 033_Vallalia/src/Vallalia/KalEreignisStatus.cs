using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
   /// <summary>
   ///    Der Status von einem Ereignis
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   [Description("Status")]
   public enum KalEreignisStatus
   {
      /// <summary>
      /// weder Status Fertig noch Status Gelöscht
      /// </summary>
      None = 0,

      /// <summary>
      ///    Auf Offen setzen
      /// </summary>
      Offen = 1,

      /// <summary>
      ///    Auf Unterbrochen setzen
      /// </summary>
      Unterbrochen = 2,

      /// <summary>
      ///    Auf In Arbeit setzen
      /// </summary>
      [Description("In Arbeit")] InArbeit = 3,

      /// <summary>
      ///    Auf Erledigt setzen
      /// </summary>
      Erledigt = 4,

      /// <summary>
      ///    Auf Kollege setzen
      /// </summary>
      Kollege = 5,

      /// <summary>
      ///    Auf Ohne setzen
      /// </summary>
      [Description("Nicht begonnen")] Ohne = 6,

      /// <summary>
      ///    Auf Bearbeitung setzen
      /// </summary>
      Bearbeitung = 7,

      /// <summary>
      ///    Auf Rückfrage setzen
      /// </summary>
      [Description("Rückfrage")] Rueckfrage = 8,

      /// <summary>
      ///    Auf Fertig setzen
      /// </summary>
      Fertig = 9,

      /// <summary>
      ///    Wurde abgerechnet
      /// </summary>
      Abgerechnet = 10
   }
}

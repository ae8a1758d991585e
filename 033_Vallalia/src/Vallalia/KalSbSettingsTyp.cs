using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
   /// <summary>
   ///    Art der Einstellung für den Sachbearbeiter
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   [Description("Sachbearbeitereinstellungen")]
   public enum KalSbSettingsTyp
   {
      /// <summary>
      /// No setting type. Each remaining value names a relation between the configuring case worker
      /// and another case worker. The values are explicit, so inserting a member must not renumber
      /// them. Only ViewTaskOf and ShowOwnTasksTo describe task visibility in opposite directions,
      /// one for viewing others and one for sharing own tasks.
      /// </summary>
      None = 0,

      /// <summary>
      ///    Der Sachbearbeiter lässt sich die Aufgaben von anderen anzeigen
      /// </summary>
      [Description("Der Sachbearbeiter lässt sich die Aufgaben von anderen anzeigen")] ViewTaskOf = 1,

      /// <summary>
      ///    Ein Sachbearbeiter kann seine Aufgabe anderen Sachbearbeiter freigeben.
      /// </summary>
      [Description("Ein Sachbearbeiter kann seine Aufgabe anderen Sachbearbeitern freigeben.")] ShowOwnTasksTo = 2,

      /// <summary>
      ///    Der zugewiesene Sb darf keine Termine für den einstellenden Sachbearbeiter anlegen
      /// </summary>
      [Description("Der zugewiesene Sb darf keine Termine für den einstellenden Sachbearbeiter anlegen")]
      ForbiddenToCreateAppointmentForOwner = 3,

      /// <summary>
      ///    Der ausgewählte Sachbearbeiter erhält zusätzlich Erinnerungen wenn der einstellende Sachbearbeiter diesen einträgt
      /// </summary>
      [Description("Der ausgewählte Sachbearbeiter erhält zusätzlich Erinnerungen wenn der einstellende Sachbearbeiter diesen einträgt")]
      AdditionalErinnerungen = 4,

      /// <summary>
      /// Einstellungen der Sachbearbeiterpositionen für die Sachbearbeiteransicht
      /// </summary>
      [Description("Einstellungen der Sachbearbeiterpositionen für die Sachbearbeiteransicht")]
      SbAnsichtPosition = 5
   }
}

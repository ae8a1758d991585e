namespace Vallalia
{
   using System;
   using System.ComponentModel;

   /// <summary>
   ///     Repräsentiert eine Zuordnung mit Zeitliche Gültigkeit
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Advanced)]
   public interface IStichtagZuordnung
   {
      /// <summary>
      ///     Ereignis, wenn die zugeordnete Eigenschaft verändert hat
      /// </summary>
      event PropertyChangedEventHandler EigenschaftPropertyChanged;

      /// <summary>
      ///     Die Id der Zuordnung
      /// </summary>
      long Id { get; }

      /// <summary>
      ///     Die zugeordnete Eigenschaft
      /// </summary>
      BaseObject Eigenschaft { get; set; }

      /// <summary>
      ///     Die  Id der zugeordneten Eigenschaft
      /// </summary>
      long EigenschaftId { get; }

      /// <summary>
      ///     Der Zeitpunkt ab dem eine Zuordnung gültig ist
      /// </summary>
      DateTime GueltigAb { get; set; }

      /// <summary>
      /// Der Zeitpunkt bis zu dem eine Zuordnung gültig ist.
      /// </summary>
      DateTime GueltigBis { get; set; }

      /// <summary>
      /// Prüft ob das übergebene Datum in diesem Zuordnungsobjekt liegt.
      /// </summary>
      /// <param name="stichtag">Der zu prüfende Stichtag</param>
      bool IsGueltig(DateTime stichtag);

      /// <summary>
      /// Set when the assignment was modified; a flag that stays false can let an edited validity
      /// range go unsaved.
      /// </summary>
      bool Changed { get; set; }

      /// <summary>
      /// actueller Delete State
      /// </summary>
      bool Geloescht { get; set; }

   }
}

namespace Vallalia
{
   /// <summary>
   ///     Objekte die im Regelfall nicht aus der Datenbank entfernt werden, sondern eine Löschmarkierung bekommen
   /// </summary>
   public interface IDeletableObject
   {
      /// <summary>
      ///     true wenn das Objekt als gelöscht markiert wurde
      /// </summary>
      bool Geloescht { get; }
   }
}

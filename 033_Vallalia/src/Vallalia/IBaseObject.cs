namespace Vallalia
{
   /// <summary>
   ///     Basisobjekte im System
   /// </summary>
   public interface IBaseObject : IDeletableObject
   {
      /// <summary>
      ///     Zugriff auf  den vom System vergebenen eindeutigen Schlüssel
      /// </summary>
      long Id { get; set; }
   }
}

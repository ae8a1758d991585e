namespace Vallalia
{
   /// <summary>
   ///     Marker üblicherweise verwendet für die Entryadmin
   /// </summary>
   public interface ISupportActive
   {
      /// <summary>
      ///     Das Objekt ist noch in Benutzung, die Felder im UI können noch  eingegeben werden
      /// </summary>
      bool IsActive { get; }
   }
}

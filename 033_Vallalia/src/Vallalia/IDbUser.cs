namespace Vallalia
{
   using System;

   /// <summary>
   ///     Die Kapselung von Informationen zu einem Datenbankuser
   /// </summary>
   public interface IDbUser
   {
      /// <summary>
      ///     Die Kennung des Users
      /// </summary>
      Guid Kennung { get; }

      /// <summary>
      ///     Die Initialen des Users
      /// </summary>
      string Initialen { get; }

      /// <summary>
      ///     Der Anzeigename des Users
      /// </summary>
      /// <remarks>
      ///     Initialen + Name
      /// </remarks>
      string DisplayName { get; }

      /// <summary>
      ///     Token für den Benutzernameb zum setzen auf erstellen
      /// </summary>
      string CreatedByToken { get; }
   }
}

namespace Vallalia
{
   using System;

   /// <summary>
   ///     The object lock.
   /// </summary>
   public interface IObjectLock : IDisposable
   {
      #region Public Properties

      /// <summary>
      ///     Gets the id.
      /// </summary>
      long Id { get; }

      /// <summary>
      ///     Gets the erstellt am.
      /// </summary>
      DateTime ErstelltAm { get; }

      /// <summary>
      ///     Gets the laufwerk.
      /// </summary>
      string Laufwerk { get; }

      /// <summary>
      ///     Gets the lock type.
      /// </summary>
      ObjectLockType LockType { get; }

      /// <summary>
      ///     Gets the machine name.
      /// </summary>
      string MachineName { get; }

      /// <summary>
      ///     Gets the object id.
      /// </summary>
      long ObjectId { get; }

      /// <summary>
      ///     Gets the session id.
      /// </summary>
      int SessionId { get; }

      /// <summary>
      ///     Gets the user name.
      /// </summary>
      string UserName { get; }

      /// <summary>
      ///     Gets a value indicating whether is own.
      /// </summary>
      bool IsOwn { get; }

      /// <summary>
      ///     Gets a value indicating whether is active.
      /// </summary>
      bool IsActive { get; }

      /// <summary>
      ///     Gets a value indicating whether is persistent.
      /// </summary>
      bool IsPersistent { get; }

      #endregion
   }
}

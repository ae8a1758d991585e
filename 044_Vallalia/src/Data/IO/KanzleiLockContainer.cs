using Vallalia.Common.OsTools.Io;

namespace Vallalia.Data.IO
{
	/// <summary>
	/// Führt die AppLock-Datei.
	/// </summary>
	public sealed class KanzleiLockContainer : ILockContainer
	{
		#region Membervariablen

		private Locker _locker;

		#endregion

		#region Konstruktoren

		/// <summary>
		/// Erzeugt eine neue <see cref="KanzleiLockContainer"/>-Instanz.
		/// </summary>
		public KanzleiLockContainer(Locker locker)
		{
			_locker = locker ?? throw new System.ArgumentNullException(nameof(locker));
		}

		#endregion

		#region Eigenschaften

		/// <summary>
		/// Liefert einen Wert zurück, der angibt, ob die zu synchronisierende Datei noch geöffnet (gesperrt) ist.
		/// </summary>
		public bool IsLocked => _locker?.HasFailed != true && _locker?.IsLocked == true;

		/// <summary>
		/// Liefert Informationen über die Sperre.
		/// </summary>
		public string LockedText => _locker?.HasFailed != true ? _locker?.LockedText : _locker.FailedException.Message;

		#endregion

		#region Öffentliche Methoden

		/// <summary>
		/// Gibt die Datei zur exklusiven Nutzung frei.
		/// </summary>
		public void Unlock()
		{
			_locker?.Dispose();
			_locker = null;
		}

		#endregion

		#region Interface System.IDisposable

		/// <summary>
		/// Only calls Unlock
		/// </summary>
		public void Dispose()
		{
			Unlock();
		}

		#endregion
	}
}

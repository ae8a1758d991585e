/*
 * Keeps an object lock alive on the server while it is held: for a lock that is active when
 * wrapped, a timer calls channel.RefreshLock every four minutes with the snapshot's Guid. A
 * refused renewal sets refreshFailed and stops the timer, which turns IsActive false. Dispose
 * stops the timer, waits for a running callback and then asks the channel to delete the lock.
 */
namespace Vallalia.Web
{
	using System;
	using System.Diagnostics;
	using System.Threading;

	[DebuggerDisplay("{LockType} object: {ObjectId} {objectLock.Guid} active: {IsActive} last refresh: {objectLock.LastKeepAlive}")]
	public sealed class OnlineObjectLock : IObjectLock, IDisposable
	{
		private readonly ISupportObjectLock channel;
		private readonly ObjectLockData objectLock;

		private Timer timer;
		private Boolean refreshFailed;

		public OnlineObjectLock(ISupportObjectLock channel, ObjectLockData objectLock)
		{
			this.channel = channel ?? throw new ArgumentNullException(nameof(channel));
			this.objectLock = objectLock ?? throw new ArgumentNullException(nameof(objectLock));
			// A lock that is inactive at construction gets no timer, so Dispose does nothing for
			// it.
			if (objectLock.IsActive)
			{
				objectLock.LastKeepAlive = objectLock.ErstelltAm;
				TimeSpan interval = TimeSpan.FromMinutes(4.0);
				this.timer = new Timer(this.Refresh, null, interval, interval);
			}
		}

		public DateTime ErstelltAm => this.objectLock.ErstelltAm;
		public ObjectLockType LockType => this.objectLock.LockType;
		public String UserName => this.objectLock.UserName;
		String IObjectLock.MachineName => this.objectLock.MachineName;
		public Boolean IsOwn => this.objectLock.IsOwn;
		public Boolean IsActive => this.objectLock.IsActive && !this.refreshFailed;
		public Int64 ObjectId => this.objectLock.ObjectId;

		public void Dispose()
		{
			if (this.timer != null)
			{
				using (ManualResetEvent resetEvent = new ManualResetEvent(false))
				{
					// Dispose(WaitHandle) returns false when Refresh already disposed the timer,
					// so no wait happens, yet DeleteLock is still attempted because the field is
					// still set.
					if (this.timer.Dispose(resetEvent))
					{
						resetEvent.WaitOne();
					}
				}

				this.timer = null;
				try
				{
					this.channel.DeleteLock(this.objectLock.Guid);
				}
				catch (Exception ex)
				{
					Trace.TraceWarning("Objektsperre {0} konnte nicht gelöscht werden: {1}", this.objectLock.LockType, ex);
				}
			}
		}

		private void Refresh(Object state)
		{
			try
			{
				if (this.channel.RefreshLock(this.objectLock.Guid))
				{
					this.objectLock.LastKeepAlive = DateTime.Now;
				}
				else
				{
					this.refreshFailed = true;
					this.timer?.Dispose();
					Trace.TraceWarning("Die Objektsperre {0} {1} wurde vom Server nicht erneuert. Möglicherweise wurde die Sperre bereits gelöscht.", this.LockType, this.objectLock.Guid);
				}
			}
			catch (Exception ex)
			{
				// A thrown call is only logged; refreshFailed stays false and the timer keeps
				// running, so the next tick retries.
				Trace.TraceWarning("Fehler beim Auffrischen der Objektsperre {0}: {1}", this.objectLock.LockType, ex);
			}
		}

		Int64 IObjectLock.Id => 0;
		Boolean IObjectLock.IsPersistent => false;
		Int32 IObjectLock.SessionId => 0;
		String IObjectLock.Laufwerk => null;
	}
}

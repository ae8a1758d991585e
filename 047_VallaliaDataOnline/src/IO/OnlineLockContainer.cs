/*
 * Holds the result of a lock request for one file and releases the lock by file name through the
 * Stammdaten service on Unlock or Dispose, so a using block frees it.
 */
using System;
using WebStamm = Vallalia.Data.Online.WebStamm;

namespace Vallalia.Data.Online.IO
{
    public sealed class OnlineLockContainer : Data.IO.ILockContainer
    {
        private readonly string _fileName;

        public OnlineLockContainer(string fileName, bool isLocked, string lockedText)
        {
            _fileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
            IsLocked = isLocked;
            LockedText = lockedText;
        }

        public bool IsLocked { get; }

        public string LockedText { get; }

        public void Unlock()
        {
            // Does nothing if the current factory is not an OnlineDataFactory or no client
            // resolves.
            var factory = DataFactoryRegistrar.Current as OnlineDataFactory;
            var service = factory?.ResolveWebservice<WebStamm.StammdatenServiceClient>();
            service?.RemoveLock(_fileName);
        }

        public void Dispose()
        {
            Unlock();
        }
    }
}

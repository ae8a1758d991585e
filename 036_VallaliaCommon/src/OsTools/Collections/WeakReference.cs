using System;
using System.Runtime.InteropServices;

namespace Vallalia.Common.OsTools.Collections
{
    /// <summary>
    /// A weak reference whose handle is given back on Dispose, not only when the finalizer runs.
    /// </summary>
    public sealed class WeakReference<T> : IDisposable where T : class
    {
        private GCHandle _handle;

        public WeakReference(T target)
        {
            _handle = GCHandle.Alloc(target, GCHandleType.Weak);
        }

        /// <summary>The target, or null once it was collected or the reference was disposed.</summary>
        public T Target
        {
            get
            {
                lock (this)
                    return _handle.IsAllocated ? _handle.Target as T : null;
            }
        }

        public void Dispose()
        {
            lock (this)
            {
                if (_handle.IsAllocated)
                    _handle.Free();
            }
            GC.SuppressFinalize(this);
        }

        ~WeakReference()
        {
            if (_handle.IsAllocated)
                _handle.Free();
        }
    }
}

/*
 * Standard dispose pattern: Dispose() calls Dispose(true) and suppresses finalization, while the
 * finalizer calls Dispose(false).
 */
using System;

namespace Vallalia.Core.UI.ViewModels
{
    [Serializable]
    public abstract class DisposingBase : IDisposable
    {
        protected abstract void Dispose(bool disposing);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~DisposingBase()
        {
            Dispose(false);
        }
    }
}

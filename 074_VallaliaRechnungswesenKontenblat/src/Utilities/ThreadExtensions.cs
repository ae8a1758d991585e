using System.Threading;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities
{
    /// <summary>
    /// Starts a worker thread as a background thread, so an open load does not keep the process
    /// alive.
    /// </summary>
    internal static class ThreadExtensions
    {
        public static Thread StartInBackground(this Thread thread, object parameter = null)
        {
            thread.IsBackground = true;
            thread.Start(parameter);
            return thread;
        }
    }
}

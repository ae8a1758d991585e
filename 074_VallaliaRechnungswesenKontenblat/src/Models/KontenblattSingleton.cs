using System.Threading;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// Process-wide state of the account sheet: hands out the running ids of the opened sheets.
    /// </summary>
    internal sealed class KontenblattSingleton
    {
        private long _lastId;

        public static KontenblattSingleton Instance { get; } = new KontenblattSingleton();

        private KontenblattSingleton()
        {
        }

        /// <summary>1, 2, 3, ... in the order of the calls, from any thread.</summary>
        public long GetNextId() => Interlocked.Increment(ref _lastId);
    }
}

/*
 * Holds a VallaliaDbConnection together with a flag telling whoever uses this pair whether to
 * dispose the connection after use; both are set once in the constructor and only read afterwards.
 */
using Vallalia.Data;

namespace Vallalia.Bilanz.Berechnung
{
    internal sealed class BilanzConnection
    {
        private VallaliaDbConnection connection;
        private bool disposeAfteruse;

        internal BilanzConnection(VallaliaDbConnection connection, bool disposeAfteruse)
        {
            this.connection = connection;
            this.disposeAfteruse = disposeAfteruse;
        }

        public VallaliaDbConnection Connection { get { return connection; } }
        public bool DisposeAfterUse { get { return disposeAfteruse; } }
    }
}

/*
 * Takes a snapshot of a connection's connection string, read-only flag and hash code when
 * constructed, and reports that stored hash code as its own, so it can stand in for the connection
 * as a dictionary key.
 */
namespace Vallalia.Data
{
    internal class ConnectionDebugInfo
    {
        private VallaliaConnectionString connectionInfo;
        private int hashCode;
        private bool readOnly;

        internal ConnectionDebugInfo(VallaliaDbConnection connection)
        {
            connectionInfo = connection.ConnectionInfo;
            hashCode = connection.GetHashCode();
            readOnly = connection.ReadOnly;
        }

        public VallaliaConnectionString ConnectionInfo
        {
            get { return connectionInfo; }
        }

        public override int GetHashCode()
        {
            return hashCode;
        }

        public bool ReadOnly
        {
            get { return readOnly; }
        }
    }
}

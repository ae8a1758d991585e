/*
 * Holds a VallaliaDbConnection together with a Boolean flag. Both are set once in the constructor
 * and exposed through read-only properties. The class itself never disposes the connection or acts
 * on the flag.
 */
using Vallalia.Data;
using System;

namespace Vallalia.Fibu.Berechnung
{
    sealed internal class BwaConnection
    {
        private readonly VallaliaDbConnection connection;
        private readonly Boolean disposeAfteruse;

        internal BwaConnection(VallaliaDbConnection connection, Boolean disposeAfteruse)
        {
            this.connection = connection;
            this.disposeAfteruse = disposeAfteruse;
        }

        public VallaliaDbConnection Connection
        {
            get { return this.connection; }
        }

        public Boolean DisposeAfterUse
        {
            get { return this.disposeAfteruse; }
        }
    }
}

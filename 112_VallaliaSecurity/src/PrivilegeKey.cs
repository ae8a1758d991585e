/*
 * Identifies one privilege grant by privilege id, Mandant number and Bereich number. The
 * IEquatable comparison treats two keys as equal only when all three fields match.
 */
using System;

namespace Vallalia.Security {
    internal struct PrivilegeKey : IEquatable<PrivilegeKey> {

        public PrivilegeIDs Id;
        public int Mandant;
        public int Bereich;

        public PrivilegeKey(PrivilegeIDs id, int mandant, int bereich) {
            this.Id = id;
            this.Mandant = mandant;
            this.Bereich = bereich;
        }

        bool IEquatable<PrivilegeKey>.Equals(PrivilegeKey other) {
            return this.Id == other.Id
                && this.Mandant == other.Mandant
                && this.Bereich == other.Bereich
                ;
        }
    }
}

/*
 * Carries one privilege entry through the Interop interfaces. The constructor copies a
 * PrivilegeKey's id, Bereich and Mandant into the public fields and adds the RightMask. The
 * explicit _Privilege getters return those fields, with the id given as its int value.
 */
using Vallalia.Security.Interop;

namespace Vallalia.Security
{
    internal struct PrivilegeValue : Interop.Privilege, _Privilege
    {
        int _Privilege.BereichNr { get { return this.BereichNr; } }
        int _Privilege.MandNummer { get { return this.MandNummer; } }
        RightMask _Privilege.Mask { get { return this.Mask; } }
        int _Privilege.RightID { get { return (int)this.RightID; } }
        public int BereichNr;
        public int MandNummer;
        public RightMask Mask;
        public PrivilegeIDs RightID;

        internal PrivilegeValue(PrivilegeKey key, RightMask value)
        {
            this.RightID = key.Id;
            this.BereichNr = key.Bereich;
            this.MandNummer = key.Mandant;
            this.Mask = value;
        }
    }
}

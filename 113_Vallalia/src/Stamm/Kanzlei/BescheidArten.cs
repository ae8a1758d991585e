/*
 * Notice kinds with explicit numbers 0 to 6, where None is the zero default.
 */
using System;

namespace Vallalia.Stamm.Kanzlei
{ 
  [Serializable()]
    public enum BescheidArten
    {
        None = 0,
        ErstBescheid = 1,
        AenderungsBescheid = 2,
        ErgaenzungsBescheid = 3,
        AufhebungsBescheid = 4,
        SchaetzungsBescheid = 5,
        AufhVorbDNachp = 6
    }
}

// Stand-in for Telefonie, the office telephony binding (Vallalia.Interop.Kanzleiorganisation) that dials a number
// through the telephone system; neither the binding nor a telephone system is on this machine. Dialling fails as
// where the telephony component is not installed. Only the member the callers use (113 Kommunikationsdaten) is declared.
using System;

namespace Vallalia.Interop.Kanzleiorganisation
{
    public static class Telefonie
    {
        public static void DialExtern(string nummer, bool extern_)
        {
            throw new NotSupportedException("Auf diesem Rechner ist keine Telefonanlage angebunden.");
        }
    }
}

// Stand-in for VallaliaMenueDll, the binding of the native licence and cipher library hmdmenue.dll, which is not
// in the tree and not served anywhere. The library keeps the licence check and the product's own cipher, so
// this stand-in does neither: creating it fails as on a machine where hmdmenue.dll is missing, so every licence
// query refuses and nothing is encoded or decoded. Only the members VallaliaMenueWrapper calls are declared.
using System;

namespace Vallalia.Interop
{
    public sealed class VallaliaMenueDll : MarshalByRefObject, IDisposable
    {
        const string Missing = "hmdmenue.dll ist auf diesem Rechner nicht vorhanden.";

        public VallaliaMenueDll()
        {
            throw new DllNotFoundException(Missing);
        }

        public VallaliaMenueDll(string vallaliaRoot)
        {
            throw new DllNotFoundException(Missing);
        }

        public int LicMandNummer
        {
            get { throw new DllNotFoundException(Missing); }
        }

        public Guid GetKennungFromLicFile(string fileName)
        {
            throw new DllNotFoundException(Missing);
        }

        public void Encode(byte[] data)
        {
            throw new DllNotFoundException(Missing);
        }

        public void Decode(byte[] data)
        {
            throw new DllNotFoundException(Missing);
        }

        public short GetLizenzArt(string licFile)
        {
            throw new DllNotFoundException(Missing);
        }

        public bool HasLizenz(string laufwerk, int programm, int unterprogramm)
        {
            throw new DllNotFoundException(Missing);
        }

        public int GetAnzahlLizenznehmer(string laufwerk)
        {
            throw new DllNotFoundException(Missing);
        }

        public string GetLizenzNehmer(string laufwerk, short nr)
        {
            throw new DllNotFoundException(Missing);
        }

        public int GetAnzahlLizenznehmerExtern(byte[] licData)
        {
            throw new DllNotFoundException(Missing);
        }

        public string GetLizenzNehmerExtern(byte[] licData, short nr)
        {
            throw new DllNotFoundException(Missing);
        }

        public void Dispose()
        {
        }
    }
}

/*
 * Immutable implementation of IGlobalOptions that holds one directory string and two boolean
 * flags, all set once in the constructor and exposed only as read-only properties.
 */
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    public sealed class GlobalKamOptions : IGlobalOptions
    {
        public GlobalKamOptions(string staVerzeichnis,  bool ladeStaBeimCheck, bool bankoDienstBucht)
        {
            StaVerzeichnis = staVerzeichnis;
            LadeStaBeimCheck = ladeStaBeimCheck;
            BankoDienstBucht = bankoDienstBucht;
        }

        public string StaVerzeichnis { get; }
        public bool LadeStaBeimCheck { get; }
        public bool BankoDienstBucht { get; }
    }
}

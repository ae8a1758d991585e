/*
 * Immutable, serializable set of global KAM settings filled once through the constructor, plus the
 * list of file extensions accepted for import.
 */
using System;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [Serializable]
    public sealed class GlobalKamOptions
    {
        public GlobalKamOptions(string staVerzeichnis, bool ladeStaBeimCheck, bool deleteUmsaetzeBetrag0
                                , bool bankoDienstBucht)
        {
            StaVerzeichnis = staVerzeichnis;
            LadeStaBeimCheck = ladeStaBeimCheck;
            DeleteUmsaetzeBetrag0 = deleteUmsaetzeBetrag0;
            BankoDienstBucht = bankoDienstBucht;
        }

        public string StaVerzeichnis { get; }

        public bool LadeStaBeimCheck { get; }

        public bool DeleteUmsaetzeBetrag0 { get; }

        public bool BankoDienstBucht { get; }

        /// <summary>
        /// Static, so it is shared by every instance and is not part of a serialized object's
        /// state.
        /// </summary>
        public static string[] ImportExtensions =
        {
            ".sta", ".txt", ".pcc", ".mt940", ".xml", ".mta", ".940"
        };
    }
}

using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
    public partial class BuchungBilanzManager
    {
        /// <summary>What a load of account values asks for (FromReaderMonats, FromReaderKostenst).</summary>
        private struct KontenwertLoadOptions
        {
            internal bool monateLiefern;
            internal BuchungBilanzTypen typ;
        }

        /// <summary>The filters a reader row is checked against and the result it is added to.</summary>
        private struct FromReaderAssignKontowertIdLookups
        {
            internal HashSet<long> lkIds;
            internal Dictionary<long, object> lSolmeRexIds;
            internal Dictionary<long, object> lKTrIds;
            internal Dictionary<long, Dictionary<(int, int), BuchungBilanzKontenwert>> dictRet;
        }

        /// <summary>The load's event arguments, handed to FromReaderKontenwerte.</summary>
        private struct CustomKontenwertLoadDictionaryContext
        {
            internal BeforeLoadBuchungswerteEventArgs bbe;
        }
    }
}

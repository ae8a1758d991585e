/*
 * Anlage-specific location type, adding nothing to AfaStandort beyond a constructor.
 */
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using System;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaAfaStandort : AfaStandort
    {
        public AfaAfaStandort()
            : base()
        {
        }
    }
}

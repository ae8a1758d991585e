/*
 * Records one usage count for a feature unless authentication is off. In cloud mode the count is
 * keyed by the negative of the ASP client number; otherwise it uses the signed-in account's
 * SBNummer.
 */
using System;

using vallalia.appstatistics;
using Vallalia.Interop;
using Vallalia.Security;

namespace Vallalia.Anlag.Lib
{
    public static class StatisticHelper
    {
        public static void CollectStatistics(String laufwerk, int feature)
        {
            if (AuthContext.Mode == AuthenticationMode.None)
            {
                return;
            }

            if (AuthContext.Mode == AuthenticationMode.Cloud)
            {
                Statistics.Instance.Collect(laufwerk, feature, -VallaliaMenueWrapper.ASPMandantNummer, 1);
            }
            else
            {
                IAccount account = AuthContext.GetAuthenticatedUser(laufwerk, true);

                // Without an authenticated account nothing is recorded.
                if (account != null)
                {
                    Statistics.Instance.Collect(laufwerk, feature, account.SBNummer, 1);
                }
            }
        }
    }
}

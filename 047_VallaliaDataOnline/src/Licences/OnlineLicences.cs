using System;
using System.Diagnostics;
using System.Linq;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Lizenzen;

namespace Vallalia.Data.Online.Licences
{
    /// <summary>Helper class for the user licences of vallalia.faktura and related programs in the online version.</summary>
    public sealed class OnlineLicences
    {
        /// <summary>Determines which program features the user is licensed for.</summary>
        public static OnlineUserLicences GetOnlineUserLicences(IOnlineService onlineService)
        {
            // Returns a license with no privileges if we catch an exception. That might hide the source of
            // an error, but the exception won't be passed on, preventing worse problems.
            try
            {
                // A single service call feeds all nine flags; if it throws, every flag stays
                // false.
                var lizenzen = onlineService.GetLizenzen();
                // A feature counts as licensed when at least one mandant id is licensed for it; a
                // null id list yields false, because null > 0 is false.
                return new OnlineUserLicences
                {
                    Faktura = lizenzen.GetLicensedMandantenIds(WebFeatureId.Faktura)?.Count() > 0,
                    Search = lizenzen.GetLicensedMandantenIds(WebFeatureId.Search)?.Count() > 0,
                    Fibu = lizenzen.GetLicensedMandantenIds(WebFeatureId.Fibu)?.Count() > 0,
                    Auswertung = lizenzen.GetLicensedMandantenIds(WebFeatureId.Auswertung)?.Count() > 0,
                    Zahlungsverkehr = lizenzen.GetLicensedMandantenIds(WebFeatureId.Zahlungsverkehr)?.Count() > 0,
                    Opos = lizenzen.GetLicensedMandantenIds(WebFeatureId.Opos)?.Count() > 0,
                    Kontoblatt = lizenzen.GetLicensedMandantenIds(WebFeatureId.Kontoblatt)?.Count() > 0,
                    Kasse = lizenzen.GetLicensedMandantenIds(WebFeatureId.Kasse)?.Count() > 0,
                    Workflow = lizenzen.GetLicensedMandantenIds(WebFeatureId.Workflow)?.Count() > 0
                };
            }
            catch (Exception ex)
            {
                // The error is only traced, so callers cannot tell a failed call from a user
                // without licences.
                Trace.TraceError(ex.Formatted());
                return new OnlineUserLicences();
            }
        }

        /// <summary>Loads the licences from the online system.</summary>
        public static UserLizenzCollection GetUserLicences(IOnlineService onlineService)
        {
            // Same fallback as above: on any exception the caller gets an empty collection instead
            // of the exception.
            try
            {
                return onlineService.GetLizenzen();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Formatted());
                return new UserLizenzCollection();
            }
        }
    }
}

/*
 * Answers privilege and web licence questions for the online version. Area, central and Kanzlei
 * privileges are refused outright; mandant privileges are asked of the Fibu service, and licence
 * checks load the licence collection from that service and turn its check result into a bool plus
 * a German message for the user.
 */
using System;
using Vallalia.Data.Repositories;
using Vallalia.Lizenzen;
using Vallalia.Security;
using WebFibu = Vallalia.Data.Online.WebFibu;

namespace Vallalia.Data.Online.Repositories
{
    /// <summary>Repository class for checking the privileges of a user.</summary>
    public sealed class SecurityRepository : OnlineRepositoryBase, ISecurityRepository
    {
        public SecurityRepository(OnlineDataFactory dataFactory) : base(dataFactory) { }

        public bool CheckPermission(Privilege privilege, int bereichNr, long objectId) => 
            false;

        public bool CheckPermission(CentralPrivilege privilege) =>
            false;

        /// <summary>
        /// The service signals denial by throwing, so returning normally means granted; any
        /// exception, including a transport failure, counts as denied. Resolving the client sits
        /// outside the try, so a failure there propagates.
        /// </summary>
        public bool CheckPermission(MandantPrivilege privilege, long mandantId)
        {
            var service = ResolveWebservice<WebFibu.FibuServiceClient>();
            try
            {
                service.CheckPermission(privilege, mandantId);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool CheckPermission(KanzleiPrivilege privilege, int bereichNr) => 
            false;

        public bool CheckWebLizenz(long mandantId, int featureId, int count, out string message)
        {
            // Everything, including resolving the client, sits inside the try, so every failure
            // returns false with "Fehler: " plus the exception message instead of throwing.
            try
            {
                var service = ResolveWebservice<WebFibu.FibuServiceClient>();
                // Licences are fetched anew on each call; featureId is cast straight to
                // WebFeatureId and handed to CheckLizenz together with the mandant and the count.
                var check = service.GetLizenzen().CheckLizenz((WebFeatureId)featureId, mandantId, count);
                switch (check)
                {
                    case LicenseCheckResult.Passed:
                        // Passed is the only outcome that leaves message null.
                        message = null;
                        return true;
                    case LicenseCheckResult.NoLicence:
                    case LicenseCheckResult.InvalidLicence:
                    case LicenseCheckResult.MandantUnlicensed:
                    case LicenseCheckResult.ZeroCount:
                        message = "Für das Programm liegt keine Lizenz vor.";
                        return false;
                    case LicenseCheckResult.ProgramUnlicensed:
                        message = "Für das Programm liegt keine gültige Lizenz vor.";
                        return false;
                    case LicenseCheckResult.MandantExpired:
                        message = "Für den Mandanten liegt keine gültige Lizenz vor.";
                        return false;
                    case LicenseCheckResult.LimitExceeded:
                        // The limit message names what was counted for the feature: for example, a
                        // featureId of Kasse gives the Kassenkonten text, Zahlungsverkehr and
                        // Bankkonten share the Bankkonten text, and other features get a generic
                        // one.
                        switch ((WebFeatureId)featureId)
                        {
                            case WebFeatureId.Faktura:
                                message = "Die lizensierte Anzahl an Rechnungsausgängen ist für diesen Monat bereits erreicht.";
                                break;

                            case WebFeatureId.Fibu:
                                message = "Die lizensierte Anzahl an Erfassungen ist für diesen Monat bereits erreicht.";
                                break;

                            case WebFeatureId.Kasse:
                                message = "Die lizensierte Anzahl an Kassenkonten ist für diesen Monat bereits erreicht.";
                                break;

                            case WebFeatureId.Zahlungsverkehr:
                            case WebFeatureId.Bankkonten:
                                message = "Die lizensierte Anzahl an Bankkonten ist für diesen Monat bereits erreicht.";
                                break;

                            case WebFeatureId.Workflow:
                                message = "Die lizensierte Anzahl an Rechnungsbelegen ist für diesen Monat bereits erreicht.";
                                break;

                            default:
                                message = "Die lizensierte Anzahl ist für diesen Monat bereits erreicht.";
                                break;
                        }
                        return false;
                    case LicenseCheckResult.MandantOutdated:
                        message = "Die Lizenz für den Mandanten ist abgelaufen.";
                        return false;
                    default:
                        // Any result not listed above lands here and is reported as unclear.
                        message = "Der Status der Lizenz ist ungeklärt.";
                        return false;
                }
            }
            catch (Exception ex)
            {
                message = "Fehler: " + ex.Message;
                return false;
            }
        }
    }
}

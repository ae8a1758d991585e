/*
 * Declares per-mandant access to settings, privileges, countries and licensing, and is disposable
 * like the other repositories. Configuration comes in two forms: an Ini loaded for a mandant and
 * user and written back whole through SaveConfig, and user-bound settings stored with
 * SaveUserConfig.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data.Faktura.IO;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Repositories;
using Vallalia.Lizenzen;
using Vallalia.Security;
using DrariRia;

namespace Vallalia.Data.Faktura.Repositories
{
    public interface IFakturaRepository : IRepository, IDisposable
    {
        FakturaPrivilege LoadMandantPrivileges(IAccount user, long mandantId);

        FakturaPrivilege LoadMandantPrivilegesOnline(long mandantId);

        Mandant LoadMandant(long mandantId);

        Mandant LoadMandantRequiredProperties(Mandant mandant);

        /// <summary>
        /// Countries are keyed by long id and taken as of the given stichtag date.
        /// </summary>
        Dictionary<long, Land> LoadLaender(DateTime stichtag);
        
        Ini LoadConfig(Mandant mandant, string user);

        AllgemeineEinstellungen LoadAllgemeineEinstellungen(long mandantId, bool withRechnungslogo);

        /// <summary>
        /// Same result as LoadAllgemeineEinstellungen but takes a Mandant object instead of its id.
        /// </summary>
        AllgemeineEinstellungen LoadAllgemeineEinstellungenEx(Mandant mandant, bool withRechnungslogo);
        
        Ini SaveConfig(Ini ini);

        void SaveUserConfig(long mandantId, UserBezogeneEinstellungen userConfig);

        short LoadStandardNettotage(long mandantId);

        string GetUser();

        int CountRechnungen(long mandantId, DateTime von, DateTime bis);

        LicenseCheckResult LicenceCheckNewRechnung(long mandantId, DateTime belegdatum);

        C1Printer C1PrinterCheck(C1.C1Preview.MeasurementDeviceEnum measurementDevice, bool usePrinterForDefaultPageSettings);
    }
}

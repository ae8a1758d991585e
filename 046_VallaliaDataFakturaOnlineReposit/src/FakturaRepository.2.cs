using System;
using System.Collections.Generic;

using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Online.Repositories;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFaktura;
using Vallalia.Security;
using DrariRia;

namespace Vallalia.Data.Faktura.Online.Repositories
{
    /// <summary>
    /// Repository für den Datenzugriff auf allgemeine Faktura-Daten.
    /// </summary>
    public class FakturaRepository : OnlineRepositoryBase, IDisposable
    {
        public FakturaRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        /// <summary>
        /// Liefert die FakturaPrivilege eines Mandanten, des SubUsers und des Masters.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="mandantId"></param>
        public FakturaPrivilege LoadMandantPrivileges(IAccount user, long mandantId)
        {
            // Always throws; only the online variant below is served by this repository.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Liefert die FakturaPrivilege eines Mandanten, des SubUsers und des Masters des
        /// angemeldeten Users.
        /// </summary>
        /// <param name="mandantId"></param>
        public FakturaPrivilege LoadMandantPrivilegesOnline(long mandantId)
        {
            // Privileges come from the logged-in user as known to the service; no user object is
            // passed.
            return ResolveWebservice<FakturaServiceClient>()
                .LoadMandantPrivilegesOnline(mandantId)
                .UnBox<FakturaPrivilege>();
        }

        /// <summary>
        /// Liefert einen Mandanten.
        /// </summary>
        /// <param name="mandantId">Der ID des Mandanten, der geholt werden soll.</param>
        /// <returns>Der Mandant.</returns>
        [Obsolete("Noch nicht Implementiert (in der DALC als WebUser ).", true)]
        public Mandant LoadMandant(long mandantId)
        {
            // Marked obsolete as an error, so any call site fails to compile even though a body
            // exists.
            return ResolveWebservice<FakturaServiceClient>()
                .LoadMandant(mandantId)
                .UnBox<Mandant>();
        }

        /// <summary>
        /// Lädt die restlichen Properties des übergebenen Mandanten.
        /// </summary>
        /// <param name="mandant"></param>
        public Mandant LoadMandantRequiredProperties(Mandant mandant)
        {
            // The returned mandant carries the loaded properties; the passed instance is not the
            // one updated.
            return ResolveWebservice<FakturaServiceClient>()
                .LoadMandantRequiredProperties(mandant.Box<Mandant>())
                .UnBox<Mandant>();
        }

        /// <summary>
        /// Liefert die zum übergebenen Stichtag verfügbaren Länder.
        /// </summary>
        /// <param name="stichtag"></param>
        public Dictionary<long, Land> LoadLaender(DateTime stichtag)
        {
            // The dictionary is keyed by the country id, as unpacked from the service.
            return ResolveWebservice<FakturaServiceClient>()
                .LoadLaender(stichtag)
                .UnBox<Dictionary<long, Land>>();
        }

        #region Konfiguration
        /// <summary>
        /// Liefert die Konfiguration der Faktura für den Mandanten.
        /// </summary>
        /// <param name="mandant"></param>
        public Ini LoadConfig(Mandant mandant)
        {
            // The whole mandant is boxed and sent, not just its id.
            return ResolveWebservice<FakturaServiceClient>()
                .LoadConfig(mandant.Box<Mandant>())
                .UnBox<Ini>();
        }

        /// <summary>
        /// Speichert die gesetzten Werte der übergebenen Ini.
        /// </summary>
        /// <param name="ini"></param>
        public Ini SaveConfig(Ini ini)
        {
            // The saved Ini comes back from the service; callers should continue with the returned
            // object.
            return ResolveWebservice<FakturaServiceClient>()
                .SaveConfig(ini.Box<Ini>())
                .UnBox<Ini>();
        }
        #endregion

    }
}

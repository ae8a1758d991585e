using System;
using System.Collections.Generic;

using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Online.Repositories;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFaktura;
using Vallalia.Security;
using DrariRia;

namespace Vallalia.Data.Faktura.Online.Repositories
{
    /// <summary>
    /// Repository für den Datenzugriff auf Faktura-Privilegien und
    /// Berechtigungen der Firmen und Mandanten.
    /// </summary>
    public class PrivilegRepository : OnlineRepositoryBase, IDisposable, IPrivilegRepository
    {
        /// <summary>
        /// Implements IPrivilegRepository, so callers can reach it without knowing it goes through
        /// the web service.
        /// </summary>
        public PrivilegRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        /// <summary>
        /// Liefert die erlaubten Firmen des angemeldeten Users.
        /// </summary>
        public List<Firma> LoadAllowedFirmen()
        {
            // No parameters: the allowed companies are derived by the service from the logged-in
            // user.
            return ResolveWebservice<FakturaServiceClient>()
                .LoadAllowedFirmen()
                .UnBox<List<Firma>>();
        }

        /// <summary>
        /// Liefert die erlaubten Mandanten der erlaubten Firmen des angemeldeten Users.
        /// ID als key. Mandant als value.
        /// </summary>
        public Dictionary<long, Mandant> LoadAllowedMandanten()
        {
            // Keyed by mandant id; the set is limited to mandants of the companies the user is
            // allowed to see.
            return ResolveWebservice<FakturaServiceClient>()
                .LoadAllowedMandanten()
                .UnBox<Dictionary<long, Mandant>>();
        }
    }
}

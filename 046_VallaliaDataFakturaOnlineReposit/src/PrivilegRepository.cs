/*
 * Fetches the allowed Firmen and Mandanten, each through a parameterless FakturaServiceClient call
 * whose reply is unboxed with TransportCompressor.UnBox<T>.
 */
using System.Collections.Generic;
using Vallalia.Data.Online;
using TransportCompressor = Vallalia.Data.TransportCompressor;
using WebFaktura = Vallalia.Data.Online.WebFaktura;
using Vallalia.Security;
using DrariRia;

namespace Vallalia.Data.Faktura.Online.Repositories
{
    public class PrivilegRepository : OnlineRepositoryBase
    {
        public PrivilegRepository( OnlineDataFactory dataFactory )
            : base( dataFactory )
        {
        }

        public List<Firma> LoadAllowedFirmen()
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadAllowedFirmen();
            return TransportCompressor.UnBox<List<Firma>>( data );
        }

		/// <summary>
		/// Returns the Mandanten as a dictionary keyed by long, and no parameter narrows the
		/// request.
		/// </summary>
		public Dictionary<long,Mandant> LoadAllowedMandanten()
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadAllowedMandanten();
            return TransportCompressor.UnBox<Dictionary<long, Mandant>>( data );
        }
    }
}

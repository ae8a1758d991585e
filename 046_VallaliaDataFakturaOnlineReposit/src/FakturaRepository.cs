/*
 * Mandant-level settings, configuration, country lists, invoice counts and licence checks, each
 * sent to a FakturaServiceClient obtained through ResolveWebservice. Model arguments are wrapped
 * with TransportCompressor.Box and model results unboxed with UnBox<T>. Plain results such as
 * short, int, string and LicenseCheckResult are returned straight from the service call. The class
 * holds no state of its own. LoadMandantPrivileges throws NotSupportedException on every call, and
 * LoadMandantPrivilegesOnline asks the service using only the Mandant id.
 */
using System;
using System.Collections.Generic;
using Vallalia.BusinessObjects;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.Data.Online;
using Vallalia.Lizenzen;
using Vallalia.Security;
using DrariRia;
using TransportCompressor = Vallalia.Data.TransportCompressor;
using WebFaktura = Vallalia.Data.Online.WebFaktura;
using Vallalia.Konfigurationen;
using Vallalia.Web;

namespace Vallalia.Data.Faktura.Online.Repositories
{
    public class FakturaRepository : OnlineRepositoryBase, IFakturaRepository
    {
        public FakturaRepository( OnlineDataFactory dataFactory )
            : base( dataFactory )
        {
        }

        public FakturaPrivilege LoadMandantPrivileges( IAccount user, long mandantId )
        {
            // The account argument is never used, because every call throws.
            throw new NotSupportedException();
        }
        public FakturaPrivilege LoadMandantPrivilegesOnline(long mandantId)
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadMandantPrivilegesOnline(mandantId);
            return TransportCompressor.UnBox<FakturaPrivilege>(data);
        }

        [Obsolete( "Noch nicht Implementiert (in der DALC als WebUser ).", true )]
        public Mandant LoadMandant( long mandantId )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadMandant( mandantId );
            return TransportCompressor.UnBox<Mandant>( data );
        }

        public Mandant LoadMandantRequiredProperties( Mandant mandant )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadMandantRequiredProperties( TransportCompressor.Box( mandant ) );
            return TransportCompressor.UnBox<Mandant>( data );
        }

        public Dictionary<long, Land> LoadLaender( DateTime stichtag )
        {
            // The stichtag date is sent as given, and the reply is unboxed into a dictionary keyed
            // by long.
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadLaender( stichtag );
            return TransportCompressor.UnBox<Dictionary<long, Land>>( data );
        }

        public Ini LoadConfig( Mandant mandant, String user )
        {
            // The Mandant is boxed, but the user name string is passed as is.
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadConfig( TransportCompressor.Box( mandant ), user );
            return TransportCompressor.UnBox<Ini>( data );
        }

        public AllgemeineEinstellungen LoadAllgemeineEinstellungen( long mandantId, bool withRechnungslogo )
        {
            // Fetches by Mandant id, while the Ex variant below sends a full boxed Mandant; both
            // forward withRechnungslogo unchanged.
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadAllgemeineEinstellungen( mandantId, withRechnungslogo);
            return TransportCompressor.UnBox<AllgemeineEinstellungen>( data );
        }

        public AllgemeineEinstellungen LoadAllgemeineEinstellungenEx( Mandant mandant, bool withRechnungslogo )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadAllgemeineEinstellungenEx( TransportCompressor.Box( mandant ), withRechnungslogo );
            return TransportCompressor.UnBox<AllgemeineEinstellungen>( data );
        }

        public Ini SaveConfig( Ini ini )
        {
            // Returns the Ini unboxed from the reply.
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().SaveConfig( TransportCompressor.Box( ini ) );
            return TransportCompressor.UnBox<Ini>( data );
        }

        public short LoadStandardNettotage( long mandantId )
        {
            // The short comes straight from the service, with no unboxing.
            return ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadStandardNettotage( mandantId );
        }

        public void SaveUserConfig( long mandantId, UserBezogeneEinstellungen userConfig)
        {
            // The user settings are boxed, and the Mandant id travels as a separate plain
            // argument.
            ResolveWebservice<WebFaktura.FakturaServiceClient>().SaveUserConfig(mandantId, TransportCompressor.Box(userConfig));
        }

        public String GetUser()
        {
            return ResolveWebservice<WebFaktura.FakturaServiceClient>().GetUser();
        }

        public int CountRechnungen( long mandantId, DateTime von, DateTime bis )
        {
            // von and bis are passed unchanged, so whether the range includes its ends is decided
            // by the service.
            return ResolveWebservice<WebFaktura.FakturaServiceClient>().CountRechnungen( mandantId, von, bis );
        }

        public LicenseCheckResult LicenceCheckNewRechnung( long mandantId, DateTime belegdatum )
        {
            // The service result is returned directly as LicenseCheckResult, without UnBox.
            return ResolveWebservice<WebFaktura.FakturaServiceClient>().LicenceCheckNewRechnung(mandantId, belegdatum);
        }

        public C1Printer C1PrinterCheck(C1.C1Preview.MeasurementDeviceEnum measurementDevice, Boolean usePrinterForDefaultPageSettings)
        {
            // The enum is cast to short for the call, so its numeric value is what is sent; the
            // reply is unboxed to C1Printer.
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().C1PrinterCheck((short)measurementDevice, usePrinterForDefaultPageSettings);
            return TransportCompressor.UnBox<C1Printer>(data);
        }
    }
}

/*
 * Forwards invoice operations to the remote Faktura service. Each method gets the service client
 * from ResolveWebservice, wraps its arguments with Box, and turns the reply back into the model
 * type with UnBox. Only SetRechnungEndgueltig returns a second result, an error dictionary passed
 * back through a ref argument.
 */
using System;
using System.Collections.Generic;

using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFaktura;
using DrariRia;

namespace Vallalia.Data.Faktura.Online.Repositories
{
    /// <summary>
    /// Repository für den Datenzugriff auf Rechnungen.
    /// </summary>
    public class RechnungRepository : OnlineRepositoryBase, IDisposable
    {
        public RechnungRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        /// <summary>
        /// Liefert eine neue Rechnung.
        /// </summary>
        public RechnungBase CreateNewRechnung(long mandantId, Kunde kunde)
        {
            // Sends the customer in a transport box together with the client id and returns the
            // invoice the service builds for them.
            return ResolveWebservice<FakturaServiceClient>()
                .CreateNewRechnung(mandantId, kunde.Box<Kunde>()).
                UnBox<RechnungBase>();
        }


        /// <summary>
        /// Finalizes an invoice on the service and reports booking problems as messages grouped by
        /// ExternBuchungArgs, separate from the returned invoice.
        /// </summary>
        public RechnungBase SetRechnungEndgueltig(Mandant mandant,
            RechnungBase rechnung, Wirtschaftsjahr wirtschaftsjahr, System.Drawing.Image rechnungslogo,
            LogoHorizontalAlignment hAlign, string vorlaeufigeRechnungsbez, out Dictionary<Rechnungswesen.ExternBuchungArgs,
            List<string>> error)
        {
            // The out parameter has to be assigned before it can be boxed, so it starts as an
            // empty dictionary.
            error = new Dictionary<Rechnungswesen.ExternBuchungArgs,
            List<string>>();

            TransportBox err = error.Box<Dictionary<Rechnungswesen.ExternBuchungArgs,
            List<string>>>();
            // err goes by ref so the service can replace the box; the returned invoice is unboxed
            // first, then the error box.
            RechnungBase ret = ResolveWebservice<FakturaServiceClient>().SetRechnungEndgueltig(ref err,
                mandant.Box<Mandant>(), rechnung.Box<RechnungBase>(), wirtschaftsjahr.Box<Wirtschaftsjahr>(),
                rechnungslogo.Box<System.Drawing.Image>(), hAlign, vorlaeufigeRechnungsbez)
                .UnBox<RechnungBase>();
            // Replaces the empty dictionary with the one from the service, so callers must check
            // error even when an invoice comes back.
            error = err.UnBox< Dictionary<Rechnungswesen.ExternBuchungArgs,
            List<string>>>();
            return ret;
        }

        /// <summary>
        /// Saving needs the fiscal year next to the invoice; the result is the invoice as unboxed
        /// from the service reply.
        /// </summary>
        public RechnungBase SaveRechnung(
            RechnungBase rechnungBase, Wirtschaftsjahr wirtschaftsjahr)
        {
            return ResolveWebservice<FakturaServiceClient>()
                .SaveRechnung(rechnungBase.Box<RechnungBase>(), wirtschaftsjahr.Box<Wirtschaftsjahr>())
                .UnBox<RechnungBase>();
        }

        /// <summary>
        /// Lädt alle Rechnungen eines Mandanten.
        /// </summary>
        /// <param name="mandantId"></param>
        public IList<RechnungBase> LoadRechnungen(long mandantId)
        {
            return ResolveWebservice<FakturaServiceClient>()
                .LoadRechnungen(mandantId)
                .UnBox<IList<RechnungBase>>();
        }

        /// <summary>
        /// Läde die Positionen der Rechnungen.
        /// </summary>
        /// <param name="rechnungBase"></param>
        public RechnungBase LoadRechnungspositionen(RechnungBase rechnungBase)
        {
            return ResolveWebservice<FakturaServiceClient>()
                .LoadRechnungspositionen(rechnungBase.Box<RechnungBase>())
                .UnBox<RechnungBase>();
        }

        /// <summary>
        /// Löschen die Rechnung.
        /// </summary>
        /// <param name="rechnungBase"></param>
        /// <param name="wirtschaftsjahr"></param>
        public RechnungBase RemoveRechnung(RechnungBase rechnungBase, Wirtschaftsjahr wirtschaftsjahr)
        {
            // Deleting also takes the fiscal year and still returns an invoice from the service
            // reply.
            return ResolveWebservice<FakturaServiceClient>()
                 .RemoveRechnung(rechnungBase.Box<RechnungBase>(), wirtschaftsjahr.Box<Wirtschaftsjahr>())
                 .UnBox<RechnungBase>();
        }
    }
}

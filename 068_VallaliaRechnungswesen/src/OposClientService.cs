/*
 * Wraps the remote open-items (Opos) service proxy for booking counts, account sums and the
 * dunning workflow: stored selections, settings, parameters, print records and letters. Each
 * public method checks its key arguments locally and forwards one call to the proxy. Object and
 * collection arguments go through TransportCompressor.Box, results come back through UnBox<T>, and
 * optional arguments that are null are sent as null rather than boxed. Instances are built only
 * through Create, and each instance owns its proxy; Dispose closes it and, unless IgnoreLogout is
 * set, sends a separate logout to the service.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ServiceModel;

using Vallalia.ApplicationServices;
using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.Eai.Email;
using Vallalia.Data;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebOpos;
using Vallalia.Korrespondenz.Vorlagen;
using Vallalia.Rechnungswesen.Opos;
using Vallalia.Rechnungswesen.Mahnwesen;
using Vallalia.Web;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Sealed and disposable because it holds a live service proxy that must be closed.
    /// </summary>
    internal sealed class OposClientService : IDisposable
    {
        /// <summary>
        /// Replaced by a second proxy during Logout and set to null by Dispose, so the service
        /// methods need a live instance.
        /// </summary>
        private OposServiceClient client;

        private const int persktoNrBezListCount = 8000;

        private const int sachKtoListCount = 8000;

        /// <summary>
        /// Private so that callers go through Create; both arguments are required.
        /// </summary>
        private OposClientService(AspEnvironment environment, OposServiceClient client)
        {
            if (environment == null)
            {
                throw new ArgumentNullException(nameof(environment));
            }

            if (client == null)
            {
                throw new ArgumentNullException(nameof(client));
            }

            this.Environment = environment;
            this.client = client;
        }

        public AspEnvironment Environment { get; }

        /// <summary>
        /// Becomes true only after the remote Logout call and the second Close have both succeeded.
        /// </summary>
        public bool IsLogout { get; private set; }

        /// <summary>
        /// When true, Logout only closes the proxy and skips the server logout, so IsLogout stays
        /// false.
        /// </summary>
        internal bool IgnoreLogout { get; set; }

        /// <summary>
        /// Only the client id is checked; the account id, document number and date go to the
        /// service unchecked.
        /// </summary>
        public int CountOposBuchungen(long mandantid, long kontoid, string belegnummer, DateTime belegdatum, bool belegdatumDifferent)
        {
            if (mandantid <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }

            return this.client.CountOposBuchungen(mandantid, kontoid, belegnummer, belegdatum, belegdatumDifferent);
        }

        public Dictionary<long, List<OposBeleg>> LoadOposBelegByKontenIds(long mandantId, IEnumerable<long> kontenIds)
        {
            if (mandantId <= 0L)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", nameof(mandantId));
            }

            if (kontenIds == null)
            {
                throw new ArgumentNullException(nameof(kontenIds));
            }

            // The id list is boxed as one payload, and the result maps each account id to its open
            // documents.
            return TransportCompressor.UnBox<Dictionary<long, List<OposBeleg>>>(this.client.LoadOposBelegByKontenIds(mandantId, TransportCompressor.Box(kontenIds)));
        }

        public Dictionary<long, OposKontoSum> LoadOposKontoSumByKontenIds(long mandantId, KontenTypen? kontentyp, DateTime stichtag, Dictionary<long, List<string>> ktoIdsWithBelege, bool onlyOffen, long kontenplanId)
        {
            // Nothing is checked here; a null ktoIdsWithBelege is sent as null, and kontentyp may
            // be null.
            return TransportCompressor.UnBox<Dictionary<long, OposKontoSum>>(this.client.LoadOposKontoSumByKontenIds(mandantId, kontentyp, stichtag, ktoIdsWithBelege != null ? TransportCompressor.Box(ktoIdsWithBelege) : null, onlyOffen, kontenplanId));
        }

        public void SaveMahnungSelection(long mandantId, List<long> oposBelegId, bool isSaldoBestaetigung)
        {
            // A null id list is sent as null instead of being boxed; isSaldoBestaetigung selects
            // the balance-confirmation selection instead of the dunning one.
            this.client.SaveMahnungSelection(mandantId, oposBelegId != null ? TransportCompressor.Box(oposBelegId) : null, isSaldoBestaetigung);
        }

        public List<long> LoadMahnungSelection(long mandantId, bool isSaldoBestaetigung)
        {
            return TransportCompressor.UnBox<List<long>>(this.client.LoadMahnungSelection(mandantId, isSaldoBestaetigung));
        }

        public void SaveMahnungConfig(long mandantId, string abschnitt, string schluessel, string value)
        {
            this.client.SaveMahnungConfig(mandantId, abschnitt, schluessel, value);
        }

        public string LoadMahnungConfig(long mandantId, string abschnitt, string schluessel, string defaultValue)
        {
            return this.client.LoadMahnungConfig(mandantId, abschnitt, schluessel, defaultValue);
        }

        public MahnParameter LoadMahnParameter(long mandantId, bool createIfNotExists)
        {
            // The service may return no payload, and that case is passed on to the caller as null
            // instead of being unboxed.
            var transportBox = this.client.LoadMahnParameter(mandantId, createIfNotExists);

            if (transportBox == null)
            {
                return null;
            }

            return TransportCompressor.UnBox<MahnParameter>(transportBox);
        }

        public MahnParameter SaveMahnParameter(MahnParameter mahnParameter)
        {
            if (mahnParameter == null)
            {
                throw new ArgumentNullException(nameof(mahnParameter));
            }

            // The client id is read from the parameter object itself, because this call takes no
            // separate id.
            if (mahnParameter.MandantId <= 0L)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id im Mahnparameter gesetzt.", nameof(mahnParameter));
            }

            // The caller gets back the object that the service returns, not the instance it passed
            // in.
            return TransportCompressor.UnBox<MahnParameter>(this.client.SaveMahnParameter(TransportCompressor.Box(mahnParameter)));
        }

        public Dictionary<long, MahnungKonto> LoadMahnungenByKontenIds(MahnParameter parameter, DateTime stichtag, Dictionary<long, List<string>> ktoIdsWithBelege, string kontoVon, string kontoBis, string kontoSelektion)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // The account range and selection strings are forwarded unchecked, together with the
            // boxed parameter and the optional document map.
            return TransportCompressor.UnBox<Dictionary<long, MahnungKonto>>(this.client.LoadMahnungenByKontenIds(TransportCompressor.Box(parameter), stichtag, ktoIdsWithBelege != null ? TransportCompressor.Box(ktoIdsWithBelege) : null, kontoVon, kontoBis, kontoSelektion));
        }

        public Dictionary<long, MahnungsdruckSimple> LoadMahnungsdrucke(long mandantId, IEnumerable<long> kontenIds, string kontoVon, string kontoBis, string kontoSelektion)
        {
            return TransportCompressor.UnBox<Dictionary<long, MahnungsdruckSimple>>(this.client.LoadMahnungsdrucke(mandantId, kontenIds != null ? TransportCompressor.Box(kontenIds) : null, kontoVon, kontoBis, kontoSelektion));
        }

        public Dictionary<MahnungBeleg, Mahnungsdruck> SaveMahnungsdrucke(Dictionary<MahnungBeleg, long> belegeWithDokId)
        {
            if (belegeWithDokId == null)
            {
                throw new ArgumentNullException(nameof(belegeWithDokId));
            }

            // Keys are the dunning documents and values their document ids; the result maps each
            // document to the print record that was saved for it.
            return TransportCompressor.UnBox<Dictionary<MahnungBeleg, Mahnungsdruck>>(this.client.SaveMahnungsdrucke(TransportCompressor.Box(belegeWithDokId)));
        }

        public void ResetMahnungsdrucke(long mandantId, IEnumerable<MahnungsdruckSimple> drucke)
        {
            if (drucke == null)
            {
                throw new ArgumentNullException(nameof(drucke));
            }

            // The client id is not checked here, only the list of print records.
            this.client.ResetMahnungsdrucke(mandantId, TransportCompressor.Box(drucke));
        }

        public Stream CalculateMahnbrief(MahnParameter mahnParameter, MahnungKonto konto, DateTime stichtag, DateTime beruecksichtigtBis, DateTime zahlbarBis, long vorlageId, int? mahnstufe)
        {
            if (mahnParameter == null)
            {
                throw new ArgumentNullException(nameof(mahnParameter));
            }

            if (konto == null)
            {
                throw new ArgumentNullException(nameof(konto));
            }

            // The letter comes back as the service's raw stream, not unboxed; mahnstufe may be
            // null.
            return this.client.CalculateMahnbrief(TransportCompressor.Box(mahnParameter), TransportCompressor.Box(konto), stichtag, beruecksichtigtBis, zahlbarBis, vorlageId, mahnstufe);
        }

        public Stream CalculateSaldenbrief(MahnParameter mahnParameter, OposKontoSum konto, DateTime stichtag, long vorlageId)
        {
            if (mahnParameter == null)
            {
                throw new ArgumentNullException(nameof(mahnParameter));
            }

            if (konto == null)
            {
                throw new ArgumentNullException(nameof(konto));
            }

            // Returns the balance letter as the service's raw stream, built from the boxed
            // parameter and account sum.
            return this.client.CalculateSaldenbrief(TransportCompressor.Box(mahnParameter), TransportCompressor.Box(konto), stichtag, vorlageId);
        }

        internal static OposClientService Create(AspEnvironment environment)
        {
            // The proxy is created for this environment, and the new instance takes ownership of
            // it.
            var client = OnlineWebServiceCreator.GetOposService(environment);

            return new OposClientService(environment, client);
        }

        /// <summary>
        /// Closes the working proxy first, because a closed proxy cannot make further calls. It
        /// then builds a new proxy only to send the logout. Any exception is swallowed after
        /// aborting whichever proxy is current, so disposal does not throw from here.
        /// </summary>
        private void Logout()
        {
            if (this.client == null)
            {
                return;
            }

            try
            {
                // When IgnoreLogout is set this Close is the only step, and IsLogout is not
                // changed.
                this.client.Close();

                if (this.IgnoreLogout)
                {
                    return;
                }

                this.client = OnlineWebServiceCreator.GetOposService(this.Environment);
                // The timeouts go on the new proxy's binding before its first call, so a slow
                // service holds up disposal for only a few seconds.
                var binding = this.client.Endpoint.Binding;

                binding.OpenTimeout = TimeSpan.FromSeconds(5);
                binding.SendTimeout = TimeSpan.FromSeconds(5);
                binding.ReceiveTimeout = TimeSpan.FromSeconds(5);

                this.client.Logout();
                this.client.Close();
                this.IsLogout = true;
            }
            catch
            {
                // Abort tears the channel down without the exception that a failed Close can
                // raise; IsLogout stays false on this path.
                this.client?.Abort();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Tells the runtime that no finalizer needs to run for this object once it has been
            // disposed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only explicit disposal does any work; when disposing is false, nothing is released.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.client != null)
                {
                    this.Logout();
                }

                // Cleared even when Logout failed, so a second Dispose skips Logout entirely.
                this.client = null;
            }
        }
    }
}

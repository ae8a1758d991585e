using Vallalia.Data.Online;
using Vallalia.Data.Online.WebOpos;
using Vallalia.Data.Rechnungswesen.Data;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Rechnungswesen;
using Vallalia.ServiceModel;
using System;
using System.Collections.Generic;

namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
    /// <summary>
    /// Bindet die OP-Konten an.
    /// </summary>
    public sealed class OposRepository : OnlineRepositoryBase, IOposRepository
    {
        #region ctor 

        /// <summary>
        /// Initializes a new <see cref="OposRepository"/> class.
        /// </summary>
        /// <param name="dataFactory">Die <see cref="OnlineDataFactory"/>, mit der der Zugriff realisiert wird.</param>
        public OposRepository(OnlineDataFactory dataFactory)
        : base(dataFactory)
        {
        }

        #endregion

        #region public methods

        /// <summary>
        /// Liefert die Bankdaten zu den anhand der angegebenen ID ausgewählten OP-Konten.
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="oposKontoId">ID des OP-Kontos.</param>
        /// <param name="oposBelegId">ID des OP-Beleges, der die Bankdaten ändert. Wird dieser Beleg angegeben kann er selbst sowie dessen Rest-Zahlungsplan bei Namens und IBAN-Übereinstimmungen nicht mehr in der Liste vorkommen.</param>
        public IList<OposBankAccountModel> GetOposBankAccounts(long mandantId, long oposKontoId, long? oposBelegId = null)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // When oposBelegId is given, the service leaves out that document and its
                // remaining plan wherever name and IBAN match. Null means nothing is excluded.
                return TransportCompressor.UnBox<IList<OposBankAccountModel>>(client.GetOposBankAccounts(mandantId, oposKontoId, oposBelegId));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Liefert den Namen zur ID des OP-Kontos.
        /// </summary>
        /// <param name="mandantId">Die ID des Mandanten.</param>
        /// <param name="oposId">Die OP-ID</param>
        /// <param name="includeNumber">Gibt an, ob die Belegnummer mit einbezogen werden soll.</param>
        public string GetName(long mandantId, long oposId, bool includeNumber = false)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // The name comes back as a plain string without a transport box.
                return client.GetOposName(mandantId, oposId, includeNumber);
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Aktualisiert das übergebene Konto.
        /// </summary>
        /// <param name="konto">Das zu aktualisierende Konto.</param>
        public void Refresh(PreviewOposKonto konto)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // The account is sent to the service and the current state comes back.
                var k = TransportCompressor.UnBox<PreviewOposKonto>(client.RefreshOposKonto(TransportCompressor.Box(konto)));
                // RefreshWith updates the caller's instance in place, so existing references to
                // konto see the refreshed data.
                konto.RefreshWith(k);
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }


        #endregion

        #region Missing/Not supported

        /// <summary>
        /// Aktualisiert das angegeben Konto zu einem angegebenen Zahlungsziel
        /// </summary>
        /// <param name="konto">Das zu aktualisierende Konto.</param>
        /// <param name="oposKonto">Das Liste von Kreditoren- bzw. Debitorenkonten.</param>
        public PreviewOposKonto Refresh(PreviewOposKonto konto, Vallalia.Rechnungswesen.Personenkonto oposKonto)
        {
            // This throws outside any try, so callers get a plain NotSupportedException, not a
            // translated one.
            throw new NotSupportedException("Methode wird online nicht unterstützt.");
        }

        /// <summary>
        /// Liefert die OPOS-ID einer Buchung.
        /// </summary>
        /// <param name="buchung">Die Buchung.</param>
        public long GetOposIdByBuchung(BuchungBilanzBase buchung)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // The booking is boxed for sending, and the OPOS ID comes back as a plain long.
                return client.GetOposIdByBuchung(TransportCompressor.Box(buchung));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Speichert das OPOS-Export-Protokoll; online ohne Wirkung.
        /// </summary>
        /// <param name="oposExportProkokoll">Das Opos-Exportprotokoll.</param>
        public void SaveOposExportProtokoll(OposExportProkokoll oposExportProkokoll)
        {
        }

        /// <summary>
        /// Läd die OPOS-Export-Protokolle; online immer leer.
        /// </summary>
        public Dictionary<long, OposExportProkokoll> LoadOposExportProtokolle(long mandantId, bool includeDeleted)
        {
            // A new empty dictionary is returned on every call, never null, so callers can
            // enumerate the result without a check.
            return new Dictionary<long, OposExportProkokoll>();
        }
        #endregion
    }
}

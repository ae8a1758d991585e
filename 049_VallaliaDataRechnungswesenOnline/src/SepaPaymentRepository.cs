using Vallalia.BusinessObjects;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebOpos;
using Vallalia.Data.Rechnungswesen.Data;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Fibu.Voranmeldung.Models;
using Vallalia.Repository;
using Vallalia.ServiceModel;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Linq;

namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
    /// <summary>
    /// Bindet die SEPA-Überweisungen an.
    /// </summary>
    public sealed class SepaPaymentRepository : OnlineRepositoryBase, ISepaPaymentRepository
    {
        #region Constructor

        /// <summary>
        /// Initializes a new <see cref="SepaPaymentRepository"/> class.
        /// </summary>
        /// <param name="dataFactory">Die <see cref="OnlineDataFactory"/>, mit der der Zugriff realisiert wird.</param>
        public SepaPaymentRepository(OnlineDataFactory dataFactory) : base(dataFactory)
        {
        }

        #endregion

        #region Vorschau
        /// <summary>
        /// Sichert die angegebene Auszahlungsvorschau; online ohne Wirkung.
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="type">Zahlungsform.</param>
        /// <param name="items">Elemente.</param>
        /// <param name="stichtag">Stichtag.</param>
        public void SavePaymentPreview(long mandantId, SepaPaymentType type, IList<PaymentPreviewDataItem> items, DateTime stichtag)
        {

        }
        /// <summary>
        /// Läd XML-Daten für die Buchungsvorschau; online immer null.
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="type">Zahlungsform.</param>
        /// <param name="items">Elemente.</param>
        public XDocument LoadPaymentPreviewXml(long mandantId, SepaPaymentType type, IList<PaymentPreviewDataItem> items)
        {
            // Callers must handle null, because no preview XML is stored online.
            return null;
        }
        /// <summary>
        /// Sichert das angegebene <see cref="PaymentPreviewSettings"/>; online ohne Wirkung.
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="settings">Vorschaueinstellungen.</param>
        public void SavePaymentPreviewSettings(long mandantId, PaymentPreviewSettings settings)
        {

        }
        /// <summary>
        /// Läd das gespeicherte <see cref="PaymentPreviewSettings"/>; online immer null.
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        public PaymentPreviewSettings LoadPaymentPreviewSettings(long mandantId)
        {
            // Callers must handle null here and fall back to their own default settings.
            return null;
        }
        #endregion

        #region SEPA-Vorgang abschließen
        /// <summary>
        /// Erfasst und sichert die angegebenen Belege und Zahlungspläne, die Ausgleichs- und Löschungsvorgänge.
        /// </summary>
        /// <param name="model"><see cref="SavePaymentModel"/>-Instanz als Speichergrundlage.</param>
        /// <returns>Das Ergebnis der Buchung im Format (Success, ErrorMessage), ErrorMessage kann undefiniert sein, wenn Success==false ist.</returns>
        public (bool result, String message) SaveSepaBookings(SavePaymentModel model)
        {
            // The whole save is sent to the service in one call. Success and error text come back
            // as a tuple, and failures of the call itself are translated and thrown.
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // The model is serialized with a default token, so this serialization step cannot
                // be cancelled. The first argument to ToStream is false.
                return client.SaveSepaBookings(model.ToStream(false, default(CancellationToken)));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }
        #endregion
    }
}

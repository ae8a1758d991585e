/*
 * Declares storage for SEPA payment previews and their settings, and the final posting of
 * payments; it extends IRepository and IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Vallalia.Fibu.Payments.Sepa;

using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;

namespace Vallalia.Data.Rechnungswesen.Repositories
{
    public interface ISepaPaymentRepository : IRepository, IDisposable
    {
        /// <summary>
        /// Saving a preview also takes a stichtag date, while LoadPaymentPreviewXml takes the same
        /// mandant, type and items without a date and returns an XDocument.
        /// </summary>
        void SavePaymentPreview(long mandantId, SepaPaymentType type, IList<PaymentPreviewDataItem> items, DateTime stichtag);
        XDocument LoadPaymentPreviewXml(long mandantId, SepaPaymentType type, IList<PaymentPreviewDataItem> items);

        void SavePaymentPreviewSettings(long mandantId, PaymentPreviewSettings settings);
        PaymentPreviewSettings LoadPaymentPreviewSettings(long mandantId);

        /// <summary>
        /// Post the payment and create ZahlungPre protocol
        /// </summary>
        (bool result, string message) SaveSepaBookings(SavePaymentModel model);
    }
}

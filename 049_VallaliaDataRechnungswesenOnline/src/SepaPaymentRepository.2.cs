/*
 * Offers the SEPA payment preview operations for the online data source, but none of them contacts
 * a service: both save methods return without any effect, and both load methods always return
 * null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Vallalia.Data.Online;
using Vallalia.Data.Rechnungswesen.Models;

namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
    public class SepaPaymentRepository : OnlineRepositoryBase, IDisposable
    {
        public SepaPaymentRepository(OnlineDataFactory dataFactory) : base(dataFactory) { }

        public void SavePaymentPreview(long mandantId, SepaPaymentType type, IList<PaymentPreviewDataItem> items, DateTime stichtag)
        {
        }

        public XDocument LoadPaymentPreviewXml(long mandantId, SepaPaymentType type, IList<PaymentPreviewDataItem> items)
        {
            return null;
        }

        public void SavePaymentPreviewSettings(long mandantId, PaymentPreviewSettings settings)
        {
        }

        public PaymentPreviewSettings LoadPaymentPreviewSettings(long mandantId)
        {
            // No settings object is ever built here, so callers get null for every mandant.
            return null;
        }
    }
}

/*
 * Holds SEPA payment preview operations for a mandant. Like the other repositories, it is built on
 * OnlineRepositoryBase with an OnlineDataFactory passed to the base constructor. Unlike them,
 * neither method resolves a web service client.
 */
using System;
using Vallalia.Data.Online;
using Vallalia.Data.Rechnungswesen.Models;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
	public class SepaPaymentRepository : OnlineRepositoryBase
	{
		public SepaPaymentRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		public void SavePaymentPreview(long mandantId, SepaPaymentType type, IList<PaymentPreviewDataItem> items, DateTime stichtag)
		{
		}

		public XDocument LoadPaymentPreviewXml(long mandantId, SepaPaymentType type, IList<PaymentPreviewDataItem> items)
		{
            return null;
		}
	}
}

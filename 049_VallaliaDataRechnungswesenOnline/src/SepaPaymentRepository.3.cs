/*
 * SEPA payment-preview operations here make no service call and keep no state: both save methods
 * return without doing anything, and both load methods return null. Callers must therefore handle
 * a null preview XML document and null settings.
 */
namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Linq;

	using Vallalia.Data.Online;
	using Vallalia.Data.Rechnungswesen.Models;

	public class SepaPaymentRepository : OnlineRepositoryBase
	{
		public SepaPaymentRepository(OnlineDataFactory dataFactory) : base(dataFactory) { }

		public void SavePaymentPreview(long mandantId,
			SepaPaymentType type,
			IList<PaymentPreviewDataItem> items,
			DateTime stichtag)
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
			return null;
		}
	}
}

/*
 * Data contract for a pending transaction; PdfProtocol has no DataMember, so DataContract
 * serialization leaves it out.
 */
using System;
using System.Runtime.Serialization;

namespace Vallalia.Lizenzen
{
	[DataContract]
	public class PendingTransaction
	{
		[DataMember]
		public System.Guid KundeId { get; set; }

		[DataMember]
		public DateTime ErstelltAm { get; set; }

		[DataMember]
		public string ClientIp { get; set; }

		[DataMember]
		public string ErstelltVon { get; set; }

		[DataMember]
		public Guid TransactionId { get; set; }

		public byte[] PdfProtocol { get; set; }
	}
}

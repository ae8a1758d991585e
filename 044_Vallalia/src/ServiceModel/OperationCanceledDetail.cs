/*
 * Data-contract payload carrying a cancellation message; the fixed default text stays unless the
 * constructor receives a non-null message.
 */
namespace Vallalia.ServiceModel
{
	using System;
	using System.Runtime.Serialization;

	[DataContract]
	public sealed class OperationCanceledDetail
	{
		[DataMember]
		public readonly String Message = "Der Vorgang wurde abgebrochen.";

		public OperationCanceledDetail(String message = null)
		{
			if (message != null)
			{
				this.Message = message;
			}
		}
	}
}

/*
 * Data-contract payload that carries a text describing a refused access, serialized under the
 * member name "Message".
 */
namespace Vallalia.Security
{
	using System;
	using System.Runtime.Serialization;

	[DataContract]
	public sealed class UnauthorizedAccessDetails
	{
		public UnauthorizedAccessDetails()
		{
		}

		public UnauthorizedAccessDetails(String message)
		{
			this.Message = message;
		}

		[DataMember(Name = "Message")]
		public String Message { get; set; }
	}
}

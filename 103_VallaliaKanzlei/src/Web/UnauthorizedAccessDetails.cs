namespace Vallalia.Kanzlei.Web
{
	/// <summary>
	/// Fault detail of IWebSearchService.RegisterSession when the user may not sign in (the service's copy of
	/// Vallalia.Security.UnauthorizedAccessDetails). The client reads no member of it.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Name = "UnauthorizedAccessDetails", Namespace = "http://schemas.datacontract.org/2004/07/Vallalia.Security")]
	public partial class UnauthorizedAccessDetails
	{
	}
}

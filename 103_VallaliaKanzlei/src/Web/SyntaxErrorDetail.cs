namespace Vallalia.Kanzlei.Web
{
	/// <summary>
	/// Fault detail of IWebSearchService.Search for a query it cannot parse. Data contract of the
	/// service; the client reads no member of it.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Name = "SyntaxErrorDetail", Namespace = "http://schemas.datacontract.org/2004/07/Vallalia.Web")]
	public partial class SyntaxErrorDetail
	{
	}
}

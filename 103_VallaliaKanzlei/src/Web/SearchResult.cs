namespace Vallalia.Kanzlei.Web
{
	/// <summary>
	/// One hit of the web search service (IWebSearchService.Search). Data contract of the service; the
	/// client reads no member of it.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Name = "SearchResult", Namespace = "http://schemas.datacontract.org/2004/07/Vallalia.Web")]
	public partial class SearchResult
	{
	}
}

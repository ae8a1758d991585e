namespace Vallalia.Kanzlei.Web
{
	/// <summary>
	/// A client the user may search in (IWebSearchService.GetAllowedMandanten). Data contract of the
	/// service; the client reads no member of it.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Name = "WebMandant", Namespace = "http://schemas.datacontract.org/2004/07/Vallalia.Web")]
	public partial class WebMandant
	{
	}
}

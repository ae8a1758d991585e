using System;

namespace Vallalia.Common
{
	/// <summary>
	/// There is no member for 0, so default(ProductType) has no name. WORKSTATION is 1 even though
	/// it is listed last.
	/// </summary>
	[Serializable] 
	public enum ProductType
	{
		/// <summary>
		/// Der PC-Typ lautet Domänencontroller.
		/// </summary>
		DOMAIN_CONTROLLER = 2,
		/// <summary>
		/// Der PC-Typ lautet Server.
		/// </summary>
		SERVER = 3,
		/// <summary>
		/// Der PC-Typ lautet Arbeitsstation.
		/// </summary>
		WORKSTATION =1
	}
}

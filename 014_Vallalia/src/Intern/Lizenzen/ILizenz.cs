// The licence as the licence administration sees it; Vallalia.Lizenzen.Lizenz implements it.
using System.Collections.Generic;

namespace Vallalia.Intern.Lizenzen
{
	public interface ILizenz
	{
		IEnumerable<ILizenz> UnterLizenzen { get; }
	}
}

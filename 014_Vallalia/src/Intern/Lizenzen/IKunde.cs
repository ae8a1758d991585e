// The licensed customer as the licence administration sees it; Vallalia.Lizenzen.Kunde implements it.
using System.Collections.Generic;

namespace Vallalia.Intern.Lizenzen
{
	public interface IKunde
	{
		IEnumerable<ILizenz> Lizenzen { get; }
	}
}

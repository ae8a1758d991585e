// A licensable program as the licence administration sees it; Vallalia.Lizenzen.Programmdefinition implements it.
using System.Collections.Generic;

namespace Vallalia.Intern.Lizenzen
{
	public interface IProgrammdefinition
	{
		IEnumerable<IProgrammdefinition> Unterprogramme { get; }
	}
}

/*
 * Declares loading of VerrechnungskontoZuordnung entries per mandant and saving of a whole list of
 * them.
 */
using System.Collections.Generic;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Repositories
{
	public interface IVerrechnungskontoZuordnungRepository : IRepository
	{
		List<VerrechnungskontoZuordnung> LoadVerrechnungskontenZuordnungen(long mandantId);
		void Save(List<VerrechnungskontoZuordnung> verrechnungskonten);
	}
}

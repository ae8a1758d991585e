/*
 * Declares a single save operation for Steuerpflicht items.
 */
using Vallalia.Steuern;

namespace Vallalia.Data.Stammdaten.Repositories
{
	public interface ISteuerpflichtRepository : IRepository
	{
		void SaveSteuerpflicht(Steuerpflicht item);
	}
}

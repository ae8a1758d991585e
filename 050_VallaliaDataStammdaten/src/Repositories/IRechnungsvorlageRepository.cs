/*
 * Declares cancellable loading of OrgaRgVorlage Rechnungsvorlagen, either all of them or per firma
 * ID, and of a single one by ID.
 */
using System.Collections.Generic;
using System.Threading;
using Vallalia.Kanzlei;

namespace Vallalia.Data.Stammdaten.Repositories
{
	public interface IRechnungsvorlageRepository : IRepository
	{
		List<OrgaRgVorlage> LoadRechnungsvorlagen(CancellationToken cancellationToken = default);
		List<OrgaRgVorlage> LoadRechnungsvorlagen(long firmaId, CancellationToken cancellationToken = default);
		OrgaRgVorlage LoadVorlage(long id, CancellationToken cancellationToken = default);
	}
}

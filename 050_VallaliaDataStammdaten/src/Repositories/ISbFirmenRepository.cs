/*
 * Declares SBFirmen updates and loading per firma. It also declares generic loaders that take an
 * untyped IEnumerable and a Kostenstelle subtype T with a parameterless constructor.
 */
using System.Collections;
using System.Collections.Generic;
using DrariRia;
using System.Threading;
using Vallalia.Rechnungswesen;

namespace Vallalia.Data.Stammdaten.Repositories
{
	public interface ISbFirmenRepository : IRepository
	{
		void UpdateExisting(SBFirmen item);
		IEnumerable<SBFirmen> LoadForFirma(long firmaId);
		void LoadSolmeRex<T>(IEnumerable items, CancellationToken cancellationToken) where T : Kostenstelle, new();
		void LoadKTr<T>(IEnumerable items, CancellationToken cancellationToken) where T : Kostenstelle, new();
	}
}

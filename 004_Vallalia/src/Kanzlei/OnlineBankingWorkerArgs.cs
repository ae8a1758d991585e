using System;
using Galvira.FinTS.Online;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Gemeinsame Argumente der Online-Banking-Aufträge, die im Hintergrund laufen: das Laufzettel-Objekt (Docket),
	/// über das der Auftrag den Dialog mit der Bank führt.
	/// </summary>
	internal abstract class OnlineBankingWorkerArgs
	{
		protected OnlineBankingWorkerArgs(IFinDocket docket)
		{
			Docket = docket ?? throw new ArgumentNullException(nameof(docket));
		}

		public IFinDocket Docket { get; }
	}
}

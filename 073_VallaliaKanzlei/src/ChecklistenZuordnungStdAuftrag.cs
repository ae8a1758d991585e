using System;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// An einen Standardauftrag gebundene Checkliste
	/// </summary>
	public class ChecklistenZuordnungStdAuftrag : ChecklistenZuordnungBase
	{
		/// <summary>
		/// Liefert immer 0
		/// </summary>
		public override int Id
		{
			get { return 0; }
			// Assignments are ignored, so a standard job binding never carries its own id.
			set { }
		}

		/// <summary>
		/// Liefert immer TimeSpan.Zero
		/// </summary>
		public override TimeSpan PlanZeit
		{
			get { return TimeSpan.Zero; }
			// Same for the planned time, which always stays zero.
			set {}
		}
	}
}

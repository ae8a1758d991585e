/*
 * Sums the recorded time of the Vorgänge linked to one checklist assignment through VorgCheckStep
 * and returns it as a TimeSpan.
 */
using System;
using Vallalia.Data;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Zugriffsklasse für Checklisten
	/// </summary>
	public static class ChecklistenManager
	{
		public static TimeSpan GetErfassteZeit(VallaliaDbConnection vorg, int zuordnungId)
		{
			const string SQL = "SELECT SUM(Vorgänge.Zeit) FROM Vorgänge WHERE Vorgänge.ID IN (SELECT VorgID FROM VorgCheckStep WHERE ZuordnungID = @ZuordnungID)";
			object obj = VallaliaDataConnector.ExecuteScalar(vorg, SQL, zuordnungId);
			// SUM over no matching rows yields NULL, which ends here as TimeSpan.Zero, as does any
			// other result type.
			if (obj != null && !(obj is DBNull))
			{
				// The sum is read either as a date value or as an OLE Automation double; both
				// become a span by subtracting NullDate.Value.
				if (obj is DateTime)
				{
					return ((DateTime)obj) - NullDate.Value;
				}
				if (obj is double)
				{
					return DateTime.FromOADate((double)obj) - NullDate.Value;
				}
			}
			return TimeSpan.Zero;
		}
	}
}

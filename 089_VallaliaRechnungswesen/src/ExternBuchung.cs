/*
 * Extends BuchungBilanz with an ExternBuchungArgs value, an int paired with UStVAMinderungKonten,
 * and two maps from ExternBuchungArgs to lists of bookings.
 */
using System;
using System.Collections.Generic;

using Vallalia.BusinessObjects;

namespace Vallalia.Rechnungswesen
{
    [Serializable]
    public sealed class ExternBuchung : BuchungBilanz
	{
		public ExternBuchungArgs ExternArgs { get; set; }

		public Tuple<int, UStVAMinderungKonten> ExternUStVAMinderung { get; set; }

		/// <summary>
		/// Both maps start empty and are get-only, so callers fill them in place rather than
		/// replacing them.
		/// </summary>
		public Dictionary<ExternBuchungArgs, List<BuchungBilanzTeil>> ExternTeilbuchungen { get; } = new Dictionary<ExternBuchungArgs, List<BuchungBilanzTeil>>();

		public Dictionary<ExternBuchungArgs, List<BuchungBilanz>> ExternSteuerabgrenzungen { get; } = new Dictionary<ExternBuchungArgs, List<BuchungBilanz>>();
    }
}

using System;
using Vallalia.Rechnungswesen.Design;

namespace Vallalia.Rechnungswesen
{
	// ReportLoadParameters
	/// <summary>
	/// Parameter für das Laden von Daten
	/// </summary>
	[Serializable]
    public sealed class ReportLoadParameters
    {
		/// <summary>
		/// Die Mehrfach- und Fremdbelegungsprüfung wird nur bei dieser Art gemacht
		/// </summary>
		public bool CheckFibuSolmerexAllowed { get; set; }

		public ReportLoadParameters()
        {
        }
    }
}

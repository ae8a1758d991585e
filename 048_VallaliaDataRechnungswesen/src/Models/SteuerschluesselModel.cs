using System;

namespace Vallalia.Data.Rechnungswesen.Models
{
	/// <summary>
	/// Modelklasse für Datenaustausch mit Clients
	/// </summary>
	[Serializable]
	public class SteuerschluesselModel
	{
		public long Id { get; set; }

		public int Number { get; set; }
		public string Name { get; set; }

		/// <summary>
		/// Unsigned here, unlike the signed long SkontoKontoId used by the export models.
		/// </summary>
		public ulong SkontoKontoId { get; set; }
	}
}

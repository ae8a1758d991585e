/*
 * Holds one tax key: its id, number, standard and reduced rate, label and the date it applies
 * from, all set once by the constructor and read-only afterwards.
 */
using System;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{

	public sealed class SteuerSchluessel
	{
		#region Properties

		[PublicAPI] 
		public readonly long Id;

		public int Nummer { get; }

		public decimal Steuersatz { get; }

		[PublicAPI] 
		public decimal SteuersatzReduziert { get; }

		public string Bezeichnung { get; }

		#endregion

		#region Methods

		/// <summary>
		/// Stores every argument exactly as given, with no range or null checks on rates or label.
		/// </summary>
		public SteuerSchluessel(long id, int nummer, decimal steuersatz, decimal steuersatzReduziert, string bezeichnung, DateTime gueltigAb)
		{
			Id                 = id;
			Nummer             = nummer;
			Steuersatz         = steuersatz;
			SteuersatzReduziert = steuersatzReduziert;
			Bezeichnung        = bezeichnung;
			GueltigAb          = gueltigAb;
		}

		#endregion

		/// <summary>
		/// Readonly field like Id, assigned only in the constructor above.
		/// </summary>
		public readonly DateTime GueltigAb;
	}
}

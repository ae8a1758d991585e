/*
 * Serializable value type holding one church-tax entry: its validity period, its Konfession and
 * three decimal amounts.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Steuern;

namespace DrariRia.Update.Laender
{
	[Serializable, EditorBrowsable(EditorBrowsableState.Never), System.Diagnostics.DebuggerDisplay("{Konfession} - {GueltigAb} : {GueltigBis}")]
	struct LandFileDataKs
	{
		/// <summary>
		/// GueltigAb, GueltigBis and Konfession together form the key by which LaenderImporter
		/// matches an entry against stored ones. Changing any of them in the file therefore
		/// replaces the stored entry rather than updating it.
		/// </summary>
		private readonly DateTime gueltigAb;
		private readonly DateTime gueltigBis;
		private readonly Konfessionen konfession;
		private readonly decimal steuersatz;
		private readonly decimal kappung;
		private readonly decimal mindestbetrag;

		/// <summary>
		/// All fields are set at once; a default instance instead has both dates at
		/// DateTime.MinValue and all amounts at 0.
		/// </summary>
		internal LandFileDataKs(DateTime gueltigAb, DateTime gueltigBis, Konfessionen konfession, decimal steuersatz, decimal kappung, decimal mindestbetrag)
		{
			this.gueltigAb = gueltigAb;
			this.gueltigBis = gueltigBis;
			this.konfession = konfession;
			this.steuersatz = steuersatz;
			this.kappung = kappung;
			this.mindestbetrag = mindestbetrag;
		}

		public DateTime GueltigAb					{ get { return this.gueltigAb; } }
		public DateTime GueltigBis					{ get { return this.gueltigBis; } }
		public Konfessionen Konfession				{ get { return this.konfession; } }
		public decimal Steuersatz					{ get { return this.steuersatz; } }
		public decimal Kappung						{ get { return this.kappung; } }
		public decimal Mindestbetrag				{ get { return this.mindestbetrag; } }
	}
}

/*
 * Serializable, immutable set of one country's VAT rates valid from GueltigAb: eleven decimal
 * rates including a zero rate. The exporter takes it from an UmsatzsteuerLand, and the importer
 * writes it back to one.
 */
using System;
using System.ComponentModel;

namespace DrariRia.Update.Laender
{
	[Serializable, EditorBrowsable(EditorBrowsableState.Never)]
	public class UmsatzsteuerLandFileData
	{
		/// <summary>
		/// The field order here differs from the constructor, which takes gueltigAb first and
		/// steuersatz0 last. All rates share the decimal type, so arguments passed in the wrong
		/// order still compile.
		/// </summary>
		private readonly decimal steuersatz0;
		private readonly decimal prozentsatz;
		private readonly decimal prozentsatz2;
		private readonly decimal ermaessigterSatz;
		private readonly decimal ermaessigterSatz2;
		private readonly decimal ermaessigterSatz3;
		private readonly decimal sonderSatz;
		private readonly decimal sonderSatz2;
		private readonly decimal sonderSatz3;
		private readonly decimal sonderSatz4;
		private readonly decimal sonderSatz5;
		/// <summary>
		/// GueltigAb is the only value LaenderImporter uses to find the matching stored set of a
		/// country.
		/// </summary>
		private readonly DateTime gueltigAb;

		public UmsatzsteuerLandFileData(DateTime gueltigAb, decimal prozentsatz, decimal prozentsatz2, decimal ermaessigtersatz, decimal ermaessigtersatz2, decimal ermaessigtersatz3, decimal sondersatz, decimal sondersatz2, decimal sondersatz3, decimal sondersatz4, decimal sondersatz5, decimal steuersatz0)
		{
			this.gueltigAb = gueltigAb;
			this.prozentsatz = prozentsatz;
			this.prozentsatz2 = prozentsatz2;
			this.ermaessigterSatz = ermaessigtersatz;
			this.ermaessigterSatz2 = ermaessigtersatz2;
			this.ermaessigterSatz3 = ermaessigtersatz3;
			this.sonderSatz = sondersatz;
			this.sonderSatz2 = sondersatz2;
			this.sonderSatz3 = sondersatz3;
			this.sonderSatz4 = sondersatz4;
			this.sonderSatz5 = sondersatz5;
			this.steuersatz0 = steuersatz0;
		}

		public DateTime GueltigAb => this.gueltigAb;
		public decimal Prozentsatz => this.prozentsatz;
		public decimal Prozentsatz2 => this.prozentsatz2;
		public decimal ErmaessigterSatz => this.ermaessigterSatz;
		public decimal ErmaessigterSatz2 => this.ermaessigterSatz2;
		public decimal ErmaessigterSatz3 => this.ermaessigterSatz3;
		public decimal SonderSatz => this.sonderSatz;
		public decimal SonderSatz2 => this.sonderSatz2;
		public decimal SonderSatz3 => this.sonderSatz3;
		public decimal SonderSatz4 => this.sonderSatz4;
		public decimal SonderSatz5 => this.sonderSatz5;
		public decimal Steuersatz0 => this.steuersatz0;
	}
}

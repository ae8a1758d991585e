using System.ComponentModel;

namespace Vallalia {
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum FibuTyp {
		/// <summary>
		/// Only None has a description. The other members have none, so how they are displayed is
		/// left to DescriptiveEnumConverter.
		/// </summary>
		[Description("keine")]
		None = 0,
		vallalia = 1,
		ETL = 2,
		Torderel = 3,
		FBASC = 4,
		Rechnung = 5, // guess: appended for 113 ManuelleZahlung (reported as an invoice; no ledger target of that meaning)
	}

}

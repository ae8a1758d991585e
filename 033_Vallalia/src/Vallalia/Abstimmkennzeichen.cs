using System.ComponentModel;

namespace Vallalia {
	/// <summary>Abstimmkennzeichen eines Kontos</summary>
	[Description("Abstimmkennzeichen eines Kontos")]
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum Abstimmkennzeichen {
		/// <summary>Nicht gesetzt.</summary>
		[Description("Undefiniert")]
		None = 0,
		/// <summary>Offen.</summary>
		[Description("Nicht abgestimmt")]
		Offen = 1,
		/// <summary>Fertig.</summary>
		[Description("Fertig")]
		Abgestimmt = 2,
		/// <summary>Rückfrage.</summary>
		[Description("Rückfrage")]
		Rueckfrage = 3,
		/// <summary>In Arbeit.</summary>
		[Description("In Arbeit")]
		InArbeit = 4,
	}
}

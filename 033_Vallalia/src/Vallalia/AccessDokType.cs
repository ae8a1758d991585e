using System.ComponentModel;

namespace Vallalia {
	/// <summary>Typen für die Access-DokS-Funktion.</summary>
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum AccessDokType {
		/// <summary>Undefiniert.</summary>
		None = 0,
		/// <summary>Vorgang.</summary>
		Vorgang = 1,
		/// <summary>Postbuch.</summary>
		Postbuch = 2,
		/// <summary>Mandant.</summary>
		Mandant = 3,
		/// <summary>Rechnungen.</summary>
		Rechnung = 4,
	}
}

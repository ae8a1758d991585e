/*
 * Kind of department template, from 0 to 3; the two Korr members differ as correspondence block
 * (2) and report block (3).
 */
using System.ComponentModel;

namespace Vallalia {
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	[Description("Fachbereich Vorlagenart")]
	public enum FBVorlagenArt {

		/// <summary>
		/// BeratungsManager and Dokument carry no Description.
		/// </summary>
		BeratungsManager = 0,
		Dokument = 1,
		[Description("Korrespondenzbaustein")]
		KorrBaustein = 2,
		[Description("Berichtsbausteine")]
		KorrBausteinBericht = 3
	}
}

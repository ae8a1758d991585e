/*
 * Lists the amount filter choices; each entry carries a display text and a one-character search
 * mode code, and flags mark the entries that need no further value or only one value.
 */
using Annotations = Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.Ui.Utils;
using Vallalia.Common.OsTools.Attributes;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
	[Annotations.PublicAPI]
	internal enum BetragFilterTypes
	{
		[NoMoreData(true)]
		[DbSearchMode(" ")]
		[Description("<Kein Filter>")]
		None,
		[NoSecondData(true)]
		[DbSearchMode("q")]
		[Description("ist genau")]
		IstGenau,
		[NoSecondData(true)]
		[DbSearchMode("s")]
		[Description("kleiner gleich")]
		KleinerGleich,
		[NoSecondData(true)]
		[DbSearchMode("g")]
		[Description("größer gleich")]
		GroesserGleich,
		[DbSearchMode("b")]
		[Description("zwischen")]
		Zwischen
	}
}

using Annotations = Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.Ui.Utils;
using Vallalia.Common.OsTools.Attributes;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
	/// <summary>
	/// Date filter choices with the same mode letters as BetragFilterTypes, so both can feed the
	/// same search.
	/// </summary>
	[Annotations.PublicAPI]
	internal enum DatumFilterTypes
	{
		/// <summary>
		/// None needs no date input.
		/// </summary>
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
		[Description("vor oder gleich")]
		VorGleich,
		[NoSecondData(true)]
		[DbSearchMode("g")]
		[Description("nach oder gleich")]
		GroesserGleich,
		/// <summary>
		/// Zwischen needs both a start and an end date.
		/// </summary>
		[Description("zwischen")]
		[DbSearchMode("b")]
		Zwischen
	}
}

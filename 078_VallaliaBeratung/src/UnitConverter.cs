/*
 * Converts lengths between unit kinds by wrapping the value in a C1Preview Unit and calling its
 * ConvertUnit.
 */
using C1.C1Preview;

namespace Vallalia.Beratung
{
	public static class UnitConverter
	{
		/// <summary>
		/// Pixel size depends on resolution, hence the dpi argument.
		/// </summary>
		public static double ConvertToPixel(double value, UnitTypeEnum type, float dpi)
		{
			Unit u = new Unit(value, type);
			return u.ConvertUnit(UnitTypeEnum.Pixel, dpi);
		}

		public static double Convert(double value, UnitTypeEnum valueType, UnitTypeEnum toType)
		{
			Unit u = new Unit(value, valueType);
			return u.ConvertUnit(toType);
		}

		public static int TwipToInchHs(int value)
		{
			// The int cast drops any fraction, so round trips may lose precision.
			return (int)Convert(value, UnitTypeEnum.Twip, UnitTypeEnum.InHs);
		}

		public static int InchHsToTwip(int value)
		{
			return (int)Convert(value, UnitTypeEnum.InHs, UnitTypeEnum.Twip);
		}
	}
}

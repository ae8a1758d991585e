using System;

namespace Vallalia
{
	/// <summary>
	/// Versions of the E-Bilanz taxonomy a fiscal year is reported in.
	/// </summary>
	[Serializable]
	public enum EBilanzVersionen
	{
		HGB_54 = 0,
		HGB_62 = 1,
		HGB_63 = 2,
		v5_1 = 3,
		HGB_60 = 4,
		HGB_61 = 5,
		HGB_64 = 6,
		v5_4 = 7,
		v6_2 = 8,
		v6_3 = 9,
		v5_3 = 10,
		Version41 = 11,
		modernize = 12,
		HGB_51 = 13,
		v5_2 = 14,
		v6_0 = 15,
		v6_1 = 16,
		v6_4 = 17,
		v6_5 = 18,
		E507A = 19,
		E507R21 = 20,
		E507R22 = 21,
		E507R32 = 22,
		E509A = 23,
		E509R15 = 24,
		E509R16 = 25,
		E509R21 = 26,
		E509R31 = 27,
		E509R32 = 28,
		V4 = 29,
		Unbestimmt = 30,
		Version29 = 31,
		Version27 = 32,
		Version28 = 33,
		HGB_52 = 34,
		HGB_53 = 35,
		V65 = 36,
		V51 = 37,
		TX64 = 38,
		Eb52 = 39,
		V_62_BL = 40,
		V54 = 41,
		Version63 = 42,
		V61_05 = 43,
		V60_041 = 44,
		Gcd_61_ohne_Fehler = 45,
		Ktr_14 = 46,
	}
}

/*
 * Holds the fee tables A, B, C, Da, Db and E, each a nested subclass with a single static instance
 * whose constructor fills, per period, arrays of value limits, fees and rules for values beyond
 * the last limit. GetIndex picks the period from the sorted change dates and the stichtag, after
 * checking GueltigBis. CalcGebuehr rounds the value up, binary-searches that period's limits and
 * takes the fee of the first limit not below it; past the last limit, the virtual rule calculation
 * extends the table stepwise. The fee is then scaled by the Zehntel value and rounded to two
 * decimals. Tables are found by Kennung through a static dictionary built from All.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei {
    /// <summary>
    /// Repräsentiert eine Gebührentabelle des StBVV.
    /// </summary>
    [Serializable]
    [DataContract]
    [ImmutableObject(true)]
    [DebuggerDisplay("{KennungName,nq}")]
    public abstract class StBVVTabelle {
	/// <summary>
	/// Key in the lookup dictionary and part of KennungName; it must be unique across All, or
	/// building dict throws.
	/// </summary>
	[DataMember]
	readonly string kennung;
	[DataMember]
	readonly string name;
	/// <summary>
	/// Ascending start dates of the periods; slot k of Limits, Gebuehren and Berechnungsregeln
	/// belongs to the period starting at changeDates[k]. Every shown table starts with
	/// DateTime.MinValue, so no stichtag falls before the first period.
	/// </summary>
	[DataMember]
	readonly DateTime[] changeDates;
	[DataMember]
	protected readonly int[][] Limits;
	[DataMember]
	protected readonly int[][] Gebuehren;
	/// <summary>
	/// Per period, the rules applied in order beyond the last limit: each tuple covers values up to
	/// limit and adds extra for every started stepSize above the previous boundary.
	/// </summary>
	protected readonly (decimal limit, int stepSize, decimal extra)[][] Berechnungsregeln;

	/// <summary>
	/// Allocates one empty slot per change date in the three period arrays. Derived constructors
	/// must fill every slot, or GetGgwGrenzen, GetGebuehren and CalcGebuehr meet a null array for
	/// that period. changeDates must be ascending for the binary search in GetIndex.
	/// </summary>
	protected StBVVTabelle(string kennung, string name, DateTime gueltigBis,
	    params DateTime[] changeDates)
	{
	    this.kennung = kennung;
	    this.name = name;
	    GueltigBis = gueltigBis;
	    this.changeDates = changeDates;
	    Limits = new int[this.changeDates.Length][];
	    Gebuehren = new int[this.changeDates.Length][];
	    Berechnungsregeln = new (decimal, int, decimal)[changeDates.Length][];
	}

	/// <summary>
	/// Returns null for a null, empty or unknown key instead of throwing. Matching is ordinal and
	/// case-sensitive, so "a" does not find table A.
	/// </summary>
	public static StBVVTabelle GetTabelle(string kennung)
	    => string.IsNullOrEmpty(kennung)
		|| !dict.TryGetValue(kennung, out var sBVVTabelle)
		    ? null : sBVVTabelle;

	public string Kennung => kennung;

	public string Name => name;

	[NonSerialized]
	string kennungName;
	/// <summary>
	/// Built on first access and cached. The field is not serialized, so after deserialization it
	/// is rebuilt from Kennung and Name.
	/// </summary>
	public string KennungName => kennungName ?? (kennungName = Kennung + " - " + Name);

	/// <summary>
	/// Das Datum, bis zu dem <see cref="GetGgwGrenzen"/> und <see cref="GetGebuehren"/>
	/// gültig sind. Danach ist die Tabelle <see cref="Kennung"/> überholt.
	/// </summary>
	/// <value>DateTime.MaxValue, wenn die Tabelle neuester Stand ist.</value>
	[DataMember]
	public DateTime GueltigBis { get; }

	/// <summary>
	/// Wraps the period's array without copying it, so callers cannot change the table through the
	/// result. Throws like GetIndex when the stichtag lies after GueltigBis.
	/// </summary>
	public IReadOnlyList<int> GetGgwGrenzen(DateTime stichtag)
	    => new ReadOnlyCollection<int>(Limits[GetIndex(stichtag)]);

	public IReadOnlyList<int> GetGebuehren(DateTime stichtag)
	    => new ReadOnlyCollection<int>(Gebuehren[GetIndex(stichtag)]);

	public IReadOnlyList<DateTime> GetChangeDates()
	    => new ReadOnlyCollection<DateTime>(changeDates);

	/// <summary>
	/// Returns the fee for gegenstandswert in the period valid at stichtag, multiplied by
	/// zehntel.Value. Throws for negative values and for stichtage after GueltigBis; an empty
	/// zehntel yields zero.
	/// </summary>
	public decimal CalcGebuehr(DateTime stichtag, decimal gegenstandswert, Zehntel zehntel) {
	    if (gegenstandswert < decimal.Zero) {
		throw new ArgumentOutOfRangeException(nameof(gegenstandswert), gegenstandswert,
                    "Der Gegenstandswert kann nicht negativ sein.");
	    }

	    // The period is resolved before the empty-zehntel check, so an outdated table throws even
	    // when the result would be zero.
	    var index = GetIndex(stichtag);

	    if (zehntel.IsEmpty) {
		return decimal.Zero;
	    }

	    // Rounds up to whole units for the search and clamps to int.MaxValue, so a huge decimal
	    // cannot overflow the cast; 1234.01 becomes 1235.
	    var ggw = (int)Math.Min(int.MaxValue, Math.Ceiling(gegenstandswert));
	    int i = Array.BinarySearch(Limits[index], ggw);
	    decimal gebuehr;
	    if (i < 0) { // Keine exakte Tabellengrenze gefunden
		// ~i is the index of the first limit above ggw, that is, the row the value falls into. A
		// value below the first limit, including zero, gets the first fee. For example, in C,
		// period 0, the value 16000 lies between 15000 and 17500, so ~i is 1 and the fee is 67.
		i = ~i;
		if (i == Limits[index].Length) {
		    // Beyond the last limit, the unrounded gegenstandswert goes to the rule calculation,
		    // so fractional amounts count there.
		    gebuehr = CalcGebuehr(index, gegenstandswert);
		}
		else {
		    // normale Gebühr ohne Zwischenbetrag, auf- bis zur nächsten Tabellengrenze gerundet.
		    gebuehr = Gebuehren[index][i];
		}
	    }
	    else { // Genau diesen Ggw gibt es in der Tabelle
		gebuehr = Gebuehren[index][i];
	    }
	    // Midpoints round away from zero, so 12.345 becomes 12.35.
	    return Math.Round(gebuehr * zehntel.Value, 2, MidpointRounding.AwayFromZero);
	}

	/// <summary>
	/// Extends the table past its last limit. Starting from the last limit and its fee, the rules
	/// are walked in order, and the first rule whose limit covers ggw adds extra for each started
	/// stepSize above the current base. For a value beyond a rule's limit, the fee at that limit
	/// becomes the new base.
	/// </summary>
	protected virtual decimal CalcGebuehr(int index, decimal ggw) {
	    var lastGrenzeIndex = Limits[index].Length - 1;
	    var lastGrenze = (decimal)Limits[index][lastGrenzeIndex];
	    var lastGebuehr = (decimal)Gebuehren[index][lastGrenzeIndex];
	    // Only values above the last limit may be computed here; the public CalcGebuehr calls this
	    // only after its search ran past the end of the limits.
	    if (ggw <= lastGrenze) {
		throw new ArgumentOutOfRangeException(nameof(ggw), ggw,
		    $"Der Gegenstandswert muss über {lastGrenze} liegen.");
	    }
	    var rule = Berechnungsregeln[index];
	    // Every shown table sets rules for each of its periods, so this fires only for a derived
	    // table that leaves a slot empty.
	    if (rule is null) {
		throw new ArgumentOutOfRangeException(nameof(ggw), ggw,
		    $"Für die Tabelle {KennungName} sind keine Berechnungsregeln definiert.");
	    }
	    for (int i = 0; i < rule.Length; i++) {
		var (limit, stepSize, extra) = rule[i];
		if (ggw <= limit) {
		    // Math.Ceiling makes a started step count in full. For example, in Da, period 0, the
		    // last limit is 1000 with fee 1552, and the value 1500.5 gives 1552 + 1.42 * 501 =
		    // 2263.42.
		    return lastGebuehr + extra * Math.Ceiling((ggw - lastGrenze) / stepSize);
		}
		lastGrenze = limit;
		// Recurses with the rule limit itself. That call stops at an earlier rule, which covers
		// the limit, and so yields the fee at this boundary. For example, in A, period 0, the
		// value 6000000 gives a fee at 5000000 of 2867 + 126 * 88 = 13955, then 13955 + 95 * 20 =
		// 15855.
		lastGebuehr = CalcGebuehr(index, limit);
	    }
	    // Every shown table ends its rules with decimal.MaxValue, so for them the loop always
	    // returns before this point.
	    throw new ArgumentOutOfRangeException(nameof(ggw), ggw,
		$"Keine Regel definiert, um in der Tabelle {KennungName}"
		+ $" eine Gebühr für den Gegenstandswert {ggw} zu berechnen.");
	}

	/// <summary>
	/// Maps the stichtag to the period index of the last change date not after stichtag.Date.
	/// </summary>
	int GetIndex(DateTime stichtag) {
	    // Comparison uses only the date, like the search below, so any time of day on
	    // GueltigBis is still valid.
	    if (stichtag.Date > GueltigBis) {
		throw new InvalidOperationException(
		    "Die Tabelle " + Kennung + " - " + Name + " ist nur bis "
		    + GueltigBis.ToShortDateString() + " gültig.");
	    }

	    var index = Array.BinarySearch(changeDates, stichtag.Date);
	    if (index < 0) {
		// ~index is the first change date later than the stichtag, so the period before it
		// applies. In B, a stichtag between the two change dates gives ~1 and so period 0, and a
		// later one gives ~2 and so period 1; an exact match uses that period directly.
		index = ~index;
		return index - 1;
	    }
	    return index;
	}

	/// <summary>
	/// Each field reads the Instance of a nested class, which constructs that table once.
	/// </summary>
	[DataMember]
	public static readonly StBVVTabelle A = TabA.Instance;
	[DataMember]
	public static readonly StBVVTabelle B = TabB.Instance;
	[DataMember]
	public static readonly StBVVTabelle C = TabC.Instance;
	[DataMember]
	public static readonly StBVVTabelle Da = TabDa.Instance;
	[DataMember]
	public static readonly StBVVTabelle Db = TabDb.Instance;
	[DataMember]
	public static readonly StBVVTabelle E = TabE.Instance;
	[DataMember]
	public static readonly StBVVTabelle[] All = { A, B, C, Da, Db, E };
	/// <summary>
	/// This must stay after All, because static initializers run in textual order and All would
	/// still be null here otherwise. ToDictionary throws during type initialization if two tables
	/// share a Kennung.
	/// </summary>
	static readonly Dictionary<string, StBVVTabelle> dict
	    = All.ToDictionary(x => x.Kennung, StringComparer.Ordinal);

	[Serializable]
	[ImmutableObject(true)]
	class TabB : StBVVTabelle {
	    /// <summary>
	    /// Two periods: index 0 applies before the second change date and index 1 from it on.
	    /// GueltigBis MaxValue keeps the table valid for every stichtag.
	    /// </summary>
	    TabB() : base("B", "Abschluss", DateTime.MaxValue,
		DateTime.MinValue,
		new DateTime(2020,7,1))
	    {
		Limits[0] = new[] { 3000, 3500, 4000, 4500, 5000, 6000, 7000, 8000, 9000,
		    10000, 12500, 15000, 17500, 20000, 22500, 25000, 37500, 50000, 62500,
		    75000, 87500, 100000, 125000, 150000, 175000, 200000, 225000, 250000,
		    300000, 350000, 400000, 450000, 500000, 625000, 750000, 875000, 1000000,
		    1250000, 1500000, 1750000, 2000000, 2250000, 2500000, 3000000, 3500000,
		    4000000, 4500000, 5000000, 7500000, 10000000, 12500000, 15000000,
		    17500000, 20000000, 22500000, 25000000, 30000000, 35000000, 40000000,
		    45000000, 50000000
		};
		Limits[1] = new[] { 3000, 3500, 4000, 4500, 5000, 6000, 7000, 8000, 9000,
		    10000, 12500, 15000, 17500, 20000, 22500, 25000, 37500, 50000, 62500,
		    75000, 87500, 100000, 125000, 150000, 175000, 200000, 225000, 250000,
		    300000, 350000, 400000, 450000, 500000, 625000, 750000, 875000, 1000000,
		    1250000, 1500000, 1750000, 2000000, 2250000, 2500000, 3000000, 3500000,
		    4000000, 4500000, 5000000, 7500000, 10000000, 12500000, 15000000,
		    17500000, 20000000, 22500000, 25000000, 30000000, 35000000, 40000000,
		    45000000, 50000000
		};
		Gebuehren[0] = new[] {
		    41, 48, 57, 64, 72, 81, 88, 97, 102, 108, 113, 127, 140, 150, 161,
		    170, 181, 221, 255, 285, 297, 311, 356, 396, 431, 462, 490, 516, 540,
		    587, 629, 666, 701, 734, 815, 885, 948, 1005, 1115, 1212, 1299, 1377,
		    1447, 1513, 1644, 1760, 1865, 1961, 2291, 2663, 2965, 3217, 3431, 3616,
		    3852, 4070, 4477, 4851, 5199, 5524, 5832
		};
		Gebuehren[1] = new[] {
		    46, 54, 64, 72, 81, 91, 99, 109, 114, 120, 126, 142, 157, 168, 180,
		    190, 203, 248, 286, 319, 333, 348, 399, 444, 483, 517, 549, 578, 605,
		    657, 704, 746, 785, 822, 913, 991, 1062, 1126, 1249, 1357, 1455, 1542,
		    1621, 1695, 1841, 1971, 2089, 2196, 2566, 2983, 3321, 3603, 3843,
		    4050, 4314, 4558, 5014, 5433, 5823, 6187, 6532
		};
		// For example, in period 0 the value 60000000 gives 5832 + 230 * ceil(10000000 / 5000000)
		// = 6292.
		Berechnungsregeln[0] = new[] {
		    (125000_000m,  5_000_000, 230m),
		    (250000_000m, 12_500_000, 402m),
		    (decimal.MaxValue, 25_000_000, 573m)
		};
		Berechnungsregeln[1] = new[] {
		    (125000_000m,  5_000_000, 258m),
		    (250000_000m, 12_500_000, 450m),
		    (decimal.MaxValue, 25_000_000, 642m)
		};
	    }

	    /// <summary>
	    /// Created once during the nested class's static initialization; the private constructor
	    /// leaves this as the only instance.
	    /// </summary>
	    internal static readonly StBVVTabelle Instance = new  TabB();
	}

	[Serializable]
	[ImmutableObject(true)]
	class TabDb : StBVVTabelle {

	    TabDb() : base("Db", "Land- und Forstwirtschaft (Teil B)", DateTime.MaxValue,
		DateTime.MinValue,
		new DateTime(2020,7,1))
	    {
		Limits[0] = new[] {
		    40_000, 42_500, 45_000, 47_500, 50_000, 55_000, 60_000, 65_000,
		    70_000, 75_000, 80_000, 85_000, 90_000, 95_000, 100_000, 105_000,
		    110_000, 115_000, 120_000, 125_000, 130_000, 135_000, 140_000,
		    145_000, 150_000, 155_000, 160_000, 165_000, 170_000, 175_000,
		    180_000, 185_000, 190_000, 195_000, 200_000, 205_000, 210_000,
		    215_000, 220_000, 225_000, 230_000, 235_000, 240_000, 245_000,
		    250_000, 255_000, 260_000, 265_000, 270_000, 275_000, 280_000,
		    285_000, 290_000, 295_000, 300_000, 305_000, 310_000, 315_000,
		    320_000, 325_000, 330_000, 335_000, 340_000, 345_000, 350_000,
		    355_000, 360_000, 365_000, 370_000, 375_000, 380_000, 385_000,
		    390_000, 395_000, 400_000, 410_000, 420_000, 430_000, 440_000,
		    450_000, 460_000, 470_000, 480_000, 490_000, 500_000
		};
		Limits[1] = new[] {
		    40_000, 42_500, 45_000, 47_500, 50_000, 55_000, 60_000, 65_000,
		    70_000, 75_000, 80_000, 85_000, 90_000, 95_000, 100_000, 105_000,
		    110_000, 115_000, 120_000, 125_000, 130_000, 135_000, 140_000,
		    145_000, 150_000, 155_000, 160_000, 165_000, 170_000, 175_000,
		    180_000, 185_000, 190_000, 195_000, 200_000, 205_000, 210_000,
		    215_000, 220_000, 225_000, 230_000, 235_000, 240_000, 245_000,
		    250_000, 255_000, 260_000, 265_000, 270_000, 275_000, 280_000,
		    285_000, 290_000, 295_000, 300_000, 305_000, 310_000, 315_000,
		    320_000, 325_000, 330_000, 335_000, 340_000, 345_000, 350_000,
		    355_000, 360_000, 365_000, 370_000, 375_000, 380_000, 385_000,
		    390_000, 395_000, 400_000, 410_000, 420_000, 430_000, 440_000,
		    450_000, 460_000, 470_000, 480_000, 490_000, 500_000
		};
		Gebuehren[0] = new[] {
		    323, 339, 355, 372, 387, 419, 449, 481, 510, 541, 571, 601, 630, 659,
		    688, 716, 744, 773, 801, 828, 856, 883, 911, 938, 965, 992, 1019,
		    1046, 1072, 1098, 1125, 1151, 1177, 1203, 1229, 1255, 1280, 1305,
		    1331, 1357, 1381, 1406, 1431, 1455, 1479, 1504, 1529, 1552, 1576,
		    1599, 1622, 1645, 1668, 1691, 1713, 1735, 1757, 1778, 1799, 1820,
		    1841, 1861, 1881, 1901, 1919, 1939, 1958, 1976, 1995, 2013, 2025,
		    2049, 2065, 2082, 2099, 2132, 2164, 2197, 2228, 2259, 2289, 2318,
		    2347, 2373, 2399
		};
		Gebuehren[1] = new[] {
		    362, 380, 398, 417, 433, 469, 503, 539, 571, 606, 640, 673, 706,
		    738, 771, 802, 833, 866, 897, 927, 959, 989, 1020, 1051, 1081,
		    1111, 1141, 1172, 1201, 1230, 1260, 1289, 1318, 1347, 1376, 1406,
		    1434, 1462, 1491, 1520, 1547, 1575, 1603, 1630, 1656, 1684, 1712,
		    1738, 1765, 1791, 1817, 1842, 1868, 1894, 1919, 1943, 1968, 1991,
		    2015, 2038, 2062, 2084, 2107, 2129, 2149, 2172, 2193, 2213, 2234,
		    2255, 2268, 2295, 2313, 2332, 2351, 2388, 2424, 2461, 2495, 2530,
		    2564, 2596, 2629, 2658, 2687
		};
		// A single open-ended rule: in period 0 the value 520000 gives 2399 + 139 * ceil(20000 /
		// 50000) = 2538.
		Berechnungsregeln[0] = new[] {
		    (decimal.MaxValue, 50_000, 139m)
		};
		Berechnungsregeln[1] = new[] {
		    (decimal.MaxValue, 50_000, 156m)
		};
	    }

	    internal static readonly StBVVTabelle Instance = new  TabDb();
	}

	[Serializable]
	[ImmutableObject(true)]
	class TabDa : StBVVTabelle {
	    TabDa() : base("Da", "Land- und Forstwirtschaft (Teil A)", DateTime.MaxValue,
		DateTime.MinValue,
		new DateTime(2020,7,1))
	    {
		Limits[0] = new[] {
		    40, 45, 50, 55, 60, 65, 70, 75, 80, 85, 90, 95, 100, 110, 120, 130, 140,
		    150, 160, 170, 180, 190, 200, 210, 220, 230, 240, 250, 260, 270, 280,
		    290, 300, 320, 340, 360, 380, 400, 420, 440, 460, 480, 500, 520, 540,
		    560, 580, 600, 620, 640, 660, 680, 700, 750, 800, 850, 900, 950, 1000
		};
		Limits[1] = new[] {
		    40, 45, 50, 55, 60, 65, 70, 75, 80, 85, 90, 95, 100, 110, 120, 130, 140,
		    150, 160, 170, 180, 190, 200, 210, 220, 230, 240, 250, 260, 270, 280,
		    290, 300, 320, 340, 360, 380, 400, 420, 440, 460, 480, 500, 520, 540,
		    560, 580, 600, 620, 640, 660, 680, 700, 750, 800, 850, 900, 950, 1000
		};
		Gebuehren[0] = new[] {
		    311, 333, 354, 374, 394, 412, 428, 444, 459, 473, 485, 496, 506, 531,
		    555, 579, 602, 625, 647, 668, 689, 709, 729, 748, 767, 785, 802, 819,
		    836, 852, 866, 881, 895, 924, 953, 982, 1009, 1036, 1063, 1089, 1114,
		    1138, 1162, 1187, 1210, 1232, 1254, 1276, 1297, 1317, 1337, 1356, 1374,
		    1416, 1454, 1486, 1513, 1535, 1552
		};
		Gebuehren[1] = new[] {
		    348, 373, 396, 419, 441, 461, 479, 497, 514, 530, 543, 556, 567, 595,
		    622, 648, 674, 700, 725, 748, 772, 794, 816, 838, 859, 879, 898, 917,
		    936, 954, 970, 987, 1002, 1035, 1067, 1100, 1130, 1160, 1191, 1220,
		    1248, 1275, 1301, 1329, 1355, 1380, 1404, 1429, 1453, 1475, 1497,
		    1519, 1538, 1586, 1628, 1664, 1695, 1719, 1738
		};
		// stepSize 1 adds extra per started unit. The last two rules share the same extra, and the
		// last one only removes the upper bound.
		Berechnungsregeln[0] = new[] {
		    (2000m, 1, 1.42m),
		    (3000m, 1, 1.29m),
		    (4000m, 1, 1.16m),
		    (5000m, 1, 1.03m),
		    (6000m, 1, .90m),
		    (7000m, 1, .78m),
		    (8000m, 1, .64m),
		    (9000m, 1, .51m),
		    (10000m, 1, .38m),
		    (11000m, 1, .25m),
		    (12000m, 1, .13m),
		    (decimal.MaxValue, 1, .13m)
		};
		Berechnungsregeln[1] = new[] {
		    (2000m, 1, 1.59m),
		    (3000m, 1, 1.44m),
		    (4000m, 1, 1.30m),
		    (5000m, 1, 1.15m),
		    (6000m, 1, 1.01m),
		    (7000m, 1, .87m),
		    (8000m, 1, .72m),
		    (9000m, 1, .57m),
		    (10000m, 1, .43m),
		    (11000m, 1, .28m),
		    (12000m, 1, .15m),
		    (decimal.MaxValue, 1, .15m)
		};
	    }
	    internal static readonly StBVVTabelle Instance = new  TabDa();
	}

	[Serializable]
	[ImmutableObject(true)]
	class TabC : StBVVTabelle {

	    TabC() : base("C", "Buchführung", DateTime.MaxValue,
		DateTime.MinValue,
		new DateTime(2020,7,1))
	    {
		Limits[0] = new[] {
		    15_000, 17_500, 20_000, 22_500, 25_000, 30_000, 35_000, 40_000, 45_000,
		    50_000, 62_500, 75_000, 87_500, 100_000, 125_000, 150_000, 200_000,
		    250_000, 300_000, 350_000, 400_000, 450_000, 500_000
		};
		Limits[1] = new[] {
		    15_000, 17_500, 20_000, 22_500, 25_000, 30_000, 35_000, 40_000, 45_000,
		    50_000, 62_500, 75_000, 87_500, 100_000, 125_000, 150_000, 200_000,
		    250_000, 300_000, 350_000, 400_000, 450_000, 500_000
		};
		Gebuehren[0] = new[] {
		    61, 67, 74, 79, 85, 91, 98, 103, 109, 116, 122, 133, 146, 158, 176,
		    194, 231, 267, 303, 340, 371, 400, 431
		};
		Gebuehren[1] = new[] {
		    68, 75, 83, 88, 95, 102, 110, 115, 122, 130, 137, 149, 164, 177, 197,
		    217, 259, 299, 339, 381, 416, 448, 483
		};

		// For example, in period 0 the value 600000 gives 431 + 30 * ceil(100000 / 50000) = 491.
		Berechnungsregeln[0] = new[] {
		    (decimal.MaxValue, 50_000, 30m),
		};
		Berechnungsregeln[1] = new[] {
		    (decimal.MaxValue, 50_000, 34m),
		};
	    }

	    internal static readonly StBVVTabelle Instance = new  TabC();
	}

	[Serializable]
	[ImmutableObject(true)]
	class TabE : StBVVTabelle {
	    /// <summary>
	    /// Only one period is filled, and GueltigBis is a finite date, so GetIndex throws for any
	    /// later stichtag.
	    /// </summary>
	    TabE() : base("E", "Rechtsbehelf", new DateTime(2020,6,30),
		DateTime.MinValue)
	    {
		Limits[0] = new[] {
		    300, 600, 900, 1_200, 1_500, 2_000, 2_500, 3_000, 3_500, 4_000, 4_500,
		    5_000, 6_000, 7_000, 8_000, 9_000, 10_000, 13_000, 16_000, 19_000,
		    22_000, 25_000, 30_000, 35_000, 40_000, 45_000, 50_000, 65_000, 80_000,
		    95_000, 110_000, 125_000, 140_000, 155_000, 170_000, 185_000, 200_000,
		    230_000, 260_000, 290_000, 320_000, 350_000, 380_000, 410_000, 440_000,
		    470_000, 500_000
		};
		Gebuehren[0] = new[] {
		    26, 47, 68, 89, 110, 140, 169, 198, 228, 257, 287, 316, 355, 394, 433,
		    471, 510, 552, 594, 636, 678, 720, 796, 872, 947, 1023, 1098, 1179, 1260,
		    1341, 1422, 1503, 1583, 1664, 1745, 1826, 1907, 2031, 2155, 2279, 2402,
		    2526, 2650, 2774, 2898, 3022, 3146
		};
		Berechnungsregeln[0] = new[] {
		    (decimal.MaxValue, 50_000, 158m)
		};
	    }

	    internal static readonly StBVVTabelle Instance = new  TabE();
	}

	[Serializable]
	[ImmutableObject(true)]
	class TabA : StBVVTabelle {
	    TabA() : base("A", "Beratung", DateTime.MaxValue,
		DateTime.MinValue,
		new DateTime(2020,7,1))
	    {
		Limits[0] = new[] {
		    300, 600, 900, 1_200, 1_500, 2_000, 2_500, 3_000, 3_500, 4_000, 4_500,
		    5_000, 6_000, 7_000, 8_000, 9_000, 10_000, 13_000, 16_000, 19_000,
		    22_000, 25_000, 30_000, 35_000, 40_000, 45_000, 50_000, 65_000, 80_000,
		    95_000, 110_000, 125_000, 140_000, 155_000, 170_000, 185_000, 200_000,
		    230_000, 260_000, 290_000, 320_000, 350_000, 380_000, 410_000, 440_000,
		    470_000, 500_000, 550_000, 600_000
		};
		Limits[1] = new[] {
		    300, 600, 900, 1_200, 1_500, 2_000, 2_500, 3_000, 3_500, 4_000, 4_500,
		    5_000, 6_000, 7_000, 8_000, 9_000, 10_000, 13_000, 16_000, 19_000,
		    22_000, 25_000, 30_000, 35_000, 40_000, 45_000, 50_000, 65_000, 80_000,
		    95_000, 110_000, 125_000, 140_000, 155_000, 170_000, 185_000, 200_000,
		    230_000, 260_000, 290_000, 320_000, 350_000, 380_000, 410_000, 440_000,
		    470_000, 500_000, 550_000, 600_000
		};
		Gebuehren[0] = new[] {
		    26, 47, 68, 89, 110, 140, 169, 198, 228, 257, 287, 316, 355, 394, 433,
		    471, 510, 552, 594, 636, 678, 720, 796, 872, 947, 1023, 1098, 1179,
		    1260, 1341, 1422, 1503, 1583, 1664, 1745, 1826, 1907, 2031, 2155, 2279,
		    2408, 2464, 2519, 2573, 2624, 2674, 2724, 2796, 2867
		};
		Gebuehren[1] = new[] {
		    29, 53, 76, 100, 123, 157, 189, 222, 255, 288, 321, 354, 398, 441, 485,
		    528, 571, 618, 665, 712, 759, 806, 892, 977, 1061, 1146, 1230, 1320,
		    1411, 1502, 1593, 1683, 1773, 1864, 1954, 2045, 2136, 2275, 2414, 2552,
		    2697, 2760, 2821, 2882, 2939, 2995, 3051, 3132, 3211
		};
		Berechnungsregeln[0] = new[] {
		    (5_000_000m, 50_000, 126m),
		    (25_000_000m, 50_000, 95m),
		    (decimal.MaxValue, 50_000, 74m)
		};
		Berechnungsregeln[1] = new[] {
		    (5_000_000m, 50_000, 141m),
		    (25_000_000m, 50_000, 106m),
		    (decimal.MaxValue, 50_000, 83m)
		};
	    }
	    internal static readonly StBVVTabelle Instance = new  TabA();
	}
    }
}

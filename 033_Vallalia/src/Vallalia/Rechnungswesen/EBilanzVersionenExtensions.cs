/*
 * Gives two lookups on EBilanzVersionen: whether a version counts as active, and the validity
 * window for it. Both switch over the same ten versions, so a version has a window exactly when it
 * is active; any other value yields false and DateTime.MinValue for both bounds.
 */
using System;

namespace Vallalia.Rechnungswesen;

public static class EBilanzVersionenExtensions
{
    /// <summary>
    /// True for the ten versions from v5_1 through v6_5, false for any other value.
    /// </summary>
    public static bool IsEBilanzVersionActive(this EBilanzVersionen version)
    {
        switch (version)
        {
            case EBilanzVersionen.v5_1:
            case EBilanzVersionen.v5_2:
            case EBilanzVersionen.v5_3:
            case EBilanzVersionen.v5_4:
            case EBilanzVersionen.v6_0:
            case EBilanzVersionen.v6_1:
            case EBilanzVersionen.v6_2:
            case EBilanzVersionen.v6_3:
            case EBilanzVersionen.v6_4:
            case EBilanzVersionen.v6_5:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Each known version covers two whole calendar years, from the first of January of its first
    /// year to midnight starting the thirty-first of December of the next, so consecutive versions
    /// overlap by one year and a time later on that last day compares greater than bis.
    /// </summary>
    public static void GetEBilanzVersionZeitraum(this EBilanzVersionen version, out DateTime von, out DateTime bis)
    {
        switch (version)
        {
            case EBilanzVersionen.v5_1:
                von = new DateTime(2012, 1, 1);
                bis = new DateTime(2013, 12, 31);
                break;
            case EBilanzVersionen.v5_2:
                von = new DateTime(2013, 1, 1);
                bis = new DateTime(2014, 12, 31);
                break;
            case EBilanzVersionen.v5_3:
                von = new DateTime(2014, 1, 1);
                bis = new DateTime(2015, 12, 31);
                break;
            case EBilanzVersionen.v5_4:
                von = new DateTime(2015, 1, 1);
                bis = new DateTime(2016, 12, 31);
                break;
            case EBilanzVersionen.v6_0:
                von = new DateTime(2016, 1, 1);
                bis = new DateTime(2017, 12, 31);
                break;
            case EBilanzVersionen.v6_1:
                von = new DateTime(2017, 1, 1);
                bis = new DateTime(2018, 12, 31);
                break;
            case EBilanzVersionen.v6_2:
                von = new DateTime(2018, 1, 1);
                bis = new DateTime(2019, 12, 31);
                break;
            case EBilanzVersionen.v6_3:
                von = new DateTime(2019, 1, 1);
                bis = new DateTime(2020, 12, 31);
                break;
            case EBilanzVersionen.v6_4:
                von = new DateTime(2020, 1, 1);
                bis = new DateTime(2021, 12, 31);
                break;
            case EBilanzVersionen.v6_5:
                von = new DateTime(2021, 1, 1);
                bis = new DateTime(2022, 12, 31);
                break;
            // Callers can detect an unknown version by von equal to DateTime.MinValue.
            default:
                von = DateTime.MinValue;
                bis = DateTime.MinValue;
                break;
        }
    }
}

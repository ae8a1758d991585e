/*
 * Orders Color values for sorting in one of three modes chosen at construction: brightness first,
 * alpha and hue first, or by name. Compare returns 0 at once for equal colors and otherwise hands
 * off to the two static comparers, which callers can also use directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.Globalization;

namespace Vallalia.Drawing.Design
{
  // === interne Klasse, bietet einen Color-Vergleicher für Sortierungen
  internal class ColorComparer : IComparer<Color>
  {
    private CompareModes compareMode;

    internal ColorComparer(CompareModes compareMode)
    {
      this.compareMode = compareMode;
    }

    #region IComparer<Color> Members

    public int Compare(Color x, Color y)
    {
      // Equal colors return 0 here, so the mode-specific comparers below only handle unequal
      // pairs.
      if (x.Equals(y))
        return 0;
      switch (compareMode)
      {
        case CompareModes.BSH:
          return CompareBSH(x, y);
        case CompareModes.AHSB:
          return CompareAHSB(x, y);
        case CompareModes.Name:
          // Compares names case-sensitively under the invariant culture.
          return string.Compare(x.Name, y.Name, false, CultureInfo.InvariantCulture);
        default:
          // A mode value outside the enum, including an unset 0, treats every pair as equal.
          return 0;
      }
    }

    public static int CompareBSH(Color x, Color y)
    {
      if (x.Equals(y))
        return 0;
      int result;
      result = x.GetBrightness().CompareTo(y.GetBrightness());
      // The sign is flipped so brighter colors sort first: brightness 0.8 against 0.3 gives
      // CompareTo 1, which is returned as -1.
      if (result != 0)
        return -result;
      result = x.GetSaturation().CompareTo(y.GetSaturation());
      if (result != 0)
        return result;
      return x.GetHue().CompareTo(y.GetHue());
    }

    public static int CompareAHSB(Color x, Color y)
    {
      if (x.Equals(y))
        return 0;
      // Sorts ascending by alpha, then hue, saturation and brightness, and the first component
      // that differs decides.
      if (x.A < y.A) return -1;
      if (x.A > y.A) return 1;
      if (x.GetHue() < y.GetHue()) return -1;
      if (x.GetHue() > y.GetHue()) return 1;
      if (x.GetSaturation() < y.GetSaturation()) return -1;
      if (x.GetSaturation() > y.GetSaturation()) return 1;
      if (x.GetBrightness() < y.GetBrightness()) return -1;
      if (x.GetBrightness() > y.GetBrightness()) return 1;
      return 0;
    }

    #endregion

    public enum CompareModes
    {
      BSH = 1,
      AHSB = 2,
      Name = 3
    }
  }

}

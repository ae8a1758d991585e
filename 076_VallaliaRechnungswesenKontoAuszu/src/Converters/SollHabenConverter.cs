/*
 * Turns a SollHabenKennzeichen into a one-letter display text, S for Soll and H for Haben. Other
 * input comes back unchanged, and converting back always yields null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Converters {
  public sealed class SollHabenConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {

      if (!(value is SollHabenKennzeichen kz)) return value; //can't convert

      switch (kz) {
        case SollHabenKennzeichen.Soll:
          return "S";
        case SollHabenKennzeichen.Haben:
          return "H";
        default:
          // Any other enum value, such as an undefined number cast to the enum, shows as empty
          // text.
          return "";
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
  }
}

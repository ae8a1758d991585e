/*
 * Static pass-throughs that split a booking into BuchungBilanzSeperated entries by handing it to
 * the matching CreateFrom overload. The overload is picked by the argument's compile-time type.
 * Only the part-booking form takes no flag.
 */
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
  public class BuchungBilanzSeperatedHelper
  {
    public static List<BuchungBilanzSeperated> CreateBuchungenSeparat(BuchungBilanzBase buchung, bool teilBuchungenMitHauptbuchungen)
    {
      return BuchungBilanzSeperated.CreateFrom(buchung, teilBuchungenMitHauptbuchungen);
    }

    public static List<BuchungBilanzSeperated> CreateBuchungenSeparat(BuchungBilanz hb, bool teilBuchungenMitHauptbuchungen)
    {
      return BuchungBilanzSeperated.CreateFrom(hb, teilBuchungenMitHauptbuchungen);
    }

    public static List<BuchungBilanzSeperated> CreateBuchungenSeparat(BuchungBilanzTeil teil)
    {
      return BuchungBilanzSeperated.CreateFrom(teil);
    }
  }
}

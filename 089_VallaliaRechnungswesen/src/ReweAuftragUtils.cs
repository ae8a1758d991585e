/*
 * Finds, or extends forward, a client's fiscal years so that one covers a target year and month,
 * or a target year alone when the month is 0. FindVzrWirtschaftsjahr ignores deleted years and
 * searches them in begin order. CreateWirtschaftsjahreByVZR keeps adding 12-month years after the
 * newest one until that search succeeds. It returns only the years it created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
  public static class ReweAuftragUtils
  {
    public static Wirtschaftsjahr FindVzrWirtschaftsjahr(IEnumerable<Wirtschaftsjahr> mandantWirtschaftsjahre, int vzrJahr, int vzrMonat, bool matchWjEnde)
    {
      if (mandantWirtschaftsjahre == null)
      {
        throw new ArgumentNullException("mandantWirtschaftsjahre");
      }
      mandantWirtschaftsjahre = mandantWirtschaftsjahre.Where(x => !x.Geloescht).OrderBy(x => x.Beginndatum).ToList();
      if (vzrMonat != 0)
      {
        var vzrVon = new DateTime(vzrJahr, vzrMonat, 1);
        // First it looks for the year holding the first of the month. Failing that, it looks for
        // the year holding the month's last day, but only if no earlier year exists. This covers a
        // month that starts before the earliest year and ends inside it.
        var wj = mandantWirtschaftsjahre.FirstOrDefault(x => x.Beginndatum <= vzrVon && x.Endedatum >= vzrVon);
        if (wj != null)
        {
          return wj;
        }
        else
        {
          var vzrBis = new DateTime(vzrJahr, vzrMonat, DateTime.DaysInMonth(vzrJahr, vzrMonat));
          var wjBis = mandantWirtschaftsjahre.FirstOrDefault(x => x.Beginndatum <= vzrBis && x.Endedatum >= vzrBis);
          if (wjBis != null && mandantWirtschaftsjahre.Any(x => x.Endedatum < wjBis.Beginndatum))
          {
            return null;
          }
          return wjBis;
        }
      }
      else
      {
        // Example: a year running from July to June matches the later calendar year only when
        // matchWjEnde is true.
        return mandantWirtschaftsjahre.FirstOrDefault(x => (!matchWjEnde && x.Beginndatum.Year == vzrJahr) || (matchWjEnde && x.Endedatum.Year == vzrJahr));
      }
    }

    public static List<Wirtschaftsjahr> CreateWirtschaftsjahreByVZR(IEnumerable<Wirtschaftsjahr> mandantWirtschaftsjahre, int vzrJahr, int vzrMonat, bool matchWjEnde)
    {
      // Descending order puts the newest year first. Years inserted at index 0 keep that order, so
      // wjs.First() is always the newest.
      var wjs = mandantWirtschaftsjahre.Where(x => !x.Geloescht).OrderByDescending(x => x.Beginndatum).ToList();
      if (wjs.Count == 0)
      {
        return new List<Wirtschaftsjahr>();
      }

      // If a matching year already exists, nothing needs creating and the result is empty.
      if (FindVzrWirtschaftsjahr(wjs, vzrJahr, vzrMonat, matchWjEnde) != null)
      {
        return new List<Wirtschaftsjahr>();
      }

      List<Wirtschaftsjahr> vzrWjs = new List<Wirtschaftsjahr>();
      do
      {
        var wj1 = wjs.First();

        // Stops as soon as the newest year already reaches the target, so no year is made beyond
        // it.
        if (vzrMonat != 0 && wj1.Endedatum >= new DateTime(vzrJahr, vzrMonat, 1)) break;
        if (vzrMonat == 0 && matchWjEnde && wj1.Endedatum.Year >= vzrJahr) break;
        if (vzrMonat == 0 && !matchWjEnde && wj1.Beginndatum.Year >= vzrJahr) break;

        var monate = 12;
        var newWj = new Wirtschaftsjahr(wj1);
        newWj.Beginndatum = wj1.Endedatum.AddDays(1);
        newWj.Endedatum = wj1.Endedatum.AddMonths(monate);
        // Month-end years stay month-end. Example: an end on 28 February in a non-leap year
        // becomes 29 February when the following year is a leap year.
        if (wj1.Endedatum.Day == DateTime.DaysInMonth(wj1.Endedatum.Year, wj1.Endedatum.Month))
        {
          newWj.Endedatum = new DateTime(newWj.Endedatum.Year, newWj.Endedatum.Month, DateTime.DaysInMonth(newWj.Endedatum.Year, newWj.Endedatum.Month));
        }
        wjs.Insert(0, newWj);
        vzrWjs.Add(newWj);
      } while (FindVzrWirtschaftsjahr(wjs, vzrJahr, vzrMonat, matchWjEnde) == null && vzrWjs.Count <= 2);

      // The list is returned only when two or fewer new years were enough. A third year, or a
      // break before any year was added, gives an empty list.
      if (vzrWjs.Count > 2)
      {
        return new List<Wirtschaftsjahr>();
      }
      return vzrWjs;
    }
  }
}

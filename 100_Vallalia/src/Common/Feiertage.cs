/*
 * Builds the public holidays of one year, either for Germany or for Austria, and answers whether a
 * date is a holiday in a given state. The constructor computes Easter Sunday once, derives the
 * moving holidays from it by fixed day offsets, adds the fixed-date ones and applies
 * year-dependent rules. After construction the list is only read. The lookup overloads take a
 * German or Austrian state enum and return an empty string or false when it does not match the
 * country chosen at construction. IsFeiertag tests the bit mask in Feiertag.LaenderFlags, while
 * GetFeiertag scans the state arrays themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Vallalia.Common
{

    [Serializable]
    [ImmutableObject(true)]
    [DebuggerDisplay("{Jahr} {isOsterreich ? \"AT\" : \"DE\"} Count {feiertage.Count}")]
    public class Feiertage : IEnumerable<Feiertag>
    {
        /// <summary>
        /// Chooses which country's holidays the constructor adds and which enum overloads give real
        /// answers. Overloads for the other country's enum return empty or false.
        /// </summary>
        private readonly bool isOsterreich;

        /// <summary>
        /// Filled once in the constructor, in calendar order within each branch. AlleFeiertage and
        /// the enumerators hand out this same list object.
        /// </summary>
        private readonly List<Feiertag> feiertage = new List<Feiertag>();

        private readonly int jahr;

        /// <summary>
        /// Defaults to the German holidays.
        /// </summary>
        public Feiertage(int jahr)
            : this(jahr, false)
        {
        }

        public Feiertage(int jahr, bool fuerOesterreich)
        {
            this.jahr = jahr;
            isOsterreich = fuerOesterreich;

            // Every moving holiday is an offset from this date. For 2024 Easter Sunday is March
            // 31, so Karfreitag (-2) is March 29, Christi Himmelfahrt (+39) is May 9,
            // Pfingstmontag (+50) is May 20 and Frohnleichnam (+60) is May 30. The German branch
            // uses the same offsets.
            DateTime ostersonntag = GetOstersonntag(jahr);

            // Holidays given the shared all-states array get LaenderFlags 0 and match every state.
            // Those with their own array are valid only in the listed states.
            if (isOsterreich)
            {
                feiertage.Add(new Feiertag("Neujahr", new DateTime(jahr, 1, 1), FeiertagsArt.Fest,
                                           Feiertag.AlleBundeslaenderOesterreich, true));
                feiertage.Add(new Feiertag("Heilige drei Könige", new DateTime(jahr, 1, 6), FeiertagsArt.Fest,
                                           Feiertag.AlleBundeslaenderOesterreich, true));
                feiertage.Add(new Feiertag("Josef", new DateTime(jahr, 3, 19), FeiertagsArt.Fest,
                                           new[]
                                           {
                                               BundeslandAustriaEnum.Kaernten,
                                               BundeslandAustriaEnum.Steiermark,
                                               BundeslandAustriaEnum.Tirol,
                                               BundeslandAustriaEnum.Vorarlberg
                                           }, false));
                feiertage.Add(new Feiertag("Karfreitag", ostersonntag.Subtract(new TimeSpan(2, 0, 0, 0)),
                                           FeiertagsArt.Beweglich, Feiertag.AlleBundeslaenderOesterreich, true));
                feiertage.Add(new Feiertag("Ostermontag", ostersonntag.Add(new TimeSpan(1, 0, 0, 0)),
                                           FeiertagsArt.Beweglich, Feiertag.AlleBundeslaenderOesterreich, true));

                feiertage.Add(new Feiertag("Staatsfeiertag", new DateTime(jahr, 5, 1), FeiertagsArt.Fest,
                                           Feiertag.AlleBundeslaenderOesterreich, true));

                // Florian is added only from 2004 on, for Oberoesterreich alone.
                if (jahr > 2003)
                    feiertage.Add(new Feiertag("Florian", new DateTime(jahr, 5, 4), FeiertagsArt.Fest,
                                               new[]
                                               {
                                                   BundeslandAustriaEnum.Oberoesterreich
                                               }, false));

                feiertage.Add(new Feiertag("Christi Himmelfahrt", ostersonntag.Add(new TimeSpan(39, 0, 0, 0)),
                                           FeiertagsArt.Beweglich, Feiertag.AlleBundeslaenderOesterreich, true));
                feiertage.Add(new Feiertag("Pfingstmontag", ostersonntag.Add(new TimeSpan(50, 0, 0, 0)),
                                           FeiertagsArt.Beweglich, Feiertag.AlleBundeslaenderOesterreich, true));
                feiertage.Add(new Feiertag("Frohnleichnam", ostersonntag.Add(new TimeSpan(60, 0, 0, 0)),
                                           FeiertagsArt.Beweglich, Feiertag.AlleBundeslaenderOesterreich, true));
                feiertage.Add(new Feiertag("Mariä Himmelfahrt", new DateTime(jahr, 8, 15), FeiertagsArt.Fest,
                                           Feiertag.AlleBundeslaenderOesterreich, true));
                feiertage.Add(new Feiertag("Rupert", new DateTime(jahr, 9, 24), FeiertagsArt.Fest,
                                           new[]
                                           {
                                               BundeslandAustriaEnum.Salzburg
                                           }, false));
                feiertage.Add(new Feiertag("Tag der Volksabstimmung", new DateTime(jahr, 10, 10), FeiertagsArt.Fest,
                                           new[]
                                           {
                                               BundeslandAustriaEnum.Kaernten
                                           }, false));
                feiertage.Add(new Feiertag("Nationalfeiertag", new DateTime(jahr, 10, 26), FeiertagsArt.Fest,
                                           Feiertag.AlleBundeslaenderOesterreich, true));
                feiertage.Add(new Feiertag("Allerheiligen", new DateTime(jahr, 11, 1), FeiertagsArt.Fest,
                                           Feiertag.AlleBundeslaenderOesterreich, true));
                feiertage.Add(new Feiertag("Martin", new DateTime(jahr, 11, 11), FeiertagsArt.Fest,
                                           new[]
                                           {
                                               BundeslandAustriaEnum.Burgenland
                                           }, false));
                // Leopold is added in every year, but up to 2003 its list also includes
                // Oberoesterreich; from 2004 it covers only Niederoesterreich and Wien.
                if (jahr < 2004)
                    feiertage.Add(new Feiertag("Leopold", new DateTime(jahr, 11, 15), FeiertagsArt.Fest,
                                               new[]
                                               {
                                                   BundeslandAustriaEnum.Niederoesterreich,
                                                   BundeslandAustriaEnum.Oberoesterreich,
                                                   BundeslandAustriaEnum.Wien
                                               }, false));
                else
                    feiertage.Add(new Feiertag("Leopold", new DateTime(jahr, 11, 15), FeiertagsArt.Fest,
                                               new[]
                                               {
                                                   BundeslandAustriaEnum.Niederoesterreich,
                                                   BundeslandAustriaEnum.Wien
                                               }, false));
                feiertage.Add(new Feiertag("Mariä Empfägnis", new DateTime(jahr, 12, 8), FeiertagsArt.Fest,
                                           Feiertag.AlleBundeslaenderOesterreich, true));
                feiertage.Add(new Feiertag("HeiligerAbend", new DateTime(jahr, 12, 24), FeiertagsArt.Fest,
                                           Feiertag.AlleBundeslaenderOesterreich, true));
                feiertage.Add(new Feiertag("Christtag", new DateTime(jahr, 12, 25), FeiertagsArt.Fest,
                                           Feiertag.AlleBundeslaenderOesterreich, true));
                feiertage.Add(new Feiertag("Stefanitag", new DateTime(jahr, 12, 26), FeiertagsArt.Fest,
                                           Feiertag.AlleBundeslaenderOesterreich, true));
                feiertage.Add(new Feiertag("Silvester", new DateTime(jahr, 12, 31), FeiertagsArt.Fest,
                                           Feiertag.AlleBundeslaenderOesterreich, true));
            }
            else
            {
                //Neujahr
                feiertage.Add(new Feiertag("Neujahr", new DateTime(jahr, 1, 1), FeiertagsArt.Fest,
                                           Feiertag.AlleBundeslaenderDeutschland, true));
                //Heilige drei Könige
                feiertage.Add(new Feiertag("Heilige drei Könige", new DateTime(jahr, 1, 6), FeiertagsArt.Fest,
                                           new[]
                                           {
                                               BundeslandEnum.Baden_Wuerttemberg,
                                               BundeslandEnum.Bayern,
                                               BundeslandEnum.Sachsen_Anhalt
                                           }, false));
                //Karfreitag
                feiertage.Add(new Feiertag("Karfreitag", ostersonntag.Subtract(new TimeSpan(2, 0, 0, 0)),
                                           FeiertagsArt.Beweglich, Feiertag.AlleBundeslaenderDeutschland, true));
                //Ostermontag
                feiertage.Add(new Feiertag("Ostermontag", ostersonntag.Add(new TimeSpan(1, 0, 0, 0)),
                                           FeiertagsArt.Beweglich, Feiertag.AlleBundeslaenderDeutschland, true));
                //Tag der Arbeit
                feiertage.Add(new Feiertag("Tag der Arbeit", new DateTime(jahr, 5, 1), FeiertagsArt.Fest,
                                           Feiertag.AlleBundeslaenderDeutschland, true));
                //Christi Himmelfahrt
                feiertage.Add(new Feiertag("Christi Himmelfahrt", ostersonntag.Add(new TimeSpan(39, 0, 0, 0)),
                                           FeiertagsArt.Beweglich, Feiertag.AlleBundeslaenderDeutschland, true));
                //Pfingstmontag
                feiertage.Add(new Feiertag("Pfingstmontag", ostersonntag.Add(new TimeSpan(50, 0, 0, 0)),
                                           FeiertagsArt.Beweglich, Feiertag.AlleBundeslaenderDeutschland, true));
                //Fronleichnam
                feiertage.Add(new Feiertag("Frohnleichnam", ostersonntag.Add(new TimeSpan(60, 0, 0, 0)),
                                           FeiertagsArt.Beweglich,
                                           new[]
                                           {
                                               BundeslandEnum.Baden_Wuerttemberg,
                                               BundeslandEnum.Bayern,
                                               BundeslandEnum.Hessen,
                                               BundeslandEnum.Nordrhein_Westfalen,
                                               BundeslandEnum.Rheinland_Pfalz,
                                               BundeslandEnum.Saarland
                                           }, false));
                //Mariä Himmelfahrt
                feiertage.Add(new Feiertag("Mariä Himmelfahrt", new DateTime(jahr, 8, 15), FeiertagsArt.Fest,
                                           new[]
                                           {
                                               BundeslandEnum.Saarland
                                           }, false));
                //Tag der deutschen Einheit 
                feiertage.Add(new Feiertag("Tag der Deutschen Einheit", new DateTime(jahr, 10, 3), FeiertagsArt.Fest,
                                           Feiertag.AlleBundeslaenderDeutschland, true));


                // Reformationstag
                if (jahr == 2017) // Zum Reformationsjubiläum gilt der Reformationstag einmalig in ganz Deutschland
                    feiertage.Add(new Feiertag("Reformationstag", new DateTime(jahr, 10, 31), FeiertagsArt.Fest,
                                               Feiertag.AlleBundeslaenderDeutschland, true));
                else
                    feiertage.Add(new Feiertag("Reformationstag", new DateTime(jahr, 10, 31), FeiertagsArt.Fest,
                                               new[]
                                               {
                                                   BundeslandEnum.Brandenburg,
                                                   BundeslandEnum.Mecklenburg_Vorpommern,
                                                   BundeslandEnum.Sachsen,
                                                   BundeslandEnum.Sachsen_Anhalt,
                                                   BundeslandEnum.Thueringen
                                               }, false));

                //Allerheiligen
                feiertage.Add(new Feiertag("Allerheiligen", new DateTime(jahr, 11, 1), FeiertagsArt.Fest,
                                           new[]
                                           {
                                               BundeslandEnum.Baden_Wuerttemberg,
                                               BundeslandEnum.Bayern,
                                               BundeslandEnum.Nordrhein_Westfalen,
                                               BundeslandEnum.Rheinland_Pfalz,
                                               BundeslandEnum.Saarland
                                           }, false));
                //Buß- und Bettag
                feiertage.Add(new Feiertag("Buß- und Bettag", GetBussBettag(jahr),
                                           FeiertagsArt.Beweglich,
                                           new[]
                                           {
                                               BundeslandEnum.Sachsen
                                           }, false));

                // 1. Weihnachtsfeiertag
                feiertage.Add(new Feiertag("1. Weihnachtstag", new DateTime(jahr, 12, 25), FeiertagsArt.Fest,
                                           Feiertag.AlleBundeslaenderDeutschland, true));
                // 2. Weihnachtsfeiertag
                feiertage.Add(new Feiertag("2. Weihnachtstag", new DateTime(jahr, 12, 26), FeiertagsArt.Fest,
                                           Feiertag.AlleBundeslaenderDeutschland, true));
            }
        }

        /// <summary>
        /// Subtracting the DayOfWeek number (Sunday is 0) from December 24 reaches the Sunday on or
        /// before it, and 32 more days lead back to a Wednesday. The result therefore always falls
        /// on a Wednesday between November 16 and 22. For 2024, December 24 is a Tuesday (2), so 34
        /// days back gives Wednesday, November 20.
        /// </summary>
        public static DateTime GetBussBettag(int jahr)
        {
            DateTime d = new DateTime(jahr, 12, 24);
            d = d.Subtract(new TimeSpan(32 + (int)d.DayOfWeek, 0, 0, 0));
            return d;
        }

        /// <summary>
        /// Computes the Gregorian Easter date with integer arithmetic only, writing every remainder
        /// as x - m * (x / m). For 2024 the steps give c = 20, n = 10, k = 0 and i = 214, reduced
        /// to 4. Then j = 2521, reduced to 1, l = 3, month = 3 and day = 31, which is March 31.
        /// </summary>
        public static DateTime GetOstersonntag(int jahr)
        {
            int c = jahr / 100;
            // n is the year's position in the 19-year cycle, 0 to 18.
            int n = jahr - 19 * (jahr / 19);
            int k = (c - 17) / 25;
            // i, reduced mod 30 on the next line, counts days from March 21 to the Easter full
            // moon, corrected for the century through c and k.
            int i = c - c / 4 - (c - k) / 3 + 19 * n + 15;
            i = i - 30 * (i / 30);
            // Changes i only when it is 28 or 29. A value of 29 becomes 28, and 28 becomes 27 when
            // n is above 10; otherwise i keeps its value.
            i = i - (i / 28) * (1 - (i / 28) * (29 / (i + 1)) * ((21 - n) / 11));
            int j = jahr + jahr / 4 + i + 2 - c + c / 4;
            // j mod 7 is the weekday offset of the full moon, so l = i - j is the number of days
            // from March 21 to the Sunday on or before it.
            j = j - 7 * (j / 7);
            int l = i - j;
            // If l + 40 reaches 44 (l at least 4), the month is April and the day is reduced by
            // 31. Otherwise the day is l + 28 in March.
            int month = 3 + (l + 40) / 44;
            int day = l + 28 - 31 * (month / 4);

            return new DateTime(jahr, month, day);
        }

        /// <summary>
        /// Compares year, month and day only, so any time of day in datum is ignored. The name is
        /// that of the first holiday in list order whose German state array contains land.
        /// All-states holidays match here through the full array, not through LaenderFlags. An
        /// Austrian instance or a date without a match gives an empty string.
        /// </summary>
        public string GetFeiertag(DateTime datum, BundeslandEnum land)
        {
            if (isOsterreich)
                return string.Empty;

            foreach (Feiertag feiertag in feiertage)
            {
                if ((feiertag.Datum.Year == datum.Year)
                    && (feiertag.Datum.Month == datum.Month)
                    && (feiertag.Datum.Day == datum.Day))
                {
                    foreach (BundeslandEnum bundesland in feiertag.Laender)
                    {
                        if (land == bundesland)
                            return feiertag.Bezeichnung;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Mirror of the German overload: it scans LaenderAustria and returns an empty string on a
        /// German instance or when nothing matches.
        /// </summary>
        public string GetFeiertag(DateTime datum, BundeslandAustriaEnum land)
        {
            if (!isOsterreich)
                return string.Empty;

            foreach (Feiertag feiertag in feiertage)
            {
                if ((feiertag.Datum.Year == datum.Year)
                    && (feiertag.Datum.Month == datum.Month)
                    && (feiertag.Datum.Day == datum.Day))
                {
                    foreach (BundeslandAustriaEnum bundesland in feiertag.LaenderAustria)
                    {
                        if (land == bundesland)
                            return feiertag.Bezeichnung;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Discards the matched holiday and keeps only the yes/no answer.
        /// </summary>
        public bool IsFeiertag(DateTime date, BundeslandAustriaEnum land)
        {
            Feiertag feiertag;
            return IsFeiertag(date, land, out feiertag);
        }

        public bool IsFeiertag(DateTime date, BundeslandEnum land)
        {
            Feiertag feiertag;
            return IsFeiertag(date, land, out feiertag);
        }

        /// <summary>
        /// On a German instance the Austrian enum never matches, and the out value is null.
        /// </summary>
        public bool IsFeiertag(DateTime date, BundeslandAustriaEnum land, out Feiertag feiertag)
        {
            if (isOsterreich)
                return IsFeiertag(date, (int)land, out feiertag);

            feiertag = null;
            return false;
        }

        /// <summary>
        /// On an Austrian instance the German enum never matches, and the out value is null.
        /// </summary>
        public bool IsFeiertag(DateTime date, BundeslandEnum land, out Feiertag feiertag)
        {
            if (!isOsterreich)
                return IsFeiertag(date, (int)land, out feiertag);

            feiertag = null;
            return false;
        }

        /// <summary>
        /// Shared by both public overloads after the enum is cast to int. Only the date part of
        /// each side is compared, and the first matching holiday in list order is returned.
        /// </summary>
        private bool IsFeiertag(DateTime date, int land, out Feiertag feiertag)
        {
            var tag = date.Date;

            foreach (Feiertag item in feiertage)
            {
                if (item.Datum.Date == tag)
                {
                    // A mask of 0 marks a holiday built with an all-states array, so it applies
                    // whatever land is.
                    if (item.LaenderFlags == 0)
                    {
                        feiertag = item;
                        return true;
                    }

                    // Same bit formula as Feiertag.GetLaenderFlags: land 2 gives 2 << 1 = 4. For
                    // land 0 the shift count wraps to 31 and flag becomes 0, so only holidays with
                    // mask 0 can match.
                    int flag = 2 << (land - 1);

                    if ((item.LaenderFlags & flag) != 0)
                    {
                        feiertag = item;
                        return true;
                    }
                }
            }
            feiertag = null;
            return false;
        }

        /// <summary>
        /// Returns the internal list itself, not a copy.
        /// </summary>
        public List<Feiertag> AlleFeiertage { get { return feiertage; } }

        public bool FuerOsterreich { get { return isOsterreich; } }

        public int Jahr { get { return jahr; } }


        #region IEnumerable<Feiertag> Members

        /// <summary>
        /// Yields the holidays in the order the constructor added them.
        /// </summary>
        public IEnumerator<Feiertag> GetEnumerator()
        {
            return feiertage.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return feiertage.GetEnumerator();
        }

        #endregion
    }
}

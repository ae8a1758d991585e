/*
 * Describes one month-long slice of an AfaZeitraum by an inclusive start and end date, and reports
 * whether the slice holds the period's Beginn or Ende. It also counts the days it covers and
 * compares them with the full calendar month of its start. Day counts treat the end date as
 * inclusive by adding one day before subtracting.
 */
using System;


namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaMonat
    {
        DateTime start;
        DateTime ende;
        AfaZeitraum zr;
        public AfaMonat(DateTime start, DateTime ende, AfaZeitraum zr)
        {
            this.start = start;
            this.ende = ende;
            this.zr = zr;
        }

        public AfaZeitraum MonatsZeitraum
        {
            get { return this.zr; }
        }
        public DateTime Start
        {
            get { return this.start; }
        }
        public DateTime Ende
        {
            get { return this.ende; }
        }

        public string EndeFormatiert
        {
            // The "y" format gives the year-month pattern of the current culture.
            get { return this.ende.ToString("y"); }
        }

        public int Monat
        {
            get { return this.start.Month; }
        }
        public int Year
        {
            get { return this.start.Year; }
        }

        public bool IsBeginnMonat
        {
            get
            {
                // The period's Beginn must lie within this slice's inclusive range.
                if (this.start <= this.zr.Beginn && this.ende >= this.zr.Beginn)
                    return true;
                return false;
            }
        }
        public bool IsEndeMonat
        {
            get
            {
                if (this.start <= this.zr.Ende && this.ende >= this.zr.Ende)
                    return true;
                return false;
            }
        }

        public decimal ActualDaysInAfaMonat
        {
            get
            {
                // Adding a day makes the end inclusive, so 1 March to 31 March gives 31. A time of
                // day on either date yields fractional days.
                TimeSpan dif = this.ende.AddDays(1).Subtract(this.start);
                return (decimal)dif.TotalDays;
            }
        }
        public decimal GetAbzuschreibendeTage(DateTime start)
        {
            // Counts like ActualDaysInAfaMonat but from the given start, so 15 March to 31 March
            // gives 17.
            TimeSpan dif = this.ende.AddDays(1).Subtract(start);
            return (decimal)dif.TotalDays;
        }
        public int ShouldDaysAfaMonat
        {
            get { return DateTime.DaysInMonth(this.start.Year, this.start.Month); } 
        }


        public bool ContainsDate(DateTime dt)
        {
            return this.start <= dt && this.ende >= dt;
        }

        public bool IsRumpfmonat
        {
            get
            {
                // A slice covering 17 of March's 31 days counts as partial.
                return this.ActualDaysInAfaMonat != this.ShouldDaysAfaMonat;
            }
        }

        public static bool IsSameMonat(AfaMonat m1, AfaMonat m2)
        {
            return m1.Start == m2.Start && m1.Ende == m2.Ende;
        }

    }
}

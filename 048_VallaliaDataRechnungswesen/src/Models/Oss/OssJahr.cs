/*
 * Models one calendar year for OSS reporting. The constructor fixes 1 January and 31 December of
 * that year, then builds twelve months and five quarters: the calendar quarters 1 to 4, followed
 * by a whole-year entry numbered 0. SetEnthalteneWirtschaftsjahre collects each Wirtschaftsjahr
 * once per Id and, after each new one, re-filters the whole collection for every quarter.
 * FindQuartal maps a date to the first quarter that contains it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;

namespace Vallalia.Data.Rechnungswesen.Models.Oss
{
    [Serializable]
    public class OssJahr
    {
        #region Ctor

        public OssJahr(int jahr)
        {
            // Only zero is rejected here; a year outside DateTime's range, such as -5, makes the
            // DateTime constructor throw ArgumentOutOfRangeException instead.
            if (jahr == 0) throw new ArgumentNullException(nameof(jahr));
            Jahr = jahr;
            _beginn = new DateTime (jahr, 1, 1);
            _ende = new DateTime (jahr, 12, 31);
            _enthalteneWirtschaftsjahre = new List<Wirtschaftsjahr>();
            SetMonateQuartaleImWj();
        }

        #endregion

        #region Props

        public List<OssMonat> MonateImJahr { get; } = new List<OssMonat>();

        public List<OssQuartal> QuartaleImJahr { get; } = new List<OssQuartal>();

        public int Jahr { get; set; }
        public DateTime Beginn => _beginn;
        public DateTime Ende => _ende;
        public string Display => $"{Beginn:dd.MM.} - {Ende.ToShortDateString ()}";

        public string DisplayShort => $"Wirtschaftsjahr {Jahr}";

        public List<Wirtschaftsjahr> EnthalteneWirtschaftsjahre => _enthalteneWirtschaftsjahre;

        public void SetEnthalteneWirtschaftsjahre (IEnumerable<Wirtschaftsjahr> wirtschaftsjahre)
        {
            foreach(var wj in wirtschaftsjahre)
            {
                // A duplicate Id is skipped, so the quarters are not recomputed for it.
                if(!_enthalteneWirtschaftsjahre.Exists(x => x.Id == wj.Id))
                {
                    _enthalteneWirtschaftsjahre.Add(wj);
                    // Every quarter, including entry 0, gets a freshly filtered list. For example,
                    // a Wirtschaftsjahr from 1 Jul 2023 to 30 Jun 2024 in OssJahr 2024 goes to
                    // quarters 1, 2 and 0, but not to 3 or 4.
                    foreach (var quartal in QuartaleImJahr)
                    {
                        // A Wirtschaftsjahr is given to a quarter when it covers the quarter's
                        // first or last day, or lies wholly inside the quarter.
                        quartal.SetEnthalteneWirtschaftsjahre(EnthalteneWirtschaftsjahre.FindAll(x => (x.Beginndatum <= quartal.Beginn && x.Endedatum >= quartal.Beginn)
                                                                                                    ||(x.Beginndatum <= quartal.Ende && x.Endedatum >= quartal.Ende)
                                                                                                    ||(x.Beginndatum >= quartal.Beginn && x.Endedatum <= quartal.Ende)));
                    }
                }
            }
        }

        #endregion

        #region Methods

        public OssQuartal FindQuartal(DateTime datum)
        {
            // Entry 0 is added last, so a date inside the year returns its calendar quarter, and a
            // date outside the year returns null.
            return QuartaleImJahr.FirstOrDefault(x => x.Beginn <= datum && x.Ende >= datum);
        }

        #endregion
        #region Privates

        void SetMonateQuartaleImWj ()
        {
            for (DateTime dt1 = Ende, dt2 = Beginn; dt2 <= dt1; dt2 = dt2.AddDays(1d))
            {
                DateTime ende = new DateTime (dt2.Year, dt2.Month, DateTime.DaysInMonth (dt2.Year, dt2.Month));
                if(ende >= dt1)
                {
                    ende = dt1;
                    OssMonat m = new OssMonat (dt2, ende, this);
                    MonateImJahr.Add (m);
                    break;
                }
                else
                {
                    // Monat im WJ
                    OssMonat m = new OssMonat (dt2, ende, this);
                    // dt2 is then set to m.Ende. If that is the month's last day, the loop's
                    // AddDays(1) lands on the next first day, e.g. 31 Jan becomes 1 Feb.
                    MonateImJahr.Add (m);

                    // nächster Monat
                    dt2 = m.Ende;
                }
            }

            //gilt nur für betriebliche WJ, welche ohne WS zwischen 1. Jan und 31.Dez liegen!
            for (int i = 1; i <= 4; i++)
            {
                // Quarter i starts in month 3i-2, e.g. i=2 gives 1 April, and ends one day before
                // the next quarter, 30 June.
                DateTime beginn = new DateTime (Beginn.Year, (i * 3) - 2, 1);
                DateTime ende = beginn.AddMonths (3).AddDays (-1d);

                QuartaleImJahr.Add (new OssQuartal (beginn, ende, i, this));
            }

            //Rest hinzufügen
            QuartaleImJahr.Add (new OssQuartal (Beginn, Ende, 0, this));
        }

        #endregion

        #region Fields

        readonly List<Wirtschaftsjahr> _enthalteneWirtschaftsjahre;
        readonly DateTime _beginn, _ende;

        #endregion
    }
}

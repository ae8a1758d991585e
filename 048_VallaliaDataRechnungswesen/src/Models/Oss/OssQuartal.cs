/*
 * Describes one quarter of an OssJahr by start, end and number, and collects attached
 * Wirtschaftsjahr records without duplicate Ids. Quartal 0 makes both display texts fall back to
 * the year's Display, and instances order by quarter number alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using DrariRia;

namespace Vallalia.Data.Rechnungswesen.Models.Oss
{
    [Serializable]
    [DebuggerDisplay("{Quartal} {Beginn.ToShortDateString()} {Ende.ToShortDateString()}")]
    public class OssQuartal : IComparable
    {
        private readonly List<Wirtschaftsjahr> _enthalteneWirtschaftsjahre;

        public OssQuartal(DateTime start, DateTime ende, int quartal, OssJahr jahr)
        {
            Jahr = jahr;
            Beginn = start;
            Ende = ende;
            Quartal = quartal;
            _enthalteneWirtschaftsjahre = new List<Wirtschaftsjahr>();
        }

        public OssJahr Jahr { get; }
        public DateTime Beginn { get; }
        public DateTime Ende { get; }
        public int Quartal { get; }
        public string Display
        {
            // With Quartal 2 this gives "2. Quartal (dd.MM. - dd.MM.)" filled from Beginn and
            // Ende; DisplayMitJahr adds the year to the end date only.
            get { return Quartal != 0 ? $"{Quartal}. Quartal ({Beginn:dd.MM.} - {Ende:dd.MM.})" : Jahr.Display; }
        }
        public string DisplayMitJahr
        {
            get { return Quartal != 0 ? $"{Quartal}. Quartal ({Beginn:dd.MM.} - {Ende:dd.MM.yyyy})" : Jahr.Display; }
        }
        public List<Wirtschaftsjahr> EnthalteneWirtschaftsjahre
        {
            // Returns the live list, so callers adding to it directly bypass the Id check in
            // SetEnthalteneWirtschaftsjahre.
            get { return _enthalteneWirtschaftsjahre; }
        }

        public IEnumerable<long> EnthalteneWirtschaftsjahrIds
        {
            get
            {
                foreach (var wirtschaftsjahr in EnthalteneWirtschaftsjahre)
                {
                    yield return wirtschaftsjahr.Id;
                }
            }
        }

        public int CompareTo(object obj)
        {
            // obj must be a non-null OssQuartal; Jahr and dates are ignored, so quarter 3 of two
            // different years compares equal and quarter 0 sorts first.
            return Quartal.CompareTo(((OssQuartal) obj).Quartal);
        }
        public void SetEnthalteneWirtschaftsjahre(IEnumerable<Wirtschaftsjahr> wirtschaftsjahre)
        {
            // Appends only items whose Id is not yet present and keeps existing entries;
            // duplicates within one input are dropped too, since each add is seen by later checks.
            foreach (var wj in wirtschaftsjahre)
            {
                if (!_enthalteneWirtschaftsjahre.Exists(x => x.Id == wj.Id))
                    _enthalteneWirtschaftsjahre.Add(wj);
            }
        }
    }
}

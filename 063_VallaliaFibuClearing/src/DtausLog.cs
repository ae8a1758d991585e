/*
 * Holds one log record made of the inherited booking fields plus institute, account, name and
 * fourteen Vz text fields, and gives two different orderings over such records. Compare, the
 * IComparer, sorts ascending by Belegdatum and then Datum, and puts null before any record.
 * CompareTo, the IComparable, sorts descending by UebernahmeDatum, then Belegdatum, then Datum, so
 * the newest entries come first. The order a sort uses depends on whether the caller passes an
 * instance as comparer or relies on the default comparison. Neither ordering looks at amounts,
 * names or account numbers, so records that differ only in those compare as equal.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Fibu.Clearing
{
    /// <summary>
    /// Inherits every booking and date field from DtausLogHilfe, and both comparisons read
    /// Belegdatum, Datum and UebernahmeDatum from there.
    /// </summary>
    internal class DtausLog : DtausLogHilfe, IComparable<DtausLog>, IComparer<DtausLog>
    {
        private string institutBez;
        private long institutBlz = 0;
        private long kontoNr = 0;
        private string name;
        private long nummerIntern = 0;
        private int textschlüssel = 0;
        private string vz1;
        private string vz2;
        private string vz3;
        private string vz4;
        private string vz5;
        private string vz6;
        private string vz7;
        private string vz8;
        private string vz9;
        private string vz10;
        private string vz11;
        private string vz12;
        private string vz13;
        private string vz14;

        public string InstitutBez { get => institutBez; set => institutBez = value; }
        public long InstitutBlz { get => institutBlz; set => institutBlz = value; }
        public long KontoNr { get => kontoNr; set => kontoNr = value; }
        public string Name { get => name; set => name = value; }
        public long NummerIntern { get => nummerIntern; set => nummerIntern = value; }
        public int Textschlüssel { get => textschlüssel; set => textschlüssel = value; }

        public string Vz1 { get => vz1; set => vz1 = value; }
        public string Vz2 { get => vz2; set => vz2 = value; }
        public string Vz3 { get => vz3; set => vz3 = value; }
        public string Vz4 { get => vz4; set => vz4 = value; }
        public string Vz5 { get => vz5; set => vz5 = value; }
        public string Vz6 { get => vz6; set => vz6 = value; }
        public string Vz7 { get => vz7; set => vz7 = value; }
        public string Vz8 { get => vz8; set => vz8 = value; }
        public string Vz9 { get => vz9; set => vz9 = value; }
        public string Vz10 { get => vz10; set => vz10 = value; }
        public string Vz11 { get => vz11; set => vz11 = value; }
        public string Vz12 { get => vz12; set => vz12 = value; }
        public string Vz13 { get => vz13; set => vz13 = value; }
        public string Vz14 { get => vz14; set => vz14 = value; }

        /// <summary>
        /// Ascending order: a record with the earlier Belegdatum returns -1 whatever its Datum is,
        /// Datum decides only when Belegdatum ties, and 0 means both dates match exactly, including
        /// time of day.
        /// </summary>
        public int Compare(DtausLog x, DtausLog y)
        {
            // Null counts as smallest, so nulls sort to the front and two nulls compare as equal.
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                else
                {
                    if (x.Belegdatum < y.Belegdatum)
                    {
                        return -1;
                    }
                    else if (x.Belegdatum > y.Belegdatum)
                    {
                        return 1;
                    }
                    else
                    {
                        if (x.Datum < y.Datum)
                        {
                            return -1;
                        }
                        else if (x.Datum > y.Datum)
                        {
                            return 1;
                        }
                        return 0;
                    }
                }
            }
        }

        /// <summary>
        /// Descending order, the reverse of Compare: the record with the later UebernahmeDatum
        /// returns -1 and so sorts first, and ties fall through to Belegdatum and then Datum, each
        /// also newest first.
        /// </summary>
        public int CompareTo(DtausLog other)
        {
            // Any record counts as greater than null, so null still sorts to the front even though
            // the dates sort newest first.
            if (other == null)
                return 1;
            else
            {
                if (UebernahmeDatum < other.UebernahmeDatum)
                {
                    return 1;
                }
                else if (UebernahmeDatum > other.UebernahmeDatum)
                {
                    return -1;
                }
                else
                {
                    if (Belegdatum < other.Belegdatum)
                    {
                        return 1;
                    }
                    else if (Belegdatum > other.Belegdatum)
                    {
                        return -1;
                    }
                    else
                    {
                        if (Datum < other.Datum)
                        {
                            return 1;
                        }
                        else if (Datum > other.Datum)
                        {
                            return -1;
                        }
                        return 0;
                    }
                }
            }
        }
    }
}

/*
 * Models accounting periods for depreciation and keeps them in a collection that is ordered by
 * begin date. An AfaZeitraum is built from a calendar year, a Stamm.Zeitraum, a number with two
 * dates, or a Wirtschaftsjahr. Three of the four constructors split the span into AfaMonat
 * segments, and day counts such as GetTageAbzuschreiben read from those segments.
 * AfaZeitraumCollection holds the periods in a list created on first use, drops duplicates on Add,
 * and sorts by begin date when it is enumerated after an append. Its date lookups usually prefer
 * periods backed by a Wirtschaftsjahr and then fall back to any period covering the date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using DrariRia;
using System.Diagnostics;

namespace Vallalia.Anlag.Lib
{
    #region AfaZeitraum
    [Serializable()]
    [DebuggerDisplay("VB-Zeitraum {IsVbZeitaum} Anzeige {ZeitraumAnzeige}")]
    public class AfaZeitraum: INotifyPropertyChanged
    {
        #region private fields

        private DateTime beginn;

        private DateTime ende;

        private uint nummer;

        private readonly bool isVbZeitraum;   // ist es kein WJ -- gesplittete Wj in afa = vbzeitraum

        private readonly bool isPlanungsZeitraum;

        private readonly bool isVeranlagungsjahr;

        private readonly bool isbilmog;

        private readonly bool sperrKzFibu;

        private readonly bool sperrKzAfa;

        private readonly bool sperrKzBilanz;

        private readonly int veranlagungsjahr;

        private bool veranlagungsjahrGesperrt;

        private bool isAktivFibu;

        private bool isAktivAfa;

        private bool isAktivBilanz;

        private bool changed = false;

        /// <summary>
        /// Set only by the Wirtschaftsjahr constructor and by RefreshBasisWirtschaftsjahr. The
        /// collection uses a non-null value to tell Wirtschaftsjahr-based periods apart, and uses
        /// its Id as their identity.
        /// </summary>
        private Wirtschaftsjahr basisWirtschaftsjahr;

        private bool existsBilanzBuchungBase;

        /// <summary>
        /// Filled once by SetMonateImWj from the dates held at construction; later changes through
        /// Beginn or Ende do not rebuild it.
        /// </summary>
        private readonly AfaMonatCollection monateImWj;

        private bool isFibuMaskeAktiv;
#endregion private fields

        #region Constructor


        /// <summary>
        /// Builds a calendar-year Veranlagungsjahr running from 1 January to 31 December. Unlike
        /// the other constructors it does not call SetMonateImWj, so AfaMonate stays empty and
        /// Nummer stays 0.
        /// </summary>
        public AfaZeitraum(int jahr, bool gesperrt)
        {
            beginn = new System.DateTime(jahr, 1, 1);
            ende = new System.DateTime(jahr, 12, 31);
            isVbZeitraum = false;
            isVeranlagungsjahr = true;
            isPlanungsZeitraum = false;
            veranlagungsjahr = jahr;
            veranlagungsjahrGesperrt = gesperrt;
            monateImWj = new AfaMonatCollection();
        }

        /// <summary>
        /// Converturkonstruktor
        /// </summary>
        /// <param name="zr"></param>
        public AfaZeitraum(Vallalia.Stamm.Zeitraum zr)
        {
            // Copies the dates, number, BilMoG flag and lock flags from the master period and
            // marks the result as a VB period, so Find(uint) and GetVbZeitraumByDate can return
            // it. It is neither a Veranlagungsjahr nor a Planungszeitraum.
            beginn = zr.Beginn;
            ende = zr.Ende;
            nummer = zr.Nummer;
            isbilmog = zr.BilMoG;
            isPlanungsZeitraum = false;            
            sperrKzFibu = zr.SperrKzFibu;
            sperrKzAfa = zr.SperrKzAfA;
            sperrKzBilanz = zr.SperrKzBilanz;
            isVbZeitraum = true;
            letzterKontendruck = zr.LetzterKontendruck;
            monateImWj = new AfaMonatCollection();
            SetMonateImWj();        
        }

       

        /// <summary>
        /// Number 0 makes a Veranlagungsjahr and any other number makes a VB period; both count as
        /// Planungszeitraum. GetLetztesWirtschaftsjahr calls this with 0 and DateTime.MinValue
        /// dates to build its starting placeholder.
        /// </summary>
        public AfaZeitraum(
            uint nr,
            DateTime beginn,
            DateTime ende)
        {
            this.beginn = beginn;
            this.ende = ende;
            this.nummer = nr;
            isPlanungsZeitraum = true;
            isVbZeitraum = nr == 0 ? false : true;
            isVeranlagungsjahr = nr == 0? true : false;
            monateImWj = new AfaMonatCollection();
            SetMonateImWj();
        }

        /// <summary>
        /// Nummer stays 0, and the result is neither a VB period nor a Veranlagungsjahr, so only
        /// the Wirtschaftsjahr-based lookups of the collection find it.
        /// </summary>
        public AfaZeitraum(Wirtschaftsjahr wj, bool existsBilanzBuchungen, bool isBilmog, bool sperrKzVbFibu, bool sperrKzVbJahresabschluss, bool isFibuMaskeAktiv)
        {
            beginn = wj.Beginndatum;
            ende = wj.Endedatum;
            basisWirtschaftsjahr = wj;
            isbilmog = isBilmog;
            sperrKzFibu = sperrKzVbFibu;
            // A lock passed in for the VB period wins; otherwise the Fibu lock follows StatusFiBu,
            // so either source is enough to lock the period.
            if (!sperrKzFibu)
            {
                sperrKzFibu = wj.StatusFiBu == WirtschaftsjahrStatus.Gesperrt ? true : false;
            }
            sperrKzBilanz = sperrKzVbJahresabschluss;
            // The balance lock follows the same rule, read from the general Status of the
            // Wirtschaftsjahr.
            if (!sperrKzBilanz)
            {
                sperrKzBilanz = wj.Status == WirtschaftsjahrStatus.Gesperrt ? true : false;
            }
            existsBilanzBuchungBase = existsBilanzBuchungen;
            this.isFibuMaskeAktiv = isFibuMaskeAktiv;
            monateImWj = new AfaMonatCollection();
            SetMonateImWj();        
        }
        #endregion Constructor

        #region public methods

        public AfaMonatCollection AfaMonate
        {
            get { return monateImWj; }
        }

        /// <summary>
        /// Inclusive at both ends, but it compares full DateTime values, so a time of day on the
        /// end date falls outside when Ende is midnight. A null period gives false.
        /// </summary>
        public static bool IsDatuminZeitraum(AfaZeitraum zeitraum, DateTime dt)
        {
            if (zeitraum == null)
            {
                return false;
            }
            if (dt >= zeitraum.Beginn && dt <= zeitraum.Ende)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resolves the period of datum1 through GetZeitraumByDate, which prefers
        /// Wirtschaftsjahr-based periods, and then checks datum2 against that one period. With
        /// overlapping periods, swapping the two dates can change the result.
        /// </summary>
        public static bool IsSameZeitraum(AfaZeitraumCollection zeitraeume, DateTime datum1, DateTime datum2)
        {
            AfaZeitraum zeitraum = zeitraeume.GetZeitraumByDate(datum1);
            if (zeitraum != null && zeitraum.beginn <= datum2 && datum2 <= zeitraum.Ende)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Equal means the same begin and end instant; number, flags and Wirtschaftsjahr are
        /// ignored. A null on either side gives false.
        /// </summary>
        public static bool CompareZeitraeume(AfaZeitraum zr1, AfaZeitraum zr2)
        {
            if (zr1 == null)
            {
                return false;
            }
            if (zr2 == null)
            {
                return false;
            }
            if (zr1.beginn == zr2.beginn)
            {
                if (zr1.ende == zr2.ende)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when zr itself, or any period in the collection ending on or after zr's begin, has
        /// the Fibu lock. Example: zr starting 2021-01-01 is blocked by a locked period ending
        /// 2022-12-31 but not by one ending 2020-12-31.
        /// </summary>
        public static bool IstEinZeitraumGesperrtFibuAbZeitraum(AfaZeitraum zr, AfaZeitraumCollection zeitraeume)
        {
            if (zr.SperrKzFibu)
            {
                return true;
            }
            foreach(AfaZeitraum z in zeitraeume)
            {
                if (z.Ende >= zr.Beginn)
                {
                    if (z.SperrKzFibu)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same check as the Fibu variant, using the balance lock flag instead.
        /// </summary>
        public static bool IstEinZeitraumGesperrtBilanzAbZeitraum(AfaZeitraum zr, AfaZeitraumCollection zeitraeume)
        {
            if (zr.SperrKzBilanz)
            {
                return true;
            }
            foreach (AfaZeitraum z in zeitraeume)
            {
                if (z.Ende >= zr.Beginn)
                {
                    if (z.SperrKzBilanz)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion public methods

        #region  public properties
        public Wirtschaftsjahr BasisWirtschaftsjahr
        {
            get { return basisWirtschaftsjahr; }
        }

        public bool FibuMaskeAktiv
        {
            get { return isFibuMaskeAktiv; }
        }

        /// <summary>
        /// Changing Beginn or Ende does not rebuild AfaMonate, so the month segments keep the span
        /// from construction.
        /// </summary>
        public DateTime Beginn
         {
            get { return beginn; }
             set { beginn = value; }
        }

        public DateTime Ende
         {
            get { return ende; }
             set { ende = value; }
        }

        public uint Nummer
        {
            get { return nummer; }
            set { nummer = value; }
        }

        public bool IsVbZeitaum
        {
            get { return isVbZeitraum; }
        }

        public bool IsVeranlagungsjahr
        {
            get { return isVeranlagungsjahr; }
        }

        public bool IsPlanungsZeitraum
        {
            get { return isPlanungsZeitraum; }
        }

        public bool IsBilmog
        {
            get { return isbilmog; }
        }

        public bool SperrKzFibu
        {
            get { return sperrKzFibu; }
        }

        public bool SperrKzAfA
        {
            get { return sperrKzAfa; }
        }

        public bool SperrKzBilanz
        {
             get { return sperrKzBilanz; }
        }

   
        public int Veranlagungsjahr
         {
            get { return veranlagungsjahr; }
        }

        public bool VeranlagungsJahrGesperrt
        {
            get { return veranlagungsjahrGesperrt; }
            internal set { veranlagungsjahrGesperrt = value; }
        }

        public String ZeitraumAnzeige
        {
            get
            {
                // The format follows the current culture's short date pattern.
                return String.Concat(this.Beginn.ToShortDateString(), " - ", this.Ende.ToShortDateString());
            }
        }

        public String ZeitraumAnzeigeShortYear
        {
            get
            {
                // Uses a fixed pattern regardless of culture, e.g. 01.07.20 - 30.06.21 for a
                // period from 1 July 2020 to 30 June 2021.
                return String.Concat(this.Beginn.ToString("dd.MM.yy"), " - ", this.Ende.ToString("dd.MM.yy"));
            }
        }

        /// <summary>
        /// True when the inclusive day count differs from the 365 or 366 days expected. Example:
        /// 2021-01-01 to 2021-06-30 has 181 days against 365, so true; 2020-01-01 to 2020-12-31 has
        /// 366 against 366, so false.
        /// </summary>
        public bool IsRumpfWirtschaftsgjahr
        {
            get
            {
                return ShouldDaysAfaWirtschaftjahr != (int)ActualDaysInAfaWirschaftsjahr ? true : false;
            }
        }
        #endregion 

        #region INotifyPropertyChanged Member

        public bool IsAktivFibu
        {
            get { return isAktivFibu; }
            set
            {
                // Each IsAktiv setter raises PropertyChanged only when the value actually changes,
                // so assigning the same value again stays silent.
                if (isAktivFibu != value)
                {
                    isAktivFibu = value;
                    OnPropertyChanged("IsAktivFibu");
                }
            }
        }

        public bool IsAktivAfa
        {
            get { return isAktivAfa; }
            set 
            {
                if (isAktivAfa != value)
                {
                    isAktivAfa = value;
                    OnPropertyChanged("IsAktivAfa");
                }
            }
        }

        public bool IsAktivBilanz
        {
            get { return isAktivBilanz; }
            set 
            {
                if (isAktivBilanz != value)
                {
                    isAktivBilanz = value;
                    OnPropertyChanged("IsAktivBilanz");
                }
            }
        }

        public bool ExistsBilanzBuchungBase
        {
            get { return existsBilanzBuchungBase; }
            set { existsBilanzBuchungBase = value; }
        }
        
        /// <summary>
        /// Counts the calendar months the span touches, inclusive, because AfaTaggenau returns
        /// false and one is added. Example: 2020-07-01 to 2021-06-30 gives 12 * 1 + (6 - 7) = 11,
        /// plus 1 = 12; 2021-03-15 to 2021-04-10 gives 2.
        /// </summary>
        public int MonateImWirtschaftsjahr
        {
            get
            {
                int monate = ((12 * 
                      (ende.Year - beginn.Year)) + 
                      (ende.Month - 
                       beginn.Month)) ;
                if (AfaTaggenau)
                {
                    return monate;
                }
                monate = monate + 1;
                return monate;
            }
        }

        public bool AfaTaggenau
        {
            get 
            {
                return false;
            }
        }

        bool rumpfWjTaggenau = false;

        public bool RumpfWjTaggenau
        {
            get { return rumpfWjTaggenau; }
            internal set { rumpfWjTaggenau = value; }
        }

        public bool Changed
        {
            get { return changed; }
        }

        public double ActualDaysInAfaWirschaftsjahr
        {
            get
            {
                // Adding one day to Ende before subtracting makes the count inclusive, so
                // 2021-01-01 to 2021-12-31 yields 365 rather than 364.
                TimeSpan wjDays = (this.ende.AddDays(1)).Subtract(this.beginn);
                return wjDays.TotalDays;
            }
        }

        /// <summary>
        /// Expects 366 days when the period starts in a leap year on or before 28 February, or ends
        /// in a leap year after 28 February; otherwise 365. Example: 2019-07-01 to 2020-06-30 gives
        /// 366, while 2020-07-01 to 2021-06-30 gives 365.
        /// </summary>
        public int ShouldDaysAfaWirtschaftjahr
        {
            get
            {
                if (((DateTime.IsLeapYear(beginn.Year)) && beginn <= new DateTime(beginn.Year, 2, 28)) ||
                    ((DateTime.IsLeapYear(ende.Year)) && ende > new DateTime(ende.Year, 2, 28)))
                {
                    return 366;
                }
                else
                {
                    return 365;
                }
            }
        }

        bool forFirmenuebergabe;
        public bool ForFirmenuebergabe
        {
            get { return forFirmenuebergabe; }
            set { forFirmenuebergabe = value; }
        }

        DateTime letzterKontendruck;
        public DateTime LetzterKontendruck
        {
            get { return letzterKontendruck; }
            set { letzterKontendruck = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

         /// <summary>
         /// Nothing is raised when no handler is attached.
         /// </summary>
         private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                if (propertyName == "IsAktivBilanz" ||
                    propertyName == "IsAktivFibu" || 
                    propertyName == "IsAktivAfa")
                {
                    changed = false;
                }
            }
        }
        #endregion 

        #region private methods

        /// <summary>
        /// Walks from Beginn to Ende month by month: each segment runs from the current start to
        /// that month's last day, and the last one is cut at Ende. Example: 2020-07-15 to
        /// 2020-09-10 gives 15–31 July, all of August and 1–10 September. A Beginn after Ende
        /// yields no segments.
        /// </summary>
        private void SetMonateImWj()
        {
            DateTime wjEnde = Ende;
            DateTime wjbeginn = Beginn;
            AfaMonat lastMonat = null;
            DateTime monatsende = DateTime.MinValue;
            while (wjbeginn <= wjEnde)
            {
                monatsende = new DateTime(wjbeginn.Year, wjbeginn.Month, DateTime.DaysInMonth(wjbeginn.Year, wjbeginn.Month));
                if (monatsende >= wjEnde)
                {
                    monatsende = wjEnde;
                    lastMonat = new AfaMonat(wjbeginn, monatsende, this);
                    monateImWj.Add(lastMonat);
                    break;
                }
                else
                {
                    lastMonat = new AfaMonat(wjbeginn, monatsende, this);
                    monateImWj.Add(lastMonat);
                }
                // The next segment starts the day after the previous one ends, so the segments are
                // contiguous and never overlap.
                wjbeginn = lastMonat.Ende.AddDays(1);
            }
        }

        /// <summary>
        /// Finds the month AfaMonate.Find returns for the date abzuschreibendeMonate months before
        /// buchungsdatum. It then sums ActualDaysInAfaMonat of every later month, up to and
        /// including the month of buchungsdatum. Example for calendar 2021: 2021-05-15 with 3
        /// months finds February, so March, April and May are summed; with 0 months the result is
        /// 0.
        /// </summary>
        internal decimal GetTageAbzuschreiben(DateTime buchungsdatum, int abzuschreibendeMonate)
        {
            AfaMonat ersterNichtAbzuschreibenderMonat = this.AfaMonate.Find(buchungsdatum.AddMonths(-abzuschreibendeMonate));
            AfaMonat buchungsdatumMonat = this.AfaMonate.Find(buchungsdatum);
            DateTime endeNichtAbzuschreibenderMonat = DateTime.MaxValue;
            // When no month holds the earlier date, counting starts at the first month, by
            // treating the day before it as the last excluded day.
            if (ersterNichtAbzuschreibenderMonat == null)
            {
                ersterNichtAbzuschreibenderMonat = this.AfaMonate.FindFirst();
                endeNichtAbzuschreibenderMonat = ersterNichtAbzuschreibenderMonat.Start.AddDays(-1);
            }
            else
            {
                endeNichtAbzuschreibenderMonat = ersterNichtAbzuschreibenderMonat.Ende;
            }
            // A buchungsdatum for which no month is found yields 1 instead of a day sum.
            if (buchungsdatumMonat == null)
            {
                return 1;
            }
            else
            {
                decimal tageAbzuschreiben = 0;
                foreach (AfaMonat monat in AfaMonate)
                {
                    if (monat.Ende > endeNichtAbzuschreibenderMonat)
                    {
                        tageAbzuschreiben += monat.ActualDaysInAfaMonat;
                    }
                    // Stops after the month of buchungsdatum has been added, so later months never
                    // count.
                    if (monat.Ende >= buchungsdatumMonat.Ende)
                    {
                        break;
                    }
                }
                return tageAbzuschreiben;
            }
        }

        /// <summary>
        /// Replaces only the Wirtschaftsjahr reference and the Fibu mask flag; dates, months and
        /// lock flags keep their values from construction.
        /// </summary>
        public void RefreshBasisWirtschaftsjahr(Wirtschaftsjahr wirtschaftsjahr, bool isFibuMaskeAktiv)
        {
            basisWirtschaftsjahr = wirtschaftsjahr;           
            this.isFibuMaskeAktiv = isFibuMaskeAktiv;
        }
        #endregion private methods

    }
    #endregion AfaZeitraum

    #region AfaZeitraumCollection
    /// <summary>
    /// Enumeration über Zeiträumen mit BeginnDatum 
    /// </summary>
    [Serializable()]
    public class AfaZeitraumCollection : IEnumerable<AfaZeitraum>
    {

        #region private fields
        /// <summary>
        /// Created on the first Add or AddOrRefresh; all members treat null as an empty collection.
        /// </summary>
        private List<AfaZeitraum> list;

        /// <summary>
        /// Cleared when Add or AddOrRefresh appends a period and set by Sort; enumeration sorts
        /// first whenever it is false.
        /// </summary>
        private bool isSorted;
        #endregion private members

        #region Constructor
        public AfaZeitraumCollection()
        {
        }

        public int Count
        {
            get
            {
                if (list == null)
                {
                    return 0;
                }
                // Counts by walking the raw list, so it never triggers a sort.
                int lCount = 0;
                foreach (AfaZeitraum zr in list)
                {
                    lCount++;
                }
                return lCount;
            }
        }

        /// <summary>
        /// Highest Nummer present, or 0 for an empty collection or one holding only unnumbered
        /// periods.
        /// </summary>
        public uint MaxZeitraumnummer
        {
            get
            {
                uint maxValue = 0;
                if (list == null)
                {
                    return maxValue;
                }
                foreach (AfaZeitraum zr in list)
                {
                    if (zr.Nummer > maxValue)
                    {
                        maxValue = zr.Nummer;
                    }
                }
                return maxValue;
            }
        }

        /// <summary>
        /// Appends only when Exist finds no match, so a second period with the same Wirtschaftsjahr
        /// Id, or with the same dates when it has no Wirtschaftsjahr, is silently dropped.
        /// </summary>
        public void Add(AfaZeitraum afaZr)
        {
            if (list == null)
            {
                list = new List<AfaZeitraum>();
            }
            if (!Exist(afaZr))
            {
                list.Add(afaZr);
                isSorted = false;
            }
        }

        /// <summary>
        /// Keyed by Wirtschaftsjahr Id: a period without one is ignored and a new Id is appended.
        /// An existing Id is replaced at the same index, so list order is kept and isSorted is left
        /// as it was.
        /// </summary>
        public void AddOrRefresh(AfaZeitraum afaZr)
        {
            if (list == null)
            {
                list = new List<AfaZeitraum>();
            }
            if (afaZr.BasisWirtschaftsjahr == null)
            {
                return;
            }
            AfaZeitraum zeitraum = this.Find(afaZr.BasisWirtschaftsjahr.Id);
            if (zeitraum == null)
            {
                list.Add(afaZr);
                isSorted = false;
            }
            else
            {
                int idx = list.IndexOf(zeitraum);
                list.RemoveAt(idx);
                list.Insert(idx, afaZr);
            }
        }

        /// <summary>
        /// Matches on the calendar dates of Beginn and Ende, ignoring time of day, and returns the
        /// first match in the current list order.
        /// </summary>
        public AfaZeitraum Find(AfaZeitraum afaZr)
        {
            if (list == null)
            {
                return null;
            }
            foreach (AfaZeitraum zr in list)
            {
                if (afaZr.Beginn.Date == zr.Beginn.Date)
                {
                    if (afaZr.Ende.Date == zr.Ende.Date)
                    {
                        return zr;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The Find overloads are chosen by argument type: int looks up a Veranlagungsjahr by the
        /// year of its Beginn, long a Wirtschaftsjahr Id, and uint a VB period number. Passing an
        /// int literal therefore selects the year lookup.
        /// </summary>
        public AfaZeitraum Find(int veranlagungsjahr)
        {
            if (list == null)
            {
                return null;
            }
            foreach (AfaZeitraum zr in list)
            {
                if (zr.IsVeranlagungsjahr)
                {
                    if (zr.Beginn.Year == veranlagungsjahr)
                    {
                        return zr;
                    }
                }
            }
            return null;
        }

        public AfaZeitraum Find(long id)
        {
            if (list == null)
            {
                return null;
            }
            // The first period in list order whose Wirtschaftsjahr has this Id wins; periods
            // without a Wirtschaftsjahr never match.
            return list.Find(
                delegate(AfaZeitraum find)
                {
                    return find.BasisWirtschaftsjahr != null && find.BasisWirtschaftsjahr.Id == id;
                });
        }

        public AfaZeitraum Find(uint zrNr)
        {
            if (list == null)
            {
                return null;
            }
            foreach (AfaZeitraum zr in list)
            {
                // Only VB periods qualify, so a Veranlagungsjahr or Planungszeitraum with number 0
                // is not returned for 0.
                if (zr.IsVbZeitaum && zr.Nummer == zrNr)
                {
                    return zr;
                }
            }
            return null;            
        }

        /// <summary>
        /// Identity depends on the candidate. Without a Wirtschaftsjahr it matches any stored
        /// period with the same calendar dates; with one, it matches only stored periods whose
        /// Wirtschaftsjahr has the same Id, whatever their dates.
        /// </summary>
        public bool Exist(AfaZeitraum afaZr)
        {
            if (list == null)
            {
                return false;
            }
            if (afaZr.BasisWirtschaftsjahr == null)
            {
                foreach (AfaZeitraum zr in list)
                {
                    if (afaZr.Beginn.Date == zr.Beginn.Date)
                    {
                        if (afaZr.Ende.Date == zr.Ende.Date)
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                foreach (AfaZeitraum zr in list)
                {
                    if (zr.BasisWirtschaftsjahr != null)
                    {
                        if (zr.BasisWirtschaftsjahr.Id == afaZr.BasisWirtschaftsjahr.Id)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Looks for the period containing the day before zr begins, first among
        /// Wirtschaftsjahr-based periods and then among all. Enumeration sorts by Beginn, so the
        /// earliest-starting match wins. Example: zr from 2021-01-01 checks 2020-12-31.
        /// </summary>
        public AfaZeitraum GetPreviousZeitraum(AfaZeitraum zr)
        {
            if (zr != null) 
            {
                DateTime beginn = zr.Beginn;
                DateTime next = beginn.AddDays(-1);
                foreach (AfaZeitraum z in this)
                {
                    if (z.BasisWirtschaftsjahr != null)
                    {
                        if (z.Beginn <= next.Date && next.Date <= z.Ende)
                        {
                            return z;
                        }
                    }
                }
                foreach (AfaZeitraum z in this)
                {
                    if (z.Beginn <= next.Date && next.Date <= z.Ende)
                    {
                        return z;
                    }
                }
            }
            return (AfaZeitraum)null;
        }

        /// <summary>
        /// Mirror of GetPreviousZeitraum, using the day after zr ends.
        /// </summary>
        public AfaZeitraum GetNextZeitraum(AfaZeitraum zr)
        {
            if (zr != null)
            {
                DateTime ende = zr.Ende;
                DateTime next = ende.AddDays(1);
                foreach (AfaZeitraum z in this)
                {
                    if (z.BasisWirtschaftsjahr != null)
                    {
                        if (z.Beginn <= next.Date && next.Date <= z.Ende)
                        {
                            return z;
                        }
                    }
                }
                foreach (AfaZeitraum z in this)
                {
                    if (z.Beginn <= next.Date && next.Date <= z.Ende)
                    {
                        return z;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The uint Nummer is compared with an int, so a negative argument never matches, and 0
        /// returns the first unnumbered period in begin order.
        /// </summary>
        public AfaZeitraum GetZeitraumPerNummer(int nummer)
        {
            foreach (AfaZeitraum zr in this)
            {
                if (zr.Nummer == nummer)
                {
                    return zr;
                }
            }
            return null;
        }

        /// <summary>
        /// Prefers the Wirtschaftsjahr-based period containing the date, and otherwise returns the
        /// earliest-starting period of any kind that contains it; only the date part of datum is
        /// used.
        /// </summary>
        public AfaZeitraum GetZeitraumByDate(DateTime datum)
        {
            AfaZeitraum zeitraum = this.GetWirtschaftsjahrByDate(datum);
            if (zeitraum != null)
            {
                return zeitraum;
            }
            foreach (AfaZeitraum z in this)
            {
                if (z.Beginn <= datum.Date && datum.Date <= z.Ende)
                {
                    return z;
                }
            }
            return null;
        }

        public AfaZeitraum GetVbZeitraumByDate(DateTime datum)
        {
            foreach (AfaZeitraum zr in this)
            {
                if (zr.IsVbZeitaum && zr.Beginn <= datum.Date && datum.Date <= zr.Ende)
                {
                    return zr;
                }
            }
            return null;
        }

        public AfaZeitraum GetWirtschaftsjahrByDate(DateTime datum)
        {
            foreach (AfaZeitraum zr in this)
            {
                if (zr.BasisWirtschaftsjahr != null)
                {
                    if (zr.Beginn <= datum.Date && datum.Date <= zr.Ende)
                    {
                        return zr;
                    }
                }
            }
            return null;
        }

        public Wirtschaftsjahr GetWirtschaftsjahrById(long id)
        {
            foreach (AfaZeitraum zr in this)
            {
                if (zr.BasisWirtschaftsjahr != null)
                {
                    if (zr.BasisWirtschaftsjahr.Id == id)
                    {
                        return zr.BasisWirtschaftsjahr;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Skips periods numbered 0 and compares the full DateTime of dt; 0 is returned when no
        /// numbered period contains it.
        /// </summary>
        public uint GetZrNrByDate(DateTime dt)
        {
            foreach (AfaZeitraum zr in this)
            {
                if (zr.Nummer > 0)
                {
                    if (zr.Beginn <= dt && zr.Ende >= dt)
                    {
                        return zr.Nummer;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Starts from the latest Wirtschaftsjahr and switches to any period that ends later. With
        /// an empty collection it returns the placeholder from GetLetztesWirtschaftsjahr instead of
        /// null.
        /// </summary>
        public AfaZeitraum GetLetztenZeitraum()
        {
            AfaZeitraum zr = GetLetztesWirtschaftsjahr();
            foreach (AfaZeitraum z in this)
            {
                if (z.Ende > zr.Ende)
                {
                    zr = z;
                }
            }
            return zr;
        }

        /// <summary>
        /// Never returns null: the placeholder has Nummer 0, no Wirtschaftsjahr and
        /// DateTime.MinValue dates, and it stays the result when no period has a Wirtschaftsjahr.
        /// With equal end dates, the earlier period in begin order is kept.
        /// </summary>
        public AfaZeitraum GetLetztesWirtschaftsjahr()
        {
            AfaZeitraum zr = new AfaZeitraum(0, DateTime.MinValue, DateTime.MinValue);
            foreach (AfaZeitraum z in this)
            {
                if (z.BasisWirtschaftsjahr != null)
                {
                    if (z.Ende > zr.Ende)
                    {
                        zr = z;
                    }
                }
            }
            return zr;
        }

        public AfaZeitraum GetLetztenGesperrtenAfaZeitraum()
        {
            // Stays null when no period carries the AfA lock; otherwise the locked period with the
            // latest end is kept.
            AfaZeitraum gesperrt = null;
            DateTime max = DateTime.MinValue;
            foreach (AfaZeitraum z in this)
            {
                if (z.SperrKzAfA)
                {
                    if (z.Ende > max)
                    {
                        max = z.Ende;
                        gesperrt = z;
                    }
                }
            }
            return gesperrt;
        }

        /// <summary>
        /// Walks the list directly, so numbers come in the current list order, which is begin order
        /// only after an enumeration has sorted it. Zeros and repeats are included.
        /// </summary>
        public IEnumerable<uint> Zeitraumnummern
        {
            get
            {
                if (list == null)
                {
                    yield break;
                }
                else
                {
                    foreach (AfaZeitraum zr in list)
                    {
                        yield return zr.Nummer;
                    }
                }
            }
        }

        /// <summary>
        /// First period in list order whose Wirtschaftsjahr has status Aktuell, or null.
        /// </summary>
        public AfaZeitraum GetActiveWirtschaftsjahr()
        {
            if (list == null)
            {
                return null;
            }
            foreach (AfaZeitraum zr in list)
            {
                if (zr.BasisWirtschaftsjahr != null && 
                    zr.BasisWirtschaftsjahr.Status == WirtschaftsjahrStatus.Aktuell)
                {
                    return zr;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when no month is found; otherwise a dictionary with exactly one entry, for
        /// the first period in begin order whose months contain dt. With postgres set, VB periods
        /// are skipped.
        /// </summary>
        public Dictionary<AfaZeitraum, AfaMonat> FindMonat(DateTime dt, bool postgres)
        {
            Dictionary<AfaZeitraum, AfaMonat> result = null;
            AfaMonat monat = null;
            foreach (AfaZeitraum zr in this)
            {
                if (!postgres || !zr.IsVbZeitaum)
                {
                    monat = zr.AfaMonate.Find(dt);
                    if (monat != null)
                    {
                        result = new Dictionary<AfaZeitraum,AfaMonat>();
                        result.Add(zr, monat);
                        break;
                    }
                }
            }
            return result;
        }

        public AfaMonat FindFirstMonat(DateTime dt)
        {
            // Searches all kinds of period and returns only the month.
            Dictionary<AfaZeitraum, AfaMonat> result = this.FindMonat(dt, false);
            if (result != null && result.Count > 0)
            {
                return result.FirstOrDefault().Value;
            }
            return null;
        }

        public AfaMonat FindFirstPgZeitraumMonat(DateTime dt)
        {
            Dictionary<AfaZeitraum, AfaMonat> result = this.FindMonat(dt, true);
            if (result != null && result.Count > 0)
            {
                // Keeps the entry only when the month's MonatsZeitraum has a Wirtschaftsjahr;
                // otherwise FirstOrDefault yields a default pair whose Value is null, so null
                // comes back.
                return result.FirstOrDefault(x => x.Value.MonatsZeitraum.BasisWirtschaftsjahr != null).Value;
            }
            return null;
        }

        public void SetRumpfWjTaggenau(bool taggenau)
        {
            foreach (AfaZeitraum zr in this)
            {
                zr.RumpfWjTaggenau = taggenau;
            }
        }

        public void Clear()
        {
            // Empties the list but keeps it allocated; isSorted is not touched, which has no
            // effect on an empty list.
            if (list != null)
            {
                list.Clear();
            }
        }


        #endregion

        #region private methods

        private void Sort()
        {
            if (list == null)
            {
                return;
            }
            // Orders by the calendar date of Beginn only; List.Sort is not stable, so periods with
            // the same begin date may change their relative order.
            list.Sort(delegate(AfaZeitraum x, AfaZeitraum y) { return x.Beginn.Date.CompareTo(y.Beginn.Date); });
            isSorted = true;
        }

        #endregion 

        #region IEnumerable
        /// <summary>
        /// Sorts before yielding when an append has cleared isSorted. As an iterator it sorts on
        /// the first MoveNext, and adding periods during enumeration makes the list enumerator
        /// throw.
        /// </summary>
        public IEnumerator<AfaZeitraum> GetEnumerator()
        {
            if (list == null)
            {
                yield break;
            }
            else
            {
                if (!isSorted)
                {
                    Sort();
                }
                foreach (AfaZeitraum zr in list)
                {
                    yield return zr;
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Yields, in current list order, the numbers of all numbered periods that share at least
        /// one day with wj.
        /// </summary>
        public IEnumerable<uint> GetVBZeitraeumeByDate(AfaZeitraum wj)
        {
            if (list == null)
            {
                yield break;
            }
            foreach (AfaZeitraum zr in list)
            {
                if (zr.Nummer > 0)
                {
                    if ((zr.Beginn <= wj.Beginn && wj.Beginn <= zr.Ende) ||
                        (zr.Beginn <= wj.Ende && wj.Beginn <= zr.Ende))
                    {
                        yield return zr.Nummer;
                    }
                }
            }
        }
        #endregion IEnumerable
        /// <summary>
        /// True when the period directly before zr has the same begin and end as zrToCheck; a
        /// missing predecessor gives false.
        /// </summary>
        public bool IsPreviousZeitraum(AfaZeitraum zr, AfaZeitraum zrToCheck)
        {
            AfaZeitraum prevZr = GetPreviousZeitraum(zr);
            return AfaZeitraum.CompareZeitraeume(prevZr, zrToCheck);
        }

    }
    #endregion AfaZeitraumCollection
}

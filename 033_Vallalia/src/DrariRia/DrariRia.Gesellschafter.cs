		/*
		 * Models a shareholder tied to one Mandant, whose entry and exit dates live in the
		 * StichtagZuordnung assignment that the Mandant returns when the shareholder is added.
		 * Capital shares are date-keyed entries in Kapital. The lookups sort that list and take
		 * the latest usable entry that starts on or before a cut-off day, and the amount methods
		 * build on those lookups. BackupKapital takes a snapshot of the entries so that
		 * ResetKapital can put them back later. ChangedDatas walks the shareholder, its person,
		 * contacts and capital to tell whether anything lacks an Id or is marked changed.
		 */
		using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using Vallalia.ApplicationServices;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using Vallalia;

namespace DrariRia
{
    [Serializable()]
    public class Gesellschafter : GesellschafterBase
    {
        /// <summary>
        /// Set by the public constructor or by SetBeteiligung. The parameterless constructor leaves
        /// this and zuordnung null, and the date and percentage properties dereference them without
        /// checks.
        /// </summary>
        private Mandant beteiligtAn;
        /// <summary>
        /// Assignment whose GueltigAb and GueltigBis serve as Eintrittsdatum and Austrittsdatum.
        /// </summary>
        private StichtagZuordnung<GesellschafterBase> zuordnung;
        /// <summary>
        /// Stays null until BackupKapital runs; ResetKapital uses that to report whether there is
        /// anything to restore.
        /// </summary>
        private StichtagZuordnungCollection<GesellschafterKapital> backupKapital;

        /// <summary>
        /// Konstruktor für Gesellschafter
        /// </summary>
        [Obsolete("Nur für interne Verwendung")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Gesellschafter()
            : base()
        {
        }
        /// <summary>
        /// Konstruktor für Gesellschafter
        /// </summary>
        /// <param name="beteiligtAn">Mandant</param>
        public Gesellschafter(Mandant beteiligtAn, int nummer) 
            : base()
        {
            if (beteiligtAn == null)
            {
                throw new ArgumentNullException("beteiligtAn");
            }
            this.beteiligtAn = beteiligtAn;
            // Registers this shareholder with the Mandant as valid over the full DateTime range
            // and keeps the returned assignment. A new shareholder therefore starts with an exit
            // date of DateTime.MaxValue.
            this.zuordnung = beteiligtAn.AddGesellschafter(this, DateTime.MinValue, DateTime.MaxValue);
            Nummer = nummer;
        }

        /// <summary>
        /// Legt die Mandantenbeteiligung fest.
        /// </summary>
        /// <param name="beteiligtAn">Mandant</param>
        /// <param name="zuordnung">Zuordnung.</param>
        [Obsolete("Nur für interne Verwendung")]
        internal void SetBeteiligung(Mandant beteiligtAn, 
            StichtagZuordnung<GesellschafterBase> zuordnung)
        {
            if (beteiligtAn == null)
            {
                throw new ArgumentNullException("beteiligtAn");
            }
            if (zuordnung == null)
            {
                throw new ArgumentNullException("zuordnung");
            }

            // Lets code that built the object with the parameterless constructor attach it to a
            // Mandant and an existing assignment. Unlike the public constructor, this does not
            // call AddGesellschafter.
            this.beteiligtAn = beteiligtAn;
            this.zuordnung = zuordnung;
        }

        #region Public Properties

        /// <summary>
        /// Gibt an, ob Datenbank-Keys und Inhalte geändert wurden.
        /// </summary>
        public bool ChangedDatas
        {
            get
            {
                // Id 0 means no database key yet. The checks stop at the first new or changed
                // object, in this order: self, person, person data, contacts, capital.
                if (Id == 0 || Changed)
                {
                    return true;
                }

                // Person
                if (Person != null)
                {
                    // Keys
                    if (Person.Id == 0 || Person.Changed)
                    {
                        return true;
                    }
                    // KontaktDaten
                    if (Person is NatuerlichePerson
                        && (((NatuerlichePerson)Person).Daten.Eigenschaft.Changed))
                    {
                        return true;
                    }
                    if (Person is JuristischePerson 
                        && ((JuristischePerson)Person).Daten.Eigenschaft.Changed)
                    {
                        return true;
                    }
                    // Kontakte
                    foreach (Kontakt altKto in (IEnumerable<Kontakt>)Person.Kontakte)
                    {
                        if (altKto.Id == 0 || altKto.Changed)
                        {
                            return true;
                        }
                    }
                }
                // Kapital
                foreach (StichtagZuordnung<GesellschafterKapital> kapital
                    in Kapital)
                {
                    // Both the date assignment and the capital record it points to count, so a
                    // change on either side marks the shareholder as changed.
                    if (kapital.Id == 0
                        || kapital.Changed
                        || kapital.Eigenschaft.Id == 0
                        || kapital.Eigenschaft.Changed)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Mandant, an dem der Gesellschafter beteiligt ist.
        /// </summary>
        [Browsable(false)]
        public Mandant BeteiligtAn
        {
            get
            {
                return beteiligtAn;
            }
        }

        /// <summary>
        /// Eintrittsdatum
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        public DateTime Eintrittsdatum
        {
            get
            {
                return zuordnung.GueltigAb;
            }
            set
            {
                // Changes the assignment object itself rather than a field of this class; the
                // event fires only when the value actually differs.
                if (zuordnung.GueltigAb != value)
                {
                    zuordnung.GueltigAb = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Eintrittsdatum"));
                }
            }
        }

        /// <summary>
        /// Austrittsdatum
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        public DateTime Austrittsdatum
        {
            get
            {
                return zuordnung.GueltigBis;
            }
            set
            {
                if (zuordnung.GueltigBis != value)
                {
                    zuordnung.GueltigBis = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Austrittsdatum"));
                }
            }
        }

        /// <summary>
        /// Kapitalanteil in Euro.
        /// </summary>
        public override decimal KapitalAnteil
        {
            get
            {
                return base.KapitalAnteil;
            }
            set
            {
                if (base.KapitalAnteil != value)
                {
                    base.KapitalAnteil = value;
                    // Only the notification for the derived percentage is raised here, since that
                    // value changes whenever the amount does.
                    OnPropertyChanged(new PropertyChangedEventArgs("KapitalAnteilProzent"));
                }
            }
        }

        /// <summary>
        /// Kapitalanteil in Prozent.
        /// </summary>
        [TypeConverter(typeof(DisplayFormatConverter))]
        [DisplayFormat("N4")]
        public decimal KapitalAnteilProzent
        {
            get
            {
                // Ratio of amount to Stammkapital: 25000 of 100000 gives 0.25, shown with four
                // decimals. A zero Stammkapital gives 0 instead of dividing by zero.
                if (beteiligtAn.Stammkapital != 0)
                {
                    return (KapitalAnteil / beteiligtAn.Stammkapital);
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                // Inverse of the getter: 0.25 with a Stammkapital of 100000 stores 25000. With a
                // Stammkapital of 0, any value stores 0.
                KapitalAnteil = beteiligtAn.Stammkapital * value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Ermittelt den für den angegebenen Stichtag gültigen Stammkapitalbetrag.
        /// </summary>
        /// <param name="stichtag">Datum.</param>
        /// <returns>Betrag.</returns>
        public decimal GetStammkapitalBetrag(DateTime stichtag)
        {
            // Null, and so 0, when no entry applies or when the shareholder has left by the
            // cut-off.
            StichtagZuordnung<GesellschafterKapital> stkapital = GetStammkapital(stichtag);
            
            if (stkapital != null)
            {
                return stkapital.Eigenschaft.KapitalAnteil;
            }
            return 0;
        }

        /// <summary>
        /// Ermittelt den für den angegebenen Stichtag gültigen Betrag des eingezahlten Kapitals.
        /// </summary>
        /// <param name="stichtag">Datum.</param>
        /// <returns>Betrag.</returns>
        public decimal GetEingezahltesKapitalBetrag(DateTime stichtag)
        {
            StichtagZuordnung<GesellschafterKapital> gesellschafterKapital
                = GetGesellschafterKapital(stichtag);
            if (gesellschafterKapital != null)
            {
                return gesellschafterKapital.Eigenschaft.EingezahltesKapital;
            }
            return 0;
        }

        /// <summary>
        /// Holt den für den angegebenen Stichtag gültigen Eingezahlten Kapital und Stammkapital Betrag.
        /// </summary>
        /// <param name="stichtag"></param>
        /// <returns></returns>
        public StichtagZuordnung<GesellschafterKapital> GetGesellschafterKapital(DateTime stichtag)
        {
            // Kapital itself is sorted, so other code iterating Kapital afterwards sees the new
            // order.
            Kapital.SortByGueltigkeit();
            // Walks back from the end of the sorted list. It returns the first entry where neither
            // the entry nor its record is deleted and whose start day is on or before the cut-off
            // day. GueltigBis is not consulted and times of day are dropped; the result is null if
            // nothing qualifies.
            for (int idx = Kapital.Count - 1; idx >= 0; idx--)
            {
                StichtagZuordnung<GesellschafterKapital> k = Kapital[idx];
                if (!k.Geloescht && !k.Eigenschaft.Geloescht)
                {
                    if (stichtag.Date >= k.GueltigAb.Date)
                    {
                        return k;
                    }
                }
            }
            return null;

        }

        /// <summary>
        /// Holt den für den angegebenen Stichtag gültigen Stammkapital-Betrag.
        /// </summary>
        /// <param name="stichtag"></param>
        /// <returns></returns>
        public StichtagZuordnung<GesellschafterKapital> GetStammkapital(DateTime stichtag)
        {
            // Unlike GetGesellschafterKapital, this returns null from the exit moment on, and the
            // comparison includes the time of day. With the constructor's DateTime.MaxValue exit,
            // this only applies to a cut-off of DateTime.MaxValue.
            if (Austrittsdatum <= stichtag)
            {
                return null;
            }
            Kapital.SortByGueltigkeit();
            for (int idx = Kapital.Count - 1; idx >= 0; idx--)
            {
                StichtagZuordnung<GesellschafterKapital> k = Kapital[idx];
                if (!k.Geloescht && !k.Eigenschaft.Geloescht)
                {
                    if (stichtag.Date >= k.GueltigAb.Date)
                    {
                        return k;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Zu zahlender Betrag am Stichtag
        /// </summary>
        /// <returns></returns>
        public decimal GetOffenesKapital(DateTime stichtag)
        {
            // A Stammkapital of 25000 with 10000 paid in gives 15000 open. From the exit date on,
            // the first term is 0 while the paid-in amount is still found, so the result becomes
            // -10000.
            return GetStammkapitalBetrag(stichtag)
                - GetEingezahltesKapitalBetrag(stichtag);
        }

        /// <summary>
        /// Backup des Stammkapitals
        /// </summary>
        public void BackupKapital()
        {
            // Reuses an existing list by clearing it, so each call replaces the previous snapshot
            // entirely.
            if (backupKapital == null)
            {
                backupKapital = new StichtagZuordnungCollection<GesellschafterKapital>();
            }
            else
            {
                backupKapital.Clear();
            }
            foreach (StichtagZuordnung<GesellschafterKapital> kapital in Kapital)
            {
                StichtagZuordnung<GesellschafterKapital> backup
                    = new StichtagZuordnung<GesellschafterKapital>();
                backup.Id = kapital.Id;
                // The capital record is duplicated through Copy, while all other fields are
                // assigned one by one from the live entry.
                backup.Eigenschaft = kapital.Eigenschaft.Copy();
                backup.EigenschaftId = kapital.EigenschaftId;
                backup.ErstelltAm = kapital.ErstelltAm;
                backup.ErstelltVon = kapital.ErstelltVon;
                backup.ErstelltVonFirmaId = kapital.ErstelltVonFirmaId;
                backup.GeaendertAm = kapital.GeaendertAm;
                backup.GeaendertVon = kapital.GeaendertVon;
                backup.Geloescht = kapital.Geloescht;
                backup.GueltigAb = kapital.GueltigAb;
                backup.GueltigBis = kapital.GueltigBis;
                backup.TimeStamp = kapital.TimeStamp;
                backup.TimeStampSpecified = kapital.TimeStampSpecified;
                // Changed is assigned after every other field, so the snapshot ends up with the
                // source's flag whatever the earlier setters do with it.
                backup.Changed = kapital.Changed;
                backupKapital.Add(backup);
            }
        }

        /// <summary>
        /// Stammkapital zurück setzen.
        /// </summary>
        /// <returns>Gibt true wenn die Backup-Liste geladen sind sonst false.</returns>
        public bool ResetKapital()
        {
            // Returns false when BackupKapital has never been called. Otherwise Kapital is emptied
            // and refilled from the snapshot, which drops any entries added since the backup.
            if (backupKapital != null)
            {
                Kapital.Clear();
                Kapital.AddRange(backupKapital);
                return true;
            }
            return false;
        }
        #endregion
    }
}

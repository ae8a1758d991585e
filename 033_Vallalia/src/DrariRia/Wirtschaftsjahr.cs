using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;

namespace DrariRia
{
    public partial class Wirtschaftsjahr
    {
        /// <summary>
        /// Liefert je nach ernittlungsart/Rechtsform die Abschlussbilanzen.
        /// </summary>
        public BuchungBilanzTypen[] AbschlussBilanz
        {
            get
            {
                // This is recomputed from Gewinnermittlung on every read, so changing
                // Gewinnermittlung changes the result at once. Nothing is cached here.
                return ReweExtensions.GetAbschlussBilanzen(this.Gewinnermittlung);
            }
        }

        /// <summary>
        /// Liefert je nach ernittlungsart/Rechtsform Abschlussart(-en).
        /// </summary>
        public Abschlussarten Abschlussart
        {
            get
            {
                // This is derived from Gewinnermittlung on every read, just like AbschlussBilanz.
                return ReweExtensions.GetAbschlussart(this.Gewinnermittlung);
            }
        }

        /// <summary>
        /// Liefert je nach Einstellung im WJ den UStVAKorrekturStandard.
        /// <param name="loeschen">Sind Standard-KZ47 nicht vorhanden, so werden Standard-KZ36 und Standard-KZ39 gelöscht, wenn loeschen=true. Bei false werden alle Standard-KZ zurückgegeben, wenn die jeweilige Definition existiert. </param>
        /// </summary>
        public UStVAKorrektur GetUStVAKorrekturStandard(bool loeschen)
        {
            // This passes on the value stored in UStVaKorrekturStandard. The loeschen flag decides
            // what ReweExtensions leaves in the result.
            return ReweExtensions.GetUStVAKorrekturStandard(UStVaKorrekturStandard, loeschen);
        }

        #region Public properties

        /// <summary>
        /// Liste der Konten+Kontenbereiche die dem Mandant und dem Wirtschaftsjahr zugeordnet sind
        /// </summary>
        public MandantKontenzuordnungen MandantKontenzuordnungen
        {
            get
            {
                // The collection is created on first read, with this year as its owner. Later
                // reads return the same instance. The copy constructor relies on this, because it
                // fills the new collection through this getter.
                if (this._mandantKontenzuordnungen == null)
                {
                    this._mandantKontenzuordnungen = new MandantKontenzuordnungen(this);
                }
                return this._mandantKontenzuordnungen;
            }
        }

        /// <summary>
        /// This flag is hidden from property grids. It is set from outside and not by the getter
        /// above.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool MandantKontenzuordnungenLoaded { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Prüft ob das Datum im Wirtschaftsjahr liegt
        /// </summary>
        /// <param name="date">Datum</param>
        /// <returns>true wenn Datum im Wirtschaftsjahr liegt</returns>
        public bool IsDatumInWj(DateTime date)
        {
            // Only the given date loses its time of day. Beginndatum and Endedatum are compared as
            // stored, and both bounds count as inside the year.
            return ((date.Date >= this.Beginndatum) && (date.Date <= this.Endedatum));
        }

        /// <summary>
        /// Liefert die Monate des Wirtschaftsjahres
        /// </summary>
        /// <returns>Liste aller Monate des WJ mit von/bis-Datum als Liste vom Typ Tuple</returns>
        public List<Tuple<DateTime, DateTime>> GetMonate()
        {
            // The first month is built from the first of the month, so a Beginndatum in mid-month
            // still reaches the month that holds Endedatum when it adds one month at a time.
            DateTime monat = new DateTime(Beginndatum.Year, Beginndatum.Month, 1);
            List<Tuple<DateTime, DateTime>> monate = new List<Tuple<DateTime, DateTime>>();
            while (true)
            {
                // The first entry starts on Beginndatum itself and every other entry on the 1st.
                // .Date drops any time of day, so the tuples hold whole days only.
                DateTime bis, von = (monat.Year == Beginndatum.Year && monat.Month == Beginndatum.Month
                            ? this.Beginndatum : new DateTime(monat.Year, monat.Month, 1)).Date;
                // The last entry ends on Endedatum and every other entry on the last day of its
                // month. DaysInMonth handles 28, 29, 30 and 31 days, so 2024-02 ends on the 29th.
                bis = (monat.Year == Endedatum.Year && monat.Month == Endedatum.Month
                            ? this.Endedatum : new DateTime(monat.Year, monat.Month,
                                                            DateTime.DaysInMonth(monat.Year, monat.Month))).Date;

                // The loop stops only on the month of Endedatum, and that month is added before
                // the loop ends. Example: 15.03.2023 to 14.03.2024 gives 13 entries, from
                // (15.03.2023, 31.03.2023) to (01.03.2024, 14.03.2024). A year inside a single
                // month gives one entry (Beginndatum, Endedatum).
                if ((monat.Year == Endedatum.Year) && (monat.Month == Endedatum.Month))
                {
                    monate.Add(new Tuple<DateTime, DateTime>(von, bis));
                    break;
                }

                monate.Add(new Tuple<DateTime, DateTime>(von, bis));
                monat = monat.AddMonths(1);
            }
            return monate;
        }

        /// <summary>
        /// Liefert die XBRL-Version für das XBRL-Programm
        /// </summary>
        /// <param name="program">XBRL-Programm</param>
        /// <returns>XBRL-Version</returns>
        public EBilanzVersionen GetXbrlVersion(XbrlPrograms program)
        {
            EBilanzVersionen version;
            // Only EBilanz and DiFin each have their own stored version. Any other program value
            // throws an exception instead of falling back to a default.
            switch (program)
            {
                case XbrlPrograms.EBilanz:
                    version = this.EBilanzVersion;
                    break;
                case XbrlPrograms.DiFin:
                    version = this.DiFinVersion;
                    break;
                default:
                    throw new ArgumentException($"Unbekanntes Programm: {program}");
            }

            return version;
        }

        /// <summary>
        /// Prüft ob die EBilanz-Version aktiv ist
        /// </summary>
        /// <param name="version">EBilanz-Version</param>
        /// <returns>true:aktiv; false:abgelaufen</returns>
        public static bool IsEBilanzVersionActive(EBilanzVersionen version)
        {
            return version.IsEBilanzVersionActive();
        }

        /// <summary>
        /// Liefert den Zeitraum für die EBilanz-Version
        /// </summary>
        /// <param name="version">EBilanz-Version</param>
        /// <param name="von">Von-Datum</param>
        /// <param name="bis">Bis-Datum</param>
        public static void GetEBilanzVersionZeitraum(EBilanzVersionen version, out DateTime von, out DateTime bis)
        {
            version.GetEBilanzVersionZeitraum(out von, out bis);
        }

        /// <summary>
        /// Ermittelt die einzusetzende E-Bilanz-Version anhand eines Stichtags.
        /// </summary>
        /// <param name="stichtag">Stichtag zur Ermittlung der EBilanzVersion z.B. das Beginn oder Endedatum eines Wirtschaftsjahres</param>
        /// <param name="version">EBilanzVersion</param>
        public static bool GetEBilanzVersion(DateTime stichtag, out EBilanzVersionen version)
        {
            // The versions are checked in the order Enum.GetValues returns them, which is by their
            // underlying value. The first version that is active and whose range holds the day
            // wins.
            var versionen = new List<EBilanzVersionen>();
            foreach (var ver in Enum.GetValues(typeof(EBilanzVersionen)))
            {
                versionen.Add((EBilanzVersionen)ver);
            }

            // Only the calendar day counts, so a time of day on stichtag cannot push it past the
            // bis bound of a range.
            stichtag = stichtag.Date;
            foreach (var ver in versionen)
            {
                // A version that is no longer active is skipped even when its range would hold the
                // day.
                if (IsEBilanzVersionActive(ver))
                {
                    GetEBilanzVersionZeitraum(ver, out var von, out var bis);
                    if (von <= stichtag && stichtag <= bis)
                    {
                        version = ver;
                        return true;
                    }
                }
            }

            // When no active version's range holds the day, v5_1 is returned together with false.
            // Callers must check the return value rather than trust the out value alone.
            version = EBilanzVersionen.v5_1;
            return false;
        }

        /// <summary>Liefert alle XBRL-Version in Abhängigkeit des XBRL-Programms und der Abschlussart</summary>
        /// <param name="program">XBRL-Programm</param>
        /// <param name="abschluss">Abschlussart</param>
        /// <returns>Liste der XBRL-Versionen</returns>
        public static List<EBilanzVersionen> GetXbrlVersionen(XbrlPrograms program, Abschlussarten abschluss)
        {
            // For DiFin with a GuV, the list is a fixed set of three versions. For DiFin with any
            // other Abschlussart, the list holds the versions whose underlying value is 3 or more.
            // For every other program, the list holds all versions. In each case the order is the
            // enum order.
            return ((
                        program == XbrlPrograms.DiFin) ?
                            (
                                (abschluss == Abschlussarten.Guv) ?
                                    new[]
                                    {
                                        EBilanzVersionen.v5_4,
                                        EBilanzVersionen.v6_2,
                                        EBilanzVersionen.v6_3
                                    } :
                                    ((EBilanzVersionen[])Enum.GetValues(typeof(EBilanzVersionen))).Where(x => (int)x >= 3)
                             ):
                             (EBilanzVersionen[])Enum.GetValues(typeof(EBilanzVersionen))
                ).ToList();
        }

        #endregion
    }
}

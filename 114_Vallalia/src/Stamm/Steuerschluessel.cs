/*
 * Describes a tax key: a number, description, tax type and audit data fixed at construction, plus
 * a set of dated rate records (SteuerschluesselSatz) keyed by their Stichtag. AddSatz fills that
 * set and ignores a second record for a Stichtag already present. Every getter resolves the record
 * in force on a date through GetSteuerSchluesselsatz, which picks the latest Stichtag not after
 * that date; the parameterless overloads pass DateTime.Now. When no record applies, the account
 * getters and GetReduzierungssatz return 0, GetStichtag returns DateTime.MinValue and
 * GetProzentsatz throws.
 */
namespace Vallalia.Stamm
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Steuerschluessel...
    /// </summary>
    #region [ Steuerschluessel ]

    [Serializable]
    public class Steuerschluessel
    {
        /// <summary>
        /// Maps each Stichtag to its record; the key equals the record's Stichtag, which lets
        /// GetSteuerSchluesselsatz index back into the dictionary with the Stichtag it found.
        /// </summary>
        private readonly Dictionary<DateTime, SteuerschluesselSatz> dt;
        private readonly uint m_Nummer;
        private readonly SteuerschluesselSteuerart m_Steuerart;
        private readonly string m_Bezeichnung;
        private readonly DateTime m_Erstanlage;
        private readonly string m_SachbearbeiterErstanlage;
        private readonly DateTime m_LetzteAenderung;
        private readonly string m_SachbearbeiterLetzteAenderung;

        /// <summary>
        /// Initializes a new instance of the Steuerschluessel class.
        /// </summary>
        public Steuerschluessel()
        {
            // Only the dictionary is initialized here; with this constructor alone Nummer is 0,
            // the strings are null and the dates are DateTime.MinValue.
            dt = new Dictionary<DateTime, SteuerschluesselSatz>();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the rate dictionary exists before the header
        /// fields are set.
        /// </summary>
        [CLSCompliant(false)]
        public Steuerschluessel(uint Nummer,
            string Bezeichnung,
            SteuerschluesselSteuerart Steuerart,
            DateTime Erstanlage,
            string SBErstanlage,
            DateTime LetzteAenderung,
            string SBLetzteAenderung) : this()
        {
            m_Nummer = Nummer;
            m_Bezeichnung = Bezeichnung;
            m_Steuerart = Steuerart;
            m_Erstanlage = Erstanlage;
            m_SachbearbeiterErstanlage = SBErstanlage;
            m_LetzteAenderung = LetzteAenderung;
            m_SachbearbeiterLetzteAenderung = SBLetzteAenderung;
        }


        /// <summary>
        /// Immutable nummber of the Steuerschluessel
        /// </summary>
        [CLSCompliant(false)]
        public uint Nummer
        {
            get { return m_Nummer; }
        }

        public string Bezeichnung
        {
            get { return m_Bezeichnung; }
        }

        public SteuerschluesselSteuerart Steuerart
        {
            get { return m_Steuerart; }
        }

        /// <summary>
        /// Date this Steuerschluessel was added.
        /// </summary>
        public DateTime Erstanlage
        {
            get { return m_Erstanlage; }
        }

        /// <summary>
        /// Current accountsexpert handling this steuerschluessel.
        /// </summary>
        public string SachbearbeiterErstanlage
        {
            get { return m_SachbearbeiterErstanlage; }
        }

        /// <summary>
        /// Date of last change on this steuerschluessel.
        /// </summary>
        public DateTime LetzteAenderung
        {
            get { return m_LetzteAenderung; }
        }

        /// <summary>
        /// Accountsexpert, who did the last change.
        /// </summary>
        public string SachbearbeiterLetzteAenderung
        {
            get { return m_SachbearbeiterLetzteAenderung; }
        }

        public bool ExistsSatz(DateTime d)
        {
            // True when some record has a Stichtag after DateTime.MinValue and at or before d.
            return GetSteuerSchluesselsatz(d) != null;
        }

        public bool ExistsSatz()
        {
            // Uses the current local time, time of day included, as the reference date.
            return ExistsSatz(DateTime.Now);
        }

        /// <summary>
        /// The 'stichtag': date of the steuerschluesselsatz.
        /// </summary>
        public DateTime GetStichtag()
        {
            return GetStichtag(DateTime.Now);
        }

        public DateTime GetStichtag(DateTime d)
        {
            SteuerschluesselSatz saetze = GetSteuerSchluesselsatz(d);
            // DateTime.MinValue signals that no record applies on d.
            return saetze == null ? DateTime.MinValue : saetze.Stichtag;
        }

        /// <summary>
        /// The tax ratio, like 16.0000 (%). Setzt das heutige Datum voraus, siehe auch Steuersatz zum angegebenen Datum.
        /// </summary>
        public decimal GetProzentsatz()
        {
            return GetProzentsatz(DateTime.Now);
        }
        /// <summary>
        /// The tax ratio, like 16.0000 (%).
        /// </summary>
        public decimal GetProzentsatz(DateTime d)
        {
            SteuerschluesselSatz satz = GetSteuerSchluesselsatz(d);
            if (satz != null)
            {
                return satz.Prozentsatz;
            }

            // Unlike the other getters, a missing rate is an error here rather than zero.
            throw new KeyNotFoundException(string.Format("Kein Steuersatz für den {0} gefunden.", d));
        }

        public decimal GetReduzierungssatz(DateTime d)
        {
            var satz = GetSteuerSchluesselsatz(d);
            // Returns 0 when no record applies on d.
            return satz?.Reduzierungssatz ?? 0;
        }

        public decimal GetReduzierungssatz()
        {
            return GetReduzierungssatz(DateTime.Now);
        }

        [CLSCompliant(false)]
        public ulong GetSkontiKonto(DateTime d)
        {
            SteuerschluesselSatz satz = GetSteuerSchluesselsatz(d);
            // Returns 0 when no record applies; the other account getters below follow the same
            // pattern.
            return satz == null ? 0 : satz.SkontiKonto;
        }

        [CLSCompliant(false)]
        public ulong GetSkontiKonto()
        {
            return GetSkontiKonto(DateTime.Now);
        }

        [CLSCompliant(false)]
        public ulong GetSteuerKontoFaellig(DateTime d)
        {
            SteuerschluesselSatz satz = GetSteuerSchluesselsatz(d);
            return satz == null ? 0 : satz.SteuerkontoFaellig;
        }

        [CLSCompliant(false)]
        public ulong GetSteuerKontoFaellig()
        {
            return GetSteuerKontoFaellig(DateTime.Now);
        }

        [CLSCompliant(false)]
        public ulong GetSteuerKontoNichtFaellig(DateTime d)
        {
            SteuerschluesselSatz satz = GetSteuerSchluesselsatz(d);
            return satz == null ? 0 : satz.SteuerkontoNichtfaellig;
        }

        [CLSCompliant(false)]
        public ulong GetSteuerKontoNichtFaellig()
        {
            return GetSteuerKontoNichtFaellig(DateTime.Now);
        }


        [CLSCompliant(false)]
        public ulong GetUmsatzsteuerKontoEG(DateTime d)
        {
            SteuerschluesselSatz satz = GetSteuerSchluesselsatz(d);
            return satz == null ? 0 : satz.UmsatzsteuerkontoEG;
        }

        [CLSCompliant(false)]
        public ulong GetUmsatzsteuerKontoEG()
        {
            return GetUmsatzsteuerKontoEG(DateTime.Now);
        }

        [CLSCompliant(false)]
        public ulong GetVorsteuerKontoEG(DateTime d)
        {
            SteuerschluesselSatz satz = GetSteuerSchluesselsatz(d);
            return satz == null ? 0 : satz.VorsteuerkontoEG;
        }

        /// <summary>
        /// Returns the actual SteuerschluesselSatz.
        /// Returns null if nothing found.
        /// </summary>
        [CLSCompliant(false)]
        public SteuerschluesselSatz GetSteuerschluesselsatz()
        {
            return GetSteuerSchluesselsatz(DateTime.Now);
        }

        /// <summary>
        /// Returns the SteuerschluesselSatz at the actual date.
        /// Returns null if nothing found.
        /// </summary>
        [CLSCompliant(false)]
        public SteuerschluesselSatz GetSteuerSchluesselsatz(DateTime d)
        {
            // Starts at DateTime.MinValue, so a record whose Stichtag is exactly MinValue can
            // never be chosen, and a key still at MinValue after the loop means nothing was found.
            DateTime key = DateTime.MinValue;
            // Linear scan over all records; dictionary order does not matter because only the
            // greatest Stichtag not later than d is kept. Example: with records on day 10 and day
            // 20 and d on day 15, day 10 qualifies and day 20 is later than d, so day 10's record
            // is returned; with d on day 5 neither qualifies and null comes back.
            foreach (var s in dt.Values)
            {
                // The comparison includes time of day, so a Stichtag at midnight of the same date
                // as d already counts as in force.
                if (s.Stichtag <= d && s.Stichtag > key)
                {
                    key = s.Stichtag;
                }
            }

            return (key > DateTime.MinValue) ? dt[key] : null;
        }

        public static SteuerschluesselSteuerart SteuerartFromString(string sSteuerart)
        {
            // Strings that TryGetSteuerArt does not accept map to Undefiniert instead of throwing.
            if (SteuerschluesselArt.TryGetSteuerArt(sSteuerart, out var result))
            {
                return result.Enum;
            }

            return SteuerschluesselSteuerart.Undefiniert;
        }

        internal void AddSatz(
            DateTime Stichtag,
            decimal Prozentsatz,
            ulong SteuerkontoFaellig,
            ulong SkontiKonto,
            ulong SteuerkontoNichtfaellig,
            ulong VorsteuerkontoEG,
            ulong UmsatzsteuerkontoEG,
            decimal Reduzierungssatz)
        {
            // A second record for a Stichtag already present is ignored, so the first one added
            // stays in force.
            if (!dt.ContainsKey(Stichtag))
            {
                SteuerschluesselSatz sst = new SteuerschluesselSatz(
                    Stichtag,
                    Prozentsatz,
                    SteuerkontoFaellig,
                    SkontiKonto,
                    SteuerkontoNichtfaellig,
                    VorsteuerkontoEG,
                    UmsatzsteuerkontoEG,
                    Reduzierungssatz);

                dt.Add(Stichtag, sst);
            }
        }
    }
    #endregion
}

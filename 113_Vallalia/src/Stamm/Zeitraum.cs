/*
 * Holds one numbered accounting period with inclusive begin and end dates, plus the bookkeeping
 * settings recorded for it: currency, taxation mode, lock flags, entry counts and change
 * timestamps. Number and dates are fixed at construction. Most other values can be set only by
 * subclasses or code in the same assembly, while the three entry counters are publicly writable.
 * Zeitraeume keys its sorted list by Nummer and searches by Beginn and Ende. Its plan-period
 * generation creates instances with number 0 and no further settings.
 */
using System;
using System.Diagnostics;

namespace Vallalia.Stamm
{
    #region Zeitrauobjekt
    /// <summary>
    /// The debugger view shows the number with both dates, while ToString leaves the number out.
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{nummer}: {beginn} - {ende}")]
    public class Zeitraum
    {
        #region Private Werte

        /// <summary>
        /// Key in Zeitraeume, where adding a period with an existing number replaces the earlier
        /// one.
        /// </summary>
        private uint nummer;
        /// <summary>
        /// Contains compares this value as stored against a date without time. A begin stored at
        /// 10:00 would therefore exclude its own first day.
        /// </summary>
        private DateTime beginn;
        private DateTime ende;
        private string waehrung;
        private bool bilanzUebernommenST;
        private bool bilanzUebernommen;
        private VersteuerungsartEnum versteuerung;
        private decimal istVersteuerungAb;
        private bool bilMoG;
        private DateTime buchungsZeitraum;
        private DateTime letzterKontendruck;
        private bool sperrKzFibu;
        private bool sperrKzBilanz;
        private bool sperrKzAfA;
        private int sperrKzFibuSb;
        private int sperrKzBilanzSb;
        private int sperrKzAfASb;
        private DateTime letzteAenderungBilKontenwerte;
        private DateTime letzteAenderungBilKontenwerteST;
        private DateTime letzteAenderungBilKontenwerteFIBU;
        private int anzahlErfassungen;
        private int anzahlBilanzErfassungen;
        private int anzahlBilanzErfassungenST;
        #endregion

        #region Konstruktor

        [CLSCompliant(false)]
        public Zeitraum(uint nummer, DateTime beginn, DateTime ende)
        {
            this.nummer = nummer;
            this.beginn = beginn;
            this.ende = ende;
        }

        /// <summary>
        /// Takes the number and dates from the arguments and every other setting from zeitraum,
        /// except the three LetzteAenderungBilKontenwerte timestamps, which stay at
        /// DateTime.MinValue. A null zeitraum throws ArgumentNullException after the chained
        /// constructor has already run.
        /// </summary>
        [CLSCompliant(false)]
        public Zeitraum(uint nummer, DateTime beginn, DateTime ende, Zeitraum zeitraum)
            : this(nummer, beginn, ende)
        {
            if (zeitraum == null)
            {
                throw new ArgumentNullException("zeitraum");
            }
            this.waehrung = zeitraum.waehrung;
            this.bilanzUebernommenST = zeitraum.bilanzUebernommenST;
            this.bilanzUebernommen = zeitraum.bilanzUebernommen;
            this.versteuerung = zeitraum.versteuerung;
            this.istVersteuerungAb = zeitraum.istVersteuerungAb;
            this.bilMoG = zeitraum.bilMoG;
            this.buchungsZeitraum = zeitraum.buchungsZeitraum;
            this.letzterKontendruck = zeitraum.letzterKontendruck;
            this.sperrKzFibu = zeitraum.sperrKzFibu;
            this.sperrKzBilanz = zeitraum.sperrKzBilanz;
            this.sperrKzAfA = zeitraum.sperrKzAfA;
            this.sperrKzFibuSb = zeitraum.sperrKzFibuSb;
            this.sperrKzBilanzSb = zeitraum.sperrKzBilanzSb;
            this.sperrKzAfASb = zeitraum.sperrKzAfASb;
            this.anzahlErfassungen = zeitraum.anzahlErfassungen;
            this.anzahlBilanzErfassungen = zeitraum.anzahlBilanzErfassungen;
            this.anzahlBilanzErfassungenST = zeitraum.anzahlBilanzErfassungenST;
        }
        #endregion

        #region Properties

        [CLSCompliant(false)]
        public uint Nummer
        {
            get { return nummer; }
        }

        public DateTime Beginn
        {
            get { return beginn; }
        }

        public DateTime Ende
        {
            get { return ende; }
        }

        public string Waehrung
        {
            get { return this.waehrung; }
            // protected internal lets subclasses and code in the same assembly change the value;
            // outside code can only read it.
            protected internal set { waehrung = value; }
        }

        public bool BilanzUebernommenST
        {
            get { return bilanzUebernommenST; }
            protected internal set { this.bilanzUebernommenST = value; }
        }

        public bool BilanzUebernommen
        {
            get { return bilanzUebernommen; }
            protected internal set { this.bilanzUebernommen = value; }
        }

        public VersteuerungsartEnum Versteuerung
        {
            get { return this.versteuerung; }
            protected internal set { this.versteuerung = value; }
        }

        public decimal IstVersteuerungAb
        {
            get { return istVersteuerungAb; }
            // Keeps versteuerung in step with the threshold. A positive value forces SollIst. Zero
            // or less turns SollIst back into Ist and leaves any other mode unchanged. For
            // example, 50000 gives SollIst, and a later 0 gives Ist.
            protected internal set
            {
                this.istVersteuerungAb = value;
                if (IstVersteuerungAb > 0M)
                {
                    versteuerung = VersteuerungsartEnum.SollIst;
                }
                else if (versteuerung == VersteuerungsartEnum.SollIst)
                {
                    versteuerung = VersteuerungsartEnum.Ist;
                }
            }
        }

        public bool BilMoG
        {
            get { return bilMoG; }
            protected internal set { this.bilMoG = value; }
        }

        /// <summary>
        /// Strips the time from datum and checks both ends inclusively, so a datum at 18:00 on the
        /// end day still lies inside.
        /// </summary>
        public bool Contains(DateTime datum)
        {
            DateTime testDatum = datum.Date;
            return (testDatum >= beginn && testDatum <= ende);
        }

        public DateTime BuchungsZeitraum
        {
            get { return buchungsZeitraum; }
            protected internal set { this.buchungsZeitraum = value; }
        }

        public DateTime LetzterKontendruck
        {
            get { return letzterKontendruck; }
            protected internal set { this.letzterKontendruck = value; }
        }

        public bool SperrKzFibu
        {
            get { return this.sperrKzFibu; }
            protected internal set { this.sperrKzFibu = value; }
        }

        public bool SperrKzBilanz
        {
            get { return this.sperrKzBilanz; }
            protected internal set { this.sperrKzBilanz = value; }
        }

        public bool SperrKzAfA
        {
            get { return this.sperrKzAfA; }
            protected internal set { this.sperrKzAfA = value; }
        }

        public int SperrKzFibuSb
        {
            get { return sperrKzFibuSb; }
            protected internal set { this.sperrKzFibuSb = value; }
        }

        public int SperrKzBilanzSb
        {
            get { return sperrKzBilanzSb; }
            protected internal set { this.sperrKzBilanzSb = value; }
        }

        public int SperrKzAfASb
        {
            get { return sperrKzAfASb; }
            protected internal set { this.sperrKzAfASb = value; }
        }

        public DateTime LetzteAenderungBilKontenwerte
        {
            get { return letzteAenderungBilKontenwerte; }
            protected internal set { this.letzteAenderungBilKontenwerte = value; }
        }

        public DateTime LetzteAenderungBilKontenwerteST
        {
            get { return letzteAenderungBilKontenwerteST; }
            protected internal set { this.letzteAenderungBilKontenwerteST = value; }
        }

        public DateTime LetzteAenderungBilKontenwerteFIBU
        {
            get { return letzteAenderungBilKontenwerteFIBU; }
            protected internal set { this.letzteAenderungBilKontenwerteFIBU = value; }
        }

        /// <summary>
        /// Unlike the other settings, the three entry counters have a public setter.
        /// </summary>
        public int AnzahlErfassungen
        {
            get { return anzahlErfassungen; }
            set { anzahlErfassungen = value; }
        }

        public int AnzahlBilanzErfassungen
        {
            get { return anzahlBilanzErfassungen; }
            set { anzahlBilanzErfassungen = value; }
        }

        public int AnzahlBilanzErfassungenST
        {
            get { return anzahlBilanzErfassungenST; }
            set { anzahlBilanzErfassungenST = value; }
        }
        #endregion

        /// <summary>
        /// Formats both dates as day.month.year with a hyphen between them; the number is not
        /// included.
        /// </summary>
        public override string ToString()
        {
            return Beginn.ToString("dd.MM.yyyy") + " - " + Ende.ToString("dd.MM.yyyy");
        }
    }
    #endregion
}

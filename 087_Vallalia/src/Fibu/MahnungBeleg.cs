/*
 * Wraps one open item (OPOS) as a dunning line. Account, document number, amounts and due dates
 * are read live from the wrapped item on every access, so they always reflect its current state.
 * Dunning stage, last dunning date, fee and interest are held here and can only be set from inside
 * the assembly.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Fibu
{
    [System.Diagnostics.DebuggerDisplay("Kto: {Kontonummer}, Bel: {Belegnummer}, MS: {Mahnstufe}, Betrag: {Betrag}, Zahlung:{Zahlung}, Mahngeb.: {Mahngebuehr}, Zinsen: {Zinsen}")]
    public class MahnungBeleg : INotifyPropertyChanged
    {
        private readonly Vallalia.Fibu.OPOS.OPOS opos;
        private DateTime lastMahnDatum;
        private int mahnstufe;
        private decimal mahngebuehr;
        private decimal zinsen;

        public MahnungBeleg(Vallalia.Fibu.OPOS.OPOS opos)
        {
            // No null check is done here, so a null item makes every delegating property throw a
            // NullReferenceException.
            this.opos = opos;
        }

        [Browsable(false)]
        public Vallalia.Fibu.OPOS.OPOS OPOS { get { return opos; } }

        [Browsable(false)]
        public ulong Kontonummer { get { return opos.Kontonummer; } }

        public string Belegnummer { get { return opos.Belegnummer; } }

        public virtual DateTime Faelligkeitsdatum { get { return opos.Faelligkeitsdatum; } }

        /// <summary>
        /// The later of document date and due date is used, so a document dated after its due date
        /// counts as due only from its document date.
        /// </summary>
        public virtual DateTime FaelligBelegDatum { get { return opos.Belegdatum > opos.Faelligkeitsdatum ? opos.Belegdatum : opos.Faelligkeitsdatum; } }

        public decimal Betrag { get { return opos.BetragEuroSoll; } }

        public decimal Zahlung { get { return opos.BetragEuroHaben; } }

        /// <summary>
        /// Amount due minus amount paid, for example 100 minus 30 gives 70; an overpayment gives a
        /// negative value.
        /// </summary>
        public decimal Rest { get { return Betrag - Zahlung; } }

        /// <summary>
        /// TimeSpan.Days drops the fractional day, so 2.9 elapsed days give 2. Items not yet due
        /// give a negative count, and the value changes with the clock between calls.
        /// </summary>
        public int FaelligeTage { get { return (DateTime.Now - FaelligBelegDatum).Days; } }

        [Browsable(false)]
        public DateTime LastMahnDatum { get { return lastMahnDatum; } internal set { lastMahnDatum = value; } }

        public int Mahnstufe { get { return mahnstufe; } internal set { mahnstufe = value; } }

        [Browsable(false)]
        public decimal Mahngebuehr { get { return mahngebuehr; } internal set { mahngebuehr = value; } }

        public decimal Zinsen { get { return zinsen; } internal set { zinsen = value; } }

        #region INotifyPropertyChanged Member

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, e);
        }

        #endregion
    }
}

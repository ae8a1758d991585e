/*
 * Holds one captured entry as an immutable value: accounts, a Gegenkonto flag, gross and net
 * amounts, cost centre, cost unit and text. Every field is readonly and is set only by the
 * internal constructor, so instances can only be created inside this assembly. After construction
 * they are read through getter-only properties.
 */
using System;
using System.Runtime.CompilerServices;
using Vallalia.Data;

namespace Vallalia.Kanzlei.Laufzettel
{
    public sealed class LaufErfassung
    {
        private readonly decimal betrag;
        private readonly bool isGegenkonto;

        private readonly int konto;
        private readonly int konto2;
        private readonly int kostenstelle;
        private readonly int kostentraeger;
        private readonly string erfassungstext;

        #region Konstruktoren

        /// <summary>
        /// The parameter rechnungsNettobetrag is stored as nettoBetrag and exposed through
        /// NettoBetrag. Betrag keeps the separately passed betrag value.
        /// </summary>
        internal LaufErfassung ( int konto, int konto2, Boolean isGegenkonto, decimal betrag, decimal rechnungsNettobetrag, int kostenstelle,
                                int kostentraeger, String erfassungstext )
        {
            this.konto = konto;
            this.konto2        =  konto2;
            this.isGegenkonto  =  isGegenkonto;
            this.betrag        =  betrag;
            // The field is written without this. because its name differs from every parameter; it
            // is declared further down next to its property.
            nettoBetrag         =  rechnungsNettobetrag;
            this.kostenstelle  =  kostenstelle;
            this.kostentraeger =  kostentraeger;
            this.erfassungstext = erfassungstext;
        }

        #endregion

        #region Eigensch.

        public int Konto
        {
            get { return konto; }
        }

        public int Konto2
        {
            get { return konto2; }
        }

        public Boolean IsGegenkonto
        {
            get { return isGegenkonto; }
        }


        public decimal Betrag
        {
            get { return betrag; }
        }

        /// <summary>
        /// This is readonly like the other fields, but it is declared here rather than in the field
        /// block at the top.
        /// </summary>
        private readonly decimal nettoBetrag;

        public decimal NettoBetrag
        {
            get { return nettoBetrag; }
        }

        public int Kostenstelle
        {
            get { return kostenstelle; }
        }

        public int Kostentraeger
        {
            get { return kostentraeger; }
        }

        public string Erfassungstext
        {
            get { return erfassungstext; }
        }

        #endregion
    }
}

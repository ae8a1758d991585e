/*
 * Pairs a fixed asset with its counterpart in the asset module, if there is one, and compares them
 * for each balance view. The object is itself an AfaWirtschaftsgut whose own acquisition bookings
 * hold the values being taken over. Each Check method builds the counterpart's condensed booking
 * for the current period and keeps it for the report properties. It then reports whether the
 * current AfA or the current book value differs.
 */
using System;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Differenzen, die bei der Übernahme der FibuWerte insbesondere beim Zahlungsschluss
    /// zwischen Fibu- und Anlag-Daten festgestellt wurden
    /// Übernahmeweise aus FibuWerten: AfaAccessBewegungData.UebernahmeAus...BetragWert
    /// </summary>
    [Serializable()]
    public class UebernahmeAfaDifferenzWirtschaftsgut : AfaWirtschaftsgut
    {
       #region Fields
        
       /// <summary>
       /// If this or konto is null, the item has no counterpart in the asset module; see
       /// ExistInAnlag.
       /// </summary>
       private AfaWirtschaftsgut wirtschaftsgut;
       private AfaWgKonto konto;
       private AfaBerichtsBuchung buHb;
       private AfaBerichtsBuchung buSb;
       
       #endregion

       #region Constructors
        public UebernahmeAfaDifferenzWirtschaftsgut(AfaWgKonto konto, AfaWirtschaftsgut wg)
       {
            this.konto = konto;
            this.wirtschaftsgut = wg;
       }
       #endregion

       #region Properties
       /// <summary>
       /// An item that is not in the asset module reports number 0. The collection keeps each such
       /// item, as it cannot tell them apart by number.
       /// </summary>
       public override Int64 Nummer
       {
           get 
           {
               if (ExistInAnlag)
                    return this.wirtschaftsgut.Nummer;
               else
                   return (long)0;
           }
       }

       public bool ExistInAnlag
       {
           get 
           {
               if (this.konto == null)
                   return false;

               if (this.wirtschaftsgut == null)
                   return false;

               return true;
                   
           }
       }

       #region Check - Properties

       /// <summary>
       /// Returns true without comparing when this object has no HB acquisition booking, and false
       /// when there is no counterpart or no condensed booking for the period. For imported
       /// bookings, a differing current AfA is copied onto the counterpart's booking, which changes
       /// the counterpart as a side effect; a differing book value only sets the result.
       /// </summary>
       public bool CheckHandleDifferencesHb()
       {
           bool changed = false;

           if (ExistInAnlag)
           {
               // This early return leaves buHb from any earlier call in place.
               if (AnschaffungsbuchungHb == null)
                   return true;

               this.buHb = null;

               // Uses the counterpart's selected period when it has an AccessMandant, otherwise
               // its StammMandant's current AfA period.
               DateTime begin = this.wirtschaftsgut.AccessMandant != null ? this.wirtschaftsgut.AccessMandant.AktSelectedZeitraum.Beginn : this.wirtschaftsgut.StammMandant.AktuellerAfaZeitraum.Beginn;
               DateTime end = this.wirtschaftsgut.AccessMandant != null ? this.wirtschaftsgut.AccessMandant.AktSelectedZeitraum.Ende : this.wirtschaftsgut.StammMandant.AktuellerAfaZeitraum.Ende;

               this.buHb = this.wirtschaftsgut.GetVerdichteteBuchung(begin, end, BetrachtungBilanz.Handelsbilanz,
                   true, AuswertungMonatlichEnum.NichtMonatlich);

               // buHb was cleared above, so AnlagWerteHb now reads null as well.
               if(buHb == null)
                   return false;

               // Sonderbehandlung Impbortwerten bei linearer AfA
               if ((AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Import) &&
                   AnschaffungsbuchungHb.AfaLaufend != this.buHb.AfaLaufend)
               {
                   wirtschaftsgut.AnschaffungsbuchungHb.AfaLaufend = AnschaffungsbuchungHb.AfaLaufend;
                   changed = true;
               }

               if (AnschaffungsbuchungHb.BuchwertAktuell != this.buHb.BuchwertAktuell)
                   changed = true;
          }

           return changed;
       }

        /// <summary>
        /// Same steps as CheckHandleDifferencesHb for the tax balance, writing buSb.
        /// </summary>
        public bool CheckHandleDifferencesSb()
        {
            bool changed = false;

            if (ExistInAnlag)
            {
                if (AnschaffungsbuchungSb == null)
                    return true;

                this.buSb = null;

                DateTime begin = this.wirtschaftsgut.AccessMandant != null ? this.wirtschaftsgut.AccessMandant.AktSelectedZeitraum.Beginn : this.wirtschaftsgut.StammMandant.AktuellerAfaZeitraum.Beginn;
                DateTime end = this.wirtschaftsgut.AccessMandant != null ? this.wirtschaftsgut.AccessMandant.AktSelectedZeitraum.Ende : this.wirtschaftsgut.StammMandant.AktuellerAfaZeitraum.Ende;

                this.buSb = this.wirtschaftsgut.GetVerdichteteBuchung(begin, end, BetrachtungBilanz.Steuerbilanz,
                    true, AuswertungMonatlichEnum.NichtMonatlich);

                if (buSb == null)
                    return false;

                // Sonderbehandlung Impbortwerten bei linearer AfA
                if ((AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Import) &&
                   AnschaffungsbuchungSb.AfaLaufend != this.buSb.AfaLaufend)
                {
                    wirtschaftsgut.AnschaffungsbuchungSb.AfaLaufend = AnschaffungsbuchungSb.AfaLaufend;
                    changed = true;
                }

                if (AnschaffungsbuchungSb.BuchwertAktuell != this.buSb.BuchwertAktuell)
                    changed = true;
            }

            return changed;
        }
        #endregion
       #endregion

       #region Report - Properties
        /// <summary>
        /// Null until a Check call builds a condensed booking, and again after a Check call that
        /// finds none.
        /// </summary>
        public AfaBerichtsBuchung AnlagWerteHb
        {
            get { return buHb; }
        }

        public AfaBerichtsBuchung AnlagWerteSb
        {
            get { return buSb; }
        }
       #endregion
    }
}

/*
 * Keeps a grant's amount and percentage consistent with the acquisition cost (AHK) of its
 * Wirtschaftsgut. Setting Betrag recomputes Prozent, and setting Prozent recomputes Betrag, each
 * using the SB acquisition booking's AHK when it is positive and otherwise the HB booking's AHK.
 * Nothing is recomputed while Initializing is set or when no Wirtschaftsgut is assigned, as after
 * the parameterless constructor.
 */
using System;
using Vallalia.Rechnungswesen;
using Vallalia.Finance.BusinessObjects;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaAfaWgFoerdermittel : WgFoerdermittel
    {
        #region -- Fields ---
        /// <summary>
        /// Source of the AHK used to derive Betrag and Prozent from each other; may be null.
        /// </summary>
        private AfaWirtschaftsgut afawirtschaftsgut;
        #endregion
        #region -- Constructors/Initilaization --
        public AfaAfaWgFoerdermittel()
        { }

        public AfaAfaWgFoerdermittel(AfaWirtschaftsgut wg) : base()
        {
            afawirtschaftsgut = wg;
        }
        #endregion
        #region -- Properties --
        public override decimal Betrag
        {
            get { return base.Betrag; }
            set
            {
                base.Betrag = value;
                //berechnen vom Prozent
                if (!Initializing)
                {
                    if (afawirtschaftsgut != null)
                    {
                        AfaBuchungEStG buchEstg = this.afawirtschaftsgut.AnschaffungsbuchungSb;
                        if (buchEstg != null && buchEstg.AHK > 0)
                        {
                            // Writes through base so this class's Prozent setter is not
                            // re-entered. Example: Betrag 2500 with AHK 10000 gives 25.00.
                            base.Prozent = Math.Round((value / buchEstg.AHK) * 100, 2);
                        }
                        else
                        {
                            AfaBuchung buchHb = this.afawirtschaftsgut.AnschaffungsbuchungHb;
                            if (buchHb != null)
                            {
                                // When neither booking has a positive AHK, Prozent keeps its
                                // previous value.
                                if (buchHb.AHK > 0)
                                    base.Prozent = Math.Round((value / buchHb.AHK) * 100, 2);
                            }
                        }
                    }
                }
            }
        }

        public override decimal Prozent
        {
            get { return base.Prozent; }
            set
            {
                base.Prozent = value;
                if (!Initializing)
                {
                    //berechnen vom Betrag
                    if (this.afawirtschaftsgut != null)
                    {
                        AfaBuchungEStG buchEstg = this.afawirtschaftsgut.AnschaffungsbuchungSb;
                        if (buchEstg != null && buchEstg.AHK > 0)
                        {
                            // Writes through base to avoid re-entering the Betrag override.
                            // Example: AHK 10000 and Prozent 12.5 give 100 × 12.5 = 1250.00.
                            base.Betrag = Math.Round((buchEstg.AHK / 100) * value, 2);
                        }
                        else
                        {
                            AfaBuchung buchHb = this.afawirtschaftsgut.AnschaffungsbuchungHb;
                            if (buchHb != null)
                            {
                                if (buchHb.AHK > 0)
                                    base.Betrag = Math.Round((buchHb.AHK / 100) * value, 2);
                            }
                        }
                    }

                }

            }
        }

        /// <summary>
        /// Empty string when no Foerderer is set, otherwise its GetFullName result.
        /// </summary>
        public String Bezeichnung
        {
            get
            {
                if (Foerderer != null)
                    return  Foerderer.GetFullName();
                else
                    return String.Empty;
            }
        }

        public AfaWirtschaftsgut AfaWirtschaftsgut
        {
            get { return afawirtschaftsgut; }
            // Assigning the Wirtschaftsgut triggers no recomputation; Betrag and Prozent stay as
            // they are until one of them is set again.
            set { afawirtschaftsgut = value; }
        }
        #endregion
    }
}

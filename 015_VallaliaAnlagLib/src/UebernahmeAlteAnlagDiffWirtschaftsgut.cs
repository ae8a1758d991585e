/*
 * Compares, for the target period of a takeover, an asset to be taken over with a comparison
 * asset, once for the commercial balance (Hb) and once for the tax balance (Sb). The constructor
 * runs the Hb check only when the takeover's IsBilmog is set, and always runs the Sb check. Each
 * check condenses the takeover asset's bookings over UebernahmeZielZeitraum and compares the
 * current depreciation and closing book value with the comparison asset's acquisition booking. It
 * stores both sets of values and sets a difference flag. The Diff properties return the takeover
 * value minus the comparison value. The collection in this document uses UebernahmeWg.Nummer to
 * reject duplicates.
 */
using System;
using Vallalia.Rechnungswesen;
using Vallalia.Anlag.Lib;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// <para>
    /// Diff-Element WG für die Überprüfung der Übernahme von Wirtschaftgut aus 
    /// Buchungsprogramm. Neben dem Wirtschaftgut 
    /// das aus dem AAV-Buchungsprogramm stammt werden u.a. die errechneten Abschreibungsbeträge
    /// für das Jahr ermittelt und das Differenz zu dem Wirtschaftsgut im Buchungsprogramm
    /// angezeigt.
    /// </para>
    /// </summary>
    [Serializable]
    public class UebernahmeAlteAnlagDiffWirtschaftsgut
    {

        #region Private Member

        /// <summary>
        /// wgUebernahme supplies the bookings that are condensed, while wgVergleich only supplies
        /// its acquisition bookings as the reference.
        /// </summary>
        private AfaWirtschaftsgut wgUebernahme;
        private AfaWirtschaftsgut wgVergleich;
        /// <summary>
        /// These hold the last condensed bookings from the checks and stay null until a check runs.
        /// </summary>
        private AfaBerichtsBuchung buHb;
        private AfaBerichtsBuchung buSb;

        private bool hasDiffHb;
        private bool hasDiffSb;
        /// <summary>
        /// These stay zero when the matching check returns early, and for Hb when IsBilmog is
        /// false.
        /// </summary>
        private decimal ubernahmeAfaLfdHb;
        private decimal vergleichAfaLfdHb;
        private decimal uebernahmeBuchwertEndeWjHb;
        private decimal vergleichBuchwertEndeWjHb;

        private decimal ubernahmeAfaLfdSb;
        private decimal vergleichAfaLfdSb;
        private decimal uebernahmeBuchwertEndeWjSb;
        private decimal vergleichBuchwertEndeWjSb;

        /// <summary>
        /// konto may be null, in which case KontoNummer returns null.
        /// </summary>
        private AfaWgKonto konto;
        private AnlagUebernahme uebernahme;

        #endregion

        #region Konstruktoren
        

        /// <summary>
        /// Hauptkonstrukor
        /// </summary>
        /// <param name="uebernahme">Übernahme</param>
        /// <param name="wgUebernahme">Zu Übernehmendes Wirtschaftsgut</param>
        /// <param name="wgVergleich">Vergleichs-Wirtschaftsgut</param>
        /// <param name="konto">Konto</param>
        public UebernahmeAlteAnlagDiffWirtschaftsgut(AnlagUebernahme uebernahme, AfaWirtschaftsgut wgUebernahme, AfaWirtschaftsgut wgVergleich, AfaWgKonto konto)
                                                  
        {
            // Only uebernahme is checked for null. Both assets and konto are stored as given.
            if(uebernahme == null)
            {
                throw new ArgumentNullException("uebernahme");
            }
            this.wgUebernahme = wgUebernahme;
            this.wgVergleich = wgVergleich;
            this.konto = konto;
            this.uebernahme = uebernahme;
            // Hb is checked before Sb, and the two checks are independent. Without IsBilmog,
            // HasDiffHb stays false and all Hb values stay zero.
            if (uebernahme.IsBilmog)
            {
                CheckHandleDifferencesHb();
            }
            CheckHandleDifferencesSb();           
        }

        #endregion
        
        #region Properties

        public AfaWirtschaftsgut UebernahmeWg
        {
            get
            {
                return this.wgUebernahme;
            }
        }


        public AfaWirtschaftsgut VergleichsWg
        {
            get
            {
                return this.wgVergleich;
            }
        }

        /// <summary>
        /// true, falls ein Unterschied HB in den Auswertungen vorliegt
        /// </summary>
        public bool HasDiffHb
        {
            // The stored flag is returned, not recomputed.
            get
            {
                return hasDiffHb;
            }
            // A value set here holds only until the next call to CheckHandleDifferencesHb, which
            // resets the flag first.
            set
            {
                this.hasDiffHb = value;
            }
        }

        /// <summary>
        /// true, falls ein Unterschied SB in den Auswertungen vorliegt
        /// </summary>
        public bool HasDiffSb
        {
            get
            {
                return hasDiffSb;
            }
            set
            {
                this.hasDiffSb = value;
            }
        }


        /// <summary>
        /// Abschreibungsbetrag im Jahr
        /// </summary>        
        public decimal UebernahmeAfaLfdHb
        {
            get
            {
                return this.ubernahmeAfaLfdHb;
            }
        }

        /// <summary>
        /// Abschreibungsbetrag im Jahr
        /// </summary>        
        public decimal VergleichAfaLfdHb
        {
            get
            {
                return this.vergleichAfaLfdHb;
            }
        }


        /// <summary>
        /// Abschreibungsbetrag im Jahr
        /// </summary>        
        public decimal DiffUebernahmeVerleichAfaLfdHb
        {
            get
            {
                // The result is positive when the takeover depreciates more. For example, 1200 -
                // 1000 = 200.
                return this.UebernahmeAfaLfdHb - this.VergleichAfaLfdHb;
            }
        }

        /// <summary>
        /// Buchwert HB Ende Jahr
        /// </summary>        
        public decimal UebernahmeBuchwertEndeWjHb
        {
            get
            {
                return this.uebernahmeBuchwertEndeWjHb;
            }
        }

        /// <summary>
        /// Buchwert HB Ende Jahr
        /// </summary>        
        public decimal VergeichBuchwertEndeWjHb
        {
            get
            {
                return this.vergleichBuchwertEndeWjHb;
            }
        }

        /// <summary>
        /// Diff-Buchwert Ende WJ
        /// </summary>        
        public decimal DiffUebernahmeVerleichRbwHb
        {
            get
            {
                // For example, a takeover closing value of 500 against a comparison value of 450
                // gives 50.
                return this.UebernahmeBuchwertEndeWjHb - this.VergeichBuchwertEndeWjHb;
            }
        }

        /// <summary>
        /// Abschreibungsbetrag im Jahr
        /// </summary>        
        public decimal UebernahmeAfaLfdSb
        {
            get
            {
                return this.ubernahmeAfaLfdSb;
            }
        }

        /// <summary>
        /// Abschreibungsbetrag im Jahr
        /// </summary>        
        public decimal VergleichAfaLfdSb
        {
            get
            {
                return this.vergleichAfaLfdSb;
            }
        }


        /// <summary>
        /// Abschreibungsbetrag im Jahr
        /// </summary>        
        public decimal DiffUebernahmeVerleichAfaLfdSb
        {
            get
            {
                // This is the Sb counterpart of DiffUebernahmeVerleichAfaLfdHb and uses the values
                // stored by the Sb check.
                return this.UebernahmeAfaLfdSb - this.VergleichAfaLfdSb;
            }
        }

        /// <summary>
        /// Buchwert SB Ende Jahr
        /// </summary>        
        public decimal UebernahmeBuchwertEndeWjSb
        {
            get
            {
                return this.uebernahmeBuchwertEndeWjSb;
            }
        }

        /// <summary>
        /// Buchwert SB Ende Jahr
        /// </summary>        
        public decimal VergeichBuchwertEndeWjSb
        {
            get
            {
                return this.vergleichBuchwertEndeWjSb;
            }
        }

        /// <summary>
        /// Diff Buchwert SB Ende WJ
        /// </summary>        
        public decimal DiffUebernahmeVerleichRbwSb
        {
            get
            {
                // This is the Sb counterpart of DiffUebernahmeVerleichRbwHb.
                return this.UebernahmeBuchwertEndeWjSb - this.VergeichBuchwertEndeWjSb;
            }
        }


        /// <summary>
        /// Liefert die Wirtschaftsgutbezeichnung
        /// </summary>
        public string Bezeichnung
        {
            get
            {
                // The name and number always come from the takeover asset, never from the
                // comparison asset.
                return this.wgUebernahme.Bezeichnung;
            }
        }


        /// <summary>
        /// Liefert die Wirtschaftsgutnummer
        /// </summary>
        public long Nummer
        {
            get
            {
                return this.wgUebernahme.Nummer;
            }
        }


        /// <summary>
        /// Liefert die Kontonummer
        /// </summary>
        public long? KontoNummer
        {
            get
            {
                if (this.konto == null)
                {
                    return null;
                }
                return this.konto.Kontonummer;
            }
        }

    #endregion

        /// <summary>
        /// Recomputes HasDiffHb and the Hb values from current data, so it can be called again
        /// after the assets change.
        /// </summary>
        public void CheckHandleDifferencesHb()
        {
            // The flag is reset first so that it reflects only this run.
            this.hasDiffHb = false;

            // A missing Hb acquisition booking on the takeover asset marks a difference up front.
            if (this.wgUebernahme.AnschaffungsbuchungHb == null)
            {
                hasDiffHb = true;
            }
            buHb = null;      
            // The takeover asset's Hb bookings are condensed over the takeover target period,
            // passing true, false, false for the remaining options.
            buHb = wgUebernahme.GetVerdichteteBuchung(this.uebernahme.UebernahmeZielZeitraum.Beginn,
                this.uebernahme.UebernahmeZielZeitraum.Ende, BetrachtungBilanz.Handelsbilanz, true, false, false);
            // Without a condensed booking the flag is cleared, even if the previous step set it.
            // The stored values are left unchanged.
            if (buHb == null)
            {
                hasDiffHb = false;
                return;
            }

            ubernahmeAfaLfdHb = buHb.AfaLaufend;
            // The comparison values come from the comparison asset's acquisition booking, not from
            // a condensed booking.
            vergleichAfaLfdHb = wgVergleich.AnschaffungsbuchungHb.AfaLaufend;
            uebernahmeBuchwertEndeWjHb = buHb.BuchwertAktuell;
            vergleichBuchwertEndeWjHb = wgVergleich.AnschaffungsbuchungHb.BuchwertAktuell;

            //30.6.2014 INHAFO 3616 : Abgeschrieben nur im Übernahmejahr prüfen
            if (this.wgUebernahme.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AbgeschriebenestWirtschaftsgut
                && this.vergleichAfaLfdHb != this.ubernahmeAfaLfdHb)
            {
                // For an asset booked as fully written off, any difference in current depreciation
                // counts, for example 0 against 50.
                hasDiffHb = true;
            }

            //30.6.2014 INHAFO 3616 : Vorprogrammdaten nur im Übernahmejahr prüfen
            if (this.wgUebernahme.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.NichtAbgeschriebenWirtschaftsgut
                && wgUebernahme.AusVorprogramm
                && this.vergleichAfaLfdHb != this.ubernahmeAfaLfdHb)
            {
                // For an asset that is not written off, a depreciation difference counts only when
                // the asset comes from the previous program (AusVorprogramm).
                hasDiffHb = true;
            }            
            // A different closing book value always counts, whatever the booking type, for example
            // 400.00 against 400.01.
            if (this.vergleichBuchwertEndeWjHb != this.uebernahmeBuchwertEndeWjHb)
            {
                hasDiffHb = true;
            }

        }


        /// <summary>
        /// This is the same procedure as the Hb check, but it uses the Steuerbilanz view and the Sb
        /// acquisition bookings, and it sets only HasDiffSb and the Sb values.
        /// </summary>
        public void CheckHandleDifferencesSb()
        {
            this.hasDiffSb = false;

            if (this.wgUebernahme.AnschaffungsbuchungSb == null)
            {
                hasDiffSb = true;
            }

            buSb = null;            
            buSb = wgUebernahme.GetVerdichteteBuchung(this.uebernahme.UebernahmeZielZeitraum.Beginn,
                this.uebernahme.UebernahmeZielZeitraum.Ende, BetrachtungBilanz.Steuerbilanz, true, false, false);
            if (buSb == null)
            {
                // As with Hb, a missing condensed booking clears the flag that may have been set
                // just before.
                hasDiffSb = false;
                return;
            }

            ubernahmeAfaLfdSb = buSb.AfaLaufend;
            vergleichAfaLfdSb = wgVergleich.AnschaffungsbuchungSb.AfaLaufend;
            uebernahmeBuchwertEndeWjSb = buSb.BuchwertAktuell;
            vergleichBuchwertEndeWjSb = wgVergleich.AnschaffungsbuchungSb.BuchwertAktuell;

            //30.6.2014 INHAFO 3616 : Abgeschrieben nur im Übernahmejahr prüfen
            if (this.wgUebernahme.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.AbgeschriebenestWirtschaftsgut
                && this.vergleichAfaLfdSb != this.ubernahmeAfaLfdSb)
            {
                hasDiffSb = true;
            }

            //30.6.2014 INHAFO 3616 : Vorprogrammdaten nur im Übernahmejahr prüfen
            if (this.wgUebernahme.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.NichtAbgeschriebenWirtschaftsgut
                && wgUebernahme.AusVorprogramm
                && this.vergleichAfaLfdSb != this.ubernahmeAfaLfdSb)
            {
                hasDiffSb = true;
            }   


            // A closing-value mismatch flags a difference in every case, independent of the two
            // depreciation rules above.
            if (this.vergleichBuchwertEndeWjSb != this.uebernahmeBuchwertEndeWjSb)
            {
                hasDiffSb = true;
            }

        }

    }       

}

/*
 * Holds additional statistical data of a mandant for one Zeitraum, such as staff count, area
 * figures, branch and interval. Most properties simply store the set value. Mandantennummer and
 * BeraterNr are instead computed on each read.
 */
using Vallalia.Common;
using Vallalia.Config;
using Vallalia.Context;
using System;

namespace Vallalia.Stamm
{
    [Serializable()]
    public class MandantZusatzInfo
    {
        private readonly Mandant mandant = null;
        private int anzArb;
        private int ortsGroesse;
        private MandantIntervall intervall;
        private int verkaufsFlaeche;
        private int gesFlaeche;
        private MandantBranche branche;
        private string beraterNr = null;
        /// <summary>
        /// Defaults to the date on which the object was created; Jahr stays 0 until it is set.
        /// </summary>
        private DateTime erfDatum = DateTime.Today;
        private int zeitraumNr;
        private int jahr;
        
        public MandantZusatzInfo(Mandant Mandant, int ZeitraumNr)
        {
            this.mandant = Mandant;
            // The Zeitraum number is only stored; the constructor does not check it against the
            // mandant.
            this.zeitraumNr = ZeitraumNr;
        }
                
        /// <summary>
        /// Reads the number from the mandant given to the constructor on each call.
        /// </summary>
        public int Mandantennummer
        {
            get { return (int)(mandant.Nummer); }
        }

        public int AnzArb
        {
            get { return this.anzArb; }
            set { this.anzArb = value; }
        }
        public int OrtsGroesse
        {
            get { return this.ortsGroesse; }
            set { this.ortsGroesse = value; }
        }
        public int VerkaufsFlaeche
        {
            get { return this.verkaufsFlaeche; }
            set { this.verkaufsFlaeche = value; }
        }
        public int GesFlaeche
        {
            get { return this.gesFlaeche; }
            set { this.gesFlaeche = value; }
        }
        public MandantBranche Branche
        {
            get { return this.branche; }
            set { this.branche = value; }
        }
        public MandantIntervall Intervall
        {
            get { return this.intervall; }
            set { this.intervall = value; }
        }
        public string BeraterNr
        {
            get
            {
                // Taken on each read from the license customer number of the central drive, with
                // every hyphen removed, so a value such as 12-345 is returned as 12345.
                return VallaliaLizenz.Kundennummer(Winmenue.ZentralesLaufwerk).ToString().Replace("-", "");
            }
            set { this.beraterNr = value; }
        }
        public DateTime ErfDatum
        {
            get { return erfDatum; }
            set { erfDatum = value; }
        }
        public int ZeitraumNr
        {
            get { return this.zeitraumNr; }
            set { this.zeitraumNr = value; }
        }
        public int Jahr
        {
            get { return this.jahr; }
            set { this.jahr = value; }
        }

    }
}

using System;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// One raw posting record of an asset; several of these, for HB and SB, are merged by
    /// ContaxBuchungCollection.GenerateUebernahmebuchung.
    /// </summary>
    [System.Serializable]
    public class ContaxBuchung
    {
        /// <summary>
        /// Berater aus ContaxImport
        /// </summary>
        public int Berater { get; set; }

        /// <summary>
        /// Mandant aus ContaxImport
        /// </summary>
        public int Mandant { get; set; }

        /// <summary>
        /// Filiale aus ContaxImport
        /// </summary>
        public int Filiale { get; set; }

        /// <summary>
        /// Jahr aus ContaxImport
        /// </summary>
        public int Jahr { get; set; }

        /// <summary>
        /// Gruppe (AfaArt) aus ContaxImport
        /// </summary>
        public int Gruppe { get; set; }

        /// <summary>
        /// eindeutige Inventarnummer aus ContaxImport
        /// </summary>
        public int Inventarnummer { get; set; }

        /// <summary>
        /// Satzart aus ContaxImport
        /// </summary>
        public ContaxSatzart Satzart { get; set; }
       
        /// <summary>
        /// Buchungsart (Afa, Zuschreibung, AhK) aus ContaxImport
        /// </summary>
        public int Buchungsart { get; set; }

        /// <summary>
        /// AnschaffungsHerstellungskosten aus ContaxImport
        /// Diese Summe wird fortgeschrieben.
        /// </summary>
        public decimal Ahk { get; set; }

        /// <summary>
        /// Anschaffungsdatum aus ContaxImport
        /// </summary>
        public DateTime Anschaffungsdatum { get; set; }

        /// <summary>
        /// Art - der AHK - Abgang.
        /// 10 entspricht einer AbgangsBuchungsart
        /// 20 entspricht einer UmgliederungsBuchungsart
        /// </summary>
        public int AhkAbgangArt { get; set; }

        /// <summary>
        /// Abgangsbetrag (AHK - Abgang) aus ContaxImport
        /// </summary>
        public decimal AhkAbgangsbetrag { get; set; }

        /// <summary>
        /// AfaKum aus ContaxImport
        /// </summary>
        public decimal AfaKum { get; set; }

        /// <summary>
        /// AfaJahr aus ContaxImport - ist die Summe der AfaMonate
        /// </summary>
        public decimal AfaJahr { get; set; }

        /// <summary>
        /// Zuschreibung aus ContaxImport
        /// </summary>
        public decimal Zuschreibung { get; set; }

        /// <summary>
        /// Bemessungsgrundlage aus ContaxImport
        /// </summary>
        public decimal Bemessungsgrundlage { get; set; }

        /// <summary>
        /// Restbuchwert aus ContaxImport
        /// </summary>
        public decimal Restbuchwert { get; set; }

        /// <summary>
        /// Betrachtungsmerkmal angelehnt an VALLALIA ab Version 2.6
        /// Ist true, dann handelt es sich um einen Buchungssatz, der sich auf die Handelsbilanz bezieht
        /// </summary>
        public bool IsHb
        {
            get
            {
                // The normal and the special depreciation record types both count as commercial
                // balance; IsHb and IsSb are never both true for one record.
                return Satzart == ContaxSatzart.Handelsrechtlich || Satzart == ContaxSatzart.SonderAfaHandelsrechtlich;
            }
        }

        /// <summary>
        /// Betrachtungsmerkmal angelehnt an VALLALIA ab Version 2.6
        /// Ist true, dann handelt es sich um einen Buchungssatz, der sich auf die Steuerbilanz bezieht
        /// </summary>
        public bool IsSb
        {
            get
            {
                // A Satzart outside these four values makes both IsHb and IsSb false.
                return Satzart == ContaxSatzart.Steuerlich || Satzart == ContaxSatzart.SonderAfaSteuerlich;
            }
        }

        /// <summary>
        /// Buchungsdatum aus ContaxImport
        /// </summary>
        public DateTime Buchungsdatum { get; set; }
        
        /// <summary>
        /// AfaProzentsatz
        /// </summary>
        public decimal AfaProzentsatz { get; set; }

        /// <summary>
        /// Ist true, wenn es sich bei der ContaxBuchung um einen Vollabgang handelt.
        /// Ansonsten false
        /// </summary>
        public bool IsVollabgang
        {
            get
            {
                // Only posting types 45, 46 and 47 count as full disposal; a partial disposal
                // through AhkAbgangsbetrag does not.
                return this.Buchungsart == 45 || this.Buchungsart == 46 || this.Buchungsart == 47;
            }
        }
    }
}

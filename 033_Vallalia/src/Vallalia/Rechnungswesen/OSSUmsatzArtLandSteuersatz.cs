/*
 * Pairs an OSS Umsatzart with a country name, ISO code and tax rate, all fixed by the constructor;
 * only Id and BestimmungslandId can be changed afterwards.
 */
namespace Vallalia.Rechnungswesen
{

    [System.Serializable()]
    public class OSSUmsatzArtLandSteuersatz
    {

        public OSSUmsatzArtLandSteuersatz(SondermeldungOSSUmsatzArten umsatzart, string landName, string landIso, decimal steuersatz,
            long id, long bestimmungslandId)
        {
            Umsatzart = umsatzart;
            LandName = landName;
            LandIso = landIso;
            Steuersatz = steuersatz;
            Id = id;
            BestimmungslandId = bestimmungslandId;
        }

        #region properties 
        public SondermeldungOSSUmsatzArten Umsatzart { get; }

        /// <summary>
        /// Unlike the descriptive values, the two ids have setters, so they can be reassigned after
        /// construction.
        /// </summary>
        public long Id { get; set; }

        public long BestimmungslandId { get; set; } 

        public string LandIso { get; }

        public string LandName { get;}

        public decimal Steuersatz { get; }

        #endregion

    }
}

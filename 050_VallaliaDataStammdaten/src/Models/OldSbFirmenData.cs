using System;

namespace Vallalia.Data.Stammdaten.Models
{
    /// <summary>
    /// Kapselt die Daten einer Firmen aus der alten SB-Personalisierung.
    /// </summary>
    public class OldSbFirmenData : IOldSbFirmenData
    {
        /// <summary>
        /// Load state of the company record. It is set from outside; this class never changes it.
        /// </summary>
        public enum LoadState
        {
            None,
            Unavailable,
            Loading,
            Loaded
        }

        #region Constructors

        /// <summary>
        /// The passed objects are stored as given, with no null check. A null firma later shows up
        /// as IsFirmaDbAvailable returning false through the catch.
        /// </summary>
        public OldSbFirmenData(DrariRia.Sachbearbeiter sachbearbeiter, DrariRia.SBFirmen firma, string laufwerk)
        {
            Sachbearbeiter = sachbearbeiter;
            Firma = firma;
            Laufwerk = laufwerk;            
        }

        #endregion

        #region Properties

        /// <summary>
        /// Ermittelten Status der Firma.
        /// </summary>
        public LoadState State { get; set; }

        /// <summary>
        /// Sachbearbeiter der alten SB-Personalisierung.
        /// </summary>
        public DrariRia.Sachbearbeiter Sachbearbeiter
        {
            get;
        }

        /// <summary>
        /// <see cref="SBFirmen"/> der alten SB-Personalisierung.
        /// </summary>
        public DrariRia.SBFirmen Firma
        {
            get;
        }
        /// <summary>
        /// Der beim käuflichen Erwerb verwendet Laufwerksbuchstabe.
        /// </summary>
        public string Laufwerk
        {
            get;
        }

        /// <summary>
        /// Alter Sachbearbeiter aus der SBENTWICKLUNG.mdb.
        /// </summary>
        public object OldSb
        {
            get { return oldSb; }
            set { oldSb = value; }
        }

        /// <summary>
        /// Gibt an, ob der Sachbearbeiter für die bezogen Firma den Status des Kanzleiinhabers besitzt.
        /// </summary>
        public bool IsKanzleiinhaber { get; set; }

        /// <summary>
        /// Gibt an, ob der Sachbearbeiter für die bezogen Firma den Status des Teamleiters besitzt.
        /// </summary>
        public bool IsTeamleiter { get; set; }


        #endregion

        #region Fields

        /// <summary>
        /// Null until IsFirmaDbAvailable is first read. After that it holds the cached result.
        /// </summary>
        private bool? isFirmaDbAvailable;
        private object oldSb;

        #endregion

        #region Implementation of IOldSbFirmenData

        /// <summary>
        /// Gibt an, ob die Firmen-Datenbank von der Datenquelle aus zu erreichen ist.
        /// </summary>
        public bool IsFirmaDbAvailable
        {
            get
            {
                // The check runs only once and its result is cached. Later changes to Firma or its
                // paths are not picked up.
                if (!isFirmaDbAvailable.HasValue)
                {
                    try
                    {
                        // The database counts as reachable only if an Access path is set, the
                        // import id is not empty, and the import id equals the id derived from the
                        // path.
                        if (string.IsNullOrEmpty(Firma.Firma.AccessPfad) || Firma.Firma.ImportKennung == Guid.Empty ||
                            Firma.Firma.ImportKennung != Firma.Firma.KennungFromPath)
                        {
                            isFirmaDbAvailable = false;
                        }
                        else
                        {
                            isFirmaDbAvailable = true;
                        }
                    }
                    catch
                    {
                        // Any exception during the check, such as a null Firma, counts as
                        // unavailable, and that result is cached as well.
                        isFirmaDbAvailable = false;
                    }
                }

                return isFirmaDbAvailable.Value;
            }
        }

        #endregion
    }
}

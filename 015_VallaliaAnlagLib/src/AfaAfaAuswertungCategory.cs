/*
 * Serializable holder for a single name string, which AfaAfaAuswertungBase uses as its category;
 * the name stays null until Bezeichnung is set.
 */
using System;

namespace Vallalia.Anlag.Lib
{
    [Serializable()]
    internal class AfaAfaAuswertungCategory 
    {
        #region Fields

        private string bezeichnung;

        #endregion

        #region Constructor
             
        public AfaAfaAuswertungCategory()
            : base()
        {
        }
        #endregion

        #region Properties

        public string Bezeichnung
        {
            get { return bezeichnung; }
            set { bezeichnung = value; }
        }

        #endregion

    }
}

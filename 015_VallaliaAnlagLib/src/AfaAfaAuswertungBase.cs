/*
 * Holds the settings for one AfaAfaAuswertung: a name, the category it belongs to, a
 * BetrachtungBilanz value and the PaperKind used for printing. It is a serializable data holder
 * with plain get and set properties. The parameterless constructor sets nothing, so the string and
 * category start as null and both enums start at their default value until set.
 */
using System.Drawing.Printing;
using System;
namespace Vallalia.Anlag.Lib
{
    [Serializable()]
    internal class  AfaAfaAuswertungBase 
    {
        #region Fields

        private AfaAfaAuswertungCategory category;
        private BetrachtungBilanz bilanzart;
        private string bezeichnung;
        private PaperKind papierart;

        #endregion

        #region Constructors        
        public AfaAfaAuswertungBase()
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

        public AfaAfaAuswertungCategory Category
        {
            get { return category; }
            set { category = value; }
        }

        public BetrachtungBilanz Bilanzart
        {
            get { return bilanzart; }
            set { bilanzart = value; }
        }

        public PaperKind Papierart
        {
            get { return papierart; }
            set { papierart = value; }
        }

        #endregion
    }
}

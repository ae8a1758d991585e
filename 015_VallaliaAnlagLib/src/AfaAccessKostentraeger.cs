/*
 * A serializable data holder for one Kostentraeger: number, Bezeichnung, FremdBezeichnung and
 * Suchname, each a plain get/set property with no checks.
 */
using System;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaAccessKostentraeger
    {
        private int nummer;
        private string bezeichnung;
        /// <summary>
        /// Stored independently of Bezeichnung; neither value is derived from the other, and both
        /// start as null.
        /// </summary>
        private string fremdBezeichnung;
        private string suchname;
        public AfaAccessKostentraeger()
        {
        }

        public int Nummer
        {
            get { return nummer; }
            set { nummer = value; }
        }

        public string Bezeichnung
        {
            get { return bezeichnung; }
            set { bezeichnung = value; }
        }

        public string FremdBezeichnung
        {
            get { return fremdBezeichnung; }
            set { fremdBezeichnung = value; }
        }

        public string Suchname
        {
            get { return suchname; }
            set { suchname = value; }
        }
    } // end of class
} // end of namespace

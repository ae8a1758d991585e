/*
 * A serializable data holder for one Kostenstelle: number, start date, Bezeichnung and Suchname,
 * each a plain get/set property over a private field with no checks.
 */
using System;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaAccessKostenstelle
    {
        private int nummer;
        /// <summary>
        /// Reads DateTime.MinValue until it is set; the strings start as null.
        /// </summary>
        private DateTime beginnKostenstelle;
        private string bezeichnung;
        private string suchname;
        public AfaAccessKostenstelle()
        {
        }

        public int Nummer
        {
            get { return nummer; }
            set { nummer = value; }
        }

        public DateTime BeginnKostenstelle
        {
            get { return beginnKostenstelle; }
            set { beginnKostenstelle = value; }
        }

        public string Bezeichnung
        {
            get { return bezeichnung; }
            set { bezeichnung = value; }
        }

        public string Suchname
        {
            get { return suchname; }
            set { suchname = value; }
        }
    } // end of class
} // end of namespace

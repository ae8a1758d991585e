/*
 * Land is a plain serializable record for one row of the Laender table, with one property per
 * loaded column and no validation in any setter. LaenderManager fills its properties after
 * construction. The debugger shows each instance as its Kennung, Vorwahl and Bezeichnung.
 */
using System;
using System.Diagnostics;

namespace Vallalia.Stamm
{
    [Serializable()]
    [DebuggerDisplay( "{Kennung} - {Vorwahl}- {Bezeichnung}" )]
    public class Land
    {
        private string kennung;
        private string bezeichnung;
        private string vorwahl;
        private bool egLand;
        private string waehrungBezeichnung;
        private string waehrungKuerzel;
        private string postfachBezeichnung;

        /// <summary>
        /// LoadLaender&lt;T&gt; needs this public parameterless constructor to satisfy its new()
        /// constraint. Subtypes used there must provide one too.
        /// </summary>
        public Land()
        {
        }

        /// <summary>
        /// LaenderManager uses Kennung as the dictionary key, so a null or duplicate value breaks
        /// loading even though this setter accepts anything.
        /// </summary>
        public string Kennung
        {
            get
            {
                return kennung;
            }
            set
            {
                kennung = value;
            }
        }

        public string Bezeichnung
        {
            get
            {
                return bezeichnung;
            }
            set
            {
                bezeichnung = value;
            }
        }

        public string Vorwahl
        {
            get
            {
                return vorwahl;
            }
            set
            {
                vorwahl = value;
            }
        }

        /// <summary>
        /// This is read with a boolean getter from the KennzeichenEGLand column and defaults to
        /// false.
        /// </summary>
        public bool EGLand
        {
            get
            {
                return egLand;
            }
            set
            {
                egLand = value;
            }
        }

        public string WaehrungBezeichnung
        {
            get
            {
                return waehrungBezeichnung;
            }
            set
            {
                waehrungBezeichnung = value;
            }
        }

        public string WaehrungKuerzel
        {
            get
            {
                return waehrungKuerzel;
            }
            set
            {
                waehrungKuerzel = value;
            }
        }

        public string PostfachBezeichnung
        {
            get
            {
                return postfachBezeichnung;
            }
            set
            {
                postfachBezeichnung = value;
            }
        }
    }
}

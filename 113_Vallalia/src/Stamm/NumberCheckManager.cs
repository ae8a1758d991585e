/*
 * Declares two mutable property bags, UebernahmeInfoMandant and UebernahmeInfoAdresse, with no
 * behaviour beyond field-backed getters and setters. Both carry Adresscode, AdressTyp,
 * QuellBerater and QuellNr. The first adds a uint ZielNr, and the second adds two strings,
 * QuellCode and QuellAdressCode. Nothing here validates or relates the values, so keeping them
 * consistent is left to the code that fills them.
 */
using Vallalia.Data;
using System;

namespace Vallalia.Stamm
{
    public class UebernahmeInfoMandant
    {
        /// <summary>
        /// Stays null until the setter is called, as do the other string fields.
        /// </summary>
        string _adresscode;

        int _adressTyp;

        int _quellBerater;

        uint _quellNr;
        /// <summary>
        /// An unset QuellNr or ZielNr reads as 0.
        /// </summary>
        uint _zielNr;

        public string Adresscode
        {
            get { return _adresscode; }
            set { _adresscode = value; }
        }

        public int AdressTyp
        {
            get { return _adressTyp; }
            set { _adressTyp = value; }
        }

        public int QuellBerater
        {
            get { return _quellBerater; }
            set { _quellBerater = value; }
        }

        /// <summary>
        /// uint is not CLS-compliant, so this property may be unusable from languages without
        /// unsigned types.
        /// </summary>
        [CLSCompliant(false)]
        public uint QuellNr
        {
            get { return _quellNr; }
            set { _quellNr = value; }
        }

        [CLSCompliant(false)]
        public uint ZielNr
        {
            get { return _zielNr; }
            set { _zielNr = value; }
        }
    }

    public class UebernahmeInfoAdresse
    {
        string _adresscode;

        int _adressTyp;

        int _quellBerater;

        uint _quellNr;

        string _quellCode;
        string _quellAdressCode;

        public string Adresscode
        {
            get { return _adresscode; }
            set { _adresscode = value; }
        }

        public int AdressTyp
        {
            get { return _adressTyp; }
            set { _adressTyp = value; }
        }

        public int QuellBerater
        {
            get { return _quellBerater; }
            set { _quellBerater = value; }
        }

        [CLSCompliant(false)]
        public uint QuellNr
        {
            get { return _quellNr; }
            set { _quellNr = value; }
        }

        public string QuellCode
        {
            get { return _quellCode; }
            set { _quellCode = value; }
        }

        public string QuellAdressCode
        {
            get { return _quellAdressCode; }
            set { _quellAdressCode = value; }
        }
    }
}

/*
 * Holds the plain booking fields that DtausLog inherits: AgBlz and AgKto, Bic and Iban, Betrag,
 * Skonti and SkontiSatz, Belegnummer, three dates and a number of numeric and text codes. It has
 * no logic of its own, only get and set properties over private fields. DtausLog orders its
 * records only by the Belegdatum, Datum and UebernahmeDatum held here.
 */
using System;

namespace Vallalia.Fibu.Clearing
{
    internal class DtausLogHilfe
    {
        private long agBlz = 0;
        private long agKto = 0;
        private string bic;
        private string iban;
        /// <summary>
        /// Belegdatum, Datum and UebernahmeDatum are not initialised, so an unset date stays
        /// DateTime.MinValue and counts as the oldest in both of DtausLog's orderings.
        /// </summary>
        private DateTime belegdatum;
        private string belegnummer;
        /// <summary>
        /// Betrag and Skonti are decimal, so they keep exact decimal fractions without binary
        /// rounding.
        /// </summary>
        private decimal betrag = 0;
        private DateTime datum;
        /// <summary>
        /// The uint fields cannot hold negative values, and assigning a negative int to one needs
        /// an explicit cast.
        /// </summary>
        private uint erfassungsnummer = 0;
        private uint solmerex = 0;
        private uint ktr = 0;
        private string kZ;
        private uint kz13b = 0;
        private uint lfdNr = 0;
        private uint persKtoNr = 0;
        private string quelle;
        private double schecknummer = 0;
        private decimal skonti = 0;
        private uint stSchl = 0;
        private DateTime uebernahmeDatum;
        private uint zeitraumsnummer = 0;
        private float skontiSatz = 0;
        private int kzEuro = 0;
        private int uebernahmeKz = 0;


        public long AgBlz { get => agBlz; set => agBlz = value; }
        public long AgKto { get => agKto; set => agKto = value; }
        public string Bic { get => bic; set => bic = value; }
        public string Iban { get => iban; set => iban = value; }
        public DateTime Belegdatum { get => belegdatum; set => belegdatum = value; }
        public string Belegnummer { get => belegnummer; set => belegnummer = value; }
        public decimal Betrag { get => betrag; set => betrag = value; }
        public DateTime Datum { get => datum; set => datum = value; }
        public uint Erfassungsnummer { get => erfassungsnummer; set => erfassungsnummer = value; }
        public uint Solmerex { get => solmerex; set => solmerex = value; }
        public uint Ktr { get => ktr; set => ktr = value; }
        public string KZ { get => kZ; set => kZ = value; }
        public uint Kz13b { get => kz13b; set => kz13b = value; }
        public uint LfdNr { get => lfdNr; set => lfdNr = value; }
        public uint PersKtoNr { get => persKtoNr; set => persKtoNr = value; }
        public string Quelle { get => quelle; set => quelle = value; }
        public double Schecknummer { get => schecknummer; set => schecknummer = value; }
        public decimal Skonti { get => skonti; set => skonti = value; }
        public uint StSchl { get => stSchl; set => stSchl = value; }
        public DateTime UebernahmeDatum { get => uebernahmeDatum; set => uebernahmeDatum = value; }
        public uint Zeitraumsnummer { get => zeitraumsnummer; set => zeitraumsnummer = value; }
        public float SkontiSatz { get => skontiSatz; set => skontiSatz = value; }
        public int KzEuro { get => kzEuro; set => kzEuro = value; }
        public int UebernahmeKz { get => uebernahmeKz; set => uebernahmeKz = value; }

        /// <summary>
        /// Anzahl is the only counter that starts at 1 instead of 0, so a newly created record
        /// already counts as one.
        /// </summary>
        private int anzahl = 1;
        public int Anzahl { get => anzahl; set => anzahl = value; }
    }
}

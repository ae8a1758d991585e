using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Informationen über geleistete Zinsen
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public struct MandKreditInfo
    {
        /// <summary>
        /// MandKreditInfo ohne Nullbelegung
        /// </summary>
        public static readonly MandKreditInfo Empty;
        /// <summary>
        /// Empty has every count and the account number set to zero.
        /// </summary>
        private ulong kontonummer;
        /// <summary>
        /// Counts are ushort; a period longer than 65535 days would overflow them.
        /// </summary>
        private ushort ueberTage;
        /// <summary>
        /// Longest run of consecutive days with a balance below zero.
        /// </summary>
        private ushort ueberZusammenhaengendeTage;
        /// <summary>
        /// Incremented each time a run sets a new maximum, not for every run, so three runs of 2,
        /// 5, 3 days give 2.
        /// </summary>
        private ushort ueberZusammenhaengendeIntervall;
        private ushort nichtTage;
        /// <summary>
        /// Longest run of consecutive days with a balance above zero; days with exactly zero belong
        /// to neither side.
        /// </summary>
        private ushort nichtZusammenhaengendeTage;
        private ushort nichtZusammenhaengendeIntervall;

        static MandKreditInfo()
        {
            Empty = new MandKreditInfo();
        }

        internal MandKreditInfo(
            ulong kontonummer, ushort ueberTage, ushort ueberZusammenhaengendeTage, 
            ushort ueberZusammenhaengendeIntervall, ushort nichtTage, 
            ushort nichtZusammenhaengendeTage, ushort nichtZusammenhaengendeIntervall)
        {
            this.kontonummer = kontonummer;
            this.ueberTage = ueberTage;
            this.ueberZusammenhaengendeTage = ueberZusammenhaengendeTage;
            this.ueberZusammenhaengendeIntervall = ueberZusammenhaengendeIntervall;
            this.nichtTage = nichtTage;
            this.nichtZusammenhaengendeTage = nichtZusammenhaengendeTage;
            this.nichtZusammenhaengendeIntervall = nichtZusammenhaengendeIntervall;
        }

        /// <summary>
        /// Kontonummer auf die sich die Informationen beziehen
        /// </summary>
        public ulong Kontonummer
        {
            get { return kontonummer; }
            internal set { kontonummer = value; }
        }

        /// <summary>
        /// Anzahl Tage an denen die Zinsen überschritten wurden
        /// </summary>
        public ushort UeberTage
        {
            get { return ueberTage; }
            internal set { ueberTage = value; }
        }

        /// <summary>
        /// Anzahl zusammenhängender Tage an denen die Zinsen überschritten wurden
        /// </summary>
        public ushort UeberZusammenhaengendeTage
        {
            get { return ueberZusammenhaengendeTage; }
            internal set { ueberZusammenhaengendeTage = value; }
        }

        /// <summary>
        /// Anzahl Intervalle zusammenhängender Tage an denen die Zinsen überschritten wurden
        /// </summary>
        public ushort UeberZusammenhaengendeIntervall
        {
            get { return ueberZusammenhaengendeIntervall; }
            internal set { ueberZusammenhaengendeIntervall = value; }
        }

        /// <summary>
        /// Anzahl Tage an denen die Zinsen nicht überschritten wurden
        /// </summary>
        public ushort NichtTage
        {
            get { return nichtTage; }
            internal set { nichtTage = value; }
        }

        /// <summary>
        /// Anzahl zusammenhängender Tage an denen die Zinsen nicht überschritten wurden
        /// </summary>
        public ushort NichtZusammenhaengendeTage
        {
            get { return nichtZusammenhaengendeTage; }
            internal set { nichtZusammenhaengendeTage = value; }
        }

        /// <summary>
        /// Anzahl Intervalle zusammenhängender Tage an denen die Zinsen nicht überschritten wurden
        /// </summary>
        public ushort NichtZusammenhaengendeIntervall
        {
            get { return nichtZusammenhaengendeIntervall; }
            internal set { nichtZusammenhaengendeIntervall = value; }
        }
    }
}

using System;

namespace Vallalia.Stamm
{
    ///<summary>
    /// Einstellungen der Anlagenbuchhaltung.
    ///</summary>
    [Serializable]
    public class MandantAfa
    {
        #region Private Felder
        /// <summary>
        /// The settings are plain fields with no checks; an account number of 0 stands for no
        /// account configured.
        /// </summary>
        private MandantAfaBerechnungsModus berechnung;
        private MandantAfaEinfach einfach;
        private MandantAfaSonderAfA sonderAfA;
        private MandantAfaEuroErinnerung euroErinnerung;
        private MandantAfaExportArtFibu exportArtFibu;
        private MandantAfaFord ford;
        private MandantAfaRundung rundung;
        private MandantAfaRecht afaRecht;
        private ulong kontoAfA;
        private ulong kontoSAfA;
        private ulong kontoFoerdermittel;
        private ulong kontoGWG;
        private ulong kontoKalkAV;
        private ulong kontoSonstigeErtraege;
        private ulong kontoKalkAfa;
        private ulong kontoAHKMinderungohneKfz;
        private ulong kontoAHKMinderungfuerKfz;
        private bool buchenNurWj;
        private bool berechnenAuto;
        private bool berechnenVorweg;
        private bool prueflauf;
        private bool wertVollabgang;
        /// <summary>
        /// Unsigned, so a negative period cannot be set.
        /// </summary>
        private uint aktivZeitraum;
        private readonly MandantBase mand;
        #endregion

        /// <summary>
        /// Internal so that only the owning client creates it; the explicit zeros match the field
        /// defaults and mean no account set.
        /// </summary>
        internal MandantAfa(MandantBase mand)
        {
            this.mand = mand;
            kontoAfA = 0;
            kontoSAfA = 0;
            kontoFoerdermittel = 0;
            kontoGWG = 0;
            kontoKalkAV = 0;
            kontoSonstigeErtraege = 0;
        }
        ///<summary>
        /// Aktiver Zeitraum.
        ///</summary>
        [CLSCompliant(false)]
        public uint AktivZeitraum
        {
            get { return aktivZeitraum; }
            set { aktivZeitraum = value; }
        }

        ///<summary>
        /// Konto. Ist neben dem Konto auch ein Kostenträger vorhanden, wird das Konto mit Kostenträger verwendet.
        ///</summary>
        [CLSCompliant(false)]
        public ulong KontoKalkAfA
        {
            // Settable like the other accounts; no validation is done on assignment.
            get { return kontoKalkAfa; }
            set { kontoKalkAfa = value; }
        }
        ///<summary>
        /// Nur im Wirtschaftsjahr buchen.
        ///</summary>
        public bool BuchenNurWj
        {
            get { return buchenNurWj; }
            set { buchenNurWj = value; }
        }
        ///<summary>
        /// Automatisch berechnen.
        ///</summary>
        public bool BerechnenAuto
        {
            get { return berechnenAuto; }
            set { berechnenAuto = value; }
        }
        ///<summary>
        /// Vorweg berechnen.
        ///</summary>
        public bool BerechnenVorweg
        {
            get { return berechnenVorweg; }
            set { berechnenVorweg = value; }
        }
        ///<summary>
        /// Prüflauf.
        ///</summary>
        public bool Prueflauf
        {
            get { return prueflauf; }
            set { prueflauf = value; }
        }
        ///<summary>
        /// Vollabgänge als Wert.
        ///</summary>
        public bool WertVollabgang
        {
            get { return wertVollabgang; }
            set { wertVollabgang = value; }
        }

        ///<summary>
        /// <para>Konto.</para>
        ///<para> Ist neben dem Konto auch ein Kostenträger vorhanden,</para>
        ///<para> wird das Konto mit Kostenträger verwendet.</para>
        ///</summary>
        [CLSCompliant(false)]
        public ulong KontoSonstigeErtraege
        {
            get { return kontoSonstigeErtraege; }
            set { kontoSonstigeErtraege = value; }
        }
        ///<summary>
        /// Konto.
        ///</summary>
        [CLSCompliant(false)]
        public ulong KontoKalkAV
        {
            get { return kontoKalkAV; }
            set { kontoKalkAV = value; }
        }
        ///<summary>
        /// Konto.
        ///</summary>
        [CLSCompliant(false)]
        public ulong KontoGWG
        {
            get { return kontoGWG; }
            set { kontoGWG = value; }
        }
        ///<summary>
        /// <para>Konto.</para>
        ///<para> Ist neben dem Konto auch ein Kostenträger vorhanden,</para>
        ///<para> wird das Konto mit Kostenträger verwendet.</para>
        ///</summary>
        [CLSCompliant(false)]
        public ulong KontoFoerdermittel
        {
            get { return kontoFoerdermittel; }
            set { kontoFoerdermittel = value; }
        }

        ///<summary>
        /// Konto. Ist neben dem Konto auch ein Kostenträger vorhanden, wird das Konto mit Kostenträger verwendet.
        ///</summary>
        [CLSCompliant(false)]
        public ulong KontoAfA
        {
            get { return kontoAfA; }
            set { kontoAfA = value; }
        }
        ///<summary>
        /// Konto für Sonder-AfA.
        ///</summary>
        [CLSCompliant(false)]
        public ulong KontoSAfA
        {
            get { return kontoSAfA; }
            set { kontoSAfA = value; }
        }
        ///<summary>Konto AHK-Minderung (ohne KfZ)</summary>
        [CLSCompliant(false)]
        public ulong KontoAHKMinderungohneKfz
        {
            get { return kontoAHKMinderungohneKfz; }
            set { kontoAHKMinderungohneKfz = value; }
        }
        ///<summary>Konto AHK-Minderung (für KfZ)</summary>
        [CLSCompliant(false)]
        public ulong KontoAHKMinderungfuerKfz
        {
            get { return kontoAHKMinderungfuerKfz; }
            set { kontoAHKMinderungfuerKfz = value; }
        }

        /// <summary>
        /// Berechnungsmodus.
        /// </summary>
        public MandantAfaBerechnungsModus Berechnung
        {
            // Enum-typed settings start at the enum's default value until set.
            get { return berechnung; }
            set { berechnung = value; }
        }
        /// <summary>
        /// Einfach.
        /// </summary>
        public MandantAfaEinfach Einfach
        {
            get { return einfach; }
            set { einfach = value; }
        }
        /// <summary>
        /// Sonder-AfA.
        /// </summary>
        public MandantAfaSonderAfA SonderAfa
        {
            get { return sonderAfA; }
            set { sonderAfA = value; }
        }

        /// <summary>
        /// Euro-Erinnerung.
        /// </summary>
        public MandantAfaEuroErinnerung EuroErinnerung
        {
            get { return euroErinnerung; }
            set { euroErinnerung = value; }
        }

        /// <summary>
        /// Export-Art Fibu.
        /// </summary>
        public MandantAfaExportArtFibu ExportArtFibu
        {
            get { return exportArtFibu; }
            set { exportArtFibu = value; }
        }

        /// <summary>
        /// Ford.
        /// </summary>
        public MandantAfaFord Ford
        {
            get { return ford; }
            set { ford = value; }
        }

        /// <summary>
        /// Rundung.
        /// </summary>
        public MandantAfaRundung Rundung
        {
            get { return rundung; }
            set { rundung = value; }
        }

        /// <summary>
        /// AfA-Recht.
        /// </summary>
        public MandantAfaRecht AfARecht
        {
            get { return afaRecht; }
            set { afaRecht = value; }
        }
    }
}

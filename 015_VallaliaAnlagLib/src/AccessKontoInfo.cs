using System;
using Vallalia.Rechnungswesen;
using Vallalia.Common;
using Vallalia.Stamm;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Klasse zur Information über Konten.
    /// </summary>
    public class AccessKontoInfo
    {
        #region Fields

        /// <summary>
        /// Account number as held in the Sachkonten.
        /// </summary>
        private Int64 kontoNummer;

        private String kontoBezeichnung;

        private String kontoArtKuerzel;

        #endregion

        #region Constructors

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="kontoNummer"></param>
        /// <param name="kontoBezeichnung"></param>
        /// <param name="kontoArtKuerzel"></param>
        public AccessKontoInfo(Int64 kontoNummer, String kontoBezeichnung, String kontoArtKuerzel)
        {
            // Values are stored as given without checks, so null strings are accepted.
            this.kontoBezeichnung = kontoBezeichnung;
            this.kontoNummer = kontoNummer;
            this.kontoArtKuerzel = kontoArtKuerzel;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Kontonummer des Kontos aus Sachkonten.
        /// </summary>
        public Int64 KontoNummer
        {
            // All properties are settable, so a value may change after construction.
            get { return this.kontoNummer; }
            set { this.kontoNummer = value; }
        }

        /// <summary>
        /// Kontobezeichnung des Kontos aus Sachkonten.
        /// </summary>
        public String KontoBezeichnung
        {
            get { return this.kontoBezeichnung; }
            set { this.kontoBezeichnung = value; }
        }

        /// <summary>
        /// Kurzkürzel für die Sachkontenart des Kontos aus Sachkonten.
        /// </summary>
        public String KontoArtKuerzel
        {
            get { return this.kontoArtKuerzel; }
            set { this.kontoArtKuerzel = value; }
        }

        #endregion
    }
}

/*
 * Wraps an asset account for position evaluation. It is built from a master account alone, from an
 * asset account plus a master account, or from an asset account plus account info. Its overridden
 * properties read number, name and base account from whichever of these was supplied.
 */
using System;

using Vallalia.Stamm;
using Vallalia.Rechnungswesen;
using Konto = Vallalia.Stamm.Konto;

namespace Vallalia.Anlag.Lib {


    /// <summary>
    ///  WGKonto für AnlageN
    /// </summary>
    [Serializable]
    public sealed class AfaWirtschaftsgutPosKonto : AfaWirtschaftsgutPosKontoBereich {



        private Konto k;
        private WgKonto wgkonto;

        private long? kontoNummer;
        private string kontoBezeichnung;

        private AccessKontoInfo info;



        #region Karstruktoren


        /// <summary>
        /// Kleiner Konstruktor
        /// </summary>
        public AfaWirtschaftsgutPosKonto() {
        }

        /// <summary>
        /// Konstruktor für
        /// </summary>
        /// <param name="k"></param>
        public AfaWirtschaftsgutPosKonto(Konto k) {
            this.k = k;
            // Only this constructor fills kontoNummer and kontoBezeichnung. The account number is
            // cast to long.
            this.kontoNummer = (long)k.Nummer;
            this.kontoBezeichnung = k.BezeichnungFibu;

        }

        /// <summary>
        /// Konstruktor für WgPositionBerechnung
        /// </summary>
        /// <param name="wgkonto"></param>
        /// <param name="k"></param>
        public AfaWirtschaftsgutPosKonto(WgKonto wgkonto, Konto k) {
            this.wgkonto = wgkonto;
            this.k = k;
        }


        /// <summary>
        /// Konstruktor für WgPositionBerechnung
        /// </summary>
        /// <param name="wgkonto"></param>
        /// <param name="info"></param>
        public AfaWirtschaftsgutPosKonto(WgKonto wgkonto, AccessKontoInfo info) {
            this.wgkonto = wgkonto;
            this.info = info;
        }

        #endregion


        #region öffentliche Eigenschaften



        /// <summary>
        /// The number comes only from the asset account, so an instance built from a master account
        /// alone reports null.
        /// </summary>
        public override long? KontoBereichNummer {
            get {
                return ((wgkonto == null) ? default(long?) : new long?(wgkonto.Kontonummer));
            
            }
        }

        /// <summary>
        /// The name prefers the master account, then the account info, and falls back to a single
        /// space instead of null.
        /// </summary>
        public override string KontoBereichBezeichnung {
            get {
                if (k != null) {
                    return this.k.BezeichnungFibu;
                } else if (this.info != null) {
                    return this.info.KontoBezeichnung;
                }
                return " ";
            }
        }

        /// <summary>
        /// Null when the instance was built from a master account only.
        /// </summary>
        public override WgKonto BasisKonto {
            get {
                return this.wgkonto;
            }
        }
        #endregion
    }
}

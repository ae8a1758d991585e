/*
 * Holds, for one asset, a new and an old set of values side by side: number, AfA type for Hb and
 * Sb, residual value for Hb and Sb, and remaining life for Hb and Sb. Every value is a plain
 * get/set property with no checks. The only derived members are the Id accessors, which turn a
 * missing AfaArt into 0.
 */
using System;
using Vallalia.Rechnungswesen;
using Vallalia.Anlag.Lib;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Importstruktur, um bestehenden AfA-WGs im AfA-Programm, Rechnungswesen und DMS
    /// nachträglich die Nummer aus der AAV zuzuordnen. Diese Struktur befindet sich noch nicht
    /// im BO-Layer, da diese nur vorübergehend vor der Einführung von Rewe und DMS zu verwenden ist.
    /// (17.6.2008 INHAFO 442)
    /// </summary>
    public class UebernahmeAnpassung
    {
        /// <summary>
        /// After construction the numbers are zero and the AfaArt references are null until they
        /// are set.
        /// </summary>
        public UebernahmeAnpassung()
        {
        }

        #region Properties

        #region NeueWerte

        private Int64 wgNummer;

        public Int64 WgNummer
        {
            get { return wgNummer; }
            set { wgNummer = value; }
        }

        private AfaArt afaArtHb;

        public AfaArt AfaArtHb
        {
            get { return afaArtHb; }
            set { afaArtHb = value; }
        }

        private AfaArt afaArtSb;

        public AfaArt AfaArtSb
        {
            get { return afaArtSb; }
            set { afaArtSb = value; }
        }

        /// <summary>
        /// AfaArtHbId returns 0 when no AfA type is set. An AfaArt whose own Id is 0 therefore
        /// cannot be told apart from a missing one. AfaArtSbId follows the same rule.
        /// </summary>
        public Int64 AfaArtHbId
        {
            get
            {
                if (this.AfaArtHb != null)
                {
                    return this.AfaArtHb.Id;
                }
                return 0;
            }
        }

        public Int64 AfaArtSbId
        {
            get
            {
                if (this.AfaArtSb != null)
                {
                    return this.AfaArtSb.Id;
                }
                return 0;
            }
        }


        private decimal rbwHb;

        public decimal RbwHb
        {
            get { return rbwHb; }
            set { rbwHb = value; }
        }

        private decimal rbwSb;

        public decimal RbwSb
        {
            get { return rbwSb; }
            set { rbwSb = value; }
        }

        private int rndHb;

        public int RndHb
        {
            get { return rndHb; }
            set { rndHb = value; }
        }


        private int rndSb;

        public int RndSb
        {
            get { return rndSb; }
            set { rndSb = value; }
        }
        #endregion

        #region AlteWerte
        /// <summary>
        /// The old values mirror the new ones field for field, so each new property has an old
        /// counterpart ending in Old.
        /// </summary>
        private Int64 wgNummerOld;

        public Int64 WgNummerOld
        {
            get { return wgNummerOld; }
            set { wgNummerOld = value; }
        }

        private AfaArt afaArtHbOld;

        public AfaArt AfaArtHbOld
        {
            get { return afaArtHbOld; }
            set { afaArtHbOld = value; }
        }

        private AfaArt afaArtSbOld;

        public AfaArt AfaArtSbOld
        {
            get { return afaArtSbOld; }
            set { afaArtSbOld = value; }
        }

        /// <summary>
        /// The same zero-for-null rule applies to the old AfA types.
        /// </summary>
        public Int64 AfaArtHbOldId
        {
            get
            {
                if (this.AfaArtHbOld != null)
                {
                    return this.AfaArtHbOld.Id;
                }
                return 0;
            }
        }

        public Int64 AfaArtSbOldId
        {
            get
            {
                if (this.AfaArtSbOld != null)
                {
                    return this.AfaArtSbOld.Id;
                }
                return 0;
            }
        }

        private decimal rbwHbOld;

        public decimal RbwHbOld
        {
            get { return rbwHbOld; }
            set { rbwHbOld = value; }
        }

        private decimal rbwSbOld;

        public decimal RbwSbOld
        {
            get { return rbwSbOld; }
            set { rbwSbOld = value; }
        }

        private int rndHbOld;

        public int RndHbOld
        {
            get { return rndHbOld; }
            set { rndHbOld = value; }
        }
        

        private int rndSbOld;

        public int RndSbOld
        {
            get { return rndSbOld; }
            set { rndSbOld = value; }
        }
        #endregion

        #endregion
    }
}

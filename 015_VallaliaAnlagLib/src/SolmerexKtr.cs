/*
 * Pairs two integers, Solmerex and Ktr, that only the constructor sets and that callers can only
 * read; default(SolmerexKtr) has both at zero.
 */
namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Kostenstelle/Kostenträger
    /// </summary>
    public struct SolmerexKtr
    {
        public SolmerexKtr(int solmerex, int ktr)
        {
            this.solmerex = solmerex;
            this.ktr = ktr;
        }

        public int Solmerex
        {
            get { return solmerex; }
        }

        public int Ktr
        {
            get { return ktr; }
        }

        #region Fields

        private int solmerex;
        private int ktr;

        #endregion
    }
}

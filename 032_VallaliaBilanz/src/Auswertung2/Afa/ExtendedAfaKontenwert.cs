/*
 * Carries fifteen independent decimal amounts as plain settable properties; nothing is derived or
 * validated.
 */
namespace Vallalia.Bilanz.Auswertung2.Afa
{
    internal class ExtendedAfaKontenwert
    {
        #region Constructors

        /// <summary>
        /// Sets nothing, so every amount starts at zero until a caller assigns it.
        /// </summary>
        internal ExtendedAfaKontenwert()
        {
        }

        #endregion

        #region Properties

        public decimal PositiveUmbuchungen { get; set; }
        public decimal NegativeUmbuchungen { get; set; }
        public decimal AbgangAHK { get; set; }
        public decimal AbgangRBW { get; set; }
        public decimal AfaKum { get; set; }
        public decimal AfaLfd { get; set; }
        public decimal AhkAlt { get; set; }
        public decimal AhkNeu { get; set; }
        public decimal RbwAlt { get; set; }
        public decimal RbwNeu { get; set; }

        public decimal SAfaKum { get; set; }
        public decimal SAfaLfd { get; set; }
        public decimal Umbuchung { get; set; }
        public decimal Zugang { get; set; }
        public decimal Zuschreibung { get; set; }

        #endregion
    }
}

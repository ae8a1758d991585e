/*
 * Extends AfaBuchungAkhMinderung with a check on amount and reason, and with a flag taken from the
 * linked Wirtschaftsgut.
 */
using System;

using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaAfaBuchungAkhMinderung : AfaBuchungAkhMinderung
    {
        #region public AfaAfaBuchungAkhMinderung()

        public AfaAfaBuchungAkhMinderung() : base()
        {
        }

        #endregion

        /// <summary>
        /// Valid only with a non-zero amount and a reason other than Kein; negative amounts are
        /// allowed.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (this.Betrag == decimal.Zero)
                {
                    return false;
                }

                if (this.GrundAhkAbzug == AfaGrundAhkAbzug.Kein)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// True only when a Wirtschaftsgut is attached and its UebergabeQuellmandantId is positive.
        /// A null Wirtschaftsgut or an ID of 0 gives false.
        /// </summary>
        public bool AusFirmenuebergabe
        {
            get
            {
                return Wirtschaftsgut != null && Wirtschaftsgut.UebergabeQuellmandantId > 0;
            }
        }

    }
}

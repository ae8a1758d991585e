using System;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// A take-over of assets into a target period (UebernahmeAlteAnlagDiffWirtschaftsgut compares each
    /// taken-over asset with its counterpart there). Commercial-balance values are compared only where
    /// the target period keeps them (BilMoG).
    /// </summary>
    public class AnlagUebernahme
    {
        public AnlagUebernahme(AfaZeitraum uebernahmeZielZeitraum)
        {
            UebernahmeZielZeitraum = uebernahmeZielZeitraum ?? throw new ArgumentNullException(nameof(uebernahmeZielZeitraum));
        }

        /// <summary>The period the assets are taken over into.</summary>
        public AfaZeitraum UebernahmeZielZeitraum { get; }

        public bool IsBilmog => UebernahmeZielZeitraum.IsBilmog;
    }
}

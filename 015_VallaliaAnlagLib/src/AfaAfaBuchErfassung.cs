/*
 * Adds no members to AfaBuchErfassung. Its public parameterless constructor meets the new()
 * constraint of the HB loader.
 */
using System;

using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaAfaBuchErfassung : AfaBuchErfassung
    {
        #region public AfaAfaBuchErfassung()

        public AfaAfaBuchErfassung()
            : base()
        {
        }

        #endregion
    }
}

/*
 * Adds no members to AfaBuchEStGErfassung. Its public parameterless constructor lets the generic
 * loader create instances through the new() constraint.
 */
using System;

using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaAfaBuchEStgErfassung : AfaBuchEStGErfassung
    {
        #region public AfaAfaBuchEStgErfassung()

        public AfaAfaBuchEStgErfassung()
            : base()
        {
        }

        #endregion
    }
}

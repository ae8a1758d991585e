/*
 * Chooses whether a Skonto is edited as a percentage or an amount; None, value 0, is the default.
 */
using System;

namespace Vallalia.Data.Rechnungswesen.Models
{

    [Serializable]
    public enum SkontoEditType
    {
        None,
        Percentage,
        Amount
    }
}

using System;

namespace Vallalia.Data.Rechnungswesen.Models
{

    /// <summary>
    /// Kind of open-item list; the values start at 1, so the default 0 matches no member.
    /// </summary>
    [Serializable]
    public enum OposListType
    {
        Sachkonten = 1,
        Debitoren,
        Kreditoren,

        // The debtors and creditors together, the default of 066's open-item filter; its number is a guess.
        Personenkonten
    }
}

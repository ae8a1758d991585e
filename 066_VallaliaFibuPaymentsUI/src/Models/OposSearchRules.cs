using System;

namespace Vallalia.Fibu.Payments.UI.Models
{
    /// <summary>
    /// What the open-item search may change on the booking it fills in (written from the callers in 066's
    /// OposSearchService, OposBelegSearchViewModel, OposBelegSucheStarter and 090's BuchungUtils; the bit values and
    /// what CanChangeAll holds are a guess).
    /// </summary>
    [Flags]
    public enum OposSearchRules
    {
        None = 0,
        /// <summary>Takes over nothing but the open item itself.</summary>
        NoChangesAllowed = None,
        /// <summary>The amount of the booking may be set from the open item.</summary>
        CanChangeBetrag = 1,
        /// <summary>The debit/credit side of the booking may be set from the open item.</summary>
        CanChangeSollHaben = 2,
        /// <summary>The amount is searched by its absolute value (items of either sign).</summary>
        SearchAbsoluterBetrag = 4,
        /// <summary>The amount may come from the payment plan of the open item.</summary>
        CanUseBetragFromZahlungsplan = 8,
        /// <summary>Pending items are searched too.</summary>
        InclutePendend = 16,
        CanChangeAll = CanChangeBetrag | CanChangeSollHaben,
    }
}

/*
 * A SelectableUStVaKennziffer subtype with no members of its own; both constructors only pass
 * through to the base class.
 */
using System;
using Vallalia.BusinessObjects;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    public class SelectableUStVaKennzifferAbzugDauerfrist : SelectableUStVaKennziffer
    {
        /// <summary>
        /// Marking this obsolete as an error stops ordinary code from calling it, leaving it for
        /// JSON deserialization as its message states.
        /// </summary>
        [Obsolete("Wird nur wegen dem JsonSerializer.Deserialize benötigt", error: true)]
        public SelectableUStVaKennzifferAbzugDauerfrist() : base() { }

        public SelectableUStVaKennzifferAbzugDauerfrist(UStVaKennziffer uStVaKennziffer) : base(uStVaKennziffer) { }
    }
}

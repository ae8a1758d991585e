using System;

namespace Vallalia.Messaging
{
    /// <summary>
    /// Mit dieser Nachricht wird mitgeteilt, dass die Kundeninfo einer Person geändert wurde.
    /// </summary>
    [Serializable]
    public class PersonKundeninfoChangedMessage : BroadcastMessage
    {
        public PersonKundeninfoChangedMessage(long personId)
        {
            PersonId = personId;
        }

        /// <summary>Die Person, deren Kundeninfo geändert wurde.</summary>
        public long PersonId { get; private set; }
    }
}

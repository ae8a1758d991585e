/*
 * Sender identity that adds a user state object and the logged-in Sb number and name.
 */
namespace Vallalia.Messaging
{
    // Interface für Nachrichten-Absender.

    public interface IMessageSender : IClientIdentity
    {
        object UserState { get; }

        int LoggedInSbNummer { get; }
        string LoggedInSbName { get; }
    }
}

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    /// <summary>
    /// What the sign-in redirect hands back: the authorization code, the id token, the state and the session state.
    /// </summary>
    public class TorderelAuthorization
    {
        public TorderelAuthorization(string code, string idToken, string state, string sessionState)
        {
            Code = code;
            IdToken = idToken;
            State = state;
            SessionState = sessionState;
        }

        public string Code { get; }
        public string IdToken { get; }
        public string State { get; }
        public string SessionState { get; }
    }
}

namespace Vallalia.Environments;

/// <summary>
/// State of the support session. The hotline kinds lie between Inactive and Ticketmode; the names
/// used by the older controls stand beside the newer ones with the same values.
/// </summary>
public enum SupportMode
{
    None = 0,
    Inactive = None,
    Hotline = 1,
    HotlineMode = Hotline,
    Remote = 2,
    SupportWaiting = 3,
    Ticketmode = 4,
    Support = Ticketmode,
    SupportMode = Ticketmode
}

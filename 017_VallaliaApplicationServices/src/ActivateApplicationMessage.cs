using System;

namespace Vallalia.ApplicationServices
{
    /// <summary>
    /// Sent by a second start to the first instance: bring the main window back to the front.
    /// </summary>
    [Serializable]
    public sealed class ActivateApplicationMessage : ApplicationMessage
    {
    }
}

/*
 * Declares an internal handler type taking a sender and ExternalValueEventArgs.
 */
namespace vallalia.workflow3.ui.Models
{
    internal delegate void ExternalValueEventHandler(object sender, ExternalValueEventArgs args);
}

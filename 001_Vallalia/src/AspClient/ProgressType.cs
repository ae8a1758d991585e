/*
 * Two progress kinds, Firewall and Online, with the implicit values 0 and 1.
 */
namespace Vallalia.AspClient;

public enum ProgressType
{
    Firewall, Online
}

/*
 * Parameterless callback returning a bool, declared for cancellation checks.
 */
namespace Vallalia.Common
{
    public delegate bool CancelDelegate();
}

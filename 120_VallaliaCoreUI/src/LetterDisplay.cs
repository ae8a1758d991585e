/*
 * Letter case options: None, UpperCase or LowerCase.
 */
namespace Vallalia.Core.UI
{
    public enum LetterDisplay
    {
        None,
        UpperCase,
        LowerCase
    }
}

/*
 * Immutable salutation holding its text and two flags, all fixed through the primary constructor.
 */
namespace vallalia.workflow3.ui.Models;

internal sealed class Anrede(
    string value,
    bool isFirma,
    bool isGirl
)
{
    public string Value { get; } = value;

    public bool IsFirma { get; } = isFirma;

    public bool IsGirl { get; } = isGirl;
}

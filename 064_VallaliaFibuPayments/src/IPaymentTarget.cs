/*
 * Describes who a payment concerns; PaymentTargetType tells debitor from kreditor, and Undefined
 * is its default value zero.
 */
namespace Vallalia.Fibu.Payments
{
    public enum PaymentTargetType
    {
        Undefined,
        Debitor,
        Kreditor
    }

    public interface IPaymentTarget
    {
        long Id { get; }

        PaymentTargetType Type { get; }

        string Number { get; }

        string Name { get; }

        string FullName { get; }

        string Kundennummer { get; }
    }
}

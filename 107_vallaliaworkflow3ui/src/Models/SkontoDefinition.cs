/*
 * Holds a cash-discount term and its display texts, where a zero percentage means a plain payment
 * term. E.g. 2 and 10 give 2%, 10Tg; 0 and 30 give ZZ, 30Tg and "Zahlungsziel: 30 Tage".
 */
namespace vallalia.workflow3.ui.Models
{
    internal sealed class SkontoDefinition
    {
        public SkontoDefinition(decimal value, int days)
        {
            Value = value;
            Days = days;
            ValueText = value == decimal.Zero ? "ZZ" : Value.ToString("0.##") + "%";
            DaysText = Days + "Tg";
            TooltipText = string.Format(value == decimal.Zero
                ? "Zahlungsziel: {0} Tage"
                : "Skonto von {1:#.##}% wenn innerhalb von {0} Tagen bezahlt", days, value);
        }

        public decimal Value { get; }

        public int Days { get; }

        public string ValueText { get; }

        public string DaysText { get; }

        public string TooltipText { get; }
    }
}

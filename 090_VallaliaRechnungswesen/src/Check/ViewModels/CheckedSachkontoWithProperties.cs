namespace Vallalia.Rechnungswesen.Check.ViewModels
{
    /// <summary>
    /// One row of CheckedSachkontenWindow: a checked account whose differences are read by property
    /// type (CheckedSachkontenGetPropertyConverter).
    /// </summary>
    internal sealed class CheckedSachkontoWithProperties
    {
        public CheckedSachkontoWithProperties(CheckedSachkonto konto)
        {
            Konto = konto ?? throw new System.ArgumentNullException(nameof(konto));
        }

        public CheckedSachkonto Konto { get; }

        public string KontoNr => Konto.CurrentKontoNr;
        public string KontoBez => Konto.CurrentKontoBez;
        public string CompareKontoNr => Konto.HasCompareKonto ? Konto.CompareKontoNr : "fehlt";

        /// <summary>
        /// The difference of one property as "current / compare", null where the account has none.
        /// </summary>
        public object this[CheckedSachkontoPropertyTypes propertyType]
        {
            get
            {
                if (!Konto.DictProperties.TryGetValue(propertyType, out var property))
                    return null;
                return property.CurrentValueDisplay + " / " + property.CompareValueDisplay;
            }
        }
    }
}

using Vallalia.Rechnungswesen.BusinessObjects.Finanzbuchhaltung;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    // Bereinigt ein Konto auf relevante Informationen
    public interface INamedKonto
    {
        long Id { get; }
        string Nummer { get; }
        string Name { get; }
        string Kundennummer { get; }
        /// <summary>
        /// The full account behind the reduced view.
        /// </summary>
        Konto Konto { get; }
        /// <summary>
        /// TRUE if konto needs Opos (Types Debitor &amp; Kreditor)
        /// </summary>
        bool NeedsOpos { get; }
    }
}

// Aus dem Aufrufer abgeleitet (AfaBuchungBilanzBaseManager.ExistsBilanzBuchungenBase, der die Werte mit der
// Spalte typ der Buchungen vergleicht); die Zahlenwerte sind geraten: 1 und 2 wie BuchungBilanzTypen.Handelsbilanz und
// BuchungBilanzTypen.Steuerbilanz.
namespace Vallalia.Kanzlei.associationmap
{
    /// <summary>
    /// Seite der Bilanzbuchung.
    /// </summary>
    public enum BuchungBilZuordung
    {
        Soll = 1,
        Haben = 2,
    }
}

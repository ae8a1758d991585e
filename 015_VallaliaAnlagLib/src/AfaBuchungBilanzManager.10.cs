namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Managerklasse zur Verarbeitung der eindeutigen Wirtschaftsgüter
    /// in Buchungen, die das WG in der Handelsbilanz und in der Steuerbilanz
    /// besitzt.
    /// </summary>
    public partial class AfaBuchungBilanzManager : Vallalia.Rechnungswesen.BuchungBilanzManager
    {
    }
}

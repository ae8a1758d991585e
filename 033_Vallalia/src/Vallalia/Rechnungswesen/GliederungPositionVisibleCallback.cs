/*
 * Predicate deciding for one structure position whether it is visible.
 */
namespace Vallalia.Rechnungswesen
{
    public delegate bool GliederungPositionVisibleCallback(GliederungPosition position);
}

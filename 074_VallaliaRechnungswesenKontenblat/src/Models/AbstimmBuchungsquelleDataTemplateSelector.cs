/*
 * Picks a DataTemplate for a Buchung by its AbstimmBuchungsquelle, using the same fallback chain
 * as the AbstimmArt selector: Kontoblatt and Unbekannt get their own template if set, then
 * Default, then the base selector's result.
 */
using System.Windows;
using System.Windows.Controls;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

sealed class AbstimmBuchungsquelleDataTemplateSelector : DataTemplateSelector
{
    [PublicAPI]
    public DataTemplate? Kontoblatt { get; set; }
    [PublicAPI]
    public DataTemplate? Unbekannt { get; set; }
    [PublicAPI]
    public DataTemplate? Default { get; set; }

    /// <inheritdoc />
    public override DataTemplate? SelectTemplate(object item, DependencyObject container)
    {
        var zeile = item as Buchung;

        // Items that are not a Buchung, null included, skip the switch and use Default.
        if (zeile is null)
            return Default ?? base.SelectTemplate(item, container);

        switch (zeile.AbstimmBuchungsquelle)
        {
            case Buchungsquellen.Unbekannt:
                return Unbekannt ?? Default ?? base.SelectTemplate(item, container);
            case Buchungsquellen.Kontoblatt:
                return Kontoblatt ?? Default ?? base.SelectTemplate(item, container);

            // Any other Buchungsquellen value also uses Default.
            default:
                return Default ?? base.SelectTemplate(item, container);
        }
    }
}

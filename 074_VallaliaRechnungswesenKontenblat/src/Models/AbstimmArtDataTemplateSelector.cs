/*
 * Picks a WPF DataTemplate for a Buchung row according to its AbstimmArt, so each reconciliation
 * kind can be rendered differently. The templates are settable properties and any of them may be
 * left unset: each case falls back first to Default and then to the base selector's result.
 */
using System.Windows;
using System.Windows.Controls;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

sealed class AbstimmArtDataTemplateSelector : DataTemplateSelector
{
    [PublicAPI]
    public DataTemplate? Manuell { get; set; }
    [PublicAPI]
    public DataTemplate? AutoBetrag { get; set; }
    [PublicAPI]
    public DataTemplate? AutoBelegNr { get; set; }
    [PublicAPI]
    public DataTemplate? AutoErfText { get; set; }
    [PublicAPI]
    public DataTemplate? AutoAlles { get; set; }
    [PublicAPI]
    public DataTemplate? Default { get; set; }

    /// <inheritdoc />
    public override DataTemplate? SelectTemplate(object item, DependencyObject container)
    {
        var zeile = item as Buchung;

        // Items that are not a Buchung, null included, skip the switch and get Default or the base
        // result.
        if (zeile is null)
            return Default ?? base.SelectTemplate(item, container);

        switch (zeile.AbstimmArt)
        {
            case Vallalia.AbstimmArt.Manuell:
                // For example, with Manuell unset but Default set, a manual row is shown with
                // Default.
                return Manuell ?? Default ?? base.SelectTemplate(item, container);
            case Vallalia.AbstimmArt.AutoAbstimmungBetrag:
                return AutoBetrag ?? Default ?? base.SelectTemplate(item, container);
            case Vallalia.AbstimmArt.AutoAbstimmungBeleg:
                return AutoBelegNr ?? Default ?? base.SelectTemplate(item, container);
            case Vallalia.AbstimmArt.AutoAbstimmungErfText:
                return AutoErfText ?? Default ?? base.SelectTemplate(item, container);
            case Vallalia.AbstimmArt.AutoAbstimmungGanzesKonto:
                return AutoAlles ?? Default ?? base.SelectTemplate(item, container);
            // Any AbstimmArt value not listed above has no template property of its own and also
            // uses Default.
            default:
                return Default ?? base.SelectTemplate(item, container);
        }
    }
}

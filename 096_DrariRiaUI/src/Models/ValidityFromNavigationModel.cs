/*
 * Connects a Sachkonto or a Personenkonto to navigation through its time-sliced data periods. The
 * model's delegates are filled with closures over the account and the model. The current period is
 * always the one chosen by the account's Auswertungsdatum: inserting, editing, removing and moving
 * all work by changing that date, then calling NotifyItemChanged. Inserting and moving to a
 * neighbour are blocked while HasCurrentErrors is true. The two factory methods are the same step
 * for step.
 */
using System;
using System.Windows;
using Vallalia.Common.Ui.Utils.Notifications;
using Vallalia.Rechnungswesen;

namespace DrariRia.UI.Models
{
    public class ValidityFromNavigationModel : ValidityNavigationModelBase
    {
        /// <summary>
        /// This defaults to a no-op so the closures can call it without a check. The view replaces
        /// it to refresh after each change.
        /// </summary>
        public Action NotifyItemChanged { get; set; } = () => { };
    }

    internal static class ValidityFromNavigationModelExtension
    {
        /// <summary>
        /// A null account gives a null model. The closures read the account's state when they are
        /// called, not when they are built.
        /// </summary>
        public static ValidityFromNavigationModel ToNavigationModel(this Sachkonto konto)
        {
            if (konto == null) return null;
            var model = new ValidityFromNavigationModel
            {
                HasPrevious = () => konto.CurrentDatenPrevious != null,
                HasNext = () => konto.CurrentDatenNext != null,
            };
            // A null date does nothing. After AddDaten, the Auswertungsdatum is set to the new
            // date so that the new period becomes the current one.
            model.Insert = date =>
            {
                if (!date.HasValue) return;
                if (model.HasCurrentErrors) return;
                konto.AddDaten(date.Value);
                konto.Auswertungsdatum = date.Value;
                model.NotifyItemChanged();
            };
            // This moves the start of the current period and points the Auswertungsdatum at the
            // new start. Unlike Insert, it does not check for current errors.
            model.Edit = date =>
            {
                if (!date.HasValue) return;
                konto.CurrentDaten.GueltigAb = date.Value;
                konto.Auswertungsdatum = date.Value;
                model.NotifyItemChanged();
            };
            // Nothing happens unless the user answers Yes. After a successful removal, the current
            // period is whatever covers the old date, and its start becomes the new
            // Auswertungsdatum. If no period remains, the date is set to DateTime.MinValue. The
            // notification is sent even when RemoveDaten returns false.
            model.Remove = () =>
            {
                if (MessageBoxResult.Yes !=
                    MessageBoxHandler.ConfirmMessage("Soll der aktuell aktive Zeitraum tatsächlich gelöscht werden?", "Löschen von Zeitraumsdaten")) return;
                if (konto.RemoveDaten(konto.CurrentDaten))
                {
                    konto.Auswertungsdatum = konto.CurrentDaten?.GueltigAb ?? DateTime.MinValue;
                }
                model.NotifyItemChanged();
            };
            // Jumps straight to the given date without the error check that the previous and next
            // moves make.
            model.SetCurrentItem = date =>
            {
                konto.Auswertungsdatum = date;
                model.NotifyItemChanged();
            };
            // Moves by setting the Auswertungsdatum to the previous period's start. With no
            // previous period, no notification is sent.
            model.ToPreviousItem = () =>
            {
                if (model.HasCurrentErrors) return;
                if (konto.CurrentDatenPrevious != null)
                {
                    konto.Auswertungsdatum = konto.CurrentDatenPrevious.GueltigAb;
                    model.NotifyItemChanged();
                }
            };
            model.ToNextItem = () =>
            {
                if (model.HasCurrentErrors) return;
                if (konto.CurrentDatenNext != null)
                {
                    konto.Auswertungsdatum = konto.CurrentDatenNext.GueltigAb;
                    model.NotifyItemChanged();
                }
            };
            // Each period ends one day before the next one starts. For example, if the next period
            // starts on the 1st of a month, the text ends on the last day of the month before. A
            // single period, or no current period, counts as unrestricted. The dates use the short
            // date format of the current culture.
            model.ValidityText = () =>
            {
                if (konto.CurrentDaten == null || (konto.CurrentDatenNext == null && konto.CurrentDatenPrevious == null))
                {
                    return "Keine Gültigkeitseinschränkung";
                }
                if (konto.CurrentDatenPrevious == null)
                {
                    return $"Gültig bis: {konto.CurrentDatenNext?.GueltigAb.AddDays(-1):d}";
                }
                if (konto.CurrentDatenNext == null)
                {
                    return $"Gültig ab: {konto.CurrentDaten.GueltigAb:d}";
                }
                return $"Gültig von {konto.CurrentDaten.GueltigAb:d} bis {konto.CurrentDatenNext.GueltigAb.AddDays(-1):d}";
            };
            // This is null when the account has no current period.
            model.ValidityDate = () => konto.CurrentDaten?.GueltigAb;
            return model;
        }

        /// <summary>
        /// Mirrors the Sachkonto version for a Personenkonto, with the same delegates, rules and
        /// texts.
        /// </summary>
        public static ValidityFromNavigationModel ToNavigationModel(this Personenkonto konto)
        {
            if (konto == null) return null;
            var model = new ValidityFromNavigationModel
            {
                HasPrevious = () => konto.CurrentDatenPrevious != null,
                HasNext = () => konto.CurrentDatenNext != null,
            };
            model.Insert = date =>
            {
                if (!date.HasValue) return;
                if (model.HasCurrentErrors) return;
                konto.AddDaten(date.Value);
                konto.Auswertungsdatum = date.Value;
                model.NotifyItemChanged();
            };
            model.Edit = date =>
            {
                if (!date.HasValue) return;
                konto.CurrentDaten.GueltigAb = date.Value;
                konto.Auswertungsdatum = date.Value;
                model.NotifyItemChanged();
            };
            model.Remove = () =>
            {
                if (MessageBoxResult.Yes !=
                    MessageBoxHandler.ConfirmMessage("Soll der aktuell aktive Zeitraum tatsächlich gelöscht werden?", "Löschen von Zeitraumsdaten")) return;
                if (konto.RemoveDaten(konto.CurrentDaten))
                {
                    konto.Auswertungsdatum = konto.CurrentDaten?.GueltigAb ?? DateTime.MinValue;
                }
                model.NotifyItemChanged();
            };
            model.SetCurrentItem = date =>
            {
                konto.Auswertungsdatum = date;
                model.NotifyItemChanged();
            };
            model.ToPreviousItem = () =>
            {
                if (model.HasCurrentErrors) return;
                if (konto.CurrentDatenPrevious != null)
                {
                    konto.Auswertungsdatum = konto.CurrentDatenPrevious.GueltigAb;
                    model.NotifyItemChanged();
                }
            };
            model.ToNextItem = () =>
            {
                if (model.HasCurrentErrors) return;
                if (konto.CurrentDatenNext != null)
                {
                    konto.Auswertungsdatum = konto.CurrentDatenNext.GueltigAb;
                    model.NotifyItemChanged();
                }
            };
            model.ValidityText = () =>
            {
                if (konto.CurrentDaten == null || (konto.CurrentDatenNext == null && konto.CurrentDatenPrevious == null))
                {
                    return "Keine Gültigkeitseinschränkung";
                }
                if (konto.CurrentDatenPrevious == null)
                {
                    return $"Gültig bis: {konto.CurrentDatenNext?.GueltigAb.AddDays(-1):d}";
                }
                if (konto.CurrentDatenNext == null)
                {
                    return $"Gültig ab: {konto.CurrentDaten.GueltigAb:d}";
                }
                return $"Gültig von {konto.CurrentDaten.GueltigAb:d} bis {konto.CurrentDatenNext.GueltigAb.AddDays(-1):d}";
            };
            model.ValidityDate = () => konto.CurrentDaten?.GueltigAb;
            return model;
        }

    }
}

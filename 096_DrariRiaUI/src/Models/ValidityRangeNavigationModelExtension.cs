/*
 * Builds a ValidityRangeNavigationModel over the dated data periods of a natural or juristic
 * person by assigning closures over the person and the model to its delegates. Insert splits the
 * period containing a date, Edit moves the current period's start, and Remove deletes the current
 * period and hands its span to a neighbour. ToPreviousItem and ToNextItem step to neighbours found
 * by GetPrevious and GetNext. Every lookup reads the periods through GetDaten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Vallalia;

namespace DrariRia.UI.Models
{
    static class ValidityRangeNavigationModelExtension
    {
        /// <summary>
        /// A null person gives a null model. The closures read model.CurrentItem when they run, not
        /// when they are created, so they follow every later change of the current item.
        /// </summary>
        public static ValidityRangeNavigationModel<Personendaten> ToNavigationModel(this Person person, DateTime? stichtag)
        {
            if (person == null)
            {
                return null;
            }

            var model = new ValidityRangeNavigationModel<Personendaten>();

            model.HasPrevious = () => HasPrevious(person, model.CurrentItem);
            model.HasNext = () => HasNext(person, model.CurrentItem);
            // Splits the period containing the date. For example, a period from 2020-01-01 to
            // 2020-12-31 and the date 2020-07-01 produce a new period from 2020-07-01 to
            // 2020-12-31 via AddDaten, and the old period is shortened to end on 2020-06-30.
            // Pending errors, a missing date or a date outside every period cancel the insert.
            model.Insert = date =>
            {
                if (!date.HasValue || model.HasCurrentErrors)
                {
                    return;
                }

                var item = GetByDate(person, date.Value);
                if (item == null)
                {
                    return;
                }

                // A date on the period's start or end produces no split; splitting at the start
                // would leave the old period ending before it begins.
                if (item.GueltigAb == date.Value || item.GueltigBis == date.Value)
                {
                    return;
                }

                if (person is NatuerlichePerson natPerson)
                {
                    var newItem = natPerson.AddDaten((NatPersDaten) item.Eigenschaft);
                    newItem.GueltigBis = item.GueltigBis;
                    newItem.GueltigAb = date.Value;

                    item.GueltigBis = date.Value.AddDays(-1);

                    model.CurrentItem = newItem;
                    model.NotifyCurrentItemChanged();
                }

                if (person is JuristischePerson jurPerson)
                {
                    var newItem = jurPerson.AddDaten((JurPersDaten)item.Eigenschaft);
                    newItem.GueltigBis = item.GueltigBis;
                    newItem.GueltigAb = date.Value;

                    item.GueltigBis = date.Value.AddDays(-1);

                    model.CurrentItem = newItem;
                    model.NotifyCurrentItemChanged();
                }
            };
            // Moves the current period's start, but only to a date strictly after the previous
            // period's start and strictly before the current end. For example, previous 2020-01-01
            // to 2020-06-30 and current 2020-07-01 to 2020-12-31 with date 2020-05-01: current
            // starts 2020-05-01 and previous ends 2020-04-30. Without a previous period nothing
            // changes.
            model.Edit = date =>
            {
                if (!date.HasValue)
                {
                    return;
                }

                if (date.Value >= model.CurrentItem.GueltigBis)
                {
                    return;
                }

                var previous = GetPrevious(person, model.CurrentItem);
                if (previous == null)
                {
                    return;
                }

                if (date.Value <= previous.GueltigAb)
                {
                    return;
                }

                model.CurrentItem.GueltigAb = date.Value;
                previous.GueltigBis = date.Value.AddDays(-1);
            };
            // A lone period cannot be removed. After confirmation the period and its Eigenschaft
            // are flagged deleted, and the previous period, or else the next one, is stretched
            // over the removed span. For example, previous ending 2020-06-30 and current ending
            // 2020-12-31: previous now ends 2020-12-31.
            model.Remove = () =>
            {
                var previous = GetPrevious(person, model.CurrentItem);
                var next = GetNext(person, model.CurrentItem);

                if (previous == null && next == null)
                {
                    return;
                }

                if (MessageBoxResult.Yes !=
                    Vallalia.Common.Ui.Utils.Notifications.MessageBoxHandler.ConfirmMessage(
                        "Soll der aktuell aktive Zeitraum tatsächlich gelöscht werden?",
                        "Löschen von Zeitraumsdaten"))
                {
                    return;
                }

                model.CurrentItem.Geloescht = true;
                model.CurrentItem.Eigenschaft.Geloescht = true;

                if (previous != null)
                {
                    previous.GueltigBis = model.CurrentItem.GueltigBis;
                }
                else
                {
                    next.GueltigAb = model.CurrentItem.GueltigAb;
                }

                model.CurrentItem = previous ?? next;
                model.NotifyCurrentItemChanged();
            };
            // Moves CurrentItem to the period containing the date and raises the item-changed notification.
            model.SetCurrentItem = date =>
            {
                var item = GetByDate(person, date);
                if (item != null)
                {
                    model.CurrentItem = item;
                }
                model.NotifyItemChanged((item?.Eigenschaft) as Personendaten);
            };
            // Navigation is blocked while the current period has errors, so invalid input is not
            // left behind.
            model.ToPreviousItem = () =>
            {
                if (model.HasCurrentErrors)
                {
                    return;
                }

                var previous = GetPrevious(person, model.CurrentItem);
                if (previous == null)
                {
                    return;
                }

                model.CurrentItem = previous;
                model.NotifyItemChanged((Personendaten) previous.Eigenschaft);
            };
            model.ToNextItem = () =>
            {
                if (model.HasCurrentErrors)
                {
                    return;
                }

                var next = GetNext(person, model.CurrentItem);
                if (next == null)
                {
                    return;
                }

                model.CurrentItem = next;
                model.NotifyItemChanged((Personendaten)next.Eigenschaft);
            };
            // DateTime.MinValue and DateTime.MaxValue dates mark open ends. The "d" format renders
            // the short date of the current culture.
            model.ValidityText = () =>
            {
                if (model.CurrentItem == null ||
                    (model.CurrentItem.GueltigAb.Date == DateTime.MinValue.Date &&
                    model.CurrentItem.GueltigBis.Date == DateTime.MaxValue.Date))
                {
                    return "Keine Gültigkeitseinschränkung";
                }

                if (model.CurrentItem.GueltigAb.Date == DateTime.MinValue.Date)
                {
                    return string.Format("Gültig bis: {0:d}", model.CurrentItem.GueltigBis);
                }

                if (model.CurrentItem.GueltigBis.Date == DateTime.MaxValue.Date)
                {
                    return string.Format("Gültig ab: {0:d}", model.CurrentItem.GueltigAb);
                }

                return string.Format("Gültig von {0:d} bis {1:d}", model.CurrentItem.GueltigAb, model.CurrentItem.GueltigBis);
            };
            model.ValidityDate = () => model.CurrentItem?.GueltigAb;

            // Starts at the person's Daten entry; for other person types the current item is null.
            model.CurrentItem = GetCurrentItem(person);

            return model;
        }

        private static Vallalia.IStichtagZuordnung GetCurrentItem(Person person)
        {
            if (person is NatuerlichePerson natPerson)
            {
                return natPerson.Daten;
            }

            if (person is JuristischePerson jurPerson)
            {
                return jurPerson.Daten;
            }

            return null;
        }

        /// <summary>
        /// Start and end are both inclusive, and deleted periods are ignored; when several periods
        /// match, the first in DatenAll wins.
        /// </summary>
        private static Vallalia.IStichtagZuordnung GetByDate(Person person, DateTime date)
        {
            var daten = GetDaten(person);
            if (daten == null)
            {
                return null;
            }

            return daten.FirstOrDefault(x => !x.Geloescht && x.GueltigAb <= date && x.GueltigBis >= date);
        }

        /// <summary>
        /// As an iterator this never returns null; a person of any other type yields an empty
        /// sequence.
        /// </summary>
        private static IEnumerable<Vallalia.IStichtagZuordnung> GetDaten(Person person)
        {
            if (person is NatuerlichePerson natPerson)
            {
                foreach (var daten in natPerson.DatenAll)
                {
                    yield return daten;
                }
            }
            else if (person is JuristischePerson jurPerson)
            {
                foreach (var daten in jurPerson.DatenAll)
                {
                    yield return daten;
                }
            }
        }

        /// <summary>
        /// Picks among non-deleted periods that end on or before the current start and before the
        /// current end: the latest end wins, then the latest start. For example, current starting
        /// 2020-07-01 with candidates ending 2020-06-30 and 2020-03-31 gives the one ending
        /// 2020-06-30.
        /// </summary>
        private static IStichtagZuordnung GetPrevious(this Person person, IStichtagZuordnung current)
        {
            var daten = GetDaten(person);
            if (daten == null || current == null)
            {
                return null;
            }

            return daten.Where(x => !x.Geloescht && x.GueltigBis <= current.GueltigAb && x.GueltigBis < current.GueltigBis)
                .OrderByDescending(x => x.GueltigBis).ThenByDescending(x => x.GueltigAb).FirstOrDefault();
        }

        private static bool HasPrevious(this Person person, IStichtagZuordnung current) => GetPrevious(person, current) != null;

        /// <summary>
        /// Picks among periods starting on or after the current end and after the current start:
        /// the earliest start wins, then the earliest end.
        /// </summary>
        private static IStichtagZuordnung GetNext(this Person person, IStichtagZuordnung current)
        {
            return GetDaten(person).Where(x => x.GueltigAb >= current.GueltigBis && x.GueltigAb > current.GueltigAb)
                .OrderBy(x => x.GueltigAb).ThenBy(x => x.GueltigBis).FirstOrDefault();
        }

        private static bool HasNext(this Person person, IStichtagZuordnung current) => GetNext(person, current) != null;
    }
}

using System;
using System.Linq;
using DrariRia;
using DrariRia.UI.Models;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// The person editor's period navigation (PersonEditViewModel's NavigationModel): inserting a date inside a
    /// person's data period splits it, the old period ending the day before.
    /// </summary>
    public class PersonDatenNavigationTests
    {
        [Fact]
        public void InsertAtInnerDateSplitsThePeriod()
        {
            var person = new NatuerlichePerson();
            person.SetDaten(new NatPersDaten { Name1 = "Berger" }, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
            // The editor works on a person whose periods are loaded (the manager's SetDatenAll; here just the one).
            person.SetDatenAll(new StichtagZuordnung<NatPersDaten>[0]);
            var model = person.ToNavigationModel(null);

            model.Insert(new DateTime(2024, 7, 1));

            var periods = person.DatenAll.OrderBy(d => d.GueltigAb).Select(d => d.GueltigAb.ToString("yyyy-MM-dd") + "/" + d.GueltigBis.ToString("yyyy-MM-dd")).ToArray();
            Assert.Equal(new[] { "2024-01-01/2024-06-30", "2024-07-01/2024-12-31" }, periods);
            Assert.Equal(new DateTime(2024, 7, 1), model.CurrentItem.GueltigAb);
            Assert.Equal("Berger", ((NatPersDaten)model.CurrentItem.Eigenschaft).Name1);
        }

        [Fact]
        public void StepBackAfterDeletingTheMiddlePeriodLandsOnTheLivePeriod()
        {
            var person = new NatuerlichePerson();
            person.SetDaten(new NatPersDaten { Name1 = "Berger" }, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
            person.SetDatenAll(new StichtagZuordnung<NatPersDaten>[0]);
            var model = person.ToNavigationModel(null);
            model.Insert(new DateTime(2024, 5, 1));
            model.Insert(new DateTime(2024, 9, 1));
            var periods = person.DatenAll.OrderBy(d => d.GueltigAb).ToArray();

            // The middle period 01.05.-31.08. is deleted as the model's Remove does it after the user confirms:
            // flagged as deleted, and the previous period extended over its range.
            periods[1].Geloescht = true;
            periods[1].Eigenschaft.Geloescht = true;
            periods[0].GueltigBis = periods[1].GueltigBis;
            Assert.Same(periods[2], model.CurrentItem);

            model.ToPreviousItem();

            Assert.Same(periods[0], model.CurrentItem);
        }

        [Fact]
        public void InsertAfterDeletingTheFirstPeriodSplitsTheLivePeriod()
        {
            var person = new NatuerlichePerson();
            person.SetDaten(new NatPersDaten { Name1 = "Berger" }, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
            person.SetDatenAll(new StichtagZuordnung<NatPersDaten>[0]);
            var model = person.ToNavigationModel(null);
            model.Insert(new DateTime(2024, 7, 1));
            var periods = person.DatenAll.OrderBy(d => d.GueltigAb).ToArray();

            // The first period 01.01.-30.06. is deleted as the model's Remove does it after the user confirms:
            // flagged as deleted, and the next period pulled back to its start.
            periods[0].Geloescht = true;
            periods[0].Eigenschaft.Geloescht = true;
            periods[1].GueltigAb = periods[0].GueltigAb;

            model.Insert(new DateTime(2024, 3, 1));

            var live = person.DatenAll.Where(d => !d.Geloescht).OrderBy(d => d.GueltigAb).Select(d => d.GueltigAb.ToString("yyyy-MM-dd") + "/" + d.GueltigBis.ToString("yyyy-MM-dd")).ToArray();
            Assert.Equal(new[] { "2024-01-01/2024-02-29", "2024-03-01/2024-12-31" }, live);
        }
    }
}

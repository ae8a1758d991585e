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
    }
}

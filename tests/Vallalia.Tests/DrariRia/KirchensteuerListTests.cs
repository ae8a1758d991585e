using System;
using DrariRia;
using DrariRia.Controls.Edit;
using Vallalia.Steuern;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// The church-tax rates of a federal state as the state editor checks them (EditKirchensteuerListControl.SetBundesland,
    /// then ValidData before the save): both dates of a period are inclusive, so one denomination's periods may not
    /// intersect.
    /// </summary>
    public class KirchensteuerListTests
    {
        private static Bundesland Land(params (Konfessionen konfession, DateTime ab, DateTime bis)[] saetze)
        {
            // Id > 0 with rates in hand: the control takes them as they are and loads nothing.
            var land = new Bundesland { Id = 5, Name = "Bayern", KirchensteuerLoaded = true };
            foreach (var satz in saetze)
                land.AddKirchensteuer(new Kirchensteuer { Konfession = satz.konfession, Steuersatz = 8m }, satz.ab, satz.bis);
            return land;
        }

        private static bool Valid(Bundesland land)
        {
            using (var control = new EditKirchensteuerListControl())
            {
                control.SetBundesland(land, null);
                return control.ValidData();
            }
        }

        [Fact]
        public void PeriodsOfOneDenominationThatPartlyOverlapAreRefused()
        {
            Assert.True(Valid(Land(
                (Konfessionen.RoemischKatholisch, new DateTime(2010, 1, 1), new DateTime(2014, 12, 31)),
                (Konfessionen.RoemischKatholisch, new DateTime(2015, 1, 1), DateTime.MaxValue))));

            // The second rate starts a year before the first one ends.
            Assert.False(Valid(Land(
                (Konfessionen.RoemischKatholisch, new DateTime(2010, 1, 1), new DateTime(2014, 12, 31)),
                (Konfessionen.RoemischKatholisch, new DateTime(2014, 1, 1), DateTime.MaxValue))));
        }
    }
}

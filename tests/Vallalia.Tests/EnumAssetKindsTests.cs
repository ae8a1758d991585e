using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Anlag;
using Xunit;

namespace Vallalia.Tests
{
    /// <summary>
    /// Choice lists filled from Enum.GetValues offer a value once per name, so each value the lists read has one name.
    /// </summary>
    public sealed class EnumAssetKindsTests
    {
        [Fact]
        public void TheAssetDialogsMemoValueListsOfferEachValueOnce()
        {
            WindowsFormsSynchronizationContext.AutoInstall = false;
            var container = new AfaBuchungBilanzContainer(1, new AfaBuchungBilanz(new BuchungBilanz(), new Kontenplan()), new DrariRia.Wirtschaftsjahr());
            using (var dialog = new AfaWebWirtschaftsgutDialog(container))
            {
                foreach (var name in new[] { "allgErinnerungsWertComboBox", "allgHBErinnerungswertComboBox" })
                {
                    var combo = (ComboBox)typeof(AfaWebWirtschaftsgutDialog).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                    var values = ((IEnumerable)combo.DataSource).Cast<AfaErinnerungswert>().ToList();
                    Assert.Equal(values.Distinct(), values);
                }
            }
        }

        [Fact]
        public void TheAccountFunctionChoiceOffersEachFunctionOnce()
        {
            var funktionen = Sachkonto.DefaultSettableStammFunktionen();
            Assert.Equal(funktionen.Distinct(), funktionen);
        }
    }
}

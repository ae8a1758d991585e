using System.Collections;
using System.Linq;
using C1.Win.C1FlexGrid;
using DrariRia.Controls.Edit;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// The field editor of the customer-information designer (ZisForm's EditKundeninfoControl, made in its
    /// InitializeComponent) is created, and its data type column lists each KundeninfoDatentyp once under its description.
    /// </summary>
    public class KundeninfoControlTests
    {
        [Fact]
        public void TheCustomerInformationEditorIsCreatedWithEachDataTypeOnce()
        {
            using (var editor = new EditKundeninfoControl())
            {
                IDictionary map = ((C1FlexGrid)editor.Controls.Find("groupGrid", true).Single()).Cols["Datentyp"].DataMap;
                Assert.Equal(System.Enum.GetValues(typeof(KundeninfoDatentyp)).Length, map.Count);
                Assert.Equal("Ja / Nein", map[KundeninfoDatentyp.JaNein]);
                Assert.Equal("Formel", map[KundeninfoDatentyp.Formel]);
            }
        }
    }
}

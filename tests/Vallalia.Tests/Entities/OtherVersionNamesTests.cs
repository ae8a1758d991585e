using System.ComponentModel;
using Vallalia;
using Xunit;

namespace Vallalia.Tests.Entities
{
    /// <summary>The enums of 033 carry another version's member names as hidden aliases; the lists and
    /// grids show the enums through DescriptiveEnumConverter, which must still build and print the one
    /// description of each value (an alias it listed would make it throw).</summary>
    public class OtherVersionNamesTests
    {
        [Fact]
        public void AliasesPrintTheDescriptionOfTheirValue()
        {
            var rhythmus = TypeDescriptor.GetConverter(typeof(UStVARhythmus));
            Assert.Equal("Vierteljährlich", rhythmus.ConvertToString(UStVARhythmus.Quartalsweise));
            Assert.Equal(UStVARhythmus.Quartal, rhythmus.ConvertFromString("Vierteljährlich"));

            var bereiche = TypeDescriptor.GetConverter(typeof(AuftragFieldBereiche));
            Assert.Equal("Mandantenaufträge, Unteraufträge", bereiche.ConvertToString(AuftragFieldBereiche.MdAuftrag | AuftragFieldBereiche.Unterauftrag));
        }
    }
}

using System;
using System.ComponentModel;
using System.Linq;
using Vallalia;
using Vallalia.ComponentModel;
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

        [Fact]
        public void CombinedFlagsReadBackFromTheirDescriptions()
        {
            var bereiche = TypeDescriptor.GetConverter(typeof(AuftragFieldBereiche));
            var beide = AuftragFieldBereiche.Mandantenauftrag | AuftragFieldBereiche.Unterauftrag;

            Assert.Equal(beide, bereiche.ConvertFromString(bereiche.ConvertToString(beide)));
        }

        [Fact]
        public void ACostAdjustmentForThePlanAndTheStatementKeepsBoth()
        {
            var fuer = TypeDescriptor.GetConverter(typeof(HvKostenanpassungFuer));
            var beide = (HvKostenanpassungFuer)fuer.ConvertFromString("Anpassung für Wirtschaftsplan, Jahresabrechnung");

            Assert.Equal("Jahresabrechnung, Anpassung für Wirtschaftsplan", fuer.ConvertToString(beide));
            Assert.False(HvKostenanpassungFuer.Jahresabrechnung.HasFlag(HvKostenanpassungFuer.Wirtschaftsplan));
        }

        [Fact]
        public void EveryEnumThatCarriesTheDescriptiveConverterGetsItMade()
        {
            Type[] types;
            try { types = typeof(DescriptiveEnumConverter).Assembly.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); } // WPF types do not load under Mono
            var enums = types.Where(t => t.IsEnum && Attribute.GetCustomAttributes(t, typeof(TypeConverterAttribute))
                .Cast<TypeConverterAttribute>().Any(a => a.ConverterTypeName.StartsWith(typeof(DescriptiveEnumConverter).FullName + ",")));
            var refused = enums.Where(t =>
            {
                try { return TypeDescriptor.GetConverter(t) == null; }
                catch (Exception) { return true; }
            }).Select(t => t.FullName).ToList();

            Assert.True(enums.Count() > 100);
            Assert.Empty(refused);
        }
    }
}

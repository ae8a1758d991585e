using System;
using System.ComponentModel;
using DrariRia;
using Vallalia.Stamm.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Entities
{
    /// <summary>Value types and lists of the master data of 033_Vallalia as the property grids and the
    /// evaluation designer use them: Zehntel and MonatJahr through their TypeConverter attributes, and the
    /// column order of a KundeninfoAuswertung.</summary>
    public class StammWerteTests
    {
        [Fact]
        public void ZehntelReadsTenthsAndTwentiethsOnly()
        {
            var converter = TypeDescriptor.GetConverter(typeof(Zehntel));
            var satz = Zehntel.Parse("7/20");

            Assert.Equal(0.35m, satz.Value);
            Assert.Equal(satz, converter.ConvertFromString(converter.ConvertToString(satz)));
            Assert.False(Zehntel.TryParse("5/15", out _));
            Assert.Throws<FormatException>(() => Zehntel.Parse("7"));
        }

        [Fact]
        public void MonatJahrReadsItsShortFormsAndPrintsMonthDotYear()
        {
            var converter = TypeDescriptor.GetConverter(typeof(MonatJahr));

            Assert.Equal(new MonatJahr(2016, 3), converter.ConvertFromString("0316"));
            Assert.Equal("03.2016", converter.ConvertToString(new MonatJahr(2016, 3)));
            Assert.False(converter.IsValid("13.2016"));
        }

        [Fact]
        public void MovedColumnsKeepTheirSortIndexInStep()
        {
            var auswertung = new KundeninfoAuswertung();
            var erste = auswertung.Cols.AddNew(new KundeninfoWert());
            var zweite = auswertung.Cols.AddNew(new KundeninfoWert());

            Assert.True(auswertung.Cols.ItemMoveUp(zweite));

            Assert.Same(zweite, auswertung.Cols[0]);
            Assert.Equal(0, zweite.Sortindex);
            Assert.Equal(1, erste.Sortindex);
            Assert.Same(auswertung, erste.Auswertung);
            Assert.False(auswertung.Cols.ItemMoveUp(zweite));
        }
    }
}

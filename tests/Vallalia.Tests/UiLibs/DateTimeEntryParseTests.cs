using System;
using System.Globalization;
using System.Threading;
using Vallalia.Core.UI.Controls;
using Xunit;

namespace Vallalia.Tests.UiLibs
{
    /// <summary>
    /// The date and time boxes (DatumTextBox, ZeitTextBox) read their typed text through these parsers.
    /// </summary>
    public class DateTimeEntryParseTests
    {
        [Fact]
        public void TypedDatesAndTimesAreReadInTheGermanForms()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.True("05032024".TryParse(out DateTime eight));
                Assert.Equal(new DateTime(2024, 3, 5), eight);
                Assert.True("05.03.24".TryParse(out DateTime shortYear));
                Assert.Equal(new DateTime(2024, 3, 5), shortYear);
                Assert.False("31022024".TryParse(out DateTime _));

                Assert.True("1430".TryParse(out TimeSpan time));
                Assert.Equal(new TimeSpan(14, 30, 0), time);
                Assert.True("07:05:09".TryParse(out TimeSpan withSeconds));
                Assert.Equal(new TimeSpan(7, 5, 9), withSeconds);
                Assert.False("2460".TryParse(out TimeSpan _));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}

using System;
using System.IO;
using Vallalia.Config;
using Xunit;

namespace Vallalia.Tests.Toolkit
{
    public class IndexingConfigTests
    {
        [Fact]
        public void TimePlanOfTheIndexingServiceIsReadPerWeekday()
        {
            var file = Path.Combine(Path.GetTempPath(), "vallalia-indexing-" + Guid.NewGuid() + ".cfg");
            File.WriteAllText(file,
                "<IndexingServiceConfig><ServicePort>8123</ServicePort>" +
                "<TimePlan><!-- nachts --><Monday>08:00-12:00;13:00 - 17:30</Monday><Tuesday>18:00-07:00</Tuesday>" +
                "<Sunday>0:00-24:00</Sunday><Funday>08:00-09:00</Funday></TimePlan></IndexingServiceConfig>");
            try
            {
                var config = IndexingConfigManager.LoadFile(file);

                Assert.Equal(8123, config.ServicePort);
                Assert.Equal("08:00-12:00; 13:00-17:30", config.WeekPlan[DayOfWeek.Monday].TimeText);
                Assert.Equal("00:00-24:00", config.WeekPlan[DayOfWeek.Sunday].TimeText);
                // An end before the start is refused and leaves the day empty.
                Assert.True(config.WeekPlan[DayOfWeek.Tuesday].IsEmpty);
                Assert.True(config.WeekPlan[DayOfWeek.Friday].IsEmpty);
                Assert.False(config.WeekPlan.IsEmpty);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}

using System;
using System.Threading;
using Vallalia.Common;
using Xunit;

namespace Vallalia.Tests.Common
{
    public class SysInfoLoaderTests
    {
        [Fact]
        public void AboutBoxScanReportsTheEnvironment()
        {
            using (var loader = new SysInfoLoader("C:", false))
            using (var ready = new ManualResetEventSlim())
            {
                loader.Ready += (sender, e) => ready.Set();
                loader.StartLoad();

                Assert.True(ready.Wait(TimeSpan.FromSeconds(60)));
                Assert.False(string.IsNullOrEmpty(loader.OSVersion));
                Assert.Equal("nicht gefunden.", loader.OpenOfficeName);
            }
        }
    }
}

using System;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Skeleton
{
    public class AspEnvironmentTests
    {
        [Fact]
        public void CurrentTakesTheLoginFromTheEnvironmentAndClearsIt()
        {
            Environment.SetEnvironmentVariable("hmdaspberater", "4711");
            Environment.SetEnvironmentVariable("hmdaspuser", "mm");
            Environment.SetEnvironmentVariable("hmdasphostport", "keine Zahl");
            Environment.SetEnvironmentVariable("datevmandant", "12");

            var env = AspEnvironment.Current;

            Assert.Equal(4711, env.Berater);
            Assert.Equal("mm", env.User);
            Assert.Equal(0, env.KanzleiPort);
            Assert.Equal(12, env.TorderelMandant);
            Assert.Null(env.TorderelBerater);
            Assert.Null(Environment.GetEnvironmentVariable("hmdaspuser"));
            Assert.Same(env, AspEnvironment.Current);
        }
    }
}

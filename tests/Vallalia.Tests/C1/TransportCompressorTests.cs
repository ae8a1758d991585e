using System.Collections.Generic;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.C1
{
    /// <summary>
    /// Data for the online repositories travels packed by TransportCompressor (zlib through the C1Zip stand-in); the bytes
    /// are taken after Flush, before the compressing stream is closed.
    /// </summary>
    public class TransportCompressorTests
    {
        [Fact]
        public void BoxedAndPackedContentComesBackUnchanged()
        {
            var content = new Dictionary<string, decimal> { ["4400"] = 1190.00m, ["1200"] = -1190.00m };

            var box = content.Box();
            Assert.Equal(content, box.UnBox<Dictionary<string, decimal>>());

            byte[] packed = new string('x', 5000).Pack();
            Assert.True(packed.Length < 5000);
            Assert.Equal(new string('x', 5000), packed.UnPack<string>());
        }
    }
}

using System;
using Vallalia.RemoteScan;
using Xunit;

namespace Vallalia.Tests.Skeleton
{
    public class RemoteScanFramingTests
    {
        [Fact]
        public void CommandSurvivesFramingAndDeserialization()
        {
            var framed = ComHelper.GetHeaderData(new Command(CommandType.ScanStart).ToByteArray());

            Assert.Equal(ComHelper.MagicByte, framed[0]);
            Assert.True(ComHelper.CheckGetData(framed, out var data));
            var cmd = Assert.IsType<Command>(ComHelper.GetMessageFromBytes(data));
            Assert.Equal(CommandType.ScanStart, cmd.CommandType);
            Assert.Equal(ProtocolVersion.V1, cmd.Version);
        }

        [Fact]
        public void DamagedPayloadOrLengthIsRefused()
        {
            var framed = ComHelper.GetHeaderData(new byte[] { 1, 2, 3, 4 });
            var damaged = (byte[])framed.Clone();
            damaged[damaged.Length - 1] ^= 0xFF;
            Assert.False(ComHelper.CheckGetData(damaged, out _));

            var truncated = new byte[framed.Length - 1];
            Array.Copy(framed, truncated, truncated.Length);
            Assert.False(ComHelper.CheckGetData(truncated, out _));
        }
    }
}

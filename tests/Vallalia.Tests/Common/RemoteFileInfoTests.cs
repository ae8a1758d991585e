using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Vallalia.IO;
using Xunit;

namespace Vallalia.Tests.Common
{
    public class RemoteFileInfoTests
    {
        [Fact]
        public void FileInfoOfTheServiceArrivesWhole()
        {
            var sent = new RemoteFileInfo(@"D:\vallalia\dok\a.pdf")
            {
                Exists = true,
                Length = 4711,
                Attributes = FileAttributes.ReadOnly | FileAttributes.Archive,
                LastWriteTime = new DateTime(2026, 12, 1, 8, 30, 0)
            };

            var formatter = new BinaryFormatter();
            RemoteFileInfo received;
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, sent);
                stream.Position = 0;
                received = (RemoteFileInfo)formatter.Deserialize(stream);
            }

            Assert.Equal(sent.FileName, received.FileName);
            Assert.True(received.Exists);
            Assert.Equal(4711, received.Length);
            Assert.Equal(sent.Attributes, received.Attributes);
            Assert.Equal(sent.LastWriteTime, received.LastWriteTime);
            Assert.Null(received.AccessError);
        }
    }
}

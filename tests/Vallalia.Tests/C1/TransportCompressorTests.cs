using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.ServiceModel;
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

        /// <summary>
        /// What the services transport (the program's objects, with the tuples and collections they hold) still reads,
        /// from a box, packed bytes, a service's stream answer and a transport stream; any other type is refused.
        /// </summary>
        [Fact]
        public void TransportedDataReadsOnlyTheProgramsTypes()
        {
            var buchung = new BuchungBilanz { Belegnummer = "RE-4711", Betrag = 119.00m };
            Assert.Equal("RE-4711", buchung.Box().UnBox<BuchungBilanz>().Belegnummer);
            var saldi = new SortedDictionary<DateTime, decimal> { [new DateTime(2026, 1, 31)] = 100m, [new DateTime(2026, 2, 28)] = -20m };
            Assert.Equal(saldi, saldi.Pack().UnPack<SortedDictionary<DateTime, decimal>>());
            var steuern = new Dictionary<long, IList<string>> { [1] = new List<string> { "19 %" } };
            Assert.Equal("19 %", steuern.Box().UnBox<IDictionary<long, IList<string>>>()[1][0]);
            using (var logo = new System.Drawing.Bitmap(3, 2))
                Assert.Equal(3, logo.Box<System.Drawing.Image>().UnBox<System.Drawing.Image>().Width);
            var ergebnis = Tuple.Create(true, 4711L, new List<string> { "gebucht" });
            Assert.Equal(4711L, ergebnis.ToStream().ToObject<Tuple<bool, long, List<string>>>().Item2);
            using (var answer = new MemoryStream())
            {
                new BinaryFormatter().Serialize(answer, new object[] { buchung, ergebnis });
                answer.Position = 0;
                Assert.Equal(119.00m, ((BuchungBilanz)answer.Read<object[]>()[0]).Betrag);
            }

            Assert.Throws<SerializationException>(() => new Uri("http://localhost/").Box().UnBox<Uri>());
            Assert.Throws<SerializationException>(() => new ArrayList { 1 }.Pack().UnPack<ArrayList>());
            Assert.Throws<SerializationException>(() => new Uri("http://localhost/").ToStream().ToObject<Uri>());
            using (var answer = new MemoryStream())
            {
                new BinaryFormatter().Serialize(answer, new Uri("http://localhost/"));
                answer.Position = 0;
                Assert.Throws<SerializationException>(() => answer.Read<Uri>());
            }
        }
    }
}

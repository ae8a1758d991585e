using System.Text;
using Galvira.FinTS;
using Xunit;

namespace Vallalia.Tests.FinTS
{
    /// <summary>The FinTS segment syntax of 123_GalviraFinTS (FinSegment, FinSegmentBuffer): escapes, binary data
    /// and empty positions survive writing and reading; masked elements stay hidden in traces.</summary>
    public class FinSegmentSyntaxTests
    {
        [Fact]
        public void SegmentSurvivesGenerateAndParse()
        {
            var aSeg = new FinSegment("HKTST", 2);
            aSeg.SegNo = 3;
            aSeg.SetStringElement(2, 1, "a?b+c:d'e@f");
            aSeg.SetStringElement(4, 3, "after gaps");
            byte[] vbBinary = Encoding.ASCII.GetBytes("x+y:z'@");
            aSeg.SetBinaryElement(5, 1, vbBinary);

            FinSegmentBuffer aBuffer = aSeg.GenerateBytes();
            Assert.Equal("HKTST:3:2+a??b?+c?:d?'e?@f++::after gaps+@7@x+y:z'@'", aBuffer.ToString());

            var aRead = new FinSegment();
            Assert.Equal(aBuffer.Length, aRead.ParseBytes(aBuffer));
            Assert.Equal("HKTST", aRead.Type);
            Assert.Equal(3, aRead.SegNo);
            Assert.Equal("a?b+c:d'e@f", aRead.GetStringElement(2, 1));
            Assert.Null(aRead.GetStringElement(3, 1));
            Assert.Equal("after gaps", aRead.GetStringElement(4, 3));
            Assert.Equal(vbBinary, aRead.GetBinaryElement(5, 1).ToArray());
        }

        [Fact]
        public void PinIsMaskedAndTruncatedDataIsRefused()
        {
            var aHNSHA = new FinSegment("HNSHA", 2);
            aHNSHA.SegNo = 5;
            aHNSHA.SetStringElement(2, 1, "4711");
            aHNSHA.SetStringElement(4, 1, "12345");
            string sTrace = aHNSHA.GenerateBytes().ToString();
            Assert.DoesNotContain("12345", sTrace);
            Assert.StartsWith("HNSHA:5:2+4711++", sTrace);

            byte[] vbCut = Encoding.ASCII.GetBytes("HKTST:1:1+abc");
            Assert.Throws<FinParseException>(() => new FinSegment().ParseBytes(vbCut, 0, vbCut.Length));
            // A binary length that runs past the segment into the next one is refused too.
            byte[] vbOver = Encoding.ASCII.GetBytes("HKTST:1:1+@9@abc'HKNXT:2:1'");
            Assert.Throws<FinParseException>(() => new FinSegment().ParseBytes(vbOver, 0, 17));
        }
    }
}

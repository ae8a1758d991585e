using Vallalia.Common;
using Xunit;

namespace Vallalia.Tests.Toolkit
{
    public class ArrayHelperTests
    {
        [Fact]
        public void ArraysCompareByElementAndNullEmptyFlag()
        {
            Assert.True(ArrayHelper.Equals(new byte[] { 1, 2 }, new byte[] { 1, 2 }, false));
            Assert.False(ArrayHelper.Equals(new byte[] { 1, 2 }, new byte[] { 1, 3 }, true));
            Assert.False(ArrayHelper.Equals(null, new int[0], false));
            Assert.True(ArrayHelper.Equals(null, new int[0], true));
            Assert.True(ArrayHelper.Equals<string>(null, null));
        }
    }
}

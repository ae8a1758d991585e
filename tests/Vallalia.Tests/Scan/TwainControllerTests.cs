using System;
using System.Windows.Forms;
using Vallalia.Kanzlei.Scan.Twain;
using Xunit;

namespace Vallalia.Tests.Scan
{
    /// <summary>
    /// Listing TWAIN sources (093 scan chain) on a machine without a TWAIN data source manager.
    /// </summary>
    public class TwainControllerTests
    {
        [Fact]
        public void GetSourcesWithoutDataSourceManagerFailsInsteadOfListingSources()
        {
            using (var owner = new Form())
            {
                // No twain_32.dll here: the caller (ScanController.GetSources) traces this and lists
                // only the WIA and remote sources.
                Assert.Throws<DllNotFoundException>(() => TwainController.GetSources(owner, false));
            }
        }
    }
}

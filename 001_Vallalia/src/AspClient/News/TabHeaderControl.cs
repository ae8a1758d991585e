using System.Windows.Forms;

namespace Vallalia.AspClient.News
{
    /// <summary>
    /// Tab strip above the news view: one tab per slide; the control shows the slide of the
    /// selected tab in the web view beside it. Written from <see cref="WebView2NewsControl"/>, which
    /// uses only the members of <see cref="TabControl"/>; the first commit does not hold the class.
    /// </summary>
    internal class TabHeaderControl : TabControl
    {
    }
}

/*
 * Hosts a WebView2 browser that rotates through tabs: a first tab that loads a news feed by form
 * POST with session data from AuthInfo, then one tab per AuthInfo slide that has URLs. Start fills
 * the tabs, loads the feed and runs a timer when there is more than one tab. Each tick steps to
 * the next URL in the current tab, or to the next tab once its URLs are used up. Selecting a tab
 * loads its content in the SelectedIndexChanged handler. Scroll and click messages from injected
 * page scripts pause the rotation, as do the previous and next buttons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Net;
using Vallalia.Portal.Connection;
using Microsoft.Web.WebView2.Core;

namespace Vallalia.AspClient.News
{
    internal partial class WebView2NewsControl : UserControl
    {
        private const string NewsUrl = "https://www.portal.example/feed.php";

        /// <summary>
        /// Each script posts a plain string to the host, which arrives in
        /// CoreWebView2_WebMessageReceived as a JSON-quoted string.
        /// </summary>
        private const string ScrollEventJavascript = "document.addEventListener('scroll', function (event) { window.chrome.webview.postMessage(\"scrolling\"); });";
        private const string ClickEventJavascript = "document.addEventListener('click', function (event) { window.chrome.webview.postMessage(\"click\"); });";

        private Timer _timer;
        private AuthInfo _authInfo;
        /// <summary>
        /// Last URL handed to Navigate by CallUrl; NextSlide and PreviousSlide look it up in the
        /// active tab's list to step within that tab, and CallVallaliaNews leaves it unchanged.
        /// </summary>
        private string _currentUrl;
        private readonly Random _random;
        private bool _eventScriptsAdded;

        public WebView2NewsControl()
        {
            InitializeComponent();

            _random = new Random();
        }

        /// <summary>
        /// Must run before the other members, because it sets _authInfo and creates _timer. The
        /// news tab is always added first at index 0, so rotation wraps back to it.
        /// </summary>
        public async Task Start(AuthInfo authInfo)
        {
            if (authInfo == null)
            {
                throw new ArgumentNullException(nameof(authInfo));
            }

            _authInfo = authInfo;

            _timer = new Timer();
            _timer.Interval = _authInfo.SlideInterval;
            _timer.Tick += TimerOnElapsed;

            var vallaliaNewsSlide = new SlideEntry("vallalia.news", true);
            tabHeaderControl.TabPages.Add(new TabPage(vallaliaNewsSlide.Bezeichnung) {Tag = vallaliaNewsSlide});

            openBrowserButton.Enabled = false;

            if (_authInfo.Slides != null)
            {
                foreach (SlideEntry slide in _authInfo.Slides)
                {
                    if (slide.Urls.Count > 0)
                    {
                        tabHeaderControl.TabPages.Add(new TabPage(slide.Bezeichnung) {Tag = slide});
                    }
                }
            }

            await CallVallaliaNews();

            // With only the news tab there is nothing to rotate, so the timer stays stopped and
            // the button shows play.
            if (tabHeaderControl.TabPages.Count > 1)
            {
                StartSlide();
            }
            else
            {
                StopSlide();
            }
        }

        private void StartSlide()
        {
            _timer.Enabled = true;
            _timer.Start();

            startPauseButton.Image = Properties.Resources.Pause_16x;
        }

        public void StopSlide()
        {
            _timer.Stop();

            startPauseButton.Image = Properties.Resources.PlayVideo_16x;
        }

        private void TimerOnElapsed(object sender, EventArgs e)
        {
            // Stopped while stepping and restarted with a freshly chosen interval, so each slide's
            // countdown starts over with its own duration.
            _timer.Stop();
            NextSlide();
            _timer.Interval = GetNextIntervall();
            _timer.Start();
        }

        /// <summary>
        /// Returns milliseconds around SlideInterval, widened by SlideRandomize on both sides, with
        /// both values cut to whole seconds. For interval 10000 and randomize 3000, min is 7 and
        /// max is 13; Random.Next excludes the upper bound, so the result is 7000 to 12000.
        /// Math.Max keeps max from falling below min.
        /// </summary>
        private int GetNextIntervall()
        {
            if (_authInfo.SlideRandomize == 0)
            {
                return _authInfo.SlideInterval;
            }

            var randomizable = Math.Abs(_authInfo.SlideRandomize / 1000);
            var min = Math.Max(1, Math.Abs(_authInfo.SlideInterval / 1000) - randomizable);
            var max = Math.Abs(_authInfo.SlideInterval / 1000) + randomizable;

            return _random.Next(min, Math.Max(min, max)) * 1000;
        }

        /// <summary>
        /// Steps within the active tab's URL list first. If _currentUrl isn't in it, IndexOf gives
        /// -1, so a non-empty list restarts at its first URL, while an empty list gives -1 equal to
        /// Count - 1 and falls through. On the last of three URLs, index 2 equals Count - 1, so the
        /// next tab is selected, wrapping from the last tab to 0.
        /// </summary>
        private void NextSlide()
        {
            if (!string.IsNullOrWhiteSpace(_currentUrl))
            {
                var activeSlideEntry = tabHeaderControl.SelectedTab?.Tag as SlideEntry;
                if (activeSlideEntry != null && activeSlideEntry.Urls.IndexOf(_currentUrl) != activeSlideEntry.Urls.Count - 1)
                {
                    string slideUrl = activeSlideEntry.Urls[activeSlideEntry.Urls.IndexOf(_currentUrl) + 1];
                    CallUrl(slideUrl);
                    return;
                }
            }

            if (tabHeaderControl.SelectedIndex + 1 > tabHeaderControl.TabPages.Count - 1)
            {
                tabHeaderControl.SelectedIndex = 0;
            }
            else
            {
                tabHeaderControl.SelectedIndex = tabHeaderControl.SelectedIndex + 1;
            }
        }

        /// <summary>
        /// Mirrors NextSlide: from the first URL, or when _currentUrl isn't in the list (IndexOf -
        /// 1 gives -2), it moves to the previous tab, wrapping from 0 to the last tab.
        /// </summary>
        private void PreviousSlide()
        {
            if (!string.IsNullOrWhiteSpace(_currentUrl))
            {
                var activeSlideEntry = tabHeaderControl.SelectedTab?.Tag as SlideEntry;
                if (activeSlideEntry != null && activeSlideEntry.Urls.IndexOf(_currentUrl) - 1 >= 0)
                {
                    string slideUrl = activeSlideEntry.Urls[activeSlideEntry.Urls.IndexOf(_currentUrl) - 1];
                    CallUrl(slideUrl);
                    return;
                }
            }

            if (tabHeaderControl.SelectedIndex - 1 < 0)
            {
                tabHeaderControl.SelectedIndex = tabHeaderControl.TabPages.Count - 1;
            }
            else
            {
                tabHeaderControl.SelectedIndex = tabHeaderControl.SelectedIndex - 1;
            }
        }

        /// <summary>
        /// As async void it can't be awaited, and it skips navigation when WebView2 can't be
        /// initialized. Navigate throws for a malformed URI, which the catch reports, and
        /// _currentUrl changes only after Navigate returns.
        /// </summary>
        public async void CallUrl(string url)
        {
            if (!await CheckAndLoadCoreWebView2()) return;

            try
            {
                webView2.CoreWebView2.Navigate(url);

                _currentUrl = url;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                MessageBox.Show("Bitte die Url immer mit http:// oder https:// deklarieren.", "Ausnahme", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Throws until Start has set _authInfo. The fields portal, sessId and userId are posted
        /// form-encoded, and the stream is rewound to position 0 so the body is read from its
        /// start.
        /// </summary>
        internal async Task CallVallaliaNews()
        {
            if (_authInfo == null)
            {
                throw new InvalidOperationException("Not initialized or invalid authentication.");
            }

            if (!await CheckAndLoadCoreWebView2()) return;

            var list = new List<KeyValuePair<string /*name*/, string /*data*/>>
            {
                new KeyValuePair<string, string>("portal", _authInfo.Kanzlei),
                new KeyValuePair<string, string>("sessId", _authInfo.SessionId),
                new KeyValuePair<string, string>("userId", _authInfo.User),
            };

            byte[] postBytes = PostDataHelper.GetPostByteArray(list);

            MemoryStream post = new MemoryStream();
            post.Write(postBytes, 0, postBytes.Length);
            post.Seek(0, SeekOrigin.Begin);

            CoreWebView2WebResourceRequest request = webView2.CoreWebView2.Environment.CreateWebResourceRequest(NewsUrl, "POST", post, "Content-Type: application/x-www-form-urlencoded");

            webView2.CoreWebView2.NavigateWithWebResourceRequest(request);
        }

        /// <summary>
        /// Creates the environment lazily, with its user data folder under the temp path, and
        /// attaches the three handlers only on that first successful creation. Returns false when
        /// creation failed or left CoreWebView2 null, logging exceptions instead of throwing.
        /// </summary>
        private async Task<bool> CheckAndLoadCoreWebView2()
        {
            if (webView2.CoreWebView2 == null)
            {
                try
                {
                    var environment = await CoreWebView2Environment.CreateAsync(null, Path.Combine(Path.GetTempPath(), "vallalia.webview2"));
                    await webView2.EnsureCoreWebView2Async(environment);
                    if (webView2.CoreWebView2 != null)
                    {
                        webView2.CoreWebView2.DOMContentLoaded += CoreWebView2_DOMContentLoaded;
                        webView2.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;
                        webView2.CoreWebView2.WebMessageReceived += CoreWebView2_WebMessageReceived;
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.ToString());
                }
            }
            else
            {
                return true;
            }

            return false;
        }

        private void CoreWebView2_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            // && binds tighter than ||, so a scroll message stops the rotation only while the
            // timer runs, while a click message always calls StopSlide.
            if (_timer.Enabled && e.WebMessageAsJson == "\"scrolling\"" || e.WebMessageAsJson == "\"click\"")
            {
                StopSlide();
            }
        }

        private async void CoreWebView2_DOMContentLoaded(object sender, CoreWebView2DOMContentLoadedEventArgs e)
        {
            System.Threading.Thread.Sleep(200); // fix bug when click button too early

            await webView2.ExecuteScriptAsync("document.getElementsByClassName('datenschutzFooterSelectAll')[0].click();");

            // Scripts added this way run only for documents created afterwards, so the page that
            // raised the first DOMContentLoaded gets no scroll or click listener.
            if (!_eventScriptsAdded)
            {
                _eventScriptsAdded = true;
                await webView2.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(ScrollEventJavascript);
                await webView2.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(ClickEventJavascript);
            }
        }

        private void CoreWebView2_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            // Setting Handled suppresses the separate window, and the requested address is loaded
            // in this control instead.
            e.Handled = true;

            if (string.IsNullOrEmpty(e.Uri))
            {
                return;
            }

            CallUrl(e.Uri);
        }

        /// <summary>
        /// Manual stepping pauses the rotation first, so the timer doesn't move away from the
        /// chosen slide.
        /// </summary>
        private void prevButton_Click(object sender, EventArgs e)
        {
            StopSlide();
            PreviousSlide();
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            StopSlide();
            NextSlide();
        }

        private async void tabHeaderControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            var activeSlideEntry = tabHeaderControl.SelectedTab?.Tag as SlideEntry;
            if (activeSlideEntry == null)
            {
                return;
            }

            // The browser button stays disabled on the news tab, and openBrowserButton_Click also
            // refuses that tab.
            if (activeSlideEntry.IsVallaliaNewsSlide)
            {
                openBrowserButton.Enabled = false;
                await CallVallaliaNews();
            }
            else
            {
                if (activeSlideEntry.Urls.Count > 0)
                {
                    CallUrl(activeSlideEntry.Urls[0]);
                }
                openBrowserButton.Enabled = true;
            }
        }

        private void startPauseButton_Click(object sender, EventArgs e)
        {
            if (_timer.Enabled)
            {
                StopSlide();
            }
            else
            {
                StartSlide();
            }
        }

        private void openBrowserButton_Click(object sender, EventArgs e)
        {
            try
            {
                var activeSlideEntry = tabHeaderControl.SelectedTab?.Tag as SlideEntry;
                if (activeSlideEntry == null || activeSlideEntry.IsVallaliaNewsSlide)
                {
                    return;
                }

                // Opens webView2.Source, the page currently shown, which can differ from the
                // slide's own URLs after link clicks.
                System.Diagnostics.Process.Start(webView2.Source.ToString());
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }
    }
} // namespace Vallalia.AspClient.News

/*
 * A WinForms user control that shows a parsed mail: sender, recipients and subject in a header
 * panel, the body as HTML in an embedded web browser or as plain text, and each attachment not
 * displayed inline on its own tab with a preview created on demand. A mail is shown synchronously
 * through DisplayMail, or parsed on a thread-pool thread through StartDisplayMail, whose result
 * ParseDone marshals back to the UI thread before raising DisplayMailDone. Before HTML reaches the
 * browser, src and background attributes are renamed with a prefix so nothing loads while the
 * markup is read; cid references are then pointed at attachment files, and external URLs stay held
 * back until the reload button is clicked. The fields mail, ownsMail, mailFileName and
 * lastCancelEvent are shared by these paths: Clear releases the current mail, and a newer
 * StartDisplayMail cancels the previous parse so its stale result is dropped by comparing file
 * names.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using mshtml;

using Vallalia.Net.Mail;
using MailAddress = System.Net.Mail.MailAddress;
using Vallalia.Properties;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Threading;
using System.Drawing;
#endregion

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// The control disposes the MailMessage it shows only when the display call passed ownsMail as
    /// true; otherwise the caller keeps ownership.
    /// </summary>
    [Description("Stellt eine MailMessage inklusive aller Anhänge dar.")]
    [ToolboxBitmap( typeof (MailPreviewBox), "MailPreviewBox.png" )]
    public class MailPreviewBox : UserControl
    {
        /// <summary>
        /// Registers the "mail" and "att" image keys that tab pages refer to, and turns graphics
        /// blocking on to match its DefaultValue of true. Clear hides header and body and removes
        /// attachment tabs, so a new control starts empty.
        /// </summary>
        public MailPreviewBox()
        {
            InitializeComponent();
            imageList.Images.Add("mail", Resources.Mail);
            imageList.Images.Add("att", Resources.Attachment);

            BackColor = SystemColors.Control;
            DoubleBuffered = true;

            BlockExternalGraphics = true;

            if ( !DesignMode )
            {
                Clear();
            }
        }

        #region Properties

        /// <summary>
        /// Read only when a public DisplayMail overload runs, so changing it does not affect the
        /// document already shown.
        /// </summary>
        [DefaultValue( true )]
        [Category( "Behavior" )]
        [Description( "Gibt an, ob das Nachladen externer Grafiken blockiert werden soll." )]
        public bool BlockExternalGraphics { get; set; }

        /// <summary>
        /// Null after Clear or disposal; while ownsMail is true the control disposes this object on
        /// the next display or Clear, so callers must not keep using it afterwards.
        /// </summary>
        [Browsable( false )]
        public MailMessage DisplayedMail
        {
            get { return mail; }
        }

        /// <summary>
        /// The setter ignores the value passed in and always stores SystemColors.Control, so
        /// neither the designer nor code can change the color.
        /// </summary>
        [Browsable( false )]
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [DefaultValue( typeof (Color), "Control" )]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = SystemColors.Control; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Läd die angegebene Mail Datei und zeigt sie in der MailPreviewBox an.
        /// </summary>
        /// <param name="fileName">Name der Mail Datei.</param>
        public void DisplayMail( string fileName )
        {
            // Parses the file synchronously on the calling thread and hands ownership of the
            // result to the control. Exceptions from ParseFile reach the caller here, unlike the
            // StartDisplayMail path.
            DisplayMail(MimeMailLoader.ParseFile(fileName), true, fileName);
        }

        /// <summary>
        /// Zeigt die angegebene MailMessage in der MailPreviewBox an.
        /// </summary>
        /// <param name="mail">MailMessage die angezeigt werden soll.</param>
        /// <param name="ownsMail">Gibt an, ob das MailMessage Objekt von der MailPreviewBox Dispose'd werden soll.</param> 
        [EditorBrowsable( EditorBrowsableState.Never ), Obsolete( "Wenn möglich, Überladung (MailMessage, bool, string) verwenden." )]
        public void DisplayMail( MailMessage mail, bool ownsMail )
        {
            // With a null file name, mailFileName stays null, so the mail tab's context menu has
            // no file to open, copy or save.
            DisplayMail(mail, ownsMail, null);
        }

        public void DisplayMail( MailMessage mail, bool ownsMail, string mailFileName )
        {
            bool externalSourcesBlocked;
            var focusManager = new FocusManager(FindForm());
            try
            {
                DisplayMail(mail, ownsMail, mailFileName, BlockExternalGraphics, out externalSourcesBlocked);

                // The info bar appears only when at least one external src or background value was
                // actually held back; PerformLayout then reflows the header around it.
                blockedPanel.Visible = externalSourcesBlocked;
                PerformLayout();
            }
            finally
            {
                if ( focusManager != null )
                    focusManager.Dispose();
            }
        }

        /// <summary>
        /// Clear runs first, so the previous mail is released (disposed when owned) and the tabs
        /// are reset before the new one is stored. Every exception during display is shown through
        /// ExceptionHandler and not rethrown, so externalSourcesBlocked keeps whatever value it had
        /// reached.
        /// </summary>
        private void DisplayMail( MailMessage mail, bool ownsMail, string mailFileName, bool blockExternalSources,
                                  out bool externalSourcesBlocked )
        {
            externalSourcesBlocked = false;
            Clear();

            // Must follow Clear, which resets mailFileName to null.
            this.mailFileName = mailFileName;
            using ( new FocusManager(FindForm()) )
            {
                try
                {

                    // Set only when the plain-text box is used; further down it decides whether to
                    // jump to the first attachment tab.
                    bool textBodyToPreview = false;

                    // Collects attachments referenced by cid from the HTML; CreateAttPages leaves
                    // these off the tab list even if their disposition says attachment.
                    var forcedToInline = new List<Attachment>();

                    if ( mail != null )
                    {
                        this.mail = mail;
                        this.ownsMail = ownsMail;

                        string mailBody = string.Empty;

                        MailAddress fromAddress = mail.From;
                        if ( fromAddress != null )
                            fromAddressControl.Text = fromAddress.ToString();
                        else
                            fromAddressControl.Text = string.Empty;

                        // Each recipient control is hidden when its collection is empty.
                        UpdateAddress(toAddressControl, mail.To);
                        UpdateAddress(ccAddressControl, mail.CC);
                        UpdateAddress(bccAddressControl, mail.Bcc);

                        betreffTextBox.Text = mail.Subject;

                        headerPanel.Visible = true;
                        headerPanel.Refresh();

                        // An HTML body is used as it is; otherwise the first text/html alternate
                        // view with readable content supplies the HTML. If neither gives text, the
                        // plain Body goes into the text box further down.
                        if ( mail.IsBodyHtml )
                        {
                            mailBody = mail.Body;
                        }
                        else
                        {
                            // The media type is compared case-sensitively here.
                            foreach ( AlternateView view in mail.AlternateViews )
                                if ( view.ContentType.MediaType == "text/html" )
                                {
                                    var stream = view.ContentStream;
                                    // The stream is rewound so the whole view is read even if it
                                    // was consumed earlier; only the bytes returned by this single
                                    // Read call are decoded.
                                    var length = (int) view.ContentStream.Length;
                                    if ( length > 0 )
                                    {
                                        stream.Position = 0;
                                        var buffer = new byte[length];
                                        int read = stream.Read(buffer, 0, length);
                                        if ( read > 0 )
                                        {
                                            // The loop stops at the first view that decodes; empty
                                            // views are skipped and the next text/html view is
                                            // tried.
                                            mailBody = GetViewEncoding(view.ContentType).GetString(buffer, 0, read);
                                            break;
                                        }
                                    }
                                }
                        }

                        // If the browser cannot be created, the else branch puts mail.Body into
                        // the text box, which for an HTML mail is the raw markup.
                        if ( !string.IsNullOrEmpty(mailBody) && EnsureWebBrowser() )
                        {
                            // The about:blank navigation passes the Navigating handler untouched;
                            // a fresh document is then opened to receive the prefixed HTML.
                            webBrowser.Navigate("about:blank");
                            HtmlDocument doc = webBrowser.Document.OpenNew(true);
                            // src und background kommen umbenannt ins Dokument, damit beim Einlesen nichts nachgeladen
                            // wird; unten wird zurückgesetzt, was nicht blockiert wird.
                            doc.Write(PrefixSources(mailBody));

                            // Values are read from the prefixed attribute names because
                            // PrefixSources moved them there. Example: <img src="cid:logo">
                            // arrives as blocked_vallalia_src="cid:logo"; the cid branch resolves
                            // it to the attachment's file path, which is then written back to src.
                            foreach ( HtmlElement element in doc.All )
                            {
                                foreach ( string attName in new[] { "src", "background" } )
                                {
                                    string urlStr;
                                    try
                                    {
                                        urlStr = element.GetAttribute(blockedSrcPrexif + attName);
                                    }
                                    catch ( Exception ex )
                                    {
                                        Trace.TraceWarning("Error getting attributes of " +
                                                           "an HtmlElement in mail: {0}", ex.Message);
                                        continue;
                                    }

                                    if ( !string.IsNullOrEmpty(urlStr) )
                                    {
                                        // Substring(4) strips "cid:"; the rest is compared
                                        // ordinally and case-sensitively with each ContentId. A
                                        // match replaces the URL with the attachment's file path
                                        // (empty when the attachment is not file-backed), marks it
                                        // inline and records it so it gets no tab. With no match
                                        // the cid URL is restored unchanged.
                                        if ( urlStr.StartsWith("cid:", StringComparison.OrdinalIgnoreCase) )
                                        {
                                            string cid = urlStr.Substring(4);
                                            foreach ( Attachment att in mail.Attachments )
                                                if ( string.Equals(att.ContentId, cid) )
                                                {
                                                    urlStr = GetFileName(att);
                                                    att.ContentDisposition.Inline = true;
                                                    forcedToInline.Add(att);
                                                    break;
                                                }
                                        }
                                        else if ( blockExternalSources )
                                        {
                                            try
                                            {
                                                var url = new Uri(urlStr);

                                                if ( !url.IsFile || url.IsUnc )
                                                {
                                                    element.SetAttribute(attName,
                                                                         string.Empty);
                                                    element.SetAttribute(blockedSrcPrexif + attName,
                                                                         urlStr);
                                                    externalSourcesBlocked = true;
                                                    // Skips the restore below so the prefixed copy
                                                    // survives for RestoreExternalSources.
                                                    continue;
                                                }
                                            }
                                            catch ( UnauthorizedAccessException )
                                            {
                                                Trace.TraceWarning(
                                                    "{0}-Attribute kann nicht geändert werden: ACCESS_DENIED.",
                                                    attName);
                                            }
                                            catch ( Exception )
                                            {
                                                Trace.TraceWarning("Ungültige src oder background Uri: {0}", urlStr);
                                            }
                                        }

                                        // Reached for cid URLs, local file URLs, unblocked mode
                                        // and values whose Uri failed to parse: the value goes
                                        // back to the real attribute and the prefixed copy is
                                        // emptied, so RestoreExternalSources later ignores it.
                                        element.SetAttribute(attName, urlStr);
                                        element.SetAttribute(blockedSrcPrexif + attName, string.Empty);
                                    }
                                }
                            }

                            // The rewritten DOM is serialized from the html element and loaded
                            // again through DocumentText; without an html element the written
                            // document stays as it is.
                            HtmlElementCollection ele = doc.GetElementsByTagName("html");
                            if ( ele != null && ele.Count > 0 )
                                webBrowser.DocumentText = ele[0].OuterHtml;


                            webBrowser.Visible = true;
                            bodyTextBox.Visible = false;
                        }
                        else
                        {
                            // Used when there is no HTML body or no browser.
                            bodyTextBox.Text = mail.Body;
                            bodyTextBox.Visible = true;
                            if ( webBrowser != null )
                                webBrowser.Visible = false;
                            textBodyToPreview = true;
                        }
                    }

                    // Runs for a null mail too, so the tab set always matches what is shown.
                    CreateAttPages(forcedToInline);

                    // A blank plain-text body with at least one attachment tab switches to index
                    // 1, the first attachment, because index 0 is the mail tab.
                    if ( textBodyToPreview && string.IsNullOrEmpty(bodyTextBox.Text.Trim()) &&
                         tabControl.TabPages.Count > 1 )
                    {
                        Enabled = false;
                        tabControl.Enabled = false;
                        tabControl.SelectTab(tabControl.TabPages[1]);
                        tabControl.Enabled = true;
                        Enabled = true;
                    }
                }
                catch ( Exception ex )
                {
                    ExceptionHandler.Show(FindForm(), ex);
                }
            }
        }

        /// <summary>
        /// Asynchronous variant. Any running parse is cancelled, a new cancel event is created, and
        /// fileName is recorded as the expected result, so ParseDone drops results for any other
        /// name. The handle is created here so ParseDone can Invoke back to the UI thread even
        /// before the control is shown; without a handle ParseDone discards the result. A null or
        /// empty name throws before any state changes. The currently shown mail stays until the
        /// result arrives.
        /// </summary>
        public void StartDisplayMail( string fileName )
        {
            if ( string.IsNullOrEmpty(fileName) )
                throw new ArgumentException("Kein Dateiname angegeben.");

            Cancel();

            lastCancelEvent = new ManualResetEvent(false);
            mailFileName = fileName;

            if ( !IsHandleCreated )
                CreateHandle();

            // The worker unpacks this array as file name at index 0 and event at index 1.
            ThreadPool.QueueUserWorkItem( ParseMailWorker, 
                new object[] { fileName, lastCancelEvent } );
        }

        /// <summary>
        /// Hides header, info bar and body, parks the browser on about:blank, and releases the mail
        /// and all attachment tabs through DisposeMail(false). The browser itself is kept for
        /// reuse. Can be called with no mail shown.
        /// </summary>
        public void Clear()
        {
            using ( new FocusManager(FindForm()) )
            {
                headerPanel.Visible = false;
                blockedPanel.Visible = false;
                bodyTextBox.ResetText();
                bodyTextBox.Visible = false;
                betreffTextBox.ResetText();
                mailFileName = null;

                if ( webBrowser != null && !webBrowser.IsDisposed )
                {
                    webBrowser.Navigate("about:blank");
                    webBrowser.Visible = false;
                }

                DisposeMail(false);
                PerformLayout();
            }
        }

        /// <summary>
        /// The field is nulled first, so CreateAttPages sees no mail and removes all attachment
        /// tabs. With disposing true, which comes from Dispose, the tab rebuild is skipped. The
        /// message is disposed only when ownsMail was set by the display call.
        /// </summary>
        private void DisposeMail( bool disposing )
        {
            MailMessage mail = this.mail;
            this.mail = null;
            if ( !disposing )
                CreateAttPages(null);
            if ( ownsMail && mail != null )
                mail.Dispose();
        }

        /// <summary>
        /// Signals the running parse's event, which the worker's cancelCheck polls. The worker
        /// closes that event when it finishes, so the handle may already be closed; the IsClosed
        /// check and the ObjectDisposedException catch cover both orders. Nulling the field makes
        /// repeated calls do nothing.
        /// </summary>
        public void Cancel()
        {
            if (lastCancelEvent != null)
            {
                try
                {
                    if (!lastCancelEvent.SafeWaitHandle.IsClosed)
                        lastCancelEvent.Set();
                }
                catch (ObjectDisposedException)
                {
                }
                lastCancelEvent = null;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The browser's visibility decides the mode. In HTML mode the selection is read through
        /// MSHTML's IHTMLDocument2, and the result is null when there is no text range; in text
        /// mode the text box selection is returned.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        public string SelectedText
        {
            get
            {
                if ( webBrowser != null && webBrowser.Visible )
                {
                    var selection = (webBrowser.Document.DomDocument as IHTMLDocument2).selection;
                    if ( selection != null )
                    {
                        var range = selection.createRange() as IHTMLTxtRange;
                        if ( range != null )
                            return range.text;
                    }

                    return null;
                }
                return bodyTextBox.SelectedText;
            }
        }

        /// <summary>
        /// Only HTML mode can return a value; in text mode the result is always null.
        /// </summary>
        public string SelectedHtml
        {
            get
            {
                if ( webBrowser != null && webBrowser.Visible )
                {
                    var selection = (webBrowser.Document.DomDocument as IHTMLDocument2).selection;
                    if ( selection != null )
                    {
                        var range = selection.createRange() as IHTMLTxtRange;
                        if ( range != null )
                            return range.htmlText;
                    }
                }

                return null;
            }
        }

        #endregion

        #region Events

        [EditorBrowsable( EditorBrowsableState.Never )]
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            subjectLabel.Font = new Font(Font, FontStyle.Bold);
            bodyTextBox.Font = new Font(FontFamily.GenericMonospace, Font.Size);
        }

        /// <summary>
        /// Raised only from ParseDone on the UI thread, once for each StartDisplayMail result that
        /// is accepted, failed or dropped as cancelled. It is not raised if the control was
        /// disposed or had no handle when the result arrived.
        /// </summary>
        protected virtual void OnDisplayMailDone( DisplayMailDoneEventArgs e )
        {
            if ( DisplayMailDone != null )
                DisplayMailDone(this, e);
        }

        public event EventHandler<DisplayMailDoneEventArgs> DisplayMailDone;

        #endregion

        #region some Helper Methods

        /// <summary>
        /// RestoreExternalSources spells out the same two prefixed names as literals, so changing
        /// this value means changing them too.
        /// </summary>
        private const string blockedSrcPrexif = "blocked_vallalia_";

        /// <summary>
        /// The displayed mail; null when nothing is shown.
        /// </summary>
        private MailMessage mail;

        private bool ownsMail;

        /// <summary>
        /// Event of the most recent StartDisplayMail; null when no parse is pending or after its
        /// result was accepted.
        /// </summary>
        private ManualResetEvent lastCancelEvent;

        /// <summary>
        /// File the displayed or pending mail comes from; ParseDone also matches incoming results
        /// against it.
        /// </summary>
        private string mailFileName;

        /// <summary>
        /// Created on the first HTML mail by EnsureWebBrowser and reused afterwards.
        /// </summary>
        private ExtendedWebBrowser webBrowser;

        /// <summary>
        /// Setzt blockedSrcPrexif vor die Attribute src und background jedes Tags, so dass ein Dokument beim
        /// Einlesen des HTML noch nichts nachlädt. Attributwerte bleiben unverändert.
        /// </summary>
        internal static string PrefixSources( string html )
        {
            // The outer pattern matches from '<' and a letter up to, but not including, '>',
            // skipping quoted strings so a '>' inside a value does not end the tag. The inner
            // pattern walks name[=value] pairs and prefixes names equal to src or background,
            // ignoring case. Example: <IMG Src="a.png" alt='x>y'> becomes <IMG
            // blocked_vallalia_Src="a.png" alt='x>y'>. Text between tags and comments are not
            // touched.
            return Regex.Replace(html, @"<[a-zA-Z](?:""[^""]*""|'[^']*'|[^>])*",
                tag => Regex.Replace(tag.Value, @"([^\s/>""'=]+)(\s*=\s*(?:""[^""]*""|'[^']*'|[^\s>]*))?",
                    att => string.Equals(att.Groups[1].Value, "src", StringComparison.OrdinalIgnoreCase) ||
                           string.Equals(att.Groups[1].Value, "background", StringComparison.OrdinalIgnoreCase)
                               ? blockedSrcPrexif + att.Value
                               : att.Value));
        }

        /// <summary>
        /// A missing charset, or a name GetEncoding rejects with ArgumentException, falls back to
        /// Encoding.Default.
        /// </summary>
        private static Encoding GetViewEncoding( ContentType contentType )
        {
            try
            {
                if ( !string.IsNullOrEmpty(contentType.CharSet) )
                    return Encoding.GetEncoding(contentType.CharSet);
            }
            catch ( ArgumentException )
            {
            }
            return Encoding.Default;
        }

        /// <summary>
        /// Prefers the attachment's declared Name, which becomes the suggested save-as name, and
        /// otherwise falls back to the backing file path.
        /// </summary>
        private static string GetOrigFileName( Attachment att )
        {
            if ( !string.IsNullOrEmpty(att.Name) )
                return att.Name;
            return GetFileName(att);
        }

        /// <summary>
        /// Path of the file holding the attachment's content: a TempMailAttachment's FileName,
        /// otherwise the Name of a FileStream content stream. Returns an empty string when the
        /// content is not file-backed, which disables the menu items and the preview.
        /// </summary>
        private static string GetFileName( Attachment att )
        {
            var temp = att as TempMailAttachment;
            if ( temp != null )
                return temp.FileName;

            var fileStream = att.ContentStream as FileStream;
            if ( fileStream != null )
                return fileStream.Name;

            return string.Empty;
        }

        /// <summary>
        /// Joins the addresses with commas and drops the trailing one through ToString(0, Length -
        /// 1); for example, addresses A and B give "A,B". An empty collection hides the control and
        /// leaves its Text as it was.
        /// </summary>
        private static void UpdateAddress( MailAddressControl addressControl, MailAddressCollection mailAddressCollection )
        {
            var sb = new StringBuilder();

            foreach ( MailAddress address in mailAddressCollection )
            {
                sb.Append( address );
                sb.Append( "," );
            }

            if ( sb.Length > 0 )
            {
                addressControl.Text = sb.ToString( 0, sb.Length - 1 );
                addressControl.Visible = true;
            }
            else
            {
                addressControl.Visible = false;
            }
        }

        /// <summary>
        /// An attachment gets a tab when it is not marked inline, or when it is inline but neither
        /// text/plain nor text/html, unless the HTML referenced it by cid. forcedToInline can be
        /// null only when mail is null, a case that never reaches the Contains call. mailPanel
        /// moves into the mail tab when tabs exist; otherwise it sits directly in the control and
        /// the tab strip is hidden.
        /// </summary>
        private void CreateAttPages( List<Attachment> forcedToInline )
        {
            List<Attachment> attachments;
            int attachmentCount;

            if ( mail == null )
            {
                attachments = null;
                attachmentCount = 0;
            }
            else
            {
                attachments = new List<Attachment>( mail.Attachments.Count );

                foreach ( Attachment att in mail.Attachments )
                {
                    if ( !att.ContentDisposition.Inline || !CanShowInline(att.ContentType) )
                    {
                        if ( !forcedToInline.Contains( att ) )
                            attachments.Add( att );
                    }
                }

                attachmentCount = attachments.Count;
            }

            if ( mailPanel.Parent != null )
                mailPanel.Parent.Controls.Remove(mailPanel);

            if ( attachmentCount > 0 )
            {
                for ( int i = 0; i < Math.Min( attachmentCount, tabControl.TabPages.Count - 1 ); i++ )
                {
                    ( (AttachmentTabPage) tabControl.TabPages[i] ).Attachment = attachments[i];
                }

                // New pages go after the mail tab. Example: with three tabbed attachments and only
                // the mail tab present, pages for attachments 0, 1 and 2 are added, giving four
                // pages.
                for ( int i = tabControl.TabPages.Count - 1; i < attachmentCount; i++ )
                {
                    var page = new AttachmentTabPage( attachments[i] );
                    try
                    {
                        // Every page shares mailContextMenuStrip, so GetSourceFileName can tell
                        // from SourceControl which page was right-clicked.
                        page.Padding = mailPage.Padding;
                        page.ContextMenuStrip = mailContextMenuStrip;
                        tabControl.TabPages.Add( page );
                        page.ImageKey = "att";
                        // Once the page is added, the variable is cleared so the finally block
                        // disposes it only if setup or Add threw.
                        page = null;
                    }
                    finally
                    {
                        if ( page != null )
                            page.Dispose();
                    }
                }

                mailPage.Controls.Add(mailPanel);

                tabControl.Visible = true;
            }
            else
            {
                Controls.Add(mailPanel);

                tabControl.Visible = false;
            }

            // Removes and disposes surplus pages from the end until exactly attachmentCount + 1
            // pages remain, the mail tab included.
            while ( tabControl.TabPages.Count > attachmentCount + 1 )
            {
                var page = (AttachmentTabPage) tabControl.TabPages[tabControl.TabPages.Count - 1];
                tabControl.TabPages.Remove(page);
                page.Dispose();
            }
        }
        #endregion

        #region CanShowInline

        /// <summary>
        /// Only text/plain and text/html, compared case-insensitively, count as displayable; null
        /// gives false. Inline attachments of other types therefore still get a tab.
        /// </summary>
        public static bool CanShowInline( ContentType contentType )
        {
            if ( contentType == null )
                return false;
            if ( string.Equals( contentType.MediaType, "text/plain", StringComparison.OrdinalIgnoreCase ) )
                return true;
            if ( string.Equals( contentType.MediaType, "text/html", StringComparison.OrdinalIgnoreCase ) )
                return true;

            return false;
        }

        #endregion

        #region EnsureWebBrowser

        /// <summary>
        /// Adds the browser to bodyPanel in front of the text box. Its own context menu and
        /// shortcuts are off, replaced by webBrowserContextMenuStrip and the Ctrl+A/Ctrl+C handler;
        /// drops are refused; navigation and new-window requests go to the handlers below. Returns
        /// false after tracing a failure, and the caller then uses the text box. If construction
        /// itself fails, the field stays null and the next HTML mail tries again.
        /// </summary>
        private bool EnsureWebBrowser()
        {
            if ( webBrowser != null )
                return true;

            try
            {
                webBrowser = new ExtendedWebBrowser();
                webBrowser.Dock = DockStyle.Fill;
                webBrowser.IsWebBrowserContextMenuEnabled = false;
                webBrowser.ScriptErrorsSuppressed = true;
                webBrowser.WebBrowserShortcutsEnabled = false;
                bodyPanel.Controls.Add(webBrowser);
                webBrowser.BringToFront();
                webBrowser.ContextMenuStrip = webBrowserContextMenuStrip;
                webBrowser.AllowWebBrowserDrop = false;

                webBrowser.PreviewKeyDown += webBrowser_PreviewKeyDown;
                webBrowser.Navigating += webBrowser_Navigating;
                webBrowser.NewWindow += webBrowser_NewWindow;
                webBrowser.NewWindow3 += webBrowser_NewWindow3;

                return true;
            }
            catch ( Exception ex )
            {
                Trace.TraceError("WebBrowser kann nicht erstellt werden: {0}", ex.Message);

                return false;
            }
        }

        #endregion

        #region Save File Method / OpenFile

        /// <summary>
        /// The filter is built from the extension: "report.pdf" gives "pdf Dateien|*.pdf" with
        /// DefaultExt ".pdf"; a name without an extension gets the all-files filter. The copy
        /// overwrites an existing target, and failures are shown rather than thrown.
        /// </summary>
        private void SaveFileAs( string origName, string sourceName )
        {
            saveFileDialog.FileName = Path.GetFileName( origName );
            saveFileDialog.Title = "Speichern unter...";

            string ext = Path.GetExtension( origName );
            if ( string.IsNullOrEmpty( ext ) )
            {
                saveFileDialog.Filter = "Alle Dateien|*.*";
            }
            else
            {
                saveFileDialog.Filter = ext.Substring( 1 ) + " Dateien|*" + ext;
            }
            saveFileDialog.DefaultExt = ext;

            if ( saveFileDialog.ShowDialog( FindForm() ) == DialogResult.OK )
            {
                try
                {
                    File.Copy( sourceName, saveFileDialog.FileName, true );
                }
                catch ( Exception ex )
                {
                    ExceptionHandler.Show( FindForm(), ex );
                }
            }
        }

        /// <summary>
        /// Decided by the control the mail menu was opened on. An attachment page yields its
        /// backing path when currentFileName is true, or its declared name when false. Any other
        /// control, such as mailPanel, yields the loaded mail file for both, which may be null.
        /// </summary>
        private string GetSourceFileName( bool currentFileName )
        {
            var page = mailContextMenuStrip.SourceControl as AttachmentTabPage;

            if ( page != null )
            {
                if ( currentFileName )
                    return GetFileName( page.Attachment );
                else
                    return GetOrigFileName( page.Attachment );
            }
            else
            {
                return mailFileName;
            }
        }

        /// <summary>
        /// The path is passed to the shell, which opens it with the associated application;
        /// failures are shown to the user.
        /// </summary>
        private void OpenFile( string fileName )
        {
            try
            {
                Process.Start( fileName );
            }
            catch ( Exception ex )
            {
                ExceptionHandler.Show(FindForm(), ex);
            }
        }

        #endregion

        #region WebBrowser Execute Command

        /// <summary>
        /// Returns true only when a document existed and the command did not throw; exceptions are
        /// shown and give false.
        /// </summary>
        private bool ExecWebBrowserCommand( string command )
        {
            try
            {
                if ( webBrowser != null && webBrowser.Document != null )
                {
                    webBrowser.Document.ExecCommand( command, false, null );
                    return true;
                }
            }
            catch ( Exception ex )
            {
                ExceptionHandler.Show( FindForm(), ex );
            }

            return false;
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// On a right click, finds the tab header under the pointer, selects it, and shows the mail
        /// menu on that page so SourceControl identifies it. Subtracting the tab height moves the
        /// point from tab control coordinates toward the page below the strip.
        /// </summary>
        private void tabControl_MouseUp( object sender, MouseEventArgs e )
        {
            if ( e.Button == MouseButtons.Right )
                for ( int i = 0; i < tabControl.TabCount; i++ )
                {
                    var rect = tabControl.GetTabRect( i );
                    if ( rect.Contains( e.X, e.Y ) )
                    {
                        TabPage tp = tabControl.TabPages[i];
                        if ( tabControl.SelectedIndex != i )
                            tabControl.SelectedIndex = i;
                        mailContextMenuStrip.Show( tp, e.X, e.Y - rect.Height );
                        break;
                    }
                }
        }

        private void closeInfoButton_Click( object sender, EventArgs e )
        {
            // Hides the bar without loading the blocked images.
            blockedPanel.Visible = false;
        }

        private void reloadGraphicsButton_Click( object sender, EventArgs e )
        {
            // Blocked values are restored in the document now loaded, and then the bar is hidden.
            if ( webBrowser != null && webBrowser.Document != null )
                RestoreExternalSources( webBrowser.Document );

            blockedPanel.Visible = false;
        }

        /// <summary>
        /// Each prefixed value goes back to its real attribute, whose name is found by cutting off
        /// the prefix length: blocked_vallalia_src minus 17 characters gives "src". The prefixed
        /// copy is then emptied, so a second run finds nothing.
        /// </summary>
        private void RestoreExternalSources( HtmlDocument doc )
        {
            foreach ( HtmlElement element in doc.All )
                foreach ( string attName in new[] { "blocked_vallalia_src", "blocked_vallalia_background" } )
                {
                    string orgiUrlStr;
                    try
                    {
                        orgiUrlStr = element.GetAttribute( attName );
                    }
                    catch ( Exception ex )
                    {
                        Trace.TraceWarning( "Error getting attributes of an HtmlElement in mail: {0}", ex.Message );
                        continue;
                    }

                    if ( !string.IsNullOrEmpty( orgiUrlStr ) )
                    {
                        element.SetAttribute( attName.Substring( blockedSrcPrexif.Length ), orgiUrlStr );
                        element.SetAttribute( attName, string.Empty );
                    }
                }
        }

        private void blockedPanel_Paint( object sender, PaintEventArgs e )
        {
            if ( e != null )
            {
                // Draws a one-pixel line along the bottom edge in the visual style's text border
                // color.
                int y = blockedPanel.Height - 1;
                using ( var bottomBorderPen
                    = new Pen( VisualStyleInformation.TextControlBorder ) )
                    e.Graphics.DrawLine( bottomBorderPen, 0, y, blockedPanel.Width, y );
            }
        }

        private void bodyPanel_Paint( object sender, PaintEventArgs e )
        {
            if ( e != null )
                using ( var pen = new Pen( VisualStyleInformation.TextControlBorder ) )
                {
                    // Left, bottom and right edges are always drawn. The fifth point, back at the
                    // origin, closes the top edge only when the header is hidden, since the
                    // visible header otherwise sits along the top. The panel's padding of 1 on
                    // left, right and bottom keeps these lines free of the child control.
                    var points = new Point[headerPanel.Visible ? 4 : 5];
                    points[0].X = 0;
                    points[0].Y = 0;
                    points[1].X = 0;
                    points[1].Y = bodyPanel.Height - 1;
                    points[2].X = bodyPanel.Width - 1;
                    points[2].Y = bodyPanel.Height - 1;
                    points[3].X = bodyPanel.Width - 1;
                    points[3].Y = 0;

                    if ( !headerPanel.Visible )
                        points[4] = points[0];

                    e.Graphics.DrawLines( pen, points );
                }
        }

        private void webBrowser_PreviewKeyDown( object sender, PreviewKeyDownEventArgs e )
        {
            // Browser shortcuts are turned off in EnsureWebBrowser, so select-all and copy are run
            // here as explicit commands.
            if ( e.Control )
            {
                switch ( e.KeyCode )
                {
                    case Keys.A:
                        if ( ExecWebBrowserCommand( "SelectAll" ) )
                            e.IsInputKey = false;
                        break;
                    case Keys.C:
                        if ( ExecWebBrowserCommand( "Copy" ) )
                            e.IsInputKey = false;
                        break;
                }
            }
        }

        private void webBrowser_Navigating( object sender, WebBrowserNavigatingEventArgs e )
        {
            // The about:blank loads issued by DisplayMail and Clear, relative URLs and mailto
            // links pass through. Every other navigation is cancelled inside the control and
            // offered to OpenInBrowser.
            if ( e.Url != new Uri( "about:blank" ) && e.Url.IsAbsoluteUri && e.Url.Scheme != Uri.UriSchemeMailto )
            {
                e.Cancel = true;
                OpenInBrowser( e.Url );
            }
        }

        private void webBrowser_NewWindow3( object sender, NewWindow3EventArgs e )
        {
            // The same rule applies to links that would open a new window.
            if ( e.Url.IsAbsoluteUri && e.Url.Scheme != Uri.UriSchemeMailto )
            {
                e.Cancel = true;
                OpenInBrowser( e.Url );
            }
        }

        private void webBrowser_NewWindow( object sender, CancelEventArgs e )
        {
            // Cancels every request coming through the plain NewWindow event.
            e.Cancel = true;
        }

        /// <summary>
        /// Only http, https and ftp are opened; other schemes are ignored without a message. After
        /// the user confirms, the URL goes to the shell, and the wait cursor stays for up to 5000
        /// ms while the started process becomes idle. Process.Start can return null, and failures
        /// of WaitForInputIdle are ignored.
        /// </summary>
        private void OpenInBrowser( Uri uri )
        {
            if ( string.IsNullOrEmpty( uri.Scheme ) )
                return;

            if ( !string.Equals( uri.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase ) &&
                 !string.Equals( uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase ) &&
                 !string.Equals( uri.Scheme, Uri.UriSchemeFtp, StringComparison.OrdinalIgnoreCase ) )
                return;

            if ( MessageBox.Show( ParentForm, "Möchten Sie folgenden Link öffnen?\r\n\r\n" + uri,
                                  "Link öffnen", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes )
                try
                {
                    UseWaitCursor = true;
                    using ( var process = Process.Start( uri.AbsoluteUri ) )
                    {
                        if ( process != null )
                        {
                            try
                            {
                                process.WaitForInputIdle( 5000 );
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch ( Exception ex )
                {
                    ExceptionHandler.Show( ParentForm, ex );
                }
                finally
                {
                    UseWaitCursor = false;
                }
        }

        /// <summary>
        /// Signature used to re-run ParseDone on the UI thread through Invoke.
        /// </summary>
        private delegate void ParseDoneDelegate( string fileName, MailMessage mail,
                                                 Exception error, bool cancelled );

        private void ParseMailWorker( object state )
        {
            var args = (object[])state;
            var fileName = (string)args[0];
            var cancelEvent = (ManualResetEvent)args[1];
            var cancelled = false;

            // Latches to true once the event is seen set, so later checks skip the wait. cancelled
            // becomes true only if the loader calls this after Cancel.
            CancelDelegate cancelCheck = () =>
            {
                if ( cancelled )
                    return true;

                cancelled = cancelEvent.WaitOne(0, false);
                return cancelled;
            };

            Exception error = null;
            MailMessage message = null;
            Stopwatch.StartNew();

            try
            {
                // A parse exception is captured and handed on instead of being thrown on the pool
                // thread.
                message = MimeMailLoader.ParseFile(fileName, cancelCheck);
            }
            catch ( Exception ex )
            {
                error = ex;
            }
            finally
            {
                // Closed in every case, which is why Cancel checks for a closed handle.
                cancelEvent.Close();
            }

            ParseDone( fileName, message, error, cancelled );
        }

        /// <summary>
        /// On the worker thread, a disposed control or one without a handle gets the message
        /// disposed and raises nothing; otherwise the method calls itself synchronously on the UI
        /// thread. There a result counts as cancelled when cancelled is set or the name differs
        /// from mailFileName. Example: after StartDisplayMail("a.eml") and then ("b.eml"), the
        /// result for a.eml is disposed even if its parse never noticed the cancel. An accepted
        /// result clears lastCancelEvent and shows either the error or the mail, now owned by the
        /// control.
        /// </summary>
        private void ParseDone( string fileName, MailMessage mail, Exception error, bool cancelled )
        {
            if ( IsDisposed || Disposing || !IsHandleCreated )
            {
                if ( mail != null )
                    mail.Dispose();
                return;
            }

            if ( InvokeRequired )
            {
                Invoke( new ParseDoneDelegate( ParseDone ), fileName, mail, error, cancelled );
            }
            else
            {
                if ( cancelled || !string.Equals( fileName, mailFileName ) )
                {
                    cancelled = true;
                    Trace.TraceInformation("Parsing of mail cancelled.");
                    if ( mail != null )
                        mail.Dispose();
                }
                else
                {
                    lastCancelEvent = null;

                    if ( error != null )
                    {
                        ExceptionHandler.Show( FindForm(), error );
                    }
                    else
                    {
                        DisplayMail( mail, true, fileName );
                    }
                }

                OnDisplayMailDone( new DisplayMailDoneEventArgs( fileName, error, cancelled ) );
            }
        }

        /// <summary>
        /// The menu is suppressed while no mail is shown; its items are enabled only when a file
        /// path exists for the clicked page or the mail.
        /// </summary>
        private void mailContextMenuStrip_Opening( object sender, CancelEventArgs e )
        {
            if ( mail == null )
            {
                e.Cancel = true;
                return;
            }

            bool anyFileName = !string.IsNullOrEmpty(GetSourceFileName(true));
            copyToolStripMenuItem.Enabled = anyFileName;
            saveAsToolStripMenuItem.Enabled = anyFileName;
            openToolStripMenuItem.Enabled = anyFileName;
        }

        private void openToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // Uses the backing path of the attachment, or the loaded mail file, because the
            // declared name is not a file on disk.
            string fileName = GetSourceFileName( true );
            if ( !string.IsNullOrEmpty( fileName ) )
            {
                OpenFile( fileName );
            }
        }

        private void copyToolStripMenuItem_Click( object sender, EventArgs e )
        {
            string fileName = GetSourceFileName( true );
            if ( !string.IsNullOrEmpty( fileName ) )
            {
                // Puts the path on the clipboard as a file drop list, so it can be pasted as a
                // file.
                Clipboard.SetFileDropList( new StringCollection { fileName } );
            }
        }

        private void saveAsToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // The dialog suggests the declared name, while the copy is made from the backing path,
            // which may be a different, temporary file.
            string origName = GetSourceFileName( false );
            if ( !string.IsNullOrEmpty( origName ) )
            {
                SaveFileAs( origName, GetSourceFileName( true ) );
            }
        }

        private void wbCopyToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // Failures are shown by ExecWebBrowserCommand.
            ExecWebBrowserCommand( "Copy" );
        }

        private void selectAllToolStripMenuItem_Click( object sender, EventArgs e )
        {
            ExecWebBrowserCommand( "SelectAll" );
        }

        #endregion

        protected override void Dispose( bool disposing )
        {
            // Runs on both dispose paths so a pending parse is signalled; its result is later
            // dropped by ParseDone's IsDisposed check. The owned mail is disposed only when
            // disposing is true, and the tab rebuild is skipped.
            Cancel();

            if ( disposing )
                DisposeMail( true );
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Child controls created by the designer; CreateAttPages moves mailPanel, which holds the
        /// header and body, between mailPage and the control itself.
        /// </summary>
        private IContainer components;
        private TabControl tabControl;
        private TabPage mailPage;
        private TextBox bodyTextBox;
        private ImageList imageList;
        private Panel mailPanel;
        private TextBox betreffTextBox;
        private Label subjectLabel;
        private MailAddressControl fromAddressControl;
        private MailAddressControl bccAddressControl;
        private MailAddressControl ccAddressControl;
        private MailAddressControl toAddressControl;
        private Panel subjectPanel;
        private VallaliaContextMenuStrip mailContextMenuStrip;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private SaveFileDialog saveFileDialog;
        private VisualStylePanel blockedPanel;
        private Button closeInfoButton;
        private Button reloadGraphicsButton;
        private Label label1;
        private VisualStylePanel headerPanel;
        private Panel bodyPanel;
        private VallaliaContextMenuStrip webBrowserContextMenuStrip;
        private ToolStripMenuItem wbCopyToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem selectAllToolStripMenuItem;

        /// <summary>
        /// Designer-generated layout. mailPage is the tab control's only page at first, so it stays
        /// at index 0, which CreateAttPages and the blank-text switch rely on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.tabControl = new TabControl();
            this.mailPage = new TabPage();
            this.mailPanel = new Panel();
            this.mailContextMenuStrip = new VallaliaContextMenuStrip(this.components);
            this.openToolStripMenuItem = new ToolStripMenuItem();
            this.copyToolStripMenuItem = new ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new ToolStripMenuItem();
            this.bodyPanel = new Panel();
            this.bodyTextBox = new TextBox();
            this.headerPanel = new VisualStylePanel();
            this.subjectPanel = new Panel();
            this.subjectLabel = new Label();
            this.betreffTextBox = new TextBox();
            this.bccAddressControl = new MailAddressControl();
            this.ccAddressControl = new MailAddressControl();
            this.toAddressControl = new MailAddressControl();
            this.fromAddressControl = new MailAddressControl();
            this.blockedPanel = new VisualStylePanel();
            this.closeInfoButton = new Button();
            this.reloadGraphicsButton = new Button();
            this.label1 = new Label();
            this.imageList = new ImageList(this.components);
            this.saveFileDialog = new SaveFileDialog();
            this.webBrowserContextMenuStrip = new VallaliaContextMenuStrip(this.components);
            this.wbCopyToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.selectAllToolStripMenuItem = new ToolStripMenuItem();
            this.tabControl.SuspendLayout();
            this.mailPage.SuspendLayout();
            this.mailPanel.SuspendLayout();
            this.mailContextMenuStrip.SuspendLayout();
            this.bodyPanel.SuspendLayout();
            this.headerPanel.SuspendLayout();
            this.subjectPanel.SuspendLayout();
            this.blockedPanel.SuspendLayout();
            this.webBrowserContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.mailPage);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.HotTrack = true;
            this.tabControl.ImageList = this.imageList;
            this.tabControl.Location = new Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(537, 365);
            this.tabControl.TabIndex = 0;
            this.tabControl.MouseUp += new MouseEventHandler(this.tabControl_MouseUp);
            // 
            // mailPage
            // 
            this.mailPage.Controls.Add(this.mailPanel);
            this.mailPage.ImageKey = "mail";
            this.mailPage.Location = new Point(4, 23);
            this.mailPage.Name = "mailPage";
            this.mailPage.Padding = new Padding(0, 2, 2, 1);
            this.mailPage.Size = new Size(529, 338);
            this.mailPage.TabIndex = 0;
            this.mailPage.Text = "Mail";
            this.mailPage.UseVisualStyleBackColor = true;
            // 
            // mailPanel
            // 
            this.mailPanel.ContextMenuStrip = this.mailContextMenuStrip;
            this.mailPanel.Controls.Add(this.bodyPanel);
            this.mailPanel.Controls.Add(this.headerPanel);
            this.mailPanel.Dock = DockStyle.Fill;
            this.mailPanel.Location = new Point(0, 2);
            this.mailPanel.Name = "mailPanel";
            this.mailPanel.Size = new Size(527, 335);
            this.mailPanel.TabIndex = 2;
            // 
            // mailContextMenuStrip
            // 
            this.mailContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.openToolStripMenuItem,
                this.copyToolStripMenuItem,
                this.saveAsToolStripMenuItem});
            this.mailContextMenuStrip.Name = "vallaliaContextMenuStrip";
            this.mailContextMenuStrip.Size = new Size(164, 92);
            this.mailContextMenuStrip.Opening += new CancelEventHandler(this.mailContextMenuStrip_Opening);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new Size(163, 22);
            this.openToolStripMenuItem.Text = "Ö&ffnen...";
            this.openToolStripMenuItem.ToolTipText = "Öffnet die Datei mit der zugeordneten Anwendung";
            this.openToolStripMenuItem.Click += new EventHandler(this.openToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Image = Resources.copy;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new Size(163, 22);
            this.copyToolStripMenuItem.Text = "&Kopieren";
            this.copyToolStripMenuItem.ToolTipText = "Kopiert die Datei in die Zwischenablage";
            this.copyToolStripMenuItem.Click += new EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Image = Resources.saveHS;
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new Size(163, 22);
            this.saveAsToolStripMenuItem.Text = "&Speichern unter..";
            this.saveAsToolStripMenuItem.ToolTipText = "Speichert die Datei in einem beliebigem Ordner";
            this.saveAsToolStripMenuItem.Click += new EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // bodyPanel
            // 
            this.bodyPanel.Controls.Add(this.bodyTextBox);
            this.bodyPanel.Dock = DockStyle.Fill;
            this.bodyPanel.Location = new Point(0, 117);
            this.bodyPanel.Name = "bodyPanel";
            this.bodyPanel.Padding = new Padding(1, 0, 1, 1);
            this.bodyPanel.Size = new Size(527, 218);
            this.bodyPanel.TabIndex = 6;
            this.bodyPanel.Paint += new PaintEventHandler(this.bodyPanel_Paint);
            // 
            // bodyTextBox
            // 
            this.bodyTextBox.BackColor = SystemColors.Window;
            this.bodyTextBox.BorderStyle = BorderStyle.None;
            this.bodyTextBox.Dock = DockStyle.Fill;
            this.bodyTextBox.Location = new Point(1, 0);
            this.bodyTextBox.Multiline = true;
            this.bodyTextBox.Name = "bodyTextBox";
            this.bodyTextBox.ReadOnly = true;
            this.bodyTextBox.ScrollBars = ScrollBars.Vertical;
            this.bodyTextBox.Size = new Size(525, 217);
            this.bodyTextBox.TabIndex = 5;
            // 
            // headerPanel
            // 
            this.headerPanel.AutoSize = true;
            this.headerPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.headerPanel.BackColor = SystemColors.Control;
            this.headerPanel.BorderStyle = BorderStyle.FixedSingle;
            this.headerPanel.Controls.Add(this.subjectPanel);
            this.headerPanel.Controls.Add(this.bccAddressControl);
            this.headerPanel.Controls.Add(this.ccAddressControl);
            this.headerPanel.Controls.Add(this.toAddressControl);
            this.headerPanel.Controls.Add(this.fromAddressControl);
            this.headerPanel.Controls.Add(this.blockedPanel);
            this.headerPanel.Dock = DockStyle.Top;
            this.headerPanel.Location = new Point(0, 0);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new Size(527, 117);
            this.headerPanel.TabIndex = 3;
            // 
            // subjectPanel
            // 
            this.subjectPanel.AutoSize = true;
            this.subjectPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.subjectPanel.Controls.Add(this.subjectLabel);
            this.subjectPanel.Controls.Add(this.betreffTextBox);
            this.subjectPanel.Dock = DockStyle.Top;
            this.subjectPanel.Location = new Point(1, 97);
            this.subjectPanel.Name = "subjectPanel";
            this.subjectPanel.Size = new Size(525, 19);
            this.subjectPanel.TabIndex = 4;
            // 
            // subjectLabel
            // 
            this.subjectLabel.AutoSize = true;
            this.subjectLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.subjectLabel.Location = new Point(0, 3);
            this.subjectLabel.Name = "subjectLabel";
            this.subjectLabel.Size = new Size(49, 13);
            this.subjectLabel.TabIndex = 0;
            this.subjectLabel.Text = "Betreff:";
            // 
            // betreffTextBox
            // 
            this.betreffTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.betreffTextBox.BackColor = SystemColors.Control;
            this.betreffTextBox.BorderStyle = BorderStyle.None;
            this.betreffTextBox.Location = new Point(55, 3);
            this.betreffTextBox.Name = "betreffTextBox";
            this.betreffTextBox.ReadOnly = true;
            this.betreffTextBox.Size = new Size(467, 13);
            this.betreffTextBox.TabIndex = 1;
            // 
            // bccAddressControl
            // 
            this.bccAddressControl.AddressType = MailAddressControl.AddressTypes.Bcc;
            this.bccAddressControl.AutoSize = true;
            this.bccAddressControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.bccAddressControl.BackColor = SystemColors.Control;
            this.bccAddressControl.Dock = DockStyle.Top;
            this.bccAddressControl.Location = new Point(1, 81);
            this.bccAddressControl.Name = "bccAddressControl";
            this.bccAddressControl.Size = new Size(525, 16);
            this.bccAddressControl.TabIndex = 3;
            this.bccAddressControl.Visible = false;
            // 
            // ccAddressControl
            // 
            this.ccAddressControl.AddressType = MailAddressControl.AddressTypes.Cc;
            this.ccAddressControl.AutoSize = true;
            this.ccAddressControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ccAddressControl.BackColor = SystemColors.Control;
            this.ccAddressControl.Dock = DockStyle.Top;
            this.ccAddressControl.Location = new Point(1, 65);
            this.ccAddressControl.Name = "ccAddressControl";
            this.ccAddressControl.Size = new Size(525, 16);
            this.ccAddressControl.TabIndex = 2;
            this.ccAddressControl.Visible = false;
            // 
            // toAddressControl
            // 
            this.toAddressControl.AddressType = MailAddressControl.AddressTypes.To;
            this.toAddressControl.AutoSize = true;
            this.toAddressControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.toAddressControl.BackColor = SystemColors.Control;
            this.toAddressControl.Dock = DockStyle.Top;
            this.toAddressControl.Location = new Point(1, 49);
            this.toAddressControl.Name = "toAddressControl";
            this.toAddressControl.Size = new Size(525, 16);
            this.toAddressControl.TabIndex = 1;
            this.toAddressControl.Visible = false;
            // 
            // fromAddressControl
            // 
            this.fromAddressControl.AutoSize = true;
            this.fromAddressControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.fromAddressControl.BackColor = SystemColors.Control;
            this.fromAddressControl.Dock = DockStyle.Top;
            this.fromAddressControl.Location = new Point(1, 32);
            this.fromAddressControl.Name = "fromAddressControl";
            this.fromAddressControl.Padding = new Padding(0, 1, 0, 0);
            this.fromAddressControl.Size = new Size(525, 17);
            this.fromAddressControl.TabIndex = 0;
            // 
            // blockedPanel
            // 
            this.blockedPanel.BackColor = SystemColors.Info;
            this.blockedPanel.Controls.Add(this.closeInfoButton);
            this.blockedPanel.Controls.Add(this.reloadGraphicsButton);
            this.blockedPanel.Controls.Add(this.label1);
            this.blockedPanel.Dock = DockStyle.Top;
            this.blockedPanel.ForeColor = SystemColors.InfoText;
            this.blockedPanel.Location = new Point(1, 1);
            this.blockedPanel.Name = "blockedPanel";
            this.blockedPanel.Size = new Size(525, 31);
            this.blockedPanel.TabIndex = 6;
            this.blockedPanel.Visible = false;
            this.blockedPanel.Paint += new PaintEventHandler(this.blockedPanel_Paint);
            // 
            // closeInfoButton
            // 
            this.closeInfoButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.closeInfoButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.closeInfoButton.FlatAppearance.BorderSize = 0;
            this.closeInfoButton.FlatStyle = FlatStyle.Flat;
            this.closeInfoButton.Image = Resources.Close;
            this.closeInfoButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.closeInfoButton.Location = new Point(499, 3);
            this.closeInfoButton.Name = "closeInfoButton";
            this.closeInfoButton.Size = new Size(22, 22);
            this.closeInfoButton.TabIndex = 2;
            this.closeInfoButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.closeInfoButton.UseVisualStyleBackColor = true;
            this.closeInfoButton.Click += new EventHandler(this.closeInfoButton_Click);
            // 
            // reloadGraphicsButton
            // 
            this.reloadGraphicsButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.reloadGraphicsButton.Location = new Point(418, 3);
            this.reloadGraphicsButton.Name = "reloadGraphicsButton";
            this.reloadGraphicsButton.Size = new Size(75, 23);
            this.reloadGraphicsButton.TabIndex = 1;
            this.reloadGraphicsButton.Text = "Erlauben";
            this.reloadGraphicsButton.UseVisualStyleBackColor = true;
            this.reloadGraphicsButton.Click += new EventHandler(this.reloadGraphicsButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(2, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(229, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Das Nachladen externer Bilder wurde blockiert.";
            // 
            // imageList
            // 
            this.imageList.ColorDepth = ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new Size(16, 16);
            this.imageList.TransparentColor = Color.Transparent;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Title = "Speichern unter...";
            // 
            // webBrowserContextMenuStrip
            // 
            this.webBrowserContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.wbCopyToolStripMenuItem,
                this.toolStripSeparator1,
                this.selectAllToolStripMenuItem});
            this.webBrowserContextMenuStrip.Name = "vallaliaContextMenuStrip";
            this.webBrowserContextMenuStrip.Size = new Size(198, 54);
            // 
            // wbCopyToolStripMenuItem
            // 
            this.wbCopyToolStripMenuItem.Image = Resources.copy;
            this.wbCopyToolStripMenuItem.Name = "wbCopyToolStripMenuItem";
            this.wbCopyToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.C;
            this.wbCopyToolStripMenuItem.Size = new Size(197, 22);
            this.wbCopyToolStripMenuItem.Text = "&Kopieren";
            this.wbCopyToolStripMenuItem.ToolTipText = "Kopiert den markierten Text in die Zwischenablage";
            this.wbCopyToolStripMenuItem.Click += new EventHandler(this.wbCopyToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(194, 6);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.A;
            this.selectAllToolStripMenuItem.Size = new Size(197, 22);
            this.selectAllToolStripMenuItem.Text = "Alles markieren";
            this.selectAllToolStripMenuItem.ToolTipText = "Markiert den gesamten Text in der Vorschau";
            this.selectAllToolStripMenuItem.Click += new EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // MailPreviewBox
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "MailPreviewBox";
            this.Size = new Size(537, 365);
            this.tabControl.ResumeLayout(false);
            this.mailPage.ResumeLayout(false);
            this.mailPanel.ResumeLayout(false);
            this.mailPanel.PerformLayout();
            this.mailContextMenuStrip.ResumeLayout(false);
            this.bodyPanel.ResumeLayout(false);
            this.bodyPanel.PerformLayout();
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            this.subjectPanel.ResumeLayout(false);
            this.subjectPanel.PerformLayout();
            this.blockedPanel.ResumeLayout(false);
            this.blockedPanel.PerformLayout();
            this.webBrowserContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// One tab for each attachment shown on a tab; the tab title is the attachment's Name. The
        /// preview is built on the first Enter, and again on the next Enter after a different
        /// attachment is assigned.
        /// </summary>
        private class AttachmentTabPage : TabPage
        {
            private Attachment attachment;

            private PreviewBox previewBox;

            private bool previewCreated;

            internal AttachmentTabPage(Attachment attachment)
            {
                Attachment = attachment;
            }

            public Attachment Attachment
            {
                get { return attachment; }
                set
                {
                    // Assigning the same object does nothing; null keeps the previous title.
                    if ( !ReferenceEquals(attachment, value) )
                    {
                        attachment = value;
                        if ( attachment != null )
                            Text = attachment.Name;
                        previewCreated = false;
                    }
                }
            }

            protected override void OnEnter(EventArgs e)
            {
                base.OnEnter(e);

                // The flag is set even when CreatePreview failed or found no file, so the attempt
                // is not repeated on every Enter.
                if ( !previewCreated )
                {
                    CreatePreview();
                    previewCreated = true;
                }
            }

            /// <summary>
            /// The form shows a wait cursor while the preview is built. Only file-backed
            /// attachments get a PreviewBox; errors are traced rather than shown, and the cursor is
            /// reset to Default in every case.
            /// </summary>
            private void CreatePreview()
            {
                var form = FindForm();
                try
                {
                    if ( form != null )
                        form.Cursor = Cursors.WaitCursor;

                    string fileName = GetFileName(attachment);

                    if ( !string.IsNullOrEmpty(fileName) )
                    {
                        previewBox = new PreviewBox(Container);
                        previewBox.Dock = DockStyle.Fill;
                        Controls.Add(previewBox);
                        previewBox.ShowPreview(fileName);
                    }
                }
                catch ( Exception ex )
                {
                    Trace.TraceError( "Fehler beim erstellen der Vorschau des Mailanhangs: {0}", ex.Message );
                }
                finally
                {
                    if ( form != null )
                        form.Cursor = Cursors.Default;
                }
            }
        }
    }
}

/*
 * Shows an email message in a Windows Forms control: the sender, recipients and subject in a
 * header, the body as HTML in a browser or as plain text in a text box, and each attachment that
 * cannot be shown inline on its own tab with a lazily built preview. A message can be passed in
 * directly, parsed from a file on the calling thread, or parsed on a thread-pool thread through
 * StartDisplayMail; the parse result is marshalled back with Invoke and dropped if it is stale.
 * While an HTML body is loaded, cid: references are pointed at the attachments' files, and
 * external image sources can be blocked and later restored from a copy kept in prefixed
 * attributes. A context menu opens, copies or saves the mail file or the selected attachment, and
 * link navigation is sent to the system browser only after the user confirms.
 */
namespace Vallalia.Common.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.IO;
	using System.Net.Mail;
	using System.Net.Mime;
	using System.Text;
	using System.Threading;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;

	using Vallalia.Net.Mail;

	using mshtml;

	/// <summary>
	/// Owns the message only when told to, and then disposes it when it is cleared, replaced or the
	/// control is disposed.
	/// </summary>
	[Description("Stellt eine MailMessage inklusive aller Anhänge dar.")]
	[ToolboxBitmap(typeof(MailPreviewBox), "MailPreviewBox.png")]
	public class MailPreviewBox : UserControl
	{
		/// <summary>
		/// Tab for one attachment; its preview is built on the first visit to the tab rather than
		/// when the tab is created.
		/// </summary>
		private class AttachmentTabPage : TabPage
		{
			// Felder
			private System.Net.Mail.Attachment attachment;
			/// <summary>
			/// Created only when the attachment resolves to a file name, because the preview is
			/// shown from a file on disk.
			/// </summary>
			private PreviewBox previewBox;
			/// <summary>
			/// Set after the first preview attempt, including a failed one, so that entering the
			/// tab again does not retry; it is reset whenever a different attachment is bound.
			/// </summary>
			private bool previewCreated;


			// Methoden
			internal AttachmentTabPage(System.Net.Mail.Attachment attachment)
			{
				this.Attachment = attachment;
			}

			protected override void OnEnter(EventArgs e)
			{
				base.OnEnter(e);

				// OnEnter is the trigger for lazy creation, so attachment tabs the user never
				// opens cost no preview work.
				if (!previewCreated)
				{
					this.CreatePreview();
					previewCreated = true;
				}
			}

			private void CreatePreview()
			{
				// The wait cursor goes on the owning form, and the finally block resets it even if
				// the preview throws; with no form, the cursor is left alone.
				Form owner = this.FindForm();
				try
				{
					if (owner != null)
						owner.Cursor = Cursors.WaitCursor;

					String fileName = GetFileName(this.attachment);
					if (!String.IsNullOrEmpty(fileName))
					{
						// The preview is registered with this page's Container, so it is disposed
						// with that container if one is set.
						this.previewBox = new PreviewBox(this.Container);
						this.previewBox.Dock = DockStyle.Fill;
						this.Controls.Add(this.previewBox);
						this.previewBox.ShowPreview(fileName);
					}

				}
				catch (Exception error)
				{
					// Errors are only traced, which leaves the tab empty instead of stopping the
					// user interface.
					Trace.TraceError("Fehler beim erstellen der Vorschau des Mailanhangs: {0}", error.Message);
				}
				finally
				{
					if (owner != null)
						owner.Cursor = Cursors.Default;
				}
			}

			// Eigenschaften
			public System.Net.Mail.Attachment Attachment
			{
				get
				{
					return this.attachment;
				}

				set
				{
					// Binding the same instance again changes nothing; a new instance updates the
					// tab caption and clears the preview flag.
					if (!Object.ReferenceEquals(this.attachment, value))
					{
						this.attachment = value;

						if (this.attachment != null)
							this.Text = this.attachment.Name;

						this.previewCreated = false;
					}
				}
			}
		}

		/// <summary>
		/// Signature used to marshal ParseDone back onto the UI thread.
		/// </summary>
		private delegate void ParseDoneDelegate(String fileName, System.Net.Mail.MailMessage mail, Exception error, Boolean cancelled);

		// Felder
		private const String blockedSrcPrexif = "blocked_vallalia_";

		/// <summary>
		/// The currently shown message; it is null after Clear or while nothing is loaded.
		/// </summary>
		private System.Net.Mail.MailMessage mail;
		/// <summary>
		/// True when this control must dispose the message in DisposeMail.
		/// </summary>
		private Boolean ownsMail;
		/// <summary>
		/// Cancellation event of the most recent background parse; it is null once that parse has
		/// been displayed or cancelled.
		/// </summary>
		private ManualResetEvent lastCancelEvent;
		/// <summary>
		/// File of the shown or pending message; ParseDone compares it with the parsed file name to
		/// detect results that have been superseded.
		/// </summary>
		private String mailFileName;

		private ExtendedWebBrowser webBrowser;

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


		// Ereignisse
		public event EventHandler<DisplayMailDoneEventArgs> DisplayMailDone;

		// Konstruktor
		public MailPreviewBox()
		{
			this.InitializeComponent();

			// The keys "mail" and "att" must match the ImageKey values used for the mail tab and
			// the attachment tabs.
			this.imageList.Images.Add("mail", Properties.Resources.Mail);
			this.imageList.Images.Add("att", Properties.Resources.Attachment);

			this.BackColor = SystemColors.Control;
			this.DoubleBuffered = true;
			// Set here so the runtime value matches the DefaultValue(true) attribute on the
			// property.
			this.BlockExternalGraphics = true;

			if (!this.DesignMode)
			{
				// Puts the control into its empty state, hiding the header and text box and
				// leaving only the mail tab.
				this.Clear();
			}
		}

		// Eigenschaften
		[DefaultValue(true)]
		[Category("Behavior")]
		[Description("Gibt an, ob das Nachladen externer Grafiken blockiert werden soll.")]
		public Boolean BlockExternalGraphics { get; set; }

		[Browsable(false)]
		public System.Net.Mail.MailMessage DisplayedMail
		{
			get { return this.mail; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(typeof(Color), "Control")]
		public override Color BackColor
		{
			get { return base.BackColor; }
			// The setter ignores the value, so the background always stays SystemColors.Control.
			set { base.BackColor = SystemColors.Control; }
		}

		// Methoden
		public void DisplayMail(String fileName)
		{
			// Parses on the calling thread and hands ownership of the resulting message to this
			// control.
			this.DisplayMail(MimeMailLoader.ParseFile(fileName), true, fileName);
		}

		[Obsolete("Wenn möglich, Überladung (MailMessage, bool, string) verwenden.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void DisplayMail(System.Net.Mail.MailMessage mail, Boolean ownsMail)
		{
			this.DisplayMail(mail, ownsMail, null);
		}

		public void DisplayMail(System.Net.Mail.MailMessage mail, Boolean ownsMail, String mailFileName)
		{
			using (new FocusManager(this.FindForm()))
			{
				Boolean externalSourcesBlocked;
				this.DisplayMail(mail, ownsMail, mailFileName, this.BlockExternalGraphics, out externalSourcesBlocked);
				// The info bar is shown only when loading actually blanked at least one external
				// source.
				this.blockedPanel.Visible = externalSourcesBlocked;
				this.PerformLayout();
			}
		}

		/// <summary>
		/// Replaces whatever is shown, fills the header, picks an HTML or plain-text body, rewrites
		/// the HTML sources, and then rebuilds the attachment tabs. Errors are reported to the user
		/// and not rethrown.
		/// </summary>
		private void DisplayMail(System.Net.Mail.MailMessage mail, Boolean ownsMail, String mailFileName, Boolean blockExternalSources, out Boolean externalSourcesBlocked)
		{
			externalSourcesBlocked = false;

			this.Clear();

			this.mailFileName = mailFileName;

			using (new FocusManager(this.FindForm()))
			{
				try
				{
					Boolean showText = false;

					// Attachments referenced by cid: from the HTML; they are rendered in the body
					// and get no tab of their own.
					List<System.Net.Mail.Attachment> forcedToInline = new List<System.Net.Mail.Attachment>();

					if (mail != null)
					{
						this.mail = mail;
						this.ownsMail = ownsMail;

						String html = String.Empty;

						MailAddress from = mail.From;
						if (from != null)
							this.fromAddressControl.Text = from.ToString();
						else
							this.fromAddressControl.Text = String.Empty;
						UpdateAddress(this.toAddressControl, mail.To);
						UpdateAddress(this.ccAddressControl, mail.CC);
						UpdateAddress(this.bccAddressControl, mail.Bcc);
						this.betreffTextBox.Text = mail.Subject;
						this.headerPanel.Visible = true;
						this.headerPanel.Refresh();

						// When the body is plain text, the first text/html alternate view that has
						// content is used as the HTML body.
						if (mail.IsBodyHtml)
						{
							html = mail.Body;
						}
						else
						{
							foreach (AlternateView view in mail.AlternateViews)
							{
								if (String.Equals(view.ContentType.MediaType, "text/html", StringComparison.Ordinal))
								{
									Stream s = view.ContentStream;
									// The whole view stream is read in one call from position 0,
									// and only the bytes actually returned are decoded with the
									// view's charset.
									Int32 length = (Int32)view.ContentStream.Length;
									if (length > 0)
									{
										s.Position = 0;
										Byte[] buffer = new Byte[length];
										Int32 read = s.Read(buffer, 0, length);
										if (read > 0)
										{
											html = GetViewEncoding(view.ContentType).GetString(buffer, 0, read);
											break;
										}
									}
								}
							}
						}

						// Without HTML, or when no browser can be created, the code falls back to
						// the plain-text body in the text box.
						if (!String.IsNullOrEmpty(html) && this.EnsureWebBrowser())
						{
							// Navigating to about:blank ensures the browser has a Document, so
							// OpenNew can give a fresh DOM into which the HTML is written and then
							// scanned.
							this.webBrowser.Navigate("about:blank");
							HtmlDocument doc = this.webBrowser.Document.OpenNew(true);
							doc.Write(html);
							foreach (HtmlElement element in doc.All)
							{
								foreach (String attName in new String[] { "src", "background" })
								{
									String src;
									try
									{
										src = element.GetAttribute(attName);
									}
									catch (Exception error)
									{
										Trace.TraceWarning("Error getting attributes of an HtmlElement in mail: {0}", error.Message);
										continue;
									}
									if (!String.IsNullOrEmpty(src))
									{
										// A cid: reference such as "cid:img1" is matched against
										// each attachment's ContentId "img1", and the attribute is
										// replaced with that attachment's file path, so the
										// browser loads the picture from disk.
										if (src.StartsWith("cid:", StringComparison.OrdinalIgnoreCase))
										{
											String contentId = src.Substring(4);
											foreach (System.Net.Mail.Attachment att in mail.Attachments)
											{
												if (String.Equals(att.ContentId, contentId))
												{
													element.SetAttribute(attName, GetFileName(att));
													// Marking the attachment inline and recording it
													// keeps CreateAttPages from giving it a separate
													// tab.
													att.ContentDisposition.Inline = true;
													forcedToInline.Add(att);
													break;
												}
											}
										}
										else
										{
											if (blockExternalSources)
											{
												try
												{
													Uri uri = new Uri(src);
													// Any source that is not a local file path (http,
													// https, UNC shares and the like) is blanked, and
													// the original value is kept in an attribute named
													// with the prefix plus the attribute name, for
													// example "blocked_vallalia_src".
													if (!uri.IsFile || uri.IsUnc)
													{
														element.SetAttribute(attName, String.Empty);
														element.SetAttribute(blockedSrcPrexif + attName, src);
														externalSourcesBlocked = true;
													}
												}
												catch (UnauthorizedAccessException)
												{
													Trace.TraceWarning("{0}-Attribute kann nicht geändert werden: ACCESS_DENIED.", attName);
												}
												catch (Exception)
												{
													// A relative source makes the Uri constructor throw;
													// it is logged and left unchanged.
													Trace.TraceWarning("Ungültige src oder background Uri: {0}", src);
												}
											}
										}
									}
								}
							}
							HtmlElementCollection elements = doc.GetElementsByTagName("html");
							if ((elements != null) && (elements.Count > 0))
								this.webBrowser.DocumentText = elements[0].OuterHtml;

							this.webBrowser.Visible = true;
							this.bodyTextBox.Visible = false;
						}
						else
						{
							this.bodyTextBox.Text = mail.Body;
							this.bodyTextBox.Visible = true;
							if (this.webBrowser != null)
								this.webBrowser.Visible = false;
							showText = true;
						}
					}

					this.CreateAttPages(forcedToInline);

					// When only an empty text body would be shown but attachments exist, the first
					// attachment tab (index 1) is selected instead.
					if (showText && String.IsNullOrEmpty(this.bodyTextBox.Text.Trim()) && this.tabControl.TabPages.Count > 1)
					{
						// nur TextBox sichtbar, Inhalt ist aber leer --> wechsel zur ersten Attachment
						this.Enabled = false;
						this.tabControl.Enabled = false;
						this.tabControl.SelectTab(this.tabControl.TabPages[1]);
						this.tabControl.Enabled = true;
						this.Enabled = true;
					}

				}
				catch (Exception error)
				{
					ExceptionHandler.Show(this.FindForm(), error);
				}
			}
		}

		/// <summary>
		/// Starts parsing on a thread-pool thread and returns at once; the result arrives through
		/// ParseDone and the DisplayMailDone event.
		/// </summary>
		public void StartDisplayMail(String fileName)
		{
			if (String.IsNullOrEmpty(fileName))
				throw new ArgumentException("Kein Dateiname angegeben.");

			// letztes Laden abbrechen
			this.Cancel();

			// Abbruchevent für aktuelles Laden erstellen
			this.lastCancelEvent = new ManualResetEvent(false);

			this.mailFileName = fileName;

			// A window handle must exist before the worker finishes, or ParseDone would find no
			// handle and discard the result.
			if (!this.IsHandleCreated)
				this.CreateHandle();

			// Parsen der Datei im Threadpool starten
			ThreadPool.QueueUserWorkItem(this.ParseMailWorker, new Object[] { fileName, this.lastCancelEvent });
		}

		public void Clear()
		{
			// Resets the view to its empty state, navigating the browser to about:blank instead of
			// disposing it so that it can be reused.
			using (new FocusManager(this.FindForm()))
			{
				this.headerPanel.Visible = false;
				this.blockedPanel.Visible = false;

				this.bodyTextBox.ResetText();
				this.bodyTextBox.Visible = false;

				this.betreffTextBox.ResetText();

				this.mailFileName = null;

				if ((this.webBrowser != null) && !this.webBrowser.IsDisposed)
				{
					this.webBrowser.Navigate("about:blank");
					this.webBrowser.Visible = false;
				}

				this.DisposeMail(false);

				this.PerformLayout();
			}
		}

		protected override void Dispose(Boolean disposing)
		{
			// Signals any running parse before tearing down, and ParseDone then disposes the
			// message because the control is disposed.
			this.Cancel();

			if (disposing)
				this.DisposeMail(true);

			if (disposing && (this.components != null))
				this.components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Clears the field before calling CreateAttPages, so that call takes its null-mail branch
		/// and removes every attachment tab without reading its list argument. The tabs are left
		/// alone during disposal.
		/// </summary>
		private void DisposeMail(Boolean disposing)
		{
			System.Net.Mail.MailMessage mail = this.mail;
			this.mail = null;

			if (!disposing)
				this.CreateAttPages(null);

			if (this.ownsMail && (mail != null))
				mail.Dispose();
		}

		public void Cancel()
		{
			if (this.lastCancelEvent != null)
			{
				// Ereignis nur auslösen, wenn es noch offen ist
				try
				{
					// The worker closes the event when parsing ends, so it may already be closed
					// here; the IsClosed check and the ObjectDisposedException catch cover that
					// race.
					if (!this.lastCancelEvent.SafeWaitHandle.IsClosed)
						this.lastCancelEvent.Set();
				}
				catch (ObjectDisposedException)
				{
				}
				this.lastCancelEvent = null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public String SelectedText
		{
			get
			{
				if ((this.webBrowser != null) && this.webBrowser.Visible)
				{
					// The selection is read through the MSHTML COM interfaces, because the managed
					// HtmlDocument exposes no selection.
					IHTMLSelectionObject selection = (this.webBrowser.Document.DomDocument as IHTMLDocument2).selection;
					if (selection != null)
					{
						IHTMLTxtRange range = selection.createRange() as IHTMLTxtRange;
						if (range != null)
							return range.text;
					}
					return null;
				}
				else
				{
					return this.bodyTextBox.SelectedText;
				}
			}
		}
		public String SelectedHtml
		{
			get
			{
				// Only the browser yields HTML; for a plain-text body this returns null.
				if ((this.webBrowser != null) && this.webBrowser.Visible)
				{
					IHTMLSelectionObject selection = (this.webBrowser.Document.DomDocument as IHTMLDocument2).selection;
					if (selection != null)
					{
						IHTMLTxtRange range = selection.createRange() as IHTMLTxtRange;
						if (range != null)
							return range.htmlText;
					}
				}

				return null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			this.subjectLabel.Font = new Font(this.Font, FontStyle.Bold);
			// The body text box uses a monospace font at the control's font size, keeping
			// plain-text layout aligned.
			this.bodyTextBox.Font = new Font(FontFamily.GenericMonospace, this.Font.Size);
		}

		protected virtual void OnDisplayMailDone(DisplayMailDoneEventArgs e)
		{
			if (this.DisplayMailDone != null)
				this.DisplayMailDone(this, e);
		}

		/// <summary>
		/// An empty or unknown charset name falls back to Encoding.Default instead of failing.
		/// </summary>
		private static Encoding GetViewEncoding(ContentType contentType)
		{
			try
			{
				if (!String.IsNullOrEmpty(contentType.CharSet))
					return Encoding.GetEncoding(contentType.CharSet);
			}
			catch (ArgumentException)
			{
			}
			return Encoding.Default;
		}

		/// <summary>
		/// Name shown to the user and offered as the default save name; when the attachment has no
		/// Name, the path on disk is used.
		/// </summary>
		private static String GetOrigFileName(System.Net.Mail.Attachment att)
		{
			if (!String.IsNullOrEmpty(att.Name))
				return att.Name;
			else
				return GetFileName(att);
		}

		/// <summary>
		/// Returns the path of the file behind the attachment, either from a TempMailAttachment or
		/// from a FileStream content stream; otherwise it returns an empty string, which turns off
		/// the preview and the file menu items.
		/// </summary>
		private static String GetFileName(System.Net.Mail.Attachment att)
		{
			TempMailAttachment tempAtt = att as TempMailAttachment;
			if (tempAtt != null)
			{
				return tempAtt.FileName;
			}

			FileStream fileStream = att.ContentStream as FileStream;
			if (fileStream != null)
			{
				return fileStream.Name;
			}

			return String.Empty;
		}

		private static void UpdateAddress(MailAddressControl addressControl, MailAddressCollection mailAddressCollection)
		{
			StringBuilder sb = new StringBuilder();
			foreach (MailAddress mailAddress in mailAddressCollection)
			{
				sb.Append(mailAddress);
				sb.Append(",");
			}

			if (sb.Length > 0)
			{
				addressControl.Text = sb.ToString(0, sb.Length - 1);
				addressControl.Visible = true;
			}
			else
			{
				addressControl.Visible = false;
			}
		}

		/// <summary>
		/// Keeps one tab for the mail and one per listed attachment, reusing existing tab pages
		/// where it can. With no listed attachments the tab strip is hidden and the mail panel is
		/// moved directly onto this control.
		/// </summary>
		private void CreateAttPages(List<System.Net.Mail.Attachment> forcedToInline)
		{
			List<System.Net.Mail.Attachment> atts;
			int attCount;
			if (this.mail == null)
			{
				atts = null;
				attCount = 0;
			}
			else
			{
				atts = new List<System.Net.Mail.Attachment>(this.mail.Attachments.Count);

				foreach (System.Net.Mail.Attachment att in this.mail.Attachments)
				{
					// An attachment gets a tab unless it is inline plain text or HTML, and any
					// attachment referenced by cid: is left out as well.
					if (!att.ContentDisposition.Inline ||
						!CanShowInline(att.ContentType))
					{
						if (!forcedToInline.Contains(att))
						{
							atts.Add(att);
						}
					}
				}

				attCount = atts.Count;
			}

			// The mail panel is detached from its current parent first, so it can be placed on the
			// mail tab or on this control.
			if (this.mailPanel.Parent != null)
				this.mailPanel.Parent.Controls.Remove(this.mailPanel);

			if (attCount > 0)
			{
				// existierende Attachment-Tab an neues Attachment binden
				for (int i = 0; i < Math.Min(attCount, this.tabControl.TabPages.Count - 1); i++)
				{
					AttachmentTabPage tabPage = (AttachmentTabPage)this.tabControl.TabPages[i];
					tabPage.Attachment = atts[i];
				}

				// ggf. neue Pages erstellen
				for (int i = this.tabControl.TabPages.Count - 1; i < attCount; i++)
				{
					AttachmentTabPage tabPage = new AttachmentTabPage(atts[i]);
					try
					{
						tabPage.Padding = this.mailPage.Padding;
						tabPage.ContextMenuStrip = this.mailContextMenuStrip;
						this.tabControl.TabPages.Add(tabPage);
						tabPage.ImageKey = "att";
						// Clearing the local after Add means the finally block disposes the page
						// only if adding it failed.
						tabPage = null;
					}
					finally
					{
						if (tabPage != null)
							tabPage.Dispose();
					}
				}

				this.mailPage.Controls.Add(this.mailPanel);
				this.tabControl.Visible = true;
			}
			else
			{
				this.Controls.Add(this.mailPanel);
				this.tabControl.Visible = false;
			}

			// gerade nicht benötigte Tabs entfernen
			while (this.tabControl.TabPages.Count > attCount + 1)
			{
				AttachmentTabPage tabPage = (AttachmentTabPage)this.tabControl.TabPages[this.tabControl.TabPages.Count - 1];
				this.tabControl.TabPages.Remove(tabPage);
				tabPage.Dispose();
			}
		}

		/// <summary>
		/// Only text/plain and text/html count, compared without case; a null content type returns
		/// false.
		/// </summary>
		public static Boolean CanShowInline(ContentType contentType)
		{
			if (contentType == null)
				return false;

			if (String.Equals(contentType.MediaType, "text/plain", StringComparison.OrdinalIgnoreCase))
				return true;

			if (String.Equals(contentType.MediaType, "text/html", StringComparison.OrdinalIgnoreCase))
				return true;

			return false;
		}

		/// <summary>
		/// The browser is created on first need; a failure is logged and returns false, so callers
		/// fall back to the text box.
		/// </summary>
		private Boolean EnsureWebBrowser()
		{
			if (this.webBrowser != null)
				return true;

			try
			{
				this.webBrowser = new ExtendedWebBrowser();
				this.webBrowser.Dock = DockStyle.Fill;
				this.webBrowser.IsWebBrowserContextMenuEnabled = false;
				this.webBrowser.ScriptErrorsSuppressed = true;
				// With the browser's own shortcuts turned off, Ctrl+A and Ctrl+C are handled in
				// WebBrowser_PreviewKeyDown.
				this.webBrowser.WebBrowserShortcutsEnabled = false;
				this.bodyPanel.Controls.Add(this.webBrowser);
				this.webBrowser.BringToFront();
				this.webBrowser.ContextMenuStrip = this.webBrowserContextMenuStrip;
				this.webBrowser.AllowWebBrowserDrop = false;
				this.webBrowser.PreviewKeyDown += this.WebBrowser_PreviewKeyDown;
				this.webBrowser.Navigating += this.WebBrowser_Navigating;
				this.webBrowser.NewWindow += this.WebBrowser_NewWindow;
				this.webBrowser.NewWindow3 += this.WebBrowser_NewWindow3;
				return true;
			}
			catch (Exception error)
			{
				Trace.TraceError("WebBrowser kann nicht erstellt werden: {0}", error.Message);
				// Keine WebBrowser-Komponente verfügbar
				return false;
			}
		}

		/// <summary>
		/// For "report.pdf" the filter becomes "pdf Dateien|*.pdf"; with no extension all files are
		/// offered. Copying overwrites, since the user picked the target in the dialog.
		/// </summary>
		private void SaveFileAs(String origName, String sourceName)
		{
			this.saveFileDialog.FileName = Path.GetFileName(origName);
			this.saveFileDialog.Title = "Speichern unter...";
			String ext = Path.GetExtension(origName);
			if (String.IsNullOrEmpty(ext))
				this.saveFileDialog.Filter = "Alle Dateien|*.*";
			else
				this.saveFileDialog.Filter = ext.Substring(1) + " Dateien|*" + ext;
			this.saveFileDialog.DefaultExt = ext;
			DialogResult result = this.saveFileDialog.ShowDialog(this.FindForm());
			if (result == DialogResult.OK)
			{
				try
				{
					File.Copy(sourceName, this.saveFileDialog.FileName, true);
				}
				catch (Exception error)
				{
					ExceptionHandler.Show(this.FindForm(), error);
				}
			}
		}

		/// <summary>
		/// Resolves the item the context menu was opened on: an attachment tab gives its
		/// attachment's disk path (currentFileName true) or display name (false), and anything else
		/// gives the mail file.
		/// </summary>
		private String GetSourceFileName(Boolean currentFileName)
		{
			AttachmentTabPage attPage = this.mailContextMenuStrip.SourceControl as AttachmentTabPage;
			System.Net.Mail.Attachment att;
			if (attPage != null)
			{
				att = attPage.Attachment;
				if (!currentFileName)
					return GetOrigFileName(att);
				else
					return GetFileName(att);
			}
			else
				return this.mailFileName;
		}

		private void OpenFile(String fileName)
		{
			try
			{
				Process.Start(fileName);
			}
			catch (Exception error)
			{
				ExceptionHandler.Show(this.FindForm(), error);
			}
		}

		/// <summary>
		/// Returns true only when a document existed and the command ran without throwing.
		/// </summary>
		private Boolean ExecWebBrowserCommand(String command)
		{
			try
			{
				if (this.webBrowser != null)
				{
					HtmlDocument doc = this.webBrowser.Document;
					if (doc != null)
					{
						doc.ExecCommand(command, false, null);
						return true;
					}
				}
			}
			catch (Exception error)
			{
				ExceptionHandler.Show(this.FindForm(), error);
			}
			return false;
		}

		private void TabControl_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				for (int i = 0; i < this.tabControl.TabCount; i++)
				{
					Rectangle tabRect = this.tabControl.GetTabRect(i);
					if (tabRect.Contains(e.X, e.Y))
					{
						TabPage tabPage = this.tabControl.TabPages[i];

						if (this.tabControl.SelectedIndex != i)
							this.tabControl.SelectedIndex = i;

						// Showing the menu on the tab page makes it the SourceControl that
						// GetSourceFileName inspects; the Y value is lifted by the tab height to
						// place the menu near the click.
						this.mailContextMenuStrip.Show(tabPage, e.X, e.Y - tabRect.Height);
						return;
					}
				}
			}
		}

		private void CloseInfoButton_Click(Object sender, EventArgs e)
		{
			this.blockedPanel.Visible = false;
		}

		private void ReloadGraphicsButton_Click(Object sender, EventArgs e)
		{
			HtmlDocument doc;
			if (this.webBrowser != null)
			{
				doc = this.webBrowser.Document;
				if (doc != null)
					RestoreExternalSources(doc);
			}

			this.blockedPanel.Visible = false;
		}

		/// <summary>
		/// Moves each saved value back to its original attribute, for example from
		/// "blocked_vallalia_src" to "src", and empties the saved one so a second call does
		/// nothing.
		/// </summary>
		private void RestoreExternalSources(HtmlDocument doc)
		{
			foreach (HtmlElement element in doc.All)
			{
				foreach (String attName in new String[] { "blocked_vallalia_src", "blocked_vallalia_background" })
				{
					String src;
					try
					{
						src = element.GetAttribute(attName);
					}
					catch (Exception error)
					{
						Trace.TraceWarning("Error getting attributes of an HtmlElement in mail: {0}", error.Message);
						continue;
					}
					if (!String.IsNullOrEmpty(src))
					{
						element.SetAttribute(attName.Substring(blockedSrcPrexif.Length), src);
						element.SetAttribute(attName, String.Empty);
					}
				}
			}
		}

		private void BlockedPanel_Paint(object sender, PaintEventArgs e)
		{
			if (e != null)
			{
				Int32 y = this.blockedPanel.Height - 1;
				using (Pen pen = new Pen(VisualStyleInformation.TextControlBorder))
				{
					e.Graphics.DrawLine(pen, 0, y, this.blockedPanel.Width, y);
				}
			}
		}

		private void BodyPanel_Paint(object sender, PaintEventArgs e)
		{
			if (e != null)
			{
				using (Pen pen = new Pen(VisualStyleInformation.TextControlBorder))
				{
					Point[] points;
					// With the header visible the top edge is left open, because the header above
					// draws its own single border; otherwise the fifth point closes the rectangle.
					if (this.headerPanel.Visible)
						points = new Point[4];
					else
						points = new Point[5];
					points[0].X = 0;
					points[0].Y = 0;
					points[1].X = 0;
					points[1].Y = this.bodyPanel.Height - 1;
					points[2].X = this.bodyPanel.Width - 1;
					points[2].Y = this.bodyPanel.Height - 1;
					points[3].X = this.bodyPanel.Width - 1;
					points[3].Y = 0;
					if (!this.headerPanel.Visible)
						points[4] = points[0];
					e.Graphics.DrawLines(pen, points);
				}
			}
		}

		private void WebBrowser_PreviewKeyDown(Object sender, PreviewKeyDownEventArgs e)
		{
			if (e.Control)
			{
				switch (e.KeyCode)
				{
					case Keys.A:
						// Marking the key as not an input key once the command has run keeps the
						// browser from handling it again.
						if (this.ExecWebBrowserCommand("SelectAll"))
							e.IsInputKey = false;
						break;
					case Keys.C:
						if (this.ExecWebBrowserCommand("Copy"))
							e.IsInputKey = false;
						break;
				}
			}
		}

		private void WebBrowser_Navigating(Object sender, WebBrowserNavigatingEventArgs e)
		{
			// about:blank (used for clearing), relative targets and mailto links go through; every
			// other absolute target is cancelled and passed to OpenInBrowser.
			if (!Object.Equals(e.Url, new Uri("about:blank")) &&
				e.Url.IsAbsoluteUri &&
				!Object.Equals(e.Url.Scheme, Uri.UriSchemeMailto))
			{
				e.Cancel = true;
				this.OpenInBrowser(e.Url);
			}
		}

		private void WebBrowser_NewWindow3(Object sender, NewWindow3EventArgs e)
		{
			if (e.Url.IsAbsoluteUri && !Object.Equals(e.Url.Scheme, Uri.UriSchemeMailto))
			{
				e.Cancel = true;
				this.OpenInBrowser(e.Url);
			}
		}

		/// <summary>
		/// Pop-ups without a URL are always suppressed; those with one are routed through
		/// NewWindow3.
		/// </summary>
		private void WebBrowser_NewWindow(Object sender, CancelEventArgs e)
		{
			e.Cancel = true;
		}

		/// <summary>
		/// Only http and https links are opened, and only after the user confirms in a message box.
		/// </summary>
		private void OpenInBrowser(Uri uri)
		{
			if (String.IsNullOrEmpty(uri.Scheme))
				return;

			if (uri.Scheme.StartsWith("javascript", StringComparison.OrdinalIgnoreCase))
				return;

			if (!String.Equals(uri.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) &&
				!String.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
				return;

			if (MessageBox.Show(this.ParentForm, "Möchten Sie folgenden Link öffnen?\r\n\r\n" + uri, "Link öffnen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				try
				{
					this.UseWaitCursor = true;
					using (Process p = Process.Start(uri.AbsoluteUri))
					{
						if (p != null)
						{
							try
							{
								// Waits up to 5000 ms for the started process to go idle while the
								// wait cursor shows; any failure of that wait is ignored.
								p.WaitForInputIdle(5000);
							}
							catch
							{
							}
						}
					}
				}
				catch (Exception error)
				{
					ExceptionHandler.Show(this.ParentForm, error);
				}
				finally
				{
					this.UseWaitCursor = false;
				}
			}
		}

		private void ParseMailWorker(Object state)
		{
			Object[] stateArray = (Object[])state;
			String fileName = (String)stateArray[0];
			ManualResetEvent cancelEvent = (ManualResetEvent)stateArray[1];

			Boolean cancelled = false;
			Exception error = null;
			System.Net.Mail.MailMessage mail = null;

			Stopwatch sw = Stopwatch.StartNew();

			try
			{
				// The loader calls this callback to ask whether to stop; once cancellation is seen
				// it is cached, so the event is not polled again.
				mail = MimeMailLoader.ParseFile(fileName, delegate { if (cancelled) return true; cancelled = cancelEvent.WaitOne(0, false); return cancelled; });
			}
			catch (Exception e)
			{
				error = e;
			}
			finally
			{
				// Closing the event here is why Cancel has to cope with an event that is already
				// closed.
				cancelEvent.Close();
			}

			this.ParseDone(fileName, mail, error, cancelled);
		}

		private void ParseDone(String fileName, System.Net.Mail.MailMessage mail, Exception error, Boolean cancelled)
		{
			// When the control is gone or has no handle, nobody can show the message, so it is
			// disposed at once.
			if (this.IsDisposed || this.Disposing || !this.IsHandleCreated)
			{
				if (mail != null)
					mail.Dispose();
				return;
			}

			if (this.InvokeRequired)
			{
				this.Invoke(new ParseDoneDelegate(this.ParseDone), fileName, mail, error, cancelled);
			}
			else
			{
				// A result whose file no longer matches mailFileName was overtaken by a later
				// request and is treated as cancelled.
				if (cancelled || !String.Equals(fileName, this.mailFileName))
				{
					cancelled = true;
					Trace.TraceInformation("Parsing of mail cancelled.");
					if (mail != null)
						mail.Dispose();
				}
				else
				{
					this.lastCancelEvent = null;

					if (error != null)
					{
						ExceptionHandler.Show(this.FindForm(), error);
					}
					else
					{
						// The control takes ownership of the parsed message.
						this.DisplayMail(mail, true, fileName);
					}
				}
				// Raised for every result that reaches the UI thread, whether shown, failed or
				// cancelled.
				this.OnDisplayMailDone(new DisplayMailDoneEventArgs(fileName, error, cancelled));
			}
		}

		private void MailContextMenuStrip_Opening(Object sender, CancelEventArgs e)
		{
			if (this.mail == null)
			{
				e.Cancel = true;
			}
			else
			{
				// The three file actions are enabled only when the clicked item resolves to a file
				// on disk.
				Boolean enabled = !String.IsNullOrEmpty(this.GetSourceFileName(true));
				this.copyToolStripMenuItem.Enabled = enabled;
				this.saveAsToolStripMenuItem.Enabled = enabled;
				this.openToolStripMenuItem.Enabled = enabled;
			}
		}

		private void OpenToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			String fileName = this.GetSourceFileName(true);
			if (!String.IsNullOrEmpty(fileName))
				this.OpenFile(fileName);
		}

		private void CopyToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			String fileName = this.GetSourceFileName(true);
			if (!String.IsNullOrEmpty(fileName))
			{
				StringCollection files = new StringCollection();
				files.Add(fileName);
				Clipboard.SetFileDropList(files);
			}
		}

		private void SaveAsToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			String origFileName = this.GetSourceFileName(false);
			if (!String.IsNullOrEmpty(origFileName))
				this.SaveFileAs(origFileName, this.GetSourceFileName(true));
		}

		private void WbCopyToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			this.ExecWebBrowserCommand("Copy");
		}

		private void SelectAllToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			this.ExecWebBrowserCommand("SelectAll");
		}

		/// <summary>
		/// Designer layout: the mail panel holds the body panel and the header, and CreateAttPages
		/// later moves it between the mail tab and this control.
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
			this.tabControl.MouseUp += new MouseEventHandler(this.TabControl_MouseUp);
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
			this.mailContextMenuStrip.Opening += new CancelEventHandler(this.MailContextMenuStrip_Opening);
			// 
			// openToolStripMenuItem
			// 
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.Size = new Size(163, 22);
			this.openToolStripMenuItem.Text = "Ö&ffnen...";
			this.openToolStripMenuItem.ToolTipText = "Öffnet die Datei mit der zugeordneten Anwendung";
			this.openToolStripMenuItem.Click += new EventHandler(this.OpenToolStripMenuItem_Click);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Image = Properties.Resources.copy;
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.Size = new Size(163, 22);
			this.copyToolStripMenuItem.Text = "&Kopieren";
			this.copyToolStripMenuItem.ToolTipText = "Kopiert die Datei in die Zwischenablage";
			this.copyToolStripMenuItem.Click += new EventHandler(this.CopyToolStripMenuItem_Click);
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.Image = Properties.Resources.saveHS;
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.Size = new Size(163, 22);
			this.saveAsToolStripMenuItem.Text = "&Speichern unter..";
			this.saveAsToolStripMenuItem.ToolTipText = "Speichert die Datei in einem beliebigem Ordner";
			this.saveAsToolStripMenuItem.Click += new EventHandler(this.SaveAsToolStripMenuItem_Click);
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
			this.bodyPanel.Paint += new PaintEventHandler(this.BodyPanel_Paint);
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
			this.subjectLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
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
			this.blockedPanel.Paint += new PaintEventHandler(this.BlockedPanel_Paint);
			// 
			// closeInfoButton
			// 
			this.closeInfoButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.closeInfoButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.closeInfoButton.FlatAppearance.BorderSize = 0;
			this.closeInfoButton.FlatStyle = FlatStyle.Flat;
			this.closeInfoButton.Image = Properties.Resources.Close;
			this.closeInfoButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.closeInfoButton.Location = new Point(499, 3);
			this.closeInfoButton.Name = "closeInfoButton";
			this.closeInfoButton.Size = new Size(22, 22);
			this.closeInfoButton.TabIndex = 2;
			this.closeInfoButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.closeInfoButton.UseVisualStyleBackColor = true;
			this.closeInfoButton.Click += new EventHandler(this.CloseInfoButton_Click);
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
			this.reloadGraphicsButton.Click += new EventHandler(this.ReloadGraphicsButton_Click);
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
			this.wbCopyToolStripMenuItem.Image = Properties.Resources.copy;
			this.wbCopyToolStripMenuItem.Name = "wbCopyToolStripMenuItem";
			this.wbCopyToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.C;
			this.wbCopyToolStripMenuItem.Size = new Size(197, 22);
			this.wbCopyToolStripMenuItem.Text = "&Kopieren";
			this.wbCopyToolStripMenuItem.ToolTipText = "Kopiert den markierten Text in die Zwischenablage";
			this.wbCopyToolStripMenuItem.Click += new EventHandler(this.WbCopyToolStripMenuItem_Click);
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
			this.selectAllToolStripMenuItem.Click += new EventHandler(this.SelectAllToolStripMenuItem_Click);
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
	}
}

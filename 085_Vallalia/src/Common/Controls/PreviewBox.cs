/*
 * Shows a preview of a file inside a WinForms user control by choosing one of several child
 * viewers according to the format that GetFileType reports. ShowPreview first clears to a status
 * text, raises DisplayedFileChanged, and cancels any running mail load. It then tries the preview
 * handler host unless IsPreviewHandlerDisabled excludes the format, and otherwise uses a viewer
 * for that format that an Ensure method creates on first use. The private Mode property is the
 * shared state: setting it makes only the matching viewer visible, and Clear reads the previous
 * mode to know which viewer to reset. Word, OpenOffice and Excel files and EML files don't set
 * Mode in ShowPreview; it is set later in the PreviewComplete and DisplayMailDone handlers.
 */
namespace Vallalia.Common.Controls
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Design;
    using System.IO;
    using System.Net.Mail;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using Vallalia.Interop;
    using Vallalia.Win32;
    using static Vallalia.Win32.PreviewHandler;

    /// <summary>
    /// Zeigt die Vorschau unterstützter Dateien an.
    /// </summary>
    [Description("Zeigt die Vorschau unterstützter Dateien an.")]
    [ToolboxBitmap(typeof(PreviewBox), "PreviewBox.bmp")]
    [ComVisible(true)]
    [ProgId("VallaliaSystem.PreviewBox")]
    [Guid("49F70C98-350B-47A8-B947-B144750527FC")]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultEvent(nameof(DisplayedFileChanged))]
    public class PreviewBox : UserControl, IComPreviewBox
    {
        /// <summary>
        /// Display states of the control. Each value except StatusText belongs to exactly one child
        /// viewer, and the Mode setter turns a value into the Visible flags of those viewers.
        /// </summary>
        private enum Modes
        {
            /// <summary>
            /// Keine Vorschau ist verfügbar.
            /// </summary>
            StatusText = 0,
            /// <summary>
            /// Kompatible Previewhandler werden verwendet.
            /// </summary>
            PreviewHandler = 1,
            /// <summary>
            /// Eingebetteter Web Browser für HTML, Mhtml, XML.
            /// </summary>
            WebBrowser = 3,
            /// <summary>
            /// RichTextBox für Textdateien.
            /// </summary>
            RtfBox = 4,
            /// <summary>
            /// ImageBox für Bilddateien.
            /// </summary>
            ImageBox = 6,
            /// <summary>
            /// Anzeige von EML Dateien.
            /// </summary>
            Mail = 7,
            /// <summary>
            /// Anzeige von Vallalia-Dokumenten
            /// </summary>
            VallaliaTextDocument = 8,
            /// <summary>
            /// Anzeige von MSG Dateien
            /// </summary>
            MsgMail = 10
        }

        /// <summary>
        /// Backing field of Mode. Writes go through the Mode property so that the visibility of the
        /// viewers stays in step; Panel_Paint reads the field directly.
        /// </summary>
        private Modes mode;
        /// <summary>
        /// Path of the file being shown, or null after Clear. OlePreviewExtractor_PreviewComplete
        /// compares against it to throw away results for files that are no longer displayed.
        /// </summary>
        private string displayedFileName;
        private BorderStyle borderStyle;
        /// <summary>
        /// The viewers from here to txTextControl stay null until an Ensure method first needs
        /// them. The Mode setter and Clear therefore check for null or rely on the mode having been
        /// set only after creation.
        /// </summary>
        private WebBrowser webBrowser;
        private RichTextBox richTextBox;
        private MailPreviewBox mailPreviewBox;
        private MsgPreviewBox msgMailPreviewBox;
        private TXTextControlWrapper txTextControl;
        /// <summary>
        /// Static, so it is shared by every instance and the application-wide visual style setup in
        /// EnableVisualStyles runs only once.
        /// </summary>
        private static bool visualStylesEnabled = false;
        /// <summary>
        /// Owns imageBox, previewHandlerHost and olePreviewExtractor from InitializeComponent, and
        /// txTextControl once it exists, so disposing it in Dispose disposes all of them.
        /// </summary>
        private IContainer components;
        private OlePreviewExtractor olePreviewExtractor;
        private PreviewHandlerHost previewHandlerHost;
        private ImageBox imageBox;
        /// <summary>
        /// Hosts imageBox, previewHandlerHost, webBrowser, richTextBox and the text control, and
        /// paints the status text. The two mail boxes are added to this control directly instead.
        /// </summary>
        private VisualStylePanel containerPanel;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="PreviewBox"/>-Klasse.
        /// </summary>
        public PreviewBox()
            : this(null)
        {
            // Runs after this(null), so InitializeComponent has already built the child controls
            // by then. A control created through the container constructor skips this call and the
            // renderer setup below.
            this.EnableVisualStyles();

            // ToolStripManager.Renderer is global to the application, so it is replaced only when
            // another renderer type is installed, which leaves an existing
            // VallaliaToolStripRenderer in place.
            if (!(ToolStripManager.Renderer is VallaliaToolStripRenderer))
            {
                ToolStripManager.Renderer = new VallaliaToolStripRenderer();
            }

            this.Font = SystemFonts.MessageBoxFont;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="PreviewBox"/>-Klasse.
        /// </summary>
        /// <param name="container">Ein Containerobjekt, dem die neue Steuerung hinzugefügt werden soll.</param>
        public PreviewBox(IContainer container)
        {
            // Has to come first: the BorderStyle setter and the Mode setter below dereference
            // containerPanel, imageBox and previewHandlerHost, which InitializeComponent creates.
            this.InitializeComponent();

            // The UserControl's own border is switched off. The visible border comes from this
            // class's BorderStyle property, which forwards to containerPanel.
            base.BorderStyle = BorderStyle.None;
            this.BorderStyle = BorderStyle.FixedSingle;

            // Sets the initial visibility: previewHandlerHost and imageBox are hidden and
            // containerPanel is shown so that the status text can be painted.
            this.Mode = Modes.StatusText;

            if (container != null)
            {
                container.Add(this);
            }
        }

        /// <summary>
        /// Wird nach dem laden einer neuen Datei ausgelöst.
        /// </summary>
        public event EventHandler<DisplayedFileChangedEventArgs> DisplayedFileChanged;

        
		/// <summary>
		/// Wird ausgelöst, wenn ein Bereich im dargestellten Bild ausgewählt wurde.
		/// </summary>
		public event EventHandler<ImageAreaSelectedEventArgs> ImageAreaSelected
		{
			// Handlers are stored on imageBox rather than on this control, so imageBox has to
			// exist, which InitializeComponent guarantees.
			add
			{
				this.imageBox.ImageAreaSelected += value;
			}
			remove
			{
				this.imageBox.ImageAreaSelected -= value;
			}
		}

		/// <summary>
		/// Zeigt eine Vorschau einer E-Mail-Nachricht an.
		/// </summary>
		/// <param name="fileName">Dateiname der E-Mail-Nachricht zum Anzeigen der Vorschau.</param>
		/// <param name="mail">E-Mail-Nachricht für die Vorschau. Die E-Mail-Nachricht ersetzt dabei <paramref name="fileName"/>.</param>
		/// <returns><c>true</c>, wenn ein Vorschau angezeigt werden kann, ansonsten <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="fileName"/> oder <paramref name="mail"/> ist <c>null</c>.</exception>
		/// <exception cref="ArgumentException"><paramref name="fileName"/> ist keine gültige E-Mail-Textdatei bzw. <paramref name="mail"/> ist keine gültige E-Mail-Nachricht.</exception>
		/// <remarks>Dient in erster Linie zur Vorschau von verschlüsselten E-Mails, die erst von der Anwendung entschlüsselt werden.</remarks>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShowPreview(string fileName, MailMessage mail)
		{
			// Clear resets whatever viewer was active and raises DisplayedFileChanged with null.
			// Refresh repaints at once, so the status text is visible while the rest of the method
			// runs.
			this.Clear("Vorschau wird erstellt...");
			this.Refresh();

			// Set after Clear because Clear nulls it. Subscribers therefore see two events, first
			// with null and then with fileName.
			this.displayedFileName = fileName;
			this.OnDisplayedFileChanged(new DisplayedFileChangedEventArgs(fileName));

			// Stops a mail load begun by StartDisplayMail; its DisplayMailDone then reports
			// Cancelled and OnDisplayMailDone ignores it.
			this.mailPreviewBox?.Cancel();

			// False only when constructing MailPreviewBox threw; the failure is logged there.
			if (this.EnsureMailBox())
			{
				try
				{
					this.mailPreviewBox.DisplayMail(mail, false, fileName);
					// Mode is switched only after DisplayMail returns, so a throwing DisplayMail
					// leaves the mail box hidden.
					this.Mode = Modes.Mail;

					return true;
				}
				catch (Exception ex)
				{
					// Text and Mode are set directly instead of calling Clear. displayedFileName
					// therefore keeps fileName and no further DisplayedFileChanged is raised.
					this.Text = "Die Datei ist beschädigt oder hat ein nicht unterstütztes Format.";
					this.Mode = Modes.StatusText;
					Trace.TraceWarning("Datei {0} kann nicht geladen werden: {1}", fileName, ex.Message);

					return false;
				}
			}
			else
			{
				// Unlike the catch above, Clear nulls displayedFileName and raises
				// DisplayedFileChanged with null.
				this.Clear("Keine Vorschau verfügbar");

				return false;
			}
		}

        /// <summary>
        /// Formats that return true always skip the preview handler host and go straight to the
        /// viewer in ShowPreview's switch. MapiMsg uses the host only when
        /// EnableOutlookPreviewHandler is set, and every other format tries the host first.
        /// Examples: Picture gives true and goes to imageBox; Word gives false, so the host is
        /// tried before OlePreviewExtractor.
        /// </summary>
        private static bool IsPreviewHandlerDisabled(KnownFileFormat format)
        {
            switch (format)
            {
                case KnownFileFormat.PlainText:
                case KnownFileFormat.RichText:
                case KnownFileFormat.Html:
                case KnownFileFormat.Eml:
                case KnownFileFormat.Xml:
                case KnownFileFormat.Picture:
                case KnownFileFormat.VallaliaTextDocument:
                    return true;
                case KnownFileFormat.MapiMsg:
                    return !Vallalia.Config.Winmenue.EnableOutlookPreviewHandler;
            }

            return false;
        }

        /// <summary>
        /// Zeigt eine Vorschau der angegebenen Datei an.
        /// </summary>
        /// <param name="fileName">Pfad zur anzuzeigenden Datei.</param>
        /// <returns><c>true</c>, wenn eine Vorschau der Datei verfügbar ist, ansonsten <c>false</c>.</returns>
        /// <exception cref="ArgumentException">Der Parameter <paramref name="fileName"/> ist keine gültige Datei.</exception>
        public bool ShowPreview(string fileName)
        {
            // Both checks run before any state changes, so a bad argument leaves the current
            // preview and displayedFileName untouched.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("Kein Dateiname angegeben.", nameof(fileName));
            }

            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("Datei nicht gefunden.", fileName);
            }

            this.Clear("Vorschau wird erstellt...");
            this.Refresh();

            this.displayedFileName = fileName;
            this.OnDisplayedFileChanged(new DisplayedFileChangedEventArgs(fileName));

            // falls ein E-Mail Dokument geöffnet wird, muss eine laufende Vorschau
            // von einer ggf. schon geöffneten E-Mail abgebrochen werden
            this.mailPreviewBox?.Cancel();

            // Catches whatever escapes GetFileType, the preview handler host or the switch cases
            // without their own handler, such as new Uri, Navigate or StartCreatePreview, and
            // shows the message as status text.
            try
            {
                KnownFileFormat ft = GetFileType(fileName);

                // Previewhandler
                if (!IsPreviewHandlerDisabled(ft) &&
                    this.previewHandlerHost.LoadFile(fileName, false, ft))
                {
                    this.Mode = Modes.PreviewHandler;

                    return true;
                }

                // Reached when the host is disabled for the format or its LoadFile returned false.
                // Each case returns true on success and returns false with a status text when
                // loading throws. A case breaks to the common fallback when its viewer can't be
                // created.
                switch (ft)
                {
                    case KnownFileFormat.PlainText:
                    case KnownFileFormat.RichText:
                        if (this.EnsureRtfBox())
                        {
                            // Reset for each document, so a zoom level left over from the previous
                            // text doesn't carry over. EnsureRtfBox has already cleared the old
                            // content.
                            this.richTextBox.ZoomFactor = 1;

                            try
                            {
                                // Reads the whole file with the process default encoding; a byte
                                // order mark in the file still takes precedence, because
                                // ReadAllText detects it.
                                string text = File.ReadAllText(fileName, Encoding.Default);

                                if (ft == KnownFileFormat.PlainText)
                                {
                                    this.richTextBox.Text = text;
                                }
                                else
                                {
                                    // The Rtf setter throws ArgumentException for text that isn't
                                    // valid RTF, which the catch below turns into a status
                                    // message.
                                    this.richTextBox.Rtf = text;
                                }

                                this.Mode = Modes.RtfBox;

                                return true;
                            }
                            catch (Exception ex)
                            {
                                // Format nicht unterstützt oder Datei beschädigt.
                                this.Text = "Aus der Datei kann nicht gelesen werden (" + ex.Message + ")";
                                this.Mode = Modes.StatusText;

                                return false;
                            }
                        }

                        break;

                    case KnownFileFormat.Word:
                    case KnownFileFormat.OpenOffice:
                    case KnownFileFormat.Excel:
                        // Returns true without setting Mode, so "Vorschau wird erstellt..." stays
                        // visible until OlePreviewExtractor_PreviewComplete shows the image. False
                        // falls through to "Keine Vorschau verfügbar".
                        if (this.olePreviewExtractor.StartCreatePreview(fileName, false))
                        {
                            return true;
                        }

                        break;

                    case KnownFileFormat.Html:
                    case KnownFileFormat.Xml:
                        if (this.EnsureWebBrowser())
                        {
                            // new Uri turns an absolute path into a file URI. A relative path
                            // throws UriFormatException, which the outer catch reports.
                            this.webBrowser.Navigate(new Uri(fileName));
                            this.Mode = Modes.WebBrowser;

                            return true;
                        }

                        break;

                    case KnownFileFormat.VallaliaTextDocument:
                        // False when TXTextControlWrapper.Available is false or construction
                        // failed, and the case then breaks to the common fallback.
                        if (this.EnsureVallaliaTextControl())
                        {
                            try
                            {
                                this.txTextControl.LoadFile(fileName);
                                this.Mode = Modes.VallaliaTextDocument;

                                return true;
                            }
                            catch (Exception ex)
                            {
                                // Datei beschädigt oder TXTextControl kann nicht ausgeführt werden.
                                this.Text = "Das Dokument kann nicht eingelesen werden (" + ex.Message + ")";
                                // Mode is set directly, not through Clear, so the text control
                                // isn't disposed here and the next document reuses it.
                                this.Mode = Modes.StatusText;

                                return false;
                            }
                        }

                        break;

                    case KnownFileFormat.Picture:
                        try
                        {
                            // imageBox is created in InitializeComponent, so no Ensure step is
                            // needed. An image from an earlier ImageBox mode was already disposed
                            // by Clear.
                            this.imageBox.LoadFile(fileName);
                            this.Mode = Modes.ImageBox;

                            return true;
                        }
                        catch (Exception ex)
                        {
                            this.Text = "Die Datei ist beschädigt oder hat ein nicht unterstütztes Format.";
                            this.Mode = Modes.StatusText;
                            Trace.TraceWarning("Datei {0} kann nicht geladen werden: {1}", fileName, ex.Message);

                            return false;
                        }

                    case KnownFileFormat.Eml:
                        if (this.EnsureMailBox())
                        {
                            try
                            {
                                // Returns without setting Mode; OnDisplayMailDone switches to Mail
                                // when the load finishes, or shows an error.
                                this.mailPreviewBox.StartDisplayMail(fileName);

                                return true;
                            }
                            catch (Exception ex)
                            {
                                this.Text = "Die Datei ist beschädigt oder hat ein nicht unterstütztes Format.";
                                this.Mode = Modes.StatusText;
                                Trace.TraceWarning("Datei {0} kann nicht geladen werden: {1}", fileName, ex.Message);

                                return false;
                            }
                        }

                        break;

                    case KnownFileFormat.MapiMsg:
                        if (this.EnsureMsgMailBox())
                        {
                            try
                            {
                                this.msgMailPreviewBox.DisplayMail(fileName);
                                // MsgMail hides containerPanel, because msgMailPreviewBox sits
                                // directly in this control's Controls.
                                this.Mode = Modes.MsgMail;

                                return true;
                            }
                            catch (Exception ex)
                            {
                                this.Text = "Die Datei ist beschädigt oder hat ein nicht unterstütztes Format.";
                                this.Mode = Modes.StatusText;
                                Trace.TraceWarning("Datei {0} kann nicht geladen werden: {1}", fileName, ex.Message);

                                return false;
                            }
                        }

                        break;
                }

                // Common fallback for the cases that break and for formats with no case at all.
                this.Clear("Keine Vorschau verfügbar");

                return false;
            }
            catch (Exception ex)
            {
                // Logged as an error, while the per-format catches log warnings; the message is
                // shown below a heading line.
                Trace.TraceError("Vorschau von {0} konnte nicht erstellt werden: {1}", fileName, ex.Message);
                this.Text = "Vorschau kann nicht angezeigt werden:" + Environment.NewLine + ex.Message;
                this.Mode = Modes.StatusText;

                return false;
            }
        }

        /// <summary>
        /// Entfernt die aktuelle Vorschau.
        /// </summary>
        public void Clear()
        {
            // Keeps whatever status text is current, for example a previous error message, while
            // still resetting the active viewer.
            this.Clear(this.Text);
        }

        /// <summary>
        /// Legt die anzuzeigende Fehlermeldung bzw. Statusmeldung fest.
        /// </summary>
        /// <param name="text">Anzuzeigender Text.</param>
        public void Clear(string text)
        {
            // displayedFileName is nulled first, so a PreviewComplete that arrives later for the
            // old file is discarded.
            this.displayedFileName = null;
            this.Text = text;

            Modes oldMode = this.Mode;
            // Switching to StatusText before raising the event means subscribers already see every
            // viewer hidden.
            this.Mode = Modes.StatusText;

            // Raised on every call, even if no file was displayed before.
            this.OnDisplayedFileChanged(new DisplayedFileChangedEventArgs(null));

            // Only the viewer of the previous mode is reset. RtfBox has no case; its text is
            // removed the next time EnsureRtfBox runs.
            switch (oldMode)
            {
                case Modes.PreviewHandler:
                    this.previewHandlerHost.Clear();
                    break;

                case Modes.WebBrowser:
                    if (this.webBrowser != null && !this.webBrowser.IsDisposed)
                    {
                        // Unloads the page. The IsDisposed check matches EnsureWebBrowser, which
                        // treats a disposed browser as missing.
                        this.webBrowser.Navigate("about:blank");
                    }

                    break;

                case Modes.ImageBox:
                    // Disposes the bitmap as well as detaching it from imageBox.
                    this.ClearImageBox();
                    break;

                case Modes.Mail:
                    // Non-null here, since Mail is set only after EnsureMailBox has succeeded.
                    this.mailPreviewBox.Clear();
                    break;

                case Modes.MsgMail:
                    this.msgMailPreviewBox.Clear();
                    break;

                // The text control is disposed rather than cleared. EnsureVallaliaTextControl
                // builds a new one for the next document.
                case Modes.VallaliaTextDocument:
                    this.txTextControl.Dispose();
                    this.txTextControl = null;
                    break;
            }

            // Repaints so the new status text appears.
            this.Invalidate();
        }

        #region Eigenschaften

        /// <summary>
        /// Gets or sets the border style of the control.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the border style of the control.")]
        [Browsable(true)]
        [DefaultValue(BorderStyle.FixedSingle)]
        public BorderStyle BorderStyle
        {
            // Hides UserControl.BorderStyle. The value is kept in a field and forwarded to
            // containerPanel, which draws the actual border.
            get
            {
                return this.borderStyle;
            }

            set
            {
                this.borderStyle = value;
                this.containerPanel.BorderStyle = value;
            }
        }

        /// <summary>
        /// Gibt den ausgewählten Text als HTML zurück, wenn anzeigbar oder <c>null</c>, wenn kein Text ausgewählt ist.
        /// </summary>
        [Obsolete("Noch nicht verwenden, nicht fertig!")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Selection
        {
            // Only WebBrowser, RtfBox and the two mail modes plus VallaliaTextDocument produce a
            // value; every other mode returns null.
            get
            {
                switch (this.Mode)
                {
                    case Modes.WebBrowser:

                        // The selection object's createRange yields a text range whose htmlText
                        // holds the markup of the selected part.
                        mshtml.IHTMLDocument2 document = this.webBrowser.Document.DomDocument as mshtml.IHTMLDocument2;
                        mshtml.IHTMLSelectionObject selection = document.selection;
                        if (selection != null)
                        {
                            mshtml.IHTMLTxtRange range = selection.createRange() as mshtml.IHTMLTxtRange;
                            if (range != null)
                            {
                                return range.htmlText;
                            }
                        }

                        break;

                    case Modes.RtfBox:
                        // Returns null when nothing is selected; otherwise SelectedRtf gives the
                        // selection as RTF.
                        if (!string.IsNullOrEmpty(this.richTextBox.SelectedText))
                        {
                            return this.richTextBox.SelectedRtf;
                        }

                        break;

                    case Modes.Mail:
                        return this.mailPreviewBox.SelectedHtml;

                    case Modes.MsgMail:
                        return this.msgMailPreviewBox.SelectedHtml;

                    case Modes.VallaliaTextDocument:
                        return this.txTextControl.SelectedHTML;
                }

                return null;
            }
        }

        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob ein Bereich auf einem Bild markiert werden kann, wenn ein Bild dargestellt wird oder legt diesen fest.
        /// </summary>
        [Category("Behavior")]
        [Description("Gibt an, ob ein Bereich auf einem Bild markiert werden kann, wenn ein Bild dargestellt wird.")]
        [DefaultValue(false)]
        public bool AllowImageSelection
        {
            // No field of its own: the value lives entirely on imageBox.
            get
            {
                return this.imageBox.AllowImageSelection;
            }

            set
            {
                this.imageBox.AllowImageSelection = value;
            }
        }

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Drawing.Color" /> that represents the background color of
        /// the control. The default is the value of the
        /// <see cref="P:System.Windows.Forms.Control.DefaultBackColor" /> property.
        /// </returns>
        [DefaultValue(typeof(Color), "Window")]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }

            set
            {
                // Also applied to imageBox. richTextBox takes BackColor only when EnsureRtfBox
                // creates it, so later changes don't reach an existing box.
                base.BackColor = value;
                this.imageBox.BackColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the font of the text displayed by the control. (Geerbt von System.Windows.Forms.Control)
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Font Font
        {
            // Overridden only to hide Font from the designer and editor through the attributes;
            // the getter and setter just pass through.
            get
            {
                return base.Font;
            }

            set
            {
                base.Font = value;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("")]
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(UITypeEditor))]
        public override string Text
        {
            get
            {
                return base.Text;
            }

            set
            {
                // containerPanel is invalidated because Panel_Paint draws this text onto it.
                base.Text = value;
                this.containerPanel.Invalidate();
            }
        }
        #endregion Eigenschaften

        /// <summary>
        /// Löst das Resize-Ereignis aus.
        /// </summary>
        /// <param name="e">Ein <see cref="T:System.EventArgs" />, das die Ereignisdaten enthält.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // The status text is centered in the client area, so a size change needs a repaint
            // only while it is showing.
            if (this.Mode == Modes.StatusText)
            {
                this.containerPanel.Invalidate();
            }
        }

        /// <summary>
        /// Löst das <see cref="PreviewBox.DisplayedFileChanged"/>-Ereignis aus.
        /// </summary>
        /// <param name="e">Ein <see cref="DisplayedFileChangedEventArgs"/>, das die Ereignisdaten enthält.</param>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> ist <c>null</c>.</exception>
        protected virtual void OnDisplayedFileChanged(DisplayedFileChangedEventArgs e)
        {
            // A null argument throws. ?.Invoke skips the call when there are no subscribers.
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            this.DisplayedFileChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Tritt auf, wenn das Steuerelement neu gezeichnet wird.
        /// </summary>
        /// <param name="sender">Die Quelle des Ereignisses.</param>
        /// <param name="e">Ein <see cref="PaintEventArgs"/>, der die Ereignisdaten enthält.</param>
        private void Panel_Paint(object sender, PaintEventArgs e)
        {
            // Reads the field directly. The text is centered in the PreviewBox's ClientRectangle,
            // not the panel's, using the panel's Graphics.
            if (this.mode == Modes.StatusText)
            {
                if (e != null)
                {
                    // The StringFormat is disposed after drawing by the using block.
                    using (StringFormat sf = new StringFormat())
                    {
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;
                        e.Graphics.DrawString(this.Text, this.Font, SystemBrushes.ControlText, this.ClientRectangle, sf);
                    }
                }
            }
        }

        /// <summary>
        /// The image is detached before it is disposed, so imageBox never holds a disposed image.
        /// Does nothing while imageBox is null.
        /// </summary>
        private void ClearImageBox()
        {
            if (this.imageBox != null)
            {
                Image img = this.imageBox.Image;
                this.imageBox.Image = null;
                img?.Dispose();
            }
        }

        /// <summary>
        /// Setting the mode makes exactly one viewer visible. Example: RtfBox hides
        /// previewHandlerHost and imageBox, shows richTextBox and leaves containerPanel visible.
        /// </summary>
        private Modes Mode
        {
            get
            {
                return this.mode;
            }

            set
            {
                this.previewHandlerHost.Visible = value == Modes.PreviewHandler;
                this.imageBox.Visible = value == Modes.ImageBox;

                // The lazily created viewers are touched only if they exist; a viewer created
                // later starts in its default state until the next Mode assignment.
                if (this.webBrowser != null)
                {
                    this.webBrowser.Visible = value == Modes.WebBrowser;
                }

                if (this.richTextBox != null)
                {
                    this.richTextBox.Visible = value == Modes.RtfBox;
                }

                if (this.mailPreviewBox != null)
                {
                    this.mailPreviewBox.Visible = value == Modes.Mail;
                }

                if (this.msgMailPreviewBox != null)
                {
                    this.msgMailPreviewBox.Visible = value == Modes.MsgMail;
                }

                if (this.txTextControl != null)
                {
                    this.txTextControl.Visible = value == Modes.VallaliaTextDocument;
                }

                // Hidden for the two mail modes, whose boxes are children of this control rather
                // than of the panel.
                this.containerPanel.Visible = value != Modes.Mail && value != Modes.MsgMail;

                this.mode = value;

                // Repaints, so the status text appears or disappears together with the mode
                // change.
                this.Invalidate();
            }
        }

        /// <summary>
        /// An existing browser is reused unless it has been disposed. Drop, context menu and
        /// shortcuts are disabled, and script errors are suppressed. On failure the error is logged
        /// and false returned.
        /// </summary>
        private bool EnsureWebBrowser()
        {
            if (this.webBrowser != null && !this.webBrowser.IsDisposed)
            {
                return true;
            }

            try
            {
                this.webBrowser = new WebBrowser
                {
                    Location = new Point(0, 0),
                    Dock = DockStyle.Fill,
                    AllowWebBrowserDrop = false,
                    IsWebBrowserContextMenuEnabled = false,
                    ScriptErrorsSuppressed = true,
                    WebBrowserShortcutsEnabled = false
                };

                this.containerPanel.Controls.Add(this.webBrowser);

                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceError("WebBrowser kann nicht erstellt werden: {0}", ex.Message);

                return false;
            }
        }

        /// <summary>
        /// An existing box is cleared here rather than in Clear. A new one is read-only, borderless
        /// and takes the current BackColor once.
        /// </summary>
        private bool EnsureRtfBox()
        {
            if (this.richTextBox != null)
            {
                this.richTextBox.Clear();

                return true;
            }

            try
            {
                this.richTextBox = new RichTextBox
                {
                    BorderStyle = BorderStyle.None,
                    ReadOnly = true,
                    Dock = DockStyle.Fill,
                    BackColor = this.BackColor
                };

                this.containerPanel.Controls.Add(this.richTextBox);

                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceError("RichTextBox kann nicht erstellt werden: {0}", ex.Message);

                return false;
            }
        }

        /// <summary>
        /// DisplayMailDone is subscribed only once, when the box is created. The box goes into
        /// this.Controls, so it is disposed with the other child controls rather than through
        /// components.
        /// </summary>
        private bool EnsureMailBox()
        {
            if (this.mailPreviewBox != null)
            {
                return true;
            }

            try
            {
                this.mailPreviewBox = new MailPreviewBox
                {
                    Dock = DockStyle.Fill
                };

                this.mailPreviewBox.DisplayMailDone += this.OnDisplayMailDone;

                this.Controls.Add(this.mailPreviewBox);

                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceError("MailPreviewBox kann nicht geladen werden: {0}", ex.Message);

                return false;
            }
        }

        /// <summary>
        /// Same pattern as EnsureMailBox but without a completion event, since the MSG path in
        /// ShowPreview sets Mode itself.
        /// </summary>
        private bool EnsureMsgMailBox()
        {
            if (this.msgMailPreviewBox != null)
            {
                return true;
            }

            try
            {
                this.msgMailPreviewBox = new MsgPreviewBox
                {
                    Dock = DockStyle.Fill
                };

                this.Controls.Add(this.msgMailPreviewBox);

                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Msg-MailPreviewBox kann nicht geladen werden: {0}", ex.Message);

                return false;
            }
        }

        /// <summary>
        /// When Available is false the wrapper isn't constructed at all. Its Control goes into the
        /// panel, and the wrapper itself joins components so that Dispose releases it.
        /// </summary>
        private bool EnsureVallaliaTextControl()
        {
            if (this.txTextControl != null)
            {
                return true;
            }

            if (!TXTextControlWrapper.Available)
            {
                return false;
            }

            try
            {
                this.txTextControl = new TXTextControlWrapper
                {
                    Dock = DockStyle.Fill
                };
                this.containerPanel.Controls.Add(this.txTextControl.Control);
                this.components.Add(this.txTextControl);

                return true;
            }
            catch (TargetInvocationException tie)
            {
                if (tie.InnerException != null)
                {
                    // The inner exception carries the actual cause, so it is logged instead of the
                    // wrapping TargetInvocationException when present.
                    Trace.TraceError("VallaliaTextControl kann nicht geladen werden: {0}", tie.InnerException.ToString());
                }
                else
                {
                    Trace.TraceError("VallaliaTextControl kann nicht geladen werden: {0}", tie.ToString());
                }

                return false;
            }
            catch (Exception ex)
            {
                Trace.TraceError("VallaliaTextControl kann nicht geladen werden: {0}", ex.ToString());

                return false;
            }
        }

        /// <summary>
        /// A cancelled load is ignored, because a later ShowPreview has already taken over the
        /// display. An error clears to a status message and nulls displayedFileName; success shows
        /// the mail box.
        /// </summary>
        private void OnDisplayMailDone(object sender, DisplayMailDoneEventArgs e)
        {
            if (e.Cancelled)
            {
                return;
            }

            if (e.Error != null)
            {
                this.Clear("Die Datei ist beschädigt oder hat ein nicht unterstütztes Format.");
                Trace.TraceWarning("Datei {0} kann nicht geladen werden: {1}", e.FileName, e.Error.Message);

                return;
            }

            this.Mode = Modes.Mail;
        }

        /// <summary>
        /// Stale results are dropped: if a.docx was requested and b.docx is being shown when a.docx
        /// completes, the strings differ and a.docx's image is disposed. The comparison is ordinal
        /// and case-sensitive.
        /// </summary>
        private void OlePreviewExtractor_PreviewComplete(object sender, PreviewCompleteEventArgs e)
        {
            if (string.Equals(this.displayedFileName, e.FileName))
            {
                // The previous image is disposed before the new one is assigned, so switching
                // between documents leaks no bitmaps.
                this.ClearImageBox();
                this.imageBox.Image = e.Preview;
                this.Mode = Modes.ImageBox;
            }
            else
            {
                e.Preview?.Dispose();
            }
        }

        /// <summary>
        /// Registriert die Steuerung als COM-Komponente.
        /// </summary>
        /// <param name="t">COM-Typ.</param>
        /// <exception cref="ArgumentNullException">Der Parameter <paramref name="t"/> ist <c>null</c>.</exception>
        /// <exception cref="Vallalia.Interop.ControlNotFoundException">Steuerung konnte keiner Basisklasse zugeordnet werden.</exception>
        /// <exception cref="System.Security.SecurityException">Zugriff auf HKCR verweigert; keine Verwaltungsrechte.</exception>
        /// <exception cref="UnauthorizedAccessException">Zugriff auf HKCR verweigert; keine Verwaltungsrechte.</exception>
        [ComRegisterFunction, EditorBrowsable(EditorBrowsableState.Never)]
        private static void Register(Type t)
        {
            try
            {
                // Called during COM registration. The message is written to the error stream and
                // the exception is rethrown with its stack intact.
                ActiveXRegistration.RegisterControl(t, WebBrowserVersion.IE11);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Hebt die Registration der COM-Komponente auf.
        /// </summary>
        /// <param name="t">COM-Typ.</param>
        /// <exception cref="ArgumentNullException">Der Parameter <paramref name="t"/> ist <c>null</c>.</exception>
        /// <exception cref="Vallalia.Interop.ControlNotFoundException">Steuerung konnte keiner Basisklasse zugeordnet werden.</exception>
        /// <exception cref="System.Security.SecurityException">Zugriff auf HKCR verweigert; keine Verwaltungsrechte.</exception>
        /// <exception cref="UnauthorizedAccessException">Zugriff auf HKCR verweigert; keine Verwaltungsrechte.</exception>
        [ComUnregisterFunction, EditorBrowsable(EditorBrowsableState.Never)]
        private static void Unregister(Type t)
        {
            try
            {
                // Counterpart of Register; the message goes to standard output before the rethrow.
                ActiveXRegistration.UnregisterControl(t);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// COM callers pass OLE color integers; ColorTranslator converts them, so Color.Red becomes
        /// 255 and 255 becomes red again.
        /// </summary>
        int IComPreviewBox.BackColor
        {
            get
            {
                return System.Drawing.ColorTranslator.ToOle(this.BackColor);
            }
            set
            {
                this.BackColor = System.Drawing.ColorTranslator.FromOle(value);
            }
        }

        /// <summary>
        /// COM has no overloads, so null selects the overload that keeps the current status text.
        /// </summary>
        void IComPreviewBox.Clear(string text)
        {
            if (text == null)
            {
                this.Clear();
            }
            else
            {
                this.Clear(text);
            }
        }

        /// <summary>
        /// The integer maps onto the BorderStyle enum: 0 None, 1 FixedSingle, 2 Fixed3D.
        /// </summary>
        int IComPreviewBox.BorderStyle
        {
            get
            {
                return (int)this.BorderStyle;
            }
            set
            {
                this.BorderStyle = (BorderStyle)value;
            }
        }

        [DebuggerNonUserCode]
        private void EnableVisualStyles()
        {
            // SetCompatibleTextRenderingDefault throws InvalidOperationException once the
            // application has created a window. That case is swallowed, so setup still works when
            // the control is created later in a running application.
            if (!visualStylesEnabled)
            {
                visualStylesEnabled = true;
                Application.EnableVisualStyles();
                try
                {
                    Application.SetCompatibleTextRenderingDefault(false);
                }
                catch (InvalidOperationException) { }
            }
        }

        /// <summary>
        /// Gibt die von der Instanz verwendeten Ressourcen frei.
        /// </summary>
        /// <param name="disposing"><c>true</c> um sowohl verwaltete als auch nicht verwaltete Ressourcen freizugeben; <c>false</c> um nur nicht verwaltete Ressourcen freizugeben.</param>
        protected override void Dispose(bool disposing)
        {
            // The image is disposed explicitly, since imageBox only holds a reference to it.
            // components then disposes imageBox, previewHandlerHost, olePreviewExtractor and any
            // text control.
            Image img = this.imageBox.Image;
            if (disposing && img != null)
            {
                this.imageBox.Image = null;
                img.Dispose();
            }

            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// components is created first, so every component built after it registers there. imageBox
        /// starts hidden, and previewHandlerHost stays visible until the constructor sets Mode.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.imageBox = new ImageBox(this.components);
            this.previewHandlerHost = new PreviewHandlerHost(this.components);
            this.olePreviewExtractor = new OlePreviewExtractor(this.components);
            this.containerPanel = new VisualStylePanel();
            this.containerPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // imageBox
            //
            this.imageBox.Dock = DockStyle.Fill;
            this.imageBox.Location = new Point(1, 1);
            this.imageBox.MinimumSize = new Size(365, 100);
            this.imageBox.Name = "imageBox";
            this.imageBox.Size = new Size(391, 274);
            this.imageBox.TabIndex = 1;
            this.imageBox.Visible = false;
            //
            // previewHandlerHost
            //
            this.previewHandlerHost.BackColor = SystemColors.Window;
            this.previewHandlerHost.Dock = DockStyle.Fill;
            this.previewHandlerHost.Location = new Point(1, 1);
            this.previewHandlerHost.Name = "previewHandlerHost";
            this.previewHandlerHost.Size = new Size(391, 274);
            this.previewHandlerHost.TabIndex = 0;
            this.previewHandlerHost.Text = "previewHandlerHost1";
            //
            // olePreviewExtractor
            //
            this.olePreviewExtractor.PreviewComplete += new EventHandler<PreviewCompleteEventArgs>(this.OlePreviewExtractor_PreviewComplete);
            //
            // containerPanel
            //
            this.containerPanel.BorderStyle = BorderStyle.FixedSingle;
            this.containerPanel.Controls.Add(this.imageBox);
            this.containerPanel.Controls.Add(this.previewHandlerHost);
            this.containerPanel.Dock = DockStyle.Fill;
            this.containerPanel.Location = new Point(0, 0);
            this.containerPanel.Name = "containerPanel";
            this.containerPanel.Size = new Size(393, 276);
            this.containerPanel.TabIndex = 2;
            this.containerPanel.Paint += new PaintEventHandler(this.Panel_Paint);
            //
            // PreviewBox
            //
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.containerPanel);
            this.Name = "PreviewBox";
            this.Size = new Size(393, 276);
            this.containerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

namespace Vallalia.Kanzlei.Text.Tx20
{
  using System;
  using System.IO;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Diagnostics.CodeAnalysis;
  using System.Drawing;
  using System.Drawing.Printing;
  using System.Windows.Forms;
  using TXTextControl;

  using Vallalia.Kanzlei.Text.Tx20.Dialogs;
  using System.Drawing.Design;

  /// <summary>
  /// Provides multiple document text box functionality and rich text formatting for Windows applications.
  /// </summary>
  [LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
  [System.ComponentModel.DesignerCategory("code")]
  internal class InternalTextControl : TextControl, ITxTextControl, ITxServerTextControl, ITextControlBase
  {
    #region Fields

    private HeaderFooter activeHeaderFooter;
    private TextFrame activeTextFrame;
    private bool textFieldsDeleteable;
    private bool documentTargetAreaEditable;
    private bool documentTargetAreaCheckChanged;
    private bool fullPasteEnabled;
    private TextFieldEventArgs activeTextField;
    private bool keyHandled;
    private bool spellCheckerEnabled;
    private bool hyphenationEnabled;
    private bool spellDictionariesFoldersChecked;
    private bool spellHyphenationListsFoldersChecked;
    private TXTextControl.Proofing.TXSpellChecker spellChecker;
    private int dpiX;
    private int dpiY;
    private float dpiGraphicsX;
    private float dpiGraphicsY;

    #endregion

    #region Events
    private event System.EventHandler iTxTextFieldEntered;

    /// <summary>
    /// Occurs when the current input position has been moved to a position that belongs to a text field.
    /// </summary>
    [Description("Occurs when the current input position has been moved to a position that belongs to a text field.")]
    event System.EventHandler ITxTextControl.TextFieldEntered
    {
      add
      {
        this.iTxTextFieldEntered += value;
      }
      remove
      {
        this.iTxTextFieldEntered -= value;
      }
    }

    private event System.EventHandler iTxTextFieldLeft;
    /// <summary>
    /// Occurs when the current input position has left a text field.
    /// </summary>
    [Description("Occurs when the current input position has left a text field.")]
    event System.EventHandler ITxTextControl.TextFieldLeft
    {
      add
      {
        this.iTxTextFieldLeft += value;
      }
      remove
      {
        this.iTxTextFieldLeft -= value;
      }
    }

    /// <summary>
    /// Das Ereignis wird ausgelöst bevor ein oder mehrere Bausteine entfernt werden sollen.
    /// </summary>
    [Description("Das Ereignis wird ausgelöst bevor ein oder mehrere Bausteine entfernt werden sollen.")]
    public event EventHandler<BeforeDeleteBausteinEventArgs> BeforeDeleteBaustein;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the TextControl class.
    /// </summary>
    public InternalTextControl()
      : this(LicenseHelper.SetTextControlLicenseKey())
    {
    }

    private bool checkFocus = true;
    private bool checkChanged = true;

    /// <summary>
    /// The public constructor computes the license argument before this constructor runs, and so
    /// before the TextControl base constructor runs. The license key is therefore set before the
    /// base control initialises.
    /// </summary>
    private InternalTextControl(string licenseCheck)
    {
      // Screen DPI is read once at construction. The conversions below use these values for the
      // lifetime of the control.
      using (System.Drawing.Graphics graphics = this.CreateGraphics())
      {
        this.dpiGraphicsX = graphics.DpiX;
        this.dpiGraphicsY = graphics.DpiY;

        // dpiX and dpiY hold twips per screen pixel, from 1440 twips per inch divided by pixels
        // per inch. At 96 dpi this is 1440 / 96 = 15. The cast truncates, so at 144 dpi the result
        // is exactly 10, and at 120 dpi it is 12.
        this.dpiX = (int)(1440.0f / dpiGraphicsX);
        this.dpiY = (int)(1440.0f / dpiGraphicsY);
      }

      this.keyHandled = false;
      this.textFieldsDeleteable = true;
      this.documentTargetAreaEditable = true;

      // Defaults for new documents are A4 (210 x 297 mm) in millimetres, editable, in page layout
      // view.
      this.HeaderFooterActivationStyle = HeaderFooterActivationStyle.ShowContentAndMarkers;
      this.PageUnit = MeasuringUnit.Millimeter;
      this.PageSize = new PageSize(210, 297);
      this.EditMode = EditMode.ReadWrite;
      this.ViewMode = ViewMode.PrintLayout;

      // An empty context menu is assigned. OnTextContextMenuOpening also cancels the built-in
      // menu.
      this.ContextMenuStrip = new ContextMenuStrip();
    }

    #endregion

    #region ITxTextControl properties

    /// <summary>
    /// Gets or sets the ButtonBar that is attached to a TextControl.
    /// </summary>
    ITxButtonBar ITxTextControl.ButtonBar
    {
      get
      {
        return base.ButtonBar as InternalButtonBar;
      }

      set
      {
        base.ButtonBar = value as InternalButtonBar;
      }
    }

    /// <summary>
    /// Gets or sets the RulerBar that is attached to a TextControl.
    /// </summary>
    ITxRulerBar ITxTextControl.RulerBar
    {
      get
      {
        return base.RulerBar as InternalRulerBar;
      }

      set
      {
        base.RulerBar = value as InternalRulerBar;
      }
    }

    /// <summary>
    /// Gets or sets the vertial RulerBar that is attached to a TextControl.
    /// </summary>
    ITxRulerBar ITxTextControl.VerticalRulerBar
    {
      get
      {
        return base.VerticalRulerBar as InternalRulerBar;
      }

      set
      {
        base.VerticalRulerBar = value as InternalRulerBar;
      }
    }

    /// <summary>
    /// Gets or sets the StatusBar that is attached to the TextControl.
    /// </summary>
    ITxStatusBar ITxTextControl.StatusBar
    {
      get
      {
        return base.StatusBar as InternalStatusBar;
      }

      set
      {
        base.StatusBar = value as InternalStatusBar;
      }
    }

    #endregion

    #region ITxServerTextControl properties

    /// <summary>
    /// Represents the current text selection in the text control's main document body.
    /// Changes of the text selection will always be applied to the main document body
    /// and only if the input position is within the main document body.
    /// </summary>
    ITxSelection ITxServerTextControl.Selection
    {
      get
      {
        return new InternalSelection(base.Selection);
      }
    }

    /// <summary>
    /// Represents the current input position of the text insertion mark including
    /// the page and the text scope.
    /// </summary>
    ITxInputPosition ITxServerTextControl.InputPosition
    {
      get
      {
        return new InternalInputPosition(base.InputPosition);
      }
    }

    /// <summary>
    /// Gets or sets the page size of the page format in twips.
    /// The measuring unit is switched temporarily while the values are read or written.
    /// </summary>
    System.Drawing.Size ITxServerTextControl.PageSize
    {
      get
      {
        // Size is read in twips regardless of the current unit. The unit is switched only for the
        // read and then restored.
        MeasuringUnit measuringUnit = this.PageUnit;
        this.PageUnit = MeasuringUnit.Twips;

        Size size = new Size((int)this.PageSize.Width, (int)this.PageSize.Height);

        this.PageUnit = measuringUnit;

        return size;
      }

      set
      {
        // The value is interpreted as twips. The user's unit is restored afterwards, and
        // TextControl converts the stored size back into it.
        MeasuringUnit measuringUnit = this.PageUnit;
        this.PageUnit = MeasuringUnit.Twips;

        this.PageSize = new PageSize(value.Width, value.Height);

        this.PageUnit = measuringUnit;
      }
    }

    /// <summary>
    /// Defines the page margins all margins except PageMargins.Gutter are printable area margins.
    /// In the PDF and print functions the document content will be positioned on the printable area
    /// of the document Page. The Horizontal and VerticalPosition of Images,
    /// TextFrames and TextBoxes are between the printable area see images at PrintableArea.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    System.Drawing.Printing.Margins ITxServerTextControl.PageMargins
    {
      get
      {
        MeasuringUnit measuringUnit = this.PageUnit;
        this.PageUnit = MeasuringUnit.Twips;

        Margins margins = new Margins((int)this.PageMargins.Left, (int)this.PageMargins.Right, (int)this.PageMargins.Top, (int)this.PageMargins.Bottom);

        this.PageUnit = measuringUnit;

        return margins;
      }

      set
      {
        MeasuringUnit measuringUnit = this.PageUnit;
        this.PageUnit = MeasuringUnit.Twips;

        // PageMargins takes left, top, right, bottom, while Margins is built as left, right, top,
        // bottom. The arguments are reordered to keep each side mapped to the same side.
        this.PageMargins = new PageMargins(value.Left, value.Top, value.Right, value.Bottom);

        this.PageUnit = measuringUnit;
      }
    }

    /// <summary>
    /// Delegate für das DocumentLinkClicked Ereignis
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    TxDocumentLinkClickedCallback ITxTextControl.DocumentLinkClickedCallback
    {
      get
      {
        return this.documentLinkClickedCallback;
      }

      set
      {
        this.documentLinkClickedCallback = value;
      }
    }
    private TxDocumentLinkClickedCallback documentLinkClickedCallback;
    /// <summary>
    /// Delegate für das BeforeRebuildTargetArea Ereignis
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    TxBeforeRebuildTargetAreaCallback ITxServerTextControl.BeforeRebuildTargetAreaCallback
    {
      get
      {
        return this.beforeRebuildTargetAreaCallback;
      }

      set
      {
        this.beforeRebuildTargetAreaCallback = value;
      }
    }
    private TxBeforeRebuildTargetAreaCallback beforeRebuildTargetAreaCallback;

    #endregion

    #region InternalTextcontrol properties

    /// <summary>
    /// Gets or sets a value indicating whether the active document is read-only.
    /// </summary>
    [DefaultValue(false)]
    public bool ReadOnly
    {
      get
      {
        // Any mode other than ReadWrite counts as read-only. Setting false always restores
        // ReadWrite.
        return this.EditMode != TXTextControl.EditMode.ReadWrite;
      }

      set
      {
        if (value == true)
        {
          this.EditMode = TXTextControl.EditMode.ReadOnly;
        }
        else
        {
          this.EditMode = TXTextControl.EditMode.ReadWrite;
        }
      }
    }

    /// <summary>
    /// Normale Ansicht
    /// </summary>
    [DefaultValue(false)]
    public bool ViewNormal
    {
      get
      {
        return this.ViewMode == ViewMode.Normal ? true : false;
      }

      set
      {
        if (value == true)
        {
          this.ViewMode = ViewMode.Normal;
        }
        else
        {
          // Turning Normal view off always selects the page layout view.
          this.ViewMode = ViewMode.PrintLayout;
        }
      }
    }

    /// <summary>
    /// Returns the TXTextControl.HeaderFooter object that is the active header or footer that contains
    /// the input position. Header and footer inherits the setting of Active.NullIfNotFound, which can be
    /// modified temporarily using the getter and setter methods. On read-only header and footer the Selection method is not other values as CanRead.
    /// </summary>
    public HeaderFooter ActiveHeaderFooter
    {
      get
      {
        return this.activeHeaderFooter;
      }
    }

    /// <summary>
    /// Returns the TXTextControl.HeaderFooter object that is the active header or footer that contains
    /// the input position. Header and footer inherits the setting of Active.NullIfNotFound, which can be
    /// modified temporarily using the getter and setter methods. On read-only header and footer the Selection method is not other values as CanRead.
    /// </summary>
    ITxHeaderFooter ITxTextControl.ActiveHeaderFooter
    {
      get
      {
        // A new wrapper is created on every read. Null means no header or footer is active.
        if (this.activeHeaderFooter == null)
        {
          return null;
        }

        return new InternalHeaderFooter(this.activeHeaderFooter);
      }
    }

    /// <summary>
    /// Returns the TXTextControl.TextFrame object that is the active text frame that contains
    /// the input position. Text frame inherits the setting of Active.NullIfNotFound, which can be
    /// modified temporarily using the getter and setter methods. On read-only text frame the Selection method is not other values as CanRead.
    /// </summary>
    public TextFrame ActiveTextFrame
    {
      get
      {
        return this.activeTextFrame;
      }
    }

    /// <summary>
    /// Returns the TXTextControl.TextFrame object that is the active text frame that contains
    /// the input position. Text frame inherits the setting of Active.NullIfNotFound, which can be
    /// modified temporarily using the getter and setter methods. On read-only text frame the Selection method is not other values as CanRead.
    /// </summary>
    ITxTextFrame ITxTextControl.ActiveTextFrame
    {
      get
      {
        if (this.activeTextFrame == null)
        {
          return null;
        }

        return new InternalTextFrame(this.activeTextFrame);
      }
    }

    /// <summary>
    /// Returns the TXTextControl.TextField object that is the active text field at the input position.
    /// This includes header/footer, text frames text fields and also table header rows text fields, etc.
    /// It does not include sub text fields.
    /// </summary>
    public TextField ActiveTextField
    {
      get
      {
        if (this.activeTextField != null)
        {
          return this.activeTextField.TextField;
        }
        return null;
      }
    }

    /// <summary>
    /// Returns the TXTextControl.TextField object that is the active text field at the input position.
    /// This includes header/footer, text frames text fields and also table header rows text fields, etc.
    /// It does not include sub text fields.
    /// </summary>
    ITxTextField ITxTextControl.ActiveTextField
    {
      get
      {
        if (this.activeTextField == null)
        {
          return null;
        }

        // The stored event args can hold a null field, and that is also reported as null.
        if (this.activeTextField.TextField == null)
        {
          return null;
        }

        return new InternalTextField(this.activeTextField.TextField);
      }
    }

    /// <summary>
    /// Represents the section collection and provides access to each section by index. A section collection
    /// represents the total amount of document sections in the text control.
    /// Please note that sections cannot be removed from the SectionCollection. When the TXTextControl.SectionCollection:Remove expose
    /// the fact that sections inherits the format of the previous section if the ParentSection property is
    /// set to TXTextControl.TextControl.Sections.TXTextControl.SectionCollection.ParentSection.None it can be easily
    /// misunderstood. The remove function does not delete a section and the changes are applied to the new
    /// parent section of the given section inheritance.
    /// </summary>
    ITxSectionCollection ITxServerTextControl.Sections
    {
      get
      {
        return new InternalSectionCollection(this, this.Sections); ;
      }
    }

    /// <summary>
    /// Liefert alle ExtendedTextFields zurück; d. h Felder in Kopf-/Fußzeilen, Textrahmen, Tabellen.
    /// </summary>
    public System.Collections.Generic.IEnumerable<TXTextControl.TextField> ExtendedTextFields
    {
      get
      {
        return Tools.GetExtendedTextFields(this);
      }
    }

    System.Collections.Generic.IEnumerable<ITxTextField> ITxServerTextControl.ExtendedTextFields
    {
      get { foreach (TextField @field in ExtendedTextFields) { yield return new InternalTextField(@field); } }
    }

    /// <summary>
    /// Represents all FormFieldTextFields in the document body. You can also receive the form fields within header, footer or text frames using the TXTextControl.TextControl.ActiveHeaderFooter:TXTextControl.HeaderFooter.TextFields or TXTextControl.TextControl.ActiveTextFrame:TXTextControl.TextFrame.TextFields method.
    /// </summary>
    ITxTextFieldCollection ITxServerTextControl.TextFields
    {
      get
      {
        return new InternalTextFieldCollection(this.TextFields);
      }
    }

    /// <summary>
    /// Represents the document links within the text control including external links.
    /// Document links are fields starting with the name LNK. The text field name and even it's content can be freely defined.
    /// </summary>
    ITxDocumentLinkCollection ITxServerTextControl.DocumentLinks
    {
      get
      {
        return new InternalDocumentLinkCollection(this.DocumentLinks);
      }
    }

    /// <summary>
    /// Represents all formfield target regions within the text control. Document targets are fields starting
    /// with the name TRG and are handled exclusively like formfields.
    /// </summary>
    ITxDocumentTargetCollection ITxServerTextControl.DocumentTargets
    {
      get
      {
        return new InternalDocumentTargetCollection(this.DocumentTargets);
      }
    }

    /// <summary>
    /// Represents all tables within a document.
    /// </summary>
    ITxTableCollection ITxServerTextControl.Tables
    {
      get
      {
        return new InternalTableCollection(this.Tables, this);
      }
    }

    /// <summary>
    /// Represents the image collection within the text control including all headers, footers and text frames.
    /// The iamge collection represents all images with their margin or the inline image which is enclosed within the corresponding text lines.
    /// </summary>
    ITxImageCollection ITxServerTextControl.Images
    {
      get
      {
        return new InternalImageCollection(this.Images);
      }
    }

    /// <summary>
    /// Represents the header and footer collection of the text control.
    /// </summary>
    ITxHeaderFooterCollection ITxServerTextControl.HeadersAndFooters
    {
      get
      {
        return new InternalHeaderFooterCollection(this.HeadersAndFooters);
      }
    }

    /// <summary>
    /// Represents all lines in the text control including all headers, footers and text frames.
    /// Please use the line origin to get word-wrapped lines.
    /// </summary>
    ITxLineCollection ITxServerTextControl.Lines
    {
      get
      {
        return new InternalLineCollection(this.Lines);
      }
    }

    /// <summary>
    /// Represents the current paragraph format at the input position.
    /// Please note that only the paragraph mark affects the paragraph format.
    /// </summary>
    ITxParagraphFormat ITxServerTextControl.ParagraphFormat
    {
      get
      {
        return new InternalParagraphFormat(this.ParagraphFormat);
      }
    }

    /// <summary>
    /// Represents all characters in the text control including all headers, footers and text frames.
    /// </summary>
    ITxTextCharCollection ITxServerTextControl.TextChars
    {
      get
      {
        return new InternalTextCharCollection(this.TextChars);
      }
    }

    /// <summary>
    /// Represents the text frame and anchored frame collection within the text control including
    /// all headers, footers and text frames.
    /// </summary>
    ITxTextFrameCollection ITxServerTextControl.TextFrames
    {
      get
      {
        return new InternalTextFrameCollection(this.TextFrames);
      }
    }

    /// <summary>
    /// Ist Lineal horizontal oder vertikal sichtbar oder nicht
    /// </summary>
    public bool RulerBarsVisible
    {
      get
      {
        return (this.RulerBar != null && this.RulerBar.Visible) || (this.VerticalRulerBar != null && this.VerticalRulerBar.Visible);
      }

      set
      {
        if (this.RulerBar != null)
        {
          this.RulerBar.Visible = value;
        }

        if (this.VerticalRulerBar != null)
        {
          this.VerticalRulerBar.Visible = value;
        }
      }
    }

    /// <summary>
    /// Können Textfelder gelöscht werden.
    /// </summary>
    public bool TextFieldsDeleteable
    {
      get
      {
        return this.textFieldsDeleteable;
      }

      set
      {
        this.textFieldsDeleteable = value;
      }
    }

    /// <summary>
    /// Bausteinbereiche editierbar
    /// </summary>
    [DefaultValue(true)]
    public bool DocumentTargetAreaEditable
    {
      get
      {
        return this.documentTargetAreaEditable;
      }

      set
      {
        // The bars and markers are refreshed only when the value actually changes and area
        // checking is on. Otherwise only the flag is stored.
        if (this.documentTargetAreaEditable != value)
        {
          this.documentTargetAreaEditable = value;

          if (this.DocumentTargetAreaCheckChanged)
          {
            this.EnableBars(!this.BlockedArea, false);
            this.Invalidate();
          }
        }
      }
    }

    /// <summary>
    /// Bausteinbereiche prüfen
    /// </summary>
    [DefaultValue(false)]
    public bool DocumentTargetAreaCheckChanged
    {
      get
      {
        return this.documentTargetAreaCheckChanged;
      }

      set
      {
        this.documentTargetAreaCheckChanged = value;
      }
    }

    /// <summary>
    /// Ob Einfügen vollständig zugelassen ist (RTF, Bilder, etc.)
    /// </summary>
    [DefaultValue(false)]
    [Category("Data")]
    [Description("Ob Einfügen vollständig zugelassen ist (RTF, Bilder, etc.)")]
    public bool FullPasteEnabled
    {
      get
      {
        return this.fullPasteEnabled;
      }

      set
      {
        this.fullPasteEnabled = value;
      }
    }

    /// <summary>
    /// Ist der Bereich an der aktuellen Cursorposition geschützt?
    /// </summary>
    [Browsable(false)]
    public bool BlockedArea
    {
      get
      {
        if (this.EditMode != EditMode.ReadWrite)
        {
          return true;
        }

        // A position is protected when the control is not in ReadWrite mode. It is also protected
        // when target areas are locked and the selection touches at least one target area.
        return !this.DocumentTargetAreaEditable && this.GetSelectedTargetAreas().Count > 0;
      }
    }

    /// <summary>
    /// Ist der Mausbereich an der aktuellen Cursorposition geschützt?
    /// </summary>
    [Browsable(false)]
    public bool BlockedAreaMouse
    {
      get
      {
        if (this.EditMode != EditMode.ReadWrite)
        {
          return true;
        }

        // Same rule as BlockedArea, but tested at the character under the mouse pointer.
        return !this.DocumentTargetAreaEditable && this.GetMouseTargetAreas().Count > 0;
      }
    }

    /// <summary>
    /// Legt die aktuelle Bildschirmposition fest. (ohne Kopfbereich)
    /// </summary>
    public Point ExtendedScrollLocation
    {
      set
      {
        // The top margin is taken from the current section in inches, truncated to an integer, and
        // subtracted from the Y value.
        int offsetY = (int)this.Sections.GetItem().Format.PageMargins.Top;
        if (this.PageUnit != MeasuringUnit.Inch)
        {
          var mu = this.PageUnit;
          this.PageUnit = MeasuringUnit.Inch;
          offsetY = (int)this.Sections.GetItem().Format.PageMargins.Top;
          this.PageUnit = mu;
        }

        this.ScrollLocation = new Point(value.X, value.Y - offsetY);
      }
    }

    /// <summary>
    /// Get Seitengröße einer Section
    /// </summary>
    public System.Drawing.Size SectionSize
    {
      get { return Tools.GetSectionSize(this); }
    }

    /// <summary>
    /// Retrieves PDF related information from a TextControl.
    /// </summary>
    ITxPageCollection ITxServerTextControl.GetPages()
    {
      return new InternalPageCollection(this.GetPages());
    }

    #endregion

    #region Methods

    /// <summary>
    /// Sets the input position to a specific location on the active document.
    /// </summary>
    /// <param name="location">Specifies the exact location relative to the upper left corner of the document.</param>
    public void SetInputPosition(Point location)
    {
      this.InputPosition = new InputPosition(location);
    }

    /// <summary>
    /// Sets an input position at a specific position within the document.
    /// </summary>
    /// <param name="textPosition">Specifies the exact input position within the document.</param>
    public void SetInputPosition(int textPosition)
    {
      this.InputPosition = new InputPosition(textPosition);
    }

    /// <summary>
    /// Sets an input position at a specific text position within the document.
    /// </summary>
    /// <param name="textPosition">Specifies the exact input position within the document.</param>
    /// <param name="insideTextField">If a caret has been moved within a text field set to true.</param>
    public void SetInputPosition(int textPosition, bool insideTextField)
    {
      this.InputPosition = new InputPosition(textPosition, insideTextField ? TextFieldPosition.InsideTextField : TextFieldPosition.OutsideTextField);
    }

    /// <summary>
    /// Sets an input position at a specific page, line and column position within the document.
    /// </summary>
    /// <param name="page">The page the input position should be set to.</param>
    /// <param name="line">The line the input position should be set to.</param>
    /// <param name="column">The column (exact character position) the input position should be set to.</param>
    public void SetInputPosition(int page, int line, int column)
    {
      this.InputPosition = new InputPosition(page, line, column);
    }

    /// <summary>
    /// Sets an input position text field position. This allows to set the input position to for example a text position
    /// of 100 in text fields at start (0) or end (TXTextControl.Selection.Length) of the text field. Beside this all text
    /// field methods apply to the text field at the new text position.
    /// </summary>
    /// <param name="insideTextField">If a caret has been moved within a text field set to true.</param>
    public void SetInputPosition(bool insideTextField)
    {
      this.InputPosition = new InputPosition(this.InputPosition.TextPosition, insideTextField ? TextFieldPosition.InsideTextField : TextFieldPosition.OutsideTextField);
    }

    /// <summary>
    /// Neuer Abschnitt
    /// </summary>
    public bool AddSection(bool newPage)
    {
      // A new section starts either on a new page or on a new line.
      return this.Sections.Add(newPage ? SectionBreakKind.BeginAtNewPage : SectionBreakKind.BeginAtNewLine);
    }

    /// <summary>
    /// Grafik einfügen
    /// </summary>
    public void InsertImage()
    {
      if (this.BlockedArea)
      {
        // Images cannot be inserted in a protected area. Outside one, the image goes into the
        // active text frame if there is one, otherwise into the main text, inline at the input
        // position.
        MessageBox.Show(this, "Sie befinden sich gerade in einem gesperrten Bausteinbereich, Grafik kann nicht eingefügt werden.", "Gesperrter Bereich", MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }

      TXTextControl.Image image = new TXTextControl.Image();
      image.SaveMode = ImageSaveMode.ImageObject;

      if (this.ActiveTextFrame != null)
      {
        this.ActiveTextFrame.Images.Add(image, TXTextControl.HorizontalAlignment.Left, -1 /*max*/, ImageInsertionMode.Inline);
      }
      else
      {
        this.Images.Add(image, TXTextControl.HorizontalAlignment.Left, -1 /*max*/, ImageInsertionMode.Inline);
      }
    }

    /// <summary>
    /// Text aus einer Datei einfügen
    /// </summary>
    public void InsertFile()
    {
      if (this.BlockedArea)
      {
        MessageBox.Show(this, "Sie befinden sich gerade in einem gesperrten Bausteinbereich, Datei kann nicht eingefügt werden.", "Gesperrter Bereich", MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }

      string fileName = string.Empty;
      using (OpenFileDialog fd = new OpenFileDialog())
      {
        fd.Filter = "Rich Text Format (*.rtf)|*.rtf|Microsoft Word (*.docx)|*.docx|Microsoft Word 97-2003 (*.doc)|*.doc|Adobe PDF (*.pdf)|*.pdf|Text (*.txt)|*.txt";
        var dr = fd.ShowDialog();

        if (dr != DialogResult.OK)
        {
          return;
        }
        fileName = fd.FileName;
      }

      string clipText = string.Empty;

      using (var ssTextControl = new InternalServerTextControl())
      {
        ssTextControl.Text = string.Empty;
        // The file type is chosen by extension, compared in lower case.
        string ext = System.IO.Path.GetExtension(fileName).ToLower();

        switch (ext)
        {
          case ".rtf":
          case ".doc":
            string firstLine = string.Empty;
            using (StreamReader sr = new StreamReader(fileName))
            {
              firstLine = sr.ReadLine();
            }

            // A .doc or .rtf file whose first line starts with the RTF header is loaded as RTF.
            // Any other such file is loaded as Word binary. An empty file gives a null first line.
            if (firstLine.StartsWith("{\\rtf", StringComparison.Ordinal))
              ssTextControl.Append(fileName, StreamType.RichTextFormat, new LoadSettings(), AppendSettings.None);
            else
              ssTextControl.Append(fileName, StreamType.MSWord, new LoadSettings(), AppendSettings.None);
            break;

          case ".docx":
            ssTextControl.Append(fileName, StreamType.WordprocessingML, new LoadSettings(), AppendSettings.None);
            break;

          case ".pdf":
            ssTextControl.Append(fileName, StreamType.AdobePDF, new LoadSettings(), AppendSettings.None);
            break;

          case ".txt":
            ssTextControl.Append(fileName, StreamType.PlainText, new LoadSettings(), AppendSettings.None);
            break;

          default:
            // For an unsupported extension the method returns before anything is inserted.
            MessageBox.Show("Dateityp wird nicht unterstützt.", "Dateityp wird nicht unterstützt", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // The file is loaded into a separate server control and converted to RTF. This gives every
        // format one insertion path through Selection.Load, so the current document is not
        // replaced.
        ssTextControl.Save(out clipText, StringStreamType.RichTextFormat);
      }

      // An empty conversion result inserts nothing.
      if (!string.IsNullOrEmpty(clipText))
      {
        this.Selection.Load(clipText, StringStreamType.RichTextFormat);
      }
    }

    /// <summary>
    /// Textrahmen der angegebenen Größe an der Textposition einfügen
    /// </summary>
    public void InsertTextFrame(int x, int y)
    {
      // The frame is inserted inline at the input position. The x and y values give its width and
      // height.
      this.TextFrames.Add(new TXTextControl.TextFrame(new System.Drawing.Size(x, y)), TXTextControl.HorizontalAlignment.Left, -1, TextFrameInsertionMode.Inline);
    }

    internal void RaiseChanged()
    {
      OnChanged(EventArgs.Empty);
    }

    internal void ResetActiveTextField()
    {
      this.activeTextField = null;
    }

    private System.Collections.Generic.List<ParseBaustein.TargetArea> GetSelectedTargetAreas()
    {
      try
      {
        var sel = this.Selection;
      }
      catch
      {
      }

      // The area range runs from one past the selection start to the selection end.
      var start = this.Selection.Start + 1;
      var end = this.Selection.Start + this.Selection.Length;
      return ParseBaustein.GetTargetAreas(this, start, end);
    }

    private System.Collections.Generic.List<ParseBaustein.TargetArea> GetMouseTargetAreas()
    {
      Point p = Control.MousePosition;
      Point cp = this.PointToClient(p);

      // When there is no character under the pointer, an empty list is returned, so the mouse
      // position counts as not blocked.
      var tc = this.TextChars.GetItem(cp, true);
      if (tc == null) return new System.Collections.Generic.List<ParseBaustein.TargetArea>();

      var number = tc.Number;
      var start = number;
      var end = start;
      return ParseBaustein.GetTargetAreas(this, start, end);
    }

    private System.Collections.Generic.List<ParseBaustein.TargetItem> GetSelectedTargetItems()
    {
      var x = this.Selection.Start;
      var y = x + this.Selection.Length;
      var result = new System.Collections.Generic.List<ParseBaustein.TargetItem>();
      foreach (DocumentTarget tf in this.DocumentTargets)
      {
        var txf = tf.Start;
        var tyf = tf.Start;
        if (x <= txf && y >= tyf)
        {
          var item = ParseBaustein.CreateTargetItem(tf);
          if (item != null)
          {
            result.Add(item);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Setzt ein neues Kürzel am Cursorpos.
    /// </summary>
    /// <param name="kuerzelNr">Das Kürzel</param>
    public void InsertKuerzel(int kuerzelNr)
    {
      // The shortcut is wrapped in # characters. Number 12, for example, becomes the field text
      // "#12#".
      var text = string.Format("#{0}#", kuerzelNr);
      this.InsertTextfield(text);
    }

    /// <summary>
    /// Setzt ein neues Kürzel am Cursorpos. (Siehe Hilfe)
    /// </summary>
    /// <param name="text">Das Kürzel</param>
    public bool InsertTextfield(string text)
    {
      return Tools.InsertTextfield(this, text);
    }

    /// <summary>
    /// Textfelder anhand von definierten Daten finden und die ankommende Daten als Textfelder umwandeln, z.B. Namensaufbau.
    /// </summary>
    /// <param name="searchTexte">Suchtexte in eine Liste z.B. Nachname, Vorname, PLZ, Ort, Land</param>
    /// <returns></returns>
    public bool ConvertToTextField(IEnumerable<string> searchTexte)
    {
      return Tools.ConvertToTextField(this, searchTexte);
    }

    /// <summary>
    /// Liefert die letzte TextCharBounds zurück
    /// </summary>
    /// <returns></returns>
    public Rectangle GetLastTextCharBounds()
    {
      ITxTextChar tc = ((ITxServerTextControl)this).TextChars.GetLastTextChar();

      if (tc != null)
      {
        return tc.Bounds;
      }
      else
      {
        return Rectangle.Empty;
      }
    }

    /// <summary>
    /// Client-Koordinaten in Dokument-Koordinaten umrechnen
    /// </summary>
    /// <param name="value">Client-Koordinaten</param>
    /// <returns>Die Dokument-Koordinaten</returns>
    public Point ClientPointToDocument(Point value)
    {
      // Converts client pixels to document twips. dpiX is twips per pixel, so at 96 dpi a client X
      // of 10 becomes 150 twips, plus the horizontal scroll offset. ZoomFactor is not applied on
      // this path.
      value.X = (value.X * dpiX) + this.ScrollLocation.X;
      value.Y = (value.Y * dpiY) + this.ScrollLocation.Y;
      return value;
    }

    /// <summary>
    /// Dokument-Koordinaten in Client-Koordinaten umrechnen
    /// </summary>
    /// <param name="value">Dokument-Koordinaten</param>
    /// <returns>Die Client-Koordinaten</returns>
    public Point DocumentPointToClient(Point value)
    {
      // This is the inverse of ClientPointToDocument, with zoom applied afterwards. The integer
      // division by dpiX truncates before scaling. At 96 dpi a distance of 300 twips gives 20
      // pixels, which becomes 30 pixels at zoom 150.
      value.X = (int)(((value.X - this.ScrollLocation.X) / dpiX) * (this.ZoomFactor / 100.0f));
      value.Y = (int)(((value.Y - this.ScrollLocation.Y) / dpiY) * (this.ZoomFactor / 100.0f));
      return value;
    }

    /// <summary>
    /// Prints the contents of the TextControl object using the standard formatting printer.
    /// </summary>
    /// <param name="pd">Specifies a PrintDocument that will be used to specify printing for the object.</param>
    void ITxServerTextControl.Print(System.Drawing.Printing.PrintDocument pd)
    {
      var file = Tools.FormattingPrinterStandard;
      var oldFormattingPrinter = this.FormattingPrinter;

      try
      {
        // The standard formatting printer is swapped in only for this print, and the previous one
        // is restored in finally even if printing fails. PDF export follows the same pattern.
        if (file != oldFormattingPrinter)
        {
          this.FormattingPrinter = file;
        }

        base.Print(pd);
      }
      finally
      {
        if (oldFormattingPrinter != this.FormattingPrinter)
        {
          this.FormattingPrinter = oldFormattingPrinter;
        }
      }
    }

    /// <summary>
    /// Zeigt einen Druckdialog an und druckt das Dokument.
    /// </summary>
    /// <param name="docName">The document name which will be used for the print job.</param>
    public void PrintEx(string docName)
    {
      using (var pd = new PrintDocument())
      {
        pd.DocumentName = docName;
        pd.DefaultPageSettings.Color = true;

        using (var prnd = new PrintDialog())
        {
          prnd.Document = pd;

          prnd.AllowSomePages = true;
          prnd.PrinterSettings.MinimumPage = 1;
          // The dialog range is limited to the pages that exist, from 1 to Pages.
          prnd.PrinterSettings.MaximumPage = this.Pages;
          prnd.PrinterSettings.FromPage = 1;
          prnd.PrinterSettings.ToPage = this.Pages;

          // for 64-bit ShowDialog(), only on Windows Vista or higher
          prnd.UseEXDialog = IntPtr.Size == 8 ? true : false;

          // Clicking cancel in the dialog prints nothing.
          if (prnd.ShowDialog() == DialogResult.OK)
          {
            var ff = this.FormattingPrinter;

            // startPage is where the collated sequence restarts once the last page is reached. For
            // a page range this is FromPage, and for the current page it is the caret's page.
            int startPage = 1;

            int pageCounter = 1;
            int copyCounter = 1;
            int copies = prnd.PrinterSettings.Copies;
            bool copiesCollated = prnd.PrinterSettings.Collate;

            // For the Selection range, the counters stay at page 1.
            switch (prnd.PrinterSettings.PrintRange)
            {
              case PrintRange.AllPages:
                pageCounter = 1;
                startPage = 1;
                break;

              case PrintRange.SomePages:
                pageCounter = prnd.PrinterSettings.FromPage;
                startPage = prnd.PrinterSettings.FromPage;

                break;

              case PrintRange.CurrentPage:
                pageCounter = this.InputPosition.Page;
                startPage = this.InputPosition.Page;
                break;

              case PrintRange.Selection:
                break;
            }

            var c1pc = this.GetPages();

            // This runs once for every page the PrintDocument asks about. It sets the paper size
            // of the page from its own section, so mixed portrait and landscape sections print
            // correctly. pageCounter and copyCounter are captured by the closure and carry over
            // between calls.
            QueryPageSettingsEventHandler qph = delegate (object sender, QueryPageSettingsEventArgs e)
            {
              // The page collection is indexed from pageCounter, which starts at 1. Past the last
              // page, the previous page settings stay unchanged.
              if (pageCounter > c1pc.Count) return;

              var page = c1pc[pageCounter];
              if (page == null) return;

              var section = this.Sections[page.Section];
              if (section == null) return;
              int width = (int)section.Format.PageSize.Width;
              int height = (int)section.Format.PageSize.Height;

              bool flippedPage = false;

              // Paper sizes are always given portrait-first, and the page is flagged as landscape
              // instead. The swap uses addition and subtraction. For example, width 16838 and
              // height 11906 become width 11906 and height 16838, with Landscape set to true.
              if (width > height)
              {
                int x = 0, y = 0;
                x = height;
                y = width;
                x += y;
                y = x - y;
                x -= y;
                height = x;
                width = y;
                flippedPage = true;
              }

              e.PageSettings.PaperSize = new PaperSize("Custom", width, height);
              e.PageSettings.Landscape = flippedPage;

              // Without collation, each page is repeated until copyCounter reaches copies, and
              // only then does pageCounter advance. With copies 2 that gives pages 1,1,2,2,3,3.
              // With collation, pageCounter advances on every call and wraps to startPage after
              // the last page, giving 1,2,3,1,2,3.
              if (copyCounter >= copies || copiesCollated)
              {
                // copyCounter is reset to 0 here, and the increment below brings it back to 1 for
                // the next page.
                copyCounter = !copiesCollated || pageCounter >= c1pc.Count ? 0 : copyCounter;
                pageCounter = copiesCollated && pageCounter >= c1pc.Count ? startPage : pageCounter + 1;
              }
              copyCounter += 1;
            };

            // The section page sizes read in the handler are taken in the unit that is current
            // when the handler runs. For that reason the unit is fixed to twips for the whole
            // print job and restored in finally.
            var unit = this.PageUnit;

            if (unit != MeasuringUnit.Twips)
            {
              this.PageUnit = MeasuringUnit.Twips;
            }

            // The handler is detached in finally, so a reused PrintDocument never keeps a closure
            // over this print run.
            pd.QueryPageSettings += qph;
            try
            {
              // Printing is formatted against the standard formatting printer, so the pagination
              // matches the page collection read above.
              if (ff != Tools.FormattingPrinterStandard) { this.FormattingPrinter = Tools.FormattingPrinterStandard; }

              base.Print(pd);
            }
            finally
            {
              pd.QueryPageSettings -= qph;

              if (this.PageUnit != unit) { this.PageUnit = unit; }
              if (ff != this.FormattingPrinter) { this.FormattingPrinter = ff; }
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs a series of search passes to position
    /// the input position at the first position outside
    /// or inside a text field which contains the first
    /// matching occurance of a text pattern.The search
    /// is performed from the end of the previous found
    /// occurance and if none was found from the beginning
    /// of the document.
    /// </summary>
    /// <param name="text">The text pattern to be searched for.</param>
    /// <param name="start">
    /// If you begin searching from the beginning of the document set the start parameter to -1, else specify the position where to start the search.
    /// </param>
    /// <returns>
    /// The function returns 0 if no matching occurancefound, -1 if a matching occurance could be found
    /// in the backward search or else 1.
    /// </returns>
    public int Find(string text, int start)
    {
      return Tools.Find(this, text, start);
    }
    /// <summary>
    /// Enables the button bar and both ruler bars. When focusWndProc is true and the bars are being
    /// disabled, each one is first set to enabled, so the disable is a real state change. When the
    /// bars are re-enabled outside focus handling, each one is assigned to itself to force a
    /// redraw.
    /// </summary>
    private void EnableBars(bool enable, bool focusWndProc /*mit windowsprozedur? refresh*/)
    {
      if (this.ButtonBar != null)
      {
        if (focusWndProc || this.ButtonBar.Enabled != enable)
        {
          if (focusWndProc && !enable)
          {
            this.ButtonBar.Enabled = !enable;
          }

          this.ButtonBar.Enabled = enable;

          if (!focusWndProc && enable)
          {
            this.ButtonBar = this.ButtonBar; // redraw
          }
        }
      }

      if (this.RulerBar != null)
      {
        if (focusWndProc || this.RulerBar.Enabled != enable)
        {
          if (focusWndProc && !enable)
          {
            this.RulerBar.Enabled = !enable;
          }

          this.RulerBar.Enabled = enable;

          if (!focusWndProc && enable)
          {
            this.RulerBar = this.RulerBar; // redraw
          }
        }
      }

      if (this.VerticalRulerBar != null)
      {
        if (focusWndProc || this.VerticalRulerBar.Enabled != enable)
        {
          if (focusWndProc && !enable)
          {
            this.VerticalRulerBar.Enabled = !enable;
          }

          this.VerticalRulerBar.Enabled = enable;

          if (!focusWndProc && enable)
          {
            this.VerticalRulerBar = this.VerticalRulerBar; // redraw
          }
        }
      }
    }

    /// <summary>
    /// RaiseBeforeRebuildTargetArea
    /// </summary>
    /// <param name="area">area</param>
    /// <returns>returns</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool RaiseBeforeRebuildTargetArea(ParseBaustein.TargetArea area)
    {
      // Returns false only when a callback is set and cancels. Without a callback, rebuilding is
      // always allowed.
      if (this.beforeRebuildTargetAreaCallback != null)
      {
        var cancel = false;
        this.beforeRebuildTargetAreaCallback((ITxTargetArea)area, ref cancel);
        return !cancel;
      }
      return true;
    }

    /// <summary>
    /// Mit Dialog die Tabelle einfügen
    /// </summary>
    public void TableInsertDialog()
    {
      Vallalia.Kanzlei.Text.Tx20.Dialogs.TableInsert.ShowDialog(this.FindForm(), this);
    }

    /// <summary>
    /// Schriftart der Auswahl ermitteln
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void GetSelectionFont(out string fontName, out FontStyle fontStyle, out float fontSize)
    {
      Tools.GetSelectionFont(this, out fontName, out fontStyle, out fontSize);
    }

    /// <summary>
    /// PaperSize, Landscape, etc.
    /// </summary>
    /// <param name="paperSize"></param>
    /// <param name="landscape"></param>
    /// <param name="pageMargins"></param>
    /// <returns></returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool GetPageSizeFromSelection(out System.Drawing.Size paperSize, out bool landscape, out Margins pageMargins)
    {
      return Tools.GetPageSizeFromSelection(this, out paperSize, out landscape, out pageMargins);
    }

    /// <summary>
    /// Text breite am Cursor.
    /// </summary>
    /// <returns>returns -1 oder gefunden Min-Wert unter allen Zeilen.</returns>
    public int GetBlockWidthFromSelection()
    {
      return Tools.GetBlockWidthFromSelection(this);
    }

    /// <summary>
    /// Alle Celltexte ohne Ränder machen.
    /// </summary>
    /// <param name="onlyInnerTables">Tabellen, die in Tabellen liegen</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FormatCellTextDistance(bool onlyInnerTables)
    {
      Tools.FormatCellTextDistance(this, onlyInnerTables);
    }

    /// <summary>
    /// Am Anfang und am Ende des RTF-Dokuments
    /// werden die letzten Mehrfach à        3 Spaces
    /// herausgelöst und danach nach jeweils
    /// genau 2 Spaces drinlassen.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void PurgeSimple()
    {
      Tools.PurgeSimple(this);
    }

    /// <summary>
    /// Erzeuge RTF-Imagestream in einem leeren TextControl
    /// aus dem embedded resource in LibResources.
    /// </summary>
    /// <param name="imageFile">die Imagefileangabe</param>
    /// <param name="imageRtf">Das fertige Imagefile im RTF-Format</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void CreateRtfImage(string imageFile, out string imageRtf)
    {
      Tools.CreateRtfImage(this, imageFile, out imageRtf);
    }

    /// <summary>
    /// Eine Tabelle, wie sie auch im Preview erscheint in RTF darstellen.
    /// </summary>
    /// <param name="doc">Vom Preview im Graphics-Modus, an dem Satz und Schrift messbar ist, gerendert.</param>
    /// <param name="renderTable">Der Start einer Tabelle im RenderDocument.</param>
    /// <param name="rtfTabelle">Die Ausgabe der RTF-Kopie.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void CreateRtfTableFromRenderTable(C1.C1Preview.C1PrintDocument doc, C1.C1Preview.RenderTable renderTable, out string rtfTabelle)
    {
      Tools.CreateRtfTableFromRenderTable(this, doc, renderTable, out rtfTabelle);
    }

    /// <summary>
    /// Eine Tabelle, wie sie auch im Preview erscheint in RTF darstellen.
    /// </summary>
    /// <param name="c1PrintDocument">Vom Preview im Graphics-Modus, an dem Satz und Schrift messbar ist, gerendert.</param>
    /// <param name="c1RenderTable">Der Start einer Tabelle im RenderDocument.</param>
    /// <param name="rtfTabelle">Die Ausgabe der RTF-Kopie.</param>
    void ITxServerTextControl.CreateRtfTableFromRenderTable(object c1PrintDocument, object c1RenderTable, out string rtfTabelle)
    {
      // Both arguments are typed as object in the interface. Each is checked and rejected with an
      // ArgumentException before the cast.
      if (!(c1PrintDocument is C1.C1Preview.C1PrintDocument))
      {
        throw new System.ArgumentException("Kein C1PrintDocument", "c1PrintDocument");
      }
      if (!(c1RenderTable is C1.C1Preview.RenderTable))
      {
        throw new System.ArgumentException("Kein C1 RenderTable", "c1RenderTable");
      }

      this.CreateRtfTableFromRenderTable((C1.C1Preview.C1PrintDocument)c1PrintDocument, (C1.C1Preview.RenderTable)c1RenderTable, out rtfTabelle);
    }

    /// <summary>
    /// Unter Verwendung einer RtfTable die letzte Spalte darstellen
    /// und mit Rahmen ausfüllen.
    /// </summary>
    /// <param name="textControl">Das TextControl</param>
    /// <param name="indentLeft">Margin-Left-Indent</param>
    /// <param name="isTKontenBilanzWithHeader">Die TKontenBilanz hat eigentlich keinen Kopf. Der Kopf wird künstlich eingefügt.</param>
    public void FormatRtfTableFromBilanzauswertung(ITextControlBase textControl, int indentLeft, bool isTKontenBilanzWithHeader)
    {
      Tools.FormatRtfTableFromBilanzauswertung(textControl, indentLeft, isTKontenBilanzWithHeader);
    }

    /// <summary>
    /// Unter Verwendung einer RtfTable die letzte Spalte darstellen
    /// und mit Rahmen ausfüllen.
    /// </summary>
    /// <param name="indentLeft">Margin-Left-Indent</param>
    /// <param name="isTKontenBilanzWithHeader">Die TKontenBilanz hat eigentlich keinen Kopf. Der Kopf wird künstlich eingefügt.</param>
    void ITxServerTextControl.FormatRtfTableFromBilanzauswertung(int indentLeft, bool isTKontenBilanzWithHeader)
    {
      this.FormatRtfTableFromBilanzauswertung(this, indentLeft, isTKontenBilanzWithHeader);
    }

    /// <summary>
    /// Hängt den Inhalt eines Strings an das Dokument an.
    /// </summary>
    /// <param name="stringData">The string data to be loaded.</param>
    /// <param name="isRtf">true, falls das Format Rtf ist.</param>
    /// <param name="startWithNewSection">Es wird mit einem neuen Abschnitt begonnen.</param>
    public void AppendFromString(string stringData, bool isRtf, bool startWithNewSection)
    {
      this.Append(stringData, isRtf ? StringStreamType.RichTextFormat : StringStreamType.PlainText, startWithNewSection ? AppendSettings.StartWithNewSection : AppendSettings.None);
    }

    /// <summary>
    /// Hängt den Inhalt interner Datenbytes an das Dokument an.
    /// </summary>
    /// <param name="bytes">die internen Datenbytes</param>
    /// <param name="unicode">Falls Datei vor V 14, dann ansi</param>
    /// <param name="startWithNewSection">Es wird mit einem neuen Abschnitt begonnen.</param>
    public void AppendFromBinaryInternFormat(byte[] bytes, bool unicode, bool startWithNewSection)
    {
      this.Append(bytes, unicode ? BinaryStreamType.InternalUnicodeFormat : BinaryStreamType.InternalFormat, startWithNewSection ? AppendSettings.StartWithNewSection : AppendSettings.None);
    }

    /// <summary>
    /// Lädt den Inhalt eines String in das Dokument. String kann RTF oder PlainText sein.
    /// </summary>
    /// <param name="stringData">Rtf oder PlainText</param>
    /// <param name="isRtf">true, falls es RTF ist.</param>
    public void LoadFromString(string stringData, bool isRtf)
    {
      this.Load(stringData, isRtf ? StringStreamType.RichTextFormat : StringStreamType.PlainText);
      // Text field spell-check settings are fixed up only after RTF loads, not after plain text.
      if (isRtf)
      {
        Tools.CheckTextfieldsSpellCheck(this);
      }
    }

    /// <summary>
    /// Lädt den Inhalt eines HTML-Strings in das Dokument.
    /// </summary>
    /// <param name="htmlData">HTML</param>
    public void LoadFromStringHtml(string htmlData)
    {
      this.Load(htmlData, StringStreamType.HTMLFormat);
    }

    /// <summary>
    /// Lädt den Inhalt einer RTF-Datei in das Dokument.
    /// </summary>
    public void LoadFromFileRtf(string rtfFilename)
    {
      if (string.IsNullOrEmpty(rtfFilename))
      {
        throw new ArgumentException("Kein Dateiname angegeben.", "rtfFilename");
      }
      this.Load(rtfFilename, StreamType.RichTextFormat);
      Tools.CheckTextfieldsSpellCheck(this);
    }

    /// <summary>
    /// Lädt den Inhalt einer DOC-Datei in das Dokument.
    /// </summary>
    /// <param name="file">Dateiname</param>
    public void LoadFromFileMsWord(string file)
    {
      if (string.IsNullOrEmpty(file))
      {
        throw new ArgumentException("Kein Dateiname angegeben.", "file");
      }
      this.Load(file, StreamType.MSWord);
    }

    /// <summary>
    /// Lädt den Inhalt einer DOCX-Datei in das Dokument.
    /// </summary>
    /// <param name="file">Dateiname</param>
    public void LoadFromFileWordML(string file)
    {
      if (string.IsNullOrEmpty(file))
      {
        throw new ArgumentException("Kein Dateiname angegeben.", "file");
      }
      this.Load(file, StreamType.WordprocessingML);
    }

    /// <summary>
    /// Lädt den Inhalt einer HTML-Datei in das Dokument.
    /// </summary>
    /// <param name="file">Dateiname</param>
    public void LoadFromFileHtml(string file)
    {
      if (string.IsNullOrEmpty(file))
      {
        throw new ArgumentException("Kein Dateiname angegeben.", "file");
      }
      this.Load(file, StreamType.HTMLFormat);
    }

    /// <summary>
    /// Lädt den Inhalt einer Binärdatei intern TextControl in das Dokument.
    /// </summary>
    /// <param name="bytes">byte array</param>
    /// <param name="unicode">Falls von V10 - V13 false</param>
    public void LoadFromBinaryInternFormat(bool unicode, byte[] bytes)
    {
      this.Load(bytes, unicode ? BinaryStreamType.InternalUnicodeFormat : BinaryStreamType.InternalFormat);
      Tools.CheckTextfieldsSpellCheck(this);
    }

    /// <summary>
    /// Lädt den Inhalt einer FileStream RTF-Datei in das Dokument.
    /// </summary>
    /// <param name="fileStream"></param>
    public void LoadFromStreamRtf(System.IO.FileStream fileStream)
    {
      if (fileStream == null)
      {
        throw new System.ArgumentNullException("fileStream");
      }
      this.Load(fileStream, StreamType.RichTextFormat);
      Tools.CheckTextfieldsSpellCheck(this);
    }

    /// <summary>
    /// Lädt den Inhalt einer FileStream DOC-Datei in das Dokument.
    /// </summary>
    /// <param name="fileStream"></param>
    public void LoadFromStreamDoc(System.IO.FileStream fileStream)
    {
      if (fileStream == null)
      {
        throw new System.ArgumentNullException("fileStream");
      }
      this.Load(fileStream, StreamType.MSWord);
    }

    /// <summary>
    /// Lädt den Inhalt einer FileStream DOCX-Datei in das Dokument.
    /// </summary>
    /// <param name="fileStream"></param>
    public void LoadFromStreamWordML(System.IO.FileStream fileStream)
    {
      if (fileStream == null)
      {
        throw new System.ArgumentNullException("fileStream");
      }
      this.Load(fileStream, StreamType.WordprocessingML);
    }

    /// <summary>
    /// Lädt den Inhalt einer FileStream HTML-Datei in das Dokument.
    /// </summary>
    /// <param name="fileStream"></param>
    public void LoadFromStreamHtml(System.IO.FileStream fileStream)
    {
      if (fileStream == null)
      {
        throw new System.ArgumentNullException("fileStream");
      }
      this.Load(fileStream, StreamType.HTMLFormat);
    }

    /// <summary>
    /// Lädt den Inhalt einer FileStream PDF-Datei in das Dokument.
    /// </summary>
    /// <param name="fileStream"></param>
    public void LoadFromStreamPdf(System.IO.FileStream fileStream)
    {
      if (fileStream == null)
      {
        throw new System.ArgumentNullException("fileStream");
      }
      this.Load(fileStream, StreamType.AdobePDF);
    }

    /// <summary>
    /// Speichert den Inhalt des Dokuments als PDF in eine FileStream.
    /// </summary>
    /// <param name="pdfStream">Der output Stream</param>
    /// <param name="asPdfa">Als PDF/A speichern</param>
    public void SaveToStreamPdf(System.IO.FileStream pdfStream, bool asPdfa)
    {
      if (pdfStream == null)
      {
        throw new System.ArgumentNullException("pdfStream");
      }

      // PDF output is formatted against the standard formatting printer, so its pagination matches
      // printing.
      var file = Vallalia.Kanzlei.Text.Tx20.Tools.FormattingPrinterStandard;
      var oldFormattingPrinter = this.FormattingPrinter;

      try
      {
        if (file != oldFormattingPrinter)
        {
          this.FormattingPrinter = file;
        }

        this.Save(pdfStream, asPdfa ? StreamType.AdobePDFA : StreamType.AdobePDF);
      }
      finally
      {
        if (oldFormattingPrinter != this.FormattingPrinter)
        {
          this.FormattingPrinter = oldFormattingPrinter;
        }
      }
    }

    /// <summary>
    /// Speichert den Inhalt des Dokuments als RTF in eine FileStream.
    /// </summary>
    /// <param name="fileStream">Der output Stream</param>
    public void SaveToStreamRtf(System.IO.FileStream fileStream)
    {
      if (fileStream == null)
      {
        throw new System.ArgumentNullException("fileStream");
      }
      this.Save(fileStream, StreamType.RichTextFormat);
    }

    /// <summary>
    /// Speichert den Inhalt des Dokuments als DOC in eine FileStream.
    /// </summary>
    /// <param name="fileStream">Der output Stream</param>
    public void SaveToStreamDoc(System.IO.FileStream fileStream)
    {
      if (fileStream == null)
      {
        throw new System.ArgumentNullException("fileStream");
      }
      this.Save(fileStream, StreamType.MSWord);
    }

    /// <summary>
    /// Saves the contents of the active document to an ASCII HTML 4.0 stream.
    /// </summary>
    /// <param name="fileStream">Specifies the output stream where the contents should be saved to.</param>
    /// <param name="imageSavePath">
    /// Specifies the image files save path. Since TXTextControl.ImageSaveMode.ImageObject is used here the
    /// native image data is retrieved from the file system using the file path stored in the image objects that
    /// have been saved with the image save mode TXTextControl.ImageSaveMode.ImageObject.
    /// </param>
    /// <param name="cssInline">If set to true the CSS style will be placed in line for each tag within the HTML document, else the CSS styles are put to the head section of the document.</param>
    public void SaveToStreamHtml(System.IO.FileStream fileStream, string imageSavePath, bool cssInline)
    {
      if (fileStream == null)
      {
        throw new System.ArgumentNullException("fileStream");
      }

      var saveSettings = new SaveSettings();
      // When cssInline is false, no CSS is written.
      saveSettings.CssSaveMode = cssInline ? CssSaveMode.InlineCaseSensitive : CssSaveMode.None;
      saveSettings.ImageSavePath = imageSavePath;
      this.Save(fileStream, StreamType.HTMLFormat, saveSettings);
    }

    /// <summary>
    /// Speichert den Inhalt des Dokuments als PDF in File.
    /// </summary>
    /// <param name="pdfFileName"></param>
    /// <param name="asPdfa">Als PDF/A speichern</param>
    public void SaveToFilePdf(string pdfFileName, bool asPdfa)
    {
      if (string.IsNullOrEmpty(pdfFileName))
      {
        throw new ArgumentException("Kein Dateiname angegeben.", "pdfFileName");
      }

      var file = Vallalia.Kanzlei.Text.Tx20.Tools.FormattingPrinterStandard;
      var oldFormattingPrinter = this.FormattingPrinter;

      try
      {
        if (file != oldFormattingPrinter)
        {
          this.FormattingPrinter = file;
        }

        this.Save(pdfFileName, asPdfa ? StreamType.AdobePDFA : StreamType.AdobePDF);
      }
      finally
      {
        if (oldFormattingPrinter != this.FormattingPrinter)
        {
          this.FormattingPrinter = oldFormattingPrinter;
        }
      }
    }

    /// <summary>
    /// Speichert den Inhalt des Dokuments als HTML in eine Datei.
    /// </summary>
    /// <param name="htmlFileName"></param>
    /// <param name="imageSavePath"></param>
    public void SaveToFileHtml(string htmlFileName, string imageSavePath)
    {
      if (string.IsNullOrEmpty(htmlFileName))
      {
        throw new ArgumentException("Kein Dateiname angegeben.", "htmlFileName");
      }

      var saveSettings = new SaveSettings();
      saveSettings.CssSaveMode = CssSaveMode.None;
      saveSettings.ImageSavePath = imageSavePath;
      this.Save(htmlFileName, StreamType.HTMLFormat, saveSettings);
    }

    /// <summary>
    /// Speichert den Inhalt des Dokuments als RTF in File.
    /// </summary>
    /// <param name="rtfFileName"></param>
    public void SaveToFileRtf(string rtfFileName)
    {
      if (string.IsNullOrEmpty(rtfFileName))
      {
        throw new ArgumentException("Kein Dateiname angegeben.", "rtfFileName");
      }
      this.Save(rtfFileName, StreamType.RichTextFormat);
    }

    /// <summary>
    /// Saves the contents of the active document to a string in RTF (Rich Text Format) or PLAIN (pure Text) format.
    /// </summary>
    /// <param name="stringData">
    /// Specifies the string where the contents should be saved to.
    /// </param>
    public void SaveToString(out string stringData, bool asRtf)
    {
      this.Save(out stringData, asRtf ? StringStreamType.RichTextFormat : StringStreamType.PlainText);
    }

    /// <summary>
    /// Saves the contents to a binary array in an internal TX Text Control format (text formatting only).
    /// This binary format is the same as if the document would be saved with the file extension ".tx" and it allows
    /// this method to store the document in all Text Control versions starting from version 12.1 for Unicode builds
    /// and 10.1 for ANSI builds.
    /// </summary>
    /// <param name="bytes">Specifies the output stream where the contents should be saved to.</param>
    public void SaveToBinaryInternFormat(bool unicode, out byte[] bytes)
    {
      this.Save(out bytes, unicode ? BinaryStreamType.InternalUnicodeFormat : BinaryStreamType.InternalFormat);
    }
    #endregion

    #region Protected/Private Methods

    /// <summary>
    /// Raises the <see cref="BeforeDeleteBaustein"/> event.
    /// </summary>
    /// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnBeforeDeleteBaustein(BeforeDeleteBausteinEventArgs e)
    {
      // Subscribers receive the text fields about to be removed. Setting Cancel keeps them.
      if (this.BeforeDeleteBaustein != null)
        BeforeDeleteBaustein(this, e);
    }

    /// <summary>
    /// TextField was entered
    /// </summary>
    /// <param name="e">Kein Wert</param>
    protected override void OnTextFieldEntered(TextFieldEventArgs e)
    {
      // The event args are kept so ActiveTextField can return the field until it is left or
      // deleted.
      activeTextField = e;
      base.OnTextFieldEntered(e);

      if (this.iTxTextFieldEntered != null)
        this.iTxTextFieldEntered(this, EventArgs.Empty);
    }

    /// <summary>
    /// TextField was left
    /// </summary>
    /// <param name="e">Kein Wert</param>
    protected override void OnTextFieldLeft(TextFieldEventArgs e)
    {
      // The tracked field is cleared before the base handler and the external event run, so
      // handlers already see no active field.
      ResetActiveTextField();

      base.OnTextFieldLeft(e);

      if (this.iTxTextFieldLeft != null)
        this.iTxTextFieldLeft(this, EventArgs.Empty);
    }

    /// <summary>
    /// TextField was deleted
    /// </summary>
    /// <param name="e">Kein Wert</param>
    protected override void OnTextFieldDeleted(TextFieldEventArgs e)
    {
      ResetActiveTextField();

      base.OnTextFieldDeleted(e);
    }

    /// <summary>
    /// HeaderFooter was activated
    /// </summary>
    /// <param name="e">Kein Wert</param>
    protected override void OnHeaderFooterActivated(HeaderFooterEventArgs e)
    {
      // The active header or footer and text frame are tracked from these events. ActiveTextFrame
      // is null outside a frame.
      this.activeHeaderFooter = e.HeaderFooter;
      base.OnHeaderFooterActivated(e);
    }

    /// <summary>
    /// HeaderFooter was deactivated
    /// </summary>
    /// <param name="e">Kein Wert</param>
    protected override void OnHeaderFooterDeactivated(HeaderFooterEventArgs e)
    {
      this.activeHeaderFooter = null;
      base.OnHeaderFooterDeactivated(e);
    }

    /// <summary>
    /// TextFrame was activated
    /// </summary>
    /// <param name="e">Kein Wert</param>
    protected override void OnTextFrameActivated(TextFrameEventArgs e)
    {
      this.activeTextFrame = e.TextFrame;
      base.OnTextFrameActivated(e);
    }

    /// <summary>
    /// TextFrame was deactivated
    /// </summary>
    /// <param name="e">Kein Wert</param>
    protected override void OnTextFrameDeactivated(TextFrameEventArgs e)
    {
      this.activeTextFrame = null;
      base.OnTextFrameDeactivated(e);
    }

    /// <summary>
    /// Key down
    /// </summary>
    /// <param name="e">Key</param>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      this.keyHandled = false;

      if (this.EditMode != EditMode.ReadWrite)
      {
        return;
      }

      if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
      {
        // Cursor-Tasten erlauben
        return;
      }

      // When the caret is in a protected text-block area, every key other than the arrow keys is
      // swallowed. This includes Delete and Backspace, so those keys never reach the text-field
      // handling below.
      if (this.BlockedArea)
      {
        e.Handled = true;
        e.SuppressKeyPress = true;
        return;
      }

      // keyHandled is cleared again here. The early returns above already leave it false.
      this.keyHandled = false;

      // Delete and Backspace first collect the text fields they would touch. Removal is offered
      // through BeforeDeleteBaustein, so a handler can veto it.
      if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
      {
        int start = this.Selection.Start;
        int end = this.Selection.Start + this.Selection.Length;
        var tfl = new List<TextField>();
        // With a selection, a field is collected in these cases: it ends at the selection start,
        // it starts at the selection end, it encloses the selection, or one of its ends lies
        // inside the selection. In the first two cases the field taken is the one at the input
        // position, not the loop variable.
        if (start != end)
        {
          foreach (TextField tf in this.TextFields)
          {
            var txf = tf.Start;
            // tyf is the position of the last character of the field, because the length includes
            // its first character.
            var tyf = tf.Start + tf.Length - 1;
            if (start == tyf)
            {
              var tf1 = this.TextFields.GetItem();
              if (tf1 != null)
              {
                tfl.Add(tf1);
              }
            }
            else if (end == txf)
            {
              var tf2 = this.TextFields.GetItem();
              if (tf2 != null)
              {
                tfl.Add(tf2);
              }
            }
            else if (start >= txf && end <= tyf)
            {
              tfl.Add(tf);
            }
            else if (txf > start && txf < end)
            {
              tfl.Add(tf);
            }
            else if (tyf > start && tyf < end)
            {
              tfl.Add(tf);
            }
          }
        }
        else
        {
          // With no selection, the field at the caret is taken first. Inside a header or footer,
          // the tracked active field is taken, because TextFields.GetItem only looks at the main
          // text.
          var tf = this.TextFields.GetItem();
          if (tf != null)
          {
            tfl.Add(tf);
          }
          else if (this.ActiveHeaderFooter != null && this.ActiveTextField != null)
          {
            tfl.Add(this.ActiveTextField);
          }
          else
          {
            // The caret is shifted by one to line up with the field's start and end positions.
            // Delete then catches a field starting right after the caret, and Backspace catches a
            // field ending right before it. Here tyf is the end position, not the last character.
            start += 1;
            end += 1;

            foreach (TextField textfield in this.TextFields)
            {
              int txf = textfield.Start;
              int tyf = textfield.Start + textfield.Length;

              if ((txf == start) && e.KeyCode == Keys.Delete)
              {
                tfl.Add(textfield);
              }
              else if ((tyf == end) && e.KeyCode == Keys.Back)
              {
                tfl.Add(textfield);
              }
            }
          }
        }

        if (tfl.Count > 0)
        {
          // The event is marked read-only when text fields are not deleteable. No target areas are
          // passed for key deletion.
          var e2 = new BeforeDeleteBausteinEventArgs(!this.TextFieldsDeleteable, tfl, new ParseBaustein.TargetArea[0]);
          OnBeforeDeleteBaustein(e2);
          if (e2.Cancel)
          {
            e.Handled = true;
          }
          else
          {
            // The key is consumed when there is no selection, or when the selection lies within
            // the single collected field. In both cases removing the field is the whole effect.
            // With a wider selection the key still runs after the fields are removed, so the rest
            // of the selected text is deleted too.
            if (this.Selection.Length == 0)
            {
              e.Handled = true;
            }
            else if (tfl.Count == 1 && tfl[0].Start <= this.Selection.Start &&
                tfl[0].Start + tfl[0].Length >= this.Selection.Start + this.Selection.Length)
            {
              e.Handled = true;
            }

            foreach (var tf in tfl)
            {
              this.TextFields.Remove(tf);
            }
          }
        }
        if (e.Handled)
        {
          // Only Backspace also sends a KeyPress character. keyHandled tells OnKeyPress to swallow
          // it, so no second character is deleted.
          if (e.KeyCode == Keys.Back)
          {
            this.keyHandled = true;
          }
        }
        // The tracked field is cleared after any Delete or Backspace, because it may have just
        // been removed.
        ResetActiveTextField();
      }
    }

    /// <summary>
    /// Key press
    /// </summary>
    /// <param name="e"></param>
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      base.OnKeyPress(e);

      if (this.EditMode != EditMode.ReadWrite)
      {
        return;
      }

      // This chain is checked in order, and only the first matching rule applies. A Backspace
      // already handled in OnKeyDown always wins.
      if (this.keyHandled)
      {
        e.Handled = true;
      }

      else if (this.TextFieldsDeleteable == false && this.TextFields.GetItem() != null)
      {
        e.Handled = true;
      }

      else if (this.TextFieldsDeleteable && e.KeyChar != (char)8 && this.TextFields.GetItem() != null)
      {
        // mit Löschzeichen wird der nachfolgende Block gelöscht
        // wenn Cursor im Textfield blockiert wird, dann Löschen nicht möglich
        e.Handled = true;
      }

      else if (this.DocumentTargetAreaCheckChanged && this.BlockedArea)
      {
        e.Handled = true;
      }

      else if (e.KeyChar == '\t' && (ModifierKeys & Keys.Control) == 0)
      {
        var table = this.Tables.GetItem();
        var cell = table == null ? null : table.Cells.GetItem();
        bool tabPerformed = false;
        if (cell != null)
        {
          if ((ModifierKeys & Keys.Shift) == 0)
          {
            if (cell.Column < table.Columns.Count)
            {
              table.Cells.GetItem(cell.Row, cell.Column + 1).Select();
              tabPerformed = true;
            }
            else if (cell.Row < table.Rows.Count)
            {
              table.Cells.GetItem(cell.Row + 1, 1).Select();
              tabPerformed = true;
            }
          }
          else
          {
            if (cell.Column > 1)
            {
              table.Cells.GetItem(cell.Row, cell.Column - 1).Select();
              tabPerformed = true;
            }
            else if (cell.Row > 1)
            {
              table.Cells.GetItem(cell.Row - 1, table.Columns.Count).Select();
              tabPerformed = true;
            }
          }
          // The cell is read again because Select moved the input position.
          cell = table.Cells.GetItem();
        }

        // The text of the target cell is selected. Tab is then consumed even if no move was
        // possible but the current cell has text. Select takes a zero-based start, while
        // cell.Start is one position higher.
        if (cell != null && !string.IsNullOrEmpty(cell.Text))
        {
          this.Select(cell.Start - 1, cell.Length);
          tabPerformed = true;
        }

        e.Handled |= tabPerformed;
      }

      // keyHandled is valid for one KeyDown/KeyPress pair only.
      this.keyHandled = false;
    }

    /// <summary> 
    /// Key up
    /// </summary>
    /// <param name="e">Key</param>
    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);
    }

    /// <summary>
    /// Input position changed
    /// </summary>
    protected override void OnInputPositionChanged(EventArgs e)
    {
      base.OnInputPositionChanged(e);
      // With area checking on, the bars follow the caret: they are disabled in protected areas and
      // enabled elsewhere.
      if (this.DocumentTargetAreaCheckChanged)
      {
        if (this.BlockedArea)
        {
          this.EnableBars(false, false);
        }
        else
        {
          this.EnableBars(true, false);
        }
      }
    }

    /// <summary>
    /// OnDragOver
    /// </summary>
    /// <param name="dea">dea</param>
    protected override void OnDragOver(DragEventArgs dea)
    {
      // am Kürzel liegen
      base.OnDragOver(dea);

      // A drop is refused unless the data carries an int shortcut number. While dragging, the
      // caret follows the mouse so BlockedArea is tested at the drop position. Protected positions
      // refuse the move.
      dea.Effect = DragDropEffects.None;
      if (dea.Data.GetDataPresent("DdBausteinkuerzel"))
      {
        var d = dea.Data.GetData("DdBausteinkuerzel");
        if (d is int)
        {
          var tap = this.ClientPointToDocument(this.PointToClient(new Point(dea.X, dea.Y)));
          this.InputPosition = new InputPosition(tap);
          if (!this.DocumentTargetAreaCheckChanged || !this.BlockedArea)
          {
            dea.Effect = DragDropEffects.Move;
          }
          this.Focus();
        }
      }
    }

    /// <summary>
    /// OnDragDrop
    /// </summary>
    /// <param name="dea">dea</param>
    protected override void OnDragDrop(DragEventArgs dea)
    {
      base.OnDragDrop(dea);
      if (dea.Data.GetDataPresent("DdBausteinkuerzel"))
      {
        var d = dea.Data.GetData("DdBausteinkuerzel");
        if (d is int)
        {
          var tap = this.ClientPointToDocument(this.PointToClient(new Point(dea.X, dea.Y)));
          this.InputPosition = new InputPosition(tap);
          this.Focus();
          // The dropped number is inserted as a shortcut field at the drop position.
          this.InsertKuerzel((int)d);
        }
      }
    }

    /// <summary>
    /// OnChanged
    /// </summary>
    /// <param name="e">e</param>
    protected override void OnChanged(EventArgs e)
    {
      base.OnChanged(e);

      // Every target area touched by an edit is flagged as user-edited, which the paint handler
      // draws in blue. This happens only while areas are checked and editable, and not during the
      // messages that clear checkChanged.
      if (this.checkChanged && this.DocumentTargetAreaCheckChanged && this.DocumentTargetAreaEditable && this.EditMode == EditMode.ReadWrite)
      {
        var list = this.GetSelectedTargetAreas();
        foreach (var area in list)
        {
          area.Begin.UserEdit = true;
        }
      }
    }

    /// <summary>
    /// Wird aufgerufen, bevor das Kontextmenü aufgerufen wird
    /// </summary>
    /// <param name="e">TextContextMenuEventArgs</param>
    protected override void OnTextContextMenuOpening(TextContextMenuEventArgs e)
    {
      base.OnTextContextMenuOpening(e);
      // The built-in text context menu is always suppressed.
      e.Cancel = true;
    }

    /// <summary>
    /// Text Control ist weg!
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.DisposeSpellChecker();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Document link clicked
    /// </summary>
    /// <param name="e">Kein Wert</param>
    protected override void OnDocumentLinkClicked(DocumentLinkEventArgs e)
    {
      base.OnDocumentLinkClicked(e);
      if (this.documentLinkClickedCallback != null)
      {
        // The callback is invoked even when the event has no link, and then receives null.
        var dl = e.DocumentLink != null ? new InternalDocumentLink(e.DocumentLink) : null;
        this.documentLinkClickedCallback(dl);
      }
    }

    #endregion

    #region SpellChecker

    /// <summary>
    /// Aktiviert die Rechtsschreibprüfung
    /// </summary>
    [DefaultValue(false)]
    [Category("Data")]
    [Description("Aktiviert die Rechtsschreibprüfung")]
    public bool SpellCheckerEnabled
    {
      get
      {
        return spellCheckerEnabled;
      }
      set
      {
        if (spellCheckerEnabled != value)
        {
          spellCheckerEnabled = value;

          // In design mode only the flag is stored. The spell checker is created at runtime when
          // the flag is set to true.
          if (value && !this.DesignMode)
          {
            this.InitSpellChecker(true, false);
            // IsSpellCheckingEnabled is set even if the dictionary could not be found. In that
            // case the language stays "(none)".
            this.IsSpellCheckingEnabled = value;
          }
          else if (!value)
          {
            this.IsSpellCheckingEnabled = false;
          }
        }
      }
    }


    /// <summary>
    /// Aktiviert die Silbentrennung
    /// </summary>
    [DefaultValue(false)]
    [Category("Data")]
    [Description("Aktiviert die Silbentrennung")]
    public bool HyphenationEnabled
    {
      get
      {
        return hyphenationEnabled;
      }
      set
      {
        if (hyphenationEnabled != value)
        {
          hyphenationEnabled = value;
          // Hyphenation follows the same design-mode rule as spell checking.
          if (value && !this.DesignMode)
          {
            this.InitSpellChecker(false, true);
            this.IsHyphenationEnabled = value;
          }
          else if (!value)
          {
            this.IsHyphenationEnabled = false;
          }
        }
      }
    }

    private void InitSpellChecker(bool spellCheck, bool hyphenation)
    {
      // Dictionary lookup happens at most once per control. If the folder or the .aff file is
      // missing, the language stays "(none)" and is not retried later.
      if (!this.spellDictionariesFoldersChecked && spellCheck)
      {
        spellDictionariesFoldersChecked = true;
        // Dictionaries are looked up in a Dictionaries folder next to the application base
        // directory. The base directory ends with a separator, so plain concatenation is used.
        string dictFolder = AppDomain.CurrentDomain.BaseDirectory + @"Dictionaries\";
        if (!Directory.Exists(dictFolder))
        {
          if (spellChecker != null)
            spellChecker.Language = "(none)";
          System.Diagnostics.Trace.TraceInformation("SpellChecker dictionary folder '" + dictFolder + "' not found!");
          return;
        }

        string openOfficeDict = Path.Combine(dictFolder, "de_DE.aff");
        if (!File.Exists(openOfficeDict))
        {
          if (spellChecker != null)
            spellChecker.Language = "(none)";
          System.Diagnostics.Trace.TraceInformation("SpellChecker language file 'de_DE.aff' not found!");
          return;
        }

        // One TXSpellChecker is shared by spelling and hyphenation. Whichever feature is enabled
        // first creates it, with both languages off, and the license key is set before
        // construction.
        if (spellChecker == null)
        {
          LicenseHelper.SetSpellCheckerlLicenseKey();
          spellChecker = new TXTextControl.Proofing.TXSpellChecker("(none)");
          spellChecker.Language = "(none)";
          spellChecker.HyphenationLanguage = "(none)";
          this.SpellChecker = spellChecker;
        }

        var dict = new TXTextControl.Proofing.OpenOfficeDictionary(openOfficeDict);
        this.spellChecker.Dictionaries.Add(dict);
        // The language name is set to the dictionary file name. Words in all caps, words with
        // digits and words in mixed case are never flagged.
        this.spellChecker.Language = "de_DE.dic";
        this.spellChecker.IgnoreWord = TXTextControl.Proofing.TXSpell.IgnoreWordSettings.WordsAllCaps | TXTextControl.Proofing.TXSpell.IgnoreWordSettings.WordsWithNumbers | TXTextControl.Proofing.TXSpell.IgnoreWordSettings.WordsMixedCase;
      }

      // Like the dictionary, the hyphenation list is looked up only once. The return statements
      // above end the method, so this part is reached only when the spelling part completed or was
      // not requested.
      if (!this.spellHyphenationListsFoldersChecked && hyphenation)
      {
        spellHyphenationListsFoldersChecked = true;
        string hyphFolder = AppDomain.CurrentDomain.BaseDirectory + @"HyphenationLists\";
        if (!Directory.Exists(hyphFolder))
        {
          if (spellChecker != null)
            spellChecker.HyphenationLanguage = "(none)";
          System.Diagnostics.Trace.TraceInformation("SpellChecker hyphenation folder '" + hyphFolder + "' not found!");
          return;
        }

        string libreOfficeHyph = Path.Combine(hyphFolder, "hyph_de.dic");
        if (!File.Exists(libreOfficeHyph))
        {
          if (spellChecker != null)
            spellChecker.HyphenationLanguage = "(none)";
          System.Diagnostics.Trace.TraceInformation("SpellChecker hyphenation language file 'hyph_de.dic' not found!");
          return;
        }

        if (spellChecker == null)
        {
          LicenseHelper.SetSpellCheckerlLicenseKey();
          spellChecker = new TXTextControl.Proofing.TXSpellChecker("(none)");
          spellChecker.Language = "(none)";
          spellChecker.HyphenationLanguage = "(none)";
          this.SpellChecker = spellChecker;
        }

        var hypList = new TXTextControl.Proofing.HyphenationList(libreOfficeHyph);
        this.spellChecker.HyphenationLists.Add(hypList);
        this.spellChecker.HyphenationLanguage = "hyph_de.dic";
      }
    }
    /// <summary>
    /// No user dictionary path is provided.
    /// </summary>
    private static string SpellUserDictionary()
    {
      return null;
    }

    /// <summary>
    /// Dialog: Rechtsschreibprüfung
    /// </summary>
    public void SpellCheckDialog()
    {
      // The dialog opens only when spell checking is enabled and a spell checker has been
      // attached.
      if (SpellCheckerEnabled == false) return;
      if (base.SpellChecker != null)
      {
        base.SpellCheckDialog();
      }
    }

    /// <summary>
    /// Called from Dispose, so the spell checker is released together with the control. Clearing
    /// the reference makes a second call do nothing.
    /// </summary>
    private void DisposeSpellChecker()
    {
      if (base.SpellChecker != null)
      {
        base.SpellChecker.Dispose();
        base.SpellChecker = null;
      }
    }

    #endregion

    /// <summary>
    /// Niedrige Kommandos ab hier.
    /// </summary>
    /// <param name="message">Message</param>
    protected override void WndProc(ref Message message)
    {
      try
      {
        switch (message.Msg)
        {
          // A click in a protected area is processed with the control forced to read-only. The
          // caret and selection can move, but nothing is edited. The previous mode is restored
          // right after the base handler.
          case 0x201/*WM_LBUTTONDOWN*/:
            // Mausklick in gesperrtem Bausteinbereich nur lesend verarbeiten
            if (this.BlockedAreaMouse)
            {
              TXTextControl.EditMode editMode = this.EditMode;

              this.EditMode = TXTextControl.EditMode.ReadOnly;

              base.WndProc(ref message);

              this.EditMode = editMode;

              return;
            }
            break;

          case 0x300/*WM_CUT*/:
            if (this.DocumentTargetAreaCheckChanged && this.BlockedArea)
            {
              return;
            }
            break;

          // With FullPasteEnabled off, the clipboard is inserted as plain text only. It goes into
          // the active text frame first, then the active header or footer, then the main text, and
          // the base paste never runs.
          case 0x302/*WM_PASTE*/:
            // ohne FullPasteEnabled nur als Text einfügen
            if (this.DocumentTargetAreaCheckChanged && this.BlockedArea)
            {
              return;
            }
            else if (!this.FullPasteEnabled)
            {
              if (this.ActiveTextFrame != null)
              {
                this.ActiveTextFrame.Selection.Text = Clipboard.GetText(TextDataFormat.Text);
              }
              else if (this.ActiveHeaderFooter != null)
              {
                this.ActiveHeaderFooter.Selection.Text = Clipboard.GetText(TextDataFormat.Text);
              }
              else
              {
                this.Selection.Text = Clipboard.GetText(TextDataFormat.Text);
              }
              return;
            }
            break;

          // On focus, the base message is handled first so the input position is current. After
          // that the bars are enabled or disabled from BlockedArea. Passing true forces the
          // Enabled toggle even when the state looks unchanged.
          case 0x7/*WM_SETFOCUS*/:
            if (this.checkFocus && this.DocumentTargetAreaCheckChanged)
            {
              base.WndProc(ref message);
              this.EnableBars(!this.BlockedArea, true);
              return;
            }
            break;

          // While these messages are processed, checkChanged is off, so OnChanged does not mark
          // target areas as user-edited. The flag is restored after the base call, but not if that
          // call throws.
          case 0x7F0:
          case 0x7F8:
            this.checkChanged = false; // zulässig...
            base.WndProc(ref message);
            this.checkChanged = true;
            return;

          // While these messages are processed, checkFocus is off, so a focus message arriving
          // during them does not re-evaluate the bars.
          case 0x49A:
          case 0x49E:
          case 0x4E2:
          case 0x4EE:
          case 0x51A:
          case 0x51B:
          case 0x51C:
          case 0x763:
            this.checkFocus = false; // zulässig
            base.WndProc(ref message);
            this.checkFocus = true;
            return;

          // für DocumentTargetMarkers
          case 0xf/*WM_PAINT*/:
          case 0x114/*WM_HSCROLL*/:
          case 0x115/*WM_VSCROLL*/:
            if (this.DocumentTargetAreaCheckChanged)
            {
              this.Invalidate();
              base.WndProc(ref message);

              var list = ParseBaustein.GetTargetAreas(this);
              if (list.Count == 0) return;
              using (var g = this.CreateGraphics())
              {
                // Areas are outlined red when target areas are locked and green when they are
                // editable. Areas the user has edited are drawn blue, but only while editing is
                // allowed. The fills use alpha 100 so the text stays readable.
                using (var redPen = new System.Drawing.Pen(!this.DocumentTargetAreaEditable ? System.Drawing.Color.Red : System.Drawing.Color.Green, 1))
                {
                  using (var bluePen = new System.Drawing.Pen(System.Drawing.Color.Blue, 1))
                  {
                    using (var redBrush = new System.Drawing.SolidBrush(!this.DocumentTargetAreaEditable ? System.Drawing.Color.FromArgb(100, 255, 0, 0) : System.Drawing.Color.FromArgb(100, 0, 255, 0)))
                    {
                      using (var blueBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(100, 0, 0, 255)))
                      {
                        foreach (var area in list)
                        {
                          var p2 = this.DocumentPointToClient(area.Begin.Target.Bounds.Location);
                          // Areas that start below the client area or end above it are skipped.
                          // The marker is a 4-pixel-wide bar at x=1, spanning from the top of the
                          // begin target to the bottom of the end target.
                          if (p2.Y > this.Height)
                          {
                            continue;
                          }

                          var p3 = this.DocumentPointToClient(new System.Drawing.Point(0, area.End.Target.Bounds.Bottom));
                          if (p3.Y < 0)
                          {
                            continue;
                          }

                          var line = new Rectangle(1, p2.Y, 4, p3.Y - p2.Y);
                          g.DrawRectangle(this.DocumentTargetAreaEditable && area.UserEdit ? bluePen : redPen, line);

                          // The fill is inset by one pixel inside the outline, so the outline
                          // stays visible.
                          line = new Rectangle(line.X + 1, line.Y + 1, line.Width - 1, line.Height - 1);
                          g.FillRectangle(this.DocumentTargetAreaEditable && (area.UserEdit) ? blueBrush : redBrush, line);
                        }
                      }
                    }
                  }
                }
              }
              return;
            }
            break;
        }

        base.WndProc(ref message);
      }
      catch (Exception ee)
      {
        StackTrace str = new StackTrace();
        System.Diagnostics.Trace.TraceError("WndProc: " + message + System.Environment.NewLine +
          ee.GetType().Name + ": " + ee.Message + System.Environment.NewLine +
          "Stack: " + str.ToString());
        throw;
      }
    }

    #region ITextControlBase Members

    /// <summary>
    /// Fired whenever the content of the text control has been modified.
    /// </summary>
    event EventHandler ITxTextControl.Changed
    {
      add
      {
        base.Changed += value;
      }
      remove
      {
        base.Changed -= value;
      }
    }

    /// <summary>
    /// Fired every time the input position changes in the document.
    /// </summary>
    event EventHandler ITxTextControl.InputPositionChanged
    {
      add
      {
        base.InputPositionChanged += value;
      }
      remove
      {
        base.InputPositionChanged -= value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the component has been disposed. True if the component is disposed; otherwise false.
    /// </summary>
    bool ITxTextControl.IsDisposed
    {
      get
      {
        return base.IsDisposed;
      }
    }

    /// <summary>
    /// Determines whether the undo/redo functionality is enabled. The UndoRedoChange event
    /// will let you know about possible changes that should be restriced in some situation.
    /// </summary>
    bool ITxTextControl.AllowUndo
    {
      get
      {
        return base.AllowUndo;
      }
      set
      {
        base.AllowUndo = value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether an undo or redo action is available. True if an undo action is available; otherwise false.
    /// </summary>
    bool ITxTextControl.CanUndo
    {
      get
      {
        return base.CanUndo;
      }
    }

    /// <summary>
    /// Gets a value indicating whether an redo action is available. True if an redo action is available; otherwise false.
    /// </summary>
    bool ITxTextControl.CanRedo
    {
      get
      {
        return base.CanRedo;
      }
    }

    /// <summary>
    /// Gets whether a selection can be copied to the clipboard. You may use the Copy and Cut method if the property is equal to true.
    /// The property will be changed as soon as the TextContent.Changed event is fired.
    /// </summary>
    bool ITxTextControl.CanCopy
    {
      get
      {
        return base.CanCopy;
      }
    }

    /// <summary>
    /// Gets whether a clipboard content can be pasted in the document contents. You may use the Paste method if the property is equal to true.
    /// The property will be changed as soon as the TextContent.Changed event is fired.
    /// </summary>
    bool ITxTextControl.CanPaste
    {
      get
      {
        return base.CanPaste;
      }
    }

    /// <summary>
    /// Determines whether document target area marker shall be displayed.
    /// To customize the marker appearance please add a handler to the DocumentTargetDraw event.
    /// </summary>
    bool ITxTextControl.DocumentTargetMarkers
    {
      get
      {
        return base.DocumentTargetMarkers;
      }
      set
      {
        base.DocumentTargetMarkers = value;
      }
    }

    /// <summary>
    /// Determines zoom factor. The zoom factor value can be in the range of 50 and 200%.
    /// </summary>
    int ITxTextControl.ZoomFactor
    {
      get
      {
        return base.ZoomFactor;
      }
      set
      {
        base.ZoomFactor = value;
      }
    }

    /// <summary>
    /// Determines whether the selection shall be displayed when the text control has lost the focus.
    /// The text control will only store the HideSelection setting. The Selection.HideSelection property will be applied each time
    /// the text control applies the new selection by using Select, Find or any other method changing the selection.
    /// </summary>
    bool ITxTextControl.HideSelection
    {
      get
      {
        return base.HideSelection;
      }
      set
      {
        base.HideSelection = value;
      }
    }

    /// <summary>
    /// Represents the scroll location of the document corresponding to a horizontal and vertical scrollbar.
    /// </summary>
    System.Drawing.Point ITxTextControl.ScrollLocation
    {
      get
      {
        return base.ScrollLocation;
      }
      set
      {
        base.ScrollLocation = value;
      }
    }

    /// <summary>
    /// Performs an undo action (if enabled) and reverts the last operation done in the text control.
    /// </summary>
    void ITxTextControl.Undo()
    {
      base.Undo();
    }

    /// <summary>
    /// Performs a redo action (if enabled) where the last undo operation has been reverted.
    /// </summary>
    void ITxTextControl.Redo()
    {
      base.Redo();
    }

    /// <summary>
    /// Moves the current selection to the clipboard.
    /// </summary>
    void ITxTextControl.Cut()
    {
      base.Cut();
    }

    /// <summary>
    /// Copies the current selection to the clipboard.
    /// </summary>
    void ITxTextControl.Copy()
    {
      base.Copy();
    }

    /// <summary>
    /// Pastes the clipboard contents into the underlayingdocum.
    /// </summary>
    void ITxTextControl.Paste()
    {
      base.Paste();
    }

    /// <summary>
    /// Clears the undo and redo stack.
    /// </summary>
    void ITxTextControl.ClearUndo()
    {
      base.ClearUndo();
    }

    /// <summary>
    /// Opens the Find dialog where the input position is placed after the next found pattern.
    /// </summary>
    void ITxTextControl.Find()
    {
      base.Find();
    }

    /// <summary>
    /// Opens the Replace dialog where the selection is replaced after the next found pattern.
    /// The replace method must be called again to perform the next replacement action.
    /// </summary>
    void ITxTextControl.Replace()
    {
      base.Replace();
    }

    /// <summary>
    /// Shows the font dialog.
    /// </summary>
    /// <returns>Returns a TXTextControl.DialogResult enumerator.</returns>
    DialogResult ITxTextControl.FontDialog()
    {
      return base.FontDialog();
    }
    /// <summary>
    /// Shows the formatting styles dialog.
    /// </summary>
    /// <returns>Returns a TXTextControl.DialogResult enumerator.</returns>
    DialogResult ITxTextControl.FormattingStylesDialog()
    {
      return base.FormattingStylesDialog();
    }
    /// <summary>
    /// Shows the image attributes dialog if an image is selected.
    /// </summary>
    /// <returns>Returns a TXTextControl.DialogResult enumerator.</returns>
    DialogResult ITxTextControl.ImageAttributesDialog()
    {
      return base.ImageAttributesDialog();
    }
    /// <summary>
    /// Shows the language dialog.
    /// </summary>
    /// <returns>Returns a TXTextControl.DialogResult enumerator.</returns>
    DialogResult ITxTextControl.LanguageDialog()
    {
      return base.LanguageDialog();
    }
    /// <summary>
    /// Shows the list format dialog if a list is present.
    /// </summary>
    /// <returns>Returns a TXTextControl.DialogResult enumerator.</returns>
    DialogResult ITxTextControl.ListFormatDialog()
    {
      return base.ListFormatDialog();
    }
    /// <summary>
    /// Shows the section format dialog.
    /// </summary>
    /// <param name="activeTab">
    /// Defines which tab of the <see cref="T:SectionFormatDialog"/> will be shown as the
    /// active tab.
    /// </param>
    /// <returns>Returns a TXTextControl.DialogResult enumerator.</returns>
    DialogResult ITxTextControl.SectionFormatDialog(int activeTab)
    {
      return base.SectionFormatDialog(activeTab);
    }
    /// <summary>
    /// Shows the tab dialog.
    /// </summary>
    /// <returns>Returns a TXTextControl.DialogResult enumerator.</returns>
    DialogResult ITxTextControl.TabDialog()
    {
      return base.TabDialog();
    }
    /// <summary>
    /// Shows the table format dialog if a table is present.
    /// </summary>
    /// <returns>Returns a TXTextControl.DialogResult enumerator.</returns>
    DialogResult ITxTextControl.TableFormatDialog()
    {
      return base.TableFormatDialog();
    }
    /// <summary>
    /// Shows the text frame attributes dialog if a text frame is present.
    /// </summary>
    /// <returns>Returns a TXTextControl.DialogResult enumerator.</returns>
    DialogResult ITxTextControl.TextFrameAttributesDialog()
    {
      return base.TextFrameAttributesDialog();
    }


    /// <summary>
    /// Opens the print preview window where the print settings can be reviewed and the print process be started.
    /// </summary>
    /// <param name="docName">The document name which will be used for the print job.</param>
    void ITxTextControl.PrintPreview(string docName)
    {
      base.PrintPreview(docName);
    }

    #endregion

    #region ITxServerTextControl Members

    /// <summary>
    /// The formatting printer that shall be used for text formatting. You can the formatting printer
    /// also via the app-specific configuration file (if used). There the formatting printer setting is
    /// set through the element "TextControl.Default.Settings/TextControl/FormattingPrinter".
    /// </summary>
    string ITxServerTextControl.FormattingPrinter
    {
      get
      {
        return base.FormattingPrinter;
      }
      set
      {
        base.FormattingPrinter = value;
      }
    }

    /// <summary>
    /// Determines the page orientation that shall be used for printing.
    /// </summary>
    bool ITxServerTextControl.Landscape
    {
      get
      {
        return base.Landscape;
      }
      set
      {
        base.Landscape = value;
      }
    }

    /// <summary>
    /// The current amount of pages in the document available for printing.
    /// </summary>
    int ITxServerTextControl.Pages
    {
      get
      {
        return base.Pages;
      }
    }

    /// <summary>
    /// Selects text in the TextControl.
    /// </summary>
    /// <param name="start">The starting position of text to select.</param>
    /// <param name="length">The number of characters to select.</param>
    void ITxServerTextControl.Select(int start, int length)
    {
      base.Select(start, length);
    }
    #endregion

    #region ITextControlBase Members

    /// <summary>
    /// Represents the main measuring unit of the text control. The TX Text Control ActiveX / Server Edition
    /// provides different main measuring units such as inch, centimeter, etc. If you change the main measuring
    /// unit all page measurements coordinates, sizes and lengths will be automatically changed from and to the
    /// new unit. You can set the default measuring unit using the XML App Configuration Configuration such as
    /// TextControl.Default.Settings/PageUnit.
    /// </summary>
    TXTextControl.MeasuringUnit ITextControlBase.PageUnit
    {
      get
      {
        return base.PageUnit;
      }
      set
      {
        base.PageUnit = value;
      }
    }

    /// <summary>
    /// Represents all formfield target regions within the text control. Document targets are fields starting
    /// with the name TRG and are handled exclusively like formfields.
    /// </summary>
    TXTextControl.DocumentTargetCollection ITextControlBase.DocumentTargets
    {
      get
      {
        return base.DocumentTargets;
      }
    }

    /// <summary>
    /// Gets or sets the caret position. The InputPosition structure includes text position, as well as the page position with we use intern.
    /// </summary>
    TXTextControl.InputPosition ITextControlBase.InputPosition
    {
      get
      {
        return base.InputPosition;
      }
      set
      {
        base.InputPosition = value;
      }
    }

    /// <summary>
    /// Represents the section collection and provides access to each section by index. A section collection
    /// represents the total amount of document sections in the text control.
    /// Please note that sections cannot be removed from the SectionCollection. When the TXTextControl.SectionCollection:Remove expose
    /// the fact that sections inherits the format of the previous section if the ParentSection property is
    /// set to TXTextControl.TextControl.Sections.TXTextControl.SectionCollection.ParentSection.None it can be easily
    /// misunderstood. The remove function does not delete a section and the changes are applied to the new
    /// parent section of the given section inheritance.
    /// </summary>
    TXTextControl.SectionCollection ITextControlBase.Sections
    {
      get
      {
        return base.Sections;
      }
    }

    /// <summary>
    /// Represents the header and footer collection of the text control.
    /// </summary>
    TXTextControl.HeaderFooterCollection ITextControlBase.HeadersAndFooters
    {
      get
      {
        return base.HeadersAndFooters;
      }
    }

    /// <summary>
    /// Represents the text frame and anchored frame collection within the text control including
    /// all headers, footers and text frames.
    /// </summary>
    TXTextControl.TextFrameCollection ITextControlBase.TextFrames
    {
      get
      {
        return base.TextFrames;
      }
    }

    /// <summary>
    /// Determines whether the undo/redo functionality is enabled. The UndoRedoChange event
    /// will let you know about possible changes that should be restriced in some situation.
    /// </summary>
    bool ITextControlBase.AllowUndo
    {
      get
      {
        return base.AllowUndo;
      }
      set
      {
        base.AllowUndo = value;
      }
    }

    /// <summary>
    /// Represents the scroll location of the document corresponding to a horizontal and vertical scrollbar.
    /// </summary>
    Point ITextControlBase.ScrollLocation
    {
      get
      {
        return base.ScrollLocation;
      }
      set
      {
        base.ScrollLocation = value;
      }
    }

    /// <summary>
    /// Selects text in the TextControl.
    /// </summary>
    /// <param name="start">The starting position of text to select.</param>
    /// <param name="length">The number of characters to select.</param>
    void ITextControlBase.Select(int start, int length)
    {
      base.Select(start, length);
    }

    /// <summary>
    /// Lädt den Inhalt eines String in das Dokument. String kann RTF oder PlainText sein.
    /// </summary>
    /// <param name="stringData">Rtf oder PlainText</param>
    /// <param name="stringStreamType">RTF oder Plain</param>
    void ITextControlBase.Load(string stringData, StringStreamType stringStreamType)
    {
      base.Load(stringData, stringStreamType);
    }

    /// <summary>
    /// Speichert RTF oder PlainText in ein String.
    /// </summary>
    /// <param name="stringData">RTF oder PlainText</param>
    /// <param name="stringStreamType">RTF oder Plain</param>
    void ITextControlBase.Save(out string stringData, StringStreamType stringStreamType)
    {
      base.Save(out stringData, stringStreamType);
    }

    /// <summary>
    /// Retrieves PDF related information from a TextControl.
    /// </summary>
    TXTextControl.PageCollection ITextControlBase.GetPages()
    {
      return base.GetPages();
    }

    #endregion
  }
}

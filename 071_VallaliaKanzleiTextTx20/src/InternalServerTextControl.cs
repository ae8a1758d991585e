/*
 * Adapts TXTextControl's ServerTextControl to the ITxServerTextControl and ITextControlBase
 * interfaces. Construction sets the formatting printer, creates the control and sets an A4 page in
 * millimetres; the page size and margins exposed through ITxServerTextControl are converted to
 * whole points by switching PageUnit for the duration of the access. Collection, selection and
 * input-position properties return new wrapper objects on each access, and many operations are
 * delegated to static Tools methods with this control passed in. The Load and Save methods turn
 * flags into library stream types; some loads then call Tools.CheckTextfieldsSpellCheck, and PDF
 * output and printing switch to Tools.FormattingPrinterStandard and restore the previous printer
 * in a finally block. The ITextControlBase members meant for an on-screen editor return fixed
 * values and discard writes.
 */
namespace Vallalia.Kanzlei.Text.Tx20
{
    using C1.C1Preview;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.IO;
    using System.Collections.Generic;
    using TXTextControl;

    [DesignerCategory ( "code" ), LicenseProvider ( typeof ( LicenseProvider ) )]
    internal class InternalServerTextControl : ServerTextControl, ITxServerTextControl, ITextControlBase
    {
        #region == Felder ==
        /// <summary>
        /// Optional hook read by RaiseBeforeRebuildTargetArea; while it is null, every rebuild is
        /// allowed. It is set only through the explicit ITxServerTextControl property.
        /// </summary>
        TxBeforeRebuildTargetAreaCallback beforeRebuildTargetAreaCallback;
        #endregion

        #region == Konstruktoren ==

        // ReSharper disable UnusedParameter.Local
        public InternalServerTextControl ( ) : this ( LicenseHelper.SetServerTextControlLicenseKey ( ) )
        {
        }
        // ReSharper restore UnusedParameter.Local

        private InternalServerTextControl ( string licenseCheck )
        {
            // The public constructor's chained argument,
            // LicenseHelper.SetServerTextControlLicenseKey(), is evaluated before any base
            // constructor runs, so that call has already happened by this point. The formatting
            // printer is set before base.Create().
            FormattingPrinter = "Display";
            base.Create ( );
            // PageUnit has to come before PageSize, because the size is read in the unit currently
            // set: 210 × 297 is interpreted as millimetres, an A4 page. Swapping the two lines
            // would apply these numbers in whatever unit was active before.
            PageUnit = MeasuringUnit.Mm;
            PageSize = new PageSize ( 210, 297 );
        }
        #endregion

        #region == TxServerTextControl Properties ==
        // ReSharper disable RedundantBaseQualifier

        ITxSelection ITxServerTextControl.Selection
        {
            // Each read wraps the library Selection in a new InternalSelection, so results should
            // not be compared by reference.
            get { return new InternalSelection ( this.Selection ); }
        }



        ITxInputPosition ITxServerTextControl.InputPosition
        {
            get { return new InternalInputPosition ( this.InputPosition ); }
        }



        Size ITxServerTextControl.PageSize
        {
            get
            {
                // PageUnit is switched to points only for this read and is then restored, so
                // callers get points whatever unit the control uses. The (int) casts truncate: an
                // A4 page of about 595.3 × 841.9 points comes back as 595 × 841.
                MeasuringUnit tempUnit = this.PageUnit;
                this.PageUnit = MeasuringUnit.Point;
                Size result = new Size ( ( int ) this.PageSize.Width, ( int ) this.PageSize.Height );
                this.PageUnit = tempUnit;
                return result;
            }
            set
            {
                // The setter also takes whole points. A size read from the getter and written back
                // keeps only whole points, so an 841.9-point height becomes 841.
                MeasuringUnit tempUnit = this.PageUnit;
                this.PageUnit = MeasuringUnit.Point;
                this.PageSize = new PageSize ( value.Width, value.Height );
                this.PageUnit = tempUnit;
            }
        }



        [Browsable ( false ), EditorBrowsable ( EditorBrowsableState.Never )]
        Margins ITxServerTextControl.PageMargins
        {
            get
            {
                MeasuringUnit tempUnit = this.PageUnit;
                this.PageUnit = MeasuringUnit.Point;
                // System.Drawing.Printing.Margins takes left, right, top, bottom, so the values
                // are reordered from the library's margins, and each one is truncated to whole
                // points like the page size.
                Margins result = new Margins ( ( int ) this.PageMargins.Left, ( int ) this.PageMargins.Right, ( int ) this.PageMargins.Top, ( int ) this.PageMargins.Bottom );
                this.PageUnit = tempUnit;
                return result;
            }
            set
            {
                MeasuringUnit tempUnit = this.PageUnit;
                this.PageUnit = MeasuringUnit.Point;
                // PageMargins is built from left, top, right, bottom, an order that differs from
                // Margins; both orders have to be kept when editing these accessors.
                this.PageMargins = new PageMargins ( value.Left, value.Top, value.Right, value.Bottom );
                this.PageUnit = tempUnit;
            }
        }



        [Browsable ( false ), EditorBrowsable ( EditorBrowsableState.Never )]
        TxBeforeRebuildTargetAreaCallback ITxServerTextControl.BeforeRebuildTargetAreaCallback
        {
            get { return beforeRebuildTargetAreaCallback; }
            set { beforeRebuildTargetAreaCallback = value; }
        }
        // ReSharper restore RedundantBaseQualifier
        #endregion

        #region == TextControlBase Properties ==
        // ==nur Dummy-Implementierung, da TextDocument-Eigenschaften==
        bool ITextControlBase.DocumentTargetAreaCheckChanged
        {
            // As with every member in this region, reads return a fixed value and the setter
            // discards its input, so setting true through the interface still reads back false.
            get { return false; }
            set { }
        }



        bool ITextControlBase.AllowUndo
        {
            get { return false; }
            set { }
        }



        Point ITextControlBase.ScrollLocation
        {
            get { return Point.Empty; }
            set { }
        }



        /// <summary>
        /// Write-only and ignored; there is no getter to read a value back.
        /// </summary>
        Point ITextControlBase.ExtendedScrollLocation { set { } }



        bool ITextControlBase.SpellCheckerEnabled
        {
            get { return false; }
            set { }
        }



        bool ITextControlBase.HyphenationEnabled
        {
            get { return false; }
            set { }
        }
        #endregion

        #region == TxServerTextControl Methods ==
        // ReSharper disable RedundantBaseQualifier

        ITxSectionCollection ITxServerTextControl.Sections { get { return new InternalSectionCollection ( this, this.Sections ); } }



        public IEnumerable<TextField> ExtendedTextFields
        {
            get
            {
                // Passes this control to Tools.GetExtendedTextFields and returns its result as raw
                // library TextField objects.
                return Tools.GetExtendedTextFields ( this );
            }
        }



        IEnumerable<ITxTextField> ITxServerTextControl.ExtendedTextFields
        {
            // This is an iterator, so nothing runs until enumeration starts. Each enumeration
            // calls ExtendedTextFields, and through it Tools, again, and wraps every field in a
            // new InternalTextField.
            get { foreach ( var tf in ExtendedTextFields ) yield return new InternalTextField ( tf ); }
        }



        /// <summary>
        /// Like the other collection properties in this region, each access builds a new wrapper
        /// over the library collection. Tables, like Sections, is also given this control.
        /// </summary>
        ITxTextFieldCollection ITxServerTextControl.TextFields { get { return new InternalTextFieldCollection ( this.TextFields ); } }



        ITxDocumentLinkCollection ITxServerTextControl.DocumentLinks { get { return new InternalDocumentLinkCollection ( this.DocumentLinks ); } }



        ITxDocumentTargetCollection ITxServerTextControl.DocumentTargets { get { return new InternalDocumentTargetCollection ( this.DocumentTargets ); } }



        ITxTableCollection ITxServerTextControl.Tables { get { return new InternalTableCollection ( this.Tables, this ); } }



        ITxImageCollection ITxServerTextControl.Images { get { return new InternalImageCollection ( this.Images ); } }



        ITxHeaderFooterCollection ITxServerTextControl.HeadersAndFooters { get { return new InternalHeaderFooterCollection ( this.HeadersAndFooters ); } }



        ITxLineCollection ITxServerTextControl.Lines { get { return new InternalLineCollection ( this.Lines ); } }



        ITxParagraphFormat ITxServerTextControl.ParagraphFormat { get { return new InternalParagraphFormat ( this.ParagraphFormat ); } }



        ITxTextCharCollection ITxServerTextControl.TextChars { get { return new InternalTextCharCollection ( this.TextChars ); } }



        ITxTextFrameCollection ITxServerTextControl.TextFrames { get { return new InternalTextFrameCollection ( this.TextFrames ); } }



        /// <summary>
        /// Computed by Tools.GetSectionSize on every read; the value is not cached.
        /// </summary>
        public Size SectionSize => Tools.GetSectionSize ( this );
        // ReSharper restore RedundantBaseQualifier



        ITxPageCollection ITxServerTextControl.GetPages ( ) { return new InternalPageCollection ( this.GetPages ( ) ); }



        public void SetInputPosition ( Point location )
        {
            // Assigning a new InputPosition is how every overload moves the input position; they
            // differ only in how the InputPosition is built.
            base.InputPosition = new InputPosition ( location );
        }



        public void SetInputPosition ( int textPosition )
        {
            base.InputPosition = new InputPosition ( textPosition );
        }



        public void SetInputPosition ( int textPosition, bool insideTextField )
        {
            base.InputPosition = new InputPosition ( textPosition, insideTextField ? TextFieldPosition.InsideTextField : TextFieldPosition.OutsideTextField );
        }



        public void SetInputPosition ( bool insideTextField )
        {
            // Keeps the current TextPosition and changes only whether that position counts as
            // inside or outside a text field.
            base.InputPosition = new InputPosition ( base.InputPosition.TextPosition, insideTextField ? TextFieldPosition.InsideTextField : TextFieldPosition.OutsideTextField );
        }



        public void SetInputPosition ( int page, int line, int column )
        {
            base.InputPosition = new InputPosition ( page, line, column );
        }



        public bool AddSection ( bool newPage )
        {
            // newPage true starts the section on a new page, false on a new line; the bool from
            // Sections.Add is returned unchanged.
            return base.Sections.Add ( newPage ? SectionBreakKind.BeginAtNewPage : SectionBreakKind.BeginAtNewLine );
        }



        public int Find ( string text, int start )
        {
            return Tools.Find ( this, text, start );
        }



        [EditorBrowsable ( EditorBrowsableState.Never )]
        public bool RaiseBeforeRebuildTargetArea ( ParseBaustein.TargetArea area )
        {
            // With no callback set, every rebuild is allowed. Otherwise cancel starts as false and
            // the callback may set it through the ref parameter. The result is its negation, so
            // true means go ahead: a callback that sets cancel = true makes this method return
            // false.
            if ( this.beforeRebuildTargetAreaCallback != null )
            {
                bool cancel = false;
                this.beforeRebuildTargetAreaCallback ( area, ref cancel );
                return ! cancel;
            }

            return true;
        }
        #endregion

        #region == TextControlBase Methods ==
        /// <summary>
        /// Empty body, so the interface call has no effect on this control.
        /// </summary>
        void ITextControlBase.Refresh ( ) { }
        #endregion

        #region == TxWrapperTextControl Methods ==
        public void InsertKuerzel ( int kuerzelNr )
        {
            // The number is wrapped in hash signs, so 12 becomes "#12#", and passed to
            // InsertTextfield; that method's bool result is not returned from here.
            InsertTextfield ( string.Format ( "#{0}#", kuerzelNr ) );
        }



        public bool InsertTextfield ( string text )
        {
            return Tools.InsertTextfield ( this, text );
        }



        public bool ConvertToTextField ( IEnumerable<string> searchTexte )
        {
            return Tools.ConvertToTextField ( this, searchTexte );
        }



        /// <summary>
        /// Gibt die Bounds des letzten TextChar zurück
        /// </summary>
        public Rectangle GetLastTextCharBounds ( )
        {
            // Goes through the ITxServerTextControl cast to reach the wrapper collection's
            // GetLastTextChar, because the class's own TextChars property is the library
            // collection.
            var lastChar = ( ( ITxServerTextControl ) this ).TextChars.GetLastTextChar ( );

            if ( lastChar != null )
            {
                return lastChar.Bounds;
            }

            // When GetLastTextChar returns null, the result is Rectangle.Empty rather than null or
            // an exception.
            return Rectangle.Empty;
        }
        #endregion

        #region == PreSave bzw. gehackte Methoden ==
        // ReSharper disable RedundantBaseQualifier

        /// <summary>
        /// TX.Print scheint FormattingPrinter nicht zu setzen, bzw. einen Printer, der keinen vorhandenen Papierschacht meldet?...
        /// </summary>
        void ITxServerTextControl.Print ( PrintDocument pd )
        {
            // Saved before the try, so the finally block can put it back even when printing
            // throws.
            string bakFormattingPrinter = this.FormattingPrinter;
            try
            {
                // The printer is swapped only when it differs, so a control already using the
                // standard printer is left untouched.
                if ( bakFormattingPrinter != Tools.FormattingPrinterStandard )
                {
                    this.FormattingPrinter = Tools.FormattingPrinterStandard;
                }

                // this.Print resolves to the inherited ServerTextControl.Print, because an
                // explicit interface member cannot be called through this without a cast, so the
                // call does not recurse into this method.
                this.Print ( pd );
            }
            finally
            {
                // Restores the printer only when the value actually differs, which covers the
                // swapped case and leaves an unswapped printer alone.
                if ( bakFormattingPrinter != this.FormattingPrinter )
                {
                    this.FormattingPrinter = bakFormattingPrinter;
                }
            }
        }


        [EditorBrowsable ( EditorBrowsableState.Never )]
        public void GetSelectionFont ( out string fontName, out FontStyle fontStyle, out float fontSize )
        {
            Tools.GetSelectionFont ( this, out fontName, out fontStyle, out fontSize );
        }



        [EditorBrowsable ( EditorBrowsableState.Never )]
        public bool GetPageSizeFromSelection ( out Size paperSize, out bool landscape, out Margins pageMargins )
        {
            return Tools.GetPageSizeFromSelection ( this, out paperSize, out landscape, out pageMargins );
        }



        public int GetBlockWidthFromSelection ( )
        {
            return Tools.GetBlockWidthFromSelection ( this );
        }



        [EditorBrowsable ( EditorBrowsableState.Never )]
        public void FormatCellTextDistance ( bool onlyInnerTables )
        {
            Tools.FormatCellTextDistance ( this, onlyInnerTables );
        }



        [EditorBrowsable ( EditorBrowsableState.Never )]
        public void PurgeSimple ( )
        {
            Tools.PurgeSimple ( this );
        }



        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CreateRtfImage(string imageFile, out string imageRtf)
        {
            Tools.CreateRtfImage(this, imageFile, out imageRtf);
        }



        [EditorBrowsable ( EditorBrowsableState.Never )]
        public void CreateRtfTableFromRenderTable ( C1PrintDocument doc, RenderTable renderTable, out string rtfTabelle )
        {
            Tools.CreateRtfTableFromRenderTable ( this, doc, renderTable, out rtfTabelle );
        }



        void ITxServerTextControl.CreateRtfTableFromRenderTable ( object c1PrintDocument, object c1RenderTable, out string rtfTabelle )
        {
            // The is test also fails for null, so a null argument raises ArgumentException here
            // rather than ArgumentNullException.
            if ( ! ( c1PrintDocument is C1PrintDocument ) )
            {
                throw new ArgumentException( "Kein C1PrintDocument", "c1PrintDocument" );
            }
            if ( ! ( c1RenderTable is RenderTable ) )
            {
                throw new ArgumentException( "Kein C1 RenderTable", "c1RenderTable" );
            }
            // Both arguments are cast only after the checks and are then passed to the public
            // overload, which hands off to Tools.
            this.CreateRtfTableFromRenderTable ( ( C1PrintDocument ) c1PrintDocument, ( RenderTable ) c1RenderTable, out rtfTabelle );
        }



        public void FormatRtfTableFromBilanzauswertung ( ITextControlBase textControl, int indentLeft, bool isTKontenBilanzWithHeader )
        {
            // The textControl argument, not this instance, is what gets handed to Tools; the
            // explicit interface overload below passes this.
            Tools.FormatRtfTableFromBilanzauswertung ( textControl, indentLeft, isTKontenBilanzWithHeader );
        }



        void ITxServerTextControl.FormatRtfTableFromBilanzauswertung ( int indentLeft, bool isTKontenBilanzWithHeader )
        {
            this.FormatRtfTableFromBilanzauswertung ( this, indentLeft, isTKontenBilanzWithHeader );
        }
        // ReSharper restore RedundantBaseQualifier
        #endregion

        #region == TextControlBase Methods und Properties ==
        // ReSharper disable RedundantBaseQualifier
        public void AppendFromString(string stringData, bool isRtf, bool startWithNewSection)
        {
            // isRtf chooses RTF or plain text, and startWithNewSection chooses
            // AppendSettings.StartWithNewSection or None. Unlike the RTF loads, appending never
            // calls Tools.CheckTextfieldsSpellCheck.
            this.Append(stringData, isRtf ? StringStreamType.RichTextFormat : StringStreamType.PlainText, startWithNewSection ? AppendSettings.StartWithNewSection : AppendSettings.None);
        }

        public void AppendFromBinaryInternFormat(byte[] bytes, bool unicode, bool startWithNewSection)
        {
            this.Append(bytes, unicode ? BinaryStreamType.InternalUnicodeFormat : BinaryStreamType.InternalFormat, startWithNewSection ? AppendSettings.StartWithNewSection : AppendSettings.None);
        }


        public void LoadFromString(string stringData, bool isRtf)
        {
            this.Load(stringData, isRtf ? StringStreamType.RichTextFormat : StringStreamType.PlainText);
            // Tools.CheckTextfieldsSpellCheck runs only after an RTF string load; plain-text and
            // HTML strings skip it. Of the file and stream loads, the RTF and internal binary
            // loads call it, while the MSWord, WordprocessingML, HTML and PDF loads do not.
            if ( isRtf )
            {
                Tools.CheckTextfieldsSpellCheck ( this );
            }
        }

        public void LoadFromStringHtml(string htmlData)
        {
            this.Load(htmlData, StringStreamType.HTMLFormat);
        }


        public void LoadFromFileRtf(string rtfFilename)
        {
            // Null or empty names raise ArgumentException before Load. The same check guards every
            // file-name load and save in this class.
            if (string.IsNullOrEmpty(rtfFilename))
            {
                throw new ArgumentException("Kein Dateiname angegeben.", "rtfFilename");
            }
            this.Load(rtfFilename, StreamType.RichTextFormat);
            Tools.CheckTextfieldsSpellCheck(this);
        }

        public void LoadFromFileMsWord(string file)
        {
            if (string.IsNullOrEmpty(file))
            {
                throw new ArgumentException("Kein Dateiname angegeben.", "file");
            }
            this.Load(file, StreamType.MSWord);
        }

        public void LoadFromFileWordML(string file)
        {
            if (string.IsNullOrEmpty(file))
            {
                throw new ArgumentException("Kein Dateiname angegeben.", "file");
            }
            this.Load(file, StreamType.WordprocessingML);
        }

        public void LoadFromFileHtml(string file)
        {
            if (string.IsNullOrEmpty(file))
            {
                throw new ArgumentException("Kein Dateiname angegeben.", "file");
            }
            this.Load(file, StreamType.HTMLFormat);
        }


        public void LoadFromBinaryInternFormat(bool unicode, byte[] bytes)
        {
            // unicode selects InternalUnicodeFormat, otherwise InternalFormat, the same mapping
            // that SaveToBinaryInternFormat and AppendFromBinaryInternFormat use.
            this.Load(bytes, unicode ? BinaryStreamType.InternalUnicodeFormat : BinaryStreamType.InternalFormat);
            Tools.CheckTextfieldsSpellCheck(this);
        }


        public void LoadFromStreamRtf(FileStream fileStream)
        {
            // Streams are checked only for null, as in every stream load and save in this class.
            if (fileStream == null)
            {
                throw new ArgumentNullException("fileStream");
            }
            this.Load(fileStream, StreamType.RichTextFormat);
            Tools.CheckTextfieldsSpellCheck(this);
        }

        public void LoadFromStreamDoc(FileStream fileStream)
        {
            if (fileStream == null)
            {
                throw new ArgumentNullException("fileStream");
            }
            this.Load(fileStream, StreamType.MSWord);
        }

        public void LoadFromStreamWordML(FileStream fileStream)
        {
            if (fileStream == null)
            {
                throw new ArgumentNullException("fileStream");
            }
            this.Load(fileStream, StreamType.WordprocessingML);
        }

        public void LoadFromStreamHtml(FileStream fileStream)
        {
            if (fileStream == null)
            {
                throw new ArgumentNullException("fileStream");
            }
            this.Load(fileStream, StreamType.HTMLFormat);
        }

        public void LoadFromStreamPdf(FileStream fileStream)
        {
            if (fileStream == null)
            {
                throw new ArgumentNullException("fileStream");
            }
            this.Load(fileStream, StreamType.AdobePDF);
        }


        public void SaveToStreamPdf(FileStream pdfStream, bool asPdfa)
        {
            if (pdfStream == null)
            {
                throw new ArgumentNullException("pdfStream");
            }

            // Uses the same swap-and-restore as the explicit Print: the PDF is produced with
            // Tools.FormattingPrinterStandard, and the previous printer is restored in finally
            // even if Save throws.
            string bakFormattingPrinter = this.FormattingPrinter;
            try
            {
                if (bakFormattingPrinter != Tools.FormattingPrinterStandard)
                {
                    this.FormattingPrinter = Tools.FormattingPrinterStandard;
                }

                // asPdfa true writes PDF/A, false plain PDF.
                this.Save(pdfStream, asPdfa ? StreamType.AdobePDFA : StreamType.AdobePDF);
            }
            finally
            {
                if (bakFormattingPrinter != this.FormattingPrinter)
                {
                    this.FormattingPrinter = bakFormattingPrinter;
                }
            }
        }

        public void SaveToStreamRtf(FileStream fileStream)
        {
            if (fileStream == null)
            {
                throw new ArgumentNullException("fileStream");
            }
            // The RTF, DOC and HTML saves keep the current formatting printer; only the two PDF
            // saves switch it.
            this.Save(fileStream, StreamType.RichTextFormat);
        }

        public void SaveToStreamDoc(FileStream fileStream)
        {
            if (fileStream == null)
            {
                throw new ArgumentNullException("fileStream");
            }
            this.Save(fileStream, StreamType.MSWord);
        }


        // ReSharper disable InconsistentNaming
        public void SaveToStreamHtml(FileStream fileStream, string imageSavePath, bool cssInline)
        // ReSharper restore InconsistentNaming
        {
            if (fileStream == null)
            {
                throw new ArgumentNullException("fileStream");
            }
            var saveSettings = new SaveSettings ( );

            // cssInline true selects CssSaveMode.Inline, false selects None. imageSavePath is
            // passed on unchecked, null included.
            saveSettings.CssSaveMode = cssInline ? CssSaveMode.Inline : CssSaveMode.None;
            saveSettings.ImageSavePath = imageSavePath;
            
            this.Save ( fileStream, StreamType.HTMLFormat, saveSettings );
        }

        public void SaveToFilePdf(string pdfFileName, bool asPdfa)
        {
            if (string.IsNullOrEmpty(pdfFileName))
            {
                throw new ArgumentException("Kein Dateiname angegeben.", "pdfFileName");
            }

            string bakFormattingPrinter = this.FormattingPrinter;
            try
            {
                if (bakFormattingPrinter != Tools.FormattingPrinterStandard)
                {
                    this.FormattingPrinter = Tools.FormattingPrinterStandard;
                }

                this.Save(pdfFileName, asPdfa ? StreamType.AdobePDFA : StreamType.AdobePDF);
            }
            finally
            {
                if (bakFormattingPrinter != this.FormattingPrinter)
                {
                    this.FormattingPrinter = bakFormattingPrinter;
                }
            }
        }



        // ReSharper disable InconsistentNaming
        public void SaveToFileHtml(string htmlFileName, string imageSavePath)
        // ReSharper restore InconsistentNaming
        {
            if (string.IsNullOrEmpty(htmlFileName))
            {
                throw new ArgumentException("Kein Dateiname angegeben.", "htmlFileName");
            }
            var saveSettings = new SaveSettings ( );

            // Unlike SaveToStreamHtml, the file variant has no CSS option and always uses
            // CssSaveMode.None.
            saveSettings.CssSaveMode = CssSaveMode.None;
            saveSettings.ImageSavePath = imageSavePath;

            this.Save ( htmlFileName, StreamType.HTMLFormat, saveSettings );
        }



        public void SaveToFileRtf(string rtfFileName)
        {
            if (string.IsNullOrEmpty(rtfFileName))
            {
                throw new ArgumentException("Kein Dateiname angegeben.", "rtfFileName");
            }
            this.Save(rtfFileName, StreamType.RichTextFormat);
        }


        public void SaveToString(out string stringData, bool asRtf)
        {
            // stringData is filled through the out parameter; asRtf false yields plain text
            // without formatting.
            this.Save(out stringData, asRtf ? StringStreamType.RichTextFormat : StringStreamType.PlainText);
        }

        public void SaveToBinaryInternFormat(bool unicode, out byte[] bytes)
        {
            this.Save(out bytes, unicode ? BinaryStreamType.InternalUnicodeFormat : BinaryStreamType.InternalFormat);
        }
        // ReSharper restore RedundantBaseQualifier

        string ITxServerTextControl.Text { get => base.Text; set => base.Text = value; }



        /// <summary>
        /// From here on, the explicit interface members forward straight to the inherited
        /// ServerTextControl members with no conversion or wrapping.
        /// </summary>
        string ITxServerTextControl.FormattingPrinter { get => base.FormattingPrinter; set => base.FormattingPrinter = value; }



        Font ITxServerTextControl.Font { get => base.Font; set => base.Font = value; }



        Boolean ITxServerTextControl.Landscape { get => base.Landscape; set => base.Landscape = value; }



        int ITxServerTextControl.Pages { get => base.Pages; }



        void ITxServerTextControl.Select(int start, int length)
        {
            base.Select(start, length);
        }



        string ITextControlBase.Text { get => base.Text; set => base.Text = value; }



        /// <summary>
        /// Changing the unit here changes how the library's own PageSize and PageMargins values are
        /// read. The ITxServerTextControl page accessors are not affected, because they switch to
        /// points and back.
        /// </summary>
        MeasuringUnit ITextControlBase.PageUnit { get => base.PageUnit; set => base.PageUnit = value; }



        /// <summary>
        /// Unlike ITxServerTextControl.DocumentTargets, which wraps the collection, this returns
        /// the library collection itself.
        /// </summary>
        DocumentTargetCollection ITextControlBase.DocumentTargets { get => base.DocumentTargets; }



        InputPosition ITextControlBase.InputPosition { get => base.InputPosition; set => base.InputPosition = value; }



        SectionCollection ITextControlBase.Sections { get => base.Sections; }



        HeaderFooterCollection ITextControlBase.HeadersAndFooters { get => base.HeadersAndFooters; }



        TextFrameCollection ITextControlBase.TextFrames { get => base.TextFrames; }



        void ITextControlBase.Select(int start, int length)
        {
            base.Select(start, length);
        }



        void ITextControlBase.Load(string stringData, StringStreamType stringStreamType)
        {
            // Passes straight to the base Load and never calls Tools.CheckTextfieldsSpellCheck,
            // whatever the stream type, unlike LoadFromString with isRtf true.
            base.Load(stringData, stringStreamType);
        }



        void ITextControlBase.Save(out string stringData, StringStreamType stringStreamType)
        {
            base.Save(out stringData, stringStreamType);
        }



        PageCollection ITextControlBase.GetPages()
        {
            // Returns the library PageCollection directly, whereas ITxServerTextControl.GetPages
            // wraps it in an InternalPageCollection.
            return base.GetPages();
        }

        #endregion
    }
}

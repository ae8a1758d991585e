/*
 * Adapts objects of the TXTextControl library to the ITx* interfaces used elsewhere in the
 * program, so callers work only with those interfaces. Each wrapper keeps one readonly reference
 * to its library object, rejects null in the constructor, and forwards every property and method
 * to that object, holding no other state. Child collections and lookups build a new wrapper on
 * each access or enumeration step, and pass a null lookup result on as null. Header and footer
 * kinds travel as three booleans that InternalHeaderFooterCollection converts to and from
 * HeaderFooterType.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Vallalia.Kanzlei.Text.Tx20 {
    #region Wrapped ITxFrameBase Implementations

    /// <summary>
    /// Wraps an image frame. The common frame members come from InternalFrameBase, which receives
    /// the same object, while the image-specific members below use the typed reference kept here.
    /// </summary>
    internal class InternalImage : InternalFrameBase, ITxImage        {
        private readonly TXTextControl.Image internalImg;
        internal InternalImage(TXTextControl.Image internalImg) : base(internalImg) {
            if (internalImg == null) throw new ArgumentNullException("internalImg");
            this.internalImg = internalImg;
        }
        /// <summary>
        /// Lets code in this assembly reach the library image behind the wrapper, in the same way
        /// InternalTextFrameCollection.Remove unwraps text frames.
        /// </summary>
        internal TXTextControl.Image InternalImg { get { return internalImg; } }

        #region ITxImage Members
        /// <summary>
        /// Read-only here, and it hides the settable Size of InternalFrameBase, so code typed as
        /// InternalImage cannot resize the image through this property.
        /// </summary>
        public Size Size { get { return internalImg.Size; } }
        /// <summary>
        /// Callers going through ITxFrameBase read the image's size, but the empty setter drops any
        /// value they assign, so the image is never resized this way.
        /// </summary>
        Size ITxFrameBase.Size { get { return this.Size; } set { } }
        public int ExportCompressionQuality {
            get { return internalImg.ExportCompressionQuality; }
            set { internalImg.ExportCompressionQuality = value; }
        }
        public string ExportFileName {
            get { return internalImg.ExportFileName; }
            set { internalImg.ExportFileName = value; }
        }
        public int ExportFilterIndex {
            get { return internalImg.ExportFilterIndex; }
            set { internalImg.ExportFilterIndex = value; }
        }
        public int ExportMaxResolution {
            get { return internalImg.ExportMaxResolution; }
            set { internalImg.ExportMaxResolution = value; }
        }
        public string FileName {
            get { return internalImg.FileName; }
            set { internalImg.FileName = value; }
        }
        public int FilterIndex {
            get { return internalImg.FilterIndex; }
            set { internalImg.FilterIndex = value; }
        }
        /// <summary>
        /// Maps each of the seven library modes to the value of the same name. When read, a library
        /// value outside these falls back to MoveWithText. When set, a value that matches no case
        /// hits the default branch and leaves the image's current mode unchanged.
        /// </summary>
        [Obsolete("InsertionModeEx verwenden")]
        public TxImageInsertionMode InsertionMode {
            get {
                switch (internalImg.InsertionMode) {
                    case TXTextControl.ImageInsertionMode.AsCharacter: return TxImageInsertionMode.AsCharacter;
                    case TXTextControl.ImageInsertionMode.DisplaceCompleteLines: return TxImageInsertionMode.DisplaceCompleteLines;
                    case TXTextControl.ImageInsertionMode.DisplaceText: return TxImageInsertionMode.DisplaceText;
                    case TXTextControl.ImageInsertionMode.MoveWithText: return TxImageInsertionMode.MoveWithText;
                    case TXTextControl.ImageInsertionMode.FixedOnPage: return TxImageInsertionMode.FixedOnPage;
                    case TXTextControl.ImageInsertionMode.AboveTheText: return TxImageInsertionMode.AboveTheText;
                    case TXTextControl.ImageInsertionMode.BelowTheText: return TxImageInsertionMode.BelowTheText;
                    default: return TxImageInsertionMode.MoveWithText;
                }
            }
            set {
                switch (value) {
                    case TxImageInsertionMode.AsCharacter: internalImg.InsertionMode = TXTextControl.ImageInsertionMode.AsCharacter; break;
                    case TxImageInsertionMode.DisplaceCompleteLines: internalImg.InsertionMode = TXTextControl.ImageInsertionMode.DisplaceCompleteLines; break;
                    case TxImageInsertionMode.MoveWithText: internalImg.InsertionMode = TXTextControl.ImageInsertionMode.MoveWithText; break;
                    case TxImageInsertionMode.DisplaceText: internalImg.InsertionMode = TXTextControl.ImageInsertionMode.DisplaceText; break;
                    case TxImageInsertionMode.FixedOnPage: internalImg.InsertionMode = TXTextControl.ImageInsertionMode.FixedOnPage; break;
                    case TxImageInsertionMode.AboveTheText: internalImg.InsertionMode = TXTextControl.ImageInsertionMode.AboveTheText; break;
                    case TxImageInsertionMode.BelowTheText: internalImg.InsertionMode = TXTextControl.ImageInsertionMode.BelowTheText; break;
                    default: break;
                }
            }
        }
        /// <summary>
        /// Tools.GetInsertMode converts in both directions. The setter writes only when the array
        /// converts to a value, so a null conversion result leaves the image's mode as it was.
        /// </summary>
        public TxImageInsertionMode[] InsertionModeEx {
            get { return Tools.GetInsertMode(internalImg.InsertionMode); }
            set {
                TXTextControl.ImageInsertionMode? mode = Tools.GetInsertMode(value);
                if (mode.HasValue) internalImg.InsertionMode = mode.Value;
            }
        }
        /// <summary>
        /// Tri-state view of the save mode: true means SaveAsData, false means SaveAsLink, and null
        /// means the library default. Any other mode, Default included, reads back as null, so
        /// assigning null and reading again gives null.
        /// </summary>
        public bool? SaveModeSaveAsData {
            get {
                switch (internalImg.SaveMode) {
                    case TXTextControl.ImageSaveMode.SaveAsData: return true;
                    case TXTextControl.ImageSaveMode.SaveAsLink: return false;
                    default: return null;
                }
            }
            set {
                if (!value.HasValue) internalImg.SaveMode = TXTextControl.ImageSaveMode.Default;
                else if (value.Value) internalImg.SaveMode = TXTextControl.ImageSaveMode.SaveAsData;
                else internalImg.SaveMode = TXTextControl.ImageSaveMode.SaveAsLink;
            }
        }
        #endregion ITxImage Members
    }

    /// <summary>
    /// Wraps a text frame. Besides the frame-base members, it offers the frame's content
    /// collections, each built as a new wrapper on every read. Two reads of Lines therefore return
    /// different objects over the same library collection.
    /// </summary>
    internal class InternalTextFrame : InternalFrameBase, ITxTextFrame        {
        private readonly TXTextControl.TextFrame internalTxtFrame;
        internal InternalTextFrame(TXTextControl.TextFrame internalTxtFrame) : base(internalTxtFrame) {
            if (internalTxtFrame == null) throw new ArgumentNullException("internalTxtFrame");
            this.internalTxtFrame = internalTxtFrame;
        }
        /// <summary>
        /// Used by InternalTextFrameCollection.Remove to reach the library frame behind a wrapper.
        /// </summary>
        internal TXTextControl.TextFrame InternalTxtFrame { get { return internalTxtFrame; } }

        #region ITxTextFrame Members
        public Color BackColor {
            get { return internalTxtFrame.BackColor; }
            set { internalTxtFrame.BackColor = value; }
        }
        public int BorderWidth {
            get { return internalTxtFrame.BorderWidth; }
            set { internalTxtFrame.BorderWidth = value; }
        }
        public ITxLineCollection Lines { get { return new InternalLineCollection(internalTxtFrame.Lines); } }
        public ITxSelection Selection { get { return new InternalSelection(internalTxtFrame.Selection); } }
        /// <summary>
        /// Unlike the other collections, which get only the library collection, Tables also
        /// receives the frame itself.
        /// </summary>
        public ITxTableCollection Tables { get { return new InternalTableCollection(internalTxtFrame.Tables, internalTxtFrame); } }
        public ITxTextCharCollection TextChars { get { return new InternalTextCharCollection(internalTxtFrame.TextChars); } }
        public ITxTextFieldCollection TextFields { get { return new InternalTextFieldCollection(internalTxtFrame.TextFields); } }
        public ITxImageCollection Images { get { return new InternalImageCollection(internalTxtFrame.Images); } }
        /// <summary>
        /// Returns the library's result unchanged.
        /// </summary>
        public bool Activate() { return internalTxtFrame.Activate(); }
        #endregion ITxTextFrame Members
    }
    /// <summary>
    /// Shared base for the image and text frame wrappers, holding the frame as FrameBase. All
    /// members pass straight through, and TextPosition is the only one without a setter.
    /// </summary>
    internal class InternalFrameBase : ITxFrameBase {
        private readonly TXTextControl.FrameBase internalFrame;
        internal InternalFrameBase(TXTextControl.FrameBase internalFrame) {
            if (internalFrame == null) throw new ArgumentNullException("internalFrame");
            this.internalFrame = internalFrame;
        }
        internal TXTextControl.FrameBase InternalFrame { get { return internalFrame; } }

        #region ITxFrameBase Members

        public int ID {
            get { return internalFrame.ID; }
            set { internalFrame.ID = value; }
        }

        public string Name {
            get { return internalFrame.Name; }
            set { internalFrame.Name = value; }
        }

        public Point Location {
            get { return internalFrame.Location; }
            set { internalFrame.Location = value; }
        }

        public bool Moveable {
            get { return internalFrame.Moveable; }
            set { internalFrame.Moveable = value; }
        }

        public Size Size {
            get { return internalFrame.Size; }
            set { internalFrame.Size = value; }
        }

        public bool Sizeable {
            get { return internalFrame.Sizeable; }
            set { internalFrame.Sizeable = value; }
        }

        public int TextPosition { get { return internalFrame.TextPosition; } }

        #endregion ITxFrameBase Members
    }

    #endregion Wrapped ITxFrameBase Implementations

    #region Wrapped ITxFrameBaseCollection Implementations
    /// <summary>
    /// Implements IEnumerable&lt;InternalTextFrame&gt; directly and IEnumerable&lt;ITxTextFrame&gt;
    /// through ITxTextFrameCollection. The public enumerator yields the concrete wrapper type, and
    /// the interface and non-generic enumerators are built on top of it.
    /// </summary>
    internal class InternalTextFrameCollection : IEnumerable<InternalTextFrame>, ITxTextFrameCollection {
        private readonly TXTextControl.TextFrameCollection internalCollection;
        internal InternalTextFrameCollection(TXTextControl.TextFrameCollection internalCollection) {
            if (internalCollection == null) throw new ArgumentNullException("internalCollection");
            this.internalCollection = internalCollection;
        }

        #region ITxFrameBaseCollection Members

        /// <summary>
        /// Count and Clear act directly on the library collection, so the count always reflects the
        /// document.
        /// </summary>
        public int Count { get { return this.internalCollection.Count; } }
        public void Clear() { this.internalCollection.Clear(); }
        #endregion ITxFrameBaseCollection Members

        #region ITxTextFrameCollection Members

        /// <summary>
        /// Returns the library's result unchanged.
        /// </summary>
        public bool DeactivateItem() { return this.internalCollection.DeactivateItem(); }
        /// <summary>
        /// Wraps whatever item the library returns, and passes null through when it returns none.
        /// </summary>
        public ITxTextFrame GetItem() {
            TXTextControl.TextFrame curr = this.internalCollection.GetItem();
            if (curr == null) return null;
            return new InternalTextFrame(curr);
        }
        /// <summary>
        /// Only wrappers made by this layer can be removed. Any other ITxTextFrame implementation,
        /// or null, fails the cast and returns false without touching the library collection.
        /// </summary>
        public bool Remove(ITxTextFrame textFrame) {
            InternalTextFrame wrapper = textFrame as InternalTextFrame;
            if (wrapper == null) return false;
            return this.internalCollection.Remove(wrapper.InternalTxtFrame);
        }
        #endregion ITxTextFrameCollection Members

        #region IEnumerable<InternalTextFrame> Members

        /// <summary>
        /// Lazy: each library frame is wrapped only when the caller advances, and each step makes a
        /// new wrapper, so enumerating twice yields distinct objects for the same frames.
        /// </summary>
        public IEnumerator<InternalTextFrame> GetEnumerator() {
            foreach (TXTextControl.TextFrame tField in this.internalCollection) {
                yield return new InternalTextFrame(tField);
            }
        }
        #endregion

        #region IEnumerable<ITxTextFrame> Members

        /// <summary>
        /// The foreach binds to the public enumerator above, so each element is an
        /// InternalTextFrame upcast to the interface.
        /// </summary>
        IEnumerator<ITxTextFrame> IEnumerable<ITxTextFrame>.GetEnumerator() {
            foreach (InternalTextFrame tField in this) {
                yield return tField;
            }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// this.GetEnumerator() resolves to the public generic method, whose enumerator also serves
        /// as the non-generic one.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }

        #endregion
    }

    #endregion Wrapped ITxFrameBaseCollection Implementations

    #region Wrapped ITxDocument Implementations

    /// <summary>
    /// Wraps one header or footer. It forwards content collections, activation and text operations,
    /// and works out its kind from the library Type each time one of the Is* properties is read.
    /// </summary>
    internal class InternalHeaderFooter : ITxHeaderFooter {
        private readonly TXTextControl.HeaderFooter internalHF;
        internal InternalHeaderFooter(TXTextControl.HeaderFooter internalHF) {
            if (internalHF == null) throw new ArgumentNullException("internalHF");
            this.internalHF = internalHF;
        }
        internal TXTextControl.HeaderFooter InternalHF { get { return internalHF; } }

        #region ITxHeaderFooter Members
        public bool ConnectedToPrevious {
            get { return internalHF.ConnectedToPrevious; }
            set { internalHF.ConnectedToPrevious = value; }
        }
        public int Distance {
            get { return internalHF.Distance; }
            set { internalHF.Distance = value; }
        }
        public int Section { get { return internalHF.Section; } }
        public ITxSelection Selection { get { return new InternalSelection(internalHF.Selection); } }
        /// <summary>
        /// As with text frames, Tables receives the header or footer itself as well as its table
        /// collection.
        /// </summary>
        public ITxTableCollection Tables { get { return new InternalTableCollection(internalHF.Tables, internalHF); } }
        public ITxTextFieldCollection TextFields { get { return new InternalTextFieldCollection(internalHF.TextFields); } }
        #endregion ITxHeaderFooter Members

        #region ITxDocumentPart Members
        public ITxLineCollection Lines { get { return new InternalLineCollection(internalHF.Lines); } }
        public ITxPageNumberFieldCollection PageNumberFields { get { return new InternalPageNumberFieldCollection(internalHF.PageNumberFields); } }
        public ITxImageCollection Images { get { return new InternalImageCollection(internalHF.Images); } }
        public ITxTextCharCollection TextChars { get { return new InternalTextCharCollection(internalHF.TextChars); } }
        public ITxTextFrameCollection TextFrames { get { return new InternalTextFrameCollection(internalHF.TextFrames); } }
        #endregion // ITxDocumentPart Members

        /// <summary>
        /// Decodes Type with GetHFType and keeps only the header flag, discarding the other two
        /// outputs. IsFirstPage and IsEven repeat the same decode, each for its own flag.
        /// </summary>
        public bool IsHeader {
            get {
                bool header, firstPage, even;
                InternalHeaderFooterCollection.GetHFType(internalHF.Type, out header, out firstPage, out even);
                return header;
            }
        }
        /// <summary>
        /// For a FirstPageFooter this is true while IsHeader is false.
        /// </summary>
        public bool IsFirstPage {
            get {
                bool header, firstPage, even;
                InternalHeaderFooterCollection.GetHFType(internalHF.Type, out header, out firstPage, out even);
                return firstPage;
            }
        }
        public bool IsEven {
            get {
                bool header, firstPage, even;
                InternalHeaderFooterCollection.GetHFType(internalHF.Type, out header, out firstPage, out even);
                return even;
            }
        }
        public bool Activate() { return internalHF.Activate(); }
        public bool Deactivate() { return internalHF.Deactivate(); }
        #region ITxDocumentPart / ITxTextFrame Members
        /// <summary>
        /// Replaces the part's selection with a new Selection built from start and length, rather
        /// than changing the current selection object.
        /// </summary>
        public void Select(int start, int length) { internalHF.Selection = new TXTextControl.Selection(start, length); }
        /// <summary>
        /// Find, InsertTextfield and ConvertToTextField hand the library HeaderFooter to shared
        /// helpers in Tools and return their results unchanged.
        /// </summary>
        public int Find(string text, int start) { return Tools.Find(this.internalHF, text, start); }
        public bool InsertTextfield(string text) { return Tools.InsertTextfield(this.internalHF, text); }
        public bool ConvertToTextField(IEnumerable<string> searchTexte) { return Tools.ConvertToTextField(this.internalHF, searchTexte); }
        #endregion ITxDocumentPart / ITxTextFrame Members

        /// <summary>
        /// Takes the last character from a newly built TextChars wrapper and returns its bounds.
        /// When GetLastTextChar yields null, it returns Rectangle.Empty instead.
        /// </summary>
        public Rectangle GetLastTextCharBounds() {
            ITxTextChar textChar = this.TextChars.GetLastTextChar();
            return textChar != null ? textChar.Bounds : Rectangle.Empty;
        }
 
    }

    /// <summary>
    /// Addresses headers and footers by a three-flag description instead of the library enum. Add,
    /// GetItem and Remove all encode the flags with GetHFType(bool, bool, bool), so they share its
    /// precedence rules.
    /// </summary>
    internal class InternalHeaderFooterCollection : ITxHeaderFooterCollection {
        private readonly TXTextControl.HeaderFooterCollection internalCollection;
        internal InternalHeaderFooterCollection(TXTextControl.HeaderFooterCollection internalCollection) {
            if (internalCollection == null) throw new ArgumentNullException("internalCollection");
            this.internalCollection = internalCollection;
        }

        #region ITxHeaderFooterCollection Members
        public int Count { get { return this.internalCollection.Count; } }
        /// <summary>
        /// Returns the library's result for adding the encoded kind.
        /// </summary>
        public bool Add(bool isHeader, bool isFirstPage, bool isEven) {
            return this.internalCollection.Add(GetHFType(isHeader, isFirstPage, isEven));
        }
        /// <summary>
        /// A null result from the library lookup is returned as null rather than wrapped.
        /// </summary>
        public ITxHeaderFooter GetItem(bool isHeader, bool isFirstPage, bool isEven) {
            TXTextControl.HeaderFooter item = this.internalCollection.GetItem(GetHFType(isHeader, isFirstPage, isEven));
            return item == null ? null : new InternalHeaderFooter(item);
        }
        public bool Remove(bool isHeader, bool isFirstPage, bool isEven) {
            return this.internalCollection.Remove(GetHFType(isHeader, isFirstPage, isEven));
        }
        /// <summary>
        /// Passes HeaderFooterType.All in one call instead of removing each kind separately.
        /// </summary>
        public bool RemoveAll() { return this.internalCollection.Remove(TXTextControl.HeaderFooterType.All); }
        #endregion ITxHeaderFooterCollection Members

        #region IEnumerable<ITxHeaderFooter> Members

        /// <summary>
        /// Lazy enumeration that creates a new InternalHeaderFooter per step.
        /// </summary>
        public IEnumerator<ITxHeaderFooter> GetEnumerator() {
            foreach (TXTextControl.HeaderFooter hf in this.internalCollection) {
                yield return new InternalHeaderFooter(hf);
            }
        }
        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }
        #endregion

        #region Statics
        /// <summary>
        /// Tests each flag separately, so a value that combines flags can set several outputs.
        /// isHeader is true for any of the three header kinds, and a plain Header or Footer sets
        /// neither isFirstPage nor isEven. For example, FirstPageHeader gives (true, true, false),
        /// EvenPagesFooter gives (false, false, true), and Footer gives all false.
        /// </summary>
        internal static void GetHFType(TXTextControl.HeaderFooterType hfType, out bool isHeader, out bool isFirstPage, out bool isEven) {
            isHeader = (hfType & TXTextControl.HeaderFooterType.Header) != 0
                || (hfType & TXTextControl.HeaderFooterType.FirstPageHeader) != 0
                || (hfType & TXTextControl.HeaderFooterType.EvenPagesHeader) != 0;
            isFirstPage = (hfType & TXTextControl.HeaderFooterType.FirstPageHeader) != 0
                || (hfType & TXTextControl.HeaderFooterType.FirstPageFooter) != 0;
            isEven = (hfType & TXTextControl.HeaderFooterType.EvenPagesHeader) != 0
                || (hfType & TXTextControl.HeaderFooterType.EvenPagesFooter) != 0;
        }
        /// <summary>
        /// Inverse of the decoder: first page takes precedence over even pages, and plain Header or
        /// Footer is chosen only when neither is set. For example, (true, true, true) returns
        /// FirstPageHeader, so decoding it back loses the even flag, and (false, false, true)
        /// returns EvenPagesFooter.
        /// </summary>
        internal static TXTextControl.HeaderFooterType GetHFType(bool isHeader, bool isFirstPage, bool isEven) {
            if (isFirstPage && isHeader) return TXTextControl.HeaderFooterType.FirstPageHeader;
            if (isFirstPage) return TXTextControl.HeaderFooterType.FirstPageFooter;
            if (isEven && isHeader) return TXTextControl.HeaderFooterType.EvenPagesHeader;
            if (isEven) return TXTextControl.HeaderFooterType.EvenPagesFooter;
            if (isHeader) return TXTextControl.HeaderFooterType.Header;
            else return TXTextControl.HeaderFooterType.Footer;
        }
        #endregion Statics
    }

    /// <summary>
    /// Read-only view of an input position. Every property is fetched from the library object on
    /// each read.
    /// </summary>
    internal class InternalInputPosition : ITxInputPosition {
        private readonly TXTextControl.InputPosition internalI;
        internal InternalInputPosition(TXTextControl.InputPosition internalI) {
            if (internalI == null) throw new ArgumentNullException("internalI");
            this.internalI = internalI;
        }
        internal TXTextControl.InputPosition InternalI { get { return internalI; } }

        #region ITxInputPosition Members
        public int Column { get { return internalI.Column; } }
        public int Line { get { return internalI.Line; } }
        public Point Location { get { return internalI.Location; } }
        public int Page { get { return internalI.Page; } }
        public int PageInSection { get { return internalI.PageInSection; } }
        public int Section { get { return internalI.Section; } }
        public int TextPosition { get { return internalI.TextPosition; } }
        #endregion ITxInputPosition Members
    }

    /// <summary>
    /// Wraps one line of text with read-only metrics and two ways to export its contents.
    /// </summary>
    internal class InternalLine : ITxLine {
        private readonly TXTextControl.Line internalL;
        internal InternalLine(TXTextControl.Line internalL) {
            if (internalL == null) throw new ArgumentNullException("internalL");
            this.internalL = internalL;
        }
        internal TXTextControl.Line InternalL { get { return internalL; } }

        #region ITxLine Members
        public int Baseline { get { return internalL.Baseline; } }
        public int Length { get { return internalL.Length; } }
        public int Number { get { return internalL.Number; } }
        public int Page { get { return internalL.Page; } }
        public int Start { get { return internalL.Start; } }
        public string Text { get { return internalL.Text; } }
        public Rectangle TextBounds { get { return internalL.TextBounds; } }
        /// <summary>
        /// asRtf selects RichTextFormat, otherwise PlainText, and the text comes back through the
        /// out parameter.
        /// </summary>
        public void SaveToString(out string stringData, bool asRtf) {
            this.internalL.Save(out stringData, asRtf
                ? TXTextControl.StringStreamType.RichTextFormat
                : TXTextControl.StringStreamType.PlainText);
        }
        /// <summary>
        /// unicode selects InternalUnicodeFormat, otherwise InternalFormat, and the data comes back
        /// through the out parameter.
        /// </summary>
        public void SaveToBinaryInternFormat(bool unicode, out byte[] bytes) {
            this.internalL.Save(out bytes, unicode
                ? TXTextControl.BinaryStreamType.InternalUnicodeFormat
                : TXTextControl.BinaryStreamType.InternalFormat);
        }
        #endregion ITxLine Members
    }

    /// <summary>
    /// Lines can be looked up by number, by point or by text position. Each lookup wraps a non-null
    /// result and passes null on as null.
    /// </summary>
    internal class InternalLineCollection : ITxLineCollection {
        private readonly TXTextControl.LineCollection internalCollection;
        internal InternalLineCollection(TXTextControl.LineCollection internalCollection) {
            if (internalCollection == null) throw new ArgumentNullException("internalCollection");
            this.internalCollection = internalCollection;
        }

        #region ITxLineCollection Members
        public int Count { get { return internalCollection.Count; } }
        public ITxLine this[int number] {
            get {
                TXTextControl.Line result = internalCollection[number];
                return result == null ? null : new InternalLine(result);
            }
        }
        public ITxLine GetItem(Point location) {
            TXTextControl.Line result = internalCollection.GetItem(location);
            return result == null ? null : new InternalLine(result);
        }
        public ITxLine GetItem(int textPosition) {
            TXTextControl.Line result = internalCollection.GetItem(textPosition);
            return result == null ? null : new InternalLine(result);
        }

        #endregion ITxLineCollection Members
        #region IEnumerable<ITxLine> Members

        /// <summary>
        /// Lazy enumeration that creates a new wrapper per line.
        /// </summary>
        public IEnumerator<ITxLine> GetEnumerator() {
            foreach (TXTextControl.Line curr in this.internalCollection) {
                yield return new InternalLine(curr);
            }
        }
        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }

        #endregion
    }

    /// <summary>
    /// Read-only page wrapper whose only action, Select, forwards to the library page.
    /// </summary>
    internal class InternalPage : ITxPage {
        private readonly TXTextControl.Page internalP;
        internal InternalPage(TXTextControl.Page internalP) {
            if (internalP == null) throw new ArgumentNullException("internalP");
            this.internalP = internalP;
        }

        #region Members ITxPage Members
        public Rectangle Bounds { get { return internalP.Bounds; } }
        public int Length { get { return internalP.Length; } }
        public int Number { get { return internalP.Number; } }
        public int NumberInSection { get { return internalP.NumberInSection; } }
        public int Section { get { return internalP.Section; } }
        public int Start { get { return internalP.Start; } }
        public Rectangle TextBounds { get { return internalP.TextBounds; } }
        public void Select() { internalP.Select(); }
        #endregion ITxPage Members
    }

    /// <summary>
    /// Follows the same pattern as the line collection: an indexer by number, a parameterless
    /// GetItem, and lazy enumeration with a new wrapper per page.
    /// </summary>
    internal class InternalPageCollection : ITxPageCollection {
        private readonly TXTextControl.PageCollection internalCollection;
        internal InternalPageCollection(TXTextControl.PageCollection internalCollection) {
            if (internalCollection == null) throw new ArgumentNullException("internalCollection");
            this.internalCollection = internalCollection;
        }

        #region ITxPageCollection Members
        public int Count { get { return internalCollection.Count; } }
        public ITxPage this[int number] {
            get {
                TXTextControl.Page result = internalCollection[number];
                return result == null ? null : new InternalPage(result);
            }
        }
        /// <summary>
        /// Takes no argument, so the library decides which page it returns, and a null result stays
        /// null.
        /// </summary>
        public ITxPage GetItem() {
            TXTextControl.Page result = internalCollection.GetItem();
            return result == null ? null : new InternalPage(result);
        }
        #endregion ITxPageCollection Members
        #region IEnumerable<ITxPage> Members

        /// <summary>
        /// Each step wraps the current library page in a new InternalPage, so wrappers are never
        /// reused between enumerations.
        /// </summary>
        public IEnumerator<ITxPage> GetEnumerator() {
            foreach (TXTextControl.Page curr in this.internalCollection) {
                yield return new InternalPage(curr);
            }
        }
        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
        #endregion
    }

    #endregion Wrapped ITxDocument Implementations
}

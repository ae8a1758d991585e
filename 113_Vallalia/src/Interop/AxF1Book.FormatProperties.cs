/*
 * Wraps a set of the hosted F1Book ActiveX control's properties as Windows Forms properties on an
 * AxHost-derived class, and each one passes straight through to the control's interface held in
 * the ocx field. Every accessor first checks ocx for null and throws InvalidActiveXStateException,
 * naming the property and whether a get or a set failed. After that check, reads and writes go
 * directly to the control with no caching and no validation. The colour properties convert between
 * packed OLE colour integers and System.Drawing.Color on the way in and out. The properties share
 * no state except ocx, so once it holds a reference they can be called in any order.
 */
namespace Vallalia.Interop {
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Drawing;
    using System.Windows.Forms;

    /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book"]/*' />
    /// <devdoc>
    ///    <para>
    ///       This class allows you to wrap
    ///       the F1Book OCX so it can be used on a Form.
    ///    </para>
    /// </devdoc>
    internal partial class AxF1Book : System.Windows.Forms.AxHost {

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.FontCharSet"]/*' />
        [
        DispId(1433),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual Vallalia.Interop.VCF150.F1CharSetConstants FontCharSet {
            // Returns the control's current enum value as it stands; the wrapper keeps no copy, so
            // every read is a fresh call into the control.
            get {
                // This null test is the accessor's only guard, and an AxHost wrapper can exist on
                // a form before its control is created. Any access made then ends here with a
                // descriptive exception instead of a NullReferenceException on the next line.
                if (ocx == null) {
                    // PropertyGet in the exception lets a caller that catches it tell a failed
                    // read apart from the failed write the setter below reports with PropertySet.
                    throw new AxHost.InvalidActiveXStateException("FontCharSet", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.FontCharSet;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("FontCharSet", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The enum value is forwarded unchecked, so an integer cast to F1CharSetConstants
                // that matches no defined member still reaches the control.
                ocx.FontCharSet = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.HAlign"]/*' />
        [
        DispId(1307),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual Vallalia.Interop.VCF150.F1HAlignConstants HAlign {
            // Because of DesignerSerializationVisibility.Hidden, the designer does not write
            // HAlign into generated form code, so serialization never calls this getter while ocx
            // may still be null.
            get {
                // The guard is the same as on every accessor in this class. Because the property
                // is virtual, an override that does not call the base implementation also skips
                // this check.
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("HAlign", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.HAlign;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("HAlign", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The write reaches the control at once and nothing is batched, so setting HAlign
                // and then VAlign makes two separate calls into the control.
                ocx.HAlign = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.WordWrap"]/*' />
        [
        DispId(1308),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual bool WordWrap {
            // A bool read returns whatever the control reports at the moment of the call. The
            // wrapper does no conversion of its own.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("WordWrap", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.WordWrap;
            }
            set {
                // The setter throws rather than dropping the value. Code that sets WordWrap before
                // the control exists therefore fails with a clear exception instead of losing the
                // setting silently.
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("WordWrap", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.WordWrap = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.VAlign"]/*' />
        [
        DispId(1309),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual Vallalia.Interop.VCF150.F1VAlignConstants VAlign {
            // Like HAlign, this reads the alignment from the control each time. The two alignment
            // properties are separate calls with separate DispIds.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("VAlign", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The enum crosses the interop boundary untranslated, because the ocx member
                // already has the type F1VAlignConstants. The Color properties further down are
                // different and need explicit conversion.
                return ocx.VAlign;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("VAlign", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.VAlign = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.LaunchWorkbookDesigner"]/*' />
        [
        DispId(1310),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual bool LaunchWorkbookDesigner {
            // Even with this flag set, the wrapper only stores and returns the value through ocx;
            // it takes no action of its own.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("LaunchWorkbookDesigner", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.LaunchWorkbookDesigner;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("LaunchWorkbookDesigner", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The bool passes straight through, and any marshalling to a COM boolean is left
                // to the interop layer beneath ocx.
                ocx.LaunchWorkbookDesigner = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.PrintHeaderMargin"]/*' />
        [
        DispId(1311),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual double PrintHeaderMargin {
            // A double comes back unmodified, so the caller sees whatever unit the control uses;
            // this wrapper does no scaling.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("PrintHeaderMargin", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.PrintHeaderMargin;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("PrintHeaderMargin", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // There is no range check: a negative, infinite or NaN margin reaches the control
                // unchanged, and no exception from the call is caught here.
                ocx.PrintHeaderMargin = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.PrintFooterMargin"]/*' />
        [
        DispId(1312),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual double PrintFooterMargin {
            // This property is checked and read separately from PrintHeaderMargin, and neither
            // margin accessor touches the other.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("PrintFooterMargin", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.PrintFooterMargin;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("PrintFooterMargin", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The value is written as given, with no adjustment made against the header margin
                // or the page size.
                ocx.PrintFooterMargin = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.FormulaLocal"]/*' />
        [
        DispId(1326),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual string FormulaLocal {
            // String properties follow the same pattern as the value types: a null check on ocx,
            // then a direct pass-through.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("FormulaLocal", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The string is returned exactly as the control gives it, so a null from ocx
                // reaches the caller as null.
                return ocx.FormulaLocal;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("FormulaLocal", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The wrapper does not filter a null or empty value. It hands the value to the
                // control, which decides whether to accept it.
                ocx.FormulaLocal = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.NumberFormatLocal"]/*' />
        [
        DispId(1330),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual string NumberFormatLocal {
            // Each read asks the control anew, so the text reflects the control's state at the
            // moment of the call rather than the last value set through this wrapper.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("NumberFormatLocal", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.NumberFormatLocal;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("NumberFormatLocal", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The write is forwarded without any parsing. If the control rejects the format
                // text, the resulting exception passes through this setter because nothing here
                // catches it.
                ocx.NumberFormatLocal = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.SelectionLocal"]/*' />
        [
        DispId(1331),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual string SelectionLocal {
            // This string is read through the same single call to ocx as the other text
            // properties, with no trimming or normalising.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("SelectionLocal", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.SelectionLocal;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("SelectionLocal", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Setting the text sends the string straight to the control. Interpreting it, and
                // raising any error for text the control cannot use, happens inside the control.
                ocx.SelectionLocal = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.DataTransferRange"]/*' />
        [
        DispId(1334),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual string DataTransferRange {
            // Reads and writes of this range string are independent of DataTransferHeadings
            // further down; each is its own round trip to ocx.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("DataTransferRange", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DataTransferRange;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("DataTransferRange", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Nothing about the value is checked before it is forwarded, including whether it
                // is null.
                ocx.DataTransferRange = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.CanEditPaste"]/*' />
        [
        DispId(1344),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual bool CanEditPaste {
            // Each read queries the control, so the flag reflects its state at the moment of the
            // call.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("CanEditPaste", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.CanEditPaste;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("CanEditPaste", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // A setter is exposed and forwards the value to ocx like every other property
                // here.
                ocx.CanEditPaste = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.ObjPatternStyle"]/*' />
        [
        DispId(1354),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual short ObjPatternStyle {
            // This is a short, so the compiler limits callers to the range -32768 to 32767. Within
            // that range the value is not checked.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ObjPatternStyle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ObjPatternStyle;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ObjPatternStyle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The value is forwarded unchanged; an unknown style number is passed on to the
                // control as it is.
                ocx.ObjPatternStyle = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.ObjPatternFG"]/*' />
        [
        DispId(1355),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ComAliasName("System.UInt32")
        ]
        public virtual System.Drawing.Color ObjPatternFG {
            // This is the first of the colour properties. The ocx member holds a packed OLE
            // colour, and the public property exposes a System.Drawing.Color.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ObjPatternFG", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // GetColorFromOleColor unpacks the OLE colour. For a plain RGB value, red sits in
                // the low byte, so 0x000000FF comes back as red (255, 0, 0).
                return AxHost.GetColorFromOleColor(ocx.ObjPatternFG);
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ObjPatternFG", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // GetOleColorFromColor does the reverse and packs Color.Red into 0x000000FF. The
                // ComAliasName attribute records that the COM-side type is an unsigned 32-bit
                // value.
                ocx.ObjPatternFG = AxHost.GetOleColorFromColor(value);
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.ObjPatternBG"]/*' />
        [
        DispId(1356),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ComAliasName("System.UInt32")
        ]
        public virtual System.Drawing.Color ObjPatternBG {
            // This property is converted the same way as ObjPatternFG and on the same OLE colour
            // layout, but it reads and writes its own DispId.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ObjPatternBG", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // An OLE colour has no alpha channel, so a semi-transparent Color set through this
                // property reads back fully opaque, with only its RGB kept.
                return AxHost.GetColorFromOleColor(ocx.ObjPatternBG);
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ObjPatternBG", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The conversion happens before the call, so the control only ever receives the
                // packed integer and never a Color.
                ocx.ObjPatternBG = AxHost.GetOleColorFromColor(value);
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.DefaultFontName"]/*' />
        [
        DispId(1361),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual string DefaultFontName {
            // The font name string is returned as the control reports it, with no lookup against
            // installed fonts.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("DefaultFontName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DefaultFontName;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("DefaultFontName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // No check is made that the named font exists, and a null or empty name is passed
                // through as it is.
                ocx.DefaultFontName = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.DefaultFontSize"]/*' />
        [
        DispId(1362),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual short DefaultFontSize {
            // The size is a short taken directly from the control, with no unit conversion in the
            // wrapper.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("DefaultFontSize", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DefaultFontSize;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("DefaultFontSize", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Zero or a negative size is not rejected here and reaches the control unchanged.
                ocx.DefaultFontSize = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.SelHdrRow"]/*' />
        [
        DispId(1363),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual bool SelHdrRow {
            // SelHdrRow, SelHdrCol and SelHdrTopLeft are three independent flags, each with its
            // own DispId and its own call to ocx. Setting one does not change the others from this
            // side.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("SelHdrRow", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.SelHdrRow;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("SelHdrRow", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The bool is written straight to the control, with no check against the other
                // header flags.
                ocx.SelHdrRow = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.SelHdrCol"]/*' />
        [
        DispId(1364),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual bool SelHdrCol {
            // The same guard-then-forward pattern is used as for SelHdrRow, so a null ocx throws
            // here even if SelHdrRow was read successfully earlier.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("SelHdrCol", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.SelHdrCol;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("SelHdrCol", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.SelHdrCol = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.SelHdrTopLeft"]/*' />
        [
        DispId(1365),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual bool SelHdrTopLeft {
            // This flag is read on its own, with the same null guard and the same uncached read as
            // the other two header flags.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("SelHdrTopLeft", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.SelHdrTopLeft;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("SelHdrTopLeft", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.SelHdrTopLeft = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.IterationEnabled"]/*' />
        [
        DispId(1366),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual bool IterationEnabled {
            // The flag is read from the control each time and is not cached for the related
            // IterationMax and IterationMaxChange properties.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("IterationEnabled", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.IterationEnabled;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("IterationEnabled", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Writing this flag does not touch IterationMax or IterationMaxChange, which keep
                // whatever values the control holds.
                ocx.IterationEnabled = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.IterationMax"]/*' />
        [
        DispId(1367),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual short IterationMax {
            // This count is a short, so callers are limited to the range -32768 to 32767 at
            // compile time.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("IterationMax", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.IterationMax;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("IterationMax", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The wrapper does not relate this value to IterationEnabled or
                // IterationMaxChange, and it does not require the flag to be on before the count
                // is set.
                ocx.IterationMax = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.IterationMaxChange"]/*' />
        [
        DispId(1368),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual double IterationMaxChange {
            // A double passes through unchanged, so the control receives the full precision the
            // caller supplies.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("IterationMaxChange", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.IterationMaxChange;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("IterationMaxChange", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Zero, negative and NaN values are forwarded without any check.
                ocx.IterationMaxChange = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.PrintScale"]/*' />
        [
        DispId(1389),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual short PrintScale {
            // The scale is a short read directly from ocx, and it is kept separate from the
            // fit-to-page properties below.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("PrintScale", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.PrintScale;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("PrintScale", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // No range is enforced. A value such as 0 or 1000 is sent as it is, and whether
                // the control accepts it is up to the control.
                ocx.PrintScale = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.PrintScaleFitToPage"]/*' />
        [
        DispId(1390),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual bool PrintScaleFitToPage {
            // The flag sits beside PrintScale and the two page counts, but this wrapper never
            // derives one of these values from another.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("PrintScaleFitToPage", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.PrintScaleFitToPage;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("PrintScaleFitToPage", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Writing the flag leaves PrintScale, PrintScaleFitVPages and PrintScaleFitHPages
                // untouched on this side.
                ocx.PrintScaleFitToPage = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.PrintScaleFitVPages"]/*' />
        [
        DispId(1392),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual int PrintScaleFitVPages {
            // This property is declared before PrintScaleFitHPages although its DispId is higher.
            // Each accessor carries its own attribute, so the order of declaration has no effect
            // on the binding.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("PrintScaleFitVPages", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.PrintScaleFitVPages;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("PrintScaleFitVPages", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // An int with no lower bound is forwarded, so a page count of zero or a negative
                // value reaches the control unchanged.
                ocx.PrintScaleFitVPages = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.PrintScaleFitHPages"]/*' />
        [
        DispId(1391),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual int PrintScaleFitHPages {
            // The same guard and pass-through are used as for the vertical count; the two counts
            // are read in separate calls.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("PrintScaleFitHPages", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.PrintScaleFitHPages;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("PrintScaleFitHPages", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.PrintScaleFitHPages = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.LineStyle"]/*' />
        [
        DispId(1395),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual short LineStyle {
            // The style code is a short returned unmodified, and no mapping to named styles
            // happens in this wrapper.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("LineStyle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.LineStyle;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("LineStyle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The value is forwarded as it is, and any exception it triggers passes to the
                // caller uncaught.
                ocx.LineStyle = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.LineColor"]/*' />
        [
        DispId(1396),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ComAliasName("System.UInt32")
        ]
        public virtual System.Drawing.Color LineColor {
            // This uses the same OLE colour conversion as the pattern colours, but on the line's
            // own DispId.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("LineColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // A system colour such as SystemColors.Window is packed as a reference to that
                // system colour rather than as its current RGB value, and it unpacks back to the
                // system colour.
                return AxHost.GetColorFromOleColor(ocx.LineColor);
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("LineColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The conversion runs before the call, so the control receives only the packed
                // colour value.
                ocx.LineColor = AxHost.GetOleColorFromColor(value);
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.LineWeight"]/*' />
        [
        DispId(1397),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual short LineWeight {
            // The weight is a short passed through without unit conversion.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("LineWeight", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.LineWeight;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("LineWeight", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.LineWeight = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.ODBCSQLState"]/*' />
        [
        DispId(1403),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual string ODBCSQLState {
            // ODBCSQLState, ODBCNativeError and ODBCErrorMsg are read separately, each in its own
            // call. Reading all three gives a matching set only if the control does not change
            // them between the calls.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ODBCSQLState", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ODBCSQLState;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ODBCSQLState", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The setter forwards writes exactly as the formatting properties do; nothing
                // special is done for these fields.
                ocx.ODBCSQLState = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.ODBCNativeError"]/*' />
        [
        DispId(1404),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual int ODBCNativeError {
            // The native error code is an int returned as the control reports it.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ODBCNativeError", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ODBCNativeError;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ODBCNativeError", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ODBCNativeError = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.ODBCErrorMsg"]/*' />
        [
        DispId(1405),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual string ODBCErrorMsg {
            // The message string is read through ocx and returned unchanged, including null.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ODBCErrorMsg", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ODBCErrorMsg;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ODBCErrorMsg", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ODBCErrorMsg = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.DataTransferHeadings"]/*' />
        [
        DispId(1413),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual bool DataTransferHeadings {
            // The flag is independent of DataTransferRange and is read in its own call to ocx.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("DataTransferHeadings", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DataTransferHeadings;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("DataTransferHeadings", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DataTransferHeadings = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.FormatPaintMode"]/*' />
        [
        DispId(1420),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual bool FormatPaintMode {
            // The mode is read from the control each time. Nothing in the wrapper tracks whether
            // the mode is on.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("FormatPaintMode", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.FormatPaintMode;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("FormatPaintMode", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Turning the mode on or off is just a write to ocx, and no wrapper state is
                // updated alongside it.
                ocx.FormatPaintMode = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.CanEditPasteSpecial"]/*' />
        [
        DispId(1421),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual bool CanEditPasteSpecial {
            // This is read like CanEditPaste but through a separate DispId, so the two flags are
            // fetched independently.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("CanEditPasteSpecial", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.CanEditPasteSpecial;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("CanEditPasteSpecial", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.CanEditPasteSpecial = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.PrecisionAsDisplayed"]/*' />
        [
        DispId(1427),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual bool PrecisionAsDisplayed {
            // The flag comes straight from ocx, and the wrapper does no rounding of its own.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("PrecisionAsDisplayed", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.PrecisionAsDisplayed;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("PrecisionAsDisplayed", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Setting the flag forwards the bool only. Any change to stored values is made by
                // the control, not here.
                ocx.PrecisionAsDisplayed = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.DoSafeEvents"]/*' />
        [
        DispId(1430),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual bool DoSafeEvents {
            // The flag is read through ocx like the others, and the wrapper keeps no copy of it.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("DoSafeEvents", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DoSafeEvents;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("DoSafeEvents", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The bool is forwarded unchanged, and nothing in this wrapper changes how events
                // are raised based on it.
                ocx.DoSafeEvents = value;
            }
        }

        /// <include file='doc\AxF1Book.uex' path='docs/doc[@for="AxF1Book.DefaultFontCharSet"]/*' />
        [
        DispId(1436),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual Vallalia.Interop.VCF150.F1CharSetConstants DefaultFontCharSet {
            // This shares the F1CharSetConstants type with FontCharSet but is a separate property
            // with its own DispId.
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("DefaultFontCharSet", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DefaultFontCharSet;
            }
            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("DefaultFontCharSet", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Writing this value leaves FontCharSet as the control holds it, because the
                // wrapper links neither property to the other.
                ocx.DefaultFontCharSet = value;
            }
        }
    }
}

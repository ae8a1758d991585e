/*
 * Adapts a TXTextControl paragraph format to the ITxParagraphFormat interface. The constructor
 * binds one non-null TXTextControl.ParagraphFormat, and every property then reads from or writes
 * straight to it, so the wrapper keeps no state of its own. Most members pass values through
 * unchanged. Alignment, frame lines, frame style and tab types are translated between the
 * library's enums and the program's own types, either flag by flag or element by element. Values
 * that a translation does not cover fall back to a default or are ignored, as described at each
 * member.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Vallalia.Kanzlei.Text.Tx20
{
    /// <summary>
    /// Die Formatierung eines Absatzes.
    /// </summary>
    /// <threadsafety static="false" instance="false" />
    internal class InternalParagraphFormat
        : ITxParagraphFormat
    {
        /// <summary>
        /// Rejects a null format up front so that every member below can use internalP without
        /// checking. Only the reference is stored, so every change goes straight to the format
        /// object passed in.
        /// </summary>
        internal InternalParagraphFormat (TXTextControl.ParagraphFormat internalP)
        {
            if (internalP == null)
                throw new ArgumentNullException ("internalP");
            this.internalP = internalP;
        }

        /// <summary>
        /// The wrapped library format. Because it is readonly, one wrapper stays bound to the same
        /// paragraph format for its whole lifetime.
        /// </summary>
        readonly private TXTextControl.ParagraphFormat internalP;


        /// <summary>
        /// Die Ausrichtung innerhalb dieses Absatzes.
        /// </summary>
        public StringAlignment Alignment
        {
            get
            {
                // Left, Right and Center map to Near, Far and Center. Any other library alignment
                // has no StringAlignment counterpart and reads as Near, so reading it and writing
                // it back replaces it with Left.
                switch (this.internalP.Alignment)
                {
                    case TXTextControl.HorizontalAlignment.Left:
                        return StringAlignment.Near;
                    case TXTextControl.HorizontalAlignment.Right:
                        return StringAlignment.Far;
                    case TXTextControl.HorizontalAlignment.Center:
                        return StringAlignment.Center;

                    default:
                        return StringAlignment.Near;
                }
            }
            set
            {
                // A value outside the three StringAlignment members matches no case, so the
                // paragraph's alignment is left as it was.
                switch (value)
                {
                    case StringAlignment.Center:
                        this.internalP.Alignment = TXTextControl.HorizontalAlignment.Center;
                        break;
                    case StringAlignment.Far:
                        this.internalP.Alignment = TXTextControl.HorizontalAlignment.Right;
                        break;
                    case StringAlignment.Near:
                        this.internalP.Alignment = TXTextControl.HorizontalAlignment.Left;
                        break;
                }
            }
        }

        /// <summary>
        /// Der Abstand nach unten zwischen diesem und dem nachfolgenden Absatz, in Twips.
        /// </summary>
        public int BottomDistance
        {
            // Passed through unchanged, with no range check in this wrapper for negative or large
            // values. The same holds for the other integer distances and indents below.
            get { return this.internalP.BottomDistance; }
            set { this.internalP.BottomDistance = value; }
        }


        /// <summary>
        /// Gibt an, welche Rahmenlinien für den Absatz gesetzt werden sollen.
        /// </summary>
        public TxFrame Frame
        {
            get
            {
                TXTextControl.Frame internalFrame = this.internalP.Frame;

                // The three named combinations are matched first, as exact whole values. Any other
                // mix of bits goes to the per-flag translation below.
                if (internalFrame == TXTextControl.Frame._none)
                    return TxFrame._none;
                else if (internalFrame == TXTextControl.Frame._all)
                    return TxFrame._all;
                else if (internalFrame == (TXTextControl.Frame.Horizontal | TXTextControl.Frame.Vertical | TXTextControl.Frame.Top | TXTextControl.Frame.Bottom))
                    return TxFrame._outside;
                else
                {
                    // Das automatische convertieren funktioniert nicht, da es anders kombinierbare Flags sind.

                    TxFrame? frame = null;

                    // Enum.GetValues also yields the zero member and the composite members. The
                    // zero member fails the bit test and the composites fall through the switch,
                    // so only Bottom, Top, Left and Right contribute. For example, Top | Left
                    // yields TxFrame.Top | TxFrame.Left.
                    foreach (TXTextControl.Frame flag in Enum.GetValues (typeof (TXTextControl.Frame)))
                    {
                        if ((internalFrame & flag) == 0)
                            continue;

                        switch (flag)
                        {
                            case TXTextControl.Frame.Bottom:
                                frame = (frame ?? 0) | TxFrame.Bottom;
                                break;

                            case TXTextControl.Frame.Top:
                                frame = (frame ?? 0) | TxFrame.Top;
                                break;

                            case TXTextControl.Frame.Left:
                                frame = (frame ?? 0) | TxFrame.Left;
                                break;

                            case TXTextControl.Frame.Right:
                                frame = (frame ?? 0) | TxFrame.Right;
                                break;
                        }
                    }

                    // frame is still null when none of the four side bits matched, and that case
                    // is reported as _none.
                    if (frame == null)
                        return TxFrame._none;
                    return frame.Value;
                }
            }
            set
            {
                // The three named combinations are written as fixed library values and return at
                // once, so the loop below only ever sees other mixes.
                if (value == TxFrame._none)
                {
                    this.internalP.Frame = TXTextControl.Frame._none;
                    return;
                }
                else if (value == TxFrame._all)
                {
                    this.internalP.Frame = TXTextControl.Frame._all;
                    return;
                }
                else if (value == TxFrame._outside)
                {
                    this.internalP.Frame = TXTextControl.Frame.Left | TXTextControl.Frame.Right | TXTextControl.Frame.Top | TXTextControl.Frame.Bottom;
                    return;
                }

                // Das automatische convertieren funktioniert nicht, da es anders kombinierbare Flags sind.

                TXTextControl.Frame? frame = null;

                // Each defined TxFrame member that shares a bit with value is translated to its
                // library side. The zero member and the composite members contribute nothing here.
                foreach (TxFrame flag in Enum.GetValues (typeof (TxFrame)))
                {
                    if ((flag & value) == 0)
                        continue;

                    switch (flag)
                    {
                        case TxFrame.Bottom:
                            frame = (frame ?? 0) | TXTextControl.Frame.Bottom;
                            break;

                        case TxFrame.Top:
                            frame = (frame ?? 0) | TXTextControl.Frame.Top;
                            break;

                        case TxFrame.Left:
                            frame = (frame ?? 0) | TXTextControl.Frame.Left;
                            break;

                        case TxFrame.Right:
                            frame = (frame ?? 0) | TXTextControl.Frame.Right;
                            break;
                    }
                }

                // If value set none of the four side bits, frame stays null and the paragraph's
                // existing frame is kept, not cleared.
                if (frame != null)
                    this.internalP.Frame = frame.Value;
            }
        }
        /// <summary>
        /// the distance from the frame lines to the text inside
        /// </summary>
        public int FrameDistance
        {
            get { return this.internalP.FrameDistance; }
            set { this.internalP.FrameDistance = value; }
        }
        /// <summary>
        /// the width of a frame line
        /// </summary>
        public int FrameLineWidth
        {
            get { return this.internalP.FrameLineWidth; }
            set { this.internalP.FrameLineWidth = value; }
        }
        /// <summary>
        /// Gets or sets a flag that indicates, whether the frame line is a double frame.
        /// </summary>
        public bool FrameStyleDouble
        {
            // Only DoubleLines reads as true; any other library frame style reads as false.
            // Writing false always stores SingleLines.
            get { return this.internalP.FrameStyle == TXTextControl.FrameStyle.DoubleLines; }
            set
            {
                this.internalP.FrameStyle =
                    value
                        ? TXTextControl.FrameStyle.DoubleLines
                        : TXTextControl.FrameStyle.SingleLines;
            }
        }
        /// <summary>
        /// the left indentation in twips
        /// </summary>
        public Int32 LeftIndent
        {
            get { return this.internalP.LeftIndent; }
            set { this.internalP.LeftIndent = value; }
        }

        /// <summary>
        /// the space between lines within the selected paragraph in twips
        /// </summary>
        public Int32 LineSpacing
        {
            get { return this.internalP.LineSpacing; }
            set { this.internalP.LineSpacing = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the paragraph has a page break
        /// before the first line of the selected paragraph.
        /// <para />
        /// Use a value of true if a page break should appear before the first line
        /// of the selected paragraph in the formatted text. Use a value of
        /// false if no page break should appear before the first line in the
        /// selected paragraph.
        /// </summary>
        public Boolean PageBreakBefore
        {
            get { return this.internalP.PageBreakBefore; }
            set { this.internalP.PageBreakBefore = value; }
        }
        /// <summary>
        /// the right indentation in twips
        /// </summary>
        public Int32 RightIndent
        {
            get { return this.internalP.RightIndent; }
            set { this.internalP.RightIndent = value; }
        }
        /// <summary>
        /// the distance between this and the preceding paragraph in twips
        /// </summary>
        public Int32 TopDistance
        {
            get { return this.internalP.TopDistance; }
            set { this.internalP.TopDistance = value; }
        }
        /// <summary>
        /// The positions are handed over as the library's array without conversion. No length check
        /// against TabTypes is made here.
        /// </summary>
        public Int32[] TabPositions
        {
            get { return this.internalP.TabPositions; }
            set { this.internalP.TabPositions = value; }
        }
        public TxTabType[] TabTypes
        {
            get
            {
                TXTextControl.TabType[] internalTabs = this.internalP.TabTypes;

                // A null array from the library stays null instead of becoming an empty array.
                if (internalTabs == null)
                    return null;

                // A new array is built on each read, so changing its elements does not alter the
                // paragraph. To apply changes, assign the whole array back through the setter.
                TxTabType[] tabTypes = new TxTabType[internalTabs.Length];

                for (int i = 0; i < internalTabs.Length; i++)
                {
                    // A library tab type with no matching case keeps default(TxTabType), the
                    // enum's zero value, in that slot.
                    switch (internalTabs[i])
                    {
                        case TXTextControl.TabType.Left:
                            tabTypes[i] = TxTabType.Left;
                            break;
                        case TXTextControl.TabType.Center:
                            tabTypes[i] = TxTabType.Center;
                            break;
                        case TXTextControl.TabType.Right:
                            tabTypes[i] = TxTabType.Right;
                            break;
                        case TXTextControl.TabType.Decimal:
                            tabTypes[i] = TxTabType.Decimal;
                            break;
                        case TXTextControl.TabType.Bar:
                            tabTypes[i] = TxTabType.Bar;
                            break;
                    }
                }

                return tabTypes;
            }
            set
            {
                // null is passed on as it is, before value.Length would be read.
                if (value == null)
                {
                    this.internalP.TabTypes = null;
                    return;
                }


                TXTextControl.TabType[] tabTypes = new TXTextControl.TabType[value.Length];

                for (int i = 0; i < value.Length; i++)
                {
                    // A TxTabType with no matching case leaves default(TXTextControl.TabType) in
                    // that slot, so the length always matches the input.
                    switch (value[i])
                    {
                        case TxTabType.Left:
                            tabTypes[i] = TXTextControl.TabType.Left;
                            break;

                        case TxTabType.Center:
                            tabTypes[i] = TXTextControl.TabType.Center;
                            break;

                        case TxTabType.Right:
                            tabTypes[i] = TXTextControl.TabType.Right;
                            break;

                        case TxTabType.Decimal:
                            tabTypes[i] = TXTextControl.TabType.Decimal;
                            break;

                        case TxTabType.Bar:
                            tabTypes[i] = TXTextControl.TabType.Bar;
                            break;
                    }
                }

                // The converted array is assigned in a single step, so the library receives all
                // tab types together.
                this.internalP.TabTypes = tabTypes;
            }
        }

        /// <summary>
        /// Both reset methods delegate directly to the library; the wrapper holds no cached tab
        /// data that would need clearing.
        /// </summary>
        public void ResetTabPositions()
        {
            this.internalP.ResetTabPositions();
        }

        public void ResetTabTypes()
        {
            this.internalP.ResetTabTypes();
        }
    }
}

/*
 * Exposes a COM control as a Windows Forms control by deriving from AxHost and forwarding each
 * property to the IF1Book interface held in ocx. The constructor passes a class ID to AxHost,
 * which creates the COM object from it, and registers the about-box handler. Each getter and
 * setter first checks ocx and, while it is null, throws AxHost.InvalidActiveXStateException
 * carrying the property name and whether a get or set was tried, so these members fail until ocx
 * has been assigned. The two Color properties go through AxHost's OLE color conversions. All other
 * values pass through unchanged. The class attributes make ClickEvent the designer's default event
 * and keep the control visible at design time.
 */
namespace Vallalia.Interop
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Vallalia.Interop.VCF150;

    [ClsidAttribute("{13e51003-a52b-11d0-86da-00608cb9fbfb}")]
    [DefaultEvent("ClickEvent")]
    [DesignTimeVisible(true)]
    partial class AxF1Book : AxHost
    {
        /// <summary>
        /// The COM interface that every property below forwards to. A non-null value is the
        /// precondition for all property access in this class, because each accessor tests it
        /// before calling through.
        /// </summary>
        private Vallalia.Interop.VCF150.IF1Book ocx;
        private AxF1BookEventMulticaster eventMulticaster;
        /// <summary>
        /// An AxHost.ConnectionPointCookie stands for a connection between an event sink object and
        /// a COM connection point on a control; calling its Disconnect method ends that connection.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// AxHost creates the COM object from the class ID string passed to base. The same value
        /// also appears in the ClsidAttribute on the class.
        /// </summary>
        public AxF1Book() : 
                base("13e51003-a52b-11d0-86da-00608cb9fbfb")
        {
            // Registers AboutBox as the delegate that AxHost invokes from ShowAboutBox, so a
            // request for the control's about box reaches this class.
            this.SetAboutBoxDelegate(new AxHost.AboutBoxDelegate(this.AboutBox));
        }

        /// <summary>
        /// DispId(3) is the dispatch ID of the interface's BackColor. ComAliasName marks the COM
        /// type as a 32-bit unsigned OLE color, even though .NET callers see a Color. Control
        /// already defines BackColor, so this property is named CtlBackColor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(3), ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color CtlBackColor
        {
            get
            {
                // This null guard is repeated in every accessor of the class. With no interface to
                // call, the access fails at once with an exception rather than a null reference
                // error deeper in interop.
                if ((this.ocx == null))
                {
                    // For a get, the exception kind is PropertyGet. The matching setter passes
                    // PropertySet, so a failed read can be told apart from a failed write of the
                    // same property.
                    throw new AxHost.InvalidActiveXStateException("CtlBackColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The control returns an OLE color, a 32-bit value with red in the lowest byte.
                // For example, 0x000000FF converts to red and 0x00FF0000 converts to blue.
                return AxHost.GetColorFromOleColor(this.ocx.BackColor);
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CtlBackColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // This is the reverse conversion. For example, Color.Red becomes 0x000000FF before
                // it is handed to the control.
                this.ocx.BackColor = AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>
        /// Col and Row forward a column index and a row index as plain ints. The wrapper does no
        /// bounds check, so zero, negative or very large values reach the COM object unchanged.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(4)]
        public virtual int Col
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Col", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Each get is a new call across COM and nothing is cached here. Two reads may
                // differ if the control changed between them.
                return this.ocx.Col;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Col", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The setter passes the value straight through; no index is rejected in this
                // class.
                this.ocx.Col = value;
            }
        }

        /// <summary>
        /// Row follows the same pattern as Col and uses dispatch ID 5, the next one after Col's 4.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(5)]
        public virtual int Row
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Row", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Row;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Row", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Row = value;
            }
        }

        /// <summary>
        /// ShowHScrollBar uses the F1ShowOffOnAutoConstants enum rather than a bool, and the enum
        /// value is forwarded with no mapping.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(6)]
        public virtual Vallalia.Interop.VCF150.F1ShowOffOnAutoConstants ShowHScrollBar
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ShowHScrollBar", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ShowHScrollBar;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ShowHScrollBar", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowHScrollBar = value;
            }
        }

        /// <summary>
        /// CtlText maps to the interface's Text member, since Control already has a Text property.
        /// A null value given to the setter is forwarded unchanged, because nothing checks for it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(7)]
        public virtual string CtlText
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CtlText", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Text;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CtlText", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Text = value;
            }
        }

        /// <summary>
        /// Number carries a double and Formula carries a string. Neither is parsed or validated in
        /// this class, so whether a value is accepted is up to the COM object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(8)]
        public virtual double Number
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Number", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The double is returned exactly as the interface gives it, with no rounding or
                // formatting applied here.
                return this.ocx.Number;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Number", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Number = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(9)]
        public virtual string Formula
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Formula", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Formula;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Formula", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The formula text, including an empty string, is handed over verbatim.
                this.ocx.Formula = value;
            }
        }

        /// <summary>
        /// FixedCol, FixedCols, FixedRow and FixedRows form two singular and plural pairs. Each is
        /// a separate int property with its own dispatch ID, from 10 to 13, so setting both members
        /// of a pair takes two independent calls.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(10)]
        public virtual int FixedCol
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FixedCol", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FixedCol;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FixedCol", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FixedCol = value;
            }
        }

        /// <summary>
        /// FixedCols uses dispatch ID 11 and forwards any int unchanged, including zero.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(11)]
        public virtual int FixedCols
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FixedCols", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FixedCols;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FixedCols", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FixedCols = value;
            }
        }

        /// <summary>
        /// FixedRow uses dispatch ID 12 and follows the same guard and pass-through as FixedCol.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(12)]
        public virtual int FixedRow
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FixedRow", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FixedRow;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FixedRow", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FixedRow = value;
            }
        }

        /// <summary>
        /// FixedRows uses dispatch ID 13. As with FixedCols, the wrapper places no limit on the
        /// count passed in.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(13)]
        public virtual int FixedRows
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FixedRows", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FixedRows;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FixedRows", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FixedRows = value;
            }
        }

        /// <summary>
        /// ShowGridLines and ShowRowHeading are plain bool flags. No conversion code is written
        /// here; the interop layer carries the value across.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(14)]
        public virtual bool ShowGridLines
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ShowGridLines", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ShowGridLines;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ShowGridLines", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowGridLines = value;
            }
        }

        /// <summary>
        /// ShowRowHeading uses dispatch ID 15 and is independent of PrintRowHeading further down,
        /// which has its own ID.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(15)]
        public virtual bool ShowRowHeading
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ShowRowHeading", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ShowRowHeading;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ShowRowHeading", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowRowHeading = value;
            }
        }

        /// <summary>
        /// ShowSelections uses the same enum type as the two scroll bar properties instead of a
        /// bool.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(16)]
        public virtual Vallalia.Interop.VCF150.F1ShowOffOnAutoConstants ShowSelections
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ShowSelections", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ShowSelections;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ShowSelections", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowSelections = value;
            }
        }

        /// <summary>
        /// LeftCol and TopRow use dispatch IDs 17 and 20, and MaxCol and MaxRow sit between them
        /// with 18 and 19. All four are ints forwarded the same way.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(17)]
        public virtual int LeftCol
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("LeftCol", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LeftCol;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("LeftCol", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.LeftCol = value;
            }
        }

        /// <summary>
        /// MaxCol can be written as well as read, and the wrapper forwards any int, zero and
        /// negative values included.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(18)]
        public virtual int MaxCol
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("MaxCol", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MaxCol;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("MaxCol", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MaxCol = value;
            }
        }

        /// <summary>
        /// MaxRow mirrors MaxCol for rows, with the same guard and no local range check.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(19)]
        public virtual int MaxRow
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("MaxRow", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MaxRow;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("MaxRow", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MaxRow = value;
            }
        }

        /// <summary>
        /// TopRow, like LeftCol, is settable. A value is sent to the control as given, with no
        /// clamping against MaxRow here.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(20)]
        public virtual int TopRow
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("TopRow", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.TopRow;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("TopRow", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.TopRow = value;
            }
        }

        /// <summary>
        /// AllowResize opens a run of bool switches with dispatch IDs 21 to 27. ShowVScrollBar,
        /// with ID 25, is not a bool and sits among them.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(21)]
        public virtual bool AllowResize
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AllowResize", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AllowResize;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AllowResize", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AllowResize = value;
            }
        }

        /// <summary>
        /// AllowSelections uses dispatch ID 22. Changing it does not alter SelStartCol or the other
        /// selection bounds in this class.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(22)]
        public virtual bool AllowSelections
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AllowSelections", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AllowSelections;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AllowSelections", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AllowSelections = value;
            }
        }

        /// <summary>
        /// AllowFormulas uses dispatch ID 23. This class ties no logic to it; the Formula property
        /// above does not consult it before forwarding.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(23)]
        public virtual bool AllowFormulas
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AllowFormulas", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AllowFormulas;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AllowFormulas", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AllowFormulas = value;
            }
        }

        /// <summary>
        /// AllowInCellEditing is forwarded like the other flags, and toggling it runs no code in
        /// this class beyond the COM call.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(24)]
        public virtual bool AllowInCellEditing
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AllowInCellEditing", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AllowInCellEditing;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AllowInCellEditing", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AllowInCellEditing = value;
            }
        }

        /// <summary>
        /// ShowVScrollBar mirrors ShowHScrollBar with the same enum type, at dispatch ID 25.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(25)]
        public virtual Vallalia.Interop.VCF150.F1ShowOffOnAutoConstants ShowVScrollBar
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ShowVScrollBar", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ShowVScrollBar;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ShowVScrollBar", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowVScrollBar = value;
            }
        }

        /// <summary>
        /// AllowFillRange uses dispatch ID 26 and is a plain bool pass-through.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(26)]
        public virtual bool AllowFillRange
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AllowFillRange", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AllowFillRange;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AllowFillRange", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AllowFillRange = value;
            }
        }

        /// <summary>
        /// AllowMoveRange uses dispatch ID 27 and is the last of the Allow switches.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(27)]
        public virtual bool AllowMoveRange
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AllowMoveRange", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AllowMoveRange;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AllowMoveRange", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AllowMoveRange = value;
            }
        }

        /// <summary>
        /// SelStartCol, SelStartRow, SelEndCol and SelEndRow are four independent properties.
        /// Setting a whole range takes four separate COM calls, and between those calls the control
        /// holds a mix of old and new bounds.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(28)]
        public virtual int SelStartCol
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SelStartCol", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SelStartCol;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SelStartCol", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SelStartCol = value;
            }
        }

        /// <summary>
        /// SelStartRow uses dispatch ID 29. No check here ensures that it is at most SelEndRow.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(29)]
        public virtual int SelStartRow
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SelStartRow", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SelStartRow;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SelStartRow", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SelStartRow = value;
            }
        }

        /// <summary>
        /// SelEndCol uses dispatch ID 30. Any int is forwarded, even one below SelStartCol.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(30)]
        public virtual int SelEndCol
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SelEndCol", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SelEndCol;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SelEndCol", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SelEndCol = value;
            }
        }

        /// <summary>
        /// SelEndRow uses dispatch ID 31 and completes the four selection bounds.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(31)]
        public virtual int SelEndRow
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SelEndRow", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SelEndRow;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SelEndRow", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SelEndRow = value;
            }
        }

        /// <summary>
        /// ExtraColor is the second Color property. Like CtlBackColor, ComAliasName declares it as
        /// a 32-bit OLE color on the COM side.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(32), ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color ExtraColor
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ExtraColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // As an example of the conversion, an OLE value of 0x0000FF00 comes back as green,
                // because the bytes run red, green, blue from the least significant upward.
                return AxHost.GetColorFromOleColor(this.ocx.ExtraColor);
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ExtraColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // For example, Color.Blue is sent to the control as 0x00FF0000.
                this.ocx.ExtraColor = AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>
        /// FileName is only a string property here. Assigning it does no file I/O in this class;
        /// any effect of the new value happens inside the COM object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(33)]
        public virtual string FileName
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FileName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FileName;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FileName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FileName = value;
            }
        }

        /// <summary>
        /// AutoRecalc is a bool switch forwarded unchanged under dispatch ID 34.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(34)]
        public virtual bool AutoRecalc
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AutoRecalc", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoRecalc;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AutoRecalc", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AutoRecalc = value;
            }
        }

        /// <summary>
        /// The Print properties use dispatch IDs 35 to 42. None of them prints anything by itself;
        /// each only sets or reads a value on the COM object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(35)]
        public virtual bool PrintGridLines
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PrintGridLines", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintGridLines;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PrintGridLines", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintGridLines = value;
            }
        }

        /// <summary>
        /// PrintRowHeading uses dispatch ID 36 and is separate from ShowRowHeading, so the screen
        /// setting and this one can differ.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(36)]
        public virtual bool PrintRowHeading
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PrintRowHeading", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintRowHeading;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PrintRowHeading", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintRowHeading = value;
            }
        }

        /// <summary>
        /// PrintHCenter uses dispatch ID 37 and is a plain bool pass-through.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(37)]
        public virtual bool PrintHCenter
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PrintHCenter", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintHCenter;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PrintHCenter", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintHCenter = value;
            }
        }

        /// <summary>
        /// PrintVCenter uses dispatch ID 38 and follows the same guard as PrintHCenter.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(38)]
        public virtual bool PrintVCenter
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PrintVCenter", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintVCenter;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PrintVCenter", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintVCenter = value;
            }
        }

        /// <summary>
        /// PrintLeftToRight uses dispatch ID 39 and is forwarded as a bool with no local effect.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(39)]
        public virtual bool PrintLeftToRight
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PrintLeftToRight", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintLeftToRight;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PrintLeftToRight", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintLeftToRight = value;
            }
        }

        /// <summary>
        /// PrintHeader and PrintFooter are strings forwarded verbatim. Any formatting codes inside
        /// them are not interpreted in this class.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(40)]
        public virtual string PrintHeader
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PrintHeader", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintHeader;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PrintHeader", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintHeader = value;
            }
        }

        /// <summary>
        /// PrintFooter uses dispatch ID 41. Null or empty text reaches the control unchanged.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(41)]
        public virtual string PrintFooter
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PrintFooter", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintFooter;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PrintFooter", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintFooter = value;
            }
        }

        /// <summary>
        /// PrintLeftMargin, at dispatch ID 42, is the last property here. It is a double forwarded
        /// unchanged.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(42)]
        public virtual double PrintLeftMargin
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PrintLeftMargin", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintLeftMargin;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PrintLeftMargin", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The margin value is not converted, so the unit is whatever the COM interface
                // expects.
                this.ocx.PrintLeftMargin = value;
            }
        }
    }
}

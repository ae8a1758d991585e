/*
 * Exposes properties of the hosted ActiveX control as typed .NET properties on an AxHost subclass,
 * each one forwarding reads and writes to the ocx reference. Nearly every accessor checks that ocx
 * is set first and otherwise throws InvalidActiveXStateException, naming the property and whether
 * a get or a set was attempted. Callers must therefore wait until the control has been created
 * before touching these members. Each property carries a DispId matching the COM dispatch member
 * it mirrors and is hidden from designer serialization, so its value is never written into
 * generated form code. Enabled alone differs: it keeps the base Control state in step and
 * tolerates a missing ocx.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Vallalia.Interop
{
    internal partial class AxF1Book : AxHost
    {
        /// <summary>
        /// Top print margin as a double, passed straight to the control with no unit conversion or
        /// range check in this wrapper. DispId 43 starts a run of consecutive IDs that the members
        /// below follow in order up to 0x51 (81), interrupted only by the two negative IDs near the
        /// end.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(43)]
        public virtual double PrintTopMargin
        {
            get
            {
                // The null check runs before any COM access, so reading an uncreated control
                // raises the AxHost state exception instead of a NullReferenceException from
                // dereferencing ocx.
                if (this.ocx == null)
                {
                    // PropertyGet tells the exception which kind of access failed; the setter
                    // passes PropertySet, so a caller's log shows whether it was a read or a write
                    // that came too early.
                    throw new InvalidActiveXStateException("PrintTopMargin", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintTopMargin;
            }
            // The setter is guarded by the same null check as the getter, so assignments made
            // before the control exists throw rather than being stored for later.
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PrintTopMargin", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The value is handed over as is; if it is out of range, any rejection comes from
                // the control, not from this wrapper.
                this.ocx.PrintTopMargin = value;
            }
        }
        /// <summary>
        /// Right print margin, DispId 44, with the same guard-then-forward shape as the top margin;
        /// keep the margin members consistent if that pattern is ever changed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(44)]
        public virtual double PrintRightMargin
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PrintRightMargin", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Nothing is cached on the managed side: every read goes back to the control, so
                // the value always reflects the control's current state.
                return this.ocx.PrintRightMargin;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PrintRightMargin", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintRightMargin = value;
            }
        }
        /// <summary>
        /// Bottom print margin, DispId 45, a double forwarded unchanged in both directions.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(45)]
        public virtual double PrintBottomMargin
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PrintBottomMargin", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintBottomMargin;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PrintBottomMargin", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintBottomMargin = value;
            }
        }
        /// <summary>
        /// DispId 0x2e is 46 in decimal, directly after the bottom margin's 45; the hex and decimal
        /// forms used across these attributes describe one unbroken sequence. The print area
        /// travels as a string, and a null or empty string is passed on unchecked.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x2e)]
        public virtual string PrintArea
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PrintArea", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintArea;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PrintArea", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintArea = value;
            }
        }
        /// <summary>
        /// DispId 0x2f (47). Print titles are a string exchanged with the control verbatim; the
        /// wrapper does not parse or validate its contents.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x2f)]
        public virtual string PrintTitles
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PrintTitles", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintTitles;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PrintTitles", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintTitles = value;
            }
        }
        /// <summary>
        /// DispId 0x30 (48), a bool flag read from and written to the control without any
        /// managed-side default.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x30)]
        public virtual bool PrintNoColor
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PrintNoColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintNoColor;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PrintNoColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintNoColor = value;
            }
        }
        /// <summary>
        /// DispId 0x31 (49). Selection is a string read fresh from the control on every get, so two
        /// reads can differ if the user changed the selection between them.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x31)]
        public virtual string Selection
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Selection", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Selection;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Selection", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Assigning a string here hands it to the control as the new selection; a
                // malformed value is not caught before the call.
                this.ocx.Selection = value;
            }
        }
        /// <summary>
        /// DispId 50, written in decimal, follows 0x31 (49) directly. The table name is a plain
        /// string passthrough.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(50)]
        public virtual string TableName
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("TableName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.TableName;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("TableName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.TableName = value;
            }
        }
        /// <summary>
        /// DispId 0x33 (51) opens a block of bool properties whose names start with Do, running
        /// through 0x3a (58); the wrapper attaches no behavior of its own to any of these flags.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x33)]
        public virtual bool DoCancelEdit
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoCancelEdit", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoCancelEdit;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoCancelEdit", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoCancelEdit = value;
            }
        }
        /// <summary>
        /// DispId 0x34 (52), a bool flag with the same guarded forwarding as its neighbors.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x34)]
        public virtual bool DoSelChange
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoSelChange", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoSelChange;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoSelChange", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoSelChange = value;
            }
        }
        /// <summary>
        /// DispId 0x35 (53). Setting this flag goes directly to the control; nothing here raises or
        /// suppresses events in response.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x35)]
        public virtual bool DoStartEdit
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoStartEdit", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoStartEdit;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoStartEdit", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoStartEdit = value;
            }
        }
        /// <summary>
        /// DispId 0x36 (54), a bool flag forwarded in both directions once ocx exists.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x36)]
        public virtual bool DoEndEdit
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoEndEdit", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoEndEdit;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoEndEdit", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoEndEdit = value;
            }
        }
        /// <summary>
        /// DispId 0x37 (55). Only the order of the attribute arguments differs from the members
        /// above, and that order has no effect on behavior.
        /// </summary>
        [DispId(0x37), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool DoStartRecalc
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoStartRecalc", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoStartRecalc;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoStartRecalc", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoStartRecalc = value;
            }
        }
        /// <summary>
        /// DispId 0x38 (56), a bool flag passed through unchanged.
        /// </summary>
        [DispId(0x38), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool DoEndRecalc
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoEndRecalc", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoEndRecalc;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoEndRecalc", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoEndRecalc = value;
            }
        }
        /// <summary>
        /// DispId 0x39 (57), a bool flag; like the others in this block it throws rather than
        /// defaulting when the control is absent.
        /// </summary>
        [DispId(0x39), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool DoClick
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoClick", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoClick;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoClick", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoClick = value;
            }
        }
        /// <summary>
        /// DispId 0x3a (58) closes the contiguous Do block that began at 0x33.
        /// </summary>
        [DispId(0x3a), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool DoDblClick
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoDblClick", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoDblClick;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoDblClick", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoDblClick = value;
            }
        }
        /// <summary>
        /// DispId 0x3b (59), a bool flag for column heading display, forwarded without validation.
        /// </summary>
        [DispId(0x3b), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShowColHeading
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("ShowColHeading", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ShowColHeading;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("ShowColHeading", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowColHeading = value;
            }
        }
        /// <summary>
        /// DispId 60, written in decimal after 0x3b (59). It is the print-side bool counterpart to
        /// the previous member and is kept as a separate setting on the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(60)]
        public virtual bool PrintColHeading
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PrintColHeading", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintColHeading;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PrintColHeading", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintColHeading = value;
            }
        }
        /// <summary>
        /// DispId 0x3d (61). Entry is a string read from and written to the control verbatim; null
        /// and empty values are not distinguished here.
        /// </summary>
        [DispId(0x3d), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Entry
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Entry", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Entry;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Entry", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Entry = value;
            }
        }
        /// <summary>
        /// DispId 0x3e (62). Repaint is exposed as a settable bool property rather than a method,
        /// so toggling it is a plain assignment that the control interprets.
        /// </summary>
        [DispId(0x3e), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool Repaint
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Repaint", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Repaint;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Repaint", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Repaint = value;
            }
        }
        /// <summary>
        /// DispId 0x3f (63), a bool flag forwarded as is.
        /// </summary>
        [DispId(0x3f), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool AllowArrows
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("AllowArrows", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AllowArrows;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("AllowArrows", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AllowArrows = value;
            }
        }
        /// <summary>
        /// DispId 0x40 (64), a bool flag with the same guarded get and set.
        /// </summary>
        [DispId(0x40), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool AllowTabs
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("AllowTabs", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AllowTabs;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("AllowTabs", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AllowTabs = value;
            }
        }
        /// <summary>
        /// DispId 0x41 (65). The formatted text comes back as whatever string the control produces,
        /// with no parsing or trimming in this wrapper.
        /// </summary>
        [DispId(0x41), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string FormattedText
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("FormattedText", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FormattedText;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("FormattedText", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FormattedText = value;
            }
        }
        /// <summary>
        /// DispId 0x42 (66), a bool mode flag forwarded unchanged.
        /// </summary>
        [DispId(0x42), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool RowMode
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("RowMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.RowMode;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("RowMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.RowMode = value;
            }
        }
        /// <summary>
        /// DispId 0x43 (67), a bool flag; any effect it has lies entirely with the control.
        /// </summary>
        [DispId(0x43), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool AllowDelete
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("AllowDelete", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AllowDelete;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("AllowDelete", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AllowDelete = value;
            }
        }
        /// <summary>
        /// DispId 0x44 (68), a bool flag passed straight through; this wrapper enforces nothing
        /// itself.
        /// </summary>
        [DispId(0x44), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool EnableProtection
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("EnableProtection", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.EnableProtection;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("EnableProtection", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.EnableProtection = value;
            }
        }
        /// <summary>
        /// DispId 0x45 (69). MinCol is an int with no bounds check here, so negative or very large
        /// values reach the control untouched.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x45)]
        public virtual int MinCol
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("MinCol", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MinCol;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("MinCol", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Whether the control accepts a given column value is decided on the COM side; any
                // error it raises surfaces from this assignment.
                this.ocx.MinCol = value;
            }
        }
        /// <summary>
        /// DispId 70, in decimal, after 0x45 (69). MinRow mirrors MinCol: an int forwarded without
        /// range checks.
        /// </summary>
        [DispId(70), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int MinRow
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("MinRow", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MinRow;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("MinRow", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MinRow = value;
            }
        }
        /// <summary>
        /// DispId 0x47 (71), a bool flag with the standard guarded forwarding.
        /// </summary>
        [DispId(0x47), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool DoTopLeftChanged
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoTopLeftChanged", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoTopLeftChanged;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoTopLeftChanged", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoTopLeftChanged = value;
            }
        }
        /// <summary>
        /// DispId 0x48 (72), a bool flag read from and written to the control directly.
        /// </summary>
        [DispId(0x48), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool AllowEditHeaders
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("AllowEditHeaders", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AllowEditHeaders;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("AllowEditHeaders", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AllowEditHeaders = value;
            }
        }
        /// <summary>
        /// DispId 0x49 (73), a bool flag; it and the next member form a pair like the earlier click
        /// flags at 0x39 and 0x3a.
        /// </summary>
        [DispId(0x49), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool DoObjClick
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoObjClick", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoObjClick;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoObjClick", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoObjClick = value;
            }
        }
        /// <summary>
        /// DispId 0x4a (74), the second of that pair, forwarded unchanged.
        /// </summary>
        [DispId(0x4a), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool DoObjDblClick
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoObjDblClick", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoObjDblClick;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoObjDblClick", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoObjDblClick = value;
            }
        }
        /// <summary>
        /// DispId 0x4b (75), a bool flag passed through in both directions.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x4b)]
        public virtual bool AllowObjSelections
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("AllowObjSelections", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AllowObjSelections;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("AllowObjSelections", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AllowObjSelections = value;
            }
        }
        /// <summary>
        /// DispId 0x4c (76), a bool flag; it pairs with the next member in the same way as the
        /// other click flags.
        /// </summary>
        [DispId(0x4c), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool DoRClick
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoRClick", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoRClick;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoRClick", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoRClick = value;
            }
        }
        /// <summary>
        /// DispId 0x4d (77), a bool flag forwarded as is.
        /// </summary>
        [DispId(0x4d), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool DoRDblClick
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoRDblClick", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoRDblClick;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("DoRDblClick", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoRDblClick = value;
            }
        }
        /// <summary>
        /// DispId 0x4e (78). Clip is a string exchanged with the control in full on every get or
        /// set, so a large value is marshalled across COM each time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x4e)]
        public virtual string Clip
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Clip", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Clip;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Clip", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Clip = value;
            }
        }
        /// <summary>
        /// DispId 0x4f (79), a string sibling of Clip with the same whole-value passthrough and no
        /// local buffering.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x4f)]
        public virtual string ClipValues
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("ClipValues", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ClipValues;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("ClipValues", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ClipValues = value;
            }
        }
        /// <summary>
        /// DispId 80, in decimal, after 0x4f (79). A bool print orientation flag forwarded
        /// unchanged.
        /// </summary>
        [DispId(80), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool PrintLandscape
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PrintLandscape", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintLandscape;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PrintLandscape", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintLandscape = value;
            }
        }
        /// <summary>
        /// Overrides Control.Enabled instead of adding a new member, and Browsable(true) keeps it
        /// visible in the property grid even though its value is not serialized. Its negative
        /// dispatch ID sits outside the positive sequence used by the other members.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(-514), Browsable(true)]
        public override bool Enabled
        {
            get
            {
                // The control is consulted only when ocx exists and AxHost's PropsValid reports
                // that its properties can be used; both conditions must hold.
                if ((this.ocx != null) && this.PropsValid())
                {
                    return this.ocx.Enabled;
                }
                // Otherwise the Control's own flag is returned, so reading Enabled before the
                // control is created yields a value instead of throwing.
                return base.Enabled;
            }
            set
            {
                // The base flag is set first and unconditionally, so the managed Control state
                // records the value even while no ActiveX control exists.
                base.Enabled = value;
                // Forwarding happens only when ocx is present; unlike every other setter in this
                // class, a missing control is not treated as an error.
                if (this.ocx != null)
                {
                    this.ocx.Enabled = value;
                }
            }
        }

        /// <summary>
        /// BorderStyle is typed as the F1BookBorderConstants enum with a negative dispatch ID like
        /// Enabled's. It still throws when ocx is null, and a cast integer outside the defined enum
        /// members is forwarded as is.
        /// </summary>
        [DispId(-504), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Vallalia.Interop.VCF150.F1BookBorderConstants BorderStyle
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("BorderStyle", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.BorderStyle;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("BorderStyle", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BorderStyle = value;
            }
        }
        /// <summary>
        /// DispId 0x51 (81) resumes the positive sequence after 80, following the two negative-ID
        /// members. AppName is a string passed to and from the control without checks.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x51)]
        public virtual string AppName
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("AppName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AppName;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("AppName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AppName = value;
            }
        }

    }
}
